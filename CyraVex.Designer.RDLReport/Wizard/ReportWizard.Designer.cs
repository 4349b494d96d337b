namespace CyraVex.Designer.RDLReport.Wizard
{
    partial class ReportWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportWizard));
            this.Header = new DalnoVo.Controls.Wizard.Header();
            this.wpGeneral = new DalnoVo.Controls.Wizard.WizardPage();
            this.lblStyles = new System.Windows.Forms.Label();
            this.cbStyles = new System.Windows.Forms.ComboBox();
            this.tbReportTitle = new System.Windows.Forms.TextBox();
            this.lblReportTitle = new System.Windows.Forms.Label();
            this.cbPageSize = new System.Windows.Forms.ComboBox();
            this.lblPageSize = new System.Windows.Forms.Label();
            this.btnDataspace = new System.Windows.Forms.Button();
            this.lblDataspaceName = new System.Windows.Forms.Label();
            this.tbDataspace = new System.Windows.Forms.TextBox();
            this.Wizard = new DalnoVo.Controls.Wizard.Wizard();
            this.wpHeaderFooter = new DalnoVo.Controls.Wizard.WizardPage();
            this.tbFooterGenerationDatePrefix = new System.Windows.Forms.TextBox();
            this.lblFooterGenerationDatePrefix = new System.Windows.Forms.Label();
            this.chbFooterGenerationDate = new System.Windows.Forms.CheckBox();
            this.tbFooterUserNameGenerationPrefix = new System.Windows.Forms.TextBox();
            this.lblFooterUserNamePrefix = new System.Windows.Forms.Label();
            this.chbFooterUserName = new System.Windows.Forms.CheckBox();
            this.cbFooterPageNumber = new System.Windows.Forms.ComboBox();
            this.chbFooterPageNumber = new System.Windows.Forms.CheckBox();
            this.chbShowFooterOnLastPage = new System.Windows.Forms.CheckBox();
            this.chbShowFooterOnFirstPage = new System.Windows.Forms.CheckBox();
            this.chbFooter = new System.Windows.Forms.CheckBox();
            this.btnHeaderLogoBitmap = new System.Windows.Forms.Button();
            this.tbHeaderLogoBitmap = new System.Windows.Forms.TextBox();
            this.chbHeaderLogoBitmap = new System.Windows.Forms.CheckBox();
            this.lblHeaderPageTitle = new System.Windows.Forms.Label();
            this.tbHeaderPageTitle = new System.Windows.Forms.TextBox();
            this.chbShowHeaderOnLastPage = new System.Windows.Forms.CheckBox();
            this.chbShowHeaderOnFirstPage = new System.Windows.Forms.CheckBox();
            this.chbHeader = new System.Windows.Forms.CheckBox();
            this.wpGeneral.SuspendLayout();
            this.Wizard.SuspendLayout();
            this.wpHeaderFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.BackColor = System.Drawing.SystemColors.Control;
            this.Header.Description = "Description";
            this.Header.Dock = System.Windows.Forms.DockStyle.Top;
            this.Header.Image = ((System.Drawing.Image)(resources.GetObject("Header.Image")));
            this.Header.Location = new System.Drawing.Point(0, 0);
            this.Header.Margin = new System.Windows.Forms.Padding(4);
            this.Header.Name = "Header";
            this.Header.Size = new System.Drawing.Size(892, 96);
            this.Header.TabIndex = 0;
            this.Header.Title = "Title";
            // 
            // wpGeneral
            // 
            this.wpGeneral.Controls.Add(this.lblStyles);
            this.wpGeneral.Controls.Add(this.cbStyles);
            this.wpGeneral.Controls.Add(this.tbReportTitle);
            this.wpGeneral.Controls.Add(this.lblReportTitle);
            this.wpGeneral.Controls.Add(this.cbPageSize);
            this.wpGeneral.Controls.Add(this.lblPageSize);
            this.wpGeneral.Controls.Add(this.btnDataspace);
            this.wpGeneral.Controls.Add(this.lblDataspaceName);
            this.wpGeneral.Controls.Add(this.tbDataspace);
            this.wpGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wpGeneral.IsFinishPage = false;
            this.wpGeneral.IsShowFinishButton = false;
            this.wpGeneral.Location = new System.Drawing.Point(0, 0);
            this.wpGeneral.Name = "wpGeneral";
            this.wpGeneral.Size = new System.Drawing.Size(892, 415);
            this.wpGeneral.TabIndex = 0;
            this.wpGeneral.ShowFromBack += new System.EventHandler(this.wpDataSource_ShowFromBack);
            // 
            // lblStyles
            // 
            this.lblStyles.AutoSize = true;
            this.lblStyles.Location = new System.Drawing.Point(66, 226);
            this.lblStyles.Name = "lblStyles";
            this.lblStyles.Size = new System.Drawing.Size(40, 13);
            this.lblStyles.TabIndex = 41;
            this.lblStyles.Text = "Styles:";
            // 
            // cbStyles
            // 
            this.cbStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStyles.FormattingEnabled = true;
            this.cbStyles.Location = new System.Drawing.Point(201, 223);
            this.cbStyles.Name = "cbStyles";
            this.cbStyles.Size = new System.Drawing.Size(238, 21);
            this.cbStyles.TabIndex = 40;
            this.cbStyles.SelectedIndexChanged += new System.EventHandler(this.cbStyles_SelectedIndexChanged);
            // 
            // tbReportTitle
            // 
            this.tbReportTitle.Location = new System.Drawing.Point(201, 185);
            this.tbReportTitle.Name = "tbReportTitle";
            this.tbReportTitle.Size = new System.Drawing.Size(602, 21);
            this.tbReportTitle.TabIndex = 39;
            this.tbReportTitle.TextChanged += new System.EventHandler(this.tbReportTitle_TextChanged_1);
            // 
            // lblReportTitle
            // 
            this.lblReportTitle.AutoSize = true;
            this.lblReportTitle.Location = new System.Drawing.Point(66, 188);
            this.lblReportTitle.Name = "lblReportTitle";
            this.lblReportTitle.Size = new System.Drawing.Size(65, 13);
            this.lblReportTitle.TabIndex = 38;
            this.lblReportTitle.Text = "Report title:";
            // 
            // cbPageSize
            // 
            this.cbPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPageSize.FormattingEnabled = true;
            this.cbPageSize.Location = new System.Drawing.Point(202, 138);
            this.cbPageSize.Name = "cbPageSize";
            this.cbPageSize.Size = new System.Drawing.Size(238, 21);
            this.cbPageSize.TabIndex = 37;
            this.cbPageSize.SelectedIndexChanged += new System.EventHandler(this.cbPageSize_SelectedIndexChanged);
            // 
            // lblPageSize
            // 
            this.lblPageSize.AutoSize = true;
            this.lblPageSize.Location = new System.Drawing.Point(67, 141);
            this.lblPageSize.Name = "lblPageSize";
            this.lblPageSize.Size = new System.Drawing.Size(56, 13);
            this.lblPageSize.TabIndex = 36;
            this.lblPageSize.Text = "Page size:";
            // 
            // btnDataspace
            // 
            this.btnDataspace.Location = new System.Drawing.Point(446, 91);
            this.btnDataspace.Name = "btnDataspace";
            this.btnDataspace.Size = new System.Drawing.Size(29, 23);
            this.btnDataspace.TabIndex = 2;
            this.btnDataspace.Text = "...";
            this.btnDataspace.UseVisualStyleBackColor = true;
            this.btnDataspace.Click += new System.EventHandler(this.btnDataspace_Click);
            // 
            // lblDataspaceName
            // 
            this.lblDataspaceName.AutoSize = true;
            this.lblDataspaceName.Location = new System.Drawing.Point(67, 96);
            this.lblDataspaceName.Name = "lblDataspaceName";
            this.lblDataspaceName.Size = new System.Drawing.Size(62, 13);
            this.lblDataspaceName.TabIndex = 0;
            this.lblDataspaceName.Text = "Dataspace:";
            // 
            // tbDataspace
            // 
            this.tbDataspace.Location = new System.Drawing.Point(202, 93);
            this.tbDataspace.Name = "tbDataspace";
            this.tbDataspace.ReadOnly = true;
            this.tbDataspace.Size = new System.Drawing.Size(238, 21);
            this.tbDataspace.TabIndex = 1;
            // 
            // Wizard
            // 
            this.Wizard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Wizard.Controls.Add(this.wpGeneral);
            this.Wizard.Controls.Add(this.wpHeaderFooter);
            this.Wizard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Wizard.Location = new System.Drawing.Point(0, 93);
            this.Wizard.Name = "Wizard";
            this.Wizard.Pages.AddRange(new DalnoVo.Controls.Wizard.WizardPage[] {
            this.wpGeneral,
            this.wpHeaderFooter});
            this.Wizard.Size = new System.Drawing.Size(892, 463);
            this.Wizard.TabIndex = 0;
            this.Wizard.TextBack = "< Back";
            this.Wizard.TextCancel = "Cancel";
            this.Wizard.TextFinish = "Finish";
            this.Wizard.TextNext = "Next >";
            this.Wizard.WizardFinish = null;
            this.Wizard.CloseFromCancel += new System.ComponentModel.CancelEventHandler(this.Wizard_CloseFromCancel);
            this.Wizard.Load += new System.EventHandler(this.Wizard_Load);
            // 
            // wpHeaderFooter
            // 
            this.wpHeaderFooter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.wpHeaderFooter.Controls.Add(this.tbFooterGenerationDatePrefix);
            this.wpHeaderFooter.Controls.Add(this.lblFooterGenerationDatePrefix);
            this.wpHeaderFooter.Controls.Add(this.chbFooterGenerationDate);
            this.wpHeaderFooter.Controls.Add(this.tbFooterUserNameGenerationPrefix);
            this.wpHeaderFooter.Controls.Add(this.lblFooterUserNamePrefix);
            this.wpHeaderFooter.Controls.Add(this.chbFooterUserName);
            this.wpHeaderFooter.Controls.Add(this.cbFooterPageNumber);
            this.wpHeaderFooter.Controls.Add(this.chbFooterPageNumber);
            this.wpHeaderFooter.Controls.Add(this.chbShowFooterOnLastPage);
            this.wpHeaderFooter.Controls.Add(this.chbShowFooterOnFirstPage);
            this.wpHeaderFooter.Controls.Add(this.chbFooter);
            this.wpHeaderFooter.Controls.Add(this.btnHeaderLogoBitmap);
            this.wpHeaderFooter.Controls.Add(this.tbHeaderLogoBitmap);
            this.wpHeaderFooter.Controls.Add(this.chbHeaderLogoBitmap);
            this.wpHeaderFooter.Controls.Add(this.lblHeaderPageTitle);
            this.wpHeaderFooter.Controls.Add(this.tbHeaderPageTitle);
            this.wpHeaderFooter.Controls.Add(this.chbShowHeaderOnLastPage);
            this.wpHeaderFooter.Controls.Add(this.chbShowHeaderOnFirstPage);
            this.wpHeaderFooter.Controls.Add(this.chbHeader);
            this.wpHeaderFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wpHeaderFooter.IsFinishPage = false;
            this.wpHeaderFooter.IsShowFinishButton = false;
            this.wpHeaderFooter.Location = new System.Drawing.Point(0, 0);
            this.wpHeaderFooter.Name = "wpHeaderFooter";
            this.wpHeaderFooter.Size = new System.Drawing.Size(892, 415);
            this.wpHeaderFooter.TabIndex = 6;
            this.wpHeaderFooter.ShowFromNext += new System.EventHandler(this.wpHeaderFooter_ShowFromNext);
            // 
            // tbFooterGenerationDatePrefix
            // 
            this.tbFooterGenerationDatePrefix.Location = new System.Drawing.Point(286, 336);
            this.tbFooterGenerationDatePrefix.Name = "tbFooterGenerationDatePrefix";
            this.tbFooterGenerationDatePrefix.Size = new System.Drawing.Size(242, 21);
            this.tbFooterGenerationDatePrefix.TabIndex = 18;
            this.tbFooterGenerationDatePrefix.TextChanged += new System.EventHandler(this.tbFooterGenerationDatePrefix_TextChanged);
            // 
            // lblFooterGenerationDatePrefix
            // 
            this.lblFooterGenerationDatePrefix.AutoSize = true;
            this.lblFooterGenerationDatePrefix.Location = new System.Drawing.Point(230, 339);
            this.lblFooterGenerationDatePrefix.Name = "lblFooterGenerationDatePrefix";
            this.lblFooterGenerationDatePrefix.Size = new System.Drawing.Size(39, 13);
            this.lblFooterGenerationDatePrefix.TabIndex = 17;
            this.lblFooterGenerationDatePrefix.Text = "prefix:";
            // 
            // chbFooterGenerationDate
            // 
            this.chbFooterGenerationDate.AutoSize = true;
            this.chbFooterGenerationDate.Checked = true;
            this.chbFooterGenerationDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbFooterGenerationDate.Location = new System.Drawing.Point(100, 338);
            this.chbFooterGenerationDate.Name = "chbFooterGenerationDate";
            this.chbFooterGenerationDate.Size = new System.Drawing.Size(104, 17);
            this.chbFooterGenerationDate.TabIndex = 16;
            this.chbFooterGenerationDate.Text = "Generation date";
            this.chbFooterGenerationDate.UseVisualStyleBackColor = true;
            this.chbFooterGenerationDate.CheckedChanged += new System.EventHandler(this.chbFooterGenerationDate_CheckedChanged);
            // 
            // tbFooterUserNameGenerationPrefix
            // 
            this.tbFooterUserNameGenerationPrefix.Location = new System.Drawing.Point(286, 303);
            this.tbFooterUserNameGenerationPrefix.Name = "tbFooterUserNameGenerationPrefix";
            this.tbFooterUserNameGenerationPrefix.Size = new System.Drawing.Size(243, 21);
            this.tbFooterUserNameGenerationPrefix.TabIndex = 15;
            this.tbFooterUserNameGenerationPrefix.TextChanged += new System.EventHandler(this.tbFooterUserNameGenerationPrefix_TextChanged);
            // 
            // lblFooterUserNamePrefix
            // 
            this.lblFooterUserNamePrefix.AutoSize = true;
            this.lblFooterUserNamePrefix.Location = new System.Drawing.Point(230, 305);
            this.lblFooterUserNamePrefix.Name = "lblFooterUserNamePrefix";
            this.lblFooterUserNamePrefix.Size = new System.Drawing.Size(39, 13);
            this.lblFooterUserNamePrefix.TabIndex = 14;
            this.lblFooterUserNamePrefix.Text = "prefix:";
            // 
            // chbFooterUserName
            // 
            this.chbFooterUserName.AutoSize = true;
            this.chbFooterUserName.Checked = true;
            this.chbFooterUserName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbFooterUserName.Location = new System.Drawing.Point(100, 305);
            this.chbFooterUserName.Name = "chbFooterUserName";
            this.chbFooterUserName.Size = new System.Drawing.Size(77, 17);
            this.chbFooterUserName.TabIndex = 13;
            this.chbFooterUserName.Text = "User name";
            this.chbFooterUserName.UseVisualStyleBackColor = true;
            this.chbFooterUserName.CheckedChanged += new System.EventHandler(this.chbFooterUserName_CheckedChanged);
            // 
            // cbFooterPageNumber
            // 
            this.cbFooterPageNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFooterPageNumber.FormattingEnabled = true;
            this.cbFooterPageNumber.Location = new System.Drawing.Point(258, 268);
            this.cbFooterPageNumber.Name = "cbFooterPageNumber";
            this.cbFooterPageNumber.Size = new System.Drawing.Size(271, 21);
            this.cbFooterPageNumber.TabIndex = 12;
            this.cbFooterPageNumber.SelectedIndexChanged += new System.EventHandler(this.cbFooterPageNumber_SelectedIndexChanged);
            // 
            // chbFooterPageNumber
            // 
            this.chbFooterPageNumber.AutoSize = true;
            this.chbFooterPageNumber.Checked = true;
            this.chbFooterPageNumber.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbFooterPageNumber.Location = new System.Drawing.Point(100, 270);
            this.chbFooterPageNumber.Name = "chbFooterPageNumber";
            this.chbFooterPageNumber.Size = new System.Drawing.Size(89, 17);
            this.chbFooterPageNumber.TabIndex = 11;
            this.chbFooterPageNumber.Text = "Page number";
            this.chbFooterPageNumber.UseVisualStyleBackColor = true;
            this.chbFooterPageNumber.CheckedChanged += new System.EventHandler(this.chbFooterPageNumber_CheckedChanged);
            // 
            // chbShowFooterOnLastPage
            // 
            this.chbShowFooterOnLastPage.AutoSize = true;
            this.chbShowFooterOnLastPage.Checked = true;
            this.chbShowFooterOnLastPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbShowFooterOnLastPage.Location = new System.Drawing.Point(100, 246);
            this.chbShowFooterOnLastPage.Name = "chbShowFooterOnLastPage";
            this.chbShowFooterOnLastPage.Size = new System.Drawing.Size(114, 17);
            this.chbShowFooterOnLastPage.TabIndex = 10;
            this.chbShowFooterOnLastPage.Text = "Show on last page";
            this.chbShowFooterOnLastPage.UseVisualStyleBackColor = true;
            // 
            // chbShowFooterOnFirstPage
            // 
            this.chbShowFooterOnFirstPage.AutoSize = true;
            this.chbShowFooterOnFirstPage.Checked = true;
            this.chbShowFooterOnFirstPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbShowFooterOnFirstPage.Location = new System.Drawing.Point(100, 222);
            this.chbShowFooterOnFirstPage.Name = "chbShowFooterOnFirstPage";
            this.chbShowFooterOnFirstPage.Size = new System.Drawing.Size(116, 17);
            this.chbShowFooterOnFirstPage.TabIndex = 9;
            this.chbShowFooterOnFirstPage.Text = "Show on first page";
            this.chbShowFooterOnFirstPage.UseVisualStyleBackColor = true;
            // 
            // chbFooter
            // 
            this.chbFooter.AutoSize = true;
            this.chbFooter.Checked = true;
            this.chbFooter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbFooter.Location = new System.Drawing.Point(65, 199);
            this.chbFooter.Name = "chbFooter";
            this.chbFooter.Size = new System.Drawing.Size(58, 17);
            this.chbFooter.TabIndex = 8;
            this.chbFooter.Text = "Footer";
            this.chbFooter.UseVisualStyleBackColor = true;
            this.chbFooter.CheckedChanged += new System.EventHandler(this.chbFooter_CheckedChanged);
            // 
            // btnHeaderLogoBitmap
            // 
            this.btnHeaderLogoBitmap.Enabled = false;
            this.btnHeaderLogoBitmap.Location = new System.Drawing.Point(534, 146);
            this.btnHeaderLogoBitmap.Name = "btnHeaderLogoBitmap";
            this.btnHeaderLogoBitmap.Size = new System.Drawing.Size(27, 23);
            this.btnHeaderLogoBitmap.TabIndex = 7;
            this.btnHeaderLogoBitmap.Text = "...";
            this.btnHeaderLogoBitmap.UseVisualStyleBackColor = true;
            this.btnHeaderLogoBitmap.Click += new System.EventHandler(this.btnHeaderLogoBitmap_Click);
            // 
            // tbHeaderLogoBitmap
            // 
            this.tbHeaderLogoBitmap.Enabled = false;
            this.tbHeaderLogoBitmap.Location = new System.Drawing.Point(258, 146);
            this.tbHeaderLogoBitmap.Name = "tbHeaderLogoBitmap";
            this.tbHeaderLogoBitmap.ReadOnly = true;
            this.tbHeaderLogoBitmap.Size = new System.Drawing.Size(270, 21);
            this.tbHeaderLogoBitmap.TabIndex = 6;
            // 
            // chbHeaderLogoBitmap
            // 
            this.chbHeaderLogoBitmap.AutoSize = true;
            this.chbHeaderLogoBitmap.Location = new System.Drawing.Point(100, 148);
            this.chbHeaderLogoBitmap.Name = "chbHeaderLogoBitmap";
            this.chbHeaderLogoBitmap.Size = new System.Drawing.Size(84, 17);
            this.chbHeaderLogoBitmap.TabIndex = 5;
            this.chbHeaderLogoBitmap.Text = "Logo bitmap";
            this.chbHeaderLogoBitmap.UseVisualStyleBackColor = true;
            this.chbHeaderLogoBitmap.CheckedChanged += new System.EventHandler(this.chbHeaderLogoBitmap_CheckedChanged);
            // 
            // lblHeaderPageTitle
            // 
            this.lblHeaderPageTitle.AutoSize = true;
            this.lblHeaderPageTitle.Location = new System.Drawing.Point(97, 116);
            this.lblHeaderPageTitle.Name = "lblHeaderPageTitle";
            this.lblHeaderPageTitle.Size = new System.Drawing.Size(56, 13);
            this.lblHeaderPageTitle.TabIndex = 4;
            this.lblHeaderPageTitle.Text = "Page title:";
            // 
            // tbHeaderPageTitle
            // 
            this.tbHeaderPageTitle.Location = new System.Drawing.Point(258, 113);
            this.tbHeaderPageTitle.Name = "tbHeaderPageTitle";
            this.tbHeaderPageTitle.Size = new System.Drawing.Size(563, 21);
            this.tbHeaderPageTitle.TabIndex = 3;
            this.tbHeaderPageTitle.TextChanged += new System.EventHandler(this.tbHeaderPageTitle_TextChanged);
            // 
            // chbShowHeaderOnLastPage
            // 
            this.chbShowHeaderOnLastPage.AutoSize = true;
            this.chbShowHeaderOnLastPage.Checked = true;
            this.chbShowHeaderOnLastPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbShowHeaderOnLastPage.Location = new System.Drawing.Point(100, 86);
            this.chbShowHeaderOnLastPage.Name = "chbShowHeaderOnLastPage";
            this.chbShowHeaderOnLastPage.Size = new System.Drawing.Size(114, 17);
            this.chbShowHeaderOnLastPage.TabIndex = 2;
            this.chbShowHeaderOnLastPage.Text = "Show on last page";
            this.chbShowHeaderOnLastPage.UseVisualStyleBackColor = true;
            // 
            // chbShowHeaderOnFirstPage
            // 
            this.chbShowHeaderOnFirstPage.AutoSize = true;
            this.chbShowHeaderOnFirstPage.Checked = true;
            this.chbShowHeaderOnFirstPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbShowHeaderOnFirstPage.Location = new System.Drawing.Point(100, 62);
            this.chbShowHeaderOnFirstPage.Name = "chbShowHeaderOnFirstPage";
            this.chbShowHeaderOnFirstPage.Size = new System.Drawing.Size(116, 17);
            this.chbShowHeaderOnFirstPage.TabIndex = 1;
            this.chbShowHeaderOnFirstPage.Text = "Show on first page";
            this.chbShowHeaderOnFirstPage.UseVisualStyleBackColor = true;
            // 
            // chbHeader
            // 
            this.chbHeader.AutoSize = true;
            this.chbHeader.Checked = true;
            this.chbHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbHeader.Location = new System.Drawing.Point(65, 38);
            this.chbHeader.Name = "chbHeader";
            this.chbHeader.Size = new System.Drawing.Size(61, 17);
            this.chbHeader.TabIndex = 0;
            this.chbHeader.Text = "Header";
            this.chbHeader.UseVisualStyleBackColor = true;
            this.chbHeader.CheckedChanged += new System.EventHandler(this.chbHeader_CheckedChanged);
            // 
            // ReportWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 556);
            this.Controls.Add(this.Header);
            this.Controls.Add(this.Wizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(898, 582);
            this.Name = "ReportWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ReportWizard";
            this.wpGeneral.ResumeLayout(false);
            this.wpGeneral.PerformLayout();
            this.Wizard.ResumeLayout(false);
            this.wpHeaderFooter.ResumeLayout(false);
            this.wpHeaderFooter.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DalnoVo.Controls.Wizard.Header Header;
        private DalnoVo.Controls.Wizard.WizardPage wpGeneral;
        private System.Windows.Forms.TextBox tbReportTitle;
        private System.Windows.Forms.Label lblReportTitle;
        private System.Windows.Forms.ComboBox cbPageSize;
        private System.Windows.Forms.Label lblPageSize;
        private System.Windows.Forms.Button btnDataspace;
        private System.Windows.Forms.Label lblDataspaceName;
        private System.Windows.Forms.TextBox tbDataspace;
        private DalnoVo.Controls.Wizard.Wizard Wizard;
        private System.Windows.Forms.Label lblStyles;
        private System.Windows.Forms.ComboBox cbStyles;
        private DalnoVo.Controls.Wizard.WizardPage wpHeaderFooter;
        private System.Windows.Forms.Button btnHeaderLogoBitmap;
        private System.Windows.Forms.TextBox tbHeaderLogoBitmap;
        private System.Windows.Forms.CheckBox chbHeaderLogoBitmap;
        private System.Windows.Forms.Label lblHeaderPageTitle;
        private System.Windows.Forms.TextBox tbHeaderPageTitle;
        private System.Windows.Forms.CheckBox chbShowHeaderOnLastPage;
        private System.Windows.Forms.CheckBox chbShowHeaderOnFirstPage;
        private System.Windows.Forms.CheckBox chbHeader;
        private System.Windows.Forms.ComboBox cbFooterPageNumber;
        private System.Windows.Forms.CheckBox chbFooterPageNumber;
        private System.Windows.Forms.CheckBox chbShowFooterOnLastPage;
        private System.Windows.Forms.CheckBox chbShowFooterOnFirstPage;
        private System.Windows.Forms.CheckBox chbFooter;
        private System.Windows.Forms.TextBox tbFooterUserNameGenerationPrefix;
        private System.Windows.Forms.Label lblFooterUserNamePrefix;
        private System.Windows.Forms.CheckBox chbFooterUserName;
        private System.Windows.Forms.TextBox tbFooterGenerationDatePrefix;
        private System.Windows.Forms.Label lblFooterGenerationDatePrefix;
        private System.Windows.Forms.CheckBox chbFooterGenerationDate;
    }
}
