using UnityEngine;

/// <summary>
/// Counts a score up from zero on a gauge at wave-demo speed.
/// </summary>
public class AppBattleWaveResultScoreComponent : aeMonoBehaviourBase
{
	// スコアオブジェクト.
	[SerializeField]
	private AppBattleScoreComponent	SCORE;

	// スコア.
	private AppBattleScore			m_score;

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		// 親を破棄.
		base.OnDestroy();

		// スコア.
		if (this.m_score != null)
		{
			// 解放.
			this.m_score.UnRegist();
			// クリア.
			this.m_score	= null;
		}
	}

	/// <summary>
	/// 値をセットする.
	/// </summary>
	public void SetValue( int score)
	{
		// スコアが存在しない場合.
		if (this.m_score == null)
		{
			// 生成.
			this.m_score    = new AppBattleScore();
		}
		// 生成.
		this.m_score.Create(this.SCORE.GetGaugeObjects(), this.SCORE.GetPlayTime(), this.SCORE.IsComma(), this.SCORE.GetSpriteName(), aeSpeedRate.eType.WAVE_DEMO);
		// 値をセットする.
		this.m_score.SetVal(0);
		// The count-up starts from 0, so the whole score is always animated even if SetValue is
		// called again.
		this.m_score.AddScore(score, false);
	}

	/// <summary>
	/// 再生の終了確認.
	/// </summary>
	public bool IsPlayEnd()
	{
		// 終了を返す.
		return !this.m_score.IsPlaying();
	}
}
