namespace CyraVex.Service.Client.Manager
{
    partial class ServiceSearchForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ProgressBar pbInfo;
        private System.Windows.Forms.Label lMessage;
        private System.Windows.Forms.Button bStop;
        private System.Windows.Forms.Label lDetail;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pbInfo = new System.Windows.Forms.ProgressBar();
            this.lMessage = new System.Windows.Forms.Label();
            this.bStop = new System.Windows.Forms.Button();
            this.lDetail = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pbInfo
            // 
            this.pbInfo.Location = new System.Drawing.Point(12, 39);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(355, 23);
            this.pbInfo.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbInfo.TabIndex = 0;
            // 
            // lMessage
            // 
            this.lMessage.Location = new System.Drawing.Point(12, 9);
            this.lMessage.Name = "lMessage";
            this.lMessage.Size = new System.Drawing.Size(355, 13);
            this.lMessage.TabIndex = 1;
            // 
            // bStop
            // 
            this.bStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bStop.Location = new System.Drawing.Point(292, 77);
            this.bStop.Name = "bCancel";
            this.bStop.Size = new System.Drawing.Size(75, 23);
            this.bStop.TabIndex = 2;
            this.bStop.Text = "Cancel";
            this.bStop.UseVisualStyleBackColor = true;
            this.bStop.Click += new System.EventHandler(this.bStop_Click);
            // 
            // lDetail
            // 
            this.lDetail.Location = new System.Drawing.Point(12, 23);
            this.lDetail.Name = "lDetail";
            this.lDetail.Size = new System.Drawing.Size(355, 13);
            this.lDetail.TabIndex = 3;
            // 
            // ServiceSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(379, 114);
            this.ControlBox = false;
            this.Controls.Add(this.lDetail);
            this.Controls.Add(this.bStop);
            this.Controls.Add(this.lMessage);
            this.Controls.Add(this.pbInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServiceSearchForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ServiceSearchForm";
            this.ResumeLayout(false);

        }
    }
}
