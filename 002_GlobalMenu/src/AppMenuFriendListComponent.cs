/*
 * Runs a menu screen that shows either the user's friend list or the list of incoming friend
 * applications, sorted by a chosen key, and lets the user view, remove, approve or refuse an
 * entry. Initialize picks the list type and sends an HTTP request. Its completion callback sorts
 * the returned users and hands them to the list root component through AppRequestInfo, then sets
 * the step number m_rno0 to Action. Tapping an entry opens a vertical message box; its top, middle
 * and bottom buttons share handlers that branch on m_rno0, so each dialog must set its step before
 * the user can press a button. Update drains requests queued under REQUEST_NAME every frame, which
 * lets other components, and this one, post work to it.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

/// <summary>
/// メニューのフレンドリスト.
/// </summary>
public class AppMenuFriendListComponent : AppMonoBehaviourBaseMenuExtend {

	/*--------------------------------------------------------------------------------*/
	// 定数.
	/*--------------------------------------------------------------------------------*/
	public const string REQUEST_NAME = "AppMenuFriendListComponent";	/// リクエスト名.

	/// <summary>
	/// Button group for the friend list. The applied list registers its buttons under BTN_GP_PRI +
	/// 1 (163), so the two list types use separate groups, and Release deletes both.
	/// </summary>
	private const int BTN_GP_PRI = 162;		/// メニュー優先度.

	/// ステータスID.
	public enum eStatusID {
		/// <summary>
		/// These values are stored in m_rno0. The shared message box handlers switch on them, so
		/// the same button does different things depending on which step is current.
		/// </summary>
		Invalid = 0,	/// 無効.
		Standby,		/// 待機中.
		Action,			/// アクション中.

		/// <summary>
		/// Set while a detail box for a friend, or for an applicant, is open. OnPushedTopButton and
		/// OnPushedMiddleButton branch on these two values.
		/// </summary>
		FriendDetail,
		FriendAppliedDetail,
		
		/// <summary>
		/// Set while a yes/no box is open. OnPushedYesButton sends the removal for ReleaseConfirm
		/// and the refusal for DenyConfirm.
		/// </summary>
		FriendReleaseConfirm,	// フレンド解除確認
		FriendDenyConfirm,		// フレンド拒否確認
		
		/// <summary>
		/// Set while the OK box after a successful removal or approval is shown. OnPushedOkButton
		/// reloads the list from either step.
		/// </summary>
		FriendReleased,
		FriendApplied,

		/// <summary>
		/// Held from the moment an HTTP request is sent until its completion callback sets the next
		/// step.
		/// </summary>
		WaitRequest,	/// リクエスト待ち.

		EndMenu,		/// 終了.
		Reset,
	}

	/// SetRno に渡すステップ番号 (eStatusID の値).
	private const int STEP1_STANDBY					= (int)eStatusID.Standby;
	/// <summary>
	/// Each constant equals the eStatusID value it names, so comparing m_rno0 with one of them
	/// matches the corresponding switch case on eStatusID.
	/// </summary>
	private const int STEP2_ACTION					= (int)eStatusID.Action;
	private const int STEP3_FRIEND_DETAIL			= (int)eStatusID.FriendDetail;
	private const int STEP4_FRIEND_APP_DETAIL		= (int)eStatusID.FriendAppliedDetail;
	private const int STEP6_SHOW_FRIEND_DENY_CONFIRM	= (int)eStatusID.FriendDenyConfirm;
	private const int STEP7_FRIEND_RELEASED			= (int)eStatusID.FriendReleased;
	private const int STEP8_FRIEND_APPLIED			= (int)eStatusID.FriendApplied;
	private const int STEP9_WAIT_REQUEST			= (int)eStatusID.WaitRequest;

	/// リクエストID.
	public enum eRequestID {
		/// <summary>
		/// Requests read from the AppRequestInfo queue by UpdateRequest. InitFirst carries an
		/// sSettingInfo as data and Initialize carries an eListType.
		/// </summary>
		InitFirst = 0,
		Initialize,
		/// <summary>
		/// BackMenu is taken off the queue and dropped with no action.
		/// </summary>
		BackMenu,

		/// <summary>
		/// OnPushedMiddleButton posts this request to the component itself, so the refusal
		/// confirmation opens when UpdateRequest next drains the queue.
		/// </summary>
		ShowFriendDenyConfirmWin,
	}

	/// ボタンID.
	public enum eButtonID {
		/// <summary>
		/// IDs registered with AppButtonEventManager. TableItem is handed to the list root for its
		/// item buttons, while OnSelectButton tells buttons apart by comparing GameObjects, not by
		/// these IDs.
		/// </summary>
		SortBtn = 0,	/// ソート切り替えボタン.
		UpdateBtn,		/// 更新ボタン.
		TableItem,		/// フレンドリストタブのボタン
	}

	/// <summary>
	/// Stored in m_list_type, and also passed as the int item type to InitializeFriendList (Friend
	/// = 0, FriendApplied = 1).
	/// </summary>
	public enum eListType {
		Friend,				/// リストに表示するもの
		FriendApplied,		/// 申請リストに表示するもの
	}

	// ＯＫウィンドウのボタンのタイプ.
	private enum eWindowButtonOK {
		OK = 0,
	}
	
	// YN17ウィンドウのボタンのタイプ.
	private enum eWindowButtonYesNo {
		Yes = 0,
		No,
	}

	/// 上下ウィンドウボタンのタイプ.
	private enum eWindowButtonType {
		Up = 0,	/// 上ボタン.
		Center,	/// 中央ボタン.
		Down,	/// 下ボタン.
	}

	/// <summary>
	/// Arrives as the data of the InitFirst request. The list root's callbacks are routed through
	/// this component's handlers to these delegates.
	/// </summary>
	[System.Serializable]
	public struct sSettingInfo {
		public Camera								cam;					/// 描画に利用するカメラ.
		public GameObject							parent;					/// 親オブジェクト.
		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby		standbyPrg;				/// スタンバイ時のプログラム.
		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized	initializedPrg;			/// 初期化終了時のプログラム.
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd	backEndPrg;				/// BackKeyが離された場合のプログラム.
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd	endPrg;					/// 選択後の終了時のプログラム.

		public void Set( sSettingInfo info ) {
			cam					= info.cam;
			parent				= info.parent;
			standbyPrg			= info.standbyPrg;
			initializedPrg		= info.initializedPrg;
			backEndPrg			= info.backEndPrg;
			endPrg				= info.endPrg;
		}
	}

	/// <summary>
	/// Holds the entry the user last tapped or long-pressed. The HTTP requests read the user id
	/// from friendInfo, and the detail box completion reads the item component from icon.
	/// </summary>
	private struct sFriendInfo {
		public GameObject			icon;		//FriendListItemObject
		public AppMenuFriendListItem	item;
		public AppUserData			friendInfo;

		/// <summary>
		/// Copies icon and friendInfo from info; item keeps its current value.
		/// </summary>
		public void Set( sFriendInfo info ) {
			icon		= info.icon;
			friendInfo	= info.friendInfo;
		}

	}

	// ソートタイプ
	private AppSortMenu.eType[] SORT_TYPE_LIST = {
		AppSortMenu.eType.CookingPow,	//!< 総合値	
		AppSortMenu.eType.PersonAttr,	//!< 属性
		AppSortMenu.eType.Level,		//!< レベル
		AppSortMenu.eType.Rank,			//!< ランク
		AppSortMenu.eType.Rarity,		//!< レア度
	};
	
	// ソートID
	private AppSort.eUserSort[] SORT_ID_LIST = {
		AppSort.eUserSort.Atk,			//!< 総合値
		AppSort.eUserSort.PersonAttr,	//!< 属性
		AppSort.eUserSort.Level,		//!< レベル
		AppSort.eUserSort.Rank,			//!< ランク
		AppSort.eUserSort.Rarity,		//!< レアリティ
	};

	/*--------------------------------------------------------------------------------*/
	// インスペクタ設定項目.
	/*--------------------------------------------------------------------------------*/
	[SerializeField]
	private GameObject					PANEL_OBJ;				/// 親.
	[SerializeField]
	private GameObject					SORT_BTN_OBJ;			/// ソートボタン.
	[SerializeField]
	private GameObject					SORT_LIST_POS;			/// ソートリストのポジション.
	[SerializeField]
	private AppMenuFriendListRootComponent	FRIEND_LIST_COM;		/// フレンドリストルート.
	[SerializeField]
	private GameObject					TEXT_OBJ;				/// テキスト.
	[SerializeField]
	private GameObject					UPDATE_BUTTON;			/// リロード用ボタン.
	/*--------------------------------------------------------------------------------*/

	/*--------------------------------------------------------------------------------*/
	// メンバー変数.
	/*--------------------------------------------------------------------------------*/
	private	sSettingInfo					m_setting_info;
	/// <summary>
	/// Unsorted users from the last fetch. It is reused when the sort key changes, so re-sorting
	/// needs no new request.
	/// </summary>
	private List<AppUserData>				m_friend_list;
	private	sFriendInfo						m_friend_info;

	private AppSortMenu.sSettingInfo		m_sort_menu_setting_info;	/// ソートメニューの設定.
	/// <summary>
	/// Index into both SORT_TYPE_LIST and SORT_ID_LIST, which are kept parallel so that entry i of
	/// the sort menu selects sort key i. -1 means unset: InitSortButton turns it into 0, and
	/// InitFirst and Release put it back to -1.
	/// </summary>
	private int								m_sort_type = -1;		/// ソートタイプ.
	/// <summary>
	/// Sorted copy of m_friend_list that is handed to the list root as its unitList.
	/// </summary>
	private List<AppUserData>				m_sort_user_list = new List<AppUserData>();

	private eListType						m_list_type;

	/// <summary>
	/// Face icon shown in the detail boxes. CreateIcon reuses it between boxes, and Release
	/// destroys it.
	/// </summary>
	private GameObject						m_icon;

	/// <summary>
	/// Handles returned by AppMenuReqHttpSequencer. The completion callbacks use them to query
	/// IsError and GetRequestInfo. m_Com468_handle is shared by both list fetches.
	/// </summary>
	private int			m_Com468_handle		= -1;
	private int			m_Com452_handle		= -1;
	private int			m_Com453_handle		= -1;
	private int			m_Com464_handle		= -1;
	private int			m_Com456_handle		= -1;
	/*--------------------------------------------------------------------------------*/

	/*--------------------------------------------------------------------------------*/
	//!< MonoBehaviour関数.
	/*--------------------------------------------------------------------------------*/
	/**
	 * @brief 開始.
	 */
	private void Start() {

	}

	/**
	 * @brief 更新.
	 */
	private void Update() {

		// Queued requests are handled before the step switch. The switch itself does nothing in
		// any step, so steps advance only through the callbacks.
		UpdateRequest();

		switch( (eStatusID)m_rno0 ) {
		case eStatusID.Invalid:		/// 無効.
		case eStatusID.Standby:		/// 待機.
		case eStatusID.Action:		/// アクション中.
			break;

		case eStatusID.EndMenu:		/// 終了.
			break;
		}
	}
	
	/**
	 * @brief 破棄.
	 */
	public override void OnDestroy() {
		base.OnDestroy();
	}

	/**
	 * @brief 解放.
	 */
	public void Release() {

		// Undoes what InitFirst and the list setup created, then sets both the step and the menu
		// status to Invalid.
		if( m_icon != null ) {
			Destroy( m_icon );
			m_icon = null;
		}

		// Both groups are deleted because the group in use depends on the list type.
		// DeleteButtonEvent skips any group that is not registered.
		DeleteButtonEvent( BTN_GP_PRI );
		DeleteButtonEvent( BTN_GP_PRI + 1 );

		if( FRIEND_LIST_COM != null ) {
			FRIEND_LIST_COM.Release();
		}

		m_sort_type				= -1;

		// メニュー情報の設定.
		SetRno( (int)eStatusID.Invalid, 0, 0 );
		SetMenuStatusID( eMenuStatusID.Invalid );
	}

	/*--------------------------------------------------------------------------------*/
	// Private Function.
	/*--------------------------------------------------------------------------------*/
	/**
	 * @brief 初期化.
	 * @param data 
	 */
	public override void InitFirst( object data = null ) {
		
		// data must be a boxed sSettingInfo. Null or any other type makes the unboxing cast throw.
		m_setting_info.Set( (sSettingInfo)data );
		
		// If the list root is not assigned, InitFirst returns early and leaves the step and menu
		// status unchanged.
		if( !InitFristFriendListRoot() ) {
			return;
		}

		if( !InitFirstWindow() ) {
			return;
		}

		m_sort_type				= -1;

		// メニュー情報の設定.
		SetRno( STEP1_STANDBY );
		SetMenuStatusID( eMenuStatusID.Standby );
	}
	
	/// <summary>
	/// Queues InitFirst for the list root, passing this component's handlers as its callbacks. Root
	/// standby, init, back and end events therefore pass through OnStandbyMenu, OnInitializeMenu,
	/// OnSelBackEndMenu and OnSelEndMenu on their way to m_setting_info. Returns false only when
	/// FRIEND_LIST_COM is unset.
	/// </summary>
	private bool InitFristFriendListRoot() {
		if( FRIEND_LIST_COM != null ) {
			AppMenuFriendListRootComponent.sSettingInfo setting;
			setting						= new AppMenuFriendListRootComponent.sSettingInfo();
			setting.cam					= m_setting_info.cam;
			setting.panelDepth			= 1;
			setting.iconPath			= "Prefabs/Menu/Friend/FriendListItem";
			setting.standbyPrg			= new AppMonoBehaviourBaseMenuBaseExtend.OnStandby( OnStandbyMenu );
			setting.initializedPrg		= new AppMonoBehaviourBaseMenuBaseExtend.OnInitialized( OnInitializeMenu );
			setting.backEndPrg			= new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd( OnSelBackEndMenu );
			setting.endPrg				= new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd( OnSelEndMenu );

			AppRequestInfo.Instance().Add( 
				REQUEST_NAME,
				FRIEND_LIST_COM.REQUEST_NAME,
				(int)AppMenuFriendListRootComponent.eRequestID.InitFirst,
				setting
			);
		} else {
			return false;
		}

		return true;
	}

	/**
	 * @brief ソートボタンの初期化.
	 * @return 初期化に成功したら true が返る.
	 */
	private bool InitSortButton() {

		// ソートメニューのインスタンス作成.
		AppSortMenu.Instance();

		// Only the first build after InitFirst or Release starts at key 0. Later rebuilds keep the
		// user's choice, so a reload keeps the current sort.
		if( m_sort_type == -1 ) {
			m_sort_type = 0;
		}

		var		icon_size	= new Vector2( 312, 120 );
		
		// 作成するソートボタンの情報設定.
		m_sort_menu_setting_info.rootPos = SORT_LIST_POS.transform.localPosition;
		m_sort_menu_setting_info.typeList = SORT_TYPE_LIST;
		m_sort_menu_setting_info.selIndex = m_sort_type;
		m_sort_menu_setting_info.iconSize = icon_size;
		m_sort_menu_setting_info.space = 20;
		// The clip is as wide as one icon. Its height is the icon height times the entry count
		// plus (space times the count minus 1): with 5 types, 120 × 5 + (20 × 5 − 1) = 600 + 99 =
		// 699.
		m_sort_menu_setting_info.clipSize = new Vector2( m_sort_menu_setting_info.iconSize.x, (m_sort_menu_setting_info.iconSize.y * m_sort_menu_setting_info.typeList.Length) + ((m_sort_menu_setting_info.space * m_sort_menu_setting_info.typeList.Length) - 1));
		// The sort menu calls OnSelSortButton with the index the user picked.
		m_sort_menu_setting_info.prg = new AppSortMenu.OnSelSort( OnSelSortButton );

		// ソートメニューの作成.
		AppSortMenu.Instance().Initialize( m_sort_menu_setting_info );

		// 初期化処理.
		InitSortSelButton( m_sort_type );
		
		return true;
	}

	/**
	 * @brief 初期化時のボタンイベントの作成.
	 */
	private bool InitFirstButtonEvent( int btnGpPri ) {
		
		// The group and both buttons are registered only if they are absent, so calling this on
		// every reload or re-sort does not register duplicates. 0.6f is passed together with the
		// long-press handler.
		if( !AppButtonEventManager.Instance().IsRegistGroupPri( btnGpPri ) ) {
			AppButtonEventManager.Instance().CreateGroup( btnGpPri, OnSelectButton, OnLongPressButton, 0.6f );
		}

		if( !AppButtonEventManager.Instance().IsRegistButton( btnGpPri, SORT_BTN_OBJ ) ) {
			AppButtonEventManager.Instance().RegistButton( btnGpPri, (int)eButtonID.SortBtn, SORT_BTN_OBJ );
		}

		if( !AppButtonEventManager.Instance().IsRegistButton( btnGpPri, UPDATE_BUTTON ) ) {
			AppButtonEventManager.Instance().RegistButton( btnGpPri, (int)eButtonID.UpdateBtn, UPDATE_BUTTON );
		}
		return true;
	}

	private void DeleteButtonEvent( int btnGpPri ) {
		// Does nothing when the group is not registered, so callers need not know which group
		// exists.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( btnGpPri ) ) {
			AppButtonEventManager.Instance().DeleteGroup( btnGpPri );
		}
	}

	/**
	 * @brief ウィンドウの初期化.
	 * @return 初期化に成功したら true が返る.
	 */
	private bool InitFirstWindow() {

		return true;
	}

	/*--------------------------------------------------------------------------------*/
	// Public Function.
	/*--------------------------------------------------------------------------------*/
	public override void Initialize( object data = null, cCallbackInfo callback = null ) {

		// Any data that is given must be an eListType. With null, as in the reloads after a
		// removal, approval or refusal, the previous m_list_type is kept.
		if( FRIEND_LIST_COM != null ) {
			FRIEND_LIST_COM.SetDefault();
		}
			
		if( data != null ) {
			m_list_type = (eListType)data;
		}

		switch( m_list_type ) {
		// The friend list hides the reload button, shows its help text and then fetches the friend
		// list.
		case eListType.Friend:
			// 更新ボタンは表示しない
			UPDATE_BUTTON.SetActive( false );
			// フレンドリストなので、説明をフレンドリストの説明に
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2014 ) );
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			RequestFriendList();	//フレンドリストリクエスト
			break;

		// The applied list shows its own help text and the reload button, then fetches the
		// applications.
		case eListType.FriendApplied:
			// 申請リストなので、説明を申請リストの説明に変更
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2015 ) );
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

			UPDATE_BUTTON.SetActive( true );
			RequestFriendAppliedList();	//フレンド申請リストリクエスト	
			break;
		}
	}

	/// <summary>
	/// Sets the sort button's sprite to the one the sort menu gives for index. If SORT_BTN_OBJ has
	/// no AppMenuSortButton, the button is left unchanged.
	/// </summary>
	private void InitSortSelButton( int index ) {
		AppMenuSortButton appMenuSortBtn = SORT_BTN_OBJ.GetComponent<AppMenuSortButton>();
		if( appMenuSortBtn == null ) {
			return;
		}
		appMenuSortBtn.InitButton( m_sort_type, AppSortMenu.Instance().GetSortBtnAtlasName(), AppSortMenu.Instance().GetBtnSpriteName( index ) );
		SORT_BTN_OBJ.SetActive( true );
	}

	/// <summary>
	/// Called by each list fetch completion and on a sort change. type selects the button group: 0
	/// gives BTN_GP_PRI, 1 gives BTN_GP_PRI + 1, and any other value registers no group. The list
	/// is then sorted by the current key and posted to the list root.
	/// </summary>
	private void InitializeFriendList( int type, List<AppUserData> friendList ) {
		
		PANEL_OBJ.SetActive( true );

		if( type == 0 ) {
			InitFirstButtonEvent( BTN_GP_PRI );
		} else if( type == 1 ) {
			InitFirstButtonEvent( BTN_GP_PRI + 1 );
		}
		// Must run before the sort, because it turns m_sort_type from -1 into 0. Indexing
		// SORT_ID_LIST with -1 would throw.
		InitSortButton();

		m_sort_user_list = AppSort.User( friendList, SORT_ID_LIST[m_sort_type] );

		// フレンドリストの初期化処理.
		AppMenuFriendListRootComponent.sListInfo listInfo;
		listInfo				= new AppMenuFriendListRootComponent.sListInfo();
		listInfo.unitList		= m_sort_user_list;
		listInfo.itemType		= type;
		
		// The root registers its item buttons under TableItem in the group that matches
		// m_list_type, so item taps and long presses reach OnSelectButton and OnLongPressButton.
		switch( m_list_type ) {
		case eListType.Friend:
			listInfo.btnGpPri		= BTN_GP_PRI;
			listInfo.btnPri			= (int)eButtonID.TableItem;
			break;
		case eListType.FriendApplied:
			listInfo.btnGpPri		= BTN_GP_PRI + 1;
			listInfo.btnPri			= (int)eButtonID.TableItem;
			break;
		}
			
		AppRequestInfo.Instance().Add ( 
			REQUEST_NAME,
			FRIEND_LIST_COM.REQUEST_NAME,
			(int)AppMenuFriendListRootComponent.eRequestID.Initialize,
			listInfo
		);
			
		InitializeFriendNum();

		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );

		SetRno( STEP2_ACTION );
		SetMenuStatusID( eMenuStatusID.Active );
	}

	/// <summary>
	/// Writes the user's friend count and limit into message 1002 and shows it in TEXT_OBJ. The
	/// label is skipped when TEXT_OBJ is unset or has no aeNGUILabelExtend.
	/// </summary>
	private void InitializeFriendNum() {
		int num = AppApplicationManager.GetUserDataInstance().GetFriendNum();
		int max = AppApplicationManager.GetUserDataInstance().GetFriendMax();

		string message = string.Format( AppLocalize.GetInstance().GetMsg(1002), num, max );
		if( TEXT_OBJ != null ) {
			aeNGUILabelExtend com = TEXT_OBJ.GetComponent<aeNGUILabelExtend>();
			if( com == null ) {
				return;
			}
			com.text = message;
			com.SetDimensions();
		}
	}
	
	/// <summary>
	/// Calls Get in a loop until it returns false, so every request posted under REQUEST_NAME
	/// before this call is handled in the same Update.
	/// </summary>
	private void UpdateRequest() {
		AppRequestInfoFactory.stRequestInfo info;
		info = new AppRequestInfoFactory.stRequestInfo();
		
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) ) {
			eRequestID id = (eRequestID)info.detail.req_id;
			switch( id ) {
			case eRequestID.InitFirst:					{	InitFirst( info.detail.data );											}	break;
			case eRequestID.Initialize:					{	Initialize( info.detail.data );											}	break;
			case eRequestID.BackMenu:																							break;
			case eRequestID.ShowFriendDenyConfirmWin:	{	OpenYesNoWindow( GetFriendDenyConfirmMessage() );						}	break;
			}
		}
	}
	
	/// <summary>
	/// Only sets the step back to Action; it does not touch any open message box.
	/// </summary>
	private void CloseWindow() {
		SetRno( STEP2_ACTION );
	}
	
	/// <summary>
	/// Sends AppGetFriendInfoRequest for the selected user. A tap completes into
	/// OnCompleteReqestCom464 and a long press into OnCompleteRequestCom464LongTap. Sets
	/// WaitRequest and shows the HTTP filter, which each completion hides.
	/// </summary>
	private void RequestCom464( bool isLongTap ) {
		AppGetFriendInfoRequest request = new AppGetFriendInfoRequest ();
		request.SetFriendUserId( m_friend_info.friendInfo.GetUserId() );
		if (!isLongTap) {
			m_Com464_handle = AppMenuReqHttpSequencer.Instance().Request (request, AppHttpSequencer.eSequenceType.Default, OnCompleteReqestCom464, true);
		} else {
			m_Com464_handle = AppMenuReqHttpSequencer.Instance().Request (request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestCom464LongTap, true);		
		}
		
		SetRno( STEP9_WAIT_REQUEST );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha,
															GlobalMenu.eFrontFilterFlgID.Http );		
	}
	
	/// <summary>
	/// Sends AppDissolveFriendRequest to remove the selected friend; OnCompleteRequestCom456
	/// handles the result.
	/// </summary>
	private void RequestCom456() {
		AppDissolveFriendRequest request = new AppDissolveFriendRequest ();
		request.SetDeleteUserId( m_friend_info.friendInfo.GetUserId() );
		m_Com456_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestCom456 , true);

		SetRno( STEP9_WAIT_REQUEST );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha,
															GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// Sends AppCommitFriendFormRequest to approve the selected application; OnCompleteReqestCom452
	/// handles the result.
	/// </summary>
	private void RequestCom452() {
		AppCommitFriendFormRequest request = new AppCommitFriendFormRequest ();
		request.SetApproveUserId( m_friend_info.friendInfo.GetUserId() );
		m_Com452_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnCompleteReqestCom452, true );

		SetRno( STEP9_WAIT_REQUEST );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha,
															GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// Sends AppRejectFriendFormRequest to refuse the selected application; OnCompleteRequestCom453
	/// handles the result.
	/// </summary>
	private void RequestCom453() {
		AppRejectFriendFormRequest request = new AppRejectFriendFormRequest ();
		request.SetApplyUserId( m_friend_info.friendInfo.GetUserId() );
		m_Com453_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestCom453, true );
		
		SetRno( STEP9_WAIT_REQUEST );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha,
															GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// Asks only for the "user_friend" and "user_param" parts of the user data. The completion
	/// lambda hides the filter, reads the friend list from the user data and builds the list.
	/// </summary>
	private void RequestFriendList() {
		AppUserDataRequest request = new AppUserDataRequest();
		request.MakeUserDataRequestParamSpecific( new string[] {"user_friend", "user_param"} );
		m_Com468_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, 
			()=>{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
				m_friend_list = AppApplicationManager.GetUserDataInstance().GetFriendList();
				InitializeFriendList( (int)eListType.Friend, m_friend_list );
				return;
			} , true);

		SetRno( STEP9_WAIT_REQUEST );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, 
															GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// Unlike the other requests, this one does not set WaitRequest, so m_rno0 keeps its previous
	/// value while the request runs.
	/// </summary>
	private void RequestFriendAppliedList() {
		AppGetAppliedRequestListRequest request = new AppGetAppliedRequestListRequest ();
		m_Com468_handle = AppMenuReqHttpSequencer.Instance().Request( request, AppHttpSequencer.eSequenceType.Default, OnCompleteRequestFriendAppliedList, true );
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, 
															GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// On error the list is replaced with an empty one, so the screen still opens. On success, an
	/// AppFriendReqUserData[] is turned into AppUserData elements, so that type must derive from
	/// AppUserData. A null list leaves m_friend_list as it was.
	/// </summary>
	private void OnCompleteRequestFriendAppliedList() {
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

		if( AppMenuReqHttpSequencer.Instance().IsError(m_Com468_handle)) {
			m_friend_list = new List<AppUserData>();
		} else {
			List<AppFriendReqUserData> tmp = AppApplicationManager.GetUserDataInstance().GetFriendAppliedList();
			if( tmp != null ) {
				AppUserData[] tmpArray = tmp.ToArray();
				if( tmpArray != null ) {
					m_friend_list = tmpArray.ToList();
				}
			}
		}		
		InitializeFriendList( (int)eListType.FriendApplied, m_friend_list );
	}
	
	/// <summary>
	/// On success, opens an OK box whose text comes from GetFriendAppliedMessage and sets
	/// FriendApplied, so that OK reloads the list. On error, shows the error and returns to Action.
	/// </summary>
	private void OnCompleteReqestCom452() {
		if( AppMenuReqHttpSequencer.Instance().IsError(m_Com452_handle)) {
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo ();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com452_handle, out info);
			OpenRequestErrorWindowCom452(info);
			SetRno( STEP2_ACTION );
		} else {			
			OpenOkWindow ( GetFriendAppliedMessage() );
			SetRno( STEP8_FRIEND_APPLIED );
		}

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// A successful refusal reloads the list directly, with no OK box.
	/// </summary>
	private void OnCompleteRequestCom453() {
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

		if( AppMenuReqHttpSequencer.Instance().IsError(m_Com453_handle)) {
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo ();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com453_handle, out info);
			OpenRequestErrorWindowCom453( info );	// 要求されてから実態化されるまで差異があるので直接エラーを受け取ることにした
		} else {
			Initialize();
			SetRno( STEP2_ACTION );
		}
	}
	
	/// <summary>
	/// On success, opens the detail box built from the AppMenuFriendListItem on the selected icon.
	/// </summary>
	private void OnCompleteReqestCom464() {
		if( AppMenuReqHttpSequencer.Instance().IsError(m_Com464_handle)) {
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo ();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com464_handle, out info);
			OpenRequestErrorWindowCom464( info );
			SetRno( STEP2_ACTION );
		} else {
			AppMenuFriendListItem item = m_friend_info.icon.GetComponent<AppMenuFriendListItem>();
			OpenFriendCharacterDetailWindow( item );
		}

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
	}

	// 長押し＝キャラ詳細＋ボタン有効
	private void OnCompleteRequestCom464LongTap() {
		if( AppMenuReqHttpSequencer.Instance().IsError( m_Com464_handle ) ) {
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo ();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo( m_Com464_handle, out info );
			OpenRequestErrorWindowCom464( info );
			SetRno( STEP2_ACTION );
		} else {
			// Assigned directly because OnPushedTopButton only acts when m_rno0 is FriendDetail.
			m_rno0 = (int)eStatusID.FriendDetail;
			OnPushedTopButton();
		}
		
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// On success, shows the released message with the updated count and sets FriendReleased, so
	/// that OK reloads the list. On error, shows the error and returns to Action.
	/// </summary>
	private void OnCompleteRequestCom456() {
		if( AppMenuReqHttpSequencer.Instance().IsError(m_Com456_handle)) {
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo ();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_Com456_handle, out info);
			OpenRequestErrorWindowCom456(info);
			SetRno( STEP2_ACTION );
		} else {
			OpenOkWindow( GetFriendReleasedMessage() );
			SetRno( STEP7_FRIEND_RELEASED );
		}

		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
	}
	
	/// <summary>
	/// Picking the current key again only shows the sort button again. A new key updates the sprite
	/// and rebuilds the list from m_friend_list without a new request.
	/// </summary>
	private void OnSelSortButton( int index ) {
		if( m_sort_type == index ) {
			SORT_BTN_OBJ.SetActive( true );
			return;
		}
		m_sort_type = index;
		InitSortSelButton( m_sort_type );

		if( m_list_type == eListType.Friend ) {
			InitializeFriendList( (int)eListType.Friend, m_friend_list );
		} else if( m_list_type == eListType.FriendApplied ) {
			InitializeFriendList( (int)eListType.FriendApplied, m_friend_list );
		}
	}

	/// <summary>
	/// Buttons are told apart by GameObject identity. An item tap first records the entry in
	/// m_friend_info. A friend then needs a server fetch before its box opens, while an applicant's
	/// box is built straight from the item.
	/// </summary>
	private void OnSelectButton( GameObject button ) {
		if( SORT_BTN_OBJ.Equals( button ) ) {
			AppSortMenu.Instance().Show();
		} else if( UPDATE_BUTTON.Equals( button ) ) {
			Initialize(eListType.FriendApplied);
		} else {
			AppMenuFriendListItem item = button.GetComponentInParent<AppMenuFriendListItem>();
			if( item == null ) {
				return;
			}
			GameObject icon = item.GetFriendListItem();
			if( icon == null ) {
				return;
			}
			m_friend_info.friendInfo = item.GetFriendInfo();
			m_friend_info.item       = item;
			m_friend_info.icon       = icon;
			
			switch( m_list_type ) {
			case eListType.Friend:
				RequestCom464( false );
				SetRno( STEP9_WAIT_REQUEST );
				break;
			case eListType.FriendApplied:
				OpenFriendCharacterDetailWindow ( item );
				SetRno( STEP4_FRIEND_APP_DETAIL );
				break;
			}
		}
	}
	
	/// <summary>
	/// For both list types a long press fetches the user's info and completes into the long-tap
	/// path.
	/// </summary>
	private void OnLongPressButton( GameObject button ) {
		AppMenuFriendListItem item = button.GetComponentInParent<AppMenuFriendListItem>();
		if( item == null ) {
			return;
		}
		GameObject icon = item.GetFriendListItem();
		if( icon == null ) {
			return;
		}
		
		m_friend_info.friendInfo = item.GetFriendInfo();
		m_friend_info.item       = item;
		m_friend_info.icon       = icon;
		
		switch( m_list_type ) {
		case eListType.Friend:
			RequestCom464( true );
			SetRno( STEP9_WAIT_REQUEST );
			break;
		case eListType.FriendApplied:
			RequestCom464( true );	// リクエスト464をしてもらう
			SetRno( STEP9_WAIT_REQUEST );
			break;
		}
	}
	
	private void OnFriendReleaseWnd( int index ) {
		if( index == (int)eWindowButtonOK.OK ) {
			CloseWindow();
			RequestCom456();
		} else if( index == (int)eWindowButtonYesNo.No ) {
			CloseWindow();
			SetRno( STEP2_ACTION );
		}
	}
	
	private void OnFriendReleasedWnd( int index ) {
		if( index == (int)eWindowButtonOK.OK ) {
			CloseWindow();
			Initialize();
			SetRno( STEP2_ACTION );
		}
	}

	/**
	 * @brief 要求アクション中の要求停止.
	 *
	 *			要求アクションの停止を行う場合はアクション中の要求停止スロットを使用すること.
	 */
	private void OnSelectGlobalBack() {
		if ( m_rno0 != STEP2_ACTION ) {
			return;
		}

		if ( FRIEND_LIST_COM != null ) {
			FRIEND_LIST_COM.ResetFriendList();
		}
		if( m_setting_info.backEndPrg != null ) {
			m_setting_info.backEndPrg( this );
		}

		SetRno( STEP1_STANDBY );
	}

	private void OnStandbyMenu( object obj ) {

	}
	
	/// <summary>
	/// Called when the list root finishes initializing: shows the panel and passes null to the
	/// owner's initializedPrg.
	/// </summary>
	private void OnInitializeMenu( object obj ) {
		PANEL_OBJ.SetActive( true );

		if( m_setting_info.initializedPrg != null ) {
			m_setting_info.initializedPrg( null );
		}
	}
	
	/// <summary>
	/// Forwards the list root's back event to the owner, passing this component.
	/// </summary>
	private void OnSelBackEndMenu( object obj ) {

		if( m_setting_info.backEndPrg != null ) {
			m_setting_info.backEndPrg( this );
		}
	}

	/// <summary>
	/// Forwards the list root's end event to the owner with null.
	/// </summary>
	private void OnSelEndMenu( object obj ) {
		if( m_setting_info.endPrg != null ) {
			m_setting_info.endPrg( null );
		}
	}

	// 非公開.
	/**
	 * @brief マネージャを非表示に設定.
	 */
	public void SetDefault() {
		PANEL_OBJ.SetActive( false );
	}

	/**
	 * @brief リクエストエラーウィンドウの表示.
	 */
	private void OpenRequestErrorWindowCom464( AppMenuReqHttpSequencer.sReqInfo reqInfo ) {
		// GetErrCode returns a string, so it is compared with the enum name. E0320 shows message
		// 1024 containing the code; every other code goes to BackTitleCom.
		if ( reqInfo.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0320.ToString() ){		
			string		msg		= string.Format( AppLocalize.GetInstance().GetMsg( 1024 ), reqInfo.httpInfo.httpSeq.GetErrCode() );	//フレンドIDがフレンドリストに存在しない	
			AppMessageBox.ShowOK(
				string.Empty,
				msg,
				new AppMessageBox.stButton(
					null,
					AppMessageBox.stButton.eType.OK,
					false
				),
				new AppMessageBox.stBoxState(
					AppMessageBox.OPEN_TYPE_SCALE_START,
					true
				)
			);
		} else {
			BackTitleCom( m_Com464_handle );
		}
	}
	
	/// <summary>
	/// Every removal error goes through BackTitleCom.
	/// </summary>
	private void OpenRequestErrorWindowCom456( AppMenuReqHttpSequencer.sReqInfo reqInfo ) {
		BackTitleCom( m_Com456_handle );
	}
	
	private void OpenRequestErrorWindowCom452( AppMenuReqHttpSequencer.sReqInfo reqInfo ) {
		string stErrCd = reqInfo.httpInfo.httpSeq.GetErrCode();
		// E0310 is handled by AppWindowFriendRequestError; every other approval error goes through
		// BackTitleCom.
		if( stErrCd == aeHttpResult.eCode.E0310.ToString() ) {	// フレンドリストの人数が足りていないのでキャンセルにする
			AppWindowFriendRequestError.OpenRequestErrorWndE0310( stErrCd, null );
		} else {
			BackTitleCom( m_Com452_handle );
		}
	}
	
	/// <summary>
	/// Every refusal error goes through BackTitleCom.
	/// </summary>
	private void OpenRequestErrorWindowCom453( AppMenuReqHttpSequencer.sReqInfo reqInfo ) {
		BackTitleCom( m_Com453_handle );
	}
	
	
	private void OpenApprovalWindow() {
		int friend_max	= m_friend_info.friendInfo.GetFriendMax();
		int friend_num	= m_friend_info.friendInfo.GetFriendNum();
		bool canBefriend = (friend_num >= friend_max) ? false : true;
		
		int myFriend_max = AppApplicationManager.GetUserDataInstance().GetFriendMax();
		int myFriend_num = AppApplicationManager.GetUserDataInstance().GetFriendNum();
		bool canMyFriendApplied = (myFriend_num >= myFriend_max) ? false : true;
		
		if( !canBefriend ) {
			CloseWindow();
			string		msg		= AppLocalize.GetInstance().GetMsg( 1013 );
			AppMessageBox.ShowOK(
				string.Empty,
				msg,
				new AppMessageBox.stButton(
    				new AppMessageBox.stButton.ButtonCallback( OnPushedOkButton ),
					AppMessageBox.stButton.eType.OK,
					false
				),
				new AppMessageBox.stBoxState(
					AppMessageBox.OPEN_TYPE_SCALE_START,
    				true
				)
			);
			SetRno( STEP2_ACTION );
			return;
		
		} else if( !canMyFriendApplied ) {
			CloseWindow();
			string		msg		= AppLocalize.GetInstance().GetMsg( 1012 );
			AppMessageBox.ShowOK(
				string.Empty,
				msg,
				new AppMessageBox.stButton(
    				new AppMessageBox.stButton.ButtonCallback( OnPushedOkButton ),
					AppMessageBox.stButton.eType.OK,
					false
				),
				new AppMessageBox.stBoxState(
					AppMessageBox.OPEN_TYPE_SCALE_START,
    				true
				)
			);
			SetRno( STEP2_ACTION );
			return;
		}
		CloseWindow();
		string		approval_msg	= AppLocalize.GetInstance().GetMsg( 1011 );
		AppMessageBox.ShowOK(
			string.Empty,
			approval_msg,
			new AppMessageBox.stButton(
   				new AppMessageBox.stButton.ButtonCallback( OnPushedOkButton ),
				AppMessageBox.stButton.eType.OK,
				false
			),
			new AppMessageBox.stBoxState(
				AppMessageBox.OPEN_TYPE_SCALE_START,
   				true
			)
		);
		SetRno( STEP2_ACTION );	// 他のエラーがあればここで表示を行い、完了したらアクションに戻す
	
	}
	
	/// <summary>
	/// Acts only in the Action step, so a back press while a box is open or a request is pending is
	/// ignored. It clears the list, notifies the owner through backEndPrg and returns to Standby.
	/// </summary>
	public void SelBackButton() {
		if ( m_rno0 != STEP2_ACTION ) {
			return;
		}
		CloseWindow();
		
		if ( FRIEND_LIST_COM != null ) {
			FRIEND_LIST_COM.ResetFriendList();
		}
		if( m_setting_info.backEndPrg != null ) {
			m_setting_info.backEndPrg( this );
		}

		SetRno( STEP1_STANDBY );
	}
	

	/// <summary>
	/// Reuses icon when one is given and loads the prefab otherwise, then fills it from the item's
	/// face icon settings. Because the caller assigns the result to m_icon, a given icon without
	/// AppMenuUnitFaceIcon is destroyed and m_icon becomes null.
	/// </summary>
	private GameObject CreateIcon( AppUserData user, AppMenuFriendListItem friendItem, GameObject icon ) {
		if( friendItem == null ) {
			return null;
		}

		AppMenuUnitFaceIcon faceIcon = null ;
		if( icon == null ) {
			icon = aeResource.Load<GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/Friend/FriendListIcon", true );
			if( icon == null ) {
				return null;
			}
			faceIcon = icon.GetComponent<AppMenuUnitFaceIcon>();
			if( faceIcon == null ) {
				return null;
			}
		} else {
			faceIcon = icon.GetComponent<AppMenuUnitFaceIcon>();
		}
		if( faceIcon == null ) {
			Destroy( icon );
			return null;
		}

		AppMenuUnitFaceIcon.sSettingInfo settingInfo = new AppMenuUnitFaceIcon.sSettingInfo();

		settingInfo.Set( friendItem.GetSettingInfo().faceIconInfo );

		faceIcon.InitItem( settingInfo );

		return icon;
	}	
	
	/*--------------------------------------------------------------------------------*/
	
	/**
	 * @brief フレンドリストの表示.
	 */
	public void Show() {
		if( PANEL_OBJ == null ) {
			return;
		}

		PANEL_OBJ.SetActive( true );
	}

	/**
	 * @brief フレンドリストの非表示.
	 */
	public void Hide() {
		if( PANEL_OBJ == null ) {
			return;
		}

		PANEL_OBJ.SetActive( false );
	}

	/// <summary>
	/// Lets other code put this menu back in the Action step, for example after it returns from a
	/// screen this menu opened.
	/// </summary>
	public void SetAction () {
		SetRno ( STEP2_ACTION );
	}
	
	/// <summary>
	/// Does nothing if no HTTP sequence is recorded for handle. INNER_RES_TO_TITLE changes to room
	/// 24 at once; any other code shows the common error box, whose OK also changes to room 24.
	/// </summary>
	private void BackTitleCom( int handle ) {
		AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( handle, out info );
		if( info.httpInfo.httpSeq == null ) {
			return;
		}
		if ( info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() ) {
			aeRoomManager.GetInstance().ChangeRoom( 24 );
		} else {
			CommonErrorPopUp( info );
		}		
	}
	
	/// <summary>
	/// Message 1901 is formatted with the error code, and its only button runs
	/// CommonErrorPopUpSelOK.
	/// </summary>
	private void CommonErrorPopUp( AppMenuReqHttpSequencer.sReqInfo data ) {
		AppMessageBox.ShowOK(
			string.Empty,
			string.Format( AppLocalize.GetInstance().GetMsg( 1901 ), data.httpInfo.httpSeq.GetErrCode() ),
			new AppMessageBox.stButton(
    			new AppMessageBox.stButton.ButtonCallback( CommonErrorPopUpSelOK ),
				AppMessageBox.stButton.eType.OK,
				false
			),
			new AppMessageBox.stBoxState(
				AppMessageBox.OPEN_TYPE_SCALE_START,
    			true
			)
		);	
	}
	
	/// <summary>
	/// Hides the Normal filter before leaving the room.
	/// </summary>
	private void CommonErrorPopUpSelOK() {
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
		aeRoomManager.GetInstance().ChangeRoom( 24 );
	}

	//複数ボタン
	private void OpenFriendCharacterDetailWindow( AppMenuFriendListItem item ) {
		// Returns without opening a box when the item, its list icon, its unit or the unit's
		// master data is missing. In those cases the step is left unchanged.
		if( item == null ) {
			return;
		}
		GameObject icon = item.GetFriendListItem();
		if( icon == null ) {
			return;
		}
		
		m_friend_info.friendInfo = item.GetFriendInfo();
		m_icon = CreateIcon( m_friend_info.friendInfo, item, m_icon );
		
		AppUnitUserData unit = item.GetUnitInfo();
		if( unit == null ) {
			return;
		}
		AppUnitMasterData unit_master = unit.GetMasterData();
		if( unit_master == null ) {
			return;
		}
		AppDataConst.eRarity rarity = (AppDataConst.eRarity)unit_master.GetRarity();
		
		// Format arguments in order: player name, message 110, level, rarity enum name, unit name,
		// message 1021 and the unit's atk value.
		string msg				= string.Format ( AppLocalize.GetInstance().GetMsg( 1022 ),
		                                             m_friend_info.friendInfo.GetPlayerName(),					// プレイヤー名
		                                             AppLocalize.GetInstance().GetMsg( 110 ),					// クラスランク
		                                             m_friend_info.friendInfo.GetLevel(),						// レベル
		                                             rarity.ToString(),											// レアリティ名
		                                             unit_master.GetName(),										// ユニット名
		                                             AppLocalize.GetInstance().GetMsg( 1021 ),					// 提供カロリー
		                                             unit.GetAtk() );											// 値
		// The step set here tells the shared top and middle handlers which box is open.
		if( m_list_type == eListType.Friend ) {
			OpenListDetailWindow( msg, m_icon );
			SetRno( STEP3_FRIEND_DETAIL );

		} else if( m_list_type == eListType.FriendApplied ) {
			OpenAppliedListDetailWindow( msg, m_icon );
			SetRno( STEP4_FRIEND_APP_DETAIL );
		}		
	}
	
	private void OpenListDetailWindow( string message, GameObject icon ) {
		
		// Close runs OnPushedBottomButton, FriendDel runs the middle handler and CharacterDetail
		// runs the top handler. Those handlers tell this box apart from the applied box by m_rno0
		// being FriendDetail.
		AppMessageBox.stButton[] buttonArray = new AppMessageBox.stButton[] {
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedBottomButton ),
				AppMessageBox.stButton.eType.Close,
				false
			),			
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedMiddleButton ),
				AppMessageBox.stButton.eType.FriendDel,		// 「フレンド削除」
				false
			),			
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedTopButton ),
				AppMessageBox.stButton.eType.CharacterDetail,	// 「キャラ詳細」
				false
			)
		};
		AppMessageBox.ShowVertical(
			message,
			buttonArray,
			new AppMessageBox.stBoxState(
				AppMessageBox.OPEN_TYPE_SCALE_START,
				true
			),
			icon
		);
	}
	
	private void OpenAppliedListDetailWindow( string message, GameObject icon ) {
		
		// Refuse runs the middle handler and Approve runs the top handler. Here m_rno0 is
		// FriendAppliedDetail.
		AppMessageBox.stButton[] buttonArray = new AppMessageBox.stButton[] {
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedBottomButton ),
				AppMessageBox.stButton.eType.Close,
				false
			),			
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedMiddleButton ),
				AppMessageBox.stButton.eType.Refuse,	// 「拒否」
				false
			),			
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedTopButton ),
				AppMessageBox.stButton.eType.Approve,	// 「承認」
				false
			)
		};

		AppMessageBox.ShowVertical(
			message,
			buttonArray,
			new AppMessageBox.stBoxState(
				AppMessageBox.OPEN_TYPE_SCALE_START,
				true ) ,
			icon
		);
	}
	
	/// <summary>
	/// The caller sets the step first; OnPushedYesButton reads that step to decide whether Yes
	/// removes or refuses.
	/// </summary>
	private void OpenYesNoWindow( string message ) {
		AppMessageBox.ShowConfirm(
			string.Empty,
			message,
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedYesButton ),
				AppMessageBox.stButton.eType.Yes,
				false
			),			
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedNoButton ),
				AppMessageBox.stButton.eType.No,
				false
			),
			new AppMessageBox.stBoxState(
				AppMessageBox.OPEN_TYPE_SCALE_START,
				true
			)
		);
	}
	
	/// <summary>
	/// OnPushedOkButton acts only in the FriendReleased and FriendApplied steps; OK in any other
	/// step changes nothing.
	/// </summary>
	private void OpenOkWindow( string message ) {
		AppMessageBox.ShowOK(
			string.Empty,
			message,
			new AppMessageBox.stButton(
				new AppMessageBox.stButton.ButtonCallback( OnPushedOkButton ),
				AppMessageBox.stButton.eType.OK,
				false
			),
			new AppMessageBox.stBoxState(
				AppMessageBox.OPEN_TYPE_SCALE_START,
				true
			)
		);
	}

	
	/// <summary>
	/// FriendDetail builds the transfer info from the first entry of the friend API result and the
	/// first unit of its current deck. These come from the earlier AppGetFriendInfoRequest, which
	/// must have filled at least one entry, or the [0] index throws. The info is posted to
	/// AppMenuFriendComponent and the step goes to Standby. FriendAppliedDetail sends the approval
	/// instead.
	/// </summary>
	private void OnPushedTopButton() {
		switch ( (eStatusID)m_rno0 ) {
		case eStatusID.FriendDetail:
			AppMenuFriendComponent.sTransDetailInfo info = new AppMenuFriendComponent.sTransDetailInfo ();
			info.unit.playerData = AppApplicationManager.GetFriendAPIResultUserDataInstance()[0];
			info.unit.unitData = info.unit.playerData.GetCurDeck().GetSetUnitList()[0].GetRefUnit();
			if( m_list_type == eListType.Friend ) {
				info.detailMode = AppMenuFriendComponent.eDetailMode.FriendList;
			} else {
				info.detailMode = AppMenuFriendComponent.eDetailMode.FriendRequest;
			}
			AppRequestInfo.Instance().Add( 
				REQUEST_NAME,
				"AppMenuFriendComponent",
				(int)AppMenuFriendComponent.eRequestID.TransCharacterDetail,
				info
			);
			m_rno0 = (int)eStatusID.Standby;
			break;
		case eStatusID.FriendAppliedDetail:
			RequestCom452();
			m_rno0 = (int)eStatusID.WaitRequest;
			break;
		}
	}
	
	/// <summary>
	/// For a friend, opens the removal confirmation and sets FriendReleaseConfirm. For an
	/// applicant, queues the refusal confirmation for the next UpdateRequest and sets
	/// FriendDenyConfirm, so that Yes sends the refusal.
	/// </summary>
	private void OnPushedMiddleButton() {
		switch ( (eStatusID)m_rno0 ) {
		case eStatusID.FriendDetail:
			OpenYesNoWindow( GetFriendReleaseConformMessage() );
			m_rno0 = (int)eStatusID.FriendReleaseConfirm;
			break;
		case eStatusID.FriendAppliedDetail:
			AppRequestInfo.Instance().Add( 
				REQUEST_NAME,
				REQUEST_NAME,
				(int)eRequestID.ShowFriendDenyConfirmWin,
				null
			);
			SetRno( STEP6_SHOW_FRIEND_DENY_CONFIRM );
			break;
		}
	}
	
	/// <summary>
	/// Close returns to Action in both detail boxes.
	/// </summary>
	private void OnPushedBottomButton () {
		CloseWindow();
		SetRno ( STEP2_ACTION );
	}
	
	private void OnPushedOkButton () {
		switch ( (eStatusID)m_rno0 ) {
		case eStatusID.FriendReleased:
			Initialize();
			SetRno ( STEP2_ACTION );
			break;
		case eStatusID.FriendApplied:
			Initialize();
			SetRno( STEP2_ACTION );
			break;
		}
	}
	
	private void OnPushedYesButton() {
		
		switch ( (eStatusID)m_rno0 ) {
		case eStatusID.FriendReleaseConfirm:
			RequestCom456();
			SetRno ( STEP9_WAIT_REQUEST );
			break;
		case eStatusID.FriendDenyConfirm:
			RequestCom453();
			break;
		}		
	}
	
	/// <summary>
	/// No cancels either confirmation and returns to Action.
	/// </summary>
	private void OnPushedNoButton () {
		SetRno ( STEP2_ACTION );
	}
	
	/// <summary>
	/// Read after a successful removal, so message 1009 shows the user's count and limit as they
	/// stand then.
	/// </summary>
	private string GetFriendReleasedMessage() {
		int friend_max	= AppApplicationManager.GetUserDataInstance().GetFriendMax();
		int friend_num	= AppApplicationManager.GetUserDataInstance().GetFriendNum();
		return string.Format( AppLocalize.GetInstance().GetMsg( 1009 ), friend_num, friend_max );
	}

	private string GetFriendReleaseConformMessage () {
		return AppLocalize.GetInstance().GetMsg( 1008 );
	}
	
	private string GetFriendDenyConfirmMessage () {
		return AppLocalize.GetInstance().GetMsg( 1010 );
	}
	
	/// <summary>
	/// Approval needs room on both sides. If the other user has 50 of 50, message 1013 is returned.
	/// Otherwise, if the user has 30 of 30, message 1012 is formatted with 30 and 30. Otherwise
	/// message 1011 is formatted with the user's count and limit.
	/// </summary>
	private string GetFriendAppliedMessage() {
		int friend_max	= m_friend_info.friendInfo.GetFriendMax();
		int friend_num	= m_friend_info.friendInfo.GetFriendNum();
		bool canBefriend = (friend_num >= friend_max) ? false : true;
		
		int myFriend_max = AppApplicationManager.GetUserDataInstance().GetFriendMax();
		int myFriend_num = AppApplicationManager.GetUserDataInstance().GetFriendNum();
		bool canMyFriendApplied = (myFriend_num >= myFriend_max) ? false : true;
		
		string result = string.Empty;
		if( !canBefriend ) {
			result = AppLocalize.GetInstance().GetMsg( 1013 );
		} else if( !canMyFriendApplied ) {
			result = string.Format( AppLocalize.GetInstance().GetMsg( 1012 ), myFriend_num, myFriend_max );	
		} else {
			result = string.Format( AppLocalize.GetInstance().GetMsg( 1011 ), myFriend_num, myFriend_max );
		}		
		return result;
	}
}
