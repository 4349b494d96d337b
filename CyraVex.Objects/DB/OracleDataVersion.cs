/*
 * Oracle data-version access; it only passes the connection to DbDataVersion.
 */
using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	class OracleDataVersion : DbDataVersion
	{
		internal OracleDataVersion(CyraVexConnection connection)
			: base(connection)
		{
		}
	}
}
