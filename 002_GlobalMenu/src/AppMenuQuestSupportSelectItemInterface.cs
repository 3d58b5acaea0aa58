/*
 * Feeds the shared stSupportInfo list to the table view. Row count comes from the list, every row
 * is 1000×268, and rows are loaded from a prefab or reused from the "QuestSupport" cache. Each row
 * is filled and registered in the QUEST_SUPPORT_SELECT group through InitItem, and unregistered
 * when the table deletes it.
 */
using UnityEngine;

public class AppMenuQuestSupportSelectItemInterface : aeBase
                                                    , aeTableViewDataInterface
{
    public const string                             OBJECT_NAME     = "SupportList";

    /// <summary>
    /// The same list object the select component holds; Dispose disposes it.
    /// </summary>
    private aeList<AppMenuQuestSupportSelectComponent.stSupportInfo>  m_supports      = null;
    private int                                     m_prio          = 0;
    
    public AppMenuQuestSupportSelectItemInterface(){}

    override public void Dispose(){
        base.Dispose();

        if(m_supports != null){
            m_supports.Dispose();
            m_supports = null;
        }
    }

    /// <summary>
    /// Loads a fresh row from the prefab. It is deleted again if filling it fails.
    /// </summary>
    public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view){
        GameObject icon_obj = aeResource.Load<GameObject>((int)aeResource.eTag.None, "Prefabs/Menu/Quest/Item/Support");
        if(icon_obj == null){
            return null;
        }
        if(InitItem(index, icon_obj) == false){
            aeGameObject.Delete(icon_obj);
            return null;
        }
        return icon_obj;
    }

    public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view){
        return new Vector2(1000f, 268f);
    }

    public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view){
        return new Vector2(1.0f, 1.0f);
    }

    /// <summary>
    /// SetSupportInfo must have run before the table asks for a count.
    /// </summary>
    public int GetTableItemCount(aeUITableViewComponent table_view){
        return m_supports.GetCount();
    }

    public int GetTableItemCacheType(int index, aeUITableViewComponent table_view){
        return (int)aeGameObjectCache.eTag.Max;
    }

    public string GetTableItemCacheName(int index, aeUITableViewComponent table_view){
        return "QuestSupport";
    }

    /// <summary>
    /// A cached row is refilled for its new index.
    /// </summary>
    public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view){
        InitItem(index, obj);
    }

    public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view){
        obj.GetComponent<AppMenuQuestSupportSelectItemComponent>().DeleteButton((int)AppButtonEventID.QUEST_SUPPORT_SELECT);
    }

    private bool InitItem(int index, GameObject obj){
        if(obj == null){ return false; }

        obj.GetComponent<AppMenuQuestSupportSelectItemComponent>().SetData(m_supports[index]);

        // Names the row with its index appended, for example index 4 gives "SupportList4", and
        // gives it two priorities starting at base + index*2.
        aeGameObject.SetName(obj, OBJECT_NAME + index);

        obj.GetComponent<AppMenuQuestSupportSelectItemComponent>().RegistButton((int)AppButtonEventID.QUEST_SUPPORT_SELECT, m_prio + (index * 2));
        obj.GetComponent<AppMenuQuestSupportSelectItemComponent>().SetButtonEventActive(true);

        return true;
    }

    public void SetSupportInfo(int prio, aeList<AppMenuQuestSupportSelectComponent.stSupportInfo> supports){
        m_prio = prio;
        m_supports = supports;
    }
}
