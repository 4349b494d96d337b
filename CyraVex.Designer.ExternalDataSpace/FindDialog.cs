/*
 * A Find window for an external data space layout: it lists the layout's fields and measure spaces
 * whose name, column, code blocks or description contain the typed text, and lists every element
 * when the text is empty. Typing or toggling an option rebuilds the list through FillFields, which
 * walks every measure space and its nested fields, tags each hit with bit flags and sorts the
 * result through the dialog's own Compare. Selecting a row moves the layout to that element, and
 * double-click or Enter opens its properties. The search text, the option bits and the window
 * bounds are static, so they carry over to the next dialog that ExecuteFind opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using DalnoVo.Controls;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Resources;

namespace CyraVex.Designer.ExternalDataSpace
{
    internal class FindDialog : System.Windows.Forms.Form, IComparer
    {
        private DalnoVo.Controls.TreeControl lstField;
        private ExternalDataSpaceLayout layout;
        private ExpandTextBox findText;
        private ExpandLabel options;
        /// <summary>
        /// Match icons indexed by bit position: 0 name (flag 1), 1 data column (2), 2 code blocks
        /// (4), 3 description (8).
        /// </summary>
        private Bitmap[] shortFlags = new Bitmap[4];
        /// <summary>
        /// Measure space names in document order; TreeElement.Space indexes into this list when
        /// drawing the second text line.
        /// </summary>
        private List<string> spaceNames;
        private Font boldFont;
        private Label fitCount;

        /// <summary>
        /// One result row: the matched field or measure space, the index of its measure space, and
        /// the match flags behind the icons.
        /// </summary>
        private class TreeElement : DalnoVo.Controls.TreeItem
        {
            internal ExternalElement Link;
            internal int Space;
            /// <summary>
            /// Bits 1 name, 2 data column, 4 code, 8 description; 0x400 alone marks a row listed
            /// without any search text.
            /// </summary>
            internal int Flags;

            internal TreeElement(ExternalField element, int space, int flags)
            {
                this.Link = element;
                this.Space = space;
                this.Flags = flags;
            }

            internal TreeElement(ExternalMeasureSpace measure, int space, int flags)
            {
                this.Link = measure;
                this.Space = space;
                this.Flags = flags;
            }
        }

        /// <summary>
        /// Static so the last search text reappears in the next dialog instance.
        /// </summary>
        private static string toFind = String.Empty;
        /// <summary>
        /// -1 means no position saved yet, so ExecuteFind computes one next to the layout.
        /// </summary>
        private static int xPos = -1;
        private static int yPos = 20;
        private static int xSize = 360;
        private static int ySize = 630;
        /// <summary>
        /// Default 23 = 1 + 2 + 4 + 16, so every option except the current-space filter starts on.
        /// The description option uses bit 16 here but is stored as bit 8 in TreeElement.Flags.
        /// </summary>
        private static int searchFlag = 23; // 1 - Name   2 - data   4 - Formula  8 - Current Measure Space  16 - Description

        private FindDialog(ExternalDataSpaceLayout layout)
        {
            Assembly local = Assembly.GetExecutingAssembly();
            this.layout = layout;
            this.Text = CyraVex.Resources.Text.GetLocal(local, "Find");
            shortFlags[0] = Graphic.GetLocalImage(local, "ShortName.png") as Bitmap;
            shortFlags[1] = Graphic.GetLocalImage(local, "ShortData.png") as Bitmap;
            shortFlags[2] = Graphic.GetLocalImage(local, "ShortFormula.png") as Bitmap;
            shortFlags[3] = Graphic.GetLocalImage(local, "ShortDesc.png") as Bitmap;
            this.StartPosition = FormStartPosition.Manual;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(200, 300);
            this.ClientSize = new System.Drawing.Size(300, 515);
            boldFont = new Font("Tahoma", 10, FontStyle.Bold);
            
            lstField = new TreeControl() { ShowRoot = false, DrawLines = false, Indent = 4, RowSize = 32, BorderColor = Color.DimGray, NoElementsText=CyraVex.Resources.Text.GetLocal(local, "EmptyResult") };
            lstField.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
            lstField.SetBounds(10,86,280,416);

            lstField.DrawItem += LstField_DrawItem;
            lstField.AfterSelectCurrent += LstField_AfterSelectCurrent;
            lstField.ItemDoubleClick += LstField_ItemDoubleClick;

            Label lblToFind = new Label() { Text = CyraVex.Resources.Text.GetLocal(local, "FindLbl"), Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right };
            lblToFind.SetBounds(10, 12, 200, 18);
            fitCount = new Label() { Anchor = AnchorStyles.Top | AnchorStyles.Right, TextAlign=ContentAlignment.MiddleRight, ForeColor=Color.Gray};
            fitCount.SetBounds(220, 12, 70, 16);
            findText = new ExpandTextBox() { Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right, Text=toFind };
            findText.SetBounds(10, 30, 280, 32);
            findText.TextChanged += ChangeSearch;
            findText.ReFocus = lstField;
            // The options panel gets lstField so that expanding or collapsing it can move and
            // resize the list below it.
            options = new ExpandLabel(lstField, searchFlag) { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            options.SetBounds(10, 66, 280, 14);
            options.lblOption.Text = CyraVex.Resources.Text.GetLocal(local, "searchOpt");
            options.chxName.Text = CyraVex.Resources.Text.GetLocal(local, "search1");
            options.chxData.Text = CyraVex.Resources.Text.GetLocal(local, "search2");
            options.chxCode.Text = CyraVex.Resources.Text.GetLocal(local, "search3");
            options.chxDescription.Text = CyraVex.Resources.Text.GetLocal(local, "search5");
            options.chxCurrentSpace.Text = CyraVex.Resources.Text.GetLocal(local, "search4");
            options.chxName.CheckedChanged += checkedChanged;
            options.chxData.CheckedChanged += checkedChanged;
            options.chxCode.CheckedChanged += checkedChanged;
            options.chxDescription.CheckedChanged += checkedChanged;
            options.chxCurrentSpace.CheckedChanged += checkedChanged;
            this.Controls.AddRange(new Control[] { lblToFind, fitCount, findText, options, lstField });

            // Fills the list once with the restored search text; later refills come from
            // ChangeSearch.
            FillFields();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
                this.Close();
            if (keyData==Keys.Return)
                LstField_ItemDoubleClick(null, null);
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Opens the property editor for the current row and closes this dialog. Fields go to
        /// Property(field). A measure space whose code matched (flag 4) runs the active space
        /// control's loaded-rows filter handler, and any other measure space goes to Property with
        /// its Id.
        /// </summary>
        private void LstField_ItemDoubleClick(object sender, TreeItem item)
        {
            if (layout != null)
            {
                TreeElement current = lstField.CurrentNode as TreeElement;
                if (current != null)
                {
                    ExternalField field = current.Link as ExternalField;
                    // The layout is kept in a local because Dispose sets this.layout to null on
                    // the next line.
                    ExternalDataSpaceLayout mylayout = layout;
                    this.Dispose();
                    if (field != null)
                    {
                        mylayout.Property(field);
                    }
                    else
                    {
                        if ((current.Flags & 4) == 0)
                        {
                            mylayout.Property(current.Link.Id);
                        }
                        else
                        {
                            ExternalDataSpaceControl spaceControl = mylayout.ActiveSpace as ExternalDataSpaceControl;
                            if (spaceControl != null)
                                spaceControl.menuFilterLoadedRowstem_Click(null, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the layout in step with the list: each new current row scrolls the layout to that
        /// element's Id.
        /// </summary>
        private void LstField_AfterSelectCurrent()
        {
            if (layout != null)
            {   // Go to the current element
                TreeElement current = lstField.CurrentNode as TreeElement;
                if (current != null)
                    layout.GoToElement(current.Link.Id);
            }
        }

        private bool LstField_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
        {   // Draw current element
            TreeElement element = item as TreeElement;
            if (element == null)
            {
                return true;
            }
            // Row background: orange when selected and the list has focus, light gray when
            // selected without focus, otherwise white.
            graphics.FillRectangle(item.Selected ? lstField.Focused ? Brushes.Orange : Brushes.Gainsboro : Brushes.White, X + 35, Y, Width, 37);
            ExternalField field = element.Link as ExternalField;
            if (field != null)
            {
                // The field type picks the icon; dimension conversion overrides it with 3 or 4,
                // and a linking field (FIELD bit) overrides both with 24 for arrays or 23
                // otherwise.
                int imageIndex = (int)field.Type;
                if (field.ConvertToDimension >= 0)
                    imageIndex = (field.ConvertToDimension == 0) ? 3 : 4;
                bool link = (field.Settings & (int)ExternalField.FieldSettings.FIELD) != 0;
                if (link)
                    imageIndex = (((field.Settings & (int)ExternalField.FieldSettings.ARRAY) != 0) ? 24 : 23);
                graphics.DrawImage(ExpandComboBox.GetImage(imageIndex), X + 6, Y + 2, 28, 28);
                // Name colour: navy for linking fields, forest green when there is no column name,
                // dark olive when a formula is set, black otherwise.
                graphics.DrawString(field.ToString(), boldFont, link ? Brushes.Navy : field.ColumnName == null ? Brushes.ForestGreen : field.Formula != null ? Brushes.DarkOliveGreen : Brushes.Black, X + 28 + 8, Y + 1);
            }
            else  // Draw the measure space
            {
                graphics.DrawImage(ExpandComboBox.GetImage(14), X + 6, Y + 2, 28, 28);
                graphics.DrawString(element.Link.ToString(), boldFont, Brushes.Black, X + 28 + 8, Y + 1);
            }
            graphics.DrawString(spaceNames[element.Space], Font, Brushes.RoyalBlue, X + 28 + 8, Y + 18);
            // Counts the set bits in Flags to centre the stack of match icons in the 32-pixel row.
            int bitcount = 0;
            for (int i = element.Flags; i>0; i>>=1)
                bitcount+=i&1;
            if (bitcount > 0)
            {
                // Each icon takes 8 pixels, so the start is 17 - 4 × count. With two matches it
                // starts at 9, and the icons land at 9 and 17. A row with only 0x400 counts one
                // bit, but none of the four tested bits is set, so no icon is drawn.
                bitcount = 17 - bitcount * 4;
                for (int i = 0, flags = 1; i < 4; i++)
                {
                    if ((element.Flags & flags) > 0)
                    {
                        graphics.DrawImageUnscaled(shortFlags[i], 2, Y + bitcount);
                        bitcount += 8;
                    }
                    flags <<= 1;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the result list for the current text and options and keeps the previously
        /// selected element selected if it still matches; otherwise the first row becomes current.
        /// </summary>
        private void ChangeSearch(object sender, EventArgs e)
        {   // Searching Again
            toFind = findText.Text;
            // Code highlighting in expression tooltips is fed the search text only while the code
            // option is on.
            ToolTipExpression.SetFind((searchFlag & 4) > 0 ? toFind : null);
            // The element is captured before FillFields, because FillFields clears CurrentNode and
            // replaces every row object.
            var currentElement = lstField.CurrentNode == null ? null : ((lstField.CurrentNode as TreeElement).Link);

            FillFields();

            for (TreeItem i = lstField.Root.Child; i != null; i = i.NextNode)
                if (currentElement == (i as TreeElement).Link)
                {
                    lstField.CurrentNode = i;
                    break;
                }
            if (lstField.CurrentNode==null)
                lstField.CurrentNode = lstField.Root.Child;
            lstField.Refresh();
        }

        /// <summary>
        /// Adds a row for each field in the collection that matches the text under the enabled
        /// options, then descends into its sub-fields with the same space index. The descent
        /// happens whether or not the parent field matched, so nested hits are found below
        /// unmatched parents. All matching is case-insensitive substring search.
        /// </summary>
        private void RecursiveFindFields(ExternalFieldCollection fields, string toFind, int space)
        {
            if (fields == null)
                return;
            bool hasSearch = !String.IsNullOrEmpty(toFind);
            foreach (ExternalField field in fields)
            {
                int flags = 0;
                if (hasSearch)
                {
                    if ((searchFlag & 1) > 0)
                        flags |= (!String.IsNullOrEmpty(field.Name) && field.Name.IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 1 : 0);
                    if ((searchFlag & 2) > 0)
                        flags |=(!String.IsNullOrEmpty(field.ColumnName) && field.ColumnName.IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 2 : 0);
                    if ((searchFlag & 4) > 0)
                    {
                        // Formula, init and final blocks are turned back into text through the
                        // calculation model. Any hit in the three sets the same single flag 4.
                        flags |= (layout.CalculationInfoModel.DecompileToString(field.Formula).IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                        flags |= (layout.CalculationInfoModel.DecompileToString(field.InitBlock).IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                        flags |= (layout.CalculationInfoModel.DecompileToString(field.FinalBlock).IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                    }
                    if ((searchFlag & 16) > 0)
                        flags |= (String.IsNullOrEmpty(field.Specification) ? 0 : (field.Specification.IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 8 : 0));
                }
                else
                    flags = 0x400;
                if (flags > 0)
                    lstField.Root.Add(new TreeElement(field, space, flags ));
                if (field.Fields != null)
                    RecursiveFindFields(field.Fields, toFind, space);
            }
        }

        /// <summary>
        /// Adds the measure space itself when its name or its init, filter or final code block
        /// matches. Data and description options do not apply to measure spaces.
        /// </summary>
        private void FindMeasure(ExternalMeasureSpace measure, string toFind, int space)
        {
            int flags = 0;
            if (!String.IsNullOrEmpty(toFind))
            {
                if ((searchFlag & 1) > 0)
                    flags |= (!String.IsNullOrEmpty(measure.Name) && measure.Name.IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 1 : 0); 
                if ((searchFlag & 4) > 0)
                {
                    flags |= (layout.CalculationInfoModel.DecompileToString(measure.InitBlock).IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                    flags |= (layout.CalculationInfoModel.DecompileToString(measure.FilterBlock).IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                    flags |= (layout.CalculationInfoModel.DecompileToString(measure.FinalBlock).IndexOf(toFind, StringComparison.OrdinalIgnoreCase) >= 0 ? 4 : 0);
                }
            }
            else
                flags = 0x400;
            if (flags > 0)
                lstField.Root.Add(new TreeElement(measure, space, flags));
        }

        /// <summary>
        /// Sorts rows alphabetically by the linked element's text. Equal names are ordered by
        /// measure space index, so same-named items from earlier spaces come first.
        /// </summary>
        public int Compare(object a, object b)
        {   // Alphabetical order
            TreeElement ea = a as TreeElement;
            TreeElement eb = b as TreeElement;
            int v = ea.Link.ToString().CompareTo(eb.Link.ToString());
            return (v == 0 ? ea.Space - eb.Space : v);
        }

        /// <summary>
        /// Clears the list and rebuilds it from every measure space of the layout's document. When
        /// the current-space option is on and an active space control exists, fields come only from
        /// that space, but every measure space is still tested by FindMeasure. The space index
        /// advances for every space, so spaceNames stays aligned with TreeElement.Space.
        /// </summary>
        private void FillFields()
        {
            lstField.CurrentNode = null;
            lstField.Root.Clear();
            spaceNames = new List<string>();
            CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace doc = layout.Document;
            if (doc == null)
                return;
            ExternalDataSpaceControl activeSpace = layout.ActiveSpace as ExternalDataSpaceControl;
            ExternalMeasureSpace filterByThisSpace = ((searchFlag & 8) > 0 && activeSpace != null) ? activeSpace.Space : null;
            int spaceIndex = 0;

            foreach (ExternalMeasureSpace measure in doc.Spaces)
            {   // Fields only from the active measure space when that option is set
                if (filterByThisSpace == null || measure == filterByThisSpace)
                    RecursiveFindFields(measure.Fields, findText.Text, spaceIndex);
                FindMeasure(measure, findText.Text, spaceIndex);
                spaceNames.Add(measure.Name);
                spaceIndex++;
            }
            lstField.Root.BinarySort(this);
            // Shows the number of rows found, for example "(12)".
            fitCount.Text = String.Format("({0})", lstField.Root.Count);
        }

        /// <summary>
        /// The dialog closes itself whenever it loses activation. Its bounds are saved first so
        /// ExecuteFind can reopen it in the same place.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {   // Save position and size of Find GUI Element
            xPos = this.Left;
            yPos = this.Top;
            xSize = this.Width;
            ySize = this.Height;
            base.OnDeactivate(e);
            this.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                findText.TextChanged -= ChangeSearch;
                lstField.DrawItem -= LstField_DrawItem;
                this.layout = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A collapsible options panel: a clickable caption above five option check boxes.
        /// Collapsed, it is LABEL_HEIGHT tall and only the caption shows; expanded, it grows by
        /// CTRL_HEIGHT and the list below it moves down and shrinks by the same amount.
        /// </summary>
        private class ExpandLabel : Control
        {
            private const int LABEL_HEIGHT = 14;
            private const int CTRL_HEIGHT = 102;
            internal Label lblOption;
            internal CheckBox chxName;
            internal CheckBox chxData;
            internal CheckBox chxCode;
            internal CheckBox chxDescription;
            internal CheckBox chxCurrentSpace;
            private Control nextControl;

            /// <summary>
            /// Each check box's Tag holds its bit in searchFlag, which checkedChanged adds or
            /// removes; the initial checked states are read from flags.
            /// </summary>
            internal ExpandLabel(Control nextControl, int flags)
            {
                this.TabStop = false;
                this.nextControl = nextControl;
                lblOption = new Label()
                {
                    ForeColor = Color.RoyalBlue,
                    TextAlign = ContentAlignment.TopRight,
                    Anchor = AnchorStyles.Top | AnchorStyles.Right,
                    Cursor=Cursors.Hand
                };
                lblOption.SetBounds(this.Width - 100, 0, 100, LABEL_HEIGHT);
                lblOption.Click += lblOption_Click;
                chxName = new CheckBox() { Checked = (flags & 1) > 0, Tag=1 };
                chxName.SetBounds(7, LABEL_HEIGHT, 280, 18);
                chxData = new CheckBox() { Checked = (flags & 2) > 0, Tag = 2 };
                chxData.SetBounds(7, 35, 280, 18);
                chxCode = new CheckBox() { Checked = (flags & 4) > 0, Tag = 4 };
                chxCode.SetBounds(7, 55, 280, 18);
                chxDescription = new CheckBox() { Checked = (flags & 16) > 0, Tag =16 };
                chxDescription.SetBounds(7, 75, 280, 18);
                chxCurrentSpace= new CheckBox() {Checked=(flags&8)>0, Tag=8};
                chxCurrentSpace.SetBounds(7, 95, 280, 18);
                
                this.Controls.Add(lblOption);
                this.Controls.Add(chxName);
                this.Controls.Add(chxData);
                this.Controls.Add(chxCode);
                this.Controls.Add(chxDescription);
                this.Controls.Add(chxCurrentSpace);
            }

            /// <summary>
            /// While collapsed, the check boxes are hidden, so tabbing into the panel passes focus
            /// straight on to the list.
            /// </summary>
            protected override void OnEnter(EventArgs e)
            {
                if (this.Height <= LABEL_HEIGHT)
                    nextControl.Focus();
                else
                    base.OnEnter(e);
            }

            /// <summary>
            /// Toggles between collapsed and expanded. Layout is suspended on the parent so the
            /// list move and the panel resize are applied together.
            /// </summary>
            private void lblOption_Click(object sender, EventArgs e)
            {
                Control parent = this.Parent;
                parent.SuspendLayout();
                if (this.Height <= LABEL_HEIGHT)
                {
                    if (nextControl != null)
                        nextControl.SetBounds(0, 86 + CTRL_HEIGHT, 0, nextControl.Height - CTRL_HEIGHT, BoundsSpecified.Y | BoundsSpecified.Height);
                    this.Height = LABEL_HEIGHT + CTRL_HEIGHT;
                }
                else
                {
                    if (nextControl != null)
                        nextControl.SetBounds(0, 86, 0, nextControl.Height + CTRL_HEIGHT, BoundsSpecified.Y | BoundsSpecified.Height);
                    this.Height = LABEL_HEIGHT;
                }
                parent.ResumeLayout();
            }
        }

        /// <summary>
        /// Opens a new, non-modal Find dialog for the layout with the saved bounds. On the first
        /// use it places the dialog at the layout's top, with its right edge at the layout's right
        /// edge, using the layout's PointToScreen.
        /// </summary>
        internal static void ExecuteFind(ExternalDataSpaceLayout layout)
        {   // Show find form
            // Moves focus within the layout before the dialog opens.
            layout.SelectNextControl(layout, true, true, true, false);
            if (xPos < 0)
            {
                Point p = layout.PointToScreen(new Point(layout.Right - xSize, layout.Top));
                xPos = p.X;
                yPos = p.Y;
            }
            FindDialog find = new FindDialog(layout);
            find.SetBounds(xPos, yPos, xSize, ySize);
            find.Show();
        }
        /// <summary>
        /// Updates the shared option bits from the toggled check box's Tag and runs the search
        /// again.
        /// </summary>
        void checkedChanged(object sender, EventArgs e)
        {   // Search by parameter checkboxes
            CheckBox chb = sender as CheckBox;
            if (chb.Checked)
                searchFlag |= (int)chb.Tag;
            else
                searchFlag ^= (int)chb.Tag;
            ChangeSearch(null, null);
        }
    }
}
