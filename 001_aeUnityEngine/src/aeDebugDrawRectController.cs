using UnityEngine;

/// <summary>
/// デバッグ矩形描画コントローラ
/// </summary>
public class aeDebugDrawRectController
{
}
