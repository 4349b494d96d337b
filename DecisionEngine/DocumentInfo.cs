using System;
using System.IO;
using System.Xml.Serialization;

namespace DecisionEngine
{
    /// <summary>
    /// Serializable class describing the status of decision model files for the 
    /// External Data Collector plug-in for Decisions.
    /// </summary>
    [Serializable]
    public class DocumentInfo : IComparable
    {
        [XmlIgnore]
        public int DbCounter;
        /// <summary>
        /// Document type: Flow=23; Model=18
        /// </summary>
        [XmlIgnore]
        public int DocumentType;
        /// <summary>
        /// Decision model database ID.
        /// </summary>
        [XmlIgnore]
        public int DocumentId { get; set; }
        /// <summary>
        /// String version of <see cref="DocumentId"/>
        /// </summary>
        [XmlIgnore]
        public string DocumentIdStr { get; set; }

        /// <summary>
        /// source data model name.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// Path to file on the local file system.
        /// </summary>
        [XmlAttribute]
        public string Path { get; set; }

        /// <summary>
        /// Date of registration of the model on the server
        /// </summary>
        [XmlIgnore]
        public bool ServerDateSpecified { get; set; }
        /// <summary>
        /// Date of registration of the model on the server
        /// </summary>
        [XmlAttribute]
        public DateTime ServerDate { get; set; }
        /// <summary>
        /// Version from the server.
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Date of model in the local file system. Used for deciding if the model has been updated.
        /// </summary>
        [XmlIgnore]
        public bool LocalDateSpecified { get; set; }
        /// <summary>
        /// Date of model in the local file system. Used for deciding if the model has been updated.
        /// </summary>
        [XmlAttribute]
        public DateTime LocalDate { get; set; }

        /// <summary>
        /// Registration status based on properties <see cref="DocumentId"/>, <see cref="LocalDate"/> and <see cref="ServerDate"/>.
        /// </summary>
        [XmlText]
        public string Status
        {
            get
            {
                string value = null;
                // A positive DocumentId means the document is known in the database; zero or
                // negative reports Offline.
                if (DocumentId > 0)
                {
                    if (LocalDateSpecified == false)
                    {
                        value = "Unregistered";
                    }
                    else
                    {
                        value = "Registered";
                        // NEW is appended only when the server copy is strictly later than the
                        // local file.
                        if (ServerDate > LocalDate)
                            value += " NEW";
                    }
                }
                else
                {
                    value = "Offline";
                }
                // More than one database match marks the entry as ambiguous, whatever the base
                // status.
                if (DbCounter > 1)
                    value += " Ambiguous";
                return value;
            }
            // Empty setter exists so XmlSerializer accepts the property; the text is always
            // recomputed.
            set { }
        }

        /// <summary>
        /// Parameterless constructor is required by XmlSerializer.
        /// </summary>
        DocumentInfo() { }
        public DocumentInfo(int fileType)
        {
            DocumentType = fileType;
        }
        public DocumentInfo(FileInfo fileInfo, int fileType)
        {
            // Cuts a fixed prefix and suffix from the file name: models drop 5 leading and 6
            // trailing chars (11 total), flows 4 and 5 (9 total). Shorter names make Substring
            // throw.
            int startIndex = fileType == DocumentsInfo.MODEL_DOCUMENT ? 5 : 4;
            int endIndex = fileType == DocumentsInfo.MODEL_DOCUMENT ? 11 : 9;
            Name = DecisionLibrary.CorrectName(fileInfo.Name.Substring(startIndex, fileInfo.Name.Length - endIndex));
            DocumentType = fileType;
            Path = @"~\App_Data\";
            DateTime d = fileInfo.LastWriteTime;
            // Drops milliseconds so the stamp compares equal after XML round-trips at second
            // precision.
            LocalDate = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, DateTimeKind.Unspecified);
            LocalDateSpecified = true;
        }
        public override bool Equals(object obj)
        {
            DocumentInfo other = obj as DocumentInfo;
            if (other == null)
                return false;
            // Equality ignores name case and also requires the same DocumentType.
            return (string.Compare(this.Name, other.Name, true) == 0 && DocumentType == other.DocumentType);
        }
        public override int GetHashCode()
        {
            // Hash uses only the lower-cased name, consistent with the case-insensitive Equals;
            // Name must not be null.
            return Name.ToLower().GetHashCode();
        }
        public int CompareTo(object obj)
        {
            DocumentInfo other = obj as DocumentInfo;
            if (other == null)
                return -1;
            // Orders by name ignoring case, then by DocumentType, so a model (18) sorts before a
            // flow (23) of the same name.
            int order = string.Compare(Name, other.Name, true);
            if (order == 0)
                order = DocumentType - other.DocumentType;
            return order;
        }

        /// <summary>
        /// Get name with extension for scripting.
        /// </summary>
        /// <returns>Name</returns>
        public string GetTypedName()
        {
            return (DocumentType == DocumentsInfo.MODEL_DOCUMENT ? "Model" : "Flow") + Name;
        }
        /// <summary>
        /// Get version from the server.
        /// </summary>
        /// <returns>Version string.</returns>
        public string GetVersion()
        {
            if (Version != null)
                return Version;
            return "1.0.0.0";
        }
        /// <summary>
        /// Get full name to file in the local storage.
        /// </summary>
        /// <returns>File name.</returns>
        public string GetTypedNameWithExtension()
        {
            return GetTypedName() + (DocumentType == DocumentsInfo.MODEL_DOCUMENT ? ".i3edl" : ".i3df");
        }
    }
}
