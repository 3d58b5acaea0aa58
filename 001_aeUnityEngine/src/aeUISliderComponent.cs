/*
 * NGUI slider whose value is clamped to an inspector-set range, with helpers that read and write
 * the value as a fraction of that range. SetValue and ForceUpdate both clamp to
 * DOWNER_RANGE..UPPER_RANGE. ForceUpdate then redraws the foreground and places the thumb from the
 * stored value.
 */
using UnityEngine;

/// <summary>
/// スライダーコンポーネント
/// </summary>
public class aeUISliderComponent : UISlider, aeUIComponent
{
    public float DOWNER_RANGE = 0.0f;
    public float UPPER_RANGE = 1.0f;
    protected enum eFlag
    {
        Pause,
    }
    protected aeFlag m_flag = new aeFlag();
    protected override void OnStart()
    {
        base.OnStart();
        return;
    }
    protected override void Upgrade()
    {
        base.Upgrade();
        return;
    }
    protected override float LocalToValue(Vector2 localPos)
    {
        return( base.LocalToValue(localPos) );
    }
    public void SetValue(float value)
    {
        // Values outside the range are clamped: with a range of 0.2..0.6, 0.9 is stored as 0.6 and
        // 0.1 as 0.2.
        if ( this.UPPER_RANGE < value )
        {
            value = this.UPPER_RANGE;
        }
        else if ( this.DOWNER_RANGE > value )
        {
            value = DOWNER_RANGE;
        }
        base.value = value;
    }
    public float GetValue()
    {
        return( base.value );
    }
    public float GetValueZeroToOne()
    {
        // Maps the value onto 0..1 within the range: a range of 0.2..0.6 and a value of 0.4 give
        // 0.2 / 0.4 = 0.5. Equal bounds make the divisor zero, and float division then yields
        // infinity or NaN instead of throwing.
        float range = base.value - this.DOWNER_RANGE;
        float width = this.UPPER_RANGE - this.DOWNER_RANGE;
        return (range / width);
    }
    public void SetValueZeroToOne(float value)
    {
        // Inverse of GetValueZeroToOne: 0.5 with a range of 0.2..0.6 writes 0.4. The input is not
        // clamped here.
        float width = this.UPPER_RANGE - this.DOWNER_RANGE;
        base.value = this.DOWNER_RANGE + value * width;
    }
    protected void OnDestroy()
    {
        this.m_flag.Clear();
        this.m_flag = null;
    }
    public override void ForceUpdate()
    {
        if (this.UPPER_RANGE < base.value)
        {
            base.value = this.UPPER_RANGE;
        }
        else if (this.DOWNER_RANGE > base.value)
        {
            base.value = DOWNER_RANGE;
        }
        // Below this point, the stored value itself serves as the fill fraction, the draw-region
        // edge and the thumb interpolation factor.
        mIsDirty = false;

        if (mFG != null)
        {
            UISprite sprite = mFG as UISprite;

            if (isHorizontal)
            {
                // Filled sprites use fillAmount. Other foregrounds are cropped through drawRegion
                // (left, bottom, right, top), and when inverted they keep the right-hand part
                // instead of the left.
                if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
                {
                    sprite.fillAmount = base.value;
                }
                else
                {
                    mFG.drawRegion = isInverted ?
                        new Vector4(1f - base.value, 0f, 1f, 1f) :
                        new Vector4(0f, 0f, base.value, 1f);
                }
            }
            else if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
            {
                // Vertical filled sprites get their fill direction and invert flag set here on
                // every update.
                sprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
                sprite.invert = isInverted;
                sprite.fillAmount = base.value;
            }
            else
            {
                mFG.drawRegion = isInverted ?
                    new Vector4(0f, 1f - base.value, 1f, 1f) :
                    new Vector4(0f, 0f, 1f, base.value);
            }
        }

        if (thumb != null && (mFG != null || mBG != null))
        {
            // Starts from the foreground corners, or the background's when there is no foreground,
            // and insets them by the sprite border: x and z trim the left and right, y and w trim
            // the bottom and top.
            Vector3[] worldCorners = (mFG != null) ? mFG.localCorners : mBG.localCorners;
            Vector4 padding = (mFG != null) ? mFG.border : mBG.border;
            worldCorners[0].x += padding.x;
            worldCorners[1].x += padding.x;
            worldCorners[2].x -= padding.z;
            worldCorners[3].x -= padding.z;
            worldCorners[0].y += padding.y;
            worldCorners[1].y -= padding.w;
            worldCorners[2].y -= padding.w;
            worldCorners[3].y += padding.y;

            Transform t = (mFG != null) ? mFG.cachedTransform : mBG.cachedTransform;

            for (int i = 0; i < 4; ++i)
            {
                // Local corners become world positions, so the thumb is placed in world space.
                worldCorners[i] = t.TransformPoint(worldCorners[i]);
            }

            if (isHorizontal)
            {
                // The thumb moves between the midpoints of the left and right edges, in reverse
                // when inverted. The vertical branch below uses the bottom and top edges instead.
                Vector3 a = Vector3.Lerp(worldCorners[0], worldCorners[1], 0.5f);
                Vector3 b = Vector3.Lerp(worldCorners[2], worldCorners[3], 0.5f);
                SetThumbPosition(Vector3.Lerp(a, b, isInverted ? 1f - base.value : base.value));
            }
            else
            {
                Vector3 a = Vector3.Lerp(worldCorners[0], worldCorners[3], 0.5f);
                Vector3 b = Vector3.Lerp(worldCorners[1], worldCorners[2], 0.5f);
                SetThumbPosition(Vector3.Lerp(a, b, isInverted ? 1f - base.value : base.value));
            }
        }
    }
    public virtual void SetPauseStatus(bool pause)
    {
        if (pause)
        {
            this.m_flag.On((int)eFlag.Pause);
        }
        else
        {
            this.m_flag.Off((int)eFlag.Pause);
        }
    }
}
