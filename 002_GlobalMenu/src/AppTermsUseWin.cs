// ============================================================================
/// <summary>
///  利用規約ウィンドウ
/// </summary>
// ============================================================================
using UnityEngine;

/// <summary>
/// Terms-of-use window. Initialize registers the close button and fills the label with the policy
/// text valid at the presumed server time. Show registers the back key at MostPopup priority and
/// scrolls the text back to the top. Closing by button or back key hides the panel, releases the
/// callback and posts CloseTermsUseWin to AppBuyMostMenu, which lets the calling window come back.
/// </summary>
public class AppTermsUseWin : aeMonoBehaviourBaseExtend
{
    #region 公開型宣言
    //! リクエスト名
    public const string REQUEST_NAME = "AppTermsUseWin";

    #endregion
    #region オブジェクトパラメータ
    //! パネルオブジェクトリスト
    [SerializeField] private GameObject m_rootPanelObj = null;
    //! オーケーボタンオブジェクト
    [SerializeField] private GameObject m_closeBtnObj = null;
    //! 本文テキスト
    [SerializeField] private GameObject m_textScrObj = null;
    /// <summary>
    /// Label whose starting size Awake stores, so each text load starts from that width.
    /// </summary>
    [SerializeField] private aeNGUILabelExtend m_textCom = null;
    #endregion

    #region 内部宣言
    //! ステータスID
    private enum eStatusID : int
    {
        //! 無効
        Invalid = 0,
        //! 待機状態
        Hide,
        //! アクション状態
        Action,
    };
    #endregion

    #region 内部変数
    //! 初期化フラグ
    bool m_isInitialized = false;
    sSettingInfo m_settingInfo;
    GameObject m_textPanelObj;

    //! テキストのサイズ保持用
    Vector2 m_text_size;
    #endregion

    #region パブリック型宣言
    /// <summary>
    /// ウィンドウ設定情報構造体
    /// </summary>
    public struct sSettingInfo
    {
        public int btnGpPri;
        public int closeBtnPri;

        public void Set(sSettingInfo info)
        {
            btnGpPri = info.btnGpPri;
            closeBtnPri = info.closeBtnPri;
        }
    }
    #endregion

    #region システム

    /**
     * 開始関数
     */
    void Awake()
    {
        // Stored before any text is set; InitTextScr resets the label width to this x each time,
        // so the text is always fitted to the width set in the scene.
        m_text_size = m_textCom.localSize;
    }

    void Start()
    {

    }

    /**
     * 更新関数
     */
    void Update()
    {
    }

    /**
     * 破棄関数
     */
    public override void OnDestroy()
    {
        if (m_textPanelObj != null)
        {
            Destroy(m_textPanelObj);
            m_textPanelObj = null;
        }
        // The base class's own teardown runs after the extra panel has been destroyed.
        base.OnDestroy();
    }
    #endregion

    #region 公開関数

    /// <summary>
    /// 初期化関数
    /// </summary>
    public bool Initialize(sSettingInfo info)
    {
        //パネルオブジェクトのチェック
        if(m_rootPanelObj == null)
        {
            return false;
        }

        //画面情報
        m_settingInfo.Set(info);

        if (!InitButtonEvent())
        {
            goto ERROR_END;
        }

        // Either failure jumps to ERROR_END, which here clears only the flag and leaves the state
        // unchanged, unlike in the age windows.
        if (!InitTextScr())
        {
            goto ERROR_END;
        }


        //非表示状態にしておく
        m_rootPanelObj.SetActive(false);

        //待機状態にセット
        SetRno((int)eStatusID.Hide);

        //初期化フラグ
        m_isInitialized = true;
        return true;

    ERROR_END:

        m_isInitialized = false;
        return false;
    }

    //ボタンイベント初期化
    bool InitButtonEvent()
    {
        if(m_closeBtnObj == null)
        {
            return false;
        }

        AppButtonEventManager.Instance().RegistButton( m_settingInfo.btnGpPri, m_settingInfo.closeBtnPri , m_closeBtnObj);

        return true;
    }

    //テキスト初期化
    bool InitTextScr()
    {
        //テキストオブジェクトが無い
        if (m_textScrObj == null)
        {
            return false;
        }

        if (m_textCom == null)
        {
            return false;
        }

        // The policy query takes the presumed server time formatted as "yyyy-MM-dd HH:mm:ss", so
        // the text shown depends on the server clock and not on the device clock.
        System.DateTime presumedTime = AppNetDataContainer.GetInstance().GetPresumedServerTime();
        var data_list = AppDataUtil.QueryPolicyMasterDataList(-1, presumedTime.ToString("yyyy-MM-dd HH:mm:ss"));
        string str = string.Empty;
        // A null or empty result gives an empty text; otherwise only the first entry in the list
        // is used.
        if (data_list == null || data_list.Count <= 0)
        {
            str = string.Empty;
        }
        else
        {
            str = data_list[0].GetPolicyText();
        }
        // The width is restored before TextAdjust runs, so text from an earlier call does not
        // change the layout.
        m_textCom.width = (int)m_text_size.x;
        m_textCom.text = m_textCom.GetComponent<AppModuleTextAdjustHelper>().TextAdjust(m_textCom, str);


		var collider = m_textCom.gameObject.GetComponent<BoxCollider>();

		if( collider != null )
		{
			// The collider takes the label's new width and height with zero depth, so it covers
			// the whole adjusted text.
			collider.size = new Vector3(
				m_textCom.width,
				m_textCom.height,
				0.0f);
		}
		
        return true;
    }

    /// <summary>
    /// 選択イベント
    /// </summary>
    public void OnSelectButton(GameObject button)
    {
        //初期化チェック
        if(!m_isInitialized)
        {
            return;
        }

        if (m_closeBtnObj.Equals(button))
        {
            Hide();
        }
    }
    /// <summary>
    /// Reached from the close button and, through OnBackKey, from the back key.
    /// </summary>
    private void Hide()
    {
        m_rootPanelObj.SetActive(false);
        AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.MostPopup);

        AppRequestInfo.Instance().Add(
                REQUEST_NAME,
                AppBuyMostMenu.REQUEST_NAME,
                (int)AppBuyMostMenu.eRequestID.CloseTermsUseWin,
                null);
        SetRno((int)eStatusID.Hide);
    }

    /// <summary>
    /// 表示開始
    /// </summary>
    public bool Show()
    {
        if (!m_isInitialized)
        {
            return false;
        }

        //パネルオブジェクトのチェック
        if (m_rootPanelObj == null)
        {
            return false;
        }
        // Uses the MostPopup slot rather than Popup, which the age window keeps registered while
        // this window is open.
        AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.MostPopup, OnBackKey);
        m_rootPanelObj.SetActive(true);

        //スクロール位置をリセット
        UIScrollView txt_scr = m_textScrObj.GetComponent<UIScrollView>();
        // Every Show starts with the text scrolled back to the top.
        txt_scr.ResetPosition();
        //アクティブ状態にセット
        SetRno((int)eStatusID.Action);
        return true;
    }
    #endregion

    void OnBackKey()
    {
        // The back key works only while the window is shown; in any other state it is ignored.
        if ((eStatusID)m_rno0 != eStatusID.Action)
        {
            return;
        }
        Hide();
    }
}
