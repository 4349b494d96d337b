using CyraVex.Objects;
using System.Data.Common;
using System;

namespace CyraVex.Document.Manager
{
    /// <summary>
    /// Result of copying or moving documents and folders
    /// </summary>
    public enum DocumentCopyEnum
    {
        /// <summary>
        /// The only success value; all other members name the step that failed.
        /// </summary>
        TransferOK,
        CannotCopyFile,
        CannotMoveFile,
        CannotOverwriteFile,
        CannotCopyFolder,
        CannotMoveFolder,
        CannotOverwriteFolder,
        CannotDeleteFile,
        CannotDeleteFolder,
        /// <summary>
        /// Reported when the target folder lies inside the folder being moved or copied.
        /// </summary>
        ThisFolderContainsThatFolder
    }
    /// <summary>
    /// Copy and move the document and its content
    /// </summary>
    public struct DocumentCopyStructure
    {
        // Source (original) folder ID
        public int SourceParentId;

        // Document ID
        public int DocumentId;

        // Target folder ID
        public int ParentId;

        // Document ID for overwrite
        public int OverwriteDocumentId;

        /// <summary>
        /// Error Message
        /// </summary>
        public DocumentCopyEnum Message;

        /// <summary>
        /// Document name
        /// </summary>
        public string DocumentName;
    }
    /// <summary>
    /// Lets a caller report exceptions raised during copy or move operations.
    /// </summary>
    public delegate void ShowException(Exception ex);
}
