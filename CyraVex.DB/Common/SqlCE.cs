/*
 * Backs DbCommon with a local SQL Server Compact database. Open builds a SqlCeConnection from the
 * connection string. Commands are wrapped in SqlOfflineCommand so their text is rewritten before
 * running, and parameters are SqlCeParameters typed from the shared DbType enum.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using CyraVex.Client;
using CyraVex.Types.Data;
using DbType = CyraVex.Types.Data.DbType;

namespace CyraVex.DB.Common
{
	public class SqlCE : DbCommon
    {
        public SqlCE(CyraVexConnection connection)
            : base(connection)
        {
        }

        public override void Open()
        {
            Connection = new SqlCeConnection(CyraVexConnection.ConnectionString);
            Connection.Open();
        }

        public override DbCommand CreateCommand(string query)
        {
            // The casts assume that Open on this object set the connection; an active transaction
            // is passed so the command joins it.
            if (Transaction != null)
            {
                return new SqlOfflineCommand(query, (SqlCeConnection)Connection, (SqlCeTransaction)Transaction);
            }

            return new SqlOfflineCommand(query, (SqlCeConnection) Connection);
        }

        public override DbParameter CreateParameter(string name, DbType type, object value)
        {
            var sqlParameter = new SqlCeParameter();
            sqlParameter.ParameterName = name;
            // Value is set before the explicit type, so a mapped DbType overrides whatever type
            // the parameter infers from the value.
            sqlParameter.Value = value;
            sqlParameter.IsNullable = true;

            SetParameterType(type, sqlParameter);

            return sqlParameter;
        }

        public override DbParameter CreateOutputParameter(string name, DbType type)
        {
            var sqlParameter = new SqlCeParameter();
            sqlParameter.ParameterName = name;
            sqlParameter.Direction = ParameterDirection.Output;
            sqlParameter.IsNullable = true;

            SetParameterType(type, sqlParameter);

            return sqlParameter;
        }

        /// <summary>
        /// Maps the shared DbType onto SqlDbType. Float maps to Real (single precision) and Double
        /// maps to Float, because SQL's float is the 8-byte type. Any other value leaves the
        /// parameter's type unchanged, so an input parameter keeps the type inferred from its
        /// value.
        /// </summary>
        private static void SetParameterType(DbType type, SqlCeParameter sqlParameter)
        {
            switch (type)
            {
                case DbType.String:
                    sqlParameter.SqlDbType = SqlDbType.NVarChar;
                    break;

                case DbType.Text:
                    sqlParameter.SqlDbType = SqlDbType.NText;
                    break;

                case DbType.TinyInt:
                    sqlParameter.SqlDbType = SqlDbType.TinyInt;
                    break;

                case DbType.Int:
                    sqlParameter.SqlDbType = SqlDbType.Int;
                    break;

                case DbType.BigInt:
                    sqlParameter.SqlDbType = SqlDbType.BigInt;
                    break;

                case DbType.Decimal:
                    sqlParameter.SqlDbType = SqlDbType.Decimal;
                    break;

                case DbType.Float:
                    sqlParameter.SqlDbType = SqlDbType.Real;
                    break;

                case DbType.Double:
                    sqlParameter.SqlDbType = SqlDbType.Float;
                    break;

                case DbType.DateTime:
                    sqlParameter.SqlDbType = SqlDbType.DateTime;
                    break;

                case DbType.Money:
                    sqlParameter.SqlDbType = SqlDbType.Money;
                    break;

                case DbType.Image:
                    sqlParameter.SqlDbType = SqlDbType.Image;
                    break;
            }
        }
    }
}
