/*
 * Runs the PvP home module. It owns a root menu and six sub-menus (ranking, piece list, opponent
 * select, departure, character detail and ability detail), builds them once, moves between them
 * and starts battles. Work arrives as requests queued under REQUEST_NAME, which Update drains each
 * frame before it steps the battle start states. Sub-menus report back through the shared
 * callbacks built by SetSettingInfoCallback. The current status (m_rno0, advanced with SetRno)
 * decides which panel is visible, where a back press goes and how a dialog resumes, while
 * m_stackProgress records the path of opened menus. InitFirst must run before Initialize or
 * InitializeRestore, and Release undoes both.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuPvpHomeComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// Key under which requests for this component are queued and read back in UpdateRequest; it is
	/// also passed as the sender when this component queues work for its sub-menus.
	/// </summary>
	public	const	string			REQUEST_NAME	= "AppMenuPvpHomeComponent";
	/// <summary>
	/// Holds the owner's callback set; Set creates the callback object when it is still null, so
	/// copying into a default struct does not dereference null, then copies the fields across.
	/// </summary>
	public struct sSettingInfo
	{
		public	cCallbackInfo	callback;

		public	void	Set( sSettingInfo info )
		{
			if( callback == null ) {
				callback	= new cCallbackInfo();
			}
			callback.Set( info.callback );
		}
	}
	/// <summary>
	/// Selected PvP mode; Clear resets it to Invalid, which is what both InitFirst and Release
	/// leave behind.
	/// </summary>
	public struct sModeInfo
	{
		public	eModeID		id;

		public	void	Set( sModeInfo info )
		{
			id	= info.id;
		}
		public	void	Clear()
		{
			id	= eModeID.Invalid;
		}
	}
	/// <summary>
	/// Payload of the InitializeRestore request, naming the mode to resume in; Invalid means
	/// starting again through Initialize.
	/// </summary>
	public struct sRestoreInfo
	{
		public	eModeID		id;

		public	void	Set( sRestoreInfo info )
		{
			id	= info.id;
		}
		public	void	Clear()
		{
			id	= eModeID.Invalid;
		}
	}
	/// <summary>
	/// Menus tracked in m_stackProgress; each value is also a bit index in m_isFirstInit, and
	/// MaxMenu (7) is the number of bits that must be set before the module reports standby.
	/// </summary>
	private enum eMenuID
	{
		RootMenu		= 0,
		RankingMenu,
		PieceListMenu,
		EnemySelMenu,
		DepartureMenu,
		CharacterDetailMenu,
		AbilityDetailMenu,
		MaxMenu,
	}
	/// <summary>
	/// Bit index in m_eventFlag for a piece list refresh that OnEvent requests and the next
	/// TransPieceListMenu consumes.
	/// </summary>
	private	enum eMenuEventFlagID : int
	{
		PieceListUpdate	= 0,
	}
	public enum eMenuEventID : int
	{
		ReqPieceListUpdate	= 0,
	}
	/// <summary>
	/// Mode chosen at the root menu; it selects the first sub-menu in TransModeRootMenu, the
	/// service check in IsActivePvpService, the battle request overload and the back targets in
	/// OnSelBackEndMenu.
	/// </summary>
	public enum eModeID : int
	{
		Invalid	= 0,
		Ranking,
		RankingBtl,
		PieceBtl,
		FreeBtl,
	}
	/// <summary>
	/// Request ids dispatched by UpdateRequest; queuing one makes its handler run from Update
	/// rather than from the dialog or network callback that queued it.
	/// </summary>
	public enum eRequestID : int
	{
		TransModeRootMenu	= 0,
		TransRankingMenu,
		TransPieceListMenu,
		TransEnemySelMenu,
		TransDepartureMenu,
		TransErrReset,
		TransCharacterDetailMenu,
		TransAbilityDetailMenu,
		TransBattle,
		TransNoService,
		TransCheckPvpNoService,
		InitializeRestore,
		ShowRecoveryConfirm,
		ShowErrNowBattle,
		ShowErrBattleNoPiece,

		CheckBattleTransDepartureMenu,
	}
	/// <summary>
	/// Values of m_rno0. A Wait state lasts from a transition call until the sub-menu reports
	/// through OnInitializedMenu, an Action state marks the menu the player is using, and Update
	/// steps from StartBattle through ChangeBattleScene to MenuEnd.
	/// </summary>
	public enum eStatus : int
	{
		Invalid	= 0,
		WaitStandby,
		Standby,

		WaitRootInitialized,
		WaitRankingInitialized,
		WaitPieceListInitialized,
		WaitEnemySelInitialized,
		WaitDepartureInitialized,
		WaitCharListInitialized,
		WaitCharDetailInitialized,
		WaitAbilityDetailInitialized,

		WaitInitializeRestore,

		ActionRoot,
		ActionRanking,
		ActionPieceList,
		ActionEnemySel,
		ActionDeparture,
		ActionCharDetail,
		ActionAbilityDetail,

		TransShop,
		StartBattle,
		ChangeBattleScene,

		MenuEnd,
	}
	/// <summary>
	/// Scene camera, passed only to the departure menu in InitFirstDepartureMenu.
	/// </summary>
	[SerializeField]
	private	Camera				m_camera				= null;

	/// <summary>
	/// Panel for the whole module; it is hidden while the shop is open and shown again in
	/// OnShopEnd.
	/// </summary>
	[SerializeField]
	private	GameObject			m_rootPanelObj			= null;

	[SerializeField]
	private	GameObject			m_rootMenuObj			= null;
	/// <summary>
	/// Panel of the root menu; GetNowMenuParent returns it for ActionRoot, and SetDefault hides it.
	/// </summary>
	[SerializeField]
	private	GameObject			m_rootMenuPanelObj		= null;

	/// <summary>
	/// Parent objects that the cached sub-menu prefabs are attached to in OnStandbyMenu; toggling a
	/// parent shows or hides its sub-menu.
	/// </summary>
	[SerializeField]
	private	GameObject			m_rankingMenuParentObj	= null;

	[SerializeField]
	private	GameObject			m_pieceListMenuParentObj	= null;

	[SerializeField]
	private	GameObject			m_enemySelParentObj		= null;

	[SerializeField]
	private	GameObject			m_departureParentObj	= null;

	/// <summary>
	/// Callbacks to the owner of this module; they are set in InitFirst and may be overwritten in
	/// Initialize.
	/// </summary>
	private	sSettingInfo				m_settingInfo;

	/// <summary>
	/// Component found on m_rootMenuObj, a serialized scene object, so Release only releases the
	/// component and does not delete the object.
	/// </summary>
	private	AppMenuPvpHomeRootComponent	m_rootMenuCom			= null;

	/// <summary>
	/// Sub-menu objects taken from AppShareCacheObject in the InitFirst methods and handed back
	/// with DeleteObject in Release.
	/// </summary>
	private	GameObject					m_rankingMenuObj		= null;
	private	AppMenuPvpRankingComponent	m_rankingMenuCom		= null;

	private	GameObject					m_pieceListMenuObj		= null;
	private	AppMenuPvpPieceSelComponent	m_pieceListMenuCom		= null;

	private	GameObject					m_enemySelMenuObj		= null;
	private	AppMenuPvpEnemySelComponent	m_enemySelMenuCom		= null;

	private	GameObject					m_departureMenuObj		= null;
	private	AppMenuPvpDepartureComponent	m_departureMenuCom	= null;

	private	GameObject						m_characterDetailMenuObj	= null;
	private	AppMenuCharacterDetailComponent	m_characterDetailMenuCom	= null;

	private	GameObject					m_abilityDetailMenuObj	= null;
	private	AppMenuAbilityDetailComponent	m_abilityDetailMenuCom	= null;

	/// <summary>
	/// Shop module, created the first time OnSelTransShop runs and reused after that.
	/// </summary>
	private	GameObject				m_shopObj				= null;
	private	AppMenuModuleShop		m_shopCom				= null;

	/// <summary>
	/// Network flows created once in InitFirst and reused: deck index change, battle start and
	/// spirit point recovery.
	/// </summary>
	private AppSetCurrentDeckIdxFlow	m_reqCurrentDeckIdxFlow		= null;
	private AppPvpStartBattleFlow		m_reqStartBattleFlow		= null;
	private	AppRecoverSpiritPointFlow	m_reqRecoverSpPointFlow		= null;

	/// <summary>
	/// Battle data filled from the battle start result in SetBattleData; it is disposed before each
	/// new battle request and in Release.
	/// </summary>
	private	AppBattleData.stQuestReponse	m_battleReponse;
	
	/// <summary>
	/// History of opened menus with the newest on top; each transition pushes, back handling pops,
	/// and Peek after a pop gives the menu to return to. Example: root, then opponent select, then
	/// character detail gives Root, EnemySel, CharacterDetail; backing out pops CharacterDetail and
	/// Peek yields EnemySel.
	/// </summary>
	private	Stack<eMenuID>	m_stackProgress			= null;
	/// <summary>
	/// Bit set of menus that have reported standby, one bit per eMenuID value; 127 means all seven
	/// are ready.
	/// </summary>
	private	int				m_isFirstInit			= 0;

	private	sModeInfo		m_modeInfo;

	/// <summary>
	/// One-shot flags keyed by eMenuEventFlagID.
	/// </summary>
	private	aeFlag			m_eventFlag				= null;

	/// <summary>
	/// Check flow started in Initialize; its close callback OnCheckEnd opens the root menu.
	/// </summary>
	private AppModuleOverAndWarningCheckFlow	m_overCheckFlow = null;

	/**
	 * 開始時に呼ばれる.
	 * @param none
	 * @return なし
	 * @attention なし
	 */
	private void Start()
	{
	}
	
	/**
	 * 更新.
	 * @param なし
	 * @return なし
	 * @attention なし
	 */
	private void Update()
	{
		// Queued requests are handled before the battle start steps below.
		UpdateRequest();

		// Only the two battle start statuses need work every frame; every other status is driven
		// by callbacks and requests.
		switch( (eStatus)m_rno0 ) {
		// StartBattle prepares the data and assets, and ChangeBattleScene switches the scene on a
		// later Update.
		case	eStatus.StartBattle:		UpdateTransBattle();		break;
		case	eStatus.ChangeBattleScene:	UpdateChangeBattleScene();	break;
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Returns the module to its state before InitFirst. Status and menu status become Invalid so
	/// InitFirst can run again, sub-menus are released and their cached objects handed back, flows
	/// and battle data are freed, and the back button handler is removed. References are checked
	/// for null before use, which lets InitFirst call this after a partial failure.
	/// </summary>
	public	void Release()
	{
		m_isInitialized	= false;

		SetRno((int)eStatus.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);

		m_modeInfo.Clear();

		if( m_eventFlag != null ) {
			m_eventFlag.Clear();
		}
		
		if( m_stackProgress != null ) {
			m_stackProgress.Clear();
			m_stackProgress	= null;
		}
		
		if( m_rootMenuCom != null ) {
			m_rootMenuCom.Release();
			m_rootMenuCom	= null;
		}

		if( m_rankingMenuCom != null ) {
			m_rankingMenuCom.Release();
			m_rankingMenuCom	= null;
		}
		if( m_rankingMenuObj != null ) {
			// Detaches the object from the parent panel it was moved under in OnStandbyMenu before
			// it goes back to the cache, so it no longer hangs under this module's hierarchy.
			m_rankingMenuObj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject( m_rankingMenuObj );
			m_rankingMenuObj		= null;
		}

		if( m_pieceListMenuCom != null ) {
			m_pieceListMenuCom.Release();
			m_pieceListMenuCom	= null;
		}
		if( m_pieceListMenuObj != null ) {
			m_pieceListMenuObj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject( m_pieceListMenuObj );
			m_pieceListMenuObj		= null;
		}

		if( m_enemySelMenuCom != null ) {
			m_enemySelMenuCom.Release();
			m_enemySelMenuCom	= null;
		}
		if( m_enemySelMenuObj != null ) {
			m_enemySelMenuObj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject( m_enemySelMenuObj );
			m_enemySelMenuObj		= null;
		}

		if( m_departureMenuCom != null ) {
			m_departureMenuCom.Release();
			m_departureMenuCom	= null;
		}
		if( m_departureMenuObj != null ) {
			m_departureMenuObj.transform.parent	= null;
			AppShareCacheObject.Instance().DeleteObject( m_departureMenuObj );
			m_departureMenuObj		= null;
		}

		if( m_characterDetailMenuCom != null ) {
			m_characterDetailMenuCom.Release();
			m_characterDetailMenuCom	= null;
		}
		// The character and ability detail objects were never moved under a parent, so they are
		// handed back without detaching.
		if( m_characterDetailMenuObj != null ) {
			AppShareCacheObject.Instance().DeleteObject( m_characterDetailMenuObj );
			m_characterDetailMenuObj	= null;
		}

		if( m_abilityDetailMenuCom != null ) {
			m_abilityDetailMenuCom.Release();
			m_abilityDetailMenuCom		= null;
		}
		if( m_abilityDetailMenuObj != null ) {
			AppShareCacheObject.Instance().DeleteObject( m_abilityDetailMenuObj );
			m_abilityDetailMenuObj		= null;
		}

		if( m_shopCom != null ) {
			m_shopCom.Release();
			m_shopCom		= null;
		}
		if( m_shopObj != null ) {
			AppShareCacheObject.Instance().DeleteObject( m_shopObj );
			m_shopObj		= null;
		}

		if( m_overCheckFlow != null ) {
			m_overCheckFlow.Release();
			m_overCheckFlow = null;
		}

		m_battleReponse.Dispose();

		AppRobbedPieceListFlow.Delete();

		// Pairs with the RegistBackButtonEvent calls in Initialize and InitializeRestore.
		GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelBackButton );
	}
	
	/// <summary>
	/// Drains every request queued under REQUEST_NAME and dispatches on req_id. The payload is
	/// unboxed per request, so it must match: an int or eModeID for TransModeRootMenu, the detail
	/// structs for the two detail menus, and an sRestoreInfo for InitializeRestore.
	/// </summary>
	private	void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	info	= new AppRequestInfoFactory.stRequestInfo();
		
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) ) {
			switch( (eRequestID)info.detail.req_id ) {
			case	eRequestID.TransModeRootMenu:		TransModeRootMenu( (eModeID)(int)info.detail.data );									break;
			case	eRequestID.TransRankingMenu:		TransRankingMenu();																		break;
			case	eRequestID.TransPieceListMenu:		TransPieceListMenu();																	break;
			case	eRequestID.TransEnemySelMenu:		TransEnemySelMenu();																	break;
			case	eRequestID.TransDepartureMenu:		TransDepartureMenu();																	break;
			case	eRequestID.TransErrReset:			TransErrReset();																		break;
			case	eRequestID.TransCharacterDetailMenu:TransCharacterDetailMenu( (AppMenuCharacterDetailComponent.sDetailInfo)info.detail.data );	break;
			case	eRequestID.TransAbilityDetailMenu:	TransAbilityDetailMenu( (AppMenuAbilityDetailComponent.sDetailInfo)info.detail.data );	break;
			case	eRequestID.TransBattle:				TransBattle();																			break;
			case	eRequestID.TransNoService:			ShowNoService();																		break;
			case	eRequestID.TransCheckPvpNoService:	TransPvpNoService();																	break;
			case	eRequestID.InitializeRestore:		InitializeRestore( (sRestoreInfo)info.detail.data );									break;
			case	eRequestID.ShowRecoveryConfirm:		ShowRecoveryConfirm();																	break;
			case	eRequestID.ShowErrNowBattle:		ShowErrNowBattle();																		break;
			case	eRequestID.ShowErrBattleNoPiece:	ShowErrBattleNoPiece();																	break;
			case	eRequestID.CheckBattleTransDepartureMenu:CheckBattleTransDeparture();														break;
			}
		}
	}

	/// <summary>
	/// First battle start step, reached when OnReqEndPvpBattleSuccess sets StartBattle. It
	/// refreshes the global menu and hides it behind a loading screen, calls DropUnitNew and
	/// DropAbilityNew on every owned unit and ability, writes the resume data and asks for the PvP
	/// asset bundles.
	/// </summary>
	private	void UpdateTransBattle()
	{
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

		GlobalMenu.AppGlobalMenu.Instance().HideAllForce();
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading );
		AppBGComponent.Hide();

		foreach(AppUnitUserData unit in AppApplicationManager.GetUserDataInstance().GetUnitList())
		{
			unit.DropUnitNew();
		}

		foreach(AppAbilityUserData ability in AppApplicationManager.GetUserDataInstance().GetAbilityList())
		{
			ability.DropAbilityNew();
		}

		// Reads the result of the battle start request, so this step is only reached after that
		// request succeeded.
		SetBattleData();
		AppMessageBox.ShowPurposeTips( true );
		AppAssetBundleManager.GetInstance().ShowIndicator();
		// A failed asset request is only logged; the scene change still goes ahead.
		if( !AppMenuRequestBattleAsset.RequestPvpAssets() ) {
			aeDebug.Warning("バトルアセットバンドルリクエスト失敗");
		}
		
		SetRno((int)eStatus.ChangeBattleScene);
	}
	/// <summary>
	/// Second step: changes the room to Battle and parks the status at MenuEnd, where Update does
	/// nothing more.
	/// </summary>
	private	void UpdateChangeBattleScene()
	{
		AppRoomManager.ChangeScene( AppApplicationManager.eRoom.Battle );
		
		SetRno((int)eStatus.MenuEnd);
	}

	/// <summary>
	/// One-time setup, run only while the menu status is Invalid. data is unboxed as an
	/// sSettingInfo without a check. The method resets mode, history, standby bits and event flags,
	/// records the player's current deck, creates the network flows and then sets up each sub-menu
	/// in turn; the first failure logs and calls Release. Standby is reported later, once
	/// OnStandbyMenu has seen all seven menus.
	/// </summary>
	public override	void InitFirst(object data = null)
	{
		// Already set up; Release resets the menu status to Invalid, which allows another call.
		if( GetMenuStatusID() != eMenuStatusID.Invalid ) {
			return;
		}

		// 最低限、ルートメニューだけ制作する
		if( m_rootMenuObj == null ) {
			return;
		}
		
		m_settingInfo.Set( (sSettingInfo)data );

		m_modeInfo.Clear();
		if( m_stackProgress == null ) {
			m_stackProgress	= new Stack<eMenuID>();
		}
		// Cleared so that every menu must report standby again, including after a Release.
		m_isFirstInit		= 0;

		if( m_eventFlag == null ) {
			m_eventFlag	= new aeFlag();
		}
		m_eventFlag.Clear();

		// WaitStandby lasts until OnStandbyMenu has collected all standby bits.
		SetRno((int)eStatus.WaitStandby);

		// オンラインのみ
		SetDefaultPlayerInfo();

		if( m_reqCurrentDeckIdxFlow	== null ) {
			m_reqCurrentDeckIdxFlow	= new AppSetCurrentDeckIdxFlow();
		}
		if( m_reqStartBattleFlow == null ) {
			m_reqStartBattleFlow = new AppPvpStartBattleFlow();
		}
		if( m_reqRecoverSpPointFlow == null ) {
			m_reqRecoverSpPointFlow = new AppRecoverSpiritPointFlow();
		}

		// 最初の初期化
		if( !InitFirstRootMenu() ) {
			goto ErrorEnd;
		}
		// Standby is counted by bits, not by call order, so the sub-menus may report in any order.
		if( !InitFirstRankingMenu() ) {
			goto ErrorEnd;
		}
		if( !InitFirstPieceListMenu() ) {
			goto ErrorEnd;
		}
		if( !InitFirstEnemySelMenu() ) {
			goto ErrorEnd;
		}
		if( !InitFirstDepartureMenu() ) {
			goto ErrorEnd;
		}
		if( !InitFirstCharacterDetailMenu() ) {
			goto ErrorEnd;
		}
		if( !InitFirstAbilityDetailMenu() ) {
			goto ErrorEnd;
		}

		// ローディング非表示
		AppMessageBox.HideTips();
		AppMessageBox.HideIndicator();
		AppMessageBox.HidePurposeTips();
		AppMessageBox.Hide();
		return;
ErrorEnd:
		aeDebug.Warning("最初の初期化失敗");
		// Release nulls whatever was already built, so the next InitFirst starts from scratch.
		Release();
	}
	/// <summary>
	/// The root menu lives in the scene, so it is looked up on m_rootMenuObj rather than loaded
	/// from the cache, and it receives the shared callback set.
	/// </summary>
	private	bool	InitFirstRootMenu()
	{
		m_rootMenuCom = m_rootMenuObj.GetComponent<AppMenuPvpHomeRootComponent>();
		if( m_rootMenuCom == null ) {
			goto ErrorEnd;
		}
		{
			AppMenuPvpHomeRootComponent.sSettingInfo	info	= new AppMenuPvpHomeRootComponent.sSettingInfo();
			
			SetSettingInfoCallback( out info.callback );

			m_rootMenuCom.InitFirst( info );
		}

		return true;

ErrorEnd:
		aeDebug.Warning("ルートメニュー最初の初期化失敗");
		return false;
	}
	/// <summary>
	/// Loads the ranking prefab from the shared cache once; a non-null m_rankingMenuObj means it is
	/// already built, and the call succeeds without repeating InitFirst. The piece list, opponent
	/// select and departure menus below follow the same pattern.
	/// </summary>
	private	bool	InitFirstRankingMenu()
	{
		if( m_rankingMenuObj != null ) {
			return	true;
		}

		m_rankingMenuObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/PvpRanking/PvpRankingRoot" );
		if( m_rankingMenuObj == null ) {
			goto ErrorEnd;
		}
		
		m_rankingMenuCom	= m_rankingMenuObj.GetComponent<AppMenuPvpRankingComponent>();
		if( m_rankingMenuCom == null ) {
			goto ErrorEnd;
		}
		// Activated so the component can initialise; OnStandbyMenu later moves it under
		// m_rankingMenuParentObj and hides that parent.
		m_rankingMenuObj.SetActive( true );

		m_rankingMenuCom.SetDefault();

		{
			AppMenuPvpRankingComponent.sSettingInfo	info	= new AppMenuPvpRankingComponent.sSettingInfo();
			
			SetSettingInfoCallback( out info.callback );

			m_rankingMenuCom.InitFirst( info );
		}
		
		return	true;

ErrorEnd:
		aeDebug.Warning("ランキングオブジェクト作成失敗");
		return	false;
	}
	private	bool	InitFirstPieceListMenu()
	{
		if( m_pieceListMenuObj != null ) {
			return	true;
		}

		m_pieceListMenuObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/PvpPieceList/PvpPieceListRoot" );
		if( m_pieceListMenuObj == null ) {
			goto ErrorEnd;
		}
		
		m_pieceListMenuCom	= m_pieceListMenuObj.GetComponent<AppMenuPvpPieceSelComponent>();
		if( m_pieceListMenuCom == null ) {
			goto ErrorEnd;
		}
		m_pieceListMenuObj.SetActive( true );

		m_pieceListMenuCom.SetDefault();

		{
			AppMenuPvpPieceSelComponent.sSettingInfo	info	= new AppMenuPvpPieceSelComponent.sSettingInfo();
			
			SetSettingInfoCallback( out info.callback );

			m_pieceListMenuCom.InitFirst( info );
		}
		
		return	true;

ErrorEnd:
		aeDebug.Warning("ピースリストオブジェクト作成失敗");
		return	false;
	}
	private	bool	InitFirstEnemySelMenu()
	{
		if( m_enemySelMenuObj != null ) {
			return	true;
		}

		m_enemySelMenuObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/PvpEnemySel/PvpEnemySelRoot" );
		if( m_enemySelMenuObj == null ) {
			goto ErrorEnd;
		}
		
		m_enemySelMenuCom	= m_enemySelMenuObj.GetComponent<AppMenuPvpEnemySelComponent>();
		if( m_enemySelMenuCom == null ) {
			goto ErrorEnd;
		}
		m_enemySelMenuObj.SetActive( true );

		m_enemySelMenuCom.SetDefault();

		{
			AppMenuPvpEnemySelComponent.sSettingInfo	info	= new AppMenuPvpEnemySelComponent.sSettingInfo();
			
			SetSettingInfoCallback( out info.callback );

			m_enemySelMenuCom.InitFirst( info );
		}
		
		return	true;

ErrorEnd:
		aeDebug.Warning("対戦相手一覧最初の初期化失敗");
		return	false;
	}
	private	bool	InitFirstDepartureMenu()
	{
		if( m_departureMenuObj != null ) {
			return	true;
		}
		
		m_departureMenuObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/PvpDeparture/PvpDepartureRoot" );
		if( m_departureMenuObj == null ) {
			goto ErrorEnd;
		}
		
		m_departureMenuCom	= m_departureMenuObj.GetComponent<AppMenuPvpDepartureComponent>();
		if( m_departureMenuCom == null ) {
			goto ErrorEnd;
		}
		m_departureMenuObj.SetActive( true );

		m_departureMenuCom.SetDefault();
		
		{
			AppMenuPvpDepartureComponent.sSettingInfo	info	= new AppMenuPvpDepartureComponent.sSettingInfo();
			
			SetSettingInfoCallback( out info.callback );
			
			// The departure menu is the only sub-menu that receives the scene camera.
			info.cam = m_camera;
			
			m_departureMenuCom.InitFirst( info );
		}
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("出発確認メニュー最初の初期化失敗");
		return	false;
	}
	/// <summary>
	/// Unlike the other sub-menus, the character detail menu gets its InitFirst as a request queued
	/// to AppMenuCharacterDetailComponent, and its callbacks are passed as separate delegates
	/// rather than as a cCallbackInfo.
	/// </summary>
	private	bool	InitFirstCharacterDetailMenu()
	{
		if( m_characterDetailMenuObj == null ) {
			m_characterDetailMenuObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/CharacterDetail/CharacterDetailRoot" );
			if( m_characterDetailMenuObj == null ) {
				goto ErrorEnd;
			}
			m_characterDetailMenuCom	= m_characterDetailMenuObj.GetComponent<AppMenuCharacterDetailComponent>();
			if( m_characterDetailMenuCom == null ) {
				goto ErrorEnd;
			}
			m_characterDetailMenuCom.SetDefault();
			
			
			AppMenuCharacterDetailComponent.sSettingInfo	info	= new AppMenuCharacterDetailComponent.sSettingInfo();
			
			info.standbyPrg			= OnStandbyMenu;
			info.initializedPrg		= OnInitializedMenu;
			info.backEndPrg			= OnSelBackEndMenu;
			info.endPrg				= OnSelEndMenu;

			m_characterDetailMenuObj.SetActive( true );
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuCharacterDetailComponent",	(int)AppMenuCharacterDetailComponent.eRequestID.InitFirst, info );
		}

		return	true;
		
ErrorEnd:
		aeDebug.Warning("キャラクター詳細最初の初期化失敗");
		return	false;
	}
	/// <summary>
	/// Built inactive and initialised by a direct call; like the character detail menu, it is not
	/// moved under a parent in OnStandbyMenu.
	/// </summary>
	private	bool	InitFirstAbilityDetailMenu()
	{
		if( m_abilityDetailMenuObj == null ) {
			m_abilityDetailMenuObj	= AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/AbilityList/AbilityListDetail/AbilityDetail" );
			if( m_abilityDetailMenuObj == null ) {
				goto ErrorEnd;
			}
			
			m_abilityDetailMenuCom	= m_abilityDetailMenuObj.GetComponent<AppMenuAbilityDetailComponent>();
			if( m_abilityDetailMenuCom == null ) {
				goto ErrorEnd;
			}
			m_abilityDetailMenuObj.SetActive( false );
			
			AppMenuAbilityDetailComponent.sSettingInfo	info	= new AppMenuAbilityDetailComponent.sSettingInfo();
			
			info.stanby_prg		= OnStandbyMenu;
			info.initialized_prg= OnInitializedMenu;
			info.back_end_prg	= OnSelBackEndMenu;
			info.end_prg		= OnSelEndMenu;
			
			m_abilityDetailMenuCom.InitFirst( info );
		}
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("アビリティ詳細最初の初期化失敗");
		return	false;
	}

	/// <summary>
	/// Entry point for each visit to the PvP home. With no PvP service at all it only shows the
	/// no-service dialog. Otherwise it may take a new owner callback, hooks the global back button,
	/// empties the menu history and runs the over-and-warning check; the root menu opens in
	/// OnCheckEnd once that check closes. m_stackProgress is created in InitFirst, so InitFirst
	/// must run first.
	/// </summary>
	public	override	void	Initialize( object data = null, cCallbackInfo callback = null )
	{
		if( !IsActivePvpService( eModeID.Invalid ) ) {
			ShowNoService();
			return;
		}
		
		if( callback != null ) {
			// Copies the fields into the callback object created in InitFirst instead of replacing
			// that object.
			m_settingInfo.callback.Set( callback );
		}

		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelBackButton );

		m_stackProgress.Clear();
		if( m_overCheckFlow == null ) {
			m_overCheckFlow = new AppModuleOverAndWarningCheckFlow();
		}
		AppModuleOverAndWarningCheckFlow.stCheckInfo info = new AppModuleOverAndWarningCheckFlow.stCheckInfo();
		info.checkFlg		= m_overCheckFlow.GetCheckPvpBit();
		info.closeCallBack	= OnCheckEnd;
		info.m_menuType		= AppModuleOverAndWarningCheckFlow.eMenuType.Quest;
		m_overCheckFlow.Check( info );
	}
	/// <summary>
	/// Resumes in a given mode. The service check depends on the mode: FreeBtl passes if either
	/// battle service is on, PieceBtl needs the piece service, and any other mode needs either
	/// service. A failed check goes to OnSelTransPvpNoService, and Invalid falls back to
	/// Initialize. FreeBtl reopens the root menu, and PieceBtl places RootMenu under the piece list
	/// so that backing out lands on the root. The owner's onInitialized is called directly here.
	/// </summary>
	private	void	InitializeRestore( sRestoreInfo info )
	{
		// 対応モードでなかったら最初からやりなおす
		switch( info.id ) {
		case	eModeID.FreeBtl:
			if( !IsActiveFreeBattleService() && !IsActivePieceBattleService() ) {
				goto ErrorEnd;
			}
			break;
		case	eModeID.PieceBtl:
			if( !IsActivePieceBattleService() ) {
				goto ErrorEnd;
			}
			break;
		default:
			if( !IsActivePvpService( eModeID.Invalid ) ) {
				goto ErrorEnd;
			}
			break;
		}
		
		// Checked after the service test, so even Invalid is refused when no service is on.
		if( info.id == eModeID.Invalid ) {
			Initialize();
			return;
		}

		SetRno((int)eStatus.WaitInitializeRestore);

		// Keeps the shared PvP state and the local mode in step.
		AppStateInfo.Instance().m_pvpInfo.mode = info.id;
		m_modeInfo.id = AppStateInfo.Instance().m_pvpInfo.mode;

		m_stackProgress.Clear();

		GlobalMenu.AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
		switch( m_modeInfo.id ) {
		case	eModeID.FreeBtl:
			if( !TransRootMenu() ) {
				goto ErrorRestore;
			}
			break;
		case	eModeID.PieceBtl:
			// Example: restoring PieceBtl leaves the history as RootMenu, PieceListMenu.
			m_stackProgress.Push( eMenuID.RootMenu );
			if( !TransPieceListMenu() ) {
				goto ErrorRestore;
			}
			break;
		}
		GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelBackButton );

		// 初期化完了を伝える
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onInitialized ) ) {
			m_settingInfo.callback.onInitialized( this );
		}
		return;

ErrorEnd:
		OnSelTransPvpNoService();
		return;

ErrorRestore:
		aeDebug.Warning("メニュー復帰失敗");
	}

	/// <summary>
	/// Records the mode chosen at the root in both places, then opens its first sub-menu: ranking
	/// for Ranking, opponent select for RankingBtl and FreeBtl, and the piece list for PieceBtl;
	/// Invalid opens nothing. It returns true whatever the sub-menu transition returned.
	/// </summary>
	private	bool	TransModeRootMenu( eModeID id )
	{
		m_modeInfo.id = id;
		AppStateInfo.Instance().m_pvpInfo.mode = id;
		// 状態解析
		switch( m_modeInfo.id ) {
		case	eModeID.Ranking:		TransRankingMenu();		break;
		case	eModeID.RankingBtl:		TransEnemySelMenu();	break;
		case	eModeID.PieceBtl:		TransPieceListMenu();	break;
		case	eModeID.FreeBtl:		TransEnemySelMenu();	break;
		}

		return	true;
	}
	/// <summary>
	/// Pushes RootMenu and asks the root menu to initialise; the status stays WaitRootInitialized
	/// until OnInitializedMenu turns it into ActionRoot and tells the owner.
	/// </summary>
	private	bool	TransRootMenu()
	{
		if( m_rootMenuCom == null ) {
			goto ErrorEnd;
		}

		m_stackProgress.Push( eMenuID.RootMenu );

		SetRno((int)eStatus.WaitRootInitialized);

		AppMenuPvpHomeRootComponent.sSettingInfo	info	= new AppMenuPvpHomeRootComponent.sSettingInfo();
		SetSettingInfoCallback( out info.callback );
		
		// 遷移
		m_rootMenuCom.Initialize( null, info.callback );
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("ルートメニュー遷移失敗");
		return	false;
	}
	/// <summary>
	/// Shared shape of the forward transitions: build callbacks and mode, hide the panel of the
	/// current Action status, push the menu, enter its Wait status, then show the new parent and
	/// initialise. The hide must come before SetRno, because GetNowMenuParent finds the panel from
	/// the status and returns null for Wait states; for the same reason the new parent is activated
	/// directly.
	/// </summary>
	private	bool	TransRankingMenu()
	{
		if( m_rankingMenuCom == null ) {
			goto ErrorEnd;
		}
		
		AppMenuPvpRankingComponent.sSettingInfo	info	= new AppMenuPvpRankingComponent.sSettingInfo();
		SetSettingInfoCallback( out info.callback );
		info.mode = m_modeInfo.id;

		SetActiveNowMenuParent( false );

		m_stackProgress.Push( eMenuID.RankingMenu );
		
		SetRno((int)eStatus.WaitRankingInitialized);
		
		// 遷移
		m_rankingMenuParentObj.SetActive( true );
		m_rankingMenuCom.Initialize( info, info.callback );
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("ランキングメニュー遷移失敗");
		return	false;
	}
	private	bool	TransPieceListMenu()
	{
		if( m_pieceListMenuCom == null ) {
			goto ErrorEnd;
		}
		
		AppMenuPvpPieceSelComponent.sSettingInfo	info	= new AppMenuPvpPieceSelComponent.sSettingInfo();
		SetSettingInfoCallback( out info.callback );
		info.mode				= m_modeInfo.id;

		// One-shot refresh: the flag raised by OnEvent is read and then cleared, so only the first
		// piece list visit after the event asks for an update.
		info.isPieceListUpdate	= m_eventFlag.Check( (int)eMenuEventFlagID.PieceListUpdate );
		m_eventFlag.Off( (int)eMenuEventFlagID.PieceListUpdate );

		SetActiveNowMenuParent( false );

		m_stackProgress.Push( eMenuID.PieceListMenu );
		
		SetRno((int)eStatus.WaitPieceListInitialized);
		
		// 遷移
		m_pieceListMenuParentObj.SetActive( true );
		m_pieceListMenuCom.Initialize( info, info.callback );

		return	true;
		
ErrorEnd:
		aeDebug.Warning("ピース一覧メニュー遷移失敗");
		return	false;
	}
	private	bool	TransEnemySelMenu()
	{
		if( m_enemySelMenuCom == null ) {
			goto ErrorEnd;
		}

		AppMenuPvpEnemySelComponent.sSettingInfo	info	= new AppMenuPvpEnemySelComponent.sSettingInfo();
		SetSettingInfoCallback( out info.callback );
		info.mode				= m_modeInfo.id;

		SetActiveNowMenuParent( false );

		m_stackProgress.Push( eMenuID.EnemySelMenu );
		
		SetRno((int)eStatus.WaitEnemySelInitialized);
		
		// 遷移
		m_enemySelParentObj.SetActive( true );
		m_enemySelMenuCom.Initialize( info, info.callback );
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("対戦相手一覧遷移失敗");
		return	false;
	}
	private	bool	TransDepartureMenu()
	{
		if( m_departureMenuCom == null ) {
			goto ErrorEnd;
		}
		
		AppMenuPvpDepartureComponent.sSettingInfo	info	= new AppMenuPvpDepartureComponent.sSettingInfo();
		SetSettingInfoCallback( out info.callback );
		info.mode				= m_modeInfo.id;

		SetActiveNowMenuParent( false );

		m_stackProgress.Push( eMenuID.DepartureMenu );
		
		SetRno((int)eStatus.WaitDepartureInitialized);
		
		// 遷移
		m_departureParentObj.SetActive( true );
		m_departureMenuCom.Initialize( info, info.callback );
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("出発確認メニュー遷移失敗");
		return	false;
	}
	/// <summary>
	/// The payload comes from the queued request. The current panel is hidden, and backing out
	/// later returns to the menu found on top of the history in OnSelBackEndMenu.
	/// </summary>
	private	bool	TransCharacterDetailMenu( AppMenuCharacterDetailComponent.sDetailInfo info )
	{
		if( m_characterDetailMenuCom == null ) {
			goto ErrorEnd;
		}

		SetActiveNowMenuParent( false );

		m_stackProgress.Push( eMenuID.CharacterDetailMenu );
		
		SetRno((int)eStatus.WaitCharDetailInitialized);
		
		m_characterDetailMenuObj.SetActive( true );
		
		cCallbackInfo	settingInfo;
		SetSettingInfoCallback( out settingInfo );
		
		m_characterDetailMenuCom.Initialize( info, settingInfo );
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("キャラクター詳細メニュー遷移失敗");
		return	false;
	}
	/// <summary>
	/// Pushes AbilityDetailMenu and waits for initialisation; this transition does not hide the
	/// current parent panel.
	/// </summary>
	private	bool	TransAbilityDetailMenu( AppMenuAbilityDetailComponent.sDetailInfo info )
	{
		if( m_abilityDetailMenuCom == null ) {
			goto ErrorEnd;
		}

		m_stackProgress.Push( eMenuID.AbilityDetailMenu );
		
		SetRno((int)eStatus.WaitAbilityDetailInitialized);
		
		m_abilityDetailMenuObj.SetActive( true );
		
		cCallbackInfo	settingInfo;
		SetSettingInfoCallback( out settingInfo );
		
		m_abilityDetailMenuCom.Initialize( info, settingInfo );
		
		return	true;
		
ErrorEnd:
		aeDebug.Warning("アビリティ詳細メニュー遷移失敗");
		return	false;
	}
	/// <summary>
	/// Returns to the piece list after an error. It hides the current panel and the departure menu,
	/// tells the piece list to update and the opponent list to release, unwinds the history to
	/// PieceListMenu, and shows the piece list panel. SetActiveNowMenuParent runs before and after
	/// SetRno, so the old panel is hidden and the new one shown.
	/// </summary>
	private	bool	ErrTransPieceListMenu()
	{
		SetActiveNowMenuParent( false );
		m_departureMenuCom.OnEvent( AppMenuPvpDepartureComponent.eEventCallbackID.Hide );
		m_pieceListMenuCom.OnEvent( AppMenuPvpPieceSelComponent.eEventCallbackID.TransPieceSelUpdate );
		m_enemySelMenuCom.OnEvent( AppMenuPvpEnemySelComponent.eEventCallbackID.ReleaseList );
		ReversStackProgress( eMenuID.PieceListMenu );

		SetRno((int)eStatus.ActionPieceList);
		
		SetActiveNowMenuParent( true );
		
		return	true;
	}
	/// <summary>
	/// Same unwinding to the opponent select menu; isAutoBack picks the reset variant of its return
	/// event, which the battle refusal dialogs use through OnSelEndErrTransEnemySelAutoBack.
	/// </summary>
	private	bool	ErrTransEnemySelMenu( bool isAutoBack )
	{
		SetActiveNowMenuParent( false );
		m_departureMenuCom.OnEvent( AppMenuPvpDepartureComponent.eEventCallbackID.Hide );
		if( !isAutoBack ) {
			m_enemySelMenuCom.OnEvent( AppMenuPvpEnemySelComponent.eEventCallbackID.Revers );
		}else {
			m_enemySelMenuCom.OnEvent( AppMenuPvpEnemySelComponent.eEventCallbackID.ReversResetAutoBack );
		}
		ReversStackProgress( eMenuID.EnemySelMenu );

		SetRno((int)eStatus.ActionEnemySel);
		
		SetActiveNowMenuParent( true );
		
		return	true;
	}
	/// <summary>
	/// Unwinds to the root: both lists are released, and the root menu gets its return request
	/// through the queue.
	/// </summary>
	private	bool	ErrTransRootMenu()
	{
		SetActiveNowMenuParent( false );
		m_departureMenuCom.OnEvent( AppMenuPvpDepartureComponent.eEventCallbackID.Hide );
		m_pieceListMenuCom.OnEvent( AppMenuPvpPieceSelComponent.eEventCallbackID.ReleaseList );
		m_enemySelMenuCom.OnEvent( AppMenuPvpEnemySelComponent.eEventCallbackID.ReleaseList );
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpHomeRootComponent", (int)AppMenuPvpHomeRootComponent.eRequestID.ReversMenu, null );
		ReversStackProgress( eMenuID.RootMenu );

		SetRno((int)eStatus.ActionRoot);
		
		SetActiveNowMenuParent( true );

		return	true;
	}
	/// <summary>
	/// Gate before the departure menu. With stamina above zero it hides the opponent list when that
	/// list is the active menu and opens departure; with no stamina it offers recovery. It is
	/// queued again after a recovery or a shop visit, so the player continues where they left off.
	/// </summary>
	private	bool	CheckBattleTransDeparture()
	{
		// スタミナ確認
		if( CheckPvpPlayStamina() ) {
			switch( (eStatus)m_rno0 ) {
			case	eStatus.ActionEnemySel:		m_enemySelMenuCom.OnEvent( AppMenuPvpEnemySelComponent.eEventCallbackID.Hide );			break;
			}
			// 出発確認メニューへ
			TransDepartureMenu();
		}else{
			ShowRecoveryConfirm();
		}

		return	true;
	}

	/// <summary>
	/// Battle button path. It checks the service for the current mode, then stamina, then the deck.
	/// If the player's current deck differs from tmpCurrentDeckNum, it first requests a deck
	/// change, and OnReqEndCurrentDeckIdxSuccess calls back here for another pass. Example: current
	/// deck 0 and chosen deck 2 send a change request; if the current deck then reads 2, the next
	/// pass calls RequestPvpBattle.
	/// </summary>
	private	bool	TransBattle()
	{
		if( IsActivePvpService( m_modeInfo.id ) ) {
			if( CheckPvpPlayStamina() ) {
				// 現在設定しているデッキと違ったら、デッキを変更
				if( AppApplicationManager.GetUserDataInstance().GetCurDeckIdx() != AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum ) {
					RequestCurrentDeckIdx( AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum );
				}else{
					// 対戦リクエスト
					RequestPvpBattle();
				}
			}else{
				ShowRecoveryConfirm();
			}
		}else{
			TransPvpNoService();
		}

		return	true;
	}
	/// <summary>
	/// Used when the selected mode is off. If another PvP service is still on, a message chosen by
	/// mode is shown and OK returns to the root menu; if none is on, the general no-service dialog
	/// is shown, and its OK changes the room.
	/// </summary>
	private	void	TransPvpNoService()
	{
		if( IsActivePvpService( eModeID.Invalid ) ) {
			// Default message id, kept for PieceBtl and for any mode other than FreeBtl.
			int	msgID	= 3117;
			switch( m_modeInfo.id ) {
			case	eModeID.FreeBtl:	msgID	= 3118;	break;
			case	eModeID.PieceBtl:	msgID	= 3117;	break;
			}

			AppMessageBox.ShowOK(
				string.Empty,
				AppLocalize.GetInstance().GetMsg( msgID ),
				new AppMessageBox.stButton( OnSelTransPvpSomeNoService, AppMessageBox.stButton.eType.OK ),
				new AppMessageBox.stBoxState( "ScaleStart", true ) );
		}else{
			ShowNoService();
		}
	}
	
	/// <summary>
	/// Hands error handling to the owner through onErrEnd; nothing is reset here.
	/// </summary>
	private	bool	TransErrReset()
	{
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onErrEnd ) ) {
			m_settingInfo.callback.onErrEnd( this );
		}

		return	true;
	}

	/// <summary>
	/// Play needs at least one stamina point; zero leads to the recovery dialog.
	/// </summary>
	private	bool	CheckPvpPlayStamina()
	{
		return	GlobalMenu.AppGlobalMenu.Instance().GetPvpStaminaComponent().GetUserStamina() > 0;
	}
	/// <summary>
	/// Recovery through the shop flow is offered only with a positive diamond count; otherwise the
	/// player is pointed to the shop.
	/// </summary>
	private	bool	IsRecoveryPossesion()
	{
		return	AppApplicationManager.GetUserDataInstance().GetDiamond() > 0;
	}

	/// <summary>
	/// Hides the root, ranking, piece list and opponent panels before first use; the departure
	/// parent is not touched here and is hidden in OnStandbyMenu instead.
	/// </summary>
	public	void	SetDefault()
	{
		// 最初に非表示にしておく
		if( m_rootMenuPanelObj != null ) {
			m_rootMenuPanelObj.SetActive( false );
		}
		if( m_rankingMenuParentObj != null ) {
			m_rankingMenuParentObj.SetActive( false );
		}
		if( m_pieceListMenuParentObj != null ) {
			m_pieceListMenuParentObj.SetActive( false );
		}
		if( m_enemySelParentObj != null ) {
			m_enemySelParentObj.SetActive( false );
		}
	}
	/// <summary>
	/// Seeds the shared PvP state with the player's data, the unit in the first set slot of the
	/// current deck, and the current deck index that TransBattle later compares against; the
	/// current deck must hold at least one set unit.
	/// </summary>
	private	void	SetDefaultPlayerInfo()
	{
		// オンライン か バトルの再開は自分のデッキ
		AppStateInfo.Instance().m_pvpInfo.playerUnit.unitInfo.playerData	= AppApplicationManager.GetUserDataInstance();
		AppStateInfo.Instance().m_pvpInfo.playerUnit.unitInfo.unitData		= AppApplicationManager.GetUserDataInstance().GetCurDeck().GetSetUnitList()[0].GetRefUnit();
		AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum					= AppApplicationManager.GetUserDataInstance().GetCurDeckIdx();
	}
	/// <summary>
	/// Builds a fresh callback set pointing at this component's handlers, so every sub-menu reports
	/// standby, initialisation, back, end and events to the same methods; those methods tell the
	/// senders apart by m_rno0 or by the object passed. It returns true.
	/// </summary>
	private	bool	SetSettingInfoCallback( out cCallbackInfo callback )
	{
		callback			= new cCallbackInfo();
		callback.onStandby			= OnStandbyMenu;
		callback.onInitialized		= OnInitializedMenu;
		callback.onSelBackEnd		= OnSelBackEndMenu;
		callback.onSelEnd			= OnSelEndMenu;
		callback.onEvent			= OnEvent;

		return	true;
	}

	// バトルデータ作成
	private	void	SetBattleData()
	{
		// Reads the result of the battle start request, so it only works after
		// OnReqEndPvpBattleSuccess; the opponent is the support user data in that result.
		AppMenuReqHttpSequencer.sReqInfo	reqInfo = m_reqStartBattleFlow.GetRequestInfo();

		AppPvpStartBattleRequest	request	= (AppPvpStartBattleRequest)reqInfo.httpInfo.request;
		AppUserData					user	= request.GetResult().GetSupportUserData();

		m_battleReponse.version				= "2.0.0";
		m_battleReponse.type				= 1;
		m_battleReponse.quest_id			= 5000101;
		m_battleReponse.current_deck_index	= AppStateInfo.Instance().m_pvpInfo.tmpCurrentDeckNum;
		m_battleReponse.opponents_user_id	= user.GetUserId();
		
		// The opponent's deck is the one at their current deck index; enemy_unit_list and
		// cooktheme_id get one entry per set unit, in slot order. Example: three set units give
		// two arrays of length 3.
		List<AppDeckUserData>		deckList	= user.GetDeckList();
		AppDeckUserData				deck		= deckList[user.GetCurDeckIdx()];
		List<AppSetUnitUserData>	list		= deck.GetSetUnitList();
		m_battleReponse.enemy_unit_list				= new AppUnitUserData[ list.Count ];
		m_battleReponse.cooktheme_id				= new int[ list.Count ];
		for( int i = 0; i < list.Count; ++i ) {
			m_battleReponse.enemy_unit_list[i]	= list[i].GetRefUnit();
			m_battleReponse.cooktheme_id[i]		= list[i].GetRefUnit().GetCookthemeId();
		}
		
		m_battleReponse.difficult_id		= request.GetResult().GetPhraseDifficulty();
		m_battleReponse.examiner_id			= request.GetResult().GetExaminerId();

		// piece_id is -1 except in PieceBtl, where it takes the selected piece id from the shared
		// state.
		m_battleReponse.piece_id			= m_modeInfo.id != eModeID.PieceBtl ? -1 : AppStateInfo.Instance().m_pvpInfo.GetPieceId();
		m_battleReponse.excellent_rate		= request.GetResult().GetExcellentRate();
		m_battleReponse.good_rate			= request.GetResult().GetGoodRate();
		m_battleReponse.miss_rate			= request.GetResult().GetMissRate();

		// The filled response is handed to AppBattleData as resume data.
		AppBattleData.CreateResumeData( m_battleReponse );
	}
	
	// 処理
	private	void	ShowRecoveryConfirm()
	{
		// Yes leads to OnSelRecoveryYes, and No to OnSelRecoveryNo, which restores the menu that
		// was active.
		AppMessageBox.ShowConfirmWithBusiness(
			string.Empty,
			string.Format( AppLocalize.GetInstance().GetMsg( 1209 ), AppApplicationManager.GetUserDataInstance().GetSpiritMax() ),
			new	AppMessageBox.stButton( OnSelRecoveryYes, AppMessageBox.stButton.eType.Yes ),
			new	AppMessageBox.stButton( OnSelRecoveryNo, AppMessageBox.stButton.eType.No ),
			new	AppMessageBox.stBoxState("ScaleStart", true ) );
	}
	/// <summary>
	/// Both battle refusal dialogs name the opponent from the shared state, and on OK they unwind
	/// to the opponent list with the auto-back reset.
	/// </summary>
	private void	ShowErrNowBattle()
	{
		AppMessageBox.ShowOK(
			string.Empty,
			string.Format( AppLocalize.GetInstance().GetMsg( 3119 ), AppStateInfo.Instance().m_pvpInfo.enemyUnit.unitInfo.playerData.GetPlayerName() ),
			new AppMessageBox.stButton( OnSelEndErrTransEnemySelAutoBack, AppMessageBox.stButton.eType.OK ),
			new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}
	private void	ShowErrBattleNoPiece()
	{
		AppMessageBox.ShowOK(
			string.Empty,
			string.Format( AppLocalize.GetInstance().GetMsg( 3120 ), AppStateInfo.Instance().m_pvpInfo.enemyUnit.unitInfo.playerData.GetPlayerName() ),
			new AppMessageBox.stButton( OnSelEndErrTransEnemySelAutoBack, AppMessageBox.stButton.eType.OK ),
			new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}
	/// <summary>
	/// OK calls OnSelTransPvpNoService, which changes the room through the global menu.
	/// </summary>
	private	void	ShowNoService()
	{
		AppMessageBox.ShowOK(
			string.Empty,
			AppLocalize.GetInstance().GetMsg( 3116 ),
			new AppMessageBox.stButton( OnSelTransPvpNoService, AppMessageBox.stButton.eType.OK ),
			new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}

	/// <summary>
	/// The result arrives in OnReqEndRecoverySuccess or OnReqEndRecoveryError.
	/// </summary>
	private	void	RequestRecovery()
	{
		m_reqRecoverSpPointFlow.Request(
			OnReqEndRecoverySuccess,
			OnReqEndRecoveryError,
			true );
	}
	private	void	RequestCurrentDeckIdx( int index )
	{
		m_reqCurrentDeckIdxFlow.Request( index, OnReqEndCurrentDeckIdxSuccess, OnReqEndCurrentDeckIdxError );
	}

	/// <summary>
	/// Clears the previous battle data, then sends the start request for the current mode: PieceBtl
	/// also sends the piece id, FreeBtl does not. For any other mode nothing is sent, so no
	/// callback follows.
	/// </summary>
	private	void	RequestPvpBattle()
	{
		m_battleReponse.Dispose();
		switch( m_modeInfo.id ) {
		case	eModeID.PieceBtl:
			m_reqStartBattleFlow.Request(
				AppStateInfo.Instance().m_pvpInfo.enemyUnit.unitInfo.playerData,
				AppStateInfo.Instance().m_pvpInfo.winPoint,
				AppStateInfo.Instance().m_pvpInfo.GetPieceId(),
				OnReqEndPvpBattleSuccess,
				OnReqEndPvpBattleError );
			break;
		case	eModeID.FreeBtl:
			m_reqStartBattleFlow.Request(
				AppStateInfo.Instance().m_pvpInfo.enemyUnit.unitInfo.playerData,
				AppStateInfo.Instance().m_pvpInfo.winPoint,
				OnReqEndPvpBattleSuccess,
				OnReqEndPvpBattleError );
			break;
		}
	}
	
	/// <summary>
	/// Empties the history and hands control back to the owner through onSelEnd.
	/// </summary>
	private	void		RequestEndMenu()
	{
		m_stackProgress.Clear();
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onSelEnd ) ) {
			m_settingInfo.callback.onSelEnd( this );
		}
	}

	/// <summary>
	/// Maps an Action status to its panel; Wait, detail, shop and battle statuses return null, so
	/// hiding and showing are skipped for them.
	/// </summary>
	private	GameObject	GetNowMenuParent()
	{
		switch( (eStatus)m_rno0 ) {
		case	eStatus.ActionRoot:				return m_rootMenuPanelObj;
		case	eStatus.ActionRanking:			return m_rankingMenuParentObj;
		case	eStatus.ActionPieceList:		return m_pieceListMenuParentObj;
		case	eStatus.ActionEnemySel:			return m_enemySelParentObj;
		case	eStatus.ActionDeparture:		return m_departureParentObj;
		}

		return	null;
	}
	/// <summary>
	/// Returns false when the current status has no panel.
	/// </summary>
	private	bool	SetActiveNowMenuParent( bool state )
	{
		GameObject	parent	= GetNowMenuParent();
		if( parent == null ) {
			return	false;
		}
		parent.SetActive( state );
		
		return	true;
	}

	// 巻き戻し機能
	private	bool	ReversStackProgress( eMenuID id )
	{
		// Pops entries until id is on top and then returns true, leaving id as the current menu.
		// The top entry is always removed first, so id must lie below it, and an empty stack makes
		// that first Pop throw. If id is not found, the popped entries are restored and false is
		// returned. Example: Root, EnemySel, Departure with id EnemySel pops Departure and stops
		// with EnemySel on top.
		Stack<eMenuID>	tmpStack	= new Stack<eMenuID>();
	
		// 先頭は絶対に外しとく
		tmpStack.Push( m_stackProgress.Pop() );
		// 先頭から検索
		while( m_stackProgress.Count > 0 ) {
			if( m_stackProgress.Peek() == id ) {
				return	true;
			}
			tmpStack.Push( m_stackProgress.Pop() );
		}
		
		// 戻す
		m_stackProgress.Clear();
		// tmpStack holds the popped entries with the last one popped on top, so popping it back
		// restores the original order.
		while( tmpStack.Count > 0 ) {
			m_stackProgress.Push( tmpStack.Pop() );
		}
		aeDebug.Warning("メニュースタック巻き戻し失敗");
		
		return	false;
	}

	/// <summary>
	/// FreeBtl and PieceBtl check their own service; any other mode, Invalid included, counts as
	/// active when either service is on.
	/// </summary>
	private	bool	IsActivePvpService( eModeID mode )
	{
		switch (mode)
		{
			case eModeID.FreeBtl:
				return IsActiveFreeBattleService();

			case eModeID.PieceBtl:
				return IsActivePieceBattleService();

			default:
				if (IsActiveFreeBattleService() == true || IsActivePieceBattleService() == true)
				{
					return true;
				}
				break;
		}

		return false;
	}

	private	bool	IsActivePieceBattleService()
	{
		return AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable();
	}

	private	bool	IsActiveFreeBattleService()
	{
		return AppApplicationManager.GetServiceAvailable().IsPvpEnable();
	}
	
	// イベント
	private	void	OnSelBackButton()
	{
		// Forwards a global back press to the OnBackMenu of the menu matching the current Action
		// status; during Wait, detail, shop or battle statuses the press is ignored.
		switch( m_rno0 ) {
		case	(int)eStatus.ActionRoot:		if( m_rootMenuCom != null ) { m_rootMenuCom.OnBackMenu(); }				break;
		case	(int)eStatus.ActionRanking:		if( m_rankingMenuCom != null ) { m_rankingMenuCom.OnBackMenu(); }		break;
		case	(int)eStatus.ActionPieceList:	if( m_pieceListMenuCom != null ) { m_pieceListMenuCom.OnBackMenu(); }	break;
		case	(int)eStatus.ActionEnemySel:	if( m_enemySelMenuCom != null ) { m_enemySelMenuCom.OnBackMenu(); }		break;
		case	(int)eStatus.ActionDeparture:	if( m_departureMenuCom != null ) { m_departureMenuCom.OnBackMenu(); }	break;
		}
	}

	/// <summary>
	/// Standby callback shared by every sub-menu, with obj identifying the sender. Each sender sets
	/// its eMenuID bit. The ranking, piece list, opponent select and departure menus are also moved
	/// under their parent panels at zero position and unit scale, and the parent is hidden until
	/// first use. When bits 0 to 6 are all set, the status becomes Standby and the owner's
	/// onStandby is called.
	/// </summary>
	private	void	OnStandbyMenu( object obj = null )
	{
		if( obj == null ) {
			return;
		}

		if( m_rootMenuCom.Equals( obj ) ) {
			m_isFirstInit		|= 1 << (int)eMenuID.RootMenu;

		}else if( m_rankingMenuCom.Equals( obj ) ) {
			m_isFirstInit		|= 1 << (int)eMenuID.RankingMenu;

			m_rankingMenuObj.transform.parent		= m_rankingMenuParentObj.transform;
			m_rankingMenuObj.transform.localPosition= Vector3.zero;
			m_rankingMenuObj.transform.localScale	= Vector3.one;

			m_rankingMenuParentObj.SetActive( false );
		}else if( m_pieceListMenuCom.Equals( obj ) ) {
			m_isFirstInit		|= 1 << (int)eMenuID.PieceListMenu;

			m_pieceListMenuObj.transform.parent			= m_pieceListMenuParentObj.transform;
			m_pieceListMenuObj.transform.localPosition	= Vector3.zero;
			m_pieceListMenuObj.transform.localScale		= Vector3.one;

			m_pieceListMenuParentObj.SetActive( false );
		}else if( m_enemySelMenuCom.Equals( obj ) ) {
			m_isFirstInit		|= 1 << (int)eMenuID.EnemySelMenu;

			m_enemySelMenuObj.transform.parent			= m_enemySelParentObj.transform;
			m_enemySelMenuObj.transform.localPosition	= Vector3.zero;
			m_enemySelMenuObj.transform.localScale		= Vector3.one;

			m_enemySelParentObj.SetActive( false );
		}else if( m_departureMenuCom.Equals( obj ) ) {
			m_isFirstInit		|= 1 << (int)eMenuID.DepartureMenu;
			
			m_departureMenuObj.transform.parent			= m_departureParentObj.transform;
			m_departureMenuObj.transform.localPosition	= Vector3.zero;
			m_departureMenuObj.transform.localScale		= Vector3.one;
			
			m_departureParentObj.SetActive( false );
		}else if( m_characterDetailMenuCom.Equals( obj ) ) {
			m_isFirstInit		|= 1 << (int)eMenuID.CharacterDetailMenu;
		}else if( m_abilityDetailMenuCom.Equals( obj ) ) {
			m_isFirstInit		|= 1 << (int)eMenuID.AbilityDetailMenu;
		}

		// 全ての最初の初期化が完了したかチェック
		int	count = 0;
		// Counts set bits from bit 0 and stops at the first gap. Example: root and ranking only
		// give 3, a count of 2, so it returns; all seven give 127 and a count of 7.
		for( int i = 0; i < (int)eMenuID.MaxMenu; ++i ) {
			if( (m_isFirstInit & (1 << i)) == 0 ) {
				break;
			}
			count++;
		}
		if( count != (int)eMenuID.MaxMenu ) {
			return;
		}

		SetRno((int)eStatus.Standby);
		
		// スタンバイ完了を伝える
		if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onStandby ) ) {
			m_settingInfo.callback.onStandby( this );
		}
	}
	/// <summary>
	/// Turns the Wait status set by a transition into its Action status. Only the root case tells
	/// the owner, so onInitialized fires when the home itself is usable, not for each sub-menu; any
	/// other status is left unchanged.
	/// </summary>
	private	void	OnInitializedMenu( object obj = null )
	{
		switch( (eStatus)m_rno0 ) {
		case	eStatus.WaitRootInitialized:
			SetRno((int)eStatus.ActionRoot);
			{
				// 初期化完了を伝える
				if( AppUIHelper.IsActiveDelegate( m_settingInfo.callback.onInitialized ) ) {
					m_settingInfo.callback.onInitialized( this );
				}
			}
			break;
		case	eStatus.WaitRankingInitialized:			SetRno((int)eStatus.ActionRanking);			break;
		case	eStatus.WaitPieceListInitialized:		SetRno((int)eStatus.ActionPieceList);		break;
		case	eStatus.WaitEnemySelInitialized:		SetRno((int)eStatus.ActionEnemySel);		break;
		case	eStatus.WaitDepartureInitialized:		SetRno((int)eStatus.ActionDeparture);		break;
		case	eStatus.WaitCharDetailInitialized:		SetRno((int)eStatus.ActionCharDetail);		break;
		case	eStatus.WaitAbilityDetailInitialized:	SetRno((int)eStatus.ActionAbilityDetail);	break;
		}
	}
	/// <summary>
	/// Back-out callback from the active sub-menu. It first pops that menu from the history, then
	/// picks the target by status and mode. From the root the module ends; ranking and the piece
	/// list return to the root; the opponent list returns to the piece list in PieceBtl and to the
	/// root in RankingBtl and FreeBtl; departure returns to the opponent list; the detail menus
	/// return to whatever is now on top of the history.
	/// </summary>
	private	void	OnSelBackEndMenu( object obj = null )
	{
		m_stackProgress.Pop();
		switch( (eStatus)m_rno0 ) {
		case	eStatus.ActionRoot:
			// ルートメニューから戻るということは、このモジュールの終了なので終わる
			RequestEndMenu()	;
			break;
		case	eStatus.ActionRanking:
			// ルートメニュー更新(ランキングはホームに戻れば必ず ルートメニュー)
			m_rankingMenuParentObj.SetActive( false );
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpHomeRootComponent", (int)AppMenuPvpHomeRootComponent.eRequestID.ReversMenu, null );
			SetRno((int)eStatus.ActionRoot);
			break;
		case	eStatus.ActionPieceList:
			// ルートメニュー更新(ピースリストも必ず ルートメニュー)
			SetActiveNowMenuParent( false );
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpHomeRootComponent", (int)AppMenuPvpHomeRootComponent.eRequestID.ReversMenu, null );

			SetRno((int)eStatus.ActionRoot);
			break;
		case	eStatus.ActionEnemySel:
			// ルートメニューの可能性もある
			SetActiveNowMenuParent( false );
			switch( m_modeInfo.id ) {
			case	eModeID.RankingBtl:
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpHomeRootComponent", (int)AppMenuPvpHomeRootComponent.eRequestID.ReversMenu, null );
				SetRno((int)eStatus.ActionRoot);
				break;
			case	eModeID.PieceBtl:
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvePieceSelComponent", (int)AppMenuPvpPieceSelComponent.eRequestID.ReversBattlePieceSelMenu, null );
				SetRno((int)eStatus.ActionPieceList);
				break;
			case	eModeID.FreeBtl:
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpHomeRootComponent", (int)AppMenuPvpHomeRootComponent.eRequestID.ReversMenu, null );
				SetRno((int)eStatus.ActionRoot);
				break;
			}
			// Shows the panel for the status set above; the hide before the switch used the old
			// status, so the right pair of panels changes.
			SetActiveNowMenuParent( true );
			break;
		case	eStatus.ActionDeparture:
			// 対戦相手一覧メニューか、ピースリストメニューしかありえない
			SetActiveNowMenuParent( false );
			switch( m_modeInfo.id ) {
			case	eModeID.RankingBtl:
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpEnemySelComponent", (int)AppMenuPvpEnemySelComponent.eRequestID.ReversMenu, null );
				SetRno((int)eStatus.ActionEnemySel);
				break;
			case	eModeID.PieceBtl:
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpEnemySelComponent", (int)AppMenuPvpEnemySelComponent.eRequestID.ReversMenu, null );
				SetRno((int)eStatus.ActionEnemySel);
				break;
			case	eModeID.FreeBtl:
				AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuPvpEnemySelComponent", (int)AppMenuPvpEnemySelComponent.eRequestID.ReversMenu, null );
				SetRno((int)eStatus.ActionEnemySel);
				break;
			}
			SetActiveNowMenuParent( true );
			break;
		case	eStatus.ActionCharDetail:
			// The detail menu was popped above, so Peek gives the menu it was opened from.
			switch( m_stackProgress.Peek() ) {
				// 対戦相手一覧メニュー or 出発確認メニュー
				case	eMenuID.EnemySelMenu:
				m_enemySelMenuCom.OnEvent( AppMenuPvpEnemySelComponent.eEventCallbackID.Revers );
				SetRno((int)eStatus.ActionEnemySel);
				SetActiveNowMenuParent( true );
				break;
			case	eMenuID.DepartureMenu:
				m_departureMenuCom.OnEvent( AppMenuPvpDepartureComponent.eEventCallbackID.Revers );
				SetRno((int)eStatus.ActionDeparture);
				SetActiveNowMenuParent( true );
				break;
			}
			break;
		case	eStatus.ActionAbilityDetail:
			// Ability detail can have been opened from the root or from the piece list.
			switch( m_stackProgress.Peek() ) {
			case	eMenuID.RootMenu:
				SetRno((int)eStatus.ActionRoot);
				SetActiveNowMenuParent( true );
				// ルートメニュー
				m_rootMenuCom.OnEvent( AppMenuPvpHomeRootComponent.eEventCallbackID.Revers );
				break;
				// ピースリストメニュー
			case	eMenuID.PieceListMenu:
				m_pieceListMenuCom.OnEvent( AppMenuPvpPieceSelComponent.eEventCallbackID.Revers );
				SetRno((int)eStatus.ActionPieceList);
				SetActiveNowMenuParent( true );
				break;
			}
			break;
		default:
			aeDebug.Warning("戻る処理の不正");
			break;
		}
	}
	/// <summary>
	/// An end request from a sub-menu ends the module only while the root is active.
	/// </summary>
	private	void	OnSelEndMenu( object obj = null )
	{
		switch( (eStatus)m_rno0 ) {
		case	eStatus.ActionRoot:
			// ルートメニューから戻るということは、最初のホームに戻るので
			RequestEndMenu();
			break;
		}
	}

	/// <summary>
	/// Public event entry; data is unboxed as an int, so callers pass a boxed int or eMenuEventID.
	/// ReqPieceListUpdate only raises a flag, which the next TransPieceListMenu consumes.
	/// </summary>
	public	override	void	OnEvent( object data = null )
	{
		eMenuEventID	id = (eMenuEventID)(int)data;

		switch( id ) {
		case	eMenuEventID.ReqPieceListUpdate:
			m_eventFlag.Set( (int)eMenuEventFlagID.PieceListUpdate, true );
			break;
		}
	}

	/// <summary>
	/// Close callback of the check started in Initialize; it opens the root menu.
	/// </summary>
	private	void	OnCheckEnd( object data = null )
	{
		// 初期化
		if( !TransRootMenu() ) {
			aeDebug.Warning("初期化失敗");
			return;
		}
	}
	/// <summary>
	/// The deck change finished, so TransBattle runs again to compare the decks and send the battle
	/// request.
	/// </summary>
	private	void	OnReqEndCurrentDeckIdxSuccess( object obj = null )
	{
		// 対戦ボタン遷移チェック
		TransBattle();
	}
	private	void	OnReqEndCurrentDeckIdxError( object obj = null )
	{
		TransErrReset();
	}
	/// <summary>
	/// The battle start was accepted: StartBattle makes the next Update run UpdateTransBattle.
	/// </summary>
	private	void	OnReqEndPvpBattleSuccess( object obj = null )
	{
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

		GlobalMenu.AppGlobalMenu.Instance().HideAllForce();
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading );
		SetRno((int)eStatus.StartBattle);
	}
	/// <summary>
	/// Only ProcessMove errors read the server error code; each listed code queues a dialog request
	/// under REQUEST_NAME, so the dialog opens from UpdateRequest. E1404, E1406 and E1431 share
	/// ShowErrNowBattle, E1499 rechecks the service, and unknown codes and other error types go to
	/// TransErrReset.
	/// </summary>
	private	void	OnReqEndPvpBattleError( object obj = null )
	{
		switch( m_reqStartBattleFlow.GetErrorType() ) {
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.Nothing:
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
		default:
			TransErrReset();
			break;
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
			{
				AppMenuReqHttpSequencer.sReqInfo	reqInfo = m_reqStartBattleFlow.GetRequestInfo();
				string	str	= reqInfo.httpInfo.httpSeq.GetErrCode();
				if( str.Equals( aeHttpResult.eCode.E1403.ToString() ) ) {
					AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.ShowRecoveryConfirm, null );
				}else if( str.Equals( aeHttpResult.eCode.E1404.ToString() ) ) {
					AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.ShowErrNowBattle, null );
				}else if( str.Equals( aeHttpResult.eCode.E1405.ToString() ) ) {
					AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.ShowErrBattleNoPiece, null );
				}else if( str.Equals( aeHttpResult.eCode.E1406.ToString() ) ) {
					AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.ShowErrNowBattle, null );
				}else if( str.Equals( aeHttpResult.eCode.E1431.ToString() ) ) {
					AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.ShowErrNowBattle, null );
				}else if( str.Equals( aeHttpResult.eCode.E1499.ToString() ) ) {
					AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)AppMenuPvpHomeComponent.eRequestID.TransCheckPvpNoService, null );
				}else{
					aeDebug.Warning("不明なエラー");
					TransErrReset();
				}
			}
			break;
		}
	}

	/// <summary>
	/// OK leads to OnSelRecoveryComp, which resumes the step the player was on.
	/// </summary>
	private	void	OnReqEndRecoverySuccess( object obj = null )
	{
		AppMessageBox.ShowOK(
			string.Empty,
			string.Format( AppLocalize.GetInstance().GetMsg( 1206 ), AppApplicationManager.GetUserDataInstance().GetSpiritMax() ),
			new AppMessageBox.stButton( OnSelRecoveryComp, AppMessageBox.stButton.eType.OK ),
			new AppMessageBox.stBoxState( "ScaleStart", true ) );
	}
	/// <summary>
	/// As with battle errors, only ProcessMove reads the code. E0931 shows a message containing the
	/// code and then restores the menu, E0932 offers the shop, and anything else goes to
	/// TransErrReset.
	/// </summary>
	private	void	OnReqEndRecoveryError( object obj = null )
	{
		switch( m_reqRecoverSpPointFlow.GetErrorType() ) {
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.Nothing:
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
		default:
			TransErrReset();
			break;
		case	AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
			{
				AppMenuReqHttpSequencer.sReqInfo	reqInfo = m_reqRecoverSpPointFlow.GetRequestInfo();
				string	str	= reqInfo.httpInfo.httpSeq.GetErrCode();
				// 対応できないアイテムID
				if( str.Equals( aeHttpResult.eCode.E0931.ToString() ) ) {
					AppMessageBox.ShowOK(
						string.Empty,
						string.Format( AppLocalize.GetInstance().GetMsg( 3101 ), aeHttpResult.eCode.E0931 ),
						new AppMessageBox.stButton( OnSelRecoveryNo, AppMessageBox.stButton.eType.OK ),
						new AppMessageBox.stBoxState( "ScaleStart", true ) );
				// 持っているアイテムが足りない
				}else if( str.Equals( aeHttpResult.eCode.E0932.ToString() ) ) {
					AppMessageBox.ShowConfirm(
						string.Empty,
						string.Format( AppLocalize.GetInstance().GetMsg( 1204 ) ),
						new AppMessageBox.stButton( OnSelTransShop, AppMessageBox.stButton.eType.Yes ),
						new AppMessageBox.stButton( OnSelRecoveryNo, AppMessageBox.stButton.eType.No ),
						new AppMessageBox.stBoxState( "ScaleStart", true ) );
				}else{
					aeDebug.Warning("不明なエラー");
					TransErrReset();
				}
			}
			break;
		}
	}

	/// <summary>
	/// With diamonds available, recovery is requested only when virtual money may be used;
	/// otherwise a notice is shown, and closing it restores the menu. Without diamonds the shop is
	/// offered.
	/// </summary>
	private	void	OnSelRecoveryYes()
	{
		if( IsRecoveryPossesion() ) {
			if (AppShopInBusinessFlow.Instance().IsUseVirtualMoney()) {
				RequestRecovery();
			}
			else {
				AppShopInBusinessFlow.Instance().ShowUnUseVirtualMoney(OnSelRecoveryNo);
			}
		}else{
			// ショップへ
			AppMessageBox.ShowConfirm(
				string.Empty,
				string.Format( AppLocalize.GetInstance().GetMsg( 1204 ) ),
				new AppMessageBox.stButton( OnSelTransShop, AppMessageBox.stButton.eType.Yes ),
				new AppMessageBox.stButton( OnSelRecoveryNo, AppMessageBox.stButton.eType.No ),
				new AppMessageBox.stBoxState( "ScaleStart", true ) );
		}
	}
	/// <summary>
	/// Restores the menu that was active when the dialog opened; this is handled only for the
	/// opponent list and departure states.
	/// </summary>
	private	void	OnSelRecoveryNo()
	{
		switch( (eStatus)m_rno0 ) {
		case	eStatus.ActionEnemySel:
			m_enemySelMenuCom.OnEvent( AppMenuPvpEnemySelComponent.eEventCallbackID.Revers );
			SetActiveNowMenuParent( true );
			break;
		case	eStatus.ActionDeparture:
			m_departureMenuCom.OnEvent( AppMenuPvpDepartureComponent.eEventCallbackID.Revers );
			SetActiveNowMenuParent( true );
			break;
		}
	}
	/// <summary>
	/// After recovery it refreshes the player info and queues the step that was blocked: the
	/// departure check from the opponent list, or the battle request from departure.
	/// </summary>
	private	void	OnSelRecoveryComp()
	{
		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
		switch( (eStatus)m_rno0 ) {
		case	eStatus.ActionEnemySel:
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.CheckBattleTransDepartureMenu, null );
			break;
		case	eStatus.ActionDeparture:
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.TransBattle, null );
			break;
		}
	}

	// ショップへ
	private	void	OnSelTransShop()
	{
		// 作成
		if( m_shopObj == null ) {
			// The shop is created on first use and reused afterwards.
			m_shopObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/Shop/ShopMenuRoot" );
			if( m_shopObj == null ) {
				goto ErrorEnd;
			}
			m_shopCom = m_shopObj.GetComponent<AppMenuModuleShop>();
			if( m_shopCom == null ) {
				goto ErrorEnd;
			}
		}
		m_shopObj.SetActive( true );
		
		// 最初の初期化
		m_shopCom.SetDefault();
		
		// Opened in sell-only mode, with its InitFirst queued to AppMenuModuleShop; among its
		// callbacks only OnShopEnd does any work.
		AppMenuModuleShop.sSettingInfo	info	= new AppMenuModuleShop.sSettingInfo();
		
		info.mainCamPos			= Vector3.zero;
		info.popupCamPos		= new Vector3( -10000, 0, 0 );
		info.isBg				= true;
		info.camDepth			= 1;
		info.menuMode			= AppMenuModuleShop.eMenuMode.SellOnly;
		info.standbyPrg			= OnShopStandby;
		info.initializedPrg		= OnShopInitialized;
		info.backEndPrg			= OnShopBackEnd;
		info.endPrg				= OnShopEnd;

		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuModuleShop",	(int)AppMenuModuleShop.eRequestID.InitFirst, info );

		// The whole module is hidden while the shop shows, and TransShop has no case in
		// OnSelBackButton, so back presses are ignored meanwhile.
		m_rootPanelObj.SetActive( false );
		
		SetRno((int)eStatus.TransShop);
		
		return;
		
ErrorEnd:
		aeDebug.Warning("ショップ作成失敗" );
	}
	// ショップスタンバイ
	private	void	OnShopStandby( object obj = null )
	{
	}
	// ショップ初期化
	private	void OnShopInitialized( object obj = null )
	{
	}
	// ショップ終了へ
	private	void OnShopBackEnd( object obj = null )
	{
	}
	// ショップ終了
	private	void OnShopEnd( object obj = null )
	{
		// The shop closed: the module is shown again, and the top of the history decides how to
		// continue by retrying the blocked step for the opponent list or the departure menu.
		m_rootPanelObj.SetActive( true );

		eMenuID	nextID	= m_stackProgress.Peek();

		switch( nextID ) {
		case	eMenuID.EnemySelMenu:
			// The status is set before showing, so SetActiveNowMenuParent finds this menu's panel.
			SetRno((int)eStatus.ActionEnemySel);
			SetActiveNowMenuParent( true );
			// 指定遷移
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.CheckBattleTransDepartureMenu, null );
			break;
		case	eMenuID.DepartureMenu:
			SetRno((int)eStatus.ActionDeparture);
			SetActiveNowMenuParent( true );
			// 指定遷移
			AppRequestInfo.Instance().Add( REQUEST_NAME, REQUEST_NAME, (int)eRequestID.TransBattle, null );
			break;
		}
	}

	/// <summary>
	/// OK of the partial no-service message returns to the root menu.
	/// </summary>
	private	void	OnSelTransPvpSomeNoService()
	{
		ErrTransRootMenu();
	}
	private	void	OnSelTransPvpNoService()
	{
		GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( 2 );
	}
	/// <summary>
	/// OK of the battle refusal dialogs returns to the opponent list with the auto-back reset.
	/// </summary>
	private	void	OnSelEndErrTransEnemySelAutoBack()
	{
		ErrTransEnemySelMenu( true );
	}
}
