/*
 * Wraps a single optional Style in a FrameBackground element, writing it only when set and reading
 * it back from a Style child. BackFrame creates one when its XML holds a FrameBackground child.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class FrameBackground
    {
        public static string XmlName = "FrameBackground";
        private Style style;
        /// <summary>
        /// Gets or sets the style elements of the FrameBackground.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        public FrameBackground()
        {
        }

        public FrameBackground(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            if(style != null)
            {
                style.Write(writer,version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or a different element name leaves the style unchanged. With several
            // Style children, the last one wins.
            if(node == null || node.Name != XmlName)
                return;

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "Style")
                {
                    style = new Style(nodeChild);
                }
            }
        }
    }
}
