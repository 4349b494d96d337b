/*
 * Links a slave space to a master measure space through a map from slave item ids to master item
 * ids, plus an AddRows flag. The link is saved as a "Reference" element with one "Item" child per
 * pair. When built from two space objects, it adds itself to the slave's References. When read
 * from XML, only the two ends' ids are kept, and WriteToXml falls back to those ids when the space
 * objects are absent.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    //Stores the link between two data spaces
    public class ExternalReference
    {
        private ExternalSpace slaveMeasure;
        private ExternalMeasureSpace masterMeasure;
        /// <summary>
        /// Saved as AddRows="1" only when true. On load, any other value or a missing attribute
        /// leaves it false.
        /// </summary>
        private bool addRows;
        // The ends' ids as read where no space objects stand behind them (the formatted document).
        private int masterId;
        private int slaveId;

        internal const string XML_EXT_REFERENCE = "Reference";
        internal const string XML_EXT_MASTER = "Master";
        internal const string XML_EXT_SLAVE = "Slave";
        internal const string XML_EXT_ADD = "AddRows";
        private const string XML_EXT_ITEM = "Item";

        /// <summary>
        /// The setter replaces the whole map. Keys are written as the Slave attribute of each Item
        /// and values as the Master attribute.
        /// </summary>
        public Dictionary<int, int> LinkPair
        {
            get
            {
                return linkPair;
            }
            set
            {
                linkPair = value;
            }
        }

        public ExternalSpace SlaveMeasure
        {
            get
            {
                return slaveMeasure;
            }
        }

        public ExternalMeasureSpace MasterMeasure
        {
            get
            {
                return masterMeasure;
            }
        }

        public bool AddRows
        {
            get
            {
                return addRows;
            }
            set
            {
                addRows = value;
            }
        }

        private Dictionary<int, int> linkPair = new Dictionary<int, int>();

        /// <summary>
        /// The stored masterId and slaveId stay 0 here, since WriteToXml takes the ids from the
        /// space objects.
        /// </summary>
        public ExternalReference(ExternalMeasureSpace slave, ExternalMeasureSpace master)
        {
            slaveMeasure = slave;
            masterMeasure = master;
            slave.References.Add(this);
        }

        public ExternalReference(XmlReader xml)
        {
            this.ReadFromXml(xml);
        }

        /// <summary>
        /// After this, linkPair is null, so the object must not be written, read or queried for
        /// LinkPair again.
        /// </summary>
        internal void Dispose()
        {
            masterMeasure = null;
            slaveMeasure = null;
            linkPair.Clear();
            linkPair = null;
        }        

        public string Name
        {
            get
            {               
                // Needs both space objects; for example, slave Id 3 and master Id 7 give "3_7". A
                // reference read from XML has neither object set.
                return SlaveMeasure.Id.ToString() + "_" + MasterMeasure.Id.ToString();
            }
        }

        public void WriteToXml(XmlWriter xml)
        {
            // A reference with no item pairs writes nothing, so it does not survive a save.
            if (linkPair.Count > 0)
            {
                xml.WriteStartElement(XML_EXT_REFERENCE);
                // Each end's id comes from its space object when one is set, otherwise from the id
                // stored when the reference was read.
                xml.WriteAttributeString(XML_EXT_SLAVE, (SlaveMeasure == null ? slaveId : SlaveMeasure.Id).ToString());
                xml.WriteAttributeString(XML_EXT_MASTER, (MasterMeasure == null ? masterId : MasterMeasure.Id).ToString());
                if (addRows)
                {
                    xml.WriteAttributeString(XML_EXT_ADD, "1");
                }
                foreach(int key in linkPair.Keys)
                {
                    xml.WriteStartElement(XML_EXT_ITEM);
                    xml.WriteAttributeString(XML_EXT_SLAVE, key.ToString());
                    xml.WriteAttributeString(XML_EXT_MASTER, linkPair[key].ToString());  
                    xml.WriteEndElement();
                }
                xml.WriteFullEndElement();
            }
        }

        public void ReadFromXml(XmlReader xml)
        {
            // When the reader is not on a Reference element, nothing is read and every field keeps
            // its default.
            if (xml.Name ==  XML_EXT_REFERENCE)
            {
                string value = xml.GetAttribute(XML_EXT_MASTER);
                if (value != null)
                {
                    // int.Parse throws on a non-numeric end id. Item pairs below use TryParse and
                    // quietly skip entries that fail.
                    this.masterId = int.Parse(value);
                }
                value = xml.GetAttribute(XML_EXT_SLAVE);
                if (value != null)
                {
                    this.slaveId = int.Parse(value);
                }
                if (xml.GetAttribute(XML_EXT_ADD) == "1")
                {
                    addRows = true;
                }
                while (xml.Read())
                {
                    if (xml.NodeType == XmlNodeType.EndElement)
                    {
                        if (xml.Name == XML_EXT_REFERENCE)
                        {
                            break;
                        }
                    }
                    else if (xml.Name == XML_EXT_ITEM)
                    {
                        string slaveText = xml.GetAttribute(XML_EXT_SLAVE);
                        string masterText = xml.GetAttribute(XML_EXT_MASTER);
                        // These locals hide the fields of the same names, so reading items never
                        // changes the stored end ids.
                        int slaveId, masterId;
                        if (int.TryParse(slaveText, out slaveId) && int.TryParse(masterText, out masterId))
                        {
                            // Dictionary.Add throws when two Items share a slave id.
                            linkPair.Add(slaveId, masterId);
                        }
                    }
                }

            }
        }        
    }
}
