/*
 * Static front end for debug drawing of text, lines, rectangles, polygons and circles. Every
 * method is empty or returns a constant: each Add method returns false, and GetInstance and the
 * controller getters return null.
 */
using UnityEngine;

/// <summary>
/// デバッグ描画
/// </summary>
public class aeDebugDraw : aeGUIDebugBase
{
    #region 静的関数

    /// <summary>
    /// デバッグ描画に登録
    /// </summary>
    public static void Regist()
    {
    }

    /// <summary>
    /// インスタンスを得る
    /// </summary>
    public static aeDebugDraw GetInstance()
    {
        // Always null, so callers must handle a missing instance.
        return (null);
    }

    #endregion

    #region 関数

    /// <summary>
    /// デバッグ描画を初期化する
    /// </summary>
    private void Initialize()
    {
    }

    /// <summary>
    /// Each controller getter returns null.
    /// </summary>
    protected aeDebugDrawTextController GetTextContoller()
    {
        return (null);
    }

    protected aeDebugDrawLineController GetLineContoller()
    {
        return (null);
    }

    protected aeDebugDrawRectController GetRectContoller()
    {
        return (null);
    }
    protected aeDebugDrawPolygonController GetPolygonContoller()
    {
        return (null);
    }

    protected aeDebugDrawCircleController GetCircleContoller()
    {
        return (null);
    }

    /// <summary>
    /// デバッグテキストを追加する
    /// </summary>
    /// <return>
    /// 成功：true
    /// </return>
    public static bool AddText(string text, Rect rect, int depth, Color color)
    {
        // Always false, so callers see every add as failed.
        return (false);
    }

    /// <summary>
    /// デバッグラインを描画する
    /// </summary>
    public static bool AddLine(Vector3 from, Vector3 to, Color color, float width)
    {
        return (false);
    }

    /// <summary>
    /// GUIワーニング・アサーションハンドル登録関数
    /// </summary>
    public void WarningHandle(string condition, string stack_trace, LogType type)
    {
    }

    /// <summary>
    /// デバッグ矩形を描画する
    /// </summary>
    public static bool AddRect(Vector3 p0, Vector3 p1, Color color, float width)
    {
        return (false);
    }

    /// <summary>
    /// デバッグポリゴンを描画する
    /// </summary>
    public static bool AddPolygon(Vector3[] vertex, Color color, float width)
    {
        return (false);
    }

    /// <summary>
    /// デバッグ円を描画する
    /// </summary>
    public static bool AddCircle(Vector3 center, float radius, Color color, float width)
    {
        return (false);
    }
    #endregion
}
