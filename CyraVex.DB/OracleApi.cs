/*
 * Creates Oracle managed-driver connections and copies a DataTable into an Oracle table with
 * OracleBulkCopy.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace CyraVex.DB
{
	public class OracleApi
	{
        public static DbConnection CreateConnection(string connectionString)
        {
            return new OracleConnection(connectionString);
        }

        public static void BulkCopy(DbConnection connection, DataTable table, string destinationTableName = null)
        {
            // Only an OracleConnection can feed OracleBulkCopy, so other connection types are
            // refused.
            if (!(connection is OracleConnection))
            {
                throw new Exception("Connection is not OracleConnection");
            }

            var Bulk = new OracleBulkCopy((OracleConnection) connection, OracleBulkCopyOptions.Default);
            // A null destination falls back to the table's own name; an empty string is used as
            // given.
            Bulk.DestinationTableName = destinationTableName == null ? table.TableName : destinationTableName;

            Bulk.WriteToServer(table);
            Bulk.Close();
        }
	}
}
