// Stand-in for Oracle.ManagedDataAccess (ODP.NET), which NuGet does not serve for net48: the
// members CyraVex.DB calls. There is no Oracle client here, so opening a connection fails with
// an OracleException, and nothing past it can run.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
	public class OracleException : DbException
	{
		public OracleException(string message) : base(message)
		{
		}
	}

	public class OracleConnection : DbConnection
	{
		private string connectionString;

		public OracleConnection()
		{
		}

		public OracleConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public override string Database { get { return null; } }

		public override string DataSource { get { return null; } }

		public override string ServerVersion { get { return null; } }

		/// <summary>
		/// This stub always reports Closed. In ODP.NET, State becomes Open once Open succeeds.
		/// </summary>
		public override ConnectionState State { get { return ConnectionState.Closed; } }

		public override void Open()
		{
			throw new OracleException("No Oracle client is available to connect to the database.");
		}

		public override void Close()
		{
		}

		public override void ChangeDatabase(string databaseName)
		{
			Open();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			Open();
			return null;
		}

		protected override DbCommand CreateDbCommand()
		{
			return new OracleCommand(null, this);
		}
	}

	/// <summary>
	/// Never begun: the connection cannot open.
	/// </summary>
	public abstract class OracleTransaction : DbTransaction
	{
	}

	public class OracleCommand : DbCommand
	{
		private OracleConnection connection;

		public OracleCommand(string commandText, OracleConnection connection)
		{
			CommandText = commandText;
			this.connection = connection;
		}

		public bool BindByName { get; set; }

		public new OracleTransaction Transaction { get; set; }

		public override string CommandText { get; set; }

		public override int CommandTimeout { get; set; }

		public override CommandType CommandType { get; set; }

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OracleConnection)value; }
		}

		protected override DbTransaction DbTransaction
		{
			get { return Transaction; }
			set { Transaction = (OracleTransaction)value; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			// In this stub, reading Parameters tries to open the connection and throws, whereas
			// ODP.NET returns the command's parameter collection without connecting.
			get { connection.Open(); return null; }
		}

		protected override DbParameter CreateDbParameter()
		{
			return new OracleParameter();
		}

		public override int ExecuteNonQuery()
		{
			connection.Open();
			return 0;
		}

		public override object ExecuteScalar()
		{
			connection.Open();
			return null;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			connection.Open();
			return null;
		}

		public override void Prepare()
		{
		}

		public override void Cancel()
		{
		}
	}

	public enum OracleDbType
	{
		Blob, Byte, Date, Decimal, Double, Int32, Int64, NClob, NVarchar2, Single
	}

	public class OracleParameter : DbParameter
	{
		public OracleDbType OracleDbType { get; set; }

		public override DbType DbType { get; set; }

		public override ParameterDirection Direction { get; set; }

		public override bool IsNullable { get; set; }

		public override string ParameterName { get; set; }

		public override int Size { get; set; }

		public override string SourceColumn { get; set; }

		public override bool SourceColumnNullMapping { get; set; }

		public override object Value { get; set; }

		public override void ResetDbType()
		{
		}
	}

	public enum OracleBulkCopyOptions
	{
		Default
	}

	public class OracleBulkCopy
	{
		private readonly OracleConnection connection;

		public OracleBulkCopy(OracleConnection connection, OracleBulkCopyOptions options)
		{
			this.connection = connection;
		}

		public string DestinationTableName { get; set; }

		public void WriteToServer(DataTable table)
		{
			connection.Open();
		}

		public void Close()
		{
		}
	}
}

namespace Oracle.ManagedDataAccess.Types
{
	public struct OracleDecimal
	{
		public decimal Value { get; set; }
	}
}
