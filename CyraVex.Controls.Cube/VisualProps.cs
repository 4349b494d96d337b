/*
 * Provides a panel that edits how one cube column looks: two colors, a text color, an output
 * format and a local name. The Column setter loads a CubeColumn into these editors. It picks a
 * numeric preset list, a dictionary preset list or a date/time list from the column's data type,
 * dictionary and external type. Every editor change goes through control_VisualChanged, which
 * writes all values back to the column and raises OnApply. The cubeColumn field doubles as a
 * guard: while it is null the change handler does nothing, so code that refills editors clears it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;


using CyraVex.Resources;

namespace CyraVex.Controls.Cube
{
    class VisualProps : Control, ILocalizable
    {
        /// <summary>
        /// Pairs a display name with the format string stored on the column; ToString returns the
        /// name, so a combo box holding these items shows the name while code reads Format.
        /// </summary>
        private class FormatItem
        {
            #region [====== Variables ======]
            private string name;
            private string format;
            #endregion

            #region [====== Constructors ======]
            internal FormatItem(string name, string format)
            {
                this.name = name;
                this.format = format;
            }
            #endregion

            #region [====== Methods ======]
            public override String ToString()
            {
                return name;
            }
            #endregion

            #region [====== Properties ======]
            internal String Format
            {
                get { return format; }
            }
            internal string DisplayName
            {
                get { return name; }
                // Writable so Localize can swap in localized names after the items are created
                // with empty names.
                set { name = value; }
            }
            #endregion
        }
        /// <summary>
        /// Composite format text loaded by Localize; the Column setter fills its {0} with the
        /// column's CoreText to build the lblLocalName caption.
        /// </summary>
        private string localName;
        #region [====== Variables ======]
        /// <summary>
        /// Item counts of the numeric and dictionary preset lists; Localize and the Column setter
        /// compare cmbFormat.Items.Count with these to tell which list is loaded.
        /// </summary>
        const int NUMERIC_FORMAT_COUNT = 8;
        const int DICTIONARY_FORMAT_COUNT = 4;

        private Label lblFirstColor;
        private Label lblSecondColor;
        private Label lblForeColor;
        private ColorPicker editFirstColor;
        private ColorPicker editSecondColor;
        private ColorPicker editForeColor;
        private Label lblFormat;
        private ComboBox cmbFormat;
        private ComboBox cmbDateFormat;
        private Label lblEditor;
        private ComboBox cmbEditor;
        private Label lblLocalName;
        private TextBox txtLocalName;
        private CubeColumn cubeColumn;
        private ToolTip toolTip;
        private Label lblManagement;
        private Button btnCopyVisuals;
        private Button btnPasteVisuals;
        #endregion
        #region [====== Events ======]
        /// <summary>
        /// Raised with -1 at the end of each write-back in control_VisualChanged.
        /// </summary>
        internal event ColumnProps.ApplyPropsDelegate OnApply;
        #endregion
        #region [====== Constructors ======]
        internal VisualProps()
        {
            this.SuspendLayout();
            lblFirstColor = new Label();
            lblFirstColor.AutoSize = true;
            lblFirstColor.SetBounds(5, 1, 121, 13);
            editFirstColor = new ColorPicker();
            editFirstColor.SetBounds(7, 18, 166, 20);
            editFirstColor.MaximumSize = new Size(166, 20);
            editFirstColor.MinimumSize = new Size(166, 20);
            // All three color pickers feed the same handler, so any single change rewrites every
            // visual value of the column at once.
            editFirstColor.OnValueChanged += new EventHandler(control_VisualChanged);

            lblSecondColor = new Label();
            lblSecondColor.AutoSize = true;
            lblSecondColor.SetBounds(5, 53, 132, 13);
            editSecondColor = new ColorPicker();
            editSecondColor.SetBounds(7, 70, 166, 20);
            editSecondColor.MaximumSize = new Size(166, 20);
            editSecondColor.MinimumSize = new Size(166, 20);
            editSecondColor.OnValueChanged += new EventHandler(control_VisualChanged);

            lblForeColor = new Label();
            lblForeColor.AutoSize = true;
            lblForeColor.SetBounds(5, 105, 58, 13);
            editForeColor = new ColorPicker();
            editForeColor.SetBounds(7, 122, 166, 20);
            editForeColor.MaximumSize = new Size(166, 20);
            editForeColor.MinimumSize = new Size(166, 20);
            editForeColor.OnValueChanged += new EventHandler(control_VisualChanged);

            lblFormat = new Label();
            lblFormat.AutoSize = true;
            lblFormat.SetBounds(215, 1, 77, 13);
            cmbFormat = new ComboBox();
            // Left editable so a custom format string can be typed in addition to choosing a
            // preset.
            cmbFormat.SetBounds(217, 18, 300, 21);
            cmbFormat.TextChanged += new EventHandler(control_VisualChanged);
            // Occupies the same bounds as cmbFormat; the Column setter makes only one of the two
            // visible.
            cmbDateFormat = new ComboBox();
            cmbDateFormat.SetBounds(217, 18, 300, 21);
            cmbDateFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            // Two placeholders so Localize can replace the date and time texts by index; index 1
            // maps to the "T" format.
            cmbDateFormat.Items.AddRange(new object[] { String.Empty, String.Empty });
            cmbDateFormat.SelectedIndexChanged += new EventHandler(control_VisualChanged);

            lblEditor = new Label();
            lblEditor.AutoSize = true;
            lblEditor.Text = "Typ edytora:";
            lblEditor.SetBounds(215, 54, 300, 13);
            // This combo box and its label are hidden and no handler is attached; the local-name
            // label and text box use the same bounds.
            cmbEditor = new ComboBox();

            cmbEditor.Items.AddRange(new FormatItem[] {
				new FormatItem("Skala dyskretna", "0"),
				new FormatItem("Skala ciągła", "1")
			});
            cmbEditor.SetBounds(217, 70, 300, 20);
            cmbEditor.Visible = lblEditor.Visible = false;

            lblLocalName = new Label();
            lblLocalName.AutoSize = true;
            lblLocalName.SetBounds(215, 54, 300, 13);
            txtLocalName = new TextBox();
            txtLocalName.SetBounds(217, 70, 300, 20);
            txtLocalName.TextChanged += new EventHandler(control_VisualChanged);
            txtLocalName.GotFocus += new EventHandler(txtLocalName_GotFocus);

            lblManagement = new Label();
            lblManagement.SetBounds(215, 105, 200, 14);
            btnCopyVisuals = new Button();
            btnCopyVisuals.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "copy16.png");
            btnCopyVisuals.SetBounds(217, 120, 24, 24);
            btnCopyVisuals.Click += new EventHandler(btnCopyVisuals_Click);
            btnPasteVisuals = new Button();
            btnPasteVisuals.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "paste16.png");
            btnPasteVisuals.SetBounds(245, 120, 24, 24);
            btnPasteVisuals.Click += new EventHandler(btnPasteVisuals_Click);
            toolTip = new ToolTip();

            Controls.Add(lblFirstColor);
            Controls.Add(editFirstColor);
            Controls.Add(lblSecondColor);
            Controls.Add(editSecondColor);
            Controls.Add(lblForeColor);
            Controls.Add(editForeColor);
            Controls.Add(lblFormat);
            Controls.Add(cmbFormat);
            Controls.Add(cmbDateFormat);
            Controls.Add(lblEditor);
            Controls.Add(cmbEditor);
            Controls.Add(lblLocalName);
            Controls.Add(txtLocalName);
            Controls.Add(lblManagement);
            Controls.Add(btnCopyVisuals);
            Controls.Add(btnPasteVisuals);

            this.Size = new Size(512, 203);
            // No column is loaded yet, so cmbFormat is empty and this call only sets labels,
            // tooltips and the two date/time entries.
            Localize();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        void btnPasteVisuals_Click(object sender, EventArgs e)
        {
            // Reads the tab-separated text written by btnCopyVisuals_Click; nothing happens
            // without clipboard data or a loaded column.
            object data = Clipboard.GetData("CubeFormat");
            if (data != null && cubeColumn != null)
            {
                // For example "FFFF0000\tFF00FF00\tFF000000\t#,#0.00" yields three 8-digit hex
                // ARGB values and a format; HexNumber parsing of "FFFF0000" gives -65536, which
                // Color.FromArgb reads as opaque red.
                string[] segments = data.ToString().Split('\t');
                if (segments.Length > 0)
                    editFirstColor.Value = Color.FromArgb(Int32.Parse(segments[0], System.Globalization.NumberStyles.HexNumber));
                if (segments.Length > 1)
                    editSecondColor.Value = Color.FromArgb(Int32.Parse(segments[1], System.Globalization.NumberStyles.HexNumber));
                if (segments.Length > 2)
                    editForeColor.Value = Color.FromArgb(Int32.Parse(segments[2], System.Globalization.NumberStyles.HexNumber));
                // "!" marks a copy taken while the format could not be edited; that case, or a
                // disabled format box here, leaves the format untouched.
                if (segments.Length > 3 && cmbFormat.Enabled && segments[3] != "!")
                {
                    // Clears the selection first so that, if no preset's Format matches,
                    // SelectedIndex stays negative and the text is used as a custom format.
                    cmbFormat.SelectedIndex = -1;
                    foreach (VisualProps.FormatItem item in cmbFormat.Items)
                    {
                        if (item.Format == segments[3])
                            cmbFormat.SelectedItem = item;
                    }
                    if (cmbFormat.SelectedIndex < 0)
                        cmbFormat.Text = segments[3];
                }
                // Calls the handler directly so the column is written and OnApply raised once
                // more, even when none of the assignments above raised a change event.
                control_VisualChanged(null, null);
                this.Parent.Parent.Refresh();
            }
        }

        void btnCopyVisuals_Click(object sender, EventArgs e)
        {
            // Colors are written as X8 of ToArgb, 8 hex digits each, so paste can parse them back;
            // "!" is written when no editable format applies.
            Clipboard.SetData("CubeFormat", string.Format("{0:X8}\t{1:X8}\t{2:X8}\t{3}",
                editFirstColor.Value.ToArgb(), editSecondColor.Value.ToArgb(), editForeColor.Value.ToArgb(),
                cmbFormat.Enabled && cubeColumn != null ? cubeColumn.Format : "!"));
        }
        #endregion
        #region [====== Methods ======]

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removes the handlers attached in the constructor; removing via a new delegate
				// instance works because delegates compare equal by target and method.
				editFirstColor.OnValueChanged -= new EventHandler(control_VisualChanged);
				editSecondColor.OnValueChanged -= new EventHandler(control_VisualChanged);
				editForeColor.OnValueChanged -= new EventHandler(control_VisualChanged);
				cmbFormat.TextChanged -= new EventHandler(control_VisualChanged);
				cmbDateFormat.SelectedIndexChanged -= new EventHandler(control_VisualChanged);
				txtLocalName.TextChanged -= new EventHandler(control_VisualChanged);
				txtLocalName.GotFocus -= new EventHandler(txtLocalName_GotFocus);
			}
			base.Dispose(disposing);
		}

        public void Localize()
        {
            Assembly assembly=Assembly.GetExecutingAssembly();
            lblFirstColor.Text = Resources.Text.GetLocal(assembly,"icd.ColUp");
            lblSecondColor.Text = Resources.Text.GetLocal(assembly, "icd.ColDown");
            lblForeColor.Text = Resources.Text.GetLocal(assembly, "icd.ColFont");
            lblFormat.Text = Resources.Text.GetLocal(assembly, "icd.ColOutput");
            localName = Resources.Text.GetLocal(assembly, "localName");
            lblManagement.Text = Resources.Text.GetLocal(assembly, "dtColors");
            ComboBox.ObjectCollection items = cmbFormat.Items;
            // Eight items means the numeric presets are loaded; any other count uses the other
            // key. Names are looked up by position, e.g. "icd.Frm2" for the third numeric preset.
            string key = items.Count == VisualProps.NUMERIC_FORMAT_COUNT ? "icd.Frm" : "ice.Frm";
            for (int i = 0; i < items.Count; i++)
            {
                VisualProps.FormatItem fItem = items[i] as VisualProps.FormatItem;
                if (fItem != null)
                    fItem.DisplayName = Resources.Text.GetLocal(assembly, key + i.ToString());
            }
            // Alternates FormatString between " " and empty so its value changes on every call;
            // the change makes the combo box redraw its items with the new DisplayName texts.
            cmbFormat.FormatString = cmbFormat.FormatString.Length == 0 ? " " : String.Empty;
            cmbDateFormat.Items[0] = Resources.Text.GetLocal(assembly, "typeDate");
            cmbDateFormat.Items[1] = Resources.Text.GetLocal(assembly, "typeTime");

            toolTip.SetToolTip(btnCopyVisuals, Resources.Text.GetLocal(assembly, "dtCopy"));
            toolTip.SetToolTip(btnPasteVisuals, Resources.Text.GetLocal(assembly, "dtPaste"));
        }
        #endregion
        #region [====== Properties ======]
        internal CubeColumn Column
        {
            set
            {
                // Clearing the guard first stops the editor assignments below from firing
                // control_VisualChanged into the previous column or a half-loaded one. The field
                // is restored only at the end.
                cubeColumn = null;
                if (value != null)
                {
                    editFirstColor.Value = value.FirstColor;
                    editSecondColor.Value = value.SecondColor;
                    editForeColor.Value = value.ForeBrush.Color;
                    lblLocalName.Text = String.Format(this.localName, value.Column.CoreText);

                    CyraVex.DataEngine.ColumnBase dimColumn = value.Column;
                    // Only decimal and double columns get an editable format, except referential
                    // columns, which are always enabled. When disabled, cmbFormat keeps whatever
                    // list it held before.
                    bool enabled = dimColumn.DataType == CyraVex.DataEngine.ColumnBase.ColumnType.type_Decimal ||
                        dimColumn.DataType == CyraVex.DataEngine.ColumnBase.ColumnType.type_Double;
                    bool isReferential = value.Status == CubeColumn.CubeColumnStatusEnum.Referencial;
                    if (isReferential)
                        enabled = true;
                    cmbFormat.Visible = true;
                    cmbDateFormat.Visible = false;

                    if (enabled)
                    {
                        if (dimColumn.Dictionary == null)
                        {
                            if (dimColumn.ExternalType == CyraVex.DataEngine.ColumnBase.ExternalTypeEnum.typeDate)
                            {
                                // Date columns use the date/time list: a stored "T" selects the
                                // time entry and anything else selects the date entry.
                                cmbDateFormat.SelectedIndex = value.Format == "T" ? 1 : 0;
                                cmbDateFormat.Visible = true;
                                cmbFormat.Visible = false;
                            }
                            else
                            {
                                // The preset list is rebuilt and localized only when another list
                                // is loaded, so moving between numeric columns reuses the same
                                // items.
                                if (cmbFormat.Items.Count != VisualProps.NUMERIC_FORMAT_COUNT)
                                {
                                    cmbFormat.Items.Clear();
                                    cmbFormat.Items.AddRange(new object[] {
										new VisualProps.FormatItem(String.Empty,"#,#0"),
										new VisualProps.FormatItem(String.Empty,"#,#0.0"),
										new VisualProps.FormatItem(String.Empty,"#,#0.00"),
										new VisualProps.FormatItem(String.Empty,"#,#0.000"),
										new VisualProps.FormatItem(String.Empty,"#,#0.0000"),
										new VisualProps.FormatItem(String.Empty,"C"),
										new VisualProps.FormatItem(String.Empty,"E"),
										new VisualProps.FormatItem(String.Empty,"P")
									});
                                    Localize();
                                }

                                string format = value.Format;
                                int index = -1;

                                // Looks for a preset whose Format equals the column's format; when
                                // none matches, the stored string is shown as typed text instead.
                                for (int i = 0; i < cmbFormat.Items.Count; i++)
                                    if ((cmbFormat.Items[i] as VisualProps.FormatItem).Format == value.Format)
                                    {
                                        index = i;
                                        break;
                                    }

                                cmbFormat.SelectedIndex = index;
                                if (index < 0)
                                    cmbFormat.Text = format;
                            }
                        }
                        else
                        {
                            // Columns with a dictionary get the four dictionary presets, again
                            // rebuilt only when the count differs.
                            if (cmbFormat.Items.Count != VisualProps.DICTIONARY_FORMAT_COUNT)
                            {
                                cmbFormat.Items.Clear();
                                cmbFormat.Items.AddRange(new object[] {
									new VisualProps.FormatItem(String.Empty,String.Empty),
									new VisualProps.FormatItem(String.Empty,"X0#"),
									new VisualProps.FormatItem(String.Empty,"X10#"),
									new VisualProps.FormatItem(String.Empty,"S34#")
								});
                                Localize();
                            }

                            // Index 1 is the default; the loop then selects the item whose Format
                            // equals the column's format, if any.
                            cmbFormat.SelectedIndex = 1;
                            foreach (VisualProps.FormatItem fItem in cmbFormat.Items)
                                if (fItem.Format == value.Format)
                                    cmbFormat.SelectedItem = fItem;
                        }
                    }
                    lblFormat.Enabled = enabled;
                    cmbFormat.Enabled = enabled;
                    // Referential columns show the data column's text, others the dimension
                    // column's.
                    txtLocalName.Text = isReferential ? value.DataColumn.ApplicationText : dimColumn.ApplicationText;
                    cubeColumn = value;
                }
            }
        }
        #endregion
        #region [====== Handlers ======]
        private void control_VisualChanged(object sender, EventArgs e)
        {
            if (cubeColumn != null)
            {
                // The name goes to DataColumn when one exists, otherwise to the dimension column.
                if (cubeColumn.DataColumn == null)
                    cubeColumn.Column.ApplicationText = txtLocalName.Text;
                else
                    cubeColumn.DataColumn.ApplicationText = txtLocalName.Text;
                cubeColumn.FirstColor = editFirstColor.Value;
                cubeColumn.SecondColor = editSecondColor.Value;
                // A new brush is created on each change, since the picker yields a color and the
                // column stores a brush.
                cubeColumn.ForeBrush = new SolidBrush(editForeColor.Value);
                if (cmbFormat.Enabled)
                {
                    // Formatting a sample double checks the format: a string that double.ToString
                    // rejects throws, and the column's format is cleared instead of keeping an
                    // unusable value.
                    try
                    {
                        double d = 3.141592;
                        // Typed text is used when nothing is selected or the text is empty;
                        // otherwise the selected preset's Format is used, because the box then
                        // shows the display name rather than the format.
                        string format = cmbFormat.SelectedIndex < 0 || String.IsNullOrEmpty(cmbFormat.Text) ?
                            cmbFormat.Text : (cmbFormat.SelectedItem as VisualProps.FormatItem).Format;
                        d.ToString(format);
                        cubeColumn.Format = format;
                    }
                    catch
                    {
                        cubeColumn.Format = String.Empty;
                    }
                }

                // Runs after the numeric branch, so for date columns, where cmbFormat is also
                // enabled, the date/time choice is what ends up in Format.
                if (cmbDateFormat.Visible)
                    cubeColumn.Format = cmbDateFormat.SelectedIndex == 1 ? "T" : String.Empty;

                if (OnApply != null)
                    OnApply(-1);
            }
        }

        private void txtLocalName_GotFocus(object sender, EventArgs e)
        {
            CubeColumn col = cubeColumn;
            if (col == null)
                return;
            // The guard is cleared while the text is replaced with col.ToString(), so the
            // TextChanged handler does not write that value back into the column's name.
            cubeColumn = null;
            txtLocalName.Text = col.ToString();
            cubeColumn = col;
        }
        #endregion
    }
}
