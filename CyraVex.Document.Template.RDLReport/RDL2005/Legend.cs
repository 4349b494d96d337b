/*
 * Holds chart legend settings and maps them to a Legend element. Visible starts true and Position
 * starts at RightTop, so a new legend, or one loaded without those elements, is shown at the right
 * top. Layout and InsidePlotArea start at their type defaults. Write always emits Visible,
 * Position, Layout and InsidePlotArea, and emits Style only when it is set.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Legend
    {
        internal const string XmlName = "Legend";
        /// <summary>
        /// The legend is shown by default; LoadFromXML changes this only when a Visible element
        /// with text is present.
        /// </summary>
        private bool visible = true;

        /// <summary>
        /// Read-write.
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        /// <summary>
        /// Read-write.
        /// </summary>
        public Style Style
        {
            get { return this.style; }
            set { this.style = value; }
        } Style style;

        /// <summary>
        /// This default applies when no Position is given; for example, loading a Legend element
        /// that holds only a Style leaves the position at RightTop.
        /// </summary>
        private LegendPositionEnum position = LegendPositionEnum.RightTop;

        public LegendPositionEnum Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Read-write.
        /// </summary>
        public LayoutEnum Layout
        {
            get { return this.layout; }
            set { this.layout = value; }
        } LayoutEnum layout;

        /// <summary>
        /// Read-write.
        /// </summary>
        public bool InsidePlotArea
        {
            get { return this.insidePlotArea; }
            set { this.insidePlotArea = value; }
        } bool insidePlotArea;

        public Legend()
        {
        }

        public Legend(XmlNode node): this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(Legend.XmlName);
            // Booleans are written lowercased and read back through Convert.ToBoolean.
            writer.WriteElementString("Visible", this.Visible.ToString().ToLower());
            if (this.Style != null) this.Style.Write(writer);
            writer.WriteElementString("Position", this.Position.ToString());
            writer.WriteElementString("Layout", this.Layout.ToString());
            writer.WriteElementString("InsidePlotArea", this.InsidePlotArea.ToString().ToLower());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != Legend.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                if (n.Name == "Visible") this.Visible = Convert.ToBoolean(n.InnerText);
                else if (n.Name == "Style") this.style = new Style(n);
                else if (n.Name == "Position") this.position = (LegendPositionEnum)Enum.Parse(typeof(LegendPositionEnum), n.InnerText);
                else if (n.Name == "Layout") this.layout = (LayoutEnum)Enum.Parse(typeof(LayoutEnum), n.InnerText);
                else if (n.Name == "InsidePlotArea") this.InsidePlotArea = Convert.ToBoolean(n.InnerText);
            }
        }
    }
}
