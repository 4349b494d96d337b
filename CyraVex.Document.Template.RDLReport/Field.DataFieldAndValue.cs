/*
 * Reads and writes one report field as an XML element named "Field", with a Name attribute, a
 * DataField child and an optional Value child. Instances are built from such a node through
 * LoadFromXML, or from a name and optional data field, and Write emits the shape LoadFromXML reads
 * back.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class Field
    {
        internal const string XmlName = "Field";
        private string name;
        private string dataField;
        private string value;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public string DataField
        {
            get { return this.dataField; }
            set { this.dataField = value; }
        }
        public string Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
            }
        }

        public Field(XmlNode node)
        {
            this.LoadFromXML(node);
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

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString("Name", this.Name);
            writer.WriteElementString("DataField", this.DataField);
            // A null or empty Value produces no Value element, so after a round trip an empty
            // Value comes back null.
            if (!string.IsNullOrEmpty(this.Value))
            {
                writer.WriteElementString("Value", this.Value);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or one with another name leaves every field unchanged and raises no
            // error.
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            // A missing Name attribute makes this throw; other child elements are ignored, and a
            // repeated DataField or Value keeps the last one's text.
            this.name = node.Attributes["Name"].Value;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "DataField")
                {
                    this.dataField = child.InnerText;
                }
                else if (child.Name == "Value")
                {
                    this.value = child.InnerText;
                }
            }
        }
    }
}
