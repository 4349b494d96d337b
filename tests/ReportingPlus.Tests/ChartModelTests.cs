using CyraVex.DataEngine;
using CyraVex.Renderer.Chart;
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
            ColumnBase key = new ColumnBase(ColumnBase.ColumnType.type_Int32 | ColumnBase.ColumnType.reference_Dimension) { Name = "C1", ReferenceSpace = region };
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", CoreText = "Amount" };
            dataSpace.AddColumn(measure, key);
            dataSpace.AddColumn(measure, amount);
            measure.AddRows(3);
            key.integerData[0] = 1; amount.doubleData[0] = 5;
            key.integerData[1] = 2; amount.doubleData[1] = 7;
            key.integerData[2] = 1; amount.doubleData[2] = 4;
            IChartDataModel model = new DataEngineModel(dataSpace) { MeasureSpaceName = "M1", CategoriesList = new[] { "C1" }, SeriesList = new[] { "C2" } };

            Assert.Equal(1, model.Refresh(true));
            Assert.Equal(1, model.SeriesCount);
            Assert.Equal("Amount", model.GetSerie(0));
            Assert.Equal(new[] { "North", "South" }, new[] { model.GetCategory(0, 0), model.GetCategory(0, 1) });
            Assert.Equal(new[] { 9.0, 7.0 }, new[] { model.GetData(0, 0), model.GetData(0, 1) });
        }
    }
}
