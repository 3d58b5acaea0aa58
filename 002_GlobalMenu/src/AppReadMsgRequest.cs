/*
 * Marks one user message as read by posting its id as text to /message/set_read_flag. The id stays
 * 0 until SetUserMsgId is called.
 */
using UnityEngine;
using System.Collections.Generic;



public class AppReadMsgRequest : AppHttpRequestBase
{
	// パラメータ.
	private	long	m_user_msg_id;

	public AppReadMsgRequest() {
		m_user_msg_id = 0;
	}

	public void SetUserMsgId(long user_msg_id) {
		m_user_msg_id = user_msg_id;
	}

	/**
	 * Setup http post message.
	 * @param response
	 */
	public override void Create(AppHttpResponseBase response, bool without_run = false) {
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();
		SetupRequestCommonParams(rqs_param);

		rqs_param.Add("user_msg_id", m_user_msg_id.ToString());

		Create(response,"/message/set_read_flag",rqs_param,without_run);
	}
}
