/*
 * Supplies SQL joining each parent-child row to its group; the inner join drops rows whose group
 * id has no group.
 */
namespace CyraVex.Objects.DB
{
	internal abstract class DbParentChildQuery
	{
		internal virtual string SelectParentChilds {
			get { return "SELECT [pc].[IdStr], [pc].[Name], [pc].[GroupId], [g].[IdStr], [g].[DimensionId] FROM [ParentChild] [pc] JOIN [Group] [g] ON [pc].[GroupId] = [g].[Id]"; }
		}

		internal virtual string SelectParentChildByIdStr {
			get { return "SELECT [pc].[Name], [pc].[GroupId], [g].[IdStr], [g].[DimensionId] FROM [ParentChild] [pc] JOIN [Group] [g] ON [pc].[GroupId] = [g].[Id] WHERE [pc].[IdStr] = @idStr"; }
		}
	}
}
