/*
 * Checks DataEngineModel as the chart data of a DataSpace: one measure M1 whose column C1 refers
 * to a Region dimension and whose column C2 holds amounts, with C1 as the categories and C2 as the
 * series. The first test sums the amounts per region, the second sorts by the category column, and
 * the third draws a Mixed BasicChart through WindowsGraphics on a bitmap from a measure with no
 * rows. Sales builds the same space as the first test with any number of rows.
 */
using System.Drawing;
using CyraVex.DataEngine;
using CyraVex.Renderer.Chart;
using CyraVex.Rendering;
using Xunit;

namespace ReportingPlus.Tests
{
    public class ChartModelTests
    {
        [Fact]
        public void ChartModelOfADataSpaceGivesItsSeriesOverTheCategories()
        {
            DataSpace dataSpace = new DataSpace();
            DimensionSpace region = new DimensionSpace(4) { Name = "D1", Text = "Region" };
            dataSpace.AddDimension(region);
            region.AddRow(10, "North");
            region.AddRow(20, "South");
            MeasureSpace measure = new MeasureSpace(16) { Name = "M1", Text = "Sales" };
            dataSpace.AddMeasure(measure);
            // The reference_Dimension flag, with ReferenceSpace set to region, makes the integer
            // values of C1 point at rows of region, whose texts become the categories.
            ColumnBase key = new ColumnBase(ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension) { Name = "C1", ReferenceSpace = region };
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", CoreText = "Amount" };
            dataSpace.AddColumn(measure, key);
            dataSpace.AddColumn(measure, amount);
            measure.AddRows(3);
            // Key 1 means North and key 2 means South, the dimension rows in the order they were
            // added, not the 10 and 20 given to AddRow. North therefore gets 5 + 4 = 9 and South
            // gets 7, as asserted below.
            key.integerData[0] = 1; amount.doubleData[0] = 5;
            key.integerData[1] = 2; amount.doubleData[1] = 7;
            key.integerData[2] = 1; amount.doubleData[2] = 4;
            IChartDataModel model = new DataEngineModel(dataSpace) { MeasureSpaceName = "M1", CategoriesList = new[] { "C1" }, SeriesList = new[] { "C2" } };

            Assert.Equal(1, model.Refresh(true));
            Assert.Equal(1, model.SeriesCount);
            // The series is named by the CoreText of C2, not by its Name.
            Assert.Equal("Amount", model.GetSerie(0));
            Assert.Equal(new[] { "North", "South" }, new[] { model.GetCategory(0, 0), model.GetCategory(0, 1) });
            Assert.Equal(new[] { 9.0, 7.0 }, new[] { model.GetData(0, 0), model.GetData(0, 1) });
        }

        [Fact]
        public void ChartModelSortedByAColumnOutsideItsSeriesRefreshes()
        {
            // C1 is a category, not a series. With Sales(2), whose rows are (North, 1) and (South,
            // 2), the refresh still yields both categories.
            IChartDataModel model = new DataEngineModel(Sales(2)) { MeasureSpaceName = "M1", CategoriesList = new[] { "C1" }, SeriesList = new[] { "C2" }, SortList = new[] { new DataEngineSortElement("C1", DataEngineSortElement.SortMode.Descending) } };

            Assert.Equal(1, model.Refresh(true));
            Assert.Equal(2, model.CategoryCount);
        }

        [Fact]
        public void MixedChartWithoutCategoriesDraws()
        {
            // Sales(0) leaves the measure without rows, so there are no categories to place; Draw
            // must still return a result.
            BasicChart chart = new BasicChart { ChartType = BasicChart.ChartTypeEnum.Mixed, Data = new DataEngineModel(Sales(0)) { MeasureSpaceName = "M1", CategoriesList = new[] { "C1" }, SeriesList = new[] { "C2" } } };
            using (Bitmap bitmap = new Bitmap(200, 200))
            using (Graphics g = Graphics.FromImage(bitmap))
                Assert.NotNull(chart.Draw(new WindowsGraphics(g), new RectangleF(0, 0, 200, 200)));
        }

        /// <summary>Measure M1: C1 (region North or South, one row each in turn), C2 (Amount, 1 to rows).</summary>
        static DataSpace Sales(int rows)
        {
            DataSpace dataSpace = new DataSpace();
            DimensionSpace region = new DimensionSpace(4) { Name = "D1", Text = "Region" };
            dataSpace.AddDimension(region);
            region.AddRow(10, "North");
            region.AddRow(20, "South");
            MeasureSpace measure = new MeasureSpace(16) { Name = "M1", Text = "Sales" };
            dataSpace.AddMeasure(measure);
            ColumnBase key = new ColumnBase(ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension) { Name = "C1", ReferenceSpace = region };
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", CoreText = "Amount" };
            dataSpace.AddColumn(measure, key);
            dataSpace.AddColumn(measure, amount);
            measure.AddRows(rows);
            for (int i = 0; i < rows; i++)
            {
                key.integerData[i] = 1 + i % 2;
                amount.doubleData[i] = 1 + i;
            }
            return dataSpace;
        }
    }
}
