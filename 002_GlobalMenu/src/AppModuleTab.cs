using UnityEngine;

/// <summary>
/// タブ
/// </summary>
public class AppModuleTab : aeMonoBehaviourBase
{
}
