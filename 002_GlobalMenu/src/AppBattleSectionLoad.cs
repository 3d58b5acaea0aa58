/*
 * Loads a battle and decides where it resumes. Initialize creates the battle resource set and
 * clears the resume location. InitializeExecution starts a coroutine that reads the saved resume
 * data and creates the battle components, yielding between most steps to spread the work over
 * frames. Execution runs repeatedly; once the coroutine has finished and the asynchronous loads
 * report done, it requests the next section. The resume location in m_location is the shared
 * state: it picks which components are restored, how the screen is set up and which section comes
 * next.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sequence of the battle.init phase
/// </summary>
public class AppBattleSectionLoad : AppBattleSectionBase
{
	////////////////////////////////////////////////////////////////
	// variable:
	////////////////////////////////////////////////////////////////
    private aeCoroutine                       m_coroutine;            // Test wait coroutine
	/// <summary>
	/// Resume point of this battle. It is reset to None in Initialize, replaced by the saved value
	/// early in the coroutine, and read by Execution and the demo checks. Execution returns early
	/// while the coroutine is still running, so those checks only see the loaded value.
	/// </summary>
	private AppBattleResumeDataContainer.eResumeLocation m_location;
    ////////////////////////////////////////////////////////////////
    // mthod:
    ////////////////////////////////////////////////////////////////
    public AppBattleSectionLoad()
    {
    }

    /// <summary>Method to call when initial</summary>
    public override void Initialize()
    {
        base.Initialize();

        // Generating VS prefab, etc.
        AppBattleObject.CreateBattleResource();

		// Reset here so a section reused for a new load starts from a fresh battle until the
		// resume data is read.
		m_location = AppBattleResumeDataContainer.eResumeLocation.None;
    }

    /// <summary>Method to call when you start</summary>
    public override void InitializeExecution()
    {
        // The coroutine handle is kept so Execution can poll it for the end or an abort, then
        // delete it.
        base.InitializeExecution();

        //Start execution
        m_coroutine = aeCoroutine.Execution(this.InitializeCoroutine(), false);
    }

    /// <summary>Method called out when</summary>
    public override void Dispose()
    {
        base.Dispose();
    }
    
    ////////////////////////////////////////////////////////////////
    // private method:
    ////////////////////////////////////////////////////////////////
    /// <summary>Load coroutine that transitions to the battle scene</summary>
    private IEnumerator InitializeCoroutine()
    {
		// Time budget per frame for the master data loops below: half of one frame at the target
		// rate. For example, at 60 fps this is 1/60 * 0.5, about 0.0083 s. A rate of 0 makes the
		// float division give infinity, so those loops would then never yield part way.
		float limit_time = 1.0f / (float)aeUnityEngine.aeApplication.GetTargetFrameRate() * 0.5f;
		// Initialize (to be placed in the correct position) data of each battle
		AppBattleData.Initialize();
		aeJson.aeJsonData json;
		// The json filled here is kept until ReflectResumeData, which only runs for the mid-battle
		// resume locations. The location returned drives the rest of the coroutine and Execution.
		m_location = AppBattleData.LoadResumeData(out json);
		// Returning 0 ends this step; the coroutine continues on its next step, so each block of
		// creation work lands in its own step.
		yield return 0;

		//BattleResource Load
		AppBattleObject.BattleResourceLoad(m_location);

		// Quest reward items are set up only when the battle starts fresh (None or Start). A
		// resumed battle skips this step.
		switch(m_location){
		case AppBattleResumeDataContainer.eResumeLocation.None:
		case AppBattleResumeDataContainer.eResumeLocation.Start:
			AppBattleData.SetQuestGetItems();
			yield return 0;
			break;
		}

		//Generation of BGMComponent
        AppBattleObject.CreateSound(m_location);
		yield return 0;

		// Character Generation Component
        AppBattleObject.CreateUnitController();
		yield return 0;

		// The background animation, dish and examiner are created with the resume location, so
		// they can be built to match the point where the battle resumes.
		AppBattleObject.CreateBGAnimation(m_location);
		yield return 0;

        AppBattleObject.CreateEnemyUnitController();
		yield return 0;

        AppBattleObject.CreateBG();
		yield return 0;

        AppBattleObject.CreateDish(m_location);
		yield return 0;

        AppBattleObject.CreateExaminer(m_location);
		yield return 0;

		AppBattleObject.CreatePiece();
		yield return 0;

        AppBattleObject.CreateCard();
		yield return 0;

		AppBattleObject.RequestVoice();
		yield return 0;

		// Generation of tutorial management components
		if(AppBattleData.IsTutorial()){
			AppBattleObject.CreateTutorialData();
		}
		// This yield happens whether or not tutorial data was created, so the step count stays the
		// same either way.
		yield return 0;

        //RenewalTutorial
        if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st"))
        {
            //Showing search progress dialog
            AppMessageBox.ShowIndicator(
                AppAssetBundleManager.GetInstance().GetCurrentNum() + AppBattleObject.GetResouceLoadNum(),
                AppAssetBundleManager.GetInstance().GetMaxCount() + AppBattleObject.GetResouceLoadMax(),
                AppAssetBundleManager.GetInstance().GetProgress(),
                new AppMessageBox.stBoxState("ScaleStart", true));
        }

		// Generation of Rack-related components
		AppBattleObject.CreateRackGenerator();
		// From here several cores are created back to back without yielding, until the yield after
		// the rack core.
		yield return 0;

		// Generation of the random input
		AppBattleObject.CreateRandom();

		// Core of the effect generated
		AppBattleObject.CreateEffectObject();

		// Core of the line generated
		AppBattleObject.CreateLineObject();

        // Core of the rack generates
        AppBattleObject.CreateRackObject();
		yield return 0;

		// Chain generation 
		AppBattleObject.CreateGoodChain();
		// Both chain objects are created in the same step; the WaveResult resume later hides them.
		AppBattleObject.CreateExcellentChain();

		// Generation of the menu
		AppBattleObject.CreateMenuController();
		// The menu controller is created here but initialized only after the rest of the UI below
		// exists.
		yield return 0;

		// Generation of demo
		if(this.IsNecessaryStartDemo() == true){
			// The start demo is built only for fresh starts (None or Start) and the end demo only
			// for the DemoEnd location. Execution checks the matching load flags with the same two
			// tests.
			AppBattleObject.CreateStartDemo();
			yield return 0;
		}
		if(this.IsNecessaryEndDemo() == true){
			AppBattleObject.CreateEndDemo();
			yield return 0;
		}

        // Generation of the score
		AppBattleObject.CreatePlayerScoreController();
		yield return 0;

		AppBattleObject.CreatePlayerGetScoreController();
		yield return 0;

		AppBattleObject.CreatePlayerTensionGaugeController();
		yield return 0;

		AppBattleObject.CreateEnemyScoreController();
		yield return 0;

		AppBattleObject.CreateSerifComponent();
		yield return 0;

        // Rack phrase produce the core of
        AppBattleObject.CreateRackPhraseController();
		yield return 0;

        AppBattleObject.CreateRackPhraseControllerForEnemy();
		yield return 0;

        AppBattleObject.CreateUIExaminer();

		// Initialize the menu
		AppBattleObject.GetMenuController().Initialize();

		// Start of the time-sliced master data loading. One timestamp is shared by the player and
		// enemy loops, so the budget carries over between them.
		float time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();
		AppBattleUnitController unit_ctrl;

		unit_ctrl = AppBattleObject.GetUnitController();
		if(unit_ctrl != null){
            // For each player unit, fetches its unit master and wavemsg master; empty slots (null
            // units) are skipped.
            for(int i = 0;i < unit_ctrl.GetUnitCount(); i++){
                AppBattleUnit unit = unit_ctrl.GetUnit(i);
                if(unit == null){
					continue;
				}

				// Load unit_N_master (for unit_graphic)
				AppUnitMasterData unit_master = AppBattleData.GetUnitMasterData(unit.GetUnitID());
				// Load unit_N_wavemsg_N_master
				AppWavemsgMasterData unit_wave_master = AppBattleData.GetUnitWavemsgMasterData(unit.GetUnitID());

				// Yields once more than limit_time has passed since the last yield, then restarts
				// the clock. This lets a long unit list spread over several frames instead of
				// stalling one.
				if(aeUnityEngine.aeTime.GetRealtimeSinceStartup() - time > limit_time){
					yield return 0;
					time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();
				}
			}

			// Loading the wave_N_master set for battle
			List<AppWaveMasterData> wave_masters = AppBattleData.GetWaveMasterData();
			if(wave_masters != null){
				foreach(AppWaveMasterData wave_master in wave_masters){
					// For each wave's cook theme, fetches every player unit's dish data for that
					// theme. For example, 3 waves and 2 units give 6 unit-dish lookups, with the
					// same time-slice check after each.
					int cooktheme_id = wave_master.GetCookthemeId();

					for(int i = 0;i < unit_ctrl.GetUnitCount();i++){
						AppBattleUnit unit = unit_ctrl.GetUnit(i);
						if(unit == null){
							continue;
						}
						// Load to unit_N_dish_N_master (for operation inputs)
						AppUnitDishMasterData unit_dish_master = AppBattleData.GetUnitDishMasterData(unit.GetUnitID(), cooktheme_id);
						// Load dish_N_master (for the food name)
						if(unit_dish_master != null){
							// The dish master is looked up only when the unit has dish data for
							// this cook theme.
							int dish_id = unit_dish_master.GetDishId();
							AppDishMasterData dish_master = AppBattleData.GetDishMasterData(dish_id);
						}

						if(aeUnityEngine.aeTime.GetRealtimeSinceStartup() - time > limit_time){
							yield return 0;
							time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();
						}
					}
				}
			}
		}

		// The same loading pass is repeated for the enemy unit controller, using the same
		// `unit_ctrl` variable and the running timestamp.
		unit_ctrl = AppBattleObject.GetEnemyUnitController();
		if(unit_ctrl != null){
            for(int i = 0;i < unit_ctrl.GetUnitCount(); i++){
                AppBattleUnit unit = unit_ctrl.GetUnit(i);
                if(unit == null){
					continue;
				}

				// Load unit_N_master (for unit_graphic)
				AppUnitMasterData unit_master = AppBattleData.GetUnitMasterData(unit.GetUnitID());
				// Load unit_N_wavemsg_N_master
				AppWavemsgMasterData unit_wave_master = AppBattleData.GetUnitWavemsgMasterData(unit.GetUnitID());

				if(aeUnityEngine.aeTime.GetRealtimeSinceStartup() - time > limit_time){
					yield return 0;
					time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();
				}
			}

			// Loading the wave_N_master set for battle
			List<AppWaveMasterData> wave_masters = AppBattleData.GetWaveMasterData();
			if(wave_masters != null){
				foreach(AppWaveMasterData wave_master in wave_masters){
					int cooktheme_id = wave_master.GetCookthemeId();

					for(int i = 0;i < unit_ctrl.GetUnitCount(); i ++){
						AppBattleUnit unit = unit_ctrl.GetUnit(i);
						if(unit == null){
							continue;
						}
						// Load to unit_N_dish_N_master (for operation inputs)
						AppUnitDishMasterData unit_dish_master = AppBattleData.GetUnitDishMasterData(unit.GetUnitID(), cooktheme_id);
						// Load dish_N_master (for the food name)
						if(unit_dish_master != null){
							int dish_id = unit_dish_master.GetDishId();
							AppDishMasterData dish_master = AppBattleData.GetDishMasterData(dish_id);
						}

						if(aeUnityEngine.aeTime.GetRealtimeSinceStartup() - time > limit_time){
							yield return 0;
							time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();
						}
					}
				}
			}
		}

        // Parameter initial value was determined open character if not the rotation of a cookingsystem
        AppBattleObject.GetUnitController().ResetBattle();

		// Clears the HTTP-error resume flag by default. Only the WaveResultOfError location sets
		// it back to true further down.
		AppBattleObject.GetWaveResultComponent().SetResumueOfHttpError(false);
		yield return 0;

		// Memory extraction FEVER prevent jam
		AppBattleObject.GetPanelSSComponent().CreateFever();
		// The fever displays are created, played and then stopped, each in its own step. After
		// this they exist but are stopped. Operation-type resumes replay Fevering only if fever
		// time remains.
		AppBattleObject.GetPanelSSComponent().CreateFevering();
		yield return 0;

		// FEVER play token
		AppBattleObject.GetPanelSSComponent().PlayFever(null);
		AppBattleObject.GetPanelSSComponent().PlayFevering(AppBattleSSViewComponent.eFeverType.Fever, null);
		yield return 0;

		// FEVER stop token
		AppBattleObject.GetPanelSSComponent().StopFever();
		AppBattleObject.GetPanelSSComponent().StopFevering();
		yield return 0;

		// Sets up the screen by resume location. Fresh starts hide the player and enemy images.
		// Mid-battle locations wait for the units and restore state from the json. Result opens
		// the result screen. DemoEnd has no case here, so it goes straight to the background wait.
		switch(m_location){
		case AppBattleResumeDataContainer.eResumeLocation.None:
		case AppBattleResumeDataContainer.eResumeLocation.Start:
			AppBattleObject.SetPlayerImageDiactive(false);
			AppBattleObject.GetEnemyUnitComponent().SetActive(false);
			// The co-op character change runs only for Start, not for None.
			if( AppBattleData.IsCoopBattle() && m_location == AppBattleResumeDataContainer.eResumeLocation.Start ){
				AppBattleData.ChangeCharacterInCoopBattle(false);
			}
			break;
		case AppBattleResumeDataContainer.eResumeLocation.ProcessStart:
		case AppBattleResumeDataContainer.eResumeLocation.PostSkill:
		case AppBattleResumeDataContainer.eResumeLocation.Operation:
		case AppBattleResumeDataContainer.eResumeLocation.WaveResult:
		case AppBattleResumeDataContainer.eResumeLocation.WaveResultOfError:
		case AppBattleResumeDataContainer.eResumeLocation.VS:
		case AppBattleResumeDataContainer.eResumeLocation.Continue:
			// Blocks until neither unit controller reports loading; there is no timeout, so a
			// controller stuck loading holds the coroutine here.
			while(true){
				if( !AppBattleObject.GetUnitController().IsLoading() && !AppBattleObject.GetEnemyUnitController().IsLoading() ){
					break;
				}
				yield return 0;
			}
			if( AppBattleData.IsCoopBattle() ){
				// The argument is true for every resume location in this branch except Continue
				// and VS. For example, co-op Operation passes true and co-op VS passes false.
				AppBattleData.ChangeCharacterInCoopBattle(m_location != AppBattleResumeDataContainer.eResumeLocation.Continue
															&& m_location != AppBattleResumeDataContainer.eResumeLocation.VS);
			}
			// Resume data is applied only after both unit controllers have finished loading, and
			// before the selected unit index is read for the battle image.
			AppBattleData.ReflectResumeData(json);

			AppBattleObject.GetEnemyUnitComponent().SetImage();
			AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(true);

			AppBattleObject.GetUnitController().SetBattleImg(AppBattleData.GetSelectUnitIndex());
			{
				AppBattleRackPhraseController pl_ctrl = AppBattleObject.GetRackPhraseController();
				AppBattleRackPhraseController em_ctrl = AppBattleObject.GetRackPhraseControllerForEnemy();
				// The wait for phrase loading runs only when both rack phrase controllers exist;
				// if either is missing, the wait is skipped.
				if( pl_ctrl != null && em_ctrl != null ){
					while(true){
						if( pl_ctrl.IsLoadComplete() && em_ctrl.IsLoadComplete() ){
							break;
						}
						yield return 0;
					}
				}
			}
			if( AppBattleObject.GetSkipButtonComponent() != null ){
				AppBattleObject.GetSkipButtonComponent().HideSkipButton();
			}

			AppBattleObject.GetWaveInfo().Setup();
			AppBattleObject.SetPlayerImage();
			AppBattleData.PrepareVS();

			// After the post-wave-start play, one step passes before the unit animators are
			// skipped to their end state.
			AppBattleObject.PlayPostWaveStart();
			yield return 0;

			AppBattleObject.SkipUnitAnimator();
			switch(m_location){
			case AppBattleResumeDataContainer.eResumeLocation.ProcessStart:
                // For a ProcessStart resume, the cut-in setup is applied outside the tutorial, and
                // inside it only from wave index 2. For example, a tutorial at wave 1 keeps the
                // current images.
                if (!AppBattleData.IsTutorial() || AppBattleData.GetWaveIndex() >= 2)
                {
                    AppBattleObject.SetPlayerImageCutIn(true);
                    AppBattleObject.SetPlayerImageDiactive(false);
                    AppBattleObject.GetEnemyUnitComponent().SetActive(false);
                }
				break;
			}

			// Both sides are put on the saved process index so player and enemy stay in step.
			int process_no = AppBattleData.GetProcessIndex();
			AppBattleObject.GetUnitController().SetProcessNo(process_no);
			AppBattleObject.GetEnemyUnitController().SetProcessNo(process_no);

			// The tension gauge shows for in-process resumes. VS and Continue hide the gauge,
			// fever gauge, wave info, score and unit images; outside the tutorial they enable the
			// menu button.
			switch(m_location){
			case AppBattleResumeDataContainer.eResumeLocation.ProcessStart:
			case AppBattleResumeDataContainer.eResumeLocation.PostSkill:
			case AppBattleResumeDataContainer.eResumeLocation.Operation:
				aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), true);
				break;
			case AppBattleResumeDataContainer.eResumeLocation.VS:
			case AppBattleResumeDataContainer.eResumeLocation.Continue:
				// Only Continue also resets the rule and data continue state; VS skips that step.
				if(m_location == AppBattleResumeDataContainer.eResumeLocation.Continue){
					AppBattleRule.OnContinue();
					AppBattleData.OnContinue();
				}
				aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), false);
				AppBattleObject.SetDeactivePlayerFeverGauge();
				AppBattleObject.GetWaveInfo().SetActive(false);
				aeGameObject.SetActive(AppBattleObject.GetPlayerScoreObject(), false);
				AppBattleObject.GetUnitController().SetUnitActive(false);
				AppBattleObject.GetEnemyUnitComponent().SetImageActive(false);
				if(!AppBattleData.IsTutorial()){
					aeGameObject.SetActive(AppBattleObject.GetMenuButtonObject(), true);
					AppBattleObject.SetMenuButtonBoxColliderEnable(true);
				}

				AppBattleObject.GetThemeComponent().SetExaminerInOperation();
				break;
			}

			switch(m_location){
			case AppBattleResumeDataContainer.eResumeLocation.ProcessStart:
			case AppBattleResumeDataContainer.eResumeLocation.PostSkill:
			case AppBattleResumeDataContainer.eResumeLocation.Operation:
				AppBattleObject.GetThemeComponent().SetExaminerInOperation();
				AppBattleObject.GetPlayerScoreController().SetRandomMode(false);
				AppBattleObject.GetEnemyScoreController().SetRandomMode(false);
				if(!AppBattleData.IsTutorial()){
					aeGameObject.SetActive(AppBattleObject.GetMenuButtonObject(), true);
					AppBattleObject.SetMenuButtonBoxColliderEnable(true);
				}

				// The fever effect is replayed only if the current wave still has fever time left
				// (a value above 0).
				if(AppBattleData.GetWaveFeverRemainInGame(AppBattleData.GetWaveIndex()) > 0) {
					AppBattleObject.GetPanelSSComponent().PlayFevering(AppBattleSSViewComponent.eFeverType.Fever, null);
				}
				break;
			}

			// PostSkill and Operation get the same image and phrase setup.
			switch(m_location){
			case AppBattleResumeDataContainer.eResumeLocation.PostSkill:
				AppBattleObject.SetPlayerImageDiactive(true);
				AppBattleObject.GetEnemyUnitComponent().SetActive(true);
				AppBattleRackPhraseController.SetupPhraseDataInBattle(true, true);
				break;
			case AppBattleResumeDataContainer.eResumeLocation.Operation:
				AppBattleObject.SetPlayerImageDiactive(true);
				AppBattleObject.GetEnemyUnitComponent().SetActive(true);
				AppBattleRackPhraseController.SetupPhraseDataInBattle(true, true);
				break;
			}

			switch(m_location){
			case AppBattleResumeDataContainer.eResumeLocation.WaveResult:
			case AppBattleResumeDataContainer.eResumeLocation.WaveResultOfError:
				AppBattleObject.GetUnitComponent().SetPlayerImageActive(false);
				AppBattleObject.GetEnemyUnitComponent().SetImageActive(false);
				AppBattleObject.GetGoodChain().SetActive(false);
				AppBattleObject.GetExcellentChain().SetActive(false);
				AppBattleObject.GetThemeComponent().SetActiveExaminerIcon(true);
				// The HTTP-error flag becomes true only for the WaveResultOfError location.
				AppBattleObject.GetWaveResultComponent().SetResumueOfHttpError(m_location == AppBattleResumeDataContainer.eResumeLocation.WaveResultOfError);
				break;
			}
			// An Operation resume rebuilds the current process's phrases on both sides. The player
			// passes -1, and the enemy is timed with the player's long phrase time.
			if( m_location == AppBattleResumeDataContainer.eResumeLocation.Operation ){
				AppBattleRackPhraseController pl_ctrl = AppBattleObject.GetRackPhraseController();
				AppBattleRackPhraseController em_ctrl = AppBattleObject.GetRackPhraseControllerForEnemy();
				if(pl_ctrl != null && em_ctrl != null){
					// Restore the phrases of the current process
					pl_ctrl.SetupPhraseData(process_no, -1.0f, true);
					em_ctrl.SetupPhraseData(process_no, pl_ctrl.GetLongPhraseTime(), true);
					AppBattleUnit unit = AppBattleObject.GetUnitController().GetMainUnit();
					if(unit != null){
						AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount(unit.GetTensionRate(), false);
					}
					// One step passes between setting up the phrase data and skipping the mesh
					// appear.
					yield return 0;

					// The appear animation is skipped, then both sides start and resume. They are
					// halted right after so nothing advances until the point positions exist.
					pl_ctrl.MeshPathAppearSkip();
					em_ctrl.MeshPathAppearSkip();
					AppBattleObject.CreateCFComponent();
					pl_ctrl.PlayStart();
					pl_ctrl.ResumePhrase(null);
					em_ctrl.PlayStart();
					em_ctrl.ResumePhrase(null);
					pl_ctrl.SetHalt(true);
					em_ctrl.SetHalt(true);

					// Wait for the point positions to be created
					pl_ctrl.StartCreatePointPosition();
					// Waits with no timeout for the player's point positions. Both sides are then
					// unhalted and the cut-in is checked.
					while(true){
						if(pl_ctrl.IsCompleteCreatePointPosition()){
							break;
						}
						yield return 0;
					}
					pl_ctrl.SetHalt(false);
					em_ctrl.SetHalt(false);
					pl_ctrl.ChkCutIn();
				}
			}
			break;
		// A Result resume initializes and shows the result screen and hides the battle UI for both
		// sides.
		case AppBattleResumeDataContainer.eResumeLocation.Result:
			AppBattleObject.GetResultComponent().Initialize();
			aeGameObject.SetActive(AppBattleObject.GetResultObject(), true);
			AppBattleObject.GetUnitController().SetUnitActive(false);
			aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), false);
			AppBattleObject.SetDeactivePlayerFeverGauge();
			AppBattleObject.GetWaveInfo().SetActive(false);
			AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(false);
			aeGameObject.SetActive(AppBattleObject.GetPlayerScoreObject(), false);
			aeGameObject.SetActive(AppBattleObject.GetEnemyScoreObject(), false);
			break;
		}

		// Wait loading of background
		while(true){
			// Last wait for the background, for every resume location, before it is applied.
			// Execution checks the same flag again.
			if(AppBattleObject.IsLoadEndBG() == true){
				break;
			}
			yield return 0;
		}
		AppBattleObject.SetBg();
    }

    /// <summary>
    /// Runs on each call until the section changes. It refreshes the loading indicator, waits for
    /// the coroutine, then checks every load flag before choosing the next section.
    /// </summary>
    public override void Execution()
    {
        base.Execution();

		AppWindowIndicatorComponent indicator = AppMessageBox.GetIndicatorWindow();
		// When a loading indicator is open, each call shows the combined progress: asset bundle
		// counts plus battle resource counts, for both the current and the max value.
		if(indicator != null){
			// Ignore the next of update
			AppAssetBundleManager.GetInstance().SetDoNothingIndicatorFlag();
			// Turn on the loading message
			indicator.SwitchBuildText(true);
			// Set the proper loading message and prepare
			indicator.SetData(String.Empty, AppAssetBundleManager.GetInstance().GetCurrentNum() + AppBattleObject.GetResouceLoadNum(),
					AppAssetBundleManager.GetInstance().GetMaxCount() + AppBattleObject.GetResouceLoadMax(),
					AppAssetBundleManager.GetInstance().GetProgress());
		}

		// Check the status the end of coroutine start of data reading
		if(this.m_coroutine != null){
            // An ended or aborted coroutine is deleted and cleared, so later calls go straight to
            // the load checks.
            if(this.m_coroutine.IsEnd() == true || this.m_coroutine.IsAbort() == true){
                this.m_coroutine.Delete();
                this.m_coroutine = null;
            }else{
                // The load flags are not checked while the coroutine is still running.
                return;
            }
        }

        // Each demo term is true if that demo is not needed, or if it is needed and loaded. Every
        // other flag must also report done, including the background and the battle resource load.
        if( ((this.IsNecessaryStartDemo() == true && AppBattleObject.IsLoadEndStartDemo() == true) || this.IsNecessaryStartDemo() == false)
            && ((this.IsNecessaryEndDemo() == true && AppBattleObject.IsLoadEndEndDemo() == true) || this.IsNecessaryEndDemo() == false)
            && AppBattleObject.IsLoadEndBGAnimation() == true
            && AppBattleObject.IsLoadEndSound() == true 
			&& AppBattleObject.IsLoadEndDish() == true
			&& AppBattleObject.IsLoadEndExaminer() == true 
			&& AppBattleObject.IsLoadEndPiece() == true
			&& AppBattleObject.IsLoadEndCard() == true
			&& AppBattleObject.IsLoadEndExaminerActor() == true
			&& AppBattleObject.IsLoadEndTutorialData() == true
			&& AppBattleObject.IsLoadEndBG() == true
			&& AppBattleObject.IsBattleResourceLoadEnd() == true )
		{
			// Starts from DemoStart, falls back to Theme when no start demo exists, then lets the
			// resume location override. For example, PostSkill marks the skill section as a resume
			// and picks Skill.
			AppBattleSectionController.eSection section = AppBattleSectionController.eSection.DemoStart;

			AppBattleObject.BattleResourceLoadEnd();
			if(!AppBattleObject.IsExistStartDemo()){
				section = AppBattleSectionController.eSection.Theme;
			}
			switch(m_location){
			case AppBattleResumeDataContainer.eResumeLocation.None:
			case AppBattleResumeDataContainer.eResumeLocation.Start:
				break;
			case AppBattleResumeDataContainer.eResumeLocation.VS:
			case AppBattleResumeDataContainer.eResumeLocation.Continue:
				section = AppBattleSectionController.eSection.VS;
				break;
			case AppBattleResumeDataContainer.eResumeLocation.ProcessStart:
				section = AppBattleSectionController.eSection.ProcessStart;
				break;
			case AppBattleResumeDataContainer.eResumeLocation.PostSkill:
				AppBattleSectionSkill.SetResume();
				section = AppBattleSectionController.eSection.Skill;
				break;
			case AppBattleResumeDataContainer.eResumeLocation.Operation:
				section = AppBattleSectionController.eSection.Operation;
				break;
			case AppBattleResumeDataContainer.eResumeLocation.WaveResult:
			case AppBattleResumeDataContainer.eResumeLocation.WaveResultOfError:
				section = AppBattleSectionController.eSection.WaveResult;
				break;
			// A DemoEnd resume goes to the end demo only if one exists; otherwise it goes to
			// Result.
			case AppBattleResumeDataContainer.eResumeLocation.DemoEnd:
				if(AppBattleObject.IsExistEndDemo()){
					section = AppBattleSectionController.eSection.DemoEnd;
				}else{
					section = AppBattleSectionController.eSection.Result;
				}
				break;
			case AppBattleResumeDataContainer.eResumeLocation.Result:
				section = AppBattleSectionController.eSection.Result;
				break;
			}

			// The global menu, tips, indicator and dialogs are hidden for every target except the
			// two demo sections.
			switch(section){
			case AppBattleSectionController.eSection.DemoStart:
				break;
			case AppBattleSectionController.eSection.DemoEnd:
				break;
			default:
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilterAll();
				GlobalMenu.AppGlobalMenu.Instance().HideAll();
				// TIPS
				AppMessageBox.HideTips();
				// LOADING
				AppMessageBox.HideIndicator();
                // PURPOSE TIPS
                AppMessageBox.HidePurposeTips();
                // YES/NO
                AppMessageBox.Hide();
				break;
			}
            // Section change is requested once, after the full load check passes.
            base.RequestChangeSection((int)section);

			// The indicator text is switched back to normal after the change is requested, so the
			// next use shows the usual message.
			if(indicator != null){
				// Hide the loading message
				AppMessageBox.HideIndicator();
				// Says the normal loading message
				indicator.SwitchBuildText(false);
			}
        }
    }

	/// <summary>
	/// Only a fresh start (None or Start) needs the start demo.
	/// </summary>
	private bool IsNecessaryStartDemo()
	{
		switch(m_location){
		case AppBattleResumeDataContainer.eResumeLocation.None:
		case AppBattleResumeDataContainer.eResumeLocation.Start:
			return true;
		}
		return false;
	}
	/// <summary>
	/// Only the DemoEnd location needs the end demo.
	/// </summary>
	private bool IsNecessaryEndDemo()
	{
		switch(m_location){
		case AppBattleResumeDataContainer.eResumeLocation.DemoEnd:
			return true;
		}
		return false;
	}
}
