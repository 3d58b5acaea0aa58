/*
 * Table-view data source that serves the gasha result objects handed in through SetItemsInfo.
 * Every cell is 150 by 150 at scale 1, under the cache name ResultItem.
 */
using UnityEngine;

public class AppMenuGashaResultItemInterface : aeBase, aeTableViewDataInterface {
	public const string OBJECT_NAME = "ResultItem";

	aeList<GameObject> m_items;	//!< ガシャ結果アイテムリスト

	// コンストラクタ
	public AppMenuGashaResultItemInterface()
	{
	}

	public override void Dispose()
	{
		base.Dispose();
		// Also disposes the list passed to SetItemsInfo, so that list is not usable afterwards.
		if(this.m_items != null){
			this.m_items.Dispose();
			this.m_items	= null;
		}
	}

	// 表示するテーブルビューのディットを決める
	public GameObject GetTableItemObject(int index, aeUITableViewComponent table_view)
	{
		// Returns the index-th object directly; this method and GetTableItemCount need
		// SetItemsInfo to have run first.
		return this.m_items[index];
	}
	
	// 表示するテーブルビューのサイズを決める
	public Vector2 GetTableItemSize(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(150.0f, 150.0f);
	}

	// 表示するスケールを決める
	public Vector2 GetTableItemScale(int index, aeUITableViewComponent table_view)
	{
		return new Vector2(1.0f, 1.0f);
	}

	// 表示するテーブルビューの数を決める
	public int GetTableItemCount(aeUITableViewComponent table_view)
	{
		return this.m_items.GetCount();
	}

	// テーブルビューのキャッシュタイプを決める
	public int GetTableItemCacheType(int index, aeUITableViewComponent table_view)
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	// テーブルビューのキャッシュ名を決める
	public string GetTableItemCacheName(int index, aeUITableViewComponent table_view)
	{
		return AppMenuGashaResultItemInterface.OBJECT_NAME;
	}

	// キャッシュ初期化時にテーブルビューのゲームオブジェクトを初期化
	public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
	}

	// テーブルビューのゲームオブジェクトを削除
	public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent table_view)
	{
		aeGameObject.Delete(obj);
	}

	// アイテムをセットする
	public void SetItemsInfo(aeList<GameObject> items)
	{
		this.m_items					= items;
	}
}			
