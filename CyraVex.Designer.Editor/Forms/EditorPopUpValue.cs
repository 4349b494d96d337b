/*
 * Shows a borderless pop-up for editing one statement value as a constant, a variable or a
 * function. A strip at the top switches between the three editors and offers command buttons. The
 * three editors are stacked at the same place, and the Type property brings one to the front.
 * Setting Statement fills the variable and function lists from Context for the statement's data
 * type and then shows its current value, so Context must be set first. Edits come back as a new
 * statement through OnStatementSelected, and strip commands are only passed on through the command
 * events.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Designer.Editor.Controls;
using CyraVex.Resources;

namespace CyraVex.Designer.Editor.Forms
{
  /// <summary>
  /// Returned values come from Context: constants are built by its factory methods, and variables
  /// and functions are the statement objects stored in the list items' Tags.
  /// </summary>
  internal class EditorPopUpValue : Form
  {
    public enum ValueType
    {
      None = 0,
      Constant,
      Variable,
      Function
    }

    /// <summary>
    /// Bit values let several commands be allowed at once through the Command property.
    /// </summary>
    [Flags]public enum ValueCommand
    {
      None = 0x00,
      AddLeft = 0x01,
      RemoveLeft = 0x02,
      RemoveRight = 0x04,
      AddRight = 0x08,
      Brackets = 0x10
    }

    private ValueCommand command;

    public ValueCommand Command
    {
      get
      {
        return this.command;
      }
      set
      {
        // A command button is enabled only if all bits of its tag are in value. For example, value
        // AddLeft | RemoveRight (0x05) enables AddLeft (0x01 & 0x05 == 0x01) but disables Brackets
        // (0x10 & 0x05 == 0).
        this.command = value;
        foreach (EditorStripItem item in this.strip.Items)
        {
          if (item.Tag is ValueCommand)
          {
            item.Enabled = ((((ValueCommand)item.Tag & value) == ((ValueCommand)item.Tag)) ? true : false);
          }
        }
      }
    }

    private EditorContext context;

    public EditorContext Context
    {
      get
      {
        return this.context;
      }
      set
      {
        this.context = value;
      }
    }

    private EditorContext.Statement statement;

    public EditorContext.Statement Statement
    {
      get
      {
        return this.statement;
      }
      set
      {
        // Init must run before Current, because Current looks up the statement's Id in the lists
        // that Init has just filled.
        this.statement = value;
        this.Init();

        this.Current();
      }
    }

    internal ValueType Type
    {
      get
      {
        // The value type is read back from the strip: it is the first selected item tagged with a
        // ValueType, or None if no such item is selected.
        for (int i = 0; i < this.strip.Items.Count; i++)
        {
          if (this.strip.Items[i].Tag is ValueType && this.strip.Items[i].Selected == true)
          {
            return (ValueType)this.strip.Items[i].Tag;
          }
        }

        return ValueType.None;
      }
      set
      {
        // Setting the same type again does nothing, so the editor is not re-focused. Setting None
        // deselects all type buttons and leaves the editors as they are.
        if (value != this.Type)
        {
          for (int i = 0; i < this.strip.Items.Count; i++)
          {
            if (this.strip.Items[i].Tag is ValueType)
            {
              this.strip.Items[i].Selected = ((ValueType)this.strip.Items[i].Tag == value) ? true : false;
            }
          }

          // The editors overlap, so bringing one to the front is what shows it; Select gives it
          // the keyboard focus.
          switch (value)
          {
            case ValueType.Constant:
              this.selectC.BringToFront();
              this.selectC.Select();
              break;
            case ValueType.Variable:
              this.selectV.BringToFront();
              this.selectV.Select();
              break;
            case ValueType.Function:
              this.selectF.BringToFront();
              this.selectF.Select();
              break;
          }
        }
      }
    }

    public event CommandHighlighted OnCommandHighlighted;
    public delegate void CommandHighlighted(object sender, ValueCommand command);

    public event CommandSelected OnCommandSelected;
    public delegate void CommandSelected(object sender, ValueCommand command);

    public event StatementSelected OnStatementSelected;
    public delegate void StatementSelected(object sender, EditorContext.Statement statement);

    private EditorStrip strip;
    private TextBox selectC;
    private EditorSelect selectV;
    private EditorSelect selectF;
    /// <summary>
    /// Used to hold back repeated command highlight events. In this class it is only ever given the
    /// value None.
    /// </summary>
    private ValueCommand commandEvent;
    /// <summary>
    /// True once any key other than Enter is typed in the constant box; OnDeactivate uses it to
    /// commit typed text that was never confirmed.
    /// </summary>
    private bool dirty;

    public EditorPopUpValue()
    {
      this.FormBorderStyle = FormBorderStyle.None;
      this.Padding = new Padding(0);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.Manual;

      this.commandEvent = ValueCommand.None;

      this.strip = new EditorStrip();
      this.strip.Location = new Point(0, 0);
      this.Controls.Add(this.strip);

      // The Constant button must stay the first strip item, because Current enables or disables it
      // through strip.Items[0].
      EditorStripItem se = new EditorStripItem();
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Type.Constant.ico").ToBitmap();
      se.Tag = ValueType.Constant;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Select.Constant.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Select.Constant.Description");
      this.strip.Items.Add(se);

      se = new EditorStripItem();
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Type.Variable.ico").ToBitmap();
      se.Tag = ValueType.Variable;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Select.Variable.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Select.Variable.Description");
      this.strip.Items.Add(se);

      se = new EditorStripItem();
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Type.Function.ico").ToBitmap();
      se.Tag = ValueType.Function;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Select.Function.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Select.Function.Description");
      this.strip.Items.Add(se);

      se = new EditorStripItem();
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Bracket.ico").ToBitmap();
      se.Tag = ValueCommand.Brackets;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.Bracket.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.Bracket.Description");
      this.strip.Items.Add(se);

      se = new EditorStripItem();
      // Right-aligned command buttons; their tags are ValueCommand values, which Command uses to
      // enable them and strip_OnItemSelect uses to report them.
      se.Alignment = EditorStripItem.ItemAlignment.Right;
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.AddLeft.ico").ToBitmap();
      se.Tag = ValueCommand.AddLeft;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.AddLeft.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.AddLeft.Description");
      this.strip.Items.Add(se);

      se = new EditorStripItem();
      se.Alignment = EditorStripItem.ItemAlignment.Right;
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.RemoveLeft.ico").ToBitmap();
      se.Tag = ValueCommand.RemoveLeft;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.RemoveLeft.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.RemoveLeft.Description");
      this.strip.Items.Add(se);

      EditorStripSeparator separator = new EditorStripSeparator();
      separator.Alignment = EditorStripItem.ItemAlignment.Right;
      this.strip.Items.Add(separator);

      se = new EditorStripItem();
      se.Alignment = EditorStripItem.ItemAlignment.Right;
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.RemoveRight.ico").ToBitmap();
      se.Tag = ValueCommand.RemoveRight;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.RemoveRight.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.RemoveRight.Description");
      this.strip.Items.Add(se);

      se = new EditorStripItem();
      se.Alignment = EditorStripItem.ItemAlignment.Right;
      se.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.AddRight.ico").ToBitmap();
      se.Tag = ValueCommand.AddRight;
      se.ToolTipTitle = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.AddRight.Text");
      se.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "PopUp.Action.AddRight.Description");
      this.strip.Items.Add(se);

      this.selectC = new TextBox();
      // The text box is offset by one pixel, and OnVisibleChanged sizes it two pixels smaller than
      // the lists, so it keeps a one-pixel margin in the same area.
      this.selectC.Location = new Point(1, strip.Height);
      this.selectC.BorderStyle = BorderStyle.None;
      this.selectC.Font = new Font("Segoe UI", 9, FontStyle.Regular);
      this.selectC.Multiline = true;
      this.selectC.Margin = new Padding(0);
      this.selectC.ScrollBars = ScrollBars.Vertical;
      this.selectC.WordWrap = true;
      this.Controls.Add(this.selectC);

      this.selectV = new EditorSelect();
      this.selectV.AutoSize = true;
      // The lists start one pixel above the strip's bottom edge; OnVisibleChanged allows for this
      // when it works out the form height.
      this.selectV.Location = new Point(0, strip.Height - 1);
      this.Controls.Add(this.selectV);

      this.selectF = new EditorSelect();
      this.selectF.AutoSize = true;
      this.selectF.Location = new Point(0, strip.Height - 1);
      this.Controls.Add(this.selectF);

      this.strip.OnItemHighlight += new EditorStrip.ItemHighlight(this.strip_OnItemHighlight);
      this.strip.OnItemSelect += new EditorStrip.ItemSelect(this.strip_OnItemSelect);

      this.selectC.KeyPress += new KeyPressEventHandler(this.selectC_KeyPress);

      this.selectV.OnItemSelect += new EditorSelect.ItemSelect(selectV_OnItemSelect);

      this.selectF.OnItemSelect += new EditorSelect.ItemSelect(selectF_OnItemSelect);

      // Starts on the constant editor, with the text box in front.
      this.Type = ValueType.Constant;
    }

    /// <summary>
    /// Both lists are cleared even when context or statement is null, so no entries are left over
    /// from an earlier statement.
    /// </summary>
    private void Init()
    {
      // Lösche alle Elemente
      this.selectV.Items.Clear();
      this.selectF.Items.Clear();

      // Only entries matching the statement's DataType are listed, so the user can pick only
      // values of the right type.
      if (this.context != null && this.statement != null)
      {
        // Fülle den Statement Selektor
        foreach (EditorContext.VariableStatement statement in this.context.Variables.GetStatements(this.statement.DataType))
        {
          EditorSelectItem si = new EditorSelectItem();

          si.Tag = statement;
          si.Text = statement.Name;
          si.ToolTipTitle = statement.Text;
          si.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Type.Variable.ico").ToBitmap();
          si.ToolTipText = statement.Description;

          this.selectV.Items.Add(si);
        }

        // Fülle den Methoden Selektor
        foreach (EditorContext.FunctionStatement statement in this.context.Functions.GetStatements(this.statement.DataType))
        {
          // Deprecated functions are left out of the list. Because of this, Current cannot find a
          // statement that uses one, and no row is chosen for it.
          if (statement.Deprecated == false)
          {
            EditorSelectItem si = new EditorSelectItem();

            si.Tag = statement;
            si.Text = statement.Name;
            si.ToolTipTitle = statement.Text;
            si.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Type.Function.ico").ToBitmap();
            si.ToolTipText = statement.Description;

            this.selectF.Items.Add(si);
          }
        }
      }
    }

    /// <summary>
    /// Puts the current statement into the editors: a constant fills the text box, and a variable
    /// or function chooses its list row by matching Id. Each also switches to the matching editor.
    /// </summary>
    private void Current()
    {
      // All editors are reset first, so values from the previous statement do not stay behind.
      this.selectC.Text = String.Empty;
      this.selectV.SelectedIndex = -1;
      this.selectF.SelectedIndex = -1;

      if (this.statement != null)
      {
        switch (this.statement.Type)
        {
          case EditorContext.Type.Constant:
            this.selectC.Text = this.statement.Name;
            this.Type = ValueType.Constant;
            break;
          case EditorContext.Type.Variable:
            // If no row has the same Id, nothing is chosen, but the variable editor is still
            // shown.
            for (int i = 0; i < selectV.Items.Count; i++)
            {
              if (((EditorContext.VariableStatement)selectV.Items[i].Tag).Id == this.statement.Id)
              {
                selectV.SelectedIndex = i;
                break;
              }
            }
            this.Type = ValueType.Variable;
            break;
          case EditorContext.Type.Function:
            for (int i = 0; i < selectF.Items.Count; i++)
            {
              if (((EditorContext.FunctionStatement)selectF.Items[i].Tag).Id == this.statement.Id)
              {
                selectF.SelectedIndex = i;
                break;
              }
            }
            this.Type = ValueType.Function;
            break;
        }

        // The constant editor is disabled for Boolean values, so they can only be set as a
        // variable or a function.
        this.strip.Items[0].Enabled = (this.statement.DataType != EditorContext.DataType.Boolean);

        return;
      }

      // Without a statement, the pop-up falls back to the constant editor.
      this.Type = ValueType.Constant;
    }

    /// <summary>
    /// Builds a constant statement from the text box. For a Double statement the text must parse as
    /// a number; anything else is kept as a String constant, including when no statement is set.
    /// </summary>
    private EditorContext.Statement GetConstantStatement()
    {
      if (this.statement != null && this.statement.DataType == EditorContext.DataType.Double)
      {
        double r;

        // Three attempts are made in turn. For example, under a culture that uses a point as the
        // decimal mark, "3,5" fails the first two attempts and then parses as 3.5 once the comma
        // is replaced.
        if (Double.TryParse(this.selectC.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out r) == true ||
            Double.TryParse(this.selectC.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out r) == true ||
            Double.TryParse(this.selectC.Text.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out r) == true)
        {
          // The number is stored in invariant form, so the constant reads the same under any
          // culture.
          return this.context.CreateConstantStatement(r.ToString(CultureInfo.InvariantCulture), EditorContext.DataType.Double);
        }

        // Text that is not a number gives an empty Double statement instead of a String constant.
        return this.context.CreateEmptyStatement(EditorContext.DataType.Double);
      }

      return this.context.CreateConstantStatement(this.selectC.Text, EditorContext.DataType.String);
    }

    /// <summary>
    /// Passes command button hovers on to listeners; a hover over a type button raises nothing.
    /// </summary>
    private void strip_OnItemHighlight(object sender, EditorStripItem item)
    {
      if (this.OnCommandHighlighted != null)
      {
        if (item != null)
        {
          if (item.Tag is ValueCommand)
          {
            ValueCommand command = (ValueCommand)item.Tag;

            // A command equal to commandEvent is not reported.
            if (this.commandEvent != command)
            {
              this.OnCommandHighlighted(this, command);
            }
          }
        }
        else if(this.commandEvent == ValueCommand.None)
        {
          // Leaving every strip item reports None only while commandEvent is None.
          this.OnCommandHighlighted(this, ValueCommand.None);
        }
      }
    }

    /// <summary>
    /// Type buttons switch the editor here, but command buttons are only reported. Applying a
    /// command is left to the OnCommandSelected listeners.
    /// </summary>
    private void strip_OnItemSelect(object sender, EditorStripItem item)
    {
      if (item != null)
      {
        if (item.Tag is ValueType)
        {
          this.Type = (ValueType)item.Tag;
        }
        else if (item.Tag is ValueCommand)
        {
          if (this.OnCommandSelected != null)
          {
            this.OnCommandSelected(this, (ValueCommand)item.Tag);
          }
        }
      }
    }

    private void selectC_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter commits the typed text and clears dirty, so OnDeactivate does not commit it again.
      if (e.KeyChar == '\r')
      {
        this.statement = GetConstantStatement();
        this.dirty = false;

        if (this.OnStatementSelected != null)
        {
          this.OnStatementSelected(this, this.statement);
        }

        // Marks Enter as handled so the key press is not passed on to the multiline text box.
        e.Handled = true;
      }
      else
      {
        // Any other key press marks the text as changed, even if the text itself stays the same.
        this.dirty = true;
      }
    }

    /// <summary>
    /// The chosen row is read from SelectedIndex, which EditorSelect sets before it raises
    /// OnItemSelect; the row's Tag is the variable statement added by Init.
    /// </summary>
    private void selectV_OnItemSelect(object sender, EditorSelectItem item)
    {
      if (this.selectV.SelectedIndex != -1)
      {
        this.statement = (EditorContext.Statement)this.selectV.Items[this.selectV.SelectedIndex].Tag;

        if (this.OnStatementSelected != null)
        {
          this.OnStatementSelected(this, this.statement);
        }
      }
    }

    private void selectF_OnItemSelect(object sender, EditorSelectItem item)
    {
      if (this.selectF.SelectedIndex != -1)
      {
        this.statement = (EditorContext.Statement)this.selectF.Items[this.selectF.SelectedIndex].Tag;

        if (this.OnStatementSelected != null)
        {
          this.OnStatementSelected(this, this.statement);
        }
      }
    }

    /// <summary>
    /// When the pop-up loses activation, constant text that was edited but never confirmed with
    /// Enter is committed and reported. Variable and function picks are reported when they are
    /// made, so they are not reported here.
    /// </summary>
    protected override void OnDeactivate(EventArgs e)
    {
      if (this.Type == ValueType.Constant && this.dirty == true)
      {
        this.statement = GetConstantStatement();

        if (this.statement != null && this.OnStatementSelected != null)
        {
          this.OnStatementSelected(this, this.statement);
        }
      }

      base.OnDeactivate(e);
    }

    /// <summary>
    /// Disposes the strip and the three editors created in the constructor.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing == true)
      {
        this.strip.Dispose();
        this.selectC.Dispose();
        this.selectV.Dispose();
        this.selectF.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      // The base call runs first, so that the child lists get their own visibility change, and
      // with it their auto size, before their sizes are read below.
      base.OnVisibleChanged(e);

      // The pop-up is at least 200 by 100 pixels and grows to the larger of the two auto-sized
      // lists. For example, lists of 148 by 173 give w = 200 and h = 173.
      int w = 200;
      w = Math.Max(w, this.selectV.Width);
      w = Math.Max(w, this.selectF.Width);

      int h = 100;
      h = Math.Max(h, this.selectV.Height);
      h = Math.Max(h, this.selectF.Height);

      this.strip.Width = w;
      // All three editors get the same size so that switching between them does not change the
      // pop-up's layout.
      this.selectV.Size = new Size(w, h);
      this.selectF.Size = new Size(w, h);
      this.selectC.Size = new Size(w - 2, h - 2);

      // The height is the strip height plus h, less the one pixel by which the lists overlap the
      // strip.
      this.Size = new Size(w, this.strip.Height - 1 + h);
    }
  }
}
