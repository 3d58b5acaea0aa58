/*
 * Builds the request that saves a PvP battle result, and parses the server's reply. The caller
 * fills the Argument from GetArgument, setting scalars through setters and adding one
 * WaveTryUnitList per unit to wave_try_unit_list, then calls Create. Create turns the Argument
 * into a nested parameter dictionary and posts it to "/pvp/save_battle_result". When the reply
 * arrives, DoneHandle parses it into a Result only on success; otherwise GetResult keeps returning
 * its previous value, which is null until a reply succeeds.
 */
using System.Collections.Generic;
using System.Globalization;

using aeJson;

public class AppPvpSaveBattleResultRequest : AppHttpRequestBase
{
	public class Argument : aeBase
	{
		/// <summary>
		/// One unit's entry, despite the plural name; each instance becomes one JSON object in the
		/// "wave_try_unit_list" array. The constructor creates all three lists because
		/// serialization walks them without null checks, so they must not be set to null.
		/// </summary>
		public class WaveTryUnitList
		{

			/// <summary>
			/// A value type, so reading a list element gives a copy; each one is sent as {"id",
			/// "level"}.
			/// </summary>
			public struct stSkill
			{
				public int id;
				public int level;
			}

			/// <summary>
			/// During serialization, the input_info lists of every ProcessInfo in a unit are joined
			/// into one flat array, so the borders between entries are lost: [1,2] and [3] are sent
			/// as [1,2,3].
			/// </summary>
			public class ProcessInfo
			{
				public List<int> input_info;

				public ProcessInfo()
				{
					input_info = new List<int>();
				}
			}

			/// <summary>
			/// user_unit_id and unit_id are sent as strings, add_exp_rate as an invariant-culture
			/// string, and the int fields as numbers.
			/// </summary>
			public long user_unit_id;
			public long unit_id;
			public float add_exp_rate;
			public int add_exp_amount;
			public int win_flg;
			public int atk;
			public int cooktheme_id;
			public int enemy_evaluation_points;
			public int evaluation_points;
			public List<stSkill> main_skill_list;
			public List<stSkill> support_skill_list;
			public List<ProcessInfo> process_info;

			public WaveTryUnitList()
			{
				process_info = new List<ProcessInfo>();	
				main_skill_list = new List<stSkill>();
				support_skill_list = new List<stSkill>();
			}
		}

		/// <summary>
		/// Serialized in list order, one JSON object per element.
		/// </summary>
		public List<WaveTryUnitList> wave_try_unit_list;

		/// <summary>
		/// Each of these becomes a top-level request parameter of the same name without the "m_"
		/// prefix.
		/// </summary>
		private long m_opponent_user_id;
		private float m_excellent_rate;
		private float m_good_rate;
		private float m_miss_rate;
		private int m_all_win_flag;
		private long m_mvp_unit_id;
		private float m_add_player_exp_rate;
		private int m_add_player_exp_amount;
		private float m_add_gold_rate;
		private int m_add_gold_amount;

		public Argument()
		{
			wave_try_unit_list = new List<WaveTryUnitList>();
		}

		/// <summary>
		/// Nulls the list after clearing, so the Argument cannot be refilled after Dispose.
		/// </summary>
		override public void Dispose()
		{
			InnerClear();
			this.wave_try_unit_list = null;
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		/// <summary>
		/// Zeroes every scalar and passes the unit list to AppDataUtil.SafeDeepClearData, leaving
		/// the field pointing at the same list object.
		/// </summary>
		public void InnerClear()
		{	
			this.m_opponent_user_id = 0L;
			this.m_excellent_rate = 0f;
			this.m_good_rate = 0f;
			this.m_miss_rate = 0f;
			this.m_all_win_flag = 0;
			this.m_mvp_unit_id = 0L;
			this.m_add_player_exp_rate = 0f;
			this.m_add_player_exp_amount = 0;
			this.m_add_gold_rate = 0f;
			this.m_add_gold_amount = 0;
			AppDataUtil.SafeDeepClearData(this.wave_try_unit_list);
		}

		public long GetOpponentUserId()
		{
			return m_opponent_user_id;
		}

		public void SetOpponentUserId(long opponent_user_id)
		{
			this.m_opponent_user_id = opponent_user_id;
		}

		public float GetExcellentRate()
		{
			return m_excellent_rate;
		}

		public void SetExcellentRate(float excellent_rate)
		{
			this.m_excellent_rate = excellent_rate;
		}

		public float GetGoodRate()
		{
			return m_good_rate;
		}

		public void SetGoodRate(float good_rate)
		{
			this.m_good_rate = good_rate;
		}

		public float GetMissRate()
		{
			return m_miss_rate;
		}

		public void SetMissRate(float miss_rate)
		{
			this.m_miss_rate = miss_rate;
		}

		public int GetAllWinFlag()
		{
			return m_all_win_flag;
		}

		public void SetAllWinFlag(int all_win_flag)
		{
			this.m_all_win_flag = all_win_flag;
		}

		public long GetMvpUnitId()
		{
			return m_mvp_unit_id;
		}

		public void SetMvpUnitId(long mvp_unit_id)
		{
			this.m_mvp_unit_id = mvp_unit_id;
		}

		public float GetAddPlayerExpRate()
		{
			return m_add_player_exp_rate;
		}

		public void SetAddPlayerExpRate(float add_player_exp_rate)
		{
			this.m_add_player_exp_rate = add_player_exp_rate;
		}

		public int GetAddPlayerExpAmount()
		{
			return m_add_player_exp_amount;
		}

		public void SetAddPlayerExpAmount(int add_player_exp_amount)
		{
			this.m_add_player_exp_amount = add_player_exp_amount;
		}

		public float GetAddGoldRate()
		{
			return m_add_gold_rate;
		}

		public void SetAddGoldRate(float add_gold_rate)
		{
			this.m_add_gold_rate = add_gold_rate;
		}

		public int GetAddGoldAmount()
		{
			return m_add_gold_amount;
		}

		public void SetAddGoldAmount(int add_gold_amount)
		{
			this.m_add_gold_amount = add_gold_amount;
		}
	}

	/// <summary>
	/// One element of the reply's "gain_character_exp" array.
	/// </summary>
	public class ResultUnit : aeBase
	{
		private long m_user_unit_id;
		private int m_exp;

		public ResultUnit()
		{
			;
		}

		override public void Dispose()
		{
			InnerClear();
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		public void InnerClear()
		{
			this.m_user_unit_id = 0L;
			this.m_exp = 0;
		}

		public long GetUserUnitId()
		{
			return m_user_unit_id;
		}

		public void SetUserUnitId(long user_unit_id)
		{
			this.m_user_unit_id = user_unit_id;
		}

		public int GetExp()
		{
			return m_exp;
		}

		public void SetExp(int exp)
		{
			this.m_exp = exp;
		}
	}

	/// <summary>
	/// Filled from the reply's "bonus_list" object, one int per named key.
	/// </summary>
	public class ResultBonus : aeBase
	{
		private int m_perfect_win_bonus;
		private int m_all_win_bonus;
		private int m_seq_battle_bonus;
		private int m_seq_win_bonus;
		private int m_atk_bonus;

		public ResultBonus()
		{
			;
		}

		override public void Dispose()
		{
			InnerClear();
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		public void InnerClear()
		{
			this.m_perfect_win_bonus = 0;
			this.m_all_win_bonus = 0;
			this.m_seq_battle_bonus = 0;
			this.m_seq_win_bonus = 0;
			this.m_atk_bonus = 0;
		}

		public int GetPerfectWinBonus()
		{
			return m_perfect_win_bonus;
		}

		public void SetPerfectWinBonus(int perfect_win_bonus)
		{
			this.m_perfect_win_bonus = perfect_win_bonus;
		}

		public int GetAllWinBonus()
		{
			return m_all_win_bonus;
		}

		public void SetAllWinBonus(int all_win_bonus)
		{
			this.m_all_win_bonus = all_win_bonus;
		}

		public int GetSeqBattleBonus()
		{
			return m_seq_battle_bonus;
		}

		public void SetSeqBattleBonus(int seq_battle_bonus)
		{
			this.m_seq_battle_bonus = seq_battle_bonus;
		}

		public int GetSeqWinBonus()
		{
			return m_seq_win_bonus;
		}

		public void SetSeqWinBonus(int seq_win_bonus)
		{
			this.m_seq_win_bonus = seq_win_bonus;
		}

		/// <summary>
		/// Returns the value that the parser reads from the "attack_bonus" key.
		/// </summary>
		public int GetAtknBonus()
		{
			return m_atk_bonus;
		}

		public void SetAtkBonus(int atk_bonus)
		{
			this.m_atk_bonus = atk_bonus;
		}
	}

	/// <summary>
	/// One key/value pair of the reply's "rel_piece_list" object: the item id comes from the key,
	/// the count from the value.
	/// </summary>
	public class ResultPiece : aeBase
	{
		private int m_item_id;
		private int m_count;

		public ResultPiece()
		{
			;
		}

		override public void Dispose()
		{
			InnerClear();
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		public void InnerClear()
		{
			this.m_item_id = 0;
			this.m_count = 0;
		}

		public int GetItemId()
		{
			return m_item_id;
		}

		public void SetItemId(int item_id)
		{
			this.m_item_id = item_id;
		}

		public int GetCount()
		{
			return m_count;
		}

		public void SetCount(int count)
		{
			this.m_count = count;
		}
	}

	/// <summary>
	/// The parsed "result" object of the reply. The constructor creates the lists and the bonus
	/// object, and the parser fills these instances in place.
	/// </summary>
	public class Result : aeBase
	{
		private int m_gain_player_exp;
		private List<ResultUnit> m_unit_list;
		private int m_gain_gold;
		private int m_win_count;
		private int m_battle_status;
		private int m_total_pvp_point;
		private int m_base_pvp_point;
		private ResultBonus m_bonus;
		private List<ResultPiece> m_piece_list;

		public Result()
		{
			m_unit_list = new List<ResultUnit>();
			m_bonus = new ResultBonus();
			m_piece_list = new List<ResultPiece>();
		}

		override public void Dispose()
		{
			InnerClear();
			m_unit_list = null;
			m_bonus = null;
			m_piece_list = null;
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		/// <summary>
		/// Clears only the two lists and the bonus; the int fields keep their values.
		/// </summary>
		public void InnerClear()
		{
			AppDataUtil.SafeDeepClearData(this.m_unit_list);
			this.m_bonus.Clear();
			AppDataUtil.SafeDeepClearData(this.m_piece_list);
		}

		public int GetGainPlayerExp()
		{
			return m_gain_player_exp;
		}

		public void SetGainPlayerExp(int gain_player_exp)
		{
			this.m_gain_player_exp = gain_player_exp;
		}

		/// <summary>
		/// Returns the live list; the parser adds to it directly.
		/// </summary>
		public List<ResultUnit> GetUnitList()
		{
			return m_unit_list;
		}

		public int GetGainGold()
		{
			return m_gain_gold;
		}

		public void SetGainGold(int gain_gold)
		{
			this.m_gain_gold = gain_gold;
		}

		public int GetWinCount()
		{
			return m_win_count;
		}

		public void SetWinCount(int win_count)
		{
			this.m_win_count = win_count;
		}

		public int GetBattleStatus()
		{
			return m_battle_status;
		}

		public void SetBattleStatus(int battle_status)
		{
			this.m_battle_status = battle_status;
		}

		public int GetTotalPvpPoint()
		{
			return m_total_pvp_point;
		}

		public void SetTotalPvpPoint(int total_pvp_point)
		{
			this.m_total_pvp_point = total_pvp_point;
		}

		public int GetBasePvpPoint()
		{
			return m_base_pvp_point;
		}

		public void SetBasePvpPoint(int base_pvp_point)
		{
			this.m_base_pvp_point = base_pvp_point;
		}

		public ResultBonus GetBonus()
		{
			return m_bonus;
		}

		public List<ResultPiece> GetPieceList()
		{
			return m_piece_list;
		}
	}

	/// <summary>
	/// m_argument exists from construction; m_result stays null until DoneHandle parses a
	/// successful reply.
	/// </summary>
	private Argument m_argument;
	private Result m_result;

	//=========================================================================
	public AppPvpSaveBattleResultRequest()
	{
		m_argument = new Argument();
	}

	//=========================================================================
	override public void Dispose()
	{
		// The children are cleared rather than disposed, then dropped.
		if (m_argument != null)
		{
			m_argument.Clear();
			m_argument = null;
		}
		if (m_result != null)
		{
			m_result.Clear();
			m_result = null;
		}

		base.Dispose();
	}

	//=========================================================================
	public Argument GetArgument()
	{
		return m_argument;
	}

	public Result GetResult()
	{
		return m_result;
	}

	//=========================================================================
	override public void Create(AppHttpResponseBase response, bool without_run = false)
	{
		// Common parameters go in first. Dictionary.Add throws on a duplicate key, so argument
		// keys must not repeat any common key.
		Dictionary<string, object> request_params = new Dictionary<string, object>();
		SetupRequestCommonParams(request_params);
		SerializeToParams(m_argument, request_params);

		Create(response, "/pvp/save_battle_result", request_params, without_run);
	} 

	private void SerializeToParams(Argument argument, Dictionary<string, object> request_params)
	{
		// Long ids are sent as strings. Floats use the invariant culture so the decimal separator
		// is always ".": 0.75 is sent as "0.75", never "0,75". Int fields are added as numbers.
		request_params.Add("opponent_user_id", argument.GetOpponentUserId().ToString());
		request_params.Add("excellent_rate", argument.GetExcellentRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("good_rate", argument.GetGoodRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("miss_rate", argument.GetMissRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("all_win_flag", argument.GetAllWinFlag());
		request_params.Add("mvp_unit_id", argument.GetMvpUnitId().ToString());
		request_params.Add("add_player_exp_rate", argument.GetAddPlayerExpRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("add_player_exp_amount", argument.GetAddPlayerExpAmount());
		request_params.Add("add_gold_rate", argument.GetAddGoldRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("add_gold_amount", argument.GetAddGoldAmount());
		List<object> jsonWaveTryUnitList = new List<object>();
		foreach (var waveTry in argument.wave_try_unit_list)
		{
			// Holds every key of one unit; the extra brace block below only scopes locals.
			Dictionary<string, object> jsonWaveTry = new Dictionary<string, object>();
			 {
				jsonWaveTry.Add("user_unit_id", waveTry.user_unit_id.ToString());
				jsonWaveTry.Add("unit_id", waveTry.unit_id.ToString());
				jsonWaveTry.Add("add_exp_rate", waveTry.add_exp_rate.ToString(CultureInfo.InvariantCulture));
				jsonWaveTry.Add("add_exp_amount", waveTry.add_exp_amount);
				jsonWaveTry.Add("win_flg", waveTry.win_flg);
				jsonWaveTry.Add("atk", waveTry.atk);
				jsonWaveTry.Add("cooktheme_id", waveTry.cooktheme_id);
				jsonWaveTry.Add("enemy_evaluation_points", waveTry.enemy_evaluation_points);
				jsonWaveTry.Add("evaluation_points", waveTry.evaluation_points);

				// Builds {"main_skill": [...], "support_skill": [...]} under the unit's "skill"
				// key, with each skill as {"id", "level"}.
				Dictionary<string, object> jsonSkillList = new Dictionary<string, object>();
				{
					List<object> jsonMainSkillList = new List<object>();
					for (int i = 0; i < waveTry.main_skill_list.Count; ++i)
					{
						Dictionary<string, object> jsonSkill = new Dictionary<string, object>();
						jsonSkill.Add("id", waveTry.main_skill_list[i].id);
						jsonSkill.Add("level", waveTry.main_skill_list[i].level);
						jsonMainSkillList.Add(jsonSkill);
					}

					List<object> jsonSupportSkillList = new List<object>();
					for (int i = 0; i < waveTry.support_skill_list.Count; ++i)
					{
						Dictionary<string, object> jsonSkill = new Dictionary<string, object>();
						jsonSkill.Add("id", waveTry.support_skill_list[i].id);
						jsonSkill.Add("level", waveTry.support_skill_list[i].level);
						jsonSupportSkillList.Add(jsonSkill);
					}	

					jsonSkillList.Add("main_skill", jsonMainSkillList);
					jsonSkillList.Add("support_skill", jsonSupportSkillList);
 					jsonWaveTry.Add ("skill", jsonSkillList);
				}

				// Added to the unit before being filled; this works because the dictionary holds a
				// reference, so "input_info" added later is still sent.
				Dictionary<string, object> jsonProcessInfo = new Dictionary<string, object>();
				jsonWaveTry.Add("process_info", jsonProcessInfo);
				{
					// Flattens every ProcessInfo's inputs, in order, into one list.
					List<int> jsonInputInfo = new List<int>();
					foreach (var process_info in waveTry.process_info)
					{
						foreach (var input in process_info.input_info)
						{
							jsonInputInfo.Add(input);
						}
					}
					jsonProcessInfo.Add("input_info", jsonInputInfo);
				}
			}	
			jsonWaveTryUnitList.Add(jsonWaveTry);
		}
		request_params.Add("wave_try_unit_list", jsonWaveTryUnitList);

	}

	override protected void DoneHandle(object data)
	{
		// Parses only when the error code string equals S0000 and data is non-null. The base
		// DoneHandle runs afterwards in every case, so anything it triggers already sees the new
		// m_result.
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			m_result = UnserializeFromPvpSaveBattleResultResponse(data, AppDataConst.eMustExists.True);
		}
		base.DoneHandle(data);
	}

	/// <summary>
	/// Static, so a reply can be parsed without a request instance. The given must_exists is passed
	/// to every AppDataUtil getter, and each call returns a newly built Result.
	/// </summary>
	static public Result UnserializeFromPvpSaveBattleResultResponse(object src_data, AppDataConst.eMustExists must_exists)
	{
		Result result = new Result();
		// If src_data is not an aeJsonData, json_root is null and the indexing below throws.
		aeJsonData json_root = src_data as aeJsonData;

		aeJsonData json = json_root["result"];
		result.SetGainPlayerExp(AppDataUtil.GetIntValue(json, "gain_player_exp", must_exists));

		List<ResultUnit> unit_list = result.GetUnitList();
		unit_list.Clear();
		// GetSafeCount gives the loop bound, and each array element becomes one ResultUnit with
		// user_unit_id and exp.
		aeJsonData json_character_list = AppDataUtil.GetJsonValue(json, "gain_character_exp", must_exists);
		for (int i = 0; i < AppDataUtil.GetSafeCount(json_character_list); i++)
		{
			aeJsonData _json = json_character_list[i];
			ResultUnit unit = new ResultUnit();
			unit.SetUserUnitId(AppDataUtil.GetLongValue(_json, "user_unit_id", must_exists));
			unit.SetExp(AppDataUtil.GetIntValue(_json, "exp", must_exists));
			unit_list.Add(unit);
		}

		result.SetGainGold(AppDataUtil.GetIntValue(json, "gain_gold", must_exists));
		result.SetWinCount(AppDataUtil.GetIntValue(json, "win_count", must_exists));
		result.SetBattleStatus(AppDataUtil.GetIntValue(json, "battle_status", must_exists));
		result.SetTotalPvpPoint(AppDataUtil.GetIntValue(json, "total_pvp_point", must_exists));
		result.SetBasePvpPoint(AppDataUtil.GetIntValue(json, "base_pvp_point", must_exists));

		// Writes into the Result's existing bonus object instead of creating a new one.
		aeJsonData json_bonus_info = AppDataUtil.GetJsonValue(json, "bonus_list", must_exists);
		ResultBonus bonus = result.GetBonus();
		bonus.SetPerfectWinBonus(AppDataUtil.GetIntValue(json_bonus_info, "perfect_win_bonus", must_exists));
		bonus.SetAllWinBonus(AppDataUtil.GetIntValue(json_bonus_info, "all_win_bonus", must_exists));
		bonus.SetSeqBattleBonus(AppDataUtil.GetIntValue(json_bonus_info, "seq_battle_bonus", must_exists));
		bonus.SetSeqWinBonus(AppDataUtil.GetIntValue(json_bonus_info, "seq_win_bonus", must_exists));
		bonus.SetAtkBonus(AppDataUtil.GetIntValue(json_bonus_info, "attack_bonus", must_exists));

		List<ResultPiece> piece_list = result.GetPieceList();
		piece_list.Clear();
		// The piece list is optional: it is read only if "rel_piece_list" exists and is an object.
		// A key such as "pid12" with value 3 gives item 12, count 3. A key without "pid" is parsed
		// as it stands. A key or value that is not an integer makes int.Parse throw.
		string piece_prefix = "pid";
		if (json.IsExistProperty("rel_piece_list"))
		{
			aeJsonData json_piece = json["rel_piece_list"];
			if (json_piece.IsObject())
			{
				// Iterates the JSON object through its IDictionary view, so keys come out as
				// strings and values as objects.
				foreach (System.Collections.DictionaryEntry kvp in (System.Collections.IDictionary)json_piece)
				{
					string piece_id_str = (string)kvp.Key;
					object piece_count = kvp.Value;
					if (piece_id_str.IndexOf(piece_prefix) != -1)
					{
						// Keeps only the text after the first "pid", so "xpid7" also becomes "7".
						piece_id_str = piece_id_str.Substring(piece_id_str.IndexOf(piece_prefix) + piece_prefix.Length);
					}
					ResultPiece piece = new ResultPiece();
					piece.SetItemId(int.Parse(piece_id_str));
					piece.SetCount(int.Parse(piece_count.ToString()));
					piece_list.Add(piece);
				}
			}
		}

		return result; 
	}
}
