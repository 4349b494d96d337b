/*
 * Describes the label shown on a chart data point and maps it to a DataLabel element. Style and
 * Value are optional; Visible, Position and Rotation are always written. LoadFromXML overwrites
 * only the fields whose elements are present with text. Absent fields keep their current values,
 * which for a new label means Visible false and Rotation 0.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class DataLabel
    {
        internal const string XmlName = "DataLabel";

        /// <summary>
        /// Read-write.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        } Style style;

        /// <summary>
        /// Read-write.
        /// </summary>
        public string Value
        {
            get { return this.labelValue; }
            set { this.labelValue = value; }
        } string labelValue;

        /// <summary>
        /// Read-write.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        } bool visible;
        
        /// <summary>
        /// Read-write.
        /// </summary>
        public DataLabelPositionEnum Position
        {
            get { return position; }
            set { position = value; }
        } DataLabelPositionEnum position;

        /// <summary>
        /// Read-write.
        /// </summary>
        /// <remarks>
        /// Degrees.
        /// </remarks>
        public int Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        } int rotation;

        public DataLabel()
        {
        }

        public DataLabel(XmlNode node): this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(DataLabel.XmlName);
            if (this.Style != null) this.Style.Write(writer);
            // An empty or null Value is left out entirely rather than written as an empty element.
            if (!string.IsNullOrEmpty(this.Value)) writer.WriteElementString("Value", this.Value);
            // The boolean is lowercased, giving "true" or "false"; Convert.ToBoolean accepts
            // either case when the file is read back.
            writer.WriteElementString("Visible", this.Visible.ToString().ToLower());
            writer.WriteElementString("Position", this.Position.ToString());
            writer.WriteElementString("Rotation", this.Rotation.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != DataLabel.XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                // Elements with no text are skipped, so an empty Value element does not clear a
                // Value set earlier.
                if (string.IsNullOrEmpty(n.InnerText))
                    continue;
                if (n.Name == "Style") this.Style = new Style(n);
                else if (n.Name == "Value") this.Value = n.InnerText;
                else if (n.Name == "Visible") this.Visible = Convert.ToBoolean(n.InnerText);
                else if (n.Name == "Position") this.Position = (DataLabelPositionEnum)Enum.Parse(typeof(DataLabelPositionEnum), n.InnerText);
                else if (n.Name == "Rotation") this.Rotation = Convert.ToInt32(n.InnerText);
            }
        }
    }
}
