/*
 * Pairs a column, given by index and name, with a comparison and operand for IDataModel.Filter;
 * the column fields stay settable, while the condition is fixed at construction.
 */
namespace DalnoVo.Controls.Grid {
  public class FilterCondition {

    public int ColumnIndex { get; set; }
    public string ColumnName { get; set; }
    public FilterConditionType ConditionType { get; }
    public object ConditionValue { get; }

    public FilterCondition(int columnIndex, string columnName, FilterConditionType conditionType, object conditionValue) {
      this.ColumnIndex = columnIndex;
      this.ColumnName = columnName;
      this.ConditionType = conditionType;
      this.ConditionValue = conditionValue;
    }
  }
}
