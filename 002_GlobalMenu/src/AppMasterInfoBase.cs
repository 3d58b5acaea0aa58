/// <summary>
/// マスタデータキャッシュ情報の基底
/// </summary>
public class AppMasterInfoBase
{
	/// <summary>
	/// Copied by Set and zeroed by Clear; every shown subclass factory starts it at 1.
	/// </summary>
	public int counter;

	public AppMasterInfoBase()
	{
	}

	public virtual void Set(AppMasterInfoBase info)
	{
		this.counter = info.counter;
	}

	public virtual void Clear()
	{
		this.counter = 0;
	}
}
