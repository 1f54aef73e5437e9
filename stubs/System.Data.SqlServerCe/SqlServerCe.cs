// Replacement for SQL Server Compact (System.Data.SqlServerCe, Windows-only): the connection, command,
// reader, transaction and engine that the plug-in and LINQ to SQL use, handing the work to SQLite
// through Mono.Data.Sqlite. The database file keeps the name it is given.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// Only the Data Source key ever reaches SQLite. The persist-security, file-mode and
	/// flush-interval values set here, and any other keys, are ignored in this stub, whereas SQL
	/// Server Compact applies them to the connection.
	/// </summary>
	public sealed class SqlCeConnectionStringBuilder : DbConnectionStringBuilder
	{
		public SqlCeConnectionStringBuilder()
		{
		}

		public SqlCeConnectionStringBuilder(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public string DataSource
		{
			get => TryGetValue("Data Source", out var value) ? (string)value : null;
			set => this["Data Source"] = value;
		}

		public bool PersistSecurityInfo
		{
			set => this["Persist Security Info"] = value;
		}

		public string FileMode
		{
			set => this["File Mode"] = value;
		}

		public int FlushInterval
		{
			set => this["Flush Interval"] = value;
		}
	}

	public sealed class SqlCeEngine : IDisposable
	{
		private readonly string connectionString;

		public SqlCeEngine(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>
		/// Creates the empty database file; an existing file is an error.
		/// </summary>
		public void CreateDatabase()
		{
			var path = new SqlCeConnectionStringBuilder(connectionString).DataSource;
			if (File.Exists(path))
				throw new IOException(string.Format("The database file '{0}' already exists.", path));
			// An existing file gives an IOException in this stub, where SQL Server Compact throws
			// a SqlCeException. The file created here is an empty SQLite database, not a SQL
			// Server Compact one.
			SqliteConnection.CreateFile(path);
		}

		public void Dispose()
		{
		}
	}

	public sealed class SqlCeConnection : DbConnection
	{
		private string connectionString;

		public SqlCeConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		internal SqliteConnection Inner { get; private set; }

		public override string ConnectionString
		{
			get => connectionString;
			set
			{
				connectionString = value;
				Inner = new SqliteConnection("Data Source=" + new SqlCeConnectionStringBuilder(value).DataSource);
			}
		}

		public override string Database => string.Empty;
		public override string DataSource => new SqlCeConnectionStringBuilder(connectionString).DataSource;
		public override string ServerVersion => "3.5.1.0";
		public override ConnectionState State => Inner.State;

		public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();
		public override void Close() => Inner.Close();
		public override void Open() => Inner.Open();

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
			new SqlCeTransaction(this, Inner.BeginTransaction(
				isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.Serializable : isolationLevel));

		protected override DbCommand CreateDbCommand() => new SqlCeCommand { Connection = this };

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}

	public sealed class SqlCeTransaction : DbTransaction
	{
		private readonly SqlCeConnection connection;

		internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
		{
			this.connection = connection;
			Inner = inner;
		}

		internal SqliteTransaction Inner { get; }

		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
		protected override DbConnection DbConnection => connection;

		public override void Commit() => Inner.Commit();
		public override void Rollback() => Inner.Rollback();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}

	public sealed class SqlCeCommand : DbCommand
	{
		private readonly SqliteCommand inner = new SqliteCommand();
		private SqlCeConnection connection;
		private SqlCeTransaction transaction;

		public override string CommandText { get => inner.CommandText; set => inner.CommandText = value; }
		public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
		public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
		protected override DbParameterCollection DbParameterCollection => inner.Parameters;

		protected override DbConnection DbConnection
		{
			get => connection;
			set
			{
				connection = (SqlCeConnection)value;
				inner.Connection = connection?.Inner;
			}
		}

		protected override DbTransaction DbTransaction
		{
			get => transaction;
			set
			{
				transaction = (SqlCeTransaction)value;
				inner.Transaction = transaction?.Inner;
			}
		}

		public override void Cancel() => inner.Cancel();
		public override int ExecuteNonQuery() => inner.ExecuteNonQuery();
		public override object ExecuteScalar() => inner.ExecuteScalar();
		public override void Prepare() => inner.Prepare();
		protected override DbParameter CreateDbParameter() => inner.CreateParameter();

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) =>
			new SqlCeDataReader(inner.ExecuteReader(behavior));

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}

	public sealed class SqlCeDataReader : DbDataReader
	{
		private readonly SqliteDataReader inner;

		internal SqlCeDataReader(SqliteDataReader inner)
		{
			this.inner = inner;
		}

		public override int Depth => inner.Depth;
		public override int FieldCount => inner.FieldCount;
		public override bool HasRows => inner.HasRows;
		public override bool IsClosed => inner.IsClosed;
		public override int RecordsAffected => inner.RecordsAffected;
		public override object this[int ordinal] => inner[ordinal];
		public override object this[string name] => inner[name];

		public override bool GetBoolean(int ordinal) => inner.GetBoolean(ordinal);
		public override byte GetByte(int ordinal) => inner.GetByte(ordinal);
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		public override char GetChar(int ordinal) => inner.GetChar(ordinal);
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
		public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);
		public override decimal GetDecimal(int ordinal) => inner.GetDecimal(ordinal);
		public override double GetDouble(int ordinal) => inner.GetDouble(ordinal);
		public override Collections.IEnumerator GetEnumerator() => inner.GetEnumerator();
		public override Type GetFieldType(int ordinal) => inner.GetFieldType(ordinal);
		public override float GetFloat(int ordinal) => inner.GetFloat(ordinal);
		public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);
		public override short GetInt16(int ordinal) => inner.GetInt16(ordinal);
		public override int GetInt32(int ordinal) => inner.GetInt32(ordinal);
		public override long GetInt64(int ordinal) => inner.GetInt64(ordinal);
		public override string GetName(int ordinal) => inner.GetName(ordinal);
		public override int GetOrdinal(string name) => inner.GetOrdinal(name);
		public override string GetString(int ordinal) => inner.GetString(ordinal);
		public override object GetValue(int ordinal) => inner.GetValue(ordinal);
		public override int GetValues(object[] values) => inner.GetValues(values);
		public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
		public override bool NextResult() => inner.NextResult();
		public override bool Read() => inner.Read();
		public override DataTable GetSchemaTable() => inner.GetSchemaTable();
		public override void Close() => inner.Close();
	}
}
