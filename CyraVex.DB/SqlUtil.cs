/*
 * Builds a SQL Server local temporary table name: the leading # marks it temporary, followed by
 * "Temp", a new GUID as 32 hex digits and any non-empty suffix.
 */
using System;
using System.Text;
using CyraVex.Client;

namespace CyraVex.DB
{
	public static class SqlUtil
	{
        public static string CreateTemporaryTableName(CyraVexConnection connection, string suffix)
        {
            var name = new StringBuilder(64);

            name.Append("#Temp");
            name.Append(Guid.NewGuid().ToString("N"));

            if (!string.IsNullOrEmpty(suffix))
            {
                name.Append(suffix);
            }

            return name.ToString();
        }
    }
}
