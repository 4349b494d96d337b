/*
 * Loader used for non-Oracle types; inherits all queries and reading from DbObject.
 */
using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	internal class SqlObject : DbObject
	{
		internal SqlObject(CyraVexConnection connection)
			: base(connection) {
		}
	}
}
