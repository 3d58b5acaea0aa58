/*
 * Singleton that owns one five-slot aeTouchData and forwards to it; call Execution once per frame
 * before reading touches. It also defines the touch states and the per-touch record that
 * aeTouchData fills.
 */
using UnityEngine;

public class aeTouchManager : aeBase
{
	static private aeTouchManager m_instance;

	private aeInput.aeTouchData m_touch_data;

	public static aeTouchManager GetInstance()
	{
		if(m_instance == null)
		{
			m_instance = new aeTouchManager();
		}

		return m_instance;
	}

	private aeTouchManager()
		: base()
	{
		m_touch_data = new aeInput.aeTouchData();
	}

	public void Execution()
	{
		m_touch_data.Execution();
	}

	public TouchData[] GetTouchData()
	{
		return m_touch_data.GetTouchData();
	}

	public int GetTouchCount()
	{
		return m_touch_data.GetTouchCount();
	}

	/// <summary>
	/// Clears the singleton, so the next GetInstance builds a fresh tracker with empty slots.
	/// </summary>
	public override void Dispose()
	{
		m_touch_data = null;
		m_instance = null;

		base.Dispose();
	}

	public enum eTouchState
	{
		None,
		Start,
		Stay,
		Drag,
		End,
		Cancel,
	}

	public struct TouchData
	{
		public int touch_id;
		public eTouchState status;
		public Vector2 position;
	}
}
