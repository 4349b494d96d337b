/*
 * Resolves the grid row's instance to a BaseElement, lets that element run its own style editing,
 * and then passes the incoming value on to the base editor.
 */
using System;
using System.Drawing.Design;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;

namespace CyraVex.Designer.RDLReport.TypeEditors
{
    /// <summary>
    /// Opens the element's own style dialog; a chart item is styled through its parent element. The
    /// grid value itself is returned unchanged.
    /// </summary>
    internal class StyleEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            if (context != null && context.Instance != null)
            {
                BaseElement be = null;
                // A chart item's style edit goes to its ParentElement instead of the item itself.
                if (context.Instance is CyraVex.Designer.RDLReport.Element.ChartElement.RDLChartItem)
                    be = ((CyraVex.Designer.RDLReport.Element.ChartElement.RDLChartItem)context.Instance).ParentElement;
                else
                    be = context.Instance as BaseElement;

                // An instance that is neither a chart item nor a BaseElement leaves be null, so no
                // dialog opens.
                if (be != null)
                {
                    be.EditStyle();
                }
            }
            // This line is reached on every path, including a null context.
            return base.EditValue(context, provider, value);
        }
    }

}
