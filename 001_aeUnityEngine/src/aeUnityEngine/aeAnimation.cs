/*
 * Wraps a Unity Animation component so callers can play, cross-fade, pause, resume, seek and
 * sample clips by name, with an extra speed multiplier applied. SetAnimation must run first,
 * because most methods use m_animation without a null check, and IsExistAnimationClip's foreach
 * over a null component throws. Play and PlayCrossFade record the chosen clip in m_animation_name.
 * Later calls such as SetTime, Pause, ReStart and IsPlayEnd act on that recorded name, and an
 * empty name makes them return early or report idle values. The clip speed written to Unity is
 * always m_speed_rate times aeSpeedRate.GetRate(m_speed_type), computed by SetSpeedRate and
 * ReStart.
 */
using UnityEngine;

namespace aeUnityEngine
{
    /// <summary>
    /// Animation用ラッパークラス
    /// </summary>
    /// <remarks>
    /// アニメーション操作をシンプルなものにするために再生速度をかけるとか便利な機能も一緒に持たせる
    /// </remarks>
    public class aeAnimation : aeBase
    {
        #region メンバー
        /// <summary>
        /// 内部保持しているanimation.
        /// </summary>
        protected Animation m_animation;
        /// <summary>
        /// m_animationから今再生しているアニメーションの名前
        /// </summary>
        protected string m_animation_name = "";

        /// <summary>
        /// 再生速度の倍率調整
        /// </summary>
        protected float m_speed_rate = 1.0f;

        /// <summary>
        /// Category passed to aeSpeedRate.GetRate. The multiplier it returns is combined with
        /// m_speed_rate each time a clip speed is written.
        /// </summary>
        protected aeSpeedRate.eType m_speed_type = aeSpeedRate.eType.Anything;
        #endregion // メンバー

        //===================================================================
        #region Public Override
        public override void Dispose()
        {
            // Base cleanup runs first, then the component reference is dropped. After this,
            // playback calls dereference null.
            base.Dispose();

            m_animation = null;
        }
        #endregion // Public Override

        //===================================================================
        #region 生成処理

        /// <summary>
        /// アニメーションを登録し、使えるようにする.
        /// </summary>
        /// <param name="animation">Animation.</param>
        public void SetAnimation(Animation animation)
        {
            // Only stores the reference. The tracked clip name, speed rate and speed type keep
            // their current values.
            m_animation = animation;
        }

        /// <summary>
        /// AnimationClipを追加
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="animation">Animation.</param>
        public void AddAnimationClip ( string key, AnimationClip animation )
        {
            // Unity's AddClip takes the clip first and the name second, so key becomes the state
            // name that Play and IsExistAnimationClip look up.
            m_animation.AddClip( animation, key );
        }

        #endregion // 生成処理

        #region アニメーションスピードタイプ設定
        public aeSpeedRate.eType GetSpeedType()
        {
            return m_speed_type;
        }
        /// <summary>
        /// Changing the type leaves the running clip's speed as it is. The new multiplier takes
        /// effect on the next SetSpeedRate, Play, PlayCrossFade or ReStart.
        /// </summary>
        public void SetSpeedType( aeSpeedRate.eType type )
        {
            m_speed_type = type;
        }
        #endregion // アニメーションスピードタイプ設定

        #region 表示制御
        /// <summary>
        /// 再生速度をセットする
        /// </summary>
        /// <param name="speed">Speed.</param>
        public void SetSpeedRate(float speed)
        {
            // The rate is stored even with no current clip; Play reapplies the last stored rate.
            m_speed_rate = speed;
            // The null test comes first, so IsExistAnimationClip is never reached with a null
            // component. Without a known current clip, only the stored rate changes.
            if ( ( m_animation == null ) || ( !IsExistAnimationClip( m_animation_name ) ) )
            {
                return;
            }

            // Example: a rate of 2.0 with GetRate returning 0.5 gives a state speed of 1.0, normal
            // playback.
            m_animation[ m_animation_name ].speed = m_speed_rate * aeSpeedRate.GetRate( m_speed_type );
        }

        /// <summary>
        /// アニメーションデータのセットアップ.
        /// </summary>
        protected virtual void SetAnimationData()
        {
            // Protects the indexer below, which has no state to return for a name the component
            // lacks.
            if ( !IsExistAnimationClip( m_animation_name ) )
            {
                return;
            }

            // 再生データも更新する
            if (m_animation_name != "")
            {
                // Rewinds to the start, so replaying the clip that was already active begins again
                // instead of continuing from its old time.
                m_animation[m_animation_name].time = 0.0f;
            }

            // 再生速度を更新する
            SetSpeedRate(m_speed_rate);
        }

        /// <summary>
        /// アニメーションの再生
        /// </summary>
        /// <param name="animation_name">Animation name.</param>
        public void Play(string animation_name)
        {
            // An unknown name clears the tracked clip, so later queries report idle even if the
            // component is still playing an earlier clip.
            if (!IsExistAnimationClip(animation_name))
            {
                m_animation_name = "";
                return;
            }

            // 再生
            m_animation.Play(animation_name);
            // The name is recorded after Play so that SetAnimationData below rewinds and speeds up
            // the new clip.
            m_animation_name = animation_name;

            // 再生データも更新する
            SetAnimationData();
        }
        /// <summary>
        /// クロスフェードしながらアニメーションの再生
        /// </summary>
        /// <param name="animation_name">Animation name.</param>
        /// <param name="fade_time">Fade time.</param>
        public void PlayCrossFade(string animation_name, float fade_time)
        {
            // Passes force as true, so calling with the current clip's name restarts it.
            PlayCrossFade( animation_name, fade_time, true );
        }
        /// <summary>
        /// クロスフェードしながらアニメーションの再生
        /// </summary>
        /// <param name="animation_name">Animation name.</param>
        /// <param name="fade_time">Fade time.</param>
        /// <param name="force">Force.</param>
        public void PlayCrossFade(string animation_name, float fade_time, bool force)
        {
            if (!IsExistAnimationClip(animation_name))
            {
                // As in Play, a missing clip clears the tracked name and nothing is started.
                m_animation_name = "";
                return;
            }

            // すでに同じのを再生中ならしない
            if (!force && animation_name == m_animation_name)
            {
                // With force false, asking for the clip already tracked leaves it running as it
                // is, neither re-faded nor rewound.
                return;
            }

            // 再生
            m_animation.CrossFade(animation_name, fade_time);
            m_animation_name = animation_name;
            // 再生データも更新する
            m_animation[m_animation_name].time = 0.0f;
            // Applies the combined speed. It also repeats the rewind done on the line above.
            SetAnimationData();
        }
        /// <summary>
        /// アニメーションデータが入っているかチェック
        /// </summary>
        /// <returns><c>true</c>, if animation clip was existed, <c>false</c> otherwise.</returns>
        /// <param name="animation_name">Animation name.</param>
        protected bool IsExistAnimationClip(string animation_name)
        {
            // Linear scan over every AnimationState in the component, matching the exact name with
            // ordinal, case-sensitive string equality.
            foreach (AnimationState clip in m_animation)
            {
                if (clip.name == animation_name) return true;
            }
            return false;
        }

        public string GetPlayName()
        {
            return m_animation_name;
        }

        /// <summary>
        /// アニメーションを再生し終えた状態にする（即座に終了）.
        /// </summary>
        public void SetPlayEnd()
        {
            if (m_animation_name == "")
            {
                return;
            }

            // Jumps to the clip's final frame. What follows depends on the state's wrap mode.
            m_animation[m_animation_name].time = m_animation[m_animation_name].length;
        }
        /// <summary>
        /// アニメーションが再生し終えているか
        /// </summary>
        /// <remarks>
        /// IsPlayingではアニメーションが無い場合true
        /// リピート再生中はtrue
        /// </remarks>
        /// <returns><c>true</c>, if play end was ised, <c>false</c> otherwise.</returns>
        public virtual bool IsPlayEnd()
        {
            // A missing tracked clip and a stopped component both count as finished.
            if (m_animation_name == "" || !m_animation.isPlaying)
            {
                return true;
            }
            
            // Otherwise this is true only when time has passed length and either the state's wrap
            // mode is ClampForever or the clip's wrap mode is Loop. Example: length 2.0 and time
            // 2.1 on a ClampForever state gives true. The same time in any other mode gives false.
            return (m_animation[m_animation_name].wrapMode == WrapMode.ClampForever || m_animation[m_animation_name].clip.wrapMode == WrapMode.Loop) && (m_animation[m_animation_name].time > m_animation[m_animation_name].length);
        }

        /// <summary>
        /// アニメーションがループしているか
        /// </summary>
        /// <returns><c>true</c>, if play end was ised, <c>false</c> otherwise.</returns>
        protected virtual bool IsLooping()
        {
            if (m_animation_name == "" || !m_animation.isPlaying)
            {
                return false;
            }
            // True for a Loop clip whose time has run past one length, for example time 3.5 on a
            // 2.0-second clip.
            return (m_animation[m_animation_name].clip.wrapMode == WrapMode.Loop) && (m_animation[m_animation_name].time > m_animation[m_animation_name].length);
        }

        /// <summary>
        /// アニメーションの長さ(秒)を取得する.
        /// </summary>
        /// <returns>The length.</returns>
        public float GetLength()
        {
            // Returns 0 while the component is stopped, even if a clip name is still tracked.
            if (!m_animation.isPlaying || m_animation_name == "")
            {
                return 0.0f;
            }
            return m_animation[m_animation_name].length;
        }

        /// <summary>
        /// 再生中のアニメーションの時間を設定する.
        /// </summary>
        /// <param name="time">Time.</param>
        public void SetTime(float time)
        {
            if (m_animation_name == "") return;
            // Time in seconds within the clip, passed to Unity without clamping.
            m_animation[m_animation_name].time = time;
        }
        public float GetTime()
        {
            if (m_animation_name != "")
            {
                return m_animation[m_animation_name].time;
            }
            else
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// 停止状態の再生を再開
        /// </summary>
        public void ReStart()
        {
            // Undoes Pause by writing the combined speed back. It neither rewinds nor starts a
            // stopped component.
            if (m_animation_name == "")
            {
                return;
            }

            // 再生速度を更新する
            // そのままだと再生位置が固定されてしまう
            m_animation[m_animation_name].speed = m_speed_rate * aeSpeedRate.GetRate( m_speed_type );
        }

        /// <summary>
        /// アニメーションの再生を停止する.
        /// </summary>
        public void Pause()
        {
            // Pausing only sets the state's speed to zero, so the clip stays active and keeps its
            // time until ReStart restores the speed.
            if (m_animation_name == "")
            {
                return;
            }
            // 停止（即座に）
            m_animation[m_animation_name].speed = 0.0f;
        }

        /// <summary>
        /// 再生中のアニメーションを停止する.
        /// </summary>
        public void Stop()
        {
            // 停止
            m_animation.Stop(m_animation_name);

            // With the name cleared, every name-based method returns early or reports idle values
            // until the next Play or PlayCrossFade.
            m_animation_name = "";
        }
        /// <summary>
        /// Empty virtual hook for subclasses to override.
        /// </summary>
        public virtual void Execution()
        {
        }
        /// <summary>
        /// カリングの方式を設定する.
        /// </summary>
        /// <param name="type">Type.</param>
        public void SetCullingType(AnimationCullingType type)
        {
            m_animation.cullingType = type;
        }
        /// <summary>
        /// アニメーションサンプリング（再生しない場合の調整に）
        /// </summary>
        /// <param name="time">Time.</param>
        public virtual void Sampling(float time)
        {
            if (m_animation_name == "") return;
            // The given time is scaled by m_speed_rate but not by the aeSpeedRate multiplier.
            // Example: time 1.0 with rate 2.0 sets the state to 2.0 seconds. Sample then evaluates
            // that pose at once, without advancing playback.
            m_animation[m_animation_name].time = time * m_speed_rate;
            m_animation.Sample();
        }

        #endregion // 表示制御
    } // aeAnimation
}
