/*
 * Holds whether major grid lines are shown, plus their optional style. They are written as a
 * MajorGridLines element in which ShowGridLines is always present in lowercase and Style appears
 * only when set.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class MajorGridLines
    {
        internal const string XmlName = "MajorGridLines";

        /// <summary>
        /// Read-write.
        /// </summary>
        public bool ShowGridLines
        {
            get { return showGridLines; }
            set { showGridLines = value; }
        } bool showGridLines;

        /// <summary>
        /// Read-write.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        } Style style;

        public MajorGridLines(bool showGridLines, Style style)
        {
            this.showGridLines = showGridLines;
            this.style = style;
        }

        /// <summary>
        /// There is no parameterless constructor. Loading from a null node, or one with another
        /// name, leaves ShowGridLines false and Style null.
        /// </summary>
        public MajorGridLines(XmlNode node)
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
		{
            writer.WriteStartElement(MajorGridLines.XmlName);
            writer.WriteElementString("ShowGridLines", this.ShowGridLines.ToString().ToLower());
            if (this.Style != null) Style.Write(writer);
            writer.WriteEndElement();
		}

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != MajorGridLines.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                // ShowGridLines text other than a true or false word makes Convert.ToBoolean
                // throw. A Style child replaces any existing style object.
                if (n.Name == "ShowGridLines") this.ShowGridLines = Convert.ToBoolean(n.InnerText);
                else if (n.Name == "Style") this.Style = new Style(n);
            }
        }
    }
}
