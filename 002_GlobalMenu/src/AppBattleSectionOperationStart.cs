//================================================================================
//	インクルード
//================================================================================
using UnityEngine;

//================================================================================
//	クラス
//================================================================================
public class AppBattleSectionOperationStart : AppBattleSectionBase
{
	//============================================================
	//	定数
	//============================================================
	private const float DEF_SEC_SPEED				= 128.0f;	
	private const float DEF_ALLOW					= 0.45f;	

	/// <summary>
	/// States of the Execution step machine, stored as an int in m_rno; PhraseView only forwards to
	/// PlayReadyGo.
	/// </summary>
	private enum eState
    {
		PhraseView,
		PlayReadyGo,
		PlayingReadyGo,
		NextSection
    };

	
	private AppBattleRackPhraseController		m_phrase_controller;
	private int m_rno;

	//------------------------------------------------------------
	//	更新処理の実行
	//------------------------------------------------------------
	public override void InitializeExecution()
	{
		base.InitializeExecution();

		m_phrase_controller = AppBattleObject.GetRackPhraseController();
		// Starts at PlayReadyGo, so PhraseView is passed over.
		m_rno = (int)eState.PlayReadyGo;
		AppBattleUnit unit = AppBattleObject.GetUnitController().GetMainUnit();
		if (unit != null)
        {
			// The tension gauge is set from the main unit's current tension rate only when a main
			// unit exists.
			AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(unit.GetTensionRate(), false);
		}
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
		if (m_phrase_controller != null)
		{
			m_phrase_controller = null;
		}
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

		switch (m_rno)
		{
			case (int)eState.PhraseView:
				m_rno = (int)eState.PlayReadyGo;
				break;
			case (int)eState.PlayReadyGo:
				// The Ready-Go animation plays only for the first process (index 0) and only when
				// the panel component exists; later processes go straight to the Operation
				// section.
				if (AppBattleData.GetProcessIndex() == 0 && AppBattleObject.GetPanelSSComponent() != null)
				{
					AppBattleObject.GetPanelSSComponent().CreateReadyGo();
					AppBattleObject.GetPanelSSComponent().PlayReadyGo(this.PlayEnd);
					m_rno = (int)eState.PlayingReadyGo;
				}
				else
					m_rno = (int)eState.NextSection;
				break;
			case (int)eState.PlayingReadyGo:
				// 再生待ち
				break;
			case (int)eState.NextSection:
				// Requested on every frame in this state until the section actually changes.
				RequestChangeSection((int)AppBattleSectionController.eSection.Operation);
				break;
			default:
				break;
		}
    }

	/// <summary>
	/// Callback from the Ready-Go animation: releases it and lets the next Execution request the
	/// Operation section.
	/// </summary>
	private void PlayEnd()
    {
		if (AppBattleObject.GetPanelSSComponent() != null)
        {
			AppBattleObject.GetPanelSSComponent().ReleaseReadyGo();
        }
		m_rno = (int)eState.NextSection;
	}
	//------------------------------------------------------------
	//	スキップ
	//------------------------------------------------------------
	public override bool OnSkipBattle()
	{
		// Passes false as the player-complete argument, unlike the Operation section, which passes
		// its latched flag.
		AppBattleRackPhraseController.SkipBattle(false, true);

		return true;
	}
}
