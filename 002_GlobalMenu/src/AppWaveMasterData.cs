/*
 * Holds one wave's master record: its quest and theme ids, clear conditions, enemy and event unit
 * setup, per-turn data, drop tables and evaluation coefficients. A record is filled from a parsed
 * JSON dictionary by UnserializeFrom and written back in the same key layout by SerializeToJson.
 * CopyFrom duplicates another record, making new turn objects instead of sharing them. The lists
 * and fixed-size arrays are allocated once in the constructor and reused by Clear, CopyFrom and
 * UnserializeFrom. Dispose nulls them, so the record must not be refilled after Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AppWaveMasterData : aeBase, AppIMasterData
{
	/// <summary>
	/// Upper bound on how many "clear_cond_val" entries UnserializeFrom reads into
	/// m_clear_cond_vals.
	/// </summary>
	public const int CLEAR_COND_VAL_NUM_MAX = 3;
	/// <summary>
	/// Sets the length of all six drop arrays (item, unit and ability ids and probs), not only the
	/// item ones.
	/// </summary>
	public const int DROP_ITEM_SETNUM = 5;
	/// <summary>
	/// Sets the length of the two res piece arrays, one more slot than each drop array.
	/// </summary>
	public const int RES_PIECE_SETNUM = 6;
	
	private int m_id;
	private int m_quest_id;
	private string m_name;
	private int m_cooktheme_id;
	private int m_difficulty_num;
	private int m_clear_cond_type;
	/// <summary>
	/// Filled by UnserializeFrom and CopyFrom, and replaced by reference in SetClearCondVals.
	/// </summary>
	private List<int> m_clear_cond_vals;
	private string m_cooktheme_msg;
	private string m_clear_cond_msg;
	private int m_is_boss;
	private int m_examiner_id;
	private int m_enemy_unit_id;
	private int m_enemy_unit_level;
	private int m_enemy_unit_add_num;
	private int m_enemy_unit_skill_id;
	/// <summary>
	/// Parallel to m_enemy_ability_add_nums: entry i of one goes with entry i of the other.
	/// UnserializeFrom keeps them the same length by adding to both together.
	/// </summary>
	private List<int> m_enemy_ability_ids;
	private List<int> m_enemy_ability_add_nums;
	/// <summary>
	/// Turn objects created by CopyFrom and UnserializeFrom belong to this record alone.
	/// </summary>
	private List<AppWaveTurnMasterData> m_turn_list;
	private int m_event_unit_id;
	private int m_event_unit_level;
	private int m_event_unit_skill_id;
	private int m_drop_lottery_num;
	private int m_drop_item_num_max;
	private int m_drop_unit_num_max;
	private int m_drop_ability_num_max;
	/// <summary>
	/// The scalar drop and res piece fields are serialized under the same base keys as the matching
	/// arrays below.
	/// </summary>
	private int m_drop_item_id;
	private float m_drop_item_prob;
	private int m_drop_unit_id;
	private float m_drop_unit_prob;
	private int m_drop_ability_id;
	private float m_drop_ability_prob;
	private int m_res_piece_id;
	private float m_res_piece_prob;
	/// <summary>
	/// The eight arrays are fixed-length buffers created in the constructor. No setter replaces
	/// them, so their lengths stay at the set constants until Dispose.
	/// </summary>
	private int[] m_drop_item_ids;
	private float[] m_drop_item_probs;
	private int[] m_drop_unit_ids;
	private float[] m_drop_unit_probs;
	private int[] m_drop_ability_ids;
	private float[] m_drop_ability_probs;
	private int[] m_res_piece_ids;
	private float[] m_res_piece_probs;
	private float m_piece_examiner_eval_coef;
	private float m_piece_eval_coef_a;
	private float m_piece_eval_coef_b;
	private string m_phrase_idstr;
	
	/// <summary>
	/// The collections must exist before InnerClear runs, because InnerClear passes each of them to
	/// AppDataUtil.SafeDeepClearData.
	/// </summary>
	public AppWaveMasterData()
	{
		m_clear_cond_vals = new List<int>();
		m_enemy_ability_ids = new List<int>();
		m_enemy_ability_add_nums = new List<int>();
		m_turn_list = new List<AppWaveTurnMasterData>();
		m_drop_item_ids = new int[DROP_ITEM_SETNUM];
		m_drop_item_probs = new float[DROP_ITEM_SETNUM];
		m_drop_unit_ids = new int[DROP_ITEM_SETNUM];
		m_drop_unit_probs = new float[DROP_ITEM_SETNUM];
		m_drop_ability_ids = new int[DROP_ITEM_SETNUM];
		m_drop_ability_probs = new float[DROP_ITEM_SETNUM];
		m_res_piece_ids = new int[RES_PIECE_SETNUM];
		m_res_piece_probs = new float[RES_PIECE_SETNUM];
		InnerClear();
	}
	
	/// <summary>
	/// Clears first while the collections still exist, then drops the references. Afterwards
	/// CopyFrom and UnserializeFrom would throw NullReferenceException on the nulled lists.
	/// </summary>
	public override void Dispose()
	{
		InnerClear();
		m_clear_cond_vals = null;
		m_enemy_ability_ids = null;
		m_enemy_ability_add_nums = null;
		m_turn_list = null;
		m_drop_item_ids = null;
		m_drop_item_probs = null;
		m_drop_unit_ids = null;
		m_drop_unit_probs = null;
		m_drop_ability_ids = null;
		m_drop_ability_probs = null;
		m_res_piece_ids = null;
		m_res_piece_probs = null;
		base.Dispose();
	}
	
	public string GetClassName()
	{
		// A fixed type tag, used as the prefix of the cache identifier.
		return "Wave";
	}
	
	/// <summary>
	/// Joins the type tag and the id with an underscore, e.g. id 120 gives "Wave_120". Two records
	/// with the same id get the same key.
	/// </summary>
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}
	
	/// <summary>
	/// Public reset. It keeps the allocated lists and arrays, so the record can be refilled without
	/// new allocations.
	/// </summary>
	public void Clear()
	{
		InnerClear();
	}
	
	/// <summary>
	/// Resets every scalar to zero or an empty string and hands every list and array to the shared
	/// clear helper. This is the state a new record starts in.
	/// </summary>
	private void InnerClear()
	{
		m_id = 0;
		m_quest_id = 0;
		m_name = string.Empty;
		m_cooktheme_id = 0;
		m_difficulty_num = 0;
		m_clear_cond_type = 0;
		AppDataUtil.SafeDeepClearData(m_clear_cond_vals);
		m_cooktheme_msg = string.Empty;
		m_clear_cond_msg = string.Empty;
		m_is_boss = 0;
		m_examiner_id = 0;
		m_enemy_unit_id = 0;
		m_enemy_unit_level = 0;
		m_enemy_unit_add_num = 0;
		m_enemy_unit_skill_id = 0;
		AppDataUtil.SafeDeepClearData(m_enemy_ability_ids);
		AppDataUtil.SafeDeepClearData(m_enemy_ability_add_nums);
		AppDataUtil.SafeDeepClearData(m_turn_list);
		m_event_unit_id = 0;
		m_event_unit_level = 0;
		m_event_unit_skill_id = 0;
		m_drop_lottery_num = 0;
		m_drop_item_num_max = 0;
		m_drop_unit_num_max = 0;
		m_drop_ability_num_max = 0;
		m_drop_item_id = 0;
		m_drop_item_prob = 0f;
		m_drop_unit_id = 0;
		m_drop_unit_prob = 0f;
		m_drop_ability_id = 0;
		m_drop_ability_prob = 0f;
		m_res_piece_id = 0;
		m_res_piece_prob = 0f;
		AppDataUtil.SafeDeepClearData(m_drop_item_ids);
		AppDataUtil.SafeDeepClearData(m_drop_item_probs);
		AppDataUtil.SafeDeepClearData(m_drop_unit_ids);
		AppDataUtil.SafeDeepClearData(m_drop_unit_probs);
		AppDataUtil.SafeDeepClearData(m_drop_ability_ids);
		AppDataUtil.SafeDeepClearData(m_drop_ability_probs);
		AppDataUtil.SafeDeepClearData(m_res_piece_ids);
		AppDataUtil.SafeDeepClearData(m_res_piece_probs);
		m_piece_examiner_eval_coef = 0f;
		m_piece_eval_coef_a = 0f;
		m_piece_eval_coef_b = 0f;
		m_phrase_idstr = string.Empty;
	}
	
	/// <summary>
	/// Copies only when src is an AppWaveMasterData or a subclass; any other type leaves this
	/// record unchanged without an error. A null src throws at GetType.
	/// </summary>
	public void CopyFrom(System.Object src)
	{
		Type src_type;
		
		src_type = src.GetType();
		if (src_type.Equals(typeof(AppWaveMasterData)) || src_type.IsSubclassOf(typeof(AppWaveMasterData)))
		{
			AppWaveMasterData src_data;
			
			src_data = (AppWaveMasterData)src;
			m_id = src_data.GetId();
			m_quest_id = src_data.GetQuestId();
			m_name = src_data.GetName();
			m_cooktheme_id = src_data.GetCookthemeId();
			m_difficulty_num = src_data.GetDifficultyNum();
			m_clear_cond_type = src_data.GetClearCondType();
			// Lists are cleared and refilled element by element, so this record does not share the
			// source's list objects.
			m_clear_cond_vals.Clear();
			foreach (int data in src_data.GetClearCondVals())
			{
				m_clear_cond_vals.Add(data);
			}
			m_cooktheme_msg = src_data.GetCookthemeMsg();
			m_clear_cond_msg = src_data.GetClearCondMsg();
			m_is_boss = src_data.GetIsBoss();
			m_examiner_id = src_data.GetExaminerId();
			m_enemy_unit_id = src_data.GetEnemyUnitId();
			m_enemy_unit_level = src_data.GetEnemyUnitLevel();
			m_enemy_unit_add_num = src_data.GetEnemyUnitAddNum();
			m_enemy_unit_skill_id = src_data.GetEnemyUnitSkillId();
			m_enemy_ability_ids.Clear();
			foreach (int data in src_data.GetEnemyAbilityIds())
			{
				m_enemy_ability_ids.Add(data);
			}
			m_enemy_ability_add_nums.Clear();
			foreach (int data in src_data.GetEnemyAbilityAddNums())
			{
				m_enemy_ability_add_nums.Add(data);
			}
			// Each turn is copied into a new AppWaveTurnMasterData. Later edits to the source's
			// turns therefore do not reach this record.
			m_turn_list.Clear();
			foreach (AppWaveTurnMasterData data in src_data.GetTurnList())
			{
				AppWaveTurnMasterData copy_data;
				
				copy_data = new AppWaveTurnMasterData();
				copy_data.CopyFrom(data);
				m_turn_list.Add(copy_data);
			}
			m_event_unit_id = src_data.GetEventUnitId();
			m_event_unit_level = src_data.GetEventUnitLevel();
			m_event_unit_skill_id = src_data.GetEventUnitSkillId();
			m_drop_lottery_num = src_data.GetDropLotteryNum();
			m_drop_item_num_max = src_data.GetDropItemNumMax();
			m_drop_unit_num_max = src_data.GetDropUnitNumMax();
			m_drop_ability_num_max = src_data.GetDropAbilityNumMax();
			m_drop_item_id = src_data.GetDropItemId();
			m_drop_item_prob = src_data.GetDropItemProb();
			m_drop_unit_id = src_data.GetDropUnitId();
			m_drop_unit_prob = src_data.GetDropUnitProb();
			m_drop_ability_id = src_data.GetDropAbilityId();
			m_drop_ability_prob = src_data.GetDropAbilityProb();
			m_res_piece_id = src_data.GetResPieceId();
			m_res_piece_prob = src_data.GetResPieceProb();
			// The loops run to the source array's length and write into this record's arrays. Both
			// were sized by the same constructor and no setter resizes them, so the lengths match
			// (5, or 6 for res pieces).
			for (int i = 0;i < src_data.GetDropItemIds().Length;i++)
			{
				m_drop_item_ids[i] = src_data.GetDropItemIds()[i];
			}
			for (int i = 0;i < src_data.GetDropItemProbs().Length;i++)
			{
				m_drop_item_probs[i] = src_data.GetDropItemProbs()[i];
			}
			for (int i = 0;i < src_data.GetDropUnitIds().Length;i++)
			{
				m_drop_unit_ids[i] = src_data.GetDropUnitIds()[i];
			}
			for (int i = 0;i < src_data.GetDropUnitProbs().Length;i++)
			{
				m_drop_unit_probs[i] = src_data.GetDropUnitProbs()[i];
			}
			for (int i = 0;i < src_data.GetDropAbilityIds().Length;i++)
			{
				m_drop_ability_ids[i] = src_data.GetDropAbilityIds()[i];
			}
			for (int i = 0;i < src_data.GetDropAbilityProbs().Length;i++)
			{
				m_drop_ability_probs[i] = src_data.GetDropAbilityProbs()[i];
			}
			for (int i = 0;i < src_data.GetResPieceIds().Length;i++)
			{
				m_res_piece_ids[i] = src_data.GetResPieceIds()[i];
			}
			for (int i = 0;i < src_data.GetResPieceProbs().Length;i++)
			{
				m_res_piece_probs[i] = src_data.GetResPieceProbs()[i];
			}
			m_piece_examiner_eval_coef = src_data.GetPieceExaminerEvalCoef();
			m_piece_eval_coef_a = src_data.GetPieceEvalCoefA();
			m_piece_eval_coef_b = src_data.GetPieceEvalCoefB();
			m_phrase_idstr = src_data.GetPhraseIdstr();
		}
	}
	
	/// <summary>
	/// Builds a new JSON object whose keys mirror those read by UnserializeFrom, so a serialized
	/// record can be read back with the same layout.
	/// </summary>
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData dst_data;
		
		dst_data = aeJson.aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(dst_data, "id", m_id);
		AppDataUtil.SetIntValue(dst_data, "quest_id", m_quest_id);
		AppDataUtil.SetStringValue(dst_data, "name", m_name);
		AppDataUtil.SetIntValue(dst_data, "cooktheme_id", m_cooktheme_id);
		AppDataUtil.SetIntValue(dst_data, "difficulty_num", m_difficulty_num);
		AppDataUtil.SetIntValue(dst_data, "clear_cond_type", m_clear_cond_type);
		// List keys match the reads: "clear_cond_val", and for abilities the base keys with a
		// trailing underscore.
		AppDataUtil.SetIntValues(dst_data, "clear_cond_val", m_clear_cond_vals, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetStringValue(dst_data, "cooktheme_msg", m_cooktheme_msg);
		AppDataUtil.SetStringValue(dst_data, "clear_cond_msg", m_clear_cond_msg);
		AppDataUtil.SetIntValue(dst_data, "is_boss", m_is_boss);
		AppDataUtil.SetIntValue(dst_data, "examiner_id", m_examiner_id);
		AppDataUtil.SetIntValue(dst_data, "enemy_unit_id", m_enemy_unit_id);
		AppDataUtil.SetIntValue(dst_data, "enemy_unit_level", m_enemy_unit_level);
		AppDataUtil.SetIntValue(dst_data, "enemy_unit_add_num", m_enemy_unit_add_num);
		AppDataUtil.SetIntValue(dst_data, "enemy_unit_skill_id", m_enemy_unit_skill_id);
		AppDataUtil.SetIntValues(dst_data, "enemy_ability_id_", m_enemy_ability_ids, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValues(dst_data, "enemy_ability_add_num_", m_enemy_ability_add_nums, AppDataConst.eRefkeyMode.Normal);
		{
			aeJson.aeJsonData array_data;
			
			array_data = aeJson.aeJsonData.NewArrayJsonData();
			foreach (AppWaveTurnMasterData data in m_turn_list)
			{
				array_data.Add(data.SerializeToJson());
			}
			AppDataUtil.SetJsonValue(dst_data, "turn", array_data);
		}
		AppDataUtil.SetIntValue(dst_data, "event_unit_id", m_event_unit_id);
		AppDataUtil.SetIntValue(dst_data, "event_unit_level", m_event_unit_level);
		AppDataUtil.SetIntValue(dst_data, "event_unit_skill_id", m_event_unit_skill_id);
		AppDataUtil.SetIntValue(dst_data, "drop_lottery_num", m_drop_lottery_num);
		AppDataUtil.SetIntValue(dst_data, "drop_item_num_max", m_drop_item_num_max);
		AppDataUtil.SetIntValue(dst_data, "drop_unit_num_max", m_drop_unit_num_max);
		AppDataUtil.SetIntValue(dst_data, "drop_ability_num_max", m_drop_ability_num_max);
		AppDataUtil.SetIntValue(dst_data, "drop_item_id", m_drop_item_id);
		AppDataUtil.SetFloatValue(dst_data, "drop_item_prob", m_drop_item_prob);
		AppDataUtil.SetIntValue(dst_data, "drop_unit_id", m_drop_unit_id);
		AppDataUtil.SetFloatValue(dst_data, "drop_unit_prob", m_drop_unit_prob);
		AppDataUtil.SetIntValue(dst_data, "drop_ability_id", m_drop_ability_id);
		AppDataUtil.SetFloatValue(dst_data, "drop_ability_prob", m_drop_ability_prob);
		AppDataUtil.SetIntValue(dst_data, "res_piece_id", m_res_piece_id);
		AppDataUtil.SetFloatValue(dst_data, "res_piece_prob", m_res_piece_prob);
		// These array writes reuse the base keys of the scalar drop and res piece fields written
		// above, with eRefkeyMode.NoNumFirst. UnserializeFrom reads both forms in the same order.
		AppDataUtil.SetIntValueArr(dst_data, "drop_item_id", m_drop_item_ids, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetFloatValueArr(dst_data, "drop_item_prob", m_drop_item_probs, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetIntValueArr(dst_data, "drop_unit_id", m_drop_unit_ids, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetFloatValueArr(dst_data, "drop_unit_prob", m_drop_unit_probs, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetIntValueArr(dst_data, "drop_ability_id", m_drop_ability_ids, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetFloatValueArr(dst_data, "drop_ability_prob", m_drop_ability_probs, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetIntValueArr(dst_data, "res_piece_id", m_res_piece_ids, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetFloatValueArr(dst_data, "res_piece_prob", m_res_piece_probs, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.SetFloatValue(dst_data, "piece_examiner_eval_coef", m_piece_examiner_eval_coef);
		AppDataUtil.SetFloatValue(dst_data, "piece_eval_coef_a", m_piece_eval_coef_a);
		AppDataUtil.SetFloatValue(dst_data, "piece_eval_coef_b", m_piece_eval_coef_b);
		AppDataUtil.SetStringValue(dst_data, "phrase_idstr", m_phrase_idstr);
		return dst_data;
	}
	
	/// <summary>
	/// Fills the record from one parsed JSON object. must_exists is forwarded for most keys.
	/// difficulty_num, cooktheme_msg, enemy_unit_add_num, the enemy ability lists, the three
	/// num_max fields, the piece coefficients and phrase_idstr are always read as optional,
	/// whatever the caller passes.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		List<int> src_list_ability_ids;
		List<int> src_list_ability_add_nums;
		
		// Temporary lists start empty, so the ability members below are rebuilt only from what
		// this call reads. Earlier contents never survive.
		src_list_ability_ids = new List<int>();
		src_list_ability_add_nums = new List<int>();
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_quest_id = AppDataUtil.GetIntValue(src_data, "quest_id", must_exists);
		m_name = AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_cooktheme_id = AppDataUtil.GetIntValue(src_data, "cooktheme_id", must_exists);
		m_difficulty_num = AppDataUtil.GetIntValue(src_data, "difficulty_num", AppDataConst.eMustExists.False);
		m_clear_cond_type = AppDataUtil.GetIntValue(src_data, "clear_cond_type", must_exists);
		// Reads at most CLEAR_COND_VAL_NUM_MAX (3) values into the existing list.
		AppDataUtil.GetIntValues(m_clear_cond_vals, src_data, "clear_cond_val", CLEAR_COND_VAL_NUM_MAX, must_exists, AppDataConst.eRefkeyMode.Normal);
		m_cooktheme_msg = AppDataUtil.GetStringValue(src_data, "cooktheme_msg", AppDataConst.eMustExists.False);
		m_clear_cond_msg = AppDataUtil.GetStringValue(src_data, "clear_cond_msg", must_exists);
		m_is_boss = AppDataUtil.GetIntValue(src_data, "is_boss", must_exists);
		m_examiner_id = AppDataUtil.GetIntValue(src_data, "examiner_id", must_exists);
		m_enemy_unit_id = AppDataUtil.GetIntValue(src_data, "enemy_unit_id", must_exists);
		m_enemy_unit_level = AppDataUtil.GetIntValue(src_data, "enemy_unit_level", must_exists);
		m_enemy_unit_add_num = AppDataUtil.GetIntValue(src_data, "enemy_unit_add_num", AppDataConst.eMustExists.False);
		m_enemy_unit_skill_id = AppDataUtil.GetIntValue(src_data, "enemy_unit_skill_id", must_exists);
		// Both ability lists are read with a limit of 5 and as optional. A record without ability
		// keys ends with empty ability lists.
		AppDataUtil.GetIntValues(src_list_ability_ids, src_data, "enemy_ability_id_", 5, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.GetIntValues(src_list_ability_add_nums, src_data, "enemy_ability_add_num_", 5, AppDataConst.eMustExists.False, AppDataConst.eRefkeyMode.Normal);
		m_enemy_ability_ids.Clear();
		m_enemy_ability_add_nums.Clear();
		// Keeps only positive ability ids, taking the add num at the same index. For example, ids
		// [12, 0, 7] with add nums [1, 0, 3] become ids [12, 7] and add nums [1, 3]. This needs an
		// add num at every index that has a positive id; a shorter add-num list throws
		// ArgumentOutOfRangeException.
		for (int i = 0;i < src_list_ability_ids.Count;i++)
		{
			int src_data_ability_id;
			
			src_data_ability_id = src_list_ability_ids[i];
			if (src_data_ability_id > 0)
			{
				m_enemy_ability_ids.Add(src_data_ability_id);
				m_enemy_ability_add_nums.Add(src_list_ability_add_nums[i]);
			}
		}
		{
			aeJson.aeJsonData array_data;
			
			// When "turn" is present, the turn list is replaced by new objects, each parsed with
			// the same must_exists. The count comes from AppDataUtil.GetSafeCount.
			array_data = AppDataUtil.GetJsonValue(src_data, "turn", must_exists);
			if (array_data != null)
			{
				m_turn_list.Clear();
				for (int i = 0;i < AppDataUtil.GetSafeCount(array_data);i++)
				{
					AppWaveTurnMasterData data;
					
					data = new AppWaveTurnMasterData();
					data.UnserializeFrom(array_data[i], must_exists);
					m_turn_list.Add(data);
				}
			}
			else if (must_exists == AppDataConst.eMustExists.True)
			{
				m_turn_list.Clear();
			}
		}
		m_event_unit_id = AppDataUtil.GetIntValue(src_data, "event_unit_id", must_exists);
		m_event_unit_level = AppDataUtil.GetIntValue(src_data, "event_unit_level", must_exists);
		m_event_unit_skill_id = AppDataUtil.GetIntValue(src_data, "event_unit_skill_id", must_exists);
		m_drop_lottery_num = AppDataUtil.GetIntValue(src_data, "drop_lottery_num", must_exists);
		m_drop_item_num_max = AppDataUtil.GetIntValue(src_data, "drop_item_num_max", AppDataConst.eMustExists.False);
		m_drop_unit_num_max = AppDataUtil.GetIntValue(src_data, "drop_unit_num_max", AppDataConst.eMustExists.False);
		m_drop_ability_num_max = AppDataUtil.GetIntValue(src_data, "drop_ability_num_max", AppDataConst.eMustExists.False);
		m_drop_item_id = AppDataUtil.GetIntValue(src_data, "drop_item_id", must_exists);
		m_drop_item_prob = AppDataUtil.GetFloatValue(src_data, "drop_item_prob", must_exists);
		m_drop_unit_id = AppDataUtil.GetIntValue(src_data, "drop_unit_id", must_exists);
		m_drop_unit_prob = AppDataUtil.GetFloatValue(src_data, "drop_unit_prob", must_exists);
		m_drop_ability_id = AppDataUtil.GetIntValue(src_data, "drop_ability_id", must_exists);
		m_drop_ability_prob = AppDataUtil.GetFloatValue(src_data, "drop_ability_prob", must_exists);
		m_res_piece_id = AppDataUtil.GetIntValue(src_data, "res_piece_id", must_exists);
		m_res_piece_prob = AppDataUtil.GetFloatValue(src_data, "res_piece_prob", must_exists);
		// Array values are written into the existing fixed buffers, up to their set length. The
		// same base keys were already read as single values just above.
		AppDataUtil.GetIntValueArr(m_drop_item_ids, src_data, "drop_item_id", DROP_ITEM_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.GetFloatValueArr(m_drop_item_probs, src_data, "drop_item_prob", DROP_ITEM_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.GetIntValueArr(m_drop_unit_ids, src_data, "drop_unit_id", DROP_ITEM_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.GetFloatValueArr(m_drop_unit_probs, src_data, "drop_unit_prob", DROP_ITEM_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.GetIntValueArr(m_drop_ability_ids, src_data, "drop_ability_id", DROP_ITEM_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.GetFloatValueArr(m_drop_ability_probs, src_data, "drop_ability_prob", DROP_ITEM_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.GetIntValueArr(m_res_piece_ids, src_data, "res_piece_id", RES_PIECE_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		AppDataUtil.GetFloatValueArr(m_res_piece_probs, src_data, "res_piece_prob", RES_PIECE_SETNUM, must_exists, AppDataConst.eRefkeyMode.NoNumFirst);
		m_piece_examiner_eval_coef = AppDataUtil.GetFloatValue(src_data, "piece_examiner_eval_coef", AppDataConst.eMustExists.False);
		m_piece_eval_coef_a = AppDataUtil.GetFloatValue(src_data, "piece_eval_coef_a", AppDataConst.eMustExists.False);
		m_piece_eval_coef_b = AppDataUtil.GetFloatValue(src_data, "piece_eval_coef_b", AppDataConst.eMustExists.False);
		m_phrase_idstr = AppDataUtil.GetStringValue(src_data, "phrase_idstr", AppDataConst.eMustExists.False);
	}
	
	public int GetId()
	{
		return m_id;
	}
	
	public void SetId(int id)
	{
		m_id = id;
	}
	
	public int GetQuestId()
	{
		return m_quest_id;
	}
	
	public void SetQuestId(int quest_id)
	{
		m_quest_id = quest_id;
	}
	
	public string GetName()
	{
		return m_name;
	}
	
	public void SetName(string name)
	{
		m_name = name;
	}
	
	public int GetCookthemeId()
	{
		return m_cooktheme_id;
	}
	
	public void SetCookthemeId(int cooktheme_id)
	{
		m_cooktheme_id = cooktheme_id;
	}
	
	public int GetDifficultyNum()
	{
		return m_difficulty_num;
	}
	
	public void SetDifficultyNum(int difficulty_num)
	{
		m_difficulty_num = difficulty_num;
	}
	
	public int GetClearCondType()
	{
		return m_clear_cond_type;
	}
	
	public void SetClearCondType(int clear_cond_type)
	{
		m_clear_cond_type = clear_cond_type;
	}
	
	/// <summary>
	/// Returns the live list; callers that change it change this record.
	/// </summary>
	public List<int> GetClearCondVals()
	{
		return m_clear_cond_vals;
	}
	
	/// <summary>
	/// Stores the caller's list itself, so later Clear, CopyFrom or UnserializeFrom calls modify
	/// that list. A null list makes CopyFrom throw on Clear.
	/// </summary>
	public void SetClearCondVals(List<int> clear_cond_vals)
	{
		m_clear_cond_vals = clear_cond_vals;
	}
	
	public string GetCookthemeMsg()
	{
		return m_cooktheme_msg;
	}
	
	public void SetCookthemeMsg(string cooktheme_msg)
	{
		m_cooktheme_msg = cooktheme_msg;
	}
	
	public string GetClearCondMsg()
	{
		return m_clear_cond_msg;
	}
	
	public void SetClearCondMsg(string clear_cond_msg)
	{
		m_clear_cond_msg = clear_cond_msg;
	}
	
	/// <summary>
	/// Stored as an int and passed through unchanged by copy and serialization.
	/// </summary>
	public int GetIsBoss()
	{
		return m_is_boss;
	}
	
	public void SetIsBoss(int is_boss)
	{
		m_is_boss = is_boss;
	}
	
	public int GetExaminerId()
	{
		return m_examiner_id;
	}
	
	public void SetExaminerId(int examiner_id)
	{
		m_examiner_id = examiner_id;
	}
	
	public int GetEnemyUnitId()
	{
		return m_enemy_unit_id;
	}
	
	public void SetEnemyUnitId(int enemy_unit_id)
	{
		m_enemy_unit_id = enemy_unit_id;
	}
	
	public int GetEnemyUnitLevel()
	{
		return m_enemy_unit_level;
	}
	
	public void SetEnemyUnitLevel(int enemy_unit_level)
	{
		m_enemy_unit_level = enemy_unit_level;
	}
	
	public int GetEnemyUnitAddNum()
	{
		return m_enemy_unit_add_num;
	}
	
	public void SetEnemyUnitAddNum(int enemy_unit_add_num)
	{
		m_enemy_unit_add_num = enemy_unit_add_num;
	}
	
	public int GetEnemyUnitSkillId()
	{
		return m_enemy_unit_skill_id;
	}
	
	public void SetEnemyUnitSkillId(int enemy_unit_skill_id)
	{
		m_enemy_unit_skill_id = enemy_unit_skill_id;
	}
	
	/// <summary>
	/// Live list, parallel to GetEnemyAbilityAddNums. No setter exists; only UnserializeFrom and
	/// CopyFrom fill it.
	/// </summary>
	public List<int> GetEnemyAbilityIds()
	{
		return m_enemy_ability_ids;
	}
	
	/// <summary>
	/// Live list; entry i belongs to ability id i from GetEnemyAbilityIds.
	/// </summary>
	public List<int> GetEnemyAbilityAddNums()
	{
		return m_enemy_ability_add_nums;
	}
	
	/// <summary>
	/// Returns the live list of turn objects owned by this record.
	/// </summary>
	public List<AppWaveTurnMasterData> GetTurnList()
	{
		return m_turn_list;
	}
	
	/// <summary>
	/// Stores the given list by reference. Its turn objects are then shared with the caller until
	/// the next CopyFrom or a present "turn" key replaces them.
	/// </summary>
	public void SetTurnList(List<AppWaveTurnMasterData> wave_turn_master_data)
	{
		m_turn_list = wave_turn_master_data;
	}
	
	public int GetEventUnitId()
	{
		return m_event_unit_id;
	}
	
	public void SetEventUnitId(int event_unit_id)
	{
		m_event_unit_id = event_unit_id;
	}
	
	public int GetEventUnitLevel()
	{
		return m_event_unit_level;
	}
	
	public void SetEventUnitLevel(int event_unit_level)
	{
		m_event_unit_level = event_unit_level;
	}
	
	public int GetEventUnitSkillId()
	{
		return m_event_unit_skill_id;
	}
	
	public void SetEventUnitSkillId(int event_unit_skill_id)
	{
		m_event_unit_skill_id = event_unit_skill_id;
	}
	
	/// <summary>
	/// Read with the caller's must_exists, unlike the three num_max values below, which are always
	/// optional.
	/// </summary>
	public int GetDropLotteryNum()
	{
		return m_drop_lottery_num;
	}
	
	public void SetDropLotteryNum(int drop_lottery_num)
	{
		m_drop_lottery_num = drop_lottery_num;
	}
	
	public int GetDropItemNumMax()
	{
		return m_drop_item_num_max;
	}
	
	public void SetDropItemNumMax(int drop_item_num_max)
	{
		m_drop_item_num_max = drop_item_num_max;
	}
	
	public int GetDropUnitNumMax()
	{
		return m_drop_unit_num_max;
	}
	
	public void SetDropUnitNumMax(int drop_unit_num_max)
	{
		m_drop_unit_num_max = drop_unit_num_max;
	}
	
	public int GetDropAbilityNumMax()
	{
		return m_drop_ability_num_max;
	}
	
	public void SetDropAbilityNumMax(int drop_ability_num_max)
	{
		m_drop_ability_num_max = drop_ability_num_max;
	}
	
	public int GetDropItemId()
	{
		return m_drop_item_id;
	}
	
	public void SetDropItemId(int drop_item_id)
	{
		m_drop_item_id = drop_item_id;
	}
	
	public float GetDropItemProb()
	{
		return m_drop_item_prob;
	}
	
	public void SetDropItemProb(float drop_item_prob)
	{
		m_drop_item_prob = drop_item_prob;
	}
	
	public int GetDropUnitId()
	{
		return m_drop_unit_id;
	}
	
	public void SetDropUnitId(int drop_unit_id)
	{
		m_drop_unit_id = drop_unit_id;
	}
	
	public float GetDropUnitProb()
	{
		return m_drop_unit_prob;
	}
	
	public void SetDropUnitProb(float drop_unit_prob)
	{
		m_drop_unit_prob = drop_unit_prob;
	}
	
	public int GetDropAbilityId()
	{
		return m_drop_ability_id;
	}
	
	public void SetDropAbilityId(int drop_ability_id)
	{
		m_drop_ability_id = drop_ability_id;
	}
	
	public float GetDropAbilityProb()
	{
		return m_drop_ability_prob;
	}
	
	public void SetDropAbilityProb(float drop_ability_prob)
	{
		m_drop_ability_prob = drop_ability_prob;
	}
	
	public int GetResPieceId()
	{
		return m_res_piece_id;
	}
	
	public void SetResPieceId(int res_piece_id)
	{
		m_res_piece_id = res_piece_id;
	}
	
	public float GetResPieceProb()
	{
		return m_res_piece_prob;
	}
	
	public void SetResPieceProb(float res_piece_prob)
	{
		m_res_piece_prob = res_piece_prob;
	}
	
	/// <summary>
	/// Returns the live 5-slot buffer. Writes through it change this record and are what CopyFrom
	/// copies from.
	/// </summary>
	public int[] GetDropItemIds()
	{
		return m_drop_item_ids;
	}
	
	public float[] GetDropItemProbs()
	{
		return m_drop_item_probs;
	}
	
	public int[] GetDropUnitIds()
	{
		return m_drop_unit_ids;
	}
	
	public float[] GetDropUnitProbs()
	{
		return m_drop_unit_probs;
	}
	
	public int[] GetDropAbilityIds()
	{
		return m_drop_ability_ids;
	}
	
	public float[] GetDropAbilityProbs()
	{
		return m_drop_ability_probs;
	}
	
	/// <summary>
	/// Returns the live 6-slot buffer. Its length follows RES_PIECE_SETNUM, not DROP_ITEM_SETNUM.
	/// </summary>
	public int[] GetResPieceIds()
	{
		return m_res_piece_ids;
	}
	
	public float[] GetResPieceProbs()
	{
		return m_res_piece_probs;
	}
	
	/// <summary>
	/// Optional on read, so a record without this key has 0 after Clear or construction.
	/// </summary>
	public float GetPieceExaminerEvalCoef()
	{
		return m_piece_examiner_eval_coef;
	}
	
	public void SetPieceExaminerEvalCoef(float piece_examiner_eval_coef)
	{
		m_piece_examiner_eval_coef = piece_examiner_eval_coef;
	}
	
	public float GetPieceEvalCoefA()
	{
		return m_piece_eval_coef_a;
	}
	
	public void SetPieceEvalCoefA(float piece_eval_coef_a)
	{
		m_piece_eval_coef_a = piece_eval_coef_a;
	}
	
	public float GetPieceEvalCoefB()
	{
		return m_piece_eval_coef_b;
	}
	
	public void SetPieceEvalCoefB(float piece_eval_coef_b)
	{
		m_piece_eval_coef_b = piece_eval_coef_b;
	}
	
	/// <summary>
	/// Optional on read. It is reset to an empty string, not null, by Clear.
	/// </summary>
	public string GetPhraseIdstr()
	{
		return m_phrase_idstr;
	}
	
	public void SetPhraseIdstr(string phrase_idstr)
	{
		m_phrase_idstr = phrase_idstr;
	}
}
