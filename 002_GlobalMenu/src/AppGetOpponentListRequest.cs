/*
 * Fetches PvP opponents for a piece id and replaces the shared opponent list with the users parsed
 * from a successful response.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using aeJson;

public class AppGetOpponentListRequest : AppHttpRequestBase {
    private int m_piece_id;

    public AppGetOpponentListRequest()
    {
    }

    public void SetPieceId( int piece_id )
    {
        m_piece_id = piece_id;
    }

    public override void Create( AppHttpResponseBase response, bool without_run=false )
    {
        Dictionary<string,object> api_dict = new Dictionary<string, object>();
        SetupRequestCommonParams(api_dict);
        // piece_id stays 0 unless SetPieceId is called first.
        api_dict.Add("piece_id", m_piece_id);
        Create(response, "/pvp/get_opponent_list", api_dict, without_run);
    }

    protected override void DoneHandle(System.Object data)
    {
        if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
        {
            AppUserData[] result = AppUserData.UnserializeFromGetOpponentListResponse(data);
            List<AppUserData> opponent_user_data_list = AppApplicationManager.GetOpponentUserDataListInstance();
            // The old entries are deep-cleared before the new ones are added, so the list holds
            // only this response's opponents; a failed response leaves it untouched.
            AppDataUtil.SafeDeepClearData(opponent_user_data_list);
            foreach (var data_item in result)
            {
                opponent_user_data_list.Add(data_item);
            }
        }

        base.DoneHandle(data);
    }
}
