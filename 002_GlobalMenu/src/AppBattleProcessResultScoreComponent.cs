/*
 * Counts a result score up from zero with an AppBattleScore helper, configured from the SCORE
 * component's gauge objects, play time, comma flag and sprite name on the ProcessResult speed
 * rate.
 */
using UnityEngine;

public class AppBattleProcessResultScoreComponent : aeMonoBehaviourBase
{
	[SerializeField]
    AppBattleScoreComponent SCORE;

    AppBattleScore m_score;

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (m_score != null)
        {
            m_score.UnRegist();
            m_score = null;
        }
    }

    public void SetValue(int score)
    {
        if (m_score == null)
        {
            m_score = new AppBattleScore();
        }
        
        m_score.Create(SCORE.GetGaugeObjects(), SCORE.GetPlayTime(), SCORE.IsComma(), SCORE.GetSpriteName(), aeSpeedRate.eType.ProcessResult);
        m_score.SetVal(0);
        m_score.AddScore(score, false);
    }
	
	/// <summary>
	/// Call only after SetValue, because m_score stays null until then.
	/// </summary>
	public bool IsPlayEnd()
    {
        return m_score.IsPlaying() == false;
    }

}
