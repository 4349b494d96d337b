/*
 * Shows error, warning and info rows in a grid, with a toolbar and a context menu for filtering
 * them. Rows live in a six-column DataTable: column 0 is the type, 1 the element id, 2 the code
 * that picks the icon and the count bucket, and 3 to 5 the visible texts. Add and Remove edit the
 * table directly. ApplyChanges then recounts the codes, relabels the three toolbar buttons and
 * filters the model to the checked codes. Double-click, Enter and the first menu item raise
 * RowDoubleClick with the row's element id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using DalnoVo.Controls.Grid;
using System.Drawing;
using CyraVex.Resources;
using CyraVex.Controls.Grid;
using System.Data;

namespace CyraVex.Designer.ExternalDataSpace
{
public class ErrorList : System.Windows.Forms.Control, ILocalizable
  {
    /// <summary>
    /// Raised with column 1 of the active row; it is not raised when no handler is attached or no
    /// cell is active.
    /// </summary>
    public event RowSelectionDelegate RowDoubleClick;
    public delegate void RowSelectionDelegate(Int32 errorElementId);

    private ErrorDataModel dataModel;
    private Grid grid;
    private ToolStrip toolStrip;
    private List<Image> imageList;
    /// <summary>
    /// Per-code row counts for codes 0 to 2. ApplyChanges fills them and they appear in the toolbar
    /// button texts; all are zero until the first ApplyChanges.
    /// </summary>
    private int[] tabStats;

    #region Create Control

    public ErrorList()
    {
      this.TabStop = false;
      this.tabStats = new int[3];

      this.dataModel = new ErrorDataModel(new System.Data.DataTable());
      // Columns 0 and 1 hold the type and the element id and are hidden below. Column 2, named by
      // one space, is the code column that ErrorDataModel's filter expression targets.
      this.dataModel.DataTable.Columns.Add("   ", typeof(int));
      this.dataModel.DataTable.Columns.Add("  ", typeof(int));
      this.dataModel.DataTable.Columns.Add(" ", typeof(int));
      this.dataModel.DataTable.Columns.Add("Space", typeof(string));
      this.dataModel.DataTable.Columns.Add("Source", typeof(string));
      this.dataModel.DataTable.Columns.Add("Description", typeof(string));

      this.grid = new Grid();
      this.grid.DrawForceRefresh = false;
      this.grid.SelectionMode = 
        Grid.SelectMode.CanSelectCell |
        Grid.SelectMode.CanMultiSelect |
        Grid.SelectMode.Normal;
      this.grid.DataModel = this.dataModel;
      this.grid.Columns[0].Visible = false;
      this.grid.Columns[1].Visible = false;
      // Column 2 is drawn as an icon, so it is kept at a fixed 32 pixels to fit the 16-pixel
      // image.
      this.grid.Columns[2].Width = 32;
      this.grid.Columns[2].Resizable = false;
      this.grid.Columns[3].Width = 128;
      this.grid.Columns[4].Width = 128;
      this.grid.Columns[5].Width = 600;
      for (int i = 0; i < this.grid.Columns.Count; i++)
      {
        this.grid.Columns[i].Editable = false;
      }
      this.grid.Dock = DockStyle.Fill;
      this.grid.OnDrawCell += new Grid.DrawCell(grid_OnDrawCell);
      this.grid.DoubleClick += new EventHandler(grid_DoubleClick);
      this.grid.KeyDown += new KeyEventHandler(grid_KeyDown);
      this.Controls.Add(this.grid);

      // Image order must match the codes: index 0 error, 1 warning, 2 info, used by the toolbar,
      // the menu and cell drawing.
      this.imageList = new List<Image>();
      this.imageList.Add(Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "error.png"));
      this.imageList.Add(Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "warning.png"));
      this.imageList.Add(Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "info.png"));

      this.toolStrip = new ToolStrip();
      this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
      // There is one button per code, and button i corresponds to code i. All start checked so
      // every code is shown, and toggling any button reruns ApplyChanges.
      for (Int32 i = 0; i < 3; i++)
      {
        ToolStripButton button = new ToolStripButton();
        button.Image = this.imageList[i];
        button.Checked = button.CheckOnClick = true;
        button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        button.Margin = new Padding(3, 2, 2, 2);

        button.CheckedChanged += new EventHandler(btn_CheckedChanged);
        this.toolStrip.Items.Add(button);
      }
      this.Controls.Add(this.toolStrip);

      // The menu layout is fixed and read by position elsewhere: item 0 jump (Tag -1), 1
      // separator, 2 to 4 code toggles (Tag 0 to 2), 5 separator, 6 show message (Tag -2).
      ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
      menu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
      menu.ItemClicked += new ToolStripItemClickedEventHandler(contextMenu_ItemClicked);
      
      ToolStripMenuItem subItem = new ToolStripMenuItem()
      {
        Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "jump.png"),
        Tag = -1,
        Font = new Font(this.Font, FontStyle.Bold )
      };
      menu.Items.Add(subItem);
      menu.Items.Add(new ToolStripSeparator());

      for (Int32 i = 0; i < 3; i++)
      {
        subItem = new ToolStripMenuItem();
        subItem.Image = this.imageList[i];
        subItem.Tag = i;
        menu.Items.Add(subItem);
      }
      menu.Items.Add(new ToolStripSeparator());

      subItem = new ToolStripMenuItem()
      {
        Tag = -2
      };
      menu.Items.Add(subItem);

      this.grid.ContextMenuStrip = menu;
      // Localize reads the menu items by index, so it must run after the menu is assigned to the
      // grid.
      Localize();
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        this.ContextMenuStrip = null;
        this.grid.OnDrawCell -= new Grid.DrawCell(grid_OnDrawCell);
        this.grid.DoubleClick -= new EventHandler(grid_DoubleClick);
        this.grid.KeyDown -= new KeyEventHandler(grid_KeyDown);
      }
      base.Dispose(disposing);
    }

    private void btn_CheckedChanged(Object sender, EventArgs e)
    {
      ApplyChanges();
    }

    /// <summary>
    /// Copies each toolbar button's check state onto menu items 2 to 4, so the menu mirrors the
    /// active filter.
    /// </summary>
    private void contextMenu_Opening(Object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (sender is ContextMenuStrip)
      {
        ContextMenuStrip menu = sender as ContextMenuStrip;
        for (Int32 i = 0; i < 3; i++)
        {
          ((menu.Items[2 + i]) as ToolStripMenuItem).Checked = ((this.toolStrip.Items[i]) as ToolStripButton).Checked;
        }
      }
    }

    /// <summary>
    /// Tags 0 to 2 flip the matching toolbar button, whose CheckedChanged handler refilters. Tag -1
    /// acts as a double-click on the active row, and tag -2 shows the row's description.
    /// </summary>
    private void contextMenu_ItemClicked(Object sender, ToolStripItemClickedEventArgs e)
    {
      if (e.ClickedItem is ToolStripMenuItem)
      {
        ToolStripMenuItem item = e.ClickedItem as ToolStripMenuItem;
        Int32 index = (Int32)item.Tag;
        if (index >= 0)
        {
          if ((this.toolStrip.Items[index]) is ToolStripButton)
          {
            ToolStripButton button = this.toolStrip.Items[index] as ToolStripButton;
            button.Checked = !button.Checked;
          }
        }
        else
        {
          if (index == -1 )
          {
            grid_DoubleClick(null, null);
          }
          if (index == -2)
          {
            // The menu is hidden before the modal message box opens.
            this.grid.ContextMenuStrip.Hide();
            ShowInfo();
          }

        }
      }
    }

    /// <summary>
    /// Shows column 5 of the active row with an icon chosen from column 2: 1 gives warning, 0 gives
    /// error, and any other value gives information.
    /// </summary>
    private void ShowInfo()
    {
      if (this.grid.ActiveCellInfo != null)
      {
        Int32 index = this.grid.ActiveCellInfo.Y;
        Int32 type = (Int32) this.dataModel.GetDataAt(index, 2);
        String text = this.dataModel.GetDataAt(index, 5).ToString();
        String title = "Info";
        MessageBoxButtons buttons = MessageBoxButtons.OK;
        MessageBoxIcon icon = (type == 1) ? MessageBoxIcon.Warning : ((type == 0) ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        System.Windows.Forms.MessageBox.Show(text, title, buttons, icon);
      }
    }

    private void grid_KeyDown(Object sender, KeyEventArgs e)
    {
      // Enter does the same as a double-click.
      if (e.KeyCode == Keys.Return)
      {
        grid_DoubleClick(null, null);
      }
    }

    private void grid_DoubleClick(Object sender, EventArgs e)
    {
      if (this.RowDoubleClick != null && this.grid.ActiveCellInfo != null)
      {
        Int32 index = this.grid.ActiveCellInfo.Y;
        this.RowDoubleClick((Int32)this.dataModel.GetDataAt(index, 1));
      }
    }

    private void grid_OnDrawCell(Grid.DrawEventArgs e)
    {
      // Only the code column is custom-drawn. The 16x16 icon sits 8 pixels in from the left, so in
      // the 32-pixel column it is centred (8 + 16 + 8). Codes of 3 or more fall back to the error
      // image.
      if (e.Info.X == 2)
      {
        e.DrawBackground();
        e.DrawBorder();
        Int32 type = (Int32) e.Info.Value;
        Image image = (type < 3) ? this.imageList[type] : this.imageList[0];
        e.Graphics.DrawImage(image, e.Info.Clip.Left + 8, e.Info.Clip.Top + 2, 16, 16);
        e.Handled = true;
      }
    }

    #endregion

    #region ErrorManagment

    /// <summary>
    /// Removes every row whose type in column 0 equals errorType. The filter is cleared first, but
    /// counts and the view are not refreshed here, so ApplyChanges has to follow.
    /// </summary>
    public void Remove(Int32 errorType)
    {
      this.dataModel.Filter(null);
      System.Data.DataRowCollection rows = this.dataModel.DataTable.Rows;
      for (Int32 i = 0; i < rows.Count; i++)
      {
        if ((Int32)rows[i][0] == errorType)
        {
          // Stepping i back after RemoveAt keeps the row that slid into slot i from being skipped.
          rows.RemoveAt(i--);
        }
      }
    }

    /// <summary>
    /// Works like Remove(errorType), except a row must also match the element id in column 1.
    /// </summary>
    public void Remove(Int32 errorType, Int32 elementId)
    {
      this.dataModel.Filter(null);
      System.Data.DataRowCollection rows = this.dataModel.DataTable.Rows;
      for (Int32 i = 0; i < rows.Count; i++)
      {
        if ((Int32)rows[i][0] == errorType && (Int32)rows[i][1] == elementId)
        {
          rows.RemoveAt(i--);
        }
      }
    }

    /// <summary>
    /// Argument order is column order. The code must be 0 to 2, because ApplyChanges uses it as an
    /// index into tabStats.
    /// </summary>
    public void Add(Int32 errorType, Int32 errorElement, Int32 errorCode,
      String space, String source, String description)
    {
      this.dataModel.DataTable.Rows.Add(errorType, errorElement, errorCode, space, source, description);
    }

    /// <summary>
    /// Looks for a row with the given code; Int32.MaxValue in errorElement or errorType matches any
    /// value in that column. For example, (MaxValue, 5, 1) is true if element 5 has any row with
    /// code 1.
    /// </summary>
    public Boolean ContainsErrors(Int32 errorType, Int32 errorElement, Int32 errorCode)
    {
      foreach (System.Data.DataRow row in this.dataModel.DataTable.Rows)
      {
        if ((Int32)row[2] == errorCode)
        {
          if (errorElement == Int32.MaxValue || (Int32)row[1] == errorElement)
          {
            if (errorType == Int32.MaxValue || (Int32)row[0] == errorType)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    #endregion

    #region Apply Filters and Menu

    /// <summary>
    /// Counts rows per code over the whole table and writes the counts into the button labels. It
    /// then filters to the codes whose buttons are checked.
    /// </summary>
    public void ApplyChanges()
    {
      for (Int32 i = 0; i < this.tabStats.Length; i++)
      {
        this.tabStats[i] = 0;
      }
      foreach (System.Data.DataRow row in this.dataModel.DataTable.Rows)
      {
        // A code outside 0 to 2 throws here.
        this.tabStats[(Int32)row[2]]++;
      }

      List<Int32> values = new List<Int32>();
      for (Int32 i = 0; i < this.tabStats.Length; i++)
      {
        this.toolStrip.Items[i].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "VMenu" + i.ToString(), this.tabStats[i]);
        if ((this.toolStrip.Items[i] as ToolStripButton).Checked)
        {
          values.Add(i);
        }
      }

      // With every button unchecked, the list holds Int32.MaxValue alone. No code from 0 to 2
      // equals it, so no row passes the filter.
      if (values.Count == 0)
      {
        values.Add(Int32.MaxValue);
      }

      FilterCondition[] conditions = new FilterCondition[values.Count];
      for (Int32 i = 0; i < conditions.Length; i++)
      {
        // ErrorDataModel.Filter uses only the value, building an IN list over the code column.
        conditions[i] = new FilterCondition(0, null, FilterConditionType.Equal, values[i]);
      }
      this.dataModel.Filter(conditions);
      this.grid.Refresh();
    }

    /// <summary>
    /// Sets the header texts of the three visible columns, the button labels with the current
    /// counts, and the menu texts at positions 0, 6 and 2 to 4.
    /// </summary>
    public void Localize()
    {
      Assembly assembly = Assembly.GetExecutingAssembly();
      this.grid.Columns[3].Text = CyraVex.Resources.Text.GetLocal(assembly, "errLst1");
      this.grid.Columns[4].Text = CyraVex.Resources.Text.GetLocal(assembly, "errLst2");
      this.grid.Columns[5].Text = CyraVex.Resources.Text.GetLocal(assembly, "errLst3");
      for (Int32 i = 0; i < 3; i++)
      {
        this.toolStrip.Items[i].Text = CyraVex.Resources.Text.GetLocal(assembly, "VMenu" + i.ToString(), this.tabStats[i]);
      }

      (this.grid.ContextMenuStrip.Items[0] as ToolStripMenuItem).Text = CyraVex.Resources.Text.GetLocal(assembly, "Valid1");
      (this.grid.ContextMenuStrip.Items[6] as ToolStripMenuItem).Text = CyraVex.Resources.Text.GetLocal(assembly, "ShowMessage");

      for (Int32 i = 0; i < 3; i++)
      {
        (this.grid.ContextMenuStrip.Items[2 + i] as ToolStripMenuItem).Text = CyraVex.Resources.Text.GetLocal(assembly, "VItem" + i.ToString());
      }
    }
  }
  #endregion
}
