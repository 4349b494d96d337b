/*
 * Oracle group access: the group queries read from GroupOra and use Oracle-style :name bind
 * parameters. The relation queries join GroupRelation to GroupOra, so only relations whose GroupId
 * matches a GroupOra row are returned.
 */
using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	internal class OracleGroup : DbGroup
	{
		internal OracleGroup(CyraVexConnection connection) : base(connection) { }
		#region SELECT 

		internal override string SelectGroups { get { return "SELECT DimensionId, Id, IdStr, Name FROM GroupOra"; } }
		internal override string SelectGroupRelations { get { return "SELECT gr.GroupId, gr.ParentGroupId, gr.RelationType FROM GroupRelation gr JOIN GroupOra g ON gr.GroupId = g.Id"; } }
		/// <summary>
		/// The :dimensionId value must be bound on the command before it runs.
		/// </summary>
		internal override string SelectGroupsByDimension { get { return "SELECT Id, IdStr, Name FROM GroupOra WHERE DimensionId = :dimensionId"; } }
		internal override string SelectGroupRelationsByDimension { get { return "SELECT gr.GroupId, gr.ParentGroupId, gr.RelationType FROM GroupRelation gr JOIN GroupOra g ON gr.GroupId = g.Id WHERE g.DimensionId = :dimensionId"; } }
		internal override string SelectGroupByIdStr { get { return "SELECT DimensionId, Id, Name FROM GroupOra WHERE IdStr = :idStr"; } }
		#endregion		
	}
}
