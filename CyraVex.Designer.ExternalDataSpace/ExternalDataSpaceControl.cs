/*
 * Shows one external measure space as an owner-drawn tree in the designer and routes user edits
 * back into that model. Update builds one top row per source, each holding the space's field tree,
 * and Validate walks fields, sources and references to refill the shared error list. Drawing sets
 * RightMarginPlace and sourceFilterIconPosition, and the mouse handlers hit-test against them.
 * OnMouseMove stores the icon zone under the pointer in isClassyfied for the double-click handler,
 * and mouseDownItem set to Root marks an open reference list. Edits from menus, keys and dialogs
 * change the model, then usually recalculate the hosting ExternalDataSpaceLayout's model, validate
 * and call NotifyChanges.
 */
#region Reference
using CyraVex.Controls.ExpressionEditor;
using CyraVex.Designer.ExternalDataSpace.AddIns;
using CyraVex.Document.Template.ExternalDataSpace;
using DalnoVo.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Resources;
using CyraVex;
using CyraVex.DataEngine;
using LocalText = CyraVex.Resources.Text;
#endregion

namespace CyraVex.Designer.ExternalDataSpace
{
    /// <summary>
    /// Each node is a TreeElement whose Link is either an ExternalSource, for the top rows, or an
    /// ExternalField. Drawing, menus and edit actions all branch on which of the two the current
    /// node links to.
    /// </summary>
    internal class ExternalDataSpaceControl : TreeControl, ILocalizable
    {
        #region Constants
        internal delegate void OnChangeDelegate();
        internal delegate void OnItemClickDelegate(object sender, TreeElement element);

        /// <summary>
        /// Raised after the current node changes. The argument is the new current node as a
        /// TreeElement, or null when the node is another TreeItem type.
        /// </summary>
        internal event OnItemClickDelegate ItemClick;
        /// <summary>
        /// Raised at the end of Update, after the tree has been rebuilt and validated.
        /// </summary>
        internal event OnChangeDelegate Change;

        /// <summary>
        /// Row height in pixels and also the width of each icon cell in a field row, so the pointer
        /// offset inside a row divided by ROW_SIZE gives the icon column in OnMouseMove.
        /// </summary>
        const int ROW_SIZE = 32;
        /// <summary>
        /// Icon size of 28 px, drawn at an offset of 2 so it sits inside a 32 px cell.
        /// </summary>
        const int ROW_SIZE_IMAGE = ROW_SIZE - 4;
        const int ICON_TYPE = 0;
        const int ICON_DIMENSION = 1;
        const int ICON_VISIBILITY = 2;
        const int TEXT_PLACE = 3;
        /// <summary>
        /// Index of LinkInOut.png in imageCollection, which follows from the load order in the
        /// static constructor.
        /// </summary>
        const int LINK_IMAGE = 21;
        /// <summary>
        /// Space settings keep the cardinality in two bits starting at bit 11, and (Settings
        /// &gt;&gt; 11) &amp; 3 extracts it; for example, Settings 0x1000 gives 2.
        /// </summary>
        const int CARDINALITY_SHIFT = 11;
        // Cardinality of a measure space (user settings bits 11-12): a cube measure, one row, several measures.
        const int CARDINALITY_SINGLE = 0, CARDINALITY_MULTIMEASURE = 2;
        // Rectangle per Draw
        const int MOUSE_GAP = 109;
        /// <summary>
        /// Splits the right badge area in two: X from RightMarginPlace up to +53 is the Use badge,
        /// and X from +53 onward is the IsUsed badge.
        /// </summary>
        const int MOUSE_HALF_GAP = 53;
        /// <summary>
        /// Major key of per-field dictionaries. Their minor key is "C" followed by the field id, as
        /// built in menuItem_DuplicateCalcClick and parsed in ValidateDictionaries.
        /// </summary>
        const string COLUMN_DICTIONARY = "CoL";

        /// <summary>
        /// Shared icon list indexed by position. The draw code uses fixed indexes, so the load
        /// order in the static constructor must not change.
        /// </summary>
        static List<Image> imageCollection = new List<Image>();
        /// <summary>
        /// Overlays drawn unscaled: the two hierarchy arrows for nested dimension fields and the
        /// output marker for ARRAY fields in input spaces.
        /// </summary>
        static Image hierarchyUp, hierarchyOut, outputField;
        #endregion

        #region Fields
        /// <summary>
        /// The measure space this control shows. Every field, source, dictionary and macro lookup
        /// starts from it or from its Parent.
        /// </summary>
        ExternalMeasureSpace space;
        /// <summary>
        /// Bold font for field and source names; Font is the regular one for secondary lines. It is
        /// disposed in Dispose.
        /// </summary>
        Font validFont;
        /// <summary>
        /// Set in OnMouseDown only when the press lands on the node that is already current. While
        /// the reference list is open it holds Root, which OnMouseUp, OnMouseMove and OnMouseLeave
        /// test as a marker.
        /// </summary>
        TreeItem mouseDownItem;
        /// <summary>
        /// Item whose formula tooltip OnMouseHover last showed. OnMouseMove hides the tooltip once
        /// the pointer reaches a different item.
        /// </summary>
        TreeElement hoverItem;
        /// <summary>
        /// Icon zone under the pointer from the last OnMouseMove: 0 for none, 1 for the dimension
        /// cell or the source filter icon, 2 for the dictionary cell.
        /// ExternalDataSpaceControl_ItemDoubleClick uses it to choose which editor to open.
        /// </summary>
        int isClassyfied;
        /// <summary>
        /// Last pointer position. DrawCalcElement reads it to draw hover frames and OnMouseHover
        /// reads it to place the tooltip. OnMouseLeave sets its X to 0 so that no frame stays
        /// drawn.
        /// </summary>
        Point mouseLocation;
        ContextMenuStrip contextMenu;
        ToolStripMenuItem addColumnMenu;
        StringFormat rightFormat, leftFormat;
        /// <summary>
        /// Hidden combo box used only for its drop-down list of references.
        /// ApplyCalculationReferences fills, positions and opens it.
        /// </summary>
        ExpandComboBox calculationAtrapa;
        /// <summary>
        /// Calculation entry of the current node's field. OnPaint refreshes it before rows are
        /// drawn so other rows can highlight their relation to it.
        /// </summary>
        CalculationElement calculationCurrent;
        /// <summary>
        /// Second line of source rows: the localized source-type text followed by the source's
        /// ToString. Set in the constructor through Localize and again in Validate.
        /// </summary>
        string sourceDescription;
        /// <summary>
        /// X of the filter icon on the source row, or 0 when the space has no init, predicate or
        /// final block. It is written while drawing and hit-tested in OnMouseMove.
        /// </summary>
        int sourceFilterIconPosition;
        /// <summary>
        /// Left edge of the right badge area, recalculated whenever the row at Y 0 is drawn.
        /// Drawing code and mouse code both measure from it.
        /// </summary>
        int RightMarginPlace;
        /// <summary>
        /// Used only during Validate. Maps path-qualified, upper-cased field names to the first
        /// field with that name, or to null once a duplicate has been reported.
        /// </summary>
        Dictionary<string, ExternalField> uniqueNames = new Dictionary<string, ExternalField>();
        Assembly myAssembly;
        ErrorList errorList;

        /// <summary>
        /// Counts from the last field walk in Validate, read by the single-cardinality checks on
        /// each source.
        /// </summary>
        int dimensionCount, measureCount, numericCount;

        /// <summary>
        /// Lookup table indexed by character code, filled on first use by CheckIncorrectChars.
        /// </summary>
        static byte[] incorrectChars;

        /// <summary>
        /// Returns true when text contains any of the listed punctuation characters. For example,
        /// "Net.Sales" contains '.', so it returns true, while "Net_Sales" returns false.
        /// Characters with code 127 or above fall outside the table and never count. The loop does
        /// not stop at the first hit, so the position of the bad character does not matter.
        /// </summary>
        static bool CheckIncorrectChars(string text)
        {
            // The table is built once: each listed character's code gets a 1 and all other entries
            // stay 0.
            if (incorrectChars == null)
            {
                incorrectChars = new byte[127];
                const string incorrect = "!@#$%^&*-+=<>,.\\/?:;'";
                for (int i = 0; i < incorrect.Length; i++)
                    incorrectChars[incorrect[i]] = 1;
            }

            bool result = false;
            for (int i = 0; i < text.Length; i++)
            {
                int c = text[i];
                // The bounds check keeps non-ASCII characters from indexing past the 127-entry
                // table.
                if (c < incorrectChars.Length && incorrectChars[c] == 1)
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// Names a field may not take. They are matched case-sensitively, which is why "NULL" is
        /// listed next to "null". A match adds Err27 in RecursiveErrorListLoad.
        /// </summary>
        static HashSet<string> CSharpKeywords = new HashSet<string>(new[] {
            "as", "is", "new", "sizeof", "typeof", "true", "false",
            "if", "else", "switch", "case", "default",
            "do", "for", "foreach", "in", "while",
            "bool", "byte", "char", "DatePoint", "decimal", "double", "doubleType", "decimalType", "enum", "float", "int", "long", "sbyte", "short", "string", "uint", "ushort", "ulong", "DateTime", "TimeSpan",
            "null", "NULL", "out", "this", "operator" });
        #endregion

        #region Private members
        /// <summary>
        /// Loads the shared icons once per process, and the add order defines each index. Indexes
        /// 0-3, 24 and 25 are the type icons chosen by EvalFieldType. 4-6 are the dimension states
        /// and 7-8 the dictionary states. 9-12 are the calculation badges, 13 and 23 the folder
        /// icons, 14-16 the source markers, 17-20 the space cardinality icons and 21 the link
        /// marker.
        /// </summary>
        static ExternalDataSpaceControl()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "date.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "schedule.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "text.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "numerical.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "meshDim.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "mesh.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "meshSepia.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "dictView.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "dictViewGray.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "calculator_bgrey.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "calculator_ggrey.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "calculator_blue.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "calculator_green.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "closed.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "InputMini.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "OutputMini.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "ETLFilter.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "spaceNS.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "spaceNM.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "spaceS.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "spaceM.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "LinkInOut.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "lock.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "closedStructure.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "array.png"));
            imageCollection.Add(Graphic.GetLocalImage(myAssembly, "boolean.png"));

            // These three are kept outside the list because they are drawn unscaled, at their own
            // size.
            hierarchyUp = Graphic.GetLocalImage(myAssembly, "hierarchyUp.png");
            hierarchyOut = Graphic.GetLocalImage(myAssembly, "hierarchyOut.png");
            outputField = Graphic.GetLocalImage(myAssembly, "outputField.png");
        }

        /// <summary>
        /// Builds the control for one space. The tree stays empty until Update is called. The error
        /// list is shared with the hosting layout and receives this space's validation results.
        /// </summary>
        internal ExternalDataSpaceControl(ExternalMeasureSpace space, ErrorList errorList)
        {
            myAssembly = Assembly.GetExecutingAssembly();
            this.space = space;
            // Root links the space itself and ShowRoot is turned off below, so the source rows
            // form the visible top level.
            Root = new TreeElement(space);
            this.errorList = errorList;
            Visible = false;



            // Properties
            DragDropBackBrush = new SolidBrush(Color.FromArgb(200, Color.Orange));
            AllowInternalCrossDrop = false;
            DragDropTopCombineSize = 10;
            DragDropBottomCombineSize = 12;
            ShowRoot = false;
            RowSize = ROW_SIZE;
            Indent = 24;
            InlineOffset = 196;
            RightMarginPlace = 0;
            validFont = new Font("Tahoma", 10.0F, FontStyle.Bold);
            Font = new Font("Tahoma", 8.0F);

            uniqueNames = new Dictionary<string, ExternalField>();
            // Formats
            leftFormat = new StringFormat();
            leftFormat.Alignment = StringAlignment.Near;
            leftFormat.LineAlignment = StringAlignment.Center;
            rightFormat = new StringFormat();
            rightFormat.Alignment = StringAlignment.Far;
            rightFormat.LineAlignment = StringAlignment.Center;

            // Event hooking
            DrawItem += this.ExternalDataSpaceControl_DrawItem;
            // InternalDrop lets this control cancel or apply a drag move in the field model before
            // the tree moves the node.
            InternalDrop += this.ExternalDataSpaceControl_InternalDrop;
            AfterSelectCurrent += this.ExternalDataSpaceControl_AfterSelectCurrent;
            ItemDoubleClick += new ItemDoubleClickDelegate(ExternalDataSpaceControl_ItemDoubleClick);

            // Context menu.
            contextMenu = new ContextMenuStrip();
            // Opening rebuilds the items for the kind of node that is current, and Closed
            // re-enables everything Opening disabled.
            contextMenu.Opening += this.contextMenu_Opening;
            contextMenu.Closed += this.contextMenu_Closed;

            // Placeholder item. Its count of 1 differs from both built layouts (15 items for
            // fields, 11 for sources), so the first Opening builds the real menu.
            contextMenu.Items.Add(new ToolStripMenuItem());
            ContextMenuStrip = contextMenu;



            // Add submenu shared by the field menu and the source menu. Dispose and Localize
            // address its children by index: 0-2 are the calculation types, 3 the separator, 4 the
            // folder and 5 the array structure.
            addColumnMenu = new ToolStripMenuItem();
            addColumnMenu.Image = Graphic.GetLocalImage(myAssembly, "calculator_add.png");
            ToolStripMenuItem newMenu = new ToolStripMenuItem();
            // Tag carries the value type that menuAddCalculation_Click hands to AddField.
            newMenu.Tag = ColumnBase.ExternalTypeEnum.Number;
            newMenu.Click += this.menuAddCalculation_Click;
            addColumnMenu.DropDownItems.Add(newMenu);
            newMenu = new ToolStripMenuItem();
            newMenu.Tag = ColumnBase.ExternalTypeEnum.String;
            newMenu.Click += this.menuAddCalculation_Click;
            addColumnMenu.DropDownItems.Add(newMenu);
            newMenu = new ToolStripMenuItem();
            newMenu.Tag = ColumnBase.ExternalTypeEnum.DateTime;
            newMenu.Click += this.menuAddCalculation_Click;
            addColumnMenu.DropDownItems.Add(newMenu);

            addColumnMenu.DropDownItems.Add(new ToolStripSeparator());

            newMenu = new ToolStripMenuItem();
            // The folder items carry the full Settings value that menuAddFolder_Click stores on
            // the new field.
            newMenu.Tag = ExternalField.FieldSettings.FIELD;
            newMenu.Click += this.menuAddFolder_Click;
            addColumnMenu.DropDownItems.Add(newMenu);
            newMenu = new ToolStripMenuItem();
            // Array structure: the FIELD bit plus ARRAY and NOT_OUTPUT. The ARRAY bit also makes
            // RecursiveErrorListLoad qualify child names with this folder's name.
            newMenu.Tag = ExternalField.FieldSettings.ARRAY | ExternalField.FieldSettings.NOT_OUTPUT | ExternalField.FieldSettings.FIELD;
            newMenu.Click += this.menuAddFolder_Click;
            addColumnMenu.DropDownItems.Add(newMenu);

            // Never shown as a box; only its drop-down list is opened.
            calculationAtrapa = new ExpandComboBox();
            calculationAtrapa.Visible = false;
            calculationAtrapa.DropDownStyle = ComboBoxStyle.DropDown;
            calculationAtrapa.SelectionChangeCommitted += new EventHandler(calculationAtrapa_SelectionChangeCommitted);
            Controls.Add(calculationAtrapa);

            // Localize must run after addColumnMenu exists, because it sets the submenu texts by
            // index.
            Localize();
        }

        /// <summary>
        /// Handles a pick from the reference list. Items with image index 6 are the macro entries
        /// added by AddReferenceUse and open the macro editor. Any other item makes the layout jump
        /// to the element with the item's Id.
        /// </summary>
        void calculationAtrapa_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (calculationAtrapa.SelectedItem is ComboCalcItem item)
            {
                if (item.ImageIndex == 6)
                {  // Macro edit.
                    MacroEdit macroEdit = new MacroEdit();
                    ExternalMacro macro = macroEdit.ShowMacro(space.Parent.Macros, item.ToString(), null);
                    macroEdit.Dispose();

                    // A null result means the editor was cancelled, so nothing is recalculated.
                    if (macro != null)
                    {
                        // The model is recalculated before Validate so the error checks see the
                        // edited macro.
                        if (Parent is ExternalDataSpaceLayout parent)
                            parent.RecalculateModel();

                        Validate();
                        NotifyChanges(0);
                    }
                }
                else
                {
                    if (Parent is ExternalDataSpaceLayout parent)
                        parent.GoToElement(item.Id);
                }
            }
        }

        /// <summary>
        /// Releases the tree and detaches every handler hooked in the constructor. Only five
        /// submenu items are unhooked, because index 3 of addColumnMenu is the separator.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Root.Clear(true);
                myAssembly = null;
                space = null;
                validFont.Dispose();
                mouseDownItem = null;
                errorList = null;

                DrawItem -= this.ExternalDataSpaceControl_DrawItem;
                InternalDrop -= this.ExternalDataSpaceControl_InternalDrop;
                AfterSelectCurrent -= this.ExternalDataSpaceControl_AfterSelectCurrent;
                ItemDoubleClick -= ExternalDataSpaceControl_ItemDoubleClick;


                // The strip is detached from the control before it is disposed below.
                ContextMenuStrip = null;
                addColumnMenu.DropDownItems[0].Click -= this.menuAddCalculation_Click;
                addColumnMenu.DropDownItems[1].Click -= this.menuAddCalculation_Click;
                addColumnMenu.DropDownItems[2].Click -= this.menuAddCalculation_Click;
                addColumnMenu.DropDownItems[4].Click -= this.menuAddFolder_Click;
                addColumnMenu.DropDownItems[5].Click -= this.menuAddFolder_Click;
                contextMenu.Opening -= this.contextMenu_Opening;
                contextMenu.Closed -= this.contextMenu_Closed;
                contextMenu.Dispose();
                contextMenu = null;

                // Removing a newly created delegate works because delegate equality compares the
                // target and the method.
                calculationAtrapa.SelectionChangeCommitted -= new EventHandler(calculationAtrapa_SelectionChangeCommitted);
                Controls.Remove(calculationAtrapa);
                calculationAtrapa = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Refreshes calculationCurrent from the current node before the base class draws the rows,
        /// so DrawCalcElement can highlight relations to the selected field. It becomes null on a
        /// source row or when the control is not hosted in an ExternalDataSpaceLayout. It keeps its
        /// last value when no TreeElement is current.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (CurrentNode is TreeElement element)
            {
                ExternalField field = element.Link as ExternalField;
                if (Parent is ExternalDataSpaceLayout parent)
                    calculationCurrent = field != null ? parent.CalculationInfoModel.GetElement(field.Id, false) : null;
                else
                    calculationCurrent = null;
            }
            base.OnPaint(e);
        }
        #endregion

        /// <summary>
        /// Forwards selection changes to ItemClick listeners.
        /// </summary>
        void ExternalDataSpaceControl_AfterSelectCurrent()
        {
            if (ItemClick != null)
                ItemClick(this, CurrentNode as TreeElement);
        }

        /// <summary>
        /// Applies a drag move to the field model and returns to the tree how to move the node. On
        /// success the field is detached from its old collection and inserted so that the order in
        /// the model matches the order in the tree; in every other case the drop is cancelled.
        /// </summary>
        InternalDropResult ExternalDataSpaceControl_InternalDrop(TreeItem destination, TreeItem source)
        {
            // CheckRelation walks up from the destination. Finding the source there means a node
            // would be dropped into its own subtree.
            if (CheckRelation(source, destination))
                return InternalDropResult.Cancel;

            TreeElement sourceElement = source as TreeElement;
            TreeElement destinationElement = destination as TreeElement;
            if (sourceElement != null && destinationElement != null)
            {
                ExternalField sourceField = sourceElement.Link as ExternalField;
                // Dropping onto a source row is refused. For Combine and CombineBefore the field
                // becomes a sibling of the target, so the collection of the target's parent
                // receives it; a target without a TreeElement parent cancels the drop.
                if (destinationElement.Link is ExternalSource)
                    return InternalDropResult.Cancel;
                else
                    if (DragDropMethod != InternalDropResult.Add)
                        if ((destinationElement = destinationElement.Parent as TreeElement) == null)
                            return InternalDropResult.Cancel;

                // Target collection: the parent field's child list, created on demand, or the
                // space's top-level list when the parent is a source row.
                ExternalFieldCollection destinationFieldCollection = null;
                ExternalField parentField = destinationElement.Link as ExternalField;
                if (parentField != null)
                {
                    destinationFieldCollection = parentField.Fields;
                    if (destinationFieldCollection == null)
                        destinationFieldCollection = parentField.Fields = new ExternalFieldCollection();
                }
                else
                    destinationFieldCollection = (destinationElement.Link as ExternalSource).Parent.Fields;

                // The field is reinserted only when RemoveFromStructure finds and detaches it, so
                // it ends up in exactly one collection.
                if (sourceField != null && destinationFieldCollection != null)
                    if (space.Fields.RemoveFromStructure(sourceField))
                    {
                        // Compute node level to insert
                        int level = 0;
                        // Counts the target's preceding siblings, skipping the dragged node
                        // because it is about to leave that list. For example, a target preceded
                        // by A, the dragged node and B gives level 2, and Combine then inserts at
                        // 3, right after the target.
                        TreeItem auxItem = destination;
                        while ((auxItem = auxItem.PreviousNode) != null)
                            if (auxItem != source)
                                level++;

                        // Drop to local fields
                        switch (DragDropMethod)
                        {
                            // Add makes the field the first child of the target.
                            case InternalDropResult.Add:
                                destinationFieldCollection.Insert(0, sourceField);
                                break;

                            case InternalDropResult.Combine:
                                destinationFieldCollection.Insert(level + 1, sourceField);
                                break;

                            case InternalDropResult.CombineBefore:
                                destinationFieldCollection.Insert(level, sourceField);
                                break;
                        }
                        NotifyChanges(0);
                        Validate();
                        // Returning the method used lets the tree move the node to match the
                        // model.
                        return DragDropMethod;
                    }
            }
            return InternalDropResult.Cancel;
        }

        /// <summary>
        /// Draws a drop-down arrow at RightMarginPlace+48, near the border between the two badges.
        /// With visual styles it uses the themed combo button; otherwise it draws a button frame
        /// with a filled triangle.
        /// </summary>
        void DrawCombo(Graphics graphics, int Y)
        {
            if (ComboBoxRenderer.IsSupported)
                ComboBoxRenderer.DrawDropDownButton(graphics, new Rectangle(RightMarginPlace + 48, Y, 10, RowSize), System.Windows.Forms.VisualStyles.ComboBoxState.Hot);
            else
            {
                ButtonRenderer.DrawButton(graphics, new Rectangle(RightMarginPlace + 47, Y - 1, 12, RowSize + 2), System.Windows.Forms.VisualStyles.PushButtonState.Hot);
                graphics.FillPolygon(Brushes.Black, new Point[]{
                        new Point(RightMarginPlace+50, Y+14),
                        new Point(RightMarginPlace+57, Y+14),
                        new Point(RightMarginPlace+MOUSE_HALF_GAP, Y+18)});
            }
        }

        /// <summary>
        /// Draws the right-hand indicators for one field or space id: link markers from the
        /// reference manager, then two badges with the counts of the calculation entry's Use and
        /// IsUsed sets. Parent is cast without a check, so the control has to be hosted in an
        /// ExternalDataSpaceLayout.
        /// </summary>
        void DrawCalcElement(Graphics graphics, int fieldId, int X, int Y)
        {
            // Referencias
            ExternalDataSpaceLayout parent = Parent as ExternalDataSpaceLayout;
            if (parent.ReferenceManager.References.TryGetValue(fieldId, out ReferenceModel reference))
            {
                // To-references get a marker at the top right of the second icon cell, and
                // From-references one at its bottom left.
                if (reference.To.Count > 0)
                    graphics.DrawImage(imageCollection[LINK_IMAGE], X + 56, Y + 1, 9, 9);
                if (reference.From.Count > 0)
                    graphics.DrawImage(imageCollection[LINK_IMAGE], X + ROW_SIZE, Y + ROW_SIZE - 9, 9, 9);
            }

            // Calcs
            CalculationElement item = parent.CalculationInfoModel.GetElement(fieldId, false);
            if (item != null)
            {
                // Hover tests read mouseLocation, so a badge frame appears only on the row under
                // the last known pointer position.
                bool overY = mouseLocation.Y > Y && mouseLocation.Y < Y + RowSize;
                if (item.Use.Count > 0)
                {
                    // Left half of the badge area: frame and arrow around the Use badge.
                    if (overY && mouseLocation.X > RightMarginPlace && mouseLocation.X < RightMarginPlace + MOUSE_HALF_GAP)
                    {
                        DrawCombo(graphics, Y);
                        graphics.DrawRectangle(SystemPens.HotTrack, new Rectangle(RightMarginPlace - 2, Y, 59, RowSize - 1));
                    }
                    // Green (index 12) when the current field's entry lists this id in IsUsed,
                    // grey (10) otherwise, so rows related to the selected field stand out.
                    int index = calculationCurrent != null && calculationCurrent.IsUsed.ContainsKey(fieldId) ? 12 : 10;
                    graphics.DrawImage(imageCollection[index], RightMarginPlace, Y + 4);
                    Rectangle rect = new Rectangle(RightMarginPlace, Y + 4, 24, 24);
                    // The count is drawn right-aligned inside the 24 px icon.
                    graphics.DrawString(item.Use.Count.ToString(), Font, Brushes.White, rect, rightFormat);
                }
                if (item.IsUsed.Count > 0)
                {
                    if (overY && mouseLocation.X >= RightMarginPlace + MOUSE_HALF_GAP)
                    {
                        DrawCombo(graphics, Y);
                        graphics.DrawRectangle(SystemPens.HotTrack, new Rectangle(RightMarginPlace + MOUSE_HALF_GAP - 5, Y, 59, RowSize - 1));
                    }
                    // Blue (11) when the current entry's Use contains this id, grey (9) otherwise.
                    int index = calculationCurrent != null && calculationCurrent.Use.ContainsKey(fieldId) ? 11 : 9;
                    graphics.DrawImage(imageCollection[index], RightMarginPlace + MOUSE_HALF_GAP + 5, Y + 4);
                    // The IsUsed count is drawn left-aligned to the right of its icon, starting at
                    // RightMarginPlace+82 (53 + 5 + 24).
                    Rectangle rect = new Rectangle(RightMarginPlace + MOUSE_HALF_GAP + 5 + 24, Y + 4, 24, 24);
                    graphics.DrawString(item.IsUsed.Count.ToString(), Font, Brushes.White, rect, leftFormat);
                }
            }
        }

        /// <summary>
        /// Draws a folder row. It shows the closed folder icon, or closedStructure for ARRAY
        /// folders, the name in bold and an optional grey specification line. A dashed rule runs
        /// from the end of the name to 10 px before the right edge.
        /// </summary>
        void DrawFolder(Graphics graphics, TreeElement element, int X, int Y)
        {
            ExternalField field = element.Link as ExternalField;
            if (field == null)
                return;

            graphics.DrawImage(imageCollection[(field.Settings & (int)ExternalField.FieldSettings.ARRAY) == 0 ? 13 : 23],
                new Rectangle(X + 2, Y + 2, ROW_SIZE_IMAGE, ROW_SIZE_IMAGE));

            Brush brush = element.Selected ? Brushes.White : Brushes.Navy;
            // With a specification the name moves up to Y+1 so both lines fit; without one it sits
            // at Y+8.
            bool withSpecification = !string.IsNullOrEmpty(field.Specification);

            graphics.DrawString(field.Name, this.validFont, brush, X + ROW_SIZE + 2, Y + (withSpecification ? 1 : 8));
            if (withSpecification)
            {
                // Line breaks become spaces so the specification stays on one row.
                graphics.DrawString(
                    field.Specification.Replace('\n', ' '), this.Font,
                    element.Selected ? Brushes.White : Brushes.DimGray, X + ROW_SIZE + 2, Y + 17);
            }

            // The rule starts 10 px after the measured name. GenericTypographic gives the tight
            // text width, without padding.
            int width = (int)graphics.MeasureString(field.Name, this.validFont, new PointF(), StringFormat.GenericTypographic).Width + X + ROW_SIZE + 10;

            Pen linePen = new Pen(Brushes.Navy);
            linePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            graphics.DrawLine(linePen, width, Y + 16, Width - 10, Y + 16);

        }

        /// <summary>
        /// Draws a field row in cells of ROW_SIZE: type icon, dimension state, dictionary state,
        /// then the name and a status line. It adds bracket lines around the middle icons,
        /// hierarchy arrows and the right badges. Folder fields are handed to DrawFolder instead.
        /// </summary>
        void DrawField(Graphics graphics, TreeElement element, int X, int Y)
        {
            ExternalField field = element.Link as ExternalField;
            if (field == null)
                return;

            if ((field.Settings & (int)ExternalField.FieldSettings.FIELD) != 0)
            {
                DrawFolder(graphics, element, X, Y);
                return;
            }

            // Icon
            graphics.DrawImage(imageCollection[element.ImageIndex], new Rectangle(X + 2, Y + 2, ROW_SIZE_IMAGE, ROW_SIZE_IMAGE));

            // Dimension
            int index = 5 - Math.Sign(field.ConvertToDimension);
            // Index from the sign of ConvertToDimension: a positive value (a dimension id) gives
            // 4, meshDim; 0 gives 5, mesh; a negative value gives 6, meshSepia.
            graphics.DrawImage(imageCollection[index], new Rectangle(X + ROW_SIZE + 3, Y + 2, ROW_SIZE_IMAGE, ROW_SIZE_IMAGE));

            // Visibility
            index = field.HasDictionary ? 7 : 8;
            // Dictionary icon: dictView when HasDictionary is set and the grey variant otherwise.
            // ValidateDictionaries keeps HasDictionary current.
            graphics.DrawImage(imageCollection[index], new Rectangle(X + 64 + 3, Y + 2, ROW_SIZE_IMAGE, ROW_SIZE_IMAGE));

            // Texts
            bool valid = field.IsValid;
            // Colour priority: white when selected, red when invalid, ForestGreen with no column
            // name, DarkOliveGreen with a column and a formula, and black for a plain column.
            Brush brush = element.Selected ? Brushes.White : valid ? (field.ColumnName == null ? Brushes.ForestGreen : (field.Formula != null ? Brushes.DarkOliveGreen : Brushes.Black)) : Brushes.Red;
            // Shows Name, ColumnName, or both as "Name (Column)"; for example, Name "Total" with
            // ColumnName "AMT" gives "Total (AMT)".
            string name = string.IsNullOrEmpty(field.ColumnName)
                ? field.Name
                : (string.IsNullOrEmpty(field.Name) ? field.ColumnName : field.Name + " (" + field.ColumnName + ")");

            graphics.DrawString(name, validFont, brush, X + 64 + 31 + 4, Y + 1);
            // The status line is grey for valid unselected rows, red for invalid ones and white
            // when selected.
            if (valid && !element.Selected)
                brush = Brushes.DimGray;

            string specification = field.Specification;
            if (string.IsNullOrEmpty(specification))
                specification = LocalText.GetLocal(myAssembly, "Field1");

            // Status text priority: invalid fields report a bad calculation or a bad source.
            // Dimension fields show the target dimension's name, or a red warning when that id is
            // not found.
            if (!valid)
                specification = LocalText.GetLocal(myAssembly, field.IsValidSource ? "IncorrectCalc" : "Field2");
            else if (field.ConvertToDimension > 0)
            {
                ExternalElement other = space.Parent.Find(field.ConvertToDimension);
                if (other != null)
                    specification = LocalText.GetLocal(myAssembly, "Field4", other.Name);
                else
                {
                    specification = LocalText.GetLocal(myAssembly, "Field5");
                    brush = Brushes.Red;
                }
            }

            // The output marker appears only for ARRAY fields in an INPUT space, and it shifts the
            // status text 24 px to the right.
            bool showOutput = (space.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.INPUT) > 0 && (field.Settings & (int)ExternalField.FieldSettings.ARRAY) > 0;
            if (showOutput)
                graphics.DrawImage(outputField, new Rectangle(X + 64 + 31 + 5, Y + 18, 24, 14));

            graphics.DrawString(specification, Font, brush, X + 64 + 31 + 5 + (showOutput ? 24 : 0), Y + 18);

            // The bracket lines frame the dimension and dictionary icon cells.
            int pX = X + ROW_SIZE;
            // Structure field
            graphics.DrawLines(Pens.RoyalBlue, new Point[]{
                new Point(pX + 3, Y + 1),
                new Point(pX, Y + 1),
                new Point(pX, Y + ROW_SIZE - 2),
                new Point(pX + 3, Y + ROW_SIZE - 2)});

            graphics.DrawLine(Pens.RoyalBlue, pX + ROW_SIZE, Y + 1, pX + ROW_SIZE, Y + ROW_SIZE - 2);
            graphics.DrawLine(Pens.RoyalBlue, pX + ROW_SIZE - 3, Y + 1, pX + ROW_SIZE + 2, Y + 1);
            graphics.DrawLine(Pens.RoyalBlue, pX + ROW_SIZE - 3, Y + ROW_SIZE - 2, pX + ROW_SIZE + 2, Y + ROW_SIZE - 2);

            // Dimension field
            pX = X + 64 + 31;
            graphics.DrawLines(Pens.RoyalBlue, new Point[]{
                new Point(pX - 3, Y + 1),
                new Point(pX, Y + 1),
                new Point(pX, Y + ROW_SIZE - 2),
                new Point(pX - 3, Y + ROW_SIZE - 2)});

            // Hierarchy arrows are drawn to the left when both this field and its parent field
            // have a ConvertToDimension of 0 or more. Top-level fields have a source row as
            // parent, so they get none.
            if (field.ConvertToDimension >= 0 &&
                (element.Parent as TreeElement).Link is ExternalField parentField &&
                parentField.ConvertToDimension >= 0)
            {
                graphics.DrawImageUnscaled(hierarchyUp, X - 23, Y - 1);
                graphics.DrawImageUnscaled(hierarchyOut, X - 5, Y + 12);
            }

            // Badges for field rows are keyed by the field id.
            DrawCalcElement(graphics, field.Id, X, Y);
        }

        /// <summary>
        /// Draws a source row. It shows the cardinality icon and the space name, then optional
        /// filter, internal and input icons in a line after the name. It adds the sourceDescription
        /// line and the badges, which are keyed by the space id, not the source id.
        /// </summary>
        void DrawSource(Graphics graphics, TreeElement element, int X, int Y)
        {
            ExternalSource source = element.Link as ExternalSource;
            if (source == null)
                return;

            ExternalMeasureSpace measure = source.Parent as ExternalMeasureSpace;
            // Icon choice: cardinality 0 uses 18 for multi-row spaces and 17 otherwise. Other
            // cardinalities use 18 + cardinality, so 2 gives 20.
            int cardinality = (measure.Settings >> CARDINALITY_SHIFT) & 3;
            graphics.DrawImage(imageCollection[cardinality == 0 ? (measure.IsMultiRow ? 18 : 17 ) : 18 + cardinality],
                new Rectangle(X + 2, Y + 2, ROW_SIZE_IMAGE, ROW_SIZE_IMAGE));

            graphics.DrawString(source.Parent.Name, this.validFont, Brushes.Black,
                X + ROW_SIZE, Y + 1, StringFormat.GenericTypographic);

            // width tracks the next free icon X: the name width plus X plus 19, then 16 more for
            // each icon drawn.
            int width = (int)graphics.MeasureString(source.Parent.Name, this.validFont, new PointF(), StringFormat.GenericTypographic).Width + X + 19;

            // sourceFilterIconPosition is updated each time a source row is drawn. With no init,
            // predicate or final block it becomes 0, which turns off the filter hit test in
            // OnMouseMove.
            if ((sourceFilterIconPosition = (measure.InitBlock != null || measure.PredicateBlock != null || measure.FinalBlock != null) ? width += 16 : 0) > 0)
                graphics.DrawImage(imageCollection[16], new Rectangle(sourceFilterIconPosition, Y + 1, 16, 16));

            // The InputMini icon is drawn only for internal sources of non-dynamic spaces; -1
            // means no icon.
            int rightIcon = source.Type == ExternalSource.SourceType.Internal ? ((measure.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE) == 0 ? 14 : -1) : -1;
            if (rightIcon >= 0)
                graphics.DrawImage(imageCollection[rightIcon], new Rectangle(width += 16, Y + 1, 16, 16));

            if ((measure.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.INPUT) != 0)
                graphics.DrawImage(imageCollection[15], new Rectangle(width += 16, Y + 1, 16, 16));

            graphics.DrawString(this.sourceDescription, this.Font, Brushes.DimGray, X + ROW_SIZE, Y + 18);

            DrawCalcElement(graphics, space.Id, X, Y);
        }

        /// <summary>
        /// Owner-draw callback for each visible row. It returns true for TreeElement rows after
        /// drawing them and false for any other item type.
        /// </summary>
        bool ExternalDataSpaceControl_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
        {
            TreeElement element = item as TreeElement;
            if (element != null)
            {
                // RightMarginPlace is recomputed only when the row at Y 0 is drawn. For example,
                // Width 600 with a visible 17 px scrollbar gives 600 - 109 - 17 = 474.
                if (Y == 0)
                {
                    // Controls[0] is read as the vertical scrollbar; any other control there gives
                    // no width correction.
                    VScrollBar scroll = Controls[0] as VScrollBar;
                    RightMarginPlace = Width - MOUSE_GAP - ((scroll != null && scroll.Visible) ? scroll.Width : 0);
                }

                if (item.Selected)
                    graphics.FillRectangle(Brushes.LightSteelBlue, X, Y, (Width - X), RowSize);

                // Both are called for every row, and each returns at once when the link is not its
                // kind.
                DrawField(graphics, element, X, Y);
                DrawSource(graphics, element, X, Y);

                OwnerDrawRowSize = 500;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Double-click dispatch by the zone stored in isClassyfied. GetItem adjusts x, and the
        /// difference to the pointer is the offset inside the row, as in OnMouseMove. On field rows
        /// the dimension zone opens properties, the dictionary zone opens the dictionary editor and
        /// anywhere else runs Field_Context; folders always get Field_Context. On source rows the
        /// filter zone opens the filter editor and anywhere else the source editor.
        /// </summary>
        void ExternalDataSpaceControl_ItemDoubleClick(object sender, TreeItem item)
        {
            Point point = PointToClient(Control.MousePosition);
            int x = point.X;
            int y = point.Y;

            GetItem(ref x, ref y);

            ExternalField contextField = GetCurrentField();
            if (contextField != null && point.X - x > 0)
            {
                if ((contextField.Settings & (int)ExternalField.FieldSettings.FIELD) != 0)
                    isClassyfied = 0;

                if (isClassyfied == 1)
                    Field_Property(contextField);
                else if (isClassyfied == 2)
                    menuItem_DictionaryEdit(null, null);
                else
                    Field_Context(contextField);
            }

            // Only one of the two links can be non-null, so at most one branch acts.
            ExternalSource contextSource = GetCurrentSource();
            if (contextSource != null)
                if (isClassyfied == 0)
                    SourceProperty(contextSource);
                else
                    menuFilterLoadedRowstem_Click(null, null);
        }

        /// <summary>
        /// Looks up an id in measure first, then in every other space of the same parent. On a hit
        /// elsewhere, measure is replaced through ref by that space. It returns null, with measure
        /// unchanged, when no space has the id.
        /// </summary>
        ExternalElement FindFieldAndSpace(int id, ref ExternalMeasureSpace measure)
        {
            ExternalElement toFind = measure.Find(id);
            if (toFind == null)
                foreach (ExternalMeasureSpace space in measure.Parent.Spaces)
                    if (space != measure && (toFind = space.Find(id)) != null)
                    {
                        measure = space; //foi encontrada em outro estágio
                        break;
                    }

            return toFind;
        }

        /// <summary>
        /// Adds one list entry per macro whose ReferenceColumn is fieldId, with image index 6
        /// marking it as a macro. It returns textLength widened to the longest macro name.
        /// </summary>
        int AddReferenceUse(int fieldId, int textLength)
        {
            foreach (ExternalMacro macro in space.Parent.Macros)
                if (macro.ReferenceColumn == fieldId)
                {
                    calculationAtrapa.Items.Add(new ComboCalcItem(fieldId, 6, macro.Name, "Macro", Brushes.ForestGreen));
                    int textMacroLength = TextRenderer.MeasureText(macro.Name, validFont).Width;
                    textLength = textMacroLength > textLength ? textMacroLength : textLength;
                }
            return textLength;
        }

        /// <summary>
        /// Opens the reference list when a left click lands in the badge area of the row that is
        /// already current. The left half lists the calculation's Use set and the right half its
        /// IsUsed set. It returns false and does nothing when the click is outside the area, on
        /// another row, or the set is empty.
        /// </summary>
        bool ApplyCalculationReferences(int X, int Y)
        {
            if (X > RightMarginPlace)
            {
                Point point = new Point(X, Y);
                bool isUsed = X >= RightMarginPlace + MOUSE_HALF_GAP;
                // Right edge of the list: the end of the badge area (+109) for IsUsed, the middle
                // (+58) for Use.
                point.X = RightMarginPlace + (isUsed ? MOUSE_GAP : MOUSE_HALF_GAP + 5);
                // Snaps Y to the bottom of the clicked row; for example, Y 75 with RowSize 32
                // gives 75/32*32+32 = 96.
                point.Y = point.Y / RowSize * RowSize + RowSize;

                // Requiring the current node means the first click selects a row and a second
                // click opens its list.
                if (GetItem(X, Y) is TreeElement element && element == CurrentNode && Parent is ExternalDataSpaceLayout parent)
                {
                    // The first source row stands for the whole space, so its calculation entry is
                    // looked up by the space id.
                    bool useSpace = element.Link == space.Sources[0];
                    int fieldId = useSpace ? space.Id : element.Link.Id;

                    CalculationElement calculation = parent.CalculationInfoModel.GetElement(fieldId, false);
                    if (calculation != null)
                    {
                        Dictionary<int, bool> relation = isUsed ? calculation.IsUsed : calculation.Use;
                        if (relation.Count > 0)
                        {
                            // The list is at least 80 px wide, is widened to the widest measured
                            // text, and gets 48 px of padding below.
                            int textLength = 80;
                            calculationAtrapa.Items.Clear();
                            calculationAtrapa.Sorted = false;
                            foreach (KeyValuePair<int, bool> kv in relation)
                            {
                                // An entry for the element itself stands for the macros bound to
                                // it.
                                if (kv.Key == fieldId)
                                    textLength = AddReferenceUse(fieldId, textLength);
                                else
                                {
                                    ExternalMeasureSpace measureSpace = space;
                                    ExternalElement toFind = FindFieldAndSpace(kv.Key, ref measureSpace);
                                    if (toFind != null)
                                    {
                                        int textMeasureLength = TextRenderer.MeasureText(measureSpace.Name, Font).Width;
                                        textLength = textMeasureLength > textLength ? textMeasureLength : textLength;
                                        // Spaces, and all entries when the row is the space, show
                                        // image 0 and their plain Name. Fields show their type as
                                        // the image and their ToString.
                                        bool useBond = useSpace || measureSpace == toFind;
                                        int fieldTypeImage = useBond ? 0 : (int)(toFind as ExternalField).Type;
                                        string toFindName = useBond ? toFind.Name : toFind.ToString();
                                        textMeasureLength = TextRenderer.MeasureText(toFindName, validFont).Width;
                                        textLength = textMeasureLength > textLength ? textMeasureLength : textLength;
                                        // Colours: entries with a true value are red, entries in
                                        // this space grey, and entries in other spaces blue.
                                        calculationAtrapa.Items.Add(new ComboCalcItem(kv.Key, fieldTypeImage, toFindName, measureSpace.Name,
                                            kv.Value ? Brushes.Red : measureSpace == space ? Brushes.DimGray : Brushes.RoyalBlue));
                                    }
                                }
                            }
                            textLength += 48;
                            // Stops the click that opened the list from starting a drag.
                            InternalDragDrop = false;
                            calculationAtrapa.Sorted = true;
                            // The box ends at the row bottom with its right edge at point.X, so
                            // the opened list hangs just below the clicked row.
                            calculationAtrapa.SetBounds(point.X - textLength, point.Y - calculationAtrapa.Height, textLength, 1);
                            calculationAtrapa.DroppedDown = true;
                            // Root in mouseDownItem marks the list as open for the mouse handlers.
                            mouseDownItem = Root;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #region Mouse
        /// <summary>
        /// Remembers the pressed item only when it is already current, then lets the base class
        /// select. Drag is re-enabled afterwards because ApplyCalculationReferences may have turned
        /// it off.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseDownItem = null;
            TreeItem item = GetItem(e.X, e.Y);
            if (item == CurrentNode)
                mouseDownItem = item;

            base.OnMouseDown(e);
            InternalDragDrop = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A release after the list opened only clears the marker; otherwise a left release may
            // open the list.
            if (mouseDownItem == Root)
            {
                mouseDownItem = null;
                mouseLocation = e.Location;
            }
            else if (e.Button == MouseButtons.Left)
                ApplyCalculationReferences(e.X, e.Y);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Tracks the pointer for badge hover and hides the formula tooltip when the pointer leaves
        /// a row or its icon area. It sorts the pointer into icon zones to set the hand cursor. The
        /// base handler runs only outside those zones.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (mouseDownItem != Root)
            {
                Point oldPoint = mouseLocation;
                mouseLocation = e.Location;
                // Repaints only when the pointer is or was in the badge area, so moves over the
                // names cause no repaint.
                if (mouseLocation.X > RightMarginPlace || oldPoint.X > RightMarginPlace)
                    Invalidate();
            }

            int x = e.X;
            int y = e.Y;
            TreeElement item = GetItem(ref x, ref y) as TreeElement;

            ExternalField field = item != null ? item.Link as ExternalField : null;
            // More than 96 px past the row start means past the three 32 px icon cells.
            bool canulateSetup = x + 96 < e.X;
            if (item != hoverItem || canulateSetup)
            {
                if (field == null || string.IsNullOrEmpty(field.Formula) || canulateSetup)
                    ToolTipExpression.ShowPopup(new Point(), null, null);
                ResetMouseEventArgs();
            }

            // Zone by icon column, where 1 is the dimension cell and 2 the dictionary cell. For
            // example, 70 px into the row gives 70/32 = 2.
            int _isEditable = (e.X - x) / ROW_SIZE;
            if (_isEditable == 1)
            {
                // The dimension zone counts only for fields with a ConvertToDimension of 0 or
                // more.
                if (field == null || field.ConvertToDimension < 0)
                    _isEditable = 0;
            }
            else if (_isEditable == 2)
            {   // Rect visibility - Rect dimension
                if (field == null || !field.HasDictionary)
                    _isEditable = 0;
            }
            else
                _isEditable = 0;

            // On a source row, the pointer over the 16 px filter icon also counts as zone 1.
            if (field == null && sourceFilterIconPosition > 0 && sourceFilterIconPosition <= e.X && sourceFilterIconPosition + 16 >= e.X)
                _isEditable = 1;


            // The cursor is reassigned only when the zone changes.
            if (_isEditable != isClassyfied)
                Cursor = (isClassyfied = _isEditable) > 0 ? Cursors.Hand : Cursors.Default;

            if (_isEditable == 0)
                base.OnMouseMove(e);
        }

        /// <summary>
        /// Unless the reference list is open, clears the hover X and repaints if a badge frame was
        /// showing. In every case it hides the tooltip and forgets the hovered item.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (mouseDownItem != Root)
            {
                Point oldPoint = mouseLocation;
                mouseLocation.X = 0;
                if (oldPoint.X > RightMarginPlace)
                    Invalidate();
            }
            ToolTipExpression.ShowPopup(new Point(), null, null);
            hoverItem = null;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Losing focus drops the pending press and the open-list marker.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            mouseDownItem = null;
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Focusing with no selection picks the first source row.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (CurrentNode == null)
                CurrentNode = Root.Child;
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Shows the formula tooltip for the row under the last pointer position, just below the
        /// icons. It does so only while the pointer is within the 96 px icon area.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            int x = mouseLocation.X;
            int y = mouseLocation.Y;

            TreeElement item = GetItem(ref x, ref y) as TreeElement;
            if (x + 96 > mouseLocation.X)
                ToolTipExpression.ShowPopup(new Point(x + 3, y + ROW_SIZE_IMAGE + 3), hoverItem = item, this);
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Any dialog key first closes an open reference list. Enter runs the default action
        /// (Field_Context for fields, the source editor otherwise), Delete removes, F2 opens
        /// properties, Ctrl+D duplicates a calculation and Ctrl+N adds a numeric calculation. The
        /// base handler runs for every key afterwards.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (calculationAtrapa.DroppedDown)
            {
                calculationAtrapa.DroppedDown = false;
                mouseDownItem = null;
            }

            ExternalField field;
            switch (keyData)
            {
                case Keys.Enter:
                    if ((field = GetCurrentField()) != null)
                        Field_Context(field);
                    else
                        menuEditSource_Click(null, null);
                    break;

                case Keys.Delete:
                    RemoveField(GetCurrentField());
                    break;

                case Keys.F2:
                    if ((field = GetCurrentField()) != null)
                        Field_Property(field);
                    break;

                case Keys.Control | Keys.D:
                    menuItem_DuplicateCalcClick(null, null);
                    break;

                // menuAddCalculation_Click reads a null sender as the Number type.
                case Keys.Control | Keys.N:
                    menuAddCalculation_Click(null, null);
                    break;
            }



            return base.ProcessDialogKey(keyData);
        }
        #endregion

        #region Context menu
        /// <summary>
        /// Builds the menu for the current node's kind, rebuilding only when the item count shows
        /// the other layout (15 items for fields, 11 for sources). It then sets which items are
        /// enabled. With neither a field nor a source current, the menu is cancelled.
        /// </summary>
        void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            ExternalField contextField = GetCurrentField();
            if (contextField != null)
            {
                if (contextMenu.Items.Count != 15)
                {
                    contextMenu.Items.Clear();

                    ToolStripMenuItem menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDSDictionary"), Graphic.GetLocalImage(myAssembly, "dictView.png"));
                    menu.Click += this.menuItem_DictionaryEdit;
                    contextMenu.Items.Add(menu);

                    menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDSFormula"), Graphic.GetLocalImage(myAssembly, "Formula.png"));
                    menu.Click += this.menuItem_FormulaEdit;
                    contextMenu.Items.Add(menu);

                    menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuOutputStatus"));
                    menu.Click += this.menuItem_OutputStatus;
                    contextMenu.Items.Add(menu);

                    contextMenu.Items.Add(new ToolStripSeparator());

                    menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDS3"), Graphic.GetLocalImage(myAssembly, "delete.png"));
                    menu.ShortcutKeys = Keys.Delete;
                    menu.Click += this.menuDelete_Click;
                    contextMenu.Items.Add(menu);

                    contextMenu.Items.Add(new ToolStripSeparator());

                    menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDuplicate"));
                    menu.Click += this.menuItem_DuplicateCalcClick;
                    contextMenu.Items.Add(menu);

                    contextMenu.Items.Add(new ToolStripSeparator());

                    menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuFieldToMacro"), Graphic.GetLocalImage(myAssembly, "Macro.png"));
                    menu.Click += this.menuFieldToMacro_Click;
                    contextMenu.Items.Add(menu);

                    contextMenu.Items.Add(new ToolStripSeparator());

                    menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDSRepair"), Graphic.GetLocalImage(myAssembly, "Repair.png"));
                    menu.Click += this.menuItem_RepairField;
                    contextMenu.Items.Add(menu);

                    contextMenu.Items.Add(new ToolStripSeparator());

                    // addColumnMenu is shared, so it moves between the two layouts whenever one of
                    // them is rebuilt.
                    contextMenu.Items.Add(addColumnMenu);

                    contextMenu.Items.Add(new ToolStripSeparator());

                    menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDS4"), Graphic.GetLocalImage(myAssembly, "property.png"));
                    menu.Click += this.menuProperty_Click;
                    contextMenu.Items.Add(menu);
                }
                // The indexes below follow the layout just built: 0 dictionary, 1 formula, 2
                // output, 4 delete, 6 duplicate, 8 macro, 10 repair, 12 the add submenu and 14
                // properties. The slots in between are separators.
                bool haveExternal = contextField.ColumnName != null;
                bool notfolder = (contextField.Settings & (int)ExternalField.FieldSettings.FIELD) == 0;

                contextMenu.Items[0].Enabled = contextField.IsValid & notfolder;
                contextMenu.Items[1].Enabled = notfolder && (space.Sources[0].Type == ExternalSource.SourceType.Internal || !haveExternal);
                contextMenu.Items[2].Enabled = ((space.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.INPUT) > 0) & notfolder;
                // The Delete rule matches RemoveField, which refuses valid fields that have a
                // column name.
                contextMenu.Items[4].Enabled = !contextField.IsValid || !haveExternal;
                contextMenu.Items[6].Enabled = !haveExternal;
                contextMenu.Items[8].Enabled = contextField.Formula == null;
                contextMenu.Items[10].Enabled = !contextField.IsValid;

                // Bold text with an Enter hint goes to Properties when the field has a column name
                // and to Formula otherwise. The other of the two items is reset.
                ToolStripMenuItem menuF = contextMenu.Items[haveExternal ? 14 : 1] as ToolStripMenuItem;
                menuF.Font = new Font(contextMenu.Font, FontStyle.Bold);
                menuF.ShortcutKeyDisplayString = "Enter";

                ToolStripMenuItem menuD = contextMenu.Items[haveExternal ? 1 : 14] as ToolStripMenuItem;
                menuD.Font = null;
                menuD.ShortcutKeyDisplayString = string.Empty;
            }
            else
            {
                if (GetCurrentSource() != null)
                {
                    if (contextMenu.Items.Count != 11)
                    {
                        contextMenu.Items.Clear();
                        ToolStripMenuItem menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "EditItem"), Graphic.GetLocalImage(myAssembly, "property.png"));
                        menu.Font = new Font(contextMenu.Font, FontStyle.Bold);
                        menu.Click += this.menuEditSource_Click;
                        contextMenu.Items.Add(menu);

                        menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "filterMenuItem"), Graphic.GetLocalImage(myAssembly, "ETLFilter.png"));
                        menu.Click += this.menuFilterLoadedRowstem_Click;
                        contextMenu.Items.Add(menu);

                        contextMenu.Items.Add(new ToolStripSeparator());

                        menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDS3"), Graphic.GetLocalImage(myAssembly, "delete.png"));
                        menu.ShortcutKeys = Keys.Delete;
                        menu.Click += this.menuDelete_Click;
                        contextMenu.Items.Add(menu);

                        contextMenu.Items.Add(new ToolStripSeparator());

                        menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "MenuDuplicate"));
                        menu.Click += this.menuItem_DuplicateClick;
                        contextMenu.Items.Add(menu);

                        contextMenu.Items.Add(new ToolStripSeparator());

                        menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "linkUp"), Graphic.GetLocalImage(myAssembly, "linkSmall.png"));
                        menu.DropDownOpening += this.menuItem_DropDownOpening;
                        menu.DropDownItemClicked += this.menuItem_DropDownItemMasterClicked;
                        // Placeholder child so the item shows a submenu arrow; the real list is
                        // built when it opens.
                        menu.DropDownItems.Add(new ToolStripMenuItem());
                        contextMenu.Items.Add(menu);

                        menu = new ToolStripMenuItem(LocalText.GetLocal(myAssembly, "linkDown"), Graphic.GetLocalImage(myAssembly, "linkSmall.png"));
                        // A non-null Tag marks the down-link menu, and menuItem_DropDownOpening
                        // reads it to swap slave and master.
                        menu.Tag = "";
                        menu.DropDownOpening += this.menuItem_DropDownOpening;
                        menu.DropDownItemClicked += this.menuItem_DropDownItemSlaveClicked;
                        menu.DropDownItems.Add(new ToolStripMenuItem());
                        contextMenu.Items.Add(menu);

                        contextMenu.Items.Add(new ToolStripSeparator());

                        contextMenu.Items.Add(addColumnMenu);
                    }
                }
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Duplicating a source row is left to the layout.
        /// </summary>
        void menuItem_DuplicateClick(object sender, EventArgs e)
        {
            (Parent as ExternalDataSpaceLayout).Duplicate();
        }

        /// <summary>
        /// Copies a calculation field, one without a ColumnName, into a new field of the same type.
        /// The copy gets the name with a "_Duplicate" suffix, the formula blocks, the settings and
        /// a copy of the column dictionary. Column-backed fields are ignored.
        /// </summary>
        void menuItem_DuplicateCalcClick(object sender, EventArgs e)
        {
            ExternalField field = GetCurrentField();
            if (field != null && string.IsNullOrEmpty(field.ColumnName))
            {
                // AddField places the copy beside the current node, which is the original.
                TreeElement element = AddField(field.Type);
                if (element == null)
                    return;

                // The layout's data space is reset once the model has gained the field.
                ResetDataSpace();


                ExternalField child = element.Link as ExternalField;
                child.Name = field.Name + "_Duplicate";
                child.ConvertToDimension = field.ConvertToDimension;
                child.InitBlock = field.InitBlock;
                child.FinalBlock = field.FinalBlock;
                child.Formula = field.Formula;
                child.Settings = field.Settings;
                child.Specification = field.Specification;
                child.ContractFlag = field.ContractFlag;

                // The image is recomputed because the copied ContractFlag can change the type
                // icon.
                element.ImageIndex = EvalFieldType(child);

                if (field.HasDictionary)
                {
                    // Dictionaries are keyed by "C" plus the field id, so the copy gets its own
                    // entry with the same key/value pairs instead of sharing the original's.
                    ExternalDictionary dictionary = space.Parent.MultiDictionary.GetDictionary(COLUMN_DICTIONARY, "C" + field.Id.ToString());
                    if (dictionary != null)
                    {
                        child.HasDictionary = true;
                        ExternalDictionary newDictionary = new ExternalDictionary(COLUMN_DICTIONARY, "C" + child.Id.ToString());
                        foreach (KeyValuePair<string, string> kv in dictionary.KeyValues)
                            newDictionary.KeyValues.Add(kv.Key, kv.Value);
                        space.Parent.MultiDictionary.Add(newDictionary);
                    }
                }
                // Only a copied formula needs a model recalculation.
                if (!string.IsNullOrEmpty(child.Formula) && Parent is ExternalDataSpaceLayout layout)
                    layout.RecalculateModel();

                CurrentNode = element;
                if (!EnforceVisible(element))
                    Refresh();
                NotifyChanges(0);
            }
        }


        /// <summary>
        /// Opens the macro editor on the macro tied to the field by ReferenceColumn, the last one
        /// found if there are several. When none exists, a temporary macro is inserted at the front
        /// of the list. A cancelled editor removes the temporary macro; an accepted one leads to
        /// recalculation, validation and a change notice.
        /// </summary>
        void menuFieldToMacro_Click(object sender, EventArgs e)
        {
            ExternalField field = GetCurrentField();
            if (field != null)
            {
                ExternalMacroCollection macros = space.Parent.Macros;
                ExternalMacro notTranspose = null;
                ExternalMacro canidHaveRelationMacro = null;
                foreach (ExternalMacro macro in macros)
                    if (macro.ReferenceColumn == field.Id)
                        canidHaveRelationMacro = macro;

                // The temporary macro is named after the field and bound to it through
                // ReferenceColumn.
                if (canidHaveRelationMacro == null)
                    macros.Insert(0, notTranspose = new ExternalMacro() { Name = field.ToString(), ReferenceColumn = field.Id });

                MacroEdit macroEdit = new MacroEdit();
                ExternalMacro macro2 = macroEdit.ShowMacro(macros, canidHaveRelationMacro == null ? notTranspose.Name : canidHaveRelationMacro.Name, null);

                macroEdit.Dispose();

                if (macro2 != null)
                {
                    if (Parent is ExternalDataSpaceLayout parent)
                        parent.RecalculateModel();

                    Validate();
                    NotifyChanges(0);
                }
                else
                    if (notTranspose != null)
                    macros.Remove(notTranspose);
            }
        }

        /// <summary>
        /// Edits the load filter of the current source's space. On OK the layout recalculates and
        /// refreshes names before this control validates.
        /// </summary>
        internal void menuFilterLoadedRowstem_Click(object sender, EventArgs e)
        {
            ExternalSource source = GetCurrentSource();
            if (source != null && DataLoadEditor.EditMeasureFilter(source.Parent as ExternalMeasureSpace) == DialogResult.OK)
            {
                if (Parent is ExternalDataSpaceLayout parent)
                {
                    parent.RecalculateModel();
                    parent.RefreshGUINames(true);
                }
                Validate();
                NotifyChanges(0);
            }
        }

        /// <summary>
        /// Re-enables the items disabled in Opening, so each opening starts with all items enabled.
        /// </summary>
        void contextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            foreach (ToolStripItem item in contextMenu.Items)
                item.Enabled = true;
        }

        /// <summary>
        /// Lets the user pick a replacement column for a field. The field keeps its identity and
        /// its name, taking the old column name when it had none, and takes over the replacement's
        /// column, dimension and type. The replacement is marked invalid and removed from the
        /// structure, then the first source is reloaded and the field reselected.
        /// </summary>
        void menuItem_RepairField(object sender, EventArgs e)
        {
            ExternalField field = GetCurrentField();
            if (field != null)
            {
                RepairDialog repairDialog = new RepairDialog();
                // Getting back null or the same field changes nothing.
                ExternalField newField = repairDialog.Show(space, field);
                if (newField != null && newField != field)
                {
                    if (string.IsNullOrEmpty(field.Name))
                        field.Name = field.ColumnName;
                    field.ColumnName = newField.ColumnName;
                    field.ConvertToDimension = newField.ConvertToDimension;
                    field.Type = newField.Type;
                    newField.IsValid = false;
                    space.Fields.RemoveFromStructure(newField);
                    UpdateSpace(null);
                    // The rebuild created new nodes, so the field's node is looked up again.
                    CurrentNode = FindByExternal(field);
                    Refresh();
                }
                repairDialog.Dispose();
            }
        }

        /// <summary>
        /// After OK the HasDictionary flags are recomputed for all fields. The row is repainted
        /// even when the dialog is cancelled.
        /// </summary>
        void menuItem_DictionaryEdit(object sender, EventArgs e)
        {
            ExternalField field = GetCurrentField();
            if (field != null)
                if (DictionaryEditForm.Edit(field, space.Parent.MultiDictionary) == DialogResult.OK)
                {
                    ValidateDictionaries();
                    NotifyChanges(0);
                }
            Invalidate();
        }

        void menuItem_FormulaEdit(object sender, EventArgs e)
        {
            Field_Formula(GetCurrentField());
        }

        /// <summary>
        /// Passes the clicked space's id first and this space's id second; the slave handler below
        /// swaps the two.
        /// </summary>
        void menuItem_DropDownItemMasterClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (Parent is ExternalDataSpaceLayout parent)
                parent.EditReferecnce((int)e.ClickedItem.Tag, space.Id);
        }

        void menuItem_DropDownItemSlaveClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (Parent is ExternalDataSpaceLayout parent)
                parent.EditReferecnce(space.Id, (int)e.ClickedItem.Tag);
        }

        /// <summary>
        /// Lists every other space of the parent, tagged with its id and checked when a reference
        /// already exists. For the up-link menu (null Tag) the check is this space as slave of that
        /// space; for the down-link menu it is the reverse. Items inherit the menu's Enabled state.
        /// </summary>
        void menuItem_DropDownOpening(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem menu))
                return;

            bool isLinkEnabled = menu.Enabled;
            menu.DropDownItems.Clear();

            foreach (ExternalMeasureSpace measure in space.Parent.Spaces)
                if (measure != space)
                {
                    ToolStripMenuItem newItem = new ToolStripMenuItem(measure.Name);
                    newItem.Tag = measure.Id;
                    newItem.Enabled = isLinkEnabled;
                    newItem.Checked = ContainsRelation(menu.Tag == null ? space : measure, menu.Tag == null ? measure : space);
                    menu.DropDownItems.Add(newItem);
                }
        }

        /// <summary>
        /// True when slave has any reference whose MasterMeasure is master.
        /// </summary>
        bool ContainsRelation(ExternalMeasureSpace slave, ExternalMeasureSpace master)
        {
            foreach (ExternalReference reference in slave.References)
                if (reference.MasterMeasure == master)
                    return true;
            return false;
        }


        /// <summary>
        /// Sets NOT_OUTPUT and toggles ARRAY, so repeated clicks switch ARRAY on and off while
        /// NOT_OUTPUT stays set. For example, ARRAY|NOT_OUTPUT becomes NOT_OUTPUT and then goes
        /// back.
        /// </summary>
        void menuItem_OutputStatus(object sender, EventArgs e)
        {
            ExternalField field = GetCurrentField();
            if (field != null)
            {
                field.Settings |= (int)ExternalField.FieldSettings.NOT_OUTPUT;
                field.Settings ^= (int)ExternalField.FieldSettings.ARRAY;
                NotifyChanges(field.Id);
                Refresh();
            }
        }

        void menuDelete_Click(object sender, EventArgs e)
        {
            RemoveField(GetCurrentField());
        }

        void menuProperty_Click(object sender, EventArgs e)
        {
            Field_Property(GetCurrentField());
        }

        void menuEditSource_Click(object sender, EventArgs e)
        {
            ExternalSource source = GetCurrentSource();
            if (source != null)
                SourceProperty(source);
        }

        /// <summary>
        /// Adds a calculation of the menu item's type, or Number for a null sender from Ctrl+N,
        /// then selects it and opens its properties.
        /// </summary>
        void menuAddCalculation_Click(object sender, EventArgs e)
        {
            TreeElement element = AddField(sender == null ? ColumnBase.ExternalTypeEnum.Number : ((ColumnBase.ExternalTypeEnum)(sender as ToolStripMenuItem).Tag));
            if (element == null)
                return;

            ResetDataSpace();
            CurrentNode = element;
            if (!EnforceVisible(element))
                Refresh();

            Field_Property(GetCurrentField());

            NotifyChanges(0);
        }

        /// <summary>
        /// Adds a field and turns it into a folder: Settings are replaced by the menu item's Tag
        /// and the name becomes "Folder" plus the id.
        /// </summary>
        void menuAddFolder_Click(object sender, EventArgs e)
        {
            TreeElement element = AddField(ColumnBase.ExternalTypeEnum.Number);
            if (element == null)
                return;

            ResetDataSpace();
            ExternalField field = element.Link as ExternalField;
            if (field == null)
                return;

            // Tag holds either FIELD alone or FIELD, ARRAY and NOT_OUTPUT, as set in the
            // constructor.
            field.Settings = (int)(sender as ToolStripItem).Tag;
            field.Name = "Folder" + field.Id.ToString();
            CurrentNode = element;
            if (!EnforceVisible(element))
                Refresh();
            Field_Property(field);

            NotifyChanges(0);
        }
        #endregion

        #region Validators
        /// <summary>
        /// Depth-first search for the first field whose ConvertToDimension equals dimension.
        /// Returns null for a null collection or when nothing matches.
        /// </summary>
        ExternalField RecursiveDimension(ExternalFieldCollection fields, int dimension)
        {
            ExternalField result = null;
            if (fields != null)
                foreach (ExternalField field in fields)
                    if ((result = field.ConvertToDimension == dimension ? field : RecursiveDimension(field.Fields, dimension)) != null)
                        break;
            return result;
        }

        /// <summary>
        /// Walks the field tree and adds errors per field: empty name, numeric column name, leading
        /// digit, listed punctuation, reserved word, duplicate name in scope, bad source or
        /// calculation state, numeric field with dimension 0, measure under a dimension, unknown
        /// dimension and nested reuse of the same dimension. It also counts dimensions, measures
        /// and numeric measures. Folders get no checks of their own but are still descended into.
        /// </summary>
        void RecursiveErrorListLoad(ExternalMeasureSpace space, ExternalFieldCollection fields, ExternalField parentField, string path)
        {
            int spaceId = space.Id;
            string spaceName = space.Name;
            ExternalDataSpaceLayout designerLayout = Parent as ExternalDataSpaceLayout;

            if (fields != null)
                for (int f = 0; f < fields.Count; f++)
                {
                    // subPath changes only for array folders, so plain folders share their
                    // parent's name scope.
                    string subPath = path;
                    ExternalField field = fields[f];
                    if ((field.Settings & (int)ExternalField.FieldSettings.FIELD) == 0)
                    {
                        string fieldName = field.ToString();
                        if (string.IsNullOrEmpty(fieldName))
                            errorList.Add(spaceId, field.Id, 1, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err16"));
                        else
                        {
                            int isnumeric;
                            // A column name that parses as an integer gets Err20.
                            if (!string.IsNullOrEmpty(field.ColumnName) && int.TryParse(field.ColumnName, out isnumeric))
                                errorList.Add(spaceId, field.Id, 0, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err20"));

                            string newName = fieldName;
                            // A name that starts with a digit gets Err25.
                            if (newName.Length > 0 && (newName[0] >= '0' && newName[0] <= '9'))
                                errorList.Add(spaceId, field.Id, 1, spaceName, fieldName, LocalText.GetLocal(myAssembly, "Err25", newName));


                            if (CheckIncorrectChars(newName))
                                errorList.Add(spaceId, field.Id, 2, spaceName, fieldName, LocalText.GetLocal(myAssembly, "Err17", newName));

                            if (CSharpKeywords.Contains(newName))
                                errorList.Add(spaceId, field.Id, 1, spaceName, fieldName, LocalText.GetLocal(myAssembly, "Err27"));

                            // Duplicate key: the path plus the upper-cased name, so "Total" and
                            // "TOTAL" in one scope clash.
                            newName = (path == null ? string.Empty : path) + fieldName.ToUpper();
                            // On the first clash both fields are reported. The stored entry then
                            // becomes null, so a third "Total" reports only itself.
                            if (uniqueNames.ContainsKey(newName))
                            {
                                errorList.Add(spaceId, field.Id, 1, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err15"));
                                ExternalField other = uniqueNames[newName];
                                if (other != null)
                                {
                                    errorList.Add(spaceId, other.Id, 1, spaceName, other.ToString(), LocalText.GetLocal(myAssembly, "Err15"));
                                    uniqueNames[newName] = null;
                                }
                            }
                            else
                                uniqueNames.Add(newName, field);
                        }


                        // A field whose source is not valid gets Err1 and skips the remaining
                        // source checks and the counts.
                        if (!field.IsValidSource)
                            errorList.Add(spaceId, field.Id, 0, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err1"));
                        else
                        {
                            CalculationElement calculation = designerLayout != null ? designerLayout.CalculationInfoModel.GetElement(field.Id, false) : null;
                            if (field.ColumnName == null)
                            {
                                // A calculation (no column name) without an entry in the
                                // calculation model gets Err3.
                                if (calculation == null)
                                    errorList.Add(spaceId, field.Id, 1, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err3"));
                            }
                            else
                            {
                                // Without a calculation entry the state is taken as 2, the value
                                // that adds no error. Any other state is passed on, plus one, as
                                // the error's third argument.
                                int externalState = calculation != null ? designerLayout.CheckIfFieldIsFixed(field, false) : 2;
                                if (externalState != 2)
                                    errorList.Add(spaceId, field.Id, externalState + 1, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err14"));
                            }
                            // A numeric field with ConvertToDimension exactly 0 gets Err4.
                            if (field.Type == ColumnBase.ExternalTypeEnum.Number && field.ConvertToDimension == 0)
                                errorList.Add(spaceId, field.Id, 2, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err4"));

                            // Dimension fields are those with a ConvertToDimension of 0 or more;
                            // the rest count as measures.
                            if (field.ConvertToDimension >= 0)
                                dimensionCount++;
                            else
                            {
                                measureCount++;
                                if (field.Type == ColumnBase.ExternalTypeEnum.Number)
                                    numericCount++;
                            };
                        }
                        // A measure nested under a dimension field gets Err5.
                        if (field.ConvertToDimension < 0)
                        {
                            if (parentField != null && parentField.ConvertToDimension >= 0)
                                errorList.Add(spaceId, field.Id, 1, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err5"));
                        }
                        else if (field.ConvertToDimension > 0)
                        {
                            // A positive dimension id must resolve to an ExternalDimensionSpace;
                            // otherwise the field gets Err7.
                            if (space.Parent.Find(field.ConvertToDimension) as ExternalDimensionSpace == null)
                                errorList.Add(spaceId, field.Id, 0, spaceName, field.ToString(), LocalText.GetLocal(myAssembly, "Err7"));
                            else
                            {
                                // Any child below that converts to the same dimension is reported
                                // with Err11.
                                ExternalField dimField = RecursiveDimension(field.Fields, field.ConvertToDimension);
                                if (dimField != null)
                                    errorList.Add(spaceId, dimField.Id, 0, spaceName, dimField.ToString(), LocalText.GetLocal(myAssembly, "Err11", field.ToString()));
                            };
                        };
                    }
                    else if ((field.Settings & (int)ExternalField.FieldSettings.ARRAY) > 0)
                    {
                        // Array folders open a new scope "PATH.NAME." for the duplicate check of
                        // their children.
                        subPath = (path == null ? string.Empty : path) + field.ToString().ToUpper() + ".";
                    }
                    // Children are walked for every field, whether it is a folder or not.
                    RecursiveErrorListLoad(space, field.Fields, field, subPath);
                }
        }

        /// <summary>
        /// Checks one hierarchy link of space; a hierarchyId of 0 or less means there is no link.
        /// It reports when space lacks the flag, when the target cannot be found, when a target
        /// found only by id is not multi-measure, and when the target lacks the flag. flag picks
        /// the H1 or H2 caption.
        /// </summary>
        void CheckHierarchy(ExternalMeasureSpace space, int hierarchyId, int flag)
        {
            if (hierarchyId <= 0)
                return;

            string code = flag == (int)ExternalElement.UnifiedSettingsInfo.HIERARCHY_IN ? "errorCode0xH1" : "errorCode0xH2";
            if ((space.UnifiedSettings & flag) == 0)
                errorList.Add(space.Id, space.Id, 0, space.Name, LocalText.GetLocal(myAssembly, code), LocalText.GetLocal(myAssembly, "errorCode0xH5Desc"));

            // space.CheckHierarchy is tried first and a plain id search over the parent's spaces
            // is the fallback. Only hits from the fallback get the cardinality check.
            ExternalMeasureSpace other = space.CheckHierarchy(hierarchyId);
            if (other == null)
            {
                foreach (ExternalMeasureSpace temp in space.Parent.Spaces)
                    if (temp.Id == hierarchyId)
                    {
                        other = temp;
                        break;
                    }

                if (other != null && (((other.Settings >> CARDINALITY_SHIFT) & 3) != CARDINALITY_MULTIMEASURE))
                    errorList.Add(space.Id, space.Id, 0, space.Name, LocalText.GetLocal(myAssembly, code), LocalText.GetLocal(myAssembly, "errorCode0xH4Desc", other.Name));

            }

            if (other == null)
                errorList.Add(space.Id, space.Id, 0, space.Name, LocalText.GetLocal(myAssembly, code), LocalText.GetLocal(myAssembly, "errorCode0xH3Desc"));
            else
                if ((other.UnifiedSettings & flag) == 0)
                errorList.Add(other.Id, other.Id, 0, other.Name, LocalText.GetLocal(myAssembly, code), LocalText.GetLocal(myAssembly, "errorCode0xH5Desc"));

        }


        /// <summary>
        /// Checks both hierarchy links, then each reference of this space: add-row references to
        /// dynamic masters, and for each linked field pair the fixed state of both fields and
        /// whether their types match. It also rebuilds this space's entries in the layout's
        /// reference manager, which DrawCalcElement reads for the link markers.
        /// </summary>
        void ValidateReferences()
        {
            CheckHierarchy(space, space.HierarchyIn, (int)ExternalElement.UnifiedSettingsInfo.HIERARCHY_IN);
            CheckHierarchy(space, space.HierarchyOut, (int)ExternalElement.UnifiedSettingsInfo.HIERARCHY_OUT);

            if (space.References == null)
                return;

            // Updating the referecnes
            bool firstLevelAddRow = (space.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE) == 0 || space.GetDynamicMacros().Count > 0;

            ExternalDataSpaceLayout designerLayout = Parent as ExternalDataSpaceLayout;
            int slaveSpaceId = space.Id;
            // This space's old entries are cleared before the links are added again, so the
            // manager reflects only the current references.
            if (designerLayout != null)
                designerLayout.ReferenceManager.ResetSpace(slaveSpaceId);

            // The add-row check applies when this space is not dynamic or has dynamic macros, and
            // it fires for masters with IS_DYNAMIC_SPACE set.
            foreach (ExternalReference reference in space.References)
            {
                if (reference.AddRows && firstLevelAddRow)
                    if ((reference.MasterMeasure.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE) == (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE)
                        errorList.Add(slaveSpaceId, slaveSpaceId, 1, space.Name, LocalText.GetLocal(myAssembly, "errorCode0xA8"), LocalText.GetLocal(myAssembly, "errorCode0xA8Desc", reference.MasterMeasure.Name));

                if (reference.LinkPair != null)
                {
                    // Each pair maps a slave field id (Key) to a master field id (Value), and the
                    // manager gets one entry for each direction.
                    foreach (KeyValuePair<int, int> link in reference.LinkPair)
                    {
                        if (designerLayout != null)
                        {
                            designerLayout.ReferenceManager.AddReference(link.Key, slaveSpaceId, link.Value, true);
                            designerLayout.ReferenceManager.AddReference(link.Value, slaveSpaceId, link.Key, false);
                        }
                        // A state other than 2 adds an error. If the field was not found, the
                        // error is filed under the measure's id with the name "??? " plus the link
                        // id and Err21 instead of Err18.
                        ExternalField slaveField = reference.SlaveMeasure.Find(link.Key) as ExternalField;
                        int slaveState = designerLayout != null ? designerLayout.CheckIfFieldIsFixed(slaveField, false) : 2;
                        if (slaveState != 2)
                            errorList.Add(slaveSpaceId, slaveField != null ? link.Key : reference.SlaveMeasure.Id, slaveState,
                                space.Name, slaveField != null ? slaveField.Name : "??? " + link.Key.ToString(),
                                LocalText.GetLocal(myAssembly, slaveField == null ? "Err21" : "Err18", reference.SlaveMeasure.Name, reference.MasterMeasure.Name));

                        ExternalField masterField = reference.MasterMeasure.Find(link.Value) as ExternalField;
                        // The master side passes AddRows to the fixed-state check.
                        int masterState = designerLayout != null ? designerLayout.CheckIfFieldIsFixed(masterField, reference.AddRows) : 2;
                        if (masterState != 2)
                            errorList.Add(slaveSpaceId, masterField != null ? link.Value : reference.MasterMeasure.Id, masterState,
                                reference.MasterMeasure.Name, masterField != null ? masterField.Name : "??? " + link.Value.ToString(),
                                LocalText.GetLocal(myAssembly, masterField == null ? "Err21" : "Err18", reference.SlaveMeasure.Name, reference.MasterMeasure.Name));

                        // When both fields exist with different types, errorCode0xA5 names the
                        // pair.
                        if (slaveField != null && masterField != null && slaveField.Type != masterField.Type)
                            errorList.Add(slaveSpaceId,
                                link.Key, 1,
                                space.Name,
                                LocalText.GetLocal(myAssembly, "errorCode0xA5"),
                                LocalText.GetLocal(myAssembly, "errorCode0xA5Desc", string.Format("'{0}' <=> '{1}'", slaveField.ToString(), masterField.ToString())));
                    }
                }
            }
        }

        /// <summary>
        /// Checks root input and root output spaces. Such a space may have no hierarchy link in
        /// that direction, and its cardinality is checked against CARDINALITY_MULTIMEASURE. Every
        /// other space that points its link at it is reported, and a pointing space that is itself
        /// a root of the same kind adds a further error.
        /// </summary>
        void ValidateRoot()
        {
            if (ExternalContractFlag.IsRootInput(space.ContractFlag))
            {
                if (space.HierarchyIn > 0)
                    errorList.Add(space.Id, space.Id, 1, space.Name, LocalText.GetLocal(myAssembly, "errorCode0xH1"), LocalText.GetLocal(myAssembly, "errorCode0xC5Desc", space.Name));

                if ((space.Settings >> CARDINALITY_SHIFT) != CARDINALITY_MULTIMEASURE)
                    errorList.Add(space.Id, space.Id, 1, space.Name, LocalText.GetLocal(myAssembly, "errorCode0xH1"), LocalText.GetLocal(myAssembly, "errorCode0xC3Desc", space.Name));


                foreach (ExternalMeasureSpace other in space.Parent.Spaces)
                    if (other.HierarchyIn == space.Id)
                    {
                        errorList.Add(space.Id, other.Id, 0, other.Name, LocalText.GetLocal(myAssembly, "errorCode0xH1"),
                            LocalText.GetLocal(myAssembly, "errorCode0xRt1Desc", space.Name));

                        if (ExternalContractFlag.IsRootInput(other.ContractFlag))
                            errorList.Add(space.Id, space.Id, 0, space.Name, LocalText.GetLocal(myAssembly, "errorCode0xC1"), LocalText.GetLocal(myAssembly, "errorCode0xC1Desc", other.Name));
                    }
            }

            if (ExternalContractFlag.IsRootOutput(space.ContractFlag))
            {
                if (space.HierarchyOut > 0)
                    errorList.Add(space.Id, space.Id, 1, space.Name, LocalText.GetLocal(myAssembly, "errorCode0xH2"), LocalText.GetLocal(myAssembly, "errorCode0xC5Desc", space.Name));

                if ((space.Settings >> CARDINALITY_SHIFT) != CARDINALITY_MULTIMEASURE)
                    errorList.Add(space.Id, space.Id, 1, space.Name, LocalText.GetLocal(myAssembly, "errorCode0xH2"), LocalText.GetLocal(myAssembly, "errorCode0xC3Desc", space.Name));

                foreach (ExternalMeasureSpace other in space.Parent.Spaces)
                    if (other.HierarchyOut == space.Id)
                    {
                        errorList.Add(space.Id, other.Id, 0, other.Name, LocalText.GetLocal(myAssembly, "errorCode0xH2"),
                            LocalText.GetLocal(myAssembly, "errorCode0xRt1Desc", space.Name));

                        if (ExternalContractFlag.IsRootOutput(other.ContractFlag))
                            errorList.Add(space.Id, space.Id, 0, space.Name, LocalText.GetLocal(myAssembly, "errorCode0xC1"), LocalText.GetLocal(myAssembly, "errorCode0xC2Desc", other.Name));
                    }
            }
        }

        /// <summary>
        /// Rebuilds all errors of this space. It clears the counters, the duplicate map and the
        /// space's previous entries, walks the fields, checks each source, then the references and
        /// root contracts, publishes with ApplyChanges and repaints. The field walk has to come
        /// before the source loop because the single-cardinality checks read its counts.
        /// </summary>
        public void Validate()
        {
            measureCount = 0;
            numericCount = 0;
            dimensionCount = 0;
            uniqueNames.Clear();
            errorList.Remove(space.Id);
            RecursiveErrorListLoad(space, space.Fields, null, null);

            for (int s = 0; s < space.Sources.Count; s++)
            {
                ExternalSource source = space.Sources[s];
                // Also refreshes the second-line text drawn on source rows.
                sourceDescription = LocalText.GetLocal(myAssembly, "Type" + ((int)space.Sources[0].Type).ToString()) + source.ToString();
                if (source.SourceError != null)
                    errorList.Add(space.Id, source.Id, 0, space.Name, LocalText.GetLocal(myAssembly, "dimval6"), source.SourceError);

                // A web-service source without a connection gets Err10.
                if (source.Type == ExternalSource.SourceType.WebService && source.SourceConnection == null)
                    errorList.Add(space.Id, source.Id, 0, space.Name, space.Name, LocalText.GetLocal(myAssembly, "Err10"));

                // Single-cardinality spaces need at least one measure, one numeric measure and,
                // unless the source is internal, one dimension.
                if ((space.Settings >> CARDINALITY_SHIFT) == CARDINALITY_SINGLE)
                {
                    if (measureCount == 0)
                        errorList.Add(space.Id, source.Id, 1, space.Name, space.Name, LocalText.GetLocal(myAssembly, "Err8"));

                    if (numericCount == 0)
                        errorList.Add(space.Id, source.Id, 2, space.Name, space.Name, LocalText.GetLocal(myAssembly, "Err12"));

                    if (dimensionCount == 0 && source.Type != ExternalSource.SourceType.Internal)
                        errorList.Add(space.Id, source.Id, 2, space.Name, space.Name, LocalText.GetLocal(myAssembly, "Err9"));


                }
            }

            ValidateReferences();
            ValidateRoot();
            errorList.ApplyChanges();
            // The map is emptied again so it keeps no field references between runs.
            this.uniqueNames.Clear();
            Refresh();
        }

        /// <summary>
        /// An empty tree is built with Update, which validates at its end; otherwise only
        /// validation runs.
        /// </summary>
        internal void ValidateByContent()
        {
            if (Root.Child == null)
                Update();
            else
                Validate();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Adds the fields depth-first under root, appending each one, so the tree order equals the
        /// collection order.
        /// </summary>
        void RecursiveTreeLoad(ExternalFieldCollection fields, TreeItem root)
        {
            if (fields != null)
            {
                for (int f = 0; f < fields.Count; f++)
                {
                    ExternalField field = fields[f];
                    RecursiveTreeLoad(field.Fields, AddElement(field, root, true));
                }
            }
        }

        /// <summary>
        /// Maps a field to its type icon index. String gives 24 (array) when the contract type is
        /// positive and 2 (text) otherwise. DateTime gives 0 (date). Any other type gives 25
        /// (boolean) when the contract marks it boolean and 3 (numerical) otherwise.
        /// </summary>
        int EvalFieldType(ExternalField field)
        {
            switch (field.Type)
            {
                case ColumnBase.ExternalTypeEnum.String:
                    return ExternalContractFlag.GetType(field.ContractFlag) > 0 ? 24 : 2;

                case ColumnBase.ExternalTypeEnum.DateTime:
                    return 0;

                default:
                    return ExternalContractFlag.IsBoolean(field.ContractFlag) ? 25 : 3;
            }
        }

        /// <summary>
        /// Wraps a field in a TreeElement with its type icon. With addLast true it becomes the last
        /// child of root; otherwise it goes through root.Insert.
        /// </summary>
        TreeElement AddElement(ExternalField field, TreeItem root, bool addLast)
        {
            TreeElement treElement = new TreeElement(field);
            treElement.ImageIndex = EvalFieldType(field);

            if (addLast)
                root.AddLast(treElement);
            else
                root.Insert(treElement);

            return treElement;
        }

        /// <summary>
        /// Rebuilds the whole tree with one top row per source, each holding the space's full field
        /// tree, and selects the first row. Dictionary flags are refreshed before validation so
        /// rows draw the right icons. Change is raised at the end.
        /// </summary>
        internal void Update()
        {
            Root.Clear(true);

            for (int s = 0; s < space.Sources.Count; s++)
            {
                // Each source row carries the space name as its text.
                TreeItem treeItem = new TreeElement(space.Sources[s]);
                treeItem.Text = space.Name;
                Root.Add(treeItem);
                RecursiveTreeLoad(space.Fields, treeItem);
            }

            CurrentNode = Root.Child;
            ValidateDictionaries();
            Validate();

            if (Change != null)
                Change();
        }

        internal ExternalMeasureSpace Space
        {
            get { return space; }
        }

        // Structure manipulation
        internal TreeElement AddField(ColumnBase.ExternalTypeEnum fieldType)
        {
            // Creates a calculation field with NOT_OUTPUT and ARRAY set, named "Calculation_" plus
            // its id. When the current node is the first source row the new node becomes its last
            // child; otherwise it goes through Insert on the current node. The field is then
            // placed in the model at the same index it has in the tree. Returns null when the
            // space has no source.
            TreeElement element = null;
            if (space != null && space.Sources.Count > 0)
            {
                ExternalField root = space.AddNewField();
                root.Type = fieldType;
                root.Settings = (int)(ExternalField.FieldSettings.NOT_OUTPUT | ExternalField.FieldSettings.ARRAY);
                root.Name = "Calculation_" + root.Id.ToString();
                TreeItem item = CurrentNode == null ? this.Root.Child : CurrentNode;
                element = AddElement(root, item, item == this.Root.Child);

                // The parent is the source row itself or the current node's parent. The collection
                // is that parent field's children, created on demand, or the space's top-level
                // fields.
                TreeElement parentElement = (((item == this.Root.Child) ? item : item.Parent) as TreeElement);
                ExternalFieldCollection fields = null;
                ExternalField parentField = parentElement.Link as ExternalField;
                if (parentField != null)
                {
                    fields = parentField.Fields;
                    if (fields == null)
                        fields = parentField.Fields = new ExternalFieldCollection();
                }
                else
                    fields = (parentElement.Link as ExternalSource).Parent.Fields;

                // If RemoveFromStructure finds the field, it is reinserted at the number of its
                // preceding tree siblings.
                if (space.Fields.RemoveFromStructure(root))
                {
                    int level = 0;
                    TreeItem auxItem = element;
                    while ((auxItem = auxItem.PreviousNode) != null)
                        level++;
                    fields.Insert(level, root);
                }
            }
            return element;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// True when destination is source or lies anywhere below it, found by walking
        /// destination's parents to the top.
        /// </summary>
        static bool CheckRelation(TreeItem source, TreeItem destination)
        {
            while (destination != null)
            {
                if (destination == source)
                    return true;

                destination = destination.Parent;
            }
            return false;
        }

        /// <summary>
        /// Field linked to the current node, or null for a source row or when nothing is selected.
        /// </summary>
        ExternalField GetCurrentField()
        {
            if (CurrentNode != null)
            {
                TreeElement current = CurrentNode as TreeElement;
                if (current != null)
                    return current.Link as ExternalField;
            }
            return null;
        }

        /// <summary>
        /// Source linked to the current node, or null for a field row or when nothing is selected.
        /// </summary>
        ExternalSource GetCurrentSource()
        {
            if (CurrentNode != null)
            {
                TreeElement current = CurrentNode as TreeElement;
                if (current != null)
                    return current.Link as ExternalSource;
            }
            return null;
        }

        /// <summary>
        /// Reloads a source, defaulting to the first one, and rebuilds the tree. Its pending CONNECTION
        /// entries are removed from the error list first.
        /// </summary>
        void UpdateSpace(ExternalSource source)
        {
            if (source == null)
                source = space.Sources[0];

            errorList.Remove((int)ERROR_LIST_STATUS.CONNECTION, source.Id);

            source.Update();

            // The calculation model is recalculated before Update, because the Validate inside
            // Update reads it.
            if (Parent is ExternalDataSpaceLayout parent)
                parent.RecalculateModel();
            Update();
            NotifyChanges(source.Id);
        }

        /// <summary>
        /// Edits a source in a dialog. On OK the data space is reset, the source reloaded and the
        /// tree rebuilt. If a non-empty connection string changed, the layout replaces the old one,
        /// then it revalidates measures and refreshes names. Cancel only repaints.
        /// </summary>
        internal void SourceProperty(ExternalSource source)
        {
            if (source != null)
            {
                ExternalDataSpaceLayout designerLayout = Parent as ExternalDataSpaceLayout;
                SourceEditorForm sourceEditor = new SourceEditorForm(true, true, false);
                // Captured before the dialog, which may change it.
                string connectionString = source.SourceConnection;
                if (sourceEditor.Show(source) == DialogResult.OK)
                {
                    ResetDataSpace();
                    UpdateSpace(source);
                    if (designerLayout != null)
                    {
                        if (!string.IsNullOrEmpty(connectionString) && connectionString != source.SourceConnection)
                            designerLayout.ReplaceConnectStrings(connectionString, source);

                        designerLayout.ValidateMeasures(0);
                        designerLayout.RefreshGUINames(true);
                    }
                }
                else
                    Refresh();

                sourceEditor.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Sets HasDictionary on every field: true when a dictionary exists for its column name,
        /// otherwise true when one exists for its id. For example, column "REGION" matches a minor
        /// key "REGION", and a calculation with id 12 matches "C12" through the parsed id.
        /// </summary>
        void RecursiveFieldSearch(ExternalFieldCollection fields, HashSet<string> uniqueNames, HashSet<int> uniqueIds)
        {
            if (fields != null)
                for (int f = 0; f < fields.Count; f++)
                {
                    ExternalField field = fields[f];
                    if (!(field.HasDictionary = uniqueNames.Contains(field.ColumnName)))
                        field.HasDictionary = uniqueIds.Contains(field.Id);
                    RecursiveFieldSearch(field.Fields, uniqueNames, uniqueIds);
                }
        }

        /// <summary>
        /// Collects the keys of all dictionaries, then flags every field. Column dictionaries
        /// (major key COLUMN_DICTIONARY) give the field id that follows the one-letter prefix, and
        /// other dictionaries give their minor key as a column name. A column-dictionary minor key
        /// whose remainder is not an integer makes int.Parse throw.
        /// </summary>
        void ValidateDictionaries()
        {
            HashSet<string> uniqueNames = new HashSet<string>();
            HashSet<int> uniqueIds = new HashSet<int>();
            foreach (ExternalDictionary dictionary in space.Parent.MultiDictionary)
                if (dictionary.MajorKey == COLUMN_DICTIONARY)
                {
                    int id = int.Parse(dictionary.MinorKey.Substring(1));
                    if (!uniqueIds.Contains(id))
                        uniqueIds.Add(id);
                }
                else if (!uniqueNames.Contains(dictionary.MinorKey))
                    uniqueNames.Add(dictionary.MinorKey);

            RecursiveFieldSearch(space.Fields, uniqueNames, uniqueIds);
        }



        #region ILocalizable Members

        /// <summary>
        /// Applies localized texts to the add submenu (indexes 0-2, 4 and 5; 3 is the separator).
        /// It resets the context menu to a single placeholder so the next Opening rebuilds it in
        /// the new language, and it refreshes the source description.
        /// </summary>
        public void Localize()
        {
            // Structure
            addColumnMenu.Text = LocalText.GetLocal(myAssembly, "MenuDS7");
            addColumnMenu.DropDownItems[0].Text = LocalText.GetLocal(myAssembly, "subMenu1");
            addColumnMenu.DropDownItems[1].Text = LocalText.GetLocal(myAssembly, "subMenu2");
            addColumnMenu.DropDownItems[2].Text = LocalText.GetLocal(myAssembly, "subMenu3");
            addColumnMenu.DropDownItems[4].Text = LocalText.GetLocal(myAssembly, "subMenu4");
            addColumnMenu.DropDownItems[5].Text = LocalText.GetLocal(myAssembly, "folderStructure");

            ContextMenuStrip.Items.Clear();
            ContextMenuStrip.Items.Add(new ToolStripMenuItem());
            if (space.Sources.Count > 0)
                sourceDescription = LocalText.GetLocal(myAssembly, "Type" + ((int)space.Sources[0].Type).ToString()) + space.Sources[0].ToString();
        }

        #endregion


        /// <summary>
        /// Reports a change to the hosting layout. A positive id also triggers dimension validation
        /// for that field and a name refresh; 0 and -1 only notify.
        /// </summary>
        void NotifyChanges(int changedField)
        {
            if (Parent is ExternalDataSpaceLayout parent2)
            {
                if (changedField > 0)
                    parent2.ValidateDimensions(changedField);

                if (changedField > 0)
                    parent2.RefreshGUINames(true);
                parent2.NotifyChange(changedField);
            }
        }


        /// <summary>
        /// Linear walk over the visible nodes from Root, so a field under a collapsed node is not
        /// found.
        /// </summary>
        TreeElement FindByExternal(object toFind)
        {
            for (TreeElement element = Root as TreeElement; element != null; element = element.NextVisibleNode as TreeElement)
                if (element.Link == toFind)
                    return element;
            return null;
        }

        /// <summary>
        /// Deletes a calculation field or an invalid field; with no field it removes the current
        /// source's whole space through the layout. Child fields are moved up into the parent
        /// collection at the removed field's position, then the tree is rebuilt and the first moved
        /// child selected. Without children only the node is removed and validation runs again.
        /// </summary>
        void RemoveField(ExternalField contextField)
        {
            if (contextField != null)
            {
                // Valid fields bound to a column are never removed here.
                if ( contextField.IsValidSource && contextField.ColumnName != null)
                    return;

                TreeElement element = FindByExternal(contextField);
                if (element == null)
                    return;

                bool moveChilds = false;
                // Selection after removal: the next sibling, or else the previous visible row.
                TreeItem nextItem = element.NextSibling;
                if (nextItem == null)
                    nextItem = element.PreviousVisibleNode;

                if (contextField.Fields != null && contextField.Fields.Count > 0)
                {
                    TreeElement parent = element.Parent as TreeElement;
                    if (parent == null)
                        return;

                    ExternalFieldCollection fields = (parent.Link is ExternalField) ? (parent.Link as ExternalField).Fields : null;
                    if (fields == null && (parent.Link as ExternalSource) != null)
                        fields = (parent.Link as ExternalSource).Parent.Fields;

                    if (fields == null)
                        return;

                    // Finds the field's index in its parent collection. Children are inserted
                    // there in order and push the field behind them; for example, a field at 3
                    // with children X and Y gives X at 3, Y at 4 and the field at 5.
                    int level = 0;
                    for (int f = 0; f < fields.Count; f++)
                        if (fields[f] == contextField)
                            level = f;

                    foreach (ExternalField child in contextField.Fields)
                        fields.Insert(level++, child);
                    moveChilds = true;
                }

                space.Fields.RemoveFromStructure(contextField);
                // The model is recalculated only when the field had a calculation entry.
                if (Parent is ExternalDataSpaceLayout parent2 && parent2.CalculationInfoModel.GetElement(contextField.Id, false) != null)
                    parent2.RecalculateModel();

                if (moveChilds)
                {
                    Update();
                    // The first child is looked up in the rebuilt tree so it can be selected.
                    nextItem = FindByExternal(contextField.Fields[0]);
                }
                else
                {
                    element.Remove();
                    Validate();
                }
                if (!EnforceVisible(CurrentNode = nextItem))
                    Refresh();
                NotifyChanges(contextField.Id);
                return;
            }


            // Reached only when no field was passed.
            ExternalSource contextSource = GetCurrentSource();
            if (contextSource == null)
                return;

            if (Parent is ExternalDataSpaceLayout parent1)
                parent1.Remove((contextSource.Parent as ExternalMeasureSpace).Id);
        }

        /// <summary>
        /// Opens the property dialog for a field, or the folder dialog for a folder. After OK a
        /// changed type icon also forces a model recalculation, followed by validation, a change
        /// notice and a repaint. Folder edits notify with -1, so no dimension check runs.
        /// </summary>
        void Field_Property(ExternalField contextField)
        {
            if (contextField == null)
                return;

            if ((contextField.Settings & (int)ExternalField.FieldSettings.FIELD) == 0)
            {
                PropertyField popupEdit = new PropertyField();
                if (popupEdit.Show(space.Parent, contextField) == DialogResult.OK)
                {
                    int imageIndex = EvalFieldType(contextField);
                    // Reads CurrentNode, so the field is expected to be the current row.
                    if (CurrentNode.ImageIndex != imageIndex)   // Troca de imagens
                    {
                        CurrentNode.ImageIndex = imageIndex;
                        if (Parent is ExternalDataSpaceLayout parent)
                            parent.RecalculateModel();
                    }

                    Validate();
                    NotifyChanges(contextField.Id);
                    Refresh();
                }
                popupEdit.Dispose();
            }
            else
            {
                FolderEdit folderEdit = new FolderEdit();
                if (folderEdit.Show(space.Parent, contextField) == DialogResult.OK)
                {
                    Validate();
                    NotifyChanges(-1);
                    Refresh();
                }
                folderEdit.Dispose();
            }
        }

        /// <summary>
        /// Follow-up after a field is edited elsewhere. When id is the current field, its row icon
        /// is updated; then the control validates, notifies and repaints. An id of 0 or less skips
        /// the icon step.
        /// </summary>
        internal void RefreshFieldByPropertyGrid(int id)
        {
            if (id > 0)
            {
                ExternalField contextField = GetCurrentField();
                if (contextField != null && contextField.Id == id)   // Troca de imagens
                {
                    int imageIndex = EvalFieldType(contextField);
                    if (CurrentNode.ImageIndex != imageIndex)
                        CurrentNode.ImageIndex = imageIndex;
                }
            }

            Validate();
            NotifyChanges(id);
            Refresh();
        }

        /// <summary>
        /// Opens the formula editor on the layout's column for the field and copies the result
        /// back. Each block is trimmed at the end, and an empty result becomes null; for example,
        /// "A+B\r\n" becomes "A+B" and "   " becomes null. The model changes only when a block or
        /// the OPEN_OUTPUT bit differs, or when the field still has errors, so an unchanged formula
        /// with errors is still recalculated.
        /// </summary>
        void Field_Formula(ExternalField field)
        {
            if (field == null)
                return;

            ExternalDataSpaceLayout designerLayout = Parent as ExternalDataSpaceLayout;
            // Nothing happens when the layout has no column for the field.
            ColumnBase column = designerLayout.GetColumn(field);
            if (column == null)
                return;

            if (FormulaEditor.ShowDialog(column.Space.DataSpace, column, true) == DialogResult.OK)
            {
                string expression = column.Formula.Expression;
                if (expression != null)
                    expression = expression.TrimEnd();  // Not CR/LF
                if (expression == string.Empty)
                    expression = null;

                string initBlock = column.Formula.InitialValue;
                if (initBlock != null)
                    initBlock = initBlock.TrimEnd();    // Not CR/LF
                if (initBlock == string.Empty)
                    initBlock = null;

                string finalBlock = column.Formula.FinalizeBlock;
                if (finalBlock != null)
                    finalBlock = finalBlock.TrimEnd();  // Not CR/LF
                if (finalBlock == string.Empty)
                    finalBlock = null;

                bool editContent = field.Formula != expression || field.InitBlock != initBlock || field.FinalBlock != finalBlock || (field.Settings & (int)ExternalField.FieldSettings.OPEN_OUTPUT) != (column.Formula.Settings & (int)ExternalField.FieldSettings.OPEN_OUTPUT);
                if (editContent == false)
                    editContent = errorList.ContainsErrors(int.MaxValue, field.Id, 0);

                if (editContent)
                {
                    Cursor = Cursors.WaitCursor;
                    // The formula is marked valid again before recalculation and validation check
                    // it.
                    field.IsValidFormula = true;
                    field.Formula = expression;
                    field.InitBlock = initBlock;
                    field.FinalBlock = finalBlock;
                    // Only the OPEN_OUTPUT bit is taken from the editor; all other settings bits
                    // stay as they were.
                    field.Settings = (field.Settings & ~(int)ExternalField.FieldSettings.OPEN_OUTPUT) | (column.Formula.Settings & (int)ExternalField.FieldSettings.OPEN_OUTPUT);
                    if (designerLayout != null)
                        designerLayout.RecalculateModel();
                    Validate();

                    NotifyChanges(0);
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Default action for a field. Folders and column fields without a formula open properties.
        /// Calculations and fields with a formula open the formula editor.
        /// </summary>
        internal void Field_Context(ExternalField field)
        {
            if (field == null)
                return;

            if ((field.Settings & (int)ExternalField.FieldSettings.FIELD) != 0)
                Field_Property(field);
            else
            {
                if (field.ColumnName == null || (field.Formula != null && !string.IsNullOrEmpty(field.Formula)))
                    Field_Formula(field);
                else
                    Field_Property(field);
            }
        }

        /// <summary>
        /// Forwards to the hosting layout and does nothing when the control is not hosted in one.
        /// </summary>
        void ResetDataSpace()
        {
            if (Parent is ExternalDataSpaceLayout parent)
                parent.ResetDataSpace();
        }
    }
}
