/// <summary>
/// ライセンスマネージャ
/// </summary>
public class aeLicense {
	/// <summary>
	/// ライセンスキーの設定
	/// </summary>
	public static void SetLicenseKey( long license_key ) {
	}

	/// <summary>
	/// ライセンス認証失敗判定
	/// </summary>
	public static bool IsFailed() {
		// This always returns false and IsSuccess always returns true; the key given to
		// SetLicenseKey is never read.
		return false;
	}

	/// <summary>
	/// ライセンス認証成功判定
	/// </summary>
	public static bool IsSuccess() {
		return true;
	}
}
