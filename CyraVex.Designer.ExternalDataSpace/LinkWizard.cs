/*
 * A modal dialog for editing the field links between the slave and master measures of an
 * ExternalReference. Show turns each existing pair into a row of two combos, adds one blank row,
 * shows the form, and on OK rebuilds LinkPair from the rows. When the user picks a field in a row,
 * ctrl_IsChanged tries to fill the row's other side with a matching field. It then clears any
 * choice already used in another row, or else appends a blank row. The smartSelection flag stays
 * off while Show preloads the stored pairs, and OnLayout stacks the rows and resizes the form to
 * fit.
 */
using System;
using System.Windows.Forms;
using CyraVex.Document.Template.ExternalDataSpace;
using System.Collections.Generic;
using System.Reflection;
using CyraVex.Designer.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace {
	internal class LinkWizard : Form {
		/// <summary>
		/// A flag set; Default equals AddRows, so the parameterless constructor shows the add-rows
		/// checkbox.
		/// </summary>
		public enum ShowOptions {
			None = 0,
			AddRows = 1,
			Default = 1
		}
		/// <summary>
		/// Holds the reference being edited only while Show runs; it is null before and after.
		/// </summary>
		private ExternalReference reference;
		/// <summary>
		/// Rows in display order; OnLayout places each row by its index in this list.
		/// </summary>
		private List<ReferenceControl> refCtrl = new List<ReferenceControl>();
		private bool smartSelection;
		public LinkWizard()
			: this(ShowOptions.AddRows) {
		}
		public LinkWizard(ShowOptions showOptions)
		{
			InitializeComponent();
			Localize();
			lblBack.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "linkSpaces.png");
			chxAddRows.Visible = (showOptions & ShowOptions.AddRows) != 0;
		}
		public void Localize() {
			Assembly a = Assembly.GetExecutingAssembly();
			Text = Resources.Text.GetLocal(a, "linkWizard");
			lblText.Text = Resources.Text.GetLocal(a, "linkDesc");
			btnOK.Text = Resources.Text.GetLocal(a, "OK");
			btnCancel.Text = Resources.Text.GetLocal(a, "Cancel");
			chxAddRows.Text = Resources.Text.GetLocal(a, "AddLinkedRows");
		}
		/// <summary>
		/// Reuses the first row whose two combos are both empty, so repeated calls do not pile up
		/// blank rows.
		/// </summary>
		private ReferenceControl AddReference() {
			foreach (ReferenceControl ctrl in refCtrl) {
				if (ctrl.Slave.SelectedItem == null && ctrl.Master.SelectedItem == null) {
					return ctrl;
				}
			}
			ReferenceControl ret = new ReferenceControl(reference);
			ret.IsChanged += ctrl_IsChanged;
			refCtrl.Add(ret);
			Controls.Add(ret);
			return ret;
		}
		internal DialogResult Show(ExternalReference reference) {
			smartSelection = false;
			this.reference = reference;
			chxAddRows.Checked = reference.AddRows;
			// Keys are slave field ids and values are master field ids; an int can be assigned as
			// SelectedItem because ComboLinkItem.Equals compares against the field Id.
			foreach (KeyValuePair<int, int> pair in reference.LinkPair) {
				ReferenceControl ctrl = AddReference();
				ctrl.Slave.SelectedItem = pair.Key;
				ctrl.Master.SelectedItem = pair.Value;
			}
			// Enabled only after the stored pairs are loaded, so ctrl_IsChanged does no matching
			// or duplicate checks for them.
			smartSelection = true;
			AddReference();
			lblSlave.Text = reference.SlaveMeasure.Name;
			lblMaster.Text = reference.MasterMeasure.Name;
			DialogResult res = ShowDialog();
			if (res == DialogResult.OK) {
				reference.AddRows = chxAddRows.Checked;
				// LinkPair is rebuilt from scratch, and rows with both sides empty are dropped. A
				// side left empty is stored as -1, so slave field 5 with no master becomes the
				// pair (5, -1).
				reference.LinkPair.Clear();
				foreach (ReferenceControl ctrl in refCtrl) {
					if (ctrl.Slave.SelectedItem != null || ctrl.Master.SelectedItem != null) {
						ReferenceControl.ComboLinkItem item = ctrl.Slave.SelectedItem as ReferenceControl.ComboLinkItem;
						int slaveId = item != null ? item.Item.Id : -1;
						item = ctrl.Master.SelectedItem as ReferenceControl.ComboLinkItem;
						int masterId = item != null ? item.Item.Id : -1;
						reference.LinkPair.Add(slaveId, masterId);
					}
				}
			}
			refCtrl.Clear();
			reference = null;
			return res;
		}
		/// <summary>
		/// Depth-first search for the first field whose positive ConvertToDimension equals
		/// toFind's. An item is tested before its children, and a non-matching item's subtree is
		/// searched before its next sibling. Returns null when toFind is not a dimension (value 0
		/// or less) or nothing matches.
		/// </summary>
		private ExternalField FindBestDimensionLink(ExternalFieldCollection list, ExternalField toFind) {
			ExternalField ret = null;
			if (toFind.ConvertToDimension > 0 && list != null) {
				foreach (ExternalField item in list) {
					if (toFind.ConvertToDimension == item.ConvertToDimension) {
						ret = item;
					} else {
						ret = FindBestDimensionLink(item.Fields, toFind);
					}
					if (ret != null) {
						break;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Same depth-first walk, matching a non-empty ColumnName.
		/// </summary>
		private ExternalField FindBestColumnLink(ExternalFieldCollection list, ExternalField toFind) {
			ExternalField ret = null;
			if (list != null) {
				foreach (ExternalField item in list) {
					if (!String.IsNullOrEmpty(toFind.ColumnName) && toFind.ColumnName == item.ColumnName) {
						ret = item;
					} else {
						ret = FindBestColumnLink(item.Fields, toFind);
					}
					if (ret != null) {
						break;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Same depth-first walk, matching a non-empty Name.
		/// </summary>
		private ExternalField FindBestNameLink(ExternalFieldCollection list, ExternalField toFind) {
			ExternalField ret = null;
			if (!String.IsNullOrEmpty(toFind.Name) && list != null) {
				foreach (ExternalField item in list) {
					if (toFind.Name == item.Name) {
						ret = item;
					} else {
						ret = FindBestNameLink(item.Fields, toFind);
					}
					if (ret != null) {
						break;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// A column-name match takes precedence over a name match.
		/// </summary>
		private ExternalField FindLink(ExternalFieldCollection list, ExternalField toFind) {
			ExternalField ret = FindBestColumnLink(list, toFind);
			if (ret == null) {
				ret = FindBestNameLink(list, toFind);
			}
			return ret;
		}
		/// <summary>
		/// Clears the side of ctrl whose field is already chosen in another row. Returns a bit
		/// mask: 1 for a master duplicate and 2 for a slave duplicate, so both together give 3.
		/// </summary>
		private int CheckMasterSlave(ReferenceControl ctrl) {
			int res = 0;
			foreach (ReferenceControl item in refCtrl) {
				if (ctrl != item) {
					ReferenceControl.ComboLinkItem a = item.Master.SelectedItem as ReferenceControl.ComboLinkItem;
					ReferenceControl.ComboLinkItem b = ctrl.Master.SelectedItem as ReferenceControl.ComboLinkItem;
					if (a != null && b != null && a.Item == b.Item) {
						ctrl.Master.SelectedItem = null;
						res |= 1;
					}
					a = item.Slave.SelectedItem as ReferenceControl.ComboLinkItem;
					b = ctrl.Slave.SelectedItem as ReferenceControl.ComboLinkItem;
					if (a != null && b != null && a.Item == b.Item) {
						ctrl.Slave.SelectedItem = null;
						res |= 2;
					}
				}
			}
			return res;
		}
		private void ctrl_IsChanged(ReferenceControl ctrl) {
			if (ctrl != null && smartSelection) {
				ReferenceControl.ComboLinkItem a = (ctrl.Slave.SelectedItem != null ? ctrl.Slave.SelectedItem : ctrl.Master.SelectedItem) as ReferenceControl.ComboLinkItem;
				ReferenceControl.ComboLinkItem b = (ctrl.Master.SelectedItem == null ? ctrl.Master.SelectedItem : ctrl.Slave.SelectedItem) as ReferenceControl.ComboLinkItem;
				ExternalField item = a == null ? null : a.Item;
				ExternalField listItem = b == null ? null : b.Item;
				// Runs only when one side has a pick and the other is still open. listItem is null
				// here, so the master fields are searched when the master combo is empty and the
				// slave fields otherwise. A dimension match is tried before the column and name
				// matches.
				if (listItem == null && item != null) {
					ExternalFieldCollection list = listItem == ctrl.Master.SelectedItem ? reference.MasterMeasure.Fields : reference.SlaveMeasure.Fields;
					listItem = FindBestDimensionLink(list, item);
					if (listItem == null) {
						listItem = FindLink(list, item);
					}
					if (listItem != null) {
						if (ctrl.Master.SelectedItem == null) {
							ctrl.Master.SelectedItem = listItem.Id;
						} else {
							ctrl.Slave.SelectedItem = listItem.Id;
						}
					}
				}
				// A duplicate shows a notice and adds no row. Otherwise AddReference makes sure
				// one blank row exists.
				if (CheckMasterSlave(ctrl) > 0) {
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dupInfo"), CyraVex.Resources.Text.Get("Information"),
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				} else {
					AddReference();
				}
			}
		}
		/// <summary>
		/// Rows are 37 high, starting at y 172 below the column captions. The client height leaves
		/// two extra row heights for the buttons: with 3 rows, rows sit at 172, 209 and 246, and
		/// the height is 152 + 5 × 37 = 337.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent) {
			for (int i = 0; i < refCtrl.Count; i++) {
				refCtrl[i].SetBounds(0, 172 + i * 37, ClientSize.Width, 37);
			}
			ClientSize = new System.Drawing.Size(ClientSize.Width, 152 + (refCtrl.Count + 2) * 37);
			base.OnLayout(levent);
		}
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			if (refCtrl != null) {
				refCtrl.Clear();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The header image and text fill the top 138 pixels. The column captions at y 139 line up
		/// with the two halves of each row that OnLayout places below them.
		/// </summary>
		private void InitializeComponent() {
			this.lblBack = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.lblSlave = new System.Windows.Forms.Label();
			this.lblMaster = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chxAddRows = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblBack
			// 
			this.lblBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblBack.BackColor = System.Drawing.SystemColors.Window;
			this.lblBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblBack.Location = new System.Drawing.Point(0, 0);
			this.lblBack.Name = "lblBack";
			this.lblBack.Size = new System.Drawing.Size(596, 138);
			this.lblBack.TabIndex = 0;
			// 
			// lblText
			// 
			this.lblText.BackColor = System.Drawing.SystemColors.Window;
			this.lblText.Location = new System.Drawing.Point(140, 0);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(444, 129);
			this.lblText.TabIndex = 1;
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSlave
			// 
			this.lblSlave.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSlave.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSlave.Location = new System.Drawing.Point(1, 139);
			this.lblSlave.Name = "lblSlave";
			this.lblSlave.Size = new System.Drawing.Size(295, 32);
			this.lblSlave.TabIndex = 2;
			this.lblSlave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblMaster
			// 
			this.lblMaster.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMaster.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblMaster.Location = new System.Drawing.Point(298, 139);
			this.lblMaster.Name = "lblMaster";
			this.lblMaster.Size = new System.Drawing.Size(295, 32);
			this.lblMaster.TabIndex = 3;
			this.lblMaster.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(392, 462);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(92, 30);
			this.btnOK.TabIndex = 4;
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(490, 462);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(92, 30);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// chxAddRows
			// 
			this.chxAddRows.AutoSize = true;
			this.chxAddRows.BackColor = System.Drawing.SystemColors.Window;
			this.chxAddRows.Location = new System.Drawing.Point(142, 108);
			this.chxAddRows.Name = "chxAddRows";
			this.chxAddRows.Size = new System.Drawing.Size(70, 17);
			this.chxAddRows.TabIndex = 6;
			this.chxAddRows.Text = "Add rows";
			this.chxAddRows.UseVisualStyleBackColor = false;
			// 
			// LinkWizard
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(594, 503);
			this.Controls.Add(this.chxAddRows);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblMaster);
			this.Controls.Add(this.lblSlave);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblBack);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LinkWizard";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblBack;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Label lblSlave;
		private System.Windows.Forms.Label lblMaster;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox chxAddRows;
	}
}
