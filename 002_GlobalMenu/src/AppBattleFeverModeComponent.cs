/*
 * Plays the "FeverMode" animation after raising the depths of all its child NGUI widgets, so that
 * the highest one sits at 19. Awake parks the object off screen and shifts the depths once.
 * PlayStart moves it to the local origin, clears the deactive flag and replays the animation.
 * Update advances the animator only while the object is active, and IsPlayEnd exposes the
 * animator's end state.
 */
using UnityEngine;
using System.Collections.Generic;

using aeAnimationEngine;

/** フィーバーモード演出制御 */
public class AppBattleFeverModeComponent : aeMonoBehaviourBase {
	[SerializeField] private ae2DAnimatorComponent ANIMATOR;
	[SerializeField] private ae2DAnimationComponent ANIMATION;

	/// <summary>
	/// True once the widget depths have been raised, so that they are not raised a second time.
	/// </summary>
	private bool m_bDepthShifted;
	private int	m_add_bg_depth = 0;

	/** ディアクティブフラグ */
	private bool m_bDeactive = true;

	// Unity関数
	private void Awake() {
		this.SetDeactive();

		this.ChangePanel(true);

		this.m_bDepthShifted = true;

		this.ANIMATOR.SetSpeedType(aeSpeedRate.eType.APP);
	}

	/** 非アクティッブにする */
	public void SetDeactive() {
		this.GetTransform().localPosition = AppBattleRackPhrase.OFF_SCREEN_POS;

		this.m_bDeactive = true;
	}

	public void PlayStart() {

		// The shift runs at most once while this flag stays true; Awake already sets it.
		if(this.m_bDepthShifted == false) {
			this.ChangePanel(true);
		}

		this.m_bDepthShifted = true;

		this.GetTransform().localPosition = Vector3.zero;

		this.m_bDeactive = false;

		this.ANIMATOR.RePlay("FeverMode");
	}

	private void ChangePanel(bool bFlag) {
		GameObject obj = this.GetGameObject();
		List<GameObject> gameObject_list = aeGameObject.GetAllChildObjects(obj);

		//	深度加算値計算
		if(this.m_add_bg_depth >= 0) {
			int depth = -9999;
			if(gameObject_list != null) {
				for(int index = 0; index < gameObject_list.Count; ++index) {
					UIWidget widget = gameObject_list[index].GetComponent<UIWidget>();
					if(widget != null) {
						//	最深の深度取得
						if(widget.depth > depth) {
							depth = widget.depth;
						}
					}
				}
				//	深度差分計算
				this.m_add_bg_depth = 19 - depth;
			}
		}

		//	深度操作
		if(gameObject_list != null){
			for(int index = 0; index < gameObject_list.Count; ++index) {
				UIWidget widget = gameObject_list[index].GetComponent<UIWidget>();
				if(widget != null){
					// A true flag adds the offset and a false flag subtracts it, so a true call
					// followed by a false call restores the original depths.
					widget.depth += bFlag == true ? this.m_add_bg_depth : - this.m_add_bg_depth;
				}
			}
		}
	}

	private void Update(){
		//	ディアクティブ
		if(this.m_bDeactive == true) {
			return;
		}
		AppBattleObject.ExecuteAnimator(this.ANIMATOR);
	}
	/** アニメーションで再生が終わったかどうか */
	public bool IsPlayEnd() {
		return this.ANIMATOR.IsPlayEnd();
	}
}
