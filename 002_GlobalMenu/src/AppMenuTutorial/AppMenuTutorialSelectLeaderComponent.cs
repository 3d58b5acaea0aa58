/*
 * Runs the tutorial step where the player picks one of three leader characters. SetData stores
 * master data and a prefab for each of three types, and Initialize registers the three character
 * buttons and shows a navigation message. Only after that message ends does a press open a
 * confirmation window for the chosen type. Yes sends the choice to the server as a
 * favourite-member type, No returns to choosing; on success the step becomes End and onSelEnd
 * fires, while on failure the player goes to the title room, either at once or after an error box.
 * m_rno0 carries the eStatus step that gates each callback, and m_rno1 holds the request handle.
 */
using UnityEngine;

namespace AppMenuTutorial
{
    /// <summary>
    /// Menu component whose step number m_rno0 holds eStatus values; m_sel_type carries the chosen
    /// eType from the button press to the request.
    /// </summary>
    public class AppMenuTutorialSelectLeaderComponent : AppMonoBehaviourBaseMenuBaseExtend
    {
        /// <summary>
        /// Key for this component's request queue in AppRequestInfo.
        /// </summary>
        public const string REQUEST_NAME = "AppMenuTutorialSelectLeaderComponent";

        /// <summary>
        /// 編成タイプ
        /// </summary>
        public enum eType
        {
            Power = 0,
            Technique,
            Mental,

            /// <summary>
            /// Count of types, which sizes both arrays in SetData; the type values also index
            /// m_unit_info and serve as button ids.
            /// </summary>
            Max
        }

        /// <summary>
        /// ユニット情報
        /// </summary>
        public struct sUnitInfo
        {
            /// <summary>
            /// Prefab for the unit; ShowWindow takes its UIAtlas for the confirmation window.
            /// </summary>
            public AppMenuAssets.sAssetsLoadInfo asset;
            /// <summary>
            /// Master data shown in the confirmation window; Release disposes it through
            /// AppDataUtil.
            /// </summary>
            public AppUnitMasterData unit;
        }

        /// <summary>
        /// 力キャラのゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject POWER_CHARA;

        /// <summary>
        /// 技キャラのゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject TECHNIQUE_CHARA;

        /// <summary>
        /// 心キャラのゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject MENTAL_CHARA;

        /// <summary>
        /// 顔アイコンのゲームオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject FACE_ICON;

        /// <summary>
        /// ユニット情報
        /// </summary>
        private sUnitInfo[] m_unit_info;

        /// <summary>
        /// 選ばれたタイプ
        /// </summary>
        private int m_sel_type;

        /// <summary>
        /// 確認用画面のゲームオブジェクト
        /// </summary>
        private GameObject m_window_obj;

        /// <summary>
        /// 確認用画面のコンポーネント
        /// </summary>
        private AppMenuTutorialSelectLeaderConfirmWindowComponent m_window_com;

        /// <summary>
        /// ステータス
        /// </summary>
        private enum eStatus
        {
            /// <summary>
            /// Start state, also restored by Release; Initialize accepts this or End.
            /// </summary>
            Invalid = 0,
            WaitAssetsLoad,
            /// <summary>
            /// Set by Initialize while the navigation message is shown; presses are ignored.
            /// </summary>
            WaitTutorialEnd,
            /// <summary>
            /// The only state in which OnSelButton acts, reached after the navigation ends or when
            /// No is chosen.
            /// </summary>
            ActionRoot,
            /// <summary>
            /// Set while the confirmation window is open.
            /// </summary>
            PopUp,
            /// <summary>
            /// Set while the leader request is in flight.
            /// </summary>
            WaitTransmission,
            /// <summary>
            /// Set after a successful request; Initialize may start again from here.
            /// </summary>
            End,
        }

        /// <summary>
        /// 通信要求リスト
        /// </summary>
        public enum eRequestID
        {
            Initialize = 0,
        }

        // メソッド定義------------------

        //===================================================
        /// <summary>
        /// 初期化関数
        /// </summary>
        //===================================================
        private void Start()
        {
        }

        //===================================================
        /// <summary>
        /// 更新関数
        /// </summary>
        //===================================================
        private void Update()
        {
            // Reads the step each frame, but no case does any work.
            eStatus status = (eStatus)m_rno0;

            switch (status)
            {
                case eStatus.Invalid:
                    break;

                case eStatus.PopUp:
                    break;
            }
        }

        //===================================================
        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param></param>
        //===================================================
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        //===================================================
        /// <summary>
        /// リリース
        /// </summary>
        /// <param></param>
        //===================================================
        public void Release()
        {
            // 初期化完了
            m_isInitialized = false;

            // 処理番号初期化
            SetRno((int)eStatus.Invalid, 0, 0);

            // メニューステータスIDを初期化
            SetMenuStatusID(AppMonoBehaviourBaseMenuBaseExtend.eMenuStatusID.Invalid);


            // 選んだキャラを初期化
            m_sel_type = -1;

            // キャラ情報の解放
            if(m_unit_info != null)
            {
                // Each unit's asset record is cleared and its master data disposed before the
                // array itself is dropped.
                for(int i = 0; i < m_unit_info.Length; i++)
                {
                    m_unit_info[i].asset.Clear();
                    AppDataUtil.DisposeData(m_unit_info[i].unit);
                    m_unit_info[i].unit = null;
                }
                m_unit_info = null;
            }

            // ボタンイベントの削除
            DeleteButtonEvent();
        }

        //===================================================
        /// <summary>
        /// リクエストのアップデート
        /// </summary>
        /// <param></param>
        //===================================================
        private void UpdateRequest()
        {
            // Drains all queued requests for REQUEST_NAME into one reused struct; Initialize
            // requests need no work.
            AppRequestInfoFactory.stRequestInfo request;
            request = new AppRequestInfoFactory.stRequestInfo();

            // リクエストデータ取得
            while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref request) == true)
            {
                // リクエストごとにアップデート
                eRequestID req_id = (eRequestID)request.detail.req_id;
                switch (req_id)
                {
                    case eRequestID.Initialize:
                        break;

                }
            }
        }

        // セレクトリーダーのデータをセットする
        public void SetData(object power_unit, object technique_unit, object mental_unit)
        {
            // キャラ情報解放
            if(m_unit_info != null)
            {
                // Entries from an earlier call are cleared and their master data references
                // dropped; unlike Release, nothing is disposed here.
                for (int index = 0; index < m_unit_info.Length; index++)
                {
                    m_unit_info[index].asset.Clear();
                    m_unit_info[index].unit = null;
                }
                m_unit_info = null;
            }

            // 3人分のキャラ情報を作成
            AppUnitMasterData[] master_data = new AppUnitMasterData[(int)eType.Max];
            // Both arrays have eType.Max (3) entries, indexed by eType.
            m_unit_info = new sUnitInfo[(int)eType.Max];

            // 柊、リリカ、エレナ
            master_data[(int)eType.Power] = AppDataUtil.QueryUnitMasterData(5006);
            master_data[(int)eType.Technique] = AppDataUtil.QueryUnitMasterData(5032);
            master_data[(int)eType.Mental] = AppDataUtil.QueryUnitMasterData(5043);

            // Copies the queried master data into the matching entry, so m_unit_info[i].unit lines
            // up with eType i.
            for(int index = 0; index < m_unit_info.Length; index++)
            {
                m_unit_info[index].unit = master_data[index];
            }

            // プレファブ情報を保存しておく
            m_unit_info[0].asset.data = power_unit;
            // Prefabs follow the same order: index 0 power, 1 technique, 2 mental.
            m_unit_info[1].asset.data = technique_unit;
            m_unit_info[2].asset.data = mental_unit;
        }

        //===================================================
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="data">ユーザーから渡される任意データ</param>
        /// <param name="callback">コールバック</param>
        //===================================================
        public override void Initialize(object data = null, cCallbackInfo callback = null)
        {
            // 処理番号が0以外ならリターン
            if (m_rno0 != (int)eStatus.Invalid && m_rno0 != (int)eStatus.End)
            {
                // Initialize runs only from Invalid or End, so it can restart after a finished
                // selection but not while one is in progress.
                return;
            }

            // 処理番号更新
            SetRno((int)eStatus.WaitTutorialEnd, 0, 0);


            // フロントフィルタを非表示にする(ナビ表示中にフィルタがかからないようにする)
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();


            // 選んだキャラをリセット
            m_sel_type = -1;

            // コールバックがあればここで渡しておく
            if (callback != null)
            {
                // A null callback keeps the earlier m_callbackInfo.
                m_callbackInfo = callback;
            }

            // ボタンイベントの登録
            InitButtonEvent();

            // チュートリアルナビをすぐ出す
            aeList<string> messege = new aeList<string>(32);
            // The navigation text is localized message 3002; when the navigation closes,
            // OnTutorialEnd sets ActionRoot.
            messege.Add(AppLocalize.GetInstance().GetMsg(3002));
            AppModuleNavi.stNaviInfo info = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterB, AppModuleNavi.eNaviMessageType.Right, messege.ToArray(), new Vector3(-330.0f, -500.0f, 0.0f));
            AppModuleNavi.Show(info, new AppModuleNavi.stFilterInfo(true), OnTutorialEnd);
        }

        // ボタンを初期化する
        private void InitButtonEvent()
        {
            // ボタンイベントグループの生成
            if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.TutorialSelectLeader) == false)
            {
                // The group and each button are registered only if missing; the button ids are the
                // eType values, though OnSelButton matches by object.
                AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.TutorialSelectLeader, OnSelButton, null, 0.6f);
            }

            // 力キャラボタンの登録
            if (AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeader, POWER_CHARA) == false)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeader, (int)eType.Power, POWER_CHARA);
            }

            // 技キャラボタンの登録
            if (AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeader, TECHNIQUE_CHARA) == false)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeader, (int)eType.Technique, TECHNIQUE_CHARA);
            }

            // 心キャラボタンの登録
            if (AppButtonEventManager.Instance().IsRegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeader, MENTAL_CHARA) == false)
            {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.TutorialSelectLeader, (int)eType.Mental, MENTAL_CHARA);
            }
        }

        //===================================================
        /// <summary>
        /// ボタンイベントの削除
        /// </summary>
        /// <param></param>
        //===================================================
        private void DeleteButtonEvent()
        {
            AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.TutorialSelectLeader);
        }

        //===================================================
        /// <summary>
        /// ボタンを押した
        /// </summary>
        /// <param name="button"></param>
        //===================================================
        private void OnSelButton(GameObject button)
        {
            // ボタン指定がない場合は、select状態を更新しない
            if (button == null)
            {
                return;
            }

            // ボタン選択可能状態以外の場合は、スルー
            if (m_rno0 != (int)eStatus.ActionRoot)
            {
                // Presses count only in ActionRoot, which also blocks them while the window is
                // open or the request is pending.
                return;
            }

            // Stays false for any other object, so unrelated buttons leave the step alone.
            bool is_sel = false;

            // ボタンごとにアップデートする
            if (button.Equals(POWER_CHARA) == true)
            {
                is_sel = true;

                // 力
                m_sel_type = (int)eType.Power;
            }
            else if (button.Equals(TECHNIQUE_CHARA) == true)
            {
                is_sel = true;

                // 技
                m_sel_type = (int)eType.Technique;
            }
            else if (button.Equals(MENTAL_CHARA) == true)
            {
                is_sel = true;

                // 心
                m_sel_type = (int)eType.Mental;
            }

            // キャラをタッチした時のみ
            if (is_sel == true)
            {
                // PopUp is set before the window loads, so further presses are refused at once.
                SetRno((int)eStatus.PopUp, 0, 0);

                // 確認ウィンドウの表示
                ShowWindow();
            }
        }

        //===================================================
        /// <summary>
        /// 確認用の画面でOKを押した時のコールバック
        /// </summary>
        //===================================================
        private void OnSelYes()
        {
            RequestSelectLeader();
        }

        //===================================================
        /// <summary>
        /// 確認用の画面でNOを押した時のコールバック
        /// </summary>
        //===================================================
        private void OnSelNo()
        {
            // No returns to ActionRoot; m_sel_type keeps its value until the next press overwrites
            // it.
            SetRno((int)eStatus.ActionRoot, 0, 0);
        }

        //===================================================
        /// <summary>
        /// チュートリアル終了
        /// </summary>
        /// <param></param>
        //===================================================
        private void OnTutorialEnd()
        {
            // ボタンを押せるように
            SetRno((int)eStatus.ActionRoot, 0, 0);
        }

        //===================================================
        /// <summary>
        /// 確認用画面ウィンドウを表示する
        /// </summary>
        //===================================================
        private void ShowWindow()
        {
            // ウィンドウが読み込まれていない場合は、読み込んでおく
            if (m_window_obj == null)
            {
                // ロードして生成
                m_window_obj = aeResource.Load<GameObject>(8, "Prefabs/Menu/Tutorial/SelectLeader/SelectLeaderConfirmWindow", true);
                // The window prefab is loaded and InitFirst run only on first use; later presses
                // reuse the same object.
                if (m_window_obj == null)
                {
                    return;
                }

                m_window_com = aeGameObject.GetComponent<AppMenuTutorialSelectLeaderConfirmWindowComponent>(m_window_obj);
                if (m_window_com == null)
                {
                    return;
                }

                // ウィンドウを初期化
                m_window_com.InitFirst();
            }

            // 終了時のコールバックを受け付ける
            SetRno((int)eStatus.PopUp, 0, 0);

            // 初期化設定
            AppMenuTutorialSelectLeaderConfirmWindowComponent.sSettingInfo setting = new AppMenuTutorialSelectLeaderConfirmWindowComponent.sSettingInfo();
            // m_sel_type is 0 to 2 here, set by OnSelButton; the unit's prefab must carry a
            // UIAtlas.
            setting.atlas = ((GameObject)m_unit_info[m_sel_type].asset.data).GetComponent<UIAtlas>();
            setting.unit = m_unit_info[m_sel_type].unit;
            // OnCloseWindow receives the chosen button and routes Yes to the request and No back
            // to ActionRoot.
            setting.close_callback = OnCloseWindow;

            // ウィンドウを表示する
            m_window_com.Initialize(setting);
        }

        //===================================================
        /// <summary>
        /// 確認用のウィンドウを閉じた時のコールバック
        /// </summary>
        /// <param name="type">確認用のウィンドウで選択した種別</param>
        //===================================================
        private void OnCloseWindow(AppMenuTutorialSelectLeaderConfirmWindowComponent.eButtonType type)
        {
            switch (type)
            {
                case AppMenuTutorialSelectLeaderConfirmWindowComponent.eButtonType.Yes:
                    OnSelYes();
                    break;

                case AppMenuTutorialSelectLeaderConfirmWindowComponent.eButtonType.No:
                    OnSelNo();
                    break;
            }
        }

        //===================================================
        /// <summary>
        /// リーダー選択通信を送信する
        /// </summary>
        //===================================================
        private void RequestSelectLeader()
        {
            // The Http front filter stays up until OnSelectLeaderComp hides it, whatever the
            // result.
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

            // 通信開始
            SetRno((int)eStatus.WaitTransmission, 0, 0);

            AppSetFavmemType req = new AppSetFavmemType();

            // リーダー選択
            switch (m_sel_type)
            {
                // Types map one to one: Power to Favmem1, Technique to Favmem2, Mental to Favmem3.
                case (int)eType.Power:
                    req.SetFavmemType(AppDataConst.eFavmemType.Favmem1);
                    break;

                case (int)eType.Technique:
                    req.SetFavmemType(AppDataConst.eFavmemType.Favmem2);
                    break;

                case (int)eType.Mental:
                    req.SetFavmemType(AppDataConst.eFavmemType.Favmem3);
                    break;
            }

            // 通信スタート
            m_rno1 = AppMenuReqHttpSequencer.Instance().Request(req, AppHttpSequencer.eSequenceType.Default, OnSelectLeaderComp, true);
        }

        //===================================================
        /// <summary>
        /// リーダー選択通信が帰ってきたときのコールバック
        /// </summary>
        //===================================================
        private void OnSelectLeaderComp()
        {
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

            // 結果を受け取る
            AppMenuReqHttpSequencer.sReqInfo data;
            // m_rno1 holds the handle returned when the request was sent, used here to fetch its
            // result.
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out data);

            // On error the step stays WaitTransmission, so no more presses are accepted; the
            // player leaves through the room change to the title.
            if (data.httpInfo.httpSeq.IsError() == true)
            {
                // 共通レスコードがあるかチェック
                if (CheckCommonErrorCode(data) == true)
                {
                    // INNER_RES_TO_TITLE already changed the room inside CheckCommonErrorCode, so
                    // nothing else is shown.
                    return;
                }

                // 一連の処理を中止
                if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.E0324.ToString())
                {
                    // E0324 and every other error code end in the same OK box showing the code.
                    CommonErrorPopUp(data);
                }
                else
                {
                    // 通信が失敗したことをポップアップで表示しリトライさせる
                    CommonErrorPopUp(data);
                }
                return;
            }

            // リーダー選択完了
            SetRno((int)eStatus.End, 0, 0);
            // Success sets End before calling onSelEnd with null; the null checks let Initialize
            // run without a callback.
            if (m_callbackInfo != null && m_callbackInfo.onSelEnd != null)
            {
                m_callbackInfo.onSelEnd(null);
            }
        }
        //===================================================
        /// <summary>
        /// 共通エラーコード
        /// </summary>
        /// <param name="data"></param>
        //===================================================
        private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
        {
            // Only INNER_RES_TO_TITLE counts as common here: it switches straight to the title
            // room and returns true, and any other code returns false.
            if (data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
            {
                // タイトルに引き戻す
                aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
                return true;
            }
            return false;
        }
        //===================================================
        /// <summary>
        /// 共通Popup
        /// </summary>
        /// <param name="data"></param>
        //===================================================
        private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
        {
            // 通信エラーなどの処理
            AppMessageBox.ShowOK(string.Empty
                , string.Format(AppLocalize.GetInstance().GetMsg(1900) //【通知】~message~
                           , data.httpInfo.httpSeq.GetErrCode())
                           , new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false)
                           , new AppMessageBox.stBoxState("ScaleStart", true)
            );
        }

        //===================================================
        /// <summary>
        /// 共通OK 共通エラー
        /// </summary>
        //===================================================
        private void CommonErrorPopUpSelOK()
        {
            // Hides the Normal front filter flag, then changes to the title room, the same target
            // as the common error path.
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

            // チュートリアルリトライ用の部屋にもどしてやる
            aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TITLE);
        }
    }
}
