using System.Windows.Forms;


namespace CyraVex.Forms.SelectDataspace
{
    partial class DocumentSelectForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListView displayView;
        private ColumnHeader hName;
        private ColumnHeader hPath;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.displayView = new System.Windows.Forms.ListView();
            this.hName = new System.Windows.Forms.ColumnHeader();
            this.hPath = new System.Windows.Forms.ColumnHeader();
            this.pnlDown.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Text = "Anuluj";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblSeparator
            // 
            this.lblSeparator.Size = new System.Drawing.Size(384, 2);
            // 
            // pnlDown
            // 
            this.pnlDown.Location = new System.Drawing.Point(0, 395);
            this.pnlDown.Size = new System.Drawing.Size(384, 39);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(221, 2);
            // 
            // displayView
            // 
            this.displayView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hName,
            this.hPath});
            this.displayView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.displayView.FullRowSelect = true;
            this.displayView.Location = new System.Drawing.Point(0, 0);
            this.displayView.MultiSelect = false;
            this.displayView.Name = "displayView";
            this.displayView.Size = new System.Drawing.Size(384, 395);
            this.displayView.TabIndex = 0;
            this.displayView.UseCompatibleStateImageBehavior = false;
            this.displayView.View = System.Windows.Forms.View.Details;
            this.displayView.ItemActivate += new System.EventHandler(this.displayView_ItemActivate);
            this.displayView.SelectedIndexChanged += new System.EventHandler(this.displayView_SelectedIndexChanged);
            // 
            // hName
            // 
            this.hName.Text = "Nazwa";
            this.hName.Width = 250;
            // 
            // hPath
            // 
            this.hPath.Text = "Ścieżka";
            this.hPath.Width = 350;
            // 
            // DocumentSelectForm
            // 
            this.AcceptButton = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(384, 434);
            this.Controls.Add(this.displayView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "DocumentSelectForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.pnlDown, 0);
            this.Controls.SetChildIndex(this.displayView, 0);
            this.pnlDown.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
