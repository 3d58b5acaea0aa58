/*
 * Holds one NPC unit row: scalar stats plus two parallel lists, ability IDs and their add values.
 * These are read under the numbered prefixes "ability_id_" and "ability_add_num_" with a count of
 * 5. UnserializeFrom keeps only positive ability IDs, each with the add value at the same index,
 * so the two lists stay aligned. SerializeToJson writes the lists as they are with the same
 * prefixes and mode, so after a round trip dropped entries stay absent. The getters return the
 * live lists, which CopyFrom reads element by element into this object's own lists.
 */
using System.Collections;
using System.Collections.Generic;
using aeJson;

//! MstNpcUnitテーブル用
public class AppNpcUnitMasterData : aeBase, AppIMasterData
{
	// field
	private int		m_id;
	private int		m_unit_id;
	private int		m_level;
	private int		m_exp_next;
	private int		m_atk;
	private int		m_add_num;
	private int		m_skill_id;
	/// <summary>
	/// Index i here pairs with index i of m_ability_add_nums, and UnserializeFrom adds to both
	/// together to keep them the same length.
	/// </summary>
	private List<int>		m_ability_ids;
	private List<int>		m_ability_add_nums;
	
	// constructor,destructor
	public AppNpcUnitMasterData()
	{
		// The lists must exist before InnerClear, which clears them.
		m_ability_ids		= new List<int>();
		m_ability_add_nums	= new List<int>();

		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		// After Dispose both getters return null.
		m_ability_ids		= null;
		m_ability_add_nums	= null;

		base.Dispose();
	}



	// interface AppIMasterData
	public string GetClassName()
	{
		return ("NpcUnit");
	}
	public string GetCacheIdentifier()
	{
		return (GetClassName()+"_"+GetId());
	}

	//! クリアする
	public void Clear() 
	{
		InnerClear();
	}

	//! クリアする
	private void InnerClear() 
	{
		m_id				= 0;
		m_unit_id			= 0;
		m_level				= 0;
		m_exp_next			= 0;
		m_atk				= 0;
		m_add_num			= 0;
		m_skill_id			= 0;
		AppDataUtil.SafeDeepClearData(m_ability_ids);
		AppDataUtil.SafeDeepClearData(m_ability_add_nums);

	}




	//! コピーする
	public void CopyFrom(System.Object src)
	{
		System.Type type = src.GetType();
		if( type.Equals(typeof(AppNpcUnitMasterData)) || type.IsSubclassOf(typeof(AppNpcUnitMasterData)) )
		{
			AppNpcUnitMasterData masterdata = (AppNpcUnitMasterData)src;
			m_id			= masterdata.GetId();
			m_unit_id		= masterdata.GetUnitId();
			m_level			= masterdata.GetLevel();
			m_exp_next		= masterdata.GetExpNext();
			m_atk			= masterdata.GetAtk();
			m_add_num		= masterdata.GetAddNum();
			m_skill_id		= masterdata.GetSkillId();
			// Clears and then appends, so this object keeps its own list instead of sharing the
			// source's; the same applies to the add values below.
			m_ability_ids.Clear();
			foreach( int ability_id in masterdata.GetAbilityIds() )
			{
				m_ability_ids.Add(ability_id);
			}
			m_ability_add_nums.Clear();
			foreach( int ability_add_num in masterdata.GetAbilityAddNums() )
			{
				m_ability_add_nums.Add(ability_add_num);
			}
		}
	}




	//! Jsonシリアライズ化
	public aeJsonData SerializeToJson()
	{
		aeJsonData masterdata_root = aeJsonData.NewObjectJsonData();
		
		AppDataUtil.SetIntValue(masterdata_root, "id", m_id);
		AppDataUtil.SetIntValue(masterdata_root, "unit_id", m_unit_id);
		AppDataUtil.SetIntValue(masterdata_root, "level", m_level);
		AppDataUtil.SetIntValue(masterdata_root, "exp_next", m_exp_next);
		AppDataUtil.SetIntValue(masterdata_root, "atk", m_atk);
		AppDataUtil.SetIntValue(masterdata_root, "add_num", m_add_num);
		AppDataUtil.SetIntValue(masterdata_root, "skill_id", m_skill_id);
		AppDataUtil.SetIntValues(masterdata_root, "ability_id_", m_ability_ids, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.SetIntValues(masterdata_root, "ability_add_num_", m_ability_add_nums, AppDataConst.eRefkeyMode.Normal);
		
		return masterdata_root;
	}
	
	//! Jsonアンシリアライズ化
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		List<int> lst_ability_id = new List<int>();
		List<int> lst_ability_add_num = new List<int>();

		m_id				= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_unit_id			= AppDataUtil.GetIntValue(src_data, "unit_id", must_exists);
		m_level				= AppDataUtil.GetIntValue(src_data, "level", must_exists);
		m_exp_next			= AppDataUtil.GetIntValue(src_data, "exp_next", must_exists);
		m_atk				= AppDataUtil.GetIntValue(src_data, "atk", must_exists);
		// add_num is read as optional whatever the caller passes, unlike the other scalar fields.
		m_add_num			= AppDataUtil.GetIntValue(src_data, "add_num", AppDataConst.eMustExists.False);
		m_skill_id			= AppDataUtil.GetIntValue(src_data, "skill_id", must_exists);
		// Values are read into temporary lists first, so the stored lists are replaced only after
		// both reads.
		AppDataUtil.GetIntValues(lst_ability_id, src_data, "ability_id_", 5, must_exists, AppDataConst.eRefkeyMode.Normal);
		AppDataUtil.GetIntValues(lst_ability_add_num, src_data, "ability_add_num_", 5, must_exists, AppDataConst.eRefkeyMode.Normal);
		
		m_ability_ids.Clear();
		m_ability_add_nums.Clear();
		// lst_ability_add_num must have at least as many entries as lst_ability_id, or indexing it
		// throws ArgumentOutOfRangeException.
		for( int index=0; index<lst_ability_id.Count; ++index )
		{
			int ability_id = lst_ability_id[index];
			// For example, IDs [10,0,12,0,0] with add values [1,0,3,0,0] give m_ability_ids
			// [10,12] and m_ability_add_nums [1,3]. Zero or negative IDs are dropped together with
			// their add value.
			if (ability_id > 0 ) {
			m_ability_ids.Add(ability_id);
				m_ability_add_nums.Add(lst_ability_add_num[index]);
			}
		}
		
	}




	//! idを取得する
	public int GetId()
	{
		return (m_id);
	}

	//! idを設定する
	public void SetId(int id)
	{
		m_id = id;
	}




	//! unit_idを取得する
	public int GetUnitId()
	{
		return (m_unit_id);
	}

	//! unit_idを設定する
	public void SetUnitId(int unit_id)
	{
		m_unit_id = unit_id;
	}




	//! レベルを取得する
	public int GetLevel()
	{
		return (m_level);
	}

	//! レベルを設定する
	public void SetLevel(int level)
	{
		m_level = level;
	}




	//! 次のレベルに行く時に必要とする経験値を取得する
	public int GetExpNext()
	{
		return (m_exp_next);
	}

	//! 次のレベルに行く時に必要とする経験値を設定する
	public void SetExpNext(int exp_next)
	{
		m_exp_next = exp_next;
	}




	//! ATKを取得する
	public int GetAtk()
	{
		return (m_atk);
	}

	//! ATKを設定する
	public void SetAtk(int atk)
	{
		m_atk = atk;
	}




	//! add_numを取得する
	public int GetAddNum()
	{
		return (m_add_num);
	}

	//! add_numを設定する
	public void SetAddNum(int add_num)
	{
		m_add_num = add_num;
	}




	//! skill_idを取得する
	public int GetSkillId()
	{
		return (m_skill_id);
	}

	//! skill_idを設定する
	public void SetSkillId(int skill_id)
	{
		m_skill_id = skill_id;
	}




	//! 特殊能力群IDを取得する
	public List<int>		GetAbilityIds()
	{
		// Returns the live list, so changes a caller makes show up in this record and in its next
		// SerializeToJson.
		return (m_ability_ids);
	}




	//! 特殊能力補正値群を取得する
	public List<int>		GetAbilityAddNums()
	{
		// This is also the live list. Changing its length without m_ability_ids breaks the index
		// pairing that UnserializeFrom sets up.
		return (m_ability_add_nums);
	}


}
