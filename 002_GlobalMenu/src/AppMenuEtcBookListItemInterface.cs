using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 図鑑リストインターフェース.
/// </summary>
public class AppMenuEtcBookListItemInterface : aeBase, aeTableViewDataInterface
{
	/* ------------------------------------------------------------
	 * メンバ変数.
	 * ------------------------------------------------------------
	 */
	private const string OBJECT_NAME = "BookItem";

	/// <summary>
	/// 図鑑リスト.
	/// </summary>
	private List<AppMenuEtcBookItem> m_data;
	/// <summary>
	/// ボタンのプライオリティオフセット.
	/// </summary>
	private int m_prio_offset;

	// ------------------------------------------------------------
	// aeBase 実装.
	// ------------------------------------------------------------
	/// <summary>
	/// データの破棄.
	/// </summary>
	public override void Dispose() {
		base.Dispose();
		// Only the list is cleared; the items it held are owned by the list screen.
		if (this.m_data != null) {
			this.m_data.Clear();
			this.m_data = null;
		}
	}

	// ------------------------------------------------------------
	// aeTableViewDataInterface 実装.
	// ------------------------------------------------------------
	/// <summary>
	/// テーブルビューに表示するテーブル項目を取得するデリゲートメソッド.
	/// </summary>
	/// <returns>The table item object.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		// A fresh cell is created per call; a failed init deletes it so no half-set object stays
		// in the view.
		GameObject obj = aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIList, "Prefabs/Menu/Etc/Book/BookListItem", true );
		if (obj == null) {
			return null;
		}

		if(!InitItem(index, obj)) {
			aeGameObject.Delete(obj);
			return null;
		}

		// Button ids are index plus the offset, which keeps cell ids apart from the sort button id
		// 0 when the offset is 1.
		AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.EtcBookList, this.m_prio_offset + index, obj);
		return obj;
	}

	/// <summary>
	/// テーブルビューのサイズを取得するデリゲートメソッド
	/// </summary>
	/// <returns>The table item size.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(180, 180);
	}

	/// <summary>
	/// テーブルビューのスケールを取得するデリゲートメソッド
	/// </summary>
	/// <returns>The table item scale.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2( 1, 1 );
	}

	/// <summary>
	/// テーブルビューの項目数を取得するデリゲートメソッド.
	/// </summary>
	/// <returns>The table item count.</returns>
	/// <param name="table_view">Table view.</param>
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		// SetData must run before the table asks for the count, or m_data is null.
		return this.m_data.Count;
	}
	
	/// <summary>
	/// キャッシュを使用する場合 : 0～255を指定 cache_type = 0～255
	/// </summary>
	/// <returns>The table item cache type.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		//キャッシングして、表示サイズによって使いまわせる数を制御
		return (int)aeGameObjectCache.eTag.Max;
	}
	
	/// <summary>
	/// キャッシュを使用する場合 : キャッシュに使用する時のオブジェクト名を指定
	/// </summary>
	/// <returns>The table item cache name.</returns>
	/// <param name="index">Index.</param>
	/// <param name="table_view">Table view.</param>
	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		return OBJECT_NAME;
	}

	/// <summary>
	/// テーブルビューで生成されたキャッシュタイプのアイテムオブジェクトの初期化.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="obj">Object.</param>
	/// <param name="table_view">Table view.</param>
	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// Reused cached cells are re-bound to the new index and registered again under the new id.
		InitItem(index, obj);
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.EtcBookList, this.m_prio_offset + index, obj );
	}

	/// <summary>
	/// テーブルビューで使われなくなったキャッシュタイプのアイテムオブジェクトの破棄.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="obj">Object.</param>
	/// <param name="table_view">Table view.</param>
	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// Cells leaving the view are removed from group 181 so stale ids do not receive taps.
		AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.EtcBookList, obj );
	}

	/// <summary>
	/// アイテムの初期化.
	/// </summary>
	/// <returns><c>true</c>, if item was inited, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	/// <param name="obj">Object.</param>
	private bool InitItem( int index, GameObject obj) {
		if (obj == null) {
			return false;
		}

		// The index must be within m_data; the count given to the table comes from the same list.
		obj.GetComponent<AppMenuEtcBookListItemComponent> ().SetData(this.m_data[index]);
		aeGameObject.SetName( obj, OBJECT_NAME + index );
		return true;
	}

	/// <summary>
	/// データの設定.
	/// </summary>
	/// <param name="prio_offset">Prio offset.</param>
	/// <param name="data">Data list.</param>
	public void SetData(int prio_offset, List<AppMenuEtcBookItem> data) {
		this.m_prio_offset = prio_offset;
		this.m_data = data;
	}
}
