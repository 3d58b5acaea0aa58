/*
 * Base wrapper that pairs a GameObject with its Transform and gives derived UI elements shared
 * transform, visibility and teardown handling. Transform getters fall back to defaults, and
 * setters do nothing, while no Transform is held. SetLocalPosition shifts positions by the
 * viewport's screen adjustment along the axes chosen with the aspect-correction setters. Dispose
 * deletes the object, while Release deactivates it and hands it to aeGameObjectCache for reuse.
 */
using UnityEngine;

namespace aeNGUI
{
	public class aeNGUIBase : aeBase
	{		
		protected GameObject m_object;
		protected Transform m_transform;
		/// <summary>
		/// Bitmask of eAspectCorrection values; the setters keep at most one horizontal and one
		/// vertical bit.
		/// </summary>
		private int m_aspect_correction;
		
		public enum eAspectCorrection
		{
			None = 0,
			AXisLeft = 0x01,
			AXisRight = 0x02,
			AXisUp = 0x04,
			AXisDown = 0x08,
		}
		
		//------------------------------------------------------------------------------//
		
		public aeNGUIBase()
			: base()
		{
			// m_object keeps its default null; this class never assigns either field a real
			// object.
			m_aspect_correction = 0;
			m_transform = null;
		}
		

		public override void Dispose()
		{
			m_transform = null;
			if(m_object != null)
			{
				aeGameObject.Delete(m_object);
				m_object = null;
			}
			base.Dispose();
		}

		/// <summary>
		/// Calls base.Dispose rather than this class's Dispose, so the object is parked in the
		/// cache instead of deleted; because m_object is null afterwards, a later Dispose deletes
		/// nothing.
		/// </summary>
		public virtual void Release(int tag, string key_name)
		{
			m_transform = null;
			if(m_object != null)
			{
				aeGameObject.SetActive(m_object, false);
				aeGameObjectCache.Regist(tag, key_name, m_object);
				m_object = null;
			}
			base.Dispose();
		}
		
		//---- transform ---------------------------------------------------------------//
		
		public Vector3 GetLocalScale()
		{
			if(m_transform == null)
			{
				return Vector3.one;
			}
			return m_transform.localScale;
		}
		
		public void SetLocalScale(Vector3 scale)
		{
			if(m_transform != null)
			{
				m_transform.localScale = scale;
			}
		}
		
		public Vector3 GetLocalPosition()
		{
			if(m_transform == null)
			{
				return Vector3.zero;
			}
			return m_transform.localPosition;
		}
		
		/// <summary>
		/// Works on a copy of position. For example, with a screen adjustment of (40, 30), left and
		/// up correction turn (100, 50) into (60, 80), and GetLocalPosition then returns the
		/// corrected value, not the one passed in.
		/// </summary>
		public virtual void SetLocalPosition(Vector3 position)
		{
			if(m_transform != null)
			{
				if((m_aspect_correction & (int)eAspectCorrection.AXisLeft) != 0)
				{
					//　左補正
					position.x -= aeViewPort.GetScreenAdjust().x;
				}
				else if((m_aspect_correction & (int)eAspectCorrection.AXisRight) != 0)
				{
					//　右補正
					position.x += aeViewPort.GetScreenAdjust().x;
				}
                if((m_aspect_correction & (int)eAspectCorrection.AXisUp) != 0)
				{
					//　上補正
					position.y += aeViewPort.GetScreenAdjust().y;
				}
				else if((m_aspect_correction & (int)eAspectCorrection.AXisDown) != 0)
				{
					//　下補正
					position.y -= aeViewPort.GetScreenAdjust().y;
				}
                m_transform.localPosition = position;
			}
		}
		
		/// <summary>
		/// Reads world-space angles, unlike the local scale and position accessors.
		/// </summary>
		public Vector3 GetEulerAngle()
		{
			if(m_transform == null)
			{
				return Vector3.zero;
			}
			return m_transform.eulerAngles;
		}
		
		public void SetEulerAngle(Vector3 eulerAngles)
		{
			if(m_transform != null)
			{
				m_transform.eulerAngles = eulerAngles;
			}
		}
		
		//---- aspect correction -------------------------------------------------------//
		
		public void SetAspectCorrectionUp()
		{
			// Both vertical bits are cleared first, so Up replaces any earlier Down.
			m_aspect_correction &= ~((int)eAspectCorrection.AXisUp | (int)eAspectCorrection.AXisDown);
			m_aspect_correction |= (int)eAspectCorrection.AXisUp;
		}
		
		public void SetAspectCorrectionDown()
		{
			m_aspect_correction &= ~((int)eAspectCorrection.AXisUp | (int)eAspectCorrection.AXisDown);
			m_aspect_correction |= (int)eAspectCorrection.AXisDown;
		}
		
		public void SetAspectCorrectionLeft()
		{
			m_aspect_correction &= ~((int)eAspectCorrection.AXisLeft | (int)eAspectCorrection.AXisRight);
			m_aspect_correction |= (int)eAspectCorrection.AXisLeft;
		}
		
		public void SetAspectCorrectionRight()
		{
			m_aspect_correction &= ~((int)eAspectCorrection.AXisLeft | (int)eAspectCorrection.AXisRight);
			m_aspect_correction |= (int)eAspectCorrection.AXisRight;
		}
		
		//---- activeflag --------------------------------------------------------------//
		
		public void SetActive(bool flag)
		{
			// Returns early when the object is already in the requested state, so the change is
			// applied only when the state differs.
			if(aeGameObject.IsActive(m_object) == flag)
			{
				return;
			}
			
			aeGameObject.SetActive(m_object, flag);
		}
		
		public bool GetActive()
		{
			return aeGameObject.IsActive(m_object);
		}

		//------------------------------------------------------------------------------//
		
		public GameObject GetGameObject()
		{
			return m_object;
		}
		
		public Transform GetGameObjectTransform()
		{
			return m_transform;
		}
	}
}
