/*
 * Holds one user's gain record for a related item: its kind, item id and a gain-times count,
 * together with the record and user ids. It supports reset, cache clearing, copy and JSON round
 * trips. ClearCacheData chains to the base and then to a private hook that holds no statements in
 * this class. CopyFrom layers CopyFromWithoutRelateClass on the base copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppGainPieceItemUserData : AppUserDataBase
{
	/// @brief id
	private long m_id;
	/// @brief ユーザーid (users)
	private long m_user_id;
	/// @brief 報酬アイテムタイプ
	private int m_rel_item_kind;
	/// @brief 報酬アイテムID
	private int m_rel_item_id;
	/// @brief 獲得制限回数
	private int m_gain_times;
	
	//=========================================================================
	public AppGainPieceItemUserData() : base()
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
		m_rel_item_kind = 0;
		m_rel_item_id = 0;
		m_gain_times = 0;

		// InnerClearCacheData holds no statements here, so this reset affects only the five fields
		// above.
		InnerClearCacheData();
	}

	// キャッシュクリア
	public override void ClearCacheData()
	{
		base.ClearCacheData();
		// Base cache state is cleared first, then this class's own.
		InnerClearCacheData();
	}

	// 内部キャッシュのクリア
	private void InnerClearCacheData()
	{
	}


	//=========================================================================
	// すべてをコピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);
		// Base fields are copied first. Calling CopyFromWithoutRelateClass alone copies just the
		// five fields of this class and leaves the delete flag and dates as they were.
		CopyFromWithoutRelateClass(src);
	}
	// 関連クラスを除いてコピー
	public void CopyFromWithoutRelateClass(object src)
	{
		Type src_type = src.GetType();

		// src must not be null, as GetType is called on it. A source that is neither this type nor
		// a subclass changes nothing here.
		if(src_type.Equals(typeof(AppGainPieceItemUserData)) || src_type.IsSubclassOf(typeof(AppGainPieceItemUserData))){
			AppGainPieceItemUserData rcv = (AppGainPieceItemUserData)src;

			m_id = rcv.GetUserGainPieceItemId();
			m_user_id = rcv.GetUserId();
			m_rel_item_kind = rcv.GetRelItemKind();
			m_rel_item_id = rcv.GetRelItemId();
			m_gain_times = rcv.GetGainTimes();
		}
	}


	//=========================================================================
	/**
	 *	JSONから変換/JSONへ変換
	 */
	// JSON文字列へシリアライズ
	override public aeJson.aeJsonData SerializeToJson()
	{
		// The five keys are added to the object the base built, so the shared delete flag and
		// dates travel in the same JSON object.
		aeJson.aeJsonData dst = base.SerializeToJson();

		AppDataUtil.SetLongValue(dst, "id", m_id);
		AppDataUtil.SetLongValue(dst, "user_id", m_user_id);
		AppDataUtil.SetIntValue(dst, "rel_item_kind", m_rel_item_kind);
		AppDataUtil.SetIntValue(dst, "rel_item_id", m_rel_item_id);
		AppDataUtil.SetIntValue(dst, "gain_times", m_gain_times);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);

		// ユーザー情報
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_rel_item_kind = AppDataUtil.GetIntValue(src_data, "rel_item_kind", must_exists);
		m_rel_item_id = AppDataUtil.GetIntValue(src_data, "rel_item_id", must_exists);
		m_gain_times = AppDataUtil.GetIntValue(src_data, "gain_times", must_exists);		
	}

	//=========================================================================
	/**
	 *	アクセサ
	 */
	public long GetUserGainPieceItemId() { return m_id; }
	public void SetUserGainPieceItemId(long id) { m_id = id; }

	public long GetUserId() { return m_user_id; }
	public void SetUserId(long user_id) { m_user_id = user_id; }

	public int GetRelItemKind() { return m_rel_item_kind; }
	public void SetRelItemKind(int rel_item_kind) { m_rel_item_kind = rel_item_kind; }

	public int GetRelItemId() { return m_rel_item_id; }
	public void SetRelItemId(int rel_item_id) { m_rel_item_id = rel_item_id; }

	public int GetGainTimes() { return m_gain_times; }
	public void SetGainTimes(int gain_times) { m_gain_times = gain_times; }
};
