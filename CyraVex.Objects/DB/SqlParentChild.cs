/*
 * Loader used for non-Oracle types; inherits all queries and reading from DbParentChild.
 */
using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	internal class SqlParentChild : DbParentChild
	{
		internal SqlParentChild(CyraVexConnection connection)
			: base(connection) {
		}
	}
}
