/*
 * Models the body section of a report layout: its height, column count, column spacing, contained
 * report items and style, read from and written to a Body XML element. Height, Width, Style and
 * the XML entry points come from the ReportItem base. The constructor creates the item collection
 * that LoadFromXML and Write both use. Write reads no XML itself; it hands the nested ReportItems
 * and Style work to those objects.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Data.SqlClient;

using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Body : ReportItem
    {
        internal const string XmlName = "Body";
        private ReportItemCollection reportItems;
        private Unit columnSpacing;
        /// <summary>
        /// Defaults to one column. The Columns setter keeps it within 1 to 1000.
        /// </summary>
        private int columns = 1;

        #region Properties

        public ReportItemCollection ReportItems
        {
            get { return reportItems; }
            set { reportItems = value; }
        }

        public int Columns
        {
            get { return columns; }
            set
            {
                // Values outside the range are dropped without an error. Setting 0, for example,
                // leaves the previous value in place, which is 1 for a new body.
                if (value >= 1 && value <= 1000) // see rdl schema
                    columns = value;
            }
        }

        public Unit ColumnSpacing
        {
            get { return columnSpacing; }
            set { columnSpacing = value; }
        }

        #endregion
       
        public Body(Unit height, Unit width)
        {
            this.ReportItems = new ReportItemCollection();
            this.Height = height;
            this.Width = width;

            ColumnSpacing = new Unit(1.0f);
        }

        public override void Write(XmlWriter writer)
        {
            // Children are written in this order: Height, Columns, ColumnSpacing, the report
            // items, then the style. Width is not written here.
            writer.WriteStartElement(XmlName);
            writer.WriteElementString("Height", Height.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("Columns", Columns.ToString());
            writer.WriteElementString("ColumnSpacing", ColumnSpacing.ToStringType(CultureInfo.InvariantCulture));
            reportItems.Write(writer);
            this.Style.Write(writer);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // A null node or a node with another name leaves the body unchanged. Children with
            // names not listed below are ignored.
            if (node == null || node.Name != XmlName) 
                return;

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "Height")
                    Height = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                else if (child.Name == "Columns")
                {
                    // An empty Columns element keeps the current value. Non-numeric text makes
                    // Convert.ToInt32 throw. A parsed number outside 1 to 1000 is ignored by the
                    // setter.
                    if (!String.IsNullOrEmpty(child.InnerText))
                        Columns = Convert.ToInt32(child.InnerText);
                }
                else if (child.Name == "ColumnSpacing")
                    ColumnSpacing = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                else if (child.Name == "ReportItems")
                    reportItems.LoadFromXML(child);
                else if (child.Name == "Style")
                    this.Style.LoadFromXML(child);
            }
        }
        
    }
}
