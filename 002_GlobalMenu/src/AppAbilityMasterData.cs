/*
 * Holds an ability master record: item master data plus rarity, gold and exp sell values and a
 * skill id, with the linked skill record resolved lazily through the shared AppCacheDataManager.
 * QuerySkillMasterData builds the skill's cache key from a temporary AppSkillMasterData. It takes
 * the object from the cache or queries it and stores it, then remembers both key and object.
 * InnerClearCacheData drops that key from the cache and forgets both, so Clear, ClearCacheData and
 * Dispose each release the cached skill. CopyFrom, SerializeToJson and UnserializeFrom run the
 * base version first, then handle the four ability fields.
 */
using UnityEngine;
using System.Collections;
using aeJson;

public class AppAbilityMasterData : AppAbstractItemMasterData, AppIMasterData {
	private int m_rarity = 0;
	private int m_gold_sell = 0;
	private int m_exp_sell = 0;
	private int m_skill_id = 0;
	/// <summary>
	/// Cache key of the resolved skill; null means QuerySkillMasterData has not run since the last
	/// clear, and non-null means this object has a cache entry to drop.
	/// </summary>
	private string m_forquery_skill_master = null;
	private AppSkillMasterData m_skill_master;

	// ------------

	public AppAbilityMasterData () {
		this.InnerClear ();
	}
	
	public override void Dispose() {
		// Own state is cleared first, so the cached skill is dropped from the manager before the
		// base class tears down.
		this.InnerClear ();
		base.Dispose ();
	}
	
	public string GetClassName() {
		return "Ability";
	}
	
	public string GetCacheIdentifier() {
		string cache_identifier;
		// An override set through SetOwCacheIdentifier wins; otherwise id 12 gives "Ability_12".
		if (m_ow_cache_identifier != null) {
			cache_identifier = m_ow_cache_identifier;
		} else {
			cache_identifier = this.GetClassName() + "_" + this.GetId();
		}
		return cache_identifier;
	}
	
	
	public override void Clear() {
		base.Clear();
		this.InnerClear();
	}
	
	private void InnerClear() {
		this.m_rarity = 0;
		this.m_gold_sell = 0;
		this.m_exp_sell = 0;
		this.m_skill_id = 0;
		// Clearing the plain fields also drops the cached skill, so a cleared record never keeps
		// pointing at the old skill.
		this.InnerClearCacheData();
	}

	public override void ClearCacheData() {
		base.ClearCacheData();
		this.InnerClearCacheData();
	}
	
	private void InnerClearCacheData() {
		AppCacheDataManager instance = AppCacheDataManager.GetInstance();
		if ( this.m_forquery_skill_master != null ) {
			instance.DropObject(this.m_forquery_skill_master);
			this.m_forquery_skill_master = null;
			this.m_skill_master = null;
		}
	}
	
	public override void CopyFrom(object src) {
		base.CopyFrom(src);
		
		System.Type src_type = src.GetType();
		// Only a source of this type or a subclass supplies the four ability fields; any other
		// source copies just the base fields, and the resolved skill is never copied.
		if(src_type.Equals(typeof(AppAbilityMasterData)) || src_type.IsSubclassOf(typeof(AppAbilityMasterData))) {
			AppAbilityMasterData src_ds = (AppAbilityMasterData)src;
			this.m_rarity = src_ds.GetRarity();
			this.m_gold_sell = src_ds.GetGoldSell();
			this.m_exp_sell = src_ds.GetExpSell();
			this.m_skill_id = src_ds.GetSkillId();
		}
	}
	
	public override aeJsonData SerializeToJson() {
		aeJsonData jdata = base.SerializeToJson();
		AppDataUtil.SetIntValue(jdata, "rarity", m_rarity);
		AppDataUtil.SetIntValue(jdata, "gold_sell", m_gold_sell);
		AppDataUtil.SetIntValue(jdata, "exp_sell", m_exp_sell);
		AppDataUtil.SetIntValue(jdata, "skill_id", m_skill_id);
		return jdata;
	}
	
	public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
		// The base reads the id, and for this exact type it sets item kind 32 regardless of the
		// data.
		base.UnserializeFrom(src_data, must_exists);
		m_rarity = AppDataUtil.GetIntValue(src_data, "rarity", must_exists);
		m_gold_sell = AppDataUtil.GetIntValue(src_data, "gold_sell", must_exists);
		m_exp_sell = AppDataUtil.GetIntValue(src_data, "exp_sell", must_exists);
		m_skill_id = AppDataUtil.GetIntValue(src_data, "skill_id", must_exists);
	}

	// ------------

	public int GetRarity() {
		return m_rarity;
	}
	public void SetRarity(int rarity) {
		this.m_rarity = rarity;
	}

	public int GetGoldSell() {
		return m_gold_sell;
	}
	public void SetGoldSell(int gold_sell) {
		this.m_gold_sell = gold_sell;
	}

	public int GetExpSell() {
		return m_exp_sell;
	}
	public void SetExpSell(int exp_sell) {
		this.m_exp_sell = exp_sell;
	}

	public int GetSkillId() {
		return m_skill_id;
	}
	public AppSkillMasterData QuerySkillMasterData() {
		// Once the key is stored, later calls return the stored reference without looking at
		// m_skill_id again, until cache data is cleared.
		if ( m_forquery_skill_master == null ) {
			AppSkillMasterData temporary = new AppSkillMasterData();
			temporary.SetId ( this.m_skill_id );
			string cache_key = temporary.GetCacheIdentifier ();
			m_forquery_skill_master = cache_key;
			AppCacheDataManager cache_instance = AppCacheDataManager.GetInstance ();
			// A skill already cached under the same key is shared rather than queried again.
			if ( cache_instance.IsExists ( cache_key ) ) {
				m_skill_master = (AppSkillMasterData)cache_instance.GrabObject ( cache_key );
			} else {
				m_skill_master = AppDataUtil.QuerySkillMasterData ( this.m_skill_id );
				cache_instance.StoreObject ( cache_key , m_skill_master );
			}
		}
		return this.m_skill_master;
	}
	public void SetSkillId(int skill_id) {
		this.m_skill_id = skill_id;
	}
}
