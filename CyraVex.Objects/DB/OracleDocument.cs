/*
 * Builds the Oracle SQL text that DbDocument runs for documents, their content, relations,
 * variables, groups, rights, locks and history. Most reads outer-join DocumentRights for the
 * :userId and put whiteRightsValue in place of a missing row. They then either filter with BitAnd
 * on the read flag or return the effective Rights column so the caller can decide. Inserts pass
 * the new Id back through the :id output parameter. Select queries list their columns in a fixed
 * order, so readers that use column positions depend on that order.
 */
using System;


using CyraVex.Client;
using static CyraVex.Client.ConfigurationInfo;

namespace CyraVex.Objects.DB
{
	/// <summary>
	/// Oracle SQL for documents; parameters use the colon prefix and new ids come from DOCUMENTSEQ.
	/// </summary>
	internal class OracleDocument : DbDocument
	{
		internal OracleDocument(CyraVexConnection connection) : base(connection) { }
		/// <summary>
		/// Default rights used by NVL when the user has no DocumentRights row for a document.
		/// InsertDocumentRightsFromParent also uses it in place of a null Rights value on a copied
		/// row.
		/// </summary>
		private const int whiteRightsValue = CyraVex.DB.DbCode.DOCUMENT_DEFAULT_RIGHTS_VALUE;
		/// <summary>
		/// The filter compares BitAnd(rights, flag) with the flag itself, so every bit of the flag
		/// must be set. For example, if the flag were 1, rights of 3 pass (3 AND 1 = 1) and rights
		/// of 2 fail (2 AND 1 = 0).
		/// </summary>
		private const int CanReadRightFlag = CyraVex.DB.DbCode.DOCUMENT_RIGHT_READ;
		#region SELECT
		/// <summary>
		/// A user with no DocumentRights row gets whiteRightsValue through NVL, so readability of
		/// documents without explicit rights depends on that default.
		/// </summary>
		internal override string SelectDocuments { get { return "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser, d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription, d.Thumbnail FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE BitAnd(NVL(dr.Rights," + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag; } }

		/// <summary>
		/// Uses the same rights filter as SelectDocuments but leaves out Thumbnail, so each row has
		/// 14 columns instead of 15.
		/// </summary>
		internal override string SelectDocumentsNoThumbnail { get { return "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser, d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE BitAnd(NVL(dr.Rights," + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag; } }

		/// <summary>
		/// The parent is found by IdStr through a subquery. An unknown parent IdStr yields NULL,
		/// and d.ParentId = NULL matches nothing, so the result is empty. Read rights are tested
		/// only on the child rows, not on the parent folder.
		/// </summary>
		internal override string SelectDocumentsFromFolderByName { get { return "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser, d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription, d.Thumbnail FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE BitAnd(NVL(dr.Rights, " + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag + " AND d.ParentId = (SELECT Id FROM Document WHERE IdStr = :parentIdStr) AND d.Name = :documentName"; } }

		/// <summary>
		/// Same lookup as SelectDocumentsFromFolderByName without the Thumbnail column.
		/// </summary>
		internal override string SelectDocumentsFromFolderByNameNoThumbnail { get { return "SELECT d.ParentId, d.Id, d.IdStr, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser, d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.VersionNumber, d.VersionDescription FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE BitAnd(NVL(dr.Rights, " + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag + " AND d.ParentId = (SELECT Id FROM Document WHERE IdStr = :parentIdStr) AND d.Name = :documentName"; } }

		/// <summary>
		/// Returns the effective rights instead of filtering on them, so the caller decides whether
		/// to refuse access.
		/// </summary>
		internal override string SelectDocumentByIdStr { get { return "SELECT d.ParentId, d.Id, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser, d.Parameters, d.DataSize, d.LockUser, d.LockTime, d.Thumbnail, NVL(dr.Rights," + whiteRightsValue + ") Rights, d.VersionNumber, d.VersionDescription FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId WHERE d.IdStr = :idStr"; } }

		/// <summary>
		/// Leaves out Thumbnail, so Rights moves up to the position right after LockTime. Readers
		/// that use ordinals must not share code with SelectDocumentByIdStr.
		/// </summary>
		internal override string SelectDocumentNoThumbnailByIdStr { get { return "SELECT d.ParentId, d.Id, d.Name, d.Type, d.CreateTime, d.ModifyTime, d.ModifyUser, d.Parameters, d.DataSize, d.LockUser, d.LockTime, NVL(dr.Rights," + whiteRightsValue + ") Rights, d.VersionNumber, d.VersionDescription FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId WHERE d.IdStr = :idStr"; } }

		/// <summary>
		/// Returns no row for an unknown IdStr. Otherwise it returns the thumbnail together with
		/// the effective rights, which the caller must check.
		/// </summary>
		internal override string SelectDocumentThumbnailByIdStr { get { return "SELECT d.Thumbnail, NVL(dr.Rights," + whiteRightsValue + ") Rights FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId WHERE d.IdStr = :idStr"; } }

		/// <summary>
		/// Rights are joined through the content's DocumentId, so they are the owning document's
		/// rights. A document without content returns no row at all rather than a null Content.
		/// </summary>
		internal override string SelectDocumentContentByDocumentId { get { return "SELECT dc.Content, NVL(dr.Rights," + whiteRightsValue + ") Rights FROM DocumentContent dc LEFT OUTER JOIN "
			+ " DocumentRights dr ON dc.DocumentId = dr.DocumentId AND dr.UserId = :userId WHERE dc.DocumentId = :documentId"; } }

		/// <summary>
		/// Read rights are checked on the source document Document1Id, not on the related document.
		/// </summary>
		internal override string SelectDocumentRelationByDocumentId { get { return "SELECT dr.Document2IdStr, dr.RelationType FROM DocumentRelation dr LEFT OUTER JOIN "
			+ " DocumentRights dr2 ON dr.Document1Id = dr2.DocumentId AND dr2.UserId = :userId "
			+ "WHERE BitAnd(NVL(dr2.Rights, " + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag + " AND dr.Document1Id = :document1Id"; } }


		/// <summary>
		/// An unreadable document gives an empty result, the same as a document with no linked
		/// variables.
		/// </summary>
		internal override string SelectDocumentVariableByDocumentId { get { return "SELECT dv.VariableIdStr, dv.RelationType FROM DocumentVariable dv LEFT OUTER JOIN "
			+ " DocumentRights dr ON dv.DocumentId = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE BitAnd(NVL(dr.Rights, " + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag + " AND dv.DocumentId = :documentId"; } }

		/// <summary>
		/// As with variables, missing read rights and having no linked groups both give an empty
		/// result.
		/// </summary>
		internal override string SelectDocumentGroupByDocumentId { get { return "SELECT dg.GroupIdStr, dg.RelationType FROM DocumentGroup dg LEFT OUTER JOIN "
			+ " DocumentRights dr ON dg.DocumentId = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE BitAnd(NVL(dr.Rights, " + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag + " AND dg.DocumentId = :documentId"; } }

		/// <summary>
		/// Applies no rights filter. The caller receives the Id with the effective Rights and must
		/// check them itself.
		/// </summary>
		internal override string SelectDocumentIdByIdStr { get { return "SELECT d.Id, NVL(dr.Rights," + whiteRightsValue + ") Rights FROM Document d LEFT OUTER JOIN "
			+ "DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE d.IdStr = :idStr"; } }

		/// <summary>
		/// Same as SelectDocumentIdByIdStr with Name added between Id and Rights.
		/// </summary>
		internal override string SelectDocumentIdNameByIdStr { get { return "SELECT d.Id, d.Name, NVL(dr.Rights," + whiteRightsValue + ") Rights FROM Document d LEFT OUTER JOIN "
			+ "DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE d.IdStr = :idStr"; } }

		/// <summary>
		/// Returns a row exactly when the Id exists, so it serves both as a rights lookup and as an
		/// existence check.
		/// </summary>
		internal override string SelectDocumentById { get { return "SELECT NVL(dr.Rights," + whiteRightsValue + ") Rights FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId WHERE d.Id = :id"; } }
		/// <summary>
		/// Same as SelectDocumentById with the Name column placed before Rights.
		/// </summary>
		internal override string SelectDocumentNameById { get { return "SELECT d.Name, NVL(dr.Rights," + whiteRightsValue + ") Rights FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId WHERE d.Id = :id"; } }
		#endregion

		#region INSERT
		/// <summary>
		/// A root document has no ParentId; its generated Id is returned through the :id output
		/// parameter.
		/// </summary>
		internal override string InsertRootDocument { get { return " INSERT INTO Document (Id, IdStr, Name, Type, CreateTime, ModifyTime, ModifyUser, VersionNumber, VersionDescription) VALUES "
			+ "(DOCUMENTSEQ.NextVal, :idStr, :name, :type, :createTime, :modifyTime, :modifyUser, :versionNumber, :versionDescription ) RETURNING Id INTO :id"; } }

		/// <summary>
		/// Unlike InsertRootDocument, IdStr is not in the column list.
		/// SelectDocumentIdIdStrFromIdentity can read it back using the Id returned in :id.
		/// </summary>
		internal override string InsertDocument { get { return " INSERT INTO Document (ParentId, Id, Name, Type, CreateTime, ModifyTime, ModifyUser, Parameters, DataSize, Thumbnail, VersionNumber, VersionDescription) VALUES "
			+ "(:parentId, DOCUMENTSEQ.NextVal, :name, :type, :createTime, :modifyTime, :modifyUser, :parameters, :dataSize, :thumbnail, :versionNumber, :versionDescription) RETURNING Id INTO :id"; } }


		/// <summary>
		/// With SelectDocumentContentIdByDocumentId a caller can choose between this insert and
		/// UpdateDocumentContentByDocumentId.
		/// </summary>
		internal override string InsertDocumentContent { get { return "INSERT INTO DocumentContent (DocumentId, Content) VALUES (:documentId, :content)"; } }
		/// <summary>
		/// The Id is cast to INT here but not in the other inserts, so the :id parameter type may
		/// differ between them.
		/// </summary>
		internal override string InsertDocumentNoThumbnail { get { return " INSERT INTO Document (ParentId, Id, Name, Type, CreateTime, ModifyTime, ModifyUser, Parameters, DataSize, VersionNumber, VersionDescription) VALUES "
			+ "(:parentId, DOCUMENTSEQ.NextVal, :name, :type, :createTime, :modifyTime, :modifyUser, :parameters, :dataSize, :versionNumber, :versionDescription) RETURNING Cast(Id as INT) INTO :id"; } }
		/// <summary>
		/// A new document inherits every user's rights row from the document given as :document2Id.
		/// </summary>
		internal override string InsertDocumentRightsFromParent { get { return " INSERT INTO DocumentRights SELECT UserId, :document1Id DocumentId, NVL(Rights, " + whiteRightsValue + ") Rights " +
			"FROM DocumentRights WHERE DocumentId = :document2Id"; } }
		#endregion

		#region UPDATE
		/// <summary>
		/// Overwrites every listed column, including ParentId and CreateTime, so unchanged values
		/// must be passed as they are stored. LockUser and LockTime are not touched, so saving
		/// leaves an existing lock in place.
		/// </summary>
		internal override string UpdateDocumentByIdStr { get { return "UPDATE Document SET ParentId = :parentId, Name = :name, Type = :type, CreateTime = :createTime, ModifyTime = :modifyTime, ModifyUser = :modifyUser, Parameters = :parameters, DataSize = :dataSize, Thumbnail = :thumbnail, VersionNumber = :versionNumber, VersionDescription = :versionDescription WHERE IdStr = :idStr"; } }
		/// <summary>
		/// Same update, but the stored Thumbnail is kept as it is.
		/// </summary>
		internal override string UpdateDocumentNoThumbnailByIdStr { get { return "UPDATE Document SET ParentId = :parentId, Name = :name, Type = :type, CreateTime = :createTime, ModifyTime = :modifyTime, ModifyUser = :modifyUser, Parameters = :parameters, DataSize = :dataSize, VersionNumber = :versionNumber, VersionDescription = :versionDescription WHERE IdStr = :idStr"; } }

		/// <summary>
		/// Maps the numeric Id returned by an insert's :id output to the document's IdStr.
		/// </summary>
		internal override string SelectDocumentIdIdStrFromIdentity { get { return "SELECT IdStr FROM Document WHERE Id = :id"; } }


		#endregion

		#region ExecuteContentExistsByDocumentId
		/// <summary>
		/// Returns a row only when content exists for the document.
		/// </summary>
		internal override string SelectDocumentContentIdByDocumentId { get { return "SELECT DocumentId FROM DocumentContent WHERE DocumentId = :documentId"; } }
		#endregion

		#region ExecuteUpdateContentByDocumentId
		/// <summary>
		/// Changes zero rows when the document has no content row, so it never creates content.
		/// </summary>
		internal override string UpdateDocumentContentByDocumentId { get { return "UPDATE DocumentContent SET Content = :content WHERE DocumentId = :documentId"; } }
		#endregion

		#region DeleteDocumentRelationByDocumentId
		/// <summary>
		/// Run before InsertDocumentRelation, the delete and the inserts together replace a
		/// document's whole relation set. If the inserts ran first, the delete would remove them
		/// too.
		/// </summary>
		internal override string DeleteDocumentRelationByDocumentId { get { return "DELETE FROM DocumentRelation WHERE Document1Id = :document1Id"; } }
		/// <summary>
		/// The target is stored by IdStr rather than by numeric Id.
		/// </summary>
		internal override string InsertDocumentRelation { get { return "INSERT INTO DocumentRelation (Document1Id, Document2IdStr, RelationType) VALUES(:document1Id, :document2IdStr, :relationType)"; } }
		#endregion

		#region DeleteDocumentVariableByDocumentId
		/// <summary>
		/// Paired with InsertDocumentVariable in the same delete-then-insert order used for
		/// relations.
		/// </summary>
		internal override string DeleteDocumentVariableByDocumentId { get { return "DELETE FROM DocumentVariable WHERE DocumentId = :documentId"; } }
		internal override string InsertDocumentVariable { get { return "INSERT INTO DocumentVariable (DocumentId, VariableIdStr, RelationType) VALUES(:documentId, :variableIdStr, :relationType)"; } }
		#endregion

		#region DeleteDocumentGroupByDocumentId
		/// <summary>
		/// Paired with InsertDocumentGroup. Deleting first lets the inserts rebuild the document's
		/// full group list.
		/// </summary>
		internal override string DeleteDocumentGroupByDocumentId { get { return "DELETE FROM DocumentGroup WHERE DocumentId = :documentId"; } }
		internal override string InsertDocumentGroup { get { return "INSERT INTO DocumentGroup (DocumentId, GroupIdStr, RelationType) VALUES(:documentId, :groupIdStr, :relationType)"; } }

		#endregion

		#region DELETE
		/// <summary>
		/// Removes only the Document row. Content, rights, relations, variables and groups have
		/// their own delete statements.
		/// </summary>
		internal override string DeleteDocumentByIdStr { get { return "DELETE FROM Document WHERE IdStr = :idStr"; } }
		/// <summary>
		/// Deletes the document's current content only.
		/// </summary>
		internal override string DeleteDocumentContentByDocumentId { get { return "DELETE FROM DocumentContent WHERE DocumentId = :documentId"; } }
		/// <summary>
		/// Removes the rights rows of every user for the document.
		/// </summary>
		internal override string DeleteDocumentRights { get { return " DELETE FROM DocumentRights WHERE DocumentId = :documentId"; } }
		#endregion
		/// <summary>
		/// Only a parent with Type 0 counts as a folder, and the parent must be readable by the
		/// user.
		/// </summary>
		internal override string SelectParentFolderById { get { return "SELECT d.Id, d.ParentId, d.IdStr, d.Name, d.CreateTime, d.ModifyTime, d.ModifyUser FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE d.Id = (SELECT ParentId FROM Document WHERE Id = :id) AND d.Type = 0 "
			+ "AND BitAnd(NVL(dr.Rights, " + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag; } }
		#region SelectDocumentLockByIdStr
		/// <summary>
		/// Returns the lock holder, the lock time and the effective rights in one row with no
		/// rights filter. The caller can therefore check both the lock and permission from a single
		/// query.
		/// </summary>
		internal override string SelectDocumentLockByIdStr { get { return "SELECT d.LockUser, d.LockTime, NVL(dr.Rights," + whiteRightsValue + ") Rights FROM Document d LEFT OUTER JOIN "
			+ " DocumentRights dr ON d.Id = dr.DocumentId AND dr.UserId = :userId "
			+ "WHERE d.IdStr = :idStr"; } }
		#endregion
		#region UpdateDocumentLockByIdStr
		/// <summary>
		/// Writes both lock columns whatever they currently hold. Any decision about whether this
		/// user may take or release the lock has to be made before this runs.
		/// </summary>
		internal override string UpdateDocumentLockByIdStr { get { return "UPDATE Document SET LockUser = :lockUser, LockTime = :lockTime WHERE IdStr = :idStr"; } }
		#endregion
		#region document history data versions
		/// <summary>
		/// Excludes the history row whose ModifyTime equals the current document's, so only earlier
		/// versions are listed, newest first.
		/// </summary>
		internal override string SelectDocumentHistory
		{
			get
			{
				// Lists only metadata, not Content. The content of one entry is fetched by its Id
				// with SelectDocumentFromHistory. All history rows whose ModifyTime equals the
				// document's current ModifyTime are excluded, not just one.
				return "SELECT dch.Id, dch.ModifyTime, dch.ModifyUser, dch.VersionNumber, dch.VersionDescription FROM Document d "
				+ "JOIN DocumentContentHistory dch ON d.Id = dch.DocumentId AND d.ModifyTime <> dch.ModifyTime WHERE  "
				+ "d.Id = :documentId ORDER BY  dch.ModifyTime DESC";
			}
		}

		/// <summary>
		/// Checks read rights for the history entry's document before returning its content.
		/// </summary>
		internal override string SelectDocumentFromHistory
		{
			get
			{
				// An unknown historyId and a history entry the user cannot read both return no
				// rows, so the two cases look the same.
				return "SELECT dh.Content FROM DocumentContentHistory dh LEFT OUTER JOIN  DocumentRights dr "
				+ "ON dh.DocumentId = dr.DocumentId AND dr.UserId = :userId "
				+ "WHERE BitAnd(NVL(dr.Rights," + whiteRightsValue + ") , " + CanReadRightFlag + ") = " + CanReadRightFlag + " AND dh.Id = :historyId";
			}
		}
		#endregion
	}
}
