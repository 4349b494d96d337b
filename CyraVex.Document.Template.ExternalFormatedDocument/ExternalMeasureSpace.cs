/*
 * Models a data space of a templated report (its data sources, fields and grouping levels) and
 * moves it to and from XML. ExternalSpace holds the shared lists of sources, fields and levels and
 * reads their child elements. ExternalMeasureSpace adds script-block and layout attributes on top,
 * and after every read it runs Validate so that levels point at real fields and end with one
 * closing level. ExternalSource keeps a connection string that is always written encrypted but can
 * be read back from plain, deflated or encrypted attributes, and ExternalReference stores pairs
 * that map slave ids to master ids. Two writers exist: WriteToXml keeps the full layout including
 * levels, while WriteAsExternal emits a reduced form with sources and fields only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using CyraVex.Document.ExternalSource;
using CyraVex.Rdl.Engine;
using System.Data.Common;
using System.Security.Cryptography;
using System.IO;
using System.IO.Compression;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    /// <summary>
    /// Сервисный класс, позволяющий являющийся контейнером для полей, которые расположены в контейнере данных
    /// </summary>
   public class ExternalMeasureSpace : ExternalSpace
    {
        /// <summary>
        /// The same name is the position marker for reading: ReadFromXml seeks forward to the next
        /// element of this name when the reader is elsewhere.
        /// </summary>
        internal const string XML_EXT_SPACE = "Space"; 

        private const string XML_EXT_SPACE_ID = "Id";
        private const string XML_EXT_SPACE_NAME = "Name";
        private const string XML_EXT_INIT_NAME = "InitBlock";
        private const string XML_EXT_PREDICATE_NAME = "PredicateBlock";
        private const string XML_EXT_FINAL_NAME = "FinalBlock";
        private const string XML_ATTRIB_GROUPING_COUNT = "GroupingCount";
        private const string XML_ATTRIB_DEFAULT_COLUMN_WIDTH = "DefaultColumnWidth";
        private const string XML_ATTRIB_VISUALFORM = "VisualForm";
        private const string XML_ATTRIB_SUMMARY = "Summary";
        private const string XML_ATTRIB_SETTINGS = "Settings";

        #region Поля 

        /// <summary>
        /// Raw count from XML until Validate runs, which then recomputes it as the level count
        /// minus one, so after any read it matches Levels rather than the stored attribute.
        /// </summary>
        private int groupingCount;

        #endregion
        #region Свойства

        #region Индексированные

        /// <summary>
        /// The three script blocks are kept and written back verbatim as attributes, and they are
        /// omitted from XML when null or empty, so an empty block reads back as null.
        /// </summary>
        public string PredicateBlock { get; set; }

        public string InitBlock { get; set; }

        public string FinalBlock { get; set; }

        /// <summary>
        /// The raw value is used only while Levels is null: Validate builds that many levels from
        /// the first visible fields, and WriteToXml writes the attribute only in that state.
        /// </summary>
        public int GroupingCount
        {
            get { return this.groupingCount; }
            set { this.groupingCount = value; }
        }

        #endregion

        #endregion

        public ExternalMeasureSpace() :
            base()
        {

        }
        /// <summary>
        /// Reading includes validation, so Levels is set when the constructor returns.
        /// </summary>
        public ExternalMeasureSpace(XmlReader xml) :
            this()
        {
            this.ReadFromXml(xml);
        }

        /// <summary>
        /// All attributes are written before base.WriteToXml because XmlWriter cannot add
        /// attributes once child elements have started. Optional attributes are skipped at their
        /// defaults (null or empty strings, zero numbers), which ReadFromXml turns back into null
        /// or zero.
        /// </summary>
        public void WriteToXml(XmlWriter xml, bool saveSources)
        {
            xml.WriteStartElement(XML_EXT_SPACE);
            xml.WriteAttributeString(XML_EXT_SPACE_ID, this.Id.ToString());
            xml.WriteAttributeString(XML_EXT_SPACE_NAME, this.Name);
            if (!string.IsNullOrEmpty(this.InitBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_INIT_NAME, this.InitBlock);
            }
            if (!string.IsNullOrEmpty(this.PredicateBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_PREDICATE_NAME, this.PredicateBlock);
            }
            if (!string.IsNullOrEmpty(this.FinalBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_FINAL_NAME, this.FinalBlock);
            }
            // Once Validate has built Levels, the grouping travels in the Levels element instead,
            // so the count is written only for a space whose levels were never built.
            if (this.Levels == null && this.groupingCount > 0)
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_ATTRIB_GROUPING_COUNT, this.GroupingCount.ToString());
            }
            if (this.DefaultColumnWidth > 0)
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_ATTRIB_DEFAULT_COLUMN_WIDTH, this.DefaultColumnWidth.ToString());
            }
            if (this.VisualForm != 0)
            {
                xml.WriteAttributeString(XML_ATTRIB_VISUALFORM, this.VisualForm.ToString());
            }
            if (!string.IsNullOrEmpty(this.Summary))
            {
                xml.WriteAttributeString(XML_ATTRIB_SUMMARY, this.Summary);
            }
            if (this.Flags != 0)
            {
                xml.WriteAttributeString(XML_ATTRIB_SETTINGS, this.Flags.ToString());
            }
            // The base writes sources (only when saveSources is true) and then every field, and
            // the levels follow them inside the same Space element.
            base.WriteToXml(xml, saveSources);
            if (this.Levels != null)
                this.Levels.WriteToXml(xml);
            // A full end element forces an explicit closing tag even when nothing was written
            // inside.
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Brings Levels into a fixed shape: every grouping level refers to an existing field, the
        /// list ends with one non-grouping level, and groupingCount equals the number of grouping
        /// levels. The grouping fields are also moved to the front of the column order.
        /// </summary>
        internal void Validate()
        {
            // Without a Levels element, the grouping is rebuilt from the count, and level i takes
            // the id of the i-th visible field in column order. The count must not exceed the
            // number of visible fields, otherwise fields[i] throws ArgumentOutOfRangeException.
            if (Levels == null)
            {
                Levels = new ExternalLevelCollection();
                if (this.groupingCount > 0)
                {
                    List<ExternalField> fields = this.OrderFields(false);
                    for (int i = 0; i < this.groupingCount; i++)
                    {
                        this.Levels.Add(new ExternalLevel(fields[i].Id));
                    }
                }
            }
            for (int i = 0; i < this.Levels.Count; i++)
            {
                ExternalLevel level = this.Levels[i];
                ExternalField findById = this.Fields.FindById(level.Id);
                // A level whose id matches no field is dropped unless it is the last one, and i--
                // makes the loop revisit the index the next level now occupies. The last level may
                // keep a null Field and then serves as the closing level.
                if (findById == null && i < this.Levels.Count - 1)
                {
                    this.Levels.RemoveAt(i--);
                    continue;
                }
                else
                {
                    level.Field = findById;
                }
            }
            // Appends a closing level with id int.MinValue when there is none yet, that is, when
            // the list is empty or its last level was resolved to a field; no Field is assigned to
            // it here. Example: levels for fields 5 and 8, both found, become three levels: 5, 8
            // and int.MinValue.
            if (this.Levels.Count == 0 || this.Levels[this.Levels.Count - 1].Field != null)
            {
                this.Levels.Add(new ExternalLevel(int.MinValue));
            }
            // Sort items are resolved against the fields by id, and an item with an unknown id
            // keeps whatever Field it already had.
            foreach (ExternalLevel level in this.Levels)
            {
                foreach (ExternalSortItem exSortItem in level.SortList)
                {
                    ExternalField findById = this.Fields.FindById(exSortItem.Id);
                    if (findById != null)
                    {
                        exSortItem.Field = findById;
                    }
                }
            }
            // Every level but the last is a grouping level, and each has a non-null Field because
            // unresolved non-last levels were removed above, so the loop below can dereference
            // Field.
            this.groupingCount = this.Levels.Count - 1;
            for (int i = 0; i < this.groupingCount; i++)
            {
                // Grouping fields get ColOrder counting up from -99999 (two groups give -99999 and
                // -99998), which sorts them before the 99999+i values OrderFields gives to
                // unordered fields and before any field with a greater ColOrder.
                this.Levels[i].Field.ColOrder = i - 99999;
            }
        }
        
        /// <summary>
        /// If the reader is not on a Space element, it moves to the next one; if none follows,
        /// nothing is read but Validate still runs, leaving an empty space with just the closing
        /// level. Id and DefaultColumnWidth use int.Parse and throw on non-numeric text, while
        /// VisualForm and Settings use TryParse, which stores 0 when the text does not parse.
        /// </summary>
        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name != XML_EXT_SPACE)
                xml.ReadToFollowing(XML_EXT_SPACE);
            if (xml.Name == XML_EXT_SPACE)
            {
                string value = xml.GetAttribute(XML_EXT_SPACE_ID);
                if (!string.IsNullOrEmpty(value))
                {
                    this.Id = int.Parse(value);
                }
                this.Name = xml.GetAttribute(XML_EXT_SPACE_NAME);
                this.InitBlock = xml.GetAttribute(XML_EXT_INIT_NAME);
                this.PredicateBlock = xml.GetAttribute(XML_EXT_PREDICATE_NAME);
                this.FinalBlock = xml.GetAttribute(XML_EXT_FINAL_NAME);
                value = xml.GetAttribute(XML_ATTRIB_GROUPING_COUNT);
                this.groupingCount = string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
                value = xml.GetAttribute(XML_ATTRIB_DEFAULT_COLUMN_WIDTH);
                if (value != null)
                {
                    this.DefaultColumnWidth = int.Parse(value);
                }
                value = xml.GetAttribute(XML_ATTRIB_VISUALFORM);
                if (value != null)
                {
                    int.TryParse(value, out this.visualForm);
                }
                this.Summary = xml.GetAttribute(XML_ATTRIB_SUMMARY);
                value = xml.GetAttribute(XML_ATTRIB_SETTINGS);
                if (value != null)
                {
                    int.TryParse(value, out this.flags);
                }
                // Attributes must be taken first, because base.ReadFromXml advances the reader
                // through the children to the closing Space tag, where GetAttribute no longer sees
                // them.
                base.ReadFromXml(xml);
            }
            // Validate runs on every path, so Levels is never left null after a read.
            this.Validate();
        }

        /// <summary>
        /// Writes the reduced form: Id only when it is non-zero, the name, the script blocks and
        /// Settings, then all sources and fields in their external form. Grouping count, column
        /// width, VisualForm, Summary and Levels are left out, and sources are always included
        /// here.
        /// </summary>
        internal void WriteAsExternal(XmlWriter xml)
        {
            xml.WriteStartElement(ExternalMeasureSpace.XML_EXT_SPACE);
            if (this.Id != 0)
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_SPACE_ID, this.Id.ToString());
            xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_SPACE_NAME, this.Name);
            if (!string.IsNullOrEmpty(this.InitBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_INIT_NAME, this.InitBlock);
            }
            if (!string.IsNullOrEmpty(this.PredicateBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_PREDICATE_NAME, this.PredicateBlock);
            }
            if (!string.IsNullOrEmpty(this.FinalBlock))
            {
                xml.WriteAttributeString(ExternalMeasureSpace.XML_EXT_FINAL_NAME, this.FinalBlock);
            }
            if (this.Flags != 0)
                xml.WriteAttributeString(XML_ATTRIB_SETTINGS, this.Flags.ToString());

            base.WriteAsExternal(xml);
            xml.WriteFullEndElement();
        }
    }

    /// <summary>
    /// Holds a master id, a slave id and pairs that map slave ids (keys) to master ids (values);
    /// the only constructor reads from XML.
    /// </summary>
    public class ExternalReference
    {
        internal const string XML_EXT_REFERENCE = "Reference";

        private const string XML_EXT_MASTER = "Master";
        private const string XML_EXT_SLAVE = "Slave";
        private const string XML_EXT_ADD = "AddRows";
        private const string XML_EXT_ITEM = "Item";

        #region  Поля

        /// <summary>
        /// None of these fields has an accessor in this class: they are set only by ReadFromXml and
        /// only used again by WriteToXml.
        /// </summary>
        private bool addRows;
        private int masterId;
        private int slaveId;
        /// <summary>
        /// Keys are unique, so each slave id maps to one master id, and a duplicate slave id in XML
        /// makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<int, int> linkPair = new Dictionary<int, int>();


        #endregion

        #region Свойства

        #region Обычного доступа

        public Dictionary<int, int> LinkPair
        {
            get { return this.linkPair; }
            set { this.linkPair = value; }
        }

        public bool AddRows
        {
            get { return addRows; }
            set { addRows = value; }
        }

        #endregion

        #endregion

        #region Конструкторы
        #endregion

        #region Методы

        public ExternalReference(XmlReader xml)
        {
            this.ReadFromXml(xml);
        }
        /// <summary>
        /// Writes nothing when there are no pairs, so a reference without items is dropped on the
        /// next save even if it has master and slave ids. AddRows is stored as "1" only when true,
        /// matching the exact comparison in ReadFromXml.
        /// </summary>
        public void WriteToXml(XmlWriter xml)
        {
            if (this.linkPair.Count > 0)
            {
                xml.WriteStartElement(XML_EXT_REFERENCE);
                xml.WriteAttributeString(XML_EXT_SLAVE, this.slaveId.ToString());
                xml.WriteAttributeString(XML_EXT_MASTER, this.masterId.ToString());
                if (this.addRows)
                {
                    xml.WriteAttributeString(XML_EXT_ADD, "1");
                }
                foreach (int id in this.linkPair.Keys)
                {
                    xml.WriteStartElement(XML_EXT_ITEM);
                    xml.WriteAttributeString(XML_EXT_SLAVE, id.ToString());
                    xml.WriteAttributeString(XML_EXT_MASTER, this.linkPair[id].ToString());
                    xml.WriteEndElement();
                }
                xml.WriteFullEndElement();
            }
        }        
        /// <summary>
        /// Acts only when the reader is on a Reference element, then collects Item children until
        /// the Reference end tag. Both Item attributes are required: int.Parse throws on a missing
        /// or non-numeric value. Any AddRows value other than "1" leaves the flag false.
        /// </summary>
        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name == XML_EXT_REFERENCE)
            {
                string value = xml.GetAttribute(XML_EXT_MASTER);
                if (value != null)
                {
                    this.masterId = int.Parse(value);
                }
                value = xml.GetAttribute(XML_EXT_SLAVE);
                if (value != null)
                {
                    this.slaveId = int.Parse(value);
                }
                if (xml.GetAttribute(XML_EXT_ADD) == "1")
                {
                    this.addRows = true;
                }
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.EndElement)
                    {
                        if (xml.Name == XML_EXT_REFERENCE)
                            return;
                    }
                    else if (xml.Name == XML_EXT_ITEM)
                    {
                        string slave = xml.GetAttribute(XML_EXT_SLAVE);
                        string master = xml.GetAttribute(XML_EXT_MASTER);
                        this.linkPair.Add(int.Parse(slave), int.Parse(master));
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Класс, описывающий источник данных шаблонного отчета
    /// </summary>
    public class ExternalSource : ExternalElement, IDisposable
    {
        #region  XML константы

        /// <summary>
        /// ExternalSpace.ReadFromXml creates a source whenever it meets an element of this name.
        /// </summary>
        internal const string XML_EXT_SOURCE = "Source";

        private const string XML_EXT_SOURCE_TYPE = "Type";
        private const string XML_EXT_SOURCE_CONNECTION = "Connection";
        /// <summary>
        /// The connection is stored in one of three attributes: Connection as plain text,
        /// DeflatedSrc as base64 of deflate-compressed UTF-8, or CryptedSrc as base64 of encrypted
        /// UTF-8, which Decrypt also accepts in deflated form.
        /// </summary>
        private const string XML_EXT_CRYPTED_SOURCE_CONNECTION = "CryptedSrc";
        private const string XML_EXT_DEFLATED_SOURCE_CONNECTION = "DeflatedSrc";
        private const string XML_EXT_SOURCE_DEFINITION = "Definition";
        private const string XML_EXT_SOURCE_DATA = "Data";

        /// <summary>
        /// CryptString uses the ASCII bytes of these two constants as the IV and the key.
        /// </summary>
        private const string XML_SHORT_KEY = @"IV_PLACEHOLDER16";
        private const string XML_LONG_KEY = @"KEY_PLACEHOLDER_32_CHARACTERS___";

        #endregion

        #region Перечисление

        public enum SourceType
        {
            Path = 1,
            DataBase = 2,
            ODBC = 3,
            Excel = 4,
            Internal = 5,
            OLEDB = 6,
            SAP = 8
        }

        #endregion


        #region Поля

        private SourceType type;
        private string sourceConnection;
        private string sourceDefinition;
        private string data;
        /// <summary>
        /// Back-reference set by ExternalSpace.Add.
        /// </summary>
        private ExternalSpace parent;
        private string sourceError;

        #endregion

        #region Свойства
        #region Обычного доступа

        public SourceType Type
        {
            get { return this.type; }
            set
            {
                if (this.type != value)
                {
                    this.type = value;
                }
            }
        }
        public string SourceConnection
        {
            get { return this.sourceConnection; }
            set
            {
                if (this.sourceConnection != value)
                {
                    this.sourceConnection = value;
                }
            }
        }
        public string SourceDefinition
        {
            get { return this.sourceDefinition; }
            set
            {
                if (this.sourceDefinition != value)
                {
                    this.sourceDefinition = value;
                }
            }
        }
        public string Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public ExternalSpace Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }
        public string SourceError
        {
            get { return this.sourceError; }
            set { this.sourceError = value; }
        }

        #endregion
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public ExternalSource() :
            base()
        {
        }
        /// <summary>
        /// Конструктор, читающий источник из xml
        /// </summary>
        /// <param name="xml">Xml-структура источника</param>
        public ExternalSource(XmlReader xml) :
            this()
        {
            this.ReadFromXml(xml);
        }
        /// <summary>
        /// Реализация метода, освобождающего занятые ресурсы
        /// </summary>
        public void Dispose()
        {
        }

        #region Методы
        /// <summary>
        /// Encrypts or decrypts with the platform's default SymmetricAlgorithm and the key and IV
        /// built from the constants. Encrypting takes UTF-8 text and returns base64, and decrypting
        /// expects base64 and returns UTF-8 text, so CryptString(false, CryptString(true, s)) gives
        /// back s. Null input returns an empty string, and malformed base64 makes
        /// Convert.FromBase64String throw.
        /// </summary>
        public static string CryptString( bool ifEncrypt, string inputText)
        {
            if (inputText == null)
                return string.Empty;
            byte[] inputBytes = ifEncrypt ? Encoding.UTF8.GetBytes(inputText) : Convert.FromBase64String(inputText);

            MemoryStream ms = new MemoryStream();
            SymmetricAlgorithm algorithm = SymmetricAlgorithm.Create();

            byte[] rgbIV = Encoding.ASCII.GetBytes(XML_SHORT_KEY);
            byte[] rgbKey = Encoding.ASCII.GetBytes(XML_LONG_KEY);

            ICryptoTransform transform = ifEncrypt ? algorithm.CreateEncryptor(rgbKey, rgbIV) : algorithm.CreateDecryptor(rgbKey, rgbIV);

            CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);
            cs.Write(inputBytes, 0, inputBytes.Length);
            // Closing the crypto stream flushes the final padded block into ms; reading ms before
            // this would miss the last bytes.
            cs.Close();

            return ifEncrypt ? Convert.ToBase64String(ms.ToArray()) : Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// Plausibility test for an inflated result: at least 5 characters, none below 32 (so no
        /// control characters, not even tabs or newlines) and none above 16000. Example: "abc"
        /// fails on length, while "Data Source=x" passes.
        /// </summary>
        private bool DeflateIsCorrect(string text)
        {
            if (text.Length < 5)
                return false;
            foreach (var c in text)
            {
                if (c < 32 || c > 16000)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Decodes base64, inflates it with DeflateStream and decodes the bytes as UTF-8. Only one
        /// Read call is made, asking for at most 2047 bytes of the 2048-byte buffer, and only the
        /// bytes that call returns are decoded. Null or empty input is returned as it is.
        /// </summary>
        private string DeflateDecrypt(string inputText)
        {
            if (string.IsNullOrEmpty(inputText))
                return inputText;
            Stream inStream = new MemoryStream(Convert.FromBase64String(inputText));
            System.IO.Compression.DeflateStream dStream = new System.IO.Compression.DeflateStream(inStream, System.IO.Compression.CompressionMode.Decompress);
            byte[] buffer = new byte[2048];
            int length = dStream.Read(buffer, 0, buffer.Length - 1);
            return Encoding.UTF8.GetString(buffer, 0, length);
        }

        /// <summary>
        /// Accepts either stored form: it first tries to inflate and keeps the result only if
        /// DeflateIsCorrect passes, swallowing any exception from that attempt. Otherwise the text
        /// is decrypted with CryptString, which throws if that also fails. Null or empty input is
        /// returned unchanged.
        /// </summary>
        private string Decrypt(string inputText)
        {
            if (string.IsNullOrEmpty(inputText))
                return inputText;
            try
            {
                string reslt = this.DeflateDecrypt(inputText);
                if (this.DeflateIsCorrect(reslt))
                    return reslt;
            }
            catch
            {
            }
            return CryptString(false, inputText);
        }

        #region Методы чтения и записи в Xml

        /// <summary>
        /// Type is required: int.Parse throws when it is missing or non-numeric. Connection takes
        /// precedence over DeflatedSrc, which takes precedence over CryptedSrc; when none is
        /// present, sourceConnection ends up null because Decrypt returns its null input.
        /// </summary>
        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name != XML_EXT_SOURCE)
                xml.ReadToFollowing(XML_EXT_SOURCE);
            if (xml.Name == XML_EXT_SOURCE)
            {
                this.type = (SourceType)int.Parse(xml.GetAttribute(XML_EXT_SOURCE_TYPE));
                this.sourceConnection = xml.GetAttribute(XML_EXT_SOURCE_CONNECTION);
                if (this.sourceConnection == null)
                {
                    this.sourceConnection = xml.GetAttribute(XML_EXT_DEFLATED_SOURCE_CONNECTION);
                    if (this.sourceConnection != null)
                    {
                        this.sourceConnection = DeflateDecrypt(this.sourceConnection);
                    }
                    else
                    {
                        this.sourceConnection = Decrypt(xml.GetAttribute(XML_EXT_CRYPTED_SOURCE_CONNECTION));
                    }
                }
                this.sourceDefinition = xml.GetAttribute(XML_EXT_SOURCE_DEFINITION);

                // A self-closing Source has no end tag, so reading on would consume the elements
                // that follow it.
                if (xml.IsEmptyElement)
                    return;

                // Takes the text of a Data child and stops at the Source end tag, leaving the
                // reader there for the caller's loop.
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        if (xml.Name == XML_EXT_SOURCE_DATA)
                        {
                            this.data = xml.ReadString();
                        }
                    }
                    else if (xml.NodeType == XmlNodeType.EndElement && xml.Name == XML_EXT_SOURCE)
                        break;
                }
            }
        }

        /// <summary>
        /// The connection is always written as CryptedSrc, never as plain or deflated text, so
        /// ReadFromXml gets it back through Decrypt. Data is written as element text only when it
        /// is non-empty.
        /// </summary>
        public void WriteAsExternal(XmlWriter xml)
        {
            xml.WriteStartElement(ExternalSource.XML_EXT_SOURCE);
            xml.WriteAttributeString(XML_EXT_SOURCE_TYPE, ((int)this.type).ToString());
            if (this.sourceConnection != null)
            {
                xml.WriteAttributeString(XML_EXT_CRYPTED_SOURCE_CONNECTION, CryptString(true, this.sourceConnection));
            }
            if (this.sourceDefinition != null)
            {
                xml.WriteAttributeString(XML_EXT_SOURCE_DEFINITION,sourceDefinition);
            }
            if (!string.IsNullOrEmpty(this.data))
            {
                xml.WriteStartElement(ExternalSource.XML_EXT_SOURCE_DATA);
                xml.WriteString(this.data);
                xml.WriteFullEndElement();
            }
            xml.WriteFullEndElement();
        }
        #endregion

        /// <summary>
        /// Returns the larger of Id and the running value, so folding it over all elements gives
        /// the highest id in use. Example: Id 12 with sequencer 7 gives 12.
        /// </summary>
        internal int GetSequencer(int sequencer)
        {
            if (this.Id > sequencer)
                return this.Id;
            else
                return sequencer;
        }
        /// <summary>
        /// An Id of 0 receives the number after the running value, existing ids stay, and the new
        /// running value is returned. Example: sequencer 12 with Id 0 sets Id to 13 and returns 13.
        /// Running GetSequencer over everything first keeps new ids above existing ones.
        /// </summary>
        internal int SetSequencer(int sequencer)
        {
            if (this.Id == 0)
                return this.Id = ++sequencer;
            else
                return sequencer;
        }

        #endregion
    }
    
    /// <summary>
    /// Класс, описывающий пространство данных шаблонного отчета
    /// </summary>
    public abstract class ExternalSpace : ExternalElement, IDisposable
    {
        #region Поля

        private ExternalFieldCollection fields;
        private List<ExternalSource> sources;
        /// <summary>
        /// Stays null until a Levels element is read or ExternalMeasureSpace.Validate builds it.
        /// </summary>
        private ExternalLevelCollection levels;
        private int defaultColumnWidth;
        /// <summary>
        /// These two are internal rather than private so that ExternalMeasureSpace.ReadFromXml can
        /// pass them to int.TryParse as out arguments, which a property cannot be.
        /// </summary>
        internal int visualForm;
        internal int flags;

        #endregion

        #region Свойства
        #region Обычного доступа

        /// <summary>
        /// Список полей данных
        /// </summary>
        public ExternalFieldCollection Fields
        {
            get { return fields; }
            set { fields = value; }
        }
        public List<ExternalSource> Sources
        {
            get { return sources; }
            set { sources = value; }
        }

        public ExternalLevelCollection Levels
        { 
            get { return this.levels; }
            set { this.levels = value; }
        }

        public int DefaultColumnWidth
        {
            get { return this.defaultColumnWidth; }
            set { this.defaultColumnWidth = value; }
        }

        public int VisualForm
        {
            get { return this.visualForm; }
            set { this.visualForm = value; }
        }

        public int Flags
        {
            get { return this.flags; }
            set { this.flags = value; }
        }

        internal string Summary { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public ExternalSpace()
            : base()
        {
            // Both lists exist from construction, so Add and the writers never meet null; levels
            // is left null.
            this.sources = new List<ExternalSource>();
            fields = new ExternalFieldCollection();
        }
        /// <summary>
        /// Конструктор, читающий пространство из xml
        /// </summary>
        /// <param name="xml">Xml-структура пространства</param>
        public ExternalSpace(XmlReader xml)
            : this()
        {
            ReadFromXml(xml);
        }

        /// <summary>
        /// Реализация метода, освобождающего занятые ресурсы
        /// </summary>
        public void Dispose()
        {
            // Only empties the lists; the sources themselves are not disposed.
            this.sources.Clear();
            this.fields.Clear();
        }

        #region Методы

        #region Методы чтения и записи в Xml
        //
        // Методы преобразования источника данных
        //
        internal void WriteToXml(XmlWriter xml, bool saveSources)
        {
            // Sources are written only on request and fields always, both before any Levels
            // element the caller adds afterwards.
            if (saveSources)
            {
                foreach (var source in this.Sources)
                    source.WriteAsExternal(xml);
            }
            foreach (var field in this.fields)
                field.WriteToXml(xml);
        }
        /// <summary>
        /// Reads children until it meets a non-element node with the starting element's name, which
        /// is its end tag. Source and Field children are built by their own constructors, which
        /// read their content, and a Levels element replaces any earlier levels. Elements with
        /// other names are ignored, though their children are still scanned.
        /// </summary>
        internal void ReadFromXml(XmlReader xml)
        {
            string nodeName = xml.Name;
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Element)
                {
                    switch (xml.Name)
                    {
                        case ExternalSource.XML_EXT_SOURCE:
                            this.Add(new ExternalSource(xml)); break;
                        case ExternalField.XML_EXT_FIELD:
                            this.Add(new ExternalField(xml)); break;
                        case ExternalLevelCollection.XML_EXT_LEVELS:
                            this.levels = new ExternalLevelCollection(xml); break;
                    }
                }
                else if (xml.Name == nodeName)
                    break;
            }
        }

        /// <summary>
        /// Folds the space's own Id and then every field id into the running maximum.
        /// </summary>
        internal int GetSequencer(int sequencer)
        {
            if (this.Id > sequencer)
                sequencer = this.Id;
            sequencer = this.fields.GetSequencer(sequencer);
            return sequencer;
        }

        /// <summary>
        /// Numbers the space first if its Id is 0, then its fields, and returns the last number
        /// given out.
        /// </summary>
        internal int SetSequencer(int sequencer)
        {
            if (this.Id == 0)
                this.Id = ++sequencer;
            sequencer = this.fields.SetSequencer(sequencer);
            return sequencer;
        }

        #endregion

        public ExternalSource Add(ExternalSource source)
        {
            this.sources.Add(source);
            // Links the source back to this space.
            source.Parent = this;
            return source;
        }

        public ExternalField Add(ExternalField field)
        {
            fields.Add(field);
            return field;
        }

        internal void WriteAsExternal(XmlWriter xml)
        {
            // Unlike WriteToXml, this writer always includes the sources.
            foreach (var source in this.Sources)
                source.WriteAsExternal(xml);
            foreach (var field in this.fields)
                field.WriteAsExternal(xml);
        }

        /// <summary>
        /// Returns a new list holding the space's fields in column order. The field objects are
        /// shared, so the defaults filled in here (ColOrder, Width) are written into the fields
        /// themselves.
        /// </summary>
        internal List<ExternalField> OrderFields(bool selectAllFields)
        {
            List<ExternalField> fields = this.Fields.ToList();
            for (int i = 0; i < fields.Count; i++)
            {
                // ColOrder -1 marks an unordered field, which gets 99999 plus its position,
                // keeping such fields in their original order after the others. Example: unordered
                // fields at positions 0 and 2 get 99999 and 100001.
                if (fields[i].ColOrder == -1)
                {
                    fields[i].ColOrder = 99999 + i;
                }
            }
            for (int i = 0; i < fields.Count; i++)
            {
                // A negative width takes the space's DefaultColumnWidth.
                if (fields[i].Width < 0)
                {
                    fields[i].Width = this.defaultColumnWidth;
                }
            }
            // Unless all fields are requested, fields with width 0 or less are dropped; with
            // DefaultColumnWidth 0 this also drops every field that had a negative width.
            if (!selectAllFields)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].Width <= 0)
                    {
                        fields.RemoveAt(i--);
                    }
                }
            }
            // List.Sort is not stable, so fields with equal ColOrder can come out in any order.
            fields.Sort(((a, b) => { return a.ColOrder - b.ColOrder; }));
            return fields;
        }
        #endregion
    }

}
