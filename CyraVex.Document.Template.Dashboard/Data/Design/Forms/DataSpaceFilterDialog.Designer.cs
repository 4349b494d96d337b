namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms {
	partial class DataSpaceFilterDialog {
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.pLayout = new System.Windows.Forms.Panel();
			this.cbType = new System.Windows.Forms.CheckBox();
			this.lLine = new System.Windows.Forms.Label();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.cSelection = new global::CyraVex.Document.Template.Dashboard.Data.Design.Forms.DataSpaceFilterControl();
			this.pLayout.SuspendLayout();
			this.SuspendLayout();
			//
			// pLayout
			//
			this.pLayout.BackColor = System.Drawing.SystemColors.Control;
			this.pLayout.Controls.Add(this.cbType);
			this.pLayout.Controls.Add(this.lLine);
			this.pLayout.Controls.Add(this.bOk);
			this.pLayout.Controls.Add(this.bCancel);
			this.pLayout.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pLayout.Location = new System.Drawing.Point(0, 328);
			this.pLayout.Name = "pLayout";
			this.pLayout.Size = new System.Drawing.Size(534, 36);
			this.pLayout.TabIndex = 1;
			//
			// cbType
			//
			this.cbType.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbType.Location = new System.Drawing.Point(12, 7);
			this.cbType.Name = "cbType";
			this.cbType.Size = new System.Drawing.Size(23, 23);
			this.cbType.TabIndex = 3;
			this.cbType.UseVisualStyleBackColor = true;
			this.cbType.CheckedChanged += new System.EventHandler(this.cbType_CheckedChanged);
			//
			// lLine
			//
			this.lLine.BackColor = System.Drawing.Color.Black;
			this.lLine.Dock = System.Windows.Forms.DockStyle.Top;
			this.lLine.Location = new System.Drawing.Point(0, 0);
			this.lLine.Name = "lLine";
			this.lLine.Size = new System.Drawing.Size(534, 1);
			this.lLine.TabIndex = 2;
			//
			// bOk
			//
			this.bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bOk.Location = new System.Drawing.Point(366, 6);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(75, 23);
			this.bOk.TabIndex = 1;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			this.bOk.Click += new System.EventHandler(this.bOk_Click);
			//
			// bCancel
			//
			this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(447, 6);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 0;
			this.bCancel.Text = "Anuluj";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			//
			// cSelection
			//
			this.cSelection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cSelection.IndexSelect = false;
			this.cSelection.Location = new System.Drawing.Point(0, 0);
			this.cSelection.MultiSelect = true;
			this.cSelection.Name = "cSelection";
			this.cSelection.Size = new System.Drawing.Size(534, 328);
			this.cSelection.TabIndex = 0;
			//
			// DataSpaceFilterDialog
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(534, 364);
			this.Controls.Add(this.cSelection);
			this.Controls.Add(this.pLayout);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(550, 400);
			this.Name = "DataSpaceFilterDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "DataSpaceFilterDialog";
			this.pLayout.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private CyraVex.Document.Template.Dashboard.Data.Design.Forms.DataSpaceFilterControl cSelection;
		private System.Windows.Forms.Panel pLayout;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Label lLine;
		private System.Windows.Forms.CheckBox cbType;
	}
}
