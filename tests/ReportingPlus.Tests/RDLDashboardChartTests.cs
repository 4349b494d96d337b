/*
 * Checks charts in RDL reports: a dashboard ChartItem kept in Extensions under chart1 must carry
 * through designer, save and engine, a chart type set in the property grid must survive saving,
 * and the legend position buttons must save their own place. Each test fills ReportEngineTests.Rdl
 * into a ReportDocumentLayout, then saves it to a temporary file for the Designer or hands it to a
 * preview. The chart is reached as the ChartElement among the children of the first report item's
 * first child. Rendering tests draw into a 200 by 200 bitmap and judge the chart by sampled pixel
 * colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using CyraVex.Designer.RDLReport;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.Dashboard.Factory;
using CyraVex.Document.Template.Dashboard.Item;
using CyraVex.Objects;
using CyraVex.Rendering;
using ReportingPlus.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class RDLDashboardChartTests
    {
        [Fact]
        public void ReportHoldingADashboardChartOpensInTheLayoutAndItsChartDrawsFromItsData()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            saved.DataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", null);
            saved.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(ReportEngineTests.Rdl, "", "11in"))));
            saved.RenderType = ReportDocumentLayout.RenderTypeEnum.CyraVex;
            ChartItem kept = new ChartItem(new DefaultDocumentFactory());
            kept.BackColor = Color.Khaki;
            // The kept item's Khaki back colour must reach both the designer's chart and the
            // engine's drawing.
            saved.Extensions.Items.Add("chart1", kept);
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            // Save writes into the document, whose Content bytes become the file the designer
            // opens.
            File.WriteAllBytes(file, document.Content);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                ChartElement chart = (ChartElement)((BaseElement)layout.Items[0]).Childs[0].Childs.Find(e => e is ChartElement);
                Assert.Equal(Color.Khaki.ToArgb(), chart.ActualChart.BackColor.ToArgb());
                // Saving from the designer rewrites the file, so the engine below reads what the
                // designer wrote, not the hand-built document.
                designer.SaveFile(designer.ActiveSite, file);
            }

            CyraVex.Rdl.Engine.Report report = new CyraVex.Rdl.Engine.Report();
            report.QuietMode = true;
            // The report loads from bytes already in memory, with ReportEngineTests.Sales(0) as
            // its data, so the file can be deleted before evaluation.
            report.Load(new MemoryStream(File.ReadAllBytes(file)), null, ReportEngineTests.Sales(0));
            File.Delete(file);
            CyraVex.Rdl.Render.ChartElement rendered = (CyraVex.Rdl.Render.ChartElement)report.Evaluate().BodyContainer.Children.Find(e => e is CyraVex.Rdl.Render.ChartElement);
            using (Bitmap bitmap = new Bitmap(200, 200))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    rendered.RenderChart(new WindowsGraphics(g), 0, 0, 200, 200);
                // The kept chart's back colour; North's bar (12.5) reaches higher than South's (5).
                Assert.Equal(Color.Khaki.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
                // Row 40 is sampled at two x positions; only the taller bar's column is painted
                // there, so the samples must differ.
                Assert.NotEqual(bitmap.GetPixel(150, 40), bitmap.GetPixel(70, 40));
            }
        }
            [Fact]
        public void ChartTypeSetInTheGridIsSavedAndOpensAgain()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            saved.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(ReportEngineTests.Rdl, "", "11in"))));
            saved.RenderType = ReportDocumentLayout.RenderTypeEnum.CyraVex;
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            File.WriteAllBytes(file, document.Content);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                ChartElement chart = (ChartElement)((BaseElement)layout.Items[0]).Childs[0].Childs.Find(e => e is ChartElement);
                // Selecting the element and updating the grid puts its properties into the
                // layout's PropertyGrid.
                chart.Selected = true;
                chart.UpdatePropertyGrid();
                PropertyGrid grid = layout.PropertyGrid;
                GridItem root = grid.SelectedGridItem;
                // Climbing to the root lets Items walk every grid item, nested categories
                // included, to find the one named Type.
                while (root.Parent != null)
                    root = root.Parent;
                GridItem type = Items(root).First(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == "Type");
                // The value is set through the item's descriptor on the grid's selected object, as
                // a grid edit would set it.
                type.PropertyDescriptor.SetValue(grid.SelectedObject, CyraVex.Document.Template.Dashboard.Enums.Item.ChartType.Pie);
                layout.SetStreamChanged();
                designer.SaveFile(designer.ActiveSite, file);
            }
            // A second, fresh Designer reopens the file, so Pie can only come from what was saved.
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ChartElement chart = (ChartElement)((BaseElement)((ReportLayout)designer.ActiveSite.Layout).Items[0]).Childs[0].Childs.Find(e => e is ChartElement);
                Assert.Equal(CyraVex.Document.Template.Dashboard.Enums.Item.ChartType.Pie, chart.ActualChart.Type);
            }
            File.Delete(file);
        }

        [Fact]
        public void PreviewDrawsTheKeptChartsPie()
        {
            ReportDocumentLayout document = new ReportDocumentLayout(null);
            document.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(ReportEngineTests.Rdl, "", "11in"))));
            document.RenderType = ReportDocumentLayout.RenderTypeEnum.CyraVex;
            // The data is handed straight to the layout, so the preview renders without any saved
            // file.
            document.ProcesingDataSpace = ReportEngineTests.Sales(0);
            ChartItem kept = new ChartItem(new DefaultDocumentFactory());
            kept.Type = CyraVex.Document.Template.Dashboard.Enums.Item.ChartType.Pie;
            document.Extensions.Items.Add("chart1", kept);
            using (RDLPreview preview = new RDLPreview())
            {
                preview.Start(null, document);
                CyraVex.Rdl.Viewer.ReportViewer viewer = (CyraVex.Rdl.Viewer.ReportViewer)preview.Controls[0];
                // The evaluated report is read only after WaitForReport returns.
                ReportEngineTests.WaitForReport(viewer);
                CyraVex.Rdl.Render.ChartElement rendered = (CyraVex.Rdl.Render.ChartElement)viewer.PageSplitter.EvaluatedRaport.BodyContainer.Children.Find(e => e is CyraVex.Rdl.Render.ChartElement);
                using (Bitmap bitmap = new Bitmap(200, 200))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        rendered.RenderChart(new WindowsGraphics(g), 0, 0, 200, 200);
                    // North's slice (left, below the middle) and South's (upper right): two colours, where
                    // the columns leave both places white.
                    Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(70, 90).ToArgb());
                    Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(130, 50).ToArgb());
                    Assert.NotEqual(bitmap.GetPixel(70, 90), bitmap.GetPixel(130, 50));
                }
            }
        }

        [Fact]
        public void LegendPositionButtonsSaveAndShowTheirOwnPlace()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.RDLReportTemplate));
            ReportDocumentLayout saved = new ReportDocumentLayout(null);
            saved.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(string.Format(ReportEngineTests.Rdl, "", "11in"))));
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);
            saved.Save(document);
            File.WriteAllBytes(file, document.Content);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                ReportLayout layout = (ReportLayout)designer.ActiveSite.Layout;
                layout.Document.Report.DataSets.ForEach(set => set.Text = set.Name);
                ChartElement chart = (ChartElement)((BaseElement)layout.Items[0]).Childs[0].Childs.Find(e => e is ChartElement);
                const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                using (ChartProperties dialog = new ChartProperties(chart.Item, layout, layout.Document.Report))
                {
                    // The bottom row of the position buttons, from left to right.
                    RadioButton[] buttons = ((GroupBox)typeof(ChartProperties).GetField("gbPosition", flags).GetValue(dialog)).Controls.OfType<RadioButton>().ToArray();
                    // The bottom row is the buttons sharing the largest Top, ordered by Left, so
                    // bottom[0] is bottom-left and bottom[2] bottom-right; the indexing needs at
                    // least three buttons there.
                    RadioButton[] bottom = buttons.Where(b => b.Top == buttons.Max(m => m.Top)).OrderBy(b => b.Left).ToArray();
                    bottom[0].Checked = true;
                    // SaveChartProperties is not public, so reflection calls it to write the
                    // checked button's position to the legend.
                    typeof(ChartProperties).GetMethod("SaveChartProperties", flags).Invoke(dialog, null);
                    Assert.Equal(CyraVex.Document.Template.RDLReport.LegendPositionEnum.BottomLeft, chart.Item.Legend.Position);
                    bottom[2].Checked = true;
                    typeof(ChartProperties).GetMethod("SaveChartProperties", flags).Invoke(dialog, null);
                    Assert.Equal(CyraVex.Document.Template.RDLReport.LegendPositionEnum.BottomRight, chart.Item.Legend.Position);
                }
                // Opened and saved again without a change, each position stays where it was.
                foreach (CyraVex.Document.Template.RDLReport.LegendPositionEnum position in Enum.GetValues(typeof(CyraVex.Document.Template.RDLReport.LegendPositionEnum)))
                {
                    // Each enum value is set, a dialog is built over it and saved without a
                    // change; the value must come back, so every position must map to a button
                    // that saves it again.
                    chart.Item.Legend.Position = position;
                    using (ChartProperties dialog = new ChartProperties(chart.Item, layout, layout.Document.Report))
                        typeof(ChartProperties).GetMethod("SaveChartProperties", flags).Invoke(dialog, null);
                    Assert.Equal(position, chart.Item.Legend.Position);
                }
            }
            File.Delete(file);
        }

        /// <summary>
        /// Yields the item, then all its descendants depth-first, each parent before its children.
        /// </summary>
        static IEnumerable<GridItem> Items(GridItem item)
        {
            yield return item;
            foreach (GridItem child in item.GridItems)
                foreach (GridItem i in Items(child))
                    yield return i;
        }
    }
}
