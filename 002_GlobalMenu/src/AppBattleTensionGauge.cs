/*
 * Drives the tension gauge, whose main sprite shows a value mapped through GAUGE_BASE_VALUE and
 * GAUGE_RATE_VALUE, while optional preview sprites and an effect animation mark each change.
 * Create gathers these pieces from the component and parks each preview off screen. The
 * four-argument SetFillAmount picks the case: a drop snaps the main bar and drains the down sprite
 * from the old value, and a rise eases the main bar up behind an up or guard sprite that already
 * shows the new value. Execution runs both sine-eased tweens, with a timer of -1 meaning idle, and
 * hides the previews when one ends.
 */
using UnityEngine;
using aeAnimationEngine;
/**
* テンションゲージ制御
*/
public class AppBattleTensionGauge : AppBattleGauge
{
    /**
     * コンストラクタ
     */
    public AppBattleTensionGauge()
    {
    }
    /**
     * エフェクトスプライトの表示切りかえ
     */
    private void SetActiveEffectSprite( aeNGUISpriteExtend sprite, bool bActive )
    {
        //エフェクトがnullでないこと
        if( sprite == null )
        {
            // A missing optional sprite is ignored, so callers can toggle all three sets without
            // checks.
            return;
        }
        //表示
        if( bActive == false )
        {
            //制御外部へ移動させる
            sprite.GetTransform().localPosition = AppBattleRackPhrase.OFF_SCREEN_POS;
        }
        else
        {
            // Hiding moves the sprite to OFF_SCREEN_POS instead of deactivating it, and showing
            // returns it to its parent's origin, so the object stays active throughout.
            sprite.GetTransform().localPosition = Vector3.zero;
        }
    }
    /**
     * エフェクトの表示切りかえ
     */
    private void SetActiveEffect( bool bActive )
    {
        if( m_effect_active == bActive )
        {
            // The cached flag skips redundant moves, so it must match the real position; Create
            // seeds it before the first call for that reason.
            return;
        }
        //表示
        if( bActive == false )
        {
            //制御外部へ移動させる
            m_effect_transform.localPosition = AppBattleRackPhrase.OFF_SCREEN_POS;
        }
        else
        {
            m_effect_transform.localPosition = Vector3.zero;
        }

        m_effect_active = bActive;
    }
    /**
     * 作成
     */
    public void Create( AppBattleTensionGaugeComponent component, bool clear_fill_amount )
    {
        // The base Create wraps the main gauge sprite and sets its starting fill; the play time it
        // stores is replaced further down.
        Create( component.GetGaugeObject(), component.GetPlayTime(), clear_fill_amount );
        //下ゲージ取得
        m_down_gauge = component.GetDownGaugeObject();
        if ( m_down_gauge != null )
        {
            m_down_gauge_sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>( m_down_gauge );
            // Each preview starts empty, active and off screen, so showing it later needs only a
            // position change.
            m_down_gauge_sprite.fillAmount = 0.0f;
            //有効化
            aeGameObject.SetActive( m_down_gauge, true );
            SetActiveEffectSprite( m_down_gauge_sprite, false );
        }
        //上ゲージ取得
        m_up_gauge = component.GetUpGaugeObject();
        if ( m_up_gauge != null )
        {
            m_up_gauge_sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>( m_up_gauge );
            m_up_gauge_sprite.fillAmount = 0.0f;
            //有効化
            aeGameObject.SetActive( m_up_gauge, true );
            SetActiveEffectSprite( m_up_gauge_sprite, false );
        }
        //防御時上げゲージ取得
        m_guard_gauge = component.GetGuardGaugeObject();
        if ( m_guard_gauge != null )
        {
            m_guard_gauge_sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>( m_guard_gauge );
            m_guard_gauge_sprite.fillAmount = 0.0f;
            //有効化
            aeGameObject.SetActive( m_guard_gauge, true );
            SetActiveEffectSprite( m_guard_gauge_sprite, false );
        }
        //エフェクト取得
        m_effect = component.GetEffectObject();
        if ( m_effect != null )
        {
            m_eff_animator = aeGameObject.GetComponent<ae2DAnimatorComponent>( m_effect );
            m_eff_animator.SetSpeedType( aeSpeedRate.eType.NORMAL );
            //有効化
            m_effect.SetActive( true );
            m_effect_transform = m_effect.transform;
            // Forcing the flag to true first makes the following SetActiveEffect(false) pass its
            // equality check and actually move the effect off screen.
            m_effect_active = true;
            //デフォルトでは表示しない
            SetActiveEffect( false );
        }
        //演出用ゲージ取得
        m_eff_down_gauge = component.GetDownGaugeEffect();
        if ( m_eff_down_gauge != null )
        {
            //有効化
            aeGameObject.SetActive( m_eff_down_gauge.gameObject, true );
            SetActiveEffectSprite( m_eff_down_gauge, false );
        }
        m_eff_up_gauge = component.GetUpGaugeEffect();
        if( m_eff_up_gauge != null )
        {
            //有効化
            aeGameObject.SetActive( m_eff_up_gauge.gameObject, true );
            SetActiveEffectSprite( m_eff_up_gauge, false );
        }
        m_eff_guard_gauge = component.GetGuardGaugeEffect();
        if ( m_eff_guard_gauge != null )
        {
            //有効化
            aeGameObject.SetActive( m_eff_guard_gauge.gameObject, true );
            SetActiveEffectSprite( m_eff_guard_gauge, false );
        }
        //基本値設定
        m_gauge_base = component.GAUGE_BASE_VALUE;
        //割合設定
        m_gauge_rate = component.GAUGE_RATE_VALUE;
        //演算時間設定
        m_time_max = 0.3f;
    }
    /**
     * 破棄
     */
    public override void Dispose()
    {
        base.Dispose();
    }

    public float GetFillAmountTime()
    {
        // Returns the tween length, which is 0.3 seconds once Create has run.
        return m_time_max;
    }

    private void SetEffAnimation( string anim_name )
    {
        // Without a name, an effect object or an animator, nothing plays and the effect keeps its
        // current state.
        if ( ( string.IsNullOrEmpty( anim_name ) ) || ( m_effect == null ) || ( m_eff_animator == null ) )
        {
            return;
        }

        SetActiveEffect( true );
        // The effect must be shown first, because Execution only advances the animator while the
        // effect is shown.
        m_eff_animator.RePlay( anim_name, false );
    }
    /**
     * 割合切り替え
     */
    public override void SetFillAmount( float val, bool immediate )
    {
        // The previous target becomes the tween start, so a change made mid-tween starts from the
        // old target rather than from the value currently drawn.
        m_from = m_fill_amount;
        // The displayed fill is value * m_gauge_rate + m_gauge_base. With a base of 0.1 and a rate
        // of 0.8, a value of 0.25 shows as 0.3.
        m_fill_amount = Mathf.Clamp01( val ) * m_gauge_rate + m_gauge_base;
        m_timer = 0.0f;

        if ( immediate == true )
        {
            // Immediate mode draws the target now and then sets the timer to -1, the idle marker
            // this class's Execution checks, instead of the base class's full-length marker.
            m_sprite.SetFillAmount( m_fill_amount );
            //演算を完了させる
            m_timer = -1.0f;
        }
        //演出中のゲージ制御
        m_sub_timer = -1.0f;
        //瞬時演出用に他のゲージを非表示
        HideAllSubGauge();
    }
    /**
     * 割合切り替え
     */
    public void SetFillAmount( float val, int effect, bool bGuard, bool bNoEffect = false )
    {
        // effect is only consulted when the mapped value equals the current target. In that case
        // -1 replays the damage effect, 1 replays the heal effect, and any other value does
        // nothing. bNoEffect suppresses the animation in every case.
        bool bImmediate = false;
        val = Mathf.Clamp01( val ) * m_gauge_rate + m_gauge_base;
        // A drop: the main bar jumps to the new value at the end of the method, and the down
        // sprite, set to the old value, drains to it over m_time_max on the sub timer. From 0.7 to
        // 0.4, the down sprite starts at 0.7 and eases to 0.4 while the main bar already shows
        // 0.4.
        if ( val < m_fill_amount )
        {
            bImmediate = true;

            m_timer = -1.0f;
            m_sub_timer = 0.0f;
            m_sub_from = m_fill_amount;

            m_down_gauge_sprite.fillAmount = m_fill_amount;
            SetActiveEffectSprite( m_down_gauge_sprite, true );
            SetActiveEffectSprite( m_up_gauge_sprite, false );
            SetActiveEffectSprite( m_guard_gauge_sprite, false );
            SetActiveEffectSprite( m_eff_down_gauge, true );
            SetActiveEffectSprite( m_eff_up_gauge, false );
            SetActiveEffectSprite( m_eff_guard_gauge, false );
            if ( bNoEffect == false )
            {
                SetEffAnimation( ANIMATOR_DOWN );
            }
        }
        else if ( val > m_fill_amount )
        {
            bImmediate = false;

            m_timer = 0.0f;
            m_sub_timer = -1.0f;
            m_from = m_fill_amount;
            //防御中はメインストックが増えない
            if ( bGuard == false )
            {
                m_up_gauge_sprite.fillAmount = val;
                SetActiveEffectSprite( m_up_gauge_sprite, true );
                SetActiveEffectSprite( m_down_gauge_sprite, false );
                SetActiveEffectSprite( m_guard_gauge_sprite, false );
                SetActiveEffectSprite( m_eff_up_gauge, true );
                SetActiveEffectSprite( m_eff_down_gauge, false );
                SetActiveEffectSprite( m_eff_guard_gauge, false );
            }
            else
            {
                m_guard_gauge_sprite.fillAmount = val;
                SetActiveEffectSprite( m_guard_gauge_sprite, true );
                SetActiveEffectSprite( m_up_gauge_sprite, false );
                SetActiveEffectSprite( m_down_gauge_sprite, false );
                SetActiveEffectSprite( m_eff_guard_gauge, true );
                SetActiveEffectSprite( m_eff_up_gauge, false );
                SetActiveEffectSprite( m_eff_down_gauge, false );
            }

            if ( bNoEffect == false )
            {
                // The heal animation plays for both normal and guard rises.
                SetEffAnimation( ANIMATOR_UP );
            }
        }
        else
        {
            // An unchanged value leaves the bar and both timers as they are and may only replay an
            // effect. It returns before the target is stored.
            switch( effect )
            {
            case -1:
                if ( bNoEffect == false )
                {
                    SetActiveEffectSprite( m_eff_down_gauge, true );
                    SetActiveEffectSprite( m_eff_up_gauge, false );
                    SetActiveEffectSprite( m_eff_guard_gauge, false );
                    SetEffAnimation( ANIMATOR_DOWN );
                }

                return;
            case 1:
                if ( bNoEffect == false )
                {
                    SetActiveEffectSprite( m_eff_up_gauge, true );
                    SetActiveEffectSprite( m_eff_down_gauge, false );
                    SetActiveEffectSprite( m_eff_guard_gauge, false );
                    SetEffAnimation( ANIMATOR_UP );
                }

                return;
            default:
                return;
            }
        }
        // The target is stored only after the branches, because the drop branch needs the old
        // target for m_sub_from and for the down sprite.
        m_fill_amount = val;

        if ( bImmediate == true )
        {
            m_sprite.SetFillAmount( m_fill_amount );
            //演算を完了させる
            m_timer = -1.0f;
        }
    }
    /**
     * 値
     */
    public override float GetValue()
    {
        // Reverses the mapping: with a base of 0.1 and a rate of 0.8, a displayed 0.3 returns
        // 0.25.
        return ( m_fill_amount - m_gauge_base ) / m_gauge_rate;
    }
    private void HideAllSubGauge()
    {
        // Only the three preview sprites are hidden; the m_eff_ sprites keep the position last
        // given to them.
        SetActiveEffectSprite( m_up_gauge_sprite, false );
        SetActiveEffectSprite( m_down_gauge_sprite, false );
        SetActiveEffectSprite( m_guard_gauge_sprite, false );
    }
    /**
     * 更新
     */
    public override void Execution()
    {
        //エフェクトの処理
        if( ( m_eff_animator != null ) && ( true == m_effect_active) )
        {
            // The animator is advanced here by hand and only while the effect is shown, and the
            // effect is hidden again once its animation ends.
            m_eff_animator.Execution();
            if( m_eff_animator.IsPlayEnd() == true )
            {
                SetActiveEffect( false );
            }
        }
        //ゲージの演算
        {
            // This override does not call the base Execution, so only the -1 idle marker controls
            // the tween.
            if ( m_timer >= 0.0f )
            {
                m_timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.NORMAL );

                float rate = m_timer / m_time_max;

                if ( rate >= 1.0f )
                {
                    rate = 1.0f;
                    // Reaching the end sets the idle marker and hides the previews, so the up or
                    // guard sprite disappears as the main bar arrives.
                    m_timer = -1.0f;
                    //表示を非表示にする
                    HideAllSubGauge();
                }
                // Sine ease-out: a linear progress of 0.5 becomes sin(pi/4), about 0.71, so most
                // of the motion happens early. The lerp then runs from the fixed m_from, not from
                // the drawn value.
                rate = Mathf.Sin( rate * ( Mathf.PI / 2.0f ) );
                //Lerpをつかうと滑らかに動かなくなるのでここでやる
                rate = Mathf.Lerp( m_from, m_fill_amount, rate );

                m_sprite.SetFillAmount( rate );
            }

            //ゲージ演出の演算
            if ( m_sub_timer >= 0.0f )
            {
                m_sub_timer += aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.NORMAL );

                float rate = m_sub_timer / m_time_max;

                if ( rate >= 1.0f )
                {
                    // On completion the down sprite is only hidden; its fill is not updated one
                    // last time.
                    m_sub_timer = -1.0f;
                    //表示を非表示にする
                    HideAllSubGauge();
                }
                else
                {
                    rate = Mathf.Sin( rate * ( Mathf.PI / 2.0f ) );
                    //Lerpをつかうと滑らかに動かなくなるのでここでやる
                    rate = Mathf.Lerp( m_sub_from, m_fill_amount, rate );

                    // The down sprite shrinks from m_sub_from toward the new target with the same
                    // easing, which shows the amount just lost.
                    m_down_gauge_sprite.fillAmount = rate;
                }
            }
        }
    }

    private const string ANIMATOR_UP = "TensionGaugeHeal";
    private const string ANIMATOR_DOWN = "TensionDamage";
    private const string ANIMATOR_GUARD = "TensionEffectRecovery";

    private GameObject m_down_gauge;    //!< 下スプライト
    private GameObject m_up_gauge;      //!< 上スプライト
    private GameObject m_guard_gauge;   //!< 防御時上げスプライト
    private GameObject m_effect;        //!< エフェクト
    private ae2DAnimatorComponent m_eff_animator;        //!< エフェクト用のアニメータ
    private aeNGUISpriteExtend m_down_gauge_sprite;  //!< 下スプライト
    private aeNGUISpriteExtend m_up_gauge_sprite;    //!< 上スプライト
    private aeNGUISpriteExtend m_guard_gauge_sprite = null;    //!< 防御時上げスプライト
    private float m_gauge_base;     //!< ゲージの基本値
    private float m_gauge_rate;     //!< ゲージの割合

    /// <summary>
    /// Start value of the main tween, captured when a rise or a new target begins.
    /// </summary>
    private float m_from;
    /// <summary>
    /// Timer for the drain tween; like m_timer in this class, -1 means idle.
    /// </summary>
    private float m_sub_timer;
    /// <summary>
    /// Value the down sprite drains from, which is the target before the drop.
    /// </summary>
    private float m_sub_from;

    private aeNGUISpriteExtend m_eff_down_gauge = null;    //!< ゲージの演出下ゲージ
    private aeNGUISpriteExtend m_eff_up_gauge = null;      //!< ゲージの演出上ゲージ
    private aeNGUISpriteExtend m_eff_guard_gauge = null;   //!< ゲージの演出防御時上げゲージ

    private bool m_effect_active;                           //!< エフェクト表示フラグ
    private Transform m_effect_transform;                   //!< エフェクトの親
}
