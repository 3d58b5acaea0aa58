/*
 * Holds one quest master record (ids, texts, level range, publish window, appearance conditions
 * and five bargain slots) and moves it to and from JSON data through AppDataUtil. The constructor
 * allocates the bargain slots before the first clear, and Clear and Dispose reset every field and
 * release the linked record. A linked AppGrlaQuestMasterData is shared through the
 * AppCacheDataManager singleton under its cache identifier. The field m_forquery_grla_quest_master
 * records whether this object holds such a cached reference, so that it is dropped exactly once.
 * CopyFrom duplicates plain values and list contents but leaves the link alone.
 */
using System.Collections.Generic;
using System.Collections;

public class AppQuestChMasterData : aeBase ,AppIMasterData
{
	/// <summary>
	/// Upper bounds that UnserializeFrom passes to AppDataUtil.GetIntValues for the three day and
	/// week lists. SerializeToJson writes the lists without any bound.
	/// </summary>
	public const int QUEST_COND_MWEEK_NUM_MAX = 3;
	public const int QUEST_COND_MDAY_NUM_MAX = 3;
	public const int QUEST_COND_WDAY_NUM_MAX = 3;
	/// <summary>
	/// Fixes the length of the bargain array and the count of every bargain loop. It also sets the
	/// 1-based key suffixes "1" to "5" used in the JSON.
	/// </summary>
	public const int BARGAIN_ELEM_NUM = 5;

	private int m_id;
	private int m_quest_type;
	private int m_quest_ch_no;
	private string m_name;
	private string m_description;
	private string m_dlr_idstr;
	private int m_effective_level_min;
	private int m_effective_level_max;
	private int m_publish_type;
	private string m_publish_date;
	private string m_close_date;
	private int m_quest_cond_login;
	private int m_quest_cond_rand;
	private float m_quest_cond_prob;
	private int m_quest_cond_len;
	private string m_quest_cond_md_start;
	private string m_quest_cond_md_end;
	/// <summary>
	/// Created once here and refilled in place by CopyFrom and UnserializeFrom. A list passed to a
	/// setter replaces the field instead, so it is shared with the caller and later cleared in
	/// place by InnerClear.
	/// </summary>
	private List<int> m_quest_cond_mdays = new List<int>();
	private List<int> m_quest_cond_wdays = new List<int>();
	private List<int> m_quest_cond_mweeks = new List<int>();
	private string m_quest_cond_hm_start;
	private string m_quest_cond_hm_end;
	/// <summary>
	/// After construction this always holds BARGAIN_ELEM_NUM entries. Clear, CopyFrom and
	/// UnserializeFrom change the entries in place and never replace them.
	/// </summary>
	private AppQuestChMasterBargainData[] m_quest_ch_master_bargain_data;
	/// <summary>
	/// Cache key of the linked record. It is non-null only while this object holds a reference
	/// taken from or stored into the cache, and both release paths test it before calling
	/// DropObject.
	/// </summary>
	private string m_forquery_grla_quest_master;
	private AppGrlaQuestMasterData m_grla_quest_master_data;


	public AppQuestChMasterData()
	{
		// The slots must exist before InnerClear runs, because InnerClear calls Clear on each of
		// them. Calling it first would throw a NullReferenceException.
		m_quest_ch_master_bargain_data = new AppQuestChMasterBargainData[BARGAIN_ELEM_NUM];
		for(int i=0;i < BARGAIN_ELEM_NUM;i++)
			m_quest_ch_master_bargain_data[i] = new AppQuestChMasterBargainData();
		InnerClear();
	}

	/// <summary>
	/// InnerClear runs first so the cached link is dropped through its key while the fields still
	/// hold it; only then are the references set to null.
	/// </summary>
	public override void Dispose()
	{
		InnerClear();
		m_quest_cond_mweeks = null;
		m_quest_cond_mdays = null;
		m_quest_cond_wdays = null;
		m_quest_ch_master_bargain_data = null;
		m_grla_quest_master_data = null;
		base.Dispose();
	}

	public string GetClassName()
	{
		return "QuestCh";
	}
	
	/// <summary>
	/// For example, id 42 gives "QuestCh_42". Two records with the same id share one key.
	/// </summary>
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}
	
	public void Clear()
	{
		InnerClear();
	}
	
	/// <summary>
	/// Also releases the cached linked record through InnerClearCacheData, so a cleared object no
	/// longer points at any cached data.
	/// </summary>
	private void InnerClear()
	{
		m_id = 0;
		m_quest_type = 0;
		m_quest_ch_no = 0;
		m_name = string.Empty;
		m_description = string.Empty;
		m_dlr_idstr = string.Empty;
		m_effective_level_min = 0;
		m_effective_level_max = 0;
		m_publish_type = 0;
		m_publish_date = string.Empty;
		m_close_date = string.Empty;
		m_quest_cond_login = 0;
		m_quest_cond_rand = 0;
		m_quest_cond_prob = 0.0f;
		m_quest_cond_len = 0;
		m_quest_cond_md_start = string.Empty;
		m_quest_cond_md_end = string.Empty;
		AppDataUtil.SafeDeepClearData(m_quest_cond_mdays);
		AppDataUtil.SafeDeepClearData(m_quest_cond_wdays);
		AppDataUtil.SafeDeepClearData(m_quest_cond_mweeks);
		m_quest_cond_hm_start = string.Empty;
		m_quest_cond_hm_end = string.Empty;
		for(int i=0;i < BARGAIN_ELEM_NUM;i++)
			m_quest_ch_master_bargain_data[i].Clear();
		InnerClearCacheData();
	}

	public void ClearCacheData()
	{
		InnerClearCacheData();
	}

	/// <summary>
	/// Does nothing when no key is held. The key and the data reference are reset together, so
	/// GetGrlaQuestMasterData returns null afterwards and a second call is a no-op.
	/// </summary>
	private void InnerClearCacheData()
	{
		AppCacheDataManager cache = AppCacheDataManager.GetInstance();
		if(m_forquery_grla_quest_master != null){
			cache.DropObject(m_forquery_grla_quest_master);
			m_forquery_grla_quest_master = null;
			m_grla_quest_master_data = null;
		}
	}


	/// <summary>
	/// Copies only when src is an AppQuestChMasterData or a subclass of it; any other type is
	/// ignored silently, and a null src throws at GetType. The linked cached record is neither
	/// copied nor released, so this object keeps its own link.
	/// </summary>
	public void CopyFrom(System.Object src)
	{
		System.Type src_type = src.GetType();
		if(src_type.Equals(typeof(AppQuestChMasterData))
		   || src_type.IsSubclassOf(typeof(AppQuestChMasterData))){
			AppQuestChMasterData desc = (AppQuestChMasterData)src;
			m_id = desc.GetId();
			m_quest_type = desc.GetQuestType();
			m_quest_ch_no = desc.GetQuestChNo();
			m_name = desc.GetName();
			m_description = desc.GetDescription();
			m_dlr_idstr = desc.GetDlrIdstr();
			m_effective_level_min = desc.GetEffectiveLevelMin();
			m_effective_level_max = desc.GetEffectiveLevelMax();
			m_publish_type = desc.GetPublishType();
			m_publish_date = desc.GetPublishDate();
			m_close_date = desc.GetCloseDate();
			m_quest_cond_login = desc.GetQuestCondLogin();
			m_quest_cond_rand = desc.GetQuestCondRand();
			m_quest_cond_prob = desc.GetQuestCondProb();
			m_quest_cond_len = desc.GetQuestCondLen();
			m_quest_cond_md_start = desc.GetQuestCondMdStart();
			m_quest_cond_md_end = desc.GetQuestCondMdEnd();
			// Clearing and re-adding keeps this object's own list instances instead of sharing the
			// source's lists.
			m_quest_cond_mdays.Clear();
			foreach(int elem in desc.GetQuestCondMdays())
				m_quest_cond_mdays.Add(elem);
			m_quest_cond_wdays.Clear();
			foreach(int elem in desc.GetQuestCondWdays())
				m_quest_cond_wdays.Add(elem);
			m_quest_cond_mweeks.Clear();
			foreach(int elem in desc.GetQuestCondMweeks())
				m_quest_cond_mweeks.Add(elem);
			m_quest_cond_hm_start = desc.GetQuestCondHmStart();
			m_quest_cond_hm_end = desc.GetQuestCondHmEnd();
			// Each slot copies into its existing bargain object, so the two records never share
			// slot instances.
			for(int i=0;i < BARGAIN_ELEM_NUM;i++)
				m_quest_ch_master_bargain_data[i].CopyFrom(desc.GetQuestChMasterBargainData(i));
		}
	}


	/// <summary>
	/// Builds a flat JSON object and does not include the linked cached record. Bargain slot i is
	/// written under keys ending in i+1; for example, slot 0 gives "bargain_date_start1" and slot 4
	/// gives "bargain_scale_piece5".
	/// </summary>
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData ret_data = aeJson.aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(ret_data,"id",m_id);
		AppDataUtil.SetIntValue(ret_data,"quest_type",m_quest_type);
		AppDataUtil.SetIntValue(ret_data,"quest_ch_no",m_quest_ch_no);
		AppDataUtil.SetStringValue(ret_data,"name",m_name);
		AppDataUtil.SetStringValue(ret_data,"description",m_description);
		AppDataUtil.SetStringValue(ret_data,"dlr_idstr",m_dlr_idstr);
		AppDataUtil.SetIntValue(ret_data,"effective_level_min",m_effective_level_min);
		AppDataUtil.SetIntValue(ret_data,"effective_level_max",m_effective_level_max);
		AppDataUtil.SetIntValue(ret_data,"publish_type",m_publish_type);
		AppDataUtil.SetStringValue(ret_data,"publish_date",m_publish_date);
		AppDataUtil.SetStringValue(ret_data,"close_date",m_close_date);
		AppDataUtil.SetIntValue(ret_data,"quest_cond_login",m_quest_cond_login);
		AppDataUtil.SetIntValue(ret_data,"quest_cond_rand",m_quest_cond_rand);
		AppDataUtil.SetFloatValue(ret_data,"quest_cond_prob",m_quest_cond_prob);
		AppDataUtil.SetIntValue(ret_data,"quest_cond_len",m_quest_cond_len);
		AppDataUtil.SetStringValue(ret_data,"quest_cond_md_start",m_quest_cond_md_start);
		AppDataUtil.SetStringValue(ret_data,"quest_cond_md_end",m_quest_cond_md_end);
		// The list keys are singular ("quest_cond_mday" and so on) and must match the keys read in
		// UnserializeFrom.
		AppDataUtil.SetIntValues(ret_data,"quest_cond_mday",m_quest_cond_mdays,AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValues(ret_data,"quest_cond_wday",m_quest_cond_wdays,AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValues(ret_data,"quest_cond_mweek",m_quest_cond_mweeks,AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetStringValue(ret_data,"quest_cond_hm_start",m_quest_cond_hm_start);
		AppDataUtil.SetStringValue(ret_data,"quest_cond_hm_end",m_quest_cond_hm_end);
		for(int i=0;i < BARGAIN_ELEM_NUM;i++){
			AppQuestChMasterBargainData elem = m_quest_ch_master_bargain_data[i];
			string idx = (i+1).ToString();
			AppDataUtil.SetStringValue(ret_data,"bargain_date_start" + idx,elem.GetBargainDateStart());
			AppDataUtil.SetStringValue(ret_data,"bargain_date_end" + idx,elem.GetBargainDateEnd());
			AppDataUtil.SetStringValue(ret_data,"bargain_description" + idx,elem.GetBargainDescription());
			AppDataUtil.SetFloatValue(ret_data,"bargain_scale_exp_userself" + idx,elem.GetBargainScaleExpUserself());
			AppDataUtil.SetFloatValue(ret_data,"bargain_scale_exp_unit" + idx,elem.GetBargainScaleExpUnit());
			AppDataUtil.SetFloatValue(ret_data,"bargain_scale_gold" + idx,elem.GetBargainScaleGold());
			AppDataUtil.SetFloatValue(ret_data,"bargain_scale_item" + idx,elem.GetBargainScaleItem());
			AppDataUtil.SetFloatValue(ret_data,"bargain_scale_unit" + idx,elem.GetBargainScaleUnit());
			AppDataUtil.SetFloatValue(ret_data,"bargain_scale_ability" + idx,elem.GetBargainScaleAbility());
			AppDataUtil.SetFloatValue(ret_data,"bargain_scale_piece" + idx,elem.GetBargainScalePiece());
		}
		return ret_data;
	}
	
	/// <summary>
	/// The caller's must_exists applies to most keys. quest_ch_no, dlr_idstr and every bargain
	/// field are always read with eMustExists.False, so those may be absent even in strict mode.
	/// The linked cached record is left unchanged.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data,AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data,"id",must_exists);
		m_quest_type = AppDataUtil.GetIntValue(src_data,"quest_type",must_exists);
		// Read as optional whatever must_exists says.
		m_quest_ch_no = AppDataUtil.GetIntValue(src_data,"quest_ch_no",AppDataConst.eMustExists.False);
		m_name = AppDataUtil.GetStringValue(src_data,"name",must_exists);
		m_description = AppDataUtil.GetStringValue(src_data,"description",must_exists);
		m_dlr_idstr = AppDataUtil.GetStringValue(src_data,"dlr_idstr",AppDataConst.eMustExists.False);
		m_effective_level_min = AppDataUtil.GetIntValue(src_data,"effective_level_min",must_exists);
		m_effective_level_max = AppDataUtil.GetIntValue(src_data,"effective_level_max",must_exists);
		m_publish_type = AppDataUtil.GetIntValue(src_data,"publish_type",must_exists);
		m_publish_date = AppDataUtil.GetStringValue(src_data,"publish_date",must_exists);
		m_close_date = AppDataUtil.GetStringValue(src_data,"close_date",must_exists);
		m_quest_cond_login = AppDataUtil.GetIntValue(src_data,"quest_cond_login",must_exists);
		m_quest_cond_rand = AppDataUtil.GetIntValue(src_data,"quest_cond_rand",must_exists);
		m_quest_cond_prob = AppDataUtil.GetFloatValue(src_data,"quest_cond_prob",must_exists);
		m_quest_cond_len = AppDataUtil.GetIntValue(src_data,"quest_cond_len",must_exists);
		m_quest_cond_md_start = AppDataUtil.GetStringValue(src_data,"quest_cond_md_start",must_exists);
		m_quest_cond_md_end = AppDataUtil.GetStringValue(src_data,"quest_cond_md_end",must_exists);
		// Fills the existing list, passing the NUM_MAX bound of 3 together with the same
		// must_exists and refkey mode used when writing.
		AppDataUtil.GetIntValues(m_quest_cond_mdays,src_data,"quest_cond_mday",
		                         QUEST_COND_MDAY_NUM_MAX,must_exists,AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.GetIntValues(m_quest_cond_wdays,src_data,"quest_cond_wday",
		                         QUEST_COND_WDAY_NUM_MAX,must_exists,AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.GetIntValues(m_quest_cond_mweeks,src_data,"quest_cond_mweek",
		                         QUEST_COND_MWEEK_NUM_MAX,must_exists,AppDataConst.eRefkeyMode.Normal);
		m_quest_cond_hm_start = AppDataUtil.GetStringValue(src_data,"quest_cond_hm_start",must_exists);
		m_quest_cond_hm_end = AppDataUtil.GetStringValue(src_data,"quest_cond_hm_end",must_exists);
		// Uses the same 1-based key suffix as SerializeToJson, so slot 0 reads
		// "bargain_date_start1".
		for(int i=0;i < BARGAIN_ELEM_NUM;i++){
			AppQuestChMasterBargainData elem = m_quest_ch_master_bargain_data[i];
			string idx = (i+1).ToString();
			elem.SetBargainDateStart(AppDataUtil.GetStringValue(src_data,"bargain_date_start" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainDateEnd(AppDataUtil.GetStringValue(src_data,"bargain_date_end" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainDescription(AppDataUtil.GetStringValue(src_data,"bargain_description" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainScaleExpUserself(AppDataUtil.GetFloatValue(src_data,"bargain_scale_exp_userself" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainScaleExpUnit(AppDataUtil.GetFloatValue(src_data,"bargain_scale_exp_unit" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainScaleGold(AppDataUtil.GetFloatValue(src_data,"bargain_scale_gold" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainScaleItem(AppDataUtil.GetFloatValue(src_data,"bargain_scale_item" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainScaleUnit(AppDataUtil.GetFloatValue(src_data,"bargain_scale_unit" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainScaleAbility(AppDataUtil.GetFloatValue(src_data,"bargain_scale_ability" + idx,AppDataConst.eMustExists.False));
			elem.SetBargainScalePiece(AppDataUtil.GetFloatValue(src_data,"bargain_scale_piece" + idx,AppDataConst.eMustExists.False));
		}
	}


	public int GetId()
	{
		return m_id;
	}

	public void SetId(int id)
	{
		m_id = id;
	}

	public int GetQuestType()
	{
		return m_quest_type;
	}

	public void SetQuestType(int quest_type)
	{
		m_quest_type = quest_type;
	}

	public int GetQuestChNo()
	{
		return m_quest_ch_no;
	}

	public void SetQuestChNo(int quest_ch_no)
	{
		m_quest_ch_no = quest_ch_no;
	}

	public string GetName()
	{
		return m_name;
	}

	public void SetName(string name)
	{
		m_name = name;
	}

	public string GetDescription()
	{
		return m_description;
	}

	public void SetDescription(string description)
	{
		m_description = description;
	}

	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}

	public int GetEffectiveLevelMin()
	{
		return m_effective_level_min;
	}

	public void SetEffectiveLevelMin(int effective_level_min)
	{
		m_effective_level_min = effective_level_min;
	}

	public int GetEffectiveLevelMax()
	{
		return m_effective_level_max;
	}

	public void SetEffectiveLevelMax(int effective_level_max)
	{
		m_effective_level_max = effective_level_max;
	}

	public int GetPublishType()
	{
		return m_publish_type;
	}

	public void SetPublishType(int publish_type)
	{
		m_publish_type = publish_type;
	}

	public string GetPublishDate()
	{
		return m_publish_date;
	}

	public void SetPublishDate(string publish_date)
	{
		m_publish_date = publish_date;
	}

	public string GetCloseDate()
	{
		return m_close_date;
	}

	public void SetCloseDate(string close_date)
	{
		m_close_date = close_date;
	}

	public int GetQuestCondLogin()
	{
		return m_quest_cond_login;
	}

	public void SetQuestCondLogin(int quest_cond_login)
	{
		m_quest_cond_login = quest_cond_login;
	}

	public int GetQuestCondRand()
	{
		return m_quest_cond_rand;
	}

	public void SetQuestCondRand(int quest_cond_rand)
	{
		m_quest_cond_rand = quest_cond_rand;
	}

	public float GetQuestCondProb()
	{
		return m_quest_cond_prob;
	}

	public void SetQuestCondProb(float quest_cond_prob)
	{
		m_quest_cond_prob = quest_cond_prob;
	}

	public int GetQuestCondLen()
	{
		return m_quest_cond_len;
	}

	public void SetQuestCondLen(int quest_cond_len)
	{
		m_quest_cond_len = quest_cond_len;
	}

	public string GetQuestCondMdStart()
	{
		return m_quest_cond_md_start;
	}

	public void SetQuestCondMdStart(string quest_cond_md_start)
	{
		m_quest_cond_md_start = quest_cond_md_start;
	}

	public string GetQuestCondMdEnd()
	{
		return m_quest_cond_md_end;
	}

	public void SetQuestCondMdEnd(string quest_cond_md_end)
	{
		m_quest_cond_md_end = quest_cond_md_end;
	}

	/// <summary>
	/// Returns the live list, so changes made by the caller change this record directly.
	/// </summary>
	public List<int> GetQuestCondMdays()
	{
		return m_quest_cond_mdays;
	}

	/// <summary>
	/// Stores the given reference as it is and does not copy it. The replaced list is no longer
	/// touched by this object.
	/// </summary>
	public void SetQuestCondMdays(List<int> quest_cond_mdays)
	{
		m_quest_cond_mdays = quest_cond_mdays;
	}

	public List<int> GetQuestCondWdays()
	{
		return m_quest_cond_wdays;
	}

	public void SetQuestCondWdays(List<int> quest_cond_wdays)
	{
		m_quest_cond_wdays = quest_cond_wdays;
	}

	public List<int> GetQuestCondMweeks()
	{
		return m_quest_cond_mweeks;
	}

	public void SetQuestCondMweeks(List<int> quest_cond_mweeks)
	{
		m_quest_cond_mweeks = quest_cond_mweeks;
	}

	public string GetQuestCondHmStart()
	{
		return m_quest_cond_hm_start;
	}

	public void SetQuestCondHmStart(string quest_cond_hm_start)
	{
		m_quest_cond_hm_start = quest_cond_hm_start;
	}

	public string GetQuestCondHmEnd()
	{
		return m_quest_cond_hm_end;
	}

	public void SetQuestCondHmEnd(string quest_cond_hm_end)
	{
		m_quest_cond_hm_end = quest_cond_hm_end;
	}

	/// <summary>
	/// idx is zero-based, from 0 to BARGAIN_ELEM_NUM-1. Any other value throws
	/// IndexOutOfRangeException. The returned slot is the live object, not a copy.
	/// </summary>
	public AppQuestChMasterBargainData GetQuestChMasterBargainData(int idx)
	{
		return m_quest_ch_master_bargain_data[idx];
	}


	/// <summary>
	/// Links a record through the shared cache. Any previous link is always dropped first, and
	/// passing null only releases it. For a non-null argument, an existing cache entry under its
	/// key is reused and refreshed from the argument, and the argument is then disposed. Otherwise
	/// the argument itself is stored in the cache.
	/// </summary>
	public void SetGrlaQuestMasterData(AppGrlaQuestMasterData grla_quest_master_data)
	{
		AppCacheDataManager cache = AppCacheDataManager.GetInstance();
		// C#の参照キャッシュデータ
		if(m_forquery_grla_quest_master != null){
			cache.DropObject(m_forquery_grla_quest_master);
			m_forquery_grla_quest_master = null;
			m_grla_quest_master_data = null;
		}

		// キャッシュ保存
		if(m_forquery_grla_quest_master == null && grla_quest_master_data != null){
			string keyname = grla_quest_master_data.GetCacheIdentifier();
			m_forquery_grla_quest_master = keyname;
			// In this branch the caller's object is disposed after its values are copied, so the
			// caller must use GetGrlaQuestMasterData rather than its own argument afterwards.
			if(cache.IsExists(keyname)){
				m_grla_quest_master_data = (AppGrlaQuestMasterData)cache.GrabObject(keyname);
				m_grla_quest_master_data.CopyFrom(grla_quest_master_data);
				AppDataUtil.DisposeData(grla_quest_master_data);
			}
			else{
				// Here the caller's object itself becomes the cached instance under keyname.
				m_grla_quest_master_data = grla_quest_master_data;
				cache.StoreObject(keyname,m_grla_quest_master_data);
			}
		}
	}

	/** C#の参照キャッシュデータ　結合データ */
	public AppGrlaQuestMasterData GetGrlaQuestMasterData()
	{
		// Returns null when nothing is linked, or after Clear, ClearCacheData or Dispose.
		// Otherwise the result may be the cached instance shared under that key.
		return m_grla_quest_master_data;
	}
}
