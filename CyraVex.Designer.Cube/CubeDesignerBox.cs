/*
 * Shows a tree of the cube layout's visible measure spaces, each with its saved views as children,
 * and sends the user's actions back to the layout and its designer. Setting CurrentLayout rebuilds
 * the tree. Picking a document node switches the designer's current document. Double-clicking a
 * view node loads that view for its parent's measure. The button asks for a name and adds a view.
 */
using System;
using System.Windows.Forms;

using CyraVex.Controls.Cube;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.Cube;

namespace CyraVex.Designer.Cube
{
    /// <summary>
    /// The cube layout's box: the shown measure spaces, each with its saved views. Selecting a
    /// measure space shows it; double-clicking a view applies it; "Save view" stores the current
    /// measure space's view under a new name.
    /// </summary>
    public class CubeDesignerBox : UserControl, IBox
    {
        readonly TreeView tree = new TreeView();
        readonly Button btnSaveView = new Button();
        /// <summary>
        /// Null when the assigned layout is not a CubeLayout; Fill then leaves the tree empty.
        /// </summary>
        CubeLayout layout;

        public CubeDesignerBox()
        {
            btnSaveView.Dock = DockStyle.Bottom;
            btnSaveView.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "SaveView");
            btnSaveView.Click += new EventHandler(btnSaveView_Click);
            tree.Dock = DockStyle.Fill;
            // Keeps the current measure space highlighted while focus is elsewhere.
            tree.HideSelection = false;
            tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
            tree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tree_NodeMouseDoubleClick);
            Controls.Add(tree);
            Controls.Add(btnSaveView);
        }

        public ILayout CurrentLayout
        {
            set
            {
                layout = value as CubeLayout;
                Fill();
            }
        }

        internal TreeView Tree { get { return tree; } }

        void Fill()
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            if (layout != null && layout.Designer.CubeDocuments != null)
                foreach (CubeDocument document in layout.Designer.CubeDocuments)
                    if (document.Visible)
                    {
                        TreeNode node = tree.Nodes.Add(document.ToString());
                        node.Tag = document;
                        // Views from all folders go directly under the document node, so the
                        // folder level does not appear in the tree.
                        MeasureSpaceLayouts layouts = layout.Template.MeasureSpacesLayouts.GetMeasureLayouts(document.Measure.Name);
                        if (layouts != null)
                            foreach (Folder folder in layouts.Folders)
                                foreach (CubeLayoutExt view in folder.CubeLayouts)
                                    node.Nodes.Add(view.Name).Tag = view;
                        node.Expand();
                        // A selection set in code raises AfterSelect with Action Unknown, which
                        // the handler ignores, so a rebuild never writes back to the designer.
                        if (document == layout.Designer.CurrentDocument)
                            tree.SelectedNode = node;
                    }
            tree.EndUpdate();
        }

        void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CubeDocument document = e.Node.Tag as CubeDocument;
            // Only user clicks or keys change the designer; view nodes carry no CubeDocument and
            // are skipped.
            if (document != null && e.Action != TreeViewAction.Unknown)
                layout.Designer.CurrentDocument = document;
        }

        void tree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            CubeLayoutExt view = e.Node.Tag as CubeLayoutExt;
            if (view != null)
                layout.LoadView(view, ((CubeDocument)e.Node.Parent.Tag).Measure.Name);
        }

        void btnSaveView_Click(object sender, EventArgs e)
        {
            if (layout == null || layout.Designer.CurrentDocument == null)
                return;
            // InputBox returns an empty string on Cancel, so the length check below also covers a
            // cancelled prompt.
            string name = Microsoft.VisualBasic.Interaction.InputBox(btnSaveView.Text, btnSaveView.Text, string.Empty, -1, -1);
            if (name.Length > 0)
                layout.AddView(name);
        }
    }
}
