/*
 * Holds one dish master record, moving its fields between a server JSON object and its members,
 * and can copy them from another instance of the same type or a subclass. The food id list goes
 * out as a fixed block of FOOD_NUM_MAX entries padded with zeros, and on reading the non-positive
 * entries are dropped. QueryFoodMasterDataList resolves those ids to food records once and
 * registers each record's identifier with the shared AppCacheDataManager. It keeps the list of
 * identifiers so that InnerClearCacheData, run through InnerClear by the constructor, Clear and
 * Dispose, can drop the same keys again and let the next query start afresh.
 */
using System;
using System.Collections.Generic;

public class AppDishMasterData : aeBase, AppIMasterData {
	/// <summary>
	/// Number of food_id slots written by SerializeToJson and passed to UnserializeFrom as the
	/// entry count; for example ids [12, 40] go out as [12, 40, 0, 0, 0].
	/// </summary>
	public const int FOOD_NUM_MAX = 5;

	private int					m_id;
	private int					m_dish_seq;
	private int					m_dishgenre_id;
	private string				m_name;
	private string				m_sort_name;
	private string				m_description;
	private string				m_dlr_idstr;
	/// <summary>
	/// Created once in the constructor and afterwards only emptied and refilled, until Dispose sets
	/// it to null.
	/// </summary>
	private List<int>			m_food_ids;
	private int					m_cutlery_type;
	/// <summary>
	/// Cache keys registered by QueryFoodMasterDataList; null means no lookup has run since the
	/// last clear, and that null is what makes the next query run.
	/// </summary>
	private List<string>		m_forquery_food_master_list;
	/// <summary>
	/// Resolved food records in the same order as m_food_ids; entries may be null, and the caching
	/// loop skips those.
	/// </summary>
	private List<AppFoodMasterData>	m_food_master_list;
	
	//	コンストラクタ
	public AppDishMasterData()
	{
		// The list must exist before InnerClear, which clears it in place.
		m_food_ids = new List<int>();
		InnerClear();
	}


	//	デストラクタ
	public override void Dispose()
	{
		// InnerClear runs first so that any cached food keys are dropped from the shared cache
		// before the list is released.
		InnerClear();
		m_food_ids = null;
		base.Dispose();
	}


	/**
		インターフェイス関数(AppIMasterData)
	*/
	public string GetClassName()
	{
		return "Dish";
	}


	//	キャッシュ識別名を返す
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}


	//	クリアする
	public void Clear()
	{
		InnerClear();
	}


	//	クリアする
	private void InnerClear()
	{
		m_id					= 0;
		m_dish_seq				= 0;
		m_dishgenre_id			= 0;
		m_name					= string.Empty;
		m_sort_name				= string.Empty;
		m_description			= string.Empty;
		m_dlr_idstr				= string.Empty;
		AppDataUtil.SafeDeepClearData(m_food_ids);	// データがあればクリアする
		m_cutlery_type			= 0;

		//	キャッシュデータのクリア
		InnerClearCacheData();
	}
	

	//	キャッシュデータのクリア
	public void ClearCacheData()
	{
		InnerClearCacheData();
	}
	

	//	キャッシュデータのクリア
	private void InnerClearCacheData()
	{
		AppCacheDataManager cdm = AppCacheDataManager.GetInstance();

		//	food_master
		if (null != m_forquery_food_master_list){
			foreach (string key in m_forquery_food_master_list){
				// Each key registered by the query is dropped from the shared cache, matching the
				// store or grab done there.
				cdm.DropObject(key);
			}
			m_forquery_food_master_list.Clear();	// 空にしておく
			m_food_master_list.Clear();
			// Resetting both to null lets the next QueryFoodMasterDataList rebuild them from the
			// current ids.
			m_forquery_food_master_list = null;
			m_food_master_list = null;
		}
	}


	//	CFWデータ版インスタンスの作成
	public virtual void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		// Copies only when src is this type or a subclass; any other object leaves this instance
		// unchanged, and a null src throws at GetType.
		if (src_type.Equals(typeof(AppDishMasterData)) || src_type.IsSubclassOf(typeof(AppDishMasterData))){
			AppDishMasterData src_data = (AppDishMasterData)src;

			// 自分のメンバにコピー
			m_id					= src_data.GetId();
			m_dish_seq				= src_data.GetDishSeq();
			m_dishgenre_id			= src_data.GetDishgenreId();
			m_name					= src_data.GetName();
			m_sort_name				= src_data.GetSortName();
			m_description			= src_data.GetDescription();
			m_dlr_idstr				= src_data.GetDlrIdstr();
			// Refilled item by item, so this instance keeps its own list instead of sharing the
			// source's; the cached food lookup fields are not touched.
			m_food_ids.Clear();
			foreach (int item in src_data.GetFoodIds()){
				m_food_ids.Add(item);
			}
			m_cutlery_type			= src_data.GetCutleryType();
		}
	}


	// サーバ用Json出力
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData output_data = aeJson.aeJsonData.NewObjectJsonData();
		List<int>		date_list;
		
		date_list = new List<int>();
		
		//	Output
		AppDataUtil.SetIntValue(output_data, "id", m_id);
		AppDataUtil.SetIntValue(output_data, "dish_seq", m_dish_seq);
		AppDataUtil.SetIntValue(output_data, "dishgenre_id", m_dishgenre_id);
		AppDataUtil.SetStringValue(output_data, "name", m_name);
		AppDataUtil.SetStringValue(output_data, "sort_name", m_sort_name);
		AppDataUtil.SetStringValue(output_data, "description", m_description);
		AppDataUtil.SetStringValue(output_data, "dlr_idstr", m_dlr_idstr);
		
		{
			date_list.Clear();
			// i counts the ids written so that the for loop pads the rest with 0 up to
			// FOOD_NUM_MAX; with five or more ids it adds no padding.
			int i = 0;
			foreach (int item in m_food_ids){
				date_list.Add(item);
				i++;
			}
			for (; i < FOOD_NUM_MAX; i++){
				date_list.Add(0);
			}
			AppDataUtil.SetIntValues(output_data, "food_id", date_list, AppDataConst.eRefkeyMode.Normal);
		}
		AppDataUtil.SetIntValue(output_data, "cutlery_type", m_cutlery_type);

		return output_data;
	}


	// サーバ用Json入力(値の式チェックつき)
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		List<int>		date_list;
		
		date_list = new List<int>();
		
		//	Input
		m_id					= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_dish_seq				= AppDataUtil.GetIntValue(src_data, "dish_seq", must_exists);
		m_dishgenre_id			= AppDataUtil.GetIntValue(src_data, "dishgenre_id", must_exists);
		m_name					= AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_sort_name				= AppDataUtil.GetStringValue(src_data, "sort_name", must_exists);
		m_description			= AppDataUtil.GetStringValue(src_data, "description", must_exists);
		m_dlr_idstr				= AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		
		{
			// GetIntValues is given FOOD_NUM_MAX as the entry count; only positive values are then
			// kept, so the zero padding written by SerializeToJson does not come back as ids, e.g.
			// [12, 40, 0, 0, 0] becomes [12, 40].
			AppDataUtil.GetIntValues(date_list, src_data, "food_id", FOOD_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);
			m_food_ids.Clear();
			foreach (int item in date_list){
				if (item > 0){
					m_food_ids.Add(item);
				}
			}
		}
		m_cutlery_type			= AppDataUtil.GetIntValue(src_data, "cutlery_type", must_exists);
	}


	//	get
	public int GetId()
	{
		return m_id;
	}


	//	set
	public void SetId(int id)
	{
		m_id = id;
	}


	//	get
	public int GetDishSeq()
	{
		return m_dish_seq;
	}


	//	set
	public void SetDishSeq(int dish_seq)
	{
		m_dish_seq = dish_seq;
	}


	//	get
	public int GetDishgenreId()
	{
		return m_dishgenre_id;
	}


	//	set
	public void SetDishgenreId(int dishgenre_id)
	{
		m_dishgenre_id = dishgenre_id;
	}


	//	get
	public string GetName()
	{
		return m_name;
	}


	//	set
	public void SetName(string name)
	{
		m_name = name;
	}


	//	get
	public string GetSortName()
	{
		return m_sort_name;
	}


	//	set
	public void SetSortName(string sort_name)
	{
		m_sort_name = sort_name;
	}


	//	get
	public string GetDescription()
	{
		return m_description;
	}


	//	set
	public void SetDescription(string description)
	{
		m_description = description;
	}


	//	get
	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}


	//	set
	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}


	//	get
	public List<int> GetFoodIds()
	{
		// Returns the live list, not a copy; changes made through it alter this record.
		return m_food_ids;
	}


	//	get
	public int GetCutleryType()
	{
		return m_cutlery_type;
	}


	//	set
	public void SetCutleryType(int cutlery_type)
	{
		m_cutlery_type = cutlery_type;
	}


	//	FoodMasterDataを照会
	public List<AppFoodMasterData> QueryFoodMasterDataList()
	{
		// Runs only on the first call or after a cache clear; later calls return the same list
		// even if m_food_ids has changed since.
		if (null == m_forquery_food_master_list){
			m_food_master_list = new List<AppFoodMasterData>();
			{
				foreach (int id in m_food_ids){
					// A result that comes back null keeps its position in the list but is skipped
					// when caching.
					AppFoodMasterData item = AppDataUtil.QueryFoodMasterData(id);
					m_food_master_list.Add(item);
				}
			}
			m_forquery_food_master_list = new List<string>();
			AppCacheDataManager cdm = AppCacheDataManager.GetInstance();
			foreach (AppFoodMasterData item in m_food_master_list){
				if (null != item){
					string identifier = item.GetCacheIdentifier();
					m_forquery_food_master_list.Add(identifier);
					// An identifier already in the cache is grabbed rather than overwritten, so
					// the cache keeps its existing object while this list holds the freshly
					// queried one.
					if (cdm.IsExists(identifier)){
						cdm.GrabObject(identifier);	// （同じフォーマット違いのデータを同時にキャッシュしていて1つ照会したらキャッシュから消えてたのに対応）
					} else {
						cdm.StoreObject(identifier, item);
					}
				}
			}
		}
		return m_food_master_list;
	}

}
