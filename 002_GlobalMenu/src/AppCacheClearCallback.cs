/// <summary>
/// キャッシュクリア終了の受け取り.
/// AppCacheClear.CacheClearWithCoroutine が削除を終えたときに呼ばれる.
/// </summary>
public interface AppCacheClearCallback
{
	/// <summary>
	/// キャッシュクリア終了.
	/// </summary>
	void CacheClearDone();
}
