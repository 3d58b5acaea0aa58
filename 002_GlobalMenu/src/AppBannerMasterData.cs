/*
 * Holds one row of the banner master: an integer id, device type, view type and link type, plus
 * link text, an identifier string, and publish and close dates kept as raw strings. InnerClear,
 * called from the constructor, Clear and Dispose, sets the ints to zero and the strings to
 * string.Empty. UnserializeFrom reads all eight keys with the caller's must_exists setting, and
 * SerializeToJson writes the same eight keys, so the two round-trip. CopyFrom copies each field
 * from another instance through its getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マスタデータ
/// バナーマスター
/// </summary>
public class AppBannerMasterData : aeBase, AppIMasterData
{
	#region Member variables
	/// <summary>
	/// バナーマスターID.
	/// </summary>
	private int m_id;
	/// <summary>
	/// デバイスタイプ.
	/// </summary>
	private int m_device_type;
	/// <summary>
	/// バナー表示タイプ.
	/// </summary>
	private int m_banner_view_type;
	/// <summary>
	/// リンク先タイプ.
	/// </summary>
	private int m_link_type;
	/// <summary>
	/// リンク先テキスト.
	/// </summary>
	private string m_link_text;
	/// <summary>
	/// DLRコード.
	/// </summary>
	private string m_dlr_idstr;
	/// <summary>
	/// 公開日.
	/// </summary>
	private string m_publish_date;
	/// <summary>
	/// 終了日.
	/// </summary>
	private string m_close_date;
	#endregion Member variables
	#region Functions

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppBannerMasterData()
	{
		// Without this call the string fields would start as null rather than string.Empty.
		InnerClear();
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		InnerClear();

		base.Dispose();
	}

	/// <summary>
	/// 自身のクラス名を返します.
	/// </summary>
	public string GetClassName()
	{
		return "Banner";
	}

	/// <summary>
	/// キャッシュ用のインデンティファイアを返します.
	/// </summary>
	public string GetCacheIdentifier()
	{
		// An id of 7 gives Banner_7, and a cleared object gives Banner_0, so two unset instances
		// share one key.
		return GetClassName() + "_" + GetId();
	}

	/// <summary>
	/// クリア.
	/// </summary>
	public void Clear()
	{
		InnerClear();
	}

	/// <summary>
	/// クリア
	/// </summary>
	private void InnerClear()
	{
		m_id = 0;
		m_device_type = 0;
		m_banner_view_type = 0;
		m_link_type = 0;
		m_link_text = string.Empty;
		m_dlr_idstr = string.Empty;
		m_publish_date = string.Empty;
		m_close_date = string.Empty;
	}

	/// <summary>
	/// コピーから生成.
	/// </summary>
	public void CopyFrom(object src)
	{
		// Throws on a null src before any field changes.
		Type src_type = src.GetType();

		// Equals covers this type itself, because IsSubclassOf is false when a type is compared
		// with itself, and IsSubclassOf covers derived types; any other type leaves the object
		// untouched.
		if(src_type.Equals(typeof(AppBannerMasterData)) || src_type.IsSubclassOf(typeof(AppBannerMasterData)))
		{
			AppBannerMasterData data = (AppBannerMasterData)src;
			m_id = data.GetId();
			m_device_type = data.GetDeviceType();
			m_banner_view_type = data.GetBannerViewType();
			m_link_type = data.GetLinkType();
			m_link_text = data.GetLinkText();
			m_dlr_idstr = data.GetDlrIdstr();
			// Strings are immutable, so sharing the source's string references still gives this
			// object independent values.
			m_publish_date = data.GetPublishDate();
			m_close_date = data.GetCloseDate();
		}
	}

	/// <summary>
	/// JSONデータにシリアライズします.
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetIntValue(json_data, "device_type", m_device_type);
		AppDataUtil.SetIntValue(json_data, "banner_view_type", m_banner_view_type);
		AppDataUtil.SetIntValue(json_data, "link_type", m_link_type);
		AppDataUtil.SetStringValue(json_data, "link_text", m_link_text);
		AppDataUtil.SetStringValue(json_data, "dlr_idstr", m_dlr_idstr);
		// The dates pass through as strings, with no parsing or format check here, so whatever
		// text was read is written back.
		AppDataUtil.SetStringValue(json_data, "publish_date", m_publish_date);
		AppDataUtil.SetStringValue(json_data, "close_date", m_close_date);
		return json_data;
	}

	/// <summary>
	/// JSONデータ(Dictionary)からアンシリアライズします.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_device_type = AppDataUtil.GetIntValue(src_data, "device_type", must_exists);
		m_banner_view_type = AppDataUtil.GetIntValue(src_data, "banner_view_type", must_exists);
		m_link_type = AppDataUtil.GetIntValue(src_data, "link_type", must_exists);
		m_link_text = AppDataUtil.GetStringValue(src_data, "link_text", must_exists);
		m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", must_exists);
		// Stored as received; this class never compares the value with close_date or the clock.
		m_publish_date = AppDataUtil.GetStringValue(src_data, "publish_date", must_exists);
		m_close_date = AppDataUtil.GetStringValue(src_data, "close_date", must_exists);
	}

	#endregion Functions

	#region Accessors
	public int GetId()
	{
		return m_id;
	}

	public void SetId(int id)
	{
		m_id = id;
	}

	public int GetDeviceType()
	{
		return m_device_type;
	}

	public void SetDeviceType(int device_type)
	{
		m_device_type = device_type;
	}

	public int GetBannerViewType()
	{
		return m_banner_view_type;
	}

	public void SetBannerViewType(int banner_view_type)
	{
		m_banner_view_type = banner_view_type;
	}

	public int GetLinkType()
	{
		return m_link_type;
	}

	public void SetLinkType(int link_type)
	{
		m_link_type = link_type;
	}

	public string GetLinkText()
	{
		return m_link_text;
	}

	public void SetLinkText(string link_text)
	{
		m_link_text = link_text;
	}

	public string GetDlrIdstr()
	{
		return m_dlr_idstr;
	}

	public void SetDlrIdstr(string dlr_idstr)
	{
		m_dlr_idstr = dlr_idstr;
	}

	public string GetPublishDate()
	{
		return m_publish_date;
	}

	public void SetPublishDate(string publish_date)
	{
		m_publish_date = publish_date;
	}

	public string GetCloseDate()
	{
		return m_close_date;
	}

	public void SetCloseDate(string close_date)
	{
		m_close_date = close_date;
	}
	#endregion Accessors
}
