/*
 * Persists documents for the connection's user through provider-neutral commands. A factory picks
 * the database-specific subclass. Each internal entry point that takes no DbCommon gets one from
 * DbFactory, opens it, delegates to protected helpers that run query text inherited from
 * DbDocumentQuery, and closes it in a finally block. Rows carry a rights byte: bit 1 gates
 * reading, bit 2 writing content or adding under a parent, and bit 4 renaming or changing a
 * thumbnail. A missing bit throws SecurityException, which escapes the DbException handlers.
 * Results are 0, a DbCode constant, or the negated ErrorCode of a logged DbException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using CyraVex.Client;

using CyraVex.Types.Data;

using CyraVex.DB.Common;

using CyraVex.Log;

namespace CyraVex.Objects.DB
{
    /// <summary>
    /// Abstract base whose query text members (SelectDocuments, InsertDocument and the rest) come
    /// from DbDocumentQuery. Every step is virtual, so a provider subclass can replace one step and
    /// still reuse the others.
    /// </summary>
    internal abstract class DbDocument: DbDocumentQuery
    {
        /// <summary>
        /// Connection given at construction; helpers read UserInfo.Id and UserInfo.Name from it.
        /// Methods that take their own connection parameter hide this field for their factory call,
        /// but the protected helpers they invoke still use the field.
        /// </summary>
        protected CyraVexConnection connection;

        /// <summary>
        /// Chooses the provider subclass from the configured database type. Oracle and SqlCE get
        /// their own classes, and any other value falls to SqlDocument.
        /// </summary>
        internal static DbDocument CreateInstance(CyraVexConnection connection)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case ConfigurationInfo.DatabaseType.Oracle:
                    return new OracleDocument(connection);
                case ConfigurationInfo.DatabaseType.SqlCE:
                    return new SqlCEDocument(connection);
                default:
                    return new SqlDocument(connection);
            }
        }

        protected DbDocument(CyraVexConnection connection)
        {
            this.connection = connection;
        }

        #region Load

        /// <summary>
        /// Appends every row of the all-documents query to the caller's list without clearing it
        /// first, so existing entries stay. The connection is closed in finally even when the
        /// helper throws.
        /// </summary>
        internal virtual int Load(List<CyraVexDocument> documents, bool loadThumbnail)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int errorCode = LoadDocument(dbCommon, documents, loadThumbnail);
                if (errorCode != 0)return errorCode;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        /// <summary>
        /// Runs the thumbnail or no-thumbnail variant of the all-documents query and maps each row
        /// by fixed ordinal, so the query text and these indexes must change together. Rows read
        /// before a DbException stay in the list, and the negated error code is returned.
        /// </summary>
        protected virtual int LoadDocument(DbCommon dbCommon, List<CyraVexDocument> documents,
            bool loadThumbnail)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(loadThumbnail ?
                    SelectDocuments : SelectDocumentsNoThumbnail);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId",DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                {
                    CyraVexDocument document = new CyraVexDocument(connection);
                    // Column order: 0 parent id, 1 id, 2 IdStr, 3 name, 4 type, 5 create time, 6
                    // modify time, 7 modify user, 8 parameters, 9 data size, 10 and 11 lock user
                    // and time, 12 and 13 version number and description, 14 thumbnail.
                    document.ParentId = dbDataReader.GetInt32(0);
                    document.Id = dbDataReader.GetInt32(1);
                    document.IdStr = dbDataReader.GetString(2);
                    document.Name = dbDataReader.GetString(3);
                    // The integer is cast straight to DocumentType, so a value with no matching
                    // member still loads without error.
                    document.Type = (CyraVexDocument.DocumentType)dbDataReader.GetInt32(4);
                    document.CreateTime = dbDataReader.GetDateTime(5);
                    document.ModifyTime = dbDataReader.GetDateTime(6);
                    document.ModifyUser = dbDataReader.GetString(7);
                    // A NULL parameters column still produces a DocumentParameters object built
                    // from null, so Parameters is not left null here.
                    document.Parameters = new CyraVexDocument.DocumentParameters(
                        (!dbDataReader.IsDBNull(8)) ? dbDataReader.GetString(8) : null);
                    document.DataSize = dbDataReader.GetInt32(9);
                    // Lock columns are assigned only when not NULL, so an unlocked row keeps the
                    // defaults of a newly constructed CyraVexDocument.
                    if (!dbDataReader.IsDBNull(10)) document.LockUser = dbDataReader.GetString(10);
                    if (!dbDataReader.IsDBNull(11)) document.LockTime = dbDataReader.GetDateTime(11);
                    // NULL version fields become empty strings, matching SaveDocument, which
                    // writes empty strings rather than NULL for these columns.
                    document.VersionNumber = dbDataReader.IsDBNull(12) ? string.Empty : dbDataReader.GetString(12);
                    document.VersionDescription = dbDataReader.IsDBNull(13) ? string.Empty : dbDataReader.GetString(13);
                    if (loadThumbnail)
                    {
                        byte[] buffer = null;
                        if (!dbDataReader.IsDBNull(14))
                        {
                            // GetBytes with a null buffer returns the field length, which sizes
                            // the array before the second call copies the data. A NULL or
                            // zero-length column leaves Thumbnail null, so callers cannot tell the
                            // two apart.
                            long size = dbDataReader.GetBytes(14, 0, null, 0, int.MaxValue);
                            if (size > 0)
                            {
                                buffer = new byte[size];
                                dbDataReader.GetBytes(14, 0, buffer, 0, buffer.Length);
                            }
                        }
                        document.Thumbnail = buffer;
                    }
                    documents.Add(document);
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }
        #endregion Load

        #region Load Collection
        /// <summary>
        /// Same contract as the unfiltered Load, limited to rows that match the given parent IdStr
        /// and document name.
        /// </summary>
        internal virtual int Load(List<CyraVexDocument> documents,
           string parentIdStr, string documentName, bool loadThumbnail)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int errorCode = LoadDocument(dbCommon, documents, parentIdStr, documentName,
                    loadThumbnail);
                if (errorCode != 0) return errorCode;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        /// <summary>
        /// Uses the same column layout as the unfiltered LoadDocument, with parentIdStr,
        /// documentName and userId bound as parameters.
        /// </summary>
        protected virtual int LoadDocument(DbCommon dbCommon, List<CyraVexDocument> documents,
            string parentIdStr, string documentName, bool loadThumbnail)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(loadThumbnail ?
                    SelectDocumentsFromFolderByName : SelectDocumentsFromFolderByNameNoThumbnail);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("parentIdStr", DbType.STRING,
                    parentIdStr));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentName", DbType.STRING,
                    documentName));
                 dbCommand.Parameters.Add(dbCommon.CreateParameter("userId",DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                {
                    CyraVexDocument document = new CyraVexDocument(connection);
                    document.ParentId = dbDataReader.GetInt32(0);
                    document.Id = dbDataReader.GetInt32(1);
                    document.IdStr = dbDataReader.GetString(2);
                    document.Name = dbDataReader.GetString(3);
                    document.Type = (CyraVexDocument.DocumentType)dbDataReader.GetInt32(4);
                    document.CreateTime = dbDataReader.GetDateTime(5);
                    document.ModifyTime = dbDataReader.GetDateTime(6);
                    document.ModifyUser = dbDataReader.GetString(7);
                    document.Parameters = new CyraVexDocument.DocumentParameters(
                        (!dbDataReader.IsDBNull(8)) ? dbDataReader.GetString(8) : null);
                    document.DataSize = dbDataReader.GetInt32(9);
                    if (!dbDataReader.IsDBNull(10)) document.LockUser = dbDataReader.GetString(10);
                    if (!dbDataReader.IsDBNull(11)) document.LockTime = dbDataReader.GetDateTime(11);
                    document.VersionNumber = dbDataReader.IsDBNull(12) ? string.Empty : dbDataReader.GetString(12);
                    document.VersionDescription = dbDataReader.IsDBNull(13) ? string.Empty : dbDataReader.GetString(13);
                    if (loadThumbnail)
                    {
                        byte[] buffer = null;
                        if (!dbDataReader.IsDBNull(14))
                        {
                            long size = dbDataReader.GetBytes(14, 0, null, 0, int.MaxValue);
                            if (size > 0)
                            {
                                buffer = new byte[size];
                                dbDataReader.GetBytes(14, 0, buffer, 0, buffer.Length);
                            }
                        }
                        document.Thumbnail = buffer;
                    }
                    documents.Add(document);
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }
        #endregion Load Collection

        #region Load Document
        /// <summary>
        /// Loads one document by IdStr in up to three steps, each skipped when its flag is false,
        /// and the first non-zero code stops the sequence. LoadContent and LoadMetaData query by
        /// document.Id, which only LoadDocument with loadDefaultField sets. Without that flag, the
        /// caller must already have set Id.
        /// </summary>
        internal virtual int Load(CyraVexDocument document, string idStr, bool loadDefaultField,
            bool loadThumbnail, bool loadContent, bool loadMetaData)
        {
            // A null or empty idStr returns before any connection is opened.
            if(string.IsNullOrEmpty(idStr))return CyraVex.DB.DbCode.ERR_NO_IDSTR_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                if (loadDefaultField || loadThumbnail)
                {
                    int errorCode = LoadDocument(dbCommon, document, idStr, loadDefaultField, loadThumbnail);
                    if (errorCode != 0) return errorCode;
                }
                if (loadContent)
                {
                    int errorCode = LoadContent(dbCommon, document);
                    if (errorCode != 0) return errorCode;
                }
                if (loadMetaData)
                {
                    int errorCode = LoadMetaData(dbCommon, document);
                    if (errorCode != 0) return errorCode;
                }
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        protected virtual int LoadDocument(DbCommon dbCommon, CyraVexDocument document, string idStr,
            bool loadDefaultField, bool loadThumbnail)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                // Picks one of three variants: fields with thumbnail, thumbnail only, or fields
                // only. Both flags false never reaches here, because Load skips the call in that
                // case.
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(
                    (loadDefaultField && loadThumbnail) ? SelectDocumentByIdStr :
                    ((loadThumbnail) ? SelectDocumentThumbnailByIdStr : SelectDocumentNoThumbnailByIdStr));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, idStr));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                if (dbDataReader.Read())
                {
                    // The rights byte follows the other selected columns, so its position depends
                    // on the variant: 14 for fields with thumbnail, 13 for fields only, 1 for
                    // thumbnail only, and 0 when neither. Example: fields only puts the fields at
                    // 0 to 12 and rights at 13.
                    int index = (loadThumbnail ?
                        (loadDefaultField ? 14 : 1) :
                        (loadDefaultField ? 13 : 0));
                    // A clear bit 1 means no read right. The SecurityException is not a
                    // DbException, so it leaves this method and Load unhandled, after the finally
                    // blocks close the reader and connection.
                    if ((dbDataReader.GetByte(index) & 1) == 0)
                    {
                        throw new System.Security.SecurityException(
                            "No effective rights to read document.");
                    }
                    // IdStr comes from the argument because these queries do not return it. That
                    // shifts every field ordinal down by one compared with the list queries.
                    document.IdStr = idStr;
                    if (loadDefaultField)
                    {
                        document.ParentId = dbDataReader.GetInt32(0);
                        document.Id = dbDataReader.GetInt32(1);
                        document.Name = dbDataReader.GetString(2);
                        document.Type = (CyraVexDocument.DocumentType)dbDataReader.GetInt32(3);
                        document.CreateTime = dbDataReader.GetDateTime(4);
                        document.ModifyTime = dbDataReader.GetDateTime(5);
                        document.ModifyUser = dbDataReader.GetString(6);
                        document.Parameters = new CyraVexDocument.DocumentParameters(
                            (!dbDataReader.IsDBNull(7)) ? dbDataReader.GetString(7) : null);
                        document.DataSize = dbDataReader.GetInt32(8);
                        if (!dbDataReader.IsDBNull(9)) document.LockUser = dbDataReader.GetString(9);
                        if (!dbDataReader.IsDBNull(10)) document.LockTime = dbDataReader.GetDateTime(10);
                        document.VersionNumber = dbDataReader.IsDBNull(11) ? string.Empty : dbDataReader.GetString(11);
                        document.VersionDescription = dbDataReader.IsDBNull(12) ? string.Empty : dbDataReader.GetString(12);
                    }
                    if (loadThumbnail)
                    {
                        byte[] buffer = null;
                        // The thumbnail sits right after the 13 field columns when they are
                        // selected, otherwise first.
                        int thumbnailIndex = loadDefaultField ? 13 : 0;
                        if (!dbDataReader.IsDBNull(thumbnailIndex))
                        {
                            long size = dbDataReader.GetBytes(thumbnailIndex, 0, null, 0, int.MaxValue);
                            if (size > 0)
                            {
                                buffer = new byte[size];
                                dbDataReader.GetBytes(thumbnailIndex, 0, buffer, 0, buffer.Length);
                            }
                        }
                        document.Thumbnail = buffer;
                    }
                }
                else
                {
                    // No matching row returns ERR_NO_RECORD_FOUND and leaves the document
                    // unchanged.
                    return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }

        /// <summary>
        /// Reads the content blob (column 0) and the rights byte (column 1) for document.Id.
        /// Content is reset to null when no row comes back or the blob is empty, so an earlier
        /// value is not kept.
        /// </summary>
        protected virtual int LoadContent(DbCommon dbCommon, CyraVexDocument document)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(SelectDocumentContentByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                byte[] buffer = null;
                if (dbDataReader.Read())
                {
                    // Reading content needs the same read bit as the document fields.
                    if ((dbDataReader.GetByte(1) & 1) == 0)
                    {
                        throw new System.Security.SecurityException(
                            "No effective rights to read document content.");
                    }
                    int contentIndex = 0;
                    long size = dbDataReader.GetBytes(contentIndex, 0, null, 0, int.MaxValue);
                    if (size > 0)
                    {
                        buffer = new byte[size];
                        dbDataReader.GetBytes(contentIndex, 0, buffer, 0, buffer.Length);
                    }
                }
                document.Content = buffer;
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader!=null)  dbDataReader.Close();
            }
            return 0;
        }

        /// <summary>
        /// Replaces MetaData with a new empty object before querying, then fills its document,
        /// variable and group maps from three queries keyed by document.Id. Entries are stored by
        /// indexer, so a repeated key keeps the last value, and a failure midway leaves the maps
        /// partly filled.
        /// </summary>
        protected virtual int LoadMetaData(DbCommon dbCommon, CyraVexDocument document)
        {
            document.MetaData = new CyraVexDocument.DocumentMetaData();
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                System.Data.Common.DbCommand dbCommand;

                dbCommand = dbCommon.CreateCommand(SelectDocumentRelationByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("document1Id", DbType.INTEGER, document.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                    document.MetaData.DocumentRelations[dbDataReader.GetString(0)] =
                        (CyraVexDocument.DocumentMetaData.DocumentRelationType)dbDataReader.GetByte(1);
                // Each reader is closed before the next command runs on the same connection; the
                // last one is closed by the finally block.
                dbDataReader.Close();

                dbCommand = dbCommon.CreateCommand(SelectDocumentVariableByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                    document.MetaData.VariableRelations[dbDataReader.GetString(0)] =
                        (CyraVexDocument.DocumentMetaData.VariableRelationType)dbDataReader.GetByte(1);
                dbDataReader.Close();

                dbCommand = dbCommon.CreateCommand(SelectDocumentGroupByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                    document.MetaData.GroupRelations[dbDataReader.GetString(0)] =
                        (CyraVexDocument.DocumentMetaData.GroupRelationType)dbDataReader.GetByte(1);
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }
        #endregion Load Document

        #region Save
        /// <summary>
        /// Writes the document row and, in the same transaction, its content; metadata follows
        /// afterwards. ModifyTime and ModifyUser are stamped on the object before the connection
        /// opens, so they change even when the save fails.
        /// </summary>
        internal virtual int Save(CyraVexConnection connection, CyraVexDocument document,
            bool saveThumbnail, bool saveContent, bool saveMetaData)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            bool isTransactionCompleted = false;
            try
            {
                document.ModifyTime = DateTime.Now;
                document.ModifyUser = connection.UserInfo.Name;
                dbCommon.Open();
                // Any return or exception before the commit flag is set lets the finally block
                // roll back both the document row and its content.
                dbCommon.BeginTransaction();
                int errorCode = SaveDocument(dbCommon, document, saveThumbnail, saveContent, saveMetaData);
                if (errorCode != 0) return errorCode;
                if (saveContent)
                {
                    errorCode = SaveContent(dbCommon, document);
                    if (errorCode != 0) return errorCode;
                }
                // The commit covers only SaveDocument and SaveContent. SaveMetaData runs after it,
                // so a metadata error is returned with the saved document left in place.
                dbCommon.CommitTransaction();
                isTransactionCompleted = true;
                if (saveMetaData)
                {
                    errorCode = SaveMetaData(dbCommon, document);
                    if (errorCode != 0) return errorCode;
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                // Rollback runs whenever the commit was not reached, including after a
                // SecurityException thrown by a helper.
                if (!isTransactionCompleted)
                {
                    dbCommon.RollbackTransaction();
                }
                dbCommon.Close();
            }
            return 0;
        }

        /// <summary>
        /// Decides between update and insert and checks rights before building one shared parameter
        /// set. An existing row is looked up first by IdStr, then by Id. Only when neither matches
        /// is the document added under ParentId.
        /// </summary>
        protected virtual int SaveDocument(DbCommon dbCommon, CyraVexDocument document,
            bool saveThumbnail, bool saveContent, bool saveMetaData)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            System.Data.Common.DbCommand dbCommand = null;
            try
            {
                bool isAdd = true;
                // The IdStr lookup returns id (0), name (1) and rights (2). A match switches to
                // update and copies the stored Id onto the document.
                if (document.IdStr != null)
                {
                    dbCommand = dbCommon.CreateCommand(SelectDocumentIdNameByIdStr);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                        connection.UserInfo.Id));
                    dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.Read())
                    {
                        int rights = dbDataReader.GetByte(2);
                        // Writing content needs bit 2; a thumbnail or a changed name needs bit 4.
                        // Example: rights 3 with saveContent and an unchanged name passes, but the
                        // same rights with a new name throws.
                        if (saveContent && ((rights & 2) == 0))
                        {
                            throw new System.Security.SecurityException(
                                "No effective rights to write document.");
                        }
                        if (saveThumbnail || (document.Name != dbDataReader.GetString(1)))
                        {
                            if ((rights & 4) == 0)
                            {
                                throw new System.Security.SecurityException(
                                    "No effective rights to modify document.");
                            }
                        }
                        isAdd = false;
                        document.Id = dbDataReader.GetInt32(0);
                    }
                    dbDataReader.Close();
                }
                // When IdStr is null or unmatched, the document is tried by numeric Id; here the
                // name is column 0 and rights column 1.
                if (isAdd)
                {
                    dbCommand = dbCommon.CreateCommand(SelectDocumentNameById);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("id", DbType.INTEGER, document.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                        connection.UserInfo.Id));
                    dbDataReader = dbCommand.ExecuteReader();

                    if (dbDataReader.Read())
                    {
                        int rights = dbDataReader.GetByte(1);
                        if (saveContent && ((rights & 2) == 0))
                        {
                            throw new System.Security.SecurityException(
                                "No effective rights to write document.");
                        }
                        if (saveThumbnail || (document.Name != dbDataReader.GetString(0)))
                        {
                            if ((rights & 4) == 0)
                            {
                                throw new System.Security.SecurityException(
                                    "No effective rights to modify document.");
                            }
                        }
                        isAdd = false;
                    }
                    dbDataReader.Close();
                    if (!isAdd)
                    {
                        // A match by Id fetches the stored IdStr, so the UPDATE below, which is
                        // keyed by IdStr, targets the row found by Id.
                        dbCommand = dbCommon.CreateCommand(SelectDocumentIdIdStrFromIdentity);
                        dbCommand.Parameters.Add(dbCommon.CreateParameter("id", DbType.INTEGER, document.Id));
                        document.IdStr = (string)dbCommand.ExecuteScalar();
                    }
                }
                // A new document needs write rights (bit 2) on its parent, read from column 0 of
                // the parent's row. A missing parent returns ERR_NO_RECORD_FOUND, and the finally
                // block closes the open reader.
                if (isAdd)
                {
                    dbCommand = dbCommon.CreateCommand(SelectDocumentById);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("id", DbType.INTEGER, document.ParentId));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                        connection.UserInfo.Id));
                    dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.Read())
                    {
                        if ((dbDataReader.GetByte(0) & 2) == 0)
                        {
                            throw new System.Security.SecurityException(
                                "No effective rights to write document.");
                        }
                    }
                    else
                    {
                        return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                    }
                    dbDataReader.Close();
                }
                // The command is created with empty text so its parameter list can be filled once
                // and shared. CommandText is set only after the insert or update decision.
                dbCommand = dbCommon.CreateCommand(string.Empty);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("parentId", DbType.INTEGER, document.ParentId));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("name", DbType.STRING, document.Name));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("type", DbType.INTEGER, (int)document.Type));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("createTime", DbType.DATETIME, document.CreateTime));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("modifyTime", DbType.DATETIME, document.ModifyTime));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("modifyUser", DbType.STRING, document.ModifyUser));
                // A null Parameters object, or a ToString result of null, is sent as DBNull.
                dbCommand.Parameters.Add(dbCommon.CreateParameter("parameters", DbType.TEXT,
                    (document.Parameters != null) ? (object)document.Parameters.ToString() ?? DBNull.Value : DBNull.Value));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("dataSize", DbType.INTEGER,
                    document.DataSize));
                // Null or empty version values are stored as empty strings, never NULL.
                dbCommand.Parameters.Add(dbCommon.CreateParameter("versionNumber", DbType.STRING,
                    string.IsNullOrEmpty(document.VersionNumber)?string.Empty:document.VersionNumber));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("versionDescription", DbType.STRING,
                    string.IsNullOrEmpty(document.VersionDescription)?string.Empty:document.VersionDescription));
                // The thumbnail parameter is added only for the thumbnail-writing statements; a
                // null Thumbnail clears the column with DBNull.
                if (saveThumbnail)
                {
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("thumbnail", DbType.IMAGE,
                        (document.Thumbnail != null) ? (object)document.Thumbnail : DBNull.Value));
                }
                if (isAdd)
                {
                    // The insert returns the new identity through the output parameter named id,
                    // which is read back after execution.
                    dbCommand.Parameters.Add(dbCommon.CreateOutputParameter("id", DbType.INTEGER));
                    dbCommand.CommandText = saveThumbnail ? InsertDocument : InsertDocumentNoThumbnail;
                }
                else
                {
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));
                    dbCommand.CommandText = saveThumbnail ? UpdateDocumentByIdStr : UpdateDocumentNoThumbnailByIdStr;
                }
                dbCommand.ExecuteNonQuery();
                // After an insert, the object receives its new Id and the IdStr stored for it.
                // Rights rows are then created using the new id and the parent id.
                if (isAdd)
                {
                    document.Id = Convert.ToInt32(dbCommon.GetParameter(dbCommand.Parameters, "id"));

                    dbCommand = dbCommon.CreateCommand(SelectDocumentIdIdStrFromIdentity);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("id", DbType.INTEGER, document.Id));
                    document.IdStr = (string)dbCommand.ExecuteScalar();

                    dbCommand = dbCommon.CreateCommand(InsertDocumentRightsFromParent);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("document1Id", DbType.INTEGER, document.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("document2Id", DbType.INTEGER, document.ParentId));
                    dbCommand.ExecuteNonQuery();
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }


        /// <summary>
        /// Keeps the content row in step with document.Content: inserts or updates when content is
        /// present, deletes an existing row when it is null, and does nothing when both are absent.
        /// Id 0 skips the existence check and treats the content as new.
        /// </summary>
        protected virtual int SaveContent(DbCommon dbCommon, CyraVexDocument document)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            System.Data.Common.DbCommand dbCommand = null;
            try
            {
                bool isAdd = true;
                if (document.Id != 0)
                {
                    dbCommand = dbCommon.CreateCommand(SelectDocumentContentIdByDocumentId);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                    dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.Read())
                    {
                        isAdd = false;
                    }
                    dbDataReader.Close();
                }
                if (document.Content != null)
                {

                    if (isAdd)
                    {
                        dbCommand = dbCommon.CreateCommand(InsertDocumentContent);
                    }
                    else
                    {
                        dbCommand = dbCommon.CreateCommand(UpdateDocumentContentByDocumentId);
                    }
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("content", DbType.IMAGE,
                        (document.Content != null) ? (object)document.Content : DBNull.Value));
                    dbCommand.ExecuteNonQuery();
                }
                else if(!isAdd)
                {
                    dbCommand = dbCommon.CreateCommand(DeleteDocumentContentByDocumentId);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                    dbCommand.ExecuteNonQuery();
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }


        /// <summary>
        /// Replaces each of the three relation sets by deleting all rows for document.Id and
        /// inserting one row per dictionary entry, so an empty dictionary clears that set. MetaData
        /// must be non-null before this is called.
        /// </summary>
        protected virtual int SaveMetaData(DbCommon dbCommon, CyraVexDocument document)
        {
            try
            {
                System.Data.Common.DbCommand dbCommand;

                dbCommand = dbCommon.CreateCommand(DeleteDocumentRelationByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("document1Id", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();
                foreach (KeyValuePair<string, CyraVexDocument.DocumentMetaData.DocumentRelationType> relation in document.MetaData.DocumentRelations)
                {
                    dbCommand = dbCommon.CreateCommand(InsertDocumentRelation);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("document1Id", DbType.INTEGER, document.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("document2IdStr", DbType.STRING, relation.Key));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("relationType", DbType.BYTE, (byte)relation.Value));
                    dbCommand.ExecuteNonQuery();
                }

                dbCommand = dbCommon.CreateCommand(DeleteDocumentVariableByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();
                foreach (KeyValuePair<string, CyraVexDocument.DocumentMetaData.VariableRelationType> relation in document.MetaData.VariableRelations)
                {
                    dbCommand = dbCommon.CreateCommand(InsertDocumentVariable);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("variableIdStr", DbType.STRING,
                        relation.Key));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("relationType", DbType.BYTE,
                        (int)relation.Value));
                    dbCommand.ExecuteNonQuery();
                }

                dbCommand = dbCommon.CreateCommand(DeleteDocumentGroupByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();
                foreach (KeyValuePair<string, CyraVexDocument.DocumentMetaData.GroupRelationType> relation in document.MetaData.GroupRelations)
                {
                    dbCommand = dbCommon.CreateCommand(InsertDocumentGroup);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("groupIdStr", DbType.STRING,
                        relation.Key));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("relationType", DbType.BYTE,
                        (int)relation.Value));
                    dbCommand.ExecuteNonQuery();
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            return 0;
        }
        #endregion Save

        #region Delete
        /// <summary>
        /// Requires an IdStr and removes metadata, content and then the document in one
        /// transaction. Order matters: DeleteMetaData checks rights and resolves document.Id from
        /// IdStr, and the two later steps delete by that Id.
        /// </summary>
        internal virtual int Delete(CyraVexConnection connection, CyraVexDocument document)
        {
            if (document.IdStr == null) return CyraVex.DB.DbCode.ERR_NO_IDSTR_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            bool isTransactionCompleted = false;
            try
            {
                dbCommon.Open();
                dbCommon.BeginTransaction();
                int errorCode = DeleteMetaData(dbCommon, document);
                if (errorCode != 0) return errorCode;
                errorCode = DeleteContent(dbCommon, document);
                if (errorCode != 0) return errorCode;
                errorCode = DeleteDocument(dbCommon, document);
                if (errorCode != 0) return errorCode;
                dbCommon.CommitTransaction();
                isTransactionCompleted = true;
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception); 
                return -exception.ErrorCode;
            }
            finally
            {
                if (!isTransactionCompleted)
                {
                    dbCommon.RollbackTransaction();
                }
                dbCommon.Close();
            }
            return 0;
        }

        /// <summary>
        /// With IdStr set, read, write and modify bits (1, 2, 4) must all be present: rights 7
        /// passes, 6 throws. The stored id is then copied to document.Id. Without IdStr, only the
        /// write bit on the row found by Id is checked. A missing row returns ERR_NO_RECORD_FOUND
        /// before anything is deleted.
        /// </summary>
        protected virtual int DeleteMetaData(DbCommon dbCommon, CyraVexDocument document)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                System.Data.Common.DbCommand dbCommand;
                if (document.IdStr != null)
                {
                    dbCommand = dbCommon.CreateCommand(SelectDocumentIdByIdStr);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                        connection.UserInfo.Id));
                    dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.Read())
                    {
                        int rights = dbDataReader.GetByte(1);
                        if (((rights & 1) == 0)
                            || ((rights & 2) == 0)
                            || ((rights & 4) == 0))
                        {
                            throw new System.Security.SecurityException(
                                "No effective rights to remove document.");
                        }
                        document.Id = dbDataReader.GetInt32(0);
                    }
                    else
                    {
                        return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                    }
                    dbDataReader.Close();
                }
                else
                {
                    dbCommand = dbCommon.CreateCommand(SelectDocumentById);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("id", DbType.INTEGER, document.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                        connection.UserInfo.Id));
                    dbDataReader = dbCommand.ExecuteReader();
                    if (dbDataReader.Read())
                    {
                       if ((dbDataReader.GetByte(0)
                            & 2) == 0)
                        {
                            throw new System.Security.SecurityException(
                                "No effective rights to remove document.");
                        }
                    }
                    else
                    {
                        return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                    }
                    dbDataReader.Close();
                }

                // Once rights are confirmed, the relation, variable and group rows for the id are
                // deleted.
                dbCommand = dbCommon.CreateCommand(DeleteDocumentRelationByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("document1Id", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();

                dbCommand = dbCommon.CreateCommand(DeleteDocumentVariableByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();

                dbCommand = dbCommon.CreateCommand(DeleteDocumentGroupByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }

        protected virtual int DeleteContent(DbCommon dbCommon, CyraVexDocument document)
        {
            try
            {
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(DeleteDocumentContentByDocumentId);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            return 0;
        }

        /// <summary>
        /// Rights rows are removed by numeric id before the document row is removed by IdStr.
        /// </summary>
        protected virtual int DeleteDocument(DbCommon dbCommon, CyraVexDocument document)
        {
            try
            {
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(DeleteDocumentRights);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbCommand.ExecuteNonQuery();

                dbCommand = dbCommon.CreateCommand(DeleteDocumentByIdStr);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));
                dbCommand.ExecuteNonQuery();
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            return 0;
        }
        #endregion Delete

        #region Lock UnLock

        /// <summary>
        /// Opens a connection and delegates to the protected Lock, which does the IdStr check
        /// itself.
        /// </summary>
        internal virtual int Lock(CyraVexDocument document)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int errorCode = Lock(dbCommon, document);
                if (errorCode != 0) return errorCode;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        /// <summary>
        /// Records the current user and time as lock holder through a single update by IdStr. Any
        /// count other than exactly one affected row returns ERR_NO_RECORD_FOUND and leaves the
        /// object's lock fields as they were. On success they receive the values that were sent.
        /// </summary>
        protected virtual int Lock(DbCommon dbCommon, CyraVexDocument document)
        {
            if (string.IsNullOrEmpty(document.IdStr)) return CyraVex.DB.DbCode.ERR_NO_IDSTR_DEFINED;
            try
            {
                DateTime date = DateTime.Now;
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(UpdateDocumentLockByIdStr);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("lockUser", DbType.STRING, connection.UserInfo.Name));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("lockTime", DbType.DATETIME, date));
                if (dbCommand.ExecuteNonQuery() != 1)
                {
                    return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                }
                document.LockUser = connection.UserInfo.Name;
                document.LockTime = date;
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            return 0;
        }
        /// <summary>
        /// Checks IdStr before opening the connection, unlike Lock, because the protected UnLock
        /// does not check it.
        /// </summary>
        internal virtual int UnLock(CyraVexDocument document)
        {
            if (string.IsNullOrEmpty(document.IdStr)) return CyraVex.DB.DbCode.ERR_NO_IDSTR_DEFINED;
            DbCommon dbCommon=DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int errorCode = UnLock(dbCommon, document);
                if (errorCode != 0) return errorCode;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }
        /// <summary>
        /// Clears the lock by sending DBNull for both lock columns through the update statement
        /// Lock uses. The object then gets null and DateTime.MinValue to match.
        /// </summary>
        protected virtual int UnLock(DbCommon dbCommon, CyraVexDocument document)
        {
            try
            {
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(UpdateDocumentLockByIdStr);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("lockUser", DbType.STRING, DBNull.Value));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("lockTime", DbType.DATETIME, DBNull.Value));
                if (dbCommand.ExecuteNonQuery() != 1)
                {
                    return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                }
                document.LockUser = null;
                document.LockTime = DateTime.MinValue;
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            return 0;
        }

        /// <summary>
        /// Refreshes the object's lock fields from the database without changing the stored lock.
        /// </summary>
        internal virtual int UpdateLock(CyraVexDocument document)
        {
            if (string.IsNullOrEmpty(document.IdStr)) return CyraVex.DB.DbCode.ERR_NO_IDSTR_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int errorCode = UpdateLock(dbCommon, document);
                if (errorCode != 0) return errorCode;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        /// <summary>
        /// Reads the lock user (0) and time (1); NULL maps to null and DateTime.MinValue, the same
        /// values UnLock sets. This overload is internal, so callers already holding an open
        /// DbCommon can use it.
        /// </summary>
        internal virtual int UpdateLock(DbCommon dbCommon, CyraVexDocument document)
        {
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(SelectDocumentLockByIdStr);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                if (dbDataReader.Read())
                {
                    document.LockUser = !dbDataReader.IsDBNull(0) ? dbDataReader.GetString(0) : null;
                    document.LockTime = !dbDataReader.IsDBNull(1) ? dbDataReader.GetDateTime(1) : DateTime.MinValue;
                }
                else
                {
                    return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
            }
            return 0;
        }

        #endregion Lock UnLock

        #region Root
        /// <summary>
        /// Creates a root in a transaction: insert with the given idStr and name, read back the
        /// identity and stored IdStr, then update the row so ParentId equals its own Id. That
        /// self-parent is what ends the upward walk in LoadPath. Access rows are added after the
        /// commit.
        /// </summary>
        internal virtual int CreateRoot(CyraVexConnection connection, CyraVexDocument document,
            string idStr, string name)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            bool isTransactionCompleted = false;
            System.Data.Common.DbDataReader dbDataReader = null;
            System.Data.Common.DbCommand dbCommand = null;
            try
            {
                document.ModifyTime = DateTime.Now;
                document.ModifyUser = connection.UserInfo.Name;
                dbCommon.Open();
                dbCommon.BeginTransaction();
                dbCommand = dbCommon.CreateCommand(InsertRootDocument);
                dbCommand.Parameters.Add(dbCommon.CreateOutputParameter("id", DbType.INTEGER));

                // The assignments inside the argument expressions also store idStr and name on the
                // document object.
                dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr = idStr));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("name", DbType.STRING, document.Name = name));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("type", DbType.INTEGER, (int)document.Type));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("createTime", DbType.DATETIME, document.CreateTime));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("modifyTime", DbType.DATETIME, document.ModifyTime));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("modifyUser", DbType.STRING, document.ModifyUser));

                dbCommand.ExecuteNonQuery();
                document.Id = Convert.ToInt32(dbCommon.GetParameter(dbCommand.Parameters, "id"));

                dbCommand = dbCommon.CreateCommand(SelectDocumentIdIdStrFromIdentity);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("id", DbType.INTEGER, document.Id));
                document.IdStr = (string)dbCommand.ExecuteScalar();
                 // A null IdStr throws a plain Exception, which is not caught here; the finally
                 // block rolls back and closes.
                 if (document.IdStr==null)
                {
                    throw new Exception("document identity failed");
                }
                dbCommand = dbCommon.CreateCommand(UpdateDocumentByIdStr);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.STRING, document.IdStr));

                // ParentId is set to the new Id in the same expression that binds it.
                dbCommand.Parameters.Add(dbCommon.CreateParameter("parentId", DbType.INTEGER, document.ParentId = document.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("name", DbType.STRING, document.Name));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("type", DbType.INTEGER, (int)document.Type));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("createTime", DbType.DATETIME, document.CreateTime));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("modifyTime", DbType.DATETIME, document.ModifyTime));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("modifyUser", DbType.STRING, document.ModifyUser));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("parameters", DbType.TEXT, DBNull.Value));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("dataSize", DbType.INTEGER, document.DataSize));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("thumbnail", DbType.IMAGE, DBNull.Value));
                dbCommand.ExecuteNonQuery();

                dbCommon.CommitTransaction();
                isTransactionCompleted = true;

                // These two statements run after the commit on the same connection. A failure is
                // logged and ignored, so the root stays created without these rows. Both put the
                // numeric user id and document id into the SQL text through string.Format.
                try
                {
                    dbCommon.CreateCommand(string.Format(
                        "INSERT INTO s_user_right (object_type_id, user_lid, object_id, rights, no_rights) VALUES (100002, {0}, {1}, 1, 0)"
                        , connection.UserInfo.Id, document.Id)).ExecuteNonQuery();
                    dbCommon.CreateCommand(string.Format(
                        "INSERT INTO DocumentRights SELECT id UserId, {1} DocumentId, 0 Rights FROM s_user WHERE id <> {0} AND type = 1"
                        , connection.UserInfo.Id, document.Id)).ExecuteNonQuery();
                }
                catch (Exception exception)
                {
                    Logger.Error(exception);
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;

            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
                if (!isTransactionCompleted)
                {
                    dbCommon.RollbackTransaction();
                }
                dbCommon.Close();
            }
            return 0;
        }
        #endregion Root

        #region Path
        /// <summary>
        /// Builds document.Path from the folders above the document, outermost first and without
        /// the document itself. Each step takes the row returned for the current id as the next
        /// node. The walk stops when a node is its own parent or no row comes back. Example:
        /// document 42 yields folder 7 with parent 1, and 7 yields folder 1 with parent 1, so Path
        /// ends as [1, 7].
        /// </summary>
        internal virtual int LoadPath(CyraVexConnection connection, CyraVexDocument document)
        {
            // An id of zero or less returns ERR_NO_ID_DEFINED before Path is touched.
            if (document.Id <= 0) return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                document.Path = new List<CyraVexDocument>();

                dbCommon.Open();
                CyraVexDocument innerDocument = document;
                // A root document, whose Id equals its ParentId, skips the loop and gets an empty
                // Path.
                while (innerDocument.Id != innerDocument.ParentId)
                {
                    System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(SelectParentFolderById);
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("id", DbType.INTEGER, innerDocument.Id));
                    dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                        connection.UserInfo.Id));
                    dbDataReader = dbCommand.ExecuteReader();
                    if (!dbDataReader.Read()) break;
                    innerDocument = new CyraVexDocument(connection);
                    innerDocument.Type = CyraVexDocument.DocumentType.Folder;
                    innerDocument.Id = dbDataReader.GetInt32(0);
                    innerDocument.ParentId = dbDataReader.GetInt32(1);
                    innerDocument.IdStr = dbDataReader.GetString(2);
                    innerDocument.Name = dbDataReader.GetString(3);
                    innerDocument.CreateTime = dbDataReader.GetDateTime(4);
                    innerDocument.ModifyTime = dbDataReader.GetDateTime(5);
                    innerDocument.ModifyUser = dbDataReader.GetString(6);
                    // Inserting at index 0 keeps the outermost folder first as the walk climbs.
                    document.Path.Insert(0,innerDocument);
                    // Closing here lets the next iteration open a new reader; after a break, the
                    // finally block closes the reader instead.
                    dbDataReader.Close();
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
                dbCommon.Close();
            }
            return 0;

        }

        #endregion Path
        #region RecoveryPoint
        /// <summary>
        /// Replaces document.History with one entry per row of the history query for document.Id,
        /// with NULL version fields mapped to empty strings. Only documentId is bound to this
        /// query.
        /// </summary>
        internal virtual int LoadHistory(CyraVexConnection connection, CyraVexDocument document)
        {
            if (document.Id <= 0) return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                document.History = new List<CyraVexDocument.DocumentHistory>();

                dbCommon.Open();
                
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(SelectDocumentHistory);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER, document.Id));
                dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                {
                    CyraVexDocument.DocumentHistory history = new CyraVexDocument.DocumentHistory();

                    history.Id = dbDataReader.GetInt32(0);
                    history.ModifyTime = dbDataReader.GetDateTime(1);
                    history.ModifyUser = dbDataReader.GetString(2);
                    history.VersionNumber = dbDataReader.IsDBNull(3) ? string.Empty :
                        dbDataReader.GetString(3);
                    history.VersionDescription = dbDataReader.IsDBNull(4) ? string.Empty :
                        dbDataReader.GetString(4);
                    document.History.Add(history);
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
                dbCommon.Close();
            }
            return 0;

        }

        /// <summary>
        /// Restores content from a history row by making its blob document.Content and writing it
        /// through Save with only saveContent set. Save opens its own connection and transaction
        /// and restamps ModifyTime and ModifyUser. A missing row or empty blob returns 0 with
        /// nothing saved. History is reset to an empty list in every case past the id check.
        /// </summary>
        internal virtual int RollbackHistory(CyraVexConnection connection, CyraVexDocument document,
           CyraVexDocument.DocumentHistory history)
        {
            if (document.Id <= 0) return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                byte[] content = null;
                document.History = new List<CyraVexDocument.DocumentHistory>();

                dbCommon.Open();

                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(SelectDocumentFromHistory);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("historyId", DbType.INTEGER, history.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER, 
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                if (dbDataReader.Read())
                {
                    if (!dbDataReader.IsDBNull(0))
                    {
                        long size = dbDataReader.GetBytes(0, 0, null, 0, int.MaxValue);
                        if (size > 0)
                        {
                            content = new byte[size];
                            dbDataReader.GetBytes(0, 0, content, 0, content.Length);
                        }
                    }
                }
                if (content != null)
                {
                    document.Content = content;
                    int errorCode = Save(connection, document, false, true, false);
                    if (errorCode != 0) return errorCode;
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
                dbCommon.Close();
            }
            return 0;

        }

        /// <summary>
        /// Turns the document object into an unsaved copy of a history row: its content is loaded,
        /// Id becomes 0, IdStr empty, and the name gains a suffix. Example: name Report and column
        /// 1 text 1.2 draft give Report-1.2 draft, then a space and column 2 formatted by
        /// DateTime.ToString. CRLF pairs in column 1 become spaces. A missing row or empty blob
        /// returns 0 and changes only History.
        /// </summary>
        internal virtual int GetRecoveryPoint(CyraVexConnection connection, CyraVexDocument document,
           CyraVexDocument.DocumentHistory history)
        {
            if (document.Id <= 0) return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            System.Data.Common.DbDataReader dbDataReader = null;
            try
            {
                byte[] content = null;
                document.History = new List<CyraVexDocument.DocumentHistory>();

                dbCommon.Open();

                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(SelectDocumentFromHistory);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("historyId", DbType.INTEGER, history.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("userId", DbType.INTEGER,
                    connection.UserInfo.Id));
                dbDataReader = dbCommand.ExecuteReader();
                if (dbDataReader.Read())
                {
                    if (!dbDataReader.IsDBNull(0))
                    {
                        long size = dbDataReader.GetBytes(0, 0, null, 0, int.MaxValue);
                        if (size > 0)
                        {
                            content = new byte[size];
                            dbDataReader.GetBytes(0, 0, content, 0, content.Length);
                            document.Content = content;
                            document.Id = 0;
                            document.IdStr = string.Empty;
                            document.Name += "-"
                                + dbDataReader.GetString(1).Replace("\r\n", " ")
                                + " "
                                + dbDataReader.GetDateTime(2).ToString();
                            return 0;
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Close();
                dbCommon.Close();
            }
            return 0;

        }

        /// <summary>
        /// Applies a non-empty version and description to the document, saves its fields through
        /// SaveDocument, then runs the recovery-point query with the user name, id and resulting
        /// version values. Empty arguments keep the document's existing values. No transaction is
        /// opened here.
        /// </summary>
        internal virtual int SetRecoveryPoint(CyraVexConnection connection, CyraVexDocument document,
            string version, string desc)
        {
            if (document.Id <= 0) return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                if (!string.IsNullOrEmpty(version))
                {
                    document.VersionNumber = version;
                }
                if (!string.IsNullOrEmpty(desc))
                {
                    document.VersionDescription = desc;
                }
                // With all flags false, an existing document needs the modify bit only when its
                // name differs from the stored one.
                SaveDocument(dbCommon, document, false, false, false);
                System.Data.Common.DbCommand dbCommand = dbCommon.CreateCommand(SetRecoveryPointQuery);
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentUser", DbType.STRING,
                    connection.UserInfo.Name));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentId", DbType.INTEGER,
                    document.Id));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentVersion", DbType.STRING,
                    document.VersionNumber));
                dbCommand.Parameters.Add(dbCommon.CreateParameter("documentDesc", DbType.STRING,
                    document.VersionDescription));
                dbCommand.ExecuteScalar();
            }
            catch (System.Data.Common.DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        #endregion RecoveryPoint
    }
}
