/*
 * Produces a repeating half-sine pulse whose height can fade out linearly over a time limit. Reset
 * sets the pulse period, the limit and the speed-rate channel. The caller calls Execution each
 * frame to advance time by that channel's delta, and reads GetRate for the current value. With a
 * limit of zero or less, the pulse keeps full height and IsComplete stays false.
 */
using UnityEngine;

public class AppModuleValueCalcSpring
{
    private float m_time;
    private float m_limit_time;
    private float m_cycle;
    private aeSpeedRate.eType m_spd_type;

    public AppModuleValueCalcSpring()
    {
        m_time = 0;
        m_limit_time = 1;
        m_cycle = 0.25f;
        m_spd_type = aeSpeedRate.eType.UI;
    }
    public void Reset(float cycle, float limit_time = -1, aeSpeedRate.eType spd_type = aeSpeedRate.eType.UI_PRIOR)
    {
        m_time = 0;
        m_cycle = cycle;
        m_limit_time = limit_time;
        m_spd_type = spd_type;
    }
    public bool IsComplete()
    {
        if (m_limit_time <= 0)
        {
            return false;
        }
        return (m_time >= m_limit_time);
    }
    public float GetRate()
    {
        float rate = 0;
        float pow = 1;

        if (m_limit_time > 0)
        {
            // The fade factor falls linearly from 1 at time 0 to 0 at the limit and stays 0 after
            // it.
            pow = m_time / m_limit_time;
            if (pow > 1)
            {
                pow = 1;
            }
            pow = 1f - pow;
        }

        // Takes the fraction of the current period, then sin(fraction × 180°) rises from 0 to 1
        // and back to 0 in each period. With period 0.25, limit 1 and time 0.375, the fraction is
        // 0.5, the sine is 1 and the fade is 0.625, so the result is 0.625.
        rate = m_time / m_cycle;
        rate = m_time - (m_cycle * (int)rate);
        rate /= m_cycle;
        if (rate > 1)
        {
            rate = 1;
        }
        rate = Mathf.Sin(Mathf.Deg2Rad * (rate * 180));

        rate *= pow;

        return rate;
    }

    public void Execution()
    {
        m_time += aeSpeedRate.GetDeltaTime(m_spd_type);
    }
}
