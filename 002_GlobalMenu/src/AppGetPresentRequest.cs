/*
 * Claims one or more presents by user message id and collects per-message response codes and the
 * int pairs of rel_piece_list from the reply. Either setter replaces the pending id list. Create
 * posts the list both as its first id alone and as the whole list. DoneHandle fills the two result
 * dictionaries that the getters return.
 */
using System;
using System.Collections.Generic;

using aeJson;

public class AppGetPresentRequest : AppHttpRequestBase {
	private List<Dictionary<string,string>> m_user_msg_id_list;
    private Dictionary<long, string> m_res_response_code_list;
    private Dictionary<int, int> m_res_rel_piece_list;

	public AppGetPresentRequest()
	{
        m_user_msg_id_list = new List<Dictionary<string,string>>();
        m_res_response_code_list = new Dictionary<long, string>();
        m_res_rel_piece_list = new Dictionary<int, int>();
	}

	/// <summary>
	/// 個別で受け取る
	/// </summary>
    public void SetUserMsgId( long user_msg_id )
    {
		m_user_msg_id_list.Clear();

		Dictionary<string,string> dic;
        dic = new Dictionary<string, string>();
        dic.Add("user_msg_id", user_msg_id.ToString());
		m_user_msg_id_list.Add(dic);
    }

	/// <summary>
	/// 複数の受け取る
	/// </summary>
    public void SetUserMsgIds( long[] user_msg_ids )
    {
		m_user_msg_id_list.Clear();

		for(int i = 0; i < user_msg_ids.Length; ++i)
        {
			Dictionary<string,string> dic;
            dic = new Dictionary<string, string>();
            dic.Add("user_msg_id", user_msg_ids[i].ToString());
			m_user_msg_id_list.Add(dic);
		}
    }

    public Dictionary<long, string> GetResResponseCodeList()
    {
        return m_res_response_code_list;
    }

    public Dictionary<int, int> GetResRelPieceList()
    {
        return m_res_rel_piece_list;
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
        // At least one id must be set beforehand: with an empty list, indexing [0] throws.
        api_dict.Add("user_msg_id", m_user_msg_id_list[0]["user_msg_id"]);
        api_dict.Add("user_msg_id_list", m_user_msg_id_list);
		Create(response, "/message/get_present", api_dict, without_run);
	}

    protected override void DoneHandle( System.Object data )
    {
        // Unlike the other handlers, this one does not check the error code: any non-null data is
        // parsed, and null data leaves the previous results in place.
        if (data == null)
        {
            base.DoneHandle(data);
            return;
        }

		aeJson.aeJsonData jdata = (aeJson.aeJsonData)data;

        // Both dictionaries are cleared for each non-null response, so results from two replies
        // never mix.
        m_res_response_code_list.Clear();
        m_res_rel_piece_list.Clear();

        if (jdata.IsExistProperty("result")) {
			aeJson.aeJsonData body_data = jdata["result"];

			if (body_data.IsExistProperty("response_code_list")) {
				aeJson.aeJsonData msg_body_data = body_data["response_code_list"];
                foreach (System.Collections.DictionaryEntry pair in (System.Collections.IDictionary)msg_body_data)
                {
                    string key = (string)pair.Key;
                    string id = pair.Value.ToString();
                    long user_msg_id = 0;
					// A key that is not a number maps to 0, and a later entry for the same id
					// overwrites the earlier one through the indexer.
					long.TryParse(key, out user_msg_id);
                    m_res_response_code_list[user_msg_id] = id;
				}
			}

			if (body_data.IsExistProperty("rel_piece_list")) {
				// サーバーによっては、キーに「pid」を付加してくる場合があるのでその対応です。
				const string	find_string		= "pid";
				aeJson.aeJsonData rel_piece_list = body_data["rel_piece_list"];
				// Only an object is walked; any other shape leaves the piece dictionary empty.
				if (rel_piece_list.IsObject()) {
				foreach (System.Collections.DictionaryEntry pair in (System.Collections.IDictionary)rel_piece_list) {
					string key	= (string)pair.Key;
					object val	= pair.Value;
					// 「pid」が存在したら削除。
					if (key.IndexOf(find_string) != -1) {
						// Drops everything up to and including the first "pid", so "pid12" becomes
						// "12"; keys without it are used as they are.
						key		= key.Substring(key.IndexOf(find_string) + find_string.Length);
					}
					// int.Parse throws on a non-numeric key or value, and Add throws if two keys
					// reduce to the same number, such as "12" and "pid12".
					m_res_rel_piece_list.Add(int.Parse(key), int.Parse(val.ToString()));
					}
				}
			}

		}

        base.DoneHandle(data);
    }

}
