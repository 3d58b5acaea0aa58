using UnityEngine;

/// <summary>
/// デバッグポリゴン描画コントローラ
/// </summary>
public class aeDebugDrawPolygonController
{
}
