/*
 * A colour editor for a border's colour set. It works on the set's default colour, both for the
 * swatch and for the colour picker. The swatch is shown only when the grid item is a Border whose
 * colour set uses the default. Picking a new colour writes it back into the same BorderColorType
 * instance, which is then returned.
 */
using System;
using System.Drawing.Design;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using System.Windows.Forms;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport;
using CyraVex.Designer.RDLReport.Element;
using System.Drawing;
using CyraVex.Designer.RDLReport.Types;
using Border = CyraVex.Designer.RDLReport.Types.Border;


namespace CyraVex.Designer.RDLReport.TypeEditors
{
    internal class BorderColorTypeEditor : ColorEditor
    {
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value == null
                || !(e.Value is BorderColorType))
            {
                base.PaintValue(e);
                return;
            }
            BorderColorType bc = (BorderColorType)e.Value;
            // The base ColorEditor paints a Color, so a new argument object is built with the
            // default colour in place of the whole colour set.
            PaintValueEventArgs pvea = new PaintValueEventArgs(e.Context, bc.Default.Color, e.Graphics, e.Bounds);
            base.PaintValue(pvea);
        }
        /// <summary>
        /// When the Border's colour is not using the default, no swatch is offered, because one
        /// default colour would not show the per-side colours. The context is dereferenced without
        /// a null check.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return (context.Instance is Border &&
                   ((Border)context.Instance).BorderColor.UseDefault);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null
                || !(value is BorderColorType))
                return value;

            BorderColorType bc = (BorderColorType)value;
            Color col = bc.Default.Color;
            // The base picker edits a plain Color, so only the default colour is passed in. Its
            // result is compared with that colour below.
            object o = base.EditValue(context, provider, col);
            // Any picked colour becomes the default and resets all four side colours to
            // Color.Empty, which drops per-side colours. A null result, or the old colour that
            // the base editor hands back when the drop-down closes without a pick, changes
            // nothing.
            if (o != null && !col.Equals(o))
            {
                bc.Default = new ReportColor((Color)o);
                bc.Left = new ReportColor(Color.Empty);
                bc.Top = new ReportColor(Color.Empty);
                bc.Right = new ReportColor(Color.Empty);
                bc.Bottom = new ReportColor(Color.Empty);
            }
            return bc;
        }
    }
}
