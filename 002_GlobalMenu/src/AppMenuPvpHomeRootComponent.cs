/*
 * Runs the PvP home root menu as a state machine whose state is held in the inherited m_rno0 and
 * changed through SetRno. InitFirst stores the owner's callbacks, registers the buttons, sets up
 * the robbed-piece list child menu and starts its list request; standby is reported through
 * callbacks. Initialize shows the panel, lays out the buttons from service availability, fills in
 * the battle stats and moves to Action or TransNoService. A button press records a Trans* state
 * and posts a request to AppMenuPvpHomeComponent. Returning comes as a ReversMenu request polled
 * in Update or as a Revers event, and RequestReversMenu restores the menu according to the
 * recorded Trans* state.
 */
using UnityEngine;
using System;
using aeUnityEngine;
using GlobalMenu;

public class AppMenuPvpHomeRootComponent : AppMonoBehaviourBaseMenuExtend {
	/// <summary>
	/// Serves two roles: it is the sender name on every request this menu posts, and it is the key
	/// UpdateRequest polls for requests addressed to this menu.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuPvpHomeRootComponent";
	
	/// <summary>
	/// Only one of these two panels is active at a time: the root menu or the robbed-piece list.
	/// </summary>
	[SerializeField] private GameObject m_menuPanelObj = null;
	[SerializeField] private GameObject m_robbedPieceMenuPanelObj = null;
	
	[SerializeField] private GameObject m_rankingBtnObj = null;
	[SerializeField] private GameObject m_rankingBtlBtnObj = null;
	[SerializeField] private GameObject m_pieceBtlBtnObj = null;
	[SerializeField] private GameObject m_freeBtlBtnObj = null;
	[SerializeField] private GameObject m_freeBtlOnlyBtnObj = null;
	[SerializeField] private GameObject m_btlDataViewBtnObj = null;
	/// <summary>
	/// Badge on the battle data view button; UpdateBattlDataViewBtnBatch shows it only while
	/// AppRobbedPieceListFlow reports IsRobbed.
	/// </summary>
	[SerializeField] private GameObject m_btlDataViewBtnBatchObj = null;
	
	[SerializeField] private AppMenuNumberSpriteComponent m_btlWinNumCom = null;
	/// <summary>
	/// Shows losses plus retirements as one number; see InitUserParam.
	/// </summary>
	[SerializeField] private AppMenuNumberSpriteComponent m_btlLostNumCom = null;
	[SerializeField] private AppMenuNumberSpriteComponent m_getPointNumCom = null;
	[SerializeField] private aeNGUILabelExtend m_challengeTexCom = null;
	
	[SerializeField] private GameObject m_bonusListBtnObj = null;
	[SerializeField] private GameObject m_bonusListBtnBatchObj = null;
	
	[SerializeField] private AppMenuRobbedPieceListComponent m_robbedPieceListCom = null;

	/// <summary>
	/// If this label is unassigned, UpdateCautionText hides CAUTION_TEXT_BG instead of filling it.
	/// </summary>
	[SerializeField] private aeNGUILabelExtend CAUTION_TEXT;
	[SerializeField] private GameObject CAUTION_TEXT_BG;

	/// <summary>
	/// The callbacks are supplied by the owning menu and filled by sSettingInfo.Set. It is a struct
	/// field, so Set changes the stored value in place.
	/// </summary>
	private sSettingInfo m_settingInfo;
	/// <summary>
	/// Bit mask of child menus that have reported standby. Bit 0 is RobbedPieceList and bit 1 is
	/// ThisMenu, so the mask is complete at 3.
	/// </summary>
	private int m_isFirstInit = 0;
	
	/// <summary>
	/// Seconds left until the series battle wait ends, never negative; 0 means no wait.
	/// </summary>
	private float m_limitTime = 0.0f;
	/// <summary>
	/// Set on resume so the next frame rebuilds m_limitTime from the last battle date and server
	/// time, rather than only continuing the per-frame subtraction.
	/// </summary>
	private bool m_isRenewSeriesBattleTime = false;
	
	
	/// <summary>
	/// Values stored in m_rno0. Each Trans* value records which sub-screen was opened, so
	/// RequestReversMenu and OnEvent know how to return.
	/// </summary>
	public enum eStatus {
		Invalid = 0,
		WaitStandby,
		Standby,
		WaitUnitAsset,
		Action,
		ActionRobbedPiece,
		
		TransRankingMenu,			// →ランキングメニュー
		TransRankingBtlMenu,		// →ランキング戦メニュー
		TransPieceBtlMenu,			// →ゲージ戦メニュー
		TransFreeBtlMenu,			// →フリー戦メニュー
		TransAchieveMenu,			// →獲得ポイント
		TransRobbedPieceAbi,		// →かけらを奪われたPekoの能力
		TransNoService,				// →現在サービスが提供されていない
		
		EndMenu,
	}

	
	/// <summary>
	/// Bit positions within m_isFirstInit.
	/// </summary>
	private enum eMenuID {
		RobbedPieceList = 0,
		ThisMenu,
	}

	public enum eRequestID {
		ReversMenu,
	}
	
	public enum eEventCallbackID {
		Revers,
		TransAbility,
		ReversRobbedPiece,
	}
	
	/// <summary>
	/// IDs used only when registering buttons; OnSelButton identifies the pressed button by
	/// comparing GameObjects.
	/// </summary>
	private enum eButtonID {
		RankingMenuBtn,
		RankingBtlBtn,
		PieceBtlBtn,
		BattleDataViewBtn,
		FreeBtlOnlyBtn,
		FreeBtlBtn,
		BonusListBtn,
	}

	
	public struct sSettingInfo {
		public cCallbackInfo		callback;
		
		/// <summary>
		/// Creates the callback holder on first use, then hands the incoming callbacks to its Set.
		/// </summary>
		public void Set(sSettingInfo info) {
			if (callback == null) {
				callback = new cCallbackInfo();
			}
			
			callback.Set(info.callback);
		}
	}
	

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
		// Requests are handled first and the timer is advanced next, so the Action text below
		// shows this frame's remaining time.
		UpdateRequest();

		UpdateLimitTime();

		// Only Action has per-frame work; every other state waits for callbacks, requests or
		// button events.
		eStatus status = (eStatus)m_rno0;
		switch (status) {
			case eStatus.Action: {
				UpdateAction();

				break;
			}
		}
	}

	void OnApplicationPause(bool state) {
		// A false state means the application is resuming.
		if (state == false) {
			m_isRenewSeriesBattleTime = true;
		}
	}


	// Deleget Call
	public void Release() {
		// Returns the menu to Invalid so InitFirst's status check will accept a new setup, then
		// removes the button group and releases the child list.
		m_isInitialized = false;
		SetRno((int)eStatus.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);
		DeleteButtonEvent();
		
		if (m_robbedPieceListCom != null) {
			m_robbedPieceListCom.Release();
		}
	}


	// リクエストの処理
	private void UpdateRequest() {
		AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();
		// Drains every queued request for this menu in the same frame; request IDs other than
		// ReversMenu are consumed and ignored.
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref req_info)) {
			eRequestID req_id = (eRequestID)req_info.detail.req_id;
			switch (req_id) {
				case eRequestID.ReversMenu: {
					RequestReversMenu();

					break;
				}
			}
		}
	}

	// メニュー操作中の更新
	private void UpdateAction() {
		UpdateChallengeText();
	}

	// 挑戦までの残り時間の更新
	private void UpdateLimitTime() {
		// A pending resume refresh takes priority, and on that frame no delta time is subtracted.
		if (m_isRenewSeriesBattleTime) {
			m_isRenewSeriesBattleTime = false;
			RenewSeriesBattleTime();
		} else if (m_limitTime > 0.0f) {
			m_limitTime -= aeTime.GetDeltaTime();
			// Clamps at zero; for example, 0.5 seconds left with a 0.8 second frame gives -0.3,
			// which is stored as 0.
			if (m_limitTime < 0.0f) {
				m_limitTime = 0.0f;
			}
		}
	}
	
	
	// Delegate Call
	// (data = nil)
    public override void InitFirst(object data = null) {
		// Setup runs only while the status is Invalid, so repeated calls are ignored until Release
		// or the list-error handler resets it. data must hold a boxed sSettingInfo.
		if (GetMenuStatusID() != eMenuStatusID.Invalid) {
			return;
		}
		
		if (m_menuPanelObj == null) {
			return;
		}
		
		if (data == null) {
			return;
		}
		
		m_settingInfo.Set((sSettingInfo)data);
		
		m_menuPanelObj.SetActive(false);
		
		m_isFirstInit = 0;
		
		InitializeButtonEvent();
		
		// WaitStandby is set before the list request starts, because OnEndRobbedPieceListSuccess
		// only forwards standby while in this state.
		SetRno((int)eStatus.WaitStandby);
		
		if (InitFirstRobbedPieceList() == false) {
			return;
		}
		
		// On success the flow calls OnEndRobbedPieceListSuccess; on error it calls
		// OnEndRobbedPieceListError.
		if (AppRobbedPieceListFlow.Instance().Request(new OnSelectEnd(OnEndRobbedPieceListSuccess), new OnSelectEnd(OnEndRobbedPieceListError)) == false) {
			return;
		}
	}


	/// <summary>
	/// Points the child list's callbacks at this menu's handlers, so its standby, error and events
	/// come back here. Returns false only when the child component is unassigned.
	/// </summary>
	public bool InitFirstRobbedPieceList() {
		if (m_robbedPieceListCom == null) {
			return false;
		}
		
		AppMenuRobbedPieceListComponent.sSettingInfo setInfo = new AppMenuRobbedPieceListComponent.sSettingInfo();
		// The child uses its own button group priority, separate from PvpHome.
		setInfo.btnGpPri = (int)AppBtnEventGpPri.ePri.PvpHomeRobbedPieceList;
		setInfo.callback = new cCallbackInfo();
		setInfo.callback.onStandby = new OnStandby(this.OnStandbyMenu);
		setInfo.callback.onInitialized = new OnInitialized(this.OnInitializedMenu);
		setInfo.callback.onErrEnd = new OnSelectEnd(this.OnErrorMenu);
		setInfo.callback.onEvent = new OnMenuEvent(this.OnEvent);
		
		m_robbedPieceListCom.InitFirst(setInfo);
		
		return true;
	}
	

	// Delegate Call
	// (data = nil, callback = nil)
	public override void Initialize(object data = null, cCallbackInfo callback = null) {
		// Both arguments are optional: RequestReversMenu calls this with none to rebuild the menu
		// from the stored settings.
		if (m_menuPanelObj == null) {
			return;
		}
		
		if (data != null) {
			m_settingInfo.Set((sSettingInfo)data);
		}
		
		if (callback != null) {
			m_settingInfo.callback.Set(callback);
		}
		
		m_menuPanelObj.SetActive(true);
		m_robbedPieceMenuPanelObj.SetActive(false);
		
		// Layout runs before InitUserParam because it turns the data view badge off, and
		// InitUserParam then sets the badge from IsRobbed.
		if (InitLayoutButton() == false) {
			return;
		}
		
		if (InitUserParam() == false) {
			return;
		}

		ShowRootMenuHelpMessage();

		// The owner is notified before the state is chosen.
		if (AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onInitialized)) {
			m_settingInfo.callback.onInitialized((object)this);
		}
		
		// With neither battle mode available, the parent is asked to show the no-service screen.
		if (IsFreeBattleVisible() || IsPieceBattleVisible()) {
			SetRno((int)eStatus.Action);
		} else {
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransNoService);
			SetRno((int)eStatus.TransNoService);
		}
		
		SetMenuStatusID(eMenuStatusID.Active);
	}


	// 説明文
	private bool UpdateCautionText()
	{
		// Always returns true. The background is shown only when the localized text is non-null
		// and non-empty.
		if( CAUTION_TEXT == null ){
			aeGameObject.SetActive( CAUTION_TEXT_BG, false );
			return true;
		}

		AppLocalize l = AppLocalize.GetInstance();
		CAUTION_TEXT.text = l.GetMsg( 5200 );

		aeGameObject.SetActive( CAUTION_TEXT_BG, (CAUTION_TEXT.text!=null && CAUTION_TEXT.text!=string.Empty) );

		return true;

	}

	// 挑戦回数
	private bool UpdateChallengeText() {
		// Returns false only when the label is unassigned. When the wait is over, a fixed message
		// replaces the countdown.
		if (m_challengeTexCom == null) {
			return false;
		}
		if (m_limitTime <= 0.0f) {
			m_challengeTexCom.text = AppLocalize.GetInstance().GetMsg(3109);
			return true;
		}
		
		float cur_limit_time = m_limitTime;
		// Times of 6000 seconds or more display as 99:59; for example, 7000 becomes 5999, which is
		// 99 minutes 59 seconds.
		if (cur_limit_time >= 6000.0f) {	// 99:59でカンスト
			cur_limit_time = 5999.0f;
		}
		
		int min = 0;
		int sec = 0;
		// For example, 125.7 seconds is truncated to 125, giving min 2 and sec 5, which fill
		// format arguments 0 and 1.
		if (cur_limit_time < 60.0f) {		// 00:00 ~ 00:59
			sec = (int)cur_limit_time;
		} else {							// 01:00 ~ 99:59
			min = (int)cur_limit_time / 60;
			sec = (int)cur_limit_time % 60;
		}
		
		string msg = AppLocalize.GetInstance().GetMsg(3105);
		// If the format message is missing or empty, the label keeps its previous text.
		if (msg != null && msg != string.Empty) {
			string limit_time_text = string.Format(msg, min, sec);
			m_challengeTexCom.text = limit_time_text;
		}
		
		return true;
	}
	
	// ボーナスリストボタンのバッチ表示
	private bool UpdateBonusListBtnBatch() {
		// Returns false only when the badge is unassigned; otherwise it always hides the badge.
		if (m_bonusListBtnBatchObj == null) {
			return false;
		}

        // 更新日時にSE廃止によるボタンのGreyを表示しない
        m_bonusListBtnBatchObj.SetActive( false );

		return true;
	}
	
	// 戦歴閲覧ボタンのバッチ表示
	private bool UpdateBattlDataViewBtnBatch() {
		if (m_btlDataViewBtnBatchObj == null) {
			return false;
		}

		m_btlDataViewBtnBatchObj.SetActive(AppRobbedPieceListFlow.Instance().IsRobbed());
		return true;
	}
	
	// 挑戦回数の更新
	private void RenewSeriesBattleTime() {
		// An empty or missing last battle date means there is no wait, so the time is set to 0.
		string last_battle_date = AppApplicationManager.GetPvpResultUserDataInstance().GetLastBattleDate();
		if (last_battle_date == null || last_battle_date == string.Empty) {
			m_limitTime = 0.0f;
			return;
		}
		
		DateTime last_battle_time = AppModuleDateTimeHelper.GetDateTime(last_battle_date);
		// The configured value is in minutes, converted here to seconds. For example, a last
		// battle at T, a 30 minute wait and a server time of T+600 seconds give T+1800-(T+600) =
		// 1200 seconds.
		TimeSpan sec = new TimeSpan(0, 0, AppModuleConstHelper.GetPvpSeqBattleTime() * 60);
		DateTime over_battle_time = last_battle_time.Add(sec);
		DateTime cur_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		
		TimeSpan diff_time = over_battle_time.Subtract(cur_time);
		m_limitTime = (float)diff_time.TotalSeconds;
		if (m_limitTime < 0.0f) {
			m_limitTime = 0.0f;
		}
	}

	
	// ボタンイベントの初期化
	private void InitializeButtonEvent() {
		AppBtnEventGpPri.ePri btn_gp_pri = AppBtnEventGpPri.ePri.PvpHome;

		// Deletes any existing group first, so a repeated InitFirst starts from an empty group;
		// every registered button then reports to OnSelButton.
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)btn_gp_pri)) {
			AppButtonEventManager.Instance().DeleteGroup((int)btn_gp_pri);
		}
		AppButtonEventManager.Instance().CreateGroup((int)btn_gp_pri, new AppButtonEvent.OnSelect(OnSelButton), null, 0.6f);
		// Buttons that are not assigned are left unregistered.
		if (m_rankingBtnObj != null) {
			AppButtonEventManager.Instance().RegistButton((int)btn_gp_pri, (int)eButtonID.RankingMenuBtn, m_rankingBtnObj);
		}
		if (m_rankingBtlBtnObj != null) {
			AppButtonEventManager.Instance().RegistButton((int)btn_gp_pri, (int)eButtonID.RankingBtlBtn, m_rankingBtlBtnObj);
		}
		if (m_pieceBtlBtnObj != null) {
			AppButtonEventManager.Instance().RegistButton((int)btn_gp_pri, (int)eButtonID.PieceBtlBtn, m_pieceBtlBtnObj);
		}
		if (m_btlDataViewBtnObj != null) {
			AppButtonEventManager.Instance().RegistButton((int)btn_gp_pri, (int)eButtonID.BattleDataViewBtn, m_btlDataViewBtnObj);
		}
		if (m_freeBtlBtnObj != null) {
			AppButtonEventManager.Instance().RegistButton((int)btn_gp_pri, (int)eButtonID.FreeBtlBtn, m_freeBtlBtnObj);
		}
		if (m_freeBtlOnlyBtnObj != null) {
			AppButtonEventManager.Instance().RegistButton((int)btn_gp_pri, (int)eButtonID.FreeBtlOnlyBtn, m_freeBtlOnlyBtnObj);
		}
		if (m_bonusListBtnObj != null) {
			AppButtonEventManager.Instance().RegistButton((int)btn_gp_pri, (int)eButtonID.BonusListBtn, m_bonusListBtnObj);
		}
	}
	
	// ボタンイベントの破棄
	private void DeleteButtonEvent() {
		AppBtnEventGpPri.ePri btn_gp_pri = AppBtnEventGpPri.ePri.PvpHome;
		
		//Delete
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)btn_gp_pri)) {
			AppButtonEventManager.Instance().DeleteGroup((int)btn_gp_pri);
		}
	}
	
	// ゲームごとの設定パラメータの適用
	private bool InitUserParam() {
		// Stops at the first missing data source or number component, which leaves the later steps
		// undone and returns false.
		AppPvpResultUserData pvp_result_ud = AppApplicationManager.GetPvpResultUserDataInstance();
		AppAchievementUserData pvp_achieve_ud = AppApplicationManager.GetPvpAchievementUserDataInstance();
		
		if (pvp_result_ud == null || pvp_achieve_ud == null) {
			return false;
		}
		
		if (m_btlWinNumCom == null) {
			return false;
		}
		m_btlWinNumCom.CreateSprite(pvp_result_ud.GetWinCount());
		
		if (m_btlLostNumCom == null) {
			return false;
		}
		// Losses and retirements are combined; for example, 4 losses and 1 retirement display as
		// 5.
		m_btlLostNumCom.CreateSprite(pvp_result_ud.GetLoseCount() + pvp_result_ud.GetRetireCount());

		if (m_getPointNumCom == null) {
			return false;
		}
		m_getPointNumCom.CreateSprite( pvp_achieve_ud.GetAchievementValue() );
		
		// The time is recomputed before UpdateChallengeText so the label starts from server time.
		RenewSeriesBattleTime();
		if (UpdateChallengeText() == false) {
			return false;
		}

		if( UpdateCautionText() == false )
		{
			return false;
		}
		if (UpdateBonusListBtnBatch() == false) {
			return false;
		}
		if (UpdateBattlDataViewBtnBatch() == false) {
			return false;
		}
		
		return true;
	}

	// ボタンレイアウトの初期化
	private bool InitLayoutButton() {
		// All five objects are required; if any is missing, nothing is changed and false is
		// returned.
		if (m_freeBtlBtnObj == null) {
			return false;
		}
		if (m_freeBtlOnlyBtnObj == null) {
			return false;
		}
		if (m_pieceBtlBtnObj == null) {
			return false;
		}
		if (m_btlDataViewBtnObj == null) {
			return false;
		}
		if (m_btlDataViewBtnBatchObj == null) {
			return false;
		}
		
		// There are three layouts. With piece battle available, the piece and data view buttons
		// show, and the combined free button shows if free battle is also available. With only
		// free battle, just the free-only button shows. With neither, all are hidden.
		if (IsPieceBattleVisible()) {
			m_pieceBtlBtnObj.SetActive(true);
			m_btlDataViewBtnObj.SetActive(true);
			m_btlDataViewBtnBatchObj.SetActive(false);
			m_freeBtlBtnObj.SetActive(IsFreeBattleVisible());
			m_freeBtlOnlyBtnObj.SetActive(false);
		} else if (IsFreeBattleVisible()) {
			m_pieceBtlBtnObj.SetActive(false);
			m_btlDataViewBtnObj.SetActive(false);
			m_btlDataViewBtnBatchObj.SetActive(false);
			m_freeBtlBtnObj.SetActive(false);
			m_freeBtlOnlyBtnObj.SetActive(true);
		} else {
			m_pieceBtlBtnObj.SetActive(false);
			m_btlDataViewBtnObj.SetActive(false);
			m_btlDataViewBtnBatchObj.SetActive(false);
			m_freeBtlBtnObj.SetActive(false);
			m_freeBtlOnlyBtnObj.SetActive(false);
		}
		
		return true;
	}
	
	// 被ゲージ破壊一覧メニューに移動
	private bool TransRobbedPieceListMenu() {
		// Swaps to the list panel and asks the owner through onEvent to update the piece list
		// before the list initializes. Always returns true.
		m_menuPanelObj.SetActive(false);
		m_robbedPieceMenuPanelObj.SetActive(true);
		
		CallEventDelegate((object)AppMenuPvpHomeComponent.eMenuEventID.ReqPieceListUpdate);
		m_robbedPieceListCom.Initialize(null, null);
		
		SetRno((int)eStatus.ActionRobbedPiece);

		return true;
	}

	// 被ゲージ破壊一覧メニューを非表示にする
	private void HideRobbedPieceListMenu() {
		if (m_robbedPieceListCom != null) {
			// The list contents are released before the root menu is rebuilt from current service
			// availability and stats.
			m_robbedPieceListCom.ReleaseList();
		}
		
		InitLayoutButton();
		InitUserParam();
		
		ShowRootMenuHelpMessage();
		
		m_menuPanelObj.SetActive(true);
		m_robbedPieceMenuPanelObj.SetActive(false);
		
		if (IsFreeBattleVisible() || IsPieceBattleVisible()) {
			SetRno((int)eStatus.Action);
		} else {
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransNoService);
			SetRno((int)eStatus.TransNoService);
		}
	}
	
	// 前メニュー
	private void RequestReversMenu() {
		// How the menu returns depends on the state recorded when it was left. For the ranking
		// screens, the panel is simply shown again. For the battle menus, the layout and stats are
		// rebuilt first. For the ability detail, the menu goes back to the robbed-piece list.
		eStatus cur_status = (eStatus)m_rno0;

		switch (cur_status) {
			case eStatus.TransRankingMenu: {
				m_menuPanelObj.SetActive(true);
				SetRno((int)eStatus.Action);
				ShowRootMenuHelpMessage();

				break;
			}
			
			case eStatus.TransRankingBtlMenu: {
				m_menuPanelObj.SetActive(true);
				SetRno((int)eStatus.Action);
				ShowRootMenuHelpMessage();

				break;
			}
			
			case eStatus.TransFreeBtlMenu:
			case eStatus.TransPieceBtlMenu: {
				InitLayoutButton();
				InitUserParam();
				
				m_menuPanelObj.SetActive(true);
				
				if (IsFreeBattleVisible() || IsPieceBattleVisible()) {
					SetRno((int)eStatus.Action);
				} else {
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransNoService);
					SetRno((int)eStatus.TransNoService);
				}

				ShowRootMenuHelpMessage();

				break;
			}
			
			case eStatus.TransRobbedPieceAbi: {
				m_menuPanelObj.SetActive(false);
				// The root panel stays hidden; the child list is told to return to its own view,
				// and the global player info, main buttons and help are restored for it.
				m_robbedPieceListCom.OnEvent(AppMenuRobbedPieceListComponent.eEventCallbackID.Revers);

	            AppGlobalMenu.Instance().ShowPlayerInfo();
	            AppGlobalMenu.Instance().ShowMainButton();
                AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 3114 ) );

				// ActionRobbedPiece is restored so OnBackMenu and further events are passed to the
				// list again.
				SetRno((int)eStatus.ActionRobbedPiece);

				break;
			}
			
			default: {
				// Any other state, such as Action or TransNoService, rebuilds the whole menu
				// through Initialize with the stored settings.
				Initialize();
				
				break;
			}
		} 
	}
	
	// ゲージ戦可能フラグ
	private bool IsPieceBattleVisible() {
		return (AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable());
	}

	// フリー戦可能フラグ
	private bool IsFreeBattleVisible() {
		return (AppApplicationManager.GetServiceAvailable().IsPvpEnable());
	}
	
	// デリゲート関数コール
	private bool CallEventDelegate(object data) {
		// Returns false without calling anything when the owner supplied no event delegate.
		if (AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onEvent) == false) {
			return false;
		}
		m_settingInfo.callback.onEvent(data);
		
		return true;
	}
	
	// ルートメニューのヘルプメッセージの表示
	private void ShowRootMenuHelpMessage() {
		// Help text is hidden only when neither battle mode is available.
		if (IsPieceBattleVisible()) {
			AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3102));
		}else if (IsFreeBattleVisible()) {
			AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(3102));
		} else {
			AppGlobalMenu.Instance().HideHelp();
		}
	}


	// イベント取得
	private void OnStandbyMenu(object obj = null) {
		// Sets the bit for whichever menu reported; an object matching neither leaves the mask
		// unchanged. ORing makes a repeated report harmless. For example, the list alone gives
		// 0b01, and standby is reached only at 0b11.
		if (m_robbedPieceListCom.Equals(obj)) {
			m_isFirstInit |= (0x01 << (int)eMenuID.RobbedPieceList);
		} else if (this.Equals(obj)) {
			m_isFirstInit |= (0x01 << (int)eMenuID.ThisMenu);
		}
		
		int first_end = 0;
		first_end |= (0x01 << (int)eMenuID.RobbedPieceList);
		first_end |= (0x01 << (int)eMenuID.ThisMenu);
		if (first_end != m_isFirstInit) {
			return;
		}
		
		SetRno((int)eStatus.Standby);
		SetMenuStatusID(eMenuStatusID.Standby);

		if (AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onStandby)) {
			m_settingInfo.callback.onStandby((object)this);
		}
	}

	private void OnInitializedMenu(object obj = null) {
	}

	private void OnErrorMenu(object obj = null) {
		// Only errors from the child list are handled, by asking the parent to reset.
		if (m_robbedPieceListCom.Equals(obj)) {
			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransErrReset);
		}
	}

	private void OnSelButton(UnityEngine.GameObject button) {
		AppMenuPvpHomeComponent.eModeID mode_id = AppMenuPvpHomeComponent.eModeID.Invalid;
		
		// Each mode button records its Trans* state before posting the request and hiding the
		// panel; that recorded state is what RequestReversMenu later uses to return.
		if (m_rankingBtnObj.Equals(button)) {				// ランキングボタンイベント
			mode_id = AppMenuPvpHomeComponent.eModeID.Ranking;
			
			SetRno((int)eStatus.TransRankingMenu);

			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransModeRootMenu, mode_id);
			m_menuPanelObj.SetActive(false);
		} else if (m_rankingBtlBtnObj.Equals(button)) {		// ランキング戦ボタンイベント
			mode_id = AppMenuPvpHomeComponent.eModeID.RankingBtl;
			
			SetRno((int)eStatus.TransRankingBtlMenu);

			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransModeRootMenu, mode_id);
			m_menuPanelObj.SetActive(false);

		} else if (m_pieceBtlBtnObj.Equals(button)) {		// ゲージ戦ボタンイベント
			mode_id = AppMenuPvpHomeComponent.eModeID.PieceBtl;

			SetRno((int)eStatus.TransPieceBtlMenu);

			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransModeRootMenu, mode_id);
			m_menuPanelObj.SetActive(false);
		} else if (m_freeBtlBtnObj.Equals(button) || m_freeBtlOnlyBtnObj.Equals(button)) {		// フリー戦ボタンイベント
			mode_id = AppMenuPvpHomeComponent.eModeID.FreeBtl;
			
			SetRno((int)eStatus.TransFreeBtlMenu);

			AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransModeRootMenu, mode_id);
			m_menuPanelObj.SetActive(false);

		} else if (m_bonusListBtnObj.Equals(button)) {		// ボーナスリストボタンイベント
			AppMenuWebViewWindowComponent.stSettingInfo end_setting =  new AppMenuWebViewWindowComponent.stSettingInfo();
			// Both finishing and cancelling the web view return the menu to Action.
			end_setting.end_prg = OnEndAchieveWebView;
			end_setting.cancel_prg = OnEndAchieveWebView;
			// The page address is the configured web view domain joined with the PvP achievement
			// path.
			end_setting.url = AppModuleConstHelper.GetWebViewDomain() + AppModuleConstHelper.GetPvpAchievementURL();
			AppMenuWebViewWindowComponent.GetInstance().Show(end_setting);

			SetRno((int)eStatus.TransAchieveMenu);

		} else if (m_btlDataViewBtnObj.Equals(button)) {	// 戦歴閲覧ボタンイベント
			TransRobbedPieceListMenu();
		}
	}

	// 戻るイベント
	public override void OnBackMenu() {
		// Only Action and ActionRobbedPiece respond. In Action, back is handed to the owner's
		// onSelBackEnd; in the list view, it is handed to the child list; other states ignore it.
		eStatus cur_status = (eStatus)m_rno0;
			
		switch (cur_status) {
			case eStatus.Action: {
				if (AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onSelBackEnd)) {
					m_settingInfo.callback.onSelBackEnd(this);
				}
				
				break;
			}
			
			case eStatus.ActionRobbedPiece: {
				m_robbedPieceListCom.OnBackMenu();
				
				break;
			}
		}
	}
	
	public override void OnEvent(object data = null) {
		// data is unboxed to int before the enum cast, so it must carry an integer event ID.
		eEventCallbackID callback_id = (eEventCallbackID)(int)data;
		
		switch (callback_id) {
			case eEventCallbackID.Revers: {
				eStatus cur_status = (eStatus)m_rno0;
				
				switch (cur_status) {
					case eStatus.TransRankingMenu:
					case eStatus.TransRankingBtlMenu:
					case eStatus.TransPieceBtlMenu:
					case eStatus.TransFreeBtlMenu:
					// Revers is acted on only in a Trans* state that has a return path; in any
					// other state it is ignored.
					case eStatus.TransRobbedPieceAbi: {
						RequestReversMenu();
						
						break;
					}
				}
				
				break;
			}
			
			case eEventCallbackID.TransAbility: {
				eStatus cur_status = (eStatus)m_rno0;
				
				switch (cur_status) {
					case eStatus.ActionRobbedPiece: {
						AppMenuAbilityDetailComponent.sDetailInfo abi_detail = new AppMenuAbilityDetailComponent.sDetailInfo();
						abi_detail.mode = AppMenuAbilityDetailComponent.eMode.CharDetail;
						// The ability selected in the list is passed to the parent's detail menu.
						// TransRobbedPieceAbi is recorded so a later Revers returns to the list.
						abi_detail.abilityInfo = m_robbedPieceListCom.GetSelAbilityInfo();
						abi_detail.inVisibleFavorite = true;

						AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransAbilityDetailMenu, abi_detail);
						
						SetRno((int)eStatus.TransRobbedPieceAbi);

						break;
					}
				}
				
				break;
			}
			
			case eEventCallbackID.ReversRobbedPiece: {
				eStatus cur_status = (eStatus)m_rno0;
				
				switch (cur_status) {
					case eStatus.ActionRobbedPiece: {
						HideRobbedPieceListMenu();
						
						break;
					}
				}
				
				break;
			}
			
			default: {
			
				break;
			}
		}
	}
	
	// アビリティリスト初期化完了イベント
	private void OnEndRobbedPieceListSuccess(object obj) {
		eStatus cur_status = (eStatus)m_rno0;
		
		switch (cur_status) {
			// Standby is forwarded only while the menu is still waiting after InitFirst; in any
			// later state the success callback does nothing.
			case eStatus.WaitStandby: {
				if (AppUIHelper.IsActiveDelegate(m_settingInfo.callback.onStandby)) {
					m_settingInfo.callback.onStandby((object)this);
				}
				
				break;
			}
		}
	}
	
	// アビリティリスト初期化エラーイベント
	private void OnEndRobbedPieceListError(object obj) {
		AppMenuReqHttpSeqFlowBase.eErrTypeID	errTypeID = AppRobbedPieceListFlow.Instance().GetErrorType();

		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuPvpHomeComponent", (int)AppMenuPvpHomeComponent.eRequestID.TransErrReset);
		
		// Resetting to Invalid lets InitFirst's status check accept a new setup after the parent
		// resets.
		SetRno((int)eStatus.Invalid);
		SetMenuStatusID(eMenuStatusID.Invalid);
	}
	
	// ボーナスリスト終了イベント
	private void OnEndAchieveWebView() {
		// Called when the achievement web view is finished or cancelled, returning from
		// TransAchieveMenu to Action.
		SetRno((int)eStatus.Action);
	}
	
	// 戦歴閲覧終了イベント
	private void OnEndBattleDataWebView() {
		SetRno((int)eStatus.Action);
	}
	
}
