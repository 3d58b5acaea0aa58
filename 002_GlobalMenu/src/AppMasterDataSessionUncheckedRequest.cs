/*
 * Requests the listed master tables from the session-unchecked master endpoint, then either passes
 * the response to the base class's direct registration handling or rebuilds the intermediate
 * master data from it. Create sends the common parameters with a fixed user-data timestamp and the
 * table list held by the base class. DoneHandle picks the path from the flag set by
 * SetIsRegistMaster. The default path runs SyncMasterData as a coroutine, which calls
 * base.DoneHandle when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスターデータセッションアンチェックリクエスト.
/// </summary>
public class AppMasterDataSessionUncheckedRequest : AppMasterDataBaseRequest
{
	//	メンバ変数定義:
	//********************************
	private bool m_is_regist_master;							// マスターデータ登録処理か

	//	メソッド定義:
	//********************************
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppMasterDataSessionUncheckedRequest()
	{
		// Defaults to the sync path. The flag is read only in DoneHandle, so SetIsRegistMaster
		// takes effect when it is called before the response is handled.
		m_is_regist_master = false;
	}

	/// <summary>
	/// 廃棄処理
	/// このオブジェクト自体は消さないで内部で保持しているアイテムを廃棄する
	/// </summary>
	override public void Dispose()
	{
		//	継承元の処理を呼ぶ
		base.Dispose();
	}
	
	/// <summary>
	/// マスターデータ登録処理用かを設定する
	/// </summary>
	/// <param name="is_regist_master">If set to <c>true</c> is regist master.</param>
	public void SetIsRegistMaster(bool is_regist_master)
	{
		m_is_regist_master = is_regist_master;
	}
	
	/// <summary>
	/// リクエストを作成1
	/// 他のハンドラで追加のパラメータとか設定したいとき用
	/// </summary>
	/// <param name="response">結果を受信するインスタンス.</param>
	/// <param name="without_run">すぐ実行するかどうか.</param>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> param_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(param_dict);
		// The value is overwritten only when SetupRequestCommonParams already added the key, so
		// the stored user-data update time is not sent and no new key is added.
		if(param_dict.ContainsKey("user_data_last_update_date"))
		{
			param_dict["user_data_last_update_date"] = "1970-01-01 00:00:00";
		}

		//********************************
		// テーブルリスト情報追加
		//********************************
		param_dict["table_list"] = m_table_list;

		//********************************
		//	HTTPリクエスト作成
		//********************************
		Create(response, "/getMasterSessionUnchecked/get_master_session_unchecked", param_dict, without_run);
	}

	/// <summary>
	/// マスターデータ同期処理
	/// </summary>
	/// <param name="data">Data.</param>
	IEnumerator SyncMasterData(object data)
	{
		// Clearing and refilling run only for the success code with both result and
		// master_update_date present. Otherwise the existing intermediate data stays as it is and
		// the data still reaches base.DoneHandle.
		if(aeHttpResult.eCode.S0000.ToString().Equals(m_error))
		{
			aeJsonData response_data = (aeJsonData)data;
			if(true == response_data.IsExistProperty("result") && true == response_data.IsExistProperty("master_update_date"))
			{
				//------------
				//	情報取得
				//------------
				aeJsonData result = response_data["result"];

				//------------
				//	初期化
				//------------
				//	中間マスターデータを廃棄
				AppApplicationManager.ClearTmpMasterData();
				
				//	定数マスタ
				AppConstContainer.GetInstance().ClearCache();

				//	アセットバージョン
				List<AppAssetVersionMasterData> tmp_asset_version_master_data_list = AppApplicationManager.GetTmpAssetVersionMasterDataList();
				//	バナー
				List<AppBannerMasterData> tmp_banner_master_data_list = AppApplicationManager.GetTmpBannerMasterDataList();

				//------------
				//	同期処理
				//------------
				foreach(DictionaryEntry de in result)
				{
					string table_name = (string)de.Key;
					aeJsonData table_data = (aeJsonData)de.Value;

					//--------------------
					//	アセットバージョン
					//--------------------
					if(true
						&& (table_name.Equals("asset_version_title") || table_name.Equals("asset_version"))
					){
						int table_data_length = AppDataUtil.GetSafeCount(table_data);
						for(int ct=0; ct<table_data_length; ct++)
						{
							// Yields before records 0, 4, 8 and so on, so a 10-record table yields
							// three times and parsing is spread over several resumptions of the
							// coroutine.
							if (ct % 4 == 0)
							{
								yield return null;
							}
							aeJsonData table_rec = table_data[ct];
							AppAssetVersionMasterData asset_version_master_data = new AppAssetVersionMasterData();
							// Both the plain and the title variant of the table are parsed with
							// eMustExists.False and appended to the same intermediate list fetched
							// before the loop.
							asset_version_master_data.UnserializeFrom(table_rec, AppDataConst.eMustExists.False);
							
							//	中間マスターデータへ追加
							tmp_asset_version_master_data_list.Add(asset_version_master_data);
						}
					}
					//----------
					//	バナー
					//----------
					else if(true
						&& (table_name.Equals("banner_title") || table_name.Equals("banner"))
					){
						int table_data_length = AppDataUtil.GetSafeCount(table_data);
						for(int ct=0; ct<table_data_length; ct++)
						{
							if (ct % 4 == 0)
							{
								yield return null;
							}
							aeJsonData table_rec = table_data[ct];
							AppBannerMasterData banner_master_data = new AppBannerMasterData();
							banner_master_data.UnserializeFrom(table_rec, AppDataConst.eMustExists.False);
							
							//	中間マスターデータへ追加
							tmp_banner_master_data_list.Add(banner_master_data);
						}
					}
					//--------------------
					//	定数マスタ
					//--------------------
					else if(true
						&& (table_name.Equals("constant"))
					){
						int table_data_length = AppDataUtil.GetSafeCount(table_data);
						for(int ct=0; ct<table_data_length; ct++)
						{
							if (ct % 4 == 0)
							{
								yield return null;
							}
							aeJsonData table_rec = table_data[ct];
							// Constant records go straight into the constant container whose cache
							// was cleared above. Table names other than the three handled groups
							// are skipped.
							AppConstantMasterData const_master_data = new AppConstantMasterData();
							const_master_data.UnserializeFrom(table_rec, AppDataConst.eMustExists.False);
							
							//	定数マスタの更新
							AppConstContainer.GetInstance().SetConstantData(const_master_data);
						}
					}
				}
			}
		}

		//	継承先にコールバックを返す
		base.DoneHandle(data);
	}
	
	/// <summary>
	/// 収拾ハンドル
	/// </summary>
	/// <param name="data">Data.</param>
	override protected void DoneHandle(object data)
	{
		//	マスターデータ登録処理の場合
		if(m_is_regist_master)
		{
			DoneHandleMasterDataWithDirectProcessing(data, true);
		}
		//	それ以外は既存のマスターデータを生成する
		else
		{
			// base.DoneHandle runs at the end of the coroutine, so the listener is notified only
			// after every table is processed. Calling it from there also avoids re-entering this
			// override.
			aeCoroutine.Execution(SyncMasterData(data));
		}
	}
}
