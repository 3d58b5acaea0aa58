/*
 * Runs the quest menu as a frame-driven state machine. Update first drains the requests queued
 * under REQUEST_NAME, then acts on the eStatus held in m_rno0, moving from the chapter list to the
 * section list, support selection, departure and finally the battle scene. InitFirst must arrive
 * through that queue before anything else happens. It leads to a support request, then asset
 * loading that fills m_questList, then a check flow whose close sets WaitInitialize. Selections
 * are written into the shared AppStateInfo quest and helper info, which the stamina checks and the
 * quest start request read later. Static helpers compute how many seconds a time-limited quest
 * stays open and turn that into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AppMenuQuestComponent : AppMonoBehaviourBaseMenuExtend
{
    /// <summary>
    /// Queue name for the requests this menu receives in UpdateRequest; it is also the sender name
    /// and the asset bundle group for chapter assets.
    /// </summary>
    public const string REQUEST_NAME = "AppMenuQuestComponent";
    /// <summary>
    /// Asset bundle group for chapter banners. RequestAssetsUpdateBanner clears and refills only
    /// this group, so chapter assets in REQUEST_NAME are left untouched.
    /// </summary>
    private const string REQUEST_BANNER_NAME = "AppMenuQuestComponentBanner";
    /// <summary>
    /// Asset bundle group for one chapter's section asset. InitializeSection treats a request here
    /// that has not ended as still loading.
    /// </summary>
    private const string REQUEST_QUEST_SECTION = "AppMenuQuestComponentSection";

    /// <summary>
    /// Seconds of the fade-in that starts once a chapter or section list begins sliding in from the
    /// right.
    /// </summary>
    private const float TWEEN_FADE_TIME = 0.2f;

    /// <summary>
    /// The four sub-views are shown one at a time by SetActiveAndEnableObject, according to the
    /// current status: chapter list, section list, support list and departure screen.
    /// </summary>
    [SerializeField]
    private AppMenuQuestChapterComponent CHAPTER;

    [SerializeField]
    private AppMenuQuestSectionComponent SECTION;

    [SerializeField]
    private AppMenuQuestSupportSelectComponent SUPPORT;

    [SerializeField]
    private AppMenuQuestDepartureComponent DEPARTURE;

    /// <summary>
    /// ROOT_PANEL and CAMERA are switched off while the shop or character detail screen is open,
    /// and switched back on when that screen returns. InitFirst stops early when CAMERA is
    /// unassigned.
    /// </summary>
    [SerializeField]
    private GameObject ROOT_PANEL;

    [SerializeField]
    private Camera CAMERA;

    /// <summary>
    /// Panels of the chapter and section lists. Their alpha drops to 0.01 while a list is being
    /// prepared and to 0 just before the slide-in starts.
    /// </summary>
    private UIPanel m_chapter_panel;
    private UIPanel m_section_panel;

    /// <summary>
    /// Request IDs, read from req.detail.req_id in UpdateRequest. InitFirst, Initialize and
    /// InitializeRestore all take the same path: reset, then InitFirst.
    /// </summary>
    public enum eRequestID
    {
        InitFirst = 0,
        Initialize,
        InitializeChapter,
        InitializeSection,
        InitializeHelper,
        InitializeRestore,
        InitializeBannerChapter,
        ShowVirtualMoneyUnUseWin,
        TransTitle,
    }

    /// <summary>
    /// Payload that InitFirst expects. InitFirst casts its info argument to this struct and copies
    /// info into AppStateInfo, so the caller must send a boxed stQuestRestoreInfo.
    /// </summary>
    public struct stQuestRestoreInfo
    {
        public eRequestID id;
        public AppStateInfo.stQuestInfo info;
    }

    /// <summary>
    /// Menu-side quest types. The numbers also serve as keys of m_questList and as AppStateInfo
    /// chapterType values, so they must not be renumbered. ChangeMasterQuestTypeToQuestType maps
    /// master types onto these.
    /// </summary>
    public enum eQuestType
    {
        Story = 1,
        Event = 3,
        Special = 2,
        Guerrilla = 5
    }

    /// <summary>
    /// Records which screen started a stamina recovery or a shop trip. OnSelRecoveryNo,
    /// OnSelRecoveryComp and OnEndShop use it to return to the section list or to run the departure
    /// checks again.
    /// </summary>
    public enum eRecoveryState
    {
        SectionList = 0,    // クエストセクションリスト
        Departure,          // 出撃
        DepartureEnd        // 出撃予約から戻った
    }

    // 所有データ
    private stChapterInfo m_selChapterSectionInfo;
    /// <summary>
    /// The field above holds the chapter picked last (by a list click, a restore or a popup); the
    /// back button and the popup handlers use it. This one holds the chapter whose section assets
    /// were requested, so that OnAssetsSectionDataLoadEnd can find it again.
    /// </summary>
    private stChapterInfo m_reqChapterSectionInfo;

    /// <summary>
    /// Shop screen object, its component, and a flag that its standby callback sets. InitShop
    /// creates them once and Dispose releases them.
    /// </summary>
    private GameObject m_shopObj;
    private AppMenuModuleShop m_shopCom;
    private bool m_isShopStandby;

    /// <summary>
    /// The character detail screen follows the same pattern. It also keeps the detail info and
    /// callbacks that WaitTransDetail passes on once the screen is ready.
    /// </summary>
    private GameObject m_detailObj;
    private AppMenuCharacterDetailComponent m_detailCom;
    private bool m_isDetailStanby;
    private AppMenuCharacterDetailComponent.sDetailInfo m_detailInfo;
    private AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo m_detailCallBack;
    /// <summary>
    /// Over-and-warning check flow that runs after the quest assets load; it is created on first
    /// use.
    /// </summary>
    private AppModuleOverAndWarningCheckFlow m_over_check_flow;
    private AppMenuQuestComponent.eRecoveryState m_recovery_state;
    /// <summary>
    /// Handles of HTTP requests, indexed by eRequestDataID. Each completion callback needs its
    /// handle to read the response.
    /// </summary>
    private int[] m_req;
    /// <summary>
    /// Kept as a field because OnRequestEndReceiveQuest reads its result to build the battle data.
    /// It is reused on every departure.
    /// </summary>
    private AppQuestStartRequest m_questStart_req;

    public delegate void OnSelectEnd();	// 選択されました

    // 列挙
    public enum eRequestDataID
    {
        QuestList = 0,          // クエスト一覧
        Departure = 1,          // 出撃
        RecoverActionPoint = 2, // AP回復
        /// <summary>
        /// Max gives the length of the m_req array.
        /// </summary>
        Max
    }

    // 状態
    private enum eStatus
    {
        /// <summary>
        /// Values of m_rno0. Update, the click handlers and the tween callback all branch on it.
        /// Most input handlers ignore input unless it equals their own Select state, which blocks
        /// double taps.
        /// </summary>
        Invalid = 0,

        WaitInitialize,
        Initialized,

        /// <summary>
        /// Set while the over-and-warning check flow is open; closing that flow moves the status to
        /// WaitInitialize.
        /// </summary>
        WaitCheck,
        WaitRestorePopUp,       // 復帰時のポップアップ有り
        WaitAdvanceNotice,

        // Request
        WaitRequestQuestData,
        WaitAssetsQuestData,
        WaitBannerData,

        // Initialize
        WaitInitializeChapter,
        WaitInitializeBannerChapter,
        WaitInitializeSection,

        // Anim
        WaitSelectChapterTweenIn,
        WaitSelectSectionTweenIn,
        WaitSelectChapterTweenOut,
        WaitSelectSectionTweenOut,

        /// <summary>
        /// Entered while a chapter's section asset is still loading. OnAssetsSectionDataLoadEnd
        /// opens the section list only if the status is still this value.
        /// </summary>
        WaitAssetsSectionData,

        // Select
        SelectChapter,
        SelectSection,

        // Request
        WaitRequestHelperData,

        // Helper
        InitializeSupport,
        WaitInitializeSupport,
        SelectSupport,

        // Departure
        InitializeDeparture,
        WaitInitializeDeparture,
        SelectDeparture,
        WaitRequestCurrentDeck,
        WaitRequestReceiveQuest,

        // ポップアップで遷移
        SelectTransShop,
        /// <summary>
        /// TransSelHelper accepts this state as well as SelectSection, because OnSelRecoveryComp
        /// calls it after the recovery request.
        /// </summary>
        WaitRequestRecovery,
        WaitSelTransShop,
        WaitSelTransDetail,

        // Select
        SelectHelper,           // ヘルパー選択

        SelectQuestFinalConfirm,    // クエストプレイ　選択

        // 他メニュー
        SelectShop,
        SelectDetail,

        // End
        ChangeBattleScene,
        EndMenu

    }

    //    ----------------------------------------------
    public void Dispose()
    {
        // Setting the status to Invalid stops Update from acting. The method then releases the
        // sub-views, the cached shop and detail objects, the HTTP helpers and the quest data. It
        // deletes all three asset bundle groups and unregisters the back button handler. Shop and
        // detail objects go back through AppShareCacheObject, which handed them out.
        m_isInitialized = false;
        SetRno((int)eStatus.Invalid, 0, 0);
        SetMenuStatusID(eMenuStatusID.Invalid);
        m_chapter_panel = null;
        m_section_panel = null;

        if (CHAPTER != null) { CHAPTER.Release(); }
        if (SECTION != null) { SECTION.Release(); }
        if (SUPPORT != null) { SUPPORT.Release(); }
        if (DEPARTURE != null) { DEPARTURE.Release(); }

        if (m_shopCom != null) { m_shopCom.Release(); m_shopCom = null; }
        if (m_shopObj != null) { AppShareCacheObject.Instance().DeleteObject(m_shopObj); m_shopObj = null; }
        if (m_detailCom != null) { m_detailCom.Release(); m_detailCom = null; }
        if (m_detailObj != null) { AppShareCacheObject.Instance().DeleteObject(m_detailObj); m_detailObj = null; }
        if (m_detailCallBack != null) { m_detailCallBack = null; }

        if (m_over_check_flow != null) { m_over_check_flow.Release(); m_over_check_flow = null; }
        if (m_req != null) { m_req = null; }
        if (m_questStart_req != null) { m_questStart_req.Dispose(); m_questStart_req = null; }

        // ClearQuestList also drops the quest, chapter and wave master-data stock caches.
        ClearQuestList();

        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_BANNER_NAME);
        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_QUEST_SECTION);

        GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent(OnBackButtonEvent);
        DeleteButtonEvent();
    }
    //----
    private void ClearQuestList()
    {
        // There is nothing to do before RequestAssetsQuestData has created the dictionary. Each
        // type's Clear works on a dictionary copy, but that copy shares its banner and chapter
        // list objects, so the stored lists are emptied too. The dictionary itself is cleared
        // afterwards.
        if (m_questList == null) { return; }
        for (int i = 0; i < questTypeList.Length; ++i)
        {
            stQuestTypeInfo qr;
            if (!m_questList.TryGetValue(questTypeList[i], out qr)) { continue; }
            qr.Clear();
        }
        m_questList.Clear();

        AppMasterDataCache.ClearStockInfo(AppMasterDataCache.eType.Quest);
        AppMasterDataCache.ClearStockInfo(AppMasterDataCache.eType.QuestCh);
        AppMasterDataCache.ClearStockInfo(AppMasterDataCache.eType.Wave);
    }
    // ----
    public override void InitFirst(object info = null)
    {
        // The quest info from the payload replaces AppStateInfo's. Its chapterType is converted
        // from a master quest type to the menu's eQuestType, so a guerrilla chapter's type becomes
        // Special and later tab and dictionary lookups use menu keys.
        if (m_isInitialized) { return; }

        AppStateInfo.Instance().m_questInfo = ((stQuestRestoreInfo)info).info;

        AppStateInfo.Instance().m_questInfo.chapterType = (int)ChangeMasterQuestTypeToQuestType(AppStateInfo.Instance().m_questInfo.chapterType);

        if (m_isInitialized) { return; }

        // With no camera nothing is set up and the status is left unchanged.
        if (CAMERA == null) { return; }

        // The panel references are taken once here. InitializeChapter, InitSectionMenu and
        // UpdateWaitTween later change their alpha.
        m_chapter_panel = CHAPTER.GetListObject().GetComponent<UIPanel>();
        m_section_panel = SECTION.GetListObject().GetComponent<UIPanel>();

        // ボタンイベント
        DeleteButtonEvent();
        InitializeButtonEvent();

        // Each sub-view receives its callbacks here. The chapter view also receives the quest type
        // stored in AppStateInfo as its starting tab.
        InitializeFirstChapter();
        InitializeFirstSection();
        InitializeFirstSupport();
        InitializeFirstDeparture();

        AppMessageBox.HideTips();
        AppMessageBox.HideIndicator();

        AppMessageBox.HidePurposeTips();
        AppMessageBox.Hide();

        // m_req is created once and then reused. RequestQuestData also creates it if it is
        // missing.
        if (m_req == null) { m_req = new int[(int)eRequestDataID.Max]; }

        GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_HELP_QUEST));

        SetMenuStatusID(eMenuStatusID.Active);

        // The Initialized status makes the next Update call RequestFirstHttp, which starts the
        // load chain.
        m_isInitialized = true;
        SetRno((int)eStatus.Initialized, 0, 0);
    }
    /// <summary>
    /// Does nothing; setup happens in InitFirst, which arrives through the request queue.
    /// </summary>
    public override void Initialize(object info = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null) { }

    //----
    void InitializeCleanChapterSelect(AppStateInfo.stQuestInfo info)
    {
        // クエスト一覧取得後、そのクエスト開始時点のクエストタイプから始めます
        RequestSelectChapter(REQUEST_NAME, (int)eRequestID.InitializeChapter, info.chapterType);
        // The chapter request goes through this menu's own queue, so InitializeChapter runs from
        // UpdateRequest. Tabs stay disabled until then, and WaitInitializeChapter keeps Update
        // idle in the meantime.
        CHAPTER.SetActiveSelectTabAll(false);
        SetRno0((int)eStatus.WaitInitializeChapter);
    }

    //----
    void InitializeCleanSectionSelect(AppStateInfo.stQuestInfo info, bool to_next)
    {
        // Used when returning to the menu with a saved chapter. The chapter view needs the freshly
        // built m_questList before it can look the chapter up. If the lookup does not return a
        // master with the saved ID, the chapter list is shown instead.
        CHAPTER.SetQuestData(m_questList);
        stChapterInfo ch_info = CHAPTER.GetQuestChapterData(info.chapterType, info.chapterID);
        if (ch_info.userInfo.quest_chapter_master != null && ch_info.userInfo.quest_chapter_master.GetId() == info.chapterID)
        {
            // 次へボタン
            if (to_next)
            {
                // With to_next (the NextQuestRestore flag), a popup announces the next chapter
                // when IsWillNextOpen reports it open. The popup's OK handler opens that chapter's
                // sections from m_selChapterSectionInfo.
                stChapterInfo next_chapter = CHAPTER.GetNextQuestChapterData(info.chapterType, info.chapterID);
                if (IsWillNextOpen(next_chapter))
                {
                    // x-c chXX クエスト」が新たに出現しました☆
                    // をIA帰還後に出現するモーダルにて通知する
                    SetRno((int)eStatus.WaitRestorePopUp, 0, 0);
                    AppMessageBox.ShowOK(
                        string.Empty,
                        string.Format(AppLocalize.GetInstance().GetMsg(
                            (int)eLocalizeID.ID_MENU_QUEST_NEXT_CH_OPEN),
                            next_chapter.userInfo.quest_chapter_master.GetName()),

                        new AppMessageBox.stButton(
                            OnNextQuestChOpen),
                        new AppMessageBox.stBoxState("ScaleStart", true, UIWidget.Pivot.TopLeft));
                    m_selChapterSectionInfo = next_chapter;
                    return;
                }
                else
                {
                    // 一部ストーリー限定
                    if (info.chapterType == (int)eQuestType.Story)
                    {
                        string advice_notice_msg = AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_ADVANCE_NOTICE);
                        // For a Story chapter at index 0 of its list, the advance notice appears
                        // only if its message is non-empty and every section has clear_rank above
                        // 0. For example, ranks {1, 2, 0} stop the loop at the third section and
                        // the notice is skipped.
                        if (advice_notice_msg != null && advice_notice_msg != string.Empty && CHAPTER.GetQuestChapterDataIndex(info.chapterType, info.chapterID) == 0)
                        {
                            // セクション全クリアしてたら
                            bool is_ac = true;
                            for (int i = 0; i < ch_info.sectionList.GetCount(); ++i)
                            {
                                stSectionInfo sec_info = ch_info.sectionList[i];
                                if (sec_info.userInfo.clear_rank <= 0)
                                {
                                    is_ac = false;
                                    break;
                                }
                            }
                            if (is_ac)
                            {
                                SetRno((int)eStatus.WaitAdvanceNotice, 0, 0);
                                AppMessageBox.ShowOK(
                                    string.Empty,
                                    advice_notice_msg,

                                    new AppMessageBox.stButton(
                                        OnAdvanceNotice),
                                    new AppMessageBox.stBoxState("ScaleStart", true));
                                m_selChapterSectionInfo = ch_info;
                                return;
                            }
                        }
                    }
                }
            }

            // No popup is needed, so the saved chapter's section list opens directly.
            m_selChapterSectionInfo = ch_info;
            InitializeSection(ch_info);
        }
        else
        {
            InitializeCleanChapterSelect(info);
        }
    }
    /// <summary>
    /// 'chXX が出現しました' の条件チェック
    /// </summary>
    /// <returns></returns>
    private bool IsWillNextOpen(stChapterInfo next)
    {
        // The next chapter counts as open only if several conditions hold. It must have a master
        // and at least one section, and its last section must list open-condition quest IDs. Every
        // one of those IDs must appear in the user's quest list with a clear rank above 0. For
        // example, IDs {A, B} with only A cleared return false at B; an empty ID list returns
        // false at the first check.
        if (next.userInfo.quest_chapter_master != null && next.sectionList != null && next.sectionList.GetCount() > 0)
        {
            stSectionInfo sec = next.sectionList[next.sectionList.GetCount() - 1];
            if (sec.userInfo.quest_section_master != null && sec.userInfo.quest_section_master.GetOpenCondQuestIds().Count > 0)
            {
                // 本日からOK
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        stSectionInfo last_sec = next.sectionList[next.sectionList.GetCount() - 1];
        List<int> questIds = last_sec.userInfo.quest_section_master.GetOpenCondQuestIds();
        for (int i = 0; i < questIds.Count; ++i)
        {
            bool is_found = false;
            // A linear search over the user's quest list, repeated for each condition ID.
            for (int j = 0; j < AppApplicationManager.GetUserDataInstance().GetQuestList().Count; ++j)
            {
                if (AppApplicationManager.GetUserDataInstance().GetQuestList()[j].GetQuestId() == questIds[i]
                    && AppApplicationManager.GetUserDataInstance().GetQuestList()[j].GetClearRank() > 0)
                {
                    is_found = true;
                    break;
                }
            }
            if (!is_found) { return false; }
        }
        return true;
    }
    //----
    private void InitializeButtonEvent()
    {
        // Registers the sub-views' handlers and this menu's back-button handler. Dispose and
        // DeleteButtonEvent undo these registrations.
        CHAPTER.InitializeButtonEvent();
        SECTION.InitializeButtonEvent();
        SUPPORT.InitializeButtonEvent();
        DEPARTURE.InitializeButtonEvent();

        //-----
        GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnBackButtonEvent);
    }
    /// <summary>
    /// OK handlers of the two restore popups. The chapter was stored in m_selChapterSectionInfo
    /// before the popup opened.
    /// </summary>
    private void OnNextQuestChOpen()
    {
        InitializeSection(m_selChapterSectionInfo);
    }
    private void OnAdvanceNotice()
    {
        InitializeSection(m_selChapterSectionInfo);
    }
    //----
    private void InitializeFirstChapter()
    {
        // The chapter view starts on the tab for the quest type held in AppStateInfo. It reports
        // tab clicks, tab presses during tweens and list clicks back to this menu.
        AppMenuQuestChapterComponent.stSettingInfo set;
        set = new AppMenuQuestChapterComponent.stSettingInfo();

        set.quest_type = (AppMenuQuestComponent.eQuestType)AppStateInfo.Instance().m_questInfo.chapterType;
        set.func_tab = OnChapterTabClick;
        set.func_tab_sel = OnChapterTabSelect;
        set.func_list = OnChapterListClick;

        CHAPTER.Initialize(set);
    }
    //----
    private void InitializeChapter(int chapter_type)
    {
        // The status is set to SelectChapter first, because SetActiveAndEnableObject picks the
        // visible sub-view from it; here that is the chapter list alone.
        SetRno((int)eStatus.SelectChapter, 0, 0);
        SetActiveAndEnableObject();
        AppStateInfo.Instance().m_questInfo.chapterType = chapter_type;
        CHAPTER.SetQuestData(m_questList);

		// When the chapter view reports that a tween will run, the panel is held nearly
		// transparent and the status waits for OnTweenEnd; otherwise it stays SelectChapter.
		// IsBannerQuick returns true, so banners are shown now rather than after the tween.
		if (CHAPTER.SetQuestType(chapter_type, OnTweenEnd))
		{
            m_chapter_panel.alpha = 0.01f;

            if (IsBannerQuick())
            {
    			CHAPTER.ShowBanner();
		    }
            SetRno((int)eStatus.WaitSelectChapterTweenIn, 0, 0);
		}

		CHAPTER.SetActiveSelectTabAll(true);
    }

    //----
    private void InitializeBannerChapter(int chapter_type)
    {
        // IsTabChangeBannerReq returns false, so no banner reload happens.
        // OnAssetsChapterBannerDataLoadEnd runs at once, hides the filters and calls
        // InitializeChapter within this same call.
        SetRno((int)eStatus.WaitInitializeBannerChapter, 0, 0);
        AppStateInfo.Instance().m_questInfo.chapterType = chapter_type;

        if (IsTabChangeBannerReq())
        {
            RequestAssetsUpdateBanner((eQuestType)chapter_type, OnAssetsChapterBannerDataLoadEnd, OnEndChapterBannerAssetLoad);
        }
        else
        {
            OnAssetsChapterBannerDataLoadEnd();
        }
    }

    //----
    private void OnChapterTabSelect(int request_type)
    {
        // A tab pressed while a list tween is running cuts that list's fade to zero at once and
        // forces SelectChapter. OnChapterTabClick's status guard then no longer rejects the tab.
        switch ((eStatus)m_rno0)
        {
            case eStatus.WaitSelectChapterTweenIn:
                aeGameObject.GetComponent<aeUITableViewComponent>(CHAPTER.GetListObject()).StartFade(0.0f, 0.0f);
                SetRno((int)eStatus.SelectChapter, 0, 0);
                break;

            case eStatus.WaitSelectSectionTweenIn:
                aeGameObject.GetComponent<aeUITableViewComponent>(SECTION.GetListObject()).StartFade(0.0f, 0.0f);
                SetRno((int)eStatus.SelectChapter, 0, 0);
                break;

            case eStatus.WaitSelectChapterTweenOut:
                aeGameObject.GetComponent<aeUITableViewComponent>(CHAPTER.GetListObject()).StartFade(0.0f, 0.0f);
                SetRno((int)eStatus.SelectChapter, 0, 0);
                break;

            case eStatus.WaitSelectSectionTweenOut:
                aeGameObject.GetComponent<aeUITableViewComponent>(SECTION.GetListObject()).StartFade(0.0f, 0.0f);
                SetRno((int)eStatus.SelectChapter, 0, 0);
                break;
        }
    }

    //----
    private int m_change_tab_wait_count;
    /// <summary>
    /// m_change_tab_wait_count is the frame counter for UpdateWaitInitializeBannerChapter; each tab
    /// click resets it.
    /// </summary>
    private void OnChapterTabClick(int request_type)
    {
        // Accepted only after initialization and only in SelectChapter. The list is reset, the
        // tabs are locked and a clear filter blocks input. The type switch is queued as
        // InitializeBannerChapter for UpdateRequest to pick up.
        if (!m_isInitialized) { return; }
        if (m_rno0 != (int)eStatus.SelectChapter)
        {
            return;
        }// 複数タブ対策

        // 消さないとTweenEndされず遷移しないので
        CHAPTER.ResetList(false);
        CHAPTER.SetActiveSelectTabAll(false);

        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Clear, GlobalMenu.eFrontFilterFlgID.Normal, null);
        m_change_tab_wait_count = 0;
        RequestSelectChapter(REQUEST_NAME, (int)eRequestID.InitializeBannerChapter, request_type);
        SetRno0((int)eStatus.WaitInitializeChapter);
    }

    //----
    private void OnChapterListClick(GameObject obj)
    {
        if (m_rno0 != (int)eStatus.SelectChapter)
        {
            return;
        }// 複数クリック対策
        // The clicked item's chapter becomes the selection before the date check, because
        // CheckQuestPlayDate reads m_selChapterSectionInfo.
        m_selChapterSectionInfo = aeGameObject.GetComponent<AppMenuQuestChapterItemComponent>(obj).GetQuestChapterInfo();

        // For a chapter that cannot be played now, a notice appears. Its OK handler,
        // OnSelDateClose, rebuilds all quest data and assets.
        if (!CheckQuestPlayDate())
        {
            AppMessageBox.ShowOK(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_LIMIT_PLAY), new object[] { }),

                new AppMessageBox.stButton(
                    OnSelDateClose),
                new AppMessageBox.stBoxState("ScaleStart", true));

            return;
        }

        // Loading of the section asset starts during the slide-out. RequestAssetsSection returns
        // early if the stored copy already has its asset, and InitializeSection waits if the load
        // has not ended.
        if (m_selChapterSectionInfo.assetsInfo.data == null)
        {
            RequestAssetsSection(m_selChapterSectionInfo);
        }
        // The chapter list slides to x = -1280 and fades out over 0.3 s. OnTweenEnd, seeing
        // WaitSelectChapterTweenOut, then queues InitializeSection with the selected chapter.
        aeGameObject.GetComponent<aeUITableViewComponent>(CHAPTER.GetListObject()).StartTween(Vector3.zero, new Vector3(-1280.0f, 0.0f, 0.0f));
        aeGameObject.GetComponent<aeUITableViewComponent>(CHAPTER.GetListObject()).StartFade(0.0f, 0.3f);
        CHAPTER.HideBanner();
        CHAPTER.SetEventStatusInvalid();

        if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
        {
            // ナビ消去
            AppModuleNavi.HideStayNavi();
        }

        SetRno((int)eStatus.WaitSelectChapterTweenOut, 0, 0);
    }
    //----
    private void InitializeFirstSection()
    {
        // The section view reports only list clicks.
        AppMenuQuestSectionComponent.stSettingInfo set;
        set = new AppMenuQuestSectionComponent.stSettingInfo();
        set.func_list = OnSectionListClick;
        SECTION.Initialize(set);
    }
    //----
    private void InitializeSection(stChapterInfo info)
    {
        // While REQUEST_QUEST_SECTION has not ended, only the status changes, and
        // OnAssetsSectionDataLoadEnd opens the list later. A chapter whose asset is already set
        // opens at once. Otherwise the chapter is looked up by ID in m_questList, whose stored
        // copy may already hold the asset. That asset is used if present; if not, a section load
        // starts.
        if (!AppMenuAssetBundleRequest.Instance().IsEnd(REQUEST_QUEST_SECTION))
        {
            SetRno((int)eStatus.WaitAssetsSectionData, 0, 0);
            return;
        }
        if (info.assetsInfo.data == null)
        {
            // m_questList is keyed by menu type, so the master type is converted first.
            int questType = (int)ChangeMasterQuestTypeToQuestType(info.userInfo.quest_chapter_master.GetQuestType());
            stQuestTypeInfo qr;
            //??? 謎の小細工でタブ間でデータ共有する.
            if (m_questList.TryGetValue(questType, out qr))
            {
                stChapterInfo same_info;
                same_info = new stChapterInfo();
                int i = 0;
                for (; i < qr.chapterList.GetCount(); ++i)
                {
                    same_info = qr.chapterList[i];
                    if (same_info.userInfo.quest_chapter_master.GetId() != info.userInfo.quest_chapter_master.GetId())
                    {
                        continue;
                    }
                    break;
                }
                if (i < qr.chapterList.GetCount())
                {
                    if (same_info.assetsInfo.data == null)
                    {
                        SetRno((int)eStatus.WaitAssetsSectionData, 0, 0);
                        RequestAssetsSection(info);
                    }
                    else
                    {
                        InitSectionMenu(same_info);
                    }
                    return;
                }
            }
        }
        else { InitSectionMenu(info); return; }
    }

    //----
    private void InitSectionMenu(stChapterInfo info)
    {
        // The status changes to WaitSelectSectionTweenIn before SetActiveAndEnableObject, so that
        // only the section view is shown. chMaster is stored because the one-argument
        // GetQuestLimitTime reads it. If SetQuestList starts no tween, the list is usable at once
        // in SelectSection.
        SECTION.SetQuestData(info.userInfo.quest_chapter_master);
        SetRno((int)eStatus.WaitSelectSectionTweenIn, 0, 0);
        SetActiveAndEnableObject();
        AppStateInfo.Instance().m_questInfo.chMaster = info.userInfo.quest_chapter_master;
		if (SECTION.SetQuestList(info.sectionList, OnTweenEnd))
		{
			m_section_panel.alpha = 0.01f;
		}
		else
		{
			SetRno((int)eStatus.SelectSection, 0, 0);
		}
    }
    //----
    private void OnSectionListClick(GameObject obj)
    {
        if (m_rno0 != (int)eStatus.SelectSection) { return; }// 複数クリック対策
        // The chosen quest is written into AppStateInfo before the checks run. Both stamina checks
        // read m_questInfo.master, and the quest start request later sends its ID.
        AppQuestMasterData masterData = aeGameObject.GetComponent<AppMenuQuestSectionItemComponent>(obj).GetQuestChMasterData();

        // ストーリーの名残が..
        AppStateInfo.Instance().m_questInfo.chapterType = (int)ChangeMasterQuestTypeToQuestType(masterData.GetQuestType());
        AppStateInfo.Instance().m_questInfo.chapterID = masterData.GetQuestChId();
        AppStateInfo.Instance().m_questInfo.sectionID = masterData.GetId();
        AppStateInfo.Instance().m_questInfo.master = masterData;

        // The checks run in this order. A quest costing more than the maximum stamina can never
        // start, so an OK notice returns to the section list. A lack of current stamina offers
        // recovery. Otherwise the list slides out towards support selection.
        if (!CheckQuestPlayMaxStamina())
        {
            m_recovery_state = eRecoveryState.SectionList;
            AppMessageBox.ShowOK(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_RECOVERY_MAX), new object[] { }),

                new AppMessageBox.stButton(
                    OnSelRecoveryNo),
                new AppMessageBox.stBoxState("ScaleStart", true));
        }
        else if (!CheckQuestPlayStamina())
        {
            m_recovery_state = eRecoveryState.SectionList;
            AppMessageBox.ShowConfirmWithBusiness(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_EN_ACCEL), AppApplicationManager.GetUserDataInstance().GetStaminaMax()),

                new AppMessageBox.stButton(
                    OnSelRecoveryYes,
                    AppMessageBox.stButton.eType.Yes),

                new AppMessageBox.stButton(
                    OnSelRecoveryNo,
                    AppMessageBox.stButton.eType.No),
                new AppMessageBox.stBoxState("ScaleStart", true),null,true);
        }
        else
        {
            if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
            {
                // ナビ消去
                AppModuleNavi.HideStayNavi();
            }
            SECTION.HideBargain();
            SECTION.HideChangeViewButton();
            TransSelHelper();
        }
    }

    private void TransSelHelper()
    {
        // Slides the section list out to the left. OnTweenEnd then calls TransHelperSelect.
        if (m_rno0 != (int)eStatus.SelectSection && m_rno0 != (int)eStatus.WaitRequestRecovery) { return; }
        aeGameObject.GetComponent<aeUITableViewComponent>(SECTION.GetListObject()).StartTween(Vector3.zero, new Vector3(-1280.0f, 0.0f, 0.0f));
        aeGameObject.GetComponent<aeUITableViewComponent>(SECTION.GetListObject()).StartFade(0.0f, 0.3f);
        SetRno((int)eStatus.WaitSelectSectionTweenOut, 0, 0);
    }
    //----
    void InitializeFirstSupport()
    {
        // OnSupportStandby moves the status to SelectSupport, which both tap handlers require. A
        // tap picks the helper and a long tap opens character detail.
        AppMenuQuestSupportSelectComponent.stSettingInfo set;
        set = new AppMenuQuestSupportSelectComponent.stSettingInfo();

        set.func_tap = OnSupportListClick;
        set.func_standby = OnSupportStandby;
        set.func_long_tap = OnSupportListLongTap;

        SUPPORT.Initialize(set);
    }

    //----
    void OnSupportStandby()
    {
        SetRno((int)eStatus.SelectSupport, 0, 0);
    }

    void OnSupportListClick(GameObject obj)
    {
        // The item is found with GetParentComponent from the tapped object. If an item is found,
        // its unit becomes the helper in AppStateInfo, and the InitializeDeparture status makes
        // the next Update call InitializeDeparture().
        if (m_rno0 != (int)eStatus.SelectSupport) { return; }

        GlobalMenu.AppGlobalMenu.Instance().HideHelp();

        AppMenuQuestSupportSelectItemComponent item = aeGameObject.GetParentComponent<AppMenuQuestSupportSelectItemComponent>(obj);
        if (item != null)
        {
            AppStateInfo.Instance().m_selHelperInfo.unitInfo = item.GetUnitInfo();
            SetRno((int)eStatus.InitializeDeparture, 0, 0);
        }
    }

    void OnSupportListLongTap(GameObject obj)
    {
        // Opens the detail screen in OtherMenu mode for the support unit. Backing out returns
        // through OnBackDetailCaseSelSupport to SelectSupport.
        if (m_rno0 != (int)eStatus.SelectSupport) { return; }
        AppMenuQuestSupportSelectItemComponent item = aeGameObject.GetParentComponent<AppMenuQuestSupportSelectItemComponent>(obj);
        if (item != null)
        {
            GlobalMenu.AppGlobalMenu.Instance().HideHelp();

            AppMenuCharacterDetailComponent.sUnitDetailInfo set_info;
            set_info = new AppMenuCharacterDetailComponent.sUnitDetailInfo();
            set_info.unitInfo = item.GetUnitInfo();
            set_info.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

            AppMenuCharacterDetailComponent.sDetailInfo set;
            set = new AppMenuCharacterDetailComponent.sDetailInfo();
            set.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
            set.unitDetailInfo = set_info;

            cCallbackInfo call = new cCallbackInfo();
            call.onInitialized = OnInitializedDetail;
            call.onSelBackEnd = OnBackDetailCaseSelSupport;
            call.onSelEnd = OnEndDetail;
            call.onStandby = OnDetailStandby;

            OnSelTransDetail(set, call);
        }
    }
    //----
    private void InitializeFirstDeparture()
    {
        // The departure view receives this menu's camera and reports standby, the departure press
        // and long taps.
        AppMenuQuestDepartureComponent.stSettingInfo set;
        set = new AppMenuQuestDepartureComponent.stSettingInfo();

        set.func_departure = OnDepartureEnd;
        set.func_standby = OnDepartureStandby;
        set.func_longtap = OnDepartureListLongTap;

        set.camera = CAMERA;

        DEPARTURE.Initialize(set);
    }
    //----
    private void InitializeDeparture()
    {
        // Runs while the status is InitializeDeparture, so SetActiveAndEnableObject shows the
        // departure view. After DEPARTURE.Request the status waits for OnDepartureStandby.
        SetActiveAndEnableObject();
        SetRno((int)eStatus.WaitInitializeDeparture, 0, 0);
        DEPARTURE.Request();
    }
    //----
    void OnDepartureStandby()
    {
        SetRno((int)eStatus.SelectDeparture, 0, 0);
    }
    //----
    void OnDepartureEnd(GameObject obj)
    {
        // Also called with a null object after a shop visit or a stamina recovery. Those callers
        // set SelectDeparture first, so this guard passes and every check runs again.
        if (m_rno0 != (int)eStatus.SelectDeparture)
        {
            return;
        }
        // 日付チェック
        if (!CheckQuestPlayDate())
        {
            AppMessageBox.ShowOK(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_LIMIT_PLAY), new object[] { }),

                new AppMessageBox.stButton(
                    OnSelDateClose),
                new AppMessageBox.stBoxState("ScaleStart", true));
            return;
        }

        // マックススタミナムリダメ
        if (!CheckQuestPlayMaxStamina())
        {
            // Unlike the section-list case, this notice has no handler, so the status simply stays
            // SelectDeparture.
            AppMessageBox.ShowOK(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_RECOVERY_MAX), new object[] { }),

                new AppMessageBox.stButton(
                    null),
                new AppMessageBox.stBoxState("ScaleStart", true));
            return;
        }

        // When current stamina is too low, recovery is offered with m_recovery_state set to
        // Departure, so a later success or a return from the shop runs this method again.
        if (!CheckQuestPlayStamina())
        {
            m_recovery_state = eRecoveryState.Departure;
            AppMessageBox.ShowConfirmWithBusiness(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_EN_ACCEL), AppApplicationManager.GetUserDataInstance().GetStaminaMax()),

                new AppMessageBox.stButton(
                    OnSelRecoveryYes,
                    AppMessageBox.stButton.eType.Yes),

                new AppMessageBox.stButton(
                    OnSelRecoveryNo,
                    AppMessageBox.stButton.eType.No),
                new AppMessageBox.stBoxState("ScaleStart", true),null,true);
        }
        else
        {
            // カレントデッキがちゃうならまずデッキ変更
            if (AppApplicationManager.GetUserDataInstance().GetCurDeckIdx() != DEPARTURE.GetSelDeckIndex())
            {
                // The user's current deck index differs from the deck chosen here, so the current
                // deck is updated first; success chains into RequestReceiveQuest.
                RequestCurrentDeck();
            }
            else
            {
                RequestReceiveQuest();
            }
        }
    }
    //----
    private void OnDepartureListLongTap(GameObject obj)
    {
        // Follows the same detail flow as the support long tap, but backing out returns to
        // SelectDeparture through OnBackDetailCaseDeparture.
        if (m_rno0 != (int)eStatus.SelectDeparture) { return; }
        AppMenuQuestDepartureUnitItemComponent item = aeGameObject.GetParentComponent<AppMenuQuestDepartureUnitItemComponent>(obj);
        if (item != null)
        {
            AppMenuCharacterDetailComponent.sUnitDetailInfo set_info;
            set_info = new AppMenuCharacterDetailComponent.sUnitDetailInfo();
            set_info.unitInfo = item.GetUnitInfo();
            set_info.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

            AppMenuCharacterDetailComponent.sDetailInfo set;
            set = new AppMenuCharacterDetailComponent.sDetailInfo();
            set.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
            set.unitDetailInfo = set_info;

            cCallbackInfo call = new cCallbackInfo();
            call.onInitialized = OnInitializedDetail;
            call.onSelBackEnd = OnBackDetailCaseDeparture;
            call.onSelEnd = OnEndDetail;
            call.onStandby = OnDetailStandby;

            OnSelTransDetail(set, call);
        }
    }
    //----
    private bool InitShop()
    {
        // The shop is created once from the shared cache and set up through a queued InitFirst
        // request; its standby callback later sets m_isShopStandby. The menu mode is forced to
        // SellOnly and the popup camera sits at x = -10000. Later calls, with the object already
        // present, only return true.
        if (m_shopObj == null)
        {
            m_shopObj = AppShareCacheObject.Instance().GetObject("Prefabs/Menu/Shop/ShopMenuRoot");
            m_shopObj.SetActive(true);
            m_shopCom = m_shopObj.GetComponent<AppMenuModuleShop>();
            m_shopCom.SetDefault();
            m_isShopStandby = false;
            {
                AppMenuModuleShop.sSettingInfo set;
                set = new AppMenuModuleShop.sSettingInfo();
                set.mainCamPos = Vector3.zero;
                set.popupCamPos = new Vector3(-10000.0f, 0.0f, 0.0f);
                set.isBg = true;
                set.camDepth = 1;
                set.menuMode = AppMenuModuleShop.eMenuMode.SellOnly;// 売却モード強制変更
                set.standbyPrg = OnShopStandby;
                set.initializedPrg = OnInitializedShop;
                set.backEndPrg = OnBackShop;
                set.endPrg = OnEndShop;
                AppRequestInfo.Instance().Add(REQUEST_NAME, AppMenuModuleShop.REQUEST_NAME, (int)AppMenuModuleShop.eRequestID.InitFirst, set);
            }
        }
        return true;
    }

    void OnSelTransShop()
    {
        // Hides this menu's panel and camera while the shop is open. In WaitSelTransShop, Update
        // keeps polling WaitTransShop until the shop reports standby.
        ROOT_PANEL.SetActive(false);
        CAMERA.enabled = false;

        InitShop();
        SetRno((int)eStatus.WaitSelTransShop, 0, 0);
    }

    void WaitTransShop()
    {
        // Runs each frame in WaitSelTransShop. Once standby is seen, the shop is reset and
        // initialized, and SelectShop lets OnEndShop act.
        if (m_isShopStandby)
        {
            m_shopObj.SetActive(true);
            m_shopCom.SetDefault();
            m_shopCom.Initialize();
            SetRno((int)eStatus.SelectShop, 0, 0);
        }
    }

    void OnShopStandby(object data)
    {
        m_isShopStandby = true;
    }

    void OnInitializedShop(object data) { }

    void OnBackShop(object data) { }

    void OnEndShop(object data)
    {
        // Ignored unless the shop was opened from this menu. It restores the global menu, the
        // camera and the panel, then returns according to m_recovery_state: to the section list,
        // or to the departure checks again.
        if (m_rno0 != (int)eStatus.SelectShop) { return; }

        GlobalMenu.AppGlobalMenu.Instance().Show();
        CAMERA.enabled = true;
        ROOT_PANEL.SetActive(true);

        switch (m_recovery_state)
        {
            case eRecoveryState.SectionList:
                // If the section list still has child items, it is shown as it is. Otherwise the
                // saved chapter is rebuilt through InitializeCleanSectionSelect.
                if (SECTION.GetListObject().transform.childCount > 0)
                {
                    //クエストセクションロックがあった場合、チャプター一覧に戻るようにする
                    SetRno((int)eStatus.SelectSection, 0, 0);
                }
                else
                {
                    //無いならクエストチャプター一覧に戻る
                    InitializeCleanSectionSelect(AppStateInfo.Instance().m_questInfo, false);
                }
                break;
            case eRecoveryState.Departure:
                SetRno((int)eStatus.SelectDeparture, 0, 0);
                OnDepartureEnd(null);
                break;
        }
    }

    //----
    private bool InitDetail()
    {
        // Follows the same lazy pattern as InitShop, but uses the menu object cache.
        // m_isDetailStanby is cleared only when the object is created, so on every later opening
        // WaitTransDetail finds it already true.
        if (m_detailObj == null)
        {
            m_detailObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
            m_detailObj.SetActive(true);
            m_detailCom = m_detailObj.GetComponent<AppMenuCharacterDetailComponent>();
            m_detailCom.SetDefault();
            m_isDetailStanby = false;
            {
                AppMenuCharacterDetailComponent.sSettingInfo set;
                set = new AppMenuCharacterDetailComponent.sSettingInfo();
                set.standbyPrg = OnDetailStandby;
                set.initializedPrg = OnInitializedDetail;
                set.backEndPrg = OnBackDetail;
                set.endPrg = OnEndDetail;
                AppRequestInfo.Instance().Add(
                    REQUEST_NAME,
                    AppMenuCharacterDetailComponent.REQUEST_NAME,
                    (int)AppMenuCharacterDetailComponent.eRequestID.InitFirst,
                    set
                    );
            }
        }
        return true;
    }

    //----
    private void OnSelTransDetail(
        AppMenuCharacterDetailComponent.sDetailInfo data,
        AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo call)
    {
        // Hides this menu and keeps the detail info and callbacks for WaitTransDetail, which hands
        // them over once the detail screen reports standby.
        ROOT_PANEL.SetActive(false);
        CAMERA.enabled = false;

        m_detailInfo = data;
        m_detailCallBack = call;

        AppApplicationManager.SetActiveBackKey(true);

        InitDetail();
        SetRno((int)eStatus.WaitSelTransDetail, 0, 0);
    }
    //----
    void WaitTransDetail()
    {
        // Polled each frame in WaitSelTransDetail. The detail screen receives the data and
        // callbacks stored by OnSelTransDetail, and SelectDetail lets the back handlers act.
        if (m_isDetailStanby)
        {
            m_detailObj.SetActive(true);

            m_detailCom.SetDefault();
            m_detailCom.Initialize(m_detailInfo, m_detailCallBack);
            SetRno((int)eStatus.SelectDetail, 0, 0);
        }
    }

    //    ----------
    void OnDetailStandby(object data)
    {
        m_isDetailStanby = true;
    }
    /// <summary>
    /// The detail screen requires these callbacks, but this menu has nothing to do in them.
    /// </summary>
    void OnInitializedDetail(object data) { }
    void OnBackDetail(object data) { }
    void OnEndDetail(object data) { }
    //    ----------
    void OnBackDetailCaseSelSupport(object data)
    {
        // Acts only in SelectDetail. It restores the support help text, the global menu and this
        // menu's view. During the forced first story quest, the support navi is shown again and
        // the back button is hidden.
        if (m_rno0 != (int)eStatus.SelectDetail) { return; }

        GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_HELP_SUPPORT));
        GlobalMenu.AppGlobalMenu.Instance().Show();
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

        if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
        {
            // ナビ
            SUPPORT.ShowSupportSelectNavi();
            GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
            AppApplicationManager.SetActiveBackKey(false);
        }

        CAMERA.enabled = true;
        ROOT_PANEL.SetActive(true);

        SetRno0((int)eStatus.SelectSupport);
    }
    //    ----------
    void OnBackDetailCaseDeparture(object data)
    {
        // The departure version of the same return. It restores the player and phone info and, in
        // the forced first story quest, the departure navi.
        if (m_rno0 != (int)eStatus.SelectDetail) { return; }
        GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

        if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
        {
            //ナビ
            DEPARTURE.ShowDepartureNavi();
            GlobalMenu.AppGlobalMenu.Instance().HideBackButton();
            AppApplicationManager.SetActiveBackKey(false);
        }

        CAMERA.enabled = true;
        ROOT_PANEL.SetActive(true);

        SetRno0((int)eStatus.SelectDeparture);
    }

    //----
    public static eQuestType ChangeMasterQuestTypeToQuestType(int type)
    {
        // Maps a master quest type to a menu tab type. Grla becomes Special and unknown values
        // become Story, so every chapter lands under one of the three keys used in m_questList.
        switch ((AppDataConst.eQuestType)type)
        {
            case AppDataConst.eQuestType.Story: return eQuestType.Story;
            case AppDataConst.eQuestType.Special: return eQuestType.Special;
            case AppDataConst.eQuestType.Event: return eQuestType.Event;
            case AppDataConst.eQuestType.Grla: return eQuestType.Special;//ゲリラクエストはスペシャルにしちゃう
            default: return eQuestType.Story;
        }
    }

    //----
    private eQuestType ChangeTabIndexToQuestType(int index)
    {
        // Tab indexes 0, 1 and 2 give Story, Event and Special; any other index falls back to
        // Story.
        switch (index)
        {
            case 0: return eQuestType.Story;
            case 1: return eQuestType.Event;
            case 2: return eQuestType.Special;
        }
        return eQuestType.Story;
    }

    //----
    public static bool IsLimitTimeQuestWdays(AppQuestChMasterData chapterData)
    {
        // Returns true as soon as one listed value is a real weekday. Values outside Sun..Sat are
        // ignored, and a null or empty list gives false.
        List<int> lst = chapterData.GetQuestCondWdays();
        if (lst != null)
        {
            for (int i = 0; i < lst.Count; ++i)
            {
                switch ((AppDataConst.eWday)lst[i])
                {
                    case AppDataConst.eWday.Sun:
                    case AppDataConst.eWday.Mon:
                    case AppDataConst.eWday.Tue:
                    case AppDataConst.eWday.Wed:
                    case AppDataConst.eWday.Thu:
                    case AppDataConst.eWday.Fri:
                    case AppDataConst.eWday.Sat:
                        return true;
                }
            }
        }
        return false;
    }
    public static bool IsLimitTimeQuest(AppQuestChMasterData chapterData)
    {
        // A chapter is time-limited if it is guerrilla, bound to weekdays, or published with an
        // expiration; null counts as unlimited.
        if (chapterData == null) { return false; }
        if (IsGuerrillaQuest(chapterData)) { return true; }
        if (IsLimitTimeQuestWdays(chapterData)) { return true; }
        if (chapterData.GetPublishType() == (int)AppDataConst.ePublishType.UseExpiration) { return true; }
        return false;
    }
    public static bool IsGuerrillaQuest(AppQuestChMasterData chapterData)
    {
        if (chapterData == null) { return false; }
        if (chapterData.GetQuestType() == (int)AppDataConst.eQuestType.Grla) { return true; }
        return false;
    }
    //----
    public static float GetQuestLimitTime(System.DateTime nowTime)
    {
        // Uses the chapter master stored by InitSectionMenu, with the dataTime stamped in
        // RequestAssetsQuestData as the base time.
        return GetQuestLimitTime(AppStateInfo.Instance().m_questInfo.chMaster, AppStateInfo.Instance().m_questInfo.dataTime, nowTime);
    }
    //----
    public static float GetQuestLimitTime(AppQuestChMasterData chapterData, System.DateTime baseTime, System.DateTime nowTime)
    {
        // Returns the seconds left, choosing in this order: 0 for null or unlimited chapters, the
        // guerrilla window, the weekday window measured from baseTime, or the close date minus
        // nowTime. Only the guerrilla and weekday paths return float.MinValue or clamp at 0; the
        // close-date result can be negative.
        if (chapterData == null) { return 0.0f; }
        if (!IsLimitTimeQuest(chapterData)) { return 0.0f; }// 無期限クエストのみなら

        if (IsGuerrillaQuest(chapterData)) { return GetGuerrillaQuestLimit(chapterData, nowTime); }

        if (IsLimitTimeQuestWdays(chapterData)) { return GetDayOfTheWeekLimit(baseTime, nowTime, chapterData); }
        else { return (float)AppModuleDateTimeHelper.GetDateTime(chapterData.GetCloseDate()).Subtract(nowTime).TotalSeconds; }
    }
    //----
    private static float GetNextDayLimit(System.DateTime baseTime, System.DateTime nowTime)
    {
        // Seconds from nowTime to 23:59 on baseTime's day, clamped at 0. For example, baseTime and
        // nowTime both at 15:30 give 23:59 − 15:30 = 8 h 29 min = 30540 s.
        System.TimeSpan diff_date = new TimeSpan();

        System.DateTime next_day = GetAfterDay(baseTime, 1);
        next_day = next_day.Subtract(new TimeSpan(0, 1, 0));  // 当日の23：59まで表示
        diff_date = next_day.Subtract(nowTime);
        float limit = (float)diff_date.TotalSeconds;
        if (limit < 0.0f) { limit = 0.0f; }
        return limit;
    }
    //----
    private static float GetDayOfTheWeekLimit(System.DateTime baseTime, System.DateTime nowTime, AppQuestChMasterData chMaster)
    {
        // Finds when baseTime's open day ends. The weekday name is formatted with the en-US
        // culture, so the case labels match whatever the device culture is. On Saturday with Sat
        // or Sun listed, the close is two midnights later; on Sunday, one. Any other listed day
        // closes at the next midnight. An unlisted day, or a null master, returns float.MinValue.
        if (chMaster == null) { return float.MinValue; }

        string wday_str = baseTime.ToString("ddd", new CultureInfo("en-US"));
        float limit = float.MinValue;

        //';' Sat, Sun, Mon, Tue, Wed, Thu, Fri'
        System.DateTime close_date = System.DateTime.MaxValue;
        System.TimeSpan diff_date = new TimeSpan();
        switch (wday_str)
        {
            case "Sat":
            case "Sun":
                if (chMaster.GetQuestCondWdays().Contains((int)AppDataConst.eWday.Sat)
                    || chMaster.GetQuestCondWdays().Contains((int)AppDataConst.eWday.Sun))
                {
                    // 土曜開催で日越えないの判定
                    if (wday_str == "Sat")
                    {
                        close_date = GetAfterDay(baseTime, 2);
                    }
                    else
                    {
                        close_date = GetAfterDay(baseTime, 1);
                    }
                }
                break;
            case "Mon":
                if (chMaster.GetQuestCondWdays().Contains((int)AppDataConst.eWday.Mon))
                {
                    close_date = GetAfterDay(baseTime, 1);
                }
                break;
            case "Tue":
                if (chMaster.GetQuestCondWdays().Contains((int)AppDataConst.eWday.Tue))
                {
                    close_date = GetAfterDay(baseTime, 1);
                }
                break;
            case "Wed":
                if (chMaster.GetQuestCondWdays().Contains((int)AppDataConst.eWday.Wed))
                {
                    close_date = GetAfterDay(baseTime, 1);
                }
                break;
            case "Thu":
                if (chMaster.GetQuestCondWdays().Contains((int)AppDataConst.eWday.Thu))
                {
                    close_date = GetAfterDay(baseTime, 1);
                }
                break;
            case "Fri":
                if (chMaster.GetQuestCondWdays().Contains((int)AppDataConst.eWday.Fri))
                {
                    close_date = GetAfterDay(baseTime, 1);
                }
                break;
        }
        if (close_date.Equals(System.DateTime.MaxValue)) { return limit; }
        // The close is shown as 23:59. For example, with baseTime and nowTime on Saturday 10:00
        // and Sat listed: Monday 00:00 − 1 min = Sunday 23:59, which is 37 h 59 min = 136740 s.
        close_date = close_date.Subtract(new TimeSpan(0, 1, 0));  // 当日の23：59まで表示
        diff_date = close_date.Subtract(nowTime);
        limit = (float)diff_date.TotalSeconds;
        if (limit < 0.0f) { limit = 0.0f; }
        return limit;
    }
    //----
    private static float GetGuerrillaQuestLimit(AppQuestChMasterData chapterData, System.DateTime nowTime)
    {
        // Returns float.MinValue whenever the quest is not open now. That covers a wrong weekday,
        // a time outside the valid date range, an unparsable start or end time, and a time of day
        // outside start..end. Otherwise it returns the seconds left until the end time.
        if (chapterData == null) { return float.MinValue; }

        AppGrlaQuestMasterData grlaData = chapterData.GetGrlaQuestMasterData();
        if (grlaData == null) { return float.MinValue; }

        // en-US day names keep this switch independent of the device culture; now_wday stays Sun
        // if no case matches.
        string wday_str = nowTime.ToString("ddd", new CultureInfo("en-US"));
        AppDataConst.eWday now_wday = AppDataConst.eWday.Sun;
        {
            //';' Sat, Sun, Mon, Tue, Wed, Thu, Fri'
            switch (wday_str)
            {
                case "Sat": now_wday = AppDataConst.eWday.Sat; break;
                case "Sun": now_wday = AppDataConst.eWday.Sun; break;
                case "Mon": now_wday = AppDataConst.eWday.Mon; break;
                case "Tue": now_wday = AppDataConst.eWday.Tue; break;
                case "Wed": now_wday = AppDataConst.eWday.Wed; break;
                case "Thu": now_wday = AppDataConst.eWday.Thu; break;
                case "Fri": now_wday = AppDataConst.eWday.Fri; break;
            }
        }

        // ゲリラ曜日とは異なる
        if (grlaData.GetWday() != (int)now_wday) { return float.MinValue; }
        // ゲリラ開始より前
        System.DateTime grla_start = AppModuleDateTimeHelper.GetDateTime(grlaData.GetValidDateStart());
        if (nowTime < grla_start) { return float.MinValue; }
        // ゲリラ終了より後
        System.DateTime grla_end = AppModuleDateTimeHelper.GetDateTime(grlaData.GetValidDateEnd());
        if (grla_end < nowTime) { return float.MinValue; }
        // Only the time of day is compared here, since the dates were checked above. For example,
        // start "12:00:00", end "13:00:00" and now 12:15:30 give 2670 s. Exactly 13:00:00 gives 0,
        // which CheckQuestPlayDate still accepts.
        System.TimeSpan cur_timespan = new TimeSpan(nowTime.Hour, nowTime.Minute, nowTime.Second);
        System.TimeSpan start_timespan;
        if (!System.TimeSpan.TryParse(grlaData.GetHmsStart(), out start_timespan)) { return float.MinValue; }
        if (start_timespan > cur_timespan) { return float.MinValue; }   // 始まる前
        System.TimeSpan end_timespan;
        if (!System.TimeSpan.TryParse(grlaData.GetHmsEnd(), out end_timespan)) { return float.MinValue; }
        if (end_timespan < cur_timespan) { return float.MinValue; }   // もう過ぎた
        end_timespan = end_timespan.Subtract(cur_timespan);
        return (float)end_timespan.TotalSeconds;
    }
    //----
    public static string GetLimitTimeString(float limitTime)
    {
        // Chooses the message by size: under 60 s shows 1 minute, under an hour whole minutes,
        // under a day hours and minutes, otherwise whole days. Zero, negative values and
        // float.MinValue show 0 minutes.
        if (0.0f < limitTime)
        {
            // あと
            float limit = limitTime;
            int day = 0;
            int hour = 0;
            int min = 0;
            if (limit < 60.0f)
            {
                // 今
                return string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_CLOSE_IN_MINUTE), new object[] { 1, });
            }
            else if (limit < 3600.0f)
            {
                // n分
                min = (int)limit / 60;
                // For example, 2670 s gives 2670 / 60 = 44 minutes.
                return string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_CLOSE_IN_MINUTE), new object[] { min, });
            }
            else if (limit < 86400.0f)
            {
                // n時間m分
                hour = (int)(limit / 3600f);
                // For example, 30540 s gives 8 hours, leaving 1740 s, which is 29 minutes.
                limit -= 3600f * hour;
                min = (int)limit / 60;
                return string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_CLOSE_IN_MINUTE_HOUR), new object[] { hour, min });
            }
            else
            {
                // n日
                day = (int)(limit / 86400);
                // For example, 136740 s gives day = 1, and the day message shows 1.
                limit -= 86400 * day;
                hour = (int)(limit / 3600f);
                limit -= 3600f * hour;
                min = (int)limit / 60;
                return string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_CLOSE_IN_DAY), new object[] { day });
            }
        }
        else
        {
            // 今日終わり
            return string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_CLOSE_IN_MINUTE), new object[] { 0, });
        }
    }
    //----
    private static System.DateTime GetAfterDay(System.DateTime dateTime, int day)
    {
        // X秒後
        int AdjustMilliseconds = 60000;// 60秒
        // Builds the millisecond offset from dateTime to midnight, day days later: day ×
        // 86,400,000 minus the time already elapsed today. For example, 15:30:00.000 with day 1
        // gives 86,400,000 − 55,800,000 = 30,600,000 ms, which lands on 00:00 of the next day. The
        // int offset stays in range only while day ≤ 24.
        AdjustMilliseconds *= 60;// 60分
        AdjustMilliseconds *= 24;// 24時間
        AdjustMilliseconds *= day;// day日
        // さて、今日が始まる直前の時刻を計算しましょう
        // 00;00;00;000の時刻(ミリ秒)
        AdjustMilliseconds -= dateTime.Hour * 60 * 60 * 1000;
        AdjustMilliseconds -= dateTime.Minute * 60 * 1000;
        AdjustMilliseconds -= dateTime.Second * 1000;
        AdjustMilliseconds -= dateTime.Millisecond;
        return dateTime.Add(new TimeSpan(0, 0, 0, 0, AdjustMilliseconds));
    }
    //----
    private void SetActiveAndEnableObject()
    {
        // Shows exactly one of the four sub-views according to m_rno0. A status not listed here
        // leaves visibility unchanged, which is why callers set the status first.
        switch (m_rno0)
        {
            case (int)eStatus.WaitSelectChapterTweenIn:
            case (int)eStatus.WaitInitializeChapter:
            case (int)eStatus.SelectChapter:
                CHAPTER.SetActiveObect(true);
                SECTION.SetActiveObect(false);
                SUPPORT.SetActiveObect(false);
                DEPARTURE.SetActiveObect(false);
                break;
            case (int)eStatus.WaitSelectSectionTweenIn:
            case (int)eStatus.SelectSection:
                CHAPTER.SetActiveObect(false);
                SECTION.SetActiveObect(true);
                SUPPORT.SetActiveObect(false);
                DEPARTURE.SetActiveObect(false);
                break;
            case (int)eStatus.InitializeSupport:
            case (int)eStatus.SelectSupport:

                CHAPTER.SetActiveObect(false);
                SECTION.SetActiveObect(false);
                SUPPORT.SetActiveObect(true);
                DEPARTURE.SetActiveObect(false);
                break;
            case (int)eStatus.InitializeDeparture:
            case (int)eStatus.SelectDeparture:

                CHAPTER.SetActiveObect(false);
                SECTION.SetActiveObect(false);
                SUPPORT.SetActiveObect(false);
                DEPARTURE.SetActiveObect(true);
                break;
        }
    }

    //----
    private bool CheckQuestPlayMaxStamina() { return (AppApplicationManager.GetUserDataInstance().GetStaminaMax() - AppStateInfo.Instance().m_questInfo.master.GetConsumeStamina() >= 0); }
    //----
    private bool CheckQuestPlayStamina() { return (GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().GetUserStamina() - AppStateInfo.Instance().m_questInfo.master.GetConsumeStamina() >= 0); }
    //----
    private bool CheckQuestPlayDate()
    {
        // Decides whether the selected chapter can be played at the presumed server time. A
        // guerrilla chapter needs a non-negative remaining time, so float.MinValue rejects it. Any
        // other chapter must pass the weekday check, and then either never expire or give a
        // positive CalcDiffDateTime for its close date.
        if (IsGuerrillaQuest(m_selChapterSectionInfo.userInfo.quest_chapter_master))
        {
            return (0.0f <= GetGuerrillaQuestLimit(m_selChapterSectionInfo.userInfo.quest_chapter_master, AppNetDataContainer.GetInstance().GetPresumedServerTime()));
        }
        //? 曜日フリーか? 指定なしの場合は常に可能
        if (!CheckQuestPlayDayOfWeek(m_selChapterSectionInfo.userInfo.quest_chapter_master))
        {
            return false;
        }
        //? 常設のクエストの場合は常に可能.
        if (m_selChapterSectionInfo.userInfo.quest_chapter_master.GetPublishType() == (int)AppDataConst.ePublishType.NoExpiration)
        {
            return true;
        }
        //! クエストの臨時の開催期日.
        if (AppModuleDateTimeHelper.CalcDiffDateTime(
                    m_selChapterSectionInfo.userInfo.quest_chapter_master.GetCloseDate(), false).TotalMilliseconds > 0)
        {
            return true;
        }
        return false;
    }
    //----
    private bool CheckQuestPlayDayOfWeek(AppQuestChMasterData masterData)
    {
        // A null master is rejected; a null or empty weekday list allows every day.
        if (masterData == null) { return false; }
        List<int> wdayIds = masterData.GetQuestCondWdays();
        if (wdayIds == null || wdayIds.Count <= 0)
        {
            //? 指定なしの場合は常に可能
            return true;
        }
        // Maps the DayOfWeek of the presumed server time onto eWday.
        System.DateTime now = AppNetDataContainer.GetInstance().GetPresumedServerTime();
        AppDataConst.eWday wday = (AppDataConst.eWday)0;
        switch (now.DayOfWeek)
        {
            case DayOfWeek.Sunday:
                wday = AppDataConst.eWday.Sun;
                break;
            case DayOfWeek.Monday:
                wday = AppDataConst.eWday.Mon;
                break;
            case DayOfWeek.Tuesday:
                wday = AppDataConst.eWday.Tue;
                break;
            case DayOfWeek.Wednesday:
                wday = AppDataConst.eWday.Wed;
                break;
            case DayOfWeek.Thursday:
                wday = AppDataConst.eWday.Thu;
                break;
            case DayOfWeek.Friday:
                wday = AppDataConst.eWday.Fri;
                break;
            case DayOfWeek.Saturday:
                wday = AppDataConst.eWday.Sat;
                break;
        }
        //! 特殊なWDayチェック.
        bool isSpecialWDay = false;
        // If no listed value is a real weekday, the quest is allowed every day; otherwise today's
        // eWday must be in the list. For example, a list of {Sat, Sun} on a Monday returns false.
        for (int i = 0; i < wdayIds.Count; ++i)
        {
            switch ((AppDataConst.eWday)wdayIds[i])
            {
                case AppDataConst.eWday.Sun:
                case AppDataConst.eWday.Mon:
                case AppDataConst.eWday.Tue:
                case AppDataConst.eWday.Wed:
                case AppDataConst.eWday.Thu:
                case AppDataConst.eWday.Fri:
                case AppDataConst.eWday.Sat:
                    isSpecialWDay = true;
                    break;
                default:
                    continue;
            }
        }
        if (!isSpecialWDay)
        {
            //! 特殊なWDayはなかったから、OK!
            return true;
        }

        for (int i = 0; i < wdayIds.Count; ++i)
        {
            if (wdayIds[i] != (int)wday)
            {
                continue;
            }
            return true;
        }
        return false;
    }
    //----
    private bool IsRecoveryPossession()
    {
        // Recovery by gems needs at least one diamond. A shortage reported by the server is
        // handled in OnRequestEndRecovery.
        return 0 < AppApplicationManager.GetUserDataInstance().GetDiamond();
    }
    //----
    private void OnBackButtonEvent()
    {
        // Goes one step back, depending on the status; in any other status the back button does
        // nothing.
        switch (m_rno0)
        {
            // タブバー
            case (int)eStatus.SelectChapter:
                {
                    // From the chapter list, back leaves the menu for my page.
                    GlobalMenu.AppGlobalMenu.Instance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_MY_PAGE);
                }
                break;
            // セクション
            case (int)eStatus.SelectSection:
                {
                    // From the section list, the chapter list is rebuilt through the same queued
                    // path as a fresh start.
                    SECTION.ResetList(false);
                    InitializeCleanChapterSelect(AppStateInfo.Instance().m_questInfo);
                }
                break;
            case (int)eStatus.SelectSupport:
                {
                    GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_HELP_QUEST));
                    SetRno0((int)eStatus.WaitInitializeSection);
                    // From support selection, the chosen chapter's section list is reopened
                    // through the queue.
                    AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME,
                        (int)eRequestID.InitializeSection, m_selChapterSectionInfo);
                }
                break;
            case (int)eStatus.SelectDeparture:
                {
                    bool fPlatinumWave = false;
                    // A wave with an event unit means TransHelperSelect skipped support selection,
                    // so back goes to the section list; otherwise it returns to SelectSupport. The
                    // wave list is read again here and deleted from the cache afterwards.
                    List<AppWaveMasterData> lst = AppMasterDataCache.Instance().GetWaveMasterDataList(-1, AppStateInfo.Instance().m_questInfo.sectionID);
                    for (int i = 0; i < lst.Count; ++i)
                    {
                        if (lst[i].GetEventUnitId() != 0)
                        {
                            //プラチナウェーブがあった
                            fPlatinumWave = true;
                            break;
                        }
                    }
                    //クエスト選択から保持しておいた情報が、今回画面戻りせずに右クリック関係の画面1回割り込ませた後なので
                    //明示表示しておく.
                    GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
                    GlobalMenu.AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Quest);
                    if (fPlatinumWave)
                    {
                        GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_HELP_QUEST));
                        SetRno0((int)eStatus.WaitInitializeSection);
                        AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME,
                            (int)eRequestID.InitializeSection, m_selChapterSectionInfo);
                    }
                    else
                    {
                        GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_HELP_SUPPORT));
                        SetRno0((int)eStatus.SelectSupport);
                    }

                    SetActiveAndEnableObject();
                    AppMasterDataCache.Instance().DeleteWaveMasterDataList(-1, AppStateInfo.Instance().m_questInfo.sectionID);
                }
                break;
        }
    }
    //----
    private void OnSelRecoveryYes()
    {
        // With diamonds, recovery is sent directly if IsUseVirtualMoney allows it; otherwise a
        // queued request shows the virtual-money warning, whose close calls OnSelRecoveryNo.
        // Without diamonds, the user is offered the shop.
        if (IsRecoveryPossession())
        {
            if (AppShopInBusinessFlow.Instance().IsUseVirtualMoney())
            {
                //もう購入済みだから、直接リカバリーリクエスト.
                RequestRecovery();
            }
            else
            {
                //仮想マネーの使用可能上限超えてるから、警告ダイアログ表示する
                AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME,
                    (int)eRequestID.ShowVirtualMoneyUnUseWin, null);
            }
        }
        else
        {
            //スタミナが足りねぇ！
            SetRno((int)eStatus.SelectTransShop, 0, 0);
            AppMessageBox.ShowConfirm(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_TO_SHOP), new object[] { }),

                new AppMessageBox.stButton(
                    OnSelTransShop,
                    AppMessageBox.stButton.eType.Yes),

                new AppMessageBox.stButton(
                    OnSelRecoveryNo,
                    AppMessageBox.stButton.eType.No),
                new AppMessageBox.stBoxState("ScaleStart", true));
        }
    }
    //----
    private void OnSelRecoveryNo()
    {
        // Returns to the screen recorded in m_recovery_state and restores its Select status, which
        // its input handlers require.
        switch (m_recovery_state)
        {
            case eRecoveryState.SectionList:
                SetRno((int)eStatus.SelectSection, 0, 0);
                break;
            case eRecoveryState.Departure:
                SetRno((int)eStatus.SelectDeparture, 0, 0);
                break;
        }
    }
    //----
    private void OnSelRecoveryComp()
    {
        // After a successful recovery the player info is refreshed and the interrupted step
        // resumes. That is either the section slide-out (the status is WaitRequestRecovery, which
        // TransSelHelper accepts) or the departure checks.
        GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
        switch (m_recovery_state)
        {
            case eRecoveryState.SectionList:
                TransSelHelper();
                break;
            case eRecoveryState.Departure:
                SetRno((int)eStatus.SelectDeparture, 0, 0);
                OnDepartureEnd(null);
                break;
        }
    }
    //----
    private void OnSelCheckEnd(object data = null)
    {
        // Close handler of the over-and-warning check flow. WaitInitialize makes Update choose
        // between a restore and a fresh chapter list.
        SetRno((int)eStatus.WaitInitialize, 0, 0);
    }
    //----
    private void OnSelDateClose()
    {
        // After an out-of-date notice, the tab follows the selected chapter's type, and all quest
        // data and assets are rebuilt, ending in the check flow again.
        AppStateInfo.Instance().m_questInfo.chapterType = (int)ChangeMasterQuestTypeToQuestType(m_selChapterSectionInfo.userInfo.quest_chapter_master.GetQuestType());
        RequestAssetsQuestData();
    }
    //----
    private void OnTweenEnd()
    {
        // The chapter and section views call this when their tween ends; the status tells which
        // tween finished.
        switch ((eStatus)m_rno0)
        {
            case eStatus.WaitSelectChapterTweenIn:
                // IsBannerQuick returns true, so banners were already shown in InitializeChapter
                // and are not shown here.
                if (!IsBannerQuick())
                {
                    CHAPTER.ShowBanner();
                }

                if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
                {
                    //? ナビ表示
                    ShowQuestChapterSelectNavi();
                }

                SetRno((int)eStatus.SelectChapter, 0, 0);
                break;
            case eStatus.WaitSelectSectionTweenIn:

                if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
                {
                    //? ナビ表示
                    ShowQuestSectionSelectNavi();
                }

                SetRno((int)eStatus.SelectSection, 0, 0);
                break;
            case eStatus.WaitSelectChapterTweenOut:
                // After the chapter list has slid out, the section list is opened through the
                // queue with the chapter chosen in OnChapterListClick.
                CHAPTER.ResetList(false);
                base.SetRno((int)eStatus.WaitInitializeSection, 0, 0);
                AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.InitializeSection, m_selChapterSectionInfo);
                break;
            case eStatus.WaitSelectSectionTweenOut:
                // After the section list has slid out, TransHelperSelect decides between support
                // selection and direct departure.
                SECTION.ResetList(false);
                TransHelperSelect();
                break;
        }
    }
    //----
    void TransHelperSelect()
    {
        // A section with a wave whose event unit ID is non-zero gets a fixed support unit built
        // from that wave: its level, user ID 0 and support type Event. Support selection is then
        // skipped. Only the first such wave is used.
        AppUnitUserData platinumWave_unit = null;
        List<AppWaveMasterData> lst = AppMasterDataCache.Instance().GetWaveMasterDataList(-1, AppStateInfo.Instance().m_questInfo.sectionID);
        for (int i = 0; i < lst.Count; ++i)
        {
            if (lst[i].GetEventUnitId() != 0)
            {
                //プラチナウェーブがあった
                platinumWave_unit = new AppUnitUserData();
                platinumWave_unit.SetUnitId(lst[i].GetEventUnitId());
                platinumWave_unit.SetLevel(lst[i].GetEventUnitLevel());
                platinumWave_unit.ReflectFromMasterData();
                AppUserData player = new AppUserData();
                {
                    player.SetUserId(0);
                    player.SetSupportType((int)AppDataConst.eSupportType.Event);
                }
                AppStateInfo.stUnitInfo unit_info;
                unit_info = new AppStateInfo.stUnitInfo();
                unit_info.playerData = player;
                unit_info.unitData = platinumWave_unit;
                AppStateInfo.Instance().m_selHelperInfo.unitInfo = unit_info;
                break;
            }
        }
        // Departure starts directly here rather than through Update. Setting InitializeDeparture
        // first lets SetActiveAndEnableObject pick the departure view.
        if (platinumWave_unit != null)
        {
            //プラチナウェーブあった
            SetRno((int)eStatus.InitializeDeparture, 0, 0);
            InitializeDeparture();
        }
        else
        {
            GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_HELP_SUPPORT));
            GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
            // InitializeSupport is set only long enough for SetActiveAndEnableObject to show the
            // support view. WaitInitializeSupport then waits for OnSupportStandby.
            SetRno((int)eStatus.InitializeSupport, 0, 0);
            SetActiveAndEnableObject();
            SetRno((int)eStatus.WaitInitializeSupport, 0, 0);
            SUPPORT.Show();
        }
        // In both cases, the wave list read above is removed from the master data cache.
        AppMasterDataCache.Instance().DeleteWaveMasterDataList(-1, AppStateInfo.Instance().m_questInfo.sectionID);
    }
    //----
    private void DeleteButtonEvent()
    {
        // Removes the sub-views' handlers; the back-button handler is released separately, in
        // Dispose.
        CHAPTER.DeleteButtonEvent();
        SECTION.DeleteButtonEvent();
        SUPPORT.DeleteButtonEvent();
        DEPARTURE.DeleteButtonEvent();
    }
    public static void RequestSelectChapter(string send, int request_id, int quest_type)
    {
        // Static, and takes the sender name as a parameter. It posts request_id to this menu's
        // queue with the quest type as the data.
        AppRequestInfoFactory.stRequestDetail quest_type_request;
        quest_type_request = new AppRequestInfoFactory.stRequestDetail();
        quest_type_request.req_id = request_id;
        quest_type_request.data = quest_type;

        AppRequestInfo.Instance().Add(send, AppMenuQuestComponent.REQUEST_NAME, quest_type_request);
    }
    //----
    private void UpdateRequest()
    {
        // Drains every request queued for this menu within one frame. Each handler may change the
        // status before the status switch in Update runs.
        AppRequestInfoFactory.stRequestInfo req = new AppRequestInfoFactory.stRequestInfo();
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref req))
        {
            eRequestID id = (eRequestID)req.detail.req_id;
            switch (id)
            {
                case eRequestID.InitFirst:
                case eRequestID.Initialize:
                case eRequestID.InitializeRestore:
                    // A full (re)start: the sub-views are hidden, the camera and panel are
                    // switched on, then InitFirst runs with the request data, which must be a
                    // boxed stQuestRestoreInfo.
                    CHAPTER.SetDefault();
                    CHAPTER.SetActiveObect(false);
                    SECTION.SetActiveObect(false);
                    SUPPORT.SetActiveObect(false);
                    DEPARTURE.SetActiveObect(false);

                    CAMERA.enabled = true;
                    ROOT_PANEL.SetActive(true);

                    InitFirst(req.detail.data);
                    break;
                // The data is an int quest type for the chapter requests and a boxed stChapterInfo
                // for InitializeSection.
                case eRequestID.InitializeChapter: InitializeChapter((int)req.detail.data); break;
                case eRequestID.InitializeBannerChapter: InitializeBannerChapter((int)req.detail.data); break;
                case eRequestID.InitializeSection: InitializeSection((stChapterInfo)req.detail.data); break;
                case eRequestID.ShowVirtualMoneyUnUseWin:
                    ShowUnUseVirtualMoneyPopup();
                    break;

                case eRequestID.TransTitle:
                    // Changes to the title room.
                    aeRoomManager.GetInstance().ChangeRoom((int)AppApplicationManager.eRoom.Title);
                    break;
            }
        }
    }

    private void UpdateWaitTween()
    {
        // During a slide-in, waits five Update frames (counted in m_rno2 while m_rno1 is 0). It
        // then hides the panel fully, slides the list from x = 1280 to 0 and fades it in over
        // TWEEN_FADE_TIME. Setting m_rno1 to 1 prevents a second start. Slide-outs need nothing
        // here, because OnTweenEnd finishes them.
        eStatus status = (eStatus)m_rno0;
        switch (status)
        {
            case eStatus.WaitSelectChapterTweenIn:
                if (m_rno1 == 0)
                {
                    if (5 <= ++m_rno2)
                    {
                        m_chapter_panel.alpha = 0.0f;

                        aeGameObject.GetComponent<aeUITableViewComponent>(CHAPTER.GetListObject()).StartTween(new Vector3(1280f, 0f, 0f), Vector3.zero);
                        aeGameObject.GetComponent<aeUITableViewComponent>(CHAPTER.GetListObject()).StartFade(1.0f, TWEEN_FADE_TIME);
                        m_rno1 = 1;
                    }
                }
                break;
            case eStatus.WaitSelectSectionTweenIn:
                if (m_rno1 == 0)
                {
                    if (5 <= ++m_rno2)
                    {
                        m_section_panel.alpha = 0.0f;

                        aeGameObject.GetComponent<aeUITableViewComponent>(SECTION.GetListObject()).StartTween(new Vector3(1280f, 0f, 0f), Vector3.zero);
                        aeGameObject.GetComponent<aeUITableViewComponent>(SECTION.GetListObject()).StartFade(1.0f, TWEEN_FADE_TIME);
                        m_rno1 = 1;
                    }
                }
                break;
            case eStatus.WaitSelectChapterTweenOut: break;
            case eStatus.WaitSelectSectionTweenOut: break;
        }
    }

    //----
    private void UpdateWaitInitializeBannerChapter()
    {
        // On exactly the fifth frame of a tab change, the clear filter is swapped for the Normal
        // filter; later frames do nothing.
        if (++m_change_tab_wait_count == 5)
        {
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
        }
    }

    //----
    private void UpdateChangeBattleScene()
    {
        // Runs one frame after OnRequestEndReceiveQuest. EndMenu has no case in Update, so Update
        // is idle afterwards.
        AppRoomManager.ChangeScene(AppApplicationManager.eRoom.Battle);
        SetRno((int)eStatus.EndMenu, 0, 0);
    }

    //----
    private void Update()
    {
        // Requests are handled first, so a status they set is acted on in the same frame.
        UpdateRequest();
        switch (m_rno0)
        {
            case (int)eStatus.Invalid: break;
            case (int)eStatus.Initialized: RequestFirstHttp(); break;
            case (int)eStatus.WaitRequestQuestData: break;

            case (int)eStatus.WaitInitialize:
                // The restore flags are cleared before use, so a restore runs once. Restore
                // reopens the saved chapter's sections; NextQuestRestore does the same with the
                // next-chapter and advance-notice popups. With neither flag set, a fresh chapter
                // list is shown.
                if ((AppStateInfo.Instance().m_questInfo.flagID & (int)AppStateInfo.eFlag.Restore) != 0)
                {
                    AppStateInfo.Instance().m_questInfo.flagID &= ~(int)AppStateInfo.eFlag.Restore;
                    InitializeCleanSectionSelect(AppStateInfo.Instance().m_questInfo, false);
                }
                else if ((AppStateInfo.Instance().m_questInfo.flagID & (int)AppStateInfo.eFlag.NextQuestRestore) != 0)
                {
                    AppStateInfo.Instance().m_questInfo.flagID &= ~(int)AppStateInfo.eFlag.NextQuestRestore;
                    InitializeCleanSectionSelect(AppStateInfo.Instance().m_questInfo, true);
                }
                else
                {
                    InitializeCleanChapterSelect(AppStateInfo.Instance().m_questInfo);
                }
                break;
            case (int)eStatus.WaitInitializeChapter: break;
            case (int)eStatus.WaitSelectChapterTweenIn:
            case (int)eStatus.WaitSelectSectionTweenIn:
            case (int)eStatus.WaitSelectChapterTweenOut:
            case (int)eStatus.WaitSelectSectionTweenOut: UpdateWaitTween(); break;
            case (int)eStatus.WaitInitializeBannerChapter: UpdateWaitInitializeBannerChapter(); break;
            case (int)eStatus.SelectChapter: if (AppMenuCheckDateLine.Check()) { return; } break;
            case (int)eStatus.SelectSection: if (AppMenuCheckDateLine.Check()) { return; } break;
            case (int)eStatus.SelectTransShop: break;
            case (int)eStatus.WaitSelTransShop: WaitTransShop(); break;
            case (int)eStatus.WaitSelTransDetail: WaitTransDetail(); break;

            // InitializeDeparture switches the status to WaitInitializeDeparture, so it runs only
            // once.
            case (int)eStatus.InitializeDeparture: InitializeDeparture(); break;

            case (int)eStatus.ChangeBattleScene: UpdateChangeBattleScene(); break;
        }
    }

    //---- HTTP通信
    private void RequestFirstHttp()
    {
        // The first load step. It asks the support view for support data only, with no assets;
        // OnEndReqFirstHttp then loads the quest assets.
        SetRno((int)eStatus.WaitRequestQuestData, 0, 0);
        GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
        AppMenuQuestSupportSelectComponent.stSupportReqInfo set;
        set = new AppMenuQuestSupportSelectComponent.stSupportReqInfo();
        set.isReqSupport = true;
        set.isReqAssets = false;
        set.isAssetsBack = false;
        set.onEnd = OnEndReqFirstHttp;
        set.onBackAssetsEnd = null;

        SUPPORT.Request(set);
    }

    //----
    private void OnEndReqFirstHttp(object obj)
    {
        RequestAssetsQuestData();
    }

    //----
    private void RequestQuestData()
    {
        // Fetches the quest list. The handle is stored under QuestList so that
        // OnRequestEndQuestData can read the result.
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
        SetRno((int)eStatus.WaitRequestQuestData, 0, 0);
        if (m_req == null) { m_req = new int[(int)eRequestDataID.Max]; }
        AppQuestListRequest request = new AppQuestListRequest();
        m_req[(int)eRequestDataID.QuestList] = AppMenuReqHttpSequencer.Instance().Request(request, AppHttpSequencer.eSequenceType.Default, OnRequestEndQuestData, true);
    }
    //----
    private void OnRequestEndQuestData()
    {
        // On error, a return-to-title code changes room at once and any other code shows the
        // common error. On success, the quest assets are loaded.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
        GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);

        AppMenuReqHttpSequencer.sReqInfo info;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_req[(int)eRequestDataID.QuestList], out info);
        if (info.httpInfo.httpSeq.IsError())
        {
            if (CheckCommonErrorCode(info)) { return; }
            CommonErrorPopUp(info);
        }
        else
        {
            RequestAssetsQuestData();
        }
    }
    //----
    private void RequestRecovery()
    {
        // Sends the action point recovery. While WaitRequestRecovery is set, the list handlers
        // ignore input until the reply arrives.
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
        SetRno((int)eStatus.WaitRequestRecovery, 0, 0);

        AppRecoverActionPointRequest request = new AppRecoverActionPointRequest();
        m_req[(int)eRequestDataID.RecoverActionPoint] = AppMenuReqHttpSequencer.Instance().Request(request, AppHttpSequencer.eSequenceType.Default, OnRequestEndRecovery, true);
    }
    //----
    private void OnRequestEndRecovery()
    {
        // A return-to-title code changes room. E0921 shows a notice and returns according to
        // m_recovery_state. E0922 offers the shop, and other errors show the common popup. Success
        // shows a message with the maximum stamina, whose OK calls OnSelRecoveryComp.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

        AppMenuReqHttpSequencer.sReqInfo info;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_req[(int)eRequestDataID.RecoverActionPoint], out info);
        if (info.httpInfo.httpSeq.IsError())
        {
            if (CheckCommonErrorCode(info)) { return; }

            if (info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0921.ToString())
            {
                AppMessageBox.ShowOK(string.Empty, AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_EN_OVER), new AppMessageBox.stButton(OnSelRecoveryNo), new AppMessageBox.stBoxState("ScaleStart", true));
            }
            // 所持ジェム不足
            else if (info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0922.ToString())
            {
                SetRno((int)eStatus.SelectTransShop, 0, 0);
                AppMessageBox.ShowConfirm(
                    string.Empty,
                    string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_TO_SHOP), new object[] { }),

                    new AppMessageBox.stButton(
                        OnSelTransShop,
                        AppMessageBox.stButton.eType.Yes),

                    new AppMessageBox.stButton(
                        OnSelRecoveryNo,
                        AppMessageBox.stButton.eType.No),
                    new AppMessageBox.stBoxState("ScaleStart", true));
            }
            else
            {
                CommonErrorPopUp(info);
            }
        }
        else
        {
            AppMessageBox.ShowOK(string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_EN_C), AppApplicationManager.GetUserDataInstance().GetStaminaMax()),

                new AppMessageBox.stButton(
                    OnSelRecoveryComp),

                new AppMessageBox.stBoxState("ScaleStart", true));
        }
    }
    //----
    private void ShowUnUseVirtualMoneyPopup()
    {
        AppShopInBusinessFlow.Instance().ShowUnUseVirtualMoney(OnSelRecoveryNo);
    }
    //----
    private void RequestCurrentDeck()
    {
        // Saves the departure view's deck as the current one. Its request handle is kept in
        // m_rno1, which OnRequestCurrentDeckEnd reads back.
        SetRno((int)eStatus.WaitRequestCurrentDeck, 0, 0);
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
        AppSetCurrentDeckIdxRequest request = new AppSetCurrentDeckIdxRequest();
        request.SetCurDeckIdx(DEPARTURE.GetSelDeckIndex());
        m_rno1 = AppMenuReqHttpSequencer.Instance().Request(request, AppHttpSequencer.eSequenceType.Default, OnRequestCurrentDeckEnd, true);
    }
    //----
    private void OnRequestCurrentDeckEnd()
    {
        // The Http filter is hidden only on error. On success it stays up, and RequestReceiveQuest
        // shows it again.
        AppMenuReqHttpSequencer.sReqInfo info;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out info);
        if (info.httpInfo.httpSeq.IsError())
        {
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
            if (CheckCommonErrorCode(info)) { return; }
            CommonErrorPopUp(info);
            return;
        }
        // 続けてStart
        RequestReceiveQuest();
    }
    //----
    private void RequestReceiveQuest()
    {
        // Starts the quest with the selected quest ID and the helper's player data. The request
        // object is kept so its result can be read.
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
        SetRno((int)eStatus.WaitRequestReceiveQuest, 0, 0);

        if (m_questStart_req == null) { m_questStart_req = new AppQuestStartRequest(); }
        m_questStart_req.SetQuestId(AppStateInfo.Instance().m_questInfo.master.GetId());
        m_questStart_req.SetSupportUserData(AppStateInfo.Instance().m_selHelperInfo.unitInfo.playerData);
        m_req[(int)eRequestDataID.Departure] = AppMenuReqHttpSequencer.Instance().Request(m_questStart_req, AppHttpSequencer.eSequenceType.Default, OnRequestEndReceiveQuest, true);
    }
    //----
    private void OnRequestEndReceiveQuest()
    {
        // E1201 returns to SelectDeparture with a notice whose OK rebuilds the quest data. E1207
        // offers recovery in Departure mode. Other errors show the common popup.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

        AppMenuReqHttpSequencer.sReqInfo info;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_req[(int)eRequestDataID.Departure], out info);
        if (info.httpInfo.httpSeq.IsError())
        {
            if (CheckCommonErrorCode(info)) { return; }

            // ・クエストチェック日時判定」エラー
            if (info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E1201.ToString())
            {
                SetRno((int)eStatus.SelectDeparture, 0, 0);
                AppMessageBox.ShowOK(
                    string.Empty,
                    AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_LIMIT_PLAY),

                    new AppMessageBox.stButton(
                        OnSelDateClose),
                    new AppMessageBox.stBoxState("ScaleStart", true));
            }
            // ・AP不足エラー
            else if (info.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E1207.ToString())
            {
                m_recovery_state = eRecoveryState.Departure;
                AppMessageBox.ShowConfirmWithBusiness(
                    string.Empty,
                    string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_EN_ACCEL), AppApplicationManager.GetUserDataInstance().GetStaminaMax()),

                    new AppMessageBox.stButton(
                        OnSelRecoveryYes,
                        AppMessageBox.stButton.eType.Yes),

                    new AppMessageBox.stButton(
                        OnSelRecoveryNo,
                        AppMessageBox.stButton.eType.No),
                    new AppMessageBox.stBoxState("ScaleStart", true),null,true);
            }
            else
            {
                CommonErrorPopUp(info);
            }
        }
        else
        {
            // On success the global menu is hidden and a loading board is shown. New-marks on all
            // units and abilities are dropped, and the battle data is built from the start result
            // and the current selections. ChangeBattleScene then switches scenes on the next
            // Update.
            GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
            GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(false);
            GlobalMenu.AppGlobalMenu.Instance().HideAllForce();
            GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading);

            AppApplicationManager.SetActiveBackKey(true); // バトル中は戻れないようにする
            if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
            {
                AppMenuMyPageControlComponent.RequestTutorialQuestStoryUpdate();
            }

            // 'もしかしてレベルアップ！'のために.
            {
                foreach (AppUnitUserData unitData in AppApplicationManager.GetUserDataInstance().GetUnitList())
                {
                    unitData.DropUnitNew();
                }
                foreach (AppAbilityUserData abilityData in AppApplicationManager.GetUserDataInstance().GetAbilityList())
                {
                    abilityData.DropAbilityNew();
                }
            }

            // スキップ時の再生箇所を初期化
            AppMenuBackProgress.Instance().Reset();

            //ゲーム側に渡すバトル情報を構築.
            AppBattleData.stQuestReponse questResponse;
            questResponse = new AppBattleData.stQuestReponse();
            questResponse.version = "2.0.0";
            questResponse.user_quest_id = m_questStart_req.GetResult().GetUserQuestId();
            questResponse.user_battle_management_id = m_questStart_req.GetResult().GetUserBattleManagementId();
            questResponse.drop_result = m_questStart_req.GetResult().GetDropResult();
            questResponse.piece_prob_list = m_questStart_req.GetResult().GetPieceProbList();
            questResponse.gold = m_questStart_req.GetResult().GetGold();
            questResponse.user_exp = m_questStart_req.GetResult().GetUserExp();
            questResponse.unit_exp = m_questStart_req.GetResult().GetUnitExp();
            // quest_id takes the section ID, because OnSectionListClick stored the section's
            // master ID there.
            questResponse.quest_id = AppStateInfo.Instance().m_questInfo.sectionID;
            questResponse.current_deck_index = DEPARTURE.GetSelDeckIndex();
            questResponse.support_unit_data = AppStateInfo.Instance().m_selHelperInfo.unitInfo.unitData;
            questResponse.SetDropInfo(m_questStart_req.GetResult().GetDropList());
            // The support type and NPC flag come from the server's reply, not from the local
            // helper info.
            questResponse.support_unit_type = m_questStart_req.GetResult().GetSupportUserData().GetSupportType();
            questResponse.npc_flag = m_questStart_req.GetResult().GetSupportUserData().GetNpcFlg();
            AppBattleData.CreateResumeData(questResponse);

            SetRno((int)eStatus.ChangeBattleScene, 0, 0);

            AppBGComponent.Hide();
            AppMessageBox.ShowPurposeTips(true);
        }
    }
    //----
    private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
    {
        // True means the error was handled by changing to the title room, so the caller must stop.
        if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
        {
            aeRoomManager.GetInstance().ChangeRoom((int)AppApplicationManager.eRoom.Title);
            return true;
        }
        return false;
    }
    //----
    private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
    {
        // Shows the error code. Its OK handler hides the Normal filter and goes to the title room,
        // so every such error ends this menu.
        AppMessageBox.ShowOK(string.Empty,
            string.Format(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_HTTP_INER_ERR_CODE), data.httpInfo.httpSeq.GetErrCode()),
            new AppMessageBox.stButton(CommonErrorPopUpSelOK),
            new AppMessageBox.stBoxState("ScaleStart", true));
    }
    //----
    private void CommonErrorPopUpSelOK()
    {
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
        aeRoomManager.GetInstance().ChangeRoom((int)AppApplicationManager.eRoom.Title);
    }
    //----
    private void NormalProcessing()
    {
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
    }

    /// <summary>
    /// チャプター選択後ナビ
    /// </summary>
    private void ShowQuestChapterSelectNavi()
    {
        // The stay navi shown after the chapter list tween during the forced first story quest.
        // The positions and the arrow's 90-degree rotation are fixed local offsets.
        aeList<string> text_list = new aeList<string>();
        text_list.Add(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_NAVI_CHAPTER));

        AppModuleNavi.stNaviInfo navi = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA,
                                                                      AppModuleNavi.eNaviMessageType.Right,
                                                                      text_list.ToArray(),
                                                                      new Vector3(-330.0f, -20.0f, 0.0f));

        AppModuleNavi.stArrowInfo arrow = new AppModuleNavi.stArrowInfo(true,
                                                                        AppModuleNavi.eArrowIconType.Default,
                                                                        new Vector3(0.0f, 140.0f, 0.0f),
                                                                        new Vector3(0.0f, 0.0f, 90.0f));

        AppModuleNavi.ShowStayNavi(navi, new AppModuleNavi.stFilterInfo(false), arrow);
    }

    /// <summary>
    /// セクション選択後ナビ
    /// </summary>
    private void ShowQuestSectionSelectNavi()
    {
        // The same navi for the section list, with the message and the arrow placed 40 units
        // higher than for chapters.
        aeList<string> text_list = new aeList<string>();
        text_list.Add(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.ID_MENU_QUEST_NAVI_SECTION));

        AppModuleNavi.stNaviInfo navi = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA,
                                                                      AppModuleNavi.eNaviMessageType.Right,
                                                                      text_list.ToArray(),
                                                                      new Vector3(-330.0f, 20.0f, 0.0f));

        AppModuleNavi.stArrowInfo arrow = new AppModuleNavi.stArrowInfo(true,
                                                                        AppModuleNavi.eArrowIconType.Default,
                                                                        new Vector3(0.0f, 180.0f, 0.0f),
                                                                        new Vector3(0.0f, 0.0f, 90.0f));

        AppModuleNavi.ShowStayNavi(navi, new AppModuleNavi.stFilterInfo(false), arrow);
    }

    #region フレームワークアセット周りの処理
    //----
    private Dictionary<int, stQuestTypeInfo> m_questList;
    //----
    public struct stQuestTypeInfo
    {
        /// <summary>
        /// Per quest type in m_questList: the server time the data was built for, its banners and
        /// its chapters. Because this is a struct, reads from the dictionary are copies; the lists
        /// are shared objects, so list edits reach the stored entry while field assignments do not.
        /// </summary>
        public eQuestType type;
        public System.DateTime dateTime;
        public List<stBannerInfo> bannerList;
        public aeList<stChapterInfo> chapterList;
        /// <summary>
        /// Clears each element through a copy and writes it back, since the list indexers return
        /// struct copies; then empties and drops the lists.
        /// </summary>
        public void Clear()
        {
            type = eQuestType.Story;
            if (bannerList != null)
            {
                for (int i = 0; i < bannerList.Count;++i)
                {
                    stBannerInfo info = bannerList[i];
                    info.Clear();
                    bannerList[i] = info;
                }
                bannerList.Clear();
                bannerList = null;
            }
            if (chapterList != null)
            {
                for (int i = 0; i < chapterList.GetCount(); ++i)
                {
                    stChapterInfo info = chapterList[i];
                    info.Clear();
                    chapterList[i] = info;
                }
                chapterList.Clear();
                chapterList = null;
            }
        }
    }

    //----
    public struct stChapterInfo
    {
        /// <summary>
        /// A chapter's progress info, its loaded section asset (shared by all its sections) and its
        /// sections.
        /// </summary>
        public AppMenuQuestChapterComponent.stQuestChapterUserInfo userInfo;
        public AppMenuAssets.sAssetsLoadInfo assetsInfo;
        public aeList<stSectionInfo> sectionList;
        public void Clear()
        {
            userInfo.Clear();
            assetsInfo.Clear();
            if (sectionList != null)
            {
                for (int i = 0; i < sectionList.GetCount(); ++i)
                {
                    stSectionInfo info = sectionList[i];
                    info.Clear();
                    sectionList[i] = info;
                }
                sectionList.Clear();
                sectionList = null;
            }
        }
    }

    //----
    public struct stSectionInfo
    {
        public AppMenuQuestSectionComponent.stQuestSectionUserInfo userInfo;
        public AppMenuAssets.sAssetsLoadInfo assetsInfo;
        public void Clear()
        {
            userInfo.Clear();
            assetsInfo.Clear();
        }
    }
    //----
    public struct stBannerInfo
    {
        /// <summary>
        /// The master data is disposed through AppDataUtil here, and also when banners are
        /// requested again.
        /// </summary>
        public AppBannerMasterData masterData;
        public AppMenuAssets.sAssetsLoadInfo assetsInfo;
        public void Clear()
        {
            if (masterData != null) { AppDataUtil.DisposeData(masterData); }
            assetsInfo.Clear();
        }
    }
    //----
    private int[] questTypeList = new int[] {
        (int)eQuestType.Story,
        (int)eQuestType.Event,
        (int)eQuestType.Special
    };
    //----
    private void RequestAssetsQuestData()
    {
        // Rebuilds m_questList from scratch for Story, Event and Special and starts the quest and
        // banner asset groups. Both groups use OnAssetsQuestDataLoadEnd, which waits for both to
        // complete. dataTime is stamped here with the presumed server time and copied into each
        // type.
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
        SetRno((int)eStatus.WaitAssetsQuestData, 0, 0);
        {
            if (m_questList == null)
            {
                m_questList = new Dictionary<int, stQuestTypeInfo>();
            }
            ClearQuestList();
            AppMenuAssetBundleRequest.Instance().ClearRequestData(REQUEST_BANNER_NAME);
            AppStateInfo.Instance().m_questInfo.dataTime = AppNetDataContainer.GetInstance().GetPresumedServerTime();
            // IsFirstBannerAssetsAll returns true, so the banner group is opened here and every
            // type's banners are queued inside the loop.
            if (IsFirstBannerAssetsAll())
            {//強引に全バナー取得する場合.
                AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_BANNER_NAME, OnAssetsQuestDataLoadEnd, null);
            }
            AppMenuAssetBundleRequest.Instance().ClearRequestData(REQUEST_NAME);
            AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_NAME, OnAssetsQuestDataLoadEnd, null);
            for (int i = 0; i < questTypeList.Length; ++i)
            {
                aeList<AppMenuQuestChapterComponent.stQuestChapterUserInfo> list = AppMenuQuestChapterComponent.GetQuestChapterProgressList(questTypeList[i]);
                // A type with no progress list gets no entry at all, and SetChapterAssets stops at
                // the first missing type.
                if (list == null) { continue; }
                aeList<AppMenuQuestChapterComponent.stQuestChapterUserInfo> kk = AppMenuQuestChapterComponent.GetQuestChapterList(questTypeList[i], list);
                stQuestTypeInfo info;
                info = new stQuestTypeInfo();
                info.type = (eQuestType)questTypeList[i];
                info.dateTime = AppStateInfo.Instance().m_questInfo.dataTime;
                info.chapterList = new aeList<stChapterInfo>();
                info.bannerList = new List<stBannerInfo>();
                m_questList.Add(questTypeList[i], info);

                // Banner
                if (IsFirstBannerAssetsAll())
                {
                    RequestAssetsChapterBanner((eQuestType)questTypeList[i]);
                }

                // Chapter
                if (kk.GetCount() <= 0) { continue; }

                // チャプター追加
                for (int j = 0; j < kk.GetCount(); ++j)
                {
                    // Chapter and section infos are structs, so the chapter is added first and
                    // then written back at index j after each change. Index j matches because each
                    // pass adds exactly one chapter.
                    stChapterInfo chInfo;
                    chInfo = new stChapterInfo();
                    chInfo.userInfo = kk[j];
                    // セクション追加
                    aeList<AppMenuQuestSectionComponent.stQuestSectionUserInfo> ss =
                            AppMenuQuestSectionComponent.GetQuestSectionProgressList(chInfo.userInfo.quest_chapter_master.GetQuestType(), chInfo.userInfo.quest_chapter_master.GetId());
                    chInfo.sectionList = new aeList<stSectionInfo>();
                    info.chapterList.Add(chInfo);
                    if (ss != null)
                    {
                        bool fNew = false;
                        for (int k = 0; k < ss.GetCount(); ++k)
                        {
                            stSectionInfo setchInfo;
                            setchInfo = new stSectionInfo();
                            setchInfo.userInfo = ss[k];
                            chInfo.sectionList.Add(setchInfo);
                            info.chapterList[j] = chInfo;
                            if (setchInfo.userInfo.progress == AppMenuQuestSectionComponent.stQuestSectionUserInfo.eProgress.New)
                            {
                                fNew = true;
                            }
                        }
                        // A chapter is marked New when any of its sections is New.
                        if (fNew)
                        {
                            chInfo.userInfo.progress = AppMenuQuestChapterComponent.stQuestChapterUserInfo.eProgress.New;
                        }
                    }

                    info.chapterList[j] = chInfo;
                }
                //! チュートリアル系だけになっているチャプターを削除
                if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
                {
                    for (int ch_index = info.chapterList.GetCount() - 1; 0 <= ch_index; --ch_index)
                    {
                        int firstSectionIndex = -1;
                        stChapterInfo ch_info = info.chapterList[ch_index];

                        if (questTypeList[i] == (int)eQuestType.Story
                            && ch_info.sectionList != null && 0 < ch_info.sectionList.GetCount())
                        {
                            //? 1-1セクションが入っていれば表示OK
                            for (int section_index = 0; section_index < ch_info.sectionList.GetCount(); section_index++)
                            {
                                stSectionInfo sectionInfo = ch_info.sectionList[section_index];
                                if (sectionInfo.userInfo.quest_section_master.GetId() != 10010001)
                                {
                                    continue;
                                }
                                firstSectionIndex = section_index;
                                break;
                            }
                        }

                        if (firstSectionIndex == -1)
                        {
                            //? 該当セクションが含まれていないので消去
                            ch_info.Clear();
                            info.chapterList.RemoveAt(ch_index);
                        }
                        else
                        {
                            //? 該当セクション以外のセクションを削除
                            for (int section_index = ch_info.sectionList.GetCount() - 1; 0 <= section_index; --section_index)
                            {
                                if (section_index != firstSectionIndex)
                                {
                                    ch_info.sectionList.RemoveAt(section_index);
                                }
                            }
                        }
                    }
                }
                //! 今回使わなかったものを始末.
                for (int j = 0; j < list.GetCount(); ++j)
                {
                    // Progress entries that GetQuestChapterList did not carry into kk are cleared,
                    // matched by chapter ID. Carried entries are left intact, because m_questList
                    // now uses them.
                    bool isTransfered = false;
                    for (int k = 0; k < kk.GetCount(); ++k)
                    {
                        if (list[j].quest_chapter_master.GetId() != kk[k].quest_chapter_master.GetId())
                        {
                            continue;
                        }
                        isTransfered = true;
                        break;
                    }
                    if (!isTransfered)
                    {
                        list[j].Clear();
                    }
                }
                list.Clear();
                list = null;
            }

            // With IsFirstBannerAssetsAll true, the banner group is closed here; the else branch
            // would load banners for the current tab only.
            if (IsFirstBannerAssetsAll())
            {
                AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_BANNER_NAME);
            }
            else
            {
                RequestAssetsUpdateBanner(
                    (eQuestType)(AppStateInfo.Instance().m_questInfo.chapterType),
                    OnAssetsQuestDataLoadEnd);
            }
            AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_NAME);
        }
    }
    //----
    private void RequestAssetsUpdateBanner(eQuestType questType, AppCounterReport.OnArrive prg, AppMenuAssetBundleRequest.OnEndOneAsset onePrg = null)
    {
        // Restarts the banner group for a single type: clear, begin with the given callbacks,
        // queue that type's banners, end.
        AppMenuAssetBundleRequest.Instance().ClearRequestData(REQUEST_BANNER_NAME);
        AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_BANNER_NAME, prg, onePrg);
        RequestAssetsChapterBanner(questType);
        AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_BANNER_NAME);
    }
    //----
    private bool RequestAssetsChapterBanner(eQuestType questType)
    {
        // Returns false for a type with no entry. info is a copy, but bannerList is the stored
        // list, so disposing and refilling it updates m_questList.
        if (!m_questList.ContainsKey((int)questType)) { return false; }
        stQuestTypeInfo info;
        info = m_questList[(int)questType];
        if (info.bannerList != null)
        {
            //バナー情報は背景アセットとのインジケータを重ねて描画の仕組みになるので
            //イメージURLが変わるとかでもしないと使いまわしちゃう
            for (int i = 0; i < info.bannerList.Count; ++i)
            {
                AppDataUtil.DisposeData(info.bannerList[i].masterData);
            }
            info.bannerList.Clear();
        }
        // No banners are queried during the forced first story quest; the old ones were already
        // dropped above.
        if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
        {
            return true;
        }

        int bannerType = 3;
        switch (questType)
        {
            case eQuestType.Story: bannerType = 3; break;//3:メイン
            case eQuestType.Event: bannerType = 4; break;//4:限定
            case eQuestType.Special: bannerType = 5; break;//5:プラチナ
        }
        // Banners of the mapped type valid at the presumed server time, passed as "yyyy-MM-dd
        // HH:mm:ss" text.
        List<AppBannerMasterData> lst = AppDataUtil.QueryBannerMasterDataList(
            -1,
            bannerType,
            AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss")
            );
        if (lst != null && lst.Count > 0)
        {
            for (int i = 0; i < lst.Count; ++i)
            {
                stBannerInfo bannerInfo;
                bannerInfo = new stBannerInfo();
                bannerInfo.masterData = lst[i];
                // The entry is added first and then overwritten at index i with its asset handle.
                // This works because the list was emptied above, so index i is this banner's slot.
                info.bannerList.Add(bannerInfo);
                bannerInfo.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestBanner(
                        REQUEST_BANNER_NAME,
                        bannerInfo.masterData,
                        -1,
                        false);
                info.bannerList[i] = bannerInfo;
            }
        }
        return true;
    }

    //----
    private void RequestAssetsSection(stChapterInfo info)
    {
        // Loads a chapter's section asset only if the stored copy in m_questList has none yet.
        // m_reqChapterSectionInfo remembers the chapter for OnAssetsSectionDataLoadEnd, which also
        // hides the Normal filter shown here.
        if (info.userInfo.quest_chapter_master == null) { return; }
        int questType = (int)ChangeMasterQuestTypeToQuestType(info.userInfo.quest_chapter_master.GetQuestType());
        if (m_questList.ContainsKey(questType))
        {
            stQuestTypeInfo qr = m_questList[questType];
            if (qr.chapterList != null)
            {
                int i = 0;
                stChapterInfo same_info;
                for (; i < qr.chapterList.GetCount(); ++i)
                {
                    same_info = qr.chapterList[i];
                    if (same_info.userInfo.quest_chapter_master.GetId() != info.userInfo.quest_chapter_master.GetId())
                    {
                        continue;
                    }
                    break;
                }
                if (i < qr.chapterList.GetCount())
                {
                    stChapterInfo qr_info = qr.chapterList[i];

                    if (qr_info.assetsInfo.data != null) { return; }

                    GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

                    m_reqChapterSectionInfo = info;
                    AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_QUEST_SECTION, OnAssetsSectionDataLoadEnd, null);
                    AppMenuAssetBundleRequest.Instance().RequestQuest(REQUEST_QUEST_SECTION, info.userInfo.quest_chapter_master, false);
                    AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_QUEST_SECTION);
                }
            }
        }
    }
    //----
    private void RequestAssetsSupport()
    {
        // Loads only the support assets, in the background, with no callback.
        AppMenuQuestSupportSelectComponent.stSupportReqInfo set;
        set = new AppMenuQuestSupportSelectComponent.stSupportReqInfo();
        set.isReqSupport = false;
        set.isReqAssets = true;
        set.isAssetsBack = true;
        set.onEnd = null;
        set.onBackAssetsEnd = null;

        SUPPORT.Request(set);
    }
    //----
    private void OnAssetsQuestDataLoadEnd()
    {
        // Both the quest group and the banner group call this, so it returns until both exist and
        // have completed; the later of the two calls does the work.
        if (!AppMenuAssetBundleRequest.Instance().IsExist(REQUEST_NAME)) { return; }
        if (!AppMenuAssetBundleRequest.Instance().IsExist(REQUEST_BANNER_NAME)) { return; }
        if (!AppMenuAssetBundleRequest.Instance().IsEndRequestComp(REQUEST_NAME)) { return; }
        if (!AppMenuAssetBundleRequest.Instance().IsEndRequestComp(REQUEST_BANNER_NAME)) { return; }
        // SetChapterAssets also fills the banners while IsFirstBannerAssetsAll is true, so the
        // branch below is skipped.
        SetChapterAssets();

        if (!IsFirstBannerAssetsAll())
        {
            List<AppMenuAssets.sAssetsLoadInfo> bannerAssets = new List<AppMenuAssets.sAssetsLoadInfo>();

            AppMenuAssetBundleRequest.Instance().GetLoadAssetsList(REQUEST_BANNER_NAME, ref bannerAssets);
            SetChapterBannerAssets(AppStateInfo.Instance().m_questInfo.chapterType, bannerAssets);
        }

        // WaitCheck keeps Update idle until the check flow closes.
        SetRno((int)eStatus.WaitCheck, 0, 0);
        RequestAssetsSupport();
        AppAssetBundleManager.GetInstance().SetNotShowIndicatorFlag();
        // 必ず'バナー取得完了後の初期化処理'を通します.
        AssetsQuestDataLoadComp();
    }
    //----
    void OnEndChapterBannerAssetLoad(GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error)
    {
        // Per-asset callback for a banner reload. Failed downloads are ignored; a success is
        // stored in the current type's banner with the same handle and written back.
        if (state != aeAssetBundleManager.eDownLoadState.Success) { return; }
        stQuestTypeInfo info;
        if (!m_questList.TryGetValue(AppStateInfo.Instance().m_questInfo.chapterType, out info)) { return; }

        for (int i = 0; i < info.bannerList.Count; ++i)
        {
            stBannerInfo binfo = info.bannerList[i];
            if (binfo.assetsInfo.handle != handle)
            {
                continue;
            }
            binfo.assetsInfo.data = data;
            info.bannerList[i] = binfo;
            break;
        }
    }
    //! アセットDLしてないタイプを選んだ.
    void OnAssetsChapterBannerDataLoadEnd()
    {
        // Completes a tab change: the filters are removed, the quest button events are refreshed,
        // and the chapter list is built for the type saved by InitializeBannerChapter.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
        GlobalMenu.AppGlobalMenu.Instance().UpdateQuestButtonEventBatch();

        CHAPTER.SetActiveSelectTabAll(true);
        InitializeChapter(AppStateInfo.Instance().m_questInfo.chapterType);
    }
    //----
    private void OnAssetsSectionDataLoadEnd()
    {
        // Only the first loaded asset is used. It is set on the stored chapter and on each of its
        // sections, and both are written back because the entries are struct copies.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

        List<AppMenuAssets.sAssetsLoadInfo> listInfo = new List<AppMenuAssets.sAssetsLoadInfo>();
        if (!AppMenuAssetBundleRequest.Instance().GetLoadAssetsList(REQUEST_QUEST_SECTION, ref listInfo)) { return; }
        if (listInfo != null && listInfo.Count > 0)
        {
            stQuestTypeInfo qr;
            if (!m_questList.TryGetValue((int)ChangeMasterQuestTypeToQuestType(m_reqChapterSectionInfo.userInfo.quest_chapter_master.GetQuestType()), out qr)) { return; }
            for (int i = 0; i < qr.chapterList.GetCount(); ++i)
            {
                stChapterInfo same_info;
                same_info = qr.chapterList[i];
                if (same_info.userInfo.quest_chapter_master.GetId() != m_reqChapterSectionInfo.userInfo.quest_chapter_master.GetId())
                {
                    continue;
                }
                stChapterInfo ch_info = qr.chapterList[i];
                ch_info.assetsInfo.data = listInfo[0].data as GameObject;
                if (ch_info.sectionList != null)
                {
                    for (int j = 0; j < ch_info.sectionList.GetCount(); ++j)
                    {
                        stSectionInfo s_info = ch_info.sectionList[j];
                        s_info.assetsInfo.data = listInfo[0].data as GameObject;
                        ch_info.sectionList[j] = s_info;
                    }
                }
                qr.chapterList[i] = ch_info;
                // The section list opens here only if InitializeSection is waiting. Otherwise the
                // asset stays in m_questList, where InitializeSection looks it up later.
                if (m_rno0 == (int)eStatus.WaitAssetsSectionData)
                {
                    InitSectionMenu(m_reqChapterSectionInfo);
                }
                AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_QUEST_SECTION);
                return;
            }
        }
    }
    //----
    private void AssetsQuestDataLoadComp()
    {
        // Runs the over-and-warning check for the quest menu with every check bit. Its close
        // handler, OnSelCheckEnd, moves the status on to WaitInitialize.
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
        GlobalMenu.AppGlobalMenu.Instance().UpdateQuestButtonEventBatch();
        if (m_over_check_flow == null)
        {
            m_over_check_flow = new AppModuleOverAndWarningCheckFlow();
        }
        AppModuleOverAndWarningCheckFlow.stCheckInfo setInfo;
        setInfo = new AppModuleOverAndWarningCheckFlow.stCheckInfo();
        setInfo.checkFlg = m_over_check_flow.GetCheckAllBit();
        setInfo.closeCallBack = OnSelCheckEnd;
        setInfo.m_menuType = AppModuleOverAndWarningCheckFlow.eMenuType.Quest;
        m_over_check_flow.Check(setInfo);
    }
    //----
    private bool SetChapterAssets()
    {
        // Matches loaded assets to chapters by handle. Each match sets the asset on the chapter
        // and all its sections and is written back. The match is then removed from list, so one
        // asset goes to at most one chapter. Returns false at the first type that has no entry.
        List<AppMenuAssets.sAssetsLoadInfo> list = new List<AppMenuAssets.sAssetsLoadInfo>();
        AppMenuAssetBundleRequest.Instance().GetLoadAssetsList(REQUEST_NAME, ref list);
        List<AppMenuAssets.sAssetsLoadInfo> subList = null;
        if (IsFirstBannerAssetsAll())
        {
            subList = new List<AppMenuAssets.sAssetsLoadInfo>();
            AppMenuAssetBundleRequest.Instance().GetLoadAssetsList(REQUEST_BANNER_NAME, ref subList);
        }

        // The same three types as questTypeList, in the same order.
        int[] qType ={
            (int)eQuestType.Story,
            (int)eQuestType.Event,
            (int)eQuestType.Special,
        };
        for (int i = 0; i < qType.Length; ++i)
        {
            stQuestTypeInfo qr;
            if (!m_questList.TryGetValue(qType[i], out qr)) { return false; }

            if (IsFirstBannerAssetsAll())
            {
                SetChapterBannerAssets(qType[i], subList);
            }

            for (int j = 0; j < qr.chapterList.GetCount(); ++j)
            {
                stChapterInfo info = qr.chapterList[j];
                for (int k = 0; k < list.Count; ++k)
                {
                    if (info.assetsInfo.handle != list[k].handle)
                    {
                        continue;
                    }
                    info.assetsInfo.data = list[k].data as GameObject;
                    for (int l = 0; l < info.sectionList.GetCount(); ++l)
                    {
                        stSectionInfo sInfo = info.sectionList[l];
                        sInfo.assetsInfo.data = list[k].data as GameObject;
                        info.sectionList[l] = sInfo;
                    }
                    qr.chapterList[j] = info;
                    list.RemoveAt(k);
                    break;
                }
            }
        }
        return true;
    }
    //----
    private bool SetChapterBannerAssets(int type, List<AppMenuAssets.sAssetsLoadInfo> list)
    {
        // The same handle matching, applied to banners. Returns false for a null list or a missing
        // type.
        if (list == null) { return false; }
        stQuestTypeInfo qr;
        if (!m_questList.TryGetValue(type, out qr)) { return false; }
        for (int i = 0; i < qr.bannerList.Count; ++i)
        {
            stBannerInfo info = qr.bannerList[i];
            for (int k = 0; k < list.Count; ++k)
            {
                if (info.assetsInfo.handle != list[k].handle)
                {
                    continue;
                }
                info.assetsInfo.data = list[k].data as GameObject;
                qr.bannerList[i] = info;
                list.RemoveAt(k);
                break;
            }
        }
        return true;
    }
    //----
    private bool IsFirstBannerAssetsAll()
    {
        // Fixed switch: when true, all types' banners load together with the quest data.
        return true;
    }
    //----
    private bool IsBannerQuick()
    {
        // When true, InitializeChapter shows banners before the tween and OnTweenEnd does not show
        // them.
        return true;
    }
    //----
    private bool IsTabChangeBannerReq()
    {
        // When false, InitializeBannerChapter skips the banner reload and builds the chapter list
        // at once.
        return false;
    }

    #endregion
}
