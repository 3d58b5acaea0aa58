/*
 * Lists the player's units one page at a time, lets the player pick one to convert into an
 * ability, and opens a unit detail view on a long press. Work arrives through a request queue read
 * under REQUEST_NAME and through button callbacks. InitFirst creates three child menus (the unit
 * list, the conversion menu and the unit detail) and sends each an InitFirst request. This menu
 * then waits until all three report standby before it reports standby to its own owner. An
 * Initialize request then builds the sort menu, the pager and the current page of units. The
 * status in m_rno0 decides which requests and child callbacks are acted on, and child replies
 * restore the list, refresh the chosen icon and are passed on to the callbacks in m_settingInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AppMenuChangeToAbility
{
	/// <summary>
	/// Status moves from WaitStanby after InitFirst, to Standby once every child menu is ready, to
	/// ActionSelUnit while choosing, and to ActionCharacterDetail or ActionChangeToAbilityMenu
	/// while a child menu is open.
	/// </summary>
	public class AppMenuChangeToAbilityRootComponent : AppMonoBehaviourBaseMenuExtend
	{
		//============ const variable ===============
		public const string REQUEST_NAME       = "AppMenuChangeToAbilityRootComponent";


		//============ delegate or etc... ===============
		public delegate void OnTransMenu(object obj = null);

		/// <summary>
		/// Ids read from the queue under REQUEST_NAME; UpdateRequest handles InitFirst, Initialize,
		/// BackMenu and TransCharacterDetail.
		/// </summary>
		public enum eRequestID
		{
			InitFirst = 0,
			Initialize,
			TransCharacterDetail,
			TransChangeToAbilityMenu,
			BackMenu,
		}

		/// <summary>
		/// SortBtn is registered under its own id and the list icons under MenuItem; OnSelectButton
		/// tells buttons apart by GameObject, not by these ids.
		/// </summary>
		public enum eButtonID
		{
			Upgrade1 = 0,
			NextBtn,
			PrevBtn,
			SortBtn = 100,
			MenuItem,
		}

		/// <summary>
		/// Values kept in m_rno0; Update, UpdateRequest and the child callbacks compare against
		/// them before acting.
		/// </summary>
		public enum eStatusID
		{
			Invalid = 0,
			WaitStanby,   // スタンバイ待ち.
			Standby,      // スタンバイ.
			ActionSelUnit,    // 素材ユニット選択中.
			ActionCharacterDetail,  // ユニット情報表示中.
			ActionChangeToAbilityMenu, //ユニットのアビ化メニュー中（費用、結果表示）
			EndMenu,      // 終了監視中.
			WaitAssetLoad,  // 素材取得中.
		}

		// ゲストメニューのID.
		private enum eMenuID
		{
			/// <summary>
			/// Each value is a bit position in m_isFirstInit, set when that child menu reports
			/// standby; MaxMenu is the number of bits that must all be set.
			/// </summary>
			CharacterListMenu = 0,	// キャラクタ一覧.
			ChangeToAbilityMenu,	// アビリティ化 メニュー.
			CharacterDetail,		// キャラクタ詳細.
			MaxMenu,				// メニュー最大数.
		}
		
		//============ member variable ==============

		// ルートパネル.
		[SerializeField]
		private GameObject	m_rootPanelObj		= null;

		// キャラクタ一覧オブジェクト.
		[SerializeField]
		private GameObject	m_characterListParentObj	= null;

		/// <summary>
		/// Parent of the unit list object after the first Initialize, and the parent given to the
		/// list in its settings.
		/// </summary>
		[SerializeField]
		private GameObject	m_menuListObj		= null;

		//アビ化親
		[SerializeField]
		private GameObject	m_changeToAbilityParentObj	= null;

		// ソートボタン.
		[SerializeField]
		private AppButtonStyleComponent	m_sortBtnObj	= null;

		// ソートパネル.
		[SerializeField]
		private GameObject	m_sortPanelObj	= null;

		/// <summary>
		/// Its local position places the sort menu; when it is null InitSortMenu fails and
		/// Initialize stops before showing anything.
		/// </summary>
		[SerializeField]
		private GameObject	m_sortListPosObj	= null;

		/// <summary>
		/// Pager is hidden in InitFirst and shown on each Initialize; its label and buttons are
		/// refreshed after every clamp of the page index.
		/// </summary>
		[SerializeField]
		private GameObject m_pagerObj = null;
		[SerializeField]
		private aeNGUILabelExtend m_pageIndexLabel = null;
		[SerializeField]
		private GameObject m_nextButton = null;
		[SerializeField]
		private GameObject m_prevButton = null;

		//キャラクタ一覧スクリプト.
		private GameObject	m_characterListObj;
		/// <summary>
		/// Taken from the list prefab in InitCharacterList; child callbacks compare their sender
		/// against it with Equals, so it must be set before they arrive.
		/// </summary>
		private AppMenuCharacterListComponent	m_characterListCom	= null;
		
		// 最後に選択していたソートテキスト
		private int					m_sortType		= 0;
		/// <summary>
		/// Reused on each InitSortMenu call; only the fields set there change, and iconSize keeps
		/// whatever value the struct already holds.
		/// </summary>
		private AppSortMenu.sSettingInfo	m_sortMenuSettingInfo;

		/// <summary>
		/// Parallel to sortIdList: the index chosen in the sort menu (m_sortType) picks the label
		/// here and the sort key there, so both arrays must keep the same length and order.
		/// </summary>
		private AppSortMenu.eType[] sortTypeList = new AppSortMenu.eType[]
		{
			AppSortMenu.eType.CookingPow,	//料理力
			AppSortMenu.eType.PersonAttr,	//属性
			AppSortMenu.eType.Level,		//レベル
			AppSortMenu.eType.Rarity,		//レア度
			AppSortMenu.eType.Obtain,       //入手
		};
		
		/// <summary>
		/// Sort keys passed to AppSort.Unit and to the list component, indexed by m_sortType.
		/// </summary>
		private AppSort.eUnitSort[] sortIdList = new AppSort.eUnitSort[]
		{
			AppSort.eUnitSort.Atk,			//料理力
			AppSort.eUnitSort.PersonAttr,	//属性
			AppSort.eUnitSort.Level,		//レベル
			AppSort.eUnitSort.Rarity,		//レア度
			AppSort.eUnitSort.Obtain,       //入手
		};



		/// <summary>
		/// Copy of the owner's settings taken in InitFirst; cam is read when child menus are set
		/// up, and the callbacks are how this menu reports to its owner.
		/// </summary>
		private AppMenuChangeToAbilityRootComponent.sSettingInfo m_settingInfo;
		
		//--------PopupCharacterDetail--------
		// キャラクタ詳細オブジェクト.
		private GameObject						m_characterDetailMenuObj;
		// キャラクタ詳細スクリプト.
		private AppMenuCharacterDetailComponent	m_characterDetailMenuCom	= null;
		
		//--------PopupCharacterDetailend--------
		
		// 選択したキャラクター.
		private GameObject						m_updateCharacter;
		
		//--------changeToAbilityMenu--------
		//アビ化メニュー
		private GameObject								m_changeToAbilityMenuObj;
		//アビ化メニュースクリプト
		private AppMenuChangeToAbilityMenuComponent		m_changeToAbilityMenuCom	= null;
		//--------changeToAbilityMenuend--------

		//初期化用.
		private int		m_isFirstInit	= 0;

		/// <summary>
		/// One-based page of the unit list, stored only after SetPageIndexAndButtonActive has
		/// clamped it.
		/// </summary>
		private int m_pageIndex;

		//============ public functions ==============
		
		/*
		 * @breif	Start.
		 */
		void Start()
		{
		}
		
		/*
		 * @breif	Update.
		 */
		void Update()
		{
			// リクエストチェック.
			this.UpdateRequest();
			
			// 現在のステータス.
			switch( ( eStatusID )( m_rno0 ) )
			{
				case eStatusID.Invalid:
				case eStatusID.WaitStanby:
					break;
				
				case eStatusID.Standby:
					break;
        		// Only while a unit is being chosen is AppMenuCheckDateLine.Check(false) called,
        		// once per frame.
        		case eStatusID.ActionSelUnit:
        			AppMenuCheckDateLine.Check(false);
        			break;
				
				case eStatusID.ActionCharacterDetail:
					break;
				
				case eStatusID.ActionChangeToAbilityMenu:
					break;

				case eStatusID.EndMenu:
					break;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/*
		 * @breif	解放.
		 */
		public void Release()
		{
			// Clearing this flag makes queued BackMenu and TransCharacterDetail requests be
			// ignored and lets a later Initialize repeat the first-time setup.
			m_isInitialized = false;
			
			base.SetRno( (int)(eMenuStatusID.Invalid), (int)(eMenuStatusID.Invalid), (int)(eMenuStatusID.Invalid) );
			
			this.SetMenuStatusID( eMenuStatusID.Invalid );

			// キャラクタ一覧スクリプト.
			if( m_characterListCom != null ){
				// Each child component is released before its object goes back to the shared cache
				// through DeleteObject.
				m_characterListCom.Release();
				m_characterListCom = null;
			}
			//キャラクタ詳細スクリプト.
			if( m_characterDetailMenuCom != null ){
				m_characterDetailMenuCom.Release();
				m_characterDetailMenuCom = null;
			}

			//アビ化メニヌスクリプト.
			if( m_changeToAbilityMenuCom != null ){
				m_changeToAbilityMenuCom.Release();
				m_changeToAbilityMenuCom = null;
			}

			//アビ化オブジェクト.
			if( m_changeToAbilityMenuObj != null ){
				AppShareCacheObject.Instance().DeleteObject( m_changeToAbilityMenuObj );
				m_changeToAbilityMenuObj = null;
			}

			//キャラクタ一覧オブジェクト.
			if( m_characterListObj != null ){
				AppShareCacheObject.Instance().DeleteObject( m_characterListObj );
				m_characterListObj = null;
			}

			if( m_characterDetailMenuObj != null ){
				AppShareCacheObject.Instance().DeleteObject( m_characterDetailMenuObj );
				m_characterDetailMenuObj = null;
			}

			if( m_updateCharacter != null )
			{
				m_updateCharacter	= null;
			}

			// Drops the camera, the parent and the owner callbacks copied in InitFirst.
			m_settingInfo.Clear();
		}

		//============ private functions ==============
		
		/*
		 * @breif	リクエストチェック.
		 */
		private void UpdateRequest()
		{
			// One struct is reused as the target for each request; the loop keeps reading while
			// Get reports a request addressed to REQUEST_NAME.
			AppRequestInfoFactory.stRequestInfo	requestInfo	= new AppRequestInfoFactory.stRequestInfo();
            
			//リクエストあり.
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref requestInfo ) )
			{
				eRequestID	id	= ( eRequestID )( requestInfo.detail.req_id );
				
				// リクエスト内容で処理を分岐.
				switch( id )
				{
					case eRequestID.InitFirst:
						this.InitFirst( requestInfo.detail.data );
						
						break;
					
					case eRequestID.Initialize:
						// An Initialize that arrives before all child menus are ready leaves
						// UpdateRequest entirely, so no further request is read in this frame.
						if( m_rno0 != ( int )( eStatusID.Standby ) ){
							return;
						}
						
						this.Initialize( requestInfo.detail.data );
						
						break;
					
						// 戻る.
					case eRequestID.BackMenu:
						if( !m_isInitialized ){
							break;
						}
				
						// Going back hides this menu and asks AppMenuChangeToAbilityComponent,
						// addressed by name, to initialize itself.
						m_rootPanelObj.SetActive( false );
						AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuChangeToAbilityComponent", (int)AppMenuChangeToAbilityComponent.eRequestID.Initialize );
						break;
				
						// キャラクタ詳細へ遷移リクエスト.
					case eRequestID.TransCharacterDetail:
						if( !m_isInitialized ){
							break;
						}
				
						// The request data must be an sCharacterDetailInfo; unlike a long press,
						// this path leaves the status and the root panel as they are.
						TransCharacterDetailMenu( ( (sCharacterDetailInfo)( requestInfo.detail.data ) ).unit, ( (sCharacterDetailInfo)( requestInfo.detail.data ) ).callback );
				
						break;
				}
			}

           
		}
		
		/*
		 * @breif	最初の初期化.
		 */
		public override void InitFirst( object data = null )
		{
			// Runs once until Release clears m_isInitialized, and needs the root panel to be set
			// in the inspector.
			if( m_isInitialized ){
				return;
			}

			if( m_rootPanelObj == null ){
				return;
			}

			// Data must be this class's sSettingInfo; it is copied before the child menus are set
			// up because they read m_settingInfo.cam.
			m_settingInfo.Set( ( sSettingInfo )( data ) );

			// Each child setup posts an InitFirst request carrying this component's callbacks; the
			// later OnStandbyMenu replies move the status from WaitStanby to Standby.
			InitButtonEvent();
			InitCharacterList();
			InitFirstCharacterDetailMenu();
			
			// Paging starts on page 1, with the pager hidden until Initialize shows it.
			m_pageIndex = 1;
			m_pagerObj.SetActive( false );
			InitFirstMenu();
			
			this.SetRno( ( int )eStatusID.WaitStanby );
		}
		
		/*
		 * @breif	初期化.
		 */
		public override void Initialize( object data, cCallbackInfo callback = null )
		{
			// Reached through the queue only in Standby; it can run again, so the one-time work
			// sits behind m_isInitialized.
			if( m_rootPanelObj == null ){
				return;
			}

			//ソートメニュー
			if( !InitSortMenu() ){
				return;
			}
			
			m_rootPanelObj.SetActive( true );
			m_characterListParentObj.SetActive( true );
			m_changeToAbilityParentObj.SetActive( true );
			m_characterListCom.SetDefault();
			m_sortPanelObj.SetActive( false );
			

					
			if( !m_isInitialized )
			{
				m_isInitialized = true;
				
				
				// The list object is moved under m_menuListObj only once, at the origin and at
				// unit scale.
				m_characterListObj.transform.parent = m_menuListObj.transform;
				m_characterListObj.transform.localPosition = Vector3.zero;
				m_characterListObj.transform.localScale = Vector3.one;
			}

			SetMenuStatusID( eMenuStatusID.Active );
			
			m_pagerObj.SetActive( true );
			int page_max = 0;
			// The page index is clamped against the current unit count before the label shows the
			// index, the text of message 213, and the page count.
			SetPageIndexAndButtonActive(m_pageIndex, out page_max);
			(m_pageIndexLabel as UILabel).text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
			m_pageIndexLabel.SetDimensions();
			CharacterListComInitialize();
		}

		/// <summary>
		/// page_max is units divided by items per page, rounded up: 25 units at 10 per page gives 2
		/// + 1 = 3 pages, and 0 units gives 0. Prev shows only above page 1 and Next only below
		/// page_max.
		/// </summary>
		private void SetPageIndexAndButtonActive(int index, out int page_max)
		{
			int page_min = 1;
			page_max = AppApplicationManager.GetUserDataInstance().GetUnitList().Count / AppModuleConstHelper.GetUnitAbilityListItems()
				+ (AppApplicationManager.GetUserDataInstance().GetUnitList().Count % AppModuleConstHelper.GetUnitAbilityListItems() > 0 ? 1 : 0);
			// Clamps the requested page into 1..page_max and stores it in m_pageIndex, so callers
			// can pass m_pageIndex ± 1 without their own bounds checks. When page_max is 0 the
			// upper bound is raised to page_min, so the index ends as 1.
			if(index < page_min)
			{
				m_pageIndex =  page_min;
			}
			else if(index > page_max)
			{
				m_pageIndex = Math.Max(page_max, page_min);
			}
			else
			{
				m_pageIndex = index;
			}

			if(m_prevButton != null)
			{
				m_prevButton.SetActive(m_pageIndex > 1);
			}
			if(m_nextButton != null)
			{
				m_nextButton.SetActive(m_pageIndex < page_max);
			}
		}
		
		/**
		 * @breif   キャラクター一覧初期化.
		 */
		private void CharacterListComInitialize()
		{
			AppUserData user_data = AppApplicationManager.GetUserDataInstance();
			if( user_data == null ){
				return;
			}

			// All units are sorted before slicing, so the order runs across pages. The slice
			// starts at items * (page - 1) and takes a full page unless the list ends first: with
			// 25 units, 10 per page and page 3, it starts at 20, 25 >= 30 fails, and it takes 25 %
			// 10 = 5.
			List<AppUnitUserData> updateUnitList = new List<AppUnitUserData>();
			List<AppUnitUserData> sortedUnitList = AppSort.Unit( RestrictUnit(), sortIdList[ m_sortType ] );
			updateUnitList.AddRange(sortedUnitList.GetRange(AppModuleConstHelper.GetUnitAbilityListItems() * (m_pageIndex - 1)
			                                                , sortedUnitList.Count >= AppModuleConstHelper.GetUnitAbilityListItems() * m_pageIndex ? AppModuleConstHelper.GetUnitAbilityListItems() : sortedUnitList.Count % AppModuleConstHelper.GetUnitAbilityListItems() ));


			AppMenuCharacterListComponent.sSortInfo	sortInfo;
			
			sortInfo = new AppMenuCharacterListComponent.sSortInfo();

			sortInfo.sortType		= this.sortIdList[ m_sortType ];
			sortInfo.unitList		= updateUnitList;

			sortInfo.is_force_download = true;

			// The list component receives only the current page's units, together with the sort
			// key.
			m_characterListCom.Initialize( sortInfo );
		}
		
		/**
		 * @breif   ボタン初期化.
		 */
		private void InitButtonEvent()
		{
			// The button group is created only if missing, so a second InitFirst reuses it; taps
			// go to OnSelectButton and presses to OnPressButton.
			if( !AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.ChangeToAbilityBase ) ){
				AppButtonEventManager.Instance().CreateGroup(
					(int)AppBtnEventGpPri.ePri.ChangeToAbilityBase,
					this.OnSelectButton,
					this.OnPressButton,
					0.6f
				);
			}
			
			if( m_sortBtnObj != null ){
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.ChangeToAbilityBase, (int)eButtonID.SortBtn, m_sortBtnObj.gameObject );
			}
			
			// Prev and Next are registered with ids 1 and 2; OnSelectButton matches them by
			// GameObject.
			if(m_prevButton != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityBase, 1, m_prevButton);
			}
			
			if(m_nextButton != null)
			{
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.ChangeToAbilityBase, 2, m_nextButton);
			}
		}
		
		/*
		 * @breif   キャラクター一覧初期化.
		 */
		private void InitCharacterList()
		{
			// Without the prefab the list is not set up and m_characterListCom stays null.
			m_characterListObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/CharacterList/CharacterListRoot" );
			if( m_characterListObj == null ){
				return;
			}
			
			m_characterListCom	= m_characterListObj.GetComponent<AppMenuCharacterListComponent>();
			m_characterListObj.SetActive( true );
			m_characterListCom.SetDefault();
			
			AppMenuCharacterListComponent.sSettingInfo		settingInfo;
			
			settingInfo	= new AppMenuCharacterListComponent.sSettingInfo();
			
			settingInfo.cam				= m_settingInfo.cam;
			settingInfo.parent			= m_menuListObj;
			settingInfo.panelDepth      = 1;
			// The list registers its icons in this menu's button group with id MenuItem, so icon
			// taps and presses come to OnSelectButton and OnPressButton.
			settingInfo.btnGpPri        = (int)AppBtnEventGpPri.ePri.ChangeToAbilityBase;
			settingInfo.btnPri          = (int)eButtonID.MenuItem;
			settingInfo.standbyPrg		= this.OnStandbyMenu;
			settingInfo.initializedPrg	= this.OnInitializedMenu;
			settingInfo.backEndPrg		= this.OnSelBackMenu;
			settingInfo.endPrg			= this.OnSelEndMenu;
			settingInfo.iconType		= AppMenuUnitFaceIcon.eIconType.ChangeToAbility;
			// Setup finishes inside the list component, which later calls OnStandbyMenu and
			// OnInitializedMenu.
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterListComponent", (int)AppMenuCharacterListComponent.eRequestID.InitFirst, settingInfo );
		}
		
		/*
		 * @breif   キャラクタ詳細初期化.
		 */
		private bool InitFirstCharacterDetailMenu()
		{
			// The detail menu is created only once; later calls return true without new work.
			if( m_characterDetailMenuObj == null){
				m_characterDetailMenuObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
				m_characterDetailMenuObj.SetActive(true);
				if( m_characterDetailMenuObj == null ){
					return	false;
				}
				
				m_characterDetailMenuCom = m_characterDetailMenuObj.GetComponent<AppMenuCharacterDetailComponent>();
				if( m_characterDetailMenuCom == null ){
					return	false;
				}
				
				m_characterDetailMenuCom.SetDefault();
				
				AppMenuCharacterDetailComponent.sSettingInfo	settingInfo;
				
				settingInfo = new AppMenuCharacterDetailComponent.sSettingInfo();
				
				settingInfo.standbyPrg		= this.OnStandbyMenu;
				settingInfo.initializedPrg	= this.OnInitializedMenu;
				settingInfo.backEndPrg		= this.OnSelBackMenu;
				settingInfo.endPrg			= this.OnSelEndMenu;
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.InitFirst, settingInfo );
			}
			
			return	true;
		}
		
		/*
		 * @breif   次へ（アビ化）メニュー初期化.
		 */
		private bool InitFirstMenu()
		{
			// The conversion menu is created only once; later calls return true without new work.
			if( m_changeToAbilityMenuObj == null){
				m_changeToAbilityMenuObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/ChangeToAbility/ChangeToAbilityMenu");
				m_changeToAbilityMenuObj.SetActive(true);
				if( m_changeToAbilityMenuObj == null ){
					return	false;
				}
				
				m_changeToAbilityMenuCom = m_changeToAbilityMenuObj.GetComponent<AppMenuChangeToAbilityMenuComponent>();
				if( m_changeToAbilityMenuCom == null ){
					return	false;
				}
				
				m_changeToAbilityMenuCom.SetDefault();
				
				
				AppMenuChangeToAbilityMenuComponent.sSettingInfo settingInfo;
				settingInfo = new AppMenuChangeToAbilityMenuComponent.sSettingInfo();
				settingInfo.cam				= m_settingInfo.cam;
				// The conversion menu will sit under m_changeToAbilityParentObj; OnStandbyMenu
				// moves its object there when it reports ready.
				settingInfo.parent			= m_changeToAbilityParentObj;
				settingInfo.panelDepth		= 1;
				settingInfo.standbyPrg		= this.OnStandbyMenu;
				settingInfo.initializedPrg	= this.OnInitializedMenu;
				settingInfo.backEndPrg		= this.OnSelBackMenu;
				settingInfo.endPrg			= this.OnSelEndMenu;
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuChangeToAbilityMenuComponent", (int)AppMenuChangeToAbilityMenuComponent.eRequestID.InitFirst, settingInfo );
			}
			
			return	true;
		}

		/*
		 * @breif   ソート初期化.
		 */
		private bool InitSortMenu()
		{
			if( m_sortListPosObj == null ){
				return false;
			}

			// The saved sort type is loaded only on the first Initialize, so later calls keep the
			// choice made during this session.
			if( !m_isInitialized ){
				m_sortType = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.ChangeToAbi);
			}
			
			m_sortMenuSettingInfo.rootPos = m_sortListPosObj.transform.localPosition;
			m_sortMenuSettingInfo.typeList = sortTypeList;
			m_sortMenuSettingInfo.selIndex = m_sortType;
			m_sortMenuSettingInfo.space= 10.0f;
			// With 5 types and a space of 10 the clip height evaluates to 5 * iconSize.y + 49.
			m_sortMenuSettingInfo.clipSize = new Vector2(m_sortMenuSettingInfo.iconSize.x, (m_sortMenuSettingInfo.iconSize.y*sortTypeList.Length) + (m_sortMenuSettingInfo.space*sortTypeList.Length-1));


			// Picks from the sort menu come back through OnSelSortButton with the chosen index.
			m_sortMenuSettingInfo.prg = this.OnSelSortButton;

			AppSortMenu.Instance().Initialize(m_sortMenuSettingInfo);
			
			// The sort button's text comes from the sort menu's current selection, after that menu
			// is initialized.
			m_sortBtnObj.SetButtonModeColorAndText( 
			                                       AppButtonStyleComponent.eButtonMode.Positive,
			                                       AppSortMenu.Instance().GetNowSelBtnText(),
			                                       0,
			                                       false
			                                       );

			return true;
			
		}

		/*
		 * @breif	キャラクタ詳細遷移リクエスト.
		 */
		private void TransCharacterDetailMenu( AppStateInfo.stUnitInfo data, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback )
		{
			// The owner is told before the detail view opens; the view gets the shared ability
			// list and runs in OtherMenu mode.
			if( m_settingInfo.transMenuPrg != null ){
				m_settingInfo.transMenuPrg();
			}
			m_characterDetailMenuObj.SetActive(true);
			AppMenuCharacterDetailComponent.sDetailInfo	detailInfo;
			
			detailInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
			detailInfo.unitDetailInfo.unitInfo		= data;
			detailInfo.unitDetailInfo.abilityList	= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
			detailInfo.mode							= AppMenuCharacterDetailComponent.eMode.OtherMenu;
			// The detail view reports back through the given callback info.
			m_characterDetailMenuCom.Initialize( detailInfo, callback );
		}

		/*
		 * @breif   アビ化メニュー遷移リクエスト.
		 */
		private void TransChangeToAbilityMenu( AppStateInfo.stUnitInfo data )
		{
			if( m_settingInfo.transMenuPrg != null ){
				m_settingInfo.transMenuPrg();
			}
			// The list stays hidden while the conversion menu is open and is shown again by
			// OnSelBackMenu or OnSelEndMenu.
			m_characterListParentObj.SetActive( false );

			AppMenuChangeToAbilityMenuComponent.sUnitDetailInfo	unitInfo;

			unitInfo = new AppMenuChangeToAbilityMenuComponent.sUnitDetailInfo();
			unitInfo.unitInfo		= data;

			// The unit goes to the conversion menu as a queued Initialize request rather than by a
			// direct call.
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuChangeToAbilityMenuComponent", (int)AppMenuChangeToAbilityMenuComponent.eRequestID.Initialize, unitInfo );

			// OnSelBackMenu checks for this status before it accepts the conversion menu's back
			// event.
			this.SetRno( ( int )( eStatusID.ActionChangeToAbilityMenu ) );
		}
		
		/**
		 * @breif	アイテム選択初期化.
		 */
		public void SetDefault()
		{
			if( m_sortPanelObj != null ){
				m_sortPanelObj.SetActive(false);
			}
		}

		/**
		 * @breif	ボタン選択時処理.
		 */
		private void OnSelectButton( GameObject button )
		{
			if( button == null ){
				return;
			}
			
			// Sort, prev and next are matched by GameObject; any other button is treated as a
			// possible unit icon.
			if( m_sortBtnObj.gameObject.Equals( button ) )
			{
				AppSortMenu.Instance().Show();
			}
			else if(m_prevButton.Equals(button) )
			{
				int page_max = 0;
				// Passing m_pageIndex - 1 or + 1 needs no check because the clamp keeps the page
				// in range; the page is then rebuilt.
				SetPageIndexAndButtonActive(m_pageIndex - 1, out page_max);
				(m_pageIndexLabel as UILabel).text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
				m_pageIndexLabel.SetDimensions();
				CharacterListComInitialize();
			}
			else if(m_nextButton.Equals(button) )
			{
				int page_max = 0;
				SetPageIndexAndButtonActive(m_pageIndex + 1, out page_max);
				(m_pageIndexLabel as UILabel).text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
				m_pageIndexLabel.SetDimensions();
				CharacterListComInitialize();
			}
			else
			{
				AppMenuUnitFaceIcon faceIcon = button.GetComponent<AppMenuUnitFaceIcon>();
				if( faceIcon != null ){
					// A unit can be converted only if it is not a favourite, not in a deck, and
					// its master data lists at least one target ability id; otherwise only the
					// cancel sound plays.
					if(!faceIcon.GetUnitInfo().unitData.IsFavorite() &&
					   !faceIcon.GetUnitInfo().unitData.GetIsAttachedDeck() &&
					   faceIcon.GetUnitInfo().unitData.GetMasterData().GetToAbilityIds() != null &&
					   faceIcon.GetUnitInfo().unitData.GetMasterData().GetToAbilityIds().Count > 0){

						aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
					
						// Remembered so that its icon can be refreshed when the conversion menu
						// returns.
						m_updateCharacter	= button;
					
					TransChangeToAbilityMenu( faceIcon.GetUnitInfo() );
					}
					else
					{
						aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
					}
				}
			}
		}


		/**
		 * @breif	ボタン押しっぱ時の処理.
		 */
		private void OnPressButton( GameObject button )
		{
			if( button == null ){
				return;
			}
			
			// A long press opens the detail view for any unit icon, with none of the conversion
			// checks; other buttons are ignored.
			AppMenuUnitFaceIcon faceIcon = button.GetComponent<AppMenuUnitFaceIcon>();
			if( faceIcon != null ){
				m_updateCharacter	= button;
				
				// These callbacks route the detail view's replies back into this component.
				cCallbackInfo info = new cCallbackInfo();
				info.onStandby      = OnStandbyMenu;
				info.onInitialized  = OnInitializedMenu;
				info.onSelBackEnd   = OnSelBackMenu;
				info.onSelEnd       = OnSelEndMenu;
				
				// The status is set before the view opens so that OnSelBackMenu accepts the detail
				// view's back event.
				this.SetRno( ( int )( eStatusID.ActionCharacterDetail ) );
				m_rootPanelObj.SetActive( false );
				TransCharacterDetailMenu( faceIcon.GetUnitInfo(), info );
			}
		}
		
		/*
		 * @breif	ソートボタン.
		 */
		void OnSelSortButton( int index)
		{
			//	同じソートならば返る
			if( m_sortType == index ){
				// Choosing the current sort only shows the button again; nothing is saved or
				// reloaded.
				m_sortBtnObj.SetActive( true );
				return;
			}
			
			// A new sort is saved locally, and the list is rebuilt on the current page index.
			AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.ChangeToAbi, index);
			AppLocalDataContainer.GetInstance().SaveData();

			m_sortType = index;
			
			m_sortBtnObj.SetButtonModeColorAndText( 
			                                       AppButtonStyleComponent.eButtonMode.Positive,
			                                       AppSortMenu.Instance().GetNowSelBtnText(),
			                                       0,
			                                       false
			                                       );
			
			m_sortBtnObj.SetActive( true );
			
			CharacterListComInitialize();
		}

		/*
		 * @breif	スタンバイ.
		 */
		private void OnStandbyMenu( object obj )
		{
				
			
			// The sender is found by comparing it with each child component; the conversion menu's
			// object is also moved under its parent here.
			if( m_characterDetailMenuCom.Equals( obj ) )
			{
				m_isFirstInit |= ( 1 << ( int )( eMenuID.CharacterDetail ) );
			}
			else if( m_characterListCom.Equals( obj ) )
			{
				m_isFirstInit |= ( 1 << ( int )( eMenuID.CharacterListMenu ) );
			}
			else if( m_changeToAbilityMenuCom.Equals( obj ) ){

				m_isFirstInit |= ( 1 << ( int )( eMenuID.ChangeToAbilityMenu ) );

				m_changeToAbilityMenuObj.transform.parent = m_changeToAbilityParentObj.transform;
				m_changeToAbilityMenuObj.transform.localPosition = Vector3.zero;
				m_changeToAbilityMenuObj.transform.localScale = Vector3.one;
				

			}


			int	standbyNum	= 0;
			// Counts set bits from bit 0 and stops at the first gap, so Standby is reached only
			// when all MaxMenu bits are set; with bits 0 and 2 set the count is 1 and the method
			// returns.
			for( int bit = 0; bit < ( int )( eMenuID.MaxMenu ); bit++ )
			{
				if( ( m_isFirstInit & ( 1 << bit ) ) == 0 ){
					break;
				}
				
				standbyNum++;
			}

			if( standbyNum != ( int )( eMenuID.MaxMenu ) ){
				return;
			}

			this.SetMenuStatusID( eMenuStatusID.Standby );
			
			base.SetRno( ( int )(eStatusID.Standby) );
			
			if( m_settingInfo.standbyPrg != null ){
				// The owner is told that this menu is ready and is passed this component.
				m_settingInfo.standbyPrg( this );
			}
		}
		
		/*
		 * @breif	初期化.
		 */
		private void OnInitializedMenu( object obj )
		{

			// Ignored unless the status is Standby.
			if( m_rno0 !=  ( int )eStatusID.Standby  ){
				return;
			}
			
			m_sortPanelObj.SetActive(true);
			
			// キャラクタ一覧初期化
			if( m_characterListCom.Equals( obj ) )
			{
				// While the tutorial key is not marked done, the tutorial is loaded first and
				// initializedPrg is called from OnLoadTutorialAssetEnd instead of here.
				if( AppModuleTutorialHelper.IsEnd("tutorial.ftt.renewal_toAbility") == false )
				{
					LoadTutorialAsset();
				}
				else
				{
					base.SetRno( ( int )(eStatusID.ActionSelUnit) );
					
					if( m_settingInfo.initializedPrg != null ){
						m_settingInfo.initializedPrg(null);
					}
				}
			}
		}
		
		/*
		 * @breif	子メニューから戻ってきた.
		 */
		private void OnSelBackMenu(object obj)
		{
			// Each branch accepts its child's back event only when the matching status is set, so
			// an event from the other menu is ignored.
			if( m_characterDetailMenuCom.Equals( obj ) )
			{
				if( m_rno0 != ( int )eStatusID.ActionCharacterDetail ){
					return;
				}
				
				InitGlobalMenuInfo();
				
				if( m_settingInfo.backEndPrg != null ){
					m_settingInfo.backEndPrg();
				}
				// The remembered icon is refreshed with user data fetched again by its master
				// data, so changes made in the detail view appear.
				m_characterListCom.UpdateItem( m_updateCharacter, AppModuleUnitHelper.GetUnitUserData(m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));
				m_rootPanelObj.SetActive( true );
				
				base.SetRno( ( int )( eStatusID.ActionSelUnit ) );
				
				this.SetMenuStatusID( eMenuStatusID.Active );
			}

			else if( m_changeToAbilityMenuCom.Equals( obj ) ){

				if( m_rno0 != ( int )eStatusID.ActionChangeToAbilityMenu ){
					return;
				}
				
				InitGlobalMenuInfo();
				
				if( m_settingInfo.backEndPrg != null ){
					m_settingInfo.backEndPrg();
				}
				m_characterListCom.UpdateItem( m_updateCharacter, AppModuleUnitHelper.GetUnitUserData(m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));
				// The list hidden by TransChangeToAbilityMenu is shown again.
				m_characterListParentObj.SetActive( true );
				
				base.SetRno( ( int )( eStatusID.ActionSelUnit ) );
				
				this.SetMenuStatusID( eMenuStatusID.Active );

			}
		}
		
		/*
		 * @breif	終了した.
		 */
		private void OnSelEndMenu(object obj = null)
		{
			// Only the conversion menu's end event is handled; player info is refreshed and the
			// page is reloaded, since the units may have changed.
			if( m_changeToAbilityMenuCom.Equals( obj ) ){

				GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
				InitGlobalMenuInfo();
				
				if( m_settingInfo.endPrg != null ){
					m_settingInfo.endPrg( );
				}
				
				
				m_characterListParentObj.SetActive( true );
				
				m_characterListCom.SetWaitInitialize();
				
				int page_max = 0;
				// Clamping again keeps the page valid if the unit count has dropped: with 20 units
				// at 10 per page, page 3 becomes page 2.
				SetPageIndexAndButtonActive(m_pageIndex, out page_max);
				(m_pageIndexLabel as UILabel).text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max;
				m_pageIndexLabel.SetDimensions();
				
				CharacterListComInitialize();
				
				base.SetRno( ( int )( eStatusID.ActionSelUnit ) );
				
				this.SetMenuStatusID( eMenuStatusID.Active );

				
			}
		}
		
		
		//－－－－－－－－－－制限あるユニット取得
		private List<AppUnitUserData> RestrictUnit()
		{
			// Copies the user's whole unit list into a new list, so AppSort.Unit works on a
			// separate list.
			List<AppUnitUserData> unitList = new List<AppUnitUserData>();
			unitList.AddRange(AppApplicationManager.GetUserDataInstance().GetUnitList());
			
			return unitList;
			
		}
		
		
		//－－－－－－－－－－－Globalの挙動制御
		private void InitGlobalMenuInfo()
		{
			// グローバルメニュー表示.
			GlobalMenu.AppGlobalMenu.Instance().Show();
			// Called after a child menu closes; it shows the global menu again with the Deck main
			// button marked, along with the unit count and the help button.
			GlobalMenu.AppGlobalMenu.Instance().SetActiveMainButtonAnim( GlobalMenu.eButtonTypeID.Deck );
			
			// 所持キャラ数表示.
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			
			// ヘルプボタン表示.
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg(804) );
		}
		
		
		//－－－－－－－－－－－－－－チュートリアル

		private void OnTutorialEnd()
		{
			// Selection starts, the tutorial key is marked done so the tutorial is not shown
			// again, and the front filter shown by LoadTutorialAsset is removed.
			base.SetRno( ( int )(eStatusID.ActionSelUnit) );
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.renewal_toAbility");
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		}

		public void LoadTutorialAsset()
		{

			// The front filter stays up and the status stays WaitAssetLoad while the tutorial
			// bundle loads; OnLoadTutorialAssetEnd continues from there.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
			
			this.SetRno( ( int )eStatusID.WaitAssetLoad );
			AppAssetBundleManager.RequestTutorial<GameObject>( (int)AppAssetBundleConstHelper.eAssetBundleListType.GAME_MENU_CHANGE_TO_ABILITY, this.OnLoadTutorialAssetEnd<GameObject>, false );
		}
		
		private void OnLoadTutorialAssetEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
		{
			// On a failed download selection begins without the tutorial, which stays unread.
			if( state != aeAssetBundleManager.eDownLoadState.Success ){
				base.SetRno( ( int )(eStatusID.ActionSelUnit) );
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
				if( m_settingInfo.initializedPrg != null ){
					m_settingInfo.initializedPrg(null);
				}
				return;
			}
			
			// The loaded prefab must carry AppModuleTutorialAtlas; its atlases feed the tutorial,
			// which calls OnTutorialEnd when it closes.
			GameObject		obj			= data as GameObject;
			
			AppModuleTutorialAtlas atlasGroup	= aeGameObject.GetComponent<AppModuleTutorialAtlas>(obj);

			UIAtlas[] atlas					= atlasGroup.ATLAS;

			
			AppModuleTutorial.Show( atlas, new AppModuleTutorial.stTutorialState( AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", false ), OnTutorialEnd );
			
			// The owner is told that initialization is complete while the tutorial is still
			// showing; the status stays WaitAssetLoad until OnTutorialEnd.
			if( m_settingInfo.initializedPrg != null ){
				m_settingInfo.initializedPrg(null);
			}
			
		}


		//============ structure ==============
		
		/*
		 * @breif	設定情報.
		 */
		public struct	sSettingInfo
		{
			public Camera							cam;			// カメラ3D.
			public GameObject						parent;			// 親オブジェクト.
			public AppMonoBehaviourBaseMenuBaseExtend.OnStandby	standbyPrg;		// 初期化作業.
			public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized	initializedPrg;		// 初期化完了コールバック.
			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd backEndPrg;			// 戻った後のコールバック.
			/// <summary>
			/// Called by OnSelEndMenu after the conversion menu ends.
			/// </summary>
			public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endPrg;
			/// <summary>
			/// Called before the detail view or the conversion menu opens.
			/// </summary>
			public OnTransMenu transMenuPrg;		// メニュー遷移時のコールバック.

			/*
			 * @breif	設定情報をセットする.
			 */
			public void Set(AppMenuChangeToAbilityRootComponent.sSettingInfo	info )
			{
				// Copies every field, including transMenuPrg.
				cam					= info.cam;
				parent				= info.parent;

				standbyPrg			= info.standbyPrg;
				initializedPrg		= info.initializedPrg;
				backEndPrg			= info.backEndPrg;
				endPrg				= info.endPrg;

				transMenuPrg		= info.transMenuPrg;
			}

			/*
			 * @breif	情報をクリア.
			 */
			public void Clear()
			{
				// Nulls the camera, the parent and the four owner callbacks.
				cam					= null;
				parent				= null;
				standbyPrg			= null;
				initializedPrg		= null;
				backEndPrg			= null;
				endPrg  			= null;
			}
		}
		
		/*
		 * @breif	キャラクタ詳細のリクエスト情報.
		 */
		public struct sCharacterDetailInfo
		{
			/// <summary>
			/// Payload of a TransCharacterDetail request; UpdateRequest casts the request data to
			/// this type.
			/// </summary>
			public AppStateInfo.stUnitInfo              unit;      // 対象キャラクタ情報.
			public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo   callback; // 戻り先に通知するコールバック.
		}
	}
}
