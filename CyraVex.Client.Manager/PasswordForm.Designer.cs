namespace CyraVex.Client.Manager
{
    partial class PasswordForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lSeparator = new System.Windows.Forms.Label();
            this.lCurrent = new System.Windows.Forms.Label();
            this.lChange1 = new System.Windows.Forms.Label();
            this.bOk = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.tbChange1 = new System.Windows.Forms.TextBox();
            this.tbChange2 = new System.Windows.Forms.TextBox();
            this.lChange2 = new System.Windows.Forms.Label();
            this.tbCurrent = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(0, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(410, 67);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLogo.TabIndex = 0;
            this.pbLogo.TabStop = false;
            // 
            // lSeparator
            // 
            this.lSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lSeparator.Location = new System.Drawing.Point(12, 166);
            this.lSeparator.Name = "lSeparator";
            this.lSeparator.Size = new System.Drawing.Size(386, 2);
            this.lSeparator.TabIndex = 14;
            // 
            // lCurrent
            // 
            this.lCurrent.AutoSize = true;
            this.lCurrent.Location = new System.Drawing.Point(9, 82);
            this.lCurrent.Name = "lCurrent";
            this.lCurrent.Size = new System.Drawing.Size(0, 13);
            this.lCurrent.TabIndex = 9;
            // 
            // lChange1
            // 
            this.lChange1.AutoSize = true;
            this.lChange1.Location = new System.Drawing.Point(9, 109);
            this.lChange1.Name = "lChange1";
            this.lChange1.Size = new System.Drawing.Size(0, 13);
            this.lChange1.TabIndex = 12;
            // 
            // bOk
            // 
            this.bOk.Location = new System.Drawing.Point(242, 177);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 4;
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(323, 177);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 5;
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // tbChange1
            // 
            this.tbChange1.Location = new System.Drawing.Point(166, 106);
            this.tbChange1.Name = "tbChange1";
            this.tbChange1.Size = new System.Drawing.Size(232, 20);
            this.tbChange1.TabIndex = 2;
            this.tbChange1.UseSystemPasswordChar = true;
            // 
            // tbChange2
            // 
            this.tbChange2.Location = new System.Drawing.Point(166, 133);
            this.tbChange2.Name = "tbChange2";
            this.tbChange2.Size = new System.Drawing.Size(232, 20);
            this.tbChange2.TabIndex = 3;
            this.tbChange2.UseSystemPasswordChar = true;
            // 
            // lChange2
            // 
            this.lChange2.AutoSize = true;
            this.lChange2.Location = new System.Drawing.Point(9, 136);
            this.lChange2.Name = "lChange2";
            this.lChange2.Size = new System.Drawing.Size(0, 13);
            this.lChange2.TabIndex = 13;
            // 
            // tbCurrent
            // 
            this.tbCurrent.Location = new System.Drawing.Point(166, 79);
            this.tbCurrent.Name = "tbCurrent";
            this.tbCurrent.Size = new System.Drawing.Size(232, 20);
            this.tbCurrent.TabIndex = 1;
            this.tbCurrent.UseSystemPasswordChar = true;
            // 
            // PasswordForm
            // 
            this.AcceptButton = this.bOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(410, 214);
            this.Controls.Add(this.tbCurrent);
            this.Controls.Add(this.tbChange1);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.lChange2);
            this.Controls.Add(this.lChange1);
            this.Controls.Add(this.lCurrent);
            this.Controls.Add(this.lSeparator);
            this.Controls.Add(this.tbChange2);
            this.Controls.Add(this.pbLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(416, 242);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(416, 242);
            this.Name = "PasswordForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lSeparator;
        private System.Windows.Forms.Label lCurrent;
        private System.Windows.Forms.Label lChange1;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.TextBox tbChange1;
        private System.Windows.Forms.TextBox tbChange2;
        private System.Windows.Forms.Label lChange2;
        private System.Windows.Forms.TextBox tbCurrent;
    }
}
