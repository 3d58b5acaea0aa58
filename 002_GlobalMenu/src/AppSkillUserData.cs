/*
 * Holds one user's owned skill: its ids, its add value and a copy of the skill's master fields,
 * and can rebuild those fields from master records kept in the shared AppCacheDataManager.
 * GetMasterData and GetAddnumeffMasterData look up the skill master and the add-value-effect
 * master once each and keep the cache key, so that InnerClearCacheData can later drop exactly what
 * was taken. ReflectFromMasterData copies the master fields onto this object. It then raises the
 * affect probability, sustain length and effect value by a bonus derived from m_add_num and the
 * effect master's coefficients. CopyFrom, SerializeToJson and UnserializeFrom move the plain
 * fields between instances and JSON dictionaries; the cache keys and master references take no
 * part in them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using aeJson;

////////////////////////////////////////////////////////////////////////////////////////////
//
// AppSkillUserData.cs
//
// skill Applicaiton-Level Data Container
//
// @history 2013/02/28 Created this file
//

////////////////////
// User data object
//
// 技能
//
public class AppSkillUserData : AppUserDataBase
{
	////////
	// Variable
	//
    // ユーザ技能ID
    private long m_id;
		    
	// Userid
	private long m_user_id;
		    
	// Preface of the object's master ID
	private int m_skill_id;
		    
	// 加算値
	private int m_add_num;
	
	// Type of skill
	private int m_skill_kind;
	
	// Skill Name
	private string m_name;

	// Skill Description
	private string m_description;

	// Skill Sources ID Preface
	private string m_dlr_idstr;
	
	// 加算値効果ID
	private int m_addnumeff_id;
	
	// Start point
	private int m_affect_timing;

	// Priority
	private int m_priority;

	// Affected probability
	private float m_affect_prob;
	
	// Probabilistic additional value of effect
	private float m_affect_prob_addnumeff;

	// Determination of the target variable
	private int m_eval_param_type;

	// Determination of the target variable value
	private int m_eval_param_val;

	// Evaluation function
	private int m_eval_param_func;

	// Character gesture evaluation type
	private int m_gesture_eval_type;

	// Evaluation function 
	private int m_gesture_eval_func;

	// ターゲットの種類
	private int m_affect_target_type;
	
	// 種の持続
	private int m_sustain_type;

	// 持続時間
	private float m_sustain_len;
	
	// 持続時間の加算値効果
	private float m_sustain_len_addnumeff;

	// Effect parameters
	private int m_effect_param_type;

	// Impact value
	private float m_effect_param_val;
	
	// Effect value type
	private int m_effect_param_val_type;
	
	// Effect Value velocity additional effect
	private float m_effect_param_val_addnumeff;

	// the other
	
	private string m_forquery_skill_master;
	/// <summary>
	/// Set together with m_forquery_skill_master in GetMasterData. It may be null when the query
	/// found no record; the non-null key still marks the lookup as done.
	/// </summary>
	private AppSkillMasterData m_skill_master;
	/// <summary>
	/// Cache key for the add-value-effect master. Null means GetAddnumeffMasterData has not looked
	/// it up yet, or the entry was dropped again.
	/// </summary>
	private string m_forquery_addnumeff_master;
	private AppAddnumeffMasterData m_addnumeff_master;
	
	//////////
	// Public

	public AppSkillUserData() : base()
	{
		
		// Resets every field and releases any cache references, so a new object starts from zeros
		// and empty strings rather than nulls.
		InnerClear();
	}

	/// <summary>
	/// Drops this object's cache entries through InnerClear while the base object is still intact,
	/// then disposes the base.
	/// </summary>
	public override void Dispose()
	{

		InnerClear();
		
		// ※The order in which it is erased because the elements referenced each other is important
		
		base.Dispose();
	}
	
	/// <summary>
	/// Base fields are cleared first, then this class's fields and its cached master references.
	/// </summary>
	public override void Clear()
	{
		base.Clear();

		InnerClear();
	}
	
	/// <summary>
	/// Strings reset to String.Empty rather than null, so the string getters return a non-null
	/// value after a clear.
	/// </summary>
	private void InnerClear()
	{
		m_id = 0;
		m_user_id = 0;
		m_skill_id = 0;
		m_add_num = 0;
		m_skill_kind = 0;
		m_name = String.Empty;
		m_description = String.Empty;
		m_dlr_idstr = String.Empty;
		m_addnumeff_id = 0;
		m_affect_timing = 0;
		m_affect_prob_addnumeff = 0;
		m_priority = 0;
		m_affect_prob = 0;
		m_eval_param_type = 0;
		m_eval_param_val = 0;
		m_eval_param_func = 0;
		m_gesture_eval_type = 0;
		m_gesture_eval_func = 0;
		m_affect_target_type = 0;
		m_sustain_type = 0;
		m_sustain_len = 0;
		m_sustain_len_addnumeff = 0;
		m_effect_param_type = 0;
		m_effect_param_val = 0;
		m_effect_param_val_type = 0;
		m_effect_param_val_addnumeff = 0;

		// Also releases both master cache entries, so a cleared object looks them up again on next
		// use.
		InnerClearCacheData();
	}

	/// <summary>
	/// Releases the cached master references but keeps the ids and copied values, so the next
	/// lookup queries again with the current m_skill_id and m_addnumeff_id.
	/// </summary>
	public override void ClearCacheData()
	{
		base.ClearCacheData();

		InnerClearCacheData();
	}
	
	/// <summary>
	/// A key is dropped from the shared cache only if this object took it. Each GrabObject or
	/// StoreObject in the lookups is matched by one DropObject here, and nulling the key is what
	/// makes the next lookup fetch again.
	/// </summary>
	private void InnerClearCacheData()
	{
		AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();

		if(m_forquery_skill_master != null)
		{
			cache_data_manager.DropObject(m_forquery_skill_master);
			m_forquery_skill_master = null;
			m_skill_master = null;
		}

		if(m_forquery_addnumeff_master != null)
		{
			cache_data_manager.DropObject(m_forquery_addnumeff_master);
			m_forquery_addnumeff_master = null;
			m_addnumeff_master = null;
		}
	}
	
	/// <summary>
	/// Copies fields only when src is this class or a subclass; any other type gets only the base
	/// copy. The cached master references are not copied.
	/// </summary>
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		Type type = src.GetType();
		
		if(type.Equals(typeof(AppSkillUserData)) || type.IsSubclassOf(typeof(AppSkillUserData)))
		{
			AppSkillUserData src_cast = (AppSkillUserData)src;
			
			// Cache entries are dropped before the ids change, so the next master lookup builds
			// its key from the copied m_skill_id and m_addnumeff_id rather than reusing keys taken
			// for the old ids.
			InnerClearCacheData();
			
			m_id = src_cast.GetUserSkillId();
			m_user_id = src_cast.GetUserId();
			m_skill_id = src_cast.GetSkillId();
			m_add_num = src_cast.GetAddNum();
			m_skill_kind = src_cast.GetSkillKind();
			m_name = src_cast.GetName();
			m_description = src_cast.GetDescription();
			m_dlr_idstr = src_cast.GetDlrIdstr();
			m_addnumeff_id = src_cast.GetAddnumeffId();
			m_affect_timing = src_cast.GetAffectTiming();
			m_priority = src_cast.GetPriority();
			m_affect_prob = src_cast.GetAffectProb();
			m_affect_prob_addnumeff = src_cast.GetAffectProbAddnumeff();
			m_eval_param_type = src_cast.GetEvalParamType();
			m_eval_param_val = src_cast.GetEvalParamVal();
			m_eval_param_func = src_cast.GetEvalParamFunc();
			m_gesture_eval_type = src_cast.GetGestureEvalType();
			m_gesture_eval_func = src_cast.GetGestureEvalFunc();
			m_affect_target_type = src_cast.GetAffectTargetType();
			m_sustain_type = src_cast.GetSustainType();
			m_sustain_len = src_cast.GetSustainLen();
			m_sustain_len_addnumeff = src_cast.GetSustainLenAddnumeff();
			m_effect_param_type = src_cast.GetEffectParamType();
			m_effect_param_val = src_cast.GetEffectParamVal();
			m_effect_param_val_type = src_cast.GetEffectParamValType();
			m_effect_param_val_addnumeff = src_cast.GetEffectParamValAddnumeff();
		}
	}
	
	/// <summary>
	/// Writes each field under its snake_case key into the object from base.SerializeToJson;
	/// neither cache keys nor master references are written.
	/// </summary>
	public override aeJsonData SerializeToJson()
	{
		aeJsonData obj_data = base.SerializeToJson();
		
		AppDataUtil.SetLongValue(obj_data, "id", m_id);
		AppDataUtil.SetLongValue(obj_data, "user_id", m_user_id);
		AppDataUtil.SetIntValue(obj_data, "skill_id", m_skill_id);
		AppDataUtil.SetIntValue(obj_data, "add_num", m_add_num);
		AppDataUtil.SetIntValue(obj_data, "skill_kind", m_skill_kind);
		AppDataUtil.SetStringValue(obj_data, "name", m_name);
		AppDataUtil.SetStringValue(obj_data, "description", m_description);
		AppDataUtil.SetStringValue(obj_data, "dlr_idstr", m_dlr_idstr);
		AppDataUtil.SetIntValue(obj_data, "addnumeff_id", m_addnumeff_id);
		AppDataUtil.SetIntValue(obj_data, "affect_timing", m_affect_timing);
		AppDataUtil.SetIntValue(obj_data, "priority", m_priority);
		AppDataUtil.SetFloatValue(obj_data, "affect_prob", m_affect_prob);
		AppDataUtil.SetFloatValue(obj_data, "affect_prob_addnumeff", m_affect_prob_addnumeff);
		AppDataUtil.SetIntValue(obj_data, "eval_param_type", m_eval_param_type);
		AppDataUtil.SetIntValue(obj_data, "eval_param_val", m_eval_param_val);
		AppDataUtil.SetIntValue(obj_data, "eval_param_func", m_eval_param_func);
		AppDataUtil.SetIntValue(obj_data, "gesture_eval_type", m_gesture_eval_type);
		AppDataUtil.SetIntValue(obj_data, "gesture_eval_func", m_gesture_eval_func);
		AppDataUtil.SetIntValue(obj_data, "affect_target_type", m_affect_target_type);
		AppDataUtil.SetIntValue(obj_data, "sustain_type", m_sustain_type);
		AppDataUtil.SetFloatValue(obj_data, "sustain_len", m_sustain_len);
		AppDataUtil.SetFloatValue(obj_data, "sustain_len_addnumeff", m_sustain_len_addnumeff);
		AppDataUtil.SetIntValue(obj_data, "effect_param_type", m_effect_param_type);
		AppDataUtil.SetFloatValue(obj_data, "effect_param_val", m_effect_param_val);
		AppDataUtil.SetIntValue(obj_data, "effect_param_val_type", m_effect_param_val_type);
		AppDataUtil.SetFloatValue(obj_data, "effect_param_val_addnumeff", m_effect_param_val_addnumeff);
	
		return obj_data;
	}
	
	/// <summary>
	/// Reads the same keys that SerializeToJson writes, passing must_exists through to each
	/// AppDataUtil getter. The cached master references are left as they are.
	/// </summary>
	public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);
		
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_skill_id = AppDataUtil.GetIntValue(src_data, "skill_id", must_exists);
		m_add_num = AppDataUtil.GetIntValue(src_data, "add_num", must_exists);
		m_skill_kind = AppDataUtil.GetIntValue(src_data, "skill_kind", must_exists);
		m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_description = AppDataUtil.GetStringValue(src_data, "description", must_exists);
		m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		m_addnumeff_id = AppDataUtil.GetIntValue(src_data, "addnumeff_id", must_exists);
		m_affect_timing = AppDataUtil.GetIntValue(src_data, "affect_timing", must_exists);
		m_priority = AppDataUtil.GetIntValue(src_data, "priority", must_exists);
		m_affect_prob = AppDataUtil.GetFloatValue(src_data, "affect_prob", must_exists);
		m_affect_prob_addnumeff = AppDataUtil.GetFloatValue(src_data, "affect_prob_addnumeff", must_exists);
		m_eval_param_type = AppDataUtil.GetIntValue(src_data, "eval_param_type", must_exists);
		m_eval_param_val = AppDataUtil.GetIntValue(src_data, "eval_param_val", must_exists);
		m_eval_param_func = AppDataUtil.GetIntValue(src_data, "eval_param_func", must_exists);
		m_gesture_eval_type = AppDataUtil.GetIntValue(src_data, "gesture_eval_type", must_exists);
		m_gesture_eval_func = AppDataUtil.GetIntValue(src_data, "gesture_eval_func", must_exists);
		m_affect_target_type = AppDataUtil.GetIntValue(src_data, "affect_target_type", must_exists);
		m_sustain_type = AppDataUtil.GetIntValue(src_data, "sustain_type", must_exists);
		m_sustain_len = AppDataUtil.GetFloatValue(src_data, "sustain_len", must_exists);
		m_sustain_len_addnumeff = AppDataUtil.GetFloatValue(src_data, "sustain_len_addnumeff", must_exists);
		m_effect_param_type = AppDataUtil.GetIntValue(src_data, "effect_param_type", must_exists);
		m_effect_param_val = AppDataUtil.GetFloatValue(src_data, "effect_param_val", must_exists);
		m_effect_param_val_type = AppDataUtil.GetIntValue(src_data, "effect_param_val_type", must_exists);
		m_effect_param_val_addnumeff = AppDataUtil.GetFloatValue(src_data, "effect_param_val_addnumeff", must_exists);
	}
	
	/// <summary>
	/// Lazy lookup of the skill master for m_skill_id. The first call builds the key from a
	/// temporary AppSkillMasterData, then either takes the object already in the shared cache or
	/// queries it and stores it. Later calls return the held reference for as long as the key is
	/// set.
	/// </summary>
	public AppSkillMasterData GetMasterData()
	{
		if(m_forquery_skill_master == null)
		{	// Not an instance yet
			
			AppSkillMasterData aug_data = new AppSkillMasterData();
			
			aug_data.SetId(m_skill_id);		// ID of the object to acquire
			
			// The key is read after SetId, so it is computed for m_skill_id.
			string load_identifier = aug_data.GetCacheIdentifier();	
			
			// The key is kept even if the query below returns null, so a missing master is not
			// queried again until the cache data is cleared.
			m_forquery_skill_master = load_identifier;
			
			AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();
			
			if(cache_data_manager.IsExists(load_identifier))
			{	// Already reading
				// The object is already in the shared cache and may have been stored there by
				// another instance that used the same key.
				m_skill_master = (AppSkillMasterData)cache_data_manager.GrabObject(load_identifier);
			}
			else
			{	// Reading first
				
				// A null result is stored too, as the note below says, so the key exists and later
				// lookups get the null from the cache instead of querying again.
				m_skill_master = AppDataUtil.QuerySkillMasterData(m_skill_id);
				
				// @note Because there are cases that should not have been cached to be null to return if they do not exist in the master
				
				cache_data_manager.StoreObject(load_identifier, m_skill_master);
			}
		}
	
		return m_skill_master;
	}
	
	/// <summary>
	/// Same lazy lookup as GetMasterData, keyed on m_addnumeff_id. A record that the query cannot
	/// find is replaced by a built-in fallback before it is cached.
	/// </summary>
	public AppAddnumeffMasterData GetAddnumeffMasterData()
	{
		if(m_forquery_addnumeff_master == null)
		{	// Not an instance yet

			int addnum_effect_id = m_addnumeff_id;
				
			AppAddnumeffMasterData aug_data = new AppAddnumeffMasterData();
			
			aug_data.SetId(addnum_effect_id);		// ID of the object to acquire
			
			string load_identifier = aug_data.GetCacheIdentifier();	
			
			m_forquery_addnumeff_master = load_identifier;
			
			AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();
			
			if(cache_data_manager.IsExists(load_identifier))
			{	// Already reading
				m_addnumeff_master = (AppAddnumeffMasterData)cache_data_manager.GrabObject(load_identifier);
			}
			else
			{	// Reading first
				
				m_addnumeff_master = AppDataUtil.QueryAddnumeffMasterData(addnum_effect_id);

				if(m_addnumeff_master == null)
				{	// If you can not get to use the standard
					// Fallback record with id 1, a fixed name and three coefficients.
					// ReflectFromMasterData reads exactly three coefficients by index, so the
					// fallback supplies all of them. It is stored under the key for
					// m_addnumeff_id, so later lookups of that id get it from the cache.
					m_addnumeff_master = new AppAddnumeffMasterData();
					m_addnumeff_master.SetId(1);
					m_addnumeff_master.SetName("加算値効果－アビリティ用");
					List<float> coef = m_addnumeff_master.GetCoef();
					coef.Add(-0.4f);
					coef.Add(5.0f);
					coef.Add(1.0f);
				}
				
				// @note Because there are cases that should not have been cached to be null to return if they do not exist in the master
				
				cache_data_manager.StoreObject(load_identifier, m_addnumeff_master);
			}
		}
	
		return m_addnumeff_master;
	}

	/// <summary>
	/// Returns false and changes nothing if the skill master is missing. Otherwise it copies every
	/// master field, then recomputes affect probability, sustain length and effect value from the
	/// master base plus an add-value bonus. Throws if no add-value-effect record is available.
	/// </summary>
	public bool ReflectFromMasterData()
	{

		AppSkillMasterData skill_master = GetMasterData();

		if(skill_master == null)
		{
			return false;
		}
		
		// These setters must run before the calculations below: the add-value-effect lookup reads
		// m_addnumeff_id, and each increase uses a *_addnumeff rate just copied from the master.
		SetSkillKind(skill_master.GetSkillKind());
		SetName(skill_master.GetName());
		SetDescription(skill_master.GetDescription());
		SetDlrIdstr(skill_master.GetDlrIdstr());
		SetAddnumeffId(skill_master.GetAddnumeffId());
		SetAffectTiming(skill_master.GetAffectTiming());
		SetPriority(skill_master.GetPriority());
		// This copy of the base probability is overwritten below by the adjusted value, and the
		// same holds for SetSustainLen and SetEffectParamVal.
		SetAffectProb(skill_master.GetAffectProb());
		SetAffectProbAddnumeff(skill_master.GetAffectProbAddnumeff());
		SetEvalParamType(skill_master.GetEvalParamType());
		SetEvalParamVal(skill_master.GetEvalParamVal());
		SetEvalParamFunc(skill_master.GetEvalParamFunc());
		SetGestureEvalType(skill_master.GetGestureEvalType());
		SetGestureEvalFunc(skill_master.GetGestureEvalFunc());
		SetAffectTargetType(skill_master.GetAffectTargetType());
		SetSustainType(skill_master.GetSustainType());
		SetSustainLen(skill_master.GetSustainLen());
		SetSustainLenAddnumeff(skill_master.GetSustainLenAddnumeff());
		SetEffectParamType(skill_master.GetEffectParamType());
		SetEffectParamVal(skill_master.GetEffectParamVal());
		SetEffectParamValType(skill_master.GetEffectParamValType());
		SetEffectParamValAddnumeff(skill_master.GetEffectParamValAddnumeff());

		// 加算値効果ID単位で障害を考えていくものとする
		AppAddnumeffMasterData addnumeff_master = GetAddnumeffMasterData();

		if(addnumeff_master == null)
		{
			throw new Exception("not corresponded addnumeff_master");
		}

		// The coefficient list must hold at least three entries; with fewer, the index access
		// below throws.
		List<float> coef = addnumeff_master.GetCoef();

		// addnum_sum is a single integer bonus shared by all three values below, each of which
		// scales it by its own percentage rate.
		int addnum_sum = AppDataUtil.CalculateAddNumEffectSum(m_add_num, coef[0], coef[1], coef[2]);

		// 各加算値を一括して計算
		
		// 発動確率
		float skillmst_affect_prob = skill_master.GetAffectProb();
		
		// A zero base stays zero whatever the add value, so a skill with no probability in its
		// master never gains one from m_add_num.
		if(skillmst_affect_prob == 0f)
		{	// 計算値が0の場合は特別に処理

			m_affect_prob = skillmst_affect_prob;
		}
		else
		{
			// The rate is a percentage. With addnum_sum 10 and m_affect_prob_addnumeff 50, the
			// increase is 10 * 0.5 = 5, so a master probability of 30 becomes 35.
			float increase_affect_prob = addnum_sum * (m_affect_prob_addnumeff * 0.01f);
			
			// Only the probability is clamped, to 0 through 100, so a large negative sum cannot
			// push it below 0. Rounding uses 5 digits.
			m_affect_prob = Mathf.Clamp((float)AppModuleMath.Round(skillmst_affect_prob + increase_affect_prob, 5), 0f, 100f);	// 誤差を少し拾っておく
		}	

		// 持続ターン数
		float skillmst_sustain_len = skill_master.GetSustainLen();
		
		// Same zero rule as the probability: a sustain length of 0 in the master stays 0.
		if(skillmst_sustain_len == 0f)
		{	// 計算値が0の場合は特別に処理
			
			m_sustain_len = skillmst_sustain_len;
		}
		else
		{
			// Example: addnum_sum 10 and a rate of 20 add 10 * 0.2 = 2, so a master length of 3
			// becomes 5 after rounding with 0 digits.
			float increase_sustain_len = addnum_sum * (m_sustain_len_addnumeff * 0.01f);
			
			m_sustain_len = (float)AppModuleMath.Round(skillmst_sustain_len + increase_sustain_len, 0);	// 持続ターンは整数で誤差を範囲拾う
		}
		
		// 効果値
		float skillmst_effect_param_val = skill_master.GetEffectParamVal();
		
		if(skillmst_effect_param_val == 0f)
		{	// 計算値が0の場合は特別に処理
			
			m_effect_param_val = skillmst_effect_param_val;
		}
		else
		{
			// Effect value type 102 keeps 5 digits after rounding, while every other type is
			// rounded with 0 digits. Example: base 1.5, addnum_sum 10 and a rate of 3 give 1.5 +
			// 0.3 = 1.8 for type 102, but 2 for any other type.
			float increase_effect_param_val = addnum_sum * (m_effect_param_val_addnumeff * 0.01f);
			
			// この値は実値部分が少数の場合があるので、少し誤差を範囲拾っておく
			if(skill_master.GetEffectParamValType() == 102) // 倍率
				m_effect_param_val = (float)AppModuleMath.Round(skillmst_effect_param_val + increase_effect_param_val, 5);
			else
				m_effect_param_val = (float)AppModuleMath.Round(skillmst_effect_param_val + increase_effect_param_val, 0);
		}
		
		return true;
	}
	
	////////////////////////////
	// Accessible State

    // id
    public long GetUserSkillId()
    {
        return m_id;
    }
    public void SetUserSkillId(long id)
    {
        m_id = id;
    }

	// Userid
    public long GetUserId()
    {
        return m_user_id;
    }
    public void SetUserId(long user_id)
    {
        m_user_id = user_id;
    }
		    
	// Preface of the object's master ID
    public int GetSkillId()
    {
        return m_skill_id;
    }
    /// <summary>
    /// Does not drop the cached skill master, so GetMasterData keeps returning the old record until
    /// ClearCacheData is called.
    /// </summary>
    public void SetSkillId(int skill_id)
    {
        m_skill_id = skill_id;
    }
		    
	// 加算値
    public int GetAddNum()
    {
        return m_add_num;
    }
    /// <summary>
    /// The derived probability, sustain and effect values are not updated here; they change only
    /// when ReflectFromMasterData runs again.
    /// </summary>
    public void SetAddNum(int add_num)
    {
        m_add_num = add_num;
    }
	
	// Type of skill
	public int GetSkillKind()
	{
		return m_skill_kind;
	}
	public void SetSkillKind(int skill_kind)
	{
		m_skill_kind = skill_kind;
	}
	
	// Skill Name
	public string GetName()
	{
		return m_name;
	}
	public void SetName(string name)
	{
		m_name = name;
	}

	// Skill Description
	public string GetDescription()
	{
		return m_description;
	}
	public void SetDescription(string description)
	{
		m_description = description;
	}

	// Skill Sources ID Preface
	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}
	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}

	// 加算値効果ID
	public int GetAddnumeffId()
	{
		return m_addnumeff_id;
	}
	/// <summary>
	/// ReflectFromMasterData sets this from the skill master before it looks up the
	/// add-value-effect record by this id.
	/// </summary>
	public void SetAddnumeffId(int addnumeff_id)
	{
		m_addnumeff_id = addnumeff_id;
	}
	
	// Start point
	public int GetAffectTiming()
	{
		return m_affect_timing;
	}
	public void SetAffectTiming(int affect_timing)
	{
		m_affect_timing = affect_timing;
	}

	// Priority
	public int GetPriority()
	{
		return m_priority;
	}
	public void SetPriority(int priority)
	{
		m_priority = priority;
	}

	// Affected probability
	public float GetAffectProb()
	{
		return m_affect_prob;
	}
	public void SetAffectProb(float affect_prob)
	{
		m_affect_prob = affect_prob;
	}
	
	// Affected probability 加算値効果
	public float GetAffectProbAddnumeff()
	{
		return m_affect_prob_addnumeff;
	}
	public void SetAffectProbAddnumeff(float affect_prob_addnumeff)
	{
		m_affect_prob_addnumeff = affect_prob_addnumeff;
	}
	
	// Determination of the target variable
	public int GetEvalParamType()
	{
		return m_eval_param_type;
	}
	public void SetEvalParamType(int eval_param_type)
	{
		m_eval_param_type = eval_param_type;
	}

	// Determination of the target variable value
	public int GetEvalParamVal()
	{
		return m_eval_param_val;
	}
	public void SetEvalParamVal(int eval_param_val)
	{
		m_eval_param_val = eval_param_val;
	}

	// Evaluation function
	public int GetEvalParamFunc()
	{
		return m_eval_param_func;
	}
	public void SetEvalParamFunc(int eval_param_func)
	{
		m_eval_param_func = eval_param_func;
	}

	// Character gesture evaluation type
	public int GetGestureEvalType()
	{
		return m_gesture_eval_type;
	}
	public void SetGestureEvalType(int gesture_eval_type)
	{
		m_gesture_eval_type = gesture_eval_type;
	}

	// Evaluation function 
	public int GetGestureEvalFunc()
	{
		return m_gesture_eval_func;
	}
	public void SetGestureEvalFunc(int gesture_eval_func)
	{
		m_gesture_eval_func = gesture_eval_func;
	}
	
	// Effect parameters
	public int GetEffectParamType()
	{
		return m_effect_param_type;
	}
	// ターゲットの種類
	public int GetAffectTargetType() {
		return m_affect_target_type;
	}
	
	public void SetAffectTargetType(int affect_target_type) {
		m_affect_target_type = affect_target_type;
	}

	// 種の持続
	public int GetSustainType()
	{
		return m_sustain_type;
	}
	public void SetSustainType(int sustain_type)
	{
		m_sustain_type = sustain_type;
	}

	// 持続時間
	public float GetSustainLen()
	{
		return m_sustain_len;
	}
	public void SetSustainLen(float sustain_len)
	{
		m_sustain_len = sustain_len;
	}
	
	// 持続時間の加算値効果
	public float GetSustainLenAddnumeff()
	{
		return m_sustain_len_addnumeff;
	}
	public void SetSustainLenAddnumeff(float sustain_len_addnumeff)
	{
		m_sustain_len_addnumeff = sustain_len_addnumeff;
	}

	public void SetEffectParamType(int effect_param_type)
	{
		m_effect_param_type = effect_param_type;
	}

	// Impact value
	public float GetEffectParamVal()
	{
		return m_effect_param_val;
	}
	public void SetEffectParamVal(float effect_param_val)
	{
		m_effect_param_val = effect_param_val;
	}
	
	// Effect value type
	public int GetEffectParamValType()
	{
		return m_effect_param_val_type;
	}
	public void SetEffectParamValType(int effect_param_val_type)
	{
		m_effect_param_val_type = effect_param_val_type;
	}
	
	// Effect Value velocity additional effect
	public float GetEffectParamValAddnumeff()
	{
		return m_effect_param_val_addnumeff;
	}
	public void SetEffectParamValAddnumeff(float effect_param_val_addnumeff)
	{
		m_effect_param_val_addnumeff = effect_param_val_addnumeff;
	}
}
