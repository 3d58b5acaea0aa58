/*
 * Hosts the rank name table view and is driven by requests rather than direct calls: each Update
 * drains the requests queued under REQUEST_NAME and runs InitFirst or Initialize with the attached
 * data. InitFirst stores the settings, finds the aeUITableViewComponent on LIST_OBJ, and creates
 * the data interface and a counter-report group. Initialize takes the rank name list, wraps each
 * entry in sRanknameInfo and hands the array to the interface, which the table view then queries
 * for rows. Release undoes this setup and runs on destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuRankNameListComponent : AppMonoBehaviourBaseMenuExtend
{
    public const string REQUEST_NAME = "AppMenuRankNameListComponent";

    /// <summary>
    /// Stored in m_rno0. Update's switch does no work in any state, so the value only records
    /// progress.
    /// </summary>
    public enum eStatusID : int
    {
        Invalid = 0,
        Standby,
        WaitAssetsLoad,
        Action,
        EndMenu,
    }

    /// <summary>
    /// Request ids read by UpdateRequest; they must match the ids the sender queues.
    /// </summary>
    public enum eRequestID : int
    {
        InitFirst = 0,
        Initialize,
    }

    #region Serialize
    [SerializeField]
    private GameObject ROOT_PANEL_OBJ; // パネル自体のオブジェクト
    [SerializeField]
    private GameObject LIST_OBJ; // テーブルビューコンポーネント付きオブジェクト
    #endregion

    #region MemberVariables
    private sSettingInfo m_setting_info; // セッティング情報
    private aeUITableViewComponent m_table_view_com = null; // テーブルビューコンポーネント
    private AppMenuRankNameListInterface m_interface = null;
    /// <summary>
    /// One entry per rank name, in list order; the interface receives this same array.
    /// </summary>
    private sRanknameInfo[] m_rankname_info;
    #endregion

    //-----------------------------------------------
    // 開始.
    //-----------------------------------------------
    private void Start()
    {
    }

    //-----------------------------------------------
    // 更新.
    //-----------------------------------------------
    private void Update()
    {
        // Requests are handled at the start of every frame, and the loop reads until Get returns
        // false, so several queued requests can run in one frame.
        UpdateRequest();
        switch ((eStatusID)m_rno0)
        {
            case eStatusID.Invalid: break;
            case eStatusID.WaitAssetsLoad: break;
            case eStatusID.Action: break;
            case eStatusID.EndMenu: break;
        }
    }

    //-----------------------------------------------
    // 破棄時処理.
    //-----------------------------------------------
    public override void OnDestroy()
    {
        Release();
        base.OnDestroy();
    }

    //-----------------------------------------------
    // リソース解放.
    //-----------------------------------------------
    public void Release()
    {
        // Clears the initialized flag so a later InitFirst request runs setup again.
        m_isInitialized = false;
        SetRno((int)eStatusID.Invalid);

        if (m_interface != null)
        {
            m_interface = null;
        }

        // 生成テーブルビューリソース管理全削除
        if (m_table_view_com != null)
        {
            // Release also drops the component reference, so InitFirst has to fetch it again.
            m_table_view_com.Reset(true);
            m_table_view_com = null;
        }

        // 全てのカウンターレポート削除
        if (AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
        {
            // Deleted only when present, because Release also runs from OnDestroy when InitFirst
            // may never have created the group.
            AppCounterReport.Instance().DeleteGroup(REQUEST_NAME);
        }
    }

    //-----------------------------------------------
    // リクエスト更新
    //-----------------------------------------------
    private void UpdateRequest()
    {
        AppRequestInfoFactory.stRequestInfo request = new AppRequestInfoFactory.stRequestInfo();
        while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref request))
        {
            // Unknown ids match no case and are dropped.
            eRequestID reqID = (eRequestID)request.detail.req_id;
            switch (reqID)
            {
                case eRequestID.InitFirst:
                    {
                        InitFirst(request.detail.data);
                        break;
                    }
                case eRequestID.Initialize:
                    {
                        Initialize(request.detail.data);
                        break;
                    }
            }
        }
    }

    //-----------------------------------------------
    // 生成時呼び出し.
    //-----------------------------------------------
    public override void InitFirst(object data = null)
    {
        // A repeated InitFirst after a completed Initialize is ignored until Release.
        if (m_isInitialized) { return; }

        // The unboxing below requires data to be an sSettingInfo: null throws
        // NullReferenceException and another type throws InvalidCastException. A LIST_OBJ without
        // aeUITableViewComponent throws ApplicationException.
        if (LIST_OBJ == null) { return; }

        // テーブルビューコンポーネントを取得
        m_setting_info.Set((sSettingInfo)data);
        m_table_view_com = LIST_OBJ.GetComponent<aeUITableViewComponent>();
        if (m_table_view_com == null) { throw new System.ApplicationException(); }

        // インターフェイス
        if (m_interface == null) { m_interface = new AppMenuRankNameListInterface(); }

        // カウンターレポートグループを生成
        AppCounterReport.Instance().CreateGroup(REQUEST_NAME, OnEndAssets);

        // The counter-report group created above calls OnEndAssets when it completes, which reruns
        // InitializeAssetsComp.
        SetRno((int)eStatusID.Standby);
        SetMenuStatusID(eMenuStatusID.Standby);
    }

    //-----------------------------------------------
    // 初期化.
    //-----------------------------------------------
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        // m_interface exists only after InitFirst, so an Initialize handled earlier returns here
        // without effect.
        if (m_interface == null) { return; }
        if (LIST_OBJ == null) { return; }
        if (data == null) { return; }

        // コールバック情報
        if (callback != null) { m_callbackInfo = callback; }

        // リスト登録
        m_setting_info.ranknameList = (List<AppRanknameUserData>)data;
        // The panel depth comes from the InitFirst settings, so that request must be handled
        // first.
        UIPanel panel = LIST_OBJ.GetComponent<UIPanel>();
        if (panel == null) { return; }
        panel.depth = m_setting_info.panelDepth;

        // テーブルビューを生成
        if (CreateUnitList() == false) { return; }

        // Marked initialized before the asset step, so InitFirst is ignored from here on even if
        // InitializeAssetsComp throws.
        m_isInitialized = true;
        SetMenuStatusID(eMenuStatusID.Active);
        InitializeAssetsComp();
    }

    //-----------------------------------------------
    // テーブルビューを生成
    //-----------------------------------------------
    private bool CreateUnitList()
    {
        if (m_setting_info.ranknameList == null) { return false; }

        // An empty list gives a zero-length array and still succeeds, so the table reports no
        // rows. The elements are structs, so Clear and the assignment act on the array slots in
        // place.
        m_rankname_info = new sRanknameInfo[m_setting_info.ranknameList.Count];
        for (int n = 0; n < m_rankname_info.Length; n++)
        {
            m_rankname_info[n].Clear();
            m_rankname_info[n].ranknameInfo = m_setting_info.ranknameList[n];
        }

        return true;
    }

    //-----------------------------------------------
    // アセットコンポーネントを初期化.
    //-----------------------------------------------
    private void InitializeAssetsComp()
    {
        // The interface keeps a reference to the array built by CreateUnitList, not a copy, and
        // the table view is then set to read from that interface.
        if (m_setting_info.ranknameList == null) { return; }

        // インターフェイス初期化
        AppMenuRankNameListInterface.sSettingInfo interface_setting = new AppMenuRankNameListInterface.sSettingInfo();

        // ボタン登録
        interface_setting.btnGpPri = m_setting_info.btnGpPri;
        interface_setting.btnPri = m_setting_info.btnPri;

        interface_setting.ranknameList = m_rankname_info;
        interface_setting.iconPath = m_setting_info.iconPath;

        // インターフェイス初期化
        if (m_interface.Initialize(interface_setting) == false) { throw new System.ApplicationException(); }

        // テーブルビューコンポーネント初期化
        aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();

        setting.target = m_interface;
        m_table_view_com.Initialize(setting); // リスト作成

        SetRno((int)eStatusID.Action);
        // onInitialized comes from the callbackInfo in the InitFirst settings, not from
        // Initialize's callback argument, which goes to m_callbackInfo.
        if (m_setting_info.callbackInfo != null && m_setting_info.callbackInfo.onInitialized != null)
        {
            m_setting_info.callbackInfo.onInitialized(this);
        }
    }

    //-----------------------------------------------
    // デフォルト状態に戻す.
    //-----------------------------------------------
    public bool SetDefault()
    {
        // Keeps the table view reference, unlike Release.
        if (m_table_view_com != null) { m_table_view_com.Reset(false); }
        return true;
    }

    //-----------------------------------------------
    // バックメニュー時
    //-----------------------------------------------
    public override void OnBackMenu()
    {
        SetRno((int)eStatusID.Standby);
    }

    //-----------------------------------------------
    // 終了時(戻る) .
    //-----------------------------------------------
    public override void OnEndMenu()
    {
        SetRno((int)eStatusID.EndMenu);
    }

    //-----------------------------------------------
    // リソース処理終了したらここに飛んでくる.
    //-----------------------------------------------
    private void OnEndAssets()
    {
        InitializeAssetsComp();
    }

    //-----------------------------------------------
    // テーブルビューオブジェクトを取得
    //-----------------------------------------------
    public GameObject GetTableItem(int index)
    {
        // Returns null before InitFirst or after Release.
        if (m_table_view_com == null) { return null; }
        return m_table_view_com.GetItemObject(index);
    }

    public struct sSettingInfo
    {
        public Camera cam;
        public GameObject parent;

        public int panelDepth;
        public int btnGpPri;
        public int btnPri;

        public List<AppRanknameUserData> ranknameList;

        public string iconPath; // インターフェイスから持ってくる用

        public cCallbackInfo callbackInfo; // コールバック情報

        public void Set(sSettingInfo info)
        {
            cam = info.cam;
            parent = info.parent;
            panelDepth = info.panelDepth;
            btnGpPri = info.btnGpPri;
            btnPri = info.btnPri;
            ranknameList = info.ranknameList;
            iconPath = info.iconPath;
            callbackInfo = info.callbackInfo;
        }
    }

    public struct sRanknameInfo
    {
        public AppRanknameUserData ranknameInfo;
        public AppMenuAssets.sAssetsLoadInfo assetInfo;

        /// <summary>
        /// assetInfo is copied through its own Set rather than by plain assignment.
        /// </summary>
        public void Set(sRanknameInfo info)
        {
            ranknameInfo = info.ranknameInfo;
            assetInfo.Set(info.assetInfo);
        }

        /// <summary>
        /// Resets only the asset info; ranknameInfo is left as it is.
        /// </summary>
        public void Clear()
        {
            assetInfo.Clear();
        }
    }
}
