/*
 * Models a Subtotal: the textbox shown for a group total, plus style, position and data-output
 * settings, read from and written to a Subtotal element. The textbox is kept in a
 * ReportItemCollection so it serialises inside a ReportItems element. Position, DataElementName
 * and DataElementOutput start with defaults and are always written, so a subtotal built in code
 * still outputs them without being set.
 */
using System;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Subtotal
    {
        internal const string XmlName = "Subtotal";
        private ReportItemCollection reportItems;
        private Style style;
        /// <summary>
        /// These defaults hold until the values are set or loaded: After, "Total" and NoOutput.
        /// </summary>
        private PositionEnum position = PositionEnum.After;
        private string dataElementName = "Total";
        private DataElementOutputEnum dataElementOutput = DataElementOutputEnum.NoOutput;

        /// <summary>
        /// The getter uses a direct cast, so a single item of another ReportItem type throws
        /// InvalidCastException. It returns null unless exactly one item is held. The setter
        /// replaces that one item, or appends when there are zero or several.
        /// </summary>
        public Textbox TextBox
        {
            get
            {
                if (this.reportItems.Count == 1)
                    return (Textbox)this.reportItems[0];
                else
                    return null;
            }
            set
            {
                if (this.reportItems.Count == 1)
                    this.reportItems[0] = value;
                else
                    this.reportItems.Add(value);
            }
        }

        public Style Style
        {
            get
            {
                return this.style;
            }
            set
            {
                this.style = value;
            }
        }

        public PositionEnum Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        public string DataElementName
        {
            get
            {
                return this.dataElementName;
            }
            set
            {
                this.dataElementName = value;
            }
        }

        public DataElementOutputEnum DataElementOutput
        {
            get
            {
                return this.dataElementOutput;
            }
            set
            {
                this.dataElementOutput = value;
            }
        }

        public Subtotal()
        {
            this.reportItems = new ReportItemCollection();
        }

        public Subtotal(Textbox textBox)
            : this()
        {
            this.reportItems.Add(textBox);
        }

        public Subtotal(XmlNode node)
            : this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(Subtotal.XmlName);
            this.reportItems.Write(writer);
            // Style is optional and is left out when null.
            if (this.Style != null)
                this.Style.Write(writer);
            writer.WriteElementString("Position", this.Position.ToString());
            // Written even when empty. Loading an empty DataElementName element sets it to an
            // empty string, replacing "Total", and it is then written back empty.
            writer.WriteElementString("DataElementName", this.DataElementName);
            writer.WriteElementString("DataElementOutput", this.DataElementOutput.ToString());
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != Subtotal.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for an unknown name
                // such as "after". Unrecognised child names are ignored. ReportItems are appended
                // to whatever the collection already holds.
                if (childNode.Name == "ReportItems")
                    this.reportItems.LoadFromXML(childNode);
                else if (childNode.Name == "Style")
                    this.Style = new Style(childNode);
                else if (childNode.Name == "Position")
                    this.Position = (PositionEnum)Enum.Parse(typeof(PositionEnum), childNode.InnerText);
                else if (childNode.Name == "DataElementName")
                    this.DataElementName = childNode.InnerText;
                else if (childNode.Name == "DataElementOutput")
                    this.DataElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), childNode.InnerText);
            }
        }
    }
}
