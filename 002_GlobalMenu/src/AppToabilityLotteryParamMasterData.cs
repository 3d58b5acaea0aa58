/*
 * Holds one weighted entry of a special-ability roulette. It has its own id, the roulette id it
 * belongs to, a diamond count, an element index and a weight, and all five are ints. Each field is
 * written by SerializeToJson and read by UnserializeFrom under the same key, so the values survive
 * a round trip. CopyFrom, Clear and Dispose follow the same pattern as the other master rows: copy
 * only from the same type or a subclass, and reset to zero. The cache key joins
 * "ToabilityLotteryParam" with the id, so an id of 7 gives "ToabilityLotteryParam_7".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using aeJson;

/// <summary>
/// 特殊能力ルーレット設定マスタデータ
/// </summary>
public class AppToabilityLotteryParamMasterData : aeBase, AppIMasterData
{	
	public const int COEF_NUM_MAX = 3;

	// id
	private int m_id;
	// 特殊能力ルーレットID
	private int m_toability_lottery_id;
	// 消費ダイヤ数
	private int m_consume_diam_num;
	// 配列要素番号
	private int m_elem_idx;
	// 抽選対象の重み付け
	private int m_weight;

	public AppToabilityLotteryParamMasterData()
	{
		// Every field starts at 0, including the roulette id, so an unfilled entry points to
		// roulette id 0.
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}
	
	/// <summary>
	/// ["ToabilityLotteryParam"]を返す
	/// </summary>
	public string GetClassName(){ return "ToabilityLotteryParam"; }
	
	/// <summary>
	/// ["ToabilityLotteryParam_" + GetId()]を返す
	/// </summary>
	public string GetCacheIdentifier(){ return GetClassName() + "_" + GetId(); }

	/// <summary>
	/// メンバーを初期化する
	/// </summary>
	public void Clear() { InnerClear(); }

	private void InnerClear()
	{
		// The class holds no strings or lists, so resetting means setting every int back to zero.
		m_id = 0;
		m_toability_lottery_id = 0;
		m_consume_diam_num = 0;
		m_elem_idx = 0;
		m_weight = 0;
	}

	/// <summary>
	/// Copies all five ints when src is this type or a subclass. Any other type leaves the instance
	/// untouched without error, and a null src throws at GetType.
	/// </summary>
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		if(src_type.Equals(typeof(AppToabilityLotteryParamMasterData)) || src_type.IsSubclassOf(typeof(AppToabilityLotteryParamMasterData)))
		{
			AppToabilityLotteryParamMasterData _src = (AppToabilityLotteryParamMasterData)src;
			m_id = _src.GetId();
			m_toability_lottery_id = _src.GetToabilityLotteryId();
			m_consume_diam_num = _src.GetConsumeDiamNum();
			m_elem_idx = _src.GetElemIdx();
			m_weight = _src.GetWeight();
		}
	}
	
	/// <summary>
	/// Writes a new JSON object each call, so callers never share one result.
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetIntValue(json_data, "toability_lottery_id", m_toability_lottery_id);
		AppDataUtil.SetIntValue(json_data, "consume_diam_num", m_consume_diam_num);
		AppDataUtil.SetIntValue(json_data, "elem_idx", m_elem_idx);
		AppDataUtil.SetIntValue(json_data, "weight", m_weight);

		return json_data;
	}
	/// <summary>
	/// Each key is read with the caller's must_exists; AppDataUtil decides what a missing key
	/// yields.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_toability_lottery_id = AppDataUtil.GetIntValue(src_data, "toability_lottery_id", must_exists);
		m_consume_diam_num = AppDataUtil.GetIntValue(src_data, "consume_diam_num", must_exists);
		m_elem_idx = AppDataUtil.GetIntValue(src_data, "elem_idx", must_exists);
		m_weight = AppDataUtil.GetIntValue(src_data, "weight", must_exists);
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
	/// / 特殊能力ルーレットIDを返す
	/// </summary>
	public int GetToabilityLotteryId() { return m_toability_lottery_id; }
	/// <summary>
	/// / 特殊能力ルーレットIDを格納する
	/// </summary>
	public void SetToabilityLotteryId(int toability_lottery_id) { m_toability_lottery_id = toability_lottery_id; }
	/// <summary>
	/// / 消費ダイヤ数を返す
	/// </summary>
	public int GetConsumeDiamNum() { return m_consume_diam_num; }
	/// <summary>
	/// / 消費ダイヤ数を格納する
	/// </summary>
	public void SetConsumeDiamNum(int consume_diam_num) { m_consume_diam_num = consume_diam_num; }
	/// <summary>
	/// / 配列要素番号を返す
	/// </summary>
	public int GetElemIdx() { return m_elem_idx; }
	/// <summary>
	/// / 配列要素番号を格納する
	/// </summary>
	public void SetElemIdx(int elem_idx) { m_elem_idx = elem_idx; }
	/// <summary>
	/// / 抽選対象の重み付けを返す
	/// </summary>
	public int GetWeight() { return m_weight; }
	/// <summary>
	/// / 抽選対象の重み付けを格納する
	/// </summary>
	public void SetWeight(int weight) { m_weight = weight; }
}
