/*
 * A marker moves along a Bezier spline on a timer, owns one or more timed input points on that
 * path, and judges the player's gestures against them. It registers itself as a task. Create
 * builds its sprites and trail, PlayStart loads line and marker data, and then the task's
 * Execution and the state handlers (Wait, Play, PlayComplete) advance m_curve_time, move the
 * sprites and update the input points. Each touch handler forwards the event to the input points
 * and stores the index of the one that reacted in m_rsv_input_result. The next SetSucceeded,
 * SetInputMiss or OnTouchStartPermit call consumes that index and clears it. Feedback comes from
 * scale tweens, a win or lose background, a fever decoration and a long-tap trail and tail.
 */
using System;
using UnityEngine;
using System.IO;
using aeNGUI;
/// <summary>
/// コンソールに流れる自発動型のポイント。
/// </summary>
public class AppBattleRackPoint : aeObjectTaskExtend
{
	private const float DRAW_SCALE						= 1.0f;					///< 拡大率。

	/// <summary>
	/// Background sprite names for the marker; SetSpriteNameByCondition picks one from the phrase's
	/// advantage and also passes it to the long-tap tail.
	/// </summary>
	private const string LOSE_BG_NAME				= "ubt_bg_lose";
	private const string WIN_BG_NAME				= "ubt_bg_win";

	private aeNGUISprite m_sprite				= null;			//!< スプライト。
	private aeNGUISprite m_sprite_decoration= null;			//!< 装飾スプライト。
	private aeNGUISprite m_sprite_bg			= null;			//!< 背景スプライト。
	/// <summary>
	/// True while the decoration should follow the marker; SetSpritePosition moves the decoration
	/// only when this is set.
	/// </summary>
	private bool	m_sprite_deco_active				= false;

	public const float DEFAULT_DIMENSION		= 200.0f;
	public const float BG_DEFAULT_DIMENSION		= 240.0f;
	/// <summary>
	/// Scale targets for the marker tween: SetSpriteName phase 1 uses NORMAL_SCALE, 2 uses
	/// GOOD_SCALE, and 3 and 4 both use EXCELLENT_SCALE.
	/// </summary>
	public const float NORMAL_SCALE				= 1.0f;
	public const float GOOD_SCALE				= 1.26f;
	public const float EXCELLENT_SCALE			= 1.32f;

	/// <summary>
	/// The values are also used as indices into the seven-entry tables of GetSpritePrefixName and
	/// GetSpriteAngle, so those methods accept only FlickUp through ShapeVR (0 to 6).
	/// </summary>
	public enum eGesture {
		FlickUp	= 0,
		FlickDown,
		FlickRight,
		FlickLeft,
		Tap,
		LongTap,
		ShapeVR,	//!< L字　右回り
		ShapeVL,
		CircleR,
		CircleL,
	}

	private AppBattleRackPhrase m_phrase = null;
	private int m_uid;
	private int m_appear_id;
	private int m_goal_id;
	private int m_drop_id;
	/// <summary>
	/// Sub-step of the Play state: 0 moves the marker and judges inputs, and 1 requests the
	/// fade-out and switches to PlayComplete.
	/// </summary>
	protected int m_rno1 = 0;
	protected float m_fro1 = 0.0f;
	/// <summary>
	/// Curve time at which the marker reaches the spline's end; PlayStart overwrites it with spline
	/// length divided by the combined line speed.
	/// </summary>
	private float m_curve_end_time = 4.0f;	///< 曲線カーブの到達時間

	protected enum eState {
		Wait = 0,
		Play,
		PlayComplete,
	}

	protected eState m_state = eState.Wait;

	private enum eFlag {
		Setup = 0,
		Halt,
		InputTiming,
		FadeOut,
		FeverMarker,
		/// <summary>
		/// Bit indices into m_flag, which PlayStart clears all at once; IgnoreDt makes the first
		/// ExecPath after PlayStart advance by zero so a restored curve time is shown unchanged.
		/// </summary>
		IgnoreDt,		///< 開始時に強制的にdtを0にする。
		StoreGhost,
	}

	private aeFlag	m_flag = null;
	/// <summary>
	/// Index of the input point judged a success, or -1 for none; m_failed works the same way for a
	/// miss, and TermInputTiming drops either when it refers to an earlier input.
	/// </summary>
	private int m_succeeded = -1;
	private int m_failed = -1;
	private bool m_bEnemyMode = false;

	/// <summary>
	/// Long-tap duration from the marker data; it serves as each input point's gesture time, the
	/// trail lifetime and the lead time of the long-tap start.
	/// </summary>
	private float m_gesture_long_tap_time = 0.0f;
	private int m_trigger_index = 0;

	private eGesture m_gesture = eGesture.Tap;
	private eGesture	m_gesture_data = eGesture.Tap;
	/// <summary>
	/// Last scale phase applied by SetSpriteName, so unforced calls with the same phase do not
	/// restart the tween.
	/// </summary>
	private int m_sprite_no = -1;
	private AppBattleRackGuide m_guide = null;

	/// <summary>
	/// Per-line speed factor; GetBaseLineSpeed multiplies the phrase's base speed by it.
	/// </summary>
	private float m_line_speed;
	private AppBezierSpline m_spline = null;
	/// <summary>
	/// Offset of this marker's first input within the whole marker sequence;
	/// GetCurrentMarkerInputOfs adds the current input index to it.
	/// </summary>
	private int m_marker_input_ofs = 0;

	/// <summary>
	/// Interpolation cache for the spline; its index and tbl_ofs are reset to -1 whenever sampling
	/// jumps to a new time, as in StartPath and the long-tap setup.
	/// </summary>
	private AppBezierSpline.stBezierInterpolateCache	m_cache;
	public AppBattleRackPoint()
	{
		// Registers this object with the task manager before any other setup; UnRegist removes it
		// again by task id.
		aeObjectTaskManager.GetInstance().RegistTask(this, 20, false, "RackPoint");
		m_gesture_data = eGesture.Tap;
		m_gesture = eGesture.Tap;
		m_flag = new aeFlag();
		m_state = eState.Wait;
		m_input_point = null;
		m_sprite_no = -1;
		m_succeeded	= -1;
		m_failed	= -1;

		// A single default input point lets queries that index the last element work before
		// PlayStart sizes the array from line data.
		m_input_point	= new AppBattleRackInputPoint[1];
		for(int i = 0; i < m_input_point.Length; ++i) {
			m_input_point[i] = new AppBattleRackInputPoint();
		}
	}

	/// <summary>
	/// Time-based scale tween; a negative timer means idle.
	/// </summary>
	public struct stMarkerScale {
		private float scale_from;
		private float scale_to;
		private float scale_timer;
		
		public void Initialize(float scale) {
			scale_from = scale;
			scale_to = scale;
			scale_timer = -1.0f;
		}
		
		public void ChangeScale(float to) {
			// The tween always runs from scale_from, which only Initialize sets, so every change
			// starts at the initial scale.
			scale_to = to;
			scale_timer = 0.0f;
		}
		
		/// <summary>
		/// Returns -1 while idle; otherwise it advances over a 0.15 s span and returns the
		/// interpolated scale.
		/// </summary>
		public float UpdateScale() {
			if(scale_timer < 0.0f) {
				return -1.0f;
			}
			
			float coef = 1.0f/0.15f; //1 / span
			
			// Example: dt 0.05 gives rate 0.333 and scale 1.0 + 0.26 × 0.333 ≈ 1.087 toward
			// GOOD_SCALE; on the third such frame the rate clamps to 1, the timer goes idle and
			// later calls return -1.
			scale_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.LOCAL_PLAYER);
			float scale_rate = scale_timer * coef;
			if(scale_rate >= 1.0f) {
				scale_rate = 1.0f;
				scale_timer = -1.0f;
			}
			
			scale_rate = Mathf.Lerp(scale_from, scale_to, scale_rate);
			return scale_rate;
		}
	}

	/// <summary>
	/// Snapshot used to resume a marker later; input_start_ofs is a byte, so a passed count above
	/// 255 would wrap.
	/// </summary>
	public struct stSuspend {
		public int uid;
		public float curve_timer;
		public int drop_id;
		public int appear_id;
		public byte input_start_ofs;
	}

	public enum eCookingType {
		None = 0,
		Cut = 1,
		Boil = 2,
		Fry = 3,
		Sprinkle = 4,
		Beat = 5,
		
		Max
	}

	//スプライト
	public void Create(AppBattleRackPhrase phrase, bool bHasDraw)
	{
		// With bHasDraw false no sprites or trail exist, and the drawing helpers below return
		// early on their null checks.
		long tex_layer = aeLayerManager.Regist("__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME);
		m_phrase = phrase;
		m_bEnemyMode = m_phrase.IsEnemyMode();

		if(bHasDraw) {
			m_sprite_bg = new aeNGUISprite();
			m_sprite_bg.Create("point_bg", "NGUI/Battle/Console/Mark", "ubt_cot1");
			m_sprite_bg.SetPanelLayer(tex_layer);
			aeGameObject.AddChild(AppBattleObject.GetRackObject(), m_sprite_bg.GetGameObject());
			m_sprite_bg.SetDepth((int)AppBattleRackPhrase.eSpriteDepth.PointBg);
			m_sprite_bg.SetColor(Color.white);
			
			m_sprite = new aeNGUISprite();
			m_sprite.Create("point", "NGUI/Battle/Console/Mark", "ubt_cot1");
			m_sprite.SetPanelLayer(tex_layer);
			aeGameObject.AddChild(AppBattleObject.GetRackObject(), m_sprite.GetGameObject());
			m_sprite.SetDepth((int)AppBattleRackPhrase.eSpriteDepth.Point);
			// Parks the marker and background off-screen; they are then activated at that position
			// and placed on the path later by StartPath.
			SetActiveSprite(false);
			aeGameObject.SetLocalScale(m_sprite.GetGameObject(), new Vector3(NORMAL_SCALE, NORMAL_SCALE, NORMAL_SCALE));
			
			m_sprite_decoration = new aeNGUISprite();
			m_sprite_decoration.Create("mark_deco", "NGUI/Battle/Console/Mark", "ubt_fvr1");
			m_sprite_decoration.SetPanelLayer(tex_layer);
			aeGameObject.AddChild(AppBattleObject.GetRackObject(), m_sprite_decoration.GetGameObject());
			m_sprite_decoration.SetDepth((int)AppBattleRackPhrase.eSpriteDepth.PointEfc);
			// Set to true first so that the following SetActiveDecoSprite(false) sees a change and
			// parks the decoration off-screen.
			m_sprite_deco_active = true;
			SetActiveDecoSprite(false);
			
			m_sprite.SetActive(true);
			m_sprite_bg.SetActive(true);
			m_sprite_decoration.SetActive(true);
			
			m_rack_trail = new AppBattleRackTrail();
			// The trail follows the marker sprite's game object, so it exists only when the marker
			// sprite does.
			m_rack_trail.Create(m_sprite.GetGameObject(), 1.0f, (int)AppBattleRackPhrase.eSpriteDepth.Trail);
			m_rack_trail.SetLifeTime(1.0f);
			m_rack_trail.SetStorePeriodLen(8.0f);
			m_rack_trail.SetWidth(0.07f, 0.07f);
			m_rack_trail.SetColors(Color.white, Color.white);
		}
		
		SetState((int)eState.Wait);
	}

	public aeNGUISprite GetMarkerSprite()
	{
		return m_sprite;
	}

	/// <summary>
	/// Returns null for gestures other than the tap, long tap and four flicks.
	/// </summary>
	public string GetSpriteName()
	{
		string name = null;
		switch (m_gesture) {
			case eGesture.Tap: {
					name = "ubt_cot1"; 
					break;
				}
			case eGesture.FlickDown: 
				name = "ubt_cofd1";
				break;
			case eGesture.FlickLeft: 
				name = "ubt_cofl1";
				break;
			case eGesture.FlickRight: 
				name = "ubt_cofr1";
				break;
			case eGesture.FlickUp: 
				name = "ubt_cofu1";
				break;
			case eGesture.LongTap: 
				name = "ubt_col1";
				break;
		}
		
		return name;
	}
	
	/// <summary>
	/// Runs after every Play message; it does nothing until the marker sprite exists and is active.
	/// </summary>
	private void SetSpriteNameByCondition()
	{
		if (m_sprite == null) {
			return;
		}
		if (!m_sprite.GetActive()) {
			return;
		}
		
		bool bFever = this.IsFeverMarker();
		// A missing phrase counts as advantage, so the win background is shown.
		bool bCond = (m_phrase == null) || m_phrase.GetAdvantage();
		
		if (m_sprite_bg != null) {
			m_sprite_bg.SetSpriteName(bCond ? WIN_BG_NAME : LOSE_BG_NAME);
			UpdateLongTapTail(bCond ? WIN_BG_NAME : LOSE_BG_NAME);
		}
		
		if (m_sprite_decoration != null) {
			// The decoration is toggled only on a change of fever state.
			if (m_sprite_deco_active != bFever) {
				SetActiveDecoSprite(bFever);
			}
		}
	}

	private void SpriteChangeFunc(aeNGUISpriteExtend sprite, string atlas, string sprite_name)
	{
		// Leaves the sprite unchanged for a null or empty name; the atlas argument is not read.
		if (sprite != null) {
			if (!String.IsNullOrEmpty(sprite_name)) {
				sprite.spriteName = sprite_name;
			}
		}
	}

	private void SpriteChangeFuncBg(aeNGUISpriteExtend sprite, string atlas, string sprite_name)
	{
		if (sprite != null) {
			if (!String.IsNullOrEmpty(sprite_name)) {
				sprite.spriteName = sprite_name;
			}
		}
	}

	public bool IsFeverMarker()
	{
		return m_flag.Check((int)eFlag.FeverMarker);
	}
	
	/// <summary>
	/// True during Play while at least one input point has neither succeeded nor failed.
	/// </summary>
	public bool IsPlayAndPreJudge()
	{
		bool r = false;
		if (m_state == eState.Play) {
			if (!IsCompleteInput()) {
				r = true;
			}
		}
		return r;
	}
	
	public bool IsPlayComplete()
	{
		return (m_state == eState.PlayComplete);
	}
	
	protected override void ParamInitialize()
	{
		m_rno1 = 0;
		m_fro1 = 0.0f;
	}
	
	protected override void StateInitialize()
	{
		base.StateInitialize();
	}

	public void UnRegist()
	{
		aeObjectTaskManager.GetInstance().UnRegist(GetTaskId());
	}

	private void ReleaseInputPoint()
	{
		// Assumes every entry is non-null; after this, m_input_point is null until PlayStart
		// allocates it again.
		if (m_input_point != null) {
			for (int i = 0; i < m_input_point.Length; ++i) {
				m_input_point[i].Dispose();
				m_input_point[i] = null;
			}
			
			m_input_point = null;
		}
	}

	public override void Dispose()
	{
		// After Dispose m_flag and m_input_point are null, so no state or input method may run
		// afterwards.
		base.Dispose();
		
		if (m_rack_trail != null) {
			m_rack_trail.Dispose();
			m_rack_trail = null;
		}
		
		if (m_sprite_bg != null) {
			m_sprite_bg.Dispose();
			m_sprite_bg = null;
		}
		
		if (m_sprite_decoration != null) {
			m_sprite_decoration.Dispose();
			m_sprite_decoration = null;
		}
		
		if (m_sprite != null) {
			m_sprite.Dispose();
			m_sprite = null;
		}
		
		if (m_flag != null) {
			m_flag.Clear();
			m_flag = null;
		}
		
		ReleaseInputPoint();
		
		m_guide = null;
	}

	/// <summary>
	/// Moves the sprites off-screen instead of destroying them, turns off the decoration and trail,
	/// and drops the long-tap tail.
	/// </summary>
	public void SetHide()
	{
		SetActiveSprite(false);
		SetActiveDecoSprite(false);
		SetActiveTrail(false);
		ReleaseLongTapTail();
	}
	
	public void SetInvalid()
	{
		SetHide();
	}

	public bool IsEnemyMode()
	{
		return m_bEnemyMode;
	}

	public void SetUID(int uid)
	{
		m_uid = uid;
	}

	public int GetUID()
	{
		return m_uid;
	}

	public void SetAppearID(int aid)
	{
		m_appear_id = aid;
	}

	public int GetAppearID()
	{
		return m_appear_id;
	}

	public void SetGoalID(int gid)
	{
		m_goal_id = gid;
	}

	public int GetGoalID()
	{
		return m_goal_id;
	}

	public bool HasSuspendData()
	{
		// Only the last input point decides whether a snapshot is needed.
		bool bHasSusped = true;	///< サスペンドの必要があるデータがあるか。
		int last = m_input_point.Length-1;
		if (!m_input_point[last].IsNeedSusped()) {
			bHasSusped = false;
		}
		return bHasSusped;
	}

	public stSuspend GetSuspendData()
	{
		stSuspend data;
		// Counts the leading run of passed points: passed, passed, not passed gives 2. PlayStart
		// marks that many as passed again when given it as input_start_ofs.
		int passed_cnt = 0;
		for (int i = 0; i < m_input_point.Length; ++i) {
			if (!m_input_point[i].IsPassed()) {
				break;
			}
			passed_cnt++;
		}
		data.uid = this.GetUID();
		data.curve_timer = m_curve_time;
		data.input_start_ofs = (byte)passed_cnt;
		data.drop_id = m_drop_id;
		data.appear_id = this.GetAppearID();
		
		return data;
	}

	/// <summary>
	/// Assumes input times rise with the index and stops at the first distance that grows. Example:
	/// times 1, 2, 3 and curve time 2.2 give distances 1.2, 0.2, 0.8, so it returns 1. A tie keeps
	/// the earlier index, and an empty array returns -1.
	/// </summary>
	private int GetNearInputOfs()
	{
		int ofs = -1;
		// Sentinel distance 16777216, larger than any expected time gap.
		float far_len = 0x1000000;
		float time = m_curve_time;
		float len = 0.0f;
		for (int i = 0; i < m_input_point.Length; ++i) {
			len = Mathf.Abs(time - m_input_point[i].GetInputTime());
			if (len < far_len) {
				far_len = len;
				ofs = i;
			}
			else {
				break;
			}
		}
		return ofs;
	}

	/// <summary>
	/// Same ascending scan as GetNearInputOfs, but it returns the smallest distance instead of its
	/// index.
	/// </summary>
	private float GetNearInputLen()
	{
		float far_len = 0x1000000;
		float origin_pos = m_curve_time;
		float len = 0.0f;
		for (int i = 0; i < m_input_point.Length; ++i) {
			len = Mathf.Abs(origin_pos - m_input_point[i].GetInputTime());
			if (len < far_len) {
				far_len = len;
			}
			else {
				break;
			}
		}
		return far_len;
	}

	public float GetNearPreInputLen(AppBattleRackGuide guide)
	{
		float far_len = 0x1000000;
		float origin_pos = m_curve_time;
		float len = 0.0f;
		
		// A non-null guide that is not this marker's guide yields -1; a null guide matches any.
		if (guide != null) {
			if (guide != m_guide) {
				return -1.0f;
			}
		}

		for (int i = 0; i < m_input_point.Length; ++i) {
			// Passed points are skipped, so when all have passed the sentinel 16777216 is
			// returned.
			if (m_input_point[i].IsPassed()) {
				continue;
			}
			len = Mathf.Abs(origin_pos - m_input_point[i].GetInputTime());
			if (len < far_len) {
				far_len = len;
			}
			else {
				break;
			}
		}
		return far_len;
	}

	/// <summary>
	/// Comparison for sorting markers by ascending distance to their nearest input, passed points
	/// included.
	/// </summary>
	public static int CompareByInputLen(AppBattleRackPoint a, AppBattleRackPoint b)
	{
		float a_len = a.GetNearInputLen();
		float b_len = b.GetNearInputLen();
		int r = 0;
		if (a_len < b_len) {
			r = -1;
		}
		else if (a_len > b_len) {
			r = 1;
		}
		return r;
	}

	/// <summary>
	/// Orders markers by ascending goal id; equal ids compare as 0.
	/// </summary>
	public static int CompareByGoalID(AppBattleRackPoint a, AppBattleRackPoint b)
	{
		int r = 0;
		int ag = a.GetGoalID();
		int bg = b.GetGoalID();
		if (ag < bg) {
			r = -1;
		}
		else if (ag > bg) {
			r = 1;
		}
		return r;
	}

	public static string GetSpritePrefixName(eGesture gesture)
	{
		string name = String.Empty;
		string[] tbl = {
			"ubt_cof", 
			"ubt_cof", 
			"ubt_cof", 
			"ubt_cof", 
			"ubt_cot", 
			"ubt_col", 
			"ubt_col", 
		};

		// Indexing past the seven entries, for ShapeVL, CircleR or CircleL, throws.
		name = tbl[(int)gesture];

		return name;
	}

	public static float GetSpriteAngle(eGesture gesture)
	{
		float rad = 0.0f;
		float[] tbl = {
			180.0f, 
			0.0f, 
			90.0f, 
			270.0f, 
			0.0f, 
			0.0f, 
			0.0f, 
		};
		
		// FlickUp gives 180, FlickRight 90, FlickLeft 270, and the others in range give 0.
		rad = tbl[(int)gesture];
		
		return rad;
	}

	private void SetSpriteName(int no, bool bForce = false)
	{
		// Unforced calls are ignored for a repeated phase or once a success is recorded, so the
		// success scale is not overridden.
		if (!bForce) {
			if (m_sprite_no == no) {
				return;
			}
			if (m_succeeded >= 0) {
				return;
			}
		}

		m_sprite_no = no;
		
		// Phase numbers outside 1 to 4 only update m_sprite_no.
		switch (no) {
			case 1://ノーマル
				SetNormalAnimation();
				break;
			case 2://グッド
				SetGoodAnimation();
				break;
			case 3://エクセレント
				SetExcellentAnimation();
				break;
			case 4://ロングタップ開始
				SetLongTapBeginAnimation();
				break;
		}
	}
	
	private float GetBaseLineSpeed()
	{
		float ret_speed = 1.0f;
		if (m_phrase != null) {
			// Example: a phrase base speed of 2 and a line speed of 1.5 give 3.
			ret_speed = m_phrase.GetBaseLineSpeed();
		}

		ret_speed *= m_line_speed;	///< ライン独自の速度。
		
		return ret_speed;
	}

	public void PlayStart(AppBattleRackPhraseGenerator.LineData line, AppBattleRackPhraseGenerator.stMarkerData marker,
						  float def_speed, int marker_input_ofs, AppBattleRackGuide guide, float curve_time, int input_start_ofs,
						  int appear_id, int goal_id, int drop_id)
	{
		// Clears any reservation so that a result from a previous run cannot be consumed.
		m_rsv_input_result = -1;
		m_marker_input_ofs = marker_input_ofs;
		m_succeeded = -1;
		m_failed = -1;
		m_gesture_data = marker.gesture;
		m_gesture = m_gesture_data;
		m_gesture_long_tap_time = marker.long_tap_time;
		m_trigger_index = marker.trigger_index;
		m_guide = guide;
		m_line_speed = line.speed;
		m_spline = line.spline;
		
		float length = m_spline.GetLength();
		// Example: a spline 600 long at speed 300 ends at curve time 2.
		m_curve_end_time = length / GetBaseLineSpeed();
		
		m_curve_def_speed = def_speed;
		m_curve_time = curve_time;
		
		// The existing array is reused when its length matches; otherwise it is disposed and
		// reallocated, and its empty slots are filled below.
		if (m_input_point == null || m_input_point.Length != line.inputs.Length) {
			ReleaseInputPoint();
			m_input_point = new AppBattleRackInputPoint[line.inputs.Length];
		}
		
		for (int i = 0; i < line.inputs.Length; ++i) {
			if (m_input_point[i] == null) {
				m_input_point[i] = new AppBattleRackInputPoint();
			}
			// Maps the input's distance along the spline to curve time: 300 of 600 with end time 2
			// gives 1.
			float seek_time = line.inputs[i].input_len / length * m_curve_end_time;
			Vector3 pos = m_spline.GetPosition(line.inputs[i].input_len);
			float gesture_time = GetLongTapTime();
			m_input_point[i].Setup(this, i, seek_time, gesture_time, pos, m_guide);
			// Inputs before input_start_ofs count as already passed, which restores a snapshot
			// taken with GetSuspendData.
			if (i < input_start_ofs) {
				m_input_point[i].SetPassed();
			}
		}
		
		SetAppearID(appear_id);
		SetGoalID(goal_id);
		// Clearing drops Halt and FeverMarker from the previous run; fever is evaluated again
		// right after.
		m_flag.Clear();
		m_flag.On((int)eFlag.Setup);
		m_flag.On((int)eFlag.IgnoreDt);
		ChkFeverMarker();
		
		// Resetting the phase first makes the forced normal phase apply even when it equals the
		// previous one.
		m_sprite_no = -1;
		SetSpriteName(1, true);

		if (m_sprite != null) {
			SetMarkerSpriteName();
			m_marker_scale.Initialize(NORMAL_SCALE);
			m_sprite.SetDimensions(new Vector2(DEFAULT_DIMENSION, DEFAULT_DIMENSION));
			m_sprite.SetLocalScale(new Vector3(NORMAL_SCALE, NORMAL_SCALE, NORMAL_SCALE));
			if (m_sprite_bg != null) {
				m_sprite_bg.SetDimensions(new Vector2(BG_DEFAULT_DIMENSION, BG_DEFAULT_DIMENSION));
				m_sprite_bg.SetLocalScale(new Vector3(NORMAL_SCALE, NORMAL_SCALE, NORMAL_SCALE));
			}
		}
		
		// When every input has already passed, the marker goes straight to PlayComplete without
		// being placed on the path.
		if (input_start_ofs >= m_input_point.Length) {
			SetActiveSprite(false);
			SetState((int)eState.PlayComplete);
		}
		else {
			// SetActiveSprite(true) moves nothing; StartPath below places the sprites at the
			// current curve time.
			SetActiveSprite(!m_phrase.IsHide());
			SetSpriteName(1, true);
			m_drop_id = drop_id;
			
			// When the current wave is continued, the drop is disabled by setting the id to -1.
			if (AppBattleData.IsContinueCurrentWave()) {	///< 継続の場合はドロップアイテムは発動しない。
				m_drop_id = -1;
			}
		
			SetState((int)eState.Play);
			StartPath();
			
			// A long tap resumed mid-path registers the span it has already covered. Example:
			// curve time 1.5 and long-tap time 2 give a start of 0 (clamped) and an end of 1.5.
			// The phrase then rebuilds the trail over that span.
			if (m_gesture == eGesture.LongTap) {
				if (m_curve_time > 0.0f) {
					//リッチにロングタップ始点の座標を登録しておく。
					float start_time = m_curve_time - GetLongTapTime();
					float end_time = m_curve_time;
					if (start_time < 0.0f) {
						start_time = 0.0f;
					}
					
					if (m_phrase != null) {
						// Resetting the cache is needed because trail sampling restarts from an
						// earlier time.
						m_cache.index = -1;
						m_cache.tbl_ofs = -1;
						if (m_rack_trail != null) {
							m_rack_trail.SetLifeTime(GetLongTapTime());
						}
						
						m_phrase.RegistCreatePointPosiion(this, start_time, end_time);
					}
				}
			}
		}
	}

	public void PlayCancel()
	{
		SetState((int)eState.PlayComplete);
	}

	public eGesture GetGestureType()
		{
		return m_gesture;
	}

	/// <summary>
	/// Example: marker offset 10 with current input 2 gives 12.
	/// </summary>
	public int GetCurrentMarkerInputOfs()
	{
		int ofs = m_marker_input_ofs;
		ofs += m_input_ofs;
		return ofs;
	}

	private int m_rsv_input_result;
	private int m_input_ofs = 0;

	private float GetLongTapTime()
	{
		return m_gesture_long_tap_time;
	}
	
	public int GetTriggerIndex()
	{
		return m_trigger_index;
	}

	private float m_curve_def_speed = 0.0f;
	private float m_curve_time = 0.0f;

	private AppBattleRackInputPoint[] m_input_point	= null;

	/// <summary>
	/// Consumes the index reserved by the last touch handler. It returns the point's value and,
	/// through segment_time, its segment, or returns -1 and leaves segment_time untouched when
	/// nothing is reserved.
	/// </summary>
	public float SetSucceeded(ref float segment_time)
	{
		float v = -1.0f;

		if(m_rsv_input_result < 0 || m_rsv_input_result >= m_input_point.Length) { return v; }
		
		SetInputSuccess(m_rsv_input_result);
		v = m_input_point[m_rsv_input_result].GetValue();
		segment_time = m_input_point[m_rsv_input_result].GetInputSegment();
		m_succeeded = m_rsv_input_result;
		m_rsv_input_result = -1;
		
		if (m_guide != null) {
			// Only an Excellent result marks the guide as successful.
			AppBattleRule.InputResult result = GetSuccessResultFromValue(v);
			if (result == AppBattleRule.InputResult.Excellent) {
				m_guide.SetSuccess();
			}
		}
		
		return v;
	}

	/// <summary>
	/// Same reservation rule as SetSucceeded; it counts a miss, reports whether the input was early
	/// and which gesture was wrong, and forces the normal scale.
	/// </summary>
	public void SetInputMiss(ref eGesture miss_input, ref bool bFlying, ref float segment_time)
	{
		if(m_rsv_input_result < 0 || m_rsv_input_result >= m_input_point.Length) { return; }

		SetMissed(m_rsv_input_result);
		bFlying = m_input_point[m_rsv_input_result].IsFlying();
		miss_input = m_input_point[m_rsv_input_result].GetMissIuput();
		segment_time = m_input_point[m_rsv_input_result].GetInputSegment();
		m_failed	= m_rsv_input_result;
		m_rsv_input_result = -1;
		SetSpriteName(1, true);
	}

	public void SetInputSuccess(int input_point_ofs)
	{
		if(input_point_ofs < 0 || input_point_ofs >= m_input_point.Length) { return; }
		m_input_point[input_point_ofs].SetSucceeded();
	}

	public void SetMissed(int input_point_ofs)
	{
		if(input_point_ofs < 0 || input_point_ofs >= m_input_point.Length) { return; }

		m_input_point[input_point_ofs].IncMissCount();
	}

	/// <summary>
	/// Records the result index for the current input during Play without changing the input point
	/// itself.
	/// </summary>
	public void SetGhostInputResult(AppBattleData.eTapState tap_state)
	{
		if (m_state == eState.Play && !IsPlayComplete()) {
			if (m_input_ofs >= 0 && m_input_ofs < m_input_point.Length) {
				switch (tap_state) {
				case AppBattleData.eTapState.Good:
				case AppBattleData.eTapState.Excellent:
					m_succeeded = m_input_ofs;
					break;
				case AppBattleData.eTapState.Miss:
					m_failed = m_input_ofs;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Values at or above the excellent threshold give Excellent and everything else gives Good;
	/// this never returns a miss.
	/// </summary>
	public static AppBattleRule.InputResult GetSuccessResultFromValue(float value)
	{
		float excellent = AppBattleObject.GetExcellentValue();
		AppBattleRule.InputResult ret = 
			value >= excellent ? 
				AppBattleRule.InputResult.Excellent : AppBattleRule.InputResult.Good;
		
		return ret;
	}
	
	private float GetCurrentTime()
	{
		return aeUnityEngine.aeTime.GetTime();
	}
	
	public float GetCurrentPlayTime()
	{
		return m_curve_time;
	}
	
	private float GetDeltaTime()
	{
		return aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.LOCAL_PLAYER);
	}
	
	private bool IsLongTapBeginAny()
	{
		bool r = false;
		for (int i = 0; i < m_input_point.Length; ++i) {
			if (m_input_point[i].IsLongTapBegin()) {
				r = true;
				break;
			}
		}
		return r;
	}
	
	public void ChkFeverMarker()
	{
		if (m_phrase != null) {
			// Only turns the flag on; it is cleared only when PlayStart clears all flags.
			if (m_phrase.IsFeverMarker(this)) {
				m_flag.On((int)eFlag.FeverMarker);
			}
		}
	}

	public void ChkCancelLongTap(int touch_id)
	{
		for(int i = 0; i < m_input_point.Length; ++i) {
			m_input_point[i].CancelLongTap(touch_id);
		}
	}

	public void OnBeginFeverMode()
	{
		ChkFeverMarker();
	}

	public void OnEndLogTap()
	{
		if (m_phrase != null) {
			AppBattleRackPhraseController ctrl = m_phrase.GetRackPhraseController();
			if (ctrl != null) {
				AppBattleLongTapComponent comp = ctrl.GetUsedLongTapComponent();
				if (comp != null) {
					comp.SetDeactive();
				}
			}
		}
	}

	/// <summary>
	/// Requires at least one input point, because GetNearInputOfs returns -1 on an empty array. The
	/// nearest point is reserved whatever it returns, and OnTouchStartPermit consumes that
	/// reservation.
	/// </summary>
	public int OnTouchStart(int touch_id, Vector2 position)
	{
		int r = 0;

		m_rsv_input_result = -1;

		int ofs = GetNearInputOfs();
		r	= m_input_point[ofs].OnTouchStart(touch_id, position);
		m_rsv_input_result	= ofs;

		return r;
	}

	public void OnTouchStartPermit(int touch_id, Vector2 position)
	{
		if(m_rsv_input_result < 0 || m_rsv_input_result >= m_input_point.Length) { return; }

		m_input_point[m_rsv_input_result].OnTouchStartPermit(touch_id, position);
		if(m_input_point[m_rsv_input_result].IsValidTouchStart()) {
		}
		m_rsv_input_result = -1;
	}

	/// <summary>
	/// Offers the event to every input point; when several react, the last reacting index and its
	/// result are kept.
	/// </summary>
	public int OnTouch(int touch_id, Vector2 position)
	{
		int r = 0;
		int r_detect = 0;

		m_rsv_input_result = -1;

		for(int i = 0; i < m_input_point.Length; ++i) {
			int r2 = m_input_point[i].OnTouch(touch_id, position);
			if(r2 != 0) {
				r = r2;
				m_rsv_input_result = i;
				r_detect++;
			}
		}

		return r;
	}

	public void OnTouchPermit(int touch_id, Vector2 position)
	{
	}

	public void OnTouchCancel()
	{
		m_rsv_input_result = -1;

		for(int i = 0; i < m_input_point.Length; ++i) {
			m_input_point[i].OnTouchCancel();
		}
	}

	public int OnTouchEnd(int touch_id, Vector2 position)
	{
		int r = 0;
		int r_detect = 0;

		m_rsv_input_result = -1;

		for(int i = 0; i < m_input_point.Length; ++i) {
			int r2 = m_input_point[i].OnTouchEnd(touch_id, position);
			if(r2 != 0) {
				r = r2;
				m_rsv_input_result = i;
				r_detect++;
			}
		}

		return r;
	}

	public int OnTap(int touch_id, float tap_time, Vector2 position)
	{
		int r = 0;
		int r_detect = 0;

		m_rsv_input_result = -1;

		for(int i = 0; i < m_input_point.Length; ++i) {
			int r2 = m_input_point[i].OnTap(touch_id, tap_time, position);
			if(r2 != 0) {
				r = r2;
				m_rsv_input_result = i;
				r_detect++;
			}
		}

		if(r_detect > 1) {
		}

		return r;
	}

	public int OnFlick(int touch_id, float flick_time, Vector2 position, Vector2 dir, float length)
	{
		int r = 0;
		int r_detect = 0;

		m_rsv_input_result = -1;

		for(int i = 0; i < m_input_point.Length; ++i) {
			int r2 = m_input_point[i].OnFlick(touch_id, flick_time, position, dir, length);
			if(r2 != 0) {
				r = r2;
				m_rsv_input_result = i;
				r_detect++;
			}
		}

		if(r_detect > 1) {
		}

		return r;
	}

	public int OnLongTapStart(int touch_id, float long_tap_time, Vector2 position)
	{
		int r = 0;
		int r_detect = 0;

		m_rsv_input_result = -1;

		for(int i = 0; i < m_input_point.Length; ++i) {
			int r2 = m_input_point[i].OnLongTapStart(touch_id, long_tap_time, position);
			if(r2 != 0) {
				r = r2;
				m_rsv_input_result = i;
				r_detect++;
			}
		}

		if(r_detect > 1) {
		}
		return r;
	}

	/// <summary>
	/// In player mode it shows the judgement and starts the long-tap effect only on Good or
	/// Excellent. A controller in auto-good mode forces Good, and the excellent scale phase is
	/// forced in every case.
	/// </summary>
	public void OnBeginLongTap(int touch_id, float value, float segment_time)
	{
		if (m_phrase != null) {
			if (!m_phrase.IsEnemyMode()) {
				AppBattleRackPhraseController ctrl = m_phrase.GetRackPhraseController();
				if (ctrl != null) {
					AppBattleRule.InputResult result = GetSuccessResultFromValue(value);
					if (ctrl.IsAutoGood()) {
						result = AppBattleRule.InputResult.Good;	///< デモプレイ用。
					}
					ctrl.PlayTouchJudgement(GetGuidePosition(), result, eGesture.LongTap, eGesture.LongTap, segment_time, false, 0.0f);
					if (result == AppBattleRule.InputResult.Excellent ||
						result == AppBattleRule.InputResult.Good) {
						ctrl.PlayLongTap(GetGuidePosition(), touch_id);
					}
				}
			}
		}
		
		SetSpriteName(4, true);
	}

	public Vector3 GetMarkerPosition()
	{
		return (m_sprite == null) ? Vector3.zero : m_sprite.GetLocalPosition();
	}

	public Vector3 GetGuidePosition()
	{
		return (m_guide == null) ? Vector3.zero : m_guide.GetPosition();
	}

	public void OnItemGetEffect(AppBattleRule.InputResult result, Vector3 pos)
	{
		// A negative id means no drop or a drop already granted; after granting, the id is set to
		// -1 so an item is given at most once.
		if(m_drop_id < 0) { return; }

		if(m_phrase != null) {
			if(!m_phrase.IsEnemyMode()) {
				switch(result) {
				case AppBattleRule.InputResult.Good:			// FALLTHROUGH
				case AppBattleRule.InputResult.Excellent:
					{
						stWaveDropItem.stDropItem item = AppBattleData.GetDropItemInProcess(m_drop_id);
						if(item.type != stWaveDropItem.eItemType.None && item.item_id != 0) {
							// In a tutorial the pickup effect is skipped, but the item is still
							// added.
							if (!AppBattleData.IsTutorial()) {
								GameObject obj = aeGameObjectCache.GetGameObject(4, "item_get");
								if(obj == null) {
									obj = aeGameObject.Copy<GameObject>(AppBattleObject.GetDropItemObject());
								}
								aeGameObject.AddChild(AppBattleObject.GetEffectObject(), obj);
								aeGameObject.SetLocalPosition(obj, Vector3.zero);
								aeGameObject.SetLocalScale(obj, Vector3.one);
								aeGameObject.SetActive(obj, true);
								aeGameObject.GetComponent<AppBattleDropItemComponent>(obj).PlayStart(item, pos);
							}
							
							AppBattleData.AddAcquiredItem(item);
							m_drop_id = -1;
						}
						break;
					}
				}
			}
		}
	}

	public void OnPassedNoInput(int index)
	{
		if (m_phrase != null) {
			// In enemy mode the miss is not counted, but the phrase is still notified.
			if (!IsEnemyMode()) {
				SetMissed(index);
			}
			
			m_phrase.OnPassedNoInput(this, m_marker_input_ofs, index, GetGuidePosition(), m_gesture);
		}
	}

	public void OnPassedMarker(AppBattleRackInputPoint input)
	{
		if (m_phrase != null) {
			m_phrase.OnPassedMarker(this);
		}
	}

	public override void PauseInitializeProcess()
	{
		base.PauseInitializeProcess();
	}
	
	public override void PauseTerminateProcess()
	{
		base.PauseTerminateProcess();
	}
	
	private void StopAnimation()
	{

	}
	
	public override void Execution()
	{
		base.Execution();
		// Fade-out is handled before the halt check, so a requested fade applies even while
		// halted; input points and the trail are updated only when not halted.
		ChkFadeOut();
		
		if (IsHalt()) { return; }
		
		if (m_input_point != null) {
			for (int i = 0; i < m_input_point.Length; ++i) {
				m_input_point[i].Execution();
			}
		}
		
		if (m_rack_trail != null) {
			m_rack_trail.Execution();
		}
	}
	
	protected override void SetFunc(int state)
	{
		StateFunc state_func = null;
		
		// The state id picks a handler; an unknown id stores a null handler while m_state still
		// takes the cast value.
		switch (state) {
			case (int)eState.Wait:
				state_func = new StateFunc(StateWait);
				break;
				
			case (int)eState.Play:
				state_func = new StateFunc(StatePlay);
				break;
				
			case (int)eState.PlayComplete:
				state_func = new StateFunc(StatePlayComplete);
				break;
		}
		
		m_state = (eState)state;
		m_func = state_func;
		
		return;
	}
	
	protected virtual void StateWait(eStateMsg msg)
	{
		switch (msg) {
			case eStateMsg.Initialize:
				break;
				
			case eStateMsg.Execution:
				break;
		}
	}

	/// <summary>
	/// Distance travelled so far; StartPath seeds it with the same share of the spline length as
	/// the curve time has of the end time.
	/// </summary>
	private float m_total_len = 0.0f;	///< 移動した量。

	public void SetHalt(bool bHalt)
		{
		m_flag.Set((int)eFlag.Halt, bHalt);
	}

	private bool IsHalt()
	{
		return m_flag.Check((int)eFlag.Halt);
	}

	private bool IsInputTiming(int ofs = -1)
	{
		bool r = false;
		// A negative ofs means the nearest input; if that is still -1 the result is false.
		if (ofs < 0) {
			ofs = GetNearInputOfs();
		}
		if (ofs >= 0) {
			r = m_input_point[ofs].IsInputTiming(m_curve_time);
		}
		return r;
	}

	private bool IsReleaseTiming(int ofs = -1)
	{
		bool r = false;
		// Release windows apply only to long-tap markers.
		if (m_gesture != eGesture.LongTap) {
			return r;
		}

		if (ofs < 0) {
			ofs = GetNearInputOfs();
		}
		if (ofs >= 0) {
			r = m_input_point[ofs].IsReleaseTiming(m_curve_time);
		}

		return r;
	}

	private bool IsReleaseExcellentTiming(int ofs = -1)
	{
		bool r = false;
		if (m_gesture != eGesture.LongTap) {
			return r;
		}
		if (ofs < 0) {
			ofs = GetNearInputOfs();
		}
		if (ofs >= 0) {
			r = m_input_point[ofs].IsReleaseExcellentTiming(m_curve_time);
		}
		return r;
	}

	private bool IsFlying(int ofs)
	{
		bool r = false;
		// No bounds check, so callers must pass a valid index.
		r = m_input_point[ofs].IsFlying();
		return r;
	}
	
	private bool IsLongTapBegin(int ofs)
	{
		bool r = false;
		r = m_input_point[ofs].IsLongTapBegin();
		return r;
	}
	
	private bool IsExcellentTiming(int ofs = -1)
	{
		bool r = false;
		if (ofs < 0) {
			ofs = GetNearInputOfs();
		}
		if (ofs >= 0) {
			r = m_input_point[ofs].IsExcellentTiming(m_curve_time);
		}
		return r;
	}

	private void SetMarkerSpriteName()
	{
		if (m_sprite == null) {
			return;
		}
		
		string spr_name = String.Empty;
		// Shape and circle gestures leave the name empty.
		switch (m_gesture) {
			case eGesture.Tap: {
					spr_name = "ubt_cot1"; 
					break;
				}
			case eGesture.LongTap: {
					spr_name = "ubt_col1"; 
					break;
				}
			case eGesture.FlickDown: {
					spr_name = "ubt_cofd1"; 
					break;
				}
			case eGesture.FlickLeft: {
					spr_name = "ubt_cofl1"; 
					break;
				}
			case eGesture.FlickRight: {
					spr_name = "ubt_cofr1"; 
					break;
				}
			case eGesture.FlickUp: {
					spr_name = "ubt_cofu1"; 
					break;
				}
		}
		m_sprite.SetSpriteName(spr_name);
	}
	
	private void UpdateMarkerScale()
	{
		if (m_sprite == null || m_sprite_bg == null) {
			return;
		}
		
		// Scale is written only while a tween runs, so the last tweened scale remains once it
		// ends; z stays at 1.
		float rate = m_marker_scale.UpdateScale();
		
		if (rate < 0.0f) {
			return;
		}
		
		Vector3 scale = new Vector3(rate, rate, 1.0f);
		m_sprite.SetLocalScale(scale);
		m_sprite_bg.SetLocalScale(scale);
	}

	private stMarkerScale	m_marker_scale;
	
	private void SetNormalAnimation()
	{
		m_marker_scale.ChangeScale(NORMAL_SCALE);
	}
	
	private void SetGoodAnimation()
	{
		m_marker_scale.ChangeScale(GOOD_SCALE);
	}
	
	private void SetExcellentAnimation()
	{
		m_marker_scale.ChangeScale(EXCELLENT_SCALE);
	}
	
	private void SetLongTapBeginAnimation()
	{
		// The start of a long tap uses the same scale as an excellent hit.
		m_marker_scale.ChangeScale(EXCELLENT_SCALE);
	}
	
	private Vector3 CalcPathPosition(float time)
	{
		// Example: time 0.5 with end time 2 gives rate 0.25, which samples the spline at 150 of
		// 600; times past the end clamp to the last point.
		float rate = Mathf.Clamp01(time / m_curve_end_time);
		return m_spline.GetPositionInterpolate(rate * m_spline.GetLength(), ref m_cache);
	}
	
	///< ロングタップの尻尾作成処理。
	private AppBattleRackTrail m_rack_trail = null;
	///< ロングタップの形状。歩行列を長くして陰を解消。
	public float CreateLongTapPosition(float curve_time, float dt, float trail_time)
	{
		// Records the trail point at curve_time, then returns that time advanced by the default
		// speed × dt, so a caller can step through a time span in a loop.
		float def_speed = m_curve_def_speed;
		if (m_rack_trail != null) {
			Vector3 pos = CalcPathPosition(curve_time);
			m_rack_trail.StorePosition(pos, trail_time);
		}
		curve_time += def_speed * dt;
		
		return curve_time;
	}
	
	private void SetSpritePosition(Vector3 pos)
	{
		if (m_sprite != null) {
			// The background is written under the marker's null check because Create makes both
			// together.
			m_sprite_bg.SetLocalPosition(pos);
		}
		
		if (m_sprite != null) {
			m_sprite.SetLocalPosition(pos);
		}
		
		if (m_sprite_decoration != null && m_sprite_deco_active) {
			m_sprite_decoration.SetLocalPosition(pos);
		}
	}
	
	private void StartPath()
	{
		if (m_spline == null) {
			return;
		}
		
		//ポジションを設定。
		float coef = Mathf.Clamp01(m_curve_time / m_curve_end_time);
		// Example: curve time 1 of end time 2 on a 600-long spline seeds 300.
		m_total_len = coef * m_spline.GetLength();
		
		m_cache.index = -1;
		m_cache.tbl_ofs = -1;
		
		Vector3 pos = CalcPathPosition(m_curve_time);
		SetSpritePosition(pos);
	}
	
	private bool IsEndPath()
	{
		bool r = false;
		if (m_spline != null) {
			if (m_curve_time >= m_curve_end_time) {
				r = true;
			}
		}
		return r;
	}
	
	private void ExecPath()
	{
		if (m_spline == null) {
			return;
		}
		
		float def_speed = m_curve_def_speed;
		float dt = GetDeltaTime();
		// The first ExecPath after PlayStart uses zero dt once, then turns the flag off.
		bool bIgnore = m_flag.Check((int)eFlag.IgnoreDt);
		if (bIgnore) {
			dt = 0.0f;
			m_flag.Off((int)eFlag.IgnoreDt);
		}
		m_curve_time += def_speed * dt;
		
		Vector3 pos = CalcPathPosition(m_curve_time);
		
		if (m_sprite != null) {
			Vector3 diff = pos - m_sprite.GetLocalPosition();
			// Accumulates the on-screen distance between the previous and new positions.
			m_total_len += diff.magnitude;
			diff.z = 0.0f;
			SetSpritePosition(pos);
		}
	}
	
	private void SetDefaultColor()
	{
		if (m_sprite_bg != null) {
			// Restores full opacity after a fade, since SetAlpha scales the current alpha.
			m_sprite_bg.SetColorA(1.0f);
		}
		
		if (m_sprite != null) {
			m_sprite.SetColorA(1.0f);
		}
		
		if (m_sprite_decoration != null) {
			m_sprite_decoration.SetColorA(1.0f);
		}
	}
	
	private void InitInputTiming(int input_ofs)
	{
		m_input_ofs = input_ofs;
		m_flag.On((int)eFlag.InputTiming);
		
		// Entering an input window shows the good scale, except for an early input or a long tap
		// already begun.
		if (!IsFlying(input_ofs)) {		///< フライングは別処理
			if (!IsLongTapBegin(input_ofs)) {
				SetSpriteName(2, true);
			}
		}
	}
	
	private void TermInputTiming(int input_ofs)
	{
		SetDefaultColor();
		m_flag.Off((int)eFlag.InputTiming);
		// Results for earlier inputs are dropped: with m_succeeded 0 and input_ofs 1 it becomes
		// -1, while a result for this input is kept.
		if (m_succeeded < input_ofs) {
			m_succeeded = -1;
		}
		
		if (m_failed < input_ofs) {
			m_failed = -1;
		}
		
		// The unforced call is ignored when a success is still recorded.
		if (!IsLongTapBegin(input_ofs)) {
			SetSpriteName(1);
		}
	}

	/// <summary>
	/// True when there are no input points; otherwise every point must have succeeded or failed.
	/// </summary>
	public bool IsCompleteInput()
	{
		bool r = true;
		if (m_input_point != null) {
			if (m_input_point.Length > 0) {
				int cnt = 0;
				for (int i = 0; i < m_input_point.Length; ++i) {
					if (m_input_point[i].IsSucceededOrFailed()) {
						cnt++;
					}
				}
				r = (cnt == m_input_point.Length);
			}
		}
		return  r;
	}

	/// <summary>
	/// Marker-level check that uses the recorded indices, unlike the per-point check of the same
	/// name.
	/// </summary>
	private bool IsSucceededOrFailed()
	{
		bool r = false;
		if (m_succeeded >= 0 || m_failed >= 0) {
			r = true;
		}
		return  r;
	}
	
	public bool IsAllInputDone()
	{
		// Any state other than Play counts as done; in Play only the last input point decides.
		bool r = m_state != eState.Play;
		if (!r) {
			int last = m_input_point.Length-1;
			if (m_input_point[last].IsSucceededOrFailed()) {
				r = true;
			}
		}
		return r;
	}

	private bool IsLastInput(int input_ofs)
	{
		return input_ofs >= m_input_point.Length-1;
	}
	
	/// <summary>
	/// Scales the marker's current alpha and gives the product to the background and decoration
	/// too, so their own alpha is not used; a factor of 0 hides all three.
	/// </summary>
	private void SetAlpha(float alpha)
	{
		alpha = Mathf.Clamp01(alpha);
		
		if (m_sprite != null) {
			float color = m_sprite.GetColorA() * alpha;
			m_sprite.SetColorA(color);
			
			if (m_sprite_bg != null) {
				m_sprite_bg.SetColorA(color);
			}
			
			if (m_sprite_decoration != null) {
				m_sprite_decoration.SetColorA(color);
			}
		}
		
		if (m_gesture == eGesture.LongTap) {
			if (m_rack_trail != null) {
				m_rack_trail.SetAlpha(alpha);
			}
		}
	}
	
	private void ChkFadeOut()
	{
		// One-shot: the request is cleared once handled, even when no sprite exists.
		if (!m_flag.Check((int)eFlag.FadeOut)) {	//!< FadeOut要求状態でなければ以下のフローに入らない
			return;
		}
		
		if (m_sprite != null) {	//!< スプライトが作られていれば表示処理を行う。
			StopAnimation();
			
			float alpha = 0.0f;
			SetAlpha(alpha);
			
			ReleaseLongTapTail();
		}
		
		m_flag.Off((int)eFlag.FadeOut);
	}
	
	/// <summary>
	/// Only hiding has an effect, by parking the sprites off-screen; showing is left to the next
	/// position update.
	/// </summary>
	private void SetActiveSprite(bool bActive)
	{
		if (m_sprite != null) {
			if (!bActive) {
				m_sprite.SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
			}
		}
		
		if (m_sprite_bg != null) {
			if (!bActive) {
				m_sprite_bg.SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
			}
		}
	}
	
	private void SetActiveDecoSprite(bool bActive)
	{
		// Either change parks the decoration off-screen; it returns only when SetSpritePosition
		// moves it while the flag is on.
		if (m_sprite_deco_active != bActive) {
			if (m_sprite_decoration != null) {
				m_sprite_decoration.SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
			}
			
			m_sprite_deco_active = bActive;
		}
	}
	
	private bool SetActiveTrail(bool bActive)
	{
		bool r = false;
		if (m_rack_trail != null) {
			r = m_rack_trail.SetActive(bActive);
		}
		return r;
	}

	/// <summary>
	/// Tail object taken from the phrase; ReleaseLongTapTail deactivates it and drops the
	/// reference.
	/// </summary>
	private AppBattleRackLongTapTail m_long_tap_tail = null;

	private void SetActiveLongTapTailSprite(bool bActive)
	{
		if (m_long_tap_tail != null) {
			m_long_tap_tail.SetActive(bActive);
		}
	}

	private void ReleaseLongTapTail()
	{
		SetActiveLongTapTailSprite(false);
		m_long_tap_tail = null;
	}

	private void UpdateLongTapTail(string bg_name)
	{
		if (m_gesture != eGesture.LongTap) {
			return;
		}
		
		if (m_sprite == null) {
			return;
		}
		
		// The tail is taken only once the curve time reaches the long-tap time, the marker is
		// active and no result has been recorded.
		if (m_long_tap_tail == null) {
			if (m_curve_time < GetLongTapTime()) {
				return;
			}
			if (!m_sprite.GetActive()) {
				return;
			}

			if (IsSucceededOrFailed()) {
				return;	///< 判定が取れたのみ、かつ、ロングタップの判定がまだ
			}
			m_long_tap_tail = m_phrase.GetLongTapTail();
			if (m_long_tap_tail == null) {
				return;
			}
			
			SetActiveLongTapTailSprite(true);
		}
		
		Vector3 endpoint;
		// Relies on the trail, which exists whenever the marker sprite does. Status 1 is normal, 2
		// is inside the release window and 3 is an excellent release.
		if (m_rack_trail.GetLastPoint(out endpoint)) {
			int status = 1;
			if (IsReleaseTiming(m_input_ofs)) {
				status = IsReleaseExcellentTiming(m_input_ofs) ? 3 : 2;
			}
			m_long_tap_tail.Execution(endpoint, bg_name, status);
		}
	}
	
	//ロングタップ制御関連 終わり
	
	//STATE
	protected virtual void StatePlay(eStateMsg msg)
	{
		switch(msg) {
		// Each entry into Play restarts at step 0 with the first input, the trail off and full
		// opacity.
		case eStateMsg.Initialize:
			m_rno1 = 0;
			m_fro1 = 0.0f;
			m_input_ofs = 0;
			SetActiveTrail(false);
			SetDefaultColor();
			break;
			
		case eStateMsg.Execution:
			if (IsHalt()) { break; }
			
			switch(m_rno1) {
				case 0:
					{
						//ロングタップなら始点がないの当たり判定があった段階で
						//軌跡を生成する。
						if(m_gesture == eGesture.LongTap) {
							// The long-tap trail is switched on here, and its lifetime is set only
							// when the trail reports that the switch succeeded.
							if (m_rack_trail != null){
								if (SetActiveTrail(true)) {
									m_rack_trail.SetLifeTime(GetLongTapTime());
								}
							}
						}
						ExecPath();
						
						// The input window follows the nearest input point at the current curve
						// time.
						int input_ofs = GetNearInputOfs();
						bool bTiming = IsInputTiming(input_ofs);
						bool bFlying = IsFlying(input_ofs);
						if (m_flag.Check((int)eFlag.InputTiming)) {
							if (!bTiming) {
								TermInputTiming(input_ofs);
							}
							else if (input_ofs != m_input_ofs) {
								TermInputTiming(m_input_ofs);
								InitInputTiming(input_ofs);
							}
							else if (!bFlying
									&& !IsLongTapBegin(input_ofs)
									&& !m_input_point[input_ofs].IsValidTouchStart()
								) {
								
								// Inside the window, without an early input, long-tap start or
								// valid touch start, the scale follows timing: 3 for excellent and
								// 2 otherwise.
								int excellent_phase = IsExcellentTiming(input_ofs) ? 3 : 2 ;
								SetSpriteName(excellent_phase);
							}
						}
						else {
							if (bTiming) {
								InitInputTiming(input_ofs);
							}
						}
						// While a long tap is held, the release window drives the scale instead.
						if (IsLongTapBegin(input_ofs)) {
							if (IsReleaseTiming(input_ofs)) {
								int excellent_phase = IsReleaseExcellentTiming(input_ofs) ? 3 : 2 ;
								SetSpriteName(excellent_phase);
							}
						}
						
						
						// A result on the last input requests the fade-out right away.
						if (IsSucceededOrFailed()) {
							//リリースタップの特別処理
							if (IsLastInput(input_ofs)) {
								m_flag.On((int)eFlag.FadeOut);
							}
						}
						
						//終了処理
						bool bEndCond = false;
						// The path end alone does not finish the marker: no window may be open and
						// no long tap may be held.
						if (IsEndPath()) {		///< 終端まできたら終わり。
							if (!bTiming) {
								if (!IsLongTapBeginAny()) {
									bEndCond = true;
								}
							}
						}
						
						// It also waits until the last input is judged or the state is no longer
						// Play.
						if (bEndCond) {
							if (IsAllInputDone()) {
								m_rno1++;
								m_fro1 = 0.0f;
							}
						}
					}
					break;
					
				case 1:	///< 終了演出
					{
						bool bEnd = true;
						
						m_flag.On((int)eFlag.FadeOut);
						
						if (bEnd) {
							SetState((int)eState.PlayComplete);
						}
					}
					break;
			}
			
			break;
		}
		// These two run after every message, halted or not.
		UpdateMarkerScale();
		
		SetSpriteNameByCondition();
	}
	
	protected virtual void StatePlayComplete(eStateMsg msg)
	{
		switch (msg) {
			case eStateMsg.Initialize:
				{
					// Closes any open window and hides the marker; the object stays registered for
					// reuse by PlayStart.
					m_flag.Off((int)eFlag.InputTiming);
					SetHide();
				}
				break;
				
			case eStateMsg.Execution:
				{
				}
				break;
		}
	}
}
