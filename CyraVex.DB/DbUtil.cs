/*
 * Returns a new temporary table name for the configured database type, with an optional suffix.
 * Oracle uses OracleUtil, SqlCE gets null, and every other type uses SqlUtil, so callers must
 * handle a null name.
 */
using CyraVex.Client;
using DatabaseType = CyraVex.Client.ConfigurationInfo.DatabaseType;

namespace CyraVex.DB
{
	public static class DbUtil
	{
        public static string CreateTemporaryTableName(CyraVexConnection connection)
        {
            return CreateTemporaryTableName(connection, null);
        }

        public static string CreateTemporaryTableName(CyraVexConnection connection, string suffix)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case DatabaseType.Oracle:
                    return OracleUtil.CreateTemporaryTableName(connection, suffix);

                case DatabaseType.SqlCE:
                    return null;

                default:
                    return SqlUtil.CreateTemporaryTableName(connection, suffix);
            }
        }
	}
}
