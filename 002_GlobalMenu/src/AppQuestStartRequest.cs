/*
 * Starts a quest on the server and turns its reply into a read-only Result. A caller sets the
 * quest id, the support user and optionally a party unit list, then calls Create, which posts them
 * to /quest/start. On a success code DoneHandle runs UnserializeFromQuestStartResponse. Its Result
 * carries the quest and battle ids, gold and experience, the raw drop strings, piece
 * probabilities, per-category drop ids and counts, and a newly built AppUserData for the support
 * user. GetResult stays null until such a reply arrives, and the request disposes the unit list it
 * was given.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエスト開始
/// </summary>
public class AppQuestStartRequest : AppHttpRequestBase
{
	// ========================================================================
	public class Result
	{
		/// <summary>
		/// Parallel arrays per drop category, where ids[i] pairs with counts[i]. A category absent
		/// from the reply leaves both of its arrays null. A present one yields two arrays of equal
		/// length.
		/// </summary>
		public struct DropList
		{
			public int[] unit_ids;
			public int[] unit_counts;
			public int[] ability_ids;
			public int[] ability_counts;
			public int[] item_ids;
			public int[] item_counts;
			public int[] piece_ids;
			public int[] piece_counts;
		}

		private long m_user_quest_id;
		private long m_user_battle_management_id;
		private float[] m_piece_prob_list;
		private int m_gold;
		private int m_user_exp;
		private int m_unit_exp;
		private string[] m_drop_result;
		private DropList m_drop_list;
		private AppUserData m_support_user_data;

		/// <summary>
		/// Stores each argument as given. The getters hand back these same array references and the
		/// same AppUserData, not copies.
		/// </summary>
		public Result(
				long user_quest_id, long user_battle_management_id, string[] drop_result,
				float[] piece_prob_list, int gold, int user_exp, int unit_exp,
				DropList drop_list, AppUserData support_user_data
			) {
			m_user_quest_id = user_quest_id;
			m_user_battle_management_id = user_battle_management_id;
			m_drop_result = drop_result;
			m_piece_prob_list = piece_prob_list;
			m_gold = gold;
			m_user_exp = user_exp;
			m_unit_exp = unit_exp;
			m_drop_list = drop_list;
			m_support_user_data = support_user_data;
		}

		public long GetUserQuestId() { return m_user_quest_id; }
		public long GetUserBattleManagementId() { return m_user_battle_management_id; }
		public string[] GetDropResult() { return m_drop_result; }
		public DropList GetDropList() { return m_drop_list; }
		public AppUserData GetSupportUserData() { return m_support_user_data; }
		public float[] GetPieceProbList() { return m_piece_prob_list; }
		public int GetGold() { return m_gold; }
		public int GetUserExp() { return m_user_exp; }
		public int GetUnitExp() { return m_unit_exp; }
	};

	private	int			m_quest_id;
	private	long		m_support_user_id;
	private	int			m_support_type;
	private int			m_npc_flg;
	/// <summary>
	/// Party unit ids. When null, the unit_list parameter is left out of the request. Dispose
	/// disposes this list.
	/// </summary>
	private aeList<int>	m_unit_list;

	private Result		m_result;


	public AppQuestStartRequest()
	{
	}

	public Result GetResult()
	{
		return m_result;
	}

	/// <summary>
	/// Copies only the id, support type and NPC flag, so the AppUserData is not referenced after
	/// this returns. If it is not called before Create, the three support values are sent as 0.
	/// </summary>
	public void SetSupportUserData(AppUserData support_user_data)
	{
		m_support_user_id = support_user_data.GetUserId();
		m_support_type    = support_user_data.GetSupportType();
		m_npc_flg         = support_user_data.GetNpcFlg();
	}

	public void SetQuestId(int quest_id)
	{
		m_quest_id = quest_id;
	}

	/// <summary>
	/// Takes ownership of the list: Dispose will dispose it, so the caller must not dispose or
	/// reuse it afterwards.
	/// </summary>
	public void SetUnitList(aeList<int> unit_list)
	{
		m_unit_list = unit_list; 
	}

	public override void Dispose()
	{
		base.Dispose();
		if ( m_unit_list != null ) { m_unit_list.Dispose(); m_unit_list = null; }
	}

	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();

		rqs_param.Add("quest_id",m_quest_id);

		rqs_param.Add("support_user_id",m_support_user_id);
		// The support type is sent as text, while the support user id and npc_flg go as numbers.
		rqs_param.Add("support_type",m_support_type.ToString());
		rqs_param.Add("npc_flg",m_npc_flg);

		// Each unit id becomes its own object. For example, ids 101 and 205 produce a list of two
		// objects, unit_id 101 and unit_id 205.
		if ( m_unit_list != null ) {
			List<object> unit_param = new List<object>();

			for ( int i = 0; i < m_unit_list.GetCount(); i++ ) {
				Dictionary<string, object> id = new Dictionary<string, object>();
				id.Add("unit_id", m_unit_list[i]);

				unit_param.Add(id);
			}

			rqs_param.Add("unit_list", unit_param);
		}

		// The common parameters are added to the same dictionary after the quest fields.
		SetupRequestCommonParams(rqs_param);
		Create(response,"/quest/start",rqs_param,without_run);
	}

	protected override void DoneHandle(object data)
	{
		// Only a success code with a non-null body is parsed, and it uses eMustExists.False, so no
		// field is required. Any other code leaves m_result as it was.
		if ( aeHttpResult.eCode.S0000.ToString().Equals(m_error) ) {
			if  ( data != null ) {
				m_result = UnserializeFromQuestStartResponse(data, AppDataConst.eMustExists.False);
			}
		}

		// Parsing is done before the base handler so that m_result is already in place when it
		// runs.
		base.DoneHandle(data);
	}

	/// <summary>
	/// Being static, it needs no request instance. With must_exists True, a missing drop_result
	/// array or drop_list object returns null instead of a Result. The other fields are read
	/// through AppDataUtil with the same flag.
	/// </summary>
	static public Result UnserializeFromQuestStartResponse(object src_data, AppDataConst.eMustExists must_exists)
	{
		aeJson.aeJsonData src_json = src_data as aeJson.aeJsonData;
		aeJson.aeJsonData src_data_result = src_json["result"];

		long user_quest_id = AppDataUtil.GetLongValue(src_data_result, "user_quest_id", must_exists);
		long user_battle_management_id = AppDataUtil.GetLongValue(src_data_result, "user_battle_management_id", must_exists);

		List<string> drop_info = new List<string>();
		string drop_result_prop_name = "drop_result";
		// drop_result must be a JSON array. Each element is kept as its ToString text, in reply
		// order.
		if(src_data_result.IsExistProperty(drop_result_prop_name) && src_data_result[drop_result_prop_name].IsArray())
		{
			foreach (aeJson.aeJsonData drop_node in src_data_result["drop_result"])
			{
				drop_info.Add(drop_node.ToString());
			}
		}
		else if( must_exists == AppDataConst.eMustExists.True )
		{
			return null;
		}

		Result.DropList drop_list = new Result.DropList();
		string drop_list_prop_name = "drop_list";
		// Each category is an array of small objects mapping an id key to a count value.
		if ( src_data_result.IsExistProperty(drop_list_prop_name) ) {
			aeJson.aeJsonData drop_list_node = src_data_result[drop_list_prop_name];

			// Example: a unit array holding objects 3001:2 and 3005:1 gives unit_ids {3001, 3005}
			// and unit_counts {2, 1}. A key or value that does not parse as int becomes 0. The
			// first element that is not an object stops the scan for that category. The arrays are
			// then resized to the number of pairs written.
			if ( drop_list_node.IsExistProperty("unit") ) {
				aeJson.aeJsonData drop_unit_list = drop_list_node["unit"];
				drop_list.unit_ids    = new int[AppDataUtil.GetSafeCount(drop_unit_list)];
				drop_list.unit_counts = new int[AppDataUtil.GetSafeCount(drop_unit_list)];

				int idx = 0;
				for( int ii=0; ii < AppDataUtil.GetSafeCount(drop_unit_list); ++ii )
				{
					if ( ! drop_unit_list[ii].IsObject() ) { break; }
					foreach(System.Collections.DictionaryEntry elem in (System.Collections.IDictionary)drop_unit_list[ii]) {
						string key = (string)elem.Key;
						string val = elem.Value.ToString();
						int  int_val;
						int id    = 0;
						int count = 0;
						if ( int.TryParse(key, out int_val) ) {
							id = int_val;
						}
						if ( int.TryParse(val, out int_val) ) {
							count = int_val;
						}
						drop_list.unit_ids[idx]    = id;
						drop_list.unit_counts[idx] = count;
						++idx;
					}
				}
				Array.Resize(ref drop_list.unit_ids   , idx);
				Array.Resize(ref drop_list.unit_counts, idx);
			}

			// Abilities, items and pieces below use the same id-to-count parsing as units, each
			// into its own pair of arrays.
			if ( drop_list_node.IsExistProperty("ability") ) {
				aeJson.aeJsonData drop_ability_list = drop_list_node["ability"];
				drop_list.ability_ids    = new int[AppDataUtil.GetSafeCount(drop_ability_list)];
				drop_list.ability_counts = new int[AppDataUtil.GetSafeCount(drop_ability_list)];

				int idx = 0;
				for( int ii=0; ii < AppDataUtil.GetSafeCount(drop_ability_list); ++ii )
				{
					if ( ! drop_ability_list[ii].IsObject() ) { break; }
					foreach(System.Collections.DictionaryEntry elem in (System.Collections.IDictionary)drop_ability_list[ii]) {
						string key = (string)elem.Key;
						string val = elem.Value.ToString();
						int  int_val;
						int id    = 0;
						int count = 0;
						if ( int.TryParse(key, out int_val) ) {
							id = int_val;
						}
						if ( int.TryParse(val, out int_val) ) {
							count = int_val;
						}
						drop_list.ability_ids[idx]    = id;
						drop_list.ability_counts[idx] = count;
						++idx;
					}
				}
				Array.Resize(ref drop_list.ability_ids   , idx);
				Array.Resize(ref drop_list.ability_counts, idx);
			}

			if ( drop_list_node.IsExistProperty("item") ) {
				aeJson.aeJsonData drop_item_list = drop_list_node["item"];
				drop_list.item_ids    = new int[AppDataUtil.GetSafeCount(drop_item_list)];
				drop_list.item_counts = new int[AppDataUtil.GetSafeCount(drop_item_list)];

				int idx = 0;
				for( int ii=0; ii < AppDataUtil.GetSafeCount(drop_item_list); ++ii )
				{
					if ( ! drop_item_list[ii].IsObject() ) { break; }
					foreach(System.Collections.DictionaryEntry elem in (System.Collections.IDictionary)drop_item_list[ii]) {
						string key = (string)elem.Key;
						string val = elem.Value.ToString();
						int  int_val;
						int id    = 0;
						int count = 0;
						if ( int.TryParse(key, out int_val) ) {
							id = int_val;
						}
						if ( int.TryParse(val, out int_val) ) {
							count = int_val;
						}
						drop_list.item_ids[idx]    = id;
						drop_list.item_counts[idx] = count;
						++idx;
					}
				}
				Array.Resize(ref drop_list.item_ids   , idx);
				Array.Resize(ref drop_list.item_counts, idx);
			}

			if ( drop_list_node.IsExistProperty("piece") ) {
				aeJson.aeJsonData drop_piece_list = drop_list_node["piece"];
				drop_list.piece_ids    = new int[AppDataUtil.GetSafeCount(drop_piece_list)];
				drop_list.piece_counts = new int[AppDataUtil.GetSafeCount(drop_piece_list)];

				int idx = 0;
				for( int ii=0; ii < AppDataUtil.GetSafeCount(drop_piece_list); ++ii )
				{
					if ( ! drop_piece_list[ii].IsObject() ) { break; }
					foreach(System.Collections.DictionaryEntry elem in (System.Collections.IDictionary)drop_piece_list[ii]) {
						string key = (string)elem.Key;
						string val = elem.Value.ToString();
						int  int_val;
						int id    = 0;
						int count = 0;
						if ( int.TryParse(key, out int_val) ) {
							id = int_val;
						}
						if ( int.TryParse(val, out int_val) ) {
							count = int_val;
						}
						drop_list.piece_ids[idx]    = id;
						drop_list.piece_counts[idx] = count;
						++idx;
					}
				}
				Array.Resize(ref drop_list.piece_ids   , idx);
				Array.Resize(ref drop_list.piece_counts, idx);
			}

		}
		else if( must_exists == AppDataConst.eMustExists.True )
		{
			return null;
		}

		// Unlike drop_result and drop_list, a missing or non-array piece_prob never returns null;
		// it yields an empty array.
		List<float> piece_prob = new List<float>();
		string pprob_prop_name = "piece_prob";
		if(src_data_result.IsExistProperty(pprob_prop_name) && src_data_result[pprob_prop_name].IsArray())
		{
			foreach (aeJson.aeJsonData node in src_data_result[pprob_prop_name])
			{
				// float.Parse uses the invariant culture and throws on text it cannot parse; the
				// probabilities keep the server's order.
				piece_prob.Add(float.Parse(node.ToString(), System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		// gold, exp_userself and exp_unit follow must_exists and become the Result's gold, user
		// exp and unit exp.
		int gold = AppDataUtil.GetIntValue(src_data_result, "gold", must_exists);
		int exp_userself = AppDataUtil.GetIntValue(src_data_result, "exp_userself", must_exists);
		int exp_unit = AppDataUtil.GetIntValue(src_data_result, "exp_unit", must_exists);

		// support_type and npc_flg are read as optional whatever must_exists says. They are set
		// before the rest of the user data is read from the whole reply rather than from result
		// alone.
		AppUserData support_user_data = new AppUserData();
		support_user_data.SetSupportType(AppDataUtil.GetIntValue(src_json["result"], "support_type", AppDataConst.eMustExists.False ));
		support_user_data.SetNpcFlg(AppDataUtil.GetIntValue(src_json["result"], "npc_flg", AppDataConst.eMustExists.False ));
		support_user_data.UnserializeFromSearchFriendResponse(src_json);

		return new Result(
				user_quest_id, user_battle_management_id, drop_info.ToArray(),
				piece_prob.ToArray(), gold, exp_userself, exp_unit,
				drop_list, support_user_data
			);
	}
}
