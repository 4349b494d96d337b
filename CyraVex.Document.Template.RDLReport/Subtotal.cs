/*
 * Reads and writes a subtotal as XML. It holds one Textbox in a ReportItemCollection it owns, an
 * optional Style, a position, a data element name, and a data element output. Write emits them in
 * that order inside a Subtotal element. The last three start as After, "Total" and NoOutput, so a
 * subtotal loaded from an element without those children keeps these values. Write always emits
 * all three.
 */
using System;

namespace CyraVex.Document.Template.RDLReport
{
    public class Subtotal
    {
        internal const string XmlName = "Subtotal";

        private ReportItemCollection reportItems;

        /// <summary>
        /// The getter casts the only item to Textbox, so the cast throws InvalidCastException if
        /// that item is another kind of ReportItem. With no items or several items it returns null.
        /// The setter replaces the only item or else appends.
        /// </summary>
        public Textbox TextBox
        {
            get 
            {
                if (reportItems.Count == 1)
                    return (Textbox)reportItems[0];
                else
                    return null;
            }
            set 
            {
                if (reportItems.Count == 1)
                    reportItems[0] = value;
                else
                    reportItems.Add(value);
            }
        }

        private Style style;

        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        private PositionEnum position = PositionEnum.After;

        public PositionEnum Position
        {
            get { return position; }
            set { position = value; }
        }

        private string dataElementName = "Total";

        public string DataElementName
        {
            get { return dataElementName; }
            set { dataElementName = value; }
        }

        private DataElementOutputEnum dataElementOutput = DataElementOutputEnum.NoOutput;

        public DataElementOutputEnum DataElementOutput
        {
            get { return dataElementOutput; }
            set { dataElementOutput = value; }
        }

        public Subtotal()
        {
            reportItems = new ReportItemCollection();
        }

        public Subtotal(Textbox textBox)
            : this()
        {
            reportItems.Add(textBox);
        }

        public Subtotal(System.Xml.XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            reportItems.Write(writer, version);
            // Style is written only when one has been set.
            if (this.Style != null)
                this.Style.Write(writer, version);
            // Enum names are written with ToString, which LoadFromXML reads back with Enum.Parse.
            writer.WriteElementString("Position", this.Position.ToString());
            writer.WriteElementString("DataElementName", this.DataElementName);
            writer.WriteElementString("DataElementOutput", this.DataElementOutput.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                // ReportItems content is appended, and each Style element replaces the one before
                // it. Enum.Parse here is case-sensitive and throws on an empty or unknown name, so
                // a bad Position or DataElementOutput value stops the load.
                if (n.Name == "ReportItems")
                    reportItems.LoadFromXML(n);
                else if (n.Name == "Style")
                    this.Style = new Style(n);
                else if (n.Name == "Position")
                    this.Position = (PositionEnum)Enum.Parse(typeof(PositionEnum), n.InnerText);
                else if (n.Name == "DataElementName")
                    this.DataElementName = n.InnerText;
                else if (n.Name == "DataElementOutput")
                    this.DataElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), n.InnerText);
            }
        }
    }
}
