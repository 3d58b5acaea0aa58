/*
 * Runs the deck editing screen. It keeps an editable copy of each deck's three units and shows
 * those decks on a ring of list items that slides left and right. It hands off to child screens
 * for the unit list, unit detail and ability detail. Work arrives as requests queued under
 * REQUEST_NAME, which UpdateRequest drains every frame. InitFirst builds the copies and the child
 * screens; Initialize builds the display data and starts loading icons; the counter group's
 * completion callback then shows the screen and enters the Action state. Edits come back from the
 * child screens as requests that rewrite one deck and reload its icons. On exit, changed decks and
 * a changed current deck index are sent over HTTP before end_prg receives the end type. The state
 * in m_rno0, m_anim_state and the static view type decide which input is acted on.
 */
using System.Collections.Generic;
using UnityEngine;
using GlobalMenu;
using aeAnimationEngine;

namespace AppMenuDeckEdit
{
    /// <summary>
    /// デッキ編集ルート.
    /// </summary>
    public class AppMenuDeckEditRootComponent : AppMonoBehaviourBaseMenuExtend
    {
        /// <summary>
        /// リクエスト名.
        /// </summary>
        public const string REQUEST_NAME = "AppMenuDeckEditRootComponent";

        /// <summary>
        /// メニューで他のコンポーネントを操作するときのコールバック処理用
        /// </summary>
        public delegate void OnTransMenu(object data = null);

        /// <summary>
        /// ボタンID.
        /// </summary>
        public enum eButtonID
        {
            /// <summary>
            /// IDs registered with the DeckEditBase button group in InitButtonEvent. OnSelectButton
            /// tells the buttons apart by comparing GameObjects, so these values only label the
            /// registrations.
            /// </summary>
            Switch = 0,         //!< ステータスと能力の切り替え.
            AllSel,             //!< 全て選択.
            DeckSuggestion,     //!< おまかせ.
            LeftArrow,          //!< 矢印左方向.
            RightArrow,         //!< 矢印右方向.
        }

        /// <summary>
        /// 終了の種類.
        /// </summary>
        public enum eEndType
        {
            /// <summary>
            /// Passed to the character list's EndMenu request and read back in OnEndDeckMenu into
            /// m_endType, which end_prg finally receives. BackMenu sends BackButton and EndMenu
            /// sends GlobalMenu.
            /// </summary>
            BackButton = 0,     //!< 戻るボタン
            GlobalMenu,         //!< データ送信用のグローバルメニュー処理（メイン、設定など）.
        }

        /// <summary>
        /// シーケンス関数で使用するリクエストID.
        /// </summary>
        public enum eRequestID
        {
            /// <summary>
            /// IDs carried in info.detail.req_id and cast straight to this enum by UpdateRequest,
            /// so a sender's integer must line up with the order here. Several of these
            /// (TransUnitList, TransUnitDetail, TransAbilityDetail, EndUnitDetail,
            /// EndAbilityDetail) are queued by this class to itself and handled on a later drain.
            /// </summary>
            InitFirst = 0,
            Initialize,                 //!< 初期化.(1)
            TransUnitList,              //!< メニュー遷移(キャラ一覧詳細に).(2)
            EndUnitList,                //!< メニュー終了(キャラ一覧詳細に).(3)
            CancelEndUnitList,          //!< 選択キャンセル(キャラ一覧詳細に).(4)
            TransUnitDetail,            //!< メニュー遷移(子にキャラ詳細).(5)
            EndUnitDetail,              //!< メニュー終了(キャラ詳細に).(6)
            TransAbilityDetail,         //!< メニュー遷移(子に特性詳細).(7)
            EndAbilityDetail,           //!< メニュー終了(能力詳細に).(8)
            BackMenu,                   //!< 前メニューに戻る.(9)
            EndMenu,                    //!< メニュー終了.(10)
        }

        /// <summary>
        /// ステート用ID.
        /// </summary>
        public enum eStatusID
        {
            /// <summary>
            /// Values stored in m_rno0. Action is the only state in which flicks, base buttons,
            /// unit buttons and long presses are acted on. WaitSendTransmission and EndMenu make
            /// the BackMenu and EndMenu requests return at once, so a second exit cannot start
            /// while one is in progress.
            /// </summary>
            Invalid = 0,                //!< 無効.
            Standby,                    //!< スタンバイ中.
            WaitAssetsLoad,             //!< データロード待ち.
            Action,                     //!< メイン処理.
            ActionSelUnit,              //!< ユニット選択中.
            ActionUnitDetail,           //!< ユニット詳細押下中.
            ActionAbilityDetail,        //!< 能力詳細画面押下中.
            ActionSuggestionWindow,     //!< おまかせ画面押下中.
            WaitEnd,                    //!< 終了待ち
            WaitSendTransmission,       //!< データ送信待ち
            /// <summary>
            /// While the state is ReSendTransmission, every Update calls RequestDataTransmission
            /// again.
            /// </summary>
            ReSendTransmission,         //!< データ送信
            EndMenu,                    //!<  終了終了.
        }
        /// <summary>
        /// メニュー用ID.
        /// </summary>
        public enum eMenuID
        {
            /// <summary>
            /// Each value is a bit index in m_isFirstInit, and MaxMenu (3) is the number of child
            /// screens that OnStandbyFunction waits for before reporting standby to the owner.
            /// </summary>
            CharaList,      //!< キャラ一覧詳細.
            CharaDetail,    //!< キャラ詳細.
            AbilityDetail,  //!< 能力詳細.
            MaxMenu,        //!< メニューの数.
        }
        
        /// <summary>
        /// アニメーションステート.
        /// </summary>
        public enum eAnimState
        {
            /// <summary>
            /// None becomes Idling on the next Update. DontMove is chosen when there is at most one
            /// deck; Update never changes it, and MoveLeft and MoveRight require Idling, so the
            /// list cannot slide. Move lasts until DECK_LIST_PARENT finishes its slide animation.
            /// </summary>
            None = 0,
            DontMove,           //!< 移動しない.
            Idling,             //!< 待機中.
            Move,               //!< 移動中.
        }


        /// <summary>
        /// 表示タイプ.
        /// ステータスか能力か.
        /// </summary>
        public enum eViewType
        {
            /// <summary>
            /// Status is restored by every Initialize, and the Switch button toggles between the
            /// two values. The stored field is static, so GetViewType can be read without an
            /// instance.
            /// </summary>
            Status = 0,      //!< ステータス.
            Ability,         //!< 能力.
        }

        /// <summary>
        /// 設定情報.
        /// </summary>
        public struct sSettingInfo
        {
            /// <summary>
            /// カメラ.
            /// </summary>
            public Camera cam;
            /// <summary>
            /// エフェクトで使用.
            /// </summary>
            public GameObject parent;
            /// <summary>
            /// 決定時にコールバック関数.
            /// </summary>
            public OnSelectBackEnd back_end_prg;
            /// <summary>
            /// スタンバイ時にコールバック関数.
            /// </summary>
            public OnStandby stanby_prg;
            /// <summary>
            /// 初期化時にコールバック関数.
            /// </summary>
            public OnInitialized init_prg;
            /// <summary>
            /// 終了時にコールバック関数.
            /// </summary>
            public OnSelectEnd end_prg;
            /// <summary>
            /// 遷移時にコールバック関数.
            /// </summary>
            public OnTransMenu trans_prg;

            /// <summary>
            /// 値を設定.
            /// </summary>
            /// <param name="info">設定情報.</param>
            public void Set(sSettingInfo info)
            {
                // Copies all seven fields. This includes trans_prg, cam and parent, which
                // Initialize's callback object never replaces, so they keep whatever InitFirst
                // received.
                cam = info.cam;
                parent = info.parent;
                stanby_prg = info.stanby_prg;
                init_prg = info.init_prg;
                back_end_prg = info.back_end_prg;
                end_prg = info.end_prg;
                trans_prg = info.trans_prg;
            }

            /// <summary>
            /// 値を消去.
            /// </summary>
            public void Clear()
            {
                // InitFirst and Release both call this, so no callback from an earlier session can
                // fire in the next one.
                cam = null;
                parent = null;
                stanby_prg = null;
                init_prg = null;
                back_end_prg = null;
                end_prg = null;
                trans_prg = null;
            }
        };

        /// <summary>
        /// メニュー遷移時.
        /// </summary>
        public struct sTransDetailInfo
        {
            /// <summary>
            /// Carries the character detail parameters from OnLongPressButton to the
            /// TransUnitDetail case of UpdateRequest. There, detailInfo and callbackInfo are passed
            /// to m_characterDetailCom.Initialize. Because detailInfo is typed object, the receiver
            /// has to cast it back.
            /// </summary>
            public object detailInfo;
            public cCallbackInfo callbackInfo;

            public void Set(sTransDetailInfo info)
            {
                this.detailInfo = info.detailInfo;
                this.callbackInfo = info.callbackInfo;
            }
        }

        /// <summary>
        /// 後ろ にあるゲームオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject ROOT;

        /// <summary>
        /// コンポーネント.
        /// デッキ部分.
        /// </summary>
        [SerializeField]
        private ae2DAnimatorComponent DECK_LIST_PARENT;

        /// <summary>
        /// コンポーネント.
        /// 矢印部分.
        /// </summary>
        [SerializeField]
        private ae2DAnimatorComponent ARROW;

        /// <summary>
        /// 左矢印.
        /// </summary>
        [SerializeField]
        private GameObject LEFT_ARROW;

        /// <summary>
        /// 右矢印.
        /// </summary>
        [SerializeField]
        private GameObject RIGHT_ARROW;

        /// <summary>
        /// ステータスと能力の切り替えボタン.
        /// </summary>
        [SerializeField]
        private GameObject SWITCH_BUTTON;

        /// <summary>
        /// 全て選択ボタン.
        /// </summary>
        [SerializeField]
        private GameObject ALL_SEL_BUTTON;

        /// <summary>
        /// デッキの自動読み込み.
        /// </summary>
        [SerializeField]
        private GameObject DECK_AUTO_BUTTON;

        /// <summary>
        /// デッキテキスト.
        /// </summary>
        [SerializeField]
        private aeNGUILabelExtend DECK_TEXT;

        /// <summary>
        /// デッキアイコン.
        /// </summary>
        [SerializeField]
        private AppMenuDeckSelIcon DECK_SEL_ICON;

        /// <summary>
        /// デッキ一覧.
        /// </summary>
        [SerializeField]
        private AppMenuDeckEditDeckSelListItem[] DECK_ITEM_LIST;

        /// <summary>
        /// フリック範囲.
        /// </summary>
        [SerializeField]
        private BoxCollider FLICK_AREA;

        /// <summary>
        /// パラメータ群.
        /// </summary>
        private sSettingInfo m_settingInfo;

        /// <summary>
        /// デッキ情報一覧.
        /// </summary>
        private sDeckInfo[] m_deckInfoList = null;

        /// <summary>
        /// デッキ編集用情報.
        /// </summary>
        private Dictionary<int, List<AppUnitUserData>> m_deckEditData = null;

        /// <summary>
        /// 保存用データ一覧.
        /// </summary>
        private bool[] m_isSave = null;

        /// <summary>
        /// Index of the deck on screen, used in both m_deckEditData and m_deckInfoList. InitFirst
        /// takes it from the user's saved current deck index, and MoveLeft/MoveRight step it with
        /// wrap-around. At exit, a value different from the saved index triggers
        /// RequestCurrentDeck.
        /// </summary>
        private int m_deckIndex = -1;

        /// <summary>
        /// The DECK_ITEM_LIST slot that shows deck m_deckIndex. InitFirst starts it at 1, so with
        /// three items slot 0 holds the previous deck and slot 2 the next one. It rotates with each
        /// move and is also the suffix of the slide animation name.
        /// </summary>
        private int m_deckListItemIndex = -1;

        // シーケンス関数群で使用するメンバー.
        //=============================================================

        /// <summary>
        /// キャラ一覧画面オブジェクト.
        /// </summary>
        private GameObject m_characterListObj = null;

        /// <summary>
        /// キャラ一覧画面のコンポーネント.
        /// </summary>
        private AppMenuDeckEditCharacterListDetailComponent m_characterListCom = null;

        /// <summary>
        /// キャラ詳細画面オブジェクト.
        /// </summary>
        private GameObject m_characterDetailObj = null;

        /// <summary>
        /// キャラ詳細画面のコンポーネント.
        /// </summary>
        private AppMenuCharacterDetailComponent m_characterDetailCom = null;

        /// <summary>
        /// 能力詳細画面オブジェクト.
        /// </summary>
        private GameObject m_abilityDetailObj = null;

        /// <summary>
        /// 能力詳細画面のコンポーネント.
        /// </summary>
        private AppMenuAbilityDetailComponent m_abilityDetailCom = null;

        /// <summary>
        /// 初期化完了を確認（全コンポーネント）.
        /// </summary>
        private int m_isFirstInit = 0;
        // シーケンス関数群で使用するメンバー.
        //=============================================================

        private aeList<AppStateInfo.stAbilityInfo> m_abilityInfoList = null;

        /// <summary>
        /// 表示タイプ.
        /// </summary>
        private static eViewType m_viewType = eViewType.Status;

        /// <summary>
        /// 終了タイプ.
        /// </summary>
        private eEndType m_endType = eEndType.BackButton;

        /// <summary>
        /// Gates scrolling and button input. MoveLeft/MoveRight set Move, and Update returns it to
        /// Idling when the slide ends.
        /// </summary>
        private eAnimState m_anim_state = eAnimState.None;

        /// <summary>
        /// おまかせウィンドウオブジェクト.
        /// </summary>
        private GameObject m_window_obj = null;

        /// <summary>
        /// おまかせウィンドウのコンポーネント.
        /// </summary>
        private AppMenuDeckSuggestionWindowComponent m_window_com = null;

        /// <summary>
        /// Local positions of every DECK_ITEM_LIST entry, captured once in InitFirst before any
        /// slide moves them. ResetItemPos restores them in Release, so the next session starts from
        /// the same layout.
        /// </summary>
        private Vector3[] m_default_deck_pos = null;

        /// <summary>
        /// Awake()
        /// </summary>
        void Awake()
        {
            // 特に処理なし.
        }

        /// <summary>
        /// Update().
        /// </summary>
        void Update()
        {
            // リクエストできるかチェック.
            UpdateRequest();

            // アニメーション更新.
            ARROW.Execution();
            // Both animators are advanced here every frame. The Move case below depends on this,
            // because it waits for DECK_LIST_PARENT to report the end of play.
            DECK_LIST_PARENT.Execution();

            // Retry path: while the state is ReSendTransmission, the deck save request is rebuilt
            // and sent again each frame.
            switch ((eStatusID)m_rno0)
            {
                case eStatusID.ReSendTransmission:  // アサートデータなしでデータ送信.
                    {
                        RequestDataTransmission();
                    } break;
            }
            switch (m_anim_state)
            {
                case eAnimState.None:
                    {
                        // None turns into Idling one frame later. A slide therefore cannot start
                        // in the same frame in which InitializeAssetsComp sets None.
                        m_anim_state = eAnimState.Idling;
                    } break;
                case eAnimState.Idling:
                    {
                    } break;
                case eAnimState.Move:
                    {
                        // The page icon and the deck number text are refreshed only after the
                        // slide ends. They use the m_deckIndex that MoveLeft/MoveRight already
                        // changed, and flicks and arrows stay blocked until then.
                        if (DECK_LIST_PARENT.IsPlayEnd() == true)
                        {
                            InitDeckSelIcon();
                            InitDeckText();
                            m_anim_state = eAnimState.Idling;
                        }
                    } break;
            }
        }

        /// <summary>
        /// OnDestroy().
        /// </summary>
        override public void OnDestroy()
        {
            base.OnDestroy();
        }
        
        /// <summary>
        /// 終了処理.
        /// </summary>
		public void Release()
        {
            // With m_isInitialized false, every request case that checks it is skipped until
            // Initialize runs again. The Invalid state lets a fresh InitFirst request through.
            m_isInitialized = false;

            // 他リソース解放.
            SetRno((int)eStatusID.Invalid, 0, 0);
            SetMenuStatusID(eMenuStatusID.Invalid);
            m_endType = eEndType.BackButton;
            DECK_SEL_ICON.Release();
            // Puts the list items back to the positions saved in InitFirst, undoing any offset
            // left by slide animations.
            ResetItemPos();

            // デッキ情報解放.
            if (m_deckEditData != null)
            {
                // InitFirst adds keys 0 to Count-1, so indexing by i reaches each deck's list.
                // Each list is emptied before the dictionary is dropped.
                for (int i = 0; i < m_deckEditData.Count; ++i)
                {
                    m_deckEditData[i].Clear();
                    m_deckEditData[i] = null;
                }
                m_deckEditData.Clear();
                m_deckEditData = null;
            }

            // デフォルト値設定(objectがアクティブでなくてもEnableはfalseにならない為).
            if (ROOT != null)
            {
                ROOT.SetActive(false);
            }

            // 矢印のアニメーションをオフに.
            if (ARROW != null)
            {
                ARROW.SetActive(false);
            }

            // Each child screen is released before its object goes back to AppShareCacheObject.
            // The fields are nulled so that the next InitFirst fetches and sets up fresh
            // instances.
            if (m_characterListCom != null)
            {
                // 終了処理.
                m_characterListCom.Release();
                m_characterListCom = null;
            }
            if (m_characterListObj != null)
            {
                AppShareCacheObject.Instance().DeleteObject(m_characterListObj);
                m_characterListObj = null;
            }

            if (m_characterDetailCom != null)
            {
                // 終了処理.
                m_characterDetailCom.Release();
                m_characterDetailCom = null;
            }
            if (m_characterDetailObj != null)
            {
                AppShareCacheObject.Instance().DeleteObject(m_characterDetailObj);
                m_characterDetailObj = null;
            }

            if (m_abilityDetailCom != null)
            {
                // 終了処理.
                m_abilityDetailCom.Release();
                m_abilityDetailCom = null;
            }
            if (m_abilityDetailObj != null)
            {
                AppShareCacheObject.Instance().DeleteObject(m_abilityDetailObj);
                m_abilityDetailObj = null;
            }

            // おまかせウィンドウ削除.
            if (m_window_com != null)
            {
                // 終了処理.
                m_window_com.Release();
                m_window_com = null;
            }
            if (m_window_obj != null)
            {
                // The suggestion window was loaded through aeResource in ShowWindow rather than
                // taken from the share cache, so it is removed with aeGameObject.Delete instead.
                aeGameObject.Delete(m_window_obj);
                m_window_obj = null;
            }

            // The counter group is created in InitFirst. Deleting it here lets the next InitFirst
            // create it again with OnEndAssetsLoad as its callback.
            if (AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
            {
                AppCounterReport.Instance().DeleteGroup(REQUEST_NAME);
            }

            // フリック解除.
            AppMenuInput.Instance().ReleaseFlickCallback();

            // ボタンイベント解除.
            for (int i = 0; i < DECK_ITEM_LIST.Length; i++)
            {
                // Undoes RegistButtonEvent(i) from InitButtonEvent, using the same index for each
                // list item.
                DECK_ITEM_LIST[i].DeleteButtonEvent(i);
            }
            // The unit-select group is removed, but the DeckEditBase group is kept, so the check
            // in InitButtonEvent skips creating it again.
            AppButtonEventManager.Instance().DeleteGroup((int)(AppBtnEventGpPri.ePri.DeckEditUnit));

            // Drops every callback, the camera and the parent. Any request handled after this
            // finds the callbacks null and skips them.
            m_settingInfo.Clear();

            ROOT.SetActive(false);

        }

        /// <summary>
        /// コールバック関数以外からのリクエスト処理.
        /// </summary>
        void UpdateRequest()
        {
            // このクラス宛てのリクエストを取得.
            AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
            // Reads every request addressed to REQUEST_NAME in this frame. A return inside the
            // loop (BackMenu or EndMenu) stops reading for the current call.
            while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info) == true)
            {
                // リクエストIDに合わせて処理を実行.
                eRequestID reqID = (eRequestID)info.detail.req_id;

                // Before initialization, only InitFirst (in the Invalid state) or Initialize (in
                // Standby) are acted on here. The reqID switch below still runs afterwards, except
                // after that Initialize, and each case in it that needs initialization checks
                // m_isInitialized itself.
                if (m_isInitialized == false)
                {
                    switch ((eStatusID)m_rno0)
                    {
                        case eStatusID.Invalid:     // 初期化前.
                            {
                                if(reqID == eRequestID.InitFirst)
                                {
                                    // The payload must be an sSettingInfo; an unboxing cast to the
                                    // wrong type throws InvalidCastException.
                                    sSettingInfo data = (sSettingInfo)info.detail.data;
                                    InitFirst(data);
                                }
                            }break;

                        case eStatusID.Standby:     // 初期化してない.
                            {
                                if (reqID == eRequestID.Initialize)
                                {
                                    Initialize(info.detail.data);
                                    // continue skips the general switch below, so one Initialize
                                    // request is not acted on twice.
                                    continue;
                                }
                            }break;
                    };
                }

                switch (reqID)
                {
                    case eRequestID.Initialize:         // 初期化.
                        {
                            // Initialize also runs from here, whatever the state. This happens
                            // when the request arrives in the Invalid state or after
                            // initialization, and it rebuilds the display data and reloads every
                            // icon.
                            Initialize(info.detail.data);
                        } break;
                    case eRequestID.TransUnitList:      // キャラ一覧詳細へ遷移.
                        {
                            if (m_isInitialized == false) { break; }
                            // The owner is told about the transition before the deck screen is
                            // hidden.
                            if (m_settingInfo.trans_prg != null) { m_settingInfo.trans_prg(null); }
                            ROOT.SetActive(false);
                            // Forwards the same sDeckEditInfo payload, built by OnSelectButton or
                            // OnSelectUnitButton, to the character list as its Initialize request.
                            AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuDeckEditCharacterListDetailComponent).Name, 
                                (int)AppMenuDeckEditCharacterListDetailComponent.eRequestID.Initialize, info.detail.data);
                        } break;
                    case eRequestID.EndUnitList:        // キャラ一覧詳細から帰り.
                        {
                            if (m_isInitialized == false) { break; }
                            // Notifies the owner, then ReqEndUnitList writes the chosen units into
                            // the current deck and starts reloading that deck's icons.
                            if (m_settingInfo.back_end_prg != null) { m_settingInfo.back_end_prg(null); }
                            ReqEndUnitList(info.detail.data);
                        } break;
                    case eRequestID.CancelEndUnitList:  // キャラ一覧詳細から帰り.
                        {
                            if (m_isInitialized == false) { break; }
                            if (m_settingInfo.back_end_prg != null) { m_settingInfo.back_end_prg(null); }
                            ReqCancelEndUnitList(info.detail.data);
                        } break;
                    case eRequestID.TransUnitDetail:    // キャラ詳細へ遷移.
                        {
                            if (m_isInitialized == false) { break; }
                            if (m_settingInfo.trans_prg != null) { m_settingInfo.trans_prg(null); }
                            ROOT.SetActive(false);

                            // Unboxes the payload built in OnLongPressButton; any other payload
                            // type throws here.
                            sTransDetailInfo dInfo = (sTransDetailInfo)info.detail.data;

                            // The detail screen object is activated before its Initialize runs.
                            // Its back press comes to OnSelBackEndFunction, which queues
                            // EndUnitDetail.
                            m_characterDetailObj.SetActive(true);
                            m_characterDetailCom.Initialize(dInfo.detailInfo, dInfo.callbackInfo);
                        } break;
                    case eRequestID.EndUnitDetail:      // キャラ詳細から帰り.
                        {
                            if (m_isInitialized == false) { break; }
                            if (m_settingInfo.back_end_prg != null) { m_settingInfo.back_end_prg(null); }
                            ReqEndUnitDetail(info.detail.data);
                        }break;
                    case eRequestID.TransAbilityDetail: // 能力一覧詳細へ遷移.
                        {
                            if (m_isInitialized == false) { break; }
                            if (m_settingInfo.trans_prg != null) { m_settingInfo.trans_prg(null); }
                            ROOT.SetActive(false);

                            // The ability detail parameters come from OnLongPressButton. The
                            // callback object is built fresh here so that standby and back press
                            // route to this class.
                            AppMenuAbilityDetailComponent.sDetailInfo dInfo = (AppMenuAbilityDetailComponent.sDetailInfo)info.detail.data;

                            AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callbackInfo = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
                            callbackInfo.onStandby = new AppMonoBehaviourBaseMenuBaseExtend.OnStandby(OnStandbyFunction);
                            callbackInfo.onInitialized = null;
                            callbackInfo.onSelBackEnd = new AppMonoBehaviourBaseMenuBaseExtend.OnSelectBackEnd(OnSelBackEndFunction);
                            callbackInfo.onSelEnd = null;

                            // Global menu items other than the back button are hidden while
                            // ability detail is open. ReqEndAbilityDetail shows them again.
                            GlobalMenu.AppGlobalMenu.Instance().HideAllNotSubjectBackBtn();

                            m_abilityDetailObj.SetActive(true);
                            m_abilityDetailCom.Initialize(dInfo, callbackInfo);
                        } break;
                    case eRequestID.EndAbilityDetail:   // 能力一覧詳細から帰り.
                        {
                            if (m_isInitialized == false) { break; }
                            if (m_settingInfo.back_end_prg != null) { m_settingInfo.back_end_prg(null); }
                            ReqEndAbilityDetail(info.detail.data);
                        }break;
                    case eRequestID.BackMenu:           // 戻る.
                        {
                            if (m_isInitialized == false) { break; }
                            // Once an exit is under way (WaitSendTransmission) or finished
                            // (EndMenu), a repeat request returns without a check or a message.
                            if (m_rno0 == (int)((eStatusID.EndMenu)) ||
                                m_rno0 == (int)((eStatusID.WaitSendTransmission)))
                            {
                                return;
                            }
                            // 無入力チェック.
                            for(int i = 0; i < m_deckEditData.Count; ++i)
                            {
                                for (int j = 0; j < m_deckEditData[i].Count; ++j)
                                {
                                    // Before leaving, every slot of every deck must hold a unit. A
                                    // null slot shows message 211 and returns, so the state stays
                                    // as it was.
                                    if(m_deckEditData[i][j] == null)
                                    {
                                        AppMessageBox.ShowOK(string.Empty,
                                            AppLocalize.GetInstance().GetMsg(211),
                                            new AppMessageBox.stButton(null, AppMessageBox.stButton.eType.OK),
                                            new AppMessageBox.stBoxState(AppMessageBox.stBoxState.eStart.ScaleStart.ToString(), true));
                                        return;
                                    }
                                    else
                                    {
                                        for (int k = 0; k < m_deckEditData[i].Count; ++k)
                                        {
                                            if (k == j) { continue; }
                                            // Each unit is compared with every other slot of the
                                            // same deck by unit ID. For a deck with unit IDs 5, 7,
                                            // 5, the pair j=0, k=2 matches, message 212 is shown
                                            // and the exit is cancelled.
                                            if(m_deckEditData[i][j].GetUnitId() == m_deckEditData[i][k].GetUnitId())
                                            {
                                                AppMessageBox.ShowOK(string.Empty,
                                                    AppLocalize.GetInstance().GetMsg(212),
                                                    new AppMessageBox.stButton(null, AppMessageBox.stButton.eType.OK),
                                                    new AppMessageBox.stBoxState(AppMessageBox.stBoxState.eStart.ScaleStart.ToString(), true));
                                                return;
                                            }
                                        }
                                    }
                                }
                            }

                            // WaitEnd blocks further input. The end type travels with the list's
                            // EndMenu request, and OnEndDeckMenu, registered as the list's end
                            // callback in InitCharaList, casts its argument back to eEndType.
                            SetRno((int)eStatusID.WaitEnd, 0, 0);
                            AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuDeckEditCharacterListDetailComponent).Name, 
                                (int)AppMenuDeckEditCharacterListDetailComponent.eRequestID.EndMenu, eEndType.BackButton);
                        } break;
                    case eRequestID.EndMenu:            // メニュー終了.
                        {
                            if (m_isInitialized == false) { break; }
                            if (m_rno0 == (int)((eStatusID.EndMenu)) ||
                                m_rno0 == (int)((eStatusID.WaitSendTransmission)))
                            {
                                return;
                            }
                            // 無入力チェック.
                            for (int i = 0; i < m_deckEditData.Count; ++i)
                            {
                                for (int j = 0; j < m_deckEditData[i].Count; ++j)
                                {
                                    if (m_deckEditData[i][j] == null)
                                    {
                                        AppMessageBox.ShowOK(string.Empty,
                                            AppLocalize.GetInstance().GetMsg(211),
                                            new AppMessageBox.stButton(null, AppMessageBox.stButton.eType.OK),
                                            new AppMessageBox.stBoxState(AppMessageBox.stBoxState.eStart.ScaleStart.ToString(), true));

                                        // Unlike BackMenu, a failed check here also calls
                                        // CanselWaitMode(false) on the global menu before
                                        // returning.
                                        GlobalMenu.AppGlobalMenu.Instance().CanselWaitMode(false);
                                        return;
                                    }
                                    else
                                    {
                                        for (int k = 0; k < m_deckEditData[i].Count; ++k)
                                        {
                                            if (k == j) { continue; }
                                            if (m_deckEditData[i][j].GetUnitId() == m_deckEditData[i][k].GetUnitId())
                                            {
                                                AppMessageBox.ShowOK(string.Empty,
                                                    AppLocalize.GetInstance().GetMsg(212),
                                                    new AppMessageBox.stButton(null, AppMessageBox.stButton.eType.OK),
                                                    new AppMessageBox.stBoxState(AppMessageBox.stBoxState.eStart.ScaleStart.ToString(), true));
                                                GlobalMenu.AppGlobalMenu.Instance().CanselWaitMode(false);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            // Same exit path as BackMenu, but the list is asked to end with
                            // eEndType.GlobalMenu, which later reaches end_prg.
                            SetRno((int)eStatusID.WaitEnd, 0, 0);
                            AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuDeckEditCharacterListDetailComponent).Name, 
                                (int)AppMenuDeckEditCharacterListDetailComponent.eRequestID.EndMenu, eEndType.GlobalMenu);
                        } break;
                }
            }
        }

        /// <summary>
        /// 前データ初期化.
        /// </summary>
        /// <param name="data">設定情報.</param>
        public override void InitFirst(object data = null)
        {
            // A second InitFirst after initialization is ignored. ROOT must be assigned, because
            // everything below shows and hides it.
            if (m_isInitialized == true) { return; }

            if(ROOT == null) { return; }

            // The item positions are captured only on the first InitFirst; later calls reuse the
            // array so that ResetItemPos always restores the first layout.
            if (m_default_deck_pos == null)
            {
                m_default_deck_pos = new Vector3[DECK_ITEM_LIST.Length];
                for (int i = 0; i < m_default_deck_pos.Length; i++)
                {
                    // The ref local writes straight into the array element, avoiding a copy of the
                    // Vector3.
                    ref Vector3 item = ref m_default_deck_pos[i];
                    item = aeGameObject.GetLocalPosition(DECK_ITEM_LIST[i].gameObject);
                }
            }

            // デッキ編集情報作成.
            m_deckEditData = new Dictionary<int, List<AppUnitUserData>>();

            // A separate list is built from the user's deck list, and every deck's units are
            // copied into new AppUnitUserData objects. Replacing entries while editing therefore
            // leaves the user's own deck list unchanged until the server accepts the changes.
            List<AppDeckUserData> deckList = new List<AppDeckUserData>();
            deckList.AddRange(AppApplicationManager.GetUserDataInstance().GetDeckList());
            int deckListSize = deckList.Count;
            for (int i = 0;i < deckListSize; ++i)
            {
                List<AppUnitUserData> add = new List<AppUnitUserData>();
                // Exactly three slots are read per deck, through GetSetUnitList()[0] to [2].
                // OnEndDeckMenu compares the same three slots later.
                for(int j = 0; j < 3; j++)
                {
                    AppUnitUserData unitUserData = new AppUnitUserData();
                    unitUserData.CopyFrom(deckList[i].GetSetUnitList()[j].GetRefUnit());
                    add.Add(unitUserData);
                }
                // The key equals the deck's position in the user's list, which is the index used
                // everywhere else, including the deck index sent by RequestDataTransmission.
                m_deckEditData.Add(i, add);
            }

            // The screen opens on the saved current deck. Slot 1 of the list shows it, so
            // InitDeckPanel can put the previous deck in slot 0.
            m_deckIndex = AppApplicationManager.GetUserDataInstance().GetCurDeckIdx();
            m_deckListItemIndex = 1;

            ROOT.SetActive(false);
            // The settings are cleared, then filled from the payload, which must unbox to
            // sSettingInfo. After that come the counter group, the flick callback, the three child
            // screens, the button events and the page icons. The child screens report standby back
            // through OnStandbyFunction.
            m_settingInfo.Clear();

            // 受け取った情報.
            m_settingInfo.Set((sSettingInfo)data);

            // カウントリクエストグループ作成.
            AppCounterReport.Instance().CreateGroup(REQUEST_NAME, OnEndAssetsLoad);

            // フリック登録.
            AppMenuInput.Instance().RegistFlickCallback(OnFlick);

            // キャラ詳細作成.
            InitCharaDetail();
            // キャラ一覧作成.
            InitCharaList();
            // 能力一覧作成.
            InitAbilityDetail();

            // ボタンイベント作成.
            InitButtonEvent();

            // デッキアイコンリストを上から下へ並べる.
            DECK_SEL_ICON.CreateIconList(AppApplicationManager.GetUserDataInstance().GetDeckNumMax(), m_deckIndex);

            // Standby here is what UpdateRequest's pre-initialization block expects before it acts
            // on an Initialize request.
            SetMenuStatusID(eMenuStatusID.Standby);
        }

        /// <summary>
        /// 初期化.
        /// デッキアイコン名などは、スタンバイ時に設定する.
        /// </summary>
        /// <param name="data">未使用.</param>
        /// <param name="callback">コールバック</param>
        public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
        {
            if(ROOT == null) { return; }
            // A callback object replaces only the standby, initialized, back-end and end
            // callbacks; trans_prg, cam and parent keep their InitFirst values. Next,
            // InitDeckInfoList reads m_deckEditData, so InitFirst must already have run.
            if (callback != null)
            {
                m_settingInfo.stanby_prg = callback.onStandby;
                m_settingInfo.init_prg = callback.onInitialized;
                m_settingInfo.back_end_prg = callback.onSelBackEnd;
                m_settingInfo.end_prg = callback.onSelEnd;
            }

            // デッキデータ作成.
            InitDeckInfoList();

            // Each Initialize starts in the status view, whatever the Switch button left before.
            m_viewType = eViewType.Status;

            // Marked initialized before the icon loads start, so requests that need initialization
            // are accepted while the front filter is up. Input handlers still require the Action
            // state, which only comes after loading.
            m_isInitialized = true;
            SetMenuStatusID(eMenuStatusID.Active);

            // ロード処理.
            RequestAssets();
        }

        /// <summary>
        /// リソース読み込みが終了したあとに呼ばれる初期化.
        /// </summary>
        void InitializeAssetsComp()
        {
            // 表示.
            ROOT.SetActive(true);

            // デッキが一つだけの場合.
            if (AppApplicationManager.GetUserDataInstance().GetDeckNumMax() <= 1)
            {
                // With at most one deck there is nothing to slide to, so DontMove is set and the
                // arrows are hidden.
                m_anim_state = eAnimState.DontMove;
                ARROW.SetActive(false);
            }
            else
            {
                // None is set rather than Idling, so Update turns it into Idling on the next
                // frame.
                m_anim_state = eAnimState.None;
                ARROW.SetActive(true);

                // 矢印のアニメーションを最初から始める.
                if (ARROW.IsPlayEnd() == true)
                {
                    // The arrow idle animation restarts from time 0 only if the previous play had
                    // ended.
                    ARROW.RePlay("Idling");
                    ARROW.Sampling(0.0f);
                }
            }

            // デッキの並びを初期化.
            InitDeckPanel();
            //// デッキ下部のステータスを初期化.
            InitDeckSelIcon();
            /// デッキ番号を初期化.
            InitDeckText();

            // チュートリアル未読か.
            if (AppModuleTutorialHelper.IsEnd("tutorial.ftt.deck") == false)
            {
                // チュートリアルを読みこむ.
                LoadTutorialAsset();
            }
            else
            {
                // Without the tutorial the screen becomes interactive at once and init_prg gets
                // null; the tutorial path passes this instead, from OnLoadTutorialAssetEnd.
                SetRno((int)eStatusID.Action, 0, 0);
                if (m_settingInfo.init_prg != null) { m_settingInfo.init_prg(null); }
            }
        }

        /// <summary>
        /// キャラ詳細画面初期化.
        /// </summary>
        void InitCharaDetail()
        {
            // The character detail object comes from the shared cache. Its standby report sets bit
            // 1 in m_isFirstInit through OnStandbyFunction.
            m_characterDetailObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
            m_characterDetailObj.SetActive(true);
            if (m_characterDetailObj == null) { return; }
            m_characterDetailCom = m_characterDetailObj.GetComponent<AppMenuCharacterDetailComponent>();
            if (m_characterDetailCom == null) { return; }
            m_characterDetailCom.SetDefault();

            // コンポーネントを初期化.
            AppMenuCharacterDetailComponent.sSettingInfo data = new AppMenuCharacterDetailComponent.sSettingInfo();
            // Only standby and back-end are wired. A back press in detail reaches
            // OnSelBackEndFunction, which decides from the current state which end request to
            // queue.
            data.standbyPrg = OnStandbyFunction;
            data.initializedPrg = null;
            data.backEndPrg = OnSelBackEndFunction;
            data.endPrg = null;
            m_characterDetailCom.InitFirst(data);
        }

        /// <summary>
        /// 能力詳細画面初期化.
        /// </summary>
        void InitAbilityDetail()
        {
            // The ability detail object also comes from the shared cache. Its standby report sets
            // bit 2 in m_isFirstInit.
            m_abilityDetailObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/AbilityList/AbilityListDetail/AbilityDetail");
            if(m_abilityDetailObj == null) { return; }
            m_abilityDetailCom = m_abilityDetailObj.GetComponent<AppMenuAbilityDetailComponent>();
            if(m_abilityDetailCom == null) { return; }

            m_abilityDetailCom.SetDefault();

            // コンポーネントを初期化.
            AppMenuAbilityDetailComponent.sSettingInfo info = new AppMenuAbilityDetailComponent.sSettingInfo();
            // Same wiring as the character detail: standby and back-end only.
            info.stanby_prg = OnStandbyFunction;
            info.initialized_prg = null;
            info.back_end_prg = OnSelBackEndFunction;
            info.end_prg = null;
            m_abilityDetailCom.InitFirst(info);
        }

        /// <summary>
        /// キャラ一覧.
        /// </summary>
        void InitCharaList()
        {
            // The character list object comes from the shared cache. Its standby report sets bit 0
            // in m_isFirstInit.
            m_characterListObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/DeckEdit/DeckEditCharacterListDetailRoot");
            if (m_characterListObj == null) { return; }

            // シーンオブジェクトにアタッチされているコンポーネントを取得.
            m_characterListCom = m_characterListObj.GetComponent<AppMenuDeckEditCharacterListDetailComponent>();

            // Unlike the other two child screens, the component is used without a null check.
            m_characterListCom.SetDefault();

            // メニューへの遷移.
            AppMenuDeckEditCharacterListDetailComponent.sSettingInfo info = new AppMenuDeckEditCharacterListDetailComponent.sSettingInfo();

            // OnEndDeckMenu is this screen's exit hook: the list calls it when it finishes, and it
            // starts saving.
            info.endPrg = OnEndDeckMenu;
            info.standbyPrg = OnStandbyFunction;

            // The list's InitFirst is sent as a request rather than called directly, so it runs
            // when the list reads its own queue.
            AppRequestInfo.Instance().Add(REQUEST_NAME, typeof(AppMenuDeckEditCharacterListDetailComponent).Name, 
                (int)AppMenuDeckEditCharacterListDetailComponent.eRequestID.InitFirst, info);
        }

        /// <summary>
        /// ボタンイベント作成.
        /// </summary>
        void InitButtonEvent()
        {
            // ボタングループ登録.
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.DeckEditBase) == false)
            {
                // Groups are created only if not already registered. Base buttons go to
                // OnSelectButton, with no long press handler.
                AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.DeckEditBase,
                    OnSelectButton, null, 0.6f);
            }
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.DeckEditUnit) == false)
            {
                // The unit group handles both taps (OnSelectUnitButton) and long presses
                // (OnLongPressButton) on the face and ability icons inside the deck list items.
                AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.DeckEditUnit,
                    OnSelectUnitButton, OnLongPressButton, 0.6f);
            }

            // Each base button is registered only when assigned. OnSelectButton, however, ignores
            // every press unless all five are assigned.
            if (SWITCH_BUTTON != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditBase,
                    (int)eButtonID.Switch, SWITCH_BUTTON);
            }
            if (ALL_SEL_BUTTON != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditBase,
                    (int)eButtonID.AllSel, ALL_SEL_BUTTON);
            }
            if (DECK_AUTO_BUTTON != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditBase,
                    (int)eButtonID.DeckSuggestion, DECK_AUTO_BUTTON);
            }
            if (LEFT_ARROW != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditBase,
                    (int)eButtonID.LeftArrow, LEFT_ARROW);
            }
            if (RIGHT_ARROW != null)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.DeckEditBase,
                    (int)eButtonID.RightArrow, RIGHT_ARROW);
            }

            // Each list item registers its own icons, using its slot index as the key; Release
            // removes them by the same index.
            for (int i = 0; i < DECK_ITEM_LIST.Length; i++)
            {
                DECK_ITEM_LIST[i].RegistButtonEvent(i);
            }
        }

        /// <summary>
        /// デッキ情報一覧初期化.
        /// </summary>
        /// <returns>true=正常.</returns>
        bool InitDeckInfoList()
        {
            // Rebuilds the display entries for every deck from m_deckEditData, so it must run
            // after InitFirst.
            AppUserData user = AppApplicationManager.GetUserDataInstance();

            // Entries from an earlier Initialize are cleared before the array is replaced.
            if(m_deckInfoList != null)
            {
                for (int i = 0; i < m_deckInfoList.Length; ++i)
                {
                    m_deckInfoList[i].Clear();
                }
                m_deckInfoList = null;
            }

            // One entry per edited deck, in the same order as the dictionary keys.
            m_deckInfoList = new sDeckInfo[m_deckEditData.Count];
            for (int i = 0; i < m_deckInfoList.Length; ++i)
            {
                // With three units per deck, each deckList gets three sUnitInfo entries.
                List<AppUnitUserData> editData = m_deckEditData[i];

                // 編成数分.
                m_deckInfoList[i].deckList = new sUnitInfo[editData.Count];
                for (int j = 0; j < editData.Count; ++j)
                {
                    sUnitDetailInfo info = new sUnitDetailInfo();

                    // デッキの一番最初はリーダー.
                    info.isLeader = (j == 0);

                    info.unitInfo.playerData = user;
                    info.unitInfo.unitData = editData[j];

                    // Slot 0 is flagged as leader. Each entry refers to the edited unit object,
                    // not to the user's original.
                    m_deckInfoList[i].deckList[j].detail.Set(info);
                }
            }
            // Always returns true; no step here reports failure.
            return true;
        }

        /// <summary>
        /// デッキのパネル初期化.
        /// </summary>
        void InitDeckPanel()
        {
            // 逆方向になるように計算.
            int dirIndex = CountDown(m_deckIndex, 1, m_deckInfoList.Length);

            // Starts one slot and one deck before the current ones and then walks forward. With
            // three items, five decks, m_deckIndex 0 and m_deckListItemIndex 1, the starts are
            // deck 4 and slot 0. Slot 0 then shows deck 4, slot 1 deck 0 and slot 2 deck 1, so the
            // current deck sits in slot m_deckListItemIndex.
            int dirDeckListIndex = CountDown(m_deckListItemIndex, 1, DECK_ITEM_LIST.Length); ;
            for(int i = 0; i < DECK_ITEM_LIST.Length; ++i)
            {
                // Deck and slot advance together with wrap-around. With a single deck every slot
                // shows deck 0.
                int deckIndex = CountUp(dirIndex, i, m_deckInfoList.Length);
                int deckListItemIndex = CountUp(dirDeckListIndex, i, DECK_ITEM_LIST.Length);

                AppMenuDeckEditDeckSelListItem.sSettingInfo info = new AppMenuDeckEditDeckSelListItem.sSettingInfo();
                info.deckInfo = m_deckInfoList[deckIndex];
                DECK_ITEM_LIST[deckListItemIndex].InitItem(info);
            }
        }

        /// <summary>
        /// デッキ番号コンポーネント初期化.
        /// </summary>
        /// <returns>true=正常.</returns>
        bool InitDeckText()
        {
            if (DECK_TEXT == null) { return false; }
            // The format receives the one-based deck number and GetDeckNumMax(); for m_deckIndex 2
            // the arguments are 3 and the maximum.
            DECK_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(201), m_deckIndex + 1, AppApplicationManager.GetUserDataInstance().GetDeckNumMax());
            DECK_TEXT.SetDimensions();
            DECK_TEXT.gameObject.SetActive(true);
            return true;
        }

        /// <summary>
        /// デッキ下部アイコン初期化.
        /// </summary>
        /// <returns>true=正常.</returns>
        bool InitDeckSelIcon()
        {
            if(DECK_SEL_ICON == null) { return false; }
            // Points the page icons at the current deck; called after each slide and in
            // InitializeAssetsComp.
            DECK_SEL_ICON.SetDeckSprite(m_deckIndex);
            return true;
        }

        /// <summary>
        /// 下方向にカウントダウン.
        /// </summary>
        /// <param name="start">スタート</param>
        /// <param name="down">カウントダウン値</param>
        /// <param name="length">最大値</param>
        /// <returns></returns>
        int CountDown(int start, int down, int length)
        {
            // Subtracts, then adds length until the result is not negative. For example,
            // CountDown(0, 2, 5) gives -2, which becomes 3. length must be positive whenever the
            // first result is negative, or the loop does not end.
            int ret = start - down;
            // 0より小さい.
            while(ret < 0)
            {
                ret = length + ret;
            }
            return ret;
        }

        /// <summary>
        /// 上方向にカウントアップ.
        /// </summary>
        /// <param name="start">スタート</param>
        /// <param name="up">カウントアップ値</param>
        /// <param name="length">最大値</param>
        /// <returns></returns>
        int CountUp(int start, int up, int length)
        {
            // Adds, then subtracts length until the result is below length. For example,
            // CountUp(4, 2, 5) gives 6, which becomes 1. length must be positive whenever the
            // first result reaches length.
            int ret = start + up;
            // lengthより大きい.
            while (ret >= length)
            {
                ret -= length;
            }
            return ret;
        }
        /// <summary>
        /// すべてのアイコンを右に動かします.
        /// </summary>
        public void MoveRight()
        {
            // Moves to the previous deck. Only Idling is accepted, so this does nothing during a
            // slide or when there is at most one deck (DontMove).
            if (DECK_LIST_PARENT == null) { return; }

            if (m_anim_state != eAnimState.Idling)
            {
                return;
            }
            aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

            // Before the slide, the slot after the current one is refilled with the deck two
            // before the current one, because that slot becomes the new previous slot. With three
            // items, five decks, slot 1 and deck 0, slot 2 gets deck 3.
            int upIndex = CountUp(m_deckListItemIndex, 1, DECK_ITEM_LIST.Length);
            int downIndex = CountDown(m_deckIndex, 2, m_deckInfoList.Length);

            AppMenuDeckEditDeckSelListItem.sSettingInfo info = new AppMenuDeckEditDeckSelListItem.sSettingInfo();
            info.deckInfo = m_deckInfoList[downIndex];
            DECK_ITEM_LIST[upIndex].InitItem(info);

            // The animation name uses the slot index from before the move, for example
            // ChangeRight_1.
            DECK_LIST_PARENT.RePlay("ChangeRight_" + m_deckListItemIndex);
            DECK_LIST_PARENT.Sampling(0.0f);

            m_anim_state = eAnimState.Move;

            // The indices step back only after the animation starts. In the example they become
            // slot 0 and deck 4, and Update refreshes the page icons and text when the slide ends.
            m_deckListItemIndex = CountDown(m_deckListItemIndex, 1, DECK_ITEM_LIST.Length);
            m_deckIndex = CountDown(m_deckIndex, 1, m_deckInfoList.Length);
        }
        /// <summary>
        /// すべてのアイコンを左に動かします.
        /// </summary>
        public void MoveLeft()
        {
            if (DECK_LIST_PARENT == null) { return; }

            if (m_anim_state != eAnimState.Idling)
            {
                return;
            }

            aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

            // The mirror of MoveRight. The slot before the current one gets the deck two after the
            // current one. With three items, five decks, slot 1 and deck 0, slot 0 gets deck 2.
            int downIndex = CountDown(m_deckListItemIndex, 1, DECK_ITEM_LIST.Length);
            int upIndex = CountUp(m_deckIndex, 2, m_deckInfoList.Length);

            AppMenuDeckEditDeckSelListItem.sSettingInfo info = new AppMenuDeckEditDeckSelListItem.sSettingInfo();
            info.deckInfo = m_deckInfoList[upIndex];
            DECK_ITEM_LIST[downIndex].InitItem(info);

            // The name again uses the pre-move slot, for example ChangeLeft_1.
            DECK_LIST_PARENT.RePlay("ChangeLeft_" + m_deckListItemIndex);
            DECK_LIST_PARENT.Sampling(0.0f);

            m_anim_state = eAnimState.Move;

            // In the example the indices become slot 2 and deck 1, and slot 0 (showing deck 2) is
            // then the next slot.
            m_deckListItemIndex = CountUp(m_deckListItemIndex, 1, DECK_ITEM_LIST.Length);
            m_deckIndex = CountUp(m_deckIndex, 1, m_deckInfoList.Length);
        }

        /// <summary>
        /// 位置を初期位置に戻す.
        /// </summary>
        void ResetItemPos()
        {
            // Does nothing if InitFirst never captured the positions.
            if(m_default_deck_pos != null)
            {
                for (int i = 0; i < m_default_deck_pos.Length; i++)
                {
                    aeGameObject.SetLocalPosition(DECK_ITEM_LIST[i].gameObject, m_default_deck_pos[i]);
                }
            }
        }

        /// <summary>
        /// フリック時のコールバック処理.
        /// </summary>
        /// <param name="touch_id">現在のタッチID</param>
        /// <param name="flick_time">フリック処理がされた時間</param>
        /// <param name="position">フリック処理がされた座標</param>
        /// <param name="dir">フリック処理された向きのベクトル</param>
        /// <param name="length">フリック処理された長さのベクトル</param>
        void OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
        {
            // Flicks count only in the Action state while idle, so loading, sub-screens, dialogs
            // and slides all block them.
            if (m_rno0 != (int)((eStatusID.Action)))
            {
                return;
            }
            if (m_anim_state != eAnimState.Idling)
            {
                return;
            }
            // Popups and sub-menu windows of the global menu also block flicks.
            if(GlobalMenu.AppGlobalMenu.Instance().IsShowCharacterPopupWin() == true)
            {
                return;
            }
            if (GlobalMenu.AppGlobalMenu.Instance().IsOpenSubMenuWindow() == true)
            {
                return;
            }

            // Flicks whose horizontal component is smaller than 0.5 in magnitude are ignored.
            if(Mathf.Abs(dir.x) < 0.5f)
            {
                // X方向に動いていない.
                return;
            }

            // クリックした位置が触れている当たり判定をすべて取得.
            Ray ray = m_settingInfo.cam.ScreenPointToRay(position);
            // The ray uses the camera passed in sSettingInfo. RaycastAll returns every collider
            // along the ray, so FLICK_AREA counts even when other colliders lie in front of it.
            RaycastHit[] hit = Physics.RaycastAll(ray);
            bool in_flick_area = false;
            for(int i = 0; i < hit.Length; ++i)
            {
                // Only a flick that starts over FLICK_AREA scrolls the decks.
                if(hit[i].collider.Equals(FLICK_AREA) == true)
                {
                    in_flick_area = true;
                    break;
                }
            }
            if(in_flick_area == false)
            {
                return;
            }

            // A rightward flick goes to the previous deck and a leftward flick to the next one.
            // The left and right arrows use the same mapping.
            if(dir.x > 0.0f)
            {
                MoveRight();
            }
            else
            {
                MoveLeft();
            }
        }

        /// <summary>
        /// ボタン選択時のコールバック関数.
        /// </summary>
        /// <param name="button">ボタン.</param>
        void OnSelectButton(GameObject button)
        {
            // Besides the Action state, the anim state must be Idling or DontMove, so the Switch,
            // All Select and suggestion buttons work even when there is only one deck.
            if (button == null) { return; }

            if (m_rno0 != (int)((eStatusID.Action)))
            {
                return;
            }

            if (m_anim_state != eAnimState.Idling &&
                m_anim_state != eAnimState.DontMove)
            {
                return;
            }
            // If any of the five base buttons is unassigned, every base button press is ignored.
            if (SWITCH_BUTTON == null) { return; }
            if (ALL_SEL_BUTTON == null) { return; }
            if (DECK_AUTO_BUTTON == null) { return; }
            if (LEFT_ARROW == null) { return; }
            if (RIGHT_ARROW == null) { return; }

            if (SWITCH_BUTTON.Equals(button) == true)
            {
				// Flips between Status and Ability. The new value is visible to other screens
				// through GetViewType.
				switch(m_viewType)
				{
	                case eViewType.Ability:    m_viewType = eViewType.Status; break;
	                case eViewType.Status:     m_viewType = eViewType.Ability; break;
				}
            }
            else
            if (ALL_SEL_BUTTON.Equals(button) == true)
            {
                // ActionSelUnit blocks further input until ReqEndUnitList or ReqCancelEndUnitList
                // returns the state to Action.
                SetRno((int)eStatusID.ActionSelUnit, 0, 0);
                AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo data = new AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo();
                data.Clear();
                data.isAllSel = true;
                
                // A fixed array of three user unit IDs, filled from the current deck. This matches
                // the three slots built in InitFirst.
                data.deckUnitList = new long[3];
                for (int i = 0; i < m_deckEditData[m_deckIndex].Count; i++)
                {
                    data.deckUnitList[i] = m_deckEditData[m_deckIndex][i].GetUserUnitId();
                }
                data.selDeckIndex = m_deckIndex;
                // Queued to this class itself. The TransUnitList case then hides the deck screen
                // and forwards this data to the character list.
                AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.TransUnitList, data);
            }
            else
            if (DECK_AUTO_BUTTON.Equals(button) == true)
            {
                ShowWindow();
            }
            else
            {
                // Arrow presses still require Idling here, so with DontMove (at most one deck) the
                // arrows do nothing, even though they are hidden in that case anyway.
                switch ((eStatusID)m_rno0)
                {
                    case eStatusID.Action:
                        {
                            if (m_anim_state == eAnimState.Idling)
                            {
                                // The front filter, character popups and sub-menu windows all
                                // block arrow presses.
                                if (GlobalMenu.AppGlobalMenu.IsShowFrontFilter() == true) { return; }
                                if (GlobalMenu.AppGlobalMenu.Instance().IsShowCharacterPopupWin() == true)
                                {
                                    return;
                                }
                                if (GlobalMenu.AppGlobalMenu.Instance().IsOpenSubMenuWindow() == true)
                                {
                                    return;
                                }
                                // The left arrow calls MoveRight, going to the previous deck, and
                                // the right arrow goes to the next one.
                                if (LEFT_ARROW.Equals(button) == true)
                                {
                                    MoveRight();
                                }
                                else
                                if (RIGHT_ARROW.Equals(button) == true)
                                {
                                    MoveLeft();
                                }

                            }
                        }
                        break;
                    default:
                        {
                        }break;
                }
            }
        }

        /// <summary>
        /// ボタン選択時のコールバック関数.
        /// </summary>
        /// <param name="button">ボタン.</param>
        void OnLongPressButton(GameObject button)
        {
            if (button == null) { return; }

            if (m_rno0 != (int)((eStatusID.Action)))
            {
                return;
            }

            // A long press on a face icon opens character detail. A long press on an ability icon
            // with ability data opens ability detail.
            if (m_anim_state != eAnimState.Idling &&
                m_anim_state != eAnimState.DontMove)
            {
                return;
            }

            // Only the face icon component is checked; the state moves to ActionUnitDetail so that
            // the back press is routed to EndUnitDetail.
            AppMenuUnitFaceIcon unitIcon = button.GetComponent<AppMenuUnitFaceIcon>();
            if (unitIcon != null)
            {
                SetRno((int)eStatusID.ActionUnitDetail, 0, 0);
                AppMenuCharacterDetailComponent.sDetailInfo cInfo = new AppMenuCharacterDetailComponent.sDetailInfo();
                cInfo.mode = AppMenuCharacterDetailComponent.eMode.OtherMenu;
                cInfo.unitDetailInfo.unitInfo = unitIcon.GetUnitInfo();
                // The detail screen gets the unit under the icon and the ability list taken from
                // the user data.
                cInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();

                sTransDetailInfo dInfo = new sTransDetailInfo();
                cCallbackInfo callbackInfo = new cCallbackInfo();
                // Only the back-end callback is set. It reaches OnSelBackEndFunction, which in
                // ActionUnitDetail queues EndUnitDetail.
                callbackInfo.onSelBackEnd = new OnSelectBackEnd(OnSelBackEndFunction);

                dInfo.detailInfo = cInfo;
                dInfo.callbackInfo = callbackInfo;

                // Handled on the next drain by the TransUnitDetail case, which activates and
                // initializes the detail screen.
                AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.TransUnitDetail, dInfo);
            }
            AppMenuAbilityIcon abilityIcon = button.GetComponent<AppMenuAbilityIcon>();
            if (abilityIcon != null)
            {
                AppMenuAbilityIcon.sSettingInfo ainfo = abilityIcon.GetSettingInfo();
                // An ability icon without ability data is ignored, so the state stays Action.
                if (ainfo.abilityData != null)
                {
                    SetRno((int)eStatusID.ActionAbilityDetail, 0, 0);
                    AppMenuAbilityDetailComponent.sDetailInfo para = new AppMenuAbilityDetailComponent.sDetailInfo();
                    para.abilityInfo.abilityUserData = abilityIcon.GetSettingInfo().abilityData;
                    para.abilityInfo.iconAtlas = abilityIcon.GetSettingInfo().iconObj;
                    para.inVisibleFavorite = true;
                    para.mode = AppMenuAbilityDetailComponent.eMode.Normal;
                    AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.TransAbilityDetail, para);
                }
            }

            return;
        }

        /// <summary>
        /// ボタン選択時のコールバック関数.
        /// </summary>
        /// <param name="button">ボタン.</param>
        void OnSelectUnitButton(GameObject button)
        {
            // Same gating as OnSelectButton, checked in the opposite order with the same effect.
            if (button == null) { return; }
            if (m_anim_state != eAnimState.Idling &&
                m_anim_state != eAnimState.DontMove)
            {
                return;
            }

            if (m_rno0 != (int)((eStatusID.Action)))
            {
                return;
            }

            AppMenuUnitFaceIcon unitIcon = button.GetComponent<AppMenuUnitFaceIcon>();
            if (unitIcon != null)
            {
                SetRno((int)eStatusID.ActionSelUnit, 0, 0);
                AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo data = new AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo();
                data.isAllSel = false;
                // Unlike All Select, the ID array is sized from the deck's own count.
                data.deckUnitList = new long[m_deckEditData[m_deckIndex].Count];
                for(int i  = 0; i < m_deckEditData[m_deckIndex].Count; i++)
                {
                    data.deckUnitList[i] = m_deckEditData[m_deckIndex][i].GetUserUnitId();
                }
                data.selDeckIndex = m_deckIndex;

                // 選択後デッキのユニットを合わせてあげます.
                int selected = -1;
                // Finds which slot holds the tapped unit by user unit ID. For deck IDs 10, 20, 30
                // and tapped unit 20 the result is 1. The last match wins, and it stays -1 if the
                // unit is not in the deck.
                for(int i = 0; i < m_deckEditData[m_deckIndex].Count; ++i)
                {
                    if(m_deckEditData[m_deckIndex][i].GetUserUnitId() == unitIcon.GetUnitInfo().unitData.GetUserUnitId())
                    {
                        selected = i;
                    }
                }
                // The slot index tells the list which deck position the new choice will replace.
                data.selDeckSeq = selected;

                AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.TransUnitList, data);
            }

            AppMenuAbilityIcon abilityIcon = button.GetComponent<AppMenuAbilityIcon>();
            if (abilityIcon != null)
            {
                // A tap on an ability icon only runs that icon's own click function; the state
                // does not change.
                abilityIcon.CallClickFunc();
            }
        }

        /// <summary>
        /// 待機状況.
        /// </summary>
        /// <param name="obj"></param>
        void OnStandbyFunction(object obj = null)
        {
            // Each child screen reports standby once it is ready, and the reporter is identified
            // by reference. The character list, character detail and ability detail set bits 0, 1
            // and 2.
            if(m_characterListCom.Equals(obj) == true)
            {
                m_isFirstInit |= 1 << 0;
            }
            else
            if (m_characterDetailCom.Equals(obj) == true)
            {
                m_isFirstInit |= 1 << 1;
            }
            else
            if (m_abilityDetailCom.Equals(obj) == true)
            {
                m_isFirstInit |= 1 << 2;
            }
            // Counts set bits starting from bit 0 and stops at the first zero. With bits 0 and 2
            // set (value 5) the count is 1, so nothing happens. Only value 7 reaches 3, the value
            // of MaxMenu.
            int flgNum = 0;
            for(int i = 0; i < (int)AppMenuDeckEditRootComponent.eMenuID.MaxMenu; ++i)
            {
                if((m_isFirstInit & (1 << i)) == 0)
                {
                    break;
                }
                flgNum++;
            }
            if (flgNum != (int)AppMenuDeckEditRootComponent.eMenuID.MaxMenu)
            {
                return;
            }

            // The owner hears about standby only once all three children have reported. The bits
            // are only ever set, so every later report also reaches stanby_prg.
            if (m_settingInfo.stanby_prg != null) { m_settingInfo.stanby_prg(this); }
        }

        /// <summary>
        /// 初期化完了.
        /// </summary>
        void OnInitializedFunction(object obj = null)
        {
        }

        /// <summary>
        /// 戻るボタン選択完了.
        /// </summary>
        void OnSelBackEndFunction(object obj = null)
        {
            // A back press from a detail screen is turned into the matching end request, queued to
            // this class. In any other state the call does nothing.
            switch ((eStatusID)m_rno0)
            {
                case eStatusID.ActionUnitDetail:
                    {
                        AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.EndUnitDetail);
                    }
                    break;
                case eStatusID.ActionAbilityDetail:
                    {
                        AppRequestInfo.Instance().Add(REQUEST_NAME, REQUEST_NAME, (int)eRequestID.EndAbilityDetail);
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// OK選択完了.
        /// </summary>
        void OnSelEndFunction(object obj = null)
        {
        }

        /// <summary>
        /// 現在の表示方法を取得.
        /// DeckUnitListMenuでつかっているので、入れてあります.
        /// </summary>
        /// <returns></returns>
        static public eViewType GetViewType()
        {
            // Reads the static value that Initialize resets and the Switch button toggles.
            return m_viewType;
        }

        /// <summary>
        /// キャラ一覧メニュー.
        /// </summary>
        /// <param name="info"></param>
        void ReqEndUnitDetail(object info)
        {
            // Coming back from character detail restores the global menu (deck button animation,
            // help text, phone info) and shows the deck screen. Any other state just returns to
            // Action below.
            switch ((eStatusID)m_rno0)
            {
                case eStatusID.ActionUnitDetail:
                    {
                        AppGlobalMenu.Instance().Show();
                        AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Deck);
                        AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(202));
                        AppGlobalMenu.Instance().ShowPhoneInfo();

                        // 表示.
                        ROOT.SetActive(true);
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
            // Whatever the previous state, the screen becomes interactive again.
            SetRno((int)eStatusID.Action, 0, 0);
        }

        /// <summary>
        /// キャラ一覧メニュー.
        /// </summary>
        /// <param name="info"></param>
        void ReqEndAbilityDetail(object info)
        {
            {
                // The same restore as ReqEndUnitDetail, for the ability detail path; it also
                // brings back the global menu items hidden in TransAbilityDetail.
                switch ((eStatusID)m_rno0)
                {
                    case eStatusID.ActionAbilityDetail:
                        {
                            AppGlobalMenu.Instance().Show();
                            AppGlobalMenu.Instance().SetActiveMainButtonAnim(GlobalMenu.eButtonTypeID.Deck);
                            AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(202));
                            AppGlobalMenu.Instance().ShowPhoneInfo();

                            // 表示.
                            ROOT.SetActive(true);
                        }
                        break;
                    default:
                        {
                            break;
                        }
                }
            }
            SetRno((int)eStatusID.Action, 0, 0);
        }

        /// <summary>
        /// キャラ一覧メニュー.
        /// </summary>
        /// <param name="info"></param>
        void ReqEndUnitList(object info)
        {
            // The payload must unbox to the list's sDeckEditInfo, whose deckUnitList holds the
            // chosen user unit ID for each slot.
            AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo editInfo = (AppMenuDeckEditCharacterListDetailRootComponent.sDeckEditInfo)info;
            
            // For each slot, the user's unit list is searched for the chosen ID, and a match is
            // copied into a new object. With no match the slot gets a new, empty AppUnitUserData.
            for (int i = 0; i < m_deckInfoList[m_deckIndex].deckList.Length; i++)
            {
                AppUnitUserData unitUserData = new AppUnitUserData();

                // The unit list is fetched anew on every iteration and comparison, and the search
                // stops at the first match.
                for(int j = 0; j < AppApplicationManager.GetUserDataInstance().GetUnitList().Count; j++)
                {
                    if(AppApplicationManager.GetUserDataInstance().GetUnitList()[j].GetUserUnitId() == editInfo.deckUnitList[i])
                    {
                        unitUserData.CopyFrom(AppApplicationManager.GetUserDataInstance().GetUnitList()[j]);
                        break;
                    }
                }

                // データ変更.
                m_deckEditData[m_deckIndex][i] = unitUserData;
            }

            // デッキデータ作成.
            List<AppUnitUserData> editData = m_deckEditData[m_deckIndex];

            // デッキデータ更新.
            const int UNIT_TOP_ID = 0;
            // Only the current deck's display entries are rebuilt. Slot 0 stays the leader, and
            // each entry refers to the new edited unit.
            m_deckInfoList[m_deckIndex].deckList = new sUnitInfo[editData.Count];
            for (int i = 0; i < editData.Count; i++)
            {
                sUnitDetailInfo unitDetail = new sUnitDetailInfo();
            
                unitDetail.isLeader = (i == UNIT_TOP_ID);
               
                unitDetail.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
                unitDetail.unitInfo.unitData = editData[i];

                m_deckInfoList[m_deckIndex].deckList[i].detail.Set(unitDetail);
            }

            // Reloads icons for this deck only. When all of them have been counted back,
            // OnEndAssetsLoad runs InitializeAssetsComp, which shows ROOT, rebuilds the panel and
            // sets Action.
            RequestAssetsDeck();
        }

        /// <summary>
        /// キャラ一覧メニュー.
        /// </summary>
        /// <param name="info"></param>
        void ReqCancelEndUnitList(object info)
        {
            //表示.
            ROOT.SetActive(true);

            // Cancelling the unit list needs no reload, because the deck data did not change.
            m_isInitialized = true;
            SetRno((int)eStatusID.Action, 0, 0);
        }

        /// <summary>
        /// 終了時にコールバック関数.
        /// </summary>
        void OnEndDeckMenu(object obj = null)
        {
            // The box may hold an int or an eEndType, since the runtime allows unboxing an enum to
            // its underlying type.
            m_endType = (eEndType)(int)obj;
            List<AppDeckUserData> deckUserData = AppApplicationManager.GetUserDataInstance().GetDeckList();
            
            if (m_isSave != null)
            {
                m_isSave = null;
            }
            // One save flag per user deck, rebuilt on every exit.
            m_isSave = new bool[deckUserData.Count];
            bool isChanged = false;

            for(int i = 0; i < deckUserData.Count;++i)
            {
                // Each of the three slots is compared with the saved deck by user unit ID. For
                // example, a new unit in deck 1, slot 2 sets m_isSave[1] and isChanged.
                for(int j = 0; j < 3; j++)
                {
                    if(m_deckEditData[i][j].GetUserUnitId() != deckUserData[i].GetSetUnitList()[j].GetUserUnitId())
                    {
                        isChanged = true;
                        m_isSave[i] = true;
                    }
                }
            }

            // Three outcomes: send changed decks first (OnDataTransmissionComp may then also send
            // the current deck index), send only the current deck index, or finish at once when
            // nothing changed.
            if (isChanged)
            {
                RequestDataTransmission();
            }
            else
            if (m_deckIndex != AppApplicationManager.GetUserDataInstance().GetCurDeckIdx())
            {
                // Only the viewed deck differs from the saved current deck, so just the index is
                // sent.
                RequestCurrentDeck();
            }
            else
            {
                // データ送信しない場合は、この手順.
                SetRno((int)eStatusID.EndMenu, 0, 0);
                // The immediate path mirrors what the HTTP completion callbacks do on success:
                // state EndMenu, screen hidden, end type passed to end_prg.
                ROOT.SetActive(false);
                if (m_settingInfo.end_prg != null) { m_settingInfo.end_prg(m_endType); }
            }
        }


        /// <summary>
        /// チュートリアル終了.
        /// </summary>
        void OnTutorialEnd()
        {
            // Called when the tutorial closes. The screen becomes interactive, the tutorial is
            // marked as read so InitializeAssetsComp skips it next time, and the tutorial filter
            // is removed.
            SetRno((int)eStatusID.Action, 0, 0);
            AppModuleTutorialHelper.SetEndStatusDone("tutorial.ftt.deck");
            AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);
        }

        /// <summary>
        /// おまかせにウィンドウの表示.
        /// </summary>
        void ShowWindow()
        {
            // The window is loaded and given InitFirst only once, and is kept until Release
            // deletes it. If loading or the component lookup fails, nothing opens.
            if (m_window_obj == null)
            {
                m_window_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/DeckEdit/DeckSuggestionWindow", true);
                if (m_window_obj == null) { return; }
                m_window_com = aeGameObject.GetComponent<AppMenuDeckSuggestionWindowComponent>(m_window_obj);
                if (m_window_com == null) { return; }
                m_window_com.InitFirst();
            }
            // The owner is notified before the state changes to ActionSuggestionWindow, which
            // blocks all other input.
            if (m_settingInfo.trans_prg != null) { m_settingInfo.trans_prg(null); }
            SetRno((int)eStatusID.ActionSuggestionWindow, 0, 0);

            AppMenuDeckSuggestionWindowComponent.sSettingInfo info = new AppMenuDeckSuggestionWindowComponent.sSettingInfo();
            // The window reports its choice, including Close, through OnCloseDetailWindow.
            info.close_callback = OnCloseDetailWindow;

            m_window_com.Initialize(info);
        }

        /// <summary>
        /// おまかせウィンドゥ選択.
        /// </summary>
        /// <param name="type"></param>
        void OnCloseDetailWindow(AppMenuDeckSuggestionWindowComponent.eButtonType type)
        {
            // The owner is notified and the state returns to Action before the choice is read, so
            // Close also leaves the screen interactive.
            if (m_settingInfo.back_end_prg != null) { m_settingInfo.back_end_prg(this); }
            SetRno((int)eStatusID.Action, 0, 0);

            List<AppUnitUserData> data = AppApplicationManager.GetUserDataInstance().GetUnitList();

            // The candidate list starts with capacity 32; aeList grows as units are added.
            aeList<AppUnitUserData> auto_list = new aeList<AppUnitUserData>(32);
            switch (type)
            {
                // The attack choice takes every owned unit and sorts it with DeckSuggestionSort,
                // highest attack first and then highest level.
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Atk:
                    {
                        for(int i = 0; i < data.Count; i++)
                        {
                            auto_list.Add(data[i]);
                        }
                        auto_list.Sort(DeckSuggestionSort);
                    } break;
                // Each attribute choice puts units whose GetPersonal() equals the attribute's
                // value into auto_list, and all others into sub_list.
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Chikara:
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Waza:
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Kokoro:
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Seito:
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Dokuso:
                    {
                        aeList<AppUnitUserData> sub_list = new aeList<AppUnitUserData>(32);
                        for (int i = 0; i < data.Count; i++)
                        {
                            if(data[i].GetMasterData().GetPersonal() == GetAttrIndex(type))
                            {
                                auto_list.Add(data[i]);
                            }
                            else
                            {
                                sub_list.Add(data[i]);
                            }
                        }
                        auto_list.Sort(DeckSuggestionSort);

                        // If fewer than three units match, the best of the rest are appended until
                        // there are three. For example, one match plus the top two of the sorted
                        // sub_list.
                        if (auto_list.GetCount() < 3)
                        {
                            sub_list.Sort(DeckSuggestionSort);
                            for(int i = 0; i < sub_list.GetCount(); i++)
                            {
                                auto_list.Add(sub_list[i]);
                                if(auto_list.GetCount() >= 3)
                                {
                                    break;
                                }
                            }
                        }
                    } break;
                // Close changes no deck data and reloads nothing.
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Close:
                    {
                        return;
                    }
            }

            // 選択したデッキに合わせる.
            for (int i = 0; i < m_deckInfoList[m_deckIndex].deckList.Length; i++)
            {
                // The first entries of auto_list, one per slot, are copied into new objects that
                // replace the current deck's units. Slot 0, the leader, gets the strongest
                // candidate.
                AppUnitUserData unitUserData = new AppUnitUserData();

                unitUserData.CopyFrom(auto_list[i]);

                // データ変更.
                m_deckEditData[m_deckIndex][i] = unitUserData;
            }

            // デッキデータ作成.
            List<AppUnitUserData> editData = m_deckEditData[m_deckIndex];

            // デッキデータ更新.
            const int UNIT_TOP_ID = 0;
            // The display entries are rebuilt exactly as in ReqEndUnitList, because both paths
            // change only the current deck.
            m_deckInfoList[m_deckIndex].deckList = new sUnitInfo[editData.Count];
            for (int i = 0; i < editData.Count; i++)
            {
                sUnitDetailInfo unitDetail = new sUnitDetailInfo();

                unitDetail.isLeader = (i == UNIT_TOP_ID);

                unitDetail.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
                unitDetail.unitInfo.unitData = editData[i];

                m_deckInfoList[m_deckIndex].deckList[i].detail.Set(unitDetail);
            }
            // Icon reloading and the return to Action follow the same counter path as after a unit
            // list edit.
            RequestAssetsDeck();
        }

        /// <summary>
        /// おまかせウィンドウで使用するインデックスに合わせた値を返します.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        int GetAttrIndex(AppMenuDeckSuggestionWindowComponent.eButtonType type)
        {
            // Maps an attribute button to the ePersonAttr value that OnCloseDetailWindow compares
            // with GetPersonal(). Any other button type gives 0.
            int ret = 0;

            switch(type)
            {
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Chikara: { ret = (int)AppDataConst.ePersonAttr.Chikara; } break;
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Waza:    { ret = (int)AppDataConst.ePersonAttr.Waza; } break;
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Kokoro:  { ret = (int)AppDataConst.ePersonAttr.Kokoro; } break;
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Seito:   { ret = (int)AppDataConst.ePersonAttr.Seito; } break;
                case AppMenuDeckSuggestionWindowComponent.eButtonType.Attr_Dokuso:  { ret = (int)AppDataConst.ePersonAttr.Dokuso; } break;
            }

            return ret;
        }

        /// <summary>
        /// チュートリアル用の非同期読み込み.
        /// </summary>
        public void LoadTutorialAsset()
        {
            // The tutorial filter covers the screen, and WaitAssetsLoad blocks input while the
            // tutorial bundle loads.
            AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Tutorial);
            SetRno((int)eStatusID.WaitAssetsLoad, 0, 0);
            AppAssetBundleManager.RequestTutorial<GameObject>(
                (int)AppAssetBundleConstHelper.eAssetBundleListType.GAME_MENU_DECK_EDIT,
                OnLoadTutorialAssetEnd<GameObject>,
                false
                );
        }

        /// <summary>
        /// 非同期読み込み完了.
        /// </summary>
        void OnLoadTutorialAssetEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
        {
            // A failed tutorial download returns before Show is called, so the tutorial is not
            // shown and stays unread; the screen goes to Action as it does without the tutorial.
            if (state != aeAssetBundleManager.eDownLoadState.Success)
            {
                SetRno((int)eStatusID.Action, 0, 0);
                AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Tutorial);
                if (m_settingInfo.init_prg != null) { m_settingInfo.init_prg(this); }
                return;
            }
            // On success, the atlases come from the AppModuleTutorialAtlas component on the loaded
            // object. OnTutorialEnd later sets Action and marks the tutorial done.
            GameObject obj = data as GameObject;
            UIAtlas[] ATLAS = aeGameObject.GetComponent<AppModuleTutorialAtlas>(obj).ATLAS;
            AppModuleTutorial.Show(
                    ATLAS,
                    new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, AppModuleTutorial.stTutorialState.WINDOW_APPEAR),
                    OnTutorialEnd);

            // init_prg is called right after the tutorial appears, not after it ends; the state
            // stays WaitAssetsLoad until OnTutorialEnd.
            if (m_settingInfo.init_prg != null) { m_settingInfo.init_prg(this); }
        }

        /// <summary>
        /// アイコンの全非同期取得
        /// </summary>
        void RequestAssets()
        {
            // Requests one unit icon and one icon per set ability for every slot of every deck.
            // OnFaceIconLoadEnd later matches each result back by its handle.
            if (m_deckInfoList == null) { return; }

            // フロントフィルター起動.
            AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Normal);
            SetRno((int)eStatusID.WaitAssetsLoad, 0, 0);

            // The requests are counted between SetNotReport(REQUEST_NAME, true) and the matching
            // call with false below.
            AppCounterReport.Instance().SetNotReport(REQUEST_NAME, true);

            // デッキの数だけ.
            for (int i = 0; i < m_deckInfoList.Length; i++)
            {
                // デッキ編成数だけ.
                for (int j = 0; j < m_deckInfoList[i].deckList.Length; j++)
                {
                    // リクエスト開始.
                    AppCounterReport.Instance().Add(REQUEST_NAME);
                    // One Add per unit icon and one per set ability. For 5 decks of 3 units with 2
                    // abilities each, that is 5*3*(1+2)=45 counts, each matched by a Sub in
                    // OnFaceIconLoadEnd. IsChangeDownLoadCIconUrl() chooses which request method
                    // is used.
                    if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
                    {
                        m_deckInfoList[i].deckList[j].assetsInfo.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(
                            m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetMasterData(),
                            OnFaceIconLoadEnd<GameObject>,
                            false,
                            false);
                    }
                    else
                    {
                        m_deckInfoList[i].deckList[j].assetsInfo.handle = AppAssetBundleManager.RequestUnit<GameObject>(
                            m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetMasterData(),
                            OnFaceIconLoadEnd<GameObject>,
                            false,
                            false);
                    }
                    // The ability handle array is allocated only when missing and is sized from
                    // the unit's set ability count.
                    if(m_deckInfoList[i].deckList[j].abilityAssetsInfo == null)
                    {
                        m_deckInfoList[i].deckList[j].abilityAssetsInfo = new sAssetsLoadInfo[m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetSetAbilityList().Count];
                    }
                    // The handle of each ability request is stored at the ability's index, so the
                    // callback can put the icon in the same place in abilityIconObj.
                    for (int k = 0; k < m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetSetAbilityList().Count; k++)
                    {
                        // リクエスト開始.
                        AppCounterReport.Instance().Add(REQUEST_NAME);
                        if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
                        {
                            m_deckInfoList[i].deckList[j].abilityAssetsInfo[k].handle = AppAssetBundleManager.RequestAbilityIcon<GameObject>(
                                m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetSetAbilityList()[k].GetRefAbility().GetMasterData(),
                                OnFaceIconLoadEnd<GameObject>,
                                false);
                        }
                        else
                        {
                            m_deckInfoList[i].deckList[j].abilityAssetsInfo[k].handle = AppAssetBundleManager.RequestAbility<GameObject>(
                                m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetSetAbilityList()[k].GetRefAbility().GetMasterData(),
                                OnFaceIconLoadEnd<GameObject>,
                                false);
                        }
                    }
                }
            }
            // Counting is complete for the batch. The asset manager is then asked to run the local
            // cache first.
            AppCounterReport.Instance().SetNotReport(REQUEST_NAME, false);

            // 実行優先.
            AppAssetBundleManager.GetInstance().RunningLocalCache();
        }

        /// <summary>
        /// 1アイコンの取得完了.
        /// </summary>
        void OnFaceIconLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
        {
            // エラー.
            if (state != aeAssetBundleManager.eDownLoadState.Success)
            {
                // A failed download is logged and still subtracts from the counter.
                aeDebug.Log(error);
                AppCounterReport.Instance().Sub(REQUEST_NAME);
                return;
            }

            // どのインデックスかを調べる.
            for (int i = 0; i < m_deckInfoList.Length; i++)
            {
                // Searches all decks, because RequestAssets loads icons for every deck.
                for (int j = 0; j < m_deckInfoList[i].deckList.Length; j++)
                {
                    // A unit icon handle matches first; on a match the counter is decreased once
                    // and the search ends.
                    if (m_deckInfoList[i].deckList[j].assetsInfo.handle == handle_id)
                    {
                        // 一致.
                        m_deckInfoList[i].deckList[j].detail.iconObj = data as GameObject;

                        AppCounterReport.Instance().Sub(REQUEST_NAME);
                        return;
                    }
                    // キャラ特性.
                    for (int k = 0; k < m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetSetAbilityList().Count; k++)
                    {
                        // Otherwise the unit's ability handles are checked. abilityIconObj is
                        // allocated on the first ability hit, with one entry per set ability.
                        if (m_deckInfoList[i].deckList[j].abilityAssetsInfo[k].handle == handle_id)
                        {
                            if (m_deckInfoList[i].deckList[j].detail.abilityIconObj == null)
                            {
                                m_deckInfoList[i].deckList[j].detail.abilityIconObj = new GameObject[m_deckInfoList[i].deckList[j].detail.unitInfo.unitData.GetSetAbilityList().Count];
                            }
                            // 一致.
                            m_deckInfoList[i].deckList[j].detail.abilityIconObj[k] = data as GameObject;
                            AppCounterReport.Instance().Sub(REQUEST_NAME);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// アイコンの全非同期取得終了.
        /// </summary>
        void OnEndAssetsLoad()
        {
            // Called once all counted icons have come back. The normal filter is removed before
            // InitializeAssetsComp shows the screen, so this path ends in Action or in the
            // tutorial.
            AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);

            InitializeAssetsComp();
        }

        /// <summary>
        /// すでにアイコンを取得している場合.
        /// </summary>
        void RequestAssetsDeck()
        {
            // Icons are reloaded for the current deck only, using OnDeckLoadEnd; the other decks
            // keep their handles and icons.
            if (m_deckInfoList == null) { return; }

            // フロントフィルター起動.
            AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Normal);

            // The same counting as RequestAssets, but limited to the current deck's slots.
            // WaitAssetsLoad blocks input until the counter group's callback runs.
            AppCounterReport.Instance().SetNotReport(REQUEST_NAME, true);
            SetRno((int)eStatusID.WaitAssetsLoad, 0, 0);

            // デッキ編成数だけ.
            for (int i = 0; i < m_deckInfoList[m_deckIndex].deckList.Length; i++)
            {
                // リクエスト開始.
                AppCounterReport.Instance().Add(REQUEST_NAME);
                if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
                {
                    m_deckInfoList[m_deckIndex].deckList[i].assetsInfo.handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(
                        m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetMasterData(),
                        OnDeckLoadEnd<GameObject>,
                        false,
                        false);
                }
                else
                {
                    m_deckInfoList[m_deckIndex].deckList[i].assetsInfo.handle = AppAssetBundleManager.RequestUnit<GameObject>(
                        m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetMasterData(),
                        OnDeckLoadEnd<GameObject>,
                        false,
                        false); 
                }
                // ReqEndUnitList and OnCloseDetailWindow create a new deckList just before calling
                // here, so this array starts out null and is sized to the new unit's abilities.
                if (m_deckInfoList[m_deckIndex].deckList[i].abilityAssetsInfo == null)
                {
                    m_deckInfoList[m_deckIndex].deckList[i].abilityAssetsInfo = new sAssetsLoadInfo[m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetSetAbilityList().Count];
                }
                for (int j = 0; j < m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetSetAbilityList().Count; j++)
                {
                    // リクエスト開始.
                    AppCounterReport.Instance().Add(REQUEST_NAME);
                    if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
                    {
                        m_deckInfoList[m_deckIndex].deckList[i].abilityAssetsInfo[j].handle = AppAssetBundleManager.RequestAbilityIcon<GameObject>(
                            m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetSetAbilityList()[j].GetRefAbility().GetMasterData(),
                            OnDeckLoadEnd<GameObject>,
                            false);
                    }
                    else
                    {
                        m_deckInfoList[m_deckIndex].deckList[i].abilityAssetsInfo[j].handle = AppAssetBundleManager.RequestAbility<GameObject>(
                            m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetSetAbilityList()[j].GetRefAbility().GetMasterData(),
                            OnDeckLoadEnd<GameObject>,
                            false);
                    }
                }
            }
            // Counting for the current deck is complete, and the local cache runs first as in
            // RequestAssets.
            AppCounterReport.Instance().SetNotReport(REQUEST_NAME, false);

            // 実行優先.
            AppAssetBundleManager.GetInstance().RunningLocalCache();
        }

        /// <summary>
        /// 1アイコンの取得完了.
        /// </summary>
        void OnDeckLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
        {
            // エラー.
            if (state != aeAssetBundleManager.eDownLoadState.Success)
            {
                aeDebug.Log(error);
                return;
            }

            // どのインデックスかを調べる.
            for (int i = 0; i < m_deckInfoList[m_deckIndex].deckList.Length; i++)
            {
                // Only the current deck's slots are searched, because those are the only requests
                // made in RequestAssetsDeck.
                if (m_deckInfoList[m_deckIndex].deckList[i].assetsInfo.handle == handle_id)
                {
                    // 一致.
                    m_deckInfoList[m_deckIndex].deckList[i].detail.iconObj = data as GameObject;

                    AppCounterReport.Instance().Sub(REQUEST_NAME);
                    return;
                }
                // キャラ特性.
                for(int j = 0; j < m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetSetAbilityList().Count; j++)
                {
                    if (m_deckInfoList[m_deckIndex].deckList[i].abilityAssetsInfo[j].handle == handle_id)
                    {
                        if(m_deckInfoList[m_deckIndex].deckList[i].detail.abilityIconObj == null)
                        {
                            m_deckInfoList[m_deckIndex].deckList[i].detail.abilityIconObj = new GameObject[m_deckInfoList[m_deckIndex].deckList[i].detail.unitInfo.unitData.GetSetAbilityList().Count];
                        }
                        // 一致.
                        m_deckInfoList[m_deckIndex].deckList[i].detail.abilityIconObj[j] = data as GameObject;
                        AppCounterReport.Instance().Sub(REQUEST_NAME);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// データ送信リクエスト.
        /// </summary>
        void RequestDataTransmission()
        {
            // m_isSave is built by OnEndDeckMenu; without it there is nothing to send.
            if (m_isSave == null) { return; }

            // シーケンス初期化.
            SetRno((int)eStatusID.WaitSendTransmission, 0, 0);

            // 通信ランプ起動.
            AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Http);

            // デッキ変更通信.
            AppCustomDeckRequest changeDeversRequest = new AppCustomDeckRequest();
            // Each flagged deck is cleared as it is read, and its index and user unit IDs are set
            // on the single request object.
            for(int i = 0; i < m_isSave.Length;i++)
            {
                if(m_isSave[i] == true)
                {
                    // Clearing the flag means that a later call from the ReSendTransmission state
                    // does not add this deck again.
                    m_isSave[i] = false;

                    changeDeversRequest.SetDeckIdx(i);
                    long[] userUnitList = new long[m_deckEditData[i].Count];
                    for (int j = 0; j < m_deckEditData[i].Count; j++)
                    {
                        userUnitList[j] = m_deckEditData[i][j].GetUserUnitId();
                    }
                    changeDeversRequest.SetUserUnitId(userUnitList);
                }
            }
            // m_rno1 keeps the value returned by Request; OnDataTransmissionComp passes it back to
            // GetRequestInfo to read the result.
            m_rno1 = AppMenuReqHttpSequencer.Instance().Request(changeDeversRequest, AppHttpSequencer.eSequenceType.Default, OnDataTransmissionComp);
        }

        /// <summary>
        /// データ送信完了.
        /// </summary>
        void OnDataTransmissionComp()
        {
            // リクエスト制御用データ.
            AppMenuReqHttpSequencer.sReqInfo requestInfo;
            // Reads the result of the request whose ID is held in m_rno1.
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out requestInfo);

            // On error the HTTP filter is removed and the global menu's wait mode is cancelled, so
            // the screen stays up behind the error handling.
            if (requestInfo.httpInfo.httpSeq.IsError() == true)
            {
                AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
                AppGlobalMenu.Instance().CanselWaitMode(false);
                // CheckCommonErrorCode handles one specific code by changing room; any other error
                // shows the common popup.
                if (CheckCommonErrorCode(requestInfo) == true)
                {
                    return;
                }
                CommonErrorPopUp(requestInfo);
            }
            else
            if (m_deckIndex != AppApplicationManager.GetUserDataInstance().GetCurDeckIdx())
            {
                // The decks are saved, but the viewed deck differs from the saved current index,
                // so a second request sends the index before finishing.
                RequestCurrentDeck();
            }
            else
            {

                // シーケンス.
                SetRno((int)eStatusID.EndMenu, 0, 0);
                // Both saves (or the only one) succeeded: state EndMenu, screen hidden, end type
                // passed to end_prg.
                ROOT.SetActive(false);
                // 通信ランプ終了.
                AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
                if (m_settingInfo.end_prg != null) { m_settingInfo.end_prg(m_endType); }
            }
        }


        /// <summary>
        /// カレントデッキリクエスト.
        /// </summary>
        void RequestCurrentDeck()
        {
            // シーケンス初期化.
            SetRno((int)eStatusID.WaitSendTransmission, 0, 0);

            // 通信ランプ起動.
            AppGlobalMenu.Instance().ShowFrontFilter(eFrontFilterFlgID.Http);

            // カレントデッキ変更通信.
            AppSetCurrentDeckIdxRequest reqCurrent = new AppSetCurrentDeckIdxRequest();
            // Sends m_deckIndex as the new current deck; m_rno1 is overwritten with this request's
            // ID.
            reqCurrent.SetCurDeckIdx(m_deckIndex);
            m_rno1 = AppMenuReqHttpSequencer.Instance().Request(reqCurrent, AppHttpSequencer.eSequenceType.Default, OnRequestCurrentDeckEnd);
        }
        /// <summary>
        /// カレントデッキ変更リクエスト完了.
        /// </summary>
        void OnRequestCurrentDeckEnd()
        {
            // リクエスト制御用データ.
            AppMenuReqHttpSequencer.sReqInfo requestInfo;
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out requestInfo);

            // Same handling as OnDataTransmissionComp, except that CanselWaitMode is not called on
            // error.
            if (requestInfo.httpInfo.httpSeq.IsError() == true)
            {
                AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
                if (CheckCommonErrorCode(requestInfo) == true)
                {
                    return;
                }
                CommonErrorPopUp(requestInfo);
            }
            else
            {
                // シーケンス.
                SetRno((int)eStatusID.EndMenu, 0, 0);

                // 通信ランプ終了.
                AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Http);
                ROOT.SetActive(false);
                if (m_settingInfo.end_prg != null) { m_settingInfo.end_prg(m_endType); }
            }
        }

        /// <summary>
        /// リクエスト結果チェック(成功なら行かない).
        /// </summary>
        /// <param name="data">リクエスト結果</param>
        /// <returns>true=エラー条件合致</returns>
        bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
        {
            // The code is compared as a string with the enum name INNER_RES_TO_TITLE; a match
            // changes to room 24 and reports true.
            if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
            {
                aeRoomManager.GetInstance().ChangeRoom(24);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 一般的なエラーコードのポップアップ出現.
        /// </summary>
        /// <param name="data">リクエスト結果</param>
        void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
        {
            // Shows message 1900 with the error code inserted; OK leads to CommonErrorPopUpSelOK.
            AppMessageBox.ShowOK(
                string.Empty,
                string.Format(AppLocalize.GetInstance().GetMsg(1900), data.httpInfo.httpSeq.GetErrCode()),
                new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK),
                new AppMessageBox.stBoxState(AppMessageBox.stBoxState.eStart.ScaleStart.ToString(), true)
            );
        }

        /// <summary>
        /// 一般的なエラーコード用のポップアップ.
        /// </summary>
        void CommonErrorPopUpSelOK()
        {
            // Uses the same room change as CheckCommonErrorCode, so both error paths leave this
            // screen the same way.
            aeRoomManager.GetInstance().ChangeRoom(24);
        }

        /// <summary>
        /// DeckSuggestionSort.
        /// </summary>
        /// <param name="a">AppUnitUserData a</param>
        /// <param name="b">AppUnitUserData b</param>
        /// <returns>int</returns>
        int DeckSuggestionSort(AppUnitUserData a, AppUnitUserData b)
        {
            // Sorts by attack, highest first. For a with attack 100 and b with 120, the result is
            // 20, so b comes first.
            int result = b.GetAtk() - a.GetAtk();
            if (result == 0)
            {
                // Equal attack falls back to level, again highest first.
                result = b.GetLevel() - a.GetLevel();
            }
            return result;
        }
    }
}
