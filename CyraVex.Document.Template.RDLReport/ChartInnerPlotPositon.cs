/*
 * Reuses ChartElementPosition's four text values but reads and writes them under the element name
 * ChartInnerPlotPosition, hiding the base XmlName, Write and LoadFromXML with new declarations.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartInnerPlotPositon : ChartElementPosition
    {
        internal static string XmlName = "ChartInnerPlotPosition";
        public ChartInnerPlotPositon()
        {
        }

        /// <summary>
        /// The empty base constructor runs first; this call then binds to this class's LoadFromXML,
        /// which accepts the ChartInnerPlotPosition name.
        /// </summary>
        public ChartInnerPlotPositon(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// This hides rather than overrides, so a caller holding the object as a
        /// ChartElementPosition gets the base Write and a ChartElementPosition element.
        /// </summary>
        public new void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            if (!string.IsNullOrEmpty(Top))
            {
                writer.WriteElementString("Top", Top);
            }
            if (!string.IsNullOrEmpty(Left))
            {
                writer.WriteElementString("Left", Left);
            }
            if (!string.IsNullOrEmpty(Height))
            {
                writer.WriteElementString("Height", Height);
            }
            if (!string.IsNullOrEmpty(Width))
            {
                writer.WriteElementString("Width", Width);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reached only through this type, as with Write; it assigns through the public properties
        /// because the base fields are private.
        /// </summary>
        public new void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Top")
                {
                    Top = n.InnerText;
                }
                else if (n.Name == "Left")
                {
                    Left = n.InnerText;
                }
                else if (n.Name == "Height")
                {
                    Height = n.InnerText;
                }
                else if (n.Name == "Width")
                {
                    Width = n.InnerText;
                }
            }
        }
    }
}
