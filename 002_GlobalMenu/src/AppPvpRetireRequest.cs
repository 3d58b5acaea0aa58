/*
 * Sends the /pvp/retire request, whose only parameter of its own is the opponent's user id. The
 * caller sets it with SetOpponentUserId before calling Create; otherwise zero is sent.
 */
using System.Collections.Generic;
using aeJson;

/// <summary>
/// APIリクエスト/pvp/retire 対プレイヤー リタイア通信
/// </summary>
public class AppPvpRetireRequest : AppHttpRequestBase
{
	/// <summary>
	/// 対戦相手のユーザーID
	/// </summary>
	private long m_opponent_user_id;

	//================================================================//
	/// <summary>
	/// リクエストを送る前の準備処理
	/// </summary>
	public AppPvpRetireRequest() : base()
	{
		return;
	}


	/// <summary>
	/// 対戦相手のユーザーIDを設定
	/// </summary>
	public void SetOpponentUserId(long opponent_user_id)
	{
		// Stored here and read only when Create builds the parameters.
		m_opponent_user_id = opponent_user_id;
		return;
	}

	//================================================================//
	/// <summary>
	/// API実行Responseデータを作成
	/// </summary>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		// パラメータ連想配列を生成
		Dictionary<string, object> request_params = new Dictionary<string, object>();
		// Added before SetupRequestCommonParams runs, the reverse of the order used by the give-up
		// request.
		request_params.Add("opponent_user_id", m_opponent_user_id.ToString());

		// 共通パラメータをセットアップ
		SetupRequestCommonParams(request_params);

		// 通信開始
		Create(response, "/pvp/retire", request_params, without_run);
	}
}
