/*
 * Holds one row of the add-num effect master: an id, a name and a list of float coefficients. The
 * list is created once in the constructor and reused. InnerClear empties it through
 * SafeDeepClearData, CopyFrom refills it element by element, and UnserializeFrom hands it to
 * GetFloatValues to fill from the coef key. Dispose drops the list reference, so CopyFrom needs an
 * instance that has not been disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// 完成料理数増加効果マスター
/// </summary>
public class AppAddnumeffMasterData : aeBase, AppIMasterData
{
	#region Constant variables
	/// <summary>
	/// Passed to GetFloatValues as the count when coef is read.
	/// </summary>
	public const int COEF_NUM_MAX = 3;		//!< 効果.係数の数の最大値
	#endregion Constant variables

	#region Member variables
	/// <summary>
	/// 完成料理数増加効果マスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// 完成料理数増加効果名.
	/// </summary>
	private string m_name;
	/// <summary>
	/// 効果.係数.
	/// </summary>
	private List<float> m_coef;
	#endregion Member variables
	#region Functions

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppAddnumeffMasterData()
	{
		// Must exist before InnerClear runs below, since InnerClear passes this list to
		// SafeDeepClearData.
		m_coef = new List<float>();

		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		InnerClear();
		m_coef = null;

		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "Addnumeff";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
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
		m_name = string.Empty;
		AppDataUtil.SafeDeepClearData(m_coef);
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();

		if(src_type.Equals(typeof(AppAddnumeffMasterData)) || src_type.IsSubclassOf(typeof(AppAddnumeffMasterData)))
		{
			AppAddnumeffMasterData data = (AppAddnumeffMasterData)src;
			m_id = data.GetId();
			m_name = data.GetName();
			// The list is cleared and refilled rather than replaced, so this object keeps its own
			// list and later changes to the source's list do not reach it.
			m_coef.Clear();
			foreach(float val in data.GetCoef())
			{
				m_coef.Add(val);
			}
		}
	}

	/// <summary>
	/// JSONデータにシリアライズします.
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetStringValue(json_data, "name", m_name);
		AppDataUtil.SetFloatValues(json_data, "coef", m_coef, AppDataConst.eRefkeyMode.Normal);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		AppDataUtil.GetFloatValues(m_coef, src_data, "coef", COEF_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);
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

	public string GetName()
	{
		return m_name;
	}

	public void SetName(string name)
	{
		m_name = name;
	}

	/// <summary>
	/// Returns the live list, so a caller that changes it changes this object.
	/// </summary>
	public List<float> GetCoef()
	{
		return m_coef;
	}

	/// <summary>
	/// Stores the given reference itself, so the caller and this object then share one list, unlike
	/// CopyFrom, which copies elements.
	/// </summary>
	public void SetCoef(List<float> coef)
	{
		m_coef = coef;
	}
	#endregion Accessors
}
