namespace CyraVex.Designer.RDLReport
{
    partial class MatrixProperties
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

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.nudGeneralGroupsBeforeRowHeaders = new System.Windows.Forms.NumericUpDown();
            this.lblGeneralGroupsBeforeRowHeaders = new System.Windows.Forms.Label();
            this.rbGeneralMatrixColumnsExpandRighToLeft = new System.Windows.Forms.RadioButton();
            this.rbGeneralMatrixColumnsExpandLeftToRight = new System.Windows.Forms.RadioButton();
            this.lblGeneralMatrixColumnsExpand = new System.Windows.Forms.Label();
            this.cbGeneralPageBreakFitOnePage = new System.Windows.Forms.CheckBox();
            this.cbGeneralPageBreakInsertAfter = new System.Windows.Forms.CheckBox();
            this.cbGeneralPageBreakInsertBefore = new System.Windows.Forms.CheckBox();
            this.lblPageBreaks = new System.Windows.Forms.Label();
            this.cbGeneralDataSetName = new System.Windows.Forms.ComboBox();
            this.lblGeneralDataSetName = new System.Windows.Forms.Label();
            this.btnGeneralToolTip = new System.Windows.Forms.Button();
            this.tbGeneralToolTip = new System.Windows.Forms.TextBox();
            this.lblGeneralToolTip = new System.Windows.Forms.Label();
            this.tbGeneralName = new System.Windows.Forms.TextBox();
            this.lblGeneralName = new System.Windows.Forms.Label();
            this.tpVisibility = new System.Windows.Forms.TabPage();
            this.cbVisibilityReportItem = new System.Windows.Forms.ComboBox();
            this.lblVisibilityReportItem = new System.Windows.Forms.Label();
            this.cbVisibilityCanBeToggled = new System.Windows.Forms.CheckBox();
            this.lblVisibilityInitialVisibility = new System.Windows.Forms.Label();
            this.btnVisibilityExpression = new System.Windows.Forms.Button();
            this.tbVisibilityExpression = new System.Windows.Forms.TextBox();
            this.rbVisibilityExpression = new System.Windows.Forms.RadioButton();
            this.rbVisibilityHidden = new System.Windows.Forms.RadioButton();
            this.rbVisibilityVisible = new System.Windows.Forms.RadioButton();
            this.tpNavigation = new System.Windows.Forms.TabPage();
            this.btnNavigationBookmarkId = new System.Windows.Forms.Button();
            this.cbNavigationBookmarkId = new System.Windows.Forms.ComboBox();
            this.lblBookmarkId = new System.Windows.Forms.Label();
            this.btnNavigationDocumentMapLabel = new System.Windows.Forms.Button();
            this.cbNavigationDocumentMapLabel = new System.Windows.Forms.ComboBox();
            this.lblNavigationDocumentMapLabel = new System.Windows.Forms.Label();
            this.tpFilters = new System.Windows.Forms.TabPage();
            this.buttonFiltersExpression = new System.Windows.Forms.Button();
            this.buttonFiltersAdd = new System.Windows.Forms.Button();
            this.buttonFiltersDelete = new System.Windows.Forms.Button();
            this.buttonFiltersDown = new System.Windows.Forms.Button();
            this.buttonFiltersUp = new System.Windows.Forms.Button();
            this.dataGridViewFilters = new System.Windows.Forms.DataGridView();
            this.FiltersExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FiltersOperator = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.FiltersValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelFilterGrid = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGeneralGroupsBeforeRowHeaders)).BeginInit();
            this.tpVisibility.SuspendLayout();
            this.tpNavigation.SuspendLayout();
            this.tpFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tpGeneral);
            this.tabControl.Controls.Add(this.tpVisibility);
            this.tabControl.Controls.Add(this.tpNavigation);
            this.tabControl.Controls.Add(this.tpFilters);
            this.tabControl.Location = new System.Drawing.Point(10, 10);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(416, 382);
            this.tabControl.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpGeneral.Controls.Add(this.nudGeneralGroupsBeforeRowHeaders);
            this.tpGeneral.Controls.Add(this.lblGeneralGroupsBeforeRowHeaders);
            this.tpGeneral.Controls.Add(this.rbGeneralMatrixColumnsExpandRighToLeft);
            this.tpGeneral.Controls.Add(this.rbGeneralMatrixColumnsExpandLeftToRight);
            this.tpGeneral.Controls.Add(this.lblGeneralMatrixColumnsExpand);
            this.tpGeneral.Controls.Add(this.cbGeneralPageBreakFitOnePage);
            this.tpGeneral.Controls.Add(this.cbGeneralPageBreakInsertAfter);
            this.tpGeneral.Controls.Add(this.cbGeneralPageBreakInsertBefore);
            this.tpGeneral.Controls.Add(this.lblPageBreaks);
            this.tpGeneral.Controls.Add(this.cbGeneralDataSetName);
            this.tpGeneral.Controls.Add(this.lblGeneralDataSetName);
            this.tpGeneral.Controls.Add(this.btnGeneralToolTip);
            this.tpGeneral.Controls.Add(this.tbGeneralToolTip);
            this.tpGeneral.Controls.Add(this.lblGeneralToolTip);
            this.tpGeneral.Controls.Add(this.tbGeneralName);
            this.tpGeneral.Controls.Add(this.lblGeneralName);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(408, 356);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            // 
            // nudGeneralGroupsBeforeRowHeaders
            // 
            this.nudGeneralGroupsBeforeRowHeaders.Location = new System.Drawing.Point(26, 270);
            this.nudGeneralGroupsBeforeRowHeaders.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudGeneralGroupsBeforeRowHeaders.Name = "nudGeneralGroupsBeforeRowHeaders";
            this.nudGeneralGroupsBeforeRowHeaders.Size = new System.Drawing.Size(51, 20);
            this.nudGeneralGroupsBeforeRowHeaders.TabIndex = 15;
            // 
            // lblGeneralGroupsBeforeRowHeaders
            // 
            this.lblGeneralGroupsBeforeRowHeaders.AutoSize = true;
            this.lblGeneralGroupsBeforeRowHeaders.Location = new System.Drawing.Point(7, 254);
            this.lblGeneralGroupsBeforeRowHeaders.Name = "lblGeneralGroupsBeforeRowHeaders";
            this.lblGeneralGroupsBeforeRowHeaders.Size = new System.Drawing.Size(138, 13);
            this.lblGeneralGroupsBeforeRowHeaders.TabIndex = 14;
            this.lblGeneralGroupsBeforeRowHeaders.Text = "Groups before row headers:";
            // 
            // rbGeneralMatrixColumnsExpandRighToLeft
            // 
            this.rbGeneralMatrixColumnsExpandRighToLeft.AutoSize = true;
            this.rbGeneralMatrixColumnsExpandRighToLeft.Location = new System.Drawing.Point(26, 221);
            this.rbGeneralMatrixColumnsExpandRighToLeft.Name = "rbGeneralMatrixColumnsExpandRighToLeft";
            this.rbGeneralMatrixColumnsExpandRighToLeft.Size = new System.Drawing.Size(79, 17);
            this.rbGeneralMatrixColumnsExpandRighToLeft.TabIndex = 13;
            this.rbGeneralMatrixColumnsExpandRighToLeft.TabStop = true;
            this.rbGeneralMatrixColumnsExpandRighToLeft.Text = "Right to left";
            this.rbGeneralMatrixColumnsExpandRighToLeft.UseVisualStyleBackColor = true;
            // 
            // rbGeneralMatrixColumnsExpandLeftToRight
            // 
            this.rbGeneralMatrixColumnsExpandLeftToRight.AutoSize = true;
            this.rbGeneralMatrixColumnsExpandLeftToRight.Location = new System.Drawing.Point(26, 198);
            this.rbGeneralMatrixColumnsExpandLeftToRight.Name = "rbGeneralMatrixColumnsExpandLeftToRight";
            this.rbGeneralMatrixColumnsExpandLeftToRight.Size = new System.Drawing.Size(78, 17);
            this.rbGeneralMatrixColumnsExpandLeftToRight.TabIndex = 12;
            this.rbGeneralMatrixColumnsExpandLeftToRight.TabStop = true;
            this.rbGeneralMatrixColumnsExpandLeftToRight.Text = "Left to right";
            this.rbGeneralMatrixColumnsExpandLeftToRight.UseVisualStyleBackColor = true;
            // 
            // lblGeneralMatrixColumnsExpand
            // 
            this.lblGeneralMatrixColumnsExpand.AutoSize = true;
            this.lblGeneralMatrixColumnsExpand.Location = new System.Drawing.Point(7, 182);
            this.lblGeneralMatrixColumnsExpand.Name = "lblGeneralMatrixColumnsExpand";
            this.lblGeneralMatrixColumnsExpand.Size = new System.Drawing.Size(118, 13);
            this.lblGeneralMatrixColumnsExpand.TabIndex = 11;
            this.lblGeneralMatrixColumnsExpand.Text = "Matrix columns expand:";
            // 
            // cbGeneralPageBreakFitOnePage
            // 
            this.cbGeneralPageBreakFitOnePage.AutoSize = true;
            this.cbGeneralPageBreakFitOnePage.Location = new System.Drawing.Point(26, 156);
            this.cbGeneralPageBreakFitOnePage.Name = "cbGeneralPageBreakFitOnePage";
            this.cbGeneralPageBreakFitOnePage.Size = new System.Drawing.Size(198, 17);
            this.cbGeneralPageBreakFitOnePage.TabIndex = 10;
            this.cbGeneralPageBreakFitOnePage.Text = "Fit this matrix on one page if possible";
            this.cbGeneralPageBreakFitOnePage.UseVisualStyleBackColor = true;
            // 
            // cbGeneralPageBreakInsertAfter
            // 
            this.cbGeneralPageBreakInsertAfter.AutoSize = true;
            this.cbGeneralPageBreakInsertAfter.Location = new System.Drawing.Point(26, 132);
            this.cbGeneralPageBreakInsertAfter.Name = "cbGeneralPageBreakInsertAfter";
            this.cbGeneralPageBreakInsertAfter.Size = new System.Drawing.Size(186, 17);
            this.cbGeneralPageBreakInsertAfter.TabIndex = 9;
            this.cbGeneralPageBreakInsertAfter.Text = "Insert page breaks after the matrix";
            this.cbGeneralPageBreakInsertAfter.UseVisualStyleBackColor = true;
            // 
            // cbGeneralPageBreakInsertBefore
            // 
            this.cbGeneralPageBreakInsertBefore.AutoSize = true;
            this.cbGeneralPageBreakInsertBefore.Location = new System.Drawing.Point(26, 108);
            this.cbGeneralPageBreakInsertBefore.Name = "cbGeneralPageBreakInsertBefore";
            this.cbGeneralPageBreakInsertBefore.Size = new System.Drawing.Size(195, 17);
            this.cbGeneralPageBreakInsertBefore.TabIndex = 8;
            this.cbGeneralPageBreakInsertBefore.Text = "Insert page breaks before the matrix";
            this.cbGeneralPageBreakInsertBefore.UseVisualStyleBackColor = true;
            // 
            // lblPageBreaks
            // 
            this.lblPageBreaks.AutoSize = true;
            this.lblPageBreaks.Location = new System.Drawing.Point(7, 92);
            this.lblPageBreaks.Name = "lblPageBreaks";
            this.lblPageBreaks.Size = new System.Drawing.Size(70, 13);
            this.lblPageBreaks.TabIndex = 7;
            this.lblPageBreaks.Text = "Page breaks:";
            // 
            // cbGeneralDataSetName
            // 
            this.cbGeneralDataSetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGeneralDataSetName.FormattingEnabled = true;
            this.cbGeneralDataSetName.Location = new System.Drawing.Point(7, 64);
            this.cbGeneralDataSetName.Name = "cbGeneralDataSetName";
            this.cbGeneralDataSetName.Size = new System.Drawing.Size(384, 21);
            this.cbGeneralDataSetName.TabIndex = 6;
            // 
            // lblGeneralDataSetName
            // 
            this.lblGeneralDataSetName.AutoSize = true;
            this.lblGeneralDataSetName.Location = new System.Drawing.Point(7, 47);
            this.lblGeneralDataSetName.Name = "lblGeneralDataSetName";
            this.lblGeneralDataSetName.Size = new System.Drawing.Size(78, 13);
            this.lblGeneralDataSetName.TabIndex = 5;
            this.lblGeneralDataSetName.Text = "Dataset Name:";
            // 
            // btnGeneralToolTip
            // 
            this.btnGeneralToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGeneralToolTip.Location = new System.Drawing.Point(362, 308);
            this.btnGeneralToolTip.Name = "btnGeneralToolTip";
            this.btnGeneralToolTip.Size = new System.Drawing.Size(29, 23);
            this.btnGeneralToolTip.TabIndex = 4;
            this.btnGeneralToolTip.UseVisualStyleBackColor = true;
            this.btnGeneralToolTip.Visible = false;
            this.btnGeneralToolTip.Click += new System.EventHandler(this.btnGeneralToolTip_Click);
            // 
            // tbGeneralToolTip
            // 
            this.tbGeneralToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbGeneralToolTip.Location = new System.Drawing.Point(7, 310);
            this.tbGeneralToolTip.Name = "tbGeneralToolTip";
            this.tbGeneralToolTip.Size = new System.Drawing.Size(349, 20);
            this.tbGeneralToolTip.TabIndex = 3;
            this.tbGeneralToolTip.Visible = false;
            // 
            // lblGeneralToolTip
            // 
            this.lblGeneralToolTip.AutoSize = true;
            this.lblGeneralToolTip.Location = new System.Drawing.Point(7, 293);
            this.lblGeneralToolTip.Name = "lblGeneralToolTip";
            this.lblGeneralToolTip.Size = new System.Drawing.Size(42, 13);
            this.lblGeneralToolTip.TabIndex = 2;
            this.lblGeneralToolTip.Text = "Tooltip:";
            this.lblGeneralToolTip.Visible = false;
            // 
            // tbGeneralName
            // 
            this.tbGeneralName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbGeneralName.Location = new System.Drawing.Point(10, 24);
            this.tbGeneralName.Name = "tbGeneralName";
            this.tbGeneralName.Size = new System.Drawing.Size(384, 20);
            this.tbGeneralName.TabIndex = 1;
            // 
            // lblGeneralName
            // 
            this.lblGeneralName.AutoSize = true;
            this.lblGeneralName.Location = new System.Drawing.Point(7, 7);
            this.lblGeneralName.Name = "lblGeneralName";
            this.lblGeneralName.Size = new System.Drawing.Size(38, 13);
            this.lblGeneralName.TabIndex = 0;
            this.lblGeneralName.Text = "Name:";
            // 
            // tpVisibility
            // 
            this.tpVisibility.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpVisibility.Controls.Add(this.cbVisibilityReportItem);
            this.tpVisibility.Controls.Add(this.lblVisibilityReportItem);
            this.tpVisibility.Controls.Add(this.cbVisibilityCanBeToggled);
            this.tpVisibility.Controls.Add(this.lblVisibilityInitialVisibility);
            this.tpVisibility.Controls.Add(this.btnVisibilityExpression);
            this.tpVisibility.Controls.Add(this.tbVisibilityExpression);
            this.tpVisibility.Controls.Add(this.rbVisibilityExpression);
            this.tpVisibility.Controls.Add(this.rbVisibilityHidden);
            this.tpVisibility.Controls.Add(this.rbVisibilityVisible);
            this.tpVisibility.Location = new System.Drawing.Point(4, 22);
            this.tpVisibility.Name = "tpVisibility";
            this.tpVisibility.Padding = new System.Windows.Forms.Padding(3);
            this.tpVisibility.Size = new System.Drawing.Size(408, 356);
            this.tpVisibility.TabIndex = 1;
            this.tpVisibility.Text = "Visibility";
            // 
            // cbVisibilityReportItem
            // 
            this.cbVisibilityReportItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVisibilityReportItem.Enabled = false;
            this.cbVisibilityReportItem.FormattingEnabled = true;
            this.cbVisibilityReportItem.Location = new System.Drawing.Point(25, 187);
            this.cbVisibilityReportItem.Name = "cbVisibilityReportItem";
            this.cbVisibilityReportItem.Size = new System.Drawing.Size(228, 21);
            this.cbVisibilityReportItem.TabIndex = 8;
            // 
            // lblVisibilityReportItem
            // 
            this.lblVisibilityReportItem.AutoSize = true;
            this.lblVisibilityReportItem.Enabled = false;
            this.lblVisibilityReportItem.Location = new System.Drawing.Point(22, 170);
            this.lblVisibilityReportItem.Name = "lblVisibilityReportItem";
            this.lblVisibilityReportItem.Size = new System.Drawing.Size(64, 13);
            this.lblVisibilityReportItem.TabIndex = 7;
            this.lblVisibilityReportItem.Text = "Report item:";
            // 
            // cbVisibilityCanBeToggled
            // 
            this.cbVisibilityCanBeToggled.AutoSize = true;
            this.cbVisibilityCanBeToggled.Location = new System.Drawing.Point(10, 150);
            this.cbVisibilityCanBeToggled.Name = "cbVisibilityCanBeToggled";
            this.cbVisibilityCanBeToggled.Size = new System.Drawing.Size(241, 17);
            this.cbVisibilityCanBeToggled.TabIndex = 6;
            this.cbVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
            this.cbVisibilityCanBeToggled.UseVisualStyleBackColor = true;
            this.cbVisibilityCanBeToggled.CheckedChanged += new System.EventHandler(this.cbVisibilityCanBeToggled_CheckedChanged);
            // 
            // lblVisibilityInitialVisibility
            // 
            this.lblVisibilityInitialVisibility.AutoSize = true;
            this.lblVisibilityInitialVisibility.Location = new System.Drawing.Point(7, 21);
            this.lblVisibilityInitialVisibility.Name = "lblVisibilityInitialVisibility";
            this.lblVisibilityInitialVisibility.Size = new System.Drawing.Size(72, 13);
            this.lblVisibilityInitialVisibility.TabIndex = 0;
            this.lblVisibilityInitialVisibility.Text = "Initial visibility:";
            // 
            // btnVisibilityExpression
            // 
            this.btnVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVisibilityExpression.Enabled = false;
            this.btnVisibilityExpression.Location = new System.Drawing.Point(367, 81);
            this.btnVisibilityExpression.Name = "btnVisibilityExpression";
            this.btnVisibilityExpression.Size = new System.Drawing.Size(29, 23);
            this.btnVisibilityExpression.TabIndex = 5;
            this.btnVisibilityExpression.UseVisualStyleBackColor = true;
            this.btnVisibilityExpression.Click += new System.EventHandler(this.btnVisibilityExpression_Click);
            // 
            // tbVisibilityExpression
            // 
            this.tbVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVisibilityExpression.Enabled = false;
            this.tbVisibilityExpression.Location = new System.Drawing.Point(199, 82);
            this.tbVisibilityExpression.Name = "tbVisibilityExpression";
            this.tbVisibilityExpression.Size = new System.Drawing.Size(159, 20);
            this.tbVisibilityExpression.TabIndex = 4;
            // 
            // rbVisibilityExpression
            // 
            this.rbVisibilityExpression.AutoSize = true;
            this.rbVisibilityExpression.Location = new System.Drawing.Point(25, 85);
            this.rbVisibilityExpression.Name = "rbVisibilityExpression";
            this.rbVisibilityExpression.Size = new System.Drawing.Size(79, 17);
            this.rbVisibilityExpression.TabIndex = 3;
            this.rbVisibilityExpression.Text = "Expression:";
            this.rbVisibilityExpression.UseVisualStyleBackColor = true;
            this.rbVisibilityExpression.CheckedChanged += new System.EventHandler(this.rbVisibilityExpression_CheckedChanged);
            // 
            // rbVisibilityHidden
            // 
            this.rbVisibilityHidden.AutoSize = true;
            this.rbVisibilityHidden.Location = new System.Drawing.Point(25, 61);
            this.rbVisibilityHidden.Name = "rbVisibilityHidden";
            this.rbVisibilityHidden.Size = new System.Drawing.Size(59, 17);
            this.rbVisibilityHidden.TabIndex = 2;
            this.rbVisibilityHidden.Text = "Hidden";
            this.rbVisibilityHidden.UseVisualStyleBackColor = true;
            // 
            // rbVisibilityVisible
            // 
            this.rbVisibilityVisible.AutoSize = true;
            this.rbVisibilityVisible.Checked = true;
            this.rbVisibilityVisible.Location = new System.Drawing.Point(25, 37);
            this.rbVisibilityVisible.Name = "rbVisibilityVisible";
            this.rbVisibilityVisible.Size = new System.Drawing.Size(55, 17);
            this.rbVisibilityVisible.TabIndex = 1;
            this.rbVisibilityVisible.TabStop = true;
            this.rbVisibilityVisible.Text = "Visible";
            this.rbVisibilityVisible.UseVisualStyleBackColor = true;
            // 
            // tpNavigation
            // 
            this.tpNavigation.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpNavigation.Controls.Add(this.btnNavigationBookmarkId);
            this.tpNavigation.Controls.Add(this.cbNavigationBookmarkId);
            this.tpNavigation.Controls.Add(this.lblBookmarkId);
            this.tpNavigation.Controls.Add(this.btnNavigationDocumentMapLabel);
            this.tpNavigation.Controls.Add(this.cbNavigationDocumentMapLabel);
            this.tpNavigation.Controls.Add(this.lblNavigationDocumentMapLabel);
            this.tpNavigation.Location = new System.Drawing.Point(4, 22);
            this.tpNavigation.Name = "tpNavigation";
            this.tpNavigation.Padding = new System.Windows.Forms.Padding(3);
            this.tpNavigation.Size = new System.Drawing.Size(408, 356);
            this.tpNavigation.TabIndex = 2;
            this.tpNavigation.Text = "Navigation";
            // 
            // btnNavigationBookmarkId
            // 
            this.btnNavigationBookmarkId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationBookmarkId.Location = new System.Drawing.Point(360, 86);
            this.btnNavigationBookmarkId.Name = "btnNavigationBookmarkId";
            this.btnNavigationBookmarkId.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationBookmarkId.TabIndex = 5;
            this.btnNavigationBookmarkId.UseVisualStyleBackColor = true;
            this.btnNavigationBookmarkId.Click += new System.EventHandler(this.btnNavigationBookmarkId_Click);
            // 
            // cbNavigationBookmarkId
            // 
            this.cbNavigationBookmarkId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationBookmarkId.FormattingEnabled = true;
            this.cbNavigationBookmarkId.Location = new System.Drawing.Point(9, 88);
            this.cbNavigationBookmarkId.Name = "cbNavigationBookmarkId";
            this.cbNavigationBookmarkId.Size = new System.Drawing.Size(345, 21);
            this.cbNavigationBookmarkId.TabIndex = 4;
            // 
            // lblBookmarkId
            // 
            this.lblBookmarkId.AutoSize = true;
            this.lblBookmarkId.Location = new System.Drawing.Point(6, 71);
            this.lblBookmarkId.Name = "lblBookmarkId";
            this.lblBookmarkId.Size = new System.Drawing.Size(72, 13);
            this.lblBookmarkId.TabIndex = 3;
            this.lblBookmarkId.Text = "Bookmark ID:";
            // 
            // btnNavigationDocumentMapLabel
            // 
            this.btnNavigationDocumentMapLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationDocumentMapLabel.Location = new System.Drawing.Point(360, 43);
            this.btnNavigationDocumentMapLabel.Name = "btnNavigationDocumentMapLabel";
            this.btnNavigationDocumentMapLabel.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationDocumentMapLabel.TabIndex = 2;
            this.btnNavigationDocumentMapLabel.UseVisualStyleBackColor = true;
            this.btnNavigationDocumentMapLabel.Click += new System.EventHandler(this.btnNavigationDocumentMapLabel_Click);
            // 
            // cbNavigationDocumentMapLabel
            // 
            this.cbNavigationDocumentMapLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationDocumentMapLabel.FormattingEnabled = true;
            this.cbNavigationDocumentMapLabel.Location = new System.Drawing.Point(9, 43);
            this.cbNavigationDocumentMapLabel.Name = "cbNavigationDocumentMapLabel";
            this.cbNavigationDocumentMapLabel.Size = new System.Drawing.Size(345, 21);
            this.cbNavigationDocumentMapLabel.TabIndex = 1;
            // 
            // lblNavigationDocumentMapLabel
            // 
            this.lblNavigationDocumentMapLabel.AutoSize = true;
            this.lblNavigationDocumentMapLabel.Location = new System.Drawing.Point(6, 26);
            this.lblNavigationDocumentMapLabel.Name = "lblNavigationDocumentMapLabel";
            this.lblNavigationDocumentMapLabel.Size = new System.Drawing.Size(107, 13);
            this.lblNavigationDocumentMapLabel.TabIndex = 0;
            this.lblNavigationDocumentMapLabel.Text = "Document map label:";
            // 
            // tpFilters
            // 
            this.tpFilters.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpFilters.Controls.Add(this.buttonFiltersExpression);
            this.tpFilters.Controls.Add(this.buttonFiltersAdd);
            this.tpFilters.Controls.Add(this.buttonFiltersDelete);
            this.tpFilters.Controls.Add(this.buttonFiltersDown);
            this.tpFilters.Controls.Add(this.buttonFiltersUp);
            this.tpFilters.Controls.Add(this.dataGridViewFilters);
            this.tpFilters.Controls.Add(this.labelFilterGrid);
            this.tpFilters.Location = new System.Drawing.Point(4, 22);
            this.tpFilters.Name = "tpFilters";
            this.tpFilters.Padding = new System.Windows.Forms.Padding(3);
            this.tpFilters.Size = new System.Drawing.Size(408, 356);
            this.tpFilters.TabIndex = 4;
            this.tpFilters.Text = "Filters";
            // 
            // buttonFiltersExpression
            // 
            this.buttonFiltersExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFiltersExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonFiltersExpression.Location = new System.Drawing.Point(379, 48);
            this.buttonFiltersExpression.Name = "buttonFiltersExpression";
            this.buttonFiltersExpression.Size = new System.Drawing.Size(23, 23);
            this.buttonFiltersExpression.TabIndex = 3;
            this.buttonFiltersExpression.UseVisualStyleBackColor = true;
            this.buttonFiltersExpression.Click += new System.EventHandler(this.buttonFiltersExpression_Click);
            // 
            // buttonFiltersAdd
            // 
            this.buttonFiltersAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFiltersAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
            this.buttonFiltersAdd.Location = new System.Drawing.Point(379, 19);
            this.buttonFiltersAdd.Name = "buttonFiltersAdd";
            this.buttonFiltersAdd.Size = new System.Drawing.Size(23, 23);
            this.buttonFiltersAdd.TabIndex = 2;
            this.buttonFiltersAdd.UseVisualStyleBackColor = true;
            this.buttonFiltersAdd.Click += new System.EventHandler(this.buttonFiltersAdd_Click);
            // 
            // buttonFiltersDelete
            // 
            this.buttonFiltersDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFiltersDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
            this.buttonFiltersDelete.Location = new System.Drawing.Point(379, 135);
            this.buttonFiltersDelete.Name = "buttonFiltersDelete";
            this.buttonFiltersDelete.Size = new System.Drawing.Size(23, 23);
            this.buttonFiltersDelete.TabIndex = 6;
            this.buttonFiltersDelete.UseVisualStyleBackColor = true;
            this.buttonFiltersDelete.Click += new System.EventHandler(this.buttonFiltersDelete_Click);
            // 
            // buttonFiltersDown
            // 
            this.buttonFiltersDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFiltersDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
            this.buttonFiltersDown.Location = new System.Drawing.Point(379, 106);
            this.buttonFiltersDown.Name = "buttonFiltersDown";
            this.buttonFiltersDown.Size = new System.Drawing.Size(23, 23);
            this.buttonFiltersDown.TabIndex = 5;
            this.buttonFiltersDown.UseVisualStyleBackColor = true;
            this.buttonFiltersDown.Click += new System.EventHandler(this.buttonFiltersDown_Click);
            // 
            // buttonFiltersUp
            // 
            this.buttonFiltersUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFiltersUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
            this.buttonFiltersUp.Location = new System.Drawing.Point(379, 77);
            this.buttonFiltersUp.Name = "buttonFiltersUp";
            this.buttonFiltersUp.Size = new System.Drawing.Size(23, 23);
            this.buttonFiltersUp.TabIndex = 4;
            this.buttonFiltersUp.UseVisualStyleBackColor = true;
            this.buttonFiltersUp.Click += new System.EventHandler(this.buttonFiltersUp_Click);
            // 
            // dataGridViewFilters
            // 
            this.dataGridViewFilters.AllowUserToAddRows = false;
            this.dataGridViewFilters.AllowUserToDeleteRows = false;
            this.dataGridViewFilters.AllowUserToResizeRows = false;
            this.dataGridViewFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewFilters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewFilters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFilters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FiltersExpression,
            this.FiltersOperator,
            this.FiltersValue});
            this.dataGridViewFilters.Location = new System.Drawing.Point(6, 19);
            this.dataGridViewFilters.MultiSelect = false;
            this.dataGridViewFilters.Name = "dataGridViewFilters";
            this.dataGridViewFilters.RowHeadersVisible = false;
            this.dataGridViewFilters.RowHeadersWidth = 30;
            this.dataGridViewFilters.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewFilters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewFilters.Size = new System.Drawing.Size(367, 331);
            this.dataGridViewFilters.TabIndex = 1;
            this.dataGridViewFilters.SelectionChanged += new System.EventHandler(this.dataGridViewFilters_SelectionChanged);
            // 
            // FiltersExpression
            // 
            this.FiltersExpression.HeaderText = "Expression";
            this.FiltersExpression.Name = "FiltersExpression";
            this.FiltersExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.FiltersExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.FiltersExpression.Width = 174;
            // 
            // FiltersOperator
            // 
            this.FiltersOperator.HeaderText = "Operator";
            this.FiltersOperator.Items.AddRange(new object[] {
            "=",
            "Like",
            "!=",
            ">",
            ">=",
            "<",
            "<=",
            "Top N",
            "Bottom N",
            "Top %",
            "Bottom %",
            "In",
            "Between"});
            this.FiltersOperator.Name = "FiltersOperator";
            this.FiltersOperator.Width = 70;
            // 
            // FiltersValue
            // 
            this.FiltersValue.HeaderText = "Value";
            this.FiltersValue.Name = "FiltersValue";
            this.FiltersValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.FiltersValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.FiltersValue.Width = 120;
            // 
            // labelFilterGrid
            // 
            this.labelFilterGrid.AutoSize = true;
            this.labelFilterGrid.Location = new System.Drawing.Point(6, 3);
            this.labelFilterGrid.Name = "labelFilterGrid";
            this.labelFilterGrid.Size = new System.Drawing.Size(52, 13);
            this.labelFilterGrid.TabIndex = 0;
            this.labelFilterGrid.Text = "Filter grid:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(269, 398);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(350, 398);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // MatrixProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(441, 431);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(449, 465);
            this.Name = "MatrixProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MatrixProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MatrixProperties_FormClosing);
            this.tabControl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGeneralGroupsBeforeRowHeaders)).EndInit();
            this.tpVisibility.ResumeLayout(false);
            this.tpVisibility.PerformLayout();
            this.tpNavigation.ResumeLayout(false);
            this.tpNavigation.PerformLayout();
            this.tpFilters.ResumeLayout(false);
            this.tpFilters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpVisibility;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbGeneralToolTip;
        private System.Windows.Forms.Label lblGeneralToolTip;
        private System.Windows.Forms.TextBox tbGeneralName;
        private System.Windows.Forms.Label lblGeneralName;
        private System.Windows.Forms.TabPage tpNavigation;
        private System.Windows.Forms.TabPage tpFilters;
        private System.Windows.Forms.Label lblGeneralMatrixColumnsExpand;
        private System.Windows.Forms.CheckBox cbGeneralPageBreakFitOnePage;
        private System.Windows.Forms.CheckBox cbGeneralPageBreakInsertAfter;
        private System.Windows.Forms.CheckBox cbGeneralPageBreakInsertBefore;
        private System.Windows.Forms.Label lblPageBreaks;
        private System.Windows.Forms.ComboBox cbGeneralDataSetName;
        private System.Windows.Forms.Label lblGeneralDataSetName;
        private System.Windows.Forms.Button btnGeneralToolTip;
        private System.Windows.Forms.Label lblVisibilityInitialVisibility;
        private System.Windows.Forms.Button btnVisibilityExpression;
        private System.Windows.Forms.TextBox tbVisibilityExpression;
        private System.Windows.Forms.RadioButton rbVisibilityExpression;
        private System.Windows.Forms.RadioButton rbVisibilityHidden;
        private System.Windows.Forms.RadioButton rbVisibilityVisible;
        private System.Windows.Forms.ComboBox cbVisibilityReportItem;
        private System.Windows.Forms.Label lblVisibilityReportItem;
        private System.Windows.Forms.CheckBox cbVisibilityCanBeToggled;
        private System.Windows.Forms.Button btnNavigationBookmarkId;
        private System.Windows.Forms.ComboBox cbNavigationBookmarkId;
        private System.Windows.Forms.Label lblBookmarkId;
        private System.Windows.Forms.Button btnNavigationDocumentMapLabel;
        private System.Windows.Forms.ComboBox cbNavigationDocumentMapLabel;
        private System.Windows.Forms.Label lblNavigationDocumentMapLabel;
        private System.Windows.Forms.Button buttonFiltersExpression;
        private System.Windows.Forms.Button buttonFiltersAdd;
        private System.Windows.Forms.Button buttonFiltersDelete;
        private System.Windows.Forms.Button buttonFiltersDown;
        private System.Windows.Forms.Button buttonFiltersUp;
        private System.Windows.Forms.DataGridView dataGridViewFilters;
        private System.Windows.Forms.Label labelFilterGrid;
        private System.Windows.Forms.NumericUpDown nudGeneralGroupsBeforeRowHeaders;
        private System.Windows.Forms.Label lblGeneralGroupsBeforeRowHeaders;
        private System.Windows.Forms.RadioButton rbGeneralMatrixColumnsExpandRighToLeft;
        private System.Windows.Forms.RadioButton rbGeneralMatrixColumnsExpandLeftToRight;
        private System.Windows.Forms.DataGridViewTextBoxColumn FiltersExpression;
        private System.Windows.Forms.DataGridViewComboBoxColumn FiltersOperator;
        private System.Windows.Forms.DataGridViewTextBoxColumn FiltersValue;
    }
}
