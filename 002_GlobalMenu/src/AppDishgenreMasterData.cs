/*
 * Holds one dish genre master record with an id, name, description and dlr_idstr, moving them
 * between a server JSON object and its members or copying them from another instance. The
 * constructor, Clear and Dispose all reset the fields through InnerClear, and GetCacheIdentifier
 * builds a key such as Dishgenre_7 from the id.
 */
using System;

public class AppDishgenreMasterData : aeBase, AppIMasterData {
	private int					m_id;
	private string				m_name;
	private string				m_description;
	private string				m_dlr_idstr;
	
	//	コンストラクタ
	public AppDishgenreMasterData()
	{
		InnerClear();
	}


	//	デストラクタ
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}


	/**
		インターフェイス関数(AppIMasterData)
	*/
	public string GetClassName()
	{
		return "Dishgenre";
	}


	//	キャッシュ識別名を返す
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}


	//	クリアする
	public void Clear()
	{
		InnerClear();
	}


	//	クリアする
	private void InnerClear()
	{
		m_id					= 0;
		m_name					= string.Empty;
		m_description			= string.Empty;
		m_dlr_idstr				= string.Empty;

	}
	

	//	CFWデータ版インスタンスの作成
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		// Copies only when src is an AppDishgenreMasterData or a subclass; other types are
		// ignored, and a null src throws at GetType.
		if (src_type.Equals(typeof(AppDishgenreMasterData)) || src_type.IsSubclassOf(typeof(AppDishgenreMasterData))){
			AppDishgenreMasterData src_data = (AppDishgenreMasterData)src;

			// 自分のメンバにコピー
			m_id					= src_data.GetId();
			m_name					= src_data.GetName();
			m_description			= src_data.GetDescription();
			m_dlr_idstr				= src_data.GetDlrIdstr();
		}
	}


	// サーバ用Json出力
	public aeJson.aeJsonData SerializeToJson()
	{
		// Writes the four fields under the same keys that UnserializeFrom reads, so the output of
		// one can be fed back to the other.
		aeJson.aeJsonData output_data = aeJson.aeJsonData.NewObjectJsonData();
		
		//	Output
		AppDataUtil.SetIntValue(output_data, "id", m_id);
		AppDataUtil.SetStringValue(output_data, "name", m_name);
		AppDataUtil.SetStringValue(output_data, "description", m_description);
		AppDataUtil.SetStringValue(output_data, "dlr_idstr", m_dlr_idstr);
		

		return output_data;
	}


	// サーバ用Json入力(値の式チェックつき)
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		
		//	Input
		m_id					= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		// Name, description and dlr_idstr are read, like id, with the caller's must_exists
		// setting; no field here is forced to optional.
		m_name					= AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_description			= AppDataUtil.GetStringValue(src_data, "description", must_exists);
		m_dlr_idstr				= AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		
	}


	//	get
	public int GetId()
	{
		return m_id;
	}


	//	set
	public void SetId(int id)
	{
		m_id = id;
	}


	//	get
	public string GetName()
	{
		return m_name;
	}


	//	set
	public void SetName(string name)
	{
		m_name = name;
	}


	//	get
	public string GetDescription()
	{
		return m_description;
	}


	//	set
	public void SetDescription(string description)
	{
		m_description = description;
	}


	//	get
	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}


	//	set
	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}

}
