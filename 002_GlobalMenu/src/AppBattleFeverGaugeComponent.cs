/*
 * Animates a gauge fill sprite toward a target rate. SetFillAmount clamps the rate and either
 * applies it at once or records the start and end values. Update then interpolates linearly
 * between them over the given time, using battle-speed delta time.
 */
using UnityEngine;
using aeNGUI;
using aeAnimationEngine;
using aeUnityEngine;

public class AppBattleFeverGaugeComponent : AppBattleGaugeComponent
{
	[SerializeField] private aeNGUISpriteExtend	GAUGE_IN;					//インゲージ

	private float m_timer;
	private float m_limit_time;
	private float m_begin_rate;
	private float m_end_rate;

	private void Awake( )
	{
	}

	public void SetFillAmount( float rate, float time=-0.1f )
	{
		if( GAUGE_IN != null ){
			rate = Mathf.Clamp01( rate );

			m_timer = 0.0f;
			m_limit_time = time;
			if( time <= 0.0f ){
				GAUGE_IN.fillAmount = rate;
			}
			else{
				m_begin_rate = GAUGE_IN.fillAmount;
				m_end_rate = rate;
			}
		}
	}

	void Update()
	{
		if( m_limit_time > 0.0f ){
			m_timer+=aeSpeedRate.GetDeltaTime( aeSpeedRate.eType.BATTLE );
			float rate = m_timer / m_limit_time;
			if( rate >= 1.0f ){
				rate = 1.0f;
				// A negative limit stops interpolation until the next timed SetFillAmount call.
				m_limit_time = -1.0f;
			}
			if( GAUGE_IN != null ){
				GAUGE_IN.fillAmount = m_begin_rate + (m_end_rate - m_begin_rate) * rate;
			}
		}
	}
}
