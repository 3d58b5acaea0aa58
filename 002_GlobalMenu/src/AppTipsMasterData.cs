/*
 * Holds one tips entry: an int id, an int device type, a dlr_idstr string and a message string.
 * InnerClear resets the fields on construction, on Clear and on Dispose. SerializeToJson and
 * UnserializeFrom use the same four keys. They differ in one way: UnserializeFrom always reads
 * "dlr_idstr" as optional, whatever the caller asks for. The cache key is "Tips_" followed by the
 * id, so an id of 3 gives "Tips_3".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using aeJson;

/// <summary>
/// Tipsマスタデータ
/// </summary>
public class AppTipsMasterData : aeBase, AppIMasterData
{	
	// id
	private int m_id;
	// デバイスの種類
	private int m_device_type;
	// ドライバーid
	private string m_dlr_idstr;
	// TIPSメッセージ
	private string m_msg;

	public AppTipsMasterData()
	{
		// Strings start as empty rather than null, so the getters never return null on a new
		// instance.
		InnerClear();
	}
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}
	
	/// <summary>
	/// ["Tips"]を返す
	/// </summary>
	public string GetClassName(){ return "Tips"; }
	
	/// <summary>
	/// ["Tips_" + GetId()]を返す
	/// </summary>
	public string GetCacheIdentifier(){ return GetClassName() + "_" + GetId(); }

	/// <summary>
	/// メンバーを初期化する
	/// </summary>
	public void Clear() { InnerClear(); }

	private void InnerClear()
	{
		m_id = 0;
		m_device_type = 0;
		m_dlr_idstr = string.Empty;
		m_msg = string.Empty;
	}

	/// <summary>
	/// Copies all four fields when src is this type or a subclass, and does nothing for any other
	/// type. This method is not virtual, so a subclass cannot override it.
	/// </summary>
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		if(src_type.Equals(typeof(AppTipsMasterData)) || src_type.IsSubclassOf(typeof(AppTipsMasterData)))
		{
			AppTipsMasterData _src = (AppTipsMasterData)src;
			m_id = _src.GetId();
			m_device_type = _src.GetDeviceType();
			m_dlr_idstr = _src.GetDlrIdstr();
			m_msg = _src.GetMsg();
		}
	}
	
	public aeJsonData SerializeToJson()
	{
		aeJsonData json_data = aeJsonData.NewObjectJsonData();
		
		AppDataUtil.SetIntValue(json_data, "id", m_id);
		AppDataUtil.SetIntValue(json_data, "device_type", m_device_type);
		AppDataUtil.SetStringValue(json_data, "dlr_idstr", m_dlr_idstr);
		AppDataUtil.SetStringValue(json_data, "msg", m_msg);

		return json_data;
	}
	/// <summary>
	/// Except for "dlr_idstr", every key uses the caller's must_exists.
	/// </summary>
	public void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id = AppDataUtil.GetIntValue(src_data, "id", must_exists);
		m_device_type = AppDataUtil.GetIntValue(src_data, "device_type", must_exists);
		// Forced to eMustExists.False, so input without "dlr_idstr" is accepted even when the
		// caller requires every key.
		m_dlr_idstr = AppDataUtil.GetStringValue(src_data, "dlr_idstr", AppDataConst.eMustExists.False);
		m_msg = AppDataUtil.GetStringValue(src_data, "msg", must_exists);
	}

	/// <summary>
	/// / idを返す
	/// </summary>
	public int GetId() { return m_id; }
	/// <summary>
	/// / idを格納する
	/// </summary>
	public void SetId(int id) { m_id = id; }
	/// <summary>
	/// / デバイスの種類を返す
	/// </summary>
	public int GetDeviceType() { return m_device_type; }
	/// <summary>
	/// / デバイスの種類を格納する
	/// </summary>
	public void SetDeviceType(int device_type) { m_device_type = device_type; }
	/// <summary>
	/// / ドライバーidを返す
	/// </summary>
	public string GetDlrIdstr() { return m_dlr_idstr; }
	/// <summary>
	/// / ドライバーidを格納する
	/// </summary>
	public void SetDlrIdstr(string dlr_idstr) { m_dlr_idstr = dlr_idstr; }
	/// <summary>
	/// / TIPSメッセージを返す
	/// </summary>
	public string GetMsg() { return m_msg; }
	/// <summary>
	/// / TIPSメッセージを格納する
	/// </summary>
	public void SetMsg(string msg) { m_msg = msg; }
}
