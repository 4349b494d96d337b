/*
 * Round-trips report data types through XML and checks how they behave: a data selection of
 * object, time and version parts, a data space holding such selections, time dimensions, variable
 * descriptors, a localized enum converter, a monthly schedule and string comparison. Write
 * captures what a writing method puts out as a string. Reader parses such text back. Selection
 * builds one filled-in DataSelection that two tests share. The XML tests compare the read values
 * with the source field by field, and also through CompareTo returning zero for the object and
 * time parts.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;
using CyraVex.Types.Time;
using Xunit;

namespace ReportingPlus.Tests
{
    public class TypesTests
    {
        /// <summary>
        /// The using block disposes the writer, which flushes it before the text is read. The
        /// declaration is omitted so the output can be wrapped inside other elements, as the data
        /// space test does.
        /// </summary>
        static string Write(Action<XmlWriter> write)
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
                write(writer);
            return text.ToString();
        }

        /// <summary>
        /// The reader is returned unread, so each constructor under test starts from the very first
        /// node.
        /// </summary>
        static XmlReader Reader(string xml)
        {
            return XmlReader.Create(new StringReader(xml));
        }

        /// <summary>
        /// Covers each part the XML must keep: an empty dimension first, a group with only an id, a
        /// negative group with one object, a formula with a negative rank and an empty direct
        /// object, one month date and one version.
        /// </summary>
        static DataSelection Selection()
        {
            ObjectSelection objects = new ObjectSelection();
            // empty elements (a dimension, a group without objects) must not swallow what follows
            objects.Dimensions.Add(new ObjectSelection.DimensionSelection("Empty"));
            ObjectSelection.DimensionSelection dimension = new ObjectSelection.DimensionSelection("Customer");
            dimension.ExecutionLevel = "G1";
            dimension.Groups.Add(new ObjectSelection.GroupSelection { IdStr = "G0" });
            ObjectSelection.GroupSelection group = new ObjectSelection.GroupSelection();
            group.IdStr = "G2";
            group.Objects.Add("C7");
            group.Negative = true;
            dimension.Groups.Add(group);
            ObjectSelection.FormulaDescriptor formula = new ObjectSelection.FormulaDescriptor();
            formula.VariableGroup = "Sales";
            formula.DataSetName = "Actual";
            formula.Predicate = "SUM(Value) > 10";
            // A negative rank checks that the sign survives the text form.
            formula.RankValue = -5;
            // The trailing empty string checks that an empty direct object is written and read
            // back rather than dropped.
            formula.DirectObjects = new System.Collections.Generic.List<string> { "Region", "R1", "" };
            dimension.Groups.Formula.Add(formula);
            objects.Dimensions.Add(dimension);

            TimeSelection times = new TimeSelection();
            times.Dimensions.Add(new TimeSelection.DimensionSelection("Month"));
            times.Dimensions["Month"].FromArray(new[] { new DatePoint(new DateTime(2020, 3, 1)) });

            VersionSelection versions = new VersionSelection();
            versions.Versions.Add(new VersionSelection.DataSelection("Plan", "V2"));
            return new DataSelection(times, objects, versions) { Name = "Mine" };
        }

        [Fact]
        public void DataSelectionKeepsItsObjectsTimesAndFormulasThroughXml()
        {
            DataSelection source = Selection();

            // Writes the source into text and builds a new selection from it, so every value
            // asserted below went through XML.
            DataSelection read = new DataSelection(Reader(Write(source.WriteXml)));

            Assert.Equal(source.Id, read.Id);
            Assert.Equal("Mine", read.Name);
            ObjectSelection.DimensionSelection dimension = read.Object.Dimensions["Customer"];
            Assert.Equal("G1", dimension.ExecutionLevel);
            // G0 holds no objects, yet it must still come back as a group, which makes two.
            Assert.Equal(2, dimension.Groups.Count);
            ObjectSelection.GroupSelection group = dimension.Groups["G2"];
            Assert.True(group.Negative);
            Assert.Equal(new[] { "C7" }, group.Objects);
            ObjectSelection.FormulaDescriptor formula = Assert.Single(dimension.Groups.Formula);
            Assert.Equal("Sales", formula.VariableGroup);
            Assert.Equal("Actual", formula.DataSetName);
            Assert.Equal("SUM(Value) > 10", formula.Predicate);
            Assert.Equal(-5, formula.RankValue);
            Assert.Equal(new[] { "Region", "R1", "" }, formula.DirectObjects);
            Assert.Equal(new[] { new DatePoint(new DateTime(2020, 3, 1)) }, read.Time.Dimensions["Month"].ToArray());
            Assert.Equal("V2", Assert.Single(read.Version.Versions).IdStr);
            // CompareTo returning zero checks the object and time parts as a whole, beyond the
            // fields asserted above.
            Assert.Equal(0, read.Object.CompareTo(source.Object));
            Assert.Equal(0, read.Time.CompareTo(source.Time));
        }

        [Fact]
        public void DataSpaceKeepsItsContentAndDefaultSelectionThroughXml()
        {
            // The arguments come back as Id 4, ParentId 2, IdStr DS-1, Type 5, Name Sales and
            // Data, in the order the asserts below pair them.
            CyraVexDataSpace source = new CyraVexDataSpace(4, 2, "DS-1", 5, "Sales", new byte[] { 1, 2, 3 });
            source.Selections = new DataSelections();
            source.Selections.Add(new DataSelection { Name = "First" });
            source.Selections.Add(Selection());
            // Index 1 points at the second selection added, the one named Mine, which
            // read.Selection must return after reading.
            source.Selections.DefaultIndex = 1;
            // Two flags are combined to check that both bits survive the XML, not just one.
            source.Selections.Attributes = DataSelections.Attribute.Readonly | DataSelections.Attribute.Preserve;

            // a document keeps the data space inside its own Data/Schema elements
            CyraVexDataSpace read = new CyraVexDataSpace(Reader("<Data><Schema>" + Write(source.ToXml) + "</Schema></Data>"));

            Assert.Equal(new object[] { 4, 2, "DS-1", 5, "Sales" }, new object[] { read.Id, read.ParentId, read.IdStr, read.Type, read.Name });
            Assert.Equal(new byte[] { 1, 2, 3 }, read.Data);
            Assert.Equal(2, read.Selections.Count);
            Assert.Equal(DataSelections.Attribute.Readonly | DataSelections.Attribute.Preserve, read.Selections.Attributes);
            Assert.Equal("Mine", read.Selection.Name);
        }

        [Fact]
        public void DataSpaceWithoutDefaultIndexHasNoSelection()
        {
            // The Data element is empty and names no default index, so the space holds no
            // selection to pick.
            CyraVexDataSpace space = new CyraVexDataSpace(Reader(
                "<CyraVexDataSpace IdStr=\"00000000-0000-0000-0000-000000000000\" ><Data></Data></CyraVexDataSpace>"));

            Assert.Equal("00000000-0000-0000-0000-000000000000", space.IdStr);
            Assert.Null(space.Selection);
        }

        [Fact]
        public void TimeDimensionListsEachDayOnceAndTakesABaseDate()
        {
            TimeSelection times = new TimeSelection();
            // With a null argument the default dimension is stored under the empty-string key, as
            // the next line reads it.
            times.SetDimensionSelectionWithDefaults(null);
            TimeSelection.DimensionSelection dimension = times.Dimensions[string.Empty];
            // The default holds a single point, the current day as DatePoint.Now gives it.
            Assert.Equal(new[] { DatePoint.Now() }, dimension.ToArray());

            DatePoint day = new DatePoint(new DateTime(2021, 6, 30));
            // Cleared so only the points given below count.
            dimension.Times.Clear();
            dimension.FromArray(new[] { day, new DatePoint(new DateTime(2021, 7, 1)), day });
            // Three points with one day repeated give two entries, so each day is listed once.
            Assert.Equal(2, dimension.ToArray().Length);

            dimension.SetBaseDate(CyraVexTime.CreatePoint(new DateTime(2019, 1, 2)));
            // The base date replaces both earlier points; only 2019-01-02 remains.
            Assert.Equal(new[] { new DatePoint(new DateTime(2019, 1, 2)) }, dimension.ToArray());
        }

        [Fact]
        public void VariableKeepsObjectContextAndCalculationModelThroughClone()
        {
            // A variable with a date range starting two years back, one negative object dimension
            // on group G1 holding id 7, and a calculation model with one relation of type 2.
            string xml = "<Variable Id=\"Sales\" Field=\"Value\" Version=\"Actual\">" +
                "<DateRange><DateDesc Year=\"-2\"/><DateDesc/></DateRange>" +
                "<ObjContext><Dimension Group=\"G1\" NegativeSelection=\"true\"><Id>7</Id></Dimension></ObjContext>" +
                "<CalculationModel><Calculation Name=\"Org\" Text=\"Organisation\" Type=\"2\"/></CalculationModel></Variable>";
            VariableDescriptor variable = new VariableDescriptor(Reader(xml));

            VariableDescriptor copy = (VariableDescriptor)variable.Clone();

            Assert.Equal("Sales", copy.VariableStr);
            Assert.Equal("Actual", copy.VersionName);
            // The negative group is listed as ~G1, then object 7, then an empty entry.
            Assert.Equal(new[] { "~G1", "7", "" }, copy.ListOfDirectObjects);
            ParentChildDescriptor relation = Assert.Single(copy.ParentChildDefinition);
            Assert.Equal("Org", relation.Name);
            // Type 2 in the XML is read as LevelType up.
            Assert.Equal(ParentChildDescriptor.LevelType.up, relation.Type);
            // A clone must still count as similar to its source.
            Assert.True(copy.VariableIsSimilar(variable));
        }

        [Fact]
        public void VariablesWithOtherDateRangesOrRelationsAreNotSimilar()
        {
            VariableDescriptor a = new VariableDescriptor();
            VariableDescriptor b = new VariableDescriptor();
            a.DirectGroupRelation = new[] { VariableDescriptor.GroupRelation.equal };
            b.DirectGroupRelation = new[] { VariableDescriptor.GroupRelation.above };
            Assert.False(a.VariableIsSimilar(b));

            // With the relations equal again, only the start year of the date range differs, and
            // that alone must make them unlike.
            b.DirectGroupRelation = new[] { VariableDescriptor.GroupRelation.equal };
            b.DateDescription.Start.YearDescriptor = -1;
            Assert.False(a.VariableIsSimilar(b));
        }

        [Fact]
        public void GranularityShowsItsTextWhicheverOfItsNamesItComesUnder()
        {
            var converter = new CyraVex.Types.Attribute.Specialized.SimpleEnumLocalizeConverter(typeof(Granularity));

            // The expected texts belong to other names than the ones passed in: DAY shows the
            // Daily text and unlimited shows the Anonymous text.
            Assert.Equal(CyraVex.Resources.Text.Get("Granularity.Daily"), converter.ConvertTo(null, null, Granularity.DAY, typeof(string)));
            Assert.Equal(CyraVex.Resources.Text.Get("Granularity.Monthly"), converter.ConvertTo(null, null, Granularity.Month, typeof(string)));
            Assert.Equal(CyraVex.Resources.Text.Get("Granularity.Anonymous"), converter.ConvertTo(null, null, Granularity.unlimited, typeof(string)));
            // Text read back converts to Monthly.
            Assert.Equal(Granularity.Monthly, converter.ConvertFrom(null, null, CyraVex.Resources.Text.Get("Granularity.Monthly")));
        }

        [Fact]
        public void MonthlyScheduleFromTheQuarterOf31MayKeepsItsLastMonth()
        {
            CyraVexTime time = new CyraVexTime();
            time.TimeStart.Type = CyraVexTime.TimeType.Constant;
            time.TimeStart.BaseTime = new DateTime(2021, 5, 31);
            time.TimeStart.Align.Quarter = true;
            time.TimeStop.Type = CyraVexTime.PeriodType.Relative;
            time.TimeStop.Adjust.Month = 1;
            time.TimeStop.Adjust.Day = -10;
            time.Cycle.Type = CyraVexTime.CycleType.Monthly;
            time.Cycle.Monthly.DayNumber = 10;

            // The quarter-aligned start from 31 May previews as 30 April. With the stop one month
            // on and ten days back, and a cycle on day 10, the points are 10 May and 10 June; June
            // is the last month the test's name says must be kept.
            Assert.Equal(new DateTime(2021, 4, 30), time.GetTimeStartPreview());
            Assert.Equal(new[] { new DatePoint(new DateTime(2021, 5, 10)), new DatePoint(new DateTime(2021, 6, 10)) }, time.ToDatePointArray());
        }

        [Fact]
        public void CyrillicNamesOfOneLengthAreNotEqual()
        {
            // Both names are six Cyrillic letters long, and the comparer must still tell them
            // apart.
            Assert.NotEqual(0, CyraVex.Types.Compare.StringComparer.Compare("Москва", "Самара"));
        }
    }
}
