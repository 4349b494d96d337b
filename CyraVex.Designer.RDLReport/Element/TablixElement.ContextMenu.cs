/*
 * Builds the right-click menu for a tablix in the report designer. GetContextMenuStrip first
 * refreshes the selection from the clicked element. It then works out whether each table operation
 * is possible by calling Prepare and Get helpers against the selected cell. Only after that does
 * it create the menu items, whose Enabled flags copy those precomputed results. When a cell inside
 * the tablix was clicked, it adds Cell, Column, Row, Column Group and Row Group submenus; when the
 * tablix itself was clicked, it adds wizard, properties and style items and then lets the base
 * class extend the menu. A menu passed in by the caller is extended after a separator instead of
 * being replaced.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using CyraVex.Objects;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Resources;
using CyraVex.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types;

namespace CyraVex.Designer.RDLReport.Element
{
    public partial class TablixElement : StyleElement
    {
        #region - Рисование

        #region - Контекстное меню

        #region - GetContextMenuStrip(menu, clickedElement) - Контекстное меню

        /// <summary>
        /// Returns the given menu, or a new one when null, with the tablix items appended; in the
        /// tablix branch the result is whatever the base implementation returns for that menu.
        /// </summary>
        public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
        {
            // Runs first, before GetParentSelectedItems, GetSelectedItems and SelectedCell are
            // read below, so every availability check works on the selection as updated for the
            // clicked element.
            UpdateSelectedIndexes(clickedElement);

            // A null menu means this element is the first contributor; otherwise a separator
            // divides the caller's existing items from the ones added here.
            if (menu == null)
                menu = new ContextMenuStrip();
            else
                menu.Items.Add(new ToolStripSeparator());

            // One fixed size is applied to every item and submenu entry created below.
            int Width = 200;
            int Height = 22;
            // These two variables are reused: _Parent holds the current top-level item or submenu
            // header, and _Child the entry most recently added under it.
            ToolStripMenuItem _Parent = null;
            ToolStripMenuItem _Child = null;

            // ParentSelectedItems only drives the tablix-level items in the else branch, while
            // SelectedItems drives every cell-level item and availability check.
            List<ReportItem> ParentSelectedItems = GetParentSelectedItems();
            List<ReportItem> SelectedItems = GetSelectedItems();

            // c only receives an output from GetMergeTablixCell; its value is not read afterwards.
            int c = 0;
            // Merging needs at least two selected items. Because && short-circuits,
            // GetMergeTablixRow and GetMergeTablixCell are only called when the count is above
            // one, and a null cell disables merging.
            bool MergeCells = SelectedItems.Count > 1 && (GetMergeTablixCell(SelectedItems, GetMergeTablixRow(SelectedItems), ref c) != null);
            // Split, row and column properties and member operations all require exactly one
            // selected item, and each checks only SelectedCell.
            bool SplitCells = SelectedItems.Count == 1 && (GetRowForMergedCell(SelectedCell) != null);
            bool RowProperties = SelectedItems.Count == 1 && (GetRowHierarchyMemberForReportItem(SelectedCell) != null);
            bool ColProperties = SelectedItems.Count == 1 && (GetColumnHierarchyMemberForReportItem(SelectedCell) != null);
            // MemberOperation is true for any single selected cell that IsInCorner rejects; it
            // enables the four insert-row and insert-column items.
            bool MemberOperation = SelectedItems.Count == 1 && !IsInCorner(SelectedCell);

            bool MoveColumnLeft = false;
            // These four values are shared by the left and right checks, so the right check
            // receives whatever the left check left in them. Their starting values equal the
            // failure values tested below (-1, or 0 for mco), so an output left unset fails the
            // test.
            int i = -1, mco = 0, mcc = -1, mco1 = -1;
            // Moving left needs a non-null result from PrepareMoveColumnLeft, and i and mcc must
            // not be -1. Both mco and mco1 must be strictly positive.
            if (SelectedItems.Count == 1)
                if ((PrepareMoveColumnLeft(SelectedCell, ref i, ref mco, ref mcc, ref mco1) != null) && (i != -1) && (mco > 0) && (mcc != -1) && (mco1 > 0))
                    MoveColumnLeft = true;

            bool MoveColumnRight = false;
            // Unlike the left check, mco1 only has to differ from -1 here, so a value of 0 passes.
            // For example, mco = 2, mcc = 1, mco1 = 0 enables Move Right but would fail Move Left.
            if (SelectedItems.Count == 1)
                if ((PrepareMoveColumnRight(SelectedCell, ref i, ref mco, ref mcc, ref mco1) != null) && (i != -1) && (mco > 0) && (mcc != -1) && (mco1 != -1))
                    MoveColumnRight = true;

            bool MoveRowUp = false;
            // The row checks follow the column pattern with their own variables, and the up and
            // down checks share j, mro, mrc and mro1.
            int j = -1, mro = 0, mrc = -1, mro1 = -1;
            // Moving up needs mro and mro1 both strictly positive, and j and mrc must not be -1.
            if (SelectedItems.Count == 1)
                if ((PrepareMoveRowUp(SelectedCell, ref j, ref mro, ref mrc, ref mro1) != null) && (j != -1) && (mro > 0) && (mrc != -1) && (mro1 > 0))
                    MoveRowUp = true;

            bool MoveRowDown = false;
            if (SelectedItems.Count == 1)
                if ((PrepareMoveRowDown(SelectedCell, ref j, ref mro, ref mrc, ref mro1) != null) && (j != -1) && (mro > 0) && (mrc != -1) && (mro1 != -1))
                    MoveRowDown = true;

            bool DeleteColumn = false;
            // The delete checks use three outputs, with no counterpart to mcc; as before, the
            // initial values match the values the test rejects.
            int k = -1, dco = 0, dco1 = -1;
            // The else binds to the inner if. The row-hierarchy fallback therefore runs only when
            // exactly one item is selected and the normal delete-column check fails, and neither
            // check runs for other selection counts.
            if (SelectedItems.Count == 1)
                if ((PrepareDeleteColumn(SelectedCell, ref k, ref dco, ref dco1) != null) && (k != -1) && (dco > 0) && (dco1 != -1))
                    DeleteColumn = true;
                else
                {
                    // Both widths are passed by reference and may be filled in, but only
                    // LeftCanBeDeleted is used to decide whether Delete Column is enabled.
                    Unit LeftHierarchyColumnWidth = new Unit(0f);
                    Unit LeftExtendedHierarchyColumnWidth = new Unit(0f);
                    bool LeftCanBeDeleted = false;
                    // This fallback asks whether the selected cell's column belongs to the row
                    // hierarchy area and can be removed from there, so DeleteColumn can be true
                    // through either path.
                    PrepareDeleteColumnFromRowHierarchy(SelectedCell, ref LeftHierarchyColumnWidth, ref LeftExtendedHierarchyColumnWidth, ref LeftCanBeDeleted);
                    if (LeftCanBeDeleted)
                        DeleteColumn = true;
                }

            bool DeleteRow = false;
            // The row delete mirrors the column delete: first the PrepareDeleteRow outputs, then,
            // through the same dangling else, the column-hierarchy fallback.
            int l = -1, dro = 0, dro1 = -1;
            if (SelectedItems.Count == 1)
                if ((PrepareDeleteRow(SelectedCell, ref l, ref dro, ref dro1) != null) && (l != -1) && (dro > 0) && (dro1 != -1))
                    DeleteRow = true;
                else
                {
                    // As with the column widths, the heights are computed but only UpCanBeDeleted
                    // affects the menu.
                    Unit UpHierarchyRowHeigh = new Unit(0f);
                    Unit UpExtendedHierarchyRowHeigh = new Unit(0f);
                    bool UpCanBeDeleted = false;
                    PrepareDeleteRowFromColumnHierarchy(SelectedCell, ref UpHierarchyRowHeigh, ref UpExtendedHierarchyRowHeigh, ref UpCanBeDeleted);
                    if (UpCanBeDeleted)
                        DeleteRow = true;
                }

            // True when GetColumnGroupMember finds a group member for the selected cell. The same
            // flag also enables the column group Properties item, not only Delete Group.
            bool ColumnGroupDelete = false;
            if (SelectedItems.Count == 1)
                if (GetColumnGroupMember(SelectedCell) != null)
                    ColumnGroupDelete = true;

            // The row counterpart: it enables both the row group Properties item and, together
            // with the wizard check, Delete Group.
            bool RowGroupDelete = false;
            if (SelectedItems.Count == 1)
                if (GetRowGroupMember(SelectedCell) != null)
                    RowGroupDelete = true;

            // LeftMember and RightMember are shared by the four group-move checks and are
            // overwritten by each call. Only the boolean results are kept; unlike the other
            // checks, these calls take no cell argument.
            TablixMember LeftMember = null, RightMember = null;
            bool ColumnGroupUp = false;
            if (SelectedItems.Count == 1)
                if (PrepareMoveColumnGroupUp(ref LeftMember, ref RightMember))
                    ColumnGroupUp = true;

            bool ColumnGroupDown = false;
            if (SelectedItems.Count == 1)
                if (PrepareMoveColumnGroupDown(ref LeftMember, ref RightMember))
                    ColumnGroupDown = true;

            bool RowGroupUp = false;
            if (SelectedItems.Count == 1)
                if (PrepareMoveRowGroupUp(ref LeftMember, ref RightMember))
                    RowGroupUp = true;

            bool RowGroupDown = false;
            if (SelectedItems.Count == 1)
                if (PrepareMoveRowGroupDown(ref LeftMember, ref RightMember))
                    RowGroupDown = true;

            // Any clicked element other than the tablix itself, such as an item inside a cell,
            // gets the cell, column, row and group submenus; clicking the tablix gets the
            // table-level items instead.
            if ((clickedElement is TablixElement) == false)
            {
                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miSelectionCell";
                _Parent.Size = new Size(Width, Height);
                // Text.GetLocal resolves each caption from a resource key in this assembly. Where
                // an icon is used, Graphic.GetLocalIcon16 loads it from the same assembly and
                // ToBitmap converts the Icon for the menu item.
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Cell");
                _Parent.Enabled = true;
                menu.Items.Add(_Parent);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miProperties";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                _Child.Click += mi_CellProperties;
                // Properties and Style Copy need exactly one selected cell, while Style and the
                // two paste items below accept any non-empty selection and so apply to a
                // multi-cell selection.
                _Child.Enabled = (SelectedItems.Count == 1);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miStyle";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
                _Child.Click += mi_ChildStyle;
                _Child.Enabled = (SelectedItems.Count > 0);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miStyleCopy";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
                _Child.Click += mi_ChildStyleCopy;
                _Child.Enabled = (SelectedItems.Count == 1);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miFillStylePaste";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
                // The cell-level paste items use the MatrixChild handlers, which are separate from
                // mi_TextStylePaste and mi_BorderStylePaste used in the tablix-level branch.
                _Child.Click += mi_MatrixChildTextStylePaste;
                _Child.Enabled = (SelectedItems.Count > 0);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miBorderStylePaste";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
                _Child.Click += mi_MatrixChildBorderStylePaste;
                _Child.Enabled = (SelectedItems.Count > 0);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                // The separator divides the style commands from the merge, split and insert
                // commands.
                _Parent.DropDownItems.Add(new ToolStripSeparator());

                _Child = new ToolStripMenuItem();
                _Child.Name = "miMergeCells";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.MergeCells");
                _Child.Click += mi_MergeCells;
                // Merge and Split only reflect the flags computed above, and neither has an icon.
                _Child.Enabled = MergeCells;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miSplitCells";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.SplitCells");
                _Child.Click += mi_SplitCells;
                _Child.Enabled = SplitCells;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miCellInsertImage";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertImage");
                _Child.Click += mi_CellInsertImage;
                // Inserting an image, rectangle or text box is allowed only with a single selected
                // cell.
                _Child.Enabled = (SelectedItems.Count == 1);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Image.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miCellInsertRectangle";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRectangle");
                _Child.Click += mi_CellInsertRectangle;
                _Child.Enabled = (SelectedItems.Count == 1);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Rectangle.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miCellInsertTextBox";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertTextBox");
                _Child.Click += mi_CellInsertTextBox;
                _Child.Enabled = (SelectedItems.Count == 1);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Label.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                // Each new submenu reuses _Parent; the previous one is already attached to the
                // menu, so reassigning the variable does not lose it.
                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miSelectionColumn";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Column");
                _Parent.Enabled = true;
                menu.Items.Add(_Parent);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miColumnProperties";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                _Child.Click += mi_ColumnProperties;
                // Column Properties is enabled only when a column hierarchy member was found for
                // the single selected cell.
                _Child.Enabled = (ColProperties);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miInsertInsideGroupLeft";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertColumnLeft");
                _Child.Click += mi_InsertColumnInsideGroupLeft;
                // Insert Left and Insert Right depend only on MemberOperation, so they are offered
                // for any single non-corner cell, even where the move checks fail.
                _Child.Enabled = MemberOperation;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertColumnToTheLeft.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miInsertInsideGroupRight";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertColumnRight");
                _Child.Click += mi_InsertColumnInsideGroupRight;
                _Child.Enabled = MemberOperation;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertColumnToTheRight.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miMoveColumnToTheLeft";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveColumnToTheLeft");
                _Child.Click += mi_MoveColumnToTheLeft;
                // The move items copy the flags computed from the Prepare calls and their output
                // checks at the top of the method.
                _Child.Enabled = MoveColumnLeft;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveColumnLeft.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miMoveColumnToTheRight";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveColumnToTheRight");
                _Child.Click += mi_MoveColumnToTheRight;
                _Child.Enabled = MoveColumnRight;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveColumnRight.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miDeleteColumn";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteColumn");
                _Child.Click += mi_DeleteColumn;
                // This item is enabled whether DeleteColumn came from PrepareDeleteColumn or from
                // the row-hierarchy fallback.
                _Child.Enabled = (DeleteColumn);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.DeleteColumn.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miSelectionRow";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Row");
                _Parent.Enabled = true;
                menu.Items.Add(_Parent);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miRowProperties";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                _Child.Click += mi_RowProperties;
                _Child.Enabled = RowProperties;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miInsertRowInsideGroupAbove";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRowAbove");
                _Child.Click += mi_InsertRowInsideGroupAbove;
                // The insert-row items share MemberOperation with the insert-column items, so both
                // become available together.
                _Child.Enabled = MemberOperation;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertRowAbove.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miInsertRowInsideGroupBelow";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRowBelow");
                _Child.Click += mi_InsertRowInsideGroupBelow;
                _Child.Enabled = MemberOperation;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertRowBelow.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miMoveRowUp";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveRowUp");
                _Child.Click += mi_MoveRowUp;
                // Unlike the column moves, the row move items have no image.
                _Child.Enabled = MoveRowUp;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miMoveRowDown";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveRowDown");
                _Child.Click += mi_MoveRowDown;
                _Child.Enabled = MoveRowDown;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miDeleteRow";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteRow");
                _Child.Click += mi_DeleteRow;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.DeleteRow.ico").ToBitmap();
                // DeleteRow may come from PrepareDeleteRow or from the column-hierarchy fallback.
                _Child.Enabled = (DeleteRow);
                _Parent.DropDownItems.Add(_Child);

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miSelectionColumnGroup";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ColumnGroup");
                _Parent.Enabled = true;
                menu.Items.Add(_Parent);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miColumnGroupProperties";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                _Child.Click += mi_ColumnGroupProperties;
                // Group Properties reuses ColumnGroupDelete, so it needs a column group member for
                // the selected cell.
                _Child.Enabled = ColumnGroupDelete;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miAddParentColumnGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.AddParentGroup");
                _Child.Click += mi_AddParentColumnGroup;
                // Adding a parent or child group depends only on the wizard field differing from
                // TablixWizardType.None, not on the selection.
                _Child.Enabled = (wizard != TablixWizardType.None);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertGroup.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miAddChildColumnGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.AddChildGroup");
                _Child.Click += mi_AddChildColumnGroup;
                _Child.Enabled = (wizard != TablixWizardType.None);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertGroup.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miUpColumnGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupUp");
                _Child.Click += mi_ColumnGroupUp;
                // The group move items reuse the row move icons; availability comes from
                // PrepareMoveColumnGroupUp and PrepareMoveColumnGroupDown.
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveRowUp.ico").ToBitmap();
                _Child.Enabled = ColumnGroupUp;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miDownColumnGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupDown");
                _Child.Click += mi_ColumnGroupDown;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveRowDown.ico").ToBitmap();
                _Child.Enabled = ColumnGroupDown;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miDeleteColumnGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteGroup");
                _Child.Click += mi_DeleteColumnGroup;
                // Deleting a column group requires both a group member for the cell and a wizard
                // value other than None.
                _Child.Enabled = ColumnGroupDelete && (wizard != TablixWizardType.None);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.DeleteGroup.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                // The Groups entry starts disabled and becomes enabled when the first group is
                // added under it, so it stays disabled when the hierarchy yields no groups.
                _Child = new ToolStripMenuItem();
                _Child.Name = "miColumnGroups";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Groups");
                _Child.Enabled = false;
                _Parent.DropDownItems.Add(_Child);

                List<TablixMember> Groups = new List<TablixMember>();
                // GetGroups fills the list from the column hierarchy's members; the list order is
                // the order of the submenu entries.
                GetGroups(item.TablixColumnHierarchy.TablixMembers, Groups);
                foreach (TablixMember member in Groups)
                {
                    ToolStripMenuItem _GroupItem = new ToolStripMenuItem();
                    // The group name serves both as the item Name and as part of the caption, for
                    // example "Properties: " followed by the name.
                    _GroupItem.Name = member.Group.Name;
                    _GroupItem.Size = new Size(Width, Height);
                    _GroupItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties") + ": " + member.Group.Name;
                    _GroupItem.Click += mi_ColumnGroupClick;
                    // Tag holds the TablixMember, so mi_ColumnGroupClick can tell which group was
                    // chosen without looking it up by name.
                    _GroupItem.Tag = member;
                    _Child.DropDownItems.Add(_GroupItem);
                    // Setting Enabled on every iteration has the same effect as setting it once
                    // when at least one group exists.
                    _Child.Enabled = true;
                }

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miSelectionRowGroup";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.RowGroup");
                _Parent.Enabled = true;
                menu.Items.Add(_Parent);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miRowGroupProperties";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                _Child.Click += mi_RowGroupProperties;
                _Child.Enabled = RowGroupDelete;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miAddParentRowGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.AddParentGroup");
                _Child.Click += mi_AddParentRowGroup;
                _Child.Enabled = (wizard != TablixWizardType.None);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertGroup.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miAddChildRowGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.AddChildGroup");
                _Child.Click += mi_AddChildRowGroup;
                _Child.Enabled = (wizard != TablixWizardType.None);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertGroup.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miUpRowGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupUp");
                _Child.Click += mi_RowGroupUp;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveRowUp.ico").ToBitmap();
                _Child.Enabled = RowGroupUp;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miDownRowGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupDown");
                _Child.Click += mi_RowGroupDown;
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveRowDown.ico").ToBitmap();
                _Child.Enabled = RowGroupDown;
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miDeleteRowGroup";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteGroup");
                _Child.Click += mi_DeleteRowGroup;
                _Child.Enabled = RowGroupDelete && (wizard != TablixWizardType.None);
                _Child.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.DeleteGroup.ico").ToBitmap();
                _Parent.DropDownItems.Add(_Child);

                _Child = new ToolStripMenuItem();
                _Child.Name = "miRowGroups";
                _Child.Size = new Size(Width, Height);
                _Child.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Groups");
                _Child.Enabled = false;
                _Parent.DropDownItems.Add(_Child);

                // Groups is replaced with a new list so that column groups collected above do not
                // appear among the row groups.
                Groups = new List<TablixMember>();
                GetGroups(item.TablixRowHierarchy.TablixMembers, Groups);
                foreach (TablixMember member in Groups)
                {
                    ToolStripMenuItem _GroupItem = new ToolStripMenuItem();
                    _GroupItem.Name = member.Group.Name;
                    _GroupItem.Size = new Size(Width, Height);
                    _GroupItem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties") + ": " + member.Group.Name;
                    // Row group entries follow the same Tag pattern, with mi_RowGroupClick as the
                    // handler.
                    _GroupItem.Click += mi_RowGroupClick;
                    _GroupItem.Tag = member;
                    _Child.DropDownItems.Add(_GroupItem);
                    _Child.Enabled = true;
                }
            }
            else
            {
                // Tablix-level branch: the wizard item sets no Enabled value and so stays enabled
                // by default, and it has no image.
                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miTablixWizard";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TablixWizard.Text");
                _Parent.Click += mi_MatrixWizard;
                menu.Items.Add(_Parent);

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miProperties";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                _Parent.Click += mi_TablixProperties;
                // Properties and Style Copy need exactly one parent-selected item, while Style and
                // the two paste items need at least one.
                _Parent.Enabled = (ParentSelectedItems.Count == 1);
                _Parent.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                menu.Items.Add(_Parent);

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miStyle";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
                _Parent.Click += mi_Style;
                _Parent.Enabled = (ParentSelectedItems.Count > 0);
                _Parent.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
                menu.Items.Add(_Parent);

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miStyleCopy";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
                _Parent.Click += mi_StyleCopy;
                _Parent.Enabled = (ParentSelectedItems.Count == 1);
                _Parent.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
                menu.Items.Add(_Parent);

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miFillStylePaste";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
                _Parent.Click += mi_TextStylePaste;
                _Parent.Enabled = (ParentSelectedItems.Count > 0);
                _Parent.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(_Parent);

                _Parent = new ToolStripMenuItem();
                _Parent.Name = "miBorderStylePaste";
                _Parent.Size = new Size(Width, Height);
                _Parent.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
                _Parent.Click += mi_BorderStylePaste;
                _Parent.Enabled = (ParentSelectedItems.Count > 0);
                _Parent.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(_Parent);

                // The base class is called only in this branch, so cell menus never get base
                // items. It receives the drag-and-drop clicked element when DragDropProperties is
                // set, otherwise null, instead of the clickedElement parameter. Its result
                // replaces menu.
                menu = base.GetContextMenuStrip(menu, BaseElement.DragDropProperties != null ? BaseElement.DragDropProperties.ClickedElement : null);
            }

            // In the cell branch this is the same strip that was passed in or created at the
            // start; in the tablix branch it is the strip returned by the base call.
            return menu;
        }

        #endregion

        #endregion

        #endregion
    }
}
