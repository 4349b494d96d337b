/*
 * Describes one named data set of a report: its field list, its query, and three string
 * dictionaries kept only in memory. Both constructors create every member first, so LoadFromXML
 * and Write can use Fields and Query without null checks. Loading reads the Name attribute and
 * hands the Fields and Query child elements to those objects. Writing emits only the name, the
 * fields and the query, so Text and the dictionaries are not persisted.
 */
using System.Collections.Generic;

using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DataSet
    {
        internal const string XmlName = "DataSet";
        private string name;
        private string text;
        private FieldCollection fields;
        private Dictionary<string, string> name2Text;
        private Dictionary<string, string> oldText2Text;
        private Dictionary<string, string> text2Name;
        private Query query;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public FieldCollection Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        public Dictionary<string, string> Name2Text
        {
            get { return name2Text; }
            set { name2Text = value; }
        }

        public Dictionary<string, string> OldText2Text
        {
            get { return oldText2Text; }
            set { oldText2Text = value; }
        }

        public Dictionary<string, string> Text2Name
        {
            get { return text2Name; }
            set { text2Name = value; }
        }

        public Query Query
        {
            get { return query; }
            set { query = value; }
        }
        #region Constructor

        /// <summary>
        /// Starts from empty members and a Query built from two nulls, then fills them from the
        /// node.
        /// </summary>
        public DataSet(XmlNode node):this(null, null, null, null)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// dataSourceName and commandText go only to the Query; name and text are stored as given.
        /// </summary>
        public DataSet(string name, string text, string dataSourceName, string commandText)
        {
            this.name = name;
            this.text = text;

            this.Fields = new FieldCollection();
            this.Name2Text = new Dictionary<string, string>();
            this.Text2Name = new Dictionary<string, string>();
            this.OldText2Text = new Dictionary<string, string>();
            this.Query = new Query(dataSourceName, commandText);            
        }        
        #endregion

        #region Method

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            writer.WriteAttributeString("Name", this.Name);
            // Fields are written before the query, whatever order they had in the loaded XML.
            this.Fields.Write(writer);
            this.Query.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            // The node must carry a Name attribute, since the indexer gives null for a missing one
            // and Value is read without a check.
            this.name = node.Attributes["Name"].Value;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                if (subnode.Name == FieldCollection.XmlName)
                {
                    // Loaded fields are appended to whatever the list already holds.
                    this.Fields.LoadFromXML(subnode);
                }
                else if (subnode.Name == Query.XmlName)
                {
                    if (subnode.Name == Query.XmlName)
                    {
                        this.Query.LoadFromXML(subnode);
                    }
                }
            }
        }
        #endregion
    }
}
