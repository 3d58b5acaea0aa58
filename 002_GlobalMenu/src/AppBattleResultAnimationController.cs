using UnityEngine;

public class AppBattleResultAnimationController
{
	/// <summary>
	/// Animation structure
	/// </summary>
	[System.Serializable]
public struct stAnimationInfo
	{
		/// <summary>
		/// Animation
		/// </summary>
		public AppBattleResultAnimationComponent animation;

		/// <summary>
		/// Play start time
		/// </summary>
		public float start_time;
	}

	/// <summary>
	/// End callback
	/// </summary>
	public delegate void OnAnimationEnd();

	private stAnimationInfo[]			m_animations;			// Animation
	private float						m_time;					// Play time
	private OnAnimationEnd				m_call_back;			// Animation end callback
	private int							m_end_animation_count;	// Number of animations completed
	private bool						m_is_end;				// If it's finished

	/// <summary>
	/// Release
	/// </summary>
	public void Release()
	{
		m_animations = null;
		m_end_animation_count = 0;
		m_time = 0.0f;
		m_call_back = null;
		m_is_end = false;
	}

	/// <summary>
	/// execution
	/// </summary>
	public void Execution()
	{
		if (m_animations == null || m_animations.Length <= 0)
		{
			return;
		}

		m_time += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.UI);

		for (int i = 0; i < m_animations.Length; ++i)
		{
			// Each entry gets time relative to its own start: with m_time 1.5 and start_time 0.5,
			// it plays at 1.0. Entries whose start is still ahead are not touched.
			float time = m_time - m_animations[i].start_time;
			if (time >= 0.0f)
			{
				m_animations[i].animation.Play(time);
			}
		}
	}

	/// <summary>
	/// Prepare
	/// </summary>
	/// <param name="animations">Animation</param>
	/// <param name="call_back">Callback</param>
	public void Prepare(stAnimationInfo[] animations, OnAnimationEnd call_back)
	{
		// Null or empty input leaves the previous state and callback in place.
		if (animations == null || animations.Length <= 0)
		{
			return;
		}

		m_time = 0.0f;
		m_is_end = false;
		m_animations = animations;
		m_end_animation_count = 0;
		m_call_back = call_back;

		for (int i = 0; i < m_animations.Length; ++i)
		{
			// State is reset before registering, so every OnEnd is counted from zero.
			m_animations[i].animation.Prepare(OnEnd);
		}
	}

	/// <summary>
	/// skip
	/// </summary>
	public void Skip()
	{
		if (m_animations == null || m_animations.Length <= 0)
		{
			return;
		}

		// m_is_end is never set here; completion comes only through OnEnd.
		for (int i = 0; i < m_animations.Length; ++i)
		{
			m_animations[i].animation.Skip();
		}
	}

	/// <summary>
	/// End confirmation
	/// </summary>
	/// <returns>If it's finished, return true.</returns>
	public bool IsEnd()
	{
		return m_is_end;
	}

	/// <summary>
	/// End
	/// </summary>
	private void OnEnd()
	{
		++m_end_animation_count;
		// Fires once the number of OnEnd calls reaches the entry count.
		if (m_animations.Length <= m_end_animation_count)
		{
			m_is_end = true;

			if (m_call_back != null)
			{
				m_call_back();
			}
		}
	}
}
