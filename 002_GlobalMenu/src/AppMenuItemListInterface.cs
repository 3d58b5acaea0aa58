/*
 * Feeds a table view one icon row per entry of an item list, building each row from the prefab at
 * a caller-supplied path and filling its icon component with that entry's item data, player data
 * and icon asset. Each row is also registered with the button event manager under the configured
 * group priority and a per-row priority of btnPri plus the row index, and is removed when the
 * table deletes it. Initialize must run first: it stores the settings and measures the prefab's
 * icon size once, and every row then reports that size. Reset clears the settings and forces a new
 * measurement.
 */
using UnityEngine;


/**
 * @brief Profileアイテムリスト.
 */
public class AppMenuItemListInterface :  aeTableViewDataInterface
{
    //-------------------------------------------------------------
    /**
     * 設定情報.
     */
    public struct sSettingInfo
    {
        public int      btnGpPri;
        public int      btnPri;
        public AppMenuItemListComponent.sItemInfo[]   itemList;
        public string                   iconPath;

        /**
         * コピー.
         */
        public void Set( AppMenuItemListInterface.sSettingInfo info )
        {
            this.btnGpPri       = info.btnGpPri;                // ボタンイベントグループプライオリティ
            this.btnPri         = info.btnPri;                  // ボタンプライオリティ
            // The item array is copied by reference, so this struct and the caller share one
            // array.
            this.itemList       = info.itemList;                // アイテムリスト
            this.iconPath       = info.iconPath;                // アイコンパス
        }

        /**
         * クリア.
         */
        public void Clear()
        {
            // Both priorities go back to int.MaxValue, and the list reference is dropped without
            // disposing its entries.
            this.btnGpPri         = int.MaxValue;               // ボタンイベントグループプライオリティ
            this.btnPri         = int.MaxValue;                 // ボタンプライオリティ
            this.itemList       = null;                         // リスト
            this.iconPath       = "";                           // アイコンパス
        }
    }

    private AppMenuItemListInterface.sSettingInfo	m_settingInfo;          //! 設定情報.
    private Vector2                             m_panelSize = Vector2.zero;     //! パネルサイズ.

    //-------------------------------------------------------------
    /**
     * コンストラクタ.
     */
    public AppMenuItemListInterface( )
        : base()
    {
    }

    /**
     * インスタンス取得.
     */
    public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
    {
        if( m_settingInfo.itemList == null || m_settingInfo.itemList.Length <= 0 ) {
            return null;
        }
        // Row prefabs come from iconPath, the same path Initialize measures, so one setting
        // controls both the content and the size of rows.
        GameObject obj = aeResource.Load<GameObject>(
            8,
            m_settingInfo.iconPath,
            true
        );
        if( obj == null ){
            return null;
        }
        if( InitItem( index, obj ) == false ){
            GameObject.Destroy( obj );
            return null;
        }
        // Buttons are registered only for rows that filled successfully; with btnPri 100, row 2
        // gets priority 102, so each row's button priority follows its index.
        AppButtonEventManager.Instance().RegistButton(
            m_settingInfo.btnGpPri,
            m_settingInfo.btnPri + index,
            obj
        );
        return obj;
    }

    /**
     * アイテムサイズを返す.
     */
    public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
    {
        return m_panelSize;
    }

    /**
     * アイテムスケールを返す.
     */
    public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
    {
        return new Vector2( 1.0f, 1.0f );
    }

    /**
     * アイテム数を取得.
     */
    public int GetTableItemCount( aeUITableViewComponent table_view )
    {
        if( m_settingInfo.itemList == null || m_settingInfo.itemList.Length <= 0 ) {
            return 0;
        }
        return m_settingInfo.itemList.Length;
    }

    /**
    * アイテムキャッシュ種別取得.
    */
    public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
    {
        return (int)aeGameObjectCache.eTag.Max;
    }

    /**
     * アイテムキャッシュ名称取得.
     */
    public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
    {
        return "ItemListItem";
    }

    /**
     * アイテムオブジェ初期化.
     */
    public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
    {
        this.InitItem( index, obj );
        // A reused row is registered again under the priority of its new index, which pairs with
        // the DeleteButton call made when the table deletes the row.
        AppButtonEventManager.Instance().RegistButton(
            m_settingInfo.btnGpPri,
            m_settingInfo.btnPri + index,
            obj
        );
    }

    /**
     * delegate. 削除直前.
     */
    public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
    {
        // Removal goes by group and object, so the row's index does not matter here.
        AppButtonEventManager.Instance().DeleteButton(
            m_settingInfo.btnGpPri,
            obj
        );
    }

    /**
     * アイテム初期化.
     */
    private bool InitItem( int index, GameObject obj )
    {
        if( obj == null )
            return false;

        // An index at or past the list length fails; for example, index 4 with four items returns
        // false.
        if( m_settingInfo.itemList.Length <= index )
            return false;

        AppMenuItemIcon com = obj.GetComponent<AppMenuItemIcon>();
        if( com == null )
            return false;

        AppMenuItemIcon.sSettingInfo info;
        info            = new AppMenuItemIcon.sSettingInfo();
        info.itemData   = m_settingInfo.itemList[index].itemData;
        info.playerData = m_settingInfo.itemList[index].playerData;
        // The `as` cast gives null when the asset data is not a GameObject, so the icon receives
        // null instead of the cast throwing.
        info.iconObj    = m_settingInfo.itemList[index].assetInfo.data as GameObject;

        com.InitItem( info );
        return true;
    }

    /**
     * 初期化.
     */
    public bool Initialize( AppMenuItemListInterface.sSettingInfo info )
    {
        m_settingInfo.Set( info );
        // A zero size means "not measured yet"; after a failed load or a missing component it
        // stays zero, and a later Initialize tries again.
        if( m_panelSize == Vector2.zero ) {
            GameObject obj = aeResource.Load<GameObject>(
                8,
                m_settingInfo.iconPath,
                true
            );
            if( obj == null ){
                return false;
            }
            AppMenuItemIcon com = obj.GetComponent<AppMenuItemIcon>();
            if( com == null )
                return false;
            m_panelSize = com.GetIconSize();
            GameObject.Destroy( obj );
        }

        return true;
    }

    /**
     * 整理.
     */
    public void Reset()
    {
        // Zeroing the size makes the next Initialize measure the prefab at the new iconPath.
        m_settingInfo.Clear();
        m_panelSize = Vector2.zero;
    }

}
