/*
 * Runs the shop's base menu, where the player can open a business text window, buy action or
 * spirit recovery with diamonds, or move on to the diamond purchase screen. Each frame it first
 * drains the requests queued for REQUEST_NAME, then runs the status in m_rno0, and only the Action
 * status refreshes the list rows. Setup happens in order: InitFirst stores the settings, registers
 * both button groups, prepares the business text, creates the two recovery flows and sets Standby;
 * Initialize then shows the panel, builds the list and enters Action. Button presses and message
 * box answers move the status through the window and shop states and back to Action. Screen
 * changes are posted as requests to AppMenuModuleShop.
 */
using UnityEngine;

/// <summary>
/// ショップメニューベース.
/// </summary>
public class AppMenuModuleShopBase : AppMonoBehaviourBaseMenuExtend
{
	// インスペクタ参照.

	/// <summary>
	/// リクエスト名.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuModuleShopBase";

	/// <summary>
	/// インスペクタ参照する値.
	/// リファレンスで使うものはリファレンスのままにしておく.
	/// </summary>
	[SerializeField]
	private GameObject m_rootPanelObj = null;
	/// <summary>
	/// Kept hidden by InitBusinessText, shown by the business button and hidden again by its close
	/// button.
	/// </summary>
	[SerializeField]
	private GameObject m_menuListObj = null;
	[SerializeField]
	private GameObject m_businessBtnObj = null;
	[SerializeField]
	private GameObject m_businessWinObj = null;
	[SerializeField]
	private GameObject m_businessWinTextScrObj = null;
	/// <summary>
	/// Registered in the ShopBaseMost group and bound to the back key while the business window is
	/// open.
	/// </summary>
	[SerializeField]
	private GameObject m_businessWinCloseBtnObj = null;
	[SerializeField]
	private aeNGUILabelExtend m_businessWinText = null;
	[SerializeField]
	private GameObject m_popupPanelObj = null;

	/// <summary>
	/// 画面に渡す情報.
	/// </summary>
	private sSettingInfo m_settingInfo;
	// 色々.
	private aeUITableViewComponent m_menuListCom = null;				// リストのUIテーブルコンポーネント.
	/// <summary>
	/// Rebuilt on each InitMenuList; UpdateListPanel reads it every frame in Action, so it has to
	/// exist before the status reaches Action.
	/// </summary>
	private AppMenuModuleShopBaseInterface m_menuListInterface = null;	// リストのインターフェース.
	private GameObject m_textPanelObj = null;							// テキストパネルのオブジェクト.


	/// <summary>
	/// Created once in InitFirst and reused for every purchase; the error callbacks read each
	/// flow's error type back from it.
	/// </summary>
	private AppRecoverActionPointFlow			m_reqRecoverActionPointFlow	= null;
	private AppRecoverSpiritPointFlow			m_reqRecoverSpiritPointFlow	= null;

	/**
	 * 開始.
	 */
	private void Start()
	{
		
	}

	/**
	 * 更新.
	 */
	private void Update()
	{
		// リクエスト解析.
		UpdateRequest();

		// Requests are handled in every status because UpdateRequest runs first; the window, shop
		// and end states skip the per-frame list refresh.
		switch(m_rno0) {
		case (int)eStatus.Standby:	// スタンバイ.
			// 何もしない.
			break;
		case (int)eStatus.Action:	// アクション.
			UpdateAction();
			break;
		default:
			// 何もしない.
			break;
		}
	}

	/**
	 * アクション.
	 */
	private void UpdateAction()
	{
		// 毎フレームのUIの表示を更新.
		UpdateListPanel(AppShopBaseItem.TYPE_ACTION_RECOVERY);
		// The business row is not refreshed per frame; only the two recovery rows are kept
		// current.
		UpdateListPanel(AppShopBaseItem.TYPE_SPIRIT_RECOVERY);
	}

	/**
	 * 破棄.
	 */
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/**
	 * 解放.
	 */
	public void Release()
	{
		// Clearing the flag lets a later InitFirst run again instead of returning early.
		m_isInitialized = false;

		// Deleting both groups makes InitButtonEvent's IsRegistGroupPri checks fail next time, so
		// the groups and their callbacks are created again.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.ShopBase);
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.ShopBaseMost);

		m_rootPanelObj.SetActive(false);

		if(m_textPanelObj != null)
		{
			GameObject.Destroy(m_textPanelObj);
			m_textPanelObj = null;
		}	

		// The list component is kept cached, so a later InitMenuList resets it again instead of
		// fetching it.
		if(m_menuListCom != null)
		{
			m_menuListCom.Reset(true);
		}
	}

	/**
	 * リクエスト解析.
	 */
	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo request = new AppRequestInfoFactory.stRequestInfo();
		// Loops until Get returns false, so every request queued in one frame is handled in that
		// frame, in queue order; the same struct is reused as the output buffer.
		while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref request)) {
			switch((eRequestID)request.detail.req_id) {
			case eRequestID.InitFirst:			// 初期化.
				InitFirst(request.detail.data);
				break;
			case eRequestID.Initialize:			// 初期化.
				// Passes no data, so Initialize works from the m_settingInfo that an earlier
				// InitFirst stored.
				Initialize(null, null);
				break;
			case eRequestID.ReversMenu:		// リバース.
				InitializeReversMenu();
				break;
			case eRequestID.BackMenu:		// メニューに戻る.
				// ルートパネルを非アクティブにしておく.
				m_rootPanelObj.SetActive(false);

				// EndMenu stops the Action refresh before control is handed back to
				// AppMenuModuleShop.
				SetRno((int)eStatus.EndMenu, 0, 0);

				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.BackMenu,  null);
				break;
			default:
				break;
			}
		}
	}

	/**
	 * 初期化.
	 * @param	data	引数.
	 */
	public override void InitFirst(object data)
	{
		// 初期化済.
		if(m_isInitialized) {
			// The flag is set by Initialize, not here, so a second InitFirst that arrives before
			// Initialize runs all the setup again.
			return;
		}

		// ルートパネルがまだ取得できてない.
		if(m_rootPanelObj == null) {
			// Without the root panel nothing is stored and the status does not change.
			return;
		}

		// Unboxing data to the struct throws if data is null or holds another type.
		m_settingInfo.Set((sSettingInfo)data);

		// ボタンイベント初期化.
		InitButtonEvent();

		// 事業フローUIの初期化.
		InitBusinessText();

		// アクション加算フローの初期化.
		InitRecoverActionPointFlow();

		// スピリット加算フローの初期化.
		InitRecoverSpiritPointFlow();

		// ステータスを更新.
		SetRno((int)eStatus.Standby, 0, 0);

		// スタンバイ処理.
		if(m_settingInfo.standbyPrg != null) {
			// The callback receives this module after the status is already Standby.
			m_settingInfo.standbyPrg(this);
		}
	}

	/**
	 * 初期化.
	 * @param	data	引数.
	 * @param	calllback	コールバック.
	 */
	public override void Initialize(System.Object data, cCallbackInfo callback)
	{
		// With no root panel, the list is not built and the status stays where it was.
		if(m_rootPanelObj == null) {
			return;
		}
		// ルートパネルを表示する.
		m_rootPanelObj.SetActive(true);

		// リストの初期化.
		InitMenuList();

		// 初期化完了.
		m_isInitialized = true;

		GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(1201));

		// 背景の表示/非表示設定.
		if(m_settingInfo.isBg) {
			AppBGComponent.Show();
		}
		else {
			AppBGComponent.Hide();
		}

		GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
		// Action is set before initializedPrg runs, so the callback sees the module already in
		// Action.
		SetRno((int)eStatus.Action, 0, 0);
		if(m_settingInfo.initializedPrg != null) {
			m_settingInfo.initializedPrg(this);
		}
		
	}

	/**
	 * ボタンイベント初期化.
	 */
	private void InitButtonEvent()
	{
		// Each group is created once; ShopBase carries the list and business buttons, ShopBaseMost
		// the buttons of windows drawn in front.
		if(!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.ShopBase)) {
			AppButtonEventManager.Instance().CreateGroup(
				(int)AppBtnEventGpPri.ePri.ShopBase,
				OnSelectButton);
		}

		if(!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.ShopBaseMost))	
		{
			AppButtonEventManager.Instance().CreateGroup(
				(int)AppBtnEventGpPri.ePri.ShopBaseMost,
				OnSelectMostButton);
		}

		// 事業ボタンイベント.
		if(m_businessBtnObj != null) {
			// The close button is in the other group, so it keeps working while ShopBase is
			// disabled during the business window.
			AppButtonEventManager.Instance().RegistButton(
				(int)AppBtnEventGpPri.ePri.ShopBase,
				(int)eButtonID.Business,
				m_businessBtnObj);
		}

		// 事業ウインドウの閉じるボタン.
		if (m_businessWinCloseBtnObj != null)
		{
			AppButtonEventManager.Instance().RegistButton(
				(int)AppBtnEventGpPri.ePri.ShopBaseMost,
				(int)eButtonID.BusinessWinClose,
				m_businessWinCloseBtnObj);
		}
	}

	/**
	 * メニューリストのセットアップ.
	 */
	private bool InitMenuList()
	{
		if (m_menuListObj == null)
		{
			// Initialize ignores this result and still moves to Action.
			return false;
		}

		// インスタンス化.
		if (m_menuListCom == null)
		{
			// The component is looked up once and then reused across rebuilds.
			m_menuListCom = m_menuListObj.GetComponent<aeUITableViewComponent>();
		}
		m_menuListCom.Reset(false);

		// インスタンス化.
		m_menuListInterface = null;
		// A new interface replaces the old one on every call, including rebuilds from
		// OnEndWinPvpMaintenance.
		m_menuListInterface = new AppMenuModuleShopBaseInterface();

		// インターフェースの設定情報を作る.
		AppMenuModuleShopBaseInterface.sSettingInfo setting = new AppMenuModuleShopBaseInterface.sSettingInfo();
		// リスト表示する項目を作成.
		AppServiceAvailable service = AppApplicationManager.GetServiceAvailable();
		// The spirit row is listed only when PvP or PvP piece is available; with both off the list
		// is {BUSINESS, ACTION_RECOVERY}, two rows.
		if (service.IsPvpEnable() || AppApplicationManager.GetServiceAvailable().IsPvpPieceEnable())
		{
			setting.list = new int[3]
            {
				AppShopBaseItem.TYPE_BUSINESS,
                AppShopBaseItem.TYPE_ACTION_RECOVERY,
				AppShopBaseItem.TYPE_SPIRIT_RECOVERY
			};
		}
		else
		{
			setting.list = new int[2]
            {
                AppShopBaseItem.TYPE_BUSINESS,
                AppShopBaseItem.TYPE_ACTION_RECOVERY
            };
        }


		// インスタンス化.
		if(!m_menuListInterface.Initialize(setting)) {
			// On failure the table has already been reset but gets no new target.
			return false;
		}

		// 設定情報を作る.
		aeUITableViewComponent.stSetting info = new aeUITableViewComponent.stSetting();
		// The interface is the data source the table draws its rows from.
		info.target = m_menuListInterface;
		// 初期化.
		m_menuListCom.Initialize(info, true);

		return true;

	}

	/**
	 * 事業UIの初期化.
	 * @retval true 成功.
	 * @retval false 失敗.
	 */
	private bool InitBusinessText()
	{
		// 該当コンポーネントを取得する.
		if(m_businessWinObj != null &&
		   m_businessWinTextScrObj != null &&
		   m_businessWinText != null) {
			string text = AppLocalize.GetInstance().GetMsg(1236);
			// InitFirst ignores the bool result, so a missing reference only shows up as a missing
			// window.
			m_businessWinText.text = text;

			// BoxColliderがついていれば、コライダーをUILabelのサイズに合わせて調整する.
			BoxCollider boxCollider =
				m_businessWinText.gameObject.GetComponent<BoxCollider>();
			if(boxCollider != null) {
				// Fits the collider to the label's width and height with zero depth so the whole
				// text area receives touches.
				boxCollider.size =
					new Vector3(m_businessWinText.width, m_businessWinText.height, 0.0f);
			}

			// Returns true only when the window, its scroll object and the label are all assigned.
			m_businessWinObj.SetActive(false);
			return true;
		}

		// テキストパネルが存在する場合は削除する.
		if(m_textPanelObj != null)
		{
			// Reached when any of the three references is missing; the method returns false.
			GameObject.Destroy(m_textPanelObj);
			m_textPanelObj = null;
		}	
		return false;
	}

	/**
	 * アクション回復フローの初期化.
	 * @retval true 成功.
	 * @retval false 失敗.
	 */
	private bool InitRecoverActionPointFlow()
	{
		if(m_reqRecoverActionPointFlow == null) {
			// Created lazily and kept after Release, so later InitFirst calls reuse the same flow.
			m_reqRecoverActionPointFlow = new AppRecoverActionPointFlow();
		}
		return true;
	}

	/**
	 * スピリット回復フローの初期化.
	 * @retval true 成功.
	 * @retval false 失敗.
	 */
	private bool InitRecoverSpiritPointFlow()
	{
		if(m_reqRecoverSpiritPointFlow == null) {
			m_reqRecoverSpiritPointFlow = new AppRecoverSpiritPointFlow();
		}
		return true;
	}

	/**
	 * メニューリバース.
	 */
	private void InitializeReversMenu()
	{
		// A menu that was never initialized, or is already in Action, ignores ReversMenu.
		if(!(m_isInitialized)) {
			return;
		}

		if(m_rno0 == (int)eStatus.Action)
		{
			return;
		}

		// ルートパネルがまだ取得できてない.
		if(m_rootPanelObj == null) {
			return;
		}

		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(1201));

		// ルートパネルを表示する
		m_rootPanelObj.SetActive(true);

		// スクロールバーの位置を戻しておく.
		m_menuListCom.ResetPosition();

		// 初期化完了.
		if(m_settingInfo.initializedPrg != null) {
			// Unlike Initialize, the callback runs here before the status returns to Action.
			m_settingInfo.initializedPrg(this);
		}

		// 通常状態.
		SetRno((int)eStatus.Action, 0, 0);
	}

	/**
	 * 残り時間とか毎フレーム更新. 
	 */
	private void UpdateListPanel(int type)
	{
		// Asks the interface how many rows the table holds, then takes each row's object from the
		// table.
		int dataCount = m_menuListInterface.GetTableItemCount(m_menuListCom);

		for(int i=0; i<dataCount; ++i)
		{
			GameObject obj = m_menuListCom.GetItemObject(i);

			if(obj == null)
			{
				// Rows without a live object or without an AppShopBaseItem are skipped.
				continue;
			}

			AppShopBaseItem item = obj.GetComponent<AppShopBaseItem>();
	
			if(item == null)
			{
				continue;
			}

			if(item.GetItemType() != type)
			{
				continue;
			}

			item.InitItem(type);
			// Stops at the first row of the requested type, so only one row per type is
			// re-initialised.
			break;
		}
	}

	/**
	 * アクション回復を購入する.
	 */
	private void CheckActionRecoveryBuy()
	{
		// 仮想通貨でアイテム購入を行うかどうかの表示を判断する.
		if(AppShopInBusinessFlow.Instance().IsUseVirtualMoney())
		{
			// アクションポイント回復ウィンドウを表示する.
			AppMessageBox.ShowConfirm(
				AppLocalize.GetInstance().GetMsg(1208),
				string.Format(AppLocalize.GetInstance().GetMsg(1210), AppApplicationManager.GetUserDataInstance().GetStaminaMax()),
				new AppMessageBox.stButton(OnActionRecoveryBuyYes, AppMessageBox.stButton.eType.Yes),
				new AppMessageBox.stButton(OnActionRecoreryBuyNo, AppMessageBox.stButton.eType.No),
				new AppMessageBox.stBoxState("ScaleStart", true));

			// While this window status is set, OnSelectButton ignores list presses until Yes or No
			// changes it.
			SetRno((int)eStatus.ActionActRecoveryWin, 0, 0);
		}
		else
		{
			AppShopInBusinessFlow.Instance().ShowUnUseVirtualMoney(OnActionRecoreryBuyNo);
		}


	}

	/**
	 * スピリットを購入する.
	 */
	private void CheckSpiritRecoverBuy()
	{
		// 仮想通貨でアイテム購入を行うかどうかの表示を判断する.
		if(AppShopInBusinessFlow.Instance().IsUseVirtualMoney())
		{
			// スピリット回復ウィンドウを表示する.
			AppMessageBox.ShowConfirm(
				AppLocalize.GetInstance().GetMsg(1207),
				string.Format(AppLocalize.GetInstance().GetMsg(1209), AppApplicationManager.GetUserDataInstance().GetSpiritMax()),
				new AppMessageBox.stButton(OnSpiritRecoverBuyYes, AppMessageBox.stButton.eType.Yes),
				new AppMessageBox.stButton(OnSpiritRecoverBuyNo, AppMessageBox.stButton.eType.No),
				new AppMessageBox.stBoxState("ScaleStart", true));

			// Same pattern as action recovery, with spirit max and the spirit handlers.
			SetRno((int)eStatus.ActionSpiritRecoveryWin, 0, 0);
		}
		else
		{
			AppShopInBusinessFlow.Instance().ShowUnUseVirtualMoney(OnSpiritRecoverBuyNo);
		}
	}

	/**
     * ボタン選択コールバック(必ず弄るかもだから別の名前にしています.
     * @param	button	選択されたボタンのオブジェクト.
     */
    private void OnSelectButton(GameObject button)
    {
		// Only the Action status reacts to list presses; the window statuses fall through
		// untouched.
		switch(m_rno0) {
		case (int)eStatus.Action:
			if(m_businessBtnObj.Equals(button)) {	// 事業.
				if(m_businessWinObj != null &&
				   m_businessWinTextScrObj != null) {
					// Disabling ShopBase blocks the list behind the window, and the back key is
					// mapped to the close button so it closes the window too.
					AppButtonEventManager.Instance().SetEnableGroup(
						(int)AppBtnEventGpPri.ePri.ShopBase, false);
					GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
					m_businessWinObj.SetActive(true);
					// バックキー処理.
					AppApplicationManager.RegistBackKeyCallbackButton(
						AppBackKey.eProcessPriId.Menu,
						false,
                        (int)AppBtnEventGpPri.ePri.ShopBaseMost,
						m_businessWinCloseBtnObj);
					UIScrollView scrView = m_businessWinTextScrObj.GetComponent<UIScrollView>();
					// Scrolls the text back to the start on each open; the scroll object must
					// carry a UIScrollView.
					scrView.ResetPosition();

					// ステータス更新.
					SetRno((int)eStatus.ActiveBusiness, 0, 0);
				}
			}
			else
			{
				// List rows are told apart by their AppShopBaseItem type, not by a registered
				// button ID.
				AppShopBaseItem item = button.GetComponent<AppShopBaseItem>();
				if(item != null) {
					switch(item.GetItemType()) {
					case AppShopBaseItem.TYPE_BUSINESS:		// ダイヤ購入.
						RequestTransShopBuy();
						break;
					case AppShopBaseItem.TYPE_ACTION_RECOVERY:	// アクション加算.
						CheckActionRecoveryBuy();
						break;
					case AppShopBaseItem.TYPE_SPIRIT_RECOVERY:	// スピリット加算.
					    CheckSpiritRecoverBuy();
						break;
					default:
						break;
					}
				}
			}
			break;
		case (int)eStatus.ActionActRecoveryWin:
		case (int)eStatus.ActionSpiritRecoveryWin:
			break;
		default:
			break;
		}
    }

	// ダイヤ増やす方法.
	private void RequestTransShopBuy()
	{
		// ActionBuy holds the menu out of Action until a ReversMenu request brings it back.
		SetRno((int)eStatus.ActionBuy, 0, 0);

		// ルートパネルを非アクティブに
		m_rootPanelObj.SetActive(false);
		
		// AppMenuModuleShop performs the screen change for the buy transition.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionBuy,  null);

	}

	/**
     * ボタン選択コールバック(最前面用)(必ず弄るかもだから別の名前にしています.
     * @param	button	選択されたボタンのオブジェクト.
     */
	private void OnSelectMostButton(GameObject button)
    {
		switch(m_rno0) {
		case (int)eStatus.ActiveBusiness:
			if(m_businessWinCloseBtnObj.Equals(button)) {
				if(m_rno0 == (int)eStatus.ActiveBusiness) {
					// Undoes the opening steps in reverse: hide the window, free the back key,
					// re-enable ShopBase, show the back button, then return to Action.
					m_businessWinObj.SetActive(false);
					// バックキー解除.
					AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Menu);
					AppButtonEventManager.Instance().SetEnableGroup(
						(int)AppBtnEventGpPri.ePri.ShopBase, true);
					GlobalMenu.AppGlobalMenu.Instance().ShowBackButton(); 
					SetRno((int)eStatus.Action, 0, 0);
				}
			}
			break;
		case (int)eStatus.ActionActRecoveryWinShop:
		case (int)eStatus.ActionSpiritRecoveryWinShop:
			{
				// While a shop prompt is open, the pressed front button is passed on to
				// AppBuyMostMenu as request 11.
				AppRequestInfo.Instance().Add(REQUEST_NAME, "AppBuyMostMenu", 11,  button);
			}
			break;
		default:
			break;
		}
    }

	/**
	 * アクション回復イエス.
	 */
	private void OnActionRecoveryBuyYes()
	{
		// A balance of 1 already sends the request; any refusal comes back through
		// OnReqEndActionRecoveryError.
		if(AppApplicationManager.GetUserDataInstance().GetDiamond() > 0)
		{
			// アクション回復.
			m_reqRecoverActionPointFlow.Request(
				OnReqEndActionRecovery,
				OnReqEndActionRecoveryError);
		}
		else
		{
			AppMessageBox.ShowConfirm(
				"",
				AppLocalize.GetInstance().GetMsg(1203),
				new AppMessageBox.stButton(OnTransShopWinOk, AppMessageBox.stButton.eType.Yes),
				new AppMessageBox.stButton(OnTransShopWinNo, AppMessageBox.stButton.eType.No),
				new AppMessageBox.stBoxState("ScaleStart", true));

			// The Yes and No of this prompt lead to OnTransShopWinOk or OnTransShopWinNo.
			SetRno((int)eStatus.ActionActRecoveryWinShop, 0, 0);
		}
	}

	/**
	 * アクション回復ノー.
	 */
	private void OnActionRecoreryBuyNo()
	{
		// ステータスを戻しておく.
		SetRno((int)eStatus.Action, 0, 0);
	}

	/**
	 * スピリット回復イエス.
	 */
	private void OnSpiritRecoverBuyYes()
	{
		if(AppApplicationManager.GetUserDataInstance().GetDiamond() > 0)
		{
			// スピリット回復.
			m_reqRecoverSpiritPointFlow.Request(OnReqEndSpiritRecoverSuccess, OnReqEndSpiritRecoverError, false);
		}
		else
		{
			AppMessageBox.ShowConfirm(
				"",
				AppLocalize.GetInstance().GetMsg(1204),
				new AppMessageBox.stButton(OnTransShopWinOk, AppMessageBox.stButton.eType.Yes),
				new AppMessageBox.stButton(OnTransShopWinNo, AppMessageBox.stButton.eType.No),
				new AppMessageBox.stBoxState("ScaleStart", true));

			SetRno((int)eStatus.ActionSpiritRecoveryWinShop, 0, 0);
		}
	}

	/**
	 * スピリット回復ノー.
	 */
	private void OnSpiritRecoverBuyNo()
	{
		// ステータスを戻しておく.
		SetRno((int)eStatus.Action, 0, 0);
	}

	/**
	 * 現金を増やす窓のOKを押したとき.
	 */
	private void OnTransShopWinOk()
	{
		// Posts request 12 to AppBuyMostMenu and shows the front filter before RequestTransShopBuy
		// hides the panel.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppBuyMostMenu", 12, null);
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

		// ダイヤ増やす方法.
		RequestTransShopBuy();
	}

	/**
	 * 現金を増やす窓ののNOを押したとき.
	 */
	private void OnTransShopWinNo()
	{
		SetRno((int)eStatus.Action, 0, 0);
	}

	/**
	 * アクション回復完了.
	 */
	private void OnReqEndActionRecovery(System.Object obj = null)
	{
		// The status stays in the recovery window state until OK, which refreshes the row and
		// returns to Action.
		AppMessageBox.ShowOK(
			"", 
			string.Format(AppLocalize.GetInstance().GetMsg(1205), AppApplicationManager.GetUserDataInstance().GetStaminaMax()),
			new AppMessageBox.stButton(OnActionRecoveryCompVirtualMoney, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/**
	 * アクション回復に失敗.
	 */
	private void OnReqEndActionRecoveryError(System.Object obj = null)
	{
		// Before keeps the player in this menu; every other error type posts a screen change and
		// ends the menu.
		switch (m_reqRecoverActionPointFlow.GetErrorType())
		{
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.Before:
				{
					// ステータス更新.
					SetRno((int)eStatus.Action, 0, 0);
				}
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
				{
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionMaintenance,  null);

					// ステータス更新.
					SetRno((int)eStatus.EndMenu, 0, 0);
				}
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
				{
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionDiskFull,  null);

					// ステータス更新.
					SetRno((int)eStatus.EndMenu, 0, 0);
				}
				break;
			default:
				{
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionTitle,  null);

					// ステータス更新.
					SetRno((int)eStatus.EndMenu, 0, 0);
				}
				break;
		}
	}

	/**
	 * スピリット回復完了.
	 */
	private void OnReqEndSpiritRecoverSuccess(System.Object obj = null)
	{
		AppMessageBox.ShowOK(
			"",
			string.Format(AppLocalize.GetInstance().GetMsg(1206), AppApplicationManager.GetUserDataInstance().GetSpiritMax()),
			new AppMessageBox.stButton(OnSpiritRecoverCompVirtualMoney, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState("ScaleStart", true));
	}

	/**
	 * スピリット回復に失敗.
	 */
	private void OnReqEndSpiritRecoverError(System.Object obj = null)
	{
		// ステータス更新.
		SetRno((int)eStatus.Action, 0, 0);

		// The status is already back in Action, and only the E0932 branch sets it to a shop window
		// state again.
		switch (m_reqRecoverSpiritPointFlow.GetErrorType())
		{
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.ProcessMove:
				{
					AppMenuReqHttpSequencer.sReqInfo info = m_reqRecoverSpiritPointFlow.GetRequestInfo();

					// Server codes are compared against the enum member names, for example
					// E0931.ToString() gives "E0931".
					string errCode = info.httpInfo.httpSeq.GetErrCode();

					// 完売した.
					if (errCode.Equals(aeHttpResult.eCode.E0931.ToString()))
					{
						// The OK handler refreshes the spirit row and sets Action.
						AppMessageBox.ShowOK(
							"",
							string.Format(AppLocalize.GetInstance().GetMsg(3101), aeHttpResult.eCode.E0931.ToString()),
							new AppMessageBox.stButton(OnSpiritRecoverCompVirtualMoney, AppMessageBox.stButton.eType.OK),
							new AppMessageBox.stBoxState("ScaleStart", true));
					}
					// もうダイヤがない.
					else if (errCode.Equals(aeHttpResult.eCode.E0932.ToString()))
					{
						AppMessageBox.ShowConfirm(
							"",
							AppLocalize.GetInstance().GetMsg(1204),
							new AppMessageBox.stButton(OnTransShopWinOk, AppMessageBox.stButton.eType.Yes),
							new AppMessageBox.stButton(OnTransShopWinNo, AppMessageBox.stButton.eType.No),
							new AppMessageBox.stBoxState("ScaleStart", true));

						SetRno((int)eStatus.ActionSpiritRecoveryWinShop, 0, 0);
					}
					else if (errCode.Equals(aeHttpResult.eCode.E1499.ToString()))
					{
						// 購入不可
						AppMessageBox.ShowOK(
							"", 
							AppLocalize.GetInstance().GetMsg(3124),
							new AppMessageBox.stButton(OnEndWinPvpMaintenance, AppMessageBox.stButton.eType.OK),
							new AppMessageBox.stBoxState("ScaleStart", true));
					}
					else
					{
						// An unknown code leaves the status in Action while the title transition
						// is requested.
						aeDebug.Warning("不明なエラー");

						AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionTitle,  null);
					}
						
				}
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.Maintenance:
				{
					// For this error, unlike the action version, the status is not changed to
					// EndMenu.
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionMaintenance,  null);
				}
				break;
			case AppMenuReqHttpSeqFlowBase.eErrTypeID.DiskFull:
				{
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionDiskFull,  null);
				}
				break;
			default:
				{
					// Every error type not handled above sends the player to the title.
					AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuModuleShop", (int)AppMenuModuleShop.eRequestID.TransitionTitle,  null);
				}
				break;
		}
	}

	/**
	 * アクション回復完了.
	 */
	private void OnActionRecoveryCompVirtualMoney()
	{
		// 表示更新.
		UpdateListPanel(AppShopBaseItem.TYPE_ACTION_RECOVERY);
		
		// ステータス更新.
		SetRno((int)eStatus.Action, 0, 0);
	}

	/**
	 * スピリット回復完了.
	 */
	private void OnSpiritRecoverCompVirtualMoney()
	{
		// 表示更新.
		UpdateListPanel(AppShopBaseItem.TYPE_SPIRIT_RECOVERY);
		
		// ステータス更新.
		SetRno((int)eStatus.Action, 0, 0);
	}

	/**
	 * サービス窓の終了.
	 */
	private void OnEndWinServiceMes()
	{
	}

	/// <summary>
	/// PvPメンテナンス窓の終了.
	/// </summary>
	private void OnEndWinPvpMaintenance()
	{
		// Rebuilds the list, which reads service availability again, so the spirit row follows the
		// current PvP state.
		InitMenuList();
	}

	/// <summary>
	/// 画面に渡す情報.
	/// </summary>
	public struct sSettingInfo {
		public Camera cam;
		public GameObject parent;
		public bool isBg;		// 背景表示/非表示.
		public AppUserData playerData;
		public OnStandby standbyPrg;
		public OnInitialized initializedPrg;
		public OnSelectBackEnd backEndPrg;
		public OnSelectEnd endPrg;

		/**
		 * 設定.
		 * @param	info	引数データ.
		 */
		public void Set(sSettingInfo info)
		{
			// Copies all eight fields one by one, so a field added to the struct has to be added
			// here as well.
			cam           = info.cam;
			parent        = info.parent;
			isBg          = info.isBg;
			playerData    = info.playerData;
			standbyPrg    = info.standbyPrg;
			initializedPrg= info.initializedPrg;
			backEndPrg    = info.backEndPrg;
			endPrg        = info.endPrg;
		}
	}; // public struct sSetting.

	/**
	 * ボタンID.
	 */
	public enum eButtonID
	{
		/// <summary>
		/// Only Business and BusinessWinClose are registered as buttons in this class.
		/// </summary>
		Business,			// 事業.
		BusinessWinClose,	// 事業ウィンドウを閉じる.
		TransShopWinOk,
		MenuItem,			// メニュー項目.
	};

	/**
	 * リクエストID.
	 */
	public enum eRequestID
	{
		/// <summary>
		/// The request's req_id is cast straight to this enum, so reordering it changes which
		/// request a sender's number selects.
		/// </summary>
		InitFirst,			// 初期化(最初に１度のみ).
		Initialize,			// 初期化.
		ReversMenu,			// リバース.
		BackMenu,			// 戻る.
	};

	/**
	 * ステータス.
	 */
	public enum eStatus
	{
		/// <summary>
		/// Stored as an int in m_rno0 through SetRno; the switch statements compare against these
		/// values.
		/// </summary>
		Invalid = 0,				// 無効.
		Standby,					// 準備中.
		Action,						// アクション.
		ActiveBusiness,				// 事業ウィンドウ.
		ActionBuy,					// 現金を増やす.
		ActionActRecoveryWin,		// アクションポイント回復ウィンドウ.
		ActionActRecoveryWinShop,	// アクションポイント回復ショップウィンドウ.
		ActionSpiritRecoveryWin,	// スピリット回復ウィンドウ.
		ActionSpiritRecoveryWinShop,	// スピリット回復ショップウィンドウ.
		EndMenu,					// メニュー終了.
	} // enum eStatus.
};
