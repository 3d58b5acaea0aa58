/*
 * Holds one NPC user row: an id, name, rankname_id, profile, level and a list of NPC unit IDs read
 * under the prefix "npc_unit_id" with a count of 3. SerializeToJson drops non-positive unit IDs
 * before writing. UnserializeFrom keeps every value it reads, zeros included, unlike the ability
 * filter in AppNpcUnitMasterData. The list instance is created once and refilled in place, so a
 * reference from GetNpcUnitIds keeps seeing the current contents.
 */
using System.Collections;
using System.Collections.Generic;
using aeJson;

//! MstNpcUserテーブル用
public class AppNpcUserMasterData : aeBase, AppIMasterData
{
	// field
	private int		m_id;
	private string	m_name;
	private int		m_rankname_id;
	private string	m_profile;
	private int		m_level;
	/// <summary>
	/// This may contain zero or negative IDs after UnserializeFrom, because only SerializeToJson
	/// filters them out.
	/// </summary>
	private List<int>		m_npc_unit_ids;
	
	// constructor,destructor
	public AppNpcUserMasterData()
	{
		// The list must exist before InnerClear clears it.
		m_npc_unit_ids = new List<int>();

		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		m_npc_unit_ids = null;

		base.Dispose();
	}



	// interface AppIMasterData
	public string GetClassName()
	{
		return ("NpcUser");
	}
	public string GetCacheIdentifier()
	{
		// For example, id 7 gives "NpcUser_7".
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
		m_id			= 0;
		m_name			= string.Empty;
		m_rankname_id	= 0;
		m_profile		= string.Empty;
		m_level			= 0;
		AppDataUtil.SafeDeepClearData(m_npc_unit_ids);

	}




	//! コピーする
	public void CopyFrom(System.Object src)
	{
		System.Type type = src.GetType();
		if( type.Equals(typeof(AppNpcUserMasterData)) || type.IsSubclassOf(typeof(AppNpcUserMasterData)) )
		{
			AppNpcUserMasterData masterdata = (AppNpcUserMasterData)src;
			m_id			= masterdata.GetId();
			m_name			= masterdata.GetName();
			m_rankname_id	= masterdata.GetRanknameId();
			m_profile		= masterdata.GetProfile();
			m_level			= masterdata.GetLevel();
			// Clears and then appends, so this object keeps its own list instead of sharing the
			// source's.
			m_npc_unit_ids.Clear();
			foreach( int npc_unit_id in masterdata.GetNpcUnitIds() )
			{
				m_npc_unit_ids.Add(npc_unit_id);
			}
		}
	}




	//! Jsonシリアライズ化
	public aeJsonData SerializeToJson()
	{
		aeJsonData masterdata_root = aeJsonData.NewObjectJsonData();
		
		List<int> work_npc_unit_ids	= new List<int>();

		AppDataUtil.SetIntValue(masterdata_root, "id", m_id);
		AppDataUtil.SetStringValue(masterdata_root, "name", m_name);
		AppDataUtil.SetIntValue(masterdata_root, "rankname_id", m_rankname_id);
		AppDataUtil.SetStringValue(masterdata_root, "profile", m_profile);
		AppDataUtil.SetIntValue(masterdata_root, "level", m_level);
		work_npc_unit_ids.Clear();
		foreach( int npc_unit_id in m_npc_unit_ids )
		{
			// For example, [4,0,9] is written as [4,9]; m_npc_unit_ids itself is left unchanged.
			if (npc_unit_id > 0 )
				work_npc_unit_ids.Add(npc_unit_id);
		}
		AppDataUtil.SetIntValues(masterdata_root, "npc_unit_id", work_npc_unit_ids, AppDataConst.eRefkeyMode.Normal);
		
		return masterdata_root;
	}
	
	//! Jsonアンシリアライズ化
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		List<int> work_npc_unit_ids	= new List<int>();

		m_id			= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_name			= AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_rankname_id	= AppDataUtil.GetIntValue(src_data, "rankname_id", must_exists);
		m_profile		= AppDataUtil.GetStringValue(src_data, "profile", must_exists);
		m_level			= AppDataUtil.GetIntValue(src_data, "level", must_exists);
		// Reads into a temporary list, so m_npc_unit_ids is touched only after every scalar field
		// has been read.
		AppDataUtil.GetIntValues(work_npc_unit_ids, src_data, "npc_unit_id", 3, must_exists, AppDataConst.eRefkeyMode.Normal);
		
		// Refills the same list instance instead of replacing it, so references obtained earlier
		// from GetNpcUnitIds see the new IDs.
		m_npc_unit_ids.Clear();
		foreach( int npc_unit_id in work_npc_unit_ids )
		{
			m_npc_unit_ids.Add(npc_unit_id);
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




	//! 名前を取得する
	public string GetName()
	{
		return (m_name);
	}

	//! 名前を設定する
	public void SetName(string name)
	{
		m_name = name;
	}




	//! rankname_idを取得する
	public int GetRanknameId()
	{
		return (m_rankname_id);
	}

	//! rankname_idを設定する
	public void SetRanknameId(int rankname_id)
	{
		m_rankname_id = rankname_id;
	}




	//! プロフィールを取得する
	public string GetProfile()
	{
		return (m_profile);
	}

	//! プロフィールを設定する
	public void SetProfile(string profile)
	{
		m_profile = profile;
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




	//! NPCユニットID群を取得する
	public List<int>		GetNpcUnitIds()
	{
		// Returns the live list; changes made by a caller are written out by the next
		// SerializeToJson.
		return (m_npc_unit_ids);
	}


}
