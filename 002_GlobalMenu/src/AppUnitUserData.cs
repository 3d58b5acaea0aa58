/*
 * Holds one owned unit's state and derives its shown stats from master data. Scalar fields and the
 * set-ability list are filled by UnserializeFrom or CopyFrom. ReflectFromMasterData then
 * recomputes the exp and gold thresholds, attack, sell values and ability cap from the unit,
 * level-exp, growth and add-num-effect masters. Each master lookup is lazy: the first getter call
 * resolves it through the shared AppCacheDataManager and records its cache identifier.
 * InnerClearCacheData drops those identifiers and releases the skill user objects built from them;
 * SetAddNum and SetOverrideSkillId trigger such clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/**
 * ユニットユーザーデータ
 */
public class AppUnitUserData : AppUserDataBase {
	/// <summary>
	/// Compared with a skill's effect param type in ReflectFromMasterData; only this type adds to
	/// attack there.
	/// </summary>
	private const int EFFECT_PARAM_TYPE_STATUS_UP_ATK = 301;
	/// <summary>
	/// Value-type code for which the skill's param value is read as a percentage of the attack
	/// computed so far, so a param of 10 on attack 1500 adds 150.
	/// </summary>
	private const int EFFECT_PARAM_VAL_TYPE_RATIO = 102;
	/// <summary>
	/// Value-type code for which the skill's param value is added to attack unchanged.
	/// </summary>
	private const int EFFECT_PARAM_VAL_TYPE_FIXED = 103;
	
	private long m_id;
	private long m_user_id;
	private int m_unit_id;
	private int m_level;
	private int m_exp;
	private int m_add_num;
	private int m_limit_break_num;
	private int m_exp_next;
	private int m_gold_next;
	private int m_atk;
	private int m_gold_sell;
	private int m_exp_sell;
	private int m_ability_num_max;
	private int m_fav_flg;
	/// <summary>
	/// Created once in the constructor. InnerClear passes it to AppDataUtil.SafeDeepClearData, and
	/// CopyFrom clears and refills it; neither replaces it, and only Dispose sets it to null.
	/// </summary>
	private List<AppSetAbilityUserData> m_set_ability_list;
	/// <summary>
	/// Kept in memory only; neither SerializeToJson nor UnserializeFrom touches it.
	/// </summary>
	private bool m_is_attached_deck;
	private int m_cooktheme_id;
	private int m_override_skill_id;
	
	/// <summary>
	/// Each m_forquery_* string is the cache identifier under which the paired master was taken
	/// from or stored into AppCacheDataManager. A non-null value means the lookup has run and must
	/// be matched by a DropObject in InnerClearCacheData.
	/// </summary>
	private string m_forquery_unit_master;
	private AppUnitMasterData m_unit_master;
	private string m_forquery_lvexp_master;
	private AppLvexpMasterData m_lvexp_master;
	private string m_forquery_growth_master;
	private AppGrowthMasterData m_growth_master;
	private string m_forquery_growth_sell_master;
	private AppGrowthMasterData m_growth_sell_master;
	private string m_forquery_personal_skill_master;
	private AppSkillMasterData m_personal_skill_master;
	/// <summary>
	/// Skill user objects are built in this class from master data and the unit's add num. They are
	/// not registered with the cache manager, so InnerClearCacheUserData only calls ClearCacheData
	/// on them and drops the references.
	/// </summary>
	private AppSkillUserData m_personal_skill_user;
	/// <summary>
	/// Holds one identifier per non-null entry of m_skill_master_list, duplicates included, so each
	/// Grab or Store is paired with exactly one drop.
	/// </summary>
	private List<string> m_forquery_skill_master_list;
	private List<AppSkillMasterData> m_skill_master_list;
	private List<AppSkillUserData> m_skill_user_list;
	/// <summary>
	/// Support skills are also present in m_skill_master_list; this list holds the same objects,
	/// not copies.
	/// </summary>
	private List<AppSkillMasterData> m_support_skill_master_list;
	private List<AppSkillUserData> m_support_skill_user_list;
	private List<string> m_forquery_dish_master_list;
	private List<AppDishMasterData> m_dish_master_list;
	private List<string> m_forquery_food_master_list;
	private List<AppFoodMasterData> m_food_master_list;
	private string m_forquery_addnumeff_master;
	private AppAddnumeffMasterData m_addnumeff_master;
	
	/**
	 * インスタンスを初期化します
	 */
	public AppUnitUserData() {
		// Created before InnerClear because InnerClear hands the list to SafeDeepClearData and
		// never creates it.
		m_set_ability_list = new List<AppSetAbilityUserData>();
		InnerClear();
	}
	
	/**
	 * 解放前に呼ばれます
	 */
	public override void Dispose() {
		InnerClear();
		// Nulled after InnerClear has used it; after Dispose, any method that walks the
		// set-ability list would fail.
		m_set_ability_list = null;
		base.Dispose();
	}
	
	/**
	 * メンバを初期化します
	 */
	public override void Clear() {
		base.Clear();
		InnerClear();
	}
	
	/**
	 * このクラスのメンバを初期化します
	 */
	private void InnerClear() {
		m_id = 0;
		m_user_id = 0;
		m_unit_id = 0;
		m_level = 0;
		m_exp = 0;
		m_add_num = 0;
		m_limit_break_num = 0;
		m_exp_next = 0;
		m_gold_next = 0;
		m_atk = 0;
		m_gold_sell = 0;
		m_exp_sell = 0;
		m_ability_num_max = 0;
		m_fav_flg = 0;
		AppDataUtil.SafeDeepClearData(m_set_ability_list);
		m_is_attached_deck = false;
		m_cooktheme_id = 0;
		m_override_skill_id = 0;
		// Cached masters and skill user data depend on the ids just zeroed, so they are released
		// as well.
		InnerClearCacheData();
	}
	
	/**
	 * 内部データを初期化します
	 */
	public override void ClearCacheData() {
		base.ClearCacheData();
		InnerClearCacheData();
	}
	
	/**
	 * このクラスが内部に持っている再配置不能なデータを CacheManager に返却します
	 */
	private void InnerClearCacheData() {
		AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
		
		// Each block drops the identifier recorded by the matching getter and nulls both fields,
		// so the next getter call resolves the master afresh.
		if (m_forquery_unit_master != null) {
			cache_man.DropObject(m_forquery_unit_master);
			m_forquery_unit_master = null;
			m_unit_master = null;
		}
		
		if (m_forquery_lvexp_master != null) {
			cache_man.DropObject(m_forquery_lvexp_master);
			m_forquery_lvexp_master = null;
			m_lvexp_master = null;
		}
		
		if (m_forquery_growth_master != null) {
			cache_man.DropObject(m_forquery_growth_master);
			m_forquery_growth_master = null;
			m_growth_master = null;
		}
		
		if (m_forquery_growth_sell_master != null) {
			cache_man.DropObject(m_forquery_growth_sell_master);
			m_forquery_growth_sell_master = null;
			m_growth_sell_master = null;
		}
		
		if (m_forquery_personal_skill_master != null) {
			cache_man.DropObject(m_forquery_personal_skill_master);
			m_forquery_personal_skill_master = null;
			m_personal_skill_master = null;
		}
		
		// The three skill lists are created together in InnerMakeSkillMasterDataList, so one
		// identifier list guards all of them. They are cleared before being nulled, so a list a
		// caller got from GetSkillMasterDataList or GetSupportSkillMasterDataList is left empty.
		if (m_forquery_skill_master_list != null) {
			foreach (string id in m_forquery_skill_master_list) {
				cache_man.DropObject(id);
			}
			m_forquery_skill_master_list.Clear();
			m_skill_master_list.Clear();
			m_support_skill_master_list.Clear();
			m_forquery_skill_master_list = null;
			m_skill_master_list = null;
			m_support_skill_master_list = null;
		}
		
		if (m_forquery_dish_master_list != null) {
			foreach (string id in m_forquery_dish_master_list) {
				cache_man.DropObject(id);
			}
			m_forquery_dish_master_list.Clear();
			m_dish_master_list.Clear();
			m_forquery_dish_master_list = null;
			m_dish_master_list = null;
		}
		
		if (m_forquery_food_master_list != null) {
			foreach (string id in m_forquery_food_master_list) {
				cache_man.DropObject(id);
			}
			m_forquery_food_master_list.Clear();
			m_food_master_list.Clear();
			m_forquery_food_master_list = null;
			m_food_master_list = null;
		}
		
		if (m_forquery_addnumeff_master != null) {
			cache_man.DropObject(m_forquery_addnumeff_master);
			m_forquery_addnumeff_master = null;
			m_addnumeff_master = null;
		}
		
		// Skill user data was built from the masters just released, so it is discarded with them.
		InnerClearCacheUserData();
	}
	
	/**
	 * ユーザデータをもとにして作成した内容データを削除します
	 */
	public void ClearCacheUserData() {
		// Public entry for changes that affect only the built skill user data, such as SetAddNum;
		// master lookups stay in place.
		InnerClearCacheUserData();
	}
	
	/**
	 * ユーザデータをもとにして作成した内容データを削除します
	 */
	private void InnerClearCacheUserData() {
		if (m_personal_skill_user != null) {
			m_personal_skill_user.ClearCacheData();
			m_personal_skill_user = null;
		}
		
		// m_skill_user_list also contains the support skill objects, so those receive
		// ClearCacheData from both this loop and the next.
		if (m_skill_user_list != null) {
			foreach (AppSkillUserData user in m_skill_user_list) {
				user.ClearCacheData();
			}
			m_skill_user_list.Clear();
			m_skill_user_list = null;
		}
		
		if (m_support_skill_user_list != null) {
			foreach (AppSkillUserData user in m_support_skill_user_list) {
				user.ClearCacheData();
			}
			m_support_skill_user_list.Clear();
			m_support_skill_user_list = null;
		}
	}
	
	/**
	 * 別のインスタンスからディープコピーを行います
	 *
	 * @param src 設定元となるインスタンス
	 */
	public override void CopyFrom(System.Object src) {
		// Copies base state first, then the scalar fields, then a fresh copy of each set ability.
		// If src is not an AppUnitUserData, only the base copy happens.
		base.CopyFrom(src);
		
		CopyFromWithoutRelateClass(src);
		
		Type type = src.GetType();
		if (type.Equals(typeof(AppUnitUserData)) || type.IsSubclassOf(typeof(AppUnitUserData))) {
			AppUnitUserData data = (AppUnitUserData)src;
			
			m_set_ability_list.Clear();
			foreach (AppSetAbilityUserData ability in data.GetSetAbilityList()) {
				// Each entry is copied into a new object so the two units never share set-ability
				// instances.
				AppSetAbilityUserData copy_data = new AppSetAbilityUserData();
				copy_data.CopyFrom(ability);
				m_set_ability_list.Add(copy_data);
			}
		}
	}
	
	/**
	 * 別のインスタンスからディープコピーを行います ただし 所有参照先には null を設定します
	 *
	 * @param src 設定元となるインスタンス
	 */
	public void CopyFromWithoutRelateClass(System.Object src) {
		// Copies only the scalar fields; the set-ability list and any cached master or skill data
		// of src are not taken over. A src of any other type leaves this instance unchanged.
		Type type = src.GetType();
		if (type.Equals(typeof(AppUnitUserData)) || type.IsSubclassOf(typeof(AppUnitUserData))) {
			AppUnitUserData data = (AppUnitUserData)src;
			
			// The cached lookups depend on the ids copied below, so they are discarded first.
			InnerClearCacheData();
			m_id = data.GetUserUnitId();
			m_user_id = data.GetUserId();
			m_unit_id = data.GetUnitId();
			m_level = data.GetLevel();
			m_exp = data.GetExp();
			m_add_num = data.GetAddNum();
			m_limit_break_num = data.GetLimitBreakNum();
			m_exp_next = data.GetExpNext();
			m_gold_next = data.GetGoldNext();
			m_atk = data.GetAtk();
			m_gold_sell = data.GetGoldSell();
			m_exp_sell = data.GetExpSell();
			m_ability_num_max = data.GetAbilityNumMax();
			m_fav_flg = data.GetFavFlg();
			m_is_attached_deck = data.GetIsAttachedDeck();
			m_cooktheme_id = data.GetCookthemeId();
			m_override_skill_id = data.GetOverrideSkillId();
		}
	}
	
	/**
	 * インスタンスからシリアライズデータを作成します
	 *
	 * @return シリアライズされたデータ
	 */
	public override aeJsonData SerializeToJson() {
		// The keys written here match those read by UnserializeFrom. m_is_attached_deck is not
		// written, so it does not survive a round trip.
		aeJsonData data = base.SerializeToJson();
		
		AppDataUtil.SetLongValue(data, "id", m_id);
		AppDataUtil.SetLongValue(data, "user_id", m_user_id);
		AppDataUtil.SetIntValue(data, "unit_id", m_unit_id);
		AppDataUtil.SetIntValue(data, "level", m_level);
		AppDataUtil.SetIntValue(data, "exp", m_exp);
		AppDataUtil.SetIntValue(data, "add_num", m_add_num);
		AppDataUtil.SetIntValue(data, "limit_break_num", m_limit_break_num);
		AppDataUtil.SetIntValue(data, "exp_next", m_exp_next);
		AppDataUtil.SetIntValue(data, "gold_next", m_gold_next);
		AppDataUtil.SetIntValue(data, "atk", m_atk);
		AppDataUtil.SetIntValue(data, "gold_sell", m_gold_sell);
		AppDataUtil.SetIntValue(data, "exp_sell", m_exp_sell);
		AppDataUtil.SetIntValue(data, "ability_num_max", m_ability_num_max);
		AppDataUtil.SetIntValue(data, "fav_flg", m_fav_flg);
		
		// Set abilities are written as an array, in list order, under set_ability_section.
		aeJsonData set_ability_datas = aeJsonData.NewArrayJsonData();
		foreach (AppSetAbilityUserData set_ability in m_set_ability_list) {
			set_ability_datas.Add(set_ability.SerializeToJson());
		}
		AppDataUtil.SetJsonValue(data, "set_ability_section", set_ability_datas);
		
		AppDataUtil.SetIntValue(data, "cooktheme_id", m_cooktheme_id);
		AppDataUtil.SetIntValue(data, "override_skill_id", m_override_skill_id);
		
		return data;
	}
	
	/**
	 * シリアライズデータを元にインスタンスを構築します
	 *
	 * @param src_data シリアライズされたデータ
	 * @param must_exists true で存在しないアイテムがあった場合に例外を発生させます
	 */
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists) {
		// Each field is read with the caller's must_exists, except override_skill_id, which is
		// always read as optional.
		base.UnserializeFrom(src_data, must_exists);
		
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_unit_id = AppDataUtil.GetIntValue(src_data, "unit_id", must_exists);
		m_level = AppDataUtil.GetIntValue(src_data, "level", must_exists);
		m_exp = AppDataUtil.GetIntValue(src_data, "exp", must_exists);
		m_add_num = AppDataUtil.GetIntValue(src_data, "add_num", must_exists);
		m_limit_break_num = AppDataUtil.GetIntValue(src_data, "limit_break_num", must_exists);
		m_exp_next = AppDataUtil.GetIntValue(src_data, "exp_next", must_exists);
		m_gold_next = AppDataUtil.GetIntValue(src_data, "gold_next", must_exists);
		m_atk = AppDataUtil.GetIntValue(src_data, "atk", must_exists);
		m_gold_sell = AppDataUtil.GetIntValue(src_data, "gold_sell", must_exists);
		m_exp_sell = AppDataUtil.GetIntValue(src_data, "exp_sell", must_exists);
		m_ability_num_max = AppDataUtil.GetIntValue(src_data, "ability_num_max", must_exists);
		m_fav_flg = AppDataUtil.GetIntValue(src_data, "fav_flg", must_exists);
		
		aeJsonData set_ability_datas = AppDataUtil.GetJsonValue(src_data, "set_ability_section", must_exists);
		// A present section replaces the list entirely. An absent one empties it only when
		// must_exists is True; otherwise the current list is left as it was.
		if (set_ability_datas != null) {
			m_set_ability_list.Clear();
			// GetSafeCount is evaluated on every pass, and each element is cast to IDictionary for
			// the nested UnserializeFrom.
			for (int ii = 0; ii < AppDataUtil.GetSafeCount(set_ability_datas); ++ii) {
				AppSetAbilityUserData set_ability = new AppSetAbilityUserData();
				set_ability.UnserializeFrom((IDictionary)set_ability_datas[ii], must_exists);
				m_set_ability_list.Add(set_ability);
			}
		} else {
			if (must_exists == AppDataConst.eMustExists.True) {
				m_set_ability_list.Clear();
			}
		}
		
		m_cooktheme_id = AppDataUtil.GetIntValue(src_data, "cooktheme_id", must_exists);
		m_override_skill_id = AppDataUtil.GetIntValue(src_data, "override_skill_id", AppDataConst.eMustExists.False);
	}
	
	/**
	 * マスターデータを返却します
	 *
	 * @return マスターデータ
	 */
	public AppUnitMasterData GetMasterData() {
		// The identifier is recorded before the lookup, so a null result is remembered.
		// GetMasterData keeps returning null until the cache data is cleared.
		if (m_forquery_unit_master == null) {
			// The temporary master exists only to produce the cache identifier for m_unit_id.
			AppUnitMasterData temp_master = new AppUnitMasterData();
			temp_master.SetId(m_unit_id);
			string cache_id = temp_master.GetCacheIdentifier();
			m_forquery_unit_master = cache_id;
			
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			// An existing cache entry is grabbed and reused. Otherwise the master is queried and
			// stored under the identifier, so later units with the same unit id share it.
			if (cache_man.IsExists(cache_id)) {
				m_unit_master = (AppUnitMasterData)cache_man.GrabObject(cache_id);
			} else {
				m_unit_master = AppDataUtil.QueryUnitMasterData(m_unit_id);
				cache_man.StoreObject(cache_id, m_unit_master);
			}
		}
		return m_unit_master;
	}
	
	/**
	 * レベル調整用マスターデータを返却します
	 *
	 * @return レベル調整用マスターデータ
	 */
	public AppLvexpMasterData GetLvexpMasterData() {
		if (m_forquery_lvexp_master == null) {
			AppUnitMasterData master = GetMasterData();
			// Without a unit master this returns null and records nothing, so a later call retries
			// the whole lookup.
			if (master == null) {
				return null;
			}
			// The level-exp table is chosen by the unit master's lvexp type, not by the unit id.
			int lvexp_type = master.GetLvexpType();
			AppLvexpMasterData temp_master = new AppLvexpMasterData();
			temp_master.SetId(lvexp_type);
			string cache_id = temp_master.GetCacheIdentifier();
			m_forquery_lvexp_master = cache_id;
			
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			if (cache_man.IsExists(cache_id)) {
				m_lvexp_master = (AppLvexpMasterData)cache_man.GrabObject(cache_id);
			} else {
				m_lvexp_master = AppDataUtil.QueryLvexpMasterData(lvexp_type);
				cache_man.StoreObject(cache_id, m_lvexp_master);
			}
		}
		return m_lvexp_master;
	}
	
	/**
	 * 成長度用マスターデータを返却します
	 *
	 * @return 成長度用マスターデータ
	 */
	public AppGrowthMasterData GetGrowthMasterData() {
		if (m_forquery_growth_master == null) {
			AppUnitMasterData master = GetMasterData();
			if (master == null) {
				return null;
			}
			// The growth table is chosen by the unit master's growth type and cached under
			// AppGrowthMasterData identifiers.
			int growth_type = master.GetGrowthType();
			AppGrowthMasterData temp_master = new AppGrowthMasterData();
			temp_master.SetId(growth_type);
			string cache_id = temp_master.GetCacheIdentifier();
			m_forquery_growth_master = cache_id;
			
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			if (cache_man.IsExists(cache_id)) {
				m_growth_master = (AppGrowthMasterData)cache_man.GrabObject(cache_id);
			} else {
				m_growth_master = AppDataUtil.QueryGrowthMasterData(growth_type);
				cache_man.StoreObject(cache_id, m_growth_master);
			}
		}
		return m_growth_master;
	}
	
	/**
	 * 成長度用マスターデータ（売却用）を返却します
	 *
	 * @return 成長度用マスターデータ（売却用）
	 */
	public AppGrowthMasterData GetGrowthSellMasterData() {
		if (m_forquery_growth_sell_master == null) {
			AppUnitMasterData master = GetMasterData();
			if (master == null) {
				return null;
			}
			// Uses the sell growth type, so sell values can follow a different curve from attack
			// while sharing the AppGrowthMasterData cache identifiers.
			int growth_type = master.GetGrowthSellType();
			AppGrowthMasterData temp_master = new AppGrowthMasterData();
			temp_master.SetId(growth_type);
			string cache_id = temp_master.GetCacheIdentifier();
			m_forquery_growth_sell_master = cache_id;
			
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			if (cache_man.IsExists(cache_id)) {
				m_growth_sell_master = (AppGrowthMasterData)cache_man.GrabObject(cache_id);
			} else {
				m_growth_sell_master = AppDataUtil.QueryGrowthMasterData(growth_type);
				cache_man.StoreObject(cache_id, m_growth_sell_master);
			}
		}
		return m_growth_sell_master;
	}
	
	/**
	 * マスターデータの内容を反映します
	 *
	 * @retval true 成功
	 * @retval false 失敗
	 */
	public bool ReflectFromMasterData() {
		// Each required master is resolved in turn. The first missing one returns false and leaves
		// every computed field unchanged.
		AppUnitMasterData master = GetMasterData();
		if (master == null) {
			return false;
		}
		
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		if (lvexp_master == null) {
			return false;
		}
		
		AppGrowthMasterData growth_master = GetGrowthMasterData();
		if (growth_master == null) {
			return false;
		}
		
		AppGrowthMasterData growth_sell_master = GetGrowthSellMasterData();
		if (growth_sell_master == null) {
			return false;
		}
		
		AppAddnumeffMasterData addnumeff_master = GetAddnumeffMasterData();
		if (addnumeff_master == null) {
			return false;
		}
		
		// level_ratio is (level - init) / (max - init) from GetLevelRatio; init 1, max 81 and
		// level 41 give 0.5. It feeds both the exp curve and the growth curves.
		double level_ratio = GetLevelRatio();
		List<float> addnumeff_coef = addnumeff_master.GetCoef();
		int limit_break_num_max = lvexp_master.GetLimitBreakNumMax();
		// This clamped copy is used only for the ability cap index below.
		int limit_break_num = (m_limit_break_num > limit_break_num_max ? limit_break_num_max : m_limit_break_num);
		double exp_ratio = lvexp_master.CalculateExpRatio(level_ratio);
		double growth_effect_ratio = lvexp_master.CalculateGrothEffectRatio(level_ratio, m_limit_break_num);
		double growth_ratio = growth_master.CalculateGrowthRatio(level_ratio) * growth_effect_ratio;
		double growth_sell_ratio = growth_sell_master.CalculateGrowthRatio(level_ratio) * growth_effect_ratio;
		// Needs at least three coefficients; the fallback built by GetAddnumeffMasterData has
		// exactly three.
		int add_num_effect = AppDataUtil.CalculateAddNumEffectSum(m_add_num, addnumeff_coef[0], addnumeff_coef[1], addnumeff_coef[2]);

		// Linear interpolation between base and max: base 100, max 500 and exp_ratio 0.5 give
		// round(400 × 0.5 + 100) = 300. gold_next uses the same exp_ratio.
		m_exp_next = (int)Math.Round((master.GetMaxExpNext() - master.GetBaseExpNext()) * exp_ratio + master.GetBaseExpNext());
		m_gold_next = (int)Math.Round((master.GetMaxGoldNext() - master.GetBaseGoldNext()) * exp_ratio + master.GetBaseGoldNext());
		// Attack interpolates with growth_ratio, then adds the add-num effect after rounding: base
		// 1000, max 3000, growth_ratio 0.25 and effect 12 give 1500 + 12 = 1512.
		m_atk = (int)(Math.Round((master.GetMaxAtk() - master.GetBaseAtk()) * growth_ratio + master.GetBaseAtk()) + add_num_effect);
		// Sell values interpolate with the sell growth ratio, then add the base value once per add
		// num: base 200, max 1000, ratio 0.5 and add num 2 give 600 + 400 = 1000.
		m_gold_sell = (int)(Math.Round((master.GetMaxGoldSell() - master.GetBaseGoldSell()) * growth_sell_ratio + master.GetBaseGoldSell()) + master.GetBaseGoldSell() * m_add_num);
		m_exp_sell = (int)(Math.Round((master.GetMaxExpSell() - master.GetBaseExpSell()) * growth_sell_ratio + master.GetBaseExpSell()) + master.GetBaseExpSell() * m_add_num);
		
		List<int> cap_ability_num_maxs = master.GetCapAbilityNumMaxs();
		// The index is the clamped limit break count, capped at the last entry. With 3 entries and
		// a count of 5 against a maximum of 4, the clamped 4 becomes index 2.
		int ability_num_max_idx = (limit_break_num >= cap_ability_num_maxs.Count ? cap_ability_num_maxs.Count - 1 : limit_break_num);
		m_ability_num_max = cap_ability_num_maxs[ability_num_max_idx];
		
		List<AppSetAbilityUserData> ability_list = GetSetAbilityList();
		// A referenced ability is recomputed and copied into the retained one, so the retained
		// copy mirrors it. Without a reference, the retained ability is recomputed on its own.
		foreach (AppSetAbilityUserData set_ability in ability_list) {
			AppAbilityUserData ability = set_ability.GetRefAbility();
			if (ability == null) {
				ability = set_ability.GetRetainAbility();
				ability.ReflectFromMasterData();
			} else {
				ability.ReflectFromMasterData();
				set_ability.GetRetainAbility().CopyFrom(ability);
			}
		}
		
		// ステータスアップスキルの分のステータスアップを計算
		float effect_val_atk = 0f;
		// Builds or reuses the cached skill user list, main skill first, then support skills. It
		// is not rebuilt here, so set-ability changes made after it was built show only after a
		// cache clear.
		List<AppSkillUserData> skill_list = GetSkillUserDataList();
		foreach (AppSkillUserData skill in skill_list) {
			// Only passive skills are examined; every other kind, and every other effect type,
			// adds nothing.
			if (skill.GetSkillKind() == (int)AppDataConst.eSkillKind.SkillPassive) {
				switch (skill.GetEffectParamType()) {
				case EFFECT_PARAM_TYPE_STATUS_UP_ATK:
					{
						float effect_val_atk_work;
						switch (skill.GetEffectParamValType()) {
						case EFFECT_PARAM_VAL_TYPE_RATIO:
							float ratio = AppModuleSkillHelper.GetEffectParamVal(skill) * 0.01f;
							// Each ratio bonus is taken from m_atk before any bonus is added, so
							// bonuses sum instead of compounding: two 10 percent skills on 1500
							// give 150 + 150.
							effect_val_atk_work = (float)m_atk * ratio;
							effect_val_atk += effect_val_atk_work;
							break;
						case EFFECT_PARAM_VAL_TYPE_FIXED:
							float value = AppModuleSkillHelper.GetEffectParamVal(skill);
							effect_val_atk += value;
							break;
						}
					}
					continue;
					
				default:
					continue;
				}
			}
		}

		// The total bonus is rounded once: 150 from a ratio skill plus 50 from a fixed skill adds
		// 200, turning 1512 into 1712.
		m_atk += (int)Math.Round(effect_val_atk);
		
		return(true);
	}
	
	/**
	 * ユーザーユニット ID を返却します
	 *
	 * @return ユーザーユニット ID
	 */
	public long GetUserUnitId() {
		return m_id;
	}
	
	/**
	 * ユーザーユニット ID を設定します
	 * 
	 * @param id ユーザーユニット ID
	 */
	public void SetUserUnitId(long id) {
		m_id = id;
	}
	
	/**
	 * ユーザー ID を返却します
	 *
	 * @return ユーザー ID
	 */
	public long GetUserId() {
		return m_user_id;
	}
	
	/**
	 * ユーザー ID を設定します
	 *
	 * @param user_id ユーザー ID
	 */
	public void SetUserId(long user_id) {
		m_user_id = user_id;
	}
	
	/**
	 * マスター ID を返却します
	 *
	 * @return マスター ID
	 */
	public int GetUnitId() {
		return m_unit_id;
	}
	
	/**
	 * マスター ID を設定します
	 *
	 * @param unit_id マスター ID
	 */
	public void SetUnitId(int unit_id) {
		m_unit_id = unit_id;
	}
	
	/**
	 * レベルを返却します
	 *
	 * @return レベル
	 */
	public int GetLevel() {
		return m_level;
	}
	
	/**
	 * レベルを設定します
	 *
	 * @param level レベル
	 */
	public void SetLevel(int level) {
		m_level = level;
	}
	
	/**
	 * 経験値を返却します
	 *
	 * @return 経験値
	 */
	public int GetExp() {
		return m_exp;
	}
	
	/**
	 * 経験値を設定します
	 *
	 * @param exp 経験値
	 */
	public void SetExp(int exp) {
		m_exp = exp;
	}
	
	/**
	 * 潜在認証レベルを返却します
	 *
	 * @return 潜在認証レベル
	 */
	public int GetAddNum() {
		return m_add_num;
	}
	
	/**
	 * 潜在認証レベルを設定します
	 *
	 * @param add_num 潜在認証レベル
	 */
	public void SetAddNum(int add_num) {
		m_add_num = add_num;
		// Skill user objects copied m_add_num when they were built, so they are dropped and pick
		// up the new value on the next request.
		ClearCacheUserData();
	}
	
	/**
	 * 限界突破レベルを返却します
	 *
	 * @return 限界突破レベル
	 */
	public int GetLimitBreakNum() {
		return m_limit_break_num;
	}
	
	/**
	 * 限界突破レベルを設定します
	 *
	 * @param limit_break_num 限界突破レベル
	 */
	public void SetLimitBreakNum(int limit_break_num) {
		m_limit_break_num = limit_break_num;
	}
	
	/**
	 * 次のレベルまでの獲得経験値を返却します
	 *
	 * @return 次のレベルまでの獲得経験値
	 */
	public int GetExpNext() {
		return m_exp_next;
	}
	
	/**
	 * 次のレベルまでの獲得経験値を設定します
	 *
	 * @param exp_next 次のレベルまでの獲得経験値
	 */
	public void SetExpNext(int exp_next) {
		m_exp_next = exp_next;
	}

	/**
	 * 次のレベルまでの獲得ゴールドを返却します
	 *
	 * @return 次のレベルまでの獲得ゴールド
	 */
	public int GetGoldNext() {
		return m_gold_next;
	}
	
	/**
	 * 次のレベルまでの獲得ゴールドを設定します
	 *
	 * @param gold_next 次のレベルまでの獲得ゴールド
	 */
	public void SetGoldNext(int gold_next) {
		m_gold_next = gold_next;
	}

	/**
	 * 攻撃力を返却します
	 *
	 * @return 攻撃力
	 */
	public int GetAtk() {
		return m_atk;
	}
	
	/**
	 * 攻撃力を設定します
	 *
	 * @param atk 攻撃力
	 */
	public void SetAtk(int atk) {
		m_atk = atk;
	}
	
	/**
	 * 売却額を返却します
	 *
	 * @return 売却額
	 */
	public int GetGoldSell() {
		return m_gold_sell;
	}
	
	/**
	 * 売却額を設定します
	 *
	 * @param gold_sell 売却額
	 */
	public void SetGoldSell(int gold_sell) {
		m_gold_sell = gold_sell;
	}
	
	/**
	 * 売却獲得経験値を返却します
	 *
	 * @return 売却獲得経験値
	 */
	public int GetExpSell() {
		return m_exp_sell;
	}
	
	/**
	 * 売却獲得経験値を設定します
	 *
	 * @param exp_sell 売却獲得経験値
	 */
	public void SetExpSell(int exp_sell) {
		m_exp_sell = exp_sell;
	}
	
	/**
	 * アビリティ最大数を返却します
	 *
	 * @return アビリティ最大数
	 */
	public int GetAbilityNumMax() {
		return m_ability_num_max;
	}
	
	/**
	 * アビリティ最大数を設定します
	 *
	 * @param ability_num_max アビリティ最大数
	 */
	public void SetAbilityNumMax(int ability_num_max) {
		m_ability_num_max = ability_num_max;
	}
	
	/**
	 * セットアビリティデータリストを返却します
	 *
	 * @return セットアビリティデータリスト
	 */
	public List<AppSetAbilityUserData> GetSetAbilityList() {
		return m_set_ability_list;
	}
		
	/**
	 * デッキに編成されているかを返却します
	 *
	 * @retval true デッキに編成されている
	 * @retval false デッキに編成されていない
	 */
	public bool GetIsAttachedDeck() {
		return m_is_attached_deck;
	}
	
	/**
	 * デッキに編成されているかを設定します
	 *
	 * @param is_attached_deck デッキに編成されているか
	 */
	public void SetIsAttachedDeck(bool is_attached_deck) {
		m_is_attached_deck = is_attached_deck;
	}
	
	/**
	 * 料理テーマ ID を返却します
	 *
	 * @return 料理テーマ ID
	 */
	public int GetCookthemeId() {
		return m_cooktheme_id;
	}
	
	/**
	 * 料理テーマ ID を設定します
	 *
	 * @param cooktheme_id 料理テーマ ID
	 */
	public void SetCookthemeId(int cooktheme_id) {
		m_cooktheme_id = cooktheme_id;
	}

	/**
	 * 上書き配布スキルIDを返却します
	 *
	 * @return 上書き配布スキルID
	 */
	public int GetOverrideSkillId() {
		return m_override_skill_id;
	}
	
	/**
	 * 上書き配布スキルIDを設定します
	 *
	 * @param override_skill_id 上書き配布スキルID
	 */
	public void SetOverrideSkillId(int override_skill_id) {
		m_override_skill_id = override_skill_id;
		// The skill lists depend on this ID, so the built master and user data are discarded.
		InnerClearCacheData();
	}
	
	/**
	 * 初期レベルを返却します
	 *
	 * @return 初期レベル
	 */
	public int GetLevelInit() {
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		if (lvexp_master == null) {
			return 0;
		}
		return lvexp_master.GetLevelInit();
	}
	
	/**
	 * 最大レベルを返却します
	 *
	 * @return 最大レベル
	 */
	public int GetLevelMax() {
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		if (lvexp_master == null) {
			return 0;
		}
		return lvexp_master.GetLevelMax();
	}
	
	/**
	 * お気に入りフラグを返却します
	 *
	 * @return お気に入りフラグ
	 */
	public int GetFavFlg() {
		return m_fav_flg;
	}
	
	/**
	 * お気に入りフラグを設定します
	 *
	 * @param fav_flg お気に入りフラグ
	 */
	public void SetFavFlg(int fav_flg) {
		m_fav_flg = fav_flg;
	}
		
	/**
	 * お気に入り false/true を返却します
	 *
	 * @retval false false
	 * @retval true true
	 */
	public bool IsFavorite() {
		// Only 1 counts as favorite; 0 and every other value return false.
		if (m_fav_flg == 0) {
			return (false);
		}
		
		if (m_fav_flg == 1) {
			return (true);
		}
		
		return (false);
	}
	
	/**
	 * キャラ固有スキルのマスターデータを返却します
	 *
	 * @return キャラ固有スキルのマスターデータ
	 */
	public AppSkillMasterData GetPersonalSkillMasterData() {
		// Same lazy cache pattern as GetMasterData, keyed by the unit master's personal skill id.
		if (m_forquery_personal_skill_master == null) {
			AppUnitMasterData unit_master = GetMasterData();
			if (unit_master == null) {
				return null;
			}
			AppSkillMasterData temp_master = new AppSkillMasterData();
			temp_master.SetId(unit_master.GetPersonal());
			string cache_id = temp_master.GetCacheIdentifier();
			m_forquery_personal_skill_master = cache_id;
			
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			if (cache_man.IsExists(cache_id)) {
				m_personal_skill_master = (AppSkillMasterData)cache_man.GrabObject(cache_id);
			} else {
				m_personal_skill_master = AppDataUtil.QuerySkillMasterData(unit_master.GetPersonal());
				cache_man.StoreObject(cache_id, m_personal_skill_master);
			}
		}
		return m_personal_skill_master;
	}
	
	/**
	 * キャラ固有スキルのユーザーデータを返却します
	 *
	 * @return キャラ固有スキルのユーザーデータ
	 */
	public AppSkillUserData GetPersonalSkillUserData() {
		AppSkillMasterData skill_master = GetPersonalSkillMasterData();
		if (skill_master == null) {
			return null;
		}
		
		// Built once, with user skill id 1 and the add num current at that time; SetAddNum and
		// cache clears discard it.
		if (m_personal_skill_user == null) {
			m_personal_skill_user = new AppSkillUserData();
			m_personal_skill_user.SetUserSkillId(1);
			m_personal_skill_user.SetUserId(m_user_id);
			m_personal_skill_user.SetSkillId(skill_master.GetId());
			m_personal_skill_user.SetAddNum(m_add_num);
			m_personal_skill_user.ReflectFromMasterData();
		}
		
		return m_personal_skill_user;
	}

	/**
	 * スキルマスターデータのリストを生成します
	 */
	private void InnerMakeSkillMasterDataList() {
		// The lists are created before the unit master check. When the master is missing, callers
		// get empty lists, and because the identifier list stays null, the next call rebuilds
		// them.
		if (m_forquery_skill_master_list == null) {
			m_skill_master_list = new List<AppSkillMasterData>();
			m_support_skill_master_list = new List<AppSkillMasterData>();
			
			AppUnitMasterData unit_master = GetMasterData();
			if (unit_master == null) {
				return;
			}
			
			// マスターデータを取得
			List<AppSkillMasterData> skill_master_list = unit_master.QuerySkillMasterDataList(m_override_skill_id);
			foreach (AppSkillMasterData skill in skill_master_list) {
				m_skill_master_list.Add(skill);
			}

			// サポートスキルを追加分として取得
			List<AppSetAbilityUserData> abilities = GetSetAbilityList();
			// Each set ability adds at most one support skill, taken from its retained ability's
			// master. Abilities without a master or without a skill add nothing.
			foreach (AppSetAbilityUserData ability in abilities) {
				AppAbilityUserData retain_ability = ability.GetRetainAbility();
				AppAbilityMasterData retain_ability_master = retain_ability.GetMasterData();
				AppSkillMasterData support_skill = retain_ability_master != null ? retain_ability_master.QuerySkillMasterData() : null;
				if (retain_ability_master != null && support_skill != null) {
					m_skill_master_list.Add(support_skill);
					m_support_skill_master_list.Add(support_skill);
				}
			}
			
			// キャッシュを設定
			m_forquery_skill_master_list = new List<string>();
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			// Registration happens after both lists are complete. The list keeps its own objects
			// even when an entry already exists in the cache, and null entries stay in the list
			// but get no identifier.
			foreach (AppSkillMasterData skill_master in m_skill_master_list) {
				if (skill_master != null) {
					string cache_id = skill_master.GetCacheIdentifier();
					m_forquery_skill_master_list.Add(cache_id);
					if (cache_man.IsExists(cache_id)) {
						cache_man.GrabObject(cache_id);
					} else {
						cache_man.StoreObject(cache_id, skill_master);
					}
				}
			}
		}
	}
	
	/**
	 * スキルマスターデータのリストを返却します
	 *
	 * @return スキルマスターデータのリスト
	 */
	public List<AppSkillMasterData> GetSkillMasterDataList() {
		InnerMakeSkillMasterDataList();
		return m_skill_master_list;
	}
	
	/**
	 * スキルユーザーデータのリストを返却します
	 *
	 * @return スキルユーザーデータのリスト
	 */
	public List<AppSkillUserData> GetSkillUserDataList() {
		// Ensures the master lists exist before GetMainSkillMasterData and
		// GetSupportSkillUserDataList read them.
		GetSkillMasterDataList();
		
		if (m_skill_user_list == null) {
			m_skill_user_list = new List<AppSkillUserData>();
			
			AppSkillMasterData skill_master = GetMainSkillMasterData();
			if (skill_master != null) {
				AppSkillUserData user = new AppSkillUserData();
				user.SetUserSkillId(1);
				user.SetUserId(m_user_id);
				user.SetSkillId(skill_master.GetId());
				user.SetAddNum(m_add_num);
				user.ReflectFromMasterData();
				m_skill_user_list.Add(user);
			}
			
			// The support skill user objects are shared with m_support_skill_user_list, not
			// copied.
			m_skill_user_list.AddRange(GetSupportSkillUserDataList());
		}
		return m_skill_user_list;
	}
	
	/**
	 * メインスキルのマスターデータを返却します
	 *
	 * @return メインスキルのマスターデータ
	 */
	public AppSkillMasterData GetMainSkillMasterData() {
		InnerMakeSkillMasterDataList();
		
		AppUnitMasterData unit_master = GetMasterData();
		if (unit_master == null) {
			return null;
		}
		// A positive override id wins; otherwise the first id of the unit master's skill list is
		// used. With override 0 and ids [501, 502], 501 is selected.
		int skill_id = m_override_skill_id;
		if (skill_id <= 0) {
			List<int> skill_ids = unit_master.GetSkillIds();
			if (skill_ids == null || skill_ids.Count <= 0) {
				return null;
			}
			skill_id = skill_ids[0];
		}
		
		if (skill_id > 0 && m_skill_master_list != null) {
			// The search also covers support skills, but main skills are added first, so a main
			// skill with the same id is found before a support one.
			foreach (AppSkillMasterData skill_master in m_skill_master_list) {
				if (skill_master != null && skill_id == skill_master.GetId()) {
					return skill_master;
				}
			}
		}
		
		return null;
	}
	
	/**
	 * メインスキルのユーザーデータを返却します
	 *
	 * @return メインスキルのユーザーデータ
	 */
	public AppSkillUserData GetMainSkillUserData() {
		List<AppSkillUserData> skill_user_list = GetSkillUserDataList();

		AppUnitMasterData unit_master = GetMasterData();
		if (unit_master == null) {
			return null;
		}
		int skill_id = m_override_skill_id;
		if (skill_id <= 0) {
			List<int> skill_ids = unit_master.GetSkillIds();
			if (skill_ids == null || skill_ids.Count <= 0) {
				return null;
			}
			skill_id = skill_ids[0];
		}

		// Matches by skill id against the user list and returns the first match in list order,
		// where the main skill object comes first.
		if (skill_id > 0 && skill_user_list != null) {
			foreach (AppSkillUserData skill_user in skill_user_list) {
				if (skill_id == skill_user.GetSkillId()) {
					return skill_user;
				}
			}
		}
		
		return null;
	}
	
	/**
	 * サポートスキルのマスターデータを返却します
	 *
	 * @return サポートスキルのマスターデータ
	 */
	public List<AppSkillMasterData> GetSupportSkillMasterDataList() {
		InnerMakeSkillMasterDataList();
		return m_support_skill_master_list;
	}

	/**
	 * サポートスキルのユーザーデータを返却します
	 *
	 * @return サポートスキルのユーザーデータ
	 */
	public List<AppSkillUserData> GetSupportSkillUserDataList() {
		GetSupportSkillMasterDataList();
		
		if (m_support_skill_user_list == null) {
			m_support_skill_user_list = new List<AppSkillUserData>();
			// Entries here are never null, because InnerMakeSkillMasterDataList adds only non-null
			// support skills.
			foreach (AppSkillMasterData skill_master in m_support_skill_master_list) {
				AppSkillUserData user = new AppSkillUserData();
				user.SetUserSkillId(1);
				user.SetUserId(m_user_id);
				user.SetSkillId(skill_master.GetId());

				// The add num comes from the first set ability whose retained skill has this id;
				// with no match, SetAddNum is not called.
				foreach (AppSetAbilityUserData ability in GetSetAbilityList()) {
					AppAbilityUserData retain_ability = ability.GetRetainAbility();
					AppSkillUserData retain_skill = retain_ability.GetSkillUserData();
					if (retain_skill != null && retain_skill.GetSkillId() == skill_master.GetId()) {
						user.SetAddNum(retain_ability.GetAddNum());
						break;
					}
				}

				user.ReflectFromMasterData();
				m_support_skill_user_list.Add(user);
			}
		}
		
		return m_support_skill_user_list;
	}
	
	/**
	 * お気入り料理マスターデータのリストを返却します
	 *
	 * @return お気入り料理マスターデータのリスト
	 */
	public List<AppDishMasterData> GetFavDishMasterDataList() {
		if (m_forquery_dish_master_list == null) {
			AppUnitMasterData unit_master = GetMasterData();
			if (unit_master == null) {
				return null;
			}
			// The unit master supplies the list. Null entries stay in it but are not registered
			// with the cache.
			m_dish_master_list = unit_master.QueryFavDishMasterDataList();
			m_forquery_dish_master_list = new List<string>();
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			foreach (AppDishMasterData dish_master in m_dish_master_list) {
				if (dish_master != null) {
					string cache_id = dish_master.GetCacheIdentifier();
					m_forquery_dish_master_list.Add(cache_id);
					if (cache_man.IsExists(cache_id)) {
						cache_man.GrabObject(cache_id);
					} else {
						cache_man.StoreObject(cache_id, dish_master);
					}
				}
			}
		}
		return m_dish_master_list;
	}
	
	/**
	 * お気入り料理食材マスターデータのリストを返却します
	 *
	 * @return お気入り料理食材マスターデータのリスト
	 */
	public List<AppFoodMasterData> GetFavFoodMasterDataList() {
		if (m_forquery_food_master_list == null) {
			AppUnitMasterData unit_master = GetMasterData();
			if (unit_master == null) {
				return null;
			}
			// Built like the dish list: null entries stay in the list without a cache identifier.
			m_food_master_list = unit_master.QueryFavFoodMasterDataList();
			m_forquery_food_master_list = new List<string>();
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			foreach (AppFoodMasterData food_master in m_food_master_list) {
				if (food_master != null) {
					string cache_id = food_master.GetCacheIdentifier();
					m_forquery_food_master_list.Add(cache_id);
					if (cache_man.IsExists(cache_id)) {
						cache_man.GrabObject(cache_id);
					} else {
						cache_man.StoreObject(cache_id, food_master);
					}
				}
			}
		}
		return m_food_master_list;
	}
	
	/**
	 * 加算値効果マスターデータを返却します
	 *
	 * @return 加算値効果マスターデータ
	 */
	public AppAddnumeffMasterData GetAddnumeffMasterData() {
		if (m_forquery_addnumeff_master == null) {
			AppUnitMasterData unit_master = GetMasterData();
			if (unit_master == null) {
				return null;
			}
			// The add-num-effect table is chosen by the unit master's addnumeff id.
			int addnumeff_id = unit_master.GetAddnumeffId();
			AppAddnumeffMasterData temp_master = new AppAddnumeffMasterData();
			temp_master.SetId(addnumeff_id);
			string cache_id = temp_master.GetCacheIdentifier();
			m_forquery_addnumeff_master = cache_id;
			
			AppCacheDataManager cache_man = AppCacheDataManager.GetInstance();
			if (cache_man.IsExists(cache_id)) {
				m_addnumeff_master = (AppAddnumeffMasterData)cache_man.GrabObject(cache_id);
			} else {
				m_addnumeff_master = AppDataUtil.QueryAddnumeffMasterData(addnumeff_id);
				// When the query finds nothing, a default with three coefficients is built and
				// stored under the requested id's identifier, so ReflectFromMasterData can still
				// index coef[0] to coef[2]. The default's own id is 1 whatever was requested.
				if (m_addnumeff_master == null) {
					m_addnumeff_master = new AppAddnumeffMasterData();
					m_addnumeff_master.SetId(1);
					m_addnumeff_master.SetName("加算値効果－ユニット用");
					List<float> coef = m_addnumeff_master.GetCoef();
					coef.Add(-0.7f);
					coef.Add(6f);
					coef.Add(1f);
				}
				cache_man.StoreObject(cache_id, m_addnumeff_master);
			}
		}
		return m_addnumeff_master;
	}

	/**
	 * 初期値からの比率（値は 0.0〜1.0 ）を取得します
	 *
	 * @return 初期値からの比率（値は 0.0〜1.0 ）
	 */
	public double GetLevelRatio() {
		AppLvexpMasterData lvexp = GetLvexpMasterData();
		if (lvexp == null) {
			return 0;
		}
		
		// The result is not clamped: levels outside init..max give ratios below 0 or above 1. When
		// max equals init, the double division yields infinity or NaN (for 0/0) instead of
		// throwing.
		int lv_length = lvexp.GetLevelMax() - lvexp.GetLevelInit();
		int lv_diff = m_level - lvexp.GetLevelInit();
		return (double)lv_diff / (double)lv_length;
	}
	
	/**
	 * 限界突破レベルの最大値を取得します
	 *
	 * @return 限界突破レベルの最大値
	 */
	public int GetLimitBreakNumMax() {
		AppLvexpMasterData lvexp = GetLvexpMasterData();
		if (lvexp == null) {
			return 0;
		}
		return lvexp.GetLimitBreakNumMax();
	}

	/**
	 * 限界突破レベルによって制限がかかるレベルを返却します
	 *
	 * @return 制限がかからない場合はゼロが返却される
	 */
	public int GetLevelMaxWithCap() {
		int ret_level = 0;
		
		AppUnitMasterData master = GetMasterData();
		if (master == null) {
			return ret_level;
		}
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		if (lvexp_master == null) {
			return ret_level;
		}
		
		ret_level = master.GetAvailLevelMax();
		List<int> cap_levels = lvexp_master.GetCapLevels();
		int limit_break_num_max = lvexp_master.GetLimitBreakNumMax();
		
		// Below the maximum break count, the cap comes from cap_levels; a maximum of 4 and a count
		// of 2 give cap_levels[2]. At or beyond the maximum, or when negative, the unit's avail
		// level max is returned; zero comes back only when a master is missing.
		if (m_limit_break_num >= 0 && m_limit_break_num < limit_break_num_max) {
			ret_level = cap_levels[m_limit_break_num];
		}
		
		return ret_level;
	}
	
	/**
	 * 限界突破レベルによって変化するアビリティ装着制限数を返却します
	 *
	 * @return 指定限界突破レベルで限定された装着制限数
	 */
	public int GetAbilityNumMaxBy(int limit_break_num) {
		int ret_num_max = 0;
		
		AppUnitMasterData master = GetMasterData();
		if (master == null) {
			return ret_num_max;
		}
		AppLvexpMasterData lvexp_master = GetLvexpMasterData();
		if (lvexp_master == null) {
			return ret_num_max;
		}
		
		int limit_break_num_max = lvexp_master.GetLimitBreakNumMax();
		// Same clamping and index capping as ReflectFromMasterData, but for a count passed in, so
		// the cap for any break count can be read without changing this unit.
		int capped_limit_break_num = (limit_break_num > limit_break_num_max ? limit_break_num_max : limit_break_num);
		
		List<int> cap_ability_num_maxs = master.GetCapAbilityNumMaxs();
		int cap_num = (capped_limit_break_num >= cap_ability_num_maxs.Count ? cap_ability_num_maxs.Count - 1 : capped_limit_break_num);
		ret_num_max = cap_ability_num_maxs[cap_num];
		
		return ret_num_max;
	}
	
	/**
	 * 新規ユニットかどうかを返します
	 */
	public bool IsNewUnit() {
		AppUnitMasterData master = GetMasterData();
		if (master == null) {
			return false;
		}
		// Keyed by the unit master id, so every owned copy of the same unit shares the flag.
		return AppNewmarkDataContainer.GetInstance().IsNewUnit(master.GetId());
	}
	
	/**
	 * NewUnitフラグを落とします
	 */
	public void DropUnitNew() {
		AppUnitMasterData master = GetMasterData();
		if (master == null) {
			return;
		}
		// Drops the flag for the unit master id, which affects every owned copy of this unit.
		AppNewmarkDataContainer.GetInstance().DropUnitNew(master.GetId());
	}
}
