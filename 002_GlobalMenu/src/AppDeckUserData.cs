/*
 * Holds one deck as a list of unit placements and carries it through reset, deep copy and JSON
 * round trips on top of the shared user-data base. Construction, Clear and Dispose all reset the
 * list through InnerClear. CopyFrom rebuilds the list entry by entry. SerializeToJson and
 * UnserializeFrom map it to and from the "set_unit_section" array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppDeckUserData : AppUserDataBase
{
	/// @brief セットユニットリスト
	private List<AppSetUnitUserData> m_set_unit_list;

	//=========================================================================
	public AppDeckUserData() : base()
	{
		// The list must exist before InnerClear runs, since InnerClear hands it to
		// AppDataUtil.SafeDeepClearData.
		m_set_unit_list = new List<AppSetUnitUserData>();
		
		InnerClear();
	}

	// 破棄
	public override void Dispose()
	{
    	InnerClear();
		// Dropping the list after clearing means GetSetUnitList returns null once the deck is
		// disposed.
		m_set_unit_list = null;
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
		AppDataUtil.SafeDeepClearData(m_set_unit_list);
	}


	//=========================================================================
	// すべてをコピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		Type src_type = src.GetType();

		if (src_type.Equals(typeof(AppDeckUserData)) || src_type.IsSubclassOf(typeof(AppDeckUserData))) {
			AppDeckUserData rcv = (AppDeckUserData)src;

		  	// Replaces the whole list. Each source entry is copied into a fresh
		  	// AppSetUnitUserData, so entries are not shared, though each copy keeps the source's
		  	// referenced unit object.
		  	m_set_unit_list.Clear();
		  	foreach (AppSetUnitUserData t in rcv.GetSetUnitList()) {
		  		AppSetUnitUserData new_data = new AppSetUnitUserData();
		  		new_data.CopyFrom(t);
				m_set_unit_list.Add(new_data);
			}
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

		aeJsonData set_unit_ary = aeJsonData.NewArrayJsonData();
		foreach (AppSetUnitUserData set_unit_data in m_set_unit_list) {
			set_unit_ary.Add(set_unit_data.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(dst, "set_unit_section", set_unit_ary);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);

		// デッキユーザーデータ
		aeJson.aeJsonData set_unit_ary = AppDataUtil.GetJsonValue(src_data, "set_unit_section", must_exists);
		// There are three cases. If the array is present, it replaces the list. If it is absent
		// and must_exists is eMustExists.True, the list is emptied. If it is absent and
		// must_exists is False, the current entries are kept.
		if (set_unit_ary != null) {
			m_set_unit_list.Clear();
			
			for (int i = 0; i < AppDataUtil.GetSafeCount(set_unit_ary); ++i) {
		  		AppSetUnitUserData new_data = new AppSetUnitUserData();
				new_data.UnserializeFrom((IDictionary)set_unit_ary[i], must_exists);
				m_set_unit_list.Add(new_data);
			}
		} else {
			if (AppDataConst.eMustExists.True == must_exists) {
				m_set_unit_list.Clear();
			}
		}
	}


	//=========================================================================
	/**
	 *	アクセサ
	 */
	public List<AppSetUnitUserData> GetSetUnitList() { return m_set_unit_list; }

};
