/*
 * Drives the auto-sell choice window. Requests queued under REQUEST_NAME are drained each frame,
 * and a status number decides when to open a message box. An InitFirst request stores the owner's
 * callbacks, and an Initialize request stores the sell callbacks and sets OpenWindow. The next
 * Update then shows the box for the current m_window_step and drops to Standby. Button handlers
 * call the sell callbacks, and a false result switches the step to NotSell and reopens. EndMenu
 * resets the step and notifies the owner through endPrg.
 */
using UnityEngine;

/// <summary>
/// オートセルメニュー メニュー内容クラス.
/// </summary>
public class AppWindowAutoSell : AppMonoBehaviourBaseMenuExtend
{
    /// <summary>
    /// リクエストID.
    /// </summary>
    public enum eRequestID
    {
        InitFirst = 0,      // 初回初期化.
        Initialize,         // 初期化.
        BackMenu,           // 戻りメニュー.
    }

    /// <summary>
    /// ステータスID.
    /// </summary>
    public enum eStatusID
    {
        Invalid = 0,        // 無効.
        Standby,            // 待機状態.
        OpenWindow,         // ウィンドウオープン.
        EndMenu,            // メニューの終了.
    }

    /// <summary>
    /// メニュー実行ステップ.
    /// </summary>
    public enum eWindowStep
    {
        AutoSell = 0,       // オートセル.
        NotSell,            // 売却できない.
    }

    /// <summary>
    /// ボタンの種類.
    /// </summary>
    public enum eButtonID
    {
        Normal = 0,         // ★２以下全て.
        Rare,               // ★３をを含めた全て
        Back,               // 戻る.
        OK,                 // 特になし.
    }

    /// <summary>
    /// 各ステップの初期化に必要な情報.
    /// </summary>
    public struct sSettingInfo
    {
        public int gpPri;                                   // ボタンイベントグループ優先度.
        public OnStandby standbyPrg;                        // 開始準備コールバック.
        public OnInitialized initializedPrg;                // 初期化完了イベント.
        public OnSelectBackEnd backEndPrg;                  // 戻りメニュー処理イベント.
        public OnSelectEnd endPrg;                          // 終了イベント.

        /// <summary>
        /// 情報設定.
        /// </summary>
        public void Set(sSettingInfo info)
        {
            this.gpPri = info.gpPri;
            this.standbyPrg = info.standbyPrg;
            this.initializedPrg = info.initializedPrg;
            this.backEndPrg = info.backEndPrg;
            this.endPrg = info.endPrg;
        }
    }
    
	/// <summary>
	/// コールバック関数情報.
	/// </summary>
     public struct sCallbackInfo
     {
		public CallbackNormal       normalPrg;
        public CallbackRare         rarePrg;

		/// <summary>
		/// 情報設定.
		/// </summary>
		public void Set(sCallbackInfo info)
		{
			this.normalPrg 			= info.normalPrg;
            this.rarePrg            = info.rarePrg;
		}
    }

    /// <summary>
    /// A false return from either delegate sends the window to the NotSell step; true ends the
    /// menu.
    /// </summary>
    public delegate bool CallbackNormal();
    public delegate bool CallbackRare();

    public const string REQUEST_NAME = "AppWindowAutoSell";

    /// <summary>
    /// These are mutable struct fields, so calling Set on them overwrites the stored copies in
    /// place.
    /// </summary>
    private AppWindowAutoSell.sSettingInfo m_setting_info;
    private AppWindowAutoSell.sCallbackInfo m_callback_info;
    /// <summary>
    /// Defaults to AutoSell, and EndMenu resets it there, so an opening after EndMenu offers the
    /// auto-sell choice first.
    /// </summary>
    private AppWindowAutoSell.eWindowStep m_window_step;

    /// <summary>
    /// Root panel toggled by Show and Hide; both return silently when it is not assigned.
    /// </summary>
    [SerializeField]
    GameObject ROOT_PANEL_OBJ = null;

    [SerializeField]
    GameObject NORMAL_BTN_OBJ = null;
    [SerializeField]
    GameObject RARE_BTN_OBJ = null;

    [SerializeField]
    GameObject BACK_BTN_OBJ = null;

    [SerializeField]
    GameObject OK_BTN_OBJ = null;

    [SerializeField]
    GameObject MESSAGE_OBJ = null;


    //=====================================================================================================================
    // Private member method.

    /// <summary>
    /// Start.
    /// </summary>
    /// <returns>なし.</returns>
    private void Start()
    {
        
    }

    /// <summary>
    /// 更新.
    /// </summary>
    /// <returns>なし.</returns>
    private void Update()
    {
        this.UpdateRequest();

        // Runs after requests are drained, so an Initialize handled this frame opens its window in
        // the same Update.
        switch ((eStatusID)m_rno0)
        {
            case AppWindowAutoSell.eStatusID.OpenWindow:
            {
                this.OpenWindow();
                // Dropping to Standby makes the open a one-shot; a button handler must set
                // OpenWindow again to show another box.
                this.SetRno((int)eStatusID.Standby);

                break;
            }
        }
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    /// <returns>なし.</returns>
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 終了.
    /// </summary>
    /// <returns>なし.</returns>
    public void Release()
    {
        // Clearing the flag lets a later InitFirst request be accepted again.
        this.m_isInitialized = false;
        // The Invalid status and menu status leave the window idle until new requests arrive.
        this.SetRno((int)AppWindowAutoSell.eStatusID.Invalid);
        this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);
    }

    /// <summary>
    /// リクエスト更新.
    /// </summary>
    /// <returns>なし.</returns>
    private void UpdateRequest()
    {
        AppRequestInfoFactory.stRequestInfo req_info = new AppRequestInfoFactory.stRequestInfo();

        // Drains every queued request this frame, one per loop pass.
        while (AppRequestInfo.Instance().Get(AppWindowAutoSell.REQUEST_NAME, ref req_info) == true)
        {
            switch ((AppWindowAutoSell.eRequestID)req_info.detail.req_id)
            {
                case AppWindowAutoSell.eRequestID.InitFirst:        // 初回初期化.
                {
                    // continue moves on to the next queued request, so a repeated InitFirst is
                    // dropped without touching the stored settings.
                    if (this.m_isInitialized == true)
                    {
                        continue;
                    }

                    this.InitFirst(req_info.detail.data);
                    break;
                }

                case AppWindowAutoSell.eRequestID.Initialize:       // 初期化.
                {
                    // No completion callback is passed here; the owner is notified through
                    // initializedPrg instead.
                    this.Initialize(req_info.detail.data, null);
                    break;
                }

                case AppWindowAutoSell.eRequestID.BackMenu:         // 戻りメニュー.
                {
                    // The request is consumed with no action.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 初回初期化.
    /// </summary>
    /// <params>
    /// <param name="data">AppWindowAutoSell.sSettingInfo.</param>
    /// </params>
    /// <returns>なし.</returns>
    public override void InitFirst(System.Object data)
    {
        // Unboxing needs an AppWindowAutoSell.sSettingInfo: another type throws
        // InvalidCastException, and null throws NullReferenceException.
        this.m_setting_info.Set((AppWindowAutoSell.sSettingInfo)data);

        this.m_isInitialized = true;

        this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <params>
    /// <param name="data">AppWindowAutoSell.sCallbackInfo.</param>
    /// <param name="onInitializedFunc">初期化完了時に呼ばれるコールバック.</param>
    /// </params>
    /// <returns>なし.</returns>
    public override void Initialize(System.Object data,AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
    {
        // Same unboxing rule, here for sCallbackInfo.
        this.m_callback_info.Set((AppWindowAutoSell.sCallbackInfo)data);

        // The status is set before initializedPrg runs, so the window opens on the next Update
        // whatever the callback does.
        this.SetRno((int)AppWindowAutoSell.eStatusID.OpenWindow);

        this.SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);

        this.SetButtonType(this.m_window_step);

        if (this.InitButtonEvent() == false)
        {
            throw new System.ApplicationException();
        }

        if (this.m_setting_info.initializedPrg != null)
        {
            // The owner is told with null data once setup is done.
            this.m_setting_info.initializedPrg(null);
        }
    }

    /// <summary>
    /// ボタンイベント初期化.
    /// </summary>
    /// <params>
    /// </params>
    /// <returns>なし.</returns>
    private bool InitButtonEvent()
    {
        return true;
    }

    /// <summary>
    /// ウインドウのボタンをセット.
    /// </summary>
    /// <params>
    /// </params>
    /// <returns>なし.</returns>
    private void SetButtonType(AppWindowAutoSell.eWindowStep windowStep)
    {
        switch (windowStep)
        {
        case AppWindowAutoSell.eWindowStep.AutoSell :
            {
                
                
                break;
            }
            case AppWindowAutoSell.eWindowStep.NotSell:
            {


                break;
            }
        }
    }

    /// <summary>
    /// ウインドウ開く.
    /// </summary>
    /// <params>
    /// </params>
    /// <returns>なし.</returns>
    private void OpenWindow()
    {
        switch (m_window_step)
        {
            case AppWindowAutoSell.eWindowStep.AutoSell:
            {
                this.OpenAutoSellWindow();

                break;
            }

            case AppWindowAutoSell.eWindowStep.NotSell:
            {
                this.OpenNotSellWindow();

                break;
            }
        }
    }

    private void OpenAutoSellWindow()
    {
        // Three buttons: index 0 closes, index 1 uses AutoSelNandR with OnPushedNRAutoButton, and
        // index 2 uses AutoSelN with OnPushedNAutoButton.
        AppMessageBox.stButton[] button_strArray = new AppMessageBox.stButton[3];

        button_strArray[0] = new AppMessageBox.stButton(OnPushedCloseButton, AppMessageBox.stButton.eType.Close, false);
        button_strArray[1] = new AppMessageBox.stButton(OnPushedNRAutoButton, AppMessageBox.stButton.eType.AutoSelNandR, false);
        button_strArray[2] = new AppMessageBox.stButton(OnPushedNAutoButton, AppMessageBox.stButton.eType.AutoSelN, false);
        string message = AppLocalize.GetInstance().GetMsg(710);
        AppMessageBox.ShowVertical(message, button_strArray, new AppMessageBox.stBoxState("ScaleStart", true), null, true);
    }

    private void OpenNotSellWindow()
    {
        // The root panel is hidden before the OK box appears, and nothing in this class shows it
        // again except Show.
        Hide();
        string message = AppLocalize.GetInstance().GetMsg(711);
        AppMessageBox.ShowOK(string.Empty, message, new AppMessageBox.stButton(OnPushedOkButton, AppMessageBox.stButton.eType.OK, false), new AppMessageBox.stBoxState("ScaleStart", true));
    }

    private void OnSelectNoButton()
    {
        GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();
        GlobalMenu.AppGlobalMenu.Instance().SetRootActive(true);
        AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuAbilityListDetailRootComponet", (int)AppMenuAbilityListDetailRootComponet.eRequestID.CloseWindow, null);
        this.SetRno((int)AppWindowAutoSell.eStatusID.EndMenu);
    }

    private void OnSelectButton(UnityEngine.GameObject button)
    {

    }

    private void OnPushedNAutoButton()
    {
        // With a callback, false switches to NotSell and reopens on the next Update, while true
        // sets EndMenu. Without one, the status goes straight to EndMenu. None of these paths
        // calls EndMenu(), so the step is not reset and endPrg is not invoked here.
        if (this.m_callback_info.normalPrg != null)
        {
            bool is_iine_ability = this.m_callback_info.normalPrg();
            if (!is_iine_ability)
            {
                this.m_window_step = AppWindowAutoSell.eWindowStep.NotSell;
                this.SetRno((int)AppWindowAutoSell.eStatusID.OpenWindow);
            }
            else
            {
                this.SetRno((int)AppWindowAutoSell.eStatusID.EndMenu);
            }
        }
        else
        {
            this.SetRno((int)AppWindowAutoSell.eStatusID.EndMenu);
        }
    }

    private void OnPushedNRAutoButton()
    {
        // Same branching as OnPushedNAutoButton, except that a missing rarePrg also calls
        // EndMenu(), which resets the step and fires endPrg.
        if (this.m_callback_info.rarePrg != null)
        {
            bool is_iine_ability = this.m_callback_info.rarePrg();
            if (!is_iine_ability)
            {
                this.m_window_step = AppWindowAutoSell.eWindowStep.NotSell;
                this.SetRno((int)AppWindowAutoSell.eStatusID.OpenWindow);
            }
            else
            {
                this.SetRno((int)AppWindowAutoSell.eStatusID.EndMenu);
            }
        }
        else
        {
            this.EndMenu();
            this.SetRno((int)AppWindowAutoSell.eStatusID.EndMenu);
        }
    }

    private void OnPushedCloseButton()
    {
        // Close and OK both finish through EndMenu(), so the owner's endPrg fires and the next
        // opening starts at AutoSell.
        this.EndMenu();
        this.SetRno((int)AppWindowAutoSell.eStatusID.EndMenu);
    }

    private void OnPushedOkButton()
    {
        this.EndMenu();
        this.SetRno((int)AppWindowAutoSell.eStatusID.EndMenu);
    }

    private void EndMenu()
    {
        // Resetting here means a NotSell result does not carry into the next opening.
        this.m_window_step = AppWindowAutoSell.eWindowStep.AutoSell;

        if (this.m_setting_info.endPrg != null)
        {
            // endPrg receives null data.
            this.m_setting_info.endPrg(null);
        }
    }

    public void Show()
    {
        if (this.ROOT_PANEL_OBJ == null) { return; }

        ROOT_PANEL_OBJ.SetActive(true);
    }

    public void Hide()
    {
        if (this.ROOT_PANEL_OBJ == null) { return; }
        
        ROOT_PANEL_OBJ.SetActive(false);
    }
}
