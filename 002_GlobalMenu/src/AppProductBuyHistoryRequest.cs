using System.Collections.Generic;
using aeJson;

/// <summary>
/// 購入履歴リクエスト.
/// </summary>
public class AppProductBuyHistoryRequest : AppHttpRequestBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppProductBuyHistoryRequest()
	{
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

		//	HTTPリクエスト作成
		Create(response, "/shop/get_purchase_history", param_dict, without_run);
	}
	
	/// <summary>
	/// 受信ハンドル
	/// </summary>
	/// <param name="data">Data.</param>
	override protected void DoneHandle(object data)
	{
		//	正常終了の場合のみ
		if(true
			&& (true == ((aeHttpResult.eCode)aeHttpResult.eCode.S0000).ToString().Equals(m_error))
			&& (null != data))
		{
			//	取得
			aeJsonData response = data as aeJsonData;
			aeJsonData result = response["result"];
			// Parsed into AppPurchaseHistory's own state rather than kept on this request, and
			// only on success.
			AppPurchaseHistory.UnserializeFromResponseData(result, AppDataConst.eMustExists.True);
		}

		//	継承先にコールバックを返す
		base.DoneHandle(data);
	}
}
