/*
 * Requests the player's usable piece list and, on a successful response, refills in place the
 * piece list held by the user data instance.
 */
using System.Collections.Generic;
using aeJson;

/// <summary>
/// かけらリストリクエスト.
/// </summary>
public class AppPieceListRequest : AppHttpRequestBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppPieceListRequest() : base()
	{
	}
	
	/// <summary>
	/// リクエストを作成
	/// 他のハンドラで追加のパラメータとか設定したいとき用
	/// </summary>
	/// <param name="response">結果を受信するインスタンス.</param>
	/// <param name="without_run">すぐ実行するかどうか.</param>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> param_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(param_dict);
		
		//	HTTPリクエスト作成
		Create(response, "/ability/get_piece_list", param_dict, without_run);
	}

	/// <summary>
	/// 受信ハンドル
	/// </summary>
	/// <param name="data">Data.</param>
	override protected void DoneHandle(object data)
	{
		//	正常終了の場合のみ
		if(true
			&& (true == aeHttpResult.eCode.S0000.ToString().Equals(m_error))
			&& (null != data))
		{
			//	使用可能なかけら情報を保持
			List<AppPieceUserData> usable_piece_user_data_list = AppApplicationManager.GetUserDataInstance().GetPieceList();
			// The shared list is cleared as soon as the response is a success. A response with a
			// missing or empty user_piece therefore leaves no pieces, rather than the old list.
			usable_piece_user_data_list.Clear();
			
			//	取得
			aeJsonData response = data as aeJsonData;
			aeJsonData result = response["result"];
			
			//	かけらデータ
			if(true
				&& (true == result.IsExistProperty("user_piece"))
				&& (result["user_piece"].GetCount() > 0)
			){
				foreach(aeJsonData tmp_user_piece_result in result["user_piece"])
				{
					AppPieceUserData tmp_user_piece = new AppPieceUserData();
					// Each entry is parsed with eMustExists.True and appended to the same list
					// object the user data instance returned, so holders of that list see the new
					// contents.
					tmp_user_piece.UnserializeFrom(tmp_user_piece_result, AppDataConst.eMustExists.True);
					usable_piece_user_data_list.Add(tmp_user_piece);
				}
			}
		}

		//	継承先にコールバックを返す
		base.DoneHandle(data);
	}
}
