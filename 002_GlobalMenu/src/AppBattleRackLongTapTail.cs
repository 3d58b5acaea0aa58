/*
 * Shows two stacked sprites that follow a marker position and grow in steps during a long press.
 * Create builds them once: a 240-unit background at depth 25 and a 200-unit foreground at depth
 * 26. Each frame, Execution sets the background sprite name and position. When the animation
 * number changes, Execution retargets the marker scale helper to 1, 1.26 or 1.32 and applies
 * whatever non-negative scale it returns to both sprites. SetActive(true) resets the step to 1 and
 * the scale to 1.
 */
using UnityEngine;

/// <summary>
/// @file AppBattleRackLongTapTail.cs
/// <summary>長押し時の炎のスプライト表示クラス</summary>
public class AppBattleRackLongTapTail : aeBase
{

    //// パラメータ ////
    //! 表示オブジェクト
    private aeNGUISprite[] m_sprite;

    private AppBattleRackPoint.stMarkerScale m_maraker_scale;

    //! 表示フラグ
    private bool m_bActive;

    //! 十字アイコンの拡大アニメの開始位置
    private int m_anim_no = 0;

    //// 初期化&終了化 ////

    //! コンストラクタ
    public AppBattleRackLongTapTail()
    {
    }

    public void Create()
    {
        // The null check makes Create one-shot; calling it again keeps the existing sprites.
        if (m_sprite == null)
        {
            long msk = aeLayerManager.Regist("__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME);
            m_sprite = new aeNGUISprite[2];
            m_maraker_scale.Initialize(1f);
            for (int idx = 0; idx < m_sprite.Length; idx++)
            {
                m_sprite[idx] = new aeNGUISprite();
                // Index 0 is the background, and its sprite name is replaced every frame by
                // SetBgSprite.
                m_sprite[idx].Create("longtail", "NGUI/Battle/Console/Mark", (idx != 0) ? "ubt_col1" : "ubt_bg_lose");
                m_sprite[idx].SetPanelLayer(msk);
                aeGameObject.AddChild(AppBattleObject.GetRackObject(), m_sprite[idx].GetGameObject());
                m_sprite[idx].SetDepth((idx != 0) ? 26 : 25);

                float size = (idx != 0) ? 200f : 240f;
                m_sprite[idx].SetDimensions(new Vector2(size, size));

                m_sprite[idx].SetLocalScale(new Vector3(1.0f, 1.0f, 1));
                m_sprite[idx].SetActive(true);
            }

            // Set true first so SetActive(false) is not skipped by its no-change check and really
            // parks both sprites off screen.
            m_bActive = true;
            SetActive(false);
        }
    }

    /// <summary>
    /// Assigns the name only when the sprite exists and the name is non-empty; the atlas argument
    /// is not read.
    /// </summary>
    private void SpriteChangeFunc(aeNGUISpriteExtend sprite, string atlas, string sprite_name)
    {
        //スプライト処理
        if (sprite != null && !string.IsNullOrEmpty(sprite_name))
        {
            sprite.spriteName = sprite_name;
        }
    }


    //! 廃棄
    public override void Dispose()
    {
        base.Dispose();

        if (m_sprite != null)
        {
            for (int idx = 0; idx < m_sprite.Length; idx++)
            {
                if (m_sprite[idx] != null)
                {
                    m_sprite[idx].Dispose();
                    m_sprite[idx] = null;
                }
            }

            m_sprite = null;
        }
    }


    //! 表示座標切り替え
    public void Execution(Vector3 pos, string bg_name, int anim_no)
    {
        SetBgSprite(bg_name);
        SetPosition(pos);

        // Only a changed number retargets the scale. Numbers other than 1 to 3 are still recorded
        // but leave the target as it was.
        if (m_anim_no != anim_no)
        {
            switch (anim_no)
            {
                case 1:
                    m_maraker_scale.ChangeScale(1f);
                    break;
                case 2:
                    m_maraker_scale.ChangeScale(1.26f);
                    break;
                case 3:
                    m_maraker_scale.ChangeScale(1.32f);
                    break;
            }

            m_anim_no = anim_no;
        }

        //拡大アニメ
        if (m_sprite != null)
        {
            float scale = m_maraker_scale.UpdateScale();
            // A negative value from UpdateScale leaves the current scale untouched for this frame.
            if (scale >= 0f)
            {
                Vector3 anim_scale = new Vector3(scale, scale, 1f);
                for (int i = 0; i < m_sprite.Length; ++i)
                {
                    if (m_sprite[i] != null)
                    {
                        m_sprite[i].SetLocalScale(anim_scale);
                    }
                }
            }
        }
    }

    //! 表示切り替え
    public void SetActive(bool bActive)
    {
        // A repeated call with the same value does nothing, so the reset below happens only on a
        // real hidden-to-shown change.
        if (m_bActive == bActive)
        {
            return;
        }

        for (int idx = 0; idx < m_sprite.Length; idx++)
        {
            if (!bActive)
            {//!< 非表示
                m_sprite[idx].SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
            }

            if (bActive)
            {//!< 表示
                m_sprite[idx].SetLocalScale(new Vector3(1.0f, 1.0f, 1.0f));
            }
        }

        m_bActive = bActive;

        if (bActive == true)
        {
            // Starting at step 1 means a first Execution with anim_no 1 does not call ChangeScale
            // again.
            m_anim_no = 1;//最初のアニメから始める
            m_maraker_scale.Initialize(1f);
        }
    }

    //! 使用有無判断
    public bool IsUsed()
    {
        return m_bActive;
    }

    //! 背景スプライト設定
    void SetBgSprite(string spriteName)
    {
        m_sprite[0].SetSpriteName(spriteName);
    }

    //! 座標設定
    void SetPosition(Vector3 pos)
    {
        for (int idx = 0; idx < m_sprite.Length; idx++)
        {
            m_sprite[idx].SetLocalPosition(pos);
        }
    }
}
