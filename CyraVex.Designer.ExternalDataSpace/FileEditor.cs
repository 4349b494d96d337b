/*
 * Builds a two-column settings panel for a delimited text file source and converts between its
 * controls and a six-field, tab-separated definition string. The constructor lays out labelled
 * combo boxes and a date-format text box, then fills their selections from the source's stored
 * parameters. GetDefinition writes the current selections back in the same field order. The
 * numericFormat list translates between the numeric-format combo index and the literal string
 * stored in the definition. InternalEditor reuses the same panel, then locks the coding and header
 * choices and supplies defaults when the source has no definition yet.
 */
namespace CyraVex.Designer.ExternalDataSpace {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;

    internal class FileEditor : DefinitionEditor {
        /// <summary>
        /// A Label is the container for every field control; it fills the editor, and its starting
        /// width of 400 pixels is what all the SetBounds calls below are computed from.
        /// </summary>
        Label panel;
        Label lblCoding;
        protected ExpandComboBox cmbCoding;
        Label lblQualificator;
        ExpandComboBox cmbQualificator;
        Label lblHeaders;
        protected ExpandComboBox cmbHeaders;
        Label lblSeparator;
        protected ExpandComboBox cmbSeparator;
        Label lblNumericFormat;
        protected ExpandComboBox cmbNumericFormat;
        Label lblDateFormat;
        ExpandTextBox txtDateFormat;
        /// <summary>
        /// Literal numeric-format strings in the same order as the cmbNumericFormat items. A combo
        /// index is used directly as an index into this list, so adding or reordering a combo item
        /// requires the matching change here.
        /// </summary>
        List<string> numericFormat;

        internal FileEditor(Document.Template.ExternalDataSpace.ExternalSource source) {
            panel = new Label();
            panel.Width = 400;
            panel.Dock = DockStyle.Fill;

            //Кодировка
            lblCoding = new Label();
            lblCoding.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblCoding.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "coding");
            panel.Controls.Add(lblCoding);
            // Left column: x = 10 and width = 400 - 280 - 30 = 90, so it ends at 100. Left|Right
            // anchoring lets it widen with the panel while the right column keeps its place.
            lblCoding.SetBounds(10, 10, panel.Width - 280 - 30, 16);

            cmbCoding = new ExpandComboBox();
            cmbCoding.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbCoding.Items.Add(new SourceEditorForm.ExpandDataSource(9, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "cod1"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "codD1")));
            cmbCoding.Items.Add(new SourceEditorForm.ExpandDataSource(9, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "cod2"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "codD2")));
            cmbCoding.Items.Add(new SourceEditorForm.ExpandDataSource(9, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "cod3"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "codD3")));
            panel.Controls.Add(cmbCoding);
            cmbCoding.SetBounds(10, 26, panel.Width - 280 - 30, 24);

            //Разделитель
            lblSeparator = new Label();
            lblSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblSeparator.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "sep");
            panel.Controls.Add(lblSeparator);
            // Each row puts a 16-pixel label at y and its control 16 pixels below it; the rows
            // start at y = 10, 70 and 130 in both columns.
            lblSeparator.SetBounds(10, 70, panel.Width - 280 - 30, 16);

            cmbSeparator = new ExpandComboBox();
            cmbSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbSeparator.Items.Add(new SourceEditorForm.ExpandDataSource(11, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "key1"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "keyD1")));
            cmbSeparator.Items.Add(new SourceEditorForm.ExpandDataSource(11, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "key2"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "keyD2")));
            cmbSeparator.Items.Add(new SourceEditorForm.ExpandDataSource(11, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "key3"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "keyD3")));
            cmbSeparator.Items.Add(new SourceEditorForm.ExpandDataSource(11, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "key4"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "keyD4")));
            cmbSeparator.Items.Add(new SourceEditorForm.ExpandDataSource(11, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "key5"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "keyD5")));
            cmbSeparator.Items.Add(new SourceEditorForm.ExpandDataSource(11, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "key6"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "keyD6")));
            panel.Controls.Add(cmbSeparator);
            cmbSeparator.SetBounds(10, 86, panel.Width - 280 - 30, cmbSeparator.Height);

            //Заголовок
            lblHeaders = new Label();
            lblHeaders.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblHeaders.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excHeaders");
            panel.Controls.Add(lblHeaders);
            lblHeaders.SetBounds(10, 130, panel.Width - 280 - 30, 16);

            cmbHeaders = new ExpandComboBox();
            cmbHeaders.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbHeaders.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excH1"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excHD1")));
            cmbHeaders.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excH2"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excHD2")));
            cmbHeaders.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excH3"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excHD3")));
            cmbHeaders.Items.Add(new SourceEditorForm.ExpandDataSource(10, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excH4"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "excHD4")));
            panel.Controls.Add(cmbHeaders);
            cmbHeaders.SetBounds(10, 146, panel.Width - 280 - 30, 24);

            //Qualificator of text
            lblQualificator = new Label();
            lblQualificator.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblQualificator.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qualificator");
            panel.Controls.Add(lblQualificator);
            // Right column: x = 400 - 280 - 10 = 110 and width 280, so it ends 10 pixels from the
            // edge at 390, with a 10-pixel gap to the left column at the starting width. Top|Right
            // anchoring keeps it at the right edge when the panel is resized.
            lblQualificator.SetBounds(panel.Width - 280 - 10, 10, 280, 16);

            cmbQualificator = new ExpandComboBox();
            cmbQualificator.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbQualificator.Items.Add(new SourceEditorForm.ExpandDataSource(15, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qual0"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qualD0")));
            cmbQualificator.Items.Add(new SourceEditorForm.ExpandDataSource(15, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qual1"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qualD1")));
            cmbQualificator.Items.Add(new SourceEditorForm.ExpandDataSource(15, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qual2"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qualD2")));
            cmbQualificator.Items.Add(new SourceEditorForm.ExpandDataSource(15, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qual3"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qualD3")));
            cmbQualificator.Items.Add(new SourceEditorForm.ExpandDataSource(15, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qual4"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qualD4")));
            cmbQualificator.Items.Add(new SourceEditorForm.ExpandDataSource(15, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qual5"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "qualD5")));
            panel.Controls.Add(cmbQualificator);
            cmbQualificator.SetBounds(panel.Width - 280 - 10, 26, 280, cmbQualificator.Height);

            //Числовой формат
            lblNumericFormat = new Label();
            lblNumericFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblNumericFormat.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "numFormat");
            panel.Controls.Add(lblNumericFormat);
            lblNumericFormat.SetBounds(panel.Width - 280 - 10, 70, 280, 16);

            cmbNumericFormat = new ExpandComboBox();
            cmbNumericFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmbNumericFormat.Items.Add(new SourceEditorForm.ExpandDataSource(7, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "num0"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "numD0")));
            cmbNumericFormat.Items.Add(new SourceEditorForm.ExpandDataSource(7, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "num1"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "numD1")));
            cmbNumericFormat.Items.Add(new SourceEditorForm.ExpandDataSource(7, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "num2"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "numD2")));
            cmbNumericFormat.Items.Add(new SourceEditorForm.ExpandDataSource(7, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "num3"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "numD3")));
            cmbNumericFormat.Items.Add(new SourceEditorForm.ExpandDataSource(7, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "num4"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "numD4")));
            panel.Controls.Add(cmbNumericFormat);
            cmbNumericFormat.SetBounds(panel.Width - 280 - 10, 86, 280, 24);

            //Формат даты
            lblDateFormat = new Label();
            lblDateFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDateFormat.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dateFormat");
            panel.Controls.Add(lblDateFormat);
            lblDateFormat.SetBounds(panel.Width - 280 - 10, 130, 280, 16);

            txtDateFormat = new ExpandTextBox();
            txtDateFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            panel.Controls.Add(txtDateFormat);
            // The text box takes the combo's height so it lines up with the other controls in the
            // right column.
            txtDateFormat.SetBounds(panel.Width - 280 - 10, 146, 280, cmbNumericFormat.Height);

            this.Controls.Add(panel);
            // BringToFront puts the panel at the top of the z-order, which WinForms docks last, so
            // the Fill panel takes only the space left by any other docked controls of the base
            // editor.
            panel.BringToFront();

            numericFormat = new List<string>();
            numericFormat.AddRange(new string[] { string.Empty, ".", ",", ".,", ",." });
            int nValue;
            // Stored fields are read by position: 0 coding, 1 headers, 2 separator, 3
            // qualificator, 4 date format text, 5 numeric-format string. This is the same order
            // GetDefinition writes them.
            string[] fileParams = source.GetParams(6);
            // TryParse sets nValue to 0 when a field does not parse, so an empty or non-numeric
            // field selects the first item of that combo.
            Int32.TryParse(fileParams[0], out nValue);
            cmbCoding.SelectedIndex = nValue;
            Int32.TryParse(fileParams[1], out nValue);
            cmbHeaders.SelectedIndex = nValue;
            Int32.TryParse(fileParams[2], out nValue);
            cmbSeparator.SelectedIndex = nValue;
            Int32.TryParse(fileParams[3], out nValue);
            cmbQualificator.SelectedIndex = nValue;
            // The numeric format is stored as its literal string, not as an index. For example
            // ",." is found at position 4 and selects the fifth item, while a string not in the
            // list gives -1 and falls back to item 0, the empty format.
            nValue = numericFormat.IndexOf(fileParams[5]);
            cmbNumericFormat.SelectedIndex = nValue >= 0 ? nValue : 0;
            txtDateFormat.Text = fileParams[4];
        }

        /// <summary>
        /// Produces the six fields in the order the constructor reads them. With coding 0, headers
        /// 1, separator 2, qualificator 0, date text dd.MM.yyyy and numeric item 1, the result is
        /// 0\t1\t2\t0\tdd.MM.yyyy\t. with "." as the last field.
        /// </summary>
        internal override string GetDefinition() {
            return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", cmbCoding.SelectedIndex, cmbHeaders.SelectedIndex, cmbSeparator.SelectedIndex, cmbQualificator.SelectedIndex, txtDateFormat.Text, numericFormat[cmbNumericFormat.SelectedIndex]);
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        internal override int DefaultHeight {
            get {
                return 218;
            }
        }
    }

    /// <summary>
    /// Runs the whole FileEditor setup first, including reading the stored parameters, and only
    /// then applies its overrides. As a result, the values set here replace whatever the definition
    /// held.
    /// </summary>
    internal class InternalEditor : FileEditor {
        internal InternalEditor(Document.Template.ExternalDataSpace.ExternalSource source)
            : base(source) {
            // Coding keeps the value read from the definition but cannot be changed.
            cmbCoding.Enabled = false;

            // The header choice is forced to item 1 regardless of the stored field and then
            // disabled, so the user cannot change it and GetDefinition writes 1 for it.
            cmbHeaders.SelectedIndex = 1;
            cmbHeaders.Enabled = false;

            // Only a source with no definition yet gets these defaults: separator item 1 and
            // numeric item 1, which maps to "." in numericFormat. An existing definition keeps the
            // values the base constructor read.
            if (string.IsNullOrEmpty(source.SourceDefinition)) {
                cmbSeparator.SelectedIndex = 1;
                cmbNumericFormat.SelectedIndex = 1;
            }
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
    }
}
