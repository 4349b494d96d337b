/*
 * Provides the T-SQL text for reading, moving, renaming and pruning documents, with one virtual
 * string property per statement so that a derived class can replace any single statement for
 * another provider. Most document reads LEFT OUTER JOIN the caller's [DocumentRights] row and pass
 * its value through ISNULL(..., 255). A missing row therefore counts as all bits set, and the
 * document is visible by default. Single documents and children must have bit value 1, and parent
 * or root folders are tested for bit value 8. Root folders are the rows whose Id equals their
 * ParentId. Every value arrives as an @-named parameter, apart from the {0} IN-list placeholder.
 */
using System;

namespace CyraVex.Document.Manager.DB {
    /// <summary>
    /// Document query builder.
    /// Derived classes define provider-specific behaviour.
    /// </summary>
    internal abstract class DbDocumentManagerQuery {
        #region Select

        /// <summary>
        /// Select for single document without thumbnail.
        /// </summary>
        internal virtual string SelectDocumentNoThumbnailById {
            // Returns the metadata of one document by numeric id, excluding the thumbnail column,
            // for the user in @userId.
            get {
                // Worked rights check: Rights 6 gives 6 & 1 = 0 and the row is hidden; Rights 9
                // gives 9 & 1 = 1 and the row is shown; no rights row gives 255 & 1 = 1 and the
                // row is shown.
                return "SELECT [d].[ParentId], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[Id] = @id AND (ISNULL([dr].[Rights], 255) & 1) = 1";
            }
        }

        /// <summary>
        /// Select for single document with thumbnail
        /// </summary>
        internal virtual string SelectDocumentById {
            // Same filter as SelectDocumentNoThumbnailById, with [Thumbnail] added as the last
            // column, so column positions 0 to 12 match between the two.
            get {
                // Zero rows come back both when the id does not exist and when the user's rights
                // clear bit value 1, so the result alone cannot tell those cases apart.
                return "SELECT [d].[ParentId], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[Id] = @id AND (ISNULL([dr].[Rights], 255) & 1) = 1";

            }
        }

        /// <summary>
        /// Select for single document by string identifier with thumbnail
        /// </summary>
        internal virtual string SelectDocumentsByIdStr {
            // Selects by string identifier rather than numeric id, so [Id] is added as the first
            // column, shifting every other column one position right compared with the by-id
            // selects.
            get {
                // {0} is a composite-format placeholder that must be replaced with the contents of
                // the IN list before execution; the raw text with braces is not valid SQL. Several
                // matching identifiers can return several rows.
                return "SELECT [d].[Id], [d].[ParentId], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[IdStr] IN ({0}) AND (ISNULL([dr].[Rights], 255) & 1) = 1";

            }
        }

        /// <summary>
        /// Select for single document by string identifier without thumbnail
        /// </summary>
        internal virtual string SelectDocumentsNoThumbnailByIdStr {
            // Same as SelectDocumentsByIdStr but ends at [VersionDescription], without
            // [Thumbnail].
            get {
                // An empty substitution for {0} would produce IN (), which SQL Server rejects, so
                // at least one identifier has to be supplied.
                return "SELECT [d].[Id], [d].[ParentId], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[IdStr] IN ({0}) AND (ISNULL([dr].[Rights], 255) & 1) = 1";
            }
        }

        /// <summary>
        /// Select user rights for a given id.
        /// </summary>
        internal virtual string SelectDocumentRightsById {
            // Reads the raw rights value for a user and document pair straight from
            // [DocumentRights].
            get {
                // Because the WHERE clause filters [DocumentRights] itself, a user with no rights
                // row gets no row at all rather than 255; ISNULL only applies when a matching row
                // holds NULL in [Rights].
                return "SELECT ISNULL([dr].[Rights],255) [Rights] FROM [DocumentRights] [dr] WHERE [dr].[UserId] = @userId AND [dr].[DocumentId] = @documentId";
            }
        }

        /// <summary>
        /// Select user rights with check for default rights.
        /// </summary>
        internal virtual string SelectDocumentRightsByIdWithDefault {
            // Variant that starts from [Document], so a missing rights row yields 255 through the
            // outer join instead of an empty result.
            get {
                // The bit-1 filter still applies: a stored value of 8 gives 8 & 1 = 0 and returns
                // no row, while a missing row returns 255.
                return "SELECT ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[Id] = @documentId AND (ISNULL([dr].[Rights], 255) & 1) = 1";
            }
        }

        /// <summary>
        /// Select main folders.
        /// </summary>
        internal virtual string SelectDocumentsRootNoThumbnail {
            // Root folders, excluding the thumbnail column; [ParentId] comes first, then [Id].
            get {
                // Roots are tested against bit value 8 rather than 1, so a root whose rights value
                // is 1 (1 & 8 = 0) is not listed even though the single-document selects would
                // return it.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[Id] = [d].[ParentId] AND (ISNULL([dr].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select main folders.
        /// </summary>
        internal virtual string SelectDocumentsRoot {
            // Identical to SelectDocumentsRootNoThumbnail with [Thumbnail] appended as the last
            // column.
            get {
                // Same root test as the thumbnail-free variant: self-parented rows whose rights
                // value has bit 8 set, or which have no rights row.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[Id] = [d].[ParentId] AND (ISNULL([dr].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for multiple documents of the given parent without thumbnails.
        /// </summary>
        internal virtual string SelectDocumentsNoThumbnailByParentId {
            // Children of one folder, excluding the thumbnail column; the result has no [ParentId]
            // column because every row shares @parentId.
            get {
                // Two joins on [DocumentRights]: [dr] checks the child for bit 1 and [dr1] checks
                // the parent for bit 8. A child is listed only when both pass. The Id != ParentId
                // test keeps a root folder from appearing among its own children when @parentId is
                // a root id.
                return "SELECT [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "LEFT OUTER JOIN [DocumentRights] [dr1] ON [d].[ParentId] = [dr1].[DocumentId] AND [dr1].[UserId] = @userId " +
                    "WHERE [d].[Id] != [d].[ParentId] AND [d].[ParentId] = @parentId AND (ISNULL([dr].[Rights], 255) & 1) = 1" +
                    " AND (ISNULL([dr1].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for multiple documents of the given parent with thumbnails.
        /// </summary>
        internal virtual string SelectDocumentsByParentId {
            // Same as SelectDocumentsNoThumbnailByParentId with [Thumbnail] appended.
            get {
                // Example: parent rights 1 gives 1 & 8 = 0, so no child is returned, whatever the
                // children's own rights are.
                return "SELECT [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "LEFT OUTER JOIN [DocumentRights] [dr1] ON [d].[ParentId] = [dr1].[DocumentId] AND [dr1].[UserId] = @userId " +
                    "WHERE [d].[Id] != [d].[ParentId] AND [d].[ParentId] = @parentId AND (ISNULL([dr].[Rights], 255) & 1) = 1" +
                    " AND (ISNULL([dr1].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for multiple documents of the given pattern without thumbnails.
        /// </summary>
        internal virtual string SelectDocumentsNoThumbnailByPattern {
            // Name search across all folders, excluding the thumbnail column; @name is matched
            // with LIKE, so any % or _ it contains act as wildcards.
            get {
                // Roots are excluded by Id != ParentId; each hit also needs bit 8 on its parent's
                // rights, or no parent rights row.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "LEFT OUTER JOIN [DocumentRights] [dr1] ON [d].[ParentId] = [dr1].[DocumentId] AND [dr1].[UserId] = @userId " +
                    "WHERE [d].[Id] != [d].[ParentId] AND [d].[Name] LIKE @name AND (ISNULL([dr].[Rights], 255) & 1) = 1" +
                    " AND (ISNULL([dr1].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for multiple documents with name pattern and parent with no thumbnail.
        /// </summary>
        internal virtual string SelectDocumentsNoThumbnailByPatternAndParentId {
            // Name search limited to one parent folder, without the thumbnail column.
            get {
                // Combines the parent filter of the by-parent selects with the LIKE filter of the
                // pattern selects; the child and parent rights tests are the same as in those
                // queries.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "LEFT OUTER JOIN [DocumentRights] [dr1] ON [d].[ParentId] = [dr1].[DocumentId] AND [dr1].[UserId] = @userId " +
                    "WHERE [d].[Id] != [d].[ParentId] AND [d].[ParentId] = @parentId AND [d].[Name] LIKE @name AND (ISNULL([dr].[Rights], 255) & 1) = 1" +
                    " AND (ISNULL([dr1].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for multiple documents with name pattern and parent.
        /// </summary>
        internal virtual string SelectDocumentsByPatternAndParentId {
            // Returns the same columns and filters as
            // SelectDocumentsNoThumbnailByPatternAndParentId, with [ParentId] first and
            // [VersionDescription] last.
            get {
                // Only children of @parentId whose name matches @name and which pass both rights
                // tests are returned.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "LEFT OUTER JOIN [DocumentRights] [dr1] ON [d].[ParentId] = [dr1].[DocumentId] AND [dr1].[UserId] = @userId " +
                    "WHERE [d].[Id] != [d].[ParentId] AND [d].[ParentId] = @parentId AND [d].[Name] LIKE @name AND (ISNULL([dr].[Rights], 255) & 1) = 1" +
                    " AND (ISNULL([dr1].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for multiple documents with name pattern including thumbnails.
        /// </summary>
        internal virtual string SelectDocumentsByPattern {
            // Name search across all folders with [Thumbnail] appended; filters match
            // SelectDocumentsNoThumbnailByPattern.
            get {
                // Like that variant, it leaves out root folders through Id != ParentId.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "LEFT OUTER JOIN [DocumentRights] [dr1] ON [d].[ParentId] = [dr1].[DocumentId] AND [dr1].[UserId] = @userId " +
                    "WHERE [d].[Id] != [d].[ParentId] AND [d].[Name] LIKE @name AND (ISNULL([dr].[Rights], 255) & 1) = 1" +
                    " AND (ISNULL([dr1].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for all documents with name pattern with no thumbnail.
        /// </summary>
        internal virtual string SelectAllDocumentsByPattern {
            // Name search without the Id != ParentId test, so root folders whose names match are
            // included as well.
            get {
                // For a root row, [dr] and [dr1] join the same rights row because ParentId equals
                // Id, so that one value must carry both bits: 9 passes (9 & 1 = 1, 9 & 8 = 8),
                // while 1 fails.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "LEFT OUTER JOIN [DocumentRights] [dr1] ON [d].[ParentId] = [dr1].[DocumentId] AND [dr1].[UserId] = @userId " +
                    "WHERE [d].[Name] LIKE @name AND (ISNULL([dr].[Rights], 255) & 1) = 1" +
                    " AND (ISNULL([dr1].[Rights], 255) & 8) = 8";
            }
        }

        /// <summary>
        /// Select for all dependent documents with no thumbnail.
        /// </summary>
        internal virtual string SelectDependentDocumentsNoThumbnailByIdStr {
            // Lists documents whose [DocumentRelation] row points at @document2IdStr, that is,
            // documents related to the given string identifier, without the thumbnail column.
            get {
                // The relation join is an inner join, so only documents with a matching relation
                // appear. The alias [dr] here names the relation table, and rights use [dr2]. Only
                // bit 1 on the document is tested; the parent's rights are not.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] " +
                    "FROM [Document] [d] " +
                    "JOIN [DocumentRelation] [dr] ON [d].[Id] = [dr].[Document1Id] AND [dr].[Document2IdStr] = @document2IdStr " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr2] ON [d].[Id] = [dr2].[DocumentId] AND [dr2].[UserId] = @userId " +
                    "WHERE (ISNULL([dr2].[Rights], 255) & 1) = 1";
            }
        }

        /// <summary>
        /// Select folders.
        /// </summary>
        internal virtual string SelectFoldersNoThumbnail {
            // Returns a reduced column set (no type, parameters, size, lock or version columns)
            // for rows with [Type] = 0.
            get {
                // Only bit 1 on the row itself is checked, so roots and nested rows of type 0 are
                // both returned.
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser] " +
                    "FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE [d].[Type] = 0 AND (ISNULL([dr].[Rights], 255) & 1) = 1";
            }
        }
        #endregion

        #region Update

        /// <summary>
        /// Update document location.
        /// </summary>
        internal virtual string UpdateDocumentMove {
            // Re-parents one document by numeric id.
            get {
                // If @parentId equals @documentId, the row meets Id = ParentId and from then on is
                // returned by the root selects and excluded from the by-parent selects.
                return "UPDATE [Document] SET [ParentId] = @parentId WHERE Id = @documentId";
            }
        }

        /// <summary>
        /// Update document idStr.
        /// </summary>
        internal virtual string UpdateDocumentIdStrById {
            // Replaces the string identifier of one document.
            get {
                // [DocumentRelation].[Document2IdStr] rows holding the old identifier are not
                // touched by this statement.
                return "UPDATE [Document] SET [IdStr] = @documentIdStr WHERE Id = @documentId";
            }
        }

        #endregion

        #region Document content

        /// <summary>
        /// Select document content by document.
        /// </summary>
        internal virtual string SelectDocumentContentById {
            // Fetches the stored content for a document id; no rights join is part of this
            // statement.
            get {
                // Returns one row per [DocumentContent] row with that DocumentId, or none if no
                // content is stored.
                return "SELECT [dc].[Content] FROM [DocumentContent] [dc] WHERE [dc].[DocumentId] = @documentId";
            }
        }
        #endregion

        #region Document dependencies

        /// <summary>
        /// Select document dependentions.
        /// </summary>
        internal virtual string SelectDocumentRelationByDocumentId {
            // Lists the outgoing relations of a document as string identifiers with their relation
            // type.
            get {
                // The document is referenced by numeric id, and its targets by string identifier;
                // SelectDependentDocumentsNoThumbnailByIdStr reads the same table in the opposite
                // direction.
                return "SELECT [dr].[Document2IdStr], [dr].[RelationType] FROM [DocumentRelation] [dr] WHERE [dr].[Document1Id] = @document1Id";
            }
        }

        /// <summary>
        /// Select document variables.
        /// </summary>
        internal virtual string SelectDocumentVariableByDocumentId {
            // Lists variable identifiers linked to a document, together with the relation type.
            get {
                // One row per [DocumentVariable] entry; no rights filter is applied.
                return "SELECT [dv].[VariableIdStr], [dv].[RelationType] FROM [DocumentVariable] [dv] WHERE [dv].[DocumentId] = @documentId";
            }
        }

        /// <summary>
        /// Select document groups.
        /// </summary>
        internal virtual string SelectDocumentGroupByDocumentId {
            // Lists group identifiers linked to a document, together with the relation type.
            get {
                // One row per [DocumentGroup] entry; no rights filter is applied.
                return "SELECT [dg].[GroupIdStr], [dg].[RelationType] FROM [DocumentGroup] [dg] WHERE [dg].[DocumentId] = @documentId";
            }
        }
        #endregion

        /// <summary>
        /// Select document id by identifier.
        /// </summary>
        internal virtual string SelectDocumentId {
            // Translates a string identifier into the numeric id used by the by-id statements.
            get {
                // No rights filter; returns no row for an unknown identifier.
                return "SELECT [d].[Id] FROM [Document] [d] WHERE [d].[IdStr] = @documentIdStr";
            }
        }

        /// <summary>
        /// Select all document without thumbnail by document type.
        /// </summary>
        internal virtual string SelectAllDocumentsNoThumbnailByType {
            // All documents of one type, without the thumbnail, lock and lock-time columns.
            get {
                // Only the document's own bit 1 is checked, not its parent's; @documentType is
                // compared with = against [Type].
                return "SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[VersionNumber], [d].[VersionDescription] FROM [Document] [d] " +
                    "LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId " +
                    "WHERE (ISNULL([dr].[Rights], 255) & 1) = 1 AND [d].[Type] = @documentType";
            }
        }

        /// <summary>
        /// Clears history of all documents, holding at most leaveCount entries.
        /// </summary>
        internal virtual string ClearDocumentHistoryByCountSQL {
            // Keeps the newest @leaveCount history entries per document and deletes older ones,
            // ignoring the entry whose time equals the document's current ModifyTime.
            get {
                // ROW_NUMBER restarts at 1 for each DocumentId, newest first. Example: leaveCount
                // 2 and five entries, one matching the current ModifyTime; the other four are
                // numbered 1 to 4, and 3 and 4 are deleted. The WHERE test on [dch] columns drops
                // the unmatched rows the RIGHT JOIN adds, so only history rows with a document are
                // counted.
                return "DELETE[dch] FROM [DocumentContentHistory] [dch] JOIN " +
                    "( " +
                    "SELECT [dch].[Id], ROW_NUMBER() OVER (PARTITION BY [dch].[DocumentId] ORDER BY [dch].[ModifyTime] DESC) [r] FROM [DocumentContentHistory] [dch] " +
                    "RIGHT JOIN [Document] [d] ON [dch].[DocumentId] = [d].[Id] " +
                    "WHERE [dch].[ModifyTime] <> [d].[ModifyTime] " +
                    ") [q] ON [q].[Id] = [dch].[Id] AND [q].[r] > @leaveCount";
            }
        }

        /// <summary>
        /// Clears history of all documents, holding all entries with time at most given modifyTime.
        /// </summary>
        internal virtual string ClearDocumentHistoryByTimeSQL {
            // Deletes history entries older than a cut-off time for all documents.
            get {
                // The comparison is strict, so an entry exactly at @modifyTime is kept, and an
                // entry whose time equals the document's current ModifyTime is kept even when it
                // is older than the cut-off.
                return "DELETE [dch] FROM [DocumentContentHistory] [dch] " +
                    "RIGHT JOIN [Document] [d] ON [dch].[DocumentId] = [d].[Id] " +
                    "WHERE [dch].[ModifyTime] < @modifyTime AND [dch].[ModifyTime] <> [d].[ModifyTime]";
            }
        }
    }
}
