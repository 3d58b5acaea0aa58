/*
 * Fetches incoming friend requests and rebuilds the shared friend-applied list in user data from a
 * successful response.
 */
using System;
using System.Collections.Generic;

using aeJson;

public class AppGetAppliedRequestListRequest : AppHttpRequestBase {

	public AppGetAppliedRequestListRequest()
	{
	}

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
		Create(response, "/friend/get_applied_request_list", api_dict, without_run);
	}

	protected override void DoneHandle( System.Object data )
	{
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			aeJsonData jdata = (data as aeJsonData);
			// A success response is expected to carry result.user_friend_req, which is read
			// directly and walked as a list.
			aeJsonData user_friend_req = jdata["result"]["user_friend_req"];
			aeJsonData list = user_friend_req;
			List<AppFriendReqUserData> friend_applied_list = AppApplicationManager.GetUserDataInstance().GetFriendAppliedList();
			// The shared list is cleared first so it mirrors only this response. Each entry is
			// parsed from its list item and given its last login time from the item's user_login
			// field.
			friend_applied_list.Clear();
			for(int i = 0; i < list.GetCount();++i)
			{
				AppFriendReqUserData p = new AppFriendReqUserData();
                p.UnserializeFrom(list[i], AppDataConst.eMustExists.True);
				p.SetLastLoginDatetime(AppDataUtil.GetStringValue(list[i], "user_login", AppDataConst.eMustExists.True));
				friend_applied_list.Add(p);
			}
		}

		base.DoneHandle(data);
	}

}
