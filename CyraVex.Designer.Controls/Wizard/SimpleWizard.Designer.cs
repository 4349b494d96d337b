namespace CyraVex.Designer.Controls.Wizard {
    partial class SimpleWizard {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.pStep = new System.Windows.Forms.Panel();
            this.pPage = new System.Windows.Forms.Panel();
            this.pTop = new System.Windows.Forms.Panel();
            this.pTopText = new System.Windows.Forms.Label();
            this.pTopTitle = new System.Windows.Forms.Label();
            this.pTopImage = new System.Windows.Forms.PictureBox();
            this.pControl = new System.Windows.Forms.Panel();
            this.bBack = new System.Windows.Forms.Button();
            this.bNext = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.pStep.SuspendLayout();
            this.pTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pTopImage)).BeginInit();
            this.pControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pStep
            // 
            this.pStep.Controls.Add(this.pPage);
            this.pStep.Controls.Add(this.pTop);
            this.pStep.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pStep.Location = new System.Drawing.Point(0, 0);
            this.pStep.Name = "pStep";
            this.pStep.Size = new System.Drawing.Size(507, 324);
            this.pStep.TabIndex = 0;
            // 
            // pPage
            // 
            this.pPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPage.Location = new System.Drawing.Point(0, 59);
            this.pPage.Name = "pPage";
            this.pPage.Size = new System.Drawing.Size(507, 265);
            this.pPage.TabIndex = 0;
            // 
            // pTop
            // 
            this.pTop.BackColor = System.Drawing.Color.White;
            this.pTop.Controls.Add(this.pTopText);
            this.pTop.Controls.Add(this.pTopTitle);
            this.pTop.Controls.Add(this.pTopImage);
            this.pTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pTop.Location = new System.Drawing.Point(0, 0);
            this.pTop.Name = "pTop";
            this.pTop.Size = new System.Drawing.Size(507, 59);
            this.pTop.TabIndex = 1;
            // 
            // pTopText
            // 
            this.pTopText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.pTopText.Location = new System.Drawing.Point(41, 27);
            this.pTopText.Name = "pTopText";
            this.pTopText.Size = new System.Drawing.Size(406, 26);
            this.pTopText.TabIndex = 2;
            // 
            // pTopTitle
            // 
            this.pTopTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            this.pTopTitle.Location = new System.Drawing.Point(21, 11);
            this.pTopTitle.Name = "pTopTitle";
            this.pTopTitle.Size = new System.Drawing.Size(426, 15);
            this.pTopTitle.TabIndex = 1;
            // 
            // pTopImage
            // 
            this.pTopImage.Location = new System.Drawing.Point(453, 4);
            this.pTopImage.Name = "pTopImage";
            this.pTopImage.Size = new System.Drawing.Size(49, 49);
            this.pTopImage.TabIndex = 0;
            this.pTopImage.TabStop = false;
            // 
            // pControl
            // 
            this.pControl.Controls.Add(this.bBack);
            this.pControl.Controls.Add(this.bNext);
            this.pControl.Controls.Add(this.bCancel);
            this.pControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pControl.Location = new System.Drawing.Point(0, 324);
            this.pControl.Name = "pControl";
            this.pControl.Size = new System.Drawing.Size(507, 47);
            this.pControl.TabIndex = 2;
            // 
            // bBack
            // 
            this.bBack.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.bBack.Location = new System.Drawing.Point(257, 12);
            this.bBack.Name = "bBack";
            this.bBack.Size = new System.Drawing.Size(75, 23);
            this.bBack.TabIndex = 3;
            this.bBack.Text = "< Back";
            this.bBack.UseVisualStyleBackColor = true;
            this.bBack.Click += new System.EventHandler(this.bBack_Click);
            // 
            // bNext
            // 
            this.bNext.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.bNext.Location = new System.Drawing.Point(332, 12);
            this.bNext.Name = "bNext";
            this.bNext.Size = new System.Drawing.Size(75, 23);
            this.bNext.TabIndex = 2;
            this.bNext.Text = "Next >";
            this.bNext.UseVisualStyleBackColor = true;
            this.bNext.Click += new System.EventHandler(this.bNext_Click);
            // 
            // bCancel
            // 
            this.bCancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.bCancel.Location = new System.Drawing.Point(420, 12);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 0;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // SimpleWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(507, 371);
            this.Controls.Add(this.pStep);
            this.Controls.Add(this.pControl);
            this.MaximizeBox = false;
            this.Name = "SimpleWizard";
            this.Text = "Wizard";
            this.pStep.ResumeLayout(false);
            this.pTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pTopImage)).EndInit();
            this.pControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pStep;
        private System.Windows.Forms.Panel pControl;
        private System.Windows.Forms.Panel pTop;
        private System.Windows.Forms.Panel pPage;
        private System.Windows.Forms.Button bBack;
        private System.Windows.Forms.Button bNext;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.PictureBox pTopImage;
        private System.Windows.Forms.Label pTopText;
        private System.Windows.Forms.Label pTopTitle;
    }
}
