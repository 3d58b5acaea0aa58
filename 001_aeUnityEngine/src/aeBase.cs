/// <summary>
/// フレームワーク基底クラス.
/// 各クラスは Dispose をオーバーライドして自分の持ち物を解放し、最後に base.Dispose() を呼ぶ.
/// </summary>
public class aeBase : System.IDisposable
{
	/// <summary>
	/// 破棄.
	/// </summary>
	public virtual void Dispose()
	{
	}
}
