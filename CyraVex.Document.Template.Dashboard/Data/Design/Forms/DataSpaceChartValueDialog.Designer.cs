namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms
{
    partial class DataSpaceChartValueDialog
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
            this.cbMeasure = new System.Windows.Forms.ComboBox();
            this.cbDetail = new System.Windows.Forms.ComboBox();
            this.lDetail = new System.Windows.Forms.Label();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOk = new System.Windows.Forms.Button();
            this.bCategoryToLeft = new System.Windows.Forms.Button();
            this.bCategoryToRight = new System.Windows.Forms.Button();
            this.gbCategory = new System.Windows.Forms.GroupBox();
            this.tlpCategory = new System.Windows.Forms.TableLayoutPanel();
            this.tCategoryLeft = new DalnoVo.Controls.TreeControl();
            this.tCategoryRight = new DalnoVo.Controls.TreeControl();
            this.gbSerie = new System.Windows.Forms.GroupBox();
            this.tlpSerie = new System.Windows.Forms.TableLayoutPanel();
            this.bSerieToLeft = new System.Windows.Forms.Button();
            this.bSerieToRight = new System.Windows.Forms.Button();
            this.tSerieLeft = new DalnoVo.Controls.TreeControl();
            this.tSerieRight = new DalnoVo.Controls.TreeControl();
            this.tcLayout = new System.Windows.Forms.TabControl();
            this.tpCommon = new System.Windows.Forms.TabPage();
            this.gbMeasure = new System.Windows.Forms.GroupBox();
            this.tpSelection = new System.Windows.Forms.TabPage();
            this.cSelection = new DataSpaceFilterControl();
            this.lSelection = new System.Windows.Forms.Label();
            this.tpDetail = new System.Windows.Forms.TabPage();
            this.tpSort = new System.Windows.Forms.TabPage();
            this.tlpSort = new System.Windows.Forms.TableLayoutPanel();
            this.bSortToLeft = new System.Windows.Forms.Button();
            this.bSortToRight = new System.Windows.Forms.Button();
            this.tSortLeft = new DalnoVo.Controls.TreeControl();
            this.tSortRight = new DalnoVo.Controls.TreeControl();
            this.lSort = new System.Windows.Forms.Label();
            this.gbCategory.SuspendLayout();
            this.tlpCategory.SuspendLayout();
            this.gbSerie.SuspendLayout();
            this.tlpSerie.SuspendLayout();
            this.tcLayout.SuspendLayout();
            this.tpCommon.SuspendLayout();
            this.gbMeasure.SuspendLayout();
            this.tpSelection.SuspendLayout();
            this.tpDetail.SuspendLayout();
            this.tpSort.SuspendLayout();
            this.tlpSort.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbMeasure
            // 
            this.cbMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMeasure.FormattingEnabled = true;
            this.cbMeasure.Location = new System.Drawing.Point(6, 16);
            this.cbMeasure.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cbMeasure.Name = "cbMeasure";
            this.cbMeasure.Size = new System.Drawing.Size(523, 21);
            this.cbMeasure.Sorted = true;
            this.cbMeasure.TabIndex = 1;
            this.cbMeasure.SelectedIndexChanged += new System.EventHandler(this.cbMeasure_SelectedIndexChanged);
            // 
            // cbDetail
            // 
            this.cbDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDetail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDetail.FormattingEnabled = true;
            this.cbDetail.Location = new System.Drawing.Point(3, 57);
            this.cbDetail.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cbDetail.Name = "cbDetail";
            this.cbDetail.Size = new System.Drawing.Size(541, 21);
            this.cbDetail.Sorted = true;
            this.cbDetail.TabIndex = 10;
            this.cbDetail.DropDown += new System.EventHandler(this.cbDetail_DropDown);
            this.cbDetail.SelectedIndexChanged += new System.EventHandler(this.cbDetail_SelectedIndexChanged);
            // 
            // lDetail
            // 
            this.lDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.lDetail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            this.lDetail.Location = new System.Drawing.Point(0, 0);
            this.lDetail.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lDetail.Name = "lDetail";
            this.lDetail.Size = new System.Drawing.Size(547, 57);
            this.lDetail.TabIndex = 13;
            this.lDetail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(492, 494);
            this.bCancel.Margin = new System.Windows.Forms.Padding(3, 6, 6, 6);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(72, 23);
            this.bCancel.TabIndex = 1;
            this.bCancel.Text = "Anuluj";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // bOk
            // 
            this.bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bOk.Enabled = false;
            this.bOk.Location = new System.Drawing.Point(411, 494);
            this.bOk.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 0;
            this.bOk.Text = "Ok";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bCategoryToLeft
            // 
            this.bCategoryToLeft.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.bCategoryToLeft.AutoSize = true;
            this.bCategoryToLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bCategoryToLeft.Enabled = false;
            this.bCategoryToLeft.Location = new System.Drawing.Point(261, 92);
            this.bCategoryToLeft.Name = "bCategoryToLeft";
            this.bCategoryToLeft.Size = new System.Drawing.Size(6, 6);
            this.bCategoryToLeft.TabIndex = 3;
            this.bCategoryToLeft.UseVisualStyleBackColor = true;
            this.bCategoryToLeft.Click += new System.EventHandler(this.bCategoryToLeft_Click);
            // 
            // bCategoryToRight
            // 
            this.bCategoryToRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bCategoryToRight.AutoSize = true;
            this.bCategoryToRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bCategoryToRight.Enabled = false;
            this.bCategoryToRight.Location = new System.Drawing.Point(261, 70);
            this.bCategoryToRight.Name = "bCategoryToRight";
            this.bCategoryToRight.Size = new System.Drawing.Size(6, 6);
            this.bCategoryToRight.TabIndex = 2;
            this.bCategoryToRight.UseVisualStyleBackColor = true;
            this.bCategoryToRight.Click += new System.EventHandler(this.bCategoryToRight_Click);
            // 
            // gbCategory
            // 
            this.gbCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCategory.Controls.Add(this.tlpCategory);
            this.gbCategory.Location = new System.Drawing.Point(6, 57);
            this.gbCategory.Name = "gbCategory";
            this.gbCategory.Size = new System.Drawing.Size(535, 187);
            this.gbCategory.TabIndex = 27;
            this.gbCategory.TabStop = false;
            this.gbCategory.Text = "Kategorie:";
            // 
            // tlpCategory
            // 
            this.tlpCategory.ColumnCount = 3;
            this.tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpCategory.Controls.Add(this.bCategoryToLeft, 1, 2);
            this.tlpCategory.Controls.Add(this.bCategoryToRight, 1, 0);
            this.tlpCategory.Controls.Add(this.tCategoryLeft, 0, 0);
            this.tlpCategory.Controls.Add(this.tCategoryRight, 2, 0);
            this.tlpCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCategory.Location = new System.Drawing.Point(3, 16);
            this.tlpCategory.Name = "tlpCategory";
            this.tlpCategory.RowCount = 1;
            this.tlpCategory.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpCategory.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpCategory.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpCategory.Size = new System.Drawing.Size(529, 168);
            this.tlpCategory.TabIndex = 0;
            // 
            // tCategoryLeft
            // 
            this.tCategoryLeft.AllowInternalCrossDrop = true;
            this.tCategoryLeft.BackColor = System.Drawing.Color.White;
            this.tCategoryLeft.BorderColor = System.Drawing.Color.Silver;
            this.tCategoryLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tCategoryLeft.EditMode = false;
            this.tCategoryLeft.Indent = 20;
            this.tCategoryLeft.InternalDoubleClick = false;
            this.tCategoryLeft.InternalDragDrop = false;
            this.tCategoryLeft.Location = new System.Drawing.Point(3, 3);
            this.tCategoryLeft.MultiSelect = false;
            this.tCategoryLeft.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tCategoryLeft.Name = "tCategoryLeft";
            this.tCategoryLeft.RowSize = 16;
            this.tlpCategory.SetRowSpan(this.tCategoryLeft, 3);
            this.tCategoryLeft.ShowRoot = false;
            this.tCategoryLeft.Size = new System.Drawing.Size(252, 162);
            this.tCategoryLeft.TabIndex = 4;
            // 
            // tCategoryRight
            // 
            this.tCategoryRight.AllowInternalCrossDrop = true;
            this.tCategoryRight.BackColor = System.Drawing.Color.White;
            this.tCategoryRight.BorderColor = System.Drawing.Color.Silver;
            this.tCategoryRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tCategoryRight.EditMode = false;
            this.tCategoryRight.Indent = 20;
            this.tCategoryRight.InternalDoubleClick = false;
            this.tCategoryRight.InternalDragDrop = false;
            this.tCategoryRight.Location = new System.Drawing.Point(273, 3);
            this.tCategoryRight.MultiSelect = false;
            this.tCategoryRight.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tCategoryRight.Name = "tCategoryRight";
            this.tCategoryRight.RowSize = 16;
            this.tlpCategory.SetRowSpan(this.tCategoryRight, 3);
            this.tCategoryRight.ShowRoot = false;
            this.tCategoryRight.Size = new System.Drawing.Size(253, 162);
            this.tCategoryRight.TabIndex = 5;
            this.tCategoryRight.Text = "treeControl2";
            // 
            // gbSerie
            // 
            this.gbSerie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSerie.Controls.Add(this.tlpSerie);
            this.gbSerie.Location = new System.Drawing.Point(6, 250);
            this.gbSerie.Name = "gbSerie";
            this.gbSerie.Size = new System.Drawing.Size(535, 187);
            this.gbSerie.TabIndex = 28;
            this.gbSerie.TabStop = false;
            this.gbSerie.Text = "Serie:";
            // 
            // tlpSerie
            // 
            this.tlpSerie.ColumnCount = 3;
            this.tlpSerie.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSerie.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSerie.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSerie.Controls.Add(this.bSerieToLeft, 1, 2);
            this.tlpSerie.Controls.Add(this.bSerieToRight, 1, 0);
            this.tlpSerie.Controls.Add(this.tSerieLeft, 0, 0);
            this.tlpSerie.Controls.Add(this.tSerieRight, 2, 0);
            this.tlpSerie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSerie.Location = new System.Drawing.Point(3, 16);
            this.tlpSerie.Name = "tlpSerie";
            this.tlpSerie.RowCount = 1;
            this.tlpSerie.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSerie.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpSerie.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSerie.Size = new System.Drawing.Size(529, 168);
            this.tlpSerie.TabIndex = 0;
            // 
            // bSerieToLeft
            // 
            this.bSerieToLeft.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.bSerieToLeft.AutoSize = true;
            this.bSerieToLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bSerieToLeft.Enabled = false;
            this.bSerieToLeft.Location = new System.Drawing.Point(261, 92);
            this.bSerieToLeft.Name = "bSerieToLeft";
            this.bSerieToLeft.Size = new System.Drawing.Size(6, 6);
            this.bSerieToLeft.TabIndex = 3;
            this.bSerieToLeft.UseVisualStyleBackColor = true;
            this.bSerieToLeft.Click += new System.EventHandler(this.bSerieToLeft_Click);
            // 
            // bSerieToRight
            // 
            this.bSerieToRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bSerieToRight.AutoSize = true;
            this.bSerieToRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bSerieToRight.Enabled = false;
            this.bSerieToRight.Location = new System.Drawing.Point(261, 70);
            this.bSerieToRight.Name = "bSerieToRight";
            this.bSerieToRight.Size = new System.Drawing.Size(6, 6);
            this.bSerieToRight.TabIndex = 2;
            this.bSerieToRight.UseVisualStyleBackColor = true;
            this.bSerieToRight.Click += new System.EventHandler(this.bSerieToRight_Click);
            // 
            // tSerieLeft
            // 
            this.tSerieLeft.AllowInternalCrossDrop = true;
            this.tSerieLeft.BackColor = System.Drawing.Color.White;
            this.tSerieLeft.BorderColor = System.Drawing.Color.Silver;
            this.tSerieLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tSerieLeft.EditMode = false;
            this.tSerieLeft.Indent = 20;
            this.tSerieLeft.InternalDoubleClick = false;
            this.tSerieLeft.InternalDragDrop = false;
            this.tSerieLeft.Location = new System.Drawing.Point(3, 3);
            this.tSerieLeft.MultiSelect = false;
            this.tSerieLeft.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tSerieLeft.Name = "tSerieLeft";
            this.tSerieLeft.RowSize = 16;
            this.tlpSerie.SetRowSpan(this.tSerieLeft, 3);
            this.tSerieLeft.ShowRoot = false;
            this.tSerieLeft.Size = new System.Drawing.Size(252, 162);
            this.tSerieLeft.TabIndex = 4;
            this.tSerieLeft.Text = "treeControl3";
            // 
            // tSerieRight
            // 
            this.tSerieRight.AllowInternalCrossDrop = true;
            this.tSerieRight.BackColor = System.Drawing.Color.White;
            this.tSerieRight.BorderColor = System.Drawing.Color.Silver;
            this.tSerieRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tSerieRight.EditMode = false;
            this.tSerieRight.Indent = 20;
            this.tSerieRight.InternalDoubleClick = false;
            this.tSerieRight.InternalDragDrop = false;
            this.tSerieRight.Location = new System.Drawing.Point(273, 3);
            this.tSerieRight.MultiSelect = false;
            this.tSerieRight.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tSerieRight.Name = "tSerieRight";
            this.tSerieRight.RowSize = 16;
            this.tlpSerie.SetRowSpan(this.tSerieRight, 3);
            this.tSerieRight.ShowRoot = false;
            this.tSerieRight.Size = new System.Drawing.Size(253, 162);
            this.tSerieRight.TabIndex = 5;
            this.tSerieRight.Text = "treeControl4";
            // 
            // tcLayout
            // 
            this.tcLayout.Controls.Add(this.tpCommon);
            this.tcLayout.Controls.Add(this.tpSelection);
            this.tcLayout.Controls.Add(this.tpSort);
            this.tcLayout.Controls.Add(this.tpDetail);
            this.tcLayout.Location = new System.Drawing.Point(12, 12);
            this.tcLayout.Name = "tcLayout";
            this.tcLayout.SelectedIndex = 0;
            this.tcLayout.Size = new System.Drawing.Size(555, 473);
            this.tcLayout.TabIndex = 32;
            // 
            // tpCommon
            // 
            this.tpCommon.Controls.Add(this.gbMeasure);
            this.tpCommon.Controls.Add(this.gbSerie);
            this.tpCommon.Controls.Add(this.gbCategory);
            this.tpCommon.Location = new System.Drawing.Point(4, 22);
            this.tpCommon.Name = "tpCommon";
            this.tpCommon.Padding = new System.Windows.Forms.Padding(3);
            this.tpCommon.Size = new System.Drawing.Size(547, 447);
            this.tpCommon.TabIndex = 0;
            this.tpCommon.Text = "tabPage1";
            this.tpCommon.UseVisualStyleBackColor = true;
            // 
            // gbMeasure
            // 
            this.gbMeasure.Controls.Add(this.cbMeasure);
            this.gbMeasure.Location = new System.Drawing.Point(6, 6);
            this.gbMeasure.Name = "gbMeasure";
            this.gbMeasure.Size = new System.Drawing.Size(535, 45);
            this.gbMeasure.TabIndex = 29;
            this.gbMeasure.TabStop = false;
            this.gbMeasure.Text = "Przestrzeń:";
            // 
            // tpSelection
            // 
            this.tpSelection.Controls.Add(this.cSelection);
            this.tpSelection.Controls.Add(this.lSelection);
            this.tpSelection.Location = new System.Drawing.Point(4, 22);
            this.tpSelection.Name = "tpSelection";
            this.tpSelection.Padding = new System.Windows.Forms.Padding(3);
            this.tpSelection.Size = new System.Drawing.Size(547, 447);
            this.tpSelection.TabIndex = 1;
            this.tpSelection.Text = "tabPage2";
            this.tpSelection.UseVisualStyleBackColor = true;
            // 
            // cSelection
            // 
            this.cSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cSelection.IndexSelect = true;
            this.cSelection.Location = new System.Drawing.Point(3, 60);
            this.cSelection.MultiSelect = true;
            this.cSelection.Name = "cSelection";
            this.cSelection.Size = new System.Drawing.Size(541, 384);
            this.cSelection.TabIndex = 22;
            this.cSelection.OnSelectionChanged += new DataSpaceFilterControl.SelectionChanged(this.cSelection_OnSelectionChanged);
            // 
            // lSelection
            // 
            this.lSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.lSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            this.lSelection.Location = new System.Drawing.Point(3, 3);
            this.lSelection.Name = "lSelection";
            this.lSelection.Size = new System.Drawing.Size(541, 57);
            this.lSelection.TabIndex = 23;
            this.lSelection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpDetail
            // 
            this.tpDetail.Controls.Add(this.lDetail);
            this.tpDetail.Controls.Add(this.cbDetail);
            this.tpDetail.Location = new System.Drawing.Point(4, 22);
            this.tpDetail.Name = "tpDetail";
            this.tpDetail.Size = new System.Drawing.Size(547, 447);
            this.tpDetail.TabIndex = 2;
            this.tpDetail.Text = "tabPage4";
            this.tpDetail.UseVisualStyleBackColor = true;
            // 
            // tpSort
            // 
            this.tpSort.Controls.Add(this.tlpSort);
            this.tpSort.Controls.Add(this.lSort);
            this.tpSort.Location = new System.Drawing.Point(4, 22);
            this.tpSort.Name = "tpSort";
            this.tpSort.Size = new System.Drawing.Size(547, 447);
            this.tpSort.TabIndex = 3;
            this.tpSort.Text = "tabPage3";
            this.tpSort.UseVisualStyleBackColor = true;
            // 
            // tlpSort
            // 
            this.tlpSort.ColumnCount = 3;
            this.tlpSort.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSort.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSort.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSort.Controls.Add(this.bSortToLeft, 1, 2);
            this.tlpSort.Controls.Add(this.bSortToRight, 1, 0);
            this.tlpSort.Controls.Add(this.tSortLeft, 0, 0);
            this.tlpSort.Controls.Add(this.tSortRight, 2, 0);
            this.tlpSort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSort.Location = new System.Drawing.Point(0, 57);
            this.tlpSort.Name = "tlpSort";
            this.tlpSort.RowCount = 1;
            this.tlpSort.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSort.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpSort.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSort.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSort.Size = new System.Drawing.Size(547, 390);
            this.tlpSort.TabIndex = 3;
            // 
            // bSortToLeft
            // 
            this.bSortToLeft.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.bSortToLeft.AutoSize = true;
            this.bSortToLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bSortToLeft.Enabled = false;
            this.bSortToLeft.Location = new System.Drawing.Point(270, 203);
            this.bSortToLeft.Name = "bSortToLeft";
            this.bSortToLeft.Size = new System.Drawing.Size(6, 6);
            this.bSortToLeft.TabIndex = 3;
            this.bSortToLeft.UseVisualStyleBackColor = true;
            this.bSortToLeft.Click += new System.EventHandler(this.bSortToLeft_Click);
            // 
            // bSortToRight
            // 
            this.bSortToRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bSortToRight.AutoSize = true;
            this.bSortToRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bSortToRight.Enabled = false;
            this.bSortToRight.Location = new System.Drawing.Point(270, 181);
            this.bSortToRight.Name = "bSortToRight";
            this.bSortToRight.Size = new System.Drawing.Size(6, 6);
            this.bSortToRight.TabIndex = 2;
            this.bSortToRight.UseVisualStyleBackColor = true;
            this.bSortToRight.Click += new System.EventHandler(this.bSortToRight_Click);
            // 
            // tSortLeft
            // 
            this.tSortLeft.AllowInternalCrossDrop = true;
            this.tSortLeft.BackColor = System.Drawing.Color.White;
            this.tSortLeft.BorderColor = System.Drawing.Color.Silver;
            this.tSortLeft.EditMode = false;
            this.tSortLeft.Indent = 20;
            this.tSortLeft.InternalDoubleClick = false;
            this.tSortLeft.InternalDragDrop = false;
            this.tSortLeft.Location = new System.Drawing.Point(3, 3);
            this.tSortLeft.MultiSelect = false;
            this.tSortLeft.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tSortLeft.Name = "tSortLeft";
            this.tSortLeft.RowSize = 16;
            this.tlpSort.SetRowSpan(this.tSortLeft, 3);
            this.tSortLeft.ShowRoot = false;
            this.tSortLeft.Size = new System.Drawing.Size(261, 384);
            this.tSortLeft.TabIndex = 4;
            // 
            // tSortRight
            // 
            this.tSortRight.AllowInternalCrossDrop = true;
            this.tSortRight.BackColor = System.Drawing.Color.White;
            this.tSortRight.BorderColor = System.Drawing.Color.Silver;
            this.tSortRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tSortRight.EditMode = false;
            this.tSortRight.Indent = 20;
            this.tSortRight.InternalDoubleClick = false;
            this.tSortRight.InternalDragDrop = false;
            this.tSortRight.Location = new System.Drawing.Point(282, 3);
            this.tSortRight.MultiSelect = false;
            this.tSortRight.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tSortRight.Name = "tSortRight";
            this.tSortRight.RowSize = 16;
            this.tlpSort.SetRowSpan(this.tSortRight, 3);
            this.tSortRight.ShowRoot = false;
            this.tSortRight.Size = new System.Drawing.Size(262, 384);
            this.tSortRight.TabIndex = 5;
            this.tSortRight.Text = "treeControl2";
            // 
            // lSort
            // 
            this.lSort.Dock = System.Windows.Forms.DockStyle.Top;
            this.lSort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            this.lSort.Location = new System.Drawing.Point(0, 0);
            this.lSort.Name = "lSort";
            this.lSort.Size = new System.Drawing.Size(547, 57);
            this.lSort.TabIndex = 4;
            this.lSort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DataSpaceChartValueDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(579, 532);
            this.Controls.Add(this.tcLayout);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(585, 558);
            this.Name = "DataSpaceChartValueDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "DataSpaceChartValueDialog";
            this.gbCategory.ResumeLayout(false);
            this.tlpCategory.ResumeLayout(false);
            this.tlpCategory.PerformLayout();
            this.gbSerie.ResumeLayout(false);
            this.tlpSerie.ResumeLayout(false);
            this.tlpSerie.PerformLayout();
            this.tcLayout.ResumeLayout(false);
            this.tpCommon.ResumeLayout(false);
            this.gbMeasure.ResumeLayout(false);
            this.tpSelection.ResumeLayout(false);
            this.tpDetail.ResumeLayout(false);
            this.tpSort.ResumeLayout(false);
            this.tlpSort.ResumeLayout(false);
            this.tlpSort.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox cbMeasure;
        private System.Windows.Forms.ComboBox cbDetail;
        private System.Windows.Forms.Label lDetail;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bCategoryToLeft;
        private System.Windows.Forms.Button bCategoryToRight;
        private System.Windows.Forms.GroupBox gbCategory;
        private DataSpaceFilterControl cSelection;
        private System.Windows.Forms.TableLayoutPanel tlpCategory;
        private System.Windows.Forms.GroupBox gbSerie;
        private System.Windows.Forms.TableLayoutPanel tlpSerie;
        private System.Windows.Forms.Button bSerieToLeft;
        private System.Windows.Forms.Button bSerieToRight;
        private DalnoVo.Controls.TreeControl tCategoryLeft;
        private DalnoVo.Controls.TreeControl tCategoryRight;
        private DalnoVo.Controls.TreeControl tSerieLeft;
        private DalnoVo.Controls.TreeControl tSerieRight;
        private System.Windows.Forms.TabControl tcLayout;
        private System.Windows.Forms.TabPage tpCommon;
        private System.Windows.Forms.TabPage tpSelection;
        private System.Windows.Forms.TabPage tpDetail;
        private System.Windows.Forms.GroupBox gbMeasure;
        private System.Windows.Forms.Label lSelection;
        private System.Windows.Forms.TabPage tpSort;
        private System.Windows.Forms.TableLayoutPanel tlpSort;
        private System.Windows.Forms.Button bSortToLeft;
        private System.Windows.Forms.Button bSortToRight;
        private DalnoVo.Controls.TreeControl tSortLeft;
        private DalnoVo.Controls.TreeControl tSortRight;
        private System.Windows.Forms.Label lSort;
    }
}
