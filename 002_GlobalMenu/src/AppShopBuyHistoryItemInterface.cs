/*
 * Feeds the history table view from a list of purchase records: the row count is the list length,
 * each row is loaded from the Item prefab or taken from the cache under one shared name, and
 * InitItem fills it through AppShopBuyHistoryItemComponent. Every row is 1000 by 80 at scale 1.
 */
using UnityEngine;

public class AppShopBuyHistoryItemInterface : aeBase, aeTableViewDataInterface {
	private const string OBJECT_NAME = "BuyHistoy";
	private System.Collections.Generic.List<AppPurchaseHistory> m_data;

	#region Dispose

	/// <summary>
	/// m_data is the caller's list, so clearing it here empties that list too.
	/// </summary>
	public override  void Dispose() {
		base.Dispose();

		if (m_data != null) {
			m_data.Clear();
			m_data = null;
		}
	}

	#endregion

	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view ) {
		GameObject object_item = aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIList, "Prefabs/Menu/Shop/BuyHistory/Item", true );
		if( object_item == null ) return null;

		// A failed fill deletes the loaded object and returns null instead of a blank row.
		if( InitItem(index, object_item) == false ){
			aeGameObject.Delete( object_item );
			return null;
		}
		return object_item;
	}

	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view ) {
		return new Vector2(1000, 80);
	}

	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view ) {
		return new Vector2(1,1);
	}

	public int GetTableItemCount( aeUITableViewComponent table_view ) {
		// SetData must run first; m_data is null until then.
		return m_data.Count;
	}

	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view ) {
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view ) {
		return OBJECT_NAME;
	}

	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view ) {
		InitItem(index, obj);
	}

	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view) {
		AppButtonEventManager.Instance().DeleteButton((int)AppBtnEventGpPri.ePri.BuyPopup, obj);
	}
	
	/// <summary>
	/// index must be within m_data; the object is renamed with its index, e.g. row 3 becomes
	/// "BuyHistoy3".
	/// </summary>
	private bool InitItem(int index, GameObject obj) {
		if( obj == null ) return false;

		obj.GetComponent<AppShopBuyHistoryItemComponent>().SetData(m_data[index]);
		aeGameObject.SetName( obj, OBJECT_NAME + index );

		return true;
	}

	public void SetData(System.Collections.Generic.List<AppPurchaseHistory> data){
		m_data = data;
	}
}
