/*
 * Builds the deck edit request. Each SetUserUnitId call appends one deck entry holding the current
 * deck index and up to three unit ids, and Create posts all collected entries together as
 * deck_list.
 */
using System.Collections.Generic;
using UnityEngine;
using aeJson;

public class AppCustomDeckRequest : AppHttpRequestBase {
    public const int NUM_USER_UNITS = 3; // 自分の隊ユニットの最大数

    private int m_deck_idx;
    private List<Dictionary<string, object>> m_deck_list;

    public AppCustomDeckRequest()
    {
		m_deck_idx = 0;
        m_deck_list = new List<Dictionary<string, object>>();
    }

	/// <summary>
	/// 自分の隊番号を選択する[1]～[n]
	/// </summary>
	public void SetDeckIdx( int deck_idx )
	{
        m_deck_idx = deck_idx;
	}

    public void SetUserUnitId( long[] user_unit_ids )
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        // Ids beyond NUM_USER_UNITS are dropped; for ids {10, 20, 30, 40} the entry gets
        // user_unit_id1 to user_unit_id3 as "10", "20" and "30".
        int num = user_unit_ids.Length <= NUM_USER_UNITS ? user_unit_ids.Length : NUM_USER_UNITS;
        // The deck index is read at call time, so SetDeckIdx must come before the matching
        // SetUserUnitId.
        dic.Add("deck_idx", m_deck_idx);
        string key_str = "user_unit_id";
        for (int index = 1; index <= num; ++ index)
        {
            dic.Add(key_str + index.ToString(), user_unit_ids[index - 1].ToString());
        }

        m_deck_list.Add(dic);
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
        api_dict.Add("deck_list", m_deck_list);
		Create(response, "/character/edit_deck", api_dict, without_run);
	}

}
