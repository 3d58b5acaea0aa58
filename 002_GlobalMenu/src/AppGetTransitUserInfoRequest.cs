/*
 * Asks the server to issue a takeover password and, on success, stores result.password in the
 * shared user data.
 */
using System;
using System.Collections.Generic;

using aeJson;

public class AppGetTransitUserInfoRequest : AppHttpRequestBase {

	public AppGetTransitUserInfoRequest()
	{
	}

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
		Create(response, "/login/create_takeover_password", api_dict, without_run);
	}

	protected override void DoneHandle( System.Object data )
	{
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			aeJson.aeJsonData jdata = (data as aeJson.aeJsonData);
			aeJson.aeJsonData body_data = jdata["result"];
			// A success response must carry result.password, which is read directly and converted
			// with ToString.
			string request_drawal_password = body_data["password"].ToString();
			// 発行された引き継ぎ用パスワードを保存する
			AppApplicationManager.GetUserDataInstance().SetTransitUserPassword(request_drawal_password);
		}

		base.DoneHandle(data);
	}

}
