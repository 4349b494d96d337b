namespace CyraVex.Designer.RDLReport
{
    partial class ImageProperties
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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.cbImageSizing = new System.Windows.Forms.ComboBox();
            this.lblImageSizing = new System.Windows.Forms.Label();
            this.gbImageSource = new System.Windows.Forms.GroupBox();
            this.btnDatabaseImage = new System.Windows.Forms.Button();
            this.btnDatabaseImageExpression = new System.Windows.Forms.Button();
            this.cbDatabaseImage = new System.Windows.Forms.ComboBox();
            this.rbImageSourceDatabase = new System.Windows.Forms.RadioButton();
            this.btnEmbededImageExpression = new System.Windows.Forms.Button();
            this.btnExternalImageExpression = new System.Windows.Forms.Button();
            this.btnEmbededImage = new System.Windows.Forms.Button();
            this.cbExternalImage = new System.Windows.Forms.ComboBox();
            this.rbImageSourceExternal = new System.Windows.Forms.RadioButton();
            this.cbEmbededImage = new System.Windows.Forms.ComboBox();
            this.rbImageSourceEmbeded = new System.Windows.Forms.RadioButton();
            this.cbGeneralDataRegion = new System.Windows.Forms.ComboBox();
            this.lblGeneralDataRegion = new System.Windows.Forms.Label();
            this.cbGeneralRepeat = new System.Windows.Forms.CheckBox();
            this.btnGeneralToolTip = new System.Windows.Forms.Button();
            this.tbGeneralToolTip = new System.Windows.Forms.TextBox();
            this.lblGeneralToolTip = new System.Windows.Forms.Label();
            this.tbGeneralName = new System.Windows.Forms.TextBox();
            this.lblGeneralName = new System.Windows.Forms.Label();
            this.tpVisibility = new System.Windows.Forms.TabPage();
            this.cbVisibilityExpression = new System.Windows.Forms.ComboBox();
            this.cbVisibilityReportItem = new System.Windows.Forms.ComboBox();
            this.lblVisibilityReportItem = new System.Windows.Forms.Label();
            this.cbVisibilityCanBeToggled = new System.Windows.Forms.CheckBox();
            this.lblVisibilityInitialVisibility = new System.Windows.Forms.Label();
            this.btnVisibilityExpression = new System.Windows.Forms.Button();
            this.rbVisibilityExpression = new System.Windows.Forms.RadioButton();
            this.rbVisibilityHidden = new System.Windows.Forms.RadioButton();
            this.rbVisibilityVisible = new System.Windows.Forms.RadioButton();
            this.tpNavigation = new System.Windows.Forms.TabPage();
            this.gbNavigationHyperlinkAction = new System.Windows.Forms.GroupBox();
            this.btnNavigationGoToReportParameters = new System.Windows.Forms.Button();
            this.btnNavigationGoToReportExpression = new System.Windows.Forms.Button();
            this.tbNavigationGoToReport = new System.Windows.Forms.TextBox();
            this.rbNavigationGoToReport = new System.Windows.Forms.RadioButton();
            this.btnNavigationGoToHyperlink = new System.Windows.Forms.Button();
            this.cbNavigationGoToHyperlink = new System.Windows.Forms.ComboBox();
            this.rbNavigationGoToHyperlink = new System.Windows.Forms.RadioButton();
            this.btnNavigationGoToBookmark = new System.Windows.Forms.Button();
            this.cbNavigationGoToBookmark = new System.Windows.Forms.ComboBox();
            this.rbNavigationGoToBookmark = new System.Windows.Forms.RadioButton();
            this.rbNavigationNone = new System.Windows.Forms.RadioButton();
            this.btnNavigationBookmarkId = new System.Windows.Forms.Button();
            this.cbNavigationBookmarkId = new System.Windows.Forms.ComboBox();
            this.lblBookmarkId = new System.Windows.Forms.Label();
            this.btnNavigationDocumentMapLabel = new System.Windows.Forms.Button();
            this.cbNavigationDocumentMapLabel = new System.Windows.Forms.ComboBox();
            this.lblNavigationDocumentMapLabel = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.gbImageSource.SuspendLayout();
            this.tpVisibility.SuspendLayout();
            this.tpNavigation.SuspendLayout();
            this.gbNavigationHyperlinkAction.SuspendLayout();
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
            this.tabControl.Location = new System.Drawing.Point(10, 10);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(447, 443);
            this.tabControl.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpGeneral.Controls.Add(this.cbImageSizing);
            this.tpGeneral.Controls.Add(this.lblImageSizing);
            this.tpGeneral.Controls.Add(this.gbImageSource);
            this.tpGeneral.Controls.Add(this.cbGeneralDataRegion);
            this.tpGeneral.Controls.Add(this.lblGeneralDataRegion);
            this.tpGeneral.Controls.Add(this.cbGeneralRepeat);
            this.tpGeneral.Controls.Add(this.btnGeneralToolTip);
            this.tpGeneral.Controls.Add(this.tbGeneralToolTip);
            this.tpGeneral.Controls.Add(this.lblGeneralToolTip);
            this.tpGeneral.Controls.Add(this.tbGeneralName);
            this.tpGeneral.Controls.Add(this.lblGeneralName);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(439, 417);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            // 
            // cbImageSizing
            // 
            this.cbImageSizing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbImageSizing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImageSizing.FormattingEnabled = true;
            this.cbImageSizing.Location = new System.Drawing.Point(9, 255);
            this.cbImageSizing.Name = "cbImageSizing";
            this.cbImageSizing.Size = new System.Drawing.Size(375, 21);
            this.cbImageSizing.TabIndex = 10;
            // 
            // lblImageSizing
            // 
            this.lblImageSizing.AutoSize = true;
            this.lblImageSizing.Location = new System.Drawing.Point(9, 239);
            this.lblImageSizing.Name = "lblImageSizing";
            this.lblImageSizing.Size = new System.Drawing.Size(38, 13);
            this.lblImageSizing.TabIndex = 9;
            this.lblImageSizing.Text = "Sizing:";
            // 
            // gbImageSource
            // 
            this.gbImageSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbImageSource.Controls.Add(this.btnDatabaseImage);
            this.gbImageSource.Controls.Add(this.btnDatabaseImageExpression);
            this.gbImageSource.Controls.Add(this.cbDatabaseImage);
            this.gbImageSource.Controls.Add(this.rbImageSourceDatabase);
            this.gbImageSource.Controls.Add(this.btnEmbededImageExpression);
            this.gbImageSource.Controls.Add(this.btnExternalImageExpression);
            this.gbImageSource.Controls.Add(this.btnEmbededImage);
            this.gbImageSource.Controls.Add(this.cbExternalImage);
            this.gbImageSource.Controls.Add(this.rbImageSourceExternal);
            this.gbImageSource.Controls.Add(this.cbEmbededImage);
            this.gbImageSource.Controls.Add(this.rbImageSourceEmbeded);
            this.gbImageSource.Location = new System.Drawing.Point(10, 50);
            this.gbImageSource.Name = "gbImageSource";
            this.gbImageSource.Size = new System.Drawing.Size(416, 186);
            this.gbImageSource.TabIndex = 8;
            this.gbImageSource.TabStop = false;
            this.gbImageSource.Text = "Image source";
            // 
            // btnDatabaseImage
            // 
            this.btnDatabaseImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDatabaseImage.Enabled = false;
            this.btnDatabaseImage.Location = new System.Drawing.Point(345, 144);
            this.btnDatabaseImage.Name = "btnDatabaseImage";
            this.btnDatabaseImage.Size = new System.Drawing.Size(29, 23);
            this.btnDatabaseImage.TabIndex = 9;
            this.btnDatabaseImage.UseVisualStyleBackColor = true;
            this.btnDatabaseImage.Click += new System.EventHandler(this.btnDatabaseImage_Click);
            // 
            // btnDatabaseImageExpression
            // 
            this.btnDatabaseImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDatabaseImageExpression.Location = new System.Drawing.Point(380, 144);
            this.btnDatabaseImageExpression.Name = "btnDatabaseImageExpression";
            this.btnDatabaseImageExpression.Size = new System.Drawing.Size(29, 23);
            this.btnDatabaseImageExpression.TabIndex = 10;
            this.btnDatabaseImageExpression.UseVisualStyleBackColor = true;
            this.btnDatabaseImageExpression.Click += new System.EventHandler(this.btnDatabaseImageExpression_Click);
            // 
            // cbDatabaseImage
            // 
            this.cbDatabaseImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDatabaseImage.Enabled = false;
            this.cbDatabaseImage.FormattingEnabled = true;
            this.cbDatabaseImage.Location = new System.Drawing.Point(20, 146);
            this.cbDatabaseImage.Name = "cbDatabaseImage";
            this.cbDatabaseImage.Size = new System.Drawing.Size(319, 21);
            this.cbDatabaseImage.TabIndex = 8;
            // 
            // rbImageSourceDatabase
            // 
            this.rbImageSourceDatabase.AutoSize = true;
            this.rbImageSourceDatabase.Location = new System.Drawing.Point(6, 122);
            this.rbImageSourceDatabase.Name = "rbImageSourceDatabase";
            this.rbImageSourceDatabase.Size = new System.Drawing.Size(74, 17);
            this.rbImageSourceDatabase.TabIndex = 7;
            this.rbImageSourceDatabase.Text = "Database:";
            this.rbImageSourceDatabase.UseVisualStyleBackColor = true;
            this.rbImageSourceDatabase.CheckedChanged += new System.EventHandler(this.rbImageSourceDatabase_CheckedChanged);
            // 
            // btnEmbededImageExpression
            // 
            this.btnEmbededImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEmbededImageExpression.Enabled = false;
            this.btnEmbededImageExpression.Location = new System.Drawing.Point(380, 41);
            this.btnEmbededImageExpression.Name = "btnEmbededImageExpression";
            this.btnEmbededImageExpression.Size = new System.Drawing.Size(29, 23);
            this.btnEmbededImageExpression.TabIndex = 3;
            this.btnEmbededImageExpression.UseVisualStyleBackColor = true;
            this.btnEmbededImageExpression.Click += new System.EventHandler(this.btnEmbededImageExpression_Click);
            // 
            // btnExternalImageExpression
            // 
            this.btnExternalImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExternalImageExpression.Enabled = false;
            this.btnExternalImageExpression.Location = new System.Drawing.Point(380, 91);
            this.btnExternalImageExpression.Name = "btnExternalImageExpression";
            this.btnExternalImageExpression.Size = new System.Drawing.Size(29, 23);
            this.btnExternalImageExpression.TabIndex = 6;
            this.btnExternalImageExpression.UseVisualStyleBackColor = true;
            this.btnExternalImageExpression.Click += new System.EventHandler(this.btnExternalImageExpression_Click);
            // 
            // btnEmbededImage
            // 
            this.btnEmbededImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEmbededImage.Location = new System.Drawing.Point(345, 41);
            this.btnEmbededImage.Name = "btnEmbededImage";
            this.btnEmbededImage.Size = new System.Drawing.Size(29, 23);
            this.btnEmbededImage.TabIndex = 2;
            this.btnEmbededImage.UseVisualStyleBackColor = true;
            this.btnEmbededImage.Click += new System.EventHandler(this.btnEmbededImage_Click);
            // 
            // cbExternalImage
            // 
            this.cbExternalImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbExternalImage.Enabled = false;
            this.cbExternalImage.FormattingEnabled = true;
            this.cbExternalImage.Location = new System.Drawing.Point(20, 93);
            this.cbExternalImage.Name = "cbExternalImage";
            this.cbExternalImage.Size = new System.Drawing.Size(354, 21);
            this.cbExternalImage.TabIndex = 5;
            // 
            // rbImageSourceExternal
            // 
            this.rbImageSourceExternal.AutoSize = true;
            this.rbImageSourceExternal.Location = new System.Drawing.Point(5, 70);
            this.rbImageSourceExternal.Name = "rbImageSourceExternal";
            this.rbImageSourceExternal.Size = new System.Drawing.Size(66, 17);
            this.rbImageSourceExternal.TabIndex = 4;
            this.rbImageSourceExternal.Text = "External:";
            this.rbImageSourceExternal.UseVisualStyleBackColor = true;
            this.rbImageSourceExternal.CheckedChanged += new System.EventHandler(this.rbExternalImage_CheckedChanged);
            // 
            // cbEmbededImage
            // 
            this.cbEmbededImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEmbededImage.Enabled = false;
            this.cbEmbededImage.FormattingEnabled = true;
            this.cbEmbededImage.Location = new System.Drawing.Point(20, 43);
            this.cbEmbededImage.Name = "cbEmbededImage";
            this.cbEmbededImage.Size = new System.Drawing.Size(319, 21);
            this.cbEmbededImage.TabIndex = 1;
            // 
            // rbImageSourceEmbeded
            // 
            this.rbImageSourceEmbeded.AutoSize = true;
            this.rbImageSourceEmbeded.Location = new System.Drawing.Point(6, 19);
            this.rbImageSourceEmbeded.Name = "rbImageSourceEmbeded";
            this.rbImageSourceEmbeded.Size = new System.Drawing.Size(73, 17);
            this.rbImageSourceEmbeded.TabIndex = 0;
            this.rbImageSourceEmbeded.Text = "Embeded:";
            this.rbImageSourceEmbeded.UseVisualStyleBackColor = true;
            this.rbImageSourceEmbeded.CheckedChanged += new System.EventHandler(this.rbImageSourceEmbeded_CheckedChanged);
            // 
            // cbGeneralDataRegion
            // 
            this.cbGeneralDataRegion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGeneralDataRegion.FormattingEnabled = true;
            this.cbGeneralDataRegion.Location = new System.Drawing.Point(31, 327);
            this.cbGeneralDataRegion.Name = "cbGeneralDataRegion";
            this.cbGeneralDataRegion.Size = new System.Drawing.Size(354, 21);
            this.cbGeneralDataRegion.TabIndex = 7;
            this.cbGeneralDataRegion.Visible = false;
            // 
            // lblGeneralDataRegion
            // 
            this.lblGeneralDataRegion.AutoSize = true;
            this.lblGeneralDataRegion.Location = new System.Drawing.Point(28, 311);
            this.lblGeneralDataRegion.Name = "lblGeneralDataRegion";
            this.lblGeneralDataRegion.Size = new System.Drawing.Size(65, 13);
            this.lblGeneralDataRegion.TabIndex = 6;
            this.lblGeneralDataRegion.Text = "Data region:";
            this.lblGeneralDataRegion.Visible = false;
            // 
            // cbGeneralRepeat
            // 
            this.cbGeneralRepeat.AutoSize = true;
            this.cbGeneralRepeat.Checked = true;
            this.cbGeneralRepeat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGeneralRepeat.Location = new System.Drawing.Point(10, 291);
            this.cbGeneralRepeat.Name = "cbGeneralRepeat";
            this.cbGeneralRepeat.Size = new System.Drawing.Size(262, 17);
            this.cbGeneralRepeat.TabIndex = 5;
            this.cbGeneralRepeat.Text = "Repeat report item with data region on every page";
            this.cbGeneralRepeat.UseVisualStyleBackColor = true;
            this.cbGeneralRepeat.Visible = false;
            this.cbGeneralRepeat.CheckedChanged += new System.EventHandler(this.cbGeneralRepeat_CheckedChanged);
            // 
            // btnGeneralToolTip
            // 
            this.btnGeneralToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGeneralToolTip.Location = new System.Drawing.Point(390, 366);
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
            this.tbGeneralToolTip.Location = new System.Drawing.Point(9, 368);
            this.tbGeneralToolTip.Name = "tbGeneralToolTip";
            this.tbGeneralToolTip.Size = new System.Drawing.Size(375, 20);
            this.tbGeneralToolTip.TabIndex = 3;
            this.tbGeneralToolTip.Visible = false;
            // 
            // lblGeneralToolTip
            // 
            this.lblGeneralToolTip.AutoSize = true;
            this.lblGeneralToolTip.Location = new System.Drawing.Point(9, 351);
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
            this.tbGeneralName.Size = new System.Drawing.Size(375, 20);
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
            this.tpVisibility.Controls.Add(this.cbVisibilityExpression);
            this.tpVisibility.Controls.Add(this.cbVisibilityReportItem);
            this.tpVisibility.Controls.Add(this.lblVisibilityReportItem);
            this.tpVisibility.Controls.Add(this.cbVisibilityCanBeToggled);
            this.tpVisibility.Controls.Add(this.lblVisibilityInitialVisibility);
            this.tpVisibility.Controls.Add(this.btnVisibilityExpression);
            this.tpVisibility.Controls.Add(this.rbVisibilityExpression);
            this.tpVisibility.Controls.Add(this.rbVisibilityHidden);
            this.tpVisibility.Controls.Add(this.rbVisibilityVisible);
            this.tpVisibility.Location = new System.Drawing.Point(4, 22);
            this.tpVisibility.Name = "tpVisibility";
            this.tpVisibility.Padding = new System.Windows.Forms.Padding(3);
            this.tpVisibility.Size = new System.Drawing.Size(439, 417);
            this.tpVisibility.TabIndex = 1;
            this.tpVisibility.Text = "Visibility";
            // 
            // cbVisibilityExpression
            // 
            this.cbVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVisibilityExpression.Enabled = false;
            this.cbVisibilityExpression.FormattingEnabled = true;
            this.cbVisibilityExpression.Location = new System.Drawing.Point(227, 82);
            this.cbVisibilityExpression.Name = "cbVisibilityExpression";
            this.cbVisibilityExpression.Size = new System.Drawing.Size(151, 21);
            this.cbVisibilityExpression.TabIndex = 4;
            // 
            // cbVisibilityReportItem
            // 
            this.cbVisibilityReportItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVisibilityReportItem.Enabled = false;
            this.cbVisibilityReportItem.FormattingEnabled = true;
            this.cbVisibilityReportItem.Location = new System.Drawing.Point(25, 187);
            this.cbVisibilityReportItem.Name = "cbVisibilityReportItem";
            this.cbVisibilityReportItem.Size = new System.Drawing.Size(359, 21);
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
            this.btnVisibilityExpression.Location = new System.Drawing.Point(390, 80);
            this.btnVisibilityExpression.Name = "btnVisibilityExpression";
            this.btnVisibilityExpression.Size = new System.Drawing.Size(29, 23);
            this.btnVisibilityExpression.TabIndex = 5;
            this.btnVisibilityExpression.UseVisualStyleBackColor = true;
            this.btnVisibilityExpression.Click += new System.EventHandler(this.btnVisibilityExpression_Click);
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
            this.tpNavigation.Controls.Add(this.gbNavigationHyperlinkAction);
            this.tpNavigation.Controls.Add(this.btnNavigationBookmarkId);
            this.tpNavigation.Controls.Add(this.cbNavigationBookmarkId);
            this.tpNavigation.Controls.Add(this.lblBookmarkId);
            this.tpNavigation.Controls.Add(this.btnNavigationDocumentMapLabel);
            this.tpNavigation.Controls.Add(this.cbNavigationDocumentMapLabel);
            this.tpNavigation.Controls.Add(this.lblNavigationDocumentMapLabel);
            this.tpNavigation.Location = new System.Drawing.Point(4, 22);
            this.tpNavigation.Name = "tpNavigation";
            this.tpNavigation.Padding = new System.Windows.Forms.Padding(3);
            this.tpNavigation.Size = new System.Drawing.Size(439, 417);
            this.tpNavigation.TabIndex = 2;
            this.tpNavigation.Text = "Navigation";
            // 
            // gbNavigationHyperlinkAction
            // 
            this.gbNavigationHyperlinkAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToReportParameters);
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToReportExpression);
            this.gbNavigationHyperlinkAction.Controls.Add(this.tbNavigationGoToReport);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationGoToReport);
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToHyperlink);
            this.gbNavigationHyperlinkAction.Controls.Add(this.cbNavigationGoToHyperlink);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationGoToHyperlink);
            this.gbNavigationHyperlinkAction.Controls.Add(this.btnNavigationGoToBookmark);
            this.gbNavigationHyperlinkAction.Controls.Add(this.cbNavigationGoToBookmark);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationGoToBookmark);
            this.gbNavigationHyperlinkAction.Controls.Add(this.rbNavigationNone);
            this.gbNavigationHyperlinkAction.Location = new System.Drawing.Point(10, 119);
            this.gbNavigationHyperlinkAction.Name = "gbNavigationHyperlinkAction";
            this.gbNavigationHyperlinkAction.Size = new System.Drawing.Size(416, 216);
            this.gbNavigationHyperlinkAction.TabIndex = 6;
            this.gbNavigationHyperlinkAction.TabStop = false;
            this.gbNavigationHyperlinkAction.Text = "Hyperlink action";
            // 
            // btnNavigationGoToReportParameters
            // 
            this.btnNavigationGoToReportParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToReportParameters.Enabled = false;
            this.btnNavigationGoToReportParameters.Location = new System.Drawing.Point(321, 173);
            this.btnNavigationGoToReportParameters.Name = "btnNavigationGoToReportParameters";
            this.btnNavigationGoToReportParameters.Size = new System.Drawing.Size(89, 23);
            this.btnNavigationGoToReportParameters.TabIndex = 14;
            this.btnNavigationGoToReportParameters.Text = "Parameters";
            this.btnNavigationGoToReportParameters.UseVisualStyleBackColor = true;
            this.btnNavigationGoToReportParameters.Click += new System.EventHandler(this.btnNavigationGoToReportParameters_Click);
            // 
            // btnNavigationGoToReportExpression
            // 
            this.btnNavigationGoToReportExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToReportExpression.Enabled = false;
            this.btnNavigationGoToReportExpression.Location = new System.Drawing.Point(286, 172);
            this.btnNavigationGoToReportExpression.Name = "btnNavigationGoToReportExpression";
            this.btnNavigationGoToReportExpression.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationGoToReportExpression.TabIndex = 13;
            this.btnNavigationGoToReportExpression.Text = "...";
            this.btnNavigationGoToReportExpression.UseVisualStyleBackColor = true;
            this.btnNavigationGoToReportExpression.Click += new System.EventHandler(this.btnNavigationGoToReportExpression_Click);
            // 
            // tbNavigationGoToReport
            // 
            this.tbNavigationGoToReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNavigationGoToReport.Enabled = false;
            this.tbNavigationGoToReport.Location = new System.Drawing.Point(26, 175);
            this.tbNavigationGoToReport.Name = "tbNavigationGoToReport";
            this.tbNavigationGoToReport.ReadOnly = true;
            this.tbNavigationGoToReport.Size = new System.Drawing.Size(254, 20);
            this.tbNavigationGoToReport.TabIndex = 12;
            // 
            // rbNavigationGoToReport
            // 
            this.rbNavigationGoToReport.AutoSize = true;
            this.rbNavigationGoToReport.Location = new System.Drawing.Point(7, 151);
            this.rbNavigationGoToReport.Name = "rbNavigationGoToReport";
            this.rbNavigationGoToReport.Size = new System.Drawing.Size(84, 17);
            this.rbNavigationGoToReport.TabIndex = 11;
            this.rbNavigationGoToReport.Text = "Go to report:";
            this.rbNavigationGoToReport.UseVisualStyleBackColor = true;
            this.rbNavigationGoToReport.CheckedChanged += new System.EventHandler(this.rbNavigationGoToReport_CheckedChanged);
            // 
            // btnNavigationGoToHyperlink
            // 
            this.btnNavigationGoToHyperlink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToHyperlink.Enabled = false;
            this.btnNavigationGoToHyperlink.Location = new System.Drawing.Point(381, 116);
            this.btnNavigationGoToHyperlink.Name = "btnNavigationGoToHyperlink";
            this.btnNavigationGoToHyperlink.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationGoToHyperlink.TabIndex = 6;
            this.btnNavigationGoToHyperlink.UseVisualStyleBackColor = true;
            this.btnNavigationGoToHyperlink.Click += new System.EventHandler(this.btnNavigationGoToHyperlink_Click);
            // 
            // cbNavigationGoToHyperlink
            // 
            this.cbNavigationGoToHyperlink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationGoToHyperlink.Enabled = false;
            this.cbNavigationGoToHyperlink.FormattingEnabled = true;
            this.cbNavigationGoToHyperlink.Location = new System.Drawing.Point(26, 117);
            this.cbNavigationGoToHyperlink.Name = "cbNavigationGoToHyperlink";
            this.cbNavigationGoToHyperlink.Size = new System.Drawing.Size(349, 21);
            this.cbNavigationGoToHyperlink.TabIndex = 5;
            // 
            // rbNavigationGoToHyperlink
            // 
            this.rbNavigationGoToHyperlink.AutoSize = true;
            this.rbNavigationGoToHyperlink.Location = new System.Drawing.Point(6, 95);
            this.rbNavigationGoToHyperlink.Name = "rbNavigationGoToHyperlink";
            this.rbNavigationGoToHyperlink.Size = new System.Drawing.Size(99, 17);
            this.rbNavigationGoToHyperlink.TabIndex = 4;
            this.rbNavigationGoToHyperlink.Text = "Go to hyperlink:";
            this.rbNavigationGoToHyperlink.UseVisualStyleBackColor = true;
            this.rbNavigationGoToHyperlink.CheckedChanged += new System.EventHandler(this.rbNavigationGoToHyperlink_CheckedChanged);
            // 
            // btnNavigationGoToBookmark
            // 
            this.btnNavigationGoToBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationGoToBookmark.Enabled = false;
            this.btnNavigationGoToBookmark.Location = new System.Drawing.Point(381, 68);
            this.btnNavigationGoToBookmark.Name = "btnNavigationGoToBookmark";
            this.btnNavigationGoToBookmark.Size = new System.Drawing.Size(29, 23);
            this.btnNavigationGoToBookmark.TabIndex = 3;
            this.btnNavigationGoToBookmark.UseVisualStyleBackColor = true;
            this.btnNavigationGoToBookmark.Click += new System.EventHandler(this.btnNavigationGoToBookmark_Click);
            // 
            // cbNavigationGoToBookmark
            // 
            this.cbNavigationGoToBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNavigationGoToBookmark.Enabled = false;
            this.cbNavigationGoToBookmark.FormattingEnabled = true;
            this.cbNavigationGoToBookmark.Location = new System.Drawing.Point(26, 68);
            this.cbNavigationGoToBookmark.Name = "cbNavigationGoToBookmark";
            this.cbNavigationGoToBookmark.Size = new System.Drawing.Size(349, 21);
            this.cbNavigationGoToBookmark.TabIndex = 2;
            // 
            // rbNavigationGoToBookmark
            // 
            this.rbNavigationGoToBookmark.AutoSize = true;
            this.rbNavigationGoToBookmark.Location = new System.Drawing.Point(7, 44);
            this.rbNavigationGoToBookmark.Name = "rbNavigationGoToBookmark";
            this.rbNavigationGoToBookmark.Size = new System.Drawing.Size(104, 17);
            this.rbNavigationGoToBookmark.TabIndex = 1;
            this.rbNavigationGoToBookmark.Text = "Go to bookmark:";
            this.rbNavigationGoToBookmark.UseVisualStyleBackColor = true;
            this.rbNavigationGoToBookmark.CheckedChanged += new System.EventHandler(this.rbNavigationGoToBookmark_CheckedChanged);
            // 
            // rbNavigationNone
            // 
            this.rbNavigationNone.AutoSize = true;
            this.rbNavigationNone.Checked = true;
            this.rbNavigationNone.Location = new System.Drawing.Point(7, 20);
            this.rbNavigationNone.Name = "rbNavigationNone";
            this.rbNavigationNone.Size = new System.Drawing.Size(51, 17);
            this.rbNavigationNone.TabIndex = 0;
            this.rbNavigationNone.TabStop = true;
            this.rbNavigationNone.Text = "None";
            this.rbNavigationNone.UseVisualStyleBackColor = true;
            this.rbNavigationNone.CheckedChanged += new System.EventHandler(this.rbNavigationNone_CheckedChanged);
            // 
            // btnNavigationBookmarkId
            // 
            this.btnNavigationBookmarkId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNavigationBookmarkId.Location = new System.Drawing.Point(391, 86);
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
            this.cbNavigationBookmarkId.Size = new System.Drawing.Size(376, 21);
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
            this.btnNavigationDocumentMapLabel.Location = new System.Drawing.Point(391, 43);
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
            this.cbNavigationDocumentMapLabel.Size = new System.Drawing.Size(376, 21);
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
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(300, 459);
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
            this.btnCancel.Location = new System.Drawing.Point(381, 459);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ImageProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(472, 492);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 486);
            this.Name = "ImageProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ImageProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageProperties_FormClosing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ImageProperties_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ImageProperties_KeyUp);
            this.tabControl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.gbImageSource.ResumeLayout(false);
            this.gbImageSource.PerformLayout();
            this.tpVisibility.ResumeLayout(false);
            this.tpVisibility.PerformLayout();
            this.tpNavigation.ResumeLayout(false);
            this.tpNavigation.PerformLayout();
            this.gbNavigationHyperlinkAction.ResumeLayout(false);
            this.gbNavigationHyperlinkAction.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpVisibility;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabPage tpNavigation;
        private System.Windows.Forms.Label lblVisibilityInitialVisibility;
        private System.Windows.Forms.Button btnVisibilityExpression;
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
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Button btnGeneralToolTip;
        private System.Windows.Forms.TextBox tbGeneralToolTip;
        private System.Windows.Forms.Label lblGeneralToolTip;
        private System.Windows.Forms.TextBox tbGeneralName;
        private System.Windows.Forms.Label lblGeneralName;
        private System.Windows.Forms.ComboBox cbGeneralDataRegion;
        private System.Windows.Forms.Label lblGeneralDataRegion;
        private System.Windows.Forms.CheckBox cbGeneralRepeat;
        private System.Windows.Forms.GroupBox gbNavigationHyperlinkAction;
        private System.Windows.Forms.Button btnNavigationGoToHyperlink;
        private System.Windows.Forms.ComboBox cbNavigationGoToHyperlink;
        private System.Windows.Forms.RadioButton rbNavigationGoToHyperlink;
        private System.Windows.Forms.Button btnNavigationGoToBookmark;
        private System.Windows.Forms.ComboBox cbNavigationGoToBookmark;
        private System.Windows.Forms.RadioButton rbNavigationGoToBookmark;
        private System.Windows.Forms.RadioButton rbNavigationNone;
        private System.Windows.Forms.Button btnEmbededImage;
        private System.Windows.Forms.GroupBox gbImageSource;
        private System.Windows.Forms.Button btnExternalImageExpression;
        private System.Windows.Forms.ComboBox cbExternalImage;
        private System.Windows.Forms.RadioButton rbImageSourceExternal;
        private System.Windows.Forms.ComboBox cbEmbededImage;
        private System.Windows.Forms.RadioButton rbImageSourceEmbeded;
        private System.Windows.Forms.Button btnEmbededImageExpression;
        private System.Windows.Forms.ComboBox cbImageSizing;
        private System.Windows.Forms.Label lblImageSizing;
        private System.Windows.Forms.ComboBox cbVisibilityExpression;
        private System.Windows.Forms.Button btnDatabaseImage;
        private System.Windows.Forms.Button btnDatabaseImageExpression;
        private System.Windows.Forms.ComboBox cbDatabaseImage;
        private System.Windows.Forms.RadioButton rbImageSourceDatabase;
        private System.Windows.Forms.Button btnNavigationGoToReportParameters;
        private System.Windows.Forms.Button btnNavigationGoToReportExpression;
        private System.Windows.Forms.TextBox tbNavigationGoToReport;
        private System.Windows.Forms.RadioButton rbNavigationGoToReport;
    }
}
