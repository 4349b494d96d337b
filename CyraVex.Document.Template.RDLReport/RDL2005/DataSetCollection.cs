/*
 * List of DataSet objects bound to a DataSets element. The XML constructor fills the list by
 * turning each DataSet child into a new DataSet. Write emits the element with every data set in
 * list order, and writes the element even when the list is empty.
 */
using System.Collections.Generic;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DataSetCollection: List<DataSet>
    {
        internal const string XmlName = "DataSets";

        #region Constructor
        public DataSetCollection()
        {
        }

        public DataSetCollection(XmlNode node):this()
        {
            LoadFromXML(node);
        }
        #endregion

        #region Method

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            foreach (DataSet dataset in this)
            {
                dataset.Write(writer);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == DataSet.XmlName)
                {
                    // Other child elements are ignored. Loading again appends to the list rather
                    // than replacing it.
                    this.Add(new DataSet(subnode));
                }
            }
        }
        #endregion

    }
}
