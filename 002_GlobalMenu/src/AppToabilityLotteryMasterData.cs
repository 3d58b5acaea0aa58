/*
 * Holds one special-ability roulette definition: an id, a name, a panel count, minimum and maximum
 * diamond costs, and up to COEF_NUM_MAX float coefficients. The coefficient list is created once
 * in the constructor and then reused. InnerClear empties it, CopyFrom refills it element by
 * element, and UnserializeFrom fills it through AppDataUtil.GetFloatValues. GetCoef returns the
 * live list, so changes a caller makes to it change this object. SetCoef swaps in the caller's
 * list by reference. After Dispose the list is null, so CopyFrom on a disposed instance throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using aeJson;

/// <summary>
/// 特殊能力ルーレットマスタデータ
/// </summary>
public class AppToabilityLotteryMasterData : aeBase, AppIMasterData
{	
	/// <summary>
	/// The count limit that UnserializeFrom passes when it reads "coef"; SerializeToJson writes
	/// whatever the list holds.
	/// </summary>
	public const int COEF_NUM_MAX = 3;

	// id
	private int m_id;
	// 項目名
	private string m_name;
	// パネル数
	private int m_toabilit_num;
	// 消費ダイヤ最小値
	private int m_consume_diam_min;
	// 消費ダイヤ最大値
	private int m_consume_diam_max;
	// 排出係数
	private List<float> m_coef;
	
	public AppToabilityLotteryMasterData()
	{
		// The list must exist before InnerClear runs, because InnerClear clears it.
		m_coef = new List<float>();
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		// Cleared first and then released; from here on, Clear is passed a null list and CopyFrom
		// throws.
		m_coef = null;
		base.Dispose();
	}
	
	/// <summary>
	/// ["ToabilityLottery"]を返す
	/// </summary>
	public string GetClassName(){ return "ToabilityLottery"; }
	
	/// <summary>
	/// ["ToabilityLottery_" + GetId()]を返す
	/// </summary>
	public string GetCacheIdentifier(){ return GetClassName() + "_" + GetId(); }

	/// <summary>
	/// メンバーを初期化する
	/// </summary>
	public void Clear() { InnerClear(); }

	private void InnerClear()
	{
		m_id = 0;
		m_name = string.Empty;
		m_toabilit_num = 0;
		m_consume_diam_min = 0;
		m_consume_diam_max = 0;
		AppDataUtil.SafeDeepClearData(m_coef);
	}

	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		if(src_type.Equals(typeof(AppToabilityLotteryMasterData)) || src_type.IsSubclassOf(typeof(AppToabilityLotteryMasterData)))
		{
			AppToabilityLotteryMasterData _src = (AppToabilityLotteryMasterData)src;
			m_id = _src.GetId();
			m_name = _src.GetName();
			m_toabilit_num = _src.GetToabilityNum();
			m_consume_diam_min = _src.GetConsumeDiamMin();
			m_consume_diam_max = _src.GetConsumeDiamMax();
			// Clears and then appends, so this object keeps its own list, and afterwards holds
			// exactly the source's count and values.
			m_coef.Clear();
			foreach(float work in _src.GetCoef())
			{
				m_coef.Add(work);
			}
		}
	}
	
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetStringValue(json_data, "name", m_name);
		// The key is spelled "toabilit_num" here and in UnserializeFrom; if only one side is
		// renamed, the value no longer survives a round trip.
		AppDataUtil.SetIntValue(json_data, "toabilit_num", m_toabilit_num);
		AppDataUtil.SetIntValue(json_data, "consume_diam_min", m_consume_diam_min);
		AppDataUtil.SetIntValue(json_data, "consume_diam_max", m_consume_diam_max);
		AppDataUtil.SetFloatValues(json_data, "coef", m_coef, AppDataConst.eRefkeyMode.Normal);

		return json_data;
	}
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_toabilit_num = AppDataUtil.GetIntValue(src_data, "toabilit_num", must_exists);
		m_consume_diam_min = AppDataUtil.GetIntValue(src_data, "consume_diam_min", must_exists);
		m_consume_diam_max = AppDataUtil.GetIntValue(src_data, "consume_diam_max", must_exists);
		// Fills the existing m_coef list instead of assigning a new one, with COEF_NUM_MAX (3)
		// passed as the count.
		AppDataUtil.GetFloatValues(m_coef, src_data, "coef", COEF_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);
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
	public string GetName() { return m_name; }
	/// <summary>
	/// / 項目名を格納する
	/// </summary>
	public void SetName(string name) { m_name = name; }
	/// <summary>
	/// / パネル数を返す
	/// </summary>
	public int GetToabilityNum() { return m_toabilit_num; }
	/// <summary>
	/// / パネル数を格納する
	/// </summary>
	public void SetToabilityNum(int toabilit_num) { m_toabilit_num = toabilit_num; }
	/// <summary>
	/// / 消費ダイヤ最小値を返す
	/// </summary>
	public int GetConsumeDiamMin() { return m_consume_diam_min; }
	/// <summary>
	/// / 消費ダイヤ最小値を格納する
	/// </summary>
	public void SetConsumeDiamMin(int consume_diam_min) { m_consume_diam_min = consume_diam_min; }
	/// <summary>
	/// / 消費ダイヤ最大値を返す
	/// </summary>
	public int GetConsumeDiamMax() { return m_consume_diam_max; }
	/// <summary>
	/// / 消費ダイヤ最大値を格納する
	/// </summary>
	public void SetConsumeDiamMax(int consume_diam_max) { m_consume_diam_max = consume_diam_max; }
	/// <summary>
	/// / 排出係数を返す
	/// </summary>
	public List<float> GetCoef() { return m_coef; }
	/// <summary>
	/// / 排出係数を格納する
	/// </summary>
	public void SetCoef(List<float> coef) { m_coef = coef; }
}
