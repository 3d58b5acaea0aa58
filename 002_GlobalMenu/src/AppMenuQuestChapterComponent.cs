/*
 * Drives the quest chapter screen: a tab group for story, event and special quests, a table view
 * of chapters for the chosen type, and an optional banner strip above the list. A parent hands in
 * delegates through Initialize and per-type chapter and banner data through SetQuestData.
 * SetQuestType then filters that data by the presumed server time, resizes the list clip region
 * when banners exist, and feeds the table view through a chapter item interface. Tab callbacks and
 * list-cell taps go back to the parent through the stored delegates, and banner taps are replayed
 * as forced tab presses. The static helpers GetQuestChapterProgressList and GetQuestChapterList
 * build and filter chapter progress records from master and user data, and Update ticks per-cell
 * state and remaining-time displays each frame.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using aeUnityEngine;

//! クエスト状態コンポーネント.
public class AppMenuQuestChapterComponent : aeMonoBehaviourBase
{
    //! UIタブコンポーネント.
    [SerializeField]
    AppMenuQuestChapterTabGroupComponent    TAB_GROUP;

    //! リストビュー.
    [SerializeField]
    GameObject                              LIST;

    //! バナーエリアコンポーネント.
    [SerializeField]
    AppMenuQuestBannerComponent BANNER;

    //! リストビュールートオブジェクト.
    [SerializeField]
    GameObject                              LIST_ROOT;

    //! スクロールバー.
    [SerializeField]
    UIScrollBar                             SCROLL_BAR;

    //! スクロールバー(バナー考慮版).
    [SerializeField]
    UIScrollBar                             BANNER_SC_BAR;

    //! バナーの広さ.
    [SerializeField]
    float   BANNER_AREA_W = 0.0f;

    //! リストインターフェース.
    private AppMenuQuestChapterItemInterface m_interface;

    //! タブタップ関数ポインタ.
    public delegate void                OnTabTap(int request_type);
    //! タブ選択中関数ポインタ.
    public delegate void                OnTabSel(int request_type);
    //! リストタップ関数ポインタ.
    public delegate void                OnListTap(GameObject obj);

    //! タブ.
    public enum eTab
    {
        /// <summary>
        /// Tab indexes follow this declaration order, so Story is 0, Event 1 and Special 2.
        /// Initialize, SelectTab, ChangeTab and OnSelQuestBannerBtn convert between these indexes
        /// and AppMenuQuestComponent.eQuestType with explicit switches rather than casts.
        /// </summary>
        Story,      //!< ストーリー.
        Event,      //!< イベント.
        Special,    //!< スペシャル.
        /// <summary>
        /// Max comes after the last tab, so its value equals the number of tabs listed above it.
        /// </summary>
        Max,
    }

    //! 設定情報.
    public struct stSettingInfo
    {
        //! クエスト種別.
        public AppMenuQuestComponent.eQuestType     quest_type;
        //! タブタップ関数ポインタ.
        public OnTabTap                             func_tab;
        //! タブ選択中関数ポインタ.
        public OnTabSel                             func_tab_sel;
        //! リストタップ関数ポインタ.
        public OnListTap                            func_list;

        //! 設定.
        public void     Set(stSettingInfo info)
        {
            // Copies all four fields, replacing any delegates already held.
            quest_type      = info.quest_type;
            func_tab        = info.func_tab;
            func_tab_sel    = info.func_tab_sel;
            func_list       = info.func_list;
        }

        //! クリア.
        public void     Clear()
        {
            // Only the delegates are dropped; quest_type keeps its last value.
            func_tab        = null;
            func_tab_sel    = null;
            func_list       = null;
        }
    }

    //! クエスト章情報.
    public struct       stQuestChapterUserInfo
    {
        //! クエスト章マスター情報.
        public AppQuestChMasterData                     quest_chapter_master;
        //! 進捗状態.
        public eProgress                                progress;

        //! 状態.
        public enum     eProgress
        {
            /// <summary>
            /// GetQuestChapterProgressList picks one of these per chapter. It tests the new mark
            /// first, then completion, then clear, and uses Etc for the rest.
            /// </summary>
            New,        //!< 未挑戦.
            Clear,      //!< キャラ反しゅう未達.
            Complete,   //!< コンプリート.
            Etc,        //!< 挑戦済.
        }

        //! クリア.
        public void     Clear()
        {
            if (quest_chapter_master != null)
            {
                // Undoes the SetQuestChMasterData call made in GetQuestChapterProgressList by
                // deleting the cached entry keyed by this chapter id.
                AppMasterDataCache.Instance().DeleteQuestChMasterData(quest_chapter_master.GetId());
                // Nulling the reference makes a repeated Clear a no-op, so the cache delete does
                // not run twice for one record.
                quest_chapter_master = null;
            }
            // A cleared record reads as New with no master.
            progress = eProgress.New;
        }
    }

    //! 内部設定情報.
    stSettingInfo           m_setting_info;

    //! タイマ.
    private float           m_timer;

    //! クエスト情報リスト.
    private Dictionary<int, AppMenuQuestComponent.stQuestTypeInfo>  m_quest_list;

    //! 初期のパネルサイズ
    private Vector4 m_defPanelSize;

    //! ステータスID.
    private enum eStatusID
    {
        /// <summary>
        /// Stays Invalid until SetQuestType has built a list; ResetList and SetEventStatusInvalid
        /// return to it. Banner taps are ignored unless the status is Action.
        /// </summary>
        Invalid,        //!< 無効.
        Action,         //!< 処理中.
    }

    //! 現在のステータス.
    private eStatusID           m_status;

    //! リスト更新フラグ.
    private bool m_is_renew;

    //! Awake.
    void Awake()
    {
        // パネルのデフォルトサイズを保持しておく。
        UIPanel scroll_rt = LIST.GetComponent<UIPanel>();
        if (scroll_rt != null)
        {
            // Captured before SetQuestType can shrink the clip region, so the no-banner branch
            // there can restore the original size. Without a UIPanel this stays the zero vector.
            m_defPanelSize = scroll_rt.baseClipRegion;
        }
    }

    //! 破棄.
    public override void OnDestroy()
    {
        base.OnDestroy();
        // m_quest_list holds the same dictionary object handed to SetQuestData, so Clear here also
        // empties the caller's dictionary, not just this reference.
        if (m_quest_list != null)
        {
            m_quest_list.Clear();
            m_quest_list = null;
        }
        if(m_interface != null)
        {
            // The chapter item interface is created lazily in SetQuestType, so it may still be
            // null here.
            m_interface.Dispose();
            m_interface = null;
        }
        // Drops the stored delegates so no callback reaches the parent after destruction.
        m_setting_info.Clear();
    }

    //! リリース.
    public void Release()
    {
        // リストビューが生成されているなら.
        if (LIST != null)
        {
            // テーブルビューを取得して.
            aeUITableViewComponent table = LIST.GetComponent<aeUITableViewComponent>();
            // Passing true resets the table view including its cache; ResetList leaves that choice
            // to its caller.
            if (table != null)
            {
                // リセット.
                table.Reset(true);
            }
        }
        // バナーをリリース.
        BANNER.Release();
    }

    //! 初期化.
    public void Initialize(stSettingInfo info)
    {
        // Stored first because SelectTab and ChangeTab, registered below, read these delegates
        // whenever the tab group fires.
        m_setting_info.Set(info);

        AppModuleTabGroup.stSettingInfo     setting_info;
        setting_info = new AppModuleTabGroup.stSettingInfo();
        int select = 0;
        // Maps the requested quest type to its tab. Any other type, such as Guerrilla, leaves
        // select at 0 and opens the Story tab.
        switch (info.quest_type)
        {
            case AppMenuQuestComponent.eQuestType.Story:    select = (int)AppMenuQuestChapterComponent.eTab.Story;      break;
            case AppMenuQuestComponent.eQuestType.Event:    select = (int)AppMenuQuestChapterComponent.eTab.Event;      break;
            case AppMenuQuestComponent.eQuestType.Special:  select = (int)AppMenuQuestChapterComponent.eTab.Special;    break;
        }
        setting_info.first_select_index = select;
        // SelectTab fires while a tab is being selected and ChangeTab fires after the change. Both
        // translate the tab index back into a quest type before calling the parent.
        setting_info.call_back_select   = SelectTab;
        setting_info.call_back_change   = ChangeTab;
        setting_info.call_back_error    = null;
        TAB_GROUP.Initialize(setting_info);

        // When the my-page control reports the forced first-story-quest mode, the tab group gets
        // its SetTabActiveForceFirstStoryQuest state instead of the normal one.
        if (AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest())
        {
            TAB_GROUP.SetTabActiveForceFirstStoryQuest();
        }
        else
        {
            TAB_GROUP.SetTabActiveNormal();
        }

        // スクロールバーを非表示にする.
        SCROLL_BAR.gameObject.SetActive(false);
        // Both bars stay hidden until SetQuestType shows the one that matches whether banners
        // exist.
        BANNER_SC_BAR.gameObject.SetActive(false);

        // Starts Invalid so banner taps are ignored until a list has been built.
        m_status = eStatusID.Invalid;

        m_is_renew = false;
    }

    //! イベント.
    public void InitializeButtonEvent()
    {
        // Registers the list-tap group with OnButtonEvent as its handler; DeleteButtonEvent
        // removes the group under the same id.
        AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.QuestSelChapter, OnButtonEvent, null, 0.6f);
        TAB_GROUP.InitializeButtonEventGroup();
    }

    //! イベント破棄.
    public void DeleteButtonEvent()
    {
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.QuestSelChapter);
        TAB_GROUP.DeleteButtonEventGroup();
    }

    //! タブタップ（UI呼び出し用.
    private void SelectTab(int tab_index)
    {
        if (m_setting_info.func_tab_sel != null)
        {
            // Stays 1 if tab_index matches none of the three tabs.
            int     request_type    = 1;
            switch (tab_index)
            {
                case (int)eTab.Story:    request_type   = (int)AppMenuQuestComponent.eQuestType.Story;   break;
                case (int)eTab.Event:    request_type   = (int)AppMenuQuestComponent.eQuestType.Event;   break;
                case (int)eTab.Special:  request_type   = (int)AppMenuQuestComponent.eQuestType.Special; break;
            }
            // The delegate receives quest-type values, not tab indexes: tab index 2 is sent as
            // (int)eQuestType.Special.
            m_setting_info.func_tab_sel(request_type);
        }
    }

    //! タブタップ後イベント.
    private void ChangeTab(int tab_index)
    {
        if (m_setting_info.func_tab != null)
        {
            // As in SelectTab, an unmatched index leaves request_type at 1 and changes no
            // background.
            int     request_type    = 1;
            switch (tab_index)
            {
                case (int)eTab.Story:
                    request_type = (int)AppMenuQuestComponent.eQuestType.Story;
                    // Each tab passes its own background id to SetInActiveBg before ChangeActiveBg
                    // applies the background update for the scene.
                    AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestStory, null);
                    break;
                case (int)eTab.Event:
                    request_type = (int)AppMenuQuestComponent.eQuestType.Event;
                    AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestEvent, null);
                    break;
                case (int)eTab.Special:
                    request_type = (int)AppMenuQuestComponent.eQuestType.Special;
                    AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.QuestSpecial, null);
                    break;
            }

            // タブタップ時にシーンごとのBGの更新を行う
            AppBGComponent.ChangeActiveBg();
            
            // The parent's handler runs after the background switch and before the scroll bars are
            // hidden.
            m_setting_info.func_tab(request_type);

            // アニメ中にタブ移動することがあるので、ここで必ず初期表示にする.
            SCROLL_BAR.gameObject.SetActive(false);
            // Hidden after the callback because a tab change can happen mid-animation.
            // SetQuestType turns the matching bar back on when the new list is built.
            BANNER_SC_BAR.gameObject.SetActive(false);
        }
    }

    //! 選択中のタブを取得.
    public int      GetNowSelectTabIndex()
    {
        if (TAB_GROUP == null)
        {
            // With no tab group, the Story tab index 0 is reported.
            return (int)eTab.Story;
        }
        return TAB_GROUP.GetSelectedIndex();
    }

    //! リストタップイベント.
    private void OnButtonEvent(GameObject obj)
    {
        // 章一覧.
        if(obj.name.Contains("ChapterList"))
        {
            // Only objects whose name contains ChapterList reach the list delegate; other buttons
            // in the group are ignored here.
            m_setting_info.func_list(obj);
        }
    }

    //! コンポーネントを有効か無効にする.
    public void     SetActiveObect(bool active)
    {
        // Toggles this object, the list button group and the tab buttons together, so input
        // follows visibility.
        SetActive(active);
        AppButtonEventManager.Instance().SetEnableGroup((int)AppBtnEventGpPri.ePri.QuestSelChapter, active);
        TAB_GROUP.SetButtonEnableGroup(active);
    }
    //! 各ボタン有効判定を解除する.
    public void SetActiveSelectTabAll(bool active)
    {
        TAB_GROUP.SetActiveSelectAll(active);
    }

    //! クエスト情報を設定.
    public void SetQuestData(Dictionary<int, AppMenuQuestComponent.stQuestTypeInfo> list)
    {
        // Keeps a reference, not a copy. The dictionary is keyed by quest type as an int and is
        // read by every lookup below.
        m_quest_list = list;
    }
    //! クエスト章情報を取得.
    public AppMenuQuestComponent.stChapterInfo  GetQuestChapterData(int quest_type, int quest_id)
    {
        // nullチェック.
        if (m_quest_list == null)
        {
            // A default stChapterInfo, whose userInfo has no master, tells the caller that nothing
            // was found.
            return new AppMenuQuestComponent.stChapterInfo();
        }

        // この画面の分が取得できなかったら何もしない.
        AppMenuQuestComponent.stQuestTypeInfo   type_info;
        if (!m_quest_list.TryGetValue(quest_type, out type_info))
        {
            return new AppMenuQuestComponent.stChapterInfo();
        }

        // 見つからなかった場合は見つからなかった判定にする.
        aeList<AppMenuQuestComponent.stChapterInfo>     nowTimeCheckList = GetQuestChapterDataNowTimeCheckGuerrilla(type_info.chapterList);
        // Searches the time-filtered list, so a Guerrilla chapter with no current schedule entry
        // is reported as not found even though it is in chapterList.
        for (int i = 0; i < nowTimeCheckList.GetCount(); ++i)
        {
            AppMenuQuestComponent.stChapterInfo     chapter_info = nowTimeCheckList[i];
            if (chapter_info.userInfo.quest_chapter_master.GetId() != quest_id)
            {
                continue;
            }
            return nowTimeCheckList[i];
        }

        // 見つからなかったらデフォルトを返す。
        return new AppMenuQuestComponent.stChapterInfo();
    }

    //! クエスト章のIndexを取得
    public int  GetQuestChapterDataIndex(int quest_type, int quest_id)
    {
        // nullチェック.
        if (m_quest_list == null)
        {
            return (-1);
        }

        // この画面の分が取得できなかったら何もしない.
        AppMenuQuestComponent.stQuestTypeInfo   type_info;
        if (!m_quest_list.TryGetValue(quest_type, out type_info))
        {
            return (-1);
        }

        // 見つからなかった場合は見つからなかった判定にする.
        aeList<AppMenuQuestComponent.stChapterInfo> nowTimeCheckList = GetQuestChapterDataNowTimeCheckGuerrilla(type_info.chapterList);
        // Uses the same filter that SetQuestType feeds to the table view, so the returned index
        // lines up with the row order of the displayed list. -1 means no data or no match.
        for (int i = 0; i < nowTimeCheckList.GetCount(); ++i)
        {
            AppMenuQuestComponent.stChapterInfo     chapter_info = nowTimeCheckList[i];
            if (chapter_info.userInfo.quest_chapter_master.GetId() != quest_id)
            {
                continue;
            }
            return (i);
        }
        return (-1);
    }

    //! クエスト章データを取得.
    public AppMenuQuestComponent.stChapterInfo     GetNextQuestChapterData(int quest_type, int quest_id)
    {
        // nullチェック.
        if (m_quest_list == null)
        {
            return new AppMenuQuestComponent.stChapterInfo();
        }

        // この画面の分が取得できなかったら何もしない.
        AppMenuQuestComponent.stQuestTypeInfo   type_info;
        if (!m_quest_list.TryGetValue(quest_type, out type_info))
        {
            return new AppMenuQuestComponent.stChapterInfo();
        }

        // 見つからなかった場合は見つからなかった判定にする.
        for (int i = 0; i < type_info.chapterList.GetCount(); ++i)
        {
            // Unlike the two lookups above, this walks the unfiltered chapterList, so Guerrilla
            // chapters outside their schedule are counted too.
            AppMenuQuestComponent.stChapterInfo    chapter_info = type_info.chapterList[i];
            if (chapter_info.userInfo.quest_chapter_master.GetId() != quest_id)
            {
                continue;
            }
            // 次があるなら次のクエストを返す.
            if (0 <= i - 1)
            {
                // Returns the entry just before the match in list order. Example: a match at i = 3
                // returns chapterList[2]. A match at i = 0 returns nothing and the loop goes on,
                // ending with the default value if no later entry matches.
                return type_info.chapterList[i - 1];
            }
        }
        // 見つからなかったらデフォルトを返す。
        return new AppMenuQuestComponent.stChapterInfo();
    }

    //! クエスト章情報リストを取得.
    private aeList<AppMenuQuestComponent.stChapterInfo> GetQuestChapterData(int quest_type)
    {
        // nullチェック.
        if (m_quest_list == null)
        {
            return null;
        }
        if (!m_quest_list.ContainsKey(quest_type))
        {
            return null;
        }
        // Returns null for a missing dictionary or type, and otherwise a freshly built filtered
        // list.
        return GetQuestChapterDataNowTimeCheckGuerrilla(m_quest_list[quest_type].chapterList);
    }

    //! 現在時刻から参照できるクエストチャンネルの一覧を返す.
    private aeList<AppMenuQuestComponent.stChapterInfo> GetQuestChapterDataNowTimeCheckGuerrilla(aeList<AppMenuQuestComponent.stChapterInfo> list)
    {
        if (list == null) return null;

        // A new list is built on each call; 32 is only the initial capacity.
        aeList<AppMenuQuestComponent.stChapterInfo>     result = new aeList<AppMenuQuestComponent.stChapterInfo>(32);

        // プレイヤーID情報を取得する
        string                                          playerId = AppApplicationManager.GetUserDataInstance().GetPlayerId();
        // 時間を取得して今の時間を元にスケジュール表から、[GrlaSched]Current[group] の値を現在時刻から取り出す
        System.DateTime                                 date = AppNetDataContainer.GetInstance().GetPresumedServerTime();
        // The guerrilla group is computed once from the player id and the presumed server time,
        // then reused for every Guerrilla chapter in the loop.
        int                                             grlaGroup = AppDataUtil.GetGrlaScheGroup(playerId, date);

        // 今の時間を元に参照できる、クエストチャンネルの品目を確認する
        for (int i = 0; i < list.GetCount(); ++i)
        {
            AppMenuQuestComponent.stChapterInfo chapterInfo = list[i];

            // Entries without a master are dropped, so every result carries a master that the
            // lookups above can call GetId on.
            if (chapterInfo.userInfo.quest_chapter_master == null) continue;

            // Story, Special and Event chapters pass unchanged; Guerrilla chapters need a schedule
            // match; any other type is dropped.
            switch ((AppMenuQuestComponent.eQuestType)chapterInfo.userInfo.quest_chapter_master.GetQuestType())
            {
                case AppMenuQuestComponent.eQuestType.Story:
                case AppMenuQuestComponent.eQuestType.Special:
                case AppMenuQuestComponent.eQuestType.Event:
                    result.Add(chapterInfo);
                    break;

                case AppMenuQuestComponent.eQuestType.Guerrilla:
                    // The looked-up schedule record is stored on the chapter master even when it
                    // is null, so each call replaces whatever an earlier call set.
                    AppGrlaQuestMasterData  grlaQuestData  =  AppDataUtil.QueryGrlaQuestMasterData(grlaGroup, chapterInfo.userInfo.quest_chapter_master.GetId(), date);
                    chapterInfo.userInfo.quest_chapter_master.SetGrlaQuestMasterData(grlaQuestData);
                    // Kept only when the group, chapter id and current time match a guerrilla
                    // schedule entry.
                    if (grlaQuestData != null) result.Add(chapterInfo);
                    break;
            }
        }
        return result;
    }

    //! バナーデータを取得.
    private List<AppMenuQuestComponent.stBannerInfo> GetBannerData(int quest_type)
    {
        // nullチェック.
        if (m_quest_list == null)
        {
            return null;
        }
        if (!m_quest_list.ContainsKey(quest_type))
        {
            return null;
        }
        // Returns the stored list itself, which may be empty.
        return m_quest_list[quest_type].bannerList;
    }

    //! バナーデータが存在するか.
    private bool IsBannerData(int quest_type)
    {
        // nullチェック.
        if (m_quest_list == null)
        {
            return false;
        }

        // バナー情報がない場合.
        List<AppMenuQuestComponent.stBannerInfo> banner_list = GetBannerData(quest_type);
        // True only for a non-empty banner list; SetQuestType uses this to choose the clipped
        // layout.
        if (banner_list == null)
        {
            return false;
        }

        // バナー情報がある場合.
        return (banner_list.Count > 0);
    }

    //! クエストデータ取得.
    public static aeList<stQuestChapterUserInfo>    GetQuestChapterProgressList(int quest_type)
    {
        // Static and independent of component state: it reads user data and master data directly
        // and returns new records, caching the masters of the chapters it keeps.
        aeList<int>         chapter_type_list   = new aeList<int>(32);
        AppUserData         user_data           = AppApplicationManager.GetUserDataInstance();
        aeList<stQuestChapterUserInfo>              progress_list       = new aeList<stQuestChapterUserInfo>(32);

        // The requested type is always queried. Special also pulls in Guerrilla chapter masters,
        // so both appear in the Special result.
        chapter_type_list.Add(quest_type);
        if (quest_type == (int)AppMenuQuestComponent.eQuestType.Special)
        {
            chapter_type_list.Add((int)AppMenuQuestComponent.eQuestType.Guerrilla);
        }

        // クエスト情報取得.
        List<AppQuestChMasterData>  chapter_m_list  = AppDataUtil.QueryQuestChMasterDataList(-1, chapter_type_list.ToArray());
        List<AppQuestUserData>      user            = user_data.GetQuestList();

        //! プラットフォームごとDateTime処理を吸収する
        System.DateTime DateValue = AppNetDataContainer.GetInstance().GetPresumedServerTime();

        // Every chapter master returned by the query either ends up cached in a returned record or
        // is passed to DisposeData. The quest masters queried per chapter are disposed at the end
        // of each pass.
        for (int i = 0; i < chapter_m_list.Count; ++i)
        {
            // Chapters published as Special whose close date is already past the presumed server
            // time are disposed and skipped. An empty close date means no end.
            if (chapter_m_list[i].GetPublishType() == (int)AppMenuQuestComponent.eQuestType.Special)
            {
                // CloseTimeがあるやつ＝期間限定のクエストはCloseTimeを過ぎたら表示しない.
                if (chapter_m_list[i].GetCloseDate() != string.Empty &&
                    AppModuleDateTimeHelper.GetDateTime(chapter_m_list[i].GetCloseDate()) < DateValue)
                {
                    AppDataUtil.DisposeData(chapter_m_list[i]);
                    continue;
                }
            }

            // 初期化
            bool    is_new      = true; // 全てNewならNew.
            // All flags start true and can only be turned false, so a single quest can clear a
            // flag for the whole chapter.
            bool    is_comp     = true;
            bool    is_clear    = true;
            bool    is_new_mark = true;

            // 属するスクリプトを取得.
            List<AppQuestMasterData>    quest_list = AppDataUtil.QueryQuestMasterDataList(-1, chapter_m_list[i].GetQuestType(), chapter_m_list[i].GetId());
            // An empty quest list leaves is_new true, so such a chapter is treated as locked and
            // disposed.
            for (int j = 0; j < quest_list.Count; ++j)
            {
                // 開放情報を調べる。.
                if (is_new)
                {
                    // Evaluated only until the first quest whose section lock is Free; after that
                    // is_new stays false for the rest of the chapter.
                    is_new  = AppMenuQuestSectionComponent.IsSectionLock(quest_list[j], user, DateValue) != AppMenuQuestSectionComponent.eLockType.Free;
                }
                // ロックされている場合.
                if (is_new)
                {
                    // Quests still locked before the first free one mark the chapter as neither
                    // complete nor cleared. Example: quest A locked, then quest B free and fully
                    // cleared, ends with is_comp and is_clear false. If B has no new mark, the
                    // chapter gets Etc.
                    is_comp     = false;
                    is_clear    = false;
                }
                // 開放されている場合.
                else
                {
                    // Set when a user record for this quest is found; the search stops at the
                    // first matching record.
                    bool    is_clear_user = false;
                    // ユーザーデータと突き合わせ.
                    for (int uqd_index = 0; uqd_index < user.Count; ++uqd_index)
                    {
                        // 挑戦済みの情報を調べます。.
                        if (user[uqd_index].GetQuestId() == quest_list[j].GetId())
                        {
                            // NewMarkがついているかどうか.
                            if (user[uqd_index].GetNewMark() == 0)
                            {
                                // A record with new mark 0 turns off the chapter's New result.
                                is_new_mark = false;
                            }
                            // クリアランクを参照してクリア情報を取得.
                            if (user[uqd_index].GetClearRank() == 0)
                            {
                                // Clear rank 0 counts as not cleared.
                                is_clear = false;
                            }
                            // コンプリート情報を調べる。.
                            for (int qcp_index = 0; qcp_index < user[uqd_index].GetAddcondCompStats().Count; ++qcp_index)
                            {
                                // Any additional-condition status of 0 means not complete. An
                                // empty status list leaves is_comp as it was.
                                if (user[uqd_index].GetAddcondCompStats()[qcp_index] == 0)
                                {
                                    is_comp = false;
                                    break;
                                }
                            }
                            is_clear_user    = true;
                            break;
                        }
                    }
                    // ユーザー挑戦データが見つからない場合.
                    if (!is_clear_user)
                    {
                        // An open quest with no user record counts as neither cleared nor
                        // complete, but leaves is_new_mark untouched.
                        is_comp     = false;
                        is_clear    = false;
                    }
                }
            }

            // ロックされていない場合にリストに入れる
            if (!is_new)
            {
                stQuestChapterUserInfo      chapter_info = new stQuestChapterUserInfo();
                chapter_info.quest_chapter_master               = chapter_m_list[i];

                // Only chapters kept in the result are cached; stQuestChapterUserInfo.Clear
                // deletes this entry again.
                AppMasterDataCache.Instance().SetQuestChMasterData(chapter_m_list[i]);

                // 未挑戦.
                if (is_new_mark)
                {
                    // The new mark wins over complete and clear. Example: a chapter whose open
                    // quests all lack a user record keeps is_new_mark true and reads New, even
                    // though is_clear is false.
                    chapter_info.progress   = stQuestChapterUserInfo.eProgress.New;
                }
                // コンプリート.
                else if (is_comp)
                {
                    chapter_info.progress   = stQuestChapterUserInfo.eProgress.Complete;
                }
                // クリア.
                else if (is_clear)
                {
                    chapter_info.progress   = stQuestChapterUserInfo.eProgress.Clear;
                }
                // 挑戦済み.
                else
                {
                    chapter_info.progress   = stQuestChapterUserInfo.eProgress.Etc;
                }
                progress_list.Add(chapter_info);
            }
            // ロックされている場合は破棄.
            else
            {
                // Locked chapters are not returned, so their master is released here.
                AppDataUtil.DisposeData(chapter_m_list[i]);
            }

            // The quest masters were only needed for the flags above and are released for every
            // chapter that got this far.
            for (int j = 0; j < quest_list.Count; ++j)
            {
                AppDataUtil.DisposeData(quest_list[j]);
            }
        }
        return progress_list;
    }

    //! クエスト状態取得.
    public static aeList<stQuestChapterUserInfo>   GetQuestChapterList(int quest_type, aeList<stQuestChapterUserInfo> chapter_list)
    {
        //! プラットフォームごとDateTime処理を吸収する
        System.DateTime presumed = AppNetDataContainer.GetInstance().GetPresumedServerTime();

        // 曜日チェック用.
        string yDate = presumed.ToString("ddd", new System.Globalization.CultureInfo("en-US"));
        // yDate above uses en-US formatting, so the three-letter day names match the English case
        // labels below whatever the device culture.
        aeList<stQuestChapterUserInfo>      weekchapterlist = new aeList<stQuestChapterUserInfo>(32);

        // Reads records such as those from GetQuestChapterProgressList and returns a new list;
        // chapter_list itself is not modified.
        for (int i = 0; i < chapter_list.GetCount(); ++i)
        {
            stQuestChapterUserInfo  info    = chapter_list[i];

            // 開催時間チェック.
            if (info.quest_chapter_master.GetPublishType() == (int)AppMenuQuestComponent.eQuestType.Special)
            {
                // Date windows apply only to chapters published as Special. An empty publish or
                // close date leaves that side open.
                if (info.quest_chapter_master.GetPublishDate() != string.Empty)
                {
                    DateTime    open_date   = AppModuleDateTimeHelper.GetDateTime(chapter_list[i].quest_chapter_master.GetPublishDate());
                    // Example: with a publish date of 10:00 and a presumed time of 09:59, the
                    // chapter is skipped until the presumed time passes 10:00.
                    if (open_date > presumed)
                    {
                        // 開催前だから追加しない.
                        continue;
                    }
                }

                if (chapter_list[i].quest_chapter_master.GetCloseDate() != string.Empty)
                {
                    // クローズ時間が過ぎているか？.
                    DateTime    close_date  = AppModuleDateTimeHelper.GetDateTime(chapter_list[i].quest_chapter_master.GetCloseDate());
                    if (close_date < presumed)
                    {
                        // 期間が過ぎているから追加しない.
                        continue;
                    }
                }
            }

            // 曜日出現チェック.
            switch (quest_type)
            {
                // Story and Event requests keep every chapter that passes the date check; Special
                // continues to the weekday test. Any other quest_type adds nothing, so the result
                // is empty.
                case (int)AppMenuQuestComponent.eQuestType.Story:
                case (int)AppMenuQuestComponent.eQuestType.Event:
                    // ストーリー用クエストの場合はチェックしません.
                    weekchapterlist.Add(info);
                    continue;

                case (int)AppMenuQuestComponent.eQuestType.Special:
                    // ここから↓下はスペシャルクエストのチェック.
                    break;

                default:
                    continue;
            }

            // チャプターの出現曜日が指定なしか調べる.
            bool            is_not_w    = true;
            // A chapter whose weekday list is empty or all zeros is shown on every day.
            for (int wi = 0; wi < info.quest_chapter_master.GetQuestCondWdays().Count; ++wi)
            {
                // 一つでも指定があれば、この先のチェックが必要.
                if (info.quest_chapter_master.GetQuestCondWdays()[wi] != 0)
                {
                    is_not_w    = false;
                    break;
                }
            }

            if (is_not_w)
            {
                // チャプター開催曜日指定がないので追加.
                weekchapterlist.Add(info);
            }
            else
            {
                // Weekday codes checked here are 2 to 6 for Monday to Friday; on Saturday or
                // Sunday either 7 or 1 is accepted. Example: on a Wednesday a chapter listing {0,
                // 4} is added because it contains 4, while one listing only {2} is not.
                switch (yDate)
                {
                    // Saturday and Sunday share one test, so a chapter listing only 1 also appears
                    // on Saturday, and one listing only 7 also appears on Sunday.
                    case "Sat":
                    case "Sun": // 土曜日・日曜日.
                        if (info.quest_chapter_master.GetQuestCondWdays().Contains(7) ||
                            info.quest_chapter_master.GetQuestCondWdays().Contains(1) )
                        {
                            weekchapterlist.Add(info);
                        }
                        break;

                    case "Mon": // 月曜日.
                        if (info.quest_chapter_master.GetQuestCondWdays().Contains(2))
                        {
                            weekchapterlist.Add(info);
                        }
                        break;

                    case "Tue": // 火曜日.
                        if (info.quest_chapter_master.GetQuestCondWdays().Contains(3))
                        {
                            weekchapterlist.Add(info);
                        }
                        break;

                    case "Wed": // 水曜日.
                        if (info.quest_chapter_master.GetQuestCondWdays().Contains(4))
                        {
                            weekchapterlist.Add(info);
                        }
                        break;

                    case "Thu": // 木曜日.
                        if (info.quest_chapter_master.GetQuestCondWdays().Contains(5))
                        {
                            weekchapterlist.Add(info);
                        }
                        break;

                    case "Fri": // 金曜日.
                        if (info.quest_chapter_master.GetQuestCondWdays().Contains(6))
                        {
                            weekchapterlist.Add(info);
                        }
                        break;
                }
            }
        }
        return weekchapterlist;
    }

    //! リストオブジェクト取得.
    public GameObject     GetListObject()
    {
        // Gives callers the object that holds the table view and the chapter cells.
        return LIST;
    }

    //! リスト初期化.
    public void     ResetList(bool isCacheClear)
    {
        aeUITableViewComponent  tbl_view    = LIST.GetComponent<aeUITableViewComponent>();
        // Without a table view nothing is reset, the banner stays as it is and the status does not
        // change.
        if (tbl_view == null)
        {
            return;
        }
        tbl_view.Reset(isCacheClear);
        // The banner is hidden here; InitBanner and ShowBanner bring it back for the next type.
        BANNER.Hide();

        // Returning to Invalid drops banner taps during the rebuild until SetQuestType succeeds.
        SetEventStatusInvalid();
    }

    //! 強制的にステータスを無効にする.
    public void SetEventStatusInvalid()
    {
        m_status    = eStatusID.Invalid;
    }

    //! 初期化設定.
    public bool     SetQuestType(int quest_type, aeUITableViewTween.OnTweenEnd tween_func)
    {
        // The interface is created on first use and reused for later types; it is given the new
        // chapters below.
        if (m_interface == null)
        {
            m_interface = new AppMenuQuestChapterItemInterface();
        }
        AppUIHelper.InitReuseTableViewParam(LIST.GetComponent<aeUITableViewComponent>());

        // Banner layout example: with a default clip region of (0, 0, 600, 800) and BANNER_AREA_W
        // of 200, the list root moves down 100 and the clip region becomes (0, 0, 600, 600). The
        // clip keeps its center but loses the banner's height, and the banner-aware scroll bar is
        // used.
        UIPanel panel = LIST.GetComponent<UIPanel>();

        // 必要に応じて、クリップリージョンを調整し、バナーのみクリッピングするようにする.
        // ※縦リストしか対象にしていません。
        if (IsBannerData(quest_type))
        {
            // バナーの下になるように、スクロールエリアを0.5バナーの高さだけ下げます.
            LIST_ROOT.transform.localPosition = new Vector3( 0.0f, -(BANNER_AREA_W * 0.5f), 0.0f);

            // UIPanelのクリップエリアを操作をして、画面内容をクリップさせます.
            panel.baseClipRegion    = new Vector4(
                m_defPanelSize.x, m_defPanelSize.y,                 // パネルの中心位置.
                m_defPanelSize.z, m_defPanelSize.w - BANNER_AREA_W  // クリップ横幅と縦幅.
            );
            // バナーがある時の専用バーに差し替えます.
            BANNER_SC_BAR.gameObject.SetActive(true);
            // The table view is pointed at the bar being shown, so only one of the two bars is
            // active at a time.
            LIST.GetComponent<aeUITableViewComponent>().verticalScrollBar = BANNER_SC_BAR;
            SCROLL_BAR.gameObject.SetActive(false);

        }
        else
        {
            // バナーがない時は、スクロールエリアを戻します.
            LIST_ROOT.transform.localPosition = Vector3.zero;

            // バナーがないからクリッピング処理は不要なので、デフォルトのパネルサイズにもどし、クリッピングを解除します.
            panel.baseClipRegion    = m_defPanelSize;
            // バナーがない時用専用バーに差し替えます.
            SCROLL_BAR.gameObject.SetActive(true);
            // Restoring the size captured in Awake undoes any earlier banner layout when switching
            // to a type without banners.
            LIST.GetComponent<aeUITableViewComponent>().verticalScrollBar = SCROLL_BAR;
            BANNER_SC_BAR.gameObject.SetActive(false);
        }

        // クエスト情報リスト取得.
        aeList<AppMenuQuestComponent.stChapterInfo> quest_data = GetQuestChapterData(quest_type);
        // The layout and scroll bar changes above stay in place even when this returns false for a
        // type missing from the dictionary, and the status is left unchanged.
        if (quest_data == null)
        {
            return false;
        }
        // 章情報を一気に設定
        m_interface.SetChapterInfo(TAB_GROUP.GetTabCount(), quest_data);

        // The table view reads its rows from m_interface, which SetChapterInfo has just loaded
        // with the tab count and the filtered chapters.
        aeUITableViewComponent.stSetting        setting;
        setting              = new aeUITableViewComponent.stSetting();
        setting.target       = m_interface;
        setting.on_tween_end = tween_func;

        // 初期化
        LIST.GetComponent<aeUITableViewComponent>().Initialize( setting, true);
        // The active scroll bar starts fully transparent after initialization.
        LIST.GetComponent<aeUITableViewComponent>().verticalScrollBar.alpha = 0.0f;

        // バナーの設定.
        InitBanner(quest_type);

        // Only a successful build moves to Action, which enables banner taps.
        m_status    = eStatusID.Action;
        // True only when the filtered list has at least one chapter. An empty type still builds an
        // empty table and returns false.
        return quest_data.GetCount() > 0;
    }

    //! バナーを初期化する.
    bool    InitBanner(int quest_type)
    {
        // With no banner component, the banner step counts as successful.
        if (BANNER != null)
        {
            // バナーリストを更新してから、表示ON.
            List<AppMenuQuestComponent.stBannerInfo>    banner_list;
            banner_list         = GetBannerData(quest_type);

            AppMenuQuestBannerComponent.sSettingInfo settingInfo = new AppMenuQuestBannerComponent.sSettingInfo();
            settingInfo.onSelQuestBanner = OnSelQuestBannerBtn;
            // OnSelQuestBannerBtn receives the banner taps, and the list is this type's bannerList
            // from the dictionary.
            settingInfo.list             = banner_list;

            // バナーを初期化する.
            if (!BANNER.Initialize(settingInfo))
                return false;

        }
        return true;
    }

    /// <summary>
    /// バナーを表示する.
    /// </summary>
    public void ShowBanner()
    {
        // ShowBanner and HideBanner do nothing when no banner component is assigned.
        if (BANNER == null)
        {
            return;
        }
        BANNER.Show();
    }

    /// <summary>
    /// バナーを非表示にする.
    /// </summary>
    public void HideBanner()
    {
        if (BANNER == null)
        {
            return;
        }
        BANNER.Hide();
    }

    //! バナーボタンをタップしたときのイベント.
    void    OnSelQuestBannerBtn(AppMenuQuestComponent.eQuestType type)
    {
        // ステータスによって、呼ばれ方が不定なので、有効な場合のみ処理をするようにします.
        if (m_status != eStatusID.Action)
        {
            // Taps that arrive while the list is being reset or has not been built yet are
            // dropped.
            return;
        }

        // ユーザーに押されたかのように、タブボタンを強制的に呼ぶ.
        switch (type)
        {
            // A banner for a quest type becomes a forced press on that type's tab; Guerrilla and
            // other types do nothing.
            case AppMenuQuestComponent.eQuestType.Story:    TAB_GROUP.TabButtonEventForce((int)AppMenuQuestChapterComponent.eTab.Story);     break;
            case AppMenuQuestComponent.eQuestType.Event:    TAB_GROUP.TabButtonEventForce((int)AppMenuQuestChapterComponent.eTab.Event);     break;
            case AppMenuQuestComponent.eQuestType.Special:  TAB_GROUP.TabButtonEventForce((int)AppMenuQuestChapterComponent.eTab.Special);   break;
        }
    }

    //! 更新.
    void     Update()
    {
        // Nothing runs until SetQuestType has created the interface.
        if (LIST == null || m_interface == null)
        {
            return;
        }

        if (m_interface == null)
        {
            return;
        }

        // リストが空ならタイマーをリセット.
        if (m_interface.GetTableItemCount(LIST.GetComponent<aeUITableViewComponent>()) <= 0)
        {
            // While the table is empty the timer is reset, so after the increment below it holds
            // only one frame's delta. Once rows exist, it keeps growing and is handed to each
            // state component.
            m_timer = 0.0f;
        }

        // タイマーを更新.
        m_timer += aeTime.GetDeltaTime();

        // The cells are children of LIST, so their components are gathered from its children.
        AppMenuQuestListItemStateComponent[]    state_cmp_list  = LIST.GetComponentsInChildren<AppMenuQuestListItemStateComponent>();
        // Cells are gathered anew every frame, so cells the table view adds or removes are picked
        // up without registration.
        if (state_cmp_list != null)
        {
            for (int i = 0; i < state_cmp_list.Length; ++i)
            {
                state_cmp_list[i].Execution(m_timer);
            }
        }

        AppMenuQuestChapterItemComponent[]  chapter_cmp_list    = LIST.GetComponentsInChildren<AppMenuQuestChapterItemComponent>();
        if (chapter_cmp_list != null)
        {
            for (int i = 0; i < chapter_cmp_list.Length; ++i)
            {
                // m_is_renew is true for at most one Update after the app resumes. It tells each
                // cell to recompute its remaining time from server time instead of counting down.
                chapter_cmp_list[i].UpdateLimitTime(m_is_renew);
            }
        }

        // Cleared after every cell has seen it, so the recompute happens once per resume.
        m_is_renew = false;
    }

    //! デフォルトの状態に戻す
    public void     SetDefault()
    {
    }

    //! アプリケーションをポーズにした時のイベント.
    void    OnApplicationPause(bool state)
    {
        // 復帰してきた時.
        if (!state)
        {
            // Only the resume side sets the flag; pausing does nothing here.
            m_is_renew  = true;
        }
    }
}
