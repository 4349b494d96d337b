/*
 * Loader used for non-Oracle types; inherits all queries and reading from DbDimension.
 */
using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	internal class SqlDimension : DbDimension
	{
		internal SqlDimension(CyraVexConnection connection)
			: base(connection) {
		}
	}
}
