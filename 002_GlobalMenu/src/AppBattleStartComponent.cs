/*
 * Runs the battle opening in order: the VS intro, then a START clip, then an idle end state.
 * PlayStart activates the object and starts the VS component. Update waits for VS to finish, then
 * sets up unit images, the enemy display, the tension gauge and the first unit processes. It then
 * picks a boss or normal clip and waits for it to end. IsPlaying stays true until End, and ReqSkip
 * forwards or applies a skip according to the current state.
 */
using UnityEngine;

/// <summary>
/// バトル開始メニュー.
/// </summary>
public class AppBattleStartComponent : aeMonoBehaviourBase {
	// 2Dアニメーションの名前
	private const string ANIMATOR_START         = "Start";
	private const string ANIMATOR_START_DEFAULT = "StartDefault";

	[SerializeField]
	private AppBattleVSComponent VS;

	//-------------------------------
	// 状態
	//-------------------------------
	private enum eState {
		VS,
		StartPlay,	// START!!アニメ再生前.
		Start,		// START!!アニメ.
		End,
	};

	//--------------
	// モード共通変数
	//--------------
	// 2Dアニメーション
	private aeAnimationEngine.ae2DAnimatorComponent m_animator;
	private eState m_state;


	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
		m_animator = GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
		m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE);
	}

	/// <summary>
	/// 削除.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// 2Dアニメーション削除
		if(m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
	}

	/// <summary>
	/// 再生開始
	/// </summary>
	public void PlayStart()
	{
		// アクティブオン
		SetActive(true);

		m_state = eState.VS;

		VS.PlayStart();
	}

	/// <summary>
	/// スキップ用
	/// </summary>
	public void ReqSkip()
	{
		switch(m_state) {
		case eState.VS:
			VS.ReqSkip();
			break;
		case eState.StartPlay:
			// Moves straight to Start, so the StartPlay step in Update that chooses the boss or
			// normal clip does not run after this skip.
			if(!m_animator.IsPlayEnd())
			{
				m_animator.Skip();
			}
			m_state = eState.Start;
			break;

		case eState.Start:
			if(!m_animator.IsPlayEnd())
			{
				m_animator.Skip();
			}
			break;

		case eState.End:
			break;
		}
	}

	/// <summary>
	/// スキップボタンが押されたら.
	/// </summary>
	private bool OnSkipButton()
	{
		ReqSkip();
		return true;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		switch(m_state) {
		case eState.VS:
			if(!VS.IsPlaying())
			{
				// スキップボタン無効に
				AppBattleObject.GetSkipButtonComponent().HideSkipButton();

				// ユニット画像設定.
				AppBattleObject.SetPlayerImage();
				AppBattleObject.GetEnemyUnitComponent().SetImage();

				// 敵表示.
				AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(true);

				// ウェーブ開始時の処理.
				AppBattleObject.PlayPostWaveStart();

				// テンション表示.
				aeGameObject.SetActive( AppBattleObject.GetPlayerTensionObject(), true );

				// キャラクターアニメーション再開.
				AppBattleObject.SkipUnitAnimator();

				// プロセス開始
				if(AppBattleData.GetProcessIndex() == 0)
				{
					// Runs only when AppBattleData reports process index 0; other indices go
					// straight to hiding VS.
					AppBattleObject.GetUnitController().StartFirstProcess();
					AppBattleObject.GetEnemyUnitController().StartFirstProcess();
				}

				VS.ActiveOff();

				// 次へ
				m_state = eState.StartPlay;
			}
			break;
		case eState.StartPlay:
			// GetIsBoss returns a number. Exactly 1 selects the boss clip, and any other value
			// selects the default clip.
			if(AppBattleData.GetCurrentWaveMasterData().GetIsBoss() == 1)
			{
				// ボスの時はボス演出を再生.
				m_animator.RePlay( ANIMATOR_START );
			}
			else
			{
				// 通常ウェーブなら通常演出を再生.
				m_animator.RePlay( ANIMATOR_START_DEFAULT );
			}

			// 次へ
			m_state = eState.Start;
			break;
		case eState.Start:
			AppBattleObject.ExecuteAnimator( m_animator );
			if(m_animator.IsPlayEnd())
			{
				// スキップボタン無効に
				AppBattleObject.GetSkipButtonComponent().HideSkipButton();
				// 次へ
				m_state = eState.End;
			}
			break;
		case eState.End:
			break;
		}
	}

	/// <summary>
	/// 再生中かどうかの確認
	/// </summary>
	public bool IsPlaying()
	{
		// True in every state except End. Since the default state is VS, it is also true before
		// PlayStart is first called.
		return !(m_state == eState.End);
	}

}
