/*
 * Reads and writes a matrix's row groupings as XML. RowGroupingCollection creates a RowGrouping
 * for each RowGrouping child of a RowGroupings element. Each grouping holds a width, a
 * fixed-header flag, and optional DynamicRows and StaticRows, and it passes these two parts to
 * their own types to read and write. Either row part may be null. Write emits only the parts that
 * are set, and LoadFromXML replaces a part whenever its element appears. Widths use the invariant
 * culture in both directions.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class RowGrouping
    {
        internal const string XmlName = "RowGrouping";

        private CyraVex.Designer.Controls.Unit.Unit width;

        private bool fixedHeader;

        private DynamicRows dynamicRows;

        private StaticRowCollection staticRows;

        public CyraVex.Designer.Controls.Unit.Unit Width
        {
            get { return width; }
            set { width = value; }
        }

        public bool FixedHeader
        {
            get { return fixedHeader; }
            set { fixedHeader = value; }
        }

        public DynamicRows DynamicRows
        {
            get { return dynamicRows; }
            set { dynamicRows = value; }
        }

        public StaticRowCollection StaticRows
        {
            get { return staticRows; }
            set { staticRows = value; }
        }

        /// <summary>
        /// Leaves DynamicRows and StaticRows null. Callers that need them must assign them.
        /// </summary>
        public RowGrouping(CyraVex.Designer.Controls.Unit.Unit width)
        {
            this.Width = width;
        }

        public RowGrouping(System.Xml.XmlNode node)
            : this(CyraVex.Designer.Controls.Unit.Unit.Empty)
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Width is always written, even when it is Unit.Empty.
            writer.WriteElementString("Width", this.Width.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

            // FixedHeader is written only when true, as "true"; false is the default and is left
            // out.
            if (this.fixedHeader)
                writer.WriteElementString("FixedHeader", this.fixedHeader.ToString().ToLower());

            // Dynamic rows are written before static rows, and each only when it is set.
            if (this.DynamicRows != null)
                this.DynamicRows.Write(writer, version);

            if (this.StaticRows != null)
                this.StaticRows.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                // Unlike the other readers here, Width is parsed without checking for empty text
                // first, so an empty Width element goes straight to Unit.Parse.
                if (n.Name == "Width")
                    this.width = CyraVex.Designer.Controls.Unit.Unit.Parse(n.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                else if (n.Name == "FixedHeader")
                {
                    // Only "true" or "false", in any letter case, are passed to Convert.ToBoolean.
                    // Any other text, such as "1", leaves the flag unchanged instead of throwing.
                    if (String.Compare(n.InnerText, "true", true) == 0 || String.Compare(n.InnerText, "false", true) == 0)
                        this.fixedHeader = Convert.ToBoolean(n.InnerText);
                }
                else if (n.Name == "DynamicRows")
                    this.DynamicRows = new DynamicRows(n);
                else if (n.Name == "StaticRows")
                    this.StaticRows = new StaticRowCollection(n);
            }
        }
    }

    public class RowGroupingCollection : List<RowGrouping>
    {
        internal const string XmlName = "RowGroupings";

        public RowGroupingCollection()
        {
        }

        public RowGroupingCollection(System.Xml.XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // An empty collection writes no RowGroupings element.
            if (Count == 0)
                return;

            writer.WriteStartElement(XmlName);

            foreach (RowGrouping group in this)
                group.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                if (n.Name == RowGrouping.XmlName)
                    this.Add(new RowGrouping(n));
            }
        }
    }
}
