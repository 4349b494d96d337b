/*
 * A list of Parameter objects that reads and writes the Parameters wrapper element and can make a
 * deep copy of itself.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class ParameterCollection : List<Parameter>, ICloneable
    {
        internal const string XmlName = "Parameters";

        public ParameterCollection()
        {
        }

        public ParameterCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // An empty list writes no wrapper element at all.
            if (this.Count == 0)
                return;
            writer.WriteStartElement(ParameterCollection.XmlName);
            foreach (Parameter parameter in this)
                parameter.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != ParameterCollection.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Only Parameter children are taken, and whitespace, comments and other elements
                // are skipped. Parsed entries are appended to any already present.
                if (childNode.Name == "Parameter")
                    this.Add(new Parameter(childNode));
            }
        }

        public object Clone()
        {
            // Each entry is cloned, so editing the copy's parameters leaves the original's
            // untouched.
            ParameterCollection parameterCollection = new ParameterCollection();
            foreach (Parameter parameter in this)
                parameterCollection.Add(parameter.Clone() as Parameter);
            return parameterCollection;
        }
    }
}
