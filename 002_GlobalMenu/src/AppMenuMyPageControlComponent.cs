/*
 * Runs the my-page screen. It owns a home component set in the inspector and a character-detail
 * menu loaded once from the shared cache, and it tracks progress in a status number set to
 * eStatusID values. InitFirst sets up both children and hands them callbacks that lead back into
 * OnStandbyMenu, OnInitializedMenu and OnSelBackMenu. Once both children report standby, the
 * owner's onStandby runs. Initialize then shows loading, refreshes the global menu and initializes
 * home; home's initialized report moves the status to ActionHome. Each frame, Update drains
 * requests queued under REQUEST_NAME and turns them into screen transitions, while a failed setup
 * step calls Release to reset everything.
 */
using UnityEngine;
using System.Collections.Generic;
//==============================================
/*! @brief   マイページメニュー制御クラス
*/
//==============================================
public class AppMenuMyPageControlComponent : AppMonoBehaviourBaseMenuExtend
{
    //! リクエスト登録名
    public const string REQUEST_NAME = "AppMenuMyPageControlComponent";

    //! メニューID
    public enum eMenuID : int
    {
        /// <summary>
        /// HomeMenu and CharacterDetailMenu are bit positions in m_is_first_init, and MaxMenu is
        /// how many child menus must report standby before this menu counts as ready.
        /// </summary>
        HomeMenu = 0,
        CharacterDetailMenu,

        MaxMenu,
    }

    //! リクエストID
    public enum eRequestID : int
    {
        /// <summary>
        /// Values are read from request.detail.req_id in UpdateRequest; TransCharacterDetail
        /// expects an AppUnitUserData in request.detail.data.
        /// </summary>
        TransCharacterDetail = 0,       //!< キャラクター詳細への遷移
        TransDeckEdit,                  //!< デッキ編成への遷移
        TransTitle,                     //!< タイトルへの遷移
        TransMessage,                   //!< メッセンジャーへの遷移

    }

    //! ステータス情報
    public enum eStatusID : int
    {
        Invalid = 0,            //!< 無効

        /// <summary>
        /// InitFirst sets WaitStandby, and child standby reports are counted only in this status;
        /// Initialize sets WaitInitialized, home's initialized report moves to ActionHome, and
        /// ActionCharDetail lasts while the detail menu is shown.
        /// </summary>
        WaitStandby,            //!< スタンバイ待ち
        Standby,                //!< スタンバイ

        WaitInitialized,        //!< 初期化完了待ち
        ActionHome,             //!< アクション中（ホーム）
        ActionCharDetail,       //!< アクション中（ホーム(キャラタップから) → キャラクター詳細）

        MenuEnd,                //!< メニュー終了
    }

    //! 設定情報
    public struct sSettingInfo
    {
        public cCallbackInfo callback;

        /// <summary>
        /// The callback object is created on first use and then filled through its own Set, so
        /// later calls reuse the same instance.
        /// </summary>
        public void Set(sSettingInfo info)
        {
            if(callback == null) {
                callback = new cCallbackInfo();
            }
            callback.Set(info.callback);
        }
    }

    //! メニュー部品
    [SerializeField] Camera CAMERA;                     //!< カメラ
    [SerializeField] AppMenuMyPageHomeComponent HOME_COM;   //!< ホーム部品

    //! オブジェクト
    [SerializeField] GameObject ROOT_PANEL;

    /// <summary>
    /// Holds the owner's callbacks; CheckStandby, OnInitializedMenu and RequestTransTitle call
    /// through them.
    /// </summary>
    sSettingInfo m_setting_info;                                //!< 設定情報

    GameObject m_character_detail_menu_obj;                     //!< キャラクター詳細メニューオブジェクト
    AppMenuCharacterDetailComponent m_character_detail_menu_com;    //!< キャラクター詳細メニュー部品

    /// <summary>
    /// Bitmask of children that have reported standby, indexed by eMenuID; InitFirst resets it to
    /// 0.
    /// </summary>
    int m_is_first_init;                                        //!< 初期化フラグ

    //! クエスト画面への強制遷移情報
    static int m_tutorial_quest_story_flg = -1;
    /// <summary>
    /// Both fields are static, so every instance shares them; the flag is -1 until
    /// IsActiveForceFirstStoryQuest first computes it, then 0 or 1, and the request flag forces a
    /// recompute on the next call.
    /// </summary>
    static bool m_req_tutorial_quest_story_update = false;

    //--------------------------------------------------------
    // @brief 初期化
    //--------------------------------------------------------
    void Start()
    {
    }

    //--------------------------------------------------------
    // @brief 更新
    //--------------------------------------------------------
    void Update()
    {
        // Requests are polled every frame, so a request queued by another component is handled on
        // the next Update after it was added.
        UpdateRequest();
    }

    //--------------------------------------------------------
    // @brief 破棄
    //--------------------------------------------------------
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    //--------------------------------------------------------
    // @brief 開放
    //--------------------------------------------------------
    public void Release()
    {
        // Status and menu status go back to Invalid first, which lets a later InitFirst pass its
        // guard again.
        m_isInitialized = false;
        SetRno((int)eStatusID.Invalid);
        SetMenuStatusID(eMenuStatusID.Invalid);
        //部品開放
        if(HOME_COM != null)
        {
            HOME_COM.Release();
        }

        if(m_character_detail_menu_com != null)
        {
            m_character_detail_menu_com.Release();
            m_character_detail_menu_com = null;
        }
        if(m_character_detail_menu_obj != null)
        {
            // The detail object goes back to the shared cache, and both fields are cleared so the
            // next InitFirstCharacterDetailMenu loads and initializes it again.
            AppShareCacheObject.Instance().DeleteObject(m_character_detail_menu_obj);
            m_character_detail_menu_obj = null;
        }
        // Requests still queued under REQUEST_NAME are dropped, along with the button group and
        // the back button handler registered in InitFirst.
        AppRequestInfo.Instance().Delete(REQUEST_NAME);
        DeleteButtonEventGroup();
        GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnSelBackButton);
    }

    //--------------------------------------------------------
    // @brief アクションリクエスト
    //--------------------------------------------------------
    void UpdateRequest()
    {
        AppRequestInfoFactory.stRequestInfo request = new AppRequestInfoFactory.stRequestInfo();
        // Loops until the queue is empty, so several requests queued in one frame are all handled
        // in order; the single request struct is refilled by ref on each pass, and ids not in the
        // switch are skipped.
        while(AppRequestInfo.Instance().Get(REQUEST_NAME, ref request)) {
            var id = (eRequestID)request.detail.req_id;
            switch(id) {
            case eRequestID.TransCharacterDetail:   //キャラクター詳細へ遷移
                RequestTransCharacterDetail((AppUnitUserData)request.detail.data);
                break;
            case eRequestID.TransDeckEdit:          //デッキへ遷移
                RequestTransDeckEdit();
                break;
            case eRequestID.TransTitle:             //タイトルへ遷移
                RequestTransTitle();
                break;
            case eRequestID.TransMessage:           //メッセンジャーへ遷移
                RequestTransMessage();
                break;
            }
        }
    }

    //--------------------------------------------------------
    // @brief 初期化
    // @param： data      設定情報
    //--------------------------------------------------------
    public override void InitFirst(object data = null)
    {
        // Runs only from the Invalid menu status, so a second call without Release returns at
        // once; data must be a boxed sSettingInfo, because it is unboxed further down.
        if(GetMenuStatusID() != eMenuStatusID.Invalid) {
            return;
        }

        // Without a home component nothing is registered or changed.
        if(HOME_COM == null) {
            return;
        }

        AppMessageBox.HideTips(); // 吹き出しは必ず非表示

        // チュートリアルが終了していない場合のみ非表示
        if(!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
            // These message box parts are hidden only while that tutorial step is not yet ended,
            // whereas tips are hidden in every case.
            AppMessageBox.HideIndicator();
            AppMessageBox.HidePurposeTips();
            AppMessageBox.Hide();
        }

        GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);

        // ボタンイベント再生成
        DeleteButtonEventGroup();

        //設定反映
        m_setting_info.Set((sSettingInfo)data);

        // The mask and status are set before the children are initialized, so a standby report
        // that arrives during their setup is still counted by OnStandbyMenu.
        m_is_first_init = 0;
        SetRno((int)eStatusID.WaitStandby);

        InitFirstBackKey();

        // The do/while(false) lets either failing step break out to Release, while full success
        // returns before reaching it.
        do {
            if(!InitFirstHomeMenu())
                break;

            if(!InitFirstCharacterDetailMenu())
                break;

            return;
        } while(false);
        Release();
    }

    //--------------------------------------------------------
    // @brief ホームメニューの初期化（最初の1回）
    //--------------------------------------------------------
    bool InitFirstHomeMenu()
    {
        do {
            if(HOME_COM == null)
                break;

            // Home gets this menu's camera and a callback set that routes its reports back into
            // this controller's handlers.
            AppMenuMyPageHomeComponent.sSettingInfo info = new AppMenuMyPageHomeComponent.sSettingInfo();
            info.cam = CAMERA;
            // SetCallback takes the struct field by ref, so the cCallbackInfo it may create ends
            // up stored in info.
            SetCallback(ref info.callback);
            HOME_COM.InitFirst(info);
            return true;
        }
        while(false);
        return false;
    }

    //--------------------------------------------------------
    // @brief キャラクター詳細メニューの初期化（最初の1回）
    //--------------------------------------------------------
    bool InitFirstCharacterDetailMenu()
    {
        do {
            // キャラクター詳細メニュー生成
            if(m_character_detail_menu_obj == null) {
                // The detail menu is created only when no object is held yet; a later InitFirst
                // that still holds it sends no new Initialize request.
                m_character_detail_menu_obj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
                if(m_character_detail_menu_obj == null)
                    break;
                m_character_detail_menu_com = m_character_detail_menu_obj.GetComponent<AppMenuCharacterDetailComponent>();
                if(m_character_detail_menu_com == null)
                    break;
                m_character_detail_menu_com.SetDefault();

                AppMenuCharacterDetailComponent.sSettingInfo info = new AppMenuCharacterDetailComponent.sSettingInfo();
                // The detail menu reports through the same handlers as home, and CheckStandby and
                // OnSelBackMenu tell the two apart by comparing object identity.
                info.standbyPrg = OnStandbyMenu;
                info.initializedPrg = OnInitializedMenu;
                info.backEndPrg = OnSelBackMenu;
                info.endPrg = OnSelEndMenu;

                // The object is activated before the Initialize request is queued for
                // AppMenuCharacterDetailComponent, which picks the request up itself instead of
                // being called directly.
                m_character_detail_menu_obj.SetActive(true);
                // リクエスト経由で初期化
                AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.Initialize, info);
            }

            return true;
        }
        while(false);
        return false;
    }

    //--------------------------------------------------------
    // @brief バックキーの初期化
    //--------------------------------------------------------
    void InitFirstBackKey()
    {
        // Back key callbacks for the global menu and its popups are reset before the back key is
        // enabled again.
        AppBackKey.eProcessPriId[] proc_id_tbl = {
            AppBackKey.eProcessPriId.GlobalMenu,
            AppBackKey.eProcessPriId.GlobalMenuPopup,
        };
        AppApplicationManager.ResetBackKeyCallback(proc_id_tbl);
        AppApplicationManager.SetActiveBackKey(true);
    }

    //--------------------------------------------------------
    // @brief 初期化
    // @param： data      設定情報
    // @param： callback  コールバック情報
    //--------------------------------------------------------
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        do {
            // A non-null callback updates the set made in InitFirst; m_setting_info.callback must
            // already exist here, so InitFirst has to run first.
            if(callback != null) {
                m_setting_info.callback.Set(callback);
            }
            SetRno((int)eStatusID.WaitInitialized);

            // ローディングは最初に
            GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
            // ヘルプとボタン関係を外部から外した
            GlobalMenu.AppGlobalMenu.Instance().HideHelp();
            // プレイヤー情報更新
            GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
            GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

            //日付変更線の機能を呼び出し
            InitDateLine();

            // カメラを有効
            CAMERA.enabled = true;

            // 各ルートをON
            ROOT_PANEL.SetActive(true);

            // Only home is initialized here; the detail menu gets its Initialize request when a
            // character-detail transition is handled.
            if(!InitializeHomeMenu())
                break;

            return;
        } while(false);
        Release();
    }

    //--------------------------------------------------------
    // @brief ホームメニューの初期化（完了チェック付き）
    //--------------------------------------------------------
    bool InitializeHomeMenu()
    {
        if(HOME_COM == null) {
            return false;
        }

        // Completion is not reported by the return value; home reports it later through
        // onInitialized, which reaches OnInitializedMenu.
        HOME_COM.Initialize(null, null);

        return true;
    }

    //--------------------------------------------------------
    // @brief 日付変更線（所持電力の回復に利用）
    //--------------------------------------------------------
    void InitDateLine()
    {
        // フィルター少し消す
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.DateLine);
        // The current time is recorded through AppMenuCheckDateLine right after the date-line
        // filter is hidden.
        AppMenuCheckDateLine.SetNow();
    }

    //--------------------------------------------------------
    // @brief ボタンイベント関係削除
    //--------------------------------------------------------
    void DeleteButtonEventGroup()
    {
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.MyPage);                            //ホーム
    }

    //--------------------------------------------------------
    // @brief コールバック設定
    // @param[ * ]： callback  コールバック情報
    //--------------------------------------------------------
    void SetCallback(ref cCallbackInfo callback)
    {
        // All five handlers are overwritten, so any handler set before on the same object is
        // replaced.
        if(callback == null) {
            callback = new cCallbackInfo();
        }
        callback.onStandby = OnStandbyMenu;
        callback.onInitialized = OnInitializedMenu;
        callback.onSelBackEnd = OnSelBackMenu;
        callback.onEvent = OnMenuComEvent;
        callback.onSelEnd = OnSelEndMenu;
    }

    /// <summary>
    /// Hides the root panel; Initialize and the return from character detail turn it back on.
    /// </summary>
    public void SetDefault()
    {
        if(ROOT_PANEL != null) {
            ROOT_PANEL.SetActive(false);
        }
    }

    //--------------------------------------------------------
    // @brief キャラクター詳細への遷移要求の取り込み
    // @param： data    キャラクターデータ
    //--------------------------------------------------------
    void RequestTransCharacterDetail(AppUnitUserData data)
    {
        // The status changes first so that OnSelBackMenu will accept the detail menu's later back
        // report.
        SetRno((int)eStatusID.ActionCharDetail);

        // 詳細情報変更
        AppStateInfo.stUnitInfo unit_info = new AppStateInfo.stUnitInfo();
        // The detail payload bundles the current user data, the tapped unit, and the user's
        // ability list, shown in Normal mode.
        unit_info.playerData = AppApplicationManager.GetUserDataInstance();
        unit_info.unitData = data;

        AppMenuCharacterDetailComponent.sDetailInfo info = new AppMenuCharacterDetailComponent.sDetailInfo();
        info.unitDetailInfo.unitInfo = unit_info;
        info.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
        info.mode = AppMenuCharacterDetailComponent.eMode.Normal;

        // Reuses the Initialize request id that InitFirst queued, this time carrying an
        // sDetailInfo, after making the detail root visible.
        m_character_detail_menu_com.GetRootObject().SetActive(true);
        AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", (int)AppMenuCharacterDetailComponent.eRequestID.Initialize, info);

        // カメラを無効
        CAMERA.enabled = false;
        // 各ルートをOFF
        ROOT_PANEL.SetActive(false);

        // The camera, root panel and main button hidden here are restored in OnSelBackMenu.
        GlobalMenu.AppGlobalMenu.Instance().HideMainButton();

    }

    //--------------------------------------------------------
    // @brief デッキ編集への遷移要求の取り込み
    //--------------------------------------------------------
    void RequestTransDeckEdit()
    {
        //リセット
        AppMenuBackProgress.Instance().Push(null);
        //  デッキ編集　遷移開始
        aeRoomManager.GetInstance().ChangeRoom(11);
    }

    //--------------------------------------------------------
    // @brief タイトルへの遷移要求の取り込み
    //--------------------------------------------------------
    void RequestTransTitle()
    {
        // The title transition is handed to the owner's onSelBackEnd; without that callback the
        // request is dropped and the button filter is left unchanged.
        if(m_setting_info.callback.onSelBackEnd != null) {
            GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
            m_setting_info.callback.onSelBackEnd(this);
        }
    }

    //--------------------------------------------------------
    // @brief メッセンジャーへの遷移要求の取り込み
    //--------------------------------------------------------
    void RequestTransMessage()
    {
        // The main button filter is cleared before the global menu changes to room 17.
        GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
        GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(17);
    }

    //--------------------------------------------------------
    // @brief スタンバイチェック
    //--------------------------------------------------------
    void CheckStandby(object obj)
    {
        // Example: home reports first, giving 0b01, and then detail reports, giving 0b11; the loop
        // counts 2, which equals MaxMenu, so the status becomes Standby. With only detail reported
        // (0b10) the loop stops at bit 0 and counts 0.
        if(HOME_COM.Equals(obj)) {
            m_is_first_init |= (1 << (int)eMenuID.HomeMenu);
        } else if(m_character_detail_menu_com.Equals(obj)) {
            m_is_first_init |= (1 << (int)eMenuID.CharacterDetailMenu);
        }

        int cnt = 0;
        for(int i = 0; i < (int)eMenuID.MaxMenu; i++) {
            if((m_is_first_init & (1 << i)) == 0) {
                break;
            }
            cnt++;
        }

        if(cnt != (int)eMenuID.MaxMenu) {
            return;
        }

        // Leaving WaitStandby makes OnStandbyMenu ignore any further reports, so onStandby runs
        // once for each InitFirst.
        SetRno((int)eStatusID.Standby);

        //呼び出し先に教える
        if(m_setting_info.callback.onStandby != null) {
            m_setting_info.callback.onStandby(this);
        }
    }

    //--------------------------------------------------------
    // @brief クエスト画面（ストーリー最初）への強制遷移を許可するかチェック
    // @note  ホーム画面にのみ利用
    //--------------------------------------------------------
    public static bool IsActiveForceFirstStoryQuest()
    {
        // The value is recomputed only when it is still unset or an update was requested;
        // otherwise the cached value is returned.
        if(m_tutorial_quest_story_flg < 0 || m_req_tutorial_quest_story_update) {  // 外部からのリクエストも受け付け
            m_req_tutorial_quest_story_update = false;

            AppUserData userdata = AppApplicationManager.GetUserDataInstance();
            List<AppQuestUserData> quest_list = userdata.GetQuestList();

            for(int i = 0; i < quest_list.Count; i++) {
                // クエストＩＤ条件を厳しく指定している
                if(quest_list[i].GetQuestId() != 10010001) {
                    continue;
                }
                // クエストの状態を見ている
                if(quest_list[i].GetNewMark() == 0) {
                    m_tutorial_quest_story_flg = 0;
                }
                else {
                    m_tutorial_quest_story_flg = 1;
                }
                break;
            }

            // If the quest is missing on the first computation the flag becomes 1; on a requested
            // update with the quest missing, the earlier value is kept, because only a negative
            // flag gets this default.
            if(m_tutorial_quest_story_flg < 0) {    // チュートリアル後
                m_tutorial_quest_story_flg = 1;
            }
        }

        return(m_tutorial_quest_story_flg > 0);
    }
    /// <summary>
    /// Only raises the flag; the recompute happens on the next IsActiveForceFirstStoryQuest call.
    /// </summary>
    public static void RequestTutorialQuestStoryUpdate()
    {
        m_req_tutorial_quest_story_update = true;
    }


    //--------------------------------------------------------
    // @brief バック選択時プロセス
    //--------------------------------------------------------
    void OnSelBackButton()
    {
    }

    //--------------------------------------------------------
    // @brief スタンバイ時プロセス
    // @param： obj     対象オブジェクト[AppMenuMyPageHomeComponent/AppMenuCharacterDetailComponent]
    //--------------------------------------------------------
    void OnStandbyMenu(object obj)
    {
        do {

            // Standby reports are acted on only during WaitStandby; in every other status they are
            // ignored.
            var id = (eStatusID)m_rno0;
            switch(id) {
            case eStatusID.WaitStandby:
                //状態チェック
                CheckStandby(obj);
                break;
            default:
                break;
            }
        }
        while(false);
    }

    //--------------------------------------------------------
    // @brief 初期化完了時プロセス
    // @param： obj     対象オブジェクト
    //--------------------------------------------------------
    void OnInitializedMenu(object obj)
    {
        do {
            var id = (eStatusID)m_rno0;
            switch(id) {
            case eStatusID.WaitInitialized:
                // Only the first initialized report while waiting is forwarded, since the status
                // moves to ActionHome before the owner is told.
                SetRno((int)eStatusID.ActionHome);

                if(m_setting_info.callback.onInitialized != null) {
                    m_setting_info.callback.onInitialized(this);
                }
                break;
            default:
                break;
            }
        }
        while(false);
    }

    //--------------------------------------------------------
    // @brief 選択完了時プロセス
    // @param： obj     対象オブジェクト
    //--------------------------------------------------------
    void OnSelBackMenu(object obj)
    {
        do {
            var id = (eStatusID)m_rno0;
            switch(id) {
            case eStatusID.ActionCharDetail:
                // The detail menu's back report is honored only while in ActionCharDetail. It asks
                // home to rebuild through a queued ReversCharacterDetail request and then restores
                // the camera, root panel and global menu parts hidden on the way in.
                if(m_character_detail_menu_com.Equals(obj)) {
                    //キャラクター詳細から戻ってきた場合、再度ホームを作り直しを依頼する
                    var request_id = (int)AppMenuMyPageHomeComponent.eRequestID.ReversCharacterDetail;
                    AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuMyPageHomeComponent", request_id, null);

                    SetRno((int)eStatusID.ActionHome);
                    // カメラを有効
                    CAMERA.enabled = true;
                    // 各ルートをON
                    ROOT_PANEL.SetActive(true);

                    //バックボタンを消す
                    GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
                    // メインボタンを再表示
                    GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
                    // プレイヤー情報を再表示
                    GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
                    // フレンド情報を再表示
                    GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
                }
                break;
            default:
                break;
            }
        }
        while(false);
    }

    //--------------------------------------------------------
    // @brief 選択完了時プロセス
    // @param： obj     対象オブジェクト
    //--------------------------------------------------------
    void OnMenuComEvent(object obj)
    {
        do {

        }
        while(false);
    }

    //--------------------------------------------------------
    // @brief 完了時プロセス
    // @param： obj     対象オブジェクト
    //--------------------------------------------------------
    void OnSelEndMenu(object obj)
    {
        do {
            var id = (eStatusID)m_rno0;
            switch(id) {
            case eStatusID.ActionHome:
                break;
            default:
                break;
            }
        }
        while(false);
    }
}
