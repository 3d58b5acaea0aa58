/*
 * Supplies the delete flag and the insert and update date strings shared by each record deriving
 * from it. It also defines the virtual hooks that derived records chain through: Clear,
 * ClearCacheData, CopyFrom, SerializeToJson and UnserializeFrom. Most overrides call the base
 * version first and then handle their own fields, so derived JSON objects are built on the object
 * returned here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppUserDataBase : aeBase
{
	/// @brief 削除フラグ
	private int m_delete_flg;
	/// @brief 作成日時
	private string m_insert_date;
	/// @brief 更新日時
	private string m_update_date;


	//=========================================================================
	public AppUserDataBase()
	{
		// Uses a private reset rather than the virtual Clear. That way, constructing a derived
		// record does not run its overrides before its own constructor has set up fields such as
		// the deck list.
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
	public virtual void Clear()
	{
		InnerClear();
	}

	// 実体クリア
	private void InnerClear()
	{
		m_delete_flg = 0;
		m_insert_date = string.Empty;
		m_update_date = string.Empty;

		InnerClearCacheData();
	}

	// キャッシュクリア
	public virtual void ClearCacheData()
	{
		InnerClearCacheData();
	}

	// 内部キャッシュのクリア
	private void InnerClearCacheData()
	{
	}


	//=========================================================================
	// すべてをコピー
	public virtual void CopyFrom(object src)
	{
		Type src_type = src.GetType();

		// src must not be null, as GetType is called on it. An unrelated type leaves the three
		// fields unchanged.
		if (src_type.Equals(typeof(AppUserDataBase)) || src_type.IsSubclassOf(typeof(AppUserDataBase))) {
			AppUserDataBase rcv = (AppUserDataBase)src;

			// DataBaseの持つデータをコピー
			m_delete_flg = rcv.GetDeleteFlg();
			m_insert_date = rcv.GetInsertDate();
			m_update_date = rcv.GetUpdateDate();
		}
	}


	//=========================================================================
	/**
	 *	JSONから変換/JSONへ変換
	 */
	// JSON文字列へシリアライズ
	public virtual aeJson.aeJsonData SerializeToJson()
	{
		// Derived records add their own keys to this object.
		aeJson.aeJsonData dst = aeJsonData.NewObjectJsonData();

		AppDataUtil.SetIntValue(dst, "delete_flg", m_delete_flg);
		AppDataUtil.SetStringValue(dst, "insert_date", m_insert_date);
		AppDataUtil.SetStringValue(dst, "update_date", m_update_date);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public virtual void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// must_exists is ignored here: the three shared keys are always read as optional.
		m_delete_flg = AppDataUtil.GetIntValue(src_data, "delete_flg", AppDataConst.eMustExists.False);
		m_insert_date = AppDataUtil.GetStringValue(src_data, "insert_date", AppDataConst.eMustExists.False);
		m_update_date = AppDataUtil.GetStringValue(src_data, "update_date", AppDataConst.eMustExists.False);
	}


	//=========================================================================
	/**
	 *	アクセサ
	 */
	public int GetDeleteFlg() { return m_delete_flg; }
	public void SetDeleteFlg(int delete_flg) { m_delete_flg = delete_flg; }

	public string GetInsertDate() { return m_insert_date; }
	public void SetInsertDate(string insert_date) { m_insert_date = insert_date; }

	public string GetUpdateDate() { return m_update_date; }
	public void SetUpdateDate(string update_date) { m_update_date = update_date; }
};
