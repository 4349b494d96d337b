/*
 * Checks the grid's column filtering from three sides: a filter editor on the grid passes the
 * chosen operator and value to the data model, a date editor with no date stays inactive and lets
 * its empty value be written back, and the data-table model matches pattern characters in a Like
 * filter literally. The stub model records the last conditions it was handed and reports no rows.
 * The first test therefore reads the filter state from the stub's recorded conditions rather than
 * from grid rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DalnoVo.Controls.Grid;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DalnoVoControlsGridTests
    {
        // One text column; the grid hands the column filters to the model, which keeps the rows.
        private class Model : IDataModel
        {
            /// <summary>
            /// Stays null until the grid first calls Filter, so a grid that never passes on the
            /// filter makes the first test fail at its Assert.Single.
            /// </summary>
            public FilterCondition[] Conditions;
            public int GetColumnCount() { return 1; }
            public int GetRowCount() { return 0; }
            public object GetDataAt(int r, int c) { return null; }
            public bool SetDataAt(object value, int r, int c) { return false; }
            public string GetColumnName(int c) { return "Name"; }
            public Type GetColumnType(int c) { return typeof(string); }
            public void Sort(int c, SortType t) { }
            public void Filter(FilterCondition[] filterCondition) { Conditions = filterCondition; }
        }

        [Fact]
        public void ChosenFilterOperatorReachesTheModel()
        {
            Grid grid = new Grid();
            grid.FilterVisible = true;
            Model model = new Model();
            grid.DataModel = model;

            IFilterEditor filter = grid.GetFilter(0, 0);
            // The value is set before the operator, and the test expects the change of operator to
            // carry "m" to the model as one Greater condition.
            filter.ConditionValue = "m";
            ComboBox operators = filter.Control.Controls.OfType<ComboBox>().Single();
            operators.SelectedItem = operators.Items.Cast<object>().Single(i => i.ToString() == ">");

            FilterCondition condition = Assert.Single(model.Conditions);
            Assert.Equal(FilterConditionType.Greater, condition.ConditionType);
            Assert.Equal("m", condition.ConditionValue);
        }

        [Fact]
        public void DateFilterWithNoDateIsNotAppliedAndItsEmptyValueCanBeSetBack()
        {
            DateTimeFilterEditor filter = new DateTimeFilterEditor(DateTimeFilterEditor.DataType.Double);
            filter.OnFilterEvent += (editor, e) => { };
            // Choosing "=" accepts the filter while no date is entered.
            filter.Control.Controls.OfType<ComboBox>().Single().SelectedIndex = 3;

            Assert.False(filter.Active);
            // Reading the empty value and assigning it back must not throw: with DataType.Double
            // the empty value is double.NaN, and with the default type it is null.
            filter.ConditionValue = filter.ConditionValue;
            Assert.True(double.IsNaN((double)filter.ConditionValue));

            DateTimeFilterEditor dateFilter = new DateTimeFilterEditor();
            dateFilter.ConditionValue = dateFilter.ConditionValue;
            Assert.Null(dateFilter.ConditionValue);
        }

        [Fact]
        public void ContainsFilterFindsTextWithPatternCharacters()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("50% off");
            table.Rows.Add("5 off");
            table.Rows.Add("a*b [c]");
            CyraVex.Controls.Grid.DataTableDataModel model = new CyraVex.Controls.Grid.DataTableDataModel(table);

            // "50%" keeps only "50% off" and not "5 off", so "%" is matched as a plain character
            // rather than as a wildcard; the next filter checks the same for "*" and "[".
            model.Filter(new[] { new FilterCondition(0, "Name", FilterConditionType.Like, "50%") });
            Assert.Equal(1, model.GetRowCount());
            Assert.Equal("50% off", model.GetDataAt(0, 0));

            model.Filter(new[] { new FilterCondition(0, "Name", FilterConditionType.Like, "*b [c") });
            Assert.Equal(1, model.GetRowCount());
            Assert.Equal("a*b [c]", model.GetDataAt(0, 0));
        }
    }
}
