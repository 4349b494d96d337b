namespace CyraVex.Designer.RDLReport
{
	partial class StyleListEditor
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lbStyles = new System.Windows.Forms.ListBox();
			this.lblStyleName = new System.Windows.Forms.Label();
			this.tbStyleName = new System.Windows.Forms.TextBox();
			this.btnStyleEdit = new System.Windows.Forms.Button();
			this.btnAddStyle = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnCopyListToClipboard = new System.Windows.Forms.Button();
			this.btnPasteListFromClipboard = new System.Windows.Forms.Button();
			this.pbPreview = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(409, 429);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 10;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(490, 429);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// lbStyles
			// 
			this.lbStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbStyles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbStyles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbStyles.FormattingEnabled = true;
			this.lbStyles.ItemHeight = 26;
			this.lbStyles.Location = new System.Drawing.Point(91, 52);
			this.lbStyles.Name = "lbStyles";
			this.lbStyles.Size = new System.Drawing.Size(444, 186);
			this.lbStyles.TabIndex = 2;
			this.lbStyles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbStyles_DrawItem);
			this.lbStyles.SelectedIndexChanged += new System.EventHandler(this.lbStyles_SelectedIndexChanged);
			this.lbStyles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbStyles_MouseDoubleClick);
			// 
			// lblStyleName
			// 
			this.lblStyleName.AutoSize = true;
			this.lblStyleName.Location = new System.Drawing.Point(12, 15);
			this.lblStyleName.Name = "lblStyleName";
			this.lblStyleName.Size = new System.Drawing.Size(73, 13);
			this.lblStyleName.TabIndex = 0;
			this.lblStyleName.Text = "$Nazwa stylu:";
			// 
			// tbStyleName
			// 
			this.tbStyleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbStyleName.Location = new System.Drawing.Point(91, 12);
			this.tbStyleName.Name = "tbStyleName";
			this.tbStyleName.Size = new System.Drawing.Size(444, 20);
			this.tbStyleName.TabIndex = 1;
			this.tbStyleName.TextChanged += new System.EventHandler(this.tbStyleName_TextChanged);
			this.tbStyleName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbStyleName_KeyDown);
			// 
			// btnStyleEdit
			// 
			this.btnStyleEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStyleEdit.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.btnStyleEdit.Location = new System.Drawing.Point(541, 81);
			this.btnStyleEdit.Name = "btnStyleEdit";
			this.btnStyleEdit.Size = new System.Drawing.Size(23, 23);
			this.btnStyleEdit.TabIndex = 4;
			this.btnStyleEdit.UseVisualStyleBackColor = true;
			this.btnStyleEdit.Click += new System.EventHandler(this.btnStyleEdit_Click);
			// 
			// btnAddStyle
			// 
			this.btnAddStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddStyle.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
			this.btnAddStyle.Location = new System.Drawing.Point(541, 52);
			this.btnAddStyle.Name = "btnAddStyle";
			this.btnAddStyle.Size = new System.Drawing.Size(23, 23);
			this.btnAddStyle.TabIndex = 3;
			this.btnAddStyle.UseVisualStyleBackColor = true;
			this.btnAddStyle.Click += new System.EventHandler(this.btnAddStyle_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
			this.btnRemove.Location = new System.Drawing.Point(542, 168);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(23, 23);
			this.btnRemove.TabIndex = 7;
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMoveUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
			this.btnMoveUp.Location = new System.Drawing.Point(541, 110);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(23, 23);
			this.btnMoveUp.TabIndex = 5;
			this.btnMoveUp.UseVisualStyleBackColor = true;
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMoveDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
			this.btnMoveDown.Location = new System.Drawing.Point(542, 139);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(23, 23);
			this.btnMoveDown.TabIndex = 6;
			this.btnMoveDown.UseVisualStyleBackColor = true;
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnCopyListToClipboard
			// 
			this.btnCopyListToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCopyListToClipboard.Location = new System.Drawing.Point(12, 429);
			this.btnCopyListToClipboard.Name = "btnCopyListToClipboard";
			this.btnCopyListToClipboard.Size = new System.Drawing.Size(195, 23);
			this.btnCopyListToClipboard.TabIndex = 8;
			this.btnCopyListToClipboard.Text = "$Kopiuj listę do schowka";
			this.btnCopyListToClipboard.UseVisualStyleBackColor = true;
			this.btnCopyListToClipboard.Click += new System.EventHandler(this.btnCopyListToClipboard_Click);
			// 
			// btnPasteListFromClipboard
			// 
			this.btnPasteListFromClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPasteListFromClipboard.Location = new System.Drawing.Point(213, 429);
			this.btnPasteListFromClipboard.Name = "btnPasteListFromClipboard";
			this.btnPasteListFromClipboard.Size = new System.Drawing.Size(190, 23);
			this.btnPasteListFromClipboard.TabIndex = 9;
			this.btnPasteListFromClipboard.Text = "$Wklej listę ze schowka";
			this.btnPasteListFromClipboard.UseVisualStyleBackColor = true;
			this.btnPasteListFromClipboard.Click += new System.EventHandler(this.btnPasteListFromClipboard_Click);
			// 
			// pbPreview
			// 
			this.pbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pbPreview.Location = new System.Drawing.Point(91, 263);
			this.pbPreview.Name = "pbPreview";
			this.pbPreview.Size = new System.Drawing.Size(444, 144);
			this.pbPreview.TabIndex = 12;
			this.pbPreview.TabStop = false;
			this.pbPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pbPreview_Paint);
			this.pbPreview.Resize += new System.EventHandler(this.pbPreview_Resize);
			// 
			// StyleListEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(581, 462);
			this.Controls.Add(this.pbPreview);
			this.Controls.Add(this.btnPasteListFromClipboard);
			this.Controls.Add(this.btnCopyListToClipboard);
			this.Controls.Add(this.btnMoveDown);
			this.Controls.Add(this.btnMoveUp);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAddStyle);
			this.Controls.Add(this.btnStyleEdit);
			this.Controls.Add(this.tbStyleName);
			this.Controls.Add(this.lblStyleName);
			this.Controls.Add(this.lbStyles);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(597, 498);
			this.Name = "StyleListEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "$Edycja listy stylów";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HeaderProperties_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListBox lbStyles;
		private System.Windows.Forms.Label lblStyleName;
		private System.Windows.Forms.TextBox tbStyleName;
		private System.Windows.Forms.Button btnStyleEdit;
		private System.Windows.Forms.Button btnAddStyle;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnCopyListToClipboard;
		private System.Windows.Forms.Button btnPasteListFromClipboard;
		private System.Windows.Forms.PictureBox pbPreview;
	}
}
