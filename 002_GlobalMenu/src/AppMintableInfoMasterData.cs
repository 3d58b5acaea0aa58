/*
 * Keeps, for each table name, a list of inclusive ID ranges with a flag, and answers whether a
 * table, a row ID or the flag applies. UnserializeFrom replaces the whole map from a dictionary of
 * table name to JSON array, and SerializeToJson writes the same shape back. CopyFrom builds new
 * lists, so the copy does not share lists with its source. IsEnableRow and IsIncludeInidb both
 * check IsEnableTable first, and that check accepts "scheme" and "mintable" even when the map has
 * no entry for them.
 */
using System.Collections;
using System.Collections.Generic;
using aeJson;

public class AppMintableInfoMasterData : aeBase 
{
	// struct
	public struct stEnableRowInfo
	{
		/// <summary>
		/// IsIncludeInidb treats any nonzero value as set, not just 1.
		/// </summary>
		public int		inidb_flg;	// 値が1だったらゲーム起動時にローカルDBに作る
		/// <summary>
		/// IsEnableRow includes both bounds: with start_id 100 and end_id 199, IDs 100 and 199 both
		/// match, and 200 does not.
		/// </summary>
		public int		start_id;	// ローカルDBに格納するIDの最小値
		public int		end_id;		// ローカルDBに格納するIDの最大値

	}

	// field
	private Dictionary<string, List<stEnableRowInfo>>		m_info;		// Key = テーブル名, Val = ローカルDBに作るかどうか

	// constructor,destructor
	public AppMintableInfoMasterData()
	{
		m_info = new Dictionary<string, List<stEnableRowInfo>>();
		// InnerClear dereferences m_info, so the map must be created on the line above first.
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		// After Dispose the map is null, so any further call other than one that avoids m_info
		// throws NullReferenceException.
		m_info = null;

		base.Dispose();
	}




	//! クリアする
	public void Clear() 
	{
		InnerClear();
	}
	
	//! クリアする
	private void InnerClear() 
	{
		m_info.Clear();
	}




	//! コピーする
	public virtual void CopyFrom(System.Object src)
	{
		System.Type type = src.GetType();
		// A source of any other type is ignored and the current contents are kept; a null src
		// throws at GetType.
		if (type.Equals(typeof(AppMintableInfoMasterData)) || type.IsSubclassOf(typeof(AppMintableInfoMasterData))) {
			AppMintableInfoMasterData masterdata = (AppMintableInfoMasterData)src;
			m_info.Clear();
			foreach (KeyValuePair<string, List<stEnableRowInfo>> info in masterdata.GetInfo()) {
				List<stEnableRowInfo> origin_info = info.Value;
				List<stEnableRowInfo> copy_info = new List<stEnableRowInfo>();
				foreach (stEnableRowInfo origin in origin_info) {
					// stEnableRowInfo is a struct, so Add stores a copy of each entry, and later
					// changes to the source lists do not reach this copy.
					copy_info.Add(origin);
				}
				m_info[info.Key] = copy_info;
			}
		}
	}




	//! Jsonシリアライズ化
	public aeJsonData SerializeToJson()
	{
		aeJsonData masterdata_root = aeJsonData.NewObjectJsonData();

		foreach (KeyValuePair<string, List<stEnableRowInfo>> info in m_info) {
			aeJsonData info_root = aeJsonData.NewArrayJsonData();
			List<stEnableRowInfo> data_list = info.Value;
			foreach (stEnableRowInfo data in data_list) {
				aeJsonData data_root = aeJsonData.NewObjectJsonData();
				AppDataUtil.SetIntValue(data_root, "inidb_flg", data.inidb_flg);
				AppDataUtil.SetIntValue(data_root, "start_id", data.start_id);
				AppDataUtil.SetIntValue(data_root, "end_id", data.end_id);
				info_root.Add(data_root);
			}

			// Each table name becomes one key, and its value is an array of objects that each hold
			// three ints.
			AppDataUtil.SetJsonValue(masterdata_root, info.Key, info_root);
		}
		return masterdata_root;
	}

	//! Jsonアンシリアライズ化
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// The whole map is replaced, so tables that are not in src_data are dropped. Keys must be
		// strings and values aeJsonData, or the casts throw InvalidCastException.
		m_info.Clear();
		foreach (DictionaryEntry data in src_data) {
			string key = (string)data.Key;
			aeJsonData data_root = (aeJsonData)data.Value;
			List<stEnableRowInfo> info_list = new List<stEnableRowInfo>();
			for (int index = 0; index < AppDataUtil.GetSafeCount(data_root); ++index) {
				aeJsonData info_root = data_root[index];
				stEnableRowInfo info;
				// Only inidb_flg is optional whatever must_exists says; when it is missing it
				// defaults to 1, so older rows count as flagged in IsIncludeInidb.
				if (((IDictionary)info_root).Contains("inidb_flg")) {
					info.inidb_flg = AppDataUtil.GetIntValue(info_root, "inidb_flg", must_exists);
				} else {
					info.inidb_flg = 1;
				}
				info.start_id = AppDataUtil.GetIntValue(info_root, "start_id", must_exists);
				info.end_id = AppDataUtil.GetIntValue(info_root, "end_id", must_exists);
				info_list.Add(info);
			}
			m_info[key] = info_list;
		}
	}



	//! Infoを取得する
	public Dictionary<string, List<stEnableRowInfo>> GetInfo()
	{
		// Returns the live map, not a copy, so changes a caller makes to it change this object.
		return m_info;
	}

	//! ローカルDB作成対象かどうかを返す
	public bool IsEnableTable(string table_name)
	{
		// These two names pass even when the map is empty, for example right after Clear.
		if ("scheme" == table_name ||
		    "mintable" == table_name) {
			return true;
		}

		if (!m_info.ContainsKey(table_name)) {
			return false;
		}
		return true;
	}

	//! ローカルDB格納対象かどうかを返す
	public bool IsEnableRow(string table_name, int id)
	{
		if (!IsEnableTable(table_name)) {
			return false;
		}
		// For "scheme" or "mintable" without a map entry, every row counts as enabled,
		// since IsEnableTable accepted them without checking the map.
		List<stEnableRowInfo> info_list;
		if (!m_info.TryGetValue(table_name, out info_list)) {
			return true;
		}
		foreach (stEnableRowInfo info in info_list) {
			// The ranges are scanned in order and the first match wins. An empty list, or a range
			// with start_id above end_id, matches nothing.
			if (info.start_id <= id && id <= info.end_id) {
				return true;
			}
		}
		return false;
	}

	//! inidb_flg == 1 が含まれているか判定
	public bool IsIncludeInidb(string table_name)
	{
		if (!IsEnableTable(table_name)) {
			return false;
		}

		// The two built-in table names count as included here when they are not in the map.
		List<stEnableRowInfo> info_list;
		if (!m_info.TryGetValue(table_name, out info_list)) {
			return true;
		}
		foreach (stEnableRowInfo info in info_list) {
			// An empty list for a mapped table returns false.
			if (0 != info.inidb_flg) {
				return true;
			}
		}
		return false;
	}
}
