using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport
{
	public partial class ChartProperties: Form
	{
		/// <summary>
		/// Designer-generated layout; 3D options stay disabled until the 3D checkbox handler runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.lvGeneralChartType = new System.Windows.Forms.ListView();
			this.chGeneralChartType = new System.Windows.Forms.ColumnHeader();
			this.btnGeneralPlotAreaStyle = new System.Windows.Forms.Button();
			this.btnGeneralChartAreaStyle1 = new System.Windows.Forms.Button();
			this.lblGeneralChartType = new System.Windows.Forms.Label();
			this.btnGeneralTitleStyle = new System.Windows.Forms.Button();
			this.tbGeneralTitle = new System.Windows.Forms.TextBox();
			this.lblGeneralTitle = new System.Windows.Forms.Label();
			this.cbGeneralPalette = new System.Windows.Forms.ComboBox();
			this.tbGeneralName = new System.Windows.Forms.TextBox();
			this.lblGeneralPalette = new System.Windows.Forms.Label();
			this.lblGeneralName = new System.Windows.Forms.Label();
			this.tpData = new System.Windows.Forms.TabPage();
			this.btnDataSeriesGroupsRemove = new System.Windows.Forms.Button();
			this.btnDataSeriesGroupsEdit = new System.Windows.Forms.Button();
			this.btnDataSeriesGroupsAdd = new System.Windows.Forms.Button();
			this.btnDataSeriesGroupsDown = new System.Windows.Forms.Button();
			this.btnDataSeriesGroupsUp = new System.Windows.Forms.Button();
			this.lbDataSeriesGroups = new System.Windows.Forms.ListBox();
			this.lblDataSeriesGroups = new System.Windows.Forms.Label();
			this.btnDataCategoryGroupsRemove = new System.Windows.Forms.Button();
			this.btnDataCategoryGroupsEdit = new System.Windows.Forms.Button();
			this.btnDataCategoryGroupsAdd = new System.Windows.Forms.Button();
			this.btnDataCategoryGroupsDown = new System.Windows.Forms.Button();
			this.btnDataCategoryGroupsUp = new System.Windows.Forms.Button();
			this.lbDataCategoryGroups = new System.Windows.Forms.ListBox();
			this.lblDataCategoryGroups = new System.Windows.Forms.Label();
			this.btnDataValuesRemove = new System.Windows.Forms.Button();
			this.btnDataValuesEdit = new System.Windows.Forms.Button();
			this.btnDataValuesAdd = new System.Windows.Forms.Button();
			this.btnDataValuesDown1 = new System.Windows.Forms.Button();
			this.btnDataValuesUp = new System.Windows.Forms.Button();
			this.lbDataValues = new System.Windows.Forms.ListBox();
			this.lblDataValues = new System.Windows.Forms.Label();
			this.cbDataDataSetName = new System.Windows.Forms.ComboBox();
			this.lblDataDataSetName = new System.Windows.Forms.Label();
			this.tpXAxis = new System.Windows.Forms.TabPage();
			this.cbXAxisNumericOrTimeScaleValues = new System.Windows.Forms.CheckBox();
			this.cbXAxisLogarithmicScale = new System.Windows.Forms.CheckBox();
			this.cbXAxisInterlacedStripes = new System.Windows.Forms.CheckBox();
			this.cbXAxisReversed = new System.Windows.Forms.CheckBox();
			this.cbXAxisSideMargins = new System.Windows.Forms.CheckBox();
			this.cbXAxisMinorTickMark = new System.Windows.Forms.ComboBox();
			this.lblXAxisMinorTickMark = new System.Windows.Forms.Label();
			this.cbXAxisMajorTickMark = new System.Windows.Forms.ComboBox();
			this.lblXAxisMajorTickMark = new System.Windows.Forms.Label();
			this.tbXAxisCrossAt = new System.Windows.Forms.TextBox();
			this.lblXAxisCrossAt = new System.Windows.Forms.Label();
			this.tbXAxisScaleMaximum = new System.Windows.Forms.TextBox();
			this.lblXAxisScaleMaximum = new System.Windows.Forms.Label();
			this.tbXAxisScaleMinimum = new System.Windows.Forms.TextBox();
			this.lblXAxisScaleMinimum = new System.Windows.Forms.Label();
			this.lblXAxisScale = new System.Windows.Forms.Label();
			this.rbXAxisTitleAlignRight = new System.Windows.Forms.RadioButton();
			this.rbXAxisTitleAlignCenter = new System.Windows.Forms.RadioButton();
			this.rbXAxisTitleAlignLeft = new System.Windows.Forms.RadioButton();
			this.lblXAxisTitleAlign = new System.Windows.Forms.Label();
			this.lblLine2 = new System.Windows.Forms.Label();
			this.lblLine1 = new System.Windows.Forms.Label();
			this.btnXAxisMinorInterval = new System.Windows.Forms.Button();
			this.tbXAxisMinorInterval = new System.Windows.Forms.TextBox();
			this.lblXAxisMinorInterval = new System.Windows.Forms.Label();
			this.cbXAxisMinorGridlines = new System.Windows.Forms.CheckBox();
			this.btnXAxisMajorInterval = new System.Windows.Forms.Button();
			this.tbXAxisMajorInterval = new System.Windows.Forms.TextBox();
			this.lblXAxisMajorInterval = new System.Windows.Forms.Label();
			this.cbXAxisMajorGridlines = new System.Windows.Forms.CheckBox();
			this.btnXAxisFormatCode = new System.Windows.Forms.Button();
			this.cbXAxisShowLabels = new System.Windows.Forms.CheckBox();
			this.btnXAxisTitle = new System.Windows.Forms.Button();
			this.tbXAxisTitle = new System.Windows.Forms.TextBox();
			this.lblXAxisTitle = new System.Windows.Forms.Label();
			this.tpYAxis = new System.Windows.Forms.TabPage();
			this.cbYAxisLogaritmicScale = new System.Windows.Forms.CheckBox();
			this.cbYAxisInterlacedStripes = new System.Windows.Forms.CheckBox();
			this.cbYAxisReversed = new System.Windows.Forms.CheckBox();
			this.cbYAxisSideMargins = new System.Windows.Forms.CheckBox();
			this.cbYAxisMinorTickMark = new System.Windows.Forms.ComboBox();
			this.lblYAxisMinorTickMark = new System.Windows.Forms.Label();
			this.cbYAxisMajorTickMark = new System.Windows.Forms.ComboBox();
			this.lblYAxisMajorTickMark = new System.Windows.Forms.Label();
			this.tbYAxisCrossAt = new System.Windows.Forms.TextBox();
			this.lblYAxisCrossAt = new System.Windows.Forms.Label();
			this.tbYAxisScaleMaximum = new System.Windows.Forms.TextBox();
			this.lblYAxisScaleMaximum = new System.Windows.Forms.Label();
			this.tbYAxisScaleMinimum = new System.Windows.Forms.TextBox();
			this.lblYAxisScaleMinimum = new System.Windows.Forms.Label();
			this.lblYAxisScale = new System.Windows.Forms.Label();
			this.rbYAxisTitleAlignBottom = new System.Windows.Forms.RadioButton();
			this.rbYAxisTitleAlignCenter = new System.Windows.Forms.RadioButton();
			this.rbYAxisTitleAlignTop = new System.Windows.Forms.RadioButton();
			this.lblYAxisTitleAlign = new System.Windows.Forms.Label();
			this.lblLine4 = new System.Windows.Forms.Label();
			this.lblLine3 = new System.Windows.Forms.Label();
			this.btnYAxisMinorInterval = new System.Windows.Forms.Button();
			this.tbYAxisMinorInterval = new System.Windows.Forms.TextBox();
			this.lblYAxisMinorInterval = new System.Windows.Forms.Label();
			this.cbYAxisMinorGridLines = new System.Windows.Forms.CheckBox();
			this.btnYAxisMajorInterval = new System.Windows.Forms.Button();
			this.tbYAxisMajorInterval = new System.Windows.Forms.TextBox();
			this.lblYAxisMajorInterval = new System.Windows.Forms.Label();
			this.cbYAxisMajorGridLines = new System.Windows.Forms.CheckBox();
			this.btnYAxisFormatCode = new System.Windows.Forms.Button();
			this.cbYAxisShowLabels = new System.Windows.Forms.CheckBox();
			this.btnYAxisTitle = new System.Windows.Forms.Button();
			this.tbYAxisTitle = new System.Windows.Forms.TextBox();
			this.lblYAxisTitle = new System.Windows.Forms.Label();
			this.tpLegend = new System.Windows.Forms.TabPage();
			this.cbLegendShowLegend = new System.Windows.Forms.CheckBox();
			this.gbLegend = new System.Windows.Forms.GroupBox();
			this.gbPosition = new System.Windows.Forms.GroupBox();
			this.rbLegendPosition12 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition11 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition10 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition9 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition8 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition7 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition6 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition5 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition4 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition3 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition2 = new System.Windows.Forms.RadioButton();
			this.rbLegendPosition1 = new System.Windows.Forms.RadioButton();
			this.lblLegendPosition = new System.Windows.Forms.Label();
			this.btnLegendLegendStyle = new System.Windows.Forms.Button();
			this.cbLegendDisplayLegendInsidePlotArea = new System.Windows.Forms.CheckBox();
			this.rbLegendLayoutTable = new System.Windows.Forms.RadioButton();
			this.rbLegendLayoutRow = new System.Windows.Forms.RadioButton();
			this.rbLegendLayoutColumn = new System.Windows.Forms.RadioButton();
			this.lblLegendLayout = new System.Windows.Forms.Label();
			this.tp3DEffect = new System.Windows.Forms.TabPage();
			this.gb3DEffect = new System.Windows.Forms.GroupBox();
			this.btn3DEffectDefaults = new System.Windows.Forms.Button();
			this.cb3DEffectCylinder = new System.Windows.Forms.CheckBox();
			this.cb3DEffectClustered = new System.Windows.Forms.CheckBox();
			this.cb3DEffectOrthographic = new System.Windows.Forms.CheckBox();
			this.rb3DEffectShadingRealistic = new System.Windows.Forms.RadioButton();
			this.rb3DEffectShadingSimple = new System.Windows.Forms.RadioButton();
			this.rb3DEffectShadingNone = new System.Windows.Forms.RadioButton();
			this.lblLine5 = new System.Windows.Forms.Label();
			this.lbl3DEffectShading = new System.Windows.Forms.Label();
			this.lbl3DEffectVerticalRotationValue = new System.Windows.Forms.Label();
			this.trb3DEffectVerticalRotation = new System.Windows.Forms.TrackBar();
			this.lbl3DEffectVerticalRotation = new System.Windows.Forms.Label();
			this.lbl3DEffectWallThicknessValue = new System.Windows.Forms.Label();
			this.trb3DEffectWallThickness = new System.Windows.Forms.TrackBar();
			this.lbl3DEffectWallThickness = new System.Windows.Forms.Label();
			this.lbl3DEffectPerspectiveValue = new System.Windows.Forms.Label();
			this.trb3DEffectPerspective = new System.Windows.Forms.TrackBar();
			this.lbl3DEffectPerspective = new System.Windows.Forms.Label();
			this.lbl3DEffectHorizontalRotationValue = new System.Windows.Forms.Label();
			this.trb3DEffectHorizontalRotation = new System.Windows.Forms.TrackBar();
			this.lbl3DeffectHorizontalRotation = new System.Windows.Forms.Label();
			this.cb3DEffectDisplayChartWith3dVisualEffect = new System.Windows.Forms.CheckBox();
			this.tpFilters = new System.Windows.Forms.TabPage();
			this.btnFiltersExpression = new System.Windows.Forms.Button();
			this.btnFiltersAdd = new System.Windows.Forms.Button();
			this.btnFiltersDelete = new System.Windows.Forms.Button();
			this.btnFiltersDown = new System.Windows.Forms.Button();
			this.btnFiltersUp = new System.Windows.Forms.Button();
			this.dataGridViewFilters = new System.Windows.Forms.DataGridView();
			this.FiltersExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FiltersOperator = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.FiltersValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblFiltersFilterGrid = new System.Windows.Forms.Label();
			this.OKButton = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tpNavigation = new System.Windows.Forms.TabPage();
			this.btnNavigationBookmarkId = new System.Windows.Forms.Button();
			this.cbNavigationBookmarkId = new System.Windows.Forms.ComboBox();
			this.lblBookmarkId = new System.Windows.Forms.Label();
			this.btnNavigationDocumentMapLabel = new System.Windows.Forms.Button();
			this.cbNavigationDocumentMapLabel = new System.Windows.Forms.ComboBox();
			this.lblNavigationDocumentMapLabel = new System.Windows.Forms.Label();
			this.tabControl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpData.SuspendLayout();
			this.tpXAxis.SuspendLayout();
			this.tpYAxis.SuspendLayout();
			this.tpLegend.SuspendLayout();
			this.gbLegend.SuspendLayout();
			this.gbPosition.SuspendLayout();
			this.tp3DEffect.SuspendLayout();
			this.gb3DEffect.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectVerticalRotation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectWallThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectPerspective)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectHorizontalRotation)).BeginInit();
			this.tpFilters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
			this.tpNavigation.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			this.tabControl.Controls.Add(this.tpGeneral);
			this.tabControl.Controls.Add(this.tpData);
			this.tabControl.Controls.Add(this.tpXAxis);
			this.tabControl.Controls.Add(this.tpYAxis);
			this.tabControl.Controls.Add(this.tpLegend);
			this.tabControl.Controls.Add(this.tp3DEffect);
			this.tabControl.Controls.Add(this.tpFilters);
			this.tabControl.Controls.Add(this.tpNavigation);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(526, 308);
			this.tabControl.TabIndex = 0;
			// 
			// tpGeneral
			// 
			this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.tpGeneral.Controls.Add(this.lvGeneralChartType);
			this.tpGeneral.Controls.Add(this.btnGeneralPlotAreaStyle);
			this.tpGeneral.Controls.Add(this.btnGeneralChartAreaStyle1);
			this.tpGeneral.Controls.Add(this.lblGeneralChartType);
			this.tpGeneral.Controls.Add(this.btnGeneralTitleStyle);
			this.tpGeneral.Controls.Add(this.tbGeneralTitle);
			this.tpGeneral.Controls.Add(this.lblGeneralTitle);
			this.tpGeneral.Controls.Add(this.cbGeneralPalette);
			this.tpGeneral.Controls.Add(this.tbGeneralName);
			this.tpGeneral.Controls.Add(this.lblGeneralPalette);
			this.tpGeneral.Controls.Add(this.lblGeneralName);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(518, 282);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			// 
			// lvGeneralChartType
			// 
			this.lvGeneralChartType.Columns.AddRange(new ColumnHeader[] {
            this.chGeneralChartType});
			this.lvGeneralChartType.FullRowSelect = true;
			this.lvGeneralChartType.HeaderStyle = ColumnHeaderStyle.None;
			this.lvGeneralChartType.HideSelection = false;
			this.lvGeneralChartType.Location = new System.Drawing.Point(13, 114);
			this.lvGeneralChartType.MultiSelect = false;
			this.lvGeneralChartType.Name = "lvGeneralChartType";
			this.lvGeneralChartType.Size = new System.Drawing.Size(235, 122);
			this.lvGeneralChartType.TabIndex = 6;
			this.lvGeneralChartType.UseCompatibleStateImageBehavior = false;
			this.lvGeneralChartType.View = View.Details;
			// 
			// chGeneralChartType
			// 
			this.chGeneralChartType.Width = 200;
			// 
			// btnGeneralPlotAreaStyle
			// 
			this.btnGeneralPlotAreaStyle.Location = new System.Drawing.Point(263, 253);
			this.btnGeneralPlotAreaStyle.Name = "btnGeneralPlotAreaStyle";
			this.btnGeneralPlotAreaStyle.Size = new System.Drawing.Size(234, 23);
			this.btnGeneralPlotAreaStyle.TabIndex = 10;
			this.btnGeneralPlotAreaStyle.Text = "Plot Area Style ...";
			this.btnGeneralPlotAreaStyle.UseVisualStyleBackColor = true;
			this.btnGeneralPlotAreaStyle.Click += new System.EventHandler(this.btnGeneralPlotAreaStyle_Click);
			// 
			// btnGeneralChartAreaStyle1
			// 
			this.btnGeneralChartAreaStyle1.Location = new System.Drawing.Point(14, 253);
			this.btnGeneralChartAreaStyle1.Name = "btnGeneralChartAreaStyle1";
			this.btnGeneralChartAreaStyle1.Size = new System.Drawing.Size(234, 23);
			this.btnGeneralChartAreaStyle1.TabIndex = 9;
			this.btnGeneralChartAreaStyle1.Text = "Chart Area Style ...";
			this.btnGeneralChartAreaStyle1.UseVisualStyleBackColor = true;
			this.btnGeneralChartAreaStyle1.Click += new System.EventHandler(this.btnGeneralChartAreaStyle1_Click);
			// 
			// lblGeneralChartType
			// 
			this.lblGeneralChartType.AutoSize = true;
			this.lblGeneralChartType.Location = new System.Drawing.Point(11, 96);
			this.lblGeneralChartType.Name = "lblGeneralChartType";
			this.lblGeneralChartType.Size = new System.Drawing.Size(62, 13);
			this.lblGeneralChartType.TabIndex = 5;
			this.lblGeneralChartType.Text = "Chart Type:";
			// 
			// btnGeneralTitleStyle
			// 
			this.btnGeneralTitleStyle.Location = new System.Drawing.Point(474, 72);
			this.btnGeneralTitleStyle.Name = "btnGeneralTitleStyle";
			this.btnGeneralTitleStyle.Size = new System.Drawing.Size(23, 23);
			this.btnGeneralTitleStyle.TabIndex = 4;
			this.btnGeneralTitleStyle.UseVisualStyleBackColor = true;
			this.btnGeneralTitleStyle.Click += new System.EventHandler(this.btnGeneralTitleStyle_Click);
			// 
			// tbGeneralTitle
			// 
			this.tbGeneralTitle.Location = new System.Drawing.Point(13, 73);
			this.tbGeneralTitle.Name = "tbGeneralTitle";
			this.tbGeneralTitle.Size = new System.Drawing.Size(455, 20);
			this.tbGeneralTitle.TabIndex = 3;
			// 
			// lblGeneralTitle
			// 
			this.lblGeneralTitle.AutoSize = true;
			this.lblGeneralTitle.Location = new System.Drawing.Point(11, 57);
			this.lblGeneralTitle.Name = "lblGeneralTitle";
			this.lblGeneralTitle.Size = new System.Drawing.Size(30, 13);
			this.lblGeneralTitle.TabIndex = 2;
			this.lblGeneralTitle.Text = "Title:";
			// 
			// cbGeneralPalette
			// 
			this.cbGeneralPalette.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbGeneralPalette.FormattingEnabled = true;
			this.cbGeneralPalette.Location = new System.Drawing.Point(263, 114);
			this.cbGeneralPalette.Name = "cbGeneralPalette";
			this.cbGeneralPalette.Size = new System.Drawing.Size(234, 21);
			this.cbGeneralPalette.TabIndex = 8;
			// 
			// tbGeneralName
			// 
			this.tbGeneralName.Location = new System.Drawing.Point(13, 34);
			this.tbGeneralName.MaxLength = 100;
			this.tbGeneralName.Name = "tbGeneralName";
			this.tbGeneralName.Size = new System.Drawing.Size(250, 20);
			this.tbGeneralName.TabIndex = 1;
			// 
			// lblGeneralPalette
			// 
			this.lblGeneralPalette.AutoSize = true;
			this.lblGeneralPalette.Location = new System.Drawing.Point(260, 96);
			this.lblGeneralPalette.Name = "lblGeneralPalette";
			this.lblGeneralPalette.Size = new System.Drawing.Size(43, 13);
			this.lblGeneralPalette.TabIndex = 7;
			this.lblGeneralPalette.Text = "Palette:";
			// 
			// lblGeneralName
			// 
			this.lblGeneralName.AutoSize = true;
			this.lblGeneralName.Location = new System.Drawing.Point(10, 18);
			this.lblGeneralName.Name = "lblGeneralName";
			this.lblGeneralName.Size = new System.Drawing.Size(38, 13);
			this.lblGeneralName.TabIndex = 0;
			this.lblGeneralName.Text = "Name:";
			// 
			// tpData
			// 
			this.tpData.BackColor = System.Drawing.SystemColors.Control;
			this.tpData.Controls.Add(this.btnDataSeriesGroupsRemove);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsEdit);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsAdd);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsDown);
			this.tpData.Controls.Add(this.btnDataSeriesGroupsUp);
			this.tpData.Controls.Add(this.lbDataSeriesGroups);
			this.tpData.Controls.Add(this.lblDataSeriesGroups);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsRemove);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsEdit);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsAdd);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsDown);
			this.tpData.Controls.Add(this.btnDataCategoryGroupsUp);
			this.tpData.Controls.Add(this.lbDataCategoryGroups);
			this.tpData.Controls.Add(this.lblDataCategoryGroups);
			this.tpData.Controls.Add(this.btnDataValuesRemove);
			this.tpData.Controls.Add(this.btnDataValuesEdit);
			this.tpData.Controls.Add(this.btnDataValuesAdd);
			this.tpData.Controls.Add(this.btnDataValuesDown1);
			this.tpData.Controls.Add(this.btnDataValuesUp);
			this.tpData.Controls.Add(this.lbDataValues);
			this.tpData.Controls.Add(this.lblDataValues);
			this.tpData.Controls.Add(this.cbDataDataSetName);
			this.tpData.Controls.Add(this.lblDataDataSetName);
			this.tpData.Location = new System.Drawing.Point(4, 22);
			this.tpData.Name = "tpData";
			this.tpData.Padding = new Padding(3);
			this.tpData.Size = new System.Drawing.Size(518, 282);
			this.tpData.TabIndex = 1;
			this.tpData.Text = "Data";
			// 
			// btnDataSeriesGroupsRemove
			// 
			this.btnDataSeriesGroupsRemove.Location = new System.Drawing.Point(421, 217);
			this.btnDataSeriesGroupsRemove.Name = "btnDataSeriesGroupsRemove";
			this.btnDataSeriesGroupsRemove.Size = new System.Drawing.Size(75, 23);
			this.btnDataSeriesGroupsRemove.TabIndex = 20;
			this.btnDataSeriesGroupsRemove.Text = "Remove";
			this.btnDataSeriesGroupsRemove.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsRemove.Click += new System.EventHandler(this.btnDataSeriesGroupsRemove_Click);
			// 
			// btnDataSeriesGroupsEdit
			// 
			this.btnDataSeriesGroupsEdit.Location = new System.Drawing.Point(335, 247);
			this.btnDataSeriesGroupsEdit.Name = "btnDataSeriesGroupsEdit";
			this.btnDataSeriesGroupsEdit.Size = new System.Drawing.Size(75, 23);
			this.btnDataSeriesGroupsEdit.TabIndex = 22;
			this.btnDataSeriesGroupsEdit.Text = "Edit ...";
			this.btnDataSeriesGroupsEdit.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsEdit.Click += new System.EventHandler(this.btnDataSeriesGroupsEdit_Click);
			// 
			// btnDataSeriesGroupsAdd
			// 
			this.btnDataSeriesGroupsAdd.Location = new System.Drawing.Point(335, 217);
			this.btnDataSeriesGroupsAdd.Name = "btnDataSeriesGroupsAdd";
			this.btnDataSeriesGroupsAdd.Size = new System.Drawing.Size(75, 23);
			this.btnDataSeriesGroupsAdd.TabIndex = 19;
			this.btnDataSeriesGroupsAdd.Text = "Add ...";
			this.btnDataSeriesGroupsAdd.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsAdd.Click += new System.EventHandler(this.btnDataSeriesGroupsAdd_Click);
			// 
			// btnDataSeriesGroupsDown
			// 
			this.btnDataSeriesGroupsDown.Location = new System.Drawing.Point(305, 246);
			this.btnDataSeriesGroupsDown.Name = "btnDataSeriesGroupsDown";
			this.btnDataSeriesGroupsDown.Size = new System.Drawing.Size(23, 23);
			this.btnDataSeriesGroupsDown.TabIndex = 21;
			this.btnDataSeriesGroupsDown.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsDown.Click += new System.EventHandler(this.btnDataSeriesGroupsDown_Click);
			// 
			// btnDataSeriesGroupsUp
			// 
			this.btnDataSeriesGroupsUp.Location = new System.Drawing.Point(305, 217);
			this.btnDataSeriesGroupsUp.Name = "btnDataSeriesGroupsUp";
			this.btnDataSeriesGroupsUp.Size = new System.Drawing.Size(23, 23);
			this.btnDataSeriesGroupsUp.TabIndex = 18;
			this.btnDataSeriesGroupsUp.UseVisualStyleBackColor = true;
			this.btnDataSeriesGroupsUp.Click += new System.EventHandler(this.btnDataSeriesGroupsUp_Click);
			// 
			// lbDataSeriesGroups
			// 
			this.lbDataSeriesGroups.FormattingEnabled = true;
			this.lbDataSeriesGroups.IntegralHeight = false;
			this.lbDataSeriesGroups.Location = new System.Drawing.Point(18, 217);
			this.lbDataSeriesGroups.Name = "lbDataSeriesGroups";
			this.lbDataSeriesGroups.Size = new System.Drawing.Size(281, 50);
			this.lbDataSeriesGroups.TabIndex = 17;
			this.lbDataSeriesGroups.SelectedIndexChanged += new System.EventHandler(this.lbDataSeriesGroups_SelectedIndexChanged);
			// 
			// lblDataSeriesGroups
			// 
			this.lblDataSeriesGroups.AutoSize = true;
			this.lblDataSeriesGroups.Location = new System.Drawing.Point(18, 200);
			this.lblDataSeriesGroups.Name = "lblDataSeriesGroups";
			this.lblDataSeriesGroups.Size = new System.Drawing.Size(42, 13);
			this.lblDataSeriesGroups.TabIndex = 16;
			this.lblDataSeriesGroups.Text = "Values:";
			// 
			// btnDataCategoryGroupsRemove
			// 
			this.btnDataCategoryGroupsRemove.Location = new System.Drawing.Point(421, 146);
			this.btnDataCategoryGroupsRemove.Name = "btnDataCategoryGroupsRemove";
			this.btnDataCategoryGroupsRemove.Size = new System.Drawing.Size(75, 23);
			this.btnDataCategoryGroupsRemove.TabIndex = 13;
			this.btnDataCategoryGroupsRemove.Text = "Remove";
			this.btnDataCategoryGroupsRemove.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsRemove.Click += new System.EventHandler(this.btnDataCategoryGroupsRemove_Click);
			// 
			// btnDataCategoryGroupsEdit
			// 
			this.btnDataCategoryGroupsEdit.Location = new System.Drawing.Point(335, 176);
			this.btnDataCategoryGroupsEdit.Name = "btnDataCategoryGroupsEdit";
			this.btnDataCategoryGroupsEdit.Size = new System.Drawing.Size(75, 23);
			this.btnDataCategoryGroupsEdit.TabIndex = 15;
			this.btnDataCategoryGroupsEdit.Text = "Edit ...";
			this.btnDataCategoryGroupsEdit.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsEdit.Click += new System.EventHandler(this.btnDataCategoryGroupsEdit_Click);
			// 
			// btnDataCategoryGroupsAdd
			// 
			this.btnDataCategoryGroupsAdd.Location = new System.Drawing.Point(335, 146);
			this.btnDataCategoryGroupsAdd.Name = "btnDataCategoryGroupsAdd";
			this.btnDataCategoryGroupsAdd.Size = new System.Drawing.Size(75, 23);
			this.btnDataCategoryGroupsAdd.TabIndex = 12;
			this.btnDataCategoryGroupsAdd.Text = "Add ...";
			this.btnDataCategoryGroupsAdd.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsAdd.Click += new System.EventHandler(this.btnDataCategoryGroupsAdd_Click);
			// 
			// btnDataCategoryGroupsDown
			// 
			this.btnDataCategoryGroupsDown.Location = new System.Drawing.Point(305, 175);
			this.btnDataCategoryGroupsDown.Name = "btnDataCategoryGroupsDown";
			this.btnDataCategoryGroupsDown.Size = new System.Drawing.Size(23, 23);
			this.btnDataCategoryGroupsDown.TabIndex = 14;
			this.btnDataCategoryGroupsDown.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsDown.Click += new System.EventHandler(this.btnDataCategoryGroupsDown_Click);
			// 
			// btnDataCategoryGroupsUp
			// 
			this.btnDataCategoryGroupsUp.Location = new System.Drawing.Point(305, 146);
			this.btnDataCategoryGroupsUp.Name = "btnDataCategoryGroupsUp";
			this.btnDataCategoryGroupsUp.Size = new System.Drawing.Size(23, 23);
			this.btnDataCategoryGroupsUp.TabIndex = 11;
			this.btnDataCategoryGroupsUp.UseVisualStyleBackColor = true;
			this.btnDataCategoryGroupsUp.Click += new System.EventHandler(this.btnDataCategoryGroupsUp_Click);
			// 
			// lbDataCategoryGroups
			// 
			this.lbDataCategoryGroups.FormattingEnabled = true;
			this.lbDataCategoryGroups.IntegralHeight = false;
			this.lbDataCategoryGroups.Location = new System.Drawing.Point(18, 146);
			this.lbDataCategoryGroups.Name = "lbDataCategoryGroups";
			this.lbDataCategoryGroups.Size = new System.Drawing.Size(281, 50);
			this.lbDataCategoryGroups.TabIndex = 10;
			this.lbDataCategoryGroups.SelectedIndexChanged += new System.EventHandler(this.lbDataCategoryGroups_SelectedIndexChanged);
			// 
			// lblDataCategoryGroups
			// 
			this.lblDataCategoryGroups.AutoSize = true;
			this.lblDataCategoryGroups.Location = new System.Drawing.Point(18, 129);
			this.lblDataCategoryGroups.Name = "lblDataCategoryGroups";
			this.lblDataCategoryGroups.Size = new System.Drawing.Size(89, 13);
			this.lblDataCategoryGroups.TabIndex = 9;
			this.lblDataCategoryGroups.Text = "Category Groups:";
			// 
			// btnDataValuesRemove
			// 
			this.btnDataValuesRemove.Location = new System.Drawing.Point(421, 75);
			this.btnDataValuesRemove.Name = "btnDataValuesRemove";
			this.btnDataValuesRemove.Size = new System.Drawing.Size(75, 23);
			this.btnDataValuesRemove.TabIndex = 6;
			this.btnDataValuesRemove.Text = "Remove";
			this.btnDataValuesRemove.UseVisualStyleBackColor = true;
			this.btnDataValuesRemove.Click += new System.EventHandler(this.btnDataValuesRemove_Click);
			// 
			// btnDataValuesEdit
			// 
			this.btnDataValuesEdit.Location = new System.Drawing.Point(335, 105);
			this.btnDataValuesEdit.Name = "btnDataValuesEdit";
			this.btnDataValuesEdit.Size = new System.Drawing.Size(75, 23);
			this.btnDataValuesEdit.TabIndex = 8;
			this.btnDataValuesEdit.Text = "Edit ...";
			this.btnDataValuesEdit.UseVisualStyleBackColor = true;
			this.btnDataValuesEdit.Click += new System.EventHandler(this.btnDataValuesEdit_Click);
			// 
			// btnDataValuesAdd
			// 
			this.btnDataValuesAdd.Location = new System.Drawing.Point(335, 75);
			this.btnDataValuesAdd.Name = "btnDataValuesAdd";
			this.btnDataValuesAdd.Size = new System.Drawing.Size(75, 23);
			this.btnDataValuesAdd.TabIndex = 5;
			this.btnDataValuesAdd.Text = "Add ...";
			this.btnDataValuesAdd.UseVisualStyleBackColor = true;
			this.btnDataValuesAdd.Click += new System.EventHandler(this.btnDataValuesAdd_Click);
			// 
			// btnDataValuesDown1
			// 
			this.btnDataValuesDown1.Location = new System.Drawing.Point(305, 104);
			this.btnDataValuesDown1.Name = "btnDataValuesDown1";
			this.btnDataValuesDown1.Size = new System.Drawing.Size(23, 23);
			this.btnDataValuesDown1.TabIndex = 7;
			this.btnDataValuesDown1.UseVisualStyleBackColor = true;
			this.btnDataValuesDown1.Click += new System.EventHandler(this.btnDataValuesDown1_Click);
			// 
			// btnDataValuesUp
			// 
			this.btnDataValuesUp.Location = new System.Drawing.Point(305, 75);
			this.btnDataValuesUp.Name = "btnDataValuesUp";
			this.btnDataValuesUp.Size = new System.Drawing.Size(23, 23);
			this.btnDataValuesUp.TabIndex = 4;
			this.btnDataValuesUp.UseVisualStyleBackColor = true;
			this.btnDataValuesUp.Click += new System.EventHandler(this.btnDataValuesUp_Click);
			// 
			// lbDataValues
			// 
			this.lbDataValues.FormattingEnabled = true;
			this.lbDataValues.IntegralHeight = false;
			this.lbDataValues.Location = new System.Drawing.Point(18, 75);
			this.lbDataValues.Name = "lbDataValues";
			this.lbDataValues.Size = new System.Drawing.Size(281, 50);
			this.lbDataValues.TabIndex = 3;
			this.lbDataValues.SelectedIndexChanged += new System.EventHandler(this.lbDataValues_SelectedIndexChanged);
			// 
			// lblDataValues
			// 
			this.lblDataValues.AutoSize = true;
			this.lblDataValues.Location = new System.Drawing.Point(18, 58);
			this.lblDataValues.Name = "lblDataValues";
			this.lblDataValues.Size = new System.Drawing.Size(42, 13);
			this.lblDataValues.TabIndex = 2;
			this.lblDataValues.Text = "Values:";
			// 
			// cbDataDataSetName
			// 
			this.cbDataDataSetName.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbDataDataSetName.FormattingEnabled = true;
			this.cbDataDataSetName.Location = new System.Drawing.Point(18, 30);
			this.cbDataDataSetName.Name = "cbDataDataSetName";
			this.cbDataDataSetName.Size = new System.Drawing.Size(478, 21);
			this.cbDataDataSetName.TabIndex = 1;
			// 
			// lblDataDataSetName
			// 
			this.lblDataDataSetName.AutoSize = true;
			this.lblDataDataSetName.Location = new System.Drawing.Point(15, 13);
			this.lblDataDataSetName.Name = "lblDataDataSetName";
			this.lblDataDataSetName.Size = new System.Drawing.Size(80, 13);
			this.lblDataDataSetName.TabIndex = 0;
			this.lblDataDataSetName.Text = "DataSet Name:";
			// 
			// tpXAxis
			// 
			this.tpXAxis.BackColor = System.Drawing.SystemColors.Control;
			this.tpXAxis.Controls.Add(this.cbXAxisNumericOrTimeScaleValues);
			this.tpXAxis.Controls.Add(this.cbXAxisLogarithmicScale);
			this.tpXAxis.Controls.Add(this.cbXAxisInterlacedStripes);
			this.tpXAxis.Controls.Add(this.cbXAxisReversed);
			this.tpXAxis.Controls.Add(this.cbXAxisSideMargins);
			this.tpXAxis.Controls.Add(this.cbXAxisMinorTickMark);
			this.tpXAxis.Controls.Add(this.lblXAxisMinorTickMark);
			this.tpXAxis.Controls.Add(this.cbXAxisMajorTickMark);
			this.tpXAxis.Controls.Add(this.lblXAxisMajorTickMark);
			this.tpXAxis.Controls.Add(this.tbXAxisCrossAt);
			this.tpXAxis.Controls.Add(this.lblXAxisCrossAt);
			this.tpXAxis.Controls.Add(this.tbXAxisScaleMaximum);
			this.tpXAxis.Controls.Add(this.lblXAxisScaleMaximum);
			this.tpXAxis.Controls.Add(this.tbXAxisScaleMinimum);
			this.tpXAxis.Controls.Add(this.lblXAxisScaleMinimum);
			this.tpXAxis.Controls.Add(this.lblXAxisScale);
			this.tpXAxis.Controls.Add(this.rbXAxisTitleAlignRight);
			this.tpXAxis.Controls.Add(this.rbXAxisTitleAlignCenter);
			this.tpXAxis.Controls.Add(this.rbXAxisTitleAlignLeft);
			this.tpXAxis.Controls.Add(this.lblXAxisTitleAlign);
			this.tpXAxis.Controls.Add(this.lblLine2);
			this.tpXAxis.Controls.Add(this.lblLine1);
			this.tpXAxis.Controls.Add(this.btnXAxisMinorInterval);
			this.tpXAxis.Controls.Add(this.tbXAxisMinorInterval);
			this.tpXAxis.Controls.Add(this.lblXAxisMinorInterval);
			this.tpXAxis.Controls.Add(this.cbXAxisMinorGridlines);
			this.tpXAxis.Controls.Add(this.btnXAxisMajorInterval);
			this.tpXAxis.Controls.Add(this.tbXAxisMajorInterval);
			this.tpXAxis.Controls.Add(this.lblXAxisMajorInterval);
			this.tpXAxis.Controls.Add(this.cbXAxisMajorGridlines);
			this.tpXAxis.Controls.Add(this.btnXAxisFormatCode);
			this.tpXAxis.Controls.Add(this.cbXAxisShowLabels);
			this.tpXAxis.Controls.Add(this.btnXAxisTitle);
			this.tpXAxis.Controls.Add(this.tbXAxisTitle);
			this.tpXAxis.Controls.Add(this.lblXAxisTitle);
			this.tpXAxis.Location = new System.Drawing.Point(4, 22);
			this.tpXAxis.Name = "tpXAxis";
			this.tpXAxis.Padding = new Padding(3);
			this.tpXAxis.Size = new System.Drawing.Size(518, 282);
			this.tpXAxis.TabIndex = 2;
			this.tpXAxis.Text = "X Axis";
			// 
			// cbXAxisNumericOrTimeScaleValues
			// 
			this.cbXAxisNumericOrTimeScaleValues.AutoSize = true;
			this.cbXAxisNumericOrTimeScaleValues.Location = new System.Drawing.Point(327, 216);
			this.cbXAxisNumericOrTimeScaleValues.Name = "cbXAxisNumericOrTimeScaleValues";
			this.cbXAxisNumericOrTimeScaleValues.Size = new System.Drawing.Size(161, 17);
			this.cbXAxisNumericOrTimeScaleValues.TabIndex = 34;
			this.cbXAxisNumericOrTimeScaleValues.Text = "Numeric or time-scale values";
			this.cbXAxisNumericOrTimeScaleValues.UseVisualStyleBackColor = true;
			// 
			// cbXAxisLogarithmicScale
			// 
			this.cbXAxisLogarithmicScale.AutoSize = true;
			this.cbXAxisLogarithmicScale.Location = new System.Drawing.Point(327, 192);
			this.cbXAxisLogarithmicScale.Name = "cbXAxisLogarithmicScale";
			this.cbXAxisLogarithmicScale.Size = new System.Drawing.Size(108, 17);
			this.cbXAxisLogarithmicScale.TabIndex = 33;
			this.cbXAxisLogarithmicScale.Text = "Logarithmic scale";
			this.cbXAxisLogarithmicScale.UseVisualStyleBackColor = true;
			// 
			// cbXAxisInterlacedStripes
			// 
			this.cbXAxisInterlacedStripes.AutoSize = true;
			this.cbXAxisInterlacedStripes.Location = new System.Drawing.Point(327, 168);
			this.cbXAxisInterlacedStripes.Name = "cbXAxisInterlacedStripes";
			this.cbXAxisInterlacedStripes.Size = new System.Drawing.Size(106, 17);
			this.cbXAxisInterlacedStripes.TabIndex = 32;
			this.cbXAxisInterlacedStripes.Text = "Interlaced stripes";
			this.cbXAxisInterlacedStripes.UseVisualStyleBackColor = true;
			// 
			// cbXAxisReversed
			// 
			this.cbXAxisReversed.AutoSize = true;
			this.cbXAxisReversed.Location = new System.Drawing.Point(327, 145);
			this.cbXAxisReversed.Name = "cbXAxisReversed";
			this.cbXAxisReversed.Size = new System.Drawing.Size(72, 17);
			this.cbXAxisReversed.TabIndex = 31;
			this.cbXAxisReversed.Text = "Reversed";
			this.cbXAxisReversed.UseVisualStyleBackColor = true;
			// 
			// cbXAxisSideMargins
			// 
			this.cbXAxisSideMargins.AutoSize = true;
			this.cbXAxisSideMargins.Location = new System.Drawing.Point(327, 125);
			this.cbXAxisSideMargins.Name = "cbXAxisSideMargins";
			this.cbXAxisSideMargins.Size = new System.Drawing.Size(86, 17);
			this.cbXAxisSideMargins.TabIndex = 30;
			this.cbXAxisSideMargins.Text = "Side margins";
			this.cbXAxisSideMargins.UseVisualStyleBackColor = true;
			// 
			// cbXAxisMinorTickMark
			// 
			this.cbXAxisMinorTickMark.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbXAxisMinorTickMark.FormattingEnabled = true;
			this.cbXAxisMinorTickMark.Location = new System.Drawing.Point(327, 78);
			this.cbXAxisMinorTickMark.Name = "cbXAxisMinorTickMark";
			this.cbXAxisMinorTickMark.Size = new System.Drawing.Size(169, 21);
			this.cbXAxisMinorTickMark.TabIndex = 29;
			// 
			// lblXAxisMinorTickMark
			// 
			this.lblXAxisMinorTickMark.AutoSize = true;
			this.lblXAxisMinorTickMark.Location = new System.Drawing.Point(327, 62);
			this.lblXAxisMinorTickMark.Name = "lblXAxisMinorTickMark";
			this.lblXAxisMinorTickMark.Size = new System.Drawing.Size(82, 13);
			this.lblXAxisMinorTickMark.TabIndex = 28;
			this.lblXAxisMinorTickMark.Text = "Minor tick mark:";
			// 
			// cbXAxisMajorTickMark
			// 
			this.cbXAxisMajorTickMark.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbXAxisMajorTickMark.FormattingEnabled = true;
			this.cbXAxisMajorTickMark.Location = new System.Drawing.Point(327, 33);
			this.cbXAxisMajorTickMark.Name = "cbXAxisMajorTickMark";
			this.cbXAxisMajorTickMark.Size = new System.Drawing.Size(169, 21);
			this.cbXAxisMajorTickMark.TabIndex = 27;
			// 
			// lblXAxisMajorTickMark
			// 
			this.lblXAxisMajorTickMark.AutoSize = true;
			this.lblXAxisMajorTickMark.Location = new System.Drawing.Point(324, 18);
			this.lblXAxisMajorTickMark.Name = "lblXAxisMajorTickMark";
			this.lblXAxisMajorTickMark.Size = new System.Drawing.Size(82, 13);
			this.lblXAxisMajorTickMark.TabIndex = 26;
			this.lblXAxisMajorTickMark.Text = "Major tick mark:";
			// 
			// tbXAxisCrossAt
			// 
			this.tbXAxisCrossAt.Location = new System.Drawing.Point(203, 243);
			this.tbXAxisCrossAt.Name = "tbXAxisCrossAt";
			this.tbXAxisCrossAt.Size = new System.Drawing.Size(100, 20);
			this.tbXAxisCrossAt.TabIndex = 24;
			// 
			// lblXAxisCrossAt
			// 
			this.lblXAxisCrossAt.AutoSize = true;
			this.lblXAxisCrossAt.Location = new System.Drawing.Point(191, 227);
			this.lblXAxisCrossAt.Name = "lblXAxisCrossAt";
			this.lblXAxisCrossAt.Size = new System.Drawing.Size(48, 13);
			this.lblXAxisCrossAt.TabIndex = 23;
			this.lblXAxisCrossAt.Text = "Cross at:";
			// 
			// tbXAxisScaleMaximum
			// 
			this.tbXAxisScaleMaximum.Location = new System.Drawing.Point(203, 193);
			this.tbXAxisScaleMaximum.Name = "tbXAxisScaleMaximum";
			this.tbXAxisScaleMaximum.Size = new System.Drawing.Size(100, 20);
			this.tbXAxisScaleMaximum.TabIndex = 22;
			// 
			// lblXAxisScaleMaximum
			// 
			this.lblXAxisScaleMaximum.AutoSize = true;
			this.lblXAxisScaleMaximum.Location = new System.Drawing.Point(203, 177);
			this.lblXAxisScaleMaximum.Name = "lblXAxisScaleMaximum";
			this.lblXAxisScaleMaximum.Size = new System.Drawing.Size(54, 13);
			this.lblXAxisScaleMaximum.TabIndex = 21;
			this.lblXAxisScaleMaximum.Text = "Maximum:";
			// 
			// tbXAxisScaleMinimum
			// 
			this.tbXAxisScaleMinimum.Location = new System.Drawing.Point(203, 145);
			this.tbXAxisScaleMinimum.Name = "tbXAxisScaleMinimum";
			this.tbXAxisScaleMinimum.Size = new System.Drawing.Size(100, 20);
			this.tbXAxisScaleMinimum.TabIndex = 20;
			// 
			// lblXAxisScaleMinimum
			// 
			this.lblXAxisScaleMinimum.AutoSize = true;
			this.lblXAxisScaleMinimum.Location = new System.Drawing.Point(200, 129);
			this.lblXAxisScaleMinimum.Name = "lblXAxisScaleMinimum";
			this.lblXAxisScaleMinimum.Size = new System.Drawing.Size(51, 13);
			this.lblXAxisScaleMinimum.TabIndex = 19;
			this.lblXAxisScaleMinimum.Text = "Minimum:";
			// 
			// lblXAxisScale
			// 
			this.lblXAxisScale.AutoSize = true;
			this.lblXAxisScale.Location = new System.Drawing.Point(188, 106);
			this.lblXAxisScale.Name = "lblXAxisScale";
			this.lblXAxisScale.Size = new System.Drawing.Size(34, 13);
			this.lblXAxisScale.TabIndex = 18;
			this.lblXAxisScale.Text = "Scale";
			// 
			// rbXAxisTitleAlignRight
			// 
			this.rbXAxisTitleAlignRight.AutoSize = true;
			this.rbXAxisTitleAlignRight.Location = new System.Drawing.Point(200, 82);
			this.rbXAxisTitleAlignRight.Name = "rbXAxisTitleAlignRight";
			this.rbXAxisTitleAlignRight.Size = new System.Drawing.Size(50, 17);
			this.rbXAxisTitleAlignRight.TabIndex = 17;
			this.rbXAxisTitleAlignRight.Text = "Right";
			this.rbXAxisTitleAlignRight.UseVisualStyleBackColor = true;
			// 
			// rbXAxisTitleAlignCenter
			// 
			this.rbXAxisTitleAlignCenter.AutoSize = true;
			this.rbXAxisTitleAlignCenter.Checked = true;
			this.rbXAxisTitleAlignCenter.Location = new System.Drawing.Point(200, 61);
			this.rbXAxisTitleAlignCenter.Name = "rbXAxisTitleAlignCenter";
			this.rbXAxisTitleAlignCenter.Size = new System.Drawing.Size(56, 17);
			this.rbXAxisTitleAlignCenter.TabIndex = 16;
			this.rbXAxisTitleAlignCenter.TabStop = true;
			this.rbXAxisTitleAlignCenter.Text = "Center";
			this.rbXAxisTitleAlignCenter.UseVisualStyleBackColor = true;
			// 
			// rbXAxisTitleAlignLeft
			// 
			this.rbXAxisTitleAlignLeft.AutoSize = true;
			this.rbXAxisTitleAlignLeft.Location = new System.Drawing.Point(200, 40);
			this.rbXAxisTitleAlignLeft.Name = "rbXAxisTitleAlignLeft";
			this.rbXAxisTitleAlignLeft.Size = new System.Drawing.Size(43, 17);
			this.rbXAxisTitleAlignLeft.TabIndex = 15;
			this.rbXAxisTitleAlignLeft.Text = "Left";
			this.rbXAxisTitleAlignLeft.UseVisualStyleBackColor = true;
			// 
			// lblXAxisTitleAlign
			// 
			this.lblXAxisTitleAlign.AutoSize = true;
			this.lblXAxisTitleAlign.Location = new System.Drawing.Point(188, 18);
			this.lblXAxisTitleAlign.Name = "lblXAxisTitleAlign";
			this.lblXAxisTitleAlign.Size = new System.Drawing.Size(55, 13);
			this.lblXAxisTitleAlign.TabIndex = 14;
			this.lblXAxisTitleAlign.Text = "Title align:";
			// 
			// lblLine2
			// 
			this.lblLine2.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine2.Location = new System.Drawing.Point(314, 18);
			this.lblLine2.Name = "lblLine2";
			this.lblLine2.Size = new System.Drawing.Size(3, 247);
			this.lblLine2.TabIndex = 25;
			// 
			// lblLine1
			// 
			this.lblLine1.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine1.Location = new System.Drawing.Point(178, 18);
			this.lblLine1.Name = "lblLine1";
			this.lblLine1.Size = new System.Drawing.Size(3, 247);
			this.lblLine1.TabIndex = 13;
			// 
			// btnXAxisMinorInterval
			// 
			this.btnXAxisMinorInterval.Location = new System.Drawing.Point(144, 203);
			this.btnXAxisMinorInterval.Name = "btnXAxisMinorInterval";
			this.btnXAxisMinorInterval.Size = new System.Drawing.Size(23, 23);
			this.btnXAxisMinorInterval.TabIndex = 12;
			this.btnXAxisMinorInterval.UseVisualStyleBackColor = true;
			this.btnXAxisMinorInterval.Click += new System.EventHandler(this.btnXAxisMinorInterval_Click);
			// 
			// tbXAxisMinorInterval
			// 
			this.tbXAxisMinorInterval.Location = new System.Drawing.Point(34, 205);
			this.tbXAxisMinorInterval.Name = "tbXAxisMinorInterval";
			this.tbXAxisMinorInterval.Size = new System.Drawing.Size(100, 20);
			this.tbXAxisMinorInterval.TabIndex = 11;
			// 
			// lblXAxisMinorInterval
			// 
			this.lblXAxisMinorInterval.AutoSize = true;
			this.lblXAxisMinorInterval.Location = new System.Drawing.Point(31, 188);
			this.lblXAxisMinorInterval.Name = "lblXAxisMinorInterval";
			this.lblXAxisMinorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblXAxisMinorInterval.TabIndex = 10;
			this.lblXAxisMinorInterval.Text = "Interval:";
			// 
			// cbXAxisMinorGridlines
			// 
			this.cbXAxisMinorGridlines.AutoSize = true;
			this.cbXAxisMinorGridlines.Location = new System.Drawing.Point(14, 168);
			this.cbXAxisMinorGridlines.Name = "cbXAxisMinorGridlines";
			this.cbXAxisMinorGridlines.Size = new System.Drawing.Size(93, 17);
			this.cbXAxisMinorGridlines.TabIndex = 9;
			this.cbXAxisMinorGridlines.Text = "Minor gridlines";
			this.cbXAxisMinorGridlines.UseVisualStyleBackColor = true;
			// 
			// btnXAxisMajorInterval
			// 
			this.btnXAxisMajorInterval.Location = new System.Drawing.Point(144, 129);
			this.btnXAxisMajorInterval.Name = "btnXAxisMajorInterval";
			this.btnXAxisMajorInterval.Size = new System.Drawing.Size(23, 23);
			this.btnXAxisMajorInterval.TabIndex = 8;
			this.btnXAxisMajorInterval.UseVisualStyleBackColor = true;
			this.btnXAxisMajorInterval.Click += new System.EventHandler(this.btnXAxisMajorInterval_Click);
			// 
			// tbXAxisMajorInterval
			// 
			this.tbXAxisMajorInterval.Location = new System.Drawing.Point(34, 131);
			this.tbXAxisMajorInterval.Name = "tbXAxisMajorInterval";
			this.tbXAxisMajorInterval.Size = new System.Drawing.Size(100, 20);
			this.tbXAxisMajorInterval.TabIndex = 7;
			// 
			// lblXAxisMajorInterval
			// 
			this.lblXAxisMajorInterval.AutoSize = true;
			this.lblXAxisMajorInterval.Location = new System.Drawing.Point(34, 114);
			this.lblXAxisMajorInterval.Name = "lblXAxisMajorInterval";
			this.lblXAxisMajorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblXAxisMajorInterval.TabIndex = 6;
			this.lblXAxisMajorInterval.Text = "Interval:";
			// 
			// cbXAxisMajorGridlines
			// 
			this.cbXAxisMajorGridlines.AutoSize = true;
			this.cbXAxisMajorGridlines.Location = new System.Drawing.Point(14, 90);
			this.cbXAxisMajorGridlines.Name = "cbXAxisMajorGridlines";
			this.cbXAxisMajorGridlines.Size = new System.Drawing.Size(93, 17);
			this.cbXAxisMajorGridlines.TabIndex = 5;
			this.cbXAxisMajorGridlines.Text = "Major gridlines";
			this.cbXAxisMajorGridlines.UseVisualStyleBackColor = true;
			// 
			// btnXAxisFormatCode
			// 
			this.btnXAxisFormatCode.Location = new System.Drawing.Point(144, 63);
			this.btnXAxisFormatCode.Name = "btnXAxisFormatCode";
			this.btnXAxisFormatCode.Size = new System.Drawing.Size(23, 23);
			this.btnXAxisFormatCode.TabIndex = 4;
			this.btnXAxisFormatCode.UseVisualStyleBackColor = true;
			this.btnXAxisFormatCode.Click += new System.EventHandler(this.btnXAxisFormatCode_Click);
			// 
			// cbXAxisShowLabels
			// 
			this.cbXAxisShowLabels.AutoSize = true;
			this.cbXAxisShowLabels.Checked = true;
			this.cbXAxisShowLabels.CheckState = CheckState.Checked;
			this.cbXAxisShowLabels.Location = new System.Drawing.Point(14, 67);
			this.cbXAxisShowLabels.Name = "cbXAxisShowLabels";
			this.cbXAxisShowLabels.Size = new System.Drawing.Size(83, 17);
			this.cbXAxisShowLabels.TabIndex = 3;
			this.cbXAxisShowLabels.Text = "Show labels";
			this.cbXAxisShowLabels.UseVisualStyleBackColor = true;
			// 
			// btnXAxisTitle
			// 
			this.btnXAxisTitle.Location = new System.Drawing.Point(144, 34);
			this.btnXAxisTitle.Name = "btnXAxisTitle";
			this.btnXAxisTitle.Size = new System.Drawing.Size(23, 23);
			this.btnXAxisTitle.TabIndex = 2;
			this.btnXAxisTitle.UseVisualStyleBackColor = true;
			this.btnXAxisTitle.Click += new System.EventHandler(this.btnXAxisTitle_Click);
			// 
			// tbXAxisTitle
			// 
			this.tbXAxisTitle.Location = new System.Drawing.Point(14, 35);
			this.tbXAxisTitle.Name = "tbXAxisTitle";
			this.tbXAxisTitle.Size = new System.Drawing.Size(123, 20);
			this.tbXAxisTitle.TabIndex = 1;
			// 
			// lblXAxisTitle
			// 
			this.lblXAxisTitle.AutoSize = true;
			this.lblXAxisTitle.Location = new System.Drawing.Point(11, 18);
			this.lblXAxisTitle.Name = "lblXAxisTitle";
			this.lblXAxisTitle.Size = new System.Drawing.Size(30, 13);
			this.lblXAxisTitle.TabIndex = 0;
			this.lblXAxisTitle.Text = "Title:";
			// 
			// tpYAxis
			// 
			this.tpYAxis.BackColor = System.Drawing.SystemColors.Control;
			this.tpYAxis.Controls.Add(this.cbYAxisLogaritmicScale);
			this.tpYAxis.Controls.Add(this.cbYAxisInterlacedStripes);
			this.tpYAxis.Controls.Add(this.cbYAxisReversed);
			this.tpYAxis.Controls.Add(this.cbYAxisSideMargins);
			this.tpYAxis.Controls.Add(this.cbYAxisMinorTickMark);
			this.tpYAxis.Controls.Add(this.lblYAxisMinorTickMark);
			this.tpYAxis.Controls.Add(this.cbYAxisMajorTickMark);
			this.tpYAxis.Controls.Add(this.lblYAxisMajorTickMark);
			this.tpYAxis.Controls.Add(this.tbYAxisCrossAt);
			this.tpYAxis.Controls.Add(this.lblYAxisCrossAt);
			this.tpYAxis.Controls.Add(this.tbYAxisScaleMaximum);
			this.tpYAxis.Controls.Add(this.lblYAxisScaleMaximum);
			this.tpYAxis.Controls.Add(this.tbYAxisScaleMinimum);
			this.tpYAxis.Controls.Add(this.lblYAxisScaleMinimum);
			this.tpYAxis.Controls.Add(this.lblYAxisScale);
			this.tpYAxis.Controls.Add(this.rbYAxisTitleAlignBottom);
			this.tpYAxis.Controls.Add(this.rbYAxisTitleAlignCenter);
			this.tpYAxis.Controls.Add(this.rbYAxisTitleAlignTop);
			this.tpYAxis.Controls.Add(this.lblYAxisTitleAlign);
			this.tpYAxis.Controls.Add(this.lblLine4);
			this.tpYAxis.Controls.Add(this.lblLine3);
			this.tpYAxis.Controls.Add(this.btnYAxisMinorInterval);
			this.tpYAxis.Controls.Add(this.tbYAxisMinorInterval);
			this.tpYAxis.Controls.Add(this.lblYAxisMinorInterval);
			this.tpYAxis.Controls.Add(this.cbYAxisMinorGridLines);
			this.tpYAxis.Controls.Add(this.btnYAxisMajorInterval);
			this.tpYAxis.Controls.Add(this.tbYAxisMajorInterval);
			this.tpYAxis.Controls.Add(this.lblYAxisMajorInterval);
			this.tpYAxis.Controls.Add(this.cbYAxisMajorGridLines);
			this.tpYAxis.Controls.Add(this.btnYAxisFormatCode);
			this.tpYAxis.Controls.Add(this.cbYAxisShowLabels);
			this.tpYAxis.Controls.Add(this.btnYAxisTitle);
			this.tpYAxis.Controls.Add(this.tbYAxisTitle);
			this.tpYAxis.Controls.Add(this.lblYAxisTitle);
			this.tpYAxis.Location = new System.Drawing.Point(4, 22);
			this.tpYAxis.Name = "tpYAxis";
			this.tpYAxis.Padding = new Padding(3);
			this.tpYAxis.Size = new System.Drawing.Size(518, 282);
			this.tpYAxis.TabIndex = 3;
			this.tpYAxis.Text = "Y Axis";
			// 
			// cbYAxisLogaritmicScale
			// 
			this.cbYAxisLogaritmicScale.AutoSize = true;
			this.cbYAxisLogaritmicScale.Location = new System.Drawing.Point(327, 192);
			this.cbYAxisLogaritmicScale.Name = "cbYAxisLogaritmicScale";
			this.cbYAxisLogaritmicScale.Size = new System.Drawing.Size(108, 17);
			this.cbYAxisLogaritmicScale.TabIndex = 33;
			this.cbYAxisLogaritmicScale.Text = "Logarithmic scale";
			this.cbYAxisLogaritmicScale.UseVisualStyleBackColor = true;
			// 
			// cbYAxisInterlacedStripes
			// 
			this.cbYAxisInterlacedStripes.AutoSize = true;
			this.cbYAxisInterlacedStripes.Location = new System.Drawing.Point(327, 168);
			this.cbYAxisInterlacedStripes.Name = "cbYAxisInterlacedStripes";
			this.cbYAxisInterlacedStripes.Size = new System.Drawing.Size(106, 17);
			this.cbYAxisInterlacedStripes.TabIndex = 32;
			this.cbYAxisInterlacedStripes.Text = "Interlaced stripes";
			this.cbYAxisInterlacedStripes.UseVisualStyleBackColor = true;
			// 
			// cbYAxisReversed
			// 
			this.cbYAxisReversed.AutoSize = true;
			this.cbYAxisReversed.Location = new System.Drawing.Point(327, 145);
			this.cbYAxisReversed.Name = "cbYAxisReversed";
			this.cbYAxisReversed.Size = new System.Drawing.Size(72, 17);
			this.cbYAxisReversed.TabIndex = 31;
			this.cbYAxisReversed.Text = "Reversed";
			this.cbYAxisReversed.UseVisualStyleBackColor = true;
			// 
			// cbYAxisSideMargins
			// 
			this.cbYAxisSideMargins.AutoSize = true;
			this.cbYAxisSideMargins.Checked = true;
			this.cbYAxisSideMargins.CheckState = CheckState.Checked;
			this.cbYAxisSideMargins.Location = new System.Drawing.Point(327, 125);
			this.cbYAxisSideMargins.Name = "cbYAxisSideMargins";
			this.cbYAxisSideMargins.Size = new System.Drawing.Size(86, 17);
			this.cbYAxisSideMargins.TabIndex = 30;
			this.cbYAxisSideMargins.Text = "Side margins";
			this.cbYAxisSideMargins.UseVisualStyleBackColor = true;
			// 
			// cbYAxisMinorTickMark
			// 
			this.cbYAxisMinorTickMark.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbYAxisMinorTickMark.FormattingEnabled = true;
			this.cbYAxisMinorTickMark.Location = new System.Drawing.Point(327, 78);
			this.cbYAxisMinorTickMark.Name = "cbYAxisMinorTickMark";
			this.cbYAxisMinorTickMark.Size = new System.Drawing.Size(169, 21);
			this.cbYAxisMinorTickMark.TabIndex = 29;
			// 
			// lblYAxisMinorTickMark
			// 
			this.lblYAxisMinorTickMark.AutoSize = true;
			this.lblYAxisMinorTickMark.Location = new System.Drawing.Point(327, 62);
			this.lblYAxisMinorTickMark.Name = "lblYAxisMinorTickMark";
			this.lblYAxisMinorTickMark.Size = new System.Drawing.Size(82, 13);
			this.lblYAxisMinorTickMark.TabIndex = 28;
			this.lblYAxisMinorTickMark.Text = "Minor tick mark:";
			// 
			// cbYAxisMajorTickMark
			// 
			this.cbYAxisMajorTickMark.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbYAxisMajorTickMark.FormattingEnabled = true;
			this.cbYAxisMajorTickMark.Location = new System.Drawing.Point(327, 33);
			this.cbYAxisMajorTickMark.Name = "cbYAxisMajorTickMark";
			this.cbYAxisMajorTickMark.Size = new System.Drawing.Size(169, 21);
			this.cbYAxisMajorTickMark.TabIndex = 27;
			// 
			// lblYAxisMajorTickMark
			// 
			this.lblYAxisMajorTickMark.AutoSize = true;
			this.lblYAxisMajorTickMark.Location = new System.Drawing.Point(324, 18);
			this.lblYAxisMajorTickMark.Name = "lblYAxisMajorTickMark";
			this.lblYAxisMajorTickMark.Size = new System.Drawing.Size(82, 13);
			this.lblYAxisMajorTickMark.TabIndex = 26;
			this.lblYAxisMajorTickMark.Text = "Major tick mark:";
			// 
			// tbYAxisCrossAt
			// 
			this.tbYAxisCrossAt.Location = new System.Drawing.Point(203, 243);
			this.tbYAxisCrossAt.Name = "tbYAxisCrossAt";
			this.tbYAxisCrossAt.Size = new System.Drawing.Size(100, 20);
			this.tbYAxisCrossAt.TabIndex = 24;
			// 
			// lblYAxisCrossAt
			// 
			this.lblYAxisCrossAt.AutoSize = true;
			this.lblYAxisCrossAt.Location = new System.Drawing.Point(191, 227);
			this.lblYAxisCrossAt.Name = "lblYAxisCrossAt";
			this.lblYAxisCrossAt.Size = new System.Drawing.Size(48, 13);
			this.lblYAxisCrossAt.TabIndex = 23;
			this.lblYAxisCrossAt.Text = "Cross at:";
			// 
			// tbYAxisScaleMaximum
			// 
			this.tbYAxisScaleMaximum.Location = new System.Drawing.Point(203, 193);
			this.tbYAxisScaleMaximum.Name = "tbYAxisScaleMaximum";
			this.tbYAxisScaleMaximum.Size = new System.Drawing.Size(100, 20);
			this.tbYAxisScaleMaximum.TabIndex = 22;
			// 
			// lblYAxisScaleMaximum
			// 
			this.lblYAxisScaleMaximum.AutoSize = true;
			this.lblYAxisScaleMaximum.Location = new System.Drawing.Point(203, 177);
			this.lblYAxisScaleMaximum.Name = "lblYAxisScaleMaximum";
			this.lblYAxisScaleMaximum.Size = new System.Drawing.Size(54, 13);
			this.lblYAxisScaleMaximum.TabIndex = 21;
			this.lblYAxisScaleMaximum.Text = "Maximum:";
			// 
			// tbYAxisScaleMinimum
			// 
			this.tbYAxisScaleMinimum.Location = new System.Drawing.Point(203, 145);
			this.tbYAxisScaleMinimum.Name = "tbYAxisScaleMinimum";
			this.tbYAxisScaleMinimum.Size = new System.Drawing.Size(100, 20);
			this.tbYAxisScaleMinimum.TabIndex = 20;
			// 
			// lblYAxisScaleMinimum
			// 
			this.lblYAxisScaleMinimum.AutoSize = true;
			this.lblYAxisScaleMinimum.Location = new System.Drawing.Point(200, 129);
			this.lblYAxisScaleMinimum.Name = "lblYAxisScaleMinimum";
			this.lblYAxisScaleMinimum.Size = new System.Drawing.Size(51, 13);
			this.lblYAxisScaleMinimum.TabIndex = 19;
			this.lblYAxisScaleMinimum.Text = "Minimum:";
			// 
			// lblYAxisScale
			// 
			this.lblYAxisScale.AutoSize = true;
			this.lblYAxisScale.Location = new System.Drawing.Point(188, 106);
			this.lblYAxisScale.Name = "lblYAxisScale";
			this.lblYAxisScale.Size = new System.Drawing.Size(34, 13);
			this.lblYAxisScale.TabIndex = 18;
			this.lblYAxisScale.Text = "Scale";
			// 
			// rbYAxisTitleAlignBottom
			// 
			this.rbYAxisTitleAlignBottom.AutoSize = true;
			this.rbYAxisTitleAlignBottom.Location = new System.Drawing.Point(200, 82);
			this.rbYAxisTitleAlignBottom.Name = "rbYAxisTitleAlignBottom";
			this.rbYAxisTitleAlignBottom.Size = new System.Drawing.Size(58, 17);
			this.rbYAxisTitleAlignBottom.TabIndex = 17;
			this.rbYAxisTitleAlignBottom.Text = "Bottom";
			this.rbYAxisTitleAlignBottom.UseVisualStyleBackColor = true;
			// 
			// rbYAxisTitleAlignCenter
			// 
			this.rbYAxisTitleAlignCenter.AutoSize = true;
			this.rbYAxisTitleAlignCenter.Checked = true;
			this.rbYAxisTitleAlignCenter.Location = new System.Drawing.Point(200, 61);
			this.rbYAxisTitleAlignCenter.Name = "rbYAxisTitleAlignCenter";
			this.rbYAxisTitleAlignCenter.Size = new System.Drawing.Size(56, 17);
			this.rbYAxisTitleAlignCenter.TabIndex = 16;
			this.rbYAxisTitleAlignCenter.TabStop = true;
			this.rbYAxisTitleAlignCenter.Text = "Center";
			this.rbYAxisTitleAlignCenter.UseVisualStyleBackColor = true;
			// 
			// rbYAxisTitleAlignTop
			// 
			this.rbYAxisTitleAlignTop.AutoSize = true;
			this.rbYAxisTitleAlignTop.Location = new System.Drawing.Point(200, 40);
			this.rbYAxisTitleAlignTop.Name = "rbYAxisTitleAlignTop";
			this.rbYAxisTitleAlignTop.Size = new System.Drawing.Size(44, 17);
			this.rbYAxisTitleAlignTop.TabIndex = 15;
			this.rbYAxisTitleAlignTop.Text = "Top";
			this.rbYAxisTitleAlignTop.UseVisualStyleBackColor = true;
			// 
			// lblYAxisTitleAlign
			// 
			this.lblYAxisTitleAlign.AutoSize = true;
			this.lblYAxisTitleAlign.Location = new System.Drawing.Point(188, 18);
			this.lblYAxisTitleAlign.Name = "lblYAxisTitleAlign";
			this.lblYAxisTitleAlign.Size = new System.Drawing.Size(55, 13);
			this.lblYAxisTitleAlign.TabIndex = 14;
			this.lblYAxisTitleAlign.Text = "Title align:";
			// 
			// lblLine4
			// 
			this.lblLine4.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine4.Location = new System.Drawing.Point(314, 18);
			this.lblLine4.Name = "lblLine4";
			this.lblLine4.Size = new System.Drawing.Size(3, 247);
			this.lblLine4.TabIndex = 25;
			// 
			// lblLine3
			// 
			this.lblLine3.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine3.Location = new System.Drawing.Point(178, 18);
			this.lblLine3.Name = "lblLine3";
			this.lblLine3.Size = new System.Drawing.Size(3, 247);
			this.lblLine3.TabIndex = 13;
			// 
			// btnYAxisMinorInterval
			// 
			this.btnYAxisMinorInterval.Location = new System.Drawing.Point(144, 203);
			this.btnYAxisMinorInterval.Name = "btnYAxisMinorInterval";
			this.btnYAxisMinorInterval.Size = new System.Drawing.Size(23, 23);
			this.btnYAxisMinorInterval.TabIndex = 12;
			this.btnYAxisMinorInterval.UseVisualStyleBackColor = true;
			this.btnYAxisMinorInterval.Click += new System.EventHandler(this.btnYAxisMinorInterval_Click);
			// 
			// tbYAxisMinorInterval
			// 
			this.tbYAxisMinorInterval.Location = new System.Drawing.Point(34, 205);
			this.tbYAxisMinorInterval.Name = "tbYAxisMinorInterval";
			this.tbYAxisMinorInterval.Size = new System.Drawing.Size(100, 20);
			this.tbYAxisMinorInterval.TabIndex = 11;
			// 
			// lblYAxisMinorInterval
			// 
			this.lblYAxisMinorInterval.AutoSize = true;
			this.lblYAxisMinorInterval.Location = new System.Drawing.Point(31, 188);
			this.lblYAxisMinorInterval.Name = "lblYAxisMinorInterval";
			this.lblYAxisMinorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblYAxisMinorInterval.TabIndex = 10;
			this.lblYAxisMinorInterval.Text = "Interval:";
			// 
			// cbYAxisMinorGridLines
			// 
			this.cbYAxisMinorGridLines.AutoSize = true;
			this.cbYAxisMinorGridLines.Location = new System.Drawing.Point(14, 168);
			this.cbYAxisMinorGridLines.Name = "cbYAxisMinorGridLines";
			this.cbYAxisMinorGridLines.Size = new System.Drawing.Size(93, 17);
			this.cbYAxisMinorGridLines.TabIndex = 9;
			this.cbYAxisMinorGridLines.Text = "Minor gridlines";
			this.cbYAxisMinorGridLines.UseVisualStyleBackColor = true;
			// 
			// btnYAxisMajorInterval
			// 
			this.btnYAxisMajorInterval.Location = new System.Drawing.Point(144, 129);
			this.btnYAxisMajorInterval.Name = "btnYAxisMajorInterval";
			this.btnYAxisMajorInterval.Size = new System.Drawing.Size(23, 23);
			this.btnYAxisMajorInterval.TabIndex = 8;
			this.btnYAxisMajorInterval.UseVisualStyleBackColor = true;
			this.btnYAxisMajorInterval.Click += new System.EventHandler(this.btnYAxisMajorInterval_Click);
			// 
			// tbYAxisMajorInterval
			// 
			this.tbYAxisMajorInterval.Location = new System.Drawing.Point(34, 131);
			this.tbYAxisMajorInterval.Name = "tbYAxisMajorInterval";
			this.tbYAxisMajorInterval.Size = new System.Drawing.Size(100, 20);
			this.tbYAxisMajorInterval.TabIndex = 7;
			// 
			// lblYAxisMajorInterval
			// 
			this.lblYAxisMajorInterval.AutoSize = true;
			this.lblYAxisMajorInterval.Location = new System.Drawing.Point(34, 114);
			this.lblYAxisMajorInterval.Name = "lblYAxisMajorInterval";
			this.lblYAxisMajorInterval.Size = new System.Drawing.Size(45, 13);
			this.lblYAxisMajorInterval.TabIndex = 6;
			this.lblYAxisMajorInterval.Text = "Interval:";
			// 
			// cbYAxisMajorGridLines
			// 
			this.cbYAxisMajorGridLines.AutoSize = true;
			this.cbYAxisMajorGridLines.Checked = true;
			this.cbYAxisMajorGridLines.CheckState = CheckState.Checked;
			this.cbYAxisMajorGridLines.Location = new System.Drawing.Point(14, 90);
			this.cbYAxisMajorGridLines.Name = "cbYAxisMajorGridLines";
			this.cbYAxisMajorGridLines.Size = new System.Drawing.Size(93, 17);
			this.cbYAxisMajorGridLines.TabIndex = 5;
			this.cbYAxisMajorGridLines.Text = "Major gridlines";
			this.cbYAxisMajorGridLines.UseVisualStyleBackColor = true;
			// 
			// btnYAxisFormatCode
			// 
			this.btnYAxisFormatCode.Location = new System.Drawing.Point(144, 63);
			this.btnYAxisFormatCode.Name = "btnYAxisFormatCode";
			this.btnYAxisFormatCode.Size = new System.Drawing.Size(23, 23);
			this.btnYAxisFormatCode.TabIndex = 4;
			this.btnYAxisFormatCode.UseVisualStyleBackColor = true;
			this.btnYAxisFormatCode.Click += new System.EventHandler(this.btnYAxisFormatCode_Click);
			// 
			// cbYAxisShowLabels
			// 
			this.cbYAxisShowLabels.AutoSize = true;
			this.cbYAxisShowLabels.Checked = true;
			this.cbYAxisShowLabels.CheckState = CheckState.Checked;
			this.cbYAxisShowLabels.Location = new System.Drawing.Point(14, 67);
			this.cbYAxisShowLabels.Name = "cbYAxisShowLabels";
			this.cbYAxisShowLabels.Size = new System.Drawing.Size(83, 17);
			this.cbYAxisShowLabels.TabIndex = 3;
			this.cbYAxisShowLabels.Text = "Show labels";
			this.cbYAxisShowLabels.UseVisualStyleBackColor = true;
			// 
			// btnYAxisTitle
			// 
			this.btnYAxisTitle.Location = new System.Drawing.Point(144, 34);
			this.btnYAxisTitle.Name = "btnYAxisTitle";
			this.btnYAxisTitle.Size = new System.Drawing.Size(23, 23);
			this.btnYAxisTitle.TabIndex = 2;
			this.btnYAxisTitle.UseVisualStyleBackColor = true;
			this.btnYAxisTitle.Click += new System.EventHandler(this.btnYAxisTitle_Click);
			// 
			// tbYAxisTitle
			// 
			this.tbYAxisTitle.Location = new System.Drawing.Point(14, 35);
			this.tbYAxisTitle.Name = "tbYAxisTitle";
			this.tbYAxisTitle.Size = new System.Drawing.Size(123, 20);
			this.tbYAxisTitle.TabIndex = 1;
			// 
			// lblYAxisTitle
			// 
			this.lblYAxisTitle.AutoSize = true;
			this.lblYAxisTitle.Location = new System.Drawing.Point(11, 18);
			this.lblYAxisTitle.Name = "lblYAxisTitle";
			this.lblYAxisTitle.Size = new System.Drawing.Size(30, 13);
			this.lblYAxisTitle.TabIndex = 0;
			this.lblYAxisTitle.Text = "Title:";
			// 
			// tpLegend
			// 
			this.tpLegend.BackColor = System.Drawing.SystemColors.Control;
			this.tpLegend.Controls.Add(this.cbLegendShowLegend);
			this.tpLegend.Controls.Add(this.gbLegend);
			this.tpLegend.Location = new System.Drawing.Point(4, 22);
			this.tpLegend.Name = "tpLegend";
			this.tpLegend.Padding = new Padding(3);
			this.tpLegend.Size = new System.Drawing.Size(518, 282);
			this.tpLegend.TabIndex = 4;
			this.tpLegend.Text = "Legend";
			// 
			// cbLegendShowLegend
			// 
			this.cbLegendShowLegend.AutoSize = true;
			this.cbLegendShowLegend.Checked = true;
			this.cbLegendShowLegend.CheckState = CheckState.Checked;
			this.cbLegendShowLegend.Location = new System.Drawing.Point(18, 10);
			this.cbLegendShowLegend.Name = "cbLegendShowLegend";
			this.cbLegendShowLegend.Size = new System.Drawing.Size(88, 17);
			this.cbLegendShowLegend.TabIndex = 0;
			this.cbLegendShowLegend.Text = "Show legend";
			this.cbLegendShowLegend.UseVisualStyleBackColor = true;
			this.cbLegendShowLegend.CheckedChanged += new System.EventHandler(this.cbLegendShowLegend_CheckedChanged);
			// 
			// gbLegend
			// 
			this.gbLegend.Controls.Add(this.gbPosition);
			this.gbLegend.Controls.Add(this.lblLegendPosition);
			this.gbLegend.Controls.Add(this.btnLegendLegendStyle);
			this.gbLegend.Controls.Add(this.cbLegendDisplayLegendInsidePlotArea);
			this.gbLegend.Controls.Add(this.rbLegendLayoutTable);
			this.gbLegend.Controls.Add(this.rbLegendLayoutRow);
			this.gbLegend.Controls.Add(this.rbLegendLayoutColumn);
			this.gbLegend.Controls.Add(this.lblLegendLayout);
			this.gbLegend.Location = new System.Drawing.Point(18, 33);
			this.gbLegend.Name = "gbLegend";
			this.gbLegend.Size = new System.Drawing.Size(479, 228);
			this.gbLegend.TabIndex = 1;
			this.gbLegend.TabStop = false;
			// 
			// gbPosition
			// 
			this.gbPosition.Controls.Add(this.rbLegendPosition12);
			this.gbPosition.Controls.Add(this.rbLegendPosition11);
			this.gbPosition.Controls.Add(this.rbLegendPosition10);
			this.gbPosition.Controls.Add(this.rbLegendPosition9);
			this.gbPosition.Controls.Add(this.rbLegendPosition8);
			this.gbPosition.Controls.Add(this.rbLegendPosition7);
			this.gbPosition.Controls.Add(this.rbLegendPosition6);
			this.gbPosition.Controls.Add(this.rbLegendPosition5);
			this.gbPosition.Controls.Add(this.rbLegendPosition4);
			this.gbPosition.Controls.Add(this.rbLegendPosition3);
			this.gbPosition.Controls.Add(this.rbLegendPosition2);
			this.gbPosition.Controls.Add(this.rbLegendPosition1);
			this.gbPosition.Location = new System.Drawing.Point(304, 37);
			this.gbPosition.Name = "gbPosition";
			this.gbPosition.Size = new System.Drawing.Size(93, 94);
			this.gbPosition.TabIndex = 5;
			this.gbPosition.TabStop = false;
			// 
			// rbLegendPosition12
			// 
			this.rbLegendPosition12.AutoSize = true;
			this.rbLegendPosition12.Location = new System.Drawing.Point(9, 28);
			this.rbLegendPosition12.Name = "rbLegendPosition12";
			this.rbLegendPosition12.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition12.TabIndex = 11;
			this.rbLegendPosition12.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition11
			// 
			this.rbLegendPosition11.AutoSize = true;
			this.rbLegendPosition11.Location = new System.Drawing.Point(9, 44);
			this.rbLegendPosition11.Name = "rbLegendPosition11";
			this.rbLegendPosition11.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition11.TabIndex = 10;
			this.rbLegendPosition11.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition10
			// 
			this.rbLegendPosition10.AutoSize = true;
			this.rbLegendPosition10.Location = new System.Drawing.Point(9, 60);
			this.rbLegendPosition10.Name = "rbLegendPosition10";
			this.rbLegendPosition10.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition10.TabIndex = 9;
			this.rbLegendPosition10.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition9
			// 
			this.rbLegendPosition9.AutoSize = true;
			this.rbLegendPosition9.Location = new System.Drawing.Point(25, 76);
			this.rbLegendPosition9.Name = "rbLegendPosition9";
			this.rbLegendPosition9.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition9.TabIndex = 8;
			this.rbLegendPosition9.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition8
			// 
			this.rbLegendPosition8.AutoSize = true;
			this.rbLegendPosition8.Location = new System.Drawing.Point(41, 76);
			this.rbLegendPosition8.Name = "rbLegendPosition8";
			this.rbLegendPosition8.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition8.TabIndex = 7;
			this.rbLegendPosition8.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition7
			// 
			this.rbLegendPosition7.AutoSize = true;
			this.rbLegendPosition7.Location = new System.Drawing.Point(57, 76);
			this.rbLegendPosition7.Name = "rbLegendPosition7";
			this.rbLegendPosition7.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition7.TabIndex = 6;
			this.rbLegendPosition7.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition6
			// 
			this.rbLegendPosition6.AutoSize = true;
			this.rbLegendPosition6.Location = new System.Drawing.Point(73, 60);
			this.rbLegendPosition6.Name = "rbLegendPosition6";
			this.rbLegendPosition6.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition6.TabIndex = 5;
			this.rbLegendPosition6.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition5
			// 
			this.rbLegendPosition5.AutoSize = true;
			this.rbLegendPosition5.Checked = true;
			this.rbLegendPosition5.Location = new System.Drawing.Point(73, 44);
			this.rbLegendPosition5.Name = "rbLegendPosition5";
			this.rbLegendPosition5.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition5.TabIndex = 4;
			this.rbLegendPosition5.TabStop = true;
			this.rbLegendPosition5.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition4
			// 
			this.rbLegendPosition4.AutoSize = true;
			this.rbLegendPosition4.Location = new System.Drawing.Point(73, 28);
			this.rbLegendPosition4.Name = "rbLegendPosition4";
			this.rbLegendPosition4.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition4.TabIndex = 3;
			this.rbLegendPosition4.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition3
			// 
			this.rbLegendPosition3.AutoSize = true;
			this.rbLegendPosition3.Location = new System.Drawing.Point(57, 13);
			this.rbLegendPosition3.Name = "rbLegendPosition3";
			this.rbLegendPosition3.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition3.TabIndex = 2;
			this.rbLegendPosition3.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition2
			// 
			this.rbLegendPosition2.AutoSize = true;
			this.rbLegendPosition2.Location = new System.Drawing.Point(41, 13);
			this.rbLegendPosition2.Name = "rbLegendPosition2";
			this.rbLegendPosition2.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition2.TabIndex = 1;
			this.rbLegendPosition2.UseVisualStyleBackColor = true;
			// 
			// rbLegendPosition1
			// 
			this.rbLegendPosition1.AutoSize = true;
			this.rbLegendPosition1.Location = new System.Drawing.Point(25, 13);
			this.rbLegendPosition1.Name = "rbLegendPosition1";
			this.rbLegendPosition1.Size = new System.Drawing.Size(14, 13);
			this.rbLegendPosition1.TabIndex = 0;
			this.rbLegendPosition1.UseVisualStyleBackColor = true;
			// 
			// lblLegendPosition
			// 
			this.lblLegendPosition.AutoSize = true;
			this.lblLegendPosition.Location = new System.Drawing.Point(292, 20);
			this.lblLegendPosition.Name = "lblLegendPosition";
			this.lblLegendPosition.Size = new System.Drawing.Size(47, 13);
			this.lblLegendPosition.TabIndex = 4;
			this.lblLegendPosition.Text = "Position:";
			// 
			// btnLegendLegendStyle
			// 
			this.btnLegendLegendStyle.Location = new System.Drawing.Point(10, 175);
			this.btnLegendLegendStyle.Name = "btnLegendLegendStyle";
			this.btnLegendLegendStyle.Size = new System.Drawing.Size(179, 23);
			this.btnLegendLegendStyle.TabIndex = 7;
			this.btnLegendLegendStyle.Text = "Legend style ...";
			this.btnLegendLegendStyle.UseVisualStyleBackColor = true;
			this.btnLegendLegendStyle.Click += new System.EventHandler(this.btnLegendLegendStyle_Click);
			// 
			// cbLegendDisplayLegendInsidePlotArea
			// 
			this.cbLegendDisplayLegendInsidePlotArea.AutoSize = true;
			this.cbLegendDisplayLegendInsidePlotArea.Location = new System.Drawing.Point(10, 129);
			this.cbLegendDisplayLegendInsidePlotArea.Name = "cbLegendDisplayLegendInsidePlotArea";
			this.cbLegendDisplayLegendInsidePlotArea.Size = new System.Drawing.Size(169, 17);
			this.cbLegendDisplayLegendInsidePlotArea.TabIndex = 6;
			this.cbLegendDisplayLegendInsidePlotArea.Text = "Display legend inside plot area";
			this.cbLegendDisplayLegendInsidePlotArea.UseVisualStyleBackColor = true;
			// 
			// rbLegendLayoutTable
			// 
			this.rbLegendLayoutTable.AutoSize = true;
			this.rbLegendLayoutTable.Location = new System.Drawing.Point(19, 85);
			this.rbLegendLayoutTable.Name = "rbLegendLayoutTable";
			this.rbLegendLayoutTable.Size = new System.Drawing.Size(52, 17);
			this.rbLegendLayoutTable.TabIndex = 3;
			this.rbLegendLayoutTable.Text = "Table";
			this.rbLegendLayoutTable.UseVisualStyleBackColor = true;
			// 
			// rbLegendLayoutRow
			// 
			this.rbLegendLayoutRow.AutoSize = true;
			this.rbLegendLayoutRow.Location = new System.Drawing.Point(19, 61);
			this.rbLegendLayoutRow.Name = "rbLegendLayoutRow";
			this.rbLegendLayoutRow.Size = new System.Drawing.Size(47, 17);
			this.rbLegendLayoutRow.TabIndex = 2;
			this.rbLegendLayoutRow.Text = "Row";
			this.rbLegendLayoutRow.UseVisualStyleBackColor = true;
			// 
			// rbLegendLayoutColumn
			// 
			this.rbLegendLayoutColumn.AutoSize = true;
			this.rbLegendLayoutColumn.Checked = true;
			this.rbLegendLayoutColumn.Location = new System.Drawing.Point(19, 37);
			this.rbLegendLayoutColumn.Name = "rbLegendLayoutColumn";
			this.rbLegendLayoutColumn.Size = new System.Drawing.Size(60, 17);
			this.rbLegendLayoutColumn.TabIndex = 1;
			this.rbLegendLayoutColumn.TabStop = true;
			this.rbLegendLayoutColumn.Text = "Column";
			this.rbLegendLayoutColumn.UseVisualStyleBackColor = true;
			// 
			// lblLegendLayout
			// 
			this.lblLegendLayout.AutoSize = true;
			this.lblLegendLayout.Location = new System.Drawing.Point(7, 20);
			this.lblLegendLayout.Name = "lblLegendLayout";
			this.lblLegendLayout.Size = new System.Drawing.Size(42, 13);
			this.lblLegendLayout.TabIndex = 0;
			this.lblLegendLayout.Text = "Layout:";
			// 
			// tp3DEffect
			// 
			this.tp3DEffect.BackColor = System.Drawing.SystemColors.Control;
			this.tp3DEffect.Controls.Add(this.gb3DEffect);
			this.tp3DEffect.Controls.Add(this.cb3DEffectDisplayChartWith3dVisualEffect);
			this.tp3DEffect.Location = new System.Drawing.Point(4, 22);
			this.tp3DEffect.Name = "tp3DEffect";
			this.tp3DEffect.Padding = new Padding(3);
			this.tp3DEffect.Size = new System.Drawing.Size(518, 282);
			this.tp3DEffect.TabIndex = 5;
			this.tp3DEffect.Text = "3D Effect";
			// 
			// gb3DEffect
			// 
			this.gb3DEffect.Controls.Add(this.btn3DEffectDefaults);
			this.gb3DEffect.Controls.Add(this.cb3DEffectCylinder);
			this.gb3DEffect.Controls.Add(this.cb3DEffectClustered);
			this.gb3DEffect.Controls.Add(this.cb3DEffectOrthographic);
			this.gb3DEffect.Controls.Add(this.rb3DEffectShadingRealistic);
			this.gb3DEffect.Controls.Add(this.rb3DEffectShadingSimple);
			this.gb3DEffect.Controls.Add(this.rb3DEffectShadingNone);
			this.gb3DEffect.Controls.Add(this.lblLine5);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectShading);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectVerticalRotationValue);
			this.gb3DEffect.Controls.Add(this.trb3DEffectVerticalRotation);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectVerticalRotation);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectWallThicknessValue);
			this.gb3DEffect.Controls.Add(this.trb3DEffectWallThickness);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectWallThickness);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectPerspectiveValue);
			this.gb3DEffect.Controls.Add(this.trb3DEffectPerspective);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectPerspective);
			this.gb3DEffect.Controls.Add(this.lbl3DEffectHorizontalRotationValue);
			this.gb3DEffect.Controls.Add(this.trb3DEffectHorizontalRotation);
			this.gb3DEffect.Controls.Add(this.lbl3DeffectHorizontalRotation);
			this.gb3DEffect.Enabled = false;
			this.gb3DEffect.Location = new System.Drawing.Point(18, 42);
			this.gb3DEffect.Name = "gb3DEffect";
			this.gb3DEffect.Size = new System.Drawing.Size(482, 220);
			this.gb3DEffect.TabIndex = 0;
			this.gb3DEffect.TabStop = false;
			// 
			// btn3DEffectDefaults
			// 
			this.btn3DEffectDefaults.Location = new System.Drawing.Point(373, 184);
			this.btn3DEffectDefaults.Name = "btn3DEffectDefaults";
			this.btn3DEffectDefaults.Size = new System.Drawing.Size(93, 23);
			this.btn3DEffectDefaults.TabIndex = 20;
			this.btn3DEffectDefaults.Text = "Defaults";
			this.btn3DEffectDefaults.UseVisualStyleBackColor = true;
			this.btn3DEffectDefaults.Click += new System.EventHandler(this.btn3DEffectDefaults_Click);
			// 
			// cb3DEffectCylinder
			// 
			this.cb3DEffectCylinder.AutoSize = true;
			this.cb3DEffectCylinder.Location = new System.Drawing.Point(372, 152);
			this.cb3DEffectCylinder.Name = "cb3DEffectCylinder";
			this.cb3DEffectCylinder.Size = new System.Drawing.Size(63, 17);
			this.cb3DEffectCylinder.TabIndex = 19;
			this.cb3DEffectCylinder.Text = "Cylinder";
			this.cb3DEffectCylinder.UseVisualStyleBackColor = true;
			// 
			// cb3DEffectClustered
			// 
			this.cb3DEffectClustered.AutoSize = true;
			this.cb3DEffectClustered.Location = new System.Drawing.Point(372, 129);
			this.cb3DEffectClustered.Name = "cb3DEffectClustered";
			this.cb3DEffectClustered.Size = new System.Drawing.Size(70, 17);
			this.cb3DEffectClustered.TabIndex = 18;
			this.cb3DEffectClustered.Text = "Clustered";
			this.cb3DEffectClustered.UseVisualStyleBackColor = true;
			// 
			// cb3DEffectOrthographic
			// 
			this.cb3DEffectOrthographic.AutoSize = true;
			this.cb3DEffectOrthographic.Location = new System.Drawing.Point(372, 110);
			this.cb3DEffectOrthographic.Name = "cb3DEffectOrthographic";
			this.cb3DEffectOrthographic.Size = new System.Drawing.Size(87, 17);
			this.cb3DEffectOrthographic.TabIndex = 17;
			this.cb3DEffectOrthographic.Text = "Orthographic";
			this.cb3DEffectOrthographic.UseVisualStyleBackColor = true;
			// 
			// rb3DEffectShadingRealistic
			// 
			this.rb3DEffectShadingRealistic.AutoSize = true;
			this.rb3DEffectShadingRealistic.Location = new System.Drawing.Point(383, 82);
			this.rb3DEffectShadingRealistic.Name = "rb3DEffectShadingRealistic";
			this.rb3DEffectShadingRealistic.Size = new System.Drawing.Size(65, 17);
			this.rb3DEffectShadingRealistic.TabIndex = 16;
			this.rb3DEffectShadingRealistic.TabStop = true;
			this.rb3DEffectShadingRealistic.Text = "Realistic";
			this.rb3DEffectShadingRealistic.UseVisualStyleBackColor = true;
			// 
			// rb3DEffectShadingSimple
			// 
			this.rb3DEffectShadingSimple.AutoSize = true;
			this.rb3DEffectShadingSimple.Checked = true;
			this.rb3DEffectShadingSimple.Location = new System.Drawing.Point(383, 59);
			this.rb3DEffectShadingSimple.Name = "rb3DEffectShadingSimple";
			this.rb3DEffectShadingSimple.Size = new System.Drawing.Size(56, 17);
			this.rb3DEffectShadingSimple.TabIndex = 15;
			this.rb3DEffectShadingSimple.TabStop = true;
			this.rb3DEffectShadingSimple.Text = "Simple";
			this.rb3DEffectShadingSimple.UseVisualStyleBackColor = true;
			// 
			// rb3DEffectShadingNone
			// 
			this.rb3DEffectShadingNone.AutoSize = true;
			this.rb3DEffectShadingNone.Location = new System.Drawing.Point(383, 36);
			this.rb3DEffectShadingNone.Name = "rb3DEffectShadingNone";
			this.rb3DEffectShadingNone.Size = new System.Drawing.Size(51, 17);
			this.rb3DEffectShadingNone.TabIndex = 14;
			this.rb3DEffectShadingNone.TabStop = true;
			this.rb3DEffectShadingNone.Text = "None";
			this.rb3DEffectShadingNone.UseVisualStyleBackColor = true;
			// 
			// lblLine5
			// 
			this.lblLine5.BorderStyle = BorderStyle.Fixed3D;
			this.lblLine5.Location = new System.Drawing.Point(355, 16);
			this.lblLine5.Name = "lblLine5";
			this.lblLine5.Size = new System.Drawing.Size(3, 196);
			this.lblLine5.TabIndex = 12;
			// 
			// lbl3DEffectShading
			// 
			this.lbl3DEffectShading.AutoSize = true;
			this.lbl3DEffectShading.Location = new System.Drawing.Point(369, 19);
			this.lbl3DEffectShading.Name = "lbl3DEffectShading";
			this.lbl3DEffectShading.Size = new System.Drawing.Size(49, 13);
			this.lbl3DEffectShading.TabIndex = 13;
			this.lbl3DEffectShading.Text = "Shading:";
			// 
			// lbl3DEffectVerticalRotationValue
			// 
			this.lbl3DEffectVerticalRotationValue.BorderStyle = BorderStyle.Fixed3D;
			this.lbl3DEffectVerticalRotationValue.Location = new System.Drawing.Point(298, 162);
			this.lbl3DEffectVerticalRotationValue.Name = "lbl3DEffectVerticalRotationValue";
			this.lbl3DEffectVerticalRotationValue.Size = new System.Drawing.Size(40, 30);
			this.lbl3DEffectVerticalRotationValue.TabIndex = 11;
			this.lbl3DEffectVerticalRotationValue.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// trb3DEffectVerticalRotation
			// 
			this.trb3DEffectVerticalRotation.LargeChange = 10;
			this.trb3DEffectVerticalRotation.Location = new System.Drawing.Point(121, 165);
			this.trb3DEffectVerticalRotation.Maximum = 90;
			this.trb3DEffectVerticalRotation.Minimum = -90;
			this.trb3DEffectVerticalRotation.Name = "trb3DEffectVerticalRotation";
			this.trb3DEffectVerticalRotation.Size = new System.Drawing.Size(171, 45);
			this.trb3DEffectVerticalRotation.SmallChange = 5;
			this.trb3DEffectVerticalRotation.TabIndex = 10;
			this.trb3DEffectVerticalRotation.TickFrequency = 10;
			this.trb3DEffectVerticalRotation.Value = 30;
			this.trb3DEffectVerticalRotation.ValueChanged += new System.EventHandler(this.trb3DEffectVerticalRotation_ValueChanged);
			// 
			// lbl3DEffectVerticalRotation
			// 
			this.lbl3DEffectVerticalRotation.AutoSize = true;
			this.lbl3DEffectVerticalRotation.Location = new System.Drawing.Point(7, 166);
			this.lbl3DEffectVerticalRotation.Name = "lbl3DEffectVerticalRotation";
			this.lbl3DEffectVerticalRotation.Size = new System.Drawing.Size(83, 13);
			this.lbl3DEffectVerticalRotation.TabIndex = 9;
			this.lbl3DEffectVerticalRotation.Text = "Vertical rotation:";
			// 
			// lbl3DEffectWallThicknessValue
			// 
			this.lbl3DEffectWallThicknessValue.BorderStyle = BorderStyle.Fixed3D;
			this.lbl3DEffectWallThicknessValue.Location = new System.Drawing.Point(298, 113);
			this.lbl3DEffectWallThicknessValue.Name = "lbl3DEffectWallThicknessValue";
			this.lbl3DEffectWallThicknessValue.Size = new System.Drawing.Size(40, 30);
			this.lbl3DEffectWallThicknessValue.TabIndex = 8;
			this.lbl3DEffectWallThicknessValue.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// trb3DEffectWallThickness
			// 
			this.trb3DEffectWallThickness.LargeChange = 10;
			this.trb3DEffectWallThickness.Location = new System.Drawing.Point(121, 116);
			this.trb3DEffectWallThickness.Maximum = 100;
			this.trb3DEffectWallThickness.Name = "trb3DEffectWallThickness";
			this.trb3DEffectWallThickness.Size = new System.Drawing.Size(171, 45);
			this.trb3DEffectWallThickness.TabIndex = 7;
			this.trb3DEffectWallThickness.TickFrequency = 10;
			this.trb3DEffectWallThickness.Value = 50;
			this.trb3DEffectWallThickness.ValueChanged += new System.EventHandler(this.trb3DEffectWallThickness_ValueChanged);
			// 
			// lbl3DEffectWallThickness
			// 
			this.lbl3DEffectWallThickness.AutoSize = true;
			this.lbl3DEffectWallThickness.Location = new System.Drawing.Point(7, 117);
			this.lbl3DEffectWallThickness.Name = "lbl3DEffectWallThickness";
			this.lbl3DEffectWallThickness.Size = new System.Drawing.Size(79, 13);
			this.lbl3DEffectWallThickness.TabIndex = 6;
			this.lbl3DEffectWallThickness.Text = "Wall thickness:";
			// 
			// lbl3DEffectPerspectiveValue
			// 
			this.lbl3DEffectPerspectiveValue.BorderStyle = BorderStyle.Fixed3D;
			this.lbl3DEffectPerspectiveValue.Location = new System.Drawing.Point(298, 62);
			this.lbl3DEffectPerspectiveValue.Name = "lbl3DEffectPerspectiveValue";
			this.lbl3DEffectPerspectiveValue.Size = new System.Drawing.Size(40, 30);
			this.lbl3DEffectPerspectiveValue.TabIndex = 5;
			this.lbl3DEffectPerspectiveValue.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// trb3DEffectPerspective
			// 
			this.trb3DEffectPerspective.LargeChange = 10;
			this.trb3DEffectPerspective.Location = new System.Drawing.Point(121, 65);
			this.trb3DEffectPerspective.Maximum = 100;
			this.trb3DEffectPerspective.Name = "trb3DEffectPerspective";
			this.trb3DEffectPerspective.Size = new System.Drawing.Size(171, 45);
			this.trb3DEffectPerspective.TabIndex = 4;
			this.trb3DEffectPerspective.TickFrequency = 10;
			this.trb3DEffectPerspective.ValueChanged += new System.EventHandler(this.trb3DEffectPerspective_ValueChanged);
			// 
			// lbl3DEffectPerspective
			// 
			this.lbl3DEffectPerspective.AutoSize = true;
			this.lbl3DEffectPerspective.Location = new System.Drawing.Point(7, 66);
			this.lbl3DEffectPerspective.Name = "lbl3DEffectPerspective";
			this.lbl3DEffectPerspective.Size = new System.Drawing.Size(66, 13);
			this.lbl3DEffectPerspective.TabIndex = 3;
			this.lbl3DEffectPerspective.Text = "Perspective:";
			// 
			// lbl3DEffectHorizontalRotationValue
			// 
			this.lbl3DEffectHorizontalRotationValue.BorderStyle = BorderStyle.Fixed3D;
			this.lbl3DEffectHorizontalRotationValue.Location = new System.Drawing.Point(298, 16);
			this.lbl3DEffectHorizontalRotationValue.Name = "lbl3DEffectHorizontalRotationValue";
			this.lbl3DEffectHorizontalRotationValue.Size = new System.Drawing.Size(40, 30);
			this.lbl3DEffectHorizontalRotationValue.TabIndex = 2;
			this.lbl3DEffectHorizontalRotationValue.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// trb3DEffectHorizontalRotation
			// 
			this.trb3DEffectHorizontalRotation.LargeChange = 10;
			this.trb3DEffectHorizontalRotation.Location = new System.Drawing.Point(121, 24);
			this.trb3DEffectHorizontalRotation.Maximum = 90;
			this.trb3DEffectHorizontalRotation.Minimum = -90;
			this.trb3DEffectHorizontalRotation.Name = "trb3DEffectHorizontalRotation";
			this.trb3DEffectHorizontalRotation.Size = new System.Drawing.Size(171, 45);
			this.trb3DEffectHorizontalRotation.SmallChange = 5;
			this.trb3DEffectHorizontalRotation.TabIndex = 1;
			this.trb3DEffectHorizontalRotation.TickFrequency = 10;
			this.trb3DEffectHorizontalRotation.Value = 30;
			this.trb3DEffectHorizontalRotation.ValueChanged += new System.EventHandler(this.trb3DEffectHorizontalRotation_ValueChanged);
			// 
			// lbl3DeffectHorizontalRotation
			// 
			this.lbl3DeffectHorizontalRotation.AutoSize = true;
			this.lbl3DeffectHorizontalRotation.Location = new System.Drawing.Point(7, 20);
			this.lbl3DeffectHorizontalRotation.Name = "lbl3DeffectHorizontalRotation";
			this.lbl3DeffectHorizontalRotation.Size = new System.Drawing.Size(95, 13);
			this.lbl3DeffectHorizontalRotation.TabIndex = 0;
			this.lbl3DeffectHorizontalRotation.Text = "Horizontal rotation:";
			// 
			// cb3DEffectDisplayChartWith3dVisualEffect
			// 
			this.cb3DEffectDisplayChartWith3dVisualEffect.AutoSize = true;
			this.cb3DEffectDisplayChartWith3dVisualEffect.Location = new System.Drawing.Point(18, 18);
			this.cb3DEffectDisplayChartWith3dVisualEffect.Name = "cb3DEffectDisplayChartWith3dVisualEffect";
			this.cb3DEffectDisplayChartWith3dVisualEffect.Size = new System.Drawing.Size(186, 17);
			this.cb3DEffectDisplayChartWith3dVisualEffect.TabIndex = 0;
			this.cb3DEffectDisplayChartWith3dVisualEffect.Text = "Display chart with 3D-visual effect";
			this.cb3DEffectDisplayChartWith3dVisualEffect.UseVisualStyleBackColor = true;
			this.cb3DEffectDisplayChartWith3dVisualEffect.CheckedChanged += new System.EventHandler(this.cb3DEffectDisplayChartWith3dVisualEffect_CheckedChanged);
			// 
			// tpFilters
			// 
			this.tpFilters.BackColor = System.Drawing.SystemColors.Control;
			this.tpFilters.Controls.Add(this.btnFiltersExpression);
			this.tpFilters.Controls.Add(this.btnFiltersAdd);
			this.tpFilters.Controls.Add(this.btnFiltersDelete);
			this.tpFilters.Controls.Add(this.btnFiltersDown);
			this.tpFilters.Controls.Add(this.btnFiltersUp);
			this.tpFilters.Controls.Add(this.dataGridViewFilters);
			this.tpFilters.Controls.Add(this.lblFiltersFilterGrid);
			this.tpFilters.Location = new System.Drawing.Point(4, 22);
			this.tpFilters.Name = "tpFilters";
			this.tpFilters.Padding = new Padding(3);
			this.tpFilters.Size = new System.Drawing.Size(518, 282);
			this.tpFilters.TabIndex = 6;
			this.tpFilters.Text = "Filters";
			// 
			// btnFiltersExpression
			// 
			this.btnFiltersExpression.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnFiltersExpression.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.btnFiltersExpression.Location = new System.Drawing.Point(489, 55);
			this.btnFiltersExpression.Name = "btnFiltersExpression";
			this.btnFiltersExpression.Size = new System.Drawing.Size(23, 23);
			this.btnFiltersExpression.TabIndex = 3;
			this.btnFiltersExpression.UseVisualStyleBackColor = true;
			this.btnFiltersExpression.Click += new System.EventHandler(this.btnFiltersExpression_Click);
			// 
			// btnFiltersAdd
			// 
			this.btnFiltersAdd.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnFiltersAdd.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
			this.btnFiltersAdd.Location = new System.Drawing.Point(489, 26);
			this.btnFiltersAdd.Name = "btnFiltersAdd";
			this.btnFiltersAdd.Size = new System.Drawing.Size(23, 23);
			this.btnFiltersAdd.TabIndex = 2;
			this.btnFiltersAdd.UseVisualStyleBackColor = true;
			this.btnFiltersAdd.Click += new System.EventHandler(this.btnFiltersAdd_Click);
			// 
			// btnFiltersDelete
			// 
			this.btnFiltersDelete.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnFiltersDelete.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
			this.btnFiltersDelete.Location = new System.Drawing.Point(489, 142);
			this.btnFiltersDelete.Name = "btnFiltersDelete";
			this.btnFiltersDelete.Size = new System.Drawing.Size(23, 23);
			this.btnFiltersDelete.TabIndex = 6;
			this.btnFiltersDelete.UseVisualStyleBackColor = true;
			this.btnFiltersDelete.Click += new System.EventHandler(this.btnFiltersDelete_Click);
			// 
			// btnFiltersDown
			// 
			this.btnFiltersDown.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnFiltersDown.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
			this.btnFiltersDown.Location = new System.Drawing.Point(489, 113);
			this.btnFiltersDown.Name = "btnFiltersDown";
			this.btnFiltersDown.Size = new System.Drawing.Size(23, 23);
			this.btnFiltersDown.TabIndex = 5;
			this.btnFiltersDown.UseVisualStyleBackColor = true;
			this.btnFiltersDown.Click += new System.EventHandler(this.btnFiltersDown_Click);
			// 
			// btnFiltersUp
			// 
			this.btnFiltersUp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnFiltersUp.Image = CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
			this.btnFiltersUp.Location = new System.Drawing.Point(489, 84);
			this.btnFiltersUp.Name = "btnFiltersUp";
			this.btnFiltersUp.Size = new System.Drawing.Size(23, 23);
			this.btnFiltersUp.TabIndex = 4;
			this.btnFiltersUp.UseVisualStyleBackColor = true;
			this.btnFiltersUp.Click += new System.EventHandler(this.btnFiltersUp_Click);
			// 
			// dataGridViewFilters
			// 
			this.dataGridViewFilters.AllowUserToAddRows = false;
			this.dataGridViewFilters.AllowUserToDeleteRows = false;
			this.dataGridViewFilters.AllowUserToResizeRows = false;
			this.dataGridViewFilters.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.dataGridViewFilters.BorderStyle = BorderStyle.Fixed3D;
			this.dataGridViewFilters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewFilters.Columns.AddRange(new DataGridViewColumn[] {
            this.FiltersExpression,
            this.FiltersOperator,
            this.FiltersValue});
			this.dataGridViewFilters.Location = new System.Drawing.Point(15, 26);
			this.dataGridViewFilters.MultiSelect = false;
			this.dataGridViewFilters.Name = "dataGridViewFilters";
			this.dataGridViewFilters.RowHeadersVisible = false;
			this.dataGridViewFilters.RowHeadersWidth = 30;
			this.dataGridViewFilters.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewFilters.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.dataGridViewFilters.Size = new System.Drawing.Size(468, 241);
			this.dataGridViewFilters.TabIndex = 1;
			this.dataGridViewFilters.SelectionChanged += new System.EventHandler(this.dataGridViewFilters_SelectionChanged);
			// 
			// FiltersExpression
			// 
			this.FiltersExpression.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.FiltersExpression.HeaderText = "Expression";
			this.FiltersExpression.Name = "FiltersExpression";
			this.FiltersExpression.Resizable = DataGridViewTriState.True;
			this.FiltersExpression.SortMode = DataGridViewColumnSortMode.NotSortable;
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
			this.FiltersValue.Resizable = DataGridViewTriState.True;
			this.FiltersValue.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.FiltersValue.Width = 120;
			// 
			// lblFiltersFilterGrid
			// 
			this.lblFiltersFilterGrid.AutoSize = true;
			this.lblFiltersFilterGrid.Location = new System.Drawing.Point(12, 9);
			this.lblFiltersFilterGrid.Name = "lblFiltersFilterGrid";
			this.lblFiltersFilterGrid.Size = new System.Drawing.Size(52, 13);
			this.lblFiltersFilterGrid.TabIndex = 0;
			this.lblFiltersFilterGrid.Text = "Filter grid:";
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point(382, 326);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(75, 23);
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(463, 326);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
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
			this.tpNavigation.Padding = new Padding(3);
			this.tpNavigation.Size = new System.Drawing.Size(518, 282);
			this.tpNavigation.TabIndex = 7;
			this.tpNavigation.Text = "Navigation";
			// 
			// btnNavigationBookmarkId
			// 
			this.btnNavigationBookmarkId.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnNavigationBookmarkId.Location = new System.Drawing.Point(470, 30);
			this.btnNavigationBookmarkId.Name = "btnNavigationBookmarkId";
			this.btnNavigationBookmarkId.Size = new System.Drawing.Size(29, 23);
			this.btnNavigationBookmarkId.TabIndex = 5;
			this.btnNavigationBookmarkId.UseVisualStyleBackColor = true;
			this.btnNavigationBookmarkId.Click += new System.EventHandler(this.btnNavigationBookmarkId_Click);
			// 
			// cbNavigationBookmarkId
			// 
			this.cbNavigationBookmarkId.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.cbNavigationBookmarkId.FormattingEnabled = true;
			this.cbNavigationBookmarkId.Location = new System.Drawing.Point(9, 32);
			this.cbNavigationBookmarkId.Name = "cbNavigationBookmarkId";
			this.cbNavigationBookmarkId.Size = new System.Drawing.Size(455, 21);
			this.cbNavigationBookmarkId.TabIndex = 4;
			// 
			// lblBookmarkId
			// 
			this.lblBookmarkId.AutoSize = true;
			this.lblBookmarkId.Location = new System.Drawing.Point(6, 15);
			this.lblBookmarkId.Name = "lblBookmarkId";
			this.lblBookmarkId.Size = new System.Drawing.Size(72, 13);
			this.lblBookmarkId.TabIndex = 3;
			this.lblBookmarkId.Text = "Bookmark ID:";
			// 
			// btnNavigationDocumentMapLabel
			// 
			this.btnNavigationDocumentMapLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnNavigationDocumentMapLabel.Location = new System.Drawing.Point(470, 73);
			this.btnNavigationDocumentMapLabel.Name = "btnNavigationDocumentMapLabel";
			this.btnNavigationDocumentMapLabel.Size = new System.Drawing.Size(29, 23);
			this.btnNavigationDocumentMapLabel.TabIndex = 2;
			this.btnNavigationDocumentMapLabel.UseVisualStyleBackColor = true;
			this.btnNavigationDocumentMapLabel.Visible = false;
			this.btnNavigationDocumentMapLabel.Click += new System.EventHandler(this.btnNavigationDocumentMapLabel_Click);
			// 
			// cbNavigationDocumentMapLabel
			// 
			this.cbNavigationDocumentMapLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.cbNavigationDocumentMapLabel.FormattingEnabled = true;
			this.cbNavigationDocumentMapLabel.Location = new System.Drawing.Point(9, 73);
			this.cbNavigationDocumentMapLabel.Name = "cbNavigationDocumentMapLabel";
			this.cbNavigationDocumentMapLabel.Size = new System.Drawing.Size(455, 21);
			this.cbNavigationDocumentMapLabel.TabIndex = 1;
			this.cbNavigationDocumentMapLabel.Visible = false;
			// 
			// lblNavigationDocumentMapLabel
			// 
			this.lblNavigationDocumentMapLabel.AutoSize = true;
			this.lblNavigationDocumentMapLabel.Location = new System.Drawing.Point(6, 56);
			this.lblNavigationDocumentMapLabel.Name = "lblNavigationDocumentMapLabel";
			this.lblNavigationDocumentMapLabel.Size = new System.Drawing.Size(107, 13);
			this.lblNavigationDocumentMapLabel.TabIndex = 0;
			this.lblNavigationDocumentMapLabel.Text = "Document map label:";
			this.lblNavigationDocumentMapLabel.Visible = false;
			// 
			// ChartProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(550, 358);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChartProperties";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "ChartProperties";
			this.FormClosing += new FormClosingEventHandler(this.ChartProperties_FormClosing);
			this.tabControl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpGeneral.PerformLayout();
			this.tpData.ResumeLayout(false);
			this.tpData.PerformLayout();
			this.tpXAxis.ResumeLayout(false);
			this.tpXAxis.PerformLayout();
			this.tpYAxis.ResumeLayout(false);
			this.tpYAxis.PerformLayout();
			this.tpLegend.ResumeLayout(false);
			this.tpLegend.PerformLayout();
			this.gbLegend.ResumeLayout(false);
			this.gbLegend.PerformLayout();
			this.gbPosition.ResumeLayout(false);
			this.gbPosition.PerformLayout();
			this.tp3DEffect.ResumeLayout(false);
			this.tp3DEffect.PerformLayout();
			this.gb3DEffect.ResumeLayout(false);
			this.gb3DEffect.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectVerticalRotation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectWallThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectPerspective)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trb3DEffectHorizontalRotation)).EndInit();
			this.tpFilters.ResumeLayout(false);
			this.tpFilters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
			this.tpNavigation.ResumeLayout(false);
			this.tpNavigation.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
