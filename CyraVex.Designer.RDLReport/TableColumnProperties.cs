/*
 * A dialog that edits one table column's visibility. The visibility is a choice of visible, hidden
 * or a conditional expression, plus an optional report item that can toggle it. The three-argument
 * constructor converts the column's stored expression into display text through the document,
 * using the data set text. It also fills the list of toggle candidates. The expression button
 * opens EditExpression on the text box. When the form closes with OK, SaveData converts the text
 * back and writes it to the column, and then the document refreshes its toggle items.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyraVex.Document;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;

#endregion

namespace CyraVex.Designer.RDLReport
{
	public class TableColumnProperties : Form
	{
		private CyraVex.Document.Template.RDLReport.TableColumn column;

		private string dataSetText;
		private string expression = "";
		private ReportLayout reportLayout;

		#region Form Elements

		private IContainer components;
		private TabControl tabControl;

		private TabPage tpVisibility;

		private Button btnOK;
		private Button btnCancel;

		private Label lblVisibilityInitialVisibility;

		private Button btnVisibilityExpression;
		private TextBox tbVisibilityExpression;
		private RadioButton rbVisibilityExpression;
		private RadioButton rbVisibilityHidden;
		private RadioButton rbVisibilityVisible;

		private ComboBox cbVisibilityReportItem;
		private Label lblVisibilityReportItem;
		private CheckBox cbVisibilityCanBeToggled;

		#endregion

		#region Constructor

		/// <summary>
		/// Builds controls, texts and the icon only. Column and reportLayout stay null, so LoadData
		/// and SaveData depend on the other constructor.
		/// </summary>
		public TableColumnProperties()
		{
			InitializeComponent();
			LoadTextResources();
			LoadImageResources();
		}

		public TableColumnProperties(CyraVex.Document.Template.RDLReport.TableColumn column, string dataSetName, ReportLayout reportLayout) : this()
		{
			this.column = column;
			this.reportLayout = reportLayout;

			// The converted data set text is computed once here and reused by loading, saving and
			// the expression editor.
			dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);
			LoadData();
		}

		#endregion

		private void btnVisibilityExpression_Click(object sender, EventArgs e)
		{
			EditTextBoxExpression(tbVisibilityExpression);
		}

		private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
		{
			cbVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
		}

		private void EditTextBoxExpression(TextBox tb)
		{
			EditExpression editExpression = new EditExpression();
			if (string.IsNullOrEmpty(tb.Text))
			{
				// An empty box opens the editor with a bare "= " prompt.
				editExpression.InitialValue = "= ";
			}
			else
			{
				editExpression.InitialValue = tb.Text;
			}
			// If reportLayout is null, the null-conditional passes a null Report instead of
			// throwing.
			editExpression.Report = reportLayout?.Document.Report;
			editExpression.ConstList = null;
			editExpression.DataSetText = dataSetText;
			if (editExpression.ShowDialog() == DialogResult.OK)
			{
				// A result that trims to just "=" is stored as empty. For example, accepting the
				// untouched "= " prompt leaves no expression behind.
				tb.Text = editExpression.Value.Trim() == "=" ? "" : editExpression.Value;
			}
		}

		private void LoadData()
		{
			// A non-empty expression takes precedence over the Hidden flag, whatever that flag
			// holds.
			if (!string.IsNullOrEmpty(column.Visibility.Expression))
			{
				// Setting Checked fires rbVisibilityExpression_CheckedChanged, which enables the
				// text box and its button.
				rbVisibilityExpression.Checked = true;
				tbVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, column.Visibility.Expression);
			}
			else if (column.Visibility.Hidden)
			{
				rbVisibilityHidden.Checked = true;
			}
			else
			{
				rbVisibilityVisible.Checked = true;
			}

			if (!string.IsNullOrEmpty(column.Visibility.ToggleItem))
			{
				// Checking the box fires its CheckedChanged handler, which enables the report item
				// combo box before its text is set.
				cbVisibilityCanBeToggled.Checked = true;
				cbVisibilityReportItem.Text = column.Visibility.ToggleItem;
			}

			// Candidates are added after the stored toggle item's text is set, so that text
			// appears even if it is not in the list.
			foreach (string item in reportLayout.Document.GetVisibilityToggleItems(column))
			{
				cbVisibilityReportItem.Items.Add(item);
			}
		}

		private void LoadImageResources()
		{
			btnVisibilityExpression.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
		}

		private void LoadTextResources()
		{
			btnOK.Text = CyraVex.Resources.Text.Get("OK");
			btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");

			expression = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");

			// Visibility
			tpVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
			rbVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
			rbVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
			rbVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visible");
			lblVisibilityInitialVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
			lblVisibilityReportItem.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
			cbVisibilityCanBeToggled.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");

			this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableColumnProperties");
		}

		private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
		{
			tbVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
			btnVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
		}

		private void SaveData()
		{
			// If Expression is chosen but the box is empty, control falls to the else branch.
			// Expression is cleared and Hidden takes rbVisibilityHidden.Checked, which is false
			// here, so the column ends up visible.
			if (rbVisibilityExpression.Checked && !string.IsNullOrEmpty(tbVisibilityExpression.Text))
			{
				column.Visibility.Expression = reportLayout.Document.ConvertTexts2Values(dataSetText, tbVisibilityExpression.Text);
			}
			else
			{
				column.Visibility.Expression = "";
				column.Visibility.Hidden = rbVisibilityHidden.Checked;
			}

			// A toggle item is kept only when the box is checked and a name was entered. Otherwise
			// it is cleared.
			if (cbVisibilityCanBeToggled.Checked && !string.IsNullOrEmpty(cbVisibilityReportItem.Text))
			{
				column.Visibility.ToggleItem = cbVisibilityReportItem.Text;
			}
			else
			{
				column.Visibility.ToggleItem = "";
			}
		}

		private void TableProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				SaveData();
				// Runs after SaveData so that the document sees this column's new ToggleItem.
				reportLayout.Document.UpdateVisibilityToggleItems();
			}
		}

		#region Form Designer Stuff

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tabControl = new TabControl();
			this.tpVisibility = new TabPage();
			this.cbVisibilityReportItem = new ComboBox();
			this.lblVisibilityReportItem = new Label();
			this.cbVisibilityCanBeToggled = new CheckBox();
			this.lblVisibilityInitialVisibility = new Label();
			this.btnVisibilityExpression = new Button();
			this.tbVisibilityExpression = new TextBox();
			this.rbVisibilityExpression = new RadioButton();
			this.rbVisibilityHidden = new RadioButton();
			this.rbVisibilityVisible = new RadioButton();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.tabControl.SuspendLayout();
			this.tpVisibility.SuspendLayout();
			this.SuspendLayout();
			//
			// tabControl
			//
			this.tabControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tpVisibility);
			this.tabControl.Location = new Point(10, 10);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new Size(416, 255);
			this.tabControl.TabIndex = 0;
			//
			// tpVisibility
			//
			this.tpVisibility.BackColor = SystemColors.ButtonFace;
			this.tpVisibility.Controls.Add(this.cbVisibilityReportItem);
			this.tpVisibility.Controls.Add(this.lblVisibilityReportItem);
			this.tpVisibility.Controls.Add(this.cbVisibilityCanBeToggled);
			this.tpVisibility.Controls.Add(this.lblVisibilityInitialVisibility);
			this.tpVisibility.Controls.Add(this.btnVisibilityExpression);
			this.tpVisibility.Controls.Add(this.tbVisibilityExpression);
			this.tpVisibility.Controls.Add(this.rbVisibilityExpression);
			this.tpVisibility.Controls.Add(this.rbVisibilityHidden);
			this.tpVisibility.Controls.Add(this.rbVisibilityVisible);
			this.tpVisibility.Location = new Point(4, 22);
			this.tpVisibility.Name = "tpVisibility";
			this.tpVisibility.Padding = new Padding(3);
			this.tpVisibility.Size = new Size(408, 229);
			this.tpVisibility.TabIndex = 1;
			this.tpVisibility.Text = "Visibility";
			//
			// cbVisibilityReportItem
			//
			this.cbVisibilityReportItem.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.cbVisibilityReportItem.Enabled = false;
			this.cbVisibilityReportItem.FormattingEnabled = true;
			this.cbVisibilityReportItem.Location = new Point(25, 187);
			this.cbVisibilityReportItem.Name = "cbVisibilityReportItem";
			this.cbVisibilityReportItem.Size = new Size(228, 21);
			this.cbVisibilityReportItem.TabIndex = 8;
			//
			// lblVisibilityReportItem
			//
			this.lblVisibilityReportItem.AutoSize = true;
			this.lblVisibilityReportItem.Enabled = false;
			this.lblVisibilityReportItem.Location = new Point(22, 170);
			this.lblVisibilityReportItem.Name = "lblVisibilityReportItem";
			this.lblVisibilityReportItem.Size = new Size(64, 13);
			this.lblVisibilityReportItem.TabIndex = 7;
			this.lblVisibilityReportItem.Text = "Report item:";
			//
			// cbVisibilityCanBeToggled
			//
			this.cbVisibilityCanBeToggled.AutoSize = true;
			this.cbVisibilityCanBeToggled.Location = new Point(10, 150);
			this.cbVisibilityCanBeToggled.Name = "cbVisibilityCanBeToggled";
			this.cbVisibilityCanBeToggled.Size = new Size(241, 17);
			this.cbVisibilityCanBeToggled.TabIndex = 6;
			this.cbVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
			this.cbVisibilityCanBeToggled.UseVisualStyleBackColor = true;
			this.cbVisibilityCanBeToggled.CheckedChanged += this.cbVisibilityCanBeToggled_CheckedChanged;
			//
			// lblVisibilityInitialVisibility
			//
			this.lblVisibilityInitialVisibility.AutoSize = true;
			this.lblVisibilityInitialVisibility.Location = new Point(7, 21);
			this.lblVisibilityInitialVisibility.Name = "lblVisibilityInitialVisibility";
			this.lblVisibilityInitialVisibility.Size = new Size(72, 13);
			this.lblVisibilityInitialVisibility.TabIndex = 0;
			this.lblVisibilityInitialVisibility.Text = "Initial visibility:";
			//
			// btnVisibilityExpression
			//
			this.btnVisibilityExpression.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnVisibilityExpression.Enabled = false;
			this.btnVisibilityExpression.Location = new Point(367, 81);
			this.btnVisibilityExpression.Name = "btnVisibilityExpression";
			this.btnVisibilityExpression.Size = new Size(29, 23);
			this.btnVisibilityExpression.TabIndex = 5;
			this.btnVisibilityExpression.UseVisualStyleBackColor = true;
			this.btnVisibilityExpression.Click += this.btnVisibilityExpression_Click;
			//
			// tbVisibilityExpression
			//
			this.tbVisibilityExpression.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.tbVisibilityExpression.Enabled = false;
			this.tbVisibilityExpression.Location = new Point(215, 82);
			this.tbVisibilityExpression.Name = "tbVisibilityExpression";
			this.tbVisibilityExpression.Size = new Size(142, 20);
			this.tbVisibilityExpression.TabIndex = 4;
			//
			// rbVisibilityExpression
			//
			this.rbVisibilityExpression.AutoSize = true;
			this.rbVisibilityExpression.Location = new Point(25, 85);
			this.rbVisibilityExpression.Name = "rbVisibilityExpression";
			this.rbVisibilityExpression.Size = new Size(79, 17);
			this.rbVisibilityExpression.TabIndex = 3;
			this.rbVisibilityExpression.Text = "Expression:";
			this.rbVisibilityExpression.UseVisualStyleBackColor = true;
			this.rbVisibilityExpression.CheckedChanged += this.rbVisibilityExpression_CheckedChanged;
			//
			// rbVisibilityHidden
			//
			this.rbVisibilityHidden.AutoSize = true;
			this.rbVisibilityHidden.Location = new Point(25, 61);
			this.rbVisibilityHidden.Name = "rbVisibilityHidden";
			this.rbVisibilityHidden.Size = new Size(59, 17);
			this.rbVisibilityHidden.TabIndex = 2;
			this.rbVisibilityHidden.Text = "Hidden";
			this.rbVisibilityHidden.UseVisualStyleBackColor = true;
			//
			// rbVisibilityVisible
			//
			this.rbVisibilityVisible.AutoSize = true;
			this.rbVisibilityVisible.Checked = true;
			this.rbVisibilityVisible.Location = new Point(25, 37);
			this.rbVisibilityVisible.Name = "rbVisibilityVisible";
			this.rbVisibilityVisible.Size = new Size(55, 17);
			this.rbVisibilityVisible.TabIndex = 1;
			this.rbVisibilityVisible.TabStop = true;
			this.rbVisibilityVisible.Text = "Visible";
			this.rbVisibilityVisible.UseVisualStyleBackColor = true;
			//
			// btnOK
			//
			this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(269, 271);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			//
			// btnCancel
			//
			this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(350, 271);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// TableColumnProperties
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(441, 304);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tabControl);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(449, 338);
			this.Name = "TableColumnProperties";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "TableColumnProperties";
			this.FormClosing += this.TableProperties_FormClosing;
			this.tabControl.ResumeLayout(false);
			this.tpVisibility.ResumeLayout(false);
			this.tpVisibility.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
