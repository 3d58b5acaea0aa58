using UnityEngine;

/// <summary>
/// フレームワークのスクリプタブル(データアセット)基底クラス.
/// </summary>
public class aeScriptableBase : ScriptableObject
{
}
