/*
 * Adapts the standard colour editor to ReportColor values. It unwraps the Color for painting the
 * swatch and for the picker, and wraps a newly picked colour in a new ReportColor.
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


namespace CyraVex.Designer.RDLReport.TypeEditors
{
    internal class ReportColorTypeEditor : ColorEditor
    {
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value == null
                || !(e.Value is ReportColor))
            {
                base.PaintValue(e);
                return;
            }

            ReportColor rc = (ReportColor)e.Value;
            PaintValueEventArgs pvea = new PaintValueEventArgs(e.Context, rc.Color, e.Graphics, e.Bounds);
            base.PaintValue(pvea);
        }

        /// <summary>
        /// A swatch is offered for every context, even when the value is not a ReportColor;
        /// PaintValue then falls back to the base painting.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null
                || !(value is ReportColor))
                return value;
            ReportColor rc = (ReportColor)value;
            Color col = rc.Color;
            object o = base.EditValue(context, provider, col);
            // If the picker returns null or the same colour, the original ReportColor instance is
            // returned. Only a different colour creates a new instance; the old one is not
            // changed.
            if (o != null && !col.Equals(o))
            {
                rc = new ReportColor((Color)o);
            }
            return rc;
        }
    }
}
