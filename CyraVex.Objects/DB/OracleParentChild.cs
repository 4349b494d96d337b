/*
 * Builds the Oracle SQL that DbParentChild runs to read parent-child entries along with the IdStr
 * and DimensionId of each entry's group from GroupOra.
 */
using System.Data.Common;

using CyraVex.Client;
using static CyraVex.Client.ConfigurationInfo;

namespace CyraVex.Objects.DB
{
	internal class OracleParentChild : DbParentChild
	{
		internal OracleParentChild(CyraVexConnection connection) : base(connection) { }

		#region SQL
		/// <summary>
		/// The inner join drops parent-child entries whose group is not in GroupOra.
		/// </summary>
		internal override string SelectParentChilds { get { return "SELECT pc.IdStr, pc.Name, pc.GroupId, g.IdStr, g.DimensionId FROM ParentChild pc INNER JOIN GroupOra g ON pc.GroupId = g.Id"; } }

		/// <summary>
		/// Returns no row when the IdStr is unknown, and also when the entry's group is missing
		/// from GroupOra.
		/// </summary>
		internal override string SelectParentChildByIdStr { get { return "SELECT pc.Name, pc.GroupId, g.IdStr, g.DimensionId FROM ParentChild pc INNER JOIN GroupOra g ON pc.GroupId = g.Id WHERE pc.IdStr = :idStr"; } }

		#endregion
	}
}
