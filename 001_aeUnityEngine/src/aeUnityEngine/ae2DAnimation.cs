/*
 * Moves a 2D object by copying values from an ae2DAnimationComponent on that object, which the
 * base animation updates, onto the object's transform, NGUI widget color and sprite. Prepare binds
 * the object and must run before Execution or Sampling. SetAnimationData resets the tracked values
 * and flags when new data is set, and Execution or Sampling then apply the changes through
 * ParamUpdate. Position is applied as a per-update delta scaled to the screen and rotated by the
 * SetDirect angle, while scale and angle are applied as absolute values.
 */
using aeAnimationEngine;
using UnityEngine;

namespace aeUnityEngine
{
    public class ae2DAnimation : aeAnimation
    {
        //-----------------------------------------------------------------
        // 定数宣言
        //-----------------------------------------------------------------
        protected enum eFlag
        {
            PlayEnd = 0,
            Loop,
        }

        //-----------------------------------------------------------------
        // メンバ変数
        //-----------------------------------------------------------------
        protected GameObject                    m_object;
        protected Transform                     m_target_transform;
        protected UIWidget                      m_target_widget;
        protected aeNGUISpriteExtend            m_target_sprite;
        protected float                         m_sprite_fill_amount;

        //-----------------------------------------------------------------
        protected ae2DAnimationComponent        m_component;
        
        //-----------------------------------------------------------------
        // 前回のパラメーター.
        //-----------------------------------------------------------------
        protected Vector3                       m_before_position;
        protected Vector3                       m_before_scale;
        protected Vector3                       m_before_angle;

        //-----------------------------------------------------------------
        protected float                         m_direct;
        protected aeFlag                        m_flag;

        //-----------------------------------------------------------------
        public ae2DAnimation()
        {
            // Starts with PlayEnd set, so Execution does nothing until SetAnimationData clears the
            // flags.
            m_flag = new aeFlag();
            m_flag.On( (int)eFlag.PlayEnd );
        }
        
        public override void Dispose()
        {
            base.Dispose();

            m_object                = null;
            m_target_transform      = null;
            m_target_widget         = null;
            m_target_sprite         = null;

            // Because m_flag is cleared here, Execution, IsPlayEnd and Sampling must not be called
            // after Dispose.
            m_flag                  = null;
        }

        public void Prepare( GameObject animation_obj )
        {
            m_object = animation_obj;

            // Reuses an existing ae2DAnimationComponent or adds one, while the widget and sprite
            // lookups below may return null and are checked before use.
            m_component = aeGameObject.GetComponent<ae2DAnimationComponent>( animation_obj );
            if( m_component == null ){
                m_component = aeGameObject.AddComponent<ae2DAnimationComponent>( animation_obj );
            }
            m_target_transform = animation_obj.transform;
            m_target_widget = aeGameObject.GetComponent<UIWidget>( animation_obj );
            m_target_sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>( animation_obj );
        }

        public void SetDirect( float direct )
        {
            // ParamUpdate passes this to aeMath.Cos and aeMath.Sin to rotate each position delta;
            // 0 leaves the delta unrotated.
            m_direct = direct;
        }

        protected override void SetAnimationData()
        {
            base.SetAnimationData();

            m_flag.Clear();

            // The tracked values and the component are both reset to zero so the first ParamUpdate
            // compares against the same baseline; a scale that stays at zero is never applied to
            // the transform.
            m_before_position   = Vector3.zero;
            m_before_scale      = Vector3.zero;
            m_before_angle      = Vector3.zero;
            
            if( m_component != null ){
                m_component.SetPosition( m_before_position );
                m_component.SetScale( m_before_scale );
                m_component.SetAngle( m_before_angle );
                
                if( m_target_widget != null ){
                    // Seeds the component color from the widget so that an unchanged component
                    // color does not overwrite the widget's color.
                    m_component.SetColor( m_target_widget.color );
                }
                
                if( m_target_sprite != null ){
                    m_sprite_fill_amount = m_target_sprite.fillAmount;
                }
            }
        }

        public override bool IsPlayEnd()
        {
            return m_flag.Check( (int)eFlag.PlayEnd );
        }

        public override void Execution()
        {
            // These flags were stored at the end of the previous call, so one more ParamUpdate
            // runs on the call where play ends and applies the final values, and a looping
            // animation keeps updating.
            if( m_flag.Check( (int)eFlag.PlayEnd ) == false ||
                m_flag.Check( (int)eFlag.Loop ) == true )
            {
                // m_target_transform is set only by Prepare, so this check also ensures
                // m_component exists before ParamUpdate reads it.
                if( m_target_transform != null ){
                    ParamUpdate();
                }
            }

            m_flag.Set( (int)eFlag.Loop, IsLooping() );
            m_flag.Set( (int)eFlag.PlayEnd, base.IsPlayEnd() );
        }

        private void ParamUpdate()
        {
            Vector3 position = m_component.GetPosition();
            Vector3 scale = m_component.GetScale();
            Vector3 angle = m_component.GetAngle();

            if( m_before_position != position )
            {
                // Only the change since the last update is added, so other movement of the
                // transform is kept rather than overwritten.
                Vector3 move = position - m_before_position;
                Vector3 direct_move = Vector3.zero;

                // Example: default width 640, screen width 1280, component moved from (0,0) to
                // (5,0): move_x is 10; with an m_direct where Cos is 0 and Sin is 1, direct_move
                // is (0,10).
                float move_x = move.x * aeViewPort.GetScreenWidth() / aeViewPort.GetDefaultScreenWidth();
                float move_y = move.y * aeViewPort.GetScreenHeight() / aeViewPort.GetDefaultScreenHeight();

                direct_move.x = move_x * aeMath.Cos(m_direct) - move_y * aeMath.Sin(m_direct);
                direct_move.y = move_x * aeMath.Sin(m_direct) + move_y * aeMath.Cos(m_direct);

                aeGameObject.SetLocalPosition( m_target_transform, aeGameObject.GetLocalPosition( m_target_transform ) + direct_move );
            }
            
            if( m_before_scale != scale ){
                aeGameObject.SetLocalScale( m_target_transform, scale );
            }

            if( m_before_angle != angle ){
                aeGameObject.SetLocalEulerAngles( m_target_transform, angle );
            }
            
            // The component's color replaces the widget's whenever the two differ, overriding
            // changes made directly to the widget.
            if( m_target_widget != null && m_target_widget.color != m_component.GetColor() ){
                m_target_widget.color = m_component.GetColor();
            }
            
            if( m_target_sprite != null && 
                m_sprite_fill_amount != m_target_sprite.fillAmount )
            {
                float temp = m_target_sprite.fillAmount;
                m_target_sprite.fillAmount = m_sprite_fill_amount;
                m_target_sprite.fillAmount = temp;
            }

            // Stored after applying, so the next call reacts only to new changes.
            m_before_position = position;
            m_before_scale = scale;
            m_before_angle = angle;
        }

        public override void Sampling( float time )
        {
            // When the clip named by m_animation_name is missing, nothing is sampled and the flags
            // are not updated.
            if( !IsExistAnimationClip( m_animation_name ) ){
                return;
            }

            base.Sampling( time );
            // Applies the sampled values immediately, whatever the current flags, unlike
            // Execution.
            ParamUpdate();
            m_flag.Set( (int)eFlag.Loop, IsLooping() );
            m_flag.Set( (int)eFlag.PlayEnd, base.IsPlayEnd() );
        }
    }
}
