/*
 * Comparison kinds a filter condition can apply; None means no comparison.
 */
namespace DalnoVo.Controls.Grid {
  public enum FilterConditionType {

    None,
    Smaller,
    SmallerOrEqual,
    Equal,
    NotEqual,
    GreaterOrEqual,
    Greater,
    Like
  }
}
