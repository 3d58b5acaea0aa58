/*
 * Turns a gasha execution response into a list of lists of results. Each property of the
 * "gain_gasha_section" object becomes one inner list, in enumeration order. Each array element in
 * that property becomes one result with eight fields read directly into the new instance. The
 * caller's list is reused: it is cleared first and then filled, so the method returns nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using aeJson;

public class AppGashaExecuteResultData : aeBase {

	private int m_id = 0;
	private int m_add_target_id = 0;
	private string m_dlr_idstr;
	private int m_add_item_kind = 0;
	private int m_add_item_id = 0;
	private int m_add_item_amount = 0;
	private int m_level = 0;
	private int m_add_num = 0;


	public static void UnserializeFromResponseData(aeJsonData src_data, AppDataConst.eMustExists must_exists, List<List<AppGashaExecuteResultData>> gasha_execute_result_list_instance) {
		aeJsonData jdata_root = src_data;

		// Cleared before any checks, so a response without the section key or with a non-object
		// section leaves the list empty.
		gasha_execute_result_list_instance.Clear();
		string str_gain_gasha_section = "gain_gasha_section";


		if (jdata_root.IsExistProperty(str_gain_gasha_section)) {
			aeJsonData jdata_sections = jdata_root[str_gain_gasha_section];
			if (jdata_sections.IsObject()) {
				foreach (DictionaryEntry entry_sections in jdata_sections) {
					// A property whose value is not aeJsonData is skipped entirely and adds no
					// inner list.
					if (entry_sections.Value is aeJsonData) {
						aeJsonData jdata_section = entry_sections.Value as aeJsonData;
						// The inner list is added even when the section is not an array, so there
						// is one inner list per section; {"a":[e1,e2],"b":{}} yields [[e1,e2],[]].
						List<AppGashaExecuteResultData> list_instance = new List<AppGashaExecuteResultData>();
						if (jdata_section.IsArray()) {
							foreach (aeJsonData app_jdata in jdata_section) {
								AppGashaExecuteResultData instance = new AppGashaExecuteResultData();
								// All eight keys follow the caller's must_exists flag.
								instance.m_id = AppDataUtil.GetIntValue(app_jdata, "id", must_exists);
								instance.m_add_target_id = AppDataUtil.GetIntValue(app_jdata, "add_target_id", must_exists);
								instance.m_dlr_idstr = AppDataUtil.GetStringValue(app_jdata, "dlr_idstr", must_exists);
								instance.m_add_item_kind = AppDataUtil.GetIntValue(app_jdata, "add_item_kind", must_exists);
								instance.m_add_item_id = AppDataUtil.GetIntValue(app_jdata, "add_item_id", must_exists);
								instance.m_add_item_amount = AppDataUtil.GetIntValue(app_jdata, "add_item_amount", must_exists);
								instance.m_level = AppDataUtil.GetIntValue(app_jdata, "level", must_exists);
								instance.m_add_num = AppDataUtil.GetIntValue(app_jdata, "add_num", must_exists);
																
								list_instance.Add(instance);
							} // foreach.
						}
						gasha_execute_result_list_instance.Add(list_instance);
					} // if.
				} // foreach.
			} // if.
		} // if.
	}

	// -----------------

	public int GetId() {
		return m_id;
	}
	public void SetId(int id) {
		m_id = id;
	}
	
	public int GetAddTargetId() {
		return m_add_target_id;
	}
	public void SetAddTargetId(int add_target_id) {
		m_add_target_id = add_target_id;
	}
	
	public string GetDlrIdstr() {
		return m_dlr_idstr;
	}
	public void SetDlrIdstr(string dlr_idstr) {
		m_dlr_idstr = dlr_idstr;
	}
	
	public int GetAddItemKind() {
		return m_add_item_kind;
	}
	public void SetAddItemKind(int add_item_type) {
		m_add_item_kind = add_item_type;
	}
	
	public int GetAddItemId() {
		return m_add_item_id;
	}
	public void SetAddItemId(int add_item_id) {
		m_add_item_id = add_item_id;
	}
	
	public int GetAddItemAmount() {
		return m_add_item_amount;
	}
	public void SetAddItemAmount(int add_item_amount) {
		m_add_item_amount = add_item_amount;
	}
	
	public int GetLevel() {
		return m_level;
	}
	public void SetLevel(int level) {
		m_level = level;
	}
	
	public int GetAddNum() {
		return m_add_num;
	}
	public void SetAddNum(int add_num) {
		m_add_num = add_num;
	}
}
