/*
 * Debug error view with a static instance lookup and a log hook. Every member is empty, and
 * GetInstance always returns null.
 */
using UnityEngine;

public class aeDebugError : aeGUIDebugBase
{
    /// <summary>
    /// Null, so callers must check before use.
    /// </summary>
    public static aeDebugError GetInstance()
    {
        return (null);
    }

    /// <summary>
    /// インスタンスを登録する
    /// </summary>
    public static void Regist()
    {
    }

    protected override void Start()
    {

    }

    protected override void OnGUI()
    {

    }

    public override void OnDestroy()
    {

    }

    public static void SetView(bool flag)
    {
    }

    /// <summary>
    /// ログ出力時のフック
    /// </summary>
    public void ErrorHandle(string condition, string stack_trace, LogType type)
    {
    }
}
