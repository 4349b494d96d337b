/*
 * Saves documents, and creates a root document, through SQL that uses bracket-quoted names,
 * @-parameters and SELECT @@IDENTITY to read back keys. SaveDocument works on the DbCommon it is
 * given and neither opens nor closes it. It finds an existing row by IdStr and then by Id,
 * checking the user's rights bits on that row, or for a new document on its parent. It then builds
 * one parameter set and runs either an update keyed by IdStr, or an insert that reads back the new
 * Id and IdStr and copies the parent's rights. CreateRoot inserts a root that is its own parent
 * inside a transaction and grants rights after committing.
 */
using System;
using System.Text;
using CyraVex.Types.Data;
using CyraVex.DB.Common;
using System.Data.Common;
using CyraVex.Log;
using CyraVex.Client;
using System.Security;

namespace CyraVex.Objects.DB
{
    class SqlCEDocument : SqlDocument
    {
        public SqlCEDocument(CyraVexConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Returns 0, ERR_NO_RECORD_FOUND when the parent is not found, or a negated ErrorCode. A
        /// SecurityException is not a DbException, so it leaves this method as an exception, while
        /// finally still closes the reader.
        /// </summary>
        protected override int SaveDocument(DbCommon dbCommon, CyraVexDocument document, bool saveThumbnail, bool saveContent, bool saveMetaData)
        {
            DbDataReader reader = null;
            DbCommand command = null;

            try
            {
                // Stays true until an existing row is found by IdStr or by Id. Once false, the
                // save becomes an update instead of an insert.
                bool requireDocumentCreation = true;

                if (document.IdStr != null)
                {
                    command = dbCommon.CreateCommand(SelectDocumentIdNameByIdStr);
                    command.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, document.IdStr));
                    command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
                    reader = command.ExecuteReader();

                    if (reader.Read())
                    {
                        // Column 2 holds the current user's effective rights on this document.
                        byte rights = reader.GetByte(2);
                        // Bit 2 of the rights gates content writes and bit 4 gates changes to the
                        // name or thumbnail. For example, rights 2 lets saveContent pass but
                        // throws when the name changes, while rights 6 allows both.
                        if (saveContent && (rights & 2) == 0)
                        {
                            throw new SecurityException("No effective rights to write document.");
                        }
                        // Renaming or saving a thumbnail needs the modify bit even when no content
                        // is saved.
                        if ((saveThumbnail || document.Name != reader.GetString(1)))
                        {
                            if ((rights & 4) == 0)
                            {
                                throw new SecurityException("No effective rights to modify document.");
                            }
                        }
                        requireDocumentCreation = false;
                        // The stored Id is taken so that later steps refer to the same row.
                        document.Id = reader.GetInt32(0);
                    }

                    reader.Close();
                }

                // This fallback lookup is by numeric Id when IdStr is null or not found. A match
                // means an update; the stored IdStr is then read so the update below finds the row.
                if (requireDocumentCreation)
                {
                    command = dbCommon.CreateCommand(SelectDocumentNameById);
                    command.Parameters.Add(dbCommon.CreateParameter("id", DbType.Int32, document.Id));
                    command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
                    reader = command.ExecuteReader();

                    if (reader.Read())
                    {
                        // This query returns no Id, so here the rights sit in column 1.
                        byte rights = reader.GetByte(1);
                        if (saveContent && (rights & 2) == 0)
                        {
                            throw new SecurityException("No effective rights to write document.");
                        }
                        if ((saveThumbnail || document.Name != reader.GetString(0)))
                        {
                            if ((rights & 4) == 0)
                            {
                                throw new SecurityException("No effective rights to modify document.");
                            }
                        }
                        requireDocumentCreation = false;
                    }

                    reader.Close();

                    if (!requireDocumentCreation)
                    {
                        command = dbCommon.CreateCommand(SelectDocumentIdIdStrFromIdentity);
                        command.Parameters.Add(dbCommon.CreateParameter("id", DbType.Int32, document.Id));
                        // The update statement is keyed by IdStr, so IdStr must be filled in for a
                        // document found only by Id.
                        document.IdStr = (string)command.ExecuteScalar();
                    }
                }


                if (requireDocumentCreation)
                {
                    command = dbCommon.CreateCommand(SelectDocumentById);
                    // For a new document, the rights check is made on its parent, looked up by
                    // ParentId.
                    command.Parameters.Add(dbCommon.CreateParameter("id", DbType.Int32, document.ParentId));
                    command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));
                    reader = command.ExecuteReader();

                    if (reader.Read())
                    {
                        // The parent's write bit (2) is required to create a child under it.
                        if ((reader.GetByte(0) & 2) == 0)
                        {
                            throw new SecurityException("No effective rights to write document.");
                        }
                    }
                    else
                    {
                        // When no row is found for the parent, the save ends without inserting,
                        // and finally closes the open reader.
                        return CyraVex.DB.DbCode.ERR_NO_RECORD_FOUND;
                    }

                    reader.Close();
                }


                // The command text stays empty until insert or update is chosen, so one parameter
                // list serves both statements.
                command = dbCommon.CreateCommand("");

                command.Parameters.Add(dbCommon.CreateParameter("parentId", DbType.Int32, document.ParentId));
                command.Parameters.Add(dbCommon.CreateParameter("name", DbType.String, document.Name));
                command.Parameters.Add(dbCommon.CreateParameter("type", DbType.Int32, (int)document.Type));
                command.Parameters.Add(dbCommon.CreateParameter("createTime", DbType.DateTime, document.CreateTime));
                command.Parameters.Add(dbCommon.CreateParameter("modifyTime", DbType.DateTime, document.ModifyTime));
                command.Parameters.Add(dbCommon.CreateParameter("modifyUser", DbType.String, document.ModifyUser));
                // A null Parameters object, or one whose ToString returns null, is stored as NULL.
                command.Parameters.Add(dbCommon.CreateParameter("parameters", DbType.Text, document.Parameters == null ? DBNull.Value : ((object)document.Parameters.ToString() ?? DBNull.Value)));
                command.Parameters.Add(dbCommon.CreateParameter("dataSize", DbType.Int32, document.DataSize));
                command.Parameters.Add(dbCommon.CreateParameter("VersionNumber", DbType.String, document.VersionNumber != null ? (object)document.VersionNumber : DBNull.Value));
                command.Parameters.Add(dbCommon.CreateParameter("VersionDescription", DbType.String, document.VersionDescription != null ? (object)document.VersionDescription : DBNull.Value));

                // The thumbnail parameter is added only when the thumbnail is saved, matching the
                // NoThumbnail statements that omit that column.
                if (saveThumbnail)
                {
                    command.Parameters.Add(dbCommon.CreateParameter("thumbnail", DbType.Binary, document.Thumbnail == null ? DBNull.Value : (object)document.Thumbnail));
                }

                if (requireDocumentCreation)
                {
                    command.CommandText = saveThumbnail ? InsertDocument : InsertDocumentNoThumbnail;
                    command.ExecuteNonQuery();

                    // @@IDENTITY gives the last identity value generated on this connection, so it
                    // must run right after the insert on the same DbCommon.
                    command = dbCommon.CreateCommand("SELECT @@IDENTITY");
                    object identity = command.ExecuteScalar();
                    document.Id = Convert.ToInt32(identity);

                    command = dbCommon.CreateCommand(SelectDocumentIdIdStrFromIdentity);
                    command.Parameters.Add(dbCommon.CreateParameter("id", DbType.Int32, document.Id));
                    // IdStr is read back from the stored row because the insert does not supply
                    // it.
                    document.IdStr = (string)command.ExecuteScalar();

                    // The new document gets copies of the rights rows of its parent, which is
                    // passed as document2Id.
                    command = dbCommon.CreateCommand(InsertDocumentRightsFromParent);
                    command.Parameters.Add(dbCommon.CreateParameter("document1Id", DbType.Int32, document.Id));
                    command.Parameters.Add(dbCommon.CreateParameter("document2Id", DbType.Int32, document.ParentId));
                    command.ExecuteNonQuery();
                }
                else
                {
                    // idStr is added last, and only for updates, which locate the row by it.
                    command.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, document.IdStr));
                    command.CommandText = saveThumbnail ? UpdateDocumentByIdStr : UpdateDocumentNoThumbnailByIdStr;
                    command.ExecuteNonQuery();
                }
            }
            catch (DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return 0;
        }

        /// <summary>
        /// Insert statement that includes the Thumbnail column, used when saveThumbnail is true.
        /// IdStr is not listed and is read back after the insert.
        /// </summary>
        internal override string InsertDocument
        {
            get
            {
                return
                    " INSERT INTO [Document]" +
                    " ([ParentId], [Name], [Type], [CreateTime], [ModifyTime], [ModifyUser], [Parameters], [DataSize], [Thumbnail], [VersionNumber], [VersionDescription])" +
                    " VALUES (@parentId, @name, @type, @createTime, @modifyTime, @modifyUser, @parameters, @dataSize, @thumbnail, @VersionNumber, @VersionDescription)";
            }
        }

        /// <summary>
        /// The same insert without Thumbnail, so it needs no thumbnail parameter.
        /// </summary>
        internal override string InsertDocumentNoThumbnail
        {
            get
            {
                return
                    " INSERT INTO [Document]" +
                    " ([ParentId], [Name], [Type], [CreateTime], [ModifyTime], [ModifyUser], [Parameters], [DataSize], [VersionNumber], [VersionDescription])" +
                    " VALUES (@parentId, @name, @type, @createTime, @modifyTime, @modifyUser, @parameters, @dataSize, @VersionNumber, @VersionDescription)";
            }
        }

        /// <summary>
        /// Creates a root document in one transaction: it inserts the row, reads back Id and IdStr,
        /// then updates ParentId to the document's own Id. After committing, it gives the current
        /// user a rights entry and gives every other s_user row of type 1 a DocumentRights row with
        /// rights 0. Failures in those grants are only logged and leave the result at 0.
        /// </summary>
        internal override int CreateRoot(CyraVexConnection connection, CyraVexDocument document, string idStr, string name)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            bool commitTransaction = false;
            DbDataReader reader = null;
            DbCommand command = null;
            try
            {
                // ModifyTime and ModifyUser are set on the document before the database is
                // touched.
                document.ModifyTime = DateTime.Now;
                document.ModifyUser = connection.UserInfo.Name;
                dbCommon.Open();
                dbCommon.BeginTransaction();

                command = dbCommon.CreateCommand("INSERT INTO [Document] ([IdStr], [Name], [Type], [CreateTime], [ModifyTime], [ModifyUser], [VersionNumber], [VersionDescription]) VALUES (@idStr, @name, @type, @createTime, @modifyTime, @modifyUser, @VersionNumber, @VersionDescription)");
                // The assignments inside the arguments also copy idStr and name onto the document.
                command.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, (document.IdStr = idStr)));
                command.Parameters.Add(dbCommon.CreateParameter("name", DbType.String, (document.Name = name)));
                command.Parameters.Add(dbCommon.CreateParameter("type", DbType.Int32, (int)document.Type));
                command.Parameters.Add(dbCommon.CreateParameter("createTime", DbType.DateTime, document.CreateTime));
                command.Parameters.Add(dbCommon.CreateParameter("modifyTime", DbType.DateTime, document.ModifyTime));
                command.Parameters.Add(dbCommon.CreateParameter("modifyUser", DbType.String, document.ModifyUser));
                command.Parameters.Add(dbCommon.CreateParameter("VersionNumber", DbType.String, document.VersionNumber));
                command.Parameters.Add(dbCommon.CreateParameter("VersionDescription", DbType.String, document.VersionDescription));
                command.ExecuteNonQuery();
                command = dbCommon.CreateCommand("SELECT @@IDENTITY");
                object identity = command.ExecuteScalar();
                document.Id = Convert.ToInt32(identity);

                command = dbCommon.CreateCommand(SelectDocumentIdIdStrFromIdentity);
                command.Parameters.Add(dbCommon.CreateParameter("id", DbType.Int32, document.Id));
                document.IdStr = (string)command.ExecuteScalar();

                // A missing IdStr throws a plain Exception. The catch below does not handle it,
                // but finally still rolls back and closes the connection.
                if (document.IdStr == null)
                {
                    throw new Exception("document identity failed");
                }

                command = dbCommon.CreateCommand(UpdateDocumentByIdStr);
                command.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, document.IdStr));
                // A root is its own parent: ParentId is set to the new Id on both the document
                // object and the stored row.
                command.Parameters.Add(dbCommon.CreateParameter("parentId", DbType.Int32, (document.ParentId = document.Id)));
                command.Parameters.Add(dbCommon.CreateParameter("name", DbType.String, document.Name));
                command.Parameters.Add(dbCommon.CreateParameter("type", DbType.Int32, (int)document.Type));
                command.Parameters.Add(dbCommon.CreateParameter("createTime", DbType.DateTime, document.CreateTime));
                command.Parameters.Add(dbCommon.CreateParameter("modifyTime", DbType.DateTime, document.ModifyTime));
                command.Parameters.Add(dbCommon.CreateParameter("modifyUser", DbType.String, document.ModifyUser));
                // Parameters and thumbnail are written as NULL for the root.
                command.Parameters.Add(dbCommon.CreateParameter("parameters", DbType.Text, DBNull.Value));
                command.Parameters.Add(dbCommon.CreateParameter("dataSize", DbType.Int32, document.DataSize));
                command.Parameters.Add(dbCommon.CreateParameter("thumbnail", DbType.Binary, DBNull.Value));
                command.Parameters.Add(dbCommon.CreateParameter("VersionNumber", DbType.String, document.VersionNumber));
                command.Parameters.Add(dbCommon.CreateParameter("VersionDescription", DbType.String, document.VersionDescription));
                command.ExecuteNonQuery();
                dbCommon.CommitTransaction();
                // Marks the transaction as committed so that finally does not roll it back.
                commitTransaction = true;

                // These grants run after the commit, outside the transaction, so a failure here
                // cannot undo the root.
                try
                {
                    dbCommon.CreateCommand(
                        String.Format("INSERT INTO s_user_right (object_type_id, user_lid, object_id, rights, no_rights)" +
                        " VALUES (100002, {0}, {1}, 1, 0)", connection.UserInfo.Id, document.Id)).ExecuteNonQuery(); ;

                    dbCommon.CreateCommand(
                        String.Format("INSERT INTO DocumentRights" +
                        " SELECT id UserId, {1} DocumentId, 0 Rights FROM s_user WHERE id <> {0} AND type = 1", connection.UserInfo.Id, document.Id)).ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }                
            }
            catch (DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                // Any exit before the commit, whether by return code or by exception, rolls the
                // transaction back.
                if (!commitTransaction)
                {
                    dbCommon.RollbackTransaction();
                }
                dbCommon.Close();
            }
            return 0;
        }

    }
}
