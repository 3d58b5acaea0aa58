/*
 * Plays a cooking-action effect at a rack point, and for the Cut type also starts a spine marker
 * that stays behind. Setup attaches the object under the rack object and parks it off screen.
 * PlayStart picks an animation from the marker's cooking type, copies the marker's sprite scale
 * and name, and moves the object onto the marker's position. It also sets the step counter to 1.
 * Update then advances the animator until it ends and waits for the spine marker to become
 * inactive. After that it returns to idle and parks the object off screen again.
 */
using UnityEngine;

using aeAnimationEngine;

/** 調理行動のエフェクト制御 */
public class AppBattleCookingEffectComponent : aeMonoBehaviourBase {
	/// <summary>
	/// Animation names for Cut, Boil, Fry, Sprinkle and Beat, in that order, as mapped in
	/// PlayStart.
	/// </summary>
	private const string ANIMATOR_CO01 = "co01";
	private const string ANIMATOR_CO02 = "co02";
	private const string ANIMATOR_CO03 = "co03";
	private const string ANIMATOR_CO04 = "co04";
	private const string ANIMATOR_CO05 = "co05";

	[SerializeField] private aeNGUISpriteExtend MARKER;

	/** スパインのマーカー */
	private AppBattleMarkerSpineComponent m_spine_component;
	
	/// <summary>
	/// Update step: 0 idle, 1 waiting for the effect animation to end, 2 waiting for the spine
	/// marker to finish. PlayStart sets 1, and step 2 returns to 0.
	/// </summary>
	private int m_proc = 0;

	/** アニメータ */
	private ae2DAnimatorComponent m_animator;

	/** ディアクティブフラグ */
	private bool m_bDeactive = false;

	// Unity関数
	private void Awake() {
		if(this.m_spine_component == null) {
			// The spine marker is copied from the battle resource prefab once per object and set
			// up right away, so PlayStart can reuse it.
			GameObject spine_source = aeGameObject.Copy<GameObject>(AppBattleObject.GetBattleResource().GetResource<GameObject>("Prefabs/Battle/MarkerSpine"));
			this.m_spine_component = spine_source.GetComponent<AppBattleMarkerSpineComponent>();
			this.m_spine_component.Setup();
		}

		this.m_animator = GetComponentObject<ae2DAnimatorComponent>();
	}

	/** 非アクティブにする */
	private void SetDeactive() {
		// Deactivating moves the object off screen instead of disabling it, so Update keeps
		// running. m_proc is not touched here.
		this.GetTransform().localPosition = AppBattleRackPhrase.OFF_SCREEN_POS;

		this.m_bDeactive = true;
	}

	public override void OnDestroy() {
		base.OnDestroy();
	
		if(this.m_animator != null) {
			this.m_animator.OnDestroy();
			this.m_animator = null;
		}
		if(this.m_spine_component != null) {
			this.m_spine_component = null;
		}
	}

	/** 準備 */
	public static void Prepare() {

	}
	/** 設置 */
	public void Setup() {
		aeGameObject.AddChild(AppBattleObject.GetRackObject(), this.GetGameObject());
		this.SetLocalScale(Vector3.one);
		this.SetActiveComponent(false);
	}

	// 毎フレーム呼ばれる
	private void Update() {
		switch(this.m_proc) {
		case 0: {	//	待機
			break;
		}
		case 1: {	//	エフェクト待機
			if(this.m_animator != null) {
				//	アニメーション実行
				AppBattleObject.ExecuteAnimator(this.m_animator);
				//	終了を待つ
				if(this.m_animator.IsPlayEnd()==true){
					++this.m_proc;
				}
			}
			break;
		}
		case 2: {	//	マーカー残存待ち
			bool next_flag = true;
			// Only Cut starts the spine marker, so for the other types step 2 ends on its first
			// frame unless a marker from an earlier Cut is still active.
			if(this.m_spine_component != null && this.m_spine_component.IsActive() == true) {
				next_flag = false;
			}
			//	次へ
			if(next_flag == true) {
				this.m_proc = 0;
				this.SetActiveComponent(false);
			}
			break;
		}
		}
	}
	/** 使用中フラグ取得 */
	public bool IsUsed() {
		// m_bDeactive starts false, so this returns true until Setup or the end of a playback
		// parks the object.
		bool result = !this.m_bDeactive;
		return result;
	}
	/** アクティブ状態セット */
	private void SetActiveComponent(bool bActive) {
		if(bActive == false) {
			this.SetDeactive();
		} else {
			this.m_bDeactive = false;
		}
	}
	/** 再生開始 */
	public void PlayStart(AppBattleRackPoint marker){
		// Stays empty for any cooking type outside the five listed. In that case nothing is
		// replayed, but Update still enters step 1 and waits on the animator's existing end state.
		string animation_name = string.Empty;

		switch(marker.GetCurrentCookingType()) {
		case AppBattleRackPoint.eCookingType.Cut:		animation_name = ANIMATOR_CO01;	break;
		case AppBattleRackPoint.eCookingType.Boil:		animation_name = ANIMATOR_CO02;	break;
		case AppBattleRackPoint.eCookingType.Fry:		animation_name = ANIMATOR_CO03;	break;
		case AppBattleRackPoint.eCookingType.Sprinkle:	animation_name = ANIMATOR_CO04;	break;
		case AppBattleRackPoint.eCookingType.Beat:		animation_name = ANIMATOR_CO05;	break;
		}

		if(this.MARKER != null) {
			this.MARKER.transform.localScale = marker.GetMarkerSprite().GetLocalScale();
			this.MARKER.spriteName = marker.GetSpriteName();
		}

		//	位置補正値
		Vector3 position = marker.GetMarkerPosition();
		// SetActiveComponent(true) only clears the flag and does not move the object, so this
		// position is what brings it back from OFF_SCREEN_POS.
		this.SetLocalPosition(position);
		
		//	エフェクト開始
		this.SetActiveComponent(true);
		this.m_proc = 1;
		if(string.IsNullOrEmpty(animation_name) == false) {
			this.m_animator.RePlay(animation_name, false);
		}

		//	マーカー残存
		switch(marker.GetCurrentCookingType()) {
		case AppBattleRackPoint.eCookingType.Cut: {
			if(this.m_spine_component != null) {
				this.m_spine_component.PlayStart(marker);
			}
			break;
		}
		default :								break;
		}
	}
}
