/*
 * Builds and sends the /pvp/give_up request and parses its reply. The caller fills the Argument
 * returned by GetArgument, then calls Create. Create merges the common parameters with the
 * serialized Argument and passes the dictionary to the base class's Create overload. When
 * DoneHandle receives a success code and non-null data, UnserializeFromPvpGiveUpResponse turns the
 * reply into a Result, which GetResult returns; until then GetResult returns null. Dispose clears
 * and drops both objects before the base class disposes.
 */
using System.Collections.Generic;
using System.Globalization;
using aeJson;

/// <summary>
/// APIリクエスト/pvp/give_up 対プレイヤー ギブアップ通信
/// </summary>
public class AppPvpGiveUpRequest : AppHttpRequestBase
{
	/// <summary>
	/// 送信パラメータ
	/// </summary>
	private Argument m_argument;

	/// <summary>
	/// 受信結果
	/// </summary>
	private Result m_result;

	//================================================================//
	/// <summary>
	/// リクエストを送る前の準備処理
	/// </summary>
	public AppPvpGiveUpRequest() : base()
	{
		// Only the argument is created up front; m_result stays null until a successful reply
		// reaches DoneHandle.
		m_argument = new Argument();
		return;
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public override void Dispose()
	{
		// Both fields are null-checked because m_result is only set after a successful reply. Each
		// object is cleared before its reference is released, and the base class disposes last.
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

	/// <summary>
	/// 送信パラメータを取得
	/// </summary>
	public Argument GetArgument()
	{
		// Returns the live instance rather than a copy, so the caller sets values on it directly;
		// Create reads them at the moment it runs.
		return m_argument;
	}

	/// <summary>
	/// 受信結果を取得
	/// </summary>
	public Result GetResult()
	{
		// Null until DoneHandle has parsed a successful response.
		return m_result;
	}

	//================================================================//
	/// <summary>
	/// API実行Responseデータを作成
	/// </summary>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		// パラメータ連想配列を生成
		Dictionary<string, object> request_params = new Dictionary<string, object>();

		// 共通パラメータをセットアップ
		SetupRequestCommonParams(request_params);

		// 送信パラメータを設定
		SerializeToParams(m_argument, request_params);

		// 通信開始
		Create(response, "/pvp/give_up", request_params, without_run);
	}

	/// <summary>
	/// 送信パラメータを連想配列に変換
	/// </summary>
	private void SerializeToParams(Argument argument, Dictionary<string, object> request_params)
	{
		// Ids are sent as strings. Float rates use the invariant culture so the decimal point is
		// always '.', e.g. 0.5f becomes "0.5" whatever the device locale. Amounts are added as
		// ints. Dictionary.Add throws on an existing key, so none of these keys may already be in
		// request_params when this runs.
		request_params.Add("opponent_user_id", argument.GetOpponentUserId().ToString());
		request_params.Add("excellent_rate", argument.GetExcellentRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("good_rate", argument.GetGoodRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("miss_rate", argument.GetMissRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("add_player_exp_rate", argument.GetAddPlayerExpRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("add_player_exp_amount", argument.GetAddPlayerExpAmount());
		request_params.Add("add_gold_rate", argument.GetAddGoldRate().ToString(CultureInfo.InvariantCulture));
		request_params.Add("add_gold_amount", argument.GetAddGoldAmount());

		// Each WaveTryUnitList entry becomes one nested dictionary, kept in list order; an empty
		// list still sends an empty wave_try_unit_list array.
		List<object> unit_params_list = new List<object>();
		foreach (Argument.WaveTryUnitList unit in argument.wave_try_unit_list)
		{
			Dictionary<string, object> unit_params = new Dictionary<string, object>();
			unit_params.Add("user_unit_id", unit.user_unit_id.ToString());
			unit_params.Add("unit_id", unit.unit_id.ToString());
			unit_params.Add("add_exp_rate", unit.add_exp_rate.ToString(CultureInfo.InvariantCulture));
			unit_params.Add("add_exp_amount", unit.add_exp_amount);
			unit_params.Add("win_flg", unit.win_flg);
			unit_params.Add("atk", unit.atk);
			unit_params.Add("enemy_evaluation_points", unit.enemy_evaluation_points);
			unit_params.Add("evaluation_points", unit.evaluation_points);

			// スキル情報
			Dictionary<string, object> skill_params = new Dictionary<string, object>();
			// Skills are split into main_skill and support_skill arrays of id/level objects, both
			// nested under a single skill object.
			List<object> main_skill_params = new List<object>();
			for (int index = 0; index < unit.main_skill_list.Count; index++)
			{
				Dictionary<string, object> skill = new Dictionary<string, object>();
				skill.Add("id", unit.main_skill_list[index].id);
				skill.Add("level", unit.main_skill_list[index].level);
				main_skill_params.Add(skill);
			}
			List<object> support_skill_params = new List<object>();
			for (int index = 0; index < unit.support_skill_list.Count; index++)
			{
				Dictionary<string, object> skill = new Dictionary<string, object>();
				skill.Add("id", unit.support_skill_list[index].id);
				skill.Add("level", unit.support_skill_list[index].level);
				support_skill_params.Add(skill);
			}
			skill_params.Add("main_skill", main_skill_params);
			skill_params.Add("support_skill", support_skill_params);
			unit_params.Add("skill", skill_params);

			// 入力情報
			Dictionary<string, object> process_params = new Dictionary<string, object>();
			// Inputs from every ProcessInfo are concatenated in order into one flat list, so the
			// grouping per ProcessInfo is not sent: entries [1,2] and [3] become input_info
			// [1,2,3].
			List<int> input_info_list = new List<int>();
			foreach (Argument.WaveTryUnitList.ProcessInfo process in unit.process_info)
			{
				foreach (int input in process.input_info)
				{
					input_info_list.Add(input);
				}
			}
			process_params.Add("input_info", input_info_list);
			unit_params.Add("process_info", process_params);

			unit_params_list.Add(unit_params);
		}
		// Added only after every unit dictionary has been built.
		request_params.Add("wave_try_unit_list", unit_params_list);
	}

	/// <summary>
	/// 通信完了処理
	/// </summary>
	protected override void DoneHandle(object data)
	{
		// Parses only when the stored error code equals the name of the S0000 code and data is
		// present; otherwise m_result keeps its previous value. Base handling runs afterwards in
		// both cases.
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			// eMustExists.True is passed through to every field lookup in the parser.
			m_result = UnserializeFromPvpGiveUpResponse(data, AppDataConst.eMustExists.True);
		}
		base.DoneHandle(data);
	}

	/// <summary>
	/// レスポンスデータから受信結果を生成
	/// </summary>
	public static Result UnserializeFromPvpGiveUpResponse(object src_data, AppDataConst.eMustExists must_exists)
	{
		// Static, so it can parse with any must_exists mode. It expects src_data to be an
		// aeJsonData whose "result" object holds the fields read below.
		Result result = new Result();
		aeJsonData json = src_data as aeJsonData;
		aeJsonData result_json = json["result"];

		result.SetGainPlayerExp(AppDataUtil.GetIntValue(result_json, "gain_player_exp", must_exists));

		// Result has no setter for its unit list or bonus, so both are filled in place through the
		// references their getters return.
		List<ResultUnit> unit_list = result.GetUnitList();
		unit_list.Clear();
		aeJsonData unit_list_json = AppDataUtil.GetJsonValue(result_json, "gain_character_exp", must_exists);
		// Each gain_character_exp element yields one ResultUnit holding its user_unit_id and exp,
		// appended in response order.
		for (int index = 0; index < AppDataUtil.GetSafeCount(unit_list_json); index++)
		{
			aeJsonData unit_json = unit_list_json[index];
			ResultUnit unit = new ResultUnit();
			unit.SetUserUnitId(AppDataUtil.GetLongValue(unit_json, "user_unit_id", must_exists));
			unit.SetExp(AppDataUtil.GetIntValue(unit_json, "exp", must_exists));
			unit_list.Add(unit);
		}

		result.SetGainGold(AppDataUtil.GetIntValue(result_json, "gain_gold", must_exists));
		result.SetTotalPvpPoint(AppDataUtil.GetIntValue(result_json, "total_pvp_point", must_exists));
		result.SetBasePvpPoint(AppDataUtil.GetIntValue(result_json, "base_pvp_point", must_exists));

		// bonus_list is read as a nested object; its attack_bonus key feeds SetAtkBonus.
		aeJsonData bonus_json = AppDataUtil.GetJsonValue(result_json, "bonus_list", must_exists);
		ResultBonus bonus = result.GetBonus();
		bonus.SetPerfectWinBonus(AppDataUtil.GetIntValue(bonus_json, "perfect_win_bonus", must_exists));
		bonus.SetAllWinBonus(AppDataUtil.GetIntValue(bonus_json, "all_win_bonus", must_exists));
		bonus.SetSeqBattleBonus(AppDataUtil.GetIntValue(bonus_json, "seq_battle_bonus", must_exists));
		bonus.SetSeqWinBonus(AppDataUtil.GetIntValue(bonus_json, "seq_win_bonus", must_exists));
		bonus.SetAtkBonus(AppDataUtil.GetIntValue(bonus_json, "attack_bonus", must_exists));
		return result;
	}

	//================================================================//
	/// <summary>
	/// 送信パラメータ
	/// </summary>
	public class Argument : aeBase
	{
		/// <summary>
		/// Scalar send values, all reset to zero by InnerClear.
		/// </summary>
		private long m_opponent_user_id;
		private float m_excellent_rate;
		private float m_good_rate;
		private float m_miss_rate;
		private float m_add_player_exp_rate;
		private int m_add_player_exp_amount;
		private float m_add_gold_rate;
		private int m_add_gold_amount;
		/// <summary>
		/// Public and filled directly by the caller; sent under the wave_try_unit_list key.
		/// </summary>
		public List<WaveTryUnitList> wave_try_unit_list;

		public Argument()
		{
			wave_try_unit_list = new List<WaveTryUnitList>();
		}

		/// <summary>
		/// Clears the values first and then drops the list reference, so wave_try_unit_list is null
		/// after Dispose.
		/// </summary>
		public override void Dispose()
		{
			InnerClear();
			wave_try_unit_list = null;
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		/// <summary>
		/// Resets every scalar to zero and passes the unit list to AppDataUtil.SafeDeepClearData.
		/// Unlike Dispose, it keeps the list reference.
		/// </summary>
		public void InnerClear()
		{
			m_opponent_user_id = 0L;
			m_excellent_rate = 0f;
			m_good_rate = 0f;
			m_miss_rate = 0f;
			m_add_player_exp_rate = 0f;
			m_add_player_exp_amount = 0;
			m_add_gold_rate = 0f;
			m_add_gold_amount = 0;
			AppDataUtil.SafeDeepClearData(wave_try_unit_list);
		}

		public long GetOpponentUserId()
		{
			return m_opponent_user_id;
		}

		public void SetOpponentUserId(long opponent_user_id)
		{
			m_opponent_user_id = opponent_user_id;
		}

		public float GetExcellentRate()
		{
			return m_excellent_rate;
		}

		public void SetExcellentRate(float excellent_rate)
		{
			m_excellent_rate = excellent_rate;
		}

		public float GetGoodRate()
		{
			return m_good_rate;
		}

		public void SetGoodRate(float good_rate)
		{
			m_good_rate = good_rate;
		}

		public float GetMissRate()
		{
			return m_miss_rate;
		}

		public void SetMissRate(float miss_rate)
		{
			m_miss_rate = miss_rate;
		}

		public float GetAddPlayerExpRate()
		{
			return m_add_player_exp_rate;
		}

		public void SetAddPlayerExpRate(float add_player_exp_rate)
		{
			m_add_player_exp_rate = add_player_exp_rate;
		}

		public int GetAddPlayerExpAmount()
		{
			return m_add_player_exp_amount;
		}

		public void SetAddPlayerExpAmount(int add_player_exp_amount)
		{
			m_add_player_exp_amount = add_player_exp_amount;
		}

		public float GetAddGoldRate()
		{
			return m_add_gold_rate;
		}

		public void SetAddGoldRate(float add_gold_rate)
		{
			m_add_gold_rate = add_gold_rate;
		}

		public int GetAddGoldAmount()
		{
			return m_add_gold_amount;
		}

		public void SetAddGoldAmount(int add_gold_amount)
		{
			m_add_gold_amount = add_gold_amount;
		}

		/// <summary>
		/// ウェーブに挑戦したユニット情報
		/// </summary>
		public class WaveTryUnitList
		{
			public long user_unit_id;
			public long unit_id;
			public float add_exp_rate;
			public int add_exp_amount;
			public int win_flg;
			public int atk;
			public int enemy_evaluation_points;
			public int evaluation_points;
			public List<stSkill> main_skill_list;
			public List<stSkill> support_skill_list;
			public List<ProcessInfo> process_info;

			/// <summary>
			/// All three lists start empty, so a unit with no skills or inputs is sent with empty
			/// arrays.
			/// </summary>
			public WaveTryUnitList()
			{
				process_info = new List<ProcessInfo>();
				main_skill_list = new List<stSkill>();
				support_skill_list = new List<stSkill>();
			}

			/// <summary>
			/// 入力情報
			/// </summary>
			public class ProcessInfo
			{
				/// <summary>
				/// When sent, these values are concatenated with those of the other ProcessInfo
				/// entries into one input_info list.
				/// </summary>
				public List<int> input_info;

				public ProcessInfo()
				{
					input_info = new List<int>();
				}
			}

			/// <summary>
			/// スキル情報
			/// </summary>
			public struct stSkill
			{
				/// <summary>
				/// A value type, so list elements are copies; changing a field means writing the
				/// element back into the list.
				/// </summary>
				public int id;
				public int level;
			}
		}
	}

	//================================================================//
	/// <summary>
	/// 受信結果 ユニット毎の獲得経験値
	/// </summary>
	public class ResultUnit : aeBase
	{
		/// <summary>
		/// Filled from one element of gain_character_exp.
		/// </summary>
		private long m_user_unit_id;
		private int m_exp;

		public ResultUnit()
		{
		}

		public override void Dispose()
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
			m_user_unit_id = 0L;
			m_exp = 0;
		}

		public long GetUserUnitId()
		{
			return m_user_unit_id;
		}

		public void SetUserUnitId(long user_unit_id)
		{
			m_user_unit_id = user_unit_id;
		}

		public int GetExp()
		{
			return m_exp;
		}

		public void SetExp(int exp)
		{
			m_exp = exp;
		}
	}

	//================================================================//
	/// <summary>
	/// 受信結果 ボーナス
	/// </summary>
	public class ResultBonus : aeBase
	{
		/// <summary>
		/// Filled from bonus_list; m_atk_bonus comes from the attack_bonus key.
		/// </summary>
		private int m_perfect_win_bonus;
		private int m_all_win_bonus;
		private int m_seq_battle_bonus;
		private int m_seq_win_bonus;
		private int m_atk_bonus;

		public ResultBonus()
		{
		}

		public override void Dispose()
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
			m_perfect_win_bonus = 0;
			m_all_win_bonus = 0;
			m_seq_battle_bonus = 0;
			m_seq_win_bonus = 0;
			m_atk_bonus = 0;
		}

		public int GetPerfectWinBonus()
		{
			return m_perfect_win_bonus;
		}

		public void SetPerfectWinBonus(int perfect_win_bonus)
		{
			m_perfect_win_bonus = perfect_win_bonus;
		}

		public int GetAllWinBonus()
		{
			return m_all_win_bonus;
		}

		public void SetAllWinBonus(int all_win_bonus)
		{
			m_all_win_bonus = all_win_bonus;
		}

		public int GetSeqBattleBonus()
		{
			return m_seq_battle_bonus;
		}

		public void SetSeqBattleBonus(int seq_battle_bonus)
		{
			m_seq_battle_bonus = seq_battle_bonus;
		}

		public int GetSeqWinBonus()
		{
			return m_seq_win_bonus;
		}

		public void SetSeqWinBonus(int seq_win_bonus)
		{
			m_seq_win_bonus = seq_win_bonus;
		}

		/// <summary>
		/// Returns the value stored from attack_bonus.
		/// </summary>
		public int GetAtknBonus()
		{
			return m_atk_bonus;
		}

		public void SetAtkBonus(int atk_bonus)
		{
			m_atk_bonus = atk_bonus;
		}
	}

	//================================================================//
	/// <summary>
	/// 受信結果
	/// </summary>
	public class Result : aeBase
	{
		/// <summary>
		/// Set by UnserializeFromPvpGiveUpResponse from the result object.
		/// </summary>
		private int m_gain_player_exp;
		private List<ResultUnit> m_unit_list;
		private int m_gain_gold;
		private int m_total_pvp_point;
		private int m_base_pvp_point;
		private ResultBonus m_bonus;

		public Result()
		{
			m_unit_list = new List<ResultUnit>();
			m_bonus = new ResultBonus();
		}

		/// <summary>
		/// InnerClear calls m_bonus.Clear(), so it must run while m_bonus is still set; only then
		/// are the references dropped.
		/// </summary>
		public override void Dispose()
		{
			InnerClear();
			m_unit_list = null;
			m_bonus = null;
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		/// <summary>
		/// Passes the unit list to AppDataUtil.SafeDeepClearData and resets the bonus values to
		/// zero, keeping both references.
		/// </summary>
		public void InnerClear()
		{
			AppDataUtil.SafeDeepClearData(m_unit_list);
			m_bonus.Clear();
		}

		public int GetGainPlayerExp()
		{
			return m_gain_player_exp;
		}

		public void SetGainPlayerExp(int gain_player_exp)
		{
			m_gain_player_exp = gain_player_exp;
		}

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
			m_gain_gold = gain_gold;
		}

		public int GetTotalPvpPoint()
		{
			return m_total_pvp_point;
		}

		public void SetTotalPvpPoint(int total_pvp_point)
		{
			m_total_pvp_point = total_pvp_point;
		}

		public int GetBasePvpPoint()
		{
			return m_base_pvp_point;
		}

		public void SetBasePvpPoint(int base_pvp_point)
		{
			m_base_pvp_point = base_pvp_point;
		}

		public ResultBonus GetBonus()
		{
			return m_bonus;
		}
	}
}
