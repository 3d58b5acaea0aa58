/*
 * Declines a friend request from the user set with SetApplyUserId, posting that id as text to
 * /friend/deny_friend_request.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @~japanese
 * フレンド申請拒否のリクエストクラス.
 */
public class AppRejectFriendFormRequest : AppHttpRequestBase
{
	// 引数.
	private long m_apply_user_id;

	public AppRejectFriendFormRequest() {
		m_apply_user_id = 0;
	}

	public void SetApplyUserId(long apply_user_id) {
		m_apply_user_id = apply_user_id;
	}

	/**
	 * @~japanese
	 * 通信処理.
	 * @param response
	 */
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();

		SetupRequestCommonParams(rqs_param);

		// deny_user_id is always sent, but as an empty string; only apply_user_id carries a value.
		rqs_param.Add("deny_user_id", string.Empty);
		rqs_param.Add("apply_user_id", m_apply_user_id.ToString());

		Create(response,"/friend/deny_friend_request",rqs_param,without_run);
	}
}
