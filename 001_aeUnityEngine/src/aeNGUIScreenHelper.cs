/*
 * Converts a screen-pixel touch position into NGUI local coordinates whose origin is the centre of
 * the virtual screen, optionally shifted by half a sprite's size.
 */
using UnityEngine;

/// <summary>
/// NGUI画面補完ヘルパー
/// </summary>
public class aeNGUIScreenHelper
{
    /// <summary>
    /// NGUIのローカル位置に変換する
    /// </summary>
    public static Vector3 GetTouchToLocalPosition(Vector3 position)
    {
        Rect view_port = aeViewPort.GetViewPortRect();
        // ビューポートの位置を考慮する
        float x = ( Screen.width * view_port.x );
        float y = ( Screen.height * view_port.y );

        float world_rate = 0.0f;
        // The viewport rect is normalised, so this compares width and height fractions, not pixel
        // sizes. A full-screen viewport (1 x 1) takes the height branch.
        if ( view_port.width > view_port.height )
        {
            world_rate = (aeViewPort.GetScreenWidth() / Screen.width);
        }
        else
        {
            world_rate = (aeViewPort.GetScreenHeight() / Screen.height);
        }

        // Example: with a full viewport, a 1280 x 720 screen and a 1280 x 720 virtual screen, the
        // rate is 1 and a touch at (640, 360) maps to (0, 0, 0).
        return( new Vector3( (position.x - x) * world_rate - aeViewPort.GetScreenWidth() / 2.0f, (position.y - y) * world_rate - aeViewPort.GetScreenHeight() / 2.0f, 0.0f ) );
    }
    /// <summary>
    /// 大きさのある(UIの)スプライトのローカル位置に変換する
    /// </summary>
    public static Vector3 GetTouchToLocalPositionOfSprite(Vector3 position, Vector2 dimensions)
    {
        Vector3 local = GetTouchToLocalPosition(position);
        // Adds half the size on each axis, so a centre touch with dimensions 200 x 100 gives (100,
        // 50).
        return (new Vector3(local.x + dimensions.x / 2.0f, local.y + dimensions.y / 2.0f, local.z));
    }
}
