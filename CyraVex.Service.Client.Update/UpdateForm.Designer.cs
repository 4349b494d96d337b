namespace CyraVex.Service.Client.Update
{
    partial class UpdateForm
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
            this.lCurrentVersion = new System.Windows.Forms.Label();
            this.lCurrent = new System.Windows.Forms.Label();
            this.lAvailableVersion = new System.Windows.Forms.Label();
            this.bUpdate = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lAvailable = new System.Windows.Forms.Label();
            this.lServerInfo = new System.Windows.Forms.Label();
            this.bCheck = new System.Windows.Forms.Button();
            this.lCurrentDateTime = new System.Windows.Forms.Label();
            this.lAvailableDateTime = new System.Windows.Forms.Label();
            this.cbSkipCheck = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lCurrentVersion
            // 
            this.lCurrentVersion.Location = new System.Drawing.Point(257, 38);
            this.lCurrentVersion.Name = "lCurrentVersion";
            this.lCurrentVersion.Size = new System.Drawing.Size(156, 13);
            this.lCurrentVersion.TabIndex = 5;
            // 
            // lCurrent
            // 
            this.lCurrent.Location = new System.Drawing.Point(143, 38);
            this.lCurrent.Name = "lCurrent";
            this.lCurrent.Size = new System.Drawing.Size(116, 13);
            this.lCurrent.TabIndex = 4;
            this.lCurrent.Text = "Bieżąca wersja:";
            // 
            // lAvailableVersion
            // 
            this.lAvailableVersion.Location = new System.Drawing.Point(257, 77);
            this.lAvailableVersion.Name = "lAvailableVersion";
            this.lAvailableVersion.Size = new System.Drawing.Size(156, 13);
            this.lAvailableVersion.TabIndex = 7;
            // 
            // bUpdate
            // 
            this.bUpdate.Enabled = false;
            this.bUpdate.Location = new System.Drawing.Point(176, 152);
            this.bUpdate.Name = "bUpdate";
            this.bUpdate.Size = new System.Drawing.Size(75, 23);
            this.bUpdate.TabIndex = 0;
            this.bUpdate.Text = "Aktualizuj";
            this.bUpdate.UseVisualStyleBackColor = true;
            this.bUpdate.Click += new System.EventHandler(this.bUpdate_Click);
            // 
            // bClose
            // 
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Location = new System.Drawing.Point(338, 152);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(75, 23);
            this.bClose.TabIndex = 1;
            this.bClose.Text = "Zamknij";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(9, 12);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(128, 128);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbLogo.TabIndex = 11;
            this.pbLogo.TabStop = false;
            // 
            // lAvailable
            // 
            this.lAvailable.Location = new System.Drawing.Point(143, 77);
            this.lAvailable.Name = "lAvailable";
            this.lAvailable.Size = new System.Drawing.Size(116, 13);
            this.lAvailable.TabIndex = 12;
            this.lAvailable.Text = "Dostępna wersja:";
            // 
            // lServerInfo
            // 
            this.lServerInfo.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lServerInfo.Location = new System.Drawing.Point(285, 12);
            this.lServerInfo.Name = "lServerInfo";
            this.lServerInfo.Size = new System.Drawing.Size(128, 13);
            this.lServerInfo.TabIndex = 13;
            this.lServerInfo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // bCheck
            // 
            this.bCheck.Location = new System.Drawing.Point(257, 152);
            this.bCheck.Name = "bCheck";
            this.bCheck.Size = new System.Drawing.Size(75, 23);
            this.bCheck.TabIndex = 14;
            this.bCheck.Text = "Sprawdź";
            this.bCheck.UseVisualStyleBackColor = true;
            this.bCheck.Click += new System.EventHandler(this.bCheck_Click);
            // 
            // lCurrentDateTime
            // 
            this.lCurrentDateTime.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lCurrentDateTime.Location = new System.Drawing.Point(257, 55);
            this.lCurrentDateTime.Name = "lCurrentDateTime";
            this.lCurrentDateTime.Size = new System.Drawing.Size(156, 13);
            this.lCurrentDateTime.TabIndex = 15;
            // 
            // lAvailableDateTime
            // 
            this.lAvailableDateTime.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lAvailableDateTime.Location = new System.Drawing.Point(257, 94);
            this.lAvailableDateTime.Name = "lAvailableDateTime";
            this.lAvailableDateTime.Size = new System.Drawing.Size(156, 13);
            this.lAvailableDateTime.TabIndex = 16;
            // 
            // cbSkipCheck
            // 
            this.cbSkipCheck.AutoSize = true;
            this.cbSkipCheck.Location = new System.Drawing.Point(146, 122);
            this.cbSkipCheck.Name = "cbSkipCheck";
            this.cbSkipCheck.Size = new System.Drawing.Size(251, 17);
            this.cbSkipCheck.TabIndex = 17;
            this.cbSkipCheck.Text = "automatyczne sprawdzanie przy starcie aplikacji";
            this.cbSkipCheck.UseVisualStyleBackColor = true;
            this.cbSkipCheck.CheckedChanged += new System.EventHandler(this.cbSkipCheck_CheckedChanged);
            // 
            // UpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.bClose;
            this.ClientSize = new System.Drawing.Size(425, 187);
            this.Controls.Add(this.cbSkipCheck);
            this.Controls.Add(this.lAvailableDateTime);
            this.Controls.Add(this.lCurrentDateTime);
            this.Controls.Add(this.bCheck);
            this.Controls.Add(this.lServerInfo);
            this.Controls.Add(this.lAvailableVersion);
            this.Controls.Add(this.lCurrentVersion);
            this.Controls.Add(this.lAvailable);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bUpdate);
            this.Controls.Add(this.lCurrent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateForm";
            this.ShowInTaskbar = false;
            this.Text = "UpdateForm";
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lCurrentVersion;
        private System.Windows.Forms.Label lCurrent;
        private System.Windows.Forms.Label lAvailableVersion;
        private System.Windows.Forms.Button bUpdate;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lAvailable;
        private System.Windows.Forms.Label lServerInfo;
        private System.Windows.Forms.Button bCheck;
        private System.Windows.Forms.Label lCurrentDateTime;
        private System.Windows.Forms.Label lAvailableDateTime;
        private System.Windows.Forms.CheckBox cbSkipCheck;
    }
}
