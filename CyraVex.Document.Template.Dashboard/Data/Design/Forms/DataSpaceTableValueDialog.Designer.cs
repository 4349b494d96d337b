namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms
{
    partial class DataSpaceTableValueDialog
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
            this.cbMeasure = new System.Windows.Forms.ComboBox();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOk = new System.Windows.Forms.Button();
            this.bGroupToLeft = new System.Windows.Forms.Button();
            this.bGroupToRight = new System.Windows.Forms.Button();
            this.gbGroup = new System.Windows.Forms.GroupBox();
            this.tlpGroup = new System.Windows.Forms.TableLayoutPanel();
            this.tGroupLeft = new DalnoVo.Controls.TreeControl();
            this.tGroupRight = new DalnoVo.Controls.TreeControl();
            this.gbColumn = new System.Windows.Forms.GroupBox();
            this.tlpColumn = new System.Windows.Forms.TableLayoutPanel();
            this.bColumnToLeft = new System.Windows.Forms.Button();
            this.bColumnToRight = new System.Windows.Forms.Button();
            this.tColumnLeft = new DalnoVo.Controls.TreeControl();
            this.tColumnRight = new DalnoVo.Controls.TreeControl();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.lFormat = new System.Windows.Forms.Label();
            this.tcLayout = new System.Windows.Forms.TabControl();
            this.tpCommon = new System.Windows.Forms.TabPage();
            this.gbMeasure = new System.Windows.Forms.GroupBox();
            this.tpSelection = new System.Windows.Forms.TabPage();
            this.cSelection = new DataSpaceFilterControl();
            this.lSelection = new System.Windows.Forms.Label();
            this.tpSort = new System.Windows.Forms.TabPage();
            this.tlpSort = new System.Windows.Forms.TableLayoutPanel();
            this.bSortToLeft = new System.Windows.Forms.Button();
            this.bSortToRight = new System.Windows.Forms.Button();
            this.tSortLeft = new DalnoVo.Controls.TreeControl();
            this.tSortRight = new DalnoVo.Controls.TreeControl();
            this.lSort = new System.Windows.Forms.Label();
            this.tpFormat = new System.Windows.Forms.TabPage();
            this.gbGroup.SuspendLayout();
            this.tlpGroup.SuspendLayout();
            this.gbColumn.SuspendLayout();
            this.tlpColumn.SuspendLayout();
            this.tcLayout.SuspendLayout();
            this.tpCommon.SuspendLayout();
            this.gbMeasure.SuspendLayout();
            this.tpSelection.SuspendLayout();
            this.tpSort.SuspendLayout();
            this.tlpSort.SuspendLayout();
            this.tpFormat.SuspendLayout();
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
            // bGroupToLeft
            // 
            this.bGroupToLeft.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.bGroupToLeft.AutoSize = true;
            this.bGroupToLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bGroupToLeft.Enabled = false;
            this.bGroupToLeft.Location = new System.Drawing.Point(261, 92);
            this.bGroupToLeft.Name = "bGroupToLeft";
            this.bGroupToLeft.Size = new System.Drawing.Size(6, 6);
            this.bGroupToLeft.TabIndex = 3;
            this.bGroupToLeft.UseVisualStyleBackColor = true;
            this.bGroupToLeft.Click += new System.EventHandler(this.bGroupToLeft_Click);
            // 
            // bGroupToRight
            // 
            this.bGroupToRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bGroupToRight.AutoSize = true;
            this.bGroupToRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bGroupToRight.Enabled = false;
            this.bGroupToRight.Location = new System.Drawing.Point(261, 70);
            this.bGroupToRight.Name = "bGroupToRight";
            this.bGroupToRight.Size = new System.Drawing.Size(6, 6);
            this.bGroupToRight.TabIndex = 2;
            this.bGroupToRight.UseVisualStyleBackColor = true;
            this.bGroupToRight.Click += new System.EventHandler(this.bGroupToRight_Click);
            // 
            // gbGroup
            // 
            this.gbGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbGroup.Controls.Add(this.tlpGroup);
            this.gbGroup.Location = new System.Drawing.Point(6, 57);
            this.gbGroup.Name = "gbGroup";
            this.gbGroup.Size = new System.Drawing.Size(535, 187);
            this.gbGroup.TabIndex = 27;
            this.gbGroup.TabStop = false;
            this.gbGroup.Text = "Grupy nagłowka:";
            // 
            // tlpGroup
            // 
            this.tlpGroup.ColumnCount = 3;
            this.tlpGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGroup.Controls.Add(this.bGroupToLeft, 1, 2);
            this.tlpGroup.Controls.Add(this.bGroupToRight, 1, 0);
            this.tlpGroup.Controls.Add(this.tGroupLeft, 0, 0);
            this.tlpGroup.Controls.Add(this.tGroupRight, 2, 0);
            this.tlpGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGroup.Location = new System.Drawing.Point(3, 16);
            this.tlpGroup.Name = "tlpGroup";
            this.tlpGroup.RowCount = 1;
            this.tlpGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpGroup.Size = new System.Drawing.Size(529, 168);
            this.tlpGroup.TabIndex = 0;
            // 
            // tGroupLeft
            // 
            this.tGroupLeft.AllowInternalCrossDrop = true;
            this.tGroupLeft.BackColor = System.Drawing.Color.White;
            this.tGroupLeft.BorderColor = System.Drawing.Color.Silver;
            this.tGroupLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tGroupLeft.EditMode = false;
            this.tGroupLeft.Indent = 20;
            this.tGroupLeft.InternalDoubleClick = false;
            this.tGroupLeft.InternalDragDrop = false;
            this.tGroupLeft.Location = new System.Drawing.Point(3, 3);
            this.tGroupLeft.MultiSelect = false;
            this.tGroupLeft.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tGroupLeft.Name = "tGroupLeft";
            this.tGroupLeft.RowSize = 16;
            this.tlpGroup.SetRowSpan(this.tGroupLeft, 3);
            this.tGroupLeft.ShowRoot = false;
            this.tGroupLeft.Size = new System.Drawing.Size(252, 162);
            this.tGroupLeft.TabIndex = 4;
            // 
            // tGroupRight
            // 
            this.tGroupRight.AllowInternalCrossDrop = true;
            this.tGroupRight.BackColor = System.Drawing.Color.White;
            this.tGroupRight.BorderColor = System.Drawing.Color.Silver;
            this.tGroupRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tGroupRight.EditMode = false;
            this.tGroupRight.Indent = 20;
            this.tGroupRight.InternalDoubleClick = false;
            this.tGroupRight.InternalDragDrop = false;
            this.tGroupRight.Location = new System.Drawing.Point(273, 3);
            this.tGroupRight.MultiSelect = false;
            this.tGroupRight.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tGroupRight.Name = "tGroupRight";
            this.tGroupRight.RowSize = 16;
            this.tlpGroup.SetRowSpan(this.tGroupRight, 3);
            this.tGroupRight.ShowRoot = false;
            this.tGroupRight.Size = new System.Drawing.Size(253, 162);
            this.tGroupRight.TabIndex = 5;
            this.tGroupRight.Text = "treeControl2";
            // 
            // gbColumn
            // 
            this.gbColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbColumn.Controls.Add(this.tlpColumn);
            this.gbColumn.Location = new System.Drawing.Point(6, 250);
            this.gbColumn.Name = "gbColumn";
            this.gbColumn.Size = new System.Drawing.Size(535, 187);
            this.gbColumn.TabIndex = 28;
            this.gbColumn.TabStop = false;
            this.gbColumn.Text = "Kolumny:";
            // 
            // tlpColumn
            // 
            this.tlpColumn.ColumnCount = 3;
            this.tlpColumn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColumn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumn.Controls.Add(this.bColumnToLeft, 1, 2);
            this.tlpColumn.Controls.Add(this.bColumnToRight, 1, 0);
            this.tlpColumn.Controls.Add(this.tColumnLeft, 0, 0);
            this.tlpColumn.Controls.Add(this.tColumnRight, 2, 0);
            this.tlpColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpColumn.Location = new System.Drawing.Point(3, 16);
            this.tlpColumn.Name = "tlpColumn";
            this.tlpColumn.RowCount = 1;
            this.tlpColumn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpColumn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumn.Size = new System.Drawing.Size(529, 168);
            this.tlpColumn.TabIndex = 0;
            // 
            // bColumnToLeft
            // 
            this.bColumnToLeft.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.bColumnToLeft.AutoSize = true;
            this.bColumnToLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bColumnToLeft.Enabled = false;
            this.bColumnToLeft.Location = new System.Drawing.Point(261, 92);
            this.bColumnToLeft.Name = "bColumnToLeft";
            this.bColumnToLeft.Size = new System.Drawing.Size(6, 6);
            this.bColumnToLeft.TabIndex = 3;
            this.bColumnToLeft.UseVisualStyleBackColor = true;
            this.bColumnToLeft.Click += new System.EventHandler(this.bColumnToLeft_Click);
            // 
            // bColumnToRight
            // 
            this.bColumnToRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bColumnToRight.AutoSize = true;
            this.bColumnToRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bColumnToRight.Enabled = false;
            this.bColumnToRight.Location = new System.Drawing.Point(261, 70);
            this.bColumnToRight.Name = "bColumnToRight";
            this.bColumnToRight.Size = new System.Drawing.Size(6, 6);
            this.bColumnToRight.TabIndex = 2;
            this.bColumnToRight.UseVisualStyleBackColor = true;
            this.bColumnToRight.Click += new System.EventHandler(this.bColumnToRight_Click);
            // 
            // tColumnLeft
            // 
            this.tColumnLeft.AllowInternalCrossDrop = true;
            this.tColumnLeft.BackColor = System.Drawing.Color.White;
            this.tColumnLeft.BorderColor = System.Drawing.Color.Silver;
            this.tColumnLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tColumnLeft.EditMode = false;
            this.tColumnLeft.Indent = 20;
            this.tColumnLeft.InternalDoubleClick = false;
            this.tColumnLeft.InternalDragDrop = false;
            this.tColumnLeft.Location = new System.Drawing.Point(3, 3);
            this.tColumnLeft.MultiSelect = false;
            this.tColumnLeft.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tColumnLeft.Name = "tColumnLeft";
            this.tColumnLeft.RowSize = 16;
            this.tlpColumn.SetRowSpan(this.tColumnLeft, 3);
            this.tColumnLeft.ShowRoot = false;
            this.tColumnLeft.Size = new System.Drawing.Size(252, 162);
            this.tColumnLeft.TabIndex = 4;
            this.tColumnLeft.Text = "treeControl3";
            // 
            // tColumnRight
            // 
            this.tColumnRight.AllowInternalCrossDrop = true;
            this.tColumnRight.BackColor = System.Drawing.Color.White;
            this.tColumnRight.BorderColor = System.Drawing.Color.Silver;
            this.tColumnRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tColumnRight.EditMode = false;
            this.tColumnRight.Indent = 20;
            this.tColumnRight.InternalDoubleClick = false;
            this.tColumnRight.InternalDragDrop = false;
            this.tColumnRight.Location = new System.Drawing.Point(273, 3);
            this.tColumnRight.MultiSelect = false;
            this.tColumnRight.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tColumnRight.Name = "tColumnRight";
            this.tColumnRight.RowSize = 16;
            this.tlpColumn.SetRowSpan(this.tColumnRight, 3);
            this.tColumnRight.ShowRoot = false;
            this.tColumnRight.Size = new System.Drawing.Size(253, 162);
            this.tColumnRight.TabIndex = 5;
            this.tColumnRight.Text = "treeControl4";
            // 
            // cbFormat
            // 
            this.cbFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Location = new System.Drawing.Point(3, 57);
            this.cbFormat.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.Size = new System.Drawing.Size(541, 21);
            this.cbFormat.Sorted = true;
            this.cbFormat.TabIndex = 32;
            this.cbFormat.DropDown += new System.EventHandler(this.cbFormat_DropDown);
            this.cbFormat.SelectedIndexChanged += new System.EventHandler(this.cbFormat_SelectedIndexChanged);
            // 
            // lFormat
            // 
            this.lFormat.Dock = System.Windows.Forms.DockStyle.Top;
            this.lFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            this.lFormat.Location = new System.Drawing.Point(0, 0);
            this.lFormat.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lFormat.Name = "lFormat";
            this.lFormat.Size = new System.Drawing.Size(547, 57);
            this.lFormat.TabIndex = 33;
            this.lFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tcLayout
            // 
            this.tcLayout.Controls.Add(this.tpCommon);
            this.tcLayout.Controls.Add(this.tpSelection);
            this.tcLayout.Controls.Add(this.tpSort);
            this.tcLayout.Controls.Add(this.tpFormat);
            this.tcLayout.Location = new System.Drawing.Point(12, 12);
            this.tcLayout.Name = "tcLayout";
            this.tcLayout.SelectedIndex = 0;
            this.tcLayout.Size = new System.Drawing.Size(555, 473);
            this.tcLayout.TabIndex = 34;
            // 
            // tpCommon
            // 
            this.tpCommon.Controls.Add(this.gbMeasure);
            this.tpCommon.Controls.Add(this.gbColumn);
            this.tpCommon.Controls.Add(this.gbGroup);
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
            this.tpSelection.Size = new System.Drawing.Size(547, 447);
            this.tpSelection.TabIndex = 1;
            this.tpSelection.Text = "tabPage2";
            this.tpSelection.UseVisualStyleBackColor = true;
            // 
            // cSelection
            // 
            this.cSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cSelection.IndexSelect = true;
            this.cSelection.Location = new System.Drawing.Point(0, 57);
            this.cSelection.MultiSelect = true;
            this.cSelection.Name = "cSelection";
            this.cSelection.Size = new System.Drawing.Size(547, 390);
            this.cSelection.TabIndex = 23;
            // 
            // lSelection
            // 
            this.lSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.lSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            this.lSelection.Location = new System.Drawing.Point(0, 0);
            this.lSelection.Name = "lSelection";
            this.lSelection.Size = new System.Drawing.Size(547, 57);
            this.lSelection.TabIndex = 24;
            this.lSelection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpSort
            // 
            this.tpSort.Controls.Add(this.tlpSort);
            this.tpSort.Controls.Add(this.lSort);
            this.tpSort.Location = new System.Drawing.Point(4, 22);
            this.tpSort.Name = "tpSort";
            this.tpSort.Size = new System.Drawing.Size(547, 447);
            this.tpSort.TabIndex = 2;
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
            this.tlpSort.TabIndex = 1;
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
            this.lSort.TabIndex = 2;
            this.lSort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpFormat
            // 
            this.tpFormat.Controls.Add(this.cbFormat);
            this.tpFormat.Controls.Add(this.lFormat);
            this.tpFormat.Location = new System.Drawing.Point(4, 22);
            this.tpFormat.Name = "tpFormat";
            this.tpFormat.Size = new System.Drawing.Size(547, 447);
            this.tpFormat.TabIndex = 3;
            this.tpFormat.Text = "tabPage4";
            this.tpFormat.UseVisualStyleBackColor = true;
            // 
            // DataSpaceTableValueDialog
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
            this.Name = "DataSpaceTableValueDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "DataSpaceTableValueDialog";
            this.gbGroup.ResumeLayout(false);
            this.tlpGroup.ResumeLayout(false);
            this.tlpGroup.PerformLayout();
            this.gbColumn.ResumeLayout(false);
            this.tlpColumn.ResumeLayout(false);
            this.tlpColumn.PerformLayout();
            this.tcLayout.ResumeLayout(false);
            this.tpCommon.ResumeLayout(false);
            this.gbMeasure.ResumeLayout(false);
            this.tpSelection.ResumeLayout(false);
            this.tpSort.ResumeLayout(false);
            this.tlpSort.ResumeLayout(false);
            this.tlpSort.PerformLayout();
            this.tpFormat.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cbMeasure;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bGroupToLeft;
        private System.Windows.Forms.Button bGroupToRight;
        private System.Windows.Forms.GroupBox gbGroup;
        private System.Windows.Forms.TableLayoutPanel tlpGroup;
        private System.Windows.Forms.GroupBox gbColumn;
        private System.Windows.Forms.TableLayoutPanel tlpColumn;
        private System.Windows.Forms.Button bColumnToLeft;
        private System.Windows.Forms.Button bColumnToRight;
        private DalnoVo.Controls.TreeControl tGroupLeft;
        private DalnoVo.Controls.TreeControl tGroupRight;
        private DalnoVo.Controls.TreeControl tColumnLeft;
        private DalnoVo.Controls.TreeControl tColumnRight;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.Label lFormat;
        private System.Windows.Forms.TabControl tcLayout;
        private System.Windows.Forms.TabPage tpCommon;
        private System.Windows.Forms.TabPage tpSelection;
        private DataSpaceFilterControl cSelection;
        private System.Windows.Forms.TabPage tpSort;
        private System.Windows.Forms.TableLayoutPanel tlpSort;
        private System.Windows.Forms.Button bSortToLeft;
        private System.Windows.Forms.Button bSortToRight;
        private DalnoVo.Controls.TreeControl tSortLeft;
        private DalnoVo.Controls.TreeControl tSortRight;
        private System.Windows.Forms.TabPage tpFormat;
        private System.Windows.Forms.Label lSelection;
        private System.Windows.Forms.Label lSort;
        private System.Windows.Forms.GroupBox gbMeasure;
    }
}
