/*
 * Models the Tablix data region of an RDL report as a tree of objects that is read from XML and
 * written back to it. Each type has a constructor taking an XmlNode that calls LoadFromXML.
 * LoadFromXML returns at once unless the node's name matches the type's XmlName; otherwise it
 * walks the child elements and builds nested objects for the ones it recognises. Write emits those
 * elements again through an XmlWriter. Tablix holds a body of column widths and rows of cells, an
 * optional corner, and column and row hierarchies whose members nest recursively. Tablix also
 * gathers the named report items and groups found in cells, corner cells and hierarchy headers
 * into a dictionary.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Write and LoadFromXML call the DataRegion versions first. In the output, inherited content
    /// therefore comes before the tablix-specific elements, and the base loader sees the same node.
    /// </summary>
    public class Tablix : DataRegion
    {
        /// <summary>
        /// Hides the inherited XmlName with new. Unqualified uses inside Tablix, such as the name
        /// check in LoadFromXML and the start element in Write, therefore resolve to "Tablix".
        /// </summary>
        internal new const string XmlName = "Tablix";

        /// <summary>
        /// Optional: Write skips it when null, and TablixCorner.Write itself writes nothing unless
        /// its first row has cells.
        /// </summary>
        TablixCorner tablixCorner;
        public TablixCorner TablixCorner
        {
            get { return tablixCorner; }
            set { tablixCorner = value; }
        }

        /// <summary>
        /// Unlike the corner, Write uses this without a null check, so it must be assigned before
        /// writing. Neither Tablix constructor creates it; LoadFromXML sets it only when a
        /// TablixBody child is present.
        /// </summary>
        TablixBody tablixBody;
        public TablixBody TablixBody
        {
            get { return tablixBody; }
            set { tablixBody = value; }
        }

        /// <summary>
        /// Same rule as the body: Write requires it, and LoadFromXML sets it only when a
        /// TablixColumnHierarchy child is present.
        /// </summary>
        TablixColumnHierarchy tablixColumnHierarchy;
        public TablixColumnHierarchy TablixColumnHierarchy
        {
            get { return tablixColumnHierarchy; }
            set { tablixColumnHierarchy = value; }
        }

        /// <summary>
        /// Same rule as the body: Write requires it, and LoadFromXML sets it only when a
        /// TablixRowHierarchy child is present.
        /// </summary>
        TablixRowHierarchy tablixRowHierarchy;
        public TablixRowHierarchy TablixRowHierarchy
        {
            get { return tablixRowHierarchy; }
            set { tablixRowHierarchy = value; }
        }

        /// <summary>
        /// Write omits the LayoutDirection element when the value is LTR. Any other value is
        /// written by its enum member name.
        /// </summary>
        LayoutDirection layoutDirection;
        public LayoutDirection LayoutDirection
        {
            get { return layoutDirection; }
            set { layoutDirection = value; }
        }

        /// <summary>
        /// Zero is not written. Any other value, negative included, is written through
        /// int.ToString, e.g. 2 becomes "2".
        /// </summary>
        int groupsBeforeRowHeaders;
        public int GroupsBeforeRowHeaders
        {
            get { return groupsBeforeRowHeaders; }
            set { groupsBeforeRowHeaders = value; }
        }

        /// <summary>
        /// This flag and the four below are always written, even when false. A loaded document that
        /// lacked them therefore gains explicit "false" elements when saved.
        /// </summary>
        bool repeatColumnHeaders;
        public bool RepeatColumnHeaders
        {
            get { return repeatColumnHeaders; }
            set { repeatColumnHeaders = value; }
        }

        bool repeatRowHeaders;
        public bool RepeatRowHeaders
        {
            get { return repeatRowHeaders; }
            set { repeatRowHeaders = value; }
        }

        bool fixedColumnHeaders;
        public bool FixedColumnHeaders
        {
            get { return fixedColumnHeaders; }
            set { fixedColumnHeaders = value; }
        }

        bool fixedRowHeaders;
        public bool FixedRowHeaders
        {
            get { return fixedRowHeaders; }
            set { fixedRowHeaders = value; }
        }

        bool omitBorderOnPageBreak;
        public bool OmitBorderOnPageBreak
        {
            get { return omitBorderOnPageBreak; }
            set { omitBorderOnPageBreak = value; }
        }

        /// <summary>
        /// Leaves the corner, body and both hierarchies null; callers must assign the body and both
        /// hierarchies before calling Write.
        /// </summary>
        public Tablix() : base()
        {
        }

        /// <summary>
        /// The base parameterless constructor runs implicitly before LoadFromXML. A null node, or
        /// one not named Tablix, leaves the object as the parameterless constructor would.
        /// </summary>
        public Tablix(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// The output order is fixed by these calls, not by the order the elements had when read:
        /// base content, corner, body, column hierarchy, row hierarchy, then the scalar settings
        /// with KeepTogether last.
        /// </summary>
        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // Inherited content is written inside the Tablix element, before any child element of
            // its own.
            base.Write(writer, version);
            if (tablixCorner != null) tablixCorner.Write(writer, version);
            tablixBody.Write(writer, version);
            tablixColumnHierarchy.Write(writer, version);
            tablixRowHierarchy.Write(writer, version);
            // With LTR nothing is written, so reading the result back leaves the field at its
            // default value. Other values round-trip through their names via Enum.Parse in
            // LoadFromXML.
            if (layoutDirection != RDLReport.LayoutDirection.LTR)
                writer.WriteElementString("LayoutDirection", layoutDirection.ToString());
            if (groupsBeforeRowHeaders != 0)
                writer.WriteElementString("GroupsBeforeRowHeaders", groupsBeforeRowHeaders.ToString());
            // bool.ToString yields "True" or "False"; ToLower turns these into "true" and "false".
            // Convert.ToBoolean in LoadFromXML reads either case back.
            writer.WriteElementString("RepeatColumnHeaders", repeatColumnHeaders.ToString().ToLower());
            writer.WriteElementString("RepeatRowHeaders", repeatRowHeaders.ToString().ToLower());
            writer.WriteElementString("FixedColumnHeaders", fixedColumnHeaders.ToString().ToLower());
            writer.WriteElementString("FixedRowHeaders", fixedRowHeaders.ToString().ToLower());
            writer.WriteElementString("OmitBorderOnPageBreak", omitBorderOnPageBreak.ToString().ToLower());
            // KeepTogether is inherited, not declared in this class. It is read back by the last
            // branch of LoadFromXML's loop.
            writer.WriteElementString("KeepTogether", KeepTogether.ToString().ToLower());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Assigns only those fields whose child element appears, so missing elements keep their
        /// current values. When an element repeats, the last one wins. Child names not matched here
        /// are skipped after base.LoadFromXML has already been given the whole node.
        /// </summary>
        public override void LoadFromXML(System.Xml.XmlNode node)
        {
            // A null node, or one with any other name, is ignored silently, and the base loader is
            // not called either.
            if (node == null || node.Name != XmlName) return;
            base.LoadFromXML(node);
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixCorner")
                {
                    tablixCorner = new TablixCorner(childNode);
                }
                else if (childNode.Name == "TablixBody")
                {
                    tablixBody = new TablixBody(childNode);
                }
                else if (childNode.Name == "TablixColumnHierarchy")
                {
                    tablixColumnHierarchy = new TablixColumnHierarchy(childNode);
                }
                else if (childNode.Name == "TablixRowHierarchy")
                {
                    tablixRowHierarchy = new TablixRowHierarchy(childNode);
                }
                else if (childNode.Name == "LayoutDirection")
                {
                    // Enum.Parse without ignoreCase is case-sensitive. It throws ArgumentException
                    // for text that is neither a member name nor a number, and the exception
                    // leaves LoadFromXML partway through.
                    layoutDirection = (LayoutDirection)Enum.Parse(typeof(LayoutDirection), childNode.InnerText);
                }
                else if (childNode.Name == "GroupsBeforeRowHeaders")
                {
                    // Convert.ToInt32 parses with the current culture. It throws FormatException
                    // for non-numeric text and OverflowException for values outside the Int32
                    // range.
                    groupsBeforeRowHeaders = Convert.ToInt32(childNode.InnerText);
                }
                else if (childNode.Name == "RepeatColumnHeaders")
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case, ignoring
                    // surrounding whitespace. Other text, such as "1", throws FormatException.
                    repeatColumnHeaders = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "RepeatRowHeaders")
                {
                    repeatRowHeaders = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "FixedColumnHeaders")
                {
                    fixedColumnHeaders = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "FixedRowHeaders")
                {
                    fixedRowHeaders = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "OmitBorderOnPageBreak")
                {
                    omitBorderOnPageBreak = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "KeepTogether")
                {
                    // Sets the inherited KeepTogether property, the same one Write emits last.
                    KeepTogether = Convert.ToBoolean(childNode.InnerText);
                }
            }
        }

        /// <summary>
        /// Walks a member tree depth first. For each member in list order it adds the member's
        /// group, then its header's report item, then recurses into the child members before moving
        /// to the next sibling. Example: a member with group g1 and header item t1, whose child
        /// member has group g2, adds g1, t1 and g2 in that order. Header report items are added by
        /// name only; their own child report items are not collected, unlike those of body and
        /// corner cells.
        /// </summary>
        private void AddMembersGroupsAndItems(MultiValuesDictionary dict, TablixMembers members)
        {
            // Add members in the collection
            foreach (TablixMember member in members)
            {
                // Add group
                if (member.Group != null)
                {
                    // Keyed by the group's name; how entries with the same key are stored is left
                    // to MultiValuesDictionary.
                    dict.Add(member.Group.Name, member.Group);
                }

                // Add header
                if (member.TablixHeader != null && member.TablixHeader.CellContents != null &&
                    member.TablixHeader.CellContents.ReportItem != null)
                {
                    // Each link in the header chain is checked. A member may have no header, a
                    // header loaded from XML without a CellContents child keeps cellContents null,
                    // and contents may hold no report item.
                    dict.Add(member.TablixHeader.CellContents.ReportItem.Name, member.TablixHeader.CellContents.ReportItem);
                }

                // Add sub members
                if (member.TablixMembers != null)
                {
                    // The recursion is as deep as the TablixMembers nesting in the hierarchy.
                    AddMembersGroupsAndItems(dict, member.TablixMembers);
                }
            }
        }

        // Add the child objects inside the tablix object to the dictionary.
        public override void AddChildReportItems(MultiValuesDictionary dict)
        {
            // Adds items to dict in this order: body cell items with their descendants, column
            // hierarchy groups and header items, corner cell items with their descendants, then
            // row hierarchy groups and header items.
            Tablix tablix = this;
            if (tablix != null)
            {
                // Collect all cells
                if (tablix.TablixBody != null && tablix.TablixBody.TablixRows != null)
                {
                    // The body may be unset, and its row list can be replaced with null through
                    // the TablixRows setter, hence the checks above.
                    foreach (TablixRow row in tablix.TablixBody.TablixRows)
                    {
                        // TablixRow starts with an empty cell list, but its setter can replace it
                        // with null.
                        if (row.TablixCells != null) foreach (TablixCell cell in row.TablixCells)
                            {
                                if (cell.CellContents != null && cell.CellContents.ReportItem != null)
                                {
                                    // Each cell's item is added before the items nested inside it.
                                    dict.Add(cell.CellContents.ReportItem.Name, cell.CellContents.ReportItem);
                                    // The recursive call lets the report item add its own nested
                                    // items, so items deeper inside a cell are collected too.
                                    cell.CellContents.ReportItem.AddChildReportItems(dict);
                                }
                            }
                    }
                }
                // Add tablix column
                if (tablix.tablixColumnHierarchy != null && tablix.tablixColumnHierarchy.TablixMembers != null)
                {
                    // Column hierarchy groups and header items are added only after all body cell
                    // items.
                    AddMembersGroupsAndItems(dict, tablix.tablixColumnHierarchy.TablixMembers);
                }
                // Add tablix corner
                if (tablix.tablixCorner != null && tablix.tablixCorner.TablixCornerRows != null)
                {
                    // Corner items come after the column hierarchy and before the row hierarchy.
                    foreach (TablixCornerRow row in tablix.tablixCorner.TablixCornerRows)
                    {
                        if (row.TablixCornerCells != null)
                        {
                            foreach (TablixCornerCell cornerCell in row.TablixCornerCells)
                            {
                                if (cornerCell.CellContents != null && cornerCell.CellContents.ReportItem != null)
                                {
                                    dict.Add(cornerCell.CellContents.ReportItem.Name, cornerCell.CellContents.ReportItem);
                                    // As with body cells, the corner item's nested items are added
                                    // right after the item itself.
                                    cornerCell.CellContents.ReportItem.AddChildReportItems(dict);
                                }
                            }
                        }
                    }
                }
                // Add tablix row
                if (tablix.tablixRowHierarchy != null && tablix.tablixRowHierarchy.TablixMembers != null)
                {
                    // Row hierarchy groups and header items are added last.
                    AddMembersGroupsAndItems(dict, tablix.tablixRowHierarchy.TablixMembers);
                }
            }
        }
    }

    /// <summary>
    /// Holds the column widths and the rows of cells. Write always emits both collections and uses
    /// them without null checks.
    /// </summary>
    public class TablixBody
    {
        internal const string XmlName = "TablixBody";

        TablixColumns tablixColumns;
        public TablixColumns TablixColumns
        {
            get { return tablixColumns; }
            set { tablixColumns = value; }
        }

        TablixRows tablixRows;
        public TablixRows TablixRows
        {
            get { return tablixRows; }
            set { tablixRows = value; }
        }

        /// <summary>
        /// Starts with empty collections so a new body can be written at once. The XML constructor
        /// does not do this, so a TablixBody element lacking TablixColumns or TablixRows leaves
        /// that field null.
        /// </summary>
        public TablixBody()
        {
            tablixColumns = new TablixColumns();
            tablixRows = new TablixRows();
        }

        public TablixBody(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // Columns are always written before rows, whatever their order in the source.
            tablixColumns.Write(writer, version);
            tablixRows.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixColumns")
                {
                    tablixColumns = new TablixColumns(childNode);
                }
                else if (childNode.Name == "TablixRows")
                {
                    tablixRows = new TablixRows(childNode);
                }
            }
        }
    }

    /// <summary>
    /// One cell of a body row. Its contents are optional, so a cell without contents writes an
    /// empty TablixCell element.
    /// </summary>
    public class TablixCell
    {

        internal const string XmlName = "TablixCell";

        CellContents cellContents;
        public CellContents CellContents
        {
            get { return cellContents; }
            set { cellContents = value; }
        }

        public TablixCell()
        {
        }

        public TablixCell(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            if (cellContents != null) cellContents.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "CellContents")
                {
                    cellContents = new CellContents(childNode);
                }
            }
        }
    }

    /// <summary>
    /// LoadFromXML appends to the list instead of clearing it first, so loading twice into one
    /// instance doubles the cells.
    /// </summary>
    public class TablixCells : List<TablixCell>
    {
        internal const string XmlName = "TablixCells";


        public TablixCells() : base()
        {

        }

        public TablixCells(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // An empty list writes no TablixCells element at all, so the enclosing TablixRow then
            // contains only its Height.
            if (this.Count == 0) return;
            writer.WriteStartElement(XmlName);
            foreach (TablixCell tablixCell in this)
            {
                tablixCell.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixCell")
                {
                    TablixCell tablixCell = new TablixCell(childNode);
                    this.Add(tablixCell);
                }
            }
        }
    }

    /// <summary>
    /// Width of one body column. The invariant culture is passed to both Unit.Parse and
    /// ToStringType, so reading and writing agree whatever the current culture is.
    /// </summary>
    public class TablixColumn
    {
        internal const string XmlName = "TablixColumn";

        CyraVex.Designer.Controls.Unit.Unit width;
        public CyraVex.Designer.Controls.Unit.Unit Width
        {
            get { return width; }
            set { width = value; }
        }

        public TablixColumn()
        {
        }

        public TablixColumn(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // The Width element is always written. A column loaded without a Width child writes
            // whatever value the field holds by default.
            writer.WriteElementString("Width", width.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Width")
                {
                    width = CyraVex.Designer.Controls.Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
    }

    /// <summary>
    /// Its default constructor creates an empty member list. A TablixColumnHierarchy element
    /// without a TablixMembers child leaves the list null, and Write would then use it without a
    /// check.
    /// </summary>
    public class TablixColumnHierarchy
    {
        internal const string XmlName = "TablixColumnHierarchy";

        TablixMembers tablixMembers;
        public TablixMembers TablixMembers
        {
            get { return tablixMembers; }
            set { tablixMembers = value; }
        }

        public TablixColumnHierarchy()
        {
            tablixMembers = new TablixMembers();
        }

        public TablixColumnHierarchy(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // An empty member list writes nothing, which leaves an empty TablixColumnHierarchy
            // element.
            tablixMembers.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixMembers")
                {
                    tablixMembers = new TablixMembers(childNode);
                }
            }
        }
    }

    /// <summary>
    /// Unlike TablixCells and TablixMembers, Write emits the TablixColumns element even when the
    /// list is empty.
    /// </summary>
    public class TablixColumns : List<TablixColumn>
    {
        internal const string XmlName = "TablixColumns";

        public TablixColumns() : base()
        {
        }

        public TablixColumns(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            foreach (TablixColumn tablixColumn in this)
            {
                tablixColumn.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixColumn")
                {
                    TablixColumn tablixColumn = new TablixColumn(childNode);
                    this.Add(tablixColumn);
                }
            }
        }
    }

    /// <summary>
    /// Optional top-left area of the tablix, made of rows of corner cells.
    /// </summary>
    public class TablixCorner
    {
        internal const string XmlName = "TablixCorner";

        TablixCornerRows tablixCornerRows;
        public TablixCornerRows TablixCornerRows
        {
            get { return tablixCornerRows; }
            set { tablixCornerRows = value; }
        }

        public TablixCorner()
        {
        }

        public TablixCorner(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // Only the first corner row is inspected: the corner is omitted when there are no rows
            // or row 0 has no cells. Example: rows with 0 and 3 cells write nothing at all. Rows
            // with 3 and 0 cells write the corner, and the second row then writes nothing itself.
            if (tablixCornerRows == null || tablixCornerRows.Count == 0 ||
                tablixCornerRows[0].TablixCornerCells == null ||
                tablixCornerRows[0].TablixCornerCells.Count == 0) return;
            writer.WriteStartElement(XmlName);
            tablixCornerRows.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixCornerRows")
                {
                    tablixCornerRows = new TablixCornerRows(childNode);
                }
            }
        }
    }

    /// <summary>
    /// Counterpart of TablixCell for the corner: contents are optional, and Write emits an empty
    /// element when they are missing.
    /// </summary>
    public class TablixCornerCell
    {
        internal const string XmlName = "TablixCornerCell";

        CellContents cellContents;
        public CellContents CellContents
        {
            get { return cellContents; }
            set { cellContents = value; }
        }

        public TablixCornerCell()
        {
        }

        public TablixCornerCell(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            if (cellContents != null) cellContents.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "CellContents")
                {
                    cellContents = new CellContents(childNode);
                }
            }
        }
    }

    /// <summary>
    /// One row of corner cells, stored in a plain List rather than a dedicated collection type.
    /// </summary>
    public class TablixCornerRow
    {
        internal const string XmlName = "TablixCornerRow";

        /// <summary>
        /// Created by the field initializer, which runs before the constructor body. The XML
        /// constructor's LoadFromXML therefore appends to an existing list.
        /// </summary>
        List<TablixCornerCell> tablixCornerCells = new List<TablixCornerCell>();
        public List<TablixCornerCell> TablixCornerCells
        {
            get { return tablixCornerCells; }
            set { tablixCornerCells = value; }
        }

        public TablixCornerRow()
        {
        }

        public TablixCornerRow(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // A row with no cells, or one whose list was set to null, writes no element.
            if (tablixCornerCells == null || tablixCornerCells.Count == 0) return;
            writer.WriteStartElement(XmlName);
            foreach (TablixCornerCell cell in tablixCornerCells)
            {
                cell.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixCornerCell")
                {
                    TablixCornerCell cornerCell = new TablixCornerCell(childNode);
                    tablixCornerCells.Add(cornerCell);
                }
            }
        }
    }

    /// <summary>
    /// Ordered corner rows; LoadFromXML appends them in document order.
    /// </summary>
    public class TablixCornerRows : List<TablixCornerRow>
    {
        internal const string XmlName = "TablixCornerRows";

        public TablixCornerRows() : base()
        {
        }

        public TablixCornerRows(XmlNode node) 
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // An empty list writes no element. TablixCorner.Write already returns earlier for an
            // empty list, so this check matters only when Write is called directly.
            if (Count == 0) return;
            writer.WriteStartElement(XmlName);
            foreach (TablixCornerRow row in this)
            {
                row.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixCornerRow")
                {
                    TablixCornerRow tablixCornerRow = new TablixCornerRow(childNode);
                    this.Add(tablixCornerRow);
                }
            }
        }
    }

    /// <summary>
    /// Header cell of a hierarchy member: a size plus the header's contents.
    /// </summary>
    public class TablixHeader
    {
        internal const string XmlName = "TablixHeader";

        CyraVex.Designer.Controls.Unit.Unit size;
        public CyraVex.Designer.Controls.Unit.Unit Size
        {
            get { return size; }
            set { size = value; }
        }

        CellContents cellContents;
        public CellContents CellContents
        {
            get { return cellContents; }
            set { cellContents = value; }
        }

        /// <summary>
        /// Fills both fields so that Write can run. The XML constructor sets them only from
        /// matching children, while Write calls cellContents.Write without a null check.
        /// </summary>
        public TablixHeader()
        {
            size = new CyraVex.Designer.Controls.Unit.Unit();
            cellContents = new CellContents();
        }

        public TablixHeader(XmlNode node) 
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // Size is always written, followed by the contents.
            writer.WriteElementString("Size", size.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            cellContents.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Size")
                {
                    size = CyraVex.Designer.Controls.Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (childNode.Name == "CellContents")
                {
                    cellContents = new CellContents(childNode);
                }
            }
        }
    }

    /// <summary>
    /// One node of a row or column hierarchy. Child members nest through its own TablixMembers,
    /// forming the tree that Tablix.AddMembersGroupsAndItems walks.
    /// </summary>
    public class TablixMember
    {
        internal const string XmlName = "TablixMember";

        Grouping group;
        public Grouping Group
        {
            get { return group; }
            set { group = value; }
        }

        Sorting sortExpressions;
        public Sorting SortExpressions
        {
            get { return sortExpressions; }
            set { sortExpressions = value; }
        }

        TablixHeader tablixHeader;
        public TablixHeader TablixHeader
        {
            get { return tablixHeader; }
            set { tablixHeader = value; }
        }

        TablixMembers tablixMembers;
        public TablixMembers TablixMembers
        {
            get { return tablixMembers; }
            set { tablixMembers = value; }
        }

        bool fixedData;
        public bool FixedData
        {
            get { return fixedData; }
            set { fixedData = value; }
        }

        Visibility visibility;
        public Visibility Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        bool hideIfNoRows;
        public bool HideIfNoRows
        {
            get { return hideIfNoRows; }
            set { hideIfNoRows = value; }
        }

        KeepWithGroup keepWithGroup;
        public KeepWithGroup KeepWithGroup
        {
            get { return keepWithGroup; }
            set { keepWithGroup = value; }
        }

        bool repeatOnNewPage;
        public bool RepeatOnNewPage
        {
            get { return repeatOnNewPage; }
            set { repeatOnNewPage = value; }
        }

        bool keepTogether;
        public bool KeepTogether
        {
            get { return keepTogether; }
            set { keepTogether = value; }
        }

        public TablixMember()
        {
        }

        public TablixMember(XmlNode node)
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Object-valued children are written only when non-null. FixedData, HideIfNoRows,
        /// RepeatOnNewPage and KeepTogether are always written in lowercase. The element order is
        /// fixed by these calls.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            if (group != null) group.Write(writer, version);
            if (sortExpressions != null) sortExpressions.Write(writer, version);
            if (tablixHeader != null) tablixHeader.Write(writer, version);
            if (tablixMembers != null) tablixMembers.Write(writer, version);
            writer.WriteElementString("FixedData", fixedData.ToString().ToLower());
            if (visibility != null) visibility.Write(writer, version);
            writer.WriteElementString("HideIfNoRows", hideIfNoRows.ToString().ToLower());
            // None is treated as the default and omitted. Any other value is written by its enum
            // name and parsed back case-sensitively in LoadFromXML.
            if (keepWithGroup != RDLReport.KeepWithGroup.None)
                writer.WriteElementString("KeepWithGroup", keepWithGroup.ToString());
            writer.WriteElementString("RepeatOnNewPage", repeatOnNewPage.ToString().ToLower());
            writer.WriteElementString("KeepTogether", keepTogether.ToString().ToLower());
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Group")
                {
                    // The XML element is named Group but is loaded as a Grouping object;
                    // SortExpressions is likewise loaded as Sorting.
                    group = new Grouping(childNode);
                }
                else if (childNode.Name == "SortExpressions")
                {
                    sortExpressions = new Sorting(childNode);
                }
                else if (childNode.Name == "TablixHeader")
                {
                    tablixHeader = new TablixHeader(childNode);
                }
                else if (childNode.Name == "TablixMembers")
                {
                    tablixMembers = new TablixMembers(childNode);
                }
                else if (childNode.Name == "FixedData")
                {
                    fixedData = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "Visibility")
                {
                    visibility = new Visibility(childNode);
                }
                else if (childNode.Name == "HideIfNoRows")
                {
                    hideIfNoRows = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "KeepWithGroup")
                {
                    // Case-sensitive, like LayoutDirection in Tablix: unknown text throws
                    // ArgumentException and stops the load of this member.
                    keepWithGroup = (KeepWithGroup)Enum.Parse(typeof(KeepWithGroup), childNode.InnerText);
                }
                else if (childNode.Name == "RepeatOnNewPage")
                {
                    repeatOnNewPage = Convert.ToBoolean(childNode.InnerText);
                }
                else if (childNode.Name == "KeepTogether")
                {
                    keepTogether = Convert.ToBoolean(childNode.InnerText);
                }
            }
        }
    }

    /// <summary>
    /// Ordered sibling members of one hierarchy level. Write omits the element when the list is
    /// empty, and LoadFromXML appends in document order.
    /// </summary>
    public class TablixMembers : List<TablixMember>
    {
        internal const string XmlName = "TablixMembers";

        public TablixMembers() : base()
        {
        }

        public TablixMembers(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            if (Count == 0) return;
            writer.WriteStartElement(XmlName);
            foreach (TablixMember tablixMember in this)
            {
                tablixMember.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixMember")
                {
                    TablixMember tablixMember = new TablixMember(childNode);
                    this.Add(tablixMember);
                }
            }
        }
    }

    /// <summary>
    /// One body row: a height and its cells.
    /// </summary>
    public class TablixRow
    {
        internal const string XmlName = "TablixRow";

        CyraVex.Designer.Controls.Unit.Unit height;
        public CyraVex.Designer.Controls.Unit.Unit Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Starts empty from the field initializer and is replaced, not merged, when a TablixCells
        /// child is loaded.
        /// </summary>
        TablixCells tablixCells = new TablixCells();
        public TablixCells TablixCells {
            get { return tablixCells; }
            set { tablixCells = value; }
        }

        public TablixRow()
        {
        }

        public TablixRow(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // Height is always written, even for a row loaded without a Height child.
            writer.WriteElementString("Height", height.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            // Writes nothing when the row has no cells.
            tablixCells.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "Height")
                {
                    height = CyraVex.Designer.Controls.Unit.Unit.Parse(childNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (childNode.Name == "TablixCells")
                {
                    tablixCells = new TablixCells(childNode);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors TablixColumnHierarchy: an empty member list from the default constructor, and a null
    /// list when the XML has no TablixMembers child.
    /// </summary>
    public class TablixRowHierarchy
    {
        internal const string XmlName = "TablixRowHierarchy";

        TablixMembers tablixMembers;
        public TablixMembers TablixMembers
        {
            get { return tablixMembers; }
            set { tablixMembers = value; }
        }

        public TablixRowHierarchy()
        {
            tablixMembers = new TablixMembers();
        }

        public TablixRowHierarchy(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // An empty member list writes nothing, which leaves an empty TablixRowHierarchy
            // element.
            tablixMembers.Write(writer, version);
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixMembers")
                {
                    tablixMembers = new TablixMembers(childNode);
                }
            }
        }
    }

    /// <summary>
    /// Like TablixColumns, Write emits the TablixRows element even when there are no rows.
    /// </summary>
    public class TablixRows : List<TablixRow>
    {
        internal const string XmlName = "TablixRows";

        public TablixRows() : base()
        {
        }

        /// <summary>
        /// The explicit base() call here matches the implicit call made by the other list
        /// constructors that take a node.
        /// </summary>
        public TablixRows(XmlNode node) : base()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            foreach (TablixRow tablixRow in this)
            {
                tablixRow.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName) return;
            // Load child items
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "TablixRow")
                {
                    TablixRow tablixRow = new TablixRow(childNode);
                    this.Add(tablixRow);
                }
            }
        }
    }
}
