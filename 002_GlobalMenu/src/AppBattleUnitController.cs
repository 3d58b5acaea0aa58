/*
 * Builds and drives one side's team of battle units. The constructor creates an AppBattleRule,
 * registers the controller with the task manager and calls Create. Create fills m_units from the
 * current deck's set units plus an optional support unit, passes the controller to the rule and
 * makes slot 0 the main unit. Most other methods fan a call out to every unit, and the lookups
 * return the first unit carrying a given flag. Skill invocation runs in two passes that pool
 * abnormal-state probabilities across the side's units. The rival queries and ExecuteRuleAtStart
 * reach the opposite side through AppBattleObject, choosing it by IsEnemyUnitController.
 */
using System.Collections.Generic;
public class AppBattleUnitController : aeObjectTask
{
	/// <summary>
	/// Create passes 0 to SetMainUnit. GetSupprtdUnit checks slot 3 through a literal 3, which is
	/// where Create puts the support unit when the deck holds three set units.
	/// </summary>
	public const int MAIN_UNIT_INDEX = 0;
	public const int SUPPORT_UNIT_INDEX = 3;
	/// <summary>
	/// Each slot index is also the index handed to that unit's Create, and it keys the dictionary
	/// given to ResumeSkill. Some loops skip null slots; the skill passes, OnAffect and lifecycle
	/// loops dereference every slot.
	/// </summary>
	protected AppBattleUnit[] m_units;
	protected AppBattleRule m_rule;
	/// <summary>
	/// Replaced by SetScore and increased by AddScore. The accessors are virtual, so a derived
	/// controller may keep its score elsewhere.
	/// </summary>
	protected int m_score;
	public AppBattleUnitController()
	{
		// The rule must exist before OnCreate, because Create calls m_rule.Create(this).
		this.m_rule = new AppBattleRule();
		this.OnCreate();
	}
	public virtual void OnCreate()
	{
		// Registration comes before the team is built. UnRegist later removes the controller by
		// its task id, after its units.
		aeObjectTaskManager.GetInstance().RegistTask(this, 10, false, "units");
		this.Create();
	}
	/// <summary>
	/// Unregisters every filled unit slot before the controller itself; empty slots are skipped.
	/// </summary>
	public void UnRegist()
	{
		if (this.m_units != null)
		{
			for (int i = 0; i < this.m_units.Length; i++)
			{
				if (this.m_units[i] != null)
				{
					this.m_units[i].UnRegist();
				}
			}
		}
		aeObjectTaskManager.GetInstance().UnRegist(base.GetTaskId());
	}
	public override void Dispose()
	{
		// Only the rule is disposed. Unit slots are just nulled, not unregistered, so UnRegist is
		// the call that removes the units from the task manager.
		base.Dispose();
		if (this.m_rule != null)
		{
			this.m_rule.Dispose();
			this.m_rule = null;
		}
		if (this.m_units != null)
		{
			for (int i = 0; i < this.m_units.Length; i++)
			{
				this.m_units[i] = null;
			}
			this.m_units = null;
		}
	}
	public override void LoadInitializeProcess()
	{
		base.LoadInitializeProcess();
		this.OnLoadInitializeProcess();
	}
	protected virtual void OnLoadInitializeProcess()
	{
	}
	protected virtual void Create()
	{
		AppUserData userData = AppBattleObject.GetUserData();
		int num = 0;
		// The current deck index from AppBattleData must be valid for the user's deck list.
		AppDeckUserData appDeckUserData = userData.GetDeckList()[AppBattleData.GetCurrentDeckIndex()];
		// One extra slot is reserved only when a support unit is supplied (never in PVP), so no
		// slot stays null. Example: 3 set units gives 4 slots with a support unit and 3 without.
		this.m_units = new AppBattleUnit[(AppBattleData.GetSupportUnitData() == null) ? appDeckUserData.GetSetUnitList().Count : (appDeckUserData.GetSetUnitList().Count + 1)];
		List<AppSetUnitUserData> setUnitList = appDeckUserData.GetSetUnitList();
		if (setUnitList != null && setUnitList.Count > 0)
		{
			while (num < setUnitList.Count)
			{
				AppUnitUserData refUnit = setUnitList[num].GetRefUnit();
				// Each unit receives its slot index and this controller as its owner, and starts
				// out as a non-help unit.
				this.m_units[num] = new AppBattleUnit();
				this.m_units[num].Create(refUnit, num, this);
				this.m_units[num].SetHelpUnit(false);
				num++;
			}
		}
		// num now equals the set unit count, so the support unit lands right after the deck units,
		// in the slot reserved for it above.
		AppUnitUserData supportUnitData = AppBattleData.GetSupportUnitData();
		if (supportUnitData != null)
		{
			this.m_units[num] = new AppBattleUnit();
			this.m_units[num].Create(supportUnitData, num, this);
			// The support unit is marked as a help unit and then as exactly one of friend, event
			// or guest. Friend is checked first, then event, and guest is the fallback.
			this.m_units[num].SetHelpUnit(true);
			if (AppBattleData.IsFriendOfSupportUnit())
			{
				this.m_units[num].SetFriendUnit(true);
			}
			else if (AppBattleData.IsEventOfSupportUnit())
			{
				this.m_units[num].SetEventUnit(true);
			}
			else
			{
				this.m_units[num].SetGuestUnit(true);
			}
		}
		this.m_rule.Create(this);
		// Slot 0 always starts as the main unit.
		this.SetMainUnit(0);
	}
	public virtual int GetScore()
	{
		return this.m_score;
	}
	public virtual void SetScore(int score)
	{
		this.m_score = score;
	}
	public virtual void AddScore(int score)
	{
		// No clamping is applied, so a negative score lowers the total.
		this.m_score += score;
	}
	public virtual bool IsEnemyUnitController()
	{
		return false;
	}
	public void SetEnableBoxCollider2D(bool flag)
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null)
			{
				this.m_units[i].SetEnableBoxCollider2D(flag);
			}
		}
	}
	public int GetUnitCount()
	{
		// This is the only accessor that tolerates a missing array apart from GetUnit. The other
		// loops read m_units.Length directly.
		return (this.m_units != null) ? this.m_units.Length : 0;
	}
	public int GetMainUnitIndex()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && this.m_units[i].IsMainUnit())
			{
				return i;
			}
		}
		// Returns -1 when no filled slot is flagged main, for example after SetMainUnit was given
		// an out-of-range number.
		return -1;
	}
	public int GetIndexInArray(AppBattleUnit unit)
	{
		int result = -1;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			// Compares references. A null argument matches the first empty slot if there is one;
			// otherwise the result is -1.
			if (unit == this.m_units[i])
			{
				result = i;
				break;
			}
		}
		return result;
	}
	public AppBattleUnit GetMainUnit()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && this.m_units[i].IsMainUnit())
			{
				return this.m_units[i];
			}
		}
		return null;
	}
	public AppBattleUnit GetFriendUnit()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && this.m_units[i].IsFriendUnit())
			{
				return this.m_units[i];
			}
		}
		return null;
	}
	public AppBattleUnit GetEventUnit()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && this.m_units[i].IsEventUnit())
			{
				return this.m_units[i];
			}
		}
		return null;
	}
	public AppBattleUnit GetGuestUnit()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && this.m_units[i].IsGuestUnit())
			{
				return this.m_units[i];
			}
		}
		return null;
	}
	public AppBattleUnit GetSupprtdUnit()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			// Returns slot 3 only when the array has more than three slots and that slot is
			// filled; otherwise null.
			if (this.m_units[i] != null && i == 3)
			{
				return this.m_units[i];
			}
		}
		return null;
	}
	public AppBattleUnit GetUnit(int index)
	{
		// Returns null when the array is missing or the index is at or past its end.
		if (this.m_units != null && this.m_units.Length > index)
		{
			return this.m_units[index];
		}
		return null;
	}
	public AppBattleUnit GetUnitFromUnitID(int unit_id)
	{
		AppBattleUnit result = null;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && unit_id == this.m_units[i].GetUnitID())
			{
				// Ambiguous IDs yield null, not the first match. Example: if slots 0 and 2 both
				// carry unit ID 12, the second hit logs and the method returns null. No match also
				// returns null.
				if (result != null)
				{
					aeDebug.Log(new object[]
					{
						"Illegal!! multiple UnitID=" + unit_id
					});
					return null;
				}
				result = this.m_units[i];
			}
		}
		return result;
	}
	public AppUnitDishMasterData GetMainUnitDishMasterData()
	{
		AppUnitDishMasterData result = null;
		AppBattleUnit mainUnit = this.GetMainUnit();
		// Returns null when no main unit is flagged.
		if (mainUnit != null)
		{
			result = mainUnit.GetUnitDishMasterData(-1);
		}
		return result;
	}
	public AppBattleRule GetBattleRule()
	{
		return this.m_rule;
	}
	public void SetMainUnit(int select_no)
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null)
			{
				// Only the slot whose index equals select_no becomes main, and every other unit is
				// cleared. Example: select_no 2 makes slot 2 main and slots 0, 1 and 3 not main.
				this.m_units[i].SetMainUnit(select_no == i);
			}
		}
	}
	public void SetUnitActive(bool active)
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null)
			{
				this.m_units[i].SetActive(active);
			}
		}
	}
	public void SetUnitSelectColor(bool bOn)
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null)
			{
				this.m_units[i].SetUnitSelectColor(bOn);
			}
		}
	}
	public void SetProcessNo(int no)
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null)
			{
				this.m_units[i].SetProcessNo(no);
			}
		}
	}
	public void ResetBattle()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null)
			{
				this.m_units[i].ResetBattle();
			}
		}
	}
	public int GetIndexOfTap()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && this.m_units[i].IsSelect())
			{
				return i;
			}
		}
		// Returns the first selected slot, or -1 when none is selected.
		return -1;
	}
	public void SetDispSupportMemberIcon(bool bDisp)
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			// Only non-main units are switched, so the main unit's activity is left untouched.
			if (this.m_units[i] != null && !this.m_units[i].IsMainUnit())
			{
				this.m_units[i].SetActive(bDisp);
			}
		}
	}
	public void SetBattleImg(int index)
	{
		if (this.m_units != null && this.m_units.Length > index)
		{
			// The slot is used without a null check, so it must hold a unit.
			this.m_units[index].SetBattleImg();
		}
	}
	public void ChkInvokeSkill(AppBattleRule rule)
	{
		int i;
		// Each unit first sieves its skills against the rule. The pooling below then reads the
		// sieve lists of the controller that AppBattleObject holds for this side.
		for (i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null)
			{
				this.m_units[i].SieveInvokeSkill(rule);
			}
		}
		// Indexed by the eAbnormalState value cast to int, so that enum's values must stay below
		// 4. None is never used as an index.
		float[] array = new float[
			4
		];
		AppBattleUnitController appBattleUnitController = (!this.IsEnemyUnitController()) ? AppBattleObject.GetUnitController() : AppBattleObject.GetEnemyUnitController();
		for (int j = 0; j < appBattleUnitController.GetUnitCount(); j++)
		{
			aeList<AppSkillBehaviorBase> sieveSkillList = appBattleUnitController.GetUnit(j).GetSieveSkillList();
			if (sieveSkillList != null)
			{
				for (int k = 0; k < sieveSkillList.GetCount(); k++)
				{
					if (!(sieveSkillList[k] == null))
					{
						AppSkillBehaviorBase.eAbnormalState abnormalStateType = sieveSkillList[k].GetAbnormalStateType();
						if (abnormalStateType != AppSkillBehaviorBase.eAbnormalState.None)
						{
							// For each abnormal state, the first skill found keeps running and
							// every later skill of the same state is cancelled. All of their
							// probabilities still add into that state's total. Example: A (0.3)
							// then B (0.2) in the same state leaves A running, cancels B, and the
							// total becomes 0.5.
							if (array[(int)abnormalStateType] > 0f)
							{
								sieveSkillList[k].SetSieveCancel();
							}
							array[(int)abnormalStateType] += sieveSkillList[k].GetAffectProb();
						}
					}
				}
			}
		}
		for (int l = 0; l < appBattleUnitController.GetUnitCount(); l++)
		{
			aeList<AppSkillBehaviorBase> sieveSkillList = appBattleUnitController.GetUnit(l).GetSieveSkillList();
			if (sieveSkillList != null)
			{
				for (int m = 0; m < sieveSkillList.GetCount(); m++)
				{
					if (!(sieveSkillList[m] == null))
					{
						AppSkillBehaviorBase.eAbnormalState abnormalStateType = sieveSkillList[m].GetAbnormalStateType();
						if (abnormalStateType == AppSkillBehaviorBase.eAbnormalState.None)
						{
							// A skill with no abnormal state is checked with its own probability
							// alone.
							sieveSkillList[m].ChkInvoke(sieveSkillList[m].GetAffectProb());
						}
						else
						{
							// The first skill of a state to be checked gets the pooled total, and
							// the total is then zeroed, so later skills of that state are checked
							// against 0. Example: A is checked with 0.5 and B with 0.
							sieveSkillList[m].ChkInvoke(array[(int)abnormalStateType]);
							array[(int)abnormalStateType] = 0f;
						}
					}
				}
			}
		}
		for (int n = 0; n < appBattleUnitController.GetUnitCount(); n++)
		{
			// After the probability checks, each unit settles its own invocation, and then the
			// requests are issued.
			appBattleUnitController.GetUnit(n).ChkInvokeSkill();
		}
		array = null;
		this.ReqInvokeSkill();
	}
	private void ReqInvokeSkill()
	{
		int num = 0;
		// Every unit issues its request before any unit builds its prospects list.
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i].ReqInvokeSkill())
			{
				num++;
			}
		}
		for (int j = 0; j < this.m_units.Length; j++)
		{
			this.m_units[j].CreateProspectsInvokeList();
		}
	}
	public void ChkInvokeSkillPass2(AppBattleRule rule)
	{
		int i;
		// The counter pass pools counter-sieve lists the same way as the first pass, cancelling
		// every skill of a state after the first.
		for (i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].CounterSieveInvokeSkill(rule);
		}
		float[] array = new float[
			4
		];
		AppBattleUnitController appBattleUnitController = (!this.IsEnemyUnitController()) ? AppBattleObject.GetUnitController() : AppBattleObject.GetEnemyUnitController();
		for (int j = 0; j < appBattleUnitController.GetUnitCount(); j++)
		{
			aeList<AppSkillBehaviorBase> counterSieveSkillList = appBattleUnitController.GetUnit(j).GetCounterSieveSkillList();
			if (counterSieveSkillList != null)
			{
				for (int k = 0; k < counterSieveSkillList.GetCount(); k++)
				{
					if (!(counterSieveSkillList[k] == null))
					{
						AppSkillBehaviorBase.eAbnormalState abnormalStateType = counterSieveSkillList[k].GetAbnormalStateType();
						if (abnormalStateType != AppSkillBehaviorBase.eAbnormalState.None)
						{
							if (array[(int)abnormalStateType] > 0f)
							{
								counterSieveSkillList[k].SetSieveCancel();
							}
							array[(int)abnormalStateType] += counterSieveSkillList[k].GetAffectProb();
						}
					}
				}
			}
		}
		for (int l = 0; l < appBattleUnitController.GetUnitCount(); l++)
		{
			aeList<AppSkillBehaviorBase> counterSieveSkillList = appBattleUnitController.GetUnit(l).GetCounterSieveSkillList();
			if (counterSieveSkillList != null)
			{
				for (int m = 0; m < counterSieveSkillList.GetCount(); m++)
				{
					if (!(counterSieveSkillList[m] == null))
					{
						AppSkillBehaviorBase.eAbnormalState abnormalStateType = counterSieveSkillList[m].GetAbnormalStateType();
						if (abnormalStateType == AppSkillBehaviorBase.eAbnormalState.None)
						{
							counterSieveSkillList[m].ChkCounterInvoke(counterSieveSkillList[m].GetAffectProb());
						}
						else
						{
							// Unlike the first pass, the total is not zeroed, so every skill of a
							// state is checked with the full pooled value. Example: A (0.3) and B
							// (0.2) are both checked with 0.5.
							counterSieveSkillList[m].ChkCounterInvoke(array[(int)abnormalStateType]);
						}
					}
				}
			}
		}
		array = null;
		for (int n = 0; n < this.m_units.Length; n++)
		{
			// Each unit then runs its own second pass against the rule.
			this.m_units[n].ChkInvokeSkillPass2(rule);
		}
	}
	public void StartPassiveSkill()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].StartPassiveSkill();
		}
	}
	public void StopAllSkill()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].StopAllSkill();
		}
	}
	public void StartFirstProcess()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].StartFirstProcess();
		}
	}
	/// <summary>
	/// Reports loading until the team exists and every unit has loaded; empty slots are skipped.
	/// </summary>
	public bool IsLoading()
	{
		if (this.m_units == null)
		{
			return true;
		}
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i] != null && !this.m_units[i].HasLoaded())
			{
				return true;
			}
		}
		return false;
	}
	public override void InitializeProcess()
	{
		base.InitializeProcess();
	}
	public override void PreExecution()
	{
		base.PreExecution();
	}
	public override void Execution()
	{
		base.Execution();
	}
	public override void PostExecution()
	{
		base.PostExecution();
	}
	/// <summary>
	/// Suspended skill data is keyed by slot index. A null dictionary or a missing team returns
	/// without effect, and slots absent from the dictionary are left alone.
	/// </summary>
	public void ResumeSkill(Dictionary<int, aeList<AppSkillBehaviorBase.stSuspendData>> dictionary, int passed_count)
	{
		if (dictionary == null)
		{
			return;
		}
		if (this.m_units == null)
		{
			return;
		}
		for (int i = 0; i < this.m_units.Length; i++)
		{
			AppBattleUnit appBattleUnit = this.m_units[i];
			if (!(appBattleUnit == null))
			{
				aeList<AppSkillBehaviorBase.stSuspendData> list;
				if (dictionary.ContainsKey(i) && dictionary.TryGetValue(i, out list))
				{
					appBattleUnit.ResumeSkill(list, passed_count);
				}
			}
		}
	}
	public bool IsRunningSkill(int skill_id)
	{
		// Returns true as soon as any unit reports the skill as running.
		bool result = false;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i].IsRunningSkill(skill_id))
			{
				result = true;
				break;
			}
		}
		return result;
	}
	public bool IsIncludeUnitInFellow(int unit_id)
	{
		bool result = false;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i].GetUnitID() == unit_id)
			{
				result = true;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// The rival is always the other controller. The enemy controller asks the player's controller,
	/// and the player's controller asks the enemy's.
	/// </summary>
	public bool IsIncludeUnitInRival(int unit_id)
	{
		bool result = false;
		if (this.IsEnemyUnitController())
		{
			result = AppBattleObject.GetUnitController().IsIncludeUnitInFellow(unit_id);
		}
		else
		{
			result = AppBattleObject.GetEnemyUnitController().IsIncludeUnitInFellow(unit_id);
		}
		return result;
	}
	public bool IsIncludeActorInFellow(int actor_id)
	{
		bool result = false;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i].GetActorID() == actor_id)
			{
				result = true;
				break;
			}
		}
		return result;
	}
	public bool IsIncludeActorInRival(int actor_id)
	{
		bool result = false;
		if (this.IsEnemyUnitController())
		{
			result = AppBattleObject.GetUnitController().IsIncludeActorInFellow(actor_id);
		}
		else
		{
			result = AppBattleObject.GetEnemyUnitController().IsIncludeActorInFellow(actor_id);
		}
		return result;
	}
	public void ExecuteRuleAtStart()
	{
		// The opponent's main unit is paired with this side's main unit to set the superiority
		// attack rate before the start rule runs. Both sides therefore need a main unit by this
		// point.
		AppBattleUnit mainUnit = (!this.IsEnemyUnitController()) ? AppBattleObject.GetEnemyUnitController().GetMainUnit() : AppBattleObject.GetUnitController().GetMainUnit();
		this.m_rule.CreateSuperiorityAtkRate(this.GetMainUnit(), mainUnit);
		this.m_rule.ExecuteRuleAtStart(this);
	}
	public void InitializeRuleParameter()
	{
		this.m_rule.InitializeParameter();
	}
	public bool OnAffectAtStart()
	{
		// Passive skills are applied to each unit before its start skill. Every unit is visited,
		// and the result is true if at least one start skill reported an effect.
		int num = 0;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].OnAffectPassiveSkill(this.m_rule);
			if (this.m_units[i].OnAffectStartSkill(this.m_rule))
			{
				num++;
			}
		}
		return num > 0;
	}
	public bool OnAffectAtWaveResult()
	{
		int num = 0;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i].OnAffectWaveResultSkill(this.m_rule))
			{
				num++;
			}
		}
		return num > 0;
	}
	public bool OnAffectAtResult()
	{
		int num = 0;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i].OnAffectResultSkill(this.m_rule))
			{
				num++;
			}
		}
		return num > 0;
	}
	public bool OnAffectRegularSkill()
	{
		// This follows the same pattern as OnAffectAtStart, with the regular skill in place of the
		// start skill.
		int num = 0;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].OnAffectPassiveSkill(this.m_rule);
			if (this.m_units[i].OnAffectRegularSkill(this.m_rule))
			{
				num++;
			}
		}
		return num > 0;
	}
	public bool OnAffectAtJudgeTiming(AppBattleRule.InputResult result)
	{
		int num = 0;
		for (int i = 0; i < this.m_units.Length; i++)
		{
			if (this.m_units[i].OnAffectAtJudgeTiming(result, this.m_rule))
			{
				num++;
			}
		}
		return num > 0;
	}
	public void OnPassedMarker(AppBattleRackPoint point)
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].OnPassedMarker(point);
		}
	}
	public void OnProcessEnd()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].OnProcessEnd();
		}
		// Result parameters are reset after all units are notified. OnLastProcessClear does the
		// same, while OnLastProcessEnd leaves them as they are.
		this.m_rule.InitializeResultParameter();
	}
	public void OnLastProcessClear()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].OnLastProcessClear();
		}
		this.m_rule.InitializeResultParameter();
	}
	public void OnLastProcessEnd()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].OnLastProcessEnd();
		}
	}
	public void OnBeginWaveResult()
	{
		for (int i = 0; i < this.m_units.Length; i++)
		{
			this.m_units[i].OnBeginWaveResult();
		}
	}
}
