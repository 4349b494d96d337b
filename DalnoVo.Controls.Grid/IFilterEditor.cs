/*
 * Contract for column filter editors: each exposes a control, an editable condition type and
 * value, and an active flag, and reports accept or cancel through OnFilterEvent with an optional
 * escape key.
 */
using System;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid {

  public interface IFilterEditor {

    Control Control { get; }
    FilterConditionType ConditionType { get; set; }
    object ConditionValue { get; set; }
    bool Active { get; set; }

    event FilterEvent OnFilterEvent;
  }

  public delegate void FilterEvent(IFilterEditor editor, FilterEventArgs e);

  public enum FilterType {
    /// <summary>
    /// Cancel and Reject share 0, so they compare equal and only Accept differs.
    /// </summary>
    Cancel = 0,
    Reject = 0,
    Accept = 1,
  }

  public class FilterEventArgs {
    public FilterType Type { get; }
    public Keys EscapeKey { get; }
    public FilterEventArgs(FilterType type) : this(type, Keys.None) {
    }

    public FilterEventArgs(FilterType type, Keys escapeKey) {
      this.Type = type;
      this.EscapeKey = escapeKey;
    }
  }
}
