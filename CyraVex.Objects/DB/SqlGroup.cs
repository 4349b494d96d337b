/*
 * Loader used for non-Oracle types; inherits all queries and reading from DbGroup.
 */
using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	internal class SqlGroup : DbGroup
	{
		internal SqlGroup(CyraVexConnection connection)
			: base(connection) {
		}
	}
}
