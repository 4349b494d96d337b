/*
 * Narrows the table's visible rows to those whose column named by a single space holds one of the
 * condition values. It builds a DataTable.Select expression for this and stores the selected rows
 * in DataRow.
 */
using System;
using System.Data;
using DalnoVo.Controls.Grid;
using CyraVex.Controls.Grid;

namespace CyraVex.Designer.ExternalDataSpace
{
  internal class ErrorDataModel : DataTableDataModel
  {

    public ErrorDataModel(System.Data.DataTable dataTable)
      : base(dataTable)
    {
    }

    public override void Filter(FilterCondition[] filterCondition)
    {
      String op = null;
      if (filterCondition != null)
      {
        foreach (FilterCondition filter in filterCondition)
        {
          op = op + (op != null ? " , " : " ( ") + filter.ConditionValue.ToString();
        }
        // Values 0 and 2 give "[ ] IN ( 0 , 2)"; only each condition's ConditionValue is read.
        op = "[ ] IN " + op + ")";
      }
      this.SelectFilter = op;
      DataRow[] selectedRows = (this.SelectFilter != null || this.SelectSort != null) ? this.DataTable.Select(this.SelectFilter, this.SelectSort) : null;
      this.DataRow = selectedRows;
    }
  }
}
