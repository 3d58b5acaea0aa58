/*
 * Holds one phrase row with an int id and two strings, phrase_idstr and data. The cache key is
 * "PhraseData_<id>", and InnerClear, CopyFrom, SerializeToJson and UnserializeFrom all handle the
 * same three fields.
 */
using System.Collections;
using aeJson;

//! MstPhraseDataテーブル用
public class AppPhraseDataMasterData : aeBase, AppIMasterData
{
	// field
	private int		m_id;
	private string	m_phrase_idstr;
	private string	m_data;
	
	// constructor,destructor
	public AppPhraseDataMasterData()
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
		return ("PhraseData");
	}
	public string GetCacheIdentifier()
	{
		// For example, id 8 gives "PhraseData_8".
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
		// Both strings are reset to string.Empty, not null.
		m_phrase_idstr	= string.Empty;
		m_data			= string.Empty;

	}




	//! コピーする
	public void CopyFrom(System.Object src)
	{
		System.Type type = src.GetType();
		// Any other source type is ignored and leaves the current values; a null src throws at
		// GetType.
		if( type.Equals(typeof(AppPhraseDataMasterData)) || type.IsSubclassOf(typeof(AppPhraseDataMasterData)) )
		{
			AppPhraseDataMasterData masterdata = (AppPhraseDataMasterData)src;
			m_id			= masterdata.GetId();
			m_phrase_idstr	= masterdata.GetPhraseIdstr();
			m_data			= masterdata.GetData();
		}
	}




	//! Jsonシリアライズ化
	public aeJsonData SerializeToJson()
	{
		aeJsonData masterdata_root = aeJsonData.NewObjectJsonData();
		
		// These keys match the ones UnserializeFrom reads, so a round trip keeps all three values.
		AppDataUtil.SetIntValue(masterdata_root, "id", m_id);
		AppDataUtil.SetStringValue(masterdata_root, "phrase_idstr", m_phrase_idstr);
		AppDataUtil.SetStringValue(masterdata_root, "data", m_data);
		
		return masterdata_root;
	}
	
	//! Jsonアンシリアライズ化
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// All three fields use the caller's must_exists flag; none is read as optional.
		m_id			= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_phrase_idstr	= AppDataUtil.GetStringValue(src_data, "phrase_idstr", must_exists);
		m_data			= AppDataUtil.GetStringValue(src_data, "data", must_exists);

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




	//! phrase_idstrを取得する
	public string GetPhraseIdstr()
	{
		return (m_phrase_idstr);
	}

	//! phrase_idstrを設定する
	public void SetPhraseIdstr(string phrase_idstr)
	{
		m_phrase_idstr = phrase_idstr;
	}




	//! dataを取得する
	public string GetData()
	{
		return (m_data);
	}

	//! dataを設定する
	public void SetData(string data)
	{
		m_data = data;
	}


}
