using System;
using System.Drawing.Design;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport.TypeEditors
{
    /// <summary>
    /// Edits a chart's bookmark expression through the chart properties dialog's combo-box
    /// expression editor. A throwaway ComboBox carries the text in and out.
    /// </summary>
    internal class DashboardChartBookmarkEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            CyraVex.Designer.RDLReport.Element.ChartElement.RDLChartItem element = context.Instance as CyraVex.Designer.RDLReport.Element.ChartElement.RDLChartItem;
            if (null != element )
            {
                CyraVex.Designer.RDLReport.Element.ChartElement ce = element.Data;

                CyraVex.Document.Template.RDLReport.Chart curElement = ce.Item as CyraVex.Document.Template.RDLReport.Chart;

                if (curElement != null)
                {
                    using (ChartProperties cp = new ChartProperties(curElement, ce.ReportLayout, ce.ReportLayout.Document.Report))
                    {
                        using (ComboBox cb = new ComboBox())
                        {
                            cb.Text = value as string;
                            cp.EditComboBoxExpression(cb);
                            // Returns whatever text the editor left in the combo box. Anything
                            // other than a chart falls through to the base editor, which hands the
                            // value back unchanged.
                            return cb.Text;
                        }
                    }
                }
            }

            return base.EditValue(context, provider, value);
        }
    }
}
