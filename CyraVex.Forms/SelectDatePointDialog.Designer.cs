namespace CyraVex.Forms
{
	partial class SelectDatePointDialog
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
			this.components = new System.ComponentModel.Container();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblDatePoints = new System.Windows.Forms.Label();
			this.lblYear = new System.Windows.Forms.Label();
			this.lblMonth = new System.Windows.Forms.Label();
			this.lblDay = new System.Windows.Forms.Label();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.lbxDatePoints = new CyraVex.Forms.Controls.GradientListBox();
			this.lbxDay = new CyraVex.Forms.Controls.GradientListBox();
			this.lbxMonth = new CyraVex.Forms.Controls.GradientListBox();
			this.lbxYear = new CyraVex.Forms.Controls.GradientListBox();
			this.SuspendLayout();
			// 
			// lblSeparator
			// 
			this.lblSeparator.Margin = new System.Windows.Forms.Padding(0);
			this.lblSeparator.Size = new System.Drawing.Size(562, 2);
			// 
			// btnAdd
			// 
			this.btnAdd.Enabled = false;
			this.btnAdd.Location = new System.Drawing.Point(357, 82);
			this.btnAdd.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 6;
			this.btnAdd.Text = ">";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(357, 110);
			this.btnRemove.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 9;
			this.btnRemove.Text = "<";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// lblDatePoints
			// 
			this.lblDatePoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDatePoints.Location = new System.Drawing.Point(380, 9);
			this.lblDatePoints.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
			this.lblDatePoints.Name = "lblDatePoints";
			this.lblDatePoints.Size = new System.Drawing.Size(171, 13);
			this.lblDatePoints.TabIndex = 7;
			this.lblDatePoints.Text = "Date points";
			this.lblDatePoints.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblYear
			// 
			this.lblYear.AutoSize = true;
			this.lblYear.Location = new System.Drawing.Point(7, 9);
			this.lblYear.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
			this.lblYear.Name = "lblYear";
			this.lblYear.Size = new System.Drawing.Size(29, 13);
			this.lblYear.TabIndex = 0;
			this.lblYear.Text = "Year";
			// 
			// lblMonth
			// 
			this.lblMonth.AutoSize = true;
			this.lblMonth.Location = new System.Drawing.Point(122, 9);
			this.lblMonth.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
			this.lblMonth.Name = "lblMonth";
			this.lblMonth.Size = new System.Drawing.Size(37, 13);
			this.lblMonth.TabIndex = 2;
			this.lblMonth.Text = "Month";
			// 
			// lblDay
			// 
			this.lblDay.AutoSize = true;
			this.lblDay.Location = new System.Drawing.Point(238, 9);
			this.lblDay.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
			this.lblDay.Name = "lblDay";
			this.lblDay.Size = new System.Drawing.Size(26, 13);
			this.lblDay.TabIndex = 4;
			this.lblDay.Text = "Day";
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Location = new System.Drawing.Point(357, 160);
			this.btnRemoveAll.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(75, 23);
			this.btnRemoveAll.TabIndex = 10;
			this.btnRemoveAll.Text = "<<";
			this.btnRemoveAll.UseVisualStyleBackColor = true;
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// lbxDatePoints
			// 
			this.lbxDatePoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbxDatePoints.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbxDatePoints.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbxDatePoints.FormattingEnabled = true;
			this.lbxDatePoints.HorizontalAlignment = System.Drawing.StringAlignment.Center;
			this.lbxDatePoints.ItemHeight = 20;
			this.lbxDatePoints.Location = new System.Drawing.Point(443, 23);
			this.lbxDatePoints.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.lbxDatePoints.Name = "lbxDatePoints";
			this.lbxDatePoints.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbxDatePoints.Size = new System.Drawing.Size(106, 244);
			this.lbxDatePoints.TabIndex = 8;
			this.lbxDatePoints.SelectedIndexChanged += new System.EventHandler(this.lbxDatePoints_SelectedIndexChanged);
			// 
			// lbxDay
			// 
			this.lbxDay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbxDay.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbxDay.FormattingEnabled = true;
			this.lbxDay.HorizontalAlignment = System.Drawing.StringAlignment.Center;
			this.lbxDay.ItemHeight = 20;
			this.lbxDay.Location = new System.Drawing.Point(241, 23);
			this.lbxDay.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.lbxDay.Name = "lbxDay";
			this.lbxDay.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbxDay.Size = new System.Drawing.Size(106, 244);
			this.lbxDay.TabIndex = 5;
			this.lbxDay.SelectedIndexChanged += new System.EventHandler(this.TimeListSelectedIndexChanged);
			// 
			// lbxMonth
			// 
			this.lbxMonth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbxMonth.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbxMonth.FormattingEnabled = true;
			this.lbxMonth.ItemHeight = 20;
			this.lbxMonth.Location = new System.Drawing.Point(125, 23);
			this.lbxMonth.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.lbxMonth.Name = "lbxMonth";
			this.lbxMonth.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbxMonth.Size = new System.Drawing.Size(106, 244);
			this.lbxMonth.TabIndex = 3;
			this.lbxMonth.SelectedIndexChanged += new System.EventHandler(this.TimeListSelectedIndexChanged);
			// 
			// lbxYear
			// 
			this.lbxYear.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbxYear.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbxYear.FormattingEnabled = true;
			this.lbxYear.HorizontalAlignment = System.Drawing.StringAlignment.Center;
			this.lbxYear.ItemHeight = 40;
			this.lbxYear.Location = new System.Drawing.Point(10, 23);
			this.lbxYear.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.lbxYear.Name = "lbxYear";
			this.lbxYear.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbxYear.Size = new System.Drawing.Size(106, 244);
			this.lbxYear.TabIndex = 1;
			this.lbxYear.DrawBackground += new CyraVex.Forms.Controls.GradientListBox.DrawItemDelegate(this.lbxYear_DrawBackground);
			this.lbxYear.DrawText += new CyraVex.Forms.Controls.GradientListBox.DrawItemDelegate(this.lbxYear_DrawText);
			this.lbxYear.SelectedIndexChanged += new System.EventHandler(this.TimeListSelectedIndexChanged);
			// 
			// SelectDatePointDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(562, 314);
			this.Controls.Add(this.btnRemoveAll);
			this.Controls.Add(this.lbxDatePoints);
			this.Controls.Add(this.lblDay);
			this.Controls.Add(this.lblMonth);
			this.Controls.Add(this.lblYear);
			this.Controls.Add(this.lbxDay);
			this.Controls.Add(this.lbxMonth);
			this.Controls.Add(this.lbxYear);
			this.Controls.Add(this.lblDatePoints);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
			this.Name = "SelectDatePointDialog";
			this.Controls.SetChildIndex(this.btnAdd, 0);
			this.Controls.SetChildIndex(this.btnRemove, 0);
			this.Controls.SetChildIndex(this.lblDatePoints, 0);
			this.Controls.SetChildIndex(this.lbxYear, 0);
			this.Controls.SetChildIndex(this.lbxMonth, 0);
			this.Controls.SetChildIndex(this.lbxDay, 0);
			this.Controls.SetChildIndex(this.lblYear, 0);
			this.Controls.SetChildIndex(this.lblMonth, 0);
			this.Controls.SetChildIndex(this.lblDay, 0);
			this.Controls.SetChildIndex(this.lbxDatePoints, 0);
			this.Controls.SetChildIndex(this.btnRemoveAll, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label lblDatePoints;
		private CyraVex.Forms.Controls.GradientListBox lbxYear;
		private CyraVex.Forms.Controls.GradientListBox lbxMonth;
		private CyraVex.Forms.Controls.GradientListBox lbxDay;
		private System.Windows.Forms.Label lblYear;
		private System.Windows.Forms.Label lblMonth;
		private System.Windows.Forms.Label lblDay;
		private CyraVex.Forms.Controls.GradientListBox lbxDatePoints;
		private System.Windows.Forms.Button btnRemoveAll;
	}
}
