using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using CyraVex.Document.Template.Dashboard.Enums.System;

namespace CyraVex.Document.Template.Dashboard.UI.Design
{
    /// <summary>
    /// <c>ColorInfoEditor</c> edits the main color of a <c>ColorInfo</c> object.
    /// </summary>
    public class ColorInfoEditor : ColorEditor 
    {
        /// <summary>
        /// Gradient colors are not edited by the drop-down, so the returned Editstyle is <c>None</c> for them.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.PropertyDescriptor != null)
            {
                object o = context.PropertyDescriptor.GetValue(context.Instance);

                if (o != null)
                {
                    ColorInfo info = (ColorInfo)o;

                    if (info.Type == ColorType.Gradient)
                    {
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
            // Returns a new ColorInfo carrying over Type and GradientColor so that the grid
            // registers the change.
            ColorInfo b2Color = (ColorInfo)value;

            Color c = b2Color == null ? Color.Empty : b2Color.Color;

            c = (Color)base.EditValue(context, provider, c);

            ColorInfo newB2Color = new ColorInfo();
            if (b2Color != null)
            {
                newB2Color.GradientColor = b2Color.GradientColor;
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
                    ColorInfo b2Color = (ColorInfo)e.Value;

                    if (b2Color != null)
                    {
                        if (b2Color.Type == ColorType.Solid)
                        {
                            SolidBrush brush = new SolidBrush(b2Color.Color);
                            e.Graphics.FillRectangle(brush, e.Bounds);
                            brush.Dispose();
                        }
                        else if (b2Color.Type == ColorType.Gradient)
                        {
                            // ColorInfo has no direction, so the preview is always horizontal.
                            System.Drawing.Drawing2D.LinearGradientBrush brush = 
                                new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, b2Color.Color, b2Color.GradientColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                            e.Graphics.FillRectangle(brush, e.Bounds);
                            brush.Dispose();
                        }
                    }
                    else
                    {
                        e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                    }
                }
            }
            else
            {
                base.PaintValue(e);
            }
        }
    }
}
