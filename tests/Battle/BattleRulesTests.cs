/*
 * xUnit tests that drive the battle classes directly, checking chain streaks, marker effects,
 * score and gauge easing, condition bands, skills, phrase and spline decoding, section flow and a
 * few menu pieces. Many tests build objects by hand and reach private fields or methods through
 * reflection, often through the Set helper in Tests.MenuA.BuyAgeErrWinTests. Because the classes
 * under test keep static state, each test unregisters or releases what it made, and tests that
 * replace statics put them back in a finally block.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using aeJson;

namespace Tests.Battle
{
	/// The battle keeps its state in statics (AppBattleObject, AppBattleData, the task manager), so
	/// these tests run one at a time.
	[CollectionDefinition("Battle", DisableParallelization = true)]
	public class BattleCollection
	{
	}

	/// <summary>
	/// Joining the collection defined above runs these tests one after another.
	/// </summary>
	[Collection("Battle")]
	public class BattleRulesTests
	{
		// ---- chain / combo ----

		[Fact]
		public void ChainInfo_StreaksFollowJudgements()
		{
			AppBattleRackPhraseController.stChainInfo chain = new AppBattleRackPhraseController.stChainInfo();
			// Clear starts the struct from zero counts before the streak is built.
			chain.Clear();
			chain.AddExcellentChain();
			chain.AddExcellentChain();
			Assert.Equal(2, chain.GetExcellentChainCount());
			// Each excellent also counts as a good, so two excellents give two of each.
			Assert.Equal(2, chain.GetGoodChainCount());

			// A good breaks the excellent streak only.
			chain.AddGoodChain();
			Assert.Equal(0, chain.GetExcellentChainCount());
			Assert.Equal(3, chain.GetGoodChainCount());

			// A miss breaks both; the best streaks stay.
			chain.AddMissChain();
			Assert.Equal(0, chain.GetGoodChainCount());
			Assert.Equal(1, chain.GetMissChainCount());
			Assert.Equal(2, chain.GetExcellentChainMaxCount());
			Assert.Equal(3, chain.GetGoodChainMaxCount());

			chain.ResetChain();
			Assert.Equal(0, chain.GetMissChainCount());
			Assert.Equal(3, chain.GetGoodChainMaxCount());
		}

		/// <summary>
		/// Builds a counter with two digit children and stores it in AppBattleObject's static field
		/// of the given name, so AppBattleObject's getters return it. Callers must release it
		/// afterwards.
		/// </summary>
		private static T Chain<T>(string field) where T : AppBattleChain, new()
		{
			GameObject gauge = new GameObject(field);
			GameObject[] digits = { new GameObject("d0"), new GameObject("d1") };
			aeGameObject.AddChild(gauge, digits[0]);
			aeGameObject.AddChild(gauge, digits[1]);
			T chain = new T();
			chain.Create(digits, 0.5f, false, "n", aeSpeedRate.eType.BATTLE);
			Tests.MenuA.BuyAgeErrWinTests.Set<AppBattleObject>(null, field, chain);
			return chain;
		}

		[Fact]
		public void IntegrityEffect_AChainMissWhileTheArrivedMarkerFadesReleasesItsEffectOnce()
		{
			AppBattleChain good = Chain<AppBattleChain>("m_good_chain");
			// StartMove reads both counters' positions, so the excellent counter is installed too,
			// even though only the good one is checked.
			Chain<AppBattleExcellentChain>("m_excellent_chain");
			AppBattleRackIntegrityEffect effect = new AppBattleRackIntegrityEffect();
			effect.Create();
			effect.StartMove(good.GetChainIndex(), new Vector3(-300f, -200f, 0f));

			// Each Execution is one frame of StateMove; the loop stops as soon as arrival adds 1
			// to the counter, with 300 frames as the limit.
			for (int i = 0; i < 300 && good.GetVal() == 0; i++) {
				effect.Execution();
			}
			Assert.Equal(1, good.GetVal());		// arrived: counted and its effect released
			// On arrival the marker moves to its fade phase but stays in Move, so IsUsed is still
			// true.
			Assert.True(effect.IsUsed());		// still fading

			good.SetMiss();
			// StateMove checks the chain only in phase 0, so a miss during the fade cannot call
			// SubEffect a second time, and the count stays at 0 rather than going below it.
			effect.Execution();

			// m_effect_count is private, so it is read through reflection.
			FieldInfo count = typeof(AppBattleChain).GetField("m_effect_count", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.Equal(0, (int)count.GetValue(good));
			effect.UnRegist();
			effect.Dispose();
			AppBattleObject.ReleaseGoodChain();
			AppBattleObject.ReleaseExcellentChain();
		}

		[Fact]
		public void Chain_WithOneDigitShowsItsCounter()
		{
			GameObject gauge = new GameObject("gauge");
			GameObject digit = new GameObject("d0");
			aeGameObject.AddChild(gauge, digit);
			// The gauge starts inactive so the test can see SetVal turn it back on with a single
			// digit.
			gauge.SetActive(false);
			AppBattleChain chain = new AppBattleChain();
			chain.Create(new[] { digit }, 0.5f, false, "n", aeSpeedRate.eType.BATTLE);

			chain.SetVal(1);

			Assert.True(gauge.activeSelf);
			chain.UnRegist();
		}

		// ---- score ----

		[Fact]
		public void Score_CountsUpToTheAddedTotalAndDrawsItsDigits()
		{
			aeSoundManager.Release();			// another test's frame loop may have dropped its objects
			GameObject[] digits = { new GameObject("d0"), new GameObject("d1"), new GameObject("d2"), new GameObject("d3") };
			AppBattleScore score = new AppBattleScore();
			score.Create(digits, 0.5f, false, "n", aeSpeedRate.eType.NORMAL);

			score.AddScore(120, false);
			score.AddScore(5, false);				// added to the target, not to the shown value
			Assert.Equal(125, score.GetVal());
			Assert.True(score.IsPlaying());

			// At most 30 frames are allowed for the count-up to reach 125.
			for (int i = 0; i < 30 && score.IsPlaying(); i++) {
				score.Execution();
			}
			Assert.False(score.IsPlaying());

			// Sprite 0 is the rightmost digit; unused places are hidden.
			Assert.Equal("n5", digits[0].GetComponent<aeNGUISpriteExtend>().spriteName);
			Assert.Equal("n2", digits[1].GetComponent<aeNGUISpriteExtend>().spriteName);
			Assert.Equal("n1", digits[2].GetComponent<aeNGUISpriteExtend>().spriteName);
			Assert.False(digits[3].activeSelf);

			// 125 + 875 = 1000 needs all four digits, so the leftmost one now shows 1.
			score.AddScore(875, true);				// immediate: no count-up
			Assert.False(score.IsPlaying());
			Assert.Equal("n1", digits[3].GetComponent<aeNGUISpriteExtend>().spriteName);
			score.UnRegist();
		}

		// ---- gauges ----

		[Fact]
		public void Gauge_ClampsTheTargetAndEasesTheFillOntoIt()
		{
			GameObject obj = new GameObject("gauge");
			AppBattleGauge gauge = new AppBattleGauge();
			gauge.Create(obj, 0.3f);
			aeNGUISpriteExtend sprite = obj.GetComponent<aeNGUISpriteExtend>();
			Assert.Equal(0f, sprite.fillAmount);

			// 1.4 is clamped to 1 as the target, while the drawn fill still starts at 0.
			gauge.SetFillAmount(1.4f, false);
			Assert.Equal(1f, gauge.GetValue());
			gauge.Execution();
			Assert.InRange(sprite.fillAmount, 0.01f, 0.99f);	// part of the way after one frame
			for (int i = 0; i < 20; i++) {
				gauge.Execution();
			}
			// Compared to three decimal places, since the easing only approaches 1.
			Assert.Equal(1f, sprite.fillAmount, 3);

			// With the immediate flag, -0.5 clamps to 0 and the fill jumps there in the same call.
			gauge.SetFillAmount(-0.5f, true);
			Assert.Equal(0f, sprite.fillAmount);
			gauge.UnRegist();
		}

		// ---- unit conditions ----

		[Theory]
		[InlineData(1499f, AppBattleUnitCondition.eCondition.Confuse)]
		[InlineData(1500f, AppBattleUnitCondition.eCondition.Defensive)]
		[InlineData(5000f, AppBattleUnitCondition.eCondition.Normal)]
		[InlineData(6500f, AppBattleUnitCondition.eCondition.Aggressive)]
		[InlineData(9000f, AppBattleUnitCondition.eCondition.Confidence)]
		[InlineData(10000f, AppBattleUnitCondition.eCondition.FeverReady)]
		public void Condition_BandFollowsTension(float tension, AppBattleUnitCondition.eCondition expected)
		{
			// Each row pairs a tension with its band; 1499 against 1500 pins the edge between
			// Confuse and Defensive.
			Assert.Equal(expected, AppBattleUnitCondition.GetConditionFromTensionRate(tension));
		}

		[Fact]
		public void EnemyUnit_FeverAndSpecialConditionEndOverTheTurns()
		{
			AppBattleEnemyUnit unit = new AppBattleEnemyUnit();
			Assert.True(unit.IsEnemyUnit());

			// Resumed in fever with two fever markers left.
			unit.ResumeTension(1600f, AppBattleUnitCondition.eCondition.FeverMode, AppBattleUnitCondition.eCondition.Normal, 2);
			// ResumeTension restores the fever condition directly, whatever band 1600 would give.
			Assert.Equal(AppBattleUnitCondition.eCondition.FeverMode, unit.GetCurrentCondition());
			Assert.Equal(2, unit.GetFeverRemainCount());

			// The wave result ends fever; the mood comes back from the tension.
			unit.OnBeginWaveResult();
			// 1600 falls in the band from 1500, matching the condition theory above.
			Assert.Equal(AppBattleUnitCondition.eCondition.Defensive, unit.GetCurrentCondition());

			// A special condition holds the tension it started with and gives it back at process end.
			AppSkillBehaviorBase skill = NewSkill(unit, AppConstSkill.TARGET_RIVAL);
			unit.OnStartConditionSkill(skill);
			Assert.Equal(AppBattleUnitCondition.eCondition.SpecialConditionDown, unit.GetCurrentCondition());
			unit.SetTension(100f);
			// While the special condition holds, a tension change does not change the condition.
			Assert.Equal(AppBattleUnitCondition.eCondition.SpecialConditionDown, unit.GetCurrentCondition());
			unit.OnProcessEnd();
			// OnProcessEnd restores the tension held at the start, 1600, and the condition comes
			// back from it.
			Assert.Equal(1600f, unit.GetTension());
			Assert.Equal(AppBattleUnitCondition.eCondition.Defensive, unit.GetCurrentCondition());
			unit.UnRegist();
		}

		// ---- skills applied to units ----

		[Fact]
		public void ConditionSkill_OnOwnSideRaisesTheUnitAndOnlyItsOwnEndResetsIt()
		{
			AppBattleEnemyUnit unit = new AppBattleEnemyUnit();
			// 1000 is below 1500, so once the special condition ends the unit falls back to
			// Confuse.
			unit.SetTension(1000f);
			AppSkillBehaviorBase own = NewSkill(unit, AppConstSkill.TARGET_OWN);
			// Two separate skill objects with equal data, so only the instance that started the
			// condition may end it.
			AppSkillBehaviorBase other = NewSkill(unit, AppConstSkill.TARGET_OWN);

			unit.OnStartConditionSkill(own);
			Assert.Equal(AppBattleUnitCondition.eCondition.SpecialConditionUp, unit.GetCurrentCondition());

			unit.OnEndConditionSkill(other);		// not the skill that set it
			Assert.Equal(AppBattleUnitCondition.eCondition.SpecialConditionUp, unit.GetCurrentCondition());

			unit.OnEndConditionSkill(own);
			Assert.Equal(AppBattleUnitCondition.eCondition.Confuse, unit.GetCurrentCondition());
			unit.UnRegist();
		}

		[Fact]
		public void TensionHoldSkill_AtOrBelowZeroIsPooledAsAntiHold()
		{
			// The owner is null because only the skill's own data is read here.
			AppSkillBehaviorBase hold = NewSkill(null, AppConstSkill.TARGET_OWN);
			hold.GetSkillUserData().SetEffectParamType(AppConstSkill.EFFECT_VAL_TENSION_STATUE);
			hold.GetSkillUserData().SetEffectParamValType(AppConstSkill.EFFECT_VAL_TENSION_VALUE);
			// A positive value gives the hold state.
			hold.GetSkillUserData().SetEffectParamVal(50f);
			Assert.Equal(AppSkillBehaviorBase.eAbnormalState.FixTension, hold.GetAbnormalStateType());

			hold.GetSkillUserData().SetEffectParamVal(0f);
			// A value of 0 is treated as the reverse state, per the at-or-below-zero rule in the
			// test name.
			Assert.Equal(AppSkillBehaviorBase.eAbnormalState.AntiFixTension, hold.GetAbnormalStateType());
		}

		private static AppSkillBehaviorBase NewSkill(AppBattleUnit owner, int target)
		{
			// Each call builds its own data and skill, so two calls never share an instance.
			AppSkillUserData data = new AppSkillUserData();
			data.SetAffectTargetType(target);
			data.SetDlrIdstr("sc");
			AppSkillBehaviorBase skill = new AppSkillBehaviorBase();
			skill.SetSkillUserData(data);
			skill.SetOwner(owner);
			return skill;
		}

		// ---- rack phrase generator ----

		[Fact]
		public void PhraseGenerator_BuildsThePhraseFromItsPackedMasterData()
		{
			// One phrase of one line: a straight path 100 long, a tap and a long tap, one input point.
			System.IO.MemoryStream packed = new System.IO.MemoryStream();
			System.IO.BinaryWriter w = new System.IO.BinaryWriter(packed);
			w.Write((byte)1); w.Write((byte)1);							// phrases, lines of phrase 0
			w.Write((byte)1); w.Write((byte)3);							// groups
			w.Write((byte)1); w.Write((byte)1); w.Write((byte)2); w.Write((byte)2); w.Write(0.5f);	// tutorial
			w.Write(1.5f); w.Write((byte)2); w.Write((byte)2); w.Write((byte)1);	// speed, vertices, markers, inputs
			w.Write((byte)AppBezierSpline.eLineType.Line); w.Write(0f); w.Write(0f);
			w.Write((byte)AppBezierSpline.eLineType.Line); w.Write(100f); w.Write(0f); w.Write(100f);
			w.Write((byte)AppBattleRackPoint.eGesture.Tap); w.Write(0.25f); w.Write((byte)0);
			w.Write((byte)AppBattleRackPoint.eGesture.LongTap); w.Write(1f); w.Write(0.4f); w.Write((byte)7);
			w.Write(50f); w.Write((byte)AppBattleRackPoint.eCookingType.Boil);
			w.Flush();

			// The packed bytes go Base64-encoded into the data column of one row, imported into a
			// freshly opened local DB table that the generator reads.
			aeJsonData rows = aeJsonData.NewArrayJsonData();
			aeJsonData row = aeJsonData.NewObjectJsonData();
			row["id"] = 9901;
			row["phrase_idstr"] = "9901";
			row["data"] = System.Convert.ToBase64String(packed.ToArray());
			rows.Add(row);
			aeLocalDb.aeLocalDbManager db = aeLocalDb.aeLocalDbManager.GetInstance();
			db.OpenDB(true);
			Assert.True(db.ImportJsonData("phrase_data", rows, false));

			AppBattleRackPhraseGenerator generator = new AppBattleRackPhraseGenerator();
			// Looked up by the phrase id string, not by the numeric id.
			AppBattleRackPhraseGenerator.stPhraseWorkData[] phrases = generator.GetPhraseData("9901");

			Assert.Single(phrases);
			Assert.Equal(new int[] { 3 }, phrases[0].groups);
			Assert.Equal(2, phrases[0].tutorials[0].end_index);
			Assert.Equal(0.5f, phrases[0].tutorials[0].revert_time);
			AppBattleRackPhraseGenerator.LineData line = Assert.Single(phrases[0].lines);
			Assert.Equal(1.5f, line.speed);
			Assert.Equal(100f, line.spline.GetLength());
			Assert.Equal(AppBattleRackPoint.eGesture.Tap, line.markers[0].gesture);
			Assert.Equal(0.4f, line.markers[1].long_tap_time);
			Assert.Equal(7, line.markers[1].trigger_index);
			Assert.Equal(AppBattleRackPoint.eCookingType.Boil, line.inputs[0].cook_type);
			// input_len is the distance along the spline, so sampling it on the straight 100-long
			// path gives x 50.
			Assert.Equal(50f, line.spline.GetPosition(line.inputs[0].input_len).x, 3);

			// Decoded once: the same arrays come back for the same key.
			Assert.Same(phrases, generator.GetPhraseData("9901"));
		}

		[Fact]
		public void Spline_FirstSegmentFollowsItsOwnTypeAndTheCurveCanBeWalkedBack()
		{
			// The start point typed Curve, a straight segment 100 long, then a curve 100 long.
			System.IO.MemoryStream packed = new System.IO.MemoryStream();
			System.IO.BinaryWriter w = new System.IO.BinaryWriter(packed);
			w.Write((byte)AppBezierSpline.eLineType.Curve); w.Write(0f); w.Write(0f);
			w.Write((byte)AppBezierSpline.eLineType.Line); w.Write(100f); w.Write(0f); w.Write(100f);
			w.Write((byte)AppBezierSpline.eLineType.Curve); w.Write(200f); w.Write(0f); w.Write(100f);
			w.Write(130f); w.Write(50f); w.Write(170f); w.Write(50f);
			AppBezierSpline spline = new AppBezierSpline();
			// Three vertices are read from offset 0 of the buffer.
			spline.GenerateFromBinary(packed.ToArray(), 0, 3);
			// The cache carries the last segment found between interpolated lookups.
			AppBezierSpline.stBezierInterpolateCache cache = new AppBezierSpline.stBezierInterpolateCache();

			// Both lookups give x 50, so the first segment is straight even though its start
			// vertex is typed Curve.
			Assert.Equal(50f, spline.GetPosition(50f).x, 3);
			Assert.Equal(50f, spline.GetPositionInterpolate(50f, ref cache).x, 3);
			// Reading 120, then 180, then 120 again checks that the cache still gives the same
			// point after moving forward along the curve.
			Vector3 first = spline.GetPositionInterpolate(120f, ref cache);
			spline.GetPositionInterpolate(180f, ref cache);
			Assert.Equal(first, spline.GetPositionInterpolate(120f, ref cache));
		}

		[Fact]
		public void Phrase_TotalInputCountSumsEveryLine()
		{
			// Two lines: 2 markers x 1 input and 1 marker x 3 inputs.
			AppBattleRackPhraseGenerator.stPhraseWorkData data = new AppBattleRackPhraseGenerator.stPhraseWorkData();
			// 2 markers × 1 input + 1 marker × 3 inputs = 5.
			data.lines = new AppBattleRackPhraseGenerator.LineData[] { NewLine(2, 1), NewLine(1, 3) };
			// The enemy unit controller is created before the phrase and released after it.
			AppBattleObject.CreateEnemyUnitController();
			AppBattleRackPhrase phrase = new AppBattleRackPhrase(null, true);

			phrase.SetupFromPhraseData(data, false);

			Assert.Equal(5, phrase.GetTotalInputCount());
			phrase.UnRegist();
			AppBattleObject.ReleaseEnemyUnit();
		}

		private static AppBattleRackPhraseGenerator.LineData NewLine(int markers, int inputs)
		{
			System.IO.MemoryStream packed = new System.IO.MemoryStream();
			System.IO.BinaryWriter w = new System.IO.BinaryWriter(packed);
			w.Write((byte)AppBezierSpline.eLineType.Line); w.Write(0f); w.Write(0f);
			w.Write((byte)AppBezierSpline.eLineType.Line); w.Write(100f); w.Write(0f); w.Write(100f);
			AppBattleRackPhraseGenerator.LineData line = new AppBattleRackPhraseGenerator.LineData();
			line.speed = 1f;
			line.spline = new AppBezierSpline();
			line.spline.GenerateFromBinary(packed.ToArray(), 0, 2);
			line.markers = new AppBattleRackPhraseGenerator.stMarkerData[markers];
			line.inputs = new AppBattleRackPhraseGenerator.stInputPointData[inputs];
			return line;
		}

		[Fact]
		public void Phrase_AGhostInputReplayedPastAnEarlierOneLeavesTheEarlierOneNext()
		{
			// These flags cover private instance fields and methods, which the phrase exposes to
			// no caller.
			BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;
			AppBattleRackPhrase phrase = new AppBattleRackPhrase(null, true);
			aeFlag flag = (aeFlag)typeof(AppBattleRackPhrase).GetField("m_flag", any).GetValue(phrase);
			flag.On(0); flag.On(1); flag.On(4);		// set up, playing, ghost mode
			Tests.MenuA.BuyAgeErrWinTests.Set(phrase, "m_def_speed", 1f);
			// Both inputs are due; only the later one's marker (input offset 0) is on screen. Max scores nothing.
			aeList<AppBattleRackPhrase.stGhostInputData> inputs = (aeList<AppBattleRackPhrase.stGhostInputData>)typeof(AppBattleRackPhrase).GetField("m_ghost_input_data", any).GetValue(phrase);
			// The earlier entry, at offset 5, has no marker on screen; the later one, at offset 0,
			// matches the one point in the play list.
			inputs.Add(new AppBattleRackPhrase.stGhostInputData { marker_input_ofs = 5, tap_state = AppBattleData.eTapState.Max });
			inputs.Add(new AppBattleRackPhrase.stGhostInputData { marker_input_ofs = 0, tap_state = AppBattleData.eTapState.Max });
			AppBattleRackPoint point = new AppBattleRackPoint();
			((System.Collections.Generic.List<AppBattleRackPoint>)typeof(AppBattleRackPhrase).GetField("m_play_point_list", any).GetValue(phrase)).Add(point);

			// ExecPlay is private and is run once through reflection.
			typeof(AppBattleRackPhrase).GetMethod("ExecPlay", any).Invoke(phrase, null);

			int next = (int)typeof(AppBattleRackPhrase).GetField("m_ghost_data_ofs", any).GetValue(phrase);
			Assert.Equal(1, next);
			// The cursor is 1 and the entry there is the offset-5 one, so the replayed offset-0
			// entry now sits before the cursor.
			Assert.Equal(5, inputs[next].marker_input_ofs);		// still waiting, not the one just replayed
			point.UnRegist();
			phrase.UnRegist();
		}

		// ---- battle data ----

		[Fact]
		public void BattleData_AContinueIsNotCarriedIntoTheNextBattle()
		{
			AppBattleData.Initialize();
			// Set through reflection because the test only needs the flag, not a real continue.
			Tests.MenuA.BuyAgeErrWinTests.Set<AppBattleData>(null, "m_continued", true);	// as OnContinue leaves it
			AppBattleData.Release();

			AppBattleData.Initialize();
			// A fresh Initialize must clear the flag left by the previous battle.
			Assert.False(AppBattleData.IsContinued());
			AppBattleData.Release();
		}

		[Fact]
		public void ExaminerActor_ABundleWithoutAnAtlasStillEndsTheLoad()
		{
			AppBattleExaminerActorData data = new AppBattleExaminerActorData();
			// OnLoadEnd is private and generic, so it is closed over GameObject before being
			// invoked.
			typeof(AppBattleExaminerActorData).GetMethod("OnLoadEnd", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(typeof(GameObject))
				.Invoke(data, new object[] { new GameObject("EA0001"), 1L, aeAssetBundleManager.eDownLoadState.Success, null });

			Assert.True(data.IsLoadEnd());
			// The load still counts as ended even with no atlas.
			Assert.Null(data.GetAtlas());
		}

		// ---- section controller ----

		private class Controller : AppBattleSectionController
		{
			/// <summary>
			/// Enter sets the protected current section and resets it directly, skipping the normal
			/// transition into it.
			/// </summary>
			public void Enter(eSection section)
			{
				m_current_section = (int)section;
				m_section[m_current_section].Reset();
			}
		}

		[Fact]
		public void SectionController_GameOverMovesOnToExit()
		{
			aeLocalDb.aeLocalDbManager.GetInstance().OpenDB(true);		// game over deletes the resume data
			Controller controller = new Controller();
			controller.Initialize();
			controller.Enter(AppBattleSectionController.eSection.GameOver);

			// One frame is enough for GameOver to move on to Exit.
			controller.Execution();

			Assert.Equal((int)AppBattleSectionController.eSection.Exit, controller.GetCurrentSectionIndex());
			controller.Terminate();
		}

		[Fact]
		public void SectionController_SkipIsIgnoredBySectionsThatDoNotOptIn()
		{
			Controller controller = new Controller();
			controller.Initialize();
			controller.Enter(AppBattleSectionController.eSection.ExitError);

			controller.SkipBattle();
			controller.Execution();

			// SkipBattle has no effect here: the section stays ExitError, nothing is paused and
			// the controller reports exit.
			Assert.Equal((int)AppBattleSectionController.eSection.ExitError, controller.GetCurrentSectionIndex());
			Assert.Equal(0, aeObjectTaskManager.GetInstance().GetPause());
			Assert.True(controller.IsExit());
			controller.Terminate();
		}

		// ---- result: friend request ----

		[Fact]
		public void ResultSupport_TheFriendRequestResponseTakesDownItsFilter()
		{
			aeLocalDb.aeLocalDbManager.GetInstance().OpenDB(true);		// the filter's words come from the DB
			BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			// The static loading object is saved here and restored in the finally block, so later
			// tests see the value they started with.
			FieldInfo loading = typeof(GlobalMenu.AppGlobalMenu).GetField("m_loading", any);
			object savedLoading = loading.GetValue(null);
			GameObject filter = new GameObject("filter");
			filter.AddComponent<UIPanel>();
			GlobalMenu.AppGlobalMenu global = Tests.MenuA.BuyAgeErrWinTests.FrontFilterMenu(filter);
			loading.SetValue(null, new AppGlobalMenuLoading());
			try {
				// the request put the filter up; its answer (no error) ends the screen
				global.ShowFrontFilter(GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http);
				AppBattleResultSupportComponent support = new GameObject("support").AddComponent<AppBattleResultSupportComponent>();
				typeof(AppBattleResultSupportComponent).GetMethod("PublishFriendResponse", any).Invoke(support, null);
				Assert.True(support.IsEnd());
				Assert.False(filter.activeSelf);
			} finally {
				loading.SetValue(null, savedLoading);
				// The global menu instance is cleared so no later test picks up this filter menu.
				Tests.MenuA.BuyAgeErrWinTests.Set<GlobalMenu.AppGlobalMenu>(null, "m_instance", null);
			}
		}

		// ---- tutorial pages ----

		[Fact]
		public void Tutorial_ANegativeToShowsUpToTheLastSprite()
		{
			// the tutorial window as its prefab holds it, with its page view
			AppModuleTutorial tutorial = new GameObject("tutorialWindowRoot").AddComponent<AppModuleTutorial>();
			AppModulePageTutorialComponent page = new GameObject("page").AddComponent<AppModulePageTutorialComponent>();
			Tests.MenuA.BuyAgeErrWinTests.Set(page, "BASE", new GameObject("base"));
			aeNGUISpriteExtend image = new GameObject("image").AddComponent<aeNGUISpriteExtend>();
			Tests.MenuA.BuyAgeErrWinTests.Set(page, "PAGE_OBJ", image);
			Tests.MenuA.BuyAgeErrWinTests.Set(tutorial, "PAGE_TUTORIAL", page);
			Tests.MenuA.BuyAgeErrWinTests.Set(tutorial, "m_instace", tutorial);
			Tests.MenuA.BuyAgeErrWinTests.Set(tutorial, "m_root_object", new GameObject("root"));
			UIAtlas atlas = new GameObject("atlas").AddComponent<UIAtlas>();
			atlas.spriteList.AddRange(new[] { new UISpriteData { name = "img_0" }, new UISpriteData { name = "img_1" }, new UISpriteData { name = "img_2" } });
			// from 1 and to -1 ask for every sprite from index 1 to the last one.
			AppModuleTutorialAtlasLocation.Data data = new AppModuleTutorialAtlasLocation.Data { ATLAS = atlas, from = 1, to = -1 };
			bool ended = false;
			try {
				AppModuleTutorial.Show(new[] { data }, new AppModuleTutorial.stTutorialState(), () => ended = true);
				// The end callback must not run while the window is still showing.
				Assert.False(ended);
				Assert.True(AppModuleTutorial.IsShow());
				// -1 is resolved to 2, the last of the three sprites, and the first page shown is
				// img_1.
				Assert.Equal(2, data.to);
				Assert.Equal("img_1", image.spriteName);
			} finally {
				Tests.MenuA.BuyAgeErrWinTests.Set<AppModuleTutorial>(null, "m_instace", null);
				Tests.MenuA.BuyAgeErrWinTests.Set<AppModuleTutorial>(null, "m_root_object", null);
			}
		}

		// ---- sound callback ----

		[Theory]
		[InlineData(true, 40f)]			// "@b sound1 sound2": the enemy plays sound1 (SeTnsUp, volume 40)
		[InlineData(false, 20f)]		// and the player sound2 (SeVsCut, volume 20)
		public void SoundCallback_SideSelectPlaysTheEnemyFirstAndThePlayerSecond(bool enemy, float volume)
		{
			// The sound manager is released first so that the only playing SE is the one this call
			// starts.
			aeSoundManager.Release();
			AppBattleSoundCallback callback = new GameObject("ss").AddComponent<AppBattleSoundCallback>();
			callback.SetEnemy(enemy);
			callback.SePlayCallback("@b SeTnsUp SeVsCut");
			aeSound.aeSoundObject[] sounds = (aeSound.aeSoundObject[])typeof(aeSound.aeSoundGroupBase).GetField("m_sounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aeSoundManager.GetSE());
			// The playing sound is the one with a handle above 0, and its volume shows which
			// side's sound was picked.
			Assert.Equal(volume, System.Array.Find(sounds, s => s.GetHandleID() > 0).GetVolume());
		}
	}
}
