namespace CyraVex.Designer.RDLReport
{
  partial class ChartValueProperties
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
      this.tpValues = new System.Windows.Forms.TabPage();
      this.btnValuesValue4 = new System.Windows.Forms.Button();
      this.cbValuesValue4 = new System.Windows.Forms.ComboBox();
      this.lblValuesValue4 = new System.Windows.Forms.Label();
      this.btnValuesValue3 = new System.Windows.Forms.Button();
      this.cbValuesValue3 = new System.Windows.Forms.ComboBox();
      this.lblValuesValue3 = new System.Windows.Forms.Label();
      this.btnValuesValue2 = new System.Windows.Forms.Button();
      this.cbValuesValue2 = new System.Windows.Forms.ComboBox();
      this.lblValuesValue2 = new System.Windows.Forms.Label();
      this.btnValuesValue1 = new System.Windows.Forms.Button();
      this.cbValuesValue1 = new System.Windows.Forms.ComboBox();
      this.lblValuesValue1 = new System.Windows.Forms.Label();
      this.btnValuesSeriesLabel = new System.Windows.Forms.Button();
      this.tbValuesSeriesLabel = new System.Windows.Forms.TextBox();
      this.lblValuesSeriesLabel = new System.Windows.Forms.Label();
      this.tpAppearance = new System.Windows.Forms.TabPage();
      this.btnAppearanceSeriesStyle = new System.Windows.Forms.Button();
      this.cbAppearancePlotDataAsLine = new System.Windows.Forms.CheckBox();
      this.gbAppearanceShowMarkers = new System.Windows.Forms.GroupBox();
      this.rbAppearanceMarkerTypeTriangle = new System.Windows.Forms.RadioButton();
      this.rbAppearanceMarkerTypeDiamond = new System.Windows.Forms.RadioButton();
      this.rbAppearanceMarkerTypeCross = new System.Windows.Forms.RadioButton();
      this.rbAppearanceMarkerTypeCircle = new System.Windows.Forms.RadioButton();
      this.rbAppearanceMarkerTypeSquare = new System.Windows.Forms.RadioButton();
      this.rbAppearanceMarkerTypeAuto = new System.Windows.Forms.RadioButton();
      this.lblAppearanceMarkerType = new System.Windows.Forms.Label();
      this.cbAppearanceMarkerSize = new System.Windows.Forms.ComboBox();
      this.lblMarkerSize = new System.Windows.Forms.Label();
      this.cbAppearanceShowMarkers = new System.Windows.Forms.CheckBox();
      this.tpPointLabels = new System.Windows.Forms.TabPage();
      this.gbPointLabels = new System.Windows.Forms.GroupBox();
      this.btnPointLabelsLabelStyle = new System.Windows.Forms.Button();
      this.gbPointLabelsManualPosition = new System.Windows.Forms.GroupBox();
      this.rbPointLabelsPosition9 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition8 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition7 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition6 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition5 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition4 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition3 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition2 = new System.Windows.Forms.RadioButton();
      this.rbPointLabelsPosition1 = new System.Windows.Forms.RadioButton();
      this.lblPointLabelsPositionAngelValue = new System.Windows.Forms.Label();
      this.lblPointLabelsPositionAngel = new System.Windows.Forms.Label();
      this.tbPointLabelsPositionAngel = new System.Windows.Forms.TrackBar();
      this.cbPointLabelsAutoPosition = new System.Windows.Forms.CheckBox();
      this.btnPointLabelsDataLabel = new System.Windows.Forms.Button();
      this.cbPointLabelsDataLabel = new System.Windows.Forms.ComboBox();
      this.lblPointLabelsDataLabel = new System.Windows.Forms.Label();
      this.cbPointLabelsShowPointLabels = new System.Windows.Forms.CheckBox();
      this.tpAction = new System.Windows.Forms.TabPage();
      this.btnActionJumpToBookmark = new System.Windows.Forms.Button();
      this.cbActionJumpToBookmark = new System.Windows.Forms.ComboBox();
      this.rbActionHyperlinkActionBookmark = new System.Windows.Forms.RadioButton();
      this.rbActionHyperlinkActionNone = new System.Windows.Forms.RadioButton();
      this.lblActionHyperlinkAction = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.tabControl.SuspendLayout();
      this.tpValues.SuspendLayout();
      this.tpAppearance.SuspendLayout();
      this.gbAppearanceShowMarkers.SuspendLayout();
      this.tpPointLabels.SuspendLayout();
      this.gbPointLabels.SuspendLayout();
      this.gbPointLabelsManualPosition.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tbPointLabelsPositionAngel)).BeginInit();
      this.tpAction.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl
      // 
      this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControl.Controls.Add(this.tpValues);
      this.tabControl.Controls.Add(this.tpAppearance);
      this.tabControl.Controls.Add(this.tpPointLabels);
      this.tabControl.Controls.Add(this.tpAction);
      this.tabControl.Location = new System.Drawing.Point(8, 8);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(367, 308);
      this.tabControl.TabIndex = 0;
      // 
      // tpValues
      // 
      this.tpValues.BackColor = System.Drawing.SystemColors.Control;
      this.tpValues.Controls.Add(this.btnValuesValue4);
      this.tpValues.Controls.Add(this.cbValuesValue4);
      this.tpValues.Controls.Add(this.lblValuesValue4);
      this.tpValues.Controls.Add(this.btnValuesValue3);
      this.tpValues.Controls.Add(this.cbValuesValue3);
      this.tpValues.Controls.Add(this.lblValuesValue3);
      this.tpValues.Controls.Add(this.btnValuesValue2);
      this.tpValues.Controls.Add(this.cbValuesValue2);
      this.tpValues.Controls.Add(this.lblValuesValue2);
      this.tpValues.Controls.Add(this.btnValuesValue1);
      this.tpValues.Controls.Add(this.cbValuesValue1);
      this.tpValues.Controls.Add(this.lblValuesValue1);
      this.tpValues.Controls.Add(this.btnValuesSeriesLabel);
      this.tpValues.Controls.Add(this.tbValuesSeriesLabel);
      this.tpValues.Controls.Add(this.lblValuesSeriesLabel);
      this.tpValues.Location = new System.Drawing.Point(4, 22);
      this.tpValues.Name = "tpValues";
      this.tpValues.Padding = new System.Windows.Forms.Padding(3);
      this.tpValues.Size = new System.Drawing.Size(359, 282);
      this.tpValues.TabIndex = 0;
      this.tpValues.Text = "Values";
      // 
      // btnValuesValue4
      // 
      this.btnValuesValue4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnValuesValue4.Location = new System.Drawing.Point(316, 124);
      this.btnValuesValue4.Name = "btnValuesValue4";
      this.btnValuesValue4.Size = new System.Drawing.Size(28, 22);
      this.btnValuesValue4.TabIndex = 14;
      this.btnValuesValue4.UseVisualStyleBackColor = true;
      this.btnValuesValue4.Click += new System.EventHandler(this.btnValuesValue4_Click);
      // 
      // cbValuesValue4
      // 
      this.cbValuesValue4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbValuesValue4.FormattingEnabled = true;
      this.cbValuesValue4.Location = new System.Drawing.Point(131, 124);
      this.cbValuesValue4.Name = "cbValuesValue4";
      this.cbValuesValue4.Size = new System.Drawing.Size(178, 21);
      this.cbValuesValue4.TabIndex = 13;
      // 
      // lblValuesValue4
      // 
      this.lblValuesValue4.AutoSize = true;
      this.lblValuesValue4.Location = new System.Drawing.Point(7, 127);
      this.lblValuesValue4.Name = "lblValuesValue4";
      this.lblValuesValue4.Size = new System.Drawing.Size(43, 13);
      this.lblValuesValue4.TabIndex = 12;
      this.lblValuesValue4.Text = "Value4:";
      // 
      // btnValuesValue3
      // 
      this.btnValuesValue3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnValuesValue3.Location = new System.Drawing.Point(316, 97);
      this.btnValuesValue3.Name = "btnValuesValue3";
      this.btnValuesValue3.Size = new System.Drawing.Size(28, 22);
      this.btnValuesValue3.TabIndex = 11;
      this.btnValuesValue3.UseVisualStyleBackColor = true;
      this.btnValuesValue3.Click += new System.EventHandler(this.btnValuesValue3_Click);
      // 
      // cbValuesValue3
      // 
      this.cbValuesValue3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbValuesValue3.FormattingEnabled = true;
      this.cbValuesValue3.Location = new System.Drawing.Point(131, 97);
      this.cbValuesValue3.Name = "cbValuesValue3";
      this.cbValuesValue3.Size = new System.Drawing.Size(178, 21);
      this.cbValuesValue3.TabIndex = 10;
      // 
      // lblValuesValue3
      // 
      this.lblValuesValue3.AutoSize = true;
      this.lblValuesValue3.Location = new System.Drawing.Point(7, 100);
      this.lblValuesValue3.Name = "lblValuesValue3";
      this.lblValuesValue3.Size = new System.Drawing.Size(43, 13);
      this.lblValuesValue3.TabIndex = 9;
      this.lblValuesValue3.Text = "Value3:";
      // 
      // btnValuesValue2
      // 
      this.btnValuesValue2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnValuesValue2.Location = new System.Drawing.Point(316, 70);
      this.btnValuesValue2.Name = "btnValuesValue2";
      this.btnValuesValue2.Size = new System.Drawing.Size(28, 22);
      this.btnValuesValue2.TabIndex = 8;
      this.btnValuesValue2.UseVisualStyleBackColor = true;
      this.btnValuesValue2.Click += new System.EventHandler(this.btnValuesValue2_Click);
      // 
      // cbValuesValue2
      // 
      this.cbValuesValue2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbValuesValue2.FormattingEnabled = true;
      this.cbValuesValue2.Location = new System.Drawing.Point(131, 70);
      this.cbValuesValue2.Name = "cbValuesValue2";
      this.cbValuesValue2.Size = new System.Drawing.Size(178, 21);
      this.cbValuesValue2.TabIndex = 7;
      // 
      // lblValuesValue2
      // 
      this.lblValuesValue2.AutoSize = true;
      this.lblValuesValue2.Location = new System.Drawing.Point(7, 73);
      this.lblValuesValue2.Name = "lblValuesValue2";
      this.lblValuesValue2.Size = new System.Drawing.Size(43, 13);
      this.lblValuesValue2.TabIndex = 6;
      this.lblValuesValue2.Text = "Value2:";
      // 
      // btnValuesValue1
      // 
      this.btnValuesValue1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnValuesValue1.Location = new System.Drawing.Point(316, 43);
      this.btnValuesValue1.Name = "btnValuesValue1";
      this.btnValuesValue1.Size = new System.Drawing.Size(28, 22);
      this.btnValuesValue1.TabIndex = 5;
      this.btnValuesValue1.UseVisualStyleBackColor = true;
      this.btnValuesValue1.Click += new System.EventHandler(this.btnValuesValue1_Click);
      // 
      // cbValuesValue1
      // 
      this.cbValuesValue1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbValuesValue1.FormattingEnabled = true;
      this.cbValuesValue1.Location = new System.Drawing.Point(131, 43);
      this.cbValuesValue1.Name = "cbValuesValue1";
      this.cbValuesValue1.Size = new System.Drawing.Size(178, 21);
      this.cbValuesValue1.TabIndex = 4;
      // 
      // lblValuesValue1
      // 
      this.lblValuesValue1.AutoSize = true;
      this.lblValuesValue1.Location = new System.Drawing.Point(7, 46);
      this.lblValuesValue1.Name = "lblValuesValue1";
      this.lblValuesValue1.Size = new System.Drawing.Size(43, 13);
      this.lblValuesValue1.TabIndex = 3;
      this.lblValuesValue1.Text = "Value1:";
      // 
      // btnValuesSeriesLabel
      // 
      this.btnValuesSeriesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnValuesSeriesLabel.Location = new System.Drawing.Point(316, 6);
      this.btnValuesSeriesLabel.Name = "btnValuesSeriesLabel";
      this.btnValuesSeriesLabel.Size = new System.Drawing.Size(28, 22);
      this.btnValuesSeriesLabel.TabIndex = 2;
      this.btnValuesSeriesLabel.UseVisualStyleBackColor = true;
      this.btnValuesSeriesLabel.Click += new System.EventHandler(this.btnValuesSeriesLabel_Click);
      // 
      // tbValuesSeriesLabel
      // 
      this.tbValuesSeriesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.tbValuesSeriesLabel.Location = new System.Drawing.Point(131, 7);
      this.tbValuesSeriesLabel.Name = "tbValuesSeriesLabel";
      this.tbValuesSeriesLabel.Size = new System.Drawing.Size(178, 20);
      this.tbValuesSeriesLabel.TabIndex = 1;
      // 
      // lblValuesSeriesLabel
      // 
      this.lblValuesSeriesLabel.AutoSize = true;
      this.lblValuesSeriesLabel.Location = new System.Drawing.Point(7, 11);
      this.lblValuesSeriesLabel.Name = "lblValuesSeriesLabel";
      this.lblValuesSeriesLabel.Size = new System.Drawing.Size(64, 13);
      this.lblValuesSeriesLabel.TabIndex = 0;
      this.lblValuesSeriesLabel.Text = "Series label:";
      // 
      // tpAppearance
      // 
      this.tpAppearance.BackColor = System.Drawing.SystemColors.Control;
      this.tpAppearance.Controls.Add(this.btnAppearanceSeriesStyle);
      this.tpAppearance.Controls.Add(this.cbAppearancePlotDataAsLine);
      this.tpAppearance.Controls.Add(this.gbAppearanceShowMarkers);
      this.tpAppearance.Controls.Add(this.cbAppearanceShowMarkers);
      this.tpAppearance.Location = new System.Drawing.Point(4, 22);
      this.tpAppearance.Name = "tpAppearance";
      this.tpAppearance.Padding = new System.Windows.Forms.Padding(3);
      this.tpAppearance.Size = new System.Drawing.Size(359, 282);
      this.tpAppearance.TabIndex = 1;
      this.tpAppearance.Text = "Appearance";
      // 
      // btnAppearanceSeriesStyle
      // 
      this.btnAppearanceSeriesStyle.Location = new System.Drawing.Point(10, 234);
      this.btnAppearanceSeriesStyle.Name = "btnAppearanceSeriesStyle";
      this.btnAppearanceSeriesStyle.Size = new System.Drawing.Size(120, 23);
      this.btnAppearanceSeriesStyle.TabIndex = 3;
      this.btnAppearanceSeriesStyle.Text = "Series style ...";
      this.btnAppearanceSeriesStyle.UseVisualStyleBackColor = true;
      this.btnAppearanceSeriesStyle.Click += new System.EventHandler(this.btnAppearanceSeriesStyle_Click);
      // 
      // cbAppearancePlotDataAsLine
      // 
      this.cbAppearancePlotDataAsLine.AutoSize = true;
      this.cbAppearancePlotDataAsLine.Location = new System.Drawing.Point(10, 202);
      this.cbAppearancePlotDataAsLine.Name = "cbAppearancePlotDataAsLine";
      this.cbAppearancePlotDataAsLine.Size = new System.Drawing.Size(101, 17);
      this.cbAppearancePlotDataAsLine.TabIndex = 2;
      this.cbAppearancePlotDataAsLine.Text = "Plot data as line";
      this.cbAppearancePlotDataAsLine.UseVisualStyleBackColor = true;
      // 
      // gbAppearanceShowMarkers
      // 
      this.gbAppearanceShowMarkers.Controls.Add(this.rbAppearanceMarkerTypeTriangle);
      this.gbAppearanceShowMarkers.Controls.Add(this.rbAppearanceMarkerTypeDiamond);
      this.gbAppearanceShowMarkers.Controls.Add(this.rbAppearanceMarkerTypeCross);
      this.gbAppearanceShowMarkers.Controls.Add(this.rbAppearanceMarkerTypeCircle);
      this.gbAppearanceShowMarkers.Controls.Add(this.rbAppearanceMarkerTypeSquare);
      this.gbAppearanceShowMarkers.Controls.Add(this.rbAppearanceMarkerTypeAuto);
      this.gbAppearanceShowMarkers.Controls.Add(this.lblAppearanceMarkerType);
      this.gbAppearanceShowMarkers.Controls.Add(this.cbAppearanceMarkerSize);
      this.gbAppearanceShowMarkers.Controls.Add(this.lblMarkerSize);
      this.gbAppearanceShowMarkers.Enabled = false;
      this.gbAppearanceShowMarkers.Location = new System.Drawing.Point(10, 27);
      this.gbAppearanceShowMarkers.Name = "gbAppearanceShowMarkers";
      this.gbAppearanceShowMarkers.Size = new System.Drawing.Size(337, 160);
      this.gbAppearanceShowMarkers.TabIndex = 1;
      this.gbAppearanceShowMarkers.TabStop = false;
      // 
      // rbAppearanceMarkerTypeTriangle
      // 
      this.rbAppearanceMarkerTypeTriangle.AutoSize = true;
      this.rbAppearanceMarkerTypeTriangle.Location = new System.Drawing.Point(162, 128);
      this.rbAppearanceMarkerTypeTriangle.Name = "rbAppearanceMarkerTypeTriangle";
      this.rbAppearanceMarkerTypeTriangle.Size = new System.Drawing.Size(63, 17);
      this.rbAppearanceMarkerTypeTriangle.TabIndex = 8;
      this.rbAppearanceMarkerTypeTriangle.Text = "Triangle";
      this.rbAppearanceMarkerTypeTriangle.UseVisualStyleBackColor = true;
      // 
      // rbAppearanceMarkerTypeDiamond
      // 
      this.rbAppearanceMarkerTypeDiamond.AutoSize = true;
      this.rbAppearanceMarkerTypeDiamond.Location = new System.Drawing.Point(162, 105);
      this.rbAppearanceMarkerTypeDiamond.Name = "rbAppearanceMarkerTypeDiamond";
      this.rbAppearanceMarkerTypeDiamond.Size = new System.Drawing.Size(67, 17);
      this.rbAppearanceMarkerTypeDiamond.TabIndex = 6;
      this.rbAppearanceMarkerTypeDiamond.Text = "Diamond";
      this.rbAppearanceMarkerTypeDiamond.UseVisualStyleBackColor = true;
      // 
      // rbAppearanceMarkerTypeCross
      // 
      this.rbAppearanceMarkerTypeCross.AutoSize = true;
      this.rbAppearanceMarkerTypeCross.Location = new System.Drawing.Point(162, 82);
      this.rbAppearanceMarkerTypeCross.Name = "rbAppearanceMarkerTypeCross";
      this.rbAppearanceMarkerTypeCross.Size = new System.Drawing.Size(51, 17);
      this.rbAppearanceMarkerTypeCross.TabIndex = 4;
      this.rbAppearanceMarkerTypeCross.Text = "Cross";
      this.rbAppearanceMarkerTypeCross.UseVisualStyleBackColor = true;
      // 
      // rbAppearanceMarkerTypeCircle
      // 
      this.rbAppearanceMarkerTypeCircle.AutoSize = true;
      this.rbAppearanceMarkerTypeCircle.Location = new System.Drawing.Point(37, 128);
      this.rbAppearanceMarkerTypeCircle.Name = "rbAppearanceMarkerTypeCircle";
      this.rbAppearanceMarkerTypeCircle.Size = new System.Drawing.Size(51, 17);
      this.rbAppearanceMarkerTypeCircle.TabIndex = 7;
      this.rbAppearanceMarkerTypeCircle.Text = "Circle";
      this.rbAppearanceMarkerTypeCircle.UseVisualStyleBackColor = true;
      // 
      // rbAppearanceMarkerTypeSquare
      // 
      this.rbAppearanceMarkerTypeSquare.AutoSize = true;
      this.rbAppearanceMarkerTypeSquare.Location = new System.Drawing.Point(37, 105);
      this.rbAppearanceMarkerTypeSquare.Name = "rbAppearanceMarkerTypeSquare";
      this.rbAppearanceMarkerTypeSquare.Size = new System.Drawing.Size(59, 17);
      this.rbAppearanceMarkerTypeSquare.TabIndex = 5;
      this.rbAppearanceMarkerTypeSquare.Text = "Square";
      this.rbAppearanceMarkerTypeSquare.UseVisualStyleBackColor = true;
      // 
      // rbAppearanceMarkerTypeAuto
      // 
      this.rbAppearanceMarkerTypeAuto.AutoSize = true;
      this.rbAppearanceMarkerTypeAuto.Checked = true;
      this.rbAppearanceMarkerTypeAuto.Location = new System.Drawing.Point(37, 82);
      this.rbAppearanceMarkerTypeAuto.Name = "rbAppearanceMarkerTypeAuto";
      this.rbAppearanceMarkerTypeAuto.Size = new System.Drawing.Size(47, 17);
      this.rbAppearanceMarkerTypeAuto.TabIndex = 3;
      this.rbAppearanceMarkerTypeAuto.TabStop = true;
      this.rbAppearanceMarkerTypeAuto.Text = "Auto";
      this.rbAppearanceMarkerTypeAuto.UseVisualStyleBackColor = true;
      // 
      // lblAppearanceMarkerType
      // 
      this.lblAppearanceMarkerType.AutoSize = true;
      this.lblAppearanceMarkerType.Location = new System.Drawing.Point(14, 61);
      this.lblAppearanceMarkerType.Name = "lblAppearanceMarkerType";
      this.lblAppearanceMarkerType.Size = new System.Drawing.Size(66, 13);
      this.lblAppearanceMarkerType.TabIndex = 2;
      this.lblAppearanceMarkerType.Text = "Marker type:";
      // 
      // cbAppearanceMarkerSize
      // 
      this.cbAppearanceMarkerSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAppearanceMarkerSize.FormattingEnabled = true;
      this.cbAppearanceMarkerSize.Location = new System.Drawing.Point(14, 33);
      this.cbAppearanceMarkerSize.Name = "cbAppearanceMarkerSize";
      this.cbAppearanceMarkerSize.Size = new System.Drawing.Size(121, 21);
      this.cbAppearanceMarkerSize.TabIndex = 1;
      // 
      // lblMarkerSize
      // 
      this.lblMarkerSize.AutoSize = true;
      this.lblMarkerSize.Location = new System.Drawing.Point(11, 16);
      this.lblMarkerSize.Name = "lblMarkerSize";
      this.lblMarkerSize.Size = new System.Drawing.Size(64, 13);
      this.lblMarkerSize.TabIndex = 0;
      this.lblMarkerSize.Text = "Marker size:";
      // 
      // cbAppearanceShowMarkers
      // 
      this.cbAppearanceShowMarkers.AutoSize = true;
      this.cbAppearanceShowMarkers.Location = new System.Drawing.Point(10, 10);
      this.cbAppearanceShowMarkers.Name = "cbAppearanceShowMarkers";
      this.cbAppearanceShowMarkers.Size = new System.Drawing.Size(91, 17);
      this.cbAppearanceShowMarkers.TabIndex = 0;
      this.cbAppearanceShowMarkers.Text = "ShowMarkers";
      this.cbAppearanceShowMarkers.UseVisualStyleBackColor = true;
      this.cbAppearanceShowMarkers.CheckedChanged += new System.EventHandler(this.cbAppearanceShowMarkers_CheckedChanged);
      // 
      // tpPointLabels
      // 
      this.tpPointLabels.BackColor = System.Drawing.SystemColors.Control;
      this.tpPointLabels.Controls.Add(this.gbPointLabels);
      this.tpPointLabels.Controls.Add(this.cbPointLabelsShowPointLabels);
      this.tpPointLabels.Location = new System.Drawing.Point(4, 22);
      this.tpPointLabels.Name = "tpPointLabels";
      this.tpPointLabels.Padding = new System.Windows.Forms.Padding(3);
      this.tpPointLabels.Size = new System.Drawing.Size(359, 282);
      this.tpPointLabels.TabIndex = 2;
      this.tpPointLabels.Text = "Point Labels";
      // 
      // gbPointLabels
      // 
      this.gbPointLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.gbPointLabels.Controls.Add(this.btnPointLabelsLabelStyle);
      this.gbPointLabels.Controls.Add(this.gbPointLabelsManualPosition);
      this.gbPointLabels.Controls.Add(this.cbPointLabelsAutoPosition);
      this.gbPointLabels.Controls.Add(this.btnPointLabelsDataLabel);
      this.gbPointLabels.Controls.Add(this.cbPointLabelsDataLabel);
      this.gbPointLabels.Controls.Add(this.lblPointLabelsDataLabel);
      this.gbPointLabels.Enabled = false;
      this.gbPointLabels.Location = new System.Drawing.Point(10, 27);
      this.gbPointLabels.Name = "gbPointLabels";
      this.gbPointLabels.Size = new System.Drawing.Size(337, 242);
      this.gbPointLabels.TabIndex = 1;
      this.gbPointLabels.TabStop = false;
      // 
      // btnPointLabelsLabelStyle
      // 
      this.btnPointLabelsLabelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnPointLabelsLabelStyle.Location = new System.Drawing.Point(303, 37);
      this.btnPointLabelsLabelStyle.Name = "btnPointLabelsLabelStyle";
      this.btnPointLabelsLabelStyle.Size = new System.Drawing.Size(28, 23);
      this.btnPointLabelsLabelStyle.TabIndex = 3;
      this.btnPointLabelsLabelStyle.UseVisualStyleBackColor = true;
      this.btnPointLabelsLabelStyle.Click += new System.EventHandler(this.btnPointLabelsLabelStyle_Click);
      // 
      // gbPointLabelsManualPosition
      // 
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition9);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition8);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition7);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition6);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition5);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition4);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition3);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition2);
      this.gbPointLabelsManualPosition.Controls.Add(this.rbPointLabelsPosition1);
      this.gbPointLabelsManualPosition.Controls.Add(this.lblPointLabelsPositionAngelValue);
      this.gbPointLabelsManualPosition.Controls.Add(this.lblPointLabelsPositionAngel);
      this.gbPointLabelsManualPosition.Controls.Add(this.tbPointLabelsPositionAngel);
      this.gbPointLabelsManualPosition.Enabled = false;
      this.gbPointLabelsManualPosition.Location = new System.Drawing.Point(13, 82);
      this.gbPointLabelsManualPosition.Name = "gbPointLabelsManualPosition";
      this.gbPointLabelsManualPosition.Size = new System.Drawing.Size(312, 98);
      this.gbPointLabelsManualPosition.TabIndex = 5;
      this.gbPointLabelsManualPosition.TabStop = false;
      // 
      // rbPointLabelsPosition9
      // 
      this.rbPointLabelsPosition9.AutoSize = true;
      this.rbPointLabelsPosition9.Location = new System.Drawing.Point(280, 62);
      this.rbPointLabelsPosition9.Name = "rbPointLabelsPosition9";
      this.rbPointLabelsPosition9.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition9.TabIndex = 11;
      this.rbPointLabelsPosition9.TabStop = true;
      this.rbPointLabelsPosition9.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition8
      // 
      this.rbPointLabelsPosition8.AutoSize = true;
      this.rbPointLabelsPosition8.Location = new System.Drawing.Point(261, 62);
      this.rbPointLabelsPosition8.Name = "rbPointLabelsPosition8";
      this.rbPointLabelsPosition8.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition8.TabIndex = 10;
      this.rbPointLabelsPosition8.TabStop = true;
      this.rbPointLabelsPosition8.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition7
      // 
      this.rbPointLabelsPosition7.AutoSize = true;
      this.rbPointLabelsPosition7.Location = new System.Drawing.Point(241, 62);
      this.rbPointLabelsPosition7.Name = "rbPointLabelsPosition7";
      this.rbPointLabelsPosition7.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition7.TabIndex = 9;
      this.rbPointLabelsPosition7.TabStop = true;
      this.rbPointLabelsPosition7.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition6
      // 
      this.rbPointLabelsPosition6.AutoSize = true;
      this.rbPointLabelsPosition6.Location = new System.Drawing.Point(280, 41);
      this.rbPointLabelsPosition6.Name = "rbPointLabelsPosition6";
      this.rbPointLabelsPosition6.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition6.TabIndex = 8;
      this.rbPointLabelsPosition6.TabStop = true;
      this.rbPointLabelsPosition6.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition5
      // 
      this.rbPointLabelsPosition5.AutoSize = true;
      this.rbPointLabelsPosition5.Location = new System.Drawing.Point(261, 41);
      this.rbPointLabelsPosition5.Name = "rbPointLabelsPosition5";
      this.rbPointLabelsPosition5.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition5.TabIndex = 7;
      this.rbPointLabelsPosition5.TabStop = true;
      this.rbPointLabelsPosition5.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition4
      // 
      this.rbPointLabelsPosition4.AutoSize = true;
      this.rbPointLabelsPosition4.Location = new System.Drawing.Point(241, 41);
      this.rbPointLabelsPosition4.Name = "rbPointLabelsPosition4";
      this.rbPointLabelsPosition4.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition4.TabIndex = 6;
      this.rbPointLabelsPosition4.TabStop = true;
      this.rbPointLabelsPosition4.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition3
      // 
      this.rbPointLabelsPosition3.AutoSize = true;
      this.rbPointLabelsPosition3.Location = new System.Drawing.Point(280, 20);
      this.rbPointLabelsPosition3.Name = "rbPointLabelsPosition3";
      this.rbPointLabelsPosition3.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition3.TabIndex = 5;
      this.rbPointLabelsPosition3.TabStop = true;
      this.rbPointLabelsPosition3.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition2
      // 
      this.rbPointLabelsPosition2.AutoSize = true;
      this.rbPointLabelsPosition2.Checked = true;
      this.rbPointLabelsPosition2.Location = new System.Drawing.Point(261, 20);
      this.rbPointLabelsPosition2.Name = "rbPointLabelsPosition2";
      this.rbPointLabelsPosition2.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition2.TabIndex = 4;
      this.rbPointLabelsPosition2.TabStop = true;
      this.rbPointLabelsPosition2.UseVisualStyleBackColor = true;
      // 
      // rbPointLabelsPosition1
      // 
      this.rbPointLabelsPosition1.AutoSize = true;
      this.rbPointLabelsPosition1.Location = new System.Drawing.Point(241, 20);
      this.rbPointLabelsPosition1.Name = "rbPointLabelsPosition1";
      this.rbPointLabelsPosition1.Size = new System.Drawing.Size(14, 13);
      this.rbPointLabelsPosition1.TabIndex = 3;
      this.rbPointLabelsPosition1.TabStop = true;
      this.rbPointLabelsPosition1.UseVisualStyleBackColor = true;
      // 
      // lblPointLabelsPositionAngelValue
      // 
      this.lblPointLabelsPositionAngelValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblPointLabelsPositionAngelValue.Location = new System.Drawing.Point(171, 36);
      this.lblPointLabelsPositionAngelValue.Name = "lblPointLabelsPositionAngelValue";
      this.lblPointLabelsPositionAngelValue.Size = new System.Drawing.Size(41, 31);
      this.lblPointLabelsPositionAngelValue.TabIndex = 2;
      this.lblPointLabelsPositionAngelValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblPointLabelsPositionAngel
      // 
      this.lblPointLabelsPositionAngel.AutoSize = true;
      this.lblPointLabelsPositionAngel.Location = new System.Drawing.Point(7, 20);
      this.lblPointLabelsPositionAngel.Name = "lblPointLabelsPositionAngel";
      this.lblPointLabelsPositionAngel.Size = new System.Drawing.Size(76, 13);
      this.lblPointLabelsPositionAngel.TabIndex = 0;
      this.lblPointLabelsPositionAngel.Text = "Position angel:";
      // 
      // tbPointLabelsPositionAngel
      // 
      this.tbPointLabelsPositionAngel.LargeChange = 10;
      this.tbPointLabelsPositionAngel.Location = new System.Drawing.Point(6, 36);
      this.tbPointLabelsPositionAngel.Maximum = 90;
      this.tbPointLabelsPositionAngel.Minimum = -90;
      this.tbPointLabelsPositionAngel.Name = "tbPointLabelsPositionAngel";
      this.tbPointLabelsPositionAngel.Size = new System.Drawing.Size(159, 45);
      this.tbPointLabelsPositionAngel.SmallChange = 5;
      this.tbPointLabelsPositionAngel.TabIndex = 1;
      this.tbPointLabelsPositionAngel.TickFrequency = 10;
      this.tbPointLabelsPositionAngel.ValueChanged += new System.EventHandler(this.tbPointLabelsPositionAngel_ValueChanged);
      // 
      // cbPointLabelsAutoPosition
      // 
      this.cbPointLabelsAutoPosition.AutoSize = true;
      this.cbPointLabelsAutoPosition.Checked = true;
      this.cbPointLabelsAutoPosition.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbPointLabelsAutoPosition.Location = new System.Drawing.Point(13, 64);
      this.cbPointLabelsAutoPosition.Name = "cbPointLabelsAutoPosition";
      this.cbPointLabelsAutoPosition.Size = new System.Drawing.Size(87, 17);
      this.cbPointLabelsAutoPosition.TabIndex = 4;
      this.cbPointLabelsAutoPosition.Text = "Auto position";
      this.cbPointLabelsAutoPosition.UseVisualStyleBackColor = true;
      this.cbPointLabelsAutoPosition.CheckedChanged += new System.EventHandler(this.cbPointLabelsAutoPosition_CheckedChanged);
      // 
      // btnPointLabelsDataLabel
      // 
      this.btnPointLabelsDataLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnPointLabelsDataLabel.Location = new System.Drawing.Point(269, 37);
      this.btnPointLabelsDataLabel.Name = "btnPointLabelsDataLabel";
      this.btnPointLabelsDataLabel.Size = new System.Drawing.Size(28, 22);
      this.btnPointLabelsDataLabel.TabIndex = 2;
      this.btnPointLabelsDataLabel.UseVisualStyleBackColor = true;
      this.btnPointLabelsDataLabel.Click += new System.EventHandler(this.btnPointLabelsDataLabel_Click);
      // 
      // cbPointLabelsDataLabel
      // 
      this.cbPointLabelsDataLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbPointLabelsDataLabel.FormattingEnabled = true;
      this.cbPointLabelsDataLabel.Location = new System.Drawing.Point(13, 37);
      this.cbPointLabelsDataLabel.Name = "cbPointLabelsDataLabel";
      this.cbPointLabelsDataLabel.Size = new System.Drawing.Size(250, 21);
      this.cbPointLabelsDataLabel.TabIndex = 1;
      // 
      // lblPointLabelsDataLabel
      // 
      this.lblPointLabelsDataLabel.AutoSize = true;
      this.lblPointLabelsDataLabel.Location = new System.Drawing.Point(10, 21);
      this.lblPointLabelsDataLabel.Name = "lblPointLabelsDataLabel";
      this.lblPointLabelsDataLabel.Size = new System.Drawing.Size(58, 13);
      this.lblPointLabelsDataLabel.TabIndex = 0;
      this.lblPointLabelsDataLabel.Text = "Data label:";
      // 
      // cbPointLabelsShowPointLabels
      // 
      this.cbPointLabelsShowPointLabels.AutoSize = true;
      this.cbPointLabelsShowPointLabels.Location = new System.Drawing.Point(10, 10);
      this.cbPointLabelsShowPointLabels.Name = "cbPointLabelsShowPointLabels";
      this.cbPointLabelsShowPointLabels.Size = new System.Drawing.Size(109, 17);
      this.cbPointLabelsShowPointLabels.TabIndex = 0;
      this.cbPointLabelsShowPointLabels.Text = "Show point labels";
      this.cbPointLabelsShowPointLabels.UseVisualStyleBackColor = true;
      this.cbPointLabelsShowPointLabels.CheckedChanged += new System.EventHandler(this.cbPointLabelsShowPointLabels_CheckedChanged);
      // 
      // tpAction
      // 
      this.tpAction.BackColor = System.Drawing.SystemColors.Control;
      this.tpAction.Controls.Add(this.btnActionJumpToBookmark);
      this.tpAction.Controls.Add(this.cbActionJumpToBookmark);
      this.tpAction.Controls.Add(this.rbActionHyperlinkActionBookmark);
      this.tpAction.Controls.Add(this.rbActionHyperlinkActionNone);
      this.tpAction.Controls.Add(this.lblActionHyperlinkAction);
      this.tpAction.Location = new System.Drawing.Point(4, 22);
      this.tpAction.Name = "tpAction";
      this.tpAction.Padding = new System.Windows.Forms.Padding(3);
      this.tpAction.Size = new System.Drawing.Size(359, 282);
      this.tpAction.TabIndex = 3;
      this.tpAction.Text = "Action";
      // 
      // btnActionJumpToBookmark
      // 
      this.btnActionJumpToBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnActionJumpToBookmark.Enabled = false;
      this.btnActionJumpToBookmark.Location = new System.Drawing.Point(315, 83);
      this.btnActionJumpToBookmark.Name = "btnActionJumpToBookmark";
      this.btnActionJumpToBookmark.Size = new System.Drawing.Size(28, 22);
      this.btnActionJumpToBookmark.TabIndex = 4;
      this.btnActionJumpToBookmark.UseVisualStyleBackColor = true;
      this.btnActionJumpToBookmark.Click += new System.EventHandler(this.btnActionJumpToBookmark_Click);
      // 
      // cbActionJumpToBookmark
      // 
      this.cbActionJumpToBookmark.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.cbActionJumpToBookmark.Enabled = false;
      this.cbActionJumpToBookmark.FormattingEnabled = true;
      this.cbActionJumpToBookmark.Location = new System.Drawing.Point(45, 83);
      this.cbActionJumpToBookmark.Name = "cbActionJumpToBookmark";
      this.cbActionJumpToBookmark.Size = new System.Drawing.Size(264, 21);
      this.cbActionJumpToBookmark.TabIndex = 3;
      // 
      // rbActionHyperlinkActionBookmark
      // 
      this.rbActionHyperlinkActionBookmark.AutoSize = true;
      this.rbActionHyperlinkActionBookmark.Location = new System.Drawing.Point(27, 59);
      this.rbActionHyperlinkActionBookmark.Name = "rbActionHyperlinkActionBookmark";
      this.rbActionHyperlinkActionBookmark.Size = new System.Drawing.Size(115, 17);
      this.rbActionHyperlinkActionBookmark.TabIndex = 2;
      this.rbActionHyperlinkActionBookmark.Text = "Jump to bookmark:";
      this.rbActionHyperlinkActionBookmark.UseVisualStyleBackColor = true;
      this.rbActionHyperlinkActionBookmark.CheckedChanged += new System.EventHandler(this.rbActionHyperlinkActionBookmark_CheckedChanged);
      // 
      // rbActionHyperlinkActionNone
      // 
      this.rbActionHyperlinkActionNone.AutoSize = true;
      this.rbActionHyperlinkActionNone.Checked = true;
      this.rbActionHyperlinkActionNone.Location = new System.Drawing.Point(27, 35);
      this.rbActionHyperlinkActionNone.Name = "rbActionHyperlinkActionNone";
      this.rbActionHyperlinkActionNone.Size = new System.Drawing.Size(51, 17);
      this.rbActionHyperlinkActionNone.TabIndex = 1;
      this.rbActionHyperlinkActionNone.TabStop = true;
      this.rbActionHyperlinkActionNone.Text = "None";
      this.rbActionHyperlinkActionNone.UseVisualStyleBackColor = true;
      // 
      // lblActionHyperlinkAction
      // 
      this.lblActionHyperlinkAction.AutoSize = true;
      this.lblActionHyperlinkAction.Location = new System.Drawing.Point(10, 9);
      this.lblActionHyperlinkAction.Name = "lblActionHyperlinkAction";
      this.lblActionHyperlinkAction.Size = new System.Drawing.Size(86, 13);
      this.lblActionHyperlinkAction.TabIndex = 0;
      this.lblActionHyperlinkAction.Text = "Hyperlink action:";
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(215, 322);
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
      this.btnCancel.Location = new System.Drawing.Point(296, 322);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // ChartValueProperties
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(382, 353);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.tabControl);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(390, 387);
      this.Name = "ChartValueProperties";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "ChartValueProperties";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartValueProperties_FormClosing);
      this.tabControl.ResumeLayout(false);
      this.tpValues.ResumeLayout(false);
      this.tpValues.PerformLayout();
      this.tpAppearance.ResumeLayout(false);
      this.tpAppearance.PerformLayout();
      this.gbAppearanceShowMarkers.ResumeLayout(false);
      this.gbAppearanceShowMarkers.PerformLayout();
      this.tpPointLabels.ResumeLayout(false);
      this.tpPointLabels.PerformLayout();
      this.gbPointLabels.ResumeLayout(false);
      this.gbPointLabels.PerformLayout();
      this.gbPointLabelsManualPosition.ResumeLayout(false);
      this.gbPointLabelsManualPosition.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tbPointLabelsPositionAngel)).EndInit();
      this.tpAction.ResumeLayout(false);
      this.tpAction.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tpValues;
    private System.Windows.Forms.TabPage tpAppearance;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label lblValuesSeriesLabel;
    private System.Windows.Forms.TextBox tbValuesSeriesLabel;
    private System.Windows.Forms.Button btnValuesSeriesLabel;
    private System.Windows.Forms.Button btnValuesValue1;
    private System.Windows.Forms.ComboBox cbValuesValue1;
    private System.Windows.Forms.Label lblValuesValue1;
    private System.Windows.Forms.Button btnValuesValue4;
    private System.Windows.Forms.ComboBox cbValuesValue4;
    private System.Windows.Forms.Label lblValuesValue4;
    private System.Windows.Forms.Button btnValuesValue3;
    private System.Windows.Forms.ComboBox cbValuesValue3;
    private System.Windows.Forms.Label lblValuesValue3;
    private System.Windows.Forms.Button btnValuesValue2;
    private System.Windows.Forms.ComboBox cbValuesValue2;
    private System.Windows.Forms.Label lblValuesValue2;
    private System.Windows.Forms.GroupBox gbAppearanceShowMarkers;
    private System.Windows.Forms.Label lblMarkerSize;
    private System.Windows.Forms.CheckBox cbAppearanceShowMarkers;
    private System.Windows.Forms.RadioButton rbAppearanceMarkerTypeTriangle;
    private System.Windows.Forms.RadioButton rbAppearanceMarkerTypeDiamond;
    private System.Windows.Forms.RadioButton rbAppearanceMarkerTypeCross;
    private System.Windows.Forms.RadioButton rbAppearanceMarkerTypeCircle;
    private System.Windows.Forms.RadioButton rbAppearanceMarkerTypeSquare;
    private System.Windows.Forms.RadioButton rbAppearanceMarkerTypeAuto;
    private System.Windows.Forms.Label lblAppearanceMarkerType;
    private System.Windows.Forms.ComboBox cbAppearanceMarkerSize;
    private System.Windows.Forms.Button btnAppearanceSeriesStyle;
    private System.Windows.Forms.CheckBox cbAppearancePlotDataAsLine;
    private System.Windows.Forms.TabPage tpPointLabels;
    private System.Windows.Forms.CheckBox cbPointLabelsShowPointLabels;
    private System.Windows.Forms.GroupBox gbPointLabels;
    private System.Windows.Forms.Button btnPointLabelsDataLabel;
    private System.Windows.Forms.ComboBox cbPointLabelsDataLabel;
    private System.Windows.Forms.Label lblPointLabelsDataLabel;
    private System.Windows.Forms.GroupBox gbPointLabelsManualPosition;
    private System.Windows.Forms.CheckBox cbPointLabelsAutoPosition;
    private System.Windows.Forms.Label lblPointLabelsPositionAngel;
    private System.Windows.Forms.TrackBar tbPointLabelsPositionAngel;
    private System.Windows.Forms.Button btnPointLabelsLabelStyle;
    private System.Windows.Forms.Label lblPointLabelsPositionAngelValue;
    private System.Windows.Forms.TabPage tpAction;
    private System.Windows.Forms.Button btnActionJumpToBookmark;
    private System.Windows.Forms.ComboBox cbActionJumpToBookmark;
    private System.Windows.Forms.RadioButton rbActionHyperlinkActionBookmark;
    private System.Windows.Forms.RadioButton rbActionHyperlinkActionNone;
    private System.Windows.Forms.Label lblActionHyperlinkAction;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition1;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition9;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition8;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition7;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition6;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition5;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition4;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition3;
    private System.Windows.Forms.RadioButton rbPointLabelsPosition2;
  }
}
