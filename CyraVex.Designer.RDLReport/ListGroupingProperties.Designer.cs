namespace CyraVex.Designer.RDLReport
{
    partial class ListGroupingProperties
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
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabPageFilters = new System.Windows.Forms.TabPage();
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
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.checkBoxPageBreakAtEnd = new System.Windows.Forms.CheckBox();
            this.checkBoxPageBreakAtStart = new System.Windows.Forms.CheckBox();
            this.buttonGroupOnDelete = new System.Windows.Forms.Button();
            this.buttonGroupOnAdd = new System.Windows.Forms.Button();
            this.buttonGroupOnExpression = new System.Windows.Forms.Button();
            this.buttonParentGroup = new System.Windows.Forms.Button();
            this.buttonDocumentMap = new System.Windows.Forms.Button();
            this.comboBoxParentGroup = new System.Windows.Forms.ComboBox();
            this.labelParentGroup = new System.Windows.Forms.Label();
            this.comboBoxDocumentMap = new System.Windows.Forms.ComboBox();
            this.labelDocumentMap = new System.Windows.Forms.Label();
            this.dataGridViewGroupOn = new System.Windows.Forms.DataGridView();
            this.labelGroupOn = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.GroupOnExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnGroupOnDown = new System.Windows.Forms.Button();
            this.btnGroupOnUp = new System.Windows.Forms.Button();
            this.tabPageFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
            this.tabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupOn)).BeginInit();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(313, 385);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(394, 385);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // tabPageFilters
            // 
            this.tabPageFilters.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageFilters.Controls.Add(this.buttonFiltersExpression);
            this.tabPageFilters.Controls.Add(this.buttonFiltersAdd);
            this.tabPageFilters.Controls.Add(this.buttonFiltersDelete);
            this.tabPageFilters.Controls.Add(this.buttonFiltersDown);
            this.tabPageFilters.Controls.Add(this.buttonFiltersUp);
            this.tabPageFilters.Controls.Add(this.dataGridViewFilters);
            this.tabPageFilters.Controls.Add(this.labelFilterGrid);
            this.tabPageFilters.Location = new System.Drawing.Point(4, 22);
            this.tabPageFilters.Name = "tabPageFilters";
            this.tabPageFilters.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFilters.Size = new System.Drawing.Size(449, 341);
            this.tabPageFilters.TabIndex = 1;
            this.tabPageFilters.Text = "Filters";
            // 
            // buttonFiltersExpression
            // 
            this.buttonFiltersExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFiltersExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonFiltersExpression.Location = new System.Drawing.Point(420, 53);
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
            this.buttonFiltersAdd.Location = new System.Drawing.Point(420, 24);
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
            this.buttonFiltersDelete.Location = new System.Drawing.Point(420, 140);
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
            this.buttonFiltersDown.Location = new System.Drawing.Point(420, 111);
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
            this.buttonFiltersUp.Location = new System.Drawing.Point(420, 82);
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
            this.dataGridViewFilters.Location = new System.Drawing.Point(10, 24);
            this.dataGridViewFilters.MultiSelect = false;
            this.dataGridViewFilters.Name = "dataGridViewFilters";
            this.dataGridViewFilters.RowHeadersVisible = false;
            this.dataGridViewFilters.RowHeadersWidth = 30;
            this.dataGridViewFilters.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewFilters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewFilters.Size = new System.Drawing.Size(404, 306);
            this.dataGridViewFilters.TabIndex = 1;
            this.dataGridViewFilters.SelectionChanged += new System.EventHandler(this.dataGridViewFilters_SelectionChanged);
            // 
            // FiltersExpression
            // 
            this.FiltersExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FiltersExpression.HeaderText = "Expression";
            this.FiltersExpression.Name = "FiltersExpression";
            this.FiltersExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.FiltersExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            this.labelFilterGrid.Location = new System.Drawing.Point(7, 7);
            this.labelFilterGrid.Name = "labelFilterGrid";
            this.labelFilterGrid.Size = new System.Drawing.Size(52, 13);
            this.labelFilterGrid.TabIndex = 0;
            this.labelFilterGrid.Text = "Filter grid:";
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageGeneral.Controls.Add(this.btnGroupOnDown);
            this.tabPageGeneral.Controls.Add(this.btnGroupOnUp);
            this.tabPageGeneral.Controls.Add(this.checkBoxPageBreakAtEnd);
            this.tabPageGeneral.Controls.Add(this.checkBoxPageBreakAtStart);
            this.tabPageGeneral.Controls.Add(this.buttonGroupOnDelete);
            this.tabPageGeneral.Controls.Add(this.buttonGroupOnAdd);
            this.tabPageGeneral.Controls.Add(this.buttonGroupOnExpression);
            this.tabPageGeneral.Controls.Add(this.buttonParentGroup);
            this.tabPageGeneral.Controls.Add(this.buttonDocumentMap);
            this.tabPageGeneral.Controls.Add(this.comboBoxParentGroup);
            this.tabPageGeneral.Controls.Add(this.labelParentGroup);
            this.tabPageGeneral.Controls.Add(this.comboBoxDocumentMap);
            this.tabPageGeneral.Controls.Add(this.labelDocumentMap);
            this.tabPageGeneral.Controls.Add(this.dataGridViewGroupOn);
            this.tabPageGeneral.Controls.Add(this.labelGroupOn);
            this.tabPageGeneral.Controls.Add(this.textBoxName);
            this.tabPageGeneral.Controls.Add(this.labelName);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneral.Size = new System.Drawing.Size(449, 341);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            // 
            // checkBoxPageBreakAtEnd
            // 
            this.checkBoxPageBreakAtEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxPageBreakAtEnd.AutoSize = true;
            this.checkBoxPageBreakAtEnd.Location = new System.Drawing.Point(231, 302);
            this.checkBoxPageBreakAtEnd.Name = "checkBoxPageBreakAtEnd";
            this.checkBoxPageBreakAtEnd.Size = new System.Drawing.Size(114, 17);
            this.checkBoxPageBreakAtEnd.TabIndex = 13;
            this.checkBoxPageBreakAtEnd.Text = "Page break at end";
            this.checkBoxPageBreakAtEnd.UseVisualStyleBackColor = true;
            // 
            // checkBoxPageBreakAtStart
            // 
            this.checkBoxPageBreakAtStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxPageBreakAtStart.AutoSize = true;
            this.checkBoxPageBreakAtStart.Location = new System.Drawing.Point(19, 302);
            this.checkBoxPageBreakAtStart.Name = "checkBoxPageBreakAtStart";
            this.checkBoxPageBreakAtStart.Size = new System.Drawing.Size(116, 17);
            this.checkBoxPageBreakAtStart.TabIndex = 12;
            this.checkBoxPageBreakAtStart.Text = "Page break at start";
            this.checkBoxPageBreakAtStart.UseVisualStyleBackColor = true;
            // 
            // buttonGroupOnDelete
            // 
            this.buttonGroupOnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGroupOnDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
            this.buttonGroupOnDelete.Location = new System.Drawing.Point(408, 180);
            this.buttonGroupOnDelete.Name = "buttonGroupOnDelete";
            this.buttonGroupOnDelete.Size = new System.Drawing.Size(23, 23);
            this.buttonGroupOnDelete.TabIndex = 8;
            this.buttonGroupOnDelete.UseVisualStyleBackColor = true;
            this.buttonGroupOnDelete.Click += new System.EventHandler(this.buttonGroupOnDelete_Click);
            // 
            // buttonGroupOnAdd
            // 
            this.buttonGroupOnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGroupOnAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
            this.buttonGroupOnAdd.Location = new System.Drawing.Point(408, 64);
            this.buttonGroupOnAdd.Name = "buttonGroupOnAdd";
            this.buttonGroupOnAdd.Size = new System.Drawing.Size(23, 23);
            this.buttonGroupOnAdd.TabIndex = 4;
            this.buttonGroupOnAdd.UseVisualStyleBackColor = true;
            this.buttonGroupOnAdd.Click += new System.EventHandler(this.buttonGroupOnAdd_Click);
            // 
            // buttonGroupOnExpression
            // 
            this.buttonGroupOnExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGroupOnExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonGroupOnExpression.Location = new System.Drawing.Point(408, 93);
            this.buttonGroupOnExpression.Name = "buttonGroupOnExpression";
            this.buttonGroupOnExpression.Size = new System.Drawing.Size(23, 23);
            this.buttonGroupOnExpression.TabIndex = 5;
            this.buttonGroupOnExpression.UseVisualStyleBackColor = true;
            this.buttonGroupOnExpression.Click += new System.EventHandler(this.buttonGroupOnExpression_Click);
            // 
            // buttonParentGroup
            // 
            this.buttonParentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonParentGroup.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonParentGroup.Location = new System.Drawing.Point(408, 319);
            this.buttonParentGroup.Name = "buttonParentGroup";
            this.buttonParentGroup.Size = new System.Drawing.Size(23, 23);
            this.buttonParentGroup.TabIndex = 16;
            this.buttonParentGroup.UseVisualStyleBackColor = true;
            this.buttonParentGroup.Visible = false;
            this.buttonParentGroup.Click += new System.EventHandler(this.buttonParentGroup_Click);
            // 
            // buttonDocumentMap
            // 
            this.buttonDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDocumentMap.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonDocumentMap.Location = new System.Drawing.Point(408, 275);
            this.buttonDocumentMap.Name = "buttonDocumentMap";
            this.buttonDocumentMap.Size = new System.Drawing.Size(23, 23);
            this.buttonDocumentMap.TabIndex = 11;
            this.buttonDocumentMap.UseVisualStyleBackColor = true;
            this.buttonDocumentMap.Click += new System.EventHandler(this.buttonDocumentMap_Click);
            // 
            // comboBoxParentGroup
            // 
            this.comboBoxParentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxParentGroup.FormattingEnabled = true;
            this.comboBoxParentGroup.Location = new System.Drawing.Point(87, 319);
            this.comboBoxParentGroup.Name = "comboBoxParentGroup";
            this.comboBoxParentGroup.Size = new System.Drawing.Size(315, 21);
            this.comboBoxParentGroup.TabIndex = 15;
            this.comboBoxParentGroup.Visible = false;
            // 
            // labelParentGroup
            // 
            this.labelParentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelParentGroup.AutoSize = true;
            this.labelParentGroup.Location = new System.Drawing.Point(16, 322);
            this.labelParentGroup.Name = "labelParentGroup";
            this.labelParentGroup.Size = new System.Drawing.Size(71, 13);
            this.labelParentGroup.TabIndex = 14;
            this.labelParentGroup.Text = "Parent group:";
            this.labelParentGroup.Visible = false;
            // 
            // comboBoxDocumentMap
            // 
            this.comboBoxDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDocumentMap.FormattingEnabled = true;
            this.comboBoxDocumentMap.Location = new System.Drawing.Point(19, 275);
            this.comboBoxDocumentMap.Name = "comboBoxDocumentMap";
            this.comboBoxDocumentMap.Size = new System.Drawing.Size(383, 21);
            this.comboBoxDocumentMap.TabIndex = 10;
            // 
            // labelDocumentMap
            // 
            this.labelDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelDocumentMap.AutoSize = true;
            this.labelDocumentMap.Location = new System.Drawing.Point(19, 259);
            this.labelDocumentMap.Name = "labelDocumentMap";
            this.labelDocumentMap.Size = new System.Drawing.Size(107, 13);
            this.labelDocumentMap.TabIndex = 9;
            this.labelDocumentMap.Text = "Document map label:";
            // 
            // dataGridViewGroupOn
            // 
            this.dataGridViewGroupOn.AllowUserToAddRows = false;
            this.dataGridViewGroupOn.AllowUserToDeleteRows = false;
            this.dataGridViewGroupOn.AllowUserToResizeColumns = false;
            this.dataGridViewGroupOn.AllowUserToResizeRows = false;
            this.dataGridViewGroupOn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewGroupOn.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewGroupOn.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewGroupOn.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GroupOnExpression});
            this.dataGridViewGroupOn.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewGroupOn.Location = new System.Drawing.Point(19, 64);
            this.dataGridViewGroupOn.MultiSelect = false;
            this.dataGridViewGroupOn.Name = "dataGridViewGroupOn";
            this.dataGridViewGroupOn.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewGroupOn.RowHeadersVisible = false;
            this.dataGridViewGroupOn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewGroupOn.Size = new System.Drawing.Size(383, 192);
            this.dataGridViewGroupOn.TabIndex = 3;
            this.dataGridViewGroupOn.SelectionChanged += new System.EventHandler(this.dataGridViewGroupOn_SelectionChanged);
            // 
            // labelGroupOn
            // 
            this.labelGroupOn.AutoSize = true;
            this.labelGroupOn.Location = new System.Drawing.Point(19, 48);
            this.labelGroupOn.Name = "labelGroupOn";
            this.labelGroupOn.Size = new System.Drawing.Size(54, 13);
            this.labelGroupOn.TabIndex = 2;
            this.labelGroupOn.Text = "Group on:";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(19, 25);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(412, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(19, 9);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(38, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Name:";
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageGeneral);
            this.tabControl.Controls.Add(this.tabPageFilters);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(457, 367);
            this.tabControl.TabIndex = 0;
            // 
            // GroupOnExpression
            // 
            this.GroupOnExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.GroupOnExpression.HeaderText = "Expression";
            this.GroupOnExpression.Name = "GroupOnExpression";
            this.GroupOnExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // btnGroupOnDown
            // 
            this.btnGroupOnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGroupOnDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
            this.btnGroupOnDown.Location = new System.Drawing.Point(408, 151);
            this.btnGroupOnDown.Name = "btnGroupOnDown";
            this.btnGroupOnDown.Size = new System.Drawing.Size(23, 23);
            this.btnGroupOnDown.TabIndex = 7;
            this.btnGroupOnDown.UseVisualStyleBackColor = true;
            this.btnGroupOnDown.Click += new System.EventHandler(this.btnGroupOnDown_Click);
            // 
            // btnGroupOnUp
            // 
            this.btnGroupOnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGroupOnUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
            this.btnGroupOnUp.Location = new System.Drawing.Point(408, 122);
            this.btnGroupOnUp.Name = "btnGroupOnUp";
            this.btnGroupOnUp.Size = new System.Drawing.Size(23, 23);
            this.btnGroupOnUp.TabIndex = 6;
            this.btnGroupOnUp.UseVisualStyleBackColor = true;
            this.btnGroupOnUp.Click += new System.EventHandler(this.btnGroupOnUp_Click);
            // 
            // ListGroupingProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(481, 413);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(489, 447);
            this.Name = "ListGroupingProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ListGroupingProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ListGroupingProperties_FormClosing);
            this.tabPageFilters.ResumeLayout(false);
            this.tabPageFilters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupOn)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabPage tabPageFilters;
        private System.Windows.Forms.Button buttonFiltersExpression;
        private System.Windows.Forms.Button buttonFiltersAdd;
        private System.Windows.Forms.Button buttonFiltersDelete;
        private System.Windows.Forms.Button buttonFiltersDown;
        private System.Windows.Forms.Button buttonFiltersUp;
        private System.Windows.Forms.DataGridView dataGridViewFilters;
        private System.Windows.Forms.DataGridViewTextBoxColumn FiltersExpression;
        private System.Windows.Forms.DataGridViewComboBoxColumn FiltersOperator;
        private System.Windows.Forms.DataGridViewTextBoxColumn FiltersValue;
        private System.Windows.Forms.Label labelFilterGrid;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.Button buttonGroupOnDelete;
        private System.Windows.Forms.Button buttonGroupOnAdd;
        private System.Windows.Forms.Button buttonGroupOnExpression;
        private System.Windows.Forms.Button buttonParentGroup;
        private System.Windows.Forms.Button buttonDocumentMap;
        private System.Windows.Forms.ComboBox comboBoxParentGroup;
        private System.Windows.Forms.Label labelParentGroup;
        private System.Windows.Forms.ComboBox comboBoxDocumentMap;
        private System.Windows.Forms.Label labelDocumentMap;
        private System.Windows.Forms.DataGridView dataGridViewGroupOn;
        private System.Windows.Forms.Label labelGroupOn;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.CheckBox checkBoxPageBreakAtEnd;
        private System.Windows.Forms.CheckBox checkBoxPageBreakAtStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn GroupOnExpression;
        private System.Windows.Forms.Button btnGroupOnDown;
        private System.Windows.Forms.Button btnGroupOnUp;
    }
}
