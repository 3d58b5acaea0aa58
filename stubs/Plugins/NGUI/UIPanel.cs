// Stand-in for NGUI's UIPanel and UIDrawCall: a panel keeps its alpha, depth and clipping as
// numbers (clip region, offset, softness); the clip region moves with the panel's offset as a
// scroll view drags it. Nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	public delegate void OnRenderCallback(Material mat);

	public int finalRenderQueue = 3000;
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] protected Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] protected Vector2 mClipOffset = Vector2.zero;
	[SerializeField] protected int mRenderQueue = 3000;
	[SerializeField] protected bool mWidgetsAreStatic = false;

	protected Transform mTrans;

	public Transform cachedTransform
	{
		get {
			if (mTrans == null) {
				mTrans = transform;
			}
			return mTrans;
		}
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int renderQueue
	{
		get { return mRenderQueue; }
		set { mRenderQueue = value; }
	}

	public bool widgetsAreStatic
	{
		get { return mWidgetsAreStatic; }
		set { mWidgetsAreStatic = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>Number of clipping panels from this one up to the root.</summary>
	public int clipCount
	{
		get {
			int count = 0;
			Transform t = cachedTransform;
			while (t != null) {
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null && p.mClipping != UIDrawCall.Clipping.None && p.mClipping != UIDrawCall.Clipping.ConstrainButDontClip) {
					++count;
				}
				t = t.parent;
			}
			return count;
		}
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>Clip centre x, y and size z (width), w (height), before the offset.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>The clip region moved by the clip offset.</summary>
	public Vector4 finalClipRegion
	{
		get {
			if (mClipping == UIDrawCall.Clipping.None) {
				Vector2 size = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	/// <summary>Clip region as the draw calls take it: finalClipRegion with half sizes.</summary>
	public Vector4 drawCallClipRange
	{
		get {
			if (mDrawCallClipRangeSet) {
				return mDrawCallClipRange;
			}
			Vector4 cr = finalClipRegion;
			cr.z *= 0.5f;
			cr.w *= 0.5f;
			if (cr.z == 0f) cr.z = Screen.width * 0.5f;
			if (cr.w == 0f) cr.w = Screen.height * 0.5f;
			return cr;
		}
		set {
			mDrawCallClipRange = value;
			mDrawCallClipRangeSet = true;
		}
	}

	protected Vector4 mDrawCallClipRange;
	protected bool mDrawCallClipRangeSet = false;

	[SerializeField] protected Texture2D mClipTexture;

	public Texture2D clipTexture
	{
		get { return mClipTexture; }
		set { mClipTexture = value; }
	}

	public bool hasClipping
	{
		get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; }
	}

	/// <summary>The panel above this one, if any.</summary>
	public UIPanel parentPanel
	{
		get {
			Transform t = cachedTransform.parent;
			return t != null ? Find(t) : null;
		}
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public virtual Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) {
			return new Vector2(mClipRange.z, mClipRange.w);
		}
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>
	/// Offset that brings the bounds min..max (panel-local) inside the clip region, or zero when
	/// they are inside.
	/// </summary>
	public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float offsetX = cr.z * 0.5f;
		float offsetY = cr.w * 0.5f;
		Vector2 minRect = new Vector2(min.x, min.y);
		Vector2 maxRect = new Vector2(max.x, max.y);
		Vector2 minArea = new Vector2(cr.x - offsetX, cr.y - offsetY);
		Vector2 maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
		if (mClipping == UIDrawCall.Clipping.SoftClip) {
			minArea.x += mClipSoftness.x;
			minArea.y += mClipSoftness.y;
			maxArea.x -= mClipSoftness.x;
			maxArea.y -= mClipSoftness.y;
		}
		return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
	}

	/// <summary>The panel a transform draws in: the nearest one on it or above it.</summary>
	public static UIPanel Find(Transform trans)
	{
		while (trans != null) {
			UIPanel p = trans.GetComponent<UIPanel>();
			if (p != null) {
				return p;
			}
			trans = trans.parent;
		}
		return null;
	}
}
