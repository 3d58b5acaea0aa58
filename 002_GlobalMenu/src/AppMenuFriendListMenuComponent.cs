/*
 * Runs the friend list screen as a small state machine whose current step is stored with SetRno
 * and checked by the event and dialog handlers before they act. InitFirst stores the settings
 * given by the parent menu, registers the button group and enters Standby. Initialize then shows
 * the panels and requests the friend list over HTTP; the success callback sorts the list and hands
 * it to the list view. Tapping or long-pressing a row fetches that friend's data and then opens
 * either the detail popup or, through callback.onEvent, the character detail. Dissolving a friend
 * passes through a request queued in AppRequestInfo and polled by UpdateRequest, a yes/no box, the
 * dissolve request, and an OK box that reloads the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuFriendListMenuComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Hidden while the character detail screen is open, and shown again on ReversCharacterDetail.
	/// </summary>
	[SerializeField] private GameObject PANEL_OBJ = null;
	[SerializeField] private AppButtonStyleComponent SORT_BTN = null;
	[SerializeField] private AppMenuFriendListViewComponent FRIEND_LIST_COM = null;
	[SerializeField] private GameObject TEXT_OBJ = null;
	[SerializeField] private GameObject SORT_PANEL = null;
	/// <summary>
	/// Hidden while the friend list request is in flight and shown again by its success callback.
	/// </summary>
	[SerializeField] private GameObject LIST_PANEL = null;

	/// <summary>
	/// Passed boxed as the data argument of InitFirst; friendHttpApi and popup must be non-null, or
	/// InitFirst stops before registering buttons or entering Standby.
	/// </summary>
	public struct sSettingInfo
	{
		public cCallbackInfo callback;
		public AppFriendHttpApi friendHttpApi;
		public AppLabelLineConnectComponent friendNumerator;
		public AppLabelLineConnectComponent friendDenominator;
		public GameObject friendNumPanel;
		public AppMenuFriendPopupComponent popup;

		/// <summary>
		/// Callbacks are copied into a cCallbackInfo that this struct creates on first use; the
		/// other fields copy references.
		/// </summary>
		public void Set( AppMenuFriendListMenuComponent.sSettingInfo info )
		{
			if ( callback == null ) callback = new cCallbackInfo();
			callback.Set( info.callback );
			friendHttpApi = info.friendHttpApi;
			friendNumerator = info.friendNumerator;
			friendDenominator = info.friendDenominator;
			friendNumPanel = info.friendNumPanel;
			popup = info.popup;
		}
	}

	/// <summary>
	/// Key under which this component both queues and reads its own requests in AppRequestInfo,
	/// paired with the root object.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuFriendListMenuComponent";

	public enum eEventID : int
	{
		ReversCharacterDetail,
		TabChangeHide,
	}

	public enum eRequestID : int
	{
		ShowFriendDissolveConfirmWin,
	}

	/// <summary>
	/// Values stored through SetRno; OnEvent, the yes/no handlers and OnSelPopupOk compare GetRno
	/// against them, so a callback that arrives in the wrong step does nothing.
	/// </summary>
	private enum eStatusID : int
	{
		Invalid = 0,
		Standby,
		Action,
		FriendCharDetail,
		FriendAppliedDetail,
		FriendDissolveConfirm,
		FriendDissolve,
		WaitRequestFriendList,
		WaitRequestGetFriendInfo,
		WaitRequestDissolveFriend,
		FriendDataOld,
		EndMenu,
		Reset,
	}

	/// <summary>
	/// Button priorities inside the FriendList group: list rows get TableItem and the detail
	/// popup's buttons get PopupBtn.
	/// </summary>
	private enum eButtonID : int
	{
		SortBtn			= 0,
		TableItem		= 1,
		PopupBtn		= 200,
	}

	private sSettingInfo m_setting_info;
	private List<AppUserData> m_friend_list;
	/// <summary>
	/// The row most recently tapped or long-pressed; its user ID is read again after the dissolve
	/// confirmation, so it must not change between the popup and the Yes press.
	/// </summary>
	private sFriendInfo m_friend_info;
	private AppSortMenu.sSettingInfo m_sort_menu_setting_info;
	/// <summary>
	/// Indexed by m_sort_type; since InitSortMenu sets index 0, the list is sorted by Atk each time
	/// Initialize runs.
	/// </summary>
	private AppSort.eUserSort[] SORT_ID_LIST =
	{
		AppSort.eUserSort.Atk,
		AppSort.eUserSort.PersonAttr,
		AppSort.eUserSort.Level,
		AppSort.eUserSort.Rank,
		AppSort.eUserSort.Rarity,
	};
	private GameObject m_icon;
	/// <summary>
	/// Initialize sets this to 0 before requesting the list, so it is a valid index by the time the
	/// success callback sorts with it.
	/// </summary>
	private int m_sort_type			= -1;

	//! Use this for initialization
	void Start()
	{
		
	}
	
	//! Update is called once per frame
	void Update()
	{
		// Queued requests are drained every frame, so the dissolve confirmation box opens from
		// Update rather than from inside the button callback.
		UpdateRequest();
	}

	//! 破棄
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	private struct sFriendInfo
	{
		public GameObject icon;
		public AppMenuFriendListItem item;
		public AppUserData friendInfo;

		public void Set( AppMenuFriendListMenuComponent.sFriendInfo info )
		{
			icon = info.icon;
			item = info.item;
			friendInfo = info.friendInfo;
		}
	}

	/// <summary>
	/// Leaves m_setting_info in place, so InitFirst must run again only if the settings themselves
	/// change.
	/// </summary>
	public void Release()
	{
		SetRno( ( int )eStatusID.Invalid );
		SetMenuStatusID( eMenuStatusID.Invalid );

		DeleteButtonEvent();

		if( m_icon != null ) {
			Object.Destroy( m_icon );
			m_icon = null;
		}

		if ( FRIEND_LIST_COM != null )
		{
			FRIEND_LIST_COM.Release();
		}
	}

	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
		// Loops until Get returns false, handling every request queued for this name and root
		// object within a single frame.
		while ( AppRequestInfo.Instance().Get( REQUEST_NAME, GetRootObject(), ref info ) )
		{
			eRequestID req_id = ( eRequestID )info.detail.req_id;

			switch ( req_id )
			{
				case eRequestID.ShowFriendDissolveConfirmWin:
				{
					OpenYesNoWindow( AppLocalize.GetInstance().GetMsg( 1008 ) );
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns early, without entering Standby, when data is null, a required setting is missing or
	/// FRIEND_LIST_COM is absent; data that is not an sSettingInfo makes the unboxing cast throw.
	/// </summary>
	public override void InitFirst( object data = null )
	{
		if ( data == null ) return;

		m_setting_info.Set( ( sSettingInfo )data );

		if ( m_setting_info.friendHttpApi == null ) return;
		if ( m_setting_info.popup == null ) return;

		if ( !InitFirstFriendListView() ) return;

		SetVisiblePanel( false );
		InitButtonEvent();

		SetRno( ( int )eStatusID.Standby );
		SetMenuStatusID( eMenuStatusID.Standby );

		if ( m_setting_info.callback != null && AppUIHelper.IsActiveDelegate( m_setting_info.callback.onStandby ) ) {
			m_setting_info.callback.onStandby( this );
		}
	}

	private bool InitFirstFriendListView()
	{
		if ( FRIEND_LIST_COM == null ) return false;
		FRIEND_LIST_COM.SetDefault();
		return true;
	}

	/// <summary>
	/// Relies on InitFirst having created m_setting_info.callback, which is dereferenced below even
	/// when no callback is passed.
	/// </summary>
	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		if ( callback != null ) {
			m_setting_info.callback.Set( callback );
		}

		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2014 ) );
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		SetVisiblePanel( true );

		InitSortMenu();

		SetMenuStatusID( eMenuStatusID.Active );
		// Moves to WaitRequestFriendList; Action is only reached from the success or error
		// callback.
		RequestFriendList();

		if ( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onInitialized ) ) {
			m_setting_info.callback.onInitialized( this );
		}
	}

	private bool InitButtonEvent()
	{
		// Deleting first keeps a repeated InitFirst from registering the FriendList group twice.
		DeleteButtonEvent();

		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.FriendList, OnSelectButton, OnLongPressButton, 0.6f );

		return true;
	}

	private void DeleteButtonEvent()
	{
		if ( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.FriendList ) )
		{
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.FriendList );
		}
	}

	private bool InitSortMenu()
	{
		m_sort_type = 0;

		return true;
	}

	/// <summary>
	/// A non-null list is sorted by AppSort.User into m_friend_list; a null list reuses and empties
	/// the previous list or creates one, so the view always receives a non-null unitList, which its
	/// CreateUnitList requires.
	/// </summary>
	private bool InitFriendList( List<AppUserData> list )
	{
		if ( FRIEND_LIST_COM == null ) return false;

		if ( list != null )
		{
			m_friend_list = AppSort.User( list, SORT_ID_LIST[ m_sort_type ] );
		}
		else if( m_friend_list == null )
		{
			m_friend_list = new List<AppUserData>();
		}
		else
		{
			m_friend_list.Clear();
		}

		AppMenuFriendListViewComponent.sSettingInfo info = new AppMenuFriendListViewComponent.sSettingInfo();

		info.iconPath		= "Prefabs/Menu/FriendMenu/FriendListItem";
		info.itemType		= AppMenuFriendListItem.eType.FriendList;
		info.unitList		= m_friend_list;
		info.btnGpPri		= (int)AppBtnEventGpPri.ePri.FriendList;
		// Giving rows this priority inside the FriendList group routes their taps to
		// OnSelectButton and OnLongPressButton.
		info.btnPri			= (int)eButtonID.TableItem;

		FRIEND_LIST_COM.Initialize( info );

		return true;
	}

	/// <summary>
	/// If any of the three UI references is missing, the method returns before SetActive as well,
	/// so the panel's visibility is left unchanged.
	/// </summary>
	private void InitializeFriendNum( bool isVisible )
	{
		if( m_setting_info.friendNumerator == null ||
			m_setting_info.friendDenominator == null ||
			m_setting_info.friendNumPanel == null ) return;

		int friend_num = AppApplicationManager.GetUserDataInstance().GetFriendNum();
		int max_friend_num = AppApplicationManager.GetUserDataInstance().GetFriendMax();

		m_setting_info.friendNumerator.SetText( friend_num.ToString() );
		m_setting_info.friendDenominator.SetText( max_friend_num.ToString() );

		m_setting_info.friendNumPanel.SetActive( isVisible );
	}

	/// <summary>
	/// Loads the icon prefab when none is given and sets up its face icon from the item's
	/// faceIconInfo; returns null on any failure, destroying a passed-in icon that lacks
	/// AppMenuUnitFaceIcon.
	/// </summary>
	private GameObject CreateIcon( AppUserData user, AppMenuFriendListItem friendItem, GameObject icon )
	{
		if( friendItem == null ) return null;

		AppMenuUnitFaceIcon face_icon = null;

		if( icon == null )
		{
			icon = aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIList, "Prefabs/Menu/FriendMenu/FriendListIcon", true );
			if( icon == null ) return null;

			face_icon = icon.GetComponent<AppMenuUnitFaceIcon>();
			if( face_icon == null ) return null;
		}
		else
		{
			face_icon = icon.GetComponent<AppMenuUnitFaceIcon>();
		}


		if( face_icon == null )
		{
			Object.Destroy( icon );
			return null;
		}

		AppMenuUnitFaceIcon.sSettingInfo face_setting = new AppMenuUnitFaceIcon.sSettingInfo();
		face_setting.Set( friendItem.GetSettingInfo().faceIconInfo );
		face_icon.InitItem( face_setting );

		return icon;
	}

	/// <summary>
	/// Yes goes to OnSelPopupYesNo_Yes and No to OnSelPopupYesNo_No; the Yes handler acts only in
	/// FriendDissolveConfirm.
	/// </summary>
	private void OpenYesNoWindow( string message )
	{
		AppMessageBox.ShowConfirm( string.Empty, message, new AppMessageBox.stButton( OnSelPopupYesNo_Yes, AppMessageBox.stButton.eType.Yes ), new AppMessageBox.stButton( OnSelPopupYesNo_No, AppMessageBox.stButton.eType.No ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}

	private void OpenOKWindow( string message )
	{
		AppMessageBox.ShowOK( string.Empty, message, new AppMessageBox.stButton( OnSelPopupOk, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}

	/// <summary>
	/// Entering FriendDataOld here means the OK press reloads the whole list through
	/// OnSelFriendDataOldOk.
	/// </summary>
	private void OpenFriendAPIResultInvalid()
	{
		AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( 1033 ), new AppMessageBox.stButton( OnSelFriendDataOldOk, AppMessageBox.stButton.eType.OK ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
		SetRno( ( int )eStatusID.FriendDataOld );
	}

	/// <summary>
	/// Fills the popup from the first entry of the friend API result and the first set unit of that
	/// user's current deck; returns false after showing the invalid-result box when the result is
	/// not valid, and hides the popup when its Initialize fails.
	/// </summary>
	private bool OpenFriendCharacterDetailWindow( AppMenuFriendListItem item )
	{
		if( item == null ) return false;

		GameObject icon = item.GetFriendListItem();
		if( icon == null ) return false;

		m_friend_info.item = item;
		m_friend_info.icon = icon;

		m_friend_info.friendInfo = item.GetFriendInfo();

		if( !m_setting_info.friendHttpApi.GetFriendInfoReqFlow().IsResultDataValid() ) 
		{
			OpenFriendAPIResultInvalid();
			return false;
		}
		AppUserData[] list = AppApplicationManager.GetFriendAPIResultUserDataInstance();
		AppUserData data = list[ 0 ];
		AppUnitUserData unitData = data.GetCurDeck().GetSetUnitList()[ 0 ].GetRefUnit();

		AppMenuFriendPopupComponent.sSettingInfo setting_info = new AppMenuFriendPopupComponent.sSettingInfo();
		setting_info.type = AppMenuFriendPopupComponent.eTypeID.FriendList;
		setting_info.gpPri = (int)AppBtnEventGpPri.ePri.FriendList;
		setting_info.btnPri = ( int )eButtonID.PopupBtn;

		setting_info.userData = list[ 0 ];
		setting_info.unitData = unitData;
		setting_info.faceIconSetting = item.GetSettingInfo().faceIconInfo;

		if ( !m_setting_info.popup.Initialize( setting_info ) )
		{
			m_setting_info.popup.OnHide();
			return false;
		}

		m_setting_info.popup.OnShow();

		return true;
	}

	private void RequestFriendList()
	{
		// The view is cleared and the list and count are hidden before sending, so rows from the
		// previous load are not shown while waiting.
		FRIEND_LIST_COM.ResetFriendList();
		LIST_PANEL.SetActive( false );

		InitializeFriendNum( false );

		m_setting_info.friendHttpApi.FriendListFlow().Request( OnReqFriendListSuccess, OnReqFriendListError );
		SetRno( ( int )eStatusID.WaitRequestFriendList );
	}

	private void RequestGetFriendInfo( long userId, OnSelectEnd onSucc, OnSelectEnd onErr )
	{
		m_setting_info.friendHttpApi.GetFriendInfoReqFlow().Request( userId, onSucc, onErr );
		SetRno( ( int )eStatusID.WaitRequestGetFriendInfo );
	}

	private void RequestDissolveFriend( long userId )
	{
		m_setting_info.friendHttpApi.DissolveFriendReqFlow().Request( userId, OnReqDissolveFriendSuccess, OnReqDissolveFriendError );
		SetRno( ( int )eStatusID.WaitRequestDissolveFriend );
	}

	/// <summary>
	/// While the popup is showing its buttons are checked first; GetButtonType returns Max for a
	/// button that is not the popup's, and that button is then treated as a row tap. The popup is
	/// hidden after any popup button is handled.
	/// </summary>
	private void OnSelectButton( GameObject button )
	{
		// フレンド詳細
		if( m_setting_info.popup != null && m_setting_info.popup.isShow() )
		{
			AppMenuFriendPopupComponent.eButtonTypeID button_type = m_setting_info.popup.GetButtonType( button );

			if( button_type != AppMenuFriendPopupComponent.eButtonTypeID.Max )
			{
				switch( button_type )
				{
					case AppMenuFriendPopupComponent.eButtonTypeID.ListCharDetail:
					{
						OnSelPopupDetailCharDetail();
					}
					break;

					case AppMenuFriendPopupComponent.eButtonTypeID.ListFriendDel:
					{
						OnSelPopupDetailDissolveFriend();
					}
					break;

					case AppMenuFriendPopupComponent.eButtonTypeID.Close:
					{
						OnSelPopupDetailClose();
					}
					break;
				}

				m_setting_info.popup.OnHide();
				return;
			}
		}

		// フレンド詳細
		AppMenuFriendListItem list_item = button.GetComponentInParent<AppMenuFriendListItem>();
		if( list_item == null ) return;

		GameObject icon = list_item.GetFriendListItem();
		if( icon == null ) return;

		m_friend_info.friendInfo = list_item.GetFriendInfo();

		m_friend_info.item = list_item;
		m_friend_info.icon = icon;

		RequestGetFriendInfo( m_friend_info.friendInfo.GetUserId(), OnReqGetFriendInfoTapSuccess, OnReqGetFriendInfoError );
	}

	/// <summary>
	/// A long press fetches the same data but skips the popup and goes straight to character
	/// detail.
	/// </summary>
	private void OnLongPressButton( GameObject button )
	{
		// フレンド詳細
		AppMenuFriendListItem list_item = button.GetComponentInParent<AppMenuFriendListItem>();
		if( list_item == null ) return;

		GameObject icon = list_item.GetFriendListItem();
		if( icon == null ) return;

		m_friend_info.friendInfo = list_item.GetFriendInfo();

		m_friend_info.item = list_item;
		m_friend_info.icon = icon;

		RequestGetFriendInfo( m_friend_info.friendInfo.GetUserId(), OnReqGetFriendInfoLongTapSuccess, OnReqGetFriendInfoError );
	}

	/// <summary>
	/// Hides the panels, moves to EndMenu and then tells the parent through onSelBackEnd.
	/// </summary>
	public override void OnBackMenu()
	{
		if ( FRIEND_LIST_COM != null )
		{
			FRIEND_LIST_COM.OnBackMenu();
		}

		SetVisiblePanel( false );

		SetRno( ( int )eStatusID.EndMenu );

		if ( AppUIHelper.IsActiveDelegate( m_setting_info.callback.onSelBackEnd ) ) {
			m_setting_info.callback.onSelBackEnd( this );
		}
	}

	public override void OnEvent( object data = null )
	{
		if ( data == null ) return;

		// data must be a boxed stRequestDetail, otherwise this cast throws.
		AppRequestInfoFactory.stRequestDetail detail = ( AppRequestInfoFactory.stRequestDetail )data;

        switch( ( eEventID )detail.req_id )
		{
			// 戻る
            case eEventID.ReversCharacterDetail:
			{
				// Only applies after OnSelPopupDetailCharDetail, which is the sole place that sets
				// FriendCharDetail.
				if( GetRno() != ( int )eStatusID.FriendCharDetail ) return;

				PANEL_OBJ.SetActive( true );

				SetRno( ( int )eStatusID.Action );

				// グローバル表示
				GlobalMenu.AppGlobalMenu.Instance().Show();
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2014 ) );
				GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			}
			break;

			// 隠す
			case eEventID.TabChangeHide:
			{
				// Ignored unless the screen is idle in Action, so a tab change during a request or
				// dialog does not hide it.
				if( GetRno() != ( int )eStatusID.Action ) return;

                SetVisiblePanel( false );

				SetRno( ( int )eStatusID.EndMenu );
			}
			break;
		}
	}

	// フレンド詳細・閉じる
	private void OnSelPopupDetailClose()
	{
		SetRno( ( int )eStatusID.Action );
	}

	// フレンド詳細・解消
	private void OnSelPopupDetailDissolveFriend()
	{
		// Queued instead of opening the box directly; UpdateRequest opens it from Update, after
		// OnSelectButton has hidden the popup.
		AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, GetRootObject(), new AppRequestInfoFactory.stRequestDetail( ( int )eRequestID.ShowFriendDissolveConfirmWin, null ) );
		SetRno( ( int )eStatusID.FriendDissolveConfirm );
		return;
	}

	// フレンド詳細・詳細へ
	private void OnSelPopupDetailCharDetail()
	{
		// Without an active onEvent handler nothing happens and the step stays unchanged.
		if ( !AppUIHelper.IsActiveDelegate( m_setting_info.callback.onEvent ) ) return;

		PANEL_OBJ.SetActive( false );

		AppStateInfo.stUnitInfo detail = new AppStateInfo.stUnitInfo();
		// Reads the first entry of the result filled by the get-friend-info request that preceded
		// this call.
		detail.playerData = AppApplicationManager.GetFriendAPIResultUserDataInstance()[ 0 ];
		detail.unitData = detail.playerData.GetCurDeck().GetSetUnitList()[ 0 ].GetRefUnit();

		AppRequestInfoFactory.stRequestDetail info = new AppRequestInfoFactory.stRequestDetail();
		info.req_id = (int)AppMenuFriendControlComponent.eEventID.TransCharacterDetail;
		info.data = detail;

		m_setting_info.callback.onEvent( info );

		SetRno( ( int )eStatusID.FriendCharDetail );
	}

	// 確認
	private void OnSelPopupYesNo_Yes()
	{
        // Yes in any step other than FriendDissolveConfirm does nothing and leaves the step
        // unchanged.
        switch( ( eStatusID )GetRno() )
        {
			case eStatusID.FriendDissolveConfirm:
			{
				RequestDissolveFriend( m_friend_info.friendInfo.GetUserId() );
				break;
			}
        }
	}

	// 確認
	private void OnSelPopupYesNo_No()
	{
		SetRno( ( int )eStatusID.Action );
	}

	// 確認
	private void OnSelPopupOk()
	{
		// Only the OK box shown after a completed dissolve reloads the list.
		switch( ( eStatusID )GetRno() )
		{
			// 解消完了
			case eStatusID.FriendDissolve:
			{
				RequestFriendList();
				break;
			}
		}
	}

	// フレンドデータ古かったよ
	private void OnSelFriendDataOldOk()
	{
		RequestFriendList();
		return;
	}

	// API・フレンド一覧・成功
	private void OnReqFriendListSuccess( object obj = null )
	{
		LIST_PANEL.SetActive( true );

		// The list is read from the user data instance rather than from obj, so the request flow
		// is expected to have stored it there.
		if ( !InitFriendList( AppApplicationManager.GetUserDataInstance().GetFriendList() ) ) return;

		InitializeFriendNum( true );

		SetRno( ( int )eStatusID.Action );
	}

	// API・フレンド一覧・失敗
	private void OnReqFriendListError( object obj = null )
	{
		// On error the screen becomes idle with the list view left empty and its panel hidden.
		SetRno( ( int )eStatusID.Action );
	}

	// API・フレンドのデータ取得・成功・タップ
	private void OnReqGetFriendInfoTapSuccess( object obj = null )
	{
		// The item is looked up again from the stored icon object; FriendAppliedDetail is set only
		// when the popup actually opened.
		AppMenuFriendListItem item = m_friend_info.icon.GetComponent<AppMenuFriendListItem>();

		if( item == null ) return;
		if( !OpenFriendCharacterDetailWindow( item ) ) return;

		SetRno( ( int )eStatusID.FriendAppliedDetail );
	}

	// API・フレンドのデータ取得・成功・ロングタップ
	private void OnReqGetFriendInfoLongTapSuccess( object obj = null )
	{
		// The result is checked here because OnSelPopupDetailCharDetail reads it without checking.
		if( !m_setting_info.friendHttpApi.GetFriendInfoReqFlow().IsResultDataValid() ) 
		{
			OpenFriendAPIResultInvalid();
			return;
		}

		OnSelPopupDetailCharDetail();
	}

	// API・フレンドのデータ取得・失敗
	private void OnReqGetFriendInfoError( object obj = null )
	{
		AppMenuReqHttpSeqFlowBase.eErrTypeID err_type = m_setting_info.friendHttpApi.GetFriendInfoReqFlow().GetErrorType();

		// ProcessMove errors just return the screen to Action; every other error changes room, as
		// dissolve errors also do.
		if( err_type == AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove )
		{
			SetRno( ( int )eStatusID.Action );
			return;
		}

		aeRoomManager.GetInstance().ChangeRoom( 24 );
	}

	// API・解消したよ
	private void OnReqDissolveFriendSuccess( object obj = null )
	{
		int max_friend = AppApplicationManager.GetUserDataInstance().GetFriendMax();
		int friend_num = AppApplicationManager.GetUserDataInstance().GetFriendNum();

		// The message is formatted with the current count first and the maximum second, both read
		// after the dissolve succeeded.
		string str = string.Format( AppLocalize.GetInstance().GetMsg( 1009 ), friend_num, max_friend );

		OpenOKWindow( str );

		SetRno( ( int )eStatusID.FriendDissolve );
	}

	// API・解消したよ・失敗
	private void OnReqDissolveFriendError( object obj = null )
	{
		m_setting_info.friendHttpApi.DissolveFriendReqFlow().GetErrorType();

		aeRoomManager.GetInstance().ChangeRoom( 24 );
	}

	/// <summary>
	/// Choosing the current index only reactivates the sort button; any other index is saved to
	/// local data, relabels the button with the sort menu's selected text and re-sorts the list
	/// from user data.
	/// </summary>
	private void OnSelSortButton( int index )
	{
		if( m_sort_type == index )
		{
			SORT_BTN.SetActive( true );
			return;
		}

		m_sort_type = index;

		AppLocalDataContainer.GetInstance().SetSortType( AppLocalDataContainer.eSortType.FriendList, index );
		AppLocalDataContainer.GetInstance().SaveData();

		SORT_BTN.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0, false );

		InitFriendList( AppApplicationManager.GetUserDataInstance().GetFriendList() );
	}

	/// <summary>
	/// Each panel is null-checked separately, so one unassigned panel does not stop the other from
	/// toggling.
	/// </summary>
	private void SetVisiblePanel( bool state )
	{
		if( LIST_PANEL != null )
		{
			LIST_PANEL.SetActive( state );
		}

		if( PANEL_OBJ != null )
		{
			PANEL_OBJ.SetActive( state );
		}
	}

	public void SetDefault()
	{
		SetVisiblePanel( false );
	}
}
