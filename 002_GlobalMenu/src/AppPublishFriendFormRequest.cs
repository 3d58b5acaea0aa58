using System.Collections.Generic;

/// <summary>
/// 公開フォーム作成リクエスト.
/// </summary>
public class AppPublishFriendFormRequest : AppHttpRequestBase
{
	//	メンバ変数定義:
	//********************************
	long m_apply_user_id;				// フレンド申請を行うプレイヤーの一意のID
	
	//	メソッド定義:
	//********************************
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppPublishFriendFormRequest()
	{
		// If SetApplyUserId is never called, the request sends "0".
		m_apply_user_id = 0;
	}
	
	/// <summary>
	/// 個人のユニークIDの値を指定
	/// </summary>
	/// <param name="apply_user_id">friend code.</param>
	public void SetApplyUserId(long apply_user_id)
	{
		m_apply_user_id = apply_user_id;
	}

	/// <summary>
	/// 個人のユニークIDの値を取得
	/// </summary>
	/// <returns>apply_user_id.</returns>
	public long GetApplyUserId()
	{
		return m_apply_user_id;
	}

	/// <summary>
	/// リクエストを作成1
	/// 他のハンドラで追加のパラメータとか設定したいとき用
	/// </summary>
	/// <param name="response">結果を受信するインスタンス.</param>
	/// <param name="without_run">すぐ実行するかどうか.</param>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		// apply_user_id is sent as a decimal string, not as a number.
		Dictionary<string, object> param_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(param_dict);
		
		// パラメータの設定.
		param_dict.Add("apply_user_id", m_apply_user_id.ToString());
		
		//	HTTPリクエスト作成
		Create(response, "/friend/apply_friend_request", param_dict, without_run);
	}
}
