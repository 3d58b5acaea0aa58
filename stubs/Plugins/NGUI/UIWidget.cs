// Stand-in for NGUI's UIWidget: the base of every NGUI widget. It keeps and returns what it is
// given (colour, alpha, size, depth, pivot); its corners follow from size and pivot; nothing is
// drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	protected Transform mTrans;
	protected UIPanel mPanel;

	protected virtual void Awake()
	{
	}

	/// <summary>Runs OnInit each time the widget is enabled.</summary>
	protected virtual void OnEnable()
	{
		OnInit();
	}

	protected virtual void OnInit()
	{
	}

	/// <summary>Runs OnUpdate each frame.</summary>
	protected virtual void Update()
	{
		OnUpdate();
	}

	protected virtual void OnUpdate()
	{
	}

	public Transform cachedTransform
	{
		get {
			if (mTrans == null) {
				mTrans = transform;
			}
			return mTrans;
		}
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public virtual float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = value < 2 ? 2 : value; }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = value < 2 ? 2 : value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>Offset of the pivot within the widget, 0..1 on each axis, y from the bottom.</summary>
	public Vector2 pivotOffset
	{
		get {
			float x = 0.5f, y = 0.5f;
			switch (mPivot) {
				case Pivot.TopLeft: case Pivot.Left: case Pivot.BottomLeft: x = 0f; break;
				case Pivot.TopRight: case Pivot.Right: case Pivot.BottomRight: x = 1f; break;
			}
			switch (mPivot) {
				case Pivot.TopLeft: case Pivot.Top: case Pivot.TopRight: y = 1f; break;
				case Pivot.BottomLeft: case Pivot.Bottom: case Pivot.BottomRight: y = 0f; break;
			}
			return new Vector2(x, y);
		}
	}

	/// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
	public virtual Vector3[] localCorners
	{
		get {
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] {
				new Vector3(x0, y0, 0f),
				new Vector3(x0, y1, 0f),
				new Vector3(x1, y1, 0f),
				new Vector3(x1, y0, 0f),
			};
		}
	}

	public virtual Vector3[] worldCorners
	{
		get {
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) {
				c[i] = t.TransformPoint(c[i]);
			}
			return c;
		}
	}

	/// <summary>Part of the widget drawn, as x0, y0, x1, y1 in 0..1.</summary>
	public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

	public virtual Vector4 border
	{
		get { return Vector4.zero; }
		set { }
	}

	public UIPanel panel
	{
		get {
			if (mPanel == null) {
				mPanel = UIPanel.Find(cachedTransform);
			}
			return mPanel;
		}
		set { mPanel = value; }
	}

	/// <summary>The draw call the widget would be drawn in; none, as nothing is drawn.</summary>
	public UIDrawCall drawCall;

	/// <summary>Called with the material when the widget would be drawn (never, here).</summary>
	public UIDrawCall.OnRenderCallback onRender;

	[SerializeField] protected Material mMat;

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public virtual void MakePixelPerfect()
	{
	}
}
