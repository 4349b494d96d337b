/*
 * A dialog that sets one position for a whole list of subtotals. The constructor reads each
 * subtotal's Position and preselects that name in the combo box only if all of them agree. When
 * the form closes with OK, the combo text is read back. If it differs from the starting value, it
 * is parsed into PositionEnum and written to every subtotal. Closing any other way leaves the
 * subtotals untouched.
 */
#region Using directives

using System;
using System.Windows.Forms;

using CyraVex.Document.Template.DataSpace;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using CyraVex.Types.Attribute;

#endregion

namespace CyraVex.Designer.RDLReport
{
	public class SubtotalProperties: System.Windows.Forms.Form
	{
		private string position;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cbSubtotalPosition;
		private System.Windows.Forms.Label lblSubtotalPosition;
		private string oldPosition;
		private System.Collections.Generic.List<Subtotal> subtotals;

		/// <summary>
		/// Builds no controls and loads no data, so every field stays null.
		/// </summary>
		public SubtotalProperties()
		{
		}

		public SubtotalProperties(System.Collections.Generic.List<Subtotal> subtotals)
		{
			InitializeComponent();
			LoadTextResources();
			this.subtotals = subtotals;
			// Reading subtotals[0] means the list must hold at least one item, or this line
			// throws.
			position = subtotals[0].Position.ToString();

			foreach (Subtotal subtotal in subtotals)
			{
				if (subtotal.Position.ToString() != position)
				{
					// An empty string marks mixed positions; for example, A, A, B gives "". No
					// enum name equals "", so LoadData then selects nothing.
					position = "";
					break;
				}
			}

			// The starting value lets PropagateSubtotals skip writing when the user kept the same
			// choice.
			oldPosition = position;
			LoadData();
		}

		private void LoadData()
		{
			foreach (string name in Enum.GetNames(typeof(PositionEnum)))
			{
				int index = cbSubtotalPosition.Items.Add(name);
				if (position == name)
				{
					cbSubtotalPosition.SelectedIndex = index;
				}
			}
		}

		private void LoadTextResources()
		{
			btnOK.Text = CyraVex.Resources.Text.Get("OK");
			btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");

			lblSubtotalPosition.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.SubtotalProperties.SubtotalPosition") + ":";

			Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.SubtotalProperties");
		}

		private void PropagateSubtotals()
		{
			// If the positions were mixed and the user picked nothing, both values are "", so
			// Enum.Parse is never reached with an empty string.
			if (oldPosition != position)
			{
				PositionEnum positionEnum = (PositionEnum)Enum.Parse(typeof(PositionEnum), position);

				foreach (Subtotal subtotal in subtotals)
				{
					subtotal.Position = positionEnum;
				}
			}
		}

		private void SaveData()
		{
			// The DropDownList style means this text is either one of the enum names or empty.
			position = cbSubtotalPosition.Text;
		}

		private void SubtotalProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			// FormClosing fires on every close, so only OK is saved. SaveData must run first
			// because it sets the position that PropagateSubtotals compares.
			if (DialogResult == DialogResult.OK)
			{
				SaveData();
				PropagateSubtotals();
			}
		}

		#region Form Designer Stuff

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cbSubtotalPosition = new System.Windows.Forms.ComboBox();
			this.lblSubtotalPosition = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(156, 83);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 83);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// cbSubtotalPosition
			// 
			this.cbSubtotalPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cbSubtotalPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSubtotalPosition.FormattingEnabled = true;
			this.cbSubtotalPosition.Location = new System.Drawing.Point(156, 15);
			this.cbSubtotalPosition.MinimumSize = new System.Drawing.Size(156, 0);
			this.cbSubtotalPosition.Name = "cbSubtotalPosition";
			this.cbSubtotalPosition.Size = new System.Drawing.Size(156, 21);
			this.cbSubtotalPosition.TabIndex = 1;
			// 
			// lblSubtotalPosition
			// 
			this.lblSubtotalPosition.AutoSize = true;
			this.lblSubtotalPosition.Location = new System.Drawing.Point(12, 18);
			this.lblSubtotalPosition.Name = "lblSubtotalPosition";
			this.lblSubtotalPosition.Size = new System.Drawing.Size(88, 13);
			this.lblSubtotalPosition.TabIndex = 0;
			this.lblSubtotalPosition.Text = "Subtotal position:";
			// 
			// SubtotalProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(328, 116);
			this.Controls.Add(this.cbSubtotalPosition);
			this.Controls.Add(this.lblSubtotalPosition);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(296, 150);
			this.Name = "SubtotalProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Subtotal properties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SubtotalProperties_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
