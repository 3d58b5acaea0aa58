/*
 * Runs one skill held by a battle unit through its cycle. Sieve or CounterSieve filters the skill
 * by owner, target, timing and evaluation rules; ChkInvoke or ChkCounterInvoke rolls its rate;
 * then ReqInvoke or OnTriggerCheckAtProcessStartPass2 starts it by setting the Running flag. While
 * it runs, the OnAffect methods add its effect values to an AppBattleRule, AffectTensionGauge
 * rewrites the start tensions, and DecreaseMarkerCount counts down a finite duration until
 * TerminateBehavior undoes the unit limits and clears the cycle flags. All of this state lives in
 * one bit set indexed by eFlag, so each step reads flags that the step before it set. Subclasses
 * hook in through OnInitializeBehavior, ExecutionBehavior and OnTerminateBehavior.
 */
using System.Collections.Generic;

public class AppSkillBehaviorBase : aeBase
{
	/// <summary>
	/// Bit indices into m_flag. Sieve resets SieveOK, SieveCancel and the counter pair, and
	/// ChkInvoke resets PassedInvokeChk and ProspectsInvoke. ClearInvokeFlag clears those six plus
	/// Running, while MainSkill, DisableAttackSkill and AffectDurationSkill survive termination and
	/// are changed only by their own setters.
	/// </summary>
	protected enum eFlag
	{
		MainSkill,
		SieveOK,
		SieveCancel,
		CounterSieveOK,
		CounterSieveCancel,
		PassedInvokeChk,
		ProspectsInvoke,
		Running,
		DisableAttackSkill,
		AffectDurationSkill
	}

	/// <summary>
	/// Result of IsAffectDurationSkill. Only skills checked on the current turn with an at-least
	/// function get Match or MatchSome; every other skill gets Mismatch.
	/// </summary>
	public enum eAffectDurationSkillState
	{
		// インターバル合致
		Match,
		// インターバル不足
		MatchSome,
		// なし
		Mismatch
	}

	/// <summary>
	/// Passed to ChkAffectTiming, which compares it with the skill's configured affect timing to
	/// decide whether the skill may be sieved at this checkpoint.
	/// </summary>
	private enum eAffectChkTiming
	{
		ProcessStart,
		CountingPoint,
		End,
	}

	/// <summary>
	/// Returned by GetAbnormalStateType; None means the skill's evaluation and effect settings map
	/// to none of the listed states.
	/// </summary>
	public enum eAbnormalState
	{
		None = -1,
		FixTension = 0,		// 張り状態固定
		AntiFixTension,		// 線固定解除状態固定
		LineEnable,			// ライン設置状態
		LineDisable,		// ライン設置禁止状態
		Max
	}
	// ==================================================================================

	public struct stSuspendData
	{
		public byte uid;
	}
	// ==================================================================================

	protected AppSkillUserData m_skill_user_data;
	/// <summary>
	/// The unit that holds the skill. IsValidAffectUnit, the controller lookups and several
	/// evaluation checks call methods on it without a null test, so it must be set before any
	/// sieve.
	/// </summary>
	protected AppBattleUnit m_owner;
	/// <summary>
	/// Compared in IsValidAffectUnit: a help unit's skill passes only when its owner's process
	/// number plus one equals this value.
	/// </summary>
	private byte m_uid;

	/// <summary>
	/// Created in the constructor and nulled in Dispose. Only IsSieve, IsCounterSieve, IsRunning
	/// and IsProspectsInvoke test it for null; every other method expects it to exist.
	/// </summary>
	private aeFlag m_flag;

	/// <summary>
	/// Markers left before the skill ends itself. A value of -1 means no countdown; SetInvoke sets
	/// it, DecreaseMarkerCount lowers it, and TerminateBehavior puts it back to -1.
	/// </summary>
	private int m_sustain_len;

	/// <summary>
	/// Set while this instance runs SeekTargetSkill through SeekTargetSkillGuarded, so that a
	/// search reaching this skill again stops instead of recursing forever.
	/// </summary>
	private bool m_seeking;
	// ==================================================================================

	/** コンストラクタ */
	public AppSkillBehaviorBase()
	{
		m_flag = new aeFlag();
	}

	/** 破棄処理 */
	override public void Dispose()
	{
		// After Dispose only the null-checked queries stay usable, because the setters, Sieve and
		// the invoke checks use m_flag directly.
		base.Dispose();
		if (m_skill_user_data != null) {
			m_skill_user_data = null;
		}
		if (m_flag != null) {
			m_flag.Dispose();
			m_flag = null;
		}
		m_owner = null;
	}
	// ==================================================================================

	/** スキルマスターデータ取得 */
	public AppSkillUserData GetSkillUserData()
	{
		return m_skill_user_data;
	}

	/** スキルマスターデータ設定 */
	public void SetSkillUserData(AppSkillUserData skill)
	{
		m_skill_user_data = skill;
	}

	/** スキルを所持しているユニットデータを設定 */
	public void SetOwner(AppBattleUnit unit)
	{
		m_owner = unit;
	}

	/** ユニークIDを設定 */
	public void SetUID(byte uid)
	{
		m_uid = uid;
	}
	// ==================================================================================
	public void SetMainSkill(bool bMain)
	{
		// IsSupportSkill is the negation of this flag, and IsValidAffectUnit rejects support
		// skills held by help units.
		m_flag.Set((int)eFlag.MainSkill, bMain);
	}
	public void SetSieveCancel()
	{
		// Makes IsSieve false even when SieveOK is set; the cancel lasts until the next Sieve or
		// ClearInvokeFlag turns it off.
		m_flag.On((int)eFlag.SieveCancel);
	}
	public void SetAffectDurationSkill()
	{
		// While this flag is on, ChkInvoke and ChkCounterInvoke skip their rate roll and the
		// MatchSome gate. ClearInvokeFlag leaves it set, so only ClearAffectDurationFlag removes
		// it.
		m_flag.On((int)eFlag.AffectDurationSkill);
	}
	// ==================================================================================

	/** インボーク */
	public void SetInvoke(int sustain_used = -1)
	{
		// sustain_used is the number of markers already spent. For example, with a once-duration
		// length of 3, a value of 3 returns here, while a value of 1 goes on and leaves 2 markers.
		int sustainType = GetSustainType();
		if (sustain_used > 0 && sustainType == AppConstSkill.SUSTAIN_ONCE_DURATION && GetSustainLength() <= sustain_used) {
			// 最終リング評価後はインボーク処理をしてはいけない
			return;
		}
		// Does nothing if the skill is already running, so OnInitializeBehavior runs once per run;
		// the sustain length below is still recomputed, which restarts the countdown.
		InitializeBehavior();

		m_sustain_len = -1;
		// Permanent and unknown sustain types keep -1, so DecreaseMarkerCount never ends them. A
		// once-duration length that works out to 0 also never counts down, because only positive
		// values are lowered.
		switch (sustainType) {
			case AppConstSkill.SUSTAIN_PERMANENTLY:
				break;
			case AppConstSkill.SUSTAIN_ONCE_DURATION:
				m_sustain_len = GetSustainLength();
				if (sustain_used > 0) {
					m_sustain_len -= sustain_used;
				}
				break;
		}

		// On the exact matching turn this sets the duration flag, so later invoke checks pass
		// without rolling the rate again.
		if (IsAffectDurationSkill() == eAffectDurationSkillState.Match) {
			SetAffectDurationSkill();
		}
		// Applies the line or tension restriction for this skill; TerminateBehavior makes the same
		// call with false to undo it.
		SetAffectLimitUnit(true);
	}
	// ==================================================================================

	/** ふるい条件を満たしているか */
	public bool IsSieve()
	{
		return (m_flag != null && m_flag.Check((int)eFlag.SieveOK) && !m_flag.Check((int)eFlag.SieveCancel));
	}
	// ==================================================================================

	/** カウンタースキルのふるい条件を満たしているか */
	public bool IsCounterSieve()
	{
		return (m_flag != null && m_flag.Check((int)eFlag.CounterSieveOK) && !m_flag.Check((int)eFlag.CounterSieveCancel));
	}
	// ==================================================================================

	public bool IsRunning()
	{
		return (m_flag != null && m_flag.Check((int)eFlag.Running));
	}
	// ==================================================================================

	/** 予約判定 */
	public bool IsProspectsInvoke()
	{
		return (m_flag != null && m_flag.Check((int)eFlag.ProspectsInvoke));
	}
	// ======================################================================================

	/** ユニットの状態取得 */
	private bool SeekTargetSkill()
	{
		// Decides whether the skill named by the evaluation value is active. It is active when
		// that skill is running on the searched side, or when a queued skill with that id either
		// waits on this skill's id or is itself found active by its own search. An EQ function
		// searches both sides, INCLUDE_FELLOW only this side and INCLUDE_RIVAL only the opposite
		// side. For example, skill 10 waiting on 20 succeeds when a queued skill 20 waits on 10.
		bool bTarget = false;

		int val_type = m_skill_user_data.GetEvalParamFunc();
		int val = m_skill_user_data.GetEvalParamVal();

		if (val_type == AppConstSkill.SKILL_FUNC_EQ || val_type == AppConstSkill.SKILL_FUNC_INCLUDE_FELLOW) {
			AppBattleUnitController unit_ctrl = GetFellowController();
			// A skill the controller already reports as running settles the search without walking
			// the queued lists.
			if (unit_ctrl.IsRunningSkill(val)) {
				return true;
			}
			for (int i = 0; i < unit_ctrl.GetUnitCount(); i++) {
				IList<AppSkillBehaviorBase> skill_list = unit_ctrl.GetUnit(i).GetPreInvokeSkillList();
				if (skill_list != null) {
					for (int j = 0; j < skill_list.Count; j++) {
						AppSkillBehaviorBase prein_skill = skill_list[j];
						// Skips this skill's own entry, so it cannot satisfy its own condition.
						if (prein_skill == this) {
							continue;
						}
						if (val == prein_skill.GetSkillId()) {
							// Mutual waiting: the queued skill's evaluation value names this
							// skill's id.
							bTarget = prein_skill.m_skill_user_data.GetEvalParamVal() == GetSkillId();
							if (bTarget == false) {
								// The search recurses through the chain of skills that wait on
								// other skills. A skill already being searched is not entered
								// again, so a closed chain ends.
								bTarget = prein_skill.SeekTargetSkillGuarded();
							}
							if (bTarget == true) {
								return bTarget;
							}
						}
					}
				}
			}
		}
		// The opposite side is searched only when this side found nothing; for EQ the fellow miss
		// falls through to here.
		if (val_type == AppConstSkill.SKILL_FUNC_EQ || val_type == AppConstSkill.SKILL_FUNC_INCLUDE_RIVAL) {
			AppBattleUnitController unit_ctrl = GetRivalController();
			if (unit_ctrl.IsRunningSkill(val)) {
				return true;
			}
			for (int i = 0; i < unit_ctrl.GetUnitCount(); i++) {
				IList<AppSkillBehaviorBase> skill_list = unit_ctrl.GetUnit(i).GetPreInvokeSkillList();
				if (skill_list != null) {
					for (int j = 0; j < skill_list.Count; j++) {
						AppSkillBehaviorBase prein_skill = skill_list[j];
						if (prein_skill == this) {
							continue;
						}
						if (val == prein_skill.GetSkillId()) {
							bTarget = prein_skill.m_skill_user_data.GetEvalParamVal() == GetSkillId();
							if (bTarget == false) {
								bTarget = prein_skill.SeekTargetSkillGuarded();
							}
							if (bTarget == true) {
								return bTarget;
							}
						}
					}
				}
			}
		}
		return bTarget;
	}

	private bool SeekTargetSkillGuarded()
	{
		// A skill already in the current search chain reports false, so a cycle such as A waiting
		// on B waiting on A ends. The finally block clears the guard even if the search throws.
		if (m_seeking) {
			return false;
		}
		m_seeking = true;
		try {
			return SeekTargetSkill();
		} finally {
			m_seeking = false;
		}
	}
	// ==================================================================================

	/** スキルをインボークしているなら毎フレーム更新処理 */
	public void Execution()
	{
		// Runs only between InitializeBehavior setting Running and TerminateBehavior clearing it.
		if (IsRunning() == false) {
			return;
		}
		ExecutionBehavior();
	}

	/** スキルをインボークしていたら実行 */
	private void InitializeBehavior()
	{
		if (IsRunning()) {
			return;
		}
		// Running is set before the subclass hook, so OnInitializeBehavior already sees IsRunning
		// as true.
		m_flag.On((int)eFlag.Running);
		OnInitializeBehavior();
	}

	/** ユニットの制限処理するしないの設定 */
	private void SetAffectLimitUnit(bool bOn)
	{
		// The evaluation type is checked first. A fixed-tension evaluation undoes constant tension
		// only for effects that count as anti-hold, and a line-disable evaluation goes to
		// AffectLineEnable. Any other evaluation type falls through to the effect type: a
		// tension-hold effect fixes tension, and a line-disable effect goes to AffectLineDisable.
		// The same branch is taken with true at invoke and with false at terminate, so the
		// restriction is undone symmetrically.
		int skill_val_type = m_skill_user_data.GetEvalParamType();

		switch (skill_val_type) {
				case AppConstSkill.SKILL_VAL_FIXED_TENSION:
				if (IsAffectAntiTensionHold()) {
					AffectAntiFixTention(bOn);
				}
				break;
			case AppConstSkill.SKILL_VAL_LINE_DISABLE:
				AffectLineEnable(bOn);
				break;
			default:
				int effect_val_type = m_skill_user_data.GetEffectParamType();
				switch (effect_val_type) {
					case AppConstSkill.EFFECT_VAL_TENSION_STATUE:
						if (IsAffectTensionHold()) {
							AffectFixTention(bOn);
						}
						break;
					case AppConstSkill.EFFECT_VAL_LINE_DISABLE:
						AffectLineDisable(bOn);
						break;
				}
				break;
		}
	}

	/** インボーク状態のクリア */
	private void ClearInvokeFlag()
	{
		// Flags outside this list, such as MainSkill and AffectDurationSkill, keep their values
		// across runs.
		m_flag.Off((int)eFlag.Running);
		m_flag.Off((int)eFlag.SieveOK);
		m_flag.Off((int)eFlag.SieveCancel);
		m_flag.Off((int)eFlag.CounterSieveOK);
		m_flag.Off((int)eFlag.CounterSieveCancel);
		m_flag.Off((int)eFlag.PassedInvokeChk);
		m_flag.Off((int)eFlag.ProspectsInvoke);
	}
	// ==================================================================================

	/** 効果持続時間が切れたフラグの解除 */
	public void ClearAffectDurationFlag()
	{
		m_flag.Off((int)eFlag.AffectDurationSkill);
	}
	// ==================================================================================//
	/** スキルの終了処理 */
	public void TerminateBehavior()
	{
		// Termination happens once per run; later calls return here because Running has been
		// cleared.
		if (IsRunning() == false) {
			return;
		}

		// The restriction is lifted while the skill still counts as running, before any other
		// teardown.
		SetAffectLimitUnit(false);

		// A condition-kind skill tells the main unit of the side it targets that it has ended: the
		// fellow main unit for own or fellow targets, and the rival main unit otherwise.
		if (IsConditionSkill()) {
			AppBattleUnit unit;
			if (IsAffectTargetOwn()) {
				unit = GetFellowMainUnit();
			} else {
				unit = GetRivalMainUnit();
			}

			if (unit != null) {
				unit.OnEndConditionSkill(this);
			}
		}

		// The subclass hook runs before the flags are cleared, so it can still read the run's
		// state.
		OnTerminateBehavior();
		ClearInvokeFlag();
		m_sustain_len = -1;
	}
	// ==================================================================================////

	protected virtual void OnInitializeBehavior()
	{
	}
	/** スキルを実行した時の更新処理 */
	protected virtual void ExecutionBehavior()
	{
	}
	/** スキルを終了する状態が呼ばれるタイミング */
	protected virtual void OnTerminateBehavior()
	{
	}
	// ==================================================================================

	/** このスキルのオーナー取得 */
	public AppBattleUnit GetOwner()
	{
		return m_owner;
	}

	/** ユニークID取得 */
	public byte GetUID()
	{
		return m_uid;
	}

	/** インバークしている間のマーカー数 */
	public int GetRemainSustainLength()
	{
		// Returns -1 when no countdown is active, either for a permanent skill or after
		// termination.
		return m_sustain_len;
	}

	/** スキルID取得 */
	public int GetSkillId()
	{
		return m_skill_user_data.GetSkillId();
	}

	/** 優先順位取得 */
	public int GetPriority()
	{
		return m_skill_user_data.GetPriority();
	}

	/** アクティブスキルか判定 */
	public bool IsActiveSkill()
	{
		bool flag = false;
		if (m_skill_user_data.GetSkillKind() == AppConstSkill.SKILL_KIND_ACTIVE) {
			flag = true;
		}
		return flag;
	}

	/** アクティブスキル系統か判定 */
	private bool IsActiveFamilySkill()
	{
		bool flag = false;
		// Active and condition kinds both count as the active family used by OnAffectStartSkill
		// and OnAffectRegularSkill.
		if (IsActiveSkill() == true || IsConditionSkill() == true) {
			flag = true;
		}
		return flag;
	}

	/** パッシブスキルか判定 */
	public bool IsPassiveSkill()
	{
		bool flag = false;
		if (m_skill_user_data.GetSkillKind() == AppConstSkill.SKILL_KIND_PASSIVE) {
			flag = true;
		}
		return flag;
	}

	/** スキルに有効なユニットか判定 */
	private bool IsValidAffectUnit()
	{
		// 敵なら必ず通過
		if (m_owner.IsEnemyUnit()) {
			// The order of these checks matters. Enemy skills pass before any help, support, turn
			// or main-unit test is made.
			return true;
		}

		if (m_owner.IsHelpUnit() && IsSupportSkill()) {
			return false;
		}

		// 起動チェック判定が巡回回数なら特別処理
		if (m_skill_user_data.GetEvalParamType() == AppConstSkill.SKILL_VAL_CURRENT_TURN) {
			// For a turn-based evaluation, a non-help unit passes on the turn check alone, even
			// when it is not the main unit.
			return ChkEvalParamTurn();
		}

		// ヘルプ専用ユニットならプロセスIDとユニークIDが一致で通過
		if (m_owner.IsHelpUnit()) {
			// For example, at process number 0 only the help skill with UID 1 passes, and at
			// process number 2 only the one with UID 3.
			return (GetProcessNo() + 1 == GetUID());
		}

		// ヘルプ専用でないなら本体ユニットなら通過
		return (m_owner.IsMainUnit());
	}

	/** 効果持続時間が切れたか */
	private bool IsAffectDuration()
	{
		if (m_flag.Check((int)eFlag.AffectDurationSkill)) {
			return true;
		}
		return false;
	}

	/** 持続スキルか判定 */
	private bool IsConditionSkill()
	{
		bool flag = false;
		if (m_skill_user_data.GetSkillKind() == AppConstSkill.SKILL_KIND_CONDITION) {
			flag = true;
		}
		return flag;
	}

	/** メインスキルか判定 */
	public bool IsMainSkill()
	{
		return m_flag.Check((int)eFlag.MainSkill);
	}

	/** サポートスキルか判定 */
	public bool IsSupportSkill()
	{
		return !IsMainSkill();
	}

	public bool IsAnimationPlaySkill()
	{
		// False only for MatchSome, which is a turn-based at-least skill on any turn other than
		// its exact starting turn.
		eAffectDurationSkillState state = IsAffectDurationSkill();
		if (
			state == eAffectDurationSkillState.Match ||
			state == eAffectDurationSkillState.Mismatch
		) {
			return true;
		}
		return false;
	}

	/** 効果持続スキルチェック */
	public eAffectDurationSkillState IsAffectDurationSkill()
	{
		if (m_skill_user_data.GetEvalParamType() == AppConstSkill.SKILL_VAL_CURRENT_TURN &&
			m_skill_user_data.GetEvalParamFunc() == AppConstSkill.SKILL_FUNC_EQ_MORE) {

			// Uses the global process index rather than the owner's. For example, with an
			// evaluation value of 3, index 2 gives Match and every other index gives MatchSome.
			if ((AppBattleData.GetProcessIndex() == m_skill_user_data.GetEvalParamVal() - 1)) {
				return eAffectDurationSkillState.Match;
			}

			return eAffectDurationSkillState.MatchSome;
		}
		return eAffectDurationSkillState.Mismatch;
	}
	// ==================================================================================////

	/** フィーバーチェイン条件判定 */
	public bool IsAffectChain(AppBattleRule rule)
	{
		// Skills whose evaluation type is not a chain type always pass. Chain types compare the
		// excellent or good chain count from the rule with the evaluation value, and an unknown
		// function fails. For example, EQ_MORE with value 5 and an excellent count of 7 passes.
		int eval_unit;
		int eval_val_type = m_skill_user_data.GetEvalParamType();
		switch (eval_val_type) {
			case AppConstSkill.SKILL_VAL_EXCELLENT_CHAIN:
			case AppConstSkill.SKILL_VAL_GOOD_CHAIN:
				{
					if (m_skill_user_data.GetEvalParamType() == AppConstSkill.SKILL_VAL_EXCELLENT_CHAIN) {
						AppBattleRackPhraseController.stChainInfo chain_info = rule.GetChainInfo();
						eval_unit = chain_info.GetExcellentChainCount();
					} else {
						AppBattleRackPhraseController.stChainInfo chain_info = rule.GetChainInfo();
						eval_unit = chain_info.GetGoodChainCount();
					}
					int m_eval_param_func = m_skill_user_data.GetEvalParamFunc();
					switch (m_eval_param_func) {
						case AppConstSkill.SKILL_FUNC_EQ:
							if (eval_unit == m_skill_user_data.GetEvalParamVal()) {
								return true;
							}
							break;
						case AppConstSkill.SKILL_FUNC_NOT_EQ:
							if (eval_unit != m_skill_user_data.GetEvalParamVal()) {
								return true;
							}
							break;
						case AppConstSkill.SKILL_FUNC_EQ_MORE:
							if (eval_unit >= m_skill_user_data.GetEvalParamVal()) {
								return true;
							}
							break;
						case AppConstSkill.SKILL_FUNC_EQ_LESS:
							if (eval_unit <= m_skill_user_data.GetEvalParamVal()) {
								return true;
							}
							break;
						default:
							break;
					}
					return false;
				}

			default:
				break;
		}
		return true;
	}
	// ==================================================================================

	/** バトルコントローラー取得 */
	private AppBattleUnitController GetFellowController()
	{
		// The side is chosen by the owner's enemy flag: a player-side owner gets the player
		// controller, and an enemy owner gets the enemy controller. GetRivalController is the
		// mirror of this.
		AppBattleUnitController unit_ctrl = null;
		if (!m_owner.IsEnemyUnit()) {
			unit_ctrl = AppBattleObject.GetUnitController();
		} else {
			unit_ctrl = AppBattleObject.GetEnemyUnitController();
		}
		return unit_ctrl;
	}

	/** バトルコントローラー取得 */
	private AppBattleUnitController GetRivalController()
	{
		AppBattleUnitController unit_ctrl = null;
		if (!m_owner.IsEnemyUnit()) {
			unit_ctrl = AppBattleObject.GetEnemyUnitController();
		} else {
			unit_ctrl = AppBattleObject.GetUnitController();
		}
		return unit_ctrl;
	}

	/** 自分のフィールドのメインユニット取得 */
	private AppBattleUnit GetFellowMainUnit()
	{
		AppBattleUnit unit = null;
		if (!m_owner.IsEnemyUnit()) {
			unit = AppBattleObject.GetUnitController().GetMainUnit();
		} else {
			unit = AppBattleObject.GetEnemyUnitController().GetMainUnit();
		}
		return unit;
	}

	/** 相手のフィールドのメインユニット取得 */
	private AppBattleUnit GetRivalMainUnit()
	{
		AppBattleUnit unit = null;
		if (!m_owner.IsEnemyUnit()) {
			unit = AppBattleObject.GetEnemyUnitController().GetMainUnit();
		} else {
			unit = AppBattleObject.GetUnitController().GetMainUnit();
		}
		return unit;
	}

	/** 効果対象取得 */
	private int GetAffectTargetType()
	{
		return m_skill_user_data.GetAffectTargetType();
	}

	/** 効果対象が適切か判定 */
	private bool IsValidAffectTargetType()
	{
		// TARGET_RIVAL needs a rival main unit that is not a raid unit. RIVAL_RAID, FELLOW and OWN
		// always pass, and any other target type fails the sieve.
		bool bFlag = false;
		int target_type = GetAffectTargetType();
		switch (target_type) {
			case AppConstSkill.TARGET_RIVAL:
			{
				AppBattleUnit rival = GetRivalMainUnit();
				if (rival != null) {
					bFlag = !rival.IsRaidUnit();
				}
			}
			break;
			case AppConstSkill.TARGET_RIVAL_RAID:
				bFlag = true;
			break;
			case AppConstSkill.TARGET_FELLOW:
			case AppConstSkill.TARGET_OWN:
				bFlag = true;
				break;
			default:
				break;
		}
		return bFlag;
	}

	/** 効果対象が自分か判定 */
	public bool IsAffectTargetOwn()
	{
		// OWN and FELLOW count as own targets; any target type that is neither own nor rival makes
		// both this and IsAffectTargetRival false.
		bool bFlag = false;
		int target_type = GetAffectTargetType();
		switch (target_type) {
			case AppConstSkill.TARGET_OWN:
			case AppConstSkill.TARGET_FELLOW:
				bFlag = true;
				break;
			default:
				break;
		}
		return bFlag;
	}

	/** 効果対象が相手か判定 */
	private bool IsAffectTargetRival()
	{
		bool bFlag = false;
		int target_type = GetAffectTargetType();
		switch (target_type) {
			case AppConstSkill.TARGET_RIVAL:
			case AppConstSkill.TARGET_RIVAL_RAID:
				bFlag = true;
				break;
			default:
				break;
		}
		return bFlag;
	}
	// ==================================================================================

	/** 発動演出のリソースID取得 */
	public string GetResourceID()
	{
		return m_skill_user_data.GetDlrIdstr();
	}

	/** 持続時間のタイプ */
	private int GetSustainType()
	{
		return m_skill_user_data.GetSustainType();
	}

	/** 持続時間を取得 */
	private int GetSustainLength()
	{
		int sustain_len = 0;
		sustain_len = AppModuleSkillHelper.GetSustainLen(m_skill_user_data);
		return sustain_len;
	}
	// ==================================================================================

	/** 自分のフィールドのテンションを取得 */
	private float GetOwnerTension()
	{
		// Returns 0 when no owner is set.
		float fTension = 0.0f;

		if (m_owner != null) {
			fTension = m_owner.GetTension();
		}

		return fTension;
	}

	/** スキルが実行状態にあるか(自分、相手問わず) */
	public bool IsRunning(int skill_id)
	{
		// True only when this skill has the given id and is running; a different id gives false
		// whatever its state.
		bool bRunning = false;

		if (GetSkillId() == skill_id) {
			bRunning = IsRunning();
		}

		return bRunning;
	}

	private int GetProcessNo()
	{
		// Falls back to the global process index when there is no owner.
		int processNo;
		if (m_owner != null) {
			processNo = m_owner.GetProcessNo();
		} else {
			processNo = AppBattleData.GetProcessIndex();
		}
		return processNo;
	}

	public eAbnormalState GetAbnormalStateType()
	{
		// The line evaluation types decide first; only other evaluation types look at the
		// tension-hold effect.
		switch (m_skill_user_data.GetEvalParamType()) {
			default:
				break;
			case AppConstSkill.SKILL_VAL_LINE_ENABLE:
				return eAbnormalState.LineEnable;

			case AppConstSkill.SKILL_VAL_LINE_DISABLE:
				return eAbnormalState.LineDisable;
		}

		// IsAffectAntiTensionHold is a narrower form of IsAffectTensionHold, so it is checked first.
		if (IsAffectAntiTensionHold()) {
			return eAbnormalState.AntiFixTension;

		} else if (IsAffectTensionHold()) {
			return eAbnormalState.FixTension;
		}

		return eAbnormalState.None;
	}

	/** 効果確率を取得 */
	public float GetAffectProb()
	{
		return AppModuleSkillHelper.GetAffectProb(m_skill_user_data);
	}

	/** 確率による発動判定 */
	private bool ChkInvokeRate(float rate)
	{
		// Passes when the rate is at least the value drawn between 1 and 100, so a rate of 30
		// passes on draws up to 30.
		float random = AppBattleObject.GetRandom().Range(1f, 100f);
		return (rate >= random);
	}

	/** 発生タイミングによる発動判定 */
	private bool ChkJudgeTiming(AppBattleRule.InputResult result)
	{
		// Only running skills with gesture timing can match. None and Miss both map to the bad
		// evaluation, and a result not listed keeps 0. The mapped value is compared with the
		// configured gesture value using the gesture function, and the include functions always
		// fail.
		bool bFlag = false;

		if (!IsRunning()) {
			return bFlag;
		}

		if (m_skill_user_data.GetAffectTiming() != AppConstSkill.EFFECT_TIMING_GESTURE) {
			return bFlag;
		}

		int eval_type = 0;
		switch (result) {
			case AppBattleRule.InputResult.None:		eval_type = AppConstSkill.GESTURE_EVAL_BAD;		break;
			case AppBattleRule.InputResult.Miss:		eval_type = AppConstSkill.GESTURE_EVAL_BAD;		break;
			case AppBattleRule.InputResult.Good:		eval_type = AppConstSkill.GESTURE_EVAL_GOOD;		break;
			case AppBattleRule.InputResult.Excellent:	eval_type = AppConstSkill.GESTURE_EVAL_EXCELLENT;	break;

			default:
				break;
		}

		int eval_val = m_skill_user_data.GetGestureEvalType();
		int eval_func = m_skill_user_data.GetGestureEvalFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ:
				bFlag = (eval_type == eval_val);
				break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ:
				bFlag = (eval_type != eval_val);
				break;
			case AppConstSkill.SKILL_FUNC_EQ_MORE:
				bFlag = (eval_type >= eval_val);
				break;
			case AppConstSkill.SKILL_FUNC_EQ_LESS:
				bFlag = (eval_type <= eval_val);
				break;
			case AppConstSkill.SKILL_FUNC_INCLUDE_FELLOW:
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_FELLOW:
			case AppConstSkill.SKILL_FUNC_INCLUDE_RIVAL:
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_RIVAL:
			default:
				break;
		}
		return bFlag;
	}

	/** 技発動チェックタイミングのチェック */
	private bool ChkAffectTiming(eAffectChkTiming chk_timing)
	{
		bool bFlag = false;

		// Immediate skills pass at any checkpoint. Process-start, switch-performance, gesture and
		// count-point skills pass only at ProcessStart, result skills only at End, and unknown
		// timings never pass.
		int skill_timing = m_skill_user_data.GetAffectTiming();
		switch (skill_timing) {
			case AppConstSkill.EFFECT_TIMING_IMMEDIATE:
				bFlag = true;
				break;
			case AppConstSkill.EFFECT_TIMING_PROCESS_START:
				if (chk_timing == eAffectChkTiming.ProcessStart) {
					bFlag = true;
				}
				break;
			case AppConstSkill.EFFECT_TIMING_SWITCH_PERFORMANCE:
				if (chk_timing == eAffectChkTiming.ProcessStart) {
					bFlag = true;
				}
				break;
			case AppConstSkill.EFFECT_TIMING_GESTURE:
				if (chk_timing == eAffectChkTiming.ProcessStart) {
					bFlag = true;
				}
				break;
			case AppConstSkill.EFFECT_TIMING_COUNT_POINT:
				if (chk_timing == eAffectChkTiming.ProcessStart) {
					bFlag = true;
				}
				break;
			case AppConstSkill.EFFECT_TIMING_RESULT:
				if (chk_timing == eAffectChkTiming.End) {
					bFlag = true;
				}
				break;
			default:
				break;
		}
		return bFlag;
	}

	/** スキルの起動チェック */
	private bool ChkEvalParam(AppBattleRule rule)
	{
		// Chain types pass here because their counts are checked later, in IsAffectChain during
		// AffectSkill. NON and PLAY_SKILL_EVAL always pass, and an unlisted evaluation type fails
		// the sieve.
		bool bFlag = false;
		int skill_val_type = m_skill_user_data.GetEvalParamType();
		switch (skill_val_type) {
			case AppConstSkill.SKILL_VAL_EXCELLENT_CHAIN:
			case AppConstSkill.SKILL_VAL_GOOD_CHAIN:
			{
				bFlag = true;
				break;
			}
			case AppConstSkill.SKILL_VAL_FAV_DISH_GENRE:
				bFlag = ChkEvalParamFavDishGenre();
				break;
			case AppConstSkill.SKILL_VAL_FAV_DISH:
				bFlag = ChkEvalParamFavDish();
				break;
			case AppConstSkill.SKILL_VAL_FAV_FOOD:
				bFlag = ChkEvalParamFavFood();
				break;
			case AppConstSkill.SKILL_VAL_DISH:
				bFlag = ChkEvalParamDish();
				break;
			case AppConstSkill.SKILL_VAL_FOOD:
				bFlag = ChkEvalParamFood();
				break;
			case AppConstSkill.SKILL_VAL_DISH_GENRE:
				bFlag = ChkEvalParamDishGenre();
				break;
			case AppConstSkill.SKILL_VAL_UNIT:
				bFlag = ChkEvalParamUnit();
				break;
			case AppConstSkill.SKILL_VAL_ABILITY:
				bFlag = ChkEvalParamAbility();
				break;
			case AppConstSkill.SKILL_VAL_SKILL:
				bFlag = ChkEvalParamSkill();
				break;
			case AppConstSkill.SKILL_VAL_NON:
			case AppConstSkill.SKILL_VAL_PLAY_SKILL_EVAL: {
				bFlag = true;
				break;
			}
			case AppConstSkill.SKILL_VAL_CURRENT_TURN:
				bFlag = ChkEvalParamTurn();
				break;
			case AppConstSkill.SKILL_VAL_ACTOR_ID:
				bFlag = ChkEvalParamActor();
				break;

			case AppConstSkill.SKILL_VAL_LINE_ENABLE:
				bFlag = ChkEvalParamLineEnable(rule);
				break;

			case AppConstSkill.SKILL_VAL_LINE_DISABLE:
				bFlag = ChkEvalParamLineDisable(rule);
				break;
			case AppConstSkill.SKILL_VAL_FIXED_TENSION:
				bFlag = ChkEvalParamFixTension(rule);
				break;
			case AppConstSkill.SKILL_VAL_ANTI_FIXED_TENSION:
				bFlag = ChkEvalParamAntiFixTension(rule);
				break;
			default:
				break;
		}
		return bFlag;
	}

	/// <summary>
	/// Compares lhs with the evaluation value using the evaluation function; the include and
	/// not-include functions never pass here.
	/// </summary>
	private bool ChkEvalFunc(int lhs)
	{
		bool bFlag = false;
		int rhs = m_skill_user_data.GetEvalParamVal();
		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ:
				bFlag = (lhs == rhs);
				break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ:
				bFlag = (lhs != rhs);
				break;
			case AppConstSkill.SKILL_FUNC_EQ_MORE:
				bFlag = (lhs >= rhs);
				break;
			case AppConstSkill.SKILL_FUNC_EQ_LESS:
				bFlag = (lhs <= rhs);
				break;
			case AppConstSkill.SKILL_FUNC_INCLUDE_FELLOW:
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_FELLOW:
			case AppConstSkill.SKILL_FUNC_INCLUDE_RIVAL:
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_RIVAL:
			default:
				break;
		}
		return bFlag;
	}
	// ==================================================================================

	/** スキルの起動チェック 巡回チェック */
	private bool ChkEvalParamTurn()
	{
		bool bFlag = false;
		int lhs = GetProcessNo();
		int rhs = m_skill_user_data.GetEvalParamVal();
		// Makes the process number 1-based. For example, EQ with value 2 passes at process number
		// 1.
		++lhs;
		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ:
				bFlag = (lhs == rhs);
				break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ:
				bFlag = (lhs != rhs);
				break;
			case AppConstSkill.SKILL_FUNC_EQ_MORE:
				bFlag = (lhs >= rhs);
				break;
			case AppConstSkill.SKILL_FUNC_EQ_LESS:
				bFlag = (lhs <= rhs);
				break;
			case AppConstSkill.SKILL_FUNC_INCLUDE_FELLOW:
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_FELLOW:
			case AppConstSkill.SKILL_FUNC_INCLUDE_RIVAL:
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_RIVAL:
			default:
				break;
		}
		return bFlag;
	}

	/** スキルの起動チェック 好きな料理のジャンル */
	private bool ChkEvalParamFavDishGenre()
	{
		// EQ passes when the owner has at least one favourite in the genre named by the value, and
		// NOT_EQ passes when it has none. The function value 0 ignores the value and counts
		// favourites in the current dish genre, taking the leader's count for a player-side owner
		// in a coop battle.
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ: {
				if (m_owner.GetIncludeFavDishGenreCount(eval_val) > 0) {
					flag = true;
				}
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ: {
				if (m_owner.GetIncludeFavDishGenreCount(eval_val) <= 0) {
					flag = true;
				}
			}
			break;
			case 0: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.GetLeaderFavCurrentDishGenreCount() > 0) {
						flag = true;
					}
				} else {
					if (m_owner.GetFavCurrentDishGenreCount() > 0) {
						flag = true;
					}
				}
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/// <summary>
	/// Same structure as the genre check, applied to favourite dishes.
	/// </summary>
	private bool ChkEvalParamFavDish()
	{
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ: {
				if (m_owner.GetIncludeFavDishCount(eval_val) > 0) {
					flag = true;
				}
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ: {
				if (m_owner.GetIncludeFavDishCount(eval_val) <= 0) {
					flag = true;
				}
			}
			break;
			case 0: {
				if (!m_owner.IsEnemyUnit() && AppBattleData.IsCoopBattle()) {
					if (m_owner.GetLeaderFavCurrentDishCount() > 0) {
						flag = true;
					}
				} else {
					if (m_owner.GetFavCurrentDishCount() > 0) {
						flag = true;
					}
				}
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/// <summary>
	/// Same structure as the genre check, applied to favourite foods.
	/// </summary>
	private bool ChkEvalParamFavFood()
	{
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ: {
				if (m_owner.GetIncludeFavFoodCount(eval_val) > 0) {
					flag = true;
				}
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ: {
				if (m_owner.GetIncludeFavFoodCount(eval_val) <= 0) {
					flag = true;
				}
			}
			break;
			case 0: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.GetLeaderFavCurrentFoodCount() > 0) {
						flag = true;
					}
				} else {
					if (m_owner.GetFavCurrentFoodCount() > 0) {
						flag = true;
					}
				}
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/** スキルの起動チェック 料理のジャンル */
	private bool ChkEvalParamDishGenre()
	{
		// Compares the current dish genre with the value, using the leader's current genre for a
		// player-side owner in a coop battle; functions other than EQ and NOT_EQ fail.
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		switch (m_skill_user_data.GetEvalParamFunc()) {
			case AppConstSkill.SKILL_FUNC_EQ: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.IsLeaderEqualCurrentDishGenre(eval_val)) {
						flag = true;
					}
				} else {
					if (m_owner.IsEqualCurrentDishGenre(eval_val)) {
						flag = true;
					}
				}
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.IsLeaderEqualCurrentDishGenre(eval_val) == false) {
						flag = true;
					}
				} else {
					if (m_owner.IsEqualCurrentDishGenre(eval_val) == false) {
						flag = true;
					}
				}
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/** スキルの起動チェック 料理 */
	private bool ChkEvalParamDish()
	{
		// Same structure as ChkEvalParamDishGenre, applied to the current dish.
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		switch (m_skill_user_data.GetEvalParamFunc()) {
			case AppConstSkill.SKILL_FUNC_EQ: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.IsLeaderEqualCurrentDish(eval_val)) {
						flag = true;
					}
				} else {
					if (m_owner.IsEqualCurrentDish(eval_val)) {
						flag = true;
					}
				}
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.IsLeaderEqualCurrentDish(eval_val) == false) {
						flag = true;
					}
				} else {
					if (m_owner.IsEqualCurrentDish(eval_val) == false) {
						flag = true;
					}
				}
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/** スキルの起動チェック 食材 */
	private bool ChkEvalParamFood()
	{
		// Same structure as ChkEvalParamDishGenre, applied to the current food.
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		switch (m_skill_user_data.GetEvalParamFunc()) {
			case AppConstSkill.SKILL_FUNC_EQ: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.IsLeaderEqualCurrentFood(eval_val)) {
						flag = true;
					}
				} else {
					if (m_owner.IsEqualCurrentFood(eval_val)) {
						flag = true;
					}
				}
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_EQ: {
				if (m_owner.IsEnemyUnit() == false && AppBattleData.IsCoopBattle()) {
					if (m_owner.IsLeaderEqualCurrentFood(eval_val) == false) {
						flag = true;
					}
				} else {
					if (m_owner.IsEqualCurrentFood(eval_val) == false) {
						flag = true;
					}
				}
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/** スキルの起動チェック 特定ユニット */
	private bool ChkEvalParamUnit()
	{
		// Only the four include and not-include functions can pass; for these the value is a unit
		// looked up in the owner's or the rival's side.
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_INCLUDE_FELLOW: {
				flag = m_owner.IsIncludeUnitInFellow(eval_val);
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_FELLOW: {
				flag = !m_owner.IsIncludeUnitInFellow(eval_val);
			}
			break;
			case AppConstSkill.SKILL_FUNC_INCLUDE_RIVAL: {
				flag = m_owner.IsIncludeUnitInRival(eval_val);
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_RIVAL: {
				flag = !m_owner.IsIncludeUnitInRival(eval_val);
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/** スキルの起動チェック アクター */
	private bool ChkEvalParamActor()
	{
		bool flag = false;

		int eval_val = m_skill_user_data.GetEvalParamVal();
		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ: {
				// EQ compares only the rival main unit's actor, and fails when there is no rival
				// main unit.
				AppBattleUnit unit = GetRivalMainUnit();
				if (unit != null && unit.GetActorID() == eval_val) {
					flag = true;
				}
			}
			break;
			case AppConstSkill.SKILL_FUNC_INCLUDE_FELLOW: {
				flag = m_owner.IsIncludeActorInFellow(eval_val);
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_FELLOW: {
				flag = !m_owner.IsIncludeActorInFellow(eval_val);
			}
			break;
			case AppConstSkill.SKILL_FUNC_INCLUDE_RIVAL: {
				flag = m_owner.IsIncludeActorInRival(eval_val);
			}
			break;
			case AppConstSkill.SKILL_FUNC_NOT_INCLUDE_RIVAL: {
				flag = !m_owner.IsIncludeActorInRival(eval_val);
			}
			break;

			case AppConstSkill.SKILL_FUNC_EQ_MORE: {
				break;
			}
			case AppConstSkill.SKILL_FUNC_EQ_LESS: {
				break;
			}
			default:
				break;
		}
		return flag;
	}

	/** スキルの起動チェック 相手ギミック */
	private bool ChkEvalParamAbility()
	{
		// Compares a fixed 0 with the evaluation value, so the result depends only on the data: EQ
		// with 0 passes, and EQ_MORE with 1 fails.
		int lhs = 0;
		return ChkEvalFunc(lhs);
	}

	private bool ChkEvalParamLineEnable(AppBattleRule rule)
	{
		// Passes when the phrase is not visible on the targeted side, using this side's rule for
		// own targets and the opponent's otherwise.
		return (IsAffectTargetOwn() ? !rule.IsPhraseVisible() : !rule.IsOpponentPhraseVisible());
	}

	private bool ChkEvalParamLineDisable(AppBattleRule rule)
	{
		// Passes under the same condition as ChkEvalParamLineEnable: the phrase is not visible on
		// the targeted side.
		return (IsAffectTargetOwn() ? !rule.IsPhraseVisible() : !rule.IsOpponentPhraseVisible());
	}

	private bool ChkEvalParamFixTension(AppBattleRule rule)
	{
		// Passes while the targeted side's tension is held constant.
		return (IsAffectTargetOwn() ? rule.IsTensionConst() : rule.IsOpponentTensionConst());
	}

	private bool ChkEvalParamAntiFixTension(AppBattleRule rule)
	{
		// Passes under the same condition as ChkEvalParamFixTension: the targeted side's tension
		// is held constant.
		return (IsAffectTargetOwn() ? rule.IsTensionConst() : rule.IsOpponentTensionConst());
	}

	/** スキルの起動チェック 相手スキル */
	private bool ChkEvalParamSkill()
	{
		bool flag = false;
		// While PassedInvokeChk is off, the check succeeds at once and marks ProspectsInvoke,
		// which makes ReqInvoke refuse until ChkInvoke or ChkCounterInvoke clears it. Once
		// PassedInvokeChk is on, as in OnTriggerCheckAtProcessStartPass2 after ChkCounterInvoke
		// has passed, the real skill search below decides.
		if (!m_flag.Check((int)eFlag.PassedInvokeChk)) {

			m_flag.On((int)eFlag.ProspectsInvoke);
			return true;
		}

		int eval_func = m_skill_user_data.GetEvalParamFunc();
		switch (eval_func) {
			case AppConstSkill.SKILL_FUNC_EQ:
			case AppConstSkill.SKILL_FUNC_INCLUDE_FELLOW:
			case AppConstSkill.SKILL_FUNC_INCLUDE_RIVAL: {
				flag = SeekTargetSkillGuarded();
			}
			break;
			default:
				break;
		}
		return flag;
	}

	/** 技起動を行う為のチェック */
	public bool SieveInvoke(AppBattleRule rule)
	{
		return Sieve(eAffectChkTiming.ProcessStart, rule);
	}
	// ==================================================================================//

	/** 技起動を行う為のチェック */
	private bool Sieve(eAffectChkTiming chk_timing, AppBattleRule rule)
	{
		// All four sieve flags are reset before any check, so a failure leaves both paths closed.
		// Because CounterSieve refuses once SieveOK is set, Sieve must run first each cycle, and a
		// skill that passes it cannot also pass the counter sieve.
		m_flag.Off((int)eFlag.SieveOK);
		m_flag.Off((int)eFlag.SieveCancel);
		m_flag.Off((int)eFlag.CounterSieveOK);
		m_flag.Off((int)eFlag.CounterSieveCancel);
		if (m_skill_user_data == null) {
			return false;
		}
		// Condition-kind skills are rejected by both Sieve and CounterSieve.
		if (IsConditionSkill()) {
			return false;
		}
		if (!IsValidAffectUnit()) {
			return false;
		}
		if (!IsValidAffectTargetType()) {
			return false;
		}
		if (!ChkAffectTiming(chk_timing)) {
			return false;
		}
		if (!ChkEvalParam(rule)) {
			return false;
		}
		m_flag.On((int)eFlag.SieveOK);
		return true;
	}
	// ==================================================================================

	/** 技起動を行っても良いかチェックを行う */
	public bool ChkInvoke(float rate)
	{
		// Clearing first means that a failure leaves ReqInvoke and OnTriggerCheckAtProcessStart
		// refusing.
		m_flag.Off((int)eFlag.PassedInvokeChk);
		m_flag.Off((int)eFlag.ProspectsInvoke);
		if (m_skill_user_data == null || !m_flag.Check((int)eFlag.SieveOK)) {
			return false;
		}
		// With the duration flag set, both the turn gate and the rate roll are skipped. Otherwise
		// a turn-based at-least skill fails on every non-starting turn. For example, with value 3,
		// index 4 fails unless the skill was invoked at index 2.
		if (!IsAffectDuration()) {
			if (IsAffectDurationSkill() == eAffectDurationSkillState.MatchSome) {
				return false;
			}
			if (!ChkInvokeRate(rate)) {
				return false;
			}
		}
		m_flag.On((int)eFlag.PassedInvokeChk);
		return true;
	}
	// ==================================================================================

	/** カウンタースキルのチェックを行う */
	public bool CounterSieveInvoke(AppBattleRule rule)
	{
		return CounterSieve(eAffectChkTiming.ProcessStart, rule);
	}

	/** カウンタースキルのチェックを行う */
	private bool CounterSieve(eAffectChkTiming chk_timing, AppBattleRule rule)
	{
		// Clears no flags itself, so it relies on Sieve having reset CounterSieveOK earlier in the
		// same cycle.
		if (m_skill_user_data == null || m_flag.Check((int)eFlag.SieveOK)) {
			return false;
		}
		if (IsConditionSkill()) {
			return false;
		}
		if (!IsValidAffectUnit()) {
			return false;
		}
		if (!IsValidAffectTargetType()) {
			return false;
		}
		if (!ChkAffectTiming(chk_timing)) {
			return false;
		}
		if (!ChkEvalParam(rule)) {
			return false;
		}
		m_flag.On((int)eFlag.CounterSieveOK);
		return true;
	}

	/** カウンタースキルの起動を行う為のチェック */
	public bool ChkCounterInvoke(float rate)
	{
		m_flag.Off((int)eFlag.PassedInvokeChk);
		m_flag.Off((int)eFlag.ProspectsInvoke);
		if (m_skill_user_data == null || !m_flag.Check((int)eFlag.CounterSieveOK)) {
			return false;
		}
		// Unlike ChkInvoke, there is no MatchSome gate; only the rate is rolled.
		if (!IsAffectDuration()) {
			if (!ChkInvokeRate(rate)) {
				return false;
			}
		}
		m_flag.On((int)eFlag.PassedInvokeChk);
		return true;
	}
	// ==================================================================================//

	/** 技起動を行う為のチェック */
	private bool ChkInvokePass2(eAffectChkTiming timing, AppBattleRule rule)
	{
		bool flag = false;
		// Repeats only the evaluation-parameter check. It runs after the invoke check, so a
		// skill-type condition now performs its real search.
		flag = ChkEvalParam(rule);
		return flag;
	}
	// ==================================================================================//

	/** 技起動(プロセススタート時)がスキルとして適正か調べる */
	public bool OnTriggerCheckAtProcessStart()
	{
		return (m_flag.Check((int)eFlag.PassedInvokeChk));
	}

	/** 技起動(プロセススタート時)状態に入った判定(スキル発動) */
	public bool OnTriggerCheckAtProcessStartPass2(AppBattleRule rule)
	{
		// Starts the behavior through InitializeBehavior alone; the sustain countdown, the
		// duration flag and the unit limits that SetInvoke sets up are not touched on this path.
		if (!m_flag.Check((int)eFlag.CounterSieveOK)) {
			return false;
		}
		bool ret = ChkInvokePass2(eAffectChkTiming.ProcessStart, rule);
		if (ret) {
			InitializeBehavior();
			return true;
		}
		return false;
	}
	// ==================================================================================//

	/** 技起動リクエスト */
	public bool ReqInvoke()
	{
		bool bRet = false;
		// Needs a passed invoke check and an uncancelled sieve, and no pending ProspectsInvoke
		// left from a deferred skill condition.
		if (!m_flag.Check((int)eFlag.PassedInvokeChk) || !IsSieve()) {
			return bRet;
		}
		if (m_flag.Check((int)eFlag.ProspectsInvoke)) {
			return bRet;
		}
		SetInvoke();
		bRet = true;
		return bRet;
	}
	// ==================================================================================

	/** 効果確率の取得 */
	private float GetEffectRate()
	{
		// Turns a percentage into a factor, so an effect value of 25 gives 0.25.
		return GetEffectVal() * 0.01f;
	}

	/** 効果値の取得 */
	public float GetEffectVal()
	{
		return AppModuleSkillHelper.GetEffectParamVal(m_skill_user_data);
	}

	private void AffectAtk(AppBattleRule rule)
	{
		// For example, with the relative type a base attack of 200 and an effect value of 15 add
		// 30. Passive skills add nothing under either value type.
		int effect_val_type = m_skill_user_data.GetEffectParamValType();
		switch (effect_val_type) {
			case AppConstSkill.EFFECT_VAL_RELATIVE:
				{
					if (IsPassiveSkill()) {
						break;
					}
					float rate = GetEffectRate();
					// 加算Attack取得
					float base_atk = m_owner.GetBaseAttack();
					base_atk *= rate;
					rule.AddAddAtk(base_atk);
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE:
				{
					if (IsPassiveSkill()) {
						break;
					}
					float val = GetEffectVal();
					rule.AddAddAtk(val);
				}
				break;
			default:
				break;
		}
	}

	private void AffectPersonal()
	{
		int effect_val_type = m_skill_user_data.GetEffectParamValType();
		switch (effect_val_type) {
			case AppConstSkill.EFFECT_VAL_RELATIVE:
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE:
				break;
			case AppConstSkill.EFFECT_VAL_QUOTE:
				break;
			default:
				break;
		}
	}

	/** スキルパワー合計を変化 */
	private void AffectMainSkill()
	{
		int effect_val_type = m_skill_user_data.GetEffectParamValType();
		switch (effect_val_type) {
			case AppConstSkill.EFFECT_VAL_RELATIVE:
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE:
				break;
			case AppConstSkill.EFFECT_VAL_QUOTE:
				break;
			default:
				break;
		}
	}

	private void AffectAbility()
	{
		int effect_val_type = m_skill_user_data.GetEffectParamValType();
		switch (effect_val_type) {
			case AppConstSkill.EFFECT_VAL_RELATIVE:
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE:
				break;
			case AppConstSkill.EFFECT_VAL_QUOTE:
				break;
			default:
				break;
		}
	}

	/** テンションホールドの効果か */
	private bool IsAffectTensionHold()
	{
		bool flag = false;
		if (
			m_skill_user_data.GetEffectParamType() == AppConstSkill.EFFECT_VAL_TENSION_STATUE &&
			m_skill_user_data.GetEffectParamValType() == AppConstSkill.EFFECT_VAL_TENSION_VALUE) {

			flag = true;
		}
		return flag;
	}

	/** テンションアンチホールドの効果か */
	private bool IsAffectAntiTensionHold()
	{
		bool flag = false;

		if (
			m_skill_user_data.GetEffectParamType() == AppConstSkill.EFFECT_VAL_TENSION_STATUE &&
			m_skill_user_data.GetEffectParamValType() == AppConstSkill.EFFECT_VAL_TENSION_VALUE &&
			m_skill_user_data.GetEffectParamVal() <= 0.0f) {

			// A value of 0 or -5 makes this true, while 10 counts only as a plain hold.
			flag = true;
		}
		return flag;
	}

	private bool IsAffectDisableTensionDown()
	{
		bool flag = false;
		if (
			m_skill_user_data.GetEffectParamType() == AppConstSkill.EFFECT_VAL_TENSION_CMD_DOWN &&
			m_skill_user_data.GetEffectParamValType() == AppConstSkill.EFFECT_VAL_TENSION_VALUE) {

			flag = true;
		}
		return flag;
	}

	private bool IsAffectDisableTensionUp()
	{
		bool flag = false;
		if (
			m_skill_user_data.GetEffectParamType() == AppConstSkill.EFFECT_VAL_TENSION_CMD_UP &&
			m_skill_user_data.GetEffectParamValType() == AppConstSkill.EFFECT_VAL_TENSION_VALUE) {

			flag = true;
		}
		return flag;
	}

	/** テンションのスキルを変化 */
	private void AffectTension(AppBattleRule rule)
	{
		// QUOTE rewrites the tension to the effect value. RELATIVE and ABSOLUTE add to this side
		// when the target is own, and otherwise add as an attack on the rival only when
		// IsEffectiveToRival allows; any other target type adds nothing.
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_QUOTE: {
					float val = GetEffectVal();
					rule.SetTensionRewrite(val);
				}
				break;
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();

					if (IsAffectTargetOwn()) {
						rule.AddAddRateTension(val);

					} else if (IsEffectiveToRival()) {
						rule.AddAtkRateTension(val);
					}
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();

					if (IsAffectTargetOwn()) {
						rule.AddAddTension(val);
					} else if (IsEffectiveToRival()) {
						rule.AddAtkTension(val);
					}
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Adds to the rule without regard to the target side.
	/// </summary>
	private void AffectTensionUp(AppBattleRule rule)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();
					rule.AddTensionUpRate(val);
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();
					rule.AddTensionUp(val);
				}
				break;
			default:
				break;
		}
	}

	private void AffectTensionDown(AppBattleRule rule)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			// Relative and absolute values follow the same own or rival split as AffectTension.
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();
					if (IsAffectTargetOwn()) {
						rule.AddTensionDownRate(val);

					} else if (IsEffectiveToRival()) {
						rule.AddAtkTensionDownRate(val);
					}
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();
					if (IsAffectTargetOwn()) {
						rule.AddTensionDown(val);

					} else if (IsEffectiveToRival()) {
						rule.AddAtkTensionDown(val);
					}
				}
				break;
			// The disable type marks the rule for any target type.
			case AppConstSkill.EFFECT_VAL_DISABLE: {
					rule.SetInvalidTensionDownSkill();
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Uses the same own or rival split as AffectTension, applied to points.
	/// </summary>
	private void AffectPoint(AppBattleRule rule)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();

					if (IsAffectTargetOwn()) {
						rule.AddAddRatePoint(val);

					} else if (IsEffectiveToRival()) {
						rule.AddAtkRatePoint(val);
					}
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();

					if (IsAffectTargetOwn()) {
						rule.AddAddPoint(val);

					} else if (IsEffectiveToRival()) {
						rule.AddAtkPoint(val);
					}
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Uses the same own or rival split as AffectTension, applied to the summed points.
	/// </summary>
	private void AffectSumPoint(AppBattleRule rule)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();

					if (IsAffectTargetOwn()) {
						rule.AddAddRateSumPoint(val);

					} else if (IsEffectiveToRival()) {
						rule.AddAtkRateSumPoint(val);
					}
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();

					if (IsAffectTargetOwn()) {
						rule.AddAddSumPoint(val);

					} else if (IsEffectiveToRival()) {
						rule.AddAtkSumPoint(val);
					}
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// The player, unit and coin rewards below always go to this side's rule.
	/// </summary>
	private void AffectPlayerExp(AppBattleRule rule)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();
					rule.AddAddRatePlayerExp(val);
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();
					rule.AddAddPlayerExp(val);
				}
				break;
			default:
				break;
		}
	}

	private void AffectUnitExp(AppBattleRule rule)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();
					rule.AddAddRateUnitExp(val);
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();
					rule.AddAddUnitExp(val);
				}
				break;
			default:
				break;
		}
	}

	private void AffectCoin(AppBattleRule rule)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_RELATIVE: {
					float val = GetEffectRate();
					rule.AddAddRateCoin(val);
				}
				break;
			case AppConstSkill.EFFECT_VAL_ABSOLUTE: {
					float val = GetEffectVal();
					rule.AddAddCoin(val);
				}
				break;
			default:
				break;
		}
	}

	private void AffectLineEnable(bool flag)
	{
		// The value type 0 is handled like QUOTE. The targeted side's rule gets the negated flag,
		// so turning the effect on passes false, the reverse of AffectLineDisable.
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_QUOTE:
			case 0: {
					AppBattleUnitController ctrl = null;

					int target_type = GetAffectTargetType();
					switch (target_type) {
						case AppConstSkill.TARGET_OWN:
						case AppConstSkill.TARGET_FELLOW:
							ctrl = GetFellowController();
							break;
						case AppConstSkill.TARGET_RIVAL:
						case AppConstSkill.TARGET_RIVAL_RAID:
							ctrl = GetRivalController();
							break;
						default:
							break;
					}

					// Nothing happens when the target type is unknown or the controller has no
					// battle rule.
					if (ctrl != null && ctrl.GetBattleRule() != null) {
						ctrl.GetBattleRule().SetPhraseDiavisible(!flag);
					}
				}
				break;
			default:
				break;
		}
	}

	private void AffectLineDisable(bool flag)
	{
		// Uses the same value types and side choice as AffectLineEnable, but passes the flag
		// unchanged.
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_QUOTE:
			case 0: {
					AppBattleUnitController ctrl = null;

					int target_type = GetAffectTargetType();
					switch (target_type) {
						case AppConstSkill.TARGET_OWN:
						case AppConstSkill.TARGET_FELLOW:
							ctrl = GetFellowController();
							break;
						case AppConstSkill.TARGET_RIVAL:
						case AppConstSkill.TARGET_RIVAL_RAID:
							ctrl = GetRivalController();
							break;
						default:
							break;
					}

					if (ctrl != null && ctrl.GetBattleRule() != null) {
						ctrl.GetBattleRule().SetPhraseDiavisible(flag);
					}
				}
				break;
			default:
				break;
		}
	}

	private void AffectFixTention(bool flag)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_QUOTE:
			case 0:
			case AppConstSkill.EFFECT_VAL_TENSION_VALUE: {
					AppBattleUnitController ctrl = null;

					int target_type = GetAffectTargetType();
					switch (target_type) {
						case AppConstSkill.TARGET_OWN:
						case AppConstSkill.TARGET_FELLOW:
							ctrl = GetFellowController();
							break;
						case AppConstSkill.TARGET_RIVAL:
						case AppConstSkill.TARGET_RIVAL_RAID:
							ctrl = GetRivalController();
							break;
						default:
							break;
					}

					if (ctrl != null && ctrl.GetBattleRule() != null) {
						// Turning the effect on fixes the tension at the effect value; turning it
						// off releases it.
						ctrl.GetBattleRule().SetTensionConst(flag, GetEffectVal());
					}
				}
				break;
			default:
				break;
		}
	}

	private void AffectAntiFixTention(bool flag)
	{
		int effect_val = m_skill_user_data.GetEffectParamValType();
		switch (effect_val) {
			case AppConstSkill.EFFECT_VAL_QUOTE:
			case 0:
			case AppConstSkill.EFFECT_VAL_TENSION_VALUE: {
					AppBattleUnitController ctrl = null;

					int target_type = GetAffectTargetType();
					switch (target_type) {
						case AppConstSkill.TARGET_OWN:
						case AppConstSkill.TARGET_FELLOW:
							ctrl = GetFellowController();
							break;
						case AppConstSkill.TARGET_RIVAL:
						case AppConstSkill.TARGET_RIVAL_RAID:
							ctrl = GetRivalController();
							break;
						default:
							break;
					}

					if (ctrl != null && ctrl.GetBattleRule() != null) {
						// For both flag values this clears the targeted side's constant tension.
						ctrl.GetBattleRule().SetTensionConst(false, 0);
					}
				}
				break;
			default:
				break;
		}
	}
	// ==================================================================================

	/** スキルの効果を反映させる */
	public void AffectSkill(AppBattleRule rule)
	{
		// Only running skills apply. Passive skills with the listed effect types apply only when
		// their owner is the main unit, and chain conditions are checked before any effect is
		// added.
		if (!IsRunning()) {
			return;
		}

		int eval_val_type;
		if (IsPassiveSkill()) {
			eval_val_type = m_skill_user_data.GetEffectParamType();
			switch (eval_val_type) {
				case AppConstSkill.EFFECT_VAL_TENSION_STATUE:
				case AppConstSkill.EFFECT_VAL_TENSION_CMD_UP:
				case AppConstSkill.EFFECT_VAL_TENSION_CMD_DOWN:
				case AppConstSkill.EFFECT_VAL_POINT:
				case AppConstSkill.EFFECT_VAL_ATK:
				case AppConstSkill.EFFECT_VAL_PERSONAL:
				case AppConstSkill.EFFECT_VAL_MAIN_SKILL:
				case AppConstSkill.EFFECT_VAL_ABILITY:
					if (!m_owner.IsMainUnit()) {
						return;
					}
					break;
				default:
					break;
			}
		}
		if (!IsAffectChain(rule)) {
			return;
		}
		eval_val_type = m_skill_user_data.GetEffectParamType();
		switch (eval_val_type) {
			case AppConstSkill.EFFECT_VAL_TENSION_STATUE:
				AffectTension(rule);
				break;
			case AppConstSkill.EFFECT_VAL_TENSION_CMD_UP:
				AffectTensionUp(rule);
				break;
			case AppConstSkill.EFFECT_VAL_TENSION_CMD_DOWN:
				AffectTensionDown(rule);
				break;
			case AppConstSkill.EFFECT_VAL_POINT:
				AffectPoint(rule);
				break;
			case AppConstSkill.EFFECT_VAL_SUM_POINT:
				AffectSumPoint(rule);
				break;
			case AppConstSkill.EFFECT_VAL_PLAYER_EXP:
				AffectPlayerExp(rule);
				break;
			case AppConstSkill.EFFECT_VAL_UNIT_EXP:
				AffectUnitExp(rule);
				break;
			// These effect types add nothing to the rule here.
			case AppConstSkill.EFFECT_VAL_TENSION_CMD:
			case AppConstSkill.EFFECT_VAL_LINE_ENABLE:
			case AppConstSkill.EFFECT_VAL_LINE_DISABLE:
				break;
			case AppConstSkill.EFFECT_VAL_ATK:
				AffectAtk(rule);
				break;
			case AppConstSkill.EFFECT_VAL_PERSONAL:
				AffectPersonal();
				break;
			case AppConstSkill.EFFECT_VAL_MAIN_SKILL:
				AffectMainSkill();
				break;
			case AppConstSkill.EFFECT_VAL_ABILITY:
				AffectAbility();
				break;
			case AppConstSkill.EFFECT_VAL_COIN:
				AffectCoin(rule);
				break;
			default:
				break;
		}
	}

	private bool IsEffectiveToRival()
	{
		bool bFlag = false;

		// Requires a rival target, and no block set through SetDisableAttackSkill.
		if (!IsAffectTargetRival()) {
			return bFlag;
		}

		if (IsDisableAttackSkill()) {
			return bFlag;
		}

		bFlag = true;
		return bFlag;
	}
	// ==================================================================================////

	/** 相手のスキル行使を禁止する状態か */
	private bool IsDisableAttackSkill()
	{
		return m_flag.Check((int)eFlag.DisableAttackSkill);
	}

	/** 相手のスキル行使を禁止する状態の設定 */
	public void SetDisableAttackSkill(bool bDisable)
	{
		m_flag.Set((int)eFlag.DisableAttackSkill, bDisable);
	}
	// ==================================================================================

	/** パッシブスキルの影響ステータスへの影響計算 */
	public bool OnAffectPassiveSkill(AppBattleRule rule)
	{
		/// バフ系パッシブスキルならば
		if (!IsPassiveSkill()) {
			return false;
		}
		AffectSkill(rule);
		/// ステータスに影響させる
		return true;
	}

	/** スタート時のアクティブスキルのステータスへの影響計算 */
	public bool OnAffectStartSkill(AppBattleRule rule)
	{
		if (!IsActiveFamilySkill()) {
			return false;
		}

		switch (m_skill_user_data.GetAffectTiming()) {
			case AppConstSkill.EFFECT_TIMING_PROCESS_START:
			case AppConstSkill.EFFECT_TIMING_SWITCH_PERFORMANCE:
				// A running condition skill first registers itself: with the rival controller's
				// rule for rival effects, or with this rule when it targets its own side.
				if (IsRunning() && IsConditionSkill()) {
					if (!IsAffectTargetOwn()) {
						if (IsEffectiveToRival()) {
							GetRivalController().GetBattleRule().SetBeginSpecialDown(this);
						}
					} else {
						rule.SetBeginSpecialUp(this);
					}
				}
				break;
			default:
				return false;
		}

		AffectSkill(rule);
		/// ステータスに影響させる
		return true;
	}

	/** 通常のアクティブスキルのステータスへの影響計算 */
	public bool OnAffectRegularSkill(AppBattleRule rule)
	{
		if (!IsActiveFamilySkill()) {
			return false;
		}
		// Only switch-performance timing applies here; OnAffectStartSkill also accepts that
		// timing, so each call adds the effect again.
		if (m_skill_user_data.GetAffectTiming() != AppConstSkill.EFFECT_TIMING_SWITCH_PERFORMANCE) {
			return false;
		}
		AffectSkill(rule);
		/// ステータスに影響させる
		return true;
	}

	public bool OnAffectAtJudgeTiming(AppBattleRule.InputResult result, AppBattleRule rule)
	{
		bool bFlag = false;
		bFlag = ChkJudgeTiming(result);
		if (!bFlag) {
			return bFlag;
		}
		AffectSkill(rule);
		return bFlag;
	}

	/** テンションゲージ増減の影響計算 */
	public bool OnAffectWaveResultSkill(AppBattleRule rule)
	{
		// No kind check is made: any skill with count-point timing applies.
		int affect_timing = m_skill_user_data.GetAffectTiming();
		if (affect_timing != AppConstSkill.EFFECT_TIMING_COUNT_POINT) {
			return false;
		}
		AffectSkill(rule);
		/// ステータスに影響させる
		return true;
	}

	/** リザルトのアクティブスキルのステータスへの影響計算 */
	public bool OnAffectResultSkill(AppBattleRule rule)
	{
		int affect_timing = m_skill_user_data.GetAffectTiming();
		if (affect_timing != AppConstSkill.EFFECT_TIMING_RESULT) {
			return false;
		}
		AffectSkill(rule);
		/// ステータスに影響させる
		return true;
	}
	// ==================================================================================//

	/** アイコン状態の取得 */
	public AppBattleSkillIconComponent.eIconType GetAffectIconType()
	{
		AppBattleSkillIconComponent.eIconType type = AppBattleSkillIconComponent.eIconType.None;
		int effect_type = m_skill_user_data.GetEffectParamType();
		switch (effect_type) {
			case AppConstSkill.EFFECT_VAL_TENSION_STATUE:
			break;
			case AppConstSkill.EFFECT_VAL_TENSION_CMD_UP:
				type = AppBattleSkillIconComponent.eIconType.TensionUp;
				break;
			// The tension-down effect shows the guard icon when it is the disable type, or when it
			// is relative with a negative value; otherwise no icon is shown.
			case AppConstSkill.EFFECT_VAL_TENSION_CMD_DOWN: {
				int effect_val_type = m_skill_user_data.GetEffectParamValType();
				if (effect_val_type == AppConstSkill.EFFECT_VAL_DISABLE) {
					type = AppBattleSkillIconComponent.eIconType.TensionGuard;
				} else if (effect_val_type == AppConstSkill.EFFECT_VAL_RELATIVE) {
					float effect_val = GetEffectVal();
					if (effect_val < 0.0f) {
						type = AppBattleSkillIconComponent.eIconType.TensionGuard;
					}
				}
			}
			break;
			case AppConstSkill.EFFECT_VAL_POINT:
				type = AppBattleSkillIconComponent.eIconType.PointUp;
				break;
			case AppConstSkill.EFFECT_VAL_SUM_POINT:
			case AppConstSkill.EFFECT_VAL_PLAYER_EXP:
				break;
			case AppConstSkill.EFFECT_VAL_UNIT_EXP:
				type = AppBattleSkillIconComponent.eIconType.UnitExpUP;
				break;
			case AppConstSkill.EFFECT_VAL_ATK:
				type = AppBattleSkillIconComponent.eIconType.AtkUp;
				break;
			case AppConstSkill.EFFECT_VAL_PERSONAL:
			case AppConstSkill.EFFECT_VAL_MAIN_SKILL:
			case AppConstSkill.EFFECT_VAL_ABILITY:
			default:
				break;
		}
		return type;
	}

	/** テンションゲージに影響 */
	public void AffectTensionGauge()
	{
		// Only tension-state and tension-down effects change the gauge.
		if (!IsRunning()) {
			return;
		}

		int effect_type = m_skill_user_data.GetEffectParamType();
		switch (effect_type) {
			case AppConstSkill.EFFECT_VAL_TENSION_STATUE:
			case AppConstSkill.EFFECT_VAL_TENSION_CMD_DOWN:
				break;
			default:
				return;
		}

		// True when the owner is an enemy. owner is then the enemy controller and another the
		// player controller, and the reverse for a player-side owner.
		bool bFellow = m_owner.IsEnemyUnit();

		AppBattleUnitController owner = bFellow ? AppBattleObject.GetEnemyUnitController() : AppBattleObject.GetUnitController();
		AppBattleUnitController another = bFellow ? AppBattleObject.GetUnitController() : AppBattleObject.GetEnemyUnitController();
		if (owner == null || another == null) {
			return;
		}

		AppBattleUnit ownerUnit = owner.GetMainUnit();
		AppBattleUnit anotherUnit = another.GetMainUnit();
		if (ownerUnit == null || anotherUnit == null) {
			return;
		}

		float ownerTension = ownerUnit.GetStartTension();
		float anotherTension = anotherUnit.GetStartTension();

		
		bool bReflect = false;
		int iGuideTensionType = 0;
		effect_type = m_skill_user_data.GetEffectParamType();
		switch (effect_type) {
			case AppConstSkill.EFFECT_VAL_TENSION_CMD_DOWN: {

				int effect_val_type = m_skill_user_data.GetEffectParamValType();
				// The disable type moves the guard amount stored on the owner's rule into the
				// owner's start tension, then resets it so the amount is applied once.
				if (effect_val_type == AppConstSkill.EFFECT_VAL_DISABLE) {
					float effect_val = owner.GetBattleRule().GetResultTensionGuard();
					ownerTension += effect_val;
					owner.GetBattleRule().ResetResultTensionGuard();
					// 先行優先度を設定する
					if (!bFellow) {
						iGuideTensionType = 1;
					}
					bReflect = true;
				}
			}
			break;
			case AppConstSkill.EFFECT_VAL_TENSION_STATUE: {
				int effect_val_type = m_skill_user_data.GetEffectParamValType();
				switch (effect_val_type) {
					case AppConstSkill.EFFECT_VAL_ABSOLUTE:
						{
							float effect_val = GetEffectVal();
							// A non-negative absolute value raises the owner's start tension, and
							// a negative one lowers the other side's. For example, an enemy
							// owner's -10 lowers the player side by 10.
							if (effect_val >= 0.0f) {
								ownerTension += effect_val;
								// 先行優先度を設定する
								if (!bFellow) {
									// The guide type becomes 1 whenever the tension that changed
									// belongs to the player side.
									iGuideTensionType = 1;
								}
							} else {
								anotherTension += effect_val;
								// 先行優先度を設定する
								if (bFellow) {
									iGuideTensionType = 1;
								}
							}
						}
						break;
					default:
						break;
				}
			}
			break;
			default:
				break;
		}

		// Both start tensions are written back even when unchanged, for example when the value
		// type is relative.
		ownerUnit.SetStartTension(ownerTension);
		anotherUnit.SetStartTension(anotherTension);

		// The gauge always shows the player side's start tension rate: the other unit's when the
		// owner is an enemy, and the owner's otherwise.
		AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(bFellow ? anotherUnit.GetStartTensionRate() : ownerUnit.GetStartTensionRate(), iGuideTensionType, bReflect, false);
	}
	// ==================================================================================////

	/** 持続時間減算 */
	public void DecreaseMarkerCount()
	{
		if (!IsRunning()) {
			return;
		}

		//-1は無限マーカー
		if (m_sustain_len > 0) {
			if (--m_sustain_len == 0) {
				TerminateBehavior();
			}
		}
	}
}
