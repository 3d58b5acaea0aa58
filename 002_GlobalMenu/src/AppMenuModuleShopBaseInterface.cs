/*
 * Supplies the shop base menu rows to a table view, one row per int in the setting list, each
 * passed as the type to AppShopBaseItem.InitItem. Initialize stores the list and measures the row
 * size from a loaded ShopBaseItem prefab, but only while that size is still zero. Each created or
 * reused row object is registered whole as a button in the ShopBase group, with id MenuItem plus
 * its index, and unregistered on deletion. Initialize must run with a non-null list before the
 * table view calls GetTableItemCount.
 */
using UnityEngine;

public class AppMenuModuleShopBaseInterface : aeTableViewDataInterface
{
	public struct sSettingInfo
	{
		/// <summary>
		/// Row types in display order; the array's length is the row count.
		/// </summary>
		public int		[]list;
		
		//------------------------------------------------------------------
		public void Set( sSettingInfo info ) {
			// The array reference is shared with the caller, not copied.
			this.list = info.list;
		}
	}
	
	sSettingInfo				m_settingInfo ;
	Vector2						m_panelSize;

	// Constructor
	public AppMenuModuleShopBaseInterface (){}

	//------------------------------------------------------------------
	public GameObject GetTableItemObject
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// Loads with the UIList resource tag, unlike Initialize, which measures with the overload
		// that takes no tag.
		GameObject obj = aeResource.Load <GameObject>( (int)Environment.eResourceTag.UIList, "Prefabs/Menu/Shop/ShopBaseItem", true );
		if ( obj == null ) {
			return null;
		}

		if ( !InitItem( index, obj ) ) {
			Object.Destroy( obj );
			return null;
		}
		//ボタンイベント追加
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.ShopBase, (int)AppMenuModuleShopBase.eButtonID.MenuItem + index, obj );

		return obj;
	}

	//------------------------------------------------------------------
	public Vector2 GetTableItemSize
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		return m_panelSize;
	}
	
	//------------------------------------------------------------------
	public Vector2 GetTableItemScale
	(
		int						index, 	// 要求パネルのインデックス
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		return new Vector2( 1.0f, 1.0f );
	}
	
	//------------------------------------------------------------------
	public int GetTableItemCount
	(
		aeUITableViewComponent	table_view	// コールバックを発生しているAeUITableView
	)
	{
		// A null list here throws a NullReferenceException, so Initialize must have supplied one.
		return m_settingInfo.list.Length;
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
		return (int)aeGameObjectCache.eTag.Max;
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
		return "ShopBaseItem";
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

		//ボタンイベント追加
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.ShopBase, (int)AppMenuModuleShopBase.eButtonID.MenuItem + index, obj );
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

		//ボタンイベント取り消し
		AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.ShopBase, obj );
	}

	//------------------------------------------------------------------
	bool InitItem
	(
		int						index, 	// 要求パネルのインデックス
		GameObject				obj 	// キャッシングオブジェクト
	)
	{
		if ( obj == null ) {
			return false;
		}

		// An index at or past the list end fails before any component is touched.
		if ( m_settingInfo.list.Length <= index ) {
			return false;
		}
		
		// 全体のセットアップ
		AppShopBaseItem itemData = obj.GetComponent<AppShopBaseItem>();
		if ( itemData == null ) {
			return false;
		}
		// The int at this index becomes the row's type.
		return itemData.InitItem( m_settingInfo.list[index] );
	}
	
	//------------------------------------------------------------------
	public bool Initialize
	(
		sSettingInfo info
	)
	{
		m_settingInfo.Set( info );

		// The size is measured once and kept across later Initialize calls with a different list.
		if ( m_panelSize == Vector2.zero ) {
			// パネルサイズがわかっていないなら取得する
			GameObject obj = aeResource.Load <GameObject>( "Prefabs/Menu/Shop/ShopBaseItem", true );
			if ( obj == null ) {
				return false;
			}
			
			AppShopBaseItem item = obj.GetComponent<AppShopBaseItem>();
			// The measuring object is destroyed in both branches; a prefab without AppShopBaseItem
			// makes Initialize fail.
			if ( item != null ) {
				m_panelSize = item.GetSize();
				Object.Destroy( obj );
			}
			else {
				Object.Destroy( obj );
				return false;
			}
		}
		return true;
	}

}
