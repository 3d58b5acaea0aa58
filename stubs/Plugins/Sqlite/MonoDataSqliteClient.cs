// Stand-in for the engine's older SQLite provider namespace Mono.Data.SqliteClient: the scripts
// only catch its SqliteException. Mono.Data.Sqlite.SqliteException derives from it, so errors of
// the Mono.Data.Sqlite stand-in are caught under either name.
using System;
using System.Data.Common;

namespace Mono.Data.SqliteClient
{
	public class SqliteException : DbException
	{
		private int m_error_code;

		public SqliteException(string message, int errorCode, Exception inner) : base(message, inner)
		{
			m_error_code = errorCode;
		}

		public override int ErrorCode { get { return m_error_code; } }
	}
}
