/*
 * A modal dialog that edits how a tablix member is shown: initially visible, hidden, or hidden by
 * an expression, and optionally toggled by another report item. The full constructor stores the
 * member and layout and turns the data set name into text. LoadData then fills the controls from
 * the member's Visibility object, creating that object if it is missing. The radio button and
 * check box handlers enable only the inputs that apply, and the expression button opens an
 * EditExpression dialog. When the form closes with DialogResult OK, SaveData writes the controls
 * back onto the same member and the document then refreshes its toggle items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Eigenschaften für Tablix-Member
	/// </summary>
	public class MemberVisibilityProperties : Form
	{
		/// <summary>
		/// The member is edited in place: SaveData assigns straight to its Visibility object, so
		/// the caller sees the changes without any copy being returned.
		/// </summary>
		private CyraVex.Document.Template.RDLReport.TablixMember member;

		/// <summary>
		/// Supplies the Document used for value/text conversion and for the toggle item list, and
		/// the Report passed to the expression editor.
		/// </summary>
		private ReportLayout reportLayout;
		private string expression = "";
		/// <summary>
		/// Set once in the constructor and passed to every ConvertValues2Texts/ConvertTexts2Values
		/// call and to the expression editor. It stays empty when the parameterless constructor is
		/// used alone.
		/// </summary>
		private string dataSetText = "";

		#region Controls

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

		#endregion //Controls
			
		/// <summary>
		/// Konstruktor
		/// </summary>
		public MemberVisibilityProperties()
		{
			// InitializeComponent must run first, because the two resource loaders assign to
			// controls it creates.
			InitializeComponent();
			LoadTextResources();
			LoadImageResources();
		}
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="member">Memberobjekt aus dem Tablix</param>
		/// <param name="dataSetName">Name des DataSets an den Member gebunden ist (Tablix bekommt ein bestimmtes Tabref)</param>
		/// <param name="reportLayout">Report Layout für Zugriff auf das Dokument</param>
		public MemberVisibilityProperties(
			CyraVex.Document.Template.RDLReport.TablixMember member,
			string dataSetName,
			ReportLayout reportLayout)
			: this()
		{
			this.member = member;
			this.reportLayout = reportLayout;
			// This text is the data set context for every value/text conversion in this dialog.
			this.dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);
			// LoadData reads member, reportLayout and dataSetText, so it can only run after all
			// three are set.
			LoadData();
		}

		/// <summary>
		/// Ressourcendateien freigeben
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// --------------------------------------------------------------
		#region Methods

		private void btnVisibilityExpression_Click(object sender, EventArgs e)
		{
			EditTextBoxExpression(tbVisibilityExpression);
		}

		private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking only disables the item box and leaves its text in place. SaveData then
			// ignores that text and clears ToggleItem.
			this.cbVisibilityReportItem.Enabled = this.cbVisibilityCanBeToggled.Checked;
		}

		/// <summary>
		/// Opens the expression editor modally and writes the result back to the text box only on
		/// OK. Cancel leaves the box unchanged.
		/// </summary>
		private void EditTextBoxExpression(TextBox tb)
		{
			EditExpression dialog = new EditExpression();

			if (String.IsNullOrEmpty(tb.Text))
			{
				// An empty box opens the editor with "= " so the user starts with an expression
				// prefix.
				dialog.InitialValue = "= ";
			}
			else
			{
				dialog.InitialValue = tb.Text;
			}
			// Without a layout the editor gets no report.
			dialog.Report = this.reportLayout == null ? null : this.reportLayout.Document.Report;
			dialog.ConstList = null;
			dialog.DataSetText = this.dataSetText;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// A bare "=" (for example the "= " seed left unchanged) counts as no expression,
				// so the text box is cleared.
				tb.Text = dialog.Value.Trim() == "=" ? "" : dialog.Value;
			}
		}

		/// <summary>
		/// Texte für GUI der Applikation laden.
		/// </summary>
		private void LoadTextResources()
		{
			// OK and Cancel come from the shared text resources via Get. The other texts use
			// GetLocal with full keys looked up in this assembly.
			this.btnOK.Text = CyraVex.Resources.Text.Get("OK");
			this.btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");

			this.expression = CyraVex.Resources.Text.GetLocal(
				Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.<Expression...>");

			this.tpVisibility.Text = CyraVex.Resources.Text.GetLocal(
				Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.Visibility");

			this.rbVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(
				Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.ConditionallyHidden");

			this.rbVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(
				Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.Hidden");

			this.rbVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(
				Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.Visible");

			// The colon is appended here, so these two labels end in ":" whatever the resource
			// text is.
			this.lblVisibilityInitialVisibility.Text =
				CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
			this.lblVisibilityReportItem.Text =
				CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
			this.cbVisibilityCanBeToggled.Text =
				CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");

			// The window title reuses the tab page's key and replaces the designer's placeholder
			// title.
			this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
		}

		/// <summary>
		/// Bilder des Dialoges laden
		/// </summary>
		private void LoadImageResources()
		{
			// The icon is fetched at 16 pixels and converted to a Bitmap because Button.Image
			// takes an Image, not an Icon.
			this.btnVisibilityExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
				Assembly.GetExecutingAssembly(),
				"Design.Report.Expression.ico").ToBitmap();
		}

		/// <summary>
		/// Daten aus Daten-Objekten an die GUI-Controls übergeben
		/// </summary>
		private void LoadData()
		{
			// Visibility is created on the member here, before the user confirms, so SaveData can
			// rely on it being set. It stays on the member even after Cancel.
			if (this.member.Visibility == null)
			{
				this.member.Visibility = new CyraVex.Document.Template.RDLReport.Visibility();
			}
			// The order of these checks matches the precedence in SaveData: expression first, then
			// Hidden, then Visible.
			if (!String.IsNullOrEmpty(this.member.Visibility.Expression))
			{
				this.rbVisibilityExpression.Checked = true;
				// Stored values are shown as texts for the bound data set, and SaveData converts
				// them back to values.
				this.tbVisibilityExpression.Text =
					this.reportLayout.Document.ConvertValues2Texts(this.dataSetText, this.member.Visibility.Expression);
			}
			else if (this.member.Visibility.Hidden)
			{
				this.rbVisibilityHidden.Checked = true;
			}
			else
			{
				// The Visible option is also the designer default, so this branch matches the
				// state the form starts in.
				this.rbVisibilityVisible.Checked = true;
			}

			// With no toggle item stored, the check box stays unchecked and the item box stays
			// disabled as the designer left it.
			if (!String.IsNullOrEmpty(this.member.Visibility.ToggleItem))
			{
				// Checking the box raises CheckedChanged, which enables the item combo box.
				this.cbVisibilityCanBeToggled.Checked = true;
				// The saved item name is set as text before the list is filled, so it shows even
				// if the list does not contain it.
				this.cbVisibilityReportItem.Text = this.member.Visibility.ToggleItem;
			}
			// Items are appended to the combo box, and LoadData runs once per dialog, so the list
			// holds only this member's candidates.
			List<string> toggleList = this.reportLayout.Document.GetVisibilityToggleItems(this.member);
			foreach (string item in toggleList)
			{
				this.cbVisibilityReportItem.Items.Add(item);
			}
		}

		/// <summary>
		/// Leaving the expression option disables the box but keeps its text. For example, if text
		/// is typed, Hidden is then chosen and OK is pressed, SaveData stores Expression "" and
		/// Hidden true.
		/// </summary>
		private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
		{
			this.tbVisibilityExpression.Enabled = this.rbVisibilityExpression.Checked;
			this.btnVisibilityExpression.Enabled = this.rbVisibilityExpression.Checked;
		}

		/// <summary>
		/// Daten aus den Grafik-Controls an Daten-Objekte zurückgeben
		/// </summary>
		private void SaveData()
		{
			// An expression wins over Hidden, and Hidden keeps its earlier value in that case.
			// With the expression option chosen but an empty text box, the else branch stores
			// Visible, because the Hidden option is not checked.
			if (this.rbVisibilityExpression.Checked && !String.IsNullOrEmpty(this.tbVisibilityExpression.Text))
			{
				// Converted back with the same data set text used in LoadData, so the stored
				// expression uses the member's value form.
				this.member.Visibility.Expression =
					this.reportLayout.Document.ConvertTexts2Values(this.dataSetText, this.tbVisibilityExpression.Text);
			}
			else
			{
				this.member.Visibility.Expression = "";
				// Visible stores Hidden = false, and Hidden stores true.
				this.member.Visibility.Hidden = this.rbVisibilityHidden.Checked;
			}
			// A toggle item is kept only when toggling is allowed and a name is given. Otherwise
			// it is cleared to "".
			if (this.cbVisibilityCanBeToggled.Checked && !String.IsNullOrEmpty(this.cbVisibilityReportItem.Text))
			{
				this.member.Visibility.ToggleItem = this.cbVisibilityReportItem.Text;
			}
			else
			{
				this.member.Visibility.ToggleItem = "";
			}
		}

		/// <summary>
		/// Runs for every way of closing the form, so the DialogResult check alone decides whether
		/// anything is saved.
		/// </summary>
		private void TableProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			// btnOK sets DialogResult to OK, so only OK writes back to the member. Cancel or
			// closing the window discards the edits.
			if (this.DialogResult == DialogResult.OK)
			{
				SaveData();
				// This is called only after SaveData has written the member's new toggle item.
				this.reportLayout.Document.UpdateVisibilityToggleItems();
			}
		}

		#endregion // Methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			this.tbVisibilityExpression.Location = new System.Drawing.Point(222, 82);
			this.tbVisibilityExpression.Name = "tbVisibilityExpression";
			this.tbVisibilityExpression.Size = new System.Drawing.Size(135, 20);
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
			// MemberVisibilityProperties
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
			this.Name = "MemberVisibilityProperties";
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
