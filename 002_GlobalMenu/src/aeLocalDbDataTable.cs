using System.Collections.Generic;

/// <summary>
/// ローカルDB(aeLocalDb.aeLocalDbManager.Select)の検索結果の1行.
/// キーがカラム名、値がカラムの値(INTEGER は long、REAL は double、TEXT は string).
/// NULL のカラムは行に入れない.
/// </summary>
public class DataRow : Dictionary<string, object>
{
}

/// <summary>
/// ローカルDB(aeLocalDb.aeLocalDbManager.Select)の検索結果.
/// </summary>
public class DataTable
{
	/// <summary> 行 </summary>
	public List<DataRow> Rows = new List<DataRow>();

	/// <summary>
	/// row 番目の行.
	/// </summary>
	public DataRow this[int row]
	{
		get { return Rows[row]; }
	}
}
