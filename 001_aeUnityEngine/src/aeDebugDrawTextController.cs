using UnityEngine;

/// <summary>
/// デバッグテキスト描画コントローラ
/// </summary>
public class aeDebugDrawTextController : aeGUIDebugBase
{
}
