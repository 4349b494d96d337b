/*
 * Hosts a ConditionalPopupControl in a drop-down for one cube column. ShowPopup creates the
 * control, and the control is disposed when the drop-down closes. Each close attempt first applies
 * the control's filter and keeps the returned navigator item in PreviousNavigatorState, which this
 * class disposes on its own disposal. Closing is refused while a combo box in the control has its
 * list open. A timestamp set on show and on close blocks a new show within 1E-06 OLE Automation
 * days, about 86 ms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Controls.Cube
{
  internal class ConditionalPopup : ToolStripDropDown
  {
    private ConditionalPopupControl control;
    /// <summary>
    /// UTC time in OLE Automation days (ToOADate) of the last show or close; ShowPopup compares the
    /// current time against it.
    /// </summary>
    private double lastClose;
    /// <summary>
    /// Result of the last ApplyFilter call, or null when the control hid itself because the column
    /// has no filter, old or new.
    /// </summary>
    internal CubeNavigatorItem PreviousNavigatorState;

    internal ConditionalPopup()
    {
      this.Padding = new Padding(1);
    }

    protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
    {
      // Closing is cancelled while the focused combo's list is dropped down, so the filter is not
      // applied in the middle of a pick from that list.
      if ((this.control.ActiveComboBox != null) && this.control.ActiveComboBox.DroppedDown)
      {
        e.Cancel = true;
        return;
      }
      // The filter is applied on every close attempt that gets past the combo check, before
      // base.OnClosing runs.
      this.PreviousNavigatorState = this.control.ApplyFilter();
      // ApplyFilter hides the control when there is neither a new filter nor an old one for the
      // column; base.OnClosing is then skipped.
      if (this.control.Visible)
      {
        base.OnClosing(e);
      }
    }

    protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
    {
      // Removes the host item added by ShowPopup; index 0 works because ShowPopup adds exactly one
      // item per show.
      this.Items.RemoveAt(0);
      base.OnClosed(e);
      // Stamping the close time lets ShowPopup ignore a request that arrives within about 86 ms of
      // this close.
      this.lastClose = DateTime.UtcNow.ToOADate();
      if (this.control != null)
      {
        this.control.Dispose();
        this.control = null;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.PreviousNavigatorState != null)
        {
          this.PreviousNavigatorState.Dispose();
        }
        if (this.control != null)
        {
          this.control.Dispose();
          this.control = null;
        }
      }
      base.Dispose(disposing);
    }

    internal void ShowPopup(Point position, int width, CubeColumn column)
    {
      // The request is dropped while a control is still hosted, or when less than 1E-06 days have
      // passed since the last show or close.
      if ((this.control != null) || (DateTime.UtcNow.ToOADate() - this.lastClose < 1E-06))
      {
        return;
      }
      this.lastClose = DateTime.UtcNow.ToOADate();
      // The assignment inside the constructor call also stores the new control in the field that
      // OnClosing and OnClosed use.
      ToolStripControlHost item = new ToolStripControlHost(this.control = new ConditionalPopupControl(column));
      item.AutoSize = false;
      item.Margin = Padding.Empty;
      item.Padding = Padding.Empty;
      this.Items.Add(item);
      // Subtracting 2 leaves room for the one-pixel Padding on each side set in the constructor.
      item.Width = width - 2;
      item.Height = this.control.Height;
      this.Show(position);
      // Focus is set after Show so that the first value combo is on screen when it receives input.
      this.control.SetFocus();
    }
  }
}
