/*
 * Shows a dialog that edits one newline-separated settings string for an exported document. The
 * string holds an output file path, name, description, vendor, document type, listing choice and
 * an optional report reference. The constructor builds every control in code, then SetControls
 * parses the string into them. Each selection fires SetControlEnable, which turns the dependent
 * controls on or off. After the dialog closes with OK, GetEGL writes the same fields back in the
 * same order, so SetControls and GetEGL must change together. OnClosing keeps the dialog open on
 * OK until a file path is present.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CyraVex.Objects;
using CyraVex.Forms.Controls;
using DalnoVo.Controls;
using System.Collections.Generic;
using CyraVex.ApplicationSettings;
using CyraVex.UserSettings.Manager;
using CyraVex.Resources;
using System.Reflection;

namespace CyraVex.Designer.ExternalDataSpace {
    internal class FormatedDocumentForm : Form {
        /// <summary>
        /// Splits and joins the settings fields; a field value containing a newline would shift
        /// every later field when the string is read back.
        /// </summary>
        const char ELEMENT_SEPARATOR = '\n';

        private ExpandTextBox docPath;
        private ExpandComboBox docType;
        private ExpandTextBox docName, docDescription, docVendor;
        /// <summary>
        /// Choosing cmbPath's first entry disables rptPath and shows "(default)" in it; the other
        /// entries enable rptPath and btnRPath so a report document can be picked.
        /// </summary>
        private ExpandComboBox docListing, cmbPath;
        /// <summary>
        /// Text shows the chosen report's name while Tag holds its id string; GetEGL writes both as
        /// separate fields.
        /// </summary>
        private ExpandTextBox rptPath;
        private Button btnPath, btnRPath;

        internal FormatedDocumentForm(string settings) {
            Assembly a = Assembly.GetExecutingAssembly();
            Text = Resources.Text.GetLocal(a, "eglTitle");
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            BackColor = Color.White;
            ClientSize = new Size(575, 505);
            // The minimum and maximum both take the height the form just got from ClientSize, so
            // only the width can change, between 460 and 1000 pixels, and the anchored controls
            // follow it.
            MinimumSize = new Size(460, Size.Height);
            MaximumSize = new Size(1000, Size.Height);

            // Labels are added to Controls first and in this order, because SetControlEnable
            // reaches the report-type and report-path labels as Controls[5] and Controls[6]; every
            // other control is added later.
            Label label = new Label();
            label.Text = Resources.Text.GetLocal(a, "eglPath");
            label.SetBounds(15, 23, 500, 16);
            Controls.Add(label);
            docPath = new ExpandTextBox();
            docPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Read-only, so the path changes only through the save dialog behind btnPath or
            // through the settings string.
            docPath.ReadOnly = true;
            docPath.SetBounds(15, 40, 510, 32);
            btnPath = new Button();
            btnPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnPath.Text = "...";
            btnPath.SetBounds(526, 43, 28, 28);
            btnPath.Click += new EventHandler(btnPath_Click);

            label = new Label();
            label.Text = Resources.Text.GetLocal(a, "eglName");
            label.SetBounds(15, 83, 400, 16);
            Controls.Add(label);
            docName = new ExpandTextBox();
            docName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            docName.SetBounds(15, 100, 540, 32);

            label = new Label();
            label.Text = Resources.Text.GetLocal(a, "eglDescription");
            label.SetBounds(15, 143, 400, 16);
            Controls.Add(label);
            docDescription = new ExpandTextBox();
            docDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            docDescription.SetBounds(15, 160, 540, 32);

            label = new Label();
            label.Text = Resources.Text.GetLocal(a, "eglVendor");
            label.SetBounds(15, 203, 300, 16);
            Controls.Add(label);
            docVendor = new ExpandTextBox();
            docVendor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            docVendor.SetBounds(15, 220, 300, 32);

            label = new Label();
            label.Text = Resources.Text.GetLocal(a, "eglDocType");
            label.SetBounds(15, 263, 400, 16);
            Controls.Add(label);
            docType = new ExpandComboBox();
            docType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The position of each item is the number stored in the settings string;
            // SetControlEnable and GetEGL treat index 0 as the type that uses neither the listing
            // nor the report path.
            docType.Items.Add(new PropertyField.ExpandDimensionItem(-4, Resources.Text.GetLocal(a, "eglCube"), Resources.Text.GetLocal(a, "eglCubeDes")));
            docType.Items.Add(new PropertyField.ExpandDimensionItem(-11, Resources.Text.GetLocal(a, "eglReport"), Resources.Text.GetLocal(a, "eglReportDes")));
            docType.Items.Add(new PropertyField.ExpandDimensionItem(-13, Resources.Text.GetLocal(a, "eglExcel"), Resources.Text.GetLocal(a, "eglExcelDes")));
            docType.Items.Add(new PropertyField.ExpandDimensionItem(-15, Resources.Text.GetLocal(a, "eglPDF"), Resources.Text.GetLocal(a, "eglPDFDes")));
            docType.SetBounds(15, 280, 540, 32);
            docType.SelectedIndexChanged += new EventHandler(SetControlEnable);

            label = new Label();
            label.Text = Resources.Text.GetLocal(a, "eglReportType");
            label.SetBounds(15, 323, 400, 16);
            Controls.Add(label);
            docListing = new ExpandComboBox();
            docListing.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            docListing.Items.Add(new PropertyField.ExpandDimensionItem(-14, Resources.Text.GetLocal(a, "eglR1"), Resources.Text.GetLocal(a, "eglR1D")));
            docListing.Items.Add(new PropertyField.ExpandDimensionItem(-14, Resources.Text.GetLocal(a, "eglR2"), Resources.Text.GetLocal(a, "eglR2D")));
            docListing.Items.Add(new PropertyField.ExpandDimensionItem(-14, Resources.Text.GetLocal(a, "eglR3"), Resources.Text.GetLocal(a, "eglR3D")));
            docListing.Items.Add(new PropertyField.ExpandDimensionItem(-14, Resources.Text.GetLocal(a, "eglR4"), Resources.Text.GetLocal(a, "eglR4D")));
            // Its selected index is stored as field 4, and SetControls selects index 2 when that
            // field is missing.
            docListing.SetBounds(15, 340, 540, 20);

            label = new Label();
            label.Text = Resources.Text.GetLocal(a, "eglRDLPath");
            label.SetBounds(15, 383, 400, 16);
            Controls.Add(label);
            cmbPath = new ExpandComboBox();
            cmbPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbPath.Items.Add(new PropertyField.ExpandDimensionItem(-18, Resources.Text.GetLocal(a, "eglRDL1"), Resources.Text.GetLocal(a, "eglRDL1D")));
            cmbPath.Items.Add(new PropertyField.ExpandDimensionItem(-17, Resources.Text.GetLocal(a, "eglRDL2"), Resources.Text.GetLocal(a, "eglRDL2D")));
            cmbPath.Items.Add(new PropertyField.ExpandDimensionItem(-17, Resources.Text.GetLocal(a, "eglRDL3"), Resources.Text.GetLocal(a, "eglRDL3D")));
            cmbPath.SetBounds(15, 400, 300, 32);
            // Any change of report source re-runs the enable logic, which may clear a report
            // chosen earlier.
            cmbPath.SelectedIndexChanged += new EventHandler(SetControlEnable);
            rptPath = new ExpandTextBox();
            rptPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            rptPath.ReadOnly = true;
            // Takes cmbPath's height so the combo box and the text box line up on one row.
            rptPath.SetBounds(319, 400, 206, cmbPath.Height);
            btnRPath = new Button();
            btnRPath.Text = "...";
            btnRPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRPath.SetBounds(526, 403, 28, 28);
            btnRPath.Click += new EventHandler(btnReportPath_Click);

            // Loading the settings selects combo items, which fires SetControlEnable; at that
            // moment only the seven labels are in Controls, so indices 5 and 6 are already valid.
            SetControls(settings);

            Button button = new Button();
            button.Text = Resources.Text.Get("OK");
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Setting DialogResult closes the form, which runs OnClosing and its path check.
            button.DialogResult = DialogResult.OK;
            button.SetBounds(360, 458, 96, 30);
            AcceptButton = button;
            Controls.Add(button);
            button = new Button();
            button.Text = Resources.Text.Get("Cancel");
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.DialogResult = DialogResult.Cancel;
            button.SetBounds(460, 458, 96, 30);
            CancelButton = button;
            Controls.Add(button);

            // Added after the labels and buttons, so the labels keep indices 0 to 6.
            Controls.AddRange(new Control[] { docPath, btnPath, docName, docDescription, docVendor, docType, docListing, cmbPath, rptPath, btnRPath });
        }

        /// <summary>
        /// Cancels an OK close while docPath is empty and shows a warning; closing with Cancel is
        /// never blocked.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            if (DialogResult == DialogResult.OK && string.IsNullOrEmpty(docPath.Text)) {
                MessageBox.Show("Inforrect file path.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Trace: document type 0 disables cmbPath, the listing and the report path. A nonzero type
        /// with cmbPath at 0 enables the listing and disables the report path. A nonzero type with
        /// another cmbPath entry disables the listing and enables the report path. Each combo box's
        /// label is switched with it.
        /// </summary>
        private void SetControlEnable(object sender, EventArgs e) {
            bool b = docType.SelectedIndex != 0;
            bool e4 = b;
            Controls[6].Enabled = cmbPath.Enabled = b;
            if (b) {
                b = cmbPath.SelectedIndex == 0;
                e4 = !b;
            }
            Controls[5].Enabled = docListing.Enabled = b;
            rptPath.Enabled = btnRPath.Enabled = e4;
            // A disabled report path loses its id, so GetEGL then writes an empty id and the
            // "(default)" text.
            if (!rptPath.Enabled) {
                rptPath.Tag = null;
                rptPath.Text = "(default)";
            }
        }

        /// <summary>
        /// Opens a save dialog pre-filled with the current path and copies the chosen name back
        /// only on OK; the dialog is disposed either way.
        /// </summary>
        private void btnPath_Click(object sender, EventArgs e) {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "*.i3egl";
            dlg.Filter = "External General Language (*.i3egl)|*.i3egl";
            dlg.AddExtension = true;
            dlg.FileName = docPath.Text;
            if (dlg.ShowDialog() == DialogResult.OK) {
                docPath.Text = dlg.FileName;
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Lets the user pick one report document, preselecting the one whose id is already stored
        /// in rptPath.Tag. On OK the id goes to Tag and the name to Text, which GetEGL writes as
        /// fields 5 and 6.
        /// </summary>
        private void btnReportPath_Click(object sender, EventArgs e) {
            OpenSave.OpenSaveDialog dlg = new OpenSave.OpenSaveDialog(CyraVex.Designer.PlugIn.Context.Client);
            dlg.SetFileGroups(new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.Report }, false);
            if (rptPath.Tag != null) {
                dlg.SelectFile(rptPath.Tag.ToString());
            }
            if (dlg.ShowOpenDialog() == System.Windows.Forms.DialogResult.OK) {
                CyraVexDocument doc = dlg.SelectedItems[0] as CyraVexDocument;
                rptPath.Tag = doc.IdStr;
                rptPath.Text = doc.Name;
            }
        }

        /// <summary>
        /// Reads fields by position: 0 path, 1 type, 2 name, 3 description, 4 listing, 5 report id,
        /// 6 report name, 7 report source, 8 vendor. A missing field keeps the control's value or
        /// gets the default shown below. A number that fails to parse or is out of range throws,
        /// the empty catch swallows it, and every later field is left as it was.
        /// </summary>
        private void SetControls(string settings) {
            try {
                if (settings == null) settings = string.Empty;
                string[] settingsElements = settings.Split(new char[] { ELEMENT_SEPARATOR });
                if (settingsElements.Length > 0) docPath.Text = settingsElements[0];
                // Document type defaults to index 0 when field 1 is missing.
                docType.SelectedIndex = settingsElements.Length > 1 ? int.Parse(settingsElements[1]) : 0;
                if (settingsElements.Length > 2) docName.Text = settingsElements[2];
                if (settingsElements.Length > 3) docDescription.Text = settingsElements[3];
                // Listing defaults to index 2 when field 4 is missing.
                docListing.SelectedIndex = settingsElements.Length > 4 ? int.Parse(settingsElements[4]) : 2;
                // Needs both the id and the name and a non-empty id. This runs after the document
                // type is set, so that selection cannot wipe the loaded report. The cmbPath
                // selection below still clears it if the type is 0 or the source is index 0.
                if (settingsElements.Length > 6 && settingsElements[5].Length > 0) {
                    rptPath.Tag = settingsElements[5];
                    rptPath.Text = settingsElements[6];
                }
                // Report source defaults to index 0 when field 7 is missing.
                int cmbIndex = settingsElements.Length > 7 ? int.Parse(settingsElements[7]) : 0;
                cmbPath.SelectedIndex = cmbIndex;
                if (settingsElements.Length > 8) docVendor.Text = settingsElements[8];
            } catch { }
        }

        /// <summary>
        /// Joins nine fields in the order SetControls reads them, with no separator after the last.
        /// Example: path out.i3egl, type 0, name N, empty description, listing 2 and no report give
        /// "out.i3egl", "0", "N", "", "2", "", "(default)", "2" and then the vendor, each followed
        /// by a newline.
        /// </summary>
        internal string GetEGL() {
            return
                docPath.Text + ELEMENT_SEPARATOR +
                docType.SelectedIndex.ToString() + ELEMENT_SEPARATOR +
                docName.Text + ELEMENT_SEPARATOR +
                docDescription.Text + ELEMENT_SEPARATOR +
                docListing.SelectedIndex.ToString() + ELEMENT_SEPARATOR +
                (rptPath.Tag == null ? string.Empty : rptPath.Tag.ToString()) + ELEMENT_SEPARATOR +
                rptPath.Text + ELEMENT_SEPARATOR +
                (docType.SelectedIndex == 0 ? "2" : cmbPath.SelectedIndex.ToString()) + ELEMENT_SEPARATOR +
                docVendor.Text;
        }
    }
}
