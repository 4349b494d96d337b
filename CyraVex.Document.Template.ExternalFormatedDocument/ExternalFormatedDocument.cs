/*
 * Holds the settings and data spaces of a formatted document and moves them between XML, a byte
 * package and generated report definitions. The XmlReader, Stream and byte[] constructors all end
 * in ReadFromXml, which fills the fields and then renumbers sequencers through Validate.
 * WriteToXml writes the same element back and leaves out attributes that still hold their
 * defaults. GetExternalDataSpace writes a smaller ExternalDataSpace element from the same fields.
 * GetRDL loads a template, either from serialized additional data or from a file, and returns it
 * unchanged or passes this document to ReportGenerator. GenerateUsingPerspective takes settings
 * text and perspective XML, applies the perspective's column and space attributes to the fields,
 * and writes the result to disk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using CyraVex.Rdl.Engine;
using CyraVex.DataEngine;
using System.Reflection;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    /// <summary>
    /// External formated document main class
    /// </summary>
    public class ExternalFormatedDocument : ICloneable
    {
        const string XML_EXT_FORMATED_DOC = "ExternalFormatedDocument";
        const string XML_EXT_DATASPACE_DOC = "ExternalDataSpace";
        const string XML_ATRIB_VENDOR = "Vendor";
        const string XML_ATTRIB_DOC_TYPE = "DocumentType";
        const string XML_ATTRIB_RDL = "RDLTemplate";
        const string XML_ATRIB_OUTPUT = "OutputFile";
        const string XML_ATTRIB_RUN_AT = "RunAt";
        const string XML_ATTRIB_NAME = "Name";
        const string XML_ATTRIB_DESCRIPTION = "Description";
        const string XML_ATTRIB_FORCE_RDL = "ForceRDL";
        const string XML_ATTRIB_FIT_TO_PAGE = "FitPage";
        const string XML_ATTRIB_PAGE_WIDTH = "PageWidth";
        const string XML_ATTRIB_PAGE_HEIGHT = "PageHeight";
        const string XML_ATTRIB_SUMMARY = "Summary";
        const string XML_ATTRIB_VISUAL_FORM = "VisualForm";
        const string XML_SERIALIZED_DATASPACE = "SerializedDataSpace";
        const string XML_SERIALIZED_ADDITIONS = "SerializedAdditions";
        const string XML_ATRIB_DATA_LEN = "Length";
        const string XML_ATRIB_CUBE_COLORS = "CubeColors";
        const string XML_CODE_BLOCK = "Code";

        /// <summary>
        /// int.MaxValue marks the page size as unset. WriteToXml omits PageWidth and PageHeight
        /// while they hold it, and reading leaves it in place when those attributes are absent.
        /// </summary>
        int pageWidth = int.MaxValue;
        int pageHeight = int.MaxValue;
        /// <summary>
        /// 2 is the default summary setting. WriteToXml writes the Summary attribute only when the
        /// value differs, so reading a document without the attribute gives 2 again.
        /// </summary>
        int summarySettings = 2;
        string vendor = string.Empty;
        /// <summary>
        /// A negative value means no cube colours. WriteToXml writes CubeColors only when the value
        /// is 0 or more.
        /// </summary>
        int cubeColors = -1;
        /// <summary>
        /// Set only from the fifth settings line in SetSettings and read by ReadSpaceAttribute to
        /// choose each space's VisualForm. -1 matches no case there, so spaces keep their form.
        /// </summary>
        int outputType = -1;

        /// <summary>
        /// Data collections
        /// </summary>
        List<ExternalMeasureSpace> spaces;
        public List<ExternalMeasureSpace> Spaces
        {
            get { return spaces; }
            set { spaces = value; }
        }
        List<ExternalDimensionSpace> dimensions;
        public List<ExternalDimensionSpace> Dimensions
        {
            get { return dimensions; }
            set { dimensions = value; }
        }

        ExternalParameters parameters;
        public ExternalParameters Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        ExternalDictionaryCollection dictionaries;
        public ExternalDictionaryCollection Dictionaries
        {
            get { return dictionaries; }
            set { dictionaries = value; }
        }

        ExternalTemplateCollection templates;
        public ExternalTemplateCollection Templates
        {
            get { return templates; }
            set { templates = value; }
        }

        string rdlTemplatePath;
        public string RdlTemplatePath
        {
            get { return rdlTemplatePath; }
            set { rdlTemplatePath = value; }
        }

        /// <summary>
        /// A value of 1 makes GetRDL return the template without generating anything. SetSettings
        /// sets it to 1 when template bytes are supplied and to 0 otherwise.
        /// </summary>
        int forceRDL = 0;
        public int ForceRDL
        {
            get { return forceRDL; }
            set { forceRDL = value; }
        }

        int doumentType;
        public int DoumentType
        {
            get { return doumentType; }
            set { doumentType = value; }
        }

        string runAt = null;
        public string RunAt
        {
            get { return runAt; }
            set { runAt = value; }
        }

        string outputFile;
        public string OutputFile
        {
            get { return outputFile; }
            set { outputFile = value; }
        }

        public string SplitColumn { get; set; }

        string name;
        public string Name
        {
            // Returns String.Empty for both null and empty, so callers, Clone included, never get
            // null from this property.
            get
            {
                if (!String.IsNullOrEmpty(name))
                    return name;
                return String.Empty;
            }
            set { name = value; }
        }

        string description;
        public string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(description))
                    return description;
                return String.Empty;
            }
            set { description = value; }
        }

        int fitToPage;
        public int FitToPage
        {
            get { return fitToPage; }
            set { fitToPage = value; }
        }

        public int PageWidth
        {
            get { return pageWidth; }
            set { pageWidth = value; }
        }

        public int PageHeight
        {
            get { return pageHeight; }
            set { pageHeight = value; }
        }

        /// <summary>
        /// While this is non-null, WriteToXml passes false to each space and dimension and writes
        /// the bytes as a base64 SerializedDataSpace block.
        /// </summary>
        byte[] serializedDataSpace;
        public byte[] SerializedDataSpace
        {
            get { return serializedDataSpace; }
            set { serializedDataSpace = value; }
        }

        /// <summary>
        /// Holds either template bytes, which GetRDLTemplate returns as they are, or perspective
        /// XML beginning with "&lt;Cub", which it applies instead. SetSettings decides which of the
        /// two is stored.
        /// </summary>
        byte[] serializedAdditionalData;
        public byte[] SerializedAdditionalData
        {
            get { return serializedAdditionalData; }
            set { serializedAdditionalData = value; }
        }

        public int Summary
        {
            get { return summarySettings; }
            set { summarySettings = value; }
        }

        int visualFormSetting = 0;
        public int VisualForm
        {
            get { return visualFormSetting; }
            set { visualFormSetting = value; }
        }

        public string Vendor
        {
            get { return vendor; }
            set { vendor = value; }
        }

        public int CubeColors
        {
            get { return cubeColors; }
            set { cubeColors = value; }
        }

        string code;
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
        /// <summary>
        /// Has no public accessor. It is filled only by ReadFromXml from Reference elements and
        /// written by both WriteToXml and GetExternalDataSpace.
        /// </summary>
        List<ExternalReference> references;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExternalFormatedDocument()
        {
            spaces = new List<ExternalMeasureSpace>();
            dimensions = new List<ExternalDimensionSpace>();
            references = new List<ExternalReference>();
        }

        /// <summary>
        /// Constructor to read output from xml
        /// </summary>
        /// <param name="xml"></param>
        public ExternalFormatedDocument(XmlReader xml)
            : this()
        {
            // The default constructor runs first, so the lists that ReadFromXml appends to already
            // exist.
            ReadFromXml(xml);
        }

        /// <summary>
        /// Read from serialized package
        /// </summary>
        /// <param name="buffer"></param>
        public ExternalFormatedDocument(byte[] buffer)
            : this(new MemoryStream(buffer))
        {
        }

        /// <summary>
        /// Read from stream
        /// </summary>
        /// <param name="stream"></param>
        public ExternalFormatedDocument(Stream stream)
            : this(CreateReader(stream))
        {
        }

        /// <summary>
        /// DTDs are ignored and the resolver is cleared so that reading never expands entities or
        /// loads external DTDs or entities named in the document.
        /// </summary>
        private static XmlReader CreateReader(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            reader.DtdProcessing = DtdProcessing.Ignore;
            reader.XmlResolver = null;
            return reader;
        }

        /// <summary>
        /// Writes nothing for a null or empty array. Otherwise the element carries the byte count
        /// in Length followed by base64 text, and ReadBlockData uses that count to know how much to
        /// decode.
        /// </summary>
        private void SaveBlockData(XmlWriter xml, string elementName, byte[] data)
        {
            if (data != null)
                if (data.Length != 0)
                {
                    xml.WriteStartElement(elementName);
                    xml.WriteAttributeString(XML_ATRIB_DATA_LEN, data.Length.ToString());
                    xml.WriteBase64(data, 0, data.Length);
                    xml.WriteFullEndElement();
                }
        }

        /// <summary>
        /// Save to XmlWriter
        /// </summary>
        /// <param name="xml"></param>
        public void WriteToXml(XmlWriter xml)
        {
            // Vendor, DocumentType and FitPage are always written. Other attributes are skipped
            // while at their default (ForceRDL 0, Summary 2, VisualForm 0, page size int.MaxValue,
            // negative CubeColors, empty strings), and ReadFromXml keeps the field defaults for
            // missing attributes, so a round trip preserves the values.
            xml.WriteStartElement(XML_EXT_FORMATED_DOC);
            xml.WriteAttributeString(XML_ATRIB_VENDOR, vendor);
            xml.WriteAttributeString(XML_ATTRIB_DOC_TYPE, doumentType.ToString());
            if (!string.IsNullOrEmpty(rdlTemplatePath))
                xml.WriteAttributeString(XML_ATTRIB_RDL, rdlTemplatePath);
            if (forceRDL != 0)
                xml.WriteAttributeString(XML_ATTRIB_FORCE_RDL, forceRDL.ToString());
            if (!string.IsNullOrEmpty(runAt))
                xml.WriteAttributeString(XML_ATTRIB_RUN_AT, runAt);
            if (!String.IsNullOrEmpty(name))
                xml.WriteAttributeString(XML_ATTRIB_NAME, name);
            if (!string.IsNullOrEmpty(description))
                xml.WriteAttributeString(XML_ATTRIB_DESCRIPTION, description);
            xml.WriteAttributeString(XML_ATTRIB_FIT_TO_PAGE, fitToPage.ToString());
            if (pageWidth != int.MaxValue)
                xml.WriteAttributeString(XML_ATTRIB_PAGE_WIDTH, pageWidth.ToString());
            if (pageHeight != int.MaxValue)
                xml.WriteAttributeString(XML_ATTRIB_PAGE_HEIGHT, pageHeight.ToString());
            if (summarySettings != 2)
                xml.WriteAttributeString(XML_ATTRIB_SUMMARY, summarySettings.ToString());
            if (visualFormSetting != 0)
                xml.WriteAttributeString(XML_ATTRIB_VISUAL_FORM, visualFormSetting.ToString());
            if (!string.IsNullOrEmpty(outputFile))
                xml.WriteAttributeString(XML_ATRIB_OUTPUT, outputFile);
            if (CubeColors >= 0)
                xml.WriteAttributeString(XML_ATRIB_CUBE_COLORS, cubeColors.ToString());
            if (Parameters != null)
                Parameters.WriteToXml(xml, true);
            // Spaces and dimensions receive true only while no serialized data space is held.
            // WriteFormatedToXml decides what that flag changes.
            foreach (ExternalMeasureSpace space in spaces)
                space.WriteFormatedToXml(xml, serializedDataSpace == null);
            foreach (ExternalDimensionSpace dimension in dimensions)
                dimension.WriteFormatedToXml(xml, serializedDataSpace == null);
            foreach (ExternalReference reference in references)
                reference.WriteToXml(xml);
            if (Dictionaries != null)
                Dictionaries.WriteToXml(xml);
            if (Templates != null)
                Templates.WriteToXml(xml);
            // Null or empty blocks produce no element, so on the next read the matching field
            // stays null.
            SaveBlockData(xml, XML_SERIALIZED_DATASPACE, serializedDataSpace);
            SaveBlockData(xml, XML_SERIALIZED_ADDITIONS, serializedAdditionalData);
            if (!String.IsNullOrEmpty(code))
            {
                xml.WriteStartElement(XML_CODE_BLOCK);
                xml.WriteString(code);
                xml.WriteFullEndElement();
            }
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Corrects the duplicate sequencers
        /// </summary>
        private void Validate()
        {
            // seq is threaded through every measure space and then every dimension, first via
            // GetSequencer and then via SetSequencer. The second pass starts from the value the
            // first pass ended with.
            int seq = 0;
            foreach (ExternalMeasureSpace space in spaces)
            {
                seq = space.GetSequencer(seq);
            }
            foreach (ExternalDimensionSpace dimspace in dimensions)
            {
                seq = dimspace.GetSequencer(seq);
            }
            foreach (ExternalMeasureSpace space in spaces)
            {
                seq = space.SetSequencer(seq);
            }
            foreach (ExternalDimensionSpace dimspace in dimensions)
            {
                seq = dimspace.SetSequencer(seq);
            }
        }

        /// <summary>
        /// Read from XmlReader
        /// </summary>
        /// <param name="xml"></param>
        public void ReadFromXml(XmlReader xml)
        {
            // A reader that has not been advanced yet sits on node None; one Read moves it to the
            // first node.
            if (xml.NodeType == XmlNodeType.None)
                xml.Read();
            // Accepts either an ExternalDataSpace root, the element GetExternalDataSpace writes,
            // or an ExternalFormatedDocument root. When the reader is on any other node, it skips
            // forward to the next ExternalFormatedDocument element.
            string xmlName = xml.Name == XML_EXT_DATASPACE_DOC ? XML_EXT_DATASPACE_DOC : XML_EXT_FORMATED_DOC;
            if (xml.Name != xmlName)
                xml.ReadToFollowing(XML_EXT_FORMATED_DOC);
            // If no matching root is found, no fields are read, but Validate still runs at the
            // end.
            if (xml.Name == xmlName)
            {
                // Each attribute overwrites its field only when present. Numeric ones go through
                // int.Parse, so a non-numeric value throws FormatException and stops the read.
                string str = xml.GetAttribute(XML_ATTRIB_RDL);
                if (str != null) rdlTemplatePath = str;
                str = xml.GetAttribute(XML_ATRIB_VENDOR);
                if (str != null) vendor = str;
                str = xml.GetAttribute(XML_ATTRIB_DOC_TYPE);
                if (str != null) doumentType = int.Parse(str);
                str = xml.GetAttribute(XML_ATTRIB_RUN_AT);
                if (str != null) runAt = str;
                str = xml.GetAttribute(XML_ATTRIB_NAME);
                if (str != null) name = str;
                str = xml.GetAttribute(XML_ATTRIB_DESCRIPTION);
                if (str != null) description = str;
                str = xml.GetAttribute(XML_ATTRIB_FIT_TO_PAGE);
                if (str != null) fitToPage = int.Parse(str);
                str = xml.GetAttribute(XML_ATTRIB_PAGE_WIDTH);
                if (str != null) pageWidth = int.Parse(str);
                str = xml.GetAttribute(XML_ATTRIB_PAGE_HEIGHT);
                if (str != null) pageHeight = int.Parse(str);
                str = xml.GetAttribute(XML_ATTRIB_SUMMARY);
                if (str != null) summarySettings = int.Parse(str);
                str = xml.GetAttribute(XML_ATTRIB_VISUAL_FORM);
                if (str != null) visualFormSetting = int.Parse(str);
                str = xml.GetAttribute(XML_ATRIB_OUTPUT);
                if (str != null) outputFile = str;
                str = xml.GetAttribute(XML_ATTRIB_FORCE_RDL);
                if (str != null) forceRDL = int.Parse(str);
                str = xml.GetAttribute(XML_ATRIB_CUBE_COLORS);
                if (str != null) cubeColors = int.Parse(str);
                // Elements are dispatched by name as the reader meets them, and unlisted names are
                // passed over. The loop ends at the first non-element node that carries the root
                // name, which is the root's end tag.
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        switch (xml.Name)
                        {
                            case "Space":
                                {
                                    ExternalMeasureSpace space = new ExternalMeasureSpace(xml);
                                    spaces.Add(space);
                                }
                                break;
                            case "Dimension":
                                {
                                    ExternalDimensionSpace dimension = new ExternalDimensionSpace(xml);
                                    dimensions.Add(dimension);
                                }
                                break;
                            // Both Macros and Parameters fill the same parameters object, so a
                            // later element replaces an earlier one.
                            case "Macros":
                            case "Parameters":
                                parameters = new ExternalParameters(xml);
                                break;
                            case "Dictionaries":
                                dictionaries = new ExternalDictionaryCollection(null);
                                dictionaries.ReadFromXml(xml);
                                break;
                            case "Templates":
                                templates = new ExternalTemplateCollection(xml);
                                break;
                            case "Reference":
                                references.Add(new ExternalReference(xml));
                                break;
                            case XML_SERIALIZED_DATASPACE:
                                // ReadBlockData needs XmlTextReader.ReadBase64. The Stream and
                                // byte[] constructors supply such a reader through CreateReader.
                                serializedDataSpace = ReadBlockData(xml as XmlTextReader);
                                break;
                            case XML_SERIALIZED_ADDITIONS:
                                serializedAdditionalData = ReadBlockData(xml as XmlTextReader);
                                break;
                            case XML_CODE_BLOCK:
                                code = xml.ReadString();
                                break;
                        }
                    }
                    else if (xml.Name == xmlName)
                        break;
                }
            }
            // Runs after every read, including one that found no root element.
            Validate();
        }

        private byte[] ReadBlockData(XmlTextReader xml)
        {
            // The Length attribute is required here: int.Parse throws when it is missing or not a
            // number, and a negative count is rejected with XmlException.
            int length = int.Parse(xml.GetAttribute(XML_ATRIB_DATA_LEN));
            if (length < 0)
                throw new XmlException("Invalid block length: " + length);
            MemoryStream ms = new MemoryStream();
            byte[] chunk = new byte[4096];
            int read;
            // Decodes in chunks of at most 4096 bytes and never asks for more than remain: for
            // Length 10000 the requests are 4096, 4096 and 1808. The loop also stops when
            // ReadBase64 returns 0, so a shorter payload gives a shorter array instead of an
            // error.
            while (ms.Length < length &&
                   (read = xml.ReadBase64(chunk, 0, (int)Math.Min(chunk.Length, length - ms.Length))) > 0)
                ms.Write(chunk, 0, read);
            return ms.ToArray();
        }

        /// <summary>
        /// Get external data
        /// </summary>
        /// <returns></returns>
        public byte[] GetExternalDataSpace()
        {
            // Unlike WriteToXml, this writes spaces and dimensions through WriteAsExternal and
            // passes false to parameters. It leaves out the document attributes, the templates and
            // the serialized blocks.
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xml = new XmlTextWriter(ms, Encoding.UTF8);
            xml.WriteStartElement(XML_EXT_DATASPACE_DOC);
            foreach (ExternalMeasureSpace space in spaces)
                space.WriteAsExternal(xml);
            foreach (ExternalDimensionSpace dimension in dimensions)
                dimension.WriteAsExternal(xml);
            foreach (ExternalReference reference in references)
                reference.WriteToXml(xml);
            if (parameters != null)
                parameters.WriteToXml(xml, false);
            if (dictionaries != null)
                dictionaries.WriteToXml(xml);
            if (!String.IsNullOrEmpty(code))
            {
                xml.WriteStartElement(XML_CODE_BLOCK);
                xml.WriteString(code);
                xml.WriteFullEndElement();
            }
            xml.WriteFullEndElement();
            // Flush pushes the writer's buffered output into the MemoryStream before ToArray
            // copies it. Closing the writer after the copy does not change the returned array.
            xml.Flush();
            byte[] buffer = ms.ToArray();
            xml.Close();
            return buffer;
        }

        /// <summary>
        /// Looks up the default for the document type and retrieves the RDL template 
        /// </summary>
        /// <returns></returns>
        public byte[] GetRDLTemplate()
        {
            // Additional data has two uses. If it is longer than 10 bytes and begins with the
            // characters "<Cub", it is treated as UTF-8 perspective XML, applied to the fields,
            // and the template then comes from a file. Any other non-null content is itself the
            // template and is returned as it is.
            if (serializedAdditionalData != null)
            {
                if (serializedAdditionalData.Length > 10 &&
                    serializedAdditionalData[0] == '<' &&
                    serializedAdditionalData[1] == 'C' &&
                    serializedAdditionalData[2] == 'u' &&
                    serializedAdditionalData[3] == 'b')
                {
                    ApplyPerspective(Encoding.UTF8.GetString(serializedAdditionalData));
                }
                else
                {
                    return serializedAdditionalData;
                }
            }

            // Falls back when the configured path does not exist, including when it is null: first
            // to Default.i3rdl relative to the current directory, then to Default.i3rdl in the
            // folder of the executing assembly.
            string path = rdlTemplatePath;
            if (!File.Exists(path))
                path = File.Exists("Default.i3rdl")
                    ? "Default.i3rdl"
                    : Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Default.i3rdl";
            FileStream fs = File.OpenRead(path);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            return buffer;
        }

        /// <summary>
        /// Searches the raw bytes for the ASCII text StrictRDL. Each hit on the letter 'S' is
        /// followed by a letter-by-letter comparison of the remaining eight, and the search resumes
        /// one byte after that hit. Array.IndexOf returns -1 once no 'S' is left, which ends the
        /// loop with false.
        /// </summary>
        private bool FindStrictRDL(byte[] content)
        {
            int index = 0;
            do
            {
                index = Array.IndexOf(content, (byte)"StrictRDL"[0], index + 1);
                if (index > 0)
                {
                    int i = 0;
                    while (++i < "StrictRDL".Length)
                        if (content[index + i] != (byte)"StrictRDL"[i])
                            break;
                    if ("StrictRDL".Length == i)
                        return true;
                }
            } while (index > 0);
            return false;
        }

        /// <summary>
        /// Get draft or final RDL. If the RDL in rdlTemplatePath is set it is returned or if default is returned.
        /// </summary>
        /// <param name="wholeData"></param>
        /// <returns></returns>
        public byte[] GetRDL(bool wholeData, int visualForm, int summary)
        {
            // GetRDLTemplate may apply a stored perspective to the fields before returning, so
            // calling GetRDL can change the document's state.
            byte[] content = GetRDLTemplate();
            if (content == null)
                return null;
            // Templates containing StrictRDL, and documents with ForceRDL equal to 1, are returned
            // without generation. In that case wholeData, visualForm and summary have no effect.
            if (FindStrictRDL(content))
                return content;
            if (ForceRDL == 1)
                return content;
            // The arguments overwrite the stored VisualForm and Summary and keep those values
            // after the call, so a later WriteToXml carries them.
            visualFormSetting = visualForm;
            summarySettings = summary;
            return new ReportGenerator() { ForceExpandedToggle = wholeData }.Generate(this, content);
        }

        public byte[] GetView()
        {
            ViewGenerator gen = new ViewGenerator();
            return gen.Generate(this);
        }

        #region ICloneable Members

        /// <summary>
        /// Only props need to be copied
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Makes a shallow copy: Dictionaries, Parameters, Spaces and Templates refer to the
            // same objects as this document, so changes through either instance show in both.
            // Dimensions, references, Description, Code and the serialized blocks are not set, so
            // the copy keeps the default constructor's empty lists and nulls. Name comes across as
            // String.Empty when unset.
            return new ExternalFormatedDocument
            {
                Vendor = Vendor,
                Dictionaries = Dictionaries,
                DoumentType = DoumentType,
                FitToPage = FitToPage,
                Summary = Summary,
                VisualForm = VisualForm,
                Name = Name,
                OutputFile = OutputFile,
                PageWidth = PageWidth,
                PageHeight = PageHeight,
                Parameters = Parameters,
                RdlTemplatePath = RdlTemplatePath,
                ForceRDL = ForceRDL,
                RunAt = RunAt,
                Spaces = Spaces,
                Templates = Templates,
                CubeColors = CubeColors
            };
        }

        #endregion

        /// <summary>
        /// Searches measure spaces only, in list order, and returns the first field with that id,
        /// or null if none has it.
        /// </summary>
        private ExternalField FindField(int fieldId)
        {
            foreach (ExternalMeasureSpace space in Spaces)
            {
                ExternalField field = space.Fields.FindById(fieldId);
                if (field != null)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops the first character of the name and parses the rest as the id, so "c17" looks up
        /// 17. A remainder that is not an integer gives null.
        /// </summary>
        private ExternalField FindField(string fieldName)
        {
            int id;
            if (!int.TryParse(fieldName.Substring(1), out id))
                return null;
            return FindField(id);
        }

        /// <summary>
        /// Impression props
        /// </summary>
        /// <param name="xml"></param>
        private void ReadFieldAttribute(XmlReader xml)
        {
            // Columns whose id matches no field are ignored.
            ExternalField field = FindField(xml.GetAttribute("Id"));
            if (field == null)
                return;
            // Date fields always get the fixed format yyyy-MM-dd. Every other type takes the
            // Format attribute, and a missing attribute sets Format to null.
            var format = field.Type == ColumnBase.ExternalTypeEnum.Date
                ? "yyyy-MM-dd"
                : xml.GetAttribute("Format");
            field.Format = format;
            string widthStr = xml.GetAttribute("Width");
            // The width is scaled to three quarters and truncated: a Width of 101 becomes 75.
            if (!string.IsNullOrEmpty(widthStr))
                field.Width = (int)(int.Parse(widthStr) * 3.0 / 4.0);
            string aggr = xml.GetAttribute("Aggregate");
            // Number and Decimal fields not marked for conversion to a dimension
            // (ConvertToDimension below 0) keep Min, Max and ExternalAggregation. They fold
            // Sum/SumOfComponents into Sum, Average/ExpectedValue into Avg and Count/CountNotNull
            // into Count. Any other value, including a missing attribute, becomes None.
            if (field.ConvertToDimension < 0 &&
                (field.Type == ColumnBase.ExternalTypeEnum.Number || field.Type == ColumnBase.ExternalTypeEnum.Decimal))
                switch (aggr)
                {
                    case "Min":
                    case "Max":
                    case "ExternalAggregation":
                        break;
                    case "Sum":
                    case "SumOfComponents":
                        aggr = "Sum";
                        break;
                    case "Average":
                    case "ExpectedValue":
                        aggr = "Avg";
                        break;
                    case "Count":
                    case "CountNotNull":
                        aggr = "Count";
                        break;
                    default:
                        aggr = "None";
                        break;
                }
            else
                switch (aggr)
                {
                    // All other fields allow only Count (from Count or CountNotNull), Min and Max.
                    // Sum or Average here becomes None.
                    case "Count":
                    case "CountNotNull":
                        aggr = "Count";
                        break;
                    case "Min":
                        aggr = "Min";
                        break;
                    case "Max":
                        aggr = "Max";
                        break;
                    default:
                        aggr = "None";
                        break;
                }
            field.Aggregation = aggr;
        }

        /// <summary>
        /// The Name attribute without its first character gives the space id. If the remainder is
        /// not an integer, every space is left untouched.
        /// </summary>
        private void ReadSpaceAttribute(XmlReader xml)
        {
            int spaceId;
            if (!int.TryParse(xml.GetAttribute(XML_ATTRIB_NAME).Substring(1), out spaceId))
                return;
            string measureInColumns = xml.GetAttribute("MeasureInColumns");
            int order = 0;
            foreach (ExternalSpace space in Spaces)
                if (space.Id == spaceId)
                {
                    // A snapshot of the space's fields is taken before reading, so fields named by
                    // no Horizontal, Vertical or Measure entry can be hidden afterwards.
                    List<ExternalField> list = space.Fields.ToList();
                    HashSet<int> fieldSet = new HashSet<int>();
                    // Existing levels are discarded; the perspective's Horizontal and Vertical
                    // entries rebuild them in document order.
                    space.Levels.Clear();
                    // Reads the CubeSpace's child elements until a non-element node named
                    // CubeSpace, which is its end tag. Because this is the caller's reader,
                    // ApplyPerspective continues after that point.
                    while (xml.Read())
                        if (xml.NodeType == XmlNodeType.Element)
                            switch (xml.Name)
                            {
                                case "Horizontal":
                                case "Vertical":
                                    // Reads up to 15 attributes, C0 to C14, stopping at the first
                                    // missing index, so C0 followed by C2 ends after C0. Each
                                    // field found gets the next ColOrder from one counter shared
                                    // by all children of the space: Horizontal C0 and C1 followed
                                    // by Measure C0 give 1, 2 and 3.
                                    for (int i = 0; i < 15; i++)
                                    {
                                        string fieldName = xml.GetAttribute("C" + i);
                                        if (fieldName == null)
                                            break;
                                        ExternalField field = FindField(fieldName);
                                        if (field != null)
                                        {
                                            if (!fieldSet.Contains(field.Id))
                                                fieldSet.Add(field.Id);
                                            field.ColOrder = ++order;
                                            ExternalLevel level = new ExternalLevel(field.Id);
                                            // Vertical entries get Placement 1; horizontal ones
                                            // keep 0.
                                            if (xml.Name == "Vertical")
                                                level.Placement = 1;
                                            space.Levels.Add(level);
                                        }
                                    }
                                    break;
                                case "Measure":
                                    // Measure entries set ColOrder and mark the field as named but
                                    // add no level. Up to 1000 attributes are read.
                                    for (int i = 0; i < 1000; i++)
                                    {
                                        string fieldName = xml.GetAttribute("C" + i);
                                        if (fieldName == null)
                                            break;
                                        ExternalField field = FindField(fieldName);
                                        if (field != null)
                                            field.ColOrder = ++order;
                                        if (field != null && !fieldSet.Contains(field.Id))
                                            fieldSet.Add(field.Id);
                                    }
                                    break;
                            }
                        else if (xml.Name == "CubeSpace")
                            break;
                    // Any field of this space that the perspective did not name gets Width 0.
                    foreach (ExternalField field in list)
                        if (!fieldSet.Contains(field.Id))
                            field.Width = 0;
                    // 0 drops the levels just built, 1 and 2 set that VisualForm, and 3 and 4 both
                    // set 4. Any other value, including the default -1, leaves the form unchanged.
                    switch (outputType)
                    {
                        case 0:
                            space.Levels.Clear();
                            break;
                        case 1:
                            space.VisualForm = 1;
                            break;
                        case 2:
                            space.VisualForm = 2;
                            break;
                        case 3:
                        case 4:
                            space.VisualForm = 4;
                            break;
                    }
                    // MeasureInColumns "0" adds bit 256 on top of the form chosen above, so 2
                    // becomes 258.
                    if (measureInColumns == "0")
                        space.VisualForm |= 256;
                }
        }

        private string SetSettings(string settings, byte[] rdlContent, string perspective)
        {
            string rdlName = null;
            // Null settings return null and change nothing. Any exception in the block, such as
            // int.Parse on a non-numeric line, is swallowed by the empty catch: fields assigned
            // before it keep their new values, and rdlName is returned as far as it was read.
            if (settings != null)
                try
                {
                    string[] slicedSets = settings.Split('\n');
                    if (slicedSets.Length != 0)
                        rdlName = slicedSets[0];
                    int remote = (slicedSets.Length > 1) ? int.Parse(slicedSets[1]) : 0;
                    if (remote == 1) doumentType = (int)CyraVex.Objects.CyraVexDocument.DocumentType.RDLReportTemplate;
                    if (remote == 2) doumentType = (int)CyraVex.Objects.CyraVexDocument.DocumentType.Xls;
                    if (remote == 3) doumentType = (int)CyraVex.Objects.CyraVexDocument.DocumentType.Pdf;
                    if (slicedSets.Length > 2 && slicedSets[2].Length > 0) name = slicedSets[2];
                    if (slicedSets.Length > 3 && slicedSets[3].Length > 0) description = slicedSets[3];
                    if (slicedSets.Length > 4 && slicedSets[4].Length > 0) outputType = int.Parse(slicedSets[4]);
                    int template = (slicedSets.Length > 7) ? int.Parse(slicedSets[7]) : 1;
                    if (slicedSets.Length>8)
                        vendor = slicedSets[8];
                    
                    // The directory is made relative from the first "\Solutions" found after
                    // position 0: for "D:\Data\Solutions\Sales\r.rdl" it becomes
                    // ".\Solutions\Sales". Without such a segment it becomes ".".
                    string n = Path.GetFileNameWithoutExtension(rdlName);
                    string path = Path.GetDirectoryName(rdlName);
                    int index = path.IndexOf("\\Solutions", StringComparison.OrdinalIgnoreCase);

                    if (index > 0)
                    {
                        path = "." + path.Substring(index);
                    }
                    else
                    {
                        path = ".";
                    }

                    // Supplied template bytes set ForceRDL to 1. A file path is stored only in
                    // template mode 1, for example ".\Solutions\Sales\r.i3rdl" from the path
                    // above, and RdlTemplatePath is null otherwise.
                    ForceRDL = rdlContent == null ? 0 : 1;
                    RdlTemplatePath = (ForceRDL > 0 && template == 1)? path + "\\" + n + ".i3rdl" : null;
                    // In mode 2, additional data holds the supplied template, or the perspective
                    // when the document type is Cube. In mode 0, it holds the perspective for other
                    // types.
                    SerializedAdditionalData = template == 2
                    ? doumentType != (int)CyraVex.Objects.CyraVexDocument.DocumentType.Cube ? rdlContent : Encoding.UTF8.GetBytes(perspective)
                    : null;
                    if (SerializedAdditionalData == null && template == 0 && doumentType != (int)CyraVex.Objects.CyraVexDocument.DocumentType.Cube && perspective != null)
                        SerializedAdditionalData = Encoding.UTF8.GetBytes(perspective);
                }
                catch { }
            return rdlName;
        }

        /// <summary>
        /// Parses the text with the resolver cleared. CubeColumn elements set a field's format,
        /// width and aggregation, CubeSpace elements set a space's levels, column order and visual
        /// form, and every measure space is validated afterwards.
        /// </summary>
        public void ApplyPerspective(string perspective)
        {
            XmlTextReader xml = new XmlTextReader(new StringReader(perspective));
            xml.XmlResolver = null;
            while (xml.Read())
                if (xml.NodeType == XmlNodeType.Element)
                    switch (xml.Name)
                    {
                        case "CubeColumn":
                            ReadFieldAttribute(xml);
                            break;
                        case "CubeSpace":
                            ReadSpaceAttribute(xml);
                            break;
                    }
            foreach (ExternalMeasureSpace space in Spaces)
                space.Validate();
        }

        /// <summary>
        /// Settings are actually fields that is used only for debugging and backd compatibility
        /// It contains the name of the RDLTemplate from which perspective is made,
        /// then a name, description, vendor and output type.
        /// The output type is used to choose the best template generation strategy.
        /// </summary>
        /// <param name="perspective"></param>
        /// <param name="settings"></param>
        /// <param name="rdlContent"></param>
        public void GenerateUsingPerspective(string perspective, string settings, byte[] rdlContent)
        {
            // Starts as a Cube document with FitToPage 3. SetSettings can then replace the
            // document type through its code line, and the type also decides what it keeps in
            // additional data.
            doumentType = (int)CyraVex.Objects.CyraVexDocument.DocumentType.Cube;
            fitToPage = 3;
            string rdlPath = SetSettings(settings, rdlContent, perspective);
            if (templates == null)
                templates = new ExternalTemplateCollection(null);
            // A template entry for .\RDLTemplates is appended on each call.
            Templates.Add(new ExternalTemplate(@".\RDLTemplates"));
            ApplyPerspective(perspective);
            // The document XML is written, indented, to the path named by the first settings line.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(rdlPath, Encoding.UTF8);
            xmlTextWriter.Formatting = Formatting.Indented;
            WriteToXml(xmlTextWriter);
            xmlTextWriter.Close();
            // When template bytes were supplied but not kept in additional data, they are written
            // beside that file with the same base name and the .i3rdl extension.
            if (rdlContent != null && serializedAdditionalData == null)
            {
                File.WriteAllBytes(
                    Path.GetDirectoryName(rdlPath) + "\\" + Path.GetFileNameWithoutExtension(rdlPath) + ".i3rdl",
                    rdlContent);
            }
        }

    }
}
