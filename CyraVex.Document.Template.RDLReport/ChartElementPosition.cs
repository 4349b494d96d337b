/*
 * Holds an element's position as four text values (top, left, height and width) and converts them
 * to and from a ChartElementPosition element. The values stay strings with no parsing, so any text
 * read is written back unchanged. ChartInnerPlotPositon reuses the same four properties under a
 * different element name.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartElementPosition
    {
        internal static string XmlName = "ChartElementPosition";

        string top;
        public string Top
        {
            get { return top; }
            set { top = value; }
        }

        string left;
        public string Left
        {
            get { return left; }
            set { left = value; }
        }

        string height;
        public string Height
        {
            get { return height; }
            set { height = value; }
        }

        string width;
        public string Width
        {
            get { return width; }
            set { width = value; }
        }

        public ChartElementPosition()
        {
        }

        public ChartElementPosition(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Each value is written only when it has text; a position whose four values are all null
        /// or empty still writes the element, with nothing inside.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            if (!string.IsNullOrEmpty(top))
            {
                writer.WriteElementString("Top", top);
            }
            if (!string.IsNullOrEmpty(left))
            {
                writer.WriteElementString("Left", left);
            }
            if (!string.IsNullOrEmpty(height))
            {
                writer.WriteElementString("Height", height);
            }
            if (!string.IsNullOrEmpty(width))
            {
                writer.WriteElementString("Width", width);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Children are matched by exact name and unknown ones are ignored; values absent from the
        /// node keep what they held before the call.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Top")
                {
                    top = n.InnerText;
                }
                else if (n.Name == "Left")
                {
                    left = n.InnerText;
                }
                else if (n.Name == "Height")
                {
                    height = n.InnerText;
                }
                else if (n.Name == "Width")
                {
                    width = n.InnerText;
                }
            }
        }
    }
}
