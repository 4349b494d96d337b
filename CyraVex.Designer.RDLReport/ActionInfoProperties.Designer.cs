namespace CyraVex.Designer.RDLReport
{
  partial class ActionInfoProperties
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.OKButton = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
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
      this.SuspendLayout();
      // 
      // OKButton
      // 
      this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.OKButton.Location = new System.Drawing.Point(340, 220);
      this.OKButton.Name = "OKButton";
      this.OKButton.Size = new System.Drawing.Size(75, 23);
      this.OKButton.TabIndex = 11;
      this.OKButton.Text = "OK";
      this.OKButton.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(421, 220);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 12;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnNavigationGoToReportParameters
      // 
      this.btnNavigationGoToReportParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnNavigationGoToReportParameters.Enabled = false;
      this.btnNavigationGoToReportParameters.Location = new System.Drawing.Point(407, 158);
      this.btnNavigationGoToReportParameters.Name = "btnNavigationGoToReportParameters";
      this.btnNavigationGoToReportParameters.Size = new System.Drawing.Size(89, 23);
      this.btnNavigationGoToReportParameters.TabIndex = 10;
      this.btnNavigationGoToReportParameters.Text = "Parameters";
      this.btnNavigationGoToReportParameters.UseVisualStyleBackColor = true;
      this.btnNavigationGoToReportParameters.Click += new System.EventHandler(this.btnNavigationGoToReportParameters_Click);
      // 
      // btnNavigationGoToReportExpression
      // 
      this.btnNavigationGoToReportExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnNavigationGoToReportExpression.Enabled = false;
      this.btnNavigationGoToReportExpression.Location = new System.Drawing.Point(372, 158);
      this.btnNavigationGoToReportExpression.Name = "btnNavigationGoToReportExpression";
      this.btnNavigationGoToReportExpression.Size = new System.Drawing.Size(29, 23);
      this.btnNavigationGoToReportExpression.TabIndex = 9;
      this.btnNavigationGoToReportExpression.Text = "...";
      this.btnNavigationGoToReportExpression.UseVisualStyleBackColor = true;
      this.btnNavigationGoToReportExpression.Click += new System.EventHandler(this.btnNavigationGoToReportExpression_Click);
      // 
      // tbNavigationGoToReport
      // 
      this.tbNavigationGoToReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbNavigationGoToReport.Enabled = false;
      this.tbNavigationGoToReport.Location = new System.Drawing.Point(31, 160);
      this.tbNavigationGoToReport.Name = "tbNavigationGoToReport";
      this.tbNavigationGoToReport.ReadOnly = true;
      this.tbNavigationGoToReport.Size = new System.Drawing.Size(335, 20);
      this.tbNavigationGoToReport.TabIndex = 8;
      // 
      // rbNavigationGoToReport
      // 
      this.rbNavigationGoToReport.AutoSize = true;
      this.rbNavigationGoToReport.Location = new System.Drawing.Point(12, 136);
      this.rbNavigationGoToReport.Name = "rbNavigationGoToReport";
      this.rbNavigationGoToReport.Size = new System.Drawing.Size(84, 17);
      this.rbNavigationGoToReport.TabIndex = 7;
      this.rbNavigationGoToReport.Text = "Go to report:";
      this.rbNavigationGoToReport.UseVisualStyleBackColor = true;
      this.rbNavigationGoToReport.CheckedChanged += new System.EventHandler(this.rbNavigationGoToReport_CheckedChanged);
      // 
      // btnNavigationGoToHyperlink
      // 
      this.btnNavigationGoToHyperlink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnNavigationGoToHyperlink.Enabled = false;
      this.btnNavigationGoToHyperlink.Location = new System.Drawing.Point(467, 107);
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
      this.cbNavigationGoToHyperlink.Location = new System.Drawing.Point(31, 109);
      this.cbNavigationGoToHyperlink.Name = "cbNavigationGoToHyperlink";
      this.cbNavigationGoToHyperlink.Size = new System.Drawing.Size(430, 21);
      this.cbNavigationGoToHyperlink.TabIndex = 5;
      // 
      // rbNavigationGoToHyperlink
      // 
      this.rbNavigationGoToHyperlink.AutoSize = true;
      this.rbNavigationGoToHyperlink.Location = new System.Drawing.Point(11, 87);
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
      this.btnNavigationGoToBookmark.Location = new System.Drawing.Point(467, 60);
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
      this.cbNavigationGoToBookmark.Location = new System.Drawing.Point(31, 60);
      this.cbNavigationGoToBookmark.Name = "cbNavigationGoToBookmark";
      this.cbNavigationGoToBookmark.Size = new System.Drawing.Size(430, 21);
      this.cbNavigationGoToBookmark.TabIndex = 2;
      // 
      // rbNavigationGoToBookmark
      // 
      this.rbNavigationGoToBookmark.AutoSize = true;
      this.rbNavigationGoToBookmark.Location = new System.Drawing.Point(12, 36);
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
      this.rbNavigationNone.Location = new System.Drawing.Point(12, 12);
      this.rbNavigationNone.Name = "rbNavigationNone";
      this.rbNavigationNone.Size = new System.Drawing.Size(51, 17);
      this.rbNavigationNone.TabIndex = 0;
      this.rbNavigationNone.TabStop = true;
      this.rbNavigationNone.Text = "None";
      this.rbNavigationNone.UseVisualStyleBackColor = true;
      // 
      // ActionInfoProperties
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(508, 259);
      this.Controls.Add(this.btnNavigationGoToReportParameters);
      this.Controls.Add(this.btnNavigationGoToReportExpression);
      this.Controls.Add(this.tbNavigationGoToReport);
      this.Controls.Add(this.rbNavigationGoToReport);
      this.Controls.Add(this.btnNavigationGoToHyperlink);
      this.Controls.Add(this.cbNavigationGoToHyperlink);
      this.Controls.Add(this.rbNavigationGoToHyperlink);
      this.Controls.Add(this.btnNavigationGoToBookmark);
      this.Controls.Add(this.cbNavigationGoToBookmark);
      this.Controls.Add(this.rbNavigationGoToBookmark);
      this.Controls.Add(this.rbNavigationNone);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.OKButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ActionInfoProperties";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Action properties";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ActionInfoProperties_FormClosing);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnNavigationGoToReportParameters;
    private System.Windows.Forms.Button btnNavigationGoToReportExpression;
    private System.Windows.Forms.TextBox tbNavigationGoToReport;
    private System.Windows.Forms.RadioButton rbNavigationGoToReport;
    private System.Windows.Forms.Button btnNavigationGoToHyperlink;
    private System.Windows.Forms.ComboBox cbNavigationGoToHyperlink;
    private System.Windows.Forms.RadioButton rbNavigationGoToHyperlink;
    private System.Windows.Forms.Button btnNavigationGoToBookmark;
    private System.Windows.Forms.ComboBox cbNavigationGoToBookmark;
    private System.Windows.Forms.RadioButton rbNavigationGoToBookmark;
    private System.Windows.Forms.RadioButton rbNavigationNone;


  }
}
