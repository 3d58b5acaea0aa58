/*
 * Holds one row of the add-item master as eight plain int and string fields, and moves it between
 * a dictionary, an aeJsonData object, another instance and a cleared state. The constructor, Clear
 * and Dispose all go through InnerClear, so a new or cleared object has zero ints and an empty
 * string rather than null. UnserializeFrom reads each field by key, and SerializeToJson writes the
 * same eight keys back. CopyFrom copies field by field through the source's getters.
 * GetCacheIdentifier joins the fixed class name with the current id, so the id should be set or
 * read before the key is taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// 消費者アイテムマスター
/// </summary>
public class AppAddItemMasterData : aeBase, AppIMasterData
{
	#region Member variables
	/// <summary>
	/// 消費者アイテムマスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// タレントID.
	/// </summary>
	private int m_add_target_id;
	/// <summary>
	/// DLRコード.
	/// </summary>
	private string m_dlr_idstr;
	/// <summary>
	/// アイテム種別.
	/// </summary>
	private int m_add_item_kind;
	/// <summary>
	/// 対象アイテムID.
	/// </summary>
	private int m_add_item_id;
	/// <summary>
	/// 対象アイテム数量.
	/// </summary>
	private int m_add_item_amount;
	/// <summary>
	/// タレントレベル.
	/// </summary>
	private int m_level;
	/// <summary>
	/// 完成料理選択枠数量.
	/// </summary>
	private int m_add_num;
	#endregion Member variables
	#region Functions

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppAddItemMasterData()
	{
		// Sets every field to its default before first use, so the string field starts as
		// string.Empty instead of null.
		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		// Resets the fields before the base class releases its own state.
		InnerClear();

		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "AddItem";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
		// Built from the current id at each call, so the key changes if SetId or UnserializeFrom
		// runs later; an id of 12 gives AddItem_12, and a cleared object gives AddItem_0.
		return GetClassName() + "_" + GetId();
	}

	/// <summary>
	/// クリア.
	/// </summary>
	public void Clear()
	{
		InnerClear();
	}

	/// <summary>
	/// クリア
	/// </summary>
	private void InnerClear()
	{
		m_id = 0;
		m_add_target_id = 0;
		m_dlr_idstr = string.Empty;
		m_add_item_kind = 0;
		m_add_item_id = 0;
		m_add_item_amount = 0;
		m_level = 0;
		m_add_num = 0;
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public virtual void CopyFrom(object src)
	{
		// A null src throws NullReferenceException here, before any field is touched.
		System.Type src_type = src.GetType();

		// Only this type or a subclass is copied; an object of any other type is ignored without
		// error and every field keeps its old value.
		if(src_type.Equals(typeof(AppAddItemMasterData)) || src_type.IsSubclassOf(typeof(AppAddItemMasterData)))
		{
			AppAddItemMasterData data = (AppAddItemMasterData)src;
			m_id = data.GetId();
			m_add_target_id = data.GetAddTargetId();
			m_dlr_idstr = data.GetDlrIdstr();
			m_add_item_kind = data.GetAddItemKind();
			m_add_item_id = data.GetAddItemId();
			m_add_item_amount = data.GetAddItemAmount();
			m_level = data.GetLevel();
			m_add_num = data.GetAddNum();
		}
	}

	/// <summary>
	/// JSONデータにシリアライズします.
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetIntValue(json_data, "add_target_id", m_add_target_id);
		AppDataUtil.SetStringValue(json_data, "dlr_idstr", m_dlr_idstr);
		AppDataUtil.SetIntValue(json_data, "add_item_kind", m_add_item_kind);
		AppDataUtil.SetIntValue(json_data, "add_item_id", m_add_item_id);
		AppDataUtil.SetIntValue(json_data, "add_item_amount", m_add_item_amount);
		AppDataUtil.SetIntValue(json_data, "level", m_level);
		AppDataUtil.SetIntValue(json_data, "add_num", m_add_num);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// Every key is read with the caller's must_exists setting, and the keys match the ones
		// SerializeToJson writes, so that method's output can be read back here.
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_add_target_id = AppDataUtil.GetIntValue(src_data, "add_target_id", must_exists);
		m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		m_add_item_kind = AppDataUtil.GetIntValue(src_data, "add_item_kind", must_exists);
		m_add_item_id = AppDataUtil.GetIntValue(src_data, "add_item_id", must_exists);
		m_add_item_amount = AppDataUtil.GetIntValue(src_data, "add_item_amount", must_exists);
		m_level = AppDataUtil.GetIntValue(src_data, "level", must_exists);
		m_add_num = AppDataUtil.GetIntValue(src_data, "add_num", must_exists);
	}

	#endregion Functions

	#region Accessors
	public int GetId()
	{
		return m_id;
	}

	public void SetId(int id)
	{
		m_id = id;
	}

	public int GetAddTargetId()
	{
		return m_add_target_id;
	}

	public void SetAddTargetId(int add_target_id)
	{
		m_add_target_id = add_target_id;
	}

	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}

	public int GetAddItemKind()
	{
		return m_add_item_kind;
	}

	public void SetAddItemKind(int add_item_kind)
	{
		m_add_item_kind = add_item_kind;
	}

	public int GetAddItemId()
	{
		return m_add_item_id;
	}

	public void SetAddItemId(int add_item_id)
	{
		m_add_item_id = add_item_id;
	}

	public int GetAddItemAmount()
	{
		return m_add_item_amount;
	}

	public void SetAddItemAmount(int add_item_amount)
	{
		m_add_item_amount = add_item_amount;
	}

	public int GetLevel()
	{
		return m_level;
	}

	public void SetLevel(int level)
	{
		m_level = level;
	}

	public int GetAddNum()
	{
		return m_add_num;
	}

	public void SetAddNum(int add_num)
	{
		m_add_num = add_num;
	}
	#endregion Accessors
}
