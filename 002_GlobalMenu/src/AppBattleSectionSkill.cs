/*
 * Runs the skill phase that opens each battle process. On entry it plays the BGM chosen from the
 * battle condition, shows the enemy unit and unit frames, and enables the cut-in panel layer.
 * Execution is a state machine on m_rno using eProc values. State 0 prepares tensions and skill
 * checks; then enemy units, and after them player units, play skill cut-ins one at a time. Start
 * skills are then applied while the tension gauge animates, and optional tutorial pages follow.
 * SectionEnd hands the BGM on and changes to OperationStart, while retire selection and the pause
 * menu pre-empt every frame.
 */
using UnityEngine;

public class AppBattleSectionSkill : AppBattleSectionBase
{
	private const string REQUEST_NAME = "AppBattleSectionSkillBgm";

	private int m_rno;

	private int m_cut_in_rno;

	private float m_timer;

	private aeSoundFileName.eList m_bgm;

	/// <summary>
	/// Cursor for GetSkillInvokeUnit: 0 means the main unit is still to check, n means the n-th
	/// non-main unit is next; it is reset to 0 on entry and after the enemy pass.
	/// </summary>
	private int m_unit_skill_no;

	private bool m_bTap;

	private bool m_bTutorialPassed;

	private AppBattleUnitSkillAnimation m_skill_animation;

	/// <summary>
	/// Static, so a resume set before this section runs still applies; state 0 consumes it once.
	/// </summary>
	private static bool m_bResume;

	public AppBattleSectionSkill()
	{
	}

	public override void InitializeExecution()
	{
		base.InitializeExecution();
		AppBattleObject.CreateCFComponent();
		this.m_rno = 0;
		this.m_unit_skill_no = 0;
		this.m_bTutorialPassed = false;
		aeSoundFileName.eList bgmFromCondition = AppBattleSectionOperation.GetBgmFromCondition();
		string str = bgmFromCondition.ToString();
		aeSound.aeSoundGroupBGM bgm = aeSoundManager.GetBGM();
		aeSound.aeSoundData soundData = AppBattleObject.GetSoundData(str);
		bgm.ChangePlay(soundData, 0.1f);
		this.m_bgm = bgmFromCondition;
		AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(true);
		AppBattleObject.SetUnitFrameActive(true);
		string cutInPanelName = AppBattleObject.CUTIN_PANEL_NAME;
		long num = aeLayerManager.Regist("__aeUIRoot", "__aeCamera2D", cutInPanelName);
		aeLayerManager.SetPanelActiveFlag(num, true);
	}

	public override void Dispose()
	{
		base.Dispose();
		if (this.m_skill_animation != null)
		{
			this.m_skill_animation.Dispose();
			this.m_skill_animation = null;
		}
	}

	public static void SetResume()
	{
		AppBattleSectionSkill.m_bResume = true;
	}

	/// <summary>
	/// Returns the next unit in the pass that has skills to invoke, or null when the pass is done,
	/// moving m_unit_skill_no past every unit it looks at. Example: units main (no skills), A
	/// (none), B (two). The first call checks main (cursor 1) and A (cursor 2), then returns B
	/// (cursor 3). The next call finds no non-main unit numbered 3 and returns null.
	/// </summary>
	private AppBattleUnit GetSkillInvokeUnit(AppBattleUnitController controller)
	{
		AppBattleUnit unit = null;
		if (controller == null)
		{
			return unit;
		}
		AppBattleUnit mainUnit = null;
		if (this.m_unit_skill_no == 0)
		{
			mainUnit = controller.GetMainUnit();
			if (mainUnit != null)
			{
				this.m_unit_skill_no++;
				if (mainUnit.GetInvokeSkillCount() > 0)
				{
					unit = mainUnit;
				}
			}
		}
		if (unit == null)
		{
			int unitCount = controller.GetUnitCount();
			int num = 1;
			for (int i = 0; i < unitCount; i++)
			{
				mainUnit = controller.GetUnit(i);
				if (mainUnit != null)
				{
					if (!mainUnit.IsMainUnit())
					{
						if (num == this.m_unit_skill_no)
						{
							this.m_unit_skill_no++;
							if (mainUnit.GetInvokeSkillCount() > 0)
							{
								unit = mainUnit;
								break;
							}
						}
						num++;
					}
				}
			}
		}
		return unit;
	}

	public override void Execution()
	{
		base.Execution();
		if (this.ChkRetireSelect())
		{
			return;
		}
		if (this.ChkPauseMenu())
		{
			return;
		}
		if (this.m_skill_animation != null)
		{
			this.m_skill_animation.Execution();
		}
		// -1 parks the machine while the first tutorial page set shows; SkillShowEndCallback puts
		// it back to 0.
		int num = this.m_rno;
		if (num != -1)
		{
			switch (num)
			{
			case 0:
			{
				bool flag = this.m_bTutorialPassed;
				// In the tutorial's first wave, process 1, page set 8 is shown once, and
				// m_bTutorialPassed stops it from repeating when the callback returns to state 0.
				// The supported unit's skills are also replaced by a fixed fake main skill.
				if (!flag && AppBattleData.IsTutorial() && AppBattleData.GetWaveIndex() == 0 && AppBattleData.GetProcessIndex() == 1)
				{
					AppModuleTutorialAtlasLocation.Data[] tutorialImageDataArray = AppBattleObject.GetTutorialImageDataArray(8, 0);
					if (tutorialImageDataArray != null)
					{
						if (tutorialImageDataArray.Length > 0)
						{
							this.m_rno = -1;
							this.m_bTutorialPassed = true;
							AppBattleUnit supprtdUnit = AppBattleObject.GetUnitController().GetSupprtdUnit();
							if (supprtdUnit != null)
							{
								supprtdUnit.RemoveAllSkill();
								supprtdUnit.SetFakeMainSkill(1111, 0);
							}
							this.StartShowPage(tutorialImageDataArray, new AppModuleTutorial.OnEndCallBack(this.SkillShowEndCallback), "ScaleStart", true);
							break;
						}
					}
				}
				this.m_rno = (int)eProc.EnemyUnitCutIn;
				// A resumed battle only takes current tensions as start tensions, skipping process
				// setup, skill checks, skill data registration and resume-data saving.
				if (AppBattleSectionSkill.m_bResume)
				{
					AppBattleUnit mainUnit = AppBattleObject.GetUnitController().GetMainUnit();
					AppBattleUnit appBattleUnit = AppBattleObject.GetEnemyUnitController().GetMainUnit();
					mainUnit.SetStartTension(mainUnit.GetTension());
					appBattleUnit.SetStartTension(appBattleUnit.GetTension());
					AppBattleSectionSkill.m_bResume = false;
				}
				else
				{
					int processIndex = AppBattleData.GetProcessIndex();
					AppBattleObject.GetUnitController().SetProcessNo(processIndex);
					AppBattleObject.GetEnemyUnitController().SetProcessNo(processIndex);
					AppBattleObject.GetUnitController().StopAllSkill();
					AppBattleObject.GetEnemyUnitController().StopAllSkill();
					AppBattleObject.GetUnitController().StartPassiveSkill();
					AppBattleObject.GetEnemyUnitController().StartPassiveSkill();
					AppBattleUnit playerMainUnit = AppBattleObject.GetUnitController().GetMainUnit();
					AppBattleUnit enemyMainUnit = AppBattleObject.GetEnemyUnitController().GetMainUnit();
					playerMainUnit.SetStartTension(playerMainUnit.GetTension());
					enemyMainUnit.SetStartTension(enemyMainUnit.GetTension());
					// Skill checks are skipped only for the tutorial's first process of its first
					// wave; enemy goes before player, and both first passes run before both second
					// passes.
					if (!AppBattleData.IsTutorial() || AppBattleData.GetWaveIndex() != 0 || AppBattleData.GetProcessIndex() != 0)
					{
						AppBattleObject.GetEnemyUnitController().ChkInvokeSkill(AppBattleObject.GetEnemyUnitController().GetBattleRule());
						AppBattleObject.GetUnitController().ChkInvokeSkill(AppBattleObject.GetUnitController().GetBattleRule());
						AppBattleObject.GetEnemyUnitController().ChkInvokeSkillPass2(AppBattleObject.GetEnemyUnitController().GetBattleRule());
						AppBattleObject.GetUnitController().ChkInvokeSkillPass2(AppBattleObject.GetUnitController().GetBattleRule());
					}
					AppBattleData.RegistEnemySkillData();
					AppBattleData.RegistPlayerSkillData();
					if (!AppBattleData.IsTutorial())
					{
						AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.PostSkill);
					}
				}
				break;
			}
			case (int)eProc.EnemyUnitCutIn:
			{
				// When the enemy pass is exhausted the cursor is reset and the player pass begins;
				// otherwise m_rno++ moves to 113 to wait for the cut-in.
				AppBattleUnit skillInvokeUnit = this.GetSkillInvokeUnit(AppBattleObject.GetEnemyUnitController());
				if (skillInvokeUnit == null)
				{
					this.m_rno = (int)eProc.PlayerUnitCutIn;
					this.m_unit_skill_no = 0;
				}
				else
				{
					this.StartUnitSkillCutIn(skillInvokeUnit);
					this.m_rno++;
				}
				break;
			}
			case 113:
			{
				// && binds tighter than ||, so this reads: no animation object, or its play has
				// ended; then the next enemy unit is tried.
				if (this.m_skill_animation != null && this.m_skill_animation.IsPlayEnd() || this.m_skill_animation == null)
				{
					this.m_rno = (int)eProc.EnemyUnitCutIn;
				}
				break;
			}
			case (int)eProc.PlayerUnitCutIn:
			{
				AppBattleUnit unitSkillCutIn = this.GetSkillInvokeUnit(AppBattleObject.GetUnitController());
				if (unitSkillCutIn == null)
				{
					this.m_rno = (int)eProc.AffectSkill;
				}
				else
				{
					this.StartUnitSkillCutIn(unitSkillCutIn);
					this.m_rno++;
				}
				break;
			}
			case 129:
			{
				if (this.m_skill_animation != null && this.m_skill_animation.IsPlayEnd() || this.m_skill_animation == null)
				{
					this.m_rno = (int)eProc.PlayerUnitCutIn;
				}
				break;
			}
			case (int)eProc.AffectSkill:
			{
				this.m_rno++;
				this.m_timer = 0f;
				AppBattleRule.AffectSkillAtStart();
				AppBattleUnit playerMainUnit = AppBattleObject.GetUnitController().GetMainUnit();
				float startTension = playerMainUnit.GetStartTension();
				float tension = playerMainUnit.GetTension();
				// The gauge animates from start to current tension. Direction is -1 when tension
				// rose and 1 when it fell, so start 40 and now 60 gives -1. The fill time becomes
				// the wait for state 145, and equal values leave the timer at 0, which ends on the
				// first frame there.
				if (startTension != tension)
				{
					int direction = (startTension <= tension ? -1 : 1);
					AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(playerMainUnit.GetTensionRate(), direction, false, false);
					this.m_timer = AppBattleObject.GetPlayerTensionGaugeController().GetFillAmountTime();
				}
				aeSoundFileName.eList bgmFromCondition = AppBattleSectionOperation.GetBgmFromCondition();
				// The BGM is chosen again after start skills apply and restarted only when the
				// track differs from m_bgm.
				if (bgmFromCondition != this.m_bgm)
				{
					string str = bgmFromCondition.ToString();
					aeSound.aeSoundGroupBGM bgm = aeSoundManager.GetBGM();
					aeSound.aeSoundData soundData = AppBattleObject.GetSoundData(str);
					bgm.ChangePlay(soundData, 0.1f);
					this.m_bgm = bgmFromCondition;
				}
				break;
			}
			case 145:
			{
				this.m_timer -= aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.Fix);
				if (this.m_timer > 0f)
				{
					break;
				}
				else
				{
					this.m_rno = (int)eProc.SectionEnd;
					// Tutorial first wave, process 1: page sets 9 and 10 are merged, either may be
					// missing. If any pages exist, the machine waits at ShowTensionAndFever until
					// TensionShowEndCallback sets SectionEnd.
					if (AppBattleData.IsTutorial() && AppBattleData.GetWaveIndex() == 0 && AppBattleData.GetProcessIndex() == 1)
					{
						AppModuleTutorialAtlasLocation.Data[] dataArray = new AppModuleTutorialAtlasLocation.Data[0];
						AppModuleTutorialAtlasLocation.Data[] pageSet9 = AppBattleObject.GetTutorialImageDataArray(9, 0);
						AppModuleTutorialAtlasLocation.Data[] pageSet10 = AppBattleObject.GetTutorialImageDataArray(10, 0);
						if (pageSet9 != null && pageSet9.Length > 0)
						{
							dataArray = aeUtillity.ArrayMerge<AppModuleTutorialAtlasLocation.Data>(dataArray, pageSet9);
						}
						if (pageSet10 != null && pageSet10.Length > 0)
						{
							dataArray = aeUtillity.ArrayMerge<AppModuleTutorialAtlasLocation.Data>(dataArray, pageSet10);
						}
						if (dataArray != null && dataArray.Length > 0)
						{
							this.m_rno = (int)eProc.ShowTensionAndFever;
							this.StartShowPage(dataArray, new AppModuleTutorial.OnEndCallBack(this.TensionShowEndCallback), "ScaleStart", true);
						}
					}
					break;
				}
			}
			case (int)eProc.ShowTensionAndFever:
			{
				break;
			}
			case (int)eProc.SectionEnd:
			{
				string sender = AppBattleSectionSkill.REQUEST_NAME;
				string receiver = "AppBattleSectionOperationBGM";
				int mBgm = (int)this.m_bgm;
				object oName = null;
				// Passes the current BGM as an int from REQUEST_NAME to the receiver named
				// AppBattleSectionOperationBGM before changing to OperationStart.
				AppRequestInfo.Instance().Add(sender, receiver, mBgm, oName);
				this.RequestChangeSection((int)AppBattleSectionController.eSection.OperationStart);
				long layerId = aeLayerManager.Regist("__aeUIRoot", "__aeCamera2D", AppBattleObject.CUTIN_PANEL_NAME);
				aeLayerManager.SetPanelActiveFlag(layerId, false);
				break;
			}
			}
		}
	}

	/// <summary>
	/// Reuses one animation object across units and sets it up only when the unit has animation
	/// skills, returning true in that case; m_bTap is cleared for each cut-in.
	/// </summary>
	private bool StartUnitSkillCutIn(AppBattleUnit unit)
	{
		bool flag = false;
		aeList<AppSkillBehaviorBase> animationPlaySkillList = unit.GetAnimationPlaySkillList();
		if (animationPlaySkillList.GetCount() > 0)
		{
			if (this.m_skill_animation == null)
			{
				this.m_skill_animation = new AppBattleUnitSkillAnimation();
			}
			this.m_skill_animation.SetupData(unit, animationPlaySkillList);
			flag = true;
		}
		this.m_bTap = false;
		return flag;
	}

	public override void OnTap(int touch_id, float tap_time, Vector2 position)
	{
		this.m_bTap = true;
	}

	public override bool OnSkipBattle()
	{
		AppBattleRackPhraseController.SkipBattle(false, true);
		return true;
	}

	private void SkillShowEndCallback()
	{
		this.m_rno = 0;
	}

	private void StartShowPage(AppModuleTutorialAtlasLocation.Data[] image_array, AppModuleTutorial.OnEndCallBack call_back, string animator_name = "ScaleStart", bool use_filter = true)
	{
		AppModuleTutorial.stTutorialState sTutorialState = new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, animator_name, use_filter);
		AppModuleTutorial.Show(image_array, sTutorialState, call_back);
	}

	private void TensionShowEndCallback()
	{
		this.m_rno = (int)eProc.SectionEnd;
	}

	/// <summary>
	/// Each cut-in and skill step has a wait state at its value plus one (113, 129, 145) reached by
	/// m_rno++; 0 is the initial step and -1 the tutorial park.
	/// </summary>
	private enum eProc
	{
		EnemyUnitCutIn = 112,
		PlayerUnitCutIn = 128,
		AffectSkill = 144,
		ShowTensionAndFever = 256,
		SectionEnd = 1280
	}
}
