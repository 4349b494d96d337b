/*
 * Provides a document tree of folders and files, linked by Id and ParentId, on top of a data
 * layer. Each public method opens its own DbDocumentManager on the client's connection, does its
 * work, and closes it in a finally block. Calls made from inside another method, such as
 * GetDocument and GetDocuments, open a separate connection of their own. Moving and copying happen
 * in two phases. A Prepare method walks the selected items and returns a flat, parent-first list
 * of DocumentCopyStructure entries. DocumentMove or DocumentCopy then carries out that list and
 * returns only the entries that failed.
 */
using System;
using System.Collections.Generic;

using CyraVex.Types;
using CyraVex.Log;
using CyraVex.Objects;
using CyraVex.Client;
using CyraVex.Document.Manager.DB;

using System.Runtime.InteropServices;
using System.IO;

namespace CyraVex.Document.Manager
{
    /// <summary>
    /// Has no state of its own; every database access goes through a DbDocumentManager instance
    /// created for that call.
    /// </summary>
    public class DocumentManager : BusinessObject
    {
        public DocumentManager(CyraVexClient client)
            : 
            base(client)
        { 
        }

        /// <summary>
        /// Adds every child of parentId to the list in pre-order, going into each folder before the
        /// next sibling, and reuses the caller's open connection. Example: children [A (folder
        /// holding b), e] give A, b, e.
        /// </summary>
        void GetDocumentsRecursive(DbDocumentManager sql, List<CyraVexDocument> all, int parentId)
        {
            foreach (CyraVexDocument d in sql.GetDocuments(parentId))
            {
                all.Add(d);

                if (d.Type == CyraVexDocument.DocumentType.Folder)
                {
                    GetDocumentsRecursive(sql, all, d.Id);
                }
            }
        }
        /// <summary>
        /// The parent itself is not in the result. A parent with no children gives an empty list.
        /// The whole subtree is read over this one connection.
        /// </summary>
        public List<CyraVexDocument> GetDocumentsRecursive(int parentId)
        {
            DbDocumentManager sql = null;

            List<CyraVexDocument> all = new List<CyraVexDocument>();

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                foreach (CyraVexDocument d in sql.GetDocuments(parentId))
                {
                    all.Add(d);

                    if (d.Type == CyraVexDocument.DocumentType.Folder)
                    {
                        GetDocumentsRecursive(sql, all, d.Id);
                    }
                }

                return all;
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Same as the overload below with thumbnail false; parentId can still be rewritten.
        /// </summary>
        public List<CyraVexDocument> GetDocuments(ref int parentId)
        {
            return GetDocuments(ref parentId, false);
        }
        /// <summary>
        /// For parentId &gt; 0 it returns that folder's children. Otherwise it loads the top level,
        /// and if that level holds exactly one folder, it returns that folder's children and writes
        /// the folder's id back through parentId. Example: parentId 0 and a top level with only
        /// folder 7 give parentId = 7 and the children of 7. A negative parentId goes the same way
        /// as 0.
        /// </summary>
        public List<CyraVexDocument> GetDocuments(ref int parentId, bool thumbnail)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                if (parentId > 0)
                {
                    List<CyraVexDocument> tempRetValue = sql.GetDocuments(parentId, thumbnail);

                    return tempRetValue;
                }

                List<CyraVexDocument> retValue = sql.GetDocuments(thumbnail);

                // Two or more top-level items are returned as they are, and parentId is left
                // unchanged.
                if (retValue.Count > 1)
                    return retValue;

                if (retValue.Count > 0)
                {
                    // A single top-level file is returned as is; only a lone folder is stepped
                    // into.
                    if (retValue[0].Type == CyraVexDocument.DocumentType.Folder)
                    {
                        parentId = retValue[0].Id;
                        return sql.GetDocuments(retValue[0].Id, thumbnail);
                    }
                    else
                    {
                        return retValue;
                    }
                }

                // Reached only when the top level is empty.
                return retValue;
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        public List<CyraVexDocument> GetDocuments(string pattern)
        {
            return GetDocuments(pattern, false);
        }
   
        /// <summary>
        /// Pattern and thumbnail go to the data layer unchanged; the matching rules are defined
        /// there.
        /// </summary>
        public List<CyraVexDocument> GetDocuments(string pattern, bool thumbnail)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                return sql.GetDocuments(pattern, thumbnail);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        public List<CyraVexDocument> GetDocuments(string[] idStr, bool thumbnail)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                return sql.GetDocuments(idStr, thumbnail);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        public List<CyraVexDocument> GetAllDocuments(string pattern)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                return sql.GetAllDocuments(pattern);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// The prepare methods use this to find items in a destination folder by passing a
        /// document's Name as the pattern.
        /// </summary>
        public List<CyraVexDocument> GetDocuments(string pattern, int parentId)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                return sql.GetDocuments(pattern, parentId);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        public CyraVexDocument GetDocument(int id)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                return sql.GetDocument(id, false);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        public CyraVexDocument GetDocumentWithPath(int id)
        {
            return GetDocumentWithPath(id, false);
        }
        /// <summary>
        /// Fills Path with the ancestors, root first, by following ParentId until a document is its
        /// own parent. Example: doc 12 → parent 5 → parent 1 (whose parent is 1) gives Path [1, 5].
        /// The document itself is never in Path, and a self-parented document gets an empty Path.
        /// Each ancestor costs one query.
        /// </summary>
        public CyraVexDocument GetDocumentWithPath(int id, bool thumbnail)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                CyraVexDocument doc = sql.GetDocument(id, thumbnail);

                if (doc != null)
                {
                    doc.Path = new List<CyraVexDocument>();
                    CyraVexDocument cdd = doc;
                    // A document whose Id equals its ParentId marks the top of the chain and ends
                    // the walk.
                    while (cdd.Id != cdd.ParentId)
                    {
                        cdd = sql.GetDocument(cdd.ParentId, thumbnail);

                        // A missing ancestor ends the walk and leaves a partial Path.
                        if (cdd == null)
                            break;

                        // Inserting at index 0 while walking upward leaves the list in
                        // root-to-leaf order.
                        doc.Path.Insert(0, cdd);
                    }
                }

                return doc;
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Builds the same root-first Path as GetDocumentWithPath, but from one in-memory
        /// dictionary of folders instead of one query per ancestor.
        /// </summary>
        public List<CyraVexDocument> GetDependentDocumentsWithPath(string idStr)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                List<CyraVexDocument> ret = sql.GetDependentDocuments(idStr);

                Dictionary<int, CyraVexDocument> folders = sql.GetFolders();

                for (int i = 0; i < ret.Count; i++)
                {
                    ret[i].Path = new List<CyraVexDocument>();
                    int parentId = ret[i].ParentId;
                    CyraVexDocument folder = null;
                    // The walk stops at a ParentId that is not a key in the folder dictionary.
                    while (folders.TryGetValue(parentId, out folder))
                    {
                        ret[i].Path.Insert(0, folder);

                        // A folder that is its own parent is the root: it is added, and then the
                        // loop ends, so the walk cannot repeat forever.
                        if (parentId == folder.ParentId)
                            break;

                        parentId = folder.ParentId;
                    }
                }

                return ret;
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Uses the same folder-dictionary path building as GetDependentDocumentsWithPath, for
        /// every document of the given type.
        /// </summary>
        public List<CyraVexDocument> GetAllDocumentsOfTypeWithPath(int documentType)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                List<CyraVexDocument> ret = sql.GetAllDocumentsNoTumbnail(documentType);

                Dictionary<int, CyraVexDocument> folders = sql.GetFolders();

                for (int i = 0; i < ret.Count; i++)
                {
                    ret[i].Path = new List<CyraVexDocument>();
                    int parentId = ret[i].ParentId;
                    CyraVexDocument folder = null;
                    while (folders.TryGetValue(parentId, out folder))
                    {
                        ret[i].Path.Insert(0, folder);

                        if (parentId == folder.ParentId)
                            break;

                        parentId = folder.ParentId;
                    }
                }

                return ret;
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        public void DocumentMove(int documentId, int newParentId)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                sql.DocumentMove(documentId, newParentId);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Adds one entry for DocToCopy and, where needed, entries for its contents. A file is
        /// always TransferOK and moves as a whole, even when the destination holds an item with the
        /// same name. A folder whose name matches a folder in the destination becomes
        /// ThisFolderContainsThatFolder, pointing at the existing folder, and its children are
        /// planned into that folder so the two merge. Any other folder is TransferOK and moves with
        /// its contents, so it is not recursed into.
        /// </summary>
        void DocumentPrepareMoveRecursive(DbDocumentManager sql, List<DocumentCopyStructure> copyRet, int NewParentId, int OldParentId, CyraVexDocument DocToCopy)
        {
            List<CyraVexDocument> document = null;

            // When the target is 0 (an unresolved target), no name lookup is made and no conflict
            // can be found.
            if (NewParentId > 0)
                document = GetDocuments(DocToCopy.Name, NewParentId);
            else
                document = new List<CyraVexDocument>();


            DocumentCopyStructure cs = new DocumentCopyStructure();
            cs.SourceParentId = OldParentId;
            cs.DocumentId = DocToCopy.Id;
            cs.DocumentName = DocToCopy.Name;
            cs.ParentId = NewParentId;

            if (DocToCopy.Type != CyraVexDocument.DocumentType.Folder)
            {
                cs.OverwriteDocumentId = 0;
                cs.Message = DocumentCopyEnum.TransferOK;
                copyRet.Add(cs);
            }
            else
            {
                if (document.Count > 0)
                {
                    bool folderFoundFolder = false;
                    // Only the first same-name folder counts; break skips the rest.
                    foreach (CyraVexDocument doc in document)
                    {
                        if (doc.Type == CyraVexDocument.DocumentType.Folder)
                        {
                            folderFoundFolder = true;

                            cs.OverwriteDocumentId = doc.Id;
                            cs.Message = DocumentCopyEnum.ThisFolderContainsThatFolder;
                            copyRet.Add(cs);

                            // A copy is passed because GetDocuments(ref) may rewrite it. An id of
                            // 0 would make GetDocuments list the top level instead of this
                            // folder's children, so 0 is rejected first.
                            int parentId = DocToCopy.Id;
                            if (parentId == 0)
                                throw new Exception("Document not found");

                            List<CyraVexDocument> folderList = GetDocuments(ref parentId);

                            foreach (CyraVexDocument dd in folderList)
                            {
                                // Children target the existing destination folder, and
                                // SourceParentId records the source folder they came from.
                                DocumentPrepareMoveRecursive(sql, copyRet, cs.OverwriteDocumentId, DocToCopy.Id, dd);
                            }
                            break;
                        }
                    }
                    // Same-name items exist, but none is a folder, so the folder moves whole.
                    if (!folderFoundFolder)
                    {
                        cs.OverwriteDocumentId = 0;
                        cs.Message = DocumentCopyEnum.TransferOK;
                        copyRet.Add(cs);
                        return;
                    }
                }
                else
                {
                    cs.OverwriteDocumentId = 0;
                    cs.Message = DocumentCopyEnum.TransferOK;
                    copyRet.Add(cs);
                }
            }
        }

        /// <summary>
        /// For each id, the document is loaded and planned from destination level with
        /// SourceParentId 0. An id with Id 0 or an empty IdStr is skipped. An exception is logged
        /// and skips only that id, so the result can cover fewer items than were asked for.
        /// </summary>
        public DocumentCopyStructure[] DocumentPrepareMove(int destParentId, int[] documentIDsToTransfer)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                List<DocumentCopyStructure> copyRet = new List<DocumentCopyStructure>();

                foreach (int id in documentIDsToTransfer)
                {
                    try
                    {
                        CyraVexDocument DocToCopy = GetDocument(id);
                        if (DocToCopy.Id != 0 && !string.IsNullOrEmpty(DocToCopy.IdStr))
                        {
                            DocumentPrepareMoveRecursive(sql, copyRet, destParentId, 0, DocToCopy);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                }

                return copyRet.ToArray();
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Works through the prepared list backwards in two passes and returns only the entries
        /// that failed; an empty array means everything moved. Entries with other messages are left
        /// alone.
        /// </summary>
        public DocumentCopyStructure[] DocumentMove(DocumentCopyStructure[] documents)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                List<DocumentCopyStructure> copyRet = new List<DocumentCopyStructure>();

                // Pass one moves each TransferOK entry under its ParentId. A moved folder takes
                // its contents with it.
                for (int i = documents.Length - 1; i > -1; i--)
                {
                    DocumentCopyStructure ds = documents[i];

                    try
                    {
                        if (ds.Message == DocumentCopyEnum.TransferOK)
                        {
                            // The failure message is set before the attempt, so an entry added on
                            // failure already carries the reason.
                            ds.Message = DocumentCopyEnum.CannotMoveFile;
                            
                            try
                            {
                                DocumentMove(ds.DocumentId, ds.ParentId);
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                                copyRet.Add(ds);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                        copyRet.Add(ds);
                    }
                }
                // Pass two deletes merged source folders, now empty because their children moved
                // into the existing folder. Going from last to first handles nested merged folders
                // before their parents, so a parent is empty by the time it is checked. A folder
                // that still has children, for example because a child move failed, is kept and
                // not reported.
                for (int i = documents.Length - 1; i > -1; i--)
                {
                    DocumentCopyStructure ds = documents[i];

                    if (ds.Message == DocumentCopyEnum.ThisFolderContainsThatFolder)
                    {
                        int pId = ds.DocumentId;

                        if (GetDocuments(ref pId).Count == 0)
                        {
                            try
                            {
                                ds.Message = DocumentCopyEnum.CannotDeleteFolder;

                                // Delete returns nonzero on failure, which reports the entry as
                                // CannotDeleteFolder.
                                if (GetDocument(ds.DocumentId).Delete() != 0)
                                {
                                    copyRet.Add(ds);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                                copyRet.Add(ds);
                            }
                        }
                    }
                }

                return copyRet.ToArray();
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Like DocumentPrepareMoveRecursive, except that a folder without a name clash is also
        /// recursed into. This is because copying creates new folders one by one. Its children are
        /// planned with ParentId 0, which DocumentCopy later replaces with the new folder's id.
        /// With a target of 0 no name lookup happens, so all those descendants become TransferOK
        /// and are recursed into in turn.
        /// </summary>
        void DocumentPrepareCopyRecursive(DbDocumentManager sql, List<DocumentCopyStructure> copyRet, int NewParentId, int OldParentId, CyraVexDocument DocToCopy)
        {
            List<CyraVexDocument> document = null;

            if (NewParentId > 0)
                document = GetDocuments(DocToCopy.Name, NewParentId);
            else
                document = new List<CyraVexDocument>();

            DocumentCopyStructure cs = new DocumentCopyStructure();
            cs.SourceParentId = OldParentId;
            cs.DocumentId = DocToCopy.Id;
            cs.DocumentName = DocToCopy.Name;
            cs.ParentId = NewParentId;

            if (DocToCopy.Type != CyraVexDocument.DocumentType.Folder)
            {
                cs.OverwriteDocumentId = 0;
                cs.Message = DocumentCopyEnum.TransferOK;
                copyRet.Add(cs);
                // Files have no children, so the entry is complete.
                return;
            }

            bool folderFoundFolder = false;

            if (document.Count > 0)
            {
                foreach (CyraVexDocument doc in document)
                {
                    if (doc.Type == CyraVexDocument.DocumentType.Folder)
                    {
                        folderFoundFolder = true;

                        cs.OverwriteDocumentId = doc.Id;
                        cs.Message = DocumentCopyEnum.ThisFolderContainsThatFolder;
                        copyRet.Add(cs);

                        // The id is copied, and 0 rejected, because GetDocuments(ref) with 0 would
                        // return the top level and could rewrite the value.
                        int parentId = DocToCopy.Id;
                        if (parentId == 0)
                            throw new Exception("Document not found");

                        List<CyraVexDocument> dList = GetDocuments(ref parentId);
                        foreach (CyraVexDocument d in dList)
                        {
                            // Children of a merged folder go straight into the existing
                            // destination folder, whose id is already known.
                            DocumentPrepareCopyRecursive(sql, copyRet, cs.OverwriteDocumentId, DocToCopy.Id, d);
                        }

                        break;
                    }
                }
            }

            if (!folderFoundFolder)
            {
                cs.OverwriteDocumentId = 0;
                cs.Message = DocumentCopyEnum.TransferOK;
                copyRet.Add(cs);

                int parentId = DocToCopy.Id;
                if (parentId == 0)
                    throw new Exception("Document not found");

                List<CyraVexDocument> dList = GetDocuments(ref parentId);
                foreach (CyraVexDocument d in dList)
                {
                    // 0 is a placeholder parent; DocumentCopy replaces it once the copied folder
                    // has been saved and has an id.
                    DocumentPrepareCopyRecursive(sql, copyRet, 0, DocToCopy.Id, d);
                }
            }
        }

        /// <summary>
        /// Same per-id handling as DocumentPrepareMove: invalid or failing ids are logged or
        /// skipped, and top-level entries get SourceParentId 0.
        /// </summary>
        public DocumentCopyStructure[] DocumentPrepareCopy(int destParentId, int[] documentIDsToTransfer)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                List<DocumentCopyStructure> copyRet = new List<DocumentCopyStructure>();

                foreach (int id in documentIDsToTransfer)
                {
                    try
                    {
                        CyraVexDocument DocToCopy = GetDocument(id);
                        if (DocToCopy.Id != 0 && !string.IsNullOrEmpty(DocToCopy.IdStr))
                        {
                            DocumentPrepareCopyRecursive(sql, copyRet, destParentId, 0, DocToCopy);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                }

                return copyRet.ToArray();
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Works through the prepared list forward, which matters because a parent's entry comes
        /// before its children. When a folder copy is saved, later entries whose SourceParentId is
        /// the source folder get the new id as ParentId. Merged-folder entries are not copied;
        /// their children already point at the existing folder. The result holds only failed
        /// entries, each marked CannotCopyFile.
        /// </summary>
        public DocumentCopyStructure[] DocumentCopy(DocumentCopyStructure[] documents)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                List<DocumentCopyStructure> copyRet = new List<DocumentCopyStructure>();

                for (int i = 0; i < documents.Length; i++)
                {
                    DocumentCopyStructure ds = documents[i];
                    try
                    {
                        if (ds.Message == DocumentCopyEnum.TransferOK)
                        {
                            ds.Message = DocumentCopyEnum.CannotCopyFile;
                            CyraVexDocument copyDoc = GetDocument(ds.DocumentId);
                            // A missing or unidentifiable source is reported and skipped without
                            // throwing.
                            if (copyDoc == null || copyDoc.Id == 0 || string.IsNullOrEmpty(copyDoc.IdStr))
                            {
                                copyRet.Add(ds);
                                continue;
                            }

                            // Loads the full document by IdStr; a nonzero result means the load
                            // failed.
                            if (copyDoc.Load(copyDoc.IdStr, true, true, true) != 0)
                            {
                                copyRet.Add(ds);
                                continue;
                            }
                            // Clearing Id and IdStr before Save makes it store a new record under
                            // the target parent; after Save, copyDoc.Id is read as the copy's id.
                            copyDoc.Id = 0;
                            copyDoc.IdStr = null;
                            copyDoc.ParentId = ds.ParentId;

                            if ((copyDoc.Save(true, true, true)) != 0)
                            {
                                copyRet.Add(ds);
                                continue;
                            }
                            else
                            {
                                // Example: folder 10 is copied as new id 42, so each later entry
                                // with SourceParentId 10 gets ParentId 42 instead of the
                                // placeholder 0.
                                for (int j = i + 1; j < documents.Length; j++)
                                {
                                    if (documents[j].SourceParentId == ds.DocumentId)
                                    {
                                        documents[j].ParentId = copyDoc.Id;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                        copyRet.Add(ds);
                    }
                }

                return copyRet.ToArray();
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Id 0 is rejected up front, because listing it as a parent would return the top level. A
        /// non-recursive call on a folder with children throws before anything is deleted. A
        /// recursive call deletes the children depth-first, each with its own connection, and then
        /// the folder. If a child fails, the exception stops the loop and the children already
        /// deleted stay deleted.
        /// </summary>
        public void DocumentDelete(int documentId, bool recursive)
        {
            if (documentId == 0)
                throw new Exception("Document not found");

            DbDocumentManager sql = null;
            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                CyraVexDocument doc = GetDocument(documentId);

                if (doc.Type == CyraVexDocument.DocumentType.Folder)
                {
                    List<CyraVexDocument> docList = GetDocuments(ref documentId);

                    if (!recursive && docList.Count > 0)
                        throw new Exception("Error deleting not empty folder: " + doc.Name);

                    if (recursive)
                    {
                        foreach (CyraVexDocument d in docList)
                        {
                            DocumentDelete(d.Id, recursive);
                        }
                    }
                }

                // Delete reports failure with a nonzero result, which becomes an exception naming
                // a folder or a file.
                int delRet = doc.Delete();
                if (delRet != 0)
                {
                    if (doc.Type == CyraVexDocument.DocumentType.Folder)
                        throw new Exception("Error deleting folder: " + doc.Name);
                    else
                        throw new Exception("Error deleting file: " + doc.Name);
                }
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        public void UpdateDocumentIdStr(int documentId, string documentIdStr)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                sql.UpdateDocumentIdStr(documentId, documentIdStr);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }

        /// <summary>
        /// Writes one document's content to disk and then follows its relations. IdDocDict serves
        /// as the visited set, so a document reached twice, including through a loop of relations,
        /// is written once. Documents with no content are skipped and not recorded.
        /// </summary>
        private void SaveExportedDocument(DbDocumentManager sql, CyraVexDocument doc, Dictionary<int, CyraVexDocument> IdDocDict, Dictionary<string, CyraVexDocument> IdStrDocDict, string exportPath)
        {
            if (doc == null || doc.Content == null)
                return;

            if (IdDocDict.ContainsKey(doc.Id))
                return;

            // The file is named IdStr_Name inside exportPath. Both paths are resolved to full
            // form, and a name that would land outside the directory, for example through ".." or
            // a path separator, is rejected before anything is written.
            string exportDir = Path.GetFullPath(exportPath + "\\");
            string exportFile = Path.GetFullPath(exportPath + "\\" + doc.IdStr + "_" + doc.Name);
            if (!exportFile.StartsWith(exportDir, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid document name: " + doc.Name);

            using (FileStream fs = File.Create(exportFile))
            {
                fs.Write(doc.Content, 0, doc.Content.Length);
            }

            // DataSize is kept before Content is cleared and written back afterwards, so the
            // cached entry still reports the exported size without holding the bytes.
            int dataSize = doc.DataSize;
            doc.Content = null;
            doc.DataSize = dataSize;

            IdDocDict.Add(doc.Id, doc);
            // Dictionary.Add throws on a duplicate key, so a second document with the same IdStr
            // fails after its file is already written.
            IdStrDocDict.Add(doc.IdStr, doc);            

            // Relation keys are IdStr strings; each related document is loaded with content and
            // exported the same way.
            foreach (string s in doc.MetaData.DocumentRelations.Keys)
            {
                CyraVexDocument indoc = sql.GetDocumentWithContentAndMetaData(s);
                SaveExportedDocument(sql, indoc, IdDocDict, IdStrDocDict, exportPath);
            }
        }
        /// <summary>
        /// Only the keys of IdIdDict are read. The two output dictionaries are shared across all
        /// roots, so a document reachable from several roots is exported once. An error on one root
        /// goes to showException when one is given, is otherwise dropped, and the loop continues.
        /// </summary>
        public void SaveExportedDocuments(Dictionary<int, int> IdIdDict, Dictionary<int, CyraVexDocument> IdDocDict, Dictionary<string, CyraVexDocument> IdStrDocDict, string exportPath, ShowException showException)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                foreach (int i in IdIdDict.Keys)
                {
                    try
                    {
                        CyraVexDocument doc = sql.GetDocumentWithContentAndMetaData(i);
                        SaveExportedDocument(sql, doc, IdDocDict, IdStrDocDict, exportPath);
                    }
                    catch (Exception ex)
                    {
                        if (showException != null)
                            showException(ex);
                    }
                }
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }

        }

        /// <summary>
        /// The history retention rule for leaveCount is applied by the data layer.
        /// </summary>
        public void ClearDocumentHistory(int leaveCount)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                sql.ClearDocumentHistory(leaveCount);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }


        /// <summary>
        /// Clears history by date in the data layer; the cutoff rules are defined there.
        /// </summary>
        public void ClearDocumentHistory(DateTime date)
        {
            DbDocumentManager sql = null;

            try
            {
                sql = DbDocumentManager.CreateInstance(CyraVexClient.Connection);
                sql.Open();

                sql.ClearDocumentHistory(date);
            }
            finally
            {
                if (sql != null)
                    sql.Close();
            }
        }
    }
}
