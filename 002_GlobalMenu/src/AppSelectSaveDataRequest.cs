/*
 * Confirms which account to continue with after login offered choices, posting the chosen user key
 * with the device token, locale codes and resume flag to /login/select_save_data. On success the
 * reply's save data becomes the result, and its user key and player id are stored and persisted.
 * The same login tracking event as after a normal login is then sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// /login/select_save_data
public class AppSelectSaveDataRequest : AppHttpRequestBase
{
	public class SaveData
	{
		public string user_key;
		public string player_id;
		public string image_id;
		public string image_path;
	}

	string	m_user_key;
	
	private	int m_resume_clear_flg;

	/// <summary>
	/// Null until a success reply with a non-null body is handled.
	/// </summary>
	SaveData m_result;

	public AppSelectSaveDataRequest()
	{
		m_user_key = string.Empty;
		
		m_resume_clear_flg = 0;
	}

	public SaveData GetResult()
	{
		return m_result;
	}

	public void SetUserKey(string user_key){
		m_user_key = user_key;
	}
	
	/// 途中再開.
	public void SetResumeClearFlg(int resume_clear_flg)
	{
		m_resume_clear_flg = resume_clear_flg;
	}

	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();

		SetupRequestCommonParams(rqs_param);

		rqs_param.Add("user_key",m_user_key);
		
		rqs_param.Add("device_token", AppApplicationManager.GetDeviceToken() );

		aeLocale locale = new aeLocale();

		rqs_param.Add("country_code",locale.GetCountryCode());

		rqs_param.Add("currency_code",locale.GetCurrencyCode());

		rqs_param.Add("resume_clear_flg",m_resume_clear_flg);

		Create(response,"/login/select_save_data",rqs_param,without_run);
	}

	// レスポンスを受けて通信が無時終了した時に呼ばれます.
	protected override void DoneHandle(object data)
	{
		if ( aeHttpResult.eCode.S0000.ToString().Equals(m_error) ) {
			if ( data != null ) {
				aeJson.aeJsonData jsonData = data as aeJson.aeJsonData;

				// All four save data fields are required here.
				AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.True;

				aeJson.aeJsonData resultData = jsonData["result"];

				m_result = CreateSaveDataFromResponse(resultData, must_exists);

				// Store the keys before tracking, because OnLoginForGrowthPush reads the player id
				// from the user data set here.
				Internal_SetUserKeyAndPlayerId(m_result.user_key, m_result.player_id);

				AppRequestLogin.OnLoginForGrowthPush();
			}
		}

		base.DoneHandle(data);
	}

	private SaveData CreateSaveDataFromResponse(aeJson.aeJsonData save_data_node, AppDataConst.eMustExists must_exists)
	{
		SaveData save_data = new SaveData();
		save_data.user_key  =  AppDataUtil.GetStringValue(save_data_node,"user_key",   must_exists);
		save_data.player_id =  AppDataUtil.GetStringValue(save_data_node,"player_id",  must_exists);
		save_data.image_id  =  AppDataUtil.GetStringValue(save_data_node,"image_id",   must_exists);
		save_data.image_path = AppDataUtil.GetStringValue(save_data_node,"image_path", must_exists);

		return save_data;
	}

	/// <summary>
	/// Unlike AppRequestLogin.SetUserKey, the player id is written even when null, to both the net
	/// data container and the user data, before persisting.
	/// </summary>
	private void Internal_SetUserKeyAndPlayerId(string user_key, string player_id)
	{
		AppNetDataContainer.GetInstance().SetUserKey(user_key);

		AppNetDataContainer.GetInstance().SetPlayerId(player_id);

		AppApplicationManager.GetUserDataInstance().SetPlayerId(player_id);

		AppNetDataContainer.GetInstance().SaveDbNetData();
	}
}
