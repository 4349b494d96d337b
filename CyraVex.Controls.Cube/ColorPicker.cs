using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Controls.Cube
{
    /// <summary>
    /// A colour swatch; a click opens the colour dialog and a new colour raises OnValueChanged.
    /// </summary>
    internal class ColorPicker : Control
    {
        /// <summary>
        /// A public delegate field rather than an event, so a plain assignment replaces any earlier
        /// handler instead of adding to it.
        /// </summary>
        public EventHandler OnValueChanged;

        Color value = Color.White;

        public ColorPicker()
        {
            // Double buffering and redrawing on resize keep the swatch from flickering and repaint
            // it whenever its size changes.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color Value
        {
            get { return value; }
            set
            {
                // Setting the same colour does nothing, so OnValueChanged fires only on a real
                // change.
                if (this.value == value)
                    return;
                this.value = value;
                Invalidate();
                if (OnValueChanged != null)
                    OnValueChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            // Leaves a 2-pixel margin; the border is drawn one pixel short of the fill's width and
            // height because DrawRectangle covers Width+1 by Height+1 pixels.
            r.Inflate(-2, -2);
            using (Brush b = new SolidBrush(Enabled ? value : SystemColors.Control))
                e.Graphics.FillRectangle(b, r);
            e.Graphics.DrawRectangle(Enabled ? Pens.Black : Pens.Gray, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = value;
                // The picked RGB takes the alpha of the current value: a current alpha of 128 with
                // red picked gives (128, 255, 0, 0), still half transparent.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Value = Color.FromArgb(value.A, dialog.Color);
            }
        }
    }
}
