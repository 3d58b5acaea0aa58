/*
 * Holds one news row: an id, device and news type codes, and text fields for colour, title,
 * message, url, dlr_idstr and publish and close dates. The dates stay raw strings, and this class
 * never parses or compares them. CopyFrom copies field by field through the getters, and
 * SerializeToJson and UnserializeFrom use matching key names. Only url is read as optional,
 * whatever the caller asks for.
 */
using System.Collections;
using aeJson;

//! MstNewsテーブル用
public class AppNewsMasterData : aeBase, AppIMasterData
{
	// field
	private int		m_id;
	private int		m_device_type;
	private int		m_news_type;
	private string	m_font_color;
	private string	m_title;
	private string	m_msg;
	private string	m_url;
	private string	m_dlr_idstr;
	/// <summary>
	/// Kept exactly as the JSON string; any date handling is left to callers.
	/// </summary>
	private string	m_publish_date;
	private string	m_close_date;
	
	// constructor,destructor
	public AppNewsMasterData()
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
		return ("News");
	}
	public string GetCacheIdentifier()
	{
		// For example, id 5 gives "News_5".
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
		m_device_type	= 0;
		m_news_type		= 0;
		// All text fields go back to string.Empty, not null.
		m_font_color	= string.Empty;
		m_title			= string.Empty;
		m_msg			= string.Empty;
		m_url			= string.Empty;
		m_dlr_idstr		= string.Empty;
		m_publish_date	= string.Empty;
		m_close_date	= string.Empty;
	}




	//! コピーする
	public void CopyFrom(System.Object src)
	{
		System.Type type = src.GetType();
		// A subclass instance passes this check, so the cast below succeeds for it as well.
		if( type.Equals(typeof(AppNewsMasterData)) || type.IsSubclassOf(typeof(AppNewsMasterData)) )
		{
			AppNewsMasterData masterdata = (AppNewsMasterData)src;
			// Strings are immutable, so assigning references gives an independent copy.
			m_id			= masterdata.GetId();
			m_device_type	= masterdata.GetDeviceType();
			m_news_type		= masterdata.GetNewsType();
			m_font_color	= masterdata.GetFontColor();
			m_title			= masterdata.GetTitle();
			m_msg			= masterdata.GetMsg();
			m_url			= masterdata.GetUrl();
			m_dlr_idstr		= masterdata.GetDlrIdstr();
			m_publish_date	= masterdata.GetPublishDate();
			m_close_date	= masterdata.GetCloseDate();
		}
	}




	//! Jsonシリアライズ化
	public aeJsonData SerializeToJson()
	{
		aeJsonData masterdata_root = aeJsonData.NewObjectJsonData();
		
		// url is always written, even though reading it is optional, so a re-read object always
		// has the key.
		AppDataUtil.SetIntValue(masterdata_root, "id", m_id);
		AppDataUtil.SetIntValue(masterdata_root, "device_type", m_device_type);
		AppDataUtil.SetIntValue(masterdata_root, "news_type", m_news_type);
		AppDataUtil.SetStringValue(masterdata_root, "font_color", m_font_color);
		AppDataUtil.SetStringValue(masterdata_root, "title", m_title);
		AppDataUtil.SetStringValue(masterdata_root, "msg", m_msg);
		AppDataUtil.SetStringValue(masterdata_root, "url", m_url);
		AppDataUtil.SetStringValue(masterdata_root, "dlr_idstr", m_dlr_idstr);
		AppDataUtil.SetStringValue(masterdata_root, "publish_date", m_publish_date);
		AppDataUtil.SetStringValue(masterdata_root, "close_date", m_close_date);
		
		
		return masterdata_root;
	}
	
	//! Jsonアンシリアライズ化
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// Except for url, every key follows the caller's flag, so a strict load still requires the
		// other nine.
		m_id			= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_device_type	= AppDataUtil.GetIntValue(src_data, "device_type", must_exists);
		m_news_type		= AppDataUtil.GetIntValue(src_data, "news_type", must_exists);
		m_font_color	= AppDataUtil.GetStringValue(src_data, "font_color", must_exists);
		m_title			= AppDataUtil.GetStringValue(src_data, "title", must_exists);
		m_msg			= AppDataUtil.GetStringValue(src_data, "msg", must_exists);
		// Even when the caller passes True, a row with no url still loads while the other keys
		// stay strict.
		m_url			= AppDataUtil.GetStringValue(src_data, "url", AppDataConst.eMustExists.False);	// 新規カラムなのでFalse
		m_dlr_idstr		= AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		m_publish_date	= AppDataUtil.GetStringValue(src_data, "publish_date", must_exists);
		m_close_date	= AppDataUtil.GetStringValue(src_data, "close_date", must_exists);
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




	//! device_typeを取得する
	public int GetDeviceType()
	{
		return (m_device_type);
	}

	//! device_typeを設定する
	public void SetDeviceType(int device_type)
	{
		m_device_type = device_type;
	}




	//! news_typeを取得する
	public int GetNewsType()
	{
		return (m_news_type);
	}

	//! news_typeを設定する
	public void SetNewsType(int news_type)
	{
		m_news_type = news_type;
	}




	//! font_colorを取得する
	public string GetFontColor()
	{
		return (m_font_color);
	}

	//! font_colorを設定する
	public void SetFontColor(string font_color)
	{
		m_font_color = font_color;
	}




	//! タイトルを取得する
	public string GetTitle()
	{
		return (m_title);
	}

	//! タイトルを設定する
	public void SetTitle(string title)
	{
		m_title = title;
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




	//! WebのURLを取得する
	public string GetUrl()
	{
		return (m_url);
	}

	//! WebのURLを設定する
	public void SetUrl(string url)
	{
		// The URL is stored as given, without validation.
		m_url = url;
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




	//! 公開日を取得する
	public string GetPublishDate()
	{
		// Returns the raw string exactly as it was read.
		return (m_publish_date);
	}

	//! 公開日を設定する
	public void SetPublishDate(string publish_date)
	{
		m_publish_date = publish_date;
	}




	//! 非公開日を取得する
	public string GetCloseDate()
	{
		// Returns the raw string; nothing here checks that it is after the publish date.
		return (m_close_date);
	}

	//! 非公開日を設定する
	public void SetCloseDate(string close_date)
	{
		m_close_date = close_date;
	}
}
