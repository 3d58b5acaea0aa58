/*
 * Drives a menu that shows owned pieces in two lists, one per tab, each held by a child list
 * component loaded from the shared cache. InitFirst creates both children and waits for a standby
 * callback from each child and from itself, tracked as bits in a flag, before reporting standby
 * upward. Initialize then either requests the piece list from the server or builds the lists at
 * once from user data held locally. Pieces are split by type, sorted by the saved sort type and
 * handed to the children. A second bit flag waits for both children to finish before the menu
 * becomes Active and sets up the tabs, while queued requests, button callbacks and OnEvent move
 * the state between Action, Hide and the detail transition.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// コンポーネント本体.
/// </summary>
public class AppMenuPvpPieceListComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuPvpPieceListComponent";

	/// <summary>
	/// リクエストID.
	/// </summary>
	public enum eRequestID : int
	{
		/// <summary>
		/// ReversMenu re-shows the panel only when the menu is already Active. UpdatePieceList
		/// forces a fresh fetch from the server.
		/// </summary>
		ReversMenu = 0,	// 有効化.
		UpdatePieceList,// リスト更新.
	}

	/// <summary>
	/// イベントコールバックID
	/// </summary>
	public enum eEventCallbackID : int
	{
		/// <summary>
		/// Values reach OnEvent boxed as an int. Revers acts only when returning from the detail
		/// screen. ReleaseList clears both lists and marks them for refetch. UpdatePieceList queues
		/// an UpdatePieceList request to this component itself.
		/// </summary>
		Revers = 0,			// 有効化.
		ReleaseList,		// リストの初期化.
		UpdatePieceList,	// リスト更新.
	}

	/// <summary>
	/// ステータス.
	/// </summary>
	public enum eStatus : int
	{
		/// <summary>
		/// The status is stored through SetRno and read back from m_rno0. The back and item
		/// handlers react only while it is Action.
		/// </summary>
		Invalid = 0,

		WaitStandby,			// スタンバイ待ち.
		Standby,				// スタンバイ完了.

		/// <summary>
		/// Held while the fetch is in flight. The success callback treats every state other than
		/// WaitStandby as the cue to build the lists.
		/// </summary>
		WaitReqPieceList,		// パーツリスト要求待ち.
		Action,
		/// <summary>
		/// Set together with Hide when moving to the detail screen, so a later Revers event can
		/// tell that it should restore the panel.
		/// </summary>
		TransAbilityDetail,		// 召喚石詳細へ.
		Hide,					// 非表示.

		EndMenu,
	}

	/// <summary>
	/// メニューID.
	/// </summary>
	private enum eMenuID : int
	{
		/// <summary>
		/// Each value is a bit position in m_standbyFlag and m_initFlag: StoryList is 1, EventList
		/// is 2 and ThisMenu is 4. Full standby is therefore 7, and full initialization, which
		/// counts only the two lists, is 3.
		/// </summary>
		StoryList = 0,
		EventList,

		ThisMenu,
	}

	/// <summary>
	/// The tab group's index is cast straight to this enum, so StoryTab is index 0 and EventTab is
	/// index 1.
	/// </summary>
	private enum eTabID : int
	{
		/// <summary>ストーリータブ.</summary>
		StoryTab = 0,

		/// <summary>イベントタブ.</summary>
		EventTab,
	}

	/// <summary>
	/// ID registered for the sort button in the PvpPieceList group. OnSelButtonEvent identifies the
	/// button by its object, not by this ID.
	/// </summary>
	private enum eButtonID : int
	{
		SortBtn = 0,
	}

	/// <summary>
	/// 設定情報.
	/// </summary>
	public struct sSettingInfo
	{
		// ゲームモード.
		public AppMenuPvpHomeComponent.eModeID mode;

		// リスト更新.
		public bool isPieceListUpdate;

		// コールバック情報.
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;

		/// <summary>
		/// 設定処理.
		/// </summary>
		public void Set(AppMenuPvpPieceListComponent.sSettingInfo info)
		{
			// callback is a class reference, so it is allocated here on the first Set and reused
			// afterwards. The incoming callbacks go through this instance's Set instead of
			// replacing its reference with info's.
			if(callback == null) callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			callback.Set(info.callback);

			mode = info.mode;
			isPieceListUpdate = info.isPieceListUpdate;
		}
	}

	//--------------------------------------------------------
	// シリアライズ設定項目.

	// メニュー.
	[SerializeField]
	private GameObject		m_menuPanel;

	// ソートパネル.
	[SerializeField]
	private GameObject		m_sortPanelObj;

	// タブ画像リスト.
	[SerializeField]
	private AppMenuPieceTabGroup	m_tabCom;

	// ストーリーリストオブジェクト.
	[SerializeField]
	private GameObject				m_storyListRoot;

	// イベントリストオブジェクト.
	[SerializeField]
	private GameObject				m_eventListRoot;

	// ソートボタン.
	[SerializeField]
	private GameObject				m_sortBtnObj;

	//--------------------------------------------------------

	// 設定.
	private sSettingInfo m_settingInfo;

	//--- ストーリーリスト ---.

	// ストーリーリストオブジェクト.
	private GameObject					m_storyListObj;

	// ストーリーリストコンポーネント.
	private AppMenuPieceListComponent	m_storyListCom;

	//--- イベントリスト ---.

	// イベントリストオブジェクト.
	private GameObject					m_eventListObj;

	// イベントリストコンポーネント.
	private AppMenuPieceListComponent	m_eventListCom;

	// スタンバイフラグ.
	private int							m_standbyFlag;

	// 初期化フラグ.
	private int							m_initFlag;

	// パーツリスト要求処理.
	private AppMenuReqPieceListFlow m_reqPieceList;

	/// <summary>パーツリスト要求フラグ.</summary>
	private bool	m_isUpdatePiece;

	/// <summary>召喚石詳細パラメータ.</summary>
	private AppMenuAbilityDetailComponent.sAbilityInfo m_selAbilityInfo;

	// ソートの種類.
	private int				m_sortType;

	// ソートメニュー設定.
	private AppSortMenu.sSettingInfo	m_sortMenuSettingInfo;

	/// <summary>
	/// Order of the sort menu entries. The same integer m_sortType serves as the selected index
	/// here and is cast to AppPieceSort.ePieceSort in InitializeList.
	/// </summary>
	private AppSortMenu.eType[] sortTypeList = new AppSortMenu.eType[]{
		AppSortMenu.eType.Rarity,
		AppSortMenu.eType.Obtain,
	};

	//----------------------------------------------
	
	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// リリース.
	/// </summary>
	public void Release()
	{
		// 初期化情報をクリア.
		m_isInitialized = false;
		// 状態を設定.
		SetRno((int)eStatus.Invalid);
		// メニュー状態を設定.
		SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);

		// ボタンイベント破棄.
		DeleteButtonEvent();

		// 召喚石詳細パラメータの初期化.
		m_selAbilityInfo.Clear();

		// ストーリーリスト破棄.
		if(m_storyListCom != null){
			// Each child list is released before its object is detached and handed back to the
			// shared cache.
			m_storyListCom.Release();
			m_storyListCom = null;
		}
		if(m_storyListObj != null){
			// Detaching from the list root first means the object is no longer under this menu's
			// hierarchy when it goes back to the cache.
			m_storyListObj.transform.parent = null;
			AppShareCacheObject.Instance().DeleteObject(m_storyListObj);
			m_storyListObj = null;
		}
		// イベントリスト破棄.
		if(m_eventListCom != null){
			m_eventListCom.Release();
			m_eventListCom = null;
		}
		if(m_eventListObj != null){
			m_eventListObj.transform.parent = null;
			AppShareCacheObject.Instance().DeleteObject(m_eventListObj);
			m_eventListObj = null;
		}
		if(m_tabCom != null){
			m_tabCom.ClearSetting();
		}

		// Releases the sort helper whose Instance is used by InitializeList and
		// OnEndReqPieceListSuccess.
		AppPieceSort.Release();
	}
	
	/// <summary>
	/// スタート.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		// リクエストのチェック処理.
		UpdateRequest();
	}
	
	//----------------------------------------------
	
	/// <summary>
	/// リクエスト監視.
	/// </summary>
	private void UpdateRequest()
	{
		// One info struct is reused by ref. The loop drains every pending request addressed to
		// REQUEST_NAME, so several queued requests are handled in a single Update. Unknown req_id
		// values fall through the switch and are dropped.
		AppRequestInfoFactory.stRequestInfo reqInfo = new AppRequestInfoFactory.stRequestInfo();

		// 全てのリクエストを取得.
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref reqInfo)){
			switch((eRequestID)reqInfo.detail.req_id){
			case eRequestID.ReversMenu:
				RequestReversMenu();
				break;

			case eRequestID.UpdatePieceList:
				RequestUpdatePieceList();
				break;
			}
		}
	}

	//----------------------------------------------

	/// <summary>
	/// 最初に１回だけの処理.
	/// </summary>
	public override void InitFirst(System.Object data = null)
	{
		// InitFirst proceeds only while the menu status is Invalid, so a repeated call after
		// standby ends in the warning. data must be an sSettingInfo; a null value also ends in the
		// warning.
		if(GetMenuStatusID() != AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid) goto ERROR_TAG;

		if(data == null) goto ERROR_TAG;

		// 設定を保存.
		m_settingInfo.Set((sSettingInfo)data);
		// スタンバイフラグをクリア.
		m_standbyFlag = 0;
		// 初期化フラグをクリア.
		m_initFlag = 0;

		// ボタンイベントの初期化.
		InitButtonEvent();

		// The request flow is created once and kept across Release, so later Initialize calls
		// reuse it.
		if(m_reqPieceList == null)	m_reqPieceList = new AppMenuReqPieceListFlow();

		// 状態を初期化待ち.
		SetRno((int)eStatus.WaitStandby);

		// ストーリーリスト作成.
		if(InitFirstStoryList() == false) goto ERROR_TAG;

		// イベントリスト作成.
		if(InitFirstEventList() == false) goto ERROR_TAG;

		// パーツリスト要求フラグを設定.
		m_isUpdatePiece = true;

		// スタンバイ完了.
		OnStandbyMenu(this);
		// At this point both children have been started and this component has set its own standby
		// bit. m_isUpdatePiece stays true, so the first Initialize fetches the list from the
		// server.
		return;

		//------------------------.
		ERROR_TAG:

		aeDebug.Warning("最初の初期化失敗");
	}

	/// <summary>
	/// ボタンイベントの生成.
	/// </summary>
	private void InitButtonEvent()
	{
		// ソートボタンイベント.
		if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PvpPieceList) == true){
			// An existing group is deleted before CreateGroup, so each InitFirst starts from a
			// freshly created group.
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PvpPieceList);
		}
		AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PvpPieceList, new AppButtonEvent.OnSelect(OnSelButtonEvent));

		if(m_sortBtnObj != null)		AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.PvpPieceList, (int)eButtonID.SortBtn, m_sortBtnObj);

		// ストーリーボタンイベント.
		if(AppButtonEventManager.Instance().IsRegistGroupPri(152) == true){
			AppButtonEventManager.Instance().DeleteGroup(152);
		}
		// Groups 152 and 153 are the same priorities handed to the story and event lists as
		// btnGpPrio. Item presses from each list therefore arrive in the matching handlers here: a
		// tap selects and a long press opens detail.
		AppButtonEventManager.Instance().CreateGroup(152, new AppButtonEvent.OnSelect(OnSelStoryPieceItem), new AppButtonEvent.OnLongPress(OnSelLongStoryPieceItem));

		// イベントボタンイベント.
		if(AppButtonEventManager.Instance().IsRegistGroupPri(153) == true){
			AppButtonEventManager.Instance().DeleteGroup(153);
		}
		AppButtonEventManager.Instance().CreateGroup(153, new AppButtonEvent.OnSelect(OnSelEventPieceItem), new AppButtonEvent.OnLongPress(OnSelLongEventPieceItem));

		// Unlike Release, this call has no null check, so m_tabCom must be assigned before
		// InitFirst.
		m_tabCom.InitializeButtonEventGroup();
	}

	/// <summary>
	/// ボタンイベントの破棄.
	/// </summary>
	private void DeleteButtonEvent()
	{
		// Mirrors InitButtonEvent. Each group is deleted only when it is registered, so running
		// Release twice issues no second delete.
		if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PvpPieceList) == true){
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PvpPieceList);
		}

		if(AppButtonEventManager.Instance().IsRegistGroupPri(152) == true){
			AppButtonEventManager.Instance().DeleteGroup(152);
		}
		if(AppButtonEventManager.Instance().IsRegistGroupPri(153) == true){
			AppButtonEventManager.Instance().DeleteGroup(153);
		}

		m_tabCom.DeleteButtonEventGroup();
	}

	private bool InitFirstStoryList()
	{
		// Loads the story list prefab through the shared cache. This menu keeps the object until
		// Release returns it with DeleteObject.
		m_storyListObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/PvpPieceList/PvpStoryPieceListRoot");
		if(m_storyListObj == null)goto ERROR_TAG;

		m_storyListCom = m_storyListObj.GetComponent<AppMenuPieceListComponent>();
		if(m_storyListCom == null) goto ERROR_TAG;

		m_storyListObj.SetActive(true);

		// 初期化処理.
		AppMenuPieceListComponent.sSettingInfo setInfo = new AppMenuPieceListComponent.sSettingInfo();
		setInfo.type = AppMenuPieceListComponent.eListTypeID.Pvp;
		setInfo.btnGpPrio = 152;	// ボタングループプライオリティ.
		setInfo.btnPrio = 0;		// ボタンプライオリティ.
		// Both callbacks point back to this component. The child reports standby and
		// initialization with itself as the argument, and OnStandbyMenu and OnInitializedMenu tell
		// the lists apart with Equals.
		setInfo.standbyPrg = OnStandbyMenu;	// スタンバイコールバック.
		setInfo.initializedPtg = OnInitializedMenu;		// 初期化完了コールバック.
		m_storyListCom.InitFirst(setInfo);
		return	true;

		// Returning false makes InitFirst stop before the event list is created, so this menu's
		// own standby bit is never set.
		ERROR_TAG:;
		aeDebug.Warning("ストーリーリスト最初の初期化失敗");
		return	false;
	}

	private bool InitFirstEventList()
	{
		// Same steps as InitFirstStoryList, applied to the event list with group priority 153.
		m_eventListObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/PvpPieceList/PvpEventPieceListRoot");
		if(m_eventListObj == null)goto ERROR_TAG;

		m_eventListCom = m_eventListObj.GetComponent<AppMenuPieceListComponent>();
		if(m_eventListCom == null) goto ERROR_TAG;

		m_eventListObj.SetActive(true);
		
		// 初期化処理.
		AppMenuPieceListComponent.sSettingInfo setInfo = new AppMenuPieceListComponent.sSettingInfo();
		setInfo.type = AppMenuPieceListComponent.eListTypeID.Pvp;
		setInfo.btnGpPrio = 153;	// ボタングループプライオリティ.
		setInfo.btnPrio = 0;		// ボタンプライオリティ.
		setInfo.standbyPrg = OnStandbyMenu;	// スタンバイコールバック.
		setInfo.initializedPtg = OnInitializedMenu;	// 初期化完了コールバック.
		m_eventListCom.InitFirst(setInfo);

		return	true;
		
		ERROR_TAG:;
		aeDebug.Warning("イベントリスト最初の初期化失敗");
		return	false;
	}
	
	/// <summary>
	/// 初期化.
	/// アクティブなどオン/オフ状態の検索はしないので子要素からは呼べない.
	/// </summary>
	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		// Without the panel nothing can be shown, so Initialize stops before touching the
		// settings.
		if(m_menuPanel == null) goto ERROR_TAG;

		// data and callback are optional. Passing null keeps the values stored by InitFirst.
		if(data != null){
			// 設定を保存.
			m_settingInfo.Set((sSettingInfo)data);
		}
		if(callback != null){
			m_settingInfo.callback.Set(callback);
		}

		// ヘルプ表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3106));

		// A true flag only requests a fetch. A false flag does not clear a request left pending by
		// InitFirst or ReleaseList.
		if(m_settingInfo.isPieceListUpdate == true){
			// パーツリスト要求.
			m_isUpdatePiece = true;
		}

		// ソートメニューの設定処理.
		if(InitSortMenu() == false) goto ERROR_TAG;

		// リスト更新処理.
		if(UpdatePieceList() == false) goto ERROR_TAG;
		return;

		//----------------------
		ERROR_TAG:
		
		aeDebug.Warning("初期化失敗");
	}

	/// <summary>
	/// ソートメニューの設定処理.
	/// </summary>
	private bool InitSortMenu()
	{
		// m_sortType is read from local data under the PvpPieceList key, so the choice saved by
		// OnSelSortButton is restored here.
		if(m_sortBtnObj == null) return	false;

		// ソートの種類を取得.
		m_sortType = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.PvpPieceList);

		// ソートボタンの初期化.
		AppMenuSortButton sortCom = m_sortBtnObj.GetComponent<AppMenuSortButton>();

		if(sortCom == null)		 return	false;
		
		// ソートメニューの設定.
		m_sortMenuSettingInfo.rootPos = Vector3.zero;
		m_sortMenuSettingInfo.typeList = sortTypeList;
		m_sortMenuSettingInfo.iconSize = sortCom.GetSize();
		m_sortMenuSettingInfo.selIndex = m_sortType;

		m_sortMenuSettingInfo.prg = OnSelSortButton;
		// ソートメニューの初期化処理.
		AppSortMenu.Instance().Initialize(m_sortMenuSettingInfo);

		// ソートボタンの初期化.
		sortCom.InitButton(m_sortType, AppSortMenu.Instance().GetSortBtnAtlasName(), AppSortMenu.Instance().GetBtnSpriteName(m_sortType));
		return	true;
	}

	/// <summary>
	/// リスト更新処理.
	/// </summary>
	private bool UpdatePieceList()
	{
		// There are two paths. With a pending request, the lists are reset and the server is asked
		// again, and the build happens in OnEndReqPieceListSuccess. Otherwise the data already
		// held is used.
		if(m_isUpdatePiece == true){
			// 要求を破棄.
			m_isUpdatePiece = false;

			// ローディングインフォ表示.
			GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);

			// Clearing the init bits before the reset makes OnInitializedMenu wait for both lists
			// to report again.
			m_initFlag = 0;
			m_storyListCom.ResetList();
			m_eventListCom.ResetList();

			// 待ち状態に遷移.
			SetRno((int)eStatus.WaitReqPieceList);

			// 手持ちパーツリスト要求処理.
			if(m_reqPieceList.Request(OnEndReqPieceListSuccess, OnEndReqPieceListError) == false){
				// If the request cannot start, false is returned with the state left at
				// WaitReqPieceList and the loading display still shown.
				return false;
			}	

		} else {
			// メニュー表示.
			m_menuPanel.SetActive(true);

			// リストが初期化済みでない.
			if( m_storyListCom.GetMenuStatusID() != eMenuStatusID.Active || 
			    m_eventListCom.GetMenuStatusID() != eMenuStatusID.Active ){

				// ローディングインフォ表示.
				GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);

				// If either list is not Active yet, both are built now from local user data. The
				// loading display is hidden later in OnInitializedMenu.
				m_initFlag = 0;
				InitializeList();

			} else {

				// When both lists are already Active, nothing is rebuilt. The sort panel and state
				// are restored and the caller is notified at once.
				m_sortPanelObj.SetActive(true);

				// アクティブ.
				SetRno((int)eStatus.Action);
				// 初期化済み.
				SetMenuStatusID(eMenuStatusID.Active);

				// 初期化終わったよコールバック.
				if(AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onInitialized) == true){
					m_settingInfo.callback.onInitialized(this);
				}
			}
		}
		return	true;
	}

	/// <summary>
	/// リストの初期化処理.
	/// </summary>
	private void InitializeList()
	{
		// Both roots are turned on for the build. OnInitializedMenu later calls OnChangeTab, which
		// hides the root of the tab that is not selected.
		m_storyListRoot.SetActive(true);
		m_eventListRoot.SetActive(true);

		// リストを分ける.
		List<AppPieceUserData> storyList = new List<AppPieceUserData>();
		List<AppPieceUserData> eventList = new List<AppPieceUserData>();
		
		// 所持パーツ情報一覧を取得.
		foreach(AppPieceUserData userData in AppApplicationManager.GetUserDataInstance().GetPieceList()){
			AppPieceMasterData master = userData.GetMasterData();
			if(master == null){
				continue;
			}
			switch(master.GetPieceType()){
			case 1:	// ストーリーパーツ.
				storyList.Add(userData);
				break;
			case 2:	// イベントパーツ.
				eventList.Add(userData);
				break;
			default:
				break;
			}
		}

		// ソートを掛ける.
		storyList = AppPieceSort.Instance().Sort(storyList, (AppPieceSort.ePieceSort)m_sortType);
		eventList = AppPieceSort.Instance().Sort(eventList, (AppPieceSort.ePieceSort)m_sortType);

		// パーツ情報を設定.

		if(m_storyListCom.GetPieceList() == null){
			m_storyListCom.Initialize(storyList);
		} else {
			m_storyListCom.ResortList(storyList);
		}
		if(m_eventListCom.GetPieceList() == null){
			m_eventListCom.Initialize(eventList);
		} else {
			m_eventListCom.ResortList(eventList);
		}
	}

	//------------------------------------------------

	/// <summary>
	/// 有効化処理.
	/// </summary>
	private void RequestReversMenu()
	{
		// Only an Active menu is re-shown. Before initialization finishes, the request is ignored.
		if(GetMenuStatusID() != eMenuStatusID.Active){
			return;
		}

		if(m_menuPanel != null){
			m_menuPanel.SetActive(true);
		}

		// ヘルプ表示を更新.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3106));

		// 状態を変更.
		SetRno((int)eStatus.Action);
	}
	
	/// <summary>
	/// リスト更新処理.
	/// </summary>
	private void RequestUpdatePieceList()
	{
		// ヘルプ表示を更新.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3106));

		// パーツリスト要求.
		m_isUpdatePiece = true;
		// リスト更新処理.
		UpdatePieceList();
	}

	/// <summary>
	/// 非表示処理.
	/// </summary>
	private void Hide()
	{
		// Only the rno becomes Hide and the menu status is left unchanged. The back and item
		// handlers then ignore input until something sets Action again.
		if(m_menuPanel != null){
			// メニュー非表示.
			m_menuPanel.SetActive(false);
		}

		// 非表示状態に設定.
		SetRno((int)eStatus.Hide);
	}
	
	/// <summary>
	/// デフォルトサイズにする.
	/// </summary>
	public void SetDefault()
	{
		// Only turns the panels off; the state is not changed.
		if(m_menuPanel != null){
			m_menuPanel.SetActive(false);
		}
		if(m_sortPanelObj != null){
			m_sortPanelObj.SetActive(false);
		}
	}

	/// <summary>
	/// パーツリスト作成処理.
	/// </summary>
	private bool CreatePiecePartsList(AppMenuPieceItem.sSettingInfo info, ref AppMenuPvpBattlePieceSelComponent.sPieceInfo pieceInfo)
	{
		// Returns false when either list in info is null. The name lookup below reads element 0,
		// so pieceList must not be empty.
		if(info.pieceList == null || info.pieceAtlasList == null) return false;

		// Earlier entries are cleared before a new list is assigned.
		if(pieceInfo.pieceList != null) pieceInfo.Clear();
		pieceInfo.pieceList = new List<AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo>();

		// パーツ名を取得
		AppAbilityMasterData abilityMaster = AppDataUtil.QueryAbilityMasterData( info.pieceList[0].GetMasterData().GetRelItemId());
		if(abilityMaster == null){
			return false;
		}
		// The name is read once from the first piece's related ability, and every part gets that
		// same name. The master data is disposed right after reading it.
		string partsName = abilityMaster.QuerySkillMasterData().GetName();
		AppDataUtil.DisposeData(abilityMaster);

		// パーツリストを作成する.
		for(int count = 0; count < info.pieceList.Count; ++count){
			// パーツ情報を作成する.
			AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo pieceParts = new AppMenuPvpBattlePieceSelComponent.sPiecePartsInfo();
			// Each part takes its sequence number from its own master data and keeps its user
			// data, with asset info cleared. For example, three pieces give three entries that
			// share partsName but have their own seqNum.
			pieceParts.seqNum = info.pieceList[count].GetMasterData().GetRelItemSeq();
			pieceParts.data = info.pieceList[count];
			pieceParts.assetInfo.Clear();
			pieceParts.name = partsName;
			pieceInfo.pieceList.Add(pieceParts);
		}
		return true;
	}

	/// <summary>
	/// パーツ装着画面表示処理.
	/// </summary>
	private bool RequestTransBattlePieceSel(AppMenuPieceItem.sSettingInfo info)
	{
		AppMenuPvpBattlePieceSelComponent.sPieceInfo param = new AppMenuPvpBattlePieceSelComponent.sPieceInfo();

		// If the list cannot be built, the menu stays visible and no request is sent.
		if(CreatePiecePartsList(info, ref param) == false)	return	false;

		// 非表示状態に設定.
		Hide();

		// リクエスト追加.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvePieceSelComponent", (int)AppMenuPvpPieceSelComponent.eRequestID.TransBattlePieceSelMenu, param);

		return	true;
	}

	/// <summary>
	/// 詳細画面遷移処理.
	/// </summary>
	private bool RequestTransAbilityDetailMenu(AppMenuPieceItem icon)
	{
		// A null icon returns false with no state change.
		if(icon == null) return	false;

		// パラメータの初期化
		m_selAbilityInfo.Clear();

		// 情報を取得する
		AppMenuPieceItem.sSettingInfo pIconParam = icon.GetSettingInfo();
		
		// パラメータの設定
		AppAbilityUserData paramData = new AppAbilityUserData();
		// A new ability user data is built from the icon's ability id, filled from master data and
		// stored in m_selAbilityInfo.
		paramData.SetAbilityId(pIconParam.abilityId);
		paramData.ReflectFromMasterData();
		m_selAbilityInfo.abilityUserData	= paramData;
		m_selAbilityInfo.iconAtlas			= pIconParam.abilityAtlasObj;

		// 画面遷移
		AppMenuAbilityDetailComponent.sAbilityInfo cmpAbilityInfo = new AppMenuAbilityDetailComponent.sAbilityInfo
		{
			abilityUserData	= paramData,
			iconAtlas		= pIconParam.abilityAtlasObj,
		};
		// The detail request carries m_selAbilityInfo in CharDetail mode.
		AppMenuAbilityDetailComponent.sDetailInfo detailInfo = new AppMenuAbilityDetailComponent.sDetailInfo()
		{
			mode			= AppMenuAbilityDetailComponent.eMode.CharDetail,
			abilityInfo		= m_selAbilityInfo,
			inVisibleFavorite = true,
		};

		// 非表示状態に設定.
		Hide();

		// 召喚石詳細へ遷移リクエスト.
		SetRno((int)eStatus.TransAbilityDetail);

		// The transition is requested from the home component. When Revers later arrives in
		// OnEvent, the TransAbilityDetail state set above is what lets it restore the panel.
		AppRequestInfo.Instance().Add(REQUEST_NAME, AppMenuPvpHomeComponent.REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.TransAbilityDetailMenu, detailInfo);

		return true;
	}

	// --------------------------------------------------------
	
	/// <summary>
	/// タブ変更のコールバック.
	/// </summary>
	private void OnChangeTab(int index)
	{
		// Any other index leaves both roots unchanged.
		switch((eTabID)index){
		// ストーリータブ選択.
		case eTabID.StoryTab:
			m_storyListRoot.SetActive(true);
			m_eventListRoot.SetActive(false);
			break;
		// イベントタブ選択.
		case eTabID.EventTab:
			m_storyListRoot.SetActive(false);
			m_eventListRoot.SetActive(true);
			break;
		}
	}

	//------------------------ OVERRIDE.
	
	/// <summary>
	/// 戻る通知.
	/// </summary>
	public override void OnBackMenu()
	{
		// ベースメニュー状態でない場合.
		if(m_rno0 != (int)eStatus.Action){
			// Back is handled only in Action, so it is ignored while loading, hidden or in the
			// detail transition.
			return;
		}
		// パーツリストメニューが表示されていない.
		if(m_menuPanel == null){
			return;
		}

		// 非表示.
		Hide();

		// 閉じたよコールバック.
		if(AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onSelBackEnd) == true){
			// The parent is notified with this component after the menu has been hidden.
			m_settingInfo.callback.onSelBackEnd(this);
		}
	}
	
	/// <summary>
	/// イベント通知.
	/// </summary>
	public override void OnEvent(System.Object data = null)
	{
		// data must be a boxed value with an int representation; a null value throws on the cast.
		eEventCallbackID eventID = (eEventCallbackID)(int)data;
		switch(eventID){
		// 有効.
		case eEventCallbackID.Revers:
		{
			eStatus status = (eStatus)m_rno0;
			
			// Only the return from the detail screen does anything. Revers in any other state is
			// ignored.
			switch(status){
			case eStatus.TransAbilityDetail:	// 召喚石詳細へ.
				// グローバルメニュー操作.
				GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
				GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
				// ヘルプ表示.
				GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3106));
				m_menuPanel.SetActive(true);
				// 状態を変更.
				SetRno((int)eStatus.Action);
				break;
			}
		}
			break;

		// リストの初期化処理.
		case eEventCallbackID.ReleaseList:
			// Clearing both lists and setting the flag defers the fetch to the next Initialize or
			// UpdatePieceList.
			m_storyListCom.ResetList();
			m_eventListCom.ResetList();
			m_isUpdatePiece = true;
			break;

		// 手持ちパーツリストの更新.
		case eEventCallbackID.UpdatePieceList:
			// The request is queued to this component itself, so the refetch runs from
			// UpdateRequest rather than inside this call.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.UpdatePieceList);
			break;
		}
	}
		
	/// <summary>
	/// スタンバイ完了コールバック.
	/// </summary>
	private void OnStandbyMenu(System.Object obj)
	{
		// Bits may arrive in any order. For example, story first gives 1, this menu gives 5, and
		// event gives 7, which equals stanbyAllFlag and completes standby.
		if(obj == null) return;

		// 子要素が全て完了したフラグ.
		int stanbyAllFlag = 0;
		// ストーリーリスト完了.
		stanbyAllFlag |= (1 << (int)eMenuID.StoryList);
		// イベントリスト完了.
		stanbyAllFlag |= (1 << (int)eMenuID.EventList);
		// 自分自身.
		stanbyAllFlag |= (1 << (int)eMenuID.ThisMenu);

		// ストーリーリストコンポーネント.
		if(m_storyListCom.Equals(obj)){
			// スタンバイフラグを設定.
			m_standbyFlag |= (1 << (int)eMenuID.StoryList);
			// MenuPanelの子要素に入れる.
			m_storyListObj.transform.parent = m_storyListRoot.transform;
			// 座標をリセット.
			m_storyListObj.transform.localPosition = Vector3.zero;
			// The child list is parented under its root with zero local position and unit scale to
			// place it in the menu layout. The root is then switched off until InitializeList
			// turns it on.
			m_storyListObj.transform.localScale = Vector3.one;
			m_storyListRoot.SetActive(false);
		// イベントリストコンポーネント.
		} else if(m_eventListCom.Equals(obj)){
			// スタンバイフラグを設定.
			m_standbyFlag |= (1 << (int)eMenuID.EventList);
			// MenuPanelの子要素に入れる.
			m_eventListObj.transform.parent = m_eventListRoot.transform;
			// 座標をリセット.
			m_eventListObj.transform.localPosition = Vector3.zero;
			m_eventListObj.transform.localScale = Vector3.one;
			m_eventListRoot.SetActive(false);
		// このコンポーネント.
		} else if(this.Equals(obj)){
			// スタンバイフラグを設定.
			m_standbyFlag |= (1 << (int)eMenuID.ThisMenu);
		}

		// 全て完了していない.
		if(m_standbyFlag != stanbyAllFlag){
			return;
		}

		// スタンバイ処理.
		SetRno((int)eStatus.Standby);
		// Standby is reported only once all three bits are present, after which the parent's
		// onStandby receives this component.
		SetMenuStatusID(eMenuStatusID.Standby);

		// スタンバイコールバック.
		if(AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onStandby) == true){
			m_settingInfo.callback.onStandby(this);
		}
	}

	/// <summary>
	/// 初期化完了コールバック.
	/// </summary>
	private void OnInitializedMenu(System.Object obj)
	{
		// The init flag counts only the two lists, a mask of 3; this component has no bit here.
		if(obj == null) return;

		// 子要素が全て完了したフラグ.
		int initAllFlag = 0;
		// ストーリーリスト完了.
		initAllFlag |= (1 << (int)eMenuID.StoryList);
		// イベントリスト完了.
		initAllFlag |= (1 << (int)eMenuID.EventList);

		// ストーリーリスト.
		if(m_storyListCom.Equals(obj)){
			// 初期化完了.
			m_initFlag |= (1 << (int)eMenuID.StoryList);
		// イベントリスト.
		} else if(m_eventListCom.Equals(obj)){
			// 初期化完了.
			m_initFlag |= (1 << (int)eMenuID.EventList);
		}

		// 全て完了していない.
		if(m_initFlag != initAllFlag) return;

		// リストの見た目を初期化.
		m_storyListCom.OnEvent(AppMenuPieceListComponent.eEventCallbackID.SetVisibleListAlpha);
		// Both lists receive the visible-alpha event only after both have finished, so they appear
		// together.
		m_eventListCom.OnEvent(AppMenuPieceListComponent.eEventCallbackID.SetVisibleListAlpha);

		m_sortPanelObj.SetActive(true);
		
		// Hides the loading display shown by UpdatePieceList or OnSelSortButton.
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);

		// アクティブに設定.
		SetRno((int)eStatus.Action);
		SetMenuStatusID(eMenuStatusID.Active);

		// タブの設定.
		if(m_tabCom.GetSettingInfo().call_back_change == null){
			AppModuleTabGroup.stSettingInfo settingInfo = new AppModuleTabGroup.stSettingInfo();
			{
				settingInfo.first_select_index	= (int)eTabID.StoryTab;
				settingInfo.call_back_select	= null;
				settingInfo.call_back_change	= OnChangeTab;
				settingInfo.call_back_error		= null;
			}
			m_tabCom.Initialize(settingInfo);
		} else {
			// 再選択.
			OnChangeTab(m_tabCom.GetSelectedIndex());
		}

		// 初期化終わったよコールバック.
		if(AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onInitialized) == true){
			m_settingInfo.callback.onInitialized(this);
		}
	}

	/// <summary>
	/// パーツリスト要求成功.
	/// </summary>
	private void OnEndReqPieceListSuccess(System.Object obj)
	{
		// The sort helper's cache is cleared because the piece list was just fetched again.
		AppPieceSort.Instance().ClearCache();

		eStatus status = (eStatus)m_rno0;

		// In WaitStandby, the success counts as this component's standby. In any other state the
		// panel is shown and the lists are built, with the init bits cleared so both lists must
		// report again.
		switch(status){
		// スタンバイ待ち.
		case eStatus.WaitStandby:
			OnStandbyMenu(this);
			break;
		// 初期化開始.
		default:
			// メニュー表示.
			m_menuPanel.SetActive(true);
			
			m_initFlag = 0;
			InitializeList();
			break;
		}
	}
	
	/// <summary>
	/// パーツ表示リスト要求エラー.
	/// </summary>
	private void OnEndReqPieceListError(System.Object obj)
	{
		AppMenuReqHttpSeqFlowBase.eErrTypeID errType = m_reqPieceList.GetErrorType();

		switch(errType){
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			break;
		}

		// ホームに遷移.
		AppRequestInfo.Instance().Add(REQUEST_NAME, AppMenuPvpHomeComponent.REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.TransErrReset);

		// 状態を変更.
		SetRno((int)eStatus.Invalid);
		// The home component is asked to reset, and this menu returns to Invalid status, which is
		// the status InitFirst requires.
		SetMenuStatusID(eMenuStatusID.Invalid);
	}

	//***********************************************

	/// <summary>
	/// ボタンイベント.
	/// </summary>
	private void OnSelButtonEvent(GameObject button)
	{
		// Only the sort button is handled; other buttons in the group are ignored.
		if(m_sortBtnObj.Equals(button)){	// ソートボタン.
			// ソートメニューを開く.
			AppSortMenu.Instance().Show();
		}
	}

	/// <summary>
	/// ボタンを選択したよ.
	/// </summary>
	private void OnSelStoryPieceItem(GameObject button)
	{
		if(button == null) return;

		// アクティブな状態以外には反応しない.
		if(m_rno0 != (int)eStatus.Action){
			return;
		}

		// アイコンを取得.
		AppMenuPieceItem icon = aeGameObject.GetParentComponent<AppMenuPieceItem>(button);
		if(icon != null){
			GameObject bgObj = icon.GetBgObject();
			if(bgObj == null){
				return;
			}
			// The press may land on any part of an icon, so the icon is found through the parent
			// chain. Only a press on the background object opens piece selection; a press on any
			// other part forwards a forced press to the background in group 152.
			if(bgObj.Equals(button)){
				// パーツセレクト画面を開く.
				RequestTransBattlePieceSel(icon.GetSettingInfo());
			} else {
				// アイコンとボタンイベント監視対象のボタンの当たり判定を重ねる.
				AppButtonEventManager.Instance().SetForcePressButton(152, bgObj);
			}
		}
	}

	/// <summary>
	/// ボタンを選択したよ.
	/// </summary>
	private void OnSelEventPieceItem(GameObject button)
	{
		if(button == null) return;

		// アクティブな状態以外には反応しない.
		if(m_rno0 != (int)eStatus.Action){
			return;
		}

		// アイコンを取得.
		AppMenuPieceItem icon = aeGameObject.GetParentComponent<AppMenuPieceItem>(button);
		if(icon != null){
			GameObject bgObj = icon.GetBgObject();
			if(bgObj == null){
				return;
			}
			// Same as the story handler, but forwards the press to group 153.
			if(bgObj.Equals(button)){
				// パーツセレクト画面を開く.
				RequestTransBattlePieceSel(icon.GetSettingInfo());
			} else {
				// アイコンとボタンイベント監視対象のボタンの当たり判定を重ねる.
				AppButtonEventManager.Instance().SetForcePressButton(153, bgObj);
			}
		}
	}

	/// <summary>
	/// ボタンを長押ししたよ.
	/// </summary>
	private void OnSelLongStoryPieceItem(GameObject button)
	{
		if(button == null) return;

		// アクティブな状態以外には反応しない.
		if(m_rno0 != (int)eStatus.Action){
			return;
		}

		// アイコンを取得.
		AppMenuPieceItem icon = aeGameObject.GetParentComponent<AppMenuPieceItem>(button);
		// A long press on any part of an icon opens the detail screen, not only a press on the
		// background.
		if(icon == null){
			return;
		}

		// パーツ詳細画面を開く.
		RequestTransAbilityDetailMenu(icon);
	}

	/// <summary>
	/// ボタンを長押ししたよ.
	/// </summary>
	private void OnSelLongEventPieceItem(GameObject button)
	{
		if(button == null) return;

		// アクティブな状態以外には反応しない.
		if(m_rno0 != (int)eStatus.Action){
			return;
		}

		// アイコンを取得.
		AppMenuPieceItem icon = aeGameObject.GetParentComponent<AppMenuPieceItem>(button);
		// Same as the story long-press handler, for event items.
		if(icon == null){
			return;
		}

		// パーツ詳細画面を開く.
		RequestTransAbilityDetailMenu(icon);
	}
	
	/// <summary>
	/// ソートボタン選択
	/// </summary>
	private void OnSelSortButton(int index)
	{
		// ソート対象が同じ.
		if(m_sortType == index) return;

		// Choosing the current sort returns early with no save and no rebuild. Otherwise the new
		// sort is saved to local data before the lists are rebuilt.
		AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.PvpPieceList, index);
		AppLocalDataContainer.GetInstance().SaveData();

		// ソート変更.
		m_sortType = index;

		// ソートボタンの初期化.
		AppMenuSortButton sortCom = m_sortBtnObj.GetComponent<AppMenuSortButton>();
		
		if(sortCom == null)	return;

		// Here the sprite name comes from the sort menu's current selection, while InitSortMenu
		// looks it up by index.
		sortCom.InitButton(m_sortType, AppSortMenu.Instance().GetSortBtnAtlasName(), AppSortMenu.Instance().GetNowSelBtnSpriteName());

		// ソートボタンアクティブ.
		m_sortBtnObj.SetActive(true);

		// ローディングインフォ表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);

		// Only the local lists are rebuilt and resorted; no server request is made.
		m_initFlag = 0;
		InitializeList();
	}
}
