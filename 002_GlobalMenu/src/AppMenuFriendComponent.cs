/*
 * Runs the friend menu: it builds the friend list, friend search and character detail panels once,
 * shows the top friend menu, and moves between sub-screens when buttons are pressed. The current
 * screen lives in m_rno0 through SetRno, and Update and the back button branch on it. Other code
 * sends work as requests queued under REQUEST_NAME, and UpdateRequest drains them each frame.
 * InitFirst must run once, guarded by m_isInitialized, before Initialize shows the menu; Release
 * undoes InitFirst. Child panels report back through OnStandbyMenu, OnInitializedMenu,
 * OnSelBackEndMenu and OnSelEndMenu, and these forward to the owner's sSettingInfo delegates.
 */
using UnityEngine;

public class AppMenuFriendComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key for this menu's own request queue, and also the sender name on every request it posts to
	/// child components.
	/// </summary>
	public	const	string	REQUEST_NAME		= "AppMenuFriendComponent";

	/// <summary>
	/// The same group priority is used to create the button group in InitFirstButtonEvent and to
	/// delete it in DeleteButtonEvent.
	/// </summary>
	private	const	int		BTN_GP_PRI			= 161;

	/// <summary>
	/// These values are the ids given to RegistButton; OnSelectButton matches the pressed
	/// GameObject, not the id.
	/// </summary>
	public	enum	eButtonID {
		FriendList,
		FriendRequest,
		FriendSearch,
		TitleChange,
	}

	[SerializeField]	private	GameObject		ROOT_PANEL_OBJ;
	[SerializeField]	private	GameObject		FRIEND_MENU_OBJ;
	[SerializeField]	private	Camera			CAMERA;
	[SerializeField]	private	GameObject		FRIEND_LIST_BTN_OBJ;
	[SerializeField]	private	GameObject		FRIEND_REQUEST_BTN_OBJ;
	[SerializeField]	private	GameObject		FRIEND_SEARCH_BTN_OBJ;
	[SerializeField]	private	GameObject		TITLE_CHANGE_BTN_OBJ;


	//----------------------------------------------------------------
	// メニュー動作用のステータス定義
	public enum		eStatusID {
		/// <summary>
		/// Values stored in m_rno0. Invalid after Release, Standby after InitFirst or BackMenu,
		/// Action on the top menu, and one value per open sub-screen.
		/// </summary>
		Invalid,									// 無効ステータス
		Standby,									// 準備ステータス
		Action,										// 動作ステータス

		/// <summary>
		/// FriendApproval is set by the request button, but returning from character detail in
		/// FriendRequest mode sets FriendList.
		/// </summary>
		FriendList,									// [状態] マイフレンド
		FriendApproval,								// [状態] フレンド承認
		FriendSearch,								// [状態] フレンド検索
		RanknameChange,								// [状態] 称号変更

		CharacterDetail,							// [状態] キャラクター詳細

		MenuEnd,						// メニュー終了
	};

	// リクエスト動作用の定義
	public	enum		eRequestID {
		/// <summary>
		/// The data for InitFirst must be a boxed sSettingInfo, and the data for
		/// TransCharacterDetail a boxed sTransDetailInfo.
		/// </summary>
		InitFirst,						// 初回用の初期化申請
		Initialize,						// メニュー初期化

		TransCharacterDetail,			// キャラクター詳細に遷移

		BackMenu,						// メニュー終了
	};


	//----------------------------------------------------------------
	// メニュー情報
	private		sSettingInfo		m_setting_info;

	// フレンドリスト用
	private		GameObject				m_friend_list_obj	= null;
	/// <summary>
	/// The child component references are filled by InitFirst and set back to null by Release; code
	/// outside those two only checks them for null.
	/// </summary>
	private		AppMenuFriendListComponent	m_friend_list_com	= null;

	// フレンド検索用
	private		GameObject				m_friend_search_obj	= null;
	private		AppMenuFriendSearchComponent	m_friend_search_com	= null;

	// 称号変更
	private		GameObject				m_rankname_change_obj	= null;
	/// <summary>
	/// The rank-name panel is created on the first title-change press by InitRanknameChange, not in
	/// InitFirst.
	/// </summary>
	private		AppMenuEtcComponent		m_rankname_change_com	= null;

	// キャラクター詳細
	private		GameObject							m_characterDetailObj	= null;
	private		AppMenuCharacterDetailComponent		m_characterDetailCom	= null;

	// 遷移軸を保存
	private		eDetailMode							m_detail_mode;



	//----------------------------------------------------------------
	public struct	sSettingInfo
	{
		/// <summary>
		/// The owner's callbacks. standbyPrg and initializePrg are always called with null, and
		/// endPrg is called with this component.
		/// </summary>
		public	OnStandby			standbyPrg;
		public	OnInitialized		initializePrg;
		public	OnSelectBackEnd		backEndPrg;
		public	OnSelectEnd			endPrg;

		/// <summary>
		/// Copies all four delegates so that InitFirst can take them from the boxed request data in
		/// one call.
		/// </summary>
		public	void	Set(sSettingInfo info)
		{
			this.standbyPrg		= info.standbyPrg;
			this.initializePrg	= info.initializePrg;
			this.backEndPrg		= info.backEndPrg;
			this.endPrg			= info.endPrg;
		}
	};

	//----------------------------------------------------------------
	// キャラクター詳細用遷移構造体
	public enum	eDetailMode
	{
		FriendList,
		FriendRequest,
		FriendSearch,
	};

	public struct	sTransDetailInfo
	{
		/// <summary>
		/// Selects which panel TransCharacterDetailMenu hides and which one OnSelBackEndMenu
		/// restores when detail closes.
		/// </summary>
		public	eDetailMode			detailMode;
		public	AppStateInfo.stUnitInfo		unit;

		public	void	Set(sTransDetailInfo info)
		{
			this.detailMode	= info.detailMode;
			this.unit		= info.unit;
		}

		/// <summary>
		/// Resets to the FriendList mode and clears the unit, so a cleared value would return to
		/// the friend list.
		/// </summary>
		public	void Clear(){
			detailMode = eDetailMode.FriendList;
			unit.Clear();
		}
	};
	
	//----------------------------------------------------------------
	// 一番最初に呼ばれる関数
	void Start()
	{
	}

	//----------------------------------------------------------------
	// 更新
	void Update()
	{
		//---- リクエスト更新
		UpdateRequest();
		
		//---- ステータスによる分岐
		switch((eStatusID)m_rno0){
		// The date-line check runs only while the top friend menu is active, not while a
		// sub-screen or character detail is open.
		case eStatusID.Action:
			AppMenuCheckDateLine.Check();
			break;
		}
	}

	//----------------------------------------------------------------
	public override void	OnDestroy()
	{
		base.OnDestroy();
	}

	//----------------------------------------------------------------
	public		void	Release()
	{
		//----	ボタンイベント削除
		DeleteButtonEvent();

		//---- キャラクター詳細
		if(m_characterDetailCom != null){
			// Each child component is released before its GameObject is detached and handed back
			// to the shared cache.
			m_characterDetailCom.Release();
			m_characterDetailCom	= null;
		}
		if(m_characterDetailObj != null){
			// Unparenting first keeps the cached object from still hanging under this menu's
			// hierarchy.
			m_characterDetailObj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject(m_characterDetailObj);
			m_characterDetailObj	= null;
		}

		// 称号変更
		if(m_rankname_change_com != null){
			m_rankname_change_com.Release();
			m_rankname_change_com	= null;
		}
		if(m_rankname_change_obj != null){
			m_rankname_change_obj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject(m_rankname_change_obj);
			m_rankname_change_obj	= null;
		}


		//---- フレンド申請
		if(m_friend_search_com != null){
			m_friend_search_com.Release();
			m_friend_search_com	= null;
		}
		if(m_friend_search_obj != null){
			m_friend_search_obj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject(m_friend_search_obj);
			m_friend_search_obj	= null;
		}

		//---- フレンドリスト
		if(m_friend_list_com != null){
			m_friend_list_com.Release();
			m_friend_list_com	= null;
		}
		if(m_friend_list_obj != null){
			m_friend_list_obj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject(m_friend_list_obj);
			m_friend_list_obj	= null;
		}

		//----	戻るボタンイベント削除
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);

		//---- 変数初期化
		m_isInitialized = false;
		// With m_isInitialized false and status Invalid, a later InitFirst request builds
		// everything again.
		SetRno((int)eStatusID.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);
	}

	//----------------------------------------------------------------
	// リクエスト更新.
	private		void	UpdateRequest()
	{
		//----	リクエスト毎の処理
		AppRequestInfoFactory.stRequestInfo	req;
		// One request struct is reused, and the while loop handles every queued request in the
		// same frame, in queue order.
		req = new AppRequestInfoFactory.stRequestInfo();
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref req)){
			switch((eRequestID)req.detail.req_id){
			case eRequestID.InitFirst:
				InitFirst(req.detail.data);
				break;
			case eRequestID.Initialize:
				Initialize(req.detail.data, null);
				break;
			case eRequestID.TransCharacterDetail:
				TransCharacterDetailMenu(req.detail.data);
				break;
			case eRequestID.BackMenu:
				{
					// The owner gets endPrg, and then this menu drops to Standby. The menu stays
					// built; only Release tears it down.
					if(m_setting_info.endPrg != null){
						m_setting_info.endPrg(this);
					}
					SetRno((int)eStatusID.Standby);
					SetMenuStatusID(eMenuStatusID.Standby);
				}
				break;
			}
		}
	}
	
	//----------------------------------------------------------------
	// 初回初期化
	public override void InitFirst(object data = null)
	{
		// メニュー状態
		if(m_isInitialized == true){
			// A repeated InitFirst returns here, so the settings from the first call are kept. On
			// the first call data must be a sSettingInfo; null or another type throws on the cast.
			return;
		}


		//---- メニュー情報
		m_setting_info.Set((sSettingInfo)data);

		//---- 戻るボタンイベント追加
		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);

		//---- ボタン初期化
		if(InitFirstButtonEvent() == false){
			// InitFirstButtonEvent always returns true, and the child helpers throw on failure
			// rather than returning false, so these checks only guard their return values.
			throw new System.ApplicationException();
		}

		//---- フレンドリストコンポーネント
		if(InitFirstFriendListComponent() == false){
			throw new System.ApplicationException();
		}

		//---- フレンド申請コンポーネント
		if(InitFirstFriendApprovalComponent() == false){
			throw new System.ApplicationException();
		}

		//---- フレンド検索コンポーネント
		if(InitFirstFriendSearchComponent() == false){
			throw new System.ApplicationException();
		}

		//---- キャラクター詳細
		if(InitFirstCharacterDetail() == false){
			throw new System.ApplicationException();
		}

		//---- スタンバイ終了送信
		if(m_setting_info.standbyPrg != null){
			// The owner is told standby is done before m_isInitialized and the status are set.
			m_setting_info.standbyPrg(null);
		}
		
		//---- 準備が出来たことを設定
		m_isInitialized = true;

		//---- メニュー状態設定
		SetRno((int)eStatusID.Standby);
		SetMenuStatusID(eMenuStatusID.Standby);
	}
	
	//----------------------------------------------------------------
	// 初回初期化後の初期化中にメニューを初期化
	private bool		InitFirstButtonEvent()
	{
		//---- ボタングループの作成
		if(AppButtonEventManager.Instance().IsRegistGroupPri(BTN_GP_PRI) == false){
			// The group is created only if the priority is not already registered, with
			// OnSelectButton as its press handler.
			AppButtonEventManager.Instance().CreateGroup(BTN_GP_PRI, OnSelectButton);
		}

		//---- ボタン設定
		if(FRIEND_LIST_BTN_OBJ != null){
			// Button objects left unassigned are not registered.
			AppButtonEventManager.Instance().RegistButton(BTN_GP_PRI, (int)eButtonID.FriendList,	FRIEND_LIST_BTN_OBJ);
		}
		if(FRIEND_REQUEST_BTN_OBJ != null){
			AppButtonEventManager.Instance().RegistButton(BTN_GP_PRI, (int)eButtonID.FriendRequest,	FRIEND_REQUEST_BTN_OBJ);
		}
		if(FRIEND_SEARCH_BTN_OBJ != null){
			AppButtonEventManager.Instance().RegistButton(BTN_GP_PRI, (int)eButtonID.FriendSearch,	FRIEND_SEARCH_BTN_OBJ);
		}
		if(TITLE_CHANGE_BTN_OBJ != null){
			AppButtonEventManager.Instance().RegistButton(BTN_GP_PRI, (int)eButtonID.TitleChange,	TITLE_CHANGE_BTN_OBJ);
		}

		//---- 成功
		return	true;
	}

	//----------------------------------------------------------------
	// ボタンイベント削除
	private void		DeleteButtonEvent()
	{
		//---- ボタングループの削除
		AppButtonEventManager.Instance().DeleteGroup(BTN_GP_PRI);
	}
	
	//----------------------------------------------------------------
	// フレンド生成
	private bool	InitFirstFriendListComponent()
	{
		//---- フレンドリストのプレハブ生成
		m_friend_list_obj	= AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Friend/FriendList");
		// The panel comes from the shared cache object. If it is missing, first-time setup aborts
		// with an exception.
		if(m_friend_list_obj == null){
			throw new System.ApplicationException();
		}

		//---- フレンドリストのプレハブを設定
		m_friend_list_obj.SetActive(true);
		m_friend_list_com	= m_friend_list_obj.GetComponent<AppMenuFriendListComponent>();
		if(m_friend_list_com == null){
			throw new System.ApplicationException();
		}

		//---- フレンドリストのプレハブの初期設定
		m_friend_list_com.transform.parent			= ROOT_PANEL_OBJ.transform;
		m_friend_list_com.transform.localPosition	= Vector3.zero;
		m_friend_list_com.transform.localScale		= Vector3.one;

		//---- フレンドリストのデフォルト設定
		AppMenuFriendListComponent.sSettingInfo	info;
		info				= new AppMenuFriendListComponent.sSettingInfo();
		info.cam			= CAMERA;
		info.parent			= ROOT_PANEL_OBJ;
		// The child's events come back through this menu's handlers, which forward them to the
		// owner.
		info.standbyPrg		= OnStandbyMenu;
		info.initializedPrg	= OnInitializedMenu;
		info.backEndPrg		= OnSelBackEndMenu;
		info.endPrg			= OnSelEndMenu;
		m_friend_list_com.InitFirst(info);

		//---- 成功
		return	true;
	}

	//----------------------------------------------------------------
	// フレンド申請生成
	private bool	InitFirstFriendApprovalComponent()
	{
		//---- 成功
		return	true;
	}
	
	//----------------------------------------------------------------
	// フレンド検索生成
	private bool	InitFirstFriendSearchComponent()
	{
		//---- フレンド検索のプレハブ生成
		m_friend_search_obj	= AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Friend/FriendSearch");
		if(m_friend_search_obj == null){
			throw new System.ApplicationException();
		}

		//---- フレンド検索のプレハブを設定
		m_friend_search_obj.SetActive(true);
		m_friend_search_com	= m_friend_search_obj.GetComponent<AppMenuFriendSearchComponent>();
		if(m_friend_search_com == null){
			throw new System.ApplicationException();
		}

		//---- フレンド検索のプレハブの初期設定
		m_friend_search_com.transform.parent			= ROOT_PANEL_OBJ.transform;
		m_friend_search_com.transform.localPosition		= Vector3.zero;
		m_friend_search_com.transform.localScale		= Vector3.one;

		//---- フレンド検索のデフォルト設定
		AppMenuFriendSearchComponent.sSettingInfo	info;
		info				= new AppMenuFriendSearchComponent.sSettingInfo();
		info.camera			= CAMERA;
		info.rootObj		= ROOT_PANEL_OBJ;
		info.standbyPrg		= OnStandbyMenu;
		info.initializePrg	= OnInitializedMenu;
		info.backEndPrg		= OnSelBackEndMenu;
		info.endPrg			= OnSelEndMenu;
		m_friend_search_com.InitFirst(info);

		//---- 成功
		return	true;
	}
	
	//----------------------------------------------------------------
	// 称号
	private bool	InitRanknameChange()
	{
		//---- 称号
		if(m_rankname_change_com != null){
			// Returns at once if already built, so every title-change press after the first reuses
			// the same panel.
			return	true;
		}

		//---- 称号変更生成
		m_rankname_change_obj	= AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Etc/Etc");
		if(m_rankname_change_obj == null){
			// Unlike the other builders, a missing prefab returns false here instead of throwing.
			return	false;
		}

		//---- 称号変更のプレハブを設定
		m_rankname_change_obj.SetActive(true);
		m_rankname_change_com	= m_rankname_change_obj.GetComponent<AppMenuEtcComponent>();
		if(m_rankname_change_com == null){
			throw new System.ApplicationException();
		}

		//---- メニュー設定
		AppMenuEtcComponent.stSettingInfo	etcInfo;
		etcInfo				= new AppMenuEtcComponent.stSettingInfo();
		// Only the back-end callback is set, so leaving the rank-name screen is handled in
		// OnSelBackEndMenu's non-detail branch.
		etcInfo.standby_prg	= null;
		etcInfo.end_prg		= null;
		etcInfo.back_end_prg= OnSelBackEndMenu;
		etcInfo.startMenu	= AppMenuEtcComponent.eMenuID.RankName;
		m_rankname_change_com.InitFirst(etcInfo);

		return	true;
	}

	//----------------------------------------------------------------
	// キャラクター詳細生成.
	private bool InitFirstCharacterDetail()
	{
		//---- 未生成チェック
		if(m_characterDetailCom != null){
			// Throws if the detail panel already exists, so this may run only once between Release
			// calls.
			throw new System.ApplicationException();
		}

		//---- キャラクター詳細のプレハブ生成
		m_characterDetailObj	= AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
		if(m_characterDetailObj == null){
			throw new System.ApplicationException();
		}

		//---- キャラクター詳細のプレハブを設定
		m_characterDetailObj.SetActive(true);
		m_characterDetailCom	= m_characterDetailObj.GetComponent<AppMenuCharacterDetailComponent>();
		if(m_characterDetailCom == null){
			throw new System.ApplicationException();
		}

		//---- キャラクター詳細プレハブの初期設定
		m_characterDetailCom.SetDefault();
		m_characterDetailCom.transform.localPosition	= Vector3.zero;
		m_characterDetailCom.transform.localScale		= Vector3.one;

		//---- キャラクター詳細のデフォルト設定
		AppMenuCharacterDetailComponent.sSettingInfo	info;
		info					= new AppMenuCharacterDetailComponent.sSettingInfo();
		info.standbyPrg			= OnStandbyMenu;
		info.initializedPrg		= OnInitializedMenu;
		info.backEndPrg			= OnSelBackEndMenu;
		info.endPrg				= OnSelEndMenu;
		m_characterDetailCom.InitFirst(info);

		//---- 成功
		return	true;
	}

	//----------------------------------------------------------------
	// 初回初期化後の初期化中にメニューを初期化
	public override void Initialize(object data = null, cCallbackInfo callback = null)
	{
		//---- フレンドリスト
		if(m_friend_list_com != null){
			// Initialize hides every sub-panel, shows the top menu and sets status Action, so it
			// always opens on the top menu.
			m_friend_list_com.SetActive(false);
		}

		//---- フレンド検索
		if(m_friend_search_com != null){
			m_friend_search_com.Hide();
		}

		//---- メニュー
		if(FRIEND_MENU_OBJ != null){
			FRIEND_MENU_OBJ.SetActive(true);
		}

		//---- カットインを表示
		AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.Infomation);
		AppBGComponent.ChangeActiveBg();

		//---- 初期化を送信
		if(m_setting_info.initializePrg != null){
			// The owner is told that initialization finished before the help text and status are
			// updated.
			m_setting_info.initializePrg(null);
		}

		//---- メニューヘルプ設定
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2013 ));
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		//---- メニュー状態設定
		SetRno((int)eStatusID.Action);
		SetMenuStatusID(eMenuStatusID.Active);
	}

	//----------------------------------------------------------------
	private	void	TransCharacterDetailMenu(object data)
	{
		//---- 未生成チェック
		if(m_characterDetailCom == null){
			// The request is ignored if the detail panel was never built.
			return;
		}

		//---- キャラクター詳細画面を表示
		m_characterDetailCom.GetRootObject().SetActive(true);

		//---- 表示情報
		AppMenuCharacterDetailComponent.sDetailInfo		info;
		info    =   new AppMenuCharacterDetailComponent.sDetailInfo();
		// data must be a sTransDetailInfo. Only its unit is shown, with no ability list, in
		// OtherMenu mode.
		info.unitDetailInfo.unitInfo	= ((sTransDetailInfo)data).unit;
		info.unitDetailInfo.abilityList	= null;
		info.mode						= AppMenuCharacterDetailComponent.eMode.OtherMenu;

		//---- コールバック情報
		cCallbackInfo   callback    =   new cCallbackInfo();
		callback.onStandby          =   OnStandbyMenu;
		callback.onInitialized      =   OnInitializedMenu;
		callback.onSelBackEnd       =   OnSelBackEndMenu;
		callback.onSelEnd           =   OnSelEndMenu;

		//---- 遷移軸
		m_detail_mode	= ((sTransDetailInfo)data).detailMode;

		//---- 各パネル非表示
		switch(m_detail_mode){
		case eDetailMode.FriendList:
		case eDetailMode.FriendRequest:
			m_friend_list_com.SetActive(false);
			SetRno((int)eStatusID.CharacterDetail);
			break;
		case eDetailMode.FriendSearch:
			m_friend_search_com.SetActive(false);
			SetRno((int)eStatusID.CharacterDetail);
			break;
		}


        //---- キャラクター詳細未初期化
		m_characterDetailCom.Initialize(info, callback);
	}
	
	//----------------------------------------------------------------
	// 戻るボタンが押された
	private void OnSelBackButton()
	{
		// The back button acts according to the status. On Action it posts BackMenu to this menu's
		// own queue, which is handled on the next Update; statuses with no case, such as
		// CharacterDetail, ignore it.
		switch((eStatusID)m_rno0){
		case eStatusID.Action:
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.BackMenu);
			break;

		case eStatusID.FriendList:
			if(m_friend_list_com == null){
				return;
			}
			// The panel is hidden before SelBackButton is passed to the friend list; the top menu
			// is shown again only when the list reports back through OnSelBackEndMenu.
			m_friend_list_com.SetActive(false);
			m_friend_list_com.SelBackButton();

			//---- ヘルプを表示
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2013 ));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			break;

		case eStatusID.FriendApproval:
			if(m_friend_list_com == null){
				return;
			}
			m_friend_list_com.SetActive(false);
			m_friend_list_com.SelBackButton();

			//---- ヘルプを表示
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2013 ));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			break;

		case eStatusID.FriendSearch:
			if(m_friend_search_com == null){
				return;
			}
			// The search panel is hidden only when its SelBackButton returns true; the help text
			// is reset either way.
			if(m_friend_search_com.SelBackButton()){
				m_friend_search_com.Hide();
			}

			//---- ヘルプを表示
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2013 ));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			break;

		// The rank-name screen only resets the help text here. The panel is hidden in
		// OnSelBackEndMenu, which calls this method.
		case eStatusID.RanknameChange:
			//---- ヘルプを表示
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2013 ));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			break;
		}

	}

	//----------------------------------------------------------------
	// ボタンが押された
	private void OnSelectButton(GameObject button)
	{
		// The pressed object is compared with each button field in turn, and only the first match
		// acts.
		if(FRIEND_LIST_BTN_OBJ.Equals(button)){
			// Asks the friend list to initialize with the Friend list type; the request is
			// processed by that component's own request queue.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuFriendListComponent", 
											(int)AppMenuFriendListComponent.eRequestID.Initialize, AppMenuFriendListComponent.eListType.Friend);
		
			m_friend_list_com.SetActive(true);
			FRIEND_MENU_OBJ.SetActive(false);

			SetRno((int)eStatusID.FriendList);
		}
		else if(FRIEND_REQUEST_BTN_OBJ.Equals(button)){
			// The same friend list panel is reused, with the FriendApplied list type, for pending
			// friend requests.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuFriendListComponent", 
											(int)AppMenuFriendListComponent.eRequestID.Initialize, AppMenuFriendListComponent.eListType.FriendApplied);
		
			m_friend_list_com.SetActive(true);
			FRIEND_MENU_OBJ.SetActive(false);

			SetRno((int)eStatusID.FriendApproval);
		}
		else if(FRIEND_SEARCH_BTN_OBJ.Equals(button)){
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuFriendSearchComponent", 
										  (int)AppMenuFriendSearchComponent.eRequestID.Initialize);
			m_friend_search_com.Show();
			FRIEND_MENU_OBJ.SetActive(false);

			SetRno((int)eStatusID.FriendSearch);
        }
		else if(TITLE_CHANGE_BTN_OBJ.Equals(button)){
			// Builds the rank-name panel on the first press. Its return value is not checked
			// before m_rankname_change_com is used below.
			InitRanknameChange();

			AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback	= new cCallbackInfo();
            callback.onStandby				= OnStandbyMenu;
            callback.onSelBackEnd			= OnSelBackEndMenu;
            callback.onSelEnd               = OnSelEndMenu;

			// The callback object goes as the request data, so the rank-name panel reports
			// standby, back and end through this menu.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuEtcComponent", (int)AppMenuEtcComponent.eRequestID.Initialize, callback);
		
			//---- ヘルプを表示
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2004 ));
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

			m_rankname_change_com.SetActive(true);
			FRIEND_MENU_OBJ.SetActive(false);

			SetRno((int)eStatusID.RanknameChange);
		}
	}
	
	//----------------------------------------------------------------
	// スタンバイ終了
	void OnStandbyMenu(object obj)
	{
		//---- 終了通知
		if(m_setting_info.standbyPrg != null){
			m_setting_info.standbyPrg(null);
		}
	}

	//----------------------------------------------------------------
	// 初期化終了
	void OnInitializedMenu(object obj)
	{
		//---- 終了通知
		if(m_setting_info.initializePrg != null){
			m_setting_info.initializePrg(null);
		}
	}

	//----------------------------------------------------------------
	// 途中終了
	void OnSelBackEndMenu(object obj)
	{
		// Closing character detail is told apart from other children by object equality with the
		// detail component.
		if(m_characterDetailCom.Equals(obj)){
			switch(m_detail_mode){
			case eDetailMode.FriendList:
				if(m_friend_list_com == null){
					return;
				}
				m_friend_list_com.SetActive(true);
				m_friend_list_com.SetAction();
				SetRno((int)eStatusID.FriendList);

				//---- ヘルプを表示
				GlobalMenu.AppGlobalMenu.Instance().Show();
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2014 ));
				GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
				break;
			case eDetailMode.FriendRequest:
				if(m_friend_list_com == null){
					return;
				}
				m_friend_list_com.SetActive(true);
				m_friend_list_com.SetAction();
				// Returning from detail opened from friend requests sets the status to FriendList,
				// with help message 2015.
				SetRno((int)eStatusID.FriendList);

				//---- ヘルプを表示
				GlobalMenu.AppGlobalMenu.Instance().Show();
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2015 ));
				GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
				break;
			case eDetailMode.FriendSearch:
				if(m_friend_list_com == null){
					return;
				}
				// In search mode, the saved search results are restored with
				// SetFriendSearchResultStateAction instead of restarting the search.
				m_friend_search_com.SetActive(true);
				m_friend_search_com.SetFriendSearchResultStateAction();
				SetRno((int)eStatusID.FriendSearch);

				//---- ヘルプを表示
				GlobalMenu.AppGlobalMenu.Instance().Show();
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2016 ));
				GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
				break;
			}
		}
		else
		{
			// For rank-name, OnSelBackButton only resets the help text while the status is still
			// RanknameChange, and then the panel is hidden.
			if( (m_rno0 == (int)eStatusID.RanknameChange) )
			{
				OnSelBackButton();
				if(m_rankname_change_com == null){
					return;
				}
				m_rankname_change_com.SetActive(false);
			}
			// Any back-end that is not from character detail, such as from the friend list, search
			// or rank-name screens, returns to the top menu in Action status.
			FRIEND_MENU_OBJ.SetActive(true);
			SetRno((int)eStatusID.Action);
		}
	}

	//----------------------------------------------------------------
	// 終了
	void OnSelEndMenu(object obj)
	{
		//---- ボタン無効
		if(m_friend_list_com != null){
			// Hides every child panel and the top menu before the owner's endPrg runs, so nothing
			// stays visible under the end screen.
			m_friend_list_com.SetActive(false);
		}
		if(m_friend_search_com != null){
			m_friend_search_com.Hide();
		}
		if(m_rankname_change_com != null){
			m_rankname_change_com.SetActive(false);
		}
		FRIEND_MENU_OBJ.SetActive(false);

		//---- 終了専用画面に遷移
		if(m_setting_info.endPrg != null){
			m_setting_info.endPrg(this);
		}

		//---- 動作中善処
		SetRno((int)eStatusID.MenuEnd);
	}

	//----------------------------------------------------------------
	//  ユニット詳細から戻ってきた
	void OnBackFromCharacterDetail(object obj)
	{
	}
}
