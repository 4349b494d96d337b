/*
 * Holds a list of DocumentInfo entries, exposes flows and models as filtered copies of it, and
 * collects diagnostics under a root item created on first use. The root is built by the first
 * AddDiagItem call and takes its Source from the first document at that moment. Documents added
 * before that call set the label; later changes to the list do not update it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DecisionEngine
{
    /// <summary>
    /// Collection of <see cref="DocumentInfo"/>
    /// </summary>
    [Serializable]
    public class DocumentsInfo
    {
        public const int FLOW_DOCUMET = 23;
        public const int MODEL_DOCUMENT = 18;
        [XmlIgnore]
        public int MainFolder;
        [XmlIgnore]
        public string MainFolderName;
        public DiagItem Diagnostics;

        /// <summary>
        /// Backing store for every view. The parameterless constructor creates it empty, and the
        /// folder constructor chains to that one.
        /// </summary>
        List<DocumentInfo> documents;

        public List<DocumentInfo> Flows
        {
            get
            {
                // A new list is built on each access, so adding to the result does not add a
                // document here.
                List<DocumentInfo> result = new List<DocumentInfo>();
                foreach (var v in documents)
                {
                    if (v.DocumentType == FLOW_DOCUMET)
                        result.Add(v);
                }
                return result;
            }
        }
        public List<DocumentInfo> Models
        {
            get
            {
                List<DocumentInfo> result = new List<DocumentInfo>();
                foreach (var v in documents)
                {
                    if (v.DocumentType == MODEL_DOCUMENT)
                        result.Add(v);
                }
                return result;
            }
        }

        public DocumentsInfo()
        {
            documents = new List<DocumentInfo>();
        }
        public DocumentsInfo(string folderName)
            : this()
        {
            this.MainFolderName = folderName;
        }
        public void AddDiagItem(DiagItem.DiagType type, string model, string source, string message)
        {
            // Creates the root lazily, so Diagnostics stays null until the first item is added;
            // the model name goes into Name so entries can be told apart per document.
            if (Diagnostics == null)
                Diagnostics = CreateRoot();
            if (Diagnostics.Items == null)
                Diagnostics.Items = new List<DiagItem>();
            Diagnostics.Items.Add(new DiagItem { Type = type, Name = model, Source = source, Message = message });
        }
        public void AddDiagItem(DiagItem.DiagType type, string source, string message)
        {
            if (Diagnostics == null)
                Diagnostics = CreateRoot();
            if (Diagnostics.Items == null)
                Diagnostics.Items = new List<DiagItem>();
            Diagnostics.Items.Add(new DiagItem { Type = type, Source = source, Message = message });
        }
        public void AddDiagItem(string name, DiagItem col)
        {
            // A null item is ignored; otherwise the item is attached whole as one child of the
            // root, keeping its own nested Items.
            if (col == null)
                return;
            if (Diagnostics == null)
                Diagnostics = CreateRoot();
            if (Diagnostics.Items == null)
                Diagnostics.Items = new List<DiagItem>();
            Diagnostics.Items.Add(col);
        }
        DiagItem CreateRoot()
        {
            // Source stays null when no document is present yet.
            DiagItem result = new DiagItem { Type = DiagItem.DiagType.Info };
            DocumentInfo i = GetSelectedDocument();
            if (i != null)
                result.Source = i.GetTypedName();
            return result;
        }

        /// <summary>
        /// Get documents collection.
        /// </summary>
        /// <param name="fileType">Type of documents:
        /// Flow=23; Model=18
        /// </param>
        /// <returns></returns>
        public List<DocumentInfo> GetList(int fileType)
        {
            // Returns the live list rather than a copy, so changes made through it are seen by
            // Flows, Models and GetSelectedDocument.
            return documents;
        }
        /// <summary>
        /// Get first document.
        /// </summary>
        /// <returns>null if not documents are present.</returns>
        public DocumentInfo GetSelectedDocument()
        {
            if (documents.Count > 0)
                return documents[0];
            return null;
        }
    }
}
