/*
 * Data source the grid reads from: sizes, cell access by row and column, column metadata, and
 * per-column sorting and multi-condition filtering.
 */
using System;

namespace DalnoVo.Controls.Grid {

  public interface IDataModel {

    int GetColumnCount();
    int GetRowCount();
    object GetDataAt(int r, int c);
    bool SetDataAt(object value, int r, int c);
    string GetColumnName(int c);
    Type GetColumnType(int c);
    void Sort(int c, SortType t);
    void Filter(FilterCondition[] filterCondition);
  }
}
