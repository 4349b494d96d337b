/*
 * Edits a filter of up to five conditions on one column. Each row has an operator combo, a value
 * combo filled with the column's distinct values, and AND/OR buttons that open or relink the next
 * row. Init loads the value lists and shows the column's current predicate chain, found in the
 * MeasureSpace, through ConvertToUI; the number of rows in use follows from Height, which grows in
 * RowSize steps. When the hosting popup closes, it calls ApplyFilter, which unlinks the column's
 * old predicate from the space's NextPredicate list and puts a new InnerPredicate chain from
 * ConvertToFilter at its head. The link from row i to row i+1 is kept as 0 (AND) or 1 (OR) in
 * operatorValue[i].Tag, and OnPaint draws it as a label bar.
 */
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
  internal class ConditionalPopupControl : Control
  {
    /// <summary>
    /// Number of rows built; it also bounds how many predicates ConvertToUI reads and
    /// ConvertToFilter writes.
    /// </summary>
    private const int MAX_CONDITION = 5;
    /// <summary>
    /// Last combo that got focus; the hosting popup reads it to refuse closing while its list is
    /// open.
    /// </summary>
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
    /// <summary>
    /// Symbols shown in each operator combo; an entry's index selects the operator at the same
    /// index in convertToOperator.
    /// </summary>
    private string[] operatorList = new[] {"=", "≠", "≈", ">", "≥", "<", "≤"};
    private ComboBox[] operatorValue = new ComboBox[MAX_CONDITION];
    /// <summary>
    /// Pixel height of one condition row; it also sets the operator combo's width (RowSize - 2) and
    /// the value combo's x position.
    /// </summary>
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
      // With RowSize 42 the AND/OR buttons are 18 pixels high.
      int buttonHeight = this.RowSize - 24;
      Font font = new Font("Verdana", 10f);
      for (int i = 0; i < MAX_CONDITION; i++)
      {
        this.operatorValue[i] = new ComboBox();
        this.operatorValue[i].Font = font;
        this.operatorValue[i].DropDownStyle = ComboBoxStyle.DropDownList;
        this.operatorValue[i].Items.AddRange(this.operatorList);
        this.operatorValue[i].GotFocus += new EventHandler(ConditionalPopupControl_GotFocus);
        // Row i's operator combo sits at x 1, y i*42+1, and is 40 pixels wide.
        this.operatorValue[i].SetBounds(1, (i*this.RowSize) + 1, this.RowSize - 2, 20);
        this.Controls.Add(this.operatorValue[i]);
        this.textValue[i] = new ComboBox();
        this.textValue[i].AutoCompleteMode = AutoCompleteMode.Suggest;
        this.textValue[i].AutoCompleteSource = AutoCompleteSource.ListItems;
        this.textValue[i].GotFocus += new EventHandler(ConditionalPopupControl_GotFocus);
        this.textValue[i].PreviewKeyDown += new PreviewKeyDownEventHandler(ConditionalPopupControl_PreviewKeyDown);
        this.textValue[i].FlatStyle = FlatStyle.Flat;
        // Width and height are given as 0 here; OnResize sets the width from the control's width.
        this.textValue[i].SetBounds(this.RowSize, (i*this.RowSize) + 3, 0, 0);
        this.Controls.Add(this.textValue[i]);
        this.buttonAnd[i] = new Button();
        // Tag 0 marks AND and 1 marks OR; the click handler copies it into the row's operator
        // combo Tag.
        this.buttonAnd[i].Tag = 0;
        this.buttonAnd[i].Click += new EventHandler(this.ConditionalPopup_Click);
        this.buttonAnd[i].Font = this.buttonFont;
        this.buttonAnd[i].Text = "∏";
        // The buttons sit at the bottom of their row: for row 0, y = 42 - 18 + 1 = 25.
        this.buttonAnd[i].SetBounds(0, ((i + 1)*this.RowSize) - buttonHeight + 1, buttonHeight + 4, buttonHeight);
        this.Controls.Add(this.buttonAnd[i]);
        this.buttonOr[i] = new Button();
        this.buttonOr[i].Tag = 1;
        this.buttonOr[i].Click += new EventHandler(this.ConditionalPopup_Click);
        this.buttonOr[i].Font = this.buttonFont;
        this.buttonOr[i].Text = "∑";
        this.buttonOr[i].SetBounds(buttonHeight + 3, ((i + 1)*this.RowSize) - buttonHeight + 1, buttonHeight + 3, buttonHeight);
        this.Controls.Add(this.buttonOr[i]);
      }
      // Format "T" switches date columns to time display in the lists and to time parsing in
      // ConvertToFilter.
      this.isTimeFormat = cubeColumn.Format == "T";
      this.Init(cubeColumn.Column);
    }

    private void ConditionalPopupControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // Every key except Escape is treated as an input key for the combo, so Escape remains
      // available to the drop-down.
      if (e.KeyCode != Keys.Escape)
      {
        e.IsInputKey = true;
      }
      // Return is not passed to the combo; it hides the parent drop-down.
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
        // nextRow is the 1-based row of the clicked button, so it is also the index of the next row.
        int nextRow = (button.Top/this.RowSize) + 1;
        if (nextRow < this.operatorValue.Length)
        {
          this.operatorValue[nextRow - 1].Tag = button.Tag;
          // A new row is added only when Height does not already include it: with one row Height
          // is 43 and 1*42+1 = 43, so row 1 is opened; otherwise only the link label changes.
          if (((nextRow*this.RowSize) + 1) >= base.Height)
          {
            // The new row's buttons are enabled only if a further row exists: nextRow 4 gives 5 <
            // 5, false.
            this.buttonAnd[nextRow].Enabled = this.buttonOr[nextRow].Enabled = (nextRow + 1) < MAX_CONDITION;
            this.textValue[nextRow].Enabled = this.operatorValue[nextRow].Enabled = true;
            // The new row starts with the previous row's operator, no outgoing link and empty
            // text.
            this.operatorValue[nextRow].SelectedIndex = this.operatorValue[nextRow - 1].SelectedIndex;
            this.operatorValue[nextRow].Tag = null;
            this.textValue[nextRow].Text = string.Empty;
            base.Height += this.RowSize;
          }
          base.Refresh();
        }
        (this.Parent as ToolStripDropDown).Items[0].Height = base.Height;
        (this.Parent as ToolStripDropDown).Height = base.Height;
      }
    }

    /// <summary>
    /// Fills every value combo with one list: an empty entry first when any enabled row is empty,
    /// then the dictionary descriptions or the sorted distinct values.
    /// </summary>
    private void LoadUniqueValues()
    {
      int i;
      int row;
      doubleType[] doubleData;
      decimalType[] decimalData;
      string[] stringData;
      int[] index;
      int emptyCount;
      if (this.column == null)
      {
        return;
      }
      List<string> list = new List<string>();
      for (i = 0; i < MAX_CONDITION; i++)
      {
        // Data sources are cleared before the list is rebuilt, including when the column has no
        // MeasureSpace and the method returns early.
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
      emptyCount = 0;
      // With a dictionary the rows are only scanned for an empty value; the entries come from the
      // dictionary in its own order.
      if (this.column.Dictionary != null)
      {
        switch (dataType)
        {
          case ColumnBase.ColumnType.type_Double:
            // Rows are visited through space.Index for the first EnabledRows positions only.
            for (row = 0; row < space.EnabledRows; row++)
            {
              // A double of -1E+307 counts as empty; the loop stops at the first one.
              if (doubleData[index[row]] == (doubleType) (-1E+307))
              {
                emptyCount = 1;
                break;
              }
            }
            break;

          case ColumnBase.ColumnType.type_String:
            for (row = 0; row < space.EnabledRows; row++)
            {
              if (stringData[index[row]] == string.Empty)
              {
                emptyCount = 1;
                break;
              }
            }
            break;

          case ColumnBase.ColumnType.type_Decimal:
            for (row = 0; row < space.EnabledRows; row++)
            {
              // decimal.MinValue counts as an empty decimal.
              if (decimalData[index[row]] == (decimalType) decimal.MinValue)
              {
                emptyCount = 1;
                break;
              }
            }
            break;
        }
        if (emptyCount > 0)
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
        long doubleBits;
        long decimalBits;
        string str;
        // Without a dictionary, strings are made distinct through a set, and doubles and decimals
        // through the set of their 64-bit patterns.
        HashSet<string> stringSet = new HashSet<string>();
        HashSet<long> bitSet = new HashSet<long>();
        int distinctCount = 0;
        for (row = 0; row < space.EnabledRows; row++)
        {
          int rowIndex = index[row];
          switch (dataType)
          {
            case ColumnBase.ColumnType.type_Double:
              doubleBits = BitConverter.DoubleToInt64Bits(doubleData[rowIndex].Value);
              // Rows whose bits equal this constant are counted as empty, not listed.
              if (doubleBits == -23508523951557581L)
              {
                emptyCount++;
              }
              else if (!bitSet.Contains(doubleBits))
              {
                bitSet.Add(doubleBits);
                distinctCount++;
              }
              break;

            case ColumnBase.ColumnType.type_String:
              str = stringData[rowIndex];
              // Null and empty strings are both counted as empty.
              if (string.IsNullOrEmpty(str))
              {
                emptyCount++;
              }
              else if (!stringSet.Contains(str))
              {
                stringSet.Add(str);
                distinctCount++;
              }
              break;

            case ColumnBase.ColumnType.type_Decimal:
              // decimal.MinValue is replaced by -1E+307 before its bits are taken, and the bits
              // are then checked against the same constant as in the double case.
              decimalBits = BitConverter.DoubleToInt64Bits(
                decimalData[rowIndex].Value == decimal.MinValue ? -1E+307 : (double) decimalData[rowIndex].Value);
              if (decimalBits == -23508523951557581L)
              {
                emptyCount++;
              }
              else if (!bitSet.Contains(decimalBits))
              {
                bitSet.Add(decimalBits);
                distinctCount++;
              }
              break;
          }
          // The scan stops once more than 1000 distinct values have been found, so later rows add
          // nothing to the list.
          if (distinctCount > 1000)
          {
            break;
          }
        }
        list = new List<string>(stringSet.Count + bitSet.Count + 1);
        if (emptyCount > 0)
        {
          list.Add(this.emptyValue);
        }
        // Values are sorted by the column's external type: doubles and decimals numerically,
        // strings with the default string comparison.
        switch (this.column.ExternalType)
        {
          case ColumnBase.ExternalTypeEnum.typeDouble:
          {
            List<double> doubleList = new List<double>(bitSet.Count);
            foreach (long bits in bitSet)
            {
              doubleList.Add(BitConverter.Int64BitsToDouble(bits));
            }
            doubleList.Sort();
            foreach (double value in doubleList)
            {
              list.Add(value.ToString());
            }
            break;
          }

          case ColumnBase.ExternalTypeEnum.typeString:
          {
            List<string> stringList = new List<string>(stringSet);
            stringList.Sort();
            foreach (string text in stringList)
            {
              list.Add(text);
            }
            break;
          }

          // Decimals and dates were stored as double bits, so both are decoded and sorted as
          // doubles.
          case ColumnBase.ExternalTypeEnum.typeDecimal:
          case ColumnBase.ExternalTypeEnum.typeDate:
          {
            List<double> numberList = new List<double>(bitSet.Count);
            foreach (long bits in bitSet)
            {
              numberList.Add(BitConverter.Int64BitsToDouble(bits));
            }
            numberList.Sort();
            if (this.column.ExternalType == ColumnBase.ExternalTypeEnum.typeDecimal)
            {
              foreach (double value in numberList)
              {
                list.Add(value.ToString());
              }
            }
            else
            {
              // One CubeDateTime is reused for each value; the format is "T" for time columns and
              // null otherwise.
              Cube.CubeDateTime time = new Cube.CubeDateTime();
              string format = this.isTimeFormat ? "T" : null;
              foreach (double value in numberList)
              {
                time.DateTime = value;
                list.Add(time.ToString(format));
              }
            }
            break;
          }
        }
      }
      // The same list is bound to all five combos.
      for (i = 0; i < MAX_CONDITION; i++)
      {
        this.textValue[i].DataSource = list;
        // Each combo gets its own BindingContext so that choosing a value in one does not move the
        // current position of the others.
        this.textValue[i].BindingContext = new BindingContext();
        // No value is preselected.
        this.textValue[i].SelectedIndex = -1;
      }
    }

    private void Init(ColumnBase column)
    {
      // The localized texts are loaded before LoadUniqueValues, which adds emptyValue to the list.
      this.logicAndDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "logicAND");
      this.logicOrDescription = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "logicOR");
      this.emptyValue = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "emptyValue");
      // The column must be set before the value lists are loaded and the current filter is read.
      this.column = column;
      this.LoadUniqueValues();
      this.ConvertToUI(this.Filter);
    }

    protected override void OnResize(EventArgs e)
    {
      for (int i = 0; i < MAX_CONDITION; i++)
      {
        // Elements can be null if a resize arrives before the constructor loop has created them.
        if (this.textValue[i] != null)
        {
          // Only the width changes: each value combo is the control's width minus the operator
          // combo's width minus 5.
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
      // The bar fills the space under the combos in a row: RowSize minus the operator combo's
      // height.
      int barHeight = this.RowSize - this.operatorValue[0].Height;
      // One bar per visible row: Height 43 gives y = 41 only, and Height 85 gives 41 and 83.
      for (int y = this.RowSize - 1; y < base.Height; y += this.RowSize)
      {
        // The bar starts at x 41, right of the AND/OR buttons.
        Rectangle bounds = new Rectangle(0x29, (y - barHeight) + 2, base.Width - 0x29, barHeight);
        ButtonRenderer.DrawButton(graphics, bounds, PushButtonState.Normal);
        string s = string.Empty;
        if (this.operatorValue[index].Tag != null)
        {
          // Tag 0 shows the AND text, any other value the OR text; a row without a link gets an
          // empty bar.
          s = ((int) this.operatorValue[index].Tag == 0) ? this.logicAndDescription : this.logicOrDescription;
        }
        graphics.DrawString(s, this.buttonFont, Brushes.Black, bounds, this.buttonFormat);
        index++;
      }
    }

    /// <summary>
    /// Walks the space's NextPredicate list and returns the first predicate for this column, or
    /// null when the column or its MeasureSpace is missing or no predicate matches.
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

    private void ConvertToUI(ExternalFilterClass filter)
    {
      int index = 0;
      if (filter != null)
      {
        // Follows the InnerPredicate chain and fills one row per predicate, up to five; any
        // predicates beyond that are not shown.
        while (filter != null)
        {
          this.textValue[index].Enabled = this.operatorValue[index].Enabled = true;
          this.buttonAnd[index].Enabled = this.buttonOr[index].Enabled = (index + 1) < MAX_CONDITION;
          // Only the first argument of each predicate is shown.
          object argument = filter.Arguments[0];
          string str = argument.ToString();
          // The argument "NULL" is shown as the localized empty text.
          if (str != "NULL")
          {
            if (this.column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
            {
              // A date argument may be a DateTime or a number; both become a double day value that
              // CubeDateTime formats.
              if (argument is DateTime)
              {
                argument = ((DateTime) argument).ToOADate() - 2.0;
              }
              Cube.CubeDateTime dt = new Cube.CubeDateTime();
              double days = Convert.ToDouble(argument);
              dt.DateTime = days;
              str = dt.ToString(this.isTimeFormat ? "T" : null);
            }
          }
          else
          {
            str = this.emptyValue;
          }
          this.textValue[index].Text = str;
          // An operator missing from convertToOperator gives index -1, which leaves the combo with
          // no selection.
          this.operatorValue[index].SelectedIndex = Array.IndexOf(this.convertToOperator, filter.Operator);
          this.operatorValue[index].Tag = null;
          if (index > 0)
          {
            // A predicate's logical operator describes its link to the predicate before it, so it
            // is stored on the previous row's Tag.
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
        // Without a filter, one empty row is shown with "=" selected.
        this.textValue[index].Text = string.Empty;
        this.operatorValue[index].SelectedIndex = 0;
        this.operatorValue[index].Tag = null;
        index = 1;
      }
      // Example: three predicates give Height 42*3 + 1 = 127; rows 3 and 4 are then disabled.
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

    private ExternalFilterClass ConvertToFilter()
    {
      // Builds an InnerPredicate chain from the enabled rows whose text is not empty and returns
      // its head, or null when there are none.
      ExternalFilterClass instance = null;
      if (this.column != null)
      {
        int logic = 0;
        ExternalFilterClass previous = null;
        for (int i = 0; i < MAX_CONDITION; i++)
        {
          // Rows that are disabled or empty are skipped, and the link setting is carried over from
          // the last included row.
          string text = this.textValue[i].Text;
          if (this.textValue[i].Enabled && !string.IsNullOrEmpty(text))
          {
            ExternalFilterClass predicate = new ExternalFilterClass();
            predicate.ColumnName = this.column.Name;
            predicate.Operator = this.convertToOperator[this.operatorValue[i].SelectedIndex];
            // The AND button's tag is 0, the OR button's 1.
            predicate.LogicalOperator = logic == 1 ? FilterLogicalOperatorEnum.Or : FilterLogicalOperatorEnum.And;
            // Text that starts with the localized empty text (ignoring case) or equals "NULL"
            // (ignoring case) becomes the "NULL" argument.
            if ((text.IndexOf(this.emptyValue, StringComparison.OrdinalIgnoreCase) == 0) ||
                (string.Compare(text, "NULL", true) == 0))
            {
              predicate.Arguments = new object[] {"NULL"};
            }
            else if (this.column.Dictionary != null)
            {
              // Dictionary columns pass the text as typed or picked.
              predicate.Arguments = new object[] {text};
            }
            else
            {
              double number;
              switch (this.column.ExternalType)
              {
                case ColumnBase.ExternalTypeEnum.typeDouble:
                case ColumnBase.ExternalTypeEnum.typeDecimal:
                  number = 0.0;
                  // Text that fails to parse becomes 0.
                  double.TryParse(text, out number);
                  predicate.Arguments = new object[] {number};
                  break;

                case ColumnBase.ExternalTypeEnum.typeString:
                  predicate.Arguments = new object[] {text};
                  break;

                case ColumnBase.ExternalTypeEnum.typeDate:
                {
                  int hours;
                  int minutes;
                  int seconds;
                  if (this.isTimeFormat)
                  {
                    number = 0.0;
                    if (text.Length >= 8)
                    {
                      // The last eight characters are read as hh, mm and ss digits at fixed
                      // positions; for example, "1 12:30:15" gives 15 s, 30 min, 12 h.
                      seconds = (text[text.Length - 1] - '0') + ((text[text.Length - 2] - '0')*10);
                      minutes = (text[text.Length - 4] - '0') + ((text[text.Length - 5] - '0')*10);
                      hours = (text[text.Length - 7] - '0') + ((text[text.Length - 8] - '0')*10);
                      // Whatever comes before those eight characters is parsed as a day count: "1
                      // " gives 1, while "" fails and leaves 0.
                      double.TryParse(text.Substring(0, text.Length - 8), out number);
                      // Example: 1 + (15 + 30*60 + 12*3600)/86400 = 1 + 45015/86400, about 1.521.
                      number += (((seconds + (minutes*60)) + ((hours*60)*60))/86400.0);
                    }
                    predicate.Arguments = new object[] {number};
                  }
                  else
                  {
                    DateTime time;
                    // Text that fails to parse leaves time at its default DateTime value.
                    DateTime.TryParse(text, out time);
                    predicate.Arguments = new object[] {time};
                  }
                  break;
                }
              }
            }
            if (previous != null)
            {
              // Predicates are joined through InnerPredicate in row order.
              previous.InnerPredicate = predicate;
            }
            previous = predicate;
            if (instance == null)
            {
              instance = predicate;
            }
            // This row's Tag sets the logical operator of the next included row; a row without a
            // link counts as AND.
            logic = (this.operatorValue[i].Tag != null) ? ((int) this.operatorValue[i].Tag) : 0;
          }
        }
      }
      return instance;
    }

    internal CubeNavigatorItem ApplyFilter()
    {
      // The navigator item records the column that the filter applies to.
      CubeNavigatorItem value = new CubeNavigatorItem(CubeNavigatorItemEnum.ConditionFilter);
      if (this.column != null)
      {
        value.Add(this.column);
        MeasureSpace space = this.column.Space as MeasureSpace;
        if (space != null)
        {
          ExternalFilterClass previous = null;
          ExternalFilterClass predicate = space.ExternalFilter;
          // Unlinks the first predicate for this column from the NextPredicate list; afterwards
          // predicate holds that old filter, or null if there was none.
          while (predicate != null)
          {
            if (predicate.ColumnName == this.column.Name)
            {
              if (previous != null)
              {
                previous.NextPredicate = predicate.NextPredicate;
              }
              else
              {
                space.ExternalFilter = predicate.NextPredicate;
              }
              predicate.NextPredicate = null;
              break;
            }
            previous = predicate;
            predicate = predicate.NextPredicate;
          }
          ExternalFilterClass newFilter = this.ConvertToFilter();
          if (newFilter != null)
          {
            // The new chain becomes the head of the space's filter list.
            newFilter.NextPredicate = space.ExternalFilter;
            space.ExternalFilter = newFilter;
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
