/*
 * Runs the friend home panel: three buttons (friend list, requests, search) whose presses go to
 * the owner, plus callbacks for standby, initialization and back. The owner calls InitFirst to
 * store callbacks and register the button group, then Initialize to show the panel and enter
 * Action. A press sends its eButtonID as req_id through onEvent, hides the panel and moves to a
 * Trans status. A later OnEvent carrying Show brings the panel back to Action, and Release
 * unregisters everything and resets the status to Invalid.
 */
using UnityEngine;


public class AppMenuFriendHomeComponent : AppMonoBehaviourBaseMenuExtend
{
	public const string REQUEST_NAME = "AppMenuFriendHomeComponent";

	public enum eStatusID
	{
		Invalid			= 0,
		Standby			= 1,
		Action			= 2,
		TransFriendList	= 3,
		TransApproveList = 4,
		TransFriendSearch = 5,
	}

	public enum eEventID
	{
		Show	= 0,
	}

	private enum eButtonID
	{
		FriendList		= 0,
		FriendRequest	= 1,
		FriendSearch	= 2,
	}

	public struct sSettingInfo
	{
		public cCallbackInfo callback;

		/// <summary>
		/// Creates the holder on first use so a default struct can take callbacks, then passes the
		/// incoming holder to cCallbackInfo.Set rather than assigning the reference.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			if( callback == null )
			{
				callback = new cCallbackInfo();
			}
			callback.Set( info.callback );
		}
	}

	// ===== UI情報
	[SerializeField]
	private GameObject ROOT_PANEL_OBJ = null;
	[SerializeField]
	private GameObject FRIEND_LIST_BTN_OBJ = null;
	[SerializeField]
	private GameObject FRIEND_REQUEST_BTN_OBJ = null;
	[SerializeField]
	private GameObject FRIEND_SEARCH_BTN_OBJ = null;
	
	private sSettingInfo	m_setting_info;		// 設定情報


	private void Start()
	{

	}

	private void Update()
	{
		UpdateRequest();
	}

	/// <summary>
	/// Deletes the button group first so OnSelectButton can no longer fire, then clears
	/// m_isInitialized, the flag the InitFirst guard reads.
	/// </summary>
	public void Release()
	{
		DeleteButtonEvent();

		AppRequestInfo.Instance().Delete( REQUEST_NAME, GetRootObject(), false );
		m_isInitialized = false;

		SetRno( (int)eStatusID.Invalid );
		SetMenuStatusID( eMenuStatusID.Invalid );
	}

	/// <summary>
	/// Calls Get under REQUEST_NAME and the root object until it returns false and ignores every
	/// entry it fills in, so nothing queued for this panel has any effect.
	/// </summary>
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo tData = new AppRequestInfoFactory.stRequestInfo();

		while( AppRequestInfo.Instance().Get( REQUEST_NAME, GetRootObject(), ref tData ) )
		{
			// 処理なし
		}
	}


	public override void InitFirst( object data=null )
	{
		if( IsInitialized() )
		{
			return;
		}

		if( data != null )
		{
			// This is an unboxing cast, so data of any type other than sSettingInfo throws
			// InvalidCastException here.
			m_setting_info.Set( (sSettingInfo)data );
		}

		if( InitButtonEvent() != true )
		{
			return;
		}

		SetRno( (int)eStatusID.Standby );
		SetMenuStatusID( eMenuStatusID.Standby );

		// onStandby is only null-checked, while the later callbacks go through
		// AppUIHelper.IsActiveDelegate.
		if( ( m_setting_info.callback != null ) && ( m_setting_info.callback.onStandby != null ) )
		{
			m_setting_info.callback.onStandby( this );
		}
	}

	/// <summary>
	/// A callback given here is copied into the settings; without InitFirst data the holder is
	/// created first.
	/// </summary>
	public override void Initialize( object data=null, cCallbackInfo callback=null )
	{
		if( callback != null )
		{
			if( m_setting_info.callback == null )
			{
				m_setting_info.callback = new cCallbackInfo();
			}
			m_setting_info.callback.Set( callback );
		}

		SetVisible( true );

		AppBGComponent.SetInActiveBg( AppBGComponent.eBgId.Infomation );
		AppBGComponent.ChangeActiveBg();

		// Sets the help line from localized message 2013 and shows phone info; OnEvent repeats
		// these two calls when the panel returns from a Trans status.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2013 ) );
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		// ルート情報更新
		SetRno( (int)eStatusID.Action );
		SetMenuStatusID( eMenuStatusID.Active );

		if( ( m_setting_info.callback != null ) && ( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onInitialized ) ) )
		{
			m_setting_info.callback.onInitialized( this );
		}
	}

	private bool InitButtonEvent()
	{
		// A group already registered at the FriendMenu priority is deleted before CreateGroup, so
		// repeated initialization leaves one group whose presses go to OnSelectButton; unset
		// button objects are simply not registered.
		int eGpPri = (int)AppBtnEventGpPri.ePri.FriendMenu;
		
		// ボタンイベント未登録チェック
		if( AppButtonEventManager.Instance().IsRegistGroupPri( eGpPri ) == true )
		{
			AppButtonEventManager.Instance().DeleteGroup( eGpPri );
		}

		// グループ登録
		AppButtonEventManager.Instance().CreateGroup( eGpPri, OnSelectButton, null, 0.6f );
		
		// ボタン登録
		if( FRIEND_LIST_BTN_OBJ != null )
		{
			AppButtonEventManager.Instance().RegistButton( eGpPri, (int)eButtonID.FriendList, FRIEND_LIST_BTN_OBJ );
		}

		if( FRIEND_REQUEST_BTN_OBJ != null )
		{
			AppButtonEventManager.Instance().RegistButton( eGpPri, (int)eButtonID.FriendRequest, FRIEND_REQUEST_BTN_OBJ );
		}

		if( FRIEND_SEARCH_BTN_OBJ != null )
		{
			AppButtonEventManager.Instance().RegistButton( eGpPri, (int)eButtonID.FriendSearch, FRIEND_SEARCH_BTN_OBJ );
		}

		return true;
	}

	private void DeleteButtonEvent()
	{
		int eGpPri = (int)AppBtnEventGpPri.ePri.FriendMenu;
		
		// グループ削除
		AppButtonEventManager.Instance().DeleteGroup( eGpPri );
	}

	private void SetVisible( bool enable )
	{
		// ルートパネル
		if( ROOT_PANEL_OBJ != null )
		{
			ROOT_PANEL_OBJ.SetActive( enable );
		}
	}

	public void SetDefault ()
	{
		SetVisible( false );
	}

	// ==================================================
	// イベント

	private void OnSelectButton( GameObject button )
	{
		// Each branch acts only when onEvent is active; without it a press changes neither
		// visibility nor status. Example: the search button sends req_id 2, hides the root panel
		// and sets TransFriendSearch (5).
		AppRequestInfoFactory.stRequestDetail tReqData = new AppRequestInfoFactory.stRequestDetail();

		// 友達リスト
		if( FRIEND_LIST_BTN_OBJ.Equals( button ) )
		{
			if( ( m_setting_info.callback != null ) && ( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onEvent ) ) )
			{
				tReqData.req_id = (int)eButtonID.FriendList;
				m_setting_info.callback.onEvent( tReqData );

				SetVisible( false );

				SetRno( (int)eStatusID.TransFriendList );
			}
		}
		// 承認申請リスト
		else if( FRIEND_REQUEST_BTN_OBJ.Equals( button ) )
		{
			if( ( m_setting_info.callback != null ) && ( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onEvent ) ) )
			{
				tReqData.req_id = (int)eButtonID.FriendRequest;
				m_setting_info.callback.onEvent( tReqData );

				SetVisible( false );

				SetRno( (int)eStatusID.TransApproveList );
			}
		}
		// フレンド検索
		else if( FRIEND_SEARCH_BTN_OBJ.Equals( button ) )
		{
			if( ( m_setting_info.callback != null ) && ( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onEvent ) ) )
			{
				tReqData.req_id = (int)eButtonID.FriendSearch;
				m_setting_info.callback.onEvent( tReqData );

				SetVisible( false );

				SetRno( (int)eStatusID.TransFriendSearch );
			}
		}
	}

	public override void OnBackMenu()
	{
		// Back presses in Invalid, Standby or any Trans status are ignored; only Action passes
		// them to onSelBackEnd.
		if( m_rno0 != (int)eStatusID.Action )
		{
			return;
		}

		//友達コントロールシーンへ遷移
		if( ( m_setting_info.callback != null ) && ( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onSelBackEnd ) ) )
		{
			m_setting_info.callback.onSelBackEnd( this );
		}
	}

	public override void OnEvent( object data=null )
	{
		if( data == null )
		{
			return;
		}

		AppRequestInfoFactory.stRequestDetail tReqData = (AppRequestInfoFactory.stRequestDetail)data;
		// req_id is read as an eEventID, so only 0 (Show) is handled and any other value has no
		// effect.
		eEventID eEventType = (eEventID)tReqData.req_id;

		switch( eEventType )
		{
		case eEventID.Show:
			// After a list press (status 3), Show restores help, phone info and the panel and
			// returns to Action (2); in Action or Standby it does nothing.
			switch( (eStatusID)m_rno0 )
			{
			case eStatusID.TransFriendList:
			case eStatusID.TransApproveList:
			case eStatusID.TransFriendSearch:
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2013 ) );
				GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

				SetVisible( true );

				SetRno( (int)eStatusID.Action );
			break;
			}
		break;
		}
	}
}
