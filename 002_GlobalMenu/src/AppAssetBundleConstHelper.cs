/// <summary>
/// アセットバンドル関係の定数.
/// </summary>
public static class AppAssetBundleConstHelper
{
	/// <summary>
	/// メニュー画面のチュートリアルアセットバンドルの位置 (AppAssetBundleManager.RequestTutorial に渡す番号).
	/// 位置 n のファイル名は T000nn になる.
	/// </summary>
	public enum eAssetBundleListType
	{
		GAME_MENU_DECK_EDIT		= 30,
		GAME_MENU_UPGRADE		= 32,
		GAME_MENU_LIMIT_BREAK	= 33,
		GAME_MENU_CHANGE_TO_ABILITY	= 34,	// 推定 (30～33 の続き)
	}
}
