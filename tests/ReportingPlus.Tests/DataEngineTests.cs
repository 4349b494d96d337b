/*
 * xUnit tests for the data engine. They cover column aggregation with an empty value, the order in
 * which formula columns are computed, compile and per-row calculation errors, expression and
 * external filters, filter XML written and read under different cultures, serialization round
 * trips of measures and tree dimensions, and resetting and refilling a measure. Most tests start
 * from Sales, which returns a one-measure space where C1 holds 3, 5 and an empty value; each test
 * then adds its own formulas, filters or changed values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using CyraVex.DataEngine;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DataEngineTests
    {
        /// <summary>A data space of one measure (M1) whose column C1 holds 3, 5 and an empty value</summary>
        static DataSpace Sales(out MeasureSpace measure, out ColumnBase amount)
        {
            DataSpace dataSpace = new DataSpace();
            measure = new MeasureSpace(16) { Name = "M1", Text = "Sales" };
            dataSpace.AddMeasure(measure);
            amount = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C1" };
            dataSpace.AddColumn(measure, amount);
            measure.AddRows(3);
            amount.doubleData[0] = 3;
            amount.doubleData[1] = 5;
            // NULL_DOUBLE marks the third value as empty, so it counts as a row but not as a
            // number.
            amount.doubleData[2] = doubleType.NULL_DOUBLE;
            return dataSpace;
        }

        [Fact]
        public void ColumnsAggregateAsTheirFunctionSays()
        {
            MeasureSpace measure;
            ColumnBase amount;
            Sales(out measure, out amount);

            // Sum 3 + 5 = 8, skipping the empty value.
            Assert.Equal(8, amount.Aggregate(AggregateFunction.Sum));
            // Count 3 includes the empty row, while DistinctCount 2 counts only 3 and 5.
            Assert.Equal(3, amount.Aggregate(AggregateFunction.Count));
            Assert.Equal(2, amount.Aggregate(AggregateFunction.DistinctCount));
            Assert.Equal(3, amount.Aggregate(AggregateFunction.Minimum));
            Assert.Equal(5, amount.Aggregate(AggregateFunction.Max));
            // Mean 8 / 2 = 4; each value lies 1 from it, so StandardDeviation is 1.
            Assert.Equal(4, amount.Aggregate(AggregateFunction.Mean));
            Assert.Equal(1, amount.Aggregate(AggregateFunction.StandardDeviation));
            Assert.Equal(double.PositiveInfinity, amount.Aggregate(AggregateFunction.First));
        }

        [Fact]
        public void FormulaColumnIsComputedAfterTheColumnsItReads()
        {
            MeasureSpace measure;
            ColumnBase amount;
            DataSpace dataSpace = Sales(out measure, out amount);
            // C3 is added before the C2 it reads, so computing in insertion order would use C2
            // before it has values.
            ColumnBase plusOne = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C3", Formula = new FormulaDescriptor { Expression = "[Result] = [C2] + 1" } };
            ColumnBase twice = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", Formula = new FormulaDescriptor { Expression = "[Result] = [C1] * 2" } };
            dataSpace.AddColumn(measure, plusOne);
            dataSpace.AddColumn(measure, twice);

            dataSpace.CompileFormula();
            dataSpace.Eval.CalculateAll();

            // Row 1: C2 = 5 * 2 = 10, then C3 = 10 + 1 = 11.
            Assert.Equal(10, twice.doubleData[1].Value);
            Assert.Equal(11, plusOne.doubleData[1].Value);
        }

        [Fact]
        public void FormulaThatDoesNotCompileIsReportedOnItsColumnAndLine()
        {
            MeasureSpace measure;
            ColumnBase amount;
            DataSpace dataSpace = Sales(out measure, out amount);
            // The line break puts the bad token on the formula's second line.
            ColumnBase wrong = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", Formula = new FormulaDescriptor { Expression = "[Result] = [C1] *\n missing" } };
            dataSpace.AddColumn(measure, wrong);
            ColumnBase reported = null;
            int line = 0;
            // Records the reported column and line for the asserts.
            dataSpace.ExtendedCompilationError += (sender, column, errorLine, number, message) => { reported = column; line = errorLine; };

            dataSpace.CompileFormula();

            // After a failed compile, no evaluator is set.
            Assert.Null(dataSpace.Eval);
            Assert.Same(wrong, reported);
            Assert.Equal(2, line);
        }

        [Fact]
        public void RowAFormulaFailsOnIsReportedAndTheOthersAreComputed()
        {
            MeasureSpace measure;
            ColumnBase amount;
            DataSpace dataSpace = Sales(out measure, out amount);
            // After row 2 is set to 0, it divides by zero; row 1 gives 10 / 5 = 2.
            ColumnBase ratio = new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", Formula = new FormulaDescriptor { Expression = "[Result] = 10 / (int)(double)[C1]" } };
            dataSpace.AddColumn(measure, ratio);
            amount.doubleData[2] = 0;
            int failedRow = -1;
            // Records the failing row index and returns true to the engine.
            dataSpace.CalculationError += (column, row, message) => { failedRow = row; return true; };

            dataSpace.CompileFormula();
            int errors = dataSpace.Eval.CalculateAll();

            // CalculateAll returns the number of failed rows, here one.
            Assert.Equal(1, errors);
            Assert.Equal(2, failedRow);
            Assert.Equal(2, ratio.doubleData[1].Value);
        }

        [Fact]
        public void FilterHidesTheRowsItExcludes()
        {
            MeasureSpace measure;
            ColumnBase amount;
            DataSpace dataSpace = Sales(out measure, out amount);
            // Only row 1 (5) passes; row 0 holds 3 and row 2 is empty.
            measure.Filter = "(double)[C1] > 4";

            dataSpace.CompileFormula();
            dataSpace.ApplyFilter();

            Assert.Equal(1, measure.EnabledRows);
            // Index maps enabled positions to row numbers, so position 0 is row 1.
            Assert.Equal(1, measure.Index[0]);
        }

        [Fact]
        public void StartsWithFilterOnANumberKeepsTheRowsWhoseTextStartsWithIt()
        {
            MeasureSpace measure;
            ColumnBase amount;
            DataSpace dataSpace = Sales(out measure, out amount);
            // Row 0 is now 53, whose text starts with 5 like row 1's; the empty row 2 has no such
            // text.
            amount.doubleData[0] = 53;
            measure.ExternalFilter = new ExternalFilterClass { ColumnName = "C1", Operator = FilterOperatorEnum.StartsWith, Arguments = new object[] { 5.0 } };

            dataSpace.ApplyFilter();

            // Sorted because only which rows are kept is asserted, not their order in Index.
            Assert.Equal(new[] { 0, 1 }, measure.Index.Take(measure.EnabledRows).OrderBy(i => i));
        }

        [Fact]
        public void FilterSavedUnderOneCultureIsReadBackUnderAnother()
        {
            // A decimal and a date time, whose text differs between the two cultures used below.
            ExternalFilterClass filter = new ExternalFilterClass { ColumnName = "C1", Arguments = new object[] { 1.5, new DateTime(2024, 3, 4, 10, 30, 0) } };
            StringBuilder text = new StringBuilder();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            ExternalFilterClass copy;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
                using (XmlWriter xml = XmlWriter.Create(text))
                    filter.WriteToXml(xml);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                using (XmlReader xml = XmlReader.Create(new StringReader(text.ToString())))
                {
                    // Moves the reader onto the filter element before ReadFromXml.
                    xml.MoveToContent();
                    copy = ExternalFilterClass.ReadFromXml(xml);
                }
            }
            finally
            {
                // Restores the thread culture so later tests on this thread are unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Equal(filter.Arguments, copy.Arguments);
        }

        [Fact]
        public void SerializedDataSpaceComesBackWithItsFormulasComputed()
        {
            MeasureSpace measure;
            ColumnBase amount;
            DataSpace dataSpace = Sales(out measure, out amount);
            dataSpace.AddColumn(measure, new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C2", Formula = new FormulaDescriptor { Expression = "[Result] = [C1] * 2" } });
            MemoryStream stream = new MemoryStream();
            dataSpace.Serialize(stream);
            stream.Position = 0;

            DataSpace copy = DataSpace.CreateDataSpace(stream, false);

            Assert.Equal(3, copy.Measures[0].LoadedRows);
            // Row 0 of the copy: 3 * 2 = 6, set on the formula column after reading.
            Assert.Equal(6, copy.Columns[copy.ConvertNameToIndex("C2")].doubleData[0].Value);
        }

        [Fact]
        public void DeserializedTreeDimensionKeepsEachRowsColumnsWithItsCaption()
        {
            DataSpace dataSpace = new DataSpace();
            // Rows are ordered by the Parent column: Root has parent 0 and Child has parent 2.
            DimensionSpace dimension = new DimensionSpace(8) { Name = "D1", OrderBy = "Parent" };
            dataSpace.AddDimension(dimension);
            dimension.AddRow(1, "Child");
            dimension.AddRow(2, "Root");
            ColumnBase parent = new ColumnBase(ColumnBase.ColumnType.type_Int32) { Name = "Parent" };
            ColumnBase label = new ColumnBase(ColumnBase.ColumnType.type_String) { Name = "Label" };
            dataSpace.AddColumn(dimension, parent);
            dataSpace.AddColumn(dimension, label);
            parent.integerData[1] = 2;
            label.stringData[1] = "Child";
            label.stringData[2] = "Root";
            MemoryStream stream = new MemoryStream();
            dataSpace.Serialize(stream);
            stream.Position = 0;

            DimensionSpace copy = DataSpace.CreateDataSpace(stream, false).Dimensions[0];

            // After reading, Root takes position 1 and Child position 2; Columns[1] is Label, and
            // its text moves with each caption.
            Assert.Equal(new[] { "Root", "Child" }, new[] { copy.Caption[1], copy.Caption[2] });
            Assert.Equal(new[] { "Root", "Child" }, new[] { copy.Columns[1].stringData[1], copy.Columns[1].stringData[2] });
        }

        [Fact]
        public void MeasureTakesValuesAgainAfterItIsResetAndReloaded()
        {
            DimensionSpace dimension = new DimensionSpace(8) { Name = "D1" };
            dimension.AddRow(1, "A");
            MeasureSpace measure = new MeasureSpace(16) { Name = "M1" };
            measure.AddColumn(new ColumnBase(ColumnBase.ColumnType.type_Int32) { ReferenceSpace = dimension });
            measure.ExtendSpace();
            measure.EstablishSpace();
            ColumnBase amount = new ColumnBase(ColumnBase.ColumnType.type_Double);
            measure.AddColumn(amount);
            new DataSpace().AddMeasure(measure);
            measure.AddRows(1);
            // Row 1 of the dimension, A, is the key for the row being inserted.
            measure.BookmarkRow[0] = 1;
            measure.InsertRow(true);
            // Column 1 is the amount column, added after the key.
            measure.SetValue(1, 5.0);

            // After Reset, the same insert and value steps run again.
            measure.Reset();
            measure.BookmarkRow[0] = 1;
            measure.InsertRow(true);
            measure.SetValue(1, 7.0);

            // Index[0] leads to the stored row, which must hold the new 7.
            Assert.Equal(7.0, amount.doubleData[measure.Index[0]].Value);
        }
    }
}
