/*
 * Holds the external data model: measure spaces, dimension spaces, macros, a multi-dictionary and
 * a code block. It reads and writes that model as XML and keeps element numbering consistent
 * through Validate. The two events are raised by the loading and scheme code, ExternalMessenger
 * for diagnostics and DataSpaceLoading for progress, where a positive return value stops loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Data.Common;
using CyraVex.DataEngine;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    public partial class ExternalDataSpace : IDisposable
    {
        #region Constants
        private const string XML_EXT_DATA_SPACE = "ExternalDataSpace";
        private const string XML_CODE_BLOCK = "Code";
        private const string XML_VERSION = "Version";
        /// <summary>
        /// Written by WriteToXml and assumed by ReadFromXml when the Version attribute is missing.
        /// </summary>
        public const int SERIALIZED_VERSION = 100;
        private const string SPECIAL_ITEM_NAME = "schemeId";
        #endregion

        #region Events

        public event ExternalMessage.ExternalMessageDelegate ExternalMessenger;
        public event ExternalMessage.ExternalDataSpaceLoadDelegate DataSpaceLoading;
        #endregion
        #region Attributes
        /// <summary>
        /// Running sum of DataSpaceLoading return values for the current GetDataSpace call; any
        /// positive value halts the remaining load steps.
        /// </summary>
        private int dataSpaceLoading = 0;

        private List<ExternalMeasureSpace> spaces;
        private List<ExternalDimensionSpace> dimensions;
        private ExternalMacroCollection macros;
        private ExternalDictionaryCollection multiDictionary;
        private string code;

        /// <summary>
        /// Counter threaded through each space and dimension by Validate.
        /// </summary>
        internal int Sequencer;
        private string hiddenConnectionString;
        private bool isUpdating = false;
        public int Version;
        #endregion

        #region Properties
        public List<ExternalMeasureSpace> Spaces
        {
            get { return spaces; }
            set { spaces = value; }
        }

        public List<ExternalDimensionSpace> Dimensions
        {
            get { return dimensions; }
            set { dimensions = value; }
        }

        public ExternalMacroCollection Macros
        {
            get { return macros; }
        }

        public ExternalDictionaryCollection MultiDictionary
        {
            get { return multiDictionary; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string HiddenConnectionString
        {
            get { return hiddenConnectionString; }
            set { hiddenConnectionString = value; }

        }
        #endregion

        #region Constructor
        public ExternalDataSpace()
            : base()
        {
            spaces = new List<ExternalMeasureSpace>();
            dimensions = new List<ExternalDimensionSpace>();
            macros = new ExternalMacroCollection(this);
            multiDictionary = new ExternalDictionaryCollection(this);
        }

        public ExternalDataSpace(XmlReader xml)
            : this()
        {
            ReadFromXml(xml);
        }

        public ExternalDataSpace(byte[] buffer)
            : this(new MemoryStream(buffer))
        { }

        public ExternalDataSpace(Stream stream)
            : this(CreateReader(stream))
        { }

        /// <summary>
        /// DTDs are ignored and, with no resolver, no external documents are fetched.
        /// </summary>
        private static XmlReader CreateReader(Stream stream)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            reader.DtdProcessing = DtdProcessing.Ignore;
            reader.XmlResolver = null;
            return reader;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Disposes and empties the spaces and dimensions, and empties the macros.
        /// </summary>
        public void Dispose()
        {
            foreach (ExternalMeasureSpace s in spaces)
                s.Dispose();
            spaces.Clear();
            foreach (ExternalDimensionSpace d in dimensions)
                d.Dispose();
            dimensions.Clear();
            macros.Clear();
        }

        /// <summary>
        /// References are written after all spaces, because ReadFromXml resolves their Slave and
        /// Master ids with Find, which needs the spaces already read.
        /// </summary>
        public void WriteToXml(XmlWriter xml)
        {
            xml.WriteStartElement(XML_EXT_DATA_SPACE);
            xml.WriteAttributeString(XML_VERSION, SERIALIZED_VERSION.ToString());
            foreach (ExternalMeasureSpace s in spaces)
                s.WriteToXml(xml);
            foreach (ExternalMeasureSpace s in spaces)
                foreach (ExternalReference reference in s.References)
                    reference.WriteToXml(xml);
            foreach (ExternalDimensionSpace d in dimensions)
                d.WriteToXml(xml);
            macros.WriteToXml(xml);
            multiDictionary.WriteToXml(xml);
            if (!String.IsNullOrEmpty(code))
            {
                xml.WriteStartElement(XML_CODE_BLOCK);
                xml.WriteString(code);
                xml.WriteFullEndElement();
            }
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Moves to the ExternalDataSpace element when the reader is not on it, then reads children
        /// until that element's end tag. Unknown elements are passed over. Validate and
        /// UnifySettings run even when no such element is found.
        /// </summary>
        public void ReadFromXml(XmlReader xml)
        {
            if (xml.Name != XML_EXT_DATA_SPACE)
                xml.ReadToFollowing(XML_EXT_DATA_SPACE);
            if (xml.Name == XML_EXT_DATA_SPACE)
            {
                string ver = xml.GetAttribute(XML_VERSION);
                // A missing attribute defaults to SERIALIZED_VERSION; a non-numeric one throws.
                Version = ver != null ? int.Parse(ver) : SERIALIZED_VERSION;
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.EndElement)
                    {
                        if (xml.Name == XML_EXT_DATA_SPACE)
                            break;
                        continue;
                    }
                    switch (xml.Name)
                    {
                        case "Space":
                            ExternalMeasureSpace ms = new ExternalMeasureSpace(xml);
                            ms.Parent = this;
                            spaces.Add(ms);
                            break;
                        case "Dimension":
                            ExternalDimensionSpace edim = new ExternalDimensionSpace(xml);
                            edim.Parent = this;
                            dimensions.Add(edim);
                            break;
                        case "Reference":
                            string slaveId = xml.GetAttribute("Slave");
                            string masterId = xml.GetAttribute("Master");
                            ExternalMeasureSpace slave = Find(int.Parse(slaveId)) as ExternalMeasureSpace;
                            ExternalMeasureSpace master = Find(int.Parse(masterId)) as ExternalMeasureSpace;
                            // A reference whose slave or master id does not resolve to a measure
                            // is skipped.
                            if (slave != null && master != null)
                            {
                                ExternalReference reference = new ExternalReference(slave, master);
                                reference.ReadFromXml(xml);
                            }
                            break;
                        case "Macros":
                            macros.ReadFromXml(xml);
                            break;
                        case "Dictionaries":
                            multiDictionary.ReadFromXml(xml);
                            break;
                        case XML_CODE_BLOCK:
                            code = xml.ReadString();
                            break;
                        default:
                            break;
                    }
                }
            }
            Validate();
            UnifySettings();
        }

        /// <summary>
        /// Threads Sequencer through GetSequencer for all spaces and then all dimensions, then
        /// through SetSequencer in the same order. Add, Update and ReadFromXml rerun it after
        /// changing the model.
        /// </summary>
        public void Validate()
        {
            Sequencer = 0;
            foreach (ExternalSpace space in spaces)
                Sequencer = space.GetSequencer(Sequencer);
            foreach (ExternalDimensionSpace dimension in dimensions)
                Sequencer = dimension.GetSequencer(Sequencer);
            foreach (ExternalSpace space in spaces)
                Sequencer = space.SetSequencer(Sequencer);
            foreach (ExternalDimensionSpace dimension in dimensions)
                Sequencer = dimension.SetSequencer(Sequencer);
        }
        /// <summary>
        /// Measures are searched before dimensions, and the first match is returned, so a repeated
        /// id resolves to the measure.
        /// </summary>
        public ExternalElement Find(int id)
        {
            foreach (ExternalMeasureSpace space in spaces)
            {
                ExternalElement element = space.Find(id);
                if (element != null)
                    return element;
            }
            foreach (ExternalDimensionSpace dimension in dimensions)
            {
                ExternalElement element = dimension.Find(id);
                if (element != null)
                    return element;
            }
            return null;
        }
        public ExternalSpace Add(ExternalMeasureSpace space)
        {
            spaces.Add(space);
            space.Parent = this;
            Validate();
            return space;
        }

        public ExternalSpace Add(ExternalDimensionSpace space)
        {
            dimensions.Add(space);
            space.Parent = this;
            Validate();
            return space;
        }

        /// <summary>
        /// Removes a dimension, or a measure together with the references that use it as master; it
        /// always returns 0.
        /// </summary>
        public int Remove(ExternalElement element)
        {
            ExternalDimensionSpace dimension = element as ExternalDimensionSpace;
            if (dimension != null)
                Dimensions.Remove(dimension);
            ExternalMeasureSpace measure = element as ExternalMeasureSpace;
            if (measure != null)
            {
                foreach (ExternalMeasureSpace space in Spaces)
                {
                    if (space.References != null)
                    {
                        foreach (ExternalReference other in space.References)
                        {
                            if (other.MasterMeasure == element)
                            {
                                space.References.Remove(other);
                                // Only the first matching reference per space is removed, and the
                                // break also ends the loop before the list it is walking changes.
                                break;
                            }
                        }
                    }
                }
                Spaces.Remove(measure);
            }
            return 0;
        }
        #endregion
    }
}
