/*
 * Supplies rows of purchase items to a table view through aeTableViewDataInterface.
 * SetItemDataList must run first: it keeps the product list and measures one BuyListItem prefab to
 * get the fixed row size. For each requested row, the prefab is loaded and filled by
 * AppBuyListItem.InitItem, and its buy button is registered in button group 123 with id 4 plus the
 * row index. A deleted row unregisters that button, and rows that fail to initialise are destroyed
 * and reported as null.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppBuyMenuInterface : aeTableViewDataInterface
{
	List <AppProductData>		m_itemDataList;
	Vector2						m_panelSize;

	// Constructor
	public AppBuyMenuInterface (){}

	//------------------------------------------------------------------
	public GameObject GetTableItemObject
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// Uses the same load arguments as the measuring load in SetItemDataList.
		GameObject obj = aeResource.Load <GameObject>( 8, "Prefabs/Menu/Shop/BuyListItem", true );
		if ( obj == null ) {
			return null;
		}

		if ( !InitItem( index, obj ) ) {
			Object.Destroy( obj );
			return null;
		}

		return obj;
	}

	//------------------------------------------------------------------
	public Vector2 GetTableItemSize
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// Every row gets the size measured in SetItemDataList; it stays zero if that measurement
		// failed.
		return m_panelSize;
	}
	
	//------------------------------------------------------------------
	public Vector2 GetTableItemScale
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		Vector2 scale = new Vector2( 1.0f, 1.0f );
		return scale;
	}
	
	//------------------------------------------------------------------
	public int GetTableItemCount
	(
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// Before SetItemDataList, or with a null list, the table has no rows.
		if ( m_itemDataList == null ) {
			return 0;
		}
		return m_itemDataList.Count;
	}
	
	//------------------------------------------------------------------
	public int GetTableItemCacheType
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// 生成オブジェクトをキャッシングするタイプから選択できます
		// ・キャッシング無し = aeUITableViewCachingBehaviour.eCACHE_NONE
		// ・キャッシング有り = aeUITableViewCachingBehaviour.eCACHE_ON
		return 2;
	}

	//------------------------------------------------------------------
	public string GetTableItemCacheName
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// 生成オブジェクトをキャッシングするタイプが「キャッシング有り」の時に呼ばれます
		// 生成オブジェクトのキャッシングを書けるためのキー名を見つけます
		// 注意：たとえ生成オブジェクトのサイズを変える場合でもキー名は変化しません！
		// 同じキャッシングキー名を持つ全ての生成オブジェクトは
		// 同じモノを持つ必要があります。例えば、タイトル,テキスト,イメージなどのオブジェクトが異なる場合、
		// それらの全ての構造が異なるため、同じキーワードを与え、キャッシングを行うことはできません！！
		return "BuyItem";
	}

	//------------------------------------------------------------------
	public void InitTableItemCacheObject
	(
		int						index, 	// 要求パネルのインデックス
		GameObject				obj, 	// キャッシングオブジェクト
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// 「生成オブジェクトをキャッシングするタイプが「キャッシング有り」」の時に呼ばれます
		// キャッシングオブジェクトは、キャッシングから取り出す事ができ、
		// 再びインスタンス化される時に呼ばれます。
		// それでこの呼び出しメソッドで、生成オブジェクトが表示されているのか確認し、必要であれば初期化して下さい
		InitItem( index, obj );
	}
	
	//------------------------------------------------------------------
	public void OnDeleteTableItemObject
	(
		int						index, 	// 要求パネルのインデックス
		GameObject				obj, 	// キャッシングオブジェクト
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// このメソッドはオブジェクトが生成されなくなる時に呼ばれます。
		AppBuyListItem item = obj.GetComponent <AppBuyListItem>();
		// Only the button registration is removed; the row object itself is left to the table
		// view.
		if ( item != null ) {
			AppButtonEventManager.Instance().DeleteButton( 123, item.GetButtonObject() );
		}
	}

	//------------------------------------------------------------------
	bool InitItem
	(
		int						index, 	// 要求パネルのインデックス
		GameObject				obj 	// キャッシングオブジェクト
	)
	{
		if ( m_itemDataList == null ) {
			return false;
		}
		// An index at or beyond the list size fails, so no row is built for it.
		if ( m_itemDataList.Count <= index ) {
			return false;
		}
		if ( obj == null ) {
			return false;
		}
		AppBuyListItem item = obj.GetComponent <AppBuyListItem>();
		if ( item == null ) {
			return false;
		}
		bool ret = item.InitItem( m_itemDataList[index] );

		//ボタンイベント追加
		if ( ret == true ) {
			// Button ids are offset by 4 from the row index, so row 0 gets id 4 and row 3 gets id
			// 7. A button is registered only when the item initialised.
			AppButtonEventManager.Instance().RegistButton( 123, 4 + index, item.GetButtonObject() );
		}
		return ret;
	}

	//------------------------------------------------------------------
	public void SetItemDataList
	(
		List <AppProductData> list
	)
	{
		// The list is kept by reference, so changes the caller makes later show up in the row
		// count and content.
		m_itemDataList = list;

		m_panelSize = Vector2.zero;
		// The measuring object is destroyed after its size is read; if the load or the component
		// lookup fails, the size stays zero.
		GameObject obj = aeResource.Load <GameObject>( 8, "Prefabs/Menu/Shop/BuyListItem", true );
		if ( obj == null ) {
			return;
		}
		AppBuyListItem item = obj.GetComponent <AppBuyListItem>();
		if ( item == null ) {
			return;
		}
		m_panelSize = item.GetSize();
		Object.Destroy( obj );
	}
}
