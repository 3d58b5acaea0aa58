/*
 * Static checks on this frame's touches and on the Escape key. IsTapDown reports whether the first
 * touch that ended or was cancelled this frame landed where no 2D collider sits, as seen through
 * the given camera. IsTapUp reports whether any touch ended or was cancelled.
 */
using UnityEngine;

public class AppInputHelper
{
    public static bool IsTapDown( Camera cam )
    {
        if( cam == null )
        {
            return false;
        }

        int touch_id = -1;
        for( int i = 0; i < aeInput.aeTouch.GetCount(); i++ )
        {
            // Stops at the first ended or cancelled touch; touches in any other phase reach
            // continue and are skipped.
            if( touch_id != -1 )
            {
                break;
            }

            switch( aeInput.aeTouch.GetTouches()[ i ].phase )
            {
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    break;

                default:
                    continue;
            }

            touch_id = i;
        }

        if( touch_id == -1 )
        {
            return false;
        }

        Vector2 wp = cam.ScreenToWorldPoint( aeInput.aeTouch.GetTouches()[ touch_id ].position );
        // A zero direction makes RaycastAll return only the colliders that overlap the point
        // itself.
        RaycastHit2D[] hit2d = Physics2D.RaycastAll( wp, Vector2.zero );

        // True means nothing was hit, e.g. a release over empty background; a release over any 2D
        // collider returns false.
        return ( hit2d == null || ( hit2d != null && hit2d.Length == 0 ) );
    }

    public static bool IsTapUp( bool is_left = true )
    {
        for( int i = 0; i < aeInput.aeTouch.GetCount(); i++ )
        {
            switch( aeInput.aeTouch.GetTouches()[ i ].phase )
            {
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    return true;
            }
        }
        return false;
    }

    public static bool IsReturn()
    {
        return aeInput.aeKeyBoard.IsTrigerOn( (aeInput.aeKeyBoard.eKeyCode)KeyCode.Escape );
    }
}
