/*
 * Looks up one friend's profile. Create posts the friend user id as a string with an empty
 * player_id. On success, DoneHandle parses the search response into a new AppUserData and stores
 * it as a one-element array in the shared friend API result.
 */
using System;
using System.Collections.Generic;

using aeJson;

public class AppGetFriendInfoRequest : AppHttpRequestBase
{
	private long m_friend_user_id;

    public AppGetFriendInfoRequest()
    {
        m_friend_user_id = 0;
    }

    public void SetFriendUserId( long friend_user_id )
    {
        m_friend_user_id = friend_user_id;
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
        SetupRequestCommonParams(api_dict);
		api_dict.Add("friend_user_id", m_friend_user_id.ToString());
		api_dict.Add("player_id", String.Empty);
		Create(response, "/friend/search_friend", api_dict, without_run);
	}

    protected override void DoneHandle(System.Object data)
    {
        if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
        {
            AppUserData user_data = new AppUserData();
            user_data.UnserializeFromSearchFriendResponse(data);
            // Replaces the shared friend result with just this one user, dropping whatever an
            // earlier search or support list stored there.
            AppApplicationManager.SetFriendAPIResultUserDataInstance(new AppUserData[] { user_data });
        }

        base.DoneHandle(data);
    }

}
