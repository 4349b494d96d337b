namespace CyraVex.Controls.ExpressionEditor
{
    partial class SelectionEditorControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionEditorControl));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.editor = new Editor();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveAndClose = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCompile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFind = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLookUpList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowLineNumbers = new System.Windows.Forms.ToolStripMenuItem();
            this.ErrorTextBox = new System.Windows.Forms.TextBox();
            this.btnCompile = new System.Windows.Forms.ToolStripButton();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnFind = new System.Windows.Forms.ToolStripButton();
            this.btnReplace = new System.Windows.Forms.ToolStripButton();
            this.btnShowLineNumbers = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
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
            this.splitContainer.Panel2.Controls.Add(this.ErrorTextBox);
            this.splitContainer.Panel2Collapsed = true;
            this.splitContainer.Size = new System.Drawing.Size(474, 327);
            this.splitContainer.SplitterDistance = 263;
            this.splitContainer.TabIndex = 15;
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
            this.editor.Size = new System.Drawing.Size(474, 327);
            this.editor.TabIndex = 9;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveAndClose,
            this.tsmiClose,
            this.tsmiCompile,
            this.tsmiFind,
            this.tsmiReplace,
            this.tsmiLookUpList,
            this.tsmiShowLineNumbers});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(202, 158);
            // 
            // tsmiSaveAndClose
            // 
            this.tsmiSaveAndClose.Name = "tsmiSaveAndClose";
            this.tsmiSaveAndClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.tsmiSaveAndClose.Size = new System.Drawing.Size(201, 22);
            this.tsmiSaveAndClose.Text = "Save and Close";
            this.tsmiSaveAndClose.Click += new System.EventHandler(this.tsmiSaveAndClose_Click);
            // 
            // tsmiClose
            // 
            this.tsmiClose.Name = "tsmiClose";
            this.tsmiClose.Size = new System.Drawing.Size(201, 22);
            this.tsmiClose.Text = "Close";
            this.tsmiClose.Click += new System.EventHandler(this.tsmiClose_Click);
            // 
            // tsmiCompile
            // 
            this.tsmiCompile.Name = "tsmiCompile";
            this.tsmiCompile.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.tsmiCompile.Size = new System.Drawing.Size(201, 22);
            this.tsmiCompile.Text = "Compile";
            this.tsmiCompile.Click += new System.EventHandler(this.tsmiCompile_Click);
            // 
            // tsmiFind
            // 
            this.tsmiFind.Name = "tsmiFind";
            this.tsmiFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.tsmiFind.Size = new System.Drawing.Size(201, 22);
            this.tsmiFind.Text = "Find";
            this.tsmiFind.Click += new System.EventHandler(this.tsmiFind_Click);
            // 
            // tsmiReplace
            // 
            this.tsmiReplace.Name = "tsmiReplace";
            this.tsmiReplace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.tsmiReplace.Size = new System.Drawing.Size(201, 22);
            this.tsmiReplace.Text = "Replace";
            this.tsmiReplace.Click += new System.EventHandler(this.tsmiReplace_Click);
            // 
            // tsmiLookUpList
            // 
            this.tsmiLookUpList.Name = "tsmiLookUpList";
            this.tsmiLookUpList.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Space)));
            this.tsmiLookUpList.Size = new System.Drawing.Size(201, 22);
            this.tsmiLookUpList.Text = "LookUp List";
            this.tsmiLookUpList.Click += new System.EventHandler(this.lookUpListToolStripMenuItem_Click);
            // 
            // tsmiShowLineNumbers
            // 
            this.tsmiShowLineNumbers.Name = "tsmiShowLineNumbers";
            this.tsmiShowLineNumbers.Size = new System.Drawing.Size(201, 22);
            this.tsmiShowLineNumbers.Text = "Show Line Numbers";
            this.tsmiShowLineNumbers.Click += new System.EventHandler(this.tsmiShowLineNumbers_Click);
            // 
            // ErrorTextBox
            // 
            this.ErrorTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ErrorTextBox.Location = new System.Drawing.Point(0, 0);
            this.ErrorTextBox.Multiline = true;
            this.ErrorTextBox.Name = "ErrorTextBox";
            this.ErrorTextBox.ReadOnly = true;
            this.ErrorTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ErrorTextBox.Size = new System.Drawing.Size(150, 46);
            this.ErrorTextBox.TabIndex = 0;
            // 
            // btnCompile
            // 
            this.btnCompile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCompile.Image = ((System.Drawing.Image)(resources.GetObject("btnCompile.Image")));
            this.btnCompile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCompile.Name = "btnCompile";
            this.btnCompile.Size = new System.Drawing.Size(23, 22);
            this.btnCompile.Text = "toolStripButton1";
            this.btnCompile.ToolTipText = "Compile";
            this.btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCompile,
            this.btnFind,
            this.btnReplace,
            this.btnShowLineNumbers});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip.Size = new System.Drawing.Size(474, 25);
            this.toolStrip.TabIndex = 16;
            this.toolStrip.Text = "toolStrip1";
            // 
            // btnFind
            // 
            this.btnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFind.Image = ((System.Drawing.Image)(resources.GetObject("btnFind.Image")));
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
            this.btnReplace.Image = ((System.Drawing.Image)(resources.GetObject("btnReplace.Image")));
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
            this.btnShowLineNumbers.Image = ((System.Drawing.Image)(resources.GetObject("btnShowLineNumbers.Image")));
            this.btnShowLineNumbers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowLineNumbers.Name = "btnShowLineNumbers";
            this.btnShowLineNumbers.Size = new System.Drawing.Size(23, 22);
            this.btnShowLineNumbers.Text = "toolStripButton1";
            this.btnShowLineNumbers.Click += new System.EventHandler(this.btnShowLineNumbers_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Location = new System.Drawing.Point(0, 352);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip.Size = new System.Drawing.Size(474, 22);
            this.statusStrip.TabIndex = 17;
            this.statusStrip.Text = "statusStrip1";
            // 
            // SelectionEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Name = "SelectionEditorControl";
            this.Size = new System.Drawing.Size(474, 374);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private Editor editor;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveAndClose;
        private System.Windows.Forms.ToolStripMenuItem tsmiClose;
        private System.Windows.Forms.ToolStripMenuItem tsmiCompile;
        private System.Windows.Forms.ToolStripMenuItem tsmiFind;
        private System.Windows.Forms.ToolStripMenuItem tsmiReplace;
        private System.Windows.Forms.ToolStripMenuItem tsmiLookUpList;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowLineNumbers;
        private System.Windows.Forms.TextBox ErrorTextBox;
        private System.Windows.Forms.ToolStripButton btnCompile;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnFind;
        private System.Windows.Forms.ToolStripButton btnReplace;
        private System.Windows.Forms.ToolStripButton btnShowLineNumbers;
        private System.Windows.Forms.StatusStrip statusStrip;
    }
}
