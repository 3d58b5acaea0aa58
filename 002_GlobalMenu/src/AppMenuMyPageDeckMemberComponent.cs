/*
 * Shows the current deck's members as unit panels on my page. Initialize stores the owner's
 * callbacks, recreates the MyPageDeck button group and fetches the current deck. UpdateInfoAssets
 * rebuilds m_unit_list and requests each unit's asset bundles; OnEndUnitAssetsLoad stores each
 * loaded object by its handle, and OnEndAssetsLoad fills the panels and sends event 0 to the
 * owner. UpdateDeckInfo refreshes unit data in place without reloading assets. A tap or long press
 * on a panel sends the unit to the owner through onEvent with req_id 1 or 2, and a tap also waits
 * in ActionPopup until OnEvent gets EndPopup.
 */
using System.Collections.Generic;
using UnityEngine;
//==============================================
/*! @brief   マイページデッキメンバークラス
*/
//==============================================
public class AppMenuMyPageDeckMemberComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    //! リクエスト登録名
    public const string REQUEST_NAME = "AppMenuMyPageDeckMemberComponent";

    //! ステータス情報
    enum eStatusID : int
    {
        /// <summary>
        /// Button input is handled only in Action; ActionPopup blocks taps and long presses until
        /// an EndPopup event returns to Action.
        /// </summary>
        Invalid = 0,

        Initialized,                //!< 初期化完了
        WaitAssetsLoad,             //!< アセット取得中
        Action,                     //!< アクション中
        ActionPopup,                //!< アクション中（確認ポップアップ）
        EndMenu,                    //!< メニュー終了
    }

    //! ボタンID
    private enum eButtonID : int
    {
        /// <summary>
        /// A panel's button priority is Unit1 plus its index, so button ids follow the order of
        /// UNIT_PANEL.
        /// </summary>
        Unit1 = 0,
        Unit2,
        Unit3,
    }

    //! イベントID
    public enum eEventID : int
    {
        /// <summary>
        /// Sent back by the owner to OnEvent when the popup opened by a tap has closed.
        /// </summary>
        EndPopup = 0,
    }

    //! 設定情報
    public struct sSettingInfo
    {
        public cCallbackInfo callback;

        /// <summary>
        /// Creates the callback object on first use and then fills it through its own Set, so the
        /// instance is reused on later calls.
        /// </summary>
        public void Set(sSettingInfo info)
        {
            if (callback == null) {
                callback = new cCallbackInfo();
            }
            callback.Set(info.callback);
        }
    }

    //! ユニット情報
    public struct sUnitInfo
    {
        /// <summary>
        /// unitDispInfo carries the unit data and its texture asset handle and object;
        /// iconAssetsInfo is requested only under a condition in RequestDeckAssets; isLeader is
        /// true for index 0.
        /// </summary>
        public AppStateInfo.stUnitDispInfo unitDispInfo;
        public AppMenuAssets.sAssetsLoadInfo iconAssetsInfo;
        public bool isLeader;

        public void Set(sUnitInfo info)
        {
            unitDispInfo.Set(info.unitDispInfo);
            iconAssetsInfo.Set(info.iconAssetsInfo);
            isLeader = info.isLeader;
        }
    }

    //! オブジェクト
    [SerializeField]
    GameObject ROOT_PANEL;                      // ルートパネル
    /// <summary>
    /// Panel i shows m_unit_list[i] and is matched to button presses by index.
    /// </summary>
    [SerializeField]
    AppMenuMyPageDeckUnitPanelComponent[] UNIT_PANEL;   // ユニットパネル

    //! 設定情報
    sSettingInfo m_setting_info;

    // デッキ情報
    AppDeckUserData m_deck_user_data;
    /// <summary>
    /// Built by RequestDeckAssets in deck order, starting with room for 32 entries; the list is
    /// kept across updates.
    /// </summary>
    aeList<sUnitInfo> m_unit_list;

    // 表示アイテム
    int m_sel_unit_index;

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

        // Each panel removes its own button registration before the whole MyPageDeck group is
        // deleted.
        if (null != UNIT_PANEL)
        {
            for (int i = 0; i < UNIT_PANEL.Length; ++i)
            {
                if (UNIT_PANEL[i] == null)
                {
                    continue;
                }
                UNIT_PANEL[i].Release();
            }
        }
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.MyPageDeck);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    //--------------------------------------------------------
    // @brief 初期化
    // @param： info      セットアップ情報
    //--------------------------------------------------------
    public bool Initialize(sSettingInfo info)
    {
        do {
            if(ROOT_PANEL == null){
                break;
            }

            m_setting_info.Set(info);

            // Any group left from an earlier Initialize is deleted first so that CreateGroup
            // starts with no stale buttons.
            if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.MyPageDeck)) {
                AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.MyPageDeck);
            }
            AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.MyPageDeck, OnSelButton, OnLongPressButton, 0.6f);

            // The selection goes back to the first unit on every Initialize.
            m_sel_unit_index = 0;

            // デッキ情報の取得
            if(!InitDeckInfo())
                break;

            // The panel stays hidden until OnShow, which also enters Action.
            ROOT_PANEL.SetActive(false);
            SetRno((int)eStatusID.Initialized);

            return true;
        }
        while(false);

        return false;
    }

    //--------------------------------------------------------
    // @brief デッキ情報の初期化
    //--------------------------------------------------------
    bool InitDeckInfo()
    {
        AppUserData userdata = AppApplicationManager.GetUserDataInstance();
        if(null == userdata) {
            return false;
        }
        // The current deck is fetched again on each call, so later updates follow deck changes
        // made elsewhere.
        m_deck_user_data = userdata.GetCurDeck();
        if(null == m_deck_user_data) {
            return false;
        }
        // The list is created only once and kept, so its contents survive this call.
        if(m_unit_list == null) {
            m_unit_list = new aeList<sUnitInfo>(32);
        }

        return true;
    }

    //--------------------------------------------------------
    // @brief ユニットパネルの初期化
    // @param： index       インデックス
    //--------------------------------------------------------
    bool InitUnitPanel(int index)
    {
        do {
            if(m_unit_list == null)
                break;

            // Bounds are checked against both the unit list and the panel array; an index past
            // either returns false.
            if(m_unit_list.GetCount() <= index)
                break;

            if(UNIT_PANEL.Length <= index)
                break;

            if(UNIT_PANEL[index] == null)
                break;

            AppMenuMyPageDeckUnitPanelComponent.sSettingInfo info = new AppMenuMyPageDeckUnitPanelComponent.sSettingInfo();
            info.gpPri = (int)AppBtnEventGpPri.ePri.MyPageDeck;
            // Example: index 2 gives Unit1 + 2, which is Unit3.
            info.btnPri = (int)eButtonID.Unit1 + index;
            info.unitInfo.Set(m_unit_list[index].unitDispInfo);
            info.isLeader = m_unit_list[index].isLeader;

            return UNIT_PANEL[index].Initialize(info);
        }
        while(false);

        return false;
    }

    //--------------------------------------------------------
    // @brief デッキ情報更新（周辺アセットとともに）
    //--------------------------------------------------------
    public bool UpdateInfoAssets()
    {
        // The status becomes WaitAssetsLoad before any check, so it is set even when this returns
        // false.
        SetRno((int)eStatusID.WaitAssetsLoad);

        // デッキ情報の取得
        if(!InitDeckInfo())
            return false;

        // デッキ周辺の取得開始
        if(!RequestDeckAssets())
            return false;

        return true;
    }

    //--------------------------------------------------------
    // @brief デッキ情報更新
    //--------------------------------------------------------
    public bool UpdateDeckInfo()
    {
        do {
            if(!InitDeckInfo())
                break;

            // デッキ情報を更新
            if(!UpdateDeckUnitInfo())
                break;

            // Stops at the first panel that fails, leaving later panels as they were.
            for(int i = 0; i < m_unit_list.GetCount(); ++i) {
                if(!InitUnitPanel(i))
                    return false;
            }

            return true;
        }
        while(false);

        return false;

    }

    //--------------------------------------------------------
    // @brief デッキ情報更新
    //--------------------------------------------------------
    bool UpdateDeckUnitInfo()
    {
        // Requires the deck to hold the same units in the same order as the list. Example: list
        // A,B,C against deck A,C,B updates index 0 and then returns false at index 1, so index 0
        // stays updated.
        List<AppSetUnitUserData> set_unit_list = m_deck_user_data.GetSetUnitList();
        if(null == set_unit_list) {
            return false;
        }

        if(m_unit_list.GetCount() != set_unit_list.Count) {
            return false;
        }

        //キャラクターの更新のみ
        for(int i = 0; i < set_unit_list.Count; ++i) {
            sUnitInfo item = m_unit_list[i];
            if(item.unitDispInfo.unitInfo.unitData.GetUserUnitId() != set_unit_list[i].GetUserUnitId()) {
                return false;
            }
            // sUnitInfo is a struct, so the element is copied out, changed and written back to
            // keep the change.
            item.unitDispInfo.unitInfo.unitData = set_unit_list[i].GetRefUnit();
            m_unit_list[i] = item;
        }
        return true;
    }

    //--------------------------------------------------------
    // @brief デッキ情報更新（周辺アセットとともに）
    //--------------------------------------------------------
    bool RequestDeckAssets()
    {
        List<AppSetUnitUserData> set_unit_list = m_deck_user_data.GetSetUnitList();
        if(null == set_unit_list) {
            return false;
        }

        // The list is cleared and rebuilt between BeginRequest and EndRequest, with
        // OnEndUnitAssetsLoad set for each asset and OnEndAssetsLoad set for the whole batch.
        m_unit_list.Clear();
        AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_NAME, OnEndAssetsLoad, OnEndUnitAssetsLoad);
        for(int i = 0; i < set_unit_list.Count; ++i) {
            //ユニットリストに情報を登録
            sUnitInfo unit_info = new sUnitInfo();
            unit_info.unitDispInfo.unitInfo.unitData = set_unit_list[i].GetRefUnit();

            // Only the first deck slot is marked leader.
            if(i == 0) {
                unit_info.isLeader = true;
            }

            //テクスチャロード
            unit_info.unitDispInfo.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnit(REQUEST_NAME, unit_info.unitDispInfo.unitInfo.unitData.GetMasterData(), false, false);
            //アイコンについては切り替えが効く様にこの場所で判定し解放対象にしない
            if(AppModuleConstHelper.IsChangeDownLoadCIconUrl()) {
                // The icon request depends on this helper; otherwise the icon handle keeps its
                // default value.
                unit_info.iconAssetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnitIcon( REQUEST_NAME, unit_info.unitDispInfo.unitInfo.unitData.GetMasterData(), false, false );
            }

            //ステートに登録
            m_unit_list.Add(unit_info);
        }
        AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_NAME);

        return true;
    }

    //--------------------------------------------------------
    // @brief 現在の選択インデックスの取得
    //--------------------------------------------------------
    public int GetNowSelUnitIndex()
    {
        return m_sel_unit_index;
    }

    //--------------------------------------------------------
    // @brief 現在の選択番号の情報を取得
    //--------------------------------------------------------
    public sUnitInfo GetNowSelUnitInfo()
    {
        // Uses the index from the last tap or long press (0 after Initialize); the list must
        // already hold that many entries.
        return m_unit_list[m_sel_unit_index];
    }

    //--------------------------------------------------------
    // @brief 表示時
    //--------------------------------------------------------
    public override void OnShow()
    {
        base.OnShow();
        // Showing enters Action, the only status in which button input is handled.
        ROOT_PANEL.SetActive(true);
        SetRno((int)eStatusID.Action);
    }

    //--------------------------------------------------------
    // @brief 各メニューからの情報通知
    // @param data      情報
    //--------------------------------------------------------
    public override void OnEvent( object data = null )
    {
        if( data == null ) {
            return;
        }

        int rno = m_rno0;
        // data must be a boxed stRequestDetail; EndPopup changes the status only when it arrives
        // during ActionPopup.
        AppRequestInfoFactory.stRequestDetail detail = ( AppRequestInfoFactory.stRequestDetail )data;
        switch( ( eEventID)detail.req_id ) {
        case eEventID.EndPopup:
            if(rno == (int)eStatusID.ActionPopup) {
                SetRno((int)eStatusID.Action);
            }
            break;
        }
    }

    //--------------------------------------------------------
    // @brief 選択ボタン押下時
    // @param button    押下ボタン
    //--------------------------------------------------------
    void OnSelButton(GameObject button)
    {
        do {
            int rno = m_rno0;
            // Input is ignored outside Action and while that tutorial step is not yet ended.
            if(rno != (int)eStatusID.Action) {
                break;
            }

            if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false) break;

            if(UNIT_PANEL != null) {
                for(int i = 0; i < UNIT_PANEL.Length; ++i) {
                    // Finds the panel whose button object is the pressed one; the owner must have
                    // a live onEvent delegate before the selection is stored.
                    GameObject button_obj = UNIT_PANEL[i].GetButtonObject();
                    if(button_obj == null) {
                        continue;
                    }
                    if(!button_obj.Equals(button)) {
                        continue;
                    }

                    if(m_setting_info.callback == null) {
                        break;
                    }

                    if(!AppUIHelper.IsActiveDelegate(m_setting_info.callback.onEvent)) {
                        break;
                    }

                    m_sel_unit_index = i;

                    //イベント情報を送る（ユニット選択）
                    AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
                    // req_id 1 sends the whole sUnitInfo and then blocks further input by entering
                    // ActionPopup.
                    detail.req_id = 1;
                    detail.data = m_unit_list[i];
                    m_setting_info.callback.onEvent(detail);
                    SetRno((int)eStatusID.ActionPopup);
                }
            }
        }
        while(false);
    }

    //--------------------------------------------------------
    // @brief 長押し時
    // @param： button    押下ボタン
    //--------------------------------------------------------
    void OnLongPressButton(GameObject button)
    {
        do {
            int rno = m_rno0;
            if(rno != (int)eStatusID.Action) {
                break;
            }

            if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == false) break;

            if(UNIT_PANEL != null) {
                for(int i = 0; i < UNIT_PANEL.Length; ++i) {
                    GameObject button_obj = UNIT_PANEL[i].GetButtonObject();
                    if(button_obj == null) {
                        continue;
                    }
                    if(!button_obj.Equals(button)) {
                        continue;
                    }

                    if(m_setting_info.callback == null) {
                        break;
                    }

                    if(!AppUIHelper.IsActiveDelegate(m_setting_info.callback.onEvent)) {
                        break;
                    }

                    m_sel_unit_index = i;

                    //イベント情報を送る（ユニット長押し）
                    AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
                    // req_id 2 sends only the unit data, and the status stays Action.
                    detail.req_id = 2;
                    detail.data = m_unit_list[i].unitDispInfo.unitInfo.unitData;
                    m_setting_info.callback.onEvent(detail);
                    break;
                }
            }
        }
        while(false);
    }

    //--------------------------------------------------------
    // @brief ゲームアセットロード完了時（一つごと）
    // @param[out] data     かえり値
    // @param      handle   ハンドル
    // @param      state    ロード結果
    // @param      error    エラーコード
    //--------------------------------------------------------
    void OnEndUnitAssetsLoad(GameObject data, long handleId, aeAssetBundleManager.eDownLoadState state, string error)
    {
        do {
            // Failed loads are skipped, so that unit's asset or icon data stays unset.
            if(state != aeAssetBundleManager.eDownLoadState.Success) {
                break;
            }

            for(int i = 0; i < m_unit_list.GetCount(); ++i) {
                // The handle is checked against the unit asset and then the icon; the struct copy
                // is written back so the loaded object is kept.
                if(m_unit_list[i].unitDispInfo.assetInfo.handle == handleId) {
                    sUnitInfo uninfo = m_unit_list[i];
                    uninfo.unitDispInfo.assetInfo.data = data;
                    m_unit_list[i] = uninfo;
                    break;
                }
                if(m_unit_list[i].iconAssetsInfo.handle == handleId) {
                    sUnitInfo uninfo = m_unit_list[i];
                    uninfo.iconAssetsInfo.data = data;
                    m_unit_list[i] = uninfo;
                    break;
                }
            }
        }
        while(false);
    }

    //--------------------------------------------------------
    // @brief ゲームアセットロード完了時（全て）
    //--------------------------------------------------------
    void OnEndAssetsLoad()
    {
        //ユニットパネルの情報設定
        for(int i = 0; i < m_unit_list.GetCount(); ++i) {
            // Every panel is initialized and failures are not checked, then req_id 0 is sent only
            // if the owner has a live onEvent delegate.
            InitUnitPanel(i);
        }

        if(m_setting_info.callback == null) {
            return;
        }

        if(!AppUIHelper.IsActiveDelegate(m_setting_info.callback.onEvent)) {
            return;
        }

        //イベント情報を送る（更新完了）
        AppRequestInfoFactory.stRequestDetail detail = new AppRequestInfoFactory.stRequestDetail();
        detail.req_id = 0;
        m_setting_info.callback.onEvent(detail);
    }
}
