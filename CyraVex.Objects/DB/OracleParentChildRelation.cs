/*
 * Oracle parent-child query: {0} selects the PC_ table and {1} the Object table. The LEFT JOINs
 * keep relation rows whose parent or child object is missing, with nulls in that side's columns.
 */
using System;


using CyraVex.Client;

namespace CyraVex.Objects.DB
{
	internal class OracleParentChildRelation : DbParentChildRelation
	{
		internal OracleParentChildRelation(CyraVexConnection connection) : base(connection) { }

		#region SQL		
		internal override string SelectParentChildRelations { get { return "SELECT po.Id, po.GroupId, po.IdStr, po.Name, co.Id, co.GroupId, co.IdStr, co.Name, pc.Level FROM PC_{0} pc LEFT JOIN  Object{1} po ON po.Id = pc.ParentId LEFT JOIN  Object{1} co ON co.Id = pc.ChildId"; } }
		#endregion
	}
}
