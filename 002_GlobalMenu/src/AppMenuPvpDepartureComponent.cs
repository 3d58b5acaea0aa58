/*
 * Drives the PvP battle-preparation menu: deck browsing, the enemy's win point for the browsed
 * deck, and the battle and view-type buttons. InitFirst runs once from the Invalid status and
 * stores settings, creates the button groups, sets up the deck view and enters Standby. Initialize
 * runs on each entry: it shows the panel, title, win points and help, then enters Action. The
 * eStatus value kept through SetRno/m_rno0 gates the handlers. Button presses move the status to
 * TransBattle or TransCharDetail and post requests to AppMenuPvpHomeComponent, and a Revers event
 * later returns the status to Action. The selected deck index and win point are shared through
 * AppStateInfo's m_pvpInfo.
 */
using System;
using UnityEngine;

/// <summary>
/// 対戦バトル準備モード
/// </summary>
public class AppMenuPvpDepartureComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Stored through SetRno as m_rno0. Action is the only status in which OnBackMenu and
	/// OnMoveEndDeck act.
	/// </summary>
	public enum eStatus
	{
		Invalid,
		Standby,
		Action,
		TransCharDetail,
		TransBattle,
		EndMenu,
	}

	/// <summary>
	/// These ids are registered in the PvpDeparture group, but OnSelButtonEvent identifies buttons
	/// by comparing GameObjects.
	/// </summary>
	private enum eButtonID
	{
		Battle,
		DispTypeChange,
	}

	/// <summary>
	/// Passed as the data argument of OnEvent, which unboxes it directly, so any other object type
	/// fails the cast.
	/// </summary>
	public enum eEventCallbackID
	{
		Revers,
		Hide
	}

	/// <summary>
	/// Used as the sender name when posting requests and as the key drained in UpdateRequest.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuPvpDepartureComponent";

	[SerializeField]
	GameObject		m_menuPanel;		// 自分のメニューパネル自体
	[SerializeField]
	GameObject		m_deckListPanel;
	[SerializeField]
	AppMenuDeckViewComponent	m_deckViewCom;
	[SerializeField]
	GameObject		m_battleBtnObj;
	[SerializeField]
	GameObject		m_dispTypeBtnObj;
	
	[SerializeField]
	aeNGUILabelExtend	m_titleTextCom;

	[SerializeField]
	AppMenuNumberSpriteComponent	m_winPointNumCom;

	public struct sSettingInfo
	{
		public AppMenuPvpHomeComponent.eModeID		mode;

		public Camera	cam;
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;

		/// <summary>
		/// Copies the delegates into this struct's own cCallbackInfo, creating it first when
		/// missing, so later Initialize calls can merge callbacks into it.
		/// </summary>
		public void Set(AppMenuPvpDepartureComponent.sSettingInfo info)
		{
			if( callback == null){
				callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			callback.Set( info.callback );

			mode	= info.mode;

			cam		= info.cam;
		}
	};

	/// <summary>
	/// Holds a struct, so callback stays null until Set has run through InitFirst or Initialize
	/// with data.
	/// </summary>
	AppMenuPvpDepartureComponent.sSettingInfo			m_settingInfo;
	AppMenuDeckViewComponent.ePanelViewType		m_viewPanelType;

	public AppMenuPvpDepartureComponent()
	{
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Release()
	{
		m_isInitialized = false;
		// Returning to Invalid is what allows InitFirst to run again.
		SetRno((int)eStatus.Invalid,0,0);
		SetMenuStatusID( eMenuStatusID.Invalid);

		if( m_deckViewCom != null ){
			m_deckViewCom.Release();
		}

		DeleteButtonEvent();

		return;
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		UpdateRequest();
	}


	/// <summary>
	/// Reads entries for REQUEST_NAME until Get returns false; the loop body does nothing with
	/// them.
	/// </summary>
	void UpdateRequest()
	{
	  	AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
	  	while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info) ){
		}
	}

	/// <summary>
	/// The first initialize.
	/// </summary>
	/// <param name="data">Data.</param>
	public override void InitFirst(object data = null)
	{
		// InitFirst is one-shot: any status other than Invalid only logs a warning until Release
		// resets it.
		if( GetMenuStatusID() != eMenuStatusID.Invalid){
			goto ERR;
		}

		if( data == null ){
			goto ERR;
		}
		if( m_menuPanel == null ){
			goto ERR;
		}
		
		// data must be a boxed sSettingInfo of this class, or the cast throws.
		m_settingInfo.Set( (AppMenuPvpDepartureComponent.sSettingInfo)data);

		// Button groups are created before the deck list. If deck setup then fails, the groups
		// stay registered and the status stays Invalid.
		InitButtonEvent();

		if( InitFirstDeckList() == false ){
			goto ERR;
		}
		
		SetRno((int)eStatus.Standby,0,0);
		SetMenuStatusID( eMenuStatusID.Standby);

		// The callback fires only after the status has become Standby.
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onStandby) == true){
			m_settingInfo.callback.onStandby( this );
		}

		return;
	
	ERR:

		aeDebug.Warning("最初の初期化失敗" );

		return;
	}

	bool InitFirstDeckList()
	{
		if( m_deckViewCom == null ){
			goto ERR;
		}

		SetViewType( AppMenuDeckViewComponent.ePanelViewType.Status);

		AppMenuDeckViewComponent.sSettingInfo deck_info = new AppMenuDeckViewComponent.sSettingInfo();
		deck_info.cam		= m_settingInfo.cam;
		deck_info.btnPri	= 0;
		deck_info.callback	= new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
		// The deck view reports the end of a deck move through OnMoveEndDeck, which receives the
		// new deck index.
		deck_info.callback.original	= (AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd)OnMoveEndDeck;

		if( m_deckViewCom.Initialize( deck_info) == false ){
			goto ERR;
		}
		
		AppMenuDeckViewComponent.sDeckReqInfo req_info = new AppMenuDeckViewComponent.sDeckReqInfo();
		req_info.isAssetsBack		= true;
		req_info.onBackAssetsEnd	= null;
		req_info.onEnd				= null;

		if( m_deckViewCom.UpdateDeck( req_info ) == false ){
			goto ERR;
		}

		return true;

	ERR:
		aeDebug.Warning("デッキ表示最初の初期化失敗" );
		return false;
	}




	/// <summary>
	/// Runs on every entry into the menu. data and callback are optional and are merged into the
	/// settings kept from InitFirst.
	/// </summary>
	public override void Initialize(object data = null, cCallbackInfo callback = null)
	{
		if( m_menuPanel == null ){
			goto ERR;
		}

		if( m_deckViewCom == null ){
			goto ERR;
		}

		if( data != null ){
			m_settingInfo.Set( (AppMenuPvpDepartureComponent.sSettingInfo)data);
		}
		if( callback != null ){
			m_settingInfo.callback.Set( callback);
		}

		
		m_menuPanel.SetActive(true);

		// Both results are ignored. A failed win-point setup still lets the menu become active,
		// with winPoint set to 0.
		InitTitleText();
		InitWinPointNum();

		m_deckViewCom.Show();
		m_deckViewCom.SetActiveFlick( true );

		ShowHelp();

		SetRno((int)eStatus.Action,0,0);
		SetMenuStatusID( eMenuStatusID.Active);
		
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onInitialized ) == true){
			m_settingInfo.callback.onInitialized( this );
		}

		return;
		
	ERR:
		aeDebug.Warning("初期化失敗" );

		return;
	}

	/// <summary>
	/// Each group priority is deleted before it is created, so repeated calls replace the current
	/// group instead of failing on an existing one.
	/// </summary>
	void InitButtonEvent()
	{
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpDeparture) == true ){
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpDeparture);
		}
		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.PvpDeparture,
												OnSelButtonEvent,
												null	);
		
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpCharacterList) == true ){
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpCharacterList);
		}
		// In this group a short press does nothing and a long press opens the character detail for
		// the pressed face icon.
		AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.PvpCharacterList,
												OnSelButtonEventDeck,
												OnSelLongButtonEventDeck	);

		if( m_battleBtnObj != null ){
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.PvpDeparture,
															(int)eButtonID.Battle,
															m_battleBtnObj	);
		}
		if( m_dispTypeBtnObj != null ){
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.PvpDeparture,
															(int)eButtonID.DispTypeChange,
															m_dispTypeBtnObj	);
		}
	}
	void DeleteButtonEvent()
	{
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpDeparture) == true ){
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpDeparture);
		}
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.PvpCharacterList) == true ){
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.PvpCharacterList);
		}
	}

	bool InitTitleText()
	{
		if( m_titleTextCom == null ){
			goto ERR;
		}

		// Modes other than PieceBtl and FreeBtl leave the label text unchanged.
		switch( m_settingInfo.mode)
		{
		case AppMenuPvpHomeComponent.eModeID.PieceBtl:
			m_titleTextCom.text = AppLocalize.GetInstance().GetMsg(3108);
			break;
		case AppMenuPvpHomeComponent.eModeID.FreeBtl:
			m_titleTextCom.text = AppLocalize.GetInstance().GetMsg(3100);
			break;
		}

		return true;

	ERR:
		aeDebug.Warning("タイトル初期化失敗" );
		return false;
	}

	/// <summary>
	/// Shows and stores the enemy's win point for the current deck slot. For example, deck index 2
	/// with points {10,20,30} shows 30 and sets winPoint to 30. A null array, a missing player, or
	/// an array too short for the index (length 2 with index 2) ends at ERR.
	/// </summary>
	bool InitWinPointNum()
	{
		if( m_winPointNumCom == null ){
			goto ERR;
		}

		// This reads the enemy unit's player data, not the local player's.
		if( AppStateInfo.Instance().m_pvpInfo.enemyUnit.unitInfo.playerData != null ){
			int deck_num = AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum;
			int[] win_pt = AppStateInfo.Instance().m_pvpInfo.enemyUnit.unitInfo.playerData.GetWinPoint();
			if( win_pt != null &&
				win_pt.Length > deck_num )
			{
				m_winPointNumCom.CreateSprite( win_pt[deck_num] );

				AppStateInfo.Instance().m_pvpInfo.winPoint = win_pt[deck_num];
				return true;
			}
		}

	// ERR is reached both by goto and by falling through when the data check fails. In those cases
	// the sprite is not redrawn, but winPoint is reset to 0.
	ERR:

		aeDebug.Warning("勝利ポイント初期化失敗" );
		AppStateInfo.Instance().m_pvpInfo.winPoint = 0;

		return false;
	}

	void SetViewType( AppMenuDeckViewComponent.ePanelViewType type)
	{
		m_viewPanelType = type;

		if( m_dispTypeBtnObj == null ){
			return;
		}

		switch( m_viewPanelType)
		{
		case AppMenuDeckViewComponent.ePanelViewType.Status:
			((UISprite)m_dispTypeBtnObj.GetComponent<aeNGUISpriteExtend>()).spriteName = "ubt_fisk";
			break;
		case AppMenuDeckViewComponent.ePanelViewType.MainSkill:
			((UISprite)m_dispTypeBtnObj.GetComponent<aeNGUISpriteExtend>()).spriteName = "ubt_fist";
			break;
		}
	}
	/// <summary>
	/// Cycles the view type in enum order. The type just before MaxType wraps back to value 0.
	/// </summary>
	void ChangeViewType()
	{
		int type = (int)m_viewPanelType;

		// The pre-increment means the comparison uses the next type.
		if( (++type) >= (int)AppMenuDeckViewComponent.ePanelViewType.MaxType){
			type = 0;
		}

		SetViewType( (AppMenuDeckViewComponent.ePanelViewType)type);

		// The button sprite is already updated even when there is no deck view to switch.
		if( m_deckViewCom == null ){
			return;
		}

		m_deckViewCom.ChangeViewType( m_viewPanelType );
	}

	void Hide()
	{
		if( m_menuPanel != null ){
			m_menuPanel.SetActive( false );
		}
	}

	void ShowHelp()
	{
		// Every mode except piece battle uses message 3104. Piece battle formats message 3122 with
		// the re-battle minutes.
		if( AppStateInfo.Instance().m_pvpInfo.mode != AppMenuPvpHomeComponent.eModeID.PieceBtl)
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg(3104) );
		}
		else
		{
			string str = string.Format( AppLocalize.GetInstance().GetMsg(3122), AppModuleConstHelper.GetPvpReBattleMinutes() );
			GlobalMenu.AppGlobalMenu.Instance().ShowHelp( str );
		}
	}

	public void SetDefault()
	{
		if( m_menuPanel != null ){
			m_menuPanel.SetActive(false);
		}
		if( m_deckViewCom != null ){
			m_deckViewCom.SetDefault();
		}
	}

	public int GetNowSelDeckIndex()
	{
		// Reports deck 0 when no deck view is assigned.
		if( m_deckViewCom == null ){
			return 0;
		}

		return m_deckViewCom.GetNowSelDeckIndex();
	}

	/// <summary>
	/// Restores the screen after returning from character detail. This undoes the Hide done in
	/// OnSelLongButtonEventDeck and puts the status back to Action.
	/// </summary>
	void ReversCharDetailMenu()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();

		ShowHelp();
		
		m_menuPanel.SetActive(true);

		SetRno((int)eStatus.Action,0,0);
	}

	public override void OnBackMenu()
	{
		// Back is ignored during transitions, so it cannot fire while a battle or detail request
		// is pending.
		if( m_rno0 != (int)eStatus.Action ){
			return;
		}
		if( m_menuPanel == null ){
			return;
		}

		Hide();

		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onSelBackEnd) == true){
			m_settingInfo.callback.onSelBackEnd( this );
		}
	}
	
	public override void OnEvent(object data = null)
	{
		AppMenuPvpDepartureComponent.eEventCallbackID id = (AppMenuPvpDepartureComponent.eEventCallbackID)data;

		switch( id)
		{
		case AppMenuPvpDepartureComponent.eEventCallbackID.Revers:
			// Revers acts according to the transition in progress; in any other status it does
			// nothing.
			switch((AppMenuPvpDepartureComponent.eStatus)m_rno0 )
			{
			case AppMenuPvpDepartureComponent.eStatus.TransCharDetail:
				ReversCharDetailMenu();
				break;
			case AppMenuPvpDepartureComponent.eStatus.TransBattle:
				// Flicking was disabled when the battle button was pressed, so it is re-enabled
				// before returning to Action.
				m_deckViewCom.SetActiveFlick( true );
				SetRno((int)eStatus.Action,0,0);
				break;
			}

			break;
		
		case AppMenuPvpDepartureComponent.eEventCallbackID.Hide:
			Hide();
			break;
		}
	}

	///---------------------------------------------------------------------
	/// private Funcion
	///---------------------------------------------------------------------
	void OnSelButtonEvent(GameObject button)
	{
		if(m_battleBtnObj.Equals( button ) == true ){
			// The chosen deck index is saved to the shared PvP info before the home component is
			// asked to start the battle transition.
			AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum = m_deckViewCom.GetNowSelDeckIndex();
			// Deck flicking is frozen so the selection cannot change while the transition is
			// pending.
			m_deckViewCom.SetActiveFlick( false );
			
			SetRno((int)eStatus.TransBattle,0,0);
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransBattle, null);

		}else if( m_dispTypeBtnObj.Equals( button ) == true ){
			ChangeViewType();
		}
	}

	void OnSelButtonEventDeck( GameObject button)
	{
	}

	void OnSelLongButtonEventDeck( GameObject button)
	{
		AppMenuUnitFaceIcon faceIcon = button.GetComponent<AppMenuUnitFaceIcon>();
		if( faceIcon == null ){
			return;
		}
		
		AppMenuCharacterDetailComponent.sDetailInfo setting_info = new AppMenuCharacterDetailComponent.sDetailInfo();
		// The unit comes from the pressed icon, and the ability list comes from the current user
		// data.
		setting_info.unitDetailInfo.unitInfo.Set( faceIcon.GetUnitInfo() );
		setting_info.unitDetailInfo.abilityList	= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
		setting_info.mode			= AppMenuCharacterDetailComponent.eMode.OtherMenu;

		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransCharacterDetailMenu, setting_info);
		Hide();
		
		// Setting TransCharDetail makes a later Revers event call ReversCharDetailMenu.
		SetRno((int)eStatus.TransCharDetail,0,0);
	}

	void OnMoveEndDeck( object obj = null)
	{
		// obj is expected to be the boxed int deck index. Null input, or any status other than
		// Action, leaves the deck number and win point unchanged.
		if( obj == null ){
			return;
		}
		if( m_rno0 != (int)eStatus.Action){
			return;
		}

		// 最後に表示したデッキ番号を更新->勝利ポイント表示更新
		AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum = (int)obj;
		InitWinPointNum();
	}
};
