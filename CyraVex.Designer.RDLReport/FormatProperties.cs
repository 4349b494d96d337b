/*
 * Lets the user pick a .NET format string, either from standard types and formats in two list
 * boxes or by typing a custom one, and shows a sample in the chosen culture. The constructor
 * resolves the culture, loads the localized type names, fills the type list and then preselects
 * the type and entry that match the incoming format. Selecting a type refills the format list and
 * selects its first entry. Selecting an entry writes its format into the text box, which is what
 * Format returns. The pipe-separated format strings must list the same formats as LoadFormatItems,
 * because the type is chosen from the strings and the entry from the items.
 */
#region Using directives

using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Resources;
using CyraVex.Designer;

#endregion

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Summary description for FormatProperties.
    /// </summary>
    public class FormatProperties : System.Windows.Forms.Form
    {
        /// <summary>
        /// Culture used for every sample; the two-argument constructor sets it once.
        /// </summary>
        private System.Globalization.CultureInfo cultureInfo;
        /// <summary>
        /// Localized type names serve both as lbType entries and as the keys LoadFormatItems
        /// compares against, so they must be loaded before the type list is filled.
        /// </summary>
        private string txtDefault;
        private string txtNumber;
        private string txtDate;
        private string txtTime;
        private string txtPercentage;
        private string txtCurrency;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.RadioButton rbStandard;
        private System.Windows.Forms.ListBox lbType;
        private System.Windows.Forms.ListBox lbFormat;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.TextBox tbCustomFormat;
        private System.Windows.Forms.GroupBox gbSample;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSampleValue;

        /// <summary>
        /// Every entry here is followed by a pipe. SelectTypeAndFormat adds a leading one so that a
        /// match covers one whole entry, while the custom preview checks only the trailing one.
        /// </summary>
        private string txtFormatsNumber = "0|0.0|0.00|0.000|#,0|#,0.0|#,0.00|#,0.000|";
        private string txtFormatsDate = "D|d|F|f|G|g|M|R|s|u|Y|yyyy-MM-dd|";
        private string txtFormatsTime = "T|t|HH:mm:ss|";
        private string txtFormatPercentage = "P|P0|";
        private string txtFormatCurrency = "C|C0|";

        /// <summary>
        /// Reads the text box, which list selections also overwrite, so it holds the last picked or
        /// typed format when the dialog closes.
        /// </summary>
        public string Format
        { 
            get { return tbCustomFormat.Text;  }
        }

        #region Controller
        public FormatProperties()
        {
            InitializeComponent();
        }
        public FormatProperties(string language, string format) : this()
        {
            try 
            {
                // An unknown, malformed or null language name makes this constructor throw, and
                // the catch then falls back to the application's current culture.
                cultureInfo = new System.Globalization.CultureInfo(language);
            } 
            catch (System.Exception) 
            {
                cultureInfo = System.Windows.Forms.Application.CurrentCulture;
            }
            // Set before the selection steps; the else branch of SelectTypeAndFormat sets it again
            // after the list events have overwritten it.
            tbCustomFormat.Text = format;
            // Must come before LoadTypeItems and SelectTypeAndFormat, which both use the localized
            // type names it fills in.
            LoadTextResources();	
            LoadTypeItems();	
            SelectTypeAndFormat(format);
        }

        private void lbFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            FormatListItem item = lbFormat.SelectedItem as FormatListItem;
            if (item != null)
            {
                tbCustomFormat.Text = item.Format;
                lblSampleValue.Text = item.ToString();	
            }   
        }

        private void lbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string type = lbType.SelectedItem.ToString();
            if (!string.IsNullOrEmpty(type))
            {
                // Refills the format list for the new type and selects its first entry, which
                // replaces the text box content through lbFormat_SelectedIndexChanged.
                LoadFormatItems(type);
                lbFormat.SelectedIndex = 0;
            }
        }

        private void LoadFormatItems(string type)
        {
            lbFormat.Items.Clear();
            // Types are recognized by their localized display names, so if two resources localize
            // to the same text, the first matching branch is taken.
            if (type == txtDefault)
            {
                lbFormat.Items.Add( new FormatListItem(1234, "", cultureInfo));
            } 
            else if (type == txtNumber) 
            {
                // Numeric samples use 1234.123 so that each format's decimal places are visible.
                // For example, "#,0.00" shows 1,234.12 under a culture with comma grouping and a
                // period decimal.
                lbFormat.Items.Add(new FormatListItem(1234.123, "0", cultureInfo ));
                lbFormat.Items.Add(new FormatListItem(1234.123, "0.0", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234.123, "0.00", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234.123, "0.000", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234.123, "#,0", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234.123, "#,0.0", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234.123, "#,0.00", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234.123, "#,0.000", cultureInfo));
            } 
            else if (type == txtDate)
            {
                // Date samples use the current time when the list is filled. The order differs
                // from txtFormatsDate, which SelectFormat tolerates because it searches by format
                // text.
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "G", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "g", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "D", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "d", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "F", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "f", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "M", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "R", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "s", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "u", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "Y", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "yyyy-MM-dd", cultureInfo));
            }
            else if (type == txtTime)
            {
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "T", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "t", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(DateTime.Now, "HH:mm:ss", cultureInfo));
            }
            else if (type == txtPercentage)
            {
                lbFormat.Items.Add(new FormatListItem(1234, "P", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234, "P0", cultureInfo));
            }
            else if (type == txtCurrency)
            {
                lbFormat.Items.Add(new FormatListItem(1234, "C", cultureInfo));
                lbFormat.Items.Add(new FormatListItem(1234, "C0", cultureInfo));
            }
        }
        private void LoadTextResources()
        {
            btnOK.Text = CyraVex.Resources.Text.Get("OK");
            btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
            txtDefault = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Default");
            txtNumber = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Number");
            txtDate = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Date");
            txtTime = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Time");
            txtPercentage = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Percentage");
            txtCurrency = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Currency");

            lblFormat.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Format") + ":";
            rbStandard.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Standard");
            rbCustom.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Custom");
	
            gbSample.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties.Sample");

            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FormatProperties");
        }
        private void LoadTypeItems()
        {
            // Default must stay first, since SelectTypeAndFormat picks index 0 for empty or
            // unrecognized formats.
            lbType.Items.Add(txtDefault);
            lbType.Items.Add(txtNumber);
            lbType.Items.Add(txtDate);
            lbType.Items.Add(txtTime);
            lbType.Items.Add(txtPercentage);
            lbType.Items.Add(txtCurrency);
        }
        private void rbStandard_CheckedChanged(object sender, System.EventArgs e)
        {
            // The two radio buttons share a container, so checking one unchecks the other. This
            // handler enables the lists and rbCustom_CheckedChanged enables the text box.
            lbType.Enabled = rbStandard.Checked;
            lbFormat.Enabled = rbStandard.Checked;
        }

        private void rbCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            tbCustomFormat.Enabled = rbCustom.Checked;
        }
        private void SelectFormat(string format)
        {
            // There is no break, so the last match wins; formats are distinct within one type, so
            // at most one matches. Setting SelectedIndex raises lbFormat_SelectedIndexChanged,
            // which copies the format into the text box. If nothing matches, the first entry
            // chosen by the type change stays selected.
            for (int i = 0; i < lbFormat.Items.Count; i++) 
            {
                if ((lbFormat.Items[i] as FormatListItem).Format == format)
                    lbFormat.SelectedIndex = i;
            }
        }
        private void SelectTypeAndFormat(string format)
        {
            // Worked case: format "0.0" gives s = "|0.0|", which is found in "|0|0.0|0.00|...", so
            // Number is selected and then its "0.0" entry. Format "0" gives "|0|", which matches
            // only the first number entry. Contains is ordinal and case-sensitive, so "D" and "d"
            // stay distinct.
            string s = "|" + format + "|";
            if (string.IsNullOrEmpty(format))
            {
                // An empty format selects Default, whose single entry has an empty format.
                lbType.SelectedIndex = 0;
                SelectFormat(format);
            }
            else if (("|" + txtFormatsNumber).Contains(s)) 
            {
                lbType.SelectedItem = txtNumber;
                SelectFormat(format);
            }
            else if (("|" + txtFormatsDate).Contains(s)) 
            {
                lbType.SelectedItem = txtDate;
                SelectFormat(format);
            }
            else if (("|" + txtFormatsTime).Contains(s)) 
            {
                lbType.SelectedItem = txtTime;
                SelectFormat(format);
            }
            else if (("|" + txtFormatPercentage).Contains(s)) 
            {
                lbType.SelectedItem = txtPercentage;
                SelectFormat(format);
            }
            else if (("|" + txtFormatCurrency).Contains(s)) 
            {
                lbType.SelectedItem = txtCurrency;
                SelectFormat(format);
            } 
            else 
            {
                // Unrecognized text: selecting Default fires the list events, which overwrite the
                // text box with the default entry's format, so the next line restores the caller's
                // format.
                lbType.SelectedIndex = 0;
                tbCustomFormat.Text = format;
            }
        }

        private void tbCustomFormat_TextChanged(object sender, System.EventArgs e)
        {
            // The preview updates only while Custom is checked; in Standard mode
            // lbFormat_SelectedIndexChanged sets the sample instead.
            if (rbCustom.Checked)
            {
                string format = tbCustomFormat.Text;
                // Only a trailing pipe is added, so any entry ending in the typed text counts as a
                // match. For example, "dd" matches through "yyyy-MM-dd|" and is previewed as a
                // date, and "00" matches "0.00|" and is previewed as a number.
                string s = format + "|";
                if (txtFormatsNumber.Contains(s))
                {
                    // The custom preview formats the integer 1234, not 1234.123, so "0.000" shows
                    // 1234.000 with the culture's decimal separator.
                    format = 1234.ToString(format, cultureInfo.NumberFormat);
                }
                else if (txtFormatsDate.Contains(s))
                {
                    format = System.DateTime.Now.ToString(format, cultureInfo.DateTimeFormat);
                }
                else if (txtFormatsTime.Contains(s))
                {
                    format = System.DateTime.Now.ToString(format, cultureInfo.DateTimeFormat);
                }
                else if (txtFormatPercentage.Contains(s))
                {
                    format = 1234.ToString(format, cultureInfo.NumberFormat);
                }
                else if (txtFormatCurrency.Contains(s))
                {
                    format = 1234.ToString(format, cultureInfo.NumberFormat);
                }
                // Text that matches no list is shown unchanged as its own sample.
                lblSampleValue.Text = format;
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
		
        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// Do not change the method contents inside the source code editor. The Forma Designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFormat = new System.Windows.Forms.Label();
            this.rbStandard = new System.Windows.Forms.RadioButton();
            this.lbType = new System.Windows.Forms.ListBox();
            this.lbFormat = new System.Windows.Forms.ListBox();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.tbCustomFormat = new System.Windows.Forms.TextBox();
            this.gbSample = new System.Windows.Forms.GroupBox();
            this.lblSampleValue = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbSample.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Location = new System.Drawing.Point( 13, 15 );
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size( 39, 13 );
            this.lblFormat.TabIndex = 0;
            this.lblFormat.Text = "Format";
            // 
            // rbStandard
            // 
            this.rbStandard.AutoSize = true;
            this.rbStandard.Checked = true;
            this.rbStandard.Location = new System.Drawing.Point( 16, 32 );
            this.rbStandard.Name = "rbStandard";
            this.rbStandard.Size = new System.Drawing.Size( 71, 17 );
            this.rbStandard.TabIndex = 1;
            this.rbStandard.TabStop = true;
            this.rbStandard.Text = "Standard:";
            this.rbStandard.UseVisualStyleBackColor = true;
            this.rbStandard.CheckedChanged += new System.EventHandler( this.rbStandard_CheckedChanged );
            // 
            // lbType
            // 
            this.lbType.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.lbType.FormattingEnabled = true;
            this.lbType.Location = new System.Drawing.Point( 35, 56 );
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size( 92, 121 );
            this.lbType.TabIndex = 2;
            this.lbType.SelectedIndexChanged += new System.EventHandler( this.lbType_SelectedIndexChanged );
            // 
            // lbFormat
            // 
            this.lbFormat.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) );
            this.lbFormat.FormattingEnabled = true;
            this.lbFormat.Location = new System.Drawing.Point( 133, 56 );
            this.lbFormat.Name = "lbFormat";
            this.lbFormat.Size = new System.Drawing.Size( 181, 121 );
            this.lbFormat.TabIndex = 3;
            this.lbFormat.SelectedIndexChanged += new System.EventHandler( this.lbFormat_SelectedIndexChanged );
            // 
            // rbCustom
            // 
            this.rbCustom.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.rbCustom.AutoSize = true;
            this.rbCustom.Location = new System.Drawing.Point( 16, 183 );
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.Size = new System.Drawing.Size( 63, 17 );
            this.rbCustom.TabIndex = 4;
            this.rbCustom.TabStop = true;
            this.rbCustom.Text = "Custom:";
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler( this.rbCustom_CheckedChanged );
            // 
            // tbCustomFormat
            // 
            this.tbCustomFormat.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) 
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.tbCustomFormat.Enabled = false;
            this.tbCustomFormat.Location = new System.Drawing.Point( 35, 206 );
            this.tbCustomFormat.Name = "tbCustomFormat";
            this.tbCustomFormat.Size = new System.Drawing.Size( 279, 20 );
            this.tbCustomFormat.TabIndex = 5;
            this.tbCustomFormat.TextChanged += new System.EventHandler( this.tbCustomFormat_TextChanged );
            // 
            // gbSample
            // 
            this.gbSample.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.gbSample.Controls.Add( this.lblSampleValue );
            this.gbSample.Enabled = false;
            this.gbSample.Location = new System.Drawing.Point( 35, 232 );
            this.gbSample.Name = "gbSample";
            this.gbSample.Size = new System.Drawing.Size( 279, 71 );
            this.gbSample.TabIndex = 6;
            this.gbSample.TabStop = false;
            this.gbSample.Text = "Sample:";
            // 
            // lblSampleValue
            // 
            this.lblSampleValue.AutoSize = true;
            this.lblSampleValue.Location = new System.Drawing.Point( 45, 33 );
            this.lblSampleValue.Name = "lblSampleValue";
            this.lblSampleValue.Size = new System.Drawing.Size( 42, 13 );
            this.lblSampleValue.TabIndex = 0;
            this.lblSampleValue.Text = "Sample";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point( 154, 315 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 75, 23 );
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point( 236, 315 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size( 75, 23 );
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormatProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size( 329, 350 );
            this.Controls.Add( this.btnCancel );
            this.Controls.Add( this.btnOK );
            this.Controls.Add( this.gbSample );
            this.Controls.Add( this.tbCustomFormat );
            this.Controls.Add( this.rbCustom );
            this.Controls.Add( this.lbFormat );
            this.Controls.Add( this.lbType );
            this.Controls.Add( this.rbStandard );
            this.Controls.Add( this.lblFormat );
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 337, 384 );
            this.Name = "FormatProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormatProperties";
            this.gbSample.ResumeLayout( false );
            this.gbSample.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }
        #endregion

    }
}
