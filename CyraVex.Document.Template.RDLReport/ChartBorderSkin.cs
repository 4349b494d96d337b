/*
 * Holds a chart border skin's type and optional style, and converts them to and from a
 * ChartBorderSkin element; LoadFromXML fills the fields from the children and Write emits them
 * back.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class ChartBorderSkin
    {
        internal static string XmlName = "ChartBorderSkin";

        /// <summary>
        /// None is set explicitly, and Write emits the type even while it is still None.
        /// </summary>
        ChartBorderSkinType chartBorderSkinType = ChartBorderSkinType.None;
        public ChartBorderSkinType ChartBorderSkinType
        {
            get { return chartBorderSkinType; }
            set { chartBorderSkinType = value; }
        }

        Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }
        public ChartBorderSkin()
        {
        }

        public ChartBorderSkin(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteElementString("ChartBorderSkinType", chartBorderSkinType.ToString());
            if (style != null)
            {
                style.Write(writer, version);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Leaves the fields unchanged for a null or wrongly named node and for children it does
        /// not know; an unrecognized type name makes Enum.Parse throw.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode n in node.ChildNodes)
            {
               if (n.Name == "ChartBorderSkinType")
                {
                    chartBorderSkinType = (ChartBorderSkinType)Enum.Parse(typeof(ChartBorderSkinType), n.InnerText);
                }
                else if (n.Name == "Style")
               {
                   style = new Style(n);
               }
            }
        }
        }
    }
