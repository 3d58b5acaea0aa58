/*
 * Extends the shared item master record with a sort_name field. Clear, CopyFrom, SerializeToJson
 * and UnserializeFrom each call the base class first and then handle sort_name. GetCacheIdentifier
 * returns m_ow_cache_identifier when it is set, otherwise a key such as Food_9.
 */
using System;

public class AppFoodMasterData : AppAbstractItemMasterData, AppIMasterData {
	private	string		m_sort_name;

	//	コンストラクタ
	public AppFoodMasterData()
	{
		InnerClear();
	}


	//	デストラクタ
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}


	/**
		インターフェイス関数(AppIMasterData)
	*/
	public new string GetClassName()
	{
		// Declared with new, so callers holding the base type get the base version, not this one.
		return "Food";
	}


	//	キャッシュ識別名を返す
	public new string GetCacheIdentifier()
	{
		string ret;
		// An identifier set from outside takes precedence over the id-based key.
		if (null != m_ow_cache_identifier){
			ret = m_ow_cache_identifier;
		} else {
			ret = GetClassName() + "_" + GetId();
		}
		return ret;
	}


	//	クリアする
	public override void Clear()
	{
		base.Clear();
		InnerClear();
	}


	//	クリアする
	private void InnerClear()
	{
		m_sort_name				= string.Empty;
	}
	

	//	CFWデータ版インスタンスの作成
	public override void CopyFrom(object src)
	{
		// The base copy runs whatever the type of src; sort_name is copied only when src is a food
		// record or a subclass.
		base.CopyFrom(src);
		Type src_type = src.GetType();
		if (src_type.Equals(typeof(AppFoodMasterData)) || src_type.IsSubclassOf(typeof(AppFoodMasterData))){
			AppFoodMasterData src_data = (AppFoodMasterData)src;

			// 自分のメンバにコピー
			m_sort_name				= src_data.GetSortName();
		}
	}


	// サーバ用Json出力
	public override aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData output_data = base.SerializeToJson();
		//	Output
		AppDataUtil.SetStringValue(output_data, "sort_name", m_sort_name);
		

		return output_data;
	}


	// サーバ用Json入力(値の式チェックつき)
	public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);
		//	Input
		m_sort_name				= AppDataUtil.GetStringValue(src_data, "sort_name", must_exists);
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

}
