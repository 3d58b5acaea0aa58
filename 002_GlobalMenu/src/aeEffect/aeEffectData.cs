/*
 * Holds the settings of one effect. The constructor copies fifteen values into private fields, and
 * each getter returns one of them unchanged. There are no setters, so a record never changes after
 * construction. aeEffectFile builds its static table from these records. aeEffectObject.Create
 * reads them to load and cache the prefab, offset, rotate and scale it, start its life timer,
 * choose what it attaches to and work out its play speed.
 */
using UnityEngine;
using aeUnityEngine;

namespace aeEffect
{
	/// <summary>
	/// エフェクトデータ
	/// </summary>
	public class aeEffectData
	{
		/// <summary>
		/// Passed as the first argument to aeResource.Load when aeEffectObject.Create finds no
		/// cached instance; GetCacheType returns it.
		/// </summary>
		private int m_type;
		private string m_file_name;
		private string m_path;
		private int m_priority;
		/// <summary>
		/// aeEffectObject.Pause succeeds only while this is below the task manager's current pause
		/// value.
		/// </summary>
		private int m_pause_level;
		private aeSpeedRate.eType m_speed_rate;
		private float m_play_speed;
		private Vector3 m_position;
		private Vector3 m_angle;
		private Vector3 m_scale;
		/// <summary>
		/// Seconds of scaled time before the effect ends; any value at or below zero, such as -1,
		/// starts no life timer.
		/// </summary>
		private float m_life;
		private string m_attach_name;
		private bool m_is_attach;
		private string m_billboard_name;
		private bool m_auto_delete;

		public aeEffectData(
			int type,
			string file_name,
			string path,
			int priority,
			int pause_level,
			aeSpeedRate.eType speed_rate,
			float play_speed,
			Vector3 position,
			Vector3 angle,
			Vector3 scale,
			float life,
			string attach_name,
			bool is_attach,
			string billboard_name,
			bool auto_delete
		)
		{
			m_type = type;
			m_file_name = file_name;
			m_path = path;
			m_priority = priority;
			m_pause_level = pause_level;
			m_speed_rate = speed_rate;
			m_play_speed = play_speed;
			m_position = position;
			m_angle = angle;
			m_scale = scale;
			m_life = life;
			m_attach_name = attach_name;
			m_is_attach = is_attach;
			m_billboard_name = billboard_name;
			m_auto_delete = auto_delete;
		}

		public int GetCacheType()
		{
			return m_type;
		}
		public string GetFileName()
		{
			return m_file_name;
		}
		public string GetPath()
		{
			return m_path;
		}
		public int GetPriority()
		{
			return m_priority;
		}
		public int GetPauseLevel()
		{
			return m_pause_level;
		}
		public aeSpeedRate.eType GetSpeedRate()
		{
			return m_speed_rate;
		}
		public float GetPlaySpeed()
		{
			return m_play_speed;
		}
		public Vector3 GetPosition()
		{
			return m_position;
		}
		public Vector3 GetAngle()
		{
			return m_angle;
		}
		public Vector3 GetScale()
		{
			return m_scale;
		}
		public float GetLife()
		{
			return m_life;
		}
		public string GetAttachName()
		{
			return m_attach_name;
		}
		public bool IsAttach()
		{
			return m_is_attach;
		}
		public string GetBillBoardhName()
		{
			return m_billboard_name;
		}
		public bool IsAutoDelete()
		{
			return m_auto_delete;
		}
	}
}
