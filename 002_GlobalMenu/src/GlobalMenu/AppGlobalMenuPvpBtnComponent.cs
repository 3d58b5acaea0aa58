/*
 * Drives the PvP menu button's spirit icons and recovery timer from the global menu's PvP stamina
 * component. Each frame UpdateState redraws the icons only when the stamina differs from
 * m_userSpirit, refreshes the minutes/seconds number sprites, and then runs the base button
 * update. It returns before any of this, base update included, while the component is missing.
 * UpdateStamina hides every layout and then shows one of three icon layouts chosen by the count.
 * SetFilter tints every icon in all three layouts before deferring to the base filter.
 */
using UnityEngine;

namespace GlobalMenu
{
//--------------------------------------------------
// Class
//--------------------------------------------------

// アプリ用グローバルメニューのボタン_PvPのコンポーネント
public class AppGlobalMenuPvpBtnComponent : AppGlobalMenuBtnBaseComponent
{
    [SerializeField]
    private GameObject m_spiritIconRoot3; //!< 表示用アイコンの親オブジェクト格納用(3体)

    [SerializeField]
    private GameObject m_spiritIconRoot4; //!< 表示用アイコンの親オブジェクト格納用(4体)

    [SerializeField]
    private GameObject m_spiritIconRoot5; //!< 表示用アイコンの親オブジェクト格納用(5体)

    [SerializeField]
    private GameObject[] m_spiritIconList3; //!< 表示用アイコンのオブジェクト格納用(3体)

    [SerializeField]
    private GameObject[] m_spiritIconList4; //!< 表示用アイコンのオブジェクト格納用(4体)

    [SerializeField]
    private GameObject[] m_spiritIconList5; //!< 表示用アイコンのオブジェクト格納用(5体)

	[SerializeField]
	private GameObject m_staminaTimerPanel; //!< 表示用タイマーの親オブジェクト格納用

    [SerializeField]
    private AppMenuNumberSpriteComponent m_staminaTimerSec; //!< 表示用スタミナタイマー関連(秒数部分)

    [SerializeField]
    private AppMenuNumberSpriteComponent m_staminaTimerMin; //!< 表示用スタミナタイマー関連(分部分)

    /// <summary>
    /// Starts at -1 so the first comparison differs from any real count and triggers a redraw.
    /// </summary>
    private int m_userSpirit = -1; //!< 表示用(精霊数)

    public override void Release()
    {
        base.Release();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        this.UpdateState();
    }

    public void UpdateState() {
        AppGlobalMenuPvpStaminaComponent menuPvpStaminaCom = AppGlobalMenu.Instance().GetPvpStaminaComponent();
        if (menuPvpStaminaCom == null) {return;}

        // 表示更新処理
        if (menuPvpStaminaCom.GetUserStamina() != m_userSpirit) {
            this.UpdateStamina();
        }

        // タイマー部分
        this.UpdateTimerDisp();

        // The base update runs last and is skipped when the stamina component is missing, since
        // Update reaches the base only through this method.
        base.Update();
    }

    public override bool Initialize(AppGlobalMenuBtnBaseComponent.sSettingInfo info) {
        // Draws the icons before handing off to the base initialization, whose result is returned.
        this.UpdateStamina();

        return base.Initialize(info);
    }

    public override bool SetFilter(bool active, Color col, bool btnEvent = true)
    {
        // 再設定
        Color colTg = new Color(1f, 1f, 1f, 1f);
        // When active, the RGB channels become col.a with alpha kept at 1: col.a 0.4 gives (0.4,
        // 0.4, 0.4, 1). When inactive, the icons return to plain white. The color's own RGB is
        // ignored.
        if (active) {
            colTg.r *= col.a;
            colTg.g *= col.a;
            colTg.b *= col.a;
        }
        // Null slots, and icons without the sprite component, are skipped.
        for(int i = 0; i < m_spiritIconList3.Length; i++) {
            if(m_spiritIconList3[i] == null)        { continue;}
            aeNGUISpriteExtend sp = m_spiritIconList3[i].GetComponent<aeNGUISpriteExtend>();
            if( sp == null )    { continue;}
            sp.color    = colTg;
        }
        for(int i = 0; i < m_spiritIconList4.Length; i++) {
            if(m_spiritIconList4[i] == null)        { continue;}
            aeNGUISpriteExtend sp = m_spiritIconList4[i].GetComponent<aeNGUISpriteExtend>();
            if( sp == null )    { continue;}
            sp.color    = colTg;
        }
        for(int i = 0; i < m_spiritIconList5.Length; i++) {
            if(m_spiritIconList5[i] == null)        { continue;}
            aeNGUISpriteExtend sp = m_spiritIconList5[i].GetComponent<aeNGUISpriteExtend>();
            if( sp == null )    { continue;}
            sp.color    = colTg;
        }
        return base.SetFilter(active, col, btnEvent);
    }

    // 表示更新処理
    public void UpdateStamina()
    {
        // Hides every root and icon first, so only the layout chosen below is visible; if the
        // stamina component is missing, everything stays hidden.
        this.HideStaminaIcon();

        AppGlobalMenuPvpStaminaComponent menuPvpStaminaCom = AppGlobalMenu.Instance().GetPvpStaminaComponent();
        if (menuPvpStaminaCom == null) {return;}

        m_userSpirit = menuPvpStaminaCom.GetUserStamina();

        int activeLen   = 0;
        int lenMax      = 0;

        // 表示する精霊数に応じて、表示するアイコンの親アイコン属性を切り替える。
        GameObject[] icons;
        // Counts of 4 and 5 use their own layouts; every other count, including 0 to 3 and
        // anything above 5, uses the three-icon layout.
        switch (m_userSpirit) {
            case 4: {
                lenMax   = this.m_spiritIconList4.Length;
                icons    = m_spiritIconList4;
                m_spiritIconRoot4.SetActive(true);
                break;
            }
            case 5: {
                lenMax   = this.m_spiritIconList5.Length;
                icons    = m_spiritIconList5;
                m_spiritIconRoot5.SetActive(true);
                break;
            }
            default: {  // 4体・5体以外は3体表示で対応する
                    lenMax   = this.m_spiritIconList3.Length;
                    icons    = m_spiritIconList3;
                    m_spiritIconRoot3.SetActive(true);
                    break;
                }
        }

        // 表示するアイコンの数を制御用の変数に格納。
        if (m_userSpirit >= lenMax) {
            // Clamped to the layout's icon count: a count of 7 falls to the three-icon layout and
            // fills all three.
            activeLen   = lenMax;
        }else{
            activeLen   = m_userSpirit;
        }

        int activeCnt = 0;
        // 精霊を持っている数だけアイコンを表示
        for(activeCnt = 0; activeCnt < activeLen; activeCnt++)
        {
            if(icons[activeCnt] == null) { continue;}
            icons[activeCnt].SetActive(true);

            // Positions 0 to 2 get "uic_pvp1" and positions 3 and up get "uic_pvp2": a count of 5
            // gives three of the first and two of the second.
            aeNGUISpriteExtend sp = icons[activeCnt].GetComponent<aeNGUISpriteExtend>();
            if(sp == null)    { continue;}
            // スプライト情報の切り替え
                 if( activeCnt <  3)    { sp.spriteName = "uic_pvp1";}  // 三体以下なら白色に
            else                        { sp.spriteName = "uic_pvp2";}  // 四体以上なら黄色に
        }
        // それ以外のアイコンは空の状態で表示しておく
        for(; activeCnt < lenMax; activeCnt++)
        {
            if(icons[activeCnt] == null) { continue;}
            // Unfilled positions are still activated, with the empty sprite, so every non-null
            // slot of the chosen layout is shown.
            icons[activeCnt].SetActive(true);

            aeNGUISpriteExtend sp = icons[activeCnt].GetComponent<aeNGUISpriteExtend>();
            if(sp == null)    { continue;}
            // スプライト情報の切り替え
            sp.spriteName = "uic_pvp0";
        }
    }

    // 精霊の表示アイコンを全て隠す
    private void HideStaminaIcon(){
        // 親オブジェクトを隠しておく
        if(m_spiritIconRoot3 != null)      {m_spiritIconRoot3.SetActive(false);}
        if(m_spiritIconRoot4 != null)      {m_spiritIconRoot4.SetActive(false);}
        if(m_spiritIconRoot5 != null)      {m_spiritIconRoot5.SetActive(false);}
        // 子になるオブジェクトも隠しておく
        for(int i = 0; i < m_spiritIconList3.Length; i++)
        {
            if(m_spiritIconList3[i] == null) { continue;}
            m_spiritIconList3[i].SetActive(false);
        }
        for(int i = 0; i < m_spiritIconList4.Length; i++)
        {
            if(m_spiritIconList4[i] == null) { continue;}
            m_spiritIconList4[i].SetActive(false);
        }
        for(int i = 0; i < m_spiritIconList5.Length; i++)
        {
            if(m_spiritIconList5[i] == null) { continue;}
            m_spiritIconList5[i].SetActive(false);
        }
    }

    // 回復
    private void UpdateTimerDisp()
    {
        // Not null-checked here because UpdateTimerDisp is only called from UpdateState after its
        // null check.
        float remainRepairTime = AppGlobalMenu.Instance().GetPvpStaminaComponent().GetOnePointRemainRepairTime();

        // Caps the display at 99:59. The time is then split into minutes and seconds, so 125.9 s
        // becomes 2 minutes and 5 seconds, which are drawn with CreateSprite.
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
                min = (int)remainRepairTime/60;
                sec = (int)remainRepairTime%60;
            }

            // 分数
            if(m_staminaTimerMin != null)
            {
                m_staminaTimerMin.CreateSprite( min );
            }
            // 秒数
            if(m_staminaTimerSec != null)
            {
                m_staminaTimerSec.CreateSprite( sec );
            }

            if(m_staminaTimerPanel != null) m_staminaTimerPanel.SetActive(true);
        }
        else
        {
            if(m_staminaTimerPanel != null) m_staminaTimerPanel.SetActive(false);
        }
    }
}

}
