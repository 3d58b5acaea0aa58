/*
 * Shows the judgement effect for one touch input: a confetti object and a mark, chosen from the
 * input result, the gesture, the timing and whether the input flew in. Awake caches each confetti
 * transform and its authored position. PlayStart first calls DeactiveAll to move every confetti
 * off screen, then restores only the chosen one. It also sets the mark sprite, moves the component
 * to the touch position and plays the matching animation. Update advances the animator while the
 * component is in use and parks everything off screen when playback ends. Setup attaches the
 * component under the rack object and parks it, so IsUsed stays false until PlayStart.
 */
using UnityEngine;

using aeAnimationEngine;

/** タッチの判定演出制御 */
public class AppBattleTouchJudgementComponent : aeMonoBehaviourBase {
	/// <summary>
	/// Animation names. The F variants are for the first hit of a combo, FF/FFMiss for flown-in
	/// inputs, S for single hits, Ex for excellent and SS for a None result.
	/// </summary>
	private const string ANIMATOR_FFMISS = "FFMiss";
	private const string ANIMATOR_FF = "FF";
	private const string ANIMATOR_FMISS = "FMiss";
	private const string ANIMATOR_EXMISS = "ExMiss";
	private const string ANIMATOR_SMISS = "SMiss";
	private const string ANIMATOR_SS = "SS";
	private const string ANIMATOR_FGOOD = "FGood";
	private const string ANIMATOR_EX = "Ex";
	private const string ANIMATOR_SGOOD = "SGood";

	/** 複合技初撃ミス紙吹雪 */
	[SerializeField] GameObject FFMISS;
	/** 複合技成功紙吹雪 */
	[SerializeField] GameObject FF;
	/** 複合技初撃紙吹雪 */
	[SerializeField] GameObject FGOOD;
	/** 複合技二撃ミス紙吹雪 */
	[SerializeField] GameObject FMISS;
	/** 単撃エクセレント紙吹雪 */
	[SerializeField] GameObject EX;
	/** 単撃エクセレントミス紙吹雪 */
	[SerializeField] GameObject EXMISS;
	/** 単撃グッド紙吹雪 */
	[SerializeField] GameObject SGOOD;
	/** 単撃ミス紙吹雪 */
	[SerializeField] GameObject SMISS;
	/** ミスとミス紙吹雪 */
	[SerializeField] GameObject SS;
	/** ミスとミス紙吹雪 */
	[SerializeField] GameObject SSMISS;

	/** 複合技初撃ミスマーク */
	[SerializeField] aeNGUISpriteExtend FFMISS_MARK;
	/** 複合技成功マーク */
	[SerializeField] aeNGUISpriteExtend FF_MARK;
	/** 複合技初撃マーク */
	[SerializeField] aeNGUISpriteExtend FGOOD_MARK;
	/** 複合技二撃ミスマーク */
	[SerializeField] aeNGUISpriteExtend FMISS_MARK;
	/** 単撃エクセレントマーク */
	[SerializeField] aeNGUISpriteExtend EX_MARK;
	/** 単撃エクセレントミスマーク */
	[SerializeField] aeNGUISpriteExtend EXMISS_MARK;
	/** 単撃グッドマーク */
	[SerializeField] aeNGUISpriteExtend SGOOD_MARK;
	/** 単撃ミスマーク */
	[SerializeField] aeNGUISpriteExtend SMISS_MARK;
	/** ミスとミスマーク */
	[SerializeField] aeNGUISpriteExtend SS_MARK;

	/** マーク画像 */
	[SerializeField] aeNGUISpriteExtend[] MARK00;

	/** アニメータ */
	private ae2DAnimatorComponent m_animator;

	/// <summary>
	/// Cached confetti transforms. Each stays null when its serialized object is unassigned, and
	/// every use checks for that.
	/// </summary>
	private Transform m_FFMISS_trans;
	private Transform m_FF_trans;
	private Transform m_FGOOD_trans;
	private Transform m_FMISS_trans;
	private Transform m_EX_trans;
	private Transform m_EXMISS_trans;
	private Transform m_SGOOD_trans;
	private Transform m_SMISS_trans;
	private Transform m_SS_trans;
	private Transform m_SSMISS_trans;

	/// <summary>
	/// Authored local positions, restored when a confetti is shown. SSMISS has no entry because it
	/// is only ever moved off screen.
	/// </summary>
	private Vector3 m_FFMISS_pos;
	private Vector3 m_FF_pos;
	private Vector3 m_FGOOD_pos;
	private Vector3 m_FMISS_pos;
	private Vector3 m_EX_pos;
	private Vector3 m_EXMISS_pos;
	private Vector3 m_SGOOD_pos;
	private Vector3 m_SMISS_pos;
	private Vector3 m_SS_pos;

	/** ディアクティブフラグ */
	private bool m_bDeactive;
	
	/** 初期化 */
	private void Awake() {
		m_animator = GetComponentObject<ae2DAnimatorComponent>();

		//	マーク非表示
		if(this.SS_MARK != null) {
			aeGameObject.SetActive(this.SS_MARK.gameObject, false);
		}

		// Positions are read before any parking, so they hold the positions authored in the scene.
		if(this.FFMISS != null) {
			m_FFMISS_trans = this.FFMISS.transform;
			m_FFMISS_pos = this.m_FFMISS_trans.localPosition;
		}
		if(this.FF != null) {
			m_FF_trans = this.FF.transform;
			m_FF_pos = this.m_FF_trans.localPosition;
		}
		if(this.FGOOD != null) {
			m_FGOOD_trans = this.FGOOD.transform;
			m_FGOOD_pos = this.m_FGOOD_trans.localPosition;
		}
		if(this.FMISS != null) {
			m_FMISS_trans = this.FMISS.transform;
			m_FMISS_pos = this.m_FMISS_trans.localPosition;
		}
		if(this.EX != null) {
			m_EX_trans = this.EX.transform;
			m_EX_pos = this.m_EX_trans.localPosition;
		}
		if(this.EXMISS != null) {
			m_EXMISS_trans = this.EXMISS.transform;
			m_EXMISS_pos = this.m_EXMISS_trans.localPosition;
		}
		if(this.SGOOD != null) {
			m_SGOOD_trans = this.SGOOD.transform;
			m_SGOOD_pos = this.m_SGOOD_trans.localPosition;
		}
		if(this.SMISS != null) {
			m_SMISS_trans = this.SMISS.transform;
			m_SMISS_pos = this.m_SMISS_trans.localPosition;
		}
		if(this.SS != null) {
			m_SS_trans = this.SS.transform;
			m_SS_pos = this.m_SS_trans.localPosition;
		}
		if(this.SSMISS != null) {
			m_SSMISS_trans = this.SSMISS.transform;
		}
	}
	
	public override void OnDestroy() {
		base.OnDestroy();

		if(this.m_animator != null) {
			this.m_animator.OnDestroy();
			this.m_animator = null;
		}
	}

	/** 準備 */
	public static void Prepare() {
		
	}

	/** マーク取得 */
	private void SetActiveMark00(bool bActive) {
	}

	/** 非アクティブにする */
	private void SetDeactive(){
		// Parking off screen instead of disabling the object keeps Update running, so the deactive
		// flag decides whether the animator advances.
		this.SetLocalPosition(AppBattleRackPhrase.OFF_SCREEN_POS);
		this.DeactiveAll();
		this.SetActiveMark00(false);
		this.m_bDeactive = true;
	}

	/** セットアップ */
	public void Setup() {
		aeGameObject.AddChild(AppBattleObject.GetRackObject(), this.GetGameObject());
		this.SetLocalScale(Vector3.one);
		// Makes sure the object is active before it is parked, so PlayStart only has to move it
		// back and clear the flag.
		base.SetActive(true);
		this.SetDeactive();
	}

	/** 毎フレーム呼ばれる */
	private void Update(){
		//	ディアクティブ
		if(this.m_bDeactive == true) {
			return;
		}
		if(this.m_animator != null) {
			AppBattleObject.ExecuteAnimator(this.m_animator);
			// Playback ends on the frame the animator reports its end, which moves the component
			// and every confetti off screen.
			if(this.m_animator.IsPlayEnd()) {
				this.SetDeactive();
			}
		}
	}

	/** 使用中フラグ取得 */
	public bool IsUsed() {
		return !this.m_bDeactive;
	}

	/** すべての判定紙吹雪を見えなくする */
	private void DeactiveAll() {
		Vector3 pos = AppBattleRackPhrase.OFF_SCREEN_POS;
		if(this.m_FFMISS_trans != null) this.m_FFMISS_trans.localPosition = pos;
		if(this.m_FF_trans != null) this.m_FF_trans.localPosition = pos;
		if(this.m_FGOOD_trans != null) this.m_FGOOD_trans.localPosition = pos;
		if(this.m_FMISS_trans != null) this.m_FMISS_trans.localPosition = pos;
		if(this.m_EX_trans != null) this.m_EX_trans.localPosition = pos;
		if(this.m_EXMISS_trans != null) this.m_EXMISS_trans.localPosition = pos;
		if(this.m_SGOOD_trans != null) this.m_SGOOD_trans.localPosition = pos;
		if(this.m_SMISS_trans != null) this.m_SMISS_trans.localPosition = pos;
		if(this.m_SS_trans != null) this.m_SS_trans.localPosition = pos;
		if(this.m_SSMISS_trans != null) this.m_SSMISS_trans.localPosition = pos;
	}

	/** マーカー画像セット */
	private void SetMarkerSprite(aeNGUISpriteExtend sprite, AppBattleRackPoint.eGesture gesture, char code) {
		if(sprite != null) {
			// The name is the gesture's prefix followed by one code character: 'e' for excellent,
			// 'g' for good, 'm' for miss. The rotation comes from the same gesture's angle.
			sprite.spriteName = AppBattleRackPoint.GetSpritePrefixName(gesture) + code.ToString();
			sprite.transform.eulerAngles = new Vector3(0.0f, 0.0f, AppBattleRackPoint.GetSpriteAngle(gesture));
		}
	}

	/** 再生開始 */
	public void PlayStart(Vector3 position, AppBattleRule.InputResult result, AppBattleRackPoint.eGesture gesture = AppBattleRackPoint.eGesture.Tap,
		AppBattleRackPoint.eGesture miss_input = AppBattleRackPoint.eGesture.Tap, float segment_time = 0.0f, bool bFlying = false, float rate = 0.0f) {
		// After the switch this is non-null only on the Miss paths. The Good path clears it once
		// used, so only miss marks get the 'm' code with the miss_input gesture.
		aeNGUISpriteExtend sprite = null;
		//	紙吹雪消す
		DeactiveAll();
		//	アニメ名取得
		string animator_name = string.Empty;
		
		switch(result){
			case AppBattleRule.InputResult.Excellent:
				animator_name = ANIMATOR_EX;
				SetMarkerSprite(this.EX_MARK, gesture, 'e');
				if(this.m_EX_trans != null) { this.m_EX_trans.localPosition = m_EX_pos; }
				break;
			case AppBattleRule.InputResult.Good:
				//	連撃の一撃目ならフィールド
				animator_name	= segment_time < 0.0f ? ANIMATOR_FGOOD		: ANIMATOR_SGOOD;
				sprite			= segment_time < 0.0f ? this.FGOOD_MARK		: this.SGOOD_MARK;
				if(sprite != null) {
					SetMarkerSprite(sprite, gesture, 'g');
					sprite = null;
				}
				if(segment_time < 0.0f) { if(this.m_FGOOD_trans != null) { this.m_FGOOD_trans.localPosition = m_FGOOD_pos; } }
				else					{ if(this.m_SGOOD_trans != null) { this.m_SGOOD_trans.localPosition = m_SGOOD_pos; } }
				break;
			case AppBattleRule.InputResult.Miss:
				//	飛んでこない
				if(bFlying == false) {
					// The timing value comes from segment_time and the base input and post-input
					// times. At or above the excellent value, the miss is shown as an excellent
					// miss.
					float value = AppBattleRackInputPoint.CalcValue(segment_time, AppBattleObject.GetBaseInputTime(), AppBattleObject.GetBaseInputPostTime());
					//	エクセレントミス
					if(value >= AppBattleObject.GetExcellentValue()) {
						animator_name	= ANIMATOR_EXMISS;
						sprite			= this.EXMISS_MARK;
						if(this.m_EXMISS_trans != null) { this.m_EXMISS_trans.localPosition = m_EXMISS_pos; }
					}
					//	通常のミス
					else {
						// Uses the same sign rule as Good: a negative segment_time gives "FMiss",
						// otherwise "SMiss".
						animator_name	= segment_time < 0.0f ? ANIMATOR_FMISS		: ANIMATOR_SMISS;
						sprite			= segment_time < 0.0f ? this.FMISS_MARK		: this.SMISS_MARK;
						if(segment_time < 0.0f) { if(this.m_FMISS_trans != null) { this.m_FMISS_trans.localPosition = m_FMISS_pos; } }
						else					{ if(this.m_SMISS_trans != null) { this.m_SMISS_trans.localPosition = m_SMISS_pos; } }
					}
				}
				//	飛んできているやつ
				else {
					//	当たったもの
					animator_name	= gesture != miss_input ? ANIMATOR_FFMISS		: ANIMATOR_FF;
					sprite			= gesture != miss_input ? this.FFMISS_MARK		: this.FF_MARK;
					if(gesture == miss_input)	{ if(this.m_FF_trans != null) { this.m_FF_trans.localPosition = m_FF_pos; } }
					else						{ if(this.m_FFMISS_trans != null) { this.m_FFMISS_trans.localPosition = m_FFMISS_pos; } }
				}
				break;
			case AppBattleRule.InputResult.None:
				// A None result shows the SS confetti with no mark sprite.
				animator_name	= ANIMATOR_SS;
				if(this.m_SS_trans != null) { this.m_SS_trans.localPosition = m_SS_pos; }
				break;
			// Any other result starts no animation, but the component is still moved and marked in
			// use, so Update waits on the animator's existing end state.
			default:
				break;
		}

		if(sprite != null) {
			// Miss marks take the prefix and angle of the miss_input gesture, not of the touched
			// gesture.
			SetMarkerSprite(sprite, miss_input, 'm');
		}

		//	表示位置変更
		this.SetLocalPosition(position);

		//	アクティブ化
		this.m_bDeactive = false;
		this.SetActiveMark00(true);

		//	アニメーション再生
		if(string.IsNullOrEmpty(animator_name) == false && this.m_animator != null)
		{
			m_animator.Play(animator_name, false);
		}
	}
}
