/*
 * A modal dialog for editing a list of related documents, shown as a flat tree of named items with
 * icons. Init stores the client, fills the tree through SetDocuments and shows the dialog. On OK
 * it rebuilds the list from the tree through GetDocuments; on any other result it returns null.
 * The add button opens a multi-select open dialog with the stored client and merges the picked
 * documents into the tree. The delete button removes the selected items, and each selection change
 * turns the delete button on or off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Controls.Cube;
using CyraVex.OpenSave;
using CyraVex.Objects;
using CyraVex.Resources;
using DalnoVo.Controls;

namespace CyraVex.Designer.Cube.Dialogs {

    internal class DocumentControl : Form {

        private CyraVexClient client = null;
        private ToolStripButton bDelete;
        private TreeControl tcDocuments;

        /// <summary>
        /// Tree item that carries the document id string. Its Equals compares only IdStr, so two
        /// items with the same id but different names count as equal.
        /// </summary>
        private class DocumentItem : TreeItem {

            internal string IdStr;

            internal DocumentItem(string name, string idStr, int docType)
                : base(name) {
                // Maps View to 1, Folder to 2 and every other type to 0. These match the order the
                // constructor adds icons to the image list: User, View, Folder.
                this.ImageIndex = docType == (int)CyraVexDocument.DocumentType.View ? 1 : docType == (int)CyraVexDocument.DocumentType.Folder ? 2 : 0;
                this.IdStr = idStr;

            }

            public override bool Equals(object obj) {
                DocumentItem item = obj as DocumentItem;
                return item != null && item.IdStr == this.IdStr;
            }
            public override int GetHashCode() {
                return base.GetHashCode();
            }
        }

        public DocumentControl() {
            this.ControlBox = false;
            this.ClientSize = new System.Drawing.Size(400, 500);
            this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "EditRelatedDocs");
            ToolStripButton bAdd = new ToolStripButton();
            bAdd.ToolTipText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "AddRelDocs");
            bAdd.Image = Graphic.GetLocalImage(System.Reflection.Assembly.GetExecutingAssembly(), "CreateView.png");
            bAdd.Click += new EventHandler(bAdd_Click);
            this.bDelete = new ToolStripButton();
            this.bDelete.ToolTipText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"DelRelDocs");
            this.bDelete.Image = Graphic.GetLocalImage(System.Reflection.Assembly.GetExecutingAssembly(), "Delete.png");
            this.bDelete.Enabled = false;
            this.bDelete.Click += new EventHandler(bDelete_Click);
            ToolStrip tsButtons = new ToolStrip();
            tsButtons.Dock = DockStyle.Top;
            tsButtons.Items.AddRange(new ToolStripItem[] { bAdd, this.bDelete });
            this.Controls.Add(tsButtons);
            this.tcDocuments = new TreeControl();
            this.tcDocuments.BorderColor = System.Drawing.Color.DimGray;
            this.tcDocuments.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            this.tcDocuments.EditMode = false;
            this.tcDocuments.Indent = 20;
            this.tcDocuments.InternalDoubleClick = false;
            this.tcDocuments.InternalDragDrop = false;
            this.tcDocuments.MultiSelect = true;
            this.tcDocuments.MultiSelectMode = DalnoVo.Controls.TreeControl.MultiSelectModeEnum.FreeSelection;
            this.tcDocuments.RowSize = 18;
            this.tcDocuments.ShowRoot = false;
            // Places the tree right under the tool strip and ends it at y=450, which leaves room
            // for the buttons at y=460. With a 25-pixel strip, for example, the tree runs from 25
            // to 450 and is 425 high.
            this.tcDocuments.SetBounds(0, tsButtons.Height, 400, 450 - tsButtons.Height);
            this.tcDocuments.Images = new ImageList();
            this.tcDocuments.Images.Images.Add(OpenSaveDialog.GetDocumentIcon(CyraVexDocument.DocumentType.User).ToBitmap());
            this.tcDocuments.Images.Images.Add(OpenSaveDialog.GetDocumentIcon(CyraVexDocument.DocumentType.View).ToBitmap());
            this.tcDocuments.Images.Images.Add(OpenSaveDialog.GetDocumentIcon(CyraVexDocument.DocumentType.Folder).ToBitmap());
            this.tcDocuments.AfterChangedSelected += new DalnoVo.Controls.TreeControl.AfterChangedSelectedDelegate(tcDocuments_AfterChangedSelected);
            this.Controls.Add(this.tcDocuments);
            Button bOk = new Button();
            bOk.Text = CyraVex.Resources.Text.Get("Ok");
            bOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bOk.SetBounds(200, 460, 94, 28);
            bOk.DialogResult = DialogResult.OK;
            this.Controls.Add(bOk);
            // The same local variable is reused to build the Cancel button, which closes the
            // dialog with DialogResult.Cancel.
            bOk = new Button();
            bOk.Text = CyraVex.Resources.Text.Get("Cancel");
            bOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bOk.SetBounds(300, 460, 94, 28);
            bOk.DialogResult = DialogResult.Cancel;
            this.Controls.Add(bOk);

        }

        /// <summary>
        /// Clears any existing children, then adds one item per entry and sorts the items. With a
        /// null list the tree is left empty and is not refreshed.
        /// </summary>
        private void SetDocuments(List<RelatedDocumentInfo> documents) {
            if (this.tcDocuments.Root.Child != null)
                this.tcDocuments.Root.Child.Clear(true);
            if (documents != null) {
                foreach (RelatedDocumentInfo info in documents)
                    this.tcDocuments.Root.Add(new DocumentItem(info.DocumentName, info.IdStr, info.DocumentType));
                this.tcDocuments.Root.BinarySort(true);
                this.tcDocuments.Refresh();
            }
        }

        /// <summary>
        /// Walks the sibling chain from the first child and stops at the first node that is not a
        /// DocumentItem. Each result holds only the id, with an empty name and type 0, so callers
        /// that need names or types must look them up again.
        /// </summary>
        private List<RelatedDocumentInfo> GetDocuments() {
            List<RelatedDocumentInfo> documents = new List<RelatedDocumentInfo>();
            for (DocumentItem item = this.tcDocuments.Root.Child as DocumentItem; item != null; item = item.NextNode as DocumentItem) {
                documents.Add(new RelatedDocumentInfo(item.IdStr, string.Empty, 0));
            }
            return documents;
        }

        public List<RelatedDocumentInfo> Init(CyraVexClient client, List<RelatedDocumentInfo> documents) {
            this.client = client;
            this.SetDocuments(documents);
            // A Cancel or any other non-OK close returns null. This lets the caller tell a
            // cancelled edit apart from an empty list that was confirmed with OK.
            if (this.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
                return null;
            }
            return this.GetDocuments();
        }

        private void bAdd_Click(object sender, EventArgs e) {
            // Uses the client stored by Init, so this handler depends on Init having run first.
            OpenSaveDialog dlg = new OpenSaveDialog(this.client);
            dlg.MultiSelect = true;
            dlg.SetFileGroups(new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.User, CyraVexDocument.DocumentType.View, CyraVexDocument.DocumentType.Folder });
            if (dlg.ShowOpenDialog() == System.Windows.Forms.DialogResult.OK) {
                foreach (CyraVexDocument doc in dlg.SelectedItems) {
                    DocumentItem ti = new DocumentItem(doc.Name, doc.IdStr, (int)doc.Type);
                    // Looks up an item equal to the new one, meaning one with the same IdStr. If
                    // it is found, the existing entry is reused and selected instead of a
                    // duplicate being added.
                    TreeItem find = this.tcDocuments.Root.Find(ti);
                    if (find == null) {
                        find = this.tcDocuments.Root.Add(ti);
                    }
                    find.Selected = true;
                }
                // Everything that was added or found stays selected after the sort, so the user
                // can see what the pick affected.
                this.tcDocuments.Synchronise();
                this.tcDocuments.Root.BinarySort(true);
                this.tcDocuments.Refresh();
            }
        }

        private void bDelete_Click(object sender, EventArgs e) {
            // The selected items are copied into a separate list first, so nodes are not removed
            // while SelectedItems is still being enumerated.
            List<TreeItem> remove = new List<TreeItem>();
            foreach (TreeItem ti in this.tcDocuments.SelectedItems()) {
                remove.Add(ti);
            }
            foreach (TreeItem ti in remove) {
                ti.Remove();
            }
            this.tcDocuments.Refresh();
        }

        private void tcDocuments_AfterChangedSelected(object sender) {
            bool enabled = false;
            // The loop only checks whether at least one item is selected. Any selected item sets
            // enabled to true.
            foreach (object o in this.tcDocuments.SelectedItems()) { TreeItem ti = (TreeItem)o; enabled = true; }
            // The property is assigned only when its value actually changes.
            if (this.bDelete.Enabled != enabled)
                this.bDelete.Enabled = enabled;
        }

    }

}
