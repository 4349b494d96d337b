/*
 * Holds one grid column's display, sizing, sorting, editing and filter settings, with defaults set
 * in initializers; index and name are fixed by the constructor, and replacing the filter notifies
 * internal listeners with the previous editor.
 */
using System;

namespace DalnoVo.Controls.Grid {

  public class GridColumn {
    
    public enum Alignment {
      Left,
      Right,
      Center
    }

    public enum LineAlignment {
      Top,
      Bottom,
      Middle
    }

    private int index;
    private string name;
    private string text;
    /// <summary>
    /// Starts at 80 without passing through the Width setter, so the MinimumWidth check does not
    /// apply to this default.
    /// </summary>
    private int width = 80;
    private IFilterEditor filter;
    public GridColumn.Alignment HeaderAlign { get; set; } = GridColumn.Alignment.Center;
    public GridColumn.LineAlignment HeaderLineAlign { get; set; } = GridColumn.LineAlignment.Middle;
    public bool HeaderWrap { get; set; }
    public GridColumn.Alignment Align { get; set; }
    public GridColumn.LineAlignment LineAlign { get; set; } = GridColumn.LineAlignment.Middle;
    public bool TextWrap { get; set; }
    public bool Sortable { get; set; } = true;
    public SortType Sort { get; set; }
    public int MinimumWidth { get; set; } = 10;
    public int Width {
      get => width;
      // Clamps on assignment only: with MinimumWidth 10, setting 5 stores 10, and raising
      // MinimumWidth later leaves an existing width untouched.
      set => width = Math.Max(MinimumWidth, value);
    }

    public bool Fixed { get; set; }
    public IValueFormat Format { get; set; }
    public bool Editable { get; set; }
    public bool Resizable { get; set; } = true;
    public bool Selected { get; set; }
    public bool Visible { get; set; } = true;
    public IValueEditor Editor { get; set; }

    internal delegate void FilterChange(object source, IFilterEditor filter);
    internal event FilterChange OnFilterChange;
    public IFilterEditor Filter {
      get => filter;
      set {
        IFilterEditor old = filter;
        // Raised on every assignment, including the same editor or null, with the replaced editor
        // as the second argument.
        filter = value;
        if (OnFilterChange != null) {
          OnFilterChange(this, old);
        }
      }
    }

    public bool RowSpan { get; set; } = true;
    public int Index => index;
    public string Name => name;
    public string Text {
      get => text;
      set => text = value;
    }

    internal bool FilterRegistered { get; set; }
    public GridColumn(int index, string name) {
      this.index = index;
      this.name = name;
      // Header text starts out equal to the column name and can be changed later through Text.
      this.text = name;
    }
  }
}
