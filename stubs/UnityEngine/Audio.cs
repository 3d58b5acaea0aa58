// Stands in for the Unity engine's API: animation and audio. They keep the values they are given;
// nothing plays (a played clip reports playing until stopped; time does not run).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public sealed class AnimationClip : Object
	{
		float m_Length;
		WrapMode m_WrapMode;
		/// <summary>
		/// m_Length is never set, so every clip reports a length of 0, where Unity gives the clip's
		/// real length.
		/// </summary>
		public float length { get { return m_Length; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;
		float m_Speed = 1f;
		float m_Time;
		WrapMode m_WrapMode = WrapMode.Default;
		bool m_Enabled;
		internal AnimationState(string name, AnimationClip clip) { this.name = name; m_Clip = clip; }
		public string name { get; set; }
		public AnimationClip clip { get { return m_Clip; } }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		AnimationState m_Playing;
		AnimationCullingType m_CullingType = AnimationCullingType.AlwaysAnimate;

		public AnimationCullingType cullingType { get { return m_CullingType; } set { m_CullingType = value; } }
		AnimationClip m_Clip;
		public bool isPlaying { get { return m_Playing != null; } }
		/// The default clip.
		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public int GetClipCount() { return m_States.Count; }

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null) m_States.Remove(old);
			m_States.Add(new AnimationState(newName, clip));
		}

		public bool Play(string animation) { m_Playing = this[animation]; if (m_Playing != null) m_Playing.time = 0f; return m_Playing != null; }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			// The new state replaces the playing one at once, whatever the queue mode; Unity waits
			// for the others to finish under CompleteOthers.
			AnimationState copy = new AnimationState(animation, s.m_Clip);
			m_Playing = copy;
			return copy;
		}
		/// <summary>
		/// Switches at once without a fade; fadeLength is ignored.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop(string name) { if (m_Playing != null && m_Playing.name == name) m_Playing = null; }
		public void Sample() { }
	}

	public sealed class Animator : Behaviour { }

	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Always 0 here, as no audio data is loaded.
		/// </summary>
		public float length { get { return 0f; } }
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f, m_Pitch = 1f, m_Pan, m_Time;
		bool m_Loop, m_Playing, m_Mute;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public float pan { get { return m_Pan; } set { m_Pan = value; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		/// Nothing is heard: a clip reports playing from Play until Stop.
		public bool isPlaying { get { return m_Playing && m_Clip != null; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; m_Time = 0f; }
	}
}
