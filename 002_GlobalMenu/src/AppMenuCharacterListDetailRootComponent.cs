/*
 * Runs a paged, sortable character list screen as a state machine whose current state is m_rno0,
 * plus the m_isInitialized flag, both inherited from the base class. Work arrives as requests
 * queued under REQUEST_NAME, which Update drains every frame. InitFirst stores the caller's
 * settings, registers the buttons, loads the list prefab and sends the list component its own
 * InitFirst request. Callbacks from the list then move this menu to Standby, and later to Action
 * after an Initialize request. In Action, pager and sort presses rebuild the current page through
 * CharacterListComInitialize. Unit presses send a transition request for the selected unit, chosen
 * by transMenuId. m_sortType indexes both sort arrays in step, and m_pageIndex is a 1-based page
 * number that is clamped before each rebuild.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using UnityEngine;

/// <summary>
/// The state lives in m_rno0 and is changed only through SetRno. m_isInitialized decides whether
/// UpdateRequest filters incoming requests by state or handles them directly.
/// </summary>
public class AppMenuCharacterListDetailRootComponent : AppMonoBehaviourBaseMenuExtend
{
    // Const
    // リクエスト名.
    public const string REQUEST_NAME = "AppMenuCharacterListDetailRootComponent";

    // リクエストID.
    public enum eRequestID
    {
        /// <summary>
        /// InitFirst is accepted only while the state is Invalid and the menu is not initialized.
        /// Initialize is accepted in Standby, or at any time once initialized. BackMenu is acted on
        /// only after initialization.
        /// </summary>
        InitFirst = 0,
        Initialize,
        BackMenu,
    }

    // 状態ID.
    public enum eStatusID
    {
        // 無効.
        Invalid = 0,

        // 待機状態
        WaitStandby,				// 待機開始.
        Standby,					// 待機.
        /// <summary>
        /// Set by Initialize. It is left for Action when the list component reports back through
        /// OnInitializedMenu.
        /// </summary>
        WaitInitializeTable,		// 初期化待ち.

        // アクション状態
        Action,				// feelリスト
        ActionTransPopup,       // 移動ポップアップ
        /// <summary>
        /// Entered by OnSelPopupSell. OnCloseSellWindow returns the state to Action when the sell
        /// window ends.
        /// </summary>
        ActionSellPopup,        // 売却ポップアップ
        ActionCharacterDetail,  // 移動・キャラクター詳細
        ActionAbilitySet,       // 移動・アビリティセット 
        WaitReqFavoriteFlg,		// リクエスト待ち.

        EndMenu,	// 終了.
    }

    /// <summary>
    /// The numeric values double as the ids passed to AppButtonEventManager.RegistButton for the
    /// sort and pager buttons. MenuItem is handed to the list component as its button priority.
    /// </summary>
    public enum eButtonID
    {
        SortBtn = 0,	// ソートボタン
        CharDetail,     // キャラクター詳細
        Favorite,       // お気に入り
        Sell,           // 売却
        Close,          // 閉じる
        PrevBtn,        // 前へボタン
        NextBtn,        // 次へボタン
        MenuItem,
    }

    // 外部設定情報.
    public struct sSettingInfo
    {
        public Camera cam;                                                  // カメラ.
        public GameObject parent;                                           // 親となるオブジェクト
        public AppMenuCharacterListDetailComponent.eTransMenuID transMenuId; // 移動するMenuのID
        /// <summary>
        /// In the shown code, standbyPrg is invoked from OnStandbyMenu, initializedPrg from
        /// OnInitializedMenu and endPrg from the BackMenu request. Each receives this menu as its
        /// argument.
        /// </summary>
        public AppMonoBehaviourBaseMenuBaseExtend.OnStandby standbyPrg;            // コールバック処理（開始）.
        public AppMonoBehaviourBaseMenuBaseExtend.OnInitialized initializedPrg;    // コールバック処理（初期化完了）.
        public AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd backEndPrg;      // コールバック処理（戻り開始）.
        public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endPrg;              // コールバック処理（終了）.

        /// <summary>
        /// コピー.
        /// </summary>
        /// <param name="info">情報.</param>
        public void Set(sSettingInfo info)
        {
            // Copies every field from info, so the stored settings take all of the caller's
            // values, including null callbacks.
            cam = info.cam;
            parent = info.parent;
            transMenuId = info.transMenuId;
            standbyPrg = info.standbyPrg;
            initializedPrg = info.initializedPrg;
            backEndPrg = info.backEndPrg;
            endPrg = info.endPrg;
        }
    }

    // メンバ変数.
    [SerializeField]
    GameObject m_rootPanelObj = null;       // ルートパネルオブジェクト

    [SerializeField]
    GameObject m_menuListObj = null;        // メニューリストオブジェクト

    [SerializeField]
    GameObject m_sortPanelObj = null;       // ソートパネル

    /// <summary>
    /// InitButtonEvent registers this only when it is assigned. InitSortMenu, UpdateUnitAndShow,
    /// OnInitializedMenu, OnSelectButton and OnSelSortButton call it directly, so it must be set in
    /// the inspector.
    /// </summary>
    [SerializeField]
    AppButtonStyleComponent SORT_BUTTON = null;         // ソートボタン

    [SerializeField]
    GameObject m_sortListPosObj = null;     // ソート項目リスト表示場所

    [SerializeField]
    GameObject m_pagerObj = null;      // ページャーオブジェクト

    /// <summary>
    /// Shown as the current page, then localized message 213, then the page count, as built after
    /// each SetPageIndexAndButtonActive call.
    /// </summary>
    [SerializeField]
    aeNGUILabelExtend m_pageIndexLabel = null;      // 現在のページ/最大数

    [SerializeField]
    GameObject m_nextButton = null;     // 次のページへ進むボタン

    [SerializeField]
    GameObject m_prevButton = null;     // 前のページへ戻るボタン

    /// <summary>
    /// Filled once by InitFirst from the boxed request data. Read later for callbacks, the help
    /// text and the transMenuId branches.
    /// </summary>
    AppMenuCharacterListDetailRootComponent.sSettingInfo m_settingInfo = default(AppMenuCharacterListDetailRootComponent.sSettingInfo);    // 外部設定情報.
    GameObject m_characterListObj = null;                   // キャラクターリストのオブジェクト
    AppMenuCharacterListComponent m_characterListCom = null;// キャラクターリストのコンポーネント
    AppWindowCharacterListSell m_sellPopupCom = null;        // 売却ポップアップウィンドウのコンポーネント
    /// <summary>
    /// Index used for both sortTypeList and sortIdList, so those arrays must stay the same length
    /// and order. It comes from saved local data, from the tutorial's Obtain lookup, or from
    /// OnSelSortButton.
    /// </summary>
    int m_sortType = 0;                                     // 保持しているソートの種類
    AppSortMenu.sSettingInfo m_sortMenuSettingInfo = default(AppSortMenu.sSettingInfo);  // ソートメニュー初期化情報
    /// <summary>
    /// Overwritten whenever a unit icon is pressed or long-pressed. Transitions, the popup, selling
    /// and the favorite refresh all read it.
    /// </summary>
    AppMenuUnitFaceIcon.sSettingInfo m_selUnitInfo = default(AppMenuUnitFaceIcon.sSettingInfo); // 選択中のユニットのアイコン情報
    /// <summary>
    /// The pressed icon's GameObject, kept so UpdateItem can refresh that single entry instead of
    /// rebuilding the list.
    /// </summary>
    GameObject m_selUnitObj = null;                         // 選択中のユニットの表示オブジェクト
    GameObject m_popupFaceIconObj = null;                   // ポップアップウィンドウ用フェイスアイコンの表示オブジェクト
    /// <summary>
    /// Starts at 1 in InitFirst. It is written only by SetPageIndexAndButtonActive, which keeps it
    /// within 1..page_max, or 1 when there are no units.
    /// </summary>
    int m_pageIndex = 0;                                    // 現在のページの番号

    // ソート種別リスト.
    AppSortMenu.eType[] sortTypeList = new AppSortMenu.eType[]
    {
		AppSortMenu.eType.CookingPow, 
		AppSortMenu.eType.PersonAttr, 
		AppSortMenu.eType.Level, 
		AppSortMenu.eType.Rarity, 
        AppSortMenu.eType.Obtain,
	};

    // ソートIDリスト
    AppSort.eUnitSort[] sortIdList = new AppSort.eUnitSort[]
    {
        AppSort.eUnitSort.Atk,
        AppSort.eUnitSort.PersonAttr,
        AppSort.eUnitSort.Level,
        AppSort.eUnitSort.Rarity,
        AppSort.eUnitSort.Obtain,
    };

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        // リクエストチェック.
        UpdateRequest();

        // UpdateRequest runs first, so requests queued before this frame can change the state
        // before it is read. Only Action does per-frame work, a date-line check called with false.
        // Every other state waits for requests or callbacks.
        AppMenuCharacterListDetailRootComponent.eStatusID status_id = (AppMenuCharacterListDetailRootComponent.eStatusID)m_rno0;
        switch (status_id)
        {
            // 初期化.
            case AppMenuCharacterListDetailRootComponent.eStatusID.Invalid:
                {
                }
                break;

            // 待機開始.
			case AppMenuCharacterListDetailRootComponent.eStatusID.WaitStandby:
				{
				}
				break;

            // 待機.
            case AppMenuCharacterListDetailRootComponent.eStatusID.Standby:
                {
                }
                break;

            // 初期化待ち.
            case AppMenuCharacterListDetailRootComponent.eStatusID.WaitInitializeTable:
                {
				}
				break;

            // feelリスト
			case AppMenuCharacterListDetailRootComponent.eStatusID.Action:
				{
                    // 日付変更ラインチェック.
                    AppMenuCheckDateLine.Check(false);
                }
                break;

            default:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Only defers to the base class. The list, cached objects and the sell popup are freed only
    /// through Release.
    /// </summary>
    override public void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    public void Release()
    {
        // Clearing the flag makes UpdateRequest filter by state again. With the state set to
        // Invalid, a new InitFirst request is accepted and rebuilds everything.
        m_isInitialized = false;

        // 実行許可をアンロード中に設定.
        SetRno(
               (int)AppMenuCharacterListDetailRootComponent.eStatusID.Invalid
        );

        // Each field is set to null after being freed, so InitCharacterListFirst sees
        // m_characterListObj as null and fetches the prefab again on the next InitFirst.
        if (m_characterListCom != null) {
            m_characterListCom.Release();
            m_characterListCom = null;
        }
        if (m_characterListObj != null) {
            AppShareCacheObject.Instance().DeleteObject(m_characterListObj);
            m_characterListObj = null;
        }
        // The popup face icon goes back to the shared cache as well, so InitFirstTransPopup would
        // fetch a fresh one.
        if (m_popupFaceIconObj != null) {
            AppShareCacheObject.Instance().DeleteObject(m_popupFaceIconObj);
            m_popupFaceIconObj = null;
        }
        // The sell window component is released and the field cleared, so InitFirstSellPopup would
        // add a new component next time.
        if (m_sellPopupCom != null) {
            m_sellPopupCom.Release();
            m_sellPopupCom = null;
        }
    }

    // リクエストチェック.
    void UpdateRequest()
    {
        // One info value is reused for every request. Get fills it by ref, and the loop handles
        // queued requests for REQUEST_NAME until Get returns false, so several requests can be
        // processed in one frame.
        AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info))
        {
            AppMenuCharacterListDetailRootComponent.eRequestID request_id = (AppMenuCharacterListDetailRootComponent.eRequestID)info.detail.req_id;
            // Before initialization, only two combinations do anything: InitFirst while Invalid,
            // and Initialize while Standby. Any other request is skipped here, including
            // Initialize during WaitStandby.
            if (!m_isInitialized)
            {
                switch ((AppMenuCharacterListDetailRootComponent.eStatusID)m_rno0)
                {
                    case AppMenuCharacterListDetailRootComponent.eStatusID.Invalid:
                        {
                            if (request_id == AppMenuCharacterListDetailRootComponent.eRequestID.InitFirst)
                            {
                                InitFirst(info.detail.data);
                            }
                        }
                        break;

                    case AppMenuCharacterListDetailRootComponent.eStatusID.WaitStandby:
                        {
                        }
                        break;

                    // Standby is reached through OnStandbyMenu, once the list component has
                    // finished its own InitFirst.
                    case AppMenuCharacterListDetailRootComponent.eStatusID.Standby:
                        {
                            if (request_id == AppMenuCharacterListDetailRootComponent.eRequestID.Initialize)
                            {
                                Initialize();
                            }
                        }
                        break;
                }
            }
            else
            {
                // Once initialized, the current state is not checked, so Initialize can re-run
                // from any state, for example to refresh the page.
                switch (request_id)
                {
                    case AppMenuCharacterListDetailRootComponent.eRequestID.Initialize:
                        {
                            Initialize();
                        }
                        break;

                    case AppMenuCharacterListDetailRootComponent.eRequestID.BackMenu:
                        {
                            if (!m_isInitialized)
                            {
                                break;
                            }

                            // キャラクターリストのアニメーション終了まで待つ
                            if (m_characterListCom != null)
                            {
                                // The list is told first, then the state drops to Standby. After
                                // that, only an Initialize request brings the menu back, because
                                // this branch still sees m_isInitialized as true.
                                m_characterListCom.OnBackMenu();
                            }

                            SetRno(
                                (int)AppMenuCharacterListDetailRootComponent.eStatusID.Standby
                            );

                            // 外部設定情報Null判定.
                            if (m_settingInfo.endPrg != null)
                            {
                                // endPrg runs after the state change, so the handler sees this
                                // menu already in Standby.
                                m_settingInfo.endPrg(this);
                            }
                        }
                        break;
                }
            }
        }
    }

    // 待機開始状態アップデート.
    void UpdateWaitStandby()
    {
    }

	// テーブル初期化待ち状態アップデート.
	void UpdateWaitInitializeTable()
	{
	}

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void InitFirst(object data = null)
    {
        // data must be a boxed sSettingInfo. Unboxing null or any other type in the Set call below
        // throws, so calling with the default argument fails.
        if (m_isInitialized)
        {
            return;
        }

        // Without the root panel, nothing is stored or registered and the state stays where it
        // was.
        if (m_rootPanelObj == null)
        {
            return;
        }

        // 外部設定情報.
        m_settingInfo.Set((sSettingInfo)data);

        // ボタンイベント初期化.
        InitButtonEvent();        

        // キャラクターリストの初期化
        if (!InitCharacterListFirst())
        {
            // If the list prefab cannot be loaded, the state is not advanced, so it stays Invalid
            // and a later InitFirst request re-runs the whole setup. The button group has already
            // been registered by then.
            m_isInitialized = false;
            return;
        }

        // ページャーの初期状態
        m_pagerObj.SetActive(false);

        // ページの初期化
        m_pageIndex = 1;

        // 背景を透明に
        AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.CharacterList,null);

        // 状態番号を待機開始に変更.
        SetRno(
           (int)AppMenuCharacterListDetailRootComponent.eStatusID.WaitStandby
        );
    }

    /// <summary>
    /// キャラクターリストの初期化
    /// </summary>
    /// <returns></returns>
    private bool InitCharacterListFirst()
    {
        // Returns true without re-sending the InitFirst request when the list object already
        // exists. This makes repeated calls after a failure elsewhere harmless.
        if (m_isInitialized)
        {
            return false;
        }

        if(m_menuListObj == null)
        {
            return false;
        }

        if (m_characterListObj == null)
        {
            // GetComponent is used without a check, so the CharacterListRoot prefab must carry an
            // AppMenuCharacterListComponent.
            m_characterListObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterList/CharacterListRoot");
            if (m_characterListObj != null)
            {
                m_characterListObj.SetActive(true);
                m_characterListCom = m_characterListObj.GetComponent<AppMenuCharacterListComponent>();
                m_characterListCom.SetDefault();
                // 外部設定情報.
                AppMenuCharacterListComponent.sSettingInfo character_list_init_info = new AppMenuCharacterListComponent.sSettingInfo();
                character_list_init_info.cam = m_settingInfo.cam;
                character_list_init_info.parent = m_menuListObj;
                character_list_init_info.iconType = AppMenuUnitFaceIcon.eIconType.CharacterList;
                character_list_init_info.panelDepth = 1;
                // Uses the same group priority that InitButtonEvent creates with OnSelectButton
                // and OnLongPressButton. The icon branches of those handlers expect list icons to
                // arrive through them.
                character_list_init_info.btnGpPri = (int)AppBtnEventGpPri.ePri.CharacterListDetail;
                character_list_init_info.btnPri = (int)AppMenuCharacterListDetailRootComponent.eButtonID.MenuItem;
                // These callbacks drive this menu's states: standby moves it to Standby, and
                // initialized moves it to Action.
                character_list_init_info.standbyPrg = OnStandbyMenu;
                character_list_init_info.initializedPrg = OnInitializedMenu;
                character_list_init_info.backEndPrg = OnSelBackMenu;
                character_list_init_info.endPrg = OnSelEndMenu;
                // The list is set up through the request queue rather than a direct call. This
                // menu therefore sits in WaitStandby until OnStandbyMenu fires.
                AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterListComponent", (int)AppMenuCharacterListComponent.eRequestID.InitFirst, character_list_init_info);
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// ポップアップウィンドウ用フェイスアイコンの初期化
    /// </summary>
    private bool InitFirstTransPopup()
    {
        // Returns true at once when the icon already exists. The cached object is kept inactive
        // and is switched on only while ShowTransPopup copies it.
        if (m_popupFaceIconObj != null)
        {
            return true;
        }

        // 説明表示用フェイスアイコン
        m_popupFaceIconObj = AppShareCacheObject.Instance().GetObject("Prefabs/Menu/MyPage/PopupFaceIcon");
        if (m_popupFaceIconObj == null)
        {
            return false;
        }
        m_popupFaceIconObj.SetActive(false);

        return true;
    }

    /// <summary>
    /// The window component is added to the root panel only once. Its InitFirst still runs on every
    /// call, setting the button group priority and OnCloseSellWindow as the end callback.
    /// </summary>
    private bool InitFirstSellPopup()
    {
        if (m_sellPopupCom == null)
        {
            if (m_rootPanelObj == null)
            {
                return false;
            }

            m_sellPopupCom = m_rootPanelObj.AddComponent<AppWindowCharacterListSell>();
            if (m_sellPopupCom == null)
            {
                return false;
            }
        }

        AppWindowCharacterListSell.sSettingInfo poppup_init_info = new AppWindowCharacterListSell.sSettingInfo();
        poppup_init_info.gpPri = (int)AppBtnEventGpPri.ePri.CharacterSell;                            // ゲージプライオリティ
        poppup_init_info.endPrg = OnCloseSellWindow;        // 終了時のコールバック

        m_sellPopupCom.InitFirst((object)poppup_init_info);
        return true;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
    {
        // Returns silently, with no state change, if the root panel, list component or sort panel
        // is missing.
        if (m_rootPanelObj == null)
        {
            return;
        }
        if (m_characterListCom == null)
        {
            return;
        }
        if (m_sortPanelObj == null)
        {
            return;
        }
        m_rootPanelObj.SetActive(true);
        // The sort panel stays hidden until OnInitializedMenu shows it together with the pager.
        m_sortPanelObj.SetActive(false);

        // グローバルメニュー表示処理.
        GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
        GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();

        // ソートボタンの初期化
        if (!InitSortMenu())
        {
            // InitSortMenu fails only when m_sortListPosObj is unassigned. The menu is then left
            // uninitialized in its current state.
            m_isInitialized = false;
            return;
        }

        // Runs on the first successful Initialize only. It parents the list object under
        // m_menuListObj at zero position and unit scale, then sets the flag, so later calls, such
        // as after a sale, skip it.
        if (!m_isInitialized)
        {
            // シーンの背景は破棄しようね
            AppBGComponent.ChangeActiveBg();
            m_characterListObj.transform.parent = m_menuListObj.transform;
            m_characterListObj.transform.localPosition = Vector3.zero;
            m_characterListObj.transform.localScale = Vector3.one;
            m_isInitialized = true;
        }

        // After this, the state becomes WaitInitializeTable, and the menu status becomes Active
        // while the list rebuilds.
        m_characterListCom.SetDefault();

        // 状態番号を初期化待ちに変更.
        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.WaitInitializeTable
        );

        // 待機状態に変更.
        SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);

        // ページインデックスをラベルにセットする
        int page_max;
        // The page is re-clamped before the list is rebuilt. For example, if a sale cut the units
        // from 21 to 20 at 10 per page, page 3 drops to 2.
        SetPageIndexAndButtonActive(m_pageIndex, out page_max);
        m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max; // ページ番号
        m_pageIndexLabel.SetDimensions();

        // キャラクターリストの初期化
        CharacterListComInitialize();

        // ヘルプ設定.
        switch (m_settingInfo.transMenuId)
        {
            // キャラクター詳細.
            case AppMenuCharacterListDetailComponent.eTransMenuID.CharacterDetail:
                {
                    // Help text depends on the destination. For any other transMenuId, ShowHelp is
                    // not called.
                    GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2300));
                }
                break;

            // アビリティセット.
            case AppMenuCharacterListDetailComponent.eTransMenuID.AbilitySet:
                {
                    GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2301));
                }
                break;
        }

        // プレイヤー情報を最後にしないと
        // 一瞬表示される
        GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();

        // ShowPlayerInfo is called again just before this, because it must come last in the
        // sequence for the player info to show correctly.
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
    }

    /// <summary>
    /// ユニットの情報を更新して表示する
    /// </summary>
    public void UpdateUnitAndShow()
    {
        // Re-shows the screen without a new list request. It refreshes only the last selected
        // icon, with freshly fetched user data, then goes straight to Action.
        if (m_rootPanelObj == null)
        {
            return;
        }
        if (m_characterListCom == null)
        {
            return;
        }
        m_rootPanelObj.SetActive(true);

        // グローバルメニュー表示処理.
        GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
        GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();
        GlobalMenu.AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Deck);
        GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
        GlobalMenu.AppGlobalMenu.Instance().ShowBackButton();

        // ヘルプ設定.
        switch (m_settingInfo.transMenuId)
        {
            // キャラクター詳細.
            case AppMenuCharacterListDetailComponent.eTransMenuID.CharacterDetail:
                {
                    GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2300));
                }
                break;

            // アビリティセット.
            case AppMenuCharacterListDetailComponent.eTransMenuID.AbilitySet:
                {
                    GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(2301));
                }
                break;
        }
        // ソートとボタンは出さない
        // 表示に変更する
        m_characterListCom.UpdateItem(m_selUnitObj, AppModuleUnitHelper.GetUnitUserData(m_selUnitInfo.unitInfo.unitData.GetMasterData()));
        // Because m_isInitialized is already true, m_sortType is kept and only the sort menu
        // layout and button text are rebuilt. The return value is ignored.
        InitSortMenu();

        // While the tutorial check is unfinished, the sort button is disabled and drawn in
        // Negative mode. Otherwise it is enabled in Positive mode.
        if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
        {
            AppModuleSpriteHelper.SetButtonActive(SORT_BUTTON.gameObject, false);
            SORT_BUTTON.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
        }
        else
        {
			AppModuleSpriteHelper.SetButtonActive(SORT_BUTTON.gameObject, true);
			SORT_BUTTON.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
        }

        // 状態番号を待機に変更.
        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.Action
        );
        // 待機状態に変更.
        SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Active);
    }

    /// <summary>
    /// ボタンイベントの初期化
    /// </summary>
    void InitButtonEvent()
    {
        // ボタンイベントを登録していいなら.
        if (!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.CharacterListDetail))
        {
            // The group is created only if its priority is not registered yet, so a second
            // InitFirst does not create a duplicate. 0.6f is passed as the group's long-press
            // parameter.
            AppButtonEventManager.Instance().CreateGroup(
                (int)AppBtnEventGpPri.ePri.CharacterListDetail,
                OnSelectButton,
                OnLongPressButton,
                0.6f
            );
        }
        // Each button is registered only when assigned. Its eButtonID value becomes the
        // registration id.
        if (SORT_BUTTON != null)
        {
            AppButtonEventManager.Instance().RegistButton(
                (int)AppBtnEventGpPri.ePri.CharacterListDetail,
                (int)eButtonID.SortBtn,
                SORT_BUTTON.gameObject
            );
        }
        if (m_prevButton != null)
        {
            AppButtonEventManager.Instance().RegistButton(
                (int)AppBtnEventGpPri.ePri.CharacterListDetail,
                (int)AppMenuCharacterListDetailRootComponent.eButtonID.PrevBtn,
                m_prevButton
            );
        }
        if (m_nextButton != null)
        {
            AppButtonEventManager.Instance().RegistButton(
                (int)AppBtnEventGpPri.ePri.CharacterListDetail,
                (int)AppMenuCharacterListDetailRootComponent.eButtonID.NextBtn,
                m_nextButton
            );
        }
    }

    /// <summary>
    /// ソート機能の初期化
    /// </summary>
    /// <returns></returns>
    private bool InitSortMenu()
    {
        if (m_sortListPosObj == null)
        {
            return false;
        }
        // The starting sort is chosen only before the first initialization. Later calls keep
        // whatever m_sortType holds, including a user's change made through OnSelSortButton.
        if (!m_isInitialized)
        {
            if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
            {
                // Counts entries up to the first Obtain. With the current sortIdList, that gives
                // index 4, so the tutorial list is ordered by Obtain.
                int index_list = 0;
                foreach (AppSort.eUnitSort sortId in sortIdList) 
                {
                    if (sortId == AppSort.eUnitSort.Obtain)
                    {
                        break;
                    }
                    index_list++;
                }
                m_sortType = index_list;
            }
            else
            {
                // Each destination has its own saved sort type. For any other transMenuId,
                // m_sortType keeps its earlier value, 0 at first.
                switch (m_settingInfo.transMenuId)
                {
                    case AppMenuCharacterListDetailComponent.eTransMenuID.CharacterDetail:
                        m_sortType = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.CharList);
                        break;
                    case AppMenuCharacterListDetailComponent.eTransMenuID.AbilitySet:
                        m_sortType = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.AbiSetCharList);
                        break;
                }
            }
        }

        // サイズの定義
        m_sortMenuSettingInfo.rootPos = m_sortListPosObj.transform.localPosition;
        m_sortMenuSettingInfo.typeList = sortTypeList;
        m_sortMenuSettingInfo.selIndex = m_sortType;
        m_sortMenuSettingInfo.space = 10.0f;
        // Height is iconSize.y × 5 + (10 × 5 − 1). For an iconSize.y of 40, that is 200 + 49 =
        // 249. iconSize is not set here, so it keeps whatever the struct already holds.
        m_sortMenuSettingInfo.clipSize = new Vector2(
            m_sortMenuSettingInfo.iconSize.x,       // 閉じている時のパネルサイズ幅
            m_sortMenuSettingInfo.iconSize.y * sortTypeList.Length + (m_sortMenuSettingInfo.space * (sortTypeList.Length) - 1.0f)   // 閉じている時のパネルサイズ高さ
        );
        // OnSelSortButton receives the chosen index, which is then used directly as m_sortType.
        m_sortMenuSettingInfo.prg = OnSelSortButton;

        AppSortMenu.Instance().Initialize(m_sortMenuSettingInfo);

        // テキストの変更が必要
        SORT_BUTTON.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText());
        return true;
    }

    /// <summary>
    /// ポップアップウィンドウの表示
    /// </summary>
    /// <returns></returns>
    private bool ShowTransPopup()
    {
        // Builds a vertical message box for the selected unit. The face icon is filled from
        // m_selUnitInfo first, and any failure returns false before anything is shown.
        if (m_popupFaceIconObj == null)
        {
            return false;
        }

        AppMenuUnitFaceIcon unit_icon_com = m_popupFaceIconObj.GetComponent<AppMenuUnitFaceIcon>();
        if (unit_icon_com == null)
        {
            return false;
        }
        if (!unit_icon_com.InitItem(m_selUnitInfo))
        {
            return false;
        }

        // ポップアップ表示

        // 説明文
        string info_msg = string.Format(AppLocalize.GetInstance().GetMsg(2200), m_selUnitInfo.unitInfo.unitData.GetMasterData().GetName());

        // ボタン情報
        bool is_favorite = m_selUnitInfo.unitInfo.unitData.IsFavorite();
        // The sell button gets is_attached_deck as its third argument. The favorite button
        // switches between release and register depending on the unit's current favorite flag.
        bool is_attached_deck = m_selUnitInfo.unitInfo.unitData.GetIsAttachedDeck();
        AppMessageBox.stButton[] btns = new AppMessageBox.stButton[]{
            new AppMessageBox.stButton(OnSelPopupClose, AppMessageBox.stButton.eType.Close),
            new AppMessageBox.stButton(OnSelPopupSell, AppMessageBox.stButton.eType.Sell, is_attached_deck ? true : false),
            is_favorite ? new AppMessageBox.stButton(OnSelPopupFavorite, AppMessageBox.stButton.eType.FavoriteRelease) : new AppMessageBox.stButton(OnSelPopupFavorite, AppMessageBox.stButton.eType.FavoriteRegist),
            new AppMessageBox.stButton(OnSelPopupCharDetail, AppMessageBox.stButton.eType.CharacterDetail),
        };

        // The cached icon is activated before Copy, so the copy passed to the box is active. The
        // original is then switched off again.
        m_popupFaceIconObj.SetActive(true);
        AppMessageBox.ShowVertical(info_msg, btns, new AppMessageBox.stBoxState("ScaleStart"), aeGameObject.Copy<GameObject>(m_popupFaceIconObj), true);
        m_popupFaceIconObj.SetActive(false);

        return true;
    }

    /// <summary>
    /// ボタン選択処理.
    /// </summary>
    /// <param name="button">ボタンゲームオブジェクト.</param>
    void OnSelectButton(GameObject button)
    {
        // Presses are handled only in Action. In every other state, including ActionTransPopup,
        // the press does nothing.
        switch ((AppMenuCharacterListDetailRootComponent.eStatusID)m_rno0)
        {
            // Feelリスト.
            case AppMenuCharacterListDetailRootComponent.eStatusID.Action:
                {
                    if (SORT_BUTTON.gameObject.Equals(button))
                    {
                        AppSortMenu.Instance().Show();
                    }
                    else if (m_prevButton.Equals(button))
                    {
                        // 前のページ
                        int page_max;
                        // Asks for the previous page. SetPageIndexAndButtonActive clamps it at 1,
                        // and the list is then rebuilt for the resulting page.
                        SetPageIndexAndButtonActive(m_pageIndex - 1, out page_max);
                        m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max; // ページ番号
                        m_pageIndexLabel.SetDimensions();

                        // キャラクターリストの初期化
                        CharacterListComInitialize();
                    }
                    else if (m_nextButton.Equals(button))
                    {
                        // 次のページ
                        int page_max;
                        // Asks for the next page, clamped at page_max. For example, on page 3 of
                        // 3, m_pageIndex stays 3 and the same page is rebuilt.
                        SetPageIndexAndButtonActive(m_pageIndex + 1, out page_max);
                        m_pageIndexLabel.text = m_pageIndex + AppLocalize.GetInstance().GetMsg(213) + page_max; // ページ番号
                        m_pageIndexLabel.SetDimensions();

                        // キャラクターリストの初期化
                        CharacterListComInitialize();
                    }
                    else
                    {
                        // Any other button without an AppMenuUnitFaceIcon is ignored.
                        AppMenuUnitFaceIcon unit_icon_info = button.GetComponent<AppMenuUnitFaceIcon>();
                        if (unit_icon_info != null)
                        {
                            if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
                            {
                                // During the tutorial, only the unit whose id matches GetFavmemId
                                // can be picked. Any other unit plays the cancel sound and changes
                                // nothing.
                                if (unit_icon_info.GetUnitInfo().unitData.GetUnitId() != AppModuleTutorialHelper.GetFavmemId())
                                {
                                    aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeCancel);
                                    return;
                                }
								AppModuleNavi.HideStayNavi();
                            }
                            
                            aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);

                            // 選択した情報を渡せる形にしてね
                            m_selUnitInfo.Set(unit_icon_info.GetSettingInfo());
                            // The selection is stored before the transition, because
                            // OnSelPopupCharDetail and OnSelAbilitySetMenu send
                            // m_selUnitInfo.unitInfo with their requests.
                            m_selUnitObj = button;
                            // The popup is not shown here: CharacterDetail goes straight to the
                            // detail screen, and AbilitySet goes straight to ability set.
                            switch (m_settingInfo.transMenuId)
                            {
                                // キャラクター詳細.
                                case AppMenuCharacterListDetailComponent.eTransMenuID.CharacterDetail:
                                    {
                                        OnSelPopupCharDetail();
                                    }
                                    break;

                                // アビリティセット.
                                case AppMenuCharacterListDetailComponent.eTransMenuID.AbilitySet:
                                    {
                                        OnSelAbilitySetMenu();
                                    }
                                    break;
                                default:
                                    break;
                            }                        
                        }
                    }
                }
                break;

            // フェイスアイコンポップアップ表示中
            case AppMenuCharacterListDetailRootComponent.eStatusID.ActionTransPopup:
                {
                }
                break;
        }
    }

    void SetPageIndexAndButtonActive(int index,out int page_max)
    {
        int page_min = 1;                                                                                                           // ページの最小値
        // Ceiling of the unit count over the items per page. For 23 units at 10 per page, that is
        // 2 + 1 = 3, and for 0 units it is 0.
        page_max = (AppApplicationManager.GetUserDataInstance().GetUnitList().Count / AppModuleConstHelper.GetUnitAbilityListItems()) + ((AppApplicationManager.GetUserDataInstance().GetUnitList().Count % AppModuleConstHelper.GetUnitAbilityListItems() > 0) ? 1 : 0);    // ページの最大値
        if (index < page_min)
        {
            m_pageIndex = page_min;
        }
        else if (index > page_max)
        {
            // Clamping uses Mathf.Max with page_min, so with 0 units an index of 2 becomes 1
            // rather than 0.
            m_pageIndex = Mathf.Max(page_max, page_min);
        }
        else
        {
            m_pageIndex = index;
        }

        if (m_prevButton != null)
        {
            // Previous is shown only above page 1, and next only below page_max. With 0 units,
            // both are hidden, because 1 < 0 is false.
            m_prevButton.SetActive(m_pageIndex > 1);
        }
        if (m_nextButton != null)
        {
            m_nextButton.SetActive(m_pageIndex < page_max);
        }
    }

    /// <summary>
    /// 長押し時のコールバック
    /// </summary>
    /// <param name="button">対象のゲームオブジェクト</param>
    void OnLongPressButton(GameObject button)
    {
        // Only AbilitySet reacts to a long press. It opens character detail for the pressed icon
        // instead of ability set, and does nothing while the tutorial check is unfinished.
        switch (m_settingInfo.transMenuId)
        {
            // キャラクター詳細.
            case AppMenuCharacterListDetailComponent.eTransMenuID.CharacterDetail:
                {
                }
                break;

            // アビリティセット.
            case AppMenuCharacterListDetailComponent.eTransMenuID.AbilitySet:
                {
                    if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
                    {
                        return;
                    }
                    AppMenuUnitFaceIcon unit_icon_info = button.GetComponent<AppMenuUnitFaceIcon>();
                    if (unit_icon_info != null)
                    {
                        // 選択した情報を渡せる形にしてね
                        m_selUnitInfo.Set(unit_icon_info.GetSettingInfo());
                        m_selUnitObj = button;
                        OnSelPopupCharDetail();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// スタンバイ時コールバック.
    /// </summary>
    /// <param name="obj">処理オブジェクト.</param>
    void OnStandbyMenu(object obj)
    {
        // 状態番号を待機に変更.
        SetRno(
           (int)AppMenuCharacterListDetailRootComponent.eStatusID.Standby
        );

        // 待機状態に変更.
        SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Standby);

        // 外部設定情報Null判定.
        if (m_settingInfo.standbyPrg != null)
        {
            // standbyPrg runs after the state becomes Standby. An Initialize request queued by the
            // handler is therefore accepted by UpdateRequest.
            m_settingInfo.standbyPrg(this);
        }
    }

    /// <summary>
    /// 初期化時コールバック.
    /// </summary>
    /// <param name="obj">処理オブジェクト.</param>
    void OnInitializedMenu(object obj)
    {
        // Reacts only when the sender is this menu's list component. Other senders leave the state
        // unchanged.
        if (m_characterListCom.Equals(obj))
        {
            SetRno(
                (int)AppMenuCharacterListDetailRootComponent.eStatusID.Action
            );

            // During the tutorial, the navi and the sort lock appear only until the ability-set
            // tutorial phase ends. After that phase, the sort button is left as it was.
            if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
            {
                // お気に入り重ねるまで他の物を表示しない
                if (!AppMenuTutorialStateHelper.IsAbilitySetTutorialPhaseEnd())
                {
                    GlobalMenu.AppGlobalMenu.Instance().SetMainBtnFilterAll(true);
                    GlobalMenu.AppGlobalMenu.Instance().SetInActiveAllMainButtonAnim();

                    // ソートのみ文章を変更するためボタンカラーを変更
                    AppModuleSpriteHelper.SetButtonActive(SORT_BUTTON.gameObject, false);
                    SORT_BUTTON.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);

                    // Position of the tutorial unit in the current list, or -1 if it is missing,
                    // in which case the first slot is used.
                    int favmem_index = m_characterListCom.GetItemIndexByUnitId(AppModuleTutorialHelper.GetFavmemId());


                    // Icons sit in rows of 5. For index 7 (column 2, row 1), the arrow lands at
                    // (−420 + 400, 110 − 270) = (−20, −160), and the navi y is −60 − 270 = −330.
                    Vector3 first_navi_pos = new Vector3(-420, 110, 0);
                    Vector2 navi_distance = new Vector2(200,-270);

                    // 見つからなければ先頭に置く
                    if (favmem_index == -1)
                    {
                        favmem_index = 0;
                    }

                    // 必要に応じたメッセージの生成
                    aeList<string> msg = new aeList<string>(32);
                    msg.Add(AppLocalize.GetInstance().GetMsg(3014));

                    // ナビアイコンの位置
                    AppModuleNavi.stNaviInfo navi_info = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right,
                      msg.ToArray(), new Vector3(
                                                         -330, 
                                                         (-60) + (navi_distance.y) * (favmem_index / 5),
                                                         0
                                                         ));

                    // 矢印の表示
                    AppModuleNavi.stArrowInfo arrow_info = new AppModuleNavi.stArrowInfo(
                        true,           // ON/OFF
                        AppModuleNavi.eArrowIconType.Default,
                        (first_navi_pos + new Vector3(
                                                            navi_distance.x * (favmem_index % 5),
                                                            navi_distance.y * (favmem_index / 5),
                                                            0
                                                            )),   // 矢印の表示位置
                                                                   new Vector3(0.0f, 0.0f, 90.0f)
                                                                   );

                    // Shows the navi message 3014 and the arrow without a filter. OnSelectButton
                    // hides it once the tutorial unit is picked.
                    AppModuleNavi.ShowStayNavi(navi_info, new AppModuleNavi.stFilterInfo(false), arrow_info);
                }
            }
            else
            {
                // Outside the tutorial, the sort button is enabled and drawn Positive on every
                // initialization.
                AppModuleSpriteHelper.SetButtonActive(SORT_BUTTON.gameObject, true);
                SORT_BUTTON.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
            }

            // The sort panel and the pager become visible only here, after the list has finished
            // initializing.
            m_sortPanelObj.SetActive(true);
            m_pagerObj.SetActive(true);

            // 外部設定情報Null判定.
            if (m_settingInfo.initializedPrg != null)
            {
                m_settingInfo.initializedPrg(this);
            }
        }
    }

    /// <summary>
    /// 戻り開始時コールバック.
    /// </summary>
    /// <param name="obj">処理オブジェクト.</param>
    void OnSelBackMenu(object obj)
    {
    }

    /// <summary>
    /// 終了時コールバック.
    /// </summary>
    /// <param name="obj">処理オブジェクト.</param>
    void OnSelEndMenu(object obj)
    {
    }

    /// <summary>
    /// ソートボタンが押された時のコールバック
    /// </summary>
    /// <param name="index">押したボタンのタイプID</param>
    void OnSelSortButton(int index)
    {
        // Picking the sort already in use only re-activates the sort button. It returns before
        // saving or rebuilding.
        if (m_sortType == index)
        {
            SORT_BUTTON.gameObject.SetActive(true);
            return;
        }
        // The index is stored under the key for the current destination. For any other
        // transMenuId, nothing is stored, but SaveData still runs and the sort is still applied.
        switch (m_settingInfo.transMenuId)
        {
            // キャラクター詳細.
            case AppMenuCharacterListDetailComponent.eTransMenuID.CharacterDetail:
                {
                    AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.CharList, index);
                }
                break;

            // アビリティセット.
            case AppMenuCharacterListDetailComponent.eTransMenuID.AbilitySet:
                {
                    AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.AbiSetCharList, index);
                }
                break;
        }

        // 変更の確定
        AppLocalDataContainer.GetInstance().SaveData();

        // m_pageIndex is not reset, so the newly sorted units are shown at the current page.
        m_sortType = index;

        // ボタンの文章変更
        SORT_BUTTON.SetLabelText(0, AppSortMenu.Instance().GetNowSelBtnText());

        // キャラクターリストの初期化
        CharacterListComInitialize();
    }

    /// <summary>
    /// キャラクターリストの初期化
    /// </summary>
    private void CharacterListComInitialize()
    {
        // Sorts the full unit list with the sort id at m_sortType, then hands only the current
        // page's slice to the list component.
        AppUserData user_data = AppApplicationManager.GetUserDataInstance();
        if (user_data == null)
        {
            return;
        }

        List<AppUnitUserData> unit_list = new List<AppUnitUserData>();
        List<AppUnitUserData> unit_list_sorted = AppSort.Unit(user_data.GetUnitList(), this.sortIdList[this.m_sortType]);
        // GetRange(start, count) with start = perPage × (page − 1). For 23 units at 10 per page,
        // page 3 gives start 20 and count 23 % 10 = 3. For 0 units, it gives an empty list.
        unit_list.AddRange(unit_list_sorted.GetRange(AppModuleConstHelper.GetUnitAbilityListItems() * (m_pageIndex - 1), (unit_list_sorted.Count >= AppModuleConstHelper.GetUnitAbilityListItems() * m_pageIndex) ? AppModuleConstHelper.GetUnitAbilityListItems() : unit_list_sorted.Count % AppModuleConstHelper.GetUnitAbilityListItems()));

        AppMenuCharacterListComponent.sSortInfo sort_info = new AppMenuCharacterListComponent.sSortInfo();
        sort_info.sortType = this.sortIdList[this.m_sortType];
        sort_info.unitList = unit_list;
        // Every rebuild sets is_force_download, including a plain page change.
        sort_info.is_force_download = true;

        m_characterListCom.Initialize(sort_info);
    }

    /// <summary>
    /// ポップアップメニューのキャラクター詳細ボタンが押された時のコールバック
    /// </summary>
    void OnSelPopupCharDetail()
    {
        // キャラクター詳細に遷移
        AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterListDetailComponent", (int)AppMenuCharacterListDetailComponent.eRequestID.TransCharacterDetail, m_selUnitInfo.unitInfo);
        // Sends the selected unit to the detail screen, then hides this screen and the global
        // menu. Update does nothing in ActionCharacterDetail, so the menu stays idle until
        // UpdateUnitAndShow sets Action again.
        m_rootPanelObj.SetActive(false);

        GlobalMenu.AppGlobalMenu.Instance().HideAll();
        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.ActionCharacterDetail
        );
    }

    /// <summary>
    /// ポップアップメニューの「アビリティー設定に移動する」が押されたときのコールバック
    /// </summary>
    void OnSelAbilitySetMenu()
    {
        // アビリティセットに遷移
        AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterListDetailComponent", (int)AppMenuCharacterListDetailComponent.eRequestID.TransAbilitySet, m_selUnitInfo.unitInfo);
        // Same pattern as the detail transition, but with the ability-set request and the
        // ActionAbilitySet state.
        m_rootPanelObj.SetActive(false);

        GlobalMenu.AppGlobalMenu.Instance().HideAll();
        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.ActionAbilitySet
        );
    }

    /// <summary>
    /// ポップアップメニューのお気に入りボタンが押された時のコールバック
    /// </summary>
    void OnSelPopupFavorite()
    {

    }

    /// <summary>
    /// ポップアップメニューの売却ボタンが押された時のコールバック
    /// </summary>
    void OnSelPopupSell()
    {
        // Passes the selected icon's iconObj and unit data to the sell window.
        AppWindowCharacterListSell.sUnitInfo sell_info = new AppWindowCharacterListSell.sUnitInfo();
        sell_info.iconList = m_selUnitInfo.iconObj;
        sell_info.userData = m_selUnitInfo.unitInfo.unitData;

        // 売却処理
        if (m_sellPopupCom != null)
        {
            // The window is filled and shown only if InitFirstSellPopup has created it. The state
            // becomes ActionSellPopup either way.
            m_sellPopupCom.Initialize(sell_info);
            m_sellPopupCom.Show();
        }

        // 売却ポップアップ表示中に変更
        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.ActionSellPopup
        );
    }

    /// <summary>
    /// ポップアップウィンドウの閉じるボタンが押された時のコールバック
    /// </summary>
    void OnSelPopupClose()
    {
        // 表示を閉じる
        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.Action
        );
    }

    /// <summary>
    /// Set as the sell window's end callback. After a sale, Initialize re-clamps the page and
    /// rebuilds the list, then the state is forced back to Action. This overrides the
    /// WaitInitializeTable state that Initialize sets.
    /// </summary>
    void OnCloseSellWindow(object obj)
    {
        if ((m_sellPopupCom != null) && (m_sellPopupCom.IsSoldCharacter()))
        {
            // 売却成功
            Initialize();
        }

        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.Action
        );
    }

    /// <summary>
    /// Re-fetches the unit's user data by its master data, updates only the stored icon object, and
    /// returns to Action.
    /// </summary>
    void OnReqSuccessEndFavoriteFlg(object obj = null)
    {
        // ユーザーデータ更新.
        m_selUnitInfo.unitInfo.unitData = AppModuleUnitHelper.GetUnitUserData(m_selUnitInfo.unitInfo.unitData.GetMasterData());

        // アイコン情報更新
        m_characterListCom.UpdateItem(m_selUnitObj, m_selUnitInfo.unitInfo.unitData);

        SetRno(
            (int)AppMenuCharacterListDetailRootComponent.eStatusID.Action
        );
    }

    void OnReqErrorEndFavoriteFlg(object obj = null)
    {

    }

}
