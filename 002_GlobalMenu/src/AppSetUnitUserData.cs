/*
 * Describes one unit placed in a deck: record id, user id, the placed unit's id, deck index and
 * slot sequence, plus an in-memory reference to the unit object itself. Reset, copy and JSON round
 * trips go through the shared base. Only the ids and positions reach JSON, so after
 * UnserializeFrom the reference is null and must be set again with SetRefUnit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppSetUnitUserData : AppUserDataBase
{
	/// @brief id
	private long m_id;
	/// @brief ユーザーid (users)
	private long m_user_id;
	/// @brief ユーザーユニットid (user_units)
	private long m_user_unit_id;
	/// @brief デッキインデックス
	private int m_deck_idx;
	/// @brief セット位置
	private int m_deck_seq;

	/// @brief 参照：ユーザー所持ユニットデータ
	private AppUnitUserData m_ref_unit;

	//=========================================================================
	public AppSetUnitUserData() : base()
	{
		InnerClear();
	}

	// 破棄
	public override void Dispose()
	{
    	InnerClear();
      	base.Dispose();
	}


	//=========================================================================
	// クリア
	public override void Clear()
	{
		base.Clear();
		InnerClear();
	}

	// 実体クリア
	private void InnerClear()
	{
		m_id = 0;
		m_user_id = 0;
		m_user_unit_id = 0;
		m_deck_idx = 0;
		m_deck_seq = 0;
		// Only the reference is cleared; the unit object itself is not cleared or disposed here.
		m_ref_unit = null;
	}


	//=========================================================================
	// すべてをコピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		Type src_type = src.GetType();

		// src must not be null, as GetType is called on it. Any other type leaves this class's
		// fields unchanged.
		if (src_type.Equals(typeof(AppSetUnitUserData)) || src_type.IsSubclassOf(typeof(AppSetUnitUserData))) {
			AppSetUnitUserData rcv = (AppSetUnitUserData)src;

			m_id = rcv.GetUserDeckId();
			m_user_id = rcv.GetUserId();
			m_user_unit_id = rcv.GetUserUnitId();
			m_deck_idx = rcv.GetDeckIdx();
			m_deck_seq = rcv.GetDeckSeq();
			// The unit reference is shared with the source, not copied, so both placements point
			// at the same unit object.
			m_ref_unit = rcv.GetRefUnit();
		}
	}


	//=========================================================================
	/**
	 *	JSONから変換/JSONへ変換
	 */
	// JSON文字列へシリアライズ
	override public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData dst = base.SerializeToJson();

		AppDataUtil.SetLongValue(dst, "id", m_id);
		AppDataUtil.SetLongValue(dst, "user_id", m_user_id);
		// m_ref_unit is not written, so user_unit_id is the only link to the unit in the JSON.
		AppDataUtil.SetLongValue(dst, "user_unit_id", m_user_unit_id);
		AppDataUtil.SetIntValue(dst, "deck_idx", m_deck_idx);
		AppDataUtil.SetIntValue(dst, "deck_seq", m_deck_seq);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// Base fields are read first, always as optional, before the keys below follow
		// must_exists.
		base.UnserializeFrom(src_data, must_exists);

		// ユーザー情報
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_user_unit_id = AppDataUtil.GetLongValue(src_data, "user_unit_id", must_exists);
		m_deck_idx = AppDataUtil.GetIntValue(src_data, "deck_idx", must_exists);
		m_deck_seq = AppDataUtil.GetIntValue(src_data, "deck_seq", must_exists);

		// Any earlier reference is cleared because it may not match the newly read user_unit_id.
		m_ref_unit = null;
	}


	//=========================================================================
	/**
	 *	アクセサ
	 */
	public long GetUserDeckId() { return m_id; }
	public void SetUserDeckId(long id) { m_id = id; }

	public long GetUserId() { return m_user_id; }
	public void SetUserId(long user_id) { m_user_id = user_id; }

	public long GetUserUnitId() { return m_user_unit_id; }
	public void SetUserUnitId(long user_unit_id) { m_user_unit_id = user_unit_id; }

	public int GetDeckIdx() { return m_deck_idx; }
	public void SetDeckIdx(int deck_idx) { m_deck_idx = deck_idx; }

	public int GetDeckSeq() { return m_deck_seq; }
	public void SetDeckSeq(int deck_seq) { m_deck_seq = deck_seq; }
	
	public AppUnitUserData GetRefUnit() { return m_ref_unit; }
	public void SetRefUnit(AppUnitUserData ref_unit) { m_ref_unit = ref_unit; }
};
