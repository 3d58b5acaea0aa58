/// <summary>
/// Keeps one lazily created instance of each of the eight friend-related request flows and returns
/// that same instance on every later call, so all callers of one accessor share a single flow. Each
/// accessor builds its flow only while the field is null. Release calls Release on every flow that
/// exists and sets its field back to null, so the next accessor call after Release builds a new
/// flow. Nothing here sends a request; callers fetch a flow and call that flow's own Request
/// method, and the flows stay alive until Release is called on this object.
/// </summary>
public class AppFriendHttpApi
{
	//--------------------------------------------------------------------
	// メンバ変数宣言.
	//--------------------------------------------------------------------
	private AppFriendListFlow m_friend_list_flow = null;
	/// <summary>
	/// Every field starts null and stays null until its accessor below is first called; Release
	/// sets each one back to null.
	/// </summary>
	private AppGetFriendInfoReqFlow m_get_friend_info_req_flow = null;
	private AppDissolveFriendReqFlow m_dissolve_friend_req_flow = null;
	private AppGetAppliedRequestListFlow m_get_applied_request_list_flow = null;
	private AppCommitFriendFormReqFlow m_commit_friend_form_req_flow = null;
	private AppRejectFriendFormReqFlow m_reject_friend_form_req_flow = null;
	private AppSearchFriendReqFlow m_search_friend_req_flow = null;
	private AppPublishFriendFormReqFlow m_publish_friend_form_req_flow = null;
	
	//--------------------------------------------------------------------
	// メンバ関数定義.
	//--------------------------------------------------------------------

	//==================================================
	/// <summary>リソース破棄処理</summary>
	//==================================================
	public void Release()
	{
		//友達一覧HTTP管理者に対するフローの生成管理参照を破棄
		if(m_friend_list_flow != null)
		{
			// The flow's own Release runs before the reference is dropped. Setting the field to
			// null afterward means a second call to this method skips that flow instead of
			// releasing it twice.
			m_friend_list_flow.Release();
			m_friend_list_flow = null;
		}
		//友達情報取得HTTP管理者に対するフローの生成管理参照を破棄
		if(m_get_friend_info_req_flow != null)
		{		
			m_get_friend_info_req_flow.Release();
			m_get_friend_info_req_flow = null;
		}
		//リーダー解除HTTP管理者に対するフローの生成管理参照を破棄
		if(m_dissolve_friend_req_flow != null)
		{		
			m_dissolve_friend_req_flow.Release();
			m_dissolve_friend_req_flow = null;
		}
		//リーダー申請一覧取得HTTP管理者に対するフローの生成管理参照を破棄
		if(m_get_applied_request_list_flow != null)
		{		
			m_get_applied_request_list_flow.Release();
			m_get_applied_request_list_flow = null;
		}
		//リーダー申請確定HTTP管理者に対するフローの生成管理参照を破棄
		if(m_commit_friend_form_req_flow != null)
		{
			m_commit_friend_form_req_flow.Release();
			m_commit_friend_form_req_flow = null;
		}
		//リーダー申請却下HTTP管理者に対するフローの生成管理参照を破棄
		if(m_reject_friend_form_req_flow != null)
		{
			m_reject_friend_form_req_flow.Release();
			m_reject_friend_form_req_flow = null;
		}
		//フレンド検索HTTP管理者に対するフローの生成管理参照を破棄
		if(m_search_friend_req_flow != null)
		{
			m_search_friend_req_flow.Release();
			m_search_friend_req_flow = null;
		}
		//フレンド申請HTTP管理者に対するフローの生成管理参照を破棄
		if(m_publish_friend_form_req_flow != null)
		{
			m_publish_friend_form_req_flow.Release();
			m_publish_friend_form_req_flow = null;
		}
	}

	//==================================================
	/// <summary>フレンド一覧HTTP管理者を返す</summary>
	/// <returns>フレンド一覧HTTP管理者の参照</returns>
	//==================================================
	public AppFriendListFlow FriendListFlow()
	{
		// Because the same object is returned until Release, a second caller's Request on it
		// replaces the success and error callbacks that an earlier caller registered.
		if(m_friend_list_flow == null)
		{
			m_friend_list_flow = new AppFriendListFlow();
		}
		return m_friend_list_flow;
	}

	//==================================================
	/// <summary>フレンド情報取得HTTP管理者を返す</summary>
	/// <returns>フレンド情報取得HTTP管理者の参照</returns>
	//==================================================
	public AppGetFriendInfoReqFlow GetFriendInfoReqFlow()
	{
		if(m_get_friend_info_req_flow == null)
		{
			m_get_friend_info_req_flow = new AppGetFriendInfoReqFlow();
		}
		return m_get_friend_info_req_flow;
	}

	//==================================================
	/// <summary>リーダー解除HTTP管理者を返す</summary>
	/// <returns>リーダー解除HTTP管理者の参照</returns>
	//==================================================
	public AppDissolveFriendReqFlow DissolveFriendReqFlow()
	{
		if(m_dissolve_friend_req_flow == null)
		{
			m_dissolve_friend_req_flow = new AppDissolveFriendReqFlow();
		}
		return m_dissolve_friend_req_flow;
	}

	//==================================================
	/// <summary>リーダー申請一覧取得HTTP管理者を返す</summary>
	/// <returns>リーダー申請一覧取得HTTP管理者の参照</returns>
	//==================================================
	public AppGetAppliedRequestListFlow GetAppliedRequestListFlow()
	{
		if(m_get_applied_request_list_flow == null)
		{
			m_get_applied_request_list_flow = new AppGetAppliedRequestListFlow();
		}
		return m_get_applied_request_list_flow;
	}

	//==================================================
	/// <summary>リーダー申請確定HTTP管理者を返す</summary>
	/// <returns>リーダー申請確定HTTP管理者の参照</returns>
	//==================================================
	public AppCommitFriendFormReqFlow CommitFriendFormReqFlow()
	{
		if(m_commit_friend_form_req_flow == null)
		{
			// This commit flow is a different object from the one AppPublishFriendFormReqFlow
			// creates for itself on E0325, so the two never share callbacks.
			m_commit_friend_form_req_flow = new AppCommitFriendFormReqFlow();
		}
		return m_commit_friend_form_req_flow;
	}

	//==================================================
	/// <summary>リーダー申請却下HTTP管理者を返す</summary>
	/// <returns>リーダー申請却下HTTP管理者の参照</returns>
	//==================================================
	public AppRejectFriendFormReqFlow RejectFriendFormReqFlow()
	{
		if(m_reject_friend_form_req_flow == null)
		{
			m_reject_friend_form_req_flow = new AppRejectFriendFormReqFlow();
		}
		return m_reject_friend_form_req_flow;
	}

	//==================================================
	/// <summary>フレンド検索HTTP管理者を返す</summary>
	/// <returns>フレンド検索HTTP管理者の参照</returns>
	//==================================================
	public AppSearchFriendReqFlow SearchFriendReqFlow()
	{
		if(m_search_friend_req_flow == null)
		{
			m_search_friend_req_flow = new AppSearchFriendReqFlow();
		}
		return m_search_friend_req_flow;
	}

	//==================================================
	/// <summary>フレンド申請HTTP管理者を返す</summary>
	/// <returns>フレンド申請HTTP管理者の参照</returns>
	//==================================================
	public AppPublishFriendFormReqFlow PublishFriendFormReqFlow()
	{
		// The publish flow owns its nested commit flow; that flow's Release override frees it when
		// Release above reaches this field.
		if(m_publish_friend_form_req_flow == null)
		{
			m_publish_friend_form_req_flow = new AppPublishFriendFormReqFlow();
		}
		return m_publish_friend_form_req_flow;
	}
}
