/*
 * Holds one ability record owned by a user, with its IDs, add count, sell values and favourite
 * flag. It fills itself from a JSON dictionary and writes itself back to one. It looks up the
 * ability master, and the add-count-effect master reached through the ability's skill, by cache
 * identifier. Each lookup is stored in AppCacheDataManager and held here until ClearCacheData,
 * Clear or Dispose drops it. ReflectFromMasterData builds the attached skill user record from the
 * ability master and the add count. It then recomputes the gold and exp sell values, so it must
 * run after the ability ID and add count are set.
 */
using System;
using System.Collections;
using UnityEngine;

//====================================================================
// ユーザ情報クラス定義
//====================================================================
/**
 * クラスの定義
 */
public class AppAbilityUserData : AppUserDataBase
{
	// インナーデータ
	private long m_id;
	private long m_user_id;
	private long m_user_unit_id;
	private int m_unit_seq;
	private int m_ability_id;
	private int m_add_num;
	private int m_gold_sell;
	private int m_exp_sell;
	private int m_fav_flg;

	/// <summary>
	/// Built lazily by ReflectFromMasterData, from the ability master's skill ID and this record's
	/// user ID and add count; InnerClear clears its cache before letting go of it.
	/// </summary>
	private AppSkillUserData m_skill_user;

	// 今、採用されているデータ
	private string m_forquery_ability_master = null;
	/// <summary>
	/// A non-null identifier means the lookup has already run; the master reference it guards may
	/// still be null if the query found nothing.
	/// </summary>
	private AppAbilityMasterData m_ability_master = null;

	private string m_forquery_addnumeff_master = null;
	private AppAddnumeffMasterData m_addnumeff_master = null;

	/**
	 * コンストラクタ.
	 */
	public AppAbilityUserData()
	{
		// Starts every field at zero and no cache entries held, the same state Clear produces.
		InnerClear();
	}

	/**
	 * 解放処理.
	 */
	public override void Dispose()
	{
		// Drops this object's cache entries before the base class releases its own state.
		InnerClear();
		base.Dispose();
	}

	/**
	 * データをクリア.
	 */
	public override void Clear()
	{
		base.Clear();
		// Runs after the base clear, so this class's fields and cache entries are reset last.
		InnerClear();
	}

	/**
	 * データをクリア(共通).
	 */
	private void InnerClear()
	{
		m_id = 0;
		m_user_id = 0;
		m_user_unit_id = 0;
		m_unit_seq = 0;
		m_ability_id = 0;
		m_add_num = 0;
		m_gold_sell = 0;
		m_exp_sell = 0;
		m_fav_flg = 0;

		// The skill record's cache entries are released before the reference is dropped, so they
		// do not stay behind in the shared cache.
		if(m_skill_user != null){
			m_skill_user.ClearCacheData();
			m_skill_user = null;
		}

		// キャッシュデータをクリア
		InnerClearCacheData();
	}

	/**
	 * キャッシュデータをクリア.
	 */
	public override void ClearCacheData()
	{
		base.ClearCacheData();
		InnerClearCacheData();
	}

	/**
	 * キャッシュデータをクリア.
	 */
	private void InnerClearCacheData()
	{
		// Each cached master is dropped by the identifier recorded when it was looked up; the
		// identifier is also reset, so the next getter call looks the master up again.
		AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();

		if(m_forquery_ability_master != null){
			cache_data_manager.DropObject(m_forquery_ability_master);
			m_forquery_ability_master = null;
			m_ability_master = null;
		}

		if(m_forquery_addnumeff_master != null){
			cache_data_manager.DropObject(m_forquery_addnumeff_master);
			m_forquery_addnumeff_master = null;
			m_addnumeff_master = null;
		}
	}

	/**
	 * コピー.
	 */
	public override void CopyFrom(System.Object src)
	{
		base.CopyFrom(src);
		CopyFromWithoutRelateClass(src);
	}

	/**
	 * コピー(アソシエーション関連なし).
	 */
	public void CopyFromWithoutRelateClass(System.Object src)
	{
		// Only the scalar fields are copied; the skill record and cached masters stay as they are,
		// and a source of any other type changes nothing.
		Type type_src = src.GetType();

		if( type_src.Equals(typeof(AppAbilityUserData)) ||
		    type_src.IsSubclassOf(typeof(AppAbilityUserData))){
			AppAbilityUserData src_ability_user = (AppAbilityUserData)src;
			m_id = src_ability_user.GetUserAbilityId();
			m_user_id = src_ability_user.GetUserId();
			m_user_unit_id = src_ability_user.GetUserUnitId();
			m_unit_seq = src_ability_user.GetUnitSeq();
			m_ability_id = src_ability_user.GetAbilityId();
			m_add_num = src_ability_user.GetAddNum();
			m_gold_sell = src_ability_user.GetGoldSell();
			m_exp_sell = src_ability_user.GetExpSell();
			m_fav_flg = src_ability_user.GetFavFlg();
		}
	}

	/**
	 * JSON形式に変換.
	 */
	public override aeJson.aeJsonData SerializeToJson()
	{
		// The base class builds the JSON object first, and this class's fields are added to it.
		aeJson.aeJsonData obj = base.SerializeToJson();

		// ここから先は実データの値を格納
		AppDataUtil.SetLongValue(obj, "id", m_id);
		AppDataUtil.SetLongValue(obj, "user_id", m_user_id);
		AppDataUtil.SetLongValue(obj, "user_unit_id", m_user_unit_id);
		AppDataUtil.SetIntValue(obj, "unit_seq", m_unit_seq);
		AppDataUtil.SetIntValue(obj, "ability_id", m_ability_id);
		AppDataUtil.SetIntValue(obj, "add_num", m_add_num);
		AppDataUtil.SetIntValue(obj, "gold_sell", m_gold_sell);
		AppDataUtil.SetIntValue(obj, "exp_sell", m_exp_sell);
		AppDataUtil.SetIntValue(obj, "fav_flg", m_fav_flg);

		return obj;
	}

	/**
	 * JSON形式から変換.
	 */
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		base.UnserializeFrom(src_data, must_exists);
		// Every field passes the caller's must_exists rule on to AppDataUtil.
		m_id = AppDataUtil.GetLongValue(src_data, "id", must_exists);
		m_user_id = AppDataUtil.GetLongValue(src_data, "user_id", must_exists);
		m_user_unit_id = AppDataUtil.GetLongValue(src_data, "user_unit_id", must_exists);
		m_unit_seq = AppDataUtil.GetIntValue(src_data, "unit_seq", must_exists);
		m_ability_id = AppDataUtil.GetIntValue(src_data, "ability_id", must_exists);
		m_add_num = AppDataUtil.GetIntValue(src_data, "add_num", must_exists);
		m_gold_sell = AppDataUtil.GetIntValue(src_data, "gold_sell", must_exists);
		m_exp_sell = AppDataUtil.GetIntValue(src_data, "exp_sell", must_exists);
		m_fav_flg = AppDataUtil.GetIntValue(src_data, "fav_flg", must_exists);
	}

	/**
	 * マスタデータを引き当てる.
	 */
	public AppAbilityMasterData GetMasterData()
	{
		// The cache key comes from a throwaway master object given only the ability ID, so the key
		// matches the one any other holder of that master would use.
		if(m_forquery_ability_master == null){
			AppAbilityMasterData work_data = new AppAbilityMasterData();
			work_data.SetId(m_ability_id);
			string ability_master_identifer = work_data.GetCacheIdentifier();
			// The identifier is recorded before the lookup, so even a null result counts as looked
			// up and later calls return it without querying again.
			m_forquery_ability_master = ability_master_identifer;

			AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();

			// キャッシュにあるか判定
			if(cache_data_manager.IsExists(ability_master_identifer)){
				// A hit reuses the shared instance through GrabObject, so the entry is released
				// later with DropObject.
				m_ability_master = (AppAbilityMasterData)cache_data_manager.GrabObject(ability_master_identifer);
			}else{
				// 無ければ引き当てる
				m_ability_master = AppDataUtil.QueryAbilityMasterData(m_ability_id);
				// A miss queries by ability ID and stores the result under the same key for other
				// holders.
				cache_data_manager.StoreObject(ability_master_identifer, m_ability_master);
			}
		}

		return m_ability_master;
	}

	/**
	 * 付帯情報取得 - スキル：ユーザ情報.
	 */
	public AppSkillUserData GetSkillUserData()
	{
		// The skill record is built only on first use; after that the held instance is returned,
		// even if the ability ID or add count has changed since.
		if(m_skill_user == null){
			ReflectFromMasterData();
		}

		return m_skill_user;
	}

	/**
	 * 付帯情報取得 - 付加数効果：マスタデータ.
	 */
	public AppAddnumeffMasterData GetAddnumeffMasterData()
	{
		if(m_forquery_addnumeff_master == null){
			// The effect ID is found through two steps: ability master, then its skill master,
			// then that skill's add-count-effect ID.
			AppAbilityMasterData ability_master = GetMasterData();
			AppSkillMasterData skill_master = ability_master.QuerySkillMasterData();
			int add_num_eff_id = skill_master.GetAddnumeffId();

			AppAddnumeffMasterData work_data = new AppAddnumeffMasterData();
			work_data.SetId(add_num_eff_id);
			string add_num_eff_identifer = work_data.GetCacheIdentifier();
			m_forquery_addnumeff_master = add_num_eff_identifer;

			AppCacheDataManager cache_data_manager = AppCacheDataManager.GetInstance();

			// キャッシュにあるか判定
			if(cache_data_manager.IsExists(add_num_eff_identifer)){
				m_addnumeff_master = (AppAddnumeffMasterData)cache_data_manager.GrabObject(add_num_eff_identifer);
			}else{
				// 無ければ引き当てる
				m_addnumeff_master = AppDataUtil.QueryAddnumeffMasterData(add_num_eff_id);
				// When the query finds nothing, a fallback effect with ID 1, a fixed name and
				// three fixed coefficients is built and cached under the requested key.
				if(m_addnumeff_master == null){
					// ここは東側で作ったデータ。本来はマスタにあるはずのデータです。
					m_addnumeff_master = new AppAddnumeffMasterData();
					m_addnumeff_master.SetId(1);
					m_addnumeff_master.SetName("加算値効果－アビリティ用");

					System.Collections.Generic.List<float> coef_list = m_addnumeff_master.GetCoef();
					coef_list.Add(-0.4f);
					coef_list.Add(5.0f);
					coef_list.Add(1.0f);
				}

				cache_data_manager.StoreObject(add_num_eff_identifer, m_addnumeff_master);
			}
		}

		return m_addnumeff_master;
	}

	/**
	 * マスタデータから各種情報を取得.
	 */
	public bool ReflectFromMasterData()
	{
		// いったんキャッシュを破棄
		if(m_skill_user != null){
			// The previous skill record is disposed but kept in the field until a new one replaces
			// it below.
			m_skill_user.Dispose();
		}

		// A missing ability master stops the rebuild before any skill record or sell value is
		// changed.
		AppAbilityMasterData master_data = GetMasterData();
		if(master_data == null){
			// マスタにデータが存在しない！
			Debug.LogError("Data invalid !! id = " + m_ability_id);
			return false;
		}

		// The new skill record gets a fixed skill-record ID of 1, this record's user ID and add
		// count, and the skill ID from the ability master, then fills itself from its own masters.
		m_skill_user = new AppSkillUserData();
		m_skill_user.SetUserSkillId(1);
		m_skill_user.SetUserId(m_user_id);
		m_skill_user.SetSkillId(master_data.GetSkillId());

		m_skill_user.SetAddNum(m_add_num);
		m_skill_user.ReflectFromMasterData();

		// If the effect master is missing, the method returns false with the new skill record
		// already in place and the sell values unchanged.
		AppAddnumeffMasterData add_num_eff_master = GetAddnumeffMasterData();
		if(add_num_eff_master == null){
			// マスタにデータが存在しない！
			Debug.LogError("Data invalid !! addnumeff_master_id = " + m_skill_user.GetAddnumeffId());
			return false;
		}

		// Sell values grow with the add count; for example a master gold sell of 100 with add
		// count 2 gives 100 × 3 = 300.
		m_gold_sell = master_data.GetGoldSell() * (m_add_num + 1);
		m_exp_sell = master_data.GetExpSell() * (m_add_num + 1);

		return true;
	}

	/**
	 * パラメータ取得.
	 */
	public long GetUserAbilityId()
	{
		return m_id;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetUserAbilityId(long id)
	{
		m_id = id;
	}

	/**
	 * パラメータ取得.
	 */
	public long GetUserId()
	{
		return m_user_id;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetUserId(long user_id)
	{
		m_user_id = user_id;
	}

	/**
	 * パラメータ取得.
	 */
	public long GetUserUnitId()
	{
		return m_user_unit_id;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetUserUnitId(long user_unit_id)
	{
		m_user_unit_id = user_unit_id;
	}

	/**
	 * パラメータ取得.
	 */
	public int GetUnitSeq()
	{
		return m_unit_seq;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetUnitSeq(int unit_seq)
	{
		m_unit_seq = unit_seq;
	}

	/**
	 * パラメータ取得.
	 */
	public int GetAbilityId()
	{
		return m_ability_id;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetAbilityId(int ability_id)
	{
		m_ability_id = ability_id;
	}

	/**
	 * パラメータ取得.
	 */
	public int GetAddNum()
	{
		return m_add_num;
	}

	/**
	 * パラメータ設定.
	 */
	public void SetAddNum(int add_num)
	{
		m_add_num = add_num;
	}

	/**
	 * 売却金額取得.
	 */
	public int GetGoldSell()
	{
		return m_gold_sell;
	}

	/**
	 * 売却金額設定.
	 */
	public void SetGoldSell(int gold_sell)
	{
		m_gold_sell = gold_sell;
	}

	/**
	 * 売却経験値取得.
	 */
	public int GetExpSell()
	{
		return m_exp_sell;
	}

	/**
	 * 売却経験値設定.
	 */
	public void SetExpSell(int exp_sell)
	{
		m_exp_sell = exp_sell;
	}

	/**
	 * お気に入りフラグ取得.
	 */
	public int GetFavFlg()
	{
		return m_fav_flg;
	}

	/**
	 * お気に入りフラグ設定.
	 */
	public void SetFavFlg(int fav_flg)
	{
		m_fav_flg = fav_flg;
	}

	/**
	 * お気に入り判定.
	 */
	public bool IsFavorite()
	{
		// Only a flag of exactly 1 counts as a favourite; 0 and every other value return false.
		if(m_fav_flg == 0){
			return false;
		}else if(m_fav_flg == 1){
			return true;
		}

		return false;
	}

	/**
	 * アビリティがNEWかどうかを判定.
	 */
	public bool IsNewAbility()
	{
		// The NEW mark is keyed by the master's ID, so a missing master always reads as not new.
		AppAbilityMasterData master_ability = GetMasterData();

		if(master_ability == null){
			return false;
		}

		AppNewmarkDataContainer newmark_data_container = AppNewmarkDataContainer.GetInstance();

		return newmark_data_container.IsNewAbility(master_ability.GetId());
	}

	/**
	 * NEWマークのフラグを解除.
	 */
	public void DropAbilityNew()
	{
		// Does nothing when no ability master is found.
		AppAbilityMasterData master_ability = GetMasterData();

		if(master_ability == null){
			return;
		}

		AppNewmarkDataContainer newmark_data_container = AppNewmarkDataContainer.GetInstance();

		newmark_data_container.DropAbilityNew(master_ability.GetId());
	}
}
