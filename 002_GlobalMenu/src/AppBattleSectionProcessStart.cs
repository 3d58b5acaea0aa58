//--------------------------------------------------------------------------------
//	インクルード
//--------------------------------------------------------------------------------
using UnityEngine;

//--------------------------------------------------------------------------------
//	クラス
//--------------------------------------------------------------------------------
public class AppBattleSectionProcessStart : AppBattleSectionBase
{
	//============================================================
	//	定数
	//============================================================
	private enum eState
    {
		/// <summary>
		/// Steps run in order: the match-up animation, phrase setup, then waits on mesh path
		/// appearance and the guide before moving to the Skill section.
		/// </summary>
		SetMatchUp,
		PlayMatchUp,
		SetPhrase,
		SetProcess,
		SetCookEffect,
		PlayCookEffect,
    };

	//============================================================
	//	変数
	//============================================================
	private eState m_state;
	private AppBattleRackPhraseController	m_phrase_controller;
	private AppBattleRackPhraseController	m_enemy_phrase_controller;
	/// <summary>
	/// True while the process-start animation plays; cleared by its callback ProcessPlayEnd and
	/// checked before leaving for Skill.
	/// </summary>
	private bool							m_playing;

	//------------------------------------------------------------
	//	更新処理の実行
	//------------------------------------------------------------
	public override void InitializeExecution()
	{
		base.InitializeExecution();

		// Resume data is created at the process-start location before any other setup.
		AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.ProcessStart);

		// The BGM uses the same condition rule as the Operation section, with a 0.1 change value.
		aeSoundFileName.eList bgm = AppBattleSectionOperation.GetBgmFromCondition();
		aeSoundManager.GetBGM().ChangePlay(AppBattleObject.GetSoundData(bgm.ToString()), 0.1f);
		
		AppBattleRackPhraseController.SetupPhraseDataInBattle(false, false);
		m_phrase_controller = AppBattleObject.GetRackPhraseController();
		m_enemy_phrase_controller = AppBattleObject.GetRackPhraseControllerForEnemy();

		AppBattleObject.GetWaveInfo().Setup();

		AppBattleObject.GetGoodChain().SetActive(false);
		AppBattleObject.GetExcellentChain().SetActive(false);

		// The CF component is created only when this setting holds; the Operation section treats a
		// missing component as finished.
		if (AppModuleConstHelper.IsChangeDownLoadCFUrl() == true)
		{
			AppBattleObject.CreateCFComponent();
		}
        // Tutorials leave the menu button and auto button untouched.
        if (!AppBattleData.IsTutorial())
        {
			aeGameObject.SetActive(AppBattleObject.GetMenuButtonObject(), true);
			AppBattleObject.SetMenuButtonBoxColliderEnable(true);
        }

		AppBattleObject.GetPlayerScoreController().SetRandomMode(false);
		AppBattleObject.GetEnemyScoreController().SetRandomMode(false);

        if (!AppBattleData.IsTutorial())
        {
			AppBattleObject.GetAutoButtonComponent().SetActiveAutoButton(true);
		}

		m_state = eState.SetMatchUp;
	}

	/// <summary>
	/// Callback for the match-up animation, also called directly when there is no panel component.
	/// It undoes the image and cut-in changes made in SetMatchUp, disables the auto button and
	/// moves to SetPhrase.
	/// </summary>
	private void PlayEnd()
    {
		if (AppBattleObject.GetPanelSSComponent() != null)
		{
			AppBattleObject.GetPanelSSComponent().DisablePEMatchUp();
		}
		if (AppBattleObject.GetAutoButtonComponent() != null)
        {
			AppBattleObject.GetAutoButtonComponent().SetActiveAutoButton(false);
		}
		AppBattleObject.SetPlayerImageDiactive(true);
		AppBattleObject.GetEnemyUnitComponent().SetActive(true);

		AppBattleObject.SetPlayerImageCutIn(false);
		AppBattleObject.GetWaveInfo().SetActive(true);
		m_state = eState.SetPhrase;
	}
	//------------------------------------------------------------
	//	更新
	//------------------------------------------------------------
	public override void Execution()
	{
		base.Execution();

		if (ChkRetireSelect())
			return;

		if (ChkPauseMenu())
			return;

		switch (m_state)
		{
			case eState.SetMatchUp:
                {
                    // With a panel component, the player and enemy images are hidden, the player
                    // cut-in is shown, and the state waits in PlayMatchUp for PlayEnd.
                    if (AppBattleObject.GetPanelSSComponent() != null)
                    {
                        AppBattleObject.GetPanelSSComponent().CreatePEMatchUp();
                        AppBattleObject.GetPanelSSComponent().PlayPEMatchUp(this.PlayEnd);
                        AppBattleObject.SetPlayerImageDiactive(false);
                        AppBattleObject.GetEnemyUnitComponent().SetActive(false);

                        AppBattleObject.SetPlayerImageCutIn(true);
                        AppBattleObject.GetWaveInfo().SetActive(false);
                        m_state = eState.PlayMatchUp;

                        // A voice is played only when one exists for the main unit's master data.
                        var matchUpVoiceSound = AppBattleObject.GetVoiceData(AppAssetBundleManager.eVoiceType.ProcessStart, AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
                        if (matchUpVoiceSound != null)
                        {
                            aeSoundManager.GetVoice().Play(matchUpVoiceSound);
                        }
                    }
                    else
                    {
                        PlayEnd();
                    }
                }
				break;
			// Waits for the PlayEnd callback.
			case eState.PlayMatchUp:
				break;
			case eState.SetPhrase:
				if (AppBattleObject.GetPanelSSComponent() != null)
                {
					AppBattleObject.GetPanelSSComponent().CreateProcessStart();
					AppBattleObject.GetPanelSSComponent().PlayProcessStart(this.ProcessPlayEnd);
					m_playing = true;
				}
				else
                {
					m_playing = false;
				}
				// Chains with a value above zero are forced visible again after
				// InitializeExecution hid them.
				if (AppBattleObject.GetExcellentChain() != null && AppBattleObject.GetExcellentChain().GetVal() > 0)
				{
					AppBattleObject.GetExcellentChain().SetForceActive(true);
				}
				if (AppBattleObject.GetGoodChain() != null && AppBattleObject.GetGoodChain().GetVal() > 0)
				{
					AppBattleObject.GetGoodChain().SetForceActive(true);
				}
				m_phrase_controller.StartMeshPathAppear();
				m_enemy_phrase_controller.StartMeshPathAppear();
                aeGameObject.SetActive(AppBattleObject.GetPlayerScoreObject(), true);
                aeGameObject.SetActive(AppBattleObject.GetEnemyScoreObject(), true);
                m_state = eState.SetProcess;
				break;
			// Moves on after one frame; the guide's first mode is set only if the mesh path has
			// already appeared.
			case eState.SetProcess:
				m_state = eState.SetCookEffect;
				if (m_phrase_controller.IsMeshPathAppearComplete())
				{
					m_phrase_controller.SetGuideActive(true, true, false);
				}
				break;
			case eState.SetCookEffect:
				// Waits for the player's mesh path to appear, then forces both sides to finish
				// appearing and switches the guide mode.
				if (m_phrase_controller.IsMeshPathAppearComplete())
				{
					m_phrase_controller.MeshPathAppearSkip();
					m_enemy_phrase_controller.MeshPathAppearSkip();
					m_phrase_controller.SetGuideActive(true, false, true);
					m_state = eState.PlayCookEffect;
				}
				break;
			case eState.PlayCookEffect:
				// Leaves for Skill only when the guide is idling and the process-start animation
				// has ended or never played.
				if (m_phrase_controller.IsGuideIdling() && !m_playing)
				{
					if (AppBattleObject.GetPanelSSComponent() != null)
					{
						AppBattleObject.GetPanelSSComponent().SetActiveProcessStart(false);
					}
					RequestChangeSection((int)AppBattleSectionController.eSection.Skill);
				}
				break;
		}
	}

	private void ProcessPlayEnd()
	{
		m_playing = false;
	}

	//------------------------------------------------------------
	//	スキップ
	//------------------------------------------------------------
	public override bool OnSkipBattle()
	{
		// Passes false as the player-complete argument, and the skip is always reported as
		// handled.
		AppBattleRackPhraseController.SkipBattle(false, true);

		return true;
	}
}
