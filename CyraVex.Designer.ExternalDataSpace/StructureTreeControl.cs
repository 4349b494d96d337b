/*
 * A tree control lists the measure and dimension spaces of an external data space, one 32-pixel
 * row per element, and draws each row itself. A row shows an icon, the element's name and its
 * first source, and measures also get small status icons. Selecting a row, double-clicking it,
 * pressing Enter and the context menu's edit and delete items all pass an element id to the host
 * through the three events. The filter and duplicate items call the ExternalDataSpaceBox two
 * parents up. Localize fills the menu texts and source-type labels by fixed menu item index, so
 * the item order built in the constructor must stay as it is.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Controls.Grid;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Resources;
using DalnoVo.Controls;

namespace CyraVex.Designer.ExternalDataSpace
{
    internal class StructureTreeControl : TreeControl, ILocalizable
    {
        #region Constants
        /// <summary>
        /// Holds one localized label per source type, loaded from resource keys SType0 to SType9
        /// and indexed by the integer value of ExternalSource.Type when a row is drawn.
        /// </summary>
        private string[] typeLang = new string[10];
        #endregion

        #region Events
        /// <summary>
        /// Every handler receives a plain element id. For a measure that has sources, the id sent
        /// is usually its first source's id, not the measure's own id.
        /// </summary>
        internal delegate void ElementActionDelegate(int elementId);

        internal event ElementActionDelegate GoToElement;
        internal event ElementActionDelegate RemoveElement;
        internal event ElementActionDelegate PropertyElement;

        #endregion

        /// <summary>
        /// Used for rows that are not measures, and for measures whose index from the settings bits
        /// falls outside basicImage.
        /// </summary>
        internal Image DefaultImage;
        /// <summary>
        /// Bit 0 decides whether the filter menu item is shown when the menu opens. No other bit is
        /// read here.
        /// </summary>
        internal int ExtraFlag;

        private ContextMenuStrip contextMenu;
        private Font boldFont;
        /// <summary>
        /// Order matters: indexes 0 to 2 are the small input, output and filter marks, and 3 to 6
        /// are the large row icons chosen from a measure's settings.
        /// </summary>
        private static Image[] basicImage;

        static StructureTreeControl()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();

            basicImage = new Image[]
                             {
                                 Graphic.GetLocalImage(myAssembly, "InputMini.png"),
                                 Graphic.GetLocalImage(myAssembly, "OutputMini.png"),
                                 Graphic.GetLocalImage(myAssembly, "ETLFilter.png"),
                                 Graphic.GetLocalImage(myAssembly, "spaceNS.png"),
                                 Graphic.GetLocalImage(myAssembly, "spaceNM.png"),
                                 Graphic.GetLocalImage(myAssembly, "spaceS.png"),
                                 Graphic.GetLocalImage(myAssembly, "spaceM.png")
                             };
        }

        public StructureTreeControl()
        {
            // A row is 32 pixels so it can hold the 30-pixel icon and two text lines, drawn at Y+2
            // and Y+17.
            RowSize = 32;
            Indent = 5;

            LinePen = Pens.Transparent;

            // Drag and drop stays inside this tree, and cross drops are turned off.
            AllowDrop = true;
            InternalDragDrop = true;
            AllowInternalCrossDrop = false;

            DragDropTopCombineSize = 17;
            DragDropBottomCombineSize = 17;

            InactiveBackBrush = Brushes.White;
            boldFont = new Font("Tahoma", 10, FontStyle.Bold);

            DrawItem += StructureTreeControl_DrawItem;
            AfterSelectCurrent += StructureTreeControl_AfterSelectCurrent;
            ItemDoubleClick += StructureTreeControl_ItemDoubleClick;

            // Создание меню
            contextMenu = new ContextMenuStrip();
            // The menu items get their texts from Localize by index: 0 is edit, 1 is filter, 3 is
            // delete, 5 is duplicate, and 2 and 4 are separators.
            contextMenu.Opening += contextMenu_Opening;

            // Добавление элементов контекстного меню
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "property.png");
            item.Font = new Font(Font, FontStyle.Bold);
            item.Click += property_Click;
            contextMenu.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ETLFilter.png");
            item.Click += itemFilter_Click;
            contextMenu.Items.Add(item);

            contextMenu.Items.Add(new ToolStripSeparator());

            item = new ToolStripMenuItem();
            item.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "delete.png");
            item.Click += delete_Click;
            item.ShortcutKeys = Keys.Delete;
            contextMenu.Items.Add(item);

            contextMenu.Items.Add(new ToolStripSeparator());

            item = new ToolStripMenuItem();
            item.Click += duplicate_Click;
            contextMenu.Items.Add(item);

            ContextMenuStrip = contextMenu;

            // This must run after the menu is built, because Localize writes into the menu items
            // by index.
            Localize();
        }

        /// <summary>
        /// The cast assumes this control sits two levels below an ExternalDataSpaceBox.
        /// </summary>
        private void duplicate_Click(object sender, System.EventArgs e)
        {
            ((ExternalDataSpaceBox)Parent.Parent).Duplicate();
        }

        private void itemFilter_Click(object sender, System.EventArgs e)
        {
            ((ExternalDataSpaceBox)Parent.Parent).FilterSpace();
        }

        private void StructureTreeControl_AfterSelectCurrent()
        {
            if (CurrentNode != null && GoToElement != null)
            {
                TreeElement treeElement = CurrentNode as TreeElement;
                // A measure is reached by its first source's row; one with no sources by its own id.
                if (treeElement != null)
                    GoToElement(treeElement.Link is ExternalMeasureSpace && ((ExternalMeasureSpace) treeElement.Link).Sources.Count > 0 ? ((ExternalMeasureSpace) treeElement.Link).Sources[0].Id : treeElement.Link.Id);
            }
        }

        /// <summary>
        /// If another control has focus when the mouse goes down, the current node is cleared
        /// before the base class handles the click, so the click starts from no selection.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused)
            {
                CurrentNode = null;
            }

            base.OnMouseDown(e);
        }

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The cursor position is turned into client coordinates so the same hit test as rows
            // can be used.
            Point point = PointToClient(Cursor.Position);
            // В случае, если открытие контекстного меню произошло не на элементе,
            // то полностью запрещаем отображение контекстного меню.
            e.Cancel = GetItem(point.X, point.Y) == null;

            // Bit 0 of ExtraFlag is checked each time the menu opens, so changes to it take effect
            // without rebuilding the menu.
            contextMenu.Items[1].Visible = (ExtraFlag & 1) != 0;
        }

        protected override void Dispose(bool disposing)
        {
            // The tree nodes are cleared and every handler added in the constructor is removed
            // before the menu and the base control are disposed.
            Root.Clear(true);
            DrawItem -= StructureTreeControl_DrawItem;
            AfterSelectCurrent -= StructureTreeControl_AfterSelectCurrent;
            ItemDoubleClick -= StructureTreeControl_ItemDoubleClick;
            contextMenu.Opening -= contextMenu_Opening;

            contextMenu.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Double-click and Enter also call this with null arguments; sender and e are never read.
        /// Measures report their first source's id, and other elements report their own id.
        /// </summary>
        private void property_Click(object sender, System.EventArgs e)
        {
            if (CurrentNode != null && PropertyElement != null)
            {
                TreeElement treeElement = CurrentNode as TreeElement;
                if (treeElement != null)
                    PropertyElement(treeElement.Link is ExternalMeasureSpace ? ((ExternalMeasureSpace)treeElement.Link).Sources[0].Id : treeElement.Link.Id);
            }
        }

        /// <summary>
        /// Delete always sends the element's own id, even for a measure.
        /// </summary>
        private void delete_Click(object sender, System.EventArgs e)
        {
            if (CurrentNode != null && RemoveElement != null)
            {
                TreeElement treeElement = CurrentNode as TreeElement;
                if (treeElement != null)
                    RemoveElement(treeElement.Link.Id);
            }
        }

        private void StructureTreeControl_ItemDoubleClick(object sender, TreeItem item)
        {
            property_Click(null, null);
        }

        /// <summary>
        /// Draws the whole row: a selection fill only while focused, the main icon, the bold name
        /// and status icons, then a grey line naming the source type and the source.
        /// </summary>
        private bool StructureTreeControl_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
        {
            if (Focused && item.Selected)
            {
                graphics.FillRectangle(Brushes.LightSteelBlue, X, Y, Width - X, RowSize);
            }

            Image img = DefaultImage;
            TreeElement te = item as TreeElement;
            if (te != null)
            {
                ExternalSource extSrc = null;

                ExternalMeasureSpace mSpace = te.Link as ExternalMeasureSpace;
                if (mSpace != null)
                {
                    extSrc = mSpace.Sources.Count > 0 ? mSpace.Sources[0] : null;
                    // Bits 11 and 12 of Settings choose the icon. For example, Settings 0x1000
                    // shifted right by 11 gives 2, which gives index 6.
                    int btype = (mSpace.Settings >> 11) & 3;
                    // With btype 0 the index is 3 or 4 by IsMultiRow; with btype 1..3 it is 5..7,
                    // so btype 3 gives 7, which is past the seven-entry basicImage array and falls
                    // back to DefaultImage.
                    int rowIndex = btype == 0 ? (mSpace.IsMultiRow ? 4 : 3) : 4 + btype;
                    img = rowIndex < basicImage.Length ? basicImage[rowIndex] : DefaultImage;
                    graphics.DrawString(mSpace.Name, boldFont, Brushes.Black, X + 32, Y + 2, StringFormat.GenericTypographic);

                    // The status icons start after the name. Each draw adds 16 before placing its
                    // icon. For example, with a name 60 wide and X at 5, offs is 83 and the first
                    // icon lands at 99, the next at 115.
                    int offs = (int)graphics.MeasureString(mSpace.Name, boldFont, new PointF(0, 0), StringFormat.GenericTypographic).Width + X + 18;
                    // Если есть хотя бы один блок
                    if (mSpace.InitBlock != null || mSpace.PredicateBlock != null || mSpace.FinalBlock != null)
                    {
                        graphics.DrawImage(basicImage[2], new Rectangle(offs += 16, Y + 2, 16, 16));
                    }
                    // The input mark appears only when there is no source or the source is
                    // internal, and bit 0 of Settings is clear.
                    int imgIndex = (extSrc == null || extSrc.Type == ExternalSource.SourceType.Internal)
                                       ? (mSpace.Settings & 1) == 0 ? 0 : -1
                                       : -1;
                    if (imgIndex >= 0)
                    {
                        graphics.DrawImage(basicImage[imgIndex], new Rectangle(offs += 16, Y + 2, 16, 16));
                    }
                    // Если установлен сложный объединитель
                    if ((mSpace.Settings & 2) != 0)
                    {
                        graphics.DrawImage(basicImage[1], new Rectangle(offs += 16, Y + 2, 16, 16));
                    }
                }
                else
                {
                    ExternalDimensionSpace dSpace = te.Link as ExternalDimensionSpace;
                    if (dSpace != null)
                    {
                        graphics.DrawString(dSpace.Name, boldFont, Brushes.Black, X + 32, Y + 2);
                        extSrc = dSpace.Sources[0];
                    }
                }

                // The main icon is drawn last, scaled to 30 by 30 at the row's left edge.
                graphics.DrawImage(img, X, Y, 30, 30);

                // The source text is the localized type label followed by the source's string
                // form. Rows whose element is neither a measure nor a dimension get no source
                // line.
                if (extSrc != null)
                    graphics.DrawString(typeLang[(int)extSrc.Type] + extSrc, Font, Brushes.DimGray, X + 32, Y + 17);
            }

            return true;
        }

        #region ILocalizable Members

        public void Localize()
        {
            contextMenu.Items[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "EditItem");
            contextMenu.Items[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "filterMenuItem");
            contextMenu.Items[3].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RemoveItem");
            contextMenu.Items[5].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "MenuDuplicate");

            // All ten labels are reloaded, so changing the language only needs another Localize
            // call.
            for (int i = 0; i < typeLang.Length; i++)
                typeLang[i] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SType" + i);
        }

        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter opens the element's properties and then still passes the key on to the base
            // class.
            if (e.KeyCode == Keys.Enter)
                property_Click(null, null);
            base.OnKeyDown(e);
        }
    }
}
