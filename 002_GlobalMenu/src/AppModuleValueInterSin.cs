/*
 * Eases a value from 0 to 1 along a quarter sine over a set time, advanced each frame by Execution
 * with the delta of the chosen speed-rate channel. The value rises fast at first, slows near the
 * end and stays at 1 once the limit is reached.
 */
using UnityEngine;

public class AppModuleValueInterSin
{
	private float m_time;
	private float m_limit_time;
	private aeSpeedRate.eType m_spd_type;
	
	public AppModuleValueInterSin()
	{
		m_time = 0;
		m_limit_time = 1;
		m_spd_type = aeSpeedRate.eType.UI;
	}
	public void Reset(float limit_time, aeSpeedRate.eType spd_type = aeSpeedRate.eType.UI)
	{
		m_time = 0;
		m_limit_time = limit_time;
		m_spd_type = spd_type;
	}
    public float GetRate()
	{
		float rate = m_time / m_limit_time;
		if (rate >= 1f)
		{
			rate = 1;
		}
		// At half the limit the result is sin(π/4), about 0.707.
		rate = Mathf.Sin(rate * (Mathf.PI / 2));

		return rate;
	}
	
	public bool IsComplete()
	{
		return (m_time >= m_limit_time);
	}
	
	public void Execution()
	{
		m_time += aeSpeedRate.GetDeltaTime(m_spd_type);
	}
}
