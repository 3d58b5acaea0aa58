using UnityEngine;
using aeDebugMenuData;

/// <summary>
/// [EasyFramework]デバッグメニュー
/// </summary>
public class aeDebugMenu : aeGUIDebugBase
{
    #region 関数

    /// <summary>
    /// Always returns null.
    /// </summary>
    private static aeDebugMenu Instance()
    {
        return (null);
    }

    protected override void Start()
    {

    }

    /// <summary>
    /// メニューの表示・非表示を行う
    /// </summary>
    public static void SetObjectActive(bool flg)
    {
    }

    /// <summary>
    /// デバッグラベルを追加する
    /// </summary>
    /// <returns>
    /// 構築したメニュー管理子ID
    /// </returns>
    public static int AddLabel(string tag_name, string text)
    {
        return (0);
    }

    /// <summary>
    /// デバッグボタンを追加する
    /// </summary>
    /// <returns>
    /// 構築したメニュー管理子ID
    /// </returns>
    public static int AddButton(string tag_name, string button_title, aeDebugButtonData.ButtonAction action, string help)
    {
        return (0);
    }

    /// <summary>
    /// デバッグスライダーを追加する
    /// </summary>
    /// <returns>
    /// 構築したメニュー管理子ID
    /// </returns>
    public static int AddSlider(string tag_name, float min, float max, float defalut_value, 
        aeDebugSliderData.SliderAction action, string help)
    {
        return (0);
    }
    /// <summary>
    /// デバッグチェックボックスを追加する
    /// </summary>
    /// <returns>
    /// 構築したメニュー管理子ID
    /// </returns>
    public static int AddCheckBox(string tag_name, aeDebugCheckBoxData.CheckAction action, bool check, string off_help, string on_help)
    {
        return (0);
    }

    /// <summary>
    /// デバッグラジオボタンを追加する
    /// </summary>
    /// <returns>
    /// 構築したメニュー管理子ID
    /// </returns>
    public static int AddRadioButton(string tag_name, aeDebugRadioButtonData.RadioButtonAction action, string[] items, int select, int row_count, string help)
    {
        return (0);
    }

    /// <summary>
    /// デバッグメニューを削除する
    /// </summary>
    public static void RemoveMenu(int menu_id)
    {
    }

    /// <summary>
    /// 同一のタグ名をすべて削除する
    /// </summary>
    public static void RemoveTag(string tag_name)
    {
    }

    #endregion
}
