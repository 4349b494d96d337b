/*
 * Converts designer report items into the Microsoft.Reporting object model: a list, table or
 * matrix becomes a Tablix, and a chart becomes a Chart2008. Each Tablix converter fills the Tablix
 * body (columns, rows, cells) and builds the column and row member hierarchies alongside it. It
 * then copies the item's common properties such as position, size, style, filters and data set
 * name. The matrix converter first works out ordered subtotal bands with the two subtotal helpers,
 * repeats the body cells once per band, and passes one counter through Rename so that cloned items
 * get numbered names. The chart converter maps axes, series, data points, legend, title and 3D
 * settings through small mapping methods, each of which returns a default for values it does not
 * match.
 */
using System;
using System.Collections.Generic;
using Microsoft.Reporting;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// Holds no state: every member is static, and each public converter builds and returns a new
    /// object from the item passed in.
    /// </summary>
    public static class RDLConvert
    {
        /// <summary>
        /// Turns a list into a one-column, one-row Tablix whose single cell holds a rectangle
        /// containing the list's report items. The row member carries the list's grouping, so that
        /// rectangle repeats once per group instance. With no grouping it repeats once per detail
        /// row.
        /// </summary>
        public static Tablix ToTablix(List list)
        {
            Tablix tablix = new Tablix();
            tablix.Name = list.Name;

            // Exactly one body column and one body row are created, both sized to the whole list,
            // so the single cell covers the list's full area.
            tablix.TablixBody = new TablixBody();
            tablix.TablixBody.TablixColumns = new TablixColumns();
            TablixColumn tablixColumn = new TablixColumn();
            tablixColumn.Width = list.Width;
            tablix.TablixBody.TablixColumns.Add(tablixColumn);
            tablix.TablixBody.TablixRows = new TablixRows();
            TablixRow tablixRow = new TablixRow();
            tablixRow.Height = list.Height;
            tablix.TablixBody.TablixRows.Add(tablixRow);
            tablixRow.TablixCells = new TablixCells();
            TablixCell tablixCell = new TablixCell();
            tablixRow.TablixCells.Add(tablixCell);
            tablixCell.CellContents = new CellContents();
            // Wraps the list's items in a rectangle so that several free-positioned items can sit
            // in one Tablix cell. The rectangle's name is built from the list name, for example
            // "Rectangle_List1" for a list named List1.
            Rectangle rectangle = new Rectangle();
            tablixCell.CellContents.ReportItem = rectangle;
            rectangle.Name = "Rectangle_" + list.Name;
            rectangle.ReportItems = list.ReportItems;
            rectangle.Width = list.Width;
            rectangle.Height = list.Height;
            // The rectangle sits at the cell's origin, because its position is relative to the
            // cell, not to the page.
            rectangle.Top = new Unit(0f);
            rectangle.Left = new Unit(0f);

            // A single member without a group, so the one body column is static and appears once.
            tablix.TablixColumnHierarchy = new TablixColumnHierarchy();
            tablix.TablixColumnHierarchy.TablixMembers = new TablixMembers();
            TablixMember tablixMember = new TablixMember();
            tablix.TablixColumnHierarchy.TablixMembers.Add(tablixMember);

            tablix.TablixRowHierarchy = new TablixRowHierarchy();
            tablix.TablixRowHierarchy.TablixMembers = new TablixMembers();
            tablixMember = new TablixMember();
            tablix.TablixRowHierarchy.TablixMembers.Add(tablixMember);
            // The list's own grouping drives the repetition of the row. When there is none, a
            // details group named from the list (for example "List1_Details_Group") takes its
            // place, so the member is still a grouped member.
            tablixMember.Group = list.Grouping;
            if (tablixMember.Group == null)
            {
                tablixMember.Group = new Grouping();
                tablixMember.Group.Name = list.Name + "_Details_Group";
            }
            tablixMember.SortExpressions = list.Sorting;

            // Copies the list's container-level properties onto the Tablix. The body, hierarchies
            // and rectangle above hold only the content.
            tablix.KeepTogether = list.KeepTogether;
            tablix.DataSetName = list.DataSetName;
            tablix.PageBreakAtStart = list.PageBreakAtStart;
            tablix.PageBreakAtEnd = list.PageBreakAtEnd;
            tablix.Top = list.Top;
            tablix.Left = list.Left;
            tablix.Height = list.Height;
            tablix.Width = list.Width;
            tablix.ZIndex = list.ZIndex;
            tablix.Visibility = list.Visibility;
            tablix.Action = list.Action;
            tablix.Bookmark = list.Bookmark;
            tablix.Filters = list.Filters;
            tablix.Label = list.Label;
            tablix.RepeatWith = list.RepeatWith;
            tablix.ToolTip = list.ToolTip;
            tablix.Style = list.Style;

            return tablix;
        }

        /// <summary>
        /// Turns a table into a Tablix. Each table column becomes a body column paired with a
        /// static column member. Body rows are appended in this order: table header, each group's
        /// header from outermost to innermost, details, each group's footer from innermost to
        /// outermost, table footer. Row members are nested so that, read depth-first, they visit
        /// their leaves in that same order.
        /// </summary>
        public static Tablix ToTablix(Table table)
        {
            Tablix tablix = new Tablix();
            tablix.Name = table.Name;
            tablix.TablixBody = new TablixBody();
            tablix.TablixBody.TablixColumns = new TablixColumns();
            tablix.TablixColumnHierarchy = new TablixColumnHierarchy();
            tablix.TablixColumnHierarchy.TablixMembers = new TablixMembers();

            // One TablixColumn and one static column member per table column keep the column
            // hierarchy's leaf count equal to the number of body columns.
            foreach (TableColumn column in table.TableColumns)
            {
                TablixColumn tablixColumn = new TablixColumn();
                tablixColumn.Width = column.Width;
                tablix.TablixBody.TablixColumns.Add(tablixColumn);

                TablixMember tablixMember = new TablixMember();
                tablix.TablixColumnHierarchy.TablixMembers.Add(tablixMember);
            }

            tablix.TablixBody.TablixRows = new TablixRows();
            tablix.TablixRowHierarchy = new TablixRowHierarchy();
            tablix.TablixRowHierarchy.TablixMembers = new TablixMembers();

            // Header rows become top-level static row members, added before any group member, so
            // they come first in the row hierarchy.
            if (table.Header != null && table.Header.TableRows != null && table.Header.TableRows.Count > 0)
            {
                // create header rows
                foreach (TableRow row in table.Header.TableRows)
                {
                    TablixRow tablixRow = new TablixRow();
                    tablixRow.Height = row.Height;
                    tablix.TablixBody.TablixRows.Add(tablixRow);
                    tablixRow.TablixCells = new TablixCells();
                    foreach (TableCell cell in row.TableCells)
                    {
                        TablixCell tablixCell = new TablixCell();
                        tablixRow.TablixCells.Add(tablixCell);
                        tablixCell.CellContents = new CellContents();

                        // RowSpan is always 1 because table cells only span columns. The cell's
                        // own report item is placed in the Tablix cell as it is, not cloned.
                        tablixCell.CellContents.ColSpan = cell.ColSpan;
                        tablixCell.CellContents.RowSpan = 1;
                        tablixCell.CellContents.ReportItem = cell.ReportItem;

                        // A spanning cell still takes one TablixCell slot per column it covers.
                        // ColSpan 3, for example, adds the content cell followed by two empty
                        // cells, which keeps every row's cell count aligned with the body columns.
                        if (cell.ColSpan > 1)
                        {
                            for (int i = 1; i < cell.ColSpan; i++)
                            {
                                tablixRow.TablixCells.Add(new TablixCell());
                            }
                        }
                    }

                    // KeepWithGroup.After ties the header row to the rows that follow it.
                    // FixedData and RepeatOnNewPage come from the table header's own settings.
                    TablixMember tablixMember = new TablixMember();
                    tablixMember.FixedData = table.Header.FixedHeader;
                    tablixMember.KeepWithGroup = KeepWithGroup.After;
                    tablixMember.RepeatOnNewPage = table.Header.RepeatOnNewPage;
                    tablixMember.KeepTogether = true;
                    tablixMember.Visibility = row.Visibility;

                    tablix.TablixRowHierarchy.TablixMembers.Add(tablixMember);
                }
            }            
            // Cursor for where the next group, group header or detail member is added. It starts
            // at the top level and moves one level deeper for each group.
            TablixMembers currentGroupRowHierarchyMembers = tablix.TablixRowHierarchy.TablixMembers;
            // Records each group's child member list by group index, so the footer pass below can
            // return to the right nesting level after the details.
            List<TablixMembers> parentTablixMembers = new List<TablixMembers>();

            if (table.TableGroups != null && table.TableGroups.Count > 0)
            {
                // Groups are nested in list order: group 0 is outermost, and each later group
                // becomes a child of the one before it.
                for(int i = 0; i < table.TableGroups.Count; i++)
                {
                    TableGroup group = table.TableGroups[i];
                    // create group header rows if any
                    TablixMember tablixMember = new TablixMember();
                    tablixMember.Group = group.Grouping;
                    tablixMember.SortExpressions = group.Sorting;
                    tablixMember.Visibility = group.Visibility;
                    currentGroupRowHierarchyMembers.Add(tablixMember);

                    // The new group's children become the cursor. Its header rows are added there,
                    // and so is the next group's member, which keeps inner groups inside outer
                    // ones.
                    tablixMember.TablixMembers = new TablixMembers();
                    currentGroupRowHierarchyMembers = tablixMember.TablixMembers;
                    parentTablixMembers.Add(currentGroupRowHierarchyMembers);

                    if (group.Header != null && group.Header.TableRows != null && group.Header.TableRows.Count > 0)
                    {
                        // create group header rows
                        foreach (TableRow row in group.Header.TableRows)
                        {
                            TablixRow tablixRow = new TablixRow();
                            tablixRow.Height = row.Height;
                            tablix.TablixBody.TablixRows.Add(tablixRow);
                            tablixRow.TablixCells = new TablixCells();
                            foreach (TableCell cell in row.TableCells)
                            {
                                TablixCell tablixCell = new TablixCell();
                                tablixRow.TablixCells.Add(tablixCell);
                                tablixCell.CellContents = new CellContents();

                                tablixCell.CellContents.ColSpan = cell.ColSpan;
                                tablixCell.CellContents.RowSpan = 1;
                                tablixCell.CellContents.ReportItem = cell.ReportItem;

                                if (cell.ColSpan > 1)
                                {
                                    for (int j = 1; j < cell.ColSpan; j++)
                                    {
                                        tablixRow.TablixCells.Add(new TablixCell());
                                    }
                                }
                            }

                            // Group header rows become static members inside their group, kept
                            // with the rows that follow (KeepWithGroup.After).
                            tablixMember = new TablixMember();
                            tablixMember.FixedData = group.Header.FixedHeader;
                            tablixMember.KeepWithGroup = KeepWithGroup.After;
                            tablixMember.RepeatOnNewPage = group.Header.RepeatOnNewPage;
                            tablixMember.KeepTogether = true;
                            tablixMember.Visibility = row.Visibility;
                            currentGroupRowHierarchyMembers.Add(tablixMember);
                        }
                    }
                }
            }

            // With no details section, no detail member or detail rows are created, and the
            // innermost group's children hold only its header and footer rows.
            if (table.Details != null)
            {
                // create  detail group and rows
                TablixMember tablixMember = new TablixMember();
                tablixMember.Group = table.Details.Grouping;
                if (tablixMember.Group == null)
                {
                    // A missing detail grouping gets a group named after the table, for example
                    // "Table1_Details_Group", so the details member still repeats per data row.
                    tablixMember.Group = new Grouping(table.Name + "_Details_Group");
                }
                tablixMember.SortExpressions = table.Details.Sorting;
                tablixMember.Visibility = table.Details.Visibility;
                currentGroupRowHierarchyMembers.Add(tablixMember);

                // Detail rows become children of the detail member, so each of them is repeated
                // for every row the details group yields.
                tablixMember.TablixMembers = new TablixMembers();
                currentGroupRowHierarchyMembers = tablixMember.TablixMembers;

                if (table.Details.TableRows != null && table.Details.TableRows.Count > 0)
                {
                    // create detail rows
                    foreach (TableRow row in table.Details.TableRows)
                    {
                        TablixRow tablixRow = new TablixRow();
                        tablixRow.Height = row.Height;
                        tablix.TablixBody.TablixRows.Add(tablixRow);
                        tablixRow.TablixCells = new TablixCells();
                        foreach (TableCell cell in row.TableCells)
                        {
                            TablixCell tablixCell = new TablixCell();
                            tablixRow.TablixCells.Add(tablixCell);
                            tablixCell.CellContents = new CellContents();

                            tablixCell.CellContents.ColSpan = cell.ColSpan;
                            tablixCell.CellContents.RowSpan = 1;
                            tablixCell.CellContents.ReportItem = cell.ReportItem;

                            if (cell.ColSpan > 1)
                            {
                                for (int i = 1; i < cell.ColSpan; i++)
                                {
                                    tablixRow.TablixCells.Add(new TablixCell());
                                }
                            }
                        }

                        // Detail rows are neither fixed nor repeated on new pages, and are not
                        // kept with any group, unlike the header and footer rows.
                        tablixMember = new TablixMember();
                        tablixMember.FixedData = false;
                        tablixMember.KeepWithGroup = KeepWithGroup.None;
                        tablixMember.RepeatOnNewPage = false;
                        tablixMember.KeepTogether = true;
                        tablixMember.Visibility = row.Visibility;
                        currentGroupRowHierarchyMembers.Add(tablixMember);
                    }
                }
            }

            // Footers are processed from the innermost group outward. Their body rows then follow
            // the details in the order the nested footer members are visited, for example group
            // 1's footer before group 0's.
            if (table.TableGroups != null && table.TableGroups.Count > 0)
            {
                for (int i = table.TableGroups.Count - 1; i >= 0; i--)
                {
                    TableGroup group = table.TableGroups[i];
                    // Switching the cursor back to the stored child list puts each footer member
                    // after everything else inside its own group, including any nested group
                    // member.
                    currentGroupRowHierarchyMembers = parentTablixMembers[i];
                    if (group.Footer != null && group.Footer.TableRows != null && group.Footer.TableRows.Count > 0)
                    {
                        // create footer rows
                        foreach (TableRow row in group.Footer.TableRows)
                        {
                            TablixRow tablixRow = new TablixRow();
                            tablixRow.Height = row.Height;
                            tablix.TablixBody.TablixRows.Add(tablixRow);
                            tablixRow.TablixCells = new TablixCells();
                            foreach (TableCell cell in row.TableCells)
                            {
                                TablixCell tablixCell = new TablixCell();
                                tablixRow.TablixCells.Add(tablixCell);
                                tablixCell.CellContents = new CellContents();

                                tablixCell.CellContents.ColSpan = cell.ColSpan;
                                tablixCell.CellContents.RowSpan = 1;
                                tablixCell.CellContents.ReportItem = cell.ReportItem;

                                if (cell.ColSpan > 1)
                                {
                                    for (int j = 1; j < cell.ColSpan; j++)
                                    {
                                        tablixRow.TablixCells.Add(new TablixCell());
                                    }
                                }
                            }

                            // KeepWithGroup.Before ties a footer row to the rows above it. Footers
                            // are never fixed, and they repeat on new pages only if the group
                            // footer asks for it.
                            TablixMember tablixMember = new TablixMember();
                            tablixMember.FixedData = false;
                            tablixMember.KeepWithGroup = KeepWithGroup.Before;
                            tablixMember.RepeatOnNewPage = group.Footer.RepeatOnNewPage;
                            tablixMember.KeepTogether = true;
                            tablixMember.Visibility = row.Visibility;
                            currentGroupRowHierarchyMembers.Add(tablixMember);
                        }
                    }
                }
            }
            // Table footer rows are added to the top level of the row hierarchy, after all group
            // members, so they come last.
            if (table.TableFooter != null && table.TableFooter.TableRows != null && table.TableFooter.TableRows.Count > 0)
            {
                // create footer rows
                foreach (TableRow row in table.TableFooter.TableRows)
                {
                    TablixRow tablixRow = new TablixRow();
                    tablixRow.Height = row.Height;
                    tablix.TablixBody.TablixRows.Add(tablixRow);
                    tablixRow.TablixCells = new TablixCells();
                    foreach (TableCell cell in row.TableCells)
                    {
                        TablixCell tablixCell = new TablixCell();
                        tablixRow.TablixCells.Add(tablixCell);
                        tablixCell.CellContents = new CellContents();

                        tablixCell.CellContents.ColSpan = cell.ColSpan;
                        tablixCell.CellContents.RowSpan = 1;
                        tablixCell.CellContents.ReportItem = cell.ReportItem;

                        if (cell.ColSpan > 1)
                        {
                            for (int i = 1; i < cell.ColSpan; i++)
                            {
                                tablixRow.TablixCells.Add(new TablixCell());
                            }
                        }
                    }

                    TablixMember tablixMember = new TablixMember();
                    tablixMember.FixedData = false;
                    tablixMember.KeepWithGroup = KeepWithGroup.Before;
                    tablixMember.RepeatOnNewPage = table.TableFooter.RepeatOnNewPage;
                    tablixMember.KeepTogether = true;
                    tablixMember.Visibility = row.Visibility;
                    // These footer members go straight into the root member list, not the cursor,
                    // which at this point refers to the outermost group's child list.
                    tablix.TablixRowHierarchy.TablixMembers.Add(tablixMember);
                }
            }

            // Copies the table's container-level properties, such as position, size, style,
            // filters and data set, onto the new Tablix.
            tablix.KeepTogether = table.KeepTogether;
            tablix.DataSetName = table.DataSetName;
            tablix.PageBreakAtStart = table.PageBreakAtStart;
            tablix.PageBreakAtEnd = table.PageBreakAtEnd;
            tablix.Top = table.Top;
            tablix.Left = table.Left;
            tablix.Height = table.Height;
            tablix.Width = table.Width;
            tablix.ZIndex = table.ZIndex;
            tablix.Visibility = table.Visibility;
            tablix.Action = table.Action;
            tablix.Bookmark = table.Bookmark;
            tablix.Filters = table.Filters;
            tablix.Label = table.Label;
            tablix.RepeatWith = table.RepeatWith;
            tablix.ToolTip = table.ToolTip;
            tablix.Style = table.Style;

            return tablix;
        }

        /// <summary>
        /// Same ordering rules as GetTablixRowSubtotals, applied to column groupings: one entry per
        /// column grouping that has a dynamic subtotal, plus one null for the non-subtotal band.
        /// The result is empty when there are no column groupings.
        /// </summary>
        static List<Subtotal> GetTablixColumnSubtotals(Matrix matrix)
        {
            int subtoatlIndex = 0;
            List<Subtotal> subtotals = new List<Subtotal>();
            if (matrix.ColumnGroupings != null)
            {
                foreach (ColumnGrouping colGrouping in matrix.ColumnGroupings)
                {
                    if (colGrouping.DynamicColumns != null && colGrouping.DynamicColumns.Subtotal != null)
                    {
                        // Inserting at the moving index keeps "Before" subtotals ahead of the null
                        // band and "After" subtotals behind it. Later (inner) groupings land
                        // closer to the null than earlier ones.
                        subtotals.Insert(subtoatlIndex, colGrouping.DynamicColumns.Subtotal);
                        if (colGrouping.DynamicColumns.Subtotal.Position == PositionEnum.Before)
                        {
                            subtoatlIndex++;
                        }
                    }
                }
                // The null entry marks the band of ordinary, non-subtotal cells. It is added only
                // when groupings exist, so a matrix without column groupings yields zero column
                // bands.
                subtotals.Insert(subtoatlIndex, null);
            }
            return subtotals;
        }

        /// <summary>
        /// Lists the row subtotal bands in body order. Example: grouping A with an After subtotal,
        /// then B with a Before subtotal. A goes in at 0 giving [A], and the index stays 0. B goes
        /// in at 0 giving [B, A], and the index becomes 1. The null goes in at 1, giving [B, null,
        /// A]: B's subtotal row, then the detail rows, then A's subtotal row.
        /// </summary>
        static List<Subtotal> GetTablixRowSubtotals(Matrix matrix)
        {
            int subtoatlIndex = 0;
            List<Subtotal> subtotals = new List<Subtotal>();
            if (matrix.RowGroupings != null)
            {
                foreach (RowGrouping rowGrouping in matrix.RowGroupings)
                {
                    if (rowGrouping.DynamicRows != null && rowGrouping.DynamicRows.Subtotal != null)
                    {
                        subtotals.Insert(subtoatlIndex, rowGrouping.DynamicRows.Subtotal);
                        if (rowGrouping.DynamicRows.Subtotal.Position == PositionEnum.Before)
                        {
                            subtoatlIndex++;
                        }
                    }
                }
                subtotals.Insert(subtoatlIndex, null);
            }
            return subtotals;
        }

        /// <summary>
        /// Renames a report item and the child items it gathers into the dictionary, giving each
        /// the form prefix_name_identity and advancing the shared counter once per item. Cloned
        /// subtotal cells and headers get their names through this method.
        /// </summary>
        static void Rename(string prefix, ref int identity, ReportItem reportItem)
        {
            // AddChildReportItems fills the dictionary from the item itself. After the item is
            // added under its own name, the loop below renames every ReportItem it finds there.
            MultiValuesDictionary names = new MultiValuesDictionary();
            names.Add(reportItem.Name, reportItem);
            reportItem.AddChildReportItems(names);

            foreach (string name in names.GetKeys())
            {
                object entry = names[name];
                // An entry may be a list of objects or a single object, and both shapes are
                // handled. Non-ReportItem values are skipped and do not advance the counter.
                if(entry is List<object>)
                {
                    foreach(object o in (List<object>)entry)
                    {
                        ReportItem ri = o as ReportItem;
                        if(ri != null)
                        {
                            // Example: prefix "Matrix1", item "Textbox3", identity 4 produces
                            // "Matrix1_Textbox3_4", and identity becomes 5 for the next item.
                            ri.Name = prefix + "_" + ri.Name + "_" + identity.ToString();
                            identity++;
                        }
                    }
                }
                else
                {
                    ReportItem ri = entry as ReportItem;
                    if (ri != null)
                    {
                        ri.Name = prefix + "_" + ri.Name + "_" + identity.ToString();
                        identity++;
                    }
                }
            }
        }

        /// <summary>
        /// Size of a row subtotal header: the grouping's own header width plus the widths of every
        /// dynamic row header that comes after it in the collection. The subtotal header spans all
        /// the header columns nested inside. Example: headers 1in, 0.8in and 0.5in; the subtotal of
        /// the second grouping is 0.8 + 0.5 = 1.3in.
        /// </summary>
        static Unit GetDynamicRowWidth(RowGrouping rowGrouping, RowGroupingCollection rowGroupings)
        {
            Unit totalWidth = rowGrouping.DynamicRows.ReportItem.Width;
            bool startCount = false;
            foreach(RowGrouping rg in rowGroupings)
            {
                if(rg.DynamicRows != null)
                {
                    // Groupings before the given one, and groupings without dynamic rows, add
                    // nothing. The given grouping only switches counting on, because its width is
                    // already in the starting total.
                    if (startCount)
                    {
                        totalWidth += rg.DynamicRows.ReportItem.Width;
                    }
                    else if(rg == rowGrouping)
                    {
                        startCount = true;
                    }
                }
            }
            return totalWidth;
        }

        /// <summary>
        /// Column counterpart of GetDynamicRowWidth. It sums the given grouping's header height and
        /// the heights of every later dynamic column header. Example: heights 0.25in, 0.3in and
        /// 0.2in give the first grouping's subtotal header 0.75in.
        /// </summary>
        static Unit GetDynamicColHeight(ColumnGrouping colGrouping, ColumnGroupingCollection colGroupings)
        {
            Unit totalHeight = colGrouping.DynamicColumns.ReportItem.Height;
            bool startCount = false;
            foreach (ColumnGrouping cg in colGroupings)
            {
                if (cg.DynamicColumns != null)
                {
                    if (startCount)
                    {
                        totalHeight += cg.DynamicColumns.ReportItem.Height;
                    }
                    else if (cg == colGrouping)
                    {
                        startCount = true;
                    }
                }
            }
            return totalHeight;
        }

        /// <summary>
        /// Gives a subtotal cell the subtotal's look: background, vertical alignment, per-side
        /// border color, style and width, and padding. Properties not assigned here, such as font
        /// settings, keep the values they had in the destination style.
        /// </summary>
        static void CopySubtotalStyleElements(Style destStyle, Style subtotalStyle)
        {
            destStyle.BackgroundColor = subtotalStyle.BackgroundColor;
            destStyle.VerticalAlign = subtotalStyle.VerticalAlign;
            destStyle.BorderColor.Bottom = subtotalStyle.BorderColor.Bottom;
            destStyle.BorderColor.Default = subtotalStyle.BorderColor.Default;
            destStyle.BorderColor.Left = subtotalStyle.BorderColor.Left;
            destStyle.BorderColor.Right = subtotalStyle.BorderColor.Right;
            destStyle.BorderColor.Top = subtotalStyle.BorderColor.Top;
            destStyle.BorderStyle.Bottom = subtotalStyle.BorderStyle.Bottom;
            destStyle.BorderStyle.Default = subtotalStyle.BorderStyle.Default;
            destStyle.BorderStyle.Left = subtotalStyle.BorderStyle.Left;
            destStyle.BorderStyle.Right = subtotalStyle.BorderStyle.Right;
            destStyle.BorderStyle.Top = subtotalStyle.BorderStyle.Top;
            destStyle.BorderWidth.Bottom = subtotalStyle.BorderWidth.Bottom;
            destStyle.BorderWidth.Default = subtotalStyle.BorderWidth.Default;
            destStyle.BorderWidth.Left = subtotalStyle.BorderWidth.Left;
            destStyle.BorderWidth.Right = subtotalStyle.BorderWidth.Right;
            destStyle.BorderWidth.Top = subtotalStyle.BorderWidth.Top;
            destStyle.PaddingBottom = subtotalStyle.PaddingBottom;
            destStyle.PaddingLeft = subtotalStyle.PaddingLeft;
            destStyle.PaddingRight = subtotalStyle.PaddingRight;
            destStyle.PaddingTop = subtotalStyle.PaddingTop;
            // A new BackgroundImage is built and filled field by field only when the subtotal has
            // one. Otherwise the destination keeps whatever background image it already had.
            if (subtotalStyle.BackgroundImage != null)
            {
                destStyle.BackgroundImage = new BackgroundImage();
                destStyle.BackgroundImage.BackgroundRepeat = subtotalStyle.BackgroundImage.BackgroundRepeat;
                destStyle.BackgroundImage.MIMEType = subtotalStyle.BackgroundImage.MIMEType;
                destStyle.BackgroundImage.Position = subtotalStyle.BackgroundImage.Position;
                destStyle.BackgroundImage.Source = subtotalStyle.BackgroundImage.Source;
                destStyle.BackgroundImage.TransparentColor = subtotalStyle.BackgroundImage.TransparentColor;
                destStyle.BackgroundImage.Value = subtotalStyle.BackgroundImage.Value;
            }
        }

        /// <summary>
        /// Turns a matrix into a Tablix. It builds the corner, then the body as a grid of subtotal
        /// bands times matrix cells, then the column and row hierarchies from the groupings, with
        /// subtotal members placed before or after their group. Finally it copies container
        /// properties and the fixed and repeat header flags.
        /// </summary>
        public static Tablix ToTablix(Matrix matrix)
        {
            // Running suffix shared by every Rename call in this conversion, so all cloned items
            // in one Tablix get distinct numbers.
            int identity = 0;
            // Set when any row or column grouping asks for a fixed header, and later applied to
            // the whole Tablix as FixedRowHeaders and FixedColumnHeaders.
            bool fixRow = false;
            bool fixCol = false;

            Tablix tablix = new Tablix();
            tablix.Name = matrix.Name;
            tablix.TablixBody = new TablixBody();
            tablix.TablixBody.TablixColumns = new TablixColumns();
            tablix.TablixColumnHierarchy = new TablixColumnHierarchy();
            tablix.TablixColumnHierarchy.TablixMembers = new TablixMembers();
            tablix.TablixBody.TablixRows = new TablixRows();
            tablix.TablixRowHierarchy = new TablixRowHierarchy();
            tablix.TablixRowHierarchy.TablixMembers = new TablixMembers();

            // A null grouping collection counts as zero groupings, which gives an empty corner
            // below.
            int rowGroupCount = matrix.RowGroupings == null ? 0 : matrix.RowGroupings.Count;
            int colGroupCount = matrix.ColumnGroupings == null ? 0 : matrix.ColumnGroupings.Count;

            // create Corners
            tablix.TablixCorner = new TablixCorner();
            // The corner has one row per column grouping and one cell per row grouping. Only the
            // top-left cell has content, spanning the whole corner. Example: 2 column and 3 row
            // groupings give 2 rows of 3 cells, with the first cell set to ColSpan 3 and RowSpan
            // 2.
            tablix.TablixCorner.TablixCornerRows = new TablixCornerRows();
            for (int j = 0; j < colGroupCount; j++)
            {
                TablixCornerRow cornerRow = new TablixCornerRow();
                cornerRow.TablixCornerCells = new List<TablixCornerCell>();
                tablix.TablixCorner.TablixCornerRows.Add(cornerRow);

                for (int i = 0; i < rowGroupCount; i++)
                {
                    TablixCornerCell cornerCell = new TablixCornerCell();
                    cornerRow.TablixCornerCells.Add(cornerCell);

                    // Cells other than the first have no CellContents, because they are covered by
                    // the first cell's span.
                    if (j == 0 && i == 0)
                    {
                        cornerCell.CellContents = new CellContents();
                        cornerCell.CellContents.ColSpan = rowGroupCount;
                        cornerCell.CellContents.RowSpan = colGroupCount;
                        cornerCell.CellContents.ReportItem = matrix.Corner.ReportItem;
                    }
                }

            }

            // Each list entry is one band: a subtotal, or null for the ordinary cells. With no
            // groupings on an axis the list is empty, and no body rows or columns come from that
            // axis.
            List<Subtotal> rowSubtotals = GetTablixRowSubtotals(matrix);
            List<Subtotal> colSubtotals = GetTablixColumnSubtotals(matrix);

            int rows = rowSubtotals.Count;
            int cols = colSubtotals.Count;

            // Matrix columns repeat once per column band. Example: 2 matrix columns and 2 column
            // bands give 4 Tablix columns with widths w0, w1, w0, w1.
            for (int j = 0; j < cols; j++)
            {
                for (int i = 0; i < matrix.MatrixColumns.Count; i++)
                {
                    TablixColumn tablixColumn = new TablixColumn();
                    tablixColumn.Width = matrix.MatrixColumns[i].Width;
                    tablix.TablixBody.TablixColumns.Add(tablixColumn);
                }
            }

            // Matrix rows repeat once per row band in the same way. Each row then gets one cell
            // for every (column band, matrix column) pair, matching the column layout above.
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < matrix.MatrixRows.Count; i++)
                {
                    TablixRow tablixRow = new TablixRow();
                    tablixRow.Height = matrix.MatrixRows[i].Height;
                    tablix.TablixBody.TablixRows.Add(tablixRow);
                    for (int h = 0; h < cols; h++)
                    {
                        for (int k = 0; k < matrix.MatrixColumns.Count; k++)
                        {
                            TablixCell tablixCell = new TablixCell();
                            tablixRow.TablixCells.Add(tablixCell);
                            tablixCell.CellContents = new CellContents();
                            // Each cell gets its own clone of the matrix cell's item, so renaming
                            // and restyling a subtotal copy leaves the other bands' items
                            // unchanged.
                            ReportItem reportItem = (ReportItem)matrix.MatrixRows[i].MatrixCells[k].ReportItem.Clone();
                            tablixCell.CellContents.ReportItem = reportItem;

                            Subtotal rowSubtotal = rowSubtotals[j];
                            Subtotal colSubtotal = colSubtotals[h];
                            // Cells in a subtotal row band or a subtotal column band are restyled.
                            // Cells where both subtotals are null keep the matrix cell's look and
                            // original name.
                            if (rowSubtotal != null || colSubtotal != null)
                            {
                                // Clones keep the source item's names, so subtotal copies are
                                // renamed with the Tablix name and the running counter.
                                Rename(tablix.Name, ref identity, reportItem);

                                // Where a row subtotal band crosses a column subtotal band, the
                                // row subtotal's style wins.
                                Subtotal subtotal = null;
                                if (rowSubtotal != null)
                                {
                                    subtotal = rowSubtotal;
                                }
                                else
                                {
                                    subtotal = colSubtotal;
                                }
                                CopySubtotalStyleElements(reportItem.Style, subtotal.Style);
                                if (subtotal == rowSubtotal)
                                {
                                    // At such a crossing, a row subtotal with a "Transparent"
                                    // background takes the column subtotal's background color
                                    // instead.
                                    if (subtotal.Style.BackgroundColor.GetReportColorName() == "Transparent" && colSubtotal != null)
                                    {
                                        reportItem.Style.BackgroundColor = colSubtotal.Style.BackgroundColor;
                                    }
                                }

                                // The textbox's default paragraph style is set to the updated
                                // style.
                                if (reportItem is Textbox)
                                {
                                    ((Textbox)reportItem).DefaultParagraphStyle = reportItem.Style;
                                }
                            }
                        }
                    }
                }
            }

            // The column hierarchy is built by walking column groupings outermost first. This
            // cursor moves into each dynamic group's children, so later groupings nest inside
            // earlier ones.
            TablixMembers currentParentMembers = tablix.TablixColumnHierarchy.TablixMembers;
            // The last grouping's static columns are repeated under every column subtotal member
            // below, so subtotal bands carry the same innermost static headers as the detail band.
            StaticColumnCollection lastStaticColumns = (matrix.ColumnGroupings.Count == 0) ? null : matrix.ColumnGroupings[matrix.ColumnGroupings.Count - 1].StaticColumns;

            foreach (ColumnGrouping colGrouping in matrix.ColumnGroupings)
            {
                // A dynamic grouping becomes a grouped member whose header is the grouping's
                // report item, and whose header size is that item's height.
                if (colGrouping.DynamicColumns != null)
                {
                    TablixMember tablixMember = new TablixMember();
                    currentParentMembers.Add(tablixMember);
                    tablixMember.Group = colGrouping.DynamicColumns.Grouping;
                    tablixMember.SortExpressions = colGrouping.DynamicColumns.Sorting;
                    tablixMember.Visibility = colGrouping.DynamicColumns.Visibility;
                    // Any one grouping with FixedHeader is enough to fix all column headers of the
                    // Tablix.
                    if (colGrouping.FixedHeader)
                    {
                        fixCol = true;
                    }
                    tablixMember.FixedData = false;
                    tablixMember.KeepTogether = false;
                    tablixMember.KeepWithGroup = KeepWithGroup.None;
                    tablixMember.RepeatOnNewPage = false;
                    tablixMember.TablixHeader = new TablixHeader();
                    tablixMember.TablixHeader.Size = colGrouping.DynamicColumns.ReportItem.Height;
                    tablixMember.TablixHeader.CellContents = new CellContents();
                    tablixMember.TablixHeader.CellContents.ReportItem = colGrouping.DynamicColumns.ReportItem;

                    tablixMember.TablixMembers = new TablixMembers();

                    // The subtotal member is a sibling of the group member, not its child, so it
                    // is added to the list the group member was added to.
                    TablixMembers parentMembers = currentParentMembers;
                    currentParentMembers = tablixMember.TablixMembers;
                    if (colGrouping.DynamicColumns.Subtotal != null)
                    {
                        tablixMember = new TablixMember();
                        // After appends the subtotal behind the group. Before inserts it at index
                        // 0, ahead of every member already in that list.
                        if (colGrouping.DynamicColumns.Subtotal.Position == PositionEnum.After)
                        {
                            parentMembers.Add(tablixMember);
                        }
                        else
                        {
                            parentMembers.Insert(0, tablixMember);
                        }
                        tablixMember.TablixHeader = new TablixHeader();
                        // The subtotal header must span the header rows of this grouping and every
                        // deeper dynamic grouping, hence the summed height.
                        tablixMember.TablixHeader.Size = GetDynamicColHeight(colGrouping, matrix.ColumnGroupings);
                        tablixMember.TablixHeader.CellContents = new CellContents();
                        tablixMember.TablixHeader.CellContents.ReportItem = colGrouping.DynamicColumns.Subtotal.TextBox;
                        tablixMember.KeepTogether = false;
                        tablixMember.RepeatOnNewPage = false;

                        // Without any static columns in the last grouping, the subtotal member
                        // gets no children and stays a leaf.
                        if (lastStaticColumns != null)
                        {
                            tablixMember.TablixMembers = new TablixMembers();
                            foreach (StaticColumn staticColumn in lastStaticColumns)
                            {
                                TablixMember memberColumn = new TablixMember();
                                tablixMember.TablixMembers.Add(memberColumn);
                                memberColumn.TablixHeader = new TablixHeader();
                                memberColumn.TablixHeader.Size = staticColumn.ReportItem.Height;
                                memberColumn.TablixHeader.CellContents = new CellContents();
                                // Static header items are cloned and renamed for each subtotal,
                                // since the originals are placed directly in the non-subtotal
                                // static members below.
                                ReportItem memberReportItem = (ReportItem)staticColumn.ReportItem.Clone();
                                Rename(tablix.Name, ref identity, memberReportItem);
                                memberColumn.TablixHeader.CellContents.ReportItem = memberReportItem;
                                memberColumn.KeepTogether = false;

                            }
                        }
                    }
                }

                // Static columns attach at the current cursor: inside the dynamic group if this
                // grouping had one, otherwise at the level reached so far.
                if (colGrouping.StaticColumns != null)
                {
                    foreach (StaticColumn staticColumn in colGrouping.StaticColumns)
                    {
                        TablixMember tablixMember = new TablixMember();
                        currentParentMembers.Add(tablixMember);
                        tablixMember.TablixHeader = new TablixHeader();
                        tablixMember.TablixHeader.Size = staticColumn.ReportItem.Height;
                        tablixMember.TablixHeader.CellContents = new CellContents();
                        tablixMember.TablixHeader.CellContents.ReportItem = staticColumn.ReportItem;
                        tablixMember.KeepTogether = false;
                    }
                }
            }

            // Gives the innermost level at least one leaf member. This also covers a matrix with
            // no column groupings at all.
            if (currentParentMembers.Count == 0)
            {
                currentParentMembers.Add(new TablixMember());
            }

            // The row hierarchy repeats the column logic for row groupings, using header widths
            // instead of heights, with keep-together and repeat-on-new-page turned on.
            currentParentMembers = tablix.TablixRowHierarchy.TablixMembers;
            StaticRowCollection lastStaticRows = (matrix.RowGroupings.Count == 0) ? null : matrix.RowGroupings[matrix.RowGroupings.Count - 1].StaticRows;
            foreach (RowGrouping rowGrouping in matrix.RowGroupings)
            {
                if (rowGrouping.DynamicRows != null)
                {
                    TablixMember tablixMember = new TablixMember();
                    currentParentMembers.Add(tablixMember);
                    tablixMember.Group = rowGrouping.DynamicRows.Grouping;
                    tablixMember.SortExpressions = rowGrouping.DynamicRows.Sorting;
                    tablixMember.Visibility = rowGrouping.DynamicRows.Visibility;
                    // Any one row grouping with FixedHeader fixes all row headers of the Tablix.
                    if (rowGrouping.FixedHeader)
                    {
                        fixRow = true;
                    }
                    tablixMember.FixedData = false;
                    // Unlike column members, row group members keep together and repeat their
                    // headers on each new page.
                    tablixMember.KeepTogether = true;
                    tablixMember.KeepWithGroup = KeepWithGroup.None;
                    tablixMember.RepeatOnNewPage = true;
                    tablixMember.TablixHeader = new TablixHeader();
                    tablixMember.TablixHeader.Size = rowGrouping.DynamicRows.ReportItem.Width;
                    tablixMember.TablixHeader.CellContents = new CellContents();
                    tablixMember.TablixHeader.CellContents.ReportItem = rowGrouping.DynamicRows.ReportItem;
                    tablixMember.TablixMembers = new TablixMembers();

                    TablixMembers parentMembers = currentParentMembers;
                    currentParentMembers = tablixMember.TablixMembers;
                    // Row subtotals go before or after their group member in the parent list by
                    // Position, just as column subtotals do.
                    if (rowGrouping.DynamicRows.Subtotal != null)
                    {
                        tablixMember = new TablixMember();
                        if (rowGrouping.DynamicRows.Subtotal.Position == PositionEnum.After)
                        {
                            parentMembers.Add(tablixMember);
                        }
                        else
                        {
                            parentMembers.Insert(0, tablixMember);
                        }
                        tablixMember.TablixHeader = new TablixHeader();
                        // Summed width of this and the deeper dynamic row headers, so the subtotal
                        // header covers every nested header column.
                        tablixMember.TablixHeader.Size = GetDynamicRowWidth(rowGrouping, matrix.RowGroupings);
                        tablixMember.TablixHeader.CellContents = new CellContents();
                        tablixMember.TablixHeader.CellContents.ReportItem = rowGrouping.DynamicRows.Subtotal.TextBox;
                        tablixMember.KeepTogether = true;
                        tablixMember.RepeatOnNewPage = true;

                        // Each row subtotal repeats the last grouping's static rows as renamed
                        // clones, mirroring the column side.
                        if (lastStaticRows != null)
                        {
                            tablixMember.TablixMembers = new TablixMembers();
                            foreach (StaticRow staticRow in lastStaticRows)
                            {
                                TablixMember memberRow = new TablixMember();
                                tablixMember.TablixMembers.Add(memberRow);
                                memberRow.TablixHeader = new TablixHeader();
                                memberRow.TablixHeader.Size = staticRow.ReportItem.Width;
                                memberRow.TablixHeader.CellContents = new CellContents();
                                ReportItem memberReportItem = (ReportItem)staticRow.ReportItem.Clone();
                                Rename(tablix.Name, ref identity, memberReportItem);
                                memberRow.TablixHeader.CellContents.ReportItem = memberReportItem;
                                memberRow.KeepTogether = true;
                                memberRow.RepeatOnNewPage = true;
                            }
                        }
                    }
                }

                // Static rows attach at the current cursor and keep their original items, not
                // clones.
                if (rowGrouping.StaticRows != null)
                {
                    foreach (StaticRow staticRow in rowGrouping.StaticRows)
                    {
                        TablixMember tablixMember = new TablixMember();
                        currentParentMembers.Add(tablixMember);
                        tablixMember.TablixHeader = new TablixHeader();
                        tablixMember.TablixHeader.Size = staticRow.ReportItem.Width;
                        tablixMember.TablixHeader.CellContents = new CellContents();
                        tablixMember.TablixHeader.CellContents.ReportItem = staticRow.ReportItem;
                        tablixMember.KeepTogether = true;
                        tablixMember.RepeatOnNewPage = true;
                    }
                }
            }

            // Ensures the innermost row level has a leaf member, including when the matrix has no
            // row groupings.
            if (currentParentMembers.Count == 0)
            {
                currentParentMembers.Add(new TablixMember());
            }

            tablix.KeepTogether = matrix.KeepTogether;
            tablix.DataSetName = matrix.DataSetName;
            tablix.PageBreakAtStart = matrix.PageBreakAtStart;
            tablix.PageBreakAtEnd = matrix.PageBreakAtEnd;
            tablix.Top = matrix.Top;
            tablix.Left = matrix.Left;
            tablix.Height = matrix.Height;
            tablix.Width = matrix.Width;
            tablix.ZIndex = matrix.ZIndex;
            tablix.Visibility = matrix.Visibility;
            tablix.Action = matrix.Action;
            tablix.Bookmark = matrix.Bookmark;
            tablix.Filters = matrix.Filters;
            tablix.Label = matrix.Label;
            tablix.RepeatWith = matrix.RepeatWith;
            tablix.ToolTip = matrix.ToolTip;
            tablix.Style = matrix.Style;

            // Any direction other than LTR maps to RTL.
            tablix.LayoutDirection = matrix.LayoutDirection == TextDirectionEnum.LTR ? LayoutDirection.LTR : LayoutDirection.RTL;
            tablix.GroupsBeforeRowHeaders = matrix.GroupsBeforeRowHeaders;
            tablix.FixedColumnHeaders = fixCol;
            tablix.FixedRowHeaders = fixRow;
            // Row and column headers always repeat on new pages. Only the fixed flags depend on
            // the groupings.
            tablix.RepeatColumnHeaders = true;
            tablix.RepeatRowHeaders = true;

            return tablix;
        }

        /// <summary>
        /// Maps the designer tick-mark setting one to one. Unmatched values give None.
        /// </summary>
        static ChartTickMarksType ToChartTickMarksType(TickMarksEnum marks)
        {
            switch (marks)
            {
                case TickMarksEnum.Cross:
                    return ChartTickMarksType.Cross;
                case TickMarksEnum.Inside:
                    return ChartTickMarksType.Inside;
                case TickMarksEnum.None:
                    return ChartTickMarksType.None;
                case TickMarksEnum.Outside:
                    return ChartTickMarksType.Outside;
                default:
                    return ChartTickMarksType.None;
            }
        }

        /// <summary>
        /// Maps an axis title position one to one. Unmatched values give Center.
        /// </summary>
        static ChartAxisTitlePosition ToChartAxisTitlePosition(TitlePositionEnum position)
        {
            switch (position)
            {
                case TitlePositionEnum.Center:
                    return ChartAxisTitlePosition.Center;
                case TitlePositionEnum.Far:
                    return ChartAxisTitlePosition.Far;
                case TitlePositionEnum.Near:
                    return ChartAxisTitlePosition.Near;
                default:
                    return ChartAxisTitlePosition.Center;
            }
        }

        /// <summary>
        /// Builds a chart axis from a designer axis. Gridlines are created only when the source
        /// defines them. Tick marks are always created and enabled, with their type mapped. Font
        /// sizes are bounded between 8pt and the style's font size, or 24pt when there is no style.
        /// </summary>
        static ChartAxis ToChartAxis(Axis axis)
        {
            ChartAxis cAxis = new ChartAxis();
            cAxis.CrossAt = axis.CrossAt;
            cAxis.Interlaced = axis.Interlaced;
            cAxis.LogScale = axis.LogScale;
            // The major gridline interval comes from the axis's MajorInterval, the same value the
            // major tick marks use below.
            if (axis.MajorGridLines != null)
            {
                cAxis.ChartMajorGridLines = new ChartMajorGridLines();
                if (axis.MajorGridLines.ShowGridLines)
                {
                    cAxis.ChartMajorGridLines.Enabled = ChartGridLinesEnabled.True;
                }
                else
                {
                    cAxis.ChartMajorGridLines.Enabled = ChartGridLinesEnabled.False;
                }
                cAxis.ChartMajorGridLines.Style = axis.MajorGridLines.Style;
                cAxis.ChartMajorGridLines.Interval = axis.MajorInterval;
            }
            // Tick marks are always enabled, so hiding them depends on the mapped type being None.
            cAxis.ChartMajorTickMarks = new ChartMajorTickMarks();
            cAxis.ChartMajorTickMarks.Interval = axis.MajorInterval;
            cAxis.ChartMajorTickMarks.Type = ToChartTickMarksType(axis.MajorTickMarks);
            cAxis.ChartMajorTickMarks.Enabled = ChartTickMarksEnabled.True;
            cAxis.Margin = ChartAxisMargin.Auto;
            // The boolean Margin flag replaces the Auto value set just before it with True or
            // False.
            if (axis.Margin)
            {
                cAxis.Margin = ChartAxisMargin.True;
            }
            else
            {
                cAxis.Margin = ChartAxisMargin.False;
            }
            cAxis.Maximum = axis.Max;
            cAxis.Minimum = axis.Min;
            // Minor gridlines follow the same rule as major ones and share MinorInterval with the
            // minor tick marks.
            if (axis.MinorGridLines != null)
            {
                cAxis.ChartMinorGridLines = new ChartMinorGridLines();
                if (axis.MinorGridLines.ShowGridLines)
                {
                    cAxis.ChartMinorGridLines.Enabled = ChartGridLinesEnabled.True;
                }
                else
                {
                    cAxis.ChartMinorGridLines.Enabled = ChartGridLinesEnabled.False;
                }
                cAxis.ChartMinorGridLines.Style = axis.MinorGridLines.Style;
                cAxis.ChartMinorGridLines.Interval = axis.MinorInterval;
            }
            cAxis.ChartMinorTickMarks = new ChartMinorTickMarks();
            cAxis.ChartMinorTickMarks.Interval = axis.MinorInterval;
            cAxis.ChartMinorTickMarks.Type = ToChartTickMarksType(axis.MinorTickMarks);
            cAxis.ChartMinorTickMarks.Enabled = ChartTickMarksEnabled.True;
            cAxis.Reverse = axis.Reverse;
            cAxis.Scalar = axis.Scalar;
            cAxis.Style = axis.Style;
            if (axis.Title != null)
            {
                cAxis.ChartAxisTitle = new ChartAxisTitle();
                cAxis.ChartAxisTitle.Caption = axis.Title.Caption;
                cAxis.ChartAxisTitle.Position = ToChartAxisTitlePosition(axis.Title.Position);
                cAxis.ChartAxisTitle.Style = axis.Title.Style;
            }
            // Visibility is always an explicit True or False.
            if (axis.Visible)
            {
                cAxis.Visible = ChartAxisVisible.True;
            }
            else
            {
                cAxis.Visible = ChartAxisVisible.False;
            }
            // The upper font bound is parsed from the axis style's FontSize text. The lower bound
            // is fixed at 8pt.
            cAxis.MinFontSize = Unit.Parse("8pt");
            if (cAxis.Style != null)
            {
                cAxis.MaxFontSize = Unit.Parse(cAxis.Style.FontSize);
            }
            else
            {
                cAxis.MaxFontSize = Unit.Parse("24pt");
            }
            // try to label intervals
            cAxis.LabelIntervalType = IntervalType.Auto;

            return cAxis;
        }

        /// <summary>
        /// Fills a data point's values by position in the value collection, according to the chart
        /// type and, for stock charts, the subtype. Any exception while reading, such as a
        /// collection shorter than the type needs, is caught. The point then keeps only the values
        /// set before the failure.
        /// </summary>
        static ChartDataPointValues ToChartDataPointValues(DataValueCollection dvc, ChartTypeEn type, SubtypeEn subtype, PlotTypeEn plotType)
        {
            ChartDataPointValues chartDataPointValues = new ChartDataPointValues();
            // create dataPointValues here
            try
            {
                // Chart types with no case here get an empty ChartDataPointValues.
                switch (type)
                {
                    case ChartTypeEn.Column:
                    case ChartTypeEn.Bar:
                    case ChartTypeEn.Line:
                    case ChartTypeEn.Pie:
                    case ChartTypeEn.Area:
                    case ChartTypeEn.Doughnut:
                        // Single-value types use only the first value, as Y. Extra values are
                        // ignored.
                        chartDataPointValues.Y = dvc[0].Value;
                        break;
                    case ChartTypeEn.Scatter:
                        chartDataPointValues.X = dvc[0].Value;
                        chartDataPointValues.Y = dvc[1].Value;
                        break;
                    case ChartTypeEn.Bubble:
                        chartDataPointValues.X = dvc[0].Value;
                        chartDataPointValues.Y = dvc[1].Value;
                        chartDataPointValues.Size = dvc[2].Value;
                        break;
                    // Stock values are read as High, Low, then close into End for high-low-close.
                    // Open-high-low-close and candlestick read four values: High, Low, Start
                    // (open), then End (close).
                    case ChartTypeEn.Stock:
                        switch(subtype)
                        {
                            case SubtypeEn.HighLowClose:
                                chartDataPointValues.High = dvc[0].Value;
                                chartDataPointValues.Low = dvc[1].Value;
                                chartDataPointValues.End = dvc[2].Value;
                                break;
                            case SubtypeEn.Candlestick:
                            case SubtypeEn.OpenHighLowClose:
                                chartDataPointValues.High = dvc[0].Value;
                                chartDataPointValues.Low = dvc[1].Value;
                                chartDataPointValues.Start = dvc[2].Value;
                                chartDataPointValues.End = dvc[3].Value;
                                break;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }

            // May be partly filled or empty when a case did not match or an exception was
            // swallowed above.
            return chartDataPointValues;
        }

        /// <summary>
        /// Maps a data label position one to one. Unmatched values give Auto.
        /// </summary>
        static ChartDataLabelPosition ToChartDataLabelPosition(DataLabelPositionEnum dlpe)
        {
            switch (dlpe)
            {
                case DataLabelPositionEnum.Auto:
                    return ChartDataLabelPosition.Auto;
                case DataLabelPositionEnum.Bottom:
                    return ChartDataLabelPosition.Bottom;
                case DataLabelPositionEnum.BottomLeft:
                    return ChartDataLabelPosition.BottomLeft;
                case DataLabelPositionEnum.BottomRight:
                    return ChartDataLabelPosition.BottomRight;
                case DataLabelPositionEnum.Center:
                    return ChartDataLabelPosition.Center;
                case DataLabelPositionEnum.Left:
                    return ChartDataLabelPosition.Left;
                case DataLabelPositionEnum.Right:
                    return ChartDataLabelPosition.Right;
                case DataLabelPositionEnum.Top:
                    return ChartDataLabelPosition.Top;
                case DataLabelPositionEnum.TopLeft:
                    return ChartDataLabelPosition.TopLeft;
                case DataLabelPositionEnum.TopRight:
                    return ChartDataLabelPosition.TopRight;
                default:
                    return ChartDataLabelPosition.Auto;
            }
        }

        /// <summary>
        /// Maps a marker type one to one. Values not listed give Star4.
        /// </summary>
        static ChartMarkerType ToChartMarkerType(MarkerTypeEnum marker)
        {
            switch (marker)
            {
                case MarkerTypeEnum.Auto:
                    return ChartMarkerType.Auto;
                case MarkerTypeEnum.Circle:
                    return ChartMarkerType.Circle;
                case MarkerTypeEnum.Cross:
                    return ChartMarkerType.Cross;
                case MarkerTypeEnum.Diamond:
                    return ChartMarkerType.Diamond;
                case MarkerTypeEnum.None:
                    return ChartMarkerType.None;
                case MarkerTypeEnum.Square:
                    return ChartMarkerType.Square;
                case MarkerTypeEnum.Triangle:
                    return ChartMarkerType.Triangle;
                default:
                    return ChartMarkerType.Star4;
            }
        }

        /// <summary>
        /// Picks the series type. A series plotted as a line is always Line, whatever the chart
        /// type. Pie and doughnut become Shape, bubble becomes Scatter, stock becomes Range. A
        /// scatter subtype outside Plain, Line and SmoothLine falls through to Bar.
        /// </summary>
        static ChartSeriesType ToChartSeriesType(ChartTypeEn type, SubtypeEn subtype, PlotTypeEn plotType)
        {
            // The per-series plot type overrides the chart type, so mixed charts can draw one
            // series as a line.
            if (plotType == PlotTypeEn.Line)
            {
                return ChartSeriesType.Line;
            }
            switch (type)
            {
                case ChartTypeEn.Column:
                    return ChartSeriesType.Column;
                case ChartTypeEn.Bar:
                    return ChartSeriesType.Bar;
                case ChartTypeEn.Area:
                    return ChartSeriesType.Area;
                case ChartTypeEn.Line:
                    return ChartSeriesType.Line;
                // Pie and doughnut share the Shape type; ToChartSeriesSubtype tells them apart.
                case ChartTypeEn.Pie:
                case ChartTypeEn.Doughnut:
                    return ChartSeriesType.Shape;
                case ChartTypeEn.Scatter:
                    switch (subtype)
                    {
                        case SubtypeEn.Plain:
                            return ChartSeriesType.Scatter;
                        case SubtypeEn.Line:
                            return ChartSeriesType.Line; 
                        case SubtypeEn.SmoothLine:
                            return ChartSeriesType.Line;
                    }
                    break;
                case ChartTypeEn.Bubble:
                    return ChartSeriesType.Scatter;
                case ChartTypeEn.Stock:
                    return ChartSeriesType.Range;
            }
            // Reached by unlisted chart types and by scatter charts whose subtype no case matched.
            return ChartSeriesType.Bar;
        }

        /// <summary>
        /// Picks the series subtype to go with ToChartSeriesType. Unmatched combinations give
        /// Plain. Examples: Pie with Exploded gives ExplodedPie, Doughnut with Plain gives
        /// Doughnut, Scatter with SmoothLine gives Smooth.
        /// </summary>
        static ChartSeriesSubtype ToChartSeriesSubtype(ChartTypeEn type, SubtypeEn subtype, PlotTypeEn plotType)
        {
            // Line-plotted series are always Plain, matching the Line type forced in
            // ToChartSeriesType.
            if (plotType == PlotTypeEn.Line)
            {
                return ChartSeriesSubtype.Plain;
            }
            switch (type)
            {
                case ChartTypeEn.Column:
                    switch (subtype)
                    {
                        case SubtypeEn.Plain:
                            return ChartSeriesSubtype.Plain;
                        case SubtypeEn.Stacked:
                            return ChartSeriesSubtype.Stacked;
                        case SubtypeEn.PercentStacked:
                            return ChartSeriesSubtype.PercentStacked;
                    }
                    break;
                case ChartTypeEn.Bar:
                case ChartTypeEn.Area:
                    switch (subtype)
                    {
                        case SubtypeEn.Plain:
                            return ChartSeriesSubtype.Plain;
                        case SubtypeEn.Stacked:
                            return ChartSeriesSubtype.Stacked;
                        case SubtypeEn.PercentStacked:
                            return ChartSeriesSubtype.PercentStacked;
                    }
                    break;
                case ChartTypeEn.Line:
                    switch (subtype)
                    {
                        case SubtypeEn.Plain:
                            return ChartSeriesSubtype.Plain;
                        case SubtypeEn.Smooth:
                            return ChartSeriesSubtype.Smooth;
                    }
                    break;
                case ChartTypeEn.Pie:
                    switch (subtype)
                    {
                        case SubtypeEn.Plain:
                            return ChartSeriesSubtype.Plain;
                        case SubtypeEn.Exploded:
                            return ChartSeriesSubtype.ExplodedPie;
                    }
                    break;
                // Doughnut's plain subtype is Doughnut itself, since the Shape type alone would
                // otherwise draw a pie.
                case ChartTypeEn.Doughnut:
                    switch (subtype)
                    {
                        case SubtypeEn.Plain:
                            return ChartSeriesSubtype.Doughnut;
                        case SubtypeEn.Exploded:
                            return ChartSeriesSubtype.ExplodedDoughnut;
                    }
                    break;
                // Scatter line subtypes pair with the Line type, so Line maps to Plain and
                // SmoothLine to Smooth.
                case ChartTypeEn.Scatter:
                    switch (subtype)
                    {
                        case SubtypeEn.Plain:
                            return ChartSeriesSubtype.Plain;
                        case SubtypeEn.Line:
                            return ChartSeriesSubtype.Plain;
                        case SubtypeEn.SmoothLine:
                            return ChartSeriesSubtype.Smooth;
                    }
                    break;
                case ChartTypeEn.Bubble:
                    return ChartSeriesSubtype.Bubble;
                // High-low-close and open-high-low-close both give Stock. Only Candlestick maps to
                // its own subtype.
                case ChartTypeEn.Stock:
                    switch (subtype)
                    {
                        case SubtypeEn.HighLowClose:
                            return ChartSeriesSubtype.Stock;
                        case SubtypeEn.OpenHighLowClose:
                            return ChartSeriesSubtype.Stock;
                        case SubtypeEn.Candlestick:
                            return ChartSeriesSubtype.Candlestick;
                    }
                    break;
            }
            return ChartSeriesSubtype.Plain;
        }

        /// <summary>
        /// Table layout maps to TallTable. Any value other than Column, Row or Table gives
        /// AutoTable.
        /// </summary>
        static ChartLegendLayout ToChartLegendLayout(LayoutEnum layout)
        {
            switch (layout)
            {
                case LayoutEnum.Column:
                    return ChartLegendLayout.Column;
                case LayoutEnum.Row:
                    return ChartLegendLayout.Row;
                case LayoutEnum.Table:
                    return ChartLegendLayout.TallTable;
                default:
                    return ChartLegendLayout.AutoTable;
            }
        }

        /// <summary>
        /// Maps each legend position one to one. Unmatched values give RightTop.
        /// </summary>
        static ChartLegendPosition ToChartLegendPosition(LegendPositionEnum position)
        {
            switch(position)
            {
                case LegendPositionEnum.BottomCenter:
                    return ChartLegendPosition.BottomCenter;
                case LegendPositionEnum.BottomLeft:
                    return ChartLegendPosition.BottomLeft;
                case LegendPositionEnum.BottomRight:
                    return ChartLegendPosition.BottomRight;
                case LegendPositionEnum.LeftBottom:
                    return ChartLegendPosition.LeftBottom;
                case LegendPositionEnum.LeftCenter:
                    return ChartLegendPosition.LeftCenter;
                case LegendPositionEnum.LeftTop:
                    return ChartLegendPosition.LeftTop;
                case LegendPositionEnum.RightBottom:
                    return ChartLegendPosition.RightBottom;
                case LegendPositionEnum.RightCenter:
                    return ChartLegendPosition.RightCenter;
                case LegendPositionEnum.RightTop:
                    return ChartLegendPosition.RightTop;
                case LegendPositionEnum.TopCenter:
                    return ChartLegendPosition.TopCenter;
                case LegendPositionEnum.TopLeft:
                    return ChartLegendPosition.TopLeft;
                case LegendPositionEnum.TopRight:
                    return ChartLegendPosition.TopRight;
                default:
                    return ChartLegendPosition.RightTop;

            }
        }

        /// <summary>
        /// Maps a palette one to one. Unmatched values give Default.
        /// </summary>
        static Palette ToPalette(PaletteEnum palette)
        {
            switch(palette)
            {
                case PaletteEnum.Default:
                    return Palette.Default;
                case PaletteEnum.EarthTones:
                    return Palette.EarthTones;
                case PaletteEnum.Excel:
                    return Palette.Excel;
                case PaletteEnum.GrayScale:
                    return Palette.GrayScale;
                case PaletteEnum.Light:
                    return Palette.Light;
                case PaletteEnum.Pastel:
                    return Palette.Pastel;
                case PaletteEnum.SemiTransparent:
                    return Palette.SemiTransparent;
                default:
                    return Palette.Default;
            }
        }

        /// <summary>
        /// Orthographic maps to Oblique. Anything else gives Perspective.
        /// </summary>
        static ProjectionMode ToProjectionMode(ProjectionModeEnum mode)
        {
            switch (mode)
            {
                case ProjectionModeEnum.Perspective:
                    return ProjectionMode.Perspective;
                case ProjectionModeEnum.Orthographic:
                    return ProjectionMode.Oblique;
                default:
                    return ProjectionMode.Perspective;
            }
        }

        /// <summary>
        /// Maps the shading mode one to one. Unmatched values give None.
        /// </summary>
        static Shading ToShading(ShadingEnum shading)
        {
            switch(shading)
            {
                case ShadingEnum.None:
                    return Shading.None;
                case ShadingEnum.Real:
                    return Shading.Real;
                case ShadingEnum.Simple:
                    return Shading.Simple;
                default:
                    return Shading.None;
            }
        }

        /// <summary>
        /// Copies 3D settings. Numeric angles are converted to strings, and wall thickness is
        /// capped at 30.
        /// </summary>
        static ChartThreeDProperties ToChartThreeDProperties(ThreeDProperties properties)
        {
            ChartThreeDProperties threeDProperties = new ChartThreeDProperties();
            threeDProperties.Clustered = properties.Clustered;
            threeDProperties.Enabled = properties.Enabled;
            // Inclination, Perspective and Rotation are passed on as text made by ToString.
            threeDProperties.Inclination = properties.Inclination.ToString();
            threeDProperties.Perspective = properties.Perspective.ToString();
            threeDProperties.ProjectionMode = ToProjectionMode(properties.ProjectionMode);
            threeDProperties.Rotation = properties.Rotation.ToString();
            threeDProperties.Shading = ToShading(properties.Shading);
            // Example: thickness 45 is written as "30", while 12 is written as "12".
            if (properties.WallThickness > 30)
            {
                threeDProperties.WallThickness = "30";
            }
            else
            {
                threeDProperties.WallThickness = properties.WallThickness.ToString();
            }
            return threeDProperties;
        }

        /// <summary>
        /// Title positions map onto the top edge: Near to TopLeft, Far to TopRight, and Center or
        /// any unmatched value to TopCenter.
        /// </summary>
        static ChartTitlePosition ToChartTitlePosition(TitlePositionEnum position)
        {
            switch(position)
            {
                case TitlePositionEnum.Near:
                    return ChartTitlePosition.TopLeft;
                case TitlePositionEnum.Center:
                    return ChartTitlePosition.TopCenter;
                case TitlePositionEnum.Far:
                    return ChartTitlePosition.TopRight;
                default:
                    return ChartTitlePosition.TopCenter;
            }
        }

        /// <summary>
        /// Builds a Chart2008 with one chart area named "Default", primary category and value axes,
        /// category and series hierarchies, series with data points, and an optional legend and
        /// title. Every series refers to these parts by the names set here: "Default" for area and
        /// legend, "Primary" for both axes.
        /// </summary>
        public static Chart2008 ToChart2008(Chart chart)
        {
            Chart2008 chart2008 = new Chart2008();
            chart2008.Action = chart.Action;
            chart2008.Bookmark = chart.Bookmark;
            chart2008.BreakLocation = chart.BreakLocation;

            #region chart areas and axises
            // Exactly one chart area is created. Every series below names it as "Default".
            chart2008.ChartAreas = new ChartAreas();
            ChartArea chartArea = new ChartArea();
            chart2008.ChartAreas.Add(chartArea);
            chartArea.Name = "Default";

            chartArea.ChartCategoryAxes = new ChartCategoryAxes();
            ChartAxis categoryAxis = ToChartAxis(chart.CategoryAxis.Axis);
            categoryAxis.Name = "Primary";
            // On a non-scalar category axis, every category is labelled, and major gridlines
            // default to one per category when no interval was given.
            if (!categoryAxis.Scalar)
            {
                categoryAxis.LabelInterval = "1";
                if (categoryAxis.ChartMajorGridLines != null && String.IsNullOrEmpty(categoryAxis.ChartMajorGridLines.Interval))
                {
                    categoryAxis.ChartMajorGridLines.Interval = "1";
                }

            }
            chartArea.ChartCategoryAxes.Add(categoryAxis);

            // Each dynamic category grouping nests inside the previous one. Groupings without
            // dynamic categories add no member.
            if (chart.CategoryGroupings != null)
            {
                chart2008.ChartCategoryHierarchy = new ChartCategoryHierarchy();
                ChartMembers currentMembers = new ChartMembers();
                chart2008.ChartCategoryHierarchy.ChartMembers = currentMembers;
                foreach (CategoryGrouping grouping in chart.CategoryGroupings)
                {
                    if (grouping.DynamicCategories != null)
                    {
                        ChartMember chartMember = new ChartMember();
                        currentMembers.Add(chartMember);
                        chartMember.Group = grouping.DynamicCategories.Grouping;
                        chartMember.SortExpressions = grouping.DynamicCategories.Sorting;
                        chartMember.ChartMembers = new ChartMembers();
                        currentMembers = chartMember.ChartMembers;
                    }
                }
            }
            else
            {
                // Without category groupings, the hierarchy still gets one empty static member,
                // giving the chart a single category.
                chart2008.ChartCategoryHierarchy = new ChartCategoryHierarchy();
                ChartMembers currentMembers = new ChartMembers();
                chart2008.ChartCategoryHierarchy.ChartMembers = currentMembers;
                ChartMember chartMember = new ChartMember();
                currentMembers.Add(chartMember);
            }

            // One ChartSeries is built per designer series. Without chart data or series, the
            // Chart2008 has no ChartData.
            if (chart.ChartData != null && chart.ChartData.ChartSeries != null)
            {
                int seriesCount = 1;
                chart2008.ChartData = new ChartData2008();
                chart2008.ChartData.ChartSeriesCollection = new ChartSeriesCollection();
                foreach (ChartSerie serie in chart.ChartData.ChartSeries)
                {

                    ChartSeries cSeries = new ChartSeries();
                    chart2008.ChartData.ChartSeriesCollection.Add(cSeries);
                    // Series are named by position, starting at 1: "Series1", "Series2", and so
                    // on.
                    cSeries.Name = "Series" + seriesCount.ToString();
                    seriesCount++;
                    if (serie.DataPoints != null)
                    {
                        cSeries.ChartDataPoints = new ChartDataPoints();
                        foreach (DataPoint reportChartDataPoint in serie.DataPoints)
                        {
                            ChartDataPoint chartDataPoint = new ChartDataPoint();
                            cSeries.ChartDataPoints.Add(chartDataPoint);
                            // An action is wrapped in an ActionInfo only when the point has one.
                            if (reportChartDataPoint.Action != null)
                            {
                                chartDataPoint.ActionInfo = new ActionInfo();
                                chartDataPoint.ActionInfo.Action = reportChartDataPoint.Action;
                            }

                            if (reportChartDataPoint.DataLabel != null)
                            {
                                chartDataPoint.ChartDataLabel = new ChartDataLabel();
                                chartDataPoint.ChartDataLabel.Position = ToChartDataLabelPosition(reportChartDataPoint.DataLabel.Position);
                                chartDataPoint.ChartDataLabel.Rotation = reportChartDataPoint.DataLabel.Rotation;
                                chartDataPoint.ChartDataLabel.Style = reportChartDataPoint.DataLabel.Style;
                                // An explicit label value becomes the label text. When it is empty
                                // or null, the label shows the data point's value instead.
                                if (!String.IsNullOrEmpty(reportChartDataPoint.DataLabel.Value))
                                {
                                    chartDataPoint.ChartDataLabel.Label = reportChartDataPoint.DataLabel.Value;
                                    chartDataPoint.ChartDataLabel.UseValueAsLabel = false;
                                }
                                else
                                {
                                    chartDataPoint.ChartDataLabel.UseValueAsLabel = true;
                                }
                                chartDataPoint.ChartDataLabel.Visible = reportChartDataPoint.DataLabel.Visible;
                            }

                            // Values are picked from the point's value list according to the
                            // chart's type and subtype; see ToChartDataPointValues.
                            chartDataPoint.ChartDataPointValues = ToChartDataPointValues(reportChartDataPoint.DataValues, chart.Type, chart.Subtype, serie.PlotType);
                            
                            if(reportChartDataPoint.Marker != null)
                            {
                                chartDataPoint.ChartMarker = new ChartMarker();
                                chartDataPoint.ChartMarker.Size = reportChartDataPoint.Marker.Size;
                                chartDataPoint.ChartMarker.Style = reportChartDataPoint.Marker.Style;
                                chartDataPoint.ChartMarker.Type = ToChartMarkerType(reportChartDataPoint.Marker.Type);
                            }

                            chartDataPoint.Style = reportChartDataPoint.Style;
                        }
                    }
                    // These names must match the axis, area and legend names given elsewhere in
                    // this method. The "Default" legend exists only when the chart defines a
                    // legend.
                    cSeries.CategoryAxisName = "Primary";
                    cSeries.ChartAreaName = "Default";
                    cSeries.LegendName = "Default";
                    cSeries.Subtype = ToChartSeriesSubtype(chart.Type, chart.Subtype, serie.PlotType);
                    cSeries.Type = ToChartSeriesType(chart.Type, chart.Subtype, serie.PlotType);
                    cSeries.ValueAxisName = "Primary";
                }
            }
            #endregion

            chart2008.DataSetName = chart.DataSetName;
            chart2008.Filters = chart.Filters;
            chart2008.Height = chart.Height;
            chart2008.KeepTogether = chart.KeepTogether;
            chart2008.Label = chart.Label;
            chart2008.Left = chart.Left;

            // A legend is created only when the chart has one. Docking outside the chart area is
            // the opposite of InsidePlotArea, and Hidden is the opposite of Visible.
            if (chart.Legend != null)
            {
                chart2008.ChartLegends = new ChartLegends();
                ChartLegend chartLegend = new ChartLegend();
                chart2008.ChartLegends.Add(chartLegend);
                chartLegend.Name = "Default";
                chartLegend.DockOutsideChartArea = !chart.Legend.InsidePlotArea;
                chartLegend.Layout = ToChartLegendLayout(chart.Legend.Layout);
                chartLegend.Position = ToChartLegendPosition(chart.Legend.Position);
                chartLegend.Style = chart.Legend.Style;
                chartLegend.Hidden = !chart.Legend.Visible;
                // Legend text is never shrunk below 7pt.
                chartLegend.MinFontSize = Unit.Parse("7pt");
            }
            chart2008.Name = chart.Name;
            // A no-data message is created only for non-empty NoRows text.
            if (!String.IsNullOrEmpty(chart.NoRows))
            {
                chart2008.ChartNoDataMessage = new ChartNoDataMessage();
                chart2008.ChartNoDataMessage.Caption = chart.NoRows;
            }

            chart2008.Palette = ToPalette(chart.Palette);
            chartArea.Style = chart.PlotArea.Style;
            chart2008.RepeatWith = chart.RepeatWith;
            // Dynamic series groupings nest like category groupings. A static grouping adds one
            // labelled member per static member at the current level, without moving deeper.
            if (chart.SeriesGroupings != null)
            {
                chart2008.ChartSeriesHierarchy = new ChartSeriesHierarchy();
                ChartMembers currentMembers = new ChartMembers();
                chart2008.ChartSeriesHierarchy.ChartMembers = currentMembers;
                foreach (SeriesGrouping grouping in chart.SeriesGroupings)
                {
                    if (grouping.DynamicSeries != null)
                    {
                        ChartMember chartMember = new ChartMember();
                        currentMembers.Add(chartMember);
                        chartMember.Group = grouping.DynamicSeries.Grouping;
                        chartMember.SortExpressions = grouping.DynamicSeries.Sorting;
                        chartMember.ChartMembers = new ChartMembers();
                        currentMembers = chartMember.ChartMembers;
                    }
                    else if (grouping.StaticSeries != null && grouping.StaticSeries.StaticMemberCollecion != null)
                    {
                        // Static members get only a label, with no group, so each becomes a fixed
                        // series entry.
                        foreach (StaticMember m in grouping.StaticSeries.StaticMemberCollecion)
                        {
                            ChartMember chartMember = new ChartMember();
                            currentMembers.Add(chartMember);
                            chartMember.Label = m.Label;
                        }
                    }

                }
            }

            chart2008.Sorting = chart.Sorting;
            chart2008.Style = chart.Style;
            // 3D settings go onto the single chart area, not onto the chart itself.
            if (chart.ThreeDProperties != null)
            {
                chartArea.ChartThreeDProperties = ToChartThreeDProperties(chart.ThreeDProperties);
            }
            // A title named "Default" is created only when the chart defines one.
            if (chart.Title != null)
            {
                chart2008.ChartTitles = new ChartTitles();
                ChartTitle title = new ChartTitle();
                title.Name = "Default";
                chart2008.ChartTitles.Add(title);
                title.Caption = chart.Title.Caption;
                title.Position = ToChartTitlePosition(chart.Title.Position);
                title.Style = chart.Title.Style;
            }
            chart2008.ToolTip = chart.ToolTip;
            chart2008.Top = chart.Top;
            // The value axis is built by the same ToChartAxis mapping as the category axis, but
            // without the per-category interval settings.
            chartArea.ChartValueAxes = new ChartValueAxes();
            ChartAxis valueAxis = ToChartAxis(chart.ValueAxis.Axis);
            valueAxis.Name = "Primary";
            chartArea.ChartValueAxes.Add(valueAxis);
            chart2008.Visibility = chart.Visibility;
            chart2008.Width = chart.Width;
            chart2008.ZIndex = chart.ZIndex;
            // Dynamic size is parsed back from the text form of the fixed Height and Width using
            // the invariant culture, so it matches the static size.
            chart2008.DynamicHeight = Unit.Parse(chart2008.Height.ToString(), System.Globalization.CultureInfo.InvariantCulture);
            chart2008.DynamicWidth = Unit.Parse(chart2008.Width.ToString(), System.Globalization.CultureInfo.InvariantCulture);

            return chart2008;
        }
    }
}
