/*
 * Fetches the gasha list: Create posts only the common parameters, and on a successful response
 * DoneHandle hands the result body to AppGashaListResultData, which fills the list GetResult
 * returns. Those entries are what AppGashaExecuteRequest.SetGashaData takes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using aeJson;

public class AppGashaListRequest : AppHttpRequestBase {
    private List<AppGashaListResultData> m_result;

    public AppGashaListRequest()
    {
        m_result = new List<AppGashaListResultData>();
    }

    public List<AppGashaListResultData> GetResult()
    {
        return m_result;
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
        Create(response, "/gasha/get_gasha_list", api_dict, without_run);
	}

    protected override void DoneHandle( System.Object data )
    {
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
            aeJson.aeJsonData jdata = data as aeJson.aeJsonData;
			// A failure code, null data or a body without result leaves the list as it was.
			if (jdata != null && jdata.IsExistProperty("result"))
			{
                aeJson.aeJsonData body_data = jdata["result"];
                AppGashaListResultData.UnserializeFromResponseData(body_data, AppDataConst.eMustExists.True, m_result);
			}
		}

        base.DoneHandle(data);
    }

}
