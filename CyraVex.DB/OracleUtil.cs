/*
 * Builds a table name from "Tmp", then ShortGuid.Create()'s text, then the suffix when it is
 * neither null nor empty.
 */
using System.Text;
using CyraVex.Client;
using CyraVex.Types.Util;

namespace CyraVex.DB
{
	public static class OracleUtil
	{
        public static string CreateTemporaryTableName(CyraVexConnection connection, string suffix)
        {
            var sb = new StringBuilder();
            sb.Append("Tmp").Append(ShortGuid.Create());

            if (!string.IsNullOrEmpty(suffix))
            {
                sb.Append(suffix);
            }

            return sb.ToString();
        }
	}
}
