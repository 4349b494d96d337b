/*
 * A dialog that lists a data space's loaded measures as a checked list, where a checked item is a
 * visible measure. The constructor fills the list from the caller's hidden names. The ItemCheck
 * handler refuses to uncheck the last checked item. After the dialog closes, the caller reads
 * HiddenMeasureSpaces, which is rebuilt from the current check states on every read. Each entry is
 * a MeasureItem that pairs a measure name with its display text.
 */
using CyraVex.DataEngine;
using CyraVex.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.Cube.Dialogs
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    /// <summary>
    /// Checked items are visible measures. Callers read the unchecked ones back through
    /// HiddenMeasureSpaces.
    /// </summary>
    public class HiddenMeasureSpacesForm : Form, ILocalizable
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSelectVisibleMeasureSpaces;
        /// <summary>
        /// CheckOnClick is set in InitializeComponent, so a single click toggles an item and raises
        /// ItemCheck.
        /// </summary>
        private System.Windows.Forms.CheckedListBox clbVisibleMeasureSpaces;

        /// <summary>
        /// InitializeComponent must create the list before UpdateSelection fills it. dataSpace is
        /// dereferenced without a check, while hiddenMeasureSpaces may be null.
        /// </summary>
        public HiddenMeasureSpacesForm(DataSpace dataSpace, List<string> hiddenMeasureSpaces)
        {
            InitializeComponent();
            this.UpdateSelection(dataSpace, hiddenMeasureSpaces);

            Localize();
        }

        #region ILocalizable Members

        /// <summary>
        /// OK and Cancel come from Text.Get without an assembly argument, unlike the form-specific
        /// keys above that use this assembly.
        /// </summary>
        public void Localize()
        {
            this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "HiddenMeasureSpacesForm.MeasureSpaces");
            this.lblSelectVisibleMeasureSpaces.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "HiddenMeasureSpacesForm.SelectVisibleMeasureSpaces") + ":";
            this.btnOk.Text = CyraVex.Resources.Text.Get("Ok");
            this.btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
        }

        #endregion
        
        /// <summary>
        /// Keys of unchecked items in list order, or an empty list when all are checked. Keys are
        /// measure names, matching what UpdateSelection compares against.
        /// </summary>
        public List<string> HiddenMeasureSpaces
        {
            // Example: with items Cost, Price and Qty and only Price checked, the result is [Cost,
            // Qty].
            get
            {
                List<string> hidden = new List<string>();
                for (int i = 0; i < this.clbVisibleMeasureSpaces.Items.Count; i++)
                {
                    if (!this.clbVisibleMeasureSpaces.CheckedIndices.Contains(i))
                    {
                        // The as-cast skips any item that is not a MeasureItem; UpdateSelection
                        // adds only MeasureItems.
                        MeasureItem item = this.clbVisibleMeasureSpaces.Items[i] as MeasureItem;
                        if (item != null)
                        {
                            hidden.Add(item.Key);
                        }
                    }
                }
                return hidden;
            }
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so CheckedIndices still shows the old state. A
        /// count of 1 while unchecking means this is the last checked item.
        /// </summary>
        private void clbVisibleMeasureSpaces_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // keep at least one measure visible
            if (e.NewValue == CheckState.Unchecked && this.clbVisibleMeasureSpaces.CheckedIndices.Count == 1)
            {
                // Restoring the current value cancels the uncheck. The rule only blocks
                // unchecking, so a list loaded with every measure hidden still opens with none
                // checked.
                e.NewValue = e.CurrentValue;
            }
        }

        /// <summary>
        /// Lists only the first LoadedMeasures entries. A null hidden list makes every measure
        /// visible. Matching is by Name.
        /// </summary>
        private void UpdateSelection(DataSpace dataSpace, List<string> hiddenMeasureSpaces)
        {
            // Example: with LoadedMeasures 3 and a hidden list of [Cost, Gone], Cost is unchecked
            // and the other two are checked. Gone is not listed, so it drops out of the list that
            // HiddenMeasureSpaces returns later.
            for (int i = 0; i < dataSpace.LoadedMeasures; i++)
            {
                MeasureSpace ms = dataSpace.Measures[i];
                bool visible = hiddenMeasureSpaces == null || !hiddenMeasureSpaces.Contains(ms.Name);
                // Displayed by Text, keyed by Name, so two measures with the same Text remain
                // distinct in the result.
                this.clbVisibleMeasureSpaces.Items.Add(new MeasureItem(ms.Name, ms.Text), visible);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// btnOk's DialogResult closes a modally shown form with OK. CancelButton maps Escape to
        /// btnCancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSelectVisibleMeasureSpaces = new System.Windows.Forms.Label();
            this.clbVisibleMeasureSpaces = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(237, 428);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(318, 428);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblSelectVisibleMeasureSpaces
            // 
            this.lblSelectVisibleMeasureSpaces.AutoSize = true;
            this.lblSelectVisibleMeasureSpaces.Location = new System.Drawing.Point(13, 13);
            this.lblSelectVisibleMeasureSpaces.Name = "lblSelectVisibleMeasureSpaces";
            this.lblSelectVisibleMeasureSpaces.Size = new System.Drawing.Size(152, 13);
            this.lblSelectVisibleMeasureSpaces.TabIndex = 2;
            this.lblSelectVisibleMeasureSpaces.Text = "Select visible measure spaces:";
            // 
            // clbVisibleMeasureSpaces
            // 
            this.clbVisibleMeasureSpaces.CheckOnClick = true;
            this.clbVisibleMeasureSpaces.FormattingEnabled = true;
            this.clbVisibleMeasureSpaces.Location = new System.Drawing.Point(16, 29);
            this.clbVisibleMeasureSpaces.Name = "clbVisibleMeasureSpaces";
            this.clbVisibleMeasureSpaces.Size = new System.Drawing.Size(377, 379);
            this.clbVisibleMeasureSpaces.TabIndex = 3;
            this.clbVisibleMeasureSpaces.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbVisibleMeasureSpaces_ItemCheck);
            // 
            // HiddenMeasureSpacesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(409, 464);
            this.Controls.Add(this.clbVisibleMeasureSpaces);
            this.Controls.Add(this.lblSelectVisibleMeasureSpaces);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HiddenMeasureSpacesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HiddenMeasureSpacesForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// ToString supplies the display text, and Key carries the name used in the hidden list.
        /// </summary>
        private class MeasureItem
        {
            /// <summary>
            /// Read by HiddenMeasureSpaces to build the result.
            /// </summary>
            internal string Key;
            private string text;

            internal MeasureItem(string key, string text)
            {
                this.Key = key;
                this.text = text;
            }

            /// <summary>
            /// The list box shows each item through ToString, because no DisplayMember is set.
            /// </summary>
            public override string ToString()
            {
                return this.text;
            }
        }
	}
}
