/*
 * Displays one rank name: InitItem takes an AppRanknameUserData from its settings and writes the
 * master data's name into the label on RANK_NAME_TEXT_OBJ. The same component serves both the list
 * rows and the change screen's current display, which CopyFrom refreshes from a tapped row.
 * GetItemSize gives the list interface the row size, taken from the background object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuRankNameItem : aeMonoBehaviourBaseExtend
{
    private enum eSpriteID : int
    {
        Yellow = 0,
        Blue,
        Orrange,
        Pink,
        Green,

        Max,
    }

    #region Serialize
    [SerializeField]
    private GameObject RANK_NAME_BG_OBJ; // 称号BGオブジェクト
    [SerializeField]
    private GameObject RANK_NAME_TEXT_OBJ; // 称号テキストオブジェクト
    #endregion

    #region MemberVariables
    /// <summary>
    /// Maps each key to the same sprite name; GetSpriteName falls back to uic_ti1 for any key not
    /// in the map.
    /// </summary>
    private Dictionary<string, string> m_sprite_names; // スプライト名

    private sSettingInfo m_setting_info; // セッティング情報
    #endregion

    //-----------------------------------------------
    // コンストラクタ.
    //-----------------------------------------------
    public AppMenuRankNameItem()
    {
        // スプライト名
        Dictionary<string, string> sprite_names = new Dictionary<string, string>();
        sprite_names.Add("uic_ti1", "uic_ti1");
        sprite_names.Add("uic_ti2", "uic_ti2");
        sprite_names.Add("uic_ti3", "uic_ti3");
        sprite_names.Add("uic_ti4", "uic_ti4");
        sprite_names.Add("uic_ti5", "uic_ti5");
        m_sprite_names = sprite_names;
    }

    //-----------------------------------------------
    // アイテム初期化
    //-----------------------------------------------
    public bool InitItem(sSettingInfo info)
    {
        // Only ranknameInfo is taken from info, because sSettingInfo.Set copies just that field;
        // atlasObj keeps its current value.
        m_setting_info.Set(info);
        if (InitRanknameItem() == false) { return false; }
        return true;
    }

    //-----------------------------------------------
    // 称号更新.
    //-----------------------------------------------
    private bool InitRanknameItem()
    {
        // Returns false as soon as any reference along the way is missing. The background is shown
        // before ranknameInfo is checked, so a null rank name leaves the background visible and
        // the label unchanged.
        if (RANK_NAME_BG_OBJ == null) { return false; }
        if (RANK_NAME_TEXT_OBJ == null) { return false; }

        // 称号表示アイテム更新
        RANK_NAME_BG_OBJ.SetActive(true);
        if (m_setting_info.ranknameInfo == null) { return false; }

        AppRanknameMasterData master = m_setting_info.ranknameInfo.GetMasterData(); // 称号の詳細データ
        if (master == null) { return false; }

        aeNGUILabelExtend label = RANK_NAME_TEXT_OBJ.GetComponent<aeNGUILabelExtend>(); // 称号テキスト
        if (label == null) { return false; }
        RANK_NAME_TEXT_OBJ.SetActive(true);
        label.text = master.GetName();

        return true;
    }

    //-----------------------------------------------
    // スプライト名を取得する
    //-----------------------------------------------
    private string GetSpriteName(string idstr)
    {
        if (m_sprite_names.ContainsKey(idstr))
        {
            return m_sprite_names[idstr];
        }
        return "uic_ti1"; // default = Yellow
    }

    //-----------------------------------------------
    // アイテムのサイズを取得する.
    //-----------------------------------------------
    public Vector2 GetItemSize()
    {
        // Size source order: 3D BoxCollider, then BoxCollider2D, then sprite width and height;
        // zero when none is found or the background is unassigned. A zero result makes the list
        // interface measure again on its next Initialize.
        if (RANK_NAME_BG_OBJ == null) { return Vector2.zero; }

        BoxCollider box_collider = RANK_NAME_BG_OBJ.GetComponent<BoxCollider>();
        if (box_collider != null) { return box_collider.size; }

        BoxCollider2D box_collider_2d = RANK_NAME_BG_OBJ.GetComponent<BoxCollider2D>();
        if (box_collider_2d != null) { return box_collider_2d.size; }

        aeNGUISpriteExtend sprite = RANK_NAME_BG_OBJ.GetComponent<aeNGUISpriteExtend>();
        if (sprite != null) { return new Vector2(sprite.width, sprite.height); }

        return Vector2.zero;
    }

    //-----------------------------------------------
    // 称号情報情報を取得.
    //-----------------------------------------------
    public AppRanknameUserData GetRanknameInfo()
    {
        return m_setting_info.ranknameInfo;
    }

    //-----------------------------------------------
    // 称号設定情報.
    //-----------------------------------------------
    public sSettingInfo GetSettingInfo()
    {
        // The struct is returned by value, so changing the result does not affect this item.
        return m_setting_info;
    }

    //-----------------------------------------------
    // 称号設定情報をコピーする.
    //-----------------------------------------------
    public void CopyFrom(AppMenuRankNameItem item)
    {
        if (item == null) { return; }
        // Copies the other item's settings and redraws; the rank name object is shared between
        // both items, not cloned.
        m_setting_info = item.GetSettingInfo();
        InitItem(m_setting_info);
    }


    public struct sSettingInfo
    {
        public AppRanknameUserData ranknameInfo; // 称号情報
        public GameObject atlasObj; // 称号アトラス

        public void Set(sSettingInfo info)
        {
            ranknameInfo = info.ranknameInfo;
        }
    }
}
