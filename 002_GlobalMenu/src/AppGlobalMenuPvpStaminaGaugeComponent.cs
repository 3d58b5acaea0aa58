/*
 * Draws the PvP stamina as a row of icons, switching each icon's sprite between a filled and an
 * empty name. Start draws once, and Update redraws only when the value from the global menu's PvP
 * stamina component differs from the one last drawn; both return early while that component is
 * missing.
 */
using UnityEngine;

// アプリ用グローバルメニューのスタミナゲージコンポーネント
public class AppGlobalMenuPvpStaminaGaugeComponent : aeMonoBehaviourBase
{
    // スタミナアイコンの配列
    [SerializeField]
    GameObject[] m_staminaIconList;

    // 表示している値
    private int m_userStamina = -1;

    public void Awake()
    {

    }

    // Use this for initialization
    void Start ()
    {
        // 現在の表示を更新
        UpdateStamina();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // スタミナが変わったかどうか
        if(GlobalMenu.AppGlobalMenu.Instance().GetPvpStaminaComponent() == null) return;
        if(GlobalMenu.AppGlobalMenu.Instance().GetPvpStaminaComponent().GetUserStamina() != m_userStamina)
        {
            // 現在の表示を更新
            UpdateStamina();
        }
    }

    // スタミナの描画を更新
    private void UpdateStamina()
    {
        if(GlobalMenu.AppGlobalMenu.Instance().GetPvpStaminaComponent() == null) return;
        // 値を更新しておく
        m_userStamina   = GlobalMenu.AppGlobalMenu.Instance().GetPvpStaminaComponent().GetUserStamina();

        // The filled count is the stamina clamped to the icon count: stamina 2 with 3 icons fills
        // icons 0 and 1 and empties icon 2, and stamina 0 or below fills none.
        int activeLen   = 0;

        // 表示する個数を取得
        if(m_userStamina >= m_staminaIconList.Length)
        {
            activeLen   = m_staminaIconList.Length;
        }
        else
        {
            activeLen   = m_userStamina;
        }

        int activeCnt = 0;
        // 表示する分だけをアクティブに表示
        for(activeCnt = 0; activeCnt < activeLen; activeCnt++)
        {
            // Null slots and objects without the sprite component are skipped but still count
            // toward the position.
            if(m_staminaIconList[activeCnt] == null) { continue;}
            aeNGUISpriteExtend sp = m_staminaIconList[activeCnt].GetComponent<aeNGUISpriteExtend>();
            if(sp == null)    { continue;}
            // スプライト情報の切り替え
            sp.spriteName = "uic_pvp1";
        }
        for(; activeCnt < m_staminaIconList.Length; activeCnt++)
        {
            if(m_staminaIconList[activeCnt] == null) { continue;}
            aeNGUISpriteExtend sp = m_staminaIconList[activeCnt].GetComponent<aeNGUISpriteExtend>();
            if(sp == null)    { continue;}
            // スプライト情報の切り替え
            sp.spriteName = "uic_pvp0";
        }
    }

}
