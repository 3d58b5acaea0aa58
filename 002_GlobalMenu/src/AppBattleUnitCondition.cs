/*
 * Tracks a battle unit's condition tier, which comes from the owner's tension. UpdateCondition
 * maps tension to one of the tiers Confuse through FeverReady. From FeverReady, ChkBeginFeverMode
 * enters FeverMode, which counts down on fever markers and then falls back to the tier given by
 * tension. Special conditions snapshot the tension and condition and restore them on reset. Every
 * change goes through ChangeCondition or ResetCondition, which update the tension gauge only for a
 * main unit. SetOwner must be called first, because several methods use m_owner without a null
 * check.
 */
using UnityEngine;

public class AppBattleUnitCondition : aeBase
{
	/// <summary>
	/// Order matters: IsNormalCondition tests &lt;= FeverReady and IsSpecialCondition tests &gt;=
	/// SpecialCondition. SpecialConditionUp has the same value (7) as SpecialCondition, and
	/// SpecialConditionDown is 8.
	/// </summary>
	public enum eCondition
	{
		Confuse,
		Defensive,
		Normal,
		Aggressive,
		Confidence,
		FeverReady,
		FeverMode,
		SpecialCondition,
		SpecialConditionUp = 7,
		SpecialConditionDown
	}

	/// <summary>
	/// Direction of a transition, passed to the tension gauge along with the new condition.
	/// </summary>
	public enum eConditionChange
	{
		DownConfuse,
		DownDefensive,
		UpDefensive,
		DownNormal,
		UpNormal,
		DownAggressive,
		UpAggressive,
		DownConfidence,
		UpConfidence,
		UpFeverReady,
		BeginFever,
		EndFever,
		BeginSpecial,
		EndSpecial
	}

	private AppBattleUnit m_owner;

	private AppBattleUnitCondition.eCondition m_condition;

	/// <summary>
	/// Set only when a special condition starts from a non-special one, and read by
	/// ResetSpecialCondition and GetPrevCondition.
	/// </summary>
	private AppBattleUnitCondition.eCondition m_prev_condition;

	private float m_prev_tension;

	/// <summary>
	/// Behavior that set the current special condition. A non-null behavior passed to
	/// ResetSpecialCondition clears the condition only if it matches this one.
	/// </summary>
	private AppSkillBehaviorBase m_special_condition_behavior;

	/// <summary>
	/// Fever markers still to pass before fever ends. It changes only while in FeverMode, so it is
	/// frozen during a special condition.
	/// </summary>
	private int m_fever_duration_count;

	/// <summary>
	/// Checked only by ChkBeginFeverMode. Direct calls to BeginFeverMode ignore it.
	/// </summary>
	private bool m_bDisableFeverMode;

	public AppBattleUnitCondition()
	{
		this.m_owner = null;
		this.m_condition = AppBattleUnitCondition.eCondition.Normal;
		this.m_bDisableFeverMode = false;
	}

	/// <summary>
	/// m_condition is still Normal from the constructor here, whatever the tension is, so the
	/// player's main gauge starts at Normal until an update or reset runs.
	/// </summary>
	public void SetOwner(AppBattleUnit owner)
	{
		this.m_owner = owner;
		if (!owner.IsEnemyUnit() && owner.IsMainUnit())
		{
			AppBattleObject.SetTensionGaugeCondition(this.GetCondition());
		}
	}

	public void SetDisableFeverMode(bool bDisable)
	{
		this.m_bDisableFeverMode = bDisable;
	}

	/// <summary>
	/// Bounds are half-open: 4999.9 gives Defensive, 5000 gives Normal, 9999 gives Confidence, and
	/// 10000 or more gives FeverReady. This never returns FeverMode or a special condition.
	/// </summary>
	public static AppBattleUnitCondition.eCondition GetConditionFromTensionRate(float tension)
	{
		AppBattleUnitCondition.eCondition result = AppBattleUnitCondition.eCondition.Normal;
		if (tension < 1500f)
		{
			result = AppBattleUnitCondition.eCondition.Confuse;
		}
		else if (tension < 5000f)
		{
			result = AppBattleUnitCondition.eCondition.Defensive;
		}
		else if (tension < 6500f)
		{
			result = AppBattleUnitCondition.eCondition.Normal;
		}
		else if (tension < 9000f)
		{
			result = AppBattleUnitCondition.eCondition.Aggressive;
		}
		else if (tension < 10000f)
		{
			result = AppBattleUnitCondition.eCondition.Confidence;
		}
		else
		{
			result = AppBattleUnitCondition.eCondition.FeverReady;
		}
		return result;
	}

	/// <summary>
	/// Does nothing in FeverMode or a special condition, so tension changes there do not move the
	/// tier. Example: at Confidence, tension falls to 6000, which gives Normal with DownNormal.
	/// </summary>
	public void UpdateCondition()
	{
		if (this.m_owner == null)
		{
			return;
		}
		if (!this.IsNormalCondition())
		{
			return;
		}
		AppBattleUnitCondition.eCondition condition = this.GetCondition();
		AppBattleUnitCondition.eCondition conditionFromTensionRate = AppBattleUnitCondition.GetConditionFromTensionRate(this.m_owner.GetTension());
		if (condition != conditionFromTensionRate)
		{
			AppBattleUnitCondition.eConditionChange change = AppBattleUnitCondition.eConditionChange.UpNormal;
			switch (conditionFromTensionRate)
			{
			case AppBattleUnitCondition.eCondition.Confuse:
				change = AppBattleUnitCondition.eConditionChange.DownConfuse;
				break;
			case AppBattleUnitCondition.eCondition.Defensive:
				if (condition == AppBattleUnitCondition.eCondition.Confuse)
				{
					change = AppBattleUnitCondition.eConditionChange.UpDefensive;
				}
				else
				{
					change = AppBattleUnitCondition.eConditionChange.DownDefensive;
				}
				break;
			case AppBattleUnitCondition.eCondition.Normal:
				switch (condition)
				{
				case AppBattleUnitCondition.eCondition.Confuse:
				case AppBattleUnitCondition.eCondition.Defensive:
					change = AppBattleUnitCondition.eConditionChange.UpNormal;
					break;
				case AppBattleUnitCondition.eCondition.Aggressive:
				case AppBattleUnitCondition.eCondition.Confidence:
				case AppBattleUnitCondition.eCondition.FeverReady:
					change = AppBattleUnitCondition.eConditionChange.DownNormal;
					break;
				}
				break;
			case AppBattleUnitCondition.eCondition.Aggressive:
				// Up when coming from Confuse, Defensive or Normal.
				if (condition == AppBattleUnitCondition.eCondition.Confidence || condition == AppBattleUnitCondition.eCondition.FeverReady)
				{
					change = AppBattleUnitCondition.eConditionChange.DownAggressive;
				}
				else
				{
					change = AppBattleUnitCondition.eConditionChange.UpAggressive;
				}
				break;
			case AppBattleUnitCondition.eCondition.Confidence:
				if (condition == AppBattleUnitCondition.eCondition.FeverReady)
				{
					change = AppBattleUnitCondition.eConditionChange.DownConfidence;
				}
				else
				{
					change = AppBattleUnitCondition.eConditionChange.UpConfidence;
				}
				break;
			case AppBattleUnitCondition.eCondition.FeverReady:
				// FeverReady is the top tier, so reaching it is always an Up change.
				change = AppBattleUnitCondition.eConditionChange.UpFeverReady;
				break;
			}
			this.ChangeCondition(conditionFromTensionRate, change, null, false);
		}
	}

	/// <summary>
	/// Player units only. Tiers share effects, for example Confuse and Defensive both play the low
	/// effect.
	/// </summary>
	public void ApplyTensionEffectAnimation()
	{
		if (this.m_owner.IsEnemyUnit())
		{
			return;
		}
		switch (this.GetCondition())
		{
		case AppBattleUnitCondition.eCondition.Confuse:
		case AppBattleUnitCondition.eCondition.Defensive:
			AppBattleObject.PlayTensionEffectLow();
			break;
		case AppBattleUnitCondition.eCondition.Normal:
			AppBattleObject.PlayTensionEffectNormal();
			break;
		case AppBattleUnitCondition.eCondition.Aggressive:
		case AppBattleUnitCondition.eCondition.Confidence:
			AppBattleObject.PlayTensionEffectHigh();
			break;
		case AppBattleUnitCondition.eCondition.FeverReady:
			AppBattleObject.PlayTensionEffectFeverReady();
			break;
		case AppBattleUnitCondition.eCondition.FeverMode:
			AppBattleObject.PlayTensionEffectFever();
			break;
		case AppBattleUnitCondition.eCondition.SpecialCondition:
			AppBattleObject.PlayTensionEffectSpecialConditionUp();
			break;
		case AppBattleUnitCondition.eCondition.SpecialConditionDown:
			AppBattleObject.PlayTensionEffectSpecialConditionDown();
			break;
		}
	}

	/// <summary>
	/// Stores the condition on every call. The flag replays the effect only when the player's main
	/// unit moves between effect groups. Example: Confuse to Defensive leaves flag false, because
	/// both use the low effect. FeverReady to Confidence sets it true.
	/// </summary>
	private void ChangeCondition(AppBattleUnitCondition.eCondition condition, AppBattleUnitCondition.eConditionChange change, string resourceId = null, bool bDisableTensionEff = false)
	{
		AppBattleUnitCondition.eCondition prevCondition = this.GetCondition();
		this.m_condition = condition;
		if (this.m_owner != null && this.m_owner.IsMainUnit())
		{
			AppBattleObject.ChangeTensionGaugeCondition(this.m_owner.IsEnemyUnit(), condition, change, resourceId);
			bool flag = false;
			if (!this.m_owner.IsEnemyUnit())
			{
				switch (condition)
				{
				case AppBattleUnitCondition.eCondition.Confuse:
				case AppBattleUnitCondition.eCondition.Defensive:
					switch (prevCondition)
					{
					case AppBattleUnitCondition.eCondition.Normal:
					case AppBattleUnitCondition.eCondition.Aggressive:
					case AppBattleUnitCondition.eCondition.Confidence:
					case AppBattleUnitCondition.eCondition.FeverReady:
						flag = true;
						break;
					}
					break;
				case AppBattleUnitCondition.eCondition.Normal:
					flag = (prevCondition != AppBattleUnitCondition.eCondition.Normal);
					break;
				case AppBattleUnitCondition.eCondition.Aggressive:
				case AppBattleUnitCondition.eCondition.Confidence:
					switch (prevCondition)
					{
					case AppBattleUnitCondition.eCondition.Confuse:
					case AppBattleUnitCondition.eCondition.Defensive:
					case AppBattleUnitCondition.eCondition.Normal:
					case AppBattleUnitCondition.eCondition.FeverReady:
						flag = true;
						break;
					}
					break;
				case AppBattleUnitCondition.eCondition.FeverReady:
					flag = (prevCondition != AppBattleUnitCondition.eCondition.FeverReady);
					break;
				case AppBattleUnitCondition.eCondition.FeverMode:
					flag = (prevCondition != AppBattleUnitCondition.eCondition.FeverMode);
					break;
				case AppBattleUnitCondition.eCondition.SpecialCondition:
				case AppBattleUnitCondition.eCondition.SpecialConditionDown:
					flag = (prevCondition != condition);
					break;
				}
			}
			if (flag && !bDisableTensionEff)
			{
				this.ApplyTensionEffectAnimation();
			}
		}
	}

	/// <summary>
	/// Player only, with snap false. bNoEffect is passed through to the gauge.
	/// </summary>
	private void UpdateTensionGauge(bool bNoEffect = false)
	{
		if (!this.m_owner.IsEnemyUnit())
		{
			bool snap = false;
			AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(this.m_owner.GetTensionRate(), 0, snap, bNoEffect);
		}
	}

	/// <summary>
	/// Fill is remaining over total, clamped to 0 to 1. Example: 3 of 5 markers gives 0.6.
	/// </summary>
	private void UpdateFeverGaugeFillAmount(float time)
	{
		if (this.m_owner != null && !this.m_owner.IsEnemyUnit())
		{
			float num = (float)this.m_fever_duration_count / (float)AppBattleObject.GetFeverDurationCount();
			num = Mathf.Clamp01(num);
			AppBattleObject.GetPlayerFeverGaugeComponent().SetFillAmount(num, time);
		}
	}

	private void DecreaseFeverDurationCount(AppBattleRackPoint point)
	{
		if (!this.IsFeverMode())
		{
			return;
		}
		if (point == null)
		{
			return;
		}
		if (!point.IsFeverMarker())
		{
			return;
		}
		if (this.m_fever_duration_count > 0)
		{
			this.m_fever_duration_count--;
			this.UpdateFeverGaugeFillAmount(0.2f);
			// When the count reaches zero, fever ends at this marker. EndFeverMode may then
			// restart it at once if the tension still gives FeverReady.
			if (this.m_fever_duration_count == 0)
			{
				this.EndFeverMode(point, false);
			}
		}
	}

	public void OnPassedMarker(AppBattleRackPoint point)
	{
		this.DecreaseFeverDurationCount(point);
	}

	public bool IsAutoFeverMode()
	{
		bool result = false;
		result = true;
		return result;
	}

	/// <summary>
	/// Returns true only when fever actually starts. The rack phrase controller is picked by the
	/// unit's side.
	/// </summary>
	public bool ChkBeginFeverMode(AppBattleRackPoint point)
	{
		bool result = false;
		AppBattleUnitCondition.eCondition condition = this.GetCondition();
		if (condition == AppBattleUnitCondition.eCondition.FeverReady)
		{
			if (!this.m_bDisableFeverMode)
			{
				if (this.BeginFeverMode())
				{
					result = true;
					if (!this.m_owner.IsEnemyUnit())
					{
						AppBattleObject.GetRackPhraseController().BeginFeverMode(point);
					}
					else
					{
						AppBattleObject.GetRackPhraseControllerForEnemy().BeginFeverMode(point);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Does not check for FeverReady itself, which lets ResumeCondition use it. It refuses while a
	/// special condition is active, and otherwise refills the count and the player's fever gauge.
	/// </summary>
	public bool BeginFeverMode()
	{
		bool result = false;
		if (this.IsSpecialCondition())
		{
			return result;
		}
		this.m_fever_duration_count = AppBattleObject.GetFeverDurationCount();
		this.ChangeCondition(AppBattleUnitCondition.eCondition.FeverMode, AppBattleUnitCondition.eConditionChange.BeginFever, null, false);
		if (!this.m_owner.IsEnemyUnit())
		{
			AppBattleObject.GetPlayerFeverGaugeComponent().SetFillAmount(1f, -0.1f);
		}
		result = true;
		return result;
	}

	private void EndFeverMode(AppBattleRackPoint point, bool bDisableTensionEff)
	{
		if (!this.IsFeverMode())
		{
			return;
		}
		// The new tier comes from the current tension, not from the condition held before fever.
		AppBattleUnitCondition.eCondition eCondition = AppBattleUnitCondition.GetConditionFromTensionRate(this.m_owner.GetTension());
		this.ChangeCondition(eCondition, AppBattleUnitCondition.eConditionChange.EndFever, null, bDisableTensionEff);
		if (point != null)
		{
			this.ChkBeginFeverMode(point);
		}
		this.UpdateTensionGauge(false);
	}

	/// <summary>
	/// Rejects conditions below SpecialCondition. The snapshot is taken only on first entry, so
	/// after Aggressive, then SpecialCondition, then SpecialConditionDown, m_prev_condition stays
	/// Aggressive. The latest behavior replaces the stored one.
	/// </summary>
	public bool SetSpecialCondition(AppSkillBehaviorBase behavior, AppBattleUnitCondition.eCondition condition)
	{
		if (condition < AppBattleUnitCondition.eCondition.SpecialCondition)
		{
			return false;
		}
		if (!this.IsSpecialCondition())
		{
			this.m_prev_tension = this.m_owner.GetTension();
			this.m_prev_condition = this.GetCondition();
		}
		string resourceId = (behavior != null) ? behavior.GetResourceID() : null;
		AppBattleUnitCondition.eConditionChange change = AppBattleUnitCondition.eConditionChange.BeginSpecial;
		this.ChangeCondition(condition, change, resourceId, false);
		this.m_special_condition_behavior = behavior;
		return true;
	}

	public void OnLastProcessClear()
	{
	}

	public void OnLastProcessEnd()
	{
	}

	public void OnBeginWaveResult()
	{
		// The special condition is cleared first, so a FeverMode saved before it is restored.
		// EndFeverMode then sees FeverMode and ends it without the tension effect.
		this.ResetSpecialCondition(null);
		this.EndFeverMode(null, true);
	}

	/// <summary>
	/// A null behavior clears the condition unconditionally. After restoring the saved tension, the
	/// tier is recomputed, but a saved FeverMode takes priority and resumes with its frozen count.
	/// </summary>
	public void ResetSpecialCondition(AppSkillBehaviorBase behavior)
	{
		if (this.IsSpecialCondition())
		{
			if (behavior != null)
			{
				if (this.m_special_condition_behavior != behavior)
				{
					return;
				}
			}
			this.m_special_condition_behavior = null;
			this.m_owner.SetTension(this.m_prev_tension, true);
			AppBattleUnitCondition.eCondition condition = AppBattleUnitCondition.GetConditionFromTensionRate(this.m_owner.GetTension());
			AppBattleUnitCondition.eConditionChange change = AppBattleUnitCondition.eConditionChange.EndSpecial;
			if (this.m_prev_condition == AppBattleUnitCondition.eCondition.FeverMode)
			{
				condition = AppBattleUnitCondition.eCondition.FeverMode;
			}
			this.ChangeCondition(condition, change, null, false);
			this.UpdateTensionGauge(false);
		}
	}

	/// <summary>
	/// True for values 0 to 5, Confuse through FeverReady.
	/// </summary>
	private bool IsNormalCondition()
	{
		return this.GetCondition() <= AppBattleUnitCondition.eCondition.FeverReady;
	}

	public bool IsSpecialCondition()
	{
		return this.GetCondition() >= AppBattleUnitCondition.eCondition.SpecialCondition;
	}

	public bool IsFeverMode()
	{
		return this.GetCondition() == AppBattleUnitCondition.eCondition.FeverMode;
	}

	public void ResetSpecialConditionAtProcessEnd()
	{
		this.ResetSpecialCondition(null);
	}

	public AppBattleUnitCondition.eCondition GetCondition()
	{
		return this.m_condition;
	}

	public AppBattleUnitCondition.eCondition GetPrevCondition()
	{
		return this.m_prev_condition;
	}

	public int GetFeverRemainCount()
	{
		return this.m_fever_duration_count;
	}

	/// <summary>
	/// Sets the condition directly, skipping ChangeCondition's flag logic. For a main unit it
	/// always plays the effect and refreshes the gauge with bNoEffect. The change is chosen as if
	/// rising from the bottom, and Confuse keeps the DownConfuse default.
	/// </summary>
	public void ResetCondition()
	{
		AppBattleUnitCondition.eCondition conditionFromTensionRate = AppBattleUnitCondition.GetConditionFromTensionRate(this.m_owner.GetTension());
		this.m_condition = conditionFromTensionRate;
		if (this.m_owner != null && this.m_owner.IsMainUnit())
		{
			AppBattleUnitCondition.eConditionChange change = AppBattleUnitCondition.eConditionChange.DownConfuse;
			switch (conditionFromTensionRate)
			{
			case AppBattleUnitCondition.eCondition.Defensive:
				change = AppBattleUnitCondition.eConditionChange.UpDefensive;
				break;
			case AppBattleUnitCondition.eCondition.Normal:
				change = AppBattleUnitCondition.eConditionChange.UpNormal;
				break;
			case AppBattleUnitCondition.eCondition.Aggressive:
				change = AppBattleUnitCondition.eConditionChange.UpAggressive;
				break;
			case AppBattleUnitCondition.eCondition.Confidence:
				change = AppBattleUnitCondition.eConditionChange.UpConfidence;
				break;
			case AppBattleUnitCondition.eCondition.FeverReady:
				change = AppBattleUnitCondition.eConditionChange.UpFeverReady;
				break;
			}
			AppBattleObject.ChangeTensionGaugeCondition(this.m_owner.IsEnemyUnit(), conditionFromTensionRate, change, null);
			this.ApplyTensionEffectAnimation();
			this.UpdateTensionGauge(true);
		}
	}

	public void ResumeCondition(AppBattleUnitCondition.eCondition condition, AppBattleUnitCondition.eCondition prev_condition, int fever_remain)
	{
		// A special condition falls back to prev_condition.
		switch (condition)
		{
		case AppBattleUnitCondition.eCondition.SpecialCondition:
		case AppBattleUnitCondition.eCondition.SpecialConditionDown:
			condition = prev_condition;
			break;
		}
		switch (condition)
		{
		// BeginFeverMode fills the count, which is then overwritten with the saved remainder. The
		// gauge is redrawn with a time of -1.
		case AppBattleUnitCondition.eCondition.FeverMode:
			this.BeginFeverMode();
			this.m_fever_duration_count = fever_remain;
			this.UpdateFeverGaugeFillAmount(-1f);
			break;
		// Reached only when prev_condition was itself special, and then nothing is restored.
		case AppBattleUnitCondition.eCondition.SpecialCondition:
		case AppBattleUnitCondition.eCondition.SpecialConditionDown:
			break;
		default:
			this.ResetCondition();
			break;
		}
	}
}
