/*
 * Holds one localization record of an id and a language string, and converts it between instance
 * copies, a JSON object and a loaded dictionary. The constructor and Dispose reset both fields,
 * and CopyFrom copies from the same class or a subclass. SerializeToJson and UnserializeFrom share
 * the "id" and "lang" keys. The cache key is "Localize_" plus the id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
//! ローカライズマスターデータ.
public class AppLocalizeMasterData : aeBase , AppIMasterData
{
	//----------------------------------
	// メンバー変数.
	//----------------------------------
	int		m_id;		// ID.
	string	m_lang;		// 翻訳する言語綴り
	
	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppLocalizeMasterData() : base()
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
		return "Localize";
	}

	//! AppIMasterData から継承した、キャッシュのキーを返す関数.
	public string GetCacheIdentifier()
	{
		return this.GetClassName() + "_" + this.GetId();	// キャッシュは左記の識別子を使用.
	}

	//! データを初期化する.
	public void Clear()
	{
		this.InnerClear();
	}
	
	void InnerClear()
	{
		m_id	= 0;
		// An empty string, not null, marks a cleared language.
		m_lang	= "";
	}
	
	//! パラメータを渡し、自分を複製させる.
	public void CopyFrom(object src)
	{
		System.Type ptype = src.GetType();
		// Any other type of src is ignored and leaves both fields unchanged; a null src throws on
		// GetType.
		if ((ptype.Equals(typeof(AppLocalizeMasterData))) || (ptype.IsSubclassOf(typeof(AppLocalizeMasterData)))) {
			// 同じクラスタイプ(派生クラス含む).
			AppLocalizeMasterData pdata = (AppLocalizeMasterData)src;
			
			m_id	= pdata.GetId();
			m_lang	= pdata.GetLang();
		} else {
			// サポートしていないタイプ.
		}
	}
	
	/* シリアライズ後のjsonの例.
	  const data_json = {
	      "id"		: 1,	// ID.
	      "lang"	: "en",	// 翻訳する言語綴り
	  };
	*/
	//! パラメータを json object へ変換
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData json = aeJson.aeJsonData.NewObjectJsonData();

		AppDataUtil.SetIntValue(json,    "id",		m_id);
		AppDataUtil.SetStringValue(json, "lang",	m_lang);

		return json;
	}
	
	/* シリアライズ前のjsonの例.
	  const data_json = [{
	      "id"		: 1,	// ID.
	      "lang"	: "en",	// 翻訳する言語綴り
	  }];
	*/
	//! json からパラメータを取得
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// Both keys are read with the same must_exists mode, so a record lacking "lang" is handled
		// the same way as one lacking "id".
		m_id	= AppDataUtil.GetIntValue(    src_data, "id",		must_exists );
		m_lang	= AppDataUtil.GetStringValue( src_data, "lang",		must_exists );
	}
	
	//------------------------------------------------
	// プロパティ
	//------------------------------------------------
	/*!
		@brief ID.
	*/
	public int GetId() { return m_id; }
	public void SetId(int id) { m_id = id; }

	/*!
		@brief 翻訳する言語綴り
	*/
	public string GetLang() { return m_lang; }
	public void SetLang(string lang) { m_lang = lang; }

}
