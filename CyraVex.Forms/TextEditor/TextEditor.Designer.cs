using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace CyraVex.Forms.TextEditor
{
    partial class TextEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.ToolStrip toolbar;
        private System.Windows.Forms.ToolStripButton tbtnTextWrap;
        private Panel pnlText;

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
            this.textBox = new System.Windows.Forms.TextBox();
            this.toolbar = new System.Windows.Forms.ToolStrip();
            this.tbtnTextWrap = new System.Windows.Forms.ToolStripButton();
            this.pnlText = new System.Windows.Forms.Panel();
            this.toolbar.SuspendLayout();
            this.pnlText.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.AcceptsReturn = true;
            this.textBox.AcceptsTab = true;
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textBox.Location = new System.Drawing.Point(5, 1);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox.Size = new System.Drawing.Size(344, 272);
            this.textBox.TabIndex = 1;
            // 
            // toolbar
            // 
            this.toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnTextWrap});
            this.toolbar.Location = new System.Drawing.Point(0, 0);
            this.toolbar.Name = "toolbar";
            this.toolbar.Padding = new System.Windows.Forms.Padding(5, 0, 1, 0);
            this.toolbar.Size = new System.Drawing.Size(354, 25);
            this.toolbar.TabIndex = 2;
            this.toolbar.Text = "toolStrip1";
            // 
            // tbtnTextWrap
            // 
            this.tbtnTextWrap.Checked = true;
            this.tbtnTextWrap.CheckOnClick = true;
            this.tbtnTextWrap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tbtnTextWrap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnTextWrap.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnTextWrap.Name = "tbtnTextWrap";
            this.tbtnTextWrap.Size = new System.Drawing.Size(23, 22);
            this.tbtnTextWrap.Text = "toolStripButton1";
            this.tbtnTextWrap.CheckedChanged += new System.EventHandler(this.tbtnTextWrap_CheckedChanged);
            // 
            // pnlText
            // 
            this.pnlText.Controls.Add(this.textBox);
            this.pnlText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlText.Location = new System.Drawing.Point(0, 25);
            this.pnlText.Name = "pnlText";
            this.pnlText.Padding = new System.Windows.Forms.Padding(5, 1, 5, 5);
            this.pnlText.Size = new System.Drawing.Size(354, 278);
            this.pnlText.TabIndex = 3;
            // 
            // TextEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 342);
            this.Controls.Add(this.pnlText);
            this.Controls.Add(this.toolbar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "TextEditor";
            this.Text = "TextEditor";
            this.Controls.SetChildIndex(this.toolbar, 0);
            this.Controls.SetChildIndex(this.pnlText, 0);
            this.toolbar.ResumeLayout(false);
            this.toolbar.PerformLayout();
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
