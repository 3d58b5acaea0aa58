using UnityEngine;

/// <summary>
/// デバッグライン描画コントローラ
/// </summary>
public class aeDebugDrawLineController
{
}
