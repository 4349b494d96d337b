/*
 * Represents a named data source whose ConnectionProperties are loaded from and written to a
 * DataSource element. Both constructors create the ConnectionProperties first, and the XML
 * constructor then lets LoadFromXML fill them. ConnectionString derives a connection string from
 * those properties on each read.
 */
using System;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DataSource
    {
        internal const string XmlName = "DataSource";
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private ConnectionProperties connectionProperties;

        public ConnectionProperties ConnectionProperties
        {
            get { return connectionProperties; }
            set { connectionProperties = value; }
        }        

        /// <summary>
        /// Builds the string from ConnectString and IntegratedSecurity. For example,
        /// "Server=a;Database=b;;" with IntegratedSecurity true gives
        /// "Server=a;Database=b;Integrated Security=SSPI": TrimEnd strips every trailing semicolon,
        /// and then exactly one is added back. An empty ConnectString yields "" whatever the flag
        /// says.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // Only the SQL provider is handled; any other value throws before the connection
                // text is looked at.
                if (this.ConnectionProperties.DataProvider != DataProviderEn.SQL)
                {
                    throw new Exception("Unsupported data provider");
                }
                string strConnect = "";
                if (!string.IsNullOrEmpty(this.ConnectionProperties.ConnectString))
                {
                    strConnect = this.ConnectionProperties.ConnectString.TrimEnd(';');
                    if (this.ConnectionProperties.IntegratedSecurity)
                    {
                        strConnect += ";Integrated Security=SSPI";
                    }
                }
                return strConnect;
            }
        }

        #region Constructor
        public DataSource(string name)           
        {
            this.name = name;
            this.ConnectionProperties = new ConnectionProperties();
        }

        public DataSource(XmlNode node)
        {
            this.ConnectionProperties = new ConnectionProperties();
            LoadFromXML(node);
        }

        #endregion

        #region Method

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            // The node must carry a Name attribute, as its Value is read without a check.
            this.name = node.Attributes["Name"].Value;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == ConnectionProperties.XmlName)
                {
                    // Only the ConnectionProperties child is read; all other children are ignored.
                    this.ConnectionProperties.LoadFromXML(subnode);
                }
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString("Name", this.Name);
            this.ConnectionProperties.Write(writer);
            writer.WriteEndElement();           
        }        
        
        #endregion


    }
}
