/*
 * Backs DbCommon with a remote service reached through a PortalClient proxy instead of a local
 * driver. The nested classes implement the ADO.NET bases over that proxy. Connection and
 * transaction calls return a status code, and any code other than DbCode.ERR_NO_ERRORS raises an
 * Exception. To execute, a command's text, timeout and parameters are copied into a DataCommand,
 * which is serialized with SerializeUtil and sent. Scalar and reader results come back as bytes;
 * readers are deserialized into an in-memory DataTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using CyraVex.Client;
using CyraVex.Portal.Client;
using CyraVex.Types.Data;
using CyraVex.Types.Data.Service;
using CyraVex.Types.Util;
using DbType = CyraVex.Types.Data.DbType;

namespace CyraVex.DB.Common
{
	public class WebCommon : DbCommon
    {
        /// <summary>
        /// Connection over the proxy. It holds no driver connection, so the descriptive properties
        /// return null and State comes only from the isOpen flag. Through IDbBulk it also sends
        /// whole DataTables in one call.
        /// </summary>
        public class WebConnection : DbConnection, IDbBulk
        {
            internal CyraVexConnection Connection;
            /// <summary>
            /// WebCommand and WebTransaction read this for every call, so they all share this
            /// connection's client.
            /// </summary>
            internal PortalClient Proxy;
            /// <summary>
            /// Set only after the service accepts WebDbOpen, and cleared at the start of Close.
            /// </summary>
            private bool isOpen;

            #region 추상메서드 구현

            public override string ConnectionString
            {
                get { return null; }
                // The connection string comes from the CyraVexConnection passed to the
                // constructor, so assignments here are ignored.
                set {}
            }

            public override string DataSource
            {
                get { return null; }
            }

            public override string Database
            {
                get { return null; }
            }

            public override string ServerVersion
            {
                get { return null; }
            }

            public override ConnectionState State
            {
                get { return isOpen ? ConnectionState.Open : ConnectionState.Closed; }
            }

            internal WebConnection(CyraVexConnection connection)
            {
                Connection = connection;

                // Each WebConnection gets its own proxy, built from the connection string; Open,
                // Close, transactions and commands all go through it.
                Proxy = PortalClient.Create(connection.ConnectionString);
            }

            public override void Open()
            {
                long result = Proxy.WebDbOpen();

                // A non-zero status aborts Open with the code in the message and leaves the
                // connection reported as Closed.
                if (result != DbCode.ERR_NO_ERRORS)
                {
                    throw new Exception("proxy open error. " + result);
                }

                isOpen = true;
            }

            public override void Close()
            {
                // The flag is cleared before the call, so State reports Closed even when the
                // service returns a close error and this method throws.
                isOpen = false;

                long result = Proxy.WebDbClose();

                if (result != DbCode.ERR_NO_ERRORS)
                {
                    throw new Exception("proxy close error. " + result);
                }
            }

            protected override DbCommand CreateDbCommand()
            {
                // Commands created through the base CreateCommand are bound to this connection and
                // share its proxy.
                return new WebCommand(this);
            }

            /// <summary>
            /// isolationLevel is not sent; the returned transaction always reports Serializable.
            /// </summary>
            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
            {
                // Throws, with the code in the message, when the service refuses to begin a
                // transaction.
                var result = Proxy.WebDbBeginTransaction();

                if (result != DbCode.ERR_NO_ERRORS)
                {
                    throw new Exception("proxy begin transaction error. " + result);
                }

                return new WebTransaction(this);
            }

            /// <summary>
            /// The call does nothing and sends nothing to the service.
            /// </summary>
            public override void ChangeDatabase(string databaseName)
            {
                return;
            }

            /// <summary>
            /// Sends the whole table to the service in one call, serialized with SerializeUtil. The
            /// table's own name is swapped for tableName only during serialization, so the bytes
            /// name the destination table. The name is restored before the status is checked, and a
            /// failure throws without the code.
            /// </summary>
            public void ExecuteBulk(string tableName, DataTable data)
            {
                var tableNameBackup = data.TableName;

                data.TableName = tableName;
                int result = Proxy.WebDbExecuteBulk(SerializeUtil.SerializeObject(data));
                data.TableName = tableNameBackup;

                if (result != DbCode.ERR_NO_ERRORS)
                {
                    throw new Exception("proxy bulk error.");
                }
            }

            #endregion
        }

        #region 곳통클래스 구현

        public class WebCommand : DbCommand
        {
            /// <summary>
            /// Starts at 30, the usual ADO.NET default, and travels with each DataCommand.
            /// </summary>
            private int commandTimeout = 30;
            private string commandText;
            private CommandType commandType;
            private WebConnection connection;

            /// <summary>
            /// Each command owns its own parameter list; ToWebCommand reads it when executing.
            /// </summary>
            private DbParameterCollection dbParameterCollection =
                new WebParameterCollection();

            public override string CommandText
            {
                get { return commandText; }
                set { commandText = value; }
            }

            public override int CommandTimeout
            {
                get { return commandTimeout; }
                set { commandTimeout = value; }
            }

            public override CommandType CommandType
            {
                get { return commandType; }
                set { commandType = value; }
            }

            protected override DbTransaction DbTransaction
            {
                // No transaction travels with a command; begin, commit and rollback are separate
                // proxy calls on the connection, and no transaction object is passed.
                get { return null; }
                set {}
            }

            public override bool DesignTimeVisible
            {
                get { return false; }
                set {}
            }

            public override UpdateRowSource UpdatedRowSource
            {
                get { return UpdateRowSource.Both; }
                set {}
            }

            protected override DbParameterCollection DbParameterCollection
            {
                get { return dbParameterCollection; }
            }

            protected override DbConnection DbConnection
            {
                get { return connection; }
                set { connection = (WebConnection) value; }
            }

            #region Methods

            internal WebCommand(WebConnection connection)
            {
                this.connection = connection;
            }

            protected override DbParameter CreateDbParameter()
            {
                return new WebParameter();
            }

            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
            {
                // The proxy returns a serialized DataTable, so the whole result is in memory
                // before the reader is created; a null table gives a null reader.
                var dataTable = DeserializeDataTable(connection.Proxy.WebDbExecuteReader(SerializeUtil.SerializeObject(ToWebCommand(this))));

                return dataTable != null ? dataTable.CreateDataReader() : null;
            }

            public override int ExecuteNonQuery()
            {
                return connection.Proxy.WebDbExecuteNonQuery(SerializeUtil.SerializeObject(ToWebCommand(this)));
            }

            public override object ExecuteScalar()
            {
                // The scalar arrives as serialized bytes and is deserialized into whatever object
                // the service sent.
                return SerializeUtil.DeserializeObject(connection.Proxy.WebDbExecuteScalar(SerializeUtil.SerializeObject(ToWebCommand(this))));
            }

            public override void Cancel()
            {
                // Cancel and Prepare do nothing; each execution is a single proxy call.
                return;
            }

            public override void Prepare()
            {
                return;
            }

            #endregion
        }

        public class WebTransaction : DbTransaction
        {
            private WebConnection connection;

            public override IsolationLevel IsolationLevel
            {
                // Reported as Serializable whatever level was requested, because
                // BeginDbTransaction passes no level to the service.
                get { return IsolationLevel.Serializable; }
            }

            protected override DbConnection DbConnection
            {
                get { return connection; }
            }

            internal WebTransaction(WebConnection connection)
            {
                this.connection = connection;
            }

            #region Methods

            public override void Commit()
            {
                // Commit and Rollback send no transaction handle, only a call on the connection's
                // proxy; a non-zero status throws with the code in the message.
                long result = connection.Proxy.WebDbCommitTransaction();

                if (result != DbCode.ERR_NO_ERRORS)
                {
                    throw new Exception("proxy commit transatcion error. " + result);
                }
            }

            public override void Rollback()
            {
                long result = connection.Proxy.WebDbRollbackTransaction();

                if (result != DbCode.ERR_NO_ERRORS)
                {
                    throw new Exception("proxy rollback transatcion error. " + result);
                }
            }

            #endregion
        }

        /// <summary>
        /// A plain property bag. Setting Value infers nothing, so DbType stays whatever
        /// SetParameterType assigned, or AnsiString by default. Of its properties, ToWebParameter
        /// copies only ParameterName, DbType, Value and Size.
        /// </summary>
        public class WebParameter : DbParameter
        {
            public override System.Data.DbType DbType
            {
                get { return dbType; }
                set { dbType = value; }
            }

            public override ParameterDirection Direction
            {
                get { return direction; }
                set { direction = value; }
            }

            public override bool IsNullable
            {
                get { return isNullable; }
                set { isNullable = value; }
            }

            public override string ParameterName
            {
                get { return parameterName; }
                set { parameterName = value; }
            }

            public override int Size
            {
                get { return size; }
                set { size = value; }
            }

            public override string SourceColumn
            {
                get { return sourceColumn; }
                set { sourceColumn = value; }
            }

            public override bool SourceColumnNullMapping
            {
                get { return sourceColumnNullMapping; }
                set { sourceColumnNullMapping = value; }
            }

            public override DataRowVersion SourceVersion
            {
                get { return sourceVersion; }
                set { sourceVersion = value; }
            }

            public override object Value
            {
                get { return value; }
                set { this.value = value; }
            }

            /// <summary>
            /// There is no inference to undo, so resetting does nothing.
            /// </summary>
            public override void ResetDbType()
            {
            }

            private System.Data.DbType dbType;
            private ParameterDirection direction;
            private bool isNullable;
            private string parameterName;
            private int size;
            private string sourceColumn;
            private bool sourceColumnNullMapping;
            private DataRowVersion sourceVersion;
            private object value;
        }

        /// <summary>
        /// Parameter list backed by a List&lt;DbParameter&gt; and kept in insertion order. Name
        /// lookups compare with ==, so they are ordinal and case-sensitive and return the first
        /// match.
        /// </summary>
        public class WebParameterCollection : DbParameterCollection
        {
            private List<DbParameter> parameterList = new List<DbParameter>();
            private object syncRoot = new object();

            public override int Count
            {
                get { return parameterList.Count; }
            }

            public override bool IsFixedSize
            {
                get { return false; }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return syncRoot; }
            }

            public override int Add(object value)
            {
                // A value that is not a DbParameter is not stored; -1 is returned and nothing is
                // thrown.
                if (value is DbParameter)
                {
                    parameterList.Add((DbParameter) value);
                    return parameterList.Count - 1;
                }

                return -1;
            }

            public override void AddRange(Array values)
            {
                // Each element goes through Add, so non-parameters in the array are dropped.
                foreach (var v in values)
                {
                    Add(v);
                }
            }

            public override void Clear()
            {
                parameterList.Clear();
            }

            public override bool Contains(string value)
            {
                foreach (var param in parameterList)
                {
                    if (param.ParameterName == value)
                    {
                        return true;
                    }
                }

                return false;
            }

            public override bool Contains(object value)
            {
                return value is DbParameter && parameterList.Contains((DbParameter) value);
            }

            /// <summary>
            /// Copies a snapshot of the list into array starting at index; array must have room for
            /// Count elements from that position.
            /// </summary>
            public override void CopyTo(Array array, int index)
            {
                Array.Copy(parameterList.ToArray(), 0, array, index, parameterList.Count);
            }

            public override IEnumerator GetEnumerator()
            {
                return parameterList.GetEnumerator();
            }

            protected override DbParameter GetParameter(string parameterName)
            {
                foreach (var param in parameterList)
                {
                    if (param.ParameterName == parameterName)
                    {
                        return param;
                    }
                }

                return null;
            }

            protected override DbParameter GetParameter(int index)
            {
                // An index outside 0..Count-1 throws from List.
                return parameterList[index];
            }

            public override int IndexOf(string parameterName)
            {
                for (int i = 0; i < parameterList.Count; i++)
                {
                    if (parameterList[i].ParameterName == parameterName)
                    {
                        return i;
                    }
                }

                return -1;
            }

            public override int IndexOf(object value)
            {
                return value is DbParameter ? parameterList.IndexOf((DbParameter) value) : -1;
            }

            public override void Insert(int index, object value)
            {
                if (value is DbParameter)
                {
                    parameterList.Insert(index, (DbParameter) value);
                }
            }

            public override void Remove(object value)
            {
                if (value is DbParameter)
                {
                    parameterList.Remove((DbParameter) value);
                }
            }

            public override void RemoveAt(string parameterName)
            {
                for (int i = 0; i < parameterList.Count; i++)
                {
                    if (parameterList[i].ParameterName == parameterName)
                    {
                        parameterList.RemoveAt(i);
                    }
                }
            }

            public override void RemoveAt(int index)
            {
                parameterList.RemoveAt(index);
            }

            /// <summary>
            /// Replacing by name removes the matching entries and appends value at the end, so the
            /// parameter moves; with no match, this simply adds it. Example: [a, b, c] with b
            /// replaced becomes [a, c, b'].
            /// </summary>
            protected override void SetParameter(string parameterName, DbParameter value)
            {
                for (int i = 0; i < parameterList.Count; i++)
                {
                    if (parameterList[i].ParameterName == parameterName)
                    {
                        parameterList.RemoveAt(i);
                    }
                }

                parameterList.Add(value);
            }

            protected override void SetParameter(int index, DbParameter value)
            {
                // Replacing by index keeps the position.
                parameterList[index] = value;
            }
        }

        #endregion

        public WebCommon(CyraVexConnection connection)
            : base(connection)
        {
        }

        public override void Open()
        {
            // The WebConnection builds its proxy from the connection string; opening it sends
            // WebDbOpen and throws on a non-zero status.
            Connection = new WebConnection(CyraVexConnection);
            Connection.Open();
        }

        public override DbCommand CreateCommand(string query)
        {
            // The cast requires Open to have run on this object. The active Transaction is not
            // attached, because web commands carry none.
            return new WebCommand((WebConnection) Connection) {CommandText = query};
        }

        public override DbParameter CreateParameter(string name, DbType type, object value)
        {
            var webParameter = new WebParameter();
            webParameter.IsNullable = true;
            webParameter.ParameterName = name;

            SetParameterType(type, webParameter);

            // Value is set after the type, but WebParameter does no inference, so the order does
            // not matter.
            webParameter.Value = value;

            return webParameter;
        }

        public override DbParameter CreateOutputParameter(string name, DbType type)
        {
            var webParameter = new WebParameter();
            webParameter.IsNullable = true;
            webParameter.ParameterName = name;

            SetParameterType(type, webParameter);

            return webParameter;
        }

        #region objects

        /// <summary>
        /// Maps the shared DbType onto System.Data.DbType, whose numeric value ToWebParameter
        /// sends. String becomes StringFixedLength and Text becomes String; TinyInt is Byte, Float
        /// is Single, Money is Currency and Image is Binary. Unlisted values leave DbType at
        /// AnsiString.
        /// </summary>
        private static void SetParameterType(DbType type, WebParameter webParameter)
        {
            switch (type)
            {
                case DbType.String:
                    webParameter.DbType = System.Data.DbType.StringFixedLength;
                    break;

                case DbType.Text:
                    webParameter.DbType = System.Data.DbType.String;
                    break;

                case DbType.TinyInt:
                    webParameter.DbType = System.Data.DbType.Byte;
                    break;

                case DbType.Int:
                    webParameter.DbType = System.Data.DbType.Int32;
                    break;

                case DbType.BigInt:
                    webParameter.DbType = System.Data.DbType.Int64;
                    break;

                case DbType.Decimal:
                    webParameter.DbType = System.Data.DbType.Decimal;
                    break;

                case DbType.Float:
                    webParameter.DbType = System.Data.DbType.Single;
                    break;

                case DbType.Double:
                    webParameter.DbType = System.Data.DbType.Double;
                    break;

                case DbType.DateTime:
                    webParameter.DbType = System.Data.DbType.DateTime;
                    break;

                case DbType.Money:
                    webParameter.DbType = System.Data.DbType.Currency;
                    break;

                case DbType.Image:
                    webParameter.DbType = System.Data.DbType.Binary;
                    break;
            }
        }

        private static DataTable DeserializeDataTable(byte[] b)
        {
            // The cast throws InvalidCastException if the bytes hold something other than a
            // DataTable.
            return (DataTable) SerializeUtil.DeserializeObject(b);
        }

        private static DataCommand ToWebCommand(WebCommand command)
        {
            // Copies only text, timeout and parameters into the serializable DataCommand that the
            // proxy methods take.
            var dataCommand = new DataCommand();
            dataCommand.CommandText = command.CommandText;
            dataCommand.CommandTimeout = command.CommandTimeout;

            var dataParameters = new List<DataParameter>();
            // The foreach casts each entry to WebParameter, so every parameter in the collection
            // must be one; null entries are skipped.
            foreach (WebParameter parameter in command.Parameters)
            {
                if (parameter != null)
                {
                    dataParameters.Add(ToWebParameter(parameter));
                }
            }

            // With no parameters, the Parameters field is left unset rather than set to an empty
            // array.
            if (dataParameters.Count > 0)
            {
                dataCommand.Parameters = dataParameters.ToArray();
            }

            return dataCommand;
        }

        private static DataParameter ToWebParameter(WebParameter parameter)
        {
            // DbType is sent as the int value of System.Data.DbType, so the receiving side must
            // read it with the same enum.
            return new DataParameter
                   {
                       ParameterName = parameter.ParameterName,
                       DbType = (int) parameter.DbType,
                       Value = parameter.Value,
                       Size = parameter.Size
                   };
        }

        #endregion
    }
}
