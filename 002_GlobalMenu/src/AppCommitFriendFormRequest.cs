/// <summary>
/// Builds the request that approves a pending friend application: the ID given to SetApproveUserId,
/// 0 by default, is sent as a string to the approve endpoint with the common parameters.
/// </summary>
public class AppCommitFriendFormRequest : AppHttpRequestBase
{
	private	long m_approve_user_id;		//通知してきたユーザーのユーザーID

	public AppCommitFriendFormRequest() : base()
	{
		m_approve_user_id	= 0;
	}

	/// <summary>
	/// 承認対象のユーザーIDを設定
	/// </summary>
	/// <param name="approve_user_id">承認対象のユーザーID</param>
	public void SetApproveUserId( long approve_user_id )
	{
		m_approve_user_id = approve_user_id;
	}

	public override void Create( AppHttpResponseBase response, bool without_run = false)
	{
		var request_container = new System.Collections.Generic.Dictionary<string, object>();

        // 共通情報の設定.
        SetupRequestCommonParams(request_container);

		// Added after the common parameters, so a clash of key names would make Dictionary.Add
		// throw.
		request_container.Add( "approve_user_id"	, m_approve_user_id.ToString()	);
		
		Create( response, "/friend/approve_friend_request", request_container, without_run );
	}
}
