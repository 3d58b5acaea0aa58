/*
 * Lazily created single instance that requests three title-screen master tables through a
 * session-unchecked master-data request and reports the result through the given callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------
// タイトルメニュー　ログインシーケンス制御.
//-----------------------------------
public class AppMenuTitleNoLoginFlow : AppMenuReqHttpSeqFlowBase
{
	static AppMenuTitleNoLoginFlow m_instance;
	
	/*
		Member
	*/
	private AppMenuTitleNoLoginFlow()
		: base()
	{
		// nop.
	}
	
	public static AppMenuTitleNoLoginFlow Instance()
	{
		if( m_instance == null )
		{
			m_instance = new AppMenuTitleNoLoginFlow();
		}
		return m_instance;
	}
	
	// リクエスト開始.
	public bool Request(AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSucc, AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onErr, bool isFilter = false)
	{
		if( m_instance == null )
		{
			return false;
		}
		// Refuses to start while a request is in flight, returning false and keeping the earlier
		// callbacks.
		if( IsNowRequest() == true )
		{
			return false;
		}
		
		onSuccess = onSucc;
		onError = onErr;
		
		// リクエスト内容.
		AppMasterDataSessionUncheckedRequest request = new AppMasterDataSessionUncheckedRequest();
		List<Dictionary<string, string>>	table_list = new List<Dictionary<string, string>>();
		Dictionary<string, string>			table;
		
		table = new Dictionary<string, string>();
		table["table_name"] = "asset_version_title";
		// Each table is sent with an empty last_update_date.
		table["last_update_date"] = "";
		table_list.Add( table );

		table = new Dictionary<string, string>();
		table["table_name"] = "banner_title";
		table["last_update_date"] = "";
		table_list.Add( table );

		table = new Dictionary<string, string>();
		table["table_name"] = "constant";
		table["last_update_date"] = "";
		table_list.Add( table );

		request.SetTableList( table_list );
		
		// isFilter is passed through, and the last argument is false, unlike the forced
		// transitions in the login flow.
		Request( request, AppHttpSequencer.eSequenceType.AtFirst, isFilter, false );
		return true;
	}
}
