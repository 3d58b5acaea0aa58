/*
 * Runs a gasha draw. SetGashaData copies the gasha id and rate-shift flag from a listed gasha, the
 * other setters choose the draw count and duplicate flag, and Create posts them. On a successful
 * response DoneHandle passes the result body to the result and bonus result parsers. These fill
 * the two nested lists that GetResult and GetBonusResult hand back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using aeJson;

public class AppGashaExecuteRequest : AppHttpRequestBase {
    private int m_gasha_id;
    private int m_execute_times;
    private int m_shift_rate_flag;
	private int m_duplicate_flag;
    private List<List<AppGashaExecuteResultData>> m_result;
    private List<List<AppGashaExecuteBonusResultData>> m_bonus_result;

    public AppGashaExecuteRequest()
    {
        m_result = new List<List<AppGashaExecuteResultData>>();
        m_bonus_result = new List<List<AppGashaExecuteBonusResultData>>();
        // The draw count defaults to 1; the gasha id, shift flag and duplicate flag start at 0
        // until set.
        m_execute_times = 1;
    }

    public void SetGashaData( AppGashaListResultData gasha_data )
    {
        m_gasha_id = gasha_data.GetMasterData().GetId();
        m_shift_rate_flag = gasha_data.GetShiftRateFlag();
    }

    public void SetExecuteTimes( int execute_times )
    {
        m_execute_times = execute_times;
    }

	public void SetDuplicateFlag( bool duplicate_flag )
	{
		// The server receives the duplicate flag as 1 or 0 rather than as a bool.
		m_duplicate_flag = (duplicate_flag) ? 1 : 0;
	}

    public List<List<AppGashaExecuteResultData>> GetResult()
    {
        return m_result;
    }

    public List<List<AppGashaExecuteBonusResultData>> GetBonusResult()
    {
        return m_bonus_result;
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
        api_dict.Add("gasha_id", m_gasha_id);
        api_dict.Add("execute_times", m_execute_times);
        api_dict.Add("shift_rate_flag", m_shift_rate_flag);
		api_dict.Add ("duplicate_flag", m_duplicate_flag);
        // Here the gasha parameters are added before the common ones, while most other requests
        // add the common ones first.
        SetupRequestCommonParams(api_dict);
        Create(response, "/gasha/gasha_execute", api_dict, without_run);
	}

    protected override void DoneHandle( System.Object data )
    {
        if ((aeHttpResult.eCode.S0000).ToString().Equals(m_error) && data != null)
        {
			AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.True;
            aeJson.aeJsonData jdata = data as aeJson.aeJsonData;
            if (jdata != null && jdata.IsExistProperty("result"))
            {
                aeJson.aeJsonData body_data = jdata["result"];
                // Results are written into the lists this request already holds, so callers see
                // them through GetResult and GetBonusResult once DoneHandle has run.
                AppGashaExecuteResultData.UnserializeFromResponseData(body_data, must_exists, m_result);
                AppGashaExecuteBonusResultData.UnserializeFromResponseData(body_data, must_exists, m_bonus_result);
            }
        }

        base.DoneHandle(data);
    }

}
