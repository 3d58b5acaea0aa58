//--------------------------------------------------------------------------------
//	インクルード
//--------------------------------------------------------------------------------
using UnityEngine;


//--------------------------------------------------------------------------------
//	クラス
//--------------------------------------------------------------------------------
public class AppBattleSectionProcessEnd : AppBattleSectionBase
{
	//============================================================
	//	定数
	//============================================================
	private enum eState
	{
		/// <summary>
		/// Nomal decides the next section; PrePlay, PrePlayIng and PreRelease play and then release
		/// the piece-drop preview before returning to Nomal.
		/// </summary>
		Nomal,
		PrePlay,
		PrePlayIng,
		PreRelease,
	}

	//============================================================
	//	変数
	//============================================================
	private eState	m_state;

	//------------------------------------------------------------
	//	更新処理の実行
	//------------------------------------------------------------
	public override void InitializeExecution()
	{
		base.InitializeExecution();
		// The starting state is chosen once per entry, and a successful random roll in it also
		// increments the piece-drop preview count.
		m_state = GetInitializeState();
	}

	//------------------------------------------------------------
	//	終了処理
	//------------------------------------------------------------
	public override void Terminate()
	{
		base.Terminate();
	}

	//------------------------------------------------------------
	//	破棄
	//------------------------------------------------------------
	public override void Dispose()
	{
		base.Dispose();
	}

	//------------------------------------------------------------
	//	更新
	//------------------------------------------------------------
	public override void Execution()
	{
		base.Execution();

		if (ChkRetireSelect()) return;

		// When effects are skipped, a pending or playing preview moves to PreRelease through
		// PlayEnd and is released in this same frame's switch.
		if (AppBattleObject.IsEffectSkip())
		{
			if (m_state == eState.PrePlay || m_state == eState.PrePlayIng)
			{
				PlayEnd();
			}
		}
		switch (m_state)
        {
			case eState.Nomal:
				// At the last process of a wave, a loss goes to Continue (RequestResult in PVP),
				// the last wave goes to RequestResult, and otherwise the next wave begins with the
				// Theme section.
				if (AppBattleData.IsLastProcessIndex())
				{
					AppBattleObject.GetUnitController().OnLastProcessEnd();
					AppBattleObject.GetEnemyUnitController().OnLastProcessEnd();
					if (AppBattleData.IsBattleLose())
					{
                        if (!AppBattleData.IsPVP())
                        {
                            RequestChangeSection((int)AppBattleSectionController.eSection.Continue);
                        }
                        else
                        {
                            RequestChangeSection((int)AppBattleSectionController.eSection.RequestResult);
                        }
                    }
					else if (AppBattleData.IsLastWaveIndex())
                    {
                        if (!AppBattleData.IsPVP())
                        {
                            RequestChangeSection((int)AppBattleSectionController.eSection.RequestResult);
                        }
                        else
                        {
                            RequestChangeSection((int)AppBattleSectionController.eSection.RequestResult);
                        }
					}
					else
					{
						AppBattleData.NextWaveIndex();	//	波の開始
						// The enemy main unit is switched using the wave index after it has been
						// advanced.
						AppBattleObject.GetEnemyUnitController().SetMainUnit(AppBattleData.GetWaveIndex());

						RequestChangeSection((int)AppBattleSectionController.eSection.Theme);
					}
				}
				else
				{
                    // While this tutorial is unfinished, its progress is set to 1 or 2 when the
                    // process index, already advanced by the Operation section, is 1 or 2.
                    if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.Ig"))
                    {
                        if (AppBattleData.GetProcessIndex() == 1)
                        {
                            AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.Ig", 1);
                        }
                        else if (AppBattleData.GetProcessIndex() == 2)
                        {
                            AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.Ig", 2);
                        }
                    }

                    AppBattleObject.GetUnitController().OnProcessEnd();
					AppBattleObject.GetEnemyUnitController().OnProcessEnd();
					// In coop battles the character is switched. Tension and fever count are
					// saved, tension is reset, the character changes, and then tension is restored
					// with FeverMode if fever remains and Confidence otherwise. Example: a fever
					// count of 0 gives Confidence, and 2 gives FeverMode.
					if (AppBattleData.IsCoopBattle())
					{
						float tension = AppBattleObject.GetUnitController().GetMainUnit().GetTension();
						int feverRemainCount = AppBattleObject.GetUnitController().GetMainUnit().GetFeverRemainCount();
						AppBattleObject.GetUnitController().GetMainUnit().ResetTension();

						AppBattleData.ChangeCharacterInCoopBattle(true);

						AppBattleUnitCondition.eCondition condition = feverRemainCount <= 0 ? AppBattleUnitCondition.eCondition.Confidence : AppBattleUnitCondition.eCondition.FeverMode;
						AppBattleObject.GetUnitController().GetMainUnit().ResumeTension(tension, condition, AppBattleUnitCondition.eCondition.Normal, feverRemainCount);
						AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(AppBattleObject.GetUnitController().GetMainUnit().GetTensionRate(), 1, false, false);
					}
					RequestChangeSection((int)AppBattleSectionController.eSection.ProcessStart);
				}
				break;
			// Plays the preview once with PlayEnd as its callback; PrePlayIng has no case, so it
			// waits for that callback.
			case eState.PrePlay:
				if (AppBattleObject.GetPanelSSComponent() != null)
                {
					AppBattleObject.GetPanelSSComponent().CreatePieceDropPre();
					AppBattleObject.GetPanelSSComponent().PlayPieceDropPre(this.PlayEnd);
					m_state = eState.PrePlayIng;
                } else
                {
					m_state = eState.Nomal;
                }
				break;
			case eState.PreRelease:
				if (AppBattleObject.GetPanelSSComponent() != null)
					AppBattleObject.GetPanelSSComponent().ReleasePieceDropPre();
				m_state = eState.Nomal;
				break;
        }
	}

	/// <summary>
	/// Decides on entry whether the piece-drop preview plays; it never plays at the last process
	/// index.
	/// </summary>
	private eState GetInitializeState()
    {
		eState ret = eState.Nomal;
		if (AppBattleData.IsLastProcessIndex() == false)
        {
			// One less than the stored index, because the index was advanced before this section;
			// a stored index of 2 gives 1, so a tutorial shows the preview after its second
			// process.
			int processIndex = AppBattleData.GetProcessIndex() - 1;
			if (AppBattleData.IsTutorial())
			{
				if (processIndex == 1)
					ret = eState.PrePlay;
			}
			else
			{
				AppWaveMasterData masterData = AppBattleData.GetCurrentWaveMasterData();

				bool bDropPieceInfo = false;
				// Any non-zero piece id in the wave master data allows the roll; null data or a
				// null array skip it.
				if (masterData != null && masterData.GetResPieceIds() != null)
                {
					for (int i = 0; i < masterData.GetResPieceIds().Length; i++)
					{
						if (masterData.GetResPieceIds()[i] != 0)
						{
							bDropPieceInfo = true;
							break;
						}
					}
				}
				if (bDropPieceInfo)
				{
					int waveIndex = AppBattleData.GetWaveIndex();
					// The rate is read from table entry set * 2 + processIndex, where set is 0
					// when IsPieceDrop holds for this wave and 1 otherwise. Example: set 1 with
					// processIndex 0 reads entry 2.
					int set = (AppBattleData.IsPieceDrop(waveIndex)) ? 0 : 1;
					int offs = set * 2 + processIndex;
					aeList<string> pieceDropInfo = AppModuleConstHelper.GetPieceDropPreInfo();
					// The roll is made only while the preview count is 0 or less, so a success
					// blocks later rolls unless the fixed setting below applies.
					bool bCheck = (AppBattleData.GetPieceDropPreCount() <= 0) ? true : false;
					// 設定テーブルで5つめに1が入っているとき固定で発生
					if (pieceDropInfo.GetCount() > 4 && pieceDropInfo[4] == "1")
					{
						bCheck = true;
					}
					if (bCheck)
					{
						// A missing entry gives rate 0, and the entry is parsed with the invariant
						// culture. The preview plays when the rate is at least the roll from
						// Next(100.0f); for example, a rate of 30 succeeds on any roll up to 30.
						float rate = (pieceDropInfo.GetCount() <= offs) ? 0.0f : float.Parse(pieceDropInfo[offs], System.Globalization.CultureInfo.InvariantCulture);
						float rand = AppBattleObject.GetRandom().Next(100.0f);
						if (rate >= rand)
						{
							AppBattleData.AddPieceDropPreCount();
							ret = eState.PrePlay;
						}
					}
				}
			}
		}

		return ret;
	}
	/// <summary>
	/// Callback for the preview animation and the effect-skip path: moves to PreRelease, which
	/// releases the preview and returns to Nomal.
	/// </summary>
	public void PlayEnd()
    {
		m_state = eState.PreRelease;
	}
}
