/*
 * Holds one event demo master record: id, name, dlr_idstr, a post move id and order value, and
 * publish and close dates kept as strings. It converts between a server JSON object and its fields
 * and copies from another instance of the same type or a subclass. The constructor, Clear and
 * Dispose reset everything to zero or empty through InnerClear. GetCacheIdentifier forms keys such
 * as EventDemo_3.
 */
using System;

public class AppEventDemoMasterData : aeBase, AppIMasterData {
	private int					m_id;
	private string				m_name;
	private string				m_dlr_idstr;
	private int					m_post_move_id;
	private int					m_post_move_order_val;
	/// <summary>
	/// Dates are kept as the strings read from JSON; no parsing or range check happens in this
	/// class.
	/// </summary>
	private string				m_publish_date;
	private string				m_close_date;
	
	//	コンストラクタ
	public AppEventDemoMasterData()
	{
		// Fields start at zero or empty, so a new record matches a cleared one.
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
		return "EventDemo";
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
		m_dlr_idstr				= string.Empty;
		m_post_move_id			= 0;
		m_post_move_order_val	= 0;
		m_publish_date			= string.Empty;
		m_close_date			= string.Empty;

	}
	

	//	CFWデータ版インスタンスの作成
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		// Copy happens only for this type or a subclass; anything else leaves the fields as they
		// were, and a null src throws at GetType.
		if (src_type.Equals(typeof(AppEventDemoMasterData)) || src_type.IsSubclassOf(typeof(AppEventDemoMasterData))){
			AppEventDemoMasterData src_data = (AppEventDemoMasterData)src;

			// 自分のメンバにコピー
			m_id					= src_data.GetId();
			m_name					= src_data.GetName();
			m_dlr_idstr				= src_data.GetDlrIdstr();
			m_post_move_id			= src_data.GetPostMoveId();
			m_post_move_order_val	= src_data.GetPostMoveOrderVal();
			m_publish_date			= src_data.GetPublishDate();
			m_close_date			= src_data.GetCloseDate();
		}
	}


	// サーバ用Json出力
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData output_data = aeJson.aeJsonData.NewObjectJsonData();
		
		//	Output
		AppDataUtil.SetIntValue(output_data, "id", m_id);
		AppDataUtil.SetStringValue(output_data, "name", m_name);
		AppDataUtil.SetStringValue(output_data, "dlr_idstr", m_dlr_idstr);
		// The post move values are written unconditionally, even though reading the order value is
		// optional.
		AppDataUtil.SetIntValue(output_data, "post_move_id", m_post_move_id);
		AppDataUtil.SetIntValue(output_data, "post_move_order_val", m_post_move_order_val);
		AppDataUtil.SetStringValue(output_data, "publish_date", m_publish_date);
		AppDataUtil.SetStringValue(output_data, "close_date", m_close_date);
		

		return output_data;
	}


	// サーバ用Json入力(値の式チェックつき)
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		
		//	Input
		m_id					= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_name					= AppDataUtil.GetStringValue(src_data, "name", must_exists);
		m_dlr_idstr				= AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		m_post_move_id			= AppDataUtil.GetIntValue(src_data, "post_move_id", must_exists);
		// post_move_order_val is always read as optional, whatever must_exists says, unlike every
		// other field in this method; when the key is absent it takes whatever GetIntValue returns
		// for a missing key.
		m_post_move_order_val	= AppDataUtil.GetIntValue(src_data, "post_move_order_val", AppDataConst.eMustExists.False);
		m_publish_date			= AppDataUtil.GetStringValue(src_data, "publish_date", must_exists);
		m_close_date			= AppDataUtil.GetStringValue(src_data, "close_date", must_exists);
		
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
	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}


	//	set
	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}


	//	get
	public int GetPostMoveId()
	{
		return m_post_move_id;
	}


	//	set
	public void SetPostMoveId(int post_move_id)
	{
		m_post_move_id = post_move_id;
	}


	//	get
	public int GetPostMoveOrderVal()
	{
		return m_post_move_order_val;
	}


	//	set
	public void SetPostMoveOrderVal(int post_move_order_val)
	{
		m_post_move_order_val = post_move_order_val;
	}


	//	get
	public string GetPublishDate()
	{
		return m_publish_date;
	}


	//	set
	public void SetPublishDate(string publish_date)
	{
		m_publish_date = publish_date;
	}


	//	get
	public string GetCloseDate()
	{
		return m_close_date;
	}


	//	set
	public void SetCloseDate(string close_date)
	{
		m_close_date = close_date;
	}

}
