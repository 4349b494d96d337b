/*
 * List of DataSource objects bound to a DataSources element. It is built from the element's
 * DataSource children and written back in list order. GetByName finds an entry for callers that
 * hold only its name.
 */
using System.Collections.Generic;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DataSourceCollection : List<DataSource>
    {
        internal const string XmlName = "DataSources";

        #region Constructor
        public DataSourceCollection()
        {
        }

        public DataSourceCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }
        #endregion

        #region Method

        /// <summary>
        /// Compares names ignoring case, so "Main" finds "MAIN". Returns the first match in list
        /// order, or null when nothing matches or the list is empty.
        /// </summary>
        public DataSource GetByName(string name)
        {
            foreach (DataSource dataSource in this)
            {
                if (string.Compare(dataSource.Name, name, true) == 0)
                {
                    return dataSource;
                }
            }
            return null;
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            foreach (DataSource dataSource in this)
            {
                dataSource.Write(writer);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == DataSource.XmlName)
                {
                    // Loading appends, so calling it twice on one collection gives duplicate
                    // entries.
                    this.Add(new DataSource(subnode));
                }
            }
        }
        #endregion
    }
}
