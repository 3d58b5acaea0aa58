// Stands in for the Unity engine's API: MonoBehaviour, the base of the scripts' components
// (messages called by the frame loop, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnableCalled;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		/// Awake on first activation, then OnEnable if enabled.
		internal void Activate()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				EngineLoop.CallMessage(this, "Awake");
				if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy) return;
			}
			if (m_Enabled && !m_EnableCalled)
			{
				m_EnableCalled = true;
				EngineLoop.CallMessage(this, "OnEnable");
			}
		}

		internal void Deactivate(bool objectDeactivated)
		{
			if (m_EnableCalled)
			{
				m_EnableCalled = false;
				EngineLoop.CallMessage(this, "OnDisable");
			}
			if (objectDeactivated) StopAllCoroutines();
		}

		internal override void EnabledChanged()
		{
			if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy) return;
			if (m_Enabled) Activate();
			else Deactivate(false);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			m_Coroutines.Add(c);
			EngineLoop.s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_Root == routine) c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
		}
	}
}
