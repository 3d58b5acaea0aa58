// ============================================================================
/// <summary>
/// 年齢未成年確認ウィンドウ
/// </summary>
// ============================================================================
using UnityEngine;

using GlobalMenu;

/// <summary>
/// Confirmation window for a buyer under the age limit, with yes, no and terms-of-use buttons. Each
/// choice hides the panel and posts a request to AppBuyMostMenu: StartBuy for yes,
/// CancelAgeMinorWin for no or the back key, ShowTermsUseWin for terms. m_rno0 records the state
/// (Hide, Action or ActionTermsUse), and Show reads it to decide whether to register the back key
/// again. Show and OnSelectButton do nothing until Initialize has succeeded.
/// </summary>
public class AppBuyAgeMinorWin : aeMonoBehaviourBaseExtend
{
    #region 公開型宣言
    //! リクエスト名
    public const string REQUEST_NAME = "AppBuyAgeMinorWin";
    #endregion

    #region オブジェクトパラメータ
    //! パネルオブジェクトリスト
    [SerializeField] private GameObject m_rootPanelObj = null;
    //! 警告テキストオブジェクト
    [SerializeField] private GameObject m_warningTextObj = null;
    //! イエスボタンオブジェクト
    [SerializeField] private GameObject m_yesBtnObj = null;
    //! ノーボタンオブジェクト
    [SerializeField] private GameObject m_noBtnObj = null;
    /// <summary>
    /// Terms-of-use button; InitButtonEvent fails if this is null, just as it does for the yes and
    /// no buttons.
    /// </summary>
    [SerializeField] private GameObject m_termsUseBtnObj = null;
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
        //! 利用規約表示状態
        ActionTermsUse,
    };
    #endregion

    #region 内部変数

    //! 初期化フラグ
    bool m_isInitialized = false;
    /// <summary>
    /// Copy of the settings given to Initialize; InitButtonEvent reads its priorities to register
    /// the buttons.
    /// </summary>
    sSettingInfo m_settingInfo;
    #endregion

    #region パブリック型宣言
    /// <summary>
    /// ウィンドウ設定情報構造体
    /// </summary>
    public struct sSettingInfo
    {
        public AppBuyBusinessFlow.sAgeInfo	ageInfo;
        /// <summary>
        /// One group priority shared by all three buttons; each button has its own priority field
        /// below.
        /// </summary>
        public int btnGpPri;
        public int yesBtnPri;
        public int noBtnPri;
        public int termsUsePri;
        /// <summary>
        /// Copies field by field, with ageInfo copied through its own Set.
        /// </summary>
        public void Set(sSettingInfo info)
        {
            ageInfo.Set(info.ageInfo);
            btnGpPri = info.btnGpPri;
            yesBtnPri = info.yesBtnPri;
            noBtnPri = info.noBtnPri;
            termsUsePri = info.termsUsePri;
        }
    }
    #endregion

    #region システム

    /**
     * 開始関数
     */
    void Start()
    {

    }

    /**
     * 更新関数
     */
    void Update()
    {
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
            // Returns before touching the flag or the state, so a missing panel leaves both as
            // they were.
            return false;
        }

        //画面情報
        m_settingInfo.Set(info);

        if (!InitButtonEvent())
        {
            // A missing button clears the flag and sets the Invalid state, so later Show and
            // OnSelectButton calls return at once.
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
        //初期化フラグ
        m_isInitialized = false;
        //初期化失敗として設定
        SetRno((int)eStatusID.Invalid);

        return false;
    }

    //ボタンイベント初期化
    bool InitButtonEvent()
    {
        // All three buttons are checked before any is registered, so a failure leaves none of them
        // registered.
        if(m_yesBtnObj == null)
        {
            return false;
        }
        if(m_noBtnObj == null)
        {
            return false;
        }
        if(m_termsUseBtnObj == null)
        {
            return false;
        }

        AppButtonEventManager.Instance().RegistButton( m_settingInfo.btnGpPri, m_settingInfo.yesBtnPri , m_yesBtnObj);
        AppButtonEventManager.Instance().RegistButton( m_settingInfo.btnGpPri, m_settingInfo.noBtnPri , m_noBtnObj);
        AppButtonEventManager.Instance().RegistButton( m_settingInfo.btnGpPri, m_settingInfo.termsUsePri , m_termsUseBtnObj);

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
            // Clicks that arrive before a successful Initialize are ignored.
            return;
        }


        //変更
        if (m_yesBtnObj.Equals(button))
        {
            // The yes path does the same teardown as BackMenu and differs only in the request it
            // posts: StartBuy instead of CancelAgeMinorWin.
            AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
            AppGlobalMenu.Instance().ShowFrontFilter(eFilterType.Alpha , eFrontFilterFlgID.Normal);
            m_rootPanelObj.SetActive(false);

            AppRequestInfo.Instance().Add(
                REQUEST_NAME,
                AppBuyMostMenu.REQUEST_NAME,
                (int)AppBuyMostMenu.eRequestID.StartBuy,
                null);
            //停止状態にもどす
            SetRno((int)eStatusID.Hide);
        }
        else if (m_noBtnObj.Equals(button))
        {
            BackMenu();
        }
        else if ( m_termsUseBtnObj.Equals(button))
        {
            // The terms path hides only the panel: the back-key callback stays registered and no
            // front filter is shown, because the window returns once the terms window closes.
            m_rootPanelObj.SetActive(false);

            AppRequestInfo.Instance().Add(
                REQUEST_NAME,
                AppBuyMostMenu.REQUEST_NAME,
                (int)AppBuyMostMenu.eRequestID.ShowTermsUseWin,
                null);

            // Show reads this state so it does not register the back key a second time when the
            // window returns.
            SetRno((int)eStatusID.ActionTermsUse);
        }
    }

    /// <summary>
    /// Shared by the no button and by the back-key callback that Show registers.
    /// </summary>
    void BackMenu()
    {
        AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);
        AppGlobalMenu.Instance().ShowFrontFilter(eFilterType.Alpha , eFrontFilterFlgID.Normal);
        m_rootPanelObj.SetActive(false);

        AppRequestInfo.Instance().Add(
             REQUEST_NAME,
             AppBuyMostMenu.REQUEST_NAME,
             (int)AppBuyMostMenu.eRequestID.CancelAgeMinorWin,
             null);
        //停止状態にもどす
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

        // Example: Show registers BackMenu and sets Action; the terms button sets ActionTermsUse;
        // when Show runs again this check skips registration, because the earlier callback was
        // never released.
        if( (eStatusID)m_rno0 != eStatusID.ActionTermsUse)
        { 
            AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Popup,BackMenu);
        }
        // Removes the alpha filter that the yes and no paths put up when they close the window.
        AppGlobalMenu.Instance().HideFrontFilter(eFrontFilterFlgID.Normal);

        //SE再生
        aeSoundManager.GetSE().Play(aeSoundFileName.eList.SePwinShow);

        m_rootPanelObj.SetActive(true);
        //アクティブ状態にセット
        SetRno((int)eStatusID.Action);
        return true;
    }
    #endregion
}
