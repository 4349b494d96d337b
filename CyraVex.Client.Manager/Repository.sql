-- The CyraVex repository: documents, their content, history, rights and relations, the users and
-- groups, their rights and settings, as the queries of 007, 017, 027, 039 and 051 read them.
-- Written for a local repository file (SQL Server Compact, here its SQLite stand-in); README says
-- how to make one. Rights: bit 1 read, 2 write, 4 modify, 8 list children; no row means 255.

CREATE TABLE [Document] (
	[Id] INTEGER PRIMARY KEY AUTOINCREMENT,
	[ParentId] INT NULL,                -- a root is its own parent
	[IdStr] NVARCHAR(255) NULL UNIQUE,  -- made by the database when not given (trigger below)
	[Name] NVARCHAR(255) NOT NULL,
	[Type] INT NOT NULL,                -- CyraVexDocument.DocumentType, 0 = folder
	[CreateTime] DATETIME NOT NULL,
	[ModifyTime] DATETIME NOT NULL,
	[ModifyUser] NVARCHAR(255) NULL,
	[Parameters] NTEXT NULL,            -- key/value pairs, NUL-separated
	[DataSize] INT NOT NULL DEFAULT 0,
	[LockUser] NVARCHAR(255) NULL,
	[LockTime] DATETIME NULL,
	[VersionNumber] NVARCHAR(16) NULL,
	[VersionDescription] NVARCHAR(110) NULL,
	[Thumbnail] BLOB NULL
);
CREATE INDEX [IX_Document_ParentId] ON [Document] ([ParentId]);

CREATE TRIGGER [Document_IdStr] AFTER INSERT ON [Document] WHEN NEW.[IdStr] IS NULL
BEGIN
	UPDATE [Document] SET [IdStr] = lower(hex(randomblob(16))) WHERE [Id] = NEW.[Id];
END;

CREATE TABLE [DocumentContent] (
	[DocumentId] INTEGER PRIMARY KEY,
	[Content] BLOB NULL
);

CREATE TABLE [DocumentContentHistory] (
	[Id] INTEGER PRIMARY KEY AUTOINCREMENT,
	[DocumentId] INT NOT NULL,
	[Content] BLOB NULL,
	[ModifyTime] DATETIME NOT NULL,
	[ModifyUser] NVARCHAR(255) NULL,
	[VersionNumber] NVARCHAR(16) NULL,
	[VersionDescription] NVARCHAR(110) NULL
);
CREATE INDEX [IX_DocumentContentHistory_DocumentId] ON [DocumentContentHistory] ([DocumentId]);

-- Each content saved is kept in the history with the document's time, user and version; the
-- history the program lists leaves out the entry of the document's current time.
CREATE TRIGGER [DocumentContent_History_Insert] AFTER INSERT ON [DocumentContent]
BEGIN
	INSERT INTO [DocumentContentHistory] ([DocumentId], [Content], [ModifyTime], [ModifyUser], [VersionNumber], [VersionDescription])
	SELECT [Id], NEW.[Content], [ModifyTime], [ModifyUser], [VersionNumber], [VersionDescription] FROM [Document] WHERE [Id] = NEW.[DocumentId];
END;

CREATE TRIGGER [DocumentContent_History_Update] AFTER UPDATE OF [Content] ON [DocumentContent]
BEGIN
	INSERT INTO [DocumentContentHistory] ([DocumentId], [Content], [ModifyTime], [ModifyUser], [VersionNumber], [VersionDescription])
	SELECT [Id], NEW.[Content], [ModifyTime], [ModifyUser], [VersionNumber], [VersionDescription] FROM [Document] WHERE [Id] = NEW.[DocumentId];
END;

CREATE TABLE [DocumentRights] (
	[UserId] INT NOT NULL,
	[DocumentId] INT NOT NULL,
	[Rights] TINYINT NULL,
	PRIMARY KEY ([UserId], [DocumentId])
);

CREATE TABLE [DocumentRelation] (
	[Document1Id] INT NOT NULL,
	[Document2IdStr] NVARCHAR(255) NOT NULL,
	[RelationType] INT NOT NULL
);

CREATE TABLE [DocumentVariable] (
	[DocumentId] INT NOT NULL,
	[VariableIdStr] NVARCHAR(255) NOT NULL,
	[RelationType] INT NOT NULL
);

CREATE TABLE [DocumentGroup] (
	[DocumentId] INT NOT NULL,
	[GroupIdStr] NVARCHAR(255) NOT NULL,
	[RelationType] INT NOT NULL
);

CREATE TABLE [s_user] (
	[id] INTEGER PRIMARY KEY AUTOINCREMENT,
	[name] NVARCHAR(255) NOT NULL UNIQUE,
	[type] INT NOT NULL,                -- 0 administrator, 1 user, 2 group
	[description] NVARCHAR(255) NULL,
	[sqltype] INT NOT NULL DEFAULT 2,   -- bit 0: 0 SQL login, 1 domain login
	[full_name] NVARCHAR(255) NULL,
	[email] NVARCHAR(255) NULL,
	[expired_at] DATETIME NULL
);

CREATE TABLE [s_user_in_group] (
	[user_id] INT NOT NULL,
	[group_id] INT NOT NULL,
	PRIMARY KEY ([user_id], [group_id])
);

CREATE TABLE [s_info] (
	[id] INTEGER PRIMARY KEY AUTOINCREMENT,
	[idx] INT NOT NULL,
	[value1] NVARCHAR(4000) NULL,
	[value2] NVARCHAR(4000) NULL
);

CREATE TABLE [s_user_right] (
	[object_type_id] INT NOT NULL,
	[user_lid] INT NOT NULL,
	[object_id] INT NOT NULL,
	[rights] INT NOT NULL,
	[no_rights] INT NOT NULL
);

CREATE TABLE [UserSettings] (
	[UserId] INT NOT NULL,
	[Parameter] NVARCHAR(255) NOT NULL,
	[Val] NTEXT NULL,
	[DocIdStr] NVARCHAR(255) NULL
);
CREATE INDEX [IX_UserSettings_UserId] ON [UserSettings] ([UserId], [Parameter]);

-- The first user, an administrator, so that one can log in.
INSERT INTO [s_user] ([name], [type], [sqltype], [full_name]) VALUES ('admin', 0, 2, 'Administrator');

-- The root folder (CyraVexDocument.ROOT_FOLDER_IDSTR), its own parent: the top of the open/save dialog.
INSERT INTO [Document] ([IdStr], [Name], [Type], [CreateTime], [ModifyTime], [ModifyUser]) VALUES ('_ROOT_FOLDER_', 'Root', 0, datetime('now'), datetime('now'), 'admin');
UPDATE [Document] SET [ParentId] = [Id] WHERE [IdStr] = '_ROOT_FOLDER_';
