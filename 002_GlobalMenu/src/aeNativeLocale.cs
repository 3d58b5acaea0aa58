using System.Globalization;

/// <summary>
/// 端末の地域設定のネイティブ呼び出し.
/// </summary>
public class aeNativeLocale
{
	/// <summary>
	/// 国コード (ISO 3166 の2文字).
	/// </summary>
	public static string GetCountryCode()
	{
		return RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	/// <summary>
	/// 通貨コード (ISO 4217 の3文字).
	/// </summary>
	public static string GetCurrencyCode()
	{
		return RegionInfo.CurrentRegion.ISOCurrencySymbol;
	}
}
