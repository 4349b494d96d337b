/*
 * Oracle variable access that only overrides the variable-group query. It takes group IdStr from
 * GroupOra, and the outer join keeps unmatched rows with a null IdStr.
 */
using CyraVex.Client;
using static CyraVex.Client.ConfigurationInfo;

namespace CyraVex.Objects.DB
{
	internal class OracleVariable : DbVariable
	{
		internal OracleVariable(CyraVexConnection connection) : base(connection) { }


		#region SELECT 

		internal override string SelectVariableGroups { get { return "SELECT vg.VariableId, vg.DimensionId, vg.GroupId, g.IdStr FROM VariableGroup vg LEFT OUTER JOIN GroupOra g ON vg.GroupId = g.Id"; } }
		#endregion		
	}
}
