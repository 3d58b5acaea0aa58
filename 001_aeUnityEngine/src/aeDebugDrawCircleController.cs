using UnityEngine;

/// <summary>
/// デバッグ円描画コントローラ
/// </summary>
public class aeDebugDrawCircleController
{
}
