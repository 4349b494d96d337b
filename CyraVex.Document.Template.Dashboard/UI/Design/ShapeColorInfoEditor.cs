/*
 * Lets the property grid edit a ShapeColorInfo through the standard color drop-down, which changes
 * only the main color, and paints a small preview swatch of the value. For gradients the drop-down
 * is switched off, and the preview draws the two colors in the chosen gradient direction. Editing
 * returns a fresh object that carries over every other setting, leaving the one passed in
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

using CyraVex.Document.Template.Dashboard.Enums.System;

namespace CyraVex.Document.Template.Dashboard.UI.Design
{
    /// <summary>
    /// <c>ShapeColorInfoEditor</c> edits the main color of a <c>ShapeColorInfo</c> object.
    /// </summary>
    public class ShapeColorInfoEditor : ColorEditor
    {
        /// <summary>
        /// Gradient colors are not edited by the drop-down, so the returned Editstyle is <c>None</c> for them.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.PropertyDescriptor != null)
            {
                // Reads the current property value from the selected object; the cast below
                // expects that value to be a ShapeColorInfo.
                object o = context.PropertyDescriptor.GetValue(context.Instance);

                if (o != null)
                {
                    ShapeColorInfo info = (ShapeColorInfo)o;

                    if (info.Type == ColorType.Gradient)
                    {
                        // With no edit style the grid shows no drop-down button for the whole
                        // value.
                        return UITypeEditorEditStyle.None;
                    }
                }
            }

            return base.GetEditStyle(context);
        }

        /// <summary>
        /// This method is overridden to edit the value 
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ShapeColorInfo b2Color = (ShapeColorInfo)value;

            // A null value starts the color picker at Color.Empty and ends with a default
            // ShapeColorInfo that holds only the picked color.
            Color c = b2Color == null ? Color.Empty : b2Color.Color;

            // The base ColorEditor works on a plain Color, so only the main color passes through
            // the picker.
            c = (Color)base.EditValue(context, provider, c);

            // Builds a separate object instead of changing b2Color; the four copies below keep
            // every setting except the main color.
            ShapeColorInfo newB2Color = new ShapeColorInfo();
            if (b2Color != null)
            {
                newB2Color.GradientColor = b2Color.GradientColor;
                newB2Color.GradientType = b2Color.GradientType;
                newB2Color.Transparency = b2Color.Transparency;
                newB2Color.Type = b2Color.Type;
            }
            newB2Color.Color = c;

            return newB2Color;
        }

        /// <summary>
        /// This method is overridden to paint the preview image for the custom data type.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            // If the given argument contains ColorInfo data type, then paint the preview, otherwise paint as usual
            if (e.Value is ColorInfo)
            {
                if (e.Graphics != null)
                {
                    ShapeColorInfo b2Color = (ShapeColorInfo)e.Value;

                    if (b2Color != null)
                    {
                        if (b2Color.Type == ColorType.Solid)
                        {
                            // Each brush is disposed right after its fill because it serves only
                            // this preview.
                            SolidBrush brush = new SolidBrush(b2Color.Color);
                            e.Graphics.FillRectangle(brush, e.Bounds);
                            brush.Dispose();
                        }
                        else
                        {
                            if (b2Color.Type == ColorType.Gradient)
                            {
                                // Starts at Horizontal, so a GradientType outside the four listed
                                // cases still draws a horizontal gradient.
                                LinearGradientMode mode = LinearGradientMode.Horizontal;
                                switch (b2Color.GradientType)
                                {
                                    case GradientType.Horizontal:
                                        mode = LinearGradientMode.Horizontal;
                                        break;
                                    case GradientType.Vertical:
                                        mode = LinearGradientMode.Vertical;
                                        break;
                                    case GradientType.ForwardDiagonal:
                                        mode = LinearGradientMode.ForwardDiagonal;
                                        break;
                                    case GradientType.BackwardDiagonal:
                                        mode = LinearGradientMode.BackwardDiagonal;
                                        break;
                                }
                                // The gradient runs from Color to GradientColor across e.Bounds;
                                // Transparency is not applied to the preview.
                                LinearGradientBrush brush = new LinearGradientBrush(e.Bounds, b2Color.Color, b2Color.GradientColor, mode);
                                e.Graphics.FillRectangle(brush, e.Bounds);
                                brush.Dispose();
                            }
                        }
                    }
                    else
                    {
                        // A null value is shown as a plain white swatch.
                        e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                    }
                }
            }
            else
            {
                // Any other value type gets the standard ColorEditor swatch.
                base.PaintValue(e);
            }
        }
    }
}
