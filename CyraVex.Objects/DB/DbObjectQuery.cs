/*
 * Builds the object SQL by concatenating read-right constants from CyraVex.DB.DbCode into the text
 * and leaves {0} for the dimension suffix in table names. Each query keeps a row only when the
 * read bit is set in the user's rights value, or in the default rights value when the user has no
 * rights row.
 */
namespace CyraVex.Objects.DB
{
	internal abstract class DbObjectQuery
	{
		/// <summary>
		/// The left join gives a null Rights value for users without an entry, and ISNULL replaces
		/// it with the default. Rows with GroupId 0 are excluded.
		/// </summary>
		internal virtual string SelectObjectsByDimension {
			get { return "SELECT [o].[Id], [o].[GroupId], [o].[IdStr], [o].[Name] FROM [Object{0}] [o] LEFT OUTER JOIN  [ObjectRights{0}] [or] ON [o].[Id] = [or].[ObjectId] AND [or].[UserId] = @userId WHERE (ISNULL([or].[Rights], " + CyraVex.DB.DbCode.OBJECT_DEFAULT_RIGHTS_VALUE + ") & " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + ") = " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + " AND [o].[GroupId] <> 0"; }
		}

		/// <summary>
		/// Rights are checked only on the child object, and only RelationType 0 rows are returned.
		/// </summary>
		internal virtual string SelectObjectRelationsByDimension {
			get { return "SELECT [or].[ObjectId], [or].[ParentObjectId] FROM [ObjectRelation{0}] [or] LEFT OUTER JOIN  [ObjectRights{0}] [or2] ON [or].[ObjectId] = [or2].[ObjectId] AND [or2].[UserId] = @userId WHERE (ISNULL([or2].[Rights], " + CyraVex.DB.DbCode.OBJECT_DEFAULT_RIGHTS_VALUE + ") & " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + ") = " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + " AND [or].[RelationType] = 0"; }
		}

		/// <summary>
		/// The join to the group table lets the filter use the group's dimension and string key
		/// instead of its numeric id.
		/// </summary>
		internal virtual string SelectObjectsByGroup {
			get {
				return "SELECT [o].[Id], [o].[GroupId], [o].[IdStr], [o].[Name] " +
					   "FROM [Object{0}] [o] " +
					   "JOIN [Group] [g] ON [o].[GroupId] = [g].[Id] " +
					   "LEFT OUTER JOIN  [ObjectRights{0}] [or] ON [o].[Id] = [or].[ObjectId] AND [or].[UserId] = @userId " +
					   "WHERE (ISNULL([or].[Rights], " + CyraVex.DB.DbCode.OBJECT_DEFAULT_RIGHTS_VALUE + ") & " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + ") = " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + " " +
					   "AND [g].[DimensionId] = @dimensionId AND [g].[IdStr] = @groupIdStr";
			}
		}

		internal virtual string SelectObjectByIdStr {
			get {
				return "SELECT [o].[Id], [o].[GroupId], [o].[Name] " +
					   "FROM [Object{0}] [o] " +
					   "LEFT OUTER JOIN  [ObjectRights{0}] [or] ON [o].[Id] = [or].[ObjectId] AND [or].[UserId] = @userId " +
					   "WHERE (ISNULL([or].[Rights], " + CyraVex.DB.DbCode.OBJECT_DEFAULT_RIGHTS_VALUE + ") & " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + ") = " + CyraVex.DB.DbCode.OBJECT_RIGHT_READ + " AND [o].[IdStr] = @idStr";
			}
		}
	}
}
