/*
 * Draws a face that looks like a combo box, whose choices are the items of a ContextMenuStrip; a
 * mouse down shows that menu below the control, and the caption is the text of the item at
 * SelectedIndex. When the menu opens, the item at selectedIndex is checked. A tick count saved
 * when the menu closes makes a mouse down within 200 ms of the close hide the menu instead of
 * reopening it. SelectedIndex repaints the control only when its value changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CyraVex.Controls.Cube
{
  internal class MenualComboBox : Control
  {
    internal ContextMenuStrip Context;
    /// <summary>
    /// UTC ticks of the last menu close; OnMouseDown uses it to avoid reopening the menu at once.
    /// </summary>
    private long ticks;
    private StringFormat stringFormat;
    private int selectedIndex;

    internal int SelectedIndex
    {
      get { return this.selectedIndex; }
      set
      {
        if (this.selectedIndex != value)
        {
          this.selectedIndex = value;
          this.Refresh();
        }
      }
    }

    internal MenualComboBox()
    {
      this.Context = new ContextMenuStrip();
      this.Context.Opening += new CancelEventHandler(Context_Opening);
      this.Context.Closed += new ToolStripDropDownClosedEventHandler(Context_Closed);
      this.stringFormat = new StringFormat(StringFormatFlags.NoWrap);
      this.stringFormat.LineAlignment = StringAlignment.Center;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.Context.Opening -= new CancelEventHandler(Context_Opening);
        this.Context.Closed -= new ToolStripDropDownClosedEventHandler(Context_Closed);
        this.Context.Dispose();
        if (this.stringFormat != null) this.stringFormat.Dispose();
      }
      base.Dispose(disposing);
    }

    private void Context_Opening(object sender, CancelEventArgs e)
    {
      for (int index = 0; index < this.Context.Items.Count; index++)
      {
        ToolStripMenuItem item = this.Context.Items[index] as ToolStripMenuItem;
        if (item != null)
        {
          // Only ToolStripMenuItem entries are checked or unchecked, but index counts every item,
          // so the positions match SelectedIndex.
          item.Checked = this.selectedIndex == index;
        }
      }
    }

    private void Context_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      this.ticks = DateTime.UtcNow.Ticks;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      int height = this.Height;
      Rectangle rectangle = new Rectangle(new Point(0, 0), this.Size);
      // Uses visual-style drawing when it is available, and otherwise a white box with a classic
      // combo button.
      if (ComboBoxRenderer.IsSupported)
      {
        ComboBoxRenderer.DrawTextBox(g, rectangle, System.Windows.Forms.VisualStyles.ComboBoxState.Pressed);
        ComboBoxRenderer.DrawDropDownButton(g, new Rectangle(this.Width - height, 0, height, height), System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
      }
      else
      {
        g.FillRectangle(Brushes.White, rectangle);
        ControlPaint.DrawComboButton(g, this.Width - height, 0, height, height, ButtonState.Normal);
        g.DrawRectangle(Pens.Black, 0, 0, Width, Height - 1);
      }
      string s = string.Empty;
      // An index at or past the item count draws an empty caption.
      if (this.selectedIndex < this.Context.Items.Count)
      {
        s = this.Context.Items[this.selectedIndex].Text;
      }
      g.DrawString(s, this.Font, Brushes.Black, new Rectangle(2, 0, Width, Height), this.stringFormat);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // Ticks / 10000 gives milliseconds; for example, 2,500,000 ticks since the close is 250 ms,
      // which is over 200, so the menu opens.
      if ((((DateTime.UtcNow.Ticks - this.ticks) / 10000) > 200) && !this.Context.Visible)
      {
        // Every item is made 22 pixels high and one pixel narrower than the control, and the menu
        // is at least as wide as the control.
        Size size = new Size(this.Width, 22);
        this.Context.MinimumSize = size;
        size.Width -= 1;
        foreach (ToolStripMenuItem item in this.Context.Items)
        {
          item.AutoSize = false;
          item.Size = size;
        }
        // The menu opens one pixel above the bottom edge, so it overlaps the control's border.
        this.Context.Show(this, 0, this.Height - 1);
      }
      else
        this.Context.Hide();
    }
  }
}
