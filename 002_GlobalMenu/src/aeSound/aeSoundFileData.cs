/*
 * Holds one read-only row of sound settings: a type code, a lookup name, a resource path and
 * default priority, volume, loop, pitch range, pan, pause and replay values. The constructor sets
 * every field once and the class exposes only getters, so the rows that aeSoundFile stores and
 * returns cannot be altered through this class.
 */
namespace aeSound
{
    public class aeSoundFileData
    {
        private int m_type;
        private string m_file_name;
        private string m_path;
        private int m_priority;
        private float m_volume;
        private bool m_loop;
        private float m_min_pitch;
        private float m_max_pitch;
        private float m_pan;
        private float m_pause_time;
        private float m_replay_time;

        /// <summary>
        /// Six arguments are floats, so call sites must list them in exactly this order. Nothing
        /// checks that min_pitch is not above max_pitch or that volume lies in any range.
        /// </summary>
        public aeSoundFileData(int type, string file_name, string path, int priority, float volume, bool loop, float min_pitch, float max_pitch, float pan, float pause_time, float replay_time)
        {
            this.m_type = type;
            this.m_file_name = file_name;
            this.m_path = path;
            this.m_priority = priority;
            this.m_volume = volume;
            this.m_loop = loop;
            this.m_min_pitch = min_pitch;
            this.m_max_pitch = max_pitch;
            this.m_pan = pan;
            this.m_pause_time = pause_time;
            this.m_replay_time = replay_time;
        }

        /// <summary>
        /// Returns the first constructor argument, which the aeSoundFile table sets to 0, 1 or 2.
        /// </summary>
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
        public float GetVolume()
        {
            return m_volume;
        }
        public bool IsLoop()
        {
            return m_loop;
        }
        public float GetMinPitch()
        {
            return m_min_pitch;
        }
        public float GetMaxPitch()
        {
            return m_max_pitch;
        }
        public float GetPan()
        {
            return m_pan;
        }
        public float GetPauseTime()
        {
            return m_pause_time;
        }
        public float GetRePlayTime()
        {
            return m_replay_time;
        }
    }
}
