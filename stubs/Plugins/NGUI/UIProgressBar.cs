// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value 0..1 that is kept, shown
// through the foreground widget's drawRegion or a filled sprite's fillAmount and the thumb's
// position, and reported to the onChange delegates when it changes. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI, where a slider or scroll bar follows presses and drags on its widgets, nothing here
/// turns input into a value: Upgrade and OnStart are empty, UISlider and UIScrollBar override
/// neither, nothing in the document calls LocalToValue, and onDragFinished is assigned by
/// UICenterOnChild but never invoked. As a result, the value changes only when code sets it, and
/// drag-finished recentering never runs from a bar.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	public delegate void OnDragFinished();

	/// <summary>The bar whose onChange delegates run at the moment.</summary>
	public static UIProgressBar current;

	public OnDragFinished onDragFinished;
	public Transform thumb;

	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	protected Transform mTrans;
	protected bool mIsDirty = false;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public Transform cachedTransform
	{
		get {
			if (mTrans == null) {
				mTrans = transform;
			}
			return mTrans;
		}
	}

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set { mFG = value; }
	}

	public UIWidget backgroundWidget
	{
		get { return mBG; }
		set { mBG = value; }
	}

	public FillDirection fillDirection
	{
		get { return mFill; }
		set {
			if (mFill != value) {
				mFill = value;
				ForceUpdate();
			}
		}
	}

	public float value
	{
		get { return mValue; }
		set {
			float val = Mathf.Clamp01(value);
			if (mValue != val) {
				mValue = val;
				ForceUpdate();
				if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange)) {
					current = this;
					EventDelegate.Execute(onChange);
					current = null;
				}
			}
		}
	}

	public float alpha
	{
		get {
			if (mFG != null) {
				return mFG.alpha;
			}
			if (mBG != null) {
				return mBG.alpha;
			}
			return 1f;
		}
		set {
			if (mFG != null) {
				mFG.alpha = value;
			}
			if (mBG != null) {
				mBG.alpha = value;
			}
			if (thumb != null) {
				UIWidget w = thumb.GetComponent<UIWidget>();
				if (w != null) {
					w.alpha = value;
				}
			}
		}
	}

	protected bool isHorizontal
	{
		get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; }
	}

	protected bool isInverted
	{
		get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; }
	}

	protected void Start()
	{
		Upgrade();
		if (Application.isPlaying) {
			OnStart();
		}
		ForceUpdate();
	}

	protected virtual void Upgrade()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected void Update()
	{
		if (mIsDirty) {
			ForceUpdate();
		}
	}

	/// <summary>The value at a point given in the bar's local space.</summary>
	protected virtual float LocalToValue(Vector2 localPos)
	{
		if (mFG != null) {
			Vector3[] corners = mFG.localCorners;
			Vector3 size = corners[2] - corners[0];
			if (isHorizontal) {
				float diff = (localPos.x - corners[0].x) / size.x;
				return isInverted ? 1f - diff : diff;
			}
			float diffY = (localPos.y - corners[0].y) / size.y;
			return isInverted ? 1f - diffY : diffY;
		}
		return value;
	}

	/// <summary>Shows the value on the foreground widget and the thumb.</summary>
	public virtual void ForceUpdate()
	{
		mIsDirty = false;
		if (mFG != null) {
			UIBasicSprite sprite = mFG as UIBasicSprite;
			if (isHorizontal) {
				if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) {
					sprite.fillAmount = value;
				} else {
					mFG.drawRegion = isInverted ? new Vector4(1f - value, 0f, 1f, 1f) : new Vector4(0f, 0f, value, 1f);
				}
			} else if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) {
				sprite.fillAmount = value;
			} else {
				mFG.drawRegion = isInverted ? new Vector4(0f, 1f - value, 1f, 1f) : new Vector4(0f, 0f, 1f, value);
			}
		}
		if (thumb != null && (mFG != null || mBG != null)) {
			UIWidget w = (mFG != null) ? mFG : mBG;
			Vector3[] corners = w.localCorners;
			Transform t = w.cachedTransform;
			for (int i = 0; i < 4; ++i) {
				corners[i] = t.TransformPoint(corners[i]);
			}
			Vector3 a, b;
			if (isHorizontal) {
				a = Vector3.Lerp(corners[0], corners[1], 0.5f);
				b = Vector3.Lerp(corners[2], corners[3], 0.5f);
			} else {
				a = Vector3.Lerp(corners[0], corners[3], 0.5f);
				b = Vector3.Lerp(corners[1], corners[2], 0.5f);
			}
			SetThumbPosition(Vector3.Lerp(a, b, isInverted ? 1f - value : value));
		}
	}

	/// <summary>Places the thumb at a world position.</summary>
	protected void SetThumbPosition(Vector3 worldPos)
	{
		Transform t = thumb.parent;
		if (t != null) {
			worldPos = t.InverseTransformPoint(worldPos);
			worldPos.x = Mathf.Round(worldPos.x);
			worldPos.y = Mathf.Round(worldPos.y);
			worldPos.z = 0f;
			if (Vector3.Distance(thumb.localPosition, worldPos) > 0.001f) {
				thumb.localPosition = worldPos;
			}
		} else if (Vector3.Distance(thumb.position, worldPos) > 0.00001f) {
			thumb.position = worldPos;
		}
	}
}

public class UISlider : UIProgressBar
{
	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}
}

public class UIScrollBar : UISlider
{
}
