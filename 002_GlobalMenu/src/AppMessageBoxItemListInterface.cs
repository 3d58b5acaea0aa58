/*
 * Table view data source that serves the GameObjects given to SetItemsInfo as rows in list order,
 * each sized to the table view's RECT_SIZE at unit scale. It only holds a reference to the list:
 * Reset and Dispose drop that reference without deleting the objects. An unset list gives zero
 * rows, and an out-of-range index gives null.
 */
using UnityEngine;

/// <summary>
/// メッセージボックス下部のオブジェクト一覧（テーブルビュー）のデータ.
/// 渡されたオブジェクトをそのまま一覧の項目にする.
/// </summary>
public class AppMessageBoxItemListInterface : aeBase, aeTableViewDataInterface
{
	private const string OBJECT_NAME = "MessageBoxItem";

	private aeList<GameObject> m_items = null;

	public override void Dispose()
	{
		base.Dispose();
		m_items = null;
	}

	//! 項目をセット
	public void SetItemsInfo( aeList<GameObject> items )
	{
		m_items = items;
	}

	//! 項目を外す（オブジェクトはメッセージボックスが消す）
	public void Reset()
	{
		m_items = null;
	}

	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		if( m_items == null || index < 0 || index >= m_items.GetCount() ){
			return null;
		}
		return m_items[ index ];
	}

	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		// Every row takes the full RECT_SIZE of the table view, whatever object it holds.
		return table_view.RECT_SIZE;
	}

	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return new Vector2( 1.0f, 1.0f );
	}

	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		return ( m_items == null ) ? 0 : m_items.GetCount();
	}

	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		// 渡されたオブジェクトをそのまま使うのでキャッシュしない
		return -1;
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
	}
}
