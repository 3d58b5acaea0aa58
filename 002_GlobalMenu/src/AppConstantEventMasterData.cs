/*
 * Holds one row of the constant-event master: an id, a validity window as start and end strings, a
 * key and value pair stored as strings, an integer extinfo type and a memo. The constructor, Clear
 * and Dispose reset the fields through InnerClear. CopyFrom takes every field from another
 * instance of this type or a subclass, and the JSON methods read and write seven matching keys. No
 * field is converted or checked here; the date and value strings are kept exactly as received.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// 定数設定イベントマスター
/// </summary>
public class AppConstantEventMasterData : aeBase, AppIMasterData
{
	#region Member variables
	/// <summary>
	/// 定数設定イベントマスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// 有効開始日.
	/// </summary>
	private string m_valid_date_start;
	/// <summary>
	/// 有効終了日.
	/// </summary>
	private string m_valid_date_end;
	/// <summary>
	/// 定数キー.
	/// </summary>
	private string m_constant_key;
	/// <summary>
	/// 定数値.
	/// </summary>
	private string m_constant_value;
	/// <summary>
	/// 追加情報タイプ.
	/// </summary>
	private int m_extinfo_type;
	/// <summary>
	/// メモ.
	/// </summary>
	private string m_memo;
	#endregion Member variables
	#region Functions

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppConstantEventMasterData()
	{
		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		InnerClear();

		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "ConstantEvent";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
		// Gives ConstantEvent_ followed by the id, such as ConstantEvent_5; the id is read afresh
		// at each call.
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
		// Cleared to string.Empty, not null, matching what the constructor leaves.
		m_valid_date_start = string.Empty;
		m_valid_date_end = string.Empty;
		m_constant_key = string.Empty;
		m_constant_value = string.Empty;
		m_extinfo_type = 0;
		m_memo = string.Empty;
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public void CopyFrom(object src)
	{
		// A null src throws here before any field is copied; an object of an unrelated type is
		// accepted by the call but copies nothing.
		Type src_type = src.GetType();

		if(src_type.Equals(typeof(AppConstantEventMasterData)) || src_type.IsSubclassOf(typeof(AppConstantEventMasterData)))
		{
			AppConstantEventMasterData data = (AppConstantEventMasterData)src;
			m_id = data.GetId();
			m_valid_date_start = data.GetValidDateStart();
			m_valid_date_end = data.GetValidDateEnd();
			m_constant_key = data.GetConstantKey();
			m_constant_value = data.GetConstantValue();
			m_extinfo_type = data.GetExtinfoType();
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
		// The dates are written as the strings held, so the range is not validated on the way out.
		AppDataUtil.SetStringValue(json_data, "valid_date_start", m_valid_date_start);
		AppDataUtil.SetStringValue(json_data, "valid_date_end", m_valid_date_end);
		AppDataUtil.SetStringValue(json_data, "constant_key", m_constant_key);
		AppDataUtil.SetStringValue(json_data, "constant_value", m_constant_value);
		AppDataUtil.SetIntValue(json_data, "extinfo_type", m_extinfo_type);
		AppDataUtil.SetStringValue(json_data, "memo", m_memo);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// Each of the seven keys, memo included, uses the caller's must_exists setting, so
		// optional and required keys are not told apart here.
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_valid_date_start = AppDataUtil.GetStringValue(src_data, "valid_date_start", must_exists);
		m_valid_date_end = AppDataUtil.GetStringValue(src_data, "valid_date_end", must_exists);
		m_constant_key = AppDataUtil.GetStringValue(src_data, "constant_key", must_exists);
		// The value stays a string; any conversion to a number or flag has to be done by the
		// caller.
		m_constant_value = AppDataUtil.GetStringValue(src_data, "constant_value", must_exists);
		m_extinfo_type = AppDataUtil.GetIntValue(src_data, "extinfo_type", must_exists);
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

	public string GetValidDateStart()
	{
		return m_valid_date_start;
	}

	public void SetValidDateStart(string valid_date_start)
	{
		m_valid_date_start = valid_date_start;
	}

	public string GetValidDateEnd()
	{
		return m_valid_date_end;
	}

	public void SetValidDateEnd(string valid_date_end)
	{
		m_valid_date_end = valid_date_end;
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

	public int GetExtinfoType()
	{
		return m_extinfo_type;
	}

	public void SetExtinfoType(int extinfo_type)
	{
		m_extinfo_type = extinfo_type;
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
