using System;
using System.ComponentModel;
using System.Drawing.Design;
using CyraVex.Types.Data;
using System.Xml;
using System.IO;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// A named set of filter criteria that can be written to and read back from XML and
    /// deep-copied.
    /// </summary>
    public class FilterSet : ICloneable
    {
        string name;
        DataSelection selection;

        #region public properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public DataSelection Selection
        {
            get
            {
                return selection;
            }
            set
            {
                selection = value;
            }
        }

        #endregion

        #region constructors

        public FilterSet()
        {
            selection = new DataSelection();
        }

        /// <summary>
        /// Selection stays null unless the XML holds a non-empty FilterData element.
        /// </summary>
        public FilterSet(XmlReader xml)
        {
            FromXml(xml);
        }

        #endregion

        #region XML reading and writing

        // set properties based on XML data from the reader;
        // reader is assumed to be at the opening element tag
        public void FromXml(XmlReader xml)
        {
            // Searches forward only when the reader is not already on the tag, so a missing Name
            // leaves name null.
            XmlUtilReadTo(xml, "Name");
            if (xml.Name == "Name")
                name = xml.ReadElementContentAsString();

            XmlUtilReadTo(xml, "FilterData");
            // An empty FilterData element leaves selection null, matching what ToXml writes for a
            // null selection.
            if (xml.Name == "FilterData" && !xml.IsEmptyElement)
                selection = new DataSelection(xml);
        }

        // produce XML that represents these properties;
        // this is done manually, to control XML output
        public void ToXml(XmlWriter xml)
        {
            xml.WriteStartElement("FilterSet");
            xml.WriteElementString("Name", name);

            xml.WriteStartElement("FilterData");
            // FilterData is always written, even empty, so FromXml can find it.
            if (selection != null)
                selection.WriteXml(xml);
            xml.WriteEndElement();

            xml.WriteEndElement(); // FilterSet
        }

        #endregion

        #region util methods

        /// <summary>
        /// Deep copy: the selection is rebuilt rather than shared, so edits to the clone never
        /// reach this set.
        /// </summary>
        public object Clone()
        {
            // declare and populate a new object
            FilterSet t = new FilterSet();
            t.Name = name;
            if (selection != null)
                t.selection = CloneDataSelection(selection);
            else
                t.selection = null;

            // return this cloned object
            return t;
        }

        // completely clone the given DataSelection
        private DataSelection CloneDataSelection(DataSelection ds)
        {
            if (ds == null)
                return null;

            // the selection is cloned by translating it to and from XML
            StringWriter sw = new StringWriter();
            // Flush is needed before reading the string, or buffered output would be missing from
            // the copy.
            XmlTextWriter xtw1 = new XmlTextWriter(sw);
            ds.WriteXml(xtw1);
            xtw1.Flush();
            return new DataSelection(new XmlTextReader(new StringReader(sw.ToString())));
        }

        public override string ToString()
        {
            return Name;
        }

        private void XmlUtilReadTo(XmlReader xml, string tag)
        {
            if (xml.Name != tag)
                xml.ReadToFollowing(tag);
        }

        #endregion

    }
}
