/*
 * Holds one user's stock of an item (record id, user id, item id and count) and lazily looks up
 * that item's master data through the shared cache manager. GetMasterData stores the cache key on
 * first use and reuses the result afterwards. InnerClearCacheData drops that key from the cache
 * and forgets the result; it is reached from the constructor, Clear, Dispose and ClearCacheData.
 * IsNewItem and DropItemNew go through the master data to the new-mark container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppItemUserData : AppUserDataBase
{
	/// @brief ユーザーアイテムid
	private long m_id;
	/// @brief ユーザーid (users)
	private long m_user_id;
	/// @brief アイテムID
	private int m_item_id;
	/// @brief アイテム所持数
	private int m_item_num;

	/// @brief マスターデータ参照用：キャッシュ
	private string m_forquery_item_master;
	/// @brief マスターデータ参照用
	private AppItemMasterData m_item_master;

	//=========================================================================
	public AppItemUserData() : base()
	{
		InnerClear();
	}

	// 破棄
	public override void Dispose()
	{
    	InnerClear();
      	base.Dispose();
	}


	//=========================================================================
	// クリア
	public override void Clear()
	{
		base.Clear();
		InnerClear();
	}

	// 実体クリア
	private void InnerClear()
	{
		m_id = 0;
		m_user_id = 0;		
		m_item_id = 0;
		// A cleared record counts one item rather than zero.
		m_item_num = 1;

		InnerClearCacheData();
	}

	// キャッシュクリア
	public override void ClearCacheData()
	{
		base.ClearCacheData();
		InnerClearCacheData();
	}

	// 内部キャッシュのクリア
	private void InnerClearCacheData()
	{
		AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();
		if (m_forquery_item_master != null) {
			// Runs only after GetMasterData has taken a key, so each key obtained is dropped once.
			// Both fields are then reset, letting the next GetMasterData call look the item up
			// again.
			cache_data_manager.DropObject(m_forquery_item_master);
			m_forquery_item_master = null;
			m_item_master = null;
		}
	}


	//=========================================================================
	// すべてをコピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);
		CopyFromWithoutRelateClass(src);
	}
	// 関連クラスを除いてコピー
	public void CopyFromWithoutRelateClass(object src)
	{
		Type src_type = src.GetType();

		if (src_type.Equals(typeof(AppItemUserData)) || src_type.IsSubclassOf(typeof(AppItemUserData))) {
			AppItemUserData rcv = (AppItemUserData)src;

			// The cached master lookup is not copied; this instance keeps its own key and result.
			m_id = rcv.GetUserItemId();
			m_user_id = rcv.GetUserId();			
			m_item_id = rcv.GetItemId();
			m_item_num = rcv.GetItemNum();
		}
	}


	//=========================================================================
	/**
	 *	JSONから変換/JSONへ変換
	 */
	// JSON文字列へシリアライズ
	override public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData dst = base.SerializeToJson();

		AppDataUtil.SetLongValue(dst, "id", m_id);
		AppDataUtil.SetLongValue(dst, "user_id", m_user_id);
		AppDataUtil.SetIntValue(dst, "item_id", m_item_id);
		AppDataUtil.SetIntValue(dst, "item_num", m_item_num);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);

		// ユーザー情報
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_item_id = AppDataUtil.GetIntValue(src_data, "item_id", must_exists);
		m_item_num = AppDataUtil.GetIntValue(src_data, "item_num", must_exists);		
	}


	//=========================================================================
	/**
	 *	アクセサ
	 */
	public AppItemMasterData GetMasterData() {
		// The lookup runs once per key. Later calls return m_item_master as stored, even when it
		// is null, and keep using m_item_id as it was at the first call until cache data is
		// cleared.
		if (m_forquery_item_master == null) {
			AppItemMasterData master_data = new AppItemMasterData();
			// A master object with only the id set is built here just to obtain the cache key for
			// that id.
			master_data.SetId(m_item_id);
			string cache_identifier = master_data.GetCacheIdentifier();
			m_forquery_item_master = cache_identifier;
			AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();
			// An existing cached entry is taken with GrabObject. Otherwise the item is queried and
			// stored under the key, even if the query returned null.
			if(cache_data_manager.IsExists(cache_identifier)){
				m_item_master = (AppItemMasterData)cache_data_manager.GrabObject(cache_identifier);
			}else{
				m_item_master = AppDataUtil.QueryItemMasterData(m_item_id);
      			cache_data_manager.StoreObject(cache_identifier, m_item_master);
      		}
    	}

		return m_item_master;
	}

	public long GetUserItemId() { return m_id; }
	public void SetUserItemId(long id) { m_id = id; }

	public long GetUserId() { return m_user_id; }
	public void SetUserId(long user_id) { m_user_id = user_id; }

	public int GetItemId() { return m_item_id; }
	public void SetItemId(int item_id) { m_item_id = item_id; }

	public int GetItemNum() { return m_item_num; }
	public void SetItemNum(int item_num) { m_item_num = item_num; }

	public bool IsNewItem()
	{
		AppItemMasterData item_master = GetMasterData();
		// Without master data, the item is never reported as new.
		if(item_master == null){
			return false;
		}
		// The master's own id is passed to the new-mark container.
		return AppNewmarkDataContainer.GetInstance().IsNewItem(item_master.GetId());
	}

	public void DropItemNew()
	{
		AppItemMasterData item_master = GetMasterData();
		if(item_master == null){
			return;
		}
		AppNewmarkDataContainer.GetInstance().DropItemNew(item_master.GetId());
	}
};
