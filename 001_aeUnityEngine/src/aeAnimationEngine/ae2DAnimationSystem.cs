/*
 * Sequence player for one GameObject that adds a named animation list and a pause switch to
 * ae2DAnimationSequence. Prepare sets the target object, and SetAnimationList registers each name
 * with its sequence data and keeps the list. GetLength answers from the list assets, not from the
 * registered sequences.
 */
using UnityEngine;

namespace aeAnimationEngine
{
    /// <summary>
    /// 2Dアニメーションシステム
    /// アニメーションリストのシーケンスを一つのオブジェクトに再生する. 一時停止できる.
    /// </summary>
    public class ae2DAnimationSystem : ae2DAnimationSequence
    {
        #region 変数

        protected ae2DAnimationListScriptable   m_list;                 ///< アニメーションリスト
        protected bool                          m_is_pause = false;     ///< 一時停止中

        #endregion

        #region 関数

        public override void Dispose()
        {
            base.Dispose();
            m_list = null;
        }

        /// <summary>
        /// 再生するオブジェクトを設定する
        /// </summary>
        public void Prepare( GameObject obj )
        {
            SetObject( obj );
        }

        /// <summary>
        /// アニメーションリストのシーケンスを登録する(登録済みの名前はそのまま)
        /// </summary>
        public void SetAnimationList( ae2DAnimationListScriptable list )
        {
            // The list is stored even when it is null or incomplete, and GetLength then returns 0.
            m_list = list;
            if( list == null || list.NAMES == null || list.ANIMATIONS == null ){
                return;
            }
            for( int i = 0; i < list.NAMES.Length && i < list.ANIMATIONS.Length; i++ ){
                // Null sequence entries are skipped, and only pairs up to the shorter array are
                // registered.
                if( list.ANIMATIONS[i] != null ){
                    AddSequence( list.NAMES[i], list.ANIMATIONS[i].SEQUENCES );
                }
            }
        }

        /// <summary>
        /// 再生中のアニメーションの長さ(秒). リストに無ければ 0.
        /// </summary>
        public float GetLength()
        {
            return GetLength( m_animation_name );
        }

        /// <summary>
        /// 名前のアニメーションの長さ(秒). リストに無ければ 0.
        /// </summary>
        public float GetLength( string animation_name )
        {
            if( m_list == null ){
                return 0.0f;
            }
            ae2DAnimationSequenceScriptable sequence = m_list.Find( animation_name );
            return ( sequence != null ) ? sequence.GetLength() : 0.0f;
        }

        public float GetTime()
        {
            return m_time;
        }

        public void SetTime( float time )
        {
            m_time = time;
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

        /// <summary>
        /// 一時停止中は進めない
        /// </summary>
        public new void Execution()
        {
            // Execution hides the base method instead of overriding it, so this pause check
            // applies only when the call goes through an ae2DAnimationSystem reference.
            if( m_is_pause ){
                return;
            }
            base.Execution();
        }

        /// <summary>
        /// 最後まで飛ばす(音は鳴らさない)
        /// </summary>
        public void Skip()
        {
            // Each round skips by the current animation's full length. The loop below is capped at
            // 1024 rounds and also stops as soon as Skip(length) returns a negative value, so a
            // sequence that never reports its end cannot loop forever.
            float length = GetLength();
            // Skip(time) は途中の位置コマンドで止まるので、終わるまで繰り返す
            for( int i = 0; i < 1024 && !IsPlayEnd(); i++ ){
                if( Skip( length ) < 0.0f ){
                    break;
                }
            }
        }

        #endregion
    }
}
