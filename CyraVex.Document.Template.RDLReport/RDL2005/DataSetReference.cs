/*
 * Names a data set and the field that supplies values, with an optional label field, and reads and
 * writes them as a DataSetReference element. The two-argument constructor sets the name and value
 * field and leaves the label null. The XML constructor sets only what the node provides. Write
 * always emits DataSetName and ValueField, but includes LabelField only when it has text.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DataSetReference
    {
        internal const string XmlName = "DataSetReference";

        private string dataSetName;
        private string valueField;
        private string labelField;

        /// <summary>
        /// DataSet name, on which grahp depends.
        /// </summary>
        public string DataSetName
        {
            get { return dataSetName; }
            set { dataSetName = value; }
        }
        
        public string ValueField
        {
            get { return valueField; }
            set { valueField = value; }
        }

        public string LabelField
        {
            get { return labelField; }
            set { labelField = value; }
        }

        #region Constructor
        public DataSetReference(string dataSetName, string valueField)
        {
            this.dataSetName = dataSetName;
            this.valueField = valueField;
        }

        /// <summary>
        /// Unlike the other constructor, this one leaves every property null when the node is null
        /// or has another name.
        /// </summary>
        public DataSetReference(XmlNode node)
        {
            LoadFromXML(node);
        }
        #endregion

        #region Method

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteElementString("DataSetName", this.DataSetName);
            writer.WriteElementString("ValueField", this.ValueField);
            // A null or empty label is left out, so a reference built with two arguments writes no
            // LabelField element.
            if (!string.IsNullOrEmpty(LabelField))
                writer.WriteElementString("LabelField", this.LabelField);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == "DataSetName")
                {
                    // Empty child text keeps the current value, so an empty element never clears a
                    // property.
                    if (!string.IsNullOrEmpty(subnode.InnerText))
                    {
                        this.DataSetName = subnode.InnerText;
                    }
                }
                else if (subnode.Name == "ValueField")
                {
                    if (!string.IsNullOrEmpty(subnode.InnerText))
                    {
                        this.ValueField = subnode.InnerText;
                    }
                }
                else if (subnode.Name == "LabelField")
                {
                    if (!string.IsNullOrEmpty(subnode.InnerText))
                    {
                        this.LabelField = subnode.InnerText;
                    }
                }
            }
        }
        #endregion
    }

}
