/*
 * Reads and writes one RDL 2005 Field element, which has a Name attribute, a DataField child and
 * an optional Value child. A Field is built from names, or by LoadFromXML parsing an XmlNode, and
 * Write emits the same shape back.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Field
    {
        #region Fields
        internal const string XmlName = "Field";

        string name;
        string dataField;
        string value;
        #endregion

        #region Property
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string DataField
        {
            get { return dataField; }
            set { dataField = value; }
        }
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
        #endregion

        #region Constructors
        public Field(XmlNode node)
        {
            // If the node is null or not named Field, LoadFromXML returns at once and every member
            // stays null.
            LoadFromXML(node);
        }

        public Field(string name)
        {
            this.name = name;
        }

        public Field(string name, string dataField)
            : this(name)
        {
            this.dataField = dataField;
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString("Name", Name);
            writer.WriteElementString("DataField", DataField);
            // Value is written only when non-empty, so an empty Value element reads back as "" but
            // is then dropped on write.
            if (!string.IsNullOrEmpty(Value))
                writer.WriteElementString("Value", Value);
            writer.WriteEndElement();

        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            // A Field node with no Name attribute makes the indexer return null, so this line
            // throws.
            name = node.Attributes["Name"].Value;
            foreach (XmlNode child in node.ChildNodes)
            {
                // Other child elements are ignored, and if a name repeats, the last one wins.
                if (child.Name == "DataField")
                    dataField = child.InnerText;
                else if (child.Name == "Value")
                    value = child.InnerText;

            }
        }
        #endregion
    }
}
