/*
 * Supplies rank name rows to aeUITableViewComponent through the aeTableViewDataInterface
 * callbacks. Initialize stores the settings from the list component and measures the row prefab
 * once to get a fixed row size. When the table asks for a row, the prefab at iconPath is loaded,
 * filled from the matching sRanknameInfo, and registered as a button with id btnPri plus the row
 * index. Cached rows are refilled and registered again when reused, and deleted rows are
 * unregistered.
 */
using System;
using UnityEngine;

public class AppMenuRankNameListInterface : aeTableViewDataInterface
{
    #region MemberVariables
    private sSettingInfo m_setting_info; // セッティング情報

    /// <summary>
    /// One size shared by every row; zero means it has not been measured yet.
    /// </summary>
    private Vector2 m_panelSize = Vector2.zero; // パネルサイズ
    #endregion

    //-----------------------------------------------
    // コンストラクタ
    //-----------------------------------------------
    public AppMenuRankNameListInterface()
    {
    }

    //-----------------------------------------------
    // テーブルビューアイテムオブジェクトを取得.
    //-----------------------------------------------
    public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
    {
        // No list or an empty one gives no row.
        if (m_setting_info.ranknameList == null
            || m_setting_info.ranknameList.Length <= 0) { return null; }

        // 称号アイテムを生成
        GameObject item_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_setting_info.iconPath, true);
        if (item_obj == null) { return null; }
        // A row that cannot be filled is destroyed, so the table receives null rather than a blank
        // item.
        if (!InitItem(index, item_obj)) { UnityEngine.Object.Destroy(item_obj); return null; }
        // Example: btnPri 1 and index 2 register id 3 in group btnGpPri, the group whose handler
        // is the change screen's OnButtonEvent.
        AppButtonEventManager.Instance().RegistButton(m_setting_info.btnGpPri, m_setting_info.btnPri + index, item_obj);

        return item_obj;
    }

    //-----------------------------------------------
    // テーブルビューアイテムサイズを取得.
    //-----------------------------------------------
    public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
    {
        return m_panelSize;
    }

    //-----------------------------------------------
    // テーブルビューアイテムスケールを取得.
    //-----------------------------------------------
    public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
    {
        return Vector2.one;
    }

    //-----------------------------------------------
    // テーブルビューアイテム数を取得.
    //-----------------------------------------------
    public int GetTableItemCount(aeUITableViewComponent table_view)
    {
        if (m_setting_info.ranknameList == null
            || m_setting_info.ranknameList.Length <= 0) { return 0; }
        return m_setting_info.ranknameList.Length;
    }

    //-----------------------------------------------
    // テーブルビューキャッシュのtypeを取得.
    //-----------------------------------------------
    public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
    {
        return (int)aeGameObjectCache.eTag.Max;
    }

    //-----------------------------------------------
    // テーブルビューキャッシュ時に使用する名前.
    //-----------------------------------------------
    public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
    {
        return "CharacterListItem";
    }

    //-----------------------------------------------
    // テーブルビューオブジェクトを作成時に呼び出される処理.
    //-----------------------------------------------
    public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
    {
        // The InitItem result is not checked here; the object is registered either way.
        InitItem(index, obj);
        AppButtonEventManager.Instance().RegistButton(m_setting_info.btnGpPri, m_setting_info.btnPri + index, obj);
    }

    //-----------------------------------------------
    // テーブルビューオブジェクト破棄時に呼び出す処理.
    //-----------------------------------------------
    public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
    {
        // Removes the registration by object, so a reused object is given its new id when
        // InitTableItemCacheObject runs again.
        AppButtonEventManager.Instance().DeleteButton(m_setting_info.btnGpPri, obj);
    }

    //-----------------------------------------------
    // アイテム初期化
    //-----------------------------------------------
    private bool InitItem(int index, GameObject obj)
    {
        // Indexes at or past the end are rejected; a negative index is not checked and throws
        // IndexOutOfRangeException on the array access.
        if (obj == null) { return false; }

        // 取得した称号情報で更新
        if (m_setting_info.ranknameList.Length <= index) { return false; }
        AppMenuRankNameItem item = obj.GetComponent<AppMenuRankNameItem>();
        if (item == null) { return false; }

        AppMenuRankNameItem.sSettingInfo setting = new AppMenuRankNameItem.sSettingInfo();
        setting.ranknameInfo = m_setting_info.ranknameList[index].ranknameInfo;
        // Null when the loaded asset data is not a GameObject.
        setting.atlasObj = m_setting_info.ranknameList[index].assetInfo.data as GameObject; // 称号アトラス
        item.InitItem(setting);

        return true;
    }

    //-----------------------------------------------
    // 初期化.
    //-----------------------------------------------
    public bool Initialize(sSettingInfo info)
    {
        m_setting_info.Set(info);

        // Measured only once; the loaded item is destroyed after its size is read. If GetItemSize
        // returned zero, the next Initialize loads and measures again.
        if (m_panelSize == Vector2.zero)
        {
            GameObject resObj = aeResource.Load<GameObject>((int)aeResource.eTag.None, m_setting_info.iconPath, true); // テーブルビューアイテムオブジェクト取得
            if (resObj == null) { return false; }

            AppMenuRankNameItem item = resObj.GetComponent<AppMenuRankNameItem>();
            if (item == null) { return false; }

            m_panelSize = item.GetItemSize(); // パネルサイズ

            UnityEngine.Object.Destroy(resObj); // テーブルビューアイテムオブジェクト破棄
        }

        return true;
    }

    //-----------------------------------------------
    // 状態をリセット.
    //-----------------------------------------------
    public void Reset()
    {
        m_setting_info.Clear();
        m_panelSize = Vector2.zero;
    }

    public struct sSettingInfo
    {
        public int btnGpPri; // 解放時自分でDeleteButton()を使用すること
        public int btnPri;

        public AppMenuRankNameListComponent.sRanknameInfo[] ranknameList; // 各称号情報

        public string iconPath; // プレハブのパスを指定.

        public void Set(sSettingInfo info)
        {
            btnGpPri = info.btnGpPri;
            btnPri = info.btnPri;
            ranknameList = info.ranknameList;
            iconPath = info.iconPath;
        }

        public void Clear()
        {
            // MaxValue marks the button ids as unset.
            btnGpPri = int.MaxValue;
            btnPri = int.MaxValue;
            ranknameList = null;
            iconPath = string.Empty;
        }
    }
}
