/*
 * Performs the login call and handles its several outcomes. Create sends the stored user key,
 * device token, root check, locale codes and two flags to login/login with an empty session id.
 * Before completion, PrepareDoneHandleCoroutine may start a cache clear and waits for
 * CacheClearDone before going on. DoneHandle then reads the reply by its result code. On success
 * it saves the user key, player id and session id. On the account-recovery codes it fills the
 * SaveData candidates or the reset key that callers read through the getters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// /login/login
public class AppRequestLogin : AppHttpRequestBase, AppCacheClearCallback
{
	/// <summary>
	/// One account candidate read from the reply's user_key, player_id, image_id and image_path
	/// fields.
	/// </summary>
	public class SaveData
	{
		public string user_key;
		public string player_id;
		public string image_id;
		public string image_path;
	}

	/// <summary>
	/// Filled from save_data2 on code N9110, or from the result object itself on N9120 and N9121.
	/// </summary>
	private SaveData	m_continue_save_data_from_user_key;
	/// <summary>
	/// Filled from save_data1 on N9110 and N9111. It is an empty SaveData on N9120 and N9121, and
	/// on N9111 when save_data1 is absent.
	/// </summary>
	private SaveData	m_continue_save_data_from_backup_key;

	/// <summary>
	/// Set only on N9111, from save_data2's user_key.
	/// </summary>
	private	string		m_reset_user_key;

	private int m_update_device_key;
	private int m_resume_clear_flg;

	/// <summary>
	/// Set by CacheClearDone. PrepareDoneHandleCoroutine polls it while a cache clear is running.
	/// </summary>
	private bool m_cache_clear_done = false;

	public AppRequestLogin()
	{
		m_update_device_key = 0;
		m_resume_clear_flg = 0;
	}

	public SaveData GetContinueSaveDataFromUserKey()
	{
		return m_continue_save_data_from_user_key;
	}

	public SaveData GetContinueSaveDataFromBackupKey()
	{
		return m_continue_save_data_from_backup_key;
	}

	public string GetResetUserKey()
	{
		return m_reset_user_key;
	}

	/// デバイスキーの更新フラグ.
	public void SetUpdateDeviceKey(bool update_device_key)
	{
		m_update_device_key = update_device_key ? 1 : 0;
	}

	/// 途中再開.
	public void SetResumeClearFlg(int resume_clear_flg)
	{
		m_resume_clear_flg = resume_clear_flg;
	}

	public int GetResumeClearFlg()
	{
		return m_resume_clear_flg;
	}

	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();

		bool is_root_user = false;

		SetupRequestCommonParams(rqs_param);

		// Uses indexer assignment rather than Add, so the empty session id replaces any value the
		// common parameters put there.
		rqs_param["session_id"] = string.Empty;

		is_root_user = aeNativeRootDetector.IsRunningRootUser();

		SetBackupIdParams(rqs_param);

		string user_key = string.Empty;
		user_key = AppNetDataContainer.GetInstance().GetUserKey();

		rqs_param.Add("user_key", user_key);

		rqs_param.Add("device_token", AppApplicationManager.GetDeviceToken());

		// The root check goes out as the text 1 or 0, and update_device_key is also text, while
		// resume_clear_flg is sent as an int.
		rqs_param.Add("root_flg",is_root_user ? "1" : "0");

		rqs_param.Add("update_device_key",m_update_device_key.ToString());

		aeLocale locale = new aeLocale();

		rqs_param.Add("country_code",locale.GetCountryCode());

		rqs_param.Add("currency_code",locale.GetCurrencyCode());

		rqs_param.Add("resume_clear_flg",m_resume_clear_flg);

		Create(response,"login/login",rqs_param,without_run);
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

	protected override IEnumerator PrepareDoneHandleCoroutine(object data)
	{
		aeJson.aeJsonData json_data = data as aeJson.aeJsonData;

		aeJson.aeJsonData json_result = null;

		if ( json_data.IsExistProperty("result") ) { json_result = json_data["result"]; }

		// Only a nonzero cache_del_flg inside result triggers a clear; a reply without result
		// skips straight to the base preparation.
		if ( json_result != null && json_result.IsExistProperty("cache_del_flg") ) {
			int cache_del_flg = AppDataUtil.GetIntValue(json_result, "cache_del_flg", AppDataConst.eMustExists.False );
			if ( cache_del_flg != 0 ) {
				// The flag is reset first so that a true left over from an earlier clear does not
				// skip the wait. The loop then yields one frame at a time until CacheClearDone is
				// called.
				m_cache_clear_done = false;

				aeCoroutine.Execution( AppCacheClear.CacheClearWithCoroutine(this, cache_del_flg));

				while ( m_cache_clear_done == false ){
					yield return 0;
				}
			}
		}

		// The base coroutine is launched through aeCoroutine.Execution instead of being yielded,
		// so this coroutine does not wait for it to finish.
		aeCoroutine.Execution( base.PrepareDoneHandleCoroutine(data) );
	}

	public void CacheClearDone()
	{
		m_cache_clear_done = true;
	}

	// レスポンスを受けて通信が無時終了した時に呼ばれます.
	protected override void DoneHandle(object data) {
		aeJson.aeJsonData json = data as aeJson.aeJsonData;

		// A reply whose error code contains E9999 reads nothing and goes straight to the base
		// handler.
		if ( !m_error.Contains("E9999") ) {
			if ( data != null ) {
				// 9110:ユーザーキー不足、9120:レシート登録済み（上書き）、9121:レシート登録あり（復旧）
				if ( ((aeHttpResult.eCode)aeHttpResult.eCode.S0000).ToString().Equals(m_error) ) {
					// On success the user key and player id are persisted through SetUserKey. The
					// player id is also copied to the user data when the property exists.
					SetUserKey( json["result"]["user_key"].ToString(), json["result"]["player_id"].ToString() );

					if ( json["result"].IsExistProperty("player_id") ) {
						AppApplicationManager.GetUserDataInstance().SetPlayerId(json["result"]["player_id"].ToString());
					}

					// Each handled code stores the reply's session id.
					AppNetDataContainer.GetInstance().SetSessionId( json["session_id"].ToString() );
				}
				else if (((aeHttpResult.eCode)aeHttpResult.eCode.N9110).ToString().Equals(m_error)) {
					//ユーザーキー不足

					AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.True;
					aeJson.aeJsonData jsonData = json["result"];
					if (jsonData.IsExistProperty("save_data1"))
					{
						// With eMustExists.True, both save_data nodes are read with all four
						// fields required.
						m_continue_save_data_from_backup_key = CreateSaveDataFromResponse(jsonData["save_data1"], must_exists);
					}

					if (jsonData.IsExistProperty("save_data2"))
					{
						m_continue_save_data_from_user_key = CreateSaveDataFromResponse(jsonData["save_data2"], must_exists);
					}

					AppNetDataContainer.GetInstance().SetSessionId( json["session_id"].ToString() );
				}
				else if (((aeHttpResult.eCode)aeHttpResult.eCode.N9120).ToString().Equals(m_error)
					  || ((aeHttpResult.eCode)aeHttpResult.eCode.N9121).ToString().Equals(m_error)) {
					// レシート登録済み（上書き）、レシート登録あり（復旧）.
					m_continue_save_data_from_backup_key = new SaveData();

					aeJson.aeJsonData jsonData = json["result"];
					m_continue_save_data_from_user_key = CreateSaveDataFromResponse(jsonData, AppDataConst.eMustExists.False);

					// A missing or empty user_key logs a warning and falls back to the key already
					// stored locally.
					if ( m_continue_save_data_from_user_key.user_key == null || m_continue_save_data_from_user_key.user_key.Length <= 0 ) {
						aeDebug.Warning( "ResultCode:"+m_error+" Login Pattern 3 Response Missing [user_key]" );
						m_continue_save_data_from_user_key.user_key = AppNetDataContainer.GetInstance().GetUserKey();
					}

					AppNetDataContainer.GetInstance().SetSessionId( json["session_id"].ToString() );
				}
				else if (((aeHttpResult.eCode)aeHttpResult.eCode.N9111).ToString().Equals(m_error)) {
					// 複数アカウントから連続復帰する時.
					m_continue_save_data_from_backup_key = new SaveData();

					aeJson.aeJsonData jsonData = json["result"];
					if(jsonData.IsExistProperty("save_data1"))
					{
						m_continue_save_data_from_backup_key = CreateSaveDataFromResponse(jsonData["save_data1"], AppDataConst.eMustExists.True );
					}

					if(jsonData.IsExistProperty("save_data2"))
					{
						// Only the user key of the second candidate is kept, as the reset key.
						m_reset_user_key = AppDataUtil.GetStringValue(jsonData["save_data2"], "user_key", AppDataConst.eMustExists.True );
					}

					AppNetDataContainer.GetInstance().SetSessionId( json["session_id"].ToString() );
				}
			}
		}

		base.DoneHandle(data);
	}

	/**
	 * ユーザーキーの設定.
	 */
	public void SetUserKey(string user_key, string player_id){
		// The user key is always written, the player id only when not null, and SaveDbNetData
		// persists them afterwards.
		AppNetDataContainer.GetInstance().SetUserKey(user_key);
		if(player_id != null)
		{
			AppNetDataContainer.GetInstance().SetPlayerId(player_id);
		}
		AppNetDataContainer.GetInstance().SaveDbNetData();
	}

	/// <summary>
	/// Sends a login event, then a tag holding one character of the player id: the fourth from the
	/// end. For example, 12345678 has length 8, and Substring(4, 1) gives 5. Ids shorter than four
	/// characters send 0.
	/// </summary>
	public static void OnLoginForGrowthPush()
	{
		GrowthPush.GetInstance().TrackEvent("login");

		string player_id = AppApplicationManager.GetUserDataInstance().GetPlayerId();

		string player_id_col4 = "0";

		if(player_id.Length >= 4)
		{
			player_id_col4 = player_id.Substring(player_id.Length - 4, 1);
		}

		GrowthPush.GetInstance().SetTag("player_id_col4", player_id_col4);
	}

	public static void RegisterDeviceEnvDependDebugMenu()
	{
	}

}
