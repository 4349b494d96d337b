namespace CyraVex.Designer.RDLReport
{
	partial class Chart2008GroupingSortingProperties
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageGeneral;
		private System.Windows.Forms.TabPage tabPageFilters;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TabPage tabPageSorting;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.DataGridView dataGridViewGroupOn;
		private System.Windows.Forms.Label labelGroupOn;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelLabel;
		private System.Windows.Forms.ComboBox comboBoxLabel;
		private System.Windows.Forms.Button buttonLabel;
		private System.Windows.Forms.Label labelFilterGrid;
		private System.Windows.Forms.DataGridView dataGridViewFilters;
		private System.Windows.Forms.Button buttonFiltersDelete;
		private System.Windows.Forms.Button buttonFiltersDown;
		private System.Windows.Forms.Button buttonFiltersUp;
		private System.Windows.Forms.Button buttonSortingDelete;
		private System.Windows.Forms.Button buttonSortingDown;
		private System.Windows.Forms.Button buttonSortingUp;
		private System.Windows.Forms.DataGridView dataGridViewSorting;
		private System.Windows.Forms.Label labelSortOn;
		private System.Windows.Forms.Button buttonGroupOnExpression;
		private System.Windows.Forms.DataGridViewTextBoxColumn GroupOnExpression;
		private System.Windows.Forms.Button buttonGroupOnDelete;
		private System.Windows.Forms.Button buttonGroupOnAdd;
		private System.Windows.Forms.Button buttonFiltersAdd;
		private System.Windows.Forms.Button buttonFiltersExpression;
		private System.Windows.Forms.Button buttonSortingExpression;
		private System.Windows.Forms.Button buttonSortingAdd;
		private System.Windows.Forms.DataGridViewTextBoxColumn SortingExpression;
		private System.Windows.Forms.DataGridViewComboBoxColumn SortingDirection;
		private System.Windows.Forms.DataGridViewTextBoxColumn FiltersExpression;
		private System.Windows.Forms.DataGridViewComboBoxColumn FiltersOperator;
		private System.Windows.Forms.DataGridViewTextBoxColumn FiltersValue;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.buttonGroupOnDelete = new System.Windows.Forms.Button();
			this.buttonGroupOnAdd = new System.Windows.Forms.Button();
			this.buttonGroupOnExpression = new System.Windows.Forms.Button();
			this.buttonLabel = new System.Windows.Forms.Button();
			this.comboBoxLabel = new System.Windows.Forms.ComboBox();
			this.labelLabel = new System.Windows.Forms.Label();
			this.dataGridViewGroupOn = new System.Windows.Forms.DataGridView();
			this.GroupOnExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelGroupOn = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.tabPageSorting = new System.Windows.Forms.TabPage();
			this.buttonSortingExpression = new System.Windows.Forms.Button();
			this.buttonSortingAdd = new System.Windows.Forms.Button();
			this.buttonSortingDelete = new System.Windows.Forms.Button();
			this.buttonSortingDown = new System.Windows.Forms.Button();
			this.buttonSortingUp = new System.Windows.Forms.Button();
			this.dataGridViewSorting = new System.Windows.Forms.DataGridView();
			this.SortingExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SortingDirection = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.labelSortOn = new System.Windows.Forms.Label();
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
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupOn)).BeginInit();
			this.tabPageSorting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSorting)).BeginInit();
			this.tabPageFilters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tabPageGeneral);
			this.tabControl.Controls.Add(this.tabPageSorting);
			this.tabControl.Controls.Add(this.tabPageFilters);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(457, 387);
			this.tabControl.TabIndex = 0;
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnDelete);
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnAdd);
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnExpression);
			this.tabPageGeneral.Controls.Add(this.buttonLabel);
			this.tabPageGeneral.Controls.Add(this.comboBoxLabel);
			this.tabPageGeneral.Controls.Add(this.labelLabel);
			this.tabPageGeneral.Controls.Add(this.dataGridViewGroupOn);
			this.tabPageGeneral.Controls.Add(this.labelGroupOn);
			this.tabPageGeneral.Controls.Add(this.textBoxName);
			this.tabPageGeneral.Controls.Add(this.labelName);
			this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageGeneral.Size = new System.Drawing.Size(449, 361);
			this.tabPageGeneral.TabIndex = 0;
			this.tabPageGeneral.Text = "General";
			// 
			// buttonGroupOnDelete
			// 
			this.buttonGroupOnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
			this.buttonGroupOnDelete.Location = new System.Drawing.Point(408, 162);
			this.buttonGroupOnDelete.Name = "buttonGroupOnDelete";
			this.buttonGroupOnDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnDelete.TabIndex = 9;
			this.buttonGroupOnDelete.UseVisualStyleBackColor = true;
			this.buttonGroupOnDelete.Click += new System.EventHandler(this.buttonGroupOnDelete_Click);
			// 
			// buttonGroupOnAdd
			// 
			this.buttonGroupOnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
			this.buttonGroupOnAdd.Location = new System.Drawing.Point(408, 104);
			this.buttonGroupOnAdd.Name = "buttonGroupOnAdd";
			this.buttonGroupOnAdd.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnAdd.TabIndex = 7;
			this.buttonGroupOnAdd.UseVisualStyleBackColor = true;
			this.buttonGroupOnAdd.Click += new System.EventHandler(this.buttonGroupOnAdd_Click);
			// 
			// buttonGroupOnExpression
			// 
			this.buttonGroupOnExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonGroupOnExpression.Location = new System.Drawing.Point(408, 133);
			this.buttonGroupOnExpression.Name = "buttonGroupOnExpression";
			this.buttonGroupOnExpression.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnExpression.TabIndex = 8;
			this.buttonGroupOnExpression.UseVisualStyleBackColor = true;
			this.buttonGroupOnExpression.Click += new System.EventHandler(this.buttonGroupOnExpression_Click);
			// 
			// buttonLabel
			// 
			this.buttonLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonLabel.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonLabel.Location = new System.Drawing.Point(408, 64);
			this.buttonLabel.Name = "buttonLabel";
			this.buttonLabel.Size = new System.Drawing.Size(23, 23);
			this.buttonLabel.TabIndex = 4;
			this.buttonLabel.UseVisualStyleBackColor = true;
			this.buttonLabel.Click += new System.EventHandler(this.buttonDocumentMap_Click);
			// 
			// comboBoxLabel
			// 
			this.comboBoxLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxLabel.FormattingEnabled = true;
			this.comboBoxLabel.Location = new System.Drawing.Point(19, 64);
			this.comboBoxLabel.Name = "comboBoxLabel";
			this.comboBoxLabel.Size = new System.Drawing.Size(383, 21);
			this.comboBoxLabel.TabIndex = 3;
			// 
			// labelLabel
			// 
			this.labelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelLabel.AutoSize = true;
			this.labelLabel.Location = new System.Drawing.Point(19, 48);
			this.labelLabel.Name = "labelLabel";
			this.labelLabel.Size = new System.Drawing.Size(36, 13);
			this.labelLabel.TabIndex = 2;
			this.labelLabel.Text = "Label:";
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
			this.dataGridViewGroupOn.Location = new System.Drawing.Point(19, 104);
			this.dataGridViewGroupOn.MultiSelect = false;
			this.dataGridViewGroupOn.Name = "dataGridViewGroupOn";
			this.dataGridViewGroupOn.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this.dataGridViewGroupOn.RowHeadersVisible = false;
			this.dataGridViewGroupOn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewGroupOn.Size = new System.Drawing.Size(383, 106);
			this.dataGridViewGroupOn.TabIndex = 6;
			this.dataGridViewGroupOn.SelectionChanged += new System.EventHandler(this.dataGridViewGroupOn_SelectionChanged);
			// 
			// GroupOnExpression
			// 
			this.GroupOnExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.GroupOnExpression.HeaderText = "Expression";
			this.GroupOnExpression.Name = "GroupOnExpression";
			// 
			// labelGroupOn
			// 
			this.labelGroupOn.AutoSize = true;
			this.labelGroupOn.Location = new System.Drawing.Point(19, 88);
			this.labelGroupOn.Name = "labelGroupOn";
			this.labelGroupOn.Size = new System.Drawing.Size(54, 13);
			this.labelGroupOn.TabIndex = 5;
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
			// tabPageSorting
			// 
			this.tabPageSorting.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageSorting.Controls.Add(this.buttonSortingExpression);
			this.tabPageSorting.Controls.Add(this.buttonSortingAdd);
			this.tabPageSorting.Controls.Add(this.buttonSortingDelete);
			this.tabPageSorting.Controls.Add(this.buttonSortingDown);
			this.tabPageSorting.Controls.Add(this.buttonSortingUp);
			this.tabPageSorting.Controls.Add(this.dataGridViewSorting);
			this.tabPageSorting.Controls.Add(this.labelSortOn);
			this.tabPageSorting.Location = new System.Drawing.Point(4, 22);
			this.tabPageSorting.Name = "tabPageSorting";
			this.tabPageSorting.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageSorting.Size = new System.Drawing.Size(449, 361);
			this.tabPageSorting.TabIndex = 2;
			this.tabPageSorting.Text = "Sorting";
			// 
			// buttonSortingExpression
			// 
			this.buttonSortingExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonSortingExpression.Location = new System.Drawing.Point(420, 53);
			this.buttonSortingExpression.Name = "buttonSortingExpression";
			this.buttonSortingExpression.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingExpression.TabIndex = 3;
			this.buttonSortingExpression.UseVisualStyleBackColor = true;
			this.buttonSortingExpression.Click += new System.EventHandler(this.buttonSortingExpression_Click);
			// 
			// buttonSortingAdd
			// 
			this.buttonSortingAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
			this.buttonSortingAdd.Location = new System.Drawing.Point(420, 24);
			this.buttonSortingAdd.Name = "buttonSortingAdd";
			this.buttonSortingAdd.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingAdd.TabIndex = 2;
			this.buttonSortingAdd.UseVisualStyleBackColor = true;
			this.buttonSortingAdd.Click += new System.EventHandler(this.buttonSortingAdd_Click);
			// 
			// buttonSortingDelete
			// 
			this.buttonSortingDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
			this.buttonSortingDelete.Location = new System.Drawing.Point(420, 140);
			this.buttonSortingDelete.Name = "buttonSortingDelete";
			this.buttonSortingDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingDelete.TabIndex = 6;
			this.buttonSortingDelete.UseVisualStyleBackColor = true;
			this.buttonSortingDelete.Click += new System.EventHandler(this.buttonSortingDelete_Click);
			// 
			// buttonSortingDown
			// 
			this.buttonSortingDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
			this.buttonSortingDown.Location = new System.Drawing.Point(420, 111);
			this.buttonSortingDown.Name = "buttonSortingDown";
			this.buttonSortingDown.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingDown.TabIndex = 5;
			this.buttonSortingDown.UseVisualStyleBackColor = true;
			this.buttonSortingDown.Click += new System.EventHandler(this.buttonSortingDown_Click);
			// 
			// buttonSortingUp
			// 
			this.buttonSortingUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
			this.buttonSortingUp.Location = new System.Drawing.Point(420, 82);
			this.buttonSortingUp.Name = "buttonSortingUp";
			this.buttonSortingUp.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingUp.TabIndex = 4;
			this.buttonSortingUp.UseVisualStyleBackColor = true;
			this.buttonSortingUp.Click += new System.EventHandler(this.buttonSortingUp_Click);
			// 
			// dataGridViewSorting
			// 
			this.dataGridViewSorting.AllowUserToAddRows = false;
			this.dataGridViewSorting.AllowUserToDeleteRows = false;
			this.dataGridViewSorting.AllowUserToResizeRows = false;
			this.dataGridViewSorting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridViewSorting.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewSorting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewSorting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.SortingExpression,
			this.SortingDirection});
			this.dataGridViewSorting.Location = new System.Drawing.Point(10, 24);
			this.dataGridViewSorting.MultiSelect = false;
			this.dataGridViewSorting.Name = "dataGridViewSorting";
			this.dataGridViewSorting.RowHeadersVisible = false;
			this.dataGridViewSorting.RowHeadersWidth = 30;
			this.dataGridViewSorting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewSorting.Size = new System.Drawing.Size(404, 326);
			this.dataGridViewSorting.TabIndex = 1;
			this.dataGridViewSorting.SelectionChanged += new System.EventHandler(this.dataGridViewSorting_SelectionChanged);
			// 
			// SortingExpression
			// 
			this.SortingExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.SortingExpression.HeaderText = "Expression";
			this.SortingExpression.Name = "SortingExpression";
			this.SortingExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// SortingDirection
			// 
			this.SortingDirection.HeaderText = "Direction";
			this.SortingDirection.Name = "SortingDirection";
			this.SortingDirection.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.SortingDirection.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.SortingDirection.Width = 150;
			// 
			// labelSortOn
			// 
			this.labelSortOn.AutoSize = true;
			this.labelSortOn.Location = new System.Drawing.Point(7, 7);
			this.labelSortOn.Name = "labelSortOn";
			this.labelSortOn.Size = new System.Drawing.Size(44, 13);
			this.labelSortOn.TabIndex = 0;
			this.labelSortOn.Text = "Sort on:";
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
			this.tabPageFilters.Size = new System.Drawing.Size(449, 361);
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
			this.dataGridViewFilters.Size = new System.Drawing.Size(404, 326);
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
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(313, 405);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(394, 405);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// Chart2008GroupingSortingProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(481, 433);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(489, 467);
			this.Name = "Chart2008GroupingSortingProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ChartGroupingSortingProperties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartGroupingSortingProperties_FormClosing);
			this.tabControl.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupOn)).EndInit();
			this.tabPageSorting.ResumeLayout(false);
			this.tabPageSorting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSorting)).EndInit();
			this.tabPageFilters.ResumeLayout(false);
			this.tabPageFilters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
