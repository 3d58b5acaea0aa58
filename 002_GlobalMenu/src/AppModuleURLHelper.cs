public class AppModuleURLHelper
{
    /// <summary>
    /// 指定ストアのURLを返す
    /// </summary>
    /// <returns></returns>
    public static string GetStoreWebURL()
	{
		// The store URL always points to the Android store page, whatever the platform.
		return string.Format("https://play.google.com/store/apps/details?id={0}",
				AppModuleConstHelper.GetAppAndroidID()
				);
	}
}
