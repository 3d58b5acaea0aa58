/*
 * Supplies a table view with one row per quest in a quest array, building each row from a fixed
 * prefab and handing that row's quest to its item component. Initialize must run first: it stores
 * the settings and, the first time, loads the prefab only to read its icon size, which then
 * becomes the size of every row. Rows come either freshly loaded through GetTableItemObject or
 * reused from a cache through InitTableItemCacheObject, and both paths fill them through InitItem.
 * Reset disposes the quests and zeroes the size, so the next Initialize measures again.
 */
using UnityEngine;


/**
 * @brief ProfileアイテムのDropQuestInfoリスト.
 */
public class AppMenuItemDropQuestInfoListInterface :  aeTableViewDataInterface
{
    //-------------------------------------------------------------
    /**
     * 設定情報.
     */
    public struct sSettingInfo
    {
        // クエストリスト
        public AppQuestMasterData[]   quest_list;

        /**
         * コピー.
         */
        public void Set( AppMenuItemDropQuestInfoListInterface.sSettingInfo info )
        {
            // Only the array reference is copied, so this struct and the caller share one array;
            // Clear disposes and nulls its elements, which also empties the caller's array.
            this.quest_list   = info.quest_list; // 外殻コピー
        }

        /**
         * クリア.
         */
        public void Clear()
        {
            if( this.quest_list != null){
                // Each element is disposed and nulled before the array reference is dropped; a
                // null array makes Clear do nothing.
                for( int i = 0; i < this.quest_list.Length;++i){
                    AppDataUtil.DisposeData( this.quest_list[i] );
                    this.quest_list[i] = null;
                }
                this.quest_list = null;
            }
        }
    }

    private AppMenuItemDropQuestInfoListInterface.sSettingInfo	m_settingInfo;                  //! 設定情報.
    private Vector2                                         m_panelSize = Vector2.zero;     //! パネルサイズ.

    //-------------------------------------------------------------
    /**
     * コンストラクタ.
     */
    public AppMenuItemDropQuestInfoListInterface( )
        : base()
    {
    }

    /**
     * インスタンス取得.
     */
    public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
    {
        // An empty or missing list yields no row object, which matches the zero count from
        // GetTableItemCount.
        if( m_settingInfo.quest_list == null || m_settingInfo.quest_list.Length <= 0 ) {
            return null;
        }
        // Initialize measures the row size from this same prefab path, so the two paths must stay
        // the same or rows and sizes stop matching.
        GameObject obj = aeResource.Load<GameObject>(
            8,
            "Prefabs/Menu/LimitBreak/ItemProfile/QuestInfo",
            true
        );
        if( obj == null ){
            return null;
        }
        // A row that cannot be filled, because the index is past the end or the prefab has no item
        // component, is destroyed instead of being returned half set up.
        if( InitItem( index, obj ) == false ){
            GameObject.Destroy( obj );
            return null;
        }
        return obj;
    }

    /**
     * アイテムサイズを返す.
     */
    public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
    {
        // Every row reports the one size measured in Initialize; before Initialize, or after
        // Reset, this is Vector2.zero.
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
        if( m_settingInfo.quest_list == null || m_settingInfo.quest_list.Length <= 0 ) {
            return 0;
        }
        return m_settingInfo.quest_list.Length;
    }

    /**
    * アイテムキャッシュ種別取得.
    */
    public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
    {
        // The same cache type and name are returned for every index, so any cached row can be
        // reused for any quest.
        return (int)aeGameObjectCache.eTag.Max;
    }

    /**
     * アイテムキャッシュ名称取得.
     */
    public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
    {
        return "QuestInfoListItem";
    }

    /**
     * アイテムオブジェ初期化.
     */
    public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
    {
        this.InitItem( index, obj );
    }

    /**
     * delegate. 削除直前.
     */
    public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
    {
        // Nop.
    }

    /**
     * アイテム初期化.
     */
    private bool InitItem( int index, GameObject obj )
    {
        if( obj == null )
            return false;

        // An index at or past the end fails; for example, index 3 with three quests returns false.
        if( m_settingInfo.quest_list.Length <= index )
            return false;

        AppMenuItemDropQuestInfoListItemComponent com = obj.GetComponent<AppMenuItemDropQuestInfoListItemComponent>();
        if( com == null )
            return false;

        AppMenuItemDropQuestInfoListItemComponent.sSettingInfo info;
        info                    = new AppMenuItemDropQuestInfoListItemComponent.sSettingInfo();
        info.quest              = m_settingInfo.quest_list[index];

        com.InitItem( info );
        return true;
    }

    /**
     * 初期化.
     */
    public bool Initialize( AppMenuItemDropQuestInfoListInterface.sSettingInfo info )
    {
        m_settingInfo.Set( info );
        // A zero size means "not measured yet", so the prefab is loaded only on the first
        // Initialize after construction or Reset.
        if( m_panelSize == Vector2.zero ) {
            GameObject obj = aeResource.Load<GameObject>(
                8,
                "Prefabs/Menu/LimitBreak/ItemProfile/QuestInfo",
                true
            );
            // On a failed load or a missing component, the settings are already stored but the
            // size stays zero, so a later Initialize tries to measure again.
            if( obj == null ){
                return false;
            }
            AppMenuItemDropQuestInfoListItemComponent com = obj.GetComponent<AppMenuItemDropQuestInfoListItemComponent>();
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
        m_settingInfo.Clear();
        // Zeroing the size forces the next Initialize to load the prefab and measure again.
        m_panelSize = Vector2.zero;
    }
}
