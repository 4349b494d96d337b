using System.Windows.Forms;
namespace CyraVex.Controls.DecisionEngine {
    partial class RequestSearchDialog {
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.gboxDate = new System.Windows.Forms.GroupBox();
            this.dtmTo = new System.Windows.Forms.DateTimePicker();
            this.lblDateTo = new System.Windows.Forms.Label();
            this.dtmFrom = new System.Windows.Forms.DateTimePicker();
            this.lblDateFrom = new System.Windows.Forms.Label();
            this.chkDate = new System.Windows.Forms.CheckBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.txtRequestId = new System.Windows.Forms.TextBox();
            this.lblRequestId = new System.Windows.Forms.Label();
            this.lvwRequestId = new System.Windows.Forms.ListView();
            this.chRequestId = new System.Windows.Forms.ColumnHeader();
            this.chAction = new System.Windows.Forms.ColumnHeader();
            this.chNode = new System.Windows.Forms.ColumnHeader();
            this.pnlDown.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Text = "Anuluj";
            // 
            // lblSeparator
            // 
            this.lblSeparator.Size = new System.Drawing.Size(465, 2);
            // 
            // pnlDown
            // 
            this.pnlDown.Location = new System.Drawing.Point(0, 390);
            this.pnlDown.Size = new System.Drawing.Size(465, 39);
            this.pnlDown.TabIndex = 7;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(302, 2);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.SystemColors.Info;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(465, 23);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "$Wyszukaj wywołanie do analizy";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gboxDate
            // 
            this.gboxDate.Controls.Add(this.dtmTo);
            this.gboxDate.Controls.Add(this.lblDateTo);
            this.gboxDate.Controls.Add(this.dtmFrom);
            this.gboxDate.Controls.Add(this.lblDateFrom);
            this.gboxDate.Location = new System.Drawing.Point(12, 37);
            this.gboxDate.Name = "gboxDate";
            this.gboxDate.Size = new System.Drawing.Size(311, 81);
            this.gboxDate.TabIndex = 2;
            this.gboxDate.TabStop = false;
            // 
            // dtmTo
            // 
            this.dtmTo.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtmTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtmTo.Location = new System.Drawing.Point(44, 48);
            this.dtmTo.Name = "dtmTo";
            this.dtmTo.Size = new System.Drawing.Size(151, 20);
            this.dtmTo.TabIndex = 3;
            // 
            // lblDateTo
            // 
            this.lblDateTo.AutoSize = true;
            this.lblDateTo.Location = new System.Drawing.Point(8, 51);
            this.lblDateTo.Name = "lblDateTo";
            this.lblDateTo.Size = new System.Drawing.Size(30, 13);
            this.lblDateTo.TabIndex = 2;
            this.lblDateTo.Text = "$Do:";
            // 
            // dtmFrom
            // 
            this.dtmFrom.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtmFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtmFrom.Location = new System.Drawing.Point(44, 22);
            this.dtmFrom.Name = "dtmFrom";
            this.dtmFrom.Size = new System.Drawing.Size(151, 20);
            this.dtmFrom.TabIndex = 1;
            // 
            // lblDateFrom
            // 
            this.lblDateFrom.AutoSize = true;
            this.lblDateFrom.Location = new System.Drawing.Point(8, 25);
            this.lblDateFrom.Name = "lblDateFrom";
            this.lblDateFrom.Size = new System.Drawing.Size(30, 13);
            this.lblDateFrom.TabIndex = 0;
            this.lblDateFrom.Text = "$Od:";
            // 
            // chkDate
            // 
            this.chkDate.AutoSize = true;
            this.chkDate.Location = new System.Drawing.Point(22, 36);
            this.chkDate.Name = "chkDate";
            this.chkDate.Size = new System.Drawing.Size(109, 17);
            this.chkDate.TabIndex = 1;
            this.chkDate.Text = "$Czas wywołania";
            this.chkDate.UseVisualStyleBackColor = true;
            // 
            // btnSearch
            // 
            this.btnSearch.FlatAppearance.BorderSize = 0;
            this.btnSearch.Location = new System.Drawing.Point(299, 135);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(24, 24);
            this.btnSearch.TabIndex = 5;
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.BtnSearch_Click);
            // 
            // txtRequestId
            // 
            this.txtRequestId.Location = new System.Drawing.Point(12, 138);
            this.txtRequestId.Name = "txtRequestId";
            this.txtRequestId.Size = new System.Drawing.Size(281, 20);
            this.txtRequestId.TabIndex = 4;
            // 
            // lblRequestId
            // 
            this.lblRequestId.AutoSize = true;
            this.lblRequestId.Location = new System.Drawing.Point(12, 121);
            this.lblRequestId.Name = "lblRequestId";
            this.lblRequestId.Size = new System.Drawing.Size(125, 13);
            this.lblRequestId.TabIndex = 3;
            this.lblRequestId.Text = "$Identyfikator wywołania";
            // 
            // lvwRequestId
            // 
            this.lvwRequestId.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwRequestId.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chRequestId,
            this.chAction,
            this.chNode});
            this.lvwRequestId.FullRowSelect = true;
            this.lvwRequestId.GridLines = true;
            this.lvwRequestId.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwRequestId.HideSelection = false;
            this.lvwRequestId.Location = new System.Drawing.Point(12, 164);
            this.lvwRequestId.Name = "lvwRequestId";
            this.lvwRequestId.ShowGroups = false;
            this.lvwRequestId.Size = new System.Drawing.Size(439, 215);
            this.lvwRequestId.TabIndex = 6;
            this.lvwRequestId.UseCompatibleStateImageBehavior = false;
            this.lvwRequestId.View = System.Windows.Forms.View.Details;
            this.lvwRequestId.SelectedIndexChanged += new System.EventHandler(this.LvwRequestId_SelectedIndexChanged);
            this.lvwRequestId.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.LvwRequestId_MouseDoubleClick);
            // 
            // chRequestId
            // 
            this.chRequestId.Text = "$Identyfikator wywołania";
            this.chRequestId.Width = 239;
            // 
            // chAction
            // 
            this.chAction.Text = "$Czas wywołania";
            this.chAction.Width = 134;
            // 
            // chNode
            // 
            this.chNode.Text = "$Node";
            this.chNode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // RequestSearchDialog
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(465, 429);
            this.Controls.Add(this.lvwRequestId);
            this.Controls.Add(this.chkDate);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.gboxDate);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.txtRequestId);
            this.Controls.Add(this.lblRequestId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimumSize = new System.Drawing.Size(350, 440);
            this.Name = "RequestSearchDialog";
            this.ShowIcon = false;
            this.Text = "$Wyszukiwanie wywołania";
            this.Controls.SetChildIndex(this.pnlDown, 0);
            this.Controls.SetChildIndex(this.lblRequestId, 0);
            this.Controls.SetChildIndex(this.txtRequestId, 0);
            this.Controls.SetChildIndex(this.btnSearch, 0);
            this.Controls.SetChildIndex(this.gboxDate, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.chkDate, 0);
            this.Controls.SetChildIndex(this.lvwRequestId, 0);
            this.pnlDown.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.gboxDate.ResumeLayout(false);
            this.gboxDate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.GroupBox gboxDate;
        private System.Windows.Forms.DateTimePicker dtmTo;
        private System.Windows.Forms.Label lblDateTo;
        private System.Windows.Forms.DateTimePicker dtmFrom;
        private System.Windows.Forms.Label lblDateFrom;
        private System.Windows.Forms.CheckBox chkDate;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtRequestId;
        private System.Windows.Forms.Label lblRequestId;
        private System.Windows.Forms.ListView lvwRequestId;
        private System.Windows.Forms.ColumnHeader chRequestId;
        private System.Windows.Forms.ColumnHeader chAction;
        private System.Windows.Forms.ColumnHeader chNode;
    }
}
