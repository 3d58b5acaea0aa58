/*
 * A popup window that shows the pieces it is given as icons plus one large ability card. InitFirst
 * registers the close button and hides the window. Initialize stores the settings and starts one
 * asset bundle request per piece under a loading overlay. Each finished download is stored in the
 * slot whose handle matches. Once all loads end, the window is shown, the back key is mapped to
 * close, and the icons and card are filled. Update then plays the opening animation and reaches
 * Idling, the only state in which button presses count. Close hides the window and runs the
 * caller's callback. Release removes the button group and the asset request.
 */
using UnityEngine;

/// <summary>
/// ピース装備情報ウィンドウクラス.
/// </summary>
public class AppWindowPieceDetail : aeMonoBehaviourBaseExtend
{
    /// <summary>
    /// リクエスト名.
    /// </summary>
    public const string REQUEST_NAME = "AppWindowPieceDetail";

    /// <summary>
    /// ボタンタイプ定義.
    /// </summary>
    public enum eButtonType
    {
        /// <summary>
        /// Only Close is registered as a button in RegistButtonEvent, so its value is the ID used
        /// in the PieceWindow group.
        /// </summary>
        Close = 0,
        Quest,
        Battle,
         
        Max,
    }

    /// <summary>
    /// 制御ステート定義
    /// </summary>
    public enum eState
    {
        /// <summary>
        /// States move None, then Wait (set when assets finish loading), then Anim and Idling (both
        /// set in Update), then End (set by Close).
        /// </summary>
        None = 0,
        Wait,
        Anim,
        Idling,
        End,
    }

    /// <summary>
    /// コールバック定義
    /// </summary>
    public delegate void OnSelClose();

    /// <summary>
    /// 設定データ構造体.
    /// </summary>
    public struct sSettingInfo
    {
        public OnSelClose close_callback;
        /// <summary>
        /// Read in list order: index i here matches m_asset_list[i] after RequestAssets.
        /// </summary>
        public System.Collections.Generic.List<AppPieceUserData> pieceList;

        /// <summary>
        /// Copies both fields, and the list reference is shared rather than copied.
        /// </summary>
        public void Set(sSettingInfo info )
        {
            close_callback = info.close_callback;
            pieceList = info.pieceList;
        }

        public void Clear()
        {
            close_callback = null;
            pieceList = null;
        }
    }
    
    // ------------------------
    // public functions
    // ------------------------
    
    public AppWindowPieceDetail()
    {
    }
    
    void Update() 
    {
        // The animator is stepped every frame, whatever the state.
        WINDOW_PANEL_OBJ.Execution();
        
        switch(m_anim_state )
        {
            case eState.Wait:
                // Wait lasts one frame. The panel is activated, ScaleStart is replayed and sampled
                // at time 0, and the state moves straight to Anim.
                m_anim_state = eState.Anim;
                WINDOW_PANEL_OBJ.SetActive( true );
                WINDOW_PANEL_OBJ.RePlay( "ScaleStart", false );    // ルートモーションあり
                WINDOW_PANEL_OBJ.Sampling( 0.0f );
                //ダイアログ再生.
                aeSoundManager.GetSE().Play( aeSoundFileName.eList.SePwinShow );
                break;
            case eState.Anim:
                // Idling is reached only when the open animation ends, and OnSelButton ignores
                // presses until then.
                if( WINDOW_PANEL_OBJ.IsPlayEnd() )
                {
                    m_anim_state = eState.Idling;
                }
                break;
            case eState.Idling:
                break;
            case eState.End:
                break;
        }
    }

    public void InitFirst()
    {
        // The button group is created here and deleted in Release, so InitFirst must run again
        // after Release to restore close handling.
        RegistButtonEvent();


        m_anim_state = eState.None;
        // The window stays hidden until OnEndAssetsLoad shows it.
        SetActive(false);

        ELSE.SetActive(true);
    }


    /// <summary>
    /// ボタンイベントの登録.
    /// </summary>
    private void RegistButtonEvent()
    {
        AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PieceWindow, OnSelButton, null, 0.6f);
        if (CLOSE_BUTTON != null)
        {
            AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.PieceWindow, (int)eButtonType.Close, CLOSE_BUTTON.gameObject);
        }
    }

    /// <summary>
    /// ボタンイベントの削除.
    /// </summary>
    private void DeleteButtonEvent()
    {
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PieceWindow);
    }

    /// <summary>
    /// 解放処理.
    /// </summary>
    public void Release()
    {
        this.DeleteButtonEvent();
        // Removes the asset request started under REQUEST_NAME in RequestAssets.
        AppMenuAssetBundleRequest.Instance().DeleteRequest(AppWindowPieceDetail.REQUEST_NAME);
        
        m_anim_state = eState.None;
        SetActive( false );
    
        // Drops the close callback and the piece list so neither outlives the window.
        m_setting_info.Clear();
    }
    
    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize( sSettingInfo data )
    {
        m_anim_state = eState.None;
        SetActive( false );
    
        m_setting_info.Clear();
        // Set overwrites both fields, so the Clear just before it changes nothing.
        m_setting_info.Set(data);

        // The window stays inactive while assets load; OnEndAssetsLoad continues the flow.
        this.RequestAssets();
    }
    
    /// <summary>
    /// ウィンドウを閉じる.
    /// </summary>
    public void Close()
    {
        // End makes Update idle and OnSelButton ignore further presses. The back key set up in
        // OnEndAssetsLoad is released, and the callback runs last, after the window is hidden.
        m_anim_state = eState.End;

        AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Popup );
        SetActive( false );

        if (m_setting_info.close_callback != null)
        {
            m_setting_info.close_callback();
        }

    }
    
    // ------------------------
    // private functions
    // ------------------------
    private void InitIconList()
    {
        if ( ICON_LIST_OBJ == null ) {
            return;
        }

        // 総数が6個より多すぎるのはエラー
        if (m_setting_info.pieceList.Count > 6)
        {
            return;
        }

        // Each slot i gets the piece whose GetRelItemSeq equals i, and slots without a match get
        // an empty sIconInfo. Example: pieces [A seq 2, B seq 0] put B with m_asset_list[1] in
        // slot 0 and A with m_asset_list[0] in slot 2.
        for (int i = 0; i < ICON_LIST_OBJ.Length; i++)
        {
            AppMenuPieceIcon.sIconInfo info = new AppMenuPieceIcon.sIconInfo();

            for (int j = 0; j < m_setting_info.pieceList.Count; ++j)
            {
                if( m_setting_info.pieceList[j].GetMasterData().GetRelItemSeq() == i )
                {
                    info.piece              = m_setting_info.pieceList[j];
                    // This is null when that piece's download failed, because OnEndAssetLoad skips
                    // failures.
                    info.pieceAtlasObj      = m_asset_list[j].data as GameObject;

                    break;
                }
            }

            ICON_LIST_OBJ[i].InitItem( info );
        }
    }
    
    // スキルカードの初期化
    private void InitAbilityCard()
    {
        if (ABILITY_CARD == null) {
            return;
        }

        // The card uses only the first piece and its asset, and is left unchanged when the list is
        // empty.
        if (m_setting_info.pieceList.Count > 0)
        {
            GameObject obj = m_asset_list[0].data as GameObject;

            ABILITY_CARD.atlas = aeGameObject.GetComponent<UIAtlas>(obj);
            ABILITY_CARD.spriteName = AppModulePieceHelper.GetLargeName(m_setting_info.pieceList[0].GetMasterData());

        }

    }

    // ------------------------
    // member functions
    // ------------------------
    
    // ボタン選択時.
    private void OnSelButton( GameObject button )
    {
        if( button == null )
        {
            return;
        }
        // Presses during loading, animation or after Close are ignored.
        if( m_anim_state != eState.Idling )
        {
            return;
        }

        if (button.Equals(CLOSE_BUTTON.gameObject))
        {
            this.Close();
        }
    }

    // アセットリクエスト関数.
    private void RequestAssets()
    {
        GlobalMenu.AppGlobalMenu.Instance().ShowLoading( GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading );

        m_asset_list = null;

        // One slot per piece in list order, each holding the request handle that OnEndAssetLoad
        // matches against.
        m_asset_list = new AppMenuAssets.sAssetsLoadInfo[m_setting_info.pieceList.Count];

        // OnEndAssetsLoad runs when the whole batch finishes, and OnEndAssetLoad runs for each
        // asset. Requests are only collected between BeginRequest and EndRequest.
        AppMenuAssetBundleRequest.Instance().BeginRequest( REQUEST_NAME, this.OnEndAssetsLoad, this.OnEndAssetLoad );
        {
            for (int i = 0; i < m_setting_info.pieceList.Count; i++)
            {
                m_asset_list[i].handle = AppMenuAssetBundleRequest.Instance().RequestPiece( REQUEST_NAME, m_setting_info.pieceList[i].GetMasterData(), false );
            }
        }
        AppMenuAssetBundleRequest.Instance().EndRequest( REQUEST_NAME );
    }

    private void OnEndAssetLoad( GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error )
    {
        if( state != aeAssetBundleManager.eDownLoadState.Success )
        {
            // A failed download leaves its slot's data at its default value.
            return;
        }

        // A linear search by handle stores the data in the first slot that matches.
        for (int i = 0; i < m_asset_list.Length; ++i )
        {
            if( m_asset_list[i].handle != handle )
            {
                continue;
            }
        
            m_asset_list[i].data = data;

            break;
        }
    }

    /// アセットリクエスト終了時のコールバック関数.
    private void OnEndAssetsLoad()
    {
        GlobalMenu.AppGlobalMenu.Instance().HideLoading( AppGlobalMenuLoadingComponent.eAnimID.Loading );
        
        // The panel is turned off here so that Update's Wait case can turn it back on with the
        // opening animation.
        m_anim_state = eState.Wait;
        SetActive( true );

        ELSE.SetActive(true);
        WINDOW_PANEL_OBJ.SetActive( false );

        // The back key on Popup priority acts as the close button until Close releases it.
        AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.Popup, false, (int)AppBtnEventGpPri.ePri.PieceWindow, CLOSE_BUTTON.gameObject );

        // The null check covers both helpers, which read pieceList.Count.
        if( m_setting_info.pieceList != null )
        {
            // アイコンの初期化
            InitIconList();
            // スキルカードの初期化
            InitAbilityCard();
        }

        MESSAGE.text = string.Empty;
    }

    
    // ------------------------
    // private variables
    // ------------------------
    
    [SerializeField] private aeAnimationEngine.ae2DAnimatorComponent WINDOW_PANEL_OBJ;      ///< 親.
    [SerializeField] private GameObject ELSE;
    [SerializeField] private aeNGUILabelExtend MESSAGE;              ///< メッセージ.

    [SerializeField] private AppButtonStyleComponent CLOSE_BUTTON;      ///< クローズボタン.
    [SerializeField] private AppMenuPieceIcon[] ICON_LIST_OBJ;          ///< ピースアイコンリスト.
    [SerializeField] private aeNGUISpriteExtend ABILITY_CARD;           ///< スキルカード

    
    
    
    /// <summary>
    /// Filled by Initialize and cleared by Release.
    /// </summary>
    private sSettingInfo                    m_setting_info;     ///< 設定情報
    
    private eState                          m_anim_state;       ///< アニメステート
    private AppMenuAssets.sAssetsLoadInfo[] m_asset_list;       ///< アイテムのアセットリスト.
}
