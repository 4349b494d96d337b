/*
 * Holds a single label and reads and writes it as a StaticMember element with a Label child.
 * StaticSeries and StaticCategoriesCollection both build their entries from this type.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class StaticMember
    {
        internal const string XmlName = "StaticMember";
        private string label;
        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        #region Constructor
        public StaticMember()
        { }

        public StaticMember(XmlNode node)
        {
            LoadFromXML(node);
        }

        #endregion

        #region Method

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // The Label element is always written, even when no label was ever set.
            writer.WriteElementString("Label", this.label);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                // Children with empty text are skipped, so an empty Label element leaves the
                // current label unchanged.
                if (string.IsNullOrEmpty(subnode.InnerText))
                    continue;
                if (subnode.Name == "Label")
                {
                    this.Label = subnode.InnerText;
                }
            }
        }
        #endregion
    }
}
