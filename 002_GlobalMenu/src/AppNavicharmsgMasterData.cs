/*
 * Holds one message row with an id, a message, a dlr_idstr string, level bounds and a weight.
 * InnerClear, CopyFrom, SerializeToJson and UnserializeFrom each list the same six fields, so
 * adding a field means updating all four.
 */
using System.Collections;
using aeJson;

//! MstNavicharmsgテーブル用
public class AppNavicharmsgMasterData : aeBase, AppIMasterData
{
	// field
	private int		m_id;
	private string	m_msg;
	private string	m_dlr_idstr;
	private int		m_min_level;
	private int		m_max_level;
	private int		m_weight;
	
	// constructor,destructor
	public AppNavicharmsgMasterData()
	{
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();

		base.Dispose();
	}



	// interface AppIMasterData
	public string GetClassName()
	{
		return ("Navicharmsg");
	}
	public string GetCacheIdentifier()
	{
		// For example, id 12 gives "Navicharmsg_12".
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
		// Strings are reset to string.Empty rather than null, so getters return non-null text
		// after Clear.
		m_msg			= string.Empty;
		m_dlr_idstr		= string.Empty;
		m_min_level		= 0;
		m_max_level		= 0;
		m_weight		= 0;
	}




	//! コピーする
	public virtual void CopyFrom(System.Object src)
	{
		System.Type type = src.GetType();
		// Any other source type is ignored and leaves the current values; a null src throws at
		// GetType.
		if( type.Equals(typeof(AppNavicharmsgMasterData)) || type.IsSubclassOf(typeof(AppNavicharmsgMasterData)) )
		{
			AppNavicharmsgMasterData masterdata = (AppNavicharmsgMasterData)src;
			m_id			= masterdata.GetId();
			// Strings are immutable, so copying the reference is enough to keep the two objects
			// independent.
			m_msg			= masterdata.GetMsg();
			m_dlr_idstr		= masterdata.GetDlrIdstr();
			m_min_level		= masterdata.GetMinLevel();
			m_max_level		= masterdata.GetMaxLevel();
			m_weight		= masterdata.GetWeight();
		}
	}




	//! Jsonシリアライズ化
	public aeJsonData SerializeToJson()
	{
		aeJsonData masterdata_root = aeJsonData.NewObjectJsonData();
		
		// These key names match the ones UnserializeFrom reads, so a serialize/unserialize round
		// trip keeps every field.
		AppDataUtil.SetIntValue(masterdata_root, "id", m_id);
		AppDataUtil.SetStringValue(masterdata_root, "msg", m_msg);
		AppDataUtil.SetStringValue(masterdata_root, "dlr_idstr", m_dlr_idstr);
		AppDataUtil.SetIntValue(masterdata_root, "min_level", m_min_level);
		AppDataUtil.SetIntValue(masterdata_root, "max_level", m_max_level);
		AppDataUtil.SetIntValue(masterdata_root, "weight", m_weight);
		
		return masterdata_root;
	}
	
	//! Jsonアンシリアライズ化
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// All six fields use the caller's must_exists flag; none is read as optional.
		m_id			= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_msg			= AppDataUtil.GetStringValue(src_data, "msg", must_exists);
		m_dlr_idstr		= AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		m_min_level		= AppDataUtil.GetIntValue(src_data, "min_level", must_exists);
		m_max_level		= AppDataUtil.GetIntValue(src_data, "max_level", must_exists);
		m_weight		= AppDataUtil.GetIntValue(src_data, "weight", must_exists);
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




	//! メッセージを取得する
	public string GetMsg()
	{
		return (m_msg);
	}

	//! メッセージを設定する
	public void SetMsg(string msg)
	{
		m_msg = msg;
	}




	//! ディーラーエンティティ文字列を取得する
	public string GetDlrIdstr()
	{
		return (m_dlr_idstr);
	}

	//! ディーラーエンティティ文字列を設定する
	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}




	//! 最低レベルを取得する
	public int GetMinLevel()
	{
		return (m_min_level);
	}

	//! 最低レベルを設定する
	public void SetMinLevel(int min_level)
	{
		// Values are stored as given; nothing in this class keeps min_level at or below max_level.
		m_min_level = min_level;
	}




	//! 最高レベルを取得する
	public int GetMaxLevel()
	{
		return (m_max_level);
	}

	//! 最高レベルを設定する
	public void SetMaxLevel(int max_level)
	{
		m_max_level = max_level;
	}




	//! 出現率を取得する
	public int GetWeight()
	{
		return (m_weight);
	}

	//! 出現率を設定する
	public void SetWeight(int weight)
	{
		// The weight is stored as given, with no range check.
		m_weight = weight;
	}
}
