/*
 * Runs a single SQLite database file under the persistent data path through one shared instance.
 * OpenDB must succeed before any other call, because every command is created on m_connection.
 * Tables are rebuilt or changed from aeJsonData arrays of record objects. Values always reach
 * SQLite as parameters: CreateCommand rewrites the ":name" placeholders in the SQL into @pN
 * parameters. Table and column names are quoted by QuoteName. Transactions nest through a depth
 * counter, and each command is attached to the current transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using UnityEngine;

using Mono.Data.Sqlite;
using aeJson;

namespace aeLocalDb
{
	/// <summary>
	/// ローカルDB(SQLite)管理クラス.
	/// テーブルは aeJsonData のレコード(オブジェクト)の配列から作る. "id" カラムが主キー.
	/// where 句・extension 句の中の置換文字(":name" / "':name'")は SQL パラメータとして渡す.
	/// SQL のエラーは Mono.Data.Sqlite.SqliteException で投げる(Select / CountData).
	/// </summary>
	public class aeLocalDbManager : aeBase
	{
		/// <summary> DBファイル名(Application.persistentDataPath 直下) </summary>
		public const string DB_FILE_NAME = "local.db";

		/// <summary> 主キーのカラム名 </summary>
		private const string KEY_COLUMN = "id";

		private SqliteConnection	m_connection;
		/// <summary>
		/// Non-null only while m_transaction_depth is above zero.
		/// </summary>
		private SqliteTransaction	m_transaction;
		private int					m_transaction_depth;
		private string				m_db_path;
		private bool				m_created_by_open_db;

		/// <summary>
		/// Created when the class loads; it holds no connection until OpenDB.
		/// </summary>
		private static aeLocalDbManager s_instance = new aeLocalDbManager();

		public static aeLocalDbManager GetInstance()
		{
			return s_instance;
		}

		public aeLocalDbManager()
		{
		}

		public override void Dispose()
		{
			CloseDB();
			base.Dispose();
		}

		#region オープン

		/// <summary>
		/// DBを開く. create が true なら無いときに作る.
		/// </summary>
		/// <returns>開けたら true.</returns>
		public bool OpenDB( bool create )
		{
			string path = Path.Combine( Application.persistentDataPath, DB_FILE_NAME );
			// A second call while the connection is still open returns true without reopening.
			if( m_connection != null && path == m_db_path ){
				return true;
			}
			CloseDB();

			bool exists = File.Exists( path );
			// CloseDB has already run, so a missing file with create false leaves any earlier
			// connection closed as well.
			if( ! exists && ! create ){
				return false;
			}
			// The directory must exist before SQLite can create the file in it.
			Directory.CreateDirectory( Path.GetDirectoryName( path ) );
			m_connection = new SqliteConnection( "URI=file:" + path );
			m_connection.Open();
			m_db_path = path;
			m_created_by_open_db = ! exists;
			return true;
		}

		/// <summary>
		/// 直前の OpenDB でDBファイルを新しく作ったか.
		/// </summary>
		public bool GetCreatedByOpenDb()
		{
			return m_created_by_open_db;
		}

		private void CloseDB()
		{
			// Closing commits a pending transaction rather than rolling it back, and resetting the
			// depth discards any unmatched BeginTransaction calls.
			if( m_transaction != null ){
				m_transaction.Commit();
				m_transaction.Dispose();
				m_transaction = null;
			}
			m_transaction_depth = 0;
			if( m_connection != null ){
				m_connection.Close();
				m_connection.Dispose();
				m_connection = null;
			}
			m_db_path = null;
		}

		#endregion

		#region トランザクション

		/// <summary>
		/// トランザクション開始. 入れ子にでき、一番外の EndTransaction でコミットする.
		/// </summary>
		public void BeginTransaction()
		{
			// Only the outermost call opens a real transaction, and it needs the connection opened
			// by OpenDB.
			if( m_transaction_depth == 0 ){
				m_transaction = m_connection.BeginTransaction();
			}
			m_transaction_depth++;
		}

		/// <summary>
		/// トランザクション終了(コミット).
		/// </summary>
		public void EndTransaction()
		{
			// Unmatched calls are ignored, so the depth never goes below zero.
			if( m_transaction_depth <= 0 ){
				return;
			}
			m_transaction_depth--;
			// For example, Begin, Begin, End leaves depth 1 and commits nothing; the next End
			// reaches 0 and commits both levels' work.
			if( m_transaction_depth == 0 ){
				m_transaction.Commit();
				m_transaction.Dispose();
				m_transaction = null;
			}
		}

		/// <summary>
		/// トランザクション終了(コミット)の後に on_end を呼ぶ.
		/// </summary>
		public void EndTransaction( Action on_end )
		{
			EndTransaction();
			if( on_end != null ){
				on_end();
			}
		}

		/// <summary>
		/// 書き込みを進める. 書き込みは各呼び出しの中で済むので、待ちは無く常に true(完了).
		/// </summary>
		/// <returns>書き込みが全部済んだら true.</returns>
		public bool Update()
		{
			return true;
		}

		#endregion

		#region 検索

		/// <summary>
		/// SELECT columns FROM table_name [WHERE where] [extension].
		/// </summary>
		/// <param name="columns">取得カラム(null なら全カラム).</param>
		/// <param name="table_name">テーブル名.</param>
		/// <param name="where">WHERE 句(null なら無し).</param>
		/// <param name="extension">ORDER BY / LIMIT など(null なら無し).</param>
		/// <param name="replacement">where・extension 中の置換文字と値.</param>
		public DataTable Select( string columns, string table_name, string where, string extension, Dictionary<string, object> replacement )
		{
			StringBuilder sql = new StringBuilder();
			sql.Append( "SELECT " );
			// A null or empty columns string selects every column.
			sql.Append( string.IsNullOrEmpty( columns ) ? "*" : columns );
			sql.Append( " FROM " );
			sql.Append( QuoteName( table_name ) );
			AppendWhereExtension( sql, where, extension );

			DataTable result = new DataTable();
			// A table not yet written (fresh install, before its data is received) reads as empty.
			if( ! IsTableExists( table_name ) ){
				return result;
			}
			// For example, Select("name", "unit", "id=:id", "ORDER BY id", {":id":5}) runs SELECT
			// name FROM "unit" WHERE id=@p0 ORDER BY id with @p0 = 5.
			using( SqliteCommand command = CreateCommand( sql.ToString(), replacement ) ){
				using( var reader = command.ExecuteReader() ){
					while( reader.Read() ){
						DataRow row = new DataRow();
						for( int i = 0; i < reader.FieldCount; i++ ){
							// Skipping NULLs means a missing key in the row stands for a NULL
							// column.
							if( ! reader.IsDBNull( i ) ){
								row[reader.GetName( i )] = reader.GetValue( i );
							}
						}
						result.Rows.Add( row );
					}
				}
			}
			return result;
		}

		/// <summary>
		/// 条件に合うレコード数.
		/// </summary>
		public int CountData( string table_name, string where, string extension, Dictionary<string, object> replacement )
		{
			StringBuilder sql = new StringBuilder();
			sql.Append( "SELECT COUNT(*) FROM " );
			sql.Append( QuoteName( table_name ) );
			AppendWhereExtension( sql, where, extension );
			// Unlike Select, this does not check that the table exists, so a missing table
			// surfaces as the SqliteException.
			using( SqliteCommand command = CreateCommand( sql.ToString(), replacement ) ){
				return Convert.ToInt32( command.ExecuteScalar() );
			}
		}

		/// <summary>
		/// テーブルがあるか.
		/// </summary>
		public bool IsTableExists( string table_name )
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param[":name"] = table_name;
			// The table name is bound as a parameter through the same placeholder rewrite.
			using( SqliteCommand command = CreateCommand( "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=:name", param ) ){
				return Convert.ToInt32( command.ExecuteScalar() ) > 0;
			}
		}

		#endregion

		#region JSONからの書き込み

		/// <summary>
		/// テーブルを records のカラムで作り直して records を入れる.
		/// records が空ならテーブルを残して中身だけ消す.
		/// </summary>
		/// <param name="with_regist_scheme_table">true ならテーブルのカラムを records と照合する(作り直すので常に一致).</param>
		/// <returns>成功したら true.</returns>
		public bool ImportJsonData( string table_name, aeJsonData records, bool with_regist_scheme_table )
		{
			try {
				// An empty or null records input keeps the table and its columns; TruncateData
				// does nothing if the table is missing.
				if( records == null || records.Count <= 0 ){
					TruncateData( table_name );
					return true;
				}
				// Dropping and recreating the table sets its columns to exactly those found in
				// records. Unless the caller holds a transaction, statements that ran before a
				// failure stay applied.
				Execute( "DROP TABLE IF EXISTS " + QuoteName( table_name ), table_name, null, false );
				Execute( MakeCreateTableSql( table_name, records ), table_name, null, false );
				return InnerInsert( table_name, records );
			}
			catch( SqliteException ){
				return false;
			}
		}

		/// <summary>
		/// records を足す. 同じ id があるとき、テーブルが無いとき、
		/// with_regist_scheme_table が true でテーブルに無いカラムがあるときは false.
		/// </summary>
		public bool InsertJsonData( string table_name, aeJsonData records, bool with_regist_scheme_table )
		{
			try {
				// A duplicate id breaks the PRIMARY KEY and a missing table fails the INSERT; both
				// throw here and return false.
				if( with_regist_scheme_table && ! IsSchemeMatched( table_name, records ) ){
					return false;
				}
				return InnerInsert( table_name, records );
			}
			catch( SqliteException ){
				return false;
			}
		}

		/// <summary>
		/// id が同じレコードの値を records の値に書き換える. SQLのエラーなら false.
		/// </summary>
		public bool UpdateJsonData( string table_name, aeJsonData records )
		{
			try {
				foreach( aeJsonData record in (IList)records ){
					StringBuilder sql = new StringBuilder();
					Dictionary<string, object> param = new Dictionary<string, object>();
					sql.Append( "UPDATE " );
					sql.Append( QuoteName( table_name ) );
					sql.Append( " SET " );
					int idx = 0;
					foreach( DictionaryEntry de in (IDictionary)record ){
						string column = (string)de.Key;
						// The id column is left out of SET and used only in the WHERE clause.
						if( column == KEY_COLUMN ){
							continue;
						}
						if( idx > 0 ){
							sql.Append( "," );
						}
						// For example, {id:3, name:"a", lv:5} builds UPDATE "t" SET
						// "name"=:v0,"lv"=:v1 WHERE "id"=:key.
						string name = ":v" + idx;
						sql.Append( QuoteName( column ) );
						sql.Append( "=" );
						sql.Append( name );
						param[name] = de.Value;
						idx++;
					}
					// A record holding only id has nothing to set and is skipped.
					if( idx == 0 ){
						continue;
					}
					sql.Append( " WHERE " );
					sql.Append( QuoteName( KEY_COLUMN ) );
					sql.Append( "=:key" );
					param[":key"] = record[KEY_COLUMN];
					Execute( sql.ToString(), table_name, param, false );
				}
				return true;
			}
			catch( SqliteException ){
				return false;
			}
		}

		/// <summary>
		/// id が records のものと同じレコードを消す. SQLのエラーなら false.
		/// </summary>
		public bool DeleteJsonData( string table_name, aeJsonData records )
		{
			try {
				// Each record is deleted by its id alone; its other fields are ignored.
				foreach( aeJsonData record in (IList)records ){
					Dictionary<string, object> param = new Dictionary<string, object>();
					param[":key"] = record[KEY_COLUMN];
					Execute( "DELETE FROM " + QuoteName( table_name ) + " WHERE " + QuoteName( KEY_COLUMN ) + "=:key", table_name, param, false );
				}
				return true;
			}
			catch( SqliteException ){
				return false;
			}
		}

		#endregion

		#region テーブル操作

		/// <summary>
		/// テーブルの中身を全部消す. テーブルが無ければ何もしない.
		/// </summary>
		public void TruncateData( string table_name )
		{
			Execute( "DELETE FROM " + QuoteName( table_name ), table_name, null, true );
		}

		/// <summary>
		/// テーブルを消す.
		/// </summary>
		public void DropTable( string table_name )
		{
			Execute( "DROP TABLE IF EXISTS " + QuoteName( table_name ), table_name, null, false );
		}

		/// <summary>
		/// SQL を実行する. sql 中の replacement のキーは値のパラメータになる.
		/// </summary>
		/// <param name="table_name">sql が扱うテーブル.</param>
		/// <param name="skip_if_no_table">true なら table_name が無いとき実行しない.</param>
		/// <returns>変更したレコード数.</returns>
		public int Execute( string sql, string table_name, Dictionary<string, object> replacement, bool skip_if_no_table )
		{
			// The existence check costs one extra query on sqlite_master.
			if( skip_if_no_table && ! IsTableExists( table_name ) ){
				return 0;
			}
			using( SqliteCommand command = CreateCommand( sql, replacement ) ){
				return command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// DBファイルの空き領域を詰める. トランザクション中は何もしない.
		/// </summary>
		public void Vaccum()
		{
			// SQLite cannot VACUUM inside a transaction, so the call is skipped while one is open.
			if( m_transaction_depth > 0 ){
				return;
			}
			Execute( "VACUUM", null, null, false );
		}

		#endregion

		#region 内部処理

		private bool InnerInsert( string table_name, aeJsonData records )
		{
			// Each record gets its own INSERT listing only its own keys, so columns it lacks are
			// left unset. A key the table lacks throws SqliteException, which the caller turns
			// into false.
			foreach( aeJsonData record in (IList)records ){
				StringBuilder columns = new StringBuilder();
				StringBuilder values = new StringBuilder();
				Dictionary<string, object> param = new Dictionary<string, object>();
				int idx = 0;
				foreach( DictionaryEntry de in (IDictionary)record ){
					if( idx > 0 ){
						columns.Append( "," );
						values.Append( "," );
					}
					string name = ":v" + idx;
					columns.Append( QuoteName( (string)de.Key ) );
					values.Append( name );
					param[name] = de.Value;
					idx++;
				}
				Execute( "INSERT INTO " + QuoteName( table_name ) + " (" + columns + ") VALUES (" + values + ")", table_name, param, false );
			}
			return true;
		}

		/// <summary>
		/// records の全カラムがテーブルにあるか.
		/// </summary>
		private bool IsSchemeMatched( string table_name, aeJsonData records )
		{
			HashSet<string> table_columns = new HashSet<string>();
			Dictionary<string, object> param = new Dictionary<string, object>();
			param[":table"] = table_name;
			using( SqliteCommand command = CreateCommand( "SELECT name FROM pragma_table_info(:table)", param ) ){
				using( var reader = command.ExecuteReader() ){
					while( reader.Read() ){
						table_columns.Add( reader.GetString( 0 ) );
					}
				}
			}
			foreach( aeJsonData record in (IList)records ){
				foreach( DictionaryEntry de in (IDictionary)record ){
					if( ! table_columns.Contains( (string)de.Key ) ){
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// records の全カラムを持つ CREATE TABLE 文. 型は最初に値のあるレコードから決める.
		/// </summary>
		private string MakeCreateTableSql( string table_name, aeJsonData records )
		{
			List<string> names = new List<string>();
			Dictionary<string, string> types = new Dictionary<string, string>();
			// Column order follows first appearance across all records. Each column's type comes
			// from the first value that is an aeJsonData; for example, lv:3 followed by lv:"x"
			// gives lv INTEGER.
			foreach( aeJsonData record in (IList)records ){
				foreach( DictionaryEntry de in (IDictionary)record ){
					string column = (string)de.Key;
					string type = GetColumnType( de.Value as aeJsonData );
					if( ! types.ContainsKey( column ) ){
						names.Add( column );
						types[column] = type;
					}
					else if( types[column] == null ){
						types[column] = type;
					}
				}
			}
			StringBuilder sql = new StringBuilder();
			sql.Append( "CREATE TABLE " );
			sql.Append( QuoteName( table_name ) );
			sql.Append( " (" );
			for( int i = 0; i < names.Count; i++ ){
				if( i > 0 ){
					sql.Append( "," );
				}
				sql.Append( QuoteName( names[i] ) );
				sql.Append( " " );
				// A column whose type was never determined defaults to TEXT.
				sql.Append( types[names[i]] ?? "TEXT" );
				// The PRIMARY KEY on id is what makes duplicate inserts fail.
				if( names[i] == KEY_COLUMN ){
					sql.Append( " PRIMARY KEY" );
				}
			}
			sql.Append( ")" );
			return sql.ToString();
		}

		private static string GetColumnType( aeJsonData value )
		{
			// Casting to object compares the reference itself, not through any == operator that
			// aeJsonData may define.
			if( (object)value == null ){
				return null;
			}
			switch( value.GetJsonType() ){
			case aeJsonData.eType.Integer:
			case aeJsonData.eType.Long:
			case aeJsonData.eType.Boolean:
				return "INTEGER";
			case aeJsonData.eType.Double:
				return "REAL";
			}
			// Strings, arrays, objects and any other JSON type map to TEXT.
			return "TEXT";
		}

		/// <summary>
		/// aeJsonData をSQLの値にする. 配列・オブジェクトは JSON テキスト.
		/// </summary>
		private static object ToDbValue( object value )
		{
			aeJsonData json = value as aeJsonData;
			if( (object)json == null ){
				// Values that are not aeJsonData pass through unchanged, and null becomes DBNull
				// so the parameter is SQL NULL.
				return value ?? DBNull.Value;
			}
			switch( json.GetJsonType() ){
			case aeJsonData.eType.Integer:	return json.GetInt();
			case aeJsonData.eType.Long:		return json.GetLong();
			case aeJsonData.eType.Double:	return json.GetDouble();
			// Booleans are stored as 1 or 0, matching their INTEGER column type.
			case aeJsonData.eType.Boolean:	return json.GetBool() ? 1L : 0L;
			case aeJsonData.eType.String:	return json.GetString();
			case aeJsonData.eType.NotJson:	return DBNull.Value;
			}
			// Arrays and objects are stored as serialized JSON text.
			return json.Serialize();
		}

		private static void AppendWhereExtension( StringBuilder sql, string where, string extension )
		{
			// where and extension are appended verbatim; only their placeholders become
			// parameters.
			if( ! string.IsNullOrEmpty( where ) ){
				sql.Append( " WHERE " );
				sql.Append( where );
			}
			if( ! string.IsNullOrEmpty( extension ) ){
				sql.Append( " " );
				sql.Append( extension );
			}
		}

		/// <summary>
		/// コマンドを作る. sql 中の replacement のキー(":name" か "':name'")を SQL パラメータにする.
		/// </summary>
		private SqliteCommand CreateCommand( string sql, Dictionary<string, object> replacement )
		{
			SqliteCommand command = m_connection.CreateCommand();
			// Attaches the current transaction, which is null when none is open.
			command.Transaction = m_transaction;
			if( replacement != null ){
				List<string> keys = new List<string>( replacement.Keys );
				// 長いキーから置き換え(":id" が ":id2" の一部を置き換えないように)
				keys.Sort( ( a, b ) => b.Length.CompareTo( a.Length ) );
				int idx = 0;
				foreach( string key in keys ){
					string name = "@p" + idx;
					// The quoted form is matched first, so its quotes are removed as well. The
					// bare form must not be followed by an identifier character. For example, keys
					// ":id2" and ":id" turn "id=:id2 OR id=':id'" into "id=@p0 OR id=@p1".
					string pattern = "'" + Regex.Escape( key ) + "'|" + Regex.Escape( key ) + "(?![A-Za-z0-9_])";
					sql = Regex.Replace( sql, pattern, name );
					// Each value is converted by ToDbValue before it is bound.
					command.Parameters.AddWithValue( name, ToDbValue( replacement[key] ) );
					idx++;
				}
			}
			command.CommandText = sql;
			return command;
		}

		private static string QuoteName( string name )
		{
			// Embedded double quotes are doubled, so a"b becomes "a""b".
			return "\"" + name.Replace( "\"", "\"\"" ) + "\"";
		}

		#endregion
	}
}
