/*
 * Plays staged 2D effects made of several ae2DAnimationComponent animations, each started at its
 * own offset. Each name in m_keys selects the AnimationInfos at the same index in m_animators. A
 * Playing entry tracks the scaled elapsed time of one active animator, and each info's Started
 * flag records whether its object has been told to Play. Execution advances time, starts infos
 * whose offset is reached and steps each started component. An animator ends once every info has
 * started and every found component reports its end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace aeAnimationEngine
{
    /// <summary>
    /// 2Dアニメーターコンポーネント
    /// 名前の付いたアニメーター(m_keys[i] / m_animators[i])ごとに、どのオブジェクトで何秒後にどのアニメーションを
    /// 再生するかを持ち、各オブジェクトの ae2DAnimationComponent を順に再生して一つの演出にする.
    /// 呼び出し側が毎フレーム Execution を呼んで進める.
    /// </summary>
    public class ae2DAnimatorComponent : aeMonoBehaviourBase
    {
        #region 構造体

        /// <summary>
        /// 一つのオブジェクトでの再生
        /// </summary>
        [System.Serializable]
        public class AnimationInfo
        {
            public GameObject   obj;                ///< 対象のオブジェクト
            public float        time;               ///< 再生開始時間(秒)
            public string       animation_name;     ///< アニメーション名
            /// <summary>
            /// The flag lives on the shared info, so an animator can have only one run at a time.
            /// MultiPlay removes any older Playing with the same index for this reason.
            /// </summary>
            public aeFlag       flag;               ///< 状態(eInfoFlag)
        }

        /// <summary>
        /// アニメーター一つ分
        /// </summary>
        [System.Serializable]
        public class AnimationInfos
        {
            public float            play_time_rate;     ///< 再生速度の倍率(0 なら等倍)
            public AnimationInfo[]  info;               ///< 各オブジェクトの再生
        }

        private enum eInfoFlag
        {
            Started = 0,        ///< 再生を始めた
        }

        /// <summary>
        /// 再生中のアニメーター
        /// </summary>
        private class Playing
        {
            public int      index;
            /// <summary>
            /// Seconds since start, scaled by the animator rate and the speed type, compared
            /// against each info's start time.
            /// </summary>
            public float    time;
            public bool     loop;
            public bool     end;
        }

        #endregion

        #region 変数

        /// <summary>
        /// Must line up with m_animators by index. m_animators needs at least as many entries,
        /// because GetAnimatorLength and GetRate index it directly.
        /// </summary>
        public string[]             m_keys;                 ///< アニメーター名
        public AnimationInfos[]     m_animators;            ///< アニメーター

        private List<Playing>       m_playing = new List<Playing>();
        private bool                m_is_pause = false;
        private aeSpeedRate.eType   m_speed_type = aeSpeedRate.eType.Anything;

        #endregion

        #region 名前

        public string[] GetAnimatorNames()
        {
            return m_keys;
        }

        public string GetAnimatorName( int index )
        {
            return m_keys[index];
        }

        /// <summary>
        /// 名前の番号. 無ければ -1.
        /// </summary>
        public int GetAnimatorIndex( string name )
        {
            if( m_keys == null ){
                return -1;
            }
            for( int i = 0; i < m_keys.Length; i++ ){
                if( m_keys[i] == name ){
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// アニメーターの長さ(秒): 一番遅く終わるオブジェクトの 開始時間 + アニメーションの長さ
        /// </summary>
        public float GetAnimatorLength( string name )
        {
            int index = GetAnimatorIndex( name );
            if( index < 0 || m_animators[index].info == null ){
                return 0.0f;
            }
            // Example: an info starting at 0 with a 1.5 s animation and one starting at 1.0 with
            // 0.8 s give max(1.5, 1.8) = 1.8. An info with no component counts only its start
            // time. No rate is applied, so the result is in unscaled seconds.
            float length = 0.0f;
            foreach( AnimationInfo info in m_animators[index].info ){
                float end = info.time;
                ae2DAnimationComponent comp = GetAnimation( info );
                if( comp != null ){
                    end += comp.GetLength( info.animation_name );
                }
                if( end > length ){
                    length = end;
                }
            }
            return length;
        }

        #endregion

        #region 再生

        /// <summary>
        /// 再生する. 同じアニメーターを再生中ならそのまま続ける.
        /// </summary>
        public void Play( string name, bool loop = false )
        {
            // Only a single, unfinished run of the same animator counts as already playing; then
            // only the loop flag changes and the time is kept. An unknown name gives index -1,
            // which never matches, so it falls through to RePlay, which clears everything and
            // plays nothing.
            if( m_playing.Count == 1 && m_playing[0].end == false && m_playing[0].index == GetAnimatorIndex( name ) ){
                m_playing[0].loop = loop;
                return;
            }
            RePlay( name, loop );
        }

        /// <summary>
        /// 最初から再生し直す(他の再生は止める)
        /// </summary>
        public void RePlay( string name, bool loop = false )
        {
            m_playing.Clear();
            MultiPlay( name, loop );
        }

        /// <summary>
        /// 今の再生を止めずに、もう一つ再生する(同じアニメーターなら最初から)
        /// </summary>
        public void MultiPlay( string name, bool loop = false )
        {
            int index = GetAnimatorIndex( name );
            if( index < 0 ){
                return;
            }
            // Older runs of this animator must go first, because their Started flags sit on the
            // shared infos and ResetInfos below clears them.
            m_playing.RemoveAll( p => p.index == index );
            Playing playing = new Playing();
            playing.index = index;
            playing.loop = loop;
            m_playing.Add( playing );
            ResetInfos( index );
            // The new time is 0, so infos with a start time of 0 or less start at once, before the
            // first Execution.
            StartInfos( playing );
        }

        public bool IsPlayEnd()
        {
            foreach( Playing playing in m_playing ){
                if( playing.end == false ){
                    return false;
                }
            }
            // An empty list, such as after RePlay with an unknown name, counts as ended.
            return true;
        }

        /// <summary>
        /// 1フレーム進める
        /// </summary>
        public void Execution()
        {
            if( m_is_pause ){
                return;
            }
            // A copy is walked so that m_playing can change during the loop without breaking the
            // enumeration.
            foreach( Playing playing in m_playing.ToArray() ){
                if( playing.end ){
                    continue;
                }
                // Example: a 0.016 s frame with play_time_rate 2 and a speed type rate of 1 adds
                // 0.032 s.
                playing.time += aeUnityEngine.aeTime.GetDeltaTime() * GetRate( playing.index ) * aeSpeedRate.GetRate( m_speed_type );
                // Starting infos before stepping lets an info that becomes due this frame get its
                // first Execution in the same frame.
                StartInfos( playing );

                bool end = true;
                foreach( AnimationInfo info in GetInfos( playing.index ) ){
                    // An info that has not started keeps the run alive. Started infos whose object
                    // or component is missing do not block the end.
                    if( info.flag.Check( (int)eInfoFlag.Started ) == false ){
                        end = false;
                        continue;
                    }
                    ae2DAnimationComponent comp = GetAnimation( info );
                    if( comp == null ){
                        continue;
                    }
                    comp.SetSpeedRate( GetRate( playing.index ) );
                    comp.Execution();
                    if( comp.IsPlayEnd() == false ){
                        end = false;
                    }
                }
                if( end ){
                    if( playing.loop ){
                        // A loop restarts from time 0 with cleared flags, so delayed infos wait
                        // for their start time again.
                        playing.time = 0.0f;
                        ResetInfos( playing.index );
                        StartInfos( playing );
                    }
                    else{
                        playing.end = true;
                    }
                }
            }
        }

        /// <summary>
        /// 再生中のアニメーターを最後まで飛ばす
        /// </summary>
        public void Skip()
        {
            foreach( Playing playing in m_playing ){
                foreach( AnimationInfo info in GetInfos( playing.index ) ){
                    // Every info is started, even those not yet due, so each component plays and
                    // is then skipped to its end. Infos already started are skipped without
                    // replaying, and looping runs stay unfinished.
                    StartInfo( info );
                    ae2DAnimationComponent comp = GetAnimation( info );
                    if( comp != null ){
                        comp.Skip();
                    }
                }
                if( playing.loop == false ){
                    playing.end = true;
                }
            }
        }

        /// <summary>
        /// 再生中のアニメーターを time 秒の状態にする
        /// </summary>
        public void Sampling( float time )
        {
            foreach( Playing playing in m_playing ){
                playing.time = time;
                foreach( AnimationInfo info in GetInfos( playing.index ) ){
                    // Infos that start after the given time are left unstarted. An info started
                    // earlier keeps its current state even if the time now lies before its start.
                    if( time < info.time ){
                        continue;
                    }
                    StartInfo( info );
                    ae2DAnimationComponent comp = GetAnimation( info );
                    if( comp != null ){
                        // Sampled at local time: an info starting at 0.5 and sampled at 1.2 gets
                        // 0.7.
                        comp.Sampling( time - info.time );
                    }
                }
            }
        }

        public void Pause()
        {
            m_is_pause = true;
        }

        public void ReStart()
        {
            m_is_pause = false;
        }

        public bool IsPause()
        {
            return m_is_pause;
        }

        public void SetSpeedType( aeSpeedRate.eType type )
        {
            m_speed_type = type;
        }

        #endregion

        #region ヘルパ関数

        private AnimationInfo[] GetInfos( int index )
        {
            if( m_animators == null || index < 0 || index >= m_animators.Length || m_animators[index].info == null ){
                return new AnimationInfo[0];
            }
            return m_animators[index].info;
        }

        private float GetRate( int index )
        {
            float rate = m_animators[index].play_time_rate;
            // Zero and negative rates both fall back to normal speed. The index is not
            // range-checked here.
            return ( rate > 0.0f ) ? rate : 1.0f;
        }

        private ae2DAnimationComponent GetAnimation( AnimationInfo info )
        {
            if( info.obj == null ){
                return null;
            }
            return aeGameObject.GetComponent<ae2DAnimationComponent>( info.obj );
        }

        private void ResetInfos( int index )
        {
            foreach( AnimationInfo info in GetInfos( index ) ){
                if( info.flag == null ){
                    info.flag = new aeFlag();
                }
                info.flag.Clear();
            }
        }

        /// <summary>
        /// 開始時間を過ぎたものを再生し始める
        /// </summary>
        private void StartInfos( Playing playing )
        {
            foreach( AnimationInfo info in GetInfos( playing.index ) ){
                if( playing.time >= info.time ){
                    StartInfo( info );
                }
            }
        }

        private void StartInfo( AnimationInfo info )
        {
            if( info.flag == null ){
                info.flag = new aeFlag();
            }
            if( info.flag.Check( (int)eInfoFlag.Started ) ){
                return;
            }
            // The flag is set before the component is looked up, so an info whose object or
            // component is missing still counts as started and cannot hold up the end check.
            info.flag.On( (int)eInfoFlag.Started );
            ae2DAnimationComponent comp = GetAnimation( info );
            if( comp != null ){
                // The component takes this animator's speed type when it starts. Later
                // SetSpeedType calls reach only infos started afterwards.
                comp.SetSpeedType( m_speed_type );
                comp.Play( info.animation_name );
            }
        }

        #endregion
    }
}
