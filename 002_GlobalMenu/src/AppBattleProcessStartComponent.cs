/*
 * Plays the banner that announces a new cooking process. Play looks up the phrase data for the
 * selected unit, the current wave's cook theme and the wave index. From it, Play takes the cooking
 * type of the first input on the first line of the current process and picks one of five
 * animations. Before replaying, it activates the object, resets the text position and samples the
 * first frame. Update advances the animator and deactivates the object when playback ends, and
 * IsPlayEnd reports exactly that deactivation. During playback, the ChangeSprite hook swaps "@" in
 * each text sprite name for a short code of the cooking type.
 */
using UnityEngine;

using aeAnimationEngine;

/** 調理進行開始制御 */
public class AppBattleProcessStartComponent : aeMonoBehaviourBase {
	private const string ANIMATOR_PROCESS_CHANGE_01 = "ProcessChange";
	private const string ANIMATOR_PROCESS_CHANGE_02 = "ProcessChange02";
	private const string ANIMATOR_PROCESS_CHANGE_03 = "ProcessChange03";
	private const string ANIMATOR_PROCESS_CHANGE_04 = "ProcessChange04";
	private const string ANIMATOR_PROCESS_CHANGE_05 = "ProcessChange05";

	/** アニメーター */
	[SerializeField] ae2DAnimatorComponent ANIMATOR;
	/** テキストアニメーション */
	[SerializeField] ae2DAnimationComponent TXT_ANIMATION;

	/** テキストスプライト */
	[SerializeField] aeNGUISpriteExtend TXT_SPRITE;
	
	/** 調理種別 */
	private AppBattleRackPoint.eCookingType m_cook_type;

	/** テキストの初期位置座標 */
	private Vector2 m_text_init_pos;

	// Unity関数
	private void Awake() {
		// Play restores this position before each replay, so every banner starts from the authored
		// text position.
		this.m_text_init_pos = this.TXT_SPRITE.GetTransform().localPosition;

		this.TXT_ANIMATION.SetSpriteChangeFunc(this.ChangeSprite);

		this.ANIMATOR.SetSpeedType(aeSpeedRate.eType.APP);
	}
	public override void OnDestroy() {
		base.OnDestroy();

		// Unhooks the sprite callback so the animation no longer calls into this destroyed
		// component.
		this.TXT_ANIMATION.SetSpriteChangeFunc(null);
	}

	/** スプライト切替 */
	private void ChangeSprite(aeNGUISpriteExtend sprite, string atlas, string sprite_name) {
		string[] work = new string[]{"cut", "boi", "bak", "com", "bea"};
		// Indexes by the type's integer value minus one, so only values 1 to 5 are valid and any
		// other value throws. For example, value 1 turns a name like "txt_@" into "txt_cut".
		sprite.spriteName = sprite_name.Replace("@", work[(int)this.m_cook_type-1]);
	}


	/** 再生開始 */
	public void Play() {
 
		int process_index = AppBattleData.GetProcessIndex();
		
		int cook_theme_id = AppBattleData.GetCookThemeMasterDataOfCurrentWave().GetId();
		AppBattleRackPhraseGenerator.stPhraseWorkData[] work = AppBattleObject.GetRackGenerator().GetPhraseData(
			AppBattleObject.GetUnitController().GetUnit(AppBattleData.GetSelectUnitIndex()),
			cook_theme_id,
			AppBattleData.GetWaveIndex()	//	今の食材
		);

		// The process index selects the phrase entry, so it must be within the array returned for
		// the current wave.
		this.m_cook_type = work[process_index].lines[0].inputs[0].cook_type;

		string animator_name = null;
		switch(this.m_cook_type) {
			case AppBattleRackPoint.eCookingType.Cut:		animator_name = ANIMATOR_PROCESS_CHANGE_01;	break;
			case AppBattleRackPoint.eCookingType.Boil:		animator_name = ANIMATOR_PROCESS_CHANGE_02;	break;
			case AppBattleRackPoint.eCookingType.Fry:		animator_name = ANIMATOR_PROCESS_CHANGE_03;	break;
			case AppBattleRackPoint.eCookingType.Sprinkle:	animator_name = ANIMATOR_PROCESS_CHANGE_04;	break;
			case AppBattleRackPoint.eCookingType.Beat:		animator_name = ANIMATOR_PROCESS_CHANGE_05;	break;
		}

		// For an unlisted cooking type nothing is activated or replayed, and IsPlayEnd keeps its
		// previous answer.
		if(string.IsNullOrEmpty(animator_name) == false) {
			//	準備
			this.SetActive(true);
			this.TXT_SPRITE.GetTransform().localPosition = this.m_text_init_pos;
			this.ANIMATOR.RePlay(animator_name);
			// Sampling at time 0 poses the first frame at once, before the next Update advances
			// it.
			this.ANIMATOR.Sampling(0.0f);
		}
	}

	/** 再生完了したかどうか */
	public bool IsPlayEnd() {
		// Returns true whenever the object is inactive, including before the first Play.
		return !(this.IsActive());
	}
	
	// 毎フレーム呼ばれる
	private void Update() {
		AppBattleObject.ExecuteAnimator(this.ANIMATOR);

		//	再生終了検知
		if(this.ANIMATOR.IsPlayEnd()==true){
			this.SetActive(false);
		}
	}
}
