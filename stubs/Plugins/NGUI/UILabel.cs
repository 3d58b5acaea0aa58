// Stand-in for NGUI's UILabel and UIFont: a label keeps its text, font, size, spacing, effect and
// alignment settings. Its printed size is measured by NGUIText's simple model (see NGUIText.cs);
// nothing is drawn.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeHeight,
		ResizeFreely,
	}

	[SerializeField] protected string mText = string.Empty;
	[SerializeField] protected UIFont mFont;
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] protected NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] protected Effect mEffectStyle = Effect.None;
	[SerializeField] protected Color mEffectColor = Color.black;
	[SerializeField] protected Vector2 mEffectDistance = Vector2.one;
	[SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] protected int mSpacingX = 0;
	[SerializeField] protected int mSpacingY = 0;
	[SerializeField] protected float mFloatSpacingX = 0f;
	[SerializeField] protected bool mApplyGradient = false;
	[SerializeField] protected Color mGradientTop = Color.white;
	[SerializeField] protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] protected bool mEncoding = true;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Clamp(value, 0, 256); }
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { mFontStyle = value; }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; }
	}

	public float floatSpacingX
	{
		get { return mFloatSpacingX; }
		set { mFloatSpacingX = value; }
	}

	public float floatSpacingY
	{
		get { return mFloatSpacingY; }
		set { mFloatSpacingY = value; }
	}

	[SerializeField] protected float mFloatSpacingY = 0f;

	/// <summary>
	/// Breaks text into lines that fit the label's width (by NGUIText's measure); returns false
	/// when the lines are higher than the label.
	/// </summary>
	public bool Wrap(string text, out string final)
	{
		UpdateNGUIText();
		if (string.IsNullOrEmpty(text)) {
			final = string.Empty;
			return true;
		}
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		System.Text.StringBuilder line = new System.Text.StringBuilder();
		int lines = 1;
		for (int i = 0; i < text.Length; ++i) {
			char c = text[i];
			if (c == '\n') {
				sb.Append(line).Append('\n');
				line.Length = 0;
				++lines;
				continue;
			}
			line.Append(c);
			// Breaks mid-word at the character that overflows; NGUI's wrap breaks at the last
			// space where it can.
			if (NGUIText.CalculatePrintedSize(line.ToString()).x > mWidth && line.Length > 1) {
				line.Length -= 1;
				sb.Append(line).Append('\n');
				line.Length = 0;
				line.Append(c);
				++lines;
			}
		}
		sb.Append(line);
		final = sb.ToString();
		return lines * mFontSize + (lines - 1) * mSpacingY <= mHeight;
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set { mApplyGradient = value; }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { mGradientTop = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	/// <summary>Size of the text as printed with the label's settings.</summary>
	public Vector2 printedSize
	{
		get {
			UpdateNGUIText();
			// Measured anew on each read; NGUI returns the size it cached when it last processed
			// the text.
			return NGUIText.CalculatePrintedSize(mText);
		}
	}

	/// <summary>Hands the label's settings to NGUIText for measuring.</summary>
	public void UpdateNGUIText()
	{
		// Only these five settings go across; NGUI also hands on the font, scale, rectangle and
		// line limit.
		NGUIText.fontSize = mFontSize;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.encoding = mEncoding;
		NGUIText.alignment = mAlignment;
	}

	public override void MakePixelPerfect()
	{
		// Sets the size straight to the measure, so it can shrink, and leaves ClampContent alone;
		// NGUI only grows the widget to fit, ClampContent included.
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight || mOverflow == Overflow.ShrinkContent) {
			Vector2 size = printedSize;
			if (mOverflow != Overflow.ResizeHeight) {
				width = Mathf.CeilToInt(size.x);
			}
			height = Mathf.CeilToInt(size.y);
		}
	}
}
