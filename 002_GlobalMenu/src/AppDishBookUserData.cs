/*
 * Holds one user's dish-book entry: its id, the owning user id and a status string. It supports
 * reset, copy and JSON round trips over the shared base fields. CopyFrom layers
 * CopyFromWithoutRelateClass on the base copy, and the JSON methods use the keys "id", "user_id"
 * and "status".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppDishBookUserData : AppUserDataBase
{
	/// @brief ユーザー料理図鑑id
	private long m_id;
	/// @brief ユーザーid (users)
	private long m_user_id;
	/// @brief 状態（一覧表示時のみ状態確認で使用）
	private string m_status;

	//=========================================================================
	public AppDishBookUserData() : base()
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
		// Status resets to an empty string rather than null, so GetStatus returns a non-null value
		// after construction or Clear.
		m_status = string.Empty;
	}


	//=========================================================================
	// すべてをコピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);
		CopyFromWithoutRelateClass(src);
	}
	// 関連クラスを除いてコピー
	public void CopyFromWithoutRelateClass(object src)
	{
		Type src_type = src.GetType();

		// Copies only when src is this type or derives from it. src must not be null, since
		// GetType is called on it.
		if (src_type.Equals(typeof(AppDishBookUserData)) || src_type.IsSubclassOf(typeof(AppDishBookUserData))) {
			AppDishBookUserData rcv = (AppDishBookUserData)src;

				m_id = rcv.GetUserDishBookId();
				m_user_id = rcv.GetUserId();
			// The string reference is shared with the source. Strings are immutable, so a later
			// SetStatus on either instance does not affect the other.
			m_status = rcv.GetStatus();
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
		AppDataUtil.SetStringValue(dst, "status", m_status);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);

		// 料理図鑑情報
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		// Each key follows must_exists, while the base fields were read just before as optional.
		m_status = AppDataUtil.GetStringValue(src_data, "status", must_exists);
	}


	//=========================================================================
	/**
	 *	アクセサ
	 */
	public long GetUserDishBookId() { return m_id; }
	public void SetUserDishBookId(long id) { m_id = id; }

	public long GetUserId() { return m_user_id; }
	public void SetUserId(long user_id) { m_user_id = user_id; }
	
	public string GetStatus() { return m_status; }
	public void SetStatus(string status) { m_status = status; }
};
