/// <summary>
/// Keeps a reusable pool of score popups, four prepared up front, and advances the playing ones on
/// each Execution as a registered task. Create reuses the first entry that is not playing or
/// appends a new one, and m_alive_count tracks how many are playing so Execution returns at once
/// when none are.
/// </summary>
public class AppBattleGetScores : aeObjectTask
{
    const int INITIAL_CREATE_COUNT = 4;
    aeList<AppBattleGetScore> m_scores;
    int m_alive_count;

    public AppBattleGetScores()
    {
        aeObjectTaskManager.GetInstance().RegistTask(this, 1000, false, "get_score");
        
        m_scores = new aeList<AppBattleGetScore>(32);
        m_alive_count = 0;

        for (int i=0; i<INITIAL_CREATE_COUNT; ++i)
        {
            AppBattleGetScore _tmp = new AppBattleGetScore();
            // Only these pre-made entries go through CreateObjectBefore; entries appended later by
            // Create skip it.
            _tmp.CreateObjectBefore();
            m_scores.Add(_tmp);
        }
    }

	public void UnRegist()
	{
		aeObjectTaskManager.GetInstance().UnRegist(GetTaskId());
	}

    public void Create(int score, float element_bonus, UnityEngine.Vector3 pos)
    {
        int index = -1;
        for (int i = 0; i < m_scores.GetCount(); ++i)
        {
            if (!m_scores[i].IsPlaying())
            {
                index = i;
                break;
            }
        }
        
        if(index != -1)
        {
            m_scores[index].Create(score, element_bonus, pos);
        }
        else
        {
            AppBattleGetScore _new = new AppBattleGetScore();
            _new.Create(score, element_bonus, pos);
            m_scores.Add(_new);
        }
        ++m_alive_count;
    }

    public override void Dispose()
    {
        base.Dispose();
        if(m_scores != null)
        {
            for(int i=0; i<m_scores.GetCount(); ++i)
            {
                m_scores[i].Dispose();
                m_scores[i] = null;
            }
            m_scores = null;
        }
    }

    override public void Execution()
    {
        if (m_alive_count <= 0)
        {
            return;
        }
        base.Execution();
        for (int i = 0; i < m_scores.GetCount(); ++i)
        {
			if (m_scores[i].IsPlaying())
			{
				m_scores[i].Execution();
                // The count drops only when an entry stops during its own tick, which balances the
                // increment Create makes for every started popup.
                if (!m_scores[i].IsPlaying())
                {
                    m_alive_count--;
                }
			}
        }
    }
}
