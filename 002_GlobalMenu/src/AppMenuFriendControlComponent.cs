/*
 * Drives a friend menu made of three tabbed screens (friend list, requests, friend search), a
 * character-detail screen and a shared popup. InitFirst loads each screen's object, gives it a
 * shared HTTP API object, the friend-count labels and a callback set that points back here, and
 * registers the back button. Each screen then reports standby; once all four have reported, this
 * menu enters Standby and notifies its parent. Initialize then builds the tab component, and later
 * reports from screens move the status kept in m_rno0, which the back button and event handlers
 * switch on. Release undoes all of this and resets the status to Invalid.
 */
using System;

public class AppMenuFriendControlComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key for requests aimed at this menu in AppRequestInfo; UpdateRequest reads entries and
	/// Release deletes them under this name together with the root object.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuFriendControlComponent";

	// プレファブのインスペクタに表示される項目.
	[UnityEngine.SerializeField]
	private UnityEngine.Camera CAMERA;                          // ポップアップで使われるカメラ.  

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject ROOT_PANEL_OBJ;              // コンテンツを管理する親のパネル.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject TAB_PANEL_OBJ;               // タブ遷移で使われるパネル.

	[UnityEngine.SerializeField]
	private AppMenuTabComponent TAB_COM;                        // タブのコンポーネント.

	/// <summary>
	/// Parent of the three tab screens; InitFirst aborts when it is unassigned, since each tab
	/// screen is moved under it.
	/// </summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject TAB_MENU_PANEL_OBJ;          // タブメニューのパネル.

	/// <summary>
	/// This label and the next two fields are handed to the list, request and search screens, so
	/// all of them update one friend-count display.
	/// </summary>
	[UnityEngine.SerializeField]
	private AppLabelLineConnectComponent FRIEND_NUMERATOR;      // 友人人数の分子.

	[UnityEngine.SerializeField]
	private AppLabelLineConnectComponent FRIEND_DENOMINATOR;    // 友人人数の分母.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject FRIEND_NUMBER_PANEL_OBJ;     // 友人人数が表示されているパネル.

	/// <summary>
	/// Released in Release and sent the back button while the status is Home; every use checks it
	/// for null.
	/// </summary>
	[UnityEngine.SerializeField]
	private AppMenuFriendHomeComponent FRIEND_HOME_COM;        // フレンドホームコンポーネント.

	//---------------------------------------------------
	// 初期化設定構造体.
	//---------------------------------------------------
	public struct sSettingInfo
	{
		/// <summary>
		/// Stays null until Set or Initialize supplies handlers, so every caller checks it before
		/// invoking.
		/// </summary>
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;  // コールバック情報.

		public void Set(sSettingInfo info)
		{
			// Creates the holder on first use and then copies the incoming handlers into it, so
			// repeated calls keep one instance.
			if(callback == null) callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			callback.Set(info.callback);
		}
	}

	/// <summary>
	/// Kept as a field so that calling Set on it changes the stored struct in place.
	/// </summary>
	private sSettingInfo m_setting_info;  // 初期化設定.

	// サブメニュー.
	private enum eMenuID
	{
		/// <summary>
		/// Each value is a bit position in m_is_first_init; MaxMenu (4) is the number of screens
		/// that must report standby.
		/// </summary>
		FriendList = 0,    // フレンドリスト.
		FriendApprove,     // 申請一覧.
		FriendSearch,      // 友人検索.
		CharacterDetail,   // キャラクター詳細.
		
		MaxMenu,           // 対象メニュー数.
	}

	// ステータスID.
	private enum eStatusID
	{
		/// <summary>
		/// Stored in m_rno0 through SetRno; the back button, back-end and event handlers all switch
		/// on it.
		/// </summary>
		Invalid = 0,       // 不正.
		Standby,           // 初期化前待機.
		Home,              // フレンドキャンプ.
		FriendList,        // フレンドリスト.
		FriendApproval,    // 申請一覧.
		FriendSearch,      // 友人検索.
		CharacterDetail,   // キャラクター詳細.

		MenuEnd,           // メニュー終了.
	}

	/// <summary>
	/// Each screen is held as its cached object plus its component, and Release clears both.
	/// </summary>
	private UnityEngine.GameObject m_friend_list_obj;
	private AppMenuFriendListMenuComponent m_friend_list_com;

	private UnityEngine.GameObject m_friend_approve_obj;
	private AppMenuFriendApproveMenuComponent m_friend_approve_com;

	private UnityEngine.GameObject m_friend_search_obj;
	private AppMenuFriendSearchMenuComponent m_friend_search_com;

	private UnityEngine.GameObject m_character_detail_obj;
	private AppMenuCharacterDetailComponent m_character_detail_com;

	private UnityEngine.GameObject m_popup_obj;
	private AppMenuFriendPopupComponent m_popup_com;

	/// <summary>
	/// Created in InitFirst and shared by the list, request and search screens.
	/// </summary>
	private AppFriendHttpApi m_friend_http_api;

	//-----------------------------------------
	// メニュー選択ID.
	//-----------------------------------------
	private enum eTabID
	{
		/// <summary>
		/// Indices into the tab component's panel list; OnChangeTab casts tab indices back to this
		/// enum, so the order must match InitTabMenu.
		/// </summary>
		FriendList = 0,    // フレンドリスト.
		FriendApprove,     // 申請一覧.
		FriendSearch,      // 友人検索.

		TabMax             // メニューの最大.
	}

	public enum eEventID
	{
		/// <summary>
		/// req_id values that screens send through onEvent; OnMenuComEvent casts req_id to this
		/// enum.
		/// </summary>
		TransFriendList = 0,    // フレンドリストに遷移する.
		TransApproveList,       // 申請一覧に遷移する.
		TransFriendSearch,      // 友人検索に遷移する.
		TransCharacterDetail,   // キャラクター詳細に遷移する.
	}

	/// <summary>
	/// Bit mask of screens that have reported standby, one bit per eMenuID; InitFirst resets it to
	/// 0.
	/// </summary>
	private int m_is_first_init;

	//-----------------------------------------
	// 初期化.
	//-----------------------------------------
	void Start()
	{

	}
	void Update()
	{
		// Each frame, fetches requests for REQUEST_NAME and this root object until Get returns
		// false; the fetched info is not used.
		UpdateRequest();
	}
	
	//-----------------------------------------
	// 解放.
	//-----------------------------------------
	public void Release()
	{
		// ハウス解放.
		if(FRIEND_HOME_COM != null) FRIEND_HOME_COM.Release();

		// フレンドリスト.
		if(m_friend_list_com != null)
		{
			// Each screen component is released before its object is detached and handed to the
			// shared cache's DeleteObject, and both references are nulled so a second Release
			// skips them.
			m_friend_list_com.Release();
			m_friend_list_com = null;
		}
		if(m_friend_list_obj != null)
		{
			m_friend_list_obj.transform.parent = null;
			AppShareCacheObject.Instance().DeleteObject(m_friend_list_obj);
			m_friend_list_obj = null;
		}

		// 申請一覧.
		if(m_friend_approve_com != null)
		{
			m_friend_approve_com.Release();
			m_friend_approve_com = null;
		}
		if(m_friend_approve_obj != null)
		{
			m_friend_approve_obj.transform.parent = null;
			AppShareCacheObject.Instance().DeleteObject(m_friend_approve_obj);
			m_friend_approve_obj = null;
		}

		// 友人検索.
		if(m_friend_search_com != null)
		{
			m_friend_search_com.Release();
			m_friend_search_com = null;
		}
		if(m_friend_search_obj != null)
		{
			m_friend_search_obj.transform.parent = null;
			AppShareCacheObject.Instance().DeleteObject(m_friend_search_obj);
			m_friend_search_obj = null;
		}

		// キャラクター詳細.
		if(m_character_detail_com != null)
		{
			m_character_detail_com.Release();
			m_character_detail_com = null;
		}
		if(m_character_detail_obj != null)
		{
			m_character_detail_obj.transform.parent = null;
			AppShareCacheObject.Instance().DeleteObject(m_character_detail_obj);
			m_character_detail_obj = null;
		}

		// ポップアップ解放.
		if(m_popup_com != null)
		{
			m_popup_com.Release();
			m_popup_com = null;
		}
		if(m_popup_obj != null)
		{
			// The popup was loaded with aeResource.Load, not taken from the shared cache, so it is
			// destroyed directly.
			UnityEngine.Object.Destroy(m_popup_obj);
			m_popup_obj = null;
		}

		// フレンド通信解放.
		if(m_friend_http_api != null)
		{
			// Released after the screens that were given this instance.
			m_friend_http_api.Release();
			m_friend_http_api = null;
		}

		// ボタンイベント削除.
		DeleteButtonEvent();

		// 戻るボタンのイベントを解除.
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);

		// リクエストの破棄.
		AppRequestInfo.Instance().Delete(REQUEST_NAME, GetRootObject(), false);

		// 各種設定.
		m_isInitialized = false;
		// With m_isInitialized cleared above, InitFirst can run again; both the step number and
		// the menu status go back to Invalid.
		SetRno((int)eStatusID.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);
	}
	
	//-----------------------------------------
	// リクエスト情報の更新.
	//-----------------------------------------
	private void UpdateRequest()
	{
		// リクエスト情報の取得.
		AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();

		// 取れなくなるまでループ.
		while(AppRequestInfo.Instance().Get(
			AppMenuFriendControlComponent.REQUEST_NAME,
			GetRootObject(),
			ref req_info
		)){
		}
	}

	//-----------------------------------------
	// 最初の初期化.
	//-----------------------------------------
	public override void InitFirst(System.Object data=null)
	{
		// 初期化済み.
		if(m_isInitialized) return;

		// 初期化設定の取得.
		if(data != null) m_setting_info.Set((sSettingInfo)data);

		// チェック.
		if(CAMERA == null) goto ERROR;

		// 最初の初期化.
		m_is_first_init = 0;

		// インスタンス.
		m_friend_http_api = new AppFriendHttpApi();

		// タブパネルのインスタンスを取得.
		if(TAB_MENU_PANEL_OBJ == null) goto ERROR;

		// ポップアップの最初の初期化.
		if(!InitFirstPopup()) goto ERROR;

		// フレンドリスト.
		if(!InitFirstFriendList()) goto ERROR;

		// 申請一覧.
		if(!InitFirstFriendApprove()) goto ERROR;

		// 友人検索.
		if(!InitFirstFriendSearch()) goto ERROR;

		// キャラクター詳細の初期化.
		if(!InitFirstCharacterDetail()) goto ERROR;

		// 戻るボタンのイベント登録.
		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);

		// Reached only when every step succeeded. The popup is built before the list and request
		// screens because their settings take m_popup_com, and the HTTP API object exists before
		// any screen receives it. The back button is registered last, so a failed run leaves it
		// unregistered.
		return;
	// Any failed check lands here and returns silently, keeping whatever was created so far; data
	// must be a boxed sSettingInfo or the cast above throws. m_isInitialized is only set later, in
	// OnInitializedMenu.
	ERROR:;
	}

	//-----------------------------------------
	// フレンドハウスの最初の初期化.
	//-----------------------------------------
	private bool InitFirstFriendHome()
	{
		// チェック.
		if(FRIEND_HOME_COM == null) goto ERROR;

		// 初期化設定情報の作成.
		AppMenuFriendHomeComponent.sSettingInfo info = new AppMenuFriendHomeComponent.sSettingInfo();

		// Gives the home screen the same handler set as the other screens.
		SetSettingInfoCallback(out info.callback);

		FRIEND_HOME_COM.InitFirst(info);

		return true;
	// Only reached when FRIEND_HOME_COM is unassigned.
	ERROR:
		aeDebug.Warning("FriendHome最初の初期化失敗");
		return false;
	}

	//-----------------------------------------
	// フレンドリストの最初の初期化.
	//-----------------------------------------
	private bool InitFirstFriendList()
	{
		// インスタンスの取得.
		m_friend_list_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/FriendMenu/FriendListMenu");
		// Taken from the shared cache by prefab path; a miss makes InitFirst stop before the later
		// screens.
		if(m_friend_list_obj == null) goto ERROR;

		m_friend_list_obj.SetActive(true);

		// 取得
		m_friend_list_com = m_friend_list_obj.GetComponent<AppMenuFriendListMenuComponent>();
		if(m_friend_list_com == null) goto ERROR;

		// 表示をデフォルト.
		m_friend_list_com.SetDefault();

		// パネルに子供として追加.
		m_friend_list_com.transform.parent = TAB_MENU_PANEL_OBJ.transform;
		// After re-parenting, zero position and unit scale place the screen at the tab panel's
		// origin at its own size.
		m_friend_list_com.transform.localPosition = UnityEngine.Vector3.zero;
		m_friend_list_com.transform.localScale = UnityEngine.Vector3.one;
		
		// 初期化情報の作成.
		AppMenuFriendListMenuComponent.sSettingInfo info = new AppMenuFriendListMenuComponent.sSettingInfo();

		// クラス情報.
		info.friendHttpApi = m_friend_http_api;
		// Shared count label and panel, so this screen can show the friend total.
		info.friendNumerator = FRIEND_NUMERATOR;
		info.friendDenominator = FRIEND_DENOMINATOR;
		info.friendNumPanel = FRIEND_NUMBER_PANEL_OBJ;
		// Same popup instance as the request screen, which is why InitFirstPopup must run first.
		info.popup = m_popup_com;
		
		// 初期化情報を取得.
		SetSettingInfoCallback(out info.callback);
		
		// 初期化処理.
		m_friend_list_com.InitFirst(info);

		return true;
	// Logs a warning and returns false, so InitFirst skips the remaining screens.
	ERROR:
		aeDebug.Warning("FriendList最初の初期化失敗");
		return false;
	}

	//-----------------------------------------
	// 申請一覧の最初の初期化.
	//-----------------------------------------
	private bool InitFirstFriendApprove()
	{
		// インスタンスの取得.
		m_friend_approve_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/FriendMenu/FriendApproveMenu");
		// Same steps as the list screen, except that failure is not logged.
		if(m_friend_approve_obj == null) goto ERROR;

		m_friend_approve_obj.SetActive(true);

		// 取得.
		m_friend_approve_com = m_friend_approve_obj.GetComponent<AppMenuFriendApproveMenuComponent>();
		if(m_friend_approve_com == null) goto ERROR;

		// 表示をデフォルト.
		m_friend_approve_com.SetDefault();
		
		// パネルに子供として追加.
		m_friend_approve_com.transform.parent = TAB_MENU_PANEL_OBJ.transform;
		m_friend_approve_com.transform.localPosition = UnityEngine.Vector3.zero;
		m_friend_approve_com.transform.localScale = UnityEngine.Vector3.one;
		
		// 初期化情報の作成.
		AppMenuFriendApproveMenuComponent.sSettingInfo info = new AppMenuFriendApproveMenuComponent.sSettingInfo();
		
		// クラス情報.
		info.friendHttpApi = m_friend_http_api;
		info.friendNumerator = FRIEND_NUMERATOR;
		info.friendDenominator = FRIEND_DENOMINATOR;
		info.friendNumPanel = FRIEND_NUMBER_PANEL_OBJ;
		// The request screen shares the popup with the list screen.
		info.popup = m_popup_com;
		
		// 初期化情報を取得.
		SetSettingInfoCallback(out info.callback);
		
		// 初期化処理.
		m_friend_approve_com.InitFirst(info);
		
		return true;

		// Returns false without a warning.
		ERROR:;

		return false;
	}

	//-----------------------------------------
	// 友人検索の最初の初期化.
	//-----------------------------------------
	private bool InitFirstFriendSearch()
	{
		// インスタンスの取得.
		m_friend_search_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/FriendMenu/FriendSearchMenu");
		if(m_friend_search_obj == null) goto ERROR;
		
		m_friend_search_obj.SetActive(true);

		// 取得.
		m_friend_search_com = m_friend_search_obj.GetComponent<AppMenuFriendSearchMenuComponent>();
		if(m_friend_search_com == null) goto ERROR;
		
		// 表示をデフォルト.
		m_friend_search_com.SetDefault();
		
		// パネルに子供として追加.
		m_friend_search_com.transform.parent = TAB_MENU_PANEL_OBJ.transform;
		m_friend_search_com.transform.localPosition = UnityEngine.Vector3.zero;
		m_friend_search_com.transform.localScale = UnityEngine.Vector3.one;
		
		// 初期化情報の作成.
		AppMenuFriendSearchMenuComponent.sSettingInfo info = new AppMenuFriendSearchMenuComponent.sSettingInfo();
		
		// クラス情報.
		info.friendHttpApi = m_friend_http_api;
		info.friendNumerator = FRIEND_NUMERATOR;
		info.friendDenominator = FRIEND_DENOMINATOR;
		// The search screen's settings get no popup, unlike the list and request screens.
		info.friendNumPanel = FRIEND_NUMBER_PANEL_OBJ;
		
		// 初期化情報を取得.
		SetSettingInfoCallback(out info.callback);
		
		// 初期化処理.
		m_friend_search_com.InitFirst(info);
		
		return true;
	// Returns false without a warning.
	ERROR:;
		return false;
	}

	//-----------------------------------------
	// キャラクター詳細の最初の初期化.
	//-----------------------------------------
	private bool InitFirstCharacterDetail()
	{
		// インスタンスの取得.
		m_character_detail_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
		// Taken from the shared cache like the tab screens, but it is not placed under
		// TAB_MENU_PANEL_OBJ.
		if(m_character_detail_obj == null) goto ERROR;

		m_character_detail_obj.SetActive(true);

		// 取得.
		m_character_detail_com = m_character_detail_obj.GetComponent<AppMenuCharacterDetailComponent>();
		if(m_character_detail_com == null) goto ERROR;
		
		// 表示をデフォルト.
		m_character_detail_com.SetDefault();
		
		// 親はいないので、そのままの位置.
		m_character_detail_com.transform.localPosition = UnityEngine.Vector3.zero;
		m_character_detail_com.transform.localScale = UnityEngine.Vector3.one;
		
		// 初期化情報の作成.
		AppMenuCharacterDetailComponent.sSettingInfo info = new AppMenuCharacterDetailComponent.sSettingInfo();
		
		// コールバック情報.
		info.standbyPrg = OnStandbyMenu;
		info.initializedPrg = OnInitializedMenu;
		info.backEndPrg = OnSelBackEndMenu;
		info.endPrg = OnSelEndMenu;

		// 初期化処理.
		m_character_detail_com.InitFirst(info);
		
		// Returns false without a warning.
		return true;
	ERROR:;
		return false;
	}

	//-----------------------------------------
	// ポップアップコンポーネントの最初の初期化.
	//-----------------------------------------
	private bool InitFirstPopup()
	{
		// 生成.
		m_popup_obj = aeResource.Load<UnityEngine.GameObject>("Prefabs/Menu/FriendMenu/FriendWindow", true);
		
		// チェック.
		if(m_popup_obj == null) goto ERROR;
		
		// コンポーネントの取得.
		m_popup_com = m_popup_obj.GetComponent<AppMenuFriendPopupComponent>();
		// The loaded object must carry AppMenuFriendPopupComponent, or InitFirst stops here before
		// any screen is built.
		if(m_popup_com == null) goto ERROR;

		// 非表示にする.
		m_popup_com.OnHide();

		// グローバルメニューに登録.
		GlobalMenu.AppGlobalMenu.Instance().AttachPopupPanel(m_popup_obj);

		// Success is reported only after the popup is hidden and attached to the global menu's
		// popup panel.
		return true;

	ERROR:;
		return false;
	}
	
	//-----------------------------------------
	// 初期化.
	//-----------------------------------------
	// data     : 引き渡したい初期化情報.
	// callback : コールバック情報.
	public override void Initialize(System.Object data=null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback=null)
	{
		// コールバックの取得.
		if(callback != null && m_setting_info.callback == null) m_setting_info.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		// Handlers are copied into the stored holder, which is created if needed; a null callback
		// keeps whatever InitFirst stored.
		if(callback != null) m_setting_info.callback.Set(callback);

		// 非表示.
		AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.Infomation);

		// BG状態の切り替え.
		AppBGComponent.ChangeActiveBg();

		// Building the tabs needs the screen objects from InitFirst; on failure only a warning is
		// logged.
		if(!InitTabMenu()) goto ERROR;
		return;

	ERROR:;
		aeDebug.Warning("初期化失敗");
	}

	//-----------------------------------------
	// タブメニュー初期化.
	//-----------------------------------------
	// 初期化.
	private bool InitTabMenu()
	{
		// 初期化情報の作成.
		AppMenuTabComponent.sSettingInfo info = new AppMenuTabComponent.sSettingInfo();

		// タブのプライオリティ.
		info.tabGpPri = (int)AppBtnEventGpPri.ePri.FriendMenu;
		// Button group FriendMenu is the group that DeleteButtonEvent later removes.
		info.tabBtnPriTop = 0;

		// TabMax gives 3 slots indexed by eTabID: 0 list, 1 requests, 2 search. These are the
		// indices OnChangeTab later receives.
		info.panelList = new AppMenuTabComponent.sPanelInfo[(int)eTabID.TabMax];	// パネル数を取得.
		info.panelList[(int)eTabID.FriendList]   .obj = m_friend_list_obj;			// フレンドリスト.
		info.panelList[(int)eTabID.FriendList]   .com = m_friend_list_com;			// フレンドリスト.

		info.panelList[(int)eTabID.FriendApprove].obj = m_friend_approve_obj;		// 申請一覧.
		info.panelList[(int)eTabID.FriendApprove].com = m_friend_approve_com;		// 申請一覧.

		info.panelList[(int)eTabID.FriendSearch] .obj = m_friend_search_obj;		// 友人検索.
		info.panelList[(int)eTabID.FriendSearch] .com = m_friend_search_com;		// 友人検索.

		info.onSelect = OnSelectTab;
		info.onChange = OnChangeTab;
		info.onError  = OnErrorTab;

		// The menu opens on the list tab.
		info.firstSelTabIndex = (int)eTabID.FriendList;

		// TransCharacterDetail turns CAMERA and TAB_PANEL_OBJ off, so a new Initialize turns them
		// back on before the tab component is set up.
		CAMERA.enabled = true;
		TAB_PANEL_OBJ.SetActive(true);
		TAB_COM.SetActive(true);

		// A false result from the tab component makes Initialize log its warning.
		if(!TAB_COM.Initialize(info)) goto ERROR;

		return true;

	ERROR:;
		return false;
	}

	//-----------------------------------------
	// ボタンイベントの削除.
	//-----------------------------------------
	void DeleteButtonEvent()
	{
		// ボタン管理クラスが存在している.
		if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.FriendMenu))
		{
			// 削除を行う.
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.FriendMenu);
		}
	}

	//-----------------------------------------
	// フレンドリストに遷移する.
	//-----------------------------------------
	private void TransFriendList()
	{
		// チェック.
		if(m_friend_list_com == null) goto ERROR;

		// Only asks the screen to initialize with no data; m_rno0 changes later, when the screen
		// reports itself to OnInitializedMenu.
		m_friend_list_com.Initialize();

		return;

		// A missing component makes this call do nothing.
		ERROR:;
	}

	//-----------------------------------------
	// 申請一覧.
	//-----------------------------------------
	private void TransApproveList()
	{
		// チェック.
		if(m_friend_approve_com == null) goto ERROR;
		
		// Same pattern as TransFriendList, for the request screen.
		m_friend_approve_com.Initialize();
		
		return;
		
		ERROR:;
	}

	//-----------------------------------------
	// 友人検索に遷移する.
	//-----------------------------------------
	private void TransFriendSearch()
	{
		// チェック.
		if(m_friend_search_com == null) goto ERROR;
		
		// Same pattern as TransFriendList, for the search screen.
		m_friend_search_com.Initialize();
		
		return;
		
		ERROR:;
	}

	//-----------------------------------------
	// キャラクター詳細に遷移する.
	//-----------------------------------------
	private void TransCharacterDetail(AppStateInfo.stUnitInfo unit)
	{
		// チェック.
		if(m_character_detail_com == null) goto ERROR;

		// 非表示への遷移.
		TAB_PANEL_OBJ.SetActive(false);
		// The tab panel and this camera stay off while the detail screen is shown, and the
		// CharacterDetail branch of OnSelBackEndMenu turns them back on.
		CAMERA.enabled = false;

		// ゲームオブフジェクト有効化.
		m_character_detail_com.GetRootObject().SetActive(true);
		
		// 詳細情報の作成.
		AppMenuCharacterDetailComponent.sDetailInfo detail_info = new AppMenuCharacterDetailComponent.sDetailInfo();

		// 今回遷移で必要な情報.
		detail_info.unitDetailInfo.unitInfo = unit;

		// 現状はここで一回能力の更新.
		detail_info.unitDetailInfo.abilityList = null;
		
		// モードを設定.
		detail_info.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
		
		// メニュー情報の取得.
		AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo setting_callback;
		// A fresh handler set, onEvent included, routes the detail screen's notifications back to
		// this class.
		SetSettingInfoCallback(out setting_callback);
		
		// 詳細画面の更新.
		m_character_detail_com.Initialize(detail_info, setting_callback);
		
		// The status is not changed here; OnInitializedMenu switches it to CharacterDetail once
		// the detail screen reports.
		return;
		
	ERROR:;
	}

	//-----------------------------------------
	// 表示をデフォルトに設定する.
	//-----------------------------------------
	public void SetDefault()
	{
		// Only hides the tab component; the screens keep their state until Release.
		if(TAB_COM != null) TAB_COM.SetActive(false);
	}

	//-----------------------------------------
	// コールバック情報取得.
	//-----------------------------------------
	private void SetSettingInfoCallback(out AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback)
	{
		// コールバック情報.
		callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		// Each call makes a new holder, so every screen gets its own instance, all pointing at the
		// same five handlers here.
		callback.onStandby      = OnStandbyMenu;
		callback.onInitialized  = OnInitializedMenu;
		callback.onSelBackEnd   = OnSelBackEndMenu;
		callback.onSelEnd       = OnSelEndMenu;
		callback.onEvent        = OnMenuComEvent;
	}

	//-----------------------------------------
	// 待機完了.
	//-----------------------------------------
	void OnStandbyMenu(System.Object obj)
	{
		// The reporting screen passes itself as obj; it is matched with Equals against the four
		// screens and its eMenuID bit is set.
		if(obj == null) return;

		// 他のメニューの待機完了通知か.
		if(m_friend_list_com.Equals(obj))
		{
			// フレンドリスト.
			m_is_first_init |= 0x0001 << (int)AppMenuFriendControlComponent.eMenuID.FriendList;
		}
		// 他のメニューの待機完了通知か.
		else if(m_friend_approve_com.Equals(obj))
		{
			// 申請一覧.
			m_is_first_init |= 0x0001 << (int)AppMenuFriendControlComponent.eMenuID.FriendApprove;
		}
		// 他のメニューの待機完了通知か.
		else if(m_friend_search_com.Equals(obj))
		{
			// 友人検索.
			m_is_first_init |= 0x0001 << (int)AppMenuFriendControlComponent.eMenuID.FriendSearch;
		}
		else if(m_character_detail_com.Equals(obj))
		{
			// キャラクター詳細.
			m_is_first_init |= 0x0001 << (int)AppMenuFriendControlComponent.eMenuID.CharacterDetail;
		}

		// All bits 0 to 3 must be set, that is mask 0xF. Example: after the list (0x1) and search
		// (0x4) screens report, the mask is 0x5, bit 1 is clear, and the method returns.
		for(int cnt = 0; cnt < (int)eMenuID.MaxMenu; cnt ++)
		{
			// ビットが立っていない.
			if((m_is_first_init & (0x0001 << cnt)) == 0)
			{
				// At least one screen has not reported yet, so the status stays unchanged.
				return;
			}
		}
		
		// 各種ステータス変化.
		SetRno((int)eStatusID.Standby);
		// Only after all four screens are ready does this menu enter Standby.
		SetMenuStatusID(eMenuStatusID.Standby);

		// コールバックが設定されているなら、コールバック通知.
		if(m_setting_info.callback != null && AppUIHelper.IsActiveDelegate(m_setting_info.callback.onStandby))
		{
			// Tells this menu's own parent that it is ready, passing itself.
			m_setting_info.callback.onStandby(this);
		}
	}

	//-----------------------------------------
	// 初期化完了.
	//-----------------------------------------
	void OnInitializedMenu(System.Object obj)
	{
		// 初期化状態でなかったら.
		if(GetMenuStatusID() != eMenuStatusID.Active)
		{
			// ステータスを更新.
			m_isInitialized = true;
			// The first report from any screen marks the whole menu active and initialized; later
			// reports skip this step.
			SetMenuStatusID(eMenuStatusID.Active);
		}

		// 他のメニューの待機完了通知か.
		if(m_friend_list_com.Equals(obj))
		{
			// フレンドリスト.
			SetRno((int)AppMenuFriendControlComponent.eStatusID.FriendList);
		}
		// 他のメニューの待機完了通知か.
		else if(m_friend_approve_com.Equals(obj))
		{
			// 申請一覧.
			SetRno((int)AppMenuFriendControlComponent.eStatusID.FriendApproval);
		}
		// 他のメニューの待機完了通知か.
		else if(m_friend_search_com.Equals(obj))
		{
			// 友人検索.
			SetRno((int)AppMenuFriendControlComponent.eStatusID.FriendSearch);
		}
		else if(m_character_detail_com.Equals(obj))
		{
			// キャラクター詳細.
			if(m_rno0 != (int)eStatusID.CharacterDetail)
			{
				// The current status goes in as the second argument, and OnSelBackEndMenu later
				// reads m_rno1 to pick the tab to restore. The guard stops a repeated detail
				// report from passing CharacterDetail itself as that value.
				SetRno((int)AppMenuFriendControlComponent.eStatusID.CharacterDetail, m_rno0);
			}
		}

		// 初期化完了コールバック呼び出し.
		if(m_setting_info.callback != null && m_setting_info.callback.onInitialized != null) m_setting_info.callback.onInitialized(this);
	}

	//-----------------------------------------
	// 戻るボタン後処理.
	//-----------------------------------------
	void OnSelBackEndMenu(System.Object obj)
	{
		// リクエスト情報の作成.
		AppRequestInfoFactory.stRequestDetail req_info = new AppRequestInfoFactory.stRequestDetail();

		// メニューIDの取得.
		eStatusID menu_id = (eStatusID)m_rno0;

		// Acts on the status in m_rno0; Invalid, Standby and MenuEnd fall through with no action.
		switch(menu_id)
		{
			// Backing out of the home state ends the whole menu through the parent's onSelEnd.
			case eStatusID.Home:
			{
				if(m_setting_info.callback != null && AppUIHelper.IsActiveDelegate(m_setting_info.callback.onSelEnd))
				{
					m_setting_info.callback.onSelEnd(this);
				}
				break;
			}
			// Backing out of any tab also ends the whole menu, not just the tab.
			case eStatusID.FriendList:
			case eStatusID.FriendApproval:
			case eStatusID.FriendSearch:
			{
				if(m_setting_info.callback != null && AppUIHelper.IsActiveDelegate(m_setting_info.callback.onSelEnd))
				{
					m_setting_info.callback.onSelEnd(this);
				}
				break;
			}
			// キャラクター詳細.
			case eStatusID.CharacterDetail:
			{
				// カメラの有効化.
				CAMERA.enabled = true;

				// パネルへの遷移.
				TAB_PANEL_OBJ.SetActive(true);

				// キャラクター以前の状態に戻す.
				switch((eStatusID)m_rno1)
				{
				// フレンドリスト.
				case eStatusID.FriendList:
				{
					// Restores the tab status saved when the detail screen opened, then tells that
					// screen it is returning from character detail.
					SetRno(m_rno1);
					req_info.req_id = (int)AppMenuFriendListMenuComponent.eEventID.ReversCharacterDetail;

					m_friend_list_com.OnEvent(req_info);

					break;
				}
				// 申請一覧.
				case eStatusID.FriendApproval:
				{
					SetRno(m_rno1);
					req_info.req_id = (int)AppMenuFriendApproveMenuComponent.eEventID.ReversCharacterDetail;
					
					m_friend_approve_com.OnEvent(req_info);

					break;
				}
				// 友人検索.
				case eStatusID.FriendSearch:
				{
					SetRno(m_rno1);
					req_info.req_id = (int)AppMenuFriendSearchMenuComponent.eEventID.ReversCharacterDetail;
					
					m_friend_search_com.OnEvent(req_info);

					break;
				}
				// Any other saved status leaves the camera and panel on, but m_rno0 stays
				// CharacterDetail.
				default:
				{
					break;
				}
				}

				break;
			}
		}
	}
	
	//-----------------------------------------
	// 終了選択後処理.
	//-----------------------------------------
	void OnSelEndMenu(System.Object obj)
	{
	}

	//-----------------------------------------
	// 各コンポーネントからのイベント通知受け取り
	//-----------------------------------------
	private void OnMenuComEvent(System.Object obj)
	{
		// obj must be a boxed stRequestDetail, or the cast below throws.
		if(obj == null) return;
		
		AppRequestInfoFactory.stRequestDetail req_info = (AppRequestInfoFactory.stRequestDetail)obj;

		switch((eEventID)req_info.req_id)
		{
			// フレンドリストに遷移する.
			case eEventID.TransFriendList:
			{
				// Tab moves requested this way are only accepted from the home state and ignored
				// in any other status.
				if(m_rno0 != (int)eStatusID.Home) break;

				TransFriendList();

				break;
			}
			// 申請一覧に遷移する.
			case eEventID.TransApproveList:
			{
				if(m_rno0 != (int)eStatusID.Home) break;

				TransApproveList();

				break;
			}
			// 友人検索に遷移する.
			case eEventID.TransFriendSearch:
			{
				if(m_rno0 != (int)eStatusID.Home) break;

				TransFriendSearch();

				break;
			}
			// キャラクター詳細に遷移する.
			case eEventID.TransCharacterDetail:
			{
				// Accepted from any status; data must be a boxed stUnitInfo.
				TransCharacterDetail((AppStateInfo.stUnitInfo)req_info.data);

				break;
			}
		}
	}

	//-----------------------------------------
	// タブ選択完了.
	//-----------------------------------------
	void OnSelectTab(Int32 index)
	{

	}

	//-----------------------------------------
	// タブが変更された.
	//-----------------------------------------
	void OnChangeTab(Int32 index)
	{
		// 1つ前に選択していたメニュー.
		Int32 bef_index = TAB_COM.GetBeforeSelectedIndex();

		// 1つ前の選択ID(非表示にする).
		AppRequestInfoFactory.stRequestDetail req_info = new AppRequestInfoFactory.stRequestDetail();

		// The screen of the previous tab is told to hide before the new one is initialized.
		// Example: moving from tab 0 to tab 2 sends TabChangeHide to the list screen, then calls
		// TransFriendSearch. An index outside 0 to 2 sends no hide.
		switch((AppMenuFriendControlComponent.eTabID)bef_index)
		{
			// フレンドリスト.
			case AppMenuFriendControlComponent.eTabID.FriendList:
			{
				// A null previous screen jumps to ERROR, so the new tab is not initialized either.
				if(m_friend_list_com == null) goto ERROR;

				req_info.req_id = (int)AppMenuFriendListMenuComponent.eEventID.TabChangeHide;

				m_friend_list_com.OnEvent(req_info);

				break;
				}

			// 申請一覧.
			case AppMenuFriendControlComponent.eTabID.FriendApprove:
			{
				if(m_friend_approve_com == null) goto ERROR;
				
				req_info.req_id = (int)AppMenuFriendApproveMenuComponent.eEventID.TabChangeHide;
				
				m_friend_approve_com.OnEvent(req_info);
				
				break;
				}
				
			// 友人検索.
			case AppMenuFriendControlComponent.eTabID.FriendSearch:
			{
				if(m_friend_search_com == null) goto ERROR;
				
				req_info.req_id = (int)AppMenuFriendSearchMenuComponent.eEventID.TabChangeHide;
				
				m_friend_search_com.OnEvent(req_info);
				
				break;
			}
		}

		// 現在選択中のメニュー.
		switch((AppMenuFriendControlComponent.eTabID)index)
		{
			// フレンドリスト.
			case AppMenuFriendControlComponent.eTabID.FriendList:
			{
				// Status changes only when the chosen screen reports back to OnInitializedMenu.
				TransFriendList();
				break;
			}
			// 申請一覧.
			case AppMenuFriendControlComponent.eTabID.FriendApprove:
			{
				TransApproveList();
				break;
			}
			// 友人検索.
			case AppMenuFriendControlComponent.eTabID.FriendSearch:
			{
				TransFriendSearch();
				break;
			}
		}

		return;
		
	// Reached only when the previous tab's component is missing.
	ERROR:;

	}

	//-----------------------------------------
	// タブの選択に失敗した.
	//-----------------------------------------
	void OnErrorTab(Int32 index)
	{

	}
	
	//-----------------------------------------
	// 戻るボタンを受け取るメソッド.
	//-----------------------------------------
	private void OnSelBackButton()
	{
		// The back button goes to whichever screen matches m_rno0; in CharacterDetail or any other
		// state nothing happens here.
		switch((eStatusID)m_rno0)
		{
			// ホーム.
			case eStatusID.Home:
			{
				// The home screen may be unassigned, so it is checked like the other screens.
				if(FRIEND_HOME_COM != null) FRIEND_HOME_COM.OnBackMenu();
				break;
			}

			// フレンドリスト.
			case eStatusID.FriendList:
			{
				if(m_friend_list_com != null) m_friend_list_com.OnBackMenu();
				break;
			}

			// 申請一覧.
			case eStatusID.FriendApproval:
			{
				if(m_friend_approve_com != null) m_friend_approve_com.OnBackMenu();
				break;
			}

			// 友人検索.
			case eStatusID.FriendSearch:
			{
				if(m_friend_search_com != null) m_friend_search_com.OnBackMenu();
				break;
			}
		}
	}
}
