/*
 * Shows quest stamina as a filled bar, a current/max fraction and a minutes:seconds timer until
 * the next point. Start caches the filled bar's full width once, along with the numerator's
 * default color, then draws the bar and fraction. Update redraws them only when the stamina from
 * the global menu's stamina component changes, but refreshes the timer every frame. The cached
 * width is passed to SetGauge as the full-scale length on every redraw.
 */
using UnityEngine;
using System;

//--------------------------------------------------
// Class
//--------------------------------------------------
// アプリ用グローバルメニューのスタミナゲージコンポーネン
public class AppGlobalMenuQuestStaminaGaugeComponent : aeMonoBehaviourBase
{
    [SerializeField]
    private aeNGUISpriteExtend STAMINA_GAUGE;           // 全体ゲージ

    [SerializeField]
    private aeNGUISpriteExtend STAMINA_GAUGE_FILLED;    // 現在のスタミナ保持ゲージ

    [SerializeField]
    private AppLabelLineConnectComponent STAMINA_DENOMINATOR;//!< 上限表記ラベル


    [SerializeField]
    private AppLabelLineConnectComponent STAMINA_NUMERATOR; //!< 所持精霊表記ラベル

    [SerializeField]
    private Color STAMINA_NUMERATOR_COLOR;                  //!< 上限を超えた時に変更する色格納用

    [SerializeField]
    private GameObject STAMINA_TIMER_SP;    //!< 精霊中央ランプ配置用親オブジェクト格納用

    [SerializeField]
    private AppLabelLineConnectComponent STAMINA_TIMER_MIN;//!< 分部分のゲージ上保持オブジェクト

    [SerializeField]
    private AppLabelLineConnectComponent STAMINA_TIMER_SEC;//!< 秒部分のゲージ上保持オブジェクト

    [SerializeField]
    private aeNGUILabelExtend STAMINA_TITLE;//!< 上部表記ラベル


    //--------------------------------------------------
    // User Variable
    //--------------------------------------------------
    private int m_user_stamina;

    private Color m_stamina_numerator_def_color;

    //--------------------------------------------------
    // size variable
    //--------------------------------------------------

    // スタミナゲージ横幅記憶用
    private Vector2 m_bar_invalid_size  = new Vector2(float.MinValue,float.MinValue);   //!< スタミナのバー用サイズ更新用無効値
    /// <summary>
    /// Starts at the same sentinel as m_bar_invalid_size, so Start reads the sprite size only on
    /// its first run.
    /// </summary>
    private Vector2 m_stamina_bar_size  = new Vector2(float.MinValue,float.MinValue);   //!< スタミナのバー用サイズ

    void Awake()
    {
    }

    void Start()
    {
        // The initial value comes from the global menu's stamina component rather than straight
        // from user data, so the first draw matches the ticking count.
        m_user_stamina = GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().GetUserStamina();

        // 現在のスタミナバーサイズを格納
        if(m_stamina_bar_size == m_bar_invalid_size)
        {
            m_stamina_bar_size      = new Vector2(STAMINA_GAUGE_FILLED.width, STAMINA_GAUGE_FILLED.height);
            if(STAMINA_NUMERATOR.SETTING.master != null) {
                // Kept so the numerator can return to its default color once stamina is at or
                // below the maximum again.
                m_stamina_numerator_def_color = STAMINA_NUMERATOR.SETTING.master.color;
            }
        }

        // ゲージを変更
        AppModuleSpriteHelper.SetGauge(STAMINA_GAUGE_FILLED, m_user_stamina, AppApplicationManager.GetUserDataInstance().GetStaminaMax(), m_stamina_bar_size.x);

        UpdateFractionNumber(AppApplicationManager.GetUserDataInstance().GetStaminaMax(), m_user_stamina);
    }

    void Update()
    {
        // スタミナが変わったか
        if(GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().GetUserStamina() != m_user_stamina)
        {
            m_user_stamina = GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().GetUserStamina();

            // ゲージを変更
            AppModuleSpriteHelper.SetGauge(STAMINA_GAUGE_FILLED, m_user_stamina, AppApplicationManager.GetUserDataInstance().GetStaminaMax(), m_stamina_bar_size.x);

            UpdateFractionNumber(AppApplicationManager.GetUserDataInstance().GetStaminaMax(), GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().GetUserStamina());
        }

        // タイマー部分
        UpdateTimerDisp();
    }

    private void UpdateFractionNumber(int maxVal, int nowVal) {
        STAMINA_DENOMINATOR.SetText(maxVal.ToString()); 
        STAMINA_NUMERATOR.SetText(nowVal.ToString());
        // A value equal to the maximum keeps the default color; only a count above it switches to
        // STAMINA_NUMERATOR_COLOR.
        if(nowVal <= maxVal) {
            STAMINA_NUMERATOR.SetColor(m_stamina_numerator_def_color, true, true);
        } else {
            STAMINA_NUMERATOR.SetColor(STAMINA_NUMERATOR_COLOR, true, true);
        }
    }

    // 回復
    private void UpdateTimerDisp()
    {
        float remainRepairTime = GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().GetOnePointRemainRepairTime();

        // Caps the display at 99:59, the most that two-digit minutes can show.
        if( 6000f <= remainRepairTime){ remainRepairTime = 5999f;}       // 表示上限に行ってしまったら表示を1秒待たせてからアップデートする

        // 残り時間が0以下になっているかどうか
        if(remainRepairTime > 0.0f)
        {
            int sec = 0;
            int min = 0;

            // 秒
            if(remainRepairTime < 60f)
            {
                sec = (int)remainRepairTime;
            }
            // 分
            else
            {
                // The cast truncates before the integer division: 754.6 s becomes 754, giving 12
                // minutes and 34 seconds, shown as "12" and "34" by the D2 format.
                min = (int)remainRepairTime/60;
                sec = (int)remainRepairTime%60;
            }

            // 分数
            if(STAMINA_TIMER_MIN != null)
            {
                STAMINA_TIMER_MIN.SetText( String.Format("{0:D2}", min) );
            }
            // 秒数
            if(STAMINA_TIMER_SEC != null)
            {
                STAMINA_TIMER_SEC.SetText( String.Format("{0:D2}", sec) );
            }

            if(STAMINA_TIMER_SP != null) STAMINA_TIMER_SP.SetActive(true);
        }
        else
        {
            // Reached at full stamina, where GetOnePointRemainRepairTime returns zero, and
            // whenever the countdown is not positive.
            if(STAMINA_TIMER_SP != null) STAMINA_TIMER_SP.SetActive(false);
        }
    }

    /// <summary>
    /// Returns false and leaves the label unchanged when no label is assigned or the string is null
    /// or empty; returns true after setting it.
    /// </summary>
    public bool SetStaminaTitleText(string str) {
        if(STAMINA_TITLE == null)        { return false;}
        if(str == null || str == string.Empty)  { return false;}

        STAMINA_TITLE.text  = str;
        return true;
    }
}
