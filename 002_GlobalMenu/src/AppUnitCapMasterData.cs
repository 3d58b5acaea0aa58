/*
 * Holds cap-upgrade data: item ids, matching item counts and a diamond cost, with up to
 * CAP_SLOT_NUM_MAX (5) slots. It also looks up the item master records for those ids on demand and
 * caches them. SerializeToJson pads both lists with zeros to five entries. UnserializeFrom treats
 * the first id that is zero or less as the end, then reads only as many counts as ids were kept.
 * QueryItemMasterDataList fills the item list on its first call and registers each found record's
 * cache key with AppCacheDataManager. InnerClearCacheData releases those keys, and Clear, Dispose
 * and CopyFrom run it. This class has no id and no cache identifier of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using aeJson;

/// <summary>
/// ユニットキャップマスタデータ
/// </summary>
public class AppUnitCapMasterData : aeBase
{	
	/// <summary>
	/// The fixed slot count: serialized lists are padded to this length, and at most this many ids
	/// are read.
	/// </summary>
	public const int CAP_SLOT_NUM_MAX = 5;

	// キャップアイテムID
	private List<int> m_cap_item_ids;
	// キャップアイテム数
	private List<int> m_cap_item_nums;
	// キャップ進化ダイヤ
	private int m_cap_cost;
	// 問合せキー：アイテムマスタデータ
	private List<string> m_forquery_item_master_list;
	// アイテムマスタデータ
	private List<AppItemMasterData> m_item_master_list;

	public AppUnitCapMasterData()
	{
		// Both lists must exist before InnerClear, which clears them.
		m_cap_item_ids = new List<int>();
		m_cap_item_nums = new List<int>();
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		m_cap_item_ids = null;
		m_cap_item_nums = null;
		base.Dispose();
	}
	
	/// <summary>
	/// メンバーを初期化する
	/// </summary>
	public void Clear() { InnerClear(); }
	private void InnerClear()
	{
		AppDataUtil.SafeDeepClearData(m_cap_item_ids);
		AppDataUtil.SafeDeepClearData(m_cap_item_nums);
		m_cap_cost = 0;
		// Cached item masters were looked up from the old ids, so they are released together with
		// those ids.
		InnerClearCacheData();
	}
	
	/// <summary>
	/// キャッシュデータをクリアする
	/// </summary>
	public void ClearCacheData() { InnerClearCacheData(); }
	private void InnerClearCacheData()
	{
		AppCacheDataManager cache_manager = AppCacheDataManager.GetInstance();
		// A non-null key list means QueryItemMasterDataList has run; that same call also created
		// m_item_master_list, so the two are reset together.
		if(m_forquery_item_master_list != null)
		{
			foreach(string work in m_forquery_item_master_list)
			{
				// Calls DropObject once for each key that QueryItemMasterDataList passed to
				// GrabObject or StoreObject.
				cache_manager.DropObject(work);
			}
			m_forquery_item_master_list.Clear();
			m_item_master_list.Clear();
			// Setting both lists to null makes the next QueryItemMasterDataList build them again
			// from the current ids.
			m_forquery_item_master_list = null;
			m_item_master_list = null;
		}
	}

	public virtual void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		if(src_type.Equals(typeof(AppUnitCapMasterData)) || src_type.IsSubclassOf(typeof(AppUnitCapMasterData)))
		{
			AppUnitCapMasterData _src = (AppUnitCapMasterData)src;
			// Releases masters cached for the old ids before the ids are replaced.
			InnerClearCacheData();
			m_cap_item_ids.Clear();
			foreach(int work in _src.GetCapItemIds())
			{
				m_cap_item_ids.Add(work);
			}
			m_cap_item_nums.Clear();
			foreach(int work in _src.GetCapItemNums())
			{
				m_cap_item_nums.Add(work);
			}
			m_cap_cost = _src.GetCapCost();
		}
	}
	
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		
		List<int> work_list = new List<int>();
		List<int> num_list = new List<int>();
		
		work_list.Clear();
		int num = 0;
		// Copies the ids, then pads with zeros. For example, ids [101, 205] are written as [101,
		// 205, 0, 0, 0]. With five or more ids, the padding loop does not run.
		foreach(int work in m_cap_item_ids)
		{
			work_list.Add(work);
			num++;
		}
		// 要素数が不足した場合はダミーデータを設定する
		for(;num < CAP_SLOT_NUM_MAX;num++)
		{
			work_list.Add(0);
		}
		AppDataUtil.SetIntValues(json_data, "cap_item_id", work_list, AppDataConst.eRefkeyMode.Normal);
		
		num_list.Clear();
		num = 0;
		foreach(int work in m_cap_item_nums)
		{
			num_list.Add(work);
			num++;
		}
		// 要素数が不足した場合はダミーデータを設定する
		for(;num < CAP_SLOT_NUM_MAX;num++)
		{
			num_list.Add(0);
		}
		AppDataUtil.SetIntValues(json_data, "cap_item_num", num_list, AppDataConst.eRefkeyMode.Normal);
		
		AppDataUtil.SetIntValue(json_data, "cap_cost", m_cap_cost);

		return json_data;
	}
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		List<int> work_list = new List<int>();
		List<int> num_list = new List<int>();
		
		// At most five ids are read. The first value that is zero or less ends the list, so [101,
		// 205, 0, 0, 0] keeps two ids, and [101, 0, 300] keeps only 101.
		AppDataUtil.GetIntValues(work_list, src_data, "cap_item_id", CAP_SLOT_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);
		m_cap_item_ids.Clear();
		foreach(int work in work_list)
		{
			// 要素数が不足している場合は終端（"0"）で区切りを検出する
			if(work <= 0)
			{
				break;
			}
			m_cap_item_ids.Add(work);
		}
		// The count limit is the number of ids kept, so with two ids only two counts are read and
		// the padding zeros are ignored.
		AppDataUtil.GetIntValues(num_list, src_data, "cap_item_num", m_cap_item_ids.Count, must_exists, AppDataConst.eRefkeyMode.Normal);
		m_cap_item_nums.Clear();
		foreach(int work in num_list)
		{
			m_cap_item_nums.Add(work);
		}
		m_cap_cost = AppDataUtil.GetIntValue(src_data, "cap_cost", must_exists);
	}

	/// <summary>
	/// キャップアイテムIDを返す
	/// </summary>
	public List<int> GetCapItemIds() { return m_cap_item_ids; }
	/// <summary>
	/// アイテムマスタデータをデータベースから取得する
	/// </summary>
	public List<AppItemMasterData> QueryItemMasterDataList()
	{
		// Only the first call builds the list. Later calls return the same list, even if the ids
		// have changed, until ClearCacheData resets it.
		if(m_forquery_item_master_list == null)
		{
			m_item_master_list = new List<AppItemMasterData>();
			foreach(int item_id in m_cap_item_ids)
			{
				// A null result is still added, so positions stay aligned with m_cap_item_ids, but
				// no cache key is recorded for it.
				AppItemMasterData item_master = AppDataUtil.QueryItemMasterData(item_id);
				m_item_master_list.Add(item_master);
			}
			m_forquery_item_master_list = new List<string>();
			AppCacheDataManager cache_manager = AppCacheDataManager.GetInstance();
			foreach(AppItemMasterData item_master in m_item_master_list)
			{
				if(item_master != null)
				{
					string cache_id = item_master.GetCacheIdentifier();
					m_forquery_item_master_list.Add(cache_id);
					// Registers the key with the cache, either by grabbing an existing entry or by
					// storing the record just queried; the list keeps the queried record either
					// way.
					if(cache_manager.IsExists(cache_id))
					{
						cache_manager.GrabObject(cache_id);
					}
					else
					{
						cache_manager.StoreObject(cache_id, item_master);
					}
				}
			}
		}
		return m_item_master_list;
	}
	/// <summary>
	/// キャップアイテム数を返す
	/// </summary>
	public List<int> GetCapItemNums() { return m_cap_item_nums; }
	/// <summary>
	/// キャップ進化ダイヤを返す
	/// </summary>
	public int GetCapCost() { return m_cap_cost; }
	/// <summary>
	/// キャップ進化ダイヤを格納する
	/// </summary>
	public void SetCapCost(int cap_cost) { m_cap_cost = cap_cost; }
}
