// Stand-in for the engine's SQLite provider Mono.Data.Sqlite (SqliteConnection, SqliteCommand,
// SqliteParameter, SqliteDataReader, SqliteTransaction, SqliteException): thin classes that hand
// on to the NuGet package Microsoft.Data.Sqlite, and throw this namespace's SqliteException for
// its errors as the engine's provider does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MS = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
	/// <summary>SQLite error; also caught as Mono.Data.SqliteClient.SqliteException.</summary>
	public class SqliteException : Mono.Data.SqliteClient.SqliteException
	{
		public SqliteException(string message, int errorCode, Exception inner) : base(message, errorCode, inner)
		{
		}

		/// <summary>
		/// Only the package's SqliteException is converted, keeping its message and its
		/// SqliteErrorCode as the error code; any other exception, such as Microsoft.Data.Sqlite's
		/// InvalidOperationException, comes through unchanged.
		/// </summary>
		internal static Exception Wrap(Exception e)
		{
			MS.SqliteException se = e as MS.SqliteException;
			if (se != null) {
				return new SqliteException(se.Message, se.SqliteErrorCode, se);
			}
			return e;
		}
	}

	public class SqliteConnection : DbConnection
	{
		private MS.SqliteConnection m_conn;

		public SqliteConnection() : this(string.Empty)
		{
		}

		/// <summary>Takes the Mono forms "URI=file:PATH" and "Data Source=PATH;Version=3".</summary>
		public SqliteConnection(string connectionString)
		{
			m_conn = new MS.SqliteConnection();
			ConnectionString = connectionString;
		}

		internal MS.SqliteConnection Inner { get { return m_conn; } }
		internal SqliteTransaction ActiveTransaction;

		private static string ToMicrosoft(string cs)
		{
			if (string.IsNullOrEmpty(cs)) {
				return string.Empty;
			}
			List<string> parts = new List<string>();
			foreach (string item in cs.Split(';')) {
				int eq = item.IndexOf('=');
				if (eq < 0) {
					continue;
				}
				string key = item.Substring(0, eq).Trim().ToLowerInvariant();
				string val = item.Substring(eq + 1).Trim();
				if (key == "uri") {
					if (val.StartsWith("file://")) {
						val = val.Substring(7);
					} else if (val.StartsWith("file:")) {
						val = val.Substring(5);
					}
					parts.Add("Data Source=" + val);
				} else if (key == "data source" || key == "datasource") {
					parts.Add("Data Source=" + val);
				} else if (key == "password") {
					parts.Add("Password=" + val);
				}
			}
			return string.Join(";", parts);
		}

		private string m_connection_string = string.Empty;
		public override string ConnectionString
		{
			get { return m_connection_string; }
			set {
				m_connection_string = value ?? string.Empty;
				m_conn.ConnectionString = ToMicrosoft(m_connection_string);
			}
		}

		public override string Database { get { return m_conn.Database; } }
		public override string DataSource { get { return m_conn.DataSource; } }
		public override string ServerVersion { get { return m_conn.ServerVersion; } }
		public override ConnectionState State { get { return m_conn.State; } }

		public override void ChangeDatabase(string databaseName)
		{
			m_conn.ChangeDatabase(databaseName);
		}

		public override void Open()
		{
			try {
				m_conn.Open();
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		public override void Close()
		{
			m_conn.Close();
		}

		public new SqliteTransaction BeginTransaction()
		{
			return (SqliteTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			try {
				// ActiveTransaction keeps the newest transaction so that commands made without one
				// still join it (see MakeInner).
				ActiveTransaction = new SqliteTransaction(this, m_conn.BeginTransaction(isolationLevel));
				return ActiveTransaction;
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		public new SqliteCommand CreateCommand()
		{
			return new SqliteCommand(string.Empty, this);
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				m_conn.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	public class SqliteTransaction : DbTransaction
	{
		private SqliteConnection m_connection;
		internal MS.SqliteTransaction Inner;

		internal SqliteTransaction(SqliteConnection connection, MS.SqliteTransaction inner)
		{
			m_connection = connection;
			Inner = inner;
		}

		protected override DbConnection DbConnection { get { return m_connection; } }
		public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

		public override void Commit()
		{
			try {
				Inner.Commit();
				Finish();
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		public override void Rollback()
		{
			try {
				Inner.Rollback();
				Finish();
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		private void Finish()
		{
			// Cleared only while this is still the connection's active transaction, so ending an
			// older one leaves a newer one in place.
			if (m_connection.ActiveTransaction == this) {
				m_connection.ActiveTransaction = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				Inner.Dispose();
				Finish();
			}
			base.Dispose(disposing);
		}
	}

	public class SqliteParameter : DbParameter
	{
		public SqliteParameter()
		{
		}

		public SqliteParameter(string parameterName, object value)
		{
			ParameterName = parameterName;
			Value = value;
		}

		public SqliteParameter(string parameterName, DbType dbType)
		{
			ParameterName = parameterName;
			DbType = dbType;
		}

		public override DbType DbType { get; set; } = DbType.String;
		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; } = string.Empty;
		public override int Size { get; set; }
		public override string SourceColumn { get; set; } = string.Empty;
		public override bool SourceColumnNullMapping { get; set; }
		public override object Value { get; set; }

		public override void ResetDbType()
		{
			DbType = DbType.String;
		}

		internal MS.SqliteParameter ToMicrosoft()
		{
			// Only name and value are passed on, so DbType, Size and Direction have no effect;
			// null becomes DBNull so it binds as SQL NULL, as Microsoft.Data.Sqlite does not
			// accept a null Value.
			return new MS.SqliteParameter(ParameterName, Value ?? DBNull.Value);
		}
	}

	public class SqliteParameterCollection : DbParameterCollection
	{
		private List<SqliteParameter> m_list = new List<SqliteParameter>();

		public override int Count { get { return m_list.Count; } }
		public override object SyncRoot { get { return ((ICollection)m_list).SyncRoot; } }

		public SqliteParameter Add(SqliteParameter parameter)
		{
			m_list.Add(parameter);
			return parameter;
		}

		public SqliteParameter AddWithValue(string parameterName, object value)
		{
			return Add(new SqliteParameter(parameterName, value));
		}

		public override int Add(object value)
		{
			m_list.Add((SqliteParameter)value);
			return m_list.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object v in values) {
				Add(v);
			}
		}

		public override void Clear()
		{
			m_list.Clear();
		}

		public override bool Contains(object value)
		{
			return m_list.Contains(value as SqliteParameter);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)m_list).CopyTo(array, index);
		}

		public override IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		public override int IndexOf(object value)
		{
			return m_list.IndexOf(value as SqliteParameter);
		}

		public override int IndexOf(string parameterName)
		{
			return m_list.FindIndex(p => p.ParameterName == parameterName);
		}

		public override void Insert(int index, object value)
		{
			m_list.Insert(index, (SqliteParameter)value);
		}

		public override void Remove(object value)
		{
			m_list.Remove(value as SqliteParameter);
		}

		public override void RemoveAt(int index)
		{
			m_list.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			int i = IndexOf(parameterName);
			if (i >= 0) {
				m_list.RemoveAt(i);
			}
		}

		protected override DbParameter GetParameter(int index)
		{
			return m_list[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			int i = IndexOf(parameterName);
			return i >= 0 ? m_list[i] : null;
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			m_list[index] = (SqliteParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			int i = IndexOf(parameterName);
			if (i >= 0) {
				m_list[i] = (SqliteParameter)value;
			} else {
				m_list.Add((SqliteParameter)value);
			}
		}
	}

	public class SqliteCommand : DbCommand
	{
		private SqliteConnection m_connection;
		private SqliteTransaction m_transaction;
		private SqliteParameterCollection m_parameters = new SqliteParameterCollection();

		public SqliteCommand()
		{
		}

		public SqliteCommand(string commandText)
		{
			CommandText = commandText;
		}

		public SqliteCommand(string commandText, SqliteConnection connection)
		{
			CommandText = commandText;
			m_connection = connection;
		}

		public SqliteCommand(string commandText, SqliteConnection connection, SqliteTransaction transaction)
		{
			CommandText = commandText;
			m_connection = connection;
			m_transaction = transaction;
		}

		public override string CommandText { get; set; } = string.Empty;
		public override int CommandTimeout { get; set; } = 30;
		public override CommandType CommandType { get; set; } = CommandType.Text;
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }

		public new SqliteConnection Connection
		{
			get { return m_connection; }
			set { m_connection = value; }
		}

		public new SqliteTransaction Transaction
		{
			get { return m_transaction; }
			set { m_transaction = value; }
		}

		public new SqliteParameterCollection Parameters { get { return m_parameters; } }

		protected override DbConnection DbConnection
		{
			get { return m_connection; }
			set { m_connection = (SqliteConnection)value; }
		}

		protected override DbParameterCollection DbParameterCollection { get { return m_parameters; } }

		protected override DbTransaction DbTransaction
		{
			get { return m_transaction; }
			set { m_transaction = (SqliteTransaction)value; }
		}

		/// <summary>
		/// Empty body, as is Prepare's: neither call does anything in this stub.
		/// </summary>
		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new SqliteParameter();
		}

		private MS.SqliteCommand MakeInner()
		{
			// A new Microsoft.Data.Sqlite command is built for every execution from the current
			// CommandText, transaction and parameters, so changes made between calls take effect.
			if (m_connection == null) {
				throw new InvalidOperationException("SqliteCommand has no connection");
			}
			MS.SqliteCommand cmd = m_connection.Inner.CreateCommand();
			cmd.CommandText = CommandText;
			// As the engine's provider, a command runs inside the connection's open transaction
			// even when it was not given one.
			SqliteTransaction tr = m_transaction ?? m_connection.ActiveTransaction;
			// A transaction already committed or rolled back has a null Connection and is left
			// off, since Microsoft.Data.Sqlite rejects a command bound to one.
			if (tr != null && tr.Inner.Connection != null) {
				cmd.Transaction = tr.Inner;
			}
			foreach (SqliteParameter p in m_parameters) {
				cmd.Parameters.Add(p.ToMicrosoft());
			}
			return cmd;
		}

		public override int ExecuteNonQuery()
		{
			try {
				using (MS.SqliteCommand cmd = MakeInner()) {
					return cmd.ExecuteNonQuery();
				}
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		public override object ExecuteScalar()
		{
			try {
				using (MS.SqliteCommand cmd = MakeInner()) {
					return cmd.ExecuteScalar();
				}
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		public new SqliteDataReader ExecuteReader()
		{
			return (SqliteDataReader)ExecuteDbDataReader(CommandBehavior.Default);
		}

		public new SqliteDataReader ExecuteReader(CommandBehavior behavior)
		{
			return (SqliteDataReader)ExecuteDbDataReader(behavior);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			// On success the inner command is not disposed here: the returned reader owns it and
			// disposes it on Close or Dispose.
			MS.SqliteCommand cmd = MakeInner();
			try {
				return new SqliteDataReader(cmd, cmd.ExecuteReader(behavior));
			} catch (MS.SqliteException e) {
				cmd.Dispose();
				throw SqliteException.Wrap(e);
			}
		}
	}

	public class SqliteDataReader : DbDataReader
	{
		private MS.SqliteCommand m_command;
		private MS.SqliteDataReader m_reader;

		internal SqliteDataReader(MS.SqliteCommand command, MS.SqliteDataReader reader)
		{
			m_command = command;
			m_reader = reader;
		}

		public override object this[int ordinal] { get { return m_reader[ordinal]; } }
		public override object this[string name] { get { return m_reader[name]; } }
		public override int Depth { get { return m_reader.Depth; } }
		public override int FieldCount { get { return m_reader.FieldCount; } }
		public override bool HasRows { get { return m_reader.HasRows; } }
		public override bool IsClosed { get { return m_reader.IsClosed; } }
		public override int RecordsAffected { get { return m_reader.RecordsAffected; } }

		public override bool Read()
		{
			try {
				return m_reader.Read();
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		public override bool NextResult()
		{
			try {
				return m_reader.NextResult();
			} catch (MS.SqliteException e) {
				throw SqliteException.Wrap(e);
			}
		}

		/// <summary>
		/// Closing also disposes the command built for this read, which nothing else holds.
		/// </summary>
		public override void Close()
		{
			m_reader.Close();
			m_command.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				m_reader.Dispose();
				m_command.Dispose();
			}
			base.Dispose(disposing);
		}

		public override DataTable GetSchemaTable() { return m_reader.GetSchemaTable(); }
		public override bool GetBoolean(int ordinal) { return m_reader.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return m_reader.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return m_reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return m_reader.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return m_reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return m_reader.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return m_reader.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return m_reader.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return m_reader.GetDouble(ordinal); }
		public override Type GetFieldType(int ordinal) { return m_reader.GetFieldType(ordinal); }
		public override float GetFloat(int ordinal) { return m_reader.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return m_reader.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return m_reader.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return m_reader.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return m_reader.GetInt64(ordinal); }
		public override string GetName(int ordinal) { return m_reader.GetName(ordinal); }
		public override int GetOrdinal(string name) { return m_reader.GetOrdinal(name); }
		public override string GetString(int ordinal) { return m_reader.GetString(ordinal); }
		public override object GetValue(int ordinal) { return m_reader.GetValue(ordinal); }
		public override int GetValues(object[] values) { return m_reader.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return m_reader.IsDBNull(ordinal); }
		public override IEnumerator GetEnumerator() { return ((IEnumerable)m_reader).GetEnumerator(); }
	}
}
