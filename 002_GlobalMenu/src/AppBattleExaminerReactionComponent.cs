/*
 * Plays the examiner reaction sequence at the end of a battle wave. SetupData first fills sprites,
 * labels and score counters from the current wave's battle data, and Play then starts the first
 * animator clip. Each frame, Update advances a state machine that starts the next clip whenever
 * the current one finishes: cooking finish, the player-side or enemy-side examiner reaction, an
 * optional bonus, thinking, and then victory or defeat. The result clip starts only when
 * PlayResult is called, and OnSkipButton also calls it when it runs the remaining chain in one go.
 * Alongside this, EffectProc watches an animation flag to create, fade and delete a particle
 * effect, and callers poll IsVictoryEnd and IsPlayEnd.
 */
using UnityEngine;
using System.Collections.Generic;

using aeAnimationEngine;

/// <summary>
/// 審査員リアクション演出
/// </summary>
public class AppBattleExaminerReactionComponent : aeMonoBehaviourBase
{
	// ------------------------------------
	//		定数
	// ------------------------------------

	private const string ANIMATOR_EXAMINER_COOKING_FINISH = "CookingFinish3";
	/// <summary>
	/// Clip names passed to m_animator.RePlay. Each Play* method starts one of them and sets the
	/// matching eState value.
	/// </summary>
	private const string ANIMATOR_EXAMINER_REACTION3_PLAYER = "Reaction3Player";
	private const string ANIMATOR_EXAMINER_REACTION3_ENEMY = "Reaction3Enemy";
	private const string ANIMATOR_EXAMINER_BONUS_PLAYER = "ExaminerBonusPlayer";
	private const string ANIMATOR_THINKING = "ThinkingTime";
	private const string ANIMATOR_RESULT = "Result";
	private const string ANIMATOR_VICTORY = "Victory";
	private const string ANIMATOR_DEFEAT = "Defeat";

	// アニメーターのフラグ
	private enum eAnimatorFlag
	{
		AddAttrBonus = 101,
		AddFavBonus = 102,
		AddLvBonus = 103,
		AddLv1 = 121,
		AddLv2 = 122,
		/// <summary>
		/// The flag id that EffectProc polls on FLAG to register the particle effect, fade it out
		/// and fade it back in.
		/// </summary>
		PlayEffect = 200,
	}

	// 制御フラグ
	private enum eFlag
	{
		AddAttrBonus = 0,
		AddFavBonus = 1,
		AddLvBonus = 2,
		AddLv1 = 3,
		AddLv2 = 4,
	}

	// 状態
	private enum eState
	{
		/// <summary>
		/// The numeric order matters: OnSkipButton tests m_state &lt;= ExaminerBonus to separate
		/// the states before thinking from the later ones, so reordering these values changes how
		/// skipping behaves.
		/// </summary>
		CookFinish = 0,
		ExaminerTutorial = 1,
		ExaminerReactionPlayer = 2,
		ExaminerReactionEnemy = 3,
		ExaminerBonus = 4,
		ExaminerThinking = 5,
		ExaminerVictory = 6,
		ExaminerDefeat = 7,
		ExaminerResult = 8,
		VictoryEnd = 9,
		End = 10,
	}

	// 子オブジェクトの初期状態
	private struct stInitInfo
	{
		/// <summary>
		/// Whether a child was active when Awake took its snapshot. ApplyInitInfo restores this
		/// value on each Play.
		/// </summary>
		public bool bActive;
	}

	// ------------------------------------
	//		シリアライズ
	// ------------------------------------

	[SerializeField]
	private aeNGUISpriteExtend COOK_FINISH_PLAYER;
	[SerializeField]
	private aeNGUISpriteExtend COOK_FINISH_ENEMY;
	[SerializeField]
	private aeNGUISpriteExtend START_EXAMINER;
	[SerializeField]
	private aeNGUISpriteExtend CALCULATE_START_PLAYER;
	[SerializeField]
	private aeNGUISpriteExtend CALCULATE_START_ENEMY;
	/// <summary>
	/// Gauge holder for the player's starting score. SetupData wraps it in the m_player_score
	/// counter rather than writing digits into it directly.
	/// </summary>
	[SerializeField]
	private AppBattleScoreComponent CALCULATE_START_SCORE_PLAYER;
	[SerializeField]
	private AppBattleScoreComponent CALCULATE_START_SCORE_LV_BONUS_PLAYER;
	[SerializeField]
	private AppBattleScoreComponent CALCULATE_START_SCORE_FAV_BONUS_PLAYER;
	[SerializeField]
	private AppBattleScoreComponent CALCULATE_START_SCORE_ATTR_BONUS_PLAYER;
	[SerializeField]
	private AppBattleScoreComponent CALCULATE_START_SCORE_ENEMY;
	[SerializeField]
	private aeNGUISpriteExtend REACTION_EXAMINER;
	[SerializeField]
	private aeNGUISpriteExtend REACTION_EXAMINER_HAND_SPRITE;
	[SerializeField]
	private aeNGUISpriteExtend LOG_PLAYER;
	[SerializeField]
	private aeNGUISpriteExtend LOG_ENEMY;
	[SerializeField]
	private AppBattleScoreComponent LOG_SCORE_PLAYER;
	[SerializeField]
	private AppBattleScoreComponent LOG_SCORE_ENEMY;
	[SerializeField]
	private aeNGUISpriteExtend EAT_PLAYER;
	[SerializeField]
	private aeNGUISpriteExtend EAT_ENEMY;
	[SerializeField]
	private aeNGUISpriteExtend EAT_EXAMINER;
	[SerializeField]
	private aeNGUISpriteExtend CUTIN_PLAYER;
	[SerializeField]
	private aeNGUISpriteExtend CUTIN_ENEMY;
	[SerializeField]
	private AppBattleScoreComponent EAT_SCORE_EXAMINER;
	[SerializeField]
	private AppBattleScoreComponent EAT_SCORE_EFFECT_EXAMINER;
	[SerializeField]
	private aeNGUISpriteExtend DISH;
	/// <summary>
	/// Animation whose flags EffectProc reads each frame. PlayEffect being on or off drives the
	/// particle effect's lifetime.
	/// </summary>
	[SerializeField]
	private ae2DAnimationComponent FLAG;
	/// <summary>
	/// Sprite changes on this animation are routed through ChangeSprite, which puts m_play_lv into
	/// the sprite name.
	/// </summary>
	[SerializeField]
	private ae2DAnimationComponent BG_EXAMINER;
	[SerializeField]
	private aeNGUISpriteExtend REACTION_PLAYER;
	[SerializeField]
	private aeNGUISpriteExtend REACTION_ENEMY;
	[SerializeField]
	private aeNGUISpriteExtend EXAMINER_LIP;
	[SerializeField]
	private aeNGUISpriteExtend CUTIN_S1;
	[SerializeField]
	private aeNGUISpriteExtend CUTIN_W1;
	[SerializeField]
	private aeNGUISpriteExtend CUTIN_W2;
	[SerializeField]
	private aeNGUISpriteExtend REACTION_ILLUST;
	[SerializeField]
	private aeNGUILabelExtend DISH_TEXT;
	[SerializeField]
	private aeNGUISpriteExtend WINNER_UNIT;
	[SerializeField]
	private aeNGUISpriteExtend WINNER_UNIT_NAME;
	/// <summary>
	/// Parent object that the ResultParticle effect is registered under in RegistEffect.
	/// </summary>
	[SerializeField]
	private GameObject EFFECT_PARENT;
	[SerializeField]
	private aeNGUISpriteExtend CUTIN_LIP;
	/// <summary>
	/// Receives one of the first three bad messages chosen in SetupData.
	/// </summary>
	[SerializeField]
	private aeNGUILabelExtend EXAMINER_SERIF;

	// ------------------------------------
	//		非公開メンバ変数
	// ------------------------------------

	private ae2DAnimatorComponent m_animator;
	/// <summary>
	/// Counter over CALCULATE_START_SCORE_PLAYER. SetupData sets it to m_examiner_bonus, not to the
	/// raw score.
	/// </summary>
	private AppBattleScore m_player_score;
	/// <summary>
	/// Counter over LOG_SCORE_PLAYER. It holds the player's wave total: the score plus the level,
	/// favourite, attribute and skill bonuses.
	/// </summary>
	private AppBattleScore m_log_player_score;
	/// <summary>
	/// Counters over the EAT_SCORE gauges. They are created once in SetupData and unregistered in
	/// OnDestroy.
	/// </summary>
	private AppBattleScore m_examier_score;
	private AppBattleScore m_examier_effect_score;
	private aeFlag m_flag;
	private eState m_state;
	/// <summary>
	/// Value substituted for '@' in BG_EXAMINER sprite names. SetupData sets it to 1.
	/// </summary>
	private int m_play_lv;
	private int m_examiner_bonus;
	private int m_current_examiner_bonus;
	/// <summary>
	/// Step of EffectProc: 0 waits for the flag, 1 means the effect is playing, 2 means it is
	/// fading out.
	/// </summary>
	private int m_eff_proc;
	private Dictionary<GameObject, stInitInfo> m_init_info;
	/// <summary>
	/// -1 means no effect is registered. DeleteEffect checks for a value of 0 or more before
	/// deleting, so calling it repeatedly is harmless.
	/// </summary>
	private long m_eff_id = -1L;

	// ------------------------------------
	// 		Unity
	// ------------------------------------

	void Awake()
	{
		m_animator = GetComponent<ae2DAnimatorComponent>();
		// Playback speed follows the battle speed rate type.
		m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE);

		// The snapshot is built only once, so it records each child's active state at the first
		// Awake, before any clip has toggled it.
		if(m_init_info == null)
		{
			m_init_info = new Dictionary<GameObject, stInitInfo>();
			stInitInfo info;
			GameObject[] children = aeGameObject.GetChildObejcts(GetGameObject());
			foreach(GameObject child in children)
			{
				info.bActive = aeGameObject.IsActive(child);
				m_init_info.Add(child, info);
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// The effect is removed first. Each reference is then released and nulled, so a second
		// call skips anything already cleared.
		DeleteEffect();

		if(m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
		if(m_player_score != null)
		{
			m_player_score.UnRegist();
			m_player_score = null;
		}
		if(m_log_player_score != null)
		{
			m_log_player_score.UnRegist();
			m_log_player_score = null;
		}
		if(m_examier_score != null)
		{
			m_examier_score.UnRegist();
			m_examier_score = null;
		}
		if(m_examier_effect_score != null)
		{
			m_examier_effect_score.UnRegist();
			m_examier_effect_score = null;
		}
		if(m_flag != null)
		{
			m_flag.Dispose();
			m_flag = null;
		}
		if(m_init_info != null)
		{
			m_init_info.Clear();
			m_init_info = null;
		}
	}

	void Update()
	{
		// The animator and the effect are advanced every frame, even in the tutorial state, before
		// any transition check.
		m_animator.Execution();
		EffectProc();

		// While ExaminerTutorial is set, transitions wait for ShowEndCallback, which starts the
		// reaction clip and changes the state.
		if(m_state == eState.ExaminerTutorial)
		{
			return;
		}

		// Transitions happen only when the current clip has finished. Each branch starts the next
		// clip, so the next finish moves the chain along.
		if(m_animator.IsPlayEnd())
		{
			// The skip button is hidden at each clip end. The Play* methods register the skip
			// callback again for the next clip.
			AppBattleObject.GetSkipButtonComponent().HideSkipButton();

			switch(m_state)
			{
			case eState.CookFinish:
				{
					bool is_show_tutorial = false;
					if(IsTutorialShowPage())
					{
						AppModuleTutorialAtlasLocation.Data[] pages = null;
						if(pages != null && pages.Length > 0)
						{
							is_show_tutorial = true;
							m_state = eState.ExaminerTutorial;
							StartShowPage(pages, "ScaleStart", true);
						}
					}
					if(!is_show_tutorial)
					{
						// PlayExaminerReaction returns true when it chose the player-side clip,
						// and the state records which side was shown.
						if(!PlayExaminerReaction())
						{
							m_state = eState.ExaminerReactionEnemy;
						}
						else
						{
							m_state = eState.ExaminerReactionPlayer;
						}
					}
				}
				break;
			case eState.ExaminerReactionPlayer:
			case eState.ExaminerReactionEnemy:
				// The bonus clip plays only when the player's examiner value is at least the
				// enemy's. Otherwise the chain goes straight to thinking.
				if(PlayExaminerBonus())
				{
					m_state = eState.ExaminerBonus;
				}
				else
				{
					PlayThinking();
					m_state = eState.ExaminerThinking;
				}
				break;
			case eState.ExaminerBonus:
				PlayThinking();
				m_state = eState.ExaminerThinking;
				break;
			case eState.ExaminerThinking:
				// PlayVictoryOrDefeat sets ExaminerVictory or ExaminerDefeat itself.
				PlayVictoryOrDefeat();
				break;
			case eState.ExaminerVictory:
			case eState.ExaminerDefeat:
				// VictoryEnd is a resting state: Update does not start the result clip, which
				// waits for a call to PlayResult.
				m_state = eState.VictoryEnd;
				break;
			case eState.ExaminerResult:
				m_state = eState.End;
				break;
			}
		}
	}

	// ------------------------------------
	// 		公開関数
	// ------------------------------------

	/// <summary>
	/// 再生開始
	/// </summary>
	public void Play()
	{
		// Child visibility is restored from the Awake snapshot, so a replay starts from the same
		// layout as the first play.
		ApplyInitInfo();

		m_state = eState.CookFinish;
		m_animator.RePlay(ANIMATOR_EXAMINER_COOKING_FINISH, false);
		// Samples the clip at time 0 so its first frame is applied right away.
		m_animator.Sampling(0f);
		AppBattleObject.GetSkipButtonComponent().RegistSkipButtonCallback(OnSkipButton);
	}

	/// <summary>
	/// 表示データのセットアップ
	/// </summary>
	public void SetupData()
	{
		if(m_flag == null)
		{
			m_flag = new aeFlag();
		}
		m_flag = new aeFlag();

		// Every value here comes from the current wave index, the two main units and the current
		// examiner. The sprites and counters filled here are what the clips started by Play
		// display.
		int wave_index = AppBattleData.GetWaveIndex();
		AppUnitMasterData player_master = AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData();
		AppUnitMasterData enemy_master = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData();
		AppExaminerMasterData examiner_master = AppBattleData.GetExaminerMasterDataOfCurrentWave();
		AppUnitDishMasterData unit_dish = AppBattleObject.GetUnitController().GetMainUnit().GetUnitDishMasterData(AppBattleData.GetCookThemeMasterDataOfCurrentWave().GetId());

		int score = AppBattleData.GetWaveScoreInGame(wave_index, false);
		int lv_bonus = AppBattleData.GetWaveLvBonusScoreInGame(wave_index);
		int fav_bonus = AppBattleData.GetWaveFavoriteBonusScoreInGame(wave_index);
		int attr_bonus = AppBattleData.GetWaveAttrBonusScoreInGame(wave_index);
		int skill_bonus = AppBattleData.GetWaveSkillBonusScoreInGame(wave_index);
		// The examiner bonus is computed from the player's wave total. For example, a score of
		// 1000 with bonuses of 100, 50, 30 and 20 passes 1200.
		m_examiner_bonus = AppBattleData.GetWaveExaminerBonusScoreInGame(wave_index, score + lv_bonus + fav_bonus + attr_bonus + skill_bonus);

		// 調理終了
		COOK_FINISH_PLAYER.atlas = AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		COOK_FINISH_PLAYER.spriteName = AppModuleUnitHelper.GetDetailSpriteName(player_master);
		COOK_FINISH_ENEMY.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		COOK_FINISH_ENEMY.spriteName = AppModuleUnitHelper.GetDetailSpriteName(enemy_master);

		// リアクション
		REACTION_PLAYER.atlas = AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		REACTION_PLAYER.spriteName = AppModuleUnitHelper.GetDetailSpriteName(player_master);
		REACTION_ENEMY.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		REACTION_ENEMY.spriteName = AppModuleUnitHelper.GetDetailSpriteName(enemy_master);

		EXAMINER_LIP.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		EXAMINER_LIP.spriteName = AppModuleExaminerHelper.GetLipSpriteName(examiner_master);
		CUTIN_LIP.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		CUTIN_LIP.spriteName = AppModuleExaminerHelper.GetLipSpriteName(examiner_master);

		// 審査員のセリフ
		if(examiner_master != null)
		{
			AppWavemsgMasterData wavemsg = examiner_master.QueryWavemsgMasterData();
			if(wavemsg != null)
			{
				List<string> msgs = wavemsg.GetBadMsgs();
				if(msgs != null && msgs.Count > 0)
				{
					// Only the first three bad messages are candidates. With five messages, count
					// is 3 and Random.Range(0, 3) gives index 0, 1 or 2; with two messages it
					// gives 0 or 1.
					int count = msgs.Count >= 3 ? 3 : msgs.Count;
					int index = Random.Range(0, count);
					string msg = msgs[index];
					// A null or empty message becomes empty text. If there are no messages at all,
					// the label keeps whatever text it already had.
					EXAMINER_SERIF.text = string.IsNullOrEmpty(msg) ? string.Empty : msg;
				}
			}
		}

		// カットイン
		CUTIN_S1.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		CUTIN_S1.spriteName = AppModuleExaminerHelper.GetCutInS1SpriteName(examiner_master);
		CUTIN_W1.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		CUTIN_W1.spriteName = AppModuleExaminerHelper.GetCutInW1SpriteName(examiner_master);
		CUTIN_W2.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		CUTIN_W2.spriteName = AppModuleExaminerHelper.GetCutInW2SpriteName(examiner_master);
		REACTION_ILLUST.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		REACTION_ILLUST.spriteName = AppModuleExaminerHelper.GetLargeSpriteName(examiner_master);

		// 計算開始
		START_EXAMINER.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		START_EXAMINER.spriteName = AppModuleExaminerHelper.GetLargeSpriteName(examiner_master);
		CALCULATE_START_PLAYER.atlas = AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		CALCULATE_START_PLAYER.spriteName = AppModuleUnitHelper.GetDetailSpriteName(player_master);
		// The counters are created only on the first SetupData and reused on later waves, so their
		// gauge objects and timing are fixed from that first call.
		if(m_player_score == null)
		{
			m_player_score = new AppBattleScore();
			m_player_score.Create(CALCULATE_START_SCORE_PLAYER.GetGaugeObjects(), CALCULATE_START_SCORE_PLAYER.GetPlayTime(), CALCULATE_START_SCORE_PLAYER.IsComma(), CALCULATE_START_SCORE_PLAYER.GetSpriteName(), aeSpeedRate.eType.BATTLE);
		}
		// The bonus digits are written straight into the gauge sprites with the "uco_spl" prefix.
		// Only the attribute bonus also passes its minus object.
		AppModuleSpriteHelper.SetDigitsSpriteName(lv_bonus, CALCULATE_START_SCORE_LV_BONUS_PLAYER.GetGaugeObjects(), "uco_spl", false, false, CALCULATE_START_SCORE_LV_BONUS_PLAYER.GetPlus(), null, true, false, null);
		AppModuleSpriteHelper.SetDigitsSpriteName(fav_bonus, CALCULATE_START_SCORE_FAV_BONUS_PLAYER.GetGaugeObjects(), "uco_spl", false, false, CALCULATE_START_SCORE_FAV_BONUS_PLAYER.GetPlus(), null, true, false, null);
		AppModuleSpriteHelper.SetDigitsSpriteName(attr_bonus, CALCULATE_START_SCORE_ATTR_BONUS_PLAYER.GetGaugeObjects(), "uco_spl", false, false, CALCULATE_START_SCORE_ATTR_BONUS_PLAYER.GetPlus(), CALCULATE_START_SCORE_ATTR_BONUS_PLAYER.GetMinus(), true, false, null);
		CALCULATE_START_ENEMY.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		CALCULATE_START_ENEMY.spriteName = AppModuleUnitHelper.GetDetailSpriteName(enemy_master);
		// This counter shows the examiner bonus computed above, while the enemy's examiner bonus
		// is written as static digits.
		m_player_score.SetVal(m_examiner_bonus);
		int enemy_bonus = AppBattleData.GetWaveEnemyExaminerBonusInGame(wave_index);
		AppModuleSpriteHelper.SetDigitsSpriteName(enemy_bonus, CALCULATE_START_SCORE_ENEMY.GetGaugeObjects(), "uco_spl", false, false, null, null, true, false, null);

		// 審査員リアクション
		REACTION_EXAMINER.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		REACTION_EXAMINER.spriteName = AppModuleExaminerHelper.GetLargeSpriteName(examiner_master);
		REACTION_EXAMINER_HAND_SPRITE.atlas = AppBattleObject.GetExaminerActor().GetCurrentAtlas();
		REACTION_EXAMINER_HAND_SPRITE.spriteName = AppModuleExaminerHelper.GetReactionSpriteName(examiner_master, AppBattleObject.GetUnitController().GetMainUnit().GetDishMasterData(-1));

		// ログ
		LOG_PLAYER.atlas = AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		LOG_PLAYER.spriteName = AppModuleUnitHelper.GetCutInSpriteName(player_master);
		if(m_log_player_score == null)
		{
			m_log_player_score = new AppBattleScore();
			m_log_player_score.Create(LOG_SCORE_PLAYER.GetGaugeObjects(), LOG_SCORE_PLAYER.GetPlayTime(), LOG_SCORE_PLAYER.IsComma(), LOG_SCORE_PLAYER.GetSpriteName(), aeSpeedRate.eType.BATTLE);
		}
		// The same wave total that was passed in to compute m_examiner_bonus.
		m_log_player_score.SetVal(score + lv_bonus + fav_bonus + attr_bonus + skill_bonus);
		LOG_ENEMY.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		LOG_ENEMY.spriteName = AppModuleUnitHelper.GetCutInSpriteName(enemy_master);
		AppModuleSpriteHelper.SetDigitsSpriteName(AppBattleData.GetWaveEnemyScoreInGame(wave_index), LOG_SCORE_ENEMY.GetGaugeObjects(), "uco_spl", false, false, null, null, true, false, null);

		// 試食
		EAT_PLAYER.atlas = AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		EAT_PLAYER.spriteName = AppModuleUnitHelper.GetDetailSpriteName(player_master);
		EAT_ENEMY.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		EAT_ENEMY.spriteName = AppModuleUnitHelper.GetDetailSpriteName(enemy_master);
		EAT_EXAMINER.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
		EAT_EXAMINER.spriteName = AppModuleExaminerHelper.GetEatingSpriteName(examiner_master);
		CUTIN_PLAYER.atlas = AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
		CUTIN_PLAYER.spriteName = AppModuleUnitHelper.GetCutInSpriteName(player_master);
		CUTIN_ENEMY.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		CUTIN_ENEMY.spriteName = AppModuleUnitHelper.GetCutInSpriteName(enemy_master);
		if(m_examier_score == null)
		{
			m_examier_score = new AppBattleScore();
			m_examier_score.Create(EAT_SCORE_EXAMINER.GetGaugeObjects(), EAT_SCORE_EXAMINER.GetPlayTime(), EAT_SCORE_EXAMINER.IsComma(), EAT_SCORE_EXAMINER.GetSpriteName(), aeSpeedRate.eType.BATTLE);
		}
		if(m_examier_effect_score == null)
		{
			m_examier_effect_score = new AppBattleScore();
			m_examier_effect_score.Create(EAT_SCORE_EFFECT_EXAMINER.GetGaugeObjects(), EAT_SCORE_EFFECT_EXAMINER.GetPlayTime(), EAT_SCORE_EFFECT_EXAMINER.IsComma(), EAT_SCORE_EFFECT_EXAMINER.GetSpriteName(), aeSpeedRate.eType.BATTLE);
		}

		// 料理
		DISH.atlas = AppBattleObject.GetDish().GetCurrentAtlas();
		// dish stays null when the unit has no dish for the current theme, and the name label is
		// then set to empty.
		AppDishMasterData dish = null;
		if(unit_dish != null)
		{
			dish = AppBattleData.GetDishMasterData(unit_dish.GetDishId());
		}
		DISH.spriteName = AppModuleDishHelper.GetSpriteName(dish);
		DISH_TEXT.text = dish == null ? string.Empty : dish.GetName();

		// 勝者
		bool is_player_win = AppBattleObject.GetWaveResultComponent().IsPlayerWin();
		if(!is_player_win)
		{
			WINNER_UNIT.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
			WINNER_UNIT.spriteName = AppModuleUnitHelper.GetDetailSpriteName(enemy_master);
			WINNER_UNIT_NAME.atlas = WINNER_UNIT.atlas;
			WINNER_UNIT_NAME.spriteName = AppModuleUnitHelper.GetNamePlateSpriteName(enemy_master);
		}
		else
		{
			WINNER_UNIT.atlas = AppBattleObject.GetUnitController().GetMainUnit().GetAtlas();
			WINNER_UNIT.spriteName = AppModuleUnitHelper.GetDetailSpriteName(player_master);
			WINNER_UNIT_NAME.atlas = WINNER_UNIT.atlas;
			WINNER_UNIT_NAME.spriteName = AppModuleUnitHelper.GetNamePlateSpriteName(player_master);
		}

		// With m_play_lv at 1, a sprite name such as "bg_@" becomes "bg_1".
		BG_EXAMINER.SetSpriteChangeFunc(ChangeSprite);
		m_play_lv = 1;

		// Any effect left over from an earlier wave is removed, and EffectProc starts again from
		// the waiting step.
		DeleteEffect();
		m_eff_proc = 0;
	}

	/// <summary>
	/// 考え中演出
	/// </summary>
	public void PlayThinking()
	{
		// Sets the state itself, so callers in Update and OnSkipButton can move on without setting
		// it.
		m_animator.RePlay(ANIMATOR_THINKING);
		m_state = eState.ExaminerThinking;
		AppBattleObject.GetSkipButtonComponent().RegistSkipButtonCallback(OnSkipButton);
	}

	/// <summary>
	/// 結果演出
	/// </summary>
	public void PlayResult()
	{
		// After this clip finishes, Update moves the state to End.
		m_animator.RePlay(ANIMATOR_RESULT);
		m_state = eState.ExaminerResult;
		AppBattleObject.GetSkipButtonComponent().RegistSkipButtonCallback(OnSkipButton);
	}

	/// <summary>
	/// True once the victory or defeat clip has finished and before PlayResult is called. A skip
	/// goes straight to End, so this stays false in that case.
	/// </summary>
	public bool IsVictoryEnd()
	{
		return m_state == eState.VictoryEnd;
	}

	/// <summary>
	/// True once the result clip has ended or a skip has finished the sequence.
	/// </summary>
	public bool IsPlayEnd()
	{
		return m_state == eState.End;
	}

	// ------------------------------------
	// 		非公開関数
	// ------------------------------------

	/// <summary>
	/// 子オブジェクトの表示状態を初期状態に戻す
	/// </summary>
	private void ApplyInitInfo()
	{
		if(m_init_info == null)
		{
			return;
		}

		GameObject[] children = aeGameObject.GetChildObejcts(GetGameObject());
		foreach(GameObject child in children)
		{
			// Children that are not in the snapshot, such as ones added after Awake, are left as
			// they are.
			if(m_init_info.ContainsKey(child))
			{
				aeGameObject.SetActive(child, m_init_info[child].bActive);
			}
		}
	}

	private void ChangeSprite(aeNGUISpriteExtend sprite, string atlas, string sprite_name)
	{
		// Every '@' in the incoming sprite name is replaced by the current level.
		sprite.spriteName = sprite_name.Replace("@", m_play_lv.ToString());
	}

	private bool IsTutorialShowPage()
	{
		return false;
	}

	/// <summary>
	/// スキップボタン押下
	/// </summary>
	private bool OnSkipButton()
	{
		// For states up to ExaminerBonus, the remaining chain is run in one call by skipping the
		// current clip and starting the next one. Each case begins at a later step, so it has
		// fewer steps left to run.
		if(m_state <= eState.ExaminerBonus)
		{
			eState next_state = eState.End;
			switch(m_state)
			{
			case eState.CookFinish:
				if(!IsTutorialShowPage())
				{
					// Each Skip acts on the clip that is current at that moment, before the next
					// Play* call replaces it.
					m_animator.Skip();
					PlayExaminerReaction();
					m_animator.Skip();
					// As in Update, the bonus step happens only when the player's examiner value
					// wins.
					if(PlayExaminerBonus())
					{
						m_animator.Skip();
					}
					PlayThinking();
					m_animator.Skip();
					PlayVictoryOrDefeat();
					m_animator.Skip();
					PlayResult();
				}
				else
				{
					// With a tutorial page showing, the state is left unchanged and the wave
					// result animator is not skipped.
					next_state = m_state;
				}
				break;
			case eState.ExaminerReactionPlayer:
			case eState.ExaminerReactionEnemy:
				m_animator.Skip();
				if(PlayExaminerBonus())
				{
					m_animator.Skip();
				}
				PlayThinking();
				m_animator.Skip();
				PlayVictoryOrDefeat();
				m_animator.Skip();
				PlayResult();
				break;
			case eState.ExaminerBonus:
				m_animator.Skip();
				PlayThinking();
				m_animator.Skip();
				PlayVictoryOrDefeat();
				m_animator.Skip();
				PlayResult();
				break;
			}

			// The state jumps straight to End, never passing through VictoryEnd.
			m_state = next_state;
			if(next_state == eState.End)
			{
				// The wave result animator is fast-forwarded as well, so both sequences finish
				// together.
				AppBattleObject.GetWaveResultComponent().SkipResultAnimator();
			}
		}
		else
		{
			// Later states. ExaminerResult matches no case here and is only marked as ended.
			switch(m_state)
			{
			case eState.ExaminerThinking:
				m_animator.Skip();
				PlayVictoryOrDefeat();
				m_animator.Skip();
				PlayResult();
				break;
			case eState.ExaminerVictory:
			case eState.ExaminerDefeat:
				m_animator.Skip();
				PlayResult();
				break;
			}

			m_state = eState.End;
			AppBattleObject.GetWaveResultComponent().SkipResultAnimator();
		}

		m_animator.Skip();
		SetActive(false);
		SetActive(true);

		// Every path returns true to the skip button component.
		return true;
	}

	private long RegistEffect()
	{
		// Any previous effect is deleted first, so m_eff_id tracks at most one effect.
		DeleteEffect();
		return aeEffectManager.Regist("ResultParticle", EFFECT_PARENT);
	}

	private void DeleteEffect()
	{
		if(m_eff_id >= 0L)
		{
			aeEffectManager.Delete(m_eff_id);
			m_eff_id = -1L;
		}
	}

	/// <summary>
	/// エフェクト制御
	/// </summary>
	private void EffectProc()
	{
		switch(m_eff_proc)
		{
		// Case 0 waits for the flag. Registration must return an id of 0 or more before the step
		// advances; otherwise it tries again the next frame.
		case 0:
			if(FLAG.IsFlagOn((int)eAnimatorFlag.PlayEffect))
			{
				m_eff_id = RegistEffect();
				if(m_eff_id >= 0L)
				{
					m_eff_proc = 1;
				}
			}
			break;
		case 1:
			// When the flag turns off, the effect starts fading out and the step moves to fading.
			if(!FLAG.IsFlagOn((int)eAnimatorFlag.PlayEffect))
			{
				aeEffectManager.FadeOut(m_eff_id, 0.3f, 1f, 0f);
				m_eff_proc = 2;
			}
			break;
		case 2:
			// Once the fade has finished, the effect is deleted and the cycle returns to waiting.
			// If the flag comes back on during the fade, the same effect fades back in without
			// being registered again.
			if(!aeEffectManager.IsFadeOut(m_eff_id))
			{
				DeleteEffect();
				m_eff_proc = 0;
			}
			else if(FLAG.IsFlagOn((int)eAnimatorFlag.PlayEffect))
			{
				aeEffectManager.FadeIn(m_eff_id, 0.3f, 1f, 1f);
				m_eff_proc = 1;
			}
			break;
		}
	}

	private bool IsPlayerWinExaminerValue()
	{
		float player_value = AppBattleObject.GetRackPhraseController().GetExaminerValue();
		float enemy_value = AppBattleObject.GetRackPhraseControllerForEnemy().GetExaminerValue();
		// Ties count as a player win: values of 2.5 and 2.5 pick the player reaction clip and also
		// play the bonus clip.
		return player_value >= enemy_value;
	}

	/// <summary>
	/// 審査員リアクション演出
	/// </summary>
	private bool PlayExaminerReaction()
	{
		bool is_player = false;
		if(!IsPlayerWinExaminerValue())
		{
			m_animator.RePlay(ANIMATOR_EXAMINER_REACTION3_ENEMY, false);
		}
		else
		{
			m_animator.RePlay(ANIMATOR_EXAMINER_REACTION3_PLAYER, false);
			is_player = true;
		}
		// The skip callback is registered again so skipping works during this clip.
		AppBattleObject.GetSkipButtonComponent().RegistSkipButtonCallback(OnSkipButton);
		return is_player;
	}

	/// <summary>
	/// 審査員ボーナス演出
	/// </summary>
	private bool PlayExaminerBonus()
	{
		// When the enemy's value is higher, this returns false without changing the clip or the
		// state.
		bool is_play = false;
		if(IsPlayerWinExaminerValue())
		{
			m_animator.RePlay(ANIMATOR_EXAMINER_BONUS_PLAYER);
			AppBattleObject.GetSkipButtonComponent().RegistSkipButtonCallback(OnSkipButton);
			is_play = true;
		}
		return is_play;
	}

	/// <summary>
	/// 勝敗演出
	/// </summary>
	private void PlayVictoryOrDefeat()
	{
		// The BGM switches to the win or lose track along with the clip. The state is set here so
		// that Update and OnSkipButton both move on from thinking.
		if(AppBattleObject.GetWaveResultComponent().IsPlayerWin())
		{
			m_animator.RePlay(ANIMATOR_VICTORY);
			m_state = eState.ExaminerVictory;
			aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMVsWin, 0.1f);
		}
		else
		{
			m_animator.RePlay(ANIMATOR_DEFEAT);
			m_state = eState.ExaminerDefeat;
			aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMVsLose, 0.1f);
		}
		AppBattleObject.GetSkipButtonComponent().RegistSkipButtonCallback(OnSkipButton);
	}

	/// <summary>
	/// チュートリアル表示
	/// </summary>
	protected void StartShowPage(AppModuleTutorialAtlasLocation.Data[] image_array, string animator_name = "ScaleStart", bool use_filter = true)
	{
		// Shows the pages as a page view with the given animator name and filter setting.
		// ShowEndCallback runs when they close.
		AppModuleTutorial.stTutorialState state = new AppModuleTutorial.stTutorialState(AppModuleTutorial.stTutorialState.eViewType.Page, animator_name, use_filter);
		AppModuleTutorial.Show(image_array, state, ShowEndCallback);
		// The skip button stays hidden while the pages are shown.
		AppBattleObject.GetSkipButtonComponent().HideSkipButton();
	}

	private void ShowEndCallback()
	{
		// Runs when the tutorial closes. It starts the reaction clip and leaves ExaminerTutorial,
		// so Update resumes its transitions.
		if(!PlayExaminerReaction())
		{
			m_state = eState.ExaminerReactionEnemy;
		}
		else
		{
			m_state = eState.ExaminerReactionPlayer;
		}
	}
}
