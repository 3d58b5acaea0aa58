/*
 * Presents the cooking theme before the VS section. On entry it switches the BGM to the theme
 * track and starts at CreateExamierAppear. Execution creates and plays the examiner appearance,
 * whose end callback leads to the cook theme view. That view's end callback goes to
 * ReleaseCookThemeView, or in the tutorial first to page set 11. The release step clears both
 * views, resets the main unit's tension, hides the tension and fever gauges, prepares VS and
 * changes to the VS section. An effect skip jumps straight to the end of the theme view.
 */
using UnityEngine;

public class AppBattleSectionTheme : AppBattleSectionBase
{
	/// <summary>
	/// Sender name for the request posted to the VS section when effects are skipped.
	/// </summary>
	public const string REQUEST_NAME = "AppBattleSectionTheme";

	private AppBattleSectionTheme.eState m_state;

	public AppBattleSectionTheme()
	{
	}

	public override void InitializeExecution()
	{
		base.InitializeExecution();
		string str = aeSoundFileName.eList.BGMThemeShow.ToString();
		aeSound.aeSoundGroupBGM bgm = aeSoundManager.GetBGM();
		aeSound.aeSoundData soundData = AppBattleResource.GetSoundData(str);
		bgm.ChangePlay(soundData, 0.1f);
		this.m_state = AppBattleSectionTheme.eState.CreateExamierAppear;
	}

	public override void Execution()
	{
		// Runs before the switch, so after a skip the release or tutorial step runs in the same
		// frame; those two states are excluded so the jump is not taken again while releasing or
		// while a tutorial page shows.
		if (AppBattleObject.IsEffectSkip() && this.m_state != AppBattleSectionTheme.eState.ReleaseCookThemeView && this.m_state != AppBattleSectionTheme.eState.TutorialView)
		{
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().ReleaseExaminerAppear();
				AppBattleObject.GetPanelSSComponent().ReleaseCookThemeView();
			}
			AppRequestInfo instance = AppRequestInfo.Instance();
			string requestName = AppBattleSectionTheme.REQUEST_NAME;
			string str = "AppBattleSectionVS";
			int num = 1;
			object obj = null;
			// Posts value 1 from REQUEST_NAME to the receiver named AppBattleSectionVS.
			instance.Add(requestName, str, num, obj);
			this.CookThemePlayEnd();
		}
		base.Execution();
		switch (this.m_state)
		{
		case AppBattleSectionTheme.eState.CreateExamierAppear:
		{
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().CreateExaminerAppear();
			}
			this.m_state = AppBattleSectionTheme.eState.PlayExamierAppear;
			break;
		}
		case AppBattleSectionTheme.eState.PlayExamierAppear:
		{
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().PlayExaminerAppear(new AppModuleSSComponent.OnEnd(this.ExaminerAppearPlayEnd));
			}
			// Only the callback or an effect skip moves on from PlayingExamierAppear; without a
			// panel component no callback is registered.
			this.m_state = AppBattleSectionTheme.eState.PlayingExamierAppear;
			break;
		}
		case AppBattleSectionTheme.eState.PlayingExamierAppear:
		{
			break;
		}
		case AppBattleSectionTheme.eState.CreateCookThemeView:
		{
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().CreateCookThemeView();
				AppBattleObject.GetPanelSSComponent().PlayCookThemeView(new AppModuleSSComponent.OnEnd(this.CookThemePlayEnd));
			}
			this.m_state = AppBattleSectionTheme.eState.PlayCookThemeView;
			break;
		}
		case AppBattleSectionTheme.eState.PlayCookThemeView:
		{
			// PlayCookThemeView lasts one frame; PlayingCookThemeView then releases the examiner
			// appearance every frame until CookThemePlayEnd fires.
			this.m_state = AppBattleSectionTheme.eState.PlayingCookThemeView;
			break;
		}
		case AppBattleSectionTheme.eState.PlayingCookThemeView:
		{
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().ReleaseExaminerAppear();
			}
			break;
		}
		case AppBattleSectionTheme.eState.TutorialCreate:
		{
			// Outside the tutorial, or with no pages in set 11, goes straight to release;
			// otherwise waits at TutorialView until ShowEndCallback.
			if (!AppBattleData.IsTutorial())
			{
				this.m_state = AppBattleSectionTheme.eState.ReleaseCookThemeView;
			}
			else
			{
				AppModuleTutorialAtlasLocation.Data[] tutorialImageDataArray = AppBattleObject.GetTutorialImageDataArray(11, 0);
				if (tutorialImageDataArray != null && tutorialImageDataArray.Length > 0)
				{
					this.m_state = AppBattleSectionTheme.eState.TutorialView;
					this.StartShowPage(tutorialImageDataArray, new AppModuleTutorial.OnEndCallBack(this.ShowEndCallback), "ScaleStart", true);
				}
				else
				{
					this.m_state = AppBattleSectionTheme.eState.ReleaseCookThemeView;
				}
			}
			break;
		}
		case AppBattleSectionTheme.eState.TutorialView:
		{
			break;
		}
		case AppBattleSectionTheme.eState.ReleaseCookThemeView:
		{
			if (AppBattleObject.GetPanelSSComponent() != null)
			{
				AppBattleObject.GetPanelSSComponent().ReleaseExaminerAppear();
				AppBattleObject.GetPanelSSComponent().ReleaseCookThemeView();
			}
			AppBattleData.ChangeCharacterInCoopBattle(false);
			AppBattleObject.GetUnitController().GetMainUnit().ResetTension();
			UnityEngine.GameObject playerTensionObject = AppBattleObject.GetPlayerTensionObject();
			aeGameObject.SetActive(playerTensionObject, false);
			AppBattleObject.SetDeactivePlayerFeverGauge();
			AppBattleData.SetWaveGetItems();
			AppBattleData.PrepareVS();
			AppBattleObject.GetThemeComponent().SetExaminerInOperation();
			this.RequestChangeSection((int)AppBattleSectionController.eSection.VS);
			break;
		}
		}
	}

	private void ExaminerAppearPlayEnd()
	{
		this.m_state = AppBattleSectionTheme.eState.CreateCookThemeView;
	}

	private void CookThemePlayEnd()
	{
		if (!AppBattleData.IsTutorial())
		{
			this.m_state = AppBattleSectionTheme.eState.ReleaseCookThemeView;
		}
		else
		{
			this.m_state = AppBattleSectionTheme.eState.TutorialCreate;
		}
	}

	private void ShowEndCallback()
	{
		this.m_state = AppBattleSectionTheme.eState.ReleaseCookThemeView;
	}

	/// <summary>
	/// Shows the pages in Page view with the given animator and filter; call_back is handed to
	/// AppModuleTutorial.Show.
	/// </summary>
	private void StartShowPage(AppModuleTutorialAtlasLocation.Data[] image_array, AppModuleTutorial.OnEndCallBack call_back, string animator_name = "ScaleStart", bool use_filter = true)
	{
		AppModuleTutorial.stTutorialState sTutorialState = new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, animator_name, use_filter);
		AppModuleTutorial.Show(image_array, sTutorialState, call_back);
	}

	/// <summary>
	/// The tutorial states sit after ReleaseCookThemeView in the list but run before it when
	/// reached through CookThemePlayEnd.
	/// </summary>
	private enum eState
	{
		CreateExamierAppear,
		PlayExamierAppear,
		PlayingExamierAppear,
		CreateCookThemeView,
		PlayCookThemeView,
		PlayingCookThemeView,
		ReleaseCookThemeView,
		TutorialCreate,
		TutorialView
	}
}
