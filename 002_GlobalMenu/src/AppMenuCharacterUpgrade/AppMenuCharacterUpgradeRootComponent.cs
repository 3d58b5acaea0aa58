/*
 * Runs the character-upgrade screen: a paged, sortable character list plus a character detail menu
 * and an upgrade menu. Screen states are tracked in the status number m_rno0. Requests queued
 * under REQUEST_NAME are drained every frame. InitFirst creates the three child menus and sends
 * each its own InitFirst request; their standby callbacks set bits in m_isFirstInit until all
 * three are ready, which allows the Initialize request. A tap on an icon opens the upgrade menu
 * and a long press opens the detail menu; the back and end callbacks refresh the touched icon and
 * return to unit selection. While the tutorial key is unfinished, selection is limited to one unit
 * and navigation hints are shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppMenuCharacterUpgrade
{
	/// <summary>
	/// Root menu that owns the child menus and receives every callback they report.
	/// </summary>
	public class AppMenuCharacterUpgradeRootComponent : AppMonoBehaviourBaseMenuExtend
	{
		/// <summary>
		/// Key under which this component reads its own requests, and the sender name it uses when
		/// queuing requests for child menus.
		/// </summary>
		public const string REQUEST_NAME = "AppMenuCharacterUpgradeRootComponent";

		/// <summary>
		/// Button ids registered with the button event manager under the CharacterUpgradeBase
		/// group; MenuItem is handed to the character list as the id for its icons.
		/// </summary>
		public enum eButtonID
		{
			Upgrade1 = 0,
			NextBtn,
			PrevBtn,
			SortBtn = 100,
			MenuItem,
		};

		/// <summary>
		/// Request ids read from info.detail.req_id in UpdateRequest.
		/// </summary>
		public enum eRequestID
		{
			InitFirst = 0,
			Initialize,
			TransCharacterDetail,
			TransUpgradeMenu,
			BackMenu,
		};

		/// <summary>
		/// Each value is a bit position in m_isFirstInit; MaxMenu (3) is the number of child menus
		/// that must report standby.
		/// </summary>
		private enum eMenuID
		{
			CharacterListMenu = 0,
			UpgradeMenu,
			CharacterDetail,
			MaxMenu,
		};

		/// <summary>
		/// Values stored in m_rno0 through SetRno; the back callbacks check them to decide whether
		/// to react.
		/// </summary>
		public enum eStatusID
		{
			Invalid			= 0,
			WaitStanby,
			Standby,
			ActionSelUnit,
			ActionCharacterDetail,
			ActionUpgradeMenu,
			EndMenu,
			WaitAssetsLoad,
		};

		public delegate void OnTransMenu( System.Object obj = null );

		/// <summary>
		/// Settings and owner callbacks passed in with InitFirst; transMenuPrg is invoked whenever
		/// the screen moves to the detail or upgrade menu.
		/// </summary>
		public struct sSettingInfo
		{
			public Camera								cam;
			public GameObject							parent;
			public OnStandby							standbyPrg;
			public OnInitialized						initializedPrg;
			public OnSelectBackEnd						backEndPrg;
			public OnSelectEnd							endPrg;
			public OnTransMenu							transMenuPrg;

			/// <summary>
			/// Copies every field, transMenuPrg included, from the given value.
			/// </summary>
			public void Set( AppMenuCharacterUpgradeRootComponent.sSettingInfo info )
			{
				this.cam			= info.cam;
				this.parent 		= info.parent;
				this.standbyPrg		= info.standbyPrg;
				this.initializedPrg	= info.initializedPrg;
				this.backEndPrg		= info.backEndPrg;
				this.endPrg			= info.endPrg;
				this.transMenuPrg	= info.transMenuPrg;
			}
			public void Clear()
			{
				this.cam			= null;
				this.parent 		= null;
				this.standbyPrg		= null;
				this.initializedPrg	= null;
				this.backEndPrg		= null;
				this.endPrg			= null;
			}
		};

		/// <summary>
		/// Payload expected with a TransCharacterDetail request; UpdateRequest casts to it
		/// directly, so any other payload type throws.
		/// </summary>
		public struct sCharacterDetailInfo
		{
			public AppStateInfo.stUnitInfo										unit;
			public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo				callback;
		};

		[SerializeField] private GameObject				m_rootPanelObj			= null;
		[SerializeField] private GameObject				m_characterListParentObj= null;
		[SerializeField] private GameObject				m_menuListObj			= null;
		[SerializeField] private GameObject				m_upgradeParentObj		= null;
		[SerializeField] private AppButtonStyleComponent m_sortBtnObj			= null;
		[SerializeField] private GameObject				m_sortListPosObj		= null;
		[SerializeField] private GameObject				m_sortPanelObj			= null;
		[SerializeField] private GameObject				m_pagerObj				= null;
		[SerializeField] private aeNGUILabelExtend		m_pageIndexLabel		= null;
		[SerializeField] private GameObject				m_nextButton			= null;
		[SerializeField] private GameObject				m_prevButton			= null;

		/// <summary>
		/// List prefab taken from the shared cache; Release hands it back to the cache instead of
		/// destroying it.
		/// </summary>
		private GameObject								m_characterListObj		= null;
		private AppMenuCharacterListComponent			m_characterListCom		= null;

		/// <summary>
		/// Index into both sortIdList and sortTypeList, which are parallel: index 0 pairs Atk with
		/// CookingPow, index 4 pairs Obtain with Obtain.
		/// </summary>
		private int										m_sortType				= 0;
		private AppSortMenu.sSettingInfo				m_sortMenuSettingInfo	= new AppSortMenu.sSettingInfo();
		private AppMenuCharacterUpgradeRootComponent.sSettingInfo		m_settingInfo			= new AppMenuCharacterUpgradeRootComponent.sSettingInfo();

		private	GameObject								m_characterDetailMenuObj= null;
		private AppMenuCharacterDetailComponent			m_characterDetailMenuCom= null;
		/// <summary>
		/// Icon last tapped or long-pressed; the back and end callbacks refresh this icon's data in
		/// the list.
		/// </summary>
		private GameObject								m_updateCharacter		= null;

		/// <summary>
		/// Loaded through aeResource rather than the shared cache, so Release destroys it with
		/// aeGameObject.Delete.
		/// </summary>
		private GameObject								m_upgradeMenuObj		= null;
		private AppMenuCharacterUpgradeMenuComponent	m_upgradeMenuCom		= null;

		/// <summary>
		/// Bitmask of child menus that have reported standby: 0x1 list, 0x2 upgrade menu, 0x4
		/// detail menu; 0x7 means all are ready.
		/// </summary>
		private int										m_isFirstInit			= 0x0000;

		private AppSort.eUnitSort[]						sortIdList				=
		{
			AppSort.eUnitSort.Atk, AppSort.eUnitSort.PersonAttr, AppSort.eUnitSort.Level, AppSort.eUnitSort.Rarity, AppSort.eUnitSort.Obtain
		};
		private AppSortMenu.eType[]						sortTypeList			=
		{
			AppSortMenu.eType.CookingPow, AppSortMenu.eType.PersonAttr, AppSortMenu.eType.Level, AppSortMenu.eType.Rarity, AppSortMenu.eType.Obtain
		};

		/// <summary>
		/// One-based page of the character list; InitFirst sets it to 1 and
		/// SetPageIndexAndButtonActive clamps every change.
		/// </summary>
		private int										m_pageIndex				= 0;

		/// <summary> 開始. </summary>
		private void Start()
		{
		}

		/// <summary> 更新. </summary>
		private void Update()
		{
			// Requests are handled first, so a status change they make applies in the same frame's
			// switch.
			UpdateRequest();

			switch( (eStatusID)m_rno0 )
			{
				case eStatusID.Invalid:				//!< 不正.
					break;
				case eStatusID.ActionSelUnit:
				{
					// During unit selection the date-line check runs with false on every frame.
					AppMenuCheckDateLine.Check( false );
					break;
				}
				case eStatusID.EndMenu:
					break;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public void Release()
		{
			// Resets the status first so Update and the callbacks stop acting. Child components
			// are released before their objects are removed. The list and detail objects go back
			// to the shared cache, and the separately loaded upgrade object is destroyed.
			this.m_isInitialized	= false;
			this.SetRno( (int)eStatusID.Invalid,0,0 );
			SetMenuStatusID( eMenuStatusID.Invalid );

			if( this.m_characterListCom != null ){
				this.m_characterListCom.Release();
				this.m_characterListCom = null;
			}
			if( this.m_characterDetailMenuCom != null ){
				this.m_characterDetailMenuCom.Release();
				this.m_characterDetailMenuCom = null;
			}
			if( this.m_upgradeMenuCom != null ){
				this.m_upgradeMenuCom.Release();
				this.m_upgradeMenuCom = null;
			}

			if( this.m_upgradeMenuObj != null ){
				aeGameObject.Delete( this.m_upgradeMenuObj );
				this.m_upgradeMenuObj = null;
			}
			if( this.m_characterListObj != null ){
				AppShareCacheObject.Instance().DeleteObject( this.m_characterListObj );
				this.m_characterListObj = null;
			}
			if( this.m_characterDetailMenuObj != null ){
				AppShareCacheObject.Instance().DeleteObject( this.m_characterDetailMenuObj );
				this.m_characterDetailMenuObj = null;
			}
			if( this.m_updateCharacter	!= null ){
				this.m_updateCharacter		= null;
			}
		}

		/// <summary> リクエスト更新. </summary>
		private void UpdateRequest()
		{
			AppRequestInfoFactory.stRequestInfo	info = new AppRequestInfoFactory.stRequestInfo();

			// Drains every request queued for this key in one frame.
			while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) == true ){
				switch( (eRequestID)info.detail.req_id ){
					case eRequestID.InitFirst:
						this.InitFirst( info.detail.data );
						break;
					case eRequestID.Initialize:
						// return rather than break ends the drain for this frame when Initialize
						// arrives before all child menus are on standby.
						if( this.m_rno0 != (int)eStatusID.Standby ) { return; }
						this.Initialize( info.detail.data );
						break;
					case eRequestID.BackMenu:
						if( this.m_isInitialized == false ) { break; }
						// Hides this screen and forwards BackMenu to
						// AppMenuCharacterUpgradeComponent, using this component's key as sender.
						m_rootPanelObj.SetActive( false );
						AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterUpgradeComponent", (int)AppMenuCharacterUpgradeComponent.eRequestID.BackMenu );
						break;
					case eRequestID.TransCharacterDetail:
					{
						if( this.m_isInitialized == false ) { break; }
						sCharacterDetailInfo data = (sCharacterDetailInfo)(info.detail.data);
						TransCharacterDetailMenu( data.unit, data.callback );
						break;
					}
				}
			}
		}

		public override void InitFirst( System.Object data = null )
		{
			// One-time setup; once Initialize has run, later calls do nothing.
			if( this.m_isInitialized == true ) { return; }

			// 初回パネルは最初にASSET化されてるので、無い場合はマズい.
			if( this.m_rootPanelObj == null ) { return; }

			// The data must be a boxed sSettingInfo; unboxing the default null throws.
			this.m_settingInfo.Set( (sSettingInfo)data );

			InitButtonEvent();
			// Each child menu is created here and sent its InitFirst request; their standby
			// callbacks later fill m_isFirstInit.
			InitCharacterList();
			InitFirstCharacterDetailMenu();
			InitFirstUpgradeMenu();
			m_pageIndex = 1;
			// The pager stays hidden until Initialize computes the page count.
			m_pagerObj.SetActive( false );

			// WaitStanby lasts until OnStandbyMenu sees all three menus ready and sets Standby.
			this.SetRno( (int)eStatusID.WaitStanby );
		}

		public override void Initialize( System.Object data, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null )
		{
			// Runs each time the screen is opened, after Standby.
			if( this.m_rootPanelObj == null ) { return; }

			// ソートメニューはinitializeタイミングにしないとダメ.
			if( InitSortMenu() == false ) { return; }

			this.m_rootPanelObj.SetActive( true );
			m_characterListParentObj.SetActive( true );
			m_upgradeParentObj.SetActive( true );
			this.m_characterListCom.SetDefault();
			this.m_sortPanelObj.SetActive( false );

			// The list object is reparented under m_menuListObj only on the first Initialize;
			// InitSortMenu above still sees m_isInitialized as false on that call and picks the
			// starting sort.
			if( this.m_isInitialized == false )
			{
				this.m_isInitialized = true;
				m_characterListObj.transform.parent				= m_menuListObj.transform;
				m_characterListObj.transform.localPosition		= Vector3.zero;
				m_characterListObj.transform.localScale			= Vector3.one;
			}
			m_pagerObj.SetActive( true );
			int pageMax;
			// Clamps the stored page again because the unit count may have changed since the last
			// visit; the label then shows the current page, a localized text and the page maximum.
			SetPageIndexAndButtonActive( m_pageIndex, out pageMax );
			m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg( 213 ) + pageMax;
			m_pageIndexLabel.SetDimensions();
			CharacterListComInitialize();
			SetMenuStatusID( eMenuStatusID.Active );
		}

		/// <summary>
		/// Computes page_max as the unit count divided by the items per page, rounded up: 23 units
		/// at 10 per page gives 2 + 1 = 3. It clamps index into 1..page_max and stores it in
		/// m_pageIndex. With zero units page_max is 0, the page becomes 1 through Math.Max, and
		/// both buttons are hidden.
		/// </summary>
		void SetPageIndexAndButtonActive( int index, out int page_max )
		{
			int pageMin = 1;
			page_max = AppApplicationManager.GetUserDataInstance().GetUnitList().Count / AppModuleConstHelper.GetUnitAbilityListItems() +
					( AppApplicationManager.GetUserDataInstance().GetUnitList().Count % AppModuleConstHelper.GetUnitAbilityListItems() > 0 ? 1 : 0 );

			if( index < pageMin ) {
				m_pageIndex = pageMin;
			} else if ( index > page_max ) {
				m_pageIndex = Math.Max( page_max, pageMin );
			} else {
				m_pageIndex = index;
			}

			if( m_prevButton != null ) { m_prevButton.SetActive( m_pageIndex > 1 ); }
			if( m_nextButton != null ) { m_nextButton.SetActive( m_pageIndex < page_max ); }
		}

		/// <summary>
		/// Sorts all units by the current sort and hands only the current page's slice to the list
		/// component.
		/// </summary>
		void CharacterListComInitialize()
		{
			AppUserData	userData	= AppApplicationManager.GetUserDataInstance();

			if( userData == null ) { return; }

			List<AppUnitUserData>	unitList	= new List<AppUnitUserData>();

			List<AppUnitUserData> list = AppSort.Unit( this.RestrictUnit(), sortIdList[m_sortType] );

			// The slice starts at N × (page − 1). It holds N units when the list reaches the end
			// of this page, otherwise the remainder. With 25 units, N = 10 and page 3: start 20,
			// 25 ≥ 30 is false, so 25 % 10 = 5 units, indexes 20–24; on page 2, 25 ≥ 20 gives 10
			// units.
			unitList.AddRange( list.GetRange( AppModuleConstHelper.GetUnitAbilityListItems() * (m_pageIndex - 1),
					list.Count >= AppModuleConstHelper.GetUnitAbilityListItems() * m_pageIndex ? AppModuleConstHelper.GetUnitAbilityListItems() : list.Count % AppModuleConstHelper.GetUnitAbilityListItems() ) );

			AppMenuCharacterListComponent.sSortInfo		setting = new AppMenuCharacterListComponent.sSortInfo();

			setting.sortType	=	sortIdList[m_sortType];
			setting.unitList	=	unitList;
			setting.is_force_download = true;
			this.m_characterListCom.Initialize( setting );
		}

		/// <summary> ボタンイベントの初期化. </summary>
		private void InitButtonEvent()
		{
			// ボタンイベントリクエスト発行.
			if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.CharacterUpgradeBase ) == false ){
				// The group is created only once per priority and routes taps to OnSelectButton
				// and long presses to OnPressButton for every button registered in it.
				AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.CharacterUpgradeBase, this.OnSelectButton, this.OnPressButton, 0.6f );
			}

			if( m_sortBtnObj != null ) {
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterUpgradeBase, (int)eButtonID.SortBtn, m_sortBtnObj.gameObject );
			}
			if( m_prevButton != null ) {
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterUpgradeBase, (int)eButtonID.NextBtn, m_prevButton );
			}
			if( m_nextButton != null ) {
				AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterUpgradeBase, (int)eButtonID.PrevBtn, m_nextButton );
			}
		}

		/// <summary> 初期化キャラ選択メニュー. </summary>
		private void InitCharacterList()
		{
			// If the cache returns no object, the list component stays null.
			m_characterListObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/CharacterList/CharacterListRoot" );

			if( m_characterListObj == null ) { return; }

			m_characterListObj.SetActive( true );

			m_characterListCom	= m_characterListObj.GetComponent<AppMenuCharacterListComponent>();
			m_characterListCom.SetDefault();

			AppMenuCharacterListComponent.sSettingInfo	setting	= new AppMenuCharacterListComponent.sSettingInfo();
			setting.cam				= m_settingInfo.cam;
			setting.parent			= m_menuListObj;
			setting.panelDepth		= 1;
			// List icons join this component's button group, so their taps and long presses arrive
			// at OnSelectButton and OnPressButton.
			setting.btnGpPri		= (int)AppBtnEventGpPri.ePri.CharacterUpgradeBase;
			setting.btnPri			= (int)eButtonID.MenuItem;
			setting.standbyPrg		= this.OnStandbyMenu;
			setting.initializedPrg	= this.OnInitializedMenu;
			setting.backEndPrg		= this.OnSelBackMenu;
			setting.endPrg			= this.OnSelEndMenu;
			setting.iconType		= AppMenuUnitFaceIcon.eIconType.CharacterUpgrade;

			// List setup continues through the request queue; it reports back through
			// OnStandbyMenu and OnInitializedMenu.
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterListComponent", (int)AppMenuCharacterListComponent.eRequestID.InitFirst, setting );
		}

		/// <summary> 初回キャラ詳細メニュー. </summary>
		private bool InitFirstCharacterDetailMenu()
		{
			// The detail menu is created only once; false means the prefab or its component was
			// not found.
			if( this.m_characterDetailMenuObj == null ) {
				m_characterDetailMenuObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/CharacterDetail/CharacterDetailRoot" );
				m_characterDetailMenuObj.SetActive( true );

				if( m_characterDetailMenuObj == null ) { return false; }
				m_characterDetailMenuCom = m_characterDetailMenuObj.GetComponent<AppMenuCharacterDetailComponent>();
				if( m_characterDetailMenuCom == null ) { return false; }
				m_characterDetailMenuCom.SetDefault();

				AppMenuCharacterDetailComponent.sSettingInfo	setting		= new AppMenuCharacterDetailComponent.sSettingInfo();
				setting.standbyPrg		= this.OnStandbyMenu;
				setting.initializedPrg	= this.OnInitializedMenu;
				setting.backEndPrg		= this.OnSelBackMenu;
				setting.endPrg			= this.OnSelEndMenu;

				// The detail menu reports standby through the same OnStandbyMenu, setting bit 0x4.
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.InitFirst, setting );
			}

			return true;
		}

		/// <summary> 初回合成メニュー. </summary>
		private bool InitFirstUpgradeMenu()
		{
			if( this.m_upgradeMenuObj == null ) {
				// Loaded through aeResource instead of the shared cache.
				m_upgradeMenuObj	= aeResource.Load<GameObject>( (int)aeResource.eTag.None,
						"Prefabs/Menu/CharacterUpgrade/CharacterUpgradeMenu", true );
				m_upgradeMenuObj.SetActive( true );

				if( m_upgradeMenuObj == null ) { return false; }
				m_upgradeMenuCom = m_upgradeMenuObj.GetComponent<AppMenuCharacterUpgradeMenuComponent>();
				if( m_upgradeMenuCom == null ) { return false; }
				m_upgradeMenuCom.SetDefault();

				AppMenuCharacterUpgradeMenuComponent.sSettingInfo	setting		= new AppMenuCharacterUpgradeMenuComponent.sSettingInfo();
				setting.cam				= m_settingInfo.cam;
				setting.parent			= m_upgradeParentObj;
				setting.panelDepth		= 1;
				setting.standbyPrg		= this.OnStandbyMenu;
				setting.initializedPrg	= this.OnInitializedMenu;
				setting.backEndPrg		= this.OnSelBackMenu;
				setting.endPrg			= this.OnSelEndMenu;

				// Its standby sets bit 0x2, and OnStandbyMenu then reparents it under
				// m_upgradeParentObj.
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterUpgradeMenuComponent", (int)AppMenuCharacterUpgradeMenuComponent.eRequestID.InitFirst, setting );
			}

			return true;
		}




		/// <summary> ソートメニューの初期化. </summary>
		private bool InitSortMenu()
		{
			if( this.m_sortListPosObj == null  ) { return false; }

			if( this.m_isInitialized == false )
			{
				// The starting sort is chosen only on the first Initialize: during the tutorial it
				// is the position of Obtain in sortIdList (index 4), afterwards the sort type
				// saved in local data.
				if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == false )
				{
					int i = 0;
					foreach( AppSort.eUnitSort id in sortIdList ) {
						if( id == AppSort.eUnitSort.Obtain ) { break; }
						i++;
					}

					this.m_sortType = i;
				}
				else
				{
					this.m_sortType	= AppLocalDataContainer.GetInstance().GetSortType( AppLocalDataContainer.eSortType.CharUpgrade );
				}
			}

			this.m_sortMenuSettingInfo.rootPos		= this.m_sortListPosObj.transform.localPosition;
			this.m_sortMenuSettingInfo.typeList		= this.sortTypeList;
			this.m_sortMenuSettingInfo.selIndex		= this.m_sortType;
			this.m_sortMenuSettingInfo.space		= 10f;
			// The clip is one icon wide. Its height is the icon height times the entry count plus
			// space × count − 1; with 5 entries and space 10 that adds 49.
			this.m_sortMenuSettingInfo.clipSize		= new Vector2( this.m_sortMenuSettingInfo.iconSize.x, this.m_sortMenuSettingInfo.iconSize.y * this.sortTypeList.Length + ( this.m_sortMenuSettingInfo.space * this.sortTypeList.Length - 1f ) );
			this.m_sortMenuSettingInfo.prg			= this.OnSelSortButton;

			// The sort menu reports the chosen index back through OnSelSortButton.
			AppSortMenu.Instance().Initialize( this.m_sortMenuSettingInfo );

			// Shows the label of the current selection on the sort button.
			this.m_sortBtnObj.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0, false );

			return true;
		}

		/// <summary> キャラ詳細へ遷移. </summary>
		/// <param name="data"> 紐づくデータ. </param>
		private void TransCharacterDetailMenu( AppStateInfo.stUnitInfo data, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback )
		{
			// Notifies the owner, then opens the detail menu in OtherMenu mode with the unit and
			// the user's independent ability list. The given callbacks route the detail menu's
			// back signal to OnSelBackMenu.
			if( m_settingInfo.transMenuPrg != null ) { m_settingInfo.transMenuPrg(); }

			m_characterDetailMenuObj.SetActive( true );

			AppMenuCharacterDetailComponent.sDetailInfo	detailInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
			detailInfo.unitDetailInfo.unitInfo		= data;
			detailInfo.unitDetailInfo.abilityList	= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
			detailInfo.mode							= AppMenuCharacterDetailComponent.eMode.OtherMenu;
			this.m_characterDetailMenuCom.Initialize( detailInfo, callback );
		}

		/// <summary> 育成に遷移. </summary>
		/// <param name="data"> 選択したキャラ. </param>
		private void TransUpgradeMenu( AppStateInfo.stUnitInfo data )
		{
			// Hides only the list, not the whole root panel, so the upgrade menu under
			// m_upgradeParentObj stays visible.
			if( m_settingInfo.transMenuPrg != null ) { m_settingInfo.transMenuPrg(); }

			m_characterListParentObj.SetActive( false );

			AppMenuCharacterUpgradeMenuComponent.sUnitDetailInfo	unitInfo = new AppMenuCharacterUpgradeMenuComponent.sUnitDetailInfo();
			unitInfo.unitInfo		= data;
			// The upgrade menu is started through the request queue rather than by a direct call.
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterUpgradeMenuComponent", (int)AppMenuCharacterUpgradeMenuComponent.eRequestID.Initialize, unitInfo );

			// OnSelBackMenu accepts the upgrade menu's back signal only in this status.
			this.SetRno( (int)eStatusID.ActionUpgradeMenu );
		}


		/// <summary> ボタン選択コールバック設定. </summary>
		/// <param name="button"> 押下されたボタン. </param>
		private void OnSelectButton( GameObject button )
		{
			// Checked in order: sort button, previous page, next page, then any unit icon.
			if( button == null ) { return; }

			if( m_sortBtnObj.gameObject.Equals( button ) ) {
				AppSortMenu.Instance().Show();
				return;
			}
			if( m_prevButton.Equals( button ) ) {
				int pageMax;
				// The page index is clamped, so pressing past either end keeps the page in range
				// before the list is rebuilt.
				SetPageIndexAndButtonActive( m_pageIndex - 1, out pageMax );
				m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg( 213 ) + pageMax;
				m_pageIndexLabel.SetDimensions();
				CharacterListComInitialize();
			} else
			if( m_nextButton.Equals( button ) ) {
				int pageMax;
				SetPageIndexAndButtonActive( m_pageIndex + 1, out pageMax );
				m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg( 213 ) + pageMax;
				m_pageIndexLabel.SetDimensions();
				CharacterListComInitialize();
			}
			else
			{
				AppMenuUnitFaceIcon	icon = button.GetComponent<AppMenuUnitFaceIcon>();

				if( icon != null )
				{
					// Until the tutorial key is finished, only the unit whose id matches the
					// favorite member id can be chosen; any other unit plays the cancel sound.
					if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == false )
					{
						AppStateInfo.stUnitInfo		unit = icon.GetUnitInfo();
						if( unit.unitData.GetUnitId() != AppModuleTutorialHelper.GetFavmemId() )
						{
							aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
							return;
						}
					}

					// レベルが最大なら強化不可.
					if( icon.GetUnitInfo().unitData.GetLevelMaxWithCap() <= icon.GetUnitInfo().unitData.GetLevel() ) {
						aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeCancel );
						return;
					}

					aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );

					// Remembered so the icon can be refreshed when the upgrade menu returns.
					this.m_updateCharacter = button;
					this.TransUpgradeMenu( icon.GetUnitInfo() );
				}
			}

		}

		/// <summary> ボタン長押しコールバック設定. </summary>
		/// <param name="button"> 押下されたボタン. </param>
		private void OnPressButton( GameObject button )
		{
			// A long press opens the character detail menu.
			if( button == null ) { return; }

			// チュートリアル終了までは詳細に進ませない.
			if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == false ) { return; }

			AppMenuUnitFaceIcon	icon = button.GetComponent<AppMenuUnitFaceIcon>();

			if( icon != null )
			{
				this.m_updateCharacter = button;

				AppMonoBehaviourBaseMenuExtend.cCallbackInfo	callbackInfo = new AppMonoBehaviourBaseMenuExtend.cCallbackInfo();
				callbackInfo.onStandby			= this.OnStandbyMenu;
				callbackInfo.onInitialized		= this.OnInitializedMenu;
				callbackInfo.onSelBackEnd		= this.OnSelBackMenu;
				callbackInfo.onSelEnd			= this.OnSelEndMenu;

				// The status is set before the transition so OnSelBackMenu accepts the detail
				// menu's back signal.
				this.SetRno( (int)eStatusID.ActionCharacterDetail );

				// Hides the whole root panel, unlike the upgrade path, which hides only the list.
				m_rootPanelObj.SetActive( false );

				this.TransCharacterDetailMenu( icon.GetUnitInfo(), callbackInfo );
			}
		}

		/// <summary> ソートボタン選択コールバック. </summary>
		/// <param name="index"> 選択インデックス. </param>
		private void OnSelSortButton( int index )
		{
			// Picking the current sort again only re-shows the button.
			if( m_sortType == index ) {
				m_sortBtnObj.SetActive( true );
				return;
			}

			m_sortType = index;
			// The new sort is saved to local data at once, and the list is rebuilt on the same
			// page index.
			AppLocalDataContainer.GetInstance().SetSortType( AppLocalDataContainer.eSortType.CharUpgrade, index );
			AppLocalDataContainer.GetInstance().SaveData();

			m_sortBtnObj.SetButtonModeColorAndText( AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0, false );
			m_sortBtnObj.SetActive( true );

			// ソートが変わったので、入れ替え.
			CharacterListComInitialize();
		}



		/// <summary> スタンバイ確認コールバック. </summary>
		/// <param name="obj"> コールバック元メニュー. </param>
		private void OnStandbyMenu( System.Object obj )
		{
			// The sender is found by comparing it with each child component, and its bit is set.
			if( this.m_characterDetailMenuCom.Equals( obj ) == true ) {
				m_isFirstInit |= 0x0004;
			} else if( this.m_characterListCom.Equals( obj ) == true ) {
				m_isFirstInit |= 0x0001;
			} else if( this.m_upgradeMenuCom.Equals( obj ) == true ) {
				m_isFirstInit |= 0x0002;

				// The upgrade menu is placed under its parent once it reports ready.
				m_upgradeMenuObj.transform.parent				 = m_upgradeParentObj.transform;
				m_upgradeMenuObj.transform.localPosition		 = Vector3.zero;
				m_upgradeMenuObj.transform.localScale			 = Vector3.one;
			}

			// Counts set bits from bit 0 up to the first clear one, so standby requires all three.
			// With the list (0x1) and detail (0x4) ready the mask is 0x5, the count stops at 1,
			// and nothing happens; when the upgrade menu adds 0x2 the mask becomes 0x7 and the
			// count reaches 3.
			int num = 0;
			for( int i = 0; i < (int)eMenuID.MaxMenu; ++i ) {
				if( ( m_isFirstInit & ( 0x0001 << i ) ) == 0x00 ) { break; }
				num++;
			}
			if( num != (int)eMenuID.MaxMenu ) { return; }

			this.SetMenuStatusID( eMenuStatusID.Standby );
			this.SetRno( (int)eStatusID.Standby );

			if( this.m_settingInfo.standbyPrg != null ) {
				this.m_settingInfo.standbyPrg(this);
			}
		}

		/// <summary> 初期化通知. </summary>
		/// <param name="obj"> コールバック元メニュー. </param>
		private void OnInitializedMenu( System.Object obj )
		{
			// Only the list's initialized notice is handled; it opens unit selection.
			if( this.m_characterListCom.Equals( obj ) == true ) {
				m_sortPanelObj.SetActive( true );
				this.SetRno( (int)eStatusID.ActionSelUnit );

				if( this.m_settingInfo.initializedPrg != null ) {
					this.m_settingInfo.initializedPrg();
				}

				// チュートリアル中フィルタ.
				if( !AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") &&
					!AppMenuTutorialStateHelper.IsUpgradeTutorialPhaseEnd() )
				{
					GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
					GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
					m_sortBtnObj.SetEnableButton( false );
					m_sortBtnObj.SetButtonModeColor( AppButtonStyleComponent.eButtonMode.Negative, false );
					// Icons form five columns 200 apart and rows 270 apart from (-420, 110). For
					// favmemPos 7 (column 2, row 1) the arrow sits at (-20, -160) and the message
					// at y = -60 − 270 = -330. A unit not found (-1) is treated as position 0.
					int favmemPos = m_characterListCom.GetItemIndexByUnitId( AppModuleTutorialHelper.GetFavmemId() );
					Vector3 faceBasePos = new Vector3(-420, 110, 0);
					Vector2 faceDistance = new Vector2(200, -270);
					if(favmemPos == -1) favmemPos = 0;
					aeList<String> lMessage = new aeList<string>();
					lMessage.Add(AppLocalize.GetInstance().GetMsg(3009));
					AppModuleNavi.stNaviInfo info = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, lMessage.ToArray(), new Vector3(-330, -60 + faceDistance.y * (favmemPos/5), 0));
					AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, faceBasePos + new Vector3(faceDistance.x * (favmemPos%5), faceDistance.y * (favmemPos/5), 0), new Vector3(0, 0, 90));
					AppModuleNavi.ShowStayNavi(info, new AppModuleNavi.stFilterInfo(false), arrowInfo);
				}
			}
		}

		/// <summary> バック終了コールバック. </summary>
		/// <param name="obj"> コールバック元メニュー. </param>
		private void OnSelBackMenu( System.Object obj )
		{
			// The detail menu's back signal is handled only in ActionCharacterDetail. It restores
			// the global menu, refreshes the remembered icon with freshly looked-up user data and
			// shows the root panel again.
			if( this.m_characterDetailMenuCom.Equals( obj ) == true )
			{
				if( this.m_rno0 != (int)eStatusID.ActionCharacterDetail ){ return; }

				if( this.m_settingInfo.backEndPrg != null ) {
					this.m_settingInfo.backEndPrg();
				}

				this.InitGlobalMenuInfo();
	
				this.m_characterListCom.UpdateItem(this.m_updateCharacter,
						AppModuleUnitHelper.GetUnitUserData(this.m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));
				m_rootPanelObj.SetActive( true );
				this.SetRno( (int)eStatusID.ActionSelUnit );
				this.SetMenuStatusID( eMenuStatusID.Active );
			}
			else
			if( this.m_upgradeMenuCom.Equals( obj ) == true )
			{
				if( this.m_rno0 != (int)eStatusID.ActionUpgradeMenu ){ return; }

				if( this.m_settingInfo.backEndPrg != null ) {
					this.m_settingInfo.backEndPrg();
				}

				this.InitGlobalMenuInfo();

				this.m_characterListCom.UpdateItem(this.m_updateCharacter,
						AppModuleUnitHelper.GetUnitUserData(this.m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));
				m_characterListParentObj.SetActive( true );
				this.SetRno( (int)eStatusID.ActionSelUnit );
				this.SetMenuStatusID( eMenuStatusID.Active );
			}
		}

		private void OnSelEndMenu( System.Object obj = null )
		{
			// Sent when the upgrade menu finishes. Besides the back steps it refreshes the player
			// info, since an upgrade changes the user's data.
			if( this.m_upgradeMenuCom.Equals( obj ) == true ) {
				if( this.m_settingInfo.endPrg != null ) {
					this.m_settingInfo.endPrg();
				}

				GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

				this.InitGlobalMenuInfo();

				this.m_characterListCom.UpdateItem(this.m_updateCharacter,
						AppModuleUnitHelper.GetUnitUserData(this.m_updateCharacter.GetComponent<AppMenuUnitFaceIcon>().GetSettingInfo().unitInfo.unitData.GetMasterData()));
				m_characterListParentObj.SetActive( true );
				this.SetRno( (int)eStatusID.ActionSelUnit );
				this.SetMenuStatusID( eMenuStatusID.Active );

				// While the tutorial is unfinished, all main buttons are filtered except Deck, and
				// a navi message with an arrow points at the global menu's character button.
				if( !AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) ) {
					// フィルター
					GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
					GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
					GlobalMenu.AppGlobalMenu.Instance().ShowBackFilter(GlobalMenu.eBackFilterFlgID.Normal);
					GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilter(GlobalMenu.eButtonTypeID.Deck, false);

					aeList<String> lMessage = new aeList<string>();
					lMessage.Add(AppLocalize.GetInstance().GetMsg(3012));
					AppModuleNavi.stNaviInfo info = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, lMessage.ToArray(), new Vector3(-330, -530, 0));
					AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, AppModuleNavi.GetGlobalMenuChrButtonArrowPos(), new Vector3(0, 0, -90));
					AppModuleNavi.ShowStayNavi(info, new AppModuleNavi.stFilterInfo(false), arrowInfo);
				}
			}
		}



		/// <summary> 合成対象キャラ. </summary>
		private List<AppUnitUserData> RestrictUnit()
		{
			// Copies the whole unit list into a new list, so AppSort.Unit works on this copy
			// instead of the user data's own list.
			List<AppUnitUserData>	rtn	= new List<AppUnitUserData>();

			rtn.AddRange( AppApplicationManager.GetUserDataInstance().GetUnitList() );

			return rtn;
		}

		/// <summary>
		/// Restores the global menu after returning from a child menu, with the Deck button
		/// animated and help message 501 shown.
		/// </summary>
		private void InitGlobalMenuInfo()
		{
			GlobalMenu.AppGlobalMenu.Instance().Show();
			GlobalMenu.AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Deck);
			GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(501));
		}

		/// <summary>
		/// チュートリアルの終了
		/// </summary>
		private void OnTutorialEnd() {
			// Passed to AppModuleTutorial.Show: returns to unit selection, marks the upgrade
			// tutorial done and removes the filter shown in LoadTutorialAsset.
			SetRno((int)eStatusID.ActionSelUnit);
			// チュートリアルを終了
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.upgrade");
			// フィルターを削除
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
		}

		/// <summary> チュートリアルアセットを非同期でロードする </summary>
		public void LoadTutorialAsset() {
			// The front filter blocks input while the tutorial bundle loads, and the
			// WaitAssetsLoad status pauses unit selection until OnLoadTutorialAssetEnd runs.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
			SetRno((int)eStatusID.WaitAssetsLoad );
			AppAssetBundleManager.RequestTutorial<GameObject>((int)AppAssetBundleConstHelper.eAssetBundleListType.GAME_MENU_UPGRADE, OnLoadTutorialAssetEnd<GameObject>);
		}

		/// <summary>
		/// チュートリアルアセットのロードの終了
		/// </summary>
		/// <typeparam name="T"></typeparam>
		private void OnLoadTutorialAssetEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, String error) {
			// On any failed download the filter is removed and selection resumes, but neither the
			// tutorial nor initializedPrg runs.
			if(state != aeAssetBundleManager.eDownLoadState.Success) {
				SetRno((int)eStatusID.ActionSelUnit);
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Tutorial);
				return;
			}
			// On success, the atlases come from the AppModuleTutorialAtlas on the loaded object.
			// The page-style tutorial then calls OnTutorialEnd when it closes, and the owner is
			// notified right after the tutorial opens.
			GameObject loadAsset = data as GameObject;
			UIAtlas[] atlas = aeGameObject.GetComponent<AppModuleTutorialAtlas>(loadAsset).ATLAS;
			AppModuleTutorial.Show(atlas, new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, "ScaleStart", false), OnTutorialEnd);
			if (m_settingInfo.initializedPrg != null) {
				m_settingInfo.initializedPrg ();
			}
		}

		/// <summary> デフォルト状態の表示.  </summary>
		public void SetDefault()
		{
			// Hides the sort panel; OnInitializedMenu shows it again once the list is ready.
			if( this.m_sortPanelObj != null ) {
				this.m_sortPanelObj.SetActive( false );
			}
		}
	}
}
