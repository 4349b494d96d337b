/*
 * Reports how many rows the cell at a given row and column spans.
 */
namespace DalnoVo.Controls.Grid {
  public interface IDataSpanModel {

    int GetRowSpanAt(int r, int c);
  }
}
