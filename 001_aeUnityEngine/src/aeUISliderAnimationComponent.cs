/*
 * Scrubs a legacy Animation's default clip with a slider. Enabling finds the required slider, adds
 * OnValueChange to its onChange list and applies the current value at once. Disabling or
 * destroying removes that same delegate. Each change sets the clip state's time to length times
 * value and its speed to 0, so the clip holds that frame; for example, a 2 s clip at value 0.25
 * shows 0.5 s.
 */
using UnityEngine;

/// <summary>
/// アニメーション再生スライダー
/// </summary>
[RequireComponent( typeof( aeUISliderComponent ) )]
public class aeUISliderAnimationComponent : aeMonoBehaviourBase {

    public Animation TARGET_ANIMATION_COMPONENT;

    protected aeUISliderComponent m_slider;
    /// <summary>
    /// Built once and then reused, so OnDisable and OnDestroy can remove the exact instance that
    /// OnEnable added.
    /// </summary>
    protected EventDelegate m_event_delegate;
    

    /// <summary>
    /// スライダーコンポーネントの取得
    /// </summary>
    public aeUISliderComponent GetSliderComponent()
    {
        return m_slider;
    }
    
	/// <summary>
    /// 生成
    /// </summary>
    protected void OnEnable()
    {
        if ( m_slider == null )
        {
            m_slider = GetComponent<aeUISliderComponent>();
        }

        if ( m_event_delegate == null )
        {
            m_event_delegate = new EventDelegate( OnValueChange );
        }

        m_slider.onChange.Add( m_event_delegate );

        // Applies the slider's current value right away, without waiting for the next change.
        OnValueChange();
    }

    /// <summary>
    /// 破棄前処理
    /// </summary>
    protected void OnDisable()
    {
        if ( m_event_delegate != null )
        {
            m_slider.onChange.Remove( m_event_delegate );
        }
    }

    /// <summary>
    /// 値が変更されたときに
    /// </summary>
    public void OnValueChange()
    {
        if ( TARGET_ANIMATION_COMPONENT == null || GetSliderComponent() == null )
        {
            return;
        }

        string clip_name = TARGET_ANIMATION_COMPONENT.clip.name;
        AnimationState state = TARGET_ANIMATION_COMPONENT[ clip_name ];

        if ( state == null )
        {
            return;
        }

        state.time = state.length * m_slider.value;

        state.speed = 0;
    }

    #region delegate method
    #endregion

    #region method
    #endregion

    #region overrider
    /// <summary>
    /// 破棄前処理
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        if ( m_event_delegate != null && m_slider != null )
        {
            m_slider.onChange.Remove( m_event_delegate );
        }

        m_event_delegate = null;
        m_slider = null;
    }

    #endregion
}
