using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using aeJson;
using aeLocalDb;
using aeCryptography;
using aeRandom;



/// <summary>
/// Holds no per-instance data; all queries and helpers are static and are called through the class
/// name, while the constructor and Dispose only take part in the aeBase lifecycle.
/// </summary>
public class AppDataUtil : aeBase
{
	public AppDataUtil() : base()
	{
	}
	
	/// <summary>
	/// Calls Clear first and the aeBase Dispose second, so anything added to Clear runs before the
	/// base teardown.
	/// </summary>
	public override void Dispose()
	{
		Clear();
		
		base.Dispose();
	}
	
	/// <summary>
	/// Dispose also calls this, so anything placed here must tolerate a second run when a caller
	/// clears and then disposes the same instance.
	/// </summary>
	public void Clear()
	{
	}
	
	
	//「秘密の文字列」を複合化するための鍵
	static string TEXTK = "AES_KEY_16_BYTES";

	//秘密の文字列を複合化する初期ベクトル
	static byte[] TEXTIV = new byte[16];
	
	
	/// <summary>
	/// Looks up the scheme row whose tablename equals the argument and hands back the raw DataRow,
	/// not a parsed object; null when there is no match, and the first row Select returns when
	/// several match.
	/// </summary>
	public static DataRow QuerySchemeData( string tablename )
	{
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		// Text placeholders sit inside single quotes in the condition, as with every string
		// parameter in this file, while integer placeholders are written bare; a new text filter
		// should follow the same form.
		select_query = "tablename=':tablename'";
		query_params[":tablename"] = tablename;
		
		DataTable dt = local_db_manager.Select(null, "scheme", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		return dt.Rows[0];
	}
	
	
	// 世界観マスタデータ取得
	public static List<AppTableDateMasterData> QueryTableDateMasterDataList(
		string use_table,
		int table_date_id = -1, string table_name = null
		)
	{
		// Reads whatever table use_table names, so one parser, AppTableDateMasterData, serves any
		// table with this row layout; with both filters left at their defaults the condition
		// string is empty.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppTableDateMasterData> result_list = new List<AppTableDateMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		// -1 is the "no id filter" marker, so a row whose id really is -1 cannot be asked for
		// through this parameter.
		if(table_date_id != -1) {
			// ConcatAnd inserts " AND " only once the builder holds text, so either filter may be
			// used alone; with both the text becomes id=:table_date_id AND
			// table_name=':table_name'.
			ConcatAnd(select_query, "id=:table_date_id");
			query_params[":table_date_id"] = table_date_id;
		}
		if(table_name != null) {
			ConcatAnd(select_query, "table_name=':table_name'");
			query_params[":table_name"] = table_name;
		}

		DataTable dt = local_db_manager.Select(null, use_table, select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppTableDateMasterData tmp_data = new AppTableDateMasterData();
			
			// A fresh object is built per row, so the returned list never shares one instance
			// between two rows.
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// 世界観マスタデータ取得
	public static List<AppTableDateMasterData> QueryUserTableDateMasterDataList(
		int user_table_date_id = -1, string table_name = null
		)
	{
		// Same filters and parsing as QueryTableDateMasterDataList but fixed to the
		// user_table_date table, with its own placeholder name for the id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppTableDateMasterData> result_list = new List<AppTableDateMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(user_table_date_id != -1) {
			ConcatAnd(select_query, "id=:user_table_date_id");
			query_params[":user_table_date_id"] = user_table_date_id;
		}
		if(table_name != null) {
			ConcatAnd(select_query, "table_name=':table_name'");
			query_params[":table_name"] = table_name;
		}
		
		DataTable dt = local_db_manager.Select(null, "user_table_date", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppTableDateMasterData tmp_data = new AppTableDateMasterData();
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// クエストチャプターマスタデータ取得
	public static List<AppQuestChMasterData> QueryQuestChMasterDataList(
		int quest_ch_id = -1, int[] quest_types = null
		)
	{
		// Filters chapters by id and by a set of quest types, and returns them newest id first.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppQuestChMasterData> result_list = new List<AppQuestChMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(quest_ch_id != -1) {
			ConcatAnd(select_query, "id=:quest_ch_id");
			query_params[":quest_ch_id"] = quest_ch_id;
		}
		// A null or empty quest_types array adds no type filter at all; it does not mean "match no
		// types".
		if(quest_types != null && quest_types.Length > 0) {
			// ConcatAnd is bypassed because the OR list has to be joined as one unit; the explicit
			// " AND " here, followed by the opening parenthesis, keeps that group apart from the
			// id test.
			if(select_query.Length > 0) {
				select_query.Append(" AND ");
			}
			int loop_cnt = 0;
			// The parentheses keep the OR list together: with id 7 and types {1, 3} the text is
			// id=:quest_ch_id AND (quest_type=:quest_type1 OR quest_type=:quest_type2), so the id
			// test applies to both types rather than only the first.
			select_query.Append("(");
			foreach(int wk_quest_type in quest_types) {
				loop_cnt++;
				// Keys are numbered by position from 1, so a repeated type value still gets its
				// own placeholder and no entry in query_params is overwritten.
				string wk_query_par_key = ":quest_type" + loop_cnt.ToString();
				if(loop_cnt > 1) {
					select_query.Append(" OR ");
				}
				select_query.Append("quest_type=");
				select_query.Append(wk_query_par_key);
				query_params[wk_query_par_key] = wk_quest_type;
			}
			select_query.Append(")");
		}

		StringBuilder order_query = new StringBuilder();
		// order_query starts empty, so ConcatAnd just appends the text and no " AND " is added;
		// the leading space is carried into the ordering clause as written.
		ConcatAnd(order_query, " order by id desc");

		DataTable dt = local_db_manager.Select(null, "quest_ch", select_query.ToString(), order_query.ToString(), query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppQuestChMasterData tmp_data = new AppQuestChMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// クエストチャプターマスタデータ取得
	public static AppQuestChMasterData QueryQuestChMasterData(int quest_ch_id)
	{
		// Fetches one chapter by id and, only for quest type 5, attaches the GRLA quest row that
		// is active for the current player at the presumed server time.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:quest_ch_id";
		query_params[":quest_ch_id"] = quest_ch_id;
		
		DataTable dt = local_db_manager.Select(null, "quest_ch", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppQuestChMasterData result_data = new AppQuestChMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		// クエストが特殊クエストの場合に、GRLAの対応付けを行う
		if(result_data.GetQuestType() == 5) {
			// プレイヤーマスタから実行スケジュールグループを取得する
			string player_id = AppApplicationManager.GetUserDataInstance().GetPlayerId();
			
			// サーバー時刻を取得
			DateTime dt_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
			
			// The group comes from one character of the player id and from which 7-day period the
			// server time falls in, so the row attached to the same chapter can differ from one
			// call to the next.
			int grla_sche_group = GetGrlaScheGroup(player_id, dt_time);
			
			// One dt_time value feeds both the group calculation and the time-window query, so
			// both look at the same instant.
			AppGrlaQuestMasterData grla_quest_data = QueryGrlaQuestMasterData(grla_sche_group, quest_ch_id, dt_time);
			
			// grla_quest_data is null when no schedule row matches and is attached as null;
			// chapters of other types skip this block and get nothing attached here.
			result_data.SetGrlaQuestMasterData(grla_quest_data);
		}

		return result_data;
	}

	
	// クエストマスタデータ取得
	public static List<AppQuestMasterData> QueryQuestMasterDataList(
		int quest_id = -1, int quest_type = -1, int quest_ch_id = -1
		)
	{
		// Up to three independent filters joined with AND; quest_ch_id 12 on its own gives
		// quest_ch_id=:quest_ch_id, while quest_id 3 with quest_type 2 gives id=:quest_id AND
		// quest_type=:quest_type.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppQuestMasterData> result_list = new List<AppQuestMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(quest_id != -1) {
			ConcatAnd(select_query, "id=:quest_id");
			query_params[":quest_id"] = quest_id;
		}
		if(quest_type != -1) {
			ConcatAnd(select_query, "quest_type=:quest_type");
			query_params[":quest_type"] = quest_type;
		}
		if(quest_ch_id != -1) {
			ConcatAnd(select_query, "quest_ch_id=:quest_ch_id");
			query_params[":quest_ch_id"] = quest_ch_id;
		}
		
		DataTable dt = local_db_manager.Select(null, "quest", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppQuestMasterData tmp_data = new AppQuestMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// クエストマスタデータ取得
	public static AppQuestMasterData QueryQuestMasterData(int quest_id)
	{
		// Returns the quest with this id or null; the other single-id lookups in this file follow
		// the same shape of one condition, first row, one parsed object.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:quest_id";
		query_params[":quest_id"] = quest_id;
		
		DataTable dt = local_db_manager.Select(null, "quest", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppQuestMasterData result_data = new AppQuestMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// GRLAクエストマスタデータ取得
	public static AppGrlaQuestMasterData QueryGrlaQuestMasterData(
		int grla_sched_group, int quest_ch_id, DateTime dt_time
		)
	{
		// Finds the GRLA quest row for a schedule group and chapter whose weekday, time-of-day
		// range and validity period all contain dt_time.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		// 時刻条件を設定（外側で呼ぶ際にGMT設定しておくこと）
		int wday = (int)dt_time.DayOfWeek + 1;
		// DayOfWeek runs from 0 for Sunday to 6 for Saturday, so wday above is 1 to 7, e.g. a
		// Wednesday (3) gives 4. Times are written as fixed-width, zero-padded text, so text
		// comparison orders them the same way as the times themselves: "09:05:00" sorts before
		// "17:30:00".
		string str_time = dt_time.ToString("yyyy-MM-dd HH:mm:ss");
		string str_hms = dt_time.ToString("HH:mm:ss");

		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		// All six conditions must hold: group, chapter, weekday, time of day between hms_start and
		// hms_end inclusive, and the full timestamp between valid_date_start and valid_date_end
		// inclusive.
		ConcatAnd(select_query, "grla_sched_group=:grla_sched_group");
		query_params[":grla_sched_group"] = grla_sched_group;
		ConcatAnd(select_query, "quest_ch_id=:quest_ch_id");
		query_params[":quest_ch_id"] = quest_ch_id;
		ConcatAnd(select_query, "wday=:wday");
		query_params[":wday"] = wday;
		ConcatAnd(select_query, "hms_start<=':str_hms'");
		ConcatAnd(select_query, "hms_end>=':str_hms'");
		// :str_hms is set once and serves both bounds; two placeholders in the text share this
		// single dictionary entry, and :str_time below works the same way.
		query_params[":str_hms"] = str_hms;
		ConcatAnd(select_query, "valid_date_start<=':str_time'");
		ConcatAnd(select_query, "valid_date_end>=':str_time'");
		query_params[":str_time"] = str_time;

		DataTable dt = local_db_manager.Select(null, "grla_quest", select_query.ToString(), null, query_params);
		
		// When windows overlap and several rows qualify, the first row Select returns is used,
		// since no ordering is requested.
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppGrlaQuestMasterData result_data = new AppGrlaQuestMasterData();
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// GRLA用の実行スケジュールグループの取得
	public static int GetGrlaScheGroup(string player_id, DateTime dt_time)
	{
		// -1 is kept and returned for a player id shorter than 4 characters;
		// QueryQuestChMasterData passes it on unchanged as the group to match.
		int grla_sche_group = -1;
		// Worked example: id "123456" takes the character at index 2, "3", so wk_pre_group is 3; a
		// time 19000 whole days after the epoch constant gives 19000 / 7 = 2714; (3 + 2714) % 5 =
		// 2.
		if(player_id.Length >= 4) {
			// プレイヤーIDの下から4桁目を使う
			int wk_pre_group = ((player_id.Substring(player_id.Length-4, 1)).ToCharArray())[0] - '0';
			// サーバー時刻から日数を取得
			TimeSpan tmp_ts = dt_time - AppDataConst.UNIX_EPOCH_DATETIME;
			// TimeSpan.Days is the whole-day part only, so the period count moves on only after
			// full days; for a digit character and a time after the epoch constant the group steps
			// once every 7 days and stays within 0 to 4.
			int tmp_days = tmp_ts.Days;
			// 7日ごとに1グループインクリメントする
			int wk_period_group = tmp_days / 7;

			// 足して5で割った余り
			grla_sche_group = (wk_pre_group + wk_period_group) % 5;
		}
		return grla_sche_group;
	}


	// ユニットマスタデータ取得
	public static List<AppUnitMasterData> QueryUnitMasterDataList(
		int unit_id = -1, int rarity = -1
		)
	{
		// Unit rows are cast to IDictionary before UnserializeFrom, as are the food, piece and
		// ability rows in their own query methods.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppUnitMasterData> result_list = new List<AppUnitMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(unit_id != -1) {
			ConcatAnd(select_query, "id=:unit_id");
			query_params[":unit_id"] = unit_id;
		}
		if(rarity != -1) {
			ConcatAnd(select_query, "rarity=:rarity");
			query_params[":rarity"] = rarity;
		}
		
		DataTable dt = local_db_manager.Select(null, "unit", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppUnitMasterData tmp_data = new AppUnitMasterData();
			
			tmp_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}

	
	// ユニットマスタデータ取得
	public static List<AppUnitMasterData> QueryUnitMasterData(int[] unit_id_list)
	{
		// Matches any of the given ids with OR: {10, 20} gives id=:unti_id1 OR id=:unti_id2.
		// Results follow Select's order, not the order of the array, and ids without a row are
		// simply absent. An empty array leaves the condition empty, as the list method does when
		// it has no filter, and a null array throws in the foreach.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppUnitMasterData> result_list = new List<AppUnitMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		int loop_cnt = 0;
		foreach(int wk_unit_id in unit_id_list) {
			loop_cnt++;
			string wk_query_par_key = ":unti_id" + loop_cnt.ToString();
			// Plain ConcatOr works because nothing else joins this condition; adding an AND filter
			// here would need the OR group wrapped in parentheses, as QueryQuestChMasterDataList
			// does.
			ConcatOr(select_query, "id="+wk_query_par_key);
			query_params[wk_query_par_key] = wk_unit_id;
		}
		
		DataTable dt = local_db_manager.Select(null, "unit", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppUnitMasterData tmp_data = new AppUnitMasterData();
			
			tmp_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// ユニットマスタデータ取得
	public static AppUnitMasterData QueryUnitMasterData(int unit_id)
	{
		// Returns the unit with this id, parsed from the row cast to IDictionary, or null when
		// there is none.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:unit_id";
		query_params[":unit_id"] = unit_id;
		
		DataTable dt = local_db_manager.Select(null, "unit", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppUnitMasterData result_data = new AppUnitMasterData();
		
		result_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// アビリティマスタデータ取得
	public static List<AppAbilityMasterData> QueryAbilityMasterDataList(
		int ability_id = -1, int rarity = -1
		)
	{
		// Ability list by id and rarity; each row is widened with its skill's columns before it is
		// parsed.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppAbilityMasterData> result_list = new List<AppAbilityMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(ability_id != -1) {
			ConcatAnd(select_query, "id=:ability_id");
			query_params[":ability_id"] = ability_id;
		}
		if(rarity != -1) {
			ConcatAnd(select_query, "rarity=:rarity");
			query_params[":rarity"] = rarity;
		}

		DataTable dt = local_db_manager.Select(null, "ability", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			int skill_id = 0;
			// skill_id is read as text and parsed; text that is not a whole number leaves it at 0,
			// and AddSkillColumns then looks up skill id 0.
			int.TryParse((row_data["skill_id"]).ToString(), out skill_id);
			// The merge happens before UnserializeFrom so the parser sees ability and skill
			// columns together in one row.
			AddSkillColumns(row_data, skill_id);
			
			AppAbilityMasterData tmp_data = new AppAbilityMasterData();
			
			tmp_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// アビリティマスタデータ取得
	public static AppAbilityMasterData QueryAbilityMasterData(int ability_id)
	{
		// Single-ability lookup; the row is merged with its skill's columns exactly as in the list
		// method before parsing.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:ability_id";
		query_params[":ability_id"] = ability_id;
		
		DataTable dt = local_db_manager.Select(null, "ability", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		int skill_id = 0;
		int.TryParse((row_data["skill_id"]).ToString(), out skill_id);
		AddSkillColumns(row_data, skill_id);
		
		AppAbilityMasterData result_data = new AppAbilityMasterData();
		
		result_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// アビリティマスタデータ取得
	public static List<AppAbilityMasterData> QueryAbilityMasterData(int[] ability_id_list)
	{
		// Ability lookup by a set of ids joined with OR, keys :ability_id1, :ability_id2 and so
		// on; each row found is merged with its skill columns, and an empty array leaves the
		// condition empty.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppAbilityMasterData> result_list = new List<AppAbilityMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		int loop_cnt = 0;
		foreach(int wk_ability_id in ability_id_list) {
			loop_cnt++;
			string wk_query_par_key = ":ability_id" + loop_cnt.ToString();
			ConcatOr(select_query, "id="+wk_query_par_key);
			query_params[wk_query_par_key] = wk_ability_id;
		}
		
		DataTable dt = local_db_manager.Select(null, "ability", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			int skill_id = 0;
			int.TryParse((row_data["skill_id"]).ToString(), out skill_id);
			AddSkillColumns(row_data, skill_id);
			
			AppAbilityMasterData tmp_data = new AppAbilityMasterData();
			
			tmp_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	/// <summary>
	/// Copies the columns of the skill with this id into dst_row in place, so the caller's own row
	/// object changes; when no skill matches, dst_row is left as it was.
	/// </summary>
	public static void AddSkillColumns(DataRow dst_row, int skill_id)
	{
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:skill_id";
		query_params[":skill_id"] = skill_id;
		
		DataTable dt = local_db_manager.Select(null, "skill", select_query, null, query_params);
		
		if(dt.Rows.Count > 0) {
			// Checked once before the loop, because copying may add a name key; the ability keeps
			// its own name when it has one, and otherwise the skill's name fills it.
			bool is_name_exist = ((Dictionary<string, object>)dst_row).ContainsKey("name");
			
			DataRow row_data = dt.Rows[0];
			
			foreach(KeyValuePair<string, object> tmp_elem in (Dictionary<string, object>)row_data) {
				// The skill's id is skipped so dst_row keeps the ability's id rather than having
				// it overwritten by the skill's.
				if("id".Equals(tmp_elem.Key)) {
					continue;
				}
				if("name".Equals(tmp_elem.Key)) {
					if(is_name_exist) {
						continue;
					}
				}
				// dlr_idstr is never copied from the skill, whether or not the ability row has one
				// of its own.
				if("dlr_idstr".Equals(tmp_elem.Key)) {
					continue;
				}
				
				// Any other column present in both tables ends up holding the skill's value, since
				// this assignment overwrites what the ability row had.
				dst_row[tmp_elem.Key] = tmp_elem.Value;
			}
		}
		
		return;
	}
	
	
	// スキルマスタデータ取得
	public static List<AppSkillMasterData> QuerySkillMasterDataList(
		int skill_id = -1, int skill_kind = -1
		)
	{
		// Skill list filtered by id and skill_kind; rows are parsed as they come, without the
		// column merging abilities get.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppSkillMasterData> result_list = new List<AppSkillMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(skill_id != -1) {
			ConcatAnd(select_query, "id=:skill_id");
			query_params[":skill_id"] = skill_id;
		}
		if(skill_kind != -1) {
			ConcatAnd(select_query, "skill_kind=:skill_kind");
			query_params[":skill_kind"] = skill_kind;
		}
		
		DataTable dt = local_db_manager.Select(null, "skill", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppSkillMasterData tmp_data = new AppSkillMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// スキルマスタデータ取得
	public static AppSkillMasterData QuerySkillMasterData(int skill_id)
	{
		// Returns the skill with this id or null; AddSkillColumns runs the same lookup but copies
		// the columns instead of parsing them.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:skill_id";
		query_params[":skill_id"] = skill_id;
		
		DataTable dt = local_db_manager.Select(null, "skill", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppSkillMasterData result_data = new AppSkillMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// アクターマスタデータ取得
	public static List<AppActorMasterData> QueryActorMasterDataList(
		int actor_id = -1
		)
	{
		// Actor list; the optional id filter uses the placeholder :id, and an empty condition is
		// passed when no id is given.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppActorMasterData> result_list = new List<AppActorMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(actor_id != -1) {
			ConcatAnd(select_query, "id=:id");
			query_params[":id"] = actor_id;
		}

		DataTable dt = local_db_manager.Select(null, "actor", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppActorMasterData tmp_data = new AppActorMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// アクターマスタデータ取得
	public static AppActorMasterData QueryActorMasterData(int actor_id)
	{
		// Returns the actor with this id or null when the table has no such row.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:actor_id";
		query_params[":actor_id"] = actor_id;
		
		DataTable dt = local_db_manager.Select(null, "actor", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppActorMasterData result_data = new AppActorMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// フードマスタデータ取得
	public static List<AppFoodMasterData> QueryFoodMasterDataList(
		int food_id = -1
		)
	{
		// Food list; rows are cast to IDictionary before parsing, as unit and piece rows are.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppFoodMasterData> result_list = new List<AppFoodMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(food_id != -1) {
			ConcatAnd(select_query, "id=:food_id");
			query_params[":food_id"] = food_id;
		}

		DataTable dt = local_db_manager.Select(null, "food", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppFoodMasterData tmp_data = new AppFoodMasterData();
			
			tmp_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// フードマスタデータ取得
	public static AppFoodMasterData QueryFoodMasterData(int food_id)
	{
		// Returns the food with this id or null, parsed from the row cast to IDictionary.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:food_id";
		query_params[":food_id"] = food_id;
		
		DataTable dt = local_db_manager.Select(null, "food", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppFoodMasterData result_data = new AppFoodMasterData();
		
		result_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// デイッシュマスタデータ取得
	public static List<AppDishMasterData> QueryDishMasterDataList(
		int dish_id = -1
		)
	{
		// Dish list filtered only by id; all dish rows when dish_id is -1.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppDishMasterData> result_list = new List<AppDishMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(dish_id != -1) {
			ConcatAnd(select_query, "id=:dish_id");
			query_params[":dish_id"] = dish_id;
		}

		DataTable dt = local_db_manager.Select(null, "dish", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppDishMasterData tmp_data = new AppDishMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// デイッシュマスタデータ取得
	public static AppDishMasterData QueryDishMasterData(int dish_id)
	{
		// Returns the dish with this id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:dish_id";
		query_params[":dish_id"] = dish_id;
		
		DataTable dt = local_db_manager.Select(null, "dish", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppDishMasterData result_data = new AppDishMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// 文言データマスタデータ取得
	public static List<AppPhraseDataMasterData> QueryPhraseDataMasterDataList(
		int phrase_data_id = -1, string phrase_idstr = null
		)
	{
		// Phrase list filtered by numeric id and by the text key phrase_idstr, which is written as
		// a quoted placeholder; both may be combined.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppPhraseDataMasterData> result_list = new List<AppPhraseDataMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(phrase_data_id != -1) {
			ConcatAnd(select_query, "id=:phrase_data_id");
			query_params[":phrase_data_id"] = phrase_data_id;
		}
		if(phrase_idstr != null) {
			ConcatAnd(select_query, "phrase_idstr=':phrase_idstr'");
			query_params[":phrase_idstr"] = phrase_idstr;
		}

		DataTable dt = local_db_manager.Select(null, "phrase_data", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppPhraseDataMasterData tmp_data = new AppPhraseDataMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// 文言データマスタデータ取得
	public static AppPhraseDataMasterData QueryPhraseDataMasterData(int phrase_data_id)
	{
		// Returns the phrase with this numeric id or null; lookup by phrase_idstr is only offered
		// through the list method.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:phrase_data_id";
		query_params[":phrase_data_id"] = phrase_data_id;
		
		DataTable dt = local_db_manager.Select(null, "phrase_data", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppPhraseDataMasterData result_data = new AppPhraseDataMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}

	
	// アイテムマスタデータ取得
	public static List<AppItemMasterData> QueryItemMasterDataList(
		int item_id = -1, int item_kind = -1
		)
	{
		// Item list filtered by id and item_kind, joined with AND when both are given.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppItemMasterData> result_list = new List<AppItemMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(item_id != -1) {
			ConcatAnd(select_query, "id=:item_id");
			query_params[":item_id"] = item_id;
		}
		if(item_kind != -1) {
			ConcatAnd(select_query, "item_kind=:item_kind");
			query_params[":item_kind"] = item_kind;
		}
		
		DataTable dt = local_db_manager.Select(null, "item", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppItemMasterData tmp_data = new AppItemMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// アイテムマスタデータ取得
	public static AppItemMasterData QueryItemMasterData(int item_id)
	{
		// Returns the item with this id or null, without checking its kind.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:item_id";
		query_params[":item_id"] = item_id;
		
		DataTable dt = local_db_manager.Select(null, "item", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppItemMasterData result_data = new AppItemMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	// アイテムマスタデータ取得
	public static AppAbstractItemMasterData QuerySuitableItemMasterData(
		int item_id, int item_kind
		)
	{
		// Chooses a table from item_kind, then builds the matching subtype and returns it through
		// the shared AppAbstractItemMasterData base. Kinds without a table, and any value outside
		// the enum cases listed, return null before any query is run.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string table_name;
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		// Both parameters go in every time; only the CapItem condition uses :item_kind, and the
		// other tables ignore the extra entry.
		query_params[":item_id"] = item_id;
		query_params[":item_kind"] = item_kind;
		// C# does not care where default sits: the default group only catches kinds not listed in
		// other cases, so Food and Piece below still reach their own tables.
		switch((AppDataConst.eItemKind)item_kind)
		{
		case AppDataConst.eItemKind.CapItem:
			{
				table_name = "item";
				// Only this table also matches the kind, so an item row of another kind sharing
				// this id is not returned.
				select_query = "id=:item_id AND item_kind=:item_kind";
			}
			break;
			
		case AppDataConst.eItemKind.Unit:
			{
				table_name = "unit";
				select_query = "id=:item_id";
			}
			break;
			
		case AppDataConst.eItemKind.Ability:
			{
				table_name = "ability";
				select_query = "id=:item_id";
			}
			break;
			
		case AppDataConst.eItemKind.Diamond:
		case AppDataConst.eItemKind.Gold:
		case AppDataConst.eItemKind.PoolExp:
		case AppDataConst.eItemKind.FriendPoint:
		case AppDataConst.eItemKind.EventPoint:
		default:
			{
				// 今回は用いられないので、そのまま返す
				return null;
			}
		
		case AppDataConst.eItemKind.Food:
			{
				table_name = "food";
				select_query = "id=:item_id";
			}
			break;
			
		case AppDataConst.eItemKind.Piece:
			{
				table_name = "piece";
				select_query = "id=:item_id";
			}
			break;
		}		
		
		// table_name and select_query are set on every path that reaches here, because each other
		// path has already returned.
		DataTable dt = local_db_manager.Select(null, table_name, select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppAbstractItemMasterData result_data = null;
		// This switch lists exactly the kinds that reached the query, so result_data is assigned
		// for every row found.
		switch((AppDataConst.eItemKind)item_kind)
		{
		case AppDataConst.eItemKind.CapItem:
			{
				result_data = new AppItemMasterData();
			}
			break;
			
		case AppDataConst.eItemKind.Unit:
			{
				result_data = new AppUnitMasterData();
			}
			break;
			
		case AppDataConst.eItemKind.Ability:
			{
				// Ability rows get their skill columns merged in before parsing, matching
				// QueryAbilityMasterData.
				int skill_id = 0;
				int.TryParse((row_data["skill_id"]).ToString(), out skill_id);
				AddSkillColumns(row_data, skill_id);
				result_data = new AppAbilityMasterData();
			}
			break;
			
		case AppDataConst.eItemKind.Food:
			{
				result_data = new AppFoodMasterData();
			}
			break;
			
		case AppDataConst.eItemKind.Piece:
			{
				result_data = new AppPieceMasterData();
			}
			break;
		}
		
		// Parsed through the base type, so each subtype's own UnserializeFrom applies to the row.
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	// ショップマスタデータ取得
	public static List<AppShopMasterData> QueryShopMasterDataList(
		int shop_id = -1, string product_key = null, bool ignore_enable_check = false
		)
	{
		// Shop list that by default shows only enabled products inside their sale window at the
		// presumed server time, always limited to the device types handled below.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		// サーバー時刻を取得	
		DateTime dt_time = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		// The sale window is judged by the presumed server time, not the device clock, and written
		// in the same sortable text layout used for start_date and end_date.
		string str_time = dt_time.ToString("yyyy-MM-dd HH:mm:ss");

		List<AppShopMasterData> result_list = new List<AppShopMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(shop_id != -1) {
			ConcatAnd(select_query, "id=:shop_id");
			query_params[":shop_id"] = shop_id;
		}
		if(product_key != null) {
			ConcatAnd(select_query, "product_key=':product_key'");
			query_params[":product_key"] = product_key;
		}
		// ignore_enable_check drops the enable flag and the date window together; one cannot be
		// kept without the other.
		if(ignore_enable_check == false) {
			// The enable value is written into the text as a number, not a parameter, like the
			// device_type values.
			ConcatAnd(select_query, "enable_flg=" + (int)AppDataConst.eEnableFlg.Enable);
			// 指定値の間の時間であること
			ConcatAnd(select_query, "start_date<=':valid_date'");
			// Both bounds are inclusive and share the single :valid_date entry.
			ConcatAnd(select_query, "end_date>=':valid_date'");
			query_params[":valid_date"] = str_time;
		}
		// デバイス情報（iOS/Common）
		ConcatAnd(select_query, "(device_type="+(int)AppDataConst.eDeviceType.IOS+" OR device_type="+(int)AppDataConst.eDeviceType.All+")");
		
		// The device_type test is added whatever the other options, so only rows of the iOS or All
		// device type are returned; its parentheses stop the OR from splitting the AND chain.
		DataTable dt = local_db_manager.Select(null, "shop", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppShopMasterData tmp_data = new AppShopMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// ショップマスタデータ取得
	public static AppShopMasterData QueryShopMasterData(int shop_id)
	{
		// Unlike the list method, no enable, date or device filter applies, so a disabled or
		// expired shop row is still returned by id.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:shop_id";
		query_params[":shop_id"] = shop_id;
		
		DataTable dt = local_db_manager.Select(null, "shop", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppShopMasterData result_data = new AppShopMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// ガシャマスタデータ取得
	public static List<AppGashaMasterData> QueryGashaMasterDataList(
		int gasha_id = -1
		)
	{
		// Gasha list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppGashaMasterData> result_list = new List<AppGashaMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(gasha_id != -1) {
			ConcatAnd(select_query, "id=:gasha_id");
			query_params[":gasha_id"] = gasha_id;
		}
		
		// Rows come back in ascending order_val, so list order follows that column rather than id.
		string order_query = "order by order_val asc";

		DataTable dt = local_db_manager.Select(null, "gasha", select_query.ToString(), order_query, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppGashaMasterData tmp_data = new AppGashaMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// ガシャマスタデータ取得
	public static AppGashaMasterData QueryGashaMasterData(int gasha_id)
	{
		// Returns the gasha with this id or null, with no ordering or filtering beyond the id.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:gasha_id";
		query_params[":gasha_id"] = gasha_id;
		
		DataTable dt = local_db_manager.Select(null, "gasha", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppGashaMasterData result_data = new AppGashaMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// ガシャ抽選確立マスタデータ取得
	public static List<AppGashaProbMasterData> QueryGashaProbMasterDataList(
		int gasha_prob_id = -1, int gasha_id = -1
		)
	{
		// Probability rows filtered by their own id and by the gasha they belong to; gasha_id
		// alone gives every row of one gasha.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppGashaProbMasterData> result_list = new List<AppGashaProbMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(gasha_prob_id != -1) {
			ConcatAnd(select_query, "id=:gasha_prob_id");
			query_params[":gasha_prob_id"] = gasha_prob_id;
		}
		if(gasha_id != -1) {
			ConcatAnd(select_query, "gasha_id=:gasha_id");
			query_params[":gasha_id"] = gasha_id;
		}

		DataTable dt = local_db_manager.Select(null, "gasha_prob", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppGashaProbMasterData tmp_data = new AppGashaProbMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// ガシャ抽選確立マスタデータ取得
	public static AppGashaProbMasterData QueryGashaProbMasterData(int gasha_prob_id)
	{
		// Returns one probability row by its own id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:gasha_prob_id";
		query_params[":gasha_prob_id"] = gasha_prob_id;
		
		DataTable dt = local_db_manager.Select(null, "gasha_prob", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppGashaProbMasterData result_data = new AppGashaProbMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// アイテム付与マスタデータ取得
	public static List<AppAddItemMasterData> QueryAddItemMasterDataList(
		int add_item_id = -1, int add_target_id = -1
		)
	{
		// Add-item rows filtered by id and by add_target_id, joined with AND when both are given.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppAddItemMasterData> result_list = new List<AppAddItemMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(add_item_id != -1) {
			ConcatAnd(select_query, "id=:add_item_id");
			query_params[":add_item_id"] = add_item_id;
		}
		if(add_target_id != -1) {
			ConcatAnd(select_query, "add_target_id=:add_target_id");
			query_params[":add_target_id"] = add_target_id;
		}

		DataTable dt = local_db_manager.Select(null, "add_item", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppAddItemMasterData tmp_data = new AppAddItemMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// アイテム付与マスタデータ取得
	public static AppAddItemMasterData QueryAddItemMasterData(int add_item_id)
	{
		// Returns one add-item row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:add_item_id";
		query_params[":add_item_id"] = add_item_id;
		
		DataTable dt = local_db_manager.Select(null, "add_item", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppAddItemMasterData result_data = new AppAddItemMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// ログインボーナスマスタデータ取得
	public static AppLoginBonusMasterData QueryLoginBonusMasterData(int login_bonus_id)
	{
		// Returns the login bonus with this id or null; its item rows are read separately by
		// QueryLoginBonusItemMasterData.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:login_bonus_id";
		query_params[":login_bonus_id"] = login_bonus_id;
		
		DataTable dt = local_db_manager.Select(null, "login_bonus", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppLoginBonusMasterData result_data = new AppLoginBonusMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// ログインボーナス付与マスタデータ取得
	public static List<AppLoginBonusItemMasterData> QueryLoginBonusItemMasterData(int login_bonus_id)
	{
		// Returns every item row of one login bonus. Unlike the list methods, it returns null
		// rather than an empty list when there are none, so callers must test for null before
		// iterating.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		string select_query = "login_bonus_id=:login_bonus_id";
		Dictionary<string, object> query_params = new Dictionary<string, object>();

		query_params[":login_bonus_id"] = login_bonus_id;
		
		DataTable dt = local_db_manager.Select(null, "login_bonus_item", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		// dt.Rows is a List<DataRow>, which is why it can be assigned here without conversion.
		List<DataRow> row_list = dt.Rows;

		List<AppLoginBonusItemMasterData> result_list = new List<AppLoginBonusItemMasterData>();
		
		foreach(DataRow row_data in row_list) {
			AppLoginBonusItemMasterData login_bonus_item_data = new AppLoginBonusItemMasterData();
			
			login_bonus_item_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(login_bonus_item_data);
		}
		
		return result_list;
	}


	// グローススケジュールマスタデータ取得
	public static List<AppGrowthMasterData> QueryGrowthMasterDataList(
		int growth_type = -1
		)
	{
		// The growth_type argument is matched against the id column, so a growth type is looked up
		// by that value.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		List<AppGrowthMasterData> result_list = new List<AppGrowthMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(growth_type != -1) {
			ConcatAnd(select_query, "id=:growth_type");
			query_params[":growth_type"] = growth_type;
		}

		DataTable dt = local_db_manager.Select(null, "growth", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppGrowthMasterData tmp_data = new AppGrowthMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// グローススケジュールマスタデータ取得
	public static AppGrowthMasterData QueryGrowthMasterData(int growth_type)
	{
		// Returns the growth row whose id equals growth_type, or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:growth_type";
		query_params[":growth_type"] = growth_type;
		
		DataTable dt = local_db_manager.Select(null, "growth", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppGrowthMasterData result_data = new AppGrowthMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}

	// レベル経験値マスタデータ取得
	public static List<AppLvexpMasterData> QueryLvexpMasterDataList(
		int lvexp_type = -1
		)
	{
		// lvexp_type is matched against the id column, the same pattern as growth.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppLvexpMasterData> result_list = new List<AppLvexpMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(lvexp_type != -1) {
			ConcatAnd(select_query, "id=:lvexp_type");
			query_params[":lvexp_type"] = lvexp_type;
		}

		DataTable dt = local_db_manager.Select(null, "lvexp", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppLvexpMasterData tmp_data = new AppLvexpMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// レベル経験値マスタデータ取得
	public static AppLvexpMasterData QueryLvexpMasterData(int lvexp_type)
	{
		// Returns the lvexp row whose id equals lvexp_type, or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:lvexp_type";
		query_params[":lvexp_type"] = lvexp_type;
		
		DataTable dt = local_db_manager.Select(null, "lvexp", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppLvexpMasterData result_data = new AppLvexpMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	// レアリティマスタデータ取得
	public static List<AppRarityMasterData> QueryRarityMasterDataList(
		int rarity = -1
		)
	{
		// The rarity value itself is the id of its row in the rarity table.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppRarityMasterData> result_list = new List<AppRarityMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(rarity != -1) {
			ConcatAnd(select_query, "id=:rarity");
			query_params[":rarity"] = rarity;
		}

		DataTable dt = local_db_manager.Select(null, "rarity", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppRarityMasterData tmp_data = new AppRarityMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// レアリティマスタデータ取得
	public static AppRarityMasterData QueryRarityMasterData(int rarity)
	{
		// Returns the rarity row whose id equals rarity, or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:rarity";
		query_params[":rarity"] = rarity;
		
		DataTable dt = local_db_manager.Select(null, "rarity", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppRarityMasterData result_data = new AppRarityMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}

	// ピースマスタデータ取得
	public static List<AppPieceMasterData> QueryPieceMasterDataList(
		int piece_id = -1
		)
	{
		// Piece list; rows are cast to IDictionary before parsing.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppPieceMasterData> result_list = new List<AppPieceMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(piece_id != -1) {
			ConcatAnd(select_query, "id=:piece_id");
			query_params[":piece_id"] = piece_id;
		}

		DataTable dt = local_db_manager.Select(null, "piece", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppPieceMasterData tmp_data = new AppPieceMasterData();
			
			tmp_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}

	
	// ピースマスタデータ取得
	public static AppPieceMasterData QueryPieceMasterData(int piece_id)
	{
		// Returns the piece with this id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:piece_id";
		query_params[":piece_id"] = piece_id;
		
		DataTable dt = local_db_manager.Select(null, "piece", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppPieceMasterData result_data = new AppPieceMasterData();
		
		result_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// ピースマスタデータ取得
	public static List<AppPieceMasterData> QueryPieceMasterData(int[] piece_id_list)
	{
		// Piece lookup by a set of ids joined with OR, keys :piece_id1, :piece_id2 and so on; an
		// empty array leaves the condition empty and a null array throws in the foreach.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppPieceMasterData> result_list = new List<AppPieceMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		int loop_cnt = 0;
		foreach(int wk_pieec_id in piece_id_list) {
			loop_cnt++;
			string wk_query_par_key = ":piece_id" + loop_cnt.ToString();
			ConcatOr(select_query, "id="+wk_query_par_key);
			query_params[wk_query_par_key] = wk_pieec_id;
		}

		DataTable dt = local_db_manager.Select(null, "piece", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppPieceMasterData tmp_data = new AppPieceMasterData();
			
			tmp_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// ピースマスタデータ取得
	public static AppPieceMasterData QueryPieceMasterData(int rel_item_id, int rel_item_seq)
	{
		// Finds the piece tied to another item and its sequence number; both conditions must hold,
		// and the first matching row is returned, or null when there is none.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		ConcatAnd(select_query, "rel_item_id=:rel_item_id");
		query_params[":rel_item_id"] = rel_item_id;
		ConcatAnd(select_query, "rel_item_seq=:rel_item_seq");
		query_params[":rel_item_seq"] = rel_item_seq;
		
		DataTable dt = local_db_manager.Select(null, "piece", select_query.ToString(), null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppPieceMasterData result_data = new AppPieceMasterData();
		
		result_data.UnserializeFrom((IDictionary)row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}

	// 好感度強化ピースマスタデータ取得
	public static List<AppFavmemPieceMasterData> QueryFavmemPieceMasterDataList(
		int favmem_piece_id = -1
		)
	{
		// Favmem piece list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppFavmemPieceMasterData> result_list = new List<AppFavmemPieceMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(favmem_piece_id != -1) {
			ConcatAnd(select_query, "id=:favmem_piece_id");
			query_params[":favmem_piece_id"] = favmem_piece_id;
		}

		DataTable dt = local_db_manager.Select(null, "favmem_piece", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppFavmemPieceMasterData tmp_data = new AppFavmemPieceMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// 好感度強化ピースマスタデータ取得
	public static AppFavmemPieceMasterData QueryFavmemPieceMasterData(int favmem_piece_id)
	{
		// Returns the favmem piece with this id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:favmem_piece_id";
		query_params[":favmem_piece_id"] = favmem_piece_id;
		
		DataTable dt = local_db_manager.Select(null, "favmem_piece", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppFavmemPieceMasterData result_data = new AppFavmemPieceMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// ローカライズマスタデータ取得
	public static List<AppLocalizeMasterData> QueryLocalizeMasterDataList(
		int localize_id = -1, int localize_id_min = -1, int localize_id_max = -1
		)
	{
		// The three id filters combine with AND: min 100 and max 199 give id>=:localize_id_min AND
		// id<=:localize_id_max, an inclusive range, and adding localize_id narrows that to a
		// single id.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppLocalizeMasterData> result_list = new List<AppLocalizeMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(localize_id != -1) {
			ConcatAnd(select_query, "id=:localize_id");
			query_params[":localize_id"] = localize_id;
		}
		if(localize_id_min != -1) {
			ConcatAnd(select_query, "id>=:localize_id_min");
			query_params[":localize_id_min"] = localize_id_min;
		}
		if(localize_id_max != -1) {
			ConcatAnd(select_query, "id<=:localize_id_max");
			query_params[":localize_id_max"] = localize_id_max;
		}

		DataTable dt = local_db_manager.Select(null, "localize", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppLocalizeMasterData tmp_data = new AppLocalizeMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}

	
	// ローカライズマスタデータ取得
	public static AppLocalizeMasterData QueryLocalizeMasterData(int localize_id)
	{
		// Returns the localize row with this id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:localize_id";
		query_params[":localize_id"] = localize_id;
		
		DataTable dt = local_db_manager.Select(null, "localize", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppLocalizeMasterData result_data = new AppLocalizeMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// お知らせマスタデータ取得
	public static List<AppNewsMasterData> QueryNewsMasterDataList(
		int news_id = -1, int limit = -1, string cur_datetime = null
		)
	{
		// News list: optional id, optional publish window, a fixed device filter, newest first,
		// and an optional row limit.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppNewsMasterData> result_list = new List<AppNewsMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(news_id != -1) {
			ConcatAnd(select_query, "id=:news_id");
			query_params[":news_id"] = news_id;
		}
		// cur_datetime is compared as text against publish_date and close_date, so it must use the
		// same field layout; CorrectDatetimeFormat produces yyyy-MM-dd HH:mm:ss.
		if(cur_datetime != null) {
			// 指定値を超えておらず
			ConcatAnd(select_query, "publish_date<=':cur_datetime'");

			// 指定値を下回らないこと
			ConcatAnd(select_query, "close_date>=':cur_datetime'");
			query_params[":cur_datetime"] = cur_datetime;
		}
		// デバイス情報（iOS/Common）
		ConcatAnd(select_query, "(device_type="+(int)AppDataConst.eDeviceType.IOS+" OR device_type="+(int)AppDataConst.eDeviceType.All+")");

		string order_query = "order by publish_date desc";

		if(limit != -1) {
			// The limit is appended after the ordering, so limit 5 returns the five rows with the
			// latest publish_date; -1 returns them all.
			order_query += " limit " + limit;
		}

		DataTable dt = local_db_manager.Select(null, "news", select_query.ToString(), order_query, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppNewsMasterData tmp_data = new AppNewsMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// お知らせマスタデータ取得
	public static AppNewsMasterData QueryNewsMasterData(int news_id)
	{
		// Returns one news row by id or null, without the device or date filters of the list
		// method.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:news_id";
		query_params[":news_id"] = news_id;
		
		DataTable dt = local_db_manager.Select(null, "news", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppNewsMasterData result_data = new AppNewsMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// メッセージマスタデータ取得
	public static List<AppMessageMasterData> QueryMessageMasterDataList(
		int msg_id = -1
		)
	{
		// Message list limited to the iOS and All device types, newest publish_date first; only
		// the id filter is optional.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppMessageMasterData> result_list = new List<AppMessageMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(msg_id != -1) {
			ConcatAnd(select_query, "id=:msg_id");
			query_params[":msg_id"] = msg_id;
		}
		// デバイス情報（iOS/Common）
		ConcatAnd(select_query, "(device_type="+(int)AppDataConst.eDeviceType.IOS+" OR device_type="+(int)AppDataConst.eDeviceType.All+")");

		string order_query = "order by publish_date desc";

		DataTable dt = local_db_manager.Select(null, "message", select_query.ToString(), order_query, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppMessageMasterData tmp_data = new AppMessageMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// メッセージマスタデータ取得
	public static AppMessageMasterData QueryMessageMasterData(int msg_id)
	{
		// Returns one message by id or null, with no device filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:msg_id";
		query_params[":msg_id"] = msg_id;
		
		DataTable dt = local_db_manager.Select(null, "message", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppMessageMasterData result_data = new AppMessageMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// クックテーママスタデータ取得
	public static List<AppCookthemeMasterData> QueryCookthemeMasterDataList(
		int cooktheme_id = -1
		)
	{
		// Cooking theme list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppCookthemeMasterData> result_list = new List<AppCookthemeMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(cooktheme_id != -1) {
			ConcatAnd(select_query, "id=:cooktheme_id");
			query_params[":cooktheme_id"] = cooktheme_id;
		}

		DataTable dt = local_db_manager.Select(null, "cooktheme", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppCookthemeMasterData tmp_data = new AppCookthemeMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// クックテーママスタデータ取得
	public static AppCookthemeMasterData QueryCookthemeMasterData(int cooktheme_id)
	{
		// Returns one cooking theme by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:cooktheme_id";
		query_params[":cooktheme_id"] = cooktheme_id;
		
		DataTable dt = local_db_manager.Select(null, "cooktheme", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppCookthemeMasterData result_data = new AppCookthemeMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}

	// ユニットデイッシュマスタデータ取得
	public static List<AppUnitDishMasterData> QueryUnitDishMasterDataList(
		int unit_dish_id = -1, int unit_id = -1, int cooktheme_id = -1
		)
	{
		// Unit-dish rows filtered by their own id, by unit and by cooking theme; unit_id and
		// cooktheme_id together pick that unit's dishes for one theme.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppUnitDishMasterData> result_list = new List<AppUnitDishMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(unit_dish_id != -1) {
			ConcatAnd(select_query, "id=:unit_dish_id");
			query_params[":unit_dish_id"] = unit_dish_id;
		}
		if(unit_id != -1) {
			ConcatAnd(select_query, "unit_id=:unit_id");
			query_params[":unit_id"] = unit_id;
		}
		if(cooktheme_id != -1) {
			ConcatAnd(select_query, "cooktheme_id=:cooktheme_id");
			query_params[":cooktheme_id"] = cooktheme_id;
		}

		DataTable dt = local_db_manager.Select(null, "unit_dish", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppUnitDishMasterData tmp_data = new AppUnitDishMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// ユニットデイッシュマスタデータ取得
	public static AppUnitDishMasterData QueryUnitDishMasterData(int unit_dish_id)
	{
		// Returns one unit-dish row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:unit_dish_id";
		query_params[":unit_dish_id"] = unit_dish_id;
		
		DataTable dt = local_db_manager.Select(null, "unit_dish", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppUnitDishMasterData result_data = new AppUnitDishMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// ランキングネームマスタデータ取得
	public static List<AppRanknameMasterData> QueryRanknameMasterDataList(
		int rankname_id = -1
		)
	{
		// Rank name list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppRanknameMasterData> result_list = new List<AppRanknameMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(rankname_id != -1) {
			ConcatAnd(select_query, "id=:rankname_id");
			query_params[":rankname_id"] = rankname_id;
		}

		DataTable dt = local_db_manager.Select(null, "rankname", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppRanknameMasterData tmp_data = new AppRanknameMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// ランキングネームマスタデータ取得
	public static AppRanknameMasterData QueryRanknameMasterData(int rankname_id)
	{
		// Returns one rank name by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:rankname_id";
		query_params[":rankname_id"] = rankname_id;
		
		DataTable dt = local_db_manager.Select(null, "rankname", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppRanknameMasterData result_data = new AppRanknameMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// ウェーブマスタデータ取得
	public static List<AppWaveMasterData> QueryWaveMasterDataList(
		int wave_id = -1, int quest_id = -1
		)
	{
		// Waves filtered by id and by quest.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppWaveMasterData> result_list = new List<AppWaveMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(wave_id != -1) {
			ConcatAnd(select_query, "id=:wave_id");
			query_params[":wave_id"] = wave_id;
		}
		if(quest_id != -1) {
			ConcatAnd(select_query, "quest_id=:quest_id");
			query_params[":quest_id"] = quest_id;
		}
		// Ascending id, so the waves of a quest come back in id order.
		string order_query = "order by id asc";
		
		DataTable dt = local_db_manager.Select(null, "wave", select_query.ToString(), order_query, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppWaveMasterData tmp_data = new AppWaveMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// ウェーブマスタデータ取得
	public static AppWaveMasterData QueryWaveMasterData(int wave_id)
	{
		// Returns one wave by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:wave_id";
		query_params[":wave_id"] = wave_id;
		
		DataTable dt = local_db_manager.Select(null, "wave", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppWaveMasterData result_data = new AppWaveMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
		
	
	// ウェーブマスタデータ取得
	public static AppWaveMasterData QueryWaveMasterData(int examiner_id, int cooktheme_id)
	{
		// Finds the wave for an examiner and a cooking theme; both must match and the first row
		// found is used, or null when none does.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();

		ConcatAnd(select_query, "examiner_id=:examiner_id");
		query_params[":examiner_id"] = examiner_id;
		ConcatAnd(select_query, "cooktheme_id=:cooktheme_id");
		query_params[":cooktheme_id"] = cooktheme_id;

		DataTable dt = local_db_manager.Select(null, "wave", select_query.ToString(), null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppWaveMasterData result_data = new AppWaveMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// 審査員マスタデータ取得
	public static List<AppExaminerMasterData> QueryExaminerMasterDataList(
		int examiner_id = -1
		)
	{
		// Examiner list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppExaminerMasterData> result_list = new List<AppExaminerMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(examiner_id != -1) {
			ConcatAnd(select_query, "id=:examiner_id");
			query_params[":examiner_id"] = examiner_id;
		}

		DataTable dt = local_db_manager.Select(null, "examiner", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppExaminerMasterData tmp_data = new AppExaminerMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// 審査員マスタデータ取得
	public static AppExaminerMasterData QueryExaminerMasterData(int examiner_id)
	{
		// Returns one examiner by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:examiner_id";
		query_params[":examiner_id"] = examiner_id;
		
		DataTable dt = local_db_manager.Select(null, "examiner", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppExaminerMasterData result_data = new AppExaminerMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// QST会話タイプマスタデータ取得
	public static List<AppQstevtTypeMasterData> QueryQstevtTypeMasterDataList(
		int qstevt_type = -1
		)
	{
		// Reads the qstevt table, matching qstevt_type against its id column.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppQstevtTypeMasterData> result_list = new List<AppQstevtTypeMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(qstevt_type != -1) {
			ConcatAnd(select_query, "id=:qstevt_type");
			query_params[":qstevt_type"] = qstevt_type;
		}

		DataTable dt = local_db_manager.Select(null, "qstevt", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppQstevtTypeMasterData tmp_data = new AppQstevtTypeMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// QST会話タイプマスタデータ取得
	public static AppQstevtTypeMasterData QueryQstevtTypeMasterData(int qstevt_type)
	{
		// Returns the qstevt row whose id equals qstevt_type, or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:qstevt_type";
		query_params[":qstevt_type"] = qstevt_type;
		
		DataTable dt = local_db_manager.Select(null, "qstevt", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppQstevtTypeMasterData result_data = new AppQstevtTypeMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	// 自分セリフマスタデータ取得
	public static List<AppUserselfMasterData> QueryUserselfMasterDataList(
		int userself_id = -1
		)
	{
		// Self-line list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppUserselfMasterData> result_list = new List<AppUserselfMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(userself_id != -1) {
			ConcatAnd(select_query, "id=:userself_id");
			query_params[":userself_id"] = userself_id;
		}

		DataTable dt = local_db_manager.Select(null, "userself", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppUserselfMasterData tmp_data = new AppUserselfMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// 自分セリフマスタデータ取得
	public static AppUserselfMasterData QueryUserselfMasterData(int userself_id)
	{
		// Returns one self-line row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:userself_id";
		query_params[":userself_id"] = userself_id;
		
		DataTable dt = local_db_manager.Select(null, "userself", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppUserselfMasterData result_data = new AppUserselfMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// デイッシュジャンルマスタデータ取得
	public static List<AppDishgenreMasterData> QueryDishgenreMasterDataList(
		int dishgenre_id = -1
		)
	{
		// Dish genre list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppDishgenreMasterData> result_list = new List<AppDishgenreMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(dishgenre_id != -1) {
			ConcatAnd(select_query, "id=:dishgenre_id");
			query_params[":dishgenre_id"] = dishgenre_id;
		}

		DataTable dt = local_db_manager.Select(null, "dishgenre", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppDishgenreMasterData tmp_data = new AppDishgenreMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// デイッシュジャンルマスタデータ取得
	public static AppDishgenreMasterData QueryDishgenreMasterData(int dishgenre_id)
	{
		// Returns one dish genre by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:dishgenre_id";
		query_params[":dishgenre_id"] = dishgenre_id;
		
		DataTable dt = local_db_manager.Select(null, "dishgenre", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppDishgenreMasterData result_data = new AppDishgenreMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// 参加セリフマスタデータ取得
	public static List<AppWavemsgMasterData> QueryWavemsgMasterDataList(
		int wavemsg_id = -1, int msg_target = -1, int target_id = -1
		)
	{
		// Wavemsg rows filtered by id, by target type and by target id;
		// QueryWavespecmsgMasterDataList reads the same table by target type and id.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppWavemsgMasterData> result_list = new List<AppWavemsgMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(wavemsg_id != -1) {
			ConcatAnd(select_query, "id=:wavemsg_id");
			query_params[":wavemsg_id"] = wavemsg_id;
		}
		if(msg_target != -1) {
			ConcatAnd(select_query, "msg_target=:msg_target");
			query_params[":msg_target"] = msg_target;
		}
		if(target_id != -1) {
			ConcatAnd(select_query, "target_id=:target_id");
			query_params[":target_id"] = target_id;
		}

		DataTable dt = local_db_manager.Select(null, "wavemsg", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppWavemsgMasterData tmp_data = new AppWavemsgMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// 参加セリフマスタデータ取得
	public static AppWavespecmsgMasterData QueryWavespecmsgMasterDataList(
		int msg_target, int target_id, int opp_msg_target, int opp_target_id
		)
	{
		// Returns one object and never null: the first wavespecmsg row for this exact pair of
		// speakers, or, when there is none, one built from the two speakers' general wavemsg
		// lines.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		AppWavespecmsgMasterData result_data = null;
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();

		ConcatAnd(select_query, "msg_target=:msg_target");
		query_params[":msg_target"] = msg_target;
		ConcatAnd(select_query, "target_id=:target_id");
		query_params[":target_id"] = target_id;
		ConcatAnd(select_query, "opp_msg_target=:opp_msg_target");
		query_params[":opp_msg_target"] = opp_msg_target;
		ConcatAnd(select_query, "opp_target_id=:opp_target_id");
		query_params[":opp_target_id"] = opp_target_id;

		DataTable dt = local_db_manager.Select(null, "wavespecmsg", select_query.ToString(), null, query_params);
		
		// Only the first row is used; the break stops the loop after it.
		foreach(DataRow row_data in dt.Rows) {
			result_data = new AppWavespecmsgMasterData();
			
			result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			break;
		}
		
		// The built object carries the four keys passed in, so callers see the same targets
		// whichever path produced it.
		if(result_data == null) {
			result_data = new AppWavespecmsgMasterData();
			result_data.SetMsgTarget(msg_target);
			result_data.SetTargetId(target_id);
			result_data.SetOppMsgTarget(opp_msg_target);
			result_data.SetOppTargetId(opp_target_id);
			
			StringBuilder sub_query = new StringBuilder();
			Dictionary<string, object> sub_params = new Dictionary<string, object>();
			
			ConcatAnd(sub_query, "msg_target=:msg_target");
			sub_params[":msg_target"] = msg_target;
			ConcatAnd(sub_query, "target_id=:target_id");
			sub_params[":target_id"] = target_id;
			
			// First pass reads the speaker's own rows: against a Unit opponent their GenmsgAlways2
			// becomes SpecmsgAlways1, against a Servant their GenmsgAlways1 does, and for any
			// other opponent type SpecmsgAlways1 is not set here.
			DataTable sub_dt = local_db_manager.Select(null, "wavemsg", sub_query.ToString(), null, sub_params);
			// Each matching row overwrites the value, so when several rows match, the last one
			// Select returns decides it.
			foreach(DataRow row_data in sub_dt.Rows) {
				AppWavemsgMasterData wa_data = new AppWavemsgMasterData();
				wa_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
				
				//　ユニットの場合
				if(opp_msg_target == (int)AppDataConst.eNaviMsgTarget.Unit) {
					result_data.SetSpecmsgAlways1(wa_data.GetGenmsgAlways2());
				}
				//　サーヴァントの場合
				else if(opp_msg_target == (int)AppDataConst.eNaviMsgTarget.Servant) {
					result_data.SetSpecmsgAlways1(wa_data.GetGenmsgAlways1());
				}
			}
			
			// The same condition text is reused; only the parameter values change, to the
			// opponent's target type and id.
			sub_params[":msg_target"] = opp_msg_target;
			sub_params[":target_id"] = opp_target_id;
			sub_dt = local_db_manager.Select(null, "wavemsg", sub_query.ToString(), null, sub_params);
			// Second pass reads the opponent's rows; the choice still depends on opp_msg_target,
			// so a Unit opponent supplies its GenmsgAlways3 and a Servant opponent its
			// GenmsgAlways1 as SpecmsgAlways2.
			foreach(DataRow row_data in sub_dt.Rows) {
				AppWavemsgMasterData wa_data = new AppWavemsgMasterData();
				wa_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
				
				//　ユニットの場合
				if(opp_msg_target == (int)AppDataConst.eNaviMsgTarget.Unit) {
					result_data.SetSpecmsgAlways2(wa_data.GetGenmsgAlways3());
				}
				//　サーヴァントの場合
				else if(opp_msg_target == (int)AppDataConst.eNaviMsgTarget.Servant) {
					result_data.SetSpecmsgAlways2(wa_data.GetGenmsgAlways1());
				}
			}
		}
		
		return result_data;
	}
	
	// 参加セリフマスタデータ取得
	public static AppWavemsgMasterData QueryWavemsgMasterData(int wavemsg_id)
	{
		// Returns one wavemsg row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:wavemsg_id";
		query_params[":wavemsg_id"] = wavemsg_id;
		
		DataTable dt = local_db_manager.Select(null, "wavemsg", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppWavemsgMasterData result_data = new AppWavemsgMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// ナビ定期会話マスタデータ取得
	public static List<AppNavicharmsgMasterData> QueryNavicharmsgMasterDataList(
		int navicharmsg_id = -1, int level = -1
		)
	{
		// Navi message list by id and by level.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppNavicharmsgMasterData> result_list = new List<AppNavicharmsgMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(navicharmsg_id != -1) {
			ConcatAnd(select_query, "id=:navicharmsg_id");
			query_params[":navicharmsg_id"] = navicharmsg_id;
		}
		if(level != -1) {
			// A level filter keeps rows whose min_level..max_level range contains it, both ends
			// inclusive: level 5 matches a 1..5 row and a 5..10 row.
			ConcatAnd(select_query, "min_level<=:level");
			ConcatAnd(select_query, "max_level>=:level");
			query_params[":level"] = level;
		}

		DataTable dt = local_db_manager.Select(null, "navicharmsg", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppNavicharmsgMasterData tmp_data = new AppNavicharmsgMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	// ナビ定期会話マスタデータ取得
	public static AppNavicharmsgMasterData QueryNavicharmsgMasterData(int level, aeMTRandGenerator random)
	{
		// Picks one navi message for a level at random, each row's chance being its weight over
		// the total weight of all rows for that level; null when no row covers the level.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();

		ConcatAnd(select_query, "min_level<=:level");
		ConcatAnd(select_query, "max_level>=:level");
		query_params[":level"] = level;

		DataTable dt = local_db_manager.Select(null, "navicharmsg", select_query.ToString(), null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		// 重みを加味した出現
		long total_weight = 0;
		// First pass totals the weight column; a missing or non-numeric weight reads as 0 through
		// GetIntValue, so such a row cannot be picked.
		foreach(DataRow row_data in dt.Rows) {
			int wk_weight = GetIntValue(row_data, "weight", AppDataConst.eMustExists.True);
			total_weight += wk_weight;
		}
		
		DataRow choosed_row_data = null;
		// The draw is taken against the total, which is narrowed to uint for the generator.
		long random_weight = (long)random.Next(0, (uint)total_weight);
		total_weight = 0;
		// Second pass walks the running total and takes the first row whose cumulative weight
		// exceeds the draw: with weights 3, 5, 2 and a draw of 6 the sums are 3 and then 8, so the
		// second row is chosen.
		foreach(DataRow row_data in dt.Rows) {
			int wk_weight = GetIntValue(row_data, "weight", AppDataConst.eMustExists.True);
			total_weight += wk_weight;
			if(random_weight < total_weight) {
				choosed_row_data = row_data;
				break;
			}
		}
		
		AppNavicharmsgMasterData result_data = null;
		
		// Null here means no running total exceeded the draw.
		if(choosed_row_data == null){
			return result_data;
		}
		
		result_data = new AppNavicharmsgMasterData();
		
		result_data.UnserializeFrom(choosed_row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// 付随エフェクト加算マスタデータ取得
	public static List<AppAddnumeffMasterData> QueryAddnumeffMasterDataList(
		int addnumeff_id = -1, int msg_target = -1, int target_id = -1
		)
	{
		// Add-number effect rows filtered by id, target type and target id.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppAddnumeffMasterData> result_list = new List<AppAddnumeffMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(addnumeff_id != -1) {
			ConcatAnd(select_query, "id=:addnumeff_id");
			query_params[":addnumeff_id"] = addnumeff_id;
		}
		if(msg_target != -1) {
			ConcatAnd(select_query, "msg_target=:msg_target");
			query_params[":msg_target"] = msg_target;
		}
		if(target_id != -1) {
			ConcatAnd(select_query, "target_id=:target_id");
			query_params[":target_id"] = target_id;
		}
		
		DataTable dt = local_db_manager.Select(null, "addnumeff", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppAddnumeffMasterData tmp_data = new AppAddnumeffMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// 付随エフェクト加算マスタデータ取得
	public static AppAddnumeffMasterData QueryAddnumeffMasterData(int addnumeff_id)
	{
		// Returns one add-number effect row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:addnumeff_id";
		query_params[":addnumeff_id"] = addnumeff_id;
		
		DataTable dt = local_db_manager.Select(null, "addnumeff", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppAddnumeffMasterData result_data = new AppAddnumeffMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// ヘルプマスタデータ取得
	public static List<AppHelpMasterData> QueryHelpMasterDataList(
		int help_id = -1, int parent_help_id = -1
		)
	{
		// Help entries filtered by id and by parent_help_id, so the children of one help entry can
		// be listed.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppHelpMasterData> result_list = new List<AppHelpMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(help_id != -1) {
			ConcatAnd(select_query, "id=:help_id");
			query_params[":help_id"] = help_id;
		}
		if(parent_help_id != -1) {
			ConcatAnd(select_query, "parent_help_id=:parent_help_id");
			query_params[":parent_help_id"] = parent_help_id;
		}

		DataTable dt = local_db_manager.Select(null, "help", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppHelpMasterData tmp_data = new AppHelpMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// ヘルプマスタデータ取得
	public static AppHelpMasterData QueryHelpMasterData(int help_id)
	{
		// Returns one help entry by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:help_id";
		query_params[":help_id"] = help_id;
		
		DataTable dt = local_db_manager.Select(null, "help", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppHelpMasterData result_data = new AppHelpMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// 変性抽選マスタデータ取得
	public static List<AppToabilityLotteryMasterData> QueryToabilityLotteryMasterDataList(
		int toability_lottery_id = -1
		)
	{
		// Lottery list read from the regular or the event table, depending on a constant.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		List<AppToabilityLotteryMasterData> result_list = new List<AppToabilityLotteryMasterData>();

		// A nonzero to_ability_event_flg switches reading to the _event table; the single-record
		// and parameter methods test the same flag, so all three read from a matching set of
		// tables.
		int event_flg = AppConstContainer.GetInstance().GetConstIntValue("to_ability_event_flg");
		string use_table = "toability_lottery";
		if(event_flg != 0) {
			use_table = "toability_lottery_event";
		}
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(toability_lottery_id != -1) {
			ConcatAnd(select_query, "id=:toability_lottery_id");
			query_params[":toability_lottery_id"] = toability_lottery_id;
		}

		DataTable dt = local_db_manager.Select(null, use_table, select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppToabilityLotteryMasterData tmp_data = new AppToabilityLotteryMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// 変性抽選マスタデータ取得
	public static AppToabilityLotteryMasterData QueryToabilityLotteryMasterData(int toability_lottery_id)
	{
		// Returns one lottery row by id or null from the table the event flag selects.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		int event_flg = AppConstContainer.GetInstance().GetConstIntValue("to_ability_event_flg");
		string use_table = "toability_lottery";
		if(event_flg != 0) {
			use_table = "toability_lottery_event";
		}
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:toability_lottery_id";
		query_params[":toability_lottery_id"] = toability_lottery_id;
		
		DataTable dt = local_db_manager.Select(null, use_table, select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppToabilityLotteryMasterData result_data = new AppToabilityLotteryMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	// 変性抽選パラメータマスタデータ取得
	public static List<AppToabilityLotteryParamMasterData> QueryToabilityLotteryParamMasterDataList(
		int toability_lottery_id, int consume_diam_num = -1, int elem_idx = -1
		)
	{
		// toability_lottery_id has no default, yet -1 is still handled as "no filter" like the
		// optional parameters.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();

		List<AppToabilityLotteryParamMasterData> result_list = new List<AppToabilityLotteryParamMasterData>();

		int event_flg = AppConstContainer.GetInstance().GetConstIntValue("to_ability_event_flg");
		string use_table = "toability_lottery_param";
		if(event_flg != 0) {
			use_table = "toability_lottery_param_event";
		}
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(toability_lottery_id != -1) {
			ConcatAnd(select_query, "toability_lottery_id=:toability_lottery_id");
			query_params[":toability_lottery_id"] = toability_lottery_id;
		}
		if(consume_diam_num != -1) {
			ConcatAnd(select_query, "consume_diam_num=:consume_diam_num");
			query_params[":consume_diam_num"] = consume_diam_num;
		}
		if(elem_idx != -1) {
			ConcatAnd(select_query, "elem_idx=:elem_idx");
			query_params[":elem_idx"] = elem_idx;
		}

		// Sorted by lottery id, then diamond count, then element index; "asc" appears once at the
		// end, and since ascending is SQL's default, the first two keys sort ascending too.
		StringBuilder order_query = new StringBuilder();
		order_query.Append("order by ");
		order_query.Append("toability_lottery_id" + ", ");
		order_query.Append("consume_diam_num" + ", ");
		order_query.Append("elem_idx" + " asc");


		DataTable dt = local_db_manager.Select(null, use_table, select_query.ToString(), order_query.ToString(), query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppToabilityLotteryParamMasterData tmp_data = new AppToabilityLotteryParamMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// アセットバージョンマスタデータ取得
	public static AppAssetVersionMasterData QueryAssetVersionMasterData(int category, string filename)
	{
		// Both category and filename must match, filename being a quoted text placeholder; the
		// first row found is returned, or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		StringBuilder sbuilder = new StringBuilder();
		ConcatAnd(sbuilder, "category=:category");
		query_params[":category"] = category;
		ConcatAnd(sbuilder, "filename=':filename'");
		query_params[":filename"] = filename;
		
		select_query = sbuilder.ToString();
		
		DataTable dt = local_db_manager.Select(null, "asset_version", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppAssetVersionMasterData result_data = new AppAssetVersionMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// アセットバージョンマスタデータ取得
	public static List<AppAssetVersionMasterData> QueryAssetVersionMasterDataList(
		int category = -1, string filename = null
		)
	{
		// Asset versions filtered by category, filename or both; with neither, the condition is
		// empty.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppAssetVersionMasterData> result_list = new List<AppAssetVersionMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(category != -1) {
			ConcatAnd(select_query, "category=:category");
			query_params[":category"] = category;
		}
		if(filename != null) {
			ConcatAnd(select_query, "filename=':filename'");
			query_params[":filename"] = filename;
		}
		
		DataTable dt = local_db_manager.Select(null, "asset_version", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppAssetVersionMasterData tmp_data = new AppAssetVersionMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// アセットカテゴリマスタデータ取得
	public static AppAssetCategoryMasterData QueryAssetCategoryMasterData(int category)
	{
		// Matched on the category column rather than id; returns the first row or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "category=:category";
		query_params[":category"] = category;
		
		DataTable dt = local_db_manager.Select(null, "asset_category", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppAssetCategoryMasterData result_data = new AppAssetCategoryMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// イベント専用マスタデータ取得
	public static List<AppGeneralEventMasterData> QueryGeneralEventMasterDataList(
		int general_event_id = -1, int event_id = -1, int term_type = -1
		)
	{
		// General event rows filtered by id, event and term type, joined with AND.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppGeneralEventMasterData> result_list = new List<AppGeneralEventMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(general_event_id != -1) {
			ConcatAnd(select_query, "id=:general_event_id");
			query_params[":general_event_id"] = general_event_id;
		}
		if(event_id != -1) {
			ConcatAnd(select_query, "event_id=:event_id");
			query_params[":event_id"] = event_id;
		}
		if(term_type != -1) {
			ConcatAnd(select_query, "term_type=:term_type");
			query_params[":term_type"] = term_type;
		}
		
		DataTable dt = local_db_manager.Select(null, "general_event", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppGeneralEventMasterData tmp_data = new AppGeneralEventMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// イベント専用マスタデータ取得
	public static AppGeneralEventMasterData QueryGeneralEventMasterData(int general_event_id)
	{
		// Returns one general event row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:general_event_id";
		query_params[":general_event_id"] = general_event_id;
		
		DataTable dt = local_db_manager.Select(null, "general_event", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppGeneralEventMasterData result_data = new AppGeneralEventMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// イベント報酬マスタデータ取得
	public static List<AppGeneralEventRewardMasterData> QueryGeneralEventRewardMasterDataList(
		int general_event_reward_id = -1, int event_id = -1, int term_type = -1
		)
	{
		// Reward rows filtered by id, event and term type, the same filters as the general event
		// list.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppGeneralEventRewardMasterData> result_list = new List<AppGeneralEventRewardMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(general_event_reward_id != -1) {
			ConcatAnd(select_query, "id=:general_event_reward_id");
			query_params[":general_event_reward_id"] = general_event_reward_id;
		}
		if(event_id != -1) {
			ConcatAnd(select_query, "event_id=:event_id");
			query_params[":event_id"] = event_id;
		}
		if(term_type != -1) {
			ConcatAnd(select_query, "term_type=:term_type");
			query_params[":term_type"] = term_type;
		}
		
		DataTable dt = local_db_manager.Select(null, "general_event_reward", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppGeneralEventRewardMasterData tmp_data = new AppGeneralEventRewardMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// イベント報酬マスタデータ取得
	public static AppGeneralEventRewardMasterData QueryGeneralEventRewardMasterData(int general_event_reward_id)
	{
		// Returns one reward row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:general_event_reward_id";
		query_params[":general_event_reward_id"] = general_event_reward_id;
		
		DataTable dt = local_db_manager.Select(null, "general_event_reward", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppGeneralEventRewardMasterData result_data = new AppGeneralEventRewardMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}
	
	
	// レイドイベント制御情報マスタデータ取得
	public static List<AppRaidControlMasterData> QueryRaidControlMasterDataList(
		int raid_control_id = -1, int event_id = -1
		)
	{
		// Raid control rows filtered by id and by event.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppRaidControlMasterData> result_list = new List<AppRaidControlMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(raid_control_id != -1) {
			ConcatAnd(select_query, "id=:raid_control_id");
			query_params[":raid_control_id"] = raid_control_id;
		}
		if(event_id != -1) {
			ConcatAnd(select_query, "event_id=:event_id");
			query_params[":event_id"] = event_id;
		}
		
		DataTable dt = local_db_manager.Select(null, "raid_control", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppRaidControlMasterData tmp_data = new AppRaidControlMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// レイドイベント制御情報マスタデータ取得
	public static AppRaidControlMasterData QueryRaidControlMasterData(int raid_control_id)
	{
		// Returns one raid control row by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:raid_control_id";
		query_params[":raid_control_id"] = raid_control_id;
		
		DataTable dt = local_db_manager.Select(null, "raid_control", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppRaidControlMasterData result_data = new AppRaidControlMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// アプリ利用規約マスタデータ取得
	public static List<AppPolicyMasterData> QueryPolicyMasterDataList(
		int policy_id = -1, string cur_datetime = null
		)
	{
		// Policy list limited to the iOS and All device types, with an optional id and an optional
		// publish window.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppPolicyMasterData> result_list = new List<AppPolicyMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(policy_id != -1) {
			ConcatAnd(select_query, "id=:policy_id");
			query_params[":policy_id"] = policy_id;
		}
		// デバイス情報（iOS/Common）
		ConcatAnd(select_query, "(device_type="+(int)AppDataConst.eDeviceType.IOS+" OR device_type="+(int)AppDataConst.eDeviceType.All+")");
		// Same inclusive window test on publish_date and close_date as the news list, sharing one
		// :cur_datetime entry.
		if(cur_datetime != null) {
			// 指定値を超えておらず
			ConcatAnd(select_query, "publish_date<=':cur_datetime'");

			// 指定値を下回らないこと
			ConcatAnd(select_query, "close_date>=':cur_datetime'");
			query_params[":cur_datetime"] = cur_datetime;
		}
		
		DataTable dt = local_db_manager.Select(null, "policy", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppPolicyMasterData tmp_data = new AppPolicyMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// アプリ利用規約マスタデータ取得
	public static AppPolicyMasterData QueryPolicyMasterData(int policy_id)
	{
		// Returns one policy by id or null, with no device or date filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:policy_id";
		query_params[":policy_id"] = policy_id;
		
		DataTable dt = local_db_manager.Select(null, "policy", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppPolicyMasterData result_data = new AppPolicyMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// バナーマスタデータ取得
	public static List<AppBannerMasterData> QueryBannerMasterDataList(
		int banner_id = -1, int banner_view_type = -1, string cur_datetime = null
		)
	{
		// Banner list limited to the iOS and All device types, with optional id, view type and
		// publish window.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppBannerMasterData> result_list = new List<AppBannerMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(banner_id != -1) {
			ConcatAnd(select_query, "id=:banner_id");
			query_params[":banner_id"] = banner_id;
		}
		// デバイス情報（iOS/Common）
		ConcatAnd(select_query, "(device_type="+(int)AppDataConst.eDeviceType.IOS+" OR device_type="+(int)AppDataConst.eDeviceType.All+")");
		// banner_view_type is joined after the device test; ConcatAnd's joining keeps the order
		// harmless.
		if(banner_view_type != -1) {
			ConcatAnd(select_query, "banner_view_type=:banner_view_type");
			query_params[":banner_view_type"] = banner_view_type;
		}
		// Inclusive window on publish_date and close_date, compared as text.
		if(cur_datetime != null) {
			// 指定値を超えておらず
			ConcatAnd(select_query, "publish_date<=':cur_datetime'");
			
			// 指定値を下回らないこと
			ConcatAnd(select_query, "close_date>=':cur_datetime'");
			query_params[":cur_datetime"] = cur_datetime;
		}
		
		DataTable dt = local_db_manager.Select(null, "banner", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppBannerMasterData tmp_data = new AppBannerMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// バナーマスタデータ取得
	public static AppBannerMasterData QueryBannerMasterData(int banner_id)
	{
		// Returns one banner by id or null, with no device or date filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:banner_id";
		query_params[":banner_id"] = banner_id;
		
		DataTable dt = local_db_manager.Select(null, "banner", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppBannerMasterData result_data = new AppBannerMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// ゲーム内Tipsマスタデータ取得
	public static List<AppTipsMasterData> QueryTipsMasterDataList(
		int tips_id = -1
		)
	{
		// Tips list limited to the iOS and All device types, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppTipsMasterData> result_list = new List<AppTipsMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(tips_id != -1) {
			ConcatAnd(select_query, "id=:tips_id");
			query_params[":tips_id"] = tips_id;
		}
		// デバイス情報（iOS/Common）
		ConcatAnd(select_query, "(device_type="+(int)AppDataConst.eDeviceType.IOS+" OR device_type="+(int)AppDataConst.eDeviceType.All+")");
		
		DataTable dt = local_db_manager.Select(null, "tips", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppTipsMasterData tmp_data = new AppTipsMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// ゲーム内Tipsマスタデータ取得
	public static AppTipsMasterData QueryTipsMasterData(int tips_id)
	{
		// Returns one tip by id or null, with no device filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:tips_id";
		query_params[":tips_id"] = tips_id;
		
		DataTable dt = local_db_manager.Select(null, "tips", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppTipsMasterData result_data = new AppTipsMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// NPCユーザーマスタデータ取得
	public static List<AppNpcUserMasterData> QueryNpcUserMasterDataList(
		int npc_user_id = -1
		)
	{
		// NPC user list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppNpcUserMasterData> result_list = new List<AppNpcUserMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(npc_user_id != -1) {
			ConcatAnd(select_query, "id=:npc_user_id");
			query_params[":npc_user_id"] = npc_user_id;
		}

		DataTable dt = local_db_manager.Select(null, "npc_user", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppNpcUserMasterData tmp_data = new AppNpcUserMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// NPCユーザーマスタデータ取得
	public static AppNpcUserMasterData QueryNpcUserMasterData(int npc_user_id)
	{
		// Returns one NPC user by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:npc_user_id";
		query_params[":npc_user_id"] = npc_user_id;
		
		DataTable dt = local_db_manager.Select(null, "npc_user", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppNpcUserMasterData result_data = new AppNpcUserMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// NPCユニットマスタデータ取得
	public static List<AppNpcUnitMasterData> QueryNpcUnitMasterDataList(
		int npc_unit_id = -1
		)
	{
		// NPC unit list, with the optional id filter.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppNpcUnitMasterData> result_list = new List<AppNpcUnitMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(npc_unit_id != -1) {
			ConcatAnd(select_query, "id=:npc_unit_id");
			query_params[":npc_unit_id"] = npc_unit_id;
		}

		DataTable dt = local_db_manager.Select(null, "npc_unit", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppNpcUnitMasterData tmp_data = new AppNpcUnitMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// NPCユニットマスタデータ取得
	public static AppNpcUnitMasterData QueryNpcUnitMasterData(int npc_unit_id)
	{
		// Returns one NPC unit by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:npc_unit_id";
		query_params[":npc_unit_id"] = npc_unit_id;
		
		DataTable dt = local_db_manager.Select(null, "npc_unit", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppNpcUnitMasterData result_data = new AppNpcUnitMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// 定数マスタデータ取得
	public static List<AppConstantMasterData> QueryConstantMasterDataList(
		int constant_id = -1, string constant_key = null, bool use_like_key = false
		)
	{
		// Constant list by id or by key, the key matched either exactly or with LIKE.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppConstantMasterData> result_list = new List<AppConstantMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(constant_id != -1) {
			ConcatAnd(select_query, "id=:constant_id");
			query_params[":constant_id"] = constant_id;
		}
		if(constant_key != null) {
			// With use_like_key the caller supplies any wildcards: "event_%" matches every key
			// starting with event_; without it the key must match exactly.
			if(use_like_key) {
				ConcatAnd(select_query, "constant_key like ':constant_key'");
				query_params[":constant_key"] = constant_key;
			}
			else {
				ConcatAnd(select_query, "constant_key=':constant_key'");
				query_params[":constant_key"] = constant_key;
			}
		}
		
		DataTable dt = local_db_manager.Select(null, "constant", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppConstantMasterData tmp_data = new AppConstantMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// 定数イベント用マスタデータ取得
	public static List<AppConstantEventMasterData> QueryConstantEventMasterDataList(
		int constant_event_id = -1, string constant_key = null, bool use_like_key = false, string valid_date = null
		)
	{
		// Event constant list with the same id and key options as the constant list, plus an
		// optional validity date.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppConstantEventMasterData> result_list = new List<AppConstantEventMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(constant_event_id != -1) {
			ConcatAnd(select_query, "id=:constant_event_id");
			query_params[":constant_event_id"] = constant_event_id;
		}
		if(constant_key != null) {
			if(use_like_key) {
				ConcatAnd(select_query, "constant_key like ':constant_key'");
				query_params[":constant_key"] = constant_key;
			}
			else {
				ConcatAnd(select_query, "constant_key=':constant_key'");
				query_params[":constant_key"] = constant_key;
			}
		}
		// valid_date must fall between valid_date_start and valid_date_end inclusive, compared as
		// text.
		if(valid_date != null) {
			// 指定値の間の時間であること
			ConcatAnd(select_query, "valid_date_start<=':valid_date'");
			ConcatAnd(select_query, "valid_date_end>=':valid_date'");
			query_params[":valid_date"] = valid_date;
		}
		
		DataTable dt = local_db_manager.Select(null, "constant_event", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppConstantEventMasterData tmp_data = new AppConstantEventMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// アチーブマスタデータ件数取得
	public static int CountAchieveMasterData(
		int achieve_id = -1, int achieve_cat = -1, int achieve_cat_seq = -1, int send_message_id = -1
		)
	{
		// Same filters as QueryAchieveMasterDataList, but returns only the row count from
		// CountData, without building any objects.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(achieve_id != -1) {
			ConcatAnd(select_query, "id=:achieve_id");
			query_params[":achieve_id"] = achieve_id;
		}
		if(achieve_cat != -1) {
			ConcatAnd(select_query, "achieve_cat=:achieve_cat");
			query_params[":achieve_cat"] = achieve_cat;
		}
		if(achieve_cat_seq != -1) {
			ConcatAnd(select_query, "achieve_cat_seq=:achieve_cat_seq");
			query_params[":achieve_cat_seq"] = achieve_cat_seq;
		}
		if(send_message_id != -1) {
			ConcatAnd(select_query, "send_message_id=:send_message_id");
			query_params[":send_message_id"] = send_message_id;
		}
		
		return local_db_manager.CountData("achieve", select_query.ToString(), null, query_params);
	}


	// アチーブマスタデータ取得
	public static List<AppAchieveMasterData> QueryAchieveMasterDataList(
		int achieve_id = -1, int achieve_cat = -1, int achieve_cat_seq = -1, int send_message_id = -1
		)
	{
		// Achievement rows filtered by id, category, sequence within the category and
		// send_message_id.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppAchieveMasterData> result_list = new List<AppAchieveMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(achieve_id != -1) {
			ConcatAnd(select_query, "id=:achieve_id");
			query_params[":achieve_id"] = achieve_id;
		}
		if(achieve_cat != -1) {
			ConcatAnd(select_query, "achieve_cat=:achieve_cat");
			query_params[":achieve_cat"] = achieve_cat;
		}
		if(achieve_cat_seq != -1) {
			ConcatAnd(select_query, "achieve_cat_seq=:achieve_cat_seq");
			query_params[":achieve_cat_seq"] = achieve_cat_seq;
		}
		if(send_message_id != -1) {
			ConcatAnd(select_query, "send_message_id=:send_message_id");
			query_params[":send_message_id"] = send_message_id;
		}
		
		DataTable dt = local_db_manager.Select(null, "achieve", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppAchieveMasterData tmp_data = new AppAchieveMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}


	// アチーブマスタデータ取得
	public static AppAchieveMasterData QueryAchieveMasterData(int achieve_id)
	{
		// Returns one achievement by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:achieve_id";
		query_params[":achieve_id"] = achieve_id;
		
		DataTable dt = local_db_manager.Select(null, "achieve", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppAchieveMasterData result_data = new AppAchieveMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// デモイベントマスタデータ取得
	public static List<AppEventDemoMasterData> QueryEventDemoMasterDataList(
		int event_demo_id = -1, string cur_datetime = null
		)
	{
		// Demo event list with an optional id and an optional inclusive publish window.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		List<AppEventDemoMasterData> result_list = new List<AppEventDemoMasterData>();
		
		StringBuilder select_query = new StringBuilder();
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		if(event_demo_id != -1) {
			ConcatAnd(select_query, "id=:event_demo_id");
			query_params[":event_demo_id"] = event_demo_id;
		}
		if(cur_datetime != null) {
			// 指定値を超えておらず
			ConcatAnd(select_query, "publish_date<=':cur_datetime'");
			// 指定値を下回らないこと
			ConcatAnd(select_query, "close_date>=':cur_datetime'");
			query_params[":cur_datetime"] = cur_datetime;
		}
		
		DataTable dt = local_db_manager.Select(null, "event_demo", select_query.ToString(), null, query_params);
		
		foreach(DataRow row_data in dt.Rows) {
			AppEventDemoMasterData tmp_data = new AppEventDemoMasterData();
			
			tmp_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
			
			result_list.Add(tmp_data);
		}
		
		return result_list;
	}
	
	
	// デモイベントマスタデータ取得
	public static AppEventDemoMasterData QueryEventDemoMasterData(int event_demo_id)
	{
		// Returns one demo event by id or null.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		string select_query;
		Dictionary<string, object> query_params = new Dictionary<string, object>();
		
		select_query = "id=:event_demo_id";
		query_params[":event_demo_id"] = event_demo_id;
		
		DataTable dt = local_db_manager.Select(null, "event_demo", select_query, null, query_params);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppEventDemoMasterData result_data = new AppEventDemoMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// スカウトアイテム付与テーブルマスタデータ取得
	public static AppMintableMasterData QueryMintableMasterData()
	{
		// No condition or parameters are passed, so the first row of the whole mintable table is
		// used, or null when it is empty.
		aeLocalDbManager local_db_manager = aeLocalDbManager.GetInstance();
		
		DataTable dt = local_db_manager.Select(null, "mintable", null, null, null);
		
		if(dt.Rows.Count <= 0){
			return null;
		}
		
		DataRow row_data = dt.Rows[0];
		
		AppMintableMasterData result_data = new AppMintableMasterData();
		
		result_data.UnserializeFrom(row_data, AppDataConst.eMustExists.True);
		
		return result_data;
	}


	// -------------------------- その他の処理
	
	public static void ConcatAnd(StringBuilder total_condition, string add_condition)
	{
		// Example: an empty builder plus "id=:a" gives "id=:a"; adding "rarity=:b" gives "id=:a
		// AND rarity=:b". Only emptiness is tested, so any text already in the builder gets
		// joined.
		if(total_condition.Length <= 0) {
			total_condition.Append(add_condition);
		}
		else {
			total_condition.Append(" AND ");
			total_condition.Append(add_condition);
		}
	}
	
	
	/// <summary>
	/// Same joining rule with " OR "; mixing it with ConcatAnd in one builder relies on SQL
	/// precedence, where AND binds tighter, so "a OR b AND c" means a OR (b AND c).
	/// </summary>
	public static void ConcatOr(StringBuilder total_condition, string add_condition)
	{
		if(total_condition.Length <= 0) {
			total_condition.Append(add_condition);
		}
		else {
			total_condition.Append(" OR ");
			total_condition.Append(add_condition);
		}
	}


	/// <summary>
	/// Disposes master data unless the cache manager still holds an entry under its identifier,
	/// since cached objects are still in use there; null is ignored, and objects that are not
	/// IDisposable are left as they are.
	/// </summary>
	public static void DisposeData(AppIMasterData data)
	{
		if(data == null) {
			return;
		}

		AppCacheDataManager cache_mgr = AppCacheDataManager.GetInstance();
		
		string identifier = data.GetCacheIdentifier();
		if(cache_mgr.IsExists(identifier)) {
			// キャッシュに格納中なので、破棄しない
			return;
		}

		// Dispose可能のみDisposeする
		if(data is IDisposable) {
			((IDisposable)(data)).Dispose();
		}
	}


	/// <summary>
	/// User data is disposed directly, with no cache check; null is ignored.
	/// </summary>
	public static void DisposeData(AppUserDataBase data)
	{
		if(data == null) {
			return;
		}

		data.Dispose();
	}


	// リスト内データのDispose処理
	public static void SafeDeepClearData(IList list)
	{
		if(list == null) {
			return;
		}

		// Walks from last to first and handles each element by type: master data goes through the
		// cache check, user data is disposed directly, any other IDisposable is disposed, and
		// anything else is left alone. The list is then emptied, including cached master data that
		// was not disposed and lives on in the cache.
		for(int i = list.Count - 1; i >= 0 ; i--) {
			object value = list[i];
			
			// i番の値
			AppIMasterData wk_master_data = value as AppIMasterData;
			// Master data is tested first, so an element that is both master data and IDisposable
			// stays undisposed while it is cached.
			if(wk_master_data != null) {
				DisposeData(wk_master_data);
			}
			else {
				AppUserDataBase wk_user_data = value as AppUserDataBase;
				if(wk_user_data != null) {
					DisposeData(wk_user_data);
				}
				else {
					IDisposable wk_dispose = value as IDisposable;
					if(wk_dispose != null) {
						wk_dispose.Dispose();
					}
				}
			}
		}
		
		// Dispose済みのデータを削除
		list.Clear();
		
		return;
	}
	
	
	// -------------------------- IDictionaryからデータを取得・格納の処理


	public static string GetStringValue(IDictionary container, string key, AppDataConst.eMustExists must_exists)
	{
		// A missing key gives an empty string rather than null; a present value is turned into
		// text with ToString, so a stored number 5 comes back as "5".
		string result_val = string.Empty;

		if(container.Contains(key)) {
			object tmp_val = container[key];
			result_val = tmp_val.ToString();
		}
		
		return result_val;
	}
	
	/// <summary>
	/// Returns the value only when its runtime type is exactly aeJsonData; a missing key or a value
	/// of any other type, a derived one included, gives null.
	/// </summary>
	public static aeJsonData GetJsonValue(IDictionary container, string key, AppDataConst.eMustExists must_exists)
	{
		aeJsonData result_val = null;
		
		if(container.Contains(key)) {
			object tmp_val = container[key];
			Type tmp_type = tmp_val.GetType();
			if(tmp_type.Equals(typeof(aeJsonData))) {
				result_val = (aeJsonData)tmp_val;
			}
		}
		
		return result_val;
	}
	
	/// <summary>
	/// Accepts any value whose type implements an interface named IDictionary, found by name
	/// through GetInterface; otherwise, or when the key is missing, returns null.
	/// </summary>
	public static IDictionary GetDictionaryValue(IDictionary container, string key, AppDataConst.eMustExists must_exists)
	{
		IDictionary result_dic = null;
		
		if(container.Contains(key)) {
			object tmp_dic = container[key];
			Type tmp_type = tmp_dic.GetType();
			if(tmp_type.GetInterface("IDictionary") != null) {
				result_dic = (IDictionary)tmp_dic;
			}
		}
		
		return result_dic;
	}

	/// <summary>
	/// Parses the value's text form, so a stored long 123 and the string "123" both give 123; a
	/// missing key or text that is not a whole number, such as "1.5", gives 0.
	/// </summary>
	public static long GetLongValue(IDictionary container, string key, AppDataConst.eMustExists must_exists)
	{
		long result_val = 0;

		if(container.Contains(key)) {
			object tmp_val = container[key];
			long tmp_result_val = 0;
			if(long.TryParse(tmp_val.ToString(), out tmp_result_val)) {
				result_val = tmp_result_val;
			}
		}
		
		return result_val;
	}
	
	/// <summary>
	/// Same as GetLongValue but narrower: text beyond int's range, such as "3000000000", fails to
	/// parse and gives 0.
	/// </summary>
	public static int GetIntValue(IDictionary container, string key, AppDataConst.eMustExists must_exists)
	{
		int result_val = 0;

		if(container.Contains(key)) {
			object tmp_val = container[key];
			int tmp_result_val = 0;
			if(int.TryParse(tmp_val.ToString(), out tmp_result_val)) {
				result_val = tmp_result_val;
			}
		}
		
		return result_val;
	}

	/// <summary>
	/// Any nonzero integer reads as true: "1" and "2" give true, "0" gives false, and text such as
	/// "true" fails the integer parse and so gives false. SetBoolValue writes "1" or "0", which
	/// this reads back.
	/// </summary>
	public static bool GetBoolValue(IDictionary container, string key, AppDataConst.eMustExists must_exists)
	{
		bool result_val = false;

		int tmp_int_val = GetIntValue(container, key, must_exists);
		if(tmp_int_val != 0) {
			result_val = true;
		}
		
		return result_val;
	}
	
	public static float GetFloatValue(IDictionary container, string key, AppDataConst.eMustExists must_exists)
	{
		float result_val = 0;

		if(container.Contains(key)) {
			// AllowThousands lets a group separator pass, so "1,234.5" parses as 1234.5.
			object tmp_val = container[key];
			float tmp_result_val = 0;
			// Parses with the invariant culture, so a decimal point reads the same on every device.
			// A missing or unparsable value gives 0.
			if(float.TryParse(Convert.ToString(tmp_val, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmp_result_val)) {
				result_val = tmp_result_val;
			}
		}
		
		return result_val;
	}


	/// <summary>
	/// Clears dst_values, then appends num values read from key_prefix1 to key_prefixN; under
	/// NoNumFirst the first key is the bare prefix, so prefix "reward" with num 3 reads "reward",
	/// "reward2", "reward3". Missing keys still add an entry, an empty string, so the list ends
	/// with exactly num items.
	/// </summary>
	public static void GetStringValues(IList dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		dst_values.Clear();
		
		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			string tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetStringValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetStringValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values.Add(tmp_val);
		}
	}
	
	/// <summary>
	/// Same key scheme as GetStringValues; missing or non-numeric entries add 0.
	/// </summary>
	public static void GetLongValues(IList dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		dst_values.Clear();

		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			long tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetLongValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetLongValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values.Add(tmp_val);
		}
	}
	
	/// <summary>
	/// Same key scheme as GetStringValues; entries outside int range or missing add 0.
	/// </summary>
	public static void GetIntValues(IList dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		dst_values.Clear();

		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			int tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetIntValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetIntValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values.Add(tmp_val);
		}
	}
	
	/// <summary>
	/// Same key scheme as GetStringValues; each entry follows GetBoolValue, so a missing key adds
	/// false.
	/// </summary>
	public static void GetBoolValues(IList dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		dst_values.Clear();

		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			bool tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetBoolValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetBoolValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values.Add(tmp_val);
		}
	}
	
	/// <summary>
	/// Same key scheme as GetStringValues; missing or unparsable entries add 0.
	/// </summary>
	public static void GetFloatValues(IList dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		dst_values.Clear();

		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			float tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetFloatValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetFloatValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values.Add(tmp_val);
		}
	}
	
	/// <summary>
	/// Array form: writes dst_values[0] to dst_values[num-1] without clearing, so the array needs
	/// at least num elements, and any elements past num keep their old values.
	/// </summary>
	public static void GetStringValueArr(string[] dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			string tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetStringValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetStringValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values[upd_key_num-1] = tmp_val;
		}
	}
	
	/// <summary>
	/// Array form of GetLongValues with the same key scheme and the same length rule as
	/// GetStringValueArr.
	/// </summary>
	public static void GetLongValueArr(long[] dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			long tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetLongValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetLongValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values[upd_key_num-1] = tmp_val;
		}
	}
	
	/// <summary>
	/// Array form of GetIntValues; element i receives key_prefix(i+1), or the bare prefix for
	/// element 0 under NoNumFirst.
	/// </summary>
	public static void GetIntValueArr(int[] dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			int tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetIntValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetIntValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values[upd_key_num-1] = tmp_val;
		}
	}
	
	/// <summary>
	/// Array form of GetBoolValues; missing keys write false into their slot.
	/// </summary>
	public static void GetBoolValueArr(bool[] dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			bool tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetBoolValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetBoolValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values[upd_key_num-1] = tmp_val;
		}
	}
	
	/// <summary>
	/// Array form of GetFloatValues; missing or unparsable keys write 0 into their slot.
	/// </summary>
	public static void GetFloatValueArr(float[] dst_values, IDictionary container, string key_prefix, int num, AppDataConst.eMustExists must_exists, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		for(int upd_key_num = 1; upd_key_num <= num; upd_key_num++) {
			float tmp_val;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				tmp_val = GetFloatValue(container, key_prefix, must_exists);
			}
			else {
				tmp_val = GetFloatValue(container, key_prefix+upd_key_num, must_exists);
			}
			dst_values[upd_key_num-1] = tmp_val;
		}
	}
	
	
	/// <summary>
	/// Adds the key or overwrites the existing entry.
	/// </summary>
	public static void SetStringValue(IDictionary container, string key, string value)
	{
		container[key] = value;
	}
	
	/// <summary>
	/// A value typed NotJson is skipped, which leaves any existing entry under key untouched rather
	/// than clearing it.
	/// </summary>
	public static void SetJsonValue(IDictionary container, string key, aeJsonData value)
	{
		if(value.GetJsonType() == aeJsonData.eType.NotJson) {
			// データが空なので、そのまま無視する
			return;
		}
		container[key] = value;
	}
	
	/// <summary>
	/// Stores the number itself, not text; GetLongValue reads it back through its text form.
	/// </summary>
	public static void SetLongValue(IDictionary container, string key, long value)
	{
		container[key] = value;
	}
	
	/// <summary>
	/// Stores the int itself; GetIntValue and GetBoolValue read it back through its text form.
	/// </summary>
	public static void SetIntValue(IDictionary container, string key, int value)
	{
		container[key] = value;
	}
	
	/// <summary>
	/// Booleans are stored as the strings "1" and "0", the form GetBoolValue parses back.
	/// </summary>
	public static void SetBoolValue(IDictionary container, string key, bool value)
	{
		container[key] = value ? "1" : "0";
	}
	
	/// <summary>
	/// Widened to double before storing, which keeps the float's exact binary value: 0.1f is stored
	/// as 0.10000000149011612.
	/// </summary>
	public static void SetFloatValue(IDictionary container, string key, float value)
	{
		container[key] = (double)value;
	}
	
	
	/// <summary>
	/// Writes each element under key_prefix plus its 1-based position, mirroring GetStringValues:
	/// {"a", "b"} with prefix "msg" gives msg1 and msg2, or msg and msg2 under NoNumFirst. Keys
	/// beyond the list's length are left untouched, so a shorter list does not erase older entries.
	/// </summary>
	public static void SetStringValues(IDictionary container, string key_prefix, IList values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(string tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetStringValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// The foreach unboxes each element as long, so the list must hold longs; a boxed int fails the
	/// cast.
	/// </summary>
	public static void SetLongValues(IDictionary container, string key_prefix, IList values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(long tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetLongValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Each element is cast to int by the foreach and stored as a number under the shared key
	/// scheme.
	/// </summary>
	public static void SetIntValues(IDictionary container, string key_prefix, IList values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(int tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetIntValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Each element is written as "1" or "0" through SetBoolValue.
	/// </summary>
	public static void SetBoolValues(IDictionary container, string key_prefix, IList values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(bool tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetBoolValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Each element is cast to float and stored as a double through SetFloatValue.
	/// </summary>
	public static void SetFloatValues(IDictionary container, string key_prefix, IList values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(float tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetFloatValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Array form of SetStringValues with the same keys; the whole array is written, not a count.
	/// </summary>
	public static void SetStringValueArr(IDictionary container, string key_prefix, string[] values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(string tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetStringValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Array form of SetLongValues; element i goes to key_prefix(i+1), or to the bare prefix for
	/// element 0 under NoNumFirst.
	/// </summary>
	public static void SetLongValueArr(IDictionary container, string key_prefix, long[] values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(long tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetLongValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Array form of SetIntValues with the same key scheme.
	/// </summary>
	public static void SetIntValueArr(IDictionary container, string key_prefix, int[] values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(int tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetIntValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Array form of SetBoolValues; each element is stored as "1" or "0".
	/// </summary>
	public static void SetBoolValueArr(IDictionary container, string key_prefix, bool[] values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(bool tmp_val in values) {
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetBoolValue(container, wk_key, tmp_val);
		}
	}
	
	/// <summary>
	/// Array form of SetFloatValues; copying into tmp_val leaves the value unchanged, and each
	/// element is stored as a double.
	/// </summary>
	public static void SetFloatValueArr(IDictionary container, string key_prefix, float[] values, AppDataConst.eRefkeyMode refkey_mode = AppDataConst.eRefkeyMode.Normal)
	{
		int upd_key_num = 0;
		foreach(float tmp in values) {
			float tmp_val = tmp;
			upd_key_num++;
			string wk_key;
			if(refkey_mode == AppDataConst.eRefkeyMode.NoNumFirst && upd_key_num <= 1) {
				wk_key = key_prefix;
			}
			else {
				wk_key = key_prefix + upd_key_num;
			}
			SetFloatValue(container, wk_key, tmp_val);
		}
	}


	// -------------------------- JSON用の処理
	
	// JSONの配列の要素数を安全に取得
	public static int GetSafeCount(aeJsonData data)
	{
		// A value that is not an array, such as a dictionary or a leaf, counts as 0 instead of
		// being passed to GetCount.
		if(data.IsArray() == false) {
			return 0;
		}
		return data.GetCount();
	}


	// 文字列で書かれている時刻をUnixTimeに変換
	public static long ToUnixTimeFrom(string src_time)
	{
		// Null, empty or unparsable text gives 0; otherwise the seconds since
		// AppDataConst.UNIX_EPOCH_DATETIME, with any fraction dropped by the cast, so a time 1.9
		// seconds after it gives 1, and a time before it gives a negative value.
		long result_val = 0;

		DateTime tmp_parse_dt;
		if(src_time != null && src_time.Length > 0 &&
		   DateTime.TryParse(src_time, out tmp_parse_dt))
		{
			TimeSpan tmp_parse_ts = tmp_parse_dt - AppDataConst.UNIX_EPOCH_DATETIME;
			result_val = (long)tmp_parse_ts.TotalSeconds;
		}
		
		return result_val;
	}

	// 文字列で書かれている日時を依存する時刻に矯正する
	public static string CorrectDatetimeFormat(string src_time)
	{
		// Text that parses is rewritten as yyyy-MM-dd HH:mm:ss, the layout this file compares
		// against in time-window queries; text that does not parse is returned as given.
		string result_val = src_time;

		DateTime tmp_parse_dt;
		if(src_time.Length > 0 && DateTime.TryParse(src_time, out tmp_parse_dt))
		{
			result_val = tmp_parse_dt.ToString("yyyy-MM-dd HH:mm:ss");
		}
		
		return result_val;
	}


	// MessagePackObjectの値を取得・格納する処理
	public static aeJsonData ConvertFromMessagePackObjectToJsonData(object src)
	{
		// Starts from a naked aeJsonData whose type the inner method sets to Array or Dictionary;
		// the top-level src must be a list or a dictionary, since a bare number or string reaches
		// the throwing branch.
		aeJsonData result_data = aeJsonData.NewNakedJsonData();
		
		InnerConvertFromMessagePackObjectToJsonData(result_data, src);
		
		return result_data;
	}

	/// <summary>
	/// Recursively mirrors lists as JSON arrays and dictionaries as JSON objects: leaves are
	/// converted by ConvertFromPrimitiveToJsonData, and anything it returns null for is treated as
	/// a nested container and converted in turn.
	/// </summary>
	private static void InnerConvertFromMessagePackObjectToJsonData(aeJsonData dst, object src)
	{
		IDictionary dict = null;
		IList array = null;
		if((array = src as IList) != null) {
			dst.SetJsonType(aeJsonData.eType.Array);
			foreach(object tmp_val in array) {
				object tmp_object = tmp_val;
				// Null list elements are dropped, so [1, null, 2] becomes a two-element array and
				// the later indexes shift down.
				if(tmp_object == null) {
					continue;
				}
				
				aeJsonData tmp_data = ConvertFromPrimitiveToJsonData(tmp_object);
				if(tmp_data != null) {
					dst.Add(tmp_data);
					continue;
				}
				
				tmp_data = aeJsonData.NewNakedJsonData();
				InnerConvertFromMessagePackObjectToJsonData(tmp_data, tmp_object);
				dst.Add(tmp_data);
			}
		}
		else if((dict = src as IDictionary) != null) {
			dst.SetJsonType(aeJsonData.eType.Dictionary);
			foreach(DictionaryEntry kv in dict) {
				// Keys are cast to string, so a dictionary with non-string keys throws
				// InvalidCastException here.
				string tmp_key= (string)kv.Key;
				object tmp_val = kv.Value;
				
				Type tmp_type = null;
				if(tmp_val != null) {
					tmp_type = tmp_val.GetType();
				}
				
				// A null dictionary value becomes an empty-string leaf, so the key survives,
				// unlike a null list element.
				if(tmp_type == null) {
					aeJsonData empty_data = aeJsonData.NewNakedJsonData();
					((aeJsonDataInterface)empty_data).SetString(string.Empty);
					dst[tmp_key] = empty_data;
					continue;
				}
				
				aeJsonData tmp_data = ConvertFromPrimitiveToJsonData(tmp_val);
				if(tmp_data != null) {
					dst[tmp_key] = tmp_data;
					continue;
				}
				
				tmp_data = aeJsonData.NewNakedJsonData();

				InnerConvertFromMessagePackObjectToJsonData(tmp_data, kv.Value);
				dst[tmp_key] = tmp_data;
			}
		}
		else {
			Type tmp_type = src.GetType();
			// Anything that is neither a list nor a dictionary, and was not taken as a primitive
			// by the caller, ends the conversion with an exception naming its type.
			throw new Exception("Unrecognize object - " + tmp_type.Name + " " + src.ToString());
		}
	}

	/// <summary>
	/// Returns null for null and for any type not listed below; callers read that null as "not a
	/// primitive" and recurse.
	/// </summary>
	public static aeJsonData ConvertFromPrimitiveToJsonData(object value)
	{
		aeJsonData result_data = null;
		
		Type tmp_type = null;
		if(value != null) {
			tmp_type = value.GetType();
		}
		
		if(tmp_type == null) {
			return result_data;
		}
		
		if(tmp_type == typeof(bool)) {
			aeJsonData tmp_data = aeJsonData.NewNakedJsonData();
			((aeJsonDataInterface)tmp_data).SetBool((bool)value);
			result_data = tmp_data;
		}
		else if(tmp_type == typeof(byte) ||
		        tmp_type == typeof(sbyte) ||
		        tmp_type == typeof(short) ||
		        tmp_type == typeof(ushort) ||
		        tmp_type == typeof(int))
		{
			// Types up to int fit in an int; uint is widened to long below because its top values,
			// e.g. 4000000000, exceed int's range.
			aeJsonData tmp_data = aeJsonData.NewNakedJsonData();
			((aeJsonDataInterface)tmp_data).SetInt(Convert.ToInt32(value));
			result_data = tmp_data;
		}
		else if(tmp_type == typeof(uint))
		{
			aeJsonData tmp_data = aeJsonData.NewNakedJsonData();
			((aeJsonDataInterface)tmp_data).SetLong(Convert.ToInt64(value));
			result_data = tmp_data;
		}
		else if(tmp_type == typeof(long))
		{
			aeJsonData tmp_data = aeJsonData.NewNakedJsonData();
			((aeJsonDataInterface)tmp_data).SetLong((long)value);
			result_data = tmp_data;
		}
		else if(tmp_type == typeof(ulong))
		{
			// ulong can exceed long's range, e.g. 18446744073709551615, so it is kept as its
			// decimal text rather than a number.
			aeJsonData tmp_data = aeJsonData.NewNakedJsonData();
			((aeJsonDataInterface)tmp_data).SetString(value.ToString());
			result_data = tmp_data;
		}
		else if(tmp_type == typeof(double) ||
		        tmp_type == typeof(float))
		{
			// float is widened to double, so both are stored as the same JSON number type.
			aeJsonData tmp_data = aeJsonData.NewNakedJsonData();
			((aeJsonDataInterface)tmp_data).SetDouble(Convert.ToDouble(value));
			result_data = tmp_data;
		}
		else if(tmp_type == typeof(string))
		{
			aeJsonData tmp_data = aeJsonData.NewNakedJsonData();
			((aeJsonDataInterface)tmp_data).SetString((string)value);
			result_data = tmp_data;
		}
		
		return result_data;
	}

	// MessagePackObjectの値を確認用文字列に整形する処理
	public static string MakeDebugStrMessagePackObject(object src)
	{
		// Produces an indented dump starting at nesting level 1, two spaces; each leaf shows its
		// type name in parentheses before its value, so a dictionary holding a = 5 prints
		// "a:(Int32)5" between its braces.
		StringBuilder sbuilder = new StringBuilder();
		
		InnerMakeDebugStrMessagePackObject(sbuilder, src, 1, 0);
		
		return sbuilder.ToString();
	}

	/// <summary>
	/// Writes one container at nest_lv: its opening bracket is indented nest_lv*2 spaces and
	/// prefixed with a comma when idx_in_lv shows it is not the first item at its level, its
	/// entries go one level deeper, and the closing bracket sits at the opening's indent.
	/// </summary>
	private static void InnerMakeDebugStrMessagePackObject(StringBuilder sb, object src, int nest_lv, int idx_in_lv)
	{
		IDictionary dict = null;
		IList array = null;
		if((array = src as IList) != null) {
			// 配列の出力
			string tab_str = new string(' ', nest_lv*2);
			sb.Append(tab_str);
			if(idx_in_lv > 0) {
				sb.Append(",");
			}
			sb.Append("[\n");
			idx_in_lv = 0;
			
			foreach(var tmp_val in array) {
				var tmp_object = tmp_val;
				
				Type tmp_type = null;
				if(tmp_object != null) {
					tmp_type = tmp_object.GetType();
				}

				if(tmp_type == null ||
				   tmp_type == typeof(bool) ||
				   tmp_type == typeof(byte) ||
				   tmp_type == typeof(sbyte) ||
				   tmp_type == typeof(short) ||
				   tmp_type == typeof(ushort) ||
				   tmp_type == typeof(int) ||
				   tmp_type == typeof(uint) ||
				   tmp_type == typeof(long) ||
				   tmp_type == typeof(ulong) ||
				   tmp_type == typeof(double) ||
				   tmp_type == typeof(float) ||
				   tmp_type == typeof(string))
				{
					string wk_tab_str = new string(' ', (nest_lv+1)*2);
					sb.Append(wk_tab_str);
					if(idx_in_lv > 0) {
						sb.Append(",");
					}
					// A null element prints as "(null)"; any other leaf prints as
					// "(TypeName)value".
					sb.Append((tmp_type == null) ? "(null)" : "(" + tmp_type.Name + ")" + tmp_object);
					sb.Append("\n");
				}
				else {
					InnerMakeDebugStrMessagePackObject(sb, tmp_val, nest_lv+1, idx_in_lv);
					idx_in_lv++;
				}
			}
			
			// 末端の出力
			sb.Append(tab_str);
			sb.Append("]\n");
		}
		else if((dict = src as IDictionary) != null) {
			// 辞書の出力
			string tab_str = new string(' ', nest_lv*2);
			sb.Append(tab_str);
			if(idx_in_lv > 0) {
				sb.Append(",");
			}
			sb.Append("{\n");
			idx_in_lv = 0;
			
			foreach(DictionaryEntry kv in dict) {
				string tmp_key= (string)kv.Key;
				
				object tmp_val = kv.Value;
				
				Type tmp_type = null;
				if(tmp_val != null) {
					tmp_type = tmp_val.GetType();
				}
				
				if(tmp_type == null ||
				   tmp_type == typeof(bool) ||
				   tmp_type == typeof(byte) ||
				   tmp_type == typeof(sbyte) ||
				   tmp_type == typeof(short) ||
				   tmp_type == typeof(ushort) ||
				   tmp_type == typeof(int) ||
				   tmp_type == typeof(uint) ||
				   tmp_type == typeof(long) ||
				   tmp_type == typeof(ulong) ||
				   tmp_type == typeof(double) ||
				   tmp_type == typeof(float) ||
				   tmp_type == typeof(string))
				{
					string wk_tab_str = new string(' ', (nest_lv+1)*2);
					sb.Append(wk_tab_str);
					if(idx_in_lv > 0) {
						sb.Append(",");
					}
					sb.Append(tmp_key + ":");
					sb.Append((tmp_type == null) ? "(null)" : "(" + tmp_type.Name + ")" + tmp_val);
					sb.Append("\n");
				}
				else {
					string wk_tab_str = new string(' ', (nest_lv+1)*2);
					sb.Append(wk_tab_str);
					if(idx_in_lv > 0) {
						sb.Append(",");
					}
					sb.Append(tmp_key + ":");
					sb.Append("\n");
					// A nested value under a key starts at index 0, so its bracket gets no comma;
					// the key line just written already carried one if needed.
					InnerMakeDebugStrMessagePackObject(sb, kv.Value, nest_lv+1, 0);
				}
				idx_in_lv++;
			}
			
			// 末端の出力
			sb.Append(tab_str);
			sb.Append("}\n");
		}
		else {
			Type tmp_type = src.GetType();
			// Same rule as the JSON conversion: any non-container value here stops the dump with
			// an exception naming its type.
			throw new Exception("Unrecognize object - " + tmp_type.Name + " " + src.ToString());
		}
	}
	
	// -------------------------- 暗号化・複合の処理


	//「秘密の文字列」を複合化
	public static string DecryptStr(string str)
	{
		//「秘密の文字列」をBase64形式の文字列から byte配列に変換
		byte[] data = System.Convert.FromBase64String(str);
		//「秘密の文字列」をAES暗号化方式(CBCモード,128bit)で複合化
		byte[] secretText = aeCryptography.aeAES.Decrypt(data, TEXTK, TEXTIV, 128, 128, System.Security.Cryptography.PaddingMode.Zeros, System.Security.Cryptography.CipherMode.CBC);

		// Zero padding leaves zero bytes after the text, so the length is taken up to the first
		// zero byte; when none is found the whole buffer is decoded, and text holding a zero byte
		// of its own is cut there.
		int wk_end_num = 0;
		for(;wk_end_num < secretText.Length; wk_end_num++) {
			if(secretText[wk_end_num] == 0) {
				break;
			}
		}
		
		// 「秘密の文字列」をbyte配列から文字列に変換
		string value = Encoding.UTF8.GetString(secretText, 0, wk_end_num);
		
		return value;
	}
	
	
	/// <summary>
	/// Sums the per-step values for 0 through add_num inclusive; step 0 adds 0, so with a 1, b 2, c
	/// 0 and add_num 3 the total is 0 + 2 + 4 + 6 = 12. A negative add_num runs no steps and gives
	/// 0.
	/// </summary>
	public static int CalculateAddNumEffectSum(int add_num, double coef_a, double coef_b, double coef_c)
	{
		int result_sum = 0;
		for(int i = 0; i <= add_num; i++) {
			result_sum += CalculateAddNumEffectOne(i, coef_a, coef_b, coef_c);
		}
		return result_sum;
	}
	
	/// <summary>
	/// A negative coef_c can make a step negative: add_num 1, b 1, c -3 gives floor(1 - 3) = -2,
	/// which lowers the total.
	/// </summary>
	public static int CalculateAddNumEffectOne(int add_num, double coef_a, double coef_b, double coef_c)
	{
		double result_one = 0;
		// Zero and negative counts contribute nothing.
		if(add_num > 0) {
			// Computes floor(add_num^coef_a * coef_b + coef_c). With add_num 4, a 0.5, b 10, c 1
			// this is floor(2*10+1) = 21.
			// The result is cast to int, so the fractional part is dropped by Floor first.
			result_one = System.Math.Floor(System.Math.Pow(add_num, coef_a)*coef_b+coef_c);
		}
		return (int)result_one;
	}

}
