/*
 * Dialog for creating or editing a named macro of an external data space, holding its name, a
 * value text and a reference column picked from fixed type entries and the data space's fields.
 * The name-based ShowMacro looks the macro up, creates one if missing and unlocks the name box,
 * then calls the macro-based ShowMacro. That overload fills the drop-down, preselects the current
 * reference and shows the dialog modally. On OK, OnFormClosing validates and copies the edits into
 * the macro, adding it to the collection when new, and a failed check keeps the dialog open; the
 * call returns the macro on OK and null otherwise.
 */
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.ExternalDataSpace
{
    class MacroEdit : Form
    {
        /// <summary>
        /// Set by ShowMacro for the duration of the dialog; ValidateMacro and AcceptMacro read it
        /// while the form closes.
        /// </summary>
        ExternalMacroCollection collection;
        ExternalMacro macro;
        /// <summary>
        /// Set only by the name-based ShowMacro when no macro of that name exists; nothing in this
        /// class clears it.
        /// </summary>
        bool addMacro;

        Label lblMacroName;
        ExpandTextBox txtMacroName;
        Label lblReferenceColumn;
        ExpandComboBox cmbReferenceColumn;
        Label lblValue;
        TextBox txtValue;
        Button btnOK, btnCancel;

        internal MacroEdit()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            MaximizeBox = false;
            MinimizeBox = false;
            // Lets OnKeyDown see Escape before the focused control does.
            KeyPreview = true;
            MinimumSize = new Size(500, 310);
            ClientSize = new Size(485, 384);
            Text = Resources.Text.GetLocal(assembly, "macroTitle");

            SuspendLayout();

            lblMacroName = new Label()
            {
                AutoSize = true,
                Text = Resources.Text.GetLocal(assembly, "macroName")
            };
            lblMacroName.SetBounds(16, 14, 40, 13);

            // Read-only by default, so editing an existing macro keeps its name; only the
            // name-based ShowMacro makes it editable.
            txtMacroName = new ExpandTextBox() { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, ReadOnly = true };
            txtMacroName.SetBounds(17, 30, 448, 36);

            lblReferenceColumn = new Label()
            {
                AutoSize = true,
                Text = Resources.Text.GetLocal(assembly, "MarcoEval")
            };
            lblReferenceColumn.SetBounds(16, 84, 40, 13);

            cmbReferenceColumn = new ExpandComboBox();
            cmbReferenceColumn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbReferenceColumn.SetBounds(17, 100, 448, 36);
            // Fixed entries with Ids -1, -2, -3 and 0 come before the field list; ShowMacro
            // matches their Ids against macro.ReferenceColumn just like the field entries added
            // later.
            cmbReferenceColumn.Items.Add(new ComboCalcItem(-1, 0, Resources.Text.GetLocal(assembly, "macroValueString"), Resources.Text.GetLocal(assembly, "macroDescString"), Brushes.DimGray));
            cmbReferenceColumn.Items.Add(new ComboCalcItem(-2, 7, Resources.Text.GetLocal(assembly, "macroValueDouble"), Resources.Text.GetLocal(assembly, "macroDescDouble"), Brushes.DimGray));
            cmbReferenceColumn.Items.Add(new ComboCalcItem(-3, 8, Resources.Text.GetLocal(assembly, "macroValueDate"), Resources.Text.GetLocal(assembly, "macroDescDate"), Brushes.DimGray));
            cmbReferenceColumn.Items.Add(new ComboCalcItem(0, 6, Resources.Text.GetLocal(assembly, "macroValue"), Resources.Text.GetLocal(assembly, "macroDesc"), Brushes.DimGray));

            lblValue = new Label()
            {
                AutoSize = true,
                Text = Resources.Text.GetLocal(assembly, "macroDef")
            };
            lblValue.SetBounds(16, 154, 445, 16);

            txtValue = new TextBox()
            {
                Multiline = true,
                Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left) | AnchorStyles.Right
            };
            txtValue.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtValue.SetBounds(17, 170, 448, 155);

            btnOK = new Button()
            {
                DialogResult = DialogResult.OK,
                Text = Resources.Text.GetLocal(assembly, "OK"),
                Anchor = (AnchorStyles.Bottom | AnchorStyles.Right)
            };
            btnOK.SetBounds(272, 341, 94, 30);

            btnCancel = new Button()
            {
                DialogResult = DialogResult.Cancel,
                Text = Resources.Text.GetLocal(assembly, "Cancel"),
                Anchor = (AnchorStyles.Bottom | AnchorStyles.Right)
            };
            btnCancel.SetBounds(372, 341, 94, 30);

            //MacroEdit
            Controls.AddRange(new Control[] { lblMacroName, txtMacroName, lblReferenceColumn, cmbReferenceColumn, lblValue, txtValue, btnOK, btnCancel });

            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Copies the edits into the macro. ReferenceColumn keeps its old value when nothing is
        /// selected, and a new macro joins the collection only here, so cancelling a creation
        /// leaves the collection untouched.
        /// </summary>
        private void AcceptMacro()
        {
            macro.Name = txtMacroName.Text;
            macro.Value = txtValue.Text;

            if (cmbReferenceColumn.SelectedItem != null)
            {
                macro.ReferenceColumn = (cmbReferenceColumn.SelectedItem as ComboCalcItem).Id;
            }

            if (addMacro)
                collection.Add(macro);
        }

        /// <summary>
        /// Always passes when the name box is read-only, since the name of an existing macro cannot
        /// change. Otherwise it rejects an empty name and a name used by another macro; the edited
        /// macro is skipped by reference, so it may keep its own name. If both apply, the duplicate
        /// message wins because it is assigned last.
        /// </summary>
        private bool ValidateMacro()
        {
            if (txtMacroName.ReadOnly)
                return true;

            string error = null;
            string name = txtMacroName.Text;

            if (string.IsNullOrEmpty(name))
            {
                error = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "MacroNull");
            }
            ExternalMacro macroFind = null;
            foreach (ExternalMacro macro in collection)
            {
                if (macro.Name == name && macro != this.macro)
                {
                    macroFind = macro;
                }
            }
            if (macroFind != null)
            {
                error = Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "MacroDbl");
            }

            if (error != null)
            {
                MessageBox.Show(Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "ProcesCanceled") + "\n" + error, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks a nested field tree depth first and adds every field that has no formula, labelled
        /// with the measure space name and coloured green or red by IsValid. Fields with a formula
        /// are not listed, but their child fields are still visited.
        /// </summary>
        void RecursiveFieldsAdd(string measureName, ExternalFieldCollection fields, List<ComboCalcItem> list)
        {
            foreach (ExternalField field in fields)
            {
                if (string.IsNullOrEmpty(field.Formula))
                {
                    list.Add(new ComboCalcItem(field.Id, (int)field.Type, field.ToString(), measureName, field.IsValid ? Brushes.ForestGreen : Brushes.Red));
                }
                if (field.Fields != null)
                {
                    RecursiveFieldsAdd(measureName, field.Fields, list);
                }
            }
        }

        /// <summary>
        /// Orders by display text, then by measure space name, so equal field names from different
        /// spaces keep a stable order.
        /// </summary>
        int fieldCompare(ComboCalcItem a, ComboCalcItem b)
        {
            int compare = string.Compare(a.ToString(), b.ToString());
            if (compare == 0)
                compare = string.Compare(a.Description, b.Description);

            return compare;
        }

        /// <summary>
        /// txtValue takes the macro's value only while it is empty, so a value passed to the
        /// name-based overload survives. Field entries are sorted and appended after the fixed
        /// ones. If no item's Id matches ReferenceColumn, index 0, the first fixed entry, is
        /// preselected. Any result other than OK returns null, though this.macro stays assigned.
        /// </summary>
        internal ExternalMacro ShowMacro(ExternalMacroCollection collection, ExternalMacro macro)
        {
            this.collection = collection;
            this.macro = macro;
            txtMacroName.Text = macro.Name;
            if (string.IsNullOrEmpty(txtValue.Text))
            {
                txtValue.Text = macro.Value;
            }

            CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace dataspace = collection.Parent;
            if (dataspace != null)
            {
                List<ComboCalcItem> list = new List<ComboCalcItem>();
                foreach (ExternalMeasureSpace space in dataspace.Spaces)
                {
                    RecursiveFieldsAdd(space.Name, space.Fields, list);
                }

                list.Sort(fieldCompare);

                foreach (ComboCalcItem field in list)
                {
                    cmbReferenceColumn.Items.Add(field);
                }
            }
            int indexSelected = 0;
            for (int i = 0; i < cmbReferenceColumn.Items.Count; i++)
            {
                ComboCalcItem item = cmbReferenceColumn.Items[i] as ComboCalcItem;
                if (item != null && item.Id == macro.ReferenceColumn)
                {
                    indexSelected = i;
                    break;
                }
            }
            cmbReferenceColumn.InitSingleSelection(indexSelected);
            if (ShowDialog() != DialogResult.OK)
            {
                macro = null;
            }
            // OnFormClosing has already used the collection by the time ShowDialog returns, so the
            // reference can be dropped.
            this.collection = null;
            return macro;
        }

        /// <summary>
        /// Reuses the existing macro of that name if there is one, else starts a new one that
        /// AcceptMacro will add; macroValue, when given, is kept in the editor instead of the
        /// stored value.
        /// </summary>
        internal ExternalMacro ShowMacro(ExternalMacroCollection collection, string editedMacro, string macroValue)
        {
            ExternalMacro macro = collection.FindMacro(editedMacro);
            if (macro == null)
            {
                macro = new ExternalMacro() { Name = editedMacro };
                addMacro = true;
            }
            txtMacroName.ReadOnly = false;
            if (macroValue != null)
            {
                txtValue.Text = macroValue;
            }
            return ShowMacro(collection, macro);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // With a name already filled in, focus goes straight to the value box.
            if (txtMacroName.Text.Length > 0)
                txtValue.Focus();
        }

        /// <summary>
        /// Only an OK close is validated; cancelling or pressing Escape closes without touching the
        /// macro or the collection.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                if (ValidateMacro())
                {
                    AcceptMacro();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // No CancelButton is assigned on this form, so Escape is handled here and closes it
            // without the OK result that would trigger validation.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            base.OnKeyDown(e);
        }
    }
}
