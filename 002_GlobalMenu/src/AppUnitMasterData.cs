/**
 *	@file	AppUnitMasterData.cs
 *	@brief	di[[[
 *	@date	2013.08.02 Fri
 */
/*---------------------------------------------------------------------------*/


//_ FT[gpCuX
using System;


//_ NX
/**	ViX.	*/	
public class AppUnitMasterData : AppAbstractItemMasterData, AppIMasterData {
	public	const	int		LIMIT_BREAK_NUM_MAX_PLUS1		= 21;
	public	const	int		SKILL_NUM_MAX					= 1;
	public	const	int		FAV_NUM_MAX						= 12;		//!< s[[0]
	public	const	int		VOICE_NUM_MAX					= 4;		//!< {CX[
	public	const	int		VOICE_TURN_START				= 0;		//!< {CXiding}EJnΜyюe°
	public	const	int		VOICE_BATTLE_END				= 1;		//!< {CXiding}EIΉΜyюe°
	public	const	int		VOICE_GET						= 2;		//!< {CXiMjEe°
	public	const	int		VOICE_DETAIL					= 3;		//!< {CXiήj


	//_ /** ύ */
	//_ 
	private	string							m_bgeff_idstr;				//!< o^  vCoΦAwiID !
	private	string[]						m_voices;					//!< {CX !
	private	int								m_rarity;					//!< AΊ !
	private	int								m_actor_id;					//!< AN^[ID !
	private	int								m_lvexp_type;				//!< xoίΜ^Cv !
	private	int								m_avail_level_max;			//!< LψΕ !
	private	int								m_growth_type;				//!< ¬geΜ^Cv !
	private	int								m_growth_sell_type;			//!< PΚ ^Cv !
	private	int								m_addnumeff_id;				//!<  ixg !
	private	System.Collections.Generic.List<int>	m_cap_ability_num_maxs;	//!< 0ͺG[¦iήeό! !
	private	int								m_base_exp_next;			//!< ξ{oL !
	private	int								m_base_gold_next;			//!< ξ{AhoR !
	private	int								m_base_atk;					//!< ξ{U¬ !
	private	int								m_base_gold_sell;			//!< ξ{Anp !
	private	int								m_base_exp_sell;			//!< ξ{Anp !
	private	int								m_max_exp_next;				//!< «փoL !
	private	int								m_max_gold_next;			//!< «փoL !
	private	int								m_max_atk;					//!< ιW !
	private	int								m_max_gold_sell;			//!< փAnp !
	private	int								m_max_exp_sell;				//!< փAnp !
	private	int								m_personal;					//!< KEXLbv ID !
	private	System.Collections.Generic.List<int>	m_fav_dishgenres;			//!< DIXΚID* 12 !
	private	System.Collections.Generic.List<int>	m_fav_dishs;				//!< DIXΚID* 12 !
	private	System.Collections.Generic.List<int>	m_fav_foods;				//!< DIXΚID* 12 !
	private	System.Collections.Generic.List<int>	m_skill_ids;				//!< Big IDΜζ !
	private	System.Collections.Generic.List<int>	m_toability_lottery_ids;	//!< KΚRXgAbv  "Ό" BIG. G[J¦Cid΅ήatf !
	private	System.Collections.Generic.List<int>	m_to_ability_ids;			//!< KΚRXgAbv  "Ό" G[¦Li * 5 !
	private	System.Collections.Generic.List<AppUnitCapMasterData>	m_cap_list;	//!< KΚxqf[^ !

	private	string							m_forquery_lvexp_master;			//!< AN^[} xo ID !
	private	AppLvexpMasterData				m_lvexp_master;						//!< AN^[} xo ID !
	private	string							m_forquery_growth_master;			//!< AN^[} g[ ID !
	private	AppGrowthMasterData				m_growth_sell_master;				//!< Au^ L !
	private	string							m_forquery_growth_sell_master;		//!< AN^[} g[ c !
	private	AppGrowthMasterData				m_growth_master;					//!< Au^ L !
	private	string							m_forquery_personal_skill_master;	//!< AN^[} KEXLbv ID !
	private	AppSkillMasterData				m_personal_skill_master;			//!< Au^ L !
	private	System.Collections.Generic.List<string>	m_forquery_skill_master_list;	//!< KΚXLbv è !
	private	System.Collections.Generic.List<AppSkillMasterData>	m_skill_master_list;	//!< KΚXLbv Af[^ !
	private	int								m_skill_master_override_id;	//!< override_skill_id the skill list was built with !
	private	System.Collections.Generic.List<string>	m_forquery_dish_master_list;	//!< KΚDIX Af[^ è !
	private	System.Collections.Generic.List<AppDishMasterData>	m_dish_master_list;		//!< KΚDIX Af[^ ! G3A 1 `O !
	private	System.Collections.Generic.List<string>	m_forquery_food_master_list;	//!< KΚDIXΚ Af[^ è !
	private	System.Collections.Generic.List<AppFoodMasterData>	m_food_master_list;		//!< KΚDIXΚ Af[^ ! G3A 1 `O !
	private	string							m_forquery_wavemsg_master;			//!< eLXg è !
	private	AppWavemsgMasterData			m_wavemsg_master;					//!< eLXg Af[^ !


//====================================================================
// object
public AppUnitMasterData() {
	// These containers are created before InnerClear because InnerClear only empties them and
	// never allocates them.
	m_voices				= new string[VOICE_NUM_MAX];
	m_cap_ability_num_maxs	= new System.Collections.Generic.List<int>();
	m_fav_dishgenres		= new System.Collections.Generic.List<int>();
	m_fav_dishs				= new System.Collections.Generic.List<int>();
	m_fav_foods				= new System.Collections.Generic.List<int>();
	m_skill_ids				= new System.Collections.Generic.List<int>();
	m_toability_lottery_ids	= new System.Collections.Generic.List<int>();
	m_to_ability_ids		= new System.Collections.Generic.List<int>();
	m_cap_list				= new System.Collections.Generic.List<AppUnitCapMasterData>();

	// NA
	InnerClear();
}

/// <summary>
/// InnerClear runs before the fields are nulled, so the linked-record cache keys are still present
/// and get dropped.
/// </summary>
public override void Dispose() {
	// NA
	InnerClear();

	// Nϋέ
	m_voices				= null;
	m_cap_ability_num_maxs	= null;
	m_fav_dishgenres		= null;
	m_fav_dishs				= null;
	m_fav_foods				= null;
	m_skill_ids				= null;
	m_toability_lottery_ids	= null;
	m_to_ability_ids		= null;
	m_cap_list				= null;

	base.Dispose();
}


//====================================================================
// AppIMasterData interface

// NA
public override void Clear() {
	base.Clear();

	// NA
	InnerClear();
}

// NAId  gpLXΌ ζΎ
public string GetClassName() {
	// This is the prefix of the default cache identifier and the class name used in lookups.
	return "Unit";
}

// L Ex èπζΎAbVÆLΜLΚ§Όζ±
public string GetCacheIdentifier() {
	// If an override identifier is set, it is used as is. Otherwise the identifier is "Unit_" plus
	// the id, so id 42 gives "Unit_42".
	string	identifier;
	if (m_ow_cache_identifier != null) {
		// Ώ°ΜLei`Όθ΅SεΛίΙ΅sΚ\A¬p΅·³j
		identifier = m_ow_cache_identifier;
	} else {
		identifier = GetClassName() + "_" + GetId();
	}
	return identifier;
}


//====================================================================
// NA
private void InnerClear() {
	// Scalars are reset to zero and containers are emptied in place. Cache references are released
	// at the end.
	m_bgeff_idstr		= string.Empty;
	AppDataUtil.SafeDeepClearData(m_voices);
	m_rarity			= 0;
	m_actor_id			= 0;
	m_lvexp_type		= 0;
	m_avail_level_max	= 0;
	m_growth_type		= 0;
	m_growth_sell_type	= 0;
	m_addnumeff_id		= 0;
	m_base_exp_next		= 0;
	m_base_gold_next	= 0;
	m_base_atk			= 0;
	m_base_gold_sell	= 0;
	m_base_exp_sell		= 0;
	m_max_exp_next		= 0;
	m_max_gold_next		= 0;
	m_max_atk			= 0;
	m_max_gold_sell		= 0;
	m_max_exp_sell		= 0;
	m_personal			= 0;
	AppDataUtil.SafeDeepClearData(m_cap_ability_num_maxs);
	AppDataUtil.SafeDeepClearData(m_fav_dishgenres);
	AppDataUtil.SafeDeepClearData(m_fav_dishs);
	AppDataUtil.SafeDeepClearData(m_fav_foods);
	AppDataUtil.SafeDeepClearData(m_skill_ids);
	AppDataUtil.SafeDeepClearData(m_toability_lottery_ids);
	AppDataUtil.SafeDeepClearData(m_to_ability_ids);
	AppDataUtil.SafeDeepClearData(m_cap_list);

	// CfbNX NA
	InnerClearCacheData();
}

// CfbNX NA
public override void ClearCacheData() {
	// (Y* 1 tBA`FbN΅Θ ‘€΄)
	base.ClearCacheData();

	// CfbNX NA
	InnerClearCacheData();
}

// CfbNX NA
private void InnerClearCacheData() {
	// Each branch drops the keys this record registered and then nulls both the key and the loaded
	// object. The next Query call then fetches the record again.
	AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();

	// 1
	if (m_forquery_lvexp_master != null) {
		cdm.DropObject(m_forquery_lvexp_master);
		m_forquery_lvexp_master = null;

		m_lvexp_master = null;
	}

	// 2
	if (m_forquery_growth_master != null) {
		cdm.DropObject(m_forquery_growth_master);
		m_forquery_growth_master = null;

		m_growth_master = null;
	}

	// 2
	if (m_forquery_growth_sell_master != null) {
		cdm.DropObject(m_forquery_growth_sell_master);
		m_forquery_growth_sell_master = null;

		m_growth_sell_master = null;
	}

	// 1
	if (m_forquery_personal_skill_master != null) {
		cdm.DropObject(m_forquery_personal_skill_master);
		m_forquery_personal_skill_master = null;

		m_personal_skill_master = null;
	}

	// lήI
	if (m_forquery_skill_master_list != null) {
		// Only keys that were actually stored are in this list, because null lookups are skipped
		// when the key list is built. Each stored key is therefore dropped exactly once.
		foreach(string key in m_forquery_skill_master_list) {
			cdm.DropObject(key);
		}

		// Both lists are set to null, not just emptied, because Query treats a null key list as
		// "not loaded yet".
		m_forquery_skill_master_list.Clear();
		m_skill_master_list.Clear();
		m_forquery_skill_master_list = null;
		m_skill_master_list = null;
	}

	// Ag ήI
	if (m_forquery_dish_master_list != null) {
		foreach(string key in m_forquery_dish_master_list) {
			cdm.DropObject(key);
		}

		m_forquery_dish_master_list.Clear();
		m_dish_master_list.Clear();
		m_forquery_dish_master_list = null;
		m_dish_master_list = null;
	}

	// Ag ήΚ ήI
	if (m_forquery_food_master_list != null) {
		foreach(string key in m_forquery_food_master_list) {
			cdm.DropObject(key);
		}

		m_forquery_food_master_list.Clear();
		m_food_master_list.Clear();
		m_forquery_food_master_list = null;
		m_food_master_list = null;
	}

	// 1
	if (m_forquery_wavemsg_master != null) {
		cdm.DropObject(m_forquery_wavemsg_master);
		m_forquery_wavemsg_master = null;

		m_wavemsg_master = null;
	}
}


//====================================================================
// IiCojCO

// ΰeΖArΙ kCmCϊ
public override void CopyFrom(object src) {
	// Base fields are copied first. The unit fields are copied only when the source is this type
	// or a subclass of it; any other source gets the base copy alone.
	base.CopyFrom(src);

	Type	type = src.GetType();
	if (type.Equals(typeof(AppUnitMasterData)) || type.IsSubclassOf(typeof(AppUnitMasterData))) {
		AppUnitMasterData	casted_src = (AppUnitMasterData)src;

		// y}XryD
		m_bgeff_idstr			= casted_src.GetBgeffIdstr();
		// Copies as many voices as the source holds into an array that is always VOICE_NUM_MAX
		// long, so both arrays must keep the same length.
		for (int i = 0 ; i < casted_src.GetVoices().Length ; i++) {
			string	voice		= casted_src.GetVoices()[i];
			m_voices[i]			= voice;
		}
		m_rarity				= casted_src.GetRarity();
		m_actor_id				= casted_src.GetActorId();
		m_lvexp_type			= casted_src.GetLvexpType();
		m_avail_level_max		= casted_src.GetAvailLevelMax();
		m_growth_type			= casted_src.GetGrowthType();
		m_growth_sell_type		= casted_src.GetGrowthSellType();
		m_addnumeff_id			= casted_src.GetAddnumeffId();
		m_base_exp_next			= casted_src.GetBaseExpNext();
		m_base_gold_next		= casted_src.GetBaseGoldNext();
		m_base_atk				= casted_src.GetBaseAtk();
		m_base_gold_sell		= casted_src.GetBaseGoldSell();
		m_base_exp_sell			= casted_src.GetBaseExpSell();
		m_max_exp_next			= casted_src.GetMaxExpNext();
		m_max_gold_next			= casted_src.GetMaxGoldNext();
		m_max_atk				= casted_src.GetMaxAtk();
		m_max_gold_sell			= casted_src.GetMaxGoldSell();
		m_max_exp_sell			= casted_src.GetMaxExpSell();
		m_personal				= casted_src.GetPersonal();
		// Each list is cleared and then refilled element by element, so this record never shares a
		// list instance with the source.
		m_cap_ability_num_maxs.Clear();
		foreach(int num in casted_src.GetCapAbilityNumMaxs()) {
			m_cap_ability_num_maxs.Add(num);
		}

		m_fav_dishgenres.Clear();
		foreach(int dishgenre_id in casted_src.GetFavDishgenres()) {
			m_fav_dishgenres.Add(dishgenre_id);
		}

		m_fav_dishs.Clear();
		foreach(int dish_id in casted_src.GetFavDishs()) {
			m_fav_dishs.Add(dish_id);
		}

		m_fav_foods.Clear();
		foreach(int food_id in casted_src.GetFavFoods()) {
			m_fav_foods.Add(food_id);
		}

		m_skill_ids.Clear();
		foreach(int skill_id in casted_src.GetSkillIds()) {
			m_skill_ids.Add(skill_id);
		}

		m_toability_lottery_ids.Clear();
		foreach(int toability_lottery_id in casted_src.GetToabilityLotteryIds()) {
			m_toability_lottery_ids.Add(toability_lottery_id);
		}

		m_to_ability_ids.Clear();
		foreach(int to_ability_id in casted_src.GetToAbilityIds()) {
			m_to_ability_ids.Add(to_ability_id);
		}

		// Each cap entry is copied into a new AppUnitCapMasterData, so changing the copy's caps
		// leaves the source's caps unchanged.
		m_cap_list.Clear();
		foreach(AppUnitCapMasterData cap in casted_src.GetCapList()) {
			AppUnitCapMasterData	temp = new AppUnitCapMasterData();
			temp.CopyFrom(cap);
			m_cap_list.Add(temp);
		}
	}
}

// json f[^ π  Ά«
public override aeJson.aeJsonData SerializeToJson() {
	// The base fields are written first. The unit fields are added to the same json object.
	aeJson.aeJsonData	json = base.SerializeToJson();

	System.Collections.Generic.List<int>	list_temp_cap_ability_num_maxs		= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_fav_dishgenres			= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_fav_dishs					= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_fav_foods					= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_skill_ids					= new System.Collections.Generic.List<int>();

	// ΆήIΘ±Ζ
	AppDataUtil.SetStringValue(json, "bgeff_idstr", m_bgeff_idstr);
	AppDataUtil.SetStringValueArr(json, "voice", m_voices, AppDataConst.eRefkeyMode.Normal);
	AppDataUtil.SetIntValue(json, "rarity", m_rarity);
	AppDataUtil.SetIntValue(json, "actor_id", m_actor_id);
	AppDataUtil.SetIntValue(json, "lvexp_type", m_lvexp_type);
	AppDataUtil.SetIntValue(json, "avail_level_max", m_avail_level_max);
	AppDataUtil.SetIntValue(json, "growth_type", m_growth_type);
	AppDataUtil.SetIntValue(json, "growth_sell_type", m_growth_sell_type);
	AppDataUtil.SetIntValue(json, "addnumeff_id", m_addnumeff_id);
	AppDataUtil.SetIntValue(json, "base_exp_next", m_base_exp_next);
	AppDataUtil.SetIntValue(json, "base_gold_next", m_base_gold_next);
	AppDataUtil.SetIntValue(json, "base_atk", m_base_atk);
	AppDataUtil.SetIntValue(json, "base_gold_sell", m_base_gold_sell);
	AppDataUtil.SetIntValue(json, "base_exp_sell", m_base_exp_sell);
	AppDataUtil.SetIntValue(json, "max_exp_next", m_max_exp_next);
	AppDataUtil.SetIntValue(json, "max_gold_next", m_max_gold_next);
	AppDataUtil.SetIntValue(json, "max_atk", m_max_atk);
	AppDataUtil.SetIntValue(json, "max_gold_sell", m_max_gold_sell);
	AppDataUtil.SetIntValue(json, "max_exp_sell", m_max_exp_sell);
	AppDataUtil.SetIntValue(json, "personal", m_personal);
	list_temp_cap_ability_num_maxs.Clear();
	int		count_cap_ability_num_maxs = 0;
	foreach(int num in m_cap_ability_num_maxs) {
		list_temp_cap_ability_num_maxs.Add(num);
		count_cap_ability_num_maxs++;
	}
	// Pads the list with zeros up to LIMIT_BREAK_NUM_MAX_PLUS1 entries. For example, 5 stored
	// values produce 5 values followed by 16 zeros, 21 in total. A list already longer than 21 is
	// written in full.
	for (; count_cap_ability_num_maxs < LIMIT_BREAK_NUM_MAX_PLUS1 ; count_cap_ability_num_maxs++) {
		list_temp_cap_ability_num_maxs.Add(0);
	}
	AppDataUtil.SetIntValues(json, "cap_ability_num_max", list_temp_cap_ability_num_maxs, AppDataConst.eRefkeyMode.Normal);
	list_temp_fav_dishgenres.Clear();
	int		count_fav_dishgenres = 0;
	foreach(int dishgenre_id in m_fav_dishgenres) {
		list_temp_fav_dishgenres.Add(dishgenre_id);
		count_fav_dishgenres++;
	}
	// Pads to FAV_NUM_MAX with zeros. On load, zeros are dropped again, so padding does not add
	// favourites.
	for (; count_fav_dishgenres < FAV_NUM_MAX ; count_fav_dishgenres++) {
		list_temp_fav_dishgenres.Add(0);
	}
	AppDataUtil.SetIntValues(json, "fav_dishgenre", list_temp_fav_dishgenres, AppDataConst.eRefkeyMode.Normal);
	list_temp_fav_dishs.Clear();
	int		count_fav_dishs = 0;
	foreach(int dish_id in m_fav_dishs) {
		list_temp_fav_dishs.Add(dish_id);
		count_fav_dishs++;
	}
	for (; count_fav_dishs < FAV_NUM_MAX ; count_fav_dishs++) {
		list_temp_fav_dishs.Add(0);
	}
	AppDataUtil.SetIntValues(json, "fav_dish", list_temp_fav_dishs, AppDataConst.eRefkeyMode.Normal);
	list_temp_fav_foods.Clear();
	int		count_fav_foods = 0;
	foreach(int food_id in m_fav_foods) {
		list_temp_fav_foods.Add(food_id);
		count_fav_foods++;
	}
	for (; count_fav_foods < FAV_NUM_MAX ; count_fav_foods++) {
		list_temp_fav_foods.Add(0);
	}
	AppDataUtil.SetIntValues(json, "fav_food", list_temp_fav_foods, AppDataConst.eRefkeyMode.Normal);
	list_temp_skill_ids.Clear();
	int		count_skill_ids = 0;
	foreach(int skill_id in m_skill_ids) {
		list_temp_skill_ids.Add(skill_id);
		count_skill_ids++;
	}
	// Pads to SKILL_NUM_MAX, so an empty skill list is written as a single 0.
	for (; count_skill_ids < SKILL_NUM_MAX ; count_skill_ids++) {
		list_temp_skill_ids.Add(0);
	}
	AppDataUtil.SetIntValues(json, "skill_id", list_temp_skill_ids,AppDataConst.eRefkeyMode.Normal);
	// These two lists are written exactly as held, with no padding.
	AppDataUtil.SetIntValues(json, "toability_lottery_id", m_toability_lottery_ids, AppDataConst.eRefkeyMode.Normal);
	AppDataUtil.SetIntValues(json, "to_ability_id", m_to_ability_ids, AppDataConst.eRefkeyMode.Normal);

	// Each cap entry is written through its own SerializeToJson into a json array.
	aeJson.aeJsonData	data_array		= aeJson.aeJsonData.NewArrayJsonData();

	foreach(AppUnitCapMasterData cap in m_cap_list) {
		data_array.Add(cap.SerializeToJson());
	}
	AppDataUtil.SetJsonValue(json, "cap", data_array);

	return json;
}

// json f[^ π êΆ·«
public override void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists) {
	// The base fields are read first. must_exists is passed on to the required fields, and the
	// optional fields use eMustExists.False.
	base.UnserializeFrom(src_data, must_exists);

	System.Collections.Generic.List<int>	list_temp_cap_ability_num_maxs		= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_fav_dishgenres			= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_fav_dishs					= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_fav_foods					= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_skill_ids					= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_toability_lottery_ids		= new System.Collections.Generic.List<int>();
	System.Collections.Generic.List<int>	list_temp_to_ability_ids			= new System.Collections.Generic.List<int>();
	
	// ΗέyΐtaC΅Θ ±Ζ z
	m_bgeff_idstr		= AppDataUtil.GetStringValue(src_data, "bgeff_idstr", AppDataConst.eMustExists.False);
	AppDataUtil.GetStringValueArr(m_voices, src_data, "voice", VOICE_NUM_MAX, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
	m_rarity			= AppDataUtil.GetIntValue(src_data, "rarity", must_exists);
	m_actor_id			= AppDataUtil.GetIntValue(src_data, "actor_id", must_exists);
	m_lvexp_type		= AppDataUtil.GetIntValue(src_data, "lvexp_type", must_exists);
	m_avail_level_max	= AppDataUtil.GetIntValue(src_data, "avail_level_max", must_exists);
	m_growth_type		= AppDataUtil.GetIntValue(src_data, "growth_type", must_exists);
	m_growth_sell_type	= AppDataUtil.GetIntValue(src_data, "growth_sell_type", must_exists);
	m_addnumeff_id		= AppDataUtil.GetIntValue(src_data, "addnumeff_id", must_exists);
	m_base_exp_next		= AppDataUtil.GetIntValue(src_data, "base_exp_next", must_exists);
	m_base_gold_next	= AppDataUtil.GetIntValue(src_data, "base_gold_next", must_exists);
	m_base_atk			= AppDataUtil.GetIntValue(src_data, "base_atk", must_exists);
	m_base_gold_sell	= AppDataUtil.GetIntValue(src_data, "base_gold_sell", must_exists);
	m_base_exp_sell		= AppDataUtil.GetIntValue(src_data, "base_exp_sell", must_exists);
	m_max_exp_next		= AppDataUtil.GetIntValue(src_data, "max_exp_next", must_exists);
	m_max_gold_next		= AppDataUtil.GetIntValue(src_data, "max_gold_next", must_exists);
	m_max_atk			= AppDataUtil.GetIntValue(src_data, "max_atk", must_exists);
	m_max_gold_sell		= AppDataUtil.GetIntValue(src_data, "max_gold_sell", must_exists);
	m_max_exp_sell		= AppDataUtil.GetIntValue(src_data, "max_exp_sell", must_exists);
	m_personal			= AppDataUtil.GetIntValue(src_data, "personal", must_exists);
	// The limit-break caps are kept as read, zeros included, so their positions stay fixed.
	AppDataUtil.GetIntValues(list_temp_cap_ability_num_maxs, src_data, "cap_ability_num_max", LIMIT_BREAK_NUM_MAX_PLUS1, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
	m_cap_ability_num_maxs.Clear();
	foreach(int num in list_temp_cap_ability_num_maxs) {
		m_cap_ability_num_maxs.Add(num);
	}
	// All three favourite lists share one budget of FAV_NUM_MAX. Each kept id lowers the limit for
	// the lists read after it. For example, 3 genres leave 9 slots for dishes, and 4 dishes then
	// leave 5 for foods.
	int		work_fav_num_max = FAV_NUM_MAX;
	AppDataUtil.GetIntValues(list_temp_fav_dishgenres, src_data, "fav_dishgenre", work_fav_num_max, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
	m_fav_dishgenres.Clear();
	foreach(int dishgenre_id in list_temp_fav_dishgenres) {
		// Only ids above zero are kept and counted, so zero padding from serialization does not
		// use up the budget.
		if (dishgenre_id > 0) {
			m_fav_dishgenres.Add(dishgenre_id);

			work_fav_num_max--;
		}
	}
	AppDataUtil.GetIntValues(list_temp_fav_dishs, src_data, "fav_dish", work_fav_num_max, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
	m_fav_dishs.Clear();
	foreach(int dish_id in list_temp_fav_dishs) {
		if (dish_id > 0) {
			m_fav_dishs.Add(dish_id);

			work_fav_num_max--;
		}
	}
	AppDataUtil.GetIntValues(list_temp_fav_foods, src_data, "fav_food", work_fav_num_max, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
	m_fav_foods.Clear();
	foreach(int food_id in list_temp_fav_foods) {
		if (food_id > 0) {
			m_fav_foods.Add(food_id);

			work_fav_num_max--;
		}
	}
	// At most SKILL_NUM_MAX skill ids are read. Non-positive ids are dropped, so the list may end
	// up empty.
	AppDataUtil.GetIntValues(list_temp_skill_ids, src_data, "skill_id", SKILL_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);
	m_skill_ids.Clear();
	foreach(int skill_id in list_temp_skill_ids) {
		if (skill_id > 0) {
			m_skill_ids.Add(skill_id);
		}
	}
	// Lottery ids keep their zeros, so their positions match the cap slots.
	AppDataUtil.GetIntValues(list_temp_toability_lottery_ids, src_data, "toability_lottery_id", LIMIT_BREAK_NUM_MAX_PLUS1, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
	m_toability_lottery_ids.Clear();
	foreach(int toability_lottery_id in list_temp_toability_lottery_ids) {
		m_toability_lottery_ids.Add(toability_lottery_id);
	}
	// Reads at most 5 ids and drops non-positive ones.
	AppDataUtil.GetIntValues(list_temp_to_ability_ids, src_data, "to_ability_id", 5, must_exists, AppDataConst.eRefkeyMode.Normal);
	m_to_ability_ids.Clear();
	foreach(int to_ability_id in list_temp_to_ability_ids) {
		if (to_ability_id > 0) {
			m_to_ability_ids.Add(to_ability_id);
		}
	}
	// The cap list is replaced only when "cap" is present. If it is absent and must_exists is
	// True, the list is emptied. In every other case the previous entries stay.
	aeJson.aeJsonData	data_array		= AppDataUtil.GetJsonValue(src_data, "cap", must_exists);
	if (data_array != null) {
		m_cap_list.Clear();
		for (int i = 0 ; i < AppDataUtil.GetSafeCount(data_array) ; i++) {
			//_ cXvΰ ^ΙWJΊΈgp΅j
			AppUnitCapMasterData	temp = new AppUnitCapMasterData();
			// Each array element is loaded into a new cap object using the same must_exists rule.
			temp.UnserializeFrom(data_array[i], must_exists);

			m_cap_list.Add(temp);
		}
	} else if (must_exists == AppDataConst.eMustExists.True) {
		m_cap_list.Clear();
	}
}


//====================================================================
// Getter / Setter

// y}XryD
/** o^ ^ΜηΎ  vCoΦAwiID !
 *	@return	o^ ^Μ
 */
public string GetBgeffIdstr() {
	return m_bgeff_idstr;
}
/** o^ ^ΜέθiIdstr = BG_ID !
 *	@param	IN  bgeff_idstr				o^ ^Μ
 */
public void SetBgeffIdstr(string bgeff_idstr) {
	m_bgeff_idstr = bgeff_idstr;
}

/** {CX Μηΐ½ ζΎ !
 *	@return	{CXΜηΐ½
 */
public string[] GetVoices() {
	// Returns the live array, so writes through it change this record.
	return m_voices;
}
/** {CXiding}EJnΜyюe° ζΎ !
 *	@return	{CXiding}EJnΜyюe°
 */
public string GetVoiceTurnStart() {
	// The voice getters index fixed slots 0 to 3 of an array that always has VOICE_NUM_MAX
	// entries.
	return m_voices[VOICE_TURN_START];
}
/** {CXiding}EIΉΜyюe° ζΎ !
 *	@return	{CXiding}EIΉΜyюe°
 */
public string GetVoiceBattleEnd() {
	return m_voices[VOICE_BATTLE_END];
}
/** {CXiMjEe° ζΎ !
 *	@return	{CXiMjEe°
 */
public string GetVoiceGet() {
	return m_voices[VOICE_GET];
}
/** {CXiή jEe° ζΎ !
 *	@return	{CXiή jEe°
 */
public string GetVoiceDetail() {
	return m_voices[VOICE_DETAIL];
}

/** AΊ ζΎ !
 *	@return	AΊ
 */
public int GetRarity() {
	return m_rarity;
}
/** AΊ έθ !
 *	@param	IN  rarity				AΊ
 */
public void SetRarity(int rarity) {
	m_rarity = rarity;
}

/** AN^[ID ζΎ !
 *	@return	AN^[ID
 */
public int GetActorId() {
	return m_actor_id;
}
/** AN^[ID έθ !
 *	@param	IN  actor_id			AN^[ID
 */
public void SetActorId(int actor_id) {
	m_actor_id = actor_id;
}

/** xoίΜ^Cv ζΎ !
 *	@return	xoίΜ^Cv
 */
public int GetLvexpType() {
	return m_lvexp_type;
}
/** xoίΜX^[ŵ½f[^ζΎ !
 *	@return	xoίΜX^[ŵ½f[^
 */
public AppLvexpMasterData QueryLvexpMasterData() {
	// The key is stored before the lookup, so InnerClearCacheData can always release what this
	// call registered. Later calls return the cached object without looking it up again.
	if (m_forquery_lvexp_master == null) {
		// NAΙ ^ Ρf[^₯j & LK»
		AppLvexpMasterData	temp_oj = new AppLvexpMasterData();
		temp_oj.SetId(m_lvexp_type);
		string	cache_identifier = temp_oj.GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
		m_forquery_lvexp_master	= cache_identifier;

		// LtbVα έ·ζΙ`FbNA±ΕAήv·f[^aYΚƫήBmE]lsKv ΒtBA
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		// An existing cache entry is grabbed. Otherwise the record is loaded and stored under the
		// key, so each call registers this record once under that key.
		if (cdm.IsExists(cache_identifier)) {
			// ―Έλ Ώ°Μ Ά¬·ι΅ ³
			m_lvexp_master = (AppLvexpMasterData)cdm.GrabObject(cache_identifier);
		} else {
			// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
			m_lvexp_master = AppDataUtil.QueryLvexpMasterData(m_lvexp_type);
			cdm.StoreObject(cache_identifier, m_lvexp_master);
		}
	}

	return m_lvexp_master;
}
/** xoίΜ^Cv έθ !
 *	@param	IN  lvexp_type			xoίΜ^Cv
 */
public void SetLvexpType(int lvexp_type) {
	// Changing the type does not reload an already queried master. Call ClearCacheData to pick up
	// the new type.
	m_lvexp_type = lvexp_type;

	// τέ΄θ ³f[^j
}

/** LψΕ ζΎ !
 *	@return	LψΕ
 */
public int GetAvailLevelMax() {
	return m_avail_level_max;
}
/** LψΕ έθ !
 *	@param	IN  avail_level_max		LψΕ
 */
public void SetAvailLevelMax(int avail_level_max) {
	m_avail_level_max = avail_level_max;

	// τέ΄θ ³f[^j
}

/** ¬geΜ^Cv ζΎ !
 *	@return	¬geΜ^Cv
 */
public int GetGrowthType() {
	return m_growth_type;
}
/** ¬geΜX^[ŵ½f[^ζΎ !
 *	@return	¬geΜX^[ŵ½f[^
 */
public AppGrowthMasterData QueryGrowthMasterData() {
	// Same caching scheme as the level-exp master, keyed by the growth type.
	if (m_forquery_growth_master == null) {
		// NAΙ ^ Ρf[^₯j & LK»
		AppGrowthMasterData	temp_oj = new AppGrowthMasterData();
		temp_oj.SetId(m_growth_type);
		string	cache_identifier = temp_oj.GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
		m_forquery_growth_master = cache_identifier;

		// LtbVα έ·ζΙ`FbNA±ΕAήv·f[^aYΚƫήBmE]lsKv ΒtBA
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		if (cdm.IsExists(cache_identifier)) {
			// ―Έλ Ώ°Μ Ά¬·ι΅ ³
			m_growth_master = (AppGrowthMasterData)cdm.GrabObject(cache_identifier);
		} else {
			// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
			m_growth_master = AppDataUtil.QueryGrowthMasterData(m_growth_type);
			cdm.StoreObject(cache_identifier, m_growth_master);
		}
	}

	return m_growth_master;
}
/** ¬geΜ^Cv έθ !
 *	@param	IN  growth_type			¬geΜ^Cv
 */
public void SetGrowthType(int growth_type) {
	m_growth_type = growth_type;

	// τέ΄θ ³f[^j
}

/** PΚ ^Cv ζΎ !
 *	@return	PΚ ^Cv
 */
public int GetGrowthSellType() {
	return m_growth_sell_type;
}
/** PΚ Μ¬geΜX^[ŵ½f[^ζΎ !
 *	@return	PΚ Μ¬geΜX^[ŵ½f[^
 */
public AppGrowthMasterData QueryGrowthSellMasterData() {
	// Uses the same growth master class as QueryGrowthMasterData, keyed by the sell type. If both
	// types are equal, the two share one cache key.
	if (m_forquery_growth_sell_master == null) {
		// NAΙ ^ Ρf[^₯j & LK»
		AppGrowthMasterData	temp_oj = new AppGrowthMasterData();
		temp_oj.SetId(m_growth_sell_type);
		string	cache_identifier = temp_oj.GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
		m_forquery_growth_sell_master = cache_identifier;

		// LtbVα έ·ζΙ`FbNA±ΕAήv·f[^aYΚƫήBmE]lsKv ΒtBA
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		if (cdm.IsExists(cache_identifier)) {
			// ―Έλ Ώ°Μ Ά¬·ι΅ ³
			m_growth_sell_master = (AppGrowthMasterData)cdm.GrabObject(cache_identifier);
		} else {
			// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
			m_growth_sell_master = AppDataUtil.QueryGrowthMasterData(m_growth_sell_type);
			cdm.StoreObject(cache_identifier, m_growth_sell_master);
		}
	}

	return m_growth_sell_master;
}
/** PΚ ^Cv έθ !
 *	@param	IN  growth_sell_type	PΚ ^Cv
 */
public void SetGrowthSellType(int growth_sell_type) {
	m_growth_sell_type = growth_sell_type;

	// τέ΄θ ³f[^j
}

/**  ixg ID ζΎ !
 *	@return	 ixg ID
 */
public int GetAddnumeffId() {
	return m_addnumeff_id;
}
/**  ixg ID έθ !
 *	@param	IN  addnumeff_id		 ixg ID
 */
public void SetAddnumeffId(int addnumeff_id) {
	m_addnumeff_id = addnumeff_id;
}

/** 0ͺG[¦iήeό! ζΎ !
 *	@return	0ͺG[¦iήeό!
 */
public System.Collections.Generic.List<int> GetCapAbilityNumMaxs() {
	return m_cap_ability_num_maxs;
}

/** ξ{oL ζΎ !
 *	@return	ξ{oL
 */
public int GetBaseExpNext() {
	return m_base_exp_next;
}
/** ξ{oL έθ !
 *	@param	IN  base_exp_next		ξ{oL
 */
public void SetBaseExpNext(int base_exp_next) {
	m_base_exp_next = base_exp_next;

	// τέ΄θ ³f[^j
}

/** ξ{AhoR ζΎ !
 *	@return	ξ{AhoR
 */
public int GetBaseGoldNext() {
	return m_base_gold_next;
}
/** ξ{AhoR έθ !
 *	@param	IN  base_gold_next		ξ{AhoR
 */
public void SetBaseGoldNext(int base_gold_next) {
	m_base_gold_next = base_gold_next;

	// τέ΄θ ³f[^j
}

/** ξ{U¬ ζΎ !
 *	@return	ξ{U¬
 */
public int GetBaseAtk() {
	return m_base_atk;
}
/** ξ{U¬ έθ !
 *	@param	IN  base_atk			ξ{U¬
 */
public void SetBaseAtk(int base_atk) {
	m_base_atk = base_atk;

	// τέ΄θ ³f[^j
}

/** ξ{Anp ζΎ !
 *	@return	ξ{Anp
 */
public int GetBaseGoldSell() {
	return m_base_gold_sell;
}
/** ξ{Anp έθ !
 *	@param	IN  base_gold_sell		ξ{Anp
 */
public void SetBaseGoldSell(int base_gold_sell) {
	m_base_gold_sell = base_gold_sell;

	// τέ΄θ ³f[^j
}

/** ξ{Anp ζΎ !
 *	@return	ξ{Anp
 */
public int GetBaseExpSell() {
	return m_base_exp_sell;
}
/** ξ{Anp έθ !
 *	@param	IN  base_exp_sell		ξ{Anp
 */
public void SetBaseExpSell(int base_exp_sell) {
	m_base_exp_sell = base_exp_sell;

	// τέ΄θ ³f[^j
}

/** «փoL ζΎ !
 *	@return	«փoL
 */
public int GetMaxExpNext() {
	return m_max_exp_next;
}
/** «փoL έθ !
 *	@param	IN  max_exp_next		«փoL
 */
public void SetMaxExpNext(int max_exp_next) {
	m_max_exp_next = max_exp_next;

	// τέ΄θ ³f[^j
}

/** «փoL ζΎ !
 *	@return	«փoL
 */
public int GetMaxGoldNext() {
	return m_max_gold_next;
}
/** «փoL έθ !
 *	@param	IN  max_gold_next		«փoL
 */
public void SetMaxGoldNext(int max_gold_next) {
	m_max_gold_next = max_gold_next;

	// τέ΄θ ³f[^j
}

/** ιW ζΎ !
 *	@return	ιW
 */
public int GetMaxAtk() {
	return m_max_atk;
}
/** ιW έθ !
 *	@param	IN  max_atk				ιW
 */
public void SetMaxAtk(int max_atk) {
	m_max_atk = max_atk;

	// τέ΄θ ³f[^j
}

/** փAnp ζΎ !
 *	@return	փAnp
 */
public int GetMaxGoldSell() {
	return m_max_gold_sell;
}
/** փAnp έθ !
 *	@param	IN  max_gold_sell		փAnp
 */
public void SetMaxGoldSell(int max_gold_sell) {
	m_max_gold_sell = max_gold_sell;

	// τέ΄θ ³f[^j
}

/** փAnp ζΎ !
 *	@return	փAnp
 */
public int GetMaxExpSell() {
	return m_max_exp_sell;
}
/** փAnp έθ !
 *	@param	IN  max_exp_sell		փAnp
 */
public void SetMaxExpSell(int max_exp_sell) {
	m_max_exp_sell = max_exp_sell;

	// τέ΄θ ³f[^j
}

/** KEXLbv ID ζΎ !
 *	@return	KEXLbv ID
 */
public int GetPersonal() {
	return m_personal;
}
/** AN^[} KEXLbv ŵ½f[^ζΎ !
 *	@return	AN^[} KEXLbv ŵ½f[^
 */
public AppSkillMasterData QueryPersonalSkillMasterData() {
	// Keyed by m_personal through the skill master's cache identifier.
	if (m_forquery_personal_skill_master == null) {
		// NAΙ ^ Ρf[^₯j & LK»
		AppSkillMasterData	temp_oj = new AppSkillMasterData();
		temp_oj.SetId(m_personal);
		string	cache_identifier = temp_oj.GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
		m_forquery_personal_skill_master = cache_identifier;

		// LtbVα έ·ζΙ`FbNA±ΕAήv·f[^aYΚƫήBmE]lsKv ΒtBA
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		if (cdm.IsExists(cache_identifier)) {
			// ―Έλ Ώ°Μ Ά¬·ι΅ ³
			m_personal_skill_master = (AppSkillMasterData)cdm.GrabObject(cache_identifier);
		} else {
			// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
			m_personal_skill_master = AppDataUtil.QuerySkillMasterData(m_personal);
			cdm.StoreObject(cache_identifier, m_personal_skill_master);
		}
	}

	return m_personal_skill_master;
}
/** KEXLbv ID έθ !
 *	@param	IN  personal			KEXLbv ID
 */
public void SetPersonal(int personal) {
	m_personal = personal;

	// τέ΄θ ³f[^j
}

/** DIXΚID* 12 ζΎ !
 *	@return	DIXΚID* 12
 */
public System.Collections.Generic.List<int> GetFavDishgenres() {
	// Returns the live list. Callers that modify it change this record.
	return m_fav_dishgenres;
}
/** DIXΚID* 12 έθ !
 *	@param	IN  fav_dishgenres		DIXΚID* 12
 */
public void SetFavDishgenres(System.Collections.Generic.List<int> fav_dishgenres) {
	// Stores the given list instance itself, not a copy.
	m_fav_dishgenres = fav_dishgenres;
}
/** DIXΚID* 12 ζΎ !
 *	@return	DIXΚID* 12
 */
public System.Collections.Generic.List<int> GetFavDishs() {
	return m_fav_dishs;
}
/** KΚDIX ŵ½f[^ΈζΎ iIrWiCij !
 *	@return	KΚDIX ŵ½f[^Έ
 */
public System.Collections.Generic.List<AppDishMasterData> QueryFavDishMasterDataList() {
	// The ids are looked up in m_fav_dishs order. A failed lookup leaves a null in the returned
	// list at that position.
	if (m_forquery_dish_master_list == null) {
		// }X^f[^Μ ΐ½i[p Ζ
		m_dish_master_list = new System.Collections.Generic.List<AppDishMasterData>();
		foreach(int id in m_fav_dishs) {
			AppDishMasterData	temp = AppDataUtil.QueryDishMasterData(id);
			m_dish_master_list.Add(temp);
		}

		// LtbV f[^΅ΔA₯j & LK»
		m_forquery_dish_master_list = new System.Collections.Generic.List<string>();
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		foreach(AppDishMasterData temp_oj in m_dish_master_list) {
			// Null entries get no cache key, so the key list can be shorter than the returned
			// list.
			if (temp_oj != null) {
				string	cache_identifier_temp = temp_oj.GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
				m_forquery_dish_master_list.Add(cache_identifier_temp);

				if (cdm.IsExists(cache_identifier_temp)) {
					// ―Έλ Ώ°Μ Ά¬·ι΅ ³
					cdm.GrabObject(cache_identifier_temp);
				} else {
					// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
					cdm.StoreObject(cache_identifier_temp, temp_oj);
				}
			}
		}
	}

	return m_dish_master_list;
}
/** DIXΚ ID* AppFoodMasterData  19 * 12 ζΎ !
 *	@return	DIXΚ ID* AppFoodMasterData  19 * 12
 */
public System.Collections.Generic.List<int> GetFavFoods() {
	return m_fav_foods;
}
/** KΚDIXΚ ŵ½f[^ΈζΎ iIrWiCij !
 *	@return	KΚDIXΚ ŵ½f[^Έ
 */
public System.Collections.Generic.List<AppFoodMasterData> QueryFavFoodMasterDataList() {
	// Same scheme as the dish list. A food id that is not found leaves a null entry and registers
	// no key.
	if (m_forquery_food_master_list == null) {
		// }X^f[^Μ ΐ½i[p Ζ
		m_food_master_list = new System.Collections.Generic.List<AppFoodMasterData>();
		foreach(int id in m_fav_foods) {
			AppFoodMasterData	temp = AppDataUtil.QueryFoodMasterData(id);
			m_food_master_list.Add(temp);
		}

		// LtbV f[^΅ΔA₯j & LK»
		m_forquery_food_master_list = new System.Collections.Generic.List<string>();
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		foreach(AppFoodMasterData temp_oj in m_food_master_list) {
			if (temp_oj != null) {
				string	cache_identifier_temp = temp_oj.GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
				m_forquery_food_master_list.Add(cache_identifier_temp);

				if (cdm.IsExists(cache_identifier_temp)) {
					// ―Έλ Ώ°Μ Ά¬·ι΅ ³
					cdm.GrabObject(cache_identifier_temp);
				} else {
					// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
					cdm.StoreObject(cache_identifier_temp, temp_oj);
				}
			}
		}
	}

	return m_food_master_list;
}

/** KEXLbv ID* AppSkillMasterData  1 * 12 ζΎ !
 *	@return	KEXLbv ID* AppSkillMasterData  1 * 12
 */
public System.Collections.Generic.List<int> GetSkillIds() {
	return m_skill_ids;
}
/** KEXLbv ŵ½f[^ΈζΎ  Iv·ιΖ Big Index ΔΞα·έΔΐΙή·j !
 *	@param	IN  override_skill_id	όΞ΅½XLbv ID
 *	@return	KEXLbv ŵ½f[^Έ
 */
public System.Collections.Generic.List<AppSkillMasterData> QuerySkillMasterDataList(int override_skill_id = 0) {
	// The list is built once for each override_skill_id. A call with another override drops the
	// list built for the old one and builds it again.
	if (m_forquery_skill_master_list != null && m_skill_master_override_id != override_skill_id) {
		foreach(string key in m_forquery_skill_master_list) {
			AppCacheDataManager.GetInstance().DropObject(key);
		}
		m_forquery_skill_master_list = null;
	}
	if (m_forquery_skill_master_list == null) {
		m_skill_master_override_id = override_skill_id;
		// }X^f[^Μ ΐ½i[p Ζ
		m_skill_master_list = new System.Collections.Generic.List<AppSkillMasterData>();
		int	skill_index = 0;
		foreach(int id in m_skill_ids) {
			AppSkillMasterData	temp;
			// A positive override replaces only the first skill id. The remaining ids are looked
			// up as stored.
			if ((skill_index == 0) && (override_skill_id > 0)) {
				// ind· L; IN xΩ[h
				temp = AppDataUtil.QuerySkillMasterData(override_skill_id);
			} else {
				temp = AppDataUtil.QuerySkillMasterData(id);
			}
			// Skills that are not found are left out, so positions can shift relative to
			// m_skill_ids.
			if (temp != null) {
				m_skill_master_list.Add(temp);
			}
			skill_index++;
		}
		// With no skill ids, a positive override is added as the only skill.
		if ((skill_index == 0) && (override_skill_id > 0)) {
			// ind· ³[h
			AppSkillMasterData	temp = AppDataUtil.QuerySkillMasterData(override_skill_id);
			if (temp != null) {
				m_skill_master_list.Add(temp);
			}
		}

		// LtbV f[^΅ΔA₯j & LK»
		m_forquery_skill_master_list = new System.Collections.Generic.List<string>();
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		foreach(AppSkillMasterData temp_oj in m_skill_master_list) {
			if (temp_oj != null) {
				string	cache_identifier_temp = temp_oj.GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
				m_forquery_skill_master_list.Add(cache_identifier_temp);

				if (cdm.IsExists(cache_identifier_temp)) {
					// ―Έλ Ώ°Μ Ά¬·ι΅ ³
					cdm.GrabObject(cache_identifier_temp);
				} else {
					// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
					cdm.StoreObject(cache_identifier_temp, temp_oj);
				}
			}
		}
	}

	return m_skill_master_list;
}

/**  "Ό" Big ID ζΎ !
 *	@return	 "Ό" Big ID
 */
public System.Collections.Generic.List<int> GetToabilityLotteryIds() {
	return m_toability_lottery_ids;
}

/** g[ŔI RXgAbv  "Ό" G[¦ Li * 5 ζΎ !
 *	@return	g[ŔI RXgAbv  "Ό" G[¦ Li * 5
 */
public System.Collections.Generic.List<int> GetToAbilityIds() {
	return m_to_ability_ids;
}

/** KΚxqf[^ζΎ !
 *	@return	KΚxqf[^ !
 */
public System.Collections.Generic.List<AppUnitCapMasterData> GetCapList() {
	// Returns the live list of cap entries.
	return m_cap_list;
}

/** eLXg Af[^ζΎ !
 *	@return	eLXg Af[^
 */
public AppWavemsgMasterData QueryWavemsgMasterData() {
	if (m_forquery_wavemsg_master == null) {
		// NAΙ ^ Ρf[^₯j & LK»
		string	cache_identifier = "wavemsg_" + GetCacheIdentifier();	//!< CfbNXΙLKzLόπΚέ·E éKvl¬
		m_forquery_wavemsg_master = cache_identifier;

		// LtbVα έ·ζΙ`FbNA±ΕAήv·f[^aYΚƫήBmE]lsKv ΒtBA
		AppCacheDataManager	cdm = AppCacheDataManager.GetInstance();
		if (cdm.IsExists(cache_identifier)) {
			// ―Έλ Ώ°Μ Ά¬·ι΅ ³
			m_wavemsg_master = (AppWavemsgMasterData)cdm.GrabObject(cache_identifier);
		} else {
			// AppDataUtilΙ —Α΅ΔαeB [UΚi ’C£j΅½ * άΕΈ f[^π±±ΙAhE Ώ°U V€Ι ήAh E½S
			System.Collections.Generic.List<AppWavemsgMasterData>	list = AppDataUtil.QueryWavemsgMasterDataList(-1, 1, GetId());
			if (list.Count <= 0) {
				m_wavemsg_master = null;
			} else {
				m_wavemsg_master = list[0];
			}
			if (m_wavemsg_master != null) {
				// The loaded record is given this key as its own identifier, so its
				// GetCacheIdentifier matches the key it is stored under.
				m_wavemsg_master.SetOwCacheIdentifier(cache_identifier);
			}
			cdm.StoreObject(cache_identifier, m_wavemsg_master);
		}
	}

	return m_wavemsg_master;
}
}
