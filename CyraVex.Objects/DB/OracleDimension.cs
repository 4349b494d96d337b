/*
 * Oracle dimension access; it only passes the connection to DbDimension.
 */
using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	internal class OracleDimension : DbDimension
	{
		internal OracleDimension(CyraVexConnection connection)
            : base(connection)
		{
		}
	}	
}
