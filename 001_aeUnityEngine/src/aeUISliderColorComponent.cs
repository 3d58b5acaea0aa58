/*
 * Tints a UISprite from a slider value by blending through the COLORS list, spread evenly over the
 * slider range. OnEnable builds the delegate once, uses the slider on the same object when
 * TARGET_SLIDER is unset, adds the delegate to onChange and applies the current value. OnDisable
 * and OnDestroy remove it again.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// スライダーに従い画像の色変更
/// </summary>
[RequireComponent( typeof( aeUISliderComponent ) )]
public class aeUISliderColorComponent : aeMonoBehaviourBase {

    /// <summary>
    /// 色
    /// </summary>
    public Color[] COLORS;

    /// <summary>
    /// 色を変更する画像
    /// </summary>
    public UISprite COLOR_CHANGE_SPRITE;

    /// <summary>
    /// ターゲットスライダー
    /// </summary>
    public aeUISliderComponent TARGET_SLIDER;
    

    /// <summary>
    /// Event
    /// </summary>
    protected EventDelegate m_event_delegate;

	/// <summary>
    /// スライダーコンポーネントの取得
    /// </summary>
    public aeUISliderComponent GetSliderComponent()
    {
        return TARGET_SLIDER;
    }
    
	/// <summary>
    /// 生成
    /// </summary>
    protected void OnEnable()
    {
        if ( m_event_delegate == null )
        {
            m_event_delegate = new EventDelegate( OnValueChange );
        }

        if ( TARGET_SLIDER == null )
        {
            TARGET_SLIDER = GetComponent<aeUISliderComponent>();
        }

        TARGET_SLIDER.onChange.Add( m_event_delegate );

        OnValueChange();
    }

    /// <summary>
    /// 破棄前処理
    /// </summary>
    protected void OnDisable()
    {
        if ( m_event_delegate != null )
        {
            TARGET_SLIDER.onChange.Remove( m_event_delegate );
        }
    }

    /// <summary>
    /// 値が変更されたときに
    /// </summary>
    public void OnValueChange()
    {
        if (  COLOR_CHANGE_SPRITE == null || COLORS == null
            || COLORS.Length == 0 )
        {
            return;
        }

        // 色の間隔分ある
        float value = TARGET_SLIDER.value;

        // Scales the value to the number of gaps between colors. For example, 3 colors and value
        // 0.75 give 1.5, which means index 1 and a blend of 0.5 between COLORS[1] and COLORS[2].
        value *= COLORS.Length - 1;

        int index = Mathf.FloorToInt( value );

        Color col = COLORS[ 0 ];

        // A negative value keeps COLORS[0]. Value 1.0 lands exactly on the last index and takes
        // that color, and anything larger clamps to the last color. A single color gives 0 gaps
        // and always yields COLORS[0].
        if ( index >= 0 )
        {
            if ( index + 1 < COLORS.Length )
            {
                float range = value - index;

                col = Color.Lerp( COLORS[ index ], COLORS[ index + 1 ], range );
            }
            else if( index < COLORS.Length )
            {
                col = COLORS[ index ];
            }
            else
            {
                col = COLORS[ COLORS.Length - 1 ];
            }
        }

        COLOR_CHANGE_SPRITE.color = col;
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

        if ( m_event_delegate != null && TARGET_SLIDER != null )
        {
            TARGET_SLIDER.onChange.Remove( m_event_delegate );
        }

        m_event_delegate = null;
    }

    #endregion
}
