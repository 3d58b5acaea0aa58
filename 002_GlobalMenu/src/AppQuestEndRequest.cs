using System;
using System.Collections.Generic;

/// <summary>
/// Builds the "/quest/end" request from Argument and, on success, fills Result from the "result"
/// object of the reply.
/// </summary>
public class AppQuestEndRequest : AppHttpRequestBase {
	private AppQuestEndRequest.Argument m_argument;

	private AppQuestEndRequest.Result m_result;

	public AppQuestEndRequest()
	{
		this.m_argument = new AppQuestEndRequest.Argument();
	}

	public AppQuestEndRequest.Argument GetArgument()
	{
		return this.m_argument;
	}

	public AppQuestEndRequest.Result GetResult()
	{
		return this.m_result;
	}

	/// <summary>
	/// Flattens the argument into plain dictionaries and lists. Every key is added with Add, so
	/// calling this twice on the same dictionary throws on the first duplicate key.
	/// </summary>
	private void SerializeToParams(AppQuestEndRequest.Argument argument, Dictionary<string, object> request_params)
	{
		// The two ids are sent as strings while the other numbers go as ints, so the long values
		// reach the server as decimal text.
		request_params.Add("user_quest_id", argument.user_quest_id.ToString());
		request_params.Add("user_battle_management_id", argument.user_battle_management_id.ToString());
		request_params.Add("gold", argument.gold);
		request_params.Add("exp", argument.exp);
		List<object> list = new List<object>();
		using (List<AppQuestEndRequest.Argument.GashaTicket>.Enumerator enumerator = argument.gasha_ticket.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				AppQuestEndRequest.Argument.GashaTicket current = enumerator.Current;
				Dictionary<string, int> dictionary = new Dictionary<string, int>();
				dictionary.Add("ticket_type", current.ticket_type);
				dictionary.Add("count", current.count);
				list.Add(dictionary);
			}
		}
		request_params.Add("gasha_ticket", list);
		request_params.Add("event_point", argument.event_point);
		request_params.Add("drop_result", argument.drop_result);
		request_params.Add("res_peace_result", argument.res_peace_result);
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		List<Dictionary<string, string>> list2 = new List<Dictionary<string, string>>();
		// Each drop becomes a one-entry map from id to count, both as strings; for example
		// unit_ids {101, 205} with unit_counts {1, 3} become [{"101":"1"}, {"205":"3"}]. Each
		// counts array must be at least as long as its ids array or indexing throws. DropList is a
		// struct whose arrays start null, so all eight arrays must be assigned before Create or
		// reading Length throws.
		for (int i = 0; i < argument.drop_list.unit_ids.Length; i++)
		{
			Dictionary<string, string> item = new Dictionary<string, string>
			{
				{
					argument.drop_list.unit_ids[i].ToString(),
					argument.drop_list.unit_counts[i].ToString()
				}
			};
			list2.Add(item);
		}
		dictionary2.Add("unit", list2);
		List<Dictionary<string, string>> list3 = new List<Dictionary<string, string>>();
		for (int j = 0; j < argument.drop_list.ability_ids.Length; j++)
		{
			Dictionary<string, string> item2 = new Dictionary<string, string>
			{
				{
					argument.drop_list.ability_ids[j].ToString(),
					argument.drop_list.ability_counts[j].ToString()
				}
			};
			list3.Add(item2);
		}
		dictionary2.Add("ability", list3);
		List<Dictionary<string, string>> list4 = new List<Dictionary<string, string>>();
		for (int k = 0; k < argument.drop_list.item_ids.Length; k++)
		{
			Dictionary<string, string> item3 = new Dictionary<string, string>
			{
				{
					argument.drop_list.item_ids[k].ToString(),
					argument.drop_list.item_counts[k].ToString()
				}
			};
			list4.Add(item3);
		}
		dictionary2.Add("item", list4);
		List<Dictionary<string, string>> list5 = new List<Dictionary<string, string>>();
		for (int l = 0; l < argument.drop_list.piece_ids.Length; l++)
		{
			Dictionary<string, string> item4 = new Dictionary<string, string>
			{
				{
					argument.drop_list.piece_ids[l].ToString(),
					argument.drop_list.piece_counts[l].ToString()
				}
			};
			list5.Add(item4);
		}
		dictionary2.Add("piece", list5);
		request_params.Add("drop_list", dictionary2);
		request_params.Add("clear_rank", argument.clear_rank);
		// Entries are sent in list order; an empty list still sends "addcond_list" as an empty
		// array.
		List<object> list6 = new List<object>();
		using (List<AppQuestEndRequest.Argument.AddCondList>.Enumerator enumerator2 = argument.add_cond_list.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				AppQuestEndRequest.Argument.AddCondList current2 = enumerator2.Current;
				Dictionary<string, int> dictionary3 = new Dictionary<string, int>();
				dictionary3.Add("addcond_type", current2.addcond_type);
				dictionary3.Add("addcond_val", current2.addcond_val);
				list6.Add(dictionary3);
			}
		}
		request_params.Add("addcond_list", list6);
		List<object> list7 = new List<object>();
		using (List<AppQuestEndRequest.Argument.UnitList>.Enumerator enumerator3 = argument.unit_list.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				AppQuestEndRequest.Argument.UnitList current3 = enumerator3.Current;
				Dictionary<string, object> dictionary4 = new Dictionary<string, object>();
				dictionary4.Add("unit_id", current3.unit_id.ToString());
				dictionary4.Add("mvp_flg", current3.mvp_flg);
				dictionary4.Add("exp", current3.exp);
				list7.Add(dictionary4);
			}
		}
		request_params.Add("unit_list", list7);
		List<object> list8 = new List<object>();
		using (List<AppQuestEndRequest.Argument.WaveTryUnitList>.Enumerator enumerator4 = argument.wave_try_unit_list.GetEnumerator())
		{
			while (enumerator4.MoveNext())
			{
				AppQuestEndRequest.Argument.WaveTryUnitList current4 = enumerator4.Current;
				Dictionary<string, object> dictionary5 = new Dictionary<string, object>();
				dictionary5.Add("unit_id", current4.unit_id.ToString());
				dictionary5.Add("continue_score", current4.continue_score);
				dictionary5.Add("dish_release_flg", current4.dish_release_flg);
				dictionary5.Add("win_flg", current4.win_flg);
				dictionary5.Add("atk", current4.atk);
				dictionary5.Add("enemy_evaluation_points", current4.enemy_evaluation_points);
				dictionary5.Add("evaluation_points", current4.evaluation_points);
				dictionary5.Add("good_chain_num", current4.good_chain_num);
				dictionary5.Add("excel_chain_num", current4.excel_chain_num);
				// Main and support skills go as lists of {id, level} under one "skill" object,
				// keeping list order.
				Dictionary<string, object> dictionary6 = new Dictionary<string, object>();
				List<object> list9 = new List<object>();
				for (int m = 0; m < current4.main_skill_list.Count; m++)
				{
					Dictionary<string, object> dictionary7 = new Dictionary<string, object>();
					dictionary7.Add("id", current4.main_skill_list[m].id);
					dictionary7.Add("level", current4.main_skill_list[m].level);
					list9.Add(dictionary7);
				}
				List<object> list10 = new List<object>();
				for (int n = 0; n < current4.support_skill_list.Count; n++)
				{
					Dictionary<string, object> dictionary8 = new Dictionary<string, object>();
					dictionary8.Add("id", current4.support_skill_list[n].id);
					dictionary8.Add("level", current4.support_skill_list[n].level);
					list10.Add(dictionary8);
				}
				dictionary6.Add("main_skill", list9);
				dictionary6.Add("support_skill", list10);
				dictionary5.Add("skill", dictionary6);
				// The input_info lists of all ProcessInfo entries are joined into one flat list in
				// order. For example [[1,2],[3]] becomes [1,2,3], so the server cannot see where
				// one entry ends and the next begins.
				Dictionary<string, object> dictionary9 = new Dictionary<string, object>();
				List<int> list11 = new List<int>();
				using (List<AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo>.Enumerator enumerator5 = current4.process_info.GetEnumerator())
				{
					while (enumerator5.MoveNext())
					{
						AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo current5 = enumerator5.Current;
						using (List<int>.Enumerator enumerator6 = current5.input_info.GetEnumerator())
						{
							while (enumerator6.MoveNext())
							{
								int current6 = enumerator6.Current;
								list11.Add(current6);
							}
						}
					}
				}
				dictionary9.Add("input_info", list11);
				dictionary5.Add("process_info", dictionary9);
				list8.Add(dictionary5);
			}
		}
		request_params.Add("wave_try_unit_list", list8);
		// The "ghost" key is only present when ghost_data is set; Argument never creates it, so it
		// is null unless the caller assigns it. When set, its ability list must not be null.
		if (argument.ghost_data != null)
		{
			Dictionary<string, object> dictionary10 = new Dictionary<string, object>();
			dictionary10.Add("user_id", argument.ghost_data.user_id);
			dictionary10.Add("unit_id", argument.ghost_data.unit_id);
			dictionary10.Add("theme_id", argument.ghost_data.theme_id);
			dictionary10.Add("phrase_id", argument.ghost_data.phrase_id);
			dictionary10.Add("level", argument.ghost_data.level);
			dictionary10.Add("add_num", argument.ghost_data.add_num);
			List<object> list12 = new List<object>();
			for (int num = 0; num < argument.ghost_data.ability.Count; num++)
			{
				Dictionary<string, object> dictionary11 = new Dictionary<string, object>();
				// The struct field id is sent under the key "ability_id".
				dictionary11.Add("ability_id", argument.ghost_data.ability[num].id);
				dictionary11.Add("add_num", argument.ghost_data.ability[num].add_num);
				list12.Add(dictionary11);
			}
			dictionary10.Add("set_ability_section", list12);
			dictionary10.Add("data", argument.ghost_data.data);
			dictionary10.Add("min_point", argument.ghost_data.min_point);
			dictionary10.Add("max_point", argument.ghost_data.max_point);
			request_params.Add("ghost", dictionary10);
		}
	}

	/// <summary>
	/// Serialises the current argument, adds the common parameters and starts the request. Fill the
	/// argument from GetArgument before calling this.
	/// </summary>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		this.SerializeToParams(this.m_argument, dictionary);
		base.SetupRequestCommonParams(dictionary);
		base.Create(response, "/quest/end", dictionary, without_run);
	}

	/// <summary>
	/// m_result stays null unless the error code is S0000 and the reply has "result", so GetResult
	/// must be checked for null. Fields flagged mustExists are read with eMustExists.True.
	/// </summary>
	protected override void DoneHandle(object data)
	{
		if (aeHttpResult.eCode.S0000.ToString().Equals(this.m_error) && data != null)
		{
			AppDataConst.eMustExists mustExists = AppDataConst.eMustExists.True;
			aeJson.aeJsonData aeJsonData = data as aeJson.aeJsonData;
			if (data != null && aeJsonData.IsExistProperty("result"))
			{
				this.m_result = new AppQuestEndRequest.Result();
				aeJson.aeJsonData aeJsonData2 = aeJsonData["result"];
				this.m_result.get_exp = AppDataUtil.GetIntValue(aeJsonData2, "get_exp", mustExists);
				this.m_result.get_coin = AppDataUtil.GetIntValue(aeJsonData2, "get_coin", mustExists);
				this.m_result.get_friend_point = AppDataUtil.GetIntValue(aeJsonData2, "get_friend_point", mustExists);
				if (aeJsonData2.IsExistProperty("get_item"))
				{
					aeJson.aeJsonData aeJsonData3 = aeJsonData2["get_item"];
					// get_item is only built when "get_item" is present. Otherwise this struct
					// keeps its default value and its lists stay null. Each list is created empty
					// first, so a missing or non-array sub-key leaves an empty list.
					this.m_result.get_item = new AppQuestEndRequest.Result.GetItem(new List<AppQuestEndRequest.Result.GetItem.ClearRankItem>(), new List<AppQuestEndRequest.Result.GetItem.AddCondItem>(), new List<AppQuestEndRequest.Result.GetItem.DropItem>(), new List<AppQuestEndRequest.Result.GetItem.BonusItem>());
					if (aeJsonData3.IsExistProperty("clear_rank_item"))
					{
						aeJson.aeJsonData aeJsonData4 = aeJsonData3["clear_rank_item"];
						if (aeJsonData4.IsArray())
						{
							foreach (aeJson.aeJsonData current in (System.Collections.IEnumerable)aeJsonData4)
							{
								this.m_result.get_item.clear_rank_item.Add(new AppQuestEndRequest.Result.GetItem.ClearRankItem(AppDataUtil.GetIntValue(current, "item_kind", mustExists), AppDataUtil.GetIntValue(current, "item_id", mustExists), AppDataUtil.GetIntValue(current, "count", mustExists)));
							}
						}
					}
					if (aeJsonData3.IsExistProperty("add_cond_item"))
					{
						aeJson.aeJsonData aeJsonData5 = aeJsonData3["add_cond_item"];
						if (aeJsonData5.IsArray())
						{
							foreach (aeJson.aeJsonData current2 in (System.Collections.IEnumerable)aeJsonData5)
							{
								this.m_result.get_item.add_cond_item.Add(new AppQuestEndRequest.Result.GetItem.AddCondItem(AppDataUtil.GetIntValue(current2, "addcond_id", mustExists), AppDataUtil.GetIntValue(current2, "item_kind", mustExists), AppDataUtil.GetIntValue(current2, "item_id", mustExists), AppDataUtil.GetIntValue(current2, "count", mustExists)));
							}
						}
					}
					if (aeJsonData3.IsExistProperty("bonus_item"))
					{
						aeJson.aeJsonData aeJsonData6 = aeJsonData3["bonus_item"];
						if (aeJsonData6.IsArray())
						{
							foreach (aeJson.aeJsonData current3 in (System.Collections.IEnumerable)aeJsonData6)
							{
								this.m_result.get_item.bonus_item.Add(new AppQuestEndRequest.Result.GetItem.BonusItem(AppDataUtil.GetIntValue(current3, "item_kind", mustExists), AppDataUtil.GetIntValue(current3, "item_id", mustExists), AppDataUtil.GetIntValue(current3, "count", mustExists)));
							}
						}
					}
					if (aeJsonData3.IsExistProperty("drop_item"))
					{
						aeJson.aeJsonData aeJsonData7 = aeJsonData3["drop_item"];
						if (aeJsonData7.IsArray())
						{
							foreach (aeJson.aeJsonData current4 in (System.Collections.IEnumerable)aeJsonData7)
							{
								this.m_result.get_item.drop_item.Add(new AppQuestEndRequest.Result.GetItem.DropItem(AppDataUtil.GetIntValue(current4, "item_kind", mustExists), AppDataUtil.GetIntValue(current4, "item_id", mustExists), AppDataUtil.GetIntValue(current4, "count", mustExists)));
							}
						}
					}
				}
				// piece_list is always created, even when "rel_piece_list" is absent, so callers
				// get an empty list and not null.
				this.m_result.piece_list = new List<AppQuestEndRequest.Result.PieceList>();
				if (aeJsonData2.IsExistProperty("rel_piece_list"))
				{
					// Keys in "rel_piece_list" are expected to carry a "pid" prefix that is
					// stripped before parsing; for example "pid1203": 4 gives item_id 1203, count
					// 4. A key without the prefix is parsed whole. int.Parse throws on any key or
					// value that is not a plain integer.
					string text = "pid";
					aeJson.aeJsonData aeJsonData8 = aeJsonData2["rel_piece_list"];
					if (aeJsonData8.IsObject())
					{
						foreach (System.Collections.DictionaryEntry dictionaryEntry in (System.Collections.IDictionary)aeJsonData8)
						{
							string text2 = (string)dictionaryEntry.Key;
							object value = dictionaryEntry.Value;
							if (text2.IndexOf(text) != -1)
							{
								text2 = text2.Substring(text2.IndexOf(text) + text.Length);
							}
							this.m_result.piece_list.Add(new AppQuestEndRequest.Result.PieceList(int.Parse(text2), int.Parse(value.ToString())));
						}
					}
				}
			}
		}
		// The base handler runs on every path, including errors and replies without "result".
		base.DoneHandle(data);
	}

	public class Argument
	{
		public long user_quest_id;

		public long user_battle_management_id;

		public int gold;

		public int exp;

		public List<AppQuestEndRequest.Argument.GashaTicket> gasha_ticket;

		public int event_point;

		public string[] drop_result;

		public string[] res_peace_result;

		public AppQuestEndRequest.Argument.DropList drop_list;

		public int clear_rank;

		public List<AppQuestEndRequest.Argument.AddCondList> add_cond_list;

		public List<AppQuestEndRequest.Argument.UnitList> unit_list;

		public List<AppQuestEndRequest.Argument.WaveTryUnitList> wave_try_unit_list;

		public AppQuestEndRequest.Argument.Ghost ghost_data;

		public Argument()
		{
			this.gasha_ticket = new List<AppQuestEndRequest.Argument.GashaTicket>();
			// default() leaves every array in DropList null. SerializeToParams needs all of them
			// set.
			this.drop_list = default(AppQuestEndRequest.Argument.DropList);
			this.add_cond_list = new List<AppQuestEndRequest.Argument.AddCondList>();
			this.unit_list = new List<AppQuestEndRequest.Argument.UnitList>();
			this.wave_try_unit_list = new List<AppQuestEndRequest.Argument.WaveTryUnitList>();
		}

		/// <summary>
		/// Each entry is sent as one element of "wave_try_unit_list". Its three lists start empty,
		/// so they serialise as empty arrays when left unset.
		/// </summary>
		public class WaveTryUnitList
		{
			public long unit_id;

			public int continue_score;

			public int dish_release_flg;

			public int win_flg;

			public int atk;

			public int enemy_evaluation_points;

			public int evaluation_points;

			public int good_chain_num;

			public int excel_chain_num;

			public List<AppQuestEndRequest.Argument.WaveTryUnitList.stSkill> main_skill_list;

			public List<AppQuestEndRequest.Argument.WaveTryUnitList.stSkill> support_skill_list;

			public List<AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo> process_info;

			public WaveTryUnitList()
			{
				this.process_info = new List<AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo>();
				this.main_skill_list = new List<AppQuestEndRequest.Argument.WaveTryUnitList.stSkill>();
				this.support_skill_list = new List<AppQuestEndRequest.Argument.WaveTryUnitList.stSkill>();
			}

			public class ProcessInfo
			{
				public List<int> input_info;

				public ProcessInfo()
				{
					this.input_info = new List<int>();
				}
			}

			public struct stSkill
			{
				public int id;

				public int level;
			}
		}

		public class Ghost
		{
			public long user_id;

			public int unit_id;

			public int theme_id;

			public int phrase_id;

			public int level;

			public int add_num;

			public List<AppQuestEndRequest.Argument.Ghost.stAbility> ability;

			public string data;

			public int min_point;

			public int max_point;

			public struct stAbility
			{
				public int id;

				public int add_num;
			}
		}

		public struct AddCondList
		{
			public int addcond_type;

			public int addcond_val;
		}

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

		public struct GashaTicket
		{
			public int ticket_type;

			public int count;
		}

		public struct UnitList
		{
			public long unit_id;

			public int mvp_flg;

			public int exp;
		}
	}

	public class Result
	{
		public int get_exp;

		public int get_coin;

		public int get_friend_point;

		public AppQuestEndRequest.Result.GetItem get_item;

		public List<AppQuestEndRequest.Result.PieceList> piece_list;

		/// <summary>
		/// Built from the "rel_piece_list" reply object; item_id comes from the key with the "pid"
		/// prefix removed.
		/// </summary>
		public struct PieceList
		{
			public int item_id;

			public int count;

			public PieceList(int item_id, int count)
			{
				this.item_id = item_id;
				this.count = count;
			}
		}

		public struct GetItem
		{
			public List<AppQuestEndRequest.Result.GetItem.ClearRankItem> clear_rank_item;

			public List<AppQuestEndRequest.Result.GetItem.AddCondItem> add_cond_item;

			public List<AppQuestEndRequest.Result.GetItem.DropItem> drop_item;

			public List<AppQuestEndRequest.Result.GetItem.BonusItem> bonus_item;

			public GetItem(List<AppQuestEndRequest.Result.GetItem.ClearRankItem> clear_rank_item, List<AppQuestEndRequest.Result.GetItem.AddCondItem> add_cond_item, List<AppQuestEndRequest.Result.GetItem.DropItem> drop_item, List<AppQuestEndRequest.Result.GetItem.BonusItem> bonus_item)
			{
				this.clear_rank_item = clear_rank_item;
				this.add_cond_item = add_cond_item;
				this.drop_item = drop_item;
				this.bonus_item = bonus_item;
			}

			public struct ClearRankItem
			{
				public int item_kind;

				public int item_id;

				public int count;

				public ClearRankItem(int item_kind, int item_id, int count)
				{
					this.item_kind = item_kind;
					this.item_id = item_id;
					this.count = count;
				}
			}

			public struct AddCondItem
			{
				public int addcond_id;

				public int item_kind;

				public int item_id;

				public int count;

				public AddCondItem(int addcond_id, int item_kind, int item_id, int count)
				{
					this.addcond_id = addcond_id;
					this.item_kind = item_kind;
					this.item_id = item_id;
					this.count = count;
				}
			}

			public struct DropItem
			{
				public int item_kind;

				public int item_id;

				public int count;

				public DropItem(int item_kind, int item_id, int count)
				{
					this.item_kind = item_kind;
					this.item_id = item_id;
					this.count = count;
				}
			}

			public struct BonusItem
			{
				public int item_kind;

				public int item_id;

				public int count;

				public BonusItem(int item_kind, int item_id, int count)
				{
					this.item_kind = item_kind;
					this.item_id = item_id;
					this.count = count;
				}
			}
		}
	}
}
