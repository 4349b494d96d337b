/*
 * Contract for in-cell value editors: a control holding the value, a BeginEdit hook, and
 * OnEditEvent to report accept or cancel along with the key that ended editing.
 */
using System;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid {

  public interface IValueEditor {

    Control Control { get; }
    object Value { get; set; }
    void BeginEdit();

    event EditEvent OnEditEvent;
  }

  public delegate void EditEvent(IValueEditor editor, EditEventArgs e);

  public enum EditType {
    /// <summary>
    /// Cancel and Reject are both 0 and cannot be told apart.
    /// </summary>
    Cancel = 0,
    Reject = 0,
    Accept = 1,
  }

  public class EditEventArgs {

    public EditType Type { get; }
    public Keys EscapeKey { get; }

    public EditEventArgs(EditType type) : this(type, Keys.None) {
    }

    public EditEventArgs(EditType type, Keys escapeKey) {
      this.Type = type;
      this.EscapeKey = escapeKey;
    }
  }
}
