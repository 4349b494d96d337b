namespace CyraVex.Designer.RDLReport
{
    partial class StyleProperties
    {
        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpFill = new System.Windows.Forms.TabPage();
            this.btnFillEndColorExpression = new System.Windows.Forms.Button();
            this.btnFillColorExpression = new System.Windows.Forms.Button();
            this.cbFillEndColorName = new System.Windows.Forms.ComboBox();
            this.cbFillColorName = new System.Windows.Forms.ComboBox();
            this.btnFillEndColor = new System.Windows.Forms.Button();
            this.lblFillEndColorColor = new System.Windows.Forms.Label();
            this.lblFillEndColor = new System.Windows.Forms.Label();
            this.cbFillGradient = new System.Windows.Forms.ComboBox();
            this.lblFillGradient = new System.Windows.Forms.Label();
            this.btnFillColor = new System.Windows.Forms.Button();
            this.lblFillColorColor = new System.Windows.Forms.Label();
            this.lblFillColor = new System.Windows.Forms.Label();
            this.tpFont = new System.Windows.Forms.TabPage();
            this.btnHorizontalAlignExpression = new System.Windows.Forms.Button();
            this.btnFontDecorationExpression = new System.Windows.Forms.Button();
            this.btnFontStyleExpression = new System.Windows.Forms.Button();
            this.btnWeightExpression = new System.Windows.Forms.Button();
            this.btnLanguageExpression = new System.Windows.Forms.Button();
            this.btnFontFamilyExpression = new System.Windows.Forms.Button();
            this.btnFormatCodeExpression = new System.Windows.Forms.Button();
            this.btnSizeExpression = new System.Windows.Forms.Button();
            this.cbFormatFormatCode = new System.Windows.Forms.ComboBox();
            this.btnFormatFormatCode = new System.Windows.Forms.Button();
            this.lblFormatFormatCode = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cbVerticalAlaign = new System.Windows.Forms.ComboBox();
            this.lblVerticalAlaign = new System.Windows.Forms.Label();
            this.cbHorizontalAlign = new System.Windows.Forms.ComboBox();
            this.lblHorizontalAlign = new System.Windows.Forms.Label();
            this.btnFontColorExpression = new System.Windows.Forms.Button();
            this.cbFontColorName = new System.Windows.Forms.ComboBox();
            this.cbFontDecoration = new System.Windows.Forms.ComboBox();
            this.lblFontDecoration = new System.Windows.Forms.Label();
            this.btnFontColor = new System.Windows.Forms.Button();
            this.lblFontColorColor = new System.Windows.Forms.Label();
            this.lblFontColor = new System.Windows.Forms.Label();
            this.cbFontWeight = new System.Windows.Forms.ComboBox();
            this.lblFontWeight = new System.Windows.Forms.Label();
            this.cbFontStyle = new System.Windows.Forms.ComboBox();
            this.lblFontStyle = new System.Windows.Forms.Label();
            this.cbFontSize = new System.Windows.Forms.ComboBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.cbFontFamily = new System.Windows.Forms.ComboBox();
            this.lblFontFamily = new System.Windows.Forms.Label();
            this.tpBorderAndLine = new System.Windows.Forms.TabPage();
            this.pBorderDetails = new System.Windows.Forms.Panel();
            this.btnBorderNone = new System.Windows.Forms.Button();
            this.btnBorderAll = new System.Windows.Forms.Button();
            this.lblBorderColorTop = new System.Windows.Forms.Label();
            this.btnBorderLeftRight = new System.Windows.Forms.Button();
            this.lblBorderStyleTop = new System.Windows.Forms.Label();
            this.btnBorderTopBottom = new System.Windows.Forms.Button();
            this.cbBorderStyleTop = new System.Windows.Forms.ComboBox();
            this.btnBorderLeft = new System.Windows.Forms.Button();
            this.cbBorderWidthTop = new System.Windows.Forms.ComboBox();
            this.btnBorderBottom = new System.Windows.Forms.Button();
            this.lblBorderStyleRight = new System.Windows.Forms.Label();
            this.btnBorderRight = new System.Windows.Forms.Button();
            this.cbBorderStyleRight = new System.Windows.Forms.ComboBox();
            this.btnBorderTop = new System.Windows.Forms.Button();
            this.cbBorderWidthRight = new System.Windows.Forms.ComboBox();
            this.lblBorderStyleLeft = new System.Windows.Forms.Label();
            this.btnBorderColorExpressionLeft = new System.Windows.Forms.Button();
            this.cbBorderStyleBottom = new System.Windows.Forms.ComboBox();
            this.cbBorderColorNameLeft = new System.Windows.Forms.ComboBox();
            this.cbBorderWidthBottom = new System.Windows.Forms.ComboBox();
            this.btnBorderColorLeft = new System.Windows.Forms.Button();
            this.lblBorderStyleBottom = new System.Windows.Forms.Label();
            this.lblBorderColorColorLeft = new System.Windows.Forms.Label();
            this.cbBorderStyleLeft = new System.Windows.Forms.ComboBox();
            this.lblBorderColorBottom = new System.Windows.Forms.Label();
            this.cbBorderWidthLeft = new System.Windows.Forms.ComboBox();
            this.btnBorderColorExpressionBottom = new System.Windows.Forms.Button();
            this.lblBorderWidthTop = new System.Windows.Forms.Label();
            this.cbBorderColorNameBottom = new System.Windows.Forms.ComboBox();
            this.lblBorderWidthRight = new System.Windows.Forms.Label();
            this.btnBorderColorBottom = new System.Windows.Forms.Button();
            this.lblBorderWidthBottom = new System.Windows.Forms.Label();
            this.lblBorderColorColorBottom = new System.Windows.Forms.Label();
            this.lblBorderWidthLeft = new System.Windows.Forms.Label();
            this.lblBorderColorLeft = new System.Windows.Forms.Label();
            this.lblBorderColorColorTop = new System.Windows.Forms.Label();
            this.btnBorderColorExpressionRight = new System.Windows.Forms.Button();
            this.btnBorderColorTop = new System.Windows.Forms.Button();
            this.cbBorderColorNameRight = new System.Windows.Forms.ComboBox();
            this.cbBorderColorNameTop = new System.Windows.Forms.ComboBox();
            this.btnBorderColorRight = new System.Windows.Forms.Button();
            this.btnBorderColorExpressionTop = new System.Windows.Forms.Button();
            this.lblBorderColorColorRight = new System.Windows.Forms.Label();
            this.lblBorderColorRight = new System.Windows.Forms.Label();
            this.lblBorderColorDefault = new System.Windows.Forms.Label();
            this.btnBorderColorExpressionDefault = new System.Windows.Forms.Button();
            this.cbBorderColorNameDefault = new System.Windows.Forms.ComboBox();
            this.btnBorderColorDefault = new System.Windows.Forms.Button();
            this.lblBorderAndLineColorColor = new System.Windows.Forms.Label();
            this.cbBorderAndLineWidth = new System.Windows.Forms.ComboBox();
            this.lblBorderWidthDefault = new System.Windows.Forms.Label();
            this.cbBorderStyleDefault = new System.Windows.Forms.ComboBox();
            this.lblBorderStyleDefault = new System.Windows.Forms.Label();
            this.tpPadding = new System.Windows.Forms.TabPage();
            this.cmdBottomMarginFx = new System.Windows.Forms.Button();
            this.cmdRightMarginFx = new System.Windows.Forms.Button();
            this.cmdTopMarginFx = new System.Windows.Forms.Button();
            this.cmdLeftMarginFx = new System.Windows.Forms.Button();
            this.cbPaddingLeft = new System.Windows.Forms.ComboBox();
            this.lblPaddingLeft = new System.Windows.Forms.Label();
            this.cbPaddingBottom = new System.Windows.Forms.ComboBox();
            this.lblPaddingBottom = new System.Windows.Forms.Label();
            this.cbPaddingRight = new System.Windows.Forms.ComboBox();
            this.lblPaddingRight = new System.Windows.Forms.Label();
            this.cbPaddingTop = new System.Windows.Forms.ComboBox();
            this.lblPaddingTop = new System.Windows.Forms.Label();
            this.tpImage = new System.Windows.Forms.TabPage();
            this.lblImageSource = new System.Windows.Forms.Label();
            this.btnDatabaseImage = new System.Windows.Forms.Button();
            this.cbImageBackgroundRepeat = new System.Windows.Forms.ComboBox();
            this.btnDatabaseImageExpression = new System.Windows.Forms.Button();
            this.lbBackgroundRepeat = new System.Windows.Forms.Label();
            this.cbDatabaseImage = new System.Windows.Forms.ComboBox();
            this.rbImageSourceDatabase = new System.Windows.Forms.RadioButton();
            this.rbImageSourceEmbeded = new System.Windows.Forms.RadioButton();
            this.btnEmbededImageExpression = new System.Windows.Forms.Button();
            this.cbEmbededImage = new System.Windows.Forms.ComboBox();
            this.btnExternalImageExpression = new System.Windows.Forms.Button();
            this.rbImageSourceExternal = new System.Windows.Forms.RadioButton();
            this.btnEmbededImage = new System.Windows.Forms.Button();
            this.cbExternalImage = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPastStyle = new System.Windows.Forms.Button();
            this.btnCopyStyle = new System.Windows.Forms.Button();
            this.btnEditStyleList = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tpFill.SuspendLayout();
            this.tpFont.SuspendLayout();
            this.tpBorderAndLine.SuspendLayout();
            this.pBorderDetails.SuspendLayout();
            this.tpPadding.SuspendLayout();
            this.tpImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tpFill);
            this.tabControl.Controls.Add(this.tpFont);
            this.tabControl.Controls.Add(this.tpBorderAndLine);
            this.tabControl.Controls.Add(this.tpPadding);
            this.tabControl.Controls.Add(this.tpImage);
            this.tabControl.Location = new System.Drawing.Point(5, 11);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(530, 408);
            this.tabControl.TabIndex = 0;
            // 
            // tpFill
            // 
            this.tpFill.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpFill.Controls.Add(this.btnFillEndColorExpression);
            this.tpFill.Controls.Add(this.btnFillColorExpression);
            this.tpFill.Controls.Add(this.cbFillEndColorName);
            this.tpFill.Controls.Add(this.cbFillColorName);
            this.tpFill.Controls.Add(this.btnFillEndColor);
            this.tpFill.Controls.Add(this.lblFillEndColorColor);
            this.tpFill.Controls.Add(this.lblFillEndColor);
            this.tpFill.Controls.Add(this.cbFillGradient);
            this.tpFill.Controls.Add(this.lblFillGradient);
            this.tpFill.Controls.Add(this.btnFillColor);
            this.tpFill.Controls.Add(this.lblFillColorColor);
            this.tpFill.Controls.Add(this.lblFillColor);
            this.tpFill.Location = new System.Drawing.Point(4, 22);
            this.tpFill.Name = "tpFill";
            this.tpFill.Padding = new System.Windows.Forms.Padding(3);
            this.tpFill.Size = new System.Drawing.Size(522, 382);
            this.tpFill.TabIndex = 2;
            this.tpFill.Text = "Fill";
            // 
            // btnFillEndColorExpression
            // 
            this.btnFillEndColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFillEndColorExpression.Location = new System.Drawing.Point(336, 72);
            this.btnFillEndColorExpression.Name = "btnFillEndColorExpression";
            this.btnFillEndColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnFillEndColorExpression.TabIndex = 10;
            this.btnFillEndColorExpression.UseVisualStyleBackColor = true;
            this.btnFillEndColorExpression.Click += new System.EventHandler(this.btnFillEndColorExpression_Click);
            // 
            // btnFillColorExpression
            // 
            this.btnFillColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFillColorExpression.Location = new System.Drawing.Point(336, 18);
            this.btnFillColorExpression.Name = "btnFillColorExpression";
            this.btnFillColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnFillColorExpression.TabIndex = 3;
            this.btnFillColorExpression.UseVisualStyleBackColor = true;
            this.btnFillColorExpression.Click += new System.EventHandler(this.btnFillColorExpression_Click);
            // 
            // cbFillEndColorName
            // 
            this.cbFillEndColorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFillEndColorName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFillEndColorName.FormattingEnabled = true;
            this.cbFillEndColorName.Location = new System.Drawing.Point(131, 72);
            this.cbFillEndColorName.Name = "cbFillEndColorName";
            this.cbFillEndColorName.Size = new System.Drawing.Size(183, 21);
            this.cbFillEndColorName.TabIndex = 9;
            this.cbFillEndColorName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbFillEndColorName.TextChanged += new System.EventHandler(this.cbFillEndColorName_TextChanged);
            // 
            // cbFillColorName
            // 
            this.cbFillColorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFillColorName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFillColorName.FormattingEnabled = true;
            this.cbFillColorName.Location = new System.Drawing.Point(131, 18);
            this.cbFillColorName.Name = "cbFillColorName";
            this.cbFillColorName.Size = new System.Drawing.Size(183, 21);
            this.cbFillColorName.TabIndex = 2;
            this.cbFillColorName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbFillColorName.TextChanged += new System.EventHandler(this.cbFillColorName_TextChanged);
            // 
            // btnFillEndColor
            // 
            this.btnFillEndColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFillEndColor.Location = new System.Drawing.Point(370, 72);
            this.btnFillEndColor.Name = "btnFillEndColor";
            this.btnFillEndColor.Size = new System.Drawing.Size(28, 23);
            this.btnFillEndColor.TabIndex = 11;
            this.btnFillEndColor.UseVisualStyleBackColor = true;
            this.btnFillEndColor.Click += new System.EventHandler(this.btnFillEndColor_Click);
            // 
            // lblFillEndColorColor
            // 
            this.lblFillEndColorColor.BackColor = System.Drawing.Color.White;
            this.lblFillEndColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFillEndColorColor.Location = new System.Drawing.Point(104, 72);
            this.lblFillEndColorColor.Name = "lblFillEndColorColor";
            this.lblFillEndColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblFillEndColorColor.TabIndex = 8;
            // 
            // lblFillEndColor
            // 
            this.lblFillEndColor.AutoSize = true;
            this.lblFillEndColor.Location = new System.Drawing.Point(10, 75);
            this.lblFillEndColor.Name = "lblFillEndColor";
            this.lblFillEndColor.Size = new System.Drawing.Size(55, 13);
            this.lblFillEndColor.TabIndex = 7;
            this.lblFillEndColor.Text = "End color:";
            // 
            // cbFillGradient
            // 
            this.cbFillGradient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFillGradient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFillGradient.FormattingEnabled = true;
            this.cbFillGradient.Location = new System.Drawing.Point(104, 45);
            this.cbFillGradient.Name = "cbFillGradient";
            this.cbFillGradient.Size = new System.Drawing.Size(210, 21);
            this.cbFillGradient.TabIndex = 6;
            this.cbFillGradient.SelectedIndexChanged += new System.EventHandler(this.cbFillGradient_SelectedIndexChanged);
            // 
            // lblFillGradient
            // 
            this.lblFillGradient.AutoSize = true;
            this.lblFillGradient.Location = new System.Drawing.Point(10, 48);
            this.lblFillGradient.Name = "lblFillGradient";
            this.lblFillGradient.Size = new System.Drawing.Size(50, 13);
            this.lblFillGradient.TabIndex = 5;
            this.lblFillGradient.Text = "Gradient:";
            // 
            // btnFillColor
            // 
            this.btnFillColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFillColor.Location = new System.Drawing.Point(370, 18);
            this.btnFillColor.Name = "btnFillColor";
            this.btnFillColor.Size = new System.Drawing.Size(28, 23);
            this.btnFillColor.TabIndex = 4;
            this.btnFillColor.UseVisualStyleBackColor = true;
            this.btnFillColor.Click += new System.EventHandler(this.btnFillColor_Click);
            // 
            // lblFillColorColor
            // 
            this.lblFillColorColor.BackColor = System.Drawing.Color.White;
            this.lblFillColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFillColorColor.Location = new System.Drawing.Point(104, 18);
            this.lblFillColorColor.Name = "lblFillColorColor";
            this.lblFillColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblFillColorColor.TabIndex = 1;
            // 
            // lblFillColor
            // 
            this.lblFillColor.AutoSize = true;
            this.lblFillColor.Location = new System.Drawing.Point(10, 21);
            this.lblFillColor.Name = "lblFillColor";
            this.lblFillColor.Size = new System.Drawing.Size(34, 13);
            this.lblFillColor.TabIndex = 0;
            this.lblFillColor.Text = "Color:";
            // 
            // tpFont
            // 
            this.tpFont.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpFont.Controls.Add(this.btnHorizontalAlignExpression);
            this.tpFont.Controls.Add(this.btnFontDecorationExpression);
            this.tpFont.Controls.Add(this.btnFontStyleExpression);
            this.tpFont.Controls.Add(this.btnWeightExpression);
            this.tpFont.Controls.Add(this.btnLanguageExpression);
            this.tpFont.Controls.Add(this.btnFontFamilyExpression);
            this.tpFont.Controls.Add(this.btnFormatCodeExpression);
            this.tpFont.Controls.Add(this.btnSizeExpression);
            this.tpFont.Controls.Add(this.cbFormatFormatCode);
            this.tpFont.Controls.Add(this.btnFormatFormatCode);
            this.tpFont.Controls.Add(this.lblFormatFormatCode);
            this.tpFont.Controls.Add(this.cbLanguage);
            this.tpFont.Controls.Add(this.lblLanguage);
            this.tpFont.Controls.Add(this.cbVerticalAlaign);
            this.tpFont.Controls.Add(this.lblVerticalAlaign);
            this.tpFont.Controls.Add(this.cbHorizontalAlign);
            this.tpFont.Controls.Add(this.lblHorizontalAlign);
            this.tpFont.Controls.Add(this.btnFontColorExpression);
            this.tpFont.Controls.Add(this.cbFontColorName);
            this.tpFont.Controls.Add(this.cbFontDecoration);
            this.tpFont.Controls.Add(this.lblFontDecoration);
            this.tpFont.Controls.Add(this.btnFontColor);
            this.tpFont.Controls.Add(this.lblFontColorColor);
            this.tpFont.Controls.Add(this.lblFontColor);
            this.tpFont.Controls.Add(this.cbFontWeight);
            this.tpFont.Controls.Add(this.lblFontWeight);
            this.tpFont.Controls.Add(this.cbFontStyle);
            this.tpFont.Controls.Add(this.lblFontStyle);
            this.tpFont.Controls.Add(this.cbFontSize);
            this.tpFont.Controls.Add(this.lblFontSize);
            this.tpFont.Controls.Add(this.cbFontFamily);
            this.tpFont.Controls.Add(this.lblFontFamily);
            this.tpFont.Location = new System.Drawing.Point(4, 22);
            this.tpFont.Name = "tpFont";
            this.tpFont.Padding = new System.Windows.Forms.Padding(3);
            this.tpFont.Size = new System.Drawing.Size(522, 382);
            this.tpFont.TabIndex = 0;
            this.tpFont.Text = "Text";
            // 
            // btnHorizontalAlignExpression
            // 
            this.btnHorizontalAlignExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHorizontalAlignExpression.Location = new System.Drawing.Point(333, 183);
            this.btnHorizontalAlignExpression.Name = "btnHorizontalAlignExpression";
            this.btnHorizontalAlignExpression.Size = new System.Drawing.Size(28, 23);
            this.btnHorizontalAlignExpression.TabIndex = 31;
            this.btnHorizontalAlignExpression.UseVisualStyleBackColor = true;
            this.btnHorizontalAlignExpression.Visible = false;
            this.btnHorizontalAlignExpression.Click += new System.EventHandler(this.btnHorizontalAlignExpression_Click);
            // 
            // btnFontDecorationExpression
            // 
            this.btnFontDecorationExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFontDecorationExpression.Location = new System.Drawing.Point(333, 156);
            this.btnFontDecorationExpression.Name = "btnFontDecorationExpression";
            this.btnFontDecorationExpression.Size = new System.Drawing.Size(28, 23);
            this.btnFontDecorationExpression.TabIndex = 30;
            this.btnFontDecorationExpression.UseVisualStyleBackColor = true;
            this.btnFontDecorationExpression.Click += new System.EventHandler(this.btnFontDecorationExpression_Click);
            // 
            // btnFontStyleExpression
            // 
            this.btnFontStyleExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFontStyleExpression.Location = new System.Drawing.Point(333, 43);
            this.btnFontStyleExpression.Name = "btnFontStyleExpression";
            this.btnFontStyleExpression.Size = new System.Drawing.Size(28, 23);
            this.btnFontStyleExpression.TabIndex = 29;
            this.btnFontStyleExpression.UseVisualStyleBackColor = true;
            this.btnFontStyleExpression.Click += new System.EventHandler(this.btnFontStyleExpression_Click);
            // 
            // btnWeightExpression
            // 
            this.btnWeightExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWeightExpression.Location = new System.Drawing.Point(333, 97);
            this.btnWeightExpression.Name = "btnWeightExpression";
            this.btnWeightExpression.Size = new System.Drawing.Size(28, 23);
            this.btnWeightExpression.TabIndex = 10;
            this.btnWeightExpression.UseVisualStyleBackColor = true;
            this.btnWeightExpression.Click += new System.EventHandler(this.btnWeightExpression_Click);
            // 
            // btnLanguageExpression
            // 
            this.btnLanguageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLanguageExpression.Location = new System.Drawing.Point(333, 267);
            this.btnLanguageExpression.Name = "btnLanguageExpression";
            this.btnLanguageExpression.Size = new System.Drawing.Size(28, 23);
            this.btnLanguageExpression.TabIndex = 24;
            this.btnLanguageExpression.UseVisualStyleBackColor = true;
            this.btnLanguageExpression.Click += new System.EventHandler(this.btnLanguageExpression_Click);
            // 
            // btnFontFamilyExpression
            // 
            this.btnFontFamilyExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFontFamilyExpression.Location = new System.Drawing.Point(333, 16);
            this.btnFontFamilyExpression.Name = "btnFontFamilyExpression";
            this.btnFontFamilyExpression.Size = new System.Drawing.Size(28, 23);
            this.btnFontFamilyExpression.TabIndex = 2;
            this.btnFontFamilyExpression.UseVisualStyleBackColor = true;
            this.btnFontFamilyExpression.Click += new System.EventHandler(this.btnFontFamilyExpression_Click);
            // 
            // btnFormatCodeExpression
            // 
            this.btnFormatCodeExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFormatCodeExpression.Location = new System.Drawing.Point(333, 240);
            this.btnFormatCodeExpression.Name = "btnFormatCodeExpression";
            this.btnFormatCodeExpression.Size = new System.Drawing.Size(28, 23);
            this.btnFormatCodeExpression.TabIndex = 27;
            this.btnFormatCodeExpression.UseVisualStyleBackColor = true;
            this.btnFormatCodeExpression.Click += new System.EventHandler(this.btnFormatCodeExpression_Click);
            // 
            // btnSizeExpression
            // 
            this.btnSizeExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSizeExpression.Location = new System.Drawing.Point(333, 70);
            this.btnSizeExpression.Name = "btnSizeExpression";
            this.btnSizeExpression.Size = new System.Drawing.Size(28, 23);
            this.btnSizeExpression.TabIndex = 7;
            this.btnSizeExpression.UseVisualStyleBackColor = true;
            this.btnSizeExpression.Click += new System.EventHandler(this.btnSizeExpression_Click);
            // 
            // cbFormatFormatCode
            // 
            this.cbFormatFormatCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFormatFormatCode.FormattingEnabled = true;
            this.cbFormatFormatCode.Location = new System.Drawing.Point(124, 242);
            this.cbFormatFormatCode.Name = "cbFormatFormatCode";
            this.cbFormatFormatCode.Size = new System.Drawing.Size(187, 21);
            this.cbFormatFormatCode.TabIndex = 26;
            // 
            // btnFormatFormatCode
            // 
            this.btnFormatFormatCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFormatFormatCode.Location = new System.Drawing.Point(367, 240);
            this.btnFormatFormatCode.Name = "btnFormatFormatCode";
            this.btnFormatFormatCode.Size = new System.Drawing.Size(28, 23);
            this.btnFormatFormatCode.TabIndex = 28;
            this.btnFormatFormatCode.Text = "...";
            this.btnFormatFormatCode.UseVisualStyleBackColor = true;
            this.btnFormatFormatCode.Click += new System.EventHandler(this.btnFormatFormatCode_Click);
            // 
            // lblFormatFormatCode
            // 
            this.lblFormatFormatCode.AutoSize = true;
            this.lblFormatFormatCode.Location = new System.Drawing.Point(10, 242);
            this.lblFormatFormatCode.Name = "lblFormatFormatCode";
            this.lblFormatFormatCode.Size = new System.Drawing.Size(69, 13);
            this.lblFormatFormatCode.TabIndex = 25;
            this.lblFormatFormatCode.Text = "Format code:";
            // 
            // cbLanguage
            // 
            this.cbLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new System.Drawing.Point(124, 269);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(187, 21);
            this.cbLanguage.TabIndex = 23;
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(10, 272);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(58, 13);
            this.lblLanguage.TabIndex = 22;
            this.lblLanguage.Text = "Language:";
            // 
            // cbVerticalAlaign
            // 
            this.cbVerticalAlaign.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVerticalAlaign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVerticalAlaign.FormattingEnabled = true;
            this.cbVerticalAlaign.Location = new System.Drawing.Point(124, 210);
            this.cbVerticalAlaign.Name = "cbVerticalAlaign";
            this.cbVerticalAlaign.Size = new System.Drawing.Size(187, 21);
            this.cbVerticalAlaign.TabIndex = 21;
            // 
            // lblVerticalAlaign
            // 
            this.lblVerticalAlaign.AutoSize = true;
            this.lblVerticalAlaign.Location = new System.Drawing.Point(10, 213);
            this.lblVerticalAlaign.Name = "lblVerticalAlaign";
            this.lblVerticalAlaign.Size = new System.Drawing.Size(84, 13);
            this.lblVerticalAlaign.TabIndex = 20;
            this.lblVerticalAlaign.Text = "Vertical alignign:";
            // 
            // cbHorizontalAlign
            // 
            this.cbHorizontalAlign.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbHorizontalAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHorizontalAlign.FormattingEnabled = true;
            this.cbHorizontalAlign.Location = new System.Drawing.Point(124, 183);
            this.cbHorizontalAlign.Name = "cbHorizontalAlign";
            this.cbHorizontalAlign.Size = new System.Drawing.Size(187, 21);
            this.cbHorizontalAlign.TabIndex = 19;
            // 
            // lblHorizontalAlign
            // 
            this.lblHorizontalAlign.AutoSize = true;
            this.lblHorizontalAlign.Location = new System.Drawing.Point(10, 186);
            this.lblHorizontalAlign.Name = "lblHorizontalAlign";
            this.lblHorizontalAlign.Size = new System.Drawing.Size(96, 13);
            this.lblHorizontalAlign.TabIndex = 18;
            this.lblHorizontalAlign.Text = "Horizontal aligning:";
            // 
            // btnFontColorExpression
            // 
            this.btnFontColorExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFontColorExpression.Location = new System.Drawing.Point(333, 129);
            this.btnFontColorExpression.Name = "btnFontColorExpression";
            this.btnFontColorExpression.Size = new System.Drawing.Size(28, 23);
            this.btnFontColorExpression.TabIndex = 14;
            this.btnFontColorExpression.UseVisualStyleBackColor = true;
            this.btnFontColorExpression.Click += new System.EventHandler(this.btnFontColorExpression_Click);
            // 
            // cbFontColorName
            // 
            this.cbFontColorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFontColorName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFontColorName.FormattingEnabled = true;
            this.cbFontColorName.Location = new System.Drawing.Point(151, 129);
            this.cbFontColorName.Name = "cbFontColorName";
            this.cbFontColorName.Size = new System.Drawing.Size(160, 21);
            this.cbFontColorName.TabIndex = 13;
            this.cbFontColorName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbFontColorName.TextChanged += new System.EventHandler(this.cbFontColorName_TextChanged);
            // 
            // cbFontDecoration
            // 
            this.cbFontDecoration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFontDecoration.FormattingEnabled = true;
            this.cbFontDecoration.Location = new System.Drawing.Point(124, 156);
            this.cbFontDecoration.Name = "cbFontDecoration";
            this.cbFontDecoration.Size = new System.Drawing.Size(187, 21);
            this.cbFontDecoration.TabIndex = 17;
            // 
            // lblFontDecoration
            // 
            this.lblFontDecoration.AutoSize = true;
            this.lblFontDecoration.Location = new System.Drawing.Point(10, 159);
            this.lblFontDecoration.Name = "lblFontDecoration";
            this.lblFontDecoration.Size = new System.Drawing.Size(62, 13);
            this.lblFontDecoration.TabIndex = 16;
            this.lblFontDecoration.Text = "Decoration:";
            // 
            // btnFontColor
            // 
            this.btnFontColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFontColor.Location = new System.Drawing.Point(367, 130);
            this.btnFontColor.Name = "btnFontColor";
            this.btnFontColor.Size = new System.Drawing.Size(28, 23);
            this.btnFontColor.TabIndex = 15;
            this.btnFontColor.UseVisualStyleBackColor = true;
            this.btnFontColor.Click += new System.EventHandler(this.btnFontColor_Click);
            // 
            // lblFontColorColor
            // 
            this.lblFontColorColor.BackColor = System.Drawing.Color.Black;
            this.lblFontColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFontColorColor.Location = new System.Drawing.Point(124, 129);
            this.lblFontColorColor.Name = "lblFontColorColor";
            this.lblFontColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblFontColorColor.TabIndex = 12;
            // 
            // lblFontColor
            // 
            this.lblFontColor.AutoSize = true;
            this.lblFontColor.Location = new System.Drawing.Point(10, 130);
            this.lblFontColor.Name = "lblFontColor";
            this.lblFontColor.Size = new System.Drawing.Size(34, 13);
            this.lblFontColor.TabIndex = 11;
            this.lblFontColor.Text = "Color:";
            // 
            // cbFontWeight
            // 
            this.cbFontWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFontWeight.FormattingEnabled = true;
            this.cbFontWeight.Location = new System.Drawing.Point(124, 99);
            this.cbFontWeight.Name = "cbFontWeight";
            this.cbFontWeight.Size = new System.Drawing.Size(187, 21);
            this.cbFontWeight.TabIndex = 9;
            // 
            // lblFontWeight
            // 
            this.lblFontWeight.AutoSize = true;
            this.lblFontWeight.Location = new System.Drawing.Point(10, 99);
            this.lblFontWeight.Name = "lblFontWeight";
            this.lblFontWeight.Size = new System.Drawing.Size(44, 13);
            this.lblFontWeight.TabIndex = 8;
            this.lblFontWeight.Text = "Weight:";
            // 
            // cbFontStyle
            // 
            this.cbFontStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFontStyle.FormattingEnabled = true;
            this.cbFontStyle.Location = new System.Drawing.Point(124, 45);
            this.cbFontStyle.Name = "cbFontStyle";
            this.cbFontStyle.Size = new System.Drawing.Size(187, 21);
            this.cbFontStyle.TabIndex = 4;
            // 
            // lblFontStyle
            // 
            this.lblFontStyle.AutoSize = true;
            this.lblFontStyle.Location = new System.Drawing.Point(10, 48);
            this.lblFontStyle.Name = "lblFontStyle";
            this.lblFontStyle.Size = new System.Drawing.Size(33, 13);
            this.lblFontStyle.TabIndex = 3;
            this.lblFontStyle.Text = "Style:";
            // 
            // cbFontSize
            // 
            this.cbFontSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFontSize.FormattingEnabled = true;
            this.cbFontSize.Location = new System.Drawing.Point(124, 72);
            this.cbFontSize.Name = "cbFontSize";
            this.cbFontSize.Size = new System.Drawing.Size(187, 21);
            this.cbFontSize.TabIndex = 6;
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Location = new System.Drawing.Point(10, 75);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Size = new System.Drawing.Size(30, 13);
            this.lblFontSize.TabIndex = 5;
            this.lblFontSize.Text = "Size:";
            // 
            // cbFontFamily
            // 
            this.cbFontFamily.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFontFamily.FormattingEnabled = true;
            this.cbFontFamily.Location = new System.Drawing.Point(124, 18);
            this.cbFontFamily.Name = "cbFontFamily";
            this.cbFontFamily.Size = new System.Drawing.Size(187, 21);
            this.cbFontFamily.TabIndex = 1;
            // 
            // lblFontFamily
            // 
            this.lblFontFamily.AutoSize = true;
            this.lblFontFamily.Location = new System.Drawing.Point(10, 21);
            this.lblFontFamily.Name = "lblFontFamily";
            this.lblFontFamily.Size = new System.Drawing.Size(60, 13);
            this.lblFontFamily.TabIndex = 0;
            this.lblFontFamily.Text = "Font family:";
            // 
            // tpBorderAndLine
            // 
            this.tpBorderAndLine.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpBorderAndLine.Controls.Add(this.pBorderDetails);
            this.tpBorderAndLine.Controls.Add(this.lblBorderColorDefault);
            this.tpBorderAndLine.Controls.Add(this.btnBorderColorExpressionDefault);
            this.tpBorderAndLine.Controls.Add(this.cbBorderColorNameDefault);
            this.tpBorderAndLine.Controls.Add(this.btnBorderColorDefault);
            this.tpBorderAndLine.Controls.Add(this.lblBorderAndLineColorColor);
            this.tpBorderAndLine.Controls.Add(this.cbBorderAndLineWidth);
            this.tpBorderAndLine.Controls.Add(this.lblBorderWidthDefault);
            this.tpBorderAndLine.Controls.Add(this.cbBorderStyleDefault);
            this.tpBorderAndLine.Controls.Add(this.lblBorderStyleDefault);
            this.tpBorderAndLine.Location = new System.Drawing.Point(4, 22);
            this.tpBorderAndLine.Name = "tpBorderAndLine";
            this.tpBorderAndLine.Padding = new System.Windows.Forms.Padding(3);
            this.tpBorderAndLine.Size = new System.Drawing.Size(522, 382);
            this.tpBorderAndLine.TabIndex = 1;
            this.tpBorderAndLine.Text = "Border and Line";
            // 
            // pBorderDetails
            // 
            this.pBorderDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pBorderDetails.Controls.Add(this.btnBorderNone);
            this.pBorderDetails.Controls.Add(this.btnBorderAll);
            this.pBorderDetails.Controls.Add(this.lblBorderColorTop);
            this.pBorderDetails.Controls.Add(this.btnBorderLeftRight);
            this.pBorderDetails.Controls.Add(this.lblBorderStyleTop);
            this.pBorderDetails.Controls.Add(this.btnBorderTopBottom);
            this.pBorderDetails.Controls.Add(this.cbBorderStyleTop);
            this.pBorderDetails.Controls.Add(this.btnBorderLeft);
            this.pBorderDetails.Controls.Add(this.cbBorderWidthTop);
            this.pBorderDetails.Controls.Add(this.btnBorderBottom);
            this.pBorderDetails.Controls.Add(this.lblBorderStyleRight);
            this.pBorderDetails.Controls.Add(this.btnBorderRight);
            this.pBorderDetails.Controls.Add(this.cbBorderStyleRight);
            this.pBorderDetails.Controls.Add(this.btnBorderTop);
            this.pBorderDetails.Controls.Add(this.cbBorderWidthRight);
            this.pBorderDetails.Controls.Add(this.lblBorderStyleLeft);
            this.pBorderDetails.Controls.Add(this.btnBorderColorExpressionLeft);
            this.pBorderDetails.Controls.Add(this.cbBorderStyleBottom);
            this.pBorderDetails.Controls.Add(this.cbBorderColorNameLeft);
            this.pBorderDetails.Controls.Add(this.cbBorderWidthBottom);
            this.pBorderDetails.Controls.Add(this.btnBorderColorLeft);
            this.pBorderDetails.Controls.Add(this.lblBorderStyleBottom);
            this.pBorderDetails.Controls.Add(this.lblBorderColorColorLeft);
            this.pBorderDetails.Controls.Add(this.cbBorderStyleLeft);
            this.pBorderDetails.Controls.Add(this.lblBorderColorBottom);
            this.pBorderDetails.Controls.Add(this.cbBorderWidthLeft);
            this.pBorderDetails.Controls.Add(this.btnBorderColorExpressionBottom);
            this.pBorderDetails.Controls.Add(this.lblBorderWidthTop);
            this.pBorderDetails.Controls.Add(this.cbBorderColorNameBottom);
            this.pBorderDetails.Controls.Add(this.lblBorderWidthRight);
            this.pBorderDetails.Controls.Add(this.btnBorderColorBottom);
            this.pBorderDetails.Controls.Add(this.lblBorderWidthBottom);
            this.pBorderDetails.Controls.Add(this.lblBorderColorColorBottom);
            this.pBorderDetails.Controls.Add(this.lblBorderWidthLeft);
            this.pBorderDetails.Controls.Add(this.lblBorderColorLeft);
            this.pBorderDetails.Controls.Add(this.lblBorderColorColorTop);
            this.pBorderDetails.Controls.Add(this.btnBorderColorExpressionRight);
            this.pBorderDetails.Controls.Add(this.btnBorderColorTop);
            this.pBorderDetails.Controls.Add(this.cbBorderColorNameRight);
            this.pBorderDetails.Controls.Add(this.cbBorderColorNameTop);
            this.pBorderDetails.Controls.Add(this.btnBorderColorRight);
            this.pBorderDetails.Controls.Add(this.btnBorderColorExpressionTop);
            this.pBorderDetails.Controls.Add(this.lblBorderColorColorRight);
            this.pBorderDetails.Controls.Add(this.lblBorderColorRight);
            this.pBorderDetails.Location = new System.Drawing.Point(8, 90);
            this.pBorderDetails.Name = "pBorderDetails";
            this.pBorderDetails.Size = new System.Drawing.Size(503, 269);
            this.pBorderDetails.TabIndex = 9;
            // 
            // btnBorderNone
            // 
            this.btnBorderNone.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.none;
            this.btnBorderNone.Location = new System.Drawing.Point(96, 0);
            this.btnBorderNone.Name = "btnBorderNone";
            this.btnBorderNone.Size = new System.Drawing.Size(30, 30);
            this.btnBorderNone.TabIndex = 0;
            this.btnBorderNone.UseVisualStyleBackColor = true;
            this.btnBorderNone.Click += new System.EventHandler(this.btnBorderNone_Click);
            // 
            // btnBorderAll
            // 
            this.btnBorderAll.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.all;
            this.btnBorderAll.Location = new System.Drawing.Point(362, 0);
            this.btnBorderAll.Name = "btnBorderAll";
            this.btnBorderAll.Size = new System.Drawing.Size(30, 30);
            this.btnBorderAll.TabIndex = 7;
            this.btnBorderAll.UseVisualStyleBackColor = true;
            this.btnBorderAll.Click += new System.EventHandler(this.btnBorderAll_Click);
            // 
            // lblBorderColorTop
            // 
            this.lblBorderColorTop.AutoSize = true;
            this.lblBorderColorTop.Location = new System.Drawing.Point(2, 167);
            this.lblBorderColorTop.Name = "lblBorderColorTop";
            this.lblBorderColorTop.Size = new System.Drawing.Size(55, 13);
            this.lblBorderColorTop.TabIndex = 24;
            this.lblBorderColorTop.Text = "Top color:";
            // 
            // btnBorderLeftRight
            // 
            this.btnBorderLeftRight.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.leftright;
            this.btnBorderLeftRight.Location = new System.Drawing.Point(324, 0);
            this.btnBorderLeftRight.Name = "btnBorderLeftRight";
            this.btnBorderLeftRight.Size = new System.Drawing.Size(30, 30);
            this.btnBorderLeftRight.TabIndex = 6;
            this.btnBorderLeftRight.UseVisualStyleBackColor = true;
            this.btnBorderLeftRight.Click += new System.EventHandler(this.btnBorderLeftRight_Click);
            // 
            // lblBorderStyleTop
            // 
            this.lblBorderStyleTop.AutoSize = true;
            this.lblBorderStyleTop.Location = new System.Drawing.Point(2, 51);
            this.lblBorderStyleTop.Name = "lblBorderStyleTop";
            this.lblBorderStyleTop.Size = new System.Drawing.Size(53, 13);
            this.lblBorderStyleTop.TabIndex = 8;
            this.lblBorderStyleTop.Text = "Top style:";
            // 
            // btnBorderTopBottom
            // 
            this.btnBorderTopBottom.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.topbottom;
            this.btnBorderTopBottom.Location = new System.Drawing.Point(286, 0);
            this.btnBorderTopBottom.Name = "btnBorderTopBottom";
            this.btnBorderTopBottom.Size = new System.Drawing.Size(30, 30);
            this.btnBorderTopBottom.TabIndex = 5;
            this.btnBorderTopBottom.UseVisualStyleBackColor = true;
            this.btnBorderTopBottom.Click += new System.EventHandler(this.btnBorderTopBottom_Click);
            // 
            // cbBorderStyleTop
            // 
            this.cbBorderStyleTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderStyleTop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderStyleTop.FormattingEnabled = true;
            this.cbBorderStyleTop.Location = new System.Drawing.Point(96, 48);
            this.cbBorderStyleTop.Name = "cbBorderStyleTop";
            this.cbBorderStyleTop.Size = new System.Drawing.Size(208, 21);
            this.cbBorderStyleTop.TabIndex = 9;
            // 
            // btnBorderLeft
            // 
            this.btnBorderLeft.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.left;
            this.btnBorderLeft.Location = new System.Drawing.Point(248, 0);
            this.btnBorderLeft.Name = "btnBorderLeft";
            this.btnBorderLeft.Size = new System.Drawing.Size(30, 30);
            this.btnBorderLeft.TabIndex = 4;
            this.btnBorderLeft.UseVisualStyleBackColor = true;
            this.btnBorderLeft.Click += new System.EventHandler(this.btnBorderLeft_Click);
            // 
            // cbBorderWidthTop
            // 
            this.cbBorderWidthTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderWidthTop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderWidthTop.FormattingEnabled = true;
            this.cbBorderWidthTop.Location = new System.Drawing.Point(438, 48);
            this.cbBorderWidthTop.Name = "cbBorderWidthTop";
            this.cbBorderWidthTop.Size = new System.Drawing.Size(62, 21);
            this.cbBorderWidthTop.TabIndex = 11;
            // 
            // btnBorderBottom
            // 
            this.btnBorderBottom.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.bottom;
            this.btnBorderBottom.Location = new System.Drawing.Point(210, 0);
            this.btnBorderBottom.Name = "btnBorderBottom";
            this.btnBorderBottom.Size = new System.Drawing.Size(30, 30);
            this.btnBorderBottom.TabIndex = 3;
            this.btnBorderBottom.UseVisualStyleBackColor = true;
            this.btnBorderBottom.Click += new System.EventHandler(this.btnBorderBottom_Click);
            // 
            // lblBorderStyleRight
            // 
            this.lblBorderStyleRight.AutoSize = true;
            this.lblBorderStyleRight.Location = new System.Drawing.Point(2, 75);
            this.lblBorderStyleRight.Name = "lblBorderStyleRight";
            this.lblBorderStyleRight.Size = new System.Drawing.Size(59, 13);
            this.lblBorderStyleRight.TabIndex = 12;
            this.lblBorderStyleRight.Text = "Right style:";
            // 
            // btnBorderRight
            // 
            this.btnBorderRight.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.right;
            this.btnBorderRight.Location = new System.Drawing.Point(172, 0);
            this.btnBorderRight.Name = "btnBorderRight";
            this.btnBorderRight.Size = new System.Drawing.Size(30, 30);
            this.btnBorderRight.TabIndex = 2;
            this.btnBorderRight.UseVisualStyleBackColor = true;
            this.btnBorderRight.Click += new System.EventHandler(this.btnBorderRight_Click);
            // 
            // cbBorderStyleRight
            // 
            this.cbBorderStyleRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderStyleRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderStyleRight.FormattingEnabled = true;
            this.cbBorderStyleRight.Location = new System.Drawing.Point(96, 72);
            this.cbBorderStyleRight.Name = "cbBorderStyleRight";
            this.cbBorderStyleRight.Size = new System.Drawing.Size(208, 21);
            this.cbBorderStyleRight.TabIndex = 13;
            // 
            // btnBorderTop
            // 
            this.btnBorderTop.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.top;
            this.btnBorderTop.Location = new System.Drawing.Point(134, 0);
            this.btnBorderTop.Name = "btnBorderTop";
            this.btnBorderTop.Size = new System.Drawing.Size(30, 30);
            this.btnBorderTop.TabIndex = 1;
            this.btnBorderTop.UseVisualStyleBackColor = true;
            this.btnBorderTop.Click += new System.EventHandler(this.btnBorderTop_Click);
            // 
            // cbBorderWidthRight
            // 
            this.cbBorderWidthRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderWidthRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderWidthRight.FormattingEnabled = true;
            this.cbBorderWidthRight.Location = new System.Drawing.Point(438, 72);
            this.cbBorderWidthRight.Name = "cbBorderWidthRight";
            this.cbBorderWidthRight.Size = new System.Drawing.Size(62, 21);
            this.cbBorderWidthRight.TabIndex = 15;
            // 
            // lblBorderStyleLeft
            // 
            this.lblBorderStyleLeft.AutoSize = true;
            this.lblBorderStyleLeft.Location = new System.Drawing.Point(2, 123);
            this.lblBorderStyleLeft.Name = "lblBorderStyleLeft";
            this.lblBorderStyleLeft.Size = new System.Drawing.Size(52, 13);
            this.lblBorderStyleLeft.TabIndex = 20;
            this.lblBorderStyleLeft.Text = "Left style:";
            // 
            // btnBorderColorExpressionLeft
            // 
            this.btnBorderColorExpressionLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorExpressionLeft.Location = new System.Drawing.Point(325, 234);
            this.btnBorderColorExpressionLeft.Name = "btnBorderColorExpressionLeft";
            this.btnBorderColorExpressionLeft.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorExpressionLeft.TabIndex = 42;
            this.btnBorderColorExpressionLeft.UseVisualStyleBackColor = true;
            this.btnBorderColorExpressionLeft.Click += new System.EventHandler(this.btnBorderColorExpressionLeft_Click);
            // 
            // cbBorderStyleBottom
            // 
            this.cbBorderStyleBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderStyleBottom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderStyleBottom.FormattingEnabled = true;
            this.cbBorderStyleBottom.Location = new System.Drawing.Point(96, 96);
            this.cbBorderStyleBottom.Name = "cbBorderStyleBottom";
            this.cbBorderStyleBottom.Size = new System.Drawing.Size(208, 21);
            this.cbBorderStyleBottom.TabIndex = 17;
            // 
            // cbBorderColorNameLeft
            // 
            this.cbBorderColorNameLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderColorNameLeft.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbBorderColorNameLeft.FormattingEnabled = true;
            this.cbBorderColorNameLeft.Location = new System.Drawing.Point(120, 236);
            this.cbBorderColorNameLeft.Name = "cbBorderColorNameLeft";
            this.cbBorderColorNameLeft.Size = new System.Drawing.Size(184, 21);
            this.cbBorderColorNameLeft.TabIndex = 41;
            this.cbBorderColorNameLeft.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbBorderColorNameLeft.TextChanged += new System.EventHandler(this.cbBorderColorNameLeft_TextChanged);
            // 
            // cbBorderWidthBottom
            // 
            this.cbBorderWidthBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderWidthBottom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderWidthBottom.FormattingEnabled = true;
            this.cbBorderWidthBottom.Location = new System.Drawing.Point(438, 96);
            this.cbBorderWidthBottom.Name = "cbBorderWidthBottom";
            this.cbBorderWidthBottom.Size = new System.Drawing.Size(62, 21);
            this.cbBorderWidthBottom.TabIndex = 19;
            // 
            // btnBorderColorLeft
            // 
            this.btnBorderColorLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorLeft.Location = new System.Drawing.Point(359, 234);
            this.btnBorderColorLeft.Name = "btnBorderColorLeft";
            this.btnBorderColorLeft.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorLeft.TabIndex = 43;
            this.btnBorderColorLeft.UseVisualStyleBackColor = true;
            this.btnBorderColorLeft.Click += new System.EventHandler(this.btnBorderColorLeft_Click);
            // 
            // lblBorderStyleBottom
            // 
            this.lblBorderStyleBottom.AutoSize = true;
            this.lblBorderStyleBottom.Location = new System.Drawing.Point(2, 99);
            this.lblBorderStyleBottom.Name = "lblBorderStyleBottom";
            this.lblBorderStyleBottom.Size = new System.Drawing.Size(67, 13);
            this.lblBorderStyleBottom.TabIndex = 16;
            this.lblBorderStyleBottom.Text = "Bottom style:";
            // 
            // lblBorderColorColorLeft
            // 
            this.lblBorderColorColorLeft.BackColor = System.Drawing.Color.Black;
            this.lblBorderColorColorLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBorderColorColorLeft.Location = new System.Drawing.Point(96, 236);
            this.lblBorderColorColorLeft.Name = "lblBorderColorColorLeft";
            this.lblBorderColorColorLeft.Size = new System.Drawing.Size(21, 21);
            this.lblBorderColorColorLeft.TabIndex = 40;
            // 
            // cbBorderStyleLeft
            // 
            this.cbBorderStyleLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderStyleLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderStyleLeft.FormattingEnabled = true;
            this.cbBorderStyleLeft.Location = new System.Drawing.Point(96, 120);
            this.cbBorderStyleLeft.Name = "cbBorderStyleLeft";
            this.cbBorderStyleLeft.Size = new System.Drawing.Size(208, 21);
            this.cbBorderStyleLeft.TabIndex = 21;
            // 
            // lblBorderColorBottom
            // 
            this.lblBorderColorBottom.AutoSize = true;
            this.lblBorderColorBottom.Location = new System.Drawing.Point(3, 215);
            this.lblBorderColorBottom.Name = "lblBorderColorBottom";
            this.lblBorderColorBottom.Size = new System.Drawing.Size(69, 13);
            this.lblBorderColorBottom.TabIndex = 34;
            this.lblBorderColorBottom.Text = "Bottom color:";
            // 
            // cbBorderWidthLeft
            // 
            this.cbBorderWidthLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderWidthLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderWidthLeft.FormattingEnabled = true;
            this.cbBorderWidthLeft.Location = new System.Drawing.Point(438, 120);
            this.cbBorderWidthLeft.Name = "cbBorderWidthLeft";
            this.cbBorderWidthLeft.Size = new System.Drawing.Size(62, 21);
            this.cbBorderWidthLeft.TabIndex = 23;
            // 
            // btnBorderColorExpressionBottom
            // 
            this.btnBorderColorExpressionBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorExpressionBottom.Location = new System.Drawing.Point(325, 210);
            this.btnBorderColorExpressionBottom.Name = "btnBorderColorExpressionBottom";
            this.btnBorderColorExpressionBottom.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorExpressionBottom.TabIndex = 37;
            this.btnBorderColorExpressionBottom.UseVisualStyleBackColor = true;
            this.btnBorderColorExpressionBottom.Click += new System.EventHandler(this.btnBorderColorExpressionBottom_Click);
            // 
            // lblBorderWidthTop
            // 
            this.lblBorderWidthTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBorderWidthTop.AutoSize = true;
            this.lblBorderWidthTop.Location = new System.Drawing.Point(322, 51);
            this.lblBorderWidthTop.Name = "lblBorderWidthTop";
            this.lblBorderWidthTop.Size = new System.Drawing.Size(38, 13);
            this.lblBorderWidthTop.TabIndex = 10;
            this.lblBorderWidthTop.Text = "Width:";
            // 
            // cbBorderColorNameBottom
            // 
            this.cbBorderColorNameBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderColorNameBottom.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbBorderColorNameBottom.FormattingEnabled = true;
            this.cbBorderColorNameBottom.Location = new System.Drawing.Point(120, 212);
            this.cbBorderColorNameBottom.Name = "cbBorderColorNameBottom";
            this.cbBorderColorNameBottom.Size = new System.Drawing.Size(184, 21);
            this.cbBorderColorNameBottom.TabIndex = 36;
            this.cbBorderColorNameBottom.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbBorderColorNameBottom.TextChanged += new System.EventHandler(this.cbBorderColorNameBottom_TextChanged);
            // 
            // lblBorderWidthRight
            // 
            this.lblBorderWidthRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBorderWidthRight.AutoSize = true;
            this.lblBorderWidthRight.Location = new System.Drawing.Point(322, 75);
            this.lblBorderWidthRight.Name = "lblBorderWidthRight";
            this.lblBorderWidthRight.Size = new System.Drawing.Size(38, 13);
            this.lblBorderWidthRight.TabIndex = 14;
            this.lblBorderWidthRight.Text = "Width:";
            // 
            // btnBorderColorBottom
            // 
            this.btnBorderColorBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorBottom.Location = new System.Drawing.Point(359, 210);
            this.btnBorderColorBottom.Name = "btnBorderColorBottom";
            this.btnBorderColorBottom.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorBottom.TabIndex = 38;
            this.btnBorderColorBottom.UseVisualStyleBackColor = true;
            this.btnBorderColorBottom.Click += new System.EventHandler(this.btnBorderColorBottom_Click);
            // 
            // lblBorderWidthBottom
            // 
            this.lblBorderWidthBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBorderWidthBottom.AutoSize = true;
            this.lblBorderWidthBottom.Location = new System.Drawing.Point(322, 99);
            this.lblBorderWidthBottom.Name = "lblBorderWidthBottom";
            this.lblBorderWidthBottom.Size = new System.Drawing.Size(38, 13);
            this.lblBorderWidthBottom.TabIndex = 18;
            this.lblBorderWidthBottom.Text = "Width:";
            // 
            // lblBorderColorColorBottom
            // 
            this.lblBorderColorColorBottom.BackColor = System.Drawing.Color.Black;
            this.lblBorderColorColorBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBorderColorColorBottom.Location = new System.Drawing.Point(96, 212);
            this.lblBorderColorColorBottom.Name = "lblBorderColorColorBottom";
            this.lblBorderColorColorBottom.Size = new System.Drawing.Size(21, 21);
            this.lblBorderColorColorBottom.TabIndex = 35;
            // 
            // lblBorderWidthLeft
            // 
            this.lblBorderWidthLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBorderWidthLeft.AutoSize = true;
            this.lblBorderWidthLeft.Location = new System.Drawing.Point(322, 123);
            this.lblBorderWidthLeft.Name = "lblBorderWidthLeft";
            this.lblBorderWidthLeft.Size = new System.Drawing.Size(38, 13);
            this.lblBorderWidthLeft.TabIndex = 22;
            this.lblBorderWidthLeft.Text = "Width:";
            // 
            // lblBorderColorLeft
            // 
            this.lblBorderColorLeft.AutoSize = true;
            this.lblBorderColorLeft.Location = new System.Drawing.Point(3, 239);
            this.lblBorderColorLeft.Name = "lblBorderColorLeft";
            this.lblBorderColorLeft.Size = new System.Drawing.Size(54, 13);
            this.lblBorderColorLeft.TabIndex = 39;
            this.lblBorderColorLeft.Text = "Left color:";
            // 
            // lblBorderColorColorTop
            // 
            this.lblBorderColorColorTop.BackColor = System.Drawing.Color.Black;
            this.lblBorderColorColorTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBorderColorColorTop.Location = new System.Drawing.Point(96, 164);
            this.lblBorderColorColorTop.Name = "lblBorderColorColorTop";
            this.lblBorderColorColorTop.Size = new System.Drawing.Size(21, 21);
            this.lblBorderColorColorTop.TabIndex = 25;
            // 
            // btnBorderColorExpressionRight
            // 
            this.btnBorderColorExpressionRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorExpressionRight.Location = new System.Drawing.Point(325, 186);
            this.btnBorderColorExpressionRight.Name = "btnBorderColorExpressionRight";
            this.btnBorderColorExpressionRight.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorExpressionRight.TabIndex = 32;
            this.btnBorderColorExpressionRight.UseVisualStyleBackColor = true;
            this.btnBorderColorExpressionRight.Click += new System.EventHandler(this.btnBorderColorExpressionRight_Click);
            // 
            // btnBorderColorTop
            // 
            this.btnBorderColorTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorTop.Location = new System.Drawing.Point(359, 162);
            this.btnBorderColorTop.Name = "btnBorderColorTop";
            this.btnBorderColorTop.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorTop.TabIndex = 28;
            this.btnBorderColorTop.UseVisualStyleBackColor = true;
            this.btnBorderColorTop.Click += new System.EventHandler(this.btnBorderColorTop_Click);
            // 
            // cbBorderColorNameRight
            // 
            this.cbBorderColorNameRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderColorNameRight.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbBorderColorNameRight.FormattingEnabled = true;
            this.cbBorderColorNameRight.Location = new System.Drawing.Point(120, 188);
            this.cbBorderColorNameRight.Name = "cbBorderColorNameRight";
            this.cbBorderColorNameRight.Size = new System.Drawing.Size(184, 21);
            this.cbBorderColorNameRight.TabIndex = 31;
            this.cbBorderColorNameRight.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbBorderColorNameRight.TextChanged += new System.EventHandler(this.cbBorderColorNameRight_TextChanged);
            // 
            // cbBorderColorNameTop
            // 
            this.cbBorderColorNameTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderColorNameTop.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbBorderColorNameTop.FormattingEnabled = true;
            this.cbBorderColorNameTop.Location = new System.Drawing.Point(120, 164);
            this.cbBorderColorNameTop.Name = "cbBorderColorNameTop";
            this.cbBorderColorNameTop.Size = new System.Drawing.Size(184, 21);
            this.cbBorderColorNameTop.TabIndex = 26;
            this.cbBorderColorNameTop.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbBorderColorNameTop.TextChanged += new System.EventHandler(this.cbBorderColorNameTop_TextChanged);
            // 
            // btnBorderColorRight
            // 
            this.btnBorderColorRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorRight.Location = new System.Drawing.Point(359, 186);
            this.btnBorderColorRight.Name = "btnBorderColorRight";
            this.btnBorderColorRight.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorRight.TabIndex = 33;
            this.btnBorderColorRight.UseVisualStyleBackColor = true;
            this.btnBorderColorRight.Click += new System.EventHandler(this.btnBorderColorRight_Click);
            // 
            // btnBorderColorExpressionTop
            // 
            this.btnBorderColorExpressionTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorExpressionTop.Location = new System.Drawing.Point(325, 162);
            this.btnBorderColorExpressionTop.Name = "btnBorderColorExpressionTop";
            this.btnBorderColorExpressionTop.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorExpressionTop.TabIndex = 27;
            this.btnBorderColorExpressionTop.UseVisualStyleBackColor = true;
            this.btnBorderColorExpressionTop.Click += new System.EventHandler(this.btnBorderColorExpressionTop_Click);
            // 
            // lblBorderColorColorRight
            // 
            this.lblBorderColorColorRight.BackColor = System.Drawing.Color.Black;
            this.lblBorderColorColorRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBorderColorColorRight.Location = new System.Drawing.Point(96, 188);
            this.lblBorderColorColorRight.Name = "lblBorderColorColorRight";
            this.lblBorderColorColorRight.Size = new System.Drawing.Size(21, 21);
            this.lblBorderColorColorRight.TabIndex = 30;
            // 
            // lblBorderColorRight
            // 
            this.lblBorderColorRight.AutoSize = true;
            this.lblBorderColorRight.Location = new System.Drawing.Point(3, 191);
            this.lblBorderColorRight.Name = "lblBorderColorRight";
            this.lblBorderColorRight.Size = new System.Drawing.Size(61, 13);
            this.lblBorderColorRight.TabIndex = 29;
            this.lblBorderColorRight.Text = "Right color:";
            // 
            // lblBorderColorDefault
            // 
            this.lblBorderColorDefault.AutoSize = true;
            this.lblBorderColorDefault.Location = new System.Drawing.Point(10, 48);
            this.lblBorderColorDefault.Name = "lblBorderColorDefault";
            this.lblBorderColorDefault.Size = new System.Drawing.Size(70, 13);
            this.lblBorderColorDefault.TabIndex = 4;
            this.lblBorderColorDefault.Text = "Default color:";
            // 
            // btnBorderColorExpressionDefault
            // 
            this.btnBorderColorExpressionDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorExpressionDefault.Location = new System.Drawing.Point(333, 45);
            this.btnBorderColorExpressionDefault.Name = "btnBorderColorExpressionDefault";
            this.btnBorderColorExpressionDefault.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorExpressionDefault.TabIndex = 7;
            this.btnBorderColorExpressionDefault.UseVisualStyleBackColor = true;
            this.btnBorderColorExpressionDefault.Click += new System.EventHandler(this.btnBorderAndLineColorExpression_Click);
            // 
            // cbBorderColorNameDefault
            // 
            this.cbBorderColorNameDefault.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderColorNameDefault.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbBorderColorNameDefault.FormattingEnabled = true;
            this.cbBorderColorNameDefault.Location = new System.Drawing.Point(128, 45);
            this.cbBorderColorNameDefault.Name = "cbBorderColorNameDefault";
            this.cbBorderColorNameDefault.Size = new System.Drawing.Size(184, 21);
            this.cbBorderColorNameDefault.TabIndex = 6;
            this.cbBorderColorNameDefault.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            this.cbBorderColorNameDefault.TextChanged += new System.EventHandler(this.cbBorderAndLineColorName_TextChanged);
            // 
            // btnBorderColorDefault
            // 
            this.btnBorderColorDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBorderColorDefault.Location = new System.Drawing.Point(367, 45);
            this.btnBorderColorDefault.Name = "btnBorderColorDefault";
            this.btnBorderColorDefault.Size = new System.Drawing.Size(28, 23);
            this.btnBorderColorDefault.TabIndex = 8;
            this.btnBorderColorDefault.UseVisualStyleBackColor = true;
            this.btnBorderColorDefault.Click += new System.EventHandler(this.btnBorderAndLineColor_Click);
            // 
            // lblBorderAndLineColorColor
            // 
            this.lblBorderAndLineColorColor.BackColor = System.Drawing.Color.Black;
            this.lblBorderAndLineColorColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBorderAndLineColorColor.Location = new System.Drawing.Point(104, 45);
            this.lblBorderAndLineColorColor.Name = "lblBorderAndLineColorColor";
            this.lblBorderAndLineColorColor.Size = new System.Drawing.Size(21, 21);
            this.lblBorderAndLineColorColor.TabIndex = 5;
            // 
            // cbBorderAndLineWidth
            // 
            this.cbBorderAndLineWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderAndLineWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderAndLineWidth.FormattingEnabled = true;
            this.cbBorderAndLineWidth.Location = new System.Drawing.Point(446, 18);
            this.cbBorderAndLineWidth.Name = "cbBorderAndLineWidth";
            this.cbBorderAndLineWidth.Size = new System.Drawing.Size(62, 21);
            this.cbBorderAndLineWidth.TabIndex = 3;
            // 
            // lblBorderWidthDefault
            // 
            this.lblBorderWidthDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBorderWidthDefault.AutoSize = true;
            this.lblBorderWidthDefault.Location = new System.Drawing.Point(330, 21);
            this.lblBorderWidthDefault.Name = "lblBorderWidthDefault";
            this.lblBorderWidthDefault.Size = new System.Drawing.Size(72, 13);
            this.lblBorderWidthDefault.TabIndex = 2;
            this.lblBorderWidthDefault.Text = "Default width:";
            // 
            // cbBorderStyleDefault
            // 
            this.cbBorderStyleDefault.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBorderStyleDefault.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBorderStyleDefault.FormattingEnabled = true;
            this.cbBorderStyleDefault.Location = new System.Drawing.Point(104, 18);
            this.cbBorderStyleDefault.Name = "cbBorderStyleDefault";
            this.cbBorderStyleDefault.Size = new System.Drawing.Size(208, 21);
            this.cbBorderStyleDefault.TabIndex = 1;
            // 
            // lblBorderStyleDefault
            // 
            this.lblBorderStyleDefault.AutoSize = true;
            this.lblBorderStyleDefault.Location = new System.Drawing.Point(10, 21);
            this.lblBorderStyleDefault.Name = "lblBorderStyleDefault";
            this.lblBorderStyleDefault.Size = new System.Drawing.Size(68, 13);
            this.lblBorderStyleDefault.TabIndex = 0;
            this.lblBorderStyleDefault.Text = "Default style:";
            // 
            // tpPadding
            // 
            this.tpPadding.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpPadding.Controls.Add(this.cmdBottomMarginFx);
            this.tpPadding.Controls.Add(this.cmdRightMarginFx);
            this.tpPadding.Controls.Add(this.cmdTopMarginFx);
            this.tpPadding.Controls.Add(this.cmdLeftMarginFx);
            this.tpPadding.Controls.Add(this.cbPaddingLeft);
            this.tpPadding.Controls.Add(this.lblPaddingLeft);
            this.tpPadding.Controls.Add(this.cbPaddingBottom);
            this.tpPadding.Controls.Add(this.lblPaddingBottom);
            this.tpPadding.Controls.Add(this.cbPaddingRight);
            this.tpPadding.Controls.Add(this.lblPaddingRight);
            this.tpPadding.Controls.Add(this.cbPaddingTop);
            this.tpPadding.Controls.Add(this.lblPaddingTop);
            this.tpPadding.Location = new System.Drawing.Point(4, 22);
            this.tpPadding.Name = "tpPadding";
            this.tpPadding.Padding = new System.Windows.Forms.Padding(3);
            this.tpPadding.Size = new System.Drawing.Size(522, 382);
            this.tpPadding.TabIndex = 3;
            this.tpPadding.Text = "Padding";
            // 
            // cmdBottomMarginFx
            // 
            this.cmdBottomMarginFx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBottomMarginFx.Location = new System.Drawing.Point(333, 97);
            this.cmdBottomMarginFx.Name = "cmdBottomMarginFx";
            this.cmdBottomMarginFx.Size = new System.Drawing.Size(28, 23);
            this.cmdBottomMarginFx.TabIndex = 11;
            this.cmdBottomMarginFx.UseVisualStyleBackColor = true;
            this.cmdBottomMarginFx.Click += new System.EventHandler(this.MarginFx_Click);
            // 
            // cmdRightMarginFx
            // 
            this.cmdRightMarginFx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRightMarginFx.Location = new System.Drawing.Point(333, 70);
            this.cmdRightMarginFx.Name = "cmdRightMarginFx";
            this.cmdRightMarginFx.Size = new System.Drawing.Size(28, 23);
            this.cmdRightMarginFx.TabIndex = 10;
            this.cmdRightMarginFx.UseVisualStyleBackColor = true;
            this.cmdRightMarginFx.Click += new System.EventHandler(this.MarginFx_Click);
            // 
            // cmdTopMarginFx
            // 
            this.cmdTopMarginFx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdTopMarginFx.Location = new System.Drawing.Point(333, 43);
            this.cmdTopMarginFx.Name = "cmdTopMarginFx";
            this.cmdTopMarginFx.Size = new System.Drawing.Size(28, 23);
            this.cmdTopMarginFx.TabIndex = 9;
            this.cmdTopMarginFx.UseVisualStyleBackColor = true;
            this.cmdTopMarginFx.Click += new System.EventHandler(this.MarginFx_Click);
            // 
            // cmdLeftMarginFx
            // 
            this.cmdLeftMarginFx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdLeftMarginFx.Location = new System.Drawing.Point(333, 16);
            this.cmdLeftMarginFx.Name = "cmdLeftMarginFx";
            this.cmdLeftMarginFx.Size = new System.Drawing.Size(28, 23);
            this.cmdLeftMarginFx.TabIndex = 8;
            this.cmdLeftMarginFx.UseVisualStyleBackColor = true;
            this.cmdLeftMarginFx.Click += new System.EventHandler(this.MarginFx_Click);
            // 
            // cbPaddingLeft
            // 
            this.cbPaddingLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPaddingLeft.FormattingEnabled = true;
            this.cbPaddingLeft.Location = new System.Drawing.Point(124, 18);
            this.cbPaddingLeft.Name = "cbPaddingLeft";
            this.cbPaddingLeft.Size = new System.Drawing.Size(187, 21);
            this.cbPaddingLeft.TabIndex = 1;
            // 
            // lblPaddingLeft
            // 
            this.lblPaddingLeft.AutoSize = true;
            this.lblPaddingLeft.Location = new System.Drawing.Point(10, 21);
            this.lblPaddingLeft.Name = "lblPaddingLeft";
            this.lblPaddingLeft.Size = new System.Drawing.Size(62, 13);
            this.lblPaddingLeft.TabIndex = 0;
            this.lblPaddingLeft.Text = "Left margin:";
            // 
            // cbPaddingBottom
            // 
            this.cbPaddingBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPaddingBottom.FormattingEnabled = true;
            this.cbPaddingBottom.Location = new System.Drawing.Point(124, 99);
            this.cbPaddingBottom.Name = "cbPaddingBottom";
            this.cbPaddingBottom.Size = new System.Drawing.Size(187, 21);
            this.cbPaddingBottom.TabIndex = 7;
            // 
            // lblPaddingBottom
            // 
            this.lblPaddingBottom.AutoSize = true;
            this.lblPaddingBottom.Location = new System.Drawing.Point(10, 102);
            this.lblPaddingBottom.Name = "lblPaddingBottom";
            this.lblPaddingBottom.Size = new System.Drawing.Size(77, 13);
            this.lblPaddingBottom.TabIndex = 6;
            this.lblPaddingBottom.Text = "Bottom margin:";
            // 
            // cbPaddingRight
            // 
            this.cbPaddingRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPaddingRight.FormattingEnabled = true;
            this.cbPaddingRight.Location = new System.Drawing.Point(124, 72);
            this.cbPaddingRight.Name = "cbPaddingRight";
            this.cbPaddingRight.Size = new System.Drawing.Size(187, 21);
            this.cbPaddingRight.TabIndex = 5;
            // 
            // lblPaddingRight
            // 
            this.lblPaddingRight.AutoSize = true;
            this.lblPaddingRight.Location = new System.Drawing.Point(10, 75);
            this.lblPaddingRight.Name = "lblPaddingRight";
            this.lblPaddingRight.Size = new System.Drawing.Size(69, 13);
            this.lblPaddingRight.TabIndex = 4;
            this.lblPaddingRight.Text = "Right margin:";
            // 
            // cbPaddingTop
            // 
            this.cbPaddingTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPaddingTop.FormattingEnabled = true;
            this.cbPaddingTop.Location = new System.Drawing.Point(124, 45);
            this.cbPaddingTop.Name = "cbPaddingTop";
            this.cbPaddingTop.Size = new System.Drawing.Size(187, 21);
            this.cbPaddingTop.TabIndex = 3;
            // 
            // lblPaddingTop
            // 
            this.lblPaddingTop.AutoSize = true;
            this.lblPaddingTop.Location = new System.Drawing.Point(10, 48);
            this.lblPaddingTop.Name = "lblPaddingTop";
            this.lblPaddingTop.Size = new System.Drawing.Size(63, 13);
            this.lblPaddingTop.TabIndex = 2;
            this.lblPaddingTop.Text = "Top margin:";
            // 
            // tpImage
            // 
            this.tpImage.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpImage.Controls.Add(this.lblImageSource);
            this.tpImage.Controls.Add(this.btnDatabaseImage);
            this.tpImage.Controls.Add(this.cbImageBackgroundRepeat);
            this.tpImage.Controls.Add(this.btnDatabaseImageExpression);
            this.tpImage.Controls.Add(this.lbBackgroundRepeat);
            this.tpImage.Controls.Add(this.cbDatabaseImage);
            this.tpImage.Controls.Add(this.rbImageSourceDatabase);
            this.tpImage.Controls.Add(this.rbImageSourceEmbeded);
            this.tpImage.Controls.Add(this.btnEmbededImageExpression);
            this.tpImage.Controls.Add(this.cbEmbededImage);
            this.tpImage.Controls.Add(this.btnExternalImageExpression);
            this.tpImage.Controls.Add(this.rbImageSourceExternal);
            this.tpImage.Controls.Add(this.btnEmbededImage);
            this.tpImage.Controls.Add(this.cbExternalImage);
            this.tpImage.Location = new System.Drawing.Point(4, 22);
            this.tpImage.Name = "tpImage";
            this.tpImage.Size = new System.Drawing.Size(522, 382);
            this.tpImage.TabIndex = 4;
            this.tpImage.Text = "Image";
            // 
            // lblImageSource
            // 
            this.lblImageSource.AutoSize = true;
            this.lblImageSource.Location = new System.Drawing.Point(15, 14);
            this.lblImageSource.Name = "lblImageSource";
            this.lblImageSource.Size = new System.Drawing.Size(134, 13);
            this.lblImageSource.TabIndex = 0;
            this.lblImageSource.Text = "Background image source:";
            // 
            // btnDatabaseImage
            // 
            this.btnDatabaseImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDatabaseImage.Enabled = false;
            this.btnDatabaseImage.Location = new System.Drawing.Point(377, 164);
            this.btnDatabaseImage.Name = "btnDatabaseImage";
            this.btnDatabaseImage.Size = new System.Drawing.Size(29, 23);
            this.btnDatabaseImage.TabIndex = 10;
            this.btnDatabaseImage.UseVisualStyleBackColor = true;
            this.btnDatabaseImage.Click += new System.EventHandler(this.btnDatabaseImage_Click);
            // 
            // cbImageBackgroundRepeat
            // 
            this.cbImageBackgroundRepeat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbImageBackgroundRepeat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImageBackgroundRepeat.FormattingEnabled = true;
            this.cbImageBackgroundRepeat.Location = new System.Drawing.Point(52, 240);
            this.cbImageBackgroundRepeat.Name = "cbImageBackgroundRepeat";
            this.cbImageBackgroundRepeat.Size = new System.Drawing.Size(389, 21);
            this.cbImageBackgroundRepeat.TabIndex = 13;
            // 
            // btnDatabaseImageExpression
            // 
            this.btnDatabaseImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDatabaseImageExpression.Location = new System.Drawing.Point(412, 164);
            this.btnDatabaseImageExpression.Name = "btnDatabaseImageExpression";
            this.btnDatabaseImageExpression.Size = new System.Drawing.Size(29, 23);
            this.btnDatabaseImageExpression.TabIndex = 11;
            this.btnDatabaseImageExpression.UseVisualStyleBackColor = true;
            this.btnDatabaseImageExpression.Click += new System.EventHandler(this.btnDatabaseImageExpression_Click);
            // 
            // lbBackgroundRepeat
            // 
            this.lbBackgroundRepeat.AutoSize = true;
            this.lbBackgroundRepeat.Location = new System.Drawing.Point(15, 214);
            this.lbBackgroundRepeat.Name = "lbBackgroundRepeat";
            this.lbBackgroundRepeat.Size = new System.Drawing.Size(101, 13);
            this.lbBackgroundRepeat.TabIndex = 12;
            this.lbBackgroundRepeat.Text = "Background repeat:";
            // 
            // cbDatabaseImage
            // 
            this.cbDatabaseImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDatabaseImage.Enabled = false;
            this.cbDatabaseImage.FormattingEnabled = true;
            this.cbDatabaseImage.Location = new System.Drawing.Point(52, 164);
            this.cbDatabaseImage.Name = "cbDatabaseImage";
            this.cbDatabaseImage.Size = new System.Drawing.Size(319, 21);
            this.cbDatabaseImage.TabIndex = 9;
            // 
            // rbImageSourceDatabase
            // 
            this.rbImageSourceDatabase.AutoSize = true;
            this.rbImageSourceDatabase.Location = new System.Drawing.Point(38, 142);
            this.rbImageSourceDatabase.Name = "rbImageSourceDatabase";
            this.rbImageSourceDatabase.Size = new System.Drawing.Size(74, 17);
            this.rbImageSourceDatabase.TabIndex = 8;
            this.rbImageSourceDatabase.Text = "Database:";
            this.rbImageSourceDatabase.UseVisualStyleBackColor = true;
            this.rbImageSourceDatabase.CheckedChanged += new System.EventHandler(this.rbImageSourceDatabase_CheckedChanged);
            // 
            // rbImageSourceEmbeded
            // 
            this.rbImageSourceEmbeded.AutoSize = true;
            this.rbImageSourceEmbeded.Location = new System.Drawing.Point(38, 39);
            this.rbImageSourceEmbeded.Name = "rbImageSourceEmbeded";
            this.rbImageSourceEmbeded.Size = new System.Drawing.Size(73, 17);
            this.rbImageSourceEmbeded.TabIndex = 1;
            this.rbImageSourceEmbeded.Text = "Embeded:";
            this.rbImageSourceEmbeded.UseVisualStyleBackColor = true;
            this.rbImageSourceEmbeded.CheckedChanged += new System.EventHandler(this.rbImageSourceEmbeded_CheckedChanged);
            // 
            // btnEmbededImageExpression
            // 
            this.btnEmbededImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEmbededImageExpression.Enabled = false;
            this.btnEmbededImageExpression.Location = new System.Drawing.Point(412, 61);
            this.btnEmbededImageExpression.Name = "btnEmbededImageExpression";
            this.btnEmbededImageExpression.Size = new System.Drawing.Size(29, 23);
            this.btnEmbededImageExpression.TabIndex = 4;
            this.btnEmbededImageExpression.UseVisualStyleBackColor = true;
            this.btnEmbededImageExpression.Click += new System.EventHandler(this.btnEmbededImageExpression_Click);
            // 
            // cbEmbededImage
            // 
            this.cbEmbededImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbEmbededImage.Enabled = false;
            this.cbEmbededImage.FormattingEnabled = true;
            this.cbEmbededImage.Location = new System.Drawing.Point(52, 61);
            this.cbEmbededImage.Name = "cbEmbededImage";
            this.cbEmbededImage.Size = new System.Drawing.Size(319, 21);
            this.cbEmbededImage.TabIndex = 2;
            // 
            // btnExternalImageExpression
            // 
            this.btnExternalImageExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExternalImageExpression.Enabled = false;
            this.btnExternalImageExpression.Location = new System.Drawing.Point(412, 111);
            this.btnExternalImageExpression.Name = "btnExternalImageExpression";
            this.btnExternalImageExpression.Size = new System.Drawing.Size(29, 23);
            this.btnExternalImageExpression.TabIndex = 7;
            this.btnExternalImageExpression.UseVisualStyleBackColor = true;
            this.btnExternalImageExpression.Click += new System.EventHandler(this.btnExternalImageExpression_Click);
            // 
            // rbImageSourceExternal
            // 
            this.rbImageSourceExternal.AutoSize = true;
            this.rbImageSourceExternal.Location = new System.Drawing.Point(37, 90);
            this.rbImageSourceExternal.Name = "rbImageSourceExternal";
            this.rbImageSourceExternal.Size = new System.Drawing.Size(66, 17);
            this.rbImageSourceExternal.TabIndex = 5;
            this.rbImageSourceExternal.Text = "External:";
            this.rbImageSourceExternal.UseVisualStyleBackColor = true;
            this.rbImageSourceExternal.CheckedChanged += new System.EventHandler(this.rbExternalImage_CheckedChanged);
            // 
            // btnEmbededImage
            // 
            this.btnEmbededImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEmbededImage.Location = new System.Drawing.Point(377, 61);
            this.btnEmbededImage.Name = "btnEmbededImage";
            this.btnEmbededImage.Size = new System.Drawing.Size(29, 23);
            this.btnEmbededImage.TabIndex = 3;
            this.btnEmbededImage.UseVisualStyleBackColor = true;
            this.btnEmbededImage.Click += new System.EventHandler(this.btnEmbededImage_Click);
            // 
            // cbExternalImage
            // 
            this.cbExternalImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbExternalImage.Enabled = false;
            this.cbExternalImage.FormattingEnabled = true;
            this.cbExternalImage.Location = new System.Drawing.Point(52, 111);
            this.cbExternalImage.Name = "cbExternalImage";
            this.cbExternalImage.Size = new System.Drawing.Size(354, 21);
            this.cbExternalImage.TabIndex = 6;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(379, 425);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(460, 425);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnPastStyle
            // 
            this.btnPastStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPastStyle.Location = new System.Drawing.Point(298, 425);
            this.btnPastStyle.Name = "btnPastStyle";
            this.btnPastStyle.Size = new System.Drawing.Size(75, 23);
            this.btnPastStyle.TabIndex = 3;
            this.btnPastStyle.Text = "Past style";
            this.btnPastStyle.UseVisualStyleBackColor = true;
            this.btnPastStyle.Click += new System.EventHandler(this.btnPastStyle_Click);
            // 
            // btnCopyStyle
            // 
            this.btnCopyStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyStyle.Location = new System.Drawing.Point(217, 425);
            this.btnCopyStyle.Name = "btnCopyStyle";
            this.btnCopyStyle.Size = new System.Drawing.Size(75, 23);
            this.btnCopyStyle.TabIndex = 2;
            this.btnCopyStyle.Text = "Copy style";
            this.btnCopyStyle.UseVisualStyleBackColor = true;
            this.btnCopyStyle.Click += new System.EventHandler(this.btnCopyStyle_Click);
            // 
            // btnEditStyleList
            // 
            this.btnEditStyleList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditStyleList.Location = new System.Drawing.Point(79, 425);
            this.btnEditStyleList.Name = "btnEditStyleList";
            this.btnEditStyleList.Size = new System.Drawing.Size(132, 23);
            this.btnEditStyleList.TabIndex = 1;
            this.btnEditStyleList.Text = "$Edit style list";
            this.btnEditStyleList.UseVisualStyleBackColor = true;
            this.btnEditStyleList.Click += new System.EventHandler(this.btnEditStyleList_Click);
            // 
            // StyleProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(546, 454);
            this.Controls.Add(this.btnEditStyleList);
            this.Controls.Add(this.btnCopyStyle);
            this.Controls.Add(this.btnPastStyle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(469, 488);
            this.Name = "StyleProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "StyleProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StyleProperties_FormClosing);
            this.tabControl.ResumeLayout(false);
            this.tpFill.ResumeLayout(false);
            this.tpFill.PerformLayout();
            this.tpFont.ResumeLayout(false);
            this.tpFont.PerformLayout();
            this.tpBorderAndLine.ResumeLayout(false);
            this.tpBorderAndLine.PerformLayout();
            this.pBorderDetails.ResumeLayout(false);
            this.pBorderDetails.PerformLayout();
            this.tpPadding.ResumeLayout(false);
            this.tpPadding.PerformLayout();
            this.tpImage.ResumeLayout(false);
            this.tpImage.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
