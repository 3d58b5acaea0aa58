/*
 * Base component for debug GUI views. It offers virtual Start and OnGUI hooks plus text, button,
 * slider, check box and rectangle helpers, which draw nothing and return fixed values.
 */
using UnityEngine;

/// <summary>
/// [GUI用]基本クラス
/// </summary>
public class aeGUIDebugBase : aeMonoBehaviourBase
{
    #region 関数

    /// <summary>
    /// GUIスキンを得る
    /// </summary>
    protected GUISkin GetSkin()
    {
        // Always null, so derived code cannot rely on a skin.
        return (null);
    }
    protected virtual void Start()
    {
    }

    protected virtual void OnGUI()
    {
    }

    public override void OnDestroy()
    {
        // Passes cleanup on to the base component.
        base.OnDestroy();
    }

    /// <summary>
    /// テキストを描画する
    /// </summary>
    protected void DrawText(string text, Rect rect, int depth)
    {
    }

    /// <summary>
    /// テキストを指定の色で描画する
    /// </summary>
    protected void DrawText(string text, Rect rect, int depth, Color color)
    {
    }

    /// <summary>
    /// ボタンが押されているか判定する
    /// </summary>
    protected bool IsButtonPush(string text, Rect rect, int depth)
    {
        return (false);
    }

    /// <summary>
    /// シルダーを描画する
    /// </summary>
    protected float DrawSilder(float now, float min, float max, Rect rect, int depth)
    {
        // Returns 0 whatever the current value, and DrawCheckBox likewise returns false.
        return (0);
    }

    /// <summary>
    /// チェックボックスを描画する
    /// </summary>
    protected bool DrawCheckBox(bool now, string text, Rect rect, int depth)
    {
        return (false);
    }

    /// <summary>
    /// 矩形を描画する
    /// </summary>
    protected void DrawFillRect(Color color, Rect rect, int depth)
    {
    }
    #endregion
}
