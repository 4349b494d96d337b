namespace CyraVex.Designer.RDLReport.Wizard
{
    partial class MatrixWizard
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
            this.lbRowGroupings = new System.Windows.Forms.ListBox();
            this.lblRowGroupings = new System.Windows.Forms.Label();
            this.lblColumnGroupings = new System.Windows.Forms.Label();
            this.lbColumnGroupings = new System.Windows.Forms.ListBox();
            this.tpDetails = new System.Windows.Forms.TabPage();
            this.chbSummaryInRows = new System.Windows.Forms.CheckBox();
            this.chbSummaryInColumns = new System.Windows.Forms.CheckBox();
            this.gbSummary = new System.Windows.Forms.GroupBox();
            this.rbSummaryOnBegining = new System.Windows.Forms.RadioButton();
            this.rbSummaryOnEnd = new System.Windows.Forms.RadioButton();
            this.gbValues = new System.Windows.Forms.GroupBox();
            this.rbValuesInColumns = new System.Windows.Forms.RadioButton();
            this.rbValuesInRows = new System.Windows.Forms.RadioButton();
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
            this.gbSummary.SuspendLayout();
            this.gbValues.SuspendLayout();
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
            this.tabControl.Size = new System.Drawing.Size(309, 526);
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
            this.tpGeneral.Size = new System.Drawing.Size(301, 500);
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
            this.splitContainer.Panel2.Controls.Add(this.lbRowGroupings);
            this.splitContainer.Panel2.Controls.Add(this.lblRowGroupings);
            this.splitContainer.Panel2.Controls.Add(this.lblColumnGroupings);
            this.splitContainer.Panel2.Controls.Add(this.lbColumnGroupings);
            this.splitContainer.Size = new System.Drawing.Size(295, 446);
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
            this.lbAvailableFields.Size = new System.Drawing.Size(142, 424);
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
            this.lbValues.Location = new System.Drawing.Point(0, 269);
            this.lbValues.Name = "lbValues";
            this.lbValues.Size = new System.Drawing.Size(149, 169);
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
            this.lblValues.Location = new System.Drawing.Point(0, 243);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new System.Drawing.Size(149, 23);
            this.lblValues.TabIndex = 4;
            this.lblValues.Text = "Values:";
            this.lblValues.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbRowGroupings
            // 
            this.lbRowGroupings.AllowDrop = true;
            this.lbRowGroupings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbRowGroupings.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbRowGroupings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbRowGroupings.FormattingEnabled = true;
            this.lbRowGroupings.ItemHeight = 15;
            this.lbRowGroupings.Location = new System.Drawing.Point(0, 146);
            this.lbRowGroupings.Name = "lbRowGroupings";
            this.lbRowGroupings.Size = new System.Drawing.Size(149, 94);
            this.lbRowGroupings.TabIndex = 3;
            this.lbRowGroupings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbRowGroupings.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbRowGroupings.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbRowGroupings.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbRowGroupings.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbRowGroupings.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbRowGroupings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // lblRowGroupings
            // 
            this.lblRowGroupings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRowGroupings.Location = new System.Drawing.Point(0, 120);
            this.lblRowGroupings.Name = "lblRowGroupings";
            this.lblRowGroupings.Size = new System.Drawing.Size(149, 23);
            this.lblRowGroupings.TabIndex = 2;
            this.lblRowGroupings.Text = "Row groupings:";
            this.lblRowGroupings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblColumnGroupings
            // 
            this.lblColumnGroupings.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblColumnGroupings.Location = new System.Drawing.Point(0, 0);
            this.lblColumnGroupings.Name = "lblColumnGroupings";
            this.lblColumnGroupings.Size = new System.Drawing.Size(149, 23);
            this.lblColumnGroupings.TabIndex = 1;
            this.lblColumnGroupings.Text = "Column groupings:";
            this.lblColumnGroupings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbColumnGroupings
            // 
            this.lbColumnGroupings.AllowDrop = true;
            this.lbColumnGroupings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbColumnGroupings.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbColumnGroupings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbColumnGroupings.FormattingEnabled = true;
            this.lbColumnGroupings.ItemHeight = 15;
            this.lbColumnGroupings.Location = new System.Drawing.Point(0, 24);
            this.lbColumnGroupings.Name = "lbColumnGroupings";
            this.lbColumnGroupings.Size = new System.Drawing.Size(149, 94);
            this.lbColumnGroupings.TabIndex = 0;
            this.lbColumnGroupings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbColumnGroupings.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbColumnGroupings.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbColumnGroupings.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbColumnGroupings.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbColumnGroupings.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbColumnGroupings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // tpDetails
            // 
            this.tpDetails.BackColor = System.Drawing.SystemColors.Control;
            this.tpDetails.Controls.Add(this.chbSummaryInRows);
            this.tpDetails.Controls.Add(this.chbSummaryInColumns);
            this.tpDetails.Controls.Add(this.gbSummary);
            this.tpDetails.Controls.Add(this.gbValues);
            this.tpDetails.Controls.Add(this.lblStyle);
            this.tpDetails.Controls.Add(this.cbStyle);
            this.tpDetails.Controls.Add(this.chbExpandAllGroups);
            this.tpDetails.Controls.Add(this.chbSwitchOnDrilldown);
            this.tpDetails.Location = new System.Drawing.Point(4, 22);
            this.tpDetails.Name = "tpDetails";
            this.tpDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tpDetails.Size = new System.Drawing.Size(301, 500);
            this.tpDetails.TabIndex = 1;
            this.tpDetails.Text = "Details";
            // 
            // chbSummaryInRows
            // 
            this.chbSummaryInRows.AutoSize = true;
            this.chbSummaryInRows.Checked = true;
            this.chbSummaryInRows.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbSummaryInRows.Location = new System.Drawing.Point(22, 133);
            this.chbSummaryInRows.Name = "chbSummaryInRows";
            this.chbSummaryInRows.Size = new System.Drawing.Size(105, 17);
            this.chbSummaryInRows.TabIndex = 12;
            this.chbSummaryInRows.Text = "Summary in rows";
            this.chbSummaryInRows.UseVisualStyleBackColor = true;
            this.chbSummaryInRows.CheckedChanged += new System.EventHandler(this.chbSummary_CheckedChanged);
            // 
            // chbSummaryInColumns
            // 
            this.chbSummaryInColumns.AutoSize = true;
            this.chbSummaryInColumns.Checked = true;
            this.chbSummaryInColumns.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbSummaryInColumns.Location = new System.Drawing.Point(22, 110);
            this.chbSummaryInColumns.Name = "chbSummaryInColumns";
            this.chbSummaryInColumns.Size = new System.Drawing.Size(122, 17);
            this.chbSummaryInColumns.TabIndex = 11;
            this.chbSummaryInColumns.Text = "Summary in columns";
            this.chbSummaryInColumns.UseVisualStyleBackColor = true;
            this.chbSummaryInColumns.CheckedChanged += new System.EventHandler(this.chbSummary_CheckedChanged);
            // 
            // gbSummary
            // 
            this.gbSummary.Controls.Add(this.rbSummaryOnBegining);
            this.gbSummary.Controls.Add(this.rbSummaryOnEnd);
            this.gbSummary.Location = new System.Drawing.Point(22, 160);
            this.gbSummary.Name = "gbSummary";
            this.gbSummary.Size = new System.Drawing.Size(248, 78);
            this.gbSummary.TabIndex = 10;
            this.gbSummary.TabStop = false;
            // 
            // rbSummaryOnBegining
            // 
            this.rbSummaryOnBegining.AutoSize = true;
            this.rbSummaryOnBegining.Location = new System.Drawing.Point(19, 19);
            this.rbSummaryOnBegining.Name = "rbSummaryOnBegining";
            this.rbSummaryOnBegining.Size = new System.Drawing.Size(126, 17);
            this.rbSummaryOnBegining.TabIndex = 7;
            this.rbSummaryOnBegining.Text = "Summary on begining";
            this.rbSummaryOnBegining.UseVisualStyleBackColor = true;
            this.rbSummaryOnBegining.CheckedChanged += new System.EventHandler(this.rbSummaryOnBegining_CheckedChanged);
            // 
            // rbSummaryOnEnd
            // 
            this.rbSummaryOnEnd.AutoSize = true;
            this.rbSummaryOnEnd.Checked = true;
            this.rbSummaryOnEnd.Location = new System.Drawing.Point(19, 42);
            this.rbSummaryOnEnd.Name = "rbSummaryOnEnd";
            this.rbSummaryOnEnd.Size = new System.Drawing.Size(104, 17);
            this.rbSummaryOnEnd.TabIndex = 8;
            this.rbSummaryOnEnd.TabStop = true;
            this.rbSummaryOnEnd.Text = "Summary on end";
            this.rbSummaryOnEnd.UseVisualStyleBackColor = true;
            this.rbSummaryOnEnd.CheckedChanged += new System.EventHandler(this.rbSummaryOnEnd_CheckedChanged);
            // 
            // gbValues
            // 
            this.gbValues.Controls.Add(this.rbValuesInColumns);
            this.gbValues.Controls.Add(this.rbValuesInRows);
            this.gbValues.Location = new System.Drawing.Point(22, 18);
            this.gbValues.Name = "gbValues";
            this.gbValues.Size = new System.Drawing.Size(248, 77);
            this.gbValues.TabIndex = 9;
            this.gbValues.TabStop = false;
            // 
            // rbValuesInColumns
            // 
            this.rbValuesInColumns.AutoSize = true;
            this.rbValuesInColumns.Location = new System.Drawing.Point(19, 43);
            this.rbValuesInColumns.Name = "rbValuesInColumns";
            this.rbValuesInColumns.Size = new System.Drawing.Size(110, 17);
            this.rbValuesInColumns.TabIndex = 1;
            this.rbValuesInColumns.Text = "Values in columns";
            this.rbValuesInColumns.UseVisualStyleBackColor = true;
            this.rbValuesInColumns.CheckedChanged += new System.EventHandler(this.rbValuesInColumns_CheckedChanged);
            // 
            // rbValuesInRows
            // 
            this.rbValuesInRows.AutoSize = true;
            this.rbValuesInRows.Checked = true;
            this.rbValuesInRows.Location = new System.Drawing.Point(19, 19);
            this.rbValuesInRows.Name = "rbValuesInRows";
            this.rbValuesInRows.Size = new System.Drawing.Size(93, 17);
            this.rbValuesInRows.TabIndex = 0;
            this.rbValuesInRows.TabStop = true;
            this.rbValuesInRows.Text = "Values in rows";
            this.rbValuesInRows.UseVisualStyleBackColor = true;
            this.rbValuesInRows.CheckedChanged += new System.EventHandler(this.rbValuesInColumns_CheckedChanged);
            // 
            // lblStyle
            // 
            this.lblStyle.AutoSize = true;
            this.lblStyle.Location = new System.Drawing.Point(19, 313);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new System.Drawing.Size(33, 13);
            this.lblStyle.TabIndex = 6;
            this.lblStyle.Text = "Style:";
            // 
            // cbStyle
            // 
            this.cbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStyle.FormattingEnabled = true;
            this.cbStyle.Location = new System.Drawing.Point(22, 329);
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
            this.chbExpandAllGroups.Location = new System.Drawing.Point(41, 276);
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
            this.chbSwitchOnDrilldown.Location = new System.Drawing.Point(22, 253);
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
            this.pnlButtons.Location = new System.Drawing.Point(0, 526);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(309, 38);
            this.pnlButtons.TabIndex = 4;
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
            // MatrixWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(309, 564);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MatrixWizard";
            this.Text = "TableWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MatrixWizard_FormClosing);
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
            this.gbSummary.ResumeLayout(false);
            this.gbSummary.PerformLayout();
            this.gbValues.ResumeLayout(false);
            this.gbValues.PerformLayout();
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
        private System.Windows.Forms.ListBox lbRowGroupings;
        private System.Windows.Forms.Label lblRowGroupings;
        private System.Windows.Forms.Label lblColumnGroupings;
        private System.Windows.Forms.ListBox lbColumnGroupings;
        private System.Windows.Forms.CheckBox chbExpandAllGroups;
        private System.Windows.Forms.CheckBox chbSwitchOnDrilldown;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.ComboBox cbStyle;
        private System.Windows.Forms.RadioButton rbSummaryOnEnd;
        private System.Windows.Forms.RadioButton rbSummaryOnBegining;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsValue;
        private System.Windows.Forms.ToolStripMenuItem tsSum;
        private System.Windows.Forms.ToolStripMenuItem tsMin;
        private System.Windows.Forms.ToolStripMenuItem tsMax;
        private System.Windows.Forms.ToolStripMenuItem tsAvg;
        private System.Windows.Forms.ToolStripMenuItem tsCount;
        private System.Windows.Forms.GroupBox gbSummary;
        private System.Windows.Forms.GroupBox gbValues;
        private System.Windows.Forms.RadioButton rbValuesInColumns;
        private System.Windows.Forms.RadioButton rbValuesInRows;
        private System.Windows.Forms.CheckBox chbSummaryInColumns;
        private System.Windows.Forms.CheckBox chbSummaryInRows;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnClose;
    }
}
