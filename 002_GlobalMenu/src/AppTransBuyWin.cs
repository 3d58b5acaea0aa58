// ============================================================================
/// <summary>
/// トランス管理ウィンドウ クラス
/// </summary>
// ============================================================================
using UnityEngine;

using GlobalMenu;

/// <summary>
/// OK dialog. Initialize stores the settings, registers the OK button once and sets the text and
/// the button sprite. Pressing OK calls the onOk callback, then deactivates the whole GameObject.
/// Release removes the button from the button manager.
/// </summary>
public class AppTransBuyWin : aeMonoBehaviourBaseExtend
{
    #region オブジェクトパラメータ
    [SerializeField] private GameObject m_mainTexObj = null;
    [SerializeField] private GameObject m_okBtnObj = null;
    #endregion

    #region 内部変数
    sSettingInfo m_settingInfo;
	#endregion

	#region パブリック型宣言
	//! 決定呼び出し用デリゲート
	public delegate void OnSelButton();

    /// <summary>
    /// Chooses the atlas and sprite that InitOkWin puts on the OK button.
    /// </summary>
    public enum eButtonType
    {
        ok,
        transShop,
    }

    public struct sSettingInfo
    {
        public int btnGpPri;
        public int okBtnPri;
        /// <summary>
        /// Called when OK is pressed, before Hide; it may be null.
        /// </summary>
        public OnSelButton onOk;
        public eButtonType btnType;
        public string mainText;
    }
    #endregion

    #region 公開関数

    public bool Initialize(sSettingInfo setting)
    {
        if (m_okBtnObj == null)
            return false;

        m_settingInfo = setting;

        // The check stops a second Initialize from registering the same button again.
        if (!AppButtonEventManager.Instance().IsRegistButton(m_settingInfo.btnGpPri, m_okBtnObj))
        {
            AppButtonEventManager.Instance().RegistButton(m_settingInfo.btnGpPri, m_settingInfo.okBtnPri, m_okBtnObj);
        }

        // The result is ignored, so Initialize returns true even if the label or sprite component
        // is missing.
        InitOkWin(m_settingInfo.mainText, m_settingInfo.btnType);

        return true;
    }

    public void Release()
    {
        // Uses btnGpPri from the most recent Initialize.
        AppButtonEventManager.Instance().DeleteButton(m_settingInfo.btnGpPri, m_okBtnObj);
    }

	/// <summary>
	/// OKウィンドウを開く.
	/// </summary>
	public bool InitOkWin( string text , eButtonType type = eButtonType.ok )
	{
        if (m_mainTexObj == null)
            return false;

        if (m_okBtnObj == null)
            return false;

        m_okBtnObj.SetActive(true);
		/**
		 * メインテキスト更新
		 */
		aeNGUILabelExtend textLabel = m_mainTexObj.GetComponent<aeNGUILabelExtend>();
		if(textLabel == null)
		{
			return false;
		}
        textLabel.text = text;
        // Resizes the label to fit the new text.
        textLabel.SetDimensions();
		/**
		 * ボタン更新
		 */
		aeNGUISpriteExtend okBtnSprite = m_okBtnObj.GetComponent<aeNGUISpriteExtend>();
		if(okBtnSprite == null)
		{
			return false;
		}
        // Any other type value leaves the current atlas and sprite as they are.
        switch (type)
        {
            case eButtonType.ok:
                okBtnSprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.None,
                                                    "NGUI/UI/Common/ComButton1");
                okBtnSprite.spriteName = "ubt_wiye";
                break;
            case eButtonType.transShop:
                okBtnSprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.None,
											"NGUI/UI/Shop/shopParts_Update");
                okBtnSprite.spriteName = "ubt_cmsh";
                break;
        }
        m_okBtnObj.SetActive(true);
        return true;
	}

	public void Show()
	{
        this.gameObject.SetActive(true);
	}
	
	public void Hide()
	{
        this.gameObject.SetActive(false);
    }

	/// <summary>
	/// ボタン選択通知.
	/// </summary>
	public void OnSelectButton(object button)
	{
		if(m_okBtnObj.Equals(button))
		{
			//非表示に
			if(m_settingInfo.onOk != null)
            {
                // The callback runs while the window is still active; Hide follows it.
                m_settingInfo.onOk();
            }
            Hide();
        }
    }
    #endregion
}
