/*
 * Implements a popup editor for one or more cube cells, plus a small clickable arrow toggle. Show
 * sizes and places the editor over a cell. It fills either a text box or a dictionary combo and
 * resets the shared acceptValue flag. Typing then recomputes newValue and a preview label, with
 * the "=", "+" and "*" operator combo changing how the text is read. Moving focus back to Parent,
 * through Enter, Escape, paging or arrow keys, runs OnLeave, which hides the editor and, if
 * acceptValue is set, calls Apply with the old value, the new value and a bit mask built from the
 * option panel. ArrowRange paints a gradient arrow with a radio glyph and flips its Checked state
 * on each mouse press.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.DataEngine;
using CyraVex.Resources;

namespace CyraVex.Controls.Cube
{
internal class CubeEditor : UserControl, ILocalizable
{
    /// <summary>
    /// Used only when the old numeric value is shown under the "=" operator: thousands grouping and
    /// up to six decimals.
    /// </summary>
    private const string NUMBER_FORMAT = "#,#0.######";
    /// <summary>
    /// Sentinel for "no single old value". OnLeave never calls Apply with it as the new value, and
    /// a date equal to it is shown as empty text.
    /// </summary>
    private const double EMPTY_VALUE = -1e+307;

    /// <summary>
    /// Set by typing, a committed combo selection or a paste. Cleared by Escape and by every Show.
    /// OnLeave calls Apply only while it is true.
    /// </summary>
    private bool acceptValue = false;
    private ColumnBase.ExternalTypeEnum valueType;
    private string oldString;
    private string valueFormat;
    private bool percentageValue;
    /// <summary>
    /// Holds the cell value at Show time for double, decimal and date columns, and EMPTY_VALUE for
    /// all other types. It is the base for "+" and for percent input.
    /// </summary>
    private doubleType oldValue;
    private doubleType newValue;
    /// <summary>
    /// Last date parsed from or written to the text box.
    /// </summary>
    private DateTime contextDate;

    /// <summary>
    /// allocationMethod receives the bit mask built in OnLeave.
    /// </summary>
    internal delegate void ApplyDelegate(object sender, object oldValue, object newValue, int allocationMethod);
    internal ApplyDelegate Apply;

    private ComboBox comboValue;
    private Label lblValue;
    private Panel panel;
    private GroupBox group1;
    private RadioButton radio2;
    private RadioButton radio1;
    private GroupBox group2;
    internal ComboBox cmbColumns;
    private RadioButton radioWeighted;
    private RadioButton radioEqual;
    private CheckBox checkMode;
    private TextBox txtValue;
    private RadioButton radio3;
    internal ComboBox comboOp;

    /// <summary>
    /// Two repeated characters that prefix the preview label when the "*" operator (index 2) is
    /// selected, in place of "=".
    /// </summary>
    private string PROPAGATE_SIGN = char.ConvertFromUtf32(9668) + char.ConvertFromUtf32(9668);

    internal CubeEditor()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // The dictionary combo is built here rather than in InitializeComponent. BringToFront lets
        // it overlay the text box at the same place.
        this.comboValue = new ComboBox();
        this.comboValue.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboValue.SelectionChangeCommitted += new EventHandler(comboValue_SelectionChangeCommitted);
        this.comboValue.KeyDown += new KeyEventHandler(this.comboValue_KeyDown);
        this.Controls.Add(this.comboValue);
        this.comboValue.BringToFront();

        // Keeps the operator combo narrow: its own height plus 10 pixels.
        this.comboOp.Width = this.comboOp.Height + 10;
        this.txtValue.TextChanged += new EventHandler(this.txtValue_TextChanged);
        this.txtValue.KeyDown += new KeyEventHandler(this.txtValue_KeyDown);
        this.comboOp.SelectedIndex = 0;
        this.Localize();
    }

    protected override void Dispose(bool disposing)
    {
        // From the finalizer (disposing false) the child controls may be gone already.
        if (disposing)
        {
            // The null check guards only the unhooking. The remaining lines assume the designer
            // controls still exist.
            if (this.comboValue != null)
            {
                this.comboValue.SelectedIndexChanged -= new System.EventHandler(this.comboValue_SelectionChangeCommitted);
                this.comboValue.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.comboValue_KeyDown);
            }
            this.Controls.Remove(this.comboValue);
            this.txtValue.TextChanged -= new EventHandler(this.txtValue_TextChanged);
            this.txtValue.KeyDown -= new KeyEventHandler(this.txtValue_KeyDown);
        }
        base.Dispose(disposing);
    }

    private void comboValue_KeyDown(object sender, KeyEventArgs e)
    {
        // Calls the commit handler directly so the selected item reaches txtValue before focus
        // moves to Parent, which fires OnLeave.
        if (e.KeyCode == Keys.Return)
        {
            this.comboValue_SelectionChangeCommitted(null, null);
            Parent.Focus();
        }
        if (e.KeyCode == Keys.Escape)
        {
            // Clearing the flag before focus moves makes OnLeave discard the edit.
            acceptValue = false;
            Parent.Focus();
        }
    }

    private void comboValue_SelectionChangeCommitted(object sender, EventArgs e)
    {
        MultiDictionaryItem item = this.comboValue.SelectedItem as MultiDictionaryItem;
        if (item != null)
        {
            // Items without a Key put their Value text into the box, and the resulting TextChanged
            // recalculates newValue.
            this.txtValue.Text = item.Key == null ? item.Value.ToString() : item.Key;
            acceptValue = true;
            // A disabled panel means a single cell is edited, so the choice is committed at once
            // by leaving.
            if (!this.panel.Enabled)
            {
                this.Parent.Focus();
            }
        }
    }

    /// <summary>
    /// alocateCount is the number of target cells and nullCount the number of empty ones. For
    /// input, 0 clears the text, ushort.MaxValue means no keystroke, '+' and '*' pick an operator,
    /// '=' picks "=", and any other character starts the text with it.
    /// </summary>
    internal void Show(object value, CubeColumn editedColumn, int alocateCount, int nullCount, char input, Rectangle cell, Rectangle bounds)
    {
        valueType = editedColumn.Column.ExternalType;
        valueFormat = editedColumn.Format;
        // A percent column is one whose format string contains "P".
        percentageValue = editedColumn.Format != null ? editedColumn.Format.Contains("P") : false;
        // Binary data and dictionary columns get no operator and no allocation options.
        bool isEnabled = valueType != ColumnBase.ExternalTypeEnum.typeBinaryData && editedColumn.Column.Dictionary == null;
        comboOp.Visible = isEnabled;
        group2.Enabled = isEnabled;
        checkMode.Enabled = isEnabled;
        // Example: a 80-pixel numeric cell gives 240, which is kept within 190..400 and raised to
        // at least cell width plus 140 (220). It is then capped by cell.Right, so with cell.Right
        // 150 the width becomes 150 and the editor does not extend left of the grid.
        int width = cell.Width * (valueType == ColumnBase.ExternalTypeEnum.typeBinaryData ? 2 : 3);
        if (width > 400) width = 400;
        if (width < 190) width = 190;
        if (cell.Width + 140 > width) width = cell.Width + 140;
        if (cell.Right < width) width = cell.Right;

        switch (valueType)
        {
            case ColumnBase.ExternalTypeEnum.typeBinaryData:
                // A single binary cell shrinks the editor to the cell. Several cells start from
                // empty text.
                if (alocateCount <= 1)
                {
                    width = cell.Width + 2;
                    radio1.Checked = true;
                }
                if (alocateCount > 1) value = string.Empty;
                break;
            case ColumnBase.ExternalTypeEnum.typeDate:
                if (alocateCount <= 1) width = cell.Width + 2;
                else value = EMPTY_VALUE;
                break;
            default:
                if (!isEnabled && alocateCount == 1) width = cell.Width + 2;
                if (!comboOp.Enabled) value = EMPTY_VALUE;
                break;
        }
        // The option panel takes part only when more than one cell is allocated. Otherwise the
        // height is just the cell plus 2.
        panel.Enabled = alocateCount > 1;
        int height = (alocateCount > 1 ? panel.Height : 2) + cell.Height;
        int top = cell.Top - 1;
        // Opens upward when it would pass the bottom of bounds. Example: bounds height 300, cell
        // top 250, height 168 gives 418 > 300, so the editor's bottom is aligned with the cell's
        // bottom.
        if (cell.Top + height > bounds.Height) top = cell.Bottom - height + 1;
        int left = cell.Right - width + 1;
        if (valueType == ColumnBase.ExternalTypeEnum.typeDouble ||
            valueType == ColumnBase.ExternalTypeEnum.typeDecimal ||
            valueType == ColumnBase.ExternalTypeEnum.typeDate)
        {
            // An unboxing cast, so value must be a boxed double for these types. SetValueToEditor
            // then writes the text for it.
            oldValue = (doubleType)(double)value;
            oldString = null;
            if (this.txtValue.TextAlign != HorizontalAlignment.Right) this.txtValue.TextAlign = HorizontalAlignment.Right;
            this.SetValueToEditor(null, null);
        }
        else
        {
            if (this.txtValue.TextAlign != HorizontalAlignment.Left) this.txtValue.TextAlign = HorizontalAlignment.Left;
            oldString = value == null ? string.Empty : value.ToString();
            oldValue.Value = EMPTY_VALUE;
            txtValue.Text = oldString;
        }
        // Reset after the text is filled, so only the keystroke below or later edits mark the
        // value for commit.
        acceptValue = false;
        if (input == 0)
        {
            txtValue.Text = string.Empty;
        }
        else if (input != ushort.MaxValue)
        {
            if (input == '+') comboOp.SelectedIndex = 1;
            else if (input == '*') comboOp.SelectedIndex = 2;
            else if (input == '=')
            {
                this.comboOp.SelectedIndex = 0;
                // Turning '=' into ushort.MaxValue skips the caret move at the end, as if no key
                // had been typed.
                input = unchecked((char)ushort.MaxValue);
            }
            else
            {
                acceptValue = true;
                txtValue.Text = input.ToString();
            }
        }
        if (this.valueType != ColumnBase.ExternalTypeEnum.typeBinaryData)
        {
            this.CalculateNewValue();
        }
        // The "empty cells only" choice is offered only when some target cell is empty.
        this.radio3.Enabled = nullCount > 0;

        int delta = 0;
        // When opened upward the cell row sits at the bottom. The text box, operator and label
        // move down by delta, and the panel moves to the top.
        if (top + 1 < cell.Top) delta = height - cell.Height - 2;
        txtValue.SetBounds(width - cell.Width, delta + (int)((cell.Height - txtValue.Height) * 0.5), cell.Width - 4, 0);
        comboOp.SetBounds(width - cell.Width - comboOp.Width - 2, delta + (int)((cell.Height - comboOp.Height) * 0.5), 0, 0, BoundsSpecified.Location);
        this.lblValue.SetBounds(valueType != ColumnBase.ExternalTypeEnum.typeBinaryData ? 0 : txtValue.Left - 3, delta, width - 2, cell.Height);
        this.comboValue.SetBounds(width - cell.Width - 2, delta + (this.lblValue.Height - this.comboValue.Height), cell.Width, this.lblValue.Height);
        this.panel.SetBounds(0, (delta == 0 ? cell.Height : 0), width, 0, BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width);
        MultiDictionary dic = editedColumn.Column.Dictionary;
        this.txtValue.Visible = dic == null;
        // The assignment both sets the combo's visibility and tests it.
        if (this.comboValue.Visible = (dic != null))
        {
            this.comboValue.Items.Clear();
            foreach (MultiDictionaryItem item in dic)
            {
                this.comboValue.Items.Add(item);
                if (item.Key == null)
                {
                    // Keyless items are matched numerically against oldValue and keyed items
                    // against oldString. The last match becomes the selection.
                    if ((doubleType)item.Value == oldValue) this.comboValue.SelectedIndex = this.comboValue.Items.Count - 1;
                }
                else if (item.Key == oldString) this.comboValue.SelectedIndex = this.comboValue.Items.Count - 1;
            }
            // An old text that matches no item is added as an extra item, so the current value
            // stays selected.
            if (comboValue.SelectedIndex < 0 && !String.IsNullOrEmpty(oldString))
            {
                comboValue.Items.Add(new MultiDictionaryItem(oldString, oldString));
                comboValue.SelectedIndex = comboValue.Items.Count - 1;
            }
        }
        this.SetBounds(left, top, width, height);
        Visible = true;
        if (this.txtValue.Visible) this.txtValue.Focus();
        else
        {
            this.comboValue.Focus();
            // The list opens by itself only for a single cell.
            if (alocateCount == 1) this.comboValue.DroppedDown = true;
        }
        if (input != ushort.MaxValue)
        {
            txtValue.SelectionStart = txtValue.Text.Length;
        }
    }

    internal void PasteFromClipboard()
    {
        string text = Clipboard.GetText();
        acceptValue = true;
        // For percent columns, "15%" loses its sign and stays 15, while a bare value of 2 or less
        // is read as a fraction, so "0.15" becomes 15 and "35" stays 35.
        if (percentageValue)
        {
            bool add = text.Contains("%");
            if (add)
            {
                text = text.Replace("%", string.Empty);
            }
            double dValue = ConvertTextToDouble(text);
            if (!add && dValue <= 2)
            {
                dValue *= 100.0;
            }
            text = dValue.ToString();
        }
        txtValue.Text = text.ToString();
    }

    /// <summary>
    /// Returns NaN for empty or unparsable text, since the catch swallows parse errors.
    /// </summary>
    private double ConvertTextToDouble(string text)
    {
        doubleType dValue = (doubleType)double.NaN;
        try
        {
            if (text != string.Empty)
                if (valueType == ColumnBase.ExternalTypeEnum.typeDate && !comboValue.Visible)
                {
                    // Dates use invariant ISO formats, with seconds when a colon appears after the
                    // first character. The offset of 2 is undone in SetValueToEditor.
                    contextDate = DateTime.ParseExact(text, text.IndexOf(':') > 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    dValue = (doubleType)(contextDate.ToOADate() - 2.0);
                }
                else
                {
                    if (text.Contains("%"))
                    {
                        text = text.Replace("%", string.Empty);
                        dValue = (doubleType)double.Parse(text);
                        dValue *= (doubleType)0.01;
                        // Percent text is relative to the old value except under "*". Example:
                        // "10%" with oldValue 200 gives 20.
                        if (comboOp.SelectedIndex != 2) dValue *= oldValue;
                    }
                    else dValue = (doubleType)double.Parse(text);
                }
        }
        catch { }
        return (double)dValue;
    }

    /// <summary>
    /// Stores the parsed text in newValue. For non-date types it also refreshes the preview. Date
    /// columns leave the label unchanged.
    /// </summary>
    private void CalculateNewValue()
    {
        if (valueType != ColumnBase.ExternalTypeEnum.typeBinaryData)
        {
            newValue = (doubleType)ConvertTextToDouble(txtValue.Text);
            if (valueType != ColumnBase.ExternalTypeEnum.typeDate)
            {
                // Under "+" the typed amount is added. Example: text "5" with oldValue 10 gives
                // newValue 15.
                if (comboOp.SelectedIndex == 1) newValue += oldValue;
                double nV = (double) newValue;
                // constant values are always stored as 100%;
                // it needs to be transferred to 1 for display
                if (percentageValue && !double.IsNaN(nV)) nV = nV * 0.01;
                lblValue.Text = (comboOp.SelectedIndex == 2 ? PROPAGATE_SIGN : "=") + " " + (double.IsNaN(nV) ? string.Empty : nV.ToString(valueFormat));
            }
        }
    }

    /// <summary>
    /// Wired to both allocation radios, so the column list is usable only while weighted allocation
    /// is chosen.
    /// </summary>
    private void radioWeighted_CheckedChanged(object sender, EventArgs e)
    {
        cmbColumns.Enabled = radioWeighted.Checked;
    }

    private void txtValue_KeyDown(object sender, KeyEventArgs e)
    {
        Keys k = e.KeyCode;
        // Paging and arrow keys go through ProcessDialogKey, which leaves the editor. Any other
        // key marks the value for commit.
        if ((int)k >= (int)Keys.PageUp && (int)k <= (int)Keys.PageDown || k == Keys.Up || k == Keys.Down)
        {
            ProcessDialogKey(e.KeyCode);
        }
        else
        {
            acceptValue = true;
        }
    }

    protected override void OnLeave(EventArgs e)
    {
        // Hidden first, so the editor is gone even when nothing is applied.
        Visible = false;
        if (Apply != null && acceptValue)
        {
            if (this.valueType == ColumnBase.ExternalTypeEnum.typeBinaryData)
            {
                // Binary mode: 0 for all cells, 4 for cells with data, 8 for empty cells. It is
                // applied only when the text changed.
                int mode = radio2.Checked ? 4 : 0;
                if (radio3.Checked) mode = 8;
                if (this.oldString != this.txtValue.Text) this.Apply(this, oldString, txtValue.Text, mode);
            }
            else
            {
                // Numeric mode bits: 2 weighted, 1 checkMode, 4 data-only. Empty-only sets 8 and 1
                // together. A single cell always sends 0.
                int mode = radioWeighted.Checked ? 2 : 0;
                mode |= checkMode.Checked ? 1 : 0;
                if (radio2.Checked) mode |= 4;
                if (radio3.Checked) mode |= 0x9;
                if (!panel.Enabled) mode = 0;

                if (comboOp.SelectedIndex == 2) // stala wartość
                {
                    // Re-parsed so the "+" addition does not apply. Mask 252 clears bits 1 and 2
                    // and bit 16 marks a constant. Example: 7 becomes 4, then 20.
                    newValue = (doubleType)ConvertTextToDouble(txtValue.Text);
                    mode &= 252;
                    mode |= 16;
                }
                // This passes only when newValue differs from EMPTY_VALUE and, unless it is a
                // constant for every row, from oldValue, so Apply is skipped otherwise.
                if (newValue != (doubleType)EMPTY_VALUE && (newValue != oldValue || (mode & 16) != 0))
                {
                    this.Apply(this, oldValue, newValue, mode);
                }
            }
        }
        base.OnLeave(e);
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        switch (keyData)
        {
            case Keys.Delete:
                // Returning false leaves Delete to the text box instead of treating it as a dialog
                // key.
                return false;
            case Keys.Return:
                // Enter commits only if there is something to commit: the text box, or a selected
                // dictionary item.
                acceptValue = txtValue.Visible || comboValue.SelectedItem != null;
                Parent.Focus();
                break;
            case Keys.Escape:
                acceptValue = false;
                Parent.Focus();
                break;
            case Keys.Prior:
            case Keys.Next:
            case Keys.Up:
            case Keys.Down:
                // Leaving first lets OnLeave commit before the base class handles the navigation
                // key.
                if (txtValue.Focused) this.Parent.Focus();
                return base.ProcessDialogKey(keyData);
            default:
                return base.ProcessDialogKey(keyData);
        }
        // True marks Enter and Escape as handled.
        return true;
    }

    /// <summary>
    /// Runs from Show and on every operator change. Under "=" it shows the old number. Under "+"
    /// and "*" it starts empty, because the input is an amount, not a replacement.
    /// </summary>
    private void SetValueToEditor(object sender, EventArgs e)
    {
        switch (valueType)
        {
            case ColumnBase.ExternalTypeEnum.typeBinaryData: break;
            case ColumnBase.ExternalTypeEnum.typeDate:
                if (oldValue.Value == EMPTY_VALUE) txtValue.Text = string.Empty;
                else
                {
                    contextDate = DateTime.FromOADate((double)oldValue + 2.0);
                    // A whole-number OA date is shown without a time part.
                    txtValue.Text = contextDate.ToString((doubleType)(int)(double)oldValue == oldValue ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
                }
                break;
            default:
                if (comboOp.SelectedIndex == 0)
                {
                    double et = (double)oldValue;
                    txtValue.Text = double.IsNaN(et) ? string.Empty : et.ToString(NUMBER_FORMAT);
                }
                else txtValue.Text = string.Empty;
                break;
        }
        // checkMode and group2 are switched off under "*". checkMode's current state decides
        // whether both are updated.
        bool v = comboOp.SelectedIndex != 2;
        if (checkMode.Enabled != v)
        {
            checkMode.Enabled = v;
            group2.Enabled = v;
        }
    }

    private void txtValue_TextChanged(object sender, EventArgs e)
    {
        // Keeps newValue and the preview in step with each edit.
        if (valueType != ColumnBase.ExternalTypeEnum.typeBinaryData) CalculateNewValue();
    }

    #region ILocalizable Members

    public void Localize()
    {
        // The resource keys do not follow the control names. These texts replace the designer's
        // texts and are set once, from the constructor.
        radioEqual.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "radio1");
        radioWeighted.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "radio2");
        radio1.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "radio3");
        radio2.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "radio4");
        radio3.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "radio5");
        checkMode.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "checkMode");
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.comboOp = new System.Windows.Forms.ComboBox();
        this.lblValue = new System.Windows.Forms.Label();
        this.panel = new System.Windows.Forms.Panel();
        this.checkMode = new System.Windows.Forms.CheckBox();
        this.group1 = new System.Windows.Forms.GroupBox();
        this.radio3 = new System.Windows.Forms.RadioButton();
        this.radio2 = new System.Windows.Forms.RadioButton();
        this.radio1 = new System.Windows.Forms.RadioButton();
        this.group2 = new System.Windows.Forms.GroupBox();
        this.cmbColumns = new System.Windows.Forms.ComboBox();
        this.radioWeighted = new System.Windows.Forms.RadioButton();
        this.radioEqual = new System.Windows.Forms.RadioButton();
        this.txtValue = new System.Windows.Forms.TextBox();
        this.panel.SuspendLayout();
        this.group1.SuspendLayout();
        this.group2.SuspendLayout();
        this.SuspendLayout();
        //
        // comboOp
        //
        this.comboOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboOp.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
        this.comboOp.FormattingEnabled = true;
        this.comboOp.Items.AddRange(new object[] {
            "=",
            "+",
            "*"});
        this.comboOp.Location = new System.Drawing.Point(135, -1);
        this.comboOp.Name = "comboOp";
        this.comboOp.Size = new System.Drawing.Size(30, 20);
        this.comboOp.TabIndex = 1;
        this.comboOp.SelectedIndexChanged += new System.EventHandler(this.SetValueToEditor);
        //
        // lblValue
        //
        this.lblValue.BackColor = System.Drawing.SystemColors.Window;
        this.lblValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.lblValue.Enabled = false;
        this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
        this.lblValue.Location = new System.Drawing.Point(0, 0);
        this.lblValue.Name = "lblValue";
        this.lblValue.Size = new System.Drawing.Size(283, 19);
        this.lblValue.TabIndex = 2;
        this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // panel
        //
        this.panel.Controls.Add(this.checkMode);
        this.panel.Controls.Add(this.group1);
        this.panel.Controls.Add(this.group2);
        this.panel.Location = new System.Drawing.Point(9, 36);
        this.panel.Name = "panel";
        this.panel.Size = new System.Drawing.Size(282, 148);
        this.panel.TabIndex = 8;
        //
        // checkMode
        //
        this.checkMode.AutoSize = true;
        this.checkMode.Checked = true;
        this.checkMode.CheckState = System.Windows.Forms.CheckState.Checked;
        this.checkMode.Location = new System.Drawing.Point(10, 56);
        this.checkMode.Name = "checkMode";
        this.checkMode.Size = new System.Drawing.Size(164, 17);
        this.checkMode.TabIndex = 1;
        this.checkMode.Text = "uwzględnij istniejące wartości";
        this.checkMode.UseVisualStyleBackColor = true;
        //
        // group1
        //
        this.group1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.group1.Controls.Add(this.radio3);
        this.group1.Controls.Add(this.radio2);
        this.group1.Controls.Add(this.radio1);
        this.group1.Location = new System.Drawing.Point(-1, 71);
        this.group1.Name = "group1";
        this.group1.Size = new System.Drawing.Size(284, 76);
        this.group1.TabIndex = 0;
        this.group1.TabStop = false;
        //
        // radio3
        //
        this.radio3.AutoSize = true;
        this.radio3.Location = new System.Drawing.Point(12, 54);
        this.radio3.Name = "radio3";
        this.radio3.Size = new System.Drawing.Size(116, 17);
        this.radio3.TabIndex = 2;
        this.radio3.Text = "tylko komórki puste";
        this.radio3.UseVisualStyleBackColor = true;
        //
        // radio2
        //
        this.radio2.AutoSize = true;
        this.radio2.Location = new System.Drawing.Point(11, 32);
        this.radio2.Name = "radio2";
        this.radio2.Size = new System.Drawing.Size(131, 17);
        this.radio2.TabIndex = 1;
        this.radio2.Text = "tylko komórki z danymi";
        this.radio2.UseVisualStyleBackColor = true;
        //
        // radio1
        //
        this.radio1.AutoSize = true;
        this.radio1.Checked = true;
        this.radio1.Location = new System.Drawing.Point(12, 10);
        this.radio1.Name = "radio1";
        this.radio1.Size = new System.Drawing.Size(110, 17);
        this.radio1.TabIndex = 0;
        this.radio1.TabStop = true;
        this.radio1.Text = "wszystkie komórki";
        this.radio1.UseVisualStyleBackColor = true;
        //
        // group2
        //
        this.group2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.group2.Controls.Add(this.cmbColumns);
        this.group2.Controls.Add(this.radioWeighted);
        this.group2.Controls.Add(this.radioEqual);
        this.group2.Location = new System.Drawing.Point(-2, -7);
        this.group2.Name = "group2";
        this.group2.Size = new System.Drawing.Size(284, 58);
        this.group2.TabIndex = 2;
        this.group2.TabStop = false;
        //
        // cmbColumns
        //
        this.cmbColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.cmbColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbColumns.Enabled = false;
        this.cmbColumns.FormattingEnabled = true;
        this.cmbColumns.Location = new System.Drawing.Point(137, 29);
        this.cmbColumns.Name = "cmbColumns";
        this.cmbColumns.Size = new System.Drawing.Size(139, 21);
        this.cmbColumns.TabIndex = 2;
        //
        // radioWeighted
        //
        this.radioWeighted.AutoSize = true;
        this.radioWeighted.Location = new System.Drawing.Point(11, 31);
        this.radioWeighted.Name = "radioWeighted";
        this.radioWeighted.Size = new System.Drawing.Size(120, 17);
        this.radioWeighted.TabIndex = 1;
        this.radioWeighted.Text = "proporcjonalnie wg.:";
        this.radioWeighted.UseVisualStyleBackColor = true;
        this.radioWeighted.CheckedChanged += new System.EventHandler(this.radioWeighted_CheckedChanged);
        //
        // radioEqual
        //
        this.radioEqual.AutoSize = true;
        this.radioEqual.Checked = true;
        this.radioEqual.Location = new System.Drawing.Point(11, 10);
        this.radioEqual.Name = "radioEqual";
        this.radioEqual.Size = new System.Drawing.Size(87, 17);
        this.radioEqual.TabIndex = 0;
        this.radioEqual.TabStop = true;
        this.radioEqual.Text = "równomiernie";
        this.radioEqual.UseVisualStyleBackColor = true;
        this.radioEqual.CheckedChanged += new System.EventHandler(this.radioWeighted_CheckedChanged);
        //
        // txtValue
        //
        this.txtValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.txtValue.Location = new System.Drawing.Point(170, 3);
        this.txtValue.Name = "txtValue";
        this.txtValue.Size = new System.Drawing.Size(110, 13);
        this.txtValue.TabIndex = 0;
        //
        // CubeEditor
        //
        this.BackColor = System.Drawing.SystemColors.Control;
        this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.CausesValidation = false;
        this.Controls.Add(this.txtValue);
        this.Controls.Add(this.comboOp);
        this.Controls.Add(this.lblValue);
        this.Controls.Add(this.panel);
        this.Name = "CubeEditor";
        this.Size = new System.Drawing.Size(307, 256);
        this.panel.ResumeLayout(false);
        this.panel.PerformLayout();
        this.group1.ResumeLayout(false);
        this.group1.PerformLayout();
        this.group2.ResumeLayout(false);
        this.group2.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}

/// <summary>
/// A fixed-size control that draws an arrow in a gradient and toggles its Checked state on mouse
/// press.
/// </summary>
internal class ArrowRange : Control
{
    internal Color startColor;
    internal Color stopColor;

    internal delegate void CheckedChangeDelegate(ArrowRange sender);
    internal event CheckedChangeDelegate OnCheckedChanged;
    /// <summary>
    /// Backing field for Checked. It starts checked.
    /// </summary>
    internal bool checker = true;

    /// <summary>
    /// A shaft 10 pixels wide down to y 28, then a head from x -1 to 18 ending in a tip at (9, 47).
    /// </summary>
    Point[] arrowPoints = new Point[]{
        new Point(4, 0),
        new Point(14, 0),
        new Point(14, 28),
        new Point(18, 28),
        new Point(9, 47),
        new Point(-1, 28),
        new Point(4, 28)
    };

    public ArrowRange()
    {
        // User painting with double buffering. The size styles keep the arrow geometry fixed.
        this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }

    internal bool Checked
    {
        get { return this.checker; }
        set
        {
            // The event is raised only on a real change, so setting the same state does nothing.
            if (checker != value)
            {
                this.checker = value;
                if (OnCheckedChanged != null) this.OnCheckedChanged(this);
            }
        }
    }

    public Color StartColor
    {
        get { return startColor; }
        // Repaints immediately so the new gradient shows.
        set { this.startColor = value; this.Refresh(); }
    }

    public Color StopColor
    {
        get { return stopColor; }
        set { this.stopColor = value; this.Refresh(); }
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        Graphics g = pe.Graphics;
        Brush brush = new SolidBrush(this.BackColor);
        g.FillRectangle(brush, 0, 0, Width, Height);
        brush.Dispose();
        // Unchecked arrows use a grey gradient in place of the configured colours.
        brush = new LinearGradientBrush(pe.ClipRectangle, checker ? startColor : Color.DimGray, checker ? stopColor : Color.Silver, LinearGradientMode.Vertical);
        g.FillPolygon(brush, arrowPoints);
        brush.Dispose();
        RadioButtonRenderer.DrawRadioButton(g, new Point(3, 14), checker ? System.Windows.Forms.VisualStyles.RadioButtonState.CheckedNormal
            : System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedNormal);
    }

    protected override void OnMouseDown(MouseEventArgs mevent)
    {
        // Each press flips the state, which raises OnCheckedChanged before the repaint.
        this.Checked = !Checked;
        base.OnMouseDown(mevent);
        Refresh();
    }
}
}
