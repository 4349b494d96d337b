/*
 * Opens an Oracle connection and builds commands and parameters on it, mapping the application's
 * own DbType values to Oracle types. Open must run before CreateCommand, because commands take the
 * Connection and any current Transaction held by the base class. After opening, the session is
 * switched to a configured schema with linguistic comparison and Polish case-insensitive sorting,
 * then an application-role statement from configuration is run. Numeric values read back as
 * OracleDecimal are unwrapped to .NET decimals.
 */
using System;
using System.Data;
using System.Data.Common;
using CyraVex.Client;
using CyraVex.Types.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using DbType = CyraVex.Types.Data.DbType;

namespace CyraVex.DB.Common
{
    public class OracleCommon : DbCommon
    {
        public OracleCommon(CyraVexConnection connection) : base(connection)
        {
        }

        public override void Open()
        {
            // Each call to Open replaces Connection with a new one built from the wrapped
            // CyraVexConnection's connection string.
            Connection = new OracleConnection(CyraVexConnection.ConnectionString);
            Connection.Open();

            if (!String.IsNullOrWhiteSpace(CyraVexConnection.ConnectionInfo.DatabaseSchema))
            {
                // Runs only when a schema is configured; NLS_COMP and NLS_SORT make string
                // comparisons and ordering in this session case-insensitive under Polish rules.
                using (var command = CreateCommand(string.Format("ALTER SESSION SET CURRENT_SCHEMA={0} NLS_COMP=LINGUISTIC NLS_SORT=POLISH_CI", CyraVexConnection.ConnectionInfo.DatabaseSchema)))
                {
                    command.ExecuteNonQuery();
                }
            }

            if (CyraVexConnection.ConfigurationInfo.Security.ApplicationRoleEnabled && !string.IsNullOrEmpty(CyraVexConnection.ConfigurationInfo.Security.ApplicationRoleString))
            {
                // The configured role statement runs verbatim as SQL, after the schema change, so
                // it executes in the already switched session.
                using (var command = CreateCommand(CyraVexConnection.ConfigurationInfo.Security.ApplicationRoleString))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public override DbCommand CreateCommand(string query)
        {
            var cmd = new OracleCommand(query, (OracleConnection)Connection);
            // Only the Transaction present when the command is created is attached; a transaction
            // started later is not picked up by existing commands.
            if (Transaction != null)
            {
                cmd.Transaction = (OracleTransaction)Transaction;
            }
            // BindByName makes Oracle match parameters by name instead of by the order they were
            // added.
            cmd.BindByName = true;
            return cmd;
        }

        public override DbParameter CreateParameter(string name, DbType type, object value)
        {
            var parameter = new OracleParameter
                {
                    ParameterName = name,
                    Value = value,
                    IsNullable = true
                };

            // The explicit type set here takes precedence over the type the provider would infer
            // from Value.
            SetParameterType(type, parameter);

            return parameter;
        }

        public override DbParameter CreateOutputParameter(string name, DbType type)
        {
            var parameter = new OracleParameter
                {
                    ParameterName = name,
                    Direction = ParameterDirection.Output,
                    IsNullable = true
                };
            SetParameterType(type, parameter);

            return parameter;
        }

        /// <summary>
        /// A DbType without a case leaves OracleDbType untouched, so the provider keeps its default
        /// or value-inferred type; Decimal and Currency share one Oracle type.
        /// </summary>
        private static void SetParameterType(DbType type, OracleParameter oracleParameter)
        {
            switch (type)
            {
                case DbType.Char:
                    oracleParameter.OracleDbType = OracleDbType.NVarchar2;
                    break;
                case DbType.ClobDescription:
                    oracleParameter.OracleDbType = OracleDbType.NClob;
                    break;
                case DbType.Boolean:
                    // Booleans travel as a Byte value, so callers pass and read numbers such as 0
                    // or 1.
                    oracleParameter.OracleDbType = OracleDbType.Byte;
                    break;
                case DbType.Integer:
                    oracleParameter.OracleDbType = OracleDbType.Int32;
                    break;
                case DbType.BigInt:
                    oracleParameter.OracleDbType = OracleDbType.Int64;
                    break;
                case DbType.Decimal:
                    oracleParameter.OracleDbType = OracleDbType.Decimal;
                    break;
                case DbType.Float:
                    oracleParameter.OracleDbType = OracleDbType.Single;
                    break;
                case DbType.Double:
                    oracleParameter.OracleDbType = OracleDbType.Double;
                    break;
                case DbType.DateTime:
                    // Oracle Date keeps date and time to the second, so fractional seconds of a
                    // DateTime are not sent.
                    oracleParameter.OracleDbType = OracleDbType.Date;
                    break;
                case DbType.Currency:
                    oracleParameter.OracleDbType = OracleDbType.Decimal;
                    break;
                case DbType.BinaryFile:
                    oracleParameter.OracleDbType = OracleDbType.Blob;
                    break;
            }
        }

        public override object GetParameter(DbParameterCollection parameters, string paramName)
        {
            var param = parameters[paramName];
            // Oracle numbers come back as OracleDecimal; .Value turns one holding 42 into the .NET
            // decimal 42m, while other values, DBNull included, are returned unchanged.
            if (param.Value is OracleDecimal)
            {
                return ((OracleDecimal)param.Value).Value;
            }
            return param.Value;
        }
    }
}
