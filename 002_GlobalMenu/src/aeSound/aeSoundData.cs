/*
 * Holds the mutable settings for one sound instance: a clip, a volume and two group volume rates,
 * a priority, a loop flag, pitch, pan, pause and replay times, a position with an optional
 * Transform, and a no-argument callback. Every field is private and can be reached only through
 * its matching Get/Set (or IsLoop/SetLoop) pair. No setter checks or clamps its argument, so any
 * range rule must be kept by the caller. The constructor gives starting values, and later Set
 * calls overwrite them one field at a time, in any order.
 */
using UnityEngine;

namespace aeSound
{
    public class aeSoundData
    {
        private AudioClip m_clip;
        /// <summary>
        /// Starts at 0.0f, not at a full level, so an instance whose volume is never set keeps a
        /// volume of zero.
        /// </summary>
        private float m_volume;
        /// <summary>
        /// Both rates also start at 0.0f. The class only stores them and never combines them with
        /// m_volume itself.
        /// </summary>
        private float m_master_group_volume_rate;
        private float m_group_volume_rate;
        private int m_priority;
        private bool m_loop;
        private float m_pitch;
        private float m_pan;
        /// <summary>
        /// Pause and replay times are plain floats with no unit or lower bound checked here. They
        /// mirror the pause and replay columns of aeSoundFileData.
        /// </summary>
        private float m_pause_time;
        private float m_replay_time;
        /// <summary>
        /// Vector3 is a struct, so GetPosition and SetPosition copy it, and changing a returned
        /// vector leaves this field untouched. m_transform, by contrast, is a reference to a live
        /// Unity object.
        /// </summary>
        private Vector3 m_position;
        private Transform m_transform;

        /// <summary>
        /// Takes no arguments and returns nothing, so any data the callback needs must be captured
        /// by the delegate itself.
        /// </summary>
        public delegate void CallBack();
        private CallBack m_call_back;

        public aeSoundData()
        {
            m_clip = null;
            m_volume = 0.0f;
            m_master_group_volume_rate = 0.0f;
            m_group_volume_rate = 0.0f;
            m_priority = 0;
            m_loop = false;
            // Pitch is the one numeric setting that starts at 1.0f rather than zero, which matches
            // the 1.0f pitch given by every row of the aeSoundFile table.
            m_pitch = 1.0f;
            m_pan = 0.0f;
            m_pause_time = 0.0f;
            m_replay_time = 0.0f;
            m_position = Vector3.zero;
            m_transform = null;
            m_call_back = null;
        }

        public AudioClip GetClip()
        {
            return m_clip;
        }
        public void SetClip(AudioClip clip)
        {
            m_clip = clip;
        }

        public float GetVolume()
        {
            return m_volume;
        }
        public void SetVolume(float volume)
        {
            m_volume = volume;
        }

        public float GetMasterGroupVolumeRate()
        {
            return m_master_group_volume_rate;
        }
        public void SetMasterGroupVolumeRate(float rate)
        {
            m_master_group_volume_rate = rate;
        }

        public float GetGroupVolumeRate()
        {
            return m_group_volume_rate;
        }
        public void SetGroupVolumeRate(float rate)
        {
            m_group_volume_rate = rate;
        }

        public int GetPriority()
        {
            return m_priority;
        }
        public void SetPriority(int priority)
        {
            m_priority = priority;
        }

        public bool IsLoop()
        {
            return m_loop;
        }
        public void SetLoop(bool loop)
        {
            m_loop = loop;
        }

        public float GetPitch()
        {
            return m_pitch;
        }
        public void SetPitch(float pitch)
        {
            m_pitch = pitch;
        }

        public float GetPan()
        {
            return m_pan;
        }
        public void SetPan(float pan)
        {
            m_pan = pan;
        }

        public float GetPauseTime()
        {
            return m_pause_time;
        }
        public void SetPauseTime(float pause_time)
        {
            m_pause_time = pause_time;
        }

        public float GetRePlayTime()
        {
            return m_replay_time;
        }
        public void SetRePlayTime(float replay_time)
        {
            m_replay_time = replay_time;
        }

        public Vector3 GetPosition()
        {
            return m_position;
        }
        public void SetPosition(Vector3 position)
        {
            m_position = position;
        }

        public Transform GetTransform()
        {
            return m_transform;
        }
        public void SetTransform(Transform transform)
        {
            m_transform = transform;
        }

        public CallBack GetCallBack()
        {
            return m_call_back;
        }
        /// <summary>
        /// Plain assignment replaces any earlier callback rather than adding to it, and passing
        /// null clears it.
        /// </summary>
        public void SetCallBack(CallBack call_back)
        {
            m_call_back = call_back;
        }
    }
}
