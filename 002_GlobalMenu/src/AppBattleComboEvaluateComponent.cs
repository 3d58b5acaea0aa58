/*
 * Shows the row of combo marks for a battle combo, plays size-dependent intro or success clips,
 * and steps through a short result sequence each frame until the combo's outcome presentation is
 * done. SetupData is the entry point: it reads the per-hit log, lays out and colours the marks,
 * picks an animator clip and resets the stage counter m_proc to 0. Update then moves m_proc from 0
 * to 3. It first waits for a non-negative result, then for the clip to end, then for either the
 * combo bonus component or a short timer. IsCompleteSuccessOrFailAnim reports stage 3, while
 * SetSuccessOne, SetResult and SetMiss feed the running sequence new marks, the result and the
 * timer.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
//! @file  AppBattleComboEvaluateComponent.cs
//!
//! @brief コンボ評価コンポーネントクラス
///////////////////////////////////////////////////////////////////////////////
public class AppBattleComboEvaluateComponent : aeMonoBehaviourBase {
	/// <summary>
	/// Clip names picked by combo length: S for up to 3 marks, M for up to 5, L above that.
	/// </summary>
	private const string ANIMATOR_COMBOS_INIT = "ComboS_Init";
	private const string ANIMATOR_COMBOM_INIT = "ComboM_Init";
	private const string ANIMATOR_COMBOL_INIT = "ComboL_Init";
	/// <summary>
	/// Played once, when Update stage 1 finds the result is COMBO_RESULT_IN.
	/// </summary>
	private const string ANIMATOR_COMBO_ALL_SUCCESS = "ComboAllSuccess";
	private const string ANIMATOR_COMBOS_ONE_SUCCESS = "ComboS_OneSuccess";
	private const string ANIMATOR_COMBOM_ONE_SUCCESS = "ComboM_OneSuccess";
	private const string ANIMATOR_COMBOL_ONE_SUCCESS = "ComboL_OneSuccess";
	/// <summary>
	/// Per-mark clips: the success clip plays once, and the idle clip follows it in Update.
	/// </summary>
	private const string ANIMATION_MARK_SUCCESS		= "MarkSuccess";
	private const string ANIMATION_MARK_IDLING		= "MarkIdling";

	[SerializeField]
	private aeNGUISpriteExtend[]		COMBO_MARK;		//!< コンボマーク
	[SerializeField]
	private aeNGUISpriteExtend			COMBO_COUNT;	//!< コンボ数

	private aeAnimationEngine.ae2DAnimatorComponent	m_animator;		//!< アニメーター
	private aeAnimationEngine.ae2DAnimationSystem[]	m_animation;	//!< アニメーションシステム
	/// <summary>
	/// Per-mark flag checked in Update before a finished mark is switched to its idle clip;
	/// SetSuccessOne clears it.
	/// </summary>
	private bool[]						m_marker_idling;				//!< 待機に切り替わるってるかどうか
	/// <summary>
	/// Index of the first mark that switched to idling since the last SetupData; later marks copy
	/// its clip time so their idle loops run in step. -1 means none yet.
	/// </summary>
	private int							m_first_idling_index;			//!< 最初に待機へ移行するインデックス
	/// <summary>
	/// Stage of the result sequence run by Update: 0 waits for a result, 1 waits for the animator
	/// clip, 2 waits for the bonus or the timer, 3 is finished.
	/// </summary>
	private int							m_proc;							//!< メインプロセス
	private int							m_result;						//!< 演出結果
	
	private int							m_combo_count;					//!< コンボ数

	private AppBattleComboBonusComponent	m_bonus;					//!< コンボボーナスコンポーネント

	private Vector3[]					m_mark_pos;						//!< アイコンポジション
	private float						m_init_pos_y;					//!< 初期ポジションY
	/// <summary>
	/// Counts down in Update only while not negative. Stage 2 without a bonus waits for it to drop
	/// below zero. It starts at 0, so it ends just under zero after the first unpaused frame.
	/// </summary>
	private float						m_timer;						//!< ミスキャンセルタイマー
	/// <summary>
	/// While set, Update returns at once, so no clip or stage advances while the component is
	/// parked off screen.
	/// </summary>
	private bool						m_bDeactive;					//!< 不活性にするフラグ

	/*************************************************************************
	 * Awake
	 *************************************************************************/
	void Awake() {
		// The animator and every mark animation share the BATTLE_SYSTEM_VIRTUAL_2 speed type,
		// which is also the one the timer uses in Update.
		m_animator = GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>();
		m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE_SYSTEM_VIRTUAL_2);

		m_result = AppBattleDefine.COMBO_RESULT_NOT;

		// アニメーションデータ設定
		if(m_animation == null) {
			// One animation system per mark, each bound to its own mark GameObject and given the
			// same animation list; built only when not already present.
			m_animation = new aeAnimationEngine.ae2DAnimationSystem[COMBO_MARK.Length];
			for(int i = 0; i < COMBO_MARK.Length; i++) {
				m_animation[i] = new aeAnimationEngine.ae2DAnimationSystem();
				m_animation[i].Prepare(COMBO_MARK[i].gameObject);				
				var animation_list = aeResource.Load<aeAnimationEngine.ae2DAnimationListScriptable>((int)aeResource.eTag.None, "AnimList/Battle/UI/ComboEvaluateList");
				m_animation[i].SetAnimationList(animation_list);
				m_animation[i].SetSpeedType(aeSpeedRate.eType.BATTLE_SYSTEM_VIRTUAL_2);
			}
		}

		// マーカー成功中かどうかの記録変数
		if(m_marker_idling == null) {
			m_marker_idling = new bool[COMBO_MARK.Length];
			for(int i = 0; i < m_marker_idling.Length; i++) {
				m_marker_idling[i] = false;
			}
		}

		// 各マークの位置の退避
		if(m_mark_pos == null) {
			m_mark_pos = new Vector3[COMBO_MARK.Length];
			for(int i = 0; i < COMBO_MARK.Length; i++) {
				// Layout positions saved once so SetupData can put each mark back after earlier
				// rounds shifted unused ones off screen.
				m_mark_pos[i] = COMBO_MARK[i].GetTransform().localPosition;
			}
		}

		// Only this Y is kept; SetActiveComponent(true) sets X and Z back to 0.
		m_init_pos_y = GetTransform().localPosition.y;

		// Starts hidden by moving off screen, so Update does nothing until SetupData activates it.
		SetDeactive();
	}

	/*************************************************************************
	 * 不活性にする
	 *************************************************************************/
	private void SetDeactive() {
		// The component is moved away instead of disabled, and the flag stops Update.
		GetTransform().localPosition = AppBattleRackPhrase.OFF_SCREEN_POS;
		m_bDeactive = true;
	}

	/*************************************************************************
	 * 破棄
	 *************************************************************************/
	public override void OnDestroy() {
		base.OnDestroy();
		if(m_animator != null) {
			m_animator.OnDestroy();
			m_animator = null;
		}

		if(m_animation != null) {
			for(int i = 0; i < m_animation.Length; i++) {
				m_animation[i].Dispose();
				m_animation[i] = null;
			}

			m_animation = null;
		}
	}

	/*************************************************************************
	 * データの設定
	 *************************************************************************/
	public void SetupData(AppBattleUnit unit, int combo_count, int[] result_log) {
		m_combo_count = combo_count;

		int success_count = 0;				// 成功数
		bool bAllSuccess = true;			// 全部成功したか
		
		// Scans the whole log, not only the first combo_count entries. COMBO_LOG_NOT is skipped,
		// COMBO_LOG_SUCCESS is counted, and any other value marks the combo as not all-success.
		for(int i = 0; i < result_log.Length; i++) {
			switch(result_log[i]) {
				case AppBattleDefine.COMBO_LOG_NOT :		// 成功した単発コンボ無し
					continue;
				case AppBattleDefine.COMBO_LOG_SUCCESS :	// 成功した単発コンボ有
					++success_count;
					break;
				default :
					if(bAllSuccess) {
						bAllSuccess = false;
					}
					break;
			}
		}

		// Any log entry other than NOT or SUCCESS gives COMBO_RESULT_NOT. Otherwise the result is
		// IN when every slot succeeded and OUT when some did not. Example: combo_count 4 with log
		// {SUCCESS, SUCCESS, NOT, NOT} gives success_count 2 and OUT, while four SUCCESS entries
		// give IN.
		int result = AppBattleDefine.COMBO_RESULT_NOT;	// 演出結果
		if(bAllSuccess) {
			result = (success_count == combo_count) ? AppBattleDefine.COMBO_RESULT_IN : AppBattleDefine.COMBO_RESULT_OUT;
		}

		// result_log also needs at least combo_count entries. Each used mark goes back to its
		// saved position in white, showing mark1 on success and mark2 otherwise.
		for(var i = 0; i < combo_count; i++) {
			var success = (result_log[i] == AppBattleDefine.COMBO_LOG_SUCCESS);	// 単発コンボが成功したかどうか

			COMBO_MARK[i].GetTransform().localPosition = m_mark_pos[i];
			COMBO_MARK[i].spriteName = success ? "mark1" : "mark2";
			COMBO_MARK[i].color = Color.white;

			// 成功したマークはアイドリング化
			if(success) {
				// Marks that had already succeeded start straight in the idle clip without
				// replaying the success clip.
				m_animation[i].Play(ANIMATION_MARK_IDLING);
			}
		}

		var offPositionX = AppBattleRackPhrase.OFF_SCREEN_POS.x;

		// Unused marks are shifted right by the off-screen X offset rather than hidden. Example:
		// with combo_count 3 and five marks, marks 3 and 4 are moved.
		for(var i = combo_count; i < COMBO_MARK.Length; i++) {
			var position = m_mark_pos[i];
			position.x += offPositionX;
			COMBO_MARK[i].GetTransform().localPosition = position;
			COMBO_MARK[i].spriteName = "mark2";
		}

		// 自分をアクティブに
		SetActiveComponent(true);

		// 再生
		m_first_idling_index = -1;
		// With no success yet, the intro clip is chosen by length: combo_count 2 uses S, 4 uses M
		// and 6 uses L. Otherwise the count sprite shows the success total (two successes give
		// uco_com2) and the one-success clip for the same length plays.
		if(m_animator != null) {
			string animator_name = null;
			if(success_count == 0) {
				// 初期化演出
				if(combo_count <= 3) {
					animator_name = ANIMATOR_COMBOS_INIT;
				}
				else if(combo_count <= 5) {
					animator_name = ANIMATOR_COMBOM_INIT;
				}
				else {
					animator_name = ANIMATOR_COMBOL_INIT;
				}
			}
			else {
				// コンボ成功演出
				if (COMBO_COUNT != null) {
					COMBO_COUNT.spriteName = "uco_com" + success_count;
				}
  				animator_name = GetSuccessOneAnimator();
			}
			
			if(!string.IsNullOrEmpty(animator_name)) {
				m_animator.RePlay(animator_name, false);
			}
		}

		// Written after the clips start. With m_proc at 0, Update moves on at once if this result
		// is non-negative; otherwise it waits for SetResult.
		m_result = result;		// 演出結果
		m_proc = 0;				// プロセス切り替え
	}

	/*************************************************************************
	 * アニメーター名の取得（アニメーターを取得）
	 *************************************************************************/
	private string GetSuccessOneAnimator() {
		// Same length thresholds as the intro clips, based on the combo count stored by SetupData.
		var animator_name = default(string);
		if(m_combo_count <= 3) {
			animator_name = ANIMATOR_COMBOS_ONE_SUCCESS;
		}
		else if(m_combo_count <= 5) {
			animator_name = ANIMATOR_COMBOM_ONE_SUCCESS;
		}
		else {
			animator_name = ANIMATOR_COMBOL_ONE_SUCCESS;
		}

		return animator_name;
	}

	/*************************************************************************
	 * 成功の通知（アニメーターを取得）
	 *************************************************************************/
	public void SetSuccessOne(int index, int total_success) {
		// Only an in-range index whose mark GameObject is active turns to mark1, restarts its
		// success clip and clears its idle flag. Update then moves that mark to the idle clip when
		// the success clip ends.
		if(index >= 0 && index < COMBO_MARK.Length && aeGameObject.IsActive(COMBO_MARK[index].gameObject)) {
			COMBO_MARK[index].spriteName = "mark1";
			if(m_animation != null) {
				m_animation[index].Play(ANIMATION_MARK_SUCCESS);
			}

			if (m_marker_idling != null) {
				m_marker_idling[index] = false;
			}
		}

		// The count sprite and the one-success clip are updated even when the index is rejected.
		COMBO_COUNT.spriteName = "uco_com" + total_success;
		
		var animator_name = GetSuccessOneAnimator();

		if(!string.IsNullOrEmpty(animator_name)) {
			m_animator.RePlay(animator_name, false);
		}
	}

	/*************************************************************************
	 * 結果の通知
	 *************************************************************************/
	public void SetResult(int result) {
		// A result that is already non-negative is kept; only a negative one is replaced.
		if (m_result >= 0) return;
		m_result = result;
	}

	/*************************************************************************
	 * ミス通知
	 *************************************************************************/
	public void SetMiss() {
		// 即反映
		m_timer = 0.4f;
	}

	/*************************************************************************
	 * アクティブにする
	 *************************************************************************/
	public void SetActiveComponent(bool bActive) {
		// false routes to SetDeactive. true restores the on-screen position from m_init_pos_y and
		// lets Update run again.
		if(!bActive) {
			SetDeactive();
		}
		else {
			// アクティブに
			GetTransform().localPosition = new Vector3(0.0f, m_init_pos_y, 0.0f);
			m_bDeactive = false;
		}
	}

	/*************************************************************************
	 * 再生中
	 *************************************************************************/
	private bool IsPlaying() {
		// Reports still playing when there is no animator. Update only asks when an animator
		// exists, because its stages run only in that case.
		bool bPlaying = true;

		if(m_animator != null) {
			bPlaying = !m_animator.IsPlayEnd();
		}

		return bPlaying;
	}
	
	/*************************************************************************
	 * 最終成功か失敗かの演出が終わっているかどうか
	 *************************************************************************/
	public bool IsCompleteSuccessOrFailAnim() {
		// True only once Update has reached stage 3.
		bool bComplete = (m_proc == 3);
		return bComplete;
	}

	/*************************************************************************
	 * 結果の取得
	 *************************************************************************/
	public int GetResult() {
		return m_result;
	}
	
	/*************************************************************************
	 * コンボ数の取得
	 *************************************************************************/
	public int GetComboCount() {
		int combo_count = m_combo_count;
		return combo_count;
	}

	/*************************************************************************
	 * 更新
	 *************************************************************************/
	void Update() {
		// 不活性にするのに書く処理を行なわない
		if(m_bDeactive) {
			return;
		}

		if(m_animator != null) {
			// Driven even while the pause menu is open; only the timer and the stage logic below
			// are held then.
			AppBattleObject.ExecuteAnimator(m_animator);
		}

		if(!AppBattleObject.IsPauseMenu()) {
			// The timer stops once it is negative, so it does not keep falling.
			if(m_timer >= 0.0f) {
				m_timer -= aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE_SYSTEM_VIRTUAL_2);
			}

			if (m_animator != null)
			{
				switch (m_proc)
				{
				case 0:
					// Waits until SetupData or SetResult supplies a non-negative result.
					if (m_result >= 0) {
						++m_proc;				// 次のプロセスへ
					}
					break;
				case 1:
					// Waits for the current clip to end. OUT waits on a 0.1 s timer. IN hands off
					// to the combo bonus component with the main unit and combo count, or waits
					// 0.2 s if there is none, and starts the all-success clip. Any other result
					// keeps the stage at 1.
					if(!IsPlaying()) {
						// 再生が終わったらタイマーをセットして次へ
						AppBattleComboBonusComponent bonus = null;
						switch(m_result) {
						case AppBattleDefine.COMBO_RESULT_OUT :
							m_timer = 0.1f;
							++m_proc;		// 次のプロセスへ
							m_bonus = null;
							break;
						case AppBattleDefine.COMBO_RESULT_IN :
							bonus = AppBattleObject.GetRackPhraseController().GetComboBonusComponent();
							if(bonus != null) {
								bonus.SetupData(AppBattleObject.GetUnitController().GetMainUnit(), m_combo_count);
								m_bonus = bonus;
							}
							else {
								m_timer = 0.2f;
							}
							++m_proc;		// 次のプロセスへ
							
							m_animator.RePlay(ANIMATOR_COMBO_ALL_SUCCESS, false);
							break;
						}
					}
					break;
				case 2:
					// With a bonus, waits for IsNextCombo. Without one, waits until the timer goes
					// negative; SetMiss can lengthen that wait by resetting the timer to 0.4 s.
					if(m_bonus != null) {
						if(m_bonus.IsNextCombo()) {
							m_bonus = null;
							++m_proc;		// 次のプロセスへ
						}
					}
					else {
						if(m_timer < 0.0f) {
							++m_proc;		// 次のプロセスへ
						}
					}
					break;
				}
			}
		}

		// Runs even while paused. Only active marks showing mark1 are animated, and a mark whose
		// clip ended and is not flagged idling switches to the idle clip.
		if (m_animation != null) {
			for (int i = 0; i < m_animation.Length; i++) {
				if (!aeGameObject.IsActive(COMBO_MARK[i].gameObject)) {
					continue;
				}

				bool bIdling = false;
				if (m_animation[i] != null && COMBO_MARK[i].spriteName == "mark1") {
					AppBattleObject.ExecuteAnimation(m_animation[i]);
					if (!m_marker_idling[i]) {
						if (m_animation[i].IsPlayEnd()) {
							bIdling = true;
						}
					}
				}

				if (bIdling) {
					if (m_first_idling_index < 0) {
						m_first_idling_index = i;
					}

					m_animation[i].Play(ANIMATION_MARK_IDLING);
					// Example: mark 0 starts idling first and becomes the reference. When mark 2
					// finishes later, it starts its idle clip at mark 0's current time, so both
					// loops move together.
					if (i != m_first_idling_index) {
						var time = m_animation[m_first_idling_index].GetTime();
						m_animation[i].SetTime(time);
					}
				}
			}
		}
	}
}
