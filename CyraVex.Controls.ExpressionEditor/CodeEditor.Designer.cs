namespace CyraVex.Controls.ExpressionEditor
{
	partial class CodeEditor
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton btnSaveClose;
		private System.Windows.Forms.ToolStripButton btnClose;
		private System.Windows.Forms.ToolStripButton btnCompile;
		private System.Windows.Forms.ToolStripButton btnFind;
		private System.Windows.Forms.ToolStripButton btnReplace;
		private System.Windows.Forms.ToolStripButton btnShowLineNumbers;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.SplitContainer splitContainer;
		private Editor editor;
		private System.Windows.Forms.TextBox txtErrors;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem tsmiSaveAndClose;
		private System.Windows.Forms.ToolStripMenuItem tsmiClose;
		private System.Windows.Forms.ToolStripMenuItem tsmiCompile;
		private System.Windows.Forms.ToolStripMenuItem tsmiFind;
		private System.Windows.Forms.ToolStripMenuItem tsmiReplace;
		private System.Windows.Forms.ToolStripMenuItem tsmiShowLineNumbers;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.btnSaveClose = new System.Windows.Forms.ToolStripButton();
			this.btnClose = new System.Windows.Forms.ToolStripButton();
			this.btnCompile = new System.Windows.Forms.ToolStripButton();
			this.btnFind = new System.Windows.Forms.ToolStripButton();
			this.btnReplace = new System.Windows.Forms.ToolStripButton();
			this.btnShowLineNumbers = new System.Windows.Forms.ToolStripButton();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.editor = new Editor();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmiSaveAndClose = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiCompile = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiFind = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiShowLineNumbers = new System.Windows.Forms.ToolStripMenuItem();
			this.txtErrors = new System.Windows.Forms.TextBox();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.BackColor = System.Drawing.SystemColors.Control;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnSaveClose,
			this.btnClose,
			this.btnCompile,
			this.btnFind,
			this.btnReplace,
			this.btnShowLineNumbers});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.toolStrip.Size = new System.Drawing.Size(692, 25);
			this.toolStrip.TabIndex = 14;
			this.toolStrip.Text = "toolStrip1";
			// 
			// btnSaveClose
			// 
			this.btnSaveClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveClose.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveClose.Name = "btnSaveClose";
			this.btnSaveClose.Size = new System.Drawing.Size(23, 22);
			this.btnSaveClose.Text = "toolStripButton2";
			this.btnSaveClose.ToolTipText = "Save and close";
			this.btnSaveClose.Click += new System.EventHandler(this.btnSaveClose_Click);
			// 
			// btnClose
			// 
			this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(23, 22);
			this.btnClose.Text = "toolStripButton1";
			this.btnClose.ToolTipText = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnCompile
			// 
			this.btnCompile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnCompile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCompile.Name = "btnCompile";
			this.btnCompile.Size = new System.Drawing.Size(23, 22);
			this.btnCompile.Text = "toolStripButton1";
			this.btnCompile.ToolTipText = "Compile";
			this.btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
			// 
			// btnFind
			// 
			this.btnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new System.Drawing.Size(23, 22);
			this.btnFind.Text = "toolStripButton1";
			this.btnFind.ToolTipText = "Find";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// btnReplace
			// 
			this.btnReplace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.Size = new System.Drawing.Size(23, 22);
			this.btnReplace.Text = "toolStripButton1";
			this.btnReplace.ToolTipText = "Replace";
			this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
			// 
			// btnShowLineNumbers
			// 
			this.btnShowLineNumbers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnShowLineNumbers.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnShowLineNumbers.Name = "btnShowLineNumbers";
			this.btnShowLineNumbers.Size = new System.Drawing.Size(23, 22);
			this.btnShowLineNumbers.Text = "toolStripButton1";
			this.btnShowLineNumbers.Click += new System.EventHandler(this.btnShowLineNumbers_Click);
			// 
			// statusStrip
			// 
			this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
			this.statusStrip.Location = new System.Drawing.Point(0, 397);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.statusStrip.Size = new System.Drawing.Size(692, 22);
			this.statusStrip.TabIndex = 16;
			this.statusStrip.Text = "statusStrip1";
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Location = new System.Drawing.Point(0, 25);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.editor);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.txtErrors);
			this.splitContainer.Panel2Collapsed = true;
			this.splitContainer.Size = new System.Drawing.Size(692, 372);
			this.splitContainer.SplitterDistance = 233;
			this.splitContainer.TabIndex = 17;
			// 
			// editor
			// 
			this.editor.ArrayCompletion = null;
			this.editor.CloseParentFormOnEscape = true;
			this.editor.ContextMenuStrip = this.contextMenuStrip;
			this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editor.Location = new System.Drawing.Point(0, 0);
			this.editor.Name = "editor";
			this.editor.ReadOnly = false;
			this.editor.Size = new System.Drawing.Size(692, 372);
			this.editor.TabIndex = 16;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmiSaveAndClose,
			this.tsmiClose,
			this.tsmiCompile,
			this.tsmiFind,
			this.tsmiReplace,
			this.tsmiShowLineNumbers});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(194, 136);
			// 
			// tsmiSaveAndClose
			// 
			this.tsmiSaveAndClose.Name = "tsmiSaveAndClose";
			this.tsmiSaveAndClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.tsmiSaveAndClose.Size = new System.Drawing.Size(193, 22);
			this.tsmiSaveAndClose.Text = "Save and Close";
			this.tsmiSaveAndClose.Click += new System.EventHandler(this.btnSaveClose_Click);
			// 
			// tsmiClose
			// 
			this.tsmiClose.Name = "tsmiClose";
			this.tsmiClose.Size = new System.Drawing.Size(193, 22);
			this.tsmiClose.Text = "Close";
			this.tsmiClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// tsmiCompile
			// 
			this.tsmiCompile.Name = "tsmiCompile";
			this.tsmiCompile.ShortcutKeys = System.Windows.Forms.Keys.F6;
			this.tsmiCompile.Size = new System.Drawing.Size(193, 22);
			this.tsmiCompile.Text = "Compile";
			this.tsmiCompile.Click += new System.EventHandler(this.btnCompile_Click);
			// 
			// tsmiFind
			// 
			this.tsmiFind.Name = "tsmiFind";
			this.tsmiFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.tsmiFind.Size = new System.Drawing.Size(193, 22);
			this.tsmiFind.Text = "Find";
			this.tsmiFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// tsmiReplace
			// 
			this.tsmiReplace.Name = "tsmiReplace";
			this.tsmiReplace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
			this.tsmiReplace.Size = new System.Drawing.Size(193, 22);
			this.tsmiReplace.Text = "Replace";
			this.tsmiReplace.Click += new System.EventHandler(this.btnReplace_Click);
			// 
			// tsmiShowLineNumbers
			// 
			this.tsmiShowLineNumbers.Name = "tsmiShowLineNumbers";
			this.tsmiShowLineNumbers.Size = new System.Drawing.Size(193, 22);
			this.tsmiShowLineNumbers.Text = "Show Line Numbers";
			this.tsmiShowLineNumbers.Click += new System.EventHandler(this.btnShowLineNumbers_Click);
			// 
			// txtErrors
			// 
			this.txtErrors.BackColor = System.Drawing.SystemColors.Control;
			this.txtErrors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtErrors.Location = new System.Drawing.Point(0, 0);
			this.txtErrors.Multiline = true;
			this.txtErrors.Name = "txtErrors";
			this.txtErrors.ReadOnly = true;
			this.txtErrors.Size = new System.Drawing.Size(150, 46);
			this.txtErrors.TabIndex = 0;
			// 
			// CodeEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(692, 419);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.toolStrip);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 203);
			this.Name = "CodeEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "EditorDialog2";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CodeEditor_FormClosing);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
