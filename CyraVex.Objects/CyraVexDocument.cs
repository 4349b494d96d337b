using System;
using System.Collections.Generic;
using System.Text;
using CyraVex.Client;
using System.IO;
using System.Runtime.CompilerServices;
using CyraVex.Objects.DB;

namespace CyraVex.Objects
{
    /// <summary>
    /// Represents an CyraVex document in the document manager.
    /// </summary>
    public class CyraVexDocument : ICloneable
    {
        /// <summary>
        /// Represents the identifier of the root document in the document manager.
        /// </summary>
        public static string ROOT_FOLDER_IDSTR = "_ROOT_FOLDER_";

        /// <summary>
        /// Provides a document parameters collection.
        /// </summary>
        public class DocumentParameters
        {
            /// <summary>
            /// The kinds of the document parameters.
            /// </summary>
            public enum DocumentParametersType
            {
                /// <summary>
                /// If the document has Richtext content, this is the name of the parameter for its text version.
                /// </summary>
                RTFDescription,
                /// <summary>
                /// The MIME type
                /// </summary>
                MIMEType,
                /// <summary>
                /// The original path of the file.
                /// </summary>
                SourceFile,
                /// <summary>
                /// The image dimension.
                /// </summary>
                ImageSize,
                /// <summary>
                /// The Context of Portfolio template
                /// </summary>
                PortfolioContext,
                /// <summary>
                /// The Task Flow activity 
                /// </summary>
                TaskActivity,
                /// <summary>
                /// The data
                /// </summary>
                Data,
                /// <summary>
                /// The task flow flags
                /// </summary>
                TaskFlags,
                /// <summary>
                /// The document's description, shown in the open/save dialog.
                /// </summary>
                Description,
                /// <summary>
                /// "True" when the document holds data (the open/save dialog's data-only filter).
                /// </summary>
                IsData
            }

            /// <summary>
            /// The NUL character separates both the pairs and the key from the value in the
            /// serialized form that ToString writes and the string constructor reads.
            /// </summary>
            private const char SEPARATOR = (char)0;
            private Dictionary<string, string> parameters = new Dictionary<string, string>();

            /// <summary>
            /// Creates a document parameters collection.
            /// </summary>
            internal DocumentParameters() { }

            /// <summary>
            /// Creates a document parameters collection from its string representation.
            /// </summary>
            /// <param name="value">The string representation of the document parameters. This solution is used by the DB connection.</param>
            public DocumentParameters(string value)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Splitting on the NUL character assumes that no key or value contains one. A
                    // value holding a NUL would shift every later pair by one and misread the rest
                    // of the string.
                    string[] items = value.Split(new char[] { SEPARATOR });
                    // Keys and values alternate, so pairs are read two at a time. The trailing
                    // separator written by ToString leaves an empty last item, which the Length -
                    // 1 bound skips. An odd leftover key with no value is dropped.
                    for (int i = 0; i < items.Length - 1; i += 2)
                    {
                        parameters[items[i]] = items[i + 1];
                    }
                }
            }

            /// <summary>
            /// Gets/sets a specified document parameter.
            /// </summary>
            /// <param name="type">The document parameter to be gotten/set.</param>
            /// <returns>The value of the document parameter if has any.</returns>
            public string this[DocumentParametersType type]
            {
                get
                {
                    string val;
                    // Keys are the enum member names, so renaming a DocumentParametersType member
                    // stops stored parameters saved under the old name from being found.
                    if (parameters.TryGetValue(type.ToString(), out val))
                        return val;
                    else
                        return null;
                }
                set
                {
                    // Assigning null removes the entry instead of storing null. The getter then
                    // returns null again, and ToString never writes a null value.
                    if (value != null)
                        parameters[type.ToString()] = value;
                    else
                        parameters.Remove(type.ToString());
                }
            }

            /// <summary>
            /// Gets a string representation of the document parameters.
            /// </summary>
            /// <returns>The string representation of the document parameters. This solution is used by the DB connection.</returns>
            public override string ToString()
            {
                if (parameters != null && parameters.Count > 0)
                {
                    StringBuilder result = new StringBuilder();
                    var enumerator = parameters.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // Each key and each value is followed by one separator. Two pairs become
                        // "k1\0v1\0k2\0v2\0", and the constructor turns that string back into the
                        // same dictionary.
                        result.Append(enumerator.Current.Key).Append(SEPARATOR);
                        result.Append(enumerator.Current.Value).Append(SEPARATOR);
                    }
                    return result.ToString();
                }
                // An empty collection serializes to null, not "". Callers that store this string
                // must accept null, and the string constructor treats null and "" the same.
                return null;
            }
        }

        /// <summary>
        /// Contains the meta data of a document. It contains the related groups and documents.
        /// </summary>
        public class DocumentMetaData: ICloneable
        {
            /// <summary>
            /// Represents the document relation types in the meta data.
            /// </summary>
            [Flags]
            public enum DocumentRelationType {
                /// <summary>
                /// The document is the origin of the relation
                /// </summary>
                Origin = 1,
                /// <summary>
                /// The document is the inclusion of the relation
                /// </summary>
                Inclusion = 2,

                /// <summary>
                /// Bit 128 marks a strong relation and can be combined with Origin or Inclusion.
                /// Mask with TypeMask to get the plain relation type back.
                /// </summary>
                StrongFlag = 128,

                StrongMask = (int)StrongFlag,
                /// <summary>
                /// The type elements mask
                /// </summary>
                TypeMask = ~StrongMask
            };


            /// <summary>
            /// Represents the variable relation types in the meta data.
            /// </summary>
            [Flags]
            public enum VariableRelationType { 
                /// <summary>
                /// The variable comes from the base data space of the document
                /// </summary>
                Inclusion = 0, 
                /// <summary>
                /// The variable was added to the base data space explicitly (maybe not from itself)
                /// </summary>
                Editable = 1, 
                /// <summary>
                /// The document actually contains the variable in its base data space
                /// </summary>
                Saveable = 2 
            }

            /// <summary>
            /// Represents the group relation types in the meta data.
            /// </summary>
            public enum GroupRelationType { 
                /// <summary>
                /// The group comes from the base data space of the document
                /// </summary>
                Inclusion = 0, 
                /// <summary>
                /// The group comes from the base data space of a parent document on the same tab
                /// </summary>
                Context, 
            }

            private Dictionary<string, DocumentRelationType> documentRelations = new Dictionary<string, DocumentRelationType>();
            private Dictionary<string, VariableRelationType> variableRelations = new Dictionary<string, VariableRelationType>();
            private Dictionary<string, GroupRelationType> groupRelations = new Dictionary<string, GroupRelationType>();

            /// <summary>
            /// Stores document -> document relations in the meta data. (The key is the document id String)
            /// </summary>
            public Dictionary<string, DocumentRelationType> DocumentRelations { get { return documentRelations; } }
            /// <summary>
            /// Stores document -> variable relations in the meta data. (The key is the variable id String)
            /// </summary>
            public Dictionary<string, VariableRelationType> VariableRelations { get { return variableRelations; } }
            /// <summary>
            /// Stories document -> group relations in the meta data. (The key is the group idstr)
            /// </summary>
            public Dictionary<string, GroupRelationType> GroupRelations { get { return groupRelations; } }

            /// <summary>
            /// Adds a document relation (inclusion/reference) to the meta data.
            /// </summary>
            /// <param name="idStr">The id string of the related document.</param>
            /// <param name="relationType">The document relation type (inclusion/reference).</param>
            public void AddDocumentRelation(string idStr, DocumentRelationType relationType)
            {
                // Null or empty ids are ignored without notice. A repeated id overwrites the
                // earlier relation type, because the value is assigned by indexer rather than
                // added.
                if (!string.IsNullOrEmpty(idStr))
                {
                    documentRelations[idStr] = relationType;
                }
            }

            /// <summary>
            /// Adds a variable relation to the meta data.
            /// </summary>
            /// <param name="idStr">The variable id as a string.</param>
            /// <param name="relationType">The kind of the variable relation (inclusion/editable/saveable).</param>
            public void AddVariableRelation(string idStr, VariableRelationType relationType)
            {
                if (!string.IsNullOrEmpty(idStr))
                {
                    variableRelations[idStr] = relationType;
                }
            }

            /// <summary>
            /// Adds a group relation to the meta data.
            /// </summary>
            /// <param name="idStr">The group id as as string.</param>
            /// <param name="relationType">The kind of the group relation (inclusion/context).</param>
            public void AddGroupRelation(string idStr, GroupRelationType relationType)
            {
                if (!string.IsNullOrEmpty(idStr))
                {
                    groupRelations[idStr] = relationType;
                }
            }

            /// <summary>
            /// Clears the meta data.
            /// </summary>
            public void Clear()
            {
                documentRelations.Clear();                
                groupRelations.Clear();
                variableRelations.Clear();                
            }

            /// <summary>
            /// Clones the meta data.
            /// </summary>
            /// <returns>The copy of the meta data.</returns>
            public object Clone()
            {
                // Each dictionary is copied into a fresh instance, so changes to the clone's
                // relations do not affect the original. The enum values themselves are copied by
                // value.
                DocumentMetaData result = new DocumentMetaData();
                foreach (var pair in documentRelations)
                    result.documentRelations[pair.Key] = pair.Value;
                foreach (var pair in variableRelations)
                    result.variableRelations[pair.Key] = pair.Value;
                foreach (var pair in groupRelations)
                    result.groupRelations[pair.Key] = pair.Value;
                return result;
            }
        }

        /// <summary>
        /// Provides the type of a document manager document.
        /// </summary>
        public enum DocumentType
        {
            /// <summary>
            /// A folder.
            /// </summary>
            Folder = 0,
            /// <summary>
            /// The open/save dialog's filter of every type.
            /// </summary>
            All = -1,
            /// <summary>
            /// The open/save dialog's entry for the local computer.
            /// </summary>
            MyComputer = -2,
            /// <summary>
            /// A saved selection of a data space.
            /// </summary>
            Selection = 1,
            /// <summary>
            /// A data space for preview only (not editable).
            /// </summary>
            Preview = 2,

            /// <summary>
            /// Other binary object.
            /// </summary>
            Other = 3,
            /// <summary>
            /// PDF content.
            /// </summary>
            Pdf = 4,
            /// <summary>
            /// Image.
            /// </summary>
            Image = 5,
            /// <summary>
            /// A data space template which generates data spaces.
            /// </summary>
            DataSpaceTemplate = 6,
            /// <summary>
            /// A dashboard template for defining dashboards.
            /// </summary>
            DashboardTemplate  = 7,
            /// <summary>
            /// General copy data parameters.
            /// </summary>
            CopyDataParameters = 8,
            /// <summary>
            /// A package used by the CyraVex migrator.
            /// </summary>
            MigratorPackage = 9,
            /// <summary>
            /// A report description.
            /// </summary>
            RDLReportTemplate = 10,
            /// <summary>
            /// A CyraVex cube.
            /// </summary>
            Cube = 11,
            /// <summary>
            /// A responsive dashboard.
            /// </summary>
            ResponsiveDashboard = 12,
            /// <summary>
            /// A budget template.
            /// </summary>
            BudgetTemplate = 13,
            /// <summary>
            /// A Portfolio template.
            /// </summary>
            PortfolioTemplate = 14,
            /// <summary>
            /// A WORD DOC.
            /// </summary>
            Doc = 15,
            /// <summary>
            /// An Excel sheet.
            /// </summary>
            Xls = 16,
            /// <summary>
            /// A calculation template.
            /// </summary>
            CalculationTemplate = 17,
            /// <summary>
            /// An external datasource record.
            /// </summary>
            ExternalDataSpace = 18,
            /// <summary>
            /// An ABC model.
            /// </summary>
            ABCModel = 19,
            /// <summary>
            /// A WORD DOCX.
            /// </summary>
            Docx = 20,
            /// <summary>
            /// An Excel XLSX sheet.
            /// </summary>
            Xlsx = 21,
            /// <summary>
            /// A schedule.
            /// </summary>
            Schedule = 22,
            /// <summary>
            /// A decision flow.
            /// </summary>
            DecisionFlow = 23,

            // Other names the designers use for the same types
            DataSpace = DataSpaceTemplate,
            Dashboard = DashboardTemplate,
            Report = RDLReportTemplate,
            BCC_RDL = RDLReportTemplate,
            WiseCube = Cube,
            DESIGN_ETL = ExternalDataSpace,
            DataSelection = Selection,
            User = Selection, // the cube's related documents: a user's saved selection (1) and a view (2)
            View = Preview


        }

        private CyraVexConnection connection;
        private int parentId;
        private int id;
        private string idStr;
        private string name;
        private DocumentType type;
        private string versionNumber;
        private string versionDescription;
        private DateTime createTime;
        private DateTime modifyTime;
        private string modifyUser;
        private DocumentParameters parameters;
        private int dataSize;
        private string lockUser;
        private DateTime lockTime;

        private byte[] thumbnail = null;
        private byte[] content = null;
        private DocumentMetaData metaData = new DocumentMetaData();
        private const string EXT_OTHER = ".i3oth"; // Binary
        private const string EXT_PDF = ".pdf"; // Document
        private const string EXT_IMAGE = ".i3img"; // Image
        private const string EXT_DATA_SPACE_TEMPLATE = ".i3ddl"; // DataSpace
        private const string EXT_DASHBOARD_TEMPLATE = ".i3dtl"; // Dashboard
        private const string EXT_COPY_DATA_PARAMETERS = ".i3cdp"; // Copy data
        private const string EXT_MIGRATOR_PACKAGE = ".i3etl"; // Migrator
        private const string EXT_RDL_REPORT_TEMPLATE = ".i3rdl"; // RDL
        private const string EXT_CUBE = ".i3cub"; // Cube
        private const string EXT_RESPONSIVE_TEMPLATE = ".i3drp"; //Responsive dashboard
        private const string EXT_BUDGET_TEMPLATE = ".i3bdg"; //Budget template
        private const string EXT_PORTFOLIO_TEMPLATE = ".i3prt"; //Portfolio template
        private const string EXT_DOC = ".doc";
        private const string EXT_XLS = ".xls";
        private const string EXT_CALCULATION = ".i3clc"; //Calculation template
        private const string EXT_EXTERNAL_DATA_SPACE = ".i3edl"; //External data space
        private const string EXT_ABC_MODEL = ".i3abc"; //ABC model
        private const string EXT_DOCX = ".docx";
        private const string EXT_XLSX = ".xlsx";
        private const string EXT_SCHEDULE = ".i3sch"; // Schedule
        private const string EXT_JPG = ".jpg"; // Image
        private const string EXT_JPEG = ".jpeg"; // Image
        private const string EXT_PNG = ".png"; // Image
        private const string EXT_BMP = ".bmp"; // Image
        private const string EXT_GIF = ".gif"; // Image
        private const string EXT_DECISION_FLOW = ".i3df"; // Decision flow

        private List<CyraVexDocument> path;
        private List<DocumentHistory> history;
        private object tag;

        private bool readOnly;

        private bool defaultFieldLoaded;
        private bool thumbnailLoaded;
        private bool contentLoaded;
        private bool metaDataLoaded;
        private bool pathLoaded;
        private bool historyLoaded;

        /// <summary>
        /// Gets the connection of the document.
        /// </summary>
        public CyraVexConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }
        /// <summary>
        /// Gets/sets the ID of the parent document.
        /// </summary>
        public int ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }
        /// <summary>
        /// Gets/sets the ID of the document.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Gets/sets the ID string of the document.
        /// </summary>
        public string IdStr
        {
            get { return idStr; }
            set { idStr = value; }
        }
        /// <summary>
        /// Gets/sets the name of the document.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Gets/sets the type of the document.
        /// </summary>
        public DocumentType Type
        {
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        /// Gets/sets the version number of the document.
        /// </summary>
        public string VersionNumber
        {
            get { return versionNumber; }
            set { versionNumber = value; }
        }
        /// <summary>
        /// Gets/sets the version description of the document.
        /// </summary>
        public string VersionDescription
        {
            get { return versionDescription; }
            set { versionDescription = value; }
        }
        /// <summary>
        /// Gets/sets the creation time of the document.
        /// </summary>
        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }
        /// <summary>
        /// Gets/sets the modification time of the document.
        /// </summary>
        public DateTime ModifyTime
        {
            get { return modifyTime; }
            set { modifyTime = value; }
        }
        /// <summary>
        /// Gets/sets the modifying user of the document.
        /// </summary>
        public string ModifyUser
        {
            get { return modifyUser; }
            set { modifyUser = value; }
        }
        /// <summary>
        /// Gets/sets the parameters of the document.
        /// </summary>
        public DocumentParameters Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        /// <summary>
        /// Gets/sts the size of the data of the document.
        /// </summary>
        public int DataSize
        {
            get { return dataSize; }
            set { dataSize = value; }
        }
        /// <summary>
        /// Gets/sets the locking user of the document.
        /// </summary>
        public string LockUser
        {
            get { return lockUser; }
            set { lockUser = value; }
        }
        /// <summary>
        /// Gets/sets the locking time of the document.
        /// </summary>
        public DateTime LockTime
        {
            get { return lockTime; }
            set { lockTime = value; }
        }
        /// <summary>
        /// Caches the thumbnail of the document.
        /// </summary>
        public byte[] Thumbnail
        {
            get { return thumbnail; }
            set { 
                thumbnail = value;
                thumbnailLoaded = true;
            }
        }
        /// <summary>
        /// Caches the content of the document.
        /// </summary>
        public byte[] Content
        {
            get { return content; }
            set 
            { 
                content = value;
                if (content != null)
                    dataSize = content.Length;
                else
                    dataSize = 0;
                contentLoaded = true;
            }
        }
        /// <summary>
        /// Caches the meta data of the document.
        /// </summary>
        public DocumentMetaData MetaData
        {
            get { return metaData; }
            set { 
                metaData = value;
                metaDataLoaded = true;
            }
        }
        public List<CyraVexDocument> Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Gets/sets the history of the server document store.
        /// </summary>
        public List<DocumentHistory> History
        {
            get { return history; }
            set { history = value; }
        }

        /// <summary>
        /// An application specific object can be stored in the document.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets whether the document is read only, because it is locked by another user.
        /// </summary>
        public bool ReadOnly
        {
            // A document is read-only only when it is locked by a user with a different name from
            // the connected user. With no lock user, no connection or no user info it is editable.
            // The readOnly field is not consulted.
            get { return !string.IsNullOrEmpty(lockUser) && connection != null && connection.UserInfo != null && connection.UserInfo.Name != lockUser; }
        }

        /// <summary>
        /// Gets whether the document is a root item in the document manager.
        /// </summary>
        public bool Root
        {
            // A root item is stored as its own parent, with Id equal to ParentId. The
            // path-building loop in GetDocuments relies on this to stop walking upward.
            get { return Id == ParentId; }
        }

        /// <summary>
        /// Creates an CyraVex document.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        public CyraVexDocument(CyraVexConnection connection)
        {
            this.connection = connection;
            // Both times start from the local clock for a new, unsaved document. Load is expected
            // to overwrite them with the stored values.
            createTime = modifyTime = DateTime.Now;
            parameters = new DocumentParameters();
        }

        /// <summary>
        /// Examines, if the document is a mapping of a local file.
        /// </summary>
        /// <returns>True, if the document is a local file mapping or has no name, false otherwise.</returns>
        public bool IsLocalFile()
        {
            // A local file's name is its full path (a repository name may hold '/', e.g. an old
            // version's date). A null name also counts as local.
            if (name != null)
                return System.IO.Path.IsPathRooted(name);
            return true;
        }

        /// <summary>
        /// Loads the document data from the database. (Does not load thumbnail, content or meta data.)
        /// </summary>
        /// <returns>Returns 0 or zero on success and other than 0 if error happened.</returns>
        public int Load()
        {
            return Load(idStr, true, false, false, false);
        }
        /// <summary>
        /// Loads the document data from the database. (Does not load thumbnail, content or meta data.)
        /// </summary>
        /// <param name="idStr">The ID of the documnet.</param>
        /// <returns>Returns 0  or zero on success and other than 0 if error happened.</returns>
        public int Load(string idStr)
        {
            return Load(idStr, true, false, false, false);
        }
        /// <summary>
        /// Loads the document data from the database. (Does not load content or meta data.)
        /// </summary>
        /// <param name="loadThumbnail">Is true if the thumbnail should be loaded, otherwise it is false.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Load(bool loadThumbnail)
        {
            return Load(idStr, true, loadThumbnail, false, false);
        }
        /// <summary>
        /// Loads the document data from the database. (Does not load content or meta data.)
        /// </summary>
        /// <param name="idStr">The ID of the documnet.</param>
        /// <param name="loadThumbnail">Is true if the thumbnail should be loaded, otherwise it is false.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Load(string idStr, bool loadThumbnail)
        {
            return Load(idStr, true, loadThumbnail, false, false);
        }
        /// <summary>
        /// Loads the document data from the database. (Does not thumbnail or meta data.)
        /// </summary>
        /// <param name="loadThumbnail">Is true if the thumbnail should be loaded, otherwise it is false.</param>
        /// <param name="loadContent">Is true if the content should be loaded, otherwise it is false.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Load(bool loadThumbnail, bool loadContent)
        {
            return Load(idStr, true, loadThumbnail, loadContent, false);
        }
        /// <summary>
        /// Loads the document data from the database. (Does not load meta data.)
        /// </summary>
        /// <param name="idStr">The ID of the documnet.</param>
        /// <param name="loadThumbnail">Is true if the thumbnail should be loaded, otherwise it is false.</param>
        /// <param name="loadContent">Is true if the content should be loaded, otherwise it is false.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Load(string idStr, bool loadThumbnail, bool loadContent)
        {
            return Load(idStr, true, loadThumbnail, loadContent, false);
        }
        /// <summary>
        /// Loads the document data from the database.
        /// </summary>
        /// <param name="idStr">The ID of the documnet.</param>
        /// <param name="loadThumbnail">Is true if the thumbnail should be loaded, otherwise it is false.</param>
        /// <param name="loadContent">Is true if the content should be loaded, otherwise it is false.</param>
        /// <param name="loadMetaData">Is true if the meta-data should be loaded, otherwise it is false.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Load(string idStr, bool loadThumbnail, bool loadContent, bool loadMetaData)
        {
            return Load(idStr, true, loadThumbnail, loadContent, loadMetaData);
        }

        /// <summary>
        /// Each flag is ORed into its loaded state, and only on success. A partial load never
        /// clears a part that was loaded earlier, and a failed load leaves every flag unchanged.
        /// </summary>
        private int Load(string idStr, bool loadDefaultField, bool loadThumbnail, bool loadContent, bool loadMetaData)
        {
            if (connection != null)
            {
                int result = DbDocument.CreateInstance(connection).Load(this, idStr, loadDefaultField, loadThumbnail, loadContent, loadMetaData);
                if (result == 0)
                {
                    defaultFieldLoaded |= loadDefaultField;
                    thumbnailLoaded |= loadThumbnail;
                    contentLoaded |= loadContent;
                    metaDataLoaded |= loadMetaData;
                }
                return result;

            }
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Returns true if the thumbnail has been loaded.
        /// </summary>
        /// <returns>Returns true if the thumbnail has been loaded.</returns>
        public bool HasLoadedThumbnail()
        {
            return thumbnailLoaded;
        }

        /// <summary>
        /// Loads the thumbnail of the document.
        /// </summary>
        /// <returns>Returns 0 on success and other than 0 if error happened. </returns>
        public int LoadThumbnail()
        {
            // The default fields are not reloaded, so the fields already in memory stay as they
            // are and only the thumbnail is added.
            return Load(idStr, false, true, false, false);
        }

        /// <summary>
        /// Returns true if the data has been loaded.
        /// </summary>
        /// <returns>Returns true if the data has been loaded.</returns>
        public bool HasLoadedContent()
        {
            return contentLoaded;
        }
        /// <summary>
        /// Loads the content of the document.
        /// </summary>
        /// <returns>Returns 0 on success and other than 0 if error happened. </returns>
        public int LoadContent()
        {
            return Load(idStr, false, false, true, false);
        }

        /// <summary>
        /// Returns true if the meta-data has been loaded.
        /// </summary>
        /// <returns>Returns true if the meta-data has been loaded.</returns>
        public bool HasLoadedMetaData()
        {
            return metaDataLoaded;
        }
        /// <summary>
        /// Loads the meta data of the document.
        /// </summary>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int LoadMetaData()
        {
            return Load(idStr, false, false, false, true);
        }

        /// <summary>
        /// Saves the document data into the database.
        /// </summary>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Save()
        {
            // Only the parts that were loaded or assigned are saved. This keeps a partial load
            // from overwriting stored content or meta data with empty values.
            return Save(thumbnailLoaded, contentLoaded, metaDataLoaded);
        }
        /// <summary>
        /// Saves the document data into the database.
        /// </summary>
        /// <param name="saveThumbnail">Specifies whether the thumbnail should be saved, too.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Save(bool saveThumbnail)
        {
            // Content and meta data still follow their loaded flags, so only the thumbnail choice
            // is explicit here.
            return Save(saveThumbnail, contentLoaded, metaDataLoaded);
        }
        /// <summary>
        /// Saves the document data into the database.
        /// </summary>
        /// <param name="saveThumbnail">Specifies whether the thumbnail should be saved, too.</param>
        /// <param name="saveContent">Specifies whether the content should be saved, too.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Save(bool saveThumbnail, bool saveContent)
        {
            return Save(saveThumbnail, saveContent, metaDataLoaded);
        }

        /// <summary>
        /// Saves the document data into the database.
        /// </summary>
        /// <param name="saveThumbnail">Specifies whether the thumbnail should be saved, too.</param>
        /// <param name="saveContent">Specifies whether the content should be saved, too.</param>
        /// <param name="saveMetaData">Specifies whether the meta is should be saved, too.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int Save(bool saveThumbnail, bool saveContent, bool saveMetaData)
        {
            if (connection != null)
                return DbDocument.CreateInstance(connection).Save(connection, this, saveThumbnail, saveContent, saveMetaData);
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Deletes the document from the database.
        /// </summary>
        /// <returns>Returns 0  on success and other than 0 if error happened.</returns>
        public int Delete()
        {
            if (connection != null)
                return DbDocument.CreateInstance(connection).Delete(connection, this);
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Returns true if the document path has been loaded.
        /// </summary>
        /// <returns>Returns true if the document path has been loaded.</returns>
        public bool HasLoadedPath()
        {
            return pathLoaded;
        }
        /// <summary>
        /// Loads the path of the document.
        /// </summary>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int LoadPath()
        {
            if (connection != null)
            {
                int result = DbDocument.CreateInstance(connection).LoadPath(connection, this);
                // The flag is replaced rather than ORed, so a failed reload marks the path as not
                // loaded.
                pathLoaded = result == 0;
                return result;
            }
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Returns true if the document history has been loaded.
        /// </summary>
        /// <returns>Returns true if the document history has been loaded.</returns>
        public bool HasLoadedHistory()
        {
            return historyLoaded;
        }
        /// <summary>
        /// Loads the history of the document.
        /// </summary>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int LoadHistory()
        {
            if (connection != null)
            {
                int result = DbDocument.CreateInstance(connection).LoadHistory(connection, this);
                historyLoaded = result == 0;
                return result;
            }
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Rolls back the document to an item of the document history.
        /// </summary>
        /// <param name="history">The document history item to which should be rolled back.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int RollbackHistory(DocumentHistory history)
        {
            if (connection != null)
                return DbDocument.CreateInstance(connection).RollbackHistory(connection, this, history);
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Returns the numeric part at the given position of a dotted version. With "2.7", index 0
        /// gives 2 and index 1 gives 7. A missing, null or non-numeric part gives 0.
        /// </summary>
        public int GetVersionPart(int index)
        {
            string[] parts = new string[] { };
            if (VersionNumber != null)
                parts = VersionNumber.Split(new char[] { '.' });

            int val = 0;
            if (parts.Length > index)
                int.TryParse(parts[index], out val);
            return val;
        }

        /// <summary>
        /// A blank version becomes "1.0". Otherwise the minor number is raised and any build or
        /// revision part is dropped, so "1.9.3" becomes "1.10".
        /// </summary>
        public void IncrementVersion()
        {
            if (String.IsNullOrWhiteSpace(versionNumber))
            {
                versionNumber = "1.0";
                return;
            }

            // System.Version throws for a non-blank string it cannot parse, or for one with fewer
            // than two parts such as "3".
            System.Version version = new System.Version(versionNumber);
            System.Version newVersion = new System.Version(version.Major, version.Minor + 1);
            versionNumber = newVersion.ToString();
        }    

        /// <summary>
        /// Gets the Recovery Point of the document based on its History Item.
        /// </summary>
        /// <param name="history">The document history item for which the Recovery Point needs to be retreived.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int GetRecoveryPoint(DocumentHistory history)
        {
            if (connection != null)
                return DbDocument.CreateInstance(connection).GetRecoveryPoint(connection, this, history);
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Sets the Recovery Point of the document for the last history item.
        /// </summary>
        /// <param name="version">The version of the recovery point.</param>
        /// <param name="description">The description of the recovery point.</param>
        /// <returns>Returns 0 on success and other than 0 if error happened.</returns>
        public int SetRecoveryPoint(string version, string description)
        {
            if (connection != null)
                return DbDocument.CreateInstance(connection).SetRecoveryPoint(connection, this, version, description);
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Creates a new root document in the database.
        /// </summary>
        /// <param name="idStr">The ID of the new root document.</param>
        /// <param name="name">Th ename of the new root document.</param>
        /// <returns>Returns 0  on success and other than 0 if error happened.</returns>
        public int CreateRoot(string idStr, string name)
        {
            if (connection != null)
                return DbDocument.CreateInstance(connection).CreateRoot(connection, this, GetCorrectIdStr(idStr), GetCorrectName(name));
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Locks the document to manipulate its data in the database.
        /// </summary>
        /// <returns>Returns 0  on success and other thanj 0 if error happened.</returns>
        public int Lock()
        {
            if (connection != null)
            {
                // An id of 0 means the document has not been stored yet, so locking is refused
                // with code 4 without calling the server.
                if (id != 0)
                    return DbDocument.CreateInstance(connection).Lock(this);
                else
                    return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            }
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Releases the lock of the document.
        /// </summary>
        /// <returns>Returns 0  on success and other than 0 if error happened.</returns>
        public int UnLock()
        {
            if (connection != null)
            {
                if (id != 0)
                    return DbDocument.CreateInstance(connection).UnLock(this);
                else
                    return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            }
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Updates the lock of the document if locked by the same user, or locks the document if not.
        /// </summary>
        /// <returns>Returns 0  on success and other than 0 if error happened.</returns>
        public int UpdateLock()
        {
            if (connection != null)
            {
                if (id != 0)
                    return DbDocument.CreateInstance(connection).UpdateLock(this);
                else
                    return CyraVex.DB.DbCode.ERR_NO_ID_DEFINED;
            }
            else
                return CyraVex.DB.DbCode.ERR_NO_CONNECTION;
        }

        /// <summary>
        /// Gets a list of the documents available.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <returns>The list of the documents, or null on error.</returns>
        public static List<CyraVexDocument> GetDocuments(CyraVexConnection connection)
        {
            return GetDocuments(connection, false, false);
        }
        /// <summary>
        /// Gets a list of the documents available.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="loadThumbnail">Is true if the thumbnails should be loaded, otherwise it is false.</param>
        /// <returns>The list of the documents, or null on error.</returns>
        public static List<CyraVexDocument> GetDocuments(CyraVexConnection connection, bool loadThumbnail)
        {
            return GetDocuments(connection, loadThumbnail, false);
        }


        /// <summary>
        /// Gets a list of the documents available.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="loadThumbnail">Is true if the thumbnails should be loaded, otherwise it is false.</param>
        /// <param name="loadAllRoots">Specifies whether all root items need to be loaded.</param>
        /// <returns>The list of the documents, or null on error.</returns>
        public static List<CyraVexDocument> GetDocuments(CyraVexConnection connection, bool loadThumbnail, bool loadAllRoots)
        {
            return GetDocuments(connection, loadThumbnail, loadAllRoots, false);
           
        }

        /// <summary>
        /// Gets a list of the documents available.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="loadThumbnail">Is true if the thumbnails should be loaded, otherwise it is false.</param>
        /// <param name="loadAllRoots">Specifies whether all root items need to be loaded.</param>
        /// <param name="loadPaths">Specifies whether all paths need to be loaded for documents.</param>
        /// <returns>The list of the documents, or null on error.</returns>
        public static List<CyraVexDocument> GetDocuments(CyraVexConnection connection, bool loadThumbnail, bool loadAllRoots, bool loadPaths)
        {
            List<CyraVexDocument> result = new List<CyraVexDocument>();
            // A failed load gives null rather than a partial list, so callers must tell null apart
            // from an empty list.
            if (DbDocument.CreateInstance(connection).Load(result, loadThumbnail) != 0)
                return null;

            // Unless all roots are asked for, only the single root picked by GetRootDocument is
            // kept and the other self-parented items are removed.
            if (!loadAllRoots)
            {
                CyraVexDocument rootDocument = GetRootDocument(result);
                if (rootDocument != null)
                {
                    for (int i = 0; i < result.Count; i++)
                    {
                        if (result[i].Root && result[i] != rootDocument)
                        {
                            result.RemoveAt(i);
                            // The index is stepped back after RemoveAt so that the item which
                            // shifted into this slot is examined too.
                            i--;
                        }
                    }
                }
            }

            if (loadPaths)
            {
                var dictionary = new Dictionary<int, CyraVexDocument>();
                for (int i = 0; i < result.Count; i++)
                    dictionary[result[i].Id] = result[i];

                for (int i = 0; i < result.Count; i++)
                {
                    CyraVexDocument parent = result[i];
                    // Walks upward and inserts each ancestor at the front, so Path runs from the
                    // root down to the direct parent. A parent id missing from the list ends the
                    // walk early. A parent cycle that never reaches a self-parented item would not
                    // end.
                    while (parent.Id != parent.ParentId)
                    {
                        if (dictionary.TryGetValue(parent.ParentId, out parent))
                        {
                            // Documents without ancestors in the list keep a null Path, not an
                            // empty list.
                            if (result[i].Path == null)
                                result[i].Path = new List<CyraVexDocument>();
                            result[i].Path.Insert(0, parent);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a list of the documents available.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="parentIdStr">The id string of the parent entry of the searched documents.</param>
        /// <param name="documentName">The name of the searched documents.</param>
        /// <returns>The list of the documents, or null on error.</returns>
        public static List<CyraVexDocument> GetDocuments(CyraVexConnection connection, string parentIdStr, string documentName)
        {
            return GetDocuments(connection, parentIdStr, documentName, false);
        }
        /// <summary>
        /// Gets a list of the documents available.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="parentIdStr">The id string of the parent entry of the searched documents.</param>
        /// <param name="documentName">The name of the searched documents.</param>
        /// <param name="loadThumbnail">Is true if the thumbnails should be loaded, otherwise it is false.</param>
        /// <returns>The list of the documents, or null on error.</returns>
        public static List<CyraVexDocument> GetDocuments(CyraVexConnection connection, string parentIdStr, string documentName, bool loadThumbnail)
        {
            List<CyraVexDocument> result = new List<CyraVexDocument>();
            if (DbDocument.CreateInstance(connection).Load(result, parentIdStr, documentName, loadThumbnail) != 0)
                return null;
            return result;
        }

        /// <summary>
        /// Gets a document instance.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="idStr">The id string of the document.</param>
        /// <returns>The document, or null on error.</returns>
        public static CyraVexDocument GetDocument(CyraVexConnection connection, string idStr)
        {
            return GetDocument(connection, idStr, false, false, false);
        }
        /// <summary>
        /// Gets a document instance.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="idStr">The id string of the document.</param>
        /// <param name="loadThumbnail">Is true if the thumbnail should be loaded, otherwise it is false.</param>
        /// <param name="loadContent">Is true if the content should be loaded, otherwise it is false.</param>
        /// <param name="loadMetaData">Is true if the meta data sould be loaded, otherwise it is false.</param>
        /// <returns>The document, or null on error.</returns>
        public static CyraVexDocument GetDocument(CyraVexConnection connection, string idStr, bool loadThumbnail, bool loadContent, bool loadMetaData)
        {
            CyraVexDocument result = new CyraVexDocument(connection);
            if (result.Load(idStr, loadThumbnail, loadContent, loadMetaData) != 0)
                return null;
            return result;
        }

        public static CyraVexDocument GetCreateHome(CyraVexConnection connection)
        {
            CyraVexDocument result = new CyraVexDocument(connection);
            // The home folder's id is the user name with backslashes replaced, which matches the
            // id CreateRoot assigns, so later lookups find the same folder.
            if (result.Load(GetCorrectIdStr(connection.UserInfo.Name), false, false, false) != 0)
            {
                // Creating home directory
                DbDocument.CreateInstance(connection);
                if (result.CreateRoot(connection.UserInfo.Name, connection.UserInfo.Name) != 0)
                    return null;
            }
            return result;
        }

        /// <summary>
        /// Assumes a non-null argument. Replace is called directly, so null throws.
        /// </summary>
        internal static string GetCorrectIdStr(string idStr)
        {
            return idStr.Replace("\\", "_");
        }

        internal static string GetCorrectName(string name)
        {
            return name.Replace("\\", " ");
        }

        /// <summary>
        /// Gets the root document of a list.
        /// </summary>
        /// <param name="documents">The list of the documents where to find the root document.</param>
        /// <returns>The root document of the list if found.</returns>
        public static CyraVexDocument GetRootDocument(List<CyraVexDocument> documents)
        {
            if (documents != null)
            {
                CyraVexDocument result = null;
                foreach (CyraVexDocument document in documents)
                {
                    if (document.Root)
                    {
                        // The fixed root id wins at once. Otherwise the self-parented item with
                        // the lowest Id is chosen, and null is returned when there is none.
                        if (document.idStr == ROOT_FOLDER_IDSTR)
                            return document;
                        else if (result != null)
                        {
                            if (document.Id < result.Id)
                                result = document;
                        }
                        else
                            result = document;
                    }
                }
                return result;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the extension of an CyraVex document depending on its type.
        /// </summary>
        /// <param name="type">The type of the document.</param>
        /// <returns>The extension of the document file.</returns>
        public static string GetExtension(DocumentType type)
        {
            switch (type)
            {
                case DocumentType.Pdf:
                    return EXT_PDF;
                case DocumentType.Image:
                    return EXT_IMAGE;
                case DocumentType.DataSpaceTemplate:
                    return EXT_DATA_SPACE_TEMPLATE;
                case DocumentType.DashboardTemplate:
                    return EXT_DASHBOARD_TEMPLATE;
                case DocumentType.CopyDataParameters:
                    return EXT_COPY_DATA_PARAMETERS;
                case DocumentType.MigratorPackage:
                    return EXT_MIGRATOR_PACKAGE;
                case DocumentType.RDLReportTemplate:
                    return EXT_RDL_REPORT_TEMPLATE;
                case DocumentType.Cube:
                    return EXT_CUBE;
                case DocumentType.ResponsiveDashboard:
                    return EXT_RESPONSIVE_TEMPLATE;
                case DocumentType.BudgetTemplate:
                    return EXT_BUDGET_TEMPLATE;
                case DocumentType.PortfolioTemplate:
                    return EXT_PORTFOLIO_TEMPLATE;
                case DocumentType.Doc:
                    return EXT_DOC;
                case DocumentType.Xls:
                    return EXT_XLS;
                case DocumentType.CalculationTemplate:
                    return EXT_CALCULATION;
                case DocumentType.ExternalDataSpace:
                    return EXT_EXTERNAL_DATA_SPACE;
                case DocumentType.ABCModel:
                    return EXT_ABC_MODEL;
                case DocumentType.Docx:
                    return EXT_DOCX;
                case DocumentType.Xlsx:
                    return EXT_XLSX;
                case DocumentType.Schedule:
                    return EXT_SCHEDULE;
                case DocumentType.DecisionFlow:
                    return EXT_DECISION_FLOW;
                default:
                    return EXT_OTHER;

            }
        }

        /// <summary>
        /// Determines the type of an CyraVex document based onthe format of the document.
        /// </summary>
        /// <param name="path">The path of the document.</param>
        /// <returns>Returns the type of the CyraVex document.</returns>
        public static DocumentType GetType(string path)
        {
            // Matching ignores case. A path with no extension yields "", which falls to Other, and
            // a null path yields null, on which ToLower throws.
            switch (System.IO.Path.GetExtension(path).ToLower())
            {
                case EXT_IMAGE:
                    return DocumentType.Image;
                case EXT_PDF:
                    return DocumentType.Pdf;
                case EXT_DATA_SPACE_TEMPLATE:
                    return DocumentType.DataSpaceTemplate;
                case EXT_DASHBOARD_TEMPLATE:
                    return DocumentType.DashboardTemplate;
                case EXT_COPY_DATA_PARAMETERS:
                    return DocumentType.CopyDataParameters;
                case EXT_MIGRATOR_PACKAGE:
                    return DocumentType.MigratorPackage;
                case EXT_RDL_REPORT_TEMPLATE:
                    return DocumentType.RDLReportTemplate;
                case EXT_CUBE:
                    return DocumentType.Cube;
                case EXT_RESPONSIVE_TEMPLATE:
                    return DocumentType.ResponsiveDashboard;
                case EXT_BUDGET_TEMPLATE:
                    return DocumentType.BudgetTemplate;
                case EXT_PORTFOLIO_TEMPLATE:
                    return DocumentType.PortfolioTemplate;
                case EXT_DOC:
                    return DocumentType.Doc;
                case EXT_XLS:
                    return DocumentType.Xls;
                case EXT_CALCULATION:
                    return DocumentType.CalculationTemplate;
                case EXT_EXTERNAL_DATA_SPACE:
                    return DocumentType.ExternalDataSpace;
                case EXT_ABC_MODEL:
                    return DocumentType.ABCModel;
                // The common image extensions map to Image, but GetExtension gives the .i3img
                // extension for Image, so the two do not round-trip for these files.
                case EXT_JPG:
                case EXT_JPEG:
                case EXT_PNG:
                case EXT_GIF:
                case EXT_BMP:
                    return DocumentType.Image;
                case EXT_DOCX:
                    return DocumentType.Docx;
                case EXT_XLSX:
                    return DocumentType.Xlsx;
                case EXT_SCHEDULE:
                    return DocumentType.Schedule;
                case EXT_DECISION_FLOW:
                    return DocumentType.DecisionFlow;
                // Other and any unknown extension fall through to here. GetExtension likewise
                // returns .i3oth for Folder and any type it does not list.
                default:
                    return DocumentType.Other;
            }
        }

        /// <summary>
        /// Returns the name of the document.
        /// </summary>
        /// <returns>Returns the name of the document.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Duplicates the instance of the document.
        /// </summary>
        /// <returns>Returns the duplicate of the document instance.</returns>
        public object Clone()
        {
            CyraVexDocument result = new CyraVexDocument(connection);
            result.parentId = parentId;
            result.id = id;
            result.idStr = idStr;
            result.name = name;
            result.type = type;
            result.versionNumber = versionNumber;
            result.versionDescription = versionDescription;
            result.createTime = createTime;
            result.modifyTime = modifyTime;
            result.modifyUser = modifyUser;
            if (parameters != null)
                result.parameters = new DocumentParameters(parameters.ToString());
            result.dataSize = dataSize;
            result.lockUser = lockUser;
            result.lockTime = lockTime;
            // The thumbnail and content arrays are shared with the original, not copied, so
            // changing their bytes in place affects both documents.
            result.thumbnail = thumbnail;
            result.content = content;
            if (metaData != null)
                result.metaData = (DocumentMetaData)metaData.Clone();
            if (path != null)
            {
                result.path = new List<CyraVexDocument>();
                for (int i = 0; i < path.Count; i++)
                    result.path.Add((CyraVexDocument)path[i].Clone());
            }
            result.readOnly = readOnly;
            result.tag = tag;

            result.defaultFieldLoaded = defaultFieldLoaded;
            result.thumbnailLoaded = thumbnailLoaded;
            result.contentLoaded = contentLoaded;
            result.metaDataLoaded = metaDataLoaded;
            // History and its loaded flag are not copied, so the clone reports that no history has
            // been loaded.
            result.pathLoaded = pathLoaded;

            return result;
        }

        /// <summary>
        /// Provides the history item of a document in the document manager.
        /// </summary>
        public class DocumentHistory
        {
            private int id;
            private string modifyUser;
            private DateTime modifyTime;
            private string versionNumber;
            private string versionDescription;

            /// <summary>
            /// Gets/sets the id of the history item.
            /// </summary>
            public int Id
            {
                get { return id; }
                set { id = value; }
            }
            /// <summary>
            /// Gets/sets the modifying user of the history item.
            /// </summary>
            public string ModifyUser
            {
                get { return modifyUser; }
                set { modifyUser = value; }
            }
            /// <summary>
            /// Gets/sets the modify ime fo the history item.
            /// </summary>
            public DateTime ModifyTime
            {
                get { return modifyTime; }
                set { modifyTime = value; }
            }

            /// <summary>
            /// Gets/sets the version number of the history item.
            /// </summary>
            public string VersionNumber
            {
                get { return versionNumber; }
                set { versionNumber = value; }
            }

            /// <summary>
            /// Gets/sets the version description of the history item.
            /// </summary>
            public string VersionDescription
            {
                get { return versionDescription; }
                set { versionDescription = value; }
            }
        }

        /// <summary>
        /// Represents a class that supports the serialization and deserialization of its class to/from a document.
        /// </summary>
        public interface IDocumentSerializable
        {
            /// <summary>
            /// Opens the class instance from the instance of an CyraVex document.
            /// </summary>
            /// <param name="document">The instance of the CyraVex document. It should be a DataSpace document.</param>
            void Open(CyraVexDocument document);
            /// <summary>
            /// Saves the class instance into an instance of a CyraVex document.
            /// </summary>
            /// <param name="document">The instance of the CyraVex document. It should be a DataSpace document.</param>
            void Save(CyraVexDocument document);
        }
    }

    /// <summary>
    /// Represents an CyraVex server object.
    /// </summary>
    public class CyraVexObject
    {
        private int id;
        private int groupId;
        private string idStr;
        private string name;

        /// <summary>
        /// Gets/sets the ID of the object.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Gets/sets the ID of the group to which the object belongs.
        /// </summary>
        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }
        /// <summary>
        /// Gets/sets the ID string of the object.
        /// </summary>
        public string IdStr
        {
            get { return idStr; }
            set { idStr = value; }
        }
        /// <summary>
        /// Gets/sets the name of the object.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private List<CyraVexObject> parents = new List<CyraVexObject>();
        /// <summary>
        /// Gets/sets the parent items.
        /// </summary>
        public List<CyraVexObject> Parents
        {
            get { return parents; }
            set { parents = value; }
        }

        private List<CyraVexObject> childs = new List<CyraVexObject>();
        /// <summary>
        /// Gets/sets the child items.
        /// </summary>
        public List<CyraVexObject> Childs
        {
            get { return childs; }
            set { childs = value; }
        }

        /// <summary>
        /// Creates an CyraVex object instance.
        /// </summary>
        public CyraVexObject()
        {
        }

        /// <summary>
        /// Gets a list of the available objects.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="dimensionId">The ID of the parent dimension of the objects.</param>
        /// <returns>Returns the list of the objects.</returns>
        public static List<CyraVexObject> GetObjects(CyraVexConnection connection, int dimensionId)
        {
            List<CyraVexObject> result = new List<CyraVexObject>();
            // Returns null on failure and an empty list when the dimension has no objects.
            if (DB.DbObject.CreateInstance(connection).Load(result, dimensionId) != 0)
                return null;
            return result;
        }
        /// <summary>
        /// Gets a list of the available objects.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="dimensionId">The ID of the parent dimension of the objects.</param>
        /// <param name="groupIdStr">The id string of the parent group item of the objects.</param>
        /// <returns>Returns the list of the objects.</returns>
        public static List<CyraVexObject> GetObjects(CyraVexConnection connection, int dimensionId, string groupIdStr)
        {
            List<CyraVexObject> result = new List<CyraVexObject>();
            if (DB.DbObject.CreateInstance(connection).Load(result, dimensionId, groupIdStr) != 0)
                return null;
            return result;
        }
        /// <summary>
        /// Gets an object instance.
        /// </summary>
        /// <param name="connection">The CyraVex server connection.</param>
        /// <param name="dimensionId">The ID of the parent dimension of the objects.</param>
        /// <param name="idStr">The id string of the object.</param>
        /// <returns>Returns an object instance.</returns>
        public static CyraVexObject GetObject(CyraVexConnection connection, int dimensionId, string idStr)
        {
            CyraVexObject result = new CyraVexObject();
            // An unsuccessful load gives null. The returned id string is also checked, so a load
            // that fills in a different object than the one asked for still gives null.
            if (DB.DbObject.CreateInstance(connection).Load(result, dimensionId, idStr) != 0)
                return null;
            if (result == null || result.IdStr != idStr)
                return null;
            return result;
        }

        /// <summary>
        /// Returns the name of the object.
        /// </summary>
        /// <returns>Returns the name of the object.</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
