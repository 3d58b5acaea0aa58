/*
 * Runs a menu screen that shows the user's independent abilities as a sorted, paged list. From the
 * list the user can open an ability's detail view, toggle its favorite flag or sell it. All work
 * is driven by requests read from AppRequestInfo under REQUEST_NAME on every frame. Setup has two
 * stages: an InitFirst request, accepted in Invalid, loads the list prefab, sort menu, pager and
 * sell window and moves to WaitStandby. Once the child list calls OnStandbyMenu, an Initialize
 * request is accepted in Standby; it builds the page and posts it to the list component. The
 * current status lives in m_rno0 through SetRno, and every button handler branches on it.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 装備画面のモンスター詳細ルートコンポーネント.<br>
 */
public class AppMenuAbilityListDetailRootComponet : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// リクエストID.<br>
	/// </summary>
	public enum eRequestID
	{
		/// <summary>
		/// Request IDs read in UpdateRequest; the InitFirst payload must be a boxed sSettingInfo,
		/// and the OpenWindow payload an eStatusID value.
		/// </summary>
		InitFirst = 0,
		Initialize,
		OpenWindow,
		CloseWindow,
		BackMenu,
	}
	
	/// <summary>
	/// 状態ID.<br>
	/// </summary>
	public enum eStatusID
	{
		/// <summary>
		/// Status values stored with SetRno and read back as m_rno0; list and pager taps respond
		/// only while the status is Action.
		/// </summary>
		Invalid = 0,
		WaitStandby,
		Standby,
		WaitInitializeTable,
		Action,
		AbilityDetail,
		WndAbilitySelected,
		WndAbilitySell,
		WaitReqFavoriteFlg,
		EndMenu,
	}

	/*
	 * ボタンID.<br>
	 */
	public enum eButtonID
	{
		/// <summary>
		/// IDs registered under the AbilityListDetail button group; MenuItem is handed to the list
		/// component as its per-item button priority, and Recent and Latest are the pager buttons.
		/// </summary>
		SortBtn	= 0,
		MenuItem,
		Recent		= 101,
		Latest,
	}

	/*
	 * セットアップ情報.<br>
	 */
	public struct sSettingInfo
	{
		/// <summary>
		/// Owner-supplied camera and callbacks; standbyPrg, initializedPrg and endPrg are invoked
		/// by OnStandbyMenu, OnInitializedMenu and the BackMenu request respectively.
		/// </summary>
		public Camera								cam;
		public GameObject							parent;
		public GameObject							sortRootObj;
		public AppMonoBehaviourBaseMenuBaseExtend.OnStandby standbyPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized	initializedPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd	backEndPrg;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd	endPrg;

		/*
		 * 情報をセットする.<br>
		 */
		public void Set(sSettingInfo info)
		{
			// Copies every field of the given info into this instance.
			cam = info.cam;
			parent = info.parent;
			sortRootObj = info.sortRootObj;
			standbyPrg = info.standbyPrg;
			initializedPrg = info.initializedPrg;
			backEndPrg = info.backEndPrg;
			endPrg = info.endPrg;
		}
	}

	/// <summary>
	/// Key under which this component reads its own requests, and also the sender name on every
	/// request it posts.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuAbilityListDetailRootComponet";

	/*
	 * メンバ変数.<br>
	 */
	sSettingInfo							m_setting_info;					// セットアップ情報

	/// <summary>
	/// Loaded once in InitAbilityListFirst, moved under MENU_LIST_OBJ on the first Initialize, and
	/// destroyed in Release.
	/// </summary>
	private GameObject	m_ability_list_obj;
	private AppMenuAbilityListComponent	m_ability_list_com;

	/// <summary>
	/// Index into both sort_type_list and sort_id_list; read from and saved to
	/// AppLocalDataContainer so the choice persists.
	/// </summary>
	private int				m_sort_type;
	private AppSortMenu.sSettingInfo	m_sort_menu_setting_info;
	
	private AppWindowAbilityListSell		m_ability_sell_window_control;
	
	/// <summary>
	/// This field and the three below describe the ability last tapped in the list; OnSelectButton
	/// sets all four together.
	/// </summary>
	private AppAbilityUserData						m_ability_data;
	private GameObject								m_sel_ability_obj		= null;
	private GameObject								m_atlas					= null;
	private AppMenuAbilityIcon						m_ability_icon			= null;
	
	/// <summary>
	/// Created once in InitFirst and kept across Release; OnPushFavorite sends its requests through
	/// it.
	/// </summary>
	private AppMenuSetAbiFavoriteFlagFlow	m_reqFavoriteFlg		= null;

	[SerializeField]
	private GameObject		ROOT_PANEL_OBJ			= null;
	[SerializeField]
	private GameObject		ROOT_MENU_OBJ			= null;

	[SerializeField]
	private GameObject		MENU_LIST_OBJ			= null;

	[SerializeField]
	private AppButtonStyleComponent	SORT_BTN_OBJ	= null;
	[SerializeField]
	private GameObject				SORT_LIST_POS_OBJ = null;
	[SerializeField]
	private GameObject				SORT_PANEL_OBJ	= null;

	/// <summary>
	/// Parallel to sort_id_list: the same index names the sort menu entry and the AppSort key, for
	/// example index 1 is Rarity in both, so entries must be added to both arrays in the same
	/// position.
	/// </summary>
	private AppSortMenu.eType[] sort_type_list = 
	{
		AppSortMenu.eType.AddParam,
		AppSortMenu.eType.Rarity,
		AppSortMenu.eType.Obtain,
	};
	private AppSort.eAbilitySort[] sort_id_list =
	{
		AppSort.eAbilitySort.AddNum,
		AppSort.eAbilitySort.Rarity,
		AppSort.eAbilitySort.Obtain,
	};

	[SerializeField]
	private GameObject		RECENT_BUTTON			= null;
	[SerializeField]
	private GameObject		LATEST_BUTTON			= null;
	[SerializeField]
	private aeNGUILabelExtend			PAGE_TEXT	= null;
	/// <summary>
	/// Zero-based page number; Initialize and Release reset it to 0.
	/// </summary>
	private int				m_page_index			= 0;
	
	/// <summary>
	/// Holds only the current page's slice of the sorted list; it is cleared and refilled on each
	/// rebuild before being posted to the list component.
	/// </summary>
	private List<AppAbilityUserData>		m_sort_ability_list	= new List<AppAbilityUserData>();

	/*
	 * コンストラクタ.<br>
	 */
	public AppMenuAbilityListDetailRootComponet() : base()
	{
		m_sort_type				= 0;
		m_ability_data			= null;
	}

	/*
	 * デリゲート.<br>
	 */
	// 開始
	void Start()
	{
	}

	// 更新
	void Update()
	{
		// Request handling happens only here, once per frame.
		this.UpdateRequest();
	}

	// 削除
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// Returns to the uninitialized Invalid state so that a later InitFirst request is accepted
	/// again; the sell window and favorite flow objects are kept and reused.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;
		
		this.SetRno((int)eStatusID.Invalid);
		
		if(m_ability_list_com != null)
		{
			m_ability_list_com.Release();
			m_ability_list_com = null;
		}
		
		if(m_ability_list_obj != null)
		{
			Destroy(m_ability_list_obj);
			m_ability_list_obj = null;
		}

		if (m_ability_icon != null)
		{
			Destroy(m_ability_icon.gameObject);
			m_ability_icon = null;
		}
		
		this.DeleteSortButton();
		
		m_page_index			= 0;
	}

	/*
	 * 要求更新.
	 */
	private void UpdateRequest()
	{	// リクエスト更新
		// One info struct is reused for every request drained in this loop.
		AppRequestInfoFactory.stRequestInfo	reqinfo = new AppRequestInfoFactory.stRequestInfo();
		while(AppRequestInfo.Instance().Get(AppMenuAbilityListDetailRootComponet.REQUEST_NAME, ref reqinfo) == true)
		{	// リクエストがある
			AppMenuAbilityListDetailRootComponet.eRequestID	req_id = (AppMenuAbilityListDetailRootComponet.eRequestID)reqinfo.detail.req_id;
			// Before initialization, the current status decides which single request type is
			// honored; any other request type takes no action here.
			if(m_isInitialized == false)
			{	// 初期化済みでないなら
				switch((eStatusID)m_rno0)
				{
					case eStatusID.Invalid:
					{
						if(req_id == AppMenuAbilityListDetailRootComponet.eRequestID.InitFirst)
						{	// 初期化と最初の準備
							this.InitFirst(reqinfo.detail.data);
						}
					}	break;

					// Waiting for the list component to report standby through OnStandbyMenu,
					// which sets Standby.
					case eStatusID.WaitStandby:
					{
					}	break;

					case eStatusID.Standby:
					{
						if(req_id == AppMenuAbilityListDetailRootComponet.eRequestID.Initialize)
						{	// 初期化リクエスト
							this.Initialize(null, null);
						}
					}	break;
				}
			}
			else
			{	// 既に初期化済み
				switch(req_id)
				{
					case AppMenuAbilityListDetailRootComponet.eRequestID.Initialize:
					{	// 初期化
						// Any open window is closed first so a finished sale is handled before the
						// list is rebuilt.
						this.CloseWindow();
						this.Initialize(null, null);
					}	break;

					case AppMenuAbilityListDetailRootComponet.eRequestID.OpenWindow:
					{	// ウィンドウオープン
						// The payload carries the window status to open, such as WndAbilitySell
						// posted by OnPushSellAbility.
						this.OpenWindow((eStatusID)((int)reqinfo.detail.data));
					}	break;

					case AppMenuAbilityListDetailRootComponet.eRequestID.CloseWindow:
					{
						this.CloseWindow();
					}	break;

					case AppMenuAbilityListDetailRootComponet.eRequestID.BackMenu:
					{	// 戻
						if(m_isInitialized == true)
						{
							// Notifies the owner that the menu ended, then returns to Standby,
							// where a fresh Initialize request rebuilds the screen.
							if(m_setting_info.endPrg != null)
							{
								m_setting_info.endPrg(this);
							}
							this.SetRno((int)eStatusID.Standby);
						}
					}	break;
				}
			}
		}
	}
	
	/*
	 *	リクエスト待ち.<br>
	 */
	private void UpdateWaitStandby()
	{
	}
	
	/*
	 * テーブル待ち.<br>
	 */
	private void UpdateWaitInitializeTable()
	{
	}

	/*
	 * 最初の初期化する.<br>
	 * 最初の状態にしておく.<br>
	 * @param	data	データ.<br>
	 */
	public override	void	InitFirst(object data = null)
	{
		// Each failed step returns early, leaving the status unchanged so that InitFirst can be
		// requested again.
		if(m_isInitialized == false)
		{	// 初期化済みでないなら
			if(ROOT_PANEL_OBJ == null)
			{
				return;
			}
			
			// The payload must be a boxed sSettingInfo; the default null argument cannot be
			// unboxed and throws.
			m_setting_info.Set((sSettingInfo)data);

			this.InitButtonEvent();

			// The saved sort index must be read before InitSortMenu uses it as the menu's selected
			// index.
			m_sort_type = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.AbirityList);
			if(this.InitSortMenu() == false)
			{
				return;
			}

			if(this.InitPager() == false)
			{
				return;
			}

			// Posts InitFirst to the list component; its standby callback later moves this menu
			// from WaitStandby to Standby.
			if(this.InitAbilityListFirst() == false)
			{
				return;
			}

			if(this.InitFirstAbilitySelectWindow() == false)
			{
				return;
			}

			if(this.InitFirstAbilitySellWindow() == false)
			{
				return;
			}

			if(m_reqFavoriteFlg == null)
			{
				m_reqFavoriteFlg = new AppMenuSetAbiFavoriteFlagFlow();
			}

			AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.CharacterList);

			// Stays here until OnStandbyMenu is called.
			this.SetRno((int)eStatusID.WaitStandby);
			
			this.SetMenuStatusID(eMenuStatusID.Standby);
		}
	}

	/*
	 * 初期化する.<br>
	 */
	public override	void	Initialize(object obj = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		// Every Initialize starts again from the first page.
		m_page_index = 0;

		if(ROOT_PANEL_OBJ == null)
		{
			return;
		}
		ROOT_PANEL_OBJ.SetActive(true);
		// The sort panel stays hidden until OnInitializedMenu reports that the list table is
		// built.
		SORT_PANEL_OBJ.SetActive(false);

		if(m_isInitialized == false)
		{	// 初期化済みでないなら
			AppBGComponent.ChangeActiveBg();

			// Needs the object loaded by InitAbilityListFirst, so InitFirst must have succeeded
			// before the first Initialize.
			m_ability_list_obj.transform.parent = MENU_LIST_OBJ.transform;
			m_ability_list_obj.transform.localPosition = Vector3.zero;
			m_ability_list_obj.transform.localScale = Vector3.one;

			m_isInitialized = true;
		}
		
		m_ability_list_com.SetDefault();

		AppUserData user_data = AppApplicationManager.GetUserDataInstance();
		if(user_data == null)
		{
			return;
		}

		List<AppAbilityUserData> ability_list = new List<AppAbilityUserData>();
		// The user's ability list is copied into a new list before sorting.
		ability_list.AddRange(user_data.GetIndepAbilityList());
		
		if(ability_list != null)
		{
			this.InitSelSortButton(m_sort_type);

			List<AppAbilityUserData> sorted_ability_list = AppSort.Ability(ability_list, sort_id_list[m_sort_type]);

			var items_num	= AppModuleConstHelper.GetUnitAbilityListItems();
			// Last zero-based page index: 25 items at 10 per page give 24/10 = 2, so pages 0 to 2;
			// an empty list gives -1/10 = 0 under C# truncating division, so one empty page is
			// shown.
			var max_pages = (sorted_ability_list.Count - 1) / AppModuleConstHelper.GetUnitAbilityListItems();
			if (m_page_index > max_pages)
			{
				m_page_index = max_pages;
			}
			// With page 2, 10 per page and 25 items, the loop copies indices 20 to 24.
			var start_index = m_page_index * items_num;
			m_sort_ability_list.Clear();
			for (var i = start_index; i < sorted_ability_list.Count && i < start_index + items_num; ++i)
			{
				m_sort_ability_list.Add(sorted_ability_list[i]);
			}
			
			this.UpdatePager(max_pages);

			// Sends the page slice to the list component; when it finishes, OnInitializedMenu sets
			// Action.
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuAbilityListComponent",
				(int)AppMenuAbilityListComponent.eRequestID.Initialize,
				m_sort_ability_list
				);

			this.SetRno((int)eStatusID.WaitInitializeTable);
			
			this.SetMenuStatusID(eMenuStatusID.Active);

		}
	}
	
	/*
	 * ボタンのイベント定義を書く.<br>
	 */
	private void	InitButtonEvent()
	{
		// The button group is created only once; the select and long-press handlers and 0.6f are
		// passed to it.
		if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.AbilityListDetail) == false)
		{
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.AbilityListDetail, 
				OnSelectButton, OnLongPressButton, 0.6f);
		}
		if(SORT_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.AbilityListDetail, (int)eButtonID.SortBtn, SORT_BTN_OBJ.gameObject);
		}
		// Pager buttons are registered unconditionally, so RECENT_BUTTON and LATEST_BUTTON must be
		// assigned.
		AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.AbilityListDetail, (int)eButtonID.Recent, RECENT_BUTTON);
		AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.AbilityListDetail, (int)eButtonID.Latest, LATEST_BUTTON);
	}
	
	/*
	 * ソートメニューの初期化.<br>
	 * ParameterSort
	 */
	private bool	InitSortMenu()
	{
		m_sort_menu_setting_info.rootPos = SORT_LIST_POS_OBJ.transform.localPosition;
		m_sort_menu_setting_info.typeList = sort_type_list;
		m_sort_menu_setting_info.selIndex = m_sort_type;
		m_sort_menu_setting_info.space = 20.0f;
		// The height term adds space times count minus one, not times (count minus one): with 3
		// types and space 20, that is 3 times iconSize.y plus 59.
		m_sort_menu_setting_info.clipSize = new Vector2(m_sort_menu_setting_info.iconSize.x, m_sort_menu_setting_info.iconSize.y * m_sort_menu_setting_info.typeList.Length + (m_sort_menu_setting_info.space * m_sort_menu_setting_info.typeList.Length - 1));
		// Sort menu choices are reported to OnSelSortButton.
		m_sort_menu_setting_info.prg = new AppSortMenu.OnSelSort(this.OnSelSortButton);

		AppSortMenu.Instance().Initialize(m_sort_menu_setting_info);
		
		return true;
	}

	/*
	 * ページャーの初期化.
	 */
	private bool InitPager()
	{
		// Both pager buttons and the page text stay empty until the first UpdatePager call.
		RECENT_BUTTON.SetActive(false);
		LATEST_BUTTON.SetActive(false);
		PAGE_TEXT.text = string.Empty;
		PAGE_TEXT.SetDimensions();
		return true;
	}

	/*
	 * ページャーの更新.
	 */
	private void UpdatePager(int max_page)
	{
		// Recent appears only after page 0 and Latest only before the last page; at page 0 of max
		// 2, only Latest shows and the text reads 1, message 213, 3.
		var recent_button_enable = m_page_index > 0;
		var latest_button_enable = m_page_index < max_page;
		RECENT_BUTTON.SetActive(recent_button_enable);
		if (recent_button_enable)
		{
			AppModuleSpriteHelper.SetActiveButtonStyle(RECENT_BUTTON, true);
		}
		LATEST_BUTTON.SetActive(latest_button_enable);
		if (latest_button_enable)
		{
			AppModuleSpriteHelper.SetActiveButtonStyle(LATEST_BUTTON, true);
		}
		// Both numbers are shown one-based, with localized message 213 placed between them.
		PAGE_TEXT.text = (m_page_index + 1) + AppLocalize.GetInstance().GetMsg(213) + (max_page + 1);
		PAGE_TEXT.SetDimensions();
	}
	
	/*
	 * モンスター一覧の最初の初期化.<br>
	 */
	private bool	InitAbilityListFirst()
	{
		// Does work only before initialization; once initialized it returns false.
		if(m_isInitialized == false)
		{	// 初期化済みでないなら
			if(MENU_LIST_OBJ == null)
			{
				return false;
			}

			if(m_ability_list_obj == null)
			{
				// Loaded only when no list object exists yet, so a repeated InitFirst after a
				// failed step does not load the prefab a second time.
				m_ability_list_obj = aeResource.Load<GameObject>(
					(int)aeResource.eTag.None,
					"Prefabs/Menu/AbilityList/AbilityListRoot", 
					true);
				if(m_ability_list_obj == null)
				{
					return false;
				}
				
				// The prefab is expected to carry AppMenuAbilityListComponent; the result is used
				// without a null check.
				m_ability_list_com = m_ability_list_obj.GetComponent<AppMenuAbilityListComponent>();
				m_ability_list_com.SetDefault();

				AppMenuAbilityListComponent.sSettingInfo	setting_info = new AppMenuAbilityListComponent.sSettingInfo();
				setting_info.cam					= m_setting_info.cam;
				setting_info.parent					= MENU_LIST_OBJ;
				setting_info.panelDepth				= 1;
				setting_info.btnGpPrio				= (int)AppBtnEventGpPri.ePri.AbilityListDetail;
				setting_info.btnPrio				= (int)eButtonID.MenuItem;
				// These callbacks route the list component's lifecycle notifications back into
				// this menu's status handling.
				setting_info.standbyPrg				= OnStandbyMenu;
				setting_info.initializedPtg			= OnInitializedMenu;
				setting_info.backEndPrg				= OnSelBackMenu;
				setting_info.endPrg					= OnSelEndMenu;
				setting_info.iconType				= AppMenuAbilityIcon.eType.abilityList;

				AppRequestInfo.Instance().Add(AppMenuAbilityListDetailRootComponet.REQUEST_NAME,
				                              "AppMenuAbilityListComponent", (int)AppMenuAbilityListComponent.eRequestID.InitFirst,
				                              setting_info);
			}

			return true;
		}

		return false;
	}
	
	/*
	 * 装備詳細の最初の初期化.<br>
	 */
	private bool	InitFirstAbilitySelectWindow()
	{
		return true;
	}
	
	/*
	 * カスタムアイテム売却ウィンドウの初期化.<br>
	 */
	private bool	InitFirstAbilitySellWindow()
	{
		// The sell window component is added to ROOT_MENU_OBJ once and reused on later calls,
		// including calls after Release.
		if(m_ability_sell_window_control == null)
		{
			if(ROOT_MENU_OBJ == null)
			{
				return false;
			}
			
			m_ability_sell_window_control = ROOT_MENU_OBJ.AddComponent<AppWindowAbilityListSell>();
			if(m_ability_sell_window_control == null)
			{
				return false;
			}
		
			AppWindowAbilityListSell.sSettingInfo	setting_info = new AppWindowAbilityListSell.sSettingInfo();
			// The sell window uses its own button group, separate from this list's group.
			setting_info.gpPri				= (int)AppBtnEventGpPri.ePri.AbilitySell;
	        setting_info.standbyPrg			= OnStandbyMenu;
	        setting_info.initializedPrg		= OnInitializedMenu;
	        setting_info.backEndPrg			= OnSelBackMenu;
	        setting_info.endPrg				= OnSelEndMenu;

			m_ability_sell_window_control.InitFirst(setting_info);
		}
		
		return true;
	}

	/*
	 *	Initialize sorted button
	 *	@param	index	action sprite index
	 */
	private void	InitSelSortButton(int index)
	{
		if(SORT_BTN_OBJ == null)
		{
			return;
		}

		// Button text is taken from the sort menu entry at the given index.
		SORT_BTN_OBJ.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetBtnText(index));
		SORT_BTN_OBJ.SetActive(true);
	}
		
	/*
	 *	Delete sort button
	 */
	private void	DeleteSortButton()
	{
		// Destroys each non-null icon object held by the sort menu settings; nothing happens if no
		// icon array was assigned.
		if(m_sort_menu_setting_info.iconList == null)
		{
			return;
		}

		for(int i=0; i<m_sort_menu_setting_info.iconList.Length; i++)
		{
			if(m_sort_menu_setting_info.iconList[i] == null)
			{
				continue;
			}
			Destroy(m_sort_menu_setting_info.iconList[i]);
		}
	}
	
	/*
	 * ウィンドウオープン.<br>
	 */
	private void	OpenWindow(AppMenuAbilityListDetailRootComponet.eStatusID id)
	{
		// Any current window is closed first, which sets Action; only the two window statuses
		// below open something, and every other ID leaves the status at Action.
		this.CloseWindow();

		switch(id)
		{
			case eStatusID.Invalid:
			case eStatusID.WaitStandby:
			case eStatusID.Standby:
			case eStatusID.WaitInitializeTable:
			case eStatusID.Action:
			case eStatusID.EndMenu:
			default:
				break;

			case eStatusID.WndAbilitySelected:	// 装備 確認
				this.OpenAbilitySelectWindow();
				break;

			case eStatusID.WndAbilitySell:		// 装備 売却
				this.OpenAbilitySellWindow();
				break;
		}
	}
	
	/*
	 * 装備 確認
	 */
	private void		OpenAbilitySelectWindow()
	{
		ShowAbilitySelectWindow();
		this.SetRno((int)eStatusID.WndAbilitySelected);
	}
	
	private void		OpenAbilitySellWindow()
	{
		// The sell window receives one-element arrays holding the selected ability and its popup
		// icon.
		AppAbilityUserData[] abilityUserDataList = new AppAbilityUserData[]{m_ability_data};
		AppMenuAbilityIcon[] iconList = new AppMenuAbilityIcon[]{m_ability_icon};
		
		AppWindowAbilityListSell.sUnitInfo	unitinfo = new AppWindowAbilityListSell.sUnitInfo();
		unitinfo.abilityUserData	= abilityUserDataList;
		unitinfo.iconObj			= iconList;
		
		m_ability_sell_window_control.Initialize(unitinfo);
		this.SetRno((int)eStatusID.WndAbilitySell);
	}
	
	private void		CloseWindow()
	{
		// After a sell window, the list is rebuilt through Initialize only if a sale happened;
		// every path then ends with the status set to Action.
		switch((eStatusID)m_rno0)
		{
			case eStatusID.WndAbilitySelected:	// 確認
				break;
				
			case eStatusID.WndAbilitySell:		// 売却
				if(m_ability_sell_window_control != null)
				{
					if(m_ability_sell_window_control.IsSoldAbility() == true)
					{
						this.Initialize();
					}
				}
				break;
		}

		this.SetRno((int)eStatusID.Action);
	}

	/*
	 * 選択したとき.<br>
	 * @param	button	ボタンオブジェクト.<br>
	 */
	private void	OnSelectButton(GameObject button)
	{
		// Taps are ignored in any status other than Action; the sort and pager buttons are checked
		// before list icons.
		switch((eStatusID)m_rno0)
		{
		case eStatusID.Action:
		{
			if(SORT_BTN_OBJ.gameObject.Equals(button))
			{	// ソート 
				AppSortMenu.Instance().Show();
			}
			else  if(this.RECENT_BUTTON.Equals(button))
			{
				// The lower bound relies on UpdatePager hiding Recent on page 0; UpdateList clamps
				// the upper end.
				--m_page_index;
				this.UpdateList();
			}
			else if(this.LATEST_BUTTON.Equals(button))
			{
				++m_page_index;
				this.UpdateList();
			}
			else
			{	// 装備したとき
				// Buttons without an AppMenuAbilityIcon component are ignored.
				AppMenuAbilityIcon sel_ability_icon = button.GetComponent<AppMenuAbilityIcon>();
				if(sel_ability_icon != null)
				{	// 装備アイコンである
					aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
					
					m_ability_data		= sel_ability_icon.GetSettingInfo().abilityData;
					// One popup icon is created on the first tap and reinitialized from the tapped
					// icon's settings on later taps.
					m_ability_icon		= CreateAppMenuAbilityIcon(sel_ability_icon, m_ability_icon);
					
					m_sel_ability_obj	= button;
					m_atlas				= m_ability_list_com.GetAtlas(m_ability_data);

					// Tapping a list icon opens the detail view directly and moves the status to
					// AbilityDetail.
					OnPushAbilityDetail();
				}
			}
		}	break;
		}
	}

	/*
	 * 長押ししたとき.<br>
	 * @param	button	ボタンオブジェクト.<br>
	 */
	private void	OnLongPressButton(GameObject button)
	{
	}
	
	/*
	 * 各所から呼ばれるStandby通知.<br>
	 * @param	obj	メニューのオブジェクト.<br>
	 */
	private void	OnStandbyMenu(object obj)
	{
		// Shared by the list component and the sell window: notifies the owner, then sets Standby,
		// the status in which UpdateRequest accepts Initialize.
		if(m_setting_info.standbyPrg != null)
		{
			m_setting_info.standbyPrg(this);
		}
		this.SetRno((int)eStatusID.Standby);
	}
	
	/*
	 * 各所から呼ばれるInitialized通知.<br>
	 * @param	obj	メニューのオブジェクト.<br>
	 */
	private void	OnInitializedMenu(object obj)
	{
		// Called once the list table is built; it shows the sort panel and enables taps by setting
		// Action.
		if(m_setting_info.initializedPrg != null)
		{
			m_setting_info.initializedPrg(this);
		}

		this.SORT_PANEL_OBJ.SetActive(true);

		this.SetRno((int)eStatusID.Action);
	}
	
	/*
	 * 各所から呼ばれるBack終了通知.<br>
	 * @param	obj	メニューのオブジェクト.<br>
	 */
	private void	OnSelBackMenu(object obj)
	{
		this.SetRno((int)eStatusID.Action);
	}
	
	/*
	 * 各所から呼ばれるEnd終了通知.<br>
	 * @param	obj	メニューのオブジェクト.<br>
	 */
	private void	OnSelEndMenu(object obj)
	{
		// Closes by posting a CloseWindow request to this same component, which UpdateRequest acts
		// on only while initialized.
		AppRequestInfo.Instance().Add(AppMenuAbilityListDetailRootComponet.REQUEST_NAME, AppMenuAbilityListDetailRootComponet.REQUEST_NAME,
        	(int)AppMenuAbilityListDetailRootComponet.eRequestID.CloseWindow);
	}

	/*
	 * 次のメニュー.<br>
	 * @param	id	状態ID.<br>
	 */
	private void	OnNextMenu(object obj)
	{
		// obj must box a status value; AbilityDetail queues a close and then the detail
		// Initialize, and WndAbilitySelected queues opening the sell window.
		int	id = (int)obj;

		switch((AppMenuAbilityListDetailRootComponet.eStatusID)id)
		{
		case eStatusID.AbilityDetail:
		{
			AppRequestInfo.Instance().Add(AppMenuAbilityListDetailRootComponet.REQUEST_NAME, AppMenuAbilityListDetailRootComponet.REQUEST_NAME,
            	(int)AppMenuAbilityListDetailRootComponet.eRequestID.CloseWindow);
			{
				AppMenuAbilityDetailComponent.sAbilityInfo		info = new AppMenuAbilityDetailComponent.sAbilityInfo();
				info.abilityUserData	= m_ability_data;
				info.iconAtlas		= m_atlas;

				AppRequestInfo.Instance().Add(AppMenuAbilityListDetailRootComponet.REQUEST_NAME, "AppMenuAbilityListDetailComponent",
            		(int)AppMenuAbilityListDetailComponent.eRequestID.Initialize, info);
			}
		}	break;

		case eStatusID.WndAbilitySelected:
		{
			AppRequestInfo.Instance().Add(AppMenuAbilityListDetailRootComponet.REQUEST_NAME, AppMenuAbilityListDetailRootComponet.REQUEST_NAME,
            	(int)AppMenuAbilityListDetailRootComponet.eRequestID.OpenWindow, AppMenuAbilityListDetailRootComponet.eStatusID.WndAbilitySell);
		}	break;
		}
	}
	
	/*
	 *	Select sort button
	 *	@param	index	sprite index
	 */
	private void	OnSelSortButton(int index)
	{
		// Choosing the current sort again only reshows the button; a new choice is stored and
		// triggers a full rebuild.
		if(m_sort_type == index)
		{
			SORT_BTN_OBJ.SetActive(true);
		}
		else
		{
			m_sort_type = index;
			UpdateList();
		}
	}

	/*
	 * リストを再構成する.
	 */
	private void UpdateList()
	{
		// The new sort type is saved immediately so it survives a restart.
		AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.AbirityList, m_sort_type);
		AppLocalDataContainer.GetInstance().SaveData();

		SORT_BTN_OBJ.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());
		SORT_BTN_OBJ.SetActive(true);

		AppUserData	user_data = AppApplicationManager.GetUserDataInstance();
		List<AppAbilityUserData> ability_list   = user_data.GetIndepAbilityList();
		// Paging works as in Initialize, but m_page_index is kept, so a sort change or page step
		// stays on the same page, clamped to the new last page.
		List<AppAbilityUserData> sorted_ability_list = AppSort.Ability(ability_list, sort_id_list[m_sort_type]);

		var items_num   = AppModuleConstHelper.GetUnitAbilityListItems();
		var max_pages   = (sorted_ability_list.Count - 1) / AppModuleConstHelper.GetUnitAbilityListItems();
		if (m_page_index > max_pages)
		{
			m_page_index = max_pages;
		}
		var start_index = m_page_index * items_num;
		m_sort_ability_list.Clear();
		for (var i = start_index; i < sorted_ability_list.Count && i < start_index + items_num; ++i)
		{
			m_sort_ability_list.Add(sorted_ability_list[i]);
		}

		this.UpdatePager(max_pages);

		if(user_data == null)
		{
			return;
		}
		AppRequestInfo.Instance().Add(REQUEST_NAME,							// リクエスト名
			"AppMenuAbilityListComponent",			// 相手制御システム名
			(int)AppMenuAbilityListComponent.eRequestID.Initialize,
			m_sort_ability_list
			);
	}

	/*
	 *	Set window enable or unable
	 *	@param	active	enable or unable
	 */
	public void		SetWindowActive(bool active)
	{
	}
	
	/*
	 *	Set action state
	 */
	public void		SetStateAction()
	{
		this.SetRno((int)eStatusID.Action);
	}
	
	// 古い物を新しい物に更新
	public void		InitNewIcon()
	{
		// Resets the last tapped list icon through InitBaseIcon.
		if(m_sel_ability_obj != null)
		{	// アイコンを更新
			m_sel_ability_obj.GetComponent<AppMenuAbilityIcon>().InitBaseIcon();
		}
	}
	// 選択された状態で更新
	public void		InitSelIcon()
	{
		if(m_sel_ability_obj != null)
		{	// アイコンを更新
			// Refetches the ability's data through its master data and refreshes that row in the
			// list.
			m_ability_data = AppModuleAbilityHelper.GetPoolAbilityUserData(m_ability_data.GetMasterData());

			m_ability_list_com.UpdateItem(m_sel_ability_obj, m_ability_data);
		}
	}
	
	/*
	 *	Show window.
	 */
	private void	ShowAbilitySelectWindow()
	{
		// The favorite flag on the popup icon's data decides whether the release or the register
		// dialog is shown.
		if (this.m_ability_icon.GetSettingInfo().abilityData.IsFavorite())
		{
			this.ShowFavoriteReleaseWindow();
		}
		else
		{
			this.ShowFavoriteRegistWindow();
		}
		this.SetRno((int)eStatusID.WndAbilitySelected);
	}

	/*
	 * お気に入り登録ウィンドウを表示する.
	 */
	private	void	ShowFavoriteRegistWindow()
	{
		// Both dialogs use message 2200 as the format string with the ability name as its first
		// argument; they differ in the favorite button type and the extra true on the Sell button.
		if (m_ability_data == null || m_ability_data.GetMasterData() == null)
		{
			return;
		}
		AppMessageBox.stButton[] needbutton = 
		{
			new AppMessageBox.stButton(OnPushClose, AppMessageBox.stButton.eType.Close),
			new AppMessageBox.stButton(OnPushSellAbility, AppMessageBox.stButton.eType.Sell),
			new AppMessageBox.stButton(OnPushFavorite, AppMessageBox.stButton.eType.FavoriteRegist),
			new AppMessageBox.stButton(OnPushAbilityDetail, AppMessageBox.stButton.eType.AbilityDetail),
		};
		AppMessageBox.ShowVertical(
			string.Format(AppLocalize.GetInstance().GetMsg(2200), m_ability_data.GetMasterData().GetName()),
			needbutton, new AppMessageBox.stBoxState("ScaleStart"), m_ability_icon.gameObject);
	}

	/*
	 * お気に入り解除ウィンドウを表示する.
	 */
	private void	ShowFavoriteReleaseWindow()
	{
		if (m_ability_data == null || m_ability_data.GetMasterData() == null)
		{
			return;
		}
		AppMessageBox.stButton[] needbutton = 
		{
			new AppMessageBox.stButton(OnPushClose, AppMessageBox.stButton.eType.Close),
			new AppMessageBox.stButton(OnPushSellAbility, AppMessageBox.stButton.eType.Sell, true),
			new AppMessageBox.stButton(OnPushFavorite, AppMessageBox.stButton.eType.FavoriteRelease),
			new AppMessageBox.stButton(OnPushAbilityDetail, AppMessageBox.stButton.eType.AbilityDetail),
		};
		AppMessageBox.ShowVertical(
			string.Format(AppLocalize.GetInstance().GetMsg(2200), m_ability_data.GetMasterData().GetName()),
			needbutton, new AppMessageBox.stBoxState("ScaleStart"), m_ability_icon.gameObject);
	}

	/*
	 * アビリティ情報詳細ウィンドウを表示する。
	 */
	private void	OnPushAbilityDetail()
	{
		// Posts the selected data and atlas to the detail component; the AbilityDetail status
		// blocks list taps until some callback sets Action again.
		AppMenuAbilityDetailComponent.sAbilityInfo		info = new AppMenuAbilityDetailComponent.sAbilityInfo();
		info.abilityUserData = this.m_ability_data;
		info.iconAtlas = this.m_atlas;
		
		AppRequestInfo.Instance().Add(AppMenuAbilityListDetailRootComponet.REQUEST_NAME, "AppMenuAbilityListDetailComponent",
            (int)AppMenuAbilityListDetailComponent.eRequestID.Initialize, info);

		this.SetRno((int)eStatusID.AbilityDetail);

	}

	/*
	 * 押されたので処理する.
	 */
	private void OnPushButtonFavorite(object obj = null)
	{
		OnPushFavorite();
	}

	/*
	 * 押されたので処理する。
	 */
	private void OnPushFavorite()
	{
		// Requests the opposite of the current favorite flag and drops any new marker first; the
		// status stays WaitReqFavoriteFlg until a callback runs.
		var abiData = m_ability_icon.GetSettingInfo().abilityData;
		AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo	reqAbilityInfo = new AppMenuSetAbiFavoriteFlagFlow.sReqAbiInfo();

		reqAbilityInfo.abiData = abiData;
		reqAbilityInfo.flag = !abiData.IsFavorite();

		// Favorite登録されるのであれば、NewをDropさせる
		if (abiData.IsNewAbility())
		{
			abiData.DropAbilityNew();
		}
		this.SetRno((int)eStatusID.WaitReqFavoriteFlg);
		m_reqFavoriteFlg.Request(reqAbilityInfo, OnReqSuccessEndFavoriteFlg, OnReqErrorEndFavoriteFlg);
	}

	/*
	 * Sellが押された
	 */
	private void	OnPushSellAbility()
	{
		// Selling is queued as an OpenWindow request instead of opening the window directly.
		AppRequestInfo.Instance().Add(AppMenuAbilityListDetailRootComponet.REQUEST_NAME, AppMenuAbilityListDetailRootComponet.REQUEST_NAME,
        	(int)AppMenuAbilityListDetailRootComponet.eRequestID.OpenWindow, AppMenuAbilityListDetailRootComponet.eStatusID.WndAbilitySell);
	}

	/*
	 * 閉じる 閉じるの時に使われる.
	 */
	private void OnPushClose()
	{
		this.SetRno((int)eStatusID.Action);
	}

	/*
	 * お気に入り情報設定成功時.
	 */
	private	void	OnReqSuccessEndFavoriteFlg(object obj = null)
	{
		// On success, the data is reloaded by master data, the tapped row is refreshed and taps
		// are re-enabled.
		this.m_ability_data = AppModuleAbilityHelper.GetAbilityUserData(this.m_ability_data.GetMasterData());
		m_ability_list_com.UpdateItem(m_sel_ability_obj, m_ability_data);
		this.SetRno((int)eStatusID.Action);
	}

	/*
	 * お気に入り情報設定失敗時.
	 */
	private	void	OnReqErrorEndFavoriteFlg(object obj = null)
	{
		// A Before error returns straight to Action; any other type runs ExeErrorAfter and leaves
		// the status unchanged here.
		switch(m_reqFavoriteFlg.GetErrorType())
		{
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
		{
			// メニューに戻る。。
			this.SetRno((int)eStatusID.Action);
		}	break;
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
		default:
		{
			m_reqFavoriteFlg.ExeErrorAfter();
		}	break;
		}

	}

	private AppMenuAbilityIcon CreateAppMenuAbilityIcon(AppMenuAbilityIcon refIcon, AppMenuAbilityIcon abilityIcon)
	{
		// The popup prefab is loaded only when no icon exists yet; either way the icon copies
		// refIcon's settings, and the method returns null if loading fails.
		AppMenuAbilityIcon	appMenuAbilityIcon	= null;
		
		if(abilityIcon == null)
		{
			GameObject	itemObj	= aeResource.Load<GameObject>(
				(int)aeResource.eTag.None,
				"Prefabs/Menu/AbilityList/MsgBoxAbilityListItem", 
				true);
			if(itemObj == null)
			{
				return	null;
			}
			
			appMenuAbilityIcon = itemObj.GetComponent<AppMenuAbilityIcon>();
			if(appMenuAbilityIcon == null)
			{
				return	null;
			}
		}
		else
		{
			appMenuAbilityIcon = abilityIcon;
		}
		
		AppMenuAbilityIcon.sSettingInfo		settingInfo = new AppMenuAbilityIcon.sSettingInfo();
		settingInfo.Set(refIcon.GetSettingInfo());
		
		appMenuAbilityIcon.InitItem(settingInfo);
		
		return	appMenuAbilityIcon;
	}
}
