/*
 * Sort direction of a column, with None for unsorted.
 */
namespace DalnoVo.Controls.Grid {
  public enum SortType {

    None,
    Ascending,
    Descending
  }
}
