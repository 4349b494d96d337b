using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using CyraVex.DataEngine;
using CyraVex.Resources;

namespace CyraVex.Controls.Cube
{
  /// <summary>
  /// One row per condition, up to MAX_CONDITION rows of RowSize pixels. The Tag of operatorValue[i]
  /// holds the logic (0 AND, 1 OR) joining row i to row i+1; null means no next row.
  /// </summary>
  internal class ConditionalPopupControl : Control
  {
    private const int MAX_CONDITION = 5;
    internal ComboBox ActiveComboBox;
    private Font buttonFont = new Font("Arial", 6f);
    private StringFormat buttonFormat;
    private ColumnBase column;
    /// <summary>
    /// The operator of each operatorList entry; its index is the entry a filter's operator shows as.
    /// </summary>
    private FilterOperatorEnum[] convertToOperator = new[] {FilterOperatorEnum.Equal, FilterOperatorEnum.NotEqual, FilterOperatorEnum.Contain,
      FilterOperatorEnum.Above, FilterOperatorEnum.AboveOrEqual, FilterOperatorEnum.Below, FilterOperatorEnum.BelowOrEqual};
    private string emptyValue;
    private bool isTimeFormat;
    private string logicAndDescription;
    private string logicOrDescription;
    private Button[] buttonAnd = new Button[MAX_CONDITION];
    private Button[] buttonOr = new Button[MAX_CONDITION];
    private string[] operatorList = new[] {"=", "≠", "≈", ">", "≥", "<", "≤"};
    private ComboBox[] operatorValue = new ComboBox[MAX_CONDITION];
    private int RowSize = 42;
    private ComboBox[] textValue = new ComboBox[MAX_CONDITION];

    internal ConditionalPopupControl(CubeColumn cubeColumn)
    {
      this.TabStop = false;
      this.SetStyle(ControlStyles.StandardClick | ControlStyles.Selectable | ControlStyles.UserMouse |
                    ControlStyles.StandardDoubleClick, false);
      this.SetStyle(
        ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight |
        ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      this.buttonFormat = new StringFormat();
      this.buttonFormat.Alignment = StringAlignment.Center;
      this.buttonFormat.LineAlignment = StringAlignment.Center;
      // Height of the AND/OR buttons, the space left in a row under the 20-pixel operator box.
      int num = this.RowSize - 24;
      Font font = new Font("Verdana", 10f);
      for (int i = 0; i < MAX_CONDITION; i++)
      {
        this.operatorValue[i] = new ComboBox();
        this.operatorValue[i].Font = font;
        this.operatorValue[i].DropDownStyle = ComboBoxStyle.DropDownList;
        this.operatorValue[i].Items.AddRange(this.operatorList);
        this.operatorValue[i].GotFocus += new EventHandler(ConditionalPopupControl_GotFocus);
        // Operator box is RowSize-2 wide; OnResize sizes the text box to the width left over.
        this.operatorValue[i].SetBounds(1, (i*this.RowSize) + 1, this.RowSize - 2, 20);
        this.Controls.Add(this.operatorValue[i]);
        this.textValue[i] = new ComboBox();
        this.textValue[i].AutoCompleteMode = AutoCompleteMode.Suggest;
        this.textValue[i].AutoCompleteSource = AutoCompleteSource.ListItems;
        this.textValue[i].GotFocus += new EventHandler(ConditionalPopupControl_GotFocus);
        this.textValue[i].PreviewKeyDown += new PreviewKeyDownEventHandler(ConditionalPopupControl_PreviewKeyDown);
        this.textValue[i].FlatStyle = FlatStyle.Flat;
        this.textValue[i].SetBounds(this.RowSize, (i*this.RowSize) + 3, 0, 0);
        this.Controls.Add(this.textValue[i]);
        this.buttonAnd[i] = new Button();
        this.buttonAnd[i].Tag = 0;
        this.buttonAnd[i].Click += new EventHandler(this.ConditionalPopup_Click);
        this.buttonAnd[i].Font = this.buttonFont;
        this.buttonAnd[i].Text = "∏";
        // Buttons sit at the bottom of row i, so ConditionalPopup_Click recovers i from button.Top
        // / RowSize.
        this.buttonAnd[i].SetBounds(0, ((i + 1)*this.RowSize) - num + 1, num + 4, num);
        this.Controls.Add(this.buttonAnd[i]);
        this.buttonOr[i] = new Button();
        this.buttonOr[i].Tag = 1;
        this.buttonOr[i].Click += new EventHandler(this.ConditionalPopup_Click);
        this.buttonOr[i].Font = this.buttonFont;
        this.buttonOr[i].Text = "∑";
        this.buttonOr[i].SetBounds(num + 3, ((i + 1)*this.RowSize) - num + 1, num + 3, num);
        this.Controls.Add(this.buttonOr[i]);
      }
      this.isTimeFormat = cubeColumn.Format == "T";
      this.Init(cubeColumn.Column);
    }

    /// <summary>
    /// Lets the text box keep every key except Escape, which still closes the popup; Return hides
    /// the popup, which applies the filter.
    /// </summary>
    private void ConditionalPopupControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      if (e.KeyCode != Keys.Escape)
      {
        e.IsInputKey = true;
      }
      if (e.KeyCode == Keys.Return)
      {
        e.IsInputKey = false;
        this.Parent.Visible = false;
      }
    }

    private void ConditionalPopupControl_GotFocus(object sender, EventArgs e)
    {
      this.ActiveComboBox = sender as ComboBox;
    }

    private void ConditionalPopup_Click(object sender, EventArgs e)
    {
      Button button = sender as Button;
      if (button != null)
      {
        // num is the 1-based row of the clicked button, so num is also the index of the next row.
        int num = (button.Top/this.RowSize) + 1;
        if (num < this.operatorValue.Length)
        {
          this.operatorValue[num - 1].Tag = button.Tag;
          // Only adds a row when the clicked row is the last visible one; otherwise only the logic
          // of an existing join changes.
          if (((num*this.RowSize) + 1) >= base.Height)
          {
            // The newly added row gets AND/OR buttons only if another row can still follow it.
            this.buttonAnd[num].Enabled = this.buttonOr[num].Enabled = (num + 1) < MAX_CONDITION;
            this.textValue[num].Enabled = this.operatorValue[num].Enabled = true;
            this.operatorValue[num].SelectedIndex = this.operatorValue[num - 1].SelectedIndex;
            this.operatorValue[num].Tag = null;
            this.textValue[num].Text = string.Empty;
            base.Height += this.RowSize;
          }
          base.Refresh();
        }
        (this.Parent as ToolStripDropDown).Items[0].Height = base.Height;
        (this.Parent as ToolStripDropDown).Height = base.Height;
      }
    }

    /// <summary>
    /// Fills every text box with the column's distinct values, with emptyValue first if any enabled
    /// row holds the empty marker.
    /// </summary>
    private void LoadUniqueValues()
    {
      int i;
      int num4;
      doubleType[] doubleData;
      decimalType[] decimalData;
      string[] stringData;
      int[] index;
      int num3;
      if (this.column == null)
      {
        return;
      }
      List<string> list = new List<string>();
      for (i = 0; i < MAX_CONDITION; i++)
      {
        this.textValue[i].DataSource = null;
      }
      MeasureSpace space = this.column.Space as MeasureSpace;
      if (space == null)
      {
        return;
      }
      ColumnBase.ColumnType dataType = this.column.DataType;
      doubleData = this.column.doubleData;
      decimalData = this.column.decimalData;
      stringData = this.column.stringData;
      index = space.Index;
      num3 = 0;
      if (this.column.Dictionary != null)
      {
        switch (dataType)
        {
          case ColumnBase.ColumnType.type_Double:
            for (num4 = 0; num4 < space.EnabledRows; num4++)
            {
              // -1E+307 is the empty marker for Double; for Decimal it is decimal.MinValue, and
              // for String an empty string.
              if (doubleData[index[num4]] == (doubleType) (-1E+307))
              {
                num3 = 1;
                break;
              }
            }
            break;

          case ColumnBase.ColumnType.type_String:
            for (num4 = 0; num4 < space.EnabledRows; num4++)
            {
              if (stringData[index[num4]] == string.Empty)
              {
                num3 = 1;
                break;
              }
            }
            break;

          case ColumnBase.ColumnType.type_Decimal:
            for (num4 = 0; num4 < space.EnabledRows; num4++)
            {
              if (decimalData[index[num4]] == (decimalType) decimal.MinValue)
              {
                num3 = 1;
                break;
              }
            }
            break;
        }
        if (num3 > 0)
        {
          list.Add(this.emptyValue);
        }
        foreach (MultiDictionaryItem item in this.column.Dictionary)
        {
          list.Add(item.Description);
        }
      }
      else
      {
        long num5;
        long num6;
        string str;
        HashSet<string> set = new HashSet<string>();
        HashSet<long> set2 = new HashSet<long>();
        int num2 = 0;
        for (num4 = 0; num4 < space.EnabledRows; num4++)
        {
          int num7 = index[num4];
          switch (dataType)
          {
            case ColumnBase.ColumnType.type_Double:
              // Doubles are deduplicated by their bit pattern, so distinct values are compared
              // exactly.
              num5 = BitConverter.DoubleToInt64Bits(doubleData[num7].Value);
              // This bit pattern is that of -1E+307, the empty marker for Double and Decimal.
              if (num5 == -23508523951557581L)
              {
                num3++;
              }
              else if (!set2.Contains(num5))
              {
                set2.Add(num5);
                num2++;
              }
              break;

            case ColumnBase.ColumnType.type_String:
              str = stringData[num7];
              if (string.IsNullOrEmpty(str))
              {
                num3++;
              }
              else if (!set.Contains(str))
              {
                set.Add(str);
                num2++;
              }
              break;

            case ColumnBase.ColumnType.type_Decimal:
              num6 = BitConverter.DoubleToInt64Bits(
                decimalData[num7].Value == decimal.MinValue ? -1E+307 : (double) decimalData[num7].Value);
              if (num6 == -23508523951557581L)
              {
                num3++;
              }
              else if (!set2.Contains(num6))
              {
                set2.Add(num6);
                num2++;
              }
              break;
          }
          // Stops after more than 1000 distinct values to keep the list short; the rest are not
          // offered.
          if (num2 > 1000)
          {
            break;
          }
        }
        list = new List<string>(set.Count + set2.Count + 1);
        if (num3 > 0)
        {
          list.Add(this.emptyValue);
        }
        switch (this.column.ExternalType)
        {
          case ColumnBase.ExternalTypeEnum.typeDouble:
          {
            List<double> list2 = new List<double>(set2.Count);
            foreach (long num9 in set2)
            {
              list2.Add(BitConverter.Int64BitsToDouble(num9));
            }
            list2.Sort();
            foreach (double num10 in list2)
            {
              list.Add(num10.ToString());
            }
            break;
          }

          case ColumnBase.ExternalTypeEnum.typeString:
          {
            List<string> list4 = new List<string>(set);
            list4.Sort();
            foreach (string str3 in list4)
            {
              list.Add(str3);
            }
            break;
          }

          case ColumnBase.ExternalTypeEnum.typeDecimal:
          case ColumnBase.ExternalTypeEnum.typeDate:
          {
            List<double> list3 = new List<double>(set2.Count);
            foreach (long num8 in set2)
            {
              list3.Add(BitConverter.Int64BitsToDouble(num8));
            }
            list3.Sort();
            if (this.column.ExternalType == ColumnBase.ExternalTypeEnum.typeDecimal)
            {
              foreach (double num11 in list3)
              {
                list.Add(num11.ToString());
              }
            }
            else
            {
              Cube.CubeDateTime time = new Cube.CubeDateTime();
              string format = this.isTimeFormat ? "T" : null;
              foreach (double num12 in list3)
              {
                time.DateTime = num12;
                list.Add(time.ToString(format));
              }
            }
            break;
          }
        }
      }
      for (i = 0; i < MAX_CONDITION; i++)
      {
        this.textValue[i].DataSource = list;
        // A separate BindingContext per box, so the boxes sharing one list do not move together.
        this.textValue[i].BindingContext = new BindingContext();
        // Clears the selection that binding sets, so the boxes start empty.
        this.textValue[i].SelectedIndex = -1;
      }
    }

    private void Init(ColumnBase column)
    {
      this.logicAndDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "logicAND");
      this.logicOrDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "logicOR");
      this.emptyValue = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "emptyValue");
      this.column = column;
      this.LoadUniqueValues();
      this.ConvertToUI(this.Filter);
    }

    protected override void OnResize(EventArgs e)
    {
      for (int i = 0; i < MAX_CONDITION; i++)
      {
        if (this.textValue[i] != null)
        {
          this.textValue[i].SetBounds(0, 0, (base.Width - this.operatorValue[0].Width) - 5, 0, BoundsSpecified.Width);
        }
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics graphics = e.Graphics;
      graphics.FillRectangle(SystemBrushes.Window, 0, 0, base.Width, base.Height);
      graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
      int index = 0;
      int num2 = this.RowSize - this.operatorValue[0].Height;
      // Draws the join label bar at the foot of each visible row, right of the buttons.
      for (int y = this.RowSize - 1; y < base.Height; y += this.RowSize)
      {
        Rectangle bounds = new Rectangle(0x29, (y - num2) + 2, base.Width - 0x29, num2);
        ButtonRenderer.DrawButton(graphics, bounds, PushButtonState.Normal);
        string s = string.Empty;
        if (this.operatorValue[index].Tag != null)
        {
          s = ((int) this.operatorValue[index].Tag == 0) ? this.logicAndDescription : this.logicOrDescription;
        }
        graphics.DrawString(s, this.buttonFont, Brushes.Black, bounds, this.buttonFormat);
        index++;
      }
    }

    /// <summary>
    /// Finds the predicate for this column in the space's NextPredicate chain, or null.
    /// </summary>
    private ExternalFilterClass Filter
    {
      get
      {
        if (this.column != null)
        {
          MeasureSpace space = this.column.Space as MeasureSpace;
          if (space != null)
          {
            for (ExternalFilterClass predicate = space.ExternalFilter; predicate != null; predicate = predicate.NextPredicate)
            {
              if (predicate.ColumnName == this.column.Name)
              {
                return predicate;
              }
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Conditions are read from the InnerPredicate chain; each LogicalOperator is shown on the
    /// previous row's Tag. With no filter, one empty "=" row is shown.
    /// </summary>
    private void ConvertToUI(ExternalFilterClass filter)
    {
      int index = 0;
      if (filter != null)
      {
        while (filter != null)
        {
          this.textValue[index].Enabled = this.operatorValue[index].Enabled = true;
          this.buttonAnd[index].Enabled = this.buttonOr[index].Enabled = (index + 1) < MAX_CONDITION;
          object obj2 = filter.Arguments[0];
          string str = obj2.ToString();
          if (str != "NULL")
          {
            if (this.column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
            {
              if (obj2 is DateTime)
              {
                // Subtracts 2 days from the OLE date to match the day base CubeDateTime uses.
                obj2 = ((DateTime) obj2).ToOADate() - 2.0;
              }
              Cube.CubeDateTime dt = new Cube.CubeDateTime();
              double num2 = Convert.ToDouble(obj2);
              dt.DateTime = num2;
              str = dt.ToString(this.isTimeFormat ? "T" : null);
            }
          }
          else
          {
            str = this.emptyValue;
          }
          this.textValue[index].Text = str;
          this.operatorValue[index].SelectedIndex = Array.IndexOf(this.convertToOperator, filter.Operator);
          this.operatorValue[index].Tag = null;
          if (index > 0)
          {
            this.operatorValue[index - 1].Tag = filter.LogicalOperator == FilterLogicalOperatorEnum.Or ? 1 : 0;
          }
          filter = filter.InnerPredicate;
          if (++index >= MAX_CONDITION)
          {
            break;
          }
        }
      }
      else
      {
        this.textValue[index].Text = string.Empty;
        this.operatorValue[index].SelectedIndex = 0;
        this.operatorValue[index].Tag = null;
        index = 1;
      }
      // Height tracks the number of visible rows plus one pixel; rows past it are disabled.
      base.Height = this.RowSize*index + 1;
      while (index < MAX_CONDITION)
      {
        this.textValue[index].Enabled = false;
        this.operatorValue[index].Enabled = false;
        this.buttonAnd[index].Enabled = false;
        this.buttonOr[index].Enabled = false;
        index++;
      }
    }

    /// <summary>
    /// Builds an InnerPredicate chain from enabled, non-empty rows. Each condition takes the logic
    /// stored on the previous used row; the first gets 0.
    /// </summary>
    private ExternalFilterClass ConvertToFilter()
    {
      ExternalFilterClass instance = null;
      if (this.column != null)
      {
        int num = 0;
        ExternalFilterClass class3 = null;
        for (int i = 0; i < MAX_CONDITION; i++)
        {
          string text = this.textValue[i].Text;
          if (this.textValue[i].Enabled && !string.IsNullOrEmpty(text))
          {
            ExternalFilterClass class4 = new ExternalFilterClass();
            class4.ColumnName = this.column.Name;
            class4.Operator = this.convertToOperator[this.operatorValue[i].SelectedIndex];
            // The AND button's tag is 0, the OR button's 1.
            class4.LogicalOperator = num == 1 ? FilterLogicalOperatorEnum.Or : FilterLogicalOperatorEnum.And;
            // Text starting with emptyValue, or equal to "NULL" in any case, becomes a NULL
            // argument.
            if ((text.IndexOf(this.emptyValue, StringComparison.OrdinalIgnoreCase) == 0) ||
                (string.Compare(text, "NULL", true) == 0))
            {
              class4.Arguments = new object[] {"NULL"};
            }
            else if (this.column.Dictionary != null)
            {
              class4.Arguments = new object[] {text};
            }
            else
            {
              double num2;
              switch (this.column.ExternalType)
              {
                case ColumnBase.ExternalTypeEnum.typeDouble:
                case ColumnBase.ExternalTypeEnum.typeDecimal:
                  num2 = 0.0;
                  // Text that cannot be parsed is sent as 0.
                  double.TryParse(text, out num2);
                  class4.Arguments = new object[] {num2};
                  break;

                case ColumnBase.ExternalTypeEnum.typeString:
                  class4.Arguments = new object[] {text};
                  break;

                case ColumnBase.ExternalTypeEnum.typeDate:
                {
                  int num3;
                  int num4;
                  int num5;
                  if (this.isTimeFormat)
                  {
                    num2 = 0.0;
                    if (text.Length >= 8)
                    {
                      // Reads the last 8 characters as hh?mm?ss with one separator each; any
                      // leading text is a day count. Example: "1 12:00:00" gives 1 + 43200/86400 =
                      // 1.5.
                      num5 = (text[text.Length - 1] - '0') + ((text[text.Length - 2] - '0')*10);
                      num4 = (text[text.Length - 4] - '0') + ((text[text.Length - 5] - '0')*10);
                      num3 = (text[text.Length - 7] - '0') + ((text[text.Length - 8] - '0')*10);
                      double.TryParse(text.Substring(0, text.Length - 8), out num2);
                      num2 += (((num5 + (num4*60)) + ((num3*60)*60))/86400.0);
                    }
                    class4.Arguments = new object[] {num2};
                  }
                  else
                  {
                    DateTime time;
                    DateTime.TryParse(text, out time);
                    class4.Arguments = new object[] {time};
                  }
                  break;
                }
              }
            }
            if (class3 != null)
            {
              class3.InnerPredicate = class4;
            }
            class3 = class4;
            if (instance == null)
            {
              instance = class4;
            }
            num = (this.operatorValue[i].Tag != null) ? ((int) this.operatorValue[i].Tag) : 0;
          }
        }
      }
      return instance;
    }

    /// <summary>
    /// Replaces this column's predicate in the NextPredicate chain with the new one at its head.
    /// When no condition is entered and none existed, the control is hidden so the result is null.
    /// </summary>
    internal CubeNavigatorItem ApplyFilter()
    {
      CubeNavigatorItem value = new CubeNavigatorItem(CubeNavigatorItemEnum.ConditionFilter);
      if (this.column != null)
      {
        value.Add(this.column);
        MeasureSpace space = this.column.Space as MeasureSpace;
        if (space != null)
        {
          ExternalFilterClass class2 = null;
          ExternalFilterClass predicate = space.ExternalFilter;
          while (predicate != null)
          {
            if (predicate.ColumnName == this.column.Name)
            {
              if (class2 != null)
              {
                class2.NextPredicate = predicate.NextPredicate;
              }
              else
              {
                space.ExternalFilter = predicate.NextPredicate;
              }
              // Detaches the removed predicate so it no longer links into the chain.
              predicate.NextPredicate = null;
              break;
            }
            class2 = predicate;
            predicate = predicate.NextPredicate;
          }
          ExternalFilterClass class3 = this.ConvertToFilter();
          if (class3 != null)
          {
            class3.NextPredicate = space.ExternalFilter;
            space.ExternalFilter = class3;
          }
          else if (predicate == null)
          {
            this.Visible = false;
          }
        }
      }
      if (!this.Visible)
      {
        return null;
      }
      return value;
    }

    internal void SetFocus()
    {
      this.textValue[0].Focus();
    }
  }
}
