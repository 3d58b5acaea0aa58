/**
 * アプリケーションのVersion情報
 */
public struct ApplicationVersion
{
  public const string SVN_REVISION = "submit";  // リビジョン番号
  private const int APP_VERSION = 10206;  // アプリのバージョン（3桁ずつ、メジャー.マイナー.リビジョン）
  
  /**
   * Stringを取得
   */
	public static string GetVersionString()
	{
    int ver_major = ((1));
    // With APP_VERSION 10206 and major fixed at 1: minor is (10206 - 10000) / 100 = 2, and
    // revision is 206 - 200 = 6, giving "1.2.6".
    int ver_minor = ((APP_VERSION - ((ver_major) * 10000)) / 100);
    int ver_revision = ((APP_VERSION - ((ver_major) * 10000) - ((ver_minor) * 100)));
    
		return ((ver_major).ToString()) + "." + ((ver_minor).ToString()) + "." + ver_revision;
	}
}
