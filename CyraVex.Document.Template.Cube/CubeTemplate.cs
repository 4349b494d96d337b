/*
 * Models a cube template document: its general settings, data filters, measure-space layouts and
 * related document ids, optionally followed by a processed data space. Save turns the template
 * into bytes through Serialize and stores them on the CyraVexDocument, together with metadata and
 * a Data parameter. Open goes the other way through Deserialize, then takes the comment from the
 * document parameters. The byte format is a single-line UTF-8 CubeTemplate XML element, then two
 * zero bytes, then, when SaveWithData is set, the data space's own binary form. Deserialize must
 * read the XML parts in the order Serialize writes them, because the nested objects read straight
 * from the shared reader.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

using CyraVex.Objects;
using CyraVex.DataEngine;
using CyraVex.Types;
using CyraVex.Types.Objects;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using System.ComponentModel.Design;
using CyraVex.Types.Data;
using CyraVex.Document.Template.Cube.TypeEditors;
using CyraVex.Types.Util;
using CyraVex.Types.Design.Objects;
using System.ComponentModel.Design.Serialization;

namespace CyraVex.Document.Template.Cube
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    [TypeConverter(typeof(CyraVex.Types.Attribute.SimpleTypeConverter))]
	public class CubeTemplate : CyraVexDocument.IDocumentSerializable
	{
        #region Delegates, Events

        public delegate void SimpleEventDelegate(object sender, string propertyName);
        /// <summary>
        /// Raised with a property name after CubeReadOnly or ParameterSet is set, and on demand
        /// through DoGeneralPropertyEditor.
        /// </summary>
        public event SimpleEventDelegate DocumentPropertyChanged;

        #endregion

        #region Definitions

        private int version = 1;
        /// <summary>
        /// Starts true for a new template, but Deserialize falls back to false when the
        /// CubeReadOnly attribute is missing.
        /// </summary>
        private bool cubeReadOnly = true;
        private string comment = string.Empty;
        /// <summary>
        /// Deserialize appends to this list without clearing it, so deserializing twice into the
        /// same instance accumulates ids.
        /// </summary>
        private List<string> relatedDocuments;
        /// <summary>
        /// Backs HiddenMeasureSpaces and CyraVexDataSpace; Serialize and Deserialize hand it the
        /// writer and reader so it persists those values itself.
        /// </summary>
        private DataFilters dataFilters = new DataFilters();

        private bool dataSerialized;
        private bool saveWithData;
        /// <summary>
        /// Holds the processed data. It is appended after the XML only when saveWithData is set,
        /// and Deserialize resets it if reading it fails.
        /// </summary>
        private DataSpace procesingDataSpace = new DataSpace();
        private MeasureSpacesLayouts measureSpacesLayouts = new MeasureSpacesLayouts();
        private Text.Languages dataLanguage;

        public static string DataFormatName = "CubeColorTemplates";

        #endregion

        #region Constructors

        public CubeTemplate()
        {
            this.relatedDocuments = new List<string>();
        }

        #endregion
        
        #region Properties

        #region General

        [Browsable(false)]
        public int Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        [SimpleLocalize("CubeTemplate.CubeReadOnly", "CubeTemplate.CubeReadOnly.Description", "CubeTemplate.Category.General")]
        public bool CubeReadOnly
        {
            get { return this.cubeReadOnly; }
            set 
            { 
                this.cubeReadOnly = value;
                if (DocumentPropertyChanged != null)
                {
                    DocumentPropertyChanged(this, "CubeReadOnly");
                }
            }
        }

        [Browsable(false)]
        public bool DataSerialized
        {
            get { return dataSerialized; }
            set { dataSerialized = value; }
        }

        [SimpleOrder(1)]
        [SimpleLocalize("CubeTemplate.CubeSavedWithData", "CubeTemplate.CubeSavedWithData.Description", "CubeTemplate.Category.Data")]
        public bool SaveWithData
        {
            get { return saveWithData; }
            set { saveWithData = value; }
        }

        [SimpleLocalize("CubeTemplate.Description", "CubeTemplate.Description.Description", "CubeTemplate.Category.General")]
        [Editor(typeof(GeneralPropertyEditor), typeof(UITypeEditor))]
        public string Comment
        {
            get { return this.comment; }
            set { this.comment = value; }
        }

        [SimpleLocalize("CubeTemplate.HiddenMeasureSpaces", "CubeTemplate.HiddenMeasureSpaces.Description", "CubeTemplate.Category.General")]
        [TypeConverter(typeof(HiddenMeasureSpacesConverter))]
        [Editor(typeof(GeneralPropertyEditor), typeof(UITypeEditor))]
        public List<string> HiddenMeasureSpaces
        {
            get { return this.dataFilters.HiddenMeasureSpaces; }
            set { this.dataFilters.HiddenMeasureSpaces = value; }
        }

        [TypeConverter(typeof(RelatedDocumentsConverter))]
        [Editor(typeof(GeneralPropertyEditor), typeof(UITypeEditor))]
        [SimpleLocalize("CubeTemplate.RelatedDocuments", "CubeTemplate.RelatedDocuments.Description", "CubeTemplate.Category.General")]
        public List<string> RelatedDocuments
        {
            // Get-only: callers edit the list in place, and Serialize writes each entry as a
            // RelatedDocument element.
            get { return this.relatedDocuments; }
        }

        [SimpleOrder(0)]
        [TypeConverter(typeof(CyraVexDataSpaceConverter))]
        [Editor(typeof(GeneralPropertyEditor), typeof(UITypeEditor))]
        [SimpleLocalize("CubeTemplate.CyraVexDataSpace", "CubeTemplate.CyraVexDataSpace.Description", "CubeTemplate.Category.Data")]
        public CyraVexDataSpace CyraVexDataSpace
        {
            get { return this.dataFilters.CyraVexDataSpace; }
            set { this.dataFilters.CyraVexDataSpace = value; }
        }

        [SimpleOrder(2)]
        [SimpleLocalize("CubeTemplate.ParameterSet", "CubeTemplate.ParameterSet.Description", "CubeTemplate.Category.Data")]
        public bool ParameterSet
        {
            // True when the selections carry exactly the Default attribute value. With no data
            // space or no selections, the fallback is Default, so the result is also true.
            get { return (this.dataFilters.CyraVexDataSpace != null && this.dataFilters.CyraVexDataSpace.Selections != null ? this.dataFilters.CyraVexDataSpace.Selections.Attributes : DataSelections.Attribute.Default) == DataSelections.Attribute.Default; }
            set 
            {
                if (this.dataFilters.CyraVexDataSpace != null && 
                    this.dataFilters.CyraVexDataSpace.Selections != null)
                {
                    // Setting true stores Default; setting false stores DefaultDepreciated
                    // combined with UsedSavedProcessingData. Without a data space nothing is
                    // stored, but the event is still raised.
                    this.dataFilters.CyraVexDataSpace.Selections.Attributes = value ? DataSelections.Attribute.Default : DataSelections.Attribute.DefaultDepreciated | DataSelections.Attribute.UsedSavedProcessingData;
                }

                if (DocumentPropertyChanged != null)
                {
                    DocumentPropertyChanged(this, "ParameterSet");
                }
            }
        }

        #endregion

        #region Data Processing, Measure Spaces

        [Browsable(false)]
        public DataSpace ProcesingDataSpace
        {
            get { return this.procesingDataSpace; }
            set { this.procesingDataSpace = value; }
        }

        /// <summary>
        /// Raises DocumentPropertyChanged with the given name, for changes made outside the
        /// property setters.
        /// </summary>
        public void DoGeneralPropertyEditor(string propertyName)
        {
            if (DocumentPropertyChanged != null)
            {
                DocumentPropertyChanged(this, propertyName);
            }
        }
        
        [Browsable(false)]
        public MeasureSpacesLayouts MeasureSpacesLayouts
        {
            get { return this.measureSpacesLayouts; }
            set { this.measureSpacesLayouts = value; }
        }

        [Browsable(false)]
        public Text.Languages DataLanguage
        {
            get { return dataLanguage; }
            set { dataLanguage = value; }
        }

        #endregion

        #endregion

        #region Methods

        public void Open(CyraVexDocument document, bool skipSavedData)
        {
            // Deserialize runs first so that the RTF description parameter can override the
            // comment read from the XML.
            this.Deserialize(document.Content, skipSavedData);

            try
            {
                // Any exception from the parameter lookup is swallowed, and the comment read from
                // the XML is kept.
                this.comment = document.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.RTFDescription];
            }
            catch
            {
            }
        }

        public void Open(CyraVexDocument document)
        {
            Open(document, false);
        }

        public void Save(CyraVexDocument document)
        {
            // The whole stream, including any appended data space, becomes the document content.
            MemoryStream ms = new MemoryStream();
            this.Serialize(ms);
            document.Content = ms.ToArray();

            UpdateDocumentMetaData(document);

            // The Data parameter is bool.TrueString ("True") exactly when Serialize appended data;
            // otherwise it is set to null.
            if (saveWithData && procesingDataSpace != null)
                document.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.Data] = bool.TrueString;
            else
                document.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.Data] = null;

        }

        private void UpdateDocumentMetaData(CyraVexDocument document)
        {
            // Metadata is replaced only when a data space is set and not yet listed as a relation.
            // The new metadata holds just one Origin relation to that data space, so any other
            // relations are dropped.
            if(dataFilters.CyraVexDataSpace != null && !document.MetaData.DocumentRelations.ContainsKey(dataFilters.CyraVexDataSpace.IdStr)) 
            {
                document.MetaData.Clear();
                document.MetaData = new CyraVexDocument.DocumentMetaData();
                document.MetaData.AddDocumentRelation(dataFilters.CyraVexDataSpace.IdStr, CyraVexDocument.DocumentMetaData.DocumentRelationType.Origin);
            }
        }

        public void Serialize(Stream stream)
        {
            XmlTextWriter xtwriter = new XmlTextWriter(stream, Encoding.UTF8);
            // Without indentation the whole XML stays on one line; Deserialize relies on this when
            // it uses LinePosition to seek into the byte stream.
            xtwriter.Formatting = Formatting.None;
            xtwriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

            xtwriter.WriteStartElement("CubeTemplate");

            xtwriter.WriteAttributeString("Version", this.version.ToString());
            xtwriter.WriteAttributeString("CubeReadOnly", this.cubeReadOnly.ToString());
            xtwriter.WriteAttributeString("Comment", this.comment);
            // The language is stored as its integer value.
            xtwriter.WriteAttributeString("DataLanguage", ((int)this.dataLanguage).ToString());
            xtwriter.WriteAttributeString("SaveWithData", this.saveWithData.ToString());
            
            // Always False here, so content written by this method never enters the ParameterSets
            // branch of Deserialize.
            xtwriter.WriteAttributeString("ContainsParameterSets", false.ToString());

            // These two calls must stay in the same order as the matching FromXml calls in
            // Deserialize.
            measureSpacesLayouts.ToXml(xtwriter);

            dataFilters.ToXml(xtwriter);

            foreach (string id in this.relatedDocuments)
            {
                xtwriter.WriteStartElement("RelatedDocument");
                xtwriter.WriteAttributeString("IdStr", id);
                xtwriter.WriteEndElement();
            }

            xtwriter.WriteEndElement();

            // Flushes the XML writer's buffer into the stream before raw bytes go to the stream
            // directly, so the separator lands after the markup.
            xtwriter.Flush();

            BinaryWriter bw = new BinaryWriter(stream);

            // Two zero bytes end the XML part, and Deserialize scans for this pair to find where
            // the binary data starts. They are written even when no data follows.
            stream.WriteByte(0);
            stream.WriteByte(0);

            stream.Flush();

            if (saveWithData && procesingDataSpace != null)
            {
                procesingDataSpace.CompressionMethod = 1;
                procesingDataSpace.Serialize(stream);
            }
        }

        private void Deserialize(byte[] content, bool skipSavedData)
        {
            MemoryStream ms = new MemoryStream(content);
            XmlTextReader xtreader = new XmlTextReader(ms);
            xtreader.WhitespaceHandling = WhitespaceHandling.None;

            // Without a CubeTemplate element, the method returns with every field unchanged.
            if (!xtreader.ReadToFollowing("CubeTemplate")) return;

            // A missing Version defaults to 1.
            version = XmlUtil.ToInt32(xtreader.GetAttribute("Version"), 1);

            cubeReadOnly = XmlUtil.ToBool(xtreader.GetAttribute("CubeReadOnly"), false);

            comment = xtreader.GetAttribute("Comment");

            string dataLanguage = xtreader.GetAttribute("DataLanguage");
            // A missing, empty, zero or negative value falls back to Text.CurrentLanguage; for
            // example, "0" gives the current language. A non-numeric value makes int.Parse throw.
            int iDataLanguage = string.IsNullOrEmpty(dataLanguage) ? 0 : int.Parse(dataLanguage);
            this.dataLanguage = (Text.Languages)(iDataLanguage > 0 ? iDataLanguage : (int)Text.CurrentLanguage);

            // A DataSerialized attribute, when present, takes precedence over SaveWithData.
            string saveWithDataOld = xtreader.GetAttribute("DataSerialized");
            this.saveWithData = (saveWithDataOld == null ? XmlUtil.ToBool(xtreader.GetAttribute("SaveWithData"), false) : XmlUtil.ToBool(saveWithDataOld, false));

            bool bContainsParameterSets = XmlUtil.ToBool(xtreader.GetAttribute("ContainsParameterSets"), false);

            measureSpacesLayouts.FromXml(xtreader);

            dataFilters.FromXml(xtreader);

            // Reads forward until the reader is back at depth 1 or shallower, wherever the two
            // nested readers left it.
            while (xtreader.Depth > 1 && xtreader.Read()) { }

            // Each Read moves to the next node before the check, so the node where the depth loop
            // stopped is passed over. Serialize writes RelatedDocument as empty elements, so they
            // follow one another with no end tags in between; the loop stops at the first node
            // with another name.
            while (xtreader.Read() && xtreader.Name == "RelatedDocument")
            {
                relatedDocuments.Add(xtreader.GetAttribute("IdStr"));
            }

            if (bContainsParameterSets)
            {
                // The current node is used if it already is ParameterSets; otherwise the reader
                // searches ahead for one.
                if (xtreader.Name == ParameterSets.XmlTag || xtreader.ReadToFollowing(ParameterSets.XmlTag))
                {
                    // Needs dataFilters to have loaded a data space; a null CyraVexDataSpace
                    // throws here.
                    ParameterSets parameterSets = new ParameterSets(dataFilters.CyraVexDataSpace.Selection, xtreader);

                    // Existing selections are replaced only when the loaded list is non-empty.
                    if (parameterSets.Count > 0)
                    {
                        dataFilters.CyraVexDataSpace.Selections.Clear();
                    }

                    // Ends as the index of the last set flagged as selected, or 0 if none is. For
                    // example, sets A, B (selected), C give index 1, because Selections.Count is 1
                    // when B is added.
                    int defaultSelectionIndex = 0;

                    foreach (ParameterSet ps in parameterSets)
                    {
                        if (ps.SelectedParameterSet)
                        {
                            defaultSelectionIndex = dataFilters.CyraVexDataSpace.Selections.Count;
                        }

                        dataFilters.CyraVexDataSpace.Selections.Add(ps.Selection);
                    }

                    dataFilters.CyraVexDataSpace.Selections.DefaultIndex = defaultSelectionIndex;
                }
            }

            // skipSavedData lets callers load only the XML part even when data was saved.
            if (saveWithData && !skipSavedData)
            {
                // Because the XML is on one line, the reader's column gives a position within the
                // markup, and the scan below searches forward from there for the zero pair.
                ms.Position = xtreader.LinePosition;

                // Reads until two consecutive zero bytes, leaving the stream just after them at
                // the start of the data, or until the end of the stream.
                do
                {
                } while (ms.Position < ms.Length && (ms.ReadByte() != 0 || ms.ReadByte() != 0));

                // If the data part cannot be read, the template still opens: saveWithData is
                // cleared and the data space is reset.
                try
                {
                    procesingDataSpace.Deserialize(ms);
                }
                catch
                {
                    saveWithData = false;
                    procesingDataSpace.Reset();
                }
            }
        }

        /// <summary>
        /// For the measure space with the given name, sets disable state 0 on every loaded row of
        /// each dimension space referenced by its dimension-reference columns, and clears its
        /// ExternalFilter.
        /// </summary>
        public void ClearFilters(string measureSpaceName)
        {
            bool hasDataSpaceFilter = false;

            if (this.procesingDataSpace != null && this.procesingDataSpace.Measures != null)
            {
                foreach (MeasureSpace ms in this.procesingDataSpace.Measures)
                {
                    if (ms != null && ms.Name == measureSpaceName)
                    {
                        foreach (ColumnBase cb in ms.Columns)
                        {
                            // Bit test: the column counts as a dimension reference if its Type
                            // includes the reference_Dimension flag, whatever other flags are also
                            // set.
                            if (cb != null && (cb.Type & ColumnBase.ColumnType.reference_Dimension) == ColumnBase.ColumnType.reference_Dimension)
                            {
                                DimensionSpace ds = cb.ReferenceSpace as DimensionSpace;

                                if (ds != null && ds.IDStr != null)
                                {
                                    for (int i = 0; i < ds.LoadedRows; i++)
                                    {
                                        // Covers rows 0 to LoadedRows - 1 only; rows beyond
                                        // LoadedRows are left as they are.
                                        ds.SetDisableState(i, 0);
                                    }

                                    hasDataSpaceFilter = true;
                                }
                            }
                        }

                        // ExternalFilter is cleared for each matching measure space, even one with
                        // no dimension-reference columns.
                        ms.ExternalFilter = null;
                    }
                }

                // CompileFormula and ApplyFilter run once, after all matching measure spaces, and
                // only if some dimension space was reset.
                if (hasDataSpaceFilter)
                {
                    this.procesingDataSpace.CompileFormula();
                    this.procesingDataSpace.ApplyFilter();
                }
            }
        }

        #endregion
    }
}
