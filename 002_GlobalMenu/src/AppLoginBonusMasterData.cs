/*
 * Holds one login bonus campaign: id, bonus type, name, maximum stamp count, start and end times,
 * a reward message and a memo. The start and end times are kept as plain strings and are not
 * parsed or compared anywhere in this class. Like the other master records, it resets through
 * InnerClear and copies from its own class or a subclass. It writes and reads the same eight JSON
 * keys. The cache key is "LoginBonus_" plus the id, so two campaigns with the same id collide in
 * the cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
//! ログインボーナスマスター.
public class AppLoginBonusMasterData : aeBase , AppIMasterData
{
	//----------------------------------
	// メンバー変数.
	//----------------------------------
	int		m_id;
	int		m_bonus_type;
	string	m_name;
	/// <summary>
	/// Upper bound on stamps for the campaign; nothing in this class checks a stamp count against
	/// it.
	/// </summary>
	int		m_max_count;
	/// <summary>
	/// Start and end times as raw text; whatever format the data uses passes through unchanged.
	/// </summary>
	string	m_start_date;
	string	m_end_date;
	string	m_msg;
	string	m_memo;
	
	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppLoginBonusMasterData() : base()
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
		return "LoginBonus";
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
	
	/// <summary>
	/// The three ints go to 0 and the five strings to empty strings, so a cleared record holds no
	/// null text.
	/// </summary>
	void InnerClear()
	{
		m_id			= 0;
		m_bonus_type	= 0;
		m_name			= "";
		m_max_count		= 0;
		m_start_date	= "";
		m_end_date		= "";
		m_msg			= "";
		m_memo			= "";
	}
	
	//! パラメータを渡し、自分を複製させる.
	public void CopyFrom(object src)
	{
		System.Type ptype = src.GetType();
		// Any type other than this class or a subclass leaves the record untouched; src must not
		// be null, since GetType is called on it.
		if ((ptype.Equals(typeof(AppLoginBonusMasterData))) || (ptype.IsSubclassOf(typeof(AppLoginBonusMasterData)))) {
			// 同じクラスタイプ(派生クラス含む).
			AppLoginBonusMasterData pdata = (AppLoginBonusMasterData)src;
			
			m_id			= pdata.GetId();
			m_bonus_type	= pdata.GetBonusType();
			m_name			= pdata.GetName();
			m_max_count		= pdata.GetMaxCount();
			m_start_date	= pdata.GetStartDate();
			m_end_date		= pdata.GetEndDate();
			m_msg			= pdata.GetMsg();
			m_memo			= pdata.GetMemo();
		} else {
			// サポートしていないタイプ.
		}
	}
	
	/* シリアライズ後のjsonの例.
	  const data_json = {
	      "id"			: 1,				// ログインボーナスID.
	      "bonus_type"	: 0,				// ボーナスタイプ.
	      "name"		: "ゲーム記念日",		// 名称.
	      "max_count"	: 100,				// スタンプ最大数.
	      "start_date"	: "1900/10/1 9:00",	// 開始日時.
	      "end_date"	: "1900/1/1 9:00",	// 終了日時.
	      "msg"			: "おめ",			// 報酬獲得時のメッセージ.
	      "memo"		: "記念用",			// 運営向けメモ.
	  };
	*/
	//! パラメータを json object へ変換
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData json = aeJson.aeJsonData.NewObjectJsonData();

		// The key set, and which keys are written as ints and which as strings, mirror
		// UnserializeFrom; change both together.
		AppDataUtil.SetIntValue(json,    "id",				m_id);
		AppDataUtil.SetIntValue(json,    "bonus_type",		m_bonus_type);
		AppDataUtil.SetStringValue(json, "name",			m_name);
		AppDataUtil.SetIntValue(json,    "max_count",		m_max_count);
		AppDataUtil.SetStringValue(json, "start_date",		m_start_date);
		AppDataUtil.SetStringValue(json, "end_date",		m_end_date);
		AppDataUtil.SetStringValue(json, "msg",				m_msg);
		AppDataUtil.SetStringValue(json, "memo",			m_memo);

		return json;
	}
	
	/* シリアライズ前のjsonの例.
	  const data_json = [{
	      "id"			: 1,				// ログインボーナスID.
	      "bonus_type"	: 0,				// ボーナスタイプ.
	      "name"		: "ゲーム記念日",		// 名称.
	      "max_count"	: 100,				// スタンプ最大数.
	      "start_date"	: "1900/10/1 9:00",	// 開始日時.
	      "end_date"	: "1900/1/1 9:00",	// 終了日時.
	      "msg"			: "おめ",			// 報酬獲得時のメッセージ.
	      "memo"		: "記念用",			// 運営向けメモ.
	  }];
	*/
	//! json からパラメータを取得
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// All eight reads share one must_exists mode. The fields are assigned in order, so if a
		// read throws partway, the earlier fields already hold new values.
		m_id			= AppDataUtil.GetIntValue(src_data,    "id",				must_exists );
		m_bonus_type	= AppDataUtil.GetIntValue(src_data,    "bonus_type",		must_exists );
		m_name			= AppDataUtil.GetStringValue(src_data, "name",				must_exists );
		m_max_count		= AppDataUtil.GetIntValue(src_data,    "max_count",			must_exists );
		m_start_date	= AppDataUtil.GetStringValue(src_data, "start_date",		must_exists );
		m_end_date		= AppDataUtil.GetStringValue(src_data, "end_date",			must_exists );
		m_msg			= AppDataUtil.GetStringValue(src_data, "msg",				must_exists );
		m_memo			= AppDataUtil.GetStringValue(src_data, "memo",				must_exists );
	}
	
	//------------------------------------------------
	// プロパティ
	//------------------------------------------------
	/*!
		@brief ログインボーナスID.
	*/
	public int GetId() { return m_id; }
	public void SetId(int id) { m_id = id; }

	/*!
		@brief ボーナスタイプ.
	*/
	public int GetBonusType() { return m_bonus_type; }
	public void SetBonusType(int bonus_type) { m_bonus_type = bonus_type; }

	/*!
		@brief 名称.
	*/
	public string GetName() { return m_name; }
	public void SetName(string name) { m_name = name; }

	/*!
		@brief スタンプ最大数.
	*/
	public int GetMaxCount() { return m_max_count; }
	public void SetMaxCount(int max_count) { m_max_count = max_count; }

	/*!
		@brief 開始日時.
	*/
	public string GetStartDate() { return m_start_date; }
	public void SetStartDate(string start_date) { m_start_date = start_date; }

	/*!
		@brief 終了日時.
	*/
	public string GetEndDate() { return m_end_date; }
	public void SetEndDate(string end_date) { m_end_date = end_date; }

	/*!
		@brief 報酬獲得時のメッセージ.
	*/
	public string GetMsg() { return m_msg; }
	public void SetMsg(string msg) { m_msg = msg; }

	/*!
		@brief 運営向けメモ.
	*/
	public string GetMemo() { return m_memo; }
	public void SetMemo(string memo) { m_memo = memo; }

}
