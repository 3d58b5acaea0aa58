/*
 * Carries one user's diamond balance record: ids, device type, and the total, charged and free
 * counts. It copies the record between instances and to and from JSON, while the base class
 * handles the delete flag and timestamps. CopyFrom chains the base copy with
 * CopyFromWithoutRelateClass. The JSON methods map each field to a key of the same name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppDiamondUserData : AppUserDataBase
{
	/// @brief id
	private long m_id;
	/// @brief ユーザーid (users)
	private long m_user_id;
	/// @brief デバイスタイプインデックス
	private int m_device_type;
	/// @brief 所持ダイヤ（合計）
	private int m_total;
	/// @brief 所持ダイヤ（課金）
	private int m_charge;
	/// @brief 所持ダイヤ（無料）
	private int m_free;

	//=========================================================================
	public AppDiamondUserData() : base()
	{
		// Zeroes the fields of this class; the base constructor has already reset the shared ones.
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
		m_device_type = 0;
		m_total = 0;
		m_charge = 0;
		m_free = 0;
	}


	//=========================================================================
	// すべてをコピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);
		// Base fields are copied first, then this class's own. Calling CopyFromWithoutRelateClass
		// alone leaves the delete flag and dates as they were.
		CopyFromWithoutRelateClass(src);
	}
	// 関連クラスを除いてコピー
	public void CopyFromWithoutRelateClass(object src)
	{
		Type src_type = src.GetType();

		// src must not be null, as GetType is called on it. A source that is neither this type nor
		// a subclass leaves every field of this class unchanged.
		if (src_type.Equals(typeof(AppDiamondUserData)) || src_type.IsSubclassOf(typeof(AppDiamondUserData))) {
			AppDiamondUserData rcv = (AppDiamondUserData)src;

			// ユーザー情報（ダイア系）
			m_id = rcv.GetUserDiamondId();
			m_user_id = rcv.GetUserId();
			m_device_type = rcv.GetDeviceType();
			m_total = rcv.GetTotal();
			m_charge = rcv.GetCharge();
			m_free = rcv.GetFree();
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

		// The six keys are added to the object the base built, so one JSON object holds both the
		// shared keys and these. id and user_id are written as long, the rest as int.
		AppDataUtil.SetLongValue(dst, "id", m_id);
		AppDataUtil.SetLongValue(dst, "user_id", m_user_id);
		AppDataUtil.SetIntValue(dst, "device_type", m_device_type);
		AppDataUtil.SetIntValue(dst, "total", m_total);
		AppDataUtil.SetIntValue(dst, "charge", m_charge);
		AppDataUtil.SetIntValue(dst, "free", m_free);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);

		// ユーザー情報（ダイア系）
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_device_type = AppDataUtil.GetIntValue(src_data, "device_type", must_exists);
		m_total = AppDataUtil.GetIntValue(src_data, "total", must_exists);
		m_charge = AppDataUtil.GetIntValue(src_data, "charge", must_exists);
		m_free = AppDataUtil.GetIntValue(src_data, "free", must_exists);
	}


	//=========================================================================
	/**
	 *	アクセサ
	 */
	public long GetUserDiamondId() { return m_id; }
	public void SetUserDiamondId(long id) { m_id = id; }

	public long GetUserId() { return m_user_id; }
	public void SetUserId(long user_id) { m_user_id = user_id; }

	public int GetDeviceType() { return m_device_type; }
	public void SetDeviceType(int device_type) { m_device_type = device_type; }

	public int GetTotal() { return m_total; }
	public void SetTotal(int total) { m_total = total; }

	public int GetCharge() { return m_charge; }
	public void SetCharge(int charge) { m_charge = charge; }

	public int GetFree() { return m_free; }
	public void SetFree(int free) { m_free = free; }
};
