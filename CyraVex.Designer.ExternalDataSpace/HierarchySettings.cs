/*
 * Provides a modal dialog for assigning input or output hierarchy links between measures. Show
 * copies the qualifying top-level measures into a flat tree and lets Validate nest each copy under
 * the measure whose id matches its hierarchy value. After that, the user re-parents rows by drag
 * and drop and can edit a measure's first source in a property grid. Only on OK are the copies'
 * HierarchyIn and HierarchyOut written back to the original items. Grid edits make Show return Yes
 * whatever the dialog result. MeasureSettingsHeader is a separate control that paints a column
 * header row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CyraVex.Designer.Controls.Property;
using DalnoVo.Controls;

namespace CyraVex.Designer.ExternalDataSpace
{
    class HierarchySettings : Form
    {
        TreeControl treeMeasures;
        SimplePropertyGrid propertyGrid;
        PropertyGridSource pgSource;
        DalnoVo.Controls.Splitter spliter;
        /// <summary>
        /// Badge images drawn at the left of each row, picked from the mode computed in
        /// treeMeasures_DrawItem.
        /// </summary>
        Image cardN, cardS, cardM, cardH;
        Font boldFont;

        /// <summary>
        /// Localized labels "Type0" to "Type9", indexed by the integer value of a measure's first
        /// source type when a row has no message.
        /// </summary>
        string[] typeLang = new string[10];
        /// <summary>
        /// Selects whether HierarchyIn or HierarchyOut is read, written and checked everywhere in
        /// the dialog.
        /// </summary>
        bool inputMode;

        bool propertyEnforcedChanges = false ; // set when a value is changed via the property grid

        public HierarchySettings(bool inputMode, Rectangle rect)
        {
            this.inputMode = inputMode;
            System.Reflection.Assembly AS = System.Reflection.Assembly.GetExecutingAssembly();

            ShowIcon = false;
            MinimizeBox = false;
            Text = inputMode ? Resources.Text.GetLocal(AS, "InputHiera") : Resources.Text.GetLocal(AS, "OutputHiera");
            MinimumSize = new Size(360, 300);
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(700, 460);
            // The form is first placed against the right edge of the given rectangle. If it would
            // spill past the working area's right side, it falls back to half of the working
            // area's size minus the form's size.
            int X = rect.Right;
            int Y = rect.Top;
            SetBounds(X, Y, 0, 0, BoundsSpecified.Location);
            Rectangle wa = Screen.GetWorkingArea(rect.Location);
            if (wa.Right < X + Width)
                SetBounds((wa.Width - Width) / 2, (wa.Height - Height) / 2, 0, 0, BoundsSpecified.Location);

            cardN = CyraVex.Resources.Graphic.GetLocalImage(AS, "spaceN.png");
            cardS = CyraVex.Resources.Graphic.GetLocalImage(AS, "spaceS.png");
            cardM = CyraVex.Resources.Graphic.GetLocalImage(AS, "spaceM.png");
            cardH = CyraVex.Resources.Graphic.GetLocalImage(AS, "spaceHS.png");

            boldFont = new Font(Font.Name, 10, FontStyle.Bold);

            for (int i = 0; i < typeLang.Length; i++)
                typeLang[i] = Resources.Text.GetLocal(AS, "Type"+i);

            treeMeasures = new TreeControl();
            treeMeasures.ShowRoot = false;
            treeMeasures.InlineOffset = -20;
            treeMeasures.BorderColor = Color.Gray;
            treeMeasures.SelectedBackBrush = inputMode ? Brushes.YellowGreen : Brushes.Violet;
            treeMeasures.Dock = DockStyle.Fill;
            treeMeasures.AllowDrop = true;
            treeMeasures.InternalDragDrop = true;
            treeMeasures.AllowInternalCrossDrop = false;
            treeMeasures.DragDropBackBrush = new SolidBrush(Color.FromArgb(200, Color.Orange));
            treeMeasures.DragDropTopCombineSize = 8;
            treeMeasures.DragDropBottomCombineSize = 8;
            treeMeasures.RowSize = 32;
            treeMeasures.Indent = 26;
            treeMeasures.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(treeMeasures_AfterSelectCurrent);
            treeMeasures.DragDrop += new DragEventHandler(treeMeasures_DragDrop);
            treeMeasures.DrawItem += new TreeControl.TreeItemDrawDelegate(treeMeasures_DrawItem);
            Controls.Add(treeMeasures);

            // Docking is laid out from the last-added control backwards, so the grid takes the
            // right edge first, the splitter sits to its left, and the tree fills the rest.
            spliter = new DalnoVo.Controls.Splitter();
            spliter.Dock = DockStyle.Right;

            propertyGrid = new SimplePropertyGrid();
            propertyGrid.SetBounds(200, 0, 260, 100);
            propertyGrid.Dock = DockStyle.Right;
            propertyGrid.SelectedObject = pgSource = new PropertyGridSource();
            propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);

            Controls.Add(spliter);
            Controls.Add(propertyGrid);

            // Added last, so it docks first and spans the full width along the bottom.
            Control pagrigBack = new Control();
            pagrigBack.Dock = DockStyle.Bottom;
            pagrigBack.SetBounds(0, 200, 380, 44);

            Button bOk = new Button();
            bOk.Anchor = AnchorStyles.Right;
            bOk.DialogResult = DialogResult.OK;
            bOk.SetBounds(160, 10, 96, 27);
            bOk.Text = Resources.Text.GetLocal(AS, "OK");
            pagrigBack.Controls.Add(bOk);

            Button bCancel = new Button();
            bCancel.Anchor = AnchorStyles.Right;
            // The visible cancel button yields Abort, while Escape goes through the hidden
            // CancelButton and yields Cancel; Show treats both alike because only OK copies values
            // back.
            bCancel.DialogResult = DialogResult.Abort ;
            bCancel.SetBounds(260, 10, 94, 27);
            bCancel.Text = Resources.Text.GetLocal(AS, "Cancel");
            pagrigBack.Controls.Add(bCancel);

            Controls.Add(pagrigBack);

            
            AcceptButton = bOk ;
            CancelButton = new Button() { DialogResult = DialogResult.Cancel, Parent = this };
        }

        /// <summary>
        /// Shows dialoge iwth tree of measures to assign input and output hierarchy
        /// </summary>
        /// <param name="root">root item of tree with measures</param>
        /// <param name="input">input or output hierarchy mode</param>
        internal static DialogResult Show(TreeItem root, bool input, Rectangle rect)
        {
            // measures and copiesMeasures stay parallel: index i of one is the original of index i
            // of the other, which the write-back after OK relies on.
            HierarchySettings hs = new HierarchySettings(input, rect);
            List<TreeMeasureItem> measures = new List<TreeMeasureItem>();
            List<TreeMeasureItem> copiesMeasures = new List<TreeMeasureItem>();

            TreeMeasureItem tmi = root.Child as TreeMeasureItem;
            while (tmi != null)
            {
                bool condition = false;
                // Input mode lists measures whose first source is Internal and whose Settings bit
                // 0 is clear. Output mode lists those with bit 1 set.
                if (input && tmi.Measure.Sources.Count>0 && tmi.Measure.Sources[0].Type == CyraVex.Document.Template.ExternalDataSpace.ExternalSource.SourceType.Internal && (tmi.Settings & 1) == 0)
                    condition = true;
                if (!input && (tmi.Settings & 2) > 0)
                    condition = true;
                if (condition)
                {
                    TreeMeasureItem c = new TreeMeasureItem(tmi);
                    c.Expanded = true;
                    copiesMeasures.Add(c);
                    measures.Add(tmi);
                    // Copies are added flat at top level first, and nesting is done afterwards by
                    // Validate.
                    hs.treeMeasures.Root.AddLast(c);
                }
                tmi = tmi.NextNode as TreeMeasureItem;
            }

            // Validation runs only after every copy is in the tree, because FindItem searches
            // top-level rows. A parent listed later than its child would not yet be found if
            // validation ran while adding.
            foreach (TreeMeasureItem t in copiesMeasures)
                hs.Validate(t);

            hs.treeMeasures.CurrentNode = hs.treeMeasures.Root.Child;
            hs.treeMeasures.Synchronise();

            DialogResult dr = hs.ShowDialog();

            if (dr == DialogResult.OK)
                for (int i = 0; i < copiesMeasures.Count; i++)
                {
                    measures[i].HierarchyIn = copiesMeasures[i].HierarchyIn;
                    measures[i].HierarchyOut = copiesMeasures[i].HierarchyOut;
                }

            // A property grid edit turns the result into Yes even when the dialog was cancelled,
            // so the caller can tell that source objects were touched.
            dr = hs.propertyEnforcedChanges ? DialogResult.Yes : dr;
            hs.Dispose();
            return dr;
        }


        /// <summary>
        /// Text doubles as the row's message: it is cleared, then set to a localized error when the
        /// hierarchy id matches no listed row or the measure's CheckHierarchy returns null. A zero
        /// id leaves the row with no message and does not move it.
        /// </summary>
        private void Validate(TreeMeasureItem mItem)
        {
            if (mItem == null)
                return;
            int h = inputMode ? mItem.HierarchyIn : mItem.HierarchyOut;
            mItem.Text = null;
            if (h > 0)
            {
                TreeMeasureItem item = FindItem(h);
                if (item != null)
                { if (item != mItem.Parent)
                        item.AddLast(mItem);
                }
                else 
                    mItem.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "HieraErr1");
                
                if (item != null)
                {
                    item.Expanded = true;
                    // In C# >> binds tighter than &, so this reads bits 11 and 12 of Settings. The
                    // hierarchy check is skipped only when that field equals 1.
                    if ((item.Settings>>11 & 3)!=1)
                    {
                        CyraVex.Document.Template.ExternalDataSpace.ExternalMeasureSpace res = mItem.Measure.CheckHierarchy(h);
                        if (res == null)
                            mItem.Text = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "HieraErr2");
                    }
                }
            }
        }

        /// <summary>
        /// Scans only the root's direct children, not nested rows, and returns the first whose
        /// measure id equals the given id, or null.
        /// </summary>
        private TreeMeasureItem FindItem(int hierarchyId)
        {
            for (TreeItem ti = treeMeasures.Root.Child; ti != null; ti = ti.NextSibling)
            {
                TreeMeasureItem item = ti as TreeMeasureItem;
                if (item != null && item.Measure.Id == hierarchyId)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// After an internal drop the current node is the dragged row. Its new parent's measure id
        /// becomes the hierarchy id, or 0 when it was dropped at top level under the root.
        /// </summary>
        void treeMeasures_DragDrop(object sender, DragEventArgs e)
        {
            TreeMeasureItem mi = treeMeasures.CurrentNode as TreeMeasureItem;
            if (mi != null)
            {
                TreeMeasureItem hi = mi.Parent as TreeMeasureItem;
                int id = hi == null ? 0 : hi.Measure.Id;
                if (inputMode) mi.HierarchyIn = id; else mi.HierarchyOut = id;
                Validate(treeMeasures.CurrentNode as TreeMeasureItem);
            }
        }

        /// <summary>
        /// The selection fill runs from the row's X to the form's width so it covers the whole row.
        /// </summary>
        bool treeMeasures_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
        {
            if (item.Selected)
                graphics.FillRectangle(treeMeasures.SelectedBackBrush, X, Y, Width-X, treeMeasures.RowSize);

            TreeMeasureItem mi = item as TreeMeasureItem;
            if (mi != null)
            {
                // error is true when the row carries no message. In that case the name is drawn in
                // black and the source type label goes on the second line. Otherwise the name is
                // drawn in red and the message goes on the second line.
                bool error = string.IsNullOrEmpty(item.Text);
                bool hierLink = !string.IsNullOrEmpty(mi.Measure.TechName) && (inputMode ? mi.HierarchyIn : mi.HierarchyOut) > 0;
                
                // Example: Settings = 0x1000 gives (0x1000 >> 11) & 3 = 2, which draws cardM. A
                // set hierarchy with the matching single-hierarchy contract flag overrides the
                // mode to 4, which draws cardH.
                int mode = mi.Settings >> 11 & 3;
                if ((inputMode ? mi.HierarchyIn : mi.HierarchyOut) > 0)
                { 
                    if (inputMode)
                        mode = CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsSingleHierarchyInput(mi.Measure.ContractFlag) ? 4 : mode;
                    else
                        mode = CyraVex.Document.Template.ExternalDataSpace.ExternalContractFlag.IsSingleHierarchyOutput(mi.Measure.ContractFlag) ? 4 : mode;
                }

                switch (mode)
                {
                    case 1: graphics.DrawImage(cardS, X, Y); break;
                    case 0: graphics.DrawImage(cardN, X, Y); break;
                    case 4: graphics.DrawImage(cardH, X, Y); break;
                    default: graphics.DrawImage(cardM, X, Y); break;
                };
                if (hierLink)
                {
                    // For TechName "a.b.c", si is 3, so "c" is drawn first, then "->a.b", then
                    // "(Name)". With no dot, si is -1 and the whole TechName is drawn with no
                    // arrow part.
                    int si = mi.Measure.TechName.LastIndexOf('.');
                    string str = mi.Measure.TechName.Substring(si + 1);
                    graphics.DrawString(str, boldFont, error ? Brushes.Black : Brushes.Red, X + 32, Y + 2);
                    int offs = X + 36 + (int)graphics.MeasureString(str, boldFont).Width;
                    if (si > 0)
                    {
                        str = "->" + mi.Measure.TechName.Substring(0, si);
                        graphics.DrawString(str, boldFont, error ? Brushes.Gray : Brushes.Red, offs, Y + 2);
                        offs += (int)graphics.MeasureString(str, boldFont).Width + 5;
                    }
                    graphics.DrawString("(" + mi.Measure.Name+")", boldFont, error ? Brushes.Black : Brushes.Red, offs, Y + 2);
                }
                else
                    graphics.DrawString(mi.Measure.Name, boldFont, error ? Brushes.Black : Brushes.Red, X + 32, Y + 2);

                if (error)
                {
                    // A measure with no sources falls back to label index 0.
                    int t = (mi.Measure.Sources == null || mi.Measure.Sources.Count == 0) ? 0 : (int)mi.Measure.Sources[0].Type;
                    graphics.DrawString(typeLang[t], Font, Brushes.DimGray, X + 32, Y + 17);
                }
                else
                    graphics.DrawString(item.Text, Font, Brushes.Red, X + 32, Y + 17);
            }
            return true;
        }

        /// <summary>
        /// Edits go straight into the selected measure's source, so the tree is repainted to show
        /// them, and the flag is recorded for Show's return value.
        /// </summary>
        void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            treeMeasures.Refresh();
            propertyEnforcedChanges = true;
        }

        void treeMeasures_AfterSelectCurrent()
        {
            TreeMeasureItem mi = treeMeasures.CurrentNode as TreeMeasureItem;
            if (mi != null)
            {
                // Listed input measures always have a source, but output measures are listed
                // without that check; one with no sources leaves the grid empty.
                pgSource.SetObject(mi.Measure.Sources.Count > 0 ? mi.Measure.Sources[0] : null);
                propertyGrid.Refresh();
            }

        }

    }

    /// <summary>
    /// Paints a header strip with a top rule, a measure image and column name at the left, and
    /// three images spaced 36 pixels apart ending 12 pixels from the right edge. At width 400 they
    /// are drawn at x 280, 316 and 352. All four images must be assigned before the control paints.
    /// </summary>
    class MeasureSettingsHeader : Control
    {
        internal string ColName;
        internal Image MeasureImg;
        internal Image InputImg;
        internal Image OutputImg;
        internal Image CardinalityImg;

        internal MeasureSettingsHeader()
        {
            BackColor = Color.WhiteSmoke;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawLine(Pens.DimGray, 0, 0, Width, 0);
            e.Graphics.DrawImage(MeasureImg, 0, 0);
            e.Graphics.DrawString(ColName, Font, Brushes.Black, 34, 8);
            e.Graphics.DrawImage(CardinalityImg, Width-108-12, 0);
            e.Graphics.DrawImage(InputImg, Width-72-12, 0);
            e.Graphics.DrawImage(OutputImg, Width-36-12, 0);
        }
    }
}
