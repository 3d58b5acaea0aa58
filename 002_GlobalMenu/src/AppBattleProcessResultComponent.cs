/*
 * Shows the result panel for a finished cooking process. SetupData fills the score from the rack
 * phrase controller and fills the input counts. The fade and idle animations all run on this
 * object's own ae2DAnimatorComponent, which Update advances every frame. PlayIdling restarts the
 * next-button scaling only after the current animation has ended, so calling it every frame loops
 * that animation.
 */
using UnityEngine;

using aeAnimationEngine;

/** 調理進行のリザルト */
public class AppBattleProcessResultComponent : aeMonoBehaviourBase {
	[SerializeField]	private AppBattleProcessResultScoreComponent	SCORE;
	[SerializeField]	private AppBattleProcessResultInputComponent	INPUT;
	[SerializeField]	private GameObject								NEXT_BUTTON;

	/** コンポーネントのアクティブ状態を切り替える */
	public void SetActiveComponent(bool avtive_flag) {
		aeGameObject.SetActive(this.GetGameObject(), avtive_flag);
	}
	/** ボタンのアクティブ状態を切り替える */
	public void SetActiveButton(bool avtive_flag) {
		aeGameObject.SetActive(this.NEXT_BUTTON, avtive_flag);
	}

	/** リザルトデータセットアップ */
	public void SetupData() {
		this.SCORE.SetValue(
			AppBattleObject.GetRackPhraseController().GetProcessScore()
		);
		this.INPUT.SetObject();
	}

	public void PlayFadeIn() {
		this.GetComponent<ae2DAnimatorComponent>().RePlay("FilterFadeIn", false);
	}

	public void PlayFadeOut() {
		this.GetComponent<ae2DAnimatorComponent>().RePlay("FilterFadeOut", false);
	}

	public void PlayIdling() {
		if(this.GetComponent<ae2DAnimatorComponent>().IsPlayEnd()) {
			this.GetComponent<ae2DAnimatorComponent>().RePlay("NextButtonScaling", false);
		}
	}

	public bool IsPlayEnd() {
		return this.GetComponent<ae2DAnimatorComponent>().IsPlayEnd();
	}

	void Update() {
		// Advances the animator directly with Execution, rather than through
		// AppBattleObject.ExecuteAnimator as the other battle effects do.
		this.GetComponent<ae2DAnimatorComponent>().Execution();
	}
}
