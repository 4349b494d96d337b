/*
 * Stores a single data value string and its DataValues list. Each value is written as a DataValue
 * element wrapping a Value element. The values are grouped under a DataValues element, which is
 * left out when the list is empty.
 */
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DataValue
    {
        internal const string XmlName = "DataValue";

        public string Value
        {
            set { dataValue = value; }
            get { return dataValue; }
        } string dataValue;
		
		public DataValue(string  value)
		{
			this.Value = value;
		}
		
		/// <summary>
		/// There is no parameterless constructor. A node that is null or has another name leaves
		/// Value null.
		/// </summary>
		public DataValue(XmlNode  node)
		{
			this.LoadFromXML(node);
		}
		
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(DataValue.XmlName);
            // The Value element is written even when Value is null or empty, so every DataValue
            // carries one.
            writer.WriteElementString("Value", this.Value);
            writer.WriteEndElement();
        }
		
		public void LoadFromXML(XmlNode  node)
		{
            if (node == null || node.Name != DataValue.XmlName)
				return;
            foreach (XmlNode n in node.ChildNodes)
			{
                // When several Value children have text, the last one wins.
                if (!string.IsNullOrEmpty(n.InnerText) && n.Name == "Value")
                    this.Value = n.InnerText;
			}
		}
	}

    public class DataValueCollection : List<DataValue>
    {
        internal const string XmlName = "DataValues";

        public DataValueCollection()
        {
        }

        public DataValueCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            if (this.Count == 0)
                return;
            writer.WriteStartElement(DataValueCollection.XmlName);
            foreach (DataValue dv in this)
                dv.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != DataValueCollection.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                // Children are appended after existing items. An empty DataValue element still
                // adds an entry, whose Value is null.
                if (n.Name == "DataValue") Add(new DataValue(n));
            }
        }
    }
}
