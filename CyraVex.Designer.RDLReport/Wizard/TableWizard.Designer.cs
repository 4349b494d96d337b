namespace CyraVex.Designer.RDLReport.Wizard
{
    partial class TableWizard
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plDataSource = new System.Windows.Forms.Panel();
            this.cbDatasourceName = new System.Windows.Forms.ComboBox();
            this.lblMeasureSpaceaName = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lbAvailableFields = new System.Windows.Forms.ListBox();
            this.lblAvailableFields = new System.Windows.Forms.Label();
            this.lbValues = new System.Windows.Forms.ListBox();
            this.lblValues = new System.Windows.Forms.Label();
            this.lbDetailsLevel = new System.Windows.Forms.ListBox();
            this.lblDetailsLevel = new System.Windows.Forms.Label();
            this.lblGroupings = new System.Windows.Forms.Label();
            this.lbGroupings = new System.Windows.Forms.ListBox();
            this.tpDetails = new System.Windows.Forms.TabPage();
            this.gbShowTableSummary = new System.Windows.Forms.GroupBox();
            this.rbTableSummaryInFooter = new System.Windows.Forms.RadioButton();
            this.rbTableSummaryInHeader = new System.Windows.Forms.RadioButton();
            this.cbShowTableSummary = new System.Windows.Forms.CheckBox();
            this.rbShowGroupFooters = new System.Windows.Forms.RadioButton();
            this.rbShowGroupHeaders = new System.Windows.Forms.RadioButton();
            this.lblStyle = new System.Windows.Forms.Label();
            this.cbStyle = new System.Windows.Forms.ComboBox();
            this.chbExpandAllGroups = new System.Windows.Forms.CheckBox();
            this.chbSwitchOnDrilldown = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsValue = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSum = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMax = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAvg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCount = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.plDataSource.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tpDetails.SuspendLayout();
            this.gbShowTableSummary.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // plDataSource
            // 
            this.plDataSource.Controls.Add(this.cbDatasourceName);
            this.plDataSource.Controls.Add(this.lblMeasureSpaceaName);
            this.plDataSource.Dock = System.Windows.Forms.DockStyle.Top;
            this.plDataSource.Location = new System.Drawing.Point(3, 3);
            this.plDataSource.Name = "plDataSource";
            this.plDataSource.Size = new System.Drawing.Size(295, 48);
            this.plDataSource.TabIndex = 0;
            // 
            // cbDatasourceName
            // 
            this.cbDatasourceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDatasourceName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDatasourceName.FormattingEnabled = true;
            this.cbDatasourceName.Location = new System.Drawing.Point(8, 21);
            this.cbDatasourceName.Name = "cbDatasourceName";
            this.cbDatasourceName.Size = new System.Drawing.Size(282, 21);
            this.cbDatasourceName.TabIndex = 7;
            this.cbDatasourceName.SelectedIndexChanged += new System.EventHandler(this.cbDatasourceName_SelectedIndexChanged);
            // 
            // lblMeasureSpaceaName
            // 
            this.lblMeasureSpaceaName.AutoSize = true;
            this.lblMeasureSpaceaName.Location = new System.Drawing.Point(5, 0);
            this.lblMeasureSpaceaName.Name = "lblMeasureSpaceaName";
            this.lblMeasureSpaceaName.Size = new System.Drawing.Size(125, 13);
            this.lblMeasureSpaceaName.TabIndex = 6;
            this.lblMeasureSpaceaName.Text = "Measurespace selection:";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpGeneral);
            this.tabControl.Controls.Add(this.tpDetails);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(309, 563);
            this.tabControl.TabIndex = 2;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
            this.tpGeneral.Controls.Add(this.splitContainer);
            this.tpGeneral.Controls.Add(this.plDataSource);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(301, 537);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(3, 51);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lbAvailableFields);
            this.splitContainer.Panel1.Controls.Add(this.lblAvailableFields);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lbValues);
            this.splitContainer.Panel2.Controls.Add(this.lblValues);
            this.splitContainer.Panel2.Controls.Add(this.lbDetailsLevel);
            this.splitContainer.Panel2.Controls.Add(this.lblDetailsLevel);
            this.splitContainer.Panel2.Controls.Add(this.lblGroupings);
            this.splitContainer.Panel2.Controls.Add(this.lbGroupings);
            this.splitContainer.Size = new System.Drawing.Size(295, 483);
            this.splitContainer.SplitterDistance = 142;
            this.splitContainer.TabIndex = 2;
            // 
            // lbAvailableFields
            // 
            this.lbAvailableFields.AllowDrop = true;
            this.lbAvailableFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbAvailableFields.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbAvailableFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbAvailableFields.FormattingEnabled = true;
            this.lbAvailableFields.HorizontalScrollbar = true;
            this.lbAvailableFields.ItemHeight = 15;
            this.lbAvailableFields.Location = new System.Drawing.Point(0, 22);
            this.lbAvailableFields.Name = "lbAvailableFields";
            this.lbAvailableFields.Size = new System.Drawing.Size(142, 461);
            this.lbAvailableFields.TabIndex = 2;
            this.lbAvailableFields.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbAvailableFields.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbAvailableFields.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbAvailableFields.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbAvailableFields.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbAvailableFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbAvailableFields.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // lblAvailableFields
            // 
            this.lblAvailableFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAvailableFields.Location = new System.Drawing.Point(0, 0);
            this.lblAvailableFields.Name = "lblAvailableFields";
            this.lblAvailableFields.Size = new System.Drawing.Size(142, 22);
            this.lblAvailableFields.TabIndex = 1;
            this.lblAvailableFields.Text = "Available fields:";
            this.lblAvailableFields.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbValues
            // 
            this.lbValues.AllowDrop = true;
            this.lbValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbValues.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbValues.FormattingEnabled = true;
            this.lbValues.ItemHeight = 15;
            this.lbValues.Location = new System.Drawing.Point(0, 254);
            this.lbValues.Name = "lbValues";
            this.lbValues.Size = new System.Drawing.Size(149, 214);
            this.lbValues.TabIndex = 5;
            this.lbValues.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbValues.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbValues.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbValues.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbValues.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbValues.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbValues.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // lblValues
            // 
            this.lblValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValues.Location = new System.Drawing.Point(0, 228);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new System.Drawing.Size(149, 23);
            this.lblValues.TabIndex = 4;
            this.lblValues.Text = "Values:";
            this.lblValues.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbDetailsLevel
            // 
            this.lbDetailsLevel.AllowDrop = true;
            this.lbDetailsLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDetailsLevel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbDetailsLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbDetailsLevel.FormattingEnabled = true;
            this.lbDetailsLevel.ItemHeight = 15;
            this.lbDetailsLevel.Location = new System.Drawing.Point(0, 146);
            this.lbDetailsLevel.Name = "lbDetailsLevel";
            this.lbDetailsLevel.Size = new System.Drawing.Size(149, 79);
            this.lbDetailsLevel.TabIndex = 3;
            this.lbDetailsLevel.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbDetailsLevel.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbDetailsLevel.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbDetailsLevel.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbDetailsLevel.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbDetailsLevel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbDetailsLevel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // lblDetailsLevel
            // 
            this.lblDetailsLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDetailsLevel.Location = new System.Drawing.Point(0, 120);
            this.lblDetailsLevel.Name = "lblDetailsLevel";
            this.lblDetailsLevel.Size = new System.Drawing.Size(149, 23);
            this.lblDetailsLevel.TabIndex = 2;
            this.lblDetailsLevel.Text = "Details level:";
            this.lblDetailsLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblGroupings
            // 
            this.lblGroupings.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblGroupings.Location = new System.Drawing.Point(0, 0);
            this.lblGroupings.Name = "lblGroupings";
            this.lblGroupings.Size = new System.Drawing.Size(149, 23);
            this.lblGroupings.TabIndex = 1;
            this.lblGroupings.Text = "Groupings:";
            this.lblGroupings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbGroupings
            // 
            this.lbGroupings.AllowDrop = true;
            this.lbGroupings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbGroupings.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbGroupings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbGroupings.FormattingEnabled = true;
            this.lbGroupings.ItemHeight = 15;
            this.lbGroupings.Location = new System.Drawing.Point(0, 24);
            this.lbGroupings.Name = "lbGroupings";
            this.lbGroupings.Size = new System.Drawing.Size(149, 94);
            this.lbGroupings.TabIndex = 0;
            this.lbGroupings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbGroupings.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbGroupings.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbGroupings.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbGroupings.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbGroupings.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbGroupings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // tpDetails
            // 
            this.tpDetails.BackColor = System.Drawing.SystemColors.Control;
            this.tpDetails.Controls.Add(this.gbShowTableSummary);
            this.tpDetails.Controls.Add(this.cbShowTableSummary);
            this.tpDetails.Controls.Add(this.rbShowGroupFooters);
            this.tpDetails.Controls.Add(this.rbShowGroupHeaders);
            this.tpDetails.Controls.Add(this.lblStyle);
            this.tpDetails.Controls.Add(this.cbStyle);
            this.tpDetails.Controls.Add(this.chbExpandAllGroups);
            this.tpDetails.Controls.Add(this.chbSwitchOnDrilldown);
            this.tpDetails.Location = new System.Drawing.Point(4, 22);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tpDetails.Size = new System.Drawing.Size(301, 537);
            this.tpDetails.TabIndex = 1;
            this.tpDetails.Text = "Details";
            // 
            // gbShowTableSummary
            // 
            this.gbShowTableSummary.Controls.Add(this.rbTableSummaryInFooter);
            this.gbShowTableSummary.Controls.Add(this.rbTableSummaryInHeader);
            this.gbShowTableSummary.Enabled = false;
            this.gbShowTableSummary.Location = new System.Drawing.Point(41, 91);
            this.gbShowTableSummary.Name = "gbShowTableSummary";
            this.gbShowTableSummary.Size = new System.Drawing.Size(229, 76);
            this.gbShowTableSummary.TabIndex = 10;
            this.gbShowTableSummary.TabStop = false;
            // 
            // rbTableSummaryInFooter
            // 
            this.rbTableSummaryInFooter.AutoSize = true;
            this.rbTableSummaryInFooter.Location = new System.Drawing.Point(19, 42);
            this.rbTableSummaryInFooter.Name = "rbTableSummaryInFooter";
            this.rbTableSummaryInFooter.Size = new System.Drawing.Size(64, 17);
            this.rbTableSummaryInFooter.TabIndex = 1;
            this.rbTableSummaryInFooter.Text = "In footer";
            this.rbTableSummaryInFooter.UseVisualStyleBackColor = true;
            this.rbTableSummaryInFooter.CheckedChanged += new System.EventHandler(this.rbTableSummaryInFooter_CheckedChanged);
            // 
            // rbTableSummaryInHeader
            // 
            this.rbTableSummaryInHeader.AutoSize = true;
            this.rbTableSummaryInHeader.Checked = true;
            this.rbTableSummaryInHeader.Location = new System.Drawing.Point(19, 19);
            this.rbTableSummaryInHeader.Name = "rbTableSummaryInHeader";
            this.rbTableSummaryInHeader.Size = new System.Drawing.Size(70, 17);
            this.rbTableSummaryInHeader.TabIndex = 0;
            this.rbTableSummaryInHeader.TabStop = true;
            this.rbTableSummaryInHeader.Text = "In header";
            this.rbTableSummaryInHeader.UseVisualStyleBackColor = true;
            this.rbTableSummaryInHeader.CheckedChanged += new System.EventHandler(this.rbTableSummaryInHeader_CheckedChanged);
            // 
            // cbShowTableSummary
            // 
            this.cbShowTableSummary.AutoSize = true;
            this.cbShowTableSummary.Location = new System.Drawing.Point(22, 77);
            this.cbShowTableSummary.Name = "cbShowTableSummary";
            this.cbShowTableSummary.Size = new System.Drawing.Size(123, 17);
            this.cbShowTableSummary.TabIndex = 9;
            this.cbShowTableSummary.Text = "Show table summary";
            this.cbShowTableSummary.UseVisualStyleBackColor = true;
            this.cbShowTableSummary.CheckedChanged += new System.EventHandler(this.cbShowTableSummary_CheckedChanged);
            // 
            // rbShowGroupFooters
            // 
            this.rbShowGroupFooters.AutoSize = true;
            this.rbShowGroupFooters.Location = new System.Drawing.Point(22, 43);
            this.rbShowGroupFooters.Name = "rbShowGroupFooters";
            this.rbShowGroupFooters.Size = new System.Drawing.Size(117, 17);
            this.rbShowGroupFooters.TabIndex = 8;
            this.rbShowGroupFooters.Text = "Show group footers";
            this.rbShowGroupFooters.UseVisualStyleBackColor = true;
            this.rbShowGroupFooters.CheckedChanged += new System.EventHandler(this.rbShowGroupFooters_CheckedChanged);
            // 
            // rbShowGroupHeaders
            // 
            this.rbShowGroupHeaders.AutoSize = true;
            this.rbShowGroupHeaders.Checked = true;
            this.rbShowGroupHeaders.Location = new System.Drawing.Point(22, 20);
            this.rbShowGroupHeaders.Name = "rbShowGroupHeaders";
            this.rbShowGroupHeaders.Size = new System.Drawing.Size(123, 17);
            this.rbShowGroupHeaders.TabIndex = 7;
            this.rbShowGroupHeaders.TabStop = true;
            this.rbShowGroupHeaders.Text = "Show group headers";
            this.rbShowGroupHeaders.UseVisualStyleBackColor = true;
            this.rbShowGroupHeaders.CheckedChanged += new System.EventHandler(this.rbShowGroupHeaders_CheckedChanged);
            // 
            // lblStyle
            // 
            this.lblStyle.AutoSize = true;
            this.lblStyle.Location = new System.Drawing.Point(19, 242);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new System.Drawing.Size(33, 13);
            this.lblStyle.TabIndex = 6;
            this.lblStyle.Text = "Style:";
            // 
            // cbStyle
            // 
            this.cbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStyle.FormattingEnabled = true;
            this.cbStyle.Location = new System.Drawing.Point(22, 267);
            this.cbStyle.Name = "cbStyle";
            this.cbStyle.Size = new System.Drawing.Size(248, 21);
            this.cbStyle.TabIndex = 5;
            this.cbStyle.SelectedIndexChanged += new System.EventHandler(this.cbStyle_SelectedIndexChanged);
            // 
            // chbExpandAllGroups
            // 
            this.chbExpandAllGroups.AutoSize = true;
            this.chbExpandAllGroups.Checked = true;
            this.chbExpandAllGroups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbExpandAllGroups.Location = new System.Drawing.Point(41, 214);
            this.chbExpandAllGroups.Name = "chbExpandAllGroups";
            this.chbExpandAllGroups.Size = new System.Drawing.Size(110, 17);
            this.chbExpandAllGroups.TabIndex = 4;
            this.chbExpandAllGroups.Text = "Expand all groups";
            this.chbExpandAllGroups.UseVisualStyleBackColor = true;
            this.chbExpandAllGroups.CheckedChanged += new System.EventHandler(this.chbExpandAllDimensions_CheckedChanged);
            // 
            // chbSwitchOnDrilldown
            // 
            this.chbSwitchOnDrilldown.AutoSize = true;
            this.chbSwitchOnDrilldown.Checked = true;
            this.chbSwitchOnDrilldown.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbSwitchOnDrilldown.Location = new System.Drawing.Point(22, 191);
            this.chbSwitchOnDrilldown.Name = "chbSwitchOnDrilldown";
            this.chbSwitchOnDrilldown.Size = new System.Drawing.Size(120, 17);
            this.chbSwitchOnDrilldown.TabIndex = 3;
            this.chbSwitchOnDrilldown.Text = "Switch on drill down";
            this.chbSwitchOnDrilldown.UseVisualStyleBackColor = true;
            this.chbSwitchOnDrilldown.CheckedChanged += new System.EventHandler(this.chbSwitchOnDrilldown_CheckedChanged);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsValue,
            this.tsSum,
            this.tsMin,
            this.tsMax,
            this.tsAvg,
            this.tsCount});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(108, 136);
            // 
            // tsValue
            // 
            this.tsValue.Name = "tsValue";
            this.tsValue.Size = new System.Drawing.Size(107, 22);
            this.tsValue.Text = "Value";
            this.tsValue.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsSum
            // 
            this.tsSum.Name = "tsSum";
            this.tsSum.Size = new System.Drawing.Size(107, 22);
            this.tsSum.Text = "Sum";
            this.tsSum.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsMin
            // 
            this.tsMin.Name = "tsMin";
            this.tsMin.Size = new System.Drawing.Size(107, 22);
            this.tsMin.Text = "Min";
            this.tsMin.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsMax
            // 
            this.tsMax.Name = "tsMax";
            this.tsMax.Size = new System.Drawing.Size(107, 22);
            this.tsMax.Text = "Max";
            this.tsMax.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsAvg
            // 
            this.tsAvg.Name = "tsAvg";
            this.tsAvg.Size = new System.Drawing.Size(107, 22);
            this.tsAvg.Text = "Avg";
            this.tsAvg.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsCount
            // 
            this.tsCount.Name = "tsCount";
            this.tsCount.Size = new System.Drawing.Size(107, 22);
            this.tsCount.Text = "Count";
            this.tsCount.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 563);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(309, 38);
            this.pnlButtons.TabIndex = 3;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(222, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "button1";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // TableWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(309, 601);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableWizard";
            this.Text = "TableWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TableWizard_FormClosing);
            this.plDataSource.ResumeLayout(false);
            this.plDataSource.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tpDetails.ResumeLayout(false);
            this.tpDetails.PerformLayout();
            this.gbShowTableSummary.ResumeLayout(false);
            this.gbShowTableSummary.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel plDataSource;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpDetails;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label lblAvailableFields;
        private System.Windows.Forms.ListBox lbAvailableFields;
        private System.Windows.Forms.Label lblMeasureSpaceaName;
        private System.Windows.Forms.ComboBox cbDatasourceName;
        private System.Windows.Forms.ListBox lbValues;
        private System.Windows.Forms.Label lblValues;
        private System.Windows.Forms.ListBox lbDetailsLevel;
        private System.Windows.Forms.Label lblDetailsLevel;
        private System.Windows.Forms.Label lblGroupings;
        private System.Windows.Forms.ListBox lbGroupings;
        private System.Windows.Forms.CheckBox chbExpandAllGroups;
        private System.Windows.Forms.CheckBox chbSwitchOnDrilldown;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.ComboBox cbStyle;
        private System.Windows.Forms.RadioButton rbShowGroupFooters;
        private System.Windows.Forms.RadioButton rbShowGroupHeaders;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsValue;
        private System.Windows.Forms.ToolStripMenuItem tsSum;
        private System.Windows.Forms.ToolStripMenuItem tsMin;
        private System.Windows.Forms.ToolStripMenuItem tsMax;
        private System.Windows.Forms.ToolStripMenuItem tsAvg;
        private System.Windows.Forms.ToolStripMenuItem tsCount;
        private System.Windows.Forms.GroupBox gbShowTableSummary;
        private System.Windows.Forms.RadioButton rbTableSummaryInFooter;
        private System.Windows.Forms.RadioButton rbTableSummaryInHeader;
        private System.Windows.Forms.CheckBox cbShowTableSummary;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnClose;
    }
}
