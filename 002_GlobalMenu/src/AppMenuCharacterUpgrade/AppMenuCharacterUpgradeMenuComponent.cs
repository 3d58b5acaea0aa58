/*
 * Drives a character-upgrade menu. Requests addressed to REQUEST_NAME through AppRequestInfo first
 * set it up (InitFirst), then load one unit (Initialize). Initialize loads two asset bundles
 * tracked by an AppCounterReport group, and the panel is shown only when both callbacks have
 * returned. While the state in m_rno0 is Action, the slider and the plus, minus and max buttons
 * set m_consumeExp, the experience to spend, and each change reruns InitParameterPanel and
 * InitButtonActive so the preview and the buttons follow it. The upgrade button sends an
 * AppUpgradeUnitRequest; on success the before and after unit data go to the enhance gimmick,
 * whose end callback closes the menu and notifies the owner. Release undoes what InitFirst and
 * Initialize registered.
 */
using UnityEngine;

namespace AppMenuCharacterUpgrade {
    /// <summary>
    /// 人物Menuのコンポーネント
    /// </summary>
    public class AppMenuCharacterUpgradeMenuComponent : AppMonoBehaviourBaseMenuExtend {
        #region structure

        /// <summary>
        /// Menu設定用構造体
        /// </summary>
        public struct sSettingInfo {
            /// <summary>
            /// Camera to use for this menu, as passed in by the owner.
            /// </summary>
            public Camera cam;                          // Camera情報
            public GameObject parent;                   // 親のTransform
            public int panelDepth;                      // depth

            /// <summary>
            /// Owner callbacks, each called with this component: standbyPrg at the end of a
            /// successful InitFirst, backEndPrg from OnSelBackButton, and endPrg from
            /// OnDirectionEnd once the upgrade effect finishes.
            /// </summary>
            public OnStandby standbyPrg;                // Menu初期化完了
            public OnInitialized initializedPrg;        // Menu準備完了
            public OnSelectBackEnd backEndPrg;          // バックキー終了
            public OnSelectEnd endPrg;                  // 決定キー終了

            /// <summary>
            /// 設定情報のコピー
            /// </summary>
            /// <param name="info"></param>
            public void Set( sSettingInfo info ) {
                // Field-by-field copy. InitFirst uses it to overwrite m_settingInfo with the
                // struct unboxed from the request data.
                cam = info.cam;
                parent = info.parent;
                panelDepth = info.panelDepth;
                standbyPrg = info.standbyPrg;
                initializedPrg = info.initializedPrg;
                backEndPrg = info.backEndPrg;
                endPrg = info.endPrg;
            }
        }

        /// <summary>
        /// キャラクタ構造体構造体
        /// </summary>
        public struct sUnitDetailInfo {
            /// <summary>
            /// Holds unitData, which every level, experience and gold calculation in this menu
            /// reads.
            /// </summary>
            public AppStateInfo.stUnitInfo unitInfo;          // ユニット情報
            /// <summary>
            /// Handle and loaded data for the unit asset bundle. After a successful upgrade, its
            /// data is cast to GameObject and its UIAtlas is handed to the enhance effect.
            /// </summary>
            public AppMenuAssets.sAssetsLoadInfo assetInfo;   // アセットハンドリング
            /// <summary>
            /// Handle and loaded data for the face icon prefab, which InitIconPanel passes to
            /// AppMenuUnitFaceIcon.
            /// </summary>
            public AppMenuAssets.sAssetsLoadInfo iconAssetInfo;          // アイコンアセットハンドリング

            /// <summary>
            /// 設定情報のコピー
            /// </summary>
            /// <param name="info"></param>
            public void Set( sUnitDetailInfo info ) {
                // Copies all three members, so Initialize replaces the previous unit's info and
                // asset handles in one call.
                unitInfo = info.unitInfo;
                assetInfo = info.assetInfo;
                iconAssetInfo = info.iconAssetInfo;
            }

            /// <summary>
            /// 情報の初期化
            /// </summary>
            public void Clear() {
                // Clears each member, including the asset handles that OnFaceIconLoadEnd compares
                // against incoming handle ids.
                unitInfo.Clear();
                assetInfo.Clear();
                iconAssetInfo.Clear();
            }
        }

        #endregion

        #region define

        /// <summary>
        /// ステータスID
        /// </summary>
        public enum eStatusID {
            /// <summary>
            /// Stored in m_rno0 via SetRno. Normal path: Invalid to Standby (InitFirst), then
            /// WaitAssetsLoad (RequestAssets), then Action (InitializeAssetsComp). From Action it
            /// goes to ActionDetail and back, or to WaitSendTransmission, WaitDirection and back to
            /// Standby. The back key returns Action to Standby, and Release returns to Invalid.
            /// </summary>
            Invalid = 0,            // 無効
            Standby,                // 待機
            WaitAssetsLoad,         // アセットロード中
            Action,                 // アクション中
            ActionDetail,           // 詳細アクション中
            PopUpAction,            // ポップアップアクション中
            WaitSendTransmission,   // データ送信
            WaitDirection,          // 演出中
            MenuEnd,                // メニュー終了
        }

        /// <summary>
        /// リクエストID( Menu_RequestDefine.csのEventIDとの間に相当するものが存在する必要があります )
        /// </summary>
        public enum eRequestID {
            /// <summary>
            /// UpdateRequest casts reqInfo.detail.req_id to this enum, so these numeric values must
            /// match what senders put in the request.
            /// </summary>
            InitFirst = 0,          // 初回の初期化
            Initialize,             // 初期化用
            BackMenu,               // バックキー
        }

        /// <summary>
        /// アセットのロードID
        /// </summary>
        enum eAssetsLoadID {
            FaceIcon = 0,
        }

        /// <summary>
        /// ボタンのID
        /// </summary>
        public enum eButtonID {
            /// <summary>
            /// Values used as button ids when registering with AppButtonEventManager.
            /// OnSelectButton tells buttons apart by comparing GameObjects, not by these ids.
            /// </summary>
            Plus1 = 0,      // 1増やす
            Plus5,          // 5増やす
            PlusMax,        // 限界まで増やす
            Reset,          // リセットする
            Upgrade,        // 強化する
            Character,      // キャラクタ
            PopUp           = 100,  // ポップアップ
        }
        #endregion

        #region field

        /// <summary>
        /// リクエストの名称
        /// </summary>
        public const string      REQUEST_NAME = "AppMenuCharacterUpgradeMenuComponent";

        /// <summary>
        /// Root of the visible menu. It is hidden from InitFirst until the assets have loaded, and
        /// hidden again by SetDefault and at the start of the upgrade effect.
        /// </summary>
        [SerializeField]
        GameObject              m_rootPanelObj;     // ルートパネルのオブジェクト
        /// <summary>
        /// Plus and minus move the target level up or down by one level from the current selection.
        /// </summary>
        [SerializeField]
        AppButtonStyleComponent m_plusBtn;          // プラスボタン
        [SerializeField]
        AppButtonStyleComponent m_minusBtn;         // マイナスボタン
        /// <summary>
        /// Selects all the pooled experience the unit can take in one step.
        /// </summary>
        [SerializeField]
        AppButtonStyleComponent m_plusMaxBtn;       // 最大へボタン
        [SerializeField]
        AppButtonStyleComponent m_upgradeBtn;       // 強化ボタン
        [SerializeField]
        GameObject              m_iconParentObj;    // アイコン用の親
        [SerializeField]
        GameObject              m_parameterParentObj; // パラメータ用の親
        /// <summary>
        /// Maps positions between the unit's current level and its capped maximum level. Initialize
        /// sets SLIDER_STEP to the number of levels between them.
        /// </summary>
        [SerializeField]
        AppUISlider             m_sliderObj;        // スライダー

        sSettingInfo            m_settingInfo;      // 設定情報
        sUnitDetailInfo         m_unitInfo;         // ユニット情報

        /// <summary>
        /// Target experience for the pending upgrade. It is 0 when nothing is selected, is
        /// recomputed by the slider and buttons, and is sent as the added experience.
        /// </summary>
        int                     m_isFirstInit;      // 初回初期化
        int                     m_consumeExp;       // 消費経験値

        /// <summary>
        /// Created each time an upgrade is sent. It is read again on completion for the result pow
        /// and disposed in Release.
        /// </summary>
        AppUpgradeUnitRequest   m_request;          // リクエスト
        /// <summary>
        /// Copy of the unit taken just before sending, so the effect can show the state before the
        /// upgrade.
        /// </summary>
        AppUnitUserData         m_prevUnit;         // 送信前のユニット情報

        #endregion

        #region MonoBehaviour function

        /// <summary>
        /// 開始時の呼び出し
        /// </summary>
        void Start() {

        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update () {
            //リクエストの監視
            UpdateRequest();

            //ステータス毎の更新
            switch((eStatusID)m_rno0) {
                case eStatusID.WaitSendTransmission: {
                    }
                    break;
                case eStatusID.WaitDirection: {
                    }
                    break;
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void OnDestroy() {
            base.OnDestroy();
        }
        #endregion

        #region public function

        /// <summary>
        /// 破棄する
        /// </summary>
        public void Release() {
            //初期化の終了
            m_isInitialized = false;

            //実行パラメータの初期化
            SetRno( (int)eStatusID.Invalid );

            //ステートを破棄状態にする
            SetMenuStatusID( eMenuStatusID.Invalid );

            //ユニット情報の初期化
            m_prevUnit = null;
            // Resets the unit data and both asset handles, so a late asset callback from the
            // previous unit matches neither handle.
            m_unitInfo.Clear();

            //ボタンイベントの削除
            DeleteButtonEventGroup();

            //カウンターの破棄
            if( AppCounterReport.Instance().IsExistGroup( REQUEST_NAME ) ) {
                // Removes the counter group that InitFirst creates, so a later InitFirst can
                // create it again.
                AppCounterReport.Instance().DeleteGroup( REQUEST_NAME );
            }

            //リクエストの破棄
            if( null != m_request ) {
                // Disposes the last upgrade request, if any was sent.
                m_request.Dispose();
                m_request = null;
            }

            // Unregisters the back-key handler that InitFirst registered.
            GlobalMenu.AppGlobalMenu.ReleaseBackButtonEvent( OnSelBackButton );

            //拡張モジュールの破棄
            if( AppModuleGimmickEnhanceComponent.IsExistInstance()) {
                // Releases the enhance effect module if an instance exists, since a successful
                // upgrade uses it.
                AppModuleGimmickEnhanceComponent.GetInstance().Release();
            }
        }

        #endregion

        #region private function

        /// <summary>
        /// リクエストの更新
        /// </summary>
        private void UpdateRequest() {

            // A single struct filled by each Get. The loop drains every queued request for
            // REQUEST_NAME, so several can be handled in the same frame.
            AppRequestInfoFactory.stRequestInfo reqInfo = new AppRequestInfoFactory.stRequestInfo();

            //自分のリクエストを要求する
            while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref reqInfo)) {

                //リクエストIDで分岐
                switch ((eRequestID)reqInfo.detail.req_id) {
                    //初回の初期化
                    case eRequestID.InitFirst: {

                            //初回の初期化
                            InitFirst(reqInfo.detail.data);
                        }
                        // Initialize does nothing unless InitFirst has already moved the state to
                        // Standby, so in a queue, InitFirst must come before Initialize.
                        break;
                    //初期化
                    case eRequestID.Initialize: {

                            //初期化
                            Initialize(reqInfo.detail.data);
                        }
                        break;
                    //バックキー
                    case eRequestID.BackMenu: {

                        }
                        // A BackMenu request is taken off the queue but causes no action.
                        break;
                }
            }
        }

        /// <summary>
        /// 初回の初期化
        /// </summary>
        /// <param name="data"></param>
        public override void InitFirst( object data = null ) {

            //初期化が済んだ
            if( m_isInitialized ) {
                // Together with the Invalid check below, this makes repeated InitFirst requests
                // no-ops. m_isInitialized is set by Initialize and cleared by Release.
                return;
            }

            //ステートが無効状態
            if( (int)eStatusID.Invalid != m_rno0 ) {
                // Only a freshly created or released menu (state Invalid) may run first-time
                // setup.
                return;
            }

            //バックボタンのイベント登録
            GlobalMenu.AppGlobalMenu.Instance().RegistBackButtonEvent(OnSelBackButton);

            //ボタンイベントグループの作成
            InitButtonEventGroup();

            //スライダーのコールバックを監視
            SetSliderCallbackUserAction();

            //キャラクター設定情報の初期化
            m_settingInfo.Set((sSettingInfo)data);

            //アセットリクエスト用のカウンタ作成
            AppCounterReport.Instance().CreateGroup(REQUEST_NAME, OnEndAssetsLoad, 0 );

            //ルートメニューの初期化
            if (!InitFirstRootMenu()) {
                // If the root panel is missing, the state stays Invalid and standbyPrg is not
                // called. The back-key handler, button group, slider callback and counter group
                // stay registered.
                return;
            }
            
            //メニューの準備完了通知
            if (null != m_settingInfo.standbyPrg) {
                // Tells the owner this menu is ready to receive Initialize.
                m_settingInfo.standbyPrg( this );
            }

            //待機状態にする
            SetRno( (int)eStatusID.Standby );

            //メニューの状態をStandbyへ
            SetMenuStatusID( eMenuStatusID.Standby );
        }

        /// <summary>
        /// ルートメニューの初回初期化処理
        /// </summary>
        private bool InitFirstRootMenu() {

            // A missing root panel makes InitFirst stop before the menu reaches Standby.
            if (null == m_rootPanelObj) {
                return false;
            }

            //OFF
            m_rootPanelObj.SetActive(false);

            return true;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="data"></param>
        public override void Initialize( object data = null, cCallbackInfo callback = null ) {

            // 自分の管理外
            if( (int)eStatusID.Standby != m_rno0 ) {
                // Accepted only in Standby. Both InitFirst and a back-key exit leave the menu
                // there, so the same menu can be initialized again for another unit.
                return;
            }
            //メニューの表示
            GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
            // Sets the shared header for this screen: player info, help text from localized
            // message 513, phone info, and the main button hidden. OnSelBackDetail repeats these
            // calls when returning from the detail screen.
            GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 513 ) );
            GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
            GlobalMenu.AppGlobalMenu.Instance().HideMainButton();

            // Marks the menu initialized, which makes later InitFirst calls return early until
            // Release.
            m_isInitialized = true;

            //増減に使用する経験値
            m_consumeExp = 0;

            // Clearing before the copy resets the previous unit's handles and loaded data before
            // the new unit's data is copied in.
            m_unitInfo.Clear();
            // ここから初期化
            m_unitInfo.Set( (sUnitDetailInfo)data );

            //「NEW」を消す
            m_unitInfo.unitInfo.unitData.DropUnitNew();

            //メニューの状態をActiveへ
            SetMenuStatusID( eMenuStatusID.Active );

            //初期化
            int num = m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap() - m_unitInfo.unitInfo.unitData.GetLevel();

            // Until the tutorial step is finished, the collider on the slider's background is
            // disabled, which stops the user from dragging the slider to change the value.
            m_sliderObj.GetComponent<UISlider>().backgroundWidget.GetComponent<BoxCollider>().enabled = AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg");

            // num is the capped maximum level minus the current level. For example, level 10 with
            // a cap of 30 gives 20 steps, and a unit already at its cap gives 0.
            m_sliderObj.SLIDER_STEP = num;
            // Puts the slider at its start. The state is still Standby here, so
            // OnSliderChangeValue returns without changing m_consumeExp.
            m_sliderObj.SetValueToRate( 0.0f, 1.0f, 0.0f );
            m_sliderObj.Initialize();

            //リクエストの通知
            RequestAssets();

        }

        /// <summary>
        /// アセットの初期化
        /// </summary>
        private void InitializeAssetsComp() {

            // During the tutorial, a guide message (localized 3010) with an arrow is shown at
            // fixed screen positions before the panel appears.
            if( !AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") ) {
                //チュートリアルナビの表示
                aeList<string> msgs = new aeList<string>(32);
                msgs.Add( AppLocalize.GetInstance().GetMsg( 3010 ) );
                AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo( AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, msgs.ToArray(), new Vector3( -330.0f, -650.0f, 0.0f ) );
                AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo( true, AppModuleNavi.eArrowIconType.Default, new Vector3( 0.0f, -480.0f, 0.0f ), new Vector3( 0.0f, 0.0f, 90.0f ) );
                AppModuleNavi.ShowStayNavi( naviInfo, new AppModuleNavi.stFilterInfo( false ), arrowInfo );
            }

            //アイコンパネルの初期化
            InitIconPanel();

            //パラメータパネルの初期化
            InitParameterPanel();

            //ボタン制御
            InitButtonActive();

            //オブジェクトのスタート
            m_rootPanelObj.SetActive( true );

            //更新状態にする
            SetRno( (int)eStatusID.Action );
        }

        /// <summary>
        /// アイコンパネルの初期化
        /// </summary>
        private bool InitIconPanel() {

            //オブジェクトの確認
            if (null == m_iconParentObj) {
                // The caller ignores this return value, so the menu still becomes active without
                // an icon.
                return false;
            }

            //フェイスアイコンの取得
            AppMenuUnitFaceIcon faceIcon = m_iconParentObj.GetComponent<AppMenuUnitFaceIcon>();

            if (null == faceIcon) {
                return false;
            }

            AppMenuUnitFaceIcon.sSettingInfo initInfo;
            initInfo = new AppMenuUnitFaceIcon.sSettingInfo();
            initInfo.unitInfo = m_unitInfo.unitInfo;
            // This is null if the icon load failed, because OnFaceIconLoadEnd records data only
            // when a load succeeds.
            initInfo.iconObj = (GameObject)m_unitInfo.iconAssetInfo.data;

            //アイコンの初期化
            if (!faceIcon.InitItem(initInfo)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// パラメータパネルの初期化
        /// </summary>
        private bool InitParameterPanel() {

            //オブジェクトの確認
            if (null == m_parameterParentObj) {
                return false;
            }

            //パラメータの取得
            AppMenuCUParameterComponent parameterPanel = m_parameterParentObj.GetComponent<AppMenuCUParameterComponent>();

            if (null == parameterPanel) {
                return false;
            }

            //ユニット詳細パネルの初期化情報の作成
            AppMenuUnitParameterBase.sSettingInfo initInfo;
            // InitParameter receives m_consumeExp, so the panel previews the unit after spending
            // that much experience. It is rebuilt after every change to the selection.
            initInfo = new AppMenuUnitParameterBase.sSettingInfo();
            initInfo.unitInfo = m_unitInfo.unitInfo;

            //初期化
            parameterPanel.InitParameter(initInfo, m_consumeExp);

            return true;
        }

        /// <summary>
        /// ボタンのアクティブ制御
        /// </summary>
        private void InitButtonActive() {

            // Every button starts disabled, and only the checks below turn one on.
            bool isPlusActive = false;
            bool isMinusActive = false;

            bool isPlusMaxActive = false;
            bool isUpgradeActive = false;


            // During the tutorial, only the max and upgrade buttons are considered. Max is on
            // while nothing is selected, and upgrade is on once experience is selected, so the
            // user is led from max to upgrade.
            if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
                isUpgradeActive = (m_consumeExp > 0);
                isPlusMaxActive = (m_consumeExp <= 0);
            } else {
                int offset;
                // level is how many levels m_consumeExp would add to the unit. The offset output
                // is not used here.
                int level = AppModuleCalcExpAndGoldHelper.CalcAddLevelFromCertainExp(m_consumeExp, out offset, m_unitInfo.unitInfo.unitData);
                AppModuleCalcExpAndGoldHelper.stUpgradeInfo info;
                info = new AppModuleCalcExpAndGoldHelper.stUpgradeInfo();

                // info describes the most the pooled experience can do for this unit.
                // able_consume_exp is the amount that could be spent.
                info = AppModuleCalcExpAndGoldHelper.GetUpgradeInfoByExp(AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit(), m_unitInfo.unitInfo.unitData);

                //プラスボタンの表示の確認
                if (null != m_plusBtn) {
                    // Plus is on while one more level still fits under the cap. For example, level
                    // 10 with 2 levels selected and a cap of 13 gives 13 <= 13, which is on; with
                    // 3 levels selected it gives 14, which is off.
                    if (m_unitInfo.unitInfo.unitData.GetLevel() + level + 1 <= m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap()) {
                        isPlusActive = true;
                    }
                }

                //マイナスボタンの表示の確認
                if (null != m_minusBtn) {
                    // The current level appears on both sides, so this reduces to level >= 1:
                    // minus is on once at least one level is selected.
                    if (m_unitInfo.unitInfo.unitData.GetLevel() + level - 1 >= m_unitInfo.unitInfo.unitData.GetLevel()) {
                        isMinusActive = true;
                    }
                }

                //最大へボタンの表示の確認
                if (null != m_plusMaxBtn) {
                    // Max is on when the pool can spend something and the current selection is not
                    // already that full amount.
                    if (0 != info.able_consume_exp && info.able_consume_exp != m_consumeExp) {
                        isPlusMaxActive = true;
                    }
                }

                //強化ボタンの表示の確認
                if (null != m_upgradeBtn) {
                    // Upgrade is on when some experience is selected, the pool can spend
                    // something, and the selection does not exceed what the pool can spend.
                    if (0 != m_consumeExp && 0 != info.able_consume_exp && info.able_consume_exp >= m_consumeExp) {
                        isUpgradeActive = true;
                    }
                }
            }

            //プラスボタン
            AppModuleSpriteHelper.SetButtonActive(m_plusBtn.GetSprite(0).gameObject, isPlusActive);
            // Plus and minus toggle their first sprite, while max and upgrade toggle their whole
            // GameObject. Each button also gets the Positive or Negative color to match.
            if (!isPlusActive) {
                m_plusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
            }else {
                m_plusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
            }

            //マイナスボタン
            AppModuleSpriteHelper.SetButtonActive(m_minusBtn.GetSprite(0).gameObject, isMinusActive);
            if (!isMinusActive) {
                m_minusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
            }else {
                m_minusBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
            }

            //限界へボタン
            AppModuleSpriteHelper.SetButtonActive(m_plusMaxBtn.GetGameObject(), isPlusMaxActive);
            if (!isPlusMaxActive) {
                m_plusMaxBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
            }else {
                m_plusMaxBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
            }

            //強化ボタン
            AppModuleSpriteHelper.SetButtonActive(m_upgradeBtn.GetGameObject(), isUpgradeActive);
            if (!isUpgradeActive) {
                m_upgradeBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Negative, false);
            }else {
                m_upgradeBtn.SetButtonModeColor(AppButtonStyleComponent.eButtonMode.Positive, false);
            }
        }

        /// <summary>
        /// ボタングループの作成
        /// </summary>
        private void InitButtonEventGroup() {

            //グループの新規
            if( !AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu ) ) {
                // The group for this menu's priority is created only if none exists yet. It sends
                // taps to OnSelectButton and long presses to OnLongPressButton.
                AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu, OnSelectButton, OnLongPressButton, 0.6f );
            }

            //強化ボタン
            if( null != m_upgradeBtn ) {
                // Each button is registered only if its reference is set.
                AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu, (int)eButtonID.Upgrade, m_upgradeBtn.GetGameObject() );
            }

            //プラスボタン
            if( null != m_plusBtn ) {
                AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu, (int)eButtonID.Plus1, m_plusBtn.GetGameObject() );
            }

            //マイナスボタン
            if( null != m_minusBtn ) {
                // The minus button is registered with the Plus5 id. Dispatch in OnSelectButton
                // matches its GameObject, so the id does not choose the branch.
                AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu, (int)eButtonID.Plus5, m_minusBtn.GetGameObject() );
            }

            //最大へボタン
            if (null != m_plusMaxBtn) {
                AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu, (int)eButtonID.PlusMax, m_plusMaxBtn.GetGameObject());
            }

            //キャラクタボタン
            if( null != m_iconParentObj ) {
                // The icon parent is registered so that a long press on the face icon can open the
                // character detail screen.
                AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu, (int)eButtonID.Character, m_iconParentObj );
            }          
        }

        /// <summary>
        /// スライダーのコールバックの設定
        /// </summary>
        private void SetSliderCallbackUserAction() {
            //コールバック指定を初期化する
            m_sliderObj.ON_CHANGE.Clear();

            //ユーザー操作で値が変更された時に呼ばれる関数の登録
            m_sliderObj.ON_CHANGE.Add( new EventDelegate( OnSliderChangeValue ) );
        }

        /// <summary>
        /// コールバックの設定
        /// </summary>
        private void SetSliderCallbackDirectValue() {
            //コールバック指定を初期化する
            m_sliderObj.ON_CHANGE.Clear();

            //関数の呼び出しで値が変更された時に呼ばれる関数の登録
            m_sliderObj.ON_CHANGE.Add( new EventDelegate( OnSliderChangeDirectValue ) );
        }

        /// <summary>
        /// ボタンイベントグループの削除
        /// </summary>
        private void DeleteButtonEventGroup() {

            //グループの削除
            AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.CharacterUpgradeMenu );
        }

        /// <summary>
        /// 値の変更部分のコールバック
        /// </summary>
        private void OnSliderChangeValue() {

            // Ignored outside Action, which includes the SetValueToRate call in Initialize and any
            // change made while the detail screen or a request is active.
            if( (int)eStatusID.Action != m_rno0 || ( null == m_parameterParentObj ) ) {
                return;
            }

            //レートの取得
            float rate = 0;
            // Converts the slider position into a value between the current level and the capped
            // maximum. It is truncated to an int target level below. For example, current level 10
            // and a value of 20.7 gives a target of level 20, and the experience needed to go from
            // 10 to 20.
            m_sliderObj.GetRateToValue(   m_unitInfo.unitInfo.unitData.GetLevel(),
                                          m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap(),
                                          ref rate);

            //指定したレベルにするために必要な経験値を取得
            m_consumeExp = AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel(m_unitInfo.unitInfo.unitData.GetLevel(), (int)rate, m_unitInfo.unitInfo.unitData);

            //パラメタパネルの再初期化
            InitParameterPanel();

            //アクティブの設定
            InitButtonActive();
        }

        /// <summary>
        /// 値の変更部分のコールバック
        /// </summary>
        private void OnSliderChangeDirectValue() {
        }

        /// <summary>
        /// ボタン選択時のコールバック
        /// </summary>
        /// <param name="button"></param>
        private void OnSelectButton(GameObject button) {

            //更新状態ではない
            if( (int)eStatusID.Action != m_rno0 ) {
                // Taps count only in Action, so buttons do nothing while assets load, a request is
                // sent, or the effect plays.
                return;
            }

            //指定されたオブジェクトがNoneだった
            if ((null == button)) {
                // Button events with no GameObject are ignored.
                return;
            }

            // Without the parameter panel, none of the previews below can be refreshed, so the tap
            // is ignored.
            if ((null == m_parameterParentObj)) {
                return;
            }

            int offset;
            // level is the number of levels the current selection adds. Plus and minus step from
            // current level + level by one.
            int level = AppModuleCalcExpAndGoldHelper.CalcAddLevelFromCertainExp(m_consumeExp, out offset, m_unitInfo.unitInfo.unitData);

            //プラスボタン
            if ( m_plusBtn.GetGameObject().Equals(button)) {

                //無理やり値を変えた時のイベントを取り除く
                SetSliderCallbackDirectValue();

                //経験値の増やしかた
                m_consumeExp = AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel(m_unitInfo.unitInfo.unitData.GetLevel(), m_unitInfo.unitInfo.unitData.GetLevel() + level + 1, m_unitInfo.unitInfo.unitData);

                //スライダーの値を設定
                m_sliderObj.SetValueToRate(m_unitInfo.unitInfo.unitData.GetLevel(), m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap(), m_unitInfo.unitInfo.unitData.GetLevel() + level + 1);

                //イベントを再び登録
                SetSliderCallbackUserAction();

                //パラメタパネルの再初期化
                InitParameterPanel();

                //アクティブの設定
                InitButtonActive();
            }
            //マイナスボタン
            else if ( m_minusBtn.GetGameObject().Equals(button)) {

                // While the slider is moved from code, the user-action callback is swapped for an
                // empty one so OnSliderChangeValue does not recompute m_consumeExp from the
                // truncated slider level. It is restored right after.
                SetSliderCallbackDirectValue();

                //今のアップグレードレベルより減らしレベルが大きい場合は限界まで減らす
                if (m_unitInfo.unitInfo.unitData.GetLevel() + level - 1 <= m_unitInfo.unitInfo.unitData.GetLevel()) {
                    // With one level or fewer selected, minus resets to no selection. For example,
                    // level = 1 gives current + 0 <= current, so m_consumeExp becomes 0 and the
                    // slider goes back to its start.
                    m_consumeExp = 0;
                    //減らせないので０消費に
                    m_sliderObj.SetValueToRate(0.0f, 1.0f, 0.0f);
                } else {
                    //減らせるなら減らす
                    m_consumeExp = AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel(m_unitInfo.unitInfo.unitData.GetLevel(), m_unitInfo.unitInfo.unitData.GetLevel() + level - 1, m_unitInfo.unitInfo.unitData);

                    //スライダーの値を設定
                    m_sliderObj.SetValueToRate(m_unitInfo.unitInfo.unitData.GetLevel(), m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap(), m_unitInfo.unitInfo.unitData.GetLevel() + level - 1);
                }
                //イベントを再び登録
                SetSliderCallbackUserAction();

                //パラメタパネルの再初期化
                InitParameterPanel();

                //アクティブの設定
                InitButtonActive();
            }
            // 限界へボタン
            else if (m_plusMaxBtn.GetGameObject().Equals(button)) {

                // Max spends all the pooled experience the unit can take (able_consume_exp).
                // Around the SetValueToRate call, which gets the fractional value able_level +
                // remain_exp_rate, the slider type is switched to Normal and then restored to
                // StepRate.
                AppModuleCalcExpAndGoldHelper.stUpgradeInfo info;
                info = new AppModuleCalcExpAndGoldHelper.stUpgradeInfo();

                //経験値増やす量として設定する数値を取得
                info = AppModuleCalcExpAndGoldHelper.GetUpgradeInfoByExp(AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit(), m_unitInfo.unitInfo.unitData);

                //経験値を設定
                m_consumeExp = info.able_consume_exp;

                //イベントの設定の削除
                SetSliderCallbackDirectValue();

                //スライダー自体をNormalにする
                m_sliderObj.TYPE = AppUISlider.eSliderType.Normal;

                //スライダーの値を設定
                m_sliderObj.SetValueToRate(m_unitInfo.unitInfo.unitData.GetLevel(), m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap(), info.able_level + info.remain_exp_rate);

                //イベントを再び登録
                SetSliderCallbackUserAction();

                //スライダー自体をStepRateにする
                m_sliderObj.TYPE = AppUISlider.eSliderType.StepRate;

                //パラメタパネルの再初期化
                InitParameterPanel();

                //アクティブの設定
                InitButtonActive();

                // During the tutorial, a second guide message (localized 3011) with an arrow is
                // shown once max has been pressed.
                if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
                    //チュートリアルナビの表示
                    aeList<string> msgs = new aeList<string>(32);
                    msgs.Add(AppLocalize.GetInstance().GetMsg(3011));
                    AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo(AppModuleNavi.eNaviIconType.CharacterA, AppModuleNavi.eNaviMessageType.Right, msgs.ToArray(), new Vector3(-330.0f, -250.0f, 0.0f));
                    AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(true, AppModuleNavi.eArrowIconType.Default, new Vector3(0.0f, -450.0f, 0.0f), new Vector3(0.0f, 0.0f, -90.0f));
                    AppModuleNavi.ShowStayNavi(naviInfo, new AppModuleNavi.stFilterInfo(false), arrowInfo);
                }
            }
            // 強化ボタン　→  サーバへリクエスト送信
            else if (m_upgradeBtn.GetGameObject().Equals(button)) {

                //経験値が一切かわっていないため、ボタンが退かせない。念の為。
                if (m_consumeExp == 0) {
                    // Shows localized message 514 and sends nothing when no experience is
                    // selected.
                    AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( 514 ), new AppMessageBox.stButton( null, AppMessageBox.stButton.eType.OK, false ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
                    return;
                }

                //限界値を超えている場合は選択が出来ません
                if (m_unitInfo.unitInfo.unitData.GetLevel() >= m_unitInfo.unitInfo.unitData.GetLevelMaxWithCap()) {
                    // Shows localized message 512 and sends nothing when the unit is already at
                    // its capped maximum level.
                    AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg( 512 ), new AppMessageBox.stButton( null, AppMessageBox.stButton.eType.OK, false ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
                    return;
                }

                if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
                    // The tutorial guide is hidden before the request starts.
                    AppModuleNavi.HideStayNavi();
                }

                //サーバへアップグレードリクエストを送信する。
                RequestDataTransmission();
            }
        }

        /// <summary>
        /// ボタン長押し時のコールバック
        /// </summary>
        /// <param name="button"></param>
        private void OnLongPressButton(GameObject button) {
            //更新状態ではない
            if ((int)eStatusID.Action != m_rno0) {
                // Long presses count only in Action, like taps.
                return;
            }

            //指定されたオブジェクトがNoneだった
            if ((null == button)) {
                return;
            }

            if ((null == m_parameterParentObj)) {
                return;
            }

            if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg")) {
                // Long presses do nothing until the tutorial step is finished.
                return;
            }

            //キャラクター
            if( m_iconParentObj.Equals(button) ) {
                // A long press on the face icon hides this menu, switches to ActionDetail, and
                // asks the root upgrade component to open the character detail screen. The detail
                // screen's back callback is OnSelBackDetail, which brings this menu back.
                AppMenuUnitFaceIcon faceIcon = button.GetComponent<AppMenuUnitFaceIcon>();
                if (null != faceIcon) {
                    SetActive(false);
                    SetRno((int)eStatusID.ActionDetail);

                    AppMenuCharacterUpgradeRootComponent.sCharacterDetailInfo detailInfo;
                    detailInfo = new AppMenuCharacterUpgradeRootComponent.sCharacterDetailInfo();
                    detailInfo.unit = faceIcon.GetUnitInfo();
                    detailInfo.callback = new cCallbackInfo();
                    detailInfo.callback.onSelBackEnd = OnSelBackDetail;
                    // The request is queued under the root component's name, so that component
                    // handles it, not this one.
                    AppRequestInfo.Instance().Add(
                        REQUEST_NAME,
                        "AppMenuCharacterUpgradeRootComponent",
                        (int)AppMenuCharacterUpgradeRootComponent.eRequestID.TransCharacterDetail,
                        detailInfo);
                }
            }
        }

        /// <summary>
        /// メニューの終了
        /// </summary>
        public bool SetDefault() {
            // Only hides the root panel. It always returns true.
            if( null != m_rootPanelObj ) {
                m_rootPanelObj.SetActive( false);
            }
            return true;
        }

        /// <summary>
        /// バックキー選択時
        /// </summary>
        private void OnSelBackButton() {

            eStatusID enStatusID = (eStatusID)m_rno0;
            //更新中では無い
            if (eStatusID.Action != enStatusID) {
                // The back key works only in Action, so it is ignored while loading, sending,
                // playing the effect, or showing the detail screen.
                return;
            }

            SetRno((int)eStatusID.Standby);

            //ステートを待機状態にする
            SetMenuStatusID(eMenuStatusID.Standby);

            //メニューを閉じる
            SetDefault();

            // Shows again the main button that Initialize hid.
            GlobalMenu.AppGlobalMenu.Instance().ShowMainButton();

            //メニュー管理へバックキー選択の終了通知
            if (null != m_settingInfo.backEndPrg) {
                // Tells the owner the menu closed through the back key.
                m_settingInfo.backEndPrg(this);
            }
        }

        /// <summary>
        /// Runs when the character detail screen closes. It acts only if this menu is still in
        /// ActionDetail, restores the header that Initialize set, and re-enables the menu in
        /// Action.
        /// </summary>
        private void OnSelBackDetail(object data = null) {
            eStatusID enStatusID = (eStatusID)m_rno0;

            //更新状態ではない
            if (eStatusID.ActionDetail != enStatusID) {
                return;
            }

            GlobalMenu.AppGlobalMenu.Instance().ShowPlayerInfo();
            GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg(513));
            GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();
            GlobalMenu.AppGlobalMenu.Instance().HideMainButton();

            SetActive(true);
            SetRno((int)eStatusID.Action);
        }

        /// <summary>
        /// 演出の終了
        /// </summary>
        private void OnDirectionEnd() {

            //状態を待機状態にする
            SetRno((int)eStatusID.Standby);

            //ステートを待機状態にする
            SetMenuStatusID(eMenuStatusID.Standby);

            //メニューを閉じる
            SetDefault();

            //メニュー管理へ決定キー選択の終了通知
            if( null != m_settingInfo.endPrg ) {
                // Reached through func_end once the enhance effect finishes. It leaves the menu in
                // Standby with the panel hidden, and notifies the owner through endPrg instead of
                // backEndPrg.
                m_settingInfo.endPrg( this );
            }
        }
        #endregion

        #region request

        /// <summary>
        /// データ送受信
        /// </summary>
        private void RequestDataTransmission() {

            //サーバへの接続待ち
            SetRno( (int)eStatusID.WaitSendTransmission );

            //フロントフィルターのON
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

            //需要情報の取得
            AppModuleCalcExpAndGoldHelper.stUpgradeInfo info;
            // The gold cost comes from the selected experience (m_consumeExp), not from the whole
            // pool.
            info = new AppModuleCalcExpAndGoldHelper.stUpgradeInfo();
            info = AppModuleCalcExpAndGoldHelper.GetUpgradeInfoByExp(m_consumeExp, m_unitInfo.unitInfo.unitData);

            //リクエストの生成
            m_request = new AppUpgradeUnitRequest();
            // The request carries the experience to add, the gold to use, and the user's unit id.
            m_request.SetAddExp(m_consumeExp);
            m_request.SetUseGold(info.able_consume_gold);
            m_request.SetUserUnitId(m_unitInfo.unitInfo.unitData.GetUserUnitId());

            //リクエストの投入
            m_prevUnit = null;
            // This copy is taken before sending, so before_data still shows the old level after
            // the response. after_data is looked up again on completion.
            m_prevUnit = new AppUnitUserData();
            m_prevUnit.CopyFrom(m_unitInfo.unitInfo.unitData);

            // m_rno1 keeps the sequencer's id for this request, which OnDataTransmissionComp uses
            // to fetch the result.
            m_rno1 = AppMenuReqHttpSequencer.Instance().Request(m_request, AppHttpSequencer.eSequenceType.Default, OnDataTransmissionComp, true);
        }

        /// <summary>
        /// データ送信
        /// </summary>
        private void OnDataTransmissionComp() {

            //フロントフィルターのOFF
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

            AppMenuReqHttpSequencer.sReqInfo data;
            // Looks up the finished request by the id saved in RequestDataTransmission.
            AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out data);

            // On error, the state stays WaitSendTransmission and no effect is started. Each error
            // branch either changes room right away or shows a box whose OK handler changes room.
            if (data.httpInfo.httpSeq.IsError()) {

                if ( CheckCommonErrorCode(data)) {
                    return;
                } else  if( aeHttpResult.eCode.E0434.ToString() == data.httpInfo.httpSeq.GetErrCode() ) {
                    // エラー表示
                    string header = string.Format(AppLocalize.GetInstance().GetMsg(1625), "");
                    // E0434 shows localized message 1625, formatted with an empty argument.
                    AppMessageBox.ShowOK( string.Empty, header, new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
                } else  if( aeHttpResult.eCode.E0438.ToString() == data.httpInfo.httpSeq.GetErrCode() ) {
                    // エラー表示
                    AppMessageBox.ShowOK( string.Empty, AppLocalize.GetInstance().GetMsg(512), new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
                } else {
                    // Any other error shows localized message 1901, formatted with the error code.
                    CommonErrorPopUp( data );
                }
                return;
            }

            //演出待ち
            SetRno((int)eStatusID.WaitDirection);

            //ルートメニュー
            (m_rootPanelObj).SetActive(false);

            //演出情報の作成
            AppModuleGimmickEnhanceComponent.stEnhanceInfo info;
            info = new AppModuleGimmickEnhanceComponent.stEnhanceInfo();
            int mode = 0;

            // The effect mode follows the result pow. The normal, super and super2 constants give
            // 1, 2 and 3, and any other pow leaves 0.
            if ( AppModuleConstHelper.GetNomalResPow() == m_request.GetResult().GetPow() ) {
                mode = 1;
            } else if ( AppModuleConstHelper.GetSuperResPow() == m_request.GetResult().GetPow() ) {
                mode = 2;
            } else if ( AppModuleConstHelper.GetSuper2ResPow() == m_request.GetResult().GetPow() ) {
                mode = 3;
            }
            info.mode = mode;
            info.add_exp = m_consumeExp;
            info.func_end = OnDirectionEnd;
            // Casts the loaded unit asset to GameObject and takes its UIAtlas for the effect.
            info.atlas = ((GameObject)m_unitInfo.assetInfo.data).GetComponent<UIAtlas>();
            info.before_data = m_prevUnit;
            // The unit's state after the upgrade is read again from user data by master data,
            // while before_data is the snapshot taken before sending.
            info.after_data = AppModuleUnitHelper.GetUnitUserData( m_unitInfo.unitInfo.unitData.GetMasterData() );

            //モジュール
            AppModuleGimmickEnhanceComponent.GetInstance().Prepare(info);
        }
        #endregion

        #region common response

        /// <summary>
        /// 共通レスポンスエラー
        /// </summary>
        /// <param name="data"></param>
        private bool CheckCommonErrorCode( AppMenuReqHttpSequencer.sReqInfo data ) {
            // Returns true only for INNER_RES_TO_TITLE, after changing to room 24. The caller then
            // stops its error handling.
            if( aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() == data.httpInfo.httpSeq.GetErrCode() ) {
                //タイトルへ遷移する
                aeRoomManager.GetInstance().ChangeRoom( 24 );
                return true;
            }
            return false;
        }

        /// <summary>
        /// 共通レスポンスエラー
        /// </summary>
        /// <param name="data"></param>
        private void CommonErrorPopUp( AppMenuReqHttpSequencer.sReqInfo data ) {
            // The error code is inserted into localized message 1901. Pressing OK leads to
            // CommonErrorPopUpSelOK.
            string header = string.Format( AppLocalize.GetInstance().GetMsg( 1901 ), data.httpInfo.httpSeq.GetErrCode() );
            AppMessageBox.ShowOK( string.Empty, header, new AppMessageBox.stButton( CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false ), new AppMessageBox.stBoxState( "ScaleStart", true ) );
        }

        /// <summary>
        /// 共通レスポンスエラー
        /// </summary>
        private void CommonErrorPopUpSelOK() {
            //フロントフィルターのOFF
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );
            //タイトルへ遷移する
            aeRoomManager.GetInstance().ChangeRoom( 24 );
        }
        #endregion

        #region assets

        /// <summary>
        /// アセットのリクエスト
        /// </summary>
        private void RequestAssets() {

            //フロントフィルターのON
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

            //カウンタのストップ
            AppCounterReport.Instance().SetNotReport(REQUEST_NAME, true);

            //アイコンアセットのリクエスト
            AppCounterReport.Instance().Add(REQUEST_NAME);
            // The counter is raised before each of the two requests, so OnEndAssetsLoad fires only
            // after both callbacks have subtracted. Reporting is suspended while the requests are
            // added and resumed at the end.
            m_unitInfo.iconAssetInfo.handle = AppAssetBundleManager.RequestUnitIcon< GameObject >( m_unitInfo.unitInfo.unitData.GetMasterData(), OnFaceIconLoadEnd< GameObject >, false, false );

            //ユニットアセットのリクエスト
            AppCounterReport.Instance().Add(REQUEST_NAME);
            // The unit asset uses the same callback as the icon. OnFaceIconLoadEnd tells them
            // apart by the returned handle id.
            m_unitInfo.assetInfo.handle = AppAssetBundleManager.RequestUnit< GameObject >( m_unitInfo.unitInfo.unitData.GetMasterData(), OnFaceIconLoadEnd< GameObject >, false, false );

            //アセットロード待ちにする
            SetRno((int)eStatusID.WaitAssetsLoad);

            //カウンタのスタート
            AppCounterReport.Instance().SetNotReport(REQUEST_NAME, false);
            // Reporting is turned back on, so the counter group can now call OnEndAssetsLoad.
            AppAssetBundleManager.GetInstance().RunningLocalCache();
        }

        /// <summary>
        /// フェイスアイコンアセットロード終了
        /// </summary>
        /// <param name="data"></param>
        /// <param name="handle_id"></param>
        /// <param name="state"></param>
        /// <param name="error"></param>
        private void OnFaceIconLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error ) {

            // Only a load that reached End is recorded; a failed one is still subtracted from the
            // counter.
            if( aeAssetBundleManager.eDownLoadState.Success != state ) {
                // The error is logged and the counter is still lowered, so the menu continues with
                // the failed asset missing.
                aeDebug.Log( error );
                AppCounterReport.Instance().Sub(REQUEST_NAME);
                return;
            }

            // The handle id decides which asset slot is filled. A handle matching neither slot
            // only lowers the counter.
            if( m_unitInfo.iconAssetInfo.handle == handle_id ) {
                //アイコンデータの記録
                m_unitInfo.iconAssetInfo.data = (object)data as GameObject;

            } else if( m_unitInfo.assetInfo.handle == handle_id ) {
                //アセットデータの記録
                m_unitInfo.assetInfo.data = (object)data as GameObject;
            }

            //リクエストが終了した
            AppCounterReport.Instance().Sub(REQUEST_NAME);
        }

        /// <summary>
        /// アセットのロード終了
        /// </summary>
        private void OnEndAssetsLoad() {

            //フロントフィルターのOFF
            GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

            //アセットの初期化へ
            InitializeAssetsComp();
        }
        #endregion 
    }
}
