/// <summary>
/// 端末情報のネイティブ呼び出し.
/// 端末ID, SIM, 権限の確認は Android のネイティブ側にあり, それ以外の環境では値を持たない.
/// </summary>
public class aeNativeDevice
{
	/// <summary> ユーザーID. </summary>
	public static string GetUiid()
	{
		return string.Empty;
	}

	/// <summary> SIMシリアルナンバー. </summary>
	public static string GetIccid()
	{
		return string.Empty;
	}

	/// <summary> ユーザー識別番号. </summary>
	public static string GetImsi()
	{
		return string.Empty;
	}

	/// <summary> SIM有無状態. </summary>
	public static bool HaveSim()
	{
		return false;
	}

	/// <summary> AndroidId. </summary>
	public static string GetAndroidId()
	{
		return string.Empty;
	}

	/// <summary> MACアドレス. </summary>
	public static string GetMacAddress()
	{
		return string.Empty;
	}

	/// <summary> シリアルID. </summary>
	public static string GetSerialId()
	{
		return string.Empty;
	}

	/// <summary>
	/// 権限の確認を始める (Android ではシステムダイアログを出す).
	/// </summary>
	public static void CheckPermission()
	{
	}

	/// <summary>
	/// 権限の確認の結果.
	/// </summary>
	/// <returns>負:確認中 0:すべて許可 それ以外:許可されていない権限のビット(1:カメラ 2:ファイルの書き込み).</returns>
	public static int WaitCheckPermission()
	{
		// 権限の確認が無い環境では, すべて許可されている.
		return 0;
	}
}
