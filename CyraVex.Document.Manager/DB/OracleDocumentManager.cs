/*
 * Supplies Oracle-dialect SQL text for the document store by overriding string properties
 * inherited from DbDocumentManager, each of which only returns a query with colon-prefixed bind
 * parameters and runs nothing itself. Most read queries share one access-rights pattern: a LEFT
 * OUTER JOIN to DocumentRights for the current :userId, NVL turning a missing rights row into 255,
 * and BitAnd testing a single bit. Queries that list documents under a folder or by name pattern
 * also join the parent's rights row and require bit 8 there, on top of bit 1 on the document
 * itself.
 */
using System;
using CyraVex.Objects;
using System.Data.Common;
using CyraVex.Objects.DB;
using CyraVex.Client;
using System.Transactions;
using CyraVex.Log;


namespace CyraVex.Document.Manager.DB
{
    /// <summary>
    /// Only the SQL text differs here. Every override is a get-only property that builds a fresh
    /// string on each read.
    /// </summary>
    class OracleDocumentManager : DbDocumentManager
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">Connection</param>
        internal OracleDocumentManager(CyraVexConnection connection)
            :
            base(connection)
        {
        }
        #endregion

        #region DocumentManager sql

        internal override string SelectDocumentNoThumbnailById
        {
            get
            {
                // NVL(dr.Rights, 255) means a user with no rights row for the document passes
                // every bit test. For example, Rights 9 (binary 1001) passes the bit-1 test, while
                // Rights 8 fails it, so no row comes back.
                string sql = "SELECT d.ParentId, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d LEFT OUTER JOIN "+
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId" +
                    " WHERE d.Id = :id AND BitAnd(NVL(dr.Rights, 255) , 1) = 1";
                return sql;
            }
        }

        internal override string SelectDocumentById
        {
            get
            {
                // Same filter and columns as the no-thumbnail variant, plus d.Thumbnail as the
                // final column.
                string sql = "SELECT d.ParentId, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription, d.Thumbnail" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId" +
                    " WHERE d.Id = :id AND BitAnd(NVL(dr.Rights, 255) , 1) = 1";
                return sql;
            }
        }

        internal override string SelectDocumentRightsById
        {
            get
            {
                // Selects from DocumentRights alone, so NVL only covers a NULL Rights value in an
                // existing row; a user with no row gets an empty result, not 255.
                return "SELECT NVL(dr.Rights,255) Rights FROM DocumentRights dr WHERE dr.UserId = :userId AND dr.DocumentId = :documentId";
            }
        }

        internal override string SelectDocumentRightsByIdWithDefault
        {
            get
            {
                // Driving from Document makes a missing rights row yield 255. Because of the bit-1
                // filter, a document the user cannot read returns no row at all rather than its
                // rights value.
                string sql = "SELECT NVL(dr.Rights,255) Rights" +
                " FROM Document d LEFT OUTER JOIN" +
                " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId" +
                " WHERE d.Id = :documentId AND BitAnd(NVL(dr.Rights, 255) , 1) = 1";
                return sql;
            }
        }

        internal override string SelectDocumentsRootNoThumbnail
        {
            get
            {
                // A root document is stored as its own parent (Id = ParentId). Roots are listed
                // only when the user holds bit 8 on the root itself.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId" +
                    " WHERE d.Id = d.ParentId AND BitAnd(NVL(dr.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectDocumentsRoot
        {
            get
            {
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription, d.Thumbnail" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId" +
                    " WHERE d.Id = d.ParentId AND BitAnd(NVL(dr.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectDocumentsNoThumbnailByParentId
        {
            get
            {
                // The condition d.Id != d.ParentId keeps a root out of its own child list, since a
                // root's ParentId equals its Id. dr checks bit 1 on each child and dr1 checks bit
                // 8 on the shared parent. Both joins bind the same :userId, so a parent with
                // Rights 1 hides every child regardless of the children's own rights.
                string sql = "SELECT d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId LEFT OUTER JOIN DocumentRights dr1" +
                    " ON d.ParentId = dr1.DocumentId AND dr1.UserId = :userId" +
                    " WHERE d.Id != d.ParentId AND d.ParentId = :parentId AND BitAnd(NVL(dr.Rights, 255) , 1) = 1" +
                    " AND BitAnd(NVL(dr1.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectDocumentsByParentId
        {
            get
            {
                // Same filtering as SelectDocumentsNoThumbnailByParentId, with d.Thumbnail added
                // as the last column.
                string sql = "SELECT d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription, d.Thumbnail" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId LEFT OUTER JOIN DocumentRights dr1" +
                    " ON d.ParentId = dr1.DocumentId AND dr1.UserId = :userId" +
                    " WHERE d.Id != d.ParentId AND d.ParentId = :parentId AND BitAnd(NVL(dr.Rights, 255) , 1) = 1" +
                    " AND BitAnd(NVL(dr1.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectDocumentsNoThumbnailByPattern
        {
            get
            {
                // LIKE only does partial matching if the :name value itself contains % or _
                // wildcards; without them it behaves as an exact name match. Roots are excluded,
                // and the parent's bit 8 is required as in the child listing.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId LEFT OUTER JOIN DocumentRights dr1" +
                    " ON d.ParentId = dr1.DocumentId AND dr1.UserId = :userId" +
                    " WHERE d.Id != d.ParentId AND d.Name LIKE :name AND BitAnd(NVL(dr.Rights, 255) , 1) = 1" +
                    " AND BitAnd(NVL(dr1.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectDocumentsByPatternAndParentId
        {
            get
            {
                // Combines the parent-folder restriction with the name pattern. The column list
                // ends at VersionDescription, with no Thumbnail.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId LEFT OUTER JOIN DocumentRights dr1" +
                    " ON d.ParentId = dr1.DocumentId AND dr1.UserId = :userId" +
                    " WHERE d.Id != d.ParentId AND d.ParentId = :parentId AND d.Name LIKE :name AND BitAnd(NVL(dr.Rights, 255) , 1) = 1" +
                    " AND BitAnd(NVL(dr1.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectDocumentsByPattern
        {
            get
            {
                // Pattern search without a parent restriction, returning d.Thumbnail as the last
                // column.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription, d.Thumbnail" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId LEFT OUTER JOIN DocumentRights dr1" +
                    " ON d.ParentId = dr1.DocumentId AND dr1.UserId = :userId" +
                    " WHERE d.Id != d.ParentId AND d.Name LIKE :name AND BitAnd(NVL(dr.Rights, 255) , 1) = 1" +
                    " AND BitAnd(NVL(dr1.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectAllDocumentsByPattern
        {
            get
            {
                // Unlike the other pattern queries, this one has no d.Id != d.ParentId test, so
                // roots can match. For a root, dr1 joins to the root's own rights row, so bit 8
                // must be set on the root itself.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId LEFT OUTER JOIN DocumentRights dr1" +
                    " ON d.ParentId = dr1.DocumentId AND dr1.UserId = :userId" +
                    " WHERE d.Name LIKE :name AND BitAnd(NVL(dr.Rights, 255) , 1) = 1" +
                    " AND BitAnd(NVL(dr1.Rights, 255) , 8) = 8";
                return sql;
            }
        }

        internal override string SelectDependentDocumentsNoThumbnailByIdStr
        {
            get
            {
                // The alias dr here is DocumentRelation, and the rights table is dr2. The query
                // returns documents whose relation rows point at :document2IdStr. The inner JOIN
                // drops documents with no such relation, and only bit 1 on the document is
                // checked, with no parent-folder test.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d JOIN" +
                    " DocumentRelation dr ON d.Id = dr.Document1Id AND dr.Document2IdStr = :document2IdStr" +
                    " LEFT OUTER JOIN  DocumentRights dr2" +
                    " ON d.Id = dr2.DocumentId AND dr2.UserId = :userId" +
                    " WHERE BitAnd(NVL(dr2.Rights, 255) , 1) = 1";
                return sql;
            }
        }

        internal override string SelectFoldersNoThumbnail
        {
            get
            {
                // Filters on Type 0 and bit 1 only. The column list omits Type, Parameters,
                // DataSize, lock and version columns.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId" +
                    " WHERE d.Type = 0 AND BitAnd(NVL(dr.Rights, 255) , 1) = 1";
                return sql;
            }
        }

        internal override string UpdateDocumentMove
        {
            get
            {
                // Changes only ParentId. The document keeps its Id, so DocumentRights,
                // DocumentContent and other rows keyed on that Id stay attached after the move.
                return "UPDATE Document SET ParentId = :parentId WHERE Id = :documentId";
            }
        }

        internal override string UpdateDocumentIdStrById
        {
            get
            {
                // Replaces the string identifier for an existing numeric Id. DocumentRelation rows
                // that refer to the old value through Document2IdStr are not touched by this
                // statement.
                return "UPDATE Document SET IdStr = :documentIdStr WHERE Id = :documentId";
            }
        }

        internal override string SelectDocumentContentById
        {
            get
            {
                // Content is read from a separate table keyed by DocumentId. A document with no
                // DocumentContent row yields an empty result.
                return "SELECT dc.Content FROM DocumentContent dc WHERE dc.DocumentId = :documentId";
            }
        }

        internal override string SelectDocumentRelationByDocumentId
        {
            get
            {
                // Returns the outgoing relations of one document, as target string id and relation
                // type.
                return "SELECT dr.Document2IdStr, dr.RelationType FROM DocumentRelation dr WHERE dr.Document1Id = :document1Id";
            }
        }

        internal override string SelectDocumentVariableByDocumentId
        {
            get
            {
                // Lists variable links by VariableIdStr and RelationType for one document.
                return "SELECT dv.VariableIdStr, dv.RelationType FROM DocumentVariable dv WHERE dv.DocumentId = :documentId";
            }
        }


        internal override string SelectDocumentGroupByDocumentId
        {
            get
            {
                // Lists group links by GroupIdStr and RelationType for one document.
                return "SELECT dg.GroupIdStr, dg.RelationType FROM DocumentGroup dg WHERE dg.DocumentId = :documentId";
            }
        }

        internal override string SelectDocumentId
        {
            get
            {
                // Maps a string id to the numeric Id. No rights join is applied, so the lookup is
                // independent of :userId.
                return "SELECT d.Id FROM Document d WHERE d.IdStr = :documentIdStr";
            }
        }

        internal override string SelectAllDocumentsNoThumbnailByType
        {
            get
            {
                // This column list has no LockUser or LockTime, unlike the other document queries,
                // so a reader of this result must not expect those fields.
                string sql = "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser" +
                    ", d.Parameters, d.DataSize, d.VersionNumber, d.VersionDescription" +
                    " FROM Document d LEFT OUTER JOIN " +
                    " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId" +
                    " WHERE BitAnd(NVL(dr.Rights, 255) , 1) = 1" +
                    " AND d.Type = :documentType";
                return sql;
            }
        }

        internal override string ClearDocumentHistoryByCountSQL
        {
            get
            {
                // ROW_NUMBER numbers each document's history rows from newest ModifyTime down.
                // Rows numbered above :leaveCount are deleted, and a row whose ModifyTime equals
                // the document's current ModifyTime is never a candidate. For example, with
                // :leaveCount 2 and five older rows, ranks 3 to 5 go.
                string sql = "DELETE dch FROM DocumentContentHistory dch JOIN" +
                    " ( SELECT dch.Id, ROW_NUMBER() OVER (PARTITION BY dch.DocumentId ORDER BY dch.ModifyTime DESC) r" +
                    " FROM DocumentContentHistory dch RIGHT JOIN Document d ON dch.DocumentId = d.Id" +
                    " WHERE dch.ModifyTime <> d.ModifyTime ) q ON q.Id = dch.Id AND q.r > :leaveCount";
                return sql;
            }
        }

        internal override string ClearDocumentHistoryByTimeSQL
        {
            get
            {
                // Deletes history rows older than :modifyTime, but keeps any row whose ModifyTime
                // matches the document's current ModifyTime, whatever its age.
                string sql = "DELETE dch FROM DocumentContentHistory dch RIGHT JOIN Document d" +
                    " ON dch.DocumentId = d.Id WHERE dch.ModifyTime < :modifyTime AND dch.ModifyTime <> d.ModifyTime";
                return sql;
            }
        }
        #endregion
    }
}
