/*
 * Keeps the weekly-cycle weekday boxes from all being unchecked, passes genuine changes on to
 * FireModifiedEvent, and custom-paints the time list items and the start and stop displays. The
 * list's DrawItem handler and both Paint handlers all hand their graphics, bounds, text and font
 * to Draw. Draw paints a diagonal white-to-gray box with a light gray outline and blue text.
 */
namespace CyraVex.Controls.Data
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using CyraVex.Objects;
  using CyraVex.Resources;
  using CyraVex.Types;

  public partial class TimeControl : UserControl, ILocalizable
  {

    public event TimeModifiedEvent OnTimeModified;

    #region Events Section
    /// <summary>
    /// If this uncheck left no day selected, the box is checked again. When wired to
    /// CheckedChanged, that re-check raises the event once more, and the second pass finds a day
    /// checked and fires the modified event. So unchecking the last day ends with it checked and
    /// one notification sent. The other weekday handlers below follow the same rule.
    /// </summary>
    private void cbCycleWeeklySaturday_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.cbCycleWeeklyMonday.Checked && !this.cbCycleWeeklyTuesday.Checked &&
          !this.cbCycleWeeklyWednesday.Checked && !this.cbCycleWeeklyThursday.Checked &&
          !this.cbCycleWeeklyFriday.Checked && !this.cbCycleWeeklySaturday.Checked &&
          !this.cbCycleWeeklySunday.Checked)
        this.cbCycleWeeklySaturday.Checked = true;
      else
        this.FireModifiedEvent();
    }
    private void cbCycleWeeklySunday_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.cbCycleWeeklyMonday.Checked && !this.cbCycleWeeklyTuesday.Checked &&
          !this.cbCycleWeeklyWednesday.Checked && !this.cbCycleWeeklyThursday.Checked &&
          !this.cbCycleWeeklyFriday.Checked && !this.cbCycleWeeklySaturday.Checked &&
          !this.cbCycleWeeklySunday.Checked)
        this.cbCycleWeeklySunday.Checked = true;
      else
        this.FireModifiedEvent();
    }
    private void cbCycleWeeklyThursday_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.cbCycleWeeklyMonday.Checked && !this.cbCycleWeeklyTuesday.Checked &&
          !this.cbCycleWeeklyWednesday.Checked && !this.cbCycleWeeklyThursday.Checked &&
          !this.cbCycleWeeklyFriday.Checked && !this.cbCycleWeeklySaturday.Checked &&
          !this.cbCycleWeeklySunday.Checked)
        this.cbCycleWeeklyThursday.Checked = true;
      else
        this.FireModifiedEvent();
    }
    private void cbCycleWeeklyTuesday_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.cbCycleWeeklyMonday.Checked && !this.cbCycleWeeklyTuesday.Checked &&
          !this.cbCycleWeeklyWednesday.Checked && !this.cbCycleWeeklyThursday.Checked &&
          !this.cbCycleWeeklyFriday.Checked && !this.cbCycleWeeklySaturday.Checked &&
          !this.cbCycleWeeklySunday.Checked)
        this.cbCycleWeeklyTuesday.Checked = true;
      else
        this.FireModifiedEvent();
    }
    private void cbCycleWeeklyWednesday_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.cbCycleWeeklyMonday.Checked && !this.cbCycleWeeklyTuesday.Checked &&
          !this.cbCycleWeeklyWednesday.Checked && !this.cbCycleWeeklyThursday.Checked &&
          !this.cbCycleWeeklyFriday.Checked && !this.cbCycleWeeklySaturday.Checked &&
          !this.cbCycleWeeklySunday.Checked)
        this.cbCycleWeeklyWednesday.Checked = true;
      else
        this.FireModifiedEvent();
    }
    private void lbTimeDisplay_DrawItem(object sender, DrawItemEventArgs e)
    {
      // ListBox can raise DrawItem with Index -1, for example when it has no items, so indexing
      // Items is skipped. The bounds are shifted down one pixel and shortened by one to leave a
      // gap between items. Bounds (0,20,100,16) become (0,21,100,15).
      if (e.Index >= 0)
        Draw(e.Graphics,
             new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1),
             this.lbTimeDisplay.Items[e.Index].ToString(),
             ((Control)sender).Font);
    }
    /// <summary>
    /// ClipRectangle is only the invalidated area, so the box is fitted to that area rather than to
    /// the whole control.
    /// </summary>
    private void tbStopDisplay_Paint(object sender, PaintEventArgs e)
    {
      Draw(e.Graphics,
           e.ClipRectangle,
           ((Control)sender).Text,
           ((Control)sender).Font);
    }
    private void tbStartDisplay_Paint(object sender, PaintEventArgs e)
    {
      Draw(e.Graphics,
           e.ClipRectangle,
           ((Control)sender).Text,
           ((Control)sender).Font);
    }
    #endregion

    #region Methods Section

    /// <summary>
    /// The painted box stays within r. The gradient runs from white at the top-left to light gray
    /// at the bottom-right.
    /// </summary>
    void Draw(Graphics g, Rectangle r, string s, Font f)
    {

      // A null or empty string paints nothing, not even the background.
      if (!string.IsNullOrEmpty(s))
      {

        using (Brush backColorBrush = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.White, Color.FromArgb(240, 240, 240), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal))
        {
          g.FillRectangle(backColorBrush, r);
        }

        // The outline rectangle is one pixel narrower and shorter than r, because DrawRectangle
        // strokes the right and bottom edges one pixel past the given size.
        using (Pen border = new Pen(Color.FromArgb(235, 235, 235)))
          g.DrawRectangle(Pens.LightGray, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));

        // The text is drawn last so it sits on top of the fill and outline.
        g.DrawString(s, f, Brushes.Blue, r, CENTER_FORMAT);

      }

    }
    #endregion


  }

}
