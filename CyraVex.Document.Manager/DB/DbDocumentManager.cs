/*
 * Reads and updates document records through a database abstraction, returning CyraVexDocument
 * objects filled from result rows. CreateInstance picks the Oracle or SQL subclass from the
 * connection's configured database type. Open must then run to create dbCommon, which every query
 * method uses until Close clears it. Each query method takes SQL text from inherited members,
 * binds the current user's Id plus its own keys, reads columns by position, and releases its
 * command and reader in a finally block. The write paths (DocumentMove and UpdateDocumentIdStr)
 * first read a rights byte and throw before updating when a needed bit is missing, while
 * GetDocumentWithContentAndMetaData chains several queries on one connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data.Common;

using CyraVex.Client;

using CyraVex.Types.Data;
using DbType = CyraVex.Types.Data.DbType;
using CyraVex.DB.Common;

namespace CyraVex.Document.Manager.DB
{
    /// <summary>
    /// Abstract base for the database-specific managers. Subclasses may override any virtual
    /// member, and the SQL text names used here, such as SelectDocumentById, resolve to members
    /// reached through DbDocumentManagerQuery.
    /// </summary>
    abstract class DbDocumentManager : DbDocumentManagerQuery
    {
        /// <summary>
        /// Connection supplied at construction. It provides the database type for CreateInstance
        /// and the UserInfo.Id bound as userId in most queries. It is also handed to every
        /// CyraVexDocument built here.
        /// </summary>
        protected CyraVexConnection connection;

        /// <summary>
        /// Null until Open runs and again after Close. Every query and update method dereferences
        /// it, so calling one outside that window throws NullReferenceException.
        /// </summary>
        protected CyraVex.DB.Common.DbCommon dbCommon;

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static DbDocumentManager CreateInstance(CyraVexConnection connection)
        {
            // Only the Oracle type is tested, so any other configured type falls through to the
            // SQL manager.
            if (connection.ConfigurationInfo.Database.Type
                == ConfigurationInfo.DatabaseType.Oracle)
            {
                // The returned manager is not yet connected; the caller must call Open before any
                // query.
                return new OracleDocumentManager(connection);
            }
            return new SqlDocumentManager(connection);
        }

        /// <summary>
        /// Protected, so instances come only from CreateInstance or a subclass. It stores the
        /// connection and does no database work.
        /// </summary>
        protected DbDocumentManager(CyraVexConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// 连接数据库
        /// </summary>
        internal virtual void Open()
        {
            // A fresh DbCommon is obtained on each call and replaces any earlier one held in the
            // field.
            dbCommon = CyraVex.DB.Common.DbFactory.GetInstance(connection);
            // The field is assigned before opening, so if Open throws, dbCommon still refers to
            // the unopened instance and the exception reaches the caller.
            dbCommon.Open();
        }

        /// <summary>
        /// 得到不含缩略图的文档对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal virtual Objects.CyraVexDocument GetDocument(Int32 id)
        {
            // Thumbnail-free variant: the query without the blob column is chosen and the blob is
            // never read.
            return GetDocument(id, false);
        }

        /// <summary>
        /// 得到文档对象
        /// </summary>
        /// <param name="id"></param>
        /// <param name="thumbnail"></param>
        /// <returns></returns>
        internal virtual Objects.CyraVexDocument GetDocument(Int32 id, bool thumbnail)
        {
            // Both handles start as null so the finally block can tell which of them were created
            // when CreateCommand or ExecuteReader throws.
            DbDataReader reader = null;
            DbCommand selDocumentById = null;
            try
            {
                // Created before the query runs, so when no row matches, the method still returns
                // this object with only its connection set, not null. A row can fail to match
                // through a missing id or through the query's user filter.
                Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);

                // When thumbnail is true, the query whose rows carry the thumbnail blob in column
                // 13 is chosen. When false, the query without it is chosen, so column 13 must be
                // read only on the true path.
                selDocumentById =
                    dbCommon.CreateCommand(thumbnail ?
                            SelectDocumentById
                            : SelectDocumentNoThumbnailById);
                selDocumentById.Parameters.Add(dbCommon.CreateParameter("id", DbType.Int32, id));
                // The current user's Id is bound as userId, so which rows come back depends on how
                // the query text filters by that user.
                selDocumentById.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
                reader = selDocumentById.ExecuteReader();
                if (reader.Read())
                {
                    // Id comes from the argument, not the row. Column 0 here is the parent id,
                    // which is one position earlier than in the list queries, where column 1 holds
                    // the Id.
                    document.Id = id;
                    document.ParentId = reader.GetInt32(0);
                    document.IdStr = reader.GetString(1);
                    document.Name = reader.GetString(2);
                    // A cast to an enum accepts any integer, so a stored code with no named
                    // DocumentType member still produces a value.
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(3);
                    document.CreateTime = reader.GetDateTime(4);
                    document.ModifyTime = reader.GetDateTime(5);
                    document.ModifyUser = reader.GetString(6);
                    // A null parameters column is passed on as null to DocumentParameters rather
                    // than replaced by an empty string.
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(7) ? null : reader.GetString(7));
                    document.DataSize = reader.GetInt32(8);
                    // Lock user and lock time are set only when present, so an unlocked document
                    // keeps whatever defaults CyraVexDocument gives these properties.
                    if (!reader.IsDBNull(9))
                    {
                        document.LockUser = reader.GetString(9);
                    }
                    if (!reader.IsDBNull(10))
                    {
                        document.LockTime = reader.GetDateTime(10);
                    }
                    // Missing version number and description become empty strings, so callers see
                    // "" rather than null for these two fields.
                    document.VersionNumber = reader.IsDBNull(11) ? string.Empty : reader.GetString(11);
                    document.VersionDescription = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    if (thumbnail)
                    {
                        Byte[] data = null;

                        if (!reader.IsDBNull(13))
                        {
                            // Calling GetBytes with a null buffer returns the field's length
                            // instead of copying, and that length sizes the array filled by the
                            // second call. Example: a 2048-byte thumbnail gives blobLength 2048,
                            // one array of 2048 bytes, and a single copy from offset 0.
                            long blobLength = reader.GetBytes(13, 0, null, 0, Int32.MaxValue);
                            // A zero-length blob leaves data null, so both DBNull and an empty
                            // thumbnail end up as a null Thumbnail.
                            if (blobLength > 0)
                            {
                                data = new Byte[blobLength];
                                reader.GetBytes(13, 0, data, 0, data.Length);
                            }
                        }
                        document.Thumbnail = data;
                    }
                }
                return document;
            }
            finally
            {
                // Runs on success and on exceptions, and each object is released only if it was
                // created.
                if (selDocumentById != null) selDocumentById.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// 文档子目录
        /// </summary>
        /// <returns></returns>
        internal virtual List<Objects.CyraVexDocument> GetDocuments()
        {
            // Root listing without thumbnails. It delegates so both overloads share one reader
            // loop.
            return GetDocuments(false);
        }

        /// <summary>
        /// Lists root-level documents for the current user. Column 0 is ParentId and column 1 is
        /// Id, so every later index is one higher than in GetDocument, and with thumbnails the blob
        /// sits in column 14. An empty result gives an empty list, never null.
        /// </summary>
        internal virtual List<Objects.CyraVexDocument> GetDocuments(bool thumbnail)
        {
            DbDataReader reader = null;
            DbCommand selDocumentsRoot = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                selDocumentsRoot =
                    dbCommon.CreateCommand(thumbnail ?
                            SelectDocumentsRoot
                            : SelectDocumentsRootNoThumbnail);

                // The only parameter is the user id, so what counts as the root is decided
                // entirely by the query text.
                selDocumentsRoot.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                reader = selDocumentsRoot.ExecuteReader();
                // One document object is built per row, in the order the query returns them.
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    document.ParentId = reader.GetInt32(0);
                    document.Id = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(4);
                    document.CreateTime = reader.GetDateTime(5);
                    document.ModifyTime = reader.GetDateTime(6);
                    document.ModifyUser = reader.GetString(7);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(8) ? null : reader.GetString(8));
                    document.DataSize = reader.GetInt32(9);
                    if (!reader.IsDBNull(10))
                    {
                        document.LockUser = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        document.LockTime = reader.GetDateTime(11);
                    }
                    document.VersionNumber = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    document.VersionDescription = reader.IsDBNull(13) ? string.Empty : reader.GetString(13);
                    if (thumbnail)
                    {
                        Byte[] data = null;

                        if (!reader.IsDBNull(14))
                        {
                            // Same two-step blob read as in GetDocument, but on column 14 because
                            // this row layout starts with ParentId and Id.
                            long blobLength = reader.GetBytes(14, 0, null, 0, Int32.MaxValue);
                            if (blobLength > 0)
                            {
                                data = new Byte[blobLength];
                                reader.GetBytes(14, 0, data, 0, data.Length);
                            }
                        }
                        document.Thumbnail = data;
                    }
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selDocumentsRoot != null) selDocumentsRoot.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// 文档子目录
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        internal virtual List<Objects.CyraVexDocument> GetDocuments(Int32 parentId)
        {
            // Children of one parent, without thumbnails.
            return GetDocuments(parentId, false);
        }

        /// <summary>
        /// Lists the direct children of parentId for the current user. The rows do not carry a
        /// parent column: column 0 is the Id, so the layout matches GetDocument and the thumbnail
        /// sits in column 13.
        /// </summary>
        internal virtual List<Objects.CyraVexDocument> GetDocuments(Int32 parentId, bool thumbnail)
        {
            DbDataReader reader = null;
            DbCommand selDocumentsByParentId = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                selDocumentsByParentId =
                    dbCommon.CreateCommand(thumbnail ?
                            SelectDocumentsByParentId
                            : SelectDocumentsNoThumbnailByParentId);

                // This query needs both parentId and userId bound.
                selDocumentsByParentId.Parameters.Add(dbCommon.CreateParameter("parentId", CyraVex.Types.Data.DbType.Int32, parentId));
                selDocumentsByParentId.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                reader = selDocumentsByParentId.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    // Copied from the argument because the row has no parent column, so every
                    // returned document reports the requested parentId.
                    document.ParentId = parentId;
                    document.Id = reader.GetInt32(0);
                    document.IdStr = reader.GetString(1);
                    document.Name = reader.GetString(2);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(3);
                    document.CreateTime = reader.GetDateTime(4);
                    document.ModifyTime = reader.GetDateTime(5);
                    document.ModifyUser = reader.GetString(6);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(7) ? null : reader.GetString(7));
                    document.DataSize = reader.GetInt32(8);
                    if (!reader.IsDBNull(9))
                    {
                        document.LockUser = reader.GetString(9);
                    }
                    if (!reader.IsDBNull(10))
                    {
                        document.LockTime = reader.GetDateTime(10);
                    }
                    document.VersionNumber = reader.IsDBNull(11) ? string.Empty : reader.GetString(11);
                    document.VersionDescription = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    if (thumbnail)
                    {
                        Byte[] data = null;

                        if (!reader.IsDBNull(13))
                        {
                            long blobLength = reader.GetBytes(13, 0, null, 0, Int32.MaxValue);
                            if (blobLength > 0)
                            {
                                data = new Byte[blobLength];
                                reader.GetBytes(13, 0, data, 0, data.Length);
                            }
                        }
                        document.Thumbnail = data;
                    }
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selDocumentsByParentId != null) selDocumentsByParentId.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// Name search without thumbnails.
        /// </summary>
        internal virtual List<Objects.CyraVexDocument> GetDocuments(string pattern)
        {
            return GetDocuments(pattern, false);
        }

        /// <summary>
        /// Finds documents whose names match a wildcard pattern, where * means any run of
        /// characters and ? means exactly one. The row layout matches GetDocuments(bool): ParentId
        /// in column 0, Id in column 1, thumbnail in column 14. A null pattern throws
        /// NullReferenceException at the first Replace.
        /// </summary>
        internal virtual List<Objects.CyraVexDocument> GetDocuments(string pattern, bool thumbnail)
        {
            DbDataReader reader = null;
            DbCommand selDocumentsByPattern = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                selDocumentsByPattern =
                    dbCommon.CreateCommand(thumbnail ?
                            SelectDocumentsByPattern
                            : SelectDocumentsNoThumbnailByPattern);

                // The replacement order matters. [ is escaped first so the brackets added by later
                // steps are not escaped again, and literal _ and % are bracketed before ? becomes
                // _ and * becomes %, so the new wildcards stay live. Example: "a_b*?" becomes
                // "a[_]b*?", then "a[_]b*_", then "a[_]b%_".
                selDocumentsByPattern.Parameters.Add(dbCommon.CreateParameter("name", CyraVex.Types.Data.DbType.String,
                    pattern.Replace("[", "[[]").Replace("_", "[_]").Replace("%", "[%]").Replace("?", "_").Replace("*", "%")));
                selDocumentsByPattern.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                reader = selDocumentsByPattern.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    document.ParentId = reader.GetInt32(0);
                    document.Id = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(4);
                    document.CreateTime = reader.GetDateTime(5);
                    document.ModifyTime = reader.GetDateTime(6);
                    document.ModifyUser = reader.GetString(7);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(8) ? null : reader.GetString(8));
                    document.DataSize = reader.GetInt32(9);
                    if (!reader.IsDBNull(10))
                    {
                        document.LockUser = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        document.LockTime = reader.GetDateTime(11);
                    }
                    document.VersionNumber = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    document.VersionDescription = reader.IsDBNull(13) ? string.Empty : reader.GetString(13);
                    if (thumbnail)
                    {
                        Byte[] data = null;

                        if (!reader.IsDBNull(14))
                        {
                            long blobLength = reader.GetBytes(14, 0, null, 0, Int32.MaxValue);
                            if (blobLength > 0)
                            {
                                data = new Byte[blobLength];
                                reader.GetBytes(14, 0, data, 0, data.Length);
                            }
                        }
                        document.Thumbnail = data;
                    }
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selDocumentsByPattern != null) selDocumentsByPattern.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// 按名称模式查找所有文档
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        internal virtual List<Objects.CyraVexDocument> GetAllDocuments(string pattern)
        {
            // Same pattern translation and row layout as GetDocuments(string, bool), but it uses
            // its own query and never reads a thumbnail column, so Thumbnail is left unset. How
            // its result set differs from that overload is decided only by the SQL text.
            DbDataReader reader = null;
            DbCommand selAllDocumentsByPattern = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                selAllDocumentsByPattern = dbCommon.CreateCommand(SelectAllDocumentsByPattern);

                // Translated exactly as in the other pattern searches. For example, "x*" becomes
                // "x%".
                selAllDocumentsByPattern.Parameters.Add(dbCommon.CreateParameter("name", CyraVex.Types.Data.DbType.String,
                    pattern.Replace("[", "[[]").Replace("_", "[_]").Replace("%", "[%]").Replace("?", "_").Replace("*", "%")));

                selAllDocumentsByPattern.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));

                reader = selAllDocumentsByPattern.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    document.ParentId = reader.GetInt32(0);
                    document.Id = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(4);
                    document.CreateTime = reader.GetDateTime(5);
                    document.ModifyTime = reader.GetDateTime(6);
                    document.ModifyUser = reader.GetString(7);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(8) ? null : reader.GetString(8));
                    document.DataSize = reader.GetInt32(9);
                    if (!reader.IsDBNull(10))
                    {
                        document.LockUser = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        document.LockTime = reader.GetDateTime(11);
                    }
                    document.VersionNumber = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    document.VersionDescription = reader.IsDBNull(13) ? string.Empty : reader.GetString(13);
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selAllDocumentsByPattern != null) selAllDocumentsByPattern.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// Pattern search limited to one parent, without thumbnails. Unlike GetDocuments(int), the
        /// parent id is read from column 0 of each row rather than copied from the argument. Three
        /// parameters are bound: name, userId and parentId.
        /// </summary>
        internal virtual List<Objects.CyraVexDocument> GetDocuments(string pattern, int parentId)
        {
            DbDataReader reader = null;
            DbCommand selDocumentsByPatternAndParentId = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                selDocumentsByPatternAndParentId = dbCommon.CreateCommand(SelectDocumentsByPatternAndParentId);

                selDocumentsByPatternAndParentId.Parameters.Add(dbCommon.CreateParameter("name", CyraVex.Types.Data.DbType.String,
                    pattern.Replace("[", "[[]").Replace("_", "[_]").Replace("%", "[%]").Replace("?", "_").Replace("*", "%")));
                selDocumentsByPatternAndParentId.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                selDocumentsByPatternAndParentId.Parameters.Add(dbCommon.CreateParameter("parentId", CyraVex.Types.Data.DbType.Int32, parentId));
                reader = selDocumentsByPatternAndParentId.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    document.ParentId = reader.GetInt32(0);
                    document.Id = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(4);
                    document.CreateTime = reader.GetDateTime(5);
                    document.ModifyTime = reader.GetDateTime(6);
                    document.ModifyUser = reader.GetString(7);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(8) ? null : reader.GetString(8));
                    document.DataSize = reader.GetInt32(9);
                    if (!reader.IsDBNull(10))
                    {
                        document.LockUser = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        document.LockTime = reader.GetDateTime(11);
                    }
                    document.VersionNumber = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    document.VersionDescription = reader.IsDBNull(13) ? string.Empty : reader.GetString(13);
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selDocumentsByPatternAndParentId != null) selDocumentsByPatternAndParentId.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// Fetches documents by a list of IdStr values in one query. The chosen SQL text must
        /// contain a {0} placeholder, which receives the parameter list. Column 0 is the Id and
        /// column 1 the ParentId, the reverse of the root and pattern readers. Row order and the
        /// handling of repeated values are left to the query.
        /// </summary>
        internal virtual List<Objects.CyraVexDocument> GetDocuments(string[] idStr, bool thumbnail)
        {
            DbDataReader reader = null;
            DbCommand selDocumentsByIdStr = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                // An empty array returns an empty list before any command is built; a null array
                // throws NullReferenceException on Length.
                if (idStr.Length == 0)
                {
                    return documents;
                }
                // One parameter name per value keeps the values themselves out of the SQL text.
                // Example: three values give @idStr0, @idStr1 and @idStr2, which the Join below
                // turns into "@idStr0,@idStr1,@idStr2".
                string[] paramName = new string[idStr.Length];
                for (int i = 0; i < idStr.Length; i++) 
                {
                    paramName[i] = "@idStr" + i;
                }
                string selDocumentsByIdStrStr =
                    thumbnail ?
                        SelectDocumentsByIdStr
                        : SelectDocumentsNoThumbnailByIdStr;
                // string.Format substitutes the joined names into {0}, so the query text may not
                // contain other unescaped braces, which Format would treat as further format
                // items.
                selDocumentsByIdStrStr =
                    string.Format(selDocumentsByIdStrStr, string.Join(",", paramName));
                selDocumentsByIdStr = dbCommon.CreateCommand(selDocumentsByIdStrStr);

                selDocumentsByIdStr.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                for (int i = 0; i < idStr.Length; i++)
                {
                    // Each value is bound under the name at the same index in paramName, so the
                    // two arrays must stay aligned for every value to reach its placeholder.
                    selDocumentsByIdStr.Parameters.Add(dbCommon.CreateParameter(paramName[i], CyraVex.Types.Data.DbType.String,
                        idStr[i]));
                }

                reader = selDocumentsByIdStr.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    // Id is read before ParentId here, the reverse of GetDocuments(bool) and the
                    // pattern searches.
                    document.Id = reader.GetInt32(0);
                    document.ParentId = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(4);
                    document.CreateTime = reader.GetDateTime(5);
                    document.ModifyTime = reader.GetDateTime(6);
                    document.ModifyUser = reader.GetString(7);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(8) ? null : reader.GetString(8));
                    document.DataSize = reader.GetInt32(9);
                    if (!reader.IsDBNull(10))
                    {
                        document.LockUser = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        document.LockTime = reader.GetDateTime(11);
                    }
                    document.VersionNumber = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    document.VersionDescription = reader.IsDBNull(13) ? string.Empty : reader.GetString(13);
                    if (thumbnail)
                    {
                        Byte[] data = null;

                        if (!reader.IsDBNull(14))
                        {
                            long blobLength = reader.GetBytes(14, 0, null, 0, Int32.MaxValue);
                            if (blobLength > 0)
                            {
                                data = new Byte[blobLength];
                                reader.GetBytes(14, 0, data, 0, data.Length);
                            }
                        }
                        document.Thumbnail = data;
                    }
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selDocumentsByIdStr != null) selDocumentsByIdStr.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// Returns the documents yielded by the dependent-documents query for one IdStr, bound as
        /// document2IdStr. The layout is ParentId then Id, with no thumbnail read, and no rows
        /// gives an empty list.
        /// </summary>
        internal virtual List<Objects.CyraVexDocument> GetDependentDocuments(string idStr)
        {
            DbDataReader reader = null;
            DbCommand selDependentDocumentsByDocument2IdStr = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                selDependentDocumentsByDocument2IdStr = dbCommon.CreateCommand(SelectDependentDocumentsNoThumbnailByIdStr);

                selDependentDocumentsByDocument2IdStr.Parameters.Add(dbCommon.CreateParameter("document2IdStr", CyraVex.Types.Data.DbType.String, idStr));
                selDependentDocumentsByDocument2IdStr.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));

                reader = selDependentDocumentsByDocument2IdStr.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    document.ParentId = reader.GetInt32(0);
                    document.Id = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(4);
                    document.CreateTime = reader.GetDateTime(5);
                    document.ModifyTime = reader.GetDateTime(6);
                    document.ModifyUser = reader.GetString(7);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(8) ? null : reader.GetString(8));
                    document.DataSize = reader.GetInt32(9);
                    if (!reader.IsDBNull(10))
                    {
                        document.LockUser = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        document.LockTime = reader.GetDateTime(11);
                    }
                    document.VersionNumber = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    document.VersionDescription = reader.IsDBNull(13) ? string.Empty : reader.GetString(13);
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selDependentDocumentsByDocument2IdStr != null) selDependentDocumentsByDocument2IdStr.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// Builds a map from folder Id to folder for the current user. Type is set to Folder rather
        /// than read, and only seven columns are read, so Parameters, DataSize, lock and version
        /// fields keep their defaults.
        /// </summary>
        internal virtual Dictionary<Int32, Objects.CyraVexDocument> GetFolders()
        {
            DbDataReader reader = null;
            DbCommand selFolders = null;
            try
            {
                Dictionary<Int32, Objects.CyraVexDocument> documents = new Dictionary<Int32, Objects.CyraVexDocument>();

                selFolders = dbCommon.CreateCommand(SelectFoldersNoThumbnail);

                selFolders.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                reader = selFolders.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    document.Type = Objects.CyraVexDocument.DocumentType.Folder;
                    document.ParentId = reader.GetInt32(0);
                    document.Id = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.CreateTime = reader.GetDateTime(4);
                    document.ModifyTime = reader.GetDateTime(5);
                    document.ModifyUser = reader.GetString(6);
                    // Indexer assignment rather than Add, so a repeated Id keeps the later row
                    // instead of throwing.
                    documents[document.Id] = document;
                }
                return documents;
            }
            finally
            {
                if (selFolders != null) selFolders.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// Moves a document under a new parent after checking rights. The rights byte from
        /// SelectDocumentRightsByIdWithDefault is treated as bit flags: 1 for read and 2 for write.
        /// The document needs both, while the new parent needs write. A zero id on either side
        /// skips that side's check, and the update runs whenever no check throws.
        /// </summary>
        internal virtual void DocumentMove(Int32 documentId, Int32 newParentId)
        {
            DbDataReader reader = null;
            try
            {
                // Zero bypasses the rights lookup for the document, and the update below still
                // runs with documentId 0.
                if (documentId != 0)
                {
                    DbCommand selDocumentRightsByIdWithDefault = dbCommon.CreateCommand(SelectDocumentRightsByIdWithDefault);
                    selDocumentRightsByIdWithDefault.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                    selDocumentRightsByIdWithDefault.Parameters.Add(dbCommon.CreateParameter("documentId", CyraVex.Types.Data.DbType.Int32, documentId));
                    reader = selDocumentRightsByIdWithDefault.ExecuteReader();
                    // A missing rights row throws SystemException, distinct from the
                    // SecurityException used when a bit is absent.
                    if (reader.Read())
                    {
                        Byte effectiveRight = reader.GetByte(0);
                        // Write is tested before read, so a byte lacking both reports the write
                        // error. Example: 3 passes both tests, 2 fails on read, and 1 or 0 fails
                        // on write.
                        if ((effectiveRight & 2) == 0)
                        {
                            // 没有写权限
                            throw new System.Security.SecurityException("No effective rights to write document.");
                        }
                        if ((effectiveRight & 1) == 0)
                        {
                            // 没有读权限
                            throw new System.Security.SecurityException("No effective rights to read document.");
                        }
                    }
                    else
                    {
                        // 没有记录
                        throw new SystemException("No record found.");
                    }
                    // Closed before the next command executes, so the connection is not holding an
                    // open reader when the next query runs. The finally block covers paths that
                    // throw before this point.
                    reader.Close();
                }

                // The target parent needs only the write bit, and read is not checked. A zero
                // newParentId skips this lookup entirely.
                if (newParentId != 0)
                {
                    DbCommand selDocumentRightsByIdWithDefault = dbCommon.CreateCommand(SelectDocumentRightsByIdWithDefault);
                    selDocumentRightsByIdWithDefault.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                    selDocumentRightsByIdWithDefault.Parameters.Add(dbCommon.CreateParameter("documentId", CyraVex.Types.Data.DbType.Int32, newParentId));
                    reader = selDocumentRightsByIdWithDefault.ExecuteReader();
                    if (reader.Read())
                    {
                        Byte effectiveRight = reader.GetByte(0);
                        if ((effectiveRight & 2) == 0)
                        {
                            // 没有写权限
                            throw new System.Security.SecurityException("No effective rights to write document.");
                        }
                    }
                    else
                    {
                        // 没有记录
                        throw new SystemException("No record found.");
                    }
                    reader.Close();
                }

                // Runs only after both checks pass. It binds just documentId and parentId, with no
                // user id.
                DbCommand updDocumentMove = dbCommon.CreateCommand(UpdateDocumentMove);
                updDocumentMove.Parameters.Add(dbCommon.CreateParameter("documentId", Types.Data.DbType.String, documentId));
                updDocumentMove.Parameters.Add(dbCommon.CreateParameter("parentId", Types.Data.DbType.Int32, newParentId));
                updDocumentMove.ExecuteNonQuery();
            }
            finally
            {
                if (reader != null) { reader.Close(); }
            }

        }

        /// <summary>
        /// Changes a document's IdStr after confirming the write bit (2) in its rights byte. A
        /// documentId of 0 makes the whole method do nothing: neither the check nor the update
        /// runs. A missing rights row throws SystemException, and a missing write bit throws
        /// SecurityException.
        /// </summary>
        internal virtual void UpdateDocumentIdStr(Int32 documentId, string documentIdStr)
        {
            DbDataReader reader = null;
            try
            {
                if (documentId != 0)
                {
                    DbCommand selDocumentRightsByIdWithDefault = dbCommon.CreateCommand(SelectDocumentRightsByIdWithDefault);
                    selDocumentRightsByIdWithDefault.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                    selDocumentRightsByIdWithDefault.Parameters.Add(dbCommon.CreateParameter("documentId", CyraVex.Types.Data.DbType.Int32, documentId));
                    reader = selDocumentRightsByIdWithDefault.ExecuteReader();
                    if (reader.Read())
                    {
                        Byte effectiveRight = reader.GetByte(0);
                        if ((effectiveRight & 2) == 0)
                        {
                            // 没有写权限
                            throw new System.Security.SecurityException("No effective rights to write document.");
                        }
                    }
                    else
                    {
                        // 没有记录
                        throw new SystemException("No record found.");
                    }
                    // Closed before the update executes on the same connection.
                    reader.Close();

                    DbCommand updDocumentMove = dbCommon.CreateCommand(UpdateDocumentIdStrById);
                    updDocumentMove.Parameters.Add(dbCommon.CreateParameter("documentId", CyraVex.Types.Data.DbType.Int32, documentId));
                    updDocumentMove.Parameters.Add(dbCommon.CreateParameter("documentIdStr", Types.Data.DbType.String, documentIdStr));
                    updDocumentMove.ExecuteNonQuery();
                }
            }
            finally
            {
                if (reader != null) { reader.Close(); }
            }

        }
        #region 文档内容与历史记录


        /// <summary>
        /// 获取文档对象
        /// </summary>
        /// <param name="IdStr"></param>
        /// <returns></returns>
        internal virtual Objects.CyraVexDocument GetDocumentWithContentAndMetaData(string IdStr)
        {
            // Resolves an IdStr to its numeric Id and delegates to the Id overload. This lookup
            // binds no user id, so user filtering happens only in the second step. An unknown
            // IdStr returns null.
            DbDataReader reader = null;
            try
            {
                DbCommand selDocumentById = dbCommon.CreateCommand(SelectDocumentId);
                selDocumentById.Parameters.Add(dbCommon.CreateParameter("documentIdStr", DbType.String, IdStr));
                reader = selDocumentById.ExecuteReader();
                if (reader.Read())
                {
                    int Id = reader.GetInt32(0);
                    // Closed before the delegated call because that call opens its own readers
                    // through the same dbCommon.
                    reader.Close();
                    return GetDocumentWithContentAndMetaData(Id);
                }
                else
                {
                    return null;
                }
            }
            finally
            {
               
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// 获取包含内容的文档对象
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        internal virtual Objects.CyraVexDocument GetDocumentWithContentAndMetaData(int Id)
        {
            // Assembles a full document from five queries run in sequence: the document row with
            // thumbnail, the content blob, then relation, variable and group entries for MetaData.
            // Each reader is closed before the next query executes. It returns null if either the
            // document row or the content row is missing, so a null result does not say which one
            // was absent.
            Objects.CyraVexDocument document = null;
            DbDataReader reader = null;
            try
            {
                // This empty array is never used: data is set to null before either blob is read.
                Byte[] data = new Byte[0];
                DbCommand selDocumentById = dbCommon.CreateCommand(SelectDocumentById);
                selDocumentById.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
                selDocumentById.Parameters.Add(dbCommon.CreateParameter("id", DbType.Int32, Id));
                reader = selDocumentById.ExecuteReader();
                // Row layout equals GetDocument with thumbnail: ParentId in column 0 and the
                // thumbnail blob in column 13.
                if (reader.Read())
                {
                    document = new Objects.CyraVexDocument(connection);
                    document.Id = Id;
                    document.ParentId = reader.GetInt32(0);
                    document.IdStr = reader.GetString(1);
                    document.Name = reader.GetString(2);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(3);
                    document.CreateTime = reader.GetDateTime(4);
                    document.ModifyTime = reader.GetDateTime(5);
                    document.ModifyUser = reader.GetString(6);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(7) ? null : reader.GetString(7));
                    document.DataSize = reader.GetInt32(8);
                    if (!reader.IsDBNull(9))
                    {
                        document.LockUser = reader.GetString(9);
                    }
                    if (!reader.IsDBNull(10))
                    {
                        document.LockTime = reader.GetDateTime(10);
                    }
                    data = null;
                    document.VersionNumber = reader.IsDBNull(11) ? string.Empty : reader.GetString(11);
                    document.VersionDescription = reader.IsDBNull(12) ? string.Empty : reader.GetString(12);
                    if (!reader.IsDBNull(13))
                    {
                        long blobLength = reader.GetBytes(13, 0, null, 0, Int32.MaxValue);
                        if (blobLength > 0)
                        {
                            data = new Byte[blobLength];
                            reader.GetBytes(13, 0, data, 0, data.Length); ;
                        }
                    }
                    document.Thumbnail = data;
                }
                else
                {
                    // Returns before any content query; the finally block closes the reader.
                    return null;
                }
                reader.Close();

                //获取文档中间表
                DbCommand selDocumentContentById = dbCommon.CreateCommand(SelectDocumentContentById);
                // Content is looked up by document id alone, with no user id, relying on the first
                // query having applied the user filter.
                selDocumentContentById.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.Int32, Id));
                reader = selDocumentContentById.ExecuteReader();
                data = null;
                int ordinal = 0;
                if (reader.Read())
                {
                    // Only column 0 is read. A zero-length blob leaves Content null rather than an
                    // empty array.
                    long blobLength = reader.GetBytes(ordinal, 0, null, 0, Int32.MaxValue);
                    if (blobLength > 0)
                    {
                        data = new Byte[blobLength];
                        reader.GetBytes(ordinal, 0, data, 0, data.Length);
                    }

                }
                else
                {
                    // A document row without a content row yields null for the whole call,
                    // discarding the document already read.
                    return null;
                }
                document.Content = data;
                reader.Close();

                //获取关系
                DbCommand selDocumentRelationByDocumentId = dbCommon.CreateCommand(SelectDocumentRelationByDocumentId);
                selDocumentRelationByDocumentId.Parameters.Add(dbCommon.CreateParameter("document1Id"
                    , DbType.Int32, document.Id));
                reader = selDocumentRelationByDocumentId.ExecuteReader();
                while (reader.Read())
                {
                    // Each key is the string in column 0. The byte in column 1 is widened to int
                    // and cast to the relation enum, and a later row with the same key overwrites
                    // the earlier value.
                    document.MetaData.DocumentRelations[reader.GetString(0)] = (Objects.CyraVexDocument.DocumentMetaData.DocumentRelationType)(int)reader.GetByte(1);
                }
                reader.Close();

                //获取变量
                DbCommand selDocumentVariableByDocumentId = dbCommon.CreateCommand(SelectDocumentVariableByDocumentId);
                selDocumentVariableByDocumentId.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.Int32, document.Id));
                reader = selDocumentVariableByDocumentId.ExecuteReader();
                while (reader.Read())
                {
                    // Same key-and-byte mapping into VariableRelations, read from the variable
                    // query.
                    document.MetaData.VariableRelations[reader.GetString(0)] = (Objects.CyraVexDocument.DocumentMetaData.VariableRelationType)(int)reader.GetByte(1);
                }
                reader.Close();

                //获取组
                DbCommand selDocumentGroupByDocumentId = dbCommon.CreateCommand(SelectDocumentGroupByDocumentId);
                selDocumentGroupByDocumentId.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.Int32, document.Id));
                reader = selDocumentGroupByDocumentId.ExecuteReader();
                while (reader.Read())
                {
                    // Group entries fill GroupRelations the same way. This reader is still open at
                    // return and is closed by the finally block.
                    document.MetaData.GroupRelations[reader.GetString(0)] = (Objects.CyraVexDocument.DocumentMetaData.GroupRelationType)(int)reader.GetByte(1);
                }
                return document;
            }
            finally
            {
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// 取得所有文档
        /// </summary>
        /// <param name="documentType"></param>
        /// <returns></returns>
        internal virtual List<Objects.CyraVexDocument> GetAllDocumentsNoTumbnail(int documentType)
        {
            // Lists every document of one type code for the current user. These rows have no lock
            // columns: version number and description sit in columns 10 and 11. LockUser, LockTime
            // and Thumbnail are therefore never set.
            DbDataReader reader = null;
            DbCommand selAllDocumentsByType = null;
            try
            {
                List<Objects.CyraVexDocument> documents = new List<Objects.CyraVexDocument>();

                selAllDocumentsByType =
                    dbCommon.CreateCommand(SelectAllDocumentsNoThumbnailByType);

                // documentType is passed as a plain int; the query decides how it is matched
                // against stored type codes.
                selAllDocumentsByType.Parameters.Add(dbCommon.CreateParameter("documentType",
                    CyraVex.Types.Data.DbType.Int32, documentType));
                selAllDocumentsByType.Parameters.Add(dbCommon.CreateParameter("userId", CyraVex.Types.Data.DbType.Int32, connection.UserInfo.Id));
                reader = selAllDocumentsByType.ExecuteReader();
                while (reader.Read())
                {
                    Objects.CyraVexDocument document = new Objects.CyraVexDocument(connection);
                    document.ParentId = reader.GetInt32(0);
                    document.Id = reader.GetInt32(1);
                    document.IdStr = reader.GetString(2);
                    document.Name = reader.GetString(3);
                    document.Type = (Objects.CyraVexDocument.DocumentType)reader.GetInt32(4);
                    document.CreateTime = reader.GetDateTime(5);
                    document.ModifyTime = reader.GetDateTime(6);
                    document.ModifyUser = reader.GetString(7);
                    document.Parameters = new Objects.CyraVexDocument.DocumentParameters(reader.IsDBNull(8) ? null : reader.GetString(8));
                    document.DataSize = reader.GetInt32(9);
                    document.VersionNumber = reader.IsDBNull(10) ? string.Empty : reader.GetString(10);
                    document.VersionDescription = reader.IsDBNull(11) ? string.Empty : reader.GetString(11);
                    documents.Add(document);
                }
                return documents;
            }
            finally
            {
                if (selAllDocumentsByType != null) selAllDocumentsByType.Dispose();
                if (reader != null) { reader.Close(); }
            }
        }
        /// <summary>
        /// 根据保留数量清理历史记录
        /// </summary>
        /// <param name="leaveCount"></param>
        internal virtual void ClearDocumentHistory(int leaveCount)
        {
            // Runs the count-based history cleanup as one statement. Which entries remain for a
            // given leaveCount is defined by the SQL text, not here.
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(ClearDocumentHistoryByCountSQL);
                cmd.Parameters.Add(dbCommon.CreateParameter("leaveCount", CyraVex.Types.Data.DbType.Int32, leaveCount));
                // CommandTimeout is in seconds, so the statement may run up to ten minutes before
                // the provider aborts it.
                cmd.CommandTimeout = 600;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// 根据日期清理历史记录
        /// </summary>
        /// <param name="date"></param>
        internal virtual void ClearDocumentHistory(DateTime date)
        {
            // Date-based variant. The date is bound as modifyTime, and how it selects rows is left
            // to the SQL text.
            DbCommand cmd = null;
            try
            {
                cmd = dbCommon.CreateCommand(ClearDocumentHistoryByTimeSQL);
                cmd.Parameters.Add(dbCommon.CreateParameter("modifyTime", CyraVex.Types.Data.DbType.DateTime, date));
                // Same ten-minute limit as the count-based cleanup.
                cmd.CommandTimeout = 600;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        #endregion 文档内容与历史记录

        /// <summary>
        /// Closes and drops dbCommon, so a second call finds the field null and does nothing. Open
        /// must run again before any further query.
        /// </summary>
        internal virtual void Close()
        {
            if (dbCommon != null)
            {
                dbCommon.Close();
                dbCommon = null;
            }
        }
    }
}
