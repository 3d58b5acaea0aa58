/// <summary>
/// ユーザテーブル(AppRequestUserTables)の共通定義.
/// </summary>
public class AppRequestTables
{
	/// <summary>
	/// ユーザテーブルのレコード.
	/// </summary>
	public class User
	{
		/// <summary> レコードを引き継ぐ(同じデータとみなす)ためのキー </summary>
		public const string s_inherit_param_id = "id";
	}
}
