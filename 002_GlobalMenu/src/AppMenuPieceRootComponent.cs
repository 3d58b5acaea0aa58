/*
 * Runs the piece-list menu. It builds a story list and an event list from cached prefabs, fetches
 * the piece list over HTTP and splits the user's pieces between the two lists. A tap on a piece
 * opens a detail window and a long press opens an ability detail screen. Setup starts in
 * InitFirst, and later loads come from Initialize requests that Update polls from AppRequestInfo.
 * Progress is tracked by the status number in m_rno0 and by two bit masks, m_stanby_flag and
 * m_init_list_flag, which child components fill through callbacks. Release undoes what InitFirst
 * and Initialize built so the menu can be set up again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuPieceRootComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Request IDs read by UpdateRequest; only Initialize and BackMenu are acted on, and any other
	/// ID is dequeued and dropped.
	/// </summary>
	public enum			eRequestID
	{
		InitFirst,
		Initialize,
		OpenWindow,
		CloseWindow,
		BackMenu,
	}

	public enum			eButtonType
	{
		SortBtn = 0,
		Max,
	}
	/// <summary>
	/// Used as bit positions in m_stanby_flag and m_init_list_flag: StoryPiece is bit 0 (1),
	/// EventPiece bit 1 (2), FirstStanby bit 2 (4) and AbilityDetail bit 3 (8); the value 2 of
	/// FirstStanby also serves as the number of lists that must report in.
	/// </summary>
	private enum		eMenuID
	{
		StoryPiece,
		EventPiece,
		FirstStanby,
		AbilityDetail,
	}

	/// <summary>
	/// Tab index as passed to ChangeTab: 0 shows STORY_LIST and 1 shows EVENT_LIST.
	/// </summary>
	public enum			eTabMode
	{
		StoryPiece = 0,
		EventPiece,
	}

	/// <summary>
	/// Stored through SetRno into m_rno0; the tap and long-press handlers respond only in Action,
	/// and Update acts only in WaitAbilityDetail.
	/// </summary>
	public enum			eStatusID
	{
		Invalid = 0,
		WaitStandby,
		Standby,
		WaitRequest,
		WaitInitializeTable,
		Action,
		WaitAbilityDetail,
		ActionAbilityDetail,
		ActionPieceDetail,
		EndMenu,
	}

	/// <summary>
	/// Set copies the list reference, so both structs then point at the same List instance.
	/// </summary>
	public struct sPieceInfo
	{
		public				List<AppPieceUserData>		pieceList;
		public				int							listKey;

		public void Set(sPieceInfo info)
		{
			pieceList	= info.pieceList;
			listKey		= info.listKey;
		}
	}

	public delegate void			OnTransMenu();

	/// <summary>
	/// Callbacks supplied to InitFirst; every use below null-checks its field first, so any of them
	/// may be left null.
	/// </summary>
	public struct sSettingInfo
	{
		public					Camera						cam;
		public					OnStandby					standbyPrg;
		public					OnInitialized				initializePrg;
		public					OnSelectBackEnd				backEndPrg;
		public					OnSelectEnd					endPrg;
		public					OnTransMenu					transPrg;

		public void Set(sSettingInfo info)
		{
			cam					= info.cam;
			standbyPrg			= info.standbyPrg;
			initializePrg		= info.initializePrg;
			backEndPrg			= info.backEndPrg;
			endPrg				= info.endPrg;
			transPrg			= info.transPrg;
		}

		public void Clear()
		{
			cam					= null;
			standbyPrg			= null;
			initializePrg		= null;
			backEndPrg			= null;
			endPrg				= null;
			transPrg			= null;
		}
	}

	public const string				REQUEST_NAME			= "AppMenuPieceRootComponent";

	[SerializeField]
	private				GameObject					BASE				= default;
	[SerializeField]
	private				AppMenuPieceTabGroup		TAB_OBJ				= default;
	[SerializeField]
	private				GameObject					STORY_LIST			= default;
	[SerializeField]
	private				GameObject					EVENT_LIST			= default;
	[SerializeField]
	private				GameObject					SORT_PANEL			= default;
	[SerializeField]
	private				AppButtonStyleComponent		SORT_BTN			= default;

	private				sSettingInfo				m_setting_info		= new sSettingInfo();	// メニュー設定情報

	private				GameObject					m_story_list_obj	= default;				// ストーリーリストオブジェクト
	private				AppMenuPieceListComponent	m_story_list_com	= default;				// ストーリーリストコンポーネント
	private				GameObject					m_event_list_obj	= default;				// EVENTリストオブジェクト
	private				AppMenuPieceListComponent	m_event_list_com	= default;				// EVENTリストコンポーネント
	private				GameObject					m_piece_window_obj	= default;
	private				AppWindowPieceDetail		m_piece_window_com	= default;

	private				GameObject					m_ability_detail_obj	= default;				// アビリティリストオブジェクト
	private				AppMenuAbilityDetailComponent	m_ability_detail_com	= default;				// アビリティリストコンポーネント

	private				AppMenuAbilityDetailComponent.sAbilityInfo		m_sel_ability_info	= new AppMenuAbilityDetailComponent.sAbilityInfo();

	private				AppPieceListRequest			m_piece_request		= null;

	/// <summary>
	/// Standby bit mask indexed by eMenuID; zeroed by InitFirst and Release and filled by
	/// OnStandbyMenu.
	/// </summary>
	private				int							m_stanby_flag		= 0;
	/// <summary>
	/// Bit mask of lists that have finished initializing; zeroed before each load or re-sort so
	/// that OnInitializedMenu waits for both lists again.
	/// </summary>
	private				int							m_init_list_flag	= 0;
	/// <summary>
	/// Index of the chosen sort; it selects an entry of sortTypeList and is also cast directly to
	/// AppPieceSort.ePieceSort.
	/// </summary>
	private				int							m_sort_type			= 0;
	private				AppSortMenu.sSettingInfo	m_sort_menu_setting_info;
	/// <summary>
	/// Entry order matters because the selected index is what gets stored: index 0 shows Rarity and
	/// index 1 shows Obtain in the sort menu.
	/// </summary>
	private				AppSortMenu.eType[]			sortTypeList	= new AppSortMenu.eType[] { AppSortMenu.eType.Rarity, AppSortMenu.eType.Obtain };

	private void Start()
	{
	}

	// ---------------------------------------------------
	// リクエスト更新
	// ---------------------------------------------------
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	req_info = new AppRequestInfoFactory.stRequestInfo();

		// Drains every queued request for this component in one frame, so several requests posted
		// before an Update are all handled in order.
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref req_info) == true)
		{
			eRequestID req_id = (eRequestID)req_info.detail.req_id;
			switch (req_id)
			{
			case eRequestID.Initialize:
				Initialize(req_info.detail.data);
				break;

			case eRequestID.BackMenu:
				// A back request that arrives before Initialize has run is ignored.
				if (m_isInitialized == false)
				{
					break;
				}

				if (m_setting_info.endPrg != null)
				{
					m_setting_info.endPrg(this);
				}
				SetRno((int)eStatusID.Standby);

				break;
			}
		}
	}

	private void Update()
	{
		// リクエスト情報更新
		UpdateRequest();

		eStatusID rno = (eStatusID)m_rno0;

		// アビリティ詳細起動処理待ち
		if (rno == eStatusID.WaitAbilityDetail)
		{
			// Polled each frame until the ability detail component reports standby through
			// OnStandbyMenu.
			WaitAbilityDetailStanby();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 開放
	/// </summary>
	public void Release()
	{
		// ボタンイベント削除
		DeleteButtonEvent();

		BASE.SetActive(false);

		// ストーリーリストコンポーネント
		if (m_story_list_com != null)
		{
			m_story_list_com.Release();
			m_story_list_com = null;
		}

		// ストーリーリストオブジェクト
		if (m_story_list_obj != null)
		{
			// List and ability objects came from AppShareCacheObject.GetMenuObject and are
			// returned through DeleteObject, whereas the detail window was loaded with
			// aeResource.Load and is removed with aeGameObject.Delete.
			AppShareCacheObject.Instance().DeleteObject(m_story_list_obj);
			m_story_list_obj = null;
		}

		// EVENTリストコンポーネント
		if (m_event_list_com != null)
		{
			m_event_list_com.Release();
			m_event_list_com = null;
		}

		// EVENTリストオブジェクト
		if (m_event_list_obj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(m_event_list_obj);
			m_event_list_obj = null;
		}

		if (m_piece_window_com != null)
		{
			m_piece_window_com.Release();
			m_piece_window_com = null;
		}

		if (m_piece_window_obj != null)
		{
			aeGameObject.Delete(m_piece_window_obj);
			m_piece_window_obj = null;
		}

		// アビリティ詳細コンポーネント
		if (m_ability_detail_com != null)
		{
			m_ability_detail_com.Release();
			m_ability_detail_com = null;
		}

		// アビリティ詳細オブジェクト
		if (m_ability_detail_obj != null)
		{
			AppShareCacheObject.Instance().DeleteObject(m_ability_detail_obj);
			m_ability_detail_obj = null;
		}

		if (m_piece_request != null)
		{
			m_piece_request.Dispose();
			m_piece_request = null;
		}

		// Tab解放
		if (TAB_OBJ != null)
		{
			TAB_OBJ.ClearSetting();
		}

		AppPieceSort.Release();
		m_sel_ability_info.Clear();
		m_setting_info.Clear();
		m_stanby_flag		= 0;
		m_init_list_flag	= 0;
		// Clearing the flag lets the next InitFirst run again and lets the next Initialize
		// reparent the list objects.
		m_isInitialized		= false;

		// 0番をデフォルト値に設定
		SetRno((int)eStatusID.Invalid);

		SetMenuStatusID(eMenuStatusID.Invalid);
	}

	public override void InitFirst(object data = null)
	{
		// A second InitFirst after Initialize does nothing until Release has been called.
		if (m_isInitialized == true)
		{
			return;
		}

		m_stanby_flag = 0;
		m_init_list_flag = 0;

		SetRno((int)eStatusID.WaitStandby);

		BASE.SetActive(false);

		// 設定情報初期化
		m_setting_info.Clear();
		// data must be a boxed sSettingInfo; if it is null or another type, the unboxing cast
		// throws.
		m_setting_info.Set((sSettingInfo)data);

		// ボタンイベント作成
		InitButtonEvent();

		// Each list reports standby through OnStandbyMenu, and the menu reaches Standby only after
		// both have done so.
		InitFirstStoryList();
		InitFirstEventList();
	}

	private void InitButtonEvent()
	{
		// Each group is created only when it is not already registered, so repeated InitFirst
		// calls do not duplicate groups; the sort button is registered only together with a new
		// group.
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PieceMenu) == false) {
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PieceMenu, new AppButtonEvent.OnSelect(OnSelectButton));
			if (SORT_BTN != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.PieceMenu, (int)eButtonType.SortBtn, SORT_BTN.gameObject);
			}
		}

		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PieceMenuStory) == false) {
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PieceMenuStory, new AppButtonEvent.OnSelect(OnSelectStoryButton), new AppButtonEvent.OnLongPress(OnLongPressButton));
		}

		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PieceMenuEvent) == false) {
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PieceMenuEvent, new AppButtonEvent.OnSelect(OnSelectEventButton), new AppButtonEvent.OnLongPress(OnLongPressButton));
		}
		
		// TABのボタン設定
		TAB_OBJ.InitializeButtonEventGroup();
	}

	private void DeleteButtonEvent()
	{
		// リストのボタンを削除
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PieceMenu);
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PieceMenuStory);
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PieceMenuEvent);

		// TAB解放
		TAB_OBJ.DeleteButtonEventGroup();
	}

	/// <summary>
	/// ストーリーピースリスト初期化
	/// </summary>
	private void InitFirstStoryList()
	{
		// If the prefab or its component is missing, the method returns early, the story bit is
		// never set and the menu never reaches Standby.
		m_story_list_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Piece/StoryPieceListRoot");
		if (m_story_list_obj == null)
		{
			return;
		}

		m_story_list_com = aeGameObject.GetComponent<AppMenuPieceListComponent>(m_story_list_obj);
		if (m_story_list_com == null)
		{
			return;
		}
		m_story_list_obj.SetActive(true);
		AppMenuPieceListComponent.sSettingInfo setting_info = new AppMenuPieceListComponent.sSettingInfo();

		// Ties the list's buttons to the story group created in InitButtonEvent, so taps go to
		// OnSelectStoryButton and long presses to OnLongPressButton.
		setting_info.btnGpPrio = (int)AppBtnEventGpPri.ePri.PieceMenuStory;
		setting_info.btnPrio = 0;
		setting_info.standbyPrg = OnStandbyMenu;
		setting_info.initializedPtg = OnInitializedMenu;
		setting_info.backEndPrg = OnSelBackMenu;
		setting_info.endPrg = OnSelEndMenu;
		m_story_list_com.InitFirst(setting_info);
	}

	/// <summary>
	/// ピースリスト初期化
	/// </summary>
	private void InitFirstEventList()
	{
		m_event_list_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/Piece/EventPieceListRoot");
		if (m_event_list_obj == null)
		{
			return;
		}
		m_event_list_com = aeGameObject.GetComponent<AppMenuPieceListComponent>(m_event_list_obj);
		if (m_event_list_com == null)
		{
			return;
		}
		m_event_list_obj.SetActive(true);
		AppMenuPieceListComponent.sSettingInfo setting_info = new AppMenuPieceListComponent.sSettingInfo();

		// Uses the event group, whose tap handler is OnSelectEventButton; long presses share
		// OnLongPressButton with the story list.
		setting_info.btnGpPrio = (int)AppBtnEventGpPri.ePri.PieceMenuEvent;
		setting_info.btnPrio = 0;
		setting_info.standbyPrg = OnStandbyMenu;
		setting_info.initializedPtg = OnInitializedMenu;
		setting_info.backEndPrg = OnSelBackMenu;
		setting_info.endPrg = OnSelEndMenu;
		m_event_list_com.InitFirst(setting_info);
	}

	private void InitAbilityDetail()
	{
		// The detail object is created only once; after that, AbilityDetail stays set in
		// m_stanby_flag, so later long presses open the screen on the next Update.
		if (m_ability_detail_obj == null)
		{
			m_ability_detail_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/AbilityList/AbilityListDetail/AbilityDetail");
			if (m_ability_detail_obj == null)
			{
				return;
			}

			m_ability_detail_com = aeGameObject.GetComponent<AppMenuAbilityDetailComponent>(m_ability_detail_obj);
			if (m_ability_detail_com == null)
			{
				return;
			}
			// Kept inactive until WaitAbilityDetailStanby activates it.
			m_ability_detail_obj.SetActive(false);
			AppMenuAbilityDetailComponent.sSettingInfo setting_info = new AppMenuAbilityDetailComponent.sSettingInfo();

			setting_info.stanby_prg				= OnStandbyMenu;
			setting_info.initialized_prg		= null;
			// Both back and end from the detail screen return through OnAbilityDetailBackEnd.
			setting_info.back_end_prg			= OnAbilityDetailBackEnd;
			setting_info.end_prg				= OnAbilityDetailBackEnd;
			m_ability_detail_com.InitFirst(setting_info);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data"></param>
	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		SetRno((int)eStatusID.WaitInitializeTable);
		SetMenuStatusID(eMenuStatusID.Active);

		BASE.SetActive(true);
		STORY_LIST.SetActive(true);
		EVENT_LIST.SetActive(true);

		// Reparenting happens only on the first Initialize and assumes InitFirst found both list
		// objects; later calls only reactivate the containers.
		if (m_isInitialized == false)
		{
			m_isInitialized			= true;

			m_story_list_obj.transform.parent		= STORY_LIST.transform;
			m_story_list_obj.transform.localPosition = Vector3.zero;
			m_story_list_obj.transform.localScale = Vector3.one;

			m_event_list_obj.transform.parent = EVENT_LIST.transform;
			m_event_list_obj.transform.localPosition = Vector3.zero;
			m_event_list_obj.transform.localScale = Vector3.one;
		}

		// ソートメニュー初期化
		InitSortMenu();

		// Zeroed before the request so that OnInitializedMenu waits for both lists to report for
		// this load.
		m_init_list_flag	= 0;

		RequestGetPieceList();
	}

	/// <summary>
	/// 再ソートにより表示しているリストに対して並び替えのみ実行
	/// </summary>
	private void InitializeList()
	{
		STORY_LIST.SetActive(true);
		EVENT_LIST.SetActive(true);

		// Pieces of type Event are collected in storyList and handed to m_event_list_com, and
		// pieces of type Story are collected in eventList and handed to m_story_list_com; other
		// piece types are skipped.
		List<AppPieceUserData> storyList = new List<AppPieceUserData>();
		List<AppPieceUserData> eventList = new List<AppPieceUserData>();

		//現在の所持データを種別毎にリストに追加
		foreach(AppPieceUserData data in AppApplicationManager.GetUserDataInstance().GetPieceList())
		{
			switch (data.GetMasterData().GetPieceType())
			{
				//イベントピース
				case (int)AppDataConst.ePieceType.Event:
					storyList.Add(data);
					break;
				//ストーリーピース
				case (int)AppDataConst.ePieceType.Story:
					eventList.Add(data);
					break;
			}
		}

		//ピースをソートする
		eventList = AppPieceSort.Instance().Sort(eventList, (AppPieceSort.ePieceSort)m_sort_type);
		// The stored sort index becomes the sort key, for example index 1 is passed as
		// (ePieceSort)1.
		storyList = AppPieceSort.Instance().Sort(storyList, (AppPieceSort.ePieceSort)m_sort_type);

		//リスト全体が初回リクエストでまだ描画されていない
		if (m_event_list_com.GetPieceList() == null)
		{
			//リストにピースの情報を設定
			m_event_list_com.Initialize(storyList);
		}
		//ソートのみのの変更
		else
		{
			// A list that already holds pieces is only reordered; the first load after InitFirst
			// goes through Initialize instead.
			m_event_list_com.ResortList(storyList);
		}

		//リスト全体が初回リクエストでまだ描画されていない
		if (m_story_list_com.GetPieceList() == null)
		{
			//リストにピースの情報を設定
			m_story_list_com.Initialize(eventList);
		}
		//ソートのみのの変更
		else
		{
			m_story_list_com.ResortList(eventList);
		}
	}

	/// <summary>
	/// ソートメニュー初期化
	/// </summary>
	/// <returns></returns>
	private bool InitSortMenu()
	{
		// Without the sort button this returns false, and Initialize ignores the result, so the
		// lists still load with the previous m_sort_type.
		if (SORT_BTN == null)
		{
			return false;
		}

		// ローカルにデータあれば反映
		m_sort_type = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.PieceList);

		// 設定値
		m_sort_menu_setting_info.rootPos = Vector3.zero;
		m_sort_menu_setting_info.typeList = sortTypeList;
		// The saved index preselects the menu entry, so a saved 1 opens with Obtain highlighted.
		m_sort_menu_setting_info.selIndex = m_sort_type;
		m_sort_menu_setting_info.prg = OnSelSortButton;
		AppSortMenu.Instance().Initialize(m_sort_menu_setting_info);
		SORT_BTN.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());
		return true;
	}

	private void ChangeTab(int index)
	{
		// Both containers are switched off before the chosen one is switched on; for example,
		// index 1 leaves only EVENT_LIST active. An index outside eTabMode changes nothing.
		eTabMode tab_mode = (eTabMode)index;
		switch (tab_mode)
		{
		//ストーリーピース
		case eTabMode.StoryPiece:          
            {
				STORY_LIST.SetActive(false);
				EVENT_LIST.SetActive(false);

				STORY_LIST.SetActive(true);
				break;
			}

		//イベントピース
		case eTabMode.EventPiece:
			{
				STORY_LIST.SetActive(false);
				EVENT_LIST.SetActive(false);

				EVENT_LIST.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// 選択時のイベント
	/// </summary>
	/// <param name="button"></param>
	private void OnSelectButton(GameObject button)
	{
		// Only the sort button is registered in this group, so any other object is ignored.
		if (SORT_BTN.gameObject.Equals(button))
		{
			AppSortMenu.Instance().Show();
		}
	}

	private void OnSelectStoryButton(GameObject button)
	{
		if (button == null)
		{
			return;
		}

		// Taps are ignored outside Action, for example while a list is still loading or a detail
		// view is open.
		if (m_rno0 != (int)eStatusID.Action)
		{
			return;
		}

		// The pressed object may be a child of the item, so the item component is searched for
		// among its parents.
		AppMenuPieceItem item_com = aeGameObject.GetParentComponent<AppMenuPieceItem>(button);
		if (item_com != null)
		{
			ShowDetailWindow(item_com.GetSettingInfo().pieceAtlasList, item_com.GetSettingInfo().pieceList);
		}

	}

	private void OnSelectEventButton(GameObject button)
	{
		if (button == null)
		{
			return;
		}

		if (m_rno0 != (int)eStatusID.Action)
		{
			return;
		}

		AppMenuPieceItem item_com = aeGameObject.GetParentComponent<AppMenuPieceItem>(button);
		if (item_com != null)
		{
			ShowDetailWindow(item_com.GetSettingInfo().pieceAtlasList, item_com.GetSettingInfo().pieceList);
		}
	}

	/// <summary>
	/// 長押し時のイベント、アビリティの詳細を表示する
	/// </summary>
	/// <param name="button"></param>
	private void OnLongPressButton(GameObject button)
	{
		if (button == null)
		{
			return;
		}

		if (m_rno0 != (int)eStatusID.Action)
		{
			return;
		}

		AppMenuPieceItem item_com = aeGameObject.GetParentComponent<AppMenuPieceItem>(button);
		if (item_com != null)
		{
			m_sel_ability_info.Clear();
			AppAbilityUserData ability	= new AppAbilityUserData();
			// The ability is rebuilt from master data using only the item's ability id, not from
			// the user's own ability data.
			ability.SetAbilityId(item_com.GetSettingInfo().abilityId);
			ability.ReflectFromMasterData();
			m_sel_ability_info.abilityUserData	= ability;
			m_sel_ability_info.iconAtlas		= item_com.GetSettingInfo().abilityAtlasObj;
			TransAbilityDetail();
		}
	}

	/// <summary>
	/// スタンバイ完了時処理
	/// </summary>
	/// <param name="obj"></param>
	private void OnStandbyMenu(object obj = null)
	{
		if (obj == null)
		{
			return;
		}

		// Before the FirstStanby bit is set, each list sets its own bit. After that, only the
		// ability detail component changes anything here.
		if ((m_stanby_flag & (1 << (int)eMenuID.FirstStanby)) == 0)
		{
			// ストーリー
			if (obj.Equals(m_story_list_com) == true)
			{
				m_stanby_flag |= 1 << (int)eMenuID.StoryPiece;
			}
			// EVENT
			else if (obj.Equals(m_event_list_com) == true)
			{
				m_stanby_flag |= 1 << (int)eMenuID.EventPiece;
			}

			// Counts consecutive set bits from bit 0. For example, a flag of 1 (story only) gives
			// a count of 1 and returns, while 3 (both lists) gives 2 and completes standby, which
			// leaves the flag at 7.
			int bit_num = 0;
			for (int i = 0; i < (int)eMenuID.FirstStanby; i++)
			{
				if ((m_stanby_flag & (1 << i)) == 0)
				{
					break;
				}
				bit_num++;
			}

			if (bit_num != (int)eMenuID.FirstStanby)
			{
				return;
			}

			m_stanby_flag |= 1 << (int)eMenuID.FirstStanby;
			SetMenuStatusID(eMenuStatusID.Standby);
			// Standby完了
			SetRno((int)eStatusID.Standby);
			if (m_setting_info.standbyPrg != null)
			{
				m_setting_info.standbyPrg(this);
			}
		}
		else if (obj.Equals(m_ability_detail_com) == true)
		{
			// Sets bit 3 (8), which WaitAbilityDetailStanby checks on each Update.
			m_stanby_flag |= 1 << (int)eMenuID.AbilityDetail;
		}
	}

	/// <summary>
	/// 初期化完了時処理
	/// </summary>
	/// <param name="obj"></param>
	private void OnInitializedMenu(object obj = null)
	{
		// Uses the same counting as OnStandbyMenu; m_init_list_flag is not cleared here, because
		// callers zero it before each load.
		if (obj.Equals(m_story_list_com) == true)
		{
			m_init_list_flag |= 1 << (int)eMenuID.StoryPiece;
		}
		else if (obj.Equals(m_event_list_com) == true)
		{
			m_init_list_flag |= 1 << (int)eMenuID.EventPiece;
		}

		int bit_num = 0;
		for (int i = 0; i < (int)eMenuID.FirstStanby; i++)
		{
			if ((m_init_list_flag & (1 << i)) == 0)
			{
				break;
			}
			bit_num++;
		}

		if (bit_num != (int)eMenuID.FirstStanby)
		{
			return;
		}

		// SORT_PANEL can be hidden by SetDefault and is shown again each time both lists finish.
		SORT_PANEL.SetActive(true);
		// Hides the loading animation shown by OnSelSortButton.
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);

		SetRno((int)eStatusID.Action);

		// Both lists are made visible only after both have reported, so neither appears while the
		// other is still filling.
		m_story_list_com.OnEvent(AppMenuPieceListComponent.eEventCallbackID.SetVisibleListAlpha);
		m_event_list_com.OnEvent(AppMenuPieceListComponent.eEventCallbackID.SetVisibleListAlpha);

		// A null change callback means the tabs have never been set up; later loads only reapply
		// the current tab selection.
		if (TAB_OBJ.GetSettingInfo().call_back_change == null)
		{
			// Tab設定の初期化
			AppModuleTabGroup.stSettingInfo tab_group_info = new AppModuleTabGroup.stSettingInfo();
			tab_group_info.first_select_index = (int)eTabMode.StoryPiece;
			tab_group_info.call_back_select = null;
			tab_group_info.call_back_change = ChangeTab;
			tab_group_info.call_back_error = null;
			TAB_OBJ.Initialize(tab_group_info);
		}
		else
		{
			ChangeTab(TAB_OBJ.GetSelectedIndex());
		}

		if (m_setting_info.initializePrg != null)
		{
			m_setting_info.initializePrg(this);
		}
	}

	/// <summary>
	/// Back待機終了時
	/// </summary>
	/// <param name="obj"></param>
	private void OnSelBackMenu(object obj = null)
	{
	}

	/// <summary>
	/// メニュー終了
	/// </summary>
	/// <param name="obj"></param>
	private void OnSelEndMenu(object obj = null)
	{
	}

	private void InitGlobalMenuInfo()
	{
		// Restores the global menu parts that TransAbilityDetail hid with
		// HideAllNotSubjectBackBtn.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(5100));
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
		GlobalMenu.AppGlobalMenu.Instance().Show();
		GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
	}

	/// <summary>
	/// アイテム選択時にSORTメニューを非表示にする
	/// </summary>
	public void SetDefault()
	{
		if (SORT_PANEL != null)
		{
			SORT_PANEL.SetActive(false);
		}
	}

	private void OnSelSortButton(int index)
	{
		// Choosing the current sort again does nothing: nothing is saved and nothing is reloaded.
		if (m_sort_type == index)
		{
			return;
		}

		// The choice is saved locally so that InitSortMenu picks it up on the next Initialize.
		AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.PieceList, index);
		AppLocalDataContainer.GetInstance().SaveData();

		m_sort_type = index;
		// ソートボタン名を更新
		SORT_BTN.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());
		SORT_BTN.SetActive(true);

		// The loading animation stays until OnInitializedMenu has heard from both lists again.
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);

		m_init_list_flag	= 0;
		// Re-sorting uses the user data already held and makes no new HTTP request.
		InitializeList();
	}

	private void ShowDetailWindow(List<GameObject> atlas_list, List<AppPieceUserData> piece_list)
	{
		// The window prefab is loaded and InitFirst is called on it only once; later taps reuse
		// it.
		if (m_piece_window_obj == null)
		{
			m_piece_window_obj		= aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Piece/PieceDetailWindow", true);
			if (m_piece_window_obj == null)
			{
				return;
			}

			m_piece_window_com	= aeGameObject.GetComponent<AppWindowPieceDetail>(m_piece_window_obj);
			if (m_piece_window_com == null)
			{
				return;
			}
			m_piece_window_com.InitFirst();
		}

		// Leaving Action blocks further taps and long presses until OnCloseDetailWindow sets
		// Action again.
		SetRno((int)eStatusID.ActionPieceDetail);

		if (m_setting_info.transPrg != null)
		{
			m_setting_info.transPrg();
		}

		AppWindowPieceDetail.sSettingInfo setting_info = new AppWindowPieceDetail.sSettingInfo();

		setting_info.pieceList = piece_list;
		setting_info.close_callback = OnCloseDetailWindow;
		m_piece_window_com.Initialize(setting_info);
	}

	private void OnCloseDetailWindow()
	{
		SetRno((int)eStatusID.Action);

		if (m_setting_info.backEndPrg != null)
		{
			m_setting_info.backEndPrg(this);
		}
	}

	/// <summary>
	/// 戻りボタンが押された場合
	/// </summary>
	/// <param name="data"></param>
	private void OnAbilityDetailBackEnd(object data = null)
	{
		// Reverses what TransAbilityDetail and WaitAbilityDetailStanby did: the global menu,
		// status, 2D camera and BASE are all restored before the back callback runs.
		InitGlobalMenuInfo();
		SetRno((int)eStatusID.Action);

		// ２Ｄカメラ有効に
		if (m_setting_info.cam != null)
		{
			m_setting_info.cam.enabled = true;
		}
		BASE.SetActive(true);

		if (m_setting_info.backEndPrg != null)
		{
			m_setting_info.backEndPrg(this);
		}
	}

	private void TransAbilityDetail()
	{
		if (m_setting_info.transPrg != null)
		{
			m_setting_info.transPrg();
		}

		// Update keeps polling in this status until the detail component has reported standby.
		SetRno((int)eStatusID.WaitAbilityDetail);
		GlobalMenu.AppGlobalMenu.Instance().HideAllNotSubjectBackBtn();

		// On the first long press this creates the detail component, whose standby callback then
		// sets bit 3.
		InitAbilityDetail();
	}

	/// <summary>
	/// アビリティ詳細モーダルをスタンバイする
	/// </summary>
	private void WaitAbilityDetailStanby()
	{
		if ((m_stanby_flag & (1 << (int)eMenuID.AbilityDetail)) != 0)
		{
			SetRno((int)eStatusID.ActionAbilityDetail);
			// The list UI and the 2D camera are switched off while the ability detail is shown.
			BASE.SetActive(false);

			if (m_setting_info.cam != null)
			{
				m_setting_info.cam.enabled	= false;
			}

			AppMenuAbilityDetailComponent.sDetailInfo detail_info = new AppMenuAbilityDetailComponent.sDetailInfo();
			detail_info.mode					= AppMenuAbilityDetailComponent.eMode.MasterData;
			detail_info.abilityInfo				= m_sel_ability_info;
			detail_info.inVisibleFavorite		= true;
			m_ability_detail_obj.SetActive(true);
			m_ability_detail_com.Initialize(detail_info);
		}
	}
	
	/// <summary>
	/// ピースIDリストを取得する
	/// </summary>
	private void RequestGetPieceList()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		SetRno((int)eStatusID.WaitRequest);

		// One request object is created and reused for every load until Release disposes of it.
		if (m_piece_request == null)
		{
			m_piece_request = new AppPieceListRequest();
		}

		// The handle is stored in m_rno1 so that OnGetPieceListComp can fetch this request's
		// result.
		m_rno1 = AppMenuReqHttpSequencer.Instance().Request(m_piece_request, AppHttpSequencer.eSequenceType.Default, OnGetPieceListComp, true);
	}

	/// <summary>
	/// ピースIDリストを取得完了時の処理
	/// </summary>
	private void OnGetPieceListComp()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

		AppMenuReqHttpSequencer.sReqInfo reqInfo;
		// reqInfo is looked up by the handle saved in RequestGetPieceList.
		AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out reqInfo);
		//通信が正常に行かなかったとき
		if (reqInfo.httpInfo.httpSeq.IsError())
		{
			//共通エラー(エラーコード存在せず)の処理
			if (CheckCommonErrorCode(reqInfo))
			{
				return;
			}

			//共通エラー処理
			CommonErrorPopUp(reqInfo);
			// On any error the lists are not filled and the status stays WaitRequest.
			return;
		}

		InitializeList();
	}

	/// <summary>
	/// 共通エラー(エラーコード存在せず)かどうか
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
	{
		//認証トークンエラー
		if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
		{
			// The error code is compared as the enum member's name string; on a match the room
			// changes at once without a message box.
			aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION);
			return true;
		}

		return false;
	}

	/// <summary>
	/// 共通エラーのメッセージBOX表示
	/// </summary>
	private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
	{
		// The message has an empty title and the error code is inserted into localized message
		// 1901; OK leads to CommonErrorPopUpSelOK.
		AppMessageBox.ShowOK
		(
			string.Empty,
			string.Format(AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode()),
			new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/// <summary>
	/// 共通エラーのメッセージBOXを閉じる場合と、エラー起動のリクエストエラーが無い時
	/// </summary>
	private void CommonErrorPopUpSelOK()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		// Leaves the menu through the same room change as the token error in CheckCommonErrorCode.
		aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION);
	}

	private void NormalProcessing()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		SetRno((int)eStatusID.Action);
	}
}
