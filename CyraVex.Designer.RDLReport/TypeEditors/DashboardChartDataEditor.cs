using System;
using System.Drawing.Design;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport.TypeEditors
{
    /// <summary>
    /// Opens the full chart properties dialog for the chart behind the grid row. The returned value
    /// is always the one passed in, because changes land on the chart item itself.
    /// </summary>
    internal class DashboardChartDataEditor : UITypeEditor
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
                        if (DialogResult.OK == cp.ShowDialog())
                        {
                            // After OK, the series are re-synced from the RDL chart to the
                            // dashboard and the layout is redrawn. On cancel nothing is touched.
                            ce.ActualizeChartSeriesRDL2Dashboard();
                            ce.ReportLayout.Invalidate();
                        }
                    }
                }
            }

            return base.EditValue(context, provider, value);
        }
    }
}
