/*
 * Builds the request that starts a PvP battle, and parses the battle settings the server returns.
 * Before Create, the caller sets the piece id, the gain point, and optionally the opponent, which
 * SetOpponentData turns into JSON through AppUserData.CreateOpponentData. Create always posts
 * "piece_id" and "gain_pvp_point" to "/pvp/start_battle", and adds the opponent's user id and data
 * only when an opponent was set. On success, DoneHandle stores a Result built from the reply.
 */
using System.Collections.Generic;

using aeJson;

public class AppPvpStartBattleRequest : AppHttpRequestBase
{
	/// <summary>
	/// Values are given only through the constructor; no setters exist. GetSupportUserData returns
	/// the opponent.
	/// </summary>
	public class Result : aeBase
	{
		private int m_examiner_id;
		private AppUserData m_opponent_data;
		private float m_excellent_rate;
		private float m_good_rate;
		private float m_miss_rate;
		private int m_phrase_difficulty;

		public Result(int examiner_id, AppUserData opponent_data, float excellent_rate, float good_rate, float miss_rate, int phrase_difficulty)
		{
			m_examiner_id = examiner_id;
			m_opponent_data = opponent_data;
			m_excellent_rate = excellent_rate;
			m_good_rate = good_rate;
			m_miss_rate = miss_rate;
			m_phrase_difficulty = phrase_difficulty;
		}

		override public void Dispose()
		{
			InnerClear();
			m_opponent_data = null;
			base.Dispose();
		}

		public void Clear()
		{
			InnerClear();
		}

		/// <summary>
		/// Zeroes the numbers but keeps the opponent reference; only Dispose drops it.
		/// </summary>
		private void InnerClear()
		{
			m_examiner_id = 0;
			m_excellent_rate = 0f;
			m_good_rate = 0f;
			m_miss_rate = 0f;
			m_phrase_difficulty = 0;
		}

		public int GetExaminerId()
		{
			return m_examiner_id;
		}

		public AppUserData GetSupportUserData()
		{
			return m_opponent_data;
		}

		public float GetExcellentRate()
		{
			return m_excellent_rate;
		}

		public float GetGoodRate()
		{
			return m_good_rate;
		}

		public float GetMissRate()
		{
			return m_miss_rate;
		}

		public int GetPhraseDifficulty()
		{
			return m_phrase_difficulty;
		}
	}

	private int m_piece_id;
	private aeJsonData m_opponent_data;
	private int m_gain_pvp_point;
	private Result m_result;

	//=========================================================================
	public AppPvpStartBattleRequest()
	{
		;
	}

	//=========================================================================
	override public void Dispose()
	{
		if (m_result != null)
		{
			m_result.Clear();
			m_result = null;
		}

		base.Dispose();
	}

	public void SetPieceId(int piece_id)
	{
		m_piece_id = piece_id;
	}

	public void SetOpponentData(AppUserData opponent_data)
	{
		// Stores a JSON form of the opponent, not the AppUserData object passed in.
		m_opponent_data = AppUserData.CreateOpponentData(opponent_data);
	}

	public void SetGainPvpPoint(int gain_pvp_point)
	{
		m_gain_pvp_point = gain_pvp_point;
	}

	//=========================================================================
	public Result GetResult()
	{
		return m_result;
	}

	//=========================================================================
	override public void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> request_params = new Dictionary<string, object>();
		SetupRequestCommonParams(request_params);
		if (m_opponent_data != null)
		{
			// Reads the user id from the "user_param_section" object of the stored opponent JSON.
			request_params.Add("opponent_user_id", m_opponent_data ["user_param_section"] ["user_id"]);
		}
		request_params.Add("piece_id", m_piece_id);
		if (m_opponent_data != null)
		{
			request_params.Add("opponent_data", m_opponent_data);
		} 
		request_params.Add("gain_pvp_point", m_gain_pvp_point);

		Create(response, "/pvp/start_battle", request_params, without_run);
	} 

	/// <summary>
	/// Parses only when the error code equals S0000 and data is non-null; the base handler runs in
	/// every case.
	/// </summary>
	override protected void DoneHandle(object data)
	{
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			m_result = UnserializeFromPvpStartResponse(data, AppDataConst.eMustExists.True);
		}
		base.DoneHandle(data);
	}

	/// <summary>
	/// The opponent is read straight from json["opponent_data"] by AppUserData, without the
	/// must_exists check that every other field goes through.
	/// </summary>
	static public Result UnserializeFromPvpStartResponse(object src_data, AppDataConst.eMustExists must_exists)
	{
		aeJsonData json_root = src_data as aeJsonData;

		aeJsonData json = json_root["result"];
		int examiner_id = AppDataUtil.GetIntValue(json, "examiner_id", must_exists);

		AppUserData opponent_data = new AppUserData();
		opponent_data.UnserializeFromOpponentData(json["opponent_data"]);

		float excellent_rate = AppDataUtil.GetFloatValue(json, "excellent_rate", must_exists);
		float good_rate = AppDataUtil.GetFloatValue(json, "good_rate", must_exists);
		float miss_rate = AppDataUtil.GetFloatValue(json, "miss_rate", must_exists);
		int phrase_difficulty = AppDataUtil.GetIntValue(json, "phrase_difficulty", must_exists);

		return new Result(examiner_id, opponent_data, excellent_rate, good_rate, miss_rate, phrase_difficulty); 
	}
}
