/*
 * Reads device and SIM identifiers from aeNativeDevice when the instance is built and returns them
 * unchanged through getters.
 */
using UnityEngine;

public class aeDevice : aeBase {
#region Singleton
	/// <summary>
	/// Each instance queries the native side once; the values are never refreshed.
	/// </summary>
	public aeDevice()
    {
		m_uiid = aeNativeDevice.GetUiid();
		m_iccid = aeNativeDevice.GetIccid();
		m_imsi = aeNativeDevice.GetImsi();
		m_have_sim = aeNativeDevice.HaveSim();
		m_android_id = aeNativeDevice.GetAndroidId();
		m_mac_address = aeNativeDevice.GetMacAddress();
		m_serial_id = aeNativeDevice.GetSerialId();
	}

	/// <summary>
	/// Created eagerly during type initialization, so the native queries run before the first
	/// GetInstance call returns.
	/// </summary>
	private static aeDevice m_instance = new aeDevice();
	/// <summary>
	/// インスタンス.
	/// </summary>
	public static aeDevice GetInstance() {
		return m_instance;
	}
#endregion
	/// <summary>
	/// リソース解放.
	/// </summary>
	public override void Dispose() {
	}

#region Member
	private string m_uiid;
	private string m_iccid;
	private string m_imsi;
	private bool m_have_sim;
	private string m_android_id;
	private string m_mac_address;
	private string m_serial_id;
#endregion

	/// <summary>
	/// ユーザーID.
	/// </summary>
	public string GetUiid() {
		return m_uiid;
	}

	/// <summary>
	/// SIMシリアルナンバー.
	/// </summary>
	public string GetIccid() {
		return m_iccid;
	}

	/// <summary>
	/// ユーザー識別番号.
	/// </summary>
	public string GetImsi() {
		return m_imsi;
	}

	/// <summary>
	/// SIM有無状態.
	/// </summary>
	public bool HaveSim() {
		return m_have_sim;
	}

	/// <summary>
	/// AndroidId.
	/// </summary>
	public string GetAndroidId() {
		return m_android_id;
	}

	/// <summary>
	/// MACアドレス.
	/// </summary>
	public string GetMacAddress() {
		return m_mac_address;
	}

	/// <summary>
	/// シリアルナンバー.
	/// </summary>
	public string GetSerialId() {
		return m_serial_id;
	}
}
