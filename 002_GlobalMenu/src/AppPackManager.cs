/// <summary>
/// リソースのパック(aeResource のキャッシュ識別子)管理.
/// 識別子は Environment.eResourceTag のもの.
/// </summary>
public class AppPackManager
{
	/// <summary>
	/// パック識別子.
	/// </summary>
	public enum ePackID
	{
		/// <summary> メニュー(リストの項目など). </summary>
		Menu = (int)Environment.eResourceTag.UIList,
	}
}
