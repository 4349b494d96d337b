/*
 * Draws a strip of tabs for a list of TabBarItem objects, wraps them into one or more rows, and
 * handles selection, close buttons, drag reordering, a "+" create button and a drop-down pop-up
 * list of all tabs. Every repaint first runs Calculate, unless Refresh(false) asked to skip it
 * once. Calculate measures each tab, picks which slice of the list fits, and writes each item's
 * Bounds. The style-specific Draw methods then paint from those Bounds. The mouse and drag
 * handlers hit-test the Bounds and the create area left by the last paint, so hit-testing always
 * reflects the last layout drawn. Host code can cancel selecting, closing and dragging through the
 * cancelable event args.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DalnoVo.Controls
{
    /// <summary>
    /// Elemento grafico per la selezione di tab.
    /// </summary>
    public class TabBarControl : Control
    {
        // table size
        private int tabHeight = 24;
        /// <summary>
        /// When true, Calculate lets the tabs wrap into as many rows as MaximumSize.Height allows,
        /// or without limit when MaximumSize is empty. It then resizes the control so its height
        /// covers exactly the rows in use.
        /// </summary>
        private bool autoHeight = false;

        // drag support
        private bool allowDrag = false;
        /// <summary>
        /// Gates three things together: the extra closePadding added to a closeable tab's width,
        /// drawing of its close cross, and closing on mouse up.
        /// </summary>
        private bool allowClose = true;

        // base
        private bool manageEnabled = true;
        /// <summary>
        /// Only when true do a Ctrl-click, a Ctrl-pick in the pop-up or Select(item, true) add to
        /// or toggle the selection. In this mode SelectedItem returns null and SelectedItems
        /// returns the list. Otherwise the reverse holds.
        /// </summary>
        private bool multiSelect = false;
        /// <summary>
        /// List order is the layout order and the index space used by Select(int), drag insertion
        /// and the replacement choice after a close.
        /// </summary>
        private List<TabBarItem> items = new List<TabBarItem>();
        /// <summary>
        /// Decides whether separators, the combo glyph, the drag marker and tab shapes face down or
        /// up. OnDockChanged overwrites it on every dock change.
        /// </summary>
        private TabBarPosition position = TabBarPosition.Top;
        private TabBarStyle style = TabBarStyle.Default;

        // item list
        private Color backColorFrom = Color.FromArgb(244, 244, 244);
        private Color backColorTo = Color.FromArgb(244, 244, 244);
        private Color borderColor = Color.LightGray;
        private Color separatorColor = Color.FromArgb(244, 244, 244);
        private Color dragColor = Color.Black;
        private Color comboColor = Color.LightGray;
        private Color comboHighlightedColor = Color.Gray;

        private Color createHighlightedColor = Color.Black;
        private Color createColor = Color.DimGray;

        /// <summary>
        /// The per-tab colours below are fallbacks. Each Draw method uses the item's own colour
        /// whenever that colour is not Color.Empty, and this value only otherwise.
        /// </summary>
        private Color tabFromColor = Color.Transparent;
        private Color tabToColor = Color.Transparent;
        private Color tabSelectedFromColor = Color.FromArgb(244, 244, 244);
        private Color tabSelectedToColor = Color.White;
        private Color tabBorder = Color.LightGray;
        private Color tabText = Color.Black;
        private Color tabSelectedBorder = Color.LightGray;
        private Color tabSelectedText = Color.Black;
        private Color tabHighlightedBorder = Color.LightGray;
        private Color tabModifiedColor = Color.Red;
        private Color tabCloseColor = Color.LightGray;
        private Color tabCloseHighlightedColor = Color.Gray;

        /// <summary>
        /// Kept free of duplicates by SelectItem. Entry 0 counts as the primary selection for
        /// SelectedItem and for the row swap in Calculate.
        /// </summary>
        private List<TabBarItem> selected = new List<TabBarItem>();
        /// <summary>
        /// One-shot flag. Refresh(false) clears it so the next OnPaint skips Calculate and sets it
        /// back to true, which makes hover repaints reuse the previous Bounds.
        /// </summary>
        private bool calc = true;
        /// <summary>
        /// Base width given to every visible tab before the image, text and close-button widths are
        /// added.
        /// </summary>
        private int tabPadding = 44;
        /// <summary>
        /// Added to x after each tab during layout. With -1 the next tab starts one pixel before
        /// the previous one ends, so adjacent borders share a column. The ModernSecond style uses
        /// -20 so the slanted sides overlap.
        /// </summary>
        private int tabSpacing = -1;

        // private members
        private int dragSensibility = 6;
        /// <summary>
        /// Distance from a tab's right edge to the centre of its close cross. The same amount is
        /// added to a closeable tab's width and subtracted from the control width to get the usable
        /// row width.
        /// </summary>
        private int closePadding = 18;

        /// <summary>
        /// Subtracted from a tab's width when its text is null or empty, so an icon-only tab stays
        /// narrower.
        /// </summary>
        private int emptyPadding = 14;
        /// <summary>
        /// Set only during OnPaint, and only while OnCreateTab has handlers. Until the first such
        /// paint it stays Empty and the mouse handlers ignore it.
        /// </summary>
        private RectangleF areaCreate = RectangleF.Empty;

        /// <summary>
        /// Tab under the mouse while no button is pressed, limited to enabled tabs that are not
        /// selected. OnPaint draws it after the other unselected tabs so its outline is on top.
        /// </summary>
        private TabBarItem highlightItem;
        /// <summary>
        /// Tab whose 12x12 close box was under the pointer, tracked together with
        /// highlightCloseFlag. A mouse down while this is set does not select anything. Mouse up
        /// closes the tab only if the flag is still true.
        /// </summary>
        private TabBarItem highlightClose;
        private bool highlightCloseFlag;
        private bool highlightCreate;
        private bool highlightPopUp;

        /// <summary>
        /// Insertion position shown by the drag marker, from 0 to Items.Count, where Count means
        /// after the last tab. The value -1 means no marker and no valid drop.
        /// </summary>
        private int dragIndex = -1;
        /// <summary>
        /// Tab pressed by the last left mouse down, or null. Drag starts from it, and OnMouseUp and
        /// OnDragDrop reset it.
        /// </summary>
        private TabBarItem dragItem;
        private Point dragPoint = Point.Empty;

        /// <summary>
        /// Created once in the constructor and owned by this control; Dispose releases it.
        /// </summary>
        private TabBarPopUpForm popUp;

        /// <summary>
        /// Gestisce l'altezza in automatico.
        /// </summary>
        public bool AutoHeight
        {
            get { return this.autoHeight; }
            set { this.autoHeight = value; }
        }

        /// <summary>
        /// Altezza dei tab.
        /// </summary>
        public int TabHeight
        {
            get { return this.tabHeight; }
            // The setter only stores the row height. Nothing is resized or repainted until the
            // next Refresh. The constructor sizes the control to one row, and AutoHeight resizes
            // it in Calculate.
            set { this.tabHeight = value; }
        }

        /// <summary>
        /// Drag abilitato.
        /// </summary>
        public bool AllowDrag
        {
            get { return this.allowDrag; }
            set { this.allowDrag = value; }
        }

        /// <summary>
        /// Close abilitato.
        /// </summary>
        public bool AllowClose
        {
            get { return this.allowClose; }
            set { this.allowClose = value; }
        }

        /// <summary>
        /// Gestione automatica degli childs.
        /// </summary>
        public bool ManageEnabled
        {
            get { return this.manageEnabled; }
            set { this.manageEnabled = value; }
        }

        /// <summary>
        /// Selezione multipla.
        /// </summary>
        public bool MultiSelect
        {
            get { return this.multiSelect; }
            set { this.multiSelect = value; }
        }

        /// <summary>
        /// Posizione della tabella.
        /// </summary>
        public TabBarPosition Position
        {
            get { return this.position; }
            // OnDockChanged overwrites this from Dock, so a value set here lasts only until the
            // next dock change.
            set { this.position = value; }
        }

        /// <summary>
        /// Controllo Style dei tabs.
        /// </summary>
        public TabBarStyle Style
        {
            get { return this.style; }
            set
            {
                // Each branch overwrites every colour and spacing field. Colours assigned before
                // Style is set are lost, so set Style first and then any custom colours.
                switch (value)
                {
                    case TabBarStyle.TaskBar:

                        this.backColorFrom = SystemColors.Control;
                        this.backColorTo = SystemColors.Control;
                        this.borderColor = Color.Gray;
                        this.separatorColor = SystemColors.Control;
                        this.dragColor = Color.Black;
                        this.comboColor = Color.Gray;
                        this.comboHighlightedColor = Color.Black;
                        this.createColor = Color.DimGray;
                        this.createHighlightedColor = Color.Black;

                        this.tabFromColor = Color.WhiteSmoke;
                        this.tabToColor = Color.Gainsboro;
                        this.tabSelectedFromColor = Color.Gainsboro;
                        this.tabSelectedToColor = Color.DarkGray;
                        this.tabBorder = Color.DarkGray;
                        this.tabText = Color.Black;
                        this.tabSelectedBorder = Color.DimGray;
                        this.tabSelectedText = Color.Black;
                        this.tabHighlightedBorder = Color.DimGray;
                        this.tabModifiedColor = Color.Red;
                        this.tabCloseColor = Color.DarkGray;
                        this.tabCloseHighlightedColor = Color.DimGray;

                        this.tabPadding = 32;
                        this.tabSpacing = -1;
                        this.closePadding = 12;
                        this.emptyPadding = 22;

                        break;

                    case TabBarStyle.System:

                        this.backColorFrom = SystemColors.Control;
                        this.backColorTo = SystemColors.Control;
                        this.borderColor = Color.Gray;
                        this.separatorColor = SystemColors.Control;
                        this.dragColor = Color.Black;
                        this.comboColor = Color.Gray;
                        this.comboHighlightedColor = Color.Black;
                        this.createColor = Color.DimGray;
                        this.createHighlightedColor = Color.Black;

                        this.tabFromColor = Color.WhiteSmoke;
                        this.tabToColor = Color.Gainsboro;
                        this.tabSelectedFromColor = Color.WhiteSmoke;
                        this.tabSelectedToColor = Color.White;
                        this.tabBorder = Color.DimGray;
                        this.tabText = Color.Black;
                        this.tabSelectedBorder = Color.DimGray;
                        this.tabSelectedText = Color.Black;
                        this.tabHighlightedBorder = Color.DarkGray;
                        this.tabModifiedColor = Color.Red;
                        this.tabCloseColor = Color.LightGray;
                        this.tabCloseHighlightedColor = Color.DimGray;

                        this.tabPadding = 32;
                        this.tabSpacing = -1;
                        this.closePadding = 12;
                        this.emptyPadding = 24;

                        break;

                    default:

                        this.backColorFrom = Color.FromArgb(244, 244, 244);
                        this.backColorTo = Color.FromArgb(244, 244, 244);
                        this.borderColor = Color.LightGray;
                        this.separatorColor = Color.FromArgb(244, 244, 244);
                        this.dragColor = Color.Black;
                        this.comboColor = Color.LightGray;
                        this.comboHighlightedColor = Color.Gray;
                        this.createColor = Color.DimGray;
                        this.createHighlightedColor = Color.Black;

                        this.tabFromColor = Color.FromArgb(244, 244, 244);
                        this.tabToColor = Color.FromArgb(244, 244, 244);
                        this.tabSelectedFromColor = Color.White;
                        this.tabSelectedToColor = Color.FromArgb(244, 244, 244);
                        this.tabBorder = Color.LightGray;
                        this.tabText = Color.Black;
                        this.tabSelectedBorder = Color.LightGray;
                        this.tabSelectedText = Color.Black;
                        this.tabHighlightedBorder = Color.LightGray;
                        this.tabModifiedColor = Color.Red;
                        this.tabCloseColor = Color.LightGray;
                        this.tabCloseHighlightedColor = Color.Gray;

                        // Modern has the same numeric value as Default, so it takes the Default
                        // metrics here. Only ModernSecond reaches the other arm: padding 52,
                        // spacing -20, close padding 24 and empty padding 12.
                        this.tabPadding = (value == TabBarStyle.Default ? 44 : 52);
                        this.tabSpacing = (value == TabBarStyle.Default ? -1 : - 20);
                        this.closePadding = (value == TabBarStyle.Default ? 18 : 24);
                        this.emptyPadding = (value == TabBarStyle.Default ? 14 : 12);

                        break;
                }

                // Only stores the style; the new look appears at the next repaint.
                this.style = value;
            }
        }

        /// <summary>
        /// Item in cui è suddivisa la barra.
        /// </summary>
        public List<TabBarItem> Items
        {
            // Returns the live list, not a copy. Items added here skip Add's selection and
            // repaint. Items removed here are dropped from the selection by the next Calculate,
            // which selects the first item if nothing is left selected.
            get { return this.items; }
        }

        #region Colors

        /// <summary>
        /// [Color.FromArgb(244, 244, 244)] Colore sfondo maggiore per la tabella.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackColorFrom
        {
            // DesignerSerializationVisibility.Hidden keeps the designer from writing this and the
            // other colour properties into generated code. Values set there therefore do not
            // persist, and the Style setter remains the source of the colours.
            get { return this.backColorFrom; }
            set { this.backColorFrom = value; }
        }

        /// <summary>
        /// [Color.FromArgb(244, 244, 244)] Colore sfondo minore per la tabella.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackColorTo
        {
            get { return this.backColorTo; }
            set { this.backColorTo = value; }
        }

        /// <summary>
        /// [Color.LightGray] Colore dell'bordo.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }

        /// <summary>
        /// [Color.FromArgb(244, 244, 244)] Colore del separatore tra raw della tabella.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color SeparatorColor
        {
            get { return this.separatorColor; }
            set { this.separatorColor = value; }
        }

        /// <summary>
        /// [Color.Black] Colore dell'ombra del drag.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color DragColor
        {
            get { return this.dragColor; }
            set { this.dragColor = value; }
        }

        /// <summary>
        /// [Color.LightGray] Colore dell'icona per la combo-box.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ComboColor
        {
            get { return this.comboColor; }
            set { this.comboColor = value; }
        }

        /// <summary>
        /// [Color.Gray] Colore evidenziato dell'icona per la combo-box.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ComboHighlightedColor
        {
            get { return this.comboHighlightedColor; }
            set { this.comboHighlightedColor = value; }
        }

        /// <summary>
        /// [Color.Black] Colore evidenziato dell'icona per la creazione di un nuovo item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color CreateHighlightedColor
        {
            get { return this.createHighlightedColor; }
            set { this.createHighlightedColor = value; }
        }

        /// <summary>
        /// [Color.DimGray] Colore dell'icona per la creazione di un nuovo item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color CreateColor
        {
            get { return this.createColor; }
            set { this.createColor = value; }
        }

        /// <summary>
        /// [Color.Transparent] Colore della tab da (default).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabFromColor
        {
            get { return this.tabFromColor; }
            set { this.tabFromColor = value; }
        }

        /// <summary>
        /// [Color.Transparent] Colore della tab a (default).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabToColor
        {
            get { return this.tabToColor; }
            set { this.tabToColor = value; }
        }

        /// <summary>
        /// [Color.FromArgb(244, 244, 244)] Colore della tab da (selezionata).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabSelectedFromColor
        {
            get { return this.tabSelectedFromColor; }
            set { this.tabSelectedFromColor = value; }
        }

        /// <summary>
        /// [Color.White] Colore della tab a (selezionata).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabSelectedToColor
        {
            get { return this.tabSelectedToColor; }
            set { this.tabSelectedToColor = value; }
        }

        /// <summary>
        /// [Color.LightGray] Colore del border delle tabs (non selezionate).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabBorder
        {
            get { return this.tabBorder; }
            set { this.tabBorder = value; }
        }

        /// <summary>
        /// [Color.Black] Colore del testo delle tabs (non selezionate).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabText
        {
            get { return this.tabText; }
            set { this.tabText = value; }
        }

        /// <summary>
        /// [Color.LightGray] Colore del border della tab (selezionata).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabSelectedBorder
        {
            get { return this.tabSelectedBorder; }
            set { this.tabSelectedBorder = value; }
        }

        /// <summary>
        /// [Color.Black] Colore del testo della tab (selezionata).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabSelectedText
        {
            get { return this.tabSelectedText; }
            set { this.tabSelectedText = value; }
        }

        /// <summary>
        /// [Color.LightGray] Colore del evidenziazione della tab.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabHighlightedBorder
        {
            get { return this.tabHighlightedBorder; }
            set { this.tabHighlightedBorder = value; }
        }

        /// <summary>
        /// [Color.Red] Colore del simbolo di modifica.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabModifiedColor
        {
            get { return this.tabModifiedColor; }
            set { this.tabModifiedColor = value; }
        }

        /// <summary>
        /// [Color.LightGray] Colore del simbolo di chiusura per tab.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabCloseColor
        {
            get { return this.tabCloseColor; }
            set { this.tabCloseColor = value; }
        }

        /// <summary>
        /// [Color.Gray] Colore evidenziato del simbolo di chiusura per tab
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TabCloseHighlightedColor
        {
            get { return this.tabCloseHighlightedColor; }
            set { this.tabCloseHighlightedColor = value; }
        }

        #endregion

        /// <summary>
        /// Item selezionato.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TabBarItem SelectedItem
        {
            // restituisce il primo item selezionato
            get { return (!multiSelect && selected.Count > 0 ? selected[0] : null); }
            // Goes through Select(item), so it replaces the whole selection without raising the
            // selection events. A null value changes nothing, because SelectItem ignores null.
            set
            {
                // imposta l'item attivo
                this.Select(value);
            }
        }

        /// <summary>
        /// Lista di items selezionati.
        /// </summary>
        public ReadOnlyCollection<TabBarItem> SelectedItems
        {
            // restituisce i tab selezionati
            get { return (multiSelect ? new ReadOnlyCollection<TabBarItem>(selected) : null); }
        }

        /// <summary>
        /// TabBarControl Constructor
        /// </summary>
        public TabBarControl()
            : base()
        {
            // The control paints its whole surface itself, with Opaque and AllPaintingInWmPaint
            // skipping the separate background erase. OptimizedDoubleBuffer avoids flicker from
            // the many hover repaints. ResizeRedraw repaints on every size change.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.Selectable |
                ControlStyles.UserMouse |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            this.Dock = DockStyle.Top;
            this.Font = new Font("Tahoma", 8, FontStyle.Regular);
            // Starts one row tall; with AutoHeight, Calculate later adjusts the height to the rows
            // used.
            this.Height = tabHeight;
            this.Width = 100;

            // The pop-up receives this control so it can list the tabs. Picks come back through
            // OnStatementSelected, and the Deactivate and VisibleChanged handlers hide the pop-up
            // and clear the combo highlight.
            this.popUp = new TabBarPopUpForm(this);
            this.popUp.OnStatementSelected += new TabBarPopUpForm.StatementSelected(popUp_OnStatementSelected);
            this.popUp.Deactivate += new EventHandler(popUp_Deactivate);
            this.popUp.VisibleChanged += new EventHandler(popUp_VisibleChanged);
        }

        /// <summary>
        /// Aggiungi un nuovo tab.
        /// </summary>
        /// <param name="item">Nuovo item.</param>
        public void Add(TabBarItem item)
        {
            // Adding a tab also makes it the selected one, which replaces the previous
            // selection.
            if (item != null)
            {
                this.items.Add(item);
                // Select passes notify as false, so adding a tab raises no OnSelectingTab,
                // OnLeavedTab or OnSelectedTab. With MultiSelect on, it still replaces the
                // selection instead of extending it.
                this.Select(item);

                this.Invalidate();
            }
        }

        /// <summary>
        /// Rimuovi un tab.
        /// </summary>
        /// <param name="item">Item da rimuovere.</param>
        public void Remove(TabBarItem item)
        {
            if (item != null)
            {
                // IndexOf finds the first occurrence, so a null item or one not in the list leaves
                // everything unchanged.
                int index = this.items.IndexOf(item);
                if (index != -1)
                {
                    // The replacement prefers the tab just before the removed one, then the tab
                    // that moved into its index, then the first. Example with [A,B,C]: removing A
                    // at 0 selects B, removing C at 2 selects B, removing B at 1 selects A. The
                    // replacement goes through SelectItem with notify true, so a handler can
                    // cancel it. In that case the next Calculate selects the first item.
                    this.items.RemoveAt(index);
                    this.selected.Remove(item);

                    // se non è rimasto attivo nessun item
                    if (this.selected.Count == 0)
                    {
                        // seleziona il tab precedente o successivo (WORKAROUND)
                        if (-1 < index - 1 && index - 1 < this.items.Count)
                            this.SelectItem(this.items[index - 1], false, true);
                        else if (-1 < index && index < this.items.Count)
                            this.SelectItem(this.items[index], false, true);
                        else if (this.items.Count > 0)
                            this.SelectItem(this.items[0], false, true);
                    }

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Seleziona un tab.
        /// </summary>
        /// <param name="index">Indice del tab da selezionare.</param>
        public void Select(int index)
        {
            // Indexes outside 0..Count-1 are ignored without an exception.
            if (-1 < index && index < this.items.Count)
                this.Select(this.items[index]);
        }

        /// <summary>
        /// Seleziona un tab.
        /// </summary>
        /// <param name="item">TabItem da selezionare.</param>
        public void Select(TabBarItem item)
        {
            // Plain selection: replaces the current selection and raises no events.
            this.Select(item, false);
        }

        /// <summary>
        /// Seleziona un tab.
        /// </summary>
        /// <param name="index">Indice del tab da selezionare.</param>
        /// <param name="multi">Seleziona in multi-selezione.</param>
        public void Select(int index, bool multi)
        {
            if (-1 < index && index < this.items.Count)
                this.Select(this.items[index], multi);
        }

        /// <summary>
        /// Seleziona un tab.
        /// </summary>
        /// <param name="item">TabItem da selezionare.</param>
        /// <param name="multi">Seleziona in multi-selezione.</param>
        public void Select(TabBarItem item, bool multi)
        {
            // The multi flag counts only while MultiSelect is on; otherwise every call becomes a
            // single selection. Calls through this public path never raise events.
            if (this.multiSelect && multi == true)
                this.SelectItem(item, multi, false);
            else
                this.SelectItem(item, false, false);
        }

        /// <summary>
        /// Restituisce l'item corrispondente ad un punto.
        /// </summary>
        /// <param name="p">Punto da includere dentro l'item.</param>
        /// <returns>Restituisce l'item.</returns>
        public TabBarItem GetItem(Point p)
        {
            return this.GetItem(p.X, p.Y);
        }

        /// <summary>
        /// Restituisce l'item corrispondente ad un punto.
        /// </summary>
        /// <param name="x">Coordinate X del punto da includere dentro l'item.</param>
        /// <param name="y">Coordinate Y del punto da includere dentro l'item.</param>
        /// <returns>Restituisce l'item.</returns>
        public TabBarItem GetItem(int x, int y)
        {
            // Returns the first match in list order. Because neighbouring tabs share a pixel
            // column when spacing is -1, the earlier tab wins that column. Example: tab A at X=0,
            // Width=100 covers x 0..99 and tab B starts at 99, so x=99 returns A. Tabs with empty
            // Bounds are never hit: hidden tabs, tabs outside the laid-out window, or tabs before
            // the first layout.
            foreach (TabBarItem item in items)
            {
                if (!item.Bounds.IsEmpty && item.Bounds.Contains(x, y))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Seleziona un item.
        /// </summary>
        /// <param name="item">Tab da selezionare.</param>
        /// <param name="multi">Selezione multi-item.</param>
        /// <param name="notify">Selezione notificata.</param>
        private void SelectItem(TabBarItem item, bool multi, bool notify)
        {
            // controlla che l'item esista
            if (item != null)
            {
                // (WORKAROUND)
                if (selected.Count == 1 && selected[0] == item)
                    return;

                // event
                bool proceed = true;

                // notifica se richiesto
                if (notify && OnSelectingTab != null)
                {
                    // The host sees the target item before any change and may set Cancel. This
                    // happens only on notify paths: mouse clicks, pop-up picks, and replacement
                    // selections after a remove, a close or an empty selection in Calculate.
                    SelectingTabEventArgs e = new SelectingTabEventArgs(item);
                    OnSelectingTab(e);
                    proceed = !e.Cancel;
                }

                // When the handler cancels, the selection and control visibility stay as they
                // were; only the final Refresh below still runs.
                if (proceed)
                {
                    // rimuove tutti i tab attualmente selezionati o seleziona il tab
                    if (!this.multiSelect || !multi)
                    {
                        // nasconde gli items
                        while (this.selected.Count > 0)
                        {
                            // Entries are taken from the front one at a time. Each leaving item
                            // has its control hidden and, when notifying, its own OnLeavedTab
                            // raised before the new item is added.
                            TabBarItem oldItem = this.selected[0];

                            // ManageEnabled makes this control own the visibility of each item's
                            // Control: shown while selected, hidden otherwise. With it off, the
                            // host must switch the pages itself.
                            if (this.manageEnabled && oldItem.Control != null)
                                oldItem.Control.Visible = false;

                            this.selected.Remove(oldItem);

                            if (notify && OnLeavedTab != null)
                                OnLeavedTab(new LeavedTabEventArgs(oldItem));
                        }

                        // mostra l'item (se in automatico)
                        if (this.manageEnabled && item.Control != null)
                            item.Control.Visible = true;

                        // After this branch the list holds exactly the one new item.
                        this.selected.Add(item);
                    }
                    else
                    {
                        // toggle selezione tab multiselect
                        if (this.selected.Count > 1 && this.selected.Contains(item))
                        {
                            // Only reached when more than one tab is selected. A sole selected tab
                            // never gets here, because the early return above catches it, so
                            // multi-select always keeps at least one tab selected.
                            if (this.manageEnabled && item.Control != null)
                                item.Control.Visible = false;

                            this.selected.Remove(item);

                            if (notify && OnLeavedTab != null)
                                OnLeavedTab(new LeavedTabEventArgs(item));
                        }
                        else
                        {
                            if (this.manageEnabled && item.Control != null)
                                item.Control.Visible = true;

                            // Adds the item when it is not already selected, or when the list is
                            // empty. Together with the checks above, this keeps duplicates out of
                            // the list.
                            this.selected.Add(item);
                        }
                    }

                    // Raised with the item passed in, also when the multi-select branch has just
                    // removed that item from the selection.
                    if (notify && OnSelectedTab != null)
                        OnSelectedTab(new SelectedTabEventArgs(item));
                }

                // Repaints synchronously only with ManageEnabled. Otherwise the callers repaint:
                // Add invalidates, and the mouse and pop-up handlers call Refresh themselves.
                if (this.manageEnabled)
                    this.Refresh();
            }
        }

        /// <summary>
        /// Selezione nella finestra pop-up.
        /// </summary>
        private void popUp_OnStatementSelected(object sender, TabBarItem item)
        {
            // Holding Ctrl turns the pick into a multi-select toggle, which SelectItem honours
            // only when MultiSelect is on.
            this.SelectItem(item, (Control.ModifierKeys & Keys.Control) == Keys.Control, true);
            this.Refresh();

            // The pop-up stays open only for a Ctrl-pick in multi-select mode, so several tabs can
            // be toggled in one visit. Any other pick closes it.
            if (!this.multiSelect || (Control.ModifierKeys & Keys.Control) != Keys.Control)
                this.popUp.Visible = false;
        }

        /// <summary>
        /// Nascondi finestra.
        /// </summary>
        private void popUp_Deactivate(object sender, EventArgs e)
        {
            // Hides the pop-up as soon as it loses activation, for example on a click elsewhere.
            this.popUp.Visible = false;
        }

        /// <summary>
        /// Aggiorna navigazione.
        /// </summary>
        private void popUp_VisibleChanged(object sender, EventArgs e)
        {
            // The combo glyph is drawn highlighted while highlightPopUp is true. Once the pop-up
            // is hidden the flag is cleared and the glyph repainted in its normal colour.
            if (!this.popUp.Visible && this.highlightPopUp)
            {
                this.highlightPopUp = false;
                this.Refresh();
            }
        }

        /// <summary>
        /// Runs at the start of a paint. It drops stale selections and makes sure something is
        /// selected. It then measures each visible tab and chooses the first index of the window
        /// that is shown. Finally it writes Bounds for the tabs that fit and rearranges rows so the
        /// selected tab shares the row of the last placed tab. Tabs outside the window keep empty
        /// Bounds, so they are neither drawn nor hit-tested.
        /// </summary>
        private void Calculate()
        {
            // controllo esistanza
            if (this.Width <= 0 || this.Height <= 0)
                return;

            // elimina item eliminati dalla selezione
            for (int i = 0; i < this.selected.Count; i++)
            {
                // Removes selections whose items are gone from Items, for example after a direct
                // Items.Remove. The index steps back so the element that shifted into slot i is
                // checked too.
                if (!this.items.Contains(this.selected[i]))
                {
                    this.selected.RemoveAt(i);
                    i--;
                }
            }

            // seleziona primo item se non è stato selezionato (IMPORTANTISSIMO!)
            if (this.selected.Count == 0 && this.items.Count > 0)
                SelectItem(this.items[0], false, true);

            // workaround
            int selectedIndex = selected.Count > 0 ? items.IndexOf(selected[0]) : -1;
            // selectedIndex is the primary selection, or -1 with no items. firstIndex starts from
            // it and is narrowed below into the first index shown.
            int firstIndex = selectedIndex;

            // First tab that had Bounds in the previous layout, so the visible window stays where
            // it was unless the selection forces it to move.
            int start = this.CalculateStart();

            // Calculate tabs -----------------------------------------------

            // calcola la posizione e la dimensione dei tab
            foreach (TabBarItem item in this.items)
            {
                if (item.Visible)
                {
                    // Width is the base padding plus the image width plus the measured text width,
                    // plus the close allowance. Example with Default metrics: text measuring 60
                    // px, no image, closeable tab gives 44 + 60 + 18 = 122. An empty-text,
                    // image-less, non-closeable tab gives 44 - 14 = 30.
                    int width = this.tabPadding;

                    if (item.Image != null)
                        width += item.Image.Width;

                    if (!string.IsNullOrEmpty(item.Text))
                        width += TextRenderer.MeasureText(item.Text, this.Font).Width;
                    else
                        width -= this.emptyPadding;

                    // togli su estendi spazio per la "x" di chiusura
                    if (allowClose && item.Closeable)
                        width += closePadding;

                    item.Width = width;
                }
            }

            // Calculate position -------------------------------------------

            // workaround
            int tabWidth = this.Width - closePadding;
            // This local shadows the row-height field and means the total height available to all
            // rows. A new row may start only while y + 2 × row height fits. With rows of 24 and a
            // height of 72, rows start at 0, 24 and 48. With a height of 24 only one row is used.
            int tabHeight = this.tabHeight;

            // AutoHeight with an empty MaximumSize means no height limit. The check below then
            // forces the window to start at 0 so every tab is laid out.
            if (this.autoHeight)
                tabHeight = (MaximumSize.IsEmpty ? int.MaxValue : MaximumSize.Height);

            // caso in cui non posso impostare la tabella in automatico
            if (firstIndex == -1 || firstIndex == 0 || tabHeight == int.MaxValue)
                firstIndex = 0;
            else if (firstIndex == start)
                firstIndex = start;

            else if (start < firstIndex)
            {
                // The selected tab lies after the current window start. Example: tabs 100 wide,
                // row width 282, one row, start 0, selected 3. The forward fit from 0 ends at 1,
                // which is before 3. The backward fit from 3 places 3 and 2, then stops at 1,
                // giving firstIndex 2. The window becomes tabs 2 and 3. When the forward fit
                // already reaches the selected tab, the backward fit from its end picks the start
                // instead.
                int index = this.CalculateIndex(start, tabWidth, tabHeight, false, false);
                if (index < firstIndex)
                    firstIndex = this.CalculateIndex(firstIndex, tabWidth, tabHeight, true, false);
                else
                    firstIndex = this.CalculateIndex(index, tabWidth, tabHeight, true, false);
            }
            else if (CalculateIndex(firstIndex, tabWidth, tabHeight, false, false) == this.items.Count - 1)
                firstIndex = CalculateIndex(firstIndex - 1, tabWidth, tabHeight, true, false);

            // segna tutti gli items come vuoti
            for (int i = 0; i < this.items.Count; i++)
                this.items[i].Bounds = Rectangle.Empty;

            // The only call with apply true: it writes Bounds from firstIndex forward and returns
            // the index of the last tab reached. When no tab fits past the window, that is the
            // last placed tab. It returns -1 only when Items is empty, since Count - 1 is then -1.
            start = this.CalculateIndex(firstIndex, tabWidth, tabHeight, false, true);
            if (start != -1)
            {
                // scambia coordinate y (workaround per selezionare sempre la prima fila)
                int index = this.items[start].Bounds.Y;

                // Swaps two rows when the selected tab is not on the row of the item at start.
                // Every laid-out tab on one row takes the other row's Y. Example: selected on row
                // Y=0, last tab on Y=24. The tabs at 0 move to 24 and the tabs at 24 move to 0, so
                // the selected tab ends on the row at 24.
                if (selectedIndex != -1 && this.items[selectedIndex].Bounds.Y != index)
                {
                    int temp = this.items[selectedIndex].Bounds.Y;

                    for (int i = 0; i < this.items.Count; i++)
                    {
                        if (!this.items[i].Bounds.IsEmpty)
                        {
                            if (this.items[i].Bounds.Y == index)
                                this.items[i].Bounds.Y = temp;
                            else if (this.items[i].Bounds.Y == temp)
                                this.items[i].Bounds.Y = index;
                        }
                    }
                }

                if (this.autoHeight)
                {
                    // Height covers the rows down to the swapped row. Example: that row at Y=48
                    // with rows of 24 gives a height of 72.
                    int height = index + this.tabHeight;
                    if (this.Height != height)
                        this.Height = height;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first tab with Bounds from the previous layout, or 0 when no
        /// tab has Bounds yet, as on the first paint.
        /// </summary>
        private int CalculateStart()
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                if (!this.items[i].Bounds.IsEmpty)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Walks from index forward, or backward when back is true, packing visible tabs into rows
        /// of the given width. Hidden tabs take no space. The tab at index is always placed, even
        /// if wider than a row. The return value is the last index that still fits, never beyond
        /// index in the walking direction, or the list end or 0 when all fit. Only forward walks
        /// write Bounds.
        /// </summary>
        private int CalculateIndex(int index, int width, int height, bool back, bool apply)
        {
            int x = 0;
            int y = 0;

            for (int i = index; (back ? i >= 0 : i < this.items.Count); i = (back ? i - 1 : i + 1))
            {
                TabBarItem item = this.items[i];
                if (item.Visible)
                {
                    // Each tab's height is one pixel less than the row height. This leaves the
                    // row's last pixel row free for the separator that OnPaint draws at y - 1.
                    if (x + item.Width <= width || i == index)
                    {
                        if (apply)
                            item.Bounds = new Rectangle(x, y, item.Width, this.tabHeight - 1);

                        // Advances past the tab plus the spacing, which is negative in every
                        // style, so the next tab overlaps this one.
                        x += this.tabSpacing + item.Width;
                    }
                    else if (y + this.tabHeight + this.tabHeight <= height)
                    {
                        // Wraps to a new row starting at x 0. The tab that caused the wrap becomes
                        // the first tab on that row.
                        x = 0;
                        y += this.tabHeight;

                        if (apply)
                            item.Bounds = new Rectangle(x, y, item.Width, this.tabHeight - 1);

                        x += this.tabSpacing + item.Width;
                    }
                    else
                    {
                        // No room for another row: the tab at i does not fit. Forward walks report
                        // i - 1, backward walks report i + 1, but never beyond the starting index.
                        if (!back)
                            return Math.Max(index, i - 1);
                        return Math.Min(index, i + 1);
                    }
                }
            }

            if (!back)
                return this.items.Count - 1;
            return 0;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // controllo esistanza
            if (this.Width <= 0 || this.Height <= 0)
                return;

            // Consumes the one-shot skip set by Refresh(false). Only that paint reuses the old
            // Bounds; the next one recalculates.
            if (this.calc)
                this.Calculate();
            else
                this.calc = true;

            Graphics g = e.Graphics;
            if (g != null)
            {
                // Border
                using (LinearGradientBrush brushBackground = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.tabHeight - 1), this.backColorFrom, this.backColorTo, LinearGradientMode.Vertical))
                {
                    // The gradient brush spans a single row but fills the whole height.
                    // LinearGradientBrush tiles by default, so each row repeats the same gradient.
                    g.FillRectangle(brushBackground, 0, 0, this.Width, this.Height);
                }

                // Separators
                for (int i = this.tabHeight; i <= this.Height; i += this.tabHeight)
                {
                    // One line per row, on the row's last pixel for Top or its first pixel for
                    // Bottom. Only the outermost line uses borderColor. Example: height 48, rows
                    // 24: the line at 24 uses separatorColor, and the line at 48 uses borderColor
                    // because 48 + 24 > 48.
                    using (Pen separatorPen = new Pen((i + this.tabHeight <= this.Height ? this.separatorColor : this.borderColor)))
                    {
                        if (this.position == TabBarPosition.Top)
                            g.DrawLine(separatorPen, 0, i - 1, this.Width, i - 1);
                        else
                            g.DrawLine(separatorPen, 0, i - this.tabHeight, this.Width, i - this.tabHeight);
                    }
                }

                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Items
                foreach (TabBarItem item in this.items)
                {
                    // Paint order is unselected tabs, then the hovered tab, then the selected
                    // tabs. Selected tabs therefore cover the shared edges of their neighbours,
                    // and the hover outline sits above plain tabs.
                    if (!this.selected.Contains(item) && item != this.highlightItem)
                        this.DrawItem(g, item);
                }
                if (this.highlightItem != null)
                    this.DrawItem(g, this.highlightItem);
                foreach (TabBarItem item in this.items)
                {
                    if (this.selected.Contains(item))
                        this.DrawItem(g, item);
                }

                // Drag
                for (int i = 0; i < this.items.Count + 1; i++)
                {
                    // A dragIndex equal to Count means "after the last tab", so the marker goes at
                    // that tab's right edge. Math.Max keeps the 7-px-wide triangle from being cut
                    // off at x 0.
                    if (i == this.dragIndex)
                    {
                        using (Brush br = new SolidBrush(dragColor))
                        {
                            if (this.position == TabBarPosition.Top)
                            {
                                int x = Math.Max(3, (i < this.items.Count ? this.items[i].Bounds.X : this.items[this.items.Count - 1].Bounds.X + this.items[this.items.Count - 1].Bounds.Width));
                                int y = (i < this.items.Count ? this.items[i].Bounds.Y : this.items[this.items.Count - 1].Bounds.Y);

                                g.FillPolygon(br, new PointF[] {
                                        new PointF(x - 3.5f, y), 
                                        new PointF(x + 3.5f, y), 
                                        new PointF(x, y + 4)});
                            }
                            else
                            {
                                int x = Math.Max(3, (i < this.items.Count ? this.items[i].Bounds.X : this.items[this.items.Count - 1].Bounds.X + this.items[this.items.Count - 1].Bounds.Width));
                                int y = (i < this.items.Count ? this.items[i].Bounds.Y + this.items[i].Bounds.Height : this.items[this.items.Count - 1].Bounds.Y + this.items[this.items.Count - 1].Bounds.Height);

                                g.FillPolygon(br, new PointF[] {
                                        new PointF(x - 3.5f, y - 0.5f), 
                                        new PointF(x + 3.5f, y - 0.5f), 
                                        new PointF(x, y - 4.5f)});
                            }
                        }
                        break;
                    }
                }
                g.SmoothingMode = SmoothingMode.Default;

                // ComboBox
                using (LinearGradientBrush br = new LinearGradientBrush(
                        new Rectangle(this.Width - 36, this.Height - this.tabHeight, 24, this.tabHeight - 1), 
                        Color.Transparent, this.BackColor, LinearGradientMode.Horizontal))
                {
                    // On the row at the bottom of the control, a 24 px strip fades from
                    // transparent to BackColor, followed by a solid 12 px strip. Tabs running
                    // under the combo glyph fade out instead of being cut sharply.
                    if (this.position == TabBarPosition.Top)
                        g.FillRectangle(br, this.Width - 36, this.Height - this.tabHeight, 24, this.tabHeight - 1);
                    else
                        g.FillRectangle(br, this.Width - 36, this.Height - this.tabHeight + 1, 24, this.tabHeight);
                }
                // Continues the outer border line across the faded strip, so it fades in step with
                // the tabs.
                using (LinearGradientBrush br = new LinearGradientBrush(
                       new Rectangle(this.Width - 36, this.Height - 1, 24, 1), 
                       Color.Transparent, this.borderColor, LinearGradientMode.Horizontal))
                {
                    if (this.position == TabBarPosition.Top)
                        g.FillRectangle(br, this.Width - 36, this.Height - 1, 24, 1);
                    else
                        g.FillRectangle(br, this.Width - 36, 0, 24, 1);
                }
                using (Brush br = new SolidBrush(this.BackColor))
                {
                    if (this.position == TabBarPosition.Top)
                        g.FillRectangle(br, this.Width - 12, this.Height - this.tabHeight, 12, this.tabHeight - 1);
                    else
                        g.FillRectangle(br, this.Width - 12, this.Height - this.tabHeight + 1, 12, this.tabHeight);
                }
                using (Pen p = new Pen(this.borderColor))
                {
                    if (this.position == TabBarPosition.Top)
                        g.DrawLine(p, this.Width - 12, this.Height - 1, this.Width, this.Height - 1);
                    else
                        g.DrawLine(p, this.Width - 12, 0, this.Width, 0);
                }

                // Create
                if (this.OnCreateTab != null)
                {
                    // Places the "+" right after the last laid-out tab, clamped to 24 px from the
                    // right edge so it stays clear of the combo corner. Example: width 300 and
                    // last tab ending at 290 puts the "+" at 276. With no tabs it sits at x 2. Its
                    // area spans the full control height.
                    if (this.items.Count > 0)
                    {
                        Rectangle rIt = Rectangle.Empty;

                        for (int i = this.items.Count - 1; i >= 0; i--)
                        {
                            if (!this.items[i].Bounds.IsEmpty)
                            {
                                rIt = this.items[i].Bounds;
                                break;
                            }
                        }

                        if (rIt.Right > this.Width - 12 - 12)
                            this.areaCreate = new RectangleF(this.Width - 12 - 12, 0, 12, this.Height);
                        else
                            this.areaCreate = new RectangleF(rIt.Right, 0, 12, this.Height);
                    }
                    else
                        this.areaCreate = new RectangleF(2, 0, 12, this.Height);

                    // Draws a 10 px horizontal and a 10 px vertical stroke, 2 px thick, crossing
                    // at 6 px into the area at half its height.
                    using (Pen p = new Pen(this.highlightCreate ? this.createHighlightedColor : this.createColor, 2))
                    {
                        g.DrawLine(p, this.areaCreate.X + 1, this.areaCreate.Height / 2, this.areaCreate.X + 11, this.areaCreate.Height / 2);
                        g.DrawLine(p, this.areaCreate.X + 6, this.areaCreate.Height / 2 - 5, this.areaCreate.X + 6, this.areaCreate.Height / 2 + 5);
                    }
                }

                // Combo
                using (Pen p = new Pen((this.highlightPopUp || this.popUp.Visible ? comboHighlightedColor : this.comboColor)))
                using (Brush br = new SolidBrush((this.highlightPopUp || this.popUp.Visible ? comboHighlightedColor : this.comboColor)))
                {
                    if (this.position == TabBarPosition.Top)
                    {
                        // The glyph is two short bars over a downward triangle centred 8 px from
                        // the bottom-right corner. The Bottom branch mirrors it near the top-right
                        // corner. Clicks are matched against the 12x12 corner in the mouse
                        // handlers.
                        int x = this.Width - 8, y = this.Height - 8;

                        g.DrawLine(p, x - 3, y - 2, x + 3.5f, y - 2);
                        g.DrawLine(p, x - 3, y - 3, x + 3.5f, y - 3);

                        g.FillPolygon(br, new PointF[] {
                               new PointF(x - 3.5f, y), 
                               new PointF(x + 3.5f, y), 
                               new PointF(x, y + 4)});
                    }
                    else
                    {
                        int x = this.Width - 8, y = 8;

                        g.DrawLine(p, x - 3, y + 3, x + 3.5f, y + 3);
                        g.DrawLine(p, x - 3, y + 4, x + 3.5f, y + 4);

                        g.FillPolygon(br, new PointF[] {
                               new PointF(x - 3.5f, y + 1.5f), 
                               new PointF(x + 3.5f, y + 1.5f), 
                               new PointF(x, y - 2.5f)});
                    }
                }
            }
        }

        private void DrawItem(Graphics g, TabBarItem item)
        {
            // Tabs outside the laid-out window have empty Bounds and are skipped. Modern and
            // ModernSecond reach the default drawing path.
            if (!item.Bounds.IsEmpty)
            {
                switch (this.style)
                {
                    case TabBarStyle.TaskBar: 
                        this.DrawTaskBarItem(g, item); break;
                    case TabBarStyle.System: 
                        this.DrawSystemItem(g, item); break;
                    default:
                        this.DrawDefaultItem(g, item); break;
                }
            }
        }

        private void DrawDefaultItem(Graphics g, TabBarItem item)
        {
            Rectangle r = item.Bounds;

            bool active = this.selected.Contains(item);
            bool highlighted = (this.highlightItem == item);
            // Lowers the tab's top by 1 px for Default and 3 px for the other styles drawn here.
            // Only ModernSecond uses 3, since Modern equals Default.
            int diff = (this.style == TabBarStyle.Default ? 1 : 3);

            // border
            if (this.position == TabBarPosition.Top)
            {
                r.Y += diff;
                r.Height -= diff;
            }
            else
            {
                r.Height -= diff;
            }

            // The clip keeps the shape inside its own rectangle. The selected tab gets one extra
            // pixel row so it can cover the separator line under it.
            g.SetClip(new Rectangle(r.X, r.Y, r.Width, r.Height + (active ? 1 : 0)));

            // calcolo dei punti della curva bezier della tab
            float tension = 0.01f;
            // Moves the slanted shoulders 5 px further in for non-Default styles, used together
            // with ModernSecond's wider padding.
            int spacingMode = (this.style == TabBarStyle.Default) ? 0 : 5;

            PointF[] points;

            if (this.position == TabBarPosition.Top)
            {
                // Points trace a trapezoid with softened shoulders. The first and last points lie
                // 2 px past the base, outside the clip, so the closing segment along the base is
                // never drawn. The low tension keeps the curve close to the straight segments
                // between points.
                points = new PointF[] { 
                    new PointF(r.X, r.Y + r.Height + 2),                            
                    new PointF(r.X, r.Y + r.Height),                                
                    new PointF(r.X + 5, r.Y + r.Height - 1.5f),                     
                    new PointF(r.X + 7, r.Y + r.Height - 3),                        
                    new PointF(r.X + 10 + spacingMode, r.Y + 3),                    
                    new PointF(r.X + 12 + spacingMode, r.Y + 1.5f),                 
                    new PointF(r.X + 17 + spacingMode, r.Y),                        
                    new PointF(r.X + r.Width / 2, r.Y),                 
                    new PointF(r.X + r.Width - 1 - 17 - spacingMode, r.Y),          
                    new PointF(r.X + r.Width - 1 - 12 - spacingMode, r.Y + 1.5f),   
                    new PointF(r.X + r.Width - 1 - 10 - spacingMode, r.Y + 3),      
                    new PointF(r.X + r.Width - 1 - 7, r.Y + r.Height - 3),          
                    new PointF(r.X + r.Width - 1 - 5, r.Y + r.Height - 1.5f),       
                    new PointF(r.X + r.Width - 1, r.Y + r.Height),                  
                    new PointF(r.X + r.Width - 1, r.Y + r.Height + 2),
                };
            }
            else
            {
                points = new PointF[] { 
                    new PointF(r.X, r.Y - 2),                                       
                    new PointF(r.X, r.Y),                                           
                    new PointF(r.X + 5, r.Y + 1.5f),                                
                    new PointF(r.X + 7, r.Y + 3),                                   
                    new PointF(r.X + 10 + spacingMode, r.Y + r.Height - 3),         
                    new PointF(r.X + 12 + spacingMode, r.Y + r.Height - 1.5f),      
                    new PointF(r.X + 17 + spacingMode, r.Y + r.Height),             
                    new PointF(r.X + r.Width / 2, r.Y + r.Height),          
                    new PointF(r.X + r.Width - 1 - 17 - spacingMode, r.Y + r.Height),   
                    new PointF(r.X + r.Width - 1 - 12 - spacingMode, r.Y + r.Height - 1.5f), 
                    new PointF(r.X + r.Width - 1 - 10 - spacingMode, r.Y + r.Height - 3), 
                    new PointF(r.X + r.Width - 1 - 7, r.Y + 3),                     
                    new PointF(r.X + r.Width - 1 - 5, r.Y + 1.5f),                  
                    new PointF(r.X + r.Width - 1, r.Y),                             
                    new PointF(r.X + r.Width - 1, r.Y - 2),
                };
            }

            // tab background
            if (active)
            {
                // The gradient rectangle is one pixel taller, matching the extra clip row of the
                // selected tab.
                using (Brush br = new LinearGradientBrush(new Rectangle(r.X, r.Y, r.Width, r.Height + 1),
                                                (!item.TabSelectedFromColor.IsEmpty ? item.TabSelectedFromColor : this.tabSelectedFromColor),
                                                (!item.TabSelectedToColor.IsEmpty ? item.TabSelectedToColor : this.tabSelectedToColor),
                                                LinearGradientMode.Vertical))
                {
                    g.FillClosedCurve(br, points, FillMode.Winding, tension);
                }

                using (Pen p = new Pen(!item.TabSelectedBorder.IsEmpty ? item.TabSelectedBorder : this.tabSelectedBorder))
                {
                    g.DrawClosedCurve(p, points, tension, FillMode.Winding);
                }
            }
            else
            {
                using (Brush br = new LinearGradientBrush(new Rectangle(r.X, r.Y, r.Width, r.Height + 1),
                                                (!item.TabFromColor.IsEmpty ? item.TabFromColor : this.tabFromColor),
                                                (!item.TabToColor.IsEmpty ? item.TabToColor : this.tabToColor),
                                                LinearGradientMode.Vertical))
                {
                    g.FillClosedCurve(br, points, FillMode.Winding, tension);
                }

                // In Default style an unselected tab gets an outline only while hovered. Other
                // styles drawn here always outline it.
                if (highlighted || this.style != TabBarStyle.Default)
                {
                    using (Pen p = new Pen(!item.TabHighlightedBorder.IsEmpty ? item.TabHighlightedBorder : this.tabHighlightedBorder))
                    {
                        g.DrawClosedCurve(p, points, tension, FillMode.Winding);
                    }
                }
            }

            // item icon
            int x = (r.X + 15) + spacingMode;
            // The icon is centred vertically one pixel below mid-height. Text starts 4 px after
            // it, or at the icon position when there is no icon.
            if (item.Image != null)
            {
                g.DrawImage(item.Image, x, r.Y + ((r.Height - item.Image.Height + 1) / 2) + 1);
                x += item.Image.Width + 4;
            }

            // item text
            if (active)
            {
                using (Brush br = new SolidBrush(!item.TabSelectedText.IsEmpty ? item.TabSelectedText : this.tabSelectedText))
                {
                    g.DrawString(item.Text, Font, br, x, r.Y + (r.Height - this.Font.Height) / 2);
                }
            }
            else
            {
                using (Brush br = new SolidBrush(!item.TabText.IsEmpty ? item.TabText : this.tabText))
                {
                    g.DrawString(item.Text, Font, br, x, r.Y + (r.Height - this.Font.Height) / 2);
                }
            }

            // modified
            if (item.Modified)
            {
                using (Brush br = new SolidBrush(this.tabModifiedColor))
                {
                    // The marker goes right after the text, using Graphics.MeasureString on the
                    // same font to find where the text ends.
                    g.DrawString("*", Font, br, x + (int)g.MeasureString(item.Text, Font).Width, r.Y + (r.Height - this.Font.Height) / 2);
                }
            }

            // close icon
            if (allowClose && item.Closeable && item.Enabled && (active || highlighted))
            {
                // close symbol
                using (Pen p = new Pen(item == this.highlightClose && this.highlightCloseFlag ? this.tabCloseHighlightedColor : this.tabCloseColor, 2))
                {
                    p.StartCap = LineCap.Round;
                    p.EndCap = LineCap.Round;

                    // The cross is centred closePadding px left of the right edge, with arms of
                    // 2.5 px, so it spans 5x5 px. Example with Default metrics: Bounds X 100,
                    // width 122 puts the centre at 204. The mouse handlers use a 12x12 box around
                    // the same x: 198..209.
                    float px = r.X + r.Width - this.closePadding;
                    float py = r.Y + r.Height / 2;

                    float size = 2.5f;

                    g.DrawLine(p, px - size, py - size, px + size, py + size);
                    g.DrawLine(p, px - size, py + size, px + size, py - size);
                }
            }

            // disabled item
            if (!item.Enabled)
            {
                // A white wash at alpha 150 over the tab shape marks disabled tabs, after the text
                // and icon are already drawn.
                using (Brush br = new SolidBrush(Color.FromArgb(150, 255, 255, 255)))
                    g.FillClosedCurve(br, points, FillMode.Winding, tension);
            }

            // clear
            g.ResetClip();
        }

        private void DrawSystemItem(Graphics g, TabBarItem item)
        {
            Rectangle r = item.Bounds;

            bool active = this.selected.Contains(item);
            bool highlighted = (this.highlightItem == item);

            // border
            if (!active)
            {
                // Vertical insets set a three-level look for Top: the selected tab starts 1 px
                // down and grows 1 px, the hovered tab starts 2 px down, others 3 px.
                if (item == this.highlightItem)
                {
                    if (this.position == TabBarPosition.Top)
                    {
                        r.Y += 2;
                        r.Height -= 2;
                    }
                    else
                    {
                        r.Height -= 2;
                    }
                }
                else
                {
                    if (this.position == TabBarPosition.Top)
                    {
                        r.Y += 3;
                        r.Height -= 3;
                    }
                    else
                    {
                        r.Height -= 3;
                    }
                }
            }
            else
            {
                if (this.position == TabBarPosition.Top)
                {
                    r.Y += 1;
                    r.Height += 1;
                }
                else
                {
                    r.Height -= 1;
                }
            }

            // Clips one pixel short of the adjusted height, so the lowest pixel row of the
            // rectangle stays untouched.
            g.SetClip(new Rectangle(r.X, r.Y, r.Width, r.Height - 1));

            // calcolo dei punti della curva bezier della tab
            float tension = 0.01f;
            PointF[] points;

            if (this.position == TabBarPosition.Top)
            {
                // A rectangle with 2 px cut top corners. As in the Default shape, the end points
                // run past the base so the base edge lies outside the clip.
                points = new PointF[] {
                        new PointF(r.X, r.Y + r.Height + 2),
                        new PointF(r.X, r.Y + r.Height),
                        new PointF(r.X, r.Y + r.Height / 2),
                        new PointF(r.X, r.Y + 2),
                        new PointF(r.X + 2, r.Y),
                        new PointF(r.X + r.Width / 2, r.Y),
                        new PointF(r.X + r.Width - 2 - 1, r.Y),
                        new PointF(r.X + r.Width - 1, r.Y + 2),
                        new PointF(r.X + r.Width - 1, r.Y + r.Height / 2),
                        new PointF(r.X + r.Width - 1, r.Y + r.Height),
                        new PointF(r.X + r.Width - 1, r.Y + r.Height + 2)
                    };
            }
            else
            {
                points = new PointF[] {
                        new PointF(r.X, r.Y - 2),
                        new PointF(r.X, r.Y),
                        new PointF(r.X, r.Y + r.Height / 2),
                        new PointF(r.X, r.Y + r.Height - 2),
                        new PointF(r.X + 2, r.Y + r.Height),
                        new PointF(r.X + r.Width / 2, r.Y + r.Height),
                        new PointF(r.X + r.Width - 2 - 1, r.Y + r.Height),
                        new PointF(r.X + r.Width - 1, r.Y + r.Height - 2),
                        new PointF(r.X + r.Width - 1, r.Y + r.Height / 2),
                        new PointF(r.X + r.Width - 1, r.Y),
                        new PointF(r.X + r.Width - 1, r.Y - 2)
                    };
            }

            // tab background
            if (active)
            {
                using (Brush br = new LinearGradientBrush(new Rectangle(r.X, r.Y, r.Width, r.Height),
                                                (!item.TabSelectedFromColor.IsEmpty ? item.TabSelectedFromColor : this.tabSelectedFromColor),
                                                (!item.TabSelectedToColor.IsEmpty ? item.TabSelectedToColor : this.tabSelectedToColor), 
                                                LinearGradientMode.Vertical))
                {
                    g.FillClosedCurve(br, points, FillMode.Winding, tension);
                }

                using (Pen p = new Pen(!item.TabSelectedBorder.IsEmpty ? item.TabSelectedBorder : this.tabSelectedBorder))
                {
                    g.DrawClosedCurve(p, points, tension, FillMode.Winding);
                }
            }
            else
            {
                using (Brush br = new LinearGradientBrush(new Rectangle(r.X, r.Y, r.Width, r.Height),
                                                (!item.TabFromColor.IsEmpty ? item.TabFromColor : this.tabFromColor),
                                                (!item.TabToColor.IsEmpty ? item.TabToColor : this.tabToColor), 
                                                LinearGradientMode.Vertical))
                {
                    g.FillClosedCurve(br, points, FillMode.Winding, tension);
                }

                if (highlighted)
                {
                    using (Pen p = new Pen(!item.TabHighlightedBorder.IsEmpty ? item.TabHighlightedBorder : this.tabHighlightedBorder))
                    {
                        g.DrawClosedCurve(p, points, tension, FillMode.Winding);
                    }
                }

                using (Pen p = new Pen(this.borderColor))
                {
                    if (this.position == TabBarPosition.Top)
                        g.DrawLine(p, r.X, r.Y + r.Height, r.X + r.Width, r.Y + r.Height);
                    else
                        g.DrawLine(p, r.X, r.Y, r.X + r.Width, r.Y);
                }
            }

            // item icon
            int x = r.X + 4;
            if (item.Image != null)
            {
                g.DrawImage(item.Image, x, r.Y + ((r.Height - item.Image.Height + 1) / 2));
                x += item.Image.Width + 4;
            }

            // item text
            if (active)
            {
                using (Brush br = new SolidBrush(!item.TabSelectedText.IsEmpty ? item.TabSelectedText : this.tabSelectedText))
                    g.DrawString(item.Text, Font, br, x, r.Y + (r.Height - this.Font.Height) / 2);
            }
            else
            {
                using (Brush br = new SolidBrush(!item.TabText.IsEmpty ? item.TabText : this.tabText))
                    g.DrawString(item.Text, Font, br, x, r.Y + (r.Height - this.Font.Height) / 2);
            }

            // modified
            if (item.Modified)
            {
                using (Brush br = new SolidBrush(this.tabModifiedColor))
                {
                    g.DrawString("*", Font, br, x + (int)g.MeasureString(item.Text, Font).Width, r.Y + (r.Height - this.Font.Height) / 2);
                }
            }

            // close icon
            if (allowClose && item.Closeable && item.Enabled && (active || highlighted))
            {
                // close symbol
                using (Pen p = new Pen(item == this.highlightClose && this.highlightCloseFlag ? this.tabCloseHighlightedColor : this.tabCloseColor, 2))
                {
                    p.StartCap = LineCap.Round;
                    p.EndCap = LineCap.Round;

                    float px = r.X + r.Width - this.closePadding;
                    float py = r.Y + r.Height / 2;

                    float size = 2.5f;

                    g.DrawLine(p, px - size, py - size, px + size, py + size);
                    g.DrawLine(p, px - size, py + size, px + size, py - size);
                }
            }

            // disabled item
            if (!item.Enabled)
                using (Brush br = new SolidBrush(Color.FromArgb(150, 255, 255, 255)))
                    g.FillClosedCurve(br, points, FillMode.Winding, tension);

            // clear
            g.ResetClip();
        }

        private void DrawTaskBarItem(Graphics g, TabBarItem item)
        {
            Rectangle r = item.Bounds;

            bool active = this.selected.Contains(item);
            bool highlighted = (this.highlightItem == item);

            // Insets by 1 px on the left and 2 px on the right, so neighbouring tabs show a gap
            // instead of a shared border.
            r.X += 1;
            r.Width -= 3;

            if (this.position == TabBarPosition.Top)
            {
                r.Y += 1;
                r.Height -= 3;
            }
            else
            {
                r.Y += 2;
                r.Height -= 3;
            }

            // calcolo dei punti del percorso arrotondato
            int roundRadius = 4;
            // Builds a rounded rectangle from four 90° arcs, each in a 4x4 box at a corner, with
            // CloseFigure joining the straight edges. No clip is set in this style, so the path
            // itself bounds all drawing.
            GraphicsPath roundedRect_Path = new GraphicsPath();
            roundedRect_Path.AddArc(r.X, r.Y, roundRadius, roundRadius, 180, 90);
            roundedRect_Path.AddArc(r.X + r.Width - roundRadius, r.Y, roundRadius, roundRadius, 270, 90);
            roundedRect_Path.AddArc(r.X + r.Width - roundRadius, r.Y + r.Height - roundRadius, roundRadius, roundRadius, 0, 90);
            roundedRect_Path.AddArc(r.X, r.Y + r.Height - roundRadius, roundRadius, roundRadius, 90, 90);
            roundedRect_Path.CloseFigure();

            // tab background
            if (active)
            {
                using (Brush br = new LinearGradientBrush(new Rectangle(r.X, r.Y, r.Width, r.Height),
                                                (!item.TabSelectedFromColor.IsEmpty ? item.TabSelectedFromColor : this.tabSelectedFromColor),
                                                (!item.TabSelectedToColor.IsEmpty ? item.TabSelectedToColor : this.tabSelectedToColor), 
                                                LinearGradientMode.Vertical))
                {
                    g.FillPath(br, roundedRect_Path);
                }

                using (Pen p = new Pen(!item.TabSelectedBorder.IsEmpty ? item.TabSelectedBorder : this.tabSelectedBorder))
                {
                    g.DrawPath(p, roundedRect_Path);
                }
            }
            else
            {
                using (Brush br = new LinearGradientBrush(new Rectangle(r.X, r.Y, r.Width, r.Height),
                                                (!item.TabFromColor.IsEmpty ? item.TabFromColor : this.tabFromColor),
                                                (!item.TabToColor.IsEmpty ? item.TabToColor : this.tabToColor), 
                                                LinearGradientMode.Vertical))
                {
                    g.FillPath(br, roundedRect_Path);
                }

                if (highlighted)
                {
                    using (Pen p = new Pen(!item.TabHighlightedBorder.IsEmpty ? item.TabHighlightedBorder : this.tabHighlightedBorder))
                    {
                        g.DrawPath(p, roundedRect_Path);
                    }
                }
                else
                {
                    // Unlike the other styles, unselected taskbar tabs always get an outline, in
                    // the highlight colour when hovered.
                    using (Pen p = new Pen(!item.TabBorder.IsEmpty ? item.TabBorder : this.tabBorder))
                    {
                        g.DrawPath(p, roundedRect_Path);
                    }
                }
            }

            // item icon
            int x = r.X + 4;
            if (item.Image != null)
            {
                g.DrawImage(item.Image, x, r.Y + ((r.Height - item.Image.Height + 1) / 2));
                x += item.Image.Width + 4;
            }

            // item text
            if (active)
            {
                using (Brush br = new SolidBrush(!item.TabSelectedText.IsEmpty ? item.TabSelectedText : this.tabSelectedText))
                    g.DrawString(item.Text, Font, br, x, r.Y + (r.Height - this.Font.Height) / 2);
            }
            else
            {
                using (Brush br = new SolidBrush(!item.TabText.IsEmpty ? item.TabText : this.tabText))
                    g.DrawString(item.Text, Font, br, x, r.Y + (r.Height - this.Font.Height) / 2);
            }

            // modified
            if (item.Modified)
            {
                using (Brush br = new SolidBrush(this.tabModifiedColor))
                {
                    g.DrawString("*", Font, br, x + (int)g.MeasureString(item.Text, Font).Width, r.Y + (r.Height - this.Font.Height) / 2);
                }
            }

            // close icon
            if (allowClose && item.Closeable && item.Enabled && (active || highlighted))
            {
                // close symbol
                using (Pen p = new Pen(item == this.highlightClose && this.highlightCloseFlag ? this.tabCloseHighlightedColor : this.tabCloseColor, 2))
                {
                    p.StartCap = LineCap.Round;
                    p.EndCap = LineCap.Round;

                    float px = r.X + r.Width - this.closePadding;
                    float py = r.Y + r.Height / 2;

                    float size = 2.5f;

                    g.DrawLine(p, px - size, py - size, px + size, py + size);
                    g.DrawLine(p, px - size, py + size, px + size, py - size);
                }
            }

            // disabled item
            if (!item.Enabled)
            {
                using (Brush br = new SolidBrush(Color.FromArgb(150, 255, 255, 255)))
                {
                    g.FillPath(br, roundedRect_Path);
                }
            }

            // clear
            roundedRect_Path.Dispose();
        }

        /// <summary>
        /// With recalculate false the next paint reuses the current Bounds. Refresh paints
        /// synchronously, so the flag is consumed at once. Hover, close-box and drag-marker changes
        /// use this because they do not move tabs.
        /// </summary>
        public void Refresh(bool recalculate)
        {
            this.calc = recalculate;
            this.Refresh();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // button left mouse down
            if (e.Button == MouseButtons.Left)
            {
                // The combo zone is the 12x12 corner beside the glyph, at the bottom-right for Top
                // and the top-right for Bottom. It responds only when there is at least one tab.
                if (this.position == TabBarPosition.Top && e.X > this.Width - 12 && e.Y > this.Height - 12)
                {
                    if (this.items.Count > 0)
                    {
                        this.popUp.Visible = true;
                        Point p = this.PointToScreen(e.Location);
                        // Shifts the pop-up left by its width so its right edge lines up with the
                        // cursor. For Bottom it is also shifted up by its height.
                        p.X -= this.popUp.Width;
                        this.popUp.Location = p;
                    }
                }
                else if (this.position == TabBarPosition.Bottom && e.X > this.Width - 12 && e.Y < 12)
                {
                    if (this.items.Count > 0)
                    {
                        this.popUp.Visible = true;
                        Point p = this.PointToScreen(e.Location);
                        p.X -= this.popUp.Width;
                        p.Y -= this.popUp.Height;
                        this.popUp.Location = p;
                    }
                }
                else if (!this.areaCreate.IsEmpty && this.areaCreate.Contains(e.Location))
                {
                    if (this.OnCreateTab != null)
                        this.OnCreateTab(new CreateTabEventArgs());
                }
                else if (this.highlightClose == null)
                {
                    // A press on a close box falls outside this branch, so it neither selects nor
                    // starts a drag; the close happens on mouse up. Otherwise the press point is
                    // kept as the origin for the drag threshold in OnMouseMove.
                    this.dragItem = this.GetItem(e.X, e.Y);
                    this.dragPoint = e.Location;

                    if (this.dragItem != null && this.dragItem.Enabled)
                    {
                        // Ctrl-click means a multi-click. In multi-select mode it extends or
                        // toggles the selection, while a plain click replaces it.
                        this.SelectItem(dragItem, (Control.ModifierKeys & Keys.Control) == Keys.Control, true);
                        // SelectItem repaints only with ManageEnabled, so this ensures the new
                        // selection shows in every case.
                        this.Refresh();
                    }
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // pressed button
            if (e.Button == MouseButtons.Left)
            {
                // While the button stays down after pressing a close box, this tracks whether the
                // pointer is still inside its 12x12 box. The cross switches colour on entering or
                // leaving, and mouse up closes only if the pointer is inside.
                if (this.highlightClose != null)
                {
                    Rectangle r = new Rectangle(
                            this.highlightClose.Bounds.X + this.highlightClose.Bounds.Width - closePadding - 6,
                            this.highlightClose.Bounds.Y + this.highlightClose.Bounds.Height / 2 - 6,
                            12, 12
                        );

                    bool value = r.Contains(e.Location);
                    if (this.highlightCloseFlag != value)
                    {
                        this.highlightCloseFlag = value;
                        this.Refresh(false);
                    }
                }

                // drag operation
                if (this.allowDrag && this.dragItem != null &&
                    (Math.Abs(this.dragPoint.X - e.X) > this.dragSensibility || 
                     Math.Abs(this.dragPoint.Y - e.Y) > this.dragSensibility))
                {
                    if (this.highlightClose != null)
                    {
                        this.highlightClose = null;
                        this.highlightCloseFlag = false;

                        this.Refresh(false);
                    }

                    // AllowDrop lets this control receive its own DragOver and DragDrop. OnMouseUp
                    // and OnDragDrop turn it off again. DoDragDrop runs a modal loop and returns
                    // only when the drag ends.
                    this.AllowDrop = true;
                    this.DoDragDrop(this.dragItem, DragDropEffects.Move);
                }
            }
            // mouse movement
            else if (e.Button == MouseButtons.None)
            {
                // Hover tests in priority order: combo corner, then the "+" area, then the tabs.
                TabBarItem newItem = null;
                TabBarItem newClose = null;
                bool newPopUp = false;
                bool newCreate = false;

                if (this.position == TabBarPosition.Top && e.X > this.Width - 12 && e.Y > this.Height - 12)
                {
                    if (this.items.Count > 0)
                        newPopUp = true;
                }
                else if (this.position == TabBarPosition.Bottom && e.X > this.Width - 12 && e.Y < 12)
                {
                    if (this.items.Count > 0)
                        newPopUp = true;
                }
                else if (!this.areaCreate.IsEmpty && this.areaCreate.Contains(e.Location))
                {
                    newCreate = true;
                }
                else
                {
                    newItem = this.GetItem(e.X, e.Y);

                    if (newItem != null && newItem.Enabled)
                    {
                        // The close box is a 12x12 square centred on the cross position taken from
                        // the unadjusted Bounds. It is tested for any enabled tab under the
                        // pointer, including selected ones.
                        Rectangle r = new Rectangle(
                            newItem.Bounds.X + newItem.Bounds.Width - closePadding - 6,
                            newItem.Bounds.Y + newItem.Bounds.Height / 2 - 6,
                            12, 12
                        );

                        if (r.Contains(e.Location))
                            newClose = newItem;
                    }

                    if (newItem != null)
                    {
                        // Selected and disabled tabs never get the hover outline. Only newItem is
                        // cleared here, so a selected tab can still have its close box tracked.
                        if (!newItem.Enabled || this.selected.Contains(newItem))
                            newItem = null;
                    }
                }

                // refresh
                if (highlightItem != newItem || highlightClose != newClose || 
                    highlightPopUp != newPopUp || highlightCreate != newCreate)
                {
                    this.highlightItem = newItem;
                    this.highlightClose = newClose;
                    this.highlightCloseFlag = (newClose != null);
                    this.highlightPopUp = newPopUp;
                    this.highlightCreate = newCreate;

                    this.Refresh(false);
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Closes only when the release lands on the same tab whose close box was pressed, with
            // the pointer still inside it. The host can veto through OnClosingTab.
            TabBarItem item = this.GetItem(e.Location);
            if (item != null && this.allowClose && item.Closeable && 
                item == this.highlightClose && this.highlightCloseFlag)
            {
                bool close = true;

                if (this.OnClosingTab != null)
                {
                    ClosingTabEventArgs ce = new ClosingTabEventArgs(item);
                    this.OnClosingTab(ce);
                    close = !ce.Cancel;
                }

                if (close)
                {
                    // After removal OnClosedTab is raised before a replacement is chosen. The
                    // replacement keeps the same index, which is the next tab, or the new last tab
                    // when the last was closed. Example with [A,B,C]: closing B selects C, closing
                    // C selects B. If that tab is disabled, the first enabled one is used, and if
                    // none is enabled nothing is selected.
                    int index = items.IndexOf(item);
                    if (index != -1)
                    {
                        this.items.RemoveAt(index);
                        this.selected.Remove(item);

                        if (this.OnClosedTab != null)
                            this.OnClosedTab(new ClosedTabEventArgs(item));

                        // se non è rimasto attivo nessun item
                        if (this.selected.Count == 0 && this.items.Count > 0)
                        {
                            // seleziona il tab precedente o successivo
                            int select = Math.Min(index, this.items.Count - 1);
                            if (!this.items[select].Enabled)
                            {
                                select = -1;
                                for (int i = 0; i < this.items.Count; i++)
                                {
                                    if (this.items[i].Enabled)
                                    {
                                        select = i;
                                        break;
                                    }
                                }
                            }

                            if (select != -1)
                                this.SelectItem(this.items[select], false, true);
                        }

                        this.Refresh();
                    }
                }
            }

            // Drag and press state are cleared on every button release, whether or not a close
            // happened.
            this.dragPoint = Point.Empty;
            this.dragItem = null;
            this.dragIndex = -1;
            this.AllowDrop = false;

            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // When the pointer leaves, every hover state is cleared and the control repaints once
            // without recalculation, but only if something was highlighted.
            if (highlightItem != null || highlightClose != null || 
                this.highlightCloseFlag || this.highlightPopUp || this.highlightCreate)
            {
                this.highlightItem = null;
                this.highlightClose = null;
                this.highlightCloseFlag = false;
                this.highlightPopUp = false;
                this.highlightCreate = false;

                this.Refresh(false);
            }

            base.OnMouseLeave(e);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Drag coordinates arrive in screen space and are converted to client space before
            // hit-testing.
            Point p = PointToClient(new Point(drgevent.X, drgevent.Y));
            int index = -1;

            TabBarItem item = this.GetItem(p);
            if (item != null && item.Bounds.Contains(p))
            {
                // The left half of a tab means "insert before it" and the right half means "insert
                // after it". Example: a tab at index 2, X 100, width 80: a pointer at x 130 gives
                // 2 and x 150 gives 3.
                if (p.X - item.Bounds.X < item.Bounds.Width / 2)
                    index = this.items.IndexOf(item);
                else
                    index = this.items.IndexOf(item) + 1;
            }

            if (index == -1)
            {
                // When the pointer is past the end of a row, this scans from the last tab back and
                // inserts after the first tab found whose right edge is left of the pointer at
                // that height.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].Bounds.Y <= p.Y && p.Y <= items[i].Bounds.Y + items[i].Bounds.Width &&
                        p.X > items[i].Bounds.X + items[i].Bounds.Width)
                    {
                        index = this.items.IndexOf(items[i]) + 1;
                        break;
                    }
                }
            }

            if (index != -1)
            {
                bool allowed = true;

                // Raised on every DragOver that resolves a position, so it can fire many times per
                // drag. A cancel hides the marker and reports DragDropEffects.None, so no drop
                // follows.
                if (this.OnDraggingTab != null)
                {
                    DraggingTabEventArgs e = new DraggingTabEventArgs(dragItem, index);
                    this.OnDraggingTab(e);
                    allowed = !e.Cancel;
                }

                if (!allowed)
                    index = -1;
            }

            // effetto
            if (index != -1)
                drgevent.Effect = DragDropEffects.Move;
            else
                drgevent.Effect = DragDropEffects.None;

            // refresh
            if (this.dragIndex != index)
            {
                this.dragIndex = index;
                this.Refresh(false);
            }

            base.OnDragOver(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // The Move effect is set only by OnDragOver, so drops the control rejected never get
            // past this check.
            if (drgevent.Effect == DragDropEffects.Move &&
                this.dragItem != null && this.dragIndex != -1)
            {
                int index = items.IndexOf(dragItem);
                // Dropping at the tab's own index or just after it leaves the order unchanged.
                if (this.dragIndex != index && this.dragIndex != index + 1)
                {
                    this.items.RemoveAt(index);
                    // Removing the dragged tab shifts later indices down by one, so a target after
                    // it is reduced first. Example with [A,B,C,D]: dragging A to position 3 gives
                    // [B,C,A,D]. Dragging D to position 0 gives [D,A,B,C].
                    if (this.dragIndex > index && this.dragIndex > 0)
                        this.dragIndex--;
                    this.items.Insert(dragIndex, this.dragItem);
                }

                // Raised for every accepted drop, including ones that left the order unchanged,
                // with the final insertion index.
                if (this.OnDraggedTab != null)
                    this.OnDraggedTab(new DraggedTabEventArgs(this.dragItem, this.dragIndex));

                this.dragPoint = Point.Empty;
                this.dragIndex = -1;
                this.dragItem = null;

                this.Refresh();
            }

            this.AllowDrop = false;

            base.OnDragDrop(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            // Drops the marker when the drag leaves the control; the layout is kept.
            if (this.dragIndex != -1)
            {
                this.dragIndex = -1;
                this.Refresh(false);
            }

            base.OnDragLeave(e);
        }

        protected override void OnDockChanged(EventArgs e)
        {
            // Docking at the bottom flips the tabs to open downward. Every other dock value,
            // including None and Fill, selects Top.
            if (this.Dock == DockStyle.Bottom)
                this.position = TabBarPosition.Bottom;
            else
                this.position = TabBarPosition.Top;

            base.OnDockChanged(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // A size change recalculates the layout, since the row width and the number of rows
            // that fit depend on it.
            this.Refresh();

            base.OnSizeChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The pop-up belongs to this control and is released with it.
                this.popUp.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Events

        /// <summary>
        /// Seleziona un tab.
        /// </summary>
        /// <param name="e">Proprietà dell'evento.</param>
        public delegate void SelectingTab(SelectingTabEventArgs e);

        /// <summary>
        /// Raised only on notify paths: clicks, pop-up picks, and the replacement selections after
        /// Remove, a close, or an empty selection in Calculate. Select, SelectedItem and Add never
        /// raise it.
        /// </summary>
        public event SelectingTab OnSelectingTab;

        /// <summary>
        /// Proprieta dell'evento.
        /// </summary>
        public class SelectingTabEventArgs : EventArgs
        {
            private TabBarItem item;
            private bool cancel;

            /// <summary>
            /// Restituisce l'elemento della tabella.
            /// </summary>
            public TabBarItem Item
            {
                get { return this.item; }
            }

            /// <summary>
            /// Cancella l'evento.
            /// </summary>
            public bool Cancel
            {
                get { return this.cancel; }
                set { this.cancel = value; }
            }

            /// <summary>
            /// Internal construction means only this control creates these args; handlers read Item
            /// and may set Cancel.
            /// </summary>
            internal SelectingTabEventArgs(TabBarItem item)
            {
                this.item = item;
            }
        }

        /// <summary>
        /// Seleziona un tab.
        /// </summary>
        /// <param name="e">Proprietà dell'evento.</param>
        public delegate void SelectedTab(SelectedTabEventArgs e);

        /// <summary>
        /// Raised after the selection list and control visibility have been updated, on the same
        /// notify paths as OnSelectingTab.
        /// </summary>
        public event SelectedTab OnSelectedTab;

        /// <summary>
        /// Proprieta dell'evento.
        /// </summary>
        public class SelectedTabEventArgs : EventArgs
        {
            private TabBarItem item;

            /// <summary>
            /// Restituisce l'elemento della tabella.
            /// </summary>
            public TabBarItem Item
            {
                get { return this.item; }
            }

            public SelectedTabEventArgs(TabBarItem item)
            {
                this.item = item;
            }
        }

        /// <summary>
        /// Deseleziona un tab.
        /// </summary>
        /// <param name="e">Proprietà dell'evento.</param>
        public delegate void LeavedTab(LeavedTabEventArgs e);

        /// <summary>
        /// Raised once for each tab leaving the selection on a notify path, right after its control
        /// is hidden and before the new tab is added.
        /// </summary>
        public event LeavedTab OnLeavedTab;

        /// <summary>
        /// Proprieta dell'evento.
        /// </summary>
        public class LeavedTabEventArgs : EventArgs
        {
            private TabBarItem item;

            /// <summary>
            /// Restituisce l'elemento della tabella.
            /// </summary>
            public TabBarItem Item
            {
                get { return this.item; }
            }

            public LeavedTabEventArgs(TabBarItem item)
            {
                this.item = item;
            }
        }

        /// <summary>
        /// Chiudi un tab.
        /// </summary>
        /// <param name="e">Proprietà dell'evento.</param>
        public delegate void ClosingTab(ClosingTabEventArgs e);

        /// <summary>
        /// Raised only from the close button. Remove and direct Items changes never ask the host
        /// first.
        /// </summary>
        public event ClosingTab OnClosingTab;

        /// <summary>
        /// Proprieta dell'evento.
        /// </summary>
        public class ClosingTabEventArgs : EventArgs
        {
            private TabBarItem item;
            private bool cancel;

            /// <summary>
            /// Restituisce l'elemento della tabella.
            /// </summary>
            public TabBarItem Item
            {
                get { return this.item; }
            }

            /// <summary>
            /// Cancella l'evento.
            /// </summary>
            public bool Cancel
            {
                get { return this.cancel; }
                set { this.cancel = value; }
            }

            internal ClosingTabEventArgs(TabBarItem item)
            {
                this.item = item;
            }
        }

        /// <summary>
        /// Chiuso un tab.
        /// </summary>
        /// <param name="e">Proprietà dell'evento.</param>
        public delegate void ClosedTab(ClosedTabEventArgs e);

        /// <summary>
        /// Raised after the tab has left Items and the selection, before a replacement tab is
        /// selected.
        /// </summary>
        public event ClosedTab OnClosedTab;

        /// <summary>
        /// Proprieta dell'evento.
        /// </summary>
        public class ClosedTabEventArgs : EventArgs
        {
            private TabBarItem item;

            /// <summary>
            /// Restituisce l'elemento della tabella.
            /// </summary>
            public TabBarItem Item
            {
                get { return this.item; }
            }

            internal ClosedTabEventArgs(TabBarItem item)
            {
                this.item = item;
            }
        }

        /// <summary>
        /// Spostare un tab.
        /// </summary>
        /// <param name="e">Proprietà dell'evento.</param>
        public delegate void DraggingTab(DraggingTabEventArgs e);

        public event DraggingTab OnDraggingTab;

        /// <summary>
        /// Proprietà dell'evento.
        /// </summary> 
        public class DraggingTabEventArgs : EventArgs
        {
            private TabBarItem item;
            private int index;
            private bool cancel;

            /// <summary>
            /// Restituisce l'elemento della tabella.
            /// </summary>
            public TabBarItem Item
            {
                get { return this.item; }
            }

            /// <summary>
            /// Restituisce l'indice di ridisposizione (se cancellato viene impostato a -1).
            /// </summary>
            public int Index
            {
                get { return this.index; }
            }

            /// <summary>
            /// Cancella l'evento.
            /// </summary>
            public bool Cancel
            {
                get { return this.cancel; }
                set { this.cancel = value; }
            }

            /// <summary>
            /// The index is an insertion position in the current list, counted before the dragged
            /// tab is taken out.
            /// </summary>
            internal DraggingTabEventArgs(TabBarItem item, int index)
            {
                this.item = item;
                this.index = index;
            }
        }

        /// <summary>
        /// Proprietà dell'evento.
        /// </summary> 
        public delegate void DraggedTab(DraggedTabEventArgs e);

        /// <summary>
        /// Raised once per accepted drop, after the list has been reordered.
        /// </summary>
        public event DraggedTab OnDraggedTab;

        /// <summary>
        /// Proprieta dell'evento.
        /// </summary>
        public class DraggedTabEventArgs : EventArgs
        {
            private TabBarItem item;
            private int index;

            /// <summary>
            /// Restituisce l'elemento della tabella.
            /// </summary>
            public TabBarItem Item
            {
                get { return this.item; }
            }

            /// <summary>
            /// Restituisce l'indice di ridisposizione.
            /// </summary>
            public int Index
            {
                get { return this.index; }
            }

            internal DraggedTabEventArgs(TabBarItem item, int index)
            {
                this.item = item;
                this.index = index;
            }
        }

        /// <summary>
        /// Creazione di un nuovo tab.
        /// </summary>
        /// <param name="e">Proprietà dell'evento.</param>
        public delegate void CreateTab(CreateTabEventArgs e);

        /// <summary>
        /// Attaching a handler is what makes the "+" appear. OnPaint draws it and sets its hit area
        /// only while this event has handlers.
        /// </summary>
        public event CreateTab OnCreateTab;

        /// <summary>
        /// Proprietà dell'evento.
        /// </summary>
        public class CreateTabEventArgs : EventArgs
        {
            internal CreateTabEventArgs()
            {
            }
        }

        #endregion

        #region TabBar Enums

        /// <summary>
        /// Posizione della tabella, per la posizione dei tabs.
        /// </summary>
        public enum TabBarPosition
        {
            /// <summary>
            /// I tabs sono in alto.
            /// </summary>
            Top,

            /// <summary>
            /// I tabs sono in basso.
            /// </summary>
            Bottom,
        }

        /// <summary>
        /// Stile della tabella.
        /// </summary>
        public enum TabBarStyle
        {
            /// <summary>
            /// Uses the Default colours and the Default drawing path.
            /// </summary>
            Default = 0,

            /// <summary>
            /// Draws rounded-rectangle tabs with system control colours.
            /// </summary>
            TaskBar = 1,
            /// <summary>
            /// Draws square-shouldered tabs with 2 px cut corners.
            /// </summary>
            System = 2,

            /// <summary>
            /// Same numeric value as Default, so every switch and comparison treats it exactly as
            /// Default.
            /// </summary>
            Modern = TabBarStyle.Default,
            /// <summary>
            /// Draws through the Default path but with wider padding, -20 spacing, 3 px top inset
            /// and shoulders 5 px further in.
            /// </summary>
            ModernSecond = 3,
        }

        #endregion
    }
}
