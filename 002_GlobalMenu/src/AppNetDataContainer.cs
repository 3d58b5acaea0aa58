/*
 * Holds one process-wide set of network and session state: user identity strings, a server-time
 * snapshot used to estimate the current server time and detect the daily reset, three maps from
 * table name to update date, product keys of purchases in progress with their display names, and
 * two lists of pending purchase objects. Each group has its own dirty flag, which its setters
 * raise. SaveDbNetData writes only the dirty groups to local database tables, each in its own
 * transaction, and then clears their flags. LoadDbNetData reads every group back, replacing what
 * is in memory, and returns false if any group's table could not be read or had no row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using aeJson;

using Mono.Data.SqliteClient;

public class AppNetDataContainer : aeBase
{
	/// <summary>
	/// 課金処理中の状態(purchasing_state).
	/// </summary>
	public enum Purchasing
	{
		/// <summary>
		/// 0 is the value InnerClear writes to m_purchasing_state.
		/// </summary>
		eNotPurchasing = 0,
		ePurchasing = 1,
	}

	/// <summary>
	/// While true, LoadDbNetData returns true at once without reading anything. InnerClear sets it
	/// to false.
	/// </summary>
	private bool m_already_loaded;

	private string m_session_id;
	
	/// <summary>
	/// Dirty flag for the user key, player id and install date-time together. InnerClear sets it
	/// true, so a fresh instance writes its net_data row on the first save.
	/// </summary>
	private bool m_net_data_modified;
	private string m_app_version;      // App version is fixed value specified by source code
	private string m_user_key;
	private string m_player_id;
	private string m_install_date_time;

	/// <summary>
	/// Server time paired with m_snapshot_client_time. Together they form the base that
	/// GetPresumedServerTime adds elapsed time to.
	/// </summary>
	private DateTime m_snapshot_server_time;

	/// <summary>
	/// Startup-relative tick count taken when the server snapshot was set. It is added to DateTime
	/// ticks, so it must be in 100-nanosecond units.
	/// </summary>
	private long     m_snapshot_client_time;

	/// <summary>
	/// Reference instant for IsDayChanged. The next daily boundary is computed from this instant,
	/// not from the current time.
	/// </summary>
	private DateTime m_time_for_day_change;

	/// <summary>
	/// Each table-date map is paired with a dirty flag, and a save rewrites that whole map to its
	/// own table: table_date1, table_date2 or user_table_date.
	/// </summary>
	private bool m_table_date_dict1_modified;
	private Dictionary<string, string> m_table_date_dict1;

	private bool m_table_date_dict2_modified;
	private Dictionary<string, string> m_table_date_dict2;

	private bool m_user_table_date_dict_modified;
	private Dictionary<string, string> m_user_table_date_dict;

	/// <summary>
	/// One flag covers the state and both product lists, because SavePurchasingData writes all
	/// three as a single row.
	/// </summary>
	private bool m_purchasing_state_modified;
	private int m_purchasing_state;
	/// <summary>
	/// The key list and the name list are parallel: the name at index i belongs to the key at index
	/// i. The add and remove methods keep them aligned.
	/// </summary>
	private List<string> m_purchasing_product_key_list;
	private List<string> m_purchasing_product_name_list;

	private bool m_tmp_purchase_list_modified;
	/// <summary>
	/// Pending purchases are kept in memory and persisted as serialized strings to tmp_purchase.
	/// The second list below works the same way with tmp_purchase2.
	/// </summary>
	private List<OnePF.Purchase> m_tmp_purchase_list;

	private bool m_tmp_purchase2_list_modified;
	private List<OnePF.Purchase> m_tmp_purchase2_list;

	//---------------------------------------------------------
	// Constructor
	//---------------------------------------------------------
	public AppNetDataContainer()
	{
		// The collections must exist before InnerClear runs, because InnerClear calls Clear on
		// each of them.
		m_table_date_dict1 = new Dictionary<string, string>();
		m_table_date_dict2 = new Dictionary<string, string>();
		m_user_table_date_dict = new Dictionary<string, string>();
		m_purchasing_product_key_list = new List<string>();
		m_purchasing_product_name_list = new List<string>();
		m_tmp_purchase_list = new List<OnePF.Purchase>();
		m_tmp_purchase2_list = new List<OnePF.Purchase>();
		m_snapshot_client_time = 0L;
		InnerClear();
	}
	
	//---------------------------------------------------------
	// Initialize
	//---------------------------------------------------------
	private static AppNetDataContainer m_instance = new AppNetDataContainer();

	/// <summary>
	/// Returns the single instance built by the static initializer, so every caller reads and
	/// changes the same state.
	/// </summary>
	public static AppNetDataContainer GetInstance()
	{
		return m_instance;
	}

	/// <summary>
	/// Clears the values, then drops the collections. After this, any method that touches a map or
	/// list throws NullReferenceException.
	/// </summary>
	public override void Dispose()
	{
		InnerClear();
		m_table_date_dict1 = null;
		m_table_date_dict2 = null;
		m_user_table_date_dict = null;
		m_purchasing_product_key_list = null;
		m_purchasing_product_name_list = null;
		m_tmp_purchase_list = null;
		m_tmp_purchase2_list = null;
	}
	
	//---------------------------------------------------------
	// Clear
	//---------------------------------------------------------
	private void InnerClear()
	{
		// Resets every field to empty and marks every group dirty, so the next SaveDbNetData
		// overwrites all tables with these empty values.
		m_already_loaded = false;
		
		m_session_id = string.Empty;
		
		m_net_data_modified = true;
		m_app_version = "1.0.0";
		m_user_key = string.Empty;
		m_player_id = string.Empty;
		m_install_date_time = string.Empty;

		// Until SetSnapshotServerTime is called, the presumed server time is the device's local
		// clock plus elapsed ticks.
		m_snapshot_server_time = DateTime.Now;
		SetSnapshotClientTime();
		// Must come after the two snapshot lines above, because ResetTimeForDayChange reads them
		// through GetPresumedServerTime.
		ResetTimeForDayChange();

		m_table_date_dict1_modified = true;
		m_table_date_dict1.Clear();
		m_table_date_dict2_modified = true;
		m_table_date_dict2.Clear();
		m_user_table_date_dict_modified = true;
		m_user_table_date_dict.Clear();

		m_purchasing_state_modified = true;
		m_purchasing_state = 0;
		m_purchasing_product_key_list.Clear();
		m_purchasing_product_name_list.Clear();

		m_tmp_purchase_list_modified = true;
		m_tmp_purchase_list.Clear();

		m_tmp_purchase2_list_modified = true;
		m_tmp_purchase2_list.Clear();
	}
	
		/// <summary>
		/// The session id lives in memory only. It has no dirty flag and SaveDbNetData does not
		/// write it.
		/// </summary>
		public string GetSessionId()
		{
				return m_session_id;	
		}

		public void SetSessionId(string session_id)
		{
				m_session_id = session_id;	
		}

	//---------------------------------------------------------
	// User
	//---------------------------------------------------------
	public string GetAppVersion()
	{
		return m_app_version;
	}
	public string GetUserKey()
	{
		return m_user_key;
	}
	public void SetUserKey(string user_key)
	{
		// Raising the flag makes the next SaveDbNetData rewrite the net_data row. The other two
		// identity setters below do the same.
		m_net_data_modified = true;
		m_user_key = user_key;
	}

	public string GetPlayerId()
	{
		return m_player_id;
	}
	public void SetPlayerId(string player_id)
	{
		m_net_data_modified = true;
		m_player_id = player_id;
	}

	public string GetInstallDateTime()
	{
		return m_install_date_time;
	}
	public void SetInstallDateTime(string install_date_time)
	{
		m_net_data_modified = true;
		m_install_date_time = install_date_time;
	}

	//---------------------------------------------------------
	// Time
	//---------------------------------------------------------
	public void SetSnapshotClientTime()
	{
		// Called alone, this restarts elapsed-time counting from the old server snapshot. Example:
		// snapshot 10:00 with 5 minutes elapsed presumes 10:05; after this call it presumes 10:00
		// again.
		m_snapshot_client_time = AppApplicationManager.GetSinceStartUpTimeTicks();
	}
	public void SetSnapshotServerTime(DateTime snapshot_server_time)
	{
		// The client ticks are taken in the same call, so both values describe one instant.
		m_snapshot_server_time = snapshot_server_time;
		SetSnapshotClientTime();
	}
	public DateTime GetSnapshotServerTime()
	{
		return m_snapshot_server_time;
	}
	public DateTime GetPresumedServerTime()
	{
		// Adds the ticks elapsed since the snapshot to the server time. Example: server 12:00:00
		// at client ticks 5,000,000,000; at ticks 5,600,000,000 the difference of 600,000,000
		// ticks is 60 s, giving 12:01:00.
		return new DateTime(m_snapshot_server_time.Ticks + (AppApplicationManager.GetSinceStartUpTimeTicks() - m_snapshot_client_time));
	}

	public void ResetTimeForDayChange()
	{
		// Moves the reference to the presumed current server time, so IsDayChanged reports false
		// until the next boundary after this moment.
		m_time_for_day_change = GetPresumedServerTime();
	}
	public bool IsDayChanged()
	{
		bool result = false;
		// The constant is read on every call, so a change to it applies to the next check.
		int origin_time = AppConstContainer.GetInstance().GetConstIntValue("origin_time");
		// Builds the reset boundary on the reference day at hour "origin_time", on the hour. The
		// constant must lie in 0..23 or the DateTime constructor throws.
		DateTime originDateTime = new DateTime(m_time_for_day_change.Year, 
		                                       m_time_for_day_change.Month, 
		                                       m_time_for_day_change.Day, 
		                                       origin_time, 
		                                       0, 
		                                       0);
		// A reference at or past today's boundary moves the boundary to tomorrow. Example:
		// origin_time 4, reference 05:10:00 gives a boundary of 04:00:00, which is earlier, so the
		// day changes at 04:00:00 next day.
		if (originDateTime <= m_time_for_day_change)
		{
			originDateTime = originDateTime.AddDays(1.0);
		}
		// Example: origin_time 4 and reference 02:00 give a boundary of 04:00 the same day; a
		// presumed time of 04:00:00 exactly already returns true.
		DateTime presumedServerTime = GetPresumedServerTime();
		if (presumedServerTime >= originDateTime)
		{
			result = true;
		}
		return result;
	}

	public void SetTableDate1(string table_name, string update_date)
	{
		m_table_date_dict1_modified = true;
		// Overwrites any earlier date for the same table name. The whole map is rewritten on the
		// next save.
		m_table_date_dict1[table_name] = update_date;
	}
	public void ClearTableDate1()
	{
		m_table_date_dict1_modified = true;
		m_table_date_dict1.Clear();
	}
	/// <summary>
	/// Returns null when no date is stored for the name.
	/// </summary>
	public string GetTableDate1(string table_name)
	{
		if (m_table_date_dict1.ContainsKey(table_name)){
			return m_table_date_dict1[table_name];
		}
		return null;
	}
	/// <summary>
	/// Returns the live dictionary. Edits made through it do not raise the dirty flag, so they are
	/// saved only when some setter or clear raises it.
	/// </summary>
	public Dictionary<string, string> GetTableDateDict1()
	{
		return m_table_date_dict1;
	}
	public void SetTableDate2(string table_name, string update_date)
	{
		m_table_date_dict2_modified = true;
		m_table_date_dict2[table_name] = update_date;
	}
	public void ClearTableDate2()
	{
		m_table_date_dict2_modified = true;
		m_table_date_dict2.Clear();
	}
	public string GetTableDate2(string table_name)
	{
		if (m_table_date_dict2.ContainsKey(table_name)){
			return m_table_date_dict2[table_name];
		}
		return null;
	}
	public Dictionary<string, string> GetTableDateDict2()
	{
		return m_table_date_dict2;
	}
	public void SetUserTableDate(string table_name, string update_date)
	{
		m_user_table_date_dict_modified = true;
		m_user_table_date_dict[table_name] = update_date;
	}
	public void ClearUserTableDate()
	{
		m_user_table_date_dict_modified = true;
		m_user_table_date_dict.Clear();
	}
	public string GetUserTableDate(string table_name)
	{
		if (m_user_table_date_dict.ContainsKey(table_name)){
			return m_user_table_date_dict[table_name];
		}
		return null;
	}
	public Dictionary<string, string> GetUserTableDateDict()
	{
		return m_user_table_date_dict;
	}
	public string GetLatestUserTableDate()
	{
		// Returns the greatest value by culture-sensitive string comparison, starting from this
		// floor. An empty map, or one whose values all sort at or below the floor, returns the
		// floor. Text order matches time order only for fixed-width, year-first strings like the
		// floor.
		string min_date = "1970-01-01 00:00:00";
		foreach(KeyValuePair<string, string> pair in m_user_table_date_dict){
			string user_table_date = pair.Value;
			if (min_date.CompareTo(user_table_date) < 0){
				min_date = user_table_date;
			}
		}
		return min_date;
	}
	/// <summary>
	/// サーバの最終更新リスト(テーブル名→最終更新日時)をユーザテーブルの更新日時に入れる.
	/// ユーザテーブル(AppRequestUserTables)でない名前は入れない.
	/// </summary>
	public void SetLastModifiedDateMap(aeJsonData last_update_date_map)
	{
		// Only sets entries and never removes any, so a stored date for a table missing from the
		// incoming map is kept.
		foreach (string table_name in last_update_date_map.GetKeyList())
		{
			if (!AppRequestUserTables.GetUserTableDict().ContainsKey(table_name))
			{
				continue;
			}
			string date = AppDataUtil.GetStringValue(last_update_date_map, table_name, AppDataConst.eMustExists.False);
			// Each kept date passes through CorrectDatetimeFormat before storing. SetUserTableDate
			// raises the user-table dirty flag.
			SetUserTableDate(table_name, AppDataUtil.CorrectDatetimeFormat(date));
		}
	}

	//---------------------------------------------------------
	// Means of payment
	//---------------------------------------------------------
	public void SetPurchasingState(int purchasing_state)
	{
		// Stores any int without checking it against the Purchasing values.
		m_purchasing_state_modified = true;
		m_purchasing_state = purchasing_state;
	}
	public int GetPurchasingState()
	{
		return m_purchasing_state;
	}
	public void AddPurchasingProductKey(string purchasing_product_key)
	{
		// The flag is raised even when nothing is added, so a duplicate or null key still makes
		// the next save rewrite the purchasing row.
		m_purchasing_state_modified = true;
		// Check whether the already purchasing products exist
		bool exist_same_key = false;
		foreach(string loop_key in m_purchasing_product_key_list){
			if (loop_key.Equals(purchasing_product_key)){
				exist_same_key = true;
				break;
			}
		}
		// Add products when the same purchasing products do not exist.
		if ((!exist_same_key) && (purchasing_product_key != null)){
			string product_name = purchasing_product_key;
			// The display name comes from the first matching shop master row. When no row matches,
			// the key itself is stored as its name.
			List<AppShopMasterData> list = AppDataUtil.QueryShopMasterDataList(-1, purchasing_product_key, true);
			if (list.Count > 0){
				AppShopMasterData appShopMasterData = list[0];
				product_name = appShopMasterData.GetName();
			}
			// Both lists grow together so their indices stay aligned.
			m_purchasing_product_key_list.Add(purchasing_product_key);
			m_purchasing_product_name_list.Add(product_name);
		}
	}
	public void RemovePurchasingProductKey(string purchasing_product_key)
	{
		// Scans from the end and removes only the last matching key together with the name at the
		// same index. A key that is not found changes nothing but still marks the group dirty.
		m_purchasing_state_modified = true;
		// Erase the products sold
		for (int index = m_purchasing_product_key_list.Count - 1; index >= 0; index--){
			string loop_key = m_purchasing_product_key_list[index];
			if (loop_key.Equals(purchasing_product_key)){
				m_purchasing_product_key_list.RemoveAt(index);
				m_purchasing_product_name_list.RemoveAt(index);
				break;
			}
		}
	}
	/// <summary>
	/// Returns the live list. Edits made through it raise no dirty flag.
	/// </summary>
	public List<string> GetPurchasingProductKeyList()
	{
		return m_purchasing_product_key_list;
	}
	public List<string> GetPurchasingProductNameList()
	{
		return m_purchasing_product_name_list;
	}
	
	//---------------------------------------------------------
	public void AddTmpPurchaseList(OnePF.Purchase purchase)
	{
		m_tmp_purchase_list_modified = true;
		m_tmp_purchase_list.Add(purchase);
	}
	public void SetTmpPurchaseListModified()
	{
		// Lets callers that edited the list from GetTmpPurchaseList directly mark it for saving,
		// since such edits raise no flag themselves.
		m_tmp_purchase_list_modified = true;
	}
	public List<OnePF.Purchase> GetTmpPurchaseList()
	{
		return m_tmp_purchase_list;
	}

	//---------------------------------------------------------
	public void AddTmpPurchase2List(OnePF.Purchase purchase)
	{
		m_tmp_purchase2_list_modified = true;
		m_tmp_purchase2_list.Add(purchase);
	}
	public void SetTmpPurchase2ListModified()
	{
		// Same as SetTmpPurchaseListModified, for the second list.
		m_tmp_purchase2_list_modified = true;
	}
	public List<OnePF.Purchase> GetTmpPurchase2List()
	{
		return m_tmp_purchase2_list;
	}
	

	//---------------------------------------------------------
	// Local DB Net Data
	//---------------------------------------------------------
	public void SaveDbNetData()
	{
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		// The net_data row is written only when its flag is set. Each group save that follows
		// checks its own flag.
		if(m_net_data_modified){
			aeJsonData table_data_list = aeJsonData.NewArrayJsonData();
			// Network
			aeJsonData json_data = aeJsonData.NewObjectJsonData();
			// The id is fixed, so every save writes the same single row.
			json_data["id"] = 1; // fixed
			AppDataUtil.SetStringValue(json_data, "user_key", m_user_key);
			AppDataUtil.SetStringValue(json_data, "player_id", m_player_id);
			AppDataUtil.SetStringValue(json_data, "install_date_time", m_install_date_time);
			table_data_list.Add(json_data);
			// EndTransaction runs even if the import throws. The exception then propagates, and
			// the flag below stays set, so a later save tries again.
			try{
				local_db_manager.BeginTransaction();
				local_db_manager.ImportJsonData("net_data", table_data_list, false);
			}finally{
				local_db_manager.EndTransaction();
			}
			m_net_data_modified = false;
		}
		SaveTableDate1Master();
		SaveTableDate2Master();
		SaveUserTableDateMaster();
		SavePurchasingData();
		SaveTmpPurchaseMaster();
		SaveTmpPurchase2Master();
	}
	public bool LoadDbNetData()
	{
		bool result = true;
		// This check only skips work while the flag is true. Nothing in this method sets it.
		if (m_already_loaded)
		{
			return result;
		}
		// The flag is cleared before reading, so loaded values count as already saved. If the read
		// fails, the current in-memory identity values stay and are also treated as clean.
		m_net_data_modified = false;
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		DataTable dataTable;
		try
		{
			// A SqliteException from the select is treated the same as an empty table.
			dataTable = local_db_manager.Select(null, "net_data", null, null, null);
		}
		catch (SqliteException)
		{
			dataTable = null;
		}
		if ((dataTable != null) && (dataTable.Rows.Count > 0))
		{
			DataRow row = dataTable.Rows[0];
			// Network
			m_user_key = AppDataUtil.GetStringValue(row, "user_key", AppDataConst.eMustExists.False);
			m_player_id = AppDataUtil.GetStringValue(row, "player_id", AppDataConst.eMustExists.False);
			m_install_date_time = AppDataUtil.GetStringValue(row, "install_date_time", AppDataConst.eMustExists.False);
		}
		else
		{
			result = false;
		}
		// Every group is loaded whatever the earlier results, so one unreadable table does not
		// stop the rest from loading.
		if (!LoadTableDate1Master())
		{
			result = false;
		}
		if (!LoadTableDate2Master())
		{
			result = false;
		}
		if (!LoadUserTableDateMaster())
		{
			result = false;
		}
		if (!LoadPurchasingData())
		{
			result = false;
		}
		if (!LoadTmpPurchaseMaster())
		{
			result = false;
		}
		if (!LoadTmpPurchase2Master())
		{
			result = false;
		}
		return result;
	}
	
	//---------------------------------------------------------
	// Local DB MasterData
	//---------------------------------------------------------
	private void SaveTableDate1Master()
	{
		// A clean map is not written. When dirty, the whole map is rewritten with ids 0..n-1 in
		// dictionary enumeration order, so an id is only a position and not a stable key for a
		// table name.
		if (!m_table_date_dict1_modified)
		{
			return;
		}
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		aeJsonData table_data_list = aeJsonData.NewArrayJsonData();
		int id = 0;
		foreach (KeyValuePair<string, string> pair in m_table_date_dict1)
		{
			string key = pair.Key;
			string value = pair.Value;
			aeJsonData json_data = aeJsonData.NewObjectJsonData();
			AppDataUtil.SetIntValue(json_data, "id", id);
			AppDataUtil.SetStringValue(json_data, "table_name", key);
			AppDataUtil.SetStringValue(json_data, "update_date", value);
			table_data_list.Add(json_data);
			id++;
		}
		try
		{
			local_db_manager.BeginTransaction();
			local_db_manager.ImportJsonData("table_date1", table_data_list, false);
		}
		finally
		{
			local_db_manager.EndTransaction();
		}
		m_table_date_dict1_modified = false;
	}
	private bool LoadTableDate1Master()
	{
		bool result = true;
		// The map is cleared even when the query fails, so a failed load leaves it empty and
		// marked clean.
		m_table_date_dict1_modified = false;
		List<AppTableDateMasterData> list;
		try
		{
			list = AppDataUtil.QueryTableDateMasterDataList("table_date1", -1, null);
		}
		catch (SqliteException)
		{
			list = null;
		}
		m_table_date_dict1.Clear();
		if (list != null)
		{
			foreach (AppTableDateMasterData appTableDateMasterData in list)
			{
				string tableName = appTableDateMasterData.GetTableName();
				string updateDate = appTableDateMasterData.GetUpdateDate();
				m_table_date_dict1[tableName] = updateDate;
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	//---------------------------------------------------------
	private void SaveTableDate2Master()
	{
		// Same scheme as SaveTableDate1Master, writing to table_date2.
		if (!m_table_date_dict2_modified)
		{
			return;
		}
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		aeJsonData table_data_list = aeJsonData.NewArrayJsonData();
		int id = 0;
		foreach (KeyValuePair<string, string> pair in m_table_date_dict2)
		{
			string key = pair.Key;
			string value = pair.Value;
			aeJsonData json_data = aeJsonData.NewObjectJsonData();
			AppDataUtil.SetIntValue(json_data, "id", id);
			AppDataUtil.SetStringValue(json_data, "table_name", key);
			AppDataUtil.SetStringValue(json_data, "update_date", value);
			table_data_list.Add(json_data);
			id++;
		}
		try
		{
			local_db_manager.BeginTransaction();
			local_db_manager.ImportJsonData("table_date2", table_data_list, false);
		}
		finally
		{
			local_db_manager.EndTransaction();
		}
		m_table_date_dict2_modified = false;
	}
	private bool LoadTableDate2Master()
	{
		bool result = true;
		// Same as LoadTableDate1Master, reading from table_date2.
		m_table_date_dict2_modified = false;
		List<AppTableDateMasterData> list;
		try
		{
			list = AppDataUtil.QueryTableDateMasterDataList("table_date2", -1, null);
		}
		catch (SqliteException)
		{
			list = null;
		}
		m_table_date_dict2.Clear();
		if (list != null)
		{
			foreach (AppTableDateMasterData appTableDateMasterData in list)
			{
				string tableName = appTableDateMasterData.GetTableName();
				string updateDate = appTableDateMasterData.GetUpdateDate();
				m_table_date_dict2[tableName] = updateDate;
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	//---------------------------------------------------------
	private void SaveUserTableDateMaster()
	{
		// Same scheme as SaveTableDate1Master, writing to user_table_date.
		if (!m_user_table_date_dict_modified)
		{
			return;
		}
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		aeJsonData table_data_list = aeJsonData.NewArrayJsonData();
		int id = 0;
		foreach (KeyValuePair<string, string> pair in m_user_table_date_dict)
		{
			string key = pair.Key;
			string value = pair.Value;
			aeJsonData json_data = aeJsonData.NewObjectJsonData();
			AppDataUtil.SetIntValue(json_data, "id", id);
			AppDataUtil.SetStringValue(json_data, "table_name", key);
			AppDataUtil.SetStringValue(json_data, "update_date", value);
			table_data_list.Add(json_data);
			id++;
		}
		try
		{
			local_db_manager.BeginTransaction();
			local_db_manager.ImportJsonData("user_table_date", table_data_list, false);
		}
		finally
		{
			local_db_manager.EndTransaction();
		}
		m_user_table_date_dict_modified = false;
	}
	private bool LoadUserTableDateMaster()
	{
		bool result = true;
		m_user_table_date_dict_modified = false;
		List<AppTableDateMasterData> list;
		try
		{
			// The user-table query takes no table name, unlike the two table_date queries.
			list = AppDataUtil.QueryUserTableDateMasterDataList(-1, null);
		}
		catch (SqliteException)
		{
			list = null;
		}
		m_user_table_date_dict.Clear();
		if (list != null)
		{
			foreach (AppTableDateMasterData appTableDateMasterData in list)
			{
				string tableName = appTableDateMasterData.GetTableName();
				string updateDate = appTableDateMasterData.GetUpdateDate();
				m_user_table_date_dict[tableName] = updateDate;
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	//---------------------------------------------------------
	private void SavePurchasingData()
	{
		if (!m_purchasing_state_modified)
		{
			return;
		}
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		aeJsonData table_data_list = aeJsonData.NewArrayJsonData();
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		// The id is fixed, so the purchasing data always occupies one row.
		json_data["id"] = 1;
		AppDataUtil.SetIntValue(json_data, "purchasing_state", m_purchasing_state);
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < m_purchasing_product_key_list.Count; i++)
		{
			if (i > 0)
			{
				stringBuilder.Append(",");
			}
			// Each key is UTF-8 encoded and then Base64 encoded before the keys are joined with
			// commas. The Base64 alphabet has no comma, so keys that contain commas still split
			// back correctly. Example: "a,b" becomes "YSxi".
			byte[] bytes = Encoding.UTF8.GetBytes(m_purchasing_product_key_list[i]);
			string value = Convert.ToBase64String(bytes);
			stringBuilder.Append(value);
		}
		AppDataUtil.SetStringValue(json_data, "purchasing_product_keys", stringBuilder.ToString());
		// Names are encoded the same way, so their order matches the keys.
		StringBuilder stringBuilder2 = new StringBuilder();
		for (int i = 0; i < m_purchasing_product_name_list.Count; i++)
		{
			if (i > 0)
			{
				stringBuilder2.Append(",");
			}
			byte[] bytes2 = Encoding.UTF8.GetBytes(m_purchasing_product_name_list[i]);
			string value2 = Convert.ToBase64String(bytes2);
			stringBuilder2.Append(value2);
		}
		AppDataUtil.SetStringValue(json_data, "purchasing_product_names", stringBuilder2.ToString());
		table_data_list.Add(json_data);
		try
		{
			local_db_manager.BeginTransaction();
			local_db_manager.ImportJsonData("purchasing_data", table_data_list, false);
		}
		finally
		{
			local_db_manager.EndTransaction();
		}
		m_purchasing_state_modified = false;
	}
	private bool LoadPurchasingData()
	{
		bool result = true;
		m_purchasing_state_modified = false;
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		DataTable dataTable;
		try
		{
			dataTable = local_db_manager.Select(null, "purchasing_data", null, null, null);
		}
		catch (SqliteException)
		{
			dataTable = null;
		}
		if ((dataTable != null) && (dataTable.Rows.Count > 0))
		{
			DataRow row = dataTable.Rows[0];
			m_purchasing_state = AppDataUtil.GetIntValue(row, "purchasing_state", AppDataConst.eMustExists.False);
			string stringValue = AppDataUtil.GetStringValue(row, "purchasing_product_keys", AppDataConst.eMustExists.False);
			// An empty stored string splits into one empty element, which the length check skips,
			// so an empty list loads back as an empty list.
			string[] array = stringValue.Split(new char[]{
				','
			});
			// The lists are replaced only when a row exists. With no row they keep their current
			// contents and the method returns false.
			m_purchasing_product_key_list.Clear();
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				string stringValue2 = array2[i];
				if (stringValue2.Length > 0)
				{
					// Malformed Base64 throws FormatException, which is not caught here.
					byte[] bytes = Convert.FromBase64String(stringValue2);
					m_purchasing_product_key_list.Add(Encoding.UTF8.GetString(bytes));
				}
			}
			string stringValue3 = AppDataUtil.GetStringValue(row, "purchasing_product_names", AppDataConst.eMustExists.False);
			string[] array3 = stringValue3.Split(new char[]{
				','
			});
			m_purchasing_product_name_list.Clear();
			string[] array4 = array3;
			for (int i = 0; i < array4.Length; i++)
			{
				string stringValue4 = array4[i];
				if (stringValue4.Length > 0)
				{
					byte[] bytes2 = Convert.FromBase64String(stringValue4);
					m_purchasing_product_name_list.Add(Encoding.UTF8.GetString(bytes2));
				}
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	//---------------------------------------------------------
	private void SaveTmpPurchaseMaster()
	{
		if (!m_tmp_purchase_list_modified)
		{
			return;
		}
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		aeJsonData table_data_list = aeJsonData.NewArrayJsonData();
		int id = 0;
		// Each purchase is stored as its Serialize() string, with ids that are positions in the
		// list.
		foreach (OnePF.Purchase purchase in m_tmp_purchase_list)
		{
			aeJsonData json_data = aeJsonData.NewObjectJsonData();
			AppDataUtil.SetIntValue(json_data, "id", id);
			AppDataUtil.SetStringValue(json_data, "purchase", purchase.Serialize());
			table_data_list.Add(json_data);
			id++;
		}
		try
		{
			local_db_manager.BeginTransaction();
			local_db_manager.ImportJsonData("tmp_purchase", table_data_list, false);
		}
		finally
		{
			local_db_manager.EndTransaction();
		}
		m_tmp_purchase_list_modified = false;
	}
	private bool LoadTmpPurchaseMaster()
	{
		bool result = true;
		m_tmp_purchase_list_modified = false;
		// The list stays null if the select throws a SqliteException, which makes the result
		// false. Rows are collected separately, so the member list is replaced only after reading.
		List<OnePF.Purchase> list = null;
		try
		{
			aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
			DataTable dataTable = local_db_manager.Select(null, "tmp_purchase", null, null, null);
			list = new List<OnePF.Purchase>();
			foreach (DataRow dataRow in dataTable.Rows)
			{
				// Each row must have a purchase value, which is rebuilt into a purchase object
				// through the constructor that takes the serialized string.
				string stringValue = AppDataUtil.GetStringValue(dataRow, "purchase", AppDataConst.eMustExists.True);
				list.Add(new OnePF.Purchase(stringValue));
			}
		}
		catch (SqliteException)
		{
		}
		// Cleared even on failure, so a failed load leaves no pending purchases in memory.
		m_tmp_purchase_list.Clear();
		if (list != null)
		{
			foreach (OnePF.Purchase purchase in list)
			{
				m_tmp_purchase_list.Add(purchase);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	//---------------------------------------------------------
	private void SaveTmpPurchase2Master()
	{
		// Same scheme as SaveTmpPurchaseMaster, writing to tmp_purchase2.
		if (!m_tmp_purchase2_list_modified)
		{
			return;
		}
		aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
		aeJsonData table_data_list = aeJsonData.NewArrayJsonData();
		int id = 0;
		foreach (OnePF.Purchase purchase in m_tmp_purchase2_list)
		{
			aeJsonData json_data = aeJsonData.NewObjectJsonData();
			AppDataUtil.SetIntValue(json_data, "id", id);
			AppDataUtil.SetStringValue(json_data, "purchase", purchase.Serialize());
			table_data_list.Add(json_data);
			id++;
		}
		try
		{
			local_db_manager.BeginTransaction();
			local_db_manager.ImportJsonData("tmp_purchase2", table_data_list, false);
		}
		finally
		{
			local_db_manager.EndTransaction();
		}
		m_tmp_purchase2_list_modified = false;
	}
	private bool LoadTmpPurchase2Master()
	{
		bool result = true;
		// Same as LoadTmpPurchaseMaster, reading from tmp_purchase2.
		m_tmp_purchase2_list_modified = false;
		List<OnePF.Purchase> list = null;
		try
		{
			aeLocalDb.aeLocalDbManager local_db_manager = aeLocalDb.aeLocalDbManager.GetInstance();
			DataTable dataTable = local_db_manager.Select(null, "tmp_purchase2", null, null, null);
			list = new List<OnePF.Purchase>();
			foreach (DataRow dataRow in dataTable.Rows)
			{
				string stringValue = AppDataUtil.GetStringValue(dataRow, "purchase", AppDataConst.eMustExists.True);
				list.Add(new OnePF.Purchase(stringValue));
			}
		}
		catch (SqliteException)
		{
		}
		m_tmp_purchase2_list.Clear();
		if (list != null)
		{
			foreach (OnePF.Purchase purchase in list)
			{
				m_tmp_purchase2_list.Add(purchase);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}
}
