/*
 * Edits a folder field's name, folder type and description in a modal dialog. The constructor lays
 * out fixed controls: a name box, a type combo with two entries, a multiline description box, and
 * OK and Cancel buttons. Show copies the field into these controls and runs the dialog. On OK it
 * writes the values back to the field only if something changed, and it reports the outcome
 * through its return value.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using CyraVex.Resources;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
    /// <summary>
    /// Modal editor for a folder field's name, type and description.
    /// </summary>
    internal class FolderEdit:Form
    {
        private Label lblName;
        private ExpandTextBox txtName;
        private Label lblType;
        private ExpandComboBox cmbType;
        private Label lblDescription;
        private TextBox txtDescription;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Both buttons carry a DialogResult, so clicking either one closes the modal dialog with
        /// that result. AcceptButton and CancelButton send Enter and Escape to them.
        /// </summary>
        internal FolderEdit()
        {
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.BackColor = Color.White;
            this.ClientSize = new System.Drawing.Size(700, 460);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            Assembly local = Assembly.GetExecutingAssembly();
            this.Text = CyraVex.Resources.Text.GetLocal(local, "FolderProp");

            lblName = new Label() { Text = CyraVex.Resources.Text.GetLocal(local, "FolderName") };
            lblName.SetBounds(20, 12, 200, 16);
            this.Controls.Add(lblName);
            txtName = new ExpandTextBox() { Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right          };
            txtName.SetBounds(20,30,660,32);
            this.Controls.Add(txtName);

            lblType = new Label() { Text = CyraVex.Resources.Text.GetLocal(local, "FolderType") };
            lblType.SetBounds(20, 72, 200, 16);
            this.Controls.Add(lblType);
            cmbType = new ExpandComboBox() { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right  };
            // Entry 0 is the normal folder and entry 1 is the structure. Show maps Settings to
            // these positions and back by index, so the order of the two Add calls must not
            // change.
            cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(23, CyraVex.Resources.Text.GetLocal(local, "folderNormal"), CyraVex.Resources.Text.GetLocal(local, "folderNormalDesc")));
            cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(24, CyraVex.Resources.Text.GetLocal(local, "folderStructure"), CyraVex.Resources.Text.GetLocal(local, "folderStructureDesc")));
            cmbType.SetBounds(20, 90, 660, 32);
            this.Controls.Add(cmbType);
            
            lblDescription = new Label() { Text = CyraVex.Resources.Text.GetLocal(local, "FolderDesc") };
            lblDescription.SetBounds(20, 138, 200, 16);
            this.Controls.Add(lblDescription);

            // With Multiline and AcceptsReturn set, Enter adds a new line in the description
            // instead of firing the form's AcceptButton.
            txtDescription = new TextBox() { BorderStyle=BorderStyle.FixedSingle, Font=new Font("Courier", 10, FontStyle.Regular), Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right, Multiline=true};
            txtDescription.ScrollBars = ScrollBars.Both;
            txtDescription.AcceptsReturn = true;
            txtDescription.SetBounds(20,156,660,250);
            this.Controls.Add(txtDescription);

            btnOK = new Button() { Anchor=AnchorStyles.Bottom|AnchorStyles.Right, BackColor=System.Drawing.SystemColors.Control, Text=CyraVex.Resources.Text.GetLocal(local, "OK"), DialogResult=DialogResult.OK};
            // The buttons are anchored bottom-right, so they move with the form when it is
            // resized.
            btnOK.SetBounds(480, 418, 100, 32);
            this.Controls.Add(btnOK);
            btnCancel = new Button() { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, BackColor = System.Drawing.SystemColors.Control, Text = CyraVex.Resources.Text.GetLocal(local, "Cancel"), DialogResult = DialogResult.Cancel };
            btnCancel.SetBounds(580, 418, 100, 32);
            this.Controls.Add(btnCancel);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// The field must not be null, because its ToString and Settings are read before the dialog
        /// opens.
        /// </summary>
        internal DialogResult Show(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document, ExternalField field)
        {
            txtName.Text = field.ToString();
            // Settings equal to 2 alone means a normal folder. Any other value selects the
            // structure entry.
            cmbType.InitSingleSelection(field.Settings == (int)ExternalField.FieldSettings.FIELD ? 0 : 1);
            // desc keeps the description as loaded, so the check after the dialog compares against
            // the value from before any edit.
            string desc = txtDescription.Text = field.Specification;
            var result = ShowDialog();
            // A field with Settings 14 shows the structure entry. If that entry is kept, settings
            // is 2|12 = 14, and with the name and description also unchanged the dialog returns
            // Cancel. A field with Settings 6 also shows the structure entry, but it saves 14,
            // which counts as a change.
            if (result == DialogResult.OK)
            {
                // Bit 2 marks the field as a folder. The structure type adds bits 4 and 8 (12),
                // and bit 8 is what the find list checks to draw the structure icon.
                int settings = 2 | (cmbType.SelectedIndex ==0 ? 0 : 12);
                // The field is written only when something changed. If OK is pressed with no
                // change, Cancel is returned, so callers can skip marking the document as
                // modified.
                if (field.Name!=txtName.Text || desc != txtDescription.Text || field.Settings != settings)
                {
                    // All three values are written together, even when only one of them differs.
                    field.Name = txtName.Text;
                    field.Settings = settings;
                    field.Specification = txtDescription.Text;
                }
                else
                    result = DialogResult.Cancel;
            }
            return result;
        }
    }
}
