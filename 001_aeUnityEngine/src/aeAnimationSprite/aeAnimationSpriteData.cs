/*
 * Holds one sprite definition as values set by the constructor and read through getters; nothing
 * in the shown code changes them afterwards. aeAnimationSprite reads the path and cache type to
 * fetch its object, and position, angle and scale as its base transform. It also reads the life to
 * choose a timer mode and the pause level to decide whether it pauses, while the controller reads
 * the priority to decide overwrites.
 */
using UnityEngine;

namespace aeAnimationSprite{


    public class aeAnimationSpriteData {
        //格納データ
        private int m_type;
        private string m_file_name;
        private string m_path;
        private int m_priority;
        private int m_pause_level;
        private aeSpeedRate.eType m_speed_rate;
        private float m_play_speed;
        private Vector3 m_position;
        private Vector3 m_angle; 
        private Vector3 m_scale; 
        /// <summary>
        /// 0 runs until the longest child animation ends, a positive value is a scaled-time limit,
        /// and a negative value disables the life timer.
        /// </summary>
        private float m_life;
        private string m_camera_name;
        /// <summary>
        /// False makes Create mark the object to survive scene loads; true lets the controller
        /// remove the sprite on a level change.
        /// </summary>
        private bool m_auto_delete;

        public aeAnimationSpriteData(int type, string file_name, string path, int priority, int pause_level, aeSpeedRate.eType speed_rate, float play_speed, Vector3 position, Vector3 angle, Vector3 scale, float life, string camera_name, bool auto_delete) {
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
            m_camera_name = camera_name;
            m_auto_delete = auto_delete;
        }

        public int GetCacheType() {
            return m_type;
        }

        public string GetFileName() {
            return m_file_name;
        }
        public string GetPath() {
            return m_path;
        }
        public int GetPriority() {
            return m_priority;
        }
        public int GetPauseLevel() {
            return m_pause_level;
        }
        public aeSpeedRate.eType GetSpeedRate() {
            return m_speed_rate;
        }
        public float GetPlaySpeed() {
            return m_play_speed;
        }
        public Vector3 GetPosition() {
            return m_position;
        }
        public Vector3 GetAngle() {
            return m_angle;
        }
        public Vector3 GetScale() {
            return m_scale;
        }
        public float GetLife() {
            return m_life;
        }
        public string GetCameraName() {
            return m_camera_name;
        }
        public bool IsAutoDelete() {
            return m_auto_delete;
        }
    }
}
