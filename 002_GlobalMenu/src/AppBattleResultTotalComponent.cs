/*
 * Lays out the total score digits and counts them up with its own speed type. The caller polls
 * IsPlayEnd, which plays a gain sound on each poll while the count runs, and may call Skip.
 * SetObject must run first, since both of those use the score it creates.
 */
using UnityEngine;

// トータルボーナスコンポーネント
public class AppBattleResultTotalComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private AppBattleScoreComponent	SCORE = null;
	[SerializeField]
	private aeNGUISpriteExtend NEW_MARK = null;

	private AppBattleScore m_score = null;		//スコア再生

	public override void OnDestroy( )
	{
		base.OnDestroy( );

		if( m_score != null )
		{
			m_score.Dispose( );
			m_score = null;
		}
	}

	// 変数を使用してオブジェクト設定
	public void SetObject()
	{
		stBattleResultData data = AppBattleData.GetBattleResultResumeData( );
		int point = data.input_data.total_score;

		const float OFFSET_X = 62f;

		// This simplifies to (L - 1) × 31 for an L-digit score. For 1234 it gives 93, and digit i
		// sits at 93 - 62i, so the digits at 93, 31, -31 and -93 centre on 0.
		float position_x= aeViewPort.GetDefaultScreenWidth() / 2f - ( aeViewPort.GetDefaultScreenWidth() - point.ToString().Length*OFFSET_X)/2f - OFFSET_X/2f;

		//スコアオフセット調整
		for (int i = 0; i < SCORE.GetGaugeObjects().Length; i++)
		{
			// Objects with indexes 0 through L are placed; any beyond that keep their positions.
			if (i > point.ToString().Length)
			{
				break;
			}
			SCORE.GetGaugeObjects()[i].transform.localPosition = new Vector3(position_x - i*OFFSET_X, 0, 0);
		}

		//リザルト画面トータルスコアのみ、独自な再生速度処理で動かす
		m_score = new AppBattleScore( );
		m_score.Create( SCORE.GetGaugeObjects(), SCORE.GetPlayTime(), SCORE.IsComma(), SCORE.GetSpriteName(), aeSpeedRate.eType.DownLate);
		m_score.AddScore(point, false);
	}

	// 再生終了
	public bool IsPlayEnd( )
	{
		if( m_score.IsPlaying( ) )
		{
			aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeGain);
			return false;
		}

		return true;
	}
	// スキップ
	public void Skip()
	{
		m_score.Skip();
	}
}
