/*
 * Holds the provider, connection text and security flag of a data source, and reads and writes
 * them as an XML element of that name. LoadFromXML reads the three child elements in any order.
 * Write emits them back in a fixed order, so a loaded object writes out the same values.
 * DataSource owns one instance and reads it when it builds its connection string.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;


using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class ConnectionProperties
    {
        /// <summary>
        /// Element name that LoadFromXML checks and Write emits; DataSource also matches its child
        /// nodes against it.
        /// </summary>
        internal const string XmlName = "ConnectionProperties";

        private DataProviderEn dataProvider;

        /// <summary>
        /// <para>
        /// Indicates the type and local of the data source.
        /// </para>
        /// </summary>
        public DataProviderEn DataProvider
        {
            get { return dataProvider; }
            set { dataProvider = value; }
        }

        private string connectString;

        /// <summary>
        /// <para>
        /// Specifies how to access the data source.
        /// </para>
        /// </summary>
        public string ConnectString
        {
            get { return connectString; }
            set { connectString = value; }
        }

        private bool integratedSecurity;

        public bool IntegratedSecurity
        {
            get { return integratedSecurity; }
            set { integratedSecurity = value; }
        }        

        public void LoadFromXML(XmlNode node)
        {
            // A null node, or one with another name, leaves every property unchanged instead of
            // failing.
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == "DataProvider")
                {
                    // Empty text keeps the current provider. Otherwise the text must be an exact
                    // DataProviderEn member name, because this Enum.Parse overload is
                    // case-sensitive and throws ArgumentException on an unknown name.
                    if (!string.IsNullOrEmpty(subnode.InnerText))
                    {
                        this.DataProvider = (DataProviderEn)Enum.Parse(typeof(DataProviderEn), subnode.InnerText);
                    }
                }
                else if (subnode.Name == "ConnectString")
                {
                    if (!string.IsNullOrEmpty(subnode.InnerText))
                        this.ConnectString = subnode.InnerText;
                }
                else if (subnode.Name == "IntegratedSecurity" && !string.IsNullOrEmpty(subnode.InnerText))
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case and throws
                    // FormatException on any other text.
                    this.IntegratedSecurity = Convert.ToBoolean(subnode.InnerText);
                }
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // The enum member name written here is the same text Enum.Parse reads back in
            // LoadFromXML.
            writer.WriteElementString("DataProvider", this.DataProvider.ToString());
            writer.WriteElementString("ConnectString", this.ConnectString);
            // Lower-casing turns "True" into "true", the XML boolean form, which Convert.ToBoolean
            // still reads on load.
            writer.WriteElementString("IntegratedSecurity", this.IntegratedSecurity.ToString().ToLower());
            writer.WriteEndElement();
        }
    }
}
