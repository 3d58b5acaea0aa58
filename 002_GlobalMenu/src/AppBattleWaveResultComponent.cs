/*
 * Plays a wave's result screen: the victory or defeat animation, the player and enemy scores, and
 * a bonus row per unit. ActiveOff hides the parts and resets m_state to AppearAnimationStart.
 * Initialize picks the outcome, fills the sprites, prepares m_animation_controller and moves to
 * AppearAnimationWait. Update runs the appear animations until they end, then the result animator
 * until it ends, reaching End, which IsEnd reports; SkipResultAnimator runs both phases out in one
 * call. A wave is won only when the clear theme is met and the player's score is at least the
 * enemy's.
 */
using System;
using UnityEngine;

public class AppBattleWaveResultComponent : aeMonoBehaviourBaseExtend
{
	private const string ANIMATION_NAME_WIN		= "Victory";
	private const string ANIMATION_NAME_LOSE	= "Defeat";
	private const string ANIMATION_BUTTON_IDLING = "NextButton";

	// クリア条件の種類.
	private const int CLEAR_COND_TYPE_NONE		= 0;
	/// <summary>
	/// Only types 0, 2 and 4 are handled by IsAchieveTheme; any other type counts as not achieved,
	/// so the wave is lost.
	/// </summary>
	private const int CLEAR_COND_TYPE_SCORE		= 2;
	private const int CLEAR_COND_TYPE_TENSION	= 4;

	/// <summary>
	/// One entry per unit slot; Initialize reads GetCoopBattleUnitIndexList() at the same position,
	/// so that list needs at least as many entries as SCORE_TYPE.
	/// </summary>
	[Serializable]
	private struct stScoreType
	{
		public aeNGUISpriteExtend	TYPE;
		public aeNGUISpriteExtend	ATTRIBUTE;
		public aeNGUISpriteExtend	FAVORITE;
	};

	/// <summary>
	/// ステート.
	/// </summary>
	private enum eState
	{
		/// <summary>
		/// Value 0, the default of m_state: nothing is initialized yet, Update has no case for it,
		/// and SkipResultAnimator initializes from it.
		/// </summary>
		AppearAnimationStart = 0,
		AppearAnimationWait,
		ScoreAnimationWait,
		End,
	};


	// アニメーションコンポーネント.
	[SerializeField]
	private aeAnimationEngine.ae2DAnimatorComponent		RESULT_ANIMATOR;

	// プレイヤースコアオブジェクト.
	[SerializeField]
	private AppBattleScoreComponent			PLAYER_SCORE;
	// 敵スコアオブジェクト.
	[SerializeField]
	private AppBattleScoreComponent			ENEMY_SCORE;
	// ネクストスプライト.
	[SerializeField]
	private aeNGUISpriteExtend	NEXT;

	// 属性情報.
	[SerializeField]
	private stScoreType[]		SCORE_TYPE;

	// プレイヤー名前のオブジェクト.
	[SerializeField]
	private GameObject		PLAYER_SCORE_ROOT;
	// 敵名前のオブジェクト.
	[SerializeField]
	private GameObject		ENEMY_SCORE_ROOT;

	// 演出情報.
	[SerializeField]
	private AppBattleResultAnimationController.stAnimationInfo[]	ANIMATIONS;
	// 演出コントローラ.
	private AppBattleResultAnimationController			m_animation_controller;

	// HTTPのエラーのため巻き戻し再生中かどうか。
	private bool			m_resumue_error;

	private AppBattleWaveResultComponent.eState		m_state;

	// プレイヤーが勝ちかどうか判定するメソッド.
	public bool IsPlayerWin()
	{
		// Gives the same result as IsWin, which also requires the theme; the theme is simply
		// checked first.
		bool	is_win	= false;
		if (this.IsAchieveTheme() == true)
		{
			is_win  = this.IsWin();
		}
		return is_win;
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		// 親を破棄.
		base.OnDestroy();

		// 演出コントローラ.
		if (this.m_animation_controller != null)
		{
			this.m_animation_controller.Release();
			this.m_animation_controller	= null;
		}
	}

	/// <summary>
	/// オフにする.
	/// </summary>
	public void ActiveOff()
	{
		// それぞれのオブジェクトを消す.
		aeGameObject.SetActive(this.RESULT_ANIMATOR.gameObject, false);
		aeGameObject.SetActive(this.PLAYER_SCORE.GetGameObject(), false);
		aeGameObject.SetActive(this.ENEMY_SCORE.GetGameObject(), false);
		aeGameObject.SetActive(this.NEXT.gameObject, false);
		this.SetActive(false);

		// Going back to the start state makes a later SkipResultAnimator initialize again before
		// skipping.
		this.m_state    = eState.AppearAnimationStart;
	}

	/// <summary>
	/// HTTPのエラーのため巻き戻し再生中かどうか.
	/// </summary>
	public bool IsResumueOfHttpError()
	{
		return this.m_resumue_error;
	}

	/// <summary>
	/// HTTPのエラーのため巻き戻し再生中設定.
	/// </summary>
	public void SetResumueOfHttpError( bool flag	)
	{
		this.m_resumue_error = flag;
	}

	// 初期化.
	public void Initialize()
	{
		// 勝ちかどうか判定.
		bool	is_win	= this.IsWin();

		// それぞれのオブジェクトを表示.
		aeGameObject.SetActive(this.RESULT_ANIMATOR.gameObject, true);
		aeGameObject.SetActive(this.PLAYER_SCORE.gameObject, true);
		aeGameObject.SetActive(this.ENEMY_SCORE.gameObject, true);

		// 速度をウェーブデモに変更.
		this.RESULT_ANIMATOR.SetSpeedType(aeSpeedRate.eType.WAVE_DEMO);

		// もし達成系のテーマだったら.
		if (IsAchieveTheme() == true)
		{
			// The wave win flag is written only when the theme is met; otherwise it keeps whatever
			// it held.
			AppBattleData.SetWaveWinFlag(is_win);
			// 勝ちの場合.
			if (is_win == true)
			{
				// 勝ちアニメーションアニメーションを再生.
				this.RESULT_ANIMATOR.RePlay(AppBattleWaveResultComponent.ANIMATION_NAME_WIN);
				// 勝ち設定.
				aeGameObject.GetComponent<AppBattleWaveResultMakerComponent>(this.RESULT_ANIMATOR.GetGameObject()).SetupWin();
			}
			// 負けの場合.
			else
			{
				// 負けアニメーションアニメーションを再生.
				this.RESULT_ANIMATOR.RePlay(AppBattleWaveResultComponent.ANIMATION_NAME_LOSE);
				// 負け設定.
				aeGameObject.GetComponent<AppBattleWaveResultMakerComponent>(this.RESULT_ANIMATOR.GetGameObject()).SetupLose();
			}
		}
		// 達成系以外の場合は勝たない.
		else
		{
			// 負けアニメーションアニメーションを再生.
			this.RESULT_ANIMATOR.RePlay(AppBattleWaveResultComponent.ANIMATION_NAME_LOSE);
			// 負け設定.
			aeGameObject.GetComponent<AppBattleWaveResultMakerComponent>(this.RESULT_ANIMATOR.GetGameObject()).SetupLose();
		}

		// サンプリング.
		this.RESULT_ANIMATOR.Sampling(0.0f);

		// スコアの画像セット.
		AppModuleSpriteHelper.SetDigitsSpriteName(AppBattleData.GetWaveScoreInGame(AppBattleData.GetWaveIndex(), true), this.PLAYER_SCORE.GetGaugeObjects(), this.PLAYER_SCORE.GetSpriteName(), false);
		// Both scores come from the current wave index and are drawn as digit sprites into their
		// gauge objects.
		AppModuleSpriteHelper.SetDigitsSpriteName(AppBattleData.GetWaveEnemyScoreInGame(AppBattleData.GetWaveIndex()), this.ENEMY_SCORE.GetGaugeObjects(), this.ENEMY_SCORE.GetSpriteName(), false);

		// ユニットの数分回す.
		for (int i = 0; i < this.SCORE_TYPE.Length; i++)
		{
			// ユニットデータ取得.
			AppBattleUnit	unit	= AppBattleObject.GetUnitController().GetUnit(AppBattleData.GetCoopBattleUnitIndexList()[i]);

			// 属性の有利不利.
			float	super_rate  = AppBattleRule.GetSuperiorRate(unit, AppBattleObject.GetEnemyUnitController().GetMainUnit());
			// A rate of exactly 0 hides the type icon, so the up sprite chosen for 0 is never
			// seen; a rate of 1.2 shows up and -0.5 shows down. The favourite icon below turns on
			// when the dish, genre and food checks together count at least one.
			aeGameObject.SetActive(this.SCORE_TYPE[i].TYPE.gameObject, super_rate != 0.0f);
			// 有利の属性の場合.
			if (super_rate >= 0.0f)
			{
				// 有利のスプライトをセット.
				this.SCORE_TYPE[i].TYPE.spriteName	= "uic_bouns_type_up";
			}
			// 不利の属性の場合.
			else
			{
				// 不利のスプライトをセット.
				this.SCORE_TYPE[i].TYPE.spriteName	= "uic_bouns_type_down";
			}
			// 属性.
			this.SCORE_TYPE[i].ATTRIBUTE.spriteName		= AppModuleUnitHelper.GetAttrSpriteName(unit.GetUnitUserData().GetMasterData());
			// お気に入りの数.
			int	favorite_count	= 0;
			// 現在の料理が好きかどうかチェック.
			favorite_count	+= AppBattleRule.GetFavCurrentDishCount(unit);
			// 現在の料理が好きな分類出ないかチェック.
			favorite_count	+= AppBattleRule.GetFavCurrentDishGenreCount(unit);
			// 現在の食材が好きかどうかチェック.
			favorite_count	+= AppBattleRule.GetFavCurrentFoodCount(unit);

			// お気に入りの数でスプライトを切り替え.
			this.SCORE_TYPE[i].FAVORITE.spriteName	= (favorite_count <= 0) ? "ufo_bouns_off" : "ufo_bouns_on";
		}

		// リザルト演出コントローラ.
		if (this.m_animation_controller == null)
		{
			// 作成.
			this.m_animation_controller	= new AppBattleResultAnimationController();
		}
		// 準備.
		this.m_animation_controller.Prepare(this.ANIMATIONS, null);
		// Set last so Update only starts running the controller once Prepare has been called.
		this.m_state    = eState.AppearAnimationWait;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// AppearAnimationStart has no case, so Update does nothing until Initialize or
		// SkipResultAnimator moves the state on.
		switch (this.m_state)
		{
			// The appear phase drives the controller by hand each frame; the result animator is
			// not stepped here.
			case eState.AppearAnimationWait:
				// 実行.
				this.m_animation_controller.Execution();
				// 演出が終了していた場合.
				if (this.m_animation_controller.IsEnd() == true)
				{
					// ステートをスコアアニメーション待機に移行.
					this.m_state	= eState.ScoreAnimationWait;
				}
				break;
			// Only after the appear animations end is RESULT_ANIMATOR stepped, so its play-end
			// check waits for the appear phase.
			case eState.ScoreAnimationWait:
				// アニメーション実行.
				this.RESULT_ANIMATOR.Execution();
				// アニメーション再生が終了した場合.
				if (this.RESULT_ANIMATOR.IsPlayEnd() == true)
				{
					// ステートを終了に移行.
					this.m_state	= eState.End;
				}
				break;
			// End stays put until ActiveOff or Initialize changes the state.
			case eState.End:
				break;
		}
	}

	/// <summary>
	/// 勝ったかどうかを返す.
	/// </summary>
	public bool IsWin()
	{
		// Ties go to the player: 1200 against 1200 wins, provided IsAchieveTheme holds.
		return ((AppBattleData.GetWaveScoreInGame() >= AppBattleData.GetWaveEnemyScoreInGame(AppBattleData.GetWaveIndex())) && this.IsAchieveTheme() == true);
	}

	/// <summary>
	/// 勝利条件達成かどうかを返す.
	/// </summary>
	public bool IsAchieveTheme()
	{
		switch (AppBattleData.GetCurrentWaveMasterData().GetClearCondType())
		{
			case AppBattleWaveResultComponent.CLEAR_COND_TYPE_NONE:
			{
				// クリアテーマなし.
				return true;
			}
			// With a first clear value of 5000, a score of exactly 5000 meets the theme.
			case AppBattleWaveResultComponent.CLEAR_COND_TYPE_SCORE:
			{
				// クリアテーマ.
				return AppBattleData.GetWaveScoreInGame() >= AppBattleData.GetCurrentWaveMasterData().GetClearCondVals()[0];
			}
			// Tension is scaled by 100 before comparing, so a tension of 0.8 becomes 80 and meets
			// a clear value of 80.
			case AppBattleWaveResultComponent.CLEAR_COND_TYPE_TENSION:
			{
				// クリアテーマ.
				return (AppBattleObject.GetUnitController().GetMainUnit().GetTension() * 100.0f) >= AppBattleData.GetCurrentWaveMasterData().GetClearCondVals()[0];
			}
		}
		// Unhandled theme types fall through to here.
		return false;
	}
		
	/// <summary>
	/// リザルト演出をスキップする.
	/// </summary>
	public void SkipResultAnimator()
	{
		// 初期化していない場合は初期化する.
		if (this.m_state == eState.AppearAnimationStart)
		{
			// The controller only exists after Initialize, so an uninitialized result is shown and
			// set up first; the rest of the method then skips both phases and ends in End within
			// this call.
			this.SetActive(true);
			this.Initialize();
		}
		// スキップ.
		this.m_animation_controller.Skip();
		// ステートに設定.
		this.m_state	= eState.ScoreAnimationWait;

		// 直ぐにスコアをセットしてスコアアニメーションを強制終了.
		if (this.m_state == eState.ScoreAnimationWait)
		{
			// スキップ.
			this.RESULT_ANIMATOR.Skip();
			// 終了ステートに設定.
			this.m_state	= eState.End;
		}
	}

	/// <summary>
	/// 終了したかどうか.
	/// </summary>
	public bool IsEnd()
	{
		return (this.m_state == eState.End);
	}

	// Idling再生開始.
	public void OnPlayIdling()
	{
		// ネクストボタンスプライトを表示.
		aeGameObject.SetActive(this.NEXT.gameObject, true);
		// Idling再生.
		this.GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>().RePlay(AppBattleWaveResultComponent.ANIMATION_BUTTON_IDLING);
		// 表示.
		aeGameObject.SetActive(this.NEXT.gameObject, true);
	}

	/// <summary>
	/// アニメーション再生処理.
	/// </summary>
	public void PlayIdling()
	{
		// Called each frame by the owner; restarting NextButton whenever it ends keeps the idle
		// animation looping.
		this.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().Execution();
		if (this.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().IsPlayEnd())
		{
			this.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>().RePlay(AppBattleWaveResultComponent.ANIMATION_BUTTON_IDLING);
		}
	}
}
