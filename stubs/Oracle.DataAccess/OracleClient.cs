// Stand-in for Oracle.DataAccess.Client (ODP.NET, not served by NuGet for .NET Framework): the
// types DataSpaceOracle names. There is no Oracle driver here, so opening a connection fails with
// NotSupportedException; a connection from elsewhere is never an OracleConnection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public delegate void OracleInfoMessageEventHandler(object sender, OracleInfoMessageEventArgs e);

    public class OracleErrorCollection : ArrayList { }

    public class OracleError { }

    public class OracleInfoMessageEventArgs : EventArgs
    {
        public OracleErrorCollection Errors { get; } = new OracleErrorCollection();
        public string Message { get; set; }
    }

    public class OracleConnection : DbConnection
    {
        /// <summary>
        /// InfoMessage is never raised in this stub, whereas ODP.NET raises it for messages from
        /// the server.
        /// </summary>
        public event OracleInfoMessageEventHandler InfoMessage;
        public override string ConnectionString { get; set; }
        public override string Database { get { return string.Empty; } }
        /// <summary>
        /// DataSource is empty here whatever the connection string holds, whereas ODP.NET gives the
        /// data source named in the connection string.
        /// </summary>
        public override string DataSource { get { return string.Empty; } }
        public override string ServerVersion { get { return string.Empty; } }
        /// <summary>
        /// State stays Closed in this stub, whereas ODP.NET reports Open after a successful Open.
        /// </summary>
        public override ConnectionState State { get { return ConnectionState.Closed; } }
        public override void ChangeDatabase(string databaseName) { throw NoDriver(); }
        public override void Close() { }
        public override void Open() { throw NoDriver(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw NoDriver(); }
        protected override DbCommand CreateDbCommand() { return new OracleCommand { Connection = this }; }
        internal static Exception NoDriver() { return new NotSupportedException("No Oracle client (Oracle.DataAccess) is available on this platform."); }
    }

    public class OracleParameter : DbParameter
    {
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.String; }
    }

    public class OracleParameterCollection : DbParameterCollection
    {
        readonly List<DbParameter> list = new List<DbParameter>();
        public override int Count { get { return list.Count; } }
        public override object SyncRoot { get { return list; } }
        public override int Add(object value) { list.Add((DbParameter)value); return list.Count - 1; }
        public override void AddRange(Array values) { foreach (object value in values) Add(value); }
        public override void Clear() { list.Clear(); }
        public override bool Contains(object value) { return list.Contains((DbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        public override int IndexOf(object value) { return list.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName) { return list.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { list.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { list.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { list.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { list.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return list[index]; }
        protected override DbParameter GetParameter(string parameterName) { return list[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { list[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { list[IndexOf(parameterName)] = value; }
    }

    public class OracleCommand : DbCommand
    {
        readonly OracleParameterCollection parameters = new OracleParameterCollection();
        /// <summary>
        /// FetchSize is only stored here, whereas ODP.NET uses it to size the rows fetched per
        /// round trip.
        /// </summary>
        public long FetchSize { get; set; }
        public new OracleConnection Connection { get; set; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }
        public new OracleParameter CreateParameter() { return new OracleParameter(); }
        protected override DbParameter CreateDbParameter() { return CreateParameter(); }
        public override void Cancel() { }
        public override void Prepare() { throw OracleConnection.NoDriver(); }
        public override int ExecuteNonQuery() { throw OracleConnection.NoDriver(); }
        public override object ExecuteScalar() { throw OracleConnection.NoDriver(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw OracleConnection.NoDriver(); }
    }

    public class OracleBulkCopy : IDisposable
    {
        /// <summary>
        /// The connection is ignored in this stub, whereas ODP.NET's OracleBulkCopy writes through
        /// it.
        /// </summary>
        public OracleBulkCopy(OracleConnection connection) { }
        public int BulkCopyTimeout { get; set; }
        public string DestinationTableName { get; set; }
        public void WriteToServer(DataTable table) { throw OracleConnection.NoDriver(); }
        public void Close() { }
        public void Dispose() { }
    }
}
