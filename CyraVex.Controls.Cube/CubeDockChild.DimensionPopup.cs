/*
 * Shows a dimension picker as a drop-down: ShowPopup builds a new DimensionPopupControl, hosts it
 * as the only item and shows it, and closing removes and disposes it again. The control field is
 * non-null only between ShowPopup and OnClosed, so it also marks the popup as open. lastClose
 * blocks reopening right after a close, and the control's PreviousNavigatorState is kept on the
 * popup and disposed with it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
    internal class DimensionPopup : ToolStripDropDown
    {
        internal CubeNavigatorItem PreviousNavigatorState;
        DimensionPopupControl control;
        double lastClose;

        internal DimensionPopup()
        {
            Padding = new System.Windows.Forms.Padding(1);
            AutoClose = true;
        }

        protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
        {
            if (control.MenuIsShow)
            {
                e.Cancel = true;
                return;
            }
            PreviousNavigatorState = control.PreviousNavigatorState;
            if (PreviousNavigatorState != null)
            {
                base.OnClosing(e);
            }
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            // Index 0 is the host added in ShowPopup; setting control to null below lets ShowPopup
            // open the popup again.
            Items.RemoveAt(0);
            base.OnClosed(e);
            lastClose = DateTime.UtcNow.ToOADate();
            control.Init(null, null, 0);
            control.Dispose();
            control = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (PreviousNavigatorState != null)
                {
                    PreviousNavigatorState.Dispose();
                }
                if (control != null)
                {
                    control.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        internal void ShowPopup(Point position, int width, DimensionSpace dimension, MeasureSpace measure)
        {
            // OADate counts days, so 0.000001 is about 86 ms; a show request that arrives within
            // that gap after the last show or close is ignored.
            if ((control != null) || (DateTime.UtcNow.ToOADate() - lastClose) < 0.000001)
            {
                return;
            }
            lastClose = DateTime.UtcNow.ToOADate();
            ToolStripControlHost host = new ToolStripControlHost(control = new DimensionPopupControl());
            control.Init(dimension, measure, width - 2);
            host.AutoSize = false;
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            host.Size = control.Size;
            Items.Add(host);
            Show(position);
            control.SetFocus();
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // Keys go to the hosted control first, and base handling runs only if it does not
            // consume them.
            return control.txtEdit_PreviewKeyDown(keyData) || base.ProcessCmdKey(ref m, keyData);
        }
    }
}
