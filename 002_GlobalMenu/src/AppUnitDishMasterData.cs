/*
 * Holds one unit-dish row: its own id, a unit id, a cooking-theme id, a dish id and a phrase code.
 * It also resolves the three referenced master records on demand. Every Query method follows the
 * same steps. It builds a temporary master with the id to get its cache key and remembers that
 * key. It then takes the record from AppCacheDataManager if the key exists, or else queries it
 * through AppDataUtil and stores it. The remembered key also marks the record as resolved, so
 * later calls return the held object without a lookup. Clear, Dispose and CopyFrom release these
 * keys, but the Set*Id setters do not; after changing an id, call ClearCacheData before querying
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using aeJson;

/// <summary>
/// ユニット料理マスタデータ
/// </summary>
public class AppUnitDishMasterData : aeBase, AppIMasterData
{	
	// id
	private int m_id;
	// ユニットid
	private int m_unit_id;
	// 料理テーマid
	private int m_cooktheme_id;
	// 料理名id
	private int m_dish_id;
	// 所属フレーズコード
	private string m_phrase_idstr;
	// 問合せキー：ユニットマスタ
	private string m_forquery_unit_master;
	// ユニットマスタ
	private AppUnitMasterData m_unit_master;
	// 問合せキー：料理テーママスタ
	private string m_forquery_cooktheme_master;
	// 料理テーママスタ
	private AppCookthemeMasterData m_cooktheme_master;
	// 問合せキー：料理名マスタ
	private string m_forquery_dish_master;
	// 料理名マスタ
	private AppDishMasterData m_dish_master;

	public AppUnitDishMasterData()
	{
		// At construction all keys are still null, so InnerClear only resets the fields here.
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}
	
	/// <summary>
	/// ["UnitDish"]を返す
	/// </summary>
	public string GetClassName(){ return "UnitDish"; }
	
	/// <summary>
	/// ["UnitDish_" + GetId()]を返す
	/// </summary>
	public string GetCacheIdentifier(){ return GetClassName() + "_" + GetId(); }

	/// <summary>
	/// メンバーを初期化する
	/// </summary>
	public void Clear() { InnerClear(); }

	private void InnerClear()
	{
		m_id = 0;
		m_unit_id = 0;
		m_cooktheme_id = 0;
		m_dish_id = 0;
		m_phrase_idstr = string.Empty;
		// The resolved masters come from the ids being reset, so their cache keys are released
		// too.
		InnerClearCacheData();
	}
	
	/// <summary>
	/// キャッシュデータをクリアする
	/// </summary>
	public void ClearCacheData() { InnerClearCacheData(); }
	private void InnerClearCacheData()
	{
		AppCacheDataManager cache_manager = AppCacheDataManager.GetInstance();
		// Each pair is handled on its own; only the masters that were actually queried have a
		// non-null key to drop.
		if(m_forquery_unit_master != null)
		{
			cache_manager.DropObject(m_forquery_unit_master);
			m_forquery_unit_master = null;
			m_unit_master = null;
		}
		if(m_forquery_cooktheme_master != null)
		{
			cache_manager.DropObject(m_forquery_cooktheme_master);
			m_forquery_cooktheme_master = null;
			m_cooktheme_master = null;
		}
		if(m_forquery_dish_master != null)
		{
			cache_manager.DropObject(m_forquery_dish_master);
			m_forquery_dish_master = null;
			m_dish_master = null;
		}
	}

	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		if(src_type.Equals(typeof(AppUnitDishMasterData)) || src_type.IsSubclassOf(typeof(AppUnitDishMasterData)))
		{
			AppUnitDishMasterData _src = (AppUnitDishMasterData)src;
			// Runs before the ids are copied, so masters resolved from the old ids cannot be
			// returned afterwards; src's resolved masters are not copied, and are resolved again
			// on the next query.
			InnerClearCacheData();
			m_cooktheme_id = _src.GetCookthemeId();
			m_dish_id = _src.GetDishId();
			m_id = _src.GetId();
			m_unit_id = _src.GetUnitId();
			m_phrase_idstr = _src.GetPhraseIdstr();
		}
	}
	
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetIntValue(json_data, "unit_id", m_unit_id);
		AppDataUtil.SetIntValue(json_data, "cooktheme_id", m_cooktheme_id);
		AppDataUtil.SetIntValue(json_data, "dish_id", m_dish_id);
		AppDataUtil.SetStringValue(json_data, "phrase_idstr", m_phrase_idstr);

		return json_data;
	}
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_unit_id = AppDataUtil.GetIntValue(src_data, "unit_id", must_exists);
		m_cooktheme_id = AppDataUtil.GetIntValue(src_data, "cooktheme_id", must_exists);
		m_dish_id = AppDataUtil.GetIntValue(src_data, "dish_id", must_exists);
		m_phrase_idstr = AppDataUtil.GetStringValue(src_data, "phrase_idstr", must_exists);
	}

	/// <summary>
	/// / idを返す
	/// </summary>
	public int GetId() { return m_id; }
	/// <summary>
	/// / idを格納する
	/// </summary>
	public void SetId(int id) { m_id = id; }
	/// <summary>
	/// ユニットidを返す
	/// </summary>
	public int GetUnitId() { return m_unit_id; }
	/// <summary>
	/// ユニットマスタデータをデータベースから取得する
	/// </summary>
	public AppUnitMasterData QueryUnitMasterData()
	{
		if(m_forquery_unit_master == null)
		{
			// The temporary instance only supplies the cache key, so AppUnitMasterData's own
			// GetCacheIdentifier decides the key format.
			AppUnitMasterData work_master = new AppUnitMasterData();
			work_master.SetId(m_unit_id);
			string cache_id = work_master.GetCacheIdentifier();
			// The key is recorded before the lookup, so a null result still counts as resolved and
			// is not queried again until the key is cleared.
			m_forquery_unit_master = cache_id;
			AppCacheDataManager cache_manager = AppCacheDataManager.GetInstance();
			if(cache_manager.IsExists(cache_id))
			{
				// Cast to AppUnitMasterData; an object of another type stored under this key would
				// throw InvalidCastException.
				m_unit_master = (AppUnitMasterData)cache_manager.GrabObject(cache_id);
			}
			else
			{
				m_unit_master = AppDataUtil.QueryUnitMasterData(m_unit_id);
				// Stores whatever the query returned under the key, so later instances with the
				// same unit id take it from the cache.
				cache_manager.StoreObject(cache_id, m_unit_master);
			}
		}
		return m_unit_master;
	}
	/// <summary>
	/// ユニットidを格納する
	/// </summary>
	public void SetUnitId(int unit_id) { m_unit_id = unit_id; }
	/// <summary>
	/// 料理テーマidを返す
	/// </summary>
	public int GetCookthemeId() { return m_cooktheme_id; }
	/// <summary>
	/// 料理テーママスタデータをデータベースから取得する
	/// </summary>
	public AppCookthemeMasterData QueryCookthemeMasterData()
	{
		if(m_forquery_cooktheme_master == null)
		{
			// Same steps as QueryUnitMasterData, keyed by m_cooktheme_id and
			// AppCookthemeMasterData's identifier.
			AppCookthemeMasterData work_master = new AppCookthemeMasterData();
			work_master.SetId(m_cooktheme_id);
			string cache_id = work_master.GetCacheIdentifier();
			m_forquery_cooktheme_master = cache_id;
			AppCacheDataManager cache_manager = AppCacheDataManager.GetInstance();
			if(cache_manager.IsExists(cache_id))
			{
				m_cooktheme_master = (AppCookthemeMasterData)cache_manager.GrabObject(cache_id);
			}
			else
			{
				m_cooktheme_master = AppDataUtil.QueryCookthemeMasterData(m_cooktheme_id);
				cache_manager.StoreObject(cache_id, m_cooktheme_master);
			}
		}
		return m_cooktheme_master;
	}
	/// <summary>
	/// 料理テーマidを格納する
	/// </summary>
	public void SetCookthemeId(int cooktheme_id) { m_cooktheme_id = cooktheme_id; }
	/// <summary>
	/// 料理名idを返す
	/// </summary>
	public int GetDishId() { return m_dish_id; }
	/// <summary>
	/// 料理名マスタデータをデータベースから取得する
	/// </summary>
	public AppDishMasterData QueryDishMasterData()
	{
		if(m_forquery_dish_master == null)
		{
			// Same steps again for m_dish_id, with the key format taken from AppDishMasterData.
			AppDishMasterData work_master = new AppDishMasterData();
			work_master.SetId(m_dish_id);
			string cache_id = work_master.GetCacheIdentifier();
			m_forquery_dish_master = cache_id;
			AppCacheDataManager cache_manager = AppCacheDataManager.GetInstance();
			if(cache_manager.IsExists(cache_id))
			{
				m_dish_master = (AppDishMasterData)cache_manager.GrabObject(cache_id);
			}
			else
			{
				m_dish_master = AppDataUtil.QueryDishMasterData(m_dish_id);
				cache_manager.StoreObject(cache_id, m_dish_master);
			}
		}
		return m_dish_master;
	}
	/// <summary>
	/// 料理名idを格納する
	/// </summary>
	public void SetDishId(int dish_id) { m_dish_id = dish_id; }
	/// <summary>
	/// 所属フレーズコードを返す
	/// </summary>
	public string GetPhraseIdstr() { return m_phrase_idstr; }
	/// <summary>
	/// 所属フレーズコードを格納する
	/// </summary>
	public void SetPhraseIdstr(string phrase_idstr) { m_phrase_idstr = phrase_idstr; }
}
