namespace CyraVex.Designer.RDLReport
{
    partial class Chart2008TitleProperties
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
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chbVisible = new System.Windows.Forms.CheckBox();
            this.gbAll = new System.Windows.Forms.GroupBox();
            this.lblLine = new System.Windows.Forms.Label();
            this.cbTextOrientation = new System.Windows.Forms.ComboBox();
            this.lblTextOrientation = new System.Windows.Forms.Label();
            this.tbTooltip = new System.Windows.Forms.TextBox();
            this.lblToolTip = new System.Windows.Forms.Label();
            this.chbShowOutsideChartArea = new System.Windows.Forms.CheckBox();
            this.cbDockToChartArea = new System.Windows.Forms.ComboBox();
            this.lblDockToChartArea = new System.Windows.Forms.Label();
            this.rbLeftTop = new System.Windows.Forms.RadioButton();
            this.rbLeftCenter = new System.Windows.Forms.RadioButton();
            this.rbLeftBottom = new System.Windows.Forms.RadioButton();
            this.rbBottomLeft = new System.Windows.Forms.RadioButton();
            this.rbBottomCenter = new System.Windows.Forms.RadioButton();
            this.rbBottomRight = new System.Windows.Forms.RadioButton();
            this.rbRightBottom = new System.Windows.Forms.RadioButton();
            this.rbRightCenter = new System.Windows.Forms.RadioButton();
            this.rbRightTop = new System.Windows.Forms.RadioButton();
            this.rbTopRight = new System.Windows.Forms.RadioButton();
            this.rbTopCenter = new System.Windows.Forms.RadioButton();
            this.rbTopLeft = new System.Windows.Forms.RadioButton();
            this.lblTitlePosition = new System.Windows.Forms.Label();
            this.btnAction = new System.Windows.Forms.Button();
            this.btnStyle = new System.Windows.Forms.Button();
            this.tbTitleText = new System.Windows.Forms.TextBox();
            this.lblTitleText = new System.Windows.Forms.Label();
            this.gbAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(14, 25);
            this.tbName.MaxLength = 100;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(223, 20);
            this.tbName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 9);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(343, 366);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 4;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(424, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chbVisible
            // 
            this.chbVisible.AutoSize = true;
            this.chbVisible.Location = new System.Drawing.Point(15, 52);
            this.chbVisible.Name = "chbVisible";
            this.chbVisible.Size = new System.Drawing.Size(56, 17);
            this.chbVisible.TabIndex = 2;
            this.chbVisible.Text = "Visible";
            this.chbVisible.UseVisualStyleBackColor = true;
            this.chbVisible.CheckedChanged += new System.EventHandler(this.chbVisible_CheckedChanged);
            // 
            // gbAll
            // 
            this.gbAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAll.Controls.Add(this.lblLine);
            this.gbAll.Controls.Add(this.cbTextOrientation);
            this.gbAll.Controls.Add(this.lblTextOrientation);
            this.gbAll.Controls.Add(this.tbTooltip);
            this.gbAll.Controls.Add(this.lblToolTip);
            this.gbAll.Controls.Add(this.chbShowOutsideChartArea);
            this.gbAll.Controls.Add(this.cbDockToChartArea);
            this.gbAll.Controls.Add(this.lblDockToChartArea);
            this.gbAll.Controls.Add(this.rbLeftTop);
            this.gbAll.Controls.Add(this.rbLeftCenter);
            this.gbAll.Controls.Add(this.rbLeftBottom);
            this.gbAll.Controls.Add(this.rbBottomLeft);
            this.gbAll.Controls.Add(this.rbBottomCenter);
            this.gbAll.Controls.Add(this.rbBottomRight);
            this.gbAll.Controls.Add(this.rbRightBottom);
            this.gbAll.Controls.Add(this.rbRightCenter);
            this.gbAll.Controls.Add(this.rbRightTop);
            this.gbAll.Controls.Add(this.rbTopRight);
            this.gbAll.Controls.Add(this.rbTopCenter);
            this.gbAll.Controls.Add(this.rbTopLeft);
            this.gbAll.Controls.Add(this.lblTitlePosition);
            this.gbAll.Controls.Add(this.btnAction);
            this.gbAll.Controls.Add(this.btnStyle);
            this.gbAll.Controls.Add(this.tbTitleText);
            this.gbAll.Controls.Add(this.lblTitleText);
            this.gbAll.Enabled = false;
            this.gbAll.Location = new System.Drawing.Point(15, 75);
            this.gbAll.Name = "gbAll";
            this.gbAll.Size = new System.Drawing.Size(484, 280);
            this.gbAll.TabIndex = 3;
            this.gbAll.TabStop = false;
            // 
            // lblLine
            // 
            this.lblLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine.Location = new System.Drawing.Point(253, 67);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(2, 197);
            this.lblLine.TabIndex = 11;
            // 
            // cbTextOrientation
            // 
            this.cbTextOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTextOrientation.FormattingEnabled = true;
            this.cbTextOrientation.Location = new System.Drawing.Point(22, 121);
            this.cbTextOrientation.Name = "cbTextOrientation";
            this.cbTextOrientation.Size = new System.Drawing.Size(200, 21);
            this.cbTextOrientation.TabIndex = 6;
            this.cbTextOrientation.SelectedIndexChanged += new System.EventHandler(this.cbTextOrientation_SelectedIndexChanged);
            // 
            // lblTextOrientation
            // 
            this.lblTextOrientation.AutoSize = true;
            this.lblTextOrientation.Location = new System.Drawing.Point(19, 104);
            this.lblTextOrientation.Name = "lblTextOrientation";
            this.lblTextOrientation.Size = new System.Drawing.Size(83, 13);
            this.lblTextOrientation.TabIndex = 5;
            this.lblTextOrientation.Text = "Text orientation:";
            // 
            // tbTooltip
            // 
            this.tbTooltip.Location = new System.Drawing.Point(19, 77);
            this.tbTooltip.MaxLength = 100;
            this.tbTooltip.Name = "tbTooltip";
            this.tbTooltip.Size = new System.Drawing.Size(203, 20);
            this.tbTooltip.TabIndex = 4;
            // 
            // lblToolTip
            // 
            this.lblToolTip.AutoSize = true;
            this.lblToolTip.Location = new System.Drawing.Point(19, 61);
            this.lblToolTip.Name = "lblToolTip";
            this.lblToolTip.Size = new System.Drawing.Size(42, 13);
            this.lblToolTip.TabIndex = 3;
            this.lblToolTip.Text = "Tooltip:";
            // 
            // chbShowOutsideChartArea
            // 
            this.chbShowOutsideChartArea.AutoSize = true;
            this.chbShowOutsideChartArea.Enabled = false;
            this.chbShowOutsideChartArea.Location = new System.Drawing.Point(34, 204);
            this.chbShowOutsideChartArea.Name = "chbShowOutsideChartArea";
            this.chbShowOutsideChartArea.Size = new System.Drawing.Size(141, 17);
            this.chbShowOutsideChartArea.TabIndex = 9;
            this.chbShowOutsideChartArea.Text = "Show outside chart area";
            this.chbShowOutsideChartArea.UseVisualStyleBackColor = true;
            this.chbShowOutsideChartArea.CheckedChanged += new System.EventHandler(this.chbShowOutsideChartArea_CheckedChanged);
            // 
            // cbDockToChartArea
            // 
            this.cbDockToChartArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDockToChartArea.FormattingEnabled = true;
            this.cbDockToChartArea.Location = new System.Drawing.Point(19, 177);
            this.cbDockToChartArea.Name = "cbDockToChartArea";
            this.cbDockToChartArea.Size = new System.Drawing.Size(203, 21);
            this.cbDockToChartArea.TabIndex = 8;
            this.cbDockToChartArea.SelectedIndexChanged += new System.EventHandler(this.cbDockToChartArea_SelectedIndexChanged);
            // 
            // lblDockToChartArea
            // 
            this.lblDockToChartArea.AutoSize = true;
            this.lblDockToChartArea.Location = new System.Drawing.Point(16, 161);
            this.lblDockToChartArea.Name = "lblDockToChartArea";
            this.lblDockToChartArea.Size = new System.Drawing.Size(99, 13);
            this.lblDockToChartArea.TabIndex = 7;
            this.lblDockToChartArea.Text = "Dock to chart area:";
            // 
            // rbLeftTop
            // 
            this.rbLeftTop.AutoSize = true;
            this.rbLeftTop.Location = new System.Drawing.Point(325, 147);
            this.rbLeftTop.Name = "rbLeftTop";
            this.rbLeftTop.Size = new System.Drawing.Size(14, 13);
            this.rbLeftTop.TabIndex = 24;
            this.rbLeftTop.TabStop = true;
            this.rbLeftTop.UseVisualStyleBackColor = true;
            this.rbLeftTop.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbLeftCenter
            // 
            this.rbLeftCenter.AutoSize = true;
            this.rbLeftCenter.Location = new System.Drawing.Point(325, 166);
            this.rbLeftCenter.Name = "rbLeftCenter";
            this.rbLeftCenter.Size = new System.Drawing.Size(14, 13);
            this.rbLeftCenter.TabIndex = 23;
            this.rbLeftCenter.TabStop = true;
            this.rbLeftCenter.UseVisualStyleBackColor = true;
            this.rbLeftCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbLeftBottom
            // 
            this.rbLeftBottom.AutoSize = true;
            this.rbLeftBottom.Location = new System.Drawing.Point(325, 185);
            this.rbLeftBottom.Name = "rbLeftBottom";
            this.rbLeftBottom.Size = new System.Drawing.Size(14, 13);
            this.rbLeftBottom.TabIndex = 22;
            this.rbLeftBottom.TabStop = true;
            this.rbLeftBottom.UseVisualStyleBackColor = true;
            this.rbLeftBottom.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbBottomLeft
            // 
            this.rbBottomLeft.AutoSize = true;
            this.rbBottomLeft.Location = new System.Drawing.Point(343, 202);
            this.rbBottomLeft.Name = "rbBottomLeft";
            this.rbBottomLeft.Size = new System.Drawing.Size(14, 13);
            this.rbBottomLeft.TabIndex = 21;
            this.rbBottomLeft.TabStop = true;
            this.rbBottomLeft.UseVisualStyleBackColor = true;
            this.rbBottomLeft.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbBottomCenter
            // 
            this.rbBottomCenter.AutoSize = true;
            this.rbBottomCenter.Location = new System.Drawing.Point(363, 202);
            this.rbBottomCenter.Name = "rbBottomCenter";
            this.rbBottomCenter.Size = new System.Drawing.Size(14, 13);
            this.rbBottomCenter.TabIndex = 20;
            this.rbBottomCenter.TabStop = true;
            this.rbBottomCenter.UseVisualStyleBackColor = true;
            this.rbBottomCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbBottomRight
            // 
            this.rbBottomRight.AutoSize = true;
            this.rbBottomRight.Location = new System.Drawing.Point(383, 202);
            this.rbBottomRight.Name = "rbBottomRight";
            this.rbBottomRight.Size = new System.Drawing.Size(14, 13);
            this.rbBottomRight.TabIndex = 19;
            this.rbBottomRight.TabStop = true;
            this.rbBottomRight.UseVisualStyleBackColor = true;
            this.rbBottomRight.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbRightBottom
            // 
            this.rbRightBottom.AutoSize = true;
            this.rbRightBottom.Location = new System.Drawing.Point(401, 185);
            this.rbRightBottom.Name = "rbRightBottom";
            this.rbRightBottom.Size = new System.Drawing.Size(14, 13);
            this.rbRightBottom.TabIndex = 18;
            this.rbRightBottom.TabStop = true;
            this.rbRightBottom.UseVisualStyleBackColor = true;
            this.rbRightBottom.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbRightCenter
            // 
            this.rbRightCenter.AutoSize = true;
            this.rbRightCenter.Location = new System.Drawing.Point(401, 166);
            this.rbRightCenter.Name = "rbRightCenter";
            this.rbRightCenter.Size = new System.Drawing.Size(14, 13);
            this.rbRightCenter.TabIndex = 17;
            this.rbRightCenter.TabStop = true;
            this.rbRightCenter.UseVisualStyleBackColor = true;
            this.rbRightCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbRightTop
            // 
            this.rbRightTop.AutoSize = true;
            this.rbRightTop.Location = new System.Drawing.Point(401, 147);
            this.rbRightTop.Name = "rbRightTop";
            this.rbRightTop.Size = new System.Drawing.Size(14, 13);
            this.rbRightTop.TabIndex = 16;
            this.rbRightTop.TabStop = true;
            this.rbRightTop.UseVisualStyleBackColor = true;
            this.rbRightTop.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbTopRight
            // 
            this.rbTopRight.AutoSize = true;
            this.rbTopRight.Location = new System.Drawing.Point(383, 128);
            this.rbTopRight.Name = "rbTopRight";
            this.rbTopRight.Size = new System.Drawing.Size(14, 13);
            this.rbTopRight.TabIndex = 15;
            this.rbTopRight.TabStop = true;
            this.rbTopRight.UseVisualStyleBackColor = true;
            this.rbTopRight.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbTopCenter
            // 
            this.rbTopCenter.AutoSize = true;
            this.rbTopCenter.Location = new System.Drawing.Point(363, 128);
            this.rbTopCenter.Name = "rbTopCenter";
            this.rbTopCenter.Size = new System.Drawing.Size(14, 13);
            this.rbTopCenter.TabIndex = 14;
            this.rbTopCenter.TabStop = true;
            this.rbTopCenter.UseVisualStyleBackColor = true;
            this.rbTopCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbTopLeft
            // 
            this.rbTopLeft.AutoSize = true;
            this.rbTopLeft.Location = new System.Drawing.Point(343, 128);
            this.rbTopLeft.Name = "rbTopLeft";
            this.rbTopLeft.Size = new System.Drawing.Size(14, 13);
            this.rbTopLeft.TabIndex = 13;
            this.rbTopLeft.TabStop = true;
            this.rbTopLeft.UseVisualStyleBackColor = true;
            this.rbTopLeft.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // lblTitlePosition
            // 
            this.lblTitlePosition.AutoSize = true;
            this.lblTitlePosition.Location = new System.Drawing.Point(270, 104);
            this.lblTitlePosition.Name = "lblTitlePosition";
            this.lblTitlePosition.Size = new System.Drawing.Size(69, 13);
            this.lblTitlePosition.TabIndex = 12;
            this.lblTitlePosition.Text = "Title position:";
            // 
            // btnAction
            // 
            this.btnAction.Location = new System.Drawing.Point(19, 241);
            this.btnAction.Name = "btnAction";
            this.btnAction.Size = new System.Drawing.Size(127, 23);
            this.btnAction.TabIndex = 10;
            this.btnAction.Text = "Title action ...";
            this.btnAction.UseVisualStyleBackColor = true;
            this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
            // 
            // btnStyle
            // 
            this.btnStyle.Location = new System.Drawing.Point(435, 32);
            this.btnStyle.Name = "btnStyle";
            this.btnStyle.Size = new System.Drawing.Size(28, 23);
            this.btnStyle.TabIndex = 2;
            this.btnStyle.UseVisualStyleBackColor = true;
            this.btnStyle.Click += new System.EventHandler(this.btnStyle_Click);
            // 
            // tbTitleText
            // 
            this.tbTitleText.Location = new System.Drawing.Point(19, 34);
            this.tbTitleText.MaxLength = 100;
            this.tbTitleText.Name = "tbTitleText";
            this.tbTitleText.Size = new System.Drawing.Size(410, 20);
            this.tbTitleText.TabIndex = 1;
            this.tbTitleText.TextChanged += new System.EventHandler(this.tbTitleText_TextChanged);
            // 
            // lblTitleText
            // 
            this.lblTitleText.AutoSize = true;
            this.lblTitleText.Location = new System.Drawing.Point(16, 18);
            this.lblTitleText.Name = "lblTitleText";
            this.lblTitleText.Size = new System.Drawing.Size(50, 13);
            this.lblTitleText.TabIndex = 0;
            this.lblTitleText.Text = "Title text:";
            // 
            // Chart2008TitleProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(511, 405);
            this.Controls.Add(this.gbAll);
            this.Controls.Add(this.chbVisible);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Chart2008TitleProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Chart title properties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartProperties_FormClosing);
            this.gbAll.ResumeLayout(false);
            this.gbAll.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.CheckBox chbVisible;
        private System.Windows.Forms.GroupBox gbAll;
        private System.Windows.Forms.CheckBox chbShowOutsideChartArea;
        private System.Windows.Forms.ComboBox cbDockToChartArea;
        private System.Windows.Forms.Label lblDockToChartArea;
        private System.Windows.Forms.RadioButton rbLeftTop;
        private System.Windows.Forms.RadioButton rbLeftCenter;
        private System.Windows.Forms.RadioButton rbLeftBottom;
        private System.Windows.Forms.RadioButton rbBottomLeft;
        private System.Windows.Forms.RadioButton rbBottomCenter;
        private System.Windows.Forms.RadioButton rbBottomRight;
        private System.Windows.Forms.RadioButton rbRightBottom;
        private System.Windows.Forms.RadioButton rbRightCenter;
        private System.Windows.Forms.RadioButton rbRightTop;
        private System.Windows.Forms.RadioButton rbTopRight;
        private System.Windows.Forms.RadioButton rbTopCenter;
        private System.Windows.Forms.RadioButton rbTopLeft;
        private System.Windows.Forms.Label lblTitlePosition;
        private System.Windows.Forms.Button btnAction;
        private System.Windows.Forms.Button btnStyle;
        private System.Windows.Forms.TextBox tbTitleText;
        private System.Windows.Forms.Label lblTitleText;
        private System.Windows.Forms.TextBox tbTooltip;
        private System.Windows.Forms.Label lblToolTip;
        private System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.ComboBox cbTextOrientation;
        private System.Windows.Forms.Label lblTextOrientation;
    }
}
