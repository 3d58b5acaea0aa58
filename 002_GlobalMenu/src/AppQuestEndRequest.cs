/*
 * Builds and sends the quest-end call to "/quest/end", then reads the server's reward reply. A
 * caller takes the Argument from GetArgument, fills it, and calls Create. Create turns the
 * Argument into a nested dictionary of strings, numbers, lists and sub-dictionaries, adds the
 * common parameters, and hands it to the base class. When the response arrives, DoneHandle fills a
 * Result only on the S0000 code with a "result" property, so GetResult returns null until then.
 * The base DoneHandle runs afterwards in every case.
 */
using System;
using System.Collections.Generic;

public class AppQuestEndRequest : AppHttpRequestBase {
	/// <summary>
	/// Created once in the constructor and returned by reference, so the caller's edits are what
	/// Create later serializes.
	/// </summary>
	private AppQuestEndRequest.Argument m_argument;

	/// <summary>
	/// Stays null unless DoneHandle sees the success code and a "result" property, so callers must
	/// null-check GetResult.
	/// </summary>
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
	/// Every List in the argument must be non-null, and every drop_list ids array must be set,
	/// because the loops read Count and Length directly. Each counts array needs at least as many
	/// entries as its ids array.
	/// </summary>
	private void SerializeToParams(AppQuestEndRequest.Argument argument, Dictionary<string, object> request_params)
	{
		// Long ids go out as decimal strings, for example 123 becomes "123". Int fields below are
		// added as boxed ints.
		request_params.Add("user_quest_id", argument.user_quest_id.ToString());
		request_params.Add("user_battle_management_id", argument.user_battle_management_id.ToString());
		request_params.Add("gold", argument.gold);
		request_params.Add("exp", argument.exp);
		List<object> list = new List<object>();
		// Each ticket becomes {"ticket_type", "count"}. An empty list still sends an empty
		// "gasha_ticket" array.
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
		// Both string arrays are passed through as they are, null included, since the constructor
		// does not create them.
		request_params.Add("drop_result", argument.drop_result);
		request_params.Add("res_peace_result", argument.res_peace_result);
		// Groups the four drop categories, "unit", "ability", "item" and "piece", under one
		// "drop_list" object.
		Dictionary<string, object> drop_list_params = new Dictionary<string, object>();
		List<Dictionary<string, string>> unit_drops = new List<Dictionary<string, string>>();
		// Each id/count pair becomes a one-entry dictionary keyed by the id string. For example,
		// unit_ids [5,7] with unit_counts [1,2] gives [{"5":"1"},{"7":"2"}]. The loop bound is the
		// ids length, so extra counts are ignored.
		for (int i = 0; i < argument.drop_list.unit_ids.Length; i++)
		{
			Dictionary<string, string> item = new Dictionary<string, string>
			{
				{
					argument.drop_list.unit_ids[i].ToString(),
					argument.drop_list.unit_counts[i].ToString()
				}
			};
			unit_drops.Add(item);
		}
		drop_list_params.Add("unit", unit_drops);
		List<Dictionary<string, string>> ability_drops = new List<Dictionary<string, string>>();
		for (int j = 0; j < argument.drop_list.ability_ids.Length; j++)
		{
			Dictionary<string, string> ability_drop = new Dictionary<string, string>
			{
				{
					argument.drop_list.ability_ids[j].ToString(),
					argument.drop_list.ability_counts[j].ToString()
				}
			};
			ability_drops.Add(ability_drop);
		}
		drop_list_params.Add("ability", ability_drops);
		List<Dictionary<string, string>> item_drops = new List<Dictionary<string, string>>();
		for (int k = 0; k < argument.drop_list.item_ids.Length; k++)
		{
			Dictionary<string, string> item_drop = new Dictionary<string, string>
			{
				{
					argument.drop_list.item_ids[k].ToString(),
					argument.drop_list.item_counts[k].ToString()
				}
			};
			item_drops.Add(item_drop);
		}
		drop_list_params.Add("item", item_drops);
		List<Dictionary<string, string>> piece_drops = new List<Dictionary<string, string>>();
		for (int l = 0; l < argument.drop_list.piece_ids.Length; l++)
		{
			Dictionary<string, string> piece_drop = new Dictionary<string, string>
			{
				{
					argument.drop_list.piece_ids[l].ToString(),
					argument.drop_list.piece_counts[l].ToString()
				}
			};
			piece_drops.Add(piece_drop);
		}
		drop_list_params.Add("piece", piece_drops);
		request_params.Add("drop_list", drop_list_params);
		request_params.Add("clear_rank", argument.clear_rank);
		// Each condition becomes {"addcond_type", "addcond_val"}, in list order.
		List<object> addcond_list = new List<object>();
		using (List<AppQuestEndRequest.Argument.AddCondList>.Enumerator addcond_enumerator = argument.add_cond_list.GetEnumerator())
		{
			while (addcond_enumerator.MoveNext())
			{
				AppQuestEndRequest.Argument.AddCondList addcond = addcond_enumerator.Current;
				Dictionary<string, int> addcond_params = new Dictionary<string, int>();
				addcond_params.Add("addcond_type", addcond.addcond_type);
				addcond_params.Add("addcond_val", addcond.addcond_val);
				addcond_list.Add(addcond_params);
			}
		}
		request_params.Add("addcond_list", addcond_list);
		// Per unit, only unit_id is stringified. mvp_flg and exp stay ints.
		List<object> unit_list = new List<object>();
		using (List<AppQuestEndRequest.Argument.UnitList>.Enumerator unit_enumerator = argument.unit_list.GetEnumerator())
		{
			while (unit_enumerator.MoveNext())
			{
				AppQuestEndRequest.Argument.UnitList unit = unit_enumerator.Current;
				Dictionary<string, object> unit_params = new Dictionary<string, object>();
				unit_params.Add("unit_id", unit.unit_id.ToString());
				unit_params.Add("mvp_flg", unit.mvp_flg);
				unit_params.Add("exp", unit.exp);
				unit_list.Add(unit_params);
			}
		}
		request_params.Add("unit_list", unit_list);
		List<object> wave_try_unit_list = new List<object>();
		// Each wave unit becomes a dictionary of its scores and flags plus nested "skill" and
		// "process_info" objects.
		using (List<AppQuestEndRequest.Argument.WaveTryUnitList>.Enumerator wave_try_unit_enumerator = argument.wave_try_unit_list.GetEnumerator())
		{
			while (wave_try_unit_enumerator.MoveNext())
			{
				AppQuestEndRequest.Argument.WaveTryUnitList wave_try_unit = wave_try_unit_enumerator.Current;
				Dictionary<string, object> wave_try_unit_params = new Dictionary<string, object>();
				wave_try_unit_params.Add("unit_id", wave_try_unit.unit_id.ToString());
				wave_try_unit_params.Add("continue_score", wave_try_unit.continue_score);
				wave_try_unit_params.Add("dish_release_flg", wave_try_unit.dish_release_flg);
				wave_try_unit_params.Add("win_flg", wave_try_unit.win_flg);
				wave_try_unit_params.Add("atk", wave_try_unit.atk);
				wave_try_unit_params.Add("enemy_evaluation_points", wave_try_unit.enemy_evaluation_points);
				wave_try_unit_params.Add("evaluation_points", wave_try_unit.evaluation_points);
				wave_try_unit_params.Add("good_chain_num", wave_try_unit.good_chain_num);
				wave_try_unit_params.Add("excel_chain_num", wave_try_unit.excel_chain_num);
				// Gives the shape {"main_skill":[{id,level}...], "support_skill":[{id,level}...]}.
				// Either list may be empty.
				Dictionary<string, object> skill_params = new Dictionary<string, object>();
				List<object> main_skill_list = new List<object>();
				for (int m = 0; m < wave_try_unit.main_skill_list.Count; m++)
				{
					Dictionary<string, object> main_skill_params = new Dictionary<string, object>();
					main_skill_params.Add("id", wave_try_unit.main_skill_list[m].id);
					main_skill_params.Add("level", wave_try_unit.main_skill_list[m].level);
					main_skill_list.Add(main_skill_params);
				}
				List<object> support_skill_list = new List<object>();
				for (int n = 0; n < wave_try_unit.support_skill_list.Count; n++)
				{
					Dictionary<string, object> support_skill_params = new Dictionary<string, object>();
					support_skill_params.Add("id", wave_try_unit.support_skill_list[n].id);
					support_skill_params.Add("level", wave_try_unit.support_skill_list[n].level);
					support_skill_list.Add(support_skill_params);
				}
				skill_params.Add("main_skill", main_skill_list);
				skill_params.Add("support_skill", support_skill_list);
				wave_try_unit_params.Add("skill", skill_params);
				Dictionary<string, object> process_info_params = new Dictionary<string, object>();
				// All ProcessInfo entries are concatenated into one flat "input_info" list, and
				// the entry boundaries are lost. For example, [[1,2],[3]] is sent as [1,2,3].
				List<int> input_info = new List<int>();
				using (List<AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo>.Enumerator process_info_enumerator = wave_try_unit.process_info.GetEnumerator())
				{
					while (process_info_enumerator.MoveNext())
					{
						AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo process_info = process_info_enumerator.Current;
						using (List<int>.Enumerator input_info_enumerator = process_info.input_info.GetEnumerator())
						{
							while (input_info_enumerator.MoveNext())
							{
								int input = input_info_enumerator.Current;
								input_info.Add(input);
							}
						}
					}
				}
				process_info_params.Add("input_info", input_info);
				wave_try_unit_params.Add("process_info", process_info_params);
				wave_try_unit_list.Add(wave_try_unit_params);
			}
		}
		request_params.Add("wave_try_unit_list", wave_try_unit_list);
		// The "ghost" key is left out entirely when ghost_data is null. When it is set,
		// ghost_data.ability must be non-null because its Count is read.
		if (argument.ghost_data != null)
		{
			Dictionary<string, object> ghost_params = new Dictionary<string, object>();
			// Unlike the other ids, user_id is added as a long, not a string.
			ghost_params.Add("user_id", argument.ghost_data.user_id);
			ghost_params.Add("unit_id", argument.ghost_data.unit_id);
			ghost_params.Add("theme_id", argument.ghost_data.theme_id);
			ghost_params.Add("phrase_id", argument.ghost_data.phrase_id);
			ghost_params.Add("level", argument.ghost_data.level);
			ghost_params.Add("add_num", argument.ghost_data.add_num);
			List<object> set_ability_section = new List<object>();
			for (int num = 0; num < argument.ghost_data.ability.Count; num++)
			{
				Dictionary<string, object> ability_params = new Dictionary<string, object>();
				// Each ability's id goes out as "ability_id" inside a list named
				// "set_ability_section".
				ability_params.Add("ability_id", argument.ghost_data.ability[num].id);
				ability_params.Add("add_num", argument.ghost_data.ability[num].add_num);
				set_ability_section.Add(ability_params);
			}
			ghost_params.Add("set_ability_section", set_ability_section);
			ghost_params.Add("data", argument.ghost_data.data);
			ghost_params.Add("min_point", argument.ghost_data.min_point);
			ghost_params.Add("max_point", argument.ghost_data.max_point);
			request_params.Add("ghost", ghost_params);
		}
	}

	/// <summary>
	/// The Argument is read at this point, so it must be complete before the call. Argument keys
	/// are added first, then the common parameters, and without_run is forwarded unchanged.
	/// </summary>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		this.SerializeToParams(this.m_argument, dictionary);
		base.SetupRequestCommonParams(dictionary);
		base.Create(response, "/quest/end", dictionary, without_run);
	}

	/// <summary>
	/// Parsing happens only when m_error equals the text of eCode.S0000 and data is non-null.
	/// Otherwise m_result keeps its previous value, and base.DoneHandle still runs at the end.
	/// </summary>
	protected override void DoneHandle(object data)
	{
		if (aeHttpResult.eCode.S0000.ToString().Equals(this.m_error) && data != null)
		{
			// Every field read below is marked as required.
			AppDataConst.eMustExists mustExists = AppDataConst.eMustExists.True;
			aeJson.aeJsonData aeJsonData = data as aeJson.aeJsonData;
			if (data != null && aeJsonData.IsExistProperty("result"))
			{
				this.m_result = new AppQuestEndRequest.Result();
				aeJson.aeJsonData resultJson = aeJsonData["result"];
				this.m_result.get_exp = AppDataUtil.GetIntValue(resultJson, "get_exp", mustExists);
				this.m_result.get_coin = AppDataUtil.GetIntValue(resultJson, "get_coin", mustExists);
				this.m_result.get_friend_point = AppDataUtil.GetIntValue(resultJson, "get_friend_point", mustExists);
				// When "get_item" is absent, get_item stays the default struct with all four lists
				// null. When it is present, all four lists start empty, and a missing or non-array
				// sub-key leaves its list empty.
				if (resultJson.IsExistProperty("get_item"))
				{
					aeJson.aeJsonData getItemJson = resultJson["get_item"];
					this.m_result.get_item = new AppQuestEndRequest.Result.GetItem(new List<AppQuestEndRequest.Result.GetItem.ClearRankItem>(), new List<AppQuestEndRequest.Result.GetItem.AddCondItem>(), new List<AppQuestEndRequest.Result.GetItem.DropItem>(), new List<AppQuestEndRequest.Result.GetItem.BonusItem>());
					if (getItemJson.IsExistProperty("clear_rank_item"))
					{
						aeJson.aeJsonData clearRankItemJson = getItemJson["clear_rank_item"];
						if (clearRankItemJson.IsArray())
						{
							foreach (aeJson.aeJsonData current in (System.Collections.IEnumerable)clearRankItemJson)
							{
								// Each array element gives one ClearRankItem from item_kind,
								// item_id and count, in array order.
								this.m_result.get_item.clear_rank_item.Add(new AppQuestEndRequest.Result.GetItem.ClearRankItem(AppDataUtil.GetIntValue(current, "item_kind", mustExists), AppDataUtil.GetIntValue(current, "item_id", mustExists), AppDataUtil.GetIntValue(current, "count", mustExists)));
							}
						}
					}
					if (getItemJson.IsExistProperty("add_cond_item"))
					{
						aeJson.aeJsonData addCondItemJson = getItemJson["add_cond_item"];
						if (addCondItemJson.IsArray())
						{
							foreach (aeJson.aeJsonData addCondItem in (System.Collections.IEnumerable)addCondItemJson)
							{
								// add_cond_item entries also carry addcond_id, which comes first
								// in the constructor.
								this.m_result.get_item.add_cond_item.Add(new AppQuestEndRequest.Result.GetItem.AddCondItem(AppDataUtil.GetIntValue(addCondItem, "addcond_id", mustExists), AppDataUtil.GetIntValue(addCondItem, "item_kind", mustExists), AppDataUtil.GetIntValue(addCondItem, "item_id", mustExists), AppDataUtil.GetIntValue(addCondItem, "count", mustExists)));
							}
						}
					}
					if (getItemJson.IsExistProperty("bonus_item"))
					{
						aeJson.aeJsonData bonusItemJson = getItemJson["bonus_item"];
						if (bonusItemJson.IsArray())
						{
							foreach (aeJson.aeJsonData bonusItem in (System.Collections.IEnumerable)bonusItemJson)
							{
								this.m_result.get_item.bonus_item.Add(new AppQuestEndRequest.Result.GetItem.BonusItem(AppDataUtil.GetIntValue(bonusItem, "item_kind", mustExists), AppDataUtil.GetIntValue(bonusItem, "item_id", mustExists), AppDataUtil.GetIntValue(bonusItem, "count", mustExists)));
							}
						}
					}
					if (getItemJson.IsExistProperty("drop_item"))
					{
						aeJson.aeJsonData dropItemJson = getItemJson["drop_item"];
						if (dropItemJson.IsArray())
						{
							foreach (aeJson.aeJsonData dropItem in (System.Collections.IEnumerable)dropItemJson)
							{
								// drop_item elements are read the same way as clear_rank_item and
								// bonus_item.
								this.m_result.get_item.drop_item.Add(new AppQuestEndRequest.Result.GetItem.DropItem(AppDataUtil.GetIntValue(dropItem, "item_kind", mustExists), AppDataUtil.GetIntValue(dropItem, "item_id", mustExists), AppDataUtil.GetIntValue(dropItem, "count", mustExists)));
							}
						}
					}
				}
				// Created before the key check, so piece_list is non-null after any parsed result,
				// even without "rel_piece_list".
				this.m_result.piece_list = new List<AppQuestEndRequest.Result.PieceList>();
				if (resultJson.IsExistProperty("rel_piece_list"))
				{
					// A key may carry this marker, and everything up to and including its first
					// occurrence is dropped. For example, "pid1005":3 becomes PieceList(1005, 3),
					// and "1005" is parsed as is. int.Parse throws FormatException if the
					// remainder or the value is not a whole number.
					string text = "pid";
					aeJson.aeJsonData relPieceListJson = resultJson["rel_piece_list"];
					// Only the object form is read. An array or scalar leaves piece_list empty.
					if (relPieceListJson.IsObject())
					{
						foreach (System.Collections.DictionaryEntry dictionaryEntry in (System.Collections.IDictionary)relPieceListJson)
						{
							string pieceKey = (string)dictionaryEntry.Key;
							object value = dictionaryEntry.Value;
							if (pieceKey.IndexOf(text) != -1)
							{
								pieceKey = pieceKey.Substring(pieceKey.IndexOf(text) + text.Length);
							}
							this.m_result.piece_list.Add(new AppQuestEndRequest.Result.PieceList(int.Parse(pieceKey), int.Parse(value.ToString())));
						}
					}
				}
			}
		}
		base.DoneHandle(data);
	}

	/// <summary>
	/// The constructor creates empty lists so those loops can run unfilled. drop_list starts with
	/// null arrays, and ghost_data, drop_result and res_peace_result start null.
	/// </summary>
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

		/// <summary>
		/// Parallel arrays: index i of each ids array pairs with index i of its counts array.
		/// </summary>
		public AppQuestEndRequest.Argument.DropList drop_list;

		public int clear_rank;

		public List<AppQuestEndRequest.Argument.AddCondList> add_cond_list;

		public List<AppQuestEndRequest.Argument.UnitList> unit_list;

		public List<AppQuestEndRequest.Argument.WaveTryUnitList> wave_try_unit_list;

		/// <summary>
		/// Optional: null means no "ghost" key is sent.
		/// </summary>
		public AppQuestEndRequest.Argument.Ghost ghost_data;

		public Argument()
		{
			this.gasha_ticket = new List<AppQuestEndRequest.Argument.GashaTicket>();
			// default leaves all eight arrays null, so each ids array and its counts must be
			// assigned before Create.
			this.drop_list = default(AppQuestEndRequest.Argument.DropList);
			this.add_cond_list = new List<AppQuestEndRequest.Argument.AddCondList>();
			this.unit_list = new List<AppQuestEndRequest.Argument.UnitList>();
			this.wave_try_unit_list = new List<AppQuestEndRequest.Argument.WaveTryUnitList>();
		}

		/// <summary>
		/// Its constructor creates all three lists empty, so a unit with no skills or inputs
		/// serializes as empty arrays.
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

			/// <summary>
			/// Its input_info lists from all entries are merged into one when serialized.
			/// </summary>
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

		/// <summary>
		/// Has no constructor, so ability is null until assigned, and it must be assigned before
		/// serializing.
		/// </summary>
		public class Ghost
		{
			public long user_id;

			public int unit_id;

			public int theme_id;

			public int phrase_id;

			public int level;

			public int add_num;

			public List<AppQuestEndRequest.Argument.Ghost.stAbility> ability;

			/// <summary>
			/// Sent unchanged under the "data" key.
			/// </summary>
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

	/// <summary>
	/// Filled only by DoneHandle from the "result" object of a successful response.
	/// </summary>
	public class Result
	{
		public int get_exp;

		public int get_coin;

		public int get_friend_point;

		/// <summary>
		/// A struct, so when the response has no "get_item" it is the default value with null
		/// lists.
		/// </summary>
		public AppQuestEndRequest.Result.GetItem get_item;

		public List<AppQuestEndRequest.Result.PieceList> piece_list;

		/// <summary>
		/// item_id is the key number after the "pid" marker is stripped, and count is the parsed
		/// value.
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

		/// <summary>
		/// When built from a response, all four lists are created empty before filling.
		/// </summary>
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
