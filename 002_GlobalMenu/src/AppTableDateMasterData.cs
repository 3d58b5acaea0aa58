/*
 * Holds one row of table update-date data (an int id, a table name and an update-date string) and
 * converts it to and from JSON and dictionaries. The constructor, Clear and Dispose all reset the
 * fields through InnerClear. SerializeToJson writes the keys "id", "table_name" and "update_date",
 * and UnserializeFrom reads the same three keys, so its output can be read back.
 * GetCacheIdentifier joins the class name and the id, so an id of 12 gives "TableDate_12"; two
 * instances with the same id share one cache key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using aeJson;

/// <summary>
/// テーブル更新日付マスタデータ
/// </summary>
public class AppTableDateMasterData : aeBase, AppIMasterData
{	
	// id
	private int m_id;
	// 項目名
	private string m_table_name;
	// 更新日付
	private string m_update_date;

	public AppTableDateMasterData()
	{
		// Every instance starts with id 0 and empty strings rather than null strings.
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}
	
	/// <summary>
	/// ["TableDate"]を返す
	/// </summary>
	public string GetClassName(){ return "TableDate"; }
	
	/// <summary>
	/// ["TableDate_" + GetId()]を返す
	/// </summary>
	public string GetCacheIdentifier(){ return GetClassName() + "_" + GetId(); }

	/// <summary>
	/// メンバーを初期化する
	/// </summary>
	public void Clear() { InnerClear(); }

	private void InnerClear()
	{
		m_id = 0;
		m_table_name = string.Empty;
		m_update_date = string.Empty;
	}

	/// <summary>
	/// Copies only when src is exactly this type or derives from it; any other type leaves all
	/// fields unchanged and raises no error. A null src throws at GetType.
	/// </summary>
	public virtual void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		if(src_type.Equals(typeof(AppTableDateMasterData)) || src_type.IsSubclassOf(typeof(AppTableDateMasterData)))
		{
			AppTableDateMasterData _src = (AppTableDateMasterData)src;
			m_id = _src.GetId();
			m_table_name = _src.GetTableName();
			m_update_date = _src.GetUpdateDate();
		}
	}
	
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetStringValue(json_data, "table_name", m_table_name);
		AppDataUtil.SetStringValue(json_data, "update_date", m_update_date);

		return json_data;
	}
	/// <summary>
	/// The caller's must_exists is passed to every lookup, so AppDataUtil decides how a missing key
	/// is handled.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_table_name = AppDataUtil.GetStringValue(src_data, "table_name", must_exists);
		m_update_date = AppDataUtil.GetStringValue(src_data, "update_date", must_exists);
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
	/// / 項目名を返す
	/// </summary>
	public string GetTableName() { return m_table_name; }
	/// <summary>
	/// / 項目名を格納する
	/// </summary>
	public void SetTableName(string table_name) { m_table_name = table_name; }
	/// <summary>
	/// / 更新日付を返す
	/// </summary>
	public string GetUpdateDate() { return m_update_date; }
	/// <summary>
	/// / 更新日付を格納する
	/// </summary>
	public void SetUpdateDate(string update_date) { m_update_date = update_date; }
}
