/*
 * Turns a cell value into display text using a settable format string.
 */
namespace DalnoVo.Controls.Grid {
  public interface IValueFormat {

    string Format { get; set; }
    string ToString(object value);
  }
}
