/*
 * Holds an axis title's caption, position, style and text orientation, and moves them to and from
 * a ChartAxisTitle element. ChartAxis creates one when it meets a child with this element name and
 * calls Write for it whenever its title is set.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartAxisTitle
    {
        internal static string XmlName = "ChartAxisTitle";

        string caption;
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        ChartAxisTitlePosition position;
        public ChartAxisTitlePosition Position
        {
            get { return position; }
            set { position = value; }
        }

        Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        TextOrientation textOrientation;
        public TextOrientation TextOrientation
        {
            get { return textOrientation; }
            set { textOrientation = value; }
        }

        public ChartAxisTitle()
        {
        }

        public ChartAxisTitle(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Caption, Position and TextOrientation are written on every call, around the optional
        /// Style, so a title that was never loaded still emits both enums at their zero values.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteElementString("Caption", caption);
            writer.WriteElementString("Position", position.ToString());
            if (style != null)
            {
                style.Write(writer, version);
            }
            writer.WriteElementString("TextOrientation", textOrientation.ToString());

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns early on a null or differently named node. Otherwise unknown children are
        /// skipped, a repeated child overwrites the earlier value, and enum text outside the enum
        /// makes Enum.Parse throw.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Caption")
                {
                    caption = n.InnerText;
                }
                else if (n.Name == "Position")
                {
                    position = (ChartAxisTitlePosition)Enum.Parse(typeof(ChartAxisTitlePosition), n.InnerText);
                }
                else if (n.Name == "Style")
                {
                    style = new Style(n);
                }
                else if (n.Name == "TextOrientation")
                {
                    textOrientation = (TextOrientation)Enum.Parse(typeof(TextOrientation), n.InnerText);
                }
            }
        }
    }
}
