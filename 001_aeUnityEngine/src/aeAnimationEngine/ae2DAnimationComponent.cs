/*
 * Plays named 2D animation sequences on its own GameObject and turns the positions they write into
 * relative movement. The sequence player is built on first use from the list component on the same
 * object. Execution, Skip and Sampling all run through Move, which lets the player write into the
 * local position and then adds only the change, rotated by the stored direction, to where the
 * object really stands.
 */
using UnityEngine;

namespace aeAnimationEngine
{
    /// <summary>
    /// 2Dアニメーションコンポーネント
    /// ・アニメーションクリップが動かす値(位置・スケール・角度・色)を持つ. ae2DAnimation が毎フレーム読んで対象に写す.
    /// ・同じオブジェクトの ae2DAnimationListComponent のリストをシーケンス(ae2DAnimationSystem)で再生する.
    /// </summary>
    public class ae2DAnimationComponent : aeMonoBehaviourBase
    {
        #region 変数

        [SerializeField] private Vector3    POSITION    = Vector3.zero;     ///< 位置
        [SerializeField] private Vector3    SCALE       = Vector3.one;      ///< スケール
        [SerializeField] private Vector3    ANGLE       = Vector3.zero;     ///< 角度
        [SerializeField] private Color      COLOR       = Color.white;      ///< 色

        private ae2DAnimationSystem         m_system;                       ///< シーケンス再生
        private float                       m_direct = 0.0f;                ///< 向き(度)
        /// <summary>
        /// Local position the sequence wrote on the previous step, in the animation's own space.
        /// Move compares against it to get this step's movement.
        /// </summary>
        private Vector3                     m_key = Vector3.zero;           ///< 前回の位置キー

        #endregion

        #region アプリケーション

        public override void OnDestroy()
        {
            if( m_system != null ){
                m_system.Dispose();
                m_system = null;
            }
            base.OnDestroy();
        }

        #endregion

        #region 値

        public Vector3 GetPosition()                { return POSITION; }
        public void SetPosition( Vector3 position ) { POSITION = position; }
        public Vector3 GetScale()                   { return SCALE; }
        public void SetScale( Vector3 scale )       { SCALE = scale; }
        public Vector3 GetAngle()                   { return ANGLE; }
        public void SetAngle( Vector3 angle )       { ANGLE = angle; }
        public Color GetColor()                     { return COLOR; }
        public void SetColor( Color color )         { COLOR = color; }

        /// <summary>
        /// 向き(度). ae2DAnimation.SetDirect と同じく移動量を回す角度として持つ.
        /// </summary>
        public void SetDirect( float direct )       { m_direct = direct; }

        #endregion

        #region シーケンス

        private ae2DAnimationSystem GetSystem()
        {
            if( m_system == null ){
                // m_system is assigned before SetAnimationList runs because SetAnimationList calls
                // GetSystem again. If the field were still null, that call would build another
                // system and recurse without end.
                m_system = new ae2DAnimationSystem();
                m_system.Prepare( gameObject );
                SetAnimationList();
            }
            return m_system;
        }

        /// <summary>
        /// 同じオブジェクトの ae2DAnimationListComponent からアニメーションリストを読み込む
        /// </summary>
        public void SetAnimationList()
        {
            ae2DAnimationListComponent list = aeGameObject.GetComponent<ae2DAnimationListComponent>( gameObject );
            if( list != null ){
                GetSystem().SetAnimationList( list.GetAnimationList() );
            }
        }

        /// <summary>
        /// Zeroing the key first makes the new animation's first position key count as movement
        /// from the origin, not from the last key of the previous animation. ReStart also clears
        /// any pause before playing.
        /// </summary>
        public void Play( string animation_name )               { m_key = Vector3.zero; GetSystem().ReStart(); GetSystem().Play( animation_name ); }
        public bool IsPlayEnd()                                 { return GetSystem().IsPlayEnd(); }
        public void Execution()                                 { Move( GetSystem().Execution ); }
        public void Skip()                                      { Move( GetSystem().Skip ); }
        public void Sampling( float time )                      { Move( () => GetSystem().Sampling( time ) ); }
        public float GetLength()                                { return GetSystem().GetLength(); }
        public float GetLength( string animation_name )         { return GetSystem().GetLength( animation_name ); }
        public void Pause()                                     { GetSystem().Pause(); }
        public void ReStart()                                   { GetSystem().ReStart(); }
        public bool IsPause()                                   { return GetSystem().IsPause(); }
        public bool IsFlagOn( int index )                       { return GetSystem().IsFlagOn( index ); }
        public void SetSpeedType( aeSpeedRate.eType type )      { GetSystem().SetSpeedType( type ); }
        public void SetSpeedRate( float rate )                  { GetSystem().SetSpeedRate( rate ); }
        public void SetSpriteChangeFunc( ae2DAnimationSequence.SpriteChangeFunc func ) { GetSystem().SetSpriteChangeFunc( func ); }

        /// <summary>
        /// 位置キーは立っている所からの移動量: 前回のキーからの差を向きで回して今の位置に足す
        /// </summary>
        private void Move( System.Action update )
        {
            Vector3 stand = aeGameObject.GetLocalPosition( gameObject );
            // The sequence sees its own previous key position instead of the real standing
            // position, so the difference read back below is only what the animation moved this
            // step. If update writes no position, move is zero.
            aeGameObject.SetLocalPosition( gameObject, m_key );
            update();
            Vector3 move = aeGameObject.GetLocalPosition( gameObject ) - m_key;
            // Example with direction 0: key (0,0), sequence writes (3,1), stand (10,5). Move is
            // (3,1), the key becomes (3,1) and the object ends at (13,6).
            m_key += move;
            // Only x and y of the move are rotated and added. The z change goes into m_key, but
            // the standing z is kept.
            stand.x += move.x * aeMath.Cos( m_direct ) - move.y * aeMath.Sin( m_direct );
            stand.y += move.x * aeMath.Sin( m_direct ) + move.y * aeMath.Cos( m_direct );
            aeGameObject.SetLocalPosition( gameObject, stand );
        }

        #endregion
    }
}
