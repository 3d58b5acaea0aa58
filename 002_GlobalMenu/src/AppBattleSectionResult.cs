/// <summary>
/// Shows the battle result screen and waits for it to finish. On entry it stops the panel fade and
/// switches the BGM to the result track. It then starts the result component and shows its object.
/// It also hides the battle HUD: units, tension, fever gauge, wave info, enemy unit and both score
/// objects. Each frame it polls the result component to choose the exit section.
/// </summary>
public class AppBattleSectionResult : AppBattleSectionBase
{
	public AppBattleSectionResult()
	{
	}

	public override void InitializeExecution()
	{
		base.InitializeExecution();
		AppBattleObject.GetPanelSSComponent().SetFadeActive(false);
		string str = aeSoundFileName.eList.BGMBtlResult.ToString();
		aeSound.aeSoundGroupBGM bgm = aeSoundManager.GetBGM();
		aeSound.aeSoundData soundData = AppBattleResource.GetSoundData(str);
		bgm.ChangePlay(soundData, 0.1f);
		AppBattleObject.GetResultComponent().Initialize();
		AppBattleObject.GetResultComponent().PlayStart();
		UnityEngine.GameObject resultObject = AppBattleObject.GetResultObject();
		aeGameObject.SetActive(resultObject, true);
		AppBattleObject.GetUnitController().SetUnitActive(false);
		UnityEngine.GameObject playerTensionObject = AppBattleObject.GetPlayerTensionObject();
		aeGameObject.SetActive(playerTensionObject, false);
		AppBattleObject.SetDeactivePlayerFeverGauge();
		AppBattleObject.GetWaveInfo().SetActive(false);
		AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(false);
		UnityEngine.GameObject playerScoreObject = AppBattleObject.GetPlayerScoreObject();
		aeGameObject.SetActive(playerScoreObject, false);
		UnityEngine.GameObject enemyScoreObject = AppBattleObject.GetEnemyScoreObject();
		aeGameObject.SetActive(enemyScoreObject, false);
	}

	public override void Execution()
	{
		base.Execution();
		// The checks run in this order, so a maintenance flag wins over end, and end wins over
		// disk-full; while none is set the section stays.
		if (AppBattleObject.GetResultComponent().IsMaintenance())
		{
			this.RequestChangeSection((int)AppBattleSectionController.eSection.ExitMaintenance);
		}
		else if (AppBattleObject.GetResultComponent().IsEnd())
		{
			// Only the normal end hides the result object before leaving.
			UnityEngine.GameObject resultObject = AppBattleObject.GetResultObject();
			aeGameObject.SetActive(resultObject, false);
			this.RequestChangeSection((int)AppBattleSectionController.eSection.Exit);
		}
		else if (AppBattleObject.GetResultComponent().IsDiskFull())
		{
			this.RequestChangeSection((int)AppBattleSectionController.eSection.ExitDiskFull);
		}
	}
}
