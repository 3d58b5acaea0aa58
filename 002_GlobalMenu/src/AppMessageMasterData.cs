/*
 * Holds one notice message: id, device type, title, body text, a link string, and the kind, id and
 * count of an attached item. InnerClear resets the fields on construction and on Dispose, and
 * CopyFrom copies from this class or a subclass. SerializeToJson and UnserializeFrom share eight
 * keys. The cache key is "Message_" plus the id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
//! お知らせパラメータマスターデータ.
public class AppMessageMasterData : aeBase , AppIMasterData
{
	//----------------------------------
	// メンバー変数.
	//----------------------------------
	int		m_id;					// MessageId.
	/// <summary>
	/// Stored as a plain int; this class does not compare it with the running platform.
	/// </summary>
	int		m_device_type;			// 端末区分(OS).
	string	m_title;				// タイトル.
	string	m_msg;					// メッセージ.
	/// <summary>
	/// Kept as opaque text and not opened or checked in this class.
	/// </summary>
	string	m_dlr_idstr;			// DLRリンク先URL.
	/// <summary>
	/// The three attach fields are separate ints with their own accessors; nothing here combines
	/// kind and id into an AppItemIdentifier.
	/// </summary>
	int		m_attach_item_kind;		// 添付するアイテムの種族(オブジェクト)
	int		m_attach_item_id;		// 添付するアイテムのID(オブジェクト)
	int		m_attach_item_num;		// 添付するアイテムの個数.
	
	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppMessageMasterData() : base()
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
		return "Message";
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
		// A zero attachment count and empty strings, not null, describe a cleared message.
		m_id				= 0;
		m_device_type		= 0;
		m_title				= "";
		m_msg				= "";
		m_dlr_idstr			= "";
		m_attach_item_kind	= 0;
		m_attach_item_id	= 0;
		m_attach_item_num	= 0;
	}
	
	//! パラメータを渡し、自分を複製させる.
	public void CopyFrom(object src)
	{
		System.Type ptype = src.GetType();
		// Copies only from this class or a subclass; any other src leaves every field unchanged,
		// and a null src throws on GetType.
		if ((ptype.Equals(typeof(AppMessageMasterData))) || (ptype.IsSubclassOf(typeof(AppMessageMasterData)))) {
			// 同じクラスタイプ(派生クラス含む).
			AppMessageMasterData pdata = (AppMessageMasterData)src;
			
			m_id				= pdata.GetId();
			m_device_type		= pdata.GetDeviceType();
			m_title				= pdata.GetTitle();
			m_msg				= pdata.GetMsg();
			m_dlr_idstr			= pdata.GetDlrIdstr();
			m_attach_item_kind	= pdata.GetAttachItemKind();
			m_attach_item_id	= pdata.GetAttachItemId();
			m_attach_item_num	= pdata.GetAttachItemNum();
		} else {
			// サポートしていないタイプ.
		}
	}
	
	/* シリアライズ後のjsonの例.
	  const data_json = {
	      "id"		        : 1,					// MessageId..
	      "device_type"		: 0,					// 端末区分(OS).
	      "title"           : "うんめいガチャ",		// タイトル..
	      "msg"             : "おめでとう‼",		// メッセージ..
	      "dlr_idstr"       : "http://....",		// DLRリンク先URL..
	      "attach_item_kind": 0,					// 添付するアイテムの種族(オブジェクト).
	      "attach_item_id"  : 0,					// 添付するアイテムのID(オブジェクト).
	      "attach_item_num" : 0,					// 添付するアイテムの個数..
	  };
	*/
	//! パラメータを json object へ変換
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData json = aeJson.aeJsonData.NewObjectJsonData();

		// The same eight keys appear in UnserializeFrom; keep both lists identical when changing
		// either.
		AppDataUtil.SetIntValue(json,    "id",					m_id);
		AppDataUtil.SetIntValue(json,    "device_type",			m_device_type);
		AppDataUtil.SetStringValue(json, "title",				m_title);
		AppDataUtil.SetStringValue(json, "msg",					m_msg);
		AppDataUtil.SetStringValue(json, "dlr_idstr",			m_dlr_idstr);
		AppDataUtil.SetIntValue(json,    "attach_item_kind",	m_attach_item_kind);
		AppDataUtil.SetIntValue(json,    "attach_item_id",		m_attach_item_id);
		AppDataUtil.SetIntValue(json,    "attach_item_num",		m_attach_item_num);

		return json;
	}
	
	/* シリアライズ前のjsonの例.
	  const data_json = [{
	      "id"		        : 1,					// MessageId..
	      "device_type"		: 0,					// 端末区分(OS).
	      "title"           : "うんめいガチャ",		// タイトル..
	      "msg"             : "おめでとう‼",		// メッセージ..
	      "dlr_idstr"       : "http://....",		// DLRリンク先URL..
	      "attach_item_kind": 0,					// 添付するアイテムの種族(オブジェクト).
	      "attach_item_id"  : 0,					// 添付するアイテムのID(オブジェクト).
	      "attach_item_num" : 0,					// 添付するアイテムの個数..
	  }];
	*/
	//! json からパラメータを取得
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// Fields are assigned one by one, so if a read throws partway, the record holds a mix of
		// new and old values.
		m_id				= AppDataUtil.GetIntValue(	   src_data, "id",					must_exists );
		m_device_type		= AppDataUtil.GetIntValue(	   src_data, "device_type",			must_exists );
		m_title				= AppDataUtil.GetStringValue(  src_data, "title",				must_exists );
		m_msg				= AppDataUtil.GetStringValue(  src_data, "msg",					must_exists );
		m_dlr_idstr			= AppDataUtil.GetStringValue(  src_data, "dlr_idstr",			must_exists );
		m_attach_item_kind	= AppDataUtil.GetIntValue(	   src_data, "attach_item_kind",	must_exists );
		m_attach_item_id	= AppDataUtil.GetIntValue(	   src_data, "attach_item_id",		must_exists );
		m_attach_item_num	= AppDataUtil.GetIntValue(	   src_data, "attach_item_num",		must_exists );
	}
	
	//------------------------------------------------
	// プロパティ
	//------------------------------------------------
	/*!
		@brief MessageId..
	*/
	public int GetId() { return m_id; }
	public void SetId(int id) { m_id = id; }

	/*!
		@brief 端末区分（OS）.
	*/
	public int GetDeviceType() { return m_device_type; }
	public void SetDeviceType(int device_type) { m_device_type = device_type; }

	/*!
		@brief タイトル..
	*/
	public string GetTitle() { return m_title; }
	public void SetTitle(string title) { m_title = title; }

	/*!
		@brief メッセージ..
	*/
	public string GetMsg() { return m_msg; }
	public void SetMsg(string msg) { m_msg = msg; }

	/*!
		@brief DLRリンク先URL..
	*/
	public string GetDlrIdstr() { return m_dlr_idstr; }
	public void SetDlrIdstr(string dlr_idstr) { m_dlr_idstr = dlr_idstr; }

	/*!
		@brief 添付するアイテムの種族(オブジェクト).
	*/
	public int GetAttachItemKind() { return m_attach_item_kind; }
	public void SetAttachItemKind(int attach_item_kind) { m_attach_item_kind = attach_item_kind; }

	/*!
		@brief 添付するアイテムのID(オブジェクト).
	*/
	public int GetAttachItemId() { return m_attach_item_id; }
	public void SetAttachItemId(int attach_item_id) { m_attach_item_id = attach_item_id; }

	/*!
		@brief 添付するアイテムの個数.
	*/
	public int GetAttachItemNum() { return m_attach_item_num; }
	public void SetAttachItemNum(int attach_item_num) { m_attach_item_num = attach_item_num; }

}
