/*
 * Posts a friend deletion for the user id given to SetDeleteUserId, sent as a string; the default
 * 0 is posted if the setter was never called.
 */
using System.Collections.Generic;
using UnityEngine;
using aeJson;

public class AppDissolveFriendRequest : AppHttpRequestBase {
	private long m_delete_user_id;

    public AppDissolveFriendRequest()
    {
        m_delete_user_id = 0;
    }

    public void SetDeleteUserId( long delete_user_id )
    {
        m_delete_user_id = delete_user_id;
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
        SetupRequestCommonParams(api_dict);
        api_dict.Add("delete_user_id", m_delete_user_id.ToString());
        Create(response, "/friend/delete_friend", api_dict, without_run);
	}

}
