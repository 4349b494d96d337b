/*
 * Models named string parameters that can be read from XML, written back, and deep-copied.
 * ParameterCollection loads each Parameter child of a Parameters element and writes the parameters
 * in list order. Any parameter whose name or value is null or empty is skipped on write. The Ommit
 * flag is written only when true. It can be read from either an Omit or an Ommit element, but
 * writing always uses Ommit. Cloning the collection clones every parameter, so the copy shares no
 * Parameter objects with the source.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class Parameter : ICloneable
    {
        internal const string XmlName = "Parameter";

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string value;

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        private bool ommit;

        public bool Ommit
        {
            get { return ommit; }
            set { ommit = value; }
        }

        public Parameter()
        {
        }

        /// <summary>
        /// A null or wrongly named node leaves name and value null, and Write later skips such a
        /// parameter.
        /// </summary>
        public Parameter(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            LoadFromXML(node);
        }

        public Parameter(string name, string value)
            : this()
        {
            this.name = name;
            this.value = value;
            this.ommit = false;
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // A parameter with no name or no value is dropped without notice, so the output can
            // have fewer Parameter elements than the list has entries. If every entry is dropped,
            // an empty Parameters element is still written.
            if (String.IsNullOrEmpty(this.name) || String.IsNullOrEmpty(this.value))
                return;

            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString("Name", this.Name);
            writer.WriteElementString("Value", this.Value);
            // Only true is written, as "true". False is the default and is left out.
            if (this.Ommit)
                writer.WriteElementString("Ommit", this.Ommit.ToString().ToLower());
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            // The Name attribute is required. If it is missing, the attribute lookup gives null
            // and reading Value from it throws.
            this.name = node.Attributes["Name"].Value;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                // The check is case-insensitive through ToUpper. Any text other than true, such as
                // "yes" or "1", clears the flag.
                if (n.Name == "Value")
                    this.Value = n.InnerText;
                else if (n.Name == "Omit" || n.Name == "Ommit")
                    this.Ommit = (n.InnerText.ToUpper() == "TRUE" ? true : false);
            }
        }

        public object Clone()
        {
            // Strings are immutable, so copying the two references gives a fully separate
            // parameter.
            return new Parameter(this.Name, this.Value) { Ommit = this.Ommit };
        }
    }

    public class ParameterCollection : List<Parameter>, ICloneable
    {
        internal const string XmlName = "Parameters";

        public ParameterCollection()
        {
        }

        public ParameterCollection(System.Xml.XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            if (Count == 0)
                return;

            writer.WriteStartElement(XmlName);

            foreach (Parameter p in this)
                p.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                if (n.Name == Parameter.XmlName)
                    this.Add(new Parameter(n));
            }
        }

        public object Clone()
        {
            // Fills a new list with new Parameter objects, one clone per entry, in the same order.
            ParameterCollection parameters = new ParameterCollection();

            foreach (Parameter p in this)
                parameters.Add(p.Clone() as Parameter);

            return parameters;
        }
    }
}
