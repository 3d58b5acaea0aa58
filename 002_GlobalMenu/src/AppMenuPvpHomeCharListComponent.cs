/*
 * Shows the player's units as a sorted icon list for picking a PvP character, and drives a child
 * character-list component through a status sequence. InitFirst stores the caller's camera and
 * callbacks, registers the button group and gives the list this class's standby and initialized
 * handlers. Initialize then sorts the user's units and fills the list. A tap writes the chosen
 * unit into the shared PvP state and closes the panel. A long press queues a character-detail
 * request for AppMenuPvpHomeComponent and waits in TransCharDetail until OnEvent restores the
 * panel.
 */
using System;
using UnityEngine;
using GlobalMenu;

public class AppMenuPvpHomeCharListComponent : AppMonoBehaviourBaseMenuExtend
{
	public const string REQUEST_NAME = "AppMenuPvpHomeCharListComponent";

	public enum eButtonID : int
	{
		CharIconTop = 0,
	}

	public enum eStatus : int
	{
		Invalid	= 0,
		WaitStandby,
		Standby,
		WaitInitialize,
		Action,
		TransCharDetail,
		EndMenu,
	}

	/// <summary>
	/// Setup data the owner passes to InitFirst as a boxed object; InitFirst unboxes it, so data of
	/// any other type throws InvalidCastException there.
	/// </summary>
	public struct sSettingInfo
	{
		public Camera								cam;
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;

		/// <summary>
		/// A callback holder is allocated on first use so callback.Set has a target; the camera is
		/// assigned directly.
		/// </summary>
		public void Set( sSettingInfo info )
		{
			if ( callback == null )
			{
				callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			callback.Set( info.callback );
			
			cam = info.cam;
		}
	}

	[SerializeField]
	private GameObject							m_menuPanelObj;
	[SerializeField]
	private AppMenuCharacterListComponent		m_charListCom;

	private sSettingInfo						m_settingInfo;

	/// <summary>
	/// Index into sortIdList, so it must stay in 0..4; InitFirst resets it to 0, which selects Atk.
	/// </summary>
	private int									m_sortType;
	private AppSort.eUnitSort[]		sortIdList = new AppSort.eUnitSort[]
												{
													AppSort.eUnitSort.Atk,
													AppSort.eUnitSort.PersonAttr,
													AppSort.eUnitSort.Level,
													AppSort.eUnitSort.Rarity,
													AppSort.eUnitSort.Obtain
												};

	public AppMenuPvpHomeCharListComponent()
	{
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// Returns the component to its state before InitFirst. Setting the status ID back to Invalid
	/// lets InitFirst pass its guard again, and removing the button group stops the tap and
	/// long-press handlers bound to this instance.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;
		SetRno( (int)eStatus.Invalid, 0, 0 );
		SetMenuStatusID ( eMenuStatusID.Invalid );

		if ( m_charListCom != null )
		{
			m_charListCom.Release();
		}
		
		DeleteButtonEvent();
	}

	private void Start()
	{
	}

	void Update()
	{
		UpdateRequest();
	}
	
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	info = new AppRequestInfoFactory.stRequestInfo();
		do
		{
		} while ( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) );
	}

	public override void InitFirst( object data = null )
	{
		// InitFirst refuses to run when the status ID is no longer Invalid, when the panel
		// reference is missing or when no setting data is given.
		if ( GetMenuStatusID() != eMenuStatusID.Invalid || m_menuPanelObj == null || data == null )
		{
			aeDebug.Warning( "最初の初期化失敗" );
			return;
		}
		
		m_settingInfo.Set( (sSettingInfo)data );

		InitializeButtonEvent();

		m_sortType = 0;
		
		// The panel stays hidden until Initialize; the child list is set up under it and reports
		// back through OnStandbyMenu.
		m_menuPanelObj.SetActive( false );
		
		SetRno( (int)eStatus.WaitStandby, 0, 0 );

		if ( InitFirstCharacterList() == false )
		{
			aeDebug.Warning( "最初の初期化失敗" );
		}
	}

	/// <summary>
	/// Sets the child list to parent under this panel and use this component's camera, the
	/// PvpCharacterList group priority and CharIconTop as button priority. Its standby and
	/// initialized notices are routed to this class. Returns false only when the child reference is
	/// missing.
	/// </summary>
	private bool InitFirstCharacterList()
	{
		if ( m_charListCom == null )
		{
			aeDebug.Warning( "キャラクタ一覧最初の初期化失敗" );
			return false;
		}

		AppMenuCharacterListComponent.sSettingInfo sInfo = new AppMenuCharacterListComponent.sSettingInfo();
		
		sInfo.cam				= m_settingInfo.cam;
		sInfo.parent			= m_menuPanelObj;

		sInfo.iconType			= AppMenuUnitFaceIcon.eIconType.CharacterList;
		sInfo.panelDepth		= 1;
		sInfo.btnGpPri			= (int)AppBtnEventGpPri.ePri.PvpCharacterList;
		sInfo.btnPri			= (int)eButtonID.CharIconTop;
		sInfo.isNotParentDetach	= true;
		
		sInfo.standbyPrg		= OnStandbyMenu;
		sInfo.initializedPrg	= OnInitializedMenu;
		sInfo.backEndPrg		= OnSelBackEndMenu;
		sInfo.endPrg			= OnSelEndMenu;
		
		m_charListCom.InitFirst( sInfo );

		return true;
	}

	/// <summary>
	/// Expected after OnStandbyMenu: it moves to WaitInitialize, shows the panel and fills the
	/// list, and OnInitializedMenu later completes the move to Action. The data and callback
	/// arguments are not read.
	/// </summary>
	public override void Initialize( object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null )
	{
		if ( m_menuPanelObj == null )
		{
			aeDebug.Warning( "初期化失敗" );
			return;
		}

		SetRno( (int)eStatus.WaitInitialize, 0, 0 );

		m_menuPanelObj.SetActive( true );

		if ( InitCharacterList() == false )
		{
			aeDebug.Warning( "初期化失敗" );
		}
	}

	/// <summary>
	/// Sorts the user's unit list by the key at m_sortType and hands both the key and the sorted
	/// list to the child; with m_sortType 0 the list is sorted by Atk. Returns false when there is
	/// no user data.
	/// </summary>
	private bool InitCharacterList()
	{
		AppUserData userdata = AppApplicationManager.GetUserDataInstance();
		if ( userdata == null )
		{
			return false;
		}

		AppMenuCharacterListComponent.sSortInfo sortInfo = new AppMenuCharacterListComponent.sSortInfo();
		
		sortInfo.sortType = sortIdList[m_sortType];
		sortInfo.unitList = AppSort.Unit( userdata.GetUnitList(), sortIdList[m_sortType] );
		
		m_charListCom.Initialize( sortInfo, null );

		return true;
	}
	
	/// <summary>
	/// Deletes any group already registered at the PvpCharacterList priority before creating one
	/// bound to this instance's tap and long-press handlers.
	/// </summary>
	private void InitializeButtonEvent()
	{
		int btnGpPri = (int)AppBtnEventGpPri.ePri.PvpCharacterList;
		if(AppButtonEventManager.Instance().IsRegistGroupPri(btnGpPri))
		{
			AppButtonEventManager.Instance().DeleteGroup(btnGpPri);
		}

		AppButtonEventManager.Instance().CreateGroup(	btnGpPri,
													(AppButtonEvent.OnSelect)this.OnSelButton,
													(AppButtonEvent.OnLongPress)this.OnSelLongButton,
														0.6f );
	}

	private void DeleteButtonEvent()
	{
		if( AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.PvpCharacterList) )
		{
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PvpCharacterList);
		}
	}

	/// <summary>
	/// The child list calls this once its first setup is ready; the menu moves to Standby and the
	/// notice goes on to the owner's onStandby if one is set.
	/// </summary>
	private void OnStandbyMenu( object obj = null )
	{
		SetRno( (int)eStatus.Standby, 0, 0 );

		SetMenuStatusID( eMenuStatusID.Standby );
		
		if ( AppUIHelper.IsActiveDelegate ( m_settingInfo.callback.onStandby ) )
		{
			m_settingInfo.callback.onStandby( this );
		}
	}
	
	/// <summary>
	/// The child list calls this after Initialize completes; only here is the component marked
	/// initialized and active.
	/// </summary>
	private void OnInitializedMenu( object obj = null )
	{
		m_isInitialized = true;
		
		SetRno( (int)eStatus.Action, 0, 0 );

		SetMenuStatusID( eMenuStatusID.Active );
		
		if ( AppUIHelper.IsActiveDelegate ( m_settingInfo.callback.onInitialized ) )
		{
			m_settingInfo.callback.onInitialized( this );
		}
	}
	
	private void OnSelEndMenu( object obj = null )
	{
	}
	
	private void OnSelBackEndMenu( object obj = null )
	{
	}

	/// <summary>
	/// Hides the panel and notifies the owner through onSelBackEnd; OnSelButton ends here after it
	/// stores the choice.
	/// </summary>
	public override void OnBackMenu()
	{
		m_menuPanelObj.SetActive( false );

		if( AppUIHelper.IsActiveDelegate ( m_settingInfo.callback.onSelBackEnd ) )
		{
			m_settingInfo.callback.onSelBackEnd( this );
		}
	}

	/// <summary>
	/// Only TransCharDetail is handled. When the owner signals the return from the detail screen,
	/// player info is shown again, the panel reappears and the status goes back to Action; in any
	/// other status the event is ignored.
	/// </summary>
	public override void OnEvent( object data = null )
	{
		eStatus s = (eStatus)m_rno0;

		switch ( s )
		{
		case eStatus.TransCharDetail:
			AppGlobalMenu.Instance().ShowPlayerInfo();
			m_menuPanelObj.SetActive( true );
			SetRno( (int)eStatus.Action, 0, 0 );
			break;
		}
	}

	/// <summary>
	/// Tap handler for the group created in InitializeButtonEvent; buttons without an
	/// AppMenuUnitFaceIcon are ignored.
	/// </summary>
	private void OnSelButton( GameObject button )
	{
		AppMenuUnitFaceIcon icon = button.GetComponent<AppMenuUnitFaceIcon>();
		if ( icon == null )
		{
			return;
		}
		
		AppMenuUnitFaceIcon.sSettingInfo	sInfo = icon.GetSettingInfo();

		// The chosen unit's info and icon object go into the shared PvP player-unit state before
		// the panel closes.
		AppStateInfo.Instance().m_pvpInfo.playerUnit.unitInfo.Set( sInfo.unitInfo );
		AppStateInfo.Instance().m_pvpInfo.playerUnit.assetInfo.data = sInfo.iconObj;
		AppStateInfo.Instance().m_pvpInfo.playerUnit.assetInfo.handle = -1;

		OnBackMenu();
	}
	
	/// <summary>
	/// Long-press handler: builds detail info for the pressed unit, with the user's ability list
	/// and OtherMenu mode, and queues it for AppMenuPvpHomeComponent as a TransCharacterDetailMenu
	/// request.
	/// </summary>
	private void OnSelLongButton( GameObject button )
	{
		AppMenuUnitFaceIcon icon = button.GetComponent<AppMenuUnitFaceIcon>();
		if ( icon == null )
		{
			return;
		}

		AppMenuUnitFaceIcon.sSettingInfo sInfo = icon.GetSettingInfo();

		AppMenuCharacterDetailComponent.sDetailInfo detailInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
		detailInfo.unitDetailInfo.unitInfo.Set( sInfo.unitInfo );
		detailInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
		detailInfo.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
		
		AppRequestInfo.Instance().Add( REQUEST_NAME,
									  "AppMenuPvpHomeComponent",
									  (int)AppMenuPvpHomeComponent.eRequestID.TransCharacterDetailMenu,
									  detailInfo );
									  
		// The TransCharDetail status is what lets OnEvent restore the panel when control comes
		// back.
		SetRno( (int)eStatus.TransCharDetail, 0, 0 );
		m_menuPanelObj.SetActive( false );
	}
}
