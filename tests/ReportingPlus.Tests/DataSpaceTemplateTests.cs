/*
 * Round-trips DataSpaceTemplate contents through Save and the byte-array constructor, and checks
 * how deleting a dimension from a measure space moves the base flag. The first two tests save into
 * a MemoryStream and build a new template from its bytes, so they cover both writing and reading.
 * The last test works on one template in memory only.
 */
using System.IO;
using CyraVex.Document.Template.DataSpace;
using DbType = CyraVex.Types.Data.DbType;
using CyraVex.Types.Time;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DataSpaceTemplateTests
    {
        [Fact]
        public void MeasureSpaceIsReadBackWithItsDimensionAndVariable()
        {
            DataSpaceTemplate template = new DataSpaceTemplate();
            DimensionSpaceDef region = template.AddNewDimension("G1", "Region");
            MeasureSpaceDef sales = template.AddMeasureSpace("Sales");
            template.AddMeasureSpaceDimensionRelation(sales, region, true);
            template.AddMeasureSpaceDataColumn(sales, "Amount", "V1", "F1", Granularity.Year, DbType.Double, null, null, null, null);
            MemoryStream stream = new MemoryStream();
            Assert.True(template.Save(stream, null));

            DataSpaceTemplate read = new DataSpaceTemplate(stream.ToArray());

            MeasureSpaceDef readSales = Assert.Single(read.MeasureSpaces);
            ReferenceColumn reference = Assert.Single(readSales.RefColumns);
            Assert.True(reference.IsBaseReference);
            // Assert.Same requires the reference read back to point at the very dimension object
            // that the read template holds, not at an equal copy.
            Assert.Same(Assert.Single(read.DimensionSpaces), reference.RefObject);
            VariableDescriptor variable = Assert.Single(readSales.DataColumns).Variable;
            Assert.Equal("V1.F1", variable.ToString());
            Assert.Equal(Granularity.Year, variable.Granularity);
        }

        [Fact]
        public void DescriptionIsReadBackAsSavedAndDoesNotGrowOnReopen()
        {
            DataSpaceTemplate template = new DataSpaceTemplate();
            template.Description = "Plan";
            MemoryStream stream = new MemoryStream();
            Assert.True(template.Save(stream, null));

            DataSpaceTemplate read = new DataSpaceTemplate(stream.ToArray());
            Assert.Equal("Plan", (string)read.Description);
            // Opening the same bytes again into a template that already holds them must replace
            // the description, leaving "Plan" rather than a longer text.
            Assert.True(read.Open(new MemoryStream(stream.ToArray())));
            Assert.Equal("Plan", (string)read.Description);
        }

        [Fact]
        public void DeletingTheLastBaseDimensionMakesItsHigherDimensionTheBase()
        {
            DataSpaceTemplate template = new DataSpaceTemplate();
            DimensionSpaceDef region = template.AddNewDimension("G1", "Region");
            DimensionSpaceDef city = template.AddNewDimension("G2", "City");
            template.AddDimensionRelation(city, region);
            MeasureSpaceDef sales = template.AddMeasureSpace("Sales");
            // Region is linked without the base flag and city with it; city was related to region
            // above, and once city is deleted the single remaining reference, region, must carry
            // the base flag.
            template.AddMeasureSpaceDimensionRelation(sales, region, false);
            template.AddMeasureSpaceDimensionRelation(sales, city, true);

            Assert.True(template.DeleteDimensionFromMeasureSpace(city, sales));

            Assert.True(Assert.Single(sales.RefColumns).IsBaseReference);
        }
    }
}
