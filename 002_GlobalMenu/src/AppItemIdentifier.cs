using System;

/// <summary>
/// アイテム識別情報.
/// </summary>
public class AppItemIdentifier : aeBase
{
	/// <summary>
	/// ID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// アイテム種別.
	/// </summary>
	private int m_item_kind;
	/// <summary>
	/// アイテムマスターデータ一時取得用キャッシュキー.
	/// </summary>
	private string m_forquery_item_master;
	/// <summary>
	/// アイテムマスターデータキャッシュ実体.
	/// </summary>
	private AppAbstractItemMasterData m_item_master;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppItemIdentifier()
	{
		// 初期化
		InnerClear();
	}

	/// <summary>
	/// 開放.
	/// </summary>
	public override void Dispose()
	{
		// 初期化.
		InnerClear();

		// 親の開放処理.
		base.Dispose();
	}

	/// <summary>
	/// クリア.
	/// </summary>
	public virtual void Clear()
	{
		// 内部クリア.
		InnerClear();
	}

	/// <summary>
	/// 内部クリア.
	/// </summary>
	private void InnerClear()
	{
		// Clearing id and kind also drops the cached master data, because the cache key is built
		// from these two values.
		m_id = 0;
		m_item_kind = 0;
		InnerClearCacheData();
	}

	/// <summary>
	/// キャッシュクリア.
	/// </summary>
	public virtual void ClearCacheData()
	{
		// キャッシュデータクリア.
		InnerClearCacheData();
	}
	
	/// <summary>
	/// キャッシュデータクリア.
	/// </summary>
	private void InnerClearCacheData()
	{
		// インスタンス取得.
		AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();
		// ワークのキャッシュキが存在したら.
		if( m_forquery_item_master != null )
		{
			// キャッシュデータから破棄.
			cache_data_manager.DropObject( m_forquery_item_master );
			// With the key set back to null, the next QueryItemMasterData builds a fresh key from
			// the current id and kind.
			m_forquery_item_master = null;
			// マスターデータも破棄.
			m_item_master = null;
		}
	}

	/// <summary>
	/// コピー.
	/// </summary>
	/// <param name="src">コピー元.</param>
	public virtual void CopyFrom( object src )
	{
		// 型取得.
		Type src_type = src.GetType();
		// 型識別で同型かどうか.
		if( src_type.Equals(typeof(AppItemIdentifier)) || src_type.IsSubclassOf(typeof(AppItemIdentifier)) )
		{
			// アップキャスト.
			AppItemIdentifier item_identifier = (AppItemIdentifier)(src);
			// それぞれコピー.
			SetId				( item_identifier.GetId				());
			// Only id and kind are copied. This instance keeps its own cache key, so call
			// ClearCacheData if it already queried data for an earlier id.
			SetItemKind			( item_identifier.GetItemKind		());
		}
	}
	
	/// <summary>
	/// ID取得.
	/// </summary>
	/// <returns>ID</returns>
	public int GetId()
	{
		return m_id;
	}
	/// <summary>
	/// ID設定.
	/// </summary>
	/// <param name="id">ID.</param>
	public void SetId(int id)
	{
		m_id = id;
	}

	/// <summary>
	/// アイテム種別取得.
	/// </summary>
	/// <returns>アイテム種別.</returns>
	public int GetItemKind()
	{
		return m_item_kind;
	}
	/// <summary>
	/// アイテム種別設定.
	/// </summary>
	/// <param name="item_kind">アイテム種別.</param>
	public void SetItemKind(int item_kind)
	{
		m_item_kind = item_kind;
	}

	/// <summary>
	/// アイテムマスターデータの獲得クエリ.
	/// 一時キャッシュ管理もやる.
	/// </summary>
	/// <returns>アイテムマスターデータ.</returns>
	public AppAbstractItemMasterData QueryItemMasterData()
	{
		// マスターデータ問い合わせの一時キャッシュキーが作成されていなければ.
		if(m_forquery_item_master == null)
		{
			// 一時キャッシュキー作成.
			string forquery_item_master_cachekey = "item_" + m_id.ToString() + "_" + m_item_kind.ToString();
			// For example, id 12 and kind 3 give "item_12_3". SetId and SetItemKind do not reset
			// this key, so after the first query this object keeps returning the same data until
			// the cache is cleared.
			m_forquery_item_master = forquery_item_master_cachekey;

			// インスタンス取得.
			AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();
			// キャッシュデータ取得で、もし存在したら.
			if( cache_data_manager.IsExists( forquery_item_master_cachekey ) )
			{
				// キャッシュから取得.
				m_item_master = (AppAbstractItemMasterData)cache_data_manager.GrabObject( forquery_item_master_cachekey );
			}
			else
			{
				// アイテム獲得対象マスターデータを取得.
				m_item_master = AppDataUtil.QuerySuitableItemMasterData(m_id, m_item_kind);
				// 必要に応じてキャッシュ情報をぶら下げておく.
				if( m_item_master != null )
				{
					// The master data records which key it was cached under. A null result is also
					// stored, so the lookup is not retried for this key.
					m_item_master.SetOwCacheIdentifier( forquery_item_master_cachekey );
				}

				// キャッシュデータ格納.
				cache_data_manager.StoreObject( forquery_item_master_cachekey, m_item_master );
			}
		}
		// この時点では、いろいろ出来てるはず.
		return m_item_master;
	}
}
