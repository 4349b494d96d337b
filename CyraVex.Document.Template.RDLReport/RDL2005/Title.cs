/*
 * Holds a chart title's caption, its optional style and its position, and reads and writes them as
 * a Title element. Write leaves out an empty caption and a null style but always writes the
 * position.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Title
    {

        internal const string XmlName = "Title";
        private string caption;
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }
        private Style style;
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }
        private TitlePositionEnum position;
        public TitlePositionEnum Position
        {
            get { return position; }
            set { position = value; }
        }
        #region Constructor
        public Title()
        {
        }

        public Title(XmlNode node): this()
        {
            LoadFromXML(node);
        }
        #endregion

        #region Method

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            if (!string.IsNullOrEmpty(this.Caption))
            {
                writer.WriteElementString("Caption", this.Caption);
            }
            // Style stays null until it is set or loaded, so a Title without one writes no Style
            // element.
            if (style != null)
            {
                style.Write(writer);
            }
            // Position is written even if it was never set, and then gives the enum's default
            // member name.
            writer.WriteElementString("Position", this.Position.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode subnode in node.ChildNodes)
            {
                // A child with no text is skipped. This includes a Style element whose descendants
                // carry no text, which leaves Style null.
                if (string.IsNullOrEmpty(subnode.InnerText))
                    continue;
                if (subnode.Name == "Caption")
                {
                    this.Caption = subnode.InnerText;
                }
                else if (subnode.Name == "Style")
                {
                    this.Style = new Style(subnode);
                }
                else if (subnode.Name == "Position")
                {
                    // The text must be an exact TitlePositionEnum member name, because Enum.Parse
                    // throws ArgumentException for any other value.
                    this.Position = (TitlePositionEnum)System.Enum.Parse(typeof(TitlePositionEnum), subnode.InnerText);
                }
            }
            
        }
        #endregion
        

    }
}
