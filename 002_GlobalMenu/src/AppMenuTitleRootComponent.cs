/*
 * Runs the title screen as a state machine that is polled each frame. Update first drains this
 * menu's queued requests and advances the start-logo animation, then switches on the main state in
 * m_rno0, with m_rno1 as a sub-step. InitFirst must run once with a boxed sSettingInfo before
 * Initialize shows the screen; between them they build the login flow, the data-takeover menu, the
 * button registrations and the banner. Button taps count only in the Action state and lead to
 * login, inquiry, cache clear, data takeover, banner handling or a bulk-download check. After
 * login, the shop check, tutorial progress and any saved battle resume data decide which room
 * RequestMenuEnd reports through onSelEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// タイトルメニューのルート.
/// </summary>
public class AppMenuTitleRootComponent : AppMonoBehaviourBaseMenuExtend
{
	// ===========================================================
	// 定数定義.
	// ===========================================================
	/// <summary>
	/// リクエスト名
	/// </summary>
	public const string REQUEST_NAME = "AppMenuTitleRootComponent";

	/// <summary>
	/// アニメ表示時間
	/// </summary>
	private const float CAUTION_DISP_TIME = 3.0f;

	/// <summary>
	/// オブジェクト識別子.
	/// </summary>
	public enum eButtonID
	{
		/// <summary>
		/// Each value is registered with the button manager together with its button object, but
		/// OnSellButton tells buttons apart by comparing GameObjects, not by these values.
		/// </summary>
		Start = 0,          // スタート.
		Inquiry,            // お問い合わせ.
		CacheClear,         // キャッシュ削除.
		Banner,             // バナー.
		DataTakeover,		// データ引き継ぎ.
		LumpAssets,         // まとめて DL.
	}

	/// <summary>
	/// アニメーション識別子.
	/// </summary>
	private enum eAnimID
	{
		/// <summary>
		/// Used as an index into animNameList, so each member must match the position of its
		/// animation name there.
		/// </summary>
		TapToStart = 0,     // TapToStart.
	}

	/// <summary>
	/// 本処理の流れを定義.
	/// </summary>
	public enum eStatusID
	{
		/// <summary>
		/// Main states stored in m_rno0, which Update, OnSelWinNo and OnBackMenu switch on; a state
		/// with no case in Update does nothing per frame and only moves on when a callback fires.
		/// </summary>
		Invalid = 0,        // 不明.
		Standby,            // 起動通知.
		FirstAction,        // 初回アクション.
		Action,             // アクション.
		ActionDataTakeover,	// アクション データ引き継ぎ.
		ActionInquiry,      // アクション お問い合わせ.
		ActionReqShopOpen,	// アクション ショップ営業確認.
		ActionSelLumpDownLoad,//アクション まとめて DL.
		ActionLumpDownLoad,//アクション まとめて DL中.
		/// <summary>
		/// While in this state, Update calls the login flow's Execution every frame.
		/// </summary>
		WaitLogin,          // ログイン待機.
		/// <summary>
		/// Separate Confirm and ReConfirm states let OnSelWinNo tell which window answered No, so
		/// it can queue the opposite window.
		/// </summary>
		ConfirmBattleResume,// バトル中断情報確認.
		ReConfirmBattleResume,// バトル中断情報確認 The second time.
		ConfirmBattleResultResume,// リザルト中断情報確認.
		ReConfirmBattleResultResume,// リザルト中断情報確認 The second time.
		PvpBattleMaintenance,	// PvP戦メンテ確認.
		WaitBannerReqEnd,   // バナー要求待ち.
		WaitCacheClear,     // キャッシュ削除中.
		WaitBannerEnd,      // バナー要求終了待ち.
		WaitReqShopOpen,	// ショップ営業要求待ち.
		/// <summary>
		/// Set before a discard request is sent, so no button handler or per-frame branch acts
		/// while the server call runs.
		/// </summary>
		WaitBattleGiveupReq,// バトル途中放棄要求待ち.
		EndMenu,            // メニュー終了.
	}

	/// <summary>
	/// アクション中の処理ステップID
	/// </summary>
	private enum eActionStatusID
	{
		/// <summary>
		/// Sub-step stored in m_rno1 while the main state is FirstAction.
		/// </summary>
		TapWait = 0,			// 画面タップ待ち.
	}

	/// <summary>
	/// リクエスト識別子
	/// </summary>
	public enum eRequestID
	{
		/// <summary>
		/// Posted to AppRequestInfo under REQUEST_NAME and handled by UpdateRequest at the start of
		/// a later Update, so a window asked for inside a callback opens on a later pass rather
		/// than inside that callback.
		/// </summary>
		ShowConfirmBattleResumeWin = 0,		// バトル中断情報確認ウィンドウ表示.
		ShowReConfirmBattleResumeWin,		// バトル中断情報再確認ウィンドウ表示.
		ShowConfirmBattleResultResumeWin,	// リザルト中断情報確認ウィンドウ表示.
		ShowReConfirmBattleResultResumeWin,	// リザルト中断情報再確認ウィンドウ表示.
		ShowPvpBattleMaintenanceWin,		// ＰｖＰ戦メンテ確認ウィンドウ表示.
		ShowInquiry,						// お問い合わせ.
		/// <summary>
		/// Queued from the WaitLogin branch of Update when the login flow reports a resend;
		/// UpdateRequest then calls Request on the same flow again.
		/// </summary>
		ResendLogin,						// ログイン再送.
	}

	/// <summary>
	/// 初期化情報構造体
	/// </summary>
	public struct sSettingInfo
	{
		public UnityEngine.Camera							cam;
		/// <summary>
		/// Holds onStandby, onInitialized and onSelEnd, which this class calls after InitFirst,
		/// after Initialize and when leaving the title.
		/// </summary>
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo	callback;
		/// <summary>
		/// When true, FirstAction starts login at once instead of waiting in Action for the Start
		/// button.
		/// </summary>
		public bool											isAutoLogin;

		/// <summary>
		/// Copies another setting into this one; m_settingInfo is a struct field, so calling Set on
		/// it changes the field in place.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			this.cam = info.cam;

			// The callback object is created on the first Set and reused afterwards, so later Set
			// calls and Initialize's callback.Set write into the same instance.
			if(this.callback == null) {
				this.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			this.callback.Set(info.callback);
			this.isAutoLogin = info.isAutoLogin;
		}
	}

	// ============================================================
	// 内部変数.
	// ============================================================
	// 外部アタッチ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_rootPanelObj = null;					// ルートパネル.
	/// <summary>
	/// Inspector references; InitFirst ends in Release if the root panel or the start logo is
	/// missing.
	/// </summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_startBtnObj = null;					// スタートボタンオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_startLogoObj = null;					// スタートロゴオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_versionObj = null;					// バージョンオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_buildObj = null;						// ビルドバージョン.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_userObj = null;						// ユーザー情報オブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_inquiryBtnObj = null;					// お問い合わせボタンオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_cacheClearBtnObj = null;				// キャッシュ削除ボタンオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_dataTakeoverBtnObj = null;			// データ引き継ぎボタンオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_filterPanelObj = null;				// フィルタパネルオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_dataTakeoverWinPanelObj = null;		// データ引き継ぎウィンドウパネルオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_bannerItemObj = null;					// バナーアイテムオブジェ.
	/// <summary>
	/// Initialize hands this component m_bannerItemObj and the Title button group, and its end
	/// callback OnEndNoLoginRequest decides whether the inquiry, cache clear and data takeover
	/// buttons appear.
	/// </summary>
	[UnityEngine.SerializeField]
	private AppMenuTitleBannerComponent						m_bannerCom = null;						// バナーコンポーネント.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_copyRightObj = null;					// コピーライトオブジェ.
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_inquiryPanelObj = null;				// 問い合わせパネルオブジェ.
	/// <summary>
	/// InitFirst shows this button only when IsLumpDownLoad returns true.
	/// </summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject							m_lumpAssetsBtnObj = null;				// まとめて DL ボタンオブジェ.

	// 引き継ぎ情報退避用.
	private sSettingInfo													m_settingInfo;
	/// <summary>
	/// Created once in InitFirst and reused for every login attempt and resend; Release drops it.
	/// </summary>
	private AppMenuTitleLoginFlow												m_loginFlow;
	/// <summary>
	/// Animator read from m_startLogoObj; once set, UpdateTapToStartAnim advances it every frame.
	/// </summary>
	private aeAnimationEngine.ae2DAnimatorComponent							m_startLogoCom;
	/// <summary>
	/// Destination saved by RequestMenuEnd, so the WaitBannerEnd state can call it again with the
	/// same room until the banner request finishes.
	/// </summary>
	private AppApplicationManager.eRoom											m_transRoom;
	/// <summary>
	/// Data-takeover prefab instance, loaded once by InitFirstDataTakeoverMenu and destroyed in
	/// Release.
	/// </summary>
	private UnityEngine.GameObject												m_dataTakeoverMenuObj = null;
	private AppMenuDataTakeoverComponent										m_dataTakeoverMenuCom = null;
	/// <summary>
	/// Inquiry prefab instance, loaded on the first ShowInquiry and kept for later calls.
	/// </summary>
	private UnityEngine.GameObject												m_inquiryMenuObj = null;
	private AppMenuContactUsComponent											m_inquiryMenuCom = null;
	/// <summary>
	/// Handle of the running CheckLumpDownLoad coroutine; it is deleted before a new one starts and
	/// in Release.
	/// </summary>
	private aeCoroutine															m_lumpCoroutine = null;

	/// <summary>
	/// Resume details filled by AppBattleData.IsExistResumeData in LoginSuccessFlow and read by the
	/// resume window handlers; a type of 1 takes the battle path in those handlers, and any other
	/// value takes the result path.
	/// </summary>
	private int																	m_resumeDataType;
	private bool																m_resumePvpPieceBattle;								//!< pvpコマ戦フラグ
	private long																m_resumeUserQuestId;
	private long																m_resumeUserBattleMngId;
	private long																m_resumeOpponentsUserId;

	/// <summary>
	/// Server flows created on the first discard request and reused after that; the error handlers
	/// read their error type.
	/// </summary>
	private AppMenuBattleGiveUpFlow												m_battleGiveupFlow	= null;
	private AppMenuPvpRetireFlow												m_pvpRetireFlow		= null;	//!< PvP撤退フロー.

	// アニメ名リスト.
	private string[] animNameList = new string[]
	{
		"Start",	// eAnimID.TapToStart.
	};

	// ============================================================
	// 関数.
	// ============================================================
	/// <summary>
	/// 起動直後の処理
	/// </summary>
	private void Awake()
	{
		// none.
	}

	/// <summary>
	/// 初期化完了,更新開始直前に呼ばれる
	/// </summary>
	private void Start()
	{
		// none.
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// 全ステータスで通る処理
		UpdateRequest();
		// Request handling and logo animation run in every state before the state switch, so
		// queued windows still open while a state is waiting.
		UpdateTapToStartAnim();

		// States with no case here, such as Action, the confirm windows and the Wait states,
		// change only when a callback runs.
		switch ((eStatusID)this.m_rno0) {
		case eStatusID.FirstAction:	// 初回アクション.
			this.UpdateFirstAction();
			break;

		case eStatusID.WaitBannerEnd:	// バナー要求終了待ち
			this.UpdateWaitBannerEnd();
			break;

		// ログイン認証中.
		case eStatusID.WaitLogin:
			// The resend check comes before Execution, so a resend queued here is issued by
			// UpdateRequest at the start of the next frame.
			if(m_loginFlow.GetResendFlag()) {
				AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ResendLogin);
			}
			m_loginFlow.Execution();
			break;

		case eStatusID.ActionReqShopOpen:	// ショップ営業
			this.UpdateActionReqShopOpen();
			break;

		case eStatusID.ActionSelLumpDownLoad:	// まとめてダウンロード
			this.UpdateSelLumpDownLoad();
			break;
		}
	}

	/// <summary>
	/// 決定アニメ更新処理
	/// </summary>
	private void UpdateTapToStartAnim()
	{
		// Stays null until InitFirst fetches the animator, so the logo does not animate before
		// then.
		if(this.m_startLogoCom == null) {
			return;
		}

		this.m_startLogoCom.Execution();
	}

	/// <summary>
	/// 初回アクション更新
	/// </summary>
	private void UpdateFirstAction()
	{
		// TapWait is the only sub-step, and both branches leave FirstAction, so this runs once per
		// entry: it requests banners, then either logs in or waits for input in Action.
		eActionStatusID step = (eActionStatusID)m_rno1;

		switch (step) {
		case eActionStatusID.TapWait:
			if(this.m_bannerCom != null) {
				this.m_bannerCom.Request();
			}

			//自動ログイン中の場合はそのままログイン処理
			if(this.m_settingInfo.isAutoLogin) {
				StartLogin();
			}
			else {
				this.SetRno((int)eStatusID.Action);
			}
			break;
		}
	}

	/// <summary>
	/// バナー要求終了待ち更新
	/// </summary>
	private void UpdateWaitBannerEnd()
	{
		// Calls RequestMenuEnd each frame with the saved room; the call returns early while the
		// banner request is still running and completes the exit once it is done.
		this.RequestMenuEnd(this.m_transRoom);
	}

	/// <summary>
	/// アクション ショップ営業更新.
	/// </summary>
	private void UpdateActionReqShopOpen()
	{
		// The state changes before the shop flow opens, so this branch of Update runs only once;
		// if Open returns false, the success handler is called directly with null.
		this.SetRno((int)eStatusID.WaitReqShopOpen);

		if(!AppShopInBusinessFlow.Instance().Open(new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnEndReqShopOpenSuccess),
												  new AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd(this.OnEndReqShopOpenError))) {
			this.OnEndReqShopOpenSuccess(null);
		}
	}

	/// <summary>
	/// アクション まとめて DL 選択.
	/// </summary>
	private void UpdateSelLumpDownLoad()
	{
		// Acts only while m_rno1 is 0; setting it to 1 before starting the coroutine stops later
		// frames from starting a second check, and any earlier coroutine is deleted first.
		switch(this.m_rno1) {
		case 0:
			if(this.m_lumpCoroutine != null) {
				this.m_lumpCoroutine.Delete();
				this.m_lumpCoroutine = null;
			}
			this.m_rno1 = 1;
			this.m_lumpCoroutine = aeCoroutine.Execution(this.CheckLumpDownLoad());
			break;
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public void Release()
	{
		// 終了フラグ.
		m_isInitialized = false;

		// 内部処理状態初期化.
		this.SetRno((int)eStatusID.Invalid);
		// メニューステータスIDを初期状態.
		this.SetMenuStatusID(eMenuStatusID.Invalid);

		// Each member is null-checked because InitFirst calls Release on failure at any step, when
		// only some members exist.
		if(this.m_loginFlow != null) {
			this.m_loginFlow.Release();
			this.m_loginFlow = null;
		}

		if(this.m_bannerCom != null) {
			this.m_bannerCom.Release();
		}

		// The component only loses its reference here; destroying its GameObject below removes the
		// component along with it.
		if(this.m_dataTakeoverMenuCom != null) {
			this.m_dataTakeoverMenuCom = null;
		}
		if(this.m_dataTakeoverMenuObj != null) {
			GameObject.Destroy(this.m_dataTakeoverMenuObj);
			this.m_dataTakeoverMenuObj = null;
		}

		if(this.m_lumpCoroutine != null) {
			this.m_lumpCoroutine.Delete();
			this.m_lumpCoroutine = null;
		}

		if(m_battleGiveupFlow != null) {
			m_battleGiveupFlow		= null;
		}

		if(m_pvpRetireFlow != null) {
			m_pvpRetireFlow			= null;
		}

		AppShopInBusinessFlow.Instance().Close();

		// ボタンイベントグループの削除.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.Title);
	}

	// ============================================================
	// リクエスト関連.
	// ============================================================
	/// <summary>
	/// リクエスト更新
	/// </summary>
	private void UpdateRequest()
	{
		// バトル中断情報確認ウィンドウ表示.
		AppRequestInfoFactory.stRequestInfo request;
		// Each pass takes one queued request for REQUEST_NAME into request and acts on it, until
		// GetLimit returns false. ShowInquiry is passed as the filter; this switch has no case for
		// it, and OnEndDataTakeoverHttpCommonErr looks that request up with Peek instead.
		request = new AppRequestInfoFactory.stRequestInfo();

		uint[] filter = new uint[]{
			(uint)eRequestID.ShowInquiry
		};
		while(AppRequestInfo.Instance().GetLimit(REQUEST_NAME, ref request, filter)) {
			eRequestID id = (eRequestID)request.detail.req_id;
			switch(id) {
			case eRequestID.ShowConfirmBattleResumeWin:
				this.ShowBattleResumeConfirmWin();
				break;

			case eRequestID.ShowReConfirmBattleResumeWin:
				this.ShowBattleResumeReConfirmWin();
				break;

			case eRequestID.ShowConfirmBattleResultResumeWin:
				this.ShowBattleResultResumeConfirmWin();
				break;

			case eRequestID.ShowReConfirmBattleResultResumeWin:
				this.ShowBattleResultResumeReConfirmWin();
				break;

			case eRequestID.ShowPvpBattleMaintenanceWin:
				this.ShowPvpBattleMaintenanceWin();
				break;

			case eRequestID.ResendLogin:
				// Uses the same callbacks as StartLogin but leaves the loading display and the
				// state alone, since they are already set for WaitLogin.
				this.m_loginFlow.Request(new OnSelectEnd(this.OnLoginSuccess), new OnSelectEnd(this.OnLoginErr), false);
				break;
			}
		}
	}

	// ============================================================
	// 入室・退室関連.
	// ============================================================
	/// <summary>
	/// 初回初期化
	/// </summary>
	/// <param name="data">object data.</param>
	public override void InitFirst(object data)
	{
		// Returns at once unless the menu status is Invalid; Initialize sets it to Active, and
		// Release sets it back to Invalid.
		if(this.GetMenuStatusID() != eMenuStatusID.Invalid) {
			return;
		}

		if(this.m_rootPanelObj == null) {
			goto ErrorEnd;
		}

		if(this.m_startLogoObj == null) {
			goto ErrorEnd;
		}

		// data must be a boxed sSettingInfo; the cast below throws if it holds another type.
		if(data == null) {
			goto ErrorEnd;
		}

		// 絶対に出ないUI要素OFF.
		this.m_inquiryBtnObj.SetActive(false);
		this.m_cacheClearBtnObj.SetActive(false);
		this.m_dataTakeoverBtnObj.SetActive(false);

		// Stored early so the onStandby call at the end, and Initialize later, find the callback
		// object.
		this.m_settingInfo.Set((sSettingInfo)data);

		// The root panel stays hidden until Initialize turns it on.
		this.m_rootPanelObj.SetActive(false);

		this.InitButtonEvent();

		// ログインフローの初期化.
		if(!this.InitFirstLoginFlow()) {
			goto ErrorEnd;
		}

		// Fetched only once; if the logo has no ae2DAnimatorComponent, the whole setup fails.
		if(this.m_startLogoCom == null) {
			this.m_startLogoCom = this.m_startLogoObj.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
			if(this.m_startLogoCom == null) {
				goto ErrorEnd;
			}
		}

		// データ引き継ぎ画面: 共通初期化処理群.
		if(!this.InitFirstDataTakeoverMenu()) {
			goto ErrorEnd;
		}

		// バナーオブジェの初期状態.
		if(this.m_bannerItemObj != null) {
			this.m_bannerItemObj.SetActive(false);
		}

		// まとめてDL外部入力フラグ.
		this.m_lumpAssetsBtnObj.SetActive(AppModuleConstHelper.IsLumpDownLoad());

		// 内部状態遷移を「初期化」に遷移.
		this.SetRno((int)eStatusID.Standby);

		// 初期化完了通知.
		if(this.m_settingInfo.callback.onStandby != null) {
			// onStandby is called only after every step has succeeded; any failure jumps to
			// ErrorEnd and calls Release without notifying anyone.
			this.m_settingInfo.callback.onStandby(this);
		}

		return;

ErrorEnd:
		this.Release();
	}

	/// <summary>
	/// タイトルUI ログインフロー: 共通初期化処理群.
	/// </summary>
	/// <returns>The first login flow.</returns>
	private bool InitFirstLoginFlow()
	{
		if(this.m_loginFlow == null) {
			this.m_loginFlow = new AppMenuTitleLoginFlow();
		}
		return true;
	}

	/// <summary>
	/// データ引き継ぎ画面: 共通初期化処理群.
	/// </summary>
	/// <returns>The first data takeover menu.</returns>
	private bool InitFirstDataTakeoverMenu()
	{
		// An already built menu is reused, so repeated InitFirst calls load the prefab only once.
		if(this.m_dataTakeoverMenuObj != null) {
			return true;
		}

		// インスタンス生成.
		this.m_dataTakeoverMenuObj = aeResource.Load<GameObject>("Prefabs/Menu/Etc/ChangeModel/DataTakeoverMenu");
		if(this.m_dataTakeoverMenuObj == null) {
			goto FAILED;
		}

		// コンポーネント取得.
		this.m_dataTakeoverMenuCom = this.m_dataTakeoverMenuObj.GetComponent<AppMenuDataTakeoverComponent>();
		if(this.m_dataTakeoverMenuCom == null) {
			goto FAILED;
		}

		// 配置.
		this.m_dataTakeoverMenuObj.transform.parent = this.m_dataTakeoverWinPanelObj.transform;
		// Parented under the takeover window panel with position zero and scale one, so it sits at
		// the panel's origin.
		this.m_dataTakeoverMenuObj.transform.localPosition = Vector3.zero;
		this.m_dataTakeoverMenuObj.transform.localScale = Vector3.one;

		// 表示.
		this.m_filterPanelObj.SetActive(false);
		// Both panels are hidden while the menu object itself stays active, so
		// ShowDataTakeoverMenu only has to turn the two panels on.
		this.m_dataTakeoverWinPanelObj.SetActive(false);
		this.m_dataTakeoverMenuObj.SetActive(true);

		return true;

FAILED:
		return false;
	}

	/// <summary>
	/// 入室
	/// </summary>
	/// <param name="data">object data.</param>
	/// <param name="callback">AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback.</param>
	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		// Expects InitFirst to have succeeded, since it relies on m_settingInfo.callback and
		// m_startLogoCom, which are created there.
		if(this.m_rootPanelObj == null) {
			goto ERROR_INIT;
		}

		// A callback passed here overwrites the contents of the one stored by InitFirst.
		if(callback != null) {
			m_settingInfo.callback.Set(callback);
		}

		// バージョンディスプレイ.
		if(!this.InitVersionDisp()) {
			// A step that returns false stops here without a callback, leaving the state and menu
			// status as they were.
			goto ERROR_INIT;
		}

		// ユーザー情報.
		if(!this.InitUserInfoDisp()) {
			goto ERROR_INIT;
		}

		// コピーライト.
		if(!this.InitCopyrightDisp()) {
			goto ERROR_INIT;
		}

		// バナー情報.
		if(!this.InitBannerInfo()) {
			goto ERROR_INIT;
		}

		// バックキー登録.
		AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Menu, new AppBackKey.OnBackKey(this.OnSelBackKey));

		// 初期化終了通知.
		if(this.m_settingInfo.callback.onInitialized != null) {
			// onInitialized runs before the root panel is shown and before the state changes to
			// FirstAction.
			this.m_settingInfo.callback.onInitialized(this);
		}

		// ルートパネルの表示.
		this.m_rootPanelObj.SetActive(true);
		// ロゴは表示しておく.
		this.m_startLogoObj.SetActive(true);
		// Replays the animation named at eAnimID.TapToStart in animNameList.
		this.m_startLogoCom.RePlay(this.animNameList[(int)eAnimID.TapToStart]);

		// 準備完了状態に遷移.
		this.SetRno((int)eStatusID.FirstAction);
		// The Active status makes any later InitFirst call return early.
		this.SetMenuStatusID(eMenuStatusID.Active);
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
		return;

		// エラー時の処理.
		ERROR_INIT:
		;
	}

	// ============================================================
	// ボタンイベント設定も含め関連.
	// ============================================================
	/// <summary>
	/// ボタンイベント初期化.
	/// </summary>
	private void InitButtonEvent()
	{
		// The Title group and each button are added only if not already present, so running this
		// again after an earlier InitFirst adds nothing twice; every button in the group routes to
		// OnSellButton.
		if(!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.Title)) {
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.Title, new AppButtonEvent.OnSelect(this.OnSellButton), null, 0.6f);
		}

		if(this.m_startBtnObj != null && !AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.Title, this.m_startBtnObj)) {
			// Each button is registered with its eButtonID value; null objects are skipped.
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.Title, (int)eButtonID.Start, this.m_startBtnObj);
		}

		if(this.m_inquiryBtnObj != null && !AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.Title, this.m_inquiryBtnObj)) {
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.Title, (int)eButtonID.Inquiry, this.m_inquiryBtnObj);
		}

		if(this.m_cacheClearBtnObj != null && !AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.Title, this.m_cacheClearBtnObj)) {
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.Title, (int)eButtonID.CacheClear, this.m_cacheClearBtnObj);
		}

		if(this.m_dataTakeoverBtnObj != null && !AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.Title, this.m_dataTakeoverBtnObj)) {
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.Title, (int)eButtonID.DataTakeover, this.m_dataTakeoverBtnObj);
		}

		if(this.m_lumpAssetsBtnObj != null && !AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.Title, this.m_lumpAssetsBtnObj)) {
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.Title, (int)eButtonID.LumpAssets, this.m_lumpAssetsBtnObj);
		}
	}

	// ============================================================
	// 初期化関連.
	// ============================================================
	/// <summary>
	/// 入室時:バージョンディスプレイ情報初期化
	/// </summary>
	private bool InitVersionDisp()
	{
		// A missing object or aeNGUILabelExtend label returns false, which stops Initialize.
		if(this.m_versionObj == null) {
			goto ErrorEnd;
		}

		aeNGUILabelExtend label = this.m_versionObj.GetComponent<aeNGUILabelExtend>();
		if(label == null) {
			goto ErrorEnd;
		}

		// バージョン名.
		label.text = "Version：" + ApplicationVersion.GetVersionString();

		return true; // NORMAL END.

		ErrorEnd:
		return false; // ERROR.
	}

	/// <summary>
	/// 入室時:ビルドディスプレイ情報初期化
	/// </summary>
	private bool InitBuildDisp()
	{
		return true; // NORMAL END.
	}

	/// <summary>
	/// 入室時:ユーザ情報
	/// </summary>
	private bool InitUserInfoDisp()
	{
		if(this.m_userObj == null) {
			goto ErrorEnd;
		}

		// ユーザーID無い時はでない.
		string playerId = AppNetDataContainer.GetInstance().GetPlayerId();
		// IDs shorter than 9 characters hide the label. A 9-character ID such as 123456789 is
		// shown as "ID: 123-456-789"; any characters after the ninth are left out.
		if(!string.IsNullOrEmpty(playerId) && playerId.Length >= 9) {
			aeNGUILabelExtend label = this.m_userObj.GetComponent<aeNGUILabelExtend>();
			if(label == null) {
				goto ErrorEnd;
			}
			label.text = "ID: " + playerId.Substring(0, 3) + "-" + playerId.Substring(3, 3) + "-" + playerId.Substring(6, 3); // プレイヤーID表示用にフォーマット.
		} else {
			this.m_userObj.SetActive(false);
		}

		return true; // NORMAL END.

		ErrorEnd:
		return true; // ERROR.
	}

	/// <summary>
	/// コピーライトディスプレイ情報初期化.
	/// </summary>
	private bool InitCopyrightDisp()
	{
		if(this.m_copyRightObj == null) {
			goto ErrorEnd;
		}

		aeNGUILabelExtend label = this.m_copyRightObj.GetComponent<aeNGUILabelExtend>();
		if(label == null) {
			goto ErrorEnd;
		}

		// テキストセット.
		label.text = AppLocalize.GetInstance().GetMsg(1340);

		// Activated only after the text is set.
		this.m_copyRightObj.SetActive(true);

		return true; // NORMAL END.

		ErrorEnd:
		return false;
	}

	/// <summary>
	/// バナー情報初期化.
	/// </summary>
	private bool InitBannerInfo()
	{
		if(this.m_bannerCom == null) {
			goto ErrorEnd;
		}

		if(this.m_bannerItemObj != null) {
			// Banner buttons join the Title group under the Banner id, so their taps reach
			// OnSellButton, which hands them back to the component through IsBannerButton and
			// OnSelButton.
			AppMenuTitleBannerComponent.sSettingInfo bannerSetting = new AppMenuTitleBannerComponent.sSettingInfo();
			bannerSetting.bannerObj = this.m_bannerItemObj;
			bannerSetting.btnGpPri = (int)AppBtnEventGpPri.ePri.Title;
			bannerSetting.btnPri = (int)eButtonID.Banner;
			bannerSetting.end_prg = OnEndNoLoginRequest;

			if(!this.m_bannerCom.Initialize(bannerSetting)) {
				goto ErrorEnd;
			}
		}

		return true; // NORMAL END.

		ErrorEnd:
		return true;
	}

	// ============================================================
	// メニュー終了処理.
	// ============================================================
	/// <summary>
	/// メニュー終了通知
	/// </summary>
	/// <param name="transRoom">遷移先ルーム.</param>
	private void RequestMenuEnd(AppApplicationManager.eRoom transRoom)
	{
		// Saved before the check so UpdateWaitBannerEnd can retry with the same destination.
		this.m_transRoom = transRoom;

		// バナー要求中なら終了待ち状態へ.
		if(AppMenuTitleNoLoginFlow.Instance().IsNowRequest()) {
			// The filter is shown and the state changed only on the first call; later calls from
			// WaitBannerEnd just return.
			if(m_rno0 != (byte)eStatusID.WaitBannerEnd) {
				GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
				this.SetRno((int)eStatusID.WaitBannerEnd);
			}
			return;
		}

		// Once no banner request is pending, the filter is hidden, the banner released and the
		// back key unhooked, and only then does onSelEnd report the room.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		// 終了準備
		if(this.m_bannerCom != null) {
			this.m_bannerCom.Release();
		}

		// バックキー登録解除.
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);

		// 終了通知.
		if(this.m_settingInfo.callback.onSelEnd != null) {
			this.m_settingInfo.callback.onSelEnd(transRoom);
		}
	}

	/// <summary>
	/// 起動状態へ戻す
	/// </summary>
	private void SetStartActiveMode()
	{
		// Used after a failed login or a failed discard request: shows the logo and root panel
		// again and returns to Action so buttons work.
		this.m_startLogoObj.SetActive(true);
		this.m_rootPanelObj.SetActive(true);
		this.SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// バトル中断情報確認ウィンドウ表示.
	/// </summary>
	private void ShowBattleResumeConfirmWin()
	{
		// The state is set before the window opens so OnSelWinNo can tell which window its No came
		// from; the four windows below follow the same pattern.
		this.SetRno((int)eStatusID.ConfirmBattleResume);
		AppMessageBox.ShowConfirm(string.Empty,
								  AppLocalize.GetInstance().GetMsg(1800),
								  new AppMessageBox.stButton(this.OnSelBattleResumeCheckYes, AppMessageBox.stButton.eType.Yes, false),
								  new AppMessageBox.stButton(this.OnSelWinNo, AppMessageBox.stButton.eType.No, false),
								  new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/// <summary>
	/// バトル中断情報再確認ウィンドウ表示.
	/// </summary>
	private void ShowBattleResumeReConfirmWin()
	{
		this.SetRno((int)eStatusID.ReConfirmBattleResume);
		AppMessageBox.ShowConfirm(string.Empty,
								  AppLocalize.GetInstance().GetMsg(1801),
								  new AppMessageBox.stButton(this.OnSelBattleResumeReCheckYes, AppMessageBox.stButton.eType.Yes, false),
								  new AppMessageBox.stButton(this.OnSelWinNo, AppMessageBox.stButton.eType.No, false),
								  new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/// <summary>
	/// リザルト中断情報確認ウィンドウ表示.
	/// </summary>
	private void ShowBattleResultResumeConfirmWin()
	{
		// The result windows share the battle windows' Yes handlers, which branch on
		// m_resumeDataType instead.
		this.SetRno((int)eStatusID.ConfirmBattleResultResume);
		AppMessageBox.ShowConfirm(string.Empty,
								  AppLocalize.GetInstance().GetMsg(1806),
								  new AppMessageBox.stButton(this.OnSelBattleResumeCheckYes, AppMessageBox.stButton.eType.Yes, false),
								  new AppMessageBox.stButton(this.OnSelWinNo, AppMessageBox.stButton.eType.No, false),
								  new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/// <summary>
	/// リザルト中断情報再確認ウィンドウ表示.
	/// </summary>
	private void ShowBattleResultResumeReConfirmWin()
	{
		this.SetRno((int)eStatusID.ReConfirmBattleResultResume);
		AppMessageBox.ShowConfirm(string.Empty,
								  AppLocalize.GetInstance().GetMsg(1807),
								  new AppMessageBox.stButton(this.OnSelBattleResumeReCheckYes, AppMessageBox.stButton.eType.Yes, false),
								  new AppMessageBox.stButton(this.OnSelWinNo, AppMessageBox.stButton.eType.No, false),
								  new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/// <summary>
	/// ＰｖＰ戦メンテ中確認ウィンドウ表示.
	/// </summary>
	private void ShowPvpBattleMaintenanceWin()
	{
		this.SetRno((int)eStatusID.PvpBattleMaintenance);
		AppMessageBox.ShowConfirm(string.Empty,
			AppLocalize.GetInstance().GetMsg(1817),
			new AppMessageBox.stButton(this.OnSelPvpBattleMaintenanceYes, AppMessageBox.stButton.eType.Yes, false),
			new AppMessageBox.stButton(this.OnSelWinNo, AppMessageBox.stButton.eType.No, false),
			new AppMessageBox.stBoxState("ScaleStart", true));
	}
	// ============================================================
	// ボタンイベント: ログイン時常設リストで登録されているもの.
	// ============================================================
	/// <summary>
	/// ユーザー反応(ボタン)
	/// </summary>
	/// <param name="button">UnityEngine.GameObject button.</param>
	private void OnSellButton(GameObject button)
	{
		// Taps in any other state are dropped, so tapping during login, an open window or a
		// download does nothing.
		eStatusID mode = (eStatusID)m_rno0;
		if(mode != eStatusID.Action) {
			return;
		}

		// TAPをスタートでスタート(デフォルト)
		if(this.m_startBtnObj != null) {
			// スタートの場合.
			if(this.m_startBtnObj.Equals(button)) {
				// Start is checked first, and the other buttons are compared only when
				// m_startBtnObj is set.
				StartLogin();	// ログイン開始.
			}
			// お問い合わせの場合.
			else if(this.m_inquiryBtnObj.Equals(button)) {
				this.OnSelInquiry();
			}
			// キャッシュ削除の場合.
			else if(this.m_cacheClearBtnObj.Equals(button)) {
				AppMessageBox.ShowConfirm(string.Empty,
					AppLocalize.GetInstance().GetMsg(1405),
					new AppMessageBox.stButton(this.OnEndWinCacheClearYes, AppMessageBox.stButton.eType.Yes, false),
					new AppMessageBox.stButton(this.OnEndWinCacheClearNo, AppMessageBox.stButton.eType.No, false),
					new AppMessageBox.stBoxState("ScaleStart", true));

				// The state leaves Action while the confirm window is open, so further taps are
				// ignored until Yes finishes the clear or No returns to Action.
				this.SetRno((int)eStatusID.WaitCacheClear);
			}
			// データ引き継ぎ.
			else if(this.m_dataTakeoverBtnObj.Equals(button)) {
				this.ShowDataTakeoverMenu();
			}
			// なんらかのバナーの場合.
			else if(this.m_bannerCom.IsBannerButton(button)) {
				this.m_bannerCom.OnSelButton(button);
			}
			// まとめてDL.
			else if(this.m_lumpAssetsBtnObj.Equals(button)) {
				this.OnSelLumpDownLoad();
			}
		}
	}

	/// <summary>
	/// ログイン開始
	/// </summary>
	private void StartLogin()
	{
		// ログイン開始.
		this.m_loginFlow.Request(new OnSelectEnd(this.OnLoginSuccess), new OnSelectEnd(this.OnLoginErr), false);
		// アニメーションステータスによってはここで指定します.
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(
			GlobalMenu.eFilterType.Alpha,
			AppGlobalMenuLoadingComponent.eAnimID.Loading
		);
		// 起動ロゴは消す(あとは完全自動で消えるので)
		this.m_startLogoObj.SetActive(false);

		// WaitLogin makes Update call m_loginFlow.Execution every frame until OnLoginSuccess or
		// OnLoginErr runs.
		this.SetRno((int)eStatusID.WaitLogin);
	}

	/// <summary>
	/// データ引き継ぎメニュー表示.
	/// </summary>
	private void ShowDataTakeoverMenu()
	{
		// Turns on the two panels that InitFirstDataTakeoverMenu hid, and reinitializes the menu
		// each time it opens, with help shown, phone hidden, and its completion and common-error
		// callbacks routed to this class.
		this.m_filterPanelObj.SetActive(true);
		this.m_dataTakeoverWinPanelObj.SetActive(true);
		AppMenuDataTakeoverComponent.sSettingInfo sSettingInfo = new AppMenuDataTakeoverComponent.sSettingInfo();
		sSettingInfo.isShowHelp = true;
		sSettingInfo.isShowPhone = false;
		sSettingInfo.onHttpComp = new OnSelectEnd(this.OnEndDataTakeoverComp);
		sSettingInfo.onHttpCommonErrEnd = new OnSelectEnd(this.OnEndDataTakeoverHttpCommonErr);
		this.m_dataTakeoverMenuCom.Initialize(sSettingInfo);

		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
		
		// 起動ロゴは消す(あとは完全自動で消えるので)
		this.m_startLogoObj.SetActive(false);

		// ActionDataTakeover lets OnBackMenu close this menu when back is pressed.
		this.SetRno((int)eStatusID.ActionDataTakeover);
	}

	/// <summary>
	/// データ引き継ぎメニュー非表示.
	/// </summary>
	private void HideDataTakeoverMenu()
	{
		// Does nothing if the menu was never built; otherwise undoes ShowDataTakeoverMenu and
		// returns to Action.
		if(this.m_dataTakeoverMenuObj != null) {
			this.m_filterPanelObj.SetActive(false);
			this.m_dataTakeoverWinPanelObj.SetActive(false);

			GlobalMenu.AppGlobalMenu.Instance().HideHelp();
			GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
		
			// 起動ロゴをよみがえらせてあげます
			this.m_startLogoObj.SetActive(true);

			// 終了。戻れーーー！
			this.SetRno((int)eStatusID.Action);
		}
	}

	/// <summary>
	/// ログイン成功時の処理
	/// </summary>
	private void LoginSuccessFlow()
	{
		//背景要求キャンセルの前にログイン要求をキャンセル
		AppBGComponent.DeleteRequestAssetsBg();

		// Old asset background requests are deleted first, then issued again.
		AppBGComponent.RequestAssetBg();	// メニューのリクエストを出しなおす.

		// 更新されたメッセージ用ダウンロード
		AppMessageBox.CreateInstance();
		AppMessageBox.ReqPurposeTipsNewData();
		AppMessageBox.Hide();

		// 認証取ったからPush通知ON
		AppRequestLogin.OnLoginForGrowthPush();

		// 旧チュートリアル済みなら、リニューアル版チュートリアルも済みにする.
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st") || 
			(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st.beforeIg") && 
				AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st.Ig") && 
				AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.st.afterIg"))) {
			// A player who finished the old tutorial, either as a whole or in all three parts,
			// gets the renewal tutorial marked done here, so the check below treats them as
			// finished.
			if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st")) {
				AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st");
			}
		}
		// Order of checks: a finished renewal tutorial leads to the resume-data check; a missing
		// beforeIg or Ig part queues a Tutorial setting for the menu scene; with both done but
		// afterIg not done, obsolete master data queues EndTutorial; otherwise the Ig flag is set
		// and the menu opens directly.
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") || 
			(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.beforeIg") && 
				AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.Ig") && 
				AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))) {
			// チュートリアル済み.
			GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();		// プレイヤー情報の最新化.

			bool bSkipConfirm = false;
			// IsExistResumeData fills the resume fields by ref and sets bSkipConfirm; with no
			// saved data, the title ends straight into the menu.
			switch (AppBattleData.IsExistResumeData(ref m_resumeDataType, ref bSkipConfirm, ref m_resumePvpPieceBattle, ref m_resumeUserQuestId, ref m_resumeUserBattleMngId, ref m_resumeOpponentsUserId)) {
			case AppBattleData.eResumeData.None:
				this.RequestMenuEnd(AppApplicationManager.eRoom.Menu);
				break;

			case AppBattleData.eResumeData.Battle:
			case AppBattleData.eResumeData.Result:
				// With bSkipConfirm, the windows are skipped and the saved data is discarded
				// through the server at once; otherwise the result confirm window is queued for
				// both Battle and Result data. The switch has no default, so any other result
				// leaves the state unchanged.
				if (bSkipConfirm) {
					this.OnSelBattleResumeReCheckYes();
				}
				else {
					AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowConfirmBattleResultResumeWin);
				}
				break;
			}
		} else if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.beforeIg") || 
			!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.Ig")) {
			AppMenuScene.sSettingInfo settingInfo;
			settingInfo = new AppMenuScene.sSettingInfo();
			settingInfo.connectorType = AppMenuScene.eConnectorType.Tutorial; // 遷移先ルームの指定はチュートリアル.
			// The setting is queued under AppMenuScene's type name before the title reports the
			// Menu room.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuScene).Name, 0, settingInfo);
			this.RequestMenuEnd(AppApplicationManager.eRoom.Menu);
		} else if(AppHttpSequencer.GetInstance().CheckObsolateMasterData()) {
			AppMenuScene.sSettingInfo settingInfo;
			settingInfo = new AppMenuScene.sSettingInfo();
			settingInfo.connectorType = AppMenuScene.eConnectorType.EndTutorial; // チュートリアル終了.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuScene).Name, 0, settingInfo);
			this.RequestMenuEnd(AppApplicationManager.eRoom.Menu);
		} else {
			// シーン遷移不要なのでチュートリアル終了フラグを立てる
			AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.Ig");  // チュートリアル終了.
			this.RequestMenuEnd(AppApplicationManager.eRoom.Menu);
		}
	}

	/// <summary>
	/// ログイン成功
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnLoginSuccess(object obj)
	{
		// ショップ初期化.
		AppShopInBusinessFlow.Instance().Initialize();

		// ショップ営業フロー起動中なら閉じる.
		if(AppShopInBusinessFlow.Instance().IsOpen()) {
			// A shop flow that is still open is closed before ActionReqShopOpen opens it again on
			// the next Update.
			AppShopInBusinessFlow.Instance().Close();
		}

		// ショップ営業確認へ.
		this.SetRno((int)eStatusID.ActionReqShopOpen);
	}

	/// <summary>
	/// ログイン失敗
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnLoginErr(object obj)
	{
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(
			AppGlobalMenuLoadingComponent.eAnimID.Loading
		);

		// The loading display is removed first, then the flow's error type picks the outcome: a
		// title-room change goes to Caution, maintenance to Maintenance, and disk full queues a
		// DiskFull setting for AppMenuScene and goes to Menu; every other type returns to the
		// start screen.
		switch(this.m_loginFlow.GetErrorType()) {
		// 画面遷移要求(新バージョンのご案内).
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			this.RequestMenuEnd(AppApplicationManager.eRoom.Caution);
			break;

		// エラー.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
		default:
			this.SetStartActiveMode();
			break;

		// メンテ.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
			this.RequestMenuEnd(AppApplicationManager.eRoom.Maintenance);
			break;

		// ストレージ空き不足.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
			AppMenuScene.sSettingInfo settingInfo;
			settingInfo = new AppMenuScene.sSettingInfo();
			settingInfo.connectorType = AppMenuScene.eConnectorType.DiskFull; // 遷移先ルームの指定はストレージ空き不足.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuScene).Name, 0, settingInfo);
			this.RequestMenuEnd(AppApplicationManager.eRoom.Menu);
			break;
		}

	}

	/// <summary>
	/// ショップ営業要求結果成功.
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnEndReqShopOpenSuccess(object obj)
	{
		// ショップ営業フロー終了.
		AppShopInBusinessFlow.Instance().Close();
		// ログイン成功処理によるメニューへの遷移.
		LoginSuccessFlow();
	}

	/// <summary>
	/// ショップ営業要求結果エラー.
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnEndReqShopOpenError(object obj)
	{
		// A shop error continues exactly like success, into LoginSuccessFlow.
		this.OnEndReqShopOpenSuccess(obj);
	}

	/// <summary>
	/// バトル中断情報確認ウィンドウ[はい].
	/// </summary>
	private void OnSelBattleResumeCheckYes()
	{
		// バトルの中断データあり
		if (m_resumeDataType == 1) {
			// バトルへ
			if (( m_resumePvpPieceBattle && AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable() )
			||	( !m_resumePvpPieceBattle && AppApplicationManager.GetServiceAvailable().IsPvpEnable() )) 
			{
				// Battle resume goes ahead only when the service for the saved mode is available,
				// using IsPvpPieceEnable for piece PvP and IsPvpEnable otherwise; if not, the
				// maintenance window is queued instead.
				RequestMenuEnd(AppApplicationManager.eRoom.Battle);
			} else {
				// ＰｖＰ戦メンテ
				AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowPvpBattleMaintenanceWin);
			}
		} else {	// リザルトの中断データあり.
			// バトルへ.
			this.RequestMenuEnd(AppApplicationManager.eRoom.Battle);
		}

	}

	/// <summary>
	/// バトル中断情報再確認ウィンドウ[はい].
	/// </summary>
	private void OnSelBattleResumeReCheckYes()
	{
		// The state changes before the request, so buttons and windows stay idle during the server
		// call. Type 1 retires through the PvP flow using the opponent id; other types give up
		// through the battle flow using the quest and battle ids. Both success paths lead to
		// OnEndReqBattleGiveupSuccess.
		this.SetRno((int)eStatusID.WaitBattleGiveupReq);
		if ( m_resumeDataType == 1 )
		{
			if( m_pvpRetireFlow == null ) {
				m_pvpRetireFlow = new AppMenuPvpRetireFlow();
			}

			// 中断データを破棄.
			m_pvpRetireFlow.Request(
				m_resumeOpponentsUserId,
				AppHttpSequencer.eSequenceType.AtFirst,
				new OnSelectEnd(this.OnEndReqBattleGiveupSuccess),
				new OnSelectEnd(this.OnEndReqPvpRetireError),
				false
			);
		}
		else {
			if( m_battleGiveupFlow == null ) {
				m_battleGiveupFlow = new AppMenuBattleGiveUpFlow();
			}

			// 中断データを破棄.
			m_battleGiveupFlow.Request(
				m_resumeUserQuestId,
				m_resumeUserBattleMngId,
				AppHttpSequencer.eSequenceType.AtFirst,
				new OnSelectEnd(this.OnEndReqBattleGiveupSuccess),
				new OnSelectEnd(this.OnEndReqBattleGiveupError),
				false
			);
		}

	}

	/// <summary>
	/// ＰｖＰ戦メンテ確認ウィンドウ[はい].
	/// </summary>
	private void OnSelPvpBattleMaintenanceYes()
	{
		// バトル中断情報再確認ウィンドウ表示.
		AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowReConfirmBattleResumeWin);
	}
	/// <summary>
	/// ウィンドウ[いいえ].
	/// </summary>
	private void OnSelWinNo()
	{
		// No never leaves the resume flow: each confirm window queues its re-confirm, each
		// re-confirm queues the confirm again, and No on maintenance goes back to the battle
		// confirm. Only a Yes answer moves on, to the battle room, the maintenance window or the
		// discard request.
		switch ((eStatusID)m_rno0) {
		// バトル中断情報確認ウィンドウ表示.
		case eStatusID.ConfirmBattleResume:
			// 確認終了で、時間を置いて表示.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowReConfirmBattleResumeWin);
			break;
		case eStatusID.ReConfirmBattleResume:
			// 確認終了で、時間を置いて表示.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowConfirmBattleResumeWin);
			break;
		case eStatusID.ConfirmBattleResultResume:
			// 確認終了で、時間を置いて表示.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowReConfirmBattleResultResumeWin);
			break;
		case eStatusID.ReConfirmBattleResultResume:
			// 確認終了で、時間を置いて表示.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowConfirmBattleResultResumeWin);
			break;
		case eStatusID.PvpBattleMaintenance:
			// 確認終了で、時間を置いて表示.
			AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.ShowConfirmBattleResumeWin);
			break;
		}
	}
	/// <summary>
	/// キャッシュ削除ウィンドウ[はい].
	/// </summary>
	private void OnEndWinCacheClearYes()
	{
		// The logo is hidden and an information filter is shown while AppMenuCacheClear runs;
		// OnEndCacheClear undoes both.
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Infomation, "Please Wait");
		this.m_startLogoObj.SetActive(false);
		AppMenuCacheClear.Instance().Start(new AppMenuCacheClear.OnEndClear(this.OnEndCacheClear));
	}

	/// <summary>
	/// キャッシュ削除ウィンドウ[いいえ].
	/// </summary>
	private void OnEndWinCacheClearNo()
	{
		// Returns to Action so the buttons accept taps again.
		this.SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// コンポーネントにない画面遷移内容を実行します
	/// </summary>
	public override void OnBackMenu() {
		// Only the data-takeover and inquiry states react to a back press here; every other state
		// ignores it.
		switch((eStatusID)this.m_rno0) {
		// データ引き継ぎ画面のバックキーだった場合.
		case eStatusID.ActionDataTakeover:
			this.HideDataTakeoverMenu();
			break;

		// お問い合わせ画面のバックキーだった場合.
		case eStatusID.ActionInquiry:
			HideInquiry();
			break;
		}
	}

	/// <summary>
	/// キー入力受付.
	/// </summary>
	private void OnSelBackKey()
	{
		// Registered for the back key in Initialize; Yes quits the application, and No closes the
		// window with no other effect.
		AppMessageBox.ShowConfirm(string.Empty,
			AppLocalize.GetInstance().GetMsg(1804),
			new AppMessageBox.stButton(this.OnEndAppEndWinYes, AppMessageBox.stButton.eType.Yes, false),
			new AppMessageBox.stButton(this.OnEndAppEndWinNo, AppMessageBox.stButton.eType.No, false),
			new AppMessageBox.stBoxState("ScaleStart", true));

		// チュートリアル未完了のときは、アプリ終了ウィンドウの"はい"ボタンをバックキーで決定可能ボタンにしておく.
		if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
			// Done only while the renewal afterIg tutorial part is unfinished, and nothing is
			// registered when the button manager returns no button.
			GameObject buton = AppButtonEventManager.Instance().GetButton(0, 1);
			if(buton != null) {
				AppApplicationManager.RegistBackKeyCallbackButton(
					AppBackKey.eProcessPriId.MessageBox,
					false,
					(int)eButtonID.Start,
					buton
				);
			}
		}
	}

	/// <summary>
	/// アプリ終了ウィンドウ[はい].
	/// </summary>
	private void OnEndAppEndWinYes()
	{
		UnityEngine.Application.Quit();
	}

	/// <summary>
	/// アプリ終了ウィンドウ[いいえ].
	/// </summary>
	private void OnEndAppEndWinNo()
	{
		// none.
	}

	/// <summary>
	/// キャッシュ削除終了通知
	/// </summary>
	private void OnEndCacheClear()
	{
		// Completion callback of the clear started in OnEndWinCacheClearYes; it restores the logo
		// and the Action state.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Infomation);
		this.m_startLogoObj.SetActive(true);
		this.SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// データ引き継ぎ後の流れ：データ引き継ぎコンプリート.
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnEndDataTakeoverComp(object obj)
	{
		// ウィンドウ閉じて.
		HideDataTakeoverMenu();

		// ログイン開始.
		StartLogin();
	}

	/// <summary>
	/// データ引き継ぎ後の流れ：データ引き継ぎ中の共通エラー発生.
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnEndDataTakeoverHttpCommonErr(object obj)
	{
		// ウィンドウ閉じて.
		HideDataTakeoverMenu();

		// データ引き継ぎ中の共通エラー終了時にお問い合わせ要求が出されているならお問い合わせ画面を表示.
		List<AppRequestInfoFactory.stRequestInfo> request = AppRequestInfo.Instance().Peek(REQUEST_NAME, (uint)eRequestID.ShowInquiry);

		// An inquiry request queued during the takeover error is deleted before the inquiry screen
		// opens, so it is not handled a second time.
		if((request != null) && (request.Count > 0)) {
			AppRequestInfo.Instance().Delete(REQUEST_NAME, (uint)eRequestID.ShowInquiry);
			this.ShowInquiry();
		}
	}

	/// <summary>
	/// ログインを挟まないパートのバナーを出す流れ
	/// </summary>
	/// <param name="isSucc">true if is success.</param>
	private void OnEndNoLoginRequest(bool isSucc) {
		// 通信成功でボタンを表示する.
		if(isSucc) {
			// On success, each button's visibility follows its config flag; on failure they stay
			// hidden as InitFirst left them.
			this.m_cacheClearBtnObj.SetActive(AppModuleConstHelper.GetActivateCacheClear());
			this.m_inquiryBtnObj.SetActive(AppModuleConstHelper.GetActivateInquiry());
			this.m_dataTakeoverBtnObj.SetActive(AppModuleConstHelper.GetActivateTransitDevice());
		}
	}

	/// <summary>
	/// バトル中断要求成功.
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnEndReqBattleGiveupSuccess( object obj = null )
	{
		// 中断データの削除.
		AppBattleData.DeleteResumeData();

		// 終了は何も出さない.
		this.RequestMenuEnd( AppApplicationManager.eRoom.Menu );

	}

	/// <summary>
	/// バトル中断要求失敗.
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnEndReqBattleGiveupError( object obj = null )
	{
		// Same error mapping as OnLoginErr, read from the battle give-up flow.
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(
			AppGlobalMenuLoadingComponent.eAnimID.Loading
		);

		switch(this.m_battleGiveupFlow.GetErrorType()) {
			// 画面遷移要求(新バージョンのご案内).
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			this.RequestMenuEnd(AppApplicationManager.eRoom.Caution);
			break;

			// エラー.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
		default:
			this.SetStartActiveMode();
			break;

			// メンテ.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
			this.RequestMenuEnd(AppApplicationManager.eRoom.Maintenance);
			break;

			// ストレージ空き不足.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
			AppMenuScene.sSettingInfo settingInfo;
			settingInfo = new AppMenuScene.sSettingInfo();
			settingInfo.connectorType = AppMenuScene.eConnectorType.DiskFull; // 遷移先ルームの指定はストレージ空き不足.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuScene).Name, 0, settingInfo);
			this.RequestMenuEnd(AppApplicationManager.eRoom.Menu);
			break;
		}
	}

	/// <summary>
	/// PvP撤退要求失敗.
	/// </summary>
	/// <param name="obj">object obj.</param>
	private void OnEndReqPvpRetireError( object obj = null )
	{
		// Same error mapping again, read from the PvP retire flow.
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(
			AppGlobalMenuLoadingComponent.eAnimID.Loading
		);

		switch(this.m_pvpRetireFlow.GetErrorType()) {
			// 画面遷移要求(新バージョンのご案内).
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ChangeTitleRoom:
			this.RequestMenuEnd(AppApplicationManager.eRoom.Caution);
			break;

			// エラー.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
		default:
			this.SetStartActiveMode();
			break;

			// メンテ.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
			this.RequestMenuEnd(AppApplicationManager.eRoom.Maintenance);
			break;

			// ストレージ空き不足.
		case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
			AppMenuScene.sSettingInfo settingInfo;
			settingInfo = new AppMenuScene.sSettingInfo();
			settingInfo.connectorType = AppMenuScene.eConnectorType.DiskFull; // 遷移先ルームの指定はストレージ空き不足.
			AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuScene).Name, 0, settingInfo);
			this.RequestMenuEnd(AppApplicationManager.eRoom.Menu);
			break;
		}
	}

	/// <summary>
	/// お問い合わせ.
	/// </summary>
	private void OnSelInquiry()
	{
		this.ShowInquiry();
	}

	/// <summary>
	/// お問い合わせ.
	/// </summary>
	private void ShowInquiry()
	{
		// The filter and back button go up and the logo is hidden before the inquiry menu is
		// shown.
		m_filterPanelObj.SetActive(true);
		// バックボタン表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();

		this.m_startLogoObj.SetActive(false);

		// The prefab is loaded and placed under m_inquiryPanelObj on the first call only; later
		// calls reuse it and just run Initialize again.
		if(this.m_inquiryMenuObj == null) {
			this.m_inquiryMenuObj = aeResource.Load<GameObject>(8, "Prefabs/Menu/Etc/ContactUs/ContactUsMenu", true);	// インスタンス生成.
			aeGameObject.SetActive(this.m_inquiryMenuObj, true);														// 表示.
			this.m_inquiryMenuCom = aeGameObject.GetComponent<AppMenuContactUsComponent>(this.m_inquiryMenuObj);
			aeGameObject.AddChild(this.m_inquiryPanelObj, this.m_inquiryMenuObj);										// 配置.
			aeGameObject.SetLocalPosition(this.m_inquiryMenuObj, Vector3.zero);
			aeGameObject.SetLocalScale(this.m_inquiryMenuObj, Vector3.one);
		}

		// ActionInquiry lets OnBackMenu send the back press to HideInquiry.
		this.SetRno((int)eStatusID.ActionInquiry);

		aeGameObject.SetActive(m_inquiryPanelObj, true);

		this.m_inquiryMenuCom.Initialize();
	}

	/// <summary>
	/// お問い合わせ.
	/// </summary>
	private void HideInquiry()
	{
		// Hides the panels and the global help and back buttons but keeps the loaded menu for the
		// next ShowInquiry.
		this.m_filterPanelObj.SetActive(false);
		
		this.m_inquiryPanelObj.SetActive(false);

		GlobalMenu.AppGlobalMenu.Instance().HideHelp();
		GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
		
		// 起動ロゴをよみがえらせてあげます
		this.m_startLogoObj.SetActive(true);

		// 終了。戻れーーー！
		this.SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// まとめて DL のチェック.
	/// </summary>
	private IEnumerator CheckLumpDownLoad()
	{
		// チュートリアルを終了しているか.
		if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") || 
			(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.beforeIg") && 
				AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.Ig") && 
				AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))) {
			
			// クライアント保持のアセットバージョンデータリストを取得.
			List<AppAssetVersionMasterData> assetVerList = AppDataUtil.QueryAssetVersionMasterDataList();
			// ダウンロードサイズ.
			float fileSize = 0f;
			// DL が必要か.
			bool isDownLoad = false;
			// A null or empty local asset list is treated as needing a download of the bulk size
			// from config.
			if((assetVerList == null) || (assetVerList.Count <= 0)) {
				// ダウンロードサイズ取得.
				fileSize = AppModuleConstHelper.GetLumpDlSize();
				// DL が必要.
				isDownLoad = true;
			}
			else {
				// 累積して、当フレーム内に収まる処理時間の規定.
				float limitTime = (1.0f / aeUnityEngine.aeApplication.GetTargetFrameRate()) * 0.5f;
				// 累積タイム.
				float time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();

				//新規DLの背景デフォルトのファイル名.
				string bgEffectFileName = "CF";
				//旧背景の通信をする機能を継続する場合.
				if(!AppModuleConstHelper.IsChangeDownLoadCFUrl()) {
					// Background-effect entries are counted only if their file name starts with
					// this two-character prefix, which depends on IsChangeDownLoadCFUrl.
					bgEffectFileName = "BF";
				}

				// ダウンロードカテゴリを取得.
				List<AppAssetBundleManager.stCategory> categoryList;
				// categoryList is read right after this out call.
				AppAssetBundleManager.GetInstance().GetLumpCategoryList(out categoryList);

				// クライアント保持のアセットバージョンデータリストの数だけループ.
				for(int counter = 0; counter < assetVerList.Count; ++counter) {
					// ダウンロードカテゴリリストの数だけループ.
					for(int counter2 = 0; counter2 < categoryList.Count; ++counter2) {
						// The inner loop looks for this entry's category; the size-adding branch
						// breaks out of it, so each entry adds its size at most once.
						if(assetVerList[counter].GetCategory() == categoryList[counter2].index){
							//バトル背景はファイル名が同じものがあるため、ここで除外する
							AppAssetBundleManager.stCategory category = categoryList[counter2];
							if (category.index == (int)AppAssetBundleManager.eAssetBundleCategory.BgEffect) {
								// A background-effect file whose first two characters differ from
								// bgEffectFileName leaves the inner loop without adding its size.
								if(!assetVerList[counter].GetFilename().Substring(0, 2).Equals(bgEffectFileName)) {
									break;
								}
							}

							// An entry already cached at this version adds nothing; the first
							// uncached match adds its size and marks a download as needed.
							if(!AppAssetBundleManager.GetInstance().IsCached(
									categoryList[counter2].name,
									assetVerList[counter].GetFilename(),
									assetVerList[counter].GetVersion()
								)
							) {
								// ダウンロードサイズを加算する.
								fileSize += assetVerList[counter].GetFilesize();
								// DL が必要.
								isDownLoad = true;
								break;
							}
						}
					}

					// あるフレームでの処理の割当処理時間を超えたか.
					if((aeUnityEngine.aeTime.GetRealtimeSinceStartup() - time) > limitTime) {
						// The budget is half a frame at the target rate, about 0.0083 s at 60 fps.
						// When a pass of the outer loop pushes the elapsed time past it, the
						// coroutine yields one frame and restarts the timer, spreading a long list
						// over several frames.
						yield return 0;
						// 累積タイム更新.
						time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();
					}
					// データ破棄.
					AppDataUtil.DisposeData(assetVerList[counter]);
				}

				// データのクリア.
				assetVerList.Clear();
				// Each entry was disposed inside the loop; the list is then emptied and dropped.
				assetVerList = null;
			}

			//　実際にDLするデータがあるか.
			if(isDownLoad) {
				// ダウンロードサイズがあるか.
				if(fileSize > 0f) {
					// サイズは MB で計算される.
					float mbSize = fileSize / 1024f;
					// サイズは GB で計算される(参考).
					float gbSize = mbSize / 1024f;

					// 文言用意.
					string msg = string.Empty;
					// 1.0 GB 以上の場合は.
					if(gbSize > 1.0f) {
						// Only sizes strictly over 1.0 GB use the GB message: fileSize 2,097,152
						// gives 2048 MB and 2.0 GB. Exactly 1.0 GB (fileSize 1,048,576) falls
						// through to the MB message as 1024.
						float size = AppUIHelper.RoundUp(gbSize, 1); // 小数点以下 1 位まで有効で、端数切上げで指定.

						// 文言用意.
						msg = string.Format(AppModuleConstHelper.GetMsgLumpDlGb(), size);
					}
					// それ以下の場合は.
					else {
						// A very small size that rounds to 0 is shown as 0.1 instead.
						float size = AppUIHelper.RoundUp(mbSize, 1); // 小数点以下 1 位まで有効で、端数切上げで指定.
						if(size == 0f) {	// 値が 0 の場合は.
							size = 0.1f;	// 下限値 0.1f で指定.
						}

						// 文言用意.
						msg = string.Format(AppModuleConstHelper.GetMsgLumpDlMb(), size);
					}

					// The state stays ActionSelLumpDownLoad while this window is open; Yes starts
					// the download, and No returns to Action.
					AppMessageBox.ShowConfirm(
						string.Empty,										// ウインドウ内見出し.
						msg,												// 内容文言取得.
						new AppMessageBox.stButton(										// YES ボタンと接続情報を用意する.
							this.OnSelLumpDownLoadYes,							// YES ボタンタップ時処理.
							AppMessageBox.stButton.eType.Yes, // YES ボタンのボタンタイプ.
							false																	// YES ボタンの有効無効化.
						),
						new AppMessageBox.stButton(										// NO ボタンと接続情報を用意する.
							this.OnSelLumpDownLoadNo,						// NO ボタンタップ時処理.
							AppMessageBox.stButton.eType.No, // NO ボタンのボタンタイプ.
							false																	// NO ボタンの有効無効化.
						),
						new AppMessageBox.stBoxState(													// ウインドウ自体の装飾.
							"ScaleStart",																// ウインドウ開閉アニメ指定.指定は定数 AnimationName で行う.
							true																	// ウインドウ背景パネルをタップ時処理タイプ.
						)
					);
				}
				// ないならなにもしない.
				else {
					// A required download with a total size of zero is reported the same way as
					// having nothing to download.
					goto NoDl;
				}
			}
			// DLするのが何も無い時の処理.
			else {
				AppMessageBox.ShowOK(
					string.Empty,										// ウインドウ内見出し.
					AppModuleConstHelper.GetMsgLumpDlComp(),			// 内容文言取得.
					new AppMessageBox.stButton(										// OK ボタンと接続情報を用意する.
						this.OnSelLumpDownLoadNo,						// OK ボタンタップ時処理.
						AppMessageBox.stButton.eType.OK, // OK ボタンのボタンタイプ.
						false																	// OK ボタンの有効無効化.
					),
					new AppMessageBox.stBoxState(													// ウインドウ自体の装飾.
						"ScaleStart",																// ウインドウ開閉アニメ指定.指定は定数 AnimationName で行う.
						true																	// ウインドウ背景パネルをタップ時処理タイプ.
					)
				);
			}
		}
		else {
			// Players who have not finished the renewal tutorial get only this notice; its OK
			// returns to Action.
			AppMessageBox.ShowOK(
				string.Empty,										// ウインドウ内見出し.
				AppModuleConstHelper.GetMsgLumpDlTutorial(),		// 内容文言取得.
				new AppMessageBox.stButton(										// OK ボタンと接続情報を用意する.
					this.OnSelLumpDownLoadTutorial,					// OK ボタンタップ時処理.
					AppMessageBox.stButton.eType.OK, // OK ボタンのボタンタイプ.
					false																	// OK ボタンの有効無効化.
				),
				new AppMessageBox.stBoxState(													// ウインドウ自体の装飾.
					"ScaleStart",																// ウインドウ開閉アニメ指定.指定は定数 AnimationName で行う.
					true																	// ウインドウ背景パネルをタップ時処理タイプ.
				)
			);
		}

		// フロントフィルタを閉じておく.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		// Every path hides the Normal front filter shown by OnSelLumpDownLoad; the NoDl path hides
		// it after opening its own window below.
		yield break;

		NoDl:
		AppMessageBox.ShowOK(
			string.Empty,										// ウインドウ内見出し.
			AppModuleConstHelper.GetMsgLumpDlComp(),			// 内容文言取得.
			new AppMessageBox.stButton(										// OK ボタンと接続情報を用意する.
				this.OnSelLumpDownLoadNo,						// OK ボタンタップ時処理.
				AppMessageBox.stButton.eType.OK, // OK ボタンのボタンタイプ.
				false																	// OK ボタンの有効無効化.
			),
			new AppMessageBox.stBoxState(													// ウインドウ自体の装飾.
				"ScaleStart",																// ウインドウ開閉アニメ指定.指定は定数 AnimationName で行う.
				true																	// ウインドウ背景パネルをタップ時処理タイプ.
			)
		);
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
	}

	/// <summary>
	/// Shows the wait filter and switches state; UpdateSelLumpDownLoad starts the check coroutine
	/// on the next Update.
	/// </summary>
	private void OnSelLumpDownLoad() {
		// フロントフィルタを表示しておく.
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Normal, "Please Wait");
		this.SetRno((int)eStatusID.ActionSelLumpDownLoad);
	}

	/// <summary>
	/// OK on the tutorial notice returns to the state that accepts button taps.
	/// </summary>
	private void OnSelLumpDownLoadTutorial() {
		this.SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// Loading is shown and the state set to ActionLumpDownLoad before LumpDownload starts;
	/// OnEndLumpDownload undoes both.
	/// </summary>
	private void OnSelLumpDownLoadYes() {
		// ローディング表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(
			GlobalMenu.eFilterType.Alpha,
			AppGlobalMenuLoadingComponent.eAnimID.Loading
		);
		this.SetRno((int)eStatusID.ActionLumpDownLoad);

		AppAssetBundleManager.GetInstance().LumpDownload(new AppAssetBundleManager.LumpCallBack(this.OnEndLumpDownload));
	}

	private void OnSelLumpDownLoadNo() {
		this.SetRno((int)eStatusID.Action);
	}

	/// <summary>
	/// Callback handed to LumpDownload; it hides the loading display and returns to Action so the
	/// buttons work again.
	/// </summary>
	private void OnEndLumpDownload()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideLoading(
			AppGlobalMenuLoadingComponent.eAnimID.Loading
		);
		this.SetRno((int)eStatusID.Action);
	}
}
