/*
 * Draws a scrollable, owner-painted list of items, each with a small image and a text, that the
 * user can hover, press and pick. Painting shows up to ITEM_SIZE_COUNT rows, starting at the
 * scroll bar's value. Each paint also stores every item's hit rectangle in its Bounds, and the
 * mouse handlers look items up by those rectangles, so hit testing always follows the last paint.
 * Three indices share the state: highlight for the hovered row, select for a pending press or key
 * jump, and selectedIndex for the committed choice, which is reported through OnItemSelect. The
 * scroll range and the automatic size are worked out only when the control becomes visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyraVex.Designer.Editor.Controls
{
  /// <summary>
  /// Items are added to the public Items list directly; nothing here repaints or resizes the
  /// control when they change, so the list should be filled before the control is shown.
  /// </summary>
  internal class EditorSelect : Control
  {
    public delegate void ItemHighlight(object sender, EditorSelectItem item);
    public event ItemHighlight OnItemHighlight;

    public delegate void ItemSelect(object sender, EditorSelectItem item);
    public event ItemSelect OnItemSelect;

    /// <summary>
    /// Layout metrics are set once in the constructor and used by painting, hit testing and auto
    /// sizing, so changing one changes all three.
    /// </summary>
    private Int32 BORDER_SIZE;
    private Font FONT;
    private Int32 ITEM_HEIGHT;
    private Int32 ITEM_SIZE_COUNT;
    private const Int32 ITEM_SIZE_MINIMUM = 45;
    private StringFormat TEXT_FORMAT;

    private Boolean autoSize;
    public Boolean AutoSize
    {
      get
      {
        return this.autoSize;
      }

      set
      {
        this.autoSize = value;
      }
    }

    /// <summary>
    /// Items are painted in list order, and their Bounds are rewritten by every paint.
    /// </summary>
    private List<EditorSelectItem> items;
    public List<EditorSelectItem> Items
    {
      get
      {
        return this.items;
      }
    }

    /// <summary>
    /// The committed choice; -1 means nothing is chosen.
    /// </summary>
    private Int32 selectedIndex;
    public Int32 SelectedIndex
    {
      get
      {
        return this.selectedIndex;
      }

      set
      {
        this.selectedIndex = value;

        // Any index above 0 is clamped to the last item and used as the scroll value, which makes
        // the chosen row the top visible one. It only scrolls when there are more items than
        // visible rows; otherwise, and for 0 or -1, the list scrolls back to the top.
        if (this.selectedIndex > 0)
        {
          this.strap.Value = Math.Max(0, (this.items.Count > ITEM_SIZE_COUNT) ? Math.Min(this.items.Count - 1, this.selectedIndex) : 0);
        }
        else
        {
          this.strap.Value = 0;
        }
      }
    }

    /// <summary>
    /// Index of the row under the mouse while no button is held, or -1; it gets a border when
    /// painted.
    /// </summary>
    private Int32 highlight;
    /// <summary>
    /// Index of the row pressed but not yet released, or of the row found by a key jump, or -1; it
    /// gets the pressed fill.
    /// </summary>
    private Int32 select;

    private ToolTip help;
    private VScrollBar strap;

    public EditorSelect()
    {
      // Opaque plus AllPaintingInWmPaint means OnPaint must cover the whole client area itself,
      // which it does with the white fill and the border.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

      this.BORDER_SIZE = 1;
      this.FONT = new Font("Segoe UI", 9, FontStyle.Regular);
      this.ITEM_HEIGHT = 19;
      this.ITEM_SIZE_COUNT = 9;

      this.TEXT_FORMAT = new StringFormat();
      this.TEXT_FORMAT.Alignment = StringAlignment.Near;
      this.TEXT_FORMAT.LineAlignment = StringAlignment.Center;

      this.Height = 100;
      this.Margin = new Padding(0);
      this.Padding = new Padding(0);
      this.Width = 100;

      this.autoSize = true;

      this.items = new List<EditorSelectItem>();
      this.selectedIndex = -1;
      this.highlight = -1;
      this.select = -1;

      this.help = new ToolTip();

      // The real range of the scroll bar is set in OnVisibleChanged; until then it stays hidden
      // and its Maximum is only a placeholder.
      this.strap = new VScrollBar();
      this.strap.Minimum = 0;
      this.strap.Maximum = Int32.MaxValue;
      this.strap.Visible = false;
      this.Controls.Add(this.strap);

      // Every scroll change repaints, which also moves the item Bounds to their new rows.
      this.strap.ValueChanged += new EventHandler(strap_ValueChanged);
    }

    private void strap_ValueChanged(object sender, EventArgs e)
    {
      this.Refresh();
    }

    /// <summary>
    /// Item images are drawn at their own size, centred in an ITEM_HEIGHT square to the left of the
    /// text area; they are not scaled.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;

      if (g != null && this.Width > 0 && this.Height > 0)
      {
        // Der Hintergrund
        g.FillRectangle(Brushes.White, new Rectangle(BORDER_SIZE, BORDER_SIZE, this.Width - 2 * BORDER_SIZE, this.Height - 2 * BORDER_SIZE));

        // Der Rahmen
        using (Pen pen = new Pen(Color.FromArgb(180, 180, 180), BORDER_SIZE))
        {
          g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
        }

        // Zeichne die Elemente - was zeichnen?
        Int32 x, y, e_height;

        x = BORDER_SIZE;
        y = BORDER_SIZE;
        // Index of the last visible row. For example, with 15 items and a scroll value of 6 it is
        // min(15, 15) - 1 = 14, so rows 6 to 14 are drawn.
        e_height = Math.Min(this.items.Count, this.strap.Value + ITEM_SIZE_COUNT) - 1;

        for (Int32 i = 0; i < this.items.Count; i++)
        {
          // The text area starts one ITEM_HEIGHT to the right of the border, which leaves a square
          // image column, and it stops before the scroll bar and the right border.
          if (this.strap.Value <= i && i <= e_height)
          {
            // Zeichne Element im sichtbaren Bereich
            Rectangle area = new Rectangle(x + this.ITEM_HEIGHT, y, this.Width - (x + this.ITEM_HEIGHT) - strap.Width - this.BORDER_SIZE - 1, this.ITEM_HEIGHT);

            // Wenn Element gewählt ist, es gehört nicht zum Highlight
            if (this.select == -1 && i == this.selectedIndex)
            {
              // The pressed fill replaces the committed fill while a press is pending, so only one
              // row looks pressed.
              using (Brush brush = new LinearGradientBrush(area, Color.FromArgb(255, 252, 242), Color.FromArgb(255, 236, 181), LinearGradientMode.Vertical))
              {
                g.FillRectangle(brush, area);
              }
            }
            else if (i == this.select)
            {
              using (Brush brush = new LinearGradientBrush(area, Color.FromArgb(254, 247, 213), Color.FromArgb(255, 229, 159), LinearGradientMode.Vertical))
              {
                g.FillRectangle(brush, area);
              }
            }

            // Wenn Element gewählt ist, dann einen Rand zeichnen
            if (i == this.selectedIndex || i == this.highlight)
            {
              // Both the committed row and the hovered row get the same border, which can sit on
              // top of either fill.
              using (Pen p = new Pen(Color.FromArgb(229, 195, 101)))
              {
                g.DrawRectangle(p, area);
              }
            }

            EditorSelectItem item = this.items[i];

            if (item.Image != null)
            {
              g.DrawImage(item.Image, x + (this.ITEM_HEIGHT - item.Image.Width) / 2, y + (this.ITEM_HEIGHT - item.Image.Height) / 2);
            }

            if (String.IsNullOrEmpty(item.Text) == false)
            {
              g.DrawString(item.Text, this.FONT, Brushes.Black, area, this.TEXT_FORMAT);
            }

            // Zone aktualisieren
            item.Bounds = new Rectangle(area.X - this.ITEM_HEIGHT, area.Y, area.Width + this.ITEM_HEIGHT, area.Height);

            // Rows are stacked from the top border, ITEM_HEIGHT pixels apart, whatever the scroll
            // offset is.
            y += this.ITEM_HEIGHT;
          }
          else
          {
            // Element lag außerhalb des sichtbaren Bereich
            this.items[i].Bounds = Rectangle.Empty;
          }
        }
      }
    }

    /// <summary>
    /// Finds the pressed row with the Bounds of the last paint; a click outside every row sets
    /// select to -1. Nothing is committed until the button is released.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      // Auf welchem Item landete der Mausklick? 
      Int32 item = -1;

      for (Int32 i = 0; i < this.items.Count; i++)
      {
        if (this.items[i].Bounds.Contains(e.Location))
        {
          item = i;

          break;
        }
      }

      // Repaints only when the pending row changes, so repeated clicks on the same row do not
      // cause extra paints.
      if (this.select != item)
      {
        this.select = item;

        this.Refresh();
      }

      base.OnMouseDown(e);
    }

    /// <summary>
    /// A press commits only if the button is released over the same row and that row is not already
    /// chosen. In every case the pending press is cleared, and the control repaints.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (this.select != -1)
      {
        if (this.items[this.select].Bounds.Contains(e.Location) == true && this.select != this.selectedIndex)
        {
          // The field is written directly, not through the property, so committing a choice never
          // scrolls the list.
          this.selectedIndex = select;

          if (this.OnItemSelect != null)
          {
            this.OnItemSelect(this, (this.select != -1) ? this.items[this.select] : null);
          }
        }

        this.select = -1;

        this.Refresh();
      }

      base.OnMouseUp(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Hover tracking pauses while any mouse button is down, so the highlight stays put during a
      // press.
      if (MouseButtons == MouseButtons.None)
      {
        // Über welchem Item befindet sich die Maus? 
        Int32 item = -1;

        for (Int32 i = 0; i < this.items.Count; i++)
        {
          if (this.items[i].Bounds.Contains(e.Location))
          {
            item = i;

            break;
          }
        }

        // The tooltip, the OnItemHighlight event and the repaint run only when the hovered row
        // changes. The event gets null when the mouse leaves every row.
        if (this.highlight != item)
        {
          this.highlight = item;

          EditorSelectItem sel_item = (item != -1) ? this.items[item] : null;

          // Tooltip
          this.help.SetToolTip(this, String.Empty);
          // The old tooltip is cleared before the new row's text is set. A title is set only when
          // the item has one.
          this.help.RemoveAll();
          if (sel_item != null)
          {
            if (String.IsNullOrEmpty(sel_item.ToolTipTitle) == false)
            {
              this.help.ToolTipTitle = sel_item.ToolTipTitle;
            }

            if (String.IsNullOrEmpty(sel_item.ToolTipText) == false)
            {
              this.help.SetToolTip(this, sel_item.ToolTipText);
            }
          }

          // Es hat sich ein Highlight geändert, diese Information versenden!
          if (this.OnItemHighlight != null)
          {
            this.OnItemHighlight(this, sel_item);
          }

          // Neu zeichnen, damit das Highlight sichtbar wird
          this.Refresh();
        }
      }

      base.OnMouseMove(e);
    }

    /// <summary>
    /// Scrolls one row for every ITEM_HEIGHT units of wheel delta, rounding towards zero. For
    /// example, a delta of 120 gives 120 / 19 = 6 rows up, and -120 gives 6 rows down.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      Int32 value = e.Delta / this.ITEM_HEIGHT;

      if (value != 0)
      {
        // Maximum - LargeChange + 1 is the highest value the scroll bar can reach. Clamping to it
        // keeps the last page full and avoids an out-of-range value.
        this.strap.Value = Math.Max(0, Math.Min(this.strap.Maximum - this.strap.LargeChange + 1, this.strap.Value - value));
      }

      base.OnMouseWheel(e);
    }

    /// <summary>
    /// Jumps to the next item whose text begins with the pressed key. The key value is cast
    /// straight to a character and compared case-sensitively with the first character.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (this.items.Count > 0)
      {
        Char key = (Char)e.KeyValue;
        // The search starts one row below the top visible row and wraps around. For example, with
        // 5 items and a scroll value of 2, it checks indices 3, 4, 0, 1, 2.
        Int32 start = this.strap.Value + 1;

        for (Int32 i = 0; i < this.items.Count; i++)
        {
          Int32 index = (i + start) % this.items.Count;

          if (this.items[index] != null && String.IsNullOrEmpty(this.items[index].Text) == false && this.items[index].Text.Length > 0 && this.items[index].Text[0] == key)
          {
            // The match becomes the top row as far as the scroll range allows. It is only marked
            // as pending, so no OnItemSelect event is raised and selectedIndex is left as it was.
            this.strap.Value = Math.Max(0, Math.Min(this.strap.Maximum - this.strap.LargeChange + 1, index));
            this.select = index;
            this.Refresh();

            break;
          }
        }
      }

      base.OnKeyDown(e);
    }

    /// <summary>
    /// Keeps the scroll bar pinned inside the right border at the full inner height. The null check
    /// covers size changes that happen before the constructor creates the scroll bar.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
      if (this.strap != null)
      {
        this.strap.Bounds = new Rectangle(this.Width - strap.Width - BORDER_SIZE, this.BORDER_SIZE, this.strap.Width, this.Height - 2 * BORDER_SIZE);
      }

      base.OnSizeChanged(e);
    }

    /// <summary>
    /// Auto size and the scroll range are worked out only here, from the items present when the
    /// control is shown.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
      if (this.Visible == true)
      {
        if (this.autoSize == true)
        {
          float width = ITEM_SIZE_MINIMUM;

          foreach (EditorSelectItem item in this.items)
          {
            // The widest text plus 10% wins, but never less than ITEM_SIZE_MINIMUM. For example, a
            // 100-pixel text gives 110.
            width = Math.Max(width, TextRenderer.MeasureText(item.Text, FONT).Width * 1.1f);
          }

          // Adds room for both borders, the image column and the scroll bar.
          width += (2 * this.BORDER_SIZE) + this.ITEM_HEIGHT + this.strap.Width;

          float height = 2 * this.BORDER_SIZE;

          if (this.items.Count > 0)
          {
            // Shows at most ITEM_SIZE_COUNT rows. For example, 4 items give 2 + 19 * 4 = 80
            // pixels, and 12 items give 2 + 19 * 9 = 173.
            height += this.ITEM_HEIGHT * Math.Min(this.ITEM_SIZE_COUNT, this.items.Count);
          }
          else
          {
            // An empty list still gets the full height of ITEM_SIZE_COUNT rows.
            height += this.ITEM_HEIGHT * this.ITEM_SIZE_COUNT;
          }

          this.Size = new SizeF(width, height).ToSize();
        }

        if (this.strap != null)
        {
          // The scroll bar is always shown but only enabled when there are more items than visible
          // rows.
          this.strap.Enabled = (this.items.Count > this.ITEM_SIZE_COUNT);
          this.strap.LargeChange = ITEM_SIZE_COUNT;
          // Sets Maximum so that the highest reachable value is items - visible rows. For example,
          // 15 items give Maximum 6 + 8 = 14 and a top value of 14 - 9 + 1 = 6; 5 items give
          // Maximum 8 and a top value of 0.
          this.strap.Maximum = Math.Max(0, this.items.Count - this.ITEM_SIZE_COUNT) + this.ITEM_SIZE_COUNT - 1;
          this.strap.Minimum = 0;
          this.strap.SmallChange = 1;

          this.strap.Visible = true;
        }
      }

      base.OnVisibleChanged(e);
    }

    /// <summary>
    /// Releases the font, the string format, the tooltip and the scroll bar made in the
    /// constructor. Item images belong to the caller and are not disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing == true)
      {
        this.FONT.Dispose();
        this.TEXT_FORMAT.Dispose();
        this.help.Dispose();
        this.strap.Dispose();
      }

      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// One row of an EditorSelect: an image, a text, tooltip strings and a free Tag. The Tag is
  /// carried along so that handlers can map a chosen row back to their own object.
  /// </summary>
  internal class EditorSelectItem
  {
    private Image image;
    private String text;
    private String toolTipTitle;
    private String toolTipText;
    private Object tag;
    /// <summary>
    /// Hit rectangle written by EditorSelect.OnPaint, covering the image column and the text area
    /// of the row. It is empty while the row is scrolled out of view.
    /// </summary>
    private Rectangle bounds;

    public Image Image
    {
      get
      {
        return this.image;
      }
      set
      {
        this.image = value;
      }
    }

    public String Text
    {
      get
      {
        return this.text;
      }
      set
      {
        this.text = value;
      }
    }

    public String ToolTipTitle
    {
      get
      {
        return this.toolTipTitle;
      }
      set
      {
        this.toolTipTitle = value;
      }
    }

    public String ToolTipText
    {
      get
      {
        return this.toolTipText;
      }
      set
      {
        this.toolTipText = value;
      }
    }

    public Object Tag
    {
      get
      {
        return this.tag;
      }
      set
      {
        this.tag = value;
      }
    }

    internal Rectangle Bounds
    {
      get
      {
        return this.bounds;
      }
      set
      {
        this.bounds = value;
      }
    }

    public EditorSelectItem()
    {
    }

    public EditorSelectItem(Image image, String text)
      : this()
    {
      this.image = image;
      this.text = text;
    }

    public EditorSelectItem(Image image, String text, String toolTipTitle, String toolTipText)
      : this()
    {
      this.image = image;
      this.text = text;
      this.toolTipTitle = toolTipTitle;
      this.toolTipText = toolTipText;
    }

    public EditorSelectItem(Image image, String text, String toolTipTitle, String toolTipText, Object tag)
      : this()
    {
      this.image = image;
      this.text = text;
      this.toolTipTitle = toolTipTitle;
      this.toolTipText = toolTipText;
      this.tag = tag;
    }
  }
}
