/*
 * A modal Windows Forms dialog that edits one table row's visibility: the initial state (visible,
 * hidden, or a conditional expression) and an optional report item that toggles it. The data
 * constructor fills the controls from the row through LoadData, converting the stored expression
 * into display text for the row's data set. When the form closes with an OK result, SaveData
 * writes the controls back into the same row object and the document's toggle-item bookkeeping is
 * refreshed. Any other result leaves the row untouched, and the parameterless constructor only
 * builds and localizes the controls.
 */
using CyraVex.Document.Template.RDLReport;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;


using Res = CyraVex.Resources;

namespace CyraVex.Designer.RDLReport
{
  public class TableRowProperties : System.Windows.Forms.Form
  {
    /// <summary>
    /// Edited in place: SaveData writes straight into this row's Visibility, so changes show up
    /// wherever the row is referenced.
    /// </summary>
    private TableRow        row = null;
    private ReportLayout    reportLayout = null;
    private string          expression = "";
    /// <summary>
    /// Display text of the row's data set, passed both to the expression editor and to the
    /// value/text conversions so both resolve field references against the same data set.
    /// </summary>
    private string          dataSetText = "";

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage tpVisibility;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label lblVisibilityInitialVisibility;
    private System.Windows.Forms.Button btnVisibilityExpression;
    private System.Windows.Forms.TextBox tbVisibilityExpression;
    private System.Windows.Forms.RadioButton rbVisibilityExpression;
    private System.Windows.Forms.RadioButton rbVisibilityHidden;
    private System.Windows.Forms.RadioButton rbVisibilityVisible;
    private System.Windows.Forms.ComboBox cbVisibilityReportItem;
    private System.Windows.Forms.Label lblVisibilityReportItem;
    private System.Windows.Forms.CheckBox cbVisibilityCanBeToggled;

    public TableRowProperties()
    {
      InitializeComponent();

      LoadTextResources();
      LoadImageResources();
    }
    /// <summary>
    /// Chains to this() so the controls exist and are localized before LoadData sets their state;
    /// reportLayout is dereferenced at once, so it must not be null.
    /// </summary>
    public TableRowProperties(TableRow row, string dataSetName, ReportLayout reportLayout)
      : this()
    {
      this.row = row;
      this.reportLayout = reportLayout;
      this.dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);

      LoadData();
    }

    private void btnVisibilityExpression_Click(object sender, System.EventArgs e)
    {
      this.EditTextBoxExpression(this.tbVisibilityExpression);
    }
    private void cbVisibilityCanBeToggled_CheckedChanged(object sender, System.EventArgs e)
    {
      // The report item box is enabled only while toggling is checked, and SaveData ignores its
      // text otherwise.
      this.cbVisibilityReportItem.Enabled = this.cbVisibilityCanBeToggled.Checked;
    }
    private void EditTextBoxExpression(System.Windows.Forms.TextBox tb)
    {
      EditExpression ee = new EditExpression();
      // An empty box seeds the editor with "= ", and a result that trims to "=" (for example that
      // seed returned unchanged) clears the box instead of saving a bare "=".
      if (string.IsNullOrEmpty(tb.Text))
        ee.InitialValue = "= ";
      else
        ee.InitialValue = tb.Text;
      ee.Report = (this.reportLayout != null ? this.reportLayout.Document.Report : null);
      ee.ConstList = null;
      ee.DataSetText = this.dataSetText;
      if (ee.ShowDialog() == DialogResult.OK)
        tb.Text = (ee.Value.Trim() == "=" ? "" : ee.Value);
    }
    private void LoadTextResources()
    {
      this.btnOK.Text                 = Res.Text.Get("OK");
      this.btnCancel.Text             = Res.Text.Get("CANCEL");

      this.expression                 = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.<Expression...>");
      this.tpVisibility.Text          = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.Visibility");
      this.rbVisibilityExpression.Text= Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
      this.rbVisibilityHidden.Text    = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.Hidden");
      this.rbVisibilityVisible.Text   = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.Visible");
      this.lblVisibilityInitialVisibility.Text = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.InitialVisibility")  + ":";
      this.lblVisibilityReportItem.Text        = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.ReportItem")          + ":";
      this.cbVisibilityCanBeToggled.Text       = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");
      
      this.Text                       = Res.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.TableRowProperties");
    }
    private void LoadImageResources()
    {
      this.btnVisibilityExpression.Image   = Res.Graphic.GetLocalIcon16 (Assembly.GetExecutingAssembly (), "Design.Report.Expression.ico").ToBitmap();
    }
    private void LoadData()
    {
      // A non-empty expression takes precedence over the Hidden flag. Checking a radio fires its
      // CheckedChanged handler, which enables the expression box and button.
      if (!string.IsNullOrEmpty(this.row.Visibility.Expression))
      {
        this.rbVisibilityExpression.Checked = true;
        this.tbVisibilityExpression.Text    = this.reportLayout.Document.ConvertValues2Texts (this.dataSetText, row.Visibility.Expression);
      }
      else if (this.row.Visibility.Hidden)
        this.rbVisibilityHidden.Checked     = true;
      else
        this.rbVisibilityVisible.Checked    = true;
      // Checking the box raises its handler and enables the combo. The text is set before the
      // items are added, so a saved item that is missing from the list still appears as typed
      // text.
      if (!string.IsNullOrEmpty(this.row.Visibility.ToggleItem))
      {
        this.cbVisibilityCanBeToggled.Checked = true;
        this.cbVisibilityReportItem.Text      = this.row.Visibility.ToggleItem;
      }

      List<string> toggleItemList = reportLayout.Document.GetVisibilityToggleItems(this.row);
      foreach (string item in toggleItemList)
        this.cbVisibilityReportItem.Items.Add (item);
    }
    private void rbVisibilityExpression_CheckedChanged(object sender, System.EventArgs e)
    {
      this.tbVisibilityExpression.Enabled     = this.rbVisibilityExpression.Checked;
      this.btnVisibilityExpression.Enabled    = this.rbVisibilityExpression.Checked;
    }
    private void SaveData()
    {
      // If Expression is chosen but the box is empty, this falls to the else branch. The
      // expression is cleared and Hidden becomes false, so the row is saved as visible. When an
      // expression is saved, Hidden keeps its old value.
      if (this.rbVisibilityExpression.Checked && !string.IsNullOrEmpty(this.tbVisibilityExpression.Text))
      {
        this.row.Visibility.Expression  = this.reportLayout.Document.ConvertTexts2Values (this.dataSetText, this.tbVisibilityExpression.Text);
      }
      else
      {
        this.row.Visibility.Expression  = "";
        this.row.Visibility.Hidden      = this.rbVisibilityHidden.Checked;
      }

      // A toggle item is stored only when the box is checked and a name is present; otherwise it
      // is reset to an empty string.
      if (this.cbVisibilityCanBeToggled.Checked && !string.IsNullOrEmpty(this.cbVisibilityReportItem.Text))
        this.row.Visibility.ToggleItem  = this.cbVisibilityReportItem.Text;
      else
        this.row.Visibility.ToggleItem  = "";
    }
    /// <summary>
    /// Runs on every close, but only an OK result (set by btnOK) commits. The document update
    /// follows SaveData so that it sees the new ToggleItem.
    /// </summary>
    private void TableProperties_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      if (this.DialogResult == DialogResult.OK)
      {
        this.SaveData();
        this.reportLayout.Document.UpdateVisibilityToggleItems();
      }
    }

    protected override void Dispose( bool disposing )
    {
      if (disposing)
        if (components != null)
          components.Dispose();

      base.Dispose (disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The controls start disabled with Visible checked. LoadData and the CheckedChanged handlers
    /// then set the real state, and LoadTextResources replaces these literal texts.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabControl = new System.Windows.Forms.TabControl();
      this.tpVisibility = new System.Windows.Forms.TabPage();
      this.cbVisibilityReportItem = new System.Windows.Forms.ComboBox();
      this.lblVisibilityReportItem = new System.Windows.Forms.Label();
      this.cbVisibilityCanBeToggled = new System.Windows.Forms.CheckBox();
      this.lblVisibilityInitialVisibility = new System.Windows.Forms.Label();
      this.btnVisibilityExpression = new System.Windows.Forms.Button();
      this.tbVisibilityExpression = new System.Windows.Forms.TextBox();
      this.rbVisibilityExpression = new System.Windows.Forms.RadioButton();
      this.rbVisibilityHidden = new System.Windows.Forms.RadioButton();
      this.rbVisibilityVisible = new System.Windows.Forms.RadioButton();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.tabControl.SuspendLayout();
      this.tpVisibility.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl
      // 
      this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControl.Controls.Add(this.tpVisibility);
      this.tabControl.Location = new System.Drawing.Point(10, 10);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(416, 255);
      this.tabControl.TabIndex = 0;
      // 
      // tpVisibility
      // 
      this.tpVisibility.BackColor = System.Drawing.SystemColors.ButtonFace;
      this.tpVisibility.Controls.Add(this.cbVisibilityReportItem);
      this.tpVisibility.Controls.Add(this.lblVisibilityReportItem);
      this.tpVisibility.Controls.Add(this.cbVisibilityCanBeToggled);
      this.tpVisibility.Controls.Add(this.lblVisibilityInitialVisibility);
      this.tpVisibility.Controls.Add(this.btnVisibilityExpression);
      this.tpVisibility.Controls.Add(this.tbVisibilityExpression);
      this.tpVisibility.Controls.Add(this.rbVisibilityExpression);
      this.tpVisibility.Controls.Add(this.rbVisibilityHidden);
      this.tpVisibility.Controls.Add(this.rbVisibilityVisible);
      this.tpVisibility.Location = new System.Drawing.Point(4, 22);
      this.tpVisibility.Name = "tpVisibility";
      this.tpVisibility.Padding = new System.Windows.Forms.Padding(3);
      this.tpVisibility.Size = new System.Drawing.Size(408, 229);
      this.tpVisibility.TabIndex = 1;
      this.tpVisibility.Text = "Visibility";
      // 
      // cbVisibilityReportItem
      // 
      this.cbVisibilityReportItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cbVisibilityReportItem.Enabled = false;
      this.cbVisibilityReportItem.FormattingEnabled = true;
      this.cbVisibilityReportItem.Location = new System.Drawing.Point(25, 187);
      this.cbVisibilityReportItem.Name = "cbVisibilityReportItem";
      this.cbVisibilityReportItem.Size = new System.Drawing.Size(228, 21);
      this.cbVisibilityReportItem.TabIndex = 8;
      // 
      // lblVisibilityReportItem
      // 
      this.lblVisibilityReportItem.AutoSize = true;
      this.lblVisibilityReportItem.Enabled = false;
      this.lblVisibilityReportItem.Location = new System.Drawing.Point(22, 170);
      this.lblVisibilityReportItem.Name = "lblVisibilityReportItem";
      this.lblVisibilityReportItem.Size = new System.Drawing.Size(64, 13);
      this.lblVisibilityReportItem.TabIndex = 7;
      this.lblVisibilityReportItem.Text = "Report item:";
      // 
      // cbVisibilityCanBeToggled
      // 
      this.cbVisibilityCanBeToggled.AutoSize = true;
      this.cbVisibilityCanBeToggled.Location = new System.Drawing.Point(10, 150);
      this.cbVisibilityCanBeToggled.Name = "cbVisibilityCanBeToggled";
      this.cbVisibilityCanBeToggled.Size = new System.Drawing.Size(241, 17);
      this.cbVisibilityCanBeToggled.TabIndex = 6;
      this.cbVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
      this.cbVisibilityCanBeToggled.UseVisualStyleBackColor = true;
      this.cbVisibilityCanBeToggled.CheckedChanged += new System.EventHandler(this.cbVisibilityCanBeToggled_CheckedChanged);
      // 
      // lblVisibilityInitialVisibility
      // 
      this.lblVisibilityInitialVisibility.AutoSize = true;
      this.lblVisibilityInitialVisibility.Location = new System.Drawing.Point(7, 21);
      this.lblVisibilityInitialVisibility.Name = "lblVisibilityInitialVisibility";
      this.lblVisibilityInitialVisibility.Size = new System.Drawing.Size(72, 13);
      this.lblVisibilityInitialVisibility.TabIndex = 0;
      this.lblVisibilityInitialVisibility.Text = "Initial visibility:";
      // 
      // btnVisibilityExpression
      // 
      this.btnVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnVisibilityExpression.Enabled = false;
      this.btnVisibilityExpression.Location = new System.Drawing.Point(367, 81);
      this.btnVisibilityExpression.Name = "btnVisibilityExpression";
      this.btnVisibilityExpression.Size = new System.Drawing.Size(29, 23);
      this.btnVisibilityExpression.TabIndex = 5;
      this.btnVisibilityExpression.UseVisualStyleBackColor = true;
      this.btnVisibilityExpression.Click += new System.EventHandler(this.btnVisibilityExpression_Click);
      // 
      // tbVisibilityExpression
      // 
      this.tbVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbVisibilityExpression.Enabled = false;
      this.tbVisibilityExpression.Location = new System.Drawing.Point(219, 82);
      this.tbVisibilityExpression.Name = "tbVisibilityExpression";
      this.tbVisibilityExpression.Size = new System.Drawing.Size(133, 20);
      this.tbVisibilityExpression.TabIndex = 4;
      // 
      // rbVisibilityExpression
      // 
      this.rbVisibilityExpression.AutoSize = true;
      this.rbVisibilityExpression.Location = new System.Drawing.Point(25, 85);
      this.rbVisibilityExpression.Name = "rbVisibilityExpression";
      this.rbVisibilityExpression.Size = new System.Drawing.Size(79, 17);
      this.rbVisibilityExpression.TabIndex = 3;
      this.rbVisibilityExpression.Text = "Expression:";
      this.rbVisibilityExpression.UseVisualStyleBackColor = true;
      this.rbVisibilityExpression.CheckedChanged += new System.EventHandler(this.rbVisibilityExpression_CheckedChanged);
      // 
      // rbVisibilityHidden
      // 
      this.rbVisibilityHidden.AutoSize = true;
      this.rbVisibilityHidden.Location = new System.Drawing.Point(25, 61);
      this.rbVisibilityHidden.Name = "rbVisibilityHidden";
      this.rbVisibilityHidden.Size = new System.Drawing.Size(59, 17);
      this.rbVisibilityHidden.TabIndex = 2;
      this.rbVisibilityHidden.Text = "Hidden";
      this.rbVisibilityHidden.UseVisualStyleBackColor = true;
      // 
      // rbVisibilityVisible
      // 
      this.rbVisibilityVisible.AutoSize = true;
      this.rbVisibilityVisible.Checked = true;
      this.rbVisibilityVisible.Location = new System.Drawing.Point(25, 37);
      this.rbVisibilityVisible.Name = "rbVisibilityVisible";
      this.rbVisibilityVisible.Size = new System.Drawing.Size(55, 17);
      this.rbVisibilityVisible.TabIndex = 1;
      this.rbVisibilityVisible.TabStop = true;
      this.rbVisibilityVisible.Text = "Visible";
      this.rbVisibilityVisible.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(269, 271);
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
      this.btnCancel.Location = new System.Drawing.Point(350, 271);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // TableRowProperties
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(441, 304);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.tabControl);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(449, 338);
      this.Name = "TableRowProperties";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "TableColumnProperties";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TableProperties_FormClosing);
      this.tabControl.ResumeLayout(false);
      this.tpVisibility.ResumeLayout(false);
      this.tpVisibility.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
