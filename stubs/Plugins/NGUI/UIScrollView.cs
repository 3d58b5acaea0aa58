// Stand-in for NGUI's UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild and
// UICenterOnClick. A scroll view moves its transform and moves its panel's clip offset the other
// way by the same amount, so the content stays put in the world while the view slides over it;
// dragging adds momentum that decays each frame; out of bounds, a SpringPanel pulls it back.
// SpringPanel moves its panel toward its target each frame and calls back when there. Nothing is
// drawn.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public enum ShowCondition
	{
		Always,
		OnlyIfNeeded,
		WhenDragging,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public Vector2 customMovement = new Vector2(1f, 0f);

	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	/// <summary>Speed the view keeps after a drag, in local units a frame at 60 fps.</summary>
	public Vector3 currentMomentum = Vector3.zero;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mPressed = false;
	protected bool mCalculatedBounds = false;
	protected Bounds mBounds;
	protected bool mIgnoreCallbacks = false;
	protected bool mMoving = false;
	protected bool mShouldMove = false;

	public UIPanel panel
	{
		get {
			if (mPanel == null) {
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	/// <summary>Bounds of the content, in the panel's local space.</summary>
	public virtual Bounds bounds
	{
		get {
			if (!mCalculatedBounds) {
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	public virtual bool shouldMoveHorizontally
	{
		get {
			float size = bounds.size.x;
			if (panel != null && panel.clipping == UIDrawCall.Clipping.SoftClip) {
				size += panel.clipSoftness.x * 2f;
			}
			return Mathf.RoundToInt(size - (panel != null ? panel.finalClipRegion.z : 0f)) > 0;
		}
	}

	public virtual bool shouldMoveVertically
	{
		get {
			float size = bounds.size.y;
			if (panel != null && panel.clipping == UIDrawCall.Clipping.SoftClip) {
				size += panel.clipSoftness.y * 2f;
			}
			return Mathf.RoundToInt(size - (panel != null ? panel.finalClipRegion.w : 0f)) > 0;
		}
	}

	protected virtual bool shouldMove
	{
		get {
			if (!disableDragIfFits) {
				return true;
			}
			if (panel == null) {
				return false;
			}
			return (canMoveHorizontally && shouldMoveHorizontally) || (canMoveVertically && shouldMoveVertically);
		}
	}

	public void InvalidateBounds()
	{
		mCalculatedBounds = false;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	/// <summary>
	/// Brings the content back inside the clip region: at once, or through a SpringPanel.
	/// Returns whether it had to move.
	/// </summary>
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		if (panel == null) {
			return false;
		}
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) {
			constraint.x = 0f;
		}
		if (!vertical) {
			constraint.y = 0f;
		}
		if (constraint.sqrMagnitude > 0.1f) {
			if (!instant && dragEffect == DragEffect.MomentumAndSpring) {
				Vector3 pos = transform.localPosition + constraint;
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				SpringPanel.Begin(panel.gameObject, pos, 13f);
			} else {
				MoveRelative(constraint);
				if (Mathf.Abs(constraint.x) > 0.01f) {
					currentMomentum.x = 0f;
				}
				if (Mathf.Abs(constraint.y) > 0.01f) {
					currentMomentum.y = 0f;
				}
				if (Mathf.Abs(constraint.z) > 0.01f) {
					currentMomentum.z = 0f;
				}
			}
			return true;
		}
		return false;
	}

	public void UpdateScrollbars()
	{
		UpdateScrollbars(true);
	}

	/// <summary>Sets the scroll bars' values from where the view stands over its content.</summary>
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (panel == null) {
			return;
		}
		if (horizontalScrollBar == null && verticalScrollBar == null) {
			return;
		}
		if (recalculateBounds) {
			mCalculatedBounds = false;
		}
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null) {
			float contentMin = b.min.x, contentMax = b.max.x;
			float viewMin = clip.x - clip.z * 0.5f, viewMax = clip.x + clip.z * 0.5f;
			horizontalScrollBar.value = Fraction(contentMin, contentMax, viewMin, viewMax, false);
		}
		if (verticalScrollBar != null) {
			float contentMin = b.min.y, contentMax = b.max.y;
			float viewMin = clip.y - clip.w * 0.5f, viewMax = clip.y + clip.w * 0.5f;
			verticalScrollBar.value = Fraction(contentMin, contentMax, viewMin, viewMax, true);
		}
		mIgnoreCallbacks = false;
	}

	private static float Fraction(float contentMin, float contentMax, float viewMin, float viewMax, bool inverted)
	{
		float contentSize = contentMax - contentMin;
		float viewSize = viewMax - viewMin;
		float free = contentSize - viewSize;
		if (free <= 0f) {
			return 0f;
		}
		float f = (viewMin - contentMin) / free;
		if (inverted) {
			f = 1f - f;
		}
		return Mathf.Clamp01(f);
	}

	/// <summary>Moves the view so that it shows the given fraction (0..1) of its content.</summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) {
			return;
		}
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) {
			return;
		}
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip) {
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars) {
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) {
				pos.x += clip.x - ox;
			}
			if (canMoveVertically) {
				pos.y += clip.y - oy;
			}
			transform.localPosition = pos;
		}
		Vector2 co = panel.clipOffset;
		if (canMoveHorizontally) {
			co.x -= clip.x - ox;
		}
		if (canMoveVertically) {
			co.y -= clip.y - oy;
		}
		panel.clipOffset = co;
		if (updateScrollbars) {
			UpdateScrollbars(false);
		}
	}

	/// <summary>Back to the start: the top left of the content.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}

	/// <summary>Called by a scroll bar's onChange: follows the bar's value.</summary>
	public void OnScrollBar()
	{
		if (mIgnoreCallbacks) {
			return;
		}
		mIgnoreCallbacks = true;
		float x = (horizontalScrollBar != null) ? horizontalScrollBar.value : 0f;
		float y = (verticalScrollBar != null) ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	/// <summary>Moves the view by relative; the panel's clip offset moves the other way.</summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel != null ? panel.clipOffset : Vector2.zero;
		co.x -= relative.x;
		co.y -= relative.y;
		if (panel != null) {
			panel.clipOffset = co;
		}
		UpdateScrollbars(false);
	}

	/// <summary>Touch down or up on the content (sent on by UIDragScrollView).</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) {
			return;
		}
		mCalculatedBounds = false;
		mShouldMove = shouldMove;
		if (!mShouldMove) {
			return;
		}
		if (pressed) {
			mPressed = true;
			currentMomentum = Vector3.zero;
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) {
				sp.enabled = false;
			}
		} else if (mPressed) {
			mPressed = false;
			if (restrictWithinPanel && panel != null && panel.clipping != UIDrawCall.Clipping.None) {
				RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
			}
			if (onDragFinished != null) {
				onDragFinished();
			}
		}
	}

	/// <summary>A drag of delta (local units) while pressed.</summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed || !enabled || !mShouldMove) {
			return;
		}
		Vector3 offset = new Vector3(delta.x, delta.y, 0f);
		if (movement == Movement.Horizontal) {
			offset.y = 0f;
		} else if (movement == Movement.Vertical) {
			offset.x = 0f;
		} else if (movement == Movement.Custom) {
			offset.x *= customMovement.x;
			offset.y *= customMovement.y;
		}
		currentMomentum = Vector3.Lerp(currentMomentum, offset * (0.01f * momentumAmount), 0.67f);
		MoveRelative(offset);
	}

	protected virtual void LateUpdate()
	{
		if (!Application.isPlaying) {
			return;
		}
		float delta = Time.deltaTime;
		if (mPressed || delta <= 0f) {
			return;
		}
		if (currentMomentum.magnitude > 0.0001f) {
			if (!mMoving) {
				mMoving = true;
				if (onMomentumMove != null) {
					onMomentumMove();
				}
			}
			MoveRelative(currentMomentum * (delta * 60f));
			// Momentum fades by NGUI's damping of 9 a second.
			currentMomentum *= Mathf.Max(0f, 1f - 9f * delta);
			if (restrictWithinPanel && panel != null && panel.clipping != UIDrawCall.Clipping.None) {
				RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
			}
			if (currentMomentum.magnitude <= 0.0001f) {
				currentMomentum = Vector3.zero;
			}
		} else if (mMoving) {
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp == null || !sp.enabled) {
				mMoving = false;
				if (onStoppedMoving != null) {
					onStoppedMoving();
				}
			}
		}
	}
}

/// <summary>Stand-in for NGUI's UIDragScrollView: sends its object's touches on to a scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	private UIScrollView FindScrollView()
	{
		if (scrollView == null) {
			scrollView = GetComponentInParent<UIScrollView>();
		}
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		if (enabled && FindScrollView() != null) {
			scrollView.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && FindScrollView() != null) {
			scrollView.Drag(delta);
		}
	}
}

/// <summary>Stand-in for NGUI's SpringPanel: moves its panel toward target each frame.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private UIPanel mPanel;
	private UIScrollView mDrag;

	void Start()
	{
		mPanel = GetComponent<UIPanel>();
		mDrag = GetComponent<UIScrollView>();
	}

	void Update()
	{
		AdvanceTowardsPosition();
	}

	protected virtual void AdvanceTowardsPosition()
	{
		float delta = Time.deltaTime;
		Vector3 before = transform.localPosition;
		bool trigger = false;
		// Spring toward the target: the distance shrinks by strength a second, exponentially.
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * delta));
		if ((after - target).sqrMagnitude < 0.01f) {
			after = target;
			enabled = false;
			trigger = true;
		}
		Vector3 offset = after - before;
		if (mDrag != null) {
			mDrag.MoveRelative(offset);
		} else {
			transform.localPosition = after;
			if (mPanel != null) {
				Vector2 cr = mPanel.clipOffset;
				cr.x -= offset.x;
				cr.y -= offset.y;
				mPanel.clipOffset = cr;
			}
		}
		if (trigger && onFinished != null) {
			onFinished();
		}
	}

	/// <summary>Starts (or retargets) the spring on go's panel.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) {
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>
/// Stand-in for NGUI's UICenterOnChild: springs its scroll view so that the child nearest the
/// panel's centre comes to the centre, and calls onFinished when there.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	private UIScrollView mScrollView;
	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		if (mScrollView == null) {
			mScrollView = GetComponentInParent<UIScrollView>();
			if (mScrollView == null) {
				return;
			}
			mScrollView.onDragFinished = OnDragFinished;
			if (mScrollView.horizontalScrollBar != null) {
				mScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;
			}
			if (mScrollView.verticalScrollBar != null) {
				mScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}
		UIPanel panel = mScrollView.panel;
		if (panel == null) {
			return;
		}
		Transform trans = transform;
		if (trans.childCount == 0) {
			return;
		}
		Vector4 clip = panel.finalClipRegion;
		Vector3 center = panel.cachedTransform.TransformPoint(new Vector3(clip.x, clip.y, 0f));
		float min = float.MaxValue;
		Transform closest = null;
		for (int i = 0; i < trans.childCount; ++i) {
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy) {
				continue;
			}
			float sqr = (t.position - center).sqrMagnitude;
			if (sqr < min) {
				min = sqr;
				closest = t;
			}
		}
		CenterOn(closest, center);
	}

	public void CenterOn(Transform target)
	{
		if (mScrollView == null || mScrollView.panel == null || target == null) {
			return;
		}
		UIPanel panel = mScrollView.panel;
		Vector4 clip = panel.finalClipRegion;
		CenterOn(target, panel.cachedTransform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
	}

	private void CenterOn(Transform target, Vector3 panelCenter)
	{
		if (target == null || mScrollView == null || mScrollView.panel == null) {
			return;
		}
		Transform panelTrans = mScrollView.panel.cachedTransform;
		Vector3 cp = panelTrans.InverseTransformPoint(target.position);
		Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
		Vector3 localOffset = cp - cc;
		if (!mScrollView.canMoveHorizontally) {
			localOffset.x = 0f;
		}
		if (!mScrollView.canMoveVertically) {
			localOffset.y = 0f;
		}
		localOffset.z = 0f;
		mScrollView.currentMomentum = Vector3.zero;
		SpringPanel sp = SpringPanel.Begin(mScrollView.panel.gameObject, panelTrans.localPosition - localOffset, springStrength);
		sp.onFinished = onFinished;
	}

	void OnDragFinished()
	{
		if (enabled) {
			Recenter();
		}
	}
}

/// <summary>Stand-in for NGUI's UICenterOnClick: a click on its object centres it in the scroll view.</summary>
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
		if (center != null && center.enabled) {
			center.CenterOn(transform);
		}
	}
}
