// ============================================================================
/// <summary>
/// 年齢エラー警告ウィンドウ
/// </summary>
// ============================================================================
using UnityEngine;

/// <summary>
/// Notice window shown when the buyer's age blocks a purchase. Its close button and the back key
/// both lead to BackMenu, which sends the purchase menu back to the age input.
/// </summary>
public class AppBuyAgeErrWin : aeMonoBehaviourBaseExtend
{
    #region 公開型宣言
    //! リクエスト名
    public const string REQUEST_NAME = "AppBuyAgeErrWin";
    #endregion

    #region オブジェクトパラメータ
    //! パネルオブジェクトリスト
    [SerializeField] private GameObject m_rootPanelObj = null;
    //! 警告テキストオブジェクト
    [SerializeField] private GameObject m_warningTextObj = null;
    //! オーケーボタンオブジェクト
    [SerializeField] private GameObject m_closeBtnObj = null;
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
    /// <summary>
    /// A copy of the settings passed to Initialize. InitButtonEvent reads the button priorities
    /// from here, so it must run after Set.
    /// </summary>
    sSettingInfo m_settingInfo;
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
    void Start()
    {

    }

    /**
     * 更新関数
     */
    void Update()
    {
        // All states do nothing per frame. The state only records whether the window is hidden,
        // shown or failed.
        switch ((eStatusID)m_rno0)
        {
            case eStatusID.Invalid:
                break;
            case eStatusID.Hide:
                break;
            case eStatusID.Action:
                break;
        }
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

        // On failure the window stays Invalid and uninitialized, so Show and OnSelectButton do
        // nothing.
        if (!InitButtonEvent())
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
        //初期化フラグ
        m_isInitialized = false;
        //初期化失敗として設定
        SetRno((int)eStatusID.Invalid);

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
            BackMenu();
        }
    }

    /// <summary>
    /// Shared by the close button and the back key. It releases the Popup back-key slot that Show
    /// registered, so the slot is free for the next popup.
    /// </summary>
    void BackMenu()
    {
        AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);

        m_rootPanelObj.SetActive(false);

        // The purchase menu picks up this request and shows the age input again, its text reset.
        AppRequestInfo.Instance().Add(
             REQUEST_NAME,
             AppBuyMostMenu.REQUEST_NAME,
             (int)AppBuyMostMenu.eRequestID.ShowAgeCheckWin,
             true);
        //待機状態にもどす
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

        m_rootPanelObj.SetActive(true);
        // Registered after the panel is made active, so the back key only acts while the window is
        // visible.
        AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Popup,BackMenu);

        //SE再生
        aeSoundManager.GetSE().Play(aeSoundFileName.eList.SePwinShow);

        //アクティブ状態にセット
        SetRno((int)eStatusID.Action);

        return true;
    }
    #endregion
}
