/*
 * Runs a sell menu screen that owns a root list component and two detail screens (ability and
 * character). It reacts to requests queued under REQUEST_NAME, which are drained each frame. Setup
 * runs in two phases. InitFirst queues the root's first-time setup, and the root's standby
 * callback hands the root back. Initialize then queues the root's initialization, and the
 * initialized callback moves the step to Action. The first step number m_rno0 doubles as an
 * eStatusID and gates the back button and back callbacks. Opening a detail screen sets step 5.
 * Returning through BackRootMenu restores the root, refreshes the card that was viewed, and sets
 * Action again.
 */
using UnityEngine;
using GlobalMenu;

//============================================================================================
/**
 *	メニューコンポーネント
 */
//============================================================================================
public class AppMenuSellComponent : AppMonoBehaviourBaseMenuExtend
{
	/// <summary>
	/// The values line up with the first step number passed to SetRno: 1 after InitFirst, 2 when
	/// the root reports standby, 3 after Initialize, 4 once the root reports it is initialized, and
	/// 5 while a detail screen is shown. m_rno0 is cast to this enum when deciding how back input
	/// is handled.
	/// </summary>
	public enum eStatusID
	{
		Invalid = 0,
		WaitStandby,
		Standby,
		WaitInitialized,
		Action,
		ActionOtherMenu,	//	他メニューを描画している状態
		MenuEnd
	}
	/// <summary>
	/// Request IDs read from info.detail.req_id in UpdateRequest; a BackMenu request is dequeued
	/// but triggers nothing here.
	/// </summary>
	public enum eRequestID
	{
		InitFirst = 0,
		Initialize,
		TransAbilityDetail,
		TransCharacterDetail,
		BackMenu
	}

	public const string	REQUEST_NAME = "AppMenuSellComponent";

	[SerializeField] private Camera CAMERA_OBJ = null;
	[SerializeField] private GameObject ROOT_OBJ = null;
	[SerializeField] private GameObject ROOT_MENU_OBJ = null;
	/// <summary>
	/// Caller callbacks copied in InitFirst; each may be null, so every call site checks before
	/// invoking.
	/// </summary>
	private sSettingInfo m_settingInfo;
	private AppMenuSellRootComponent m_rootComponent = null;
	private GameObject m_abilityDetailObj = null;
	private AppMenuAbilityDetailComponent m_abilityDetailCom = null;
	/// <summary>
	/// Id of the ability last opened in detail, or -1 while a character detail was the last one
	/// opened; passed back to the root on return.
	/// </summary>
	private int m_detailAbilityID = 0;
	private GameObject m_characterDetailObj = null;
	private AppMenuCharacterDetailComponent m_characterDetailCom = null;
	/// <summary>
	/// Unit id of the character last opened in detail, or -1 after an ability detail; exactly one
	/// of the two ids is -1 after any detail screen opens.
	/// </summary>
	private int m_detailUnitID = 0;

	private void Start () {
	}
	private void Update () {
		UpdateRequest();
	}
	public override void OnDestroy()
	{
		base.OnDestroy();

		return;
	}
	public void Release()
	{
		// Clearing this lets the next Initialize switch the background again.
		m_isInitialized = false;

		//	前のメニューに戻っても良いようにパラメータをクリアする
		SetRno( 0, 0, 0 );
		// Resetting to Invalid reopens the guard at the top of InitFirst, so the menu can be set
		// up again.
		SetMenuStatusID( eMenuStatusID.Invalid );

		if( m_rootComponent != null ){
			m_rootComponent.Release();
			m_rootComponent = null;
		}
		// Each detail component is released before its object goes back to the shared cache, and
		// both fields are nulled so the InitFirst helpers will load them again.
		if( m_abilityDetailCom != null ){
			m_abilityDetailCom.Release();
			m_abilityDetailCom = null;
		}
		if( m_abilityDetailObj != null ){
			AppShareCacheObject.Instance().DeleteObject( m_abilityDetailObj );
			m_abilityDetailObj = null;
		}
		if( m_characterDetailCom != null ){
			m_characterDetailCom.Release();
			m_characterDetailCom = null;
		}
		if( m_characterDetailObj != null ){
			AppShareCacheObject.Instance().DeleteObject( m_characterDetailObj );
			m_characterDetailObj = null;
		}
		AppGlobalMenu.ReleaseBackButtonEvent( OnSelBackButton );

		return;
	}
	//--------------------------------------------------------------------------------
	/**
	 * リクエスト依頼を更新.
	 */
	//--------------------------------------------------------------------------------
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();

		// Loops until the queue holds nothing more for this name, so requests queued in one frame
		// are all handled in that same frame, in queue order; info is reused and refilled by ref
		// on each pass.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) ){
			eRequestID reqID = (eRequestID)info.detail.req_id;
			switch( reqID ){
			case eRequestID.InitFirst:
				InitFirst( info.detail.data );
				break;
			case eRequestID.Initialize:
				Initialize( info.detail.data );
				break;
			case eRequestID.TransAbilityDetail:
				TransAbilityDetailMenu( info.detail.data );
				break;
			case eRequestID.TransCharacterDetail:
				TransCharacterDetailMenu( info.detail.data );
				break;
			case eRequestID.BackMenu:
				break;
			}
		}
		return;
	}

	//====================================================================
	/**
	 * 初回起動.
	 */
	//====================================================================
	public override void InitFirst( object data = null )
	{
		// Only runs from the Invalid status, so a second call before Release is ignored.
		if( GetMenuStatusID() != eMenuStatusID.Invalid ){
			return;
		}

		//	1度タッチする前は無効にしておく.
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")){
		// Until that tutorial step is finished, the back button handler stays unregistered, so
		// back presses do nothing on this menu.
		AppGlobalMenu.Instance().RegistBackButtonEvent( OnSelBackButton );
		}
		// data must be a boxed sSettingInfo; a null or other type makes this cast throw before
		// anything is created.
		m_settingInfo.Set( (sSettingInfo)data );


		//--------------------------------------
		//	描画コンポーネント生成
		//
		if( InitFirstRoomMenu() == false ){
			// Any failed step returns before SetRno, leaving the status Invalid so a later
			// InitFirst retries; helpers that already succeeded skip themselves through their null
			// checks.
			return;
		}
		if( CreateSortMenu() == false ){
			return;
		}
		if( InitFirstAbilityDetailCom() == false ){
			return;
		}
		if( InitFirstCharacterDetailCom() == false ){
			return;
		}
		//--------------------------------------
	
		SetRno( 1, 0, 0 );
		SetMenuStatusID( eMenuStatusID.Standby );

		return;
	}
	//====================================================================
	/**
	 * アビリティ詳細描画コンポーネント初回起動
	 */
	//====================================================================
	private bool InitFirstAbilityDetailCom()
	{
		// Returns early when already set up, so repeated calls from InitFirst and
		// TransAbilityDetailMenu only load the prefab once.
		if( m_abilityDetailCom != null ){
			return true;
		}

		//	能力詳細画面描画
		m_abilityDetailObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/AbilityList/AbilityListDetail/AbilityDetail" );
		// A missing prefab or missing component returns false, which stops InitFirst.
		if( m_abilityDetailObj == null ){
			return false;
		}

		m_abilityDetailCom = m_abilityDetailObj.GetComponent<AppMenuAbilityDetailComponent>();
		if( m_abilityDetailCom == null ){
			return false;
		}
		m_abilityDetailCom.SetDefault();

		AppMenuAbilityDetailComponent.sSettingInfo abilityDetailInfo = new AppMenuAbilityDetailComponent.sSettingInfo();
		abilityDetailInfo.stanby_prg = null;
		abilityDetailInfo.initialized_prg = null;
		// Back and end from the detail screen go through this menu's handlers; OnSelBackMenu only
		// acts when the step is ActionOtherMenu.
		abilityDetailInfo.back_end_prg = OnSelBackMenu;
		abilityDetailInfo.end_prg = OnSelEndMenu;
		m_abilityDetailCom.InitFirst( abilityDetailInfo );

		return true;
	}
	//====================================================================
	/**
	 * キャラ詳細描画コンポーネント初回起動
	 */
	//====================================================================
	private bool InitFirstCharacterDetailCom()
	{
		if( m_characterDetailCom != null ){
			return true;
		}

		//	キャラ詳細画面描画
		m_characterDetailObj = AppShareCacheObject.Instance().GetMenuObject( "Prefabs/Menu/CharacterDetail/CharacterDetailRoot" );
		if( m_characterDetailObj == null ){
			return false;
		}
		// The object is activated before its component is fetched and set up.
		m_characterDetailObj.SetActive( true );

		m_characterDetailCom = m_characterDetailObj.GetComponent<AppMenuCharacterDetailComponent>();
		if( m_characterDetailCom == null ){
			return false;
		}
		m_characterDetailCom.SetDefault();

		AppMenuCharacterDetailComponent.sSettingInfo settingInfo = new AppMenuCharacterDetailComponent.sSettingInfo();
		settingInfo.standbyPrg = null;
		settingInfo.initializedPrg = null;
		settingInfo.backEndPrg = OnSelBackMenu;
		settingInfo.endPrg = OnSelEndMenu;
		m_characterDetailCom.InitFirst( settingInfo );

		return true;
	}

	/**
	 * 初期化.
	 */
	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		//	今の処理条件ではあり得ないが外部から呼ばれる可能性を考えて作っておく.
		if( CAMERA_OBJ != null ){
			CAMERA_OBJ.enabled = true;
		}

		// The root component's initialization is queued rather than called directly; it completes
		// when OnInitializedMenu runs.
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuSellRootComponent", (int)AppMenuSellRootComponent.eRequestID.Initialize, null );
		//	二重でセットされないように
		if( !m_isInitialized ){
			// Guarded by m_isInitialized so a repeated Initialize does not change the background
			// twice.
			AppBGComponent.ChangeActiveBg();
		}
		InitGlobalMenu();

		m_isInitialized = true;

		//	デフォルトセット
		SetRno( 3, 0, 0 );
		SetMenuStatusID( eMenuStatusID.Active );

		return;
	}
	private void InitGlobalMenu()
	{
		AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 701 ));
		AppGlobalMenu.Instance().ShowPhoneInfo();
		AppGlobalMenu.Instance().Show();

		// While the tutorial step is unfinished, the back filter and back button are hidden and
		// every main button is filtered, limiting input to this screen.
		if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")){
			AppGlobalMenu.Instance().HideBackFilter ( eBackFilterFlgID.Normal );
			AppGlobalMenu.Instance().HideBackButton();
			AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
			AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();
		}else{
			//	メインボタンをクリックした時にプルダウンできるアニメーションに戻しておく
			AppGlobalMenu.Instance().SetActiveNowMainButtonAnim();
		}
	}
	//====================================================================
	/**
	 * ルートメニュー初回起動
	 */
	//====================================================================
	private bool InitFirstRoomMenu()
	{
		// The callbacks let the root report standby and initialization back into this component's
		// step sequence, and the camera is shared with the root.
		AppMenuSellRootComponent.sSettingInfo settingInfo = new AppMenuSellRootComponent.sSettingInfo();
		settingInfo.standbyPrg = OnStandbyMenu;
		settingInfo.initializedPrg = OnInitializedMenu;
		settingInfo.backEndPrg = OnSelBackMenu;
		settingInfo.endPrg = OnSelEndMenu;
		settingInfo.cam = CAMERA_OBJ;

		//----------------------------------------------------------------
		//	リクエスト操作化
		//
		AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuSellRootComponent", (int)AppMenuSellRootComponent.eRequestID.InitFirst, settingInfo );
		//----------------------------------------------------------------

		return true;
	}
	//====================================================================
	/**
	 * 並べ替えメニュー初回起動
	 */
	//====================================================================
	private bool CreateSortMenu()
	{
		AppSortMenu sortMenu = AppSortMenu.Instance();

		return true;
	}
	//--------------------------------------------------------------------------------
	/**
	 * デフォルトセット.
	 */
	//--------------------------------------------------------------------------------
	public void SetDefault()
	{
		//	ルートメニューをアクティブに戻しておく
		if( ROOT_MENU_OBJ != null ){
			// Reactivating the object before calling SetDefault on it means the root is visible
			// again when this menu is reused.
			ROOT_MENU_OBJ.SetActive( true );
			AppMenuSellRootComponent rootCom = ROOT_MENU_OBJ.GetComponent<AppMenuSellRootComponent>();
			if( rootCom != null ){
				rootCom.SetDefault();
			}
		}
		return;
	}
	//====================================================================
	/**
	 * 戻るボタンが押された.
	 */
	//====================================================================
	private void OnSelBackButton()
	{
		// Back presses are forwarded to the root only in Action; with a detail screen open (step
		// 5) or during setup, they are ignored here.
		eStatusID nowStateID = (eStatusID)m_rno0;
		switch( nowStateID ){
		case eStatusID.Action:
			AppRequestInfo.Instance().Add( REQUEST_NAME, "AppMenuSellRootComponent", (int)AppMenuSellRootComponent.eRequestID.BackMenu, null );
			break;
		}
	}
	//====================================================================
	/**
	 * 戻る
	 */
	//====================================================================
	private void OnSelBackMenu( object obj )
	{
		// Only ActionOtherMenu (step 5, a detail screen open) returns to the root; in Action or
		// any other step the back request from a child is dropped.
		eStatusID nowStateID = (eStatusID)m_rno0;
		switch( nowStateID ){
		case eStatusID.Action:
			break;
		case eStatusID.ActionOtherMenu:
			//	ルート画面に戻る
			BackRootMenu();
			break;
		}
		return;
	}
	//====================================================================
	/**
	 * 決定する
	 */
	//====================================================================
	private void OnSelEndMenu( object obj )
	{
		if( m_settingInfo.endPrg != null ){
			// Passes this component to the caller's end callback, whether the end came from the
			// root or from a detail screen.
			m_settingInfo.endPrg( this );
		}
		return;
	}
	//====================================================================
	/**
	 * スタンバイ
	 */
	//====================================================================
	private void OnStandbyMenu( object obj )
	{
		// Ignores standby reports unless InitFirst has set step 1, so a late or duplicate call
		// cannot overwrite the root reference.
		if( m_rno0 != (int)eStatusID.WaitStandby ){
			return;
		}
		// The root passes itself as the callback argument; detail transitions and BackRootMenu use
		// this reference.
		m_rootComponent = (AppMenuSellRootComponent)obj;

		//	次ステップ
		SetRno( 2, 0, 0 );

		if( m_settingInfo.standbyPrg != null ){
			m_settingInfo.standbyPrg( this );
		}

		return;
	}
	//====================================================================
	/**
	 * 初期化が終わった
	 */
	//====================================================================
	private void OnInitializedMenu( object obj )
	{
		if( m_settingInfo.initializePrg != null ){
			m_settingInfo.initializePrg( this );
		}

		// Moves the step to Action (4) whether or not a caller callback is set, which enables back
		// button handling.
		SetRno( (int)eStatusID.Action, 0, 0 );

		return;
	}
	//=====================================================================
	/**
	 * 能力詳細画面描画
	 */
	//=====================================================================
	private void TransAbilityDetailMenu( object data )
	{
		//	初回起動処理
		InitFirstAbilityDetailCom();

		AppMenuAbilityDetailComponent.sDetailInfo detailInfo = new AppMenuAbilityDetailComponent.sDetailInfo();
		detailInfo.mode = AppMenuAbilityDetailComponent.eMode.Normal;
		detailInfo.inVisibleFavorite = true;
		// data must be a boxed sAbilityInfo or this cast throws.
		detailInfo.abilityInfo = (AppMenuAbilityDetailComponent.sAbilityInfo)data;

		cCallbackInfo callBackInfo = new cCallbackInfo();
		callBackInfo.onStandby = null;
		callBackInfo.onInitialized = null;
		callBackInfo.onSelBackEnd = OnSelBackMenu;
		callBackInfo.onSelEnd = OnSelEndMenu;

		//	アビリティのIDだけ記憶する.
		m_detailAbilityID = detailInfo.abilityInfo.abilityUserData.GetAbilityId();
		// Marks the unit as not viewed so BackRootMenu refreshes only the ability card; for
		// example, viewing ability 12 leaves ability id 12 and unit id -1.
		m_detailUnitID = -1;

		//	HACK:AppRequestInfoでもいいけど処理が重複するのでコールバックで立ち上げる
		m_abilityDetailCom.Initialize( detailInfo, callBackInfo );

		//	非アクティブにしておくと生成ボタンが押せないので詳細にいったら押せないように元の状態のままにしておく
		//	詳細画面で生成するとインベントリのインスタンスとかボタンの押せる押せないとかがおかしくなる.
		AppGlobalMenu.Instance().HideHelp();
		AppGlobalMenu.Instance().HideAllNotSubjectBackBtn();

		// The detail screen is shown and the root is hidden with its camera off, so only the
		// detail screen receives input.
		m_abilityDetailCom.SetActive( true );
		m_rootComponent.SetActive( false );	//	Rootのコライダーをオフにする
		CAMERA_OBJ.enabled = false;
		// Step 5 is ActionOtherMenu, which routes the detail screen's back callback to
		// BackRootMenu.
		SetRno( 5, 0, 0 );

		return;
	}
	//=====================================================================
	/**
	 * キャラ詳細画面へ遷移
	 */
	//=====================================================================
	private void TransCharacterDetailMenu( object data )
	{
		// 初回起動処理
		InitFirstCharacterDetailCom();

		// data must be a boxed stUnitInfo; its unit id is kept for the card refresh on return.
		AppStateInfo.stUnitInfo unitDetailInfo = (AppStateInfo.stUnitInfo)data;

		AppMenuCharacterDetailComponent.sDetailInfo detailInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
		detailInfo.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
		detailInfo.unitDetailInfo.unitInfo = unitDetailInfo;
		// The detail screen is given the user's full independent ability list alongside the
		// selected unit.
		detailInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

		cCallbackInfo callbackInfo = new cCallbackInfo();
		callbackInfo.onStandby = null;
		callbackInfo.onInitialized = null;
		callbackInfo.onSelBackEnd = OnSelBackMenu;
		callbackInfo.onSelEnd = OnSelEndMenu;

		// The mirror of the ability case: only the unit card is refreshed on return.
		m_detailAbilityID = -1;
		m_detailUnitID = unitDetailInfo.unitData.GetUnitId();

		// キャラ詳細初期化
		m_characterDetailCom.Initialize( detailInfo, callbackInfo );

		// ルートの無効化
		m_characterDetailCom.SetActive( true );
		m_rootComponent.SetActive( false );	//	Rootのコライダーをオフにする
		CAMERA_OBJ.enabled = false;

		SetRno( 5, 0, 0 );

	}
	//====================================================================
	/**
	 * メインメニューに戻る
	 */
	//====================================================================
	private void BackRootMenu()
	{
		//	能力詳細画面を戻る
		if( m_abilityDetailCom != null ){
			// Both detail screens are hidden here before the list is shown again.
			m_abilityDetailCom.SetActive( false );
		}
		if( m_characterDetailCom != null ){
			m_characterDetailCom.SetActive( false );
		}

		// Both update calls run each time; one of the ids is -1, depending on which detail screen
		// was last opened.
		m_rootComponent.UpdateUnitCard( m_detailUnitID );
		m_rootComponent.UpdateAbilityCard( m_detailAbilityID );
		m_rootComponent.SetActive( true );
		CAMERA_OBJ.enabled = true;

		// Re-applies help, phone info and tutorial button state, since opening a detail screen hid
		// help and the other global buttons.
		InitGlobalMenu();

		SetRno( (int)eStatusID.Action, 0, 0 );

		return;
	}

	/// <summary>
	/// Callbacks supplied by whoever opens this menu; as a struct field it starts with every
	/// delegate null.
	/// </summary>
	public struct sSettingInfo
	{
		public OnStandby            standbyPrg;
		public OnInitialized        initializePrg;
		public OnSelectBackEnd      backEndPrg;
		public OnSelectEnd          endPrg;

		//----------------------------------------------------------------
		public void Set( sSettingInfo info ){
			standbyPrg      = info.standbyPrg;
			initializePrg   = info.initializePrg;
			backEndPrg      = info.backEndPrg;
			endPrg          = info.endPrg;
			return;
		}
	}
}
