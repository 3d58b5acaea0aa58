/*
 * Maps master data names to version numbers held as integer hundredths. Versions are written out
 * as two-decimal text and read in from decimal numbers. UnserializeFrom clears the map and then
 * stores every key of the given dictionary, while SerializeToJson writes each entry back as a
 * string. Unlike the record classes, it has no id or cache key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
//! マスターデータバージョンデータ.
public class AppMasterVersMasterData : aeBase
{
	//----------------------------------
	// メンバー変数.
	//----------------------------------
	Dictionary<string,int>	m_version_set;
	
	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppMasterVersMasterData() : base()
	{
		m_version_set = new Dictionary<string,int>();
		InnerClear();
	}
	
	//! destructor.
	override public void Dispose()
	{
		InnerClear();
		m_version_set = null;
		base.Dispose();
	}

	//! データを初期化する.
	public void Clear()
	{
		this.InnerClear();
	}
	
	void InnerClear()
	{
		m_version_set.Clear();
	}
	
	//! パラメータを渡し、自分を複製させる.
	public virtual void CopyFrom(object src)
	{
		System.Type ptype = src.GetType();
		if ((ptype.Equals(typeof(AppMasterVersMasterData))) || (ptype.IsSubclassOf(typeof(AppMasterVersMasterData)))) {
			// 同じクラスタイプ(派生クラス含む).
			AppMasterVersMasterData pdata = (AppMasterVersMasterData)src;
			m_version_set.Clear();
			foreach(KeyValuePair<string,int> pair in pdata.GetVersionSet()){
				m_version_set[pair.Key] = pair.Value;
			}
		} else {
			// サポートしていないタイプ.
		}
	}
	
	/* シリアライズ後のjsonの例.
	  const data_json = {
	      "Name"  : 1.00,
	      "item"  : 1.00,
	  };
	*/
	//! パラメータを json object へ変換
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData json = aeJson.aeJsonData.NewObjectJsonData();

		foreach(KeyValuePair<string,int> pair in m_version_set){
			// Divides by 100 and formats with two decimals: 150 becomes "1.50".
			string value = ((float)pair.Value/100.0f).ToString("0.00");
			 json[ pair.Key ] = (aeJson.aeJsonData)value;
		}

		return json;
	}
	
	/* シリアライズ前のjsonの例.
	  const data_json = [{
	      { "Name": 1.00 ,item: 1.00 }
	  }];
	*/
	//! json からパラメータを取得
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_version_set.Clear();

		foreach( System.Collections.DictionaryEntry entry in src_data) {
            string keyname = (string)entry.Key;
			// Scales by 100 and rounds to the nearest int, so float error such as 1.15 * 100 =
			// 114.99... still yields 115. Every key in src_data is treated as a version name.
			m_version_set[keyname] = (int)System.Math.Round( (double)(AppDataUtil.GetFloatValue(   src_data, keyname,     must_exists)*100.0f));
		}
	}
	
	//------------------------------------------------
	// プロパティ.
	//------------------------------------------------
	/*!
		@brief バージョンセット.
	*/
	public Dictionary<string,int> GetVersionSet()
	{
		// Returns the live dictionary; CopyFrom on another instance enumerates it.
		return m_version_set;
	}

	/*!
		@brief バージョン値の有無.
	*/
	public bool IsVersionExists(string key)
	{
		return m_version_set.ContainsKey(key);
	}

	/*!
		@brief バージョン値取得.
	*/
	public int GetVersion(string key)
	{
		// Throws KeyNotFoundException for an absent key; check IsVersionExists first.
		return m_version_set[key];
	}

	/*!
		@brief バージョン値設定.
	*/
	public void SetVersion(string key, int version)
	{
		m_version_set[key] = version;
	}

}
