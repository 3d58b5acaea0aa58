// Stand-in for NGUI's UIBasicSprite, UISprite and UISpriteData: a sprite keeps its atlas, sprite
// name, type and fill settings; MakePixelPerfect takes the size of the sprite in its atlas;
// nothing is drawn.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1.0f;
	[SerializeField] protected bool mInvert = false;

	public virtual Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set { mFillDirection = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public bool invert
	{
		get { return mInvert; }
		set { mInvert = value; }
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;
	public int paddingTop = 0;
	public int paddingBottom = 0;
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName = string.Empty;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? string.Empty; }
	}

	public bool isValid { get { return GetAtlasSprite() != null; } }

	public UISpriteData GetAtlasSprite()
	{
		if (mAtlas == null) {
			return null;
		}
		return mAtlas.GetSprite(mSpriteName);
	}

	public override Vector4 border
	{
		get {
			UISpriteData sp = GetAtlasSprite();
			if (sp == null) {
				return base.border;
			}
			return new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
	}

	/// <summary>
	/// Sets only width and height, from the sprite's size plus its padding and only for Simple and
	/// Filled; NGUI's UISprite also scales that size by the atlas pixel size, which this stub
	/// leaves out.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) {
			return;
		}
		if (mType == Type.Simple || mType == Type.Filled) {
			width = sp.width + sp.paddingLeft + sp.paddingRight;
			height = sp.height + sp.paddingTop + sp.paddingBottom;
		}
	}
}
