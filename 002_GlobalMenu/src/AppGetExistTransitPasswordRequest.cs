/*
 * Checks a device-transfer player id and password with the server, along with backup id
 * parameters, and records which OS device type the earlier transfer came from. After DoneHandle
 * has built a Result on success, IsTransitDeviceChange compares that type with this device's own
 * type. Dispose clears and drops the Result.
 */
using System;
using System.Collections.Generic;

using aeJson;

public class AppGetExistTransitPasswordRequest : AppHttpRequestBase {
	private string m_player_id;
    private string m_password;
    /// <summary>
    /// Stays null until a successful response, so GetResult may return null.
    /// </summary>
    private Result m_result;

	public AppGetExistTransitPasswordRequest()
	{
        m_player_id = string.Empty;
        m_password = string.Empty;
        m_result = null;
	}

    public override void Dispose()
    {
        if (m_result != null) { m_result.Clear(); m_result = null; }
        base.Dispose();
    }

    public void SetPlayerId( string player_id )
    {
        m_player_id = player_id;
    }

    public void SetPassword( string password )
    {
        m_password = password;
    }

    public Result GetResult()
    {
        return m_result;
    }

    public bool IsTransitDeviceChange()
    {
        bool ret = false;
        // With no result, no change is reported; otherwise a change means the stored device type
        // differs from GetMyDeviceType.
        if (m_result != null)
        {
            ret = (AppHttpRequestBase.GetMyDeviceType() != m_result.GetPreOsDeviceType());
        }

        return ret;
    }

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		api_dict.Add("player_id",	m_player_id);
		api_dict.Add("password",	m_password);
		// Backup id parameters are added after the player id and password and before the common
		// ones.
		SetBackupIdParams(api_dict);
		SetupRequestCommonParams(api_dict);
		Create(response, "/login/exist_password", api_dict, without_run);
	}

    protected override void DoneHandle(System.Object data)
    {
        if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
        {
            // The device type is read with eMustExists.False, and each successful response
            // replaces any earlier Result with a fresh one.
            AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.False;
            m_result = new Result();

			aeJson.aeJsonData jdata = data as aeJson.aeJsonData;
            aeJson.aeJsonData body_data = jdata["result"];
			m_result.SetPreOsDeviceType( AppDataUtil.GetIntValue(body_data, "pre_os_device_type", must_exists) );
        }

        base.DoneHandle(data);
    }

	// ----------------------------------------------------------------
	// ----------------------------------------------------------------
	// レスポンスパラメータ
	public class Result : aeBase
	{
        /// <summary>
        /// The only response value; InnerClear resets it to 0 on construction, Clear and Dispose.
        /// </summary>
        private int m_pre_os_device_type;			// 事前引き継ぎのデバイス種別(OS)

        public Result()
        {
            InnerClear();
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
            m_pre_os_device_type = 0;
        }

        /// <summary>
        /// 事前引き継ぎのデバイス種別(OS)
        /// </summary>
        /// <returns></returns>
        public int GetPreOsDeviceType()
        {
            return m_pre_os_device_type;
        }
        public void SetPreOsDeviceType(int pre_os_device_type)
        {
            m_pre_os_device_type = pre_os_device_type;
        }
	}
}
