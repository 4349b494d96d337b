/*
 * Holds the style of a chart's plot area and writes it as a PlotArea element containing at most
 * that Style.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class PlotArea
    {
        internal const string XmlName = "PlotArea";

        /// <summary>
        /// Read-write.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        } Style style;

        public PlotArea(Style style)
        {
            this.style = style;
        }

        /// <summary>
        /// The area starts with a fresh Style so that LoadFromXML can load into it. A Style child
        /// is read into that object rather than replacing it.
        /// </summary>
        public PlotArea(XmlNode node)
            : this(new Style())
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(PlotArea.XmlName);
            if (this.Style != null) this.Style.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != PlotArea.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                // This requires Style to be non-null whenever a Style child is present, because it
                // calls LoadFromXML on the existing object.
                if (n.Name == "Style") this.Style.LoadFromXML(n);
            }
        }
    }
}
