/*
 * Holds the SQL text for reading and writing documents, their content, relations, variables,
 * groups, rights, locks and content history, each as a virtual string property that a subclass can
 * override one statement at a time. Most reads LEFT OUTER JOIN DocumentRights on the document id
 * and @userId, so a user with no rights row gets 255. List-style queries keep only rows where bit
 * 1 of that value is set. Single-document queries return it as a Rights column for the caller to
 * test. Child rows are keyed by the numeric Id, so callers usually resolve an IdStr to an Id
 * first.
 */
using System;

namespace CyraVex.Objects.DB
{
    abstract class DbDocumentQuery
    {
        internal virtual string SelectDocuments
        {
            get
            {
                // Only @userId is bound, so this lists every readable document. For example, a
                // rights row of 6 gives 6 & 1 = 0 and the row is dropped, while a missing rights
                // row gives 255 & 1 = 1 and the row is kept.
                return @"SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE (ISNULL([dr].[Rights],255) & 1) = 1";
            }
        }

        internal virtual string SelectDocumentsNoThumbnail
        {
            get
            {
                // Same filter and columns as SelectDocuments except Thumbnail, for listings that
                // do not need the image data.
                return @"SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE (ISNULL([dr].[Rights],255) & 1) = 1";
            }
        }

        internal virtual string SelectDocumentsFromFolderByName
        {
            get
            {
                // The parent is found by its IdStr through a scalar subquery. If no document has
                // that IdStr, the comparison is against NULL and no rows come back. Besides
                // @userId, this needs @parentIdStr and @documentName.
                return @"SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE (ISNULL([dr].[Rights], 255) & 1) = 1 AND [d].[ParentId] = (SELECT [Id] FROM [Document] WHERE [IdStr] = @parentIdStr) AND [d].[Name] = @documentName";
            }
        }

        internal virtual string SelectDocumentsFromFolderByNameNoThumbnail
        {
            get
            {
                // Same as SelectDocumentsFromFolderByName without the Thumbnail column.
                return @"SELECT [d].[ParentId], [d].[Id], [d].[IdStr], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE (ISNULL([dr].[Rights], 255) & 1) = 1 AND [d].[ParentId] = (SELECT [Id] FROM [Document] WHERE [IdStr] = @parentIdStr) AND [d].[Name] = @documentName";
            }
        }

        internal virtual string SelectDocumentByIdStr
        {
            get
            {
                // Applies no rights filter. Rights comes back as a column, so the caller must
                // reject the row itself when bit 1 is clear. IdStr is not selected because it is
                // the lookup key.
                return "SELECT [d].[ParentId], [d].[Id], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], [d].[Thumbnail], ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[IdStr] = @idStr";
            }
        }

        internal virtual string SelectDocumentNoThumbnailByIdStr
        {
            get
            {
                // Same as SelectDocumentByIdStr without Thumbnail.
                return "SELECT [d].[ParentId], [d].[Id], [d].[Name], [d].[Type], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser], [d].[Parameters], [d].[DataSize], [d].[LockUser], [d].[LockTime], [d].[VersionNumber], [d].[VersionDescription], ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[IdStr] = @idStr";
            }
        }

        internal virtual string SelectDocumentThumbnailByIdStr
        {
            get
            {
                // Fetches only the thumbnail and the Rights value, so the image can be loaded
                // separately from the metadata.
                return "SELECT [d].[Thumbnail], ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[IdStr] = @idStr";
            }
        }

        internal virtual string SelectDocumentContentByDocumentId
        {
            get
            {
                // Keyed by the numeric DocumentId rather than IdStr, so the caller needs the Id
                // first, for example from SelectDocumentIdByIdStr. Rights is returned unfiltered
                // for the caller to check.
                return "SELECT [dc].[Content], ISNULL([dr].[Rights],255) [Rights] FROM [DocumentContent] [dc] LEFT OUTER JOIN  [DocumentRights] [dr] ON [dc].[DocumentId] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [dc].[DocumentId] = @documentId";
            }
        }

        internal virtual string SelectDocumentRelationByDocumentId
        {
            get
            {
                // Here [dr] is DocumentRelation and [dr2] is the rights table. Read rights are
                // checked only on Document1Id, the source document. The target is stored and
                // returned as an IdStr, not a numeric Id.
                return "SELECT [dr].[Document2IdStr], [dr].[RelationType] FROM [DocumentRelation] [dr] LEFT OUTER JOIN  [DocumentRights] [dr2] ON [dr].[Document1Id] = [dr2].[DocumentId] AND [dr2].[UserId] = @userId WHERE (ISNULL([dr2].[Rights], 255) & 1) = 1 AND [dr].[Document1Id] = @document1Id";
            }
        }

        internal virtual string SelectDocumentVariableByDocumentId
        {
            get
            {
                // Returns the variable links of one document, filtered by read bit 1 on that
                // document.
                return "SELECT [dv].[VariableIdStr], [dv].[RelationType] FROM [DocumentVariable] [dv] LEFT OUTER JOIN  [DocumentRights] [dr] ON [dv].[DocumentId] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE (ISNULL([dr].[Rights], 255) & 1) = 1 AND [dv].[DocumentId] = @documentId";
            }
        }

        internal virtual string SelectDocumentGroupByDocumentId
        {
            get
            {
                // Returns the group links of one document, filtered by read bit 1 on that
                // document.
                return "SELECT [dg].[GroupIdStr], [dg].[RelationType] FROM [DocumentGroup] [dg] LEFT OUTER JOIN  [DocumentRights] [dr] ON [dg].[DocumentId] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE (ISNULL([dr].[Rights], 255) & 1) = 1 AND [dg].[DocumentId] = @documentId";
            }
        }

        internal virtual string SelectDocumentIdByIdStr
        {
            get
            {
                // Translates an IdStr into the numeric Id that the content, relation, variable and
                // group statements take. Rights comes back with it so access can be checked in the
                // same round trip.
                return "SELECT [d].[Id], ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[IdStr] = @idStr";
            }
        }

        internal virtual string SelectDocumentIdNameByIdStr
        {
            get
            {
                return "SELECT [d].[Id], [d].[Name], ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[IdStr] = @idStr";
            }
        }

        internal virtual string SelectDocumentById
        {
            get
            {
                // Returns only Rights. An empty result means no document has this Id, which the
                // caller can tell apart from a row whose rights deny access.
                return "SELECT ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[Id] = @id";
            }
        }

        internal virtual string SelectDocumentNameById
        {
            get
            {
                // Same as SelectDocumentById, plus the document name.
                return "SELECT [d].[Name], ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[Id] = @id";
            }
        }

        internal virtual string InsertRootDocument
        {
            get
            {
                // A root row has no ParentId, and here the caller supplies IdStr. The new identity
                // is assigned to @id, which must be bound as an output parameter to be read back.
                return @" INSERT INTO [Document] ([IdStr], [Name], [Type], [CreateTime], [ModifyTime], [ModifyUser]) VALUES (@idStr, @name, @type, @createTime, @modifyTime, @modifyUser ) SELECT @id=@@IDENTITY";
            }
        }

        internal virtual string InsertDocument
        {
            get
            {
                // IdStr is not set here, unlike in InsertRootDocument. After reading @id,
                // SelectDocumentIdIdStrFromIdentity fetches whatever IdStr the row received.
                return @" INSERT INTO [Document] ([ParentId], [Name], [Type], [CreateTime], [ModifyTime], [ModifyUser], [Parameters], [DataSize], [Thumbnail], [VersionNumber], [VersionDescription]) VALUES (@parentId, @name, @type, @createTime, @modifyTime, @modifyUser, @parameters, @dataSize, @thumbnail, @VersionNumber, @VersionDescription) SELECT @id=@@IDENTITY";
            }
        }

        internal virtual string InsertDocumentContent
        {
            get
            {
                // Content lives in its own table keyed by the new document's numeric Id, so this
                // runs after the Document insert has produced @id.
                return "INSERT INTO [DocumentContent] ([DocumentId], [Content]) VALUES (@documentId, @content)";
            }
        }

        internal virtual string InsertDocumentNoThumbnail
        {
            get
            {
                return @" INSERT INTO [Document] ([ParentId], [Name], [Type], [CreateTime], [ModifyTime], [ModifyUser], [Parameters], [DataSize], [VersionNumber], [VersionDescription]) VALUES (@parentId, @name, @type, @createTime, @modifyTime, @modifyUser, @parameters, @dataSize, @VersionNumber, @VersionDescription); SELECT @id=@@IDENTITY";
            }
        }

        internal virtual string InsertDocumentRightsFromParent
        {
            get
            {
                // Copies every rights row of @document2Id (the parent) onto @document1Id (the new
                // document). The INSERT has no column list, so the SELECT order UserId,
                // DocumentId, Rights must match the table's column order. If the parent has no
                // rights rows, nothing is copied and reads of the new document fall back to 255.
                return @" INSERT INTO [DocumentRights] SELECT [UserId], @document1Id [DocumentId], ISNULL([Rights], 255) [Rights] FROM [DocumentRights] WHERE [DocumentId] = @document2Id";
            }
        }

        internal virtual string UpdateDocumentByIdStr
        {
            get
            {
                // Overwrites every metadata column, including CreateTime and ParentId, so the
                // caller must pass current values for fields it does not mean to change. Lock
                // columns are left untouched.
                return "UPDATE [Document] SET [ParentId] = @parentId, [Name] = @name, [Type] = @type, [CreateTime] = @createTime, [ModifyTime] = @modifyTime, [ModifyUser] = @modifyUser, [Parameters] = @parameters, [DataSize] = @dataSize, [Thumbnail] = @thumbnail, [VersionNumber] = @VersionNumber, [VersionDescription] = @VersionDescription WHERE IdStr = @idStr";
            }
        }

        internal virtual string UpdateDocumentNoThumbnailByIdStr
        {
            get
            {
                return "UPDATE [Document] SET [ParentId] = @parentId, [Name] = @name, [Type] = @type, [CreateTime] = @createTime, [ModifyTime] = @modifyTime, [ModifyUser] = @modifyUser, [Parameters] = @parameters, [DataSize] = @dataSize, [VersionNumber] = @VersionNumber, [VersionDescription] = @VersionDescription WHERE IdStr = @idStr";
            }
        }

        internal virtual string SelectDocumentIdIdStrFromIdentity
        {
            get
            {
                // Reads back the IdStr of a row just inserted, using the identity captured in @id.
                return "SELECT [IdStr] FROM [Document] WHERE [Id] = @id";
            }
        }

        internal virtual string SelectDocumentContentIdByDocumentId
        {
            get
            {
                // Probes for an existing content row so the caller can choose between
                // UpdateDocumentContentByDocumentId and InsertDocumentContent.
                return "SELECT [DocumentId] FROM [DocumentContent] WHERE [DocumentId] = @documentId";
            }
        }

        internal virtual string UpdateDocumentContentByDocumentId
        {
            get
            {
                // Affects zero rows when no content row exists yet, which is why the probe above
                // is needed.
                return "UPDATE [DocumentContent] SET [Content] = @content WHERE DocumentId = @documentId";
            }
        }

        internal virtual string DeleteDocumentRelationByDocumentId
        {
            get
            {
                // Relations are replaced as a set: delete every row for the document, then run
                // InsertDocumentRelation once per relation.
                return "DELETE FROM [DocumentRelation] WHERE [Document1Id] = @document1Id";
            }
        }

        internal virtual string InsertDocumentRelation
        {
            get
            {
                return "INSERT INTO [DocumentRelation] ([Document1Id], [Document2IdStr], [RelationType]) VALUES(@document1Id, @document2IdStr, @relationType)";
            }
        }

        internal virtual string DeleteDocumentVariableByDocumentId
        {
            get
            {
                // Variables are replaced as a set: delete every row for the document, then run
                // InsertDocumentVariable once per link.
                return "DELETE FROM [DocumentVariable] WHERE [DocumentId] = @documentId";
            }
        }

        internal virtual string InsertDocumentVariable
        {
            get
            {
                return "INSERT INTO [DocumentVariable] ([DocumentId], [VariableIdStr], [RelationType]) VALUES(@documentId, @variableIdStr, @relationType)";
            }
        }

        internal virtual string DeleteDocumentGroupByDocumentId
        {
            get
            {
                // Groups are replaced as a set: delete every row for the document, then run
                // InsertDocumentGroup once per link.
                return "DELETE FROM [DocumentGroup] WHERE [DocumentId] = @documentId";
            }
        }

        internal virtual string InsertDocumentGroup
        {
            get
            {
                return "INSERT INTO [DocumentGroup] ([DocumentId], [GroupIdStr], [RelationType]) VALUES(@documentId, @groupIdStr, @relationType)";
            }
        }

        internal virtual string DeleteDocumentByIdStr
        {
            get
            {
                // Removes only the Document row. Content, rights, relations, variables and groups
                // have their own deletes keyed by the numeric Id, so that Id has to be read before
                // this row is gone.
                return "DELETE FROM [Document] WHERE [IdStr] = @idStr";
            }
        }

        internal virtual string DeleteDocumentContentByDocumentId
        {
            get
            {
                return "DELETE FROM [DocumentContent] WHERE [DocumentId] = @documentId";
            }
        }

        internal virtual string DeleteDocumentRights
        {
            get
            {
                // Removes the rights rows of every user for the document, not only those of one
                // user.
                return @" DELETE FROM [DocumentRights] WHERE [DocumentId] = @documentId";
            }
        }

        internal virtual string SelectParentFolderById
        {
            get
            {
                // Returns a row only when the parent exists, its Type is 0, and bit 1 of the
                // user's rights on it is set. Otherwise the result is empty.
                return @"SELECT [d].[Id], [d].[ParentId], [d].[IdStr], [d].[Name], [d].[CreateTime], [d].[ModifyTime], [d].[ModifyUser] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[Id] = (SELECT [ParentId] FROM [Document] WHERE [Id] = @id) AND [d].[Type] = 0 AND (ISNULL([dr].[Rights], 255) & 1) = 1";
            }
        }

        internal virtual string SelectDocumentLockByIdStr
        {
            get
            {
                // Returns the current lock holder and time with Rights, so the caller can check
                // access and any existing lock before calling UpdateDocumentLockByIdStr.
                return "SELECT [d].[LockUser], [d].[LockTime], ISNULL([dr].[Rights],255) [Rights] FROM [Document] [d] LEFT OUTER JOIN  [DocumentRights] [dr] ON [d].[Id] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE [d].[IdStr] = @idStr";
            }
        }

        internal virtual string UpdateDocumentLockByIdStr
        {
            get
            {
                // Has no rights or lock-holder condition. Any checks must happen before this runs.
                return "UPDATE [Document] SET [LockUser] = @lockUser, [LockTime] = @lockTime WHERE IdStr = @idStr";
            }
        }

        internal virtual string SelectDocumentHistory
        {
            get
            {
                // Excludes the history entry whose ModifyTime equals the document's current
                // ModifyTime, so the snapshot matching the live version is not listed. Entries are
                // ordered newest first, and no rights join is applied.
                return @"SELECT [dch].[Id], [dch].[ModifyTime], [dch].[ModifyUser], [dch].[VersionNumber], [dch].[VersionDescription] FROM [Document] [d] JOIN [DocumentContentHistory] [dch] ON [d].[Id] = [dch].[DocumentId] AND [d].[ModifyTime] <> [dch].[ModifyTime] WHERE  [d].[Id] = @documentId ORDER BY  [dch].[ModifyTime] DESC";
            }
        }

        internal virtual string SelectDocumentFromHistory
        {
            get
            {
                // Rights are taken from the document that owns the history row. If the user cannot
                // read that document, no row is returned.
                return "SELECT [dh].[Content], [dh].[ModifyUser], [dh].[ModifyTime]  FROM [DocumentContentHistory] [dh] LEFT OUTER JOIN  [DocumentRights] [dr] ON [dh].[DocumentId] = [dr].[DocumentId] AND [dr].[UserId] = @userId WHERE (ISNULL([dr].[Rights],255) & 1) = 1 AND [dh].[Id] = @historyId";
            }
        }

        internal virtual string SetRecoveryPointQuery
        {
            get
            {
                // Copies the current content into history, stamped with the server's GetDate() and
                // the given user, version and description. If the document has no content row,
                // nothing is inserted.
                return @"INSERT INTO [DocumentContentHistory] ([DocumentId],[Content],[ModifyTime],[ModifyUser], [VersionNumber], [VersionDescription]) SELECT DocumentId, Content, GetDate() as [ModifyTime], @documentUser as [ModifyUser], @documentVersion as VersionNumber, @documentDesc as VersionDescription FROM [DocumentContent] WHERE DocumentId = @documentId";
            }
        }
    }
}
