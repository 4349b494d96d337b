/*
 * Default query templates: {0} is the variable IdStr, giving view V_{0}, and {1} is a comma-joined
 * column list.
 */
using CyraVex.Client;
using static CyraVex.Client.ConfigurationInfo;
using CyraVex.DB.Common;
using CyraVex.Log;

namespace CyraVex.Objects.DB
{
	internal abstract class DbVariableDataQuery
	{
		internal virtual string SelectAllData { get { return "SELECT * FROM V_{0}"; } }
		internal virtual string SelectExplicitColumnsData { get { return "SELECT {1} FROM V_{0}"; } }
	}
}
