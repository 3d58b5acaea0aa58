/*
 * Wraps an aeNGUILabelExtend component on a game object. Create attaches or reuses that component,
 * optionally loads a bitmap font, parents the object and then sets the text. Text and font-size
 * changes resize the widget through SetDimensions, using GetPrintSize. GetPrintSize estimates the
 * size by counting the characters on each line and multiplying by the font size. Every setter
 * checks the component first, so calls made before a successful Create do nothing or return
 * defaults.
 */
using UnityEngine;

public class aeNGUILabel : aeNGUI.aeNGUIWidget.aeNGUIWidgetBase
{
	/// <summary>
	/// Component created or found by Create; null until then, and every accessor tests it before
	/// use.
	/// </summary>
	protected aeNGUILabelExtend     m_label;
	/// <summary>
	/// Font most recently loaded by Create or SetFont; stays null when no path was given.
	/// </summary>
	protected UIFont	            m_font;

	public aeNGUILabel() {}

	public override void Dispose()
	{
		if(m_label != null) {
			m_label = null;
		}

		if (m_font != null) {
			m_font = null;
		}

		base.Dispose();
	}

	protected void Initialize()
	{
		m_label = null;
		m_font  = null;
	}
	
	public bool Create(string object_name)
	{
		return Create(aeGameObject.Create(object_name), "", "", null);
	}
	public bool Create(string object_name, string font_path)
	{
		return Create(aeGameObject.Create(object_name), font_path, "", null);
	}
	public bool Create(string object_name, string font_path, string text)
	{
		return Create(aeGameObject.Create(object_name), font_path, text, null);
	}
	public bool Create(string object_name, string font_path, string text, GameObject parent_obj)
	{
		return Create(aeGameObject.Create(object_name), font_path, text, parent_obj);
	}
	public bool Create(GameObject obj)
	{
		return Create(obj, "", "", null);
	}
	public bool Create(GameObject obj, string font_path)
	{
		return Create(obj, font_path, "", null);
	}
	public bool Create(GameObject obj, string font_path, string text)
	{
		return Create(obj, font_path, text, null);
	}
	public bool Create(GameObject obj, string font_path, string text, GameObject parent_obj)
	{
		// Clears both references first, so a null obj leaves the label and font unset.
		Initialize();
		
		if (obj == null) {
			return false;
		}
		m_object = obj;
		
		// An empty path skips loading, so a newly added component gets a null bitmapFont.
		if (font_path != "") {
			m_font = aeResource.Load<UIFont>((int)aeResource.eTag.UIFont, font_path);
		}

		// 親指定がある場合は親指定
		if (parent_obj != null) {
			// The child takes the parent's layer before being attached.
			m_object.layer = parent_obj.layer;
			aeGameObject.AddChild(parent_obj, m_object);
		}
		
		// コンポーネント取得
		m_label = aeGameObject.GetComponent<aeNGUILabelExtend>(m_object);
		// An existing component on the object is reused and keeps its own font; only a newly added
		// one receives m_font.
		if (m_label == null)
		{
			m_label			= aeGameObject.AddComponent<aeNGUILabelExtend>(m_object);
			m_label.bitmapFont	= m_font;
		}
		else {
			m_label.bitmapFont	= m_label.bitmapFont;
		}
		
		// 共通パラメーターセット
		SetParams();
		
		// テキストセット
		SetText (text);
		
		return true;
	}
	
	public bool SetFont (string font_path)
	{
		// Fails without change on an empty path, a missing component or a failed load, keeping the
		// previous font.
		if (font_path == "" || m_label == null) {
			return false;
		}
		
		UIFont font = aeResource.Load<UIFont>((int)aeResource.eTag.UIFont, font_path);
		if (font == null) {
			return false;
		}
		
		m_font = font;
		m_label.bitmapFont = m_font;
		
		return true;	
	}
	
	public void SetFontSize (int size)
	{
		// Resizing happens only when the size actually changes and there is text, since
		// GetPrintSize scales by fontSize.
		if (m_label != null && m_label.fontSize != size) {
			m_label.fontSize = size;
			
			if (GetText () != "") {
				SetDimensions (GetPrintSize());
			}
		}
	}
	
	public void SetFontStyle (FontStyle style)
	{
		if (m_label != null) {
			m_label.fontStyle = style;
		}
	}
	
	public string GetText ()
	{
		if (m_label == null) {
			return "";
		}
		
		return m_label.text;
	}

	// テキスト設定
	public void SetText(string text)
	{
		// Setting the same text does nothing; clearing to empty leaves the widget's last
		// dimensions in place.
		if (m_label != null && m_label.text != text)
		{
			m_label.text = text;
			
			if (text != "") {
				SetDimensions (GetPrintSize());
			}
		}
	}
	
	// サイズ取得
	public Vector2 GetPrintSize()
	{
		Vector2 size  = Vector2.zero;
		
		// Returns zero size when there is no component or no text.
		if (m_label == null || string.IsNullOrEmpty(m_label.text)) {
			return size;
		}
		
		int length		= m_label.text.Length;
		int character	= 0;
		
		int max_x		= 0;
		// A line of n visible characters counts as n; for example "abc\nde" with fontSize 20 gives
		// 60 x 40.
		int cur_x		= 0;
		// Starts at one line; each newline adds a line and closes the current line's width.
		int y			= 1;
		
		for (int i = 0; i < length; ++i) {

			character = m_label.text[i];

			// 改行チェック
			if (character == '\n') {
				// n回改行を行う
				y++;

				// x座標を記録
				if (cur_x > max_x) {
					max_x = cur_x;
				}
				
				// x座標をリセットする
				cur_x = 0;
				continue;
			}

			// 文字列かどうかチェック
			if (character < ' ') {
				// Control characters other than newline add no width.
				continue;
			}

			// カラーコードチェック
			if (NGUIText.encoding && NGUIText.ParseSymbol(m_label.text, ref i)){
				--i;
				continue;
			}
			
			cur_x++;
		}
		
		// 一番大きい横の長さを取得
		if (cur_x > max_x) {
			// The last line has no trailing newline, so its width is compared here.
			max_x = cur_x;
		}
		
		// Each character is treated as a fontSize-wide cell, so this is an estimate rather than
		// measured glyph widths.
		size.x = max_x * m_label.fontSize;
		size.y = y * m_label.fontSize;
		
		return size;
	}
	
	public void SetOverFlowMethod (UILabel.Overflow method)
	{
		if (m_label != null) {
			m_label.overflowMethod = method;
		}
	}
	
	public void SetEffect (UILabel.Effect effect)
	{
		if (m_label != null) {
			m_label.effectStyle = effect;
		}
	}
	
	public void SetEffectColor (Color color)
	{
		if (m_label != null) {
			m_label.effectColor = color;
		}
	}
	
	public void SetEffectDistance (Vector2 distance)
	{
		if (m_label != null) {
			m_label.effectDistance = distance;
		}		
	}
	
	public void SetSpacing(Vector2 space)
	{
		if(m_label != null) {
			// Fractions are truncated by the int cast, e.g. 2.9 gives 2.
			m_label.spacingX = (int)space.x;
			m_label.spacingY = (int)space.y;
		}
	}
	
	public void SetSpacingX (int space)
	{
		if (m_label != null) {
			m_label.spacingX = space;
		}
	}
	
	public void SetSpacingY (int space)
	{
		if (m_label != null) {
			m_label.spacingY = space;
		}
	}
	
	public void SetGradationFlag (bool flag) 
	{
		if (m_label != null) {
			m_label.applyGradient = flag;
		}
	}
	
	public void SetGradationTop (Color color)
	{
		if (m_label != null) {
			m_label.gradientTop = color;
		}
	}
	
	public void SetGradationBottom (Color color)
	{
		if (m_label != null) {
			m_label.gradientBottom = color;
		}
	}
}
