/*
 * Fetches the support user list. On success, the parsed users are stored as the shared friend API
 * result and also added one by one to the cleared shared support user list.
 */
using System;
using System.Collections.Generic;

using aeJson;

public class AppGetSupportListRequest : AppHttpRequestBase {

	public AppGetSupportListRequest()
	{
	}

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
        Create(response, "/friend/get_support_list", api_dict, without_run);
	}

	protected override void DoneHandle( System.Object data )
	{
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
            AppUserData[] result = AppUserData.UnserializeFromGetSupportListResponse(data);
            AppApplicationManager.SetFriendAPIResultUserDataInstance(result);

			List<AppUserData> support_user_data_list = AppApplicationManager.GetSupportUserDataListInstance();
			// Cleared only on success, so a failed response keeps the previous support users.
			support_user_data_list.Clear();
            foreach (var user_data in result)
            {
                support_user_data_list.Add(user_data);
            }
		}

		base.DoneHandle(data);
	}

}
