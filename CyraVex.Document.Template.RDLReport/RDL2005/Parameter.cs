/*
 * Represents one named parameter with a string value and an Ommit flag, and converts it to and
 * from a Parameter XML element. Write emits the element only when both name and value are
 * non-empty. Clone produces an independent copy, which ParameterCollection.Clone relies on.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Parameter : ICloneable
    {
        internal const string XmlName = "Parameter";
        private string name;
        private string value;
        private bool ommit;

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        public bool Ommit
        {
            get
            {
                return this.ommit;
            }
            set
            {
                this.ommit = value;
            }
        }

        public Parameter()
        {
        }

        public Parameter(XmlNode node)
        {
            // A null or differently named node leaves name and value null, which makes Write skip
            // this parameter later.
            if (node == null || node.Name != Parameter.XmlName)
                return;
            this.LoadFromXML(node);
        }

        public Parameter(string name, string value)
            : this()
        {
            this.name = name;
            this.value = value;
            this.ommit = false;
        }

        public void Write(XmlWriter writer)
        {
            // Both name and value must be non-empty. For example, new Parameter("Id", "") writes
            // nothing, and a collection holding only such entries still writes an empty Parameters
            // element.
            if (string.IsNullOrEmpty(this.name) || string.IsNullOrEmpty(this.value))
                return;
            writer.WriteStartElement(Parameter.XmlName);
            writer.WriteAttributeString("Name", this.Name);
            writer.WriteElementString("Value", this.Value);
            // Ommit appears only when true, and a missing element reads back as false, so round
            // trips keep the flag.
            if (this.Ommit)
                writer.WriteElementString("Ommit", this.Ommit.ToString().ToLower());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != Parameter.XmlName)
                return;
            // Expects the node to carry a Name attribute.
            this.name = node.Attributes["Name"].Value;
            // Text other than "true" in any letter case sets Ommit to false; for example "1" reads
            // as false.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // The reader accepts both "Omit" and the "Ommit" that Write emits.
                if (childNode.Name == "Value")
                    this.Value = childNode.InnerText;
                else if (childNode.Name == "Omit" || childNode.Name == "Ommit")
                    this.Ommit = childNode.InnerText.ToUpper() == "TRUE";
            }
        }

        public object Clone()
        {
            // Strings are immutable, so sharing Name and Value with the copy keeps it independent.
            // Ommit is copied explicitly because the two-argument constructor resets it to false.
            return new Parameter(this.Name, this.Value)
            {
                Ommit = this.Ommit
            };
        }
    }
}
