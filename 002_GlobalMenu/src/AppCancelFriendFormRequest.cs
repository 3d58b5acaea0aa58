/// <summary>
/// Builds the request that rejects a friend application. It holds the ID of the user being denied
/// and sends it to the deny endpoint, after the common parameters and with an empty apply_user_id.
/// </summary>
public class AppCancelFriendFormRequest : AppHttpRequestBase
{
    private	long m_deny_user_id;	//通知してきたユーザーのユーザーID

    public AppCancelFriendFormRequest() : base()
    {
        m_deny_user_id		= 0;
    }

    /// <summary>
    /// 拒否対象のユーザーIDを設定
    /// </summary>
    /// <param name="deny_user_id">拒否対象のユーザーID</param>
    public void SetDenyUserId( long deny_user_id )
    {
        // Must be set before Create, or "0" is sent.
        m_deny_user_id = deny_user_id;
    }

    public override void Create( AppHttpResponseBase response, bool without_run = false)
    {
        var request_container = new System.Collections.Generic.Dictionary<string, object>();

        // 共通情報の設定.
        SetupRequestCommonParams(request_container);

        request_container.Add( "apply_user_id"	, ""								);
        request_container.Add( "deny_user_id"	, m_deny_user_id.ToString()			);
		
        Create( response, "/friend/deny_friend_request", request_container, without_run );
    }
}
