/*
 * Posts a limit break for the unit set through SetUserUnitId, sending its id as a string; the
 * response gets no handling beyond the base class.
 */
using System.Collections.Generic;
using aeJson;

public class AppLimitBreakRequest : AppHttpRequestBase
{
	private long m_user_unit_id;

    public AppLimitBreakRequest()
    {
    }

    public void SetUserUnitId(long user_unit_id)
    {
        m_user_unit_id = user_unit_id;
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
        api_dict.Add("user_unit_id", m_user_unit_id.ToString());
		Create(response, "/character/limit_break", api_dict, without_run);
	}
}
