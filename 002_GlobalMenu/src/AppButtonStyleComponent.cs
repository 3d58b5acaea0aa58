/*
 * Recolours and restyles a button built from serialized NGUI sprites and labels according to a
 * three-value mode. On first use, Initialize snapshots each sprite's colour and each label's text
 * and effect colours. Every later colour change multiplies that snapshot by a mode rate, so
 * repeated mode switches never compound. Sprite mode changes instead swap the last character of
 * each sprite name for a mode digit. Public setters call Initialize lazily if needed; Release
 * drops the snapshot, and the next setter captures whatever colours are current at that moment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アプリ用の各ボタンスタイルに関する共通処理をまとめたスクリプト.
/// </summary>
public class AppButtonStyleComponent : aeMonoBehaviourBase
{
	//------------------------------------------------------------
	//!	@enum eButtonMode
	/// <summary>
	/// ボタンスタイル種別
	/// <summary>
	//------------------------------------------------------------
	public enum eButtonMode
	{
		/// <summary>
		/// Besides picking a colour rate, each mode maps to a sprite-name suffix digit in
		/// GetButtonModeSpriteName: Normal to "1", Positive to "2", Negative to "3".
		/// </summary>
		Normal		 = 0,		//!< 通常
		Positive	 = 1,		//!< 肯定
		Negative	 = 2,		//!< 否定
	};

	//-- メンバー変数 --
	[SerializeField]
	protected aeNGUISpriteExtend[]		SPRITE_LIST;		//!< スプライト管理（複数指定可能）.
	[SerializeField]
	protected aeNGUILabelExtend[]		LABEL_LIST;			//!< ラベル管理（複数指定可能）.

	//-- プロトタイプ宣言 --
	private Color[]				m_def_sp_col_list;			//!< デフォルトスプライトカラーリスト.
	/// <summary>
	/// Index-aligned with LABEL_LIST; each element's col array is indexed by eLabelColorTypeID and
	/// stays null for a label that was null at snapshot time.
	/// </summary>
	private stLabelColorInfo[]	m_def_label_col_list;		//!< デフォルトラベルカラー（ラベル、エフェクト）リスト.
	/// <summary>
	/// Set by Initialize and cleared by Release; every setter checks it before touching the
	/// snapshot arrays.
	/// </summary>
	bool						m_isInitialized;			//!< 初期化されたかどうか.


	//---------------------------------
	//!	ラベルカラーの種別
	//---------------------------------
	private enum eLabelColorTypeID
	{
		Default = 0,
		Effect,
		/// <summary>
		/// Used as the length of each stLabelColorInfo.col array, so it must stay the last member.
		/// </summary>
		Max,
	}

	//---------------------------------
	//!	ラベルカラー情報構造体
	//---------------------------------
	private struct stLabelColorInfo
	{
		public Color[]	col;

		//-----------------------
		//!	初期化.
		//-----------------------
		public void Clear()
		{
			col = null;
		}
	}

	//! 消滅処理.
	public override void OnDestroy()
	{
		// Releasing here drops the colour snapshot along with the component.
		Release();
	}

	/// <summary>
	/// 開放処理.
	/// </summary>
	public void Release()
	{
		// After this, the next setter re-snapshots the current colours. A button left at Negative
		// (rate 0.5) would then treat its halved colours as the new defaults.
		m_isInitialized = false;
		if (m_def_sp_col_list != null){
			m_def_sp_col_list = null;
		}

		if (m_def_label_col_list != null){
			for (int i = 0; i < m_def_label_col_list.Length; ++i){
				m_def_label_col_list[i].Clear();
			}
			
			m_def_label_col_list = null;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		// The snapshot is taken only when both arrays are null, so calling Initialize again keeps
		// the first capture. Example: a default red of 0.8 becomes 0.4 under Negative and returns
		// to 0.8 under Normal.
		if (m_def_sp_col_list == null && m_def_label_col_list == null){
			SetDefaultColor();
		}
		
		m_isInitialized = true;
	}

	/// <summary>
	/// 初期化されたかどうかを取得.
	/// </summary>
	public bool IsInitialized()
	{
		return m_isInitialized;
	}

	/// <summary>
	/// 有効性チェック.
	/// </summary>
	bool CheckValid()
	{
		// A null list counts as valid; the method returns false at the first unassigned entry in
		// either list.
		if (SPRITE_LIST != null){
			for (int i = 0; i < SPRITE_LIST.Length; ++i){
				if (SPRITE_LIST[i] == null){
					return false;
				}
			}
		}

		if (LABEL_LIST != null){
			for (int i = 0; i < LABEL_LIST.Length; ++i){
				if (LABEL_LIST[i] == null){
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// デフォルトカラーの設定.
	/// </summary>
	void SetDefaultColor()
	{
		//-- スプライト --
		if (SPRITE_LIST != null && SPRITE_LIST.Length > 0){
			// Colours are read once from the live sprites; later colour setters write only to the
			// sprites and never to this array.
			m_def_sp_col_list = new Color[SPRITE_LIST.Length];
			
			for (int i = 0; i < SPRITE_LIST.Length; ++i){
				if (SPRITE_LIST[i] == null){
					continue;
				}
				m_def_sp_col_list[i] = SPRITE_LIST[i].color;
			}
		}
		
		//-- ラベル --
		if (LABEL_LIST != null && LABEL_LIST.Length > 0){
			m_def_label_col_list = new stLabelColorInfo[LABEL_LIST.Length];
			for (int i = 0; i < LABEL_LIST.Length; ++i){
				if (LABEL_LIST[i] == null){
					continue;
				}
				// Room for both the text colour and the effect colour, read by the switch below.
				m_def_label_col_list[i].col = new Color[(int)eLabelColorTypeID.Max];
				
				for (int j = 0; j < (int)eLabelColorTypeID.Max; ++j){
					switch ((eLabelColorTypeID)j)
					{
					// ラベル.
					case eLabelColorTypeID.Default:
						m_def_label_col_list[i].col[j] = LABEL_LIST[i].color;
						break;
					// エフェクト.
					case eLabelColorTypeID.Effect:
						m_def_label_col_list[i].col[j] = LABEL_LIST[i].effectColor;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// ボタンモード別のレートを取得.
	/// </summary>
	public virtual float GetButtonModeColorRate(eButtonMode mode)
	{
		// Any value outside the enum falls through to the final return and gets 1.0, leaving
		// colours unchanged.
		switch (mode)
		{
		case eButtonMode.Normal:
			return 1.0f;
		case eButtonMode.Positive:
			return 1.0f;
		case eButtonMode.Negative:
			return 0.5f;
		}

		return 1.0f;
	}

	/// <summary>
	/// ボタンモード設定.
	/// </summary>
	public virtual bool SetButtonMode(eButtonMode mode, bool isAlpha)
	{
		// Swaps sprite names rather than sprite colours, then scales only the label colours. Both
		// calls return true in the code shown, so this method returns true unless one of them
		// throws.
		if (!SetSpriteButtonMode(mode)){
			return false;
		}

		if (!SetLabelColor(mode, isAlpha)){
			return false;
		}

		return true;
	}

	/// <summary>
	/// ボタンモード＆テキスト設定.
	/// </summary>
	public virtual bool SetButtonModeAndText(eButtonMode mode, string text, int index, bool isAlpha)
	{
		if (!SetSpriteButtonMode(mode)){
			return false;
		}

		// A bad label index returns false after the sprite names have already changed, and the
		// label colours are then left as they were.
		if (!SetLabelText(index, text)){
			return false;
		}

		if (!SetLabelColor(mode, isAlpha)){
			return false;
		}

		return true;
	}

	/// <summary>
	/// カラーのみ設定する.
	/// </summary>
	public virtual bool SetButtonModeColor(eButtonMode mode, bool isAlpha = false)
	{
		// Scales the colours of both sprites and labels from the snapshot and leaves sprite names
		// alone.
		if (!SetSpriteColor(mode, isAlpha)){
			return false;
		}

		if (!SetLabelColor(mode, isAlpha)){
			return false;
		}

		return true;
	}

	/// <summary>
	/// カラーとテキストのみ設定する.
	/// </summary>
	public virtual bool SetButtonModeColorAndText(eButtonMode mode, string text, int index = 0, bool isAlpha = false)
	{
		if (!SetSpriteColor(mode, isAlpha)){
			return false;
		}

		// Same ordering as SetButtonModeAndText: sprite colours are applied even when the text
		// index turns out to be invalid.
		if (!SetLabelText(index, text)){
			return false;
		}

		if (!SetLabelColor(mode, isAlpha)){
			return false;
		}

		return true;
	}

	/// <summary>
	/// インデックスからスプライトを取得する.
	/// </summary>
	public aeNGUISpriteExtend GetSprite(int index)
	{
		if (SPRITE_LIST == null){
			return null;
		}

		// Out-of-range indices return null instead of throwing.
		if (index < 0 || index >= SPRITE_LIST.Length){
			return null;
		}

		return SPRITE_LIST[index];
	}


	/// <summary>
	/// スプライトが存在しているか.
	/// </summary>
	public bool IsExistSprite(aeNGUISpriteExtend sp)
	{
		if (sp == null){
			return false;
		}

		if (SPRITE_LIST == null){
			return false;
		}

		
		for (int i = 0; i < SPRITE_LIST.Length; ++i){
			// Stops at the first entry equal to sp, so a sprite listed twice still yields true
			// once.
			if (sp.Equals(SPRITE_LIST[i])){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// スプライト管理リストから指定したスプライトのインデックスを取得する.
	/// </summary>
	public int GetSpriteIndex(aeNGUISpriteExtend sp)
	{
		if (sp == null){
			return -1;
		}
		
		if (SPRITE_LIST == null){
			return -1;
		}
		
		for (int i = 0; i < SPRITE_LIST.Length; ++i){
			// Returns the first matching index; -1 means null input, no list, or no match.
			if (sp.Equals(SPRITE_LIST[i])){
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// スプライト管理数を取得.
	/// </summary>
	public int GetSpriteListLength()
	{
		if (SPRITE_LIST == null){
			return 0;
		}

		return SPRITE_LIST.Length;
	}

	/// <summary>
	/// スプライトカラーを設定する.
	/// </summary>
	public virtual bool SetSpriteColor(eButtonMode mode, bool isAlpha)
	{
		if (!m_isInitialized){
			Initialize();
		}

		if (isAlpha){
			// isAlpha decides whether the rate also fades alpha or leaves the snapshot alpha as it
			// is.
			SetSpriteColorARGBList(GetButtonModeColorRate(mode));
		}
		else {
			SetSpriteColorRGBList(GetButtonModeColorRate(mode));
		}

		return true;
	}

	/// <summary>
	/// スプライトカラーを設定する(RGB).
	/// </summary>
	protected virtual void SetSpriteColorRGBList(float rate)
	{
		// Expects SPRITE_LIST and the snapshot to be non-null and of equal length. Example:
		// snapshot (1,1,1,0.8) at Negative rate 0.5 becomes (0.5,0.5,0.5,0.8).
		for (int i = 0; i < SPRITE_LIST.Length; ++i){
			if (SPRITE_LIST[i] == null){
				continue;
			}
			
			SPRITE_LIST[i].color = new Color(
				m_def_sp_col_list[i].r * rate,
				m_def_sp_col_list[i].g * rate,
				m_def_sp_col_list[i].b * rate,
				m_def_sp_col_list[i].a);
		}
	}

	/// <summary>
	/// スプライトカラーを設定する(ARGB).
	/// </summary>
	protected virtual void SetSpriteColorARGBList(float rate)
	{
		// Same as the RGB variant but alpha is scaled too: (1,1,1,0.8) at rate 0.5 becomes
		// (0.5,0.5,0.5,0.4).
		for (int i = 0; i < SPRITE_LIST.Length; ++i){
			if (SPRITE_LIST[i] == null){
				continue;
			}
			
			SPRITE_LIST[i].color = new Color(
				m_def_sp_col_list[i].r * rate,
				m_def_sp_col_list[i].g * rate,
				m_def_sp_col_list[i].b * rate,
				m_def_sp_col_list[i].a * rate);
		}
	}

	/// <summary>
	/// スプライトにボタンモードを設定する.
	/// </summary>
	public virtual bool SetSpriteButtonMode(eButtonMode mode)
	{
		if (!m_isInitialized){
			Initialize();
		}

		//-- スプライト全て変更する --
		for (int i = 0; i < SPRITE_LIST.Length; ++i){
			if (SPRITE_LIST[i] == null){
				continue;
			}

			// The sprite's current name is fed back in, so switching modes repeatedly keeps
			// replacing the same trailing character.
			SPRITE_LIST[i].spriteName = GetButtonModeSpriteName(mode, SPRITE_LIST[i].spriteName);
		}

		return true;
	}

	/// <summary>
	/// スプライトボタンモード＆ラベルテキストを設定する.
	/// </summary>
	public virtual bool SetSpriteButtonModeAndText(eButtonMode mode, string text, int index = 0)
	{
		if (!m_isInitialized){
			Initialize();
		}
		
		//-- スプライト全て変更する --
		for (int i = 0; i < SPRITE_LIST.Length; ++i){
			if (SPRITE_LIST[i] == null){
				continue;
			}
			
			// Same renaming as SetSpriteButtonMode; the return value depends only on the label
			// text call.
			SPRITE_LIST[i].spriteName = GetButtonModeSpriteName(mode, SPRITE_LIST[i].spriteName);			
		}

		//-- テキスト設定 --
		return SetLabelText(index, text);
	}

	/// <summary>
	/// スプライトボタンにアトラスを設定する.
	/// </summary>
	public virtual bool SetSpriteButtonAtlas(UIAtlas atlas, int index)
	{
		if (atlas == null){
			return false;
		}

		if (!m_isInitialized){
			Initialize();
		}

		//-- 個別に設定 --
		if (index >= 0){
			// A non-negative index updates a single sprite, and an index past the end returns
			// false. Any negative index applies the atlas to every listed sprite.
			if (SPRITE_LIST.Length <= index){
				return false;
			}

			// nullチェック.
			if (SPRITE_LIST[index] == null){
				return false;
			}

			SPRITE_LIST[index].atlas = atlas;

		}
		//-- 一括で設定 --
		else {
			for (int i = 0; i < SPRITE_LIST.Length; ++i){
				if (SPRITE_LIST[i] == null){
					continue;
				}

				SPRITE_LIST[i].atlas = atlas;
			}
		}

		return true;
	}

	/// <summary>
	/// パーツのスプライトボタンモード名を取得.
	/// </summary>
	public virtual string GetButtonModeSpriteName(eButtonMode mode, string name)
	{
		if (name == null || name == string.Empty){
			return name;
		}

		// Drops exactly one trailing character before appending the mode digit. Example: "btn_bg1"
		// with Negative becomes "btn_bg3". Null or empty names are returned untouched.
		string work = name.Remove(name.Length-1);
		
		switch (mode)
		{
		case eButtonMode.Normal:
			work = work + "1";
			return work;

		case eButtonMode.Positive:
			work = work + "2";
			return work;

		case eButtonMode.Negative:
			work = work + "3";
			return work;
		}

		// Reached only for values outside the enum, which leave the name unchanged.
		return name;
	}

	/// <summary>
	/// ボタンを無効にする.
	/// </summary>
	public virtual void SetEnableButton(bool state)
	{
		// With no sprite list nothing is toggled, even if this object has its own collider.
		if (SPRITE_LIST == null){
			return;
		}

		// 自分が所有しているならそのコンポーネントも含めて     .
		BoxCollider col = base.GetGameObject().GetComponent<BoxCollider>();
		if (col == null){
			BoxCollider2D col_2d = base.GetGameObject().GetComponent<BoxCollider2D>();
			if (col_2d == null){
				// Only reached when this object has no collider of either kind; each listed
				// sprite's own collider and button handler are then toggled. An unassigned entry
				// in SPRITE_LIST is skipped here.
				for (int i = 0; i < SPRITE_LIST.Length; ++i){
					if (SPRITE_LIST[i] == null){
						continue;
					}
					col = SPRITE_LIST[i].gameObject.GetComponent<BoxCollider>();
					if (col == null){
						col_2d = SPRITE_LIST[i].gameObject.GetComponent<BoxCollider2D>();
						if (col_2d != null){
							col_2d.enabled = state;
						}
					}
					else {
						col.enabled = state;
					}

					aeButtonComponent btn = SPRITE_LIST[i].gameObject.GetComponent<aeButtonComponent>();
					if (btn != null){
						btn.enabled = state;
					}
				}
			}
			else {
				// The 2D collider and this object's button component are toggled together so that
				// input and handling stay in step.
				col_2d.enabled = state;

				aeButtonComponent btn = base.GetGameObject().GetComponent<aeButtonComponent>();
				if (btn != null){
					btn.enabled = state;
				}
			}
		}
		else {
			col.enabled = state;

			aeButtonComponent btn = base.GetGameObject().GetComponent<aeButtonComponent>();
			if (btn != null){
				btn.enabled = state;
			}
		}
	}

	/// <summary>
	/// インデックスからラベルを取得する.
	/// </summary>
	public aeNGUILabelExtend GetLabel(int index)
	{
		if (LABEL_LIST == null){
			return null;
		}
		
		// Mirrors GetSprite: a null list or an out-of-range index gives null.
		if (index < 0 || index >= LABEL_LIST.Length){
			return null;
		}
		
		return LABEL_LIST[index];
	}

	/// <summary>
	/// ラベルが存在しているか.
	/// </summary>
	public bool IsExistLabel(aeNGUILabelExtend label)
	{
		if (label == null){
			return false;
		}
		
		if (LABEL_LIST == null){
			return false;
		}
		
		for (int i = 0; i < LABEL_LIST.Length; ++i){
			if (label.Equals(LABEL_LIST[i])){
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// ラベル管理リストから指定したラベルのインデックスを取得する.
	/// </summary>
	public int GetLabelIndex(aeNGUILabelExtend label)
	{
		if (label == null){
			return -1;
		}
		
		if (LABEL_LIST == null){
			return -1;
		}
		
		for (int i = 0; i < LABEL_LIST.Length; ++i){
			// Returns the first matching index, or -1 for null input, no list, or no match.
			if (label.Equals(LABEL_LIST[i])){
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// ラベル管理リストの長さを取得.
	/// </summary>
	public int GetLabelListLength()
	{
		if (LABEL_LIST == null){
			return 0;
		}

		return LABEL_LIST.Length;
	}

	/// <summary>
	/// ラベルカラーを設定する.
	/// </summary>
	public virtual bool SetLabelColor(eButtonMode mode, bool isAlpha)
	{
		if (!m_isInitialized){
			Initialize();
		}

		if (isAlpha){
			// The same rate as the sprites is applied to both the text colour and the effect
			// colour of every label.
			SetLabelColorARGBList(GetButtonModeColorRate(mode));
		}
		else {
			SetLabelColorRGBList(GetButtonModeColorRate(mode));
		}
		
		return true;
	}

	/// <summary>
	/// ラベル色を設定する(RGB).
	/// </summary>
	protected virtual void SetLabelColorRGBList(float rate)
	{
		// Both the text colour and the effect colour keep their snapshot alpha; only RGB is
		// scaled. This expects each non-null label to have been non-null at snapshot time, so that
		// its col array exists.
		for (int i = 0; i < LABEL_LIST.Length; ++i){
			if (LABEL_LIST[i] == null){
				continue;
			}
			
			// ラベル文字色.
			LABEL_LIST[i].color = new Color(
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].r * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].g * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].b * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].a);
			// ラベルエフェクト文字色.
			LABEL_LIST[i].effectColor = new Color(
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].r * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].g * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].b * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].a);
		}
	}

	/// <summary>
	/// ラベル色を設定する(ARGB).
	/// </summary>
	protected virtual void SetLabelColorARGBList(float rate)
	{
		// Like the RGB variant, but alpha is scaled as well, fading both the text and its effect.
		for (int i = 0; i < LABEL_LIST.Length; ++i){
			if (LABEL_LIST[i] == null){
				continue;
			}

			LABEL_LIST[i].color = new Color(
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].r * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].g * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].b * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Default].a * rate);
			LABEL_LIST[i].effectColor = new Color(
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].r * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].g * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].b * rate,
				m_def_label_col_list[i].col[(int)eLabelColorTypeID.Effect].a * rate);
		}
	}

	/// <summary>
	/// ラベルテキストを設定する＆サイズを再設定する.
	/// </summary>
	/// <param name="index">指定なしの場合は"-1"を指定.</param>
	/// <param name="text">New text.</param>
	public virtual bool SetLabelTextAndDimensions(int index, string text)
	{
		if (!m_isInitialized){
			Initialize();
		}

		// 範囲チェック.
		if (index < 0 || LABEL_LIST.Length <= index){
			return false;
		}

		if (LABEL_LIST[index] == null){
			return false;
		}

		// 個別に設定する.
		LABEL_LIST[index].text = text;
		// Called after the text is assigned, so it runs against the new text.
		LABEL_LIST[index].SetDimensions();

		return true;
	}

	/// <summary>
	/// ラベルテキストを設定する.
	/// </summary>
	/// <param name="index">指定なしの場合は"-1"を指定.</param>
	/// <param name="text">New text.</param>
	public virtual bool SetLabelText(int index, string text)
	{
		if (!m_isInitialized){
			Initialize();
		}

		// 範囲チェック.
		if (index < 0 || LABEL_LIST.Length <= index){
			// Only one label is changed per call; there is no path that writes to every label at
			// once.
			return false;
		}

		if (LABEL_LIST[index] == null){
			return false;
		}
		
		// 個別に設定する.
		LABEL_LIST[index].text = text;
		
		return true;
	}
	
	/// <summary>
	/// ラベルテキストを取得する.
	/// </summary>
	/// <param name="index">指定なしの場合は"-1"を指定.</param>
	public virtual string GetLabelText(int index)
	{
		if (!m_isInitialized){
			Initialize();
		}

		// 範囲チェック.
		if (index < 0 || LABEL_LIST.Length <= index){
			// Out-of-range or unassigned labels give an empty string, never null. A label's own
			// text is returned as it stands.
			return string.Empty;
		}
		
		if (LABEL_LIST[index] == null){
			return string.Empty;
		}
		
		return LABEL_LIST[index].text;
	}
}
