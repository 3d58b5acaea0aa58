/// <summary>
/// マスターデータクラスのインターフェイス.
/// </summary>
public interface AppIMasterData {

	/// <summary>
	/// キャッシュ(AppCacheDataManager)に格納する際のキーを返します.
	/// </summary>
	string GetCacheIdentifier();

};
