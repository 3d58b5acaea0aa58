/*
 * Holds one examiner master record, including a fixed-size voice array of VOICE_NUM_MAX strings,
 * and moves it between a server JSON object and its fields or copies it from another instance.
 * QueryWavemsgMasterData looks up one related wave message record under the key "wavemsg_" plus
 * this record's cache identifier, and stores or grabs it in the shared AppCacheDataManager. The
 * key is remembered so that InnerClearCacheData, run by the constructor, Clear and Dispose, can
 * drop it and let the next query look it up again.
 */
using System;
using System.Collections.Generic;

public class AppExaminerMasterData : aeBase, AppIMasterData {
	/// <summary>
	/// Length of m_voices; VOICE_1 is the index GetVoice1 reads, so it must stay below
	/// VOICE_NUM_MAX.
	/// </summary>
	public const int VOICE_NUM_MAX = 1;
	public const int VOICE_1 = 0;

	private int					m_id;
	private string				m_name;
	private string				m_description;
	private string				m_dlr_idstr;
	private int					m_gen_person_type;
	private int					m_perfect_effect_flg;
	private string				m_appeal_msg;
	/// <summary>
	/// Allocated once at VOICE_NUM_MAX entries and never reallocated, only set to null by Dispose;
	/// CopyFrom writes into it by index.
	/// </summary>
	private string[]			m_voices;
	private int					m_pvp_target_flg;
	/// <summary>
	/// Cache key of the wave message lookup; null means no lookup since the last clear. It stays
	/// set even when the lookup found nothing, so a missing record is not queried again.
	/// </summary>
	private string				m_forquery_wavemsg_master;
	private AppWavemsgMasterData	m_wavemsg_master;
	
	//	コンストラクタ
	public AppExaminerMasterData()
	{
		// The array must exist before InnerClear clears it.
		m_voices = new string[VOICE_NUM_MAX];
		InnerClear();
	}


	//	デストラクタ
	public override void Dispose()
	{
		InnerClear();
		m_voices = null;
		base.Dispose();
	}


	/**
		インターフェイス関数(AppIMasterData)
	*/
	public string GetClassName()
	{
		return "Examiner";
	}


	//	キャッシュ識別名を返す
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}


	//	クリアする
	public void Clear()
	{
		InnerClear();
	}


	//	クリアする
	private void InnerClear()
	{
		m_id					= 0;
		m_name					= string.Empty;
		m_description			= string.Empty;
		m_dlr_idstr				= string.Empty;
		m_gen_person_type		= 0;
		m_perfect_effect_flg	= 0;
		m_appeal_msg			= string.Empty;
		AppDataUtil.SafeDeepClearData(m_voices);
		m_pvp_target_flg		= 0;

		//	キャッシュデータのクリア
		InnerClearCacheData();
	}
	

	//	キャッシュデータのクリア
	public void ClearCacheData()
	{
		InnerClearCacheData();
	}
	

	//	キャッシュデータのクリア
	private void InnerClearCacheData()
	{
		AppCacheDataManager cdm = AppCacheDataManager.GetInstance();

		//	wavemsg_master
		if (null != m_forquery_wavemsg_master){
			// The key is dropped even when the looked-up record was null, matching the StoreObject
			// call made for that case.
			cdm.DropObject(m_forquery_wavemsg_master);
			m_forquery_wavemsg_master = null;
			m_wavemsg_master = null;
		}
	}


	//	CFWデータ版インスタンスの作成
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		if (src_type.Equals(typeof(AppExaminerMasterData)) || src_type.IsSubclassOf(typeof(AppExaminerMasterData))){
			AppExaminerMasterData src_data = (AppExaminerMasterData)src;

			// 自分のメンバにコピー
			m_id					= src_data.GetId();
			m_name					= src_data.GetName();
			m_description			= src_data.GetDescription();
			m_dlr_idstr				= src_data.GetDlrIdstr();
			m_gen_person_type		= src_data.GetGenPersonType();
			m_perfect_effect_flg	= src_data.GetPerfectEffectFlg();
			m_appeal_msg			= src_data.GetAppealMsg();
			// Walks the source array's length and writes by the same index; arrays made by this
			// constructor both have VOICE_NUM_MAX entries.
			for (int i = 0; i < src_data.GetVoices().Length; i++){
				string item = src_data.GetVoices()[i];
				m_voices[i]			= item;
			}
			m_pvp_target_flg		= src_data.GetPvpTargetFlg();
		}
	}


	// サーバ用Json出力
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData output_data = aeJson.aeJsonData.NewObjectJsonData();
		
		//	Output
		AppDataUtil.SetIntValue(output_data, "id", m_id);
		AppDataUtil.SetStringValue(output_data, "name", m_name);
		AppDataUtil.SetStringValue(output_data, "description", m_description);
		AppDataUtil.SetStringValue(output_data, "dlr_idstr", m_dlr_idstr);
		AppDataUtil.SetIntValue(output_data, "gen_person_type", m_gen_person_type);
		AppDataUtil.SetIntValue(output_data, "perfect_effect_flg", m_perfect_effect_flg);
		AppDataUtil.SetStringValue(output_data, "appeal_msg", m_appeal_msg);
		AppDataUtil.SetStringValueArr(output_data, "voice", m_voices, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValue(output_data, "pvp_target_flg", m_pvp_target_flg);

		return output_data;
	}


	// サーバ用Json入力(値の式チェックつき)
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		
		//	Input
		m_id					= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_name					= AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_description			= AppDataUtil.GetStringValue(src_data, "description", must_exists);
		m_dlr_idstr				= AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		m_gen_person_type		= AppDataUtil.GetIntValue(src_data, "gen_person_type", must_exists);
		m_perfect_effect_flg	= AppDataUtil.GetIntValue(src_data, "perfect_effect_flg", must_exists);
		// appeal_msg, voice and pvp_target_flg are always read as optional, whatever must_exists
		// says.
		m_appeal_msg			= AppDataUtil.GetStringValue(src_data, "appeal_msg", AppDataConst.eMustExists.False);
		AppDataUtil.GetStringValueArr(m_voices, src_data, "voice", VOICE_NUM_MAX, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
		m_pvp_target_flg		= AppDataUtil.GetIntValue(src_data, "pvp_target_flg", AppDataConst.eMustExists.False);
		
	}


	//	get
	public int GetId()
	{
		return m_id;
	}


	//	set
	public void SetId(int id)
	{
		m_id = id;
	}


	//	get
	public string GetName()
	{
		return m_name;
	}


	//	set
	public void SetName(string name)
	{
		m_name = name;
	}


	//	get
	public string GetDescription()
	{
		return m_description;
	}


	//	set
	public void SetDescription(string description)
	{
		m_description = description;
	}


	//	get
	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}


	//	set
	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}


	//	get
	public int GetGenPersonType()
	{
		return m_gen_person_type;
	}


	//	set
	public void SetGenPersonType(int gen_person_type)
	{
		m_gen_person_type = gen_person_type;
	}


	//	get
	public int GetPerfectEffectFlg()
	{
		return m_perfect_effect_flg;
	}


	//	set
	public void SetPerfectEffectFlg(int perfect_effect_flg)
	{
		m_perfect_effect_flg = perfect_effect_flg;
	}


	//	get
	public string GetAppealMsg()
	{
		return m_appeal_msg;
	}


	//	set
	public void SetAppealMsg(string appeal_msg)
	{
		m_appeal_msg = appeal_msg;
	}


	//	get
	public string[] GetVoices()
	{
		// Returns the live array; writes through it change this record.
		return m_voices;
	}


	//	get
	public string GetVoice1()
	{
		return m_voices[VOICE_1];
	}


	//	get
	public int GetPvpTargetFlg()
	{
		return m_pvp_target_flg;
	}


	//	set
	public void SetPvpTargetFlg(int pvp_target_flg)
	{
		m_pvp_target_flg = pvp_target_flg;
	}


	//	WavemsgMasterDataを照会
	public AppWavemsgMasterData QueryWavemsgMasterData()
	{
		if (null == m_forquery_wavemsg_master){
			// For id 12 the key is wavemsg_Examiner_12; it is stored before the lookup so that a
			// null result also counts as done.
			String identifier = "wavemsg_" + GetCacheIdentifier();
			m_forquery_wavemsg_master = identifier;
			AppCacheDataManager cdm = AppCacheDataManager.GetInstance();
			if (cdm.IsExists(identifier)){
				m_wavemsg_master = (AppWavemsgMasterData)cdm.GrabObject(identifier);
			} else {
				// Only the first entry of the result is used; an empty result gives null, which is
				// still stored under the key.
				List<AppWavemsgMasterData> list = AppDataUtil.QueryWavemsgMasterDataList(-1, 2, m_id);
				if (list.Count <= 0){
					m_wavemsg_master = null;
				} else {
					m_wavemsg_master = list[0];
				}
				if (null != m_wavemsg_master){
					// Only a non-null record can be tagged with this key through
					// SetOwCacheIdentifier.
					m_wavemsg_master.SetOwCacheIdentifier(identifier);
				}
				cdm.StoreObject(identifier, m_wavemsg_master);
			}
		}
		return m_wavemsg_master;
	}

}
