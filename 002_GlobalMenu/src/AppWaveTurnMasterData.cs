/*
 * Holds one turn's settings for enemy units: two min/max float pairs and a success count. It
 * copies, serializes and deserializes them as a flat JSON object, without a base class JSON layer.
 * It is not a cached master: it has no ID or cache identifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;

//====================================================================
// マスタ情報クラス定義
//====================================================================
/**
 * クラスの定義
 */
public class AppWaveTurnMasterData : aeBase
{
	// インナーデータ用定数
	public const int TURN_SLOT_NUM_MAX = 5;

	// アクセスデータ
	private float m_enemy_unit_good_min;
	/// <summary>
	/// The four floats are plain values; no relation between each min and max is enforced here.
	/// </summary>
	private float m_enemy_unit_good_max;
	private float m_enemy_unit_excel_min;
	private float m_enemy_unit_excel_max;

	private int m_enemy_unit_success_num;

	/**
	 * コンストラクタ.
	 */
	public AppWaveTurnMasterData()
	{
		// Starts every value at zero, the same state Clear produces.
		InnerClear();
	}

	/**
	 * 解放処理.
	 */
	public override void Dispose()
	{
		// Resets fields before the base class releases its own state.
		InnerClear();
		base.Dispose();
	}

	/**
	 * データをクリア.
	 */
	public void Clear()
	{
		// Clears only this class's fields; there is no base clear to call.
		InnerClear();
	}

	/**
	 * データをクリア(共通).
	 */
	private void InnerClear()
	{
		m_enemy_unit_good_min = 0.0f;
		m_enemy_unit_good_max = 0.0f;
		m_enemy_unit_excel_min = 0.0f;
		m_enemy_unit_excel_max = 0.0f;
		m_enemy_unit_success_num = 0;
	}

	/**
	 * コピー.
	 */
	public virtual void CopyFrom(System.Object src)
	{
		// CopyFrom is virtual, so subclasses can extend it; a source of any other type changes
		// nothing.
		Type type_src = src.GetType();

		if( type_src.Equals(typeof(AppWaveTurnMasterData)) ||
		    type_src.IsSubclassOf(typeof(AppWaveTurnMasterData))){
			AppWaveTurnMasterData src_turn = (AppWaveTurnMasterData)src;

			m_enemy_unit_good_min = src_turn.GetEnemyUnitGoodMin();
			m_enemy_unit_good_max = src_turn.GetEnemyUnitGoodMax();
			m_enemy_unit_excel_min = src_turn.GetEnemyUnitExcelMin();
			m_enemy_unit_excel_max = src_turn.GetEnemyUnitExcelMax();
			m_enemy_unit_success_num = src_turn.GetEnemyUnitSuccessNum();
		}
	}

	/**
	 * JSON形式に変換.
	 */
	public aeJson.aeJsonData SerializeToJson()
	{
		// A new empty JSON object is built here rather than taken from a base class, so the output
		// holds only these five keys.
		aeJson.aeJsonData obj = aeJson.aeJsonData.NewObjectJsonData();

		// ここから先は実データの値を格納
		AppDataUtil.SetFloatValue(obj, "enemy_unit_good_min", m_enemy_unit_good_min);
		AppDataUtil.SetFloatValue(obj, "enemy_unit_good_max", m_enemy_unit_good_max);
		AppDataUtil.SetFloatValue(obj, "enemy_unit_excel_min", m_enemy_unit_excel_min);
		AppDataUtil.SetFloatValue(obj, "enemy_unit_excel_max", m_enemy_unit_excel_max);

		AppDataUtil.SetIntValue(obj, "enemy_unit_success_num", m_enemy_unit_success_num);

		return obj;
	}

	/**
	 * JSON形式から変換.
	 */
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// The floats and the success count all follow the caller's must_exists rule.
		m_enemy_unit_good_min = AppDataUtil.GetFloatValue(src_data, "enemy_unit_good_min", must_exists);
		m_enemy_unit_good_max = AppDataUtil.GetFloatValue(src_data, "enemy_unit_good_max", must_exists);
		m_enemy_unit_excel_min = AppDataUtil.GetFloatValue(src_data, "enemy_unit_excel_min", must_exists);
		m_enemy_unit_excel_max = AppDataUtil.GetFloatValue(src_data, "enemy_unit_excel_max", must_exists);

		m_enemy_unit_success_num = AppDataUtil.GetIntValue(src_data, "enemy_unit_success_num", must_exists);
	}

	/**
	 * パラメータ取得.
	 */
	public float GetEnemyUnitGoodMin()
	{
		return m_enemy_unit_good_min;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetEnemyUnitGoodMin(float enemy_unit_good_min)
	{
		m_enemy_unit_good_min = enemy_unit_good_min;
	}

	/**
	 * パラメータ取得.
	 */
	public float GetEnemyUnitGoodMax()
	{
		return m_enemy_unit_good_max;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetEnemyUnitGoodMax(float enemy_unit_good_max)
	{
		m_enemy_unit_good_max = enemy_unit_good_max;
	}

	/**
	 * パラメータ取得.
	 */
	public float GetEnemyUnitExcelMin()
	{
		return m_enemy_unit_excel_min;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetEnemyUnitExcelMin(float enemy_unit_excel_min)
	{
		m_enemy_unit_excel_min = enemy_unit_excel_min;
	}

	/**
	 * パラメータ取得.
	 */
	public float GetEnemyUnitExcelMax()
	{
		return m_enemy_unit_excel_max;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetEnemyUnitExcelMax(float enemy_unit_excel_max)
	{
		m_enemy_unit_excel_max = enemy_unit_excel_max;
	}

	/**
	 * 敵ユニット生成回数取得.
	 */
	public int GetEnemyUnitSuccessNum()
	{
		return m_enemy_unit_success_num;
	}

	/**
	 * 敵ユニット生成回数設定.
	 */
	public void SetEnemyUnitSuccessNum(int enemy_unit_success_num)
	{
		m_enemy_unit_success_num = enemy_unit_success_num;
	}
}
