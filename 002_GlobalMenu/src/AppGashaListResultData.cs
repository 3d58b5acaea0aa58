/*
 * Turns a gasha list response into one AppGashaListResultData per property of the response object.
 * Each property's "gasha" sub-object is parsed into an AppGashaMasterData. The counters and
 * shift-rate values are read only when present. An entry is kept only if its gasha master was
 * built, and the caller's list is cleared first and filled in enumeration order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using aeJson;

public class AppGashaListResultData : aeBase {
	
	private AppGashaMasterData m_gasha_master_data;
	private int m_executed_times;
	private int m_max_exec_times;
	private int m_shift_rate_flag;
	private int m_shift_rate_type;
	
	
	public static void UnserializeFromResponseData(aeJsonData src_data, AppDataConst.eMustExists must_exists, List<AppGashaListResultData> gasha_list_instance) {
		gasha_list_instance.Clear();
		foreach (DictionaryEntry entry_gashaId in src_data) {
			aeJsonData jdata = entry_gashaId.Value as aeJsonData;
			AppGashaListResultData gasha_list = new AppGashaListResultData();

			string str_gasha = "gasha";
			// Only the presence of "gasha" decides whether the entry is kept at the end; without
			// it the counters are read but the entry is dropped.
			if (jdata.IsExistProperty(str_gasha)) {
				aeJsonData jdata_gasha = jdata[str_gasha];
				gasha_list.m_gasha_master_data = new AppGashaMasterData();
				gasha_list.m_gasha_master_data.UnserializeFrom(jdata_gasha, must_exists);
			}

			string str_executed_times = "executed_times";
			string str_max_exec_times = "max_exec_times";
			string str_shift_rate_flag = "shift_rate_flag";
			string str_shift_rate_type = "shift_rate_type";

			// Each counter is read only when its key exists, so a missing key leaves 0 and
			// must_exists never triggers on absence.
			if(jdata.IsExistProperty(str_executed_times)) {
				gasha_list.m_executed_times = AppDataUtil.GetIntValue(jdata, str_executed_times, must_exists);
			}
			if(jdata.IsExistProperty(str_max_exec_times)) {
				gasha_list.m_max_exec_times = AppDataUtil.GetIntValue(jdata, str_max_exec_times, must_exists);
			}
			if(jdata.IsExistProperty(str_shift_rate_flag)) {
				gasha_list.m_shift_rate_flag = AppDataUtil.GetIntValue(jdata, str_shift_rate_flag, must_exists);
			}
			if(jdata.IsExistProperty(str_shift_rate_type)) {
				gasha_list.m_shift_rate_type = AppDataUtil.GetIntValue(jdata, str_shift_rate_type, AppDataConst.eMustExists.False);
			}

			// Entries whose response lacked "gasha" are discarded here.
			if(gasha_list.m_gasha_master_data != null) {
				gasha_list_instance.Add(gasha_list);
			}
		} // foreach.
	}

	// -------------------------
	
	public AppGashaMasterData GetMasterData() {
		return m_gasha_master_data;
	}
	public void SetMasterData(AppGashaMasterData gasha_master_data) {
		m_gasha_master_data = gasha_master_data;
	}
	
	public int GetExecutedTimes() {
		return m_executed_times;
	}
	public void SetExecutedTimes(int executed_times) {
		m_executed_times = executed_times;
	}
	
	public int GetMaxExecTimes() {
		return m_max_exec_times;
	}
	public void SetMaxExecTimes(int max_exec_times) {
		m_max_exec_times = max_exec_times;
	}

	public int GetShiftRateFlag() {
		return m_shift_rate_flag;
	}
	public void SetShiftRateFlag(int shift_rate_flag) {
		m_shift_rate_flag = shift_rate_flag;
	}
	
	public int GetShiftRateType() {
		return m_shift_rate_type;
	}
	public void SetShiftRateType(int shift_rate_type) {
		m_shift_rate_type = shift_rate_type;
	}	
}
