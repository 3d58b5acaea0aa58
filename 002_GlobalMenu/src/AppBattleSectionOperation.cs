/*
 * Drives the main play phase of a battle. Each frame it polls for a BGM request, checks retire and
 * pause, and then runs a two-step state machine held in m_rno. Step 0 waits until both the player
 * and enemy phrase controllers report completion. Meanwhile it switches the BGM by the main unit's
 * condition and saves phrase data every few seconds. Step 1 waits for the CF component to finish
 * plus a minimum wait, then records wave scores, advances the process index and requests
 * WaveResult or ProcessEnd. Progress is kept as bit flags in m_flag, and touch input goes to the
 * player phrase controller.
 */
using UnityEngine;

//================================================================================
//	クラス
//================================================================================
public class AppBattleSectionOperation : AppBattleSectionBase
{
	//============================================================
	//	定数
	//============================================================
	public const string REQUEST_NAME = "AppBattleSectionOperationBGM";
	

	/// <summary>
	/// Seconds of battle time between phrase-data saves in step 0; the timer resets after each
	/// save, so a save happens on the first frame past 3.0 s and again about 3.0 s later.
	/// </summary>
	private const float CREATE_SUSPEND_PERIOD = 3.0f;	//	中断体勢作成までの時間
	/// <summary>
	/// Minimum seconds step 1 waits once the CF component has finished; the timer is put back to
	/// this value on every frame the component is still playing.
	/// </summary>
	private const float EXIT_WAIT				= 1.1f;	//	演出の最低演出にかける時間

	//============================================================
	//	列挙型
	//============================================================
	private enum eFlag
	{
		/// <summary>
		/// Members are cast to int and used as flag indices into m_flag; only their distinctness
		/// matters.
		/// </summary>
		CutIn,
		Halt,
		/// <summary>
		/// PlayerComplete and EnemyComplete latch on the first frame each side's controller reports
		/// completion, so later frames skip the IsComplete query.
		/// </summary>
		PlayerComplete,
		EnemyComplete,
		Recorded,
		/// <summary>
		/// Set when retire is selected; Terminate then skips hiding the phrase and chain displays.
		/// </summary>
		Retired,
		/// <summary>
		/// Set once a BGM request has been read; UpdateRequest stops polling until the flags are
		/// cleared again.
		/// </summary>
		GetBGM,
	}

	//============================================================
	//	変数
	//============================================================
	private AppBattleRackPhraseController		m_phrase_controller;
	private AppBattleRackPhraseController		m_enemy_phrase_controller;
	/// <summary>
	/// Last BGM taken from a request or chosen by ChkChangeBGM; compared every frame so the same
	/// track is not restarted.
	/// </summary>
	private aeSoundFileName.eList				m_current_bgm;
	/// <summary>
	/// Step of the Execution state machine: 0 while phrases are being played, 1 while waiting to
	/// leave the section.
	/// </summary>
	private int m_rno;

	private float		m_exit_timer;
	private float		m_suspend_timer;

	private aeFlag	m_flag;

	//------------------------------------------------------------
	//	初期化
	//------------------------------------------------------------
	public override void Initialize()
	{
		base.Initialize();
		// Flag storage is created here and cleared in InitializeExecution, so Initialize must run
		// before it.
		m_flag = new aeFlag();
	}

	/// <summary>
	/// Drains every pending request under REQUEST_NAME and keeps the last request id as the current
	/// BGM; once one has been taken, the GetBGM flag stops later polling.
	/// </summary>
	void UpdateRequest()
	{
		if (m_flag.Check((int)eFlag.GetBGM))
			return;

		AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
		while (AppRequestInfo.Instance().Get(AppBattleSectionOperation.REQUEST_NAME, ref info))
		{
			var req_id = (aeSoundFileName.eList)info.detail.req_id;

			m_current_bgm = req_id;
			m_flag.On((int)eFlag.GetBGM);
		}
	}

	public override void InitializeExecution()
	{
		base.InitializeExecution();

		// Clearing resets all progress flags, GetBGM included, so each new pass can accept a fresh
		// BGM request.
		m_flag.Clear();
		m_suspend_timer = 0.0f;

		m_phrase_controller = AppBattleObject.GetRackPhraseController();
		m_enemy_phrase_controller = AppBattleObject.GetRackPhraseControllerForEnemy();
		// When the battle rule hides phrases, only the player's controller is disabled; the enemy
		// controller still starts.
		if (!AppBattleObject.GetUnitController().GetBattleRule().IsPhraseVisible())
        {
			m_phrase_controller.SetPhraseDisable();
        }
		m_phrase_controller.PlayStart();
		m_enemy_phrase_controller.PlayStart();

		// In a tutorial, both sides get temporary suspend data.
		if (m_phrase_controller.IsTutorial())
		{
			m_phrase_controller.CreateTmpSuspendData();
			m_enemy_phrase_controller.CreateTmpSuspendData();
		}

		// The fever button is enabled here and disabled in Execution once the player's phrases
		// complete.
		AppBattleObject.SetPlayerFeverButtonCollision(true);
		
		// Reading requests after the flags are cleared lets a queued BGM request set m_current_bgm
		// before the first ChkChangeBGM compares against it.
		UpdateRequest();
		m_rno = 0;
		m_exit_timer = EXIT_WAIT;
	}

	//------------------------------------------------------------
	//	破棄
	//------------------------------------------------------------
	public override void Dispose()
	{
		base.Dispose();
		m_phrase_controller = null;
		m_enemy_phrase_controller = null;
		m_flag = null;
	}

	//------------------------------------------------------------
	//	終了処理
	//------------------------------------------------------------
	public override void Terminate()
	{
		base.Terminate();

		// After a retire the hide calls are skipped, leaving the phrase and chain displays as they
		// are.
		if (!m_flag.Check((int)eFlag.Retired))
		{
			m_phrase_controller.SetHide();
			m_enemy_phrase_controller.SetHide();

			AppBattleObject.GetGoodChain().SetActive(false);
			AppBattleObject.GetExcellentChain().SetActive(false);
		}
	}
	private bool IsTutorial()
	{
		return false;
	}
	private static bool IsBossBattle()
	{
		return AppBattleData.GetCurrentWaveMasterData().GetIsBoss() == 1;
	}
	private static bool IsRaidBossBattle()
	{
		return false;
	}
	/// <summary>
	/// Chooses the BGM in two steps: the battle type picks the normal track, then the main unit's
	/// condition may replace it. Example: in a boss battle, Confuse gives BGMBossLow, Confidence,
	/// FeverReady or FeverMode give BGMBossHigh, and any other condition keeps BGMBossNomal.
	/// Without a main unit the battle-type track is returned.
	/// </summary>
	public static aeSoundFileName.eList GetBgmFromCondition()
	{
		aeSoundFileName.eList ret = aeSoundFileName.eList.BGMVsNomal;
		if (AppBattleSectionOperation.IsBossBattle())
		{
			ret = aeSoundFileName.eList.BGMBossNomal;
		}
		else if (AppBattleSectionOperation.IsRaidBossBattle())
		{
			ret = aeSoundFileName.eList.BGMRaidNomal;
		}

        AppBattleUnit unit = AppBattleObject.GetUnitController().GetMainUnit();
        if (unit == null)
        {
            return ret;
        }
		AppBattleUnitCondition.eCondition condition = unit.GetCurrentCondition();

		switch (condition)
		{
			case AppBattleUnitCondition.eCondition.Confuse:
				ret = aeSoundFileName.eList.BGMVsLow;
				if (AppBattleSectionOperation.IsBossBattle())
				{
					ret = aeSoundFileName.eList.BGMBossLow;
				}
				else if (AppBattleSectionOperation.IsRaidBossBattle())
				{
					ret = aeSoundFileName.eList.BGMRaidLow;
				}
				break;
			case AppBattleUnitCondition.eCondition.Confidence:
			case AppBattleUnitCondition.eCondition.FeverReady:
			case AppBattleUnitCondition.eCondition.FeverMode:
				ret = aeSoundFileName.eList.BGMVsHigh;
				if (AppBattleSectionOperation.IsBossBattle())
				{
					ret = aeSoundFileName.eList.BGMBossHigh;
				}
				else if (AppBattleSectionOperation.IsRaidBossBattle())
				{
					ret = aeSoundFileName.eList.BGMRaidHigh;
				}
				break;
		}

		return ret;
	}

	/// <summary>
	/// Restarts the BGM with a 0.33 change value only when the condition-based track differs from
	/// m_current_bgm, or when bForce is set.
	/// </summary>
	private void ChkChangeBGM(bool bForce=false)
	{
		aeSoundFileName.eList bgm = AppBattleSectionOperation.GetBgmFromCondition();
		if (m_current_bgm != bgm || bForce)
		{
			aeSoundManager.GetBGM().ChangePlay(AppBattleObject.GetSoundData(bgm.ToString()), 0.33f);
			m_current_bgm = bgm;
		}
	}

	/// <summary>
	/// Stores the player's process score, the tension gauge value with the main unit's remaining
	/// fever count, and the enemy score into the battle data; the main unit must exist here.
	/// </summary>
	public static void SetWaveScoreData()
	{
		int score = AppBattleObject.GetRackPhraseController().GetProcessScore();
		AppBattleData.AddProcessData(score);
		AppBattleData.SetWaveTensionAndFeverRemain(AppBattleObject.GetPlayerTensionGaugeController().GetValue(), AppBattleObject.GetUnitController().GetMainUnit().GetFeverRemainCount());
        AppBattleData.SetWaveEnemyScore(AppBattleObject.GetEnemyScoreController().GetVal());
	}

	/// <summary>
	/// Stores the enemy score controller's current value as the wave's enemy bonus score; Execution
	/// calls this only once the last process index has been reached.
	/// </summary>
	private void SetPostWaveScoreData()
	{
		AppBattleData.SetWaveEnemyBonusScore(AppBattleObject.GetEnemyScoreController().GetVal());
	}

	/// <summary>
	/// Applies the halt to both phrase controllers and records it in the Halt flag; returns early
	/// when the flag already matches the request.
	/// </summary>
	private void SetHalt(bool bHalt)
	{
		if (IsHalt() == bHalt)
		{
			return;
		}
		m_phrase_controller.SetHalt(bHalt);
		m_enemy_phrase_controller.SetHalt(bHalt);

		m_flag.Set((int)eFlag.Halt, bHalt);
	}

	private bool IsHalt()
	{
		return m_flag.Check((int)eFlag.Halt);
	}

	//------------------------------------------------------------
	//	スキップ
	//------------------------------------------------------------
	public override bool OnSkipBattle()
	{
		// Passes whether the player side's completion has been latched; the skip is always
		// reported as handled.
		AppBattleRackPhraseController.SkipBattle(m_flag.Check((int)eFlag.PlayerComplete), true);

		return true;
	}	

	//------------------------------------------------------------
	//	更新
	//------------------------------------------------------------
	public override void Execution()
	{
		base.Execution();

		UpdateRequest();

		// Retire takes precedence over pause and the state machine, and the Retired flag later
		// stops Terminate from hiding displays.
		if (ChkRetireSelect())
		{
			m_flag.On((int)eFlag.Retired);
			return;
		}
		
		if (ChkPauseMenu())
			return;

		switch (m_rno)
		{
			case 0:
				{
					// Each side's completion is latched the first frame IsComplete returns true;
					// the player's fever button is disabled at that moment.
					bool player_complete = m_flag.Check((int)eFlag.PlayerComplete);
					if (!player_complete)
					{
						if (m_phrase_controller.IsComplete())
						{
							AppBattleObject.SetPlayerFeverButtonCollision(false);
							m_flag.On((int)eFlag.PlayerComplete);
							player_complete = true;
						}
					}

					bool enemy_complete = m_flag.Check((int)eFlag.EnemyComplete);
					if (!enemy_complete)
					{
						if (m_enemy_phrase_controller.IsComplete())
						{
							m_flag.On((int)eFlag.EnemyComplete);
							enemy_complete = true;
						}
					}

					if (player_complete && enemy_complete)
					{
						// With both sides done, step 1 starts only once ChkTutorialCompletePhrase
						// returns true; until then the exit timer runs down.
						if (m_phrase_controller.ChkTutorialCompletePhrase())
						{
							m_phrase_controller.ResetPlayStart();
							m_enemy_phrase_controller.ResetPlayStart();
							m_rno++;
						}
						else
						{
							m_exit_timer -= aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE);
						}
					}
					else
					{
						// The BGM follows the unit's condition only while phrases are still being
						// played.
						ChkChangeBGM();
					}

					// Phrase data is saved every CREATE_SUSPEND_PERIOD seconds throughout step 0,
					// whether or not the sides have completed.
					if (!IsTutorial())
					{
						m_suspend_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE);
						if (m_suspend_timer > CREATE_SUSPEND_PERIOD)
						{
							AppBattleData.RegistPhraseData();
							m_suspend_timer = 0.0f;
						}
					}
				}
				break;

			case 1:
				// A missing CF component counts as finished. While it plays, the exit timer is
				// held at EXIT_WAIT, so the section leaves EXIT_WAIT seconds of battle time after
				// playback ends. Example: if playback ends at time t, the exit happens on the
				// first frame after t + 1.1 s.
				bool isPlayEnd = !AppBattleObject.GetCFComponent() || AppBattleObject.GetCFComponent().IsPlayEnd();
				m_exit_timer -= aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE);

				if (!isPlayEnd)
				{
					m_exit_timer = EXIT_WAIT;
				}

				if (m_exit_timer < 0.0f)
				{
					if (isPlayEnd)
					{
						// Scores are recorded before NextProcessIndex advances the index, and the
						// last-process checks below read the advanced index.
						AppBattleData.RegistPhraseData();
						AppBattleObject.GetGoodChain().SetActive(false);
						AppBattleObject.GetExcellentChain().SetActive(false);

						AppBattleObject.GetSkillIconInComponent().DeleteAllIcon();
						AppBattleObject.GetEnemySkillIconInComponent().DeleteAllIcon();

						SetWaveScoreData();
						m_flag.On((int)eFlag.Recorded);

						if (AppBattleData.IsCoopBattle())
						{
							AppBattleObject.ReleaseCFComponent();
						}

						AppBattleData.NextProcessIndex();

						// At the last process index, the enemy bonus and last-process hooks run,
						// the menu button is hidden and disabled, and the wave result follows;
						// otherwise ProcessEnd handles the next process.
						if (AppBattleData.IsLastProcessIndex())
						{
							SetPostWaveScoreData();
							AppBattleObject.GetUnitController().OnLastProcessClear();
							AppBattleObject.GetEnemyUnitController().OnLastProcessClear();
						}

						if (AppBattleData.IsLastProcessIndex())
						{
							aeGameObject.SetActive(AppBattleObject.GetMenuButtonObject(), false);
							AppBattleObject.SetMenuButtonBoxColliderEnable(false);
							RequestChangeSection((int)AppBattleSectionController.eSection.WaveResult);
						}
						else
						{
							RequestChangeSection((int)AppBattleSectionController.eSection.ProcessEnd);
						}
					}
				}

				break;
		}
	}
	

	//------------------------------------------------------------
	//	ハンドル処理
	//------------------------------------------------------------
	public override void OnTouchStart(int touch_id, Vector2 position)
	{
		// Touch start is ignored before InitializeExecution has fetched the controller, while the
		// controller is halted, or when the touch lands on any 2D collider.
		if (m_phrase_controller == null)
			return;

		if (m_phrase_controller.IsHalt())
			return;

		// 当たり判定がある時は何もしない
		Camera camera = AppBattleObject.GetBattleCamera();
		if (camera != null)
		{
			// The 2D screen position is passed with z = 0.
			Vector3 point = camera.ScreenToWorldPoint(position);

			Collider2D	col	= Physics2D.OverlapPoint(point);
			if (col != null)
				return;
		}

		
		m_phrase_controller.OnTouchStart(touch_id, position);
	}

	/// <summary>
	/// Unlike OnTouchStart, the remaining handlers only check for a null controller and forward the
	/// input without the halt or collider checks.
	/// </summary>
	public override void OnTouch(int touch_id, Vector2 position)
	{
		if (m_phrase_controller != null)
		{
			m_phrase_controller.OnTouch(touch_id, position);
		}
	}

	public override void OnTouchEnd(int touch_id, Vector2 position)
	{
		if (m_phrase_controller != null)
		{
			m_phrase_controller.OnTouchEnd(touch_id, position);
		}
	}

	public override void OnTap(int touch_id, float tap_time, Vector2 position)
	{
		if (m_phrase_controller != null)
		{
			m_phrase_controller.OnTap(touch_id, tap_time, position);
		}
	}

	public override void OnFlick
	(
		int touch_id, float flick_time,
		Vector2 position, Vector2 dir, float length
	)
	{
		if (m_phrase_controller != null)
		{
			m_phrase_controller.OnFlick(touch_id, flick_time, position, dir, length);
		}
	}

	public override void OnLongTapStart
	(
		int touch_id, float long_tap_time, Vector2 position
	)
	{
		if (m_phrase_controller != null)
		{
			m_phrase_controller.OnLongTapStart(touch_id, long_tap_time, position);
		}
	}

	private bool IsCutIn()
	{
		return m_flag.Check((int)eFlag.CutIn);
	}
	private bool IsCompleteCutIn()
	{
		return true;
	}
	/// <summary>
	/// Halts the player controller for a cut-in and sets CutIn only if SetHalt reports success;
	/// returns false when a cut-in is already active.
	/// </summary>
	private bool StartCutIn()
	{
		bool ret = false;
			
		if (IsCutIn())
		{
			return ret;
		}

		if (m_phrase_controller.SetHalt(true))
		{
			m_flag.On((int)eFlag.CutIn);
			ret = true;
		}

		return ret;
	}
	/// <summary>
	/// Mirror of StartCutIn: releases the halt and clears CutIn only if SetHalt(false) succeeds;
	/// returns false when no cut-in is active.
	/// </summary>
	private bool EndCutIn()
	{
		bool ret = false;

		if (!IsCutIn())
		{
			return ret;
		}

		if (m_phrase_controller.SetHalt(false))
		{
			m_flag.Off((int)eFlag.CutIn);
			ret = true;
		}

		return ret;
	}
}
