/*
 * Builds the request that converts a user unit into an ability, paid with diamonds or gold, and
 * reads back which lottery result and which user ability came out of it. Callers set the unit and
 * costs and then call Create to post them. After DoneHandle has parsed a successful response, they
 * read GetLotteryResultId and GetAddedUserAbility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using aeJson;

public class AppConvertToAbilityRequest : AppHttpRequestBase {
	private long m_user_unit_id;
	private int m_use_diamond_num;
	private int m_use_gold_num;
	private int m_lottery_result_id;
	private long m_user_ability_id;

	public AppConvertToAbilityRequest()
	{
		m_user_unit_id = 0;
		m_use_diamond_num = 0;
		m_use_gold_num = 0;
		m_lottery_result_id = 0;
		m_user_ability_id = 0;
	}

	public void SetUseDiamondNum( int use_diamond_num )
	{
		m_use_diamond_num = use_diamond_num;
	}

	public void SetUseGoldNum( int use_gold_num )
	{
		m_use_gold_num = use_gold_num;
	}

	public void SetUserUnitId( long user_unit_id )
	{
		m_user_unit_id = user_unit_id;
	}

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
		api_dict.Add("user_unit_id", m_user_unit_id.ToString());
		// Diamonds are sent only when positive. Gold is sent whenever it is zero or more, so the
		// default gold value of 0 is always posted.
		if (m_use_diamond_num > 0) { api_dict.Add("use_diamond_num", m_use_diamond_num); }
		if (m_use_gold_num >= 0) { api_dict.Add("use_gold_num", m_use_gold_num); }
		Create(response, "/character/convert_to_ability", api_dict, without_run);
	}

	public int GetLotteryResultId()
	{
		return m_lottery_result_id;
	}

	/// <summary>
	/// Looks the id parsed in DoneHandle up in the shared user data ability list; List.Find gives
	/// null when nothing matches.
	/// </summary>
	public AppAbilityUserData GetAddedUserAbility()
	{
		return AppApplicationManager.GetUserDataInstance().GetAbilityList().
				Find(user_ability => user_ability.GetUserAbilityId() == m_user_ability_id);
	}

    protected override void DoneHandle( System.Object data )
    {
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			aeJson.aeJsonData jdata = data as aeJson.aeJsonData;
			if (jdata != null && jdata.IsExistProperty("result"))
			{
				aeJson.aeJsonData resultbody = jdata["result"];
				if (resultbody.IsExistProperty("lottery_result_id"))
				{
					// A missing lottery_result_id is treated as a broken response and throws,
					// while a present but unparsable value falls back to 0.
					if (!Int32.TryParse(resultbody["lottery_result_id"].ToString(), out m_lottery_result_id))
					{
						m_lottery_result_id = 0;
					}
				}
				else
				{
					throw new Exception("/character/convert_to_ability api response params not contained lottery_result_id value");
				}

				// user_ability_id is optional: when it is absent or unparsable it becomes 0, which
				// GetAddedUserAbility then searches for.
				if (resultbody.IsExistProperty("user_ability_id"))
				{
					if (!Int64.TryParse(resultbody["user_ability_id"].ToString(), out m_user_ability_id))
					{
						m_user_ability_id = 0;
					}
				}
				else
				{
					m_user_ability_id = 0;
				}
			}
		}

        base.DoneHandle(data);
    }

}
