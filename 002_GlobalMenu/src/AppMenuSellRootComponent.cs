/*
 * Runs the sell menu. It shows the user's characters and abilities in two tabbed lists that can be
 * sorted and paged, and lets up to ten items from either list be picked for one sale. Each frame
 * it recomputes the gold and experience totals, and it opens either the sell confirmation window
 * or the auto-sell window. Work arrives through the shared request queue under REQUEST_NAME.
 * InitFirst loads both list prefabs and queues their setup; the lists answer through OnStandbyMenu
 * and OnInitializedMenu, which move m_rno0 from WaitStanby to Stanby and then to Action. Picks
 * live in m_unit_info, and ChangeListSize mirrors their ids into the lists shared with the list
 * components.
 */
using System.Collections.Generic;
using GlobalMenu;

public class AppMenuSellRootComponent : AppMonoBehaviourBaseMenuExtend {
	public const string REQUEST_NAME = "AppMenuSellRootComponent";
	/// <summary>
	/// Cap on picks for one sale, counting both tabs together. Manual picking and both auto-select
	/// loops stop adding once m_unit_info holds this many, and UpdateSelectItemsInfo skips its work
	/// above it.
	/// </summary>
	public const int SELL_ICON_MAX = 10;

	/// <summary>
	/// Request ids for this component. Each request's req_id holds one of these values, and
	/// UpdateRequest casts it back to this type to choose a handler.
	/// </summary>
	public enum eRequestID {
		InitFirst,
		Initialize,
		ChangeListSize,
		OpenWindow,
		BackMenu,
	}

	private enum eSEType {
		SeOK,
		SeCancel,
	}

	/// <summary>
	/// Values stored in m_rno0 through SetRno. A normal run goes Invalid, then WaitStanby once
	/// InitFirst succeeds, Stanby when both lists report standby, WaitInitialized after Initialize,
	/// and Action once a list reports it is initialized. The sell buttons set SellWindow or
	/// AutoSellWindow so that OpenWindow and CloseWindow know which window is involved. Release
	/// returns the state to Invalid.
	/// </summary>
	public enum eStatusID {
		Invalid,
		WaitStanby,
		Stanby,
		WaitInitialized,
		Action,
		AutoSellWindow,
		SellWindow,
		MenuEnd,
	}

	/// <summary>
	/// Button ids used with the button event manager. Sell, SellAuto, Reset, Sort, Recent and
	/// Latest are registered in the sell menu group. CharacterIcon and AbilityIcon are handed to
	/// the list components as their icon button priority.
	/// </summary>
	public enum eButtonID {
		Sell,
		SellAuto,
		Reset,
		CharacterList,
		AbilityList,
		Sort,
		CharacterIcon,
		AbilityIcon,
		Recent = 301,
		Latest = 302,
	}
	/// <summary>
	/// Tab indices. m_current_tab uses 0 for characters and 1 for abilities, and eMax is the number
	/// of list components that OnStandbyMenu waits for.
	/// </summary>
	public enum eTabID {
		eTabCharacter,
		eTabAbility,
		eMax,
	}

	/// <summary>
	/// Carried as the OpenWindow request data and forwarded to the sell window as sellType. Auto is
	/// used when the picks came from auto-select.
	/// </summary>
	public enum eSellType {
		Normal,
		Auto,
	}

	/// <summary>
	/// Rarity filter for auto-select. Normal picks only rarity N; Rare picks N or R.
	/// </summary>
	public enum eAutoSellType {
		Normal = 0,
		Rare = 1
	}

	/// <summary>
	/// Marks each pick as a character or an ability. The type decides which list component is asked
	/// for the icon and how the stored user_data is cast.
	/// </summary>
	public enum eIconType {
		Character,
		Ability,
	}

	/// <summary>
	/// Callbacks and camera copied from the InitFirst request data. endPrg is called on BackMenu,
	/// and standbyPrg and initializedPrg are forwarded once the lists report in.
	/// </summary>
	private AppMenuSellRootComponent.sSettingInfo m_setting_info;									//!< 設定情報.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject SELL_BUTTON_OBJ;												//!< 売却ボタン.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject ROOT_MENU_OBJ;													//!< 売却ウインドウをぶら下げているルートオブジェクト.

	[UnityEngine.SerializeField]
	private AppMenuSellTabGroup TAB_COM;															//!< タブコンポーネント.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject ABILITY_LIST_OBJ;												//!< スキル一覧オブジェクト.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject CHARACTER_LIST_OBJ;											//!< 武将一覧オブジェクト.
	
	[UnityEngine.SerializeField]
	private AppButtonStyleComponent SORT_BUTTON_OBJ;												//!< ソートボタンオブジェクト.
	
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject SORT_LIST_POS_OBJ;												//!< ソートリストの位置用オブジェクト.
	
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject SORT_PANEL_OBJ;												//!< ソートパネルオブジェクト.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject SELL_AUTO_BUTTON_OBJ;											//!< 自動売却ボタンオブジェクト.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject RESET_BUTTON_OBJ;												//!< リセットボタンオブジェクト.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject ABILITY_BATCH_OBJ;												//!< スキルバッチオブジェクト.
	
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject CHARACTER_BATCH_OBJ;											//!< 武将バッチオブジェクト.

	[UnityEngine.SerializeField]
	private aeNGUILabelExtend GOLD_TEXT_COM;														//!< 金テキストコンポーネント.

	[UnityEngine.SerializeField]
	private aeNGUILabelExtend EXP_TEXT_COM;														//!< 経験値テキストコンポーネント.

	[UnityEngine.SerializeField]
	private AppWindowAutoSell AUTO_SELL_COM;														//!< 自動売却ウインドウコンポーネント.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject RECENT_BUTTON;													//!< 一つ左ボタン.

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject LATEST_BUTTON;													//!< 一つ右ボタン.

	[UnityEngine.SerializeField]
	private aeNGUILabelExtend PAGE_TEXT;															//!< ページテキスト.

	/// <summary>
	/// The current picks, kept in the order they were made. An entry's position plus one is the
	/// marker number shown on its icon.
	/// </summary>
	private AppMenuSellRootComponent.sUnitInfo m_unit_info;											//!< 素材武将情報.

	/// <summary>
	/// Loaded list prefab and its component. Release calls the component's Release and destroys the
	/// object.
	/// </summary>
	private UnityEngine.GameObject m_ability_list_obj;
	private AppMenuAbilityListSellComponent m_ability_list_com;

	private UnityEngine.GameObject m_character_list_obj;
	private AppMenuCharacterListSellComponent m_character_list_com;

	private UnityEngine.GameObject m_auto_sell_obj;
	private AppWindowAutoSell m_auto_sell_com;

	/// <summary>
	/// The sell window component lives on ROOT_MENU_OBJ and is set up through the request queue.
	/// </summary>
	private UnityEngine.GameObject m_sell_window_obj;
	private AppWindowSell m_sell_window_com;

	private AppBatchSettingComponent m_ability_batch_com;											//!< スキルバッチコンポーネント.
	private AppBatchSettingComponent m_character_batch_com;										//!< 武将バッチコンポーネント.

	/// <summary>
	/// Bit mask of the list components that have reported standby: bit 0 is the character list and
	/// bit 1 is the ability list. Release clears it.
	/// </summary>
	private int m_is_initfirst;

	/// <summary>
	/// Selected tab: 0 for characters, 1 for abilities.
	/// </summary>
	private int m_current_tab;
	
	/// <summary>
	/// Index into the matching sort type and sort id arrays. It is read from local data in
	/// InitFirst and saved again on every re-sort.
	/// </summary>
	private int m_ability_sort_type;
	
	private int m_character_sort_type;

	/// <summary>
	/// Zero-based page of each list. The pager arrows move it by one, and each list build clamps
	/// the value it uses to the last page.
	/// </summary>
	private int m_ability_page_index = 0;

	private int m_unit_page_index = 0;

	/// <summary>
	/// The sort menu shows these types and returns the chosen index. CHARACTER_SORT_ID_LIST holds,
	/// at that same index, the sort key actually applied, so both arrays must keep the same length
	/// and order.
	/// </summary>
	private AppSortMenu.eType[] CHARACTER_SORT_TYPE_LIST = new AppSortMenu.eType[] {
		AppSortMenu.eType.CookingPow,
		AppSortMenu.eType.PersonAttr,
		AppSortMenu.eType.Level,
		AppSortMenu.eType.Rarity,
		AppSortMenu.eType.Obtain,
	};
	
	private AppSort.eUnitSort[] CHARACTER_SORT_ID_LIST = new AppSort.eUnitSort[] {
		AppSort.eUnitSort.Atk,
		AppSort.eUnitSort.PersonAttr,
		AppSort.eUnitSort.Level,
		AppSort.eUnitSort.Rarity,
		AppSort.eUnitSort.Obtain,
	};

	/// <summary>
	/// Paired by index with ABILITY_SORT_ID_LIST in the same way as the character arrays.
	/// </summary>
	private AppSortMenu.eType[] ABILITY_SORT_TYPE_LIST = new AppSortMenu.eType[] {
		AppSortMenu.eType.AddParam,
		AppSortMenu.eType.Rarity,
		AppSortMenu.eType.Obtain,
	};
	private AppSort.eAbilitySort[] ABILITY_SORT_ID_LIST = new AppSort.eAbilitySort[] {
		AppSort.eAbilitySort.AddNum,
		AppSort.eAbilitySort.Rarity,
		AppSort.eAbilitySort.Obtain,
	};

	/// <summary>
	/// Full sorted lists from the last build. The visible page is a slice of these, and auto-select
	/// walks them in this order.
	/// </summary>
	private List<AppUnitUserData> m_sort_unit_list = new List<AppUnitUserData>();					//!< ソート結果お武将リスト.
	private List<AppAbilityUserData> m_sort_ability_list = new List<AppAbilityUserData>();		//!< ソート結果スキルリスト.

	/// <summary>
	/// Handed to the list components as selectItemId. ChangeListSize rebuilds them in place, so the
	/// components keep seeing the same list objects.
	/// </summary>
	private List<long> m_select_ability_id = new List<long>();
	private List<long> m_select_character_id = new List<long>();



	public AppMenuSellRootComponent() {
		m_isInitialized = false;
	}

	// Use this for initialization
	private void Awake() {
		// The pick lists are created once here. Release only clears them, so m_unit_info stays
		// usable if the menu is started again.
		m_unit_info.icon_type = new List<eIconType>();
		m_unit_info.user_data = new List<object>();
		m_unit_info.icon = new List<UnityEngine.GameObject>();
		m_unit_info.itemID = new List<long>();
		
		m_isInitialized = false;

	}
	private void Start() {
		
	}
	
	// Update is called once per frame
	private void Update() {
		// Requests are handled before the totals and badges are recomputed, so both reflect the
		// picks as they stand after this frame's requests.
		this.UpdateRequest();
		this.UpdateSelectItemsInfo();
		this.UpdateBatch();
		
		if((eStatusID)m_rno0 == eStatusID.Action)
		{
			// While the menu is in Action with nothing picked, AppMenuCheckDateLine.Check(false)
			// runs every frame. Once anything is picked, the call is skipped.
			if(m_unit_info.icon.Count == 0)
			{
				AppMenuCheckDateLine.Check(false);
			}
		}

	}

	public override void OnDestroy() {
		base.OnDestroy();

	}

	/**
	 * リソースなどの解放.
	 */
	public void Release() {
		// Markers must be hidden before m_unit_info is cleared, because ResetAllSelectItem finds
		// the icons through the stored ids.
		ResetAllSelectItem();
		m_unit_info.Clear();
		m_select_ability_id.Clear();
		m_select_character_id.Clear();
		DeleteButtonEventGroup();

		if( TAB_COM != null ) {
			TAB_COM.Release();
		}
		
		if( m_auto_sell_com != null ) {
			m_auto_sell_com.Release();
			m_auto_sell_com = null;
		}
		
		if( m_auto_sell_obj != null ) {
			AppShareCacheObject.Instance().DeleteObject( m_auto_sell_obj );
			m_auto_sell_obj = null;
		}
		
		if( m_sell_window_com != null ) {
			m_sell_window_com.Release();
			m_sell_window_com = null;
		}
		
		if( m_sell_window_obj != null ) {
			AppShareCacheObject.Instance().DeleteObject( m_sell_window_obj );
			m_sell_window_obj = null;
		}

		if( m_ability_list_com != null )
		{
			m_ability_list_com.Release();
			m_ability_list_com = null;
		}
		if( m_ability_list_obj != null )
		{
			UnityEngine.Object.Destroy( m_ability_list_obj );
			m_ability_list_obj = null;
		}
		if( m_character_list_com != null )
		{
			m_character_list_com.Release();
			m_character_list_com = null;
		}
		if( m_character_list_obj != null )
		{
			UnityEngine.Object.Destroy( m_character_list_obj );
			m_character_list_obj = null;
		}

		// Clearing the standby mask and the initialized flag, and setting the state to Invalid,
		// lets a later InitFirst pass its guards again.
		m_is_initfirst = 0;
		
		m_isInitialized = false;
		
		
		SetRno( (int)eStatusID.Invalid, 0, 0 );
		SetMenuStatusID( eMenuStatusID.Invalid );
	}
	
	//リクエスト管理.
	private void UpdateRequest() {
		// Reads requests for REQUEST_NAME until Get returns false, so every request queued so far
		// is handled in the same frame, in the order Get returns them.
		AppRequestInfoFactory.stRequestInfo request_info = new AppRequestInfoFactory.stRequestInfo();
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref request_info ) ) {
			AppMenuSellRootComponent.eRequestID req_id = (AppMenuSellRootComponent.eRequestID)request_info.detail.req_id;
			
			switch( req_id ) {
			case AppMenuSellRootComponent.eRequestID.InitFirst:
				InitFirst( request_info.detail.data );
				break;
			case AppMenuSellRootComponent.eRequestID.Initialize:
				Initialize( request_info.detail.data );
				break;
			case AppMenuSellRootComponent.eRequestID.OpenWindow:
				this.OpenWindow( request_info.detail.data );
				break;
			case AppMenuSellRootComponent.eRequestID.BackMenu:
				// BackMenu is ignored until Initialize has run. After that, the owner's endPrg is
				// told and the state drops back to Stanby.
				if( !m_isInitialized ) break;
				if( m_setting_info.endPrg != null ) m_setting_info.endPrg( this );
				SetRno( (int)eStatusID.Stanby, 0, 0 );
				break;
			}
		}
	}

	//初回初期化.
	public override void InitFirst( object data ) {
		// Setup happens at most once per cycle. The method returns if the menu is already
		// initialized or the state has left Invalid, and any failed step below returns early with
		// the state still Invalid, so nothing advances.
		if( m_isInitialized ) {
			return;
		}

		if( m_rno0 != (int)eStatusID.Invalid ) {
			return;
		}

		// The request data is unboxed as sSettingInfo, so data of another type makes the cast
		// throw. Set then copies its fields.
		m_setting_info.Set( (AppMenuSellRootComponent.sSettingInfo)data );

		AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.CharacterList,null);

		if( !this.InitPager() ) {
			return;
		}

		// For each list, the prefab is loaded, its component fetched and a setup request queued.
		// The component answers later through OnStandbyMenu, OnInitializedMenu and OnEndMenu.
		m_ability_list_obj = aeResource.Load<UnityEngine.GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/Sell/SellAbilityListRoot", true );
		if( m_ability_list_obj == null ) {
			return;
		}
		m_ability_list_com = m_ability_list_obj.GetComponent<AppMenuAbilityListSellComponent>();
		if( m_ability_list_com == null ) {
			return;
		}
		
		m_ability_list_com.SetActive( true );
		
		AppMenuAbilityListSellComponent.sSettingInfo ability_list_com_info = new AppMenuAbilityListSellComponent.sSettingInfo();
		ability_list_com_info.cam = m_setting_info.cam;
		ability_list_com_info.parent = this.ABILITY_LIST_OBJ;
		ability_list_com_info.panelDepth = 1;
		// The icon button priority comes from eButtonID. Group priority 129 matches a group that
		// InitFirstButtonEvent creates with a long-press handler; the character list uses 128 the
		// same way.
		ability_list_com_info.btnPrio = (int)AppMenuSellRootComponent.eButtonID.AbilityIcon;
		ability_list_com_info.btnGpPrio =129;
		ability_list_com_info.standbyPrg = this.OnStandbyMenu;
		ability_list_com_info.initializedPrg = this.OnInitializedMenu;
		ability_list_com_info.backEndPrg = this.OnBackEndMenu;
		ability_list_com_info.endPrg = this.OnEndMenu;
		ability_list_com_info.iconType = AppMenuAbilityIcon.eType.abilitySell;
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityListSellComponent", (int)AppMenuAbilityListSellComponent.eRequestID.InitFirst, ability_list_com_info );
		
		
		m_character_list_obj = aeResource.Load<UnityEngine.GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/Sell/SellCharacterListRoot", true );
		if( m_character_list_obj == null ) {
			return;
		}
		m_character_list_com = m_character_list_obj.GetComponent<AppMenuCharacterListSellComponent>();
		if( m_character_list_com == null ) {
			return;
		}
		
		m_character_list_com.SetActive( true );
		
		AppMenuCharacterListSellComponent.sSettingInfo character_list_com_info = new AppMenuCharacterListSellComponent.sSettingInfo();
		character_list_com_info.cam = m_setting_info.cam;
		character_list_com_info.parent = this.CHARACTER_LIST_OBJ;
		character_list_com_info.panelDepth = 1;
		character_list_com_info.btnPri = (int)AppMenuSellRootComponent.eButtonID.CharacterIcon;
		character_list_com_info.btnGpPri = 128;
		character_list_com_info.standbyPrg = this.OnStandbyMenu;
		character_list_com_info.initializedPrg = this.OnInitializedMenu;
		character_list_com_info.backEndPrg = this.OnBackEndMenu;
		character_list_com_info.endPrg = this.OnEndMenu;
		character_list_com_info.iconPath = "Prefabs/Menu/Sell/SellCharacterListItem";
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterListSellComponent", (int)AppMenuCharacterListSellComponent.eRequestID.InitFirst, character_list_com_info );
		// The sort panel stays hidden until OnInitializedMenu shows it.
		SORT_PANEL_OBJ.SetActive(false);
		if( !this.InitFirstAutoWindow() ) {
			return;
		}
		
		if( !this.InitFirstSellWindow() ) {
			return;
		}
		
		if( !this.InitFirstButtonEvent() ) {
			return;
		}
		
		if( !this.InitBatchComponent() ) {
			return;
		}
		
		m_current_tab = 0;
		m_ability_sort_type = AppLocalDataContainer.GetInstance().GetSortType( AppLocalDataContainer.eSortType.SellAbility );
		// During the tutorial, the character sort is forced to the position of Obtain in
		// CHARACTER_SORT_ID_LIST instead of the saved type. With the current array that position
		// is 4.
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
		{
			int idx = 0;
			foreach(AppSort.eUnitSort item in CHARACTER_SORT_ID_LIST)
			{
				if(item == AppSort.eUnitSort.Obtain)
				{
					break;
				}
				idx++;
			}
			m_character_sort_type = idx;
		}
		else
		{
			m_character_sort_type = AppLocalDataContainer.GetInstance().GetSortType( AppLocalDataContainer.eSortType.SellChar );
		}
		// From here the menu waits in WaitStanby until both lists report standby.
		SetRno( (int)eStatusID.WaitStanby, 0, 0 );
	}

	//ボタンイベント初回初期化.
	private bool InitFirstButtonEvent() {
		// Each of the three groups is created only if it is not yet registered. The menu group
		// handles taps only, while 129 and 128, used by the ability and character icons, also get
		// OnLongPressButton. Taps in all three groups go to OnSelectButton.
		int group_id = (int)AppBtnEventGpPri.ePri.SellMenu;
		
		if( !AppButtonEventManager.Instance().IsRegistGroupPri( group_id ) ) {
			AppButtonEventManager.Instance().CreateGroup( group_id, this.OnSelectButton, null, 0.6f );
		}
		
		if( !AppButtonEventManager.Instance().IsRegistGroupPri( 129 ) ) {
			AppButtonEventManager.Instance().CreateGroup( 129, this.OnSelectButton, this.OnLongPressButton, 0.6f );
		}

		if( !AppButtonEventManager.Instance().IsRegistGroupPri( 128 ) ) {
			AppButtonEventManager.Instance().CreateGroup( 128, this.OnSelectButton, this.OnLongPressButton, 0.6f );
		}
		
		// Each button is registered only if it is assigned in the inspector; unassigned buttons
		// are skipped without failing.
		if( SELL_BUTTON_OBJ != null ) {
			AppButtonEventManager.Instance().RegistButton( group_id, (int)AppMenuSellRootComponent.eButtonID.Sell, SELL_BUTTON_OBJ );
		}
		
		if( SELL_AUTO_BUTTON_OBJ != null ) {
			AppButtonEventManager.Instance().RegistButton( group_id, (int)AppMenuSellRootComponent.eButtonID.SellAuto, SELL_AUTO_BUTTON_OBJ );
		}
		
		if( RESET_BUTTON_OBJ != null ) {
			AppButtonEventManager.Instance().RegistButton( group_id, (int)AppMenuSellRootComponent.eButtonID.Reset, RESET_BUTTON_OBJ );
		}
		
		if( SORT_BUTTON_OBJ != null ) {
			AppButtonEventManager.Instance().RegistButton( group_id, (int)AppMenuSellRootComponent.eButtonID.Sort, SORT_BUTTON_OBJ.gameObject );
		}
		
		if( RECENT_BUTTON != null ) {
			AppButtonEventManager.Instance().RegistButton( group_id, (int)AppMenuSellRootComponent.eButtonID.Recent, RECENT_BUTTON );
		}
		
		if( LATEST_BUTTON != null ) {
			AppButtonEventManager.Instance().RegistButton( group_id, (int)AppMenuSellRootComponent.eButtonID.Latest, LATEST_BUTTON );
		}
		
		return true;
	}
	
	//タブグループの初期化.
	private void InitTabGroup( int index ) {
		// first_select_index restores the tab last shown, and OnSelectTab receives later tab
		// choices.
		if( TAB_COM == null ) {
			return;
		}
		
		AppModuleTabGroup.stSettingInfo setting_info = new AppModuleTabGroup.stSettingInfo();
		
		setting_info.call_back_select = this.OnSelectTab;
		setting_info.first_select_index = index;
		
		TAB_COM.Initialize( setting_info );
	}
	
	//ボタングループの削除.
	private void DeleteButtonEventGroup() {
		// Deletes the same three groups that InitFirstButtonEvent creates.
		int group_id = (int)AppBtnEventGpPri.ePri.SellMenu;
		AppButtonEventManager.Instance().DeleteGroup( group_id );
		AppButtonEventManager.Instance().DeleteGroup( 129 ); 
		AppButtonEventManager.Instance().DeleteGroup( 128 ); 
	}
	
	//自動売却ウインドウの初回初期化.
	private bool InitFirstAutoWindow() {
		// Uses the inspector-assigned window directly, and a missing one makes InitFirst stop. Its
		// end callback is OnEndMenu, the same one the sell window uses.
		if( AUTO_SELL_COM == null ) {
			return false;
		}
		
		m_auto_sell_com = AUTO_SELL_COM;
		
		AppWindowAutoSell.sSettingInfo setting_info = new AppWindowAutoSell.sSettingInfo();
		setting_info.gpPri = 131;
		setting_info.endPrg = this.OnEndMenu;
		m_auto_sell_com.InitFirst( setting_info );
		
		return true;
	}
	
	//売却ウインドウの初回初期化.
	private bool InitFirstSellWindow() {
		// Returns false if a sell window object already exists. The AppWindowSell component is
		// taken from ROOT_MENU_OBJ or added to it, and its setup goes through the request queue
		// rather than a direct call.
		if( m_sell_window_obj != null ) {
			return false;
		}
		
		if( ROOT_MENU_OBJ == null ) {
			return false;
		}
		
		m_sell_window_com = aeGameObject.GetComponent<AppWindowSell>( ROOT_MENU_OBJ );
		
		if( m_sell_window_com == null ) {
			m_sell_window_com = aeGameObject.AddComponent<AppWindowSell>( ROOT_MENU_OBJ );
		}
		
		AppWindowSell.sSettingInfo window_info = new AppWindowSell.sSettingInfo();
		window_info.gpPri = 131;
		window_info.endPrg = this.OnEndMenu;
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppWindowSell", (int)AppWindowSell.eRequestID.InitFirst, window_info );
		
		return true;
	}
	
	//バッチコンポーネントの初回初期化.
	private bool InitBatchComponent() {
		// Both badge objects and their AppBatchSettingComponent must be present; otherwise
		// InitFirst stops before reaching WaitStanby.
		if( ABILITY_BATCH_OBJ == null ) {
			return false;
		}
		
		if( CHARACTER_BATCH_OBJ == null ) {
			return false;
		}
     	
		m_ability_batch_com = ABILITY_BATCH_OBJ.GetComponent<AppBatchSettingComponent>();
		if( m_ability_batch_com == null ) {
			return false;
		}
	
		m_character_batch_com = CHARACTER_BATCH_OBJ.GetComponent<AppBatchSettingComponent>();
		if( m_character_batch_com == null ) {
			return false;
		}
		
		return true;
	}
	
	//ソートメニューの初期化.
	private bool InitSorMenu() {
		// Builds the sort menu for the current tab. Any tab value other than 0 or 1 returns false
		// and leaves the sort menu untouched.
		if( m_current_tab == 0 ) {
			return this.InitCharacterSortMenu();
		}
		else if( m_current_tab == 1 ) {
			return this.InitAbilitySortMenu();
		}
		return false;
	}
	
	//ページャーの初期化.
	private bool InitPager()
	{
		//ボタン非表示にしておく
		this.RECENT_BUTTON.SetActive( false );
		this.LATEST_BUTTON.SetActive( false );
		// The page text starts empty and is filled by UpdatePager when a list is built. This
		// method always returns true.
		this.PAGE_TEXT.text = string.Empty;
		this.PAGE_TEXT.SetDimensions();
		return true;
	}
	
	//ページャーの更新.
	private void UpdatePager( int page_index, int max_page)
	{
		// Both page_index and max_page are zero-based. The left arrow shows only above page 0, and
		// the right arrow only before the last page. For example, with 25 items and 10 per page,
		// max_page is 2, so page 0 shows only the right arrow and the text reads 1, the localized
		// separator, then 3.
		bool is_active_recent = (page_index)>0;
		bool is_active_latest = (page_index)<max_page;
		
		//矢印
		this.RECENT_BUTTON.SetActive( is_active_recent );
		if( is_active_recent )
		{
			AppModuleSpriteHelper.SetActiveButtonStyle(this.RECENT_BUTTON,true);
		}
		this.LATEST_BUTTON.SetActive( is_active_latest );
		if( is_active_latest )
		{
			AppModuleSpriteHelper.SetActiveButtonStyle(this.LATEST_BUTTON,true);
		}
		
		//ページ表示
		this.PAGE_TEXT.text = (page_index+1) +  AppLocalize.GetInstance().GetMsg( 213 ) + (max_page+1);
		this.PAGE_TEXT.SetDimensions();
	}

	//武将ソートメニューの初期化.
	private bool InitCharacterSortMenu() {
		AppSortMenu.sSettingInfo sort_info = new AppSortMenu.sSettingInfo();
		sort_info.rootPos = SORT_LIST_POS_OBJ.transform.localPosition;
		sort_info.typeList = CHARACTER_SORT_TYPE_LIST;
		sort_info.selIndex = m_character_sort_type;
		sort_info.space = 20.0f;
		// The clip height is the icon height times the number of types, plus space times that
		// number, minus 1.0. For the five character types that is five icon heights plus 99.
		sort_info.clipSize = new UnityEngine.Vector2( sort_info.iconSize.x, ( sort_info.iconSize.y * sort_info.typeList.Length ) + ( sort_info.space * sort_info.typeList.Length - 1.0f ) );
		sort_info.prg = this.OnSelSortButton;
		
		AppSortMenu.Instance().Initialize( sort_info );
		// The button label is read back from the sort menu after Initialize has applied selIndex,
		// so it names the sort currently in use.
		SORT_BUTTON_OBJ.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0 );
		SORT_BUTTON_OBJ.SetActive( true );
		return true;
	}
	
	//素材ソートメニューの初期化.
	private bool InitAbilitySortMenu() {
		AppSortMenu.sSettingInfo sort_info = new AppSortMenu.sSettingInfo();
		sort_info.rootPos = SORT_LIST_POS_OBJ.transform.localPosition;
		sort_info.typeList = ABILITY_SORT_TYPE_LIST;
		sort_info.selIndex = m_ability_sort_type;
		sort_info.space = 20.0f;
		sort_info.clipSize = new UnityEngine.Vector2( sort_info.iconSize.x, ( sort_info.iconSize.y * sort_info.typeList.Length ) + ( sort_info.space * sort_info.typeList.Length - 1.0f ) );
		sort_info.prg = this.OnSelSortButton;
		
		AppSortMenu.Instance().Initialize( sort_info );
		SORT_BUTTON_OBJ.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0 );
		SORT_BUTTON_OBJ.SetActive( true );
		return true;
	}

	//手持ちデータの初期化.
	public override void Initialize( object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null )
	{
		// Order matters here. The tab group and sort menu are set for m_current_tab, Reset drops
		// any picks, and only the visible list is rebuilt and shown. The state becomes
		// WaitInitialized and moves to Action when a list calls OnInitializedMenu. The data and
		// callback arguments are not read.
		this.InitTabGroup( m_current_tab );
		this.Reset();
		this.InitSorMenu();
		
		if( m_current_tab == 0 ) {
			InitializeCharacterList();
			m_character_list_com.Show();
			m_ability_list_com.Hide();
		}
		else if( m_current_tab == 1 ) {
			InitializeAbilityList();
			m_ability_list_com.Show();
			m_character_list_com.Hide();
		}

		m_isInitialized = true;
		SetRno( (int)eStatusID.WaitInitialized, 0, 0 );
		SetMenuStatusID( eMenuStatusID.Active );
	}
	
	//素材リストの初期化.
	private void InitializeAbilityList() {
		// The list prefab is reparented under its inspector anchor with zero position and unit
		// scale before the user data is read. With no user data, the list is left unbuilt.
		m_ability_list_obj.transform.parent = ABILITY_LIST_OBJ.transform;
		m_ability_list_obj.transform.localPosition = new UnityEngine.Vector3( 0, 0, 0 );
		m_ability_list_obj.transform.localScale = new UnityEngine.Vector3( 1, 1, 1 );
		AppUserData user = AppApplicationManager.GetUserDataInstance();
		if( user == null ) {
			return;
		}

		List<AppAbilityUserData> ability_list = new List<AppAbilityUserData>();
		// A copy of the user's list is sorted by the selected key and kept in m_sort_ability_list
		// for paging and auto-select.
		ability_list.AddRange( user.GetIndepAbilityList() );
		m_sort_ability_list = AppSort.Ability( ability_list, ABILITY_SORT_ID_LIST[m_ability_sort_type] );

		List<AppAbilityUserData> albility_list_src = m_sort_ability_list;
		int page_index_bak = this.m_ability_page_index;
		int listCount = AppModuleConstHelper.GetUnitAbilityListItems();
		// max_page is the last zero-based page. With C# integer division an empty list gives
		// (0-1)/n = 0, so there is one empty page. Example: 23 items at 10 per page give max_page
		// 2, and a stored page of 5 is clamped to 2, showing items 20 to 22.
		int max_page = ((albility_list_src.Count-1)/AppModuleConstHelper.GetUnitAbilityListItems());
		if(page_index_bak>max_page){
			page_index_bak = max_page;
		}
		int a_index = (page_index_bak)*listCount;
		AppMenuAbilityListSellComponent.sTableInfo table_info = new AppMenuAbilityListSellComponent.sTableInfo();
		table_info.abilityList = new List<AppAbilityUserData>();
		// Copies at most listCount items starting at a_index, so the last page may be shorter.
		for(int i=a_index;i<albility_list_src.Count && i<a_index+listCount;i++)
		{
			table_info.abilityList.Add(albility_list_src[i]);
		}
		
		this.UpdatePager(page_index_bak,max_page);
		
		// The shared id list lets the list component mark the picks that appear on this page.
		table_info.selectItemId = m_select_ability_id;
		m_ability_list_com.Initialize( table_info );
	}
	
	//武将リストの初期化.
	private void InitializeCharacterList() {
		// Builds the page the same way as InitializeAbilityList, and also passes the sort key to
		// the character list.
		m_character_list_obj.transform.parent = CHARACTER_LIST_OBJ.transform;
		m_character_list_obj.transform.localPosition = new UnityEngine.Vector3( 0, 0, 0 );
		m_character_list_obj.transform.localScale = new UnityEngine.Vector3( 1, 1, 1 );
		AppUserData user = AppApplicationManager.GetUserDataInstance();
		if( user == null ) {
			return;
		}

		List<AppUnitUserData> unit_list = new List<AppUnitUserData>();
		unit_list.AddRange( user.GetUnitList() );
		m_sort_unit_list = AppSort.Unit( unit_list, CHARACTER_SORT_ID_LIST[m_character_sort_type] );
		

		List<AppUnitUserData> database_src = m_sort_unit_list;
		int page_index_bak = this.m_unit_page_index;
		int listCount = AppModuleConstHelper.GetUnitAbilityListItems();
		int max_page = ((database_src.Count-1)/AppModuleConstHelper.GetUnitAbilityListItems());
		if(page_index_bak>max_page){
			page_index_bak = max_page;
		}
		int index = (page_index_bak)*listCount;
		AppMenuCharacterListSellComponent.sTableInfo table_info = new AppMenuCharacterListSellComponent.sTableInfo();
		table_info.unitList = new List< AppUnitUserData >();
		for(int i=index;i<database_src.Count && i<index+listCount;i++)
		{
			table_info.unitList.Add(database_src[i]);
		}

		this.UpdatePager(page_index_bak,max_page);
		
		table_info.selectItemId		= m_select_character_id;
		table_info.sortType			= CHARACTER_SORT_ID_LIST[m_character_sort_type];
		m_character_list_com.Initialize( table_info );
	}
	
	//武将詳細スキルの初期化.
	private void InitializeAbilityDetailCom() {
		AppMenuAbilityDetailComponent.sDetailInfo detail_info = new AppMenuAbilityDetailComponent.sDetailInfo();
		detail_info.mode = AppMenuAbilityDetailComponent.eMode.Normal;
		detail_info.abilityInfo.abilityUserData = null;
		detail_info.abilityInfo.iconAtlas = null;
		
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityDetailComponent", (int)AppMenuAbilityDetailComponent.eRequestID.Initialize, detail_info );
	}
	
	//武将詳細の初期化.
	private void InitializeCharacterDetailCom() {
	}

	//ウインドウオープンリクエスト.
	private void OpenWindow( object data ) {
		// The window is chosen by the state set before the request was queued. For the sell
		// window, the picks are copied into arrays, giving the window a snapshot in pick order.
		// data is the boxed eSellType, and null means Normal.
		if( m_rno0 == (int)eStatusID.SellWindow ) {
			AppWindowSell.sUnitInfo sell_info = new AppWindowSell.sUnitInfo();
			sell_info.iconObj = m_unit_info.icon.ToArray();
			sell_info.typeList = m_unit_info.icon_type.ToArray();
			sell_info.user_data_list = m_unit_info.user_data.ToArray();
			sell_info.sellType = ( data == null ) ? AppMenuSellRootComponent.eSellType.Normal : (AppMenuSellRootComponent.eSellType)System.Convert.ToInt32( data );
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppWindowSell", (int)AppWindowSell.eRequestID.Initialize, sell_info );
		}
		else if( m_rno0 == (int)eStatusID.AutoSellWindow ) {
			// The auto-sell window gets two callbacks. Whichever one it calls fills the picks and
			// may switch to the sell window through OnAutoSell. data is not read in this branch.
			AppWindowAutoSell.sCallbackInfo info = new AppWindowAutoSell.sCallbackInfo();
			info.normalPrg = OnAutoSellNormal;
			info.rarePrg = OnAutoSellRare;
			
			m_auto_sell_com.Initialize(info);
		}
	}
	
	//ウインドウクローズ.
	private void CloseWindow() {
		switch( (eStatusID)m_rno0 ) {
		case eStatusID.SellWindow:
			// After a completed sale, both lists are flagged to wait for initialization and
			// Initialize rebuilds the current tab, which also clears the picks. Without a sale,
			// the picks stay as they were.
			if( m_sell_window_com.IsSold() ) {
				m_character_list_com.SetWaitInitialize();
				m_ability_list_com.SetWaitInitialize();
				
				Initialize();
			}

			// In the tutorial, closing the sell window turns on the filter for all main buttons,
			// turns it off for Deck, and shows a navigation message with an arrow.
			if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
			{
				AppGlobalMenu.Instance().ShowBackFilter(eBackFilterFlgID.Normal);
				AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
				AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
				AppGlobalMenu.Instance().SetMainBtnFilter(eButtonTypeID.Deck,false);
				aeList<string> szMsgList = new aeList<string>(32);
				szMsgList.Add(AppLocalize.GetInstance().GetMsg(3007));
				
				AppModuleNavi.stNaviInfo strNaviInfo = new AppModuleNavi.stNaviInfo(
					AppModuleNavi.eNaviIconType.CharacterA,		// キャラクターアイコンタイプ
					AppModuleNavi.eNaviMessageType.Right,						//!< 吹き出しのタイプ.
					szMsgList.ToArray(),										//!< メッセージ.
					new UnityEngine.Vector3(-330f,-530f,0f)
				);
				AppModuleNavi.stArrowInfo navi_arrow = new AppModuleNavi.stArrowInfo( 
					true , 
					AppModuleNavi.eArrowIconType.Default ,
					AppModuleNavi.GetGlobalMenuChrButtonArrowPos() , 
					new UnityEngine.Vector3( 0 , 0 , -90.0f ) );//!< 向き.
				AppModuleNavi.ShowStayNavi( strNaviInfo , new AppModuleNavi.stFilterInfo( false ) , navi_arrow );
			}
			break;
		case eStatusID.AutoSellWindow:
			break;
		}
	}
	
	//タブ選択のコールバック.
	private void OnSelectTab( int index ) {
		// A list whose component is not yet Active gets a full build. An active list is re-sorted
		// with its stored sort type, which rebuilds the page and rebinds picks through
		// ReInsertIcon. The sort menu is then rebuilt for the new tab and the other list hidden;
		// picks from both tabs survive the switch.
		if( index == 0 ) {
			m_current_tab = 0;
			if( m_character_list_com.GetMenuStatusID() != eMenuStatusID.Active ) {
				InitializeCharacterList();
			}
			else {
				this.SortCharacterIcon( m_character_sort_type );
			}
			m_character_list_com.Show();
			this.InitCharacterSortMenu();
			m_ability_list_com.Hide();
		}
		else if( index == 1 ) {
			m_current_tab = 1;
			if( m_ability_list_com.GetMenuStatusID() != eMenuStatusID.Active ) {
				InitializeAbilityList();
			}
			else {
				this.SortAbilityIcon( m_ability_sort_type );
			}
			m_ability_list_com.Show();
			this.InitAbilitySortMenu();
			m_character_list_com.Hide();
		}
	}
	
	//ボタン選択.
	private void OnSelectButton( UnityEngine.GameObject button ) {
		// One handler serves all three button groups. The fixed buttons are tested first, and any
		// other object is treated as an icon of the current tab.
		if( SELL_BUTTON_OBJ.Equals( button ) ) {
			// The state is set before OpenWindow is queued because OpenWindow chooses the window
			// from m_rno0.
			SetRno( (int)eStatusID.SellWindow, 0, 0 );
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.OpenWindow, AppMenuSellRootComponent.eSellType.Normal );
		}
		else if( SELL_AUTO_BUTTON_OBJ.Equals( button ) ) {
			SetRno( (int)eStatusID.AutoSellWindow, 0, 0 );
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.OpenWindow, AppMenuSellRootComponent.eSellType.Auto );
		}
		else if( RESET_BUTTON_OBJ.Equals( button ) ) {
			this.Reset();
		}
		else if( SORT_BUTTON_OBJ.gameObject.Equals( button ) ) {
			AppSortMenu.Instance().Show();
		}
		else if(RECENT_BUTTON.Equals (button)){
			// The arrows only appear when the neighbouring page exists, so the index moves within
			// range. The re-sort then rebuilds the page at the new index.
			if(this.m_current_tab == 0){
				this.m_unit_page_index -- ;
				SortCharacterIcon( m_character_sort_type );
			}else{
				this.m_ability_page_index -- ;
				SortAbilityIcon( m_ability_sort_type );
			}
		}
		else if(LATEST_BUTTON.Equals (button)){
			if(this.m_current_tab == 0){
				this.m_unit_page_index ++;
				SortCharacterIcon( m_character_sort_type );
			}else{
				this.m_ability_page_index ++;
				SortAbilityIcon( m_ability_sort_type );
			}
		}
		else if( m_current_tab == 0 ) {
			SelectCharacterIcon( button );
		}
		else if( m_current_tab == 1 ) {
			SelectAbilityIcon( button );
		}
	}
	
	//武将アイコンの選択.
	private void SelectCharacterIcon( UnityEngine.GameObject button )
	{
		// Favorites and characters attached to a deck cannot be picked: the cancel sound plays and
		// nothing changes.
		AppMenuUnitFaceIcon menu_face_icon = button.GetComponent<AppMenuUnitFaceIcon>();
		if( menu_face_icon == null ) {
			return;
		}
		
		if( menu_face_icon.GetSettingInfo().unitInfo.unitData.IsFavorite() || menu_face_icon.GetSettingInfo().unitInfo.unitData.GetIsAttachedDeck() ) {
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
			return;
		}

		long user_unit_id = menu_face_icon.GetSettingInfo().unitInfo.unitData.GetUserUnitId();
		// Tapping an already-picked character removes it, and SetSelectNo renumbers the remaining
		// markers. During the tutorial, removal is blocked.
		int item_index = m_unit_info.IndexOf( user_unit_id, AppMenuSellRootComponent.eIconType.Character );
		if( item_index >= 0 ) {
			if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false){return;}
			m_unit_info.RemoveAt( item_index );
			menu_face_icon.HideFilter();
			menu_face_icon.HideMarker();
			this.SetSelectNo();
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
		}
		else {
			// New picks stop silently at SELL_ICON_MAX. During the tutorial only the character
			// with unit id 5143 can be picked, and picking it shows the next guide message.
			if( m_unit_info.icon.Count >= AppMenuSellRootComponent.SELL_ICON_MAX ) {
				return;
			}
			if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false)
			{
				if(button.GetComponent<AppMenuUnitFaceIcon>().GetUnitInfo().unitData.GetUnitId() != 5143)
				{
					aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
					return;
				}
				aeList<string> szMsgList = new aeList<string>(32);
				szMsgList.Add(AppLocalize.GetInstance().GetMsg(3006));
				
				AppModuleNavi.stNaviInfo strNaviInfo = new AppModuleNavi.stNaviInfo(
					AppModuleNavi.eNaviIconType.CharacterA,		// キャラクターアイコンタイプ
					AppModuleNavi.eNaviMessageType.Right,						//!< 吹き出しのタイプ.
					szMsgList.ToArray(),										//!< メッセージ.
					new UnityEngine.Vector3(-330f,-350f,0f)
				);
				AppModuleNavi.stArrowInfo stArrowInfo = new AppModuleNavi.stArrowInfo( 
					true , 
					AppModuleNavi.eArrowIconType.Default ,
					new UnityEngine.Vector3(0,-550f,0) , 
					new UnityEngine.Vector3( 0 , 0 , -90.0f ) );//!< 向き.
				AppModuleNavi.ShowStayNavi( strNaviInfo , new AppModuleNavi.stFilterInfo( false ) , stArrowInfo );
			}
			
			// The icon object and user data come from the list component by user unit id; if
			// either is missing, the tap is dropped without feedback. The marker shows the new
			// pick count, so the tenth pick shows 10.
			UnityEngine.GameObject atlas_obj = m_character_list_com.GetAtlasObj( user_unit_id );
			AppUnitUserData user_data = m_character_list_com.GetUserData( user_unit_id );
			
			if( atlas_obj == null || user_data == null ) {
				return;
			}
			
			m_unit_info.Add( AppMenuSellRootComponent.eIconType.Character, user_data, atlas_obj, user_data.GetUserUnitId() );
			
			menu_face_icon.ShowFilter();
			menu_face_icon.ShowMarker( m_unit_info.icon.Count );
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
		}
		// Reached after any add or remove, this mirrors the picks into the id lists that the list
		// components read. The early returns above skip it because they change nothing.
		ChangeListSize();
	}
	
	//素材アイコンの選択.
	private void SelectAbilityIcon( UnityEngine.GameObject button ) {
		// Works the same way as SelectCharacterIcon with three differences: only favorites are
		// refused, removal is always allowed, and there is no tutorial restriction.
		AppMenuAbilityIcon menu_ability_icon = button.GetComponent<AppMenuAbilityIcon>();
		if( menu_ability_icon == null ) {
			return;
		}
		
		if( menu_ability_icon.GetSettingInfo().abilityData.IsFavorite() ) {
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
			return;
		}
		
		long user_ability_id = menu_ability_icon.GetSettingInfo().abilityData.GetUserAbilityId();
		
		int item_index = m_unit_info.IndexOf( user_ability_id, AppMenuSellRootComponent.eIconType.Ability );
		if( item_index >= 0 ) {
			m_unit_info.RemoveAt( item_index );

			menu_ability_icon.HideFilterObj();
			menu_ability_icon.HideMarker();
			this.SetSelectNo();
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
		}
		else {
			if( m_unit_info.icon.Count >= AppMenuSellRootComponent.SELL_ICON_MAX ) {
				return;
			}
			
			UnityEngine.GameObject atlas_obj = m_ability_list_com.GetAtlasObj( user_ability_id );
			AppAbilityUserData user_data = m_ability_list_com.GetUserData( user_ability_id );
			
			if( atlas_obj == null || user_data == null ) {
				return;
			}
			
			m_unit_info.Add( AppMenuSellRootComponent.eIconType.Ability, user_data, atlas_obj, user_data.GetUserAbilityId() );
			
			menu_ability_icon.ShowFilterObj();
			menu_ability_icon.ShowMarker( m_unit_info.icon.Count );
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
		}
		ChangeListSize();
	}
	
	//ボタンのロングプレス.
	private void OnLongPressButton( UnityEngine.GameObject button ) {
		// Long presses on the sell, auto-sell and sort buttons do nothing, and every long press is
		// ignored during the tutorial. Otherwise the pressed icon's data is queued to
		// AppMenuSellComponent to open a character or ability detail view.
		if( SELL_BUTTON_OBJ.Equals( button ) || 
		    SELL_AUTO_BUTTON_OBJ.Equals( button ) ||
		    SORT_BUTTON_OBJ.gameObject.Equals( button ) ) {
			return;
		}
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false){return;}
		if( m_current_tab == 0 ) {
			AppMenuUnitFaceIcon menu_face_icon = button.GetComponent<AppMenuUnitFaceIcon>();
			if( menu_face_icon == null ) {
				return;
			}
			
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuSellComponent", (int)AppMenuSellComponent.eRequestID.TransCharacterDetail, menu_face_icon.GetUnitInfo() );
		}
		else if( m_current_tab == 1 ) {
			AppMenuAbilityIcon menu_ability_icon = button.GetComponent<AppMenuAbilityIcon>();
			if( menu_ability_icon == null ) {
				return;
			}
			
			AppMenuAbilityDetailComponent.sAbilityInfo ability_info = new AppMenuAbilityDetailComponent.sAbilityInfo();
			ability_info.abilityUserData = menu_ability_icon.GetSettingInfo().abilityData;
			ability_info.iconAtlas = menu_ability_icon.GetSettingInfo().iconObj;
			
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuSellComponent", (int)AppMenuSellComponent.eRequestID.TransAbilityDetail, ability_info );
		}
	}
	
	//Standby時のコールバック.
	private void OnStandbyMenu( System.Object obj ) {
		// Reports count only while waiting for standby. Each list sets its own bit, and the loop
		// counts set bits upward from bit 0, stopping at the first clear bit, so the owner is told
		// only when bits 0 and 1 are both set. Example: if only the ability list has reported, the
		// mask is 2, bit 0 is clear, cnt stays 0, and the method returns.
		if( m_rno0 != (int)eStatusID.WaitStanby ) {
			return;
		}
		
		if( m_character_list_com.Equals( obj ) ) {
			m_is_initfirst |= (1<<0);
		}
		else if( m_ability_list_com.Equals( obj ) ) {
			m_is_initfirst |= (1<<1);
		}
		
		int cnt = 0;
		for( int i = 0; i < (int)eTabID.eMax; i++ ) {
			if( (m_is_initfirst & (1<<i)) == 0 ) {
				break;
			}
			cnt++;
		}
		
		if( cnt != (int)eTabID.eMax ) {
			return;
		}
		
		if( m_setting_info.standbyPrg != null ) m_setting_info.standbyPrg( this );
		
		SetRno( (int)eStatusID.Stanby, 0, 0 );
		SetMenuStatusID( eMenuStatusID.Standby );
	}
	
	//Initialize時のコールバック.
	private void OnInitializedMenu( System.Object obj ) {
		// Runs when a list reports it is initialized. It tells the owner, shows the sort panel,
		// applies the tutorial or normal button states, and moves the state to Action.
		if( m_setting_info.initializedPrg != null ) m_setting_info.initializedPrg( this );
		SORT_PANEL_OBJ.SetActive(true);
		// While the sell step of the tutorial is unfinished, the ability tab and the auto-sell,
		// reset and sort controls are disabled and dimmed. A guide arrow points at the character
		// icon with unit id 5143, or at the first icon if that unit is not found.
		if( AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false ) {
			if(AppMenuTutorialStateHelper.IsSellTutorialPhaseEnd() == false)
			{
				AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
				AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
				AppModuleSpriteHelper.SetButtonActive(this.TAB_COM.GetTabObj(1),false);
				AppModuleSpriteHelper.SetButtonActive(this.SELL_AUTO_BUTTON_OBJ,false);
				AppModuleSpriteHelper.SetButtonColor(this.SELL_AUTO_BUTTON_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
				AppModuleSpriteHelper.SetButtonActive(this.RESET_BUTTON_OBJ,false);
				AppModuleSpriteHelper.SetButtonColor(this.RESET_BUTTON_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor);
				SORT_BUTTON_OBJ.SetEnableButton(false);
				SORT_BUTTON_OBJ.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative);
				int index = m_character_list_com.GetItemIndexByUnitId(5143);
				// Icons are laid out five per row at a pitch of 197 by -260 from the start
				// position. Example: index 7 is row 1, column 2, so the arrow goes to (-400 + 394,
				// 150 - 260) = (-6, -110) and the message y is -260.
				UnityEngine.Vector3 navi_start_pos = new UnityEngine.Vector3(-400f , 150f , 0f);
				UnityEngine.Vector2 icon_pitch = new UnityEngine.Vector2(197f , -260f);
				if(index == -1)
				{
					index = 0;
				}
				aeList<string> szMsgList = new aeList<string>(32);
				szMsgList.Add(AppLocalize.GetInstance().GetMsg(3005));
				
				AppModuleNavi.stNaviInfo strNaviInfo = new AppModuleNavi.stNaviInfo(
					AppModuleNavi.eNaviIconType.CharacterA,		// キャラクターアイコンタイプ
					AppModuleNavi.eNaviMessageType.Right,						//!< 吹き出しのタイプ.
					szMsgList.ToArray(),										//!< メッセージ.
					new UnityEngine.Vector3(-330f,icon_pitch.y * ( index / 5 ),0f)
				);
				AppModuleNavi.stArrowInfo navi_arrow = new AppModuleNavi.stArrowInfo( 
	                true , 
	                AppModuleNavi.eArrowIconType.Default ,
	                (navi_start_pos + new UnityEngine.Vector3((float)(index % 5) * icon_pitch.x , (float)(index / 5) * icon_pitch.y ,0)) , 
	                new UnityEngine.Vector3( 0 , 0 , 90.0f ) );//!< 向き.
	            AppModuleNavi.ShowStayNavi( strNaviInfo , new AppModuleNavi.stFilterInfo( false ) , navi_arrow );
			}
		}
		else{
			// Outside the tutorial, the ability tab, auto-sell and reset controls are enabled
			// again at full color.
			AppModuleSpriteHelper.SetButtonActive(this.TAB_COM.GetTabObj(1),true);
			AppModuleSpriteHelper.SetButtonActive(this.SELL_AUTO_BUTTON_OBJ,true);
			AppModuleSpriteHelper.SetButtonColor(this.SELL_AUTO_BUTTON_OBJ, AppModuleSpriteHelper.eButtonColor.ClearColor);
			AppModuleSpriteHelper.SetButtonActive(this.RESET_BUTTON_OBJ,true);
			AppModuleSpriteHelper.SetButtonColor(this.RESET_BUTTON_OBJ, AppModuleSpriteHelper.eButtonColor.ClearColor);
		}
		SetRno( (int)eStatusID.Action, 0, 0 );
	}
	
	//バック終了時のコールバック.
	private void OnBackEndMenu( System.Object obj ) {
	}
	
	//終了時のコールバック.
	private void OnEndMenu( System.Object obj ) {
		// Both windows end through this callback, and CloseWindow decides what to do from the
		// current state.
		CloseWindow();
	}
	
	//自動選択.
	private bool OnAutoSell( eAutoSellType type ) {
		// Drops the current picks, fills new ones for the current tab, then re-sorts so that the
		// page is rebuilt and ReInsertIcon rebinds the picks. With at least one pick it moves to
		// the sell window with sellType Auto; with none, it returns false and leaves the state
		// unchanged.
		Reset();
		
		if( m_current_tab == 0 ) {
			this.OnAutoSellCharacter( type );
			this.SortCharacterIcon( m_character_sort_type );
		}
		else if( m_current_tab == 1 ) {
			this.OnAutoSellAbility( type );
			this.SortAbilityIcon( m_ability_sort_type );
		}
		
		if( m_unit_info.user_data.Count > 0 ) {
			// In the AutoSellWindow state CloseWindow does nothing. The state is then set to
			// SellWindow so that the queued OpenWindow builds the sell window from these picks.
			this.CloseWindow();
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.OpenWindow, AppMenuSellRootComponent.eSellType.Auto );
			SetRno( (int)eStatusID.SellWindow, 0, 0 );
		}
		else {
			return false;
		}

		return true;
	}
	
	//キャラクターの自動選択.
	private bool OnAutoSellCharacter( eAutoSellType type ) {
		// Walks the whole sorted list in sort order, not just the visible page, and picks
		// candidates until SELL_ICON_MAX is reached. A unit is skipped if its rarity does not
		// match, it is already picked, GetAddNum is above zero, it is attached to a deck, it is a
		// favorite, or the list component has no icon or data for it. The method returns true in
		// every case.
		List<AppUnitUserData> tmp = m_sort_unit_list;

		for( int i = 0; i < tmp.Count; i++ ) {
			if(m_unit_info.user_data.Count >= SELL_ICON_MAX){break;}
			bool do_func = false;
			if( type == eAutoSellType.Normal ) {
				do_func = (tmp[i].GetMasterData().GetRarity() == (int)AppDataConst.eRarity.N);
			}
			else if( type == eAutoSellType.Rare ) {
				do_func = (tmp[i].GetMasterData().GetRarity() == (int)AppDataConst.eRarity.N || tmp[i].GetMasterData().GetRarity() == (int)AppDataConst.eRarity.R);
			}
			if( do_func ) {
				if( m_unit_info.itemID.Contains( tmp[i].GetUserUnitId() ) ) {
					continue;
				}
				if( tmp[i].GetAddNum() > 0 ) {
					continue;
				}
				if( tmp[i].GetIsAttachedDeck() ) {
					continue;
				}
				if( tmp[i].IsFavorite() ) {
					continue;
				}
				
				long userUnitId = m_sort_unit_list[i].GetUserUnitId() ;
				UnityEngine.GameObject atlasObj = m_character_list_com.GetAtlasObj( userUnitId );
				AppUnitUserData userData = m_character_list_com.GetUserData( userUnitId );
				
				if( atlasObj == null || userData == null ) {
					continue;
				}
				
				//売却のリストに入れる初期データ.
				m_unit_info.Add( eIconType.Character, userData, atlasObj, userData.GetUserUnitId() );
				
				//リストのアイコンの見た目を変える.
				UnityEngine.GameObject select_obj = m_character_list_com.GetItemObject( i );
				if( select_obj != null ) {
					AppMenuUnitFaceIcon menu_face_icon = select_obj.GetComponent<AppMenuUnitFaceIcon>();
					if( menu_face_icon == null ) {
						continue;
					}
					menu_face_icon.ShowFilter();
					menu_face_icon.ShowMarker( m_unit_info.itemID.Count );
				}
				ChangeListSize();
			}
		}
		return true;
	}
	
	//アビリティの自動選択.
	private bool OnAutoSellAbility( eAutoSellType type ) {
		// Follows the same walk as OnAutoSellCharacter over the sorted ability list, but without
		// the deck check.
		List<AppAbilityUserData> tmp = m_sort_ability_list;
		for( int i = 0; i < tmp.Count; i++ ) {
			if(m_unit_info.user_data.Count >= SELL_ICON_MAX){break;}
			bool do_func = false;
			if( type == eAutoSellType.Normal ) {
				do_func = (tmp[i].GetMasterData().GetRarity() == (int)AppDataConst.eRarity.N);
			}
			else if( type == eAutoSellType.Rare ) {
				do_func = (tmp[i].GetMasterData().GetRarity() == (int)AppDataConst.eRarity.N || tmp[i].GetMasterData().GetRarity() == (int)AppDataConst.eRarity.R);
			}
			if( do_func ) {
				if( m_unit_info.itemID.Contains( tmp[i].GetUserAbilityId() ) ) {
					continue;
				}
				if( tmp[i].GetAddNum() > 0 ) {
					continue;
				}
				if( tmp[i].IsFavorite() ) {
					continue;
				}
				long userAbilityId = m_sort_ability_list[i].GetUserAbilityId();
				UnityEngine.GameObject atlasObj = m_ability_list_com.GetAtlasObj( userAbilityId );
				AppAbilityUserData userData = m_ability_list_com.GetUserData( userAbilityId );
				
				if( atlasObj == null || userData == null ) {
					continue;
				}
				
				m_unit_info.Add( eIconType.Ability, userData, atlasObj, userData.GetUserAbilityId() );
				
				UnityEngine.GameObject select_obj = m_ability_list_com.GetItemObject( i );
				if( select_obj != null ) {
					AppMenuAbilityIcon menu_face_icon = select_obj.GetComponent<AppMenuAbilityIcon>();
					if( menu_face_icon == null ) {
						continue;
					}
					menu_face_icon.ShowFilterObj();
					menu_face_icon.ShowMarker( m_unit_info.itemID.Count );
				}
				ChangeListSize();
			}
		}
		return true;
	}
	
	//ウインドウからのコールバック(通常自動売却).
	private bool OnAutoSellNormal() {
		return OnAutoSell( eAutoSellType.Normal );
	}
	
	//ウインドウからのコールバック(レア以下自動売却).
	private bool OnAutoSellRare() {
		return OnAutoSell( eAutoSellType.Rare );
	}
	
	//ソートボタンが押された時の処理.
	private void OnSelSortButton( int index ) {
		// index is the position chosen in the sort menu. It maps to the same position in the
		// current tab's sort id array.
		if( m_current_tab == 0 ) {
			this.SortCharacterIcon( index );
		}
		else if( m_current_tab == 1 ) {
			this.SortAbilityIcon( index );
		}
	}
	
	//武将リストのアイコンのソート.
	private void SortCharacterIcon(int index) {
		// Stores and saves the sort type, refreshes the sort button text, then rebuilds the
		// current page of the sorted list. Unlike InitializeCharacterList, the rebuild goes
		// through the request queue with ReInsertIcon as its callback, so picks are rebound once
		// the new icons exist.
		m_character_sort_type = index;
		
		AppLocalDataContainer.GetInstance().SetSortType( AppLocalDataContainer.eSortType.SellChar, index );
		AppLocalDataContainer.GetInstance().SaveData();
		
		SORT_BUTTON_OBJ.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0 );
		SORT_BUTTON_OBJ.SetActive( true );
		
		AppUserData user = AppApplicationManager.GetUserDataInstance();
		if( user == null ) {
			return;
		}
		
		List<AppUnitUserData> unit_list = user.GetUnitList();
		m_sort_unit_list = AppSort.Unit( unit_list, CHARACTER_SORT_ID_LIST[m_character_sort_type] );
		
		List<AppUnitUserData> database_src = m_sort_unit_list;
		int page_index_bak = this.m_unit_page_index;
		int listCount = AppModuleConstHelper.GetUnitAbilityListItems();
		int max_page = ((database_src.Count-1)/AppModuleConstHelper.GetUnitAbilityListItems());
		if(page_index_bak>max_page){
			page_index_bak = max_page;
		}
		int index_1 = (page_index_bak)*listCount;
		AppMenuCharacterListSellComponent.sTableInfo table_info = new AppMenuCharacterListSellComponent.sTableInfo();
		table_info.unitList = new List< AppUnitUserData >();
		for(int i=index_1;i<database_src.Count && i<index_1+listCount;i++)
		{
			table_info.unitList.Add(database_src[i]);
		}

		this.UpdatePager(page_index_bak,max_page);

		table_info.selectItemId		= m_select_character_id;
		table_info.callback			= ReInsertIcon;
		table_info.sortType			= CHARACTER_SORT_ID_LIST[m_character_sort_type];
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterListSellComponent", (int)AppMenuCharacterListSellComponent.eRequestID.Initialize, table_info );
	}
	
	//素材リストのアイコンのソート.
	private void SortAbilityIcon( int index ) {
		// Does the same as SortCharacterIcon for the ability list, but sends no sort key with the
		// table.
		m_ability_sort_type = index;
		
		AppLocalDataContainer.GetInstance().SetSortType( AppLocalDataContainer.eSortType.SellAbility, index );
		AppLocalDataContainer.GetInstance().SaveData();
		
		SORT_BUTTON_OBJ.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0 );
		SORT_BUTTON_OBJ.SetActive( true );
		
		AppUserData user = AppApplicationManager.GetUserDataInstance();
		if( user == null ) {
			return;
		}

		List<AppAbilityUserData> ability_list = user.GetIndepAbilityList();
		m_sort_ability_list = AppSort.Ability( ability_list, ABILITY_SORT_ID_LIST[m_ability_sort_type] );
		
		List<AppAbilityUserData> albility_list_src = m_sort_ability_list;
		int page_index_bak = this.m_ability_page_index;
		int listCount = AppModuleConstHelper.GetUnitAbilityListItems();
		int max_page = ((albility_list_src.Count-1)/AppModuleConstHelper.GetUnitAbilityListItems());
		if(page_index_bak>max_page){
			page_index_bak = max_page;
		}
		int a_index = (page_index_bak)*listCount;
		AppMenuAbilityListSellComponent.sTableInfo table_info = new AppMenuAbilityListSellComponent.sTableInfo();
		table_info.abilityList = new List<AppAbilityUserData>();
		for(int i=a_index;i<albility_list_src.Count && i<a_index+listCount;i++)
		{
			table_info.abilityList.Add(albility_list_src[i]);
		}
		
		this.UpdatePager(page_index_bak,max_page);
		
		table_info.selectItemId		= m_select_ability_id;
		table_info.callback			= ReInsertIcon;
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuAbilityListSellComponent", (int)AppMenuAbilityListSellComponent.eRequestID.Initialize, table_info );
	}
	
	//選択されている素材の情報を更新.
	private void UpdateSelectItemsInfo() {
		// Recomputes the sale totals from scratch every frame. Each pick's user data is cast
		// according to its icon type, and its GetGoldSell and GetExpSell values are summed. Above
		// SELL_ICON_MAX the method returns without touching the labels or the button.
		int count = m_unit_info.icon.Count;
		
		if( count > SELL_ICON_MAX ) {
			return;
		}
		
		int sell_gold = 0;
		int sell_exp = 0;
		
		for( int i = 0; i < count; i++ ) {
			if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Character ) {
				AppUnitUserData unit_user_date = (AppUnitUserData)m_unit_info.user_data[i];
				sell_gold += unit_user_date.GetGoldSell();
				sell_exp += unit_user_date.GetExpSell();
			}
			else if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Ability ) {
				AppAbilityUserData ability_user_date = (AppAbilityUserData)m_unit_info.user_data[i];
				sell_gold += ability_user_date.GetGoldSell();
				sell_exp += ability_user_date.GetExpSell();
			}
		}
		
		if( GOLD_TEXT_COM != null ) {
			// The #,0 format groups thousands using the current culture's separator and always
			// shows at least one digit, so an empty selection reads 0.
			GOLD_TEXT_COM.text = string.Format( "{0:#,0}", sell_gold );
		}
		
		if( EXP_TEXT_COM != null ) {
			EXP_TEXT_COM.text = string.Format( "{0:#,0}", sell_exp );
		}

		// The sell button is enabled at full color only when something is picked, and is disabled
		// and dimmed otherwise.
		if( count > 0 ) {
			AppModuleSpriteHelper.SetButtonActive( SELL_BUTTON_OBJ, true );
			AppModuleSpriteHelper.SetButtonColor( SELL_BUTTON_OBJ, AppModuleSpriteHelper.eButtonColor.ClearColor );
		}
		else {
			AppModuleSpriteHelper.SetButtonActive( SELL_BUTTON_OBJ, false );
			AppModuleSpriteHelper.SetButtonColor( SELL_BUTTON_OBJ, AppModuleSpriteHelper.eButtonColor.HalfColor );
		}
	}
	
	//選択されている素材のバッチを更新.
	private void UpdateBatch() {
		//スキル
		if( m_ability_batch_com != null ) {
			// Counts the picks of each type every frame. A badge is shown only when its count is
			// above zero, and its count is still set to 0 when it is hidden.
			int ability_count = 0;
			for( int i = 0; i < m_unit_info.icon_type.Count; i++ ) {
				if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Ability ) {
					ability_count++;
				}
			}
			
			if( ability_count > 0 ) {
				ABILITY_BATCH_OBJ.SetActive( true );
				m_ability_batch_com.SetCount( ability_count );
			}
			else {
				ABILITY_BATCH_OBJ.SetActive( false );
				m_ability_batch_com.SetCount( ability_count );
			}
		}
		
		//キャラクター
		if( m_character_batch_com != null ) {
			int character_count = 0;
			for( int i = 0; i < m_unit_info.icon_type.Count; i++ ) {
				if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Character ) {
					character_count++;
				}
			}
			
			if( character_count > 0 ) {
				CHARACTER_BATCH_OBJ.SetActive( true );
				m_character_batch_com.SetCount( character_count );
			}
			else {
				CHARACTER_BATCH_OBJ.SetActive( false );
				m_character_batch_com.SetCount( character_count );
			}
		}
	}
	
	//IDのリストを作りなおしてリストサイズ最適化.
	private void ChangeListSize() {
		// Rebuilds both id lists in pick order, putting -1 in slots that belong to the other type,
		// so each list has one entry per pick. Example: picking character 10 and then ability 20
		// gives character ids [10, -1] and ability ids [-1, 20].
		m_select_character_id.Clear();
		m_select_ability_id.Clear();

		for( int i = 0; i < m_unit_info.itemID.Count; i++ ) {
			if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Character ) {
				m_select_character_id.Add( m_unit_info.itemID[i] );
				m_select_ability_id.Add( -1 );
			}
			else if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Ability ) {
				m_select_character_id.Add( -1 );
				m_select_ability_id.Add( m_unit_info.itemID[i] );
			}
		}
	}
	
	//武将のレベルが上がった時の更新用メソッド.
	public void UpdateUnitCard( int id ) {
		// An id of -1 means there is no card to update.
		if( id == -1 ) {
			return;
		}
		m_character_list_com.UpdateCard( id );
	}
	
	//スキルが強化された時の更新用メソッド.
	public void UpdateAbilityCard( int id ) {
		if( id == -1 ) {
			return;
		}
		m_ability_list_com.UpdateCard( id );
	}
	
	//リセット.
	private void Reset() {
		// The picks are cleared only when something is picked, but the global player info is
		// refreshed on every call.
		if( m_unit_info.icon.Count > 0 ) {
			ResetAllSelectItem();
			m_unit_info.icon.Clear();
			m_unit_info.icon_type.Clear();
			m_unit_info.user_data.Clear();
			m_unit_info.itemID.Clear();
		}
		AppGlobalMenu.Instance().UpdatePlayerInfo();
	}
	
	/// <summary>
	/// Renumbers markers by position in m_unit_info, starting at 1 and counting both types
	/// together. Picks whose icon is not in the current list are skipped. Example: removing the
	/// second of three picks turns the third pick's marker from 3 into 2.
	/// </summary>
	private void SetSelectNo() {
		if( m_unit_info.itemID.Count <= 0 ) {
			return;
		}
		for( int i = 0; i < m_unit_info.itemID.Count; i++ ) {
			if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Character ) {
				UnityEngine.GameObject unit_obj = m_character_list_com.GetItemObjectByID( m_unit_info.itemID[i] );
				if( unit_obj == null ) {
					continue;
				}
				AppMenuUnitFaceIcon menu_face_icon = unit_obj.GetComponent<AppMenuUnitFaceIcon>();
				if( menu_face_icon == null ) {
					continue;
				}
				menu_face_icon.ShowMarker( i + 1 );
			}
			else if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Ability ) {
				UnityEngine.GameObject ability_obj = m_ability_list_com.GetItemObjectByID( m_unit_info.itemID[i] );
				if( ability_obj == null ) {
					continue;
				}
				AppMenuAbilityIcon menu_ability_icon = ability_obj.GetComponent<AppMenuAbilityIcon>();
				if( menu_ability_icon == null ) {
					continue;
				}
				menu_ability_icon.ShowMarker( i + 1 );
			}
		}
	}
	
	/// <summary>
	/// Hides the marker and filter on each picked icon that is still in its list, then has both
	/// list components clear their own selection. m_unit_info itself is left as it is, so callers
	/// clear it afterwards.
	/// </summary>
	private void ResetAllSelectItem() {
		if( m_unit_info.itemID.Count <= 0 ) {
			return;
		}
		for( int i = 0; i < m_unit_info.itemID.Count; i++ ) {
			if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Character ) {
				UnityEngine.GameObject unit_obj = m_character_list_com.GetItemObjectByID( m_unit_info.itemID[i] );
				if( unit_obj == null ) {
					continue;
				}
				AppMenuUnitFaceIcon menu_face_icon = unit_obj.GetComponent<AppMenuUnitFaceIcon>();
				if( menu_face_icon == null ) {
					continue;
				}
				menu_face_icon.HideMarker();
				menu_face_icon.HideFilter();
			}
			else if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Ability ) {
				UnityEngine.GameObject ability_obj = m_ability_list_com.GetItemObjectByID( m_unit_info.itemID[i] );
				if( ability_obj == null ) {
					continue;
				}
				AppMenuAbilityIcon menu_ability_icon = ability_obj.GetComponent<AppMenuAbilityIcon>();
				if( menu_ability_icon == null ) {
					continue;
				}
				menu_ability_icon.HideMarker();
				menu_ability_icon.HideFilterObj();
			}
		}
		
		if( m_character_list_com != null ) {
			m_character_list_com.ClearSelectList();
		}
		
		if( m_ability_list_com != null ) {
			m_ability_list_com.ClearSelectList();
		}
	}
	
	//選択情報から参照を再構成.
	private void ReInsertIcon( System.Object obj = null ) {
		// Called back after a list is rebuilt. Picks whose id is found in the rebuilt list get its
		// new icon object and user data, and the others keep their old references. The id lists
		// and markers are then refreshed from the result.
		if( m_unit_info.icon_type.Count <= 0 ) {
			return;
		}
		for( int i = 0; i < m_unit_info.icon_type.Count; i++ ) {
			if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Character ) {
				UnityEngine.GameObject atlas_obj = m_character_list_com.GetAtlasObj( m_unit_info.itemID[i] );
				AppUnitUserData user_data = m_character_list_com.GetUserData( m_unit_info.itemID[i] );
				
				if( atlas_obj == null || user_data == null ) {
					continue;
				}
				
				m_unit_info.icon[i] = atlas_obj;
				m_unit_info.user_data[i] = user_data;
			}
			else if( m_unit_info.icon_type[i] == AppMenuSellRootComponent.eIconType.Ability ) {
				UnityEngine.GameObject atlas_obj = m_ability_list_com.GetAtlasObj( m_unit_info.itemID[i] );
				AppAbilityUserData user_data = m_ability_list_com.GetUserData( m_unit_info.itemID[i] );
				
				if( atlas_obj == null || user_data == null ) {
					continue;
				}
				
				m_unit_info.icon[i] = atlas_obj;
				m_unit_info.user_data[i] = user_data;
			}
		}
		
		ChangeListSize();
		SetSelectNo();
	}

	public void SetDefault()
	{
		// Hides the sort panel; OnInitializedMenu shows it again.
		if(SORT_PANEL_OBJ != null)
		{
			SORT_PANEL_OBJ.SetActive(false);
		}
	}
	

	/// <summary>
	/// Passed as the InitFirst request data. standbyPrg, initializedPrg and endPrg are called with
	/// this component as the argument, and cam is handed to both list components.
	/// </summary>
	public struct sSettingInfo {
		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby 		standbyPrg;			//!< 初期化(Standby時)設定の通知先.
		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized 	initializedPrg;		//!< 初期化(Idle時)設定の通知先.
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd 	backEndPrg;			//!< バックボタン設定の通知先.
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd		endPrg;				//!< 終了設定の通知先.
		public UnityEngine.Camera   cam;																				//!< 紐づくカメラ.
		
		public void Set( AppMenuSellRootComponent.sSettingInfo info ) {
			this.standbyPrg = info.standbyPrg;
			this.initializedPrg = info.initializedPrg;
			this.backEndPrg = info.backEndPrg;
			this.endPrg = info.endPrg;
			this.cam = info.cam;
		}
	}
	
	/// <summary>
	/// Four parallel lists with one entry per pick at the same index, kept the same length by every
	/// change in this class. The struct is held in a field and its methods are called on that
	/// field, so they work on the stored lists.
	/// </summary>
	private struct sUnitInfo {
		public List<eIconType> icon_type;
		public List<System.Object> user_data;
		public List<UnityEngine.GameObject> icon;
		public List<long> itemID;
		
		/// <summary>
		/// Matches on both type and id, so a character and an ability that share a numeric id are
		/// told apart. Returns -1 when the item is not picked.
		/// </summary>
		public int IndexOf( long id, AppMenuSellRootComponent.eIconType type ) {
			for( int i = 0; i < this.itemID.Count; i++ ) {
				if( this.icon_type[i] != type ) {
					continue;
				}
				if( this.itemID[i] == id ) {
					return i;
				}
			}
			return -1;
		}
		
		public void Clear() {
			this.icon.Clear();
			this.icon_type.Clear();
			this.user_data.Clear();
			this.itemID.Clear();
		}
		public void Add( AppMenuSellRootComponent.eIconType type, System.Object data, UnityEngine.GameObject iconObj, long id ) {
			this.icon_type.Add( type );
			this.user_data.Add( data );
			this.icon.Add( iconObj );
			this.itemID.Add( id );
		}
		
		public void RemoveAt( int index ) {
			this.icon_type.RemoveAt( index );
			this.user_data.RemoveAt( index );
			this.icon.RemoveAt( index );
			this.itemID.RemoveAt( index );
		}
	}
}
