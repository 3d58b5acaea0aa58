/*
 * Shows the My Page advertising banners as a looping flickable carousel, with page icons and
 * left/right arrow buttons. Callers first call Initialize, which stores the settings and registers
 * the counter group and button group. Next they call UpdateInfo, which queries banner master data,
 * keeps only banners inside their publish window, and requests one asset per banner. When every
 * load has reported back, the onEndInfoUpdate callback fires. The caller is then expected to call
 * UpdateMenu, which builds the flick items and icons, shows the panel and enters the Action state,
 * where Update drives the flick each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using GlobalMenu;

/// <summary>
/// マイページで利用する広告バナーコンポーネント.
/// </summary>
public class AppMenuMyPageBannerComponent : aeMonoBehaviourBaseExtend
{
    #region CONSTANT_OR_STATIC

    /// <summary>
    /// Name of the AppCounterReport group that counts outstanding banner asset loads; Release
    /// deletes it and Initialize re-creates it.
    /// </summary>
    public const string REQUEST_NAME = "AppMenuMyPageBannerComponent";

    private const int BUTTON_GROUP_MYPAGE_BANNER = (int)AppBtnEventGpPri.ePri.MyPageBanner;     //ボタングループ.

    /// <summary>
    /// Values are stored through SetRno and read back as m_rno0. Update does per-frame work only in
    /// Action.
    /// </summary>
    private enum eStatusID
    {
        Invalid = 0,
        Initialized,
        WaitHttpWait,
        WaitAssetsLoad,
        Action,
    }

    /// <summary>
    /// The arrows use IDs 0 and 1. Banner items get IDs from ItemTop upward, one per created item,
    /// so three banners are registered as 10, 11 and 12.
    /// </summary>
    private enum eButtonID
    {
        Arrow_L = 0,    //左矢印
        Arrow_R,        //右矢印
        ItemTop = 10,
    };

    public delegate void OnEndInfoUpdate();

    #endregion

    [SerializeField] private GameObject m_rootPanelObj;                 //親の所属するコンテナオブジェクト
    [SerializeField] private GameObject m_bannerPanelObj;               //バナー配置用パネル
    [SerializeField] private BoxCollider m_bannerFlickArea;             //フリック判定用エリア
    /// <summary>
    /// Needs at least three entries. The first and last are the off-screen positions and the ones
    /// between are visible slots; see InitFlickBanner.
    /// </summary>
    [SerializeField] private GameObject[] m_bannerPosList = null;       //バナー位置参照リスト
    [SerializeField] private GameObject m_iconPanel;                    //アイコン配置親
    [SerializeField] private AppMenuIconRect m_iconRectCom = null;      //アイコン位置計算用コンポーネント
    [SerializeField] private aeNGUISpriteExtend m_sampleIcon = null;    //アイコンサンプル
    [SerializeField] private GameObject m_arrowR;                       //右矢印
    [SerializeField] private GameObject m_arrowL;                       //左矢印

    /// <summary>
    /// 外部参照用設定構造体.
    /// </summary>
    public struct sSettingInfo
    {
        public Camera cam;                              //参照カメラ
        public OnEndInfoUpdate onEndInfoUpdate;         // 情報更新完了コールバック.
        public int depth;

        /// <summary>
        /// Copies the camera, depth and callback field by field from the given value.
        /// </summary>
        public void Set(sSettingInfo info)
        {
            cam = info.cam;
            depth = info.depth;
            onEndInfoUpdate = info.onEndInfoUpdate;
        }
    }

    //バナー情報.
    private struct sBannerInfo
    {
        public AppBannerMasterData masterData;               //バナー情報.
        /// <summary>
        /// Filled in two steps: the handle when the request is sent, and the loaded GameObject when
        /// the load callback matches that handle.
        /// </summary>
        public AppMenuAssets.sAssetsLoadInfo assetsInfo;     //バナー読込情報.
    };

    private sSettingInfo m_settingInfo;                     //設定情報.

    public const float BANNER_AUTO_MOVE_TIME = 5.0f;        // バナー自動移動までの時間.

    private AppMenuFlickLoopMove m_flickMove;               //フリック.
    private List<sBannerInfo> m_bannerList;                 //バナー情報.
    private List<GameObject> m_iconList;                    //アイコンリスト.
    private int m_nowBannerIndex = 0;                       //現在のバナーインデックス.

    /// <summary>
    /// The button ID that OnGetBannerItem will give to the next banner item. InitButtonEvent resets
    /// it to ItemTop.
    /// </summary>
    int m_bannerBtnPri = (int)eButtonID.ItemTop;            //バナー選択判定優先度.

    public override void OnDestroy()
    {
        Release();
    }

    /// <summary>
    /// 解放.
    /// </summary>
    public void Release()
    {
        // Release tears down in this order: counter group, button group, master data, icon objects
        // and the flick. It then sets Invalid so Update no longer runs the flick.
        if (AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
        {
            AppCounterReport.Instance().DeleteGroup(REQUEST_NAME);
        }

        AppButtonEventManager.Instance().DeleteGroup(BUTTON_GROUP_MYPAGE_BANNER);

        ClearBannerList();
        // Both lists are nulled. Initialize re-creates the banner list, and CreateIconObject
        // re-creates the icon list on demand.
        m_bannerList = null;

        ClearIconList();
        m_iconList = null;

        if (m_flickMove != null)
        {
            m_flickMove.Release();
        }
        //終了.
        SetRno((int)eStatusID.Invalid);
    }

    /// <summary>
    /// バナー情報リストクリア.
    /// </summary>
    private void ClearBannerList()
    {
        if (m_bannerList != null)
        {
            for (int i = 0; i < m_bannerList.Count; i++)
            {
                // Only kept banners reach this list; UpdateBannerInfo disposes rejected records
                // itself.
                AppDataUtil.DisposeData(m_bannerList[i].masterData);
            }
            m_bannerList.Clear();
        }
    }

    /// <summary>
    /// アイコン情報クリア.
    /// </summary>
    private void ClearIconList()
    {
        if (m_iconList != null)
        {
            for (int i = 0; i < m_iconList.Count; i++)
            {
                if (m_iconList[i] == null)
                {
                    continue;
                }
                // Entries already destroyed compare equal to null under Unity's overloaded
                // equality and are skipped.
                Destroy(m_iconList[i]);
            }
            m_iconList.Clear();
        }
    }

    /// <summary>
    /// アイコン情報アクティブOFF.
    /// </summary>
    private void InActiveIconList()
    {
        if ( m_iconList == null )
        {
            return;
        }
        // The loop runs backwards so that RemoveAt on a destroyed entry does not shift entries not
        // yet visited.
        for ( int i = m_iconList.Count-1; i >= 0 ; --i )
        {
            if ( m_iconList[i] == null )
            {
                m_iconList.RemoveAt(i);
                continue;
            }
            m_iconList[i].SetActive(false);
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        switch ( (eStatusID)m_rno0 )
        {
        case eStatusID.Action:
            // Flicking is allowed only while no character popup window is open; Execution then
            // advances the carousel for this frame.
            m_flickMove.SetActiveFlick(AppGlobalMenu.Instance().IsShowCharacterPopupWin() == false);
            m_flickMove.Execution();
            break;
        }
    }

    /// <summary>
    /// 情報初期化.
    /// HTTP通信はまだ行わない.
    /// </summary>
    public bool Initialize(sSettingInfo info)
    {
        //情報確認
        if (m_rootPanelObj == null)
        {
            // Fails before anything is stored or registered when the container object is not
            // assigned.
            return false;
        }

        //設定を記録.
        m_settingInfo.Set(info);

        if (!AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
        {
            // OnEndAssetsLoad is the group's completion callback, and UpdateInfo relies on it to
            // report the end of the asset loads.
            AppCounterReport.Instance().CreateGroup(REQUEST_NAME, OnEndAssetsLoad);
        }

        // フリックコンポーネント.
        if (m_flickMove == null)
        {
            // The flick object is created once and reused. UpdateInfo clears its items and
            // InitFlickBanner re-initializes it.
            m_flickMove = new AppMenuFlickLoopMove();
        }

        //バナー位置設定.
        if (m_bannerPosList == null)
        {
            return false;
        }
        else if (m_bannerPosList.Length < 3)
        {
            // Fewer than three positions leaves no visible slot between the two off-screen
            // positions.
            return false;
        }

        //アイコンサンプル消去.
        if (m_sampleIcon != null)
        {
            m_sampleIcon.gameObject.SetActive(false);
        }

        if (m_bannerList == null)
        {
            m_bannerList = new List<sBannerInfo>();
        }

        //ボタンイベント登録.
        InitButtonEvent();

        //矢印非表示
        SetActiveArrow(false);

        //コンテナ非表示
        m_rootPanelObj.SetActive(false);

        //状態移行＞初期化完了.
        SetRno((int)eStatusID.Initialized);


        // After this the root panel stays hidden until UpdateMenu succeeds.
        return true;
    }

    /// <summary>
    /// 情報初期化（マスターテーブル読込み済み.
    /// バナー情報更新.
    /// </summary>
    public bool UpdateInfo()
    {
        // フリックの初期化前にクリア
        if (m_flickMove != null)
        {
            // Old flick items are cleared here because InitFlickBanner rebuilds them from the new
            // banner list.
            m_flickMove.ClearItem();
        }
        
        //アイコン情報非アクティブ.
        InActiveIconList();

        //矢印非表示
        SetActiveArrow(false);

         //バナー情報更新.
        UpdateBannerInfo();

        //バナー情報が無い場合.
        if (m_bannerList.Count <= 0)
        {
            //情報更新完了.
            if (m_settingInfo.onEndInfoUpdate != null)
            {
                // No request is sent when there are no banners, so the completion callback that
                // OnEndAssetsLoad would raise is called here directly.
                m_settingInfo.onEndInfoUpdate();
            }
			return true;
        }

        //バナー情報を基に画像情報をリクエスト.
        RequestBannerItemAssets();

        return true;
    }

    /// <summary>
    /// メニュー構築.
    /// </summary>
    public bool UpdateMenu()
    {
        //バナー情報が無い場合.
        if (m_bannerList.Count <= 0)
        {
            //何もせずメニュー構築完了.
            return true;
        }

        if (m_flickMove == null)
        {
            // m_flickMove is created only in Initialize, so UpdateMenu fails if Initialize has not
            // run.
            goto Error;
        }
        //フリックマネージャ初期化.
        if (!InitFlickBanner())
        {
            goto Error;
        }

        //アイコン更新.
        if (!UpdateIconList())
        {
            goto Error;
        }

        //矢印表示/非表示判定
        bool isActiveArrow = true;
        AppMenuFlickLoopMove.sSettingInfo settingInfo = m_flickMove.GetSettingInfo();
        // Arrows are hidden only when the flick reports isOneItemStay and at most one item.
        // maxItem equals the banner count, so one banner with isOneItemStay hides both arrows.
        if (settingInfo.isOneItemStay)
        {
            if (m_flickMove.GetSettingInfo().maxItem <= 1)
            {
                //矢印非表示
                isActiveArrow = false;
            }
        }
        SetActiveArrow(isActiveArrow);

		// 現在のバナー番号取得.
		m_nowBannerIndex = m_flickMove.GetNowMinItemIndex();

        //現在のバナー番号にあわせてアイコン更新.
        UpdateIconType(m_nowBannerIndex);

        // The panel is shown only after the flick and icons are built. Entering Action starts the
        // per-frame flick update.
        m_rootPanelObj.SetActive(true);

        SetRno((int)eStatusID.Action);

        return true;

    Error:
        return false;
    }

    /// <summary>
    /// アイコン情報更新.
    /// </summary>
    private bool UpdateIconList()
    {
        // Without the layout component no icons are built, and UpdateIconType later returns early.
        if (m_iconRectCom == null)
        {
            //アイコン更新なしで成功.
            return true;
        }


        //リストが無い場合.
        if (m_bannerList == null || m_bannerList.Count <= 0)
        {
            //非アクティブ.
            this.InActiveIconList();

            return true;
        }

        // CreateIconObject makes sure there are at least as many icons as banners and deactivates
        // them all. Only the first banner-count icons are reactivated for layout. For example,
        // with 5 icons and 3 banners, icons 0 to 2 are shown and 3 to 4 stay hidden.
        if (CreateIconObject(m_bannerList.Count))
        {
            //座標位置を求めるためにアクティブにする.
            GameObject[] objs = new GameObject[m_bannerList.Count];
            for (int i = 0; i < objs.Length; i++)
            {
                objs[i] = m_iconList[i];
                objs[i].SetActive(true);
            }
            // The icon size comes from the sample icon, which Initialize hides and
            // CreateIconObject copies.
            m_iconRectCom.m_iconSize = new Vector2(m_sampleIcon.width, m_sampleIcon.height);
            if (m_iconRectCom.SetIconRectPosition(objs, m_iconPanel.transform, Vector2.one, m_iconRectCom.m_pad))
            {
                return true;
            }
        }

        // False when the sample icon is missing or the layout call fails; UpdateMenu then returns
        // false.
        return false;
    }

    /// <summary>
    /// インデックスの状況に応じてアイコンはUIの更新.
    /// </summary>
    private void UpdateIconType(int index)
    {
        // This guard checks only that index is below the icon count. The loop below indexes icons
        // by banner count, which UpdateIconList keeps within the icon list.
        if (m_iconList == null || m_iconList.Count <= index)
        {
            return;
        }

        for (int i = 0; i < m_bannerList.Count; i++)
        {
            aeNGUISpriteExtend sprite = m_iconList[i].GetComponent<aeNGUISpriteExtend>();
            if (sprite == null)
            {
                continue;
            }
            // Exactly one icon, the one at the current banner index, gets the "on" sprite; all
            // others get "off".
            if (i == index)
            {
                //選択中のアイコン.
                sprite.spriteName = "uic_page_on";
            }
            else
            {
                sprite.spriteName = "uic_page_off";
            }

        }
    }

    /// <summary>
    /// フリックの実行用フラグセット.
    /// </summary>
    public void SetActiveMove(bool active)
    {
        if (m_flickMove == null)
        {
            return;
        }
        m_flickMove.SetActiveFlick(active);
    }
    
    /// <summary>
    /// 矢印ボタンのそれぞれの表示非表示切り替え.
    /// </summary>
    private void SetActiveArrow( bool state )
    {
        if( m_arrowR != null )
        {
            m_arrowR.SetActive(state);
        }

        if( m_arrowL != null )
        {
            m_arrowL.SetActive(state);
        }
    }

    /// <summary>
    /// 設定情報取得.
    /// </summary>
    public sSettingInfo GetSettingInfo()
    {
        return m_settingInfo;
    }

    /// <summary>
    /// バナー情報更新.
    /// </summary>
    private void UpdateBannerInfo()
    {
        // Master data from the previous update is disposed before the new query.
        ClearBannerList();

        // When the My Page banner switch is off, the list stays empty and UpdateInfo reports
        // completion at once.
        if (!AppModuleConstHelper.GetActivateMypageBanner())
        {
            return;
        }

        // 常設バナーを表示するためコードは「2」で固定.
        List<AppBannerMasterData> list = AppDataUtil.QueryBannerMasterDataList(-1, 2, AppNetDataContainer.GetInstance().GetPresumedServerTime().ToString("yyyy-MM-dd HH:mm:ss"));
        //リストが無い場合.
        if (list == null || list.Count <= 0)
        {
            return;
        }


        //補正されたサーバ時刻取得.

        System.DateTime nowTime = AppNetDataContainer.GetInstance().GetPresumedServerTime();

        // Each queried record either joins m_bannerList, where ClearBannerList later disposes it,
        // or is disposed right here.
        sBannerInfo info;
        for (int i = 0; i < list.Count; i++)
        {
            if (IsActiveBanner(list[i], nowTime))
            {
                //有効.

                //情報作成.
                info = new sBannerInfo();
                info.masterData = list[i];

                //リストに加える.
                m_bannerList.Add(info);
            }
            else
            {
                //無効.
                //情報を破棄.
                AppDataUtil.DisposeData(list[i]);
            }
        }
    }

    /// <summary>
    /// 有効なバナーか.
    /// </summary>
    private bool IsActiveBanner(AppBannerMasterData master, System.DateTime dateTime)
    {
        // A banner counts as active only with both dates present and publish ≤ now ≤ close,
        // inclusive at both ends. For example, with publish 10:00, close 12:00 and now 12:00, the
        // banner is active.
        if (master == null)
        {
            return false;
        }

        //公開日指定.
        string publishDate = master.GetPublishDate();
        if (publishDate == null || publishDate == string.Empty)
        {
            return false;
        }
        System.DateTime publishDateTime = AppModuleDateTimeHelper.GetDateTime(publishDate);
        if (publishDateTime > dateTime)
        {
            //公開日が未来.
            return false;
        }

        //クローズ日指定.
        string closeDate = master.GetCloseDate();
        if(closeDate == null || closeDate == string.Empty)
        {
           return false;
        }
        System.DateTime closeDateTime = AppModuleDateTimeHelper.GetDateTime(closeDate);
        if (closeDateTime < dateTime)
        {
            //クローズ日が過去.
            return false;
        }

        return true;
    }

    /// <summary>
    /// ボタンイベント初期化.
    /// </summary>
    private void InitButtonEvent()
    {
        // The group is deleted and re-created, so IDs registered by an earlier Initialize do not
        // remain.
        if (AppButtonEventManager.Instance().IsRegistGroupPri(BUTTON_GROUP_MYPAGE_BANNER))
        {
            AppButtonEventManager.Instance().DeleteGroup(BUTTON_GROUP_MYPAGE_BANNER);
        }
        // OnSelButton receives clicks for both the arrows and every banner item registered in this
        // group.
        AppButtonEventManager.Instance().CreateGroup(BUTTON_GROUP_MYPAGE_BANNER, OnSelButton, null, 0.6f);

        //バナー左矢印.
        if (m_arrowL != null)
        {
            AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_MYPAGE_BANNER, (int)eButtonID.Arrow_L, m_arrowL);
        }

        //バナー右矢印.
        if (m_arrowR != null)
        {
            AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_MYPAGE_BANNER, (int)eButtonID.Arrow_R, m_arrowR);
        }

        // Banner item IDs restart at ItemTop after each Initialize.
        m_bannerBtnPri = (int)eButtonID.ItemTop;
    }

    /// <summary>
    /// フリックバナーの初期化.
    /// </summary>
    private bool InitFlickBanner()
    {
        if (m_bannerPanelObj == null)
        {
            goto Error;
        }

        AppMenuFlickLoopMove.sSettingInfo setInfo = new AppMenuFlickLoopMove.sSettingInfo();
        // With N anchors, N-2 are visible slots. For example, with 5 anchors, [0] is minInVisPos,
        // [1] to [3] are visible and [4] is maxInVisPos.
        setInfo.visiblePos = new Vector3[m_bannerPosList.Length - 2];
        //大きさなどは絞るトップ下の位置
        setInfo.minInVisPos = m_bannerPosList[0].transform.localPosition;
        //中心
        for ( int i = 1; i < m_bannerPosList.Length - 1; ++i )
        {
            setInfo.visiblePos[i-1] = m_bannerPosList[i].transform.localPosition;
        }
        //大きさなどは絞るトップ上の位置
        setInfo.maxInVisPos = m_bannerPosList[m_bannerPosList.Length - 1].transform.localPosition;

        //カメラ.
        setInfo.cam = m_settingInfo.cam;

        //アイテム生成関数.
        setInfo.getItemPrg = OnGetBannerItem;
        //移動開始通知関数.
        setInfo.onMoveStartPrg = OnMoveStartBanner;
        //移動終了通知関数.
        setInfo.onFinishMovePrg = OnFinishMoveBanner;

        //表示親.
        setInfo.parent = m_bannerPanelObj;

        //最大アイテム数.
        setInfo.maxItem = m_bannerList.Count;

        //フリック判定エリア.
        setInfo.flickArea = m_bannerFlickArea;

        // 自動で動くまでの時間.
        setInfo.autoMoveTime = BANNER_AUTO_MOVE_TIME;

        // 最初に上位置になるインデックス.
        setInfo.firstTopIndex = 0;

        //リングオーバー.
        setInfo.autoMoveType = AppMenuFlickLoopMove.eMoveType.MaxToMin;

        // フリック右移動.
        setInfo.flickRightMove = AppMenuFlickLoopMove.eMoveType.MinToMax;

        //フリック再生.
        if (!m_flickMove.Initialize(setInfo))
        {
            // Failure here makes UpdateMenu return false before the icons or the panel are
            // touched.
            goto Error;
        }

        return true;

    Error:
        return false;
    }

    /// <summary>
    /// アイコンオブジェクト生成.
    /// </summary>
    private bool CreateIconObject(int max)
    {
        if (m_sampleIcon == null)
        {
            goto Error;
        }

        if (m_iconList == null)
        {
            m_iconList = new List<GameObject>();
        }

        //リストの個数に足りない分複製しておいく.
        if (m_iconList.Count < max)
        {
            // Only the shortfall is copied and the list never shrinks. For example, with 2 icons
            // and max 5, three copies are added.
            int createMax = max - m_iconList.Count;
            for (int i = 0; i < createMax; i++)
            {
                m_iconList.Add(aeGameObject.Copy<GameObject>(m_sampleIcon.gameObject));
            }
        }

        // Every icon, including surplus ones, is deactivated; UpdateIconList reactivates only the
        // ones it needs.
        for (int i = 0; i < m_iconList.Count; i++)
        {
            //非アクティブ化.
            m_iconList[i].SetActive(false);
        }

        return true;

    Error:
        return false;
    }

    /// <summary>
    /// バナー選択通知.
    /// </summary>
    private bool SelectBannerItem(AppMenuBannerItemComponent com)
    {
        if (com == null)
        {
            return false;
        }

        //ブラウザモードの時はフリックさせないようにする.
        if (com.GetTransType() == AppMenuBannerItemComponent.eTransType.WebView)
        {
            // Flick is disabled for a WebView banner. OnEndBannerWebView, passed as
            // onWebViewClose, turns it back on when the view closes.
            m_flickMove.SetActiveFlick(false);
        }

        if (com.OnSelectButton())
        {
            return true;
        }

        return false;
    }

    #region アセット情報関係

    /// <summary>
    /// バナー情報を基に必要なアセットのリクエストを送る.
    /// </summary>
    private void RequestBannerItemAssets()
    {
        // Counter reporting is paused while the requests are queued and resumed after them. This
        // keeps a quick completion from ending the group before every Add has been made.
        SetRno((int)eStatusID.WaitAssetsLoad);

        //リクエストだけ一度に送りたいので送る前にレポートを止める
        AppCounterReport.Instance().SetNotReport(REQUEST_NAME, true);

        // リクエスト送る.
        for (int i = 0; i < m_bannerList.Count; i++)
        {
            // sBannerInfo is a struct, so this is a copy; the write-back below is what keeps the
            // request handle in the list.
            sBannerInfo info = m_bannerList[i];

            // Banners without master data send no request and add no count, so the group does not
            // wait for them.
            if (info.masterData == null)
            {
                continue;
            }
            
            //カウンタ追加.
            AppCounterReport.Instance().Add(REQUEST_NAME);

            //アセットリクエスト.
            info.assetsInfo.handle = AppAssetBundleManager.RequestBanner<GameObject>(info.masterData, OnBannerItemAssetsLoadEnd, -1, false);

            m_bannerList[i] = info;
        }

        //ローカルキャッシュ処理開始.
        AppAssetBundleManager.GetInstance().RunningLocalCache();

        //リクエストを出し切ったのでレポート解除
        AppCounterReport.Instance().SetNotReport(REQUEST_NAME, false);
    }

    /// <summary>
    /// アセットローダーの結果受け取り.
    /// </summary>
    private void OnBannerItemAssetsLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
    {
        // A failed load still calls Sub, so the group count reaches its end and OnEndAssetsLoad
        // is raised; that banner keeps no data.
        if (state != aeAssetBundleManager.eDownLoadState.Success)
        {
            //正しく取れなかったらダメー.
            aeDebug.Log(error);
            AppCounterReport.Instance().Sub(REQUEST_NAME);

            return;
        }

        //取得したハンドルが一致するもの探す.
        for (int i = 0; i < m_bannerList.Count; i++)
        {
            // The loaded asset is matched to its banner by request handle. If no handle matches,
            // nothing is stored and no Sub is made for this load.
            sBannerInfo info = m_bannerList[i];
            if (info.assetsInfo.handle != handle_id)
            {
                continue;
            }

            info = m_bannerList[i];

            //情報格納.
            info.assetsInfo.data = data as GameObject;

            //代入し直す.
            m_bannerList[i] = info;

            //バナの読込みが終わったのでカウンタ減.
            AppCounterReport.Instance().Sub(REQUEST_NAME);

            // Stops at the first match, so each successful load decrements the counter once.
            break;
        }
    }
    #endregion // アセット情報関係

    /// <summary>
    /// 情報とアセット情報全て戻ってきました.
    /// </summary>
    private void OnEndAssetsLoad()
    {
        //情報更新完了.
        if (m_settingInfo.onEndInfoUpdate != null)
        {
            // Raised once the counter group finishes; the caller is then expected to call
            // UpdateMenu.
            m_settingInfo.onEndInfoUpdate();
        }
    }

    /// <summary>
    /// ボタン選択通知.
    /// </summary>
    public void OnSelButton(GameObject button)
    {
        // While the named tutorial is not finished, arrow and banner clicks are ignored.
        if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
        {
            // チュートリアル中は反応しない.
            return;
        }

        //移動のフラグ変更.
        if (m_arrowL != null && m_arrowL.Equals(button))
        {
            // The left arrow starts a rightward flick and the right arrow a leftward one.
            m_flickMove.StartFlickRight();
            return;
        }
        else if (m_arrowR != null && m_arrowR.Equals(button))
        {
            m_flickMove.StartFlickLeft();
            return;
        }

        //バナー選択.
        AppMenuBannerItemComponent com = button.GetComponent<AppMenuBannerItemComponent>();
        if (com == null)
        {
            // The registered button may be the item's panel object, which is a child, so the
            // component is looked up on its parent as well.
            com = button.transform.parent.gameObject.GetComponent<AppMenuBannerItemComponent>();
        }
        if (com == null)
        {
            return;
        }
        SelectBannerItem(com);

    }

    /// <summary>
    /// バナーアイテム生成関数.
    /// </summary>
    private GameObject OnGetBannerItem(int index)
    {
        // The flick calls this for each item index from 0 to maxItem-1; indexes past the list get
        // no item.
        if (index >= m_bannerList.Count)
        {
            return null;
        }


        //プレハブ取得.
        GameObject obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/MyPageMenu/MyPageBannerItem", true);
        // Every item comes from the same prefab path; only the setting info passed below differs.
        if (obj == null)
        {
            return null;
        }

        AppMenuBannerItemComponent com = obj.GetComponent<AppMenuBannerItemComponent>();
        if (com == null)
        {
            // On failure the object is deactivated rather than destroyed.
            aeGameObject.SetActive(obj, false);

            return null;
        }

        //情報格納して返す.
        AppMenuBannerItemComponent.sSettingInfo settingInfo = new AppMenuBannerItemComponent.sSettingInfo();

        // assetsInfo.data stays null for a banner whose load failed, and the item receives it as
        // is.
        settingInfo.assetsInfo.Set(m_bannerList[index].assetsInfo);         // データの受け渡し.
        settingInfo.masterData = m_bannerList[index].masterData;
        settingInfo.index = index;                                          // インデックス.
        settingInfo.onWebViewClose = OnEndBannerWebView;                    // Webビュー解除.

        if (!com.InitItem(settingInfo))
        {
            aeGameObject.SetActive(obj, false);

            return null;
        }

        //ボタン登録.
        AppButtonEventManager.Instance().RegistButton(BUTTON_GROUP_MYPAGE_BANNER, m_bannerBtnPri, com.GetPanelObject());
        // Each item built consumes one ID, so IDs keep rising across rebuilds until
        // InitButtonEvent resets them.
        ++m_bannerBtnPri;

        return obj;
    }

    /// <summary>
    /// バナー移動処理開始通知.
    /// </summary>
    private void OnMoveStartBanner()
    {
        //移動中は特に何かやることはない.
    }

    /// <summary>
    /// バナー移動終了通知.
    /// </summary>
    private void OnFinishMoveBanner()
    {
        //インデックス取得.
        m_nowBannerIndex = m_flickMove.GetNowMinItemIndex();

        //アイコン更新.
        UpdateIconType(m_nowBannerIndex);
    }

    /// <summary>
    /// WebView終了通知.
    /// </summary>
    private void OnEndBannerWebView()
    {
        // Also reachable after Release, which leaves the flick object in place; in that case this
        // only sets its flag.
        if (m_flickMove == null)
        {
            return;
        }

        //フリックできるようにする.
        m_flickMove.SetActiveFlick(true);
    }
}
