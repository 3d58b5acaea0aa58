using UnityEngine;

/// <summary>
/// クエストBOXリストアイテム生成.
/// </summary>
public class AppMenuQuestSectionItemInterface : aeBase,aeTableViewDataInterface {
	//=========================================================================
	//定数.
	//=========================================================================
	public const string OBJECT_NAME = "SectionList";
	
	//=========================================================================
	//privateメンバ変数.
	//=========================================================================
	private aeList<AppMenuQuestComponent.stSectionInfo> m_sections;
	private int m_prio;
	private Vector2 m_itemSize;
	
	/// <summary>
	/// 終了処理.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		
		if(m_sections != null)
		{
			m_sections.Dispose();	
			m_sections = null;
		}
	}
	
	/// <summary>
	/// アイテムオブジェクト取得.
	/// </summary>
	/// <returns>The table item object.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		// Every call loads a fresh prefab; reuse happens through InitTableItemCacheObject instead.
		GameObject item_obj = this.CreateItem();
		if(item_obj == null)
		{
			return null;	
		}
		
		if( this.InitItem (index, item_obj) == false)
		{
			// A row that fails to initialize is deleted so the table never shows an empty prefab.
			aeGameObject.Delete(item_obj);
			return null;
		}
		
		return item_obj;
	}

	
	/// <summary>
	/// アイテムサイズ取得.
	/// </summary>
	/// <returns>The table item size.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		// All rows share one size, measured once in SetSectionInfo.
		return m_itemSize;
	}

	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return new Vector2(1.0f,1.0f);
	}

	/// <summary>
	/// アイテム数取得.
	/// </summary>
	/// <returns>The table item count.</returns>
	/// <param name="table_view">Table view.</param>
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		// SetSectionInfo must be called first, since m_sections is null until then and after
		// Dispose.
		return m_sections.GetCount();	
	}
	
	/// <summary>
	/// キャッシュタイプ取得.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		return (int)aeGameObjectCache.eTag.Max;
	}
	
	/// <summary>
	/// キャッシュ名を指定する.
	/// サイズが異なるアイテムを利用する際は別名のキャッシュ名を使うこと.
	/// </summary>
	/// <returns>The table item cache object.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		// All rows share one cache name because they are all the same size.
		return "QuestSection";
	}
	
	/// <summary>
	/// キャッシュのアイテムを初期化する.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		this.InitItem(index, obj);
	}
	
	/// <summary>
	/// 破棄するアイテムのイベントから削除する.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="obj">Object.</param>
	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
        // Button group 113 must match the group used when the row was registered in InitItem.
        AppButtonEventManager.Instance().DeleteButton((int)AppBtnEventGpPri.ePri.QuestSelSection, obj);
	}

	/// <summary>
	/// アイテム初期化.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="obj">Object.</param>
	private bool InitItem( int index, GameObject obj )
	{
		if(obj == null)
		{
			return false;
		}

		// The prefab must carry an AppMenuQuestSectionItemComponent, and index must be within
		// m_sections.
		aeGameObject.GetComponent<AppMenuQuestSectionItemComponent>(obj).SetQuestSectionData(m_sections[index]);
		// The index suffix keeps each row's object name unique, e.g. "SectionList3".
		aeGameObject.SetName(obj, OBJECT_NAME + index);
		// Each row's button priority is the base priority plus its index, so rows keep list order.
		AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.QuestSelSection, m_prio + index, obj);
		return true;
	}

	/// <summary>
	/// アイテム生成.
	/// </summary>
	private GameObject CreateItem()
	{
		return aeResource.Load<GameObject>((int)Environment.eResourceTag.UIList, "Prefabs/Menu/Quest/Item/Section", true);
	}

	/// <summary>
	/// ボタンイベント画本プリオリティ指定用.
	/// </summary>
	/// <param name="prio">Prio.</param>
	public void SetSectionInfo( int prio, aeList<AppMenuQuestComponent.stSectionInfo> sections )
	{
		m_prio = prio;
		m_sections = sections;
		
		// A throwaway prefab is created only to measure the row size and is destroyed right after;
		// an empty list gives a zero size without loading anything.
		if(0 < m_sections.GetCount())
		{
			GameObject obj = CreateItem();
			if(obj == null)
			{
				// A prefab that fails to load or lacks the item component is treated as fatal,
				// since no size could be measured.
				throw new System.ApplicationException();
			}
			AppMenuQuestSectionItemComponent component = obj.GetComponent<AppMenuQuestSectionItemComponent>();
			if(component == null)
			{
				throw new System.ApplicationException();
			}
			
			// アイテムサイズを更新
			m_itemSize = component.GetPanelSize();
			
			Object.Destroy(obj);
		}else{
			m_itemSize = Vector2.zero;
		}
	}
}
