/*
 * Holds one row of the constant master: an id, a string key, a string value and a memo.
 * InnerClear, used by the constructor, Clear and Dispose, zeroes the id and empties the strings.
 * CopyFrom copies the four fields from an instance of this type or a subclass. UnserializeFrom and
 * SerializeToJson use the same four keys, so serialized output reads back unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// 定数設定マスター
/// </summary>
public class AppConstantMasterData : aeBase, AppIMasterData
{
	#region Member variables
	/// <summary>
	/// 定数設定マスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// 定数キー.
	/// </summary>
	private string m_constant_key;
	/// <summary>
	/// 定数値.
	/// </summary>
	private string m_constant_value;
	/// <summary>
	/// メモ.
	/// </summary>
	private string m_memo;
	#endregion Member variables
	#region Functions

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppConstantMasterData()
	{
		// Runs the shared reset so a new object starts with empty strings rather than null.
		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		// The fields are reset before the base class's Dispose runs.
		InnerClear();

		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "Constant";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
		// An id of 100 gives Constant_100.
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
		m_constant_key = string.Empty;
		m_constant_value = string.Empty;
		m_memo = string.Empty;
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public void CopyFrom(object src)
	{
		// A null src throws here; an object of an unrelated type is skipped by the check below.
		Type src_type = src.GetType();

		if(src_type.Equals(typeof(AppConstantMasterData)) || src_type.IsSubclassOf(typeof(AppConstantMasterData)))
		{
			AppConstantMasterData data = (AppConstantMasterData)src;
			m_id = data.GetId();
			m_constant_key = data.GetConstantKey();
			m_constant_value = data.GetConstantValue();
			m_memo = data.GetMemo();
		}
	}

	/// <summary>
	/// JSONデータにシリアライズします.
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetStringValue(json_data, "constant_key", m_constant_key);
		AppDataUtil.SetStringValue(json_data, "constant_value", m_constant_value);
		AppDataUtil.SetStringValue(json_data, "memo", m_memo);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// All four keys use the caller's must_exists setting.
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_constant_key = AppDataUtil.GetStringValue(src_data, "constant_key", must_exists);
		// The value is kept as text with no type conversion, so parsing it is up to whoever reads
		// it.
		m_constant_value = AppDataUtil.GetStringValue(src_data, "constant_value", must_exists);
		m_memo = AppDataUtil.GetStringValue(src_data, "memo", must_exists);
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

	public string GetConstantKey()
	{
		return m_constant_key;
	}

	public void SetConstantKey(string constant_key)
	{
		m_constant_key = constant_key;
	}

	public string GetConstantValue()
	{
		return m_constant_value;
	}

	public void SetConstantValue(string constant_value)
	{
		m_constant_value = constant_value;
	}

	public string GetMemo()
	{
		return m_memo;
	}

	public void SetMemo(string memo)
	{
		m_memo = memo;
	}
	#endregion Accessors
}
