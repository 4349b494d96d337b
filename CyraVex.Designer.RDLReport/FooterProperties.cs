/*
 * Edits whether a report page footer prints on the first and last page, using a modal dialog with
 * two check boxes. The two-argument constructor copies the footer's flags into the boxes. Closing
 * with OK writes the box states back into that same footer, and any other close leaves it as it
 * was.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Resources;
using CyraVex.Designer;
using CyraVex.Document.Template.RDLReport;

#endregion

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Summary description for FooterProperties.
    /// </summary>
    public class FooterProperties : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chbPrintOnFirstPage;
        private System.Windows.Forms.CheckBox chbPrintOnLastPage;
        private PageFooter footer;
        private ReportLayout reportLayout;

        #region Controller
        /// <summary>
        /// Builds the controls first, because both resource loaders write into them and would throw
        /// on unset fields.
        /// </summary>
        public FooterProperties()
        {
            InitializeComponent();
            LoadTextResources();
            LoadImageResources();
        }
        /// <param name="footer"></param>
        /// <param name="reportLayout"></param>
        public FooterProperties( PageFooter footer, ReportLayout reportLayout ) : this()
        {
            this.footer = footer;
            this.reportLayout = reportLayout;
            // Runs after this(), so the check boxes already exist when their state is set from the
            // footer passed in.
            LoadData();
        }
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FooterProperties_FormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e )
        {
            // btnOK carries DialogResult.OK, so pressing it reaches SaveData. Cancel or Escape
            // (btnCancel is the CancelButton) leaves the footer untouched.
            if ( this.DialogResult == System.Windows.Forms.DialogResult.OK )
                SaveData();
        }
        private void LoadTextResources()
        {
            btnOK.Text = CyraVex.Resources.Text.Get("OK");
            btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");
            chbPrintOnFirstPage.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.Common.PrintOnFirstPage");
            chbPrintOnLastPage.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.Common.PrintOnLastPage");

            // The window title also comes from resources and replaces the designer's placeholder
            // text.
            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.FooterProperties");
        }
        private void LoadImageResources()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Reads only the two print flags; this dialog neither shows nor changes any other footer
        /// setting.
        /// </summary>
        private void LoadData()
        {
            chbPrintOnFirstPage.Checked = footer.PrintOnFirstPage;
            chbPrintOnLastPage.Checked = footer.PrintOnLastPage;
        }
        private void SaveData()
        {
            footer.PrintOnFirstPage = chbPrintOnFirstPage.Checked;
            footer.PrintOnLastPage = chbPrintOnLastPage.Checked;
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
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chbPrintOnFirstPage = new System.Windows.Forms.CheckBox();
            this.chbPrintOnLastPage = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point( 105, 127 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 75, 23 );
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point( 186, 127 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size( 75, 23 );
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chbPrintOnFirstPage
            // 
            this.chbPrintOnFirstPage.AutoSize = true;
            this.chbPrintOnFirstPage.Location = new System.Drawing.Point( 13, 13 );
            this.chbPrintOnFirstPage.Name = "chbPrintOnFirstPage";
            this.chbPrintOnFirstPage.Size = new System.Drawing.Size( 108, 17 );
            this.chbPrintOnFirstPage.TabIndex = 0;
            this.chbPrintOnFirstPage.Text = "Print on first page";
            this.chbPrintOnFirstPage.UseVisualStyleBackColor = true;
            // 
            // chbPrintOnLastPage
            // 
            this.chbPrintOnLastPage.AutoSize = true;
            this.chbPrintOnLastPage.Location = new System.Drawing.Point( 13, 37 );
            this.chbPrintOnLastPage.Name = "chbPrintOnLastPage";
            this.chbPrintOnLastPage.Size = new System.Drawing.Size( 108, 17 );
            this.chbPrintOnLastPage.TabIndex = 1;
            this.chbPrintOnLastPage.Text = "Print on last page";
            this.chbPrintOnLastPage.UseVisualStyleBackColor = true;
            // 
            // FooterProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size( 277, 160 );
            this.Controls.Add( this.chbPrintOnLastPage );
            this.Controls.Add( this.chbPrintOnFirstPage );
            this.Controls.Add( this.btnCancel );
            this.Controls.Add( this.btnOK );
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 285, 194 );
            this.Name = "FooterProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FooterProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.FooterProperties_FormClosing );
            this.ResumeLayout( false );
            this.PerformLayout();

        }
        #endregion
    }
}
