/*
 * Feeds the table view a fixed list of pre-built page objects. The count, the object and the size
 * of each item come from that list, the scale is always 1, and every item reports the same cache
 * name. SetItemsInfo must be called before the table view asks for items, because m_items starts
 * null.
 */
using UnityEngine;

public class AppModuleVerticalScrollTutorialInterface : aeBase, aeTableViewDataInterface
{
	public const string	OBJECT_NAME		    = "TutorialItem";

	aeList<GameObject>	m_items		        = null;

	public override void Dispose()
	{
		base.Dispose();

		if ( m_items != null )
		{
			m_items.Dispose();
			m_items = null;
		}
	}

	//============================================
	// aeTableViewDataInterface のオーバーライド
	//============================================

	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		return m_items[index];
	}

	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		// Each row takes the size of its own sprite, so pages with different image sizes get rows
		// of different heights.
		return m_items[index].GetComponent<aeNGUISpriteExtend>().localSize;
	}

	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return new Vector2( 1.0f, 1.0f );
	}

	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		return m_items.GetCount();
	}

	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		return OBJECT_NAME;
	}

	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
	}

	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// Removed rows are deleted, not returned to any cache.
		aeGameObject.Delete( obj );
	}
	
	//============================================
	// その他メソッド
	//============================================
	
	public void SetItemsInfo( aeList<GameObject> items )
	{
		// Stores the caller's list itself, so a later Dispose disposes that same list.
		m_items = items;
	}

	public void SetItemsInfo( GameObject[] items )
	{
		// The array overload copies the elements into a new list.
		aeList<GameObject>	 list = new aeList<GameObject>(32);
		for ( int i = 0; i < items.Length; i++ )
		{
			list.Add(items[i]);
		}

		m_items = list;
	}
}
