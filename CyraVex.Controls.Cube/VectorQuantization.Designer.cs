using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.DataEngine;
using CyraVex.Resources;

namespace CyraVex.Controls.Cube {
	partial class VectorQuantization {
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lstAvailable = new System.Windows.Forms.ListBox();
			this.lstSelected = new System.Windows.Forms.ListBox();
			this.btnCompute = new System.Windows.Forms.Button();
			this.cmbClassCount = new System.Windows.Forms.ComboBox();
			this.lblAvailable = new System.Windows.Forms.Label();
			this.lblSelected = new System.Windows.Forms.Label();
			this.lblClass = new System.Windows.Forms.Label();
			this.grpType = new System.Windows.Forms.GroupBox();
			this.radioMethod2 = new System.Windows.Forms.RadioButton();
			this.radioMethod1 = new System.Windows.Forms.RadioButton();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lblResult = new System.Windows.Forms.Label();
			this.grpType.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstAvailable
			// 
			this.lstAvailable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstAvailable.FormattingEnabled = true;
			this.lstAvailable.Location = new System.Drawing.Point(12, 21);
			this.lstAvailable.Name = "lstAvailable";
			this.lstAvailable.Size = new System.Drawing.Size(300, 119);
			this.lstAvailable.TabIndex = 0;
			this.lstAvailable.DoubleClick += new System.EventHandler(this.lstAvailable_DoubleClick);
			// 
			// lstSelected
			// 
			this.lstSelected.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstSelected.FormattingEnabled = true;
			this.lstSelected.Location = new System.Drawing.Point(364, 21);
			this.lstSelected.Name = "lstSelected";
			this.lstSelected.Size = new System.Drawing.Size(300, 119);
			this.lstSelected.TabIndex = 1;
			this.lstSelected.DoubleClick += new System.EventHandler(this.lstSelected_DoubleClick);
			// 
			// btnCompute
			// 
			this.btnCompute.Location = new System.Drawing.Point(246, 226);
			this.btnCompute.Name = "btnCompute";
			this.btnCompute.Size = new System.Drawing.Size(89, 24);
			this.btnCompute.TabIndex = 2;
			this.btnCompute.UseVisualStyleBackColor = true;
			this.btnCompute.Click += new System.EventHandler(this.btnCompute_Click);
			// 
			// cmbClassCount
			// 
			this.cmbClassCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbClassCount.FormattingEnabled = true;
			this.cmbClassCount.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
			this.cmbClassCount.Location = new System.Drawing.Point(171, 228);
			this.cmbClassCount.Name = "cmbClassCount";
			this.cmbClassCount.Size = new System.Drawing.Size(69, 21);
			this.cmbClassCount.TabIndex = 3;
			// 
			// lblAvailable
			// 
			this.lblAvailable.AutoSize = true;
			this.lblAvailable.Location = new System.Drawing.Point(9, 5);
			this.lblAvailable.Name = "lblAvailable";
			this.lblAvailable.Size = new System.Drawing.Size(0, 13);
			this.lblAvailable.TabIndex = 4;
			// 
			// lblSelected
			// 
			this.lblSelected.AutoSize = true;
			this.lblSelected.Location = new System.Drawing.Point(361, 5);
			this.lblSelected.Name = "lblSelected";
			this.lblSelected.Size = new System.Drawing.Size(0, 13);
			this.lblSelected.TabIndex = 5;
			// 
			// lblClass
			// 
			this.lblClass.AutoSize = true;
			this.lblClass.Location = new System.Drawing.Point(9, 231);
			this.lblClass.Name = "lblClass";
			this.lblClass.Size = new System.Drawing.Size(0, 13);
			this.lblClass.TabIndex = 6;
			// 
			// grpType
			// 
			this.grpType.Controls.Add(this.radioMethod2);
			this.grpType.Controls.Add(this.radioMethod1);
			this.grpType.Location = new System.Drawing.Point(12, 148);
			this.grpType.Name = "grpType";
			this.grpType.Size = new System.Drawing.Size(652, 68);
			this.grpType.TabIndex = 7;
			this.grpType.TabStop = false;
			// 
			// radioMethod2
			// 
			this.radioMethod2.AutoSize = true;
			this.radioMethod2.Location = new System.Drawing.Point(6, 42);
			this.radioMethod2.Name = "radioMethod2";
			this.radioMethod2.Size = new System.Drawing.Size(14, 13);
			this.radioMethod2.TabIndex = 1;
			this.radioMethod2.TabStop = true;
			this.radioMethod2.UseVisualStyleBackColor = true;
			// 
			// radioMethod1
			// 
			this.radioMethod1.AutoSize = true;
			this.radioMethod1.Location = new System.Drawing.Point(6, 19);
			this.radioMethod1.Name = "radioMethod1";
			this.radioMethod1.Size = new System.Drawing.Size(14, 13);
			this.radioMethod1.TabIndex = 0;
			this.radioMethod1.TabStop = true;
			this.radioMethod1.UseVisualStyleBackColor = true;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(325, 51);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(26, 24);
			this.btnAdd.TabIndex = 8;
			this.btnAdd.Text = ">";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.lstAvailable_DoubleClick);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(325, 81);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(26, 24);
			this.btnRemove.TabIndex = 9;
			this.btnRemove.Text = "<";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.lstSelected_DoubleClick);
			// 
			// lblResult
			// 
			this.lblResult.AutoSize = true;
			this.lblResult.Location = new System.Drawing.Point(349, 231);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new System.Drawing.Size(0, 13);
			this.lblResult.TabIndex = 10;
			// 
			// VectorQuantization
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblResult);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.grpType);
			this.Controls.Add(this.lblClass);
			this.Controls.Add(this.lblSelected);
			this.Controls.Add(this.cmbClassCount);
			this.Controls.Add(this.btnCompute);
			this.Controls.Add(this.lstSelected);
			this.Controls.Add(this.lstAvailable);
			this.Controls.Add(this.lblAvailable);
			this.Name = "VectorQuantization";
			this.Size = new System.Drawing.Size(741, 300);
			this.grpType.ResumeLayout(false);
			this.grpType.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private ListBox lstAvailable;
		private ListBox lstSelected;
		private Button btnCompute;
		private ComboBox cmbClassCount;
		private Label lblAvailable;
		private Label lblSelected;
		private Label lblClass;
		private GroupBox grpType;
		private RadioButton radioMethod2;
		private RadioButton radioMethod1;
		private Button btnAdd;
		private Button btnRemove;
		private Label lblResult;
	}
}
