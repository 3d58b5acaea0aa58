/*
 * Holds one help record (id, parent help id, node type, name and description) and moves it between
 * instances, a JSON object and a loaded dictionary. The constructor and Dispose both reset the
 * fields through InnerClear. CopyFrom copies from another instance. SerializeToJson writes the
 * five fields under fixed keys, and UnserializeFrom reads the same keys back, so the key strings
 * in the two methods must stay in step. GetCacheIdentifier joins the class name and the id, so two
 * records with the same id share one cache key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
//! ヘルプマスター.
public class AppHelpMasterData : aeBase , AppIMasterData
{
	//----------------------------------
	// メンバー変数.
	//----------------------------------
	int		m_id;
	int		m_parent_help_id;
	int		m_node_type;
	string	m_name;
	string	m_description;
	
	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppHelpMasterData() : base()
	{
		InnerClear();
	}
	
	//! destructor.
	override public void Dispose()
	{
		InnerClear();
		base.Dispose();
	}

	//! AppIMasterData から継承したデータをクラスに戻すための名前.
	public string GetClassName()
	{
		return "Help";
	}

	//! AppIMasterData から継承した、キャッシュのキーを返す関数.
	public string GetCacheIdentifier()
	{
		// For id 12 this gives "Help_12"; a fresh or cleared record yields "Help_0".
		return this.GetClassName() + "_" + this.GetId();	// キャッシュは左記の識別子を使用.
	}

	//! データを初期化する.
	public void Clear()
	{
		this.InnerClear();
	}
	
	/// <summary>
	/// Ints go to 0 and strings to the empty string, not null, so a fresh or cleared record returns
	/// no null text unless a setter or a load stores one.
	/// </summary>
	void InnerClear()
	{
		m_id				= 0;
		m_parent_help_id	= 0;
		m_node_type			= 0;
		m_name				= "";
		m_description		= "";
	}
	
	//! パラメータを渡し、自分を複製させる.
	public void CopyFrom(object src)
	{
		System.Type ptype = src.GetType();
		// Accepts this exact class or any subclass; for any other type the fields stay as they
		// were and nothing is reported. src must not be null, since GetType is called on it first.
		if ((ptype.Equals(typeof(AppHelpMasterData))) || (ptype.IsSubclassOf(typeof(AppHelpMasterData)))) {
			// 同じクラスタイプ(派生クラス含む).
			AppHelpMasterData pdata = (AppHelpMasterData)src;
			
			m_id				= pdata.GetId();
			m_parent_help_id	= pdata.GetParentHelpId();
			m_node_type			= pdata.GetNodeType();
			m_name				= pdata.GetName();
			m_description		= pdata.GetDescription();
		} else {
			// サポートしていないタイプ.
		}
	}
	
	/* シリアライズ後のjsonの例.
	  const data_json = {
	      "id"				 : 1,						// ヘルプID.
	      "parent_help_id"	 : 0,						// 親ヘルプID.
	      "node_type"		 : 0,						// 参照先タイプ.
	      "name"			 : "ホーム",				// 名前.
	      "description"		 : "ホームの説明文です",	// 説明文.
	  };
	*/
	//! パラメータを json object へ変換
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData json = aeJson.aeJsonData.NewObjectJsonData();

		// Keep these keys identical to those read in UnserializeFrom when changing either.
		AppDataUtil.SetIntValue(json,		"id",					m_id);
		AppDataUtil.SetIntValue(json,		"parent_help_id",		m_parent_help_id);
		AppDataUtil.SetIntValue(json,		"node_type",			m_node_type);
		AppDataUtil.SetStringValue(json,	"name",					m_name);
		AppDataUtil.SetStringValue(json,	"description",			m_description);

		return json;
	}
	
	/* シリアライズ前のjsonの例.
	  const data_json = [{
	      "id"				 : 1,						// ヘルプID.
	      "parent_help_id"	 : 0,						// 親ヘルプID.
	      "node_type"		 : 0,						// 参照先タイプ.
	      "name"			 : "ホーム",				// 名前.
	      "description"		 : "ホームの説明文です",	// 説明文.
	  }];
	*/
	//! json からパラメータを取得
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// src_data is one record's dictionary, and must_exists is passed unchanged to each read,
		// so all five keys are handled the same way when missing.
		m_id				= AppDataUtil.GetIntValue(      src_data, "id",					must_exists);
		m_parent_help_id	= AppDataUtil.GetIntValue(      src_data, "parent_help_id",		must_exists);
		m_node_type			= AppDataUtil.GetIntValue(      src_data, "node_type",			must_exists);
		m_name				= AppDataUtil.GetStringValue(   src_data, "name",				must_exists);
		m_description		= AppDataUtil.GetStringValue(   src_data, "description",		must_exists);
	}
	
	//------------------------------------------------
	// プロパティ
	//------------------------------------------------
	/*!
		@brief ヘルプID.
	*/
	public int GetId() { return m_id; }
	public void SetId(int id) { m_id = id; }

	/*!
		@brief 親ヘルプID.
	*/
	public int GetParentHelpId() { return m_parent_help_id; }
	public void SetParentHelpId(int parent_help_id) { m_parent_help_id = parent_help_id; }

	/*!
		@brief 参照先タイプ.
	*/
	public int GetNodeType() { return m_node_type; }
	public void SetNodeType(int node_type) { m_node_type = node_type; }

	/*!
		@brief 名前.
	*/
	public string GetName() { return m_name; }
	public void SetName(string name) { m_name = name; }

	/*!
		@brief 説明文.
	*/
	public string GetDescription() { return m_description; }
	public void SetDescription(string description) { m_description = description; }

}
