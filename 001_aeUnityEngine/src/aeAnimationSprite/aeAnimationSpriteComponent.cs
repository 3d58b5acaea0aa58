/*
 * Flips a UISprite through named frames. While its parent enables it, Update adds scaled frame
 * time to m_time and shows the sprite for the resulting frame, either wrapping around or holding
 * the last frame. Re-enabling the object restarts from the first frame.
 */
using UnityEngine;

namespace aeAnimationSprite {
    /// <summary>
    /// アニメーションスプライトの子に置くコマ送りスクリプト.
    /// 同じオブジェクトの UISprite のスプライト名を SPRITE_NAMES の順に FRAME_TIME 秒ずつ切り替える.
    /// 親(aeAnimationSprite)が再生速度と動かす/止めるを渡し、一番長い再生時間を聞く.
    /// </summary>
    public class aeAnimationSpriteComponent : aeMonoBehaviourBase
    {
        public string[] SPRITE_NAMES = null;        // コマのスプライト名
        public float    FRAME_TIME = 1.0f / 30.0f;  // 1コマの秒数
        public bool     LOOP = false;               // 繰り返すか

        private float   m_play_speed = 1.0f;
        private bool    m_update = false;
        private float   m_time = 0.0f;
        private UISprite m_sprite = null;

        public void SetPlaySpeed(float speed) {
            m_play_speed = speed;
        }

        /// <summary>
        /// 動かす/止める. 止めても時間はそのまま残る.
        /// </summary>
        public void SetUpdateFlag(bool flag) {
            m_update = flag;
        }

        /// <summary>
        /// 再生し終わる時間(秒). 繰り返すものは 0(長さに数えない).
        /// </summary>
        public float GetPlayEndTime() {
            if (LOOP || SPRITE_NAMES == null) {
                return 0.0f;
            }
            // Example: 6 names at 1/30 s give 0.2 s.
            return SPRITE_NAMES.Length * FRAME_TIME;
        }

        /// <summary>
        /// キャッシュから取り出されて有効になったら最初のコマから.
        /// </summary>
        protected void OnEnable() {
            m_time = 0.0f;
        }

        protected void Update() {
            // Nothing advances while stopped or empty, and a non-positive FRAME_TIME is never used
            // as a divisor.
            if (m_update == false || SPRITE_NAMES == null || SPRITE_NAMES.Length == 0 || FRAME_TIME <= 0.0f) {
                return;
            }
            m_time += aeUnityEngine.aeTime.GetDeltaTime() * m_play_speed;
            int frame = (int)(m_time / FRAME_TIME);
            // Example: 4 names, FRAME_TIME 1/30 and m_time 0.15 s give frame 4, which wraps to 0
            // when looping or clamps to 3 otherwise.
            frame = LOOP ? (frame % SPRITE_NAMES.Length) : Mathf.Min(frame, SPRITE_NAMES.Length - 1);
            if (m_sprite == null) {
                // The UISprite is looked up once and cached for later frames.
                m_sprite = aeGameObject.GetComponent<UISprite>(gameObject);
            }
            if (m_sprite != null && m_sprite.spriteName != SPRITE_NAMES[frame]) {
                m_sprite.spriteName = SPRITE_NAMES[frame];
            }
        }
    }
}
