/*
 * Backs DbCommon with SQL Server through SqlClient. Open connects with the configured connection
 * string and may run an application-role statement at once. CreateCommand builds SqlCommands
 * enlisted in any active transaction, and the parameter factories produce SqlParameters whose
 * SqlDbType comes from the shared DbType enum.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CyraVex.Client;
using CyraVex.Types.Data;
using DbType = CyraVex.Types.Data.DbType;

namespace CyraVex.DB.Common
{
	public class SqlCommon : DbCommon
    {
        public SqlCommon(CyraVexConnection connection)
            : base(connection)
        {
        }

        public override void Open()
        {
            Connection = new SqlConnection(CyraVexConnection.ConnectionString);
            Connection.Open();

            // Both the flag and a non-empty statement are required. The statement runs on the
            // newly opened connection before any caller command, so everything issued later on
            // this connection runs after it.
            if (CyraVexConnection.ConfigurationInfo.Security.ApplicationRoleEnabled &&
                !string.IsNullOrEmpty(CyraVexConnection.ConfigurationInfo.Security.ApplicationRoleString))
            {
                CreateCommand(CyraVexConnection.ConfigurationInfo.Security.ApplicationRoleString)
                    .ExecuteNonQuery();
            }
        }

        public override DbCommand CreateCommand(string query)
        {
            // Commands issued while a transaction is active must carry it, because SqlClient
            // rejects a command on a connection with a pending transaction unless the transaction
            // is assigned to it.
            if (Transaction != null)
            {
                return new SqlCommand(query, (SqlConnection) Connection, (SqlTransaction) Transaction);
            }

            return new SqlCommand(query, (SqlConnection) Connection);
        }

        public override DbParameter CreateParameter(string name, DbType type, object value)
        {
            var sqlParameter = new SqlParameter();
            sqlParameter.ParameterName = name;
            // Setting Value first lets SqlParameter infer a type, which SetParameterType then
            // replaces for every mapped DbType.
            sqlParameter.Value = value;
            sqlParameter.IsNullable = true;

            SetParameterType(type, sqlParameter);

            return sqlParameter;
        }

        public override DbParameter CreateOutputParameter(string name, DbType type)
        {
            var sqlParameter = new SqlParameter();
            sqlParameter.ParameterName = name;
            // No value is given; after execution the server's output lands in Value, where
            // DbCommon.GetParameter reads it by name.
            sqlParameter.Direction = ParameterDirection.Output;
            sqlParameter.IsNullable = true;

            SetParameterType(type, sqlParameter);

            return sqlParameter;
        }

        /// <summary>
        /// Uses the same mapping as the SQL Compact class: Float becomes Real and Double becomes
        /// Float, since SQL Server's float is double precision; String is NVarChar and Text is the
        /// legacy NText. Unlisted values leave the type as it was.
        /// </summary>
        private static void SetParameterType(DbType type, SqlParameter sqlParameter)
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
