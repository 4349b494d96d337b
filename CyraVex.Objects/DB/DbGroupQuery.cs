/*
 * Supplies the SQL text for group reads, with bracketed identifiers and @-prefixed parameters as
 * SQL Server writes them. The column order of each SELECT matches the reader indexes in the group
 * loader, so changing one means changing the other.
 */
namespace CyraVex.Objects.DB
{
	internal abstract class DbGroupQuery
	{
		internal virtual string SelectGroups {
			get { return "SELECT [DimensionId], [Id], [IdStr], [Name] FROM [Group]"; }
		}

		internal virtual string SelectGroupRelations {
			get { return "SELECT [gr].[GroupId], [gr].[ParentGroupId], [gr].[RelationType] FROM [GroupRelation] [gr] JOIN [Group] [g] ON [gr].[GroupId] = [g].[Id]"; }
		}

		internal virtual string SelectGroupsByDimension {
			get { return "SELECT [Id], [IdStr], [Name] FROM [Group] WHERE [DimensionId] = @dimensionId"; }
		}

		internal virtual string SelectGroupRelationsByDimension {
			get { return "SELECT [gr].[GroupId], [gr].[ParentGroupId], [gr].[RelationType] FROM [GroupRelation] [gr] JOIN [Group] [g] ON [gr].[GroupId] = [g].[Id] WHERE [g].DimensionId = @dimensionId"; }
		}

		internal virtual string SelectGroupByIdStr {
			get { return "SELECT [DimensionId], [Id], [Name] FROM [Group] WHERE [IdStr] = @idStr"; }
		}
	}
}
