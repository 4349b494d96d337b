/*
 * Borderless popup that lists the operator or comparator statements matching a given statement's
 * data type, so the user can pick a replacement. The caller sets Context first and then Statement.
 * Setting Statement rebuilds the list from the context and preselects the matching entry; setting
 * Context alone changes nothing on screen. Highlights and selections in the list are forwarded as
 * statements through OnStatementHighlighted and OnStatementSelected, and a selection also replaces
 * the stored statement.
 */
using System;
using System.Windows.Forms;
using CyraVex.Resources;
using CyraVex.Designer.Editor.Controls;

namespace CyraVex.Designer.Editor.Forms
{
    internal class EditorPopUpSymbol : Form
    {
        #region Fields

        private EditorContext context;
        /// <summary>
        /// The statement being edited; a selection in the list also overwrites it.
        /// </summary>
        private EditorContext.Statement statement;

        private EditorSelect select;

        #endregion

        #region Properties

        public EditorContext Context
        {
            get 
            {
                return this.context;
            }
            // Only stores the context; the list is rebuilt on the next Statement assignment, so a
            // new context has no visible effect until then.
            set 
            {
                this.context = value;
            }
        }

        public EditorContext.Statement Statement
        {
            get 
            {
                return this.statement;
            }
            set 
            {
                this.statement = value;

                // Order matters: Current searches the items Init has just built. Reversed, it
                // would look for the statement in the previous list.
                Init();
                Current();
            }
        }

        #endregion

        #region Types

        public delegate void StatementHighlighted(
            object sender, EditorContext.Statement statement);

        public event StatementHighlighted OnStatementHighlighted;

        public delegate void StatementSelected(
            object sender, EditorContext.Statement statement);

        public event StatementSelected OnStatementSelected;

        #endregion

        #region Constructors

        public EditorPopUpSymbol()
        {
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Padding = new Padding(0);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;

            this.select = new EditorSelect();
            this.select.AutoSize = true;
            Controls.Add(this.select);

            this.select.OnItemHighlight += new EditorSelect.ItemHighlight(select_OnItemHighlight);
            this.select.OnItemSelect += new EditorSelect.ItemSelect(select_OnItemSelect);
        }

        #endregion

        #region Functions

        private void Init()
        {
            // The list is always cleared first. A null context, a null statement, or a statement
            // type other than operator or comparator therefore leaves it empty.
            this.select.Items.Clear();

            if (this.context != null)
            {
                if (this.statement != null)
                {
                    switch (this.statement.Type)
                    {
                        case EditorContext.Type.Operator:
                            // Candidates come from the context, filtered by the current
                            // statement's data type. Each item keeps its statement object in Tag
                            // and shows that statement's name and description.
                            foreach (EditorContext.OperatorStatement item in
                                this.context.Operators.GetStatements(this.statement.DataType))
                            {
                                EditorSelectItem selectItem = new EditorSelectItem();
                                selectItem.Image = Graphic.GetLocalIcon(
                                    System.Reflection.Assembly.GetExecutingAssembly(),
                                    "Type.Operator.ico").ToBitmap();
                                selectItem.Tag = item;
                                selectItem.Text = item.Name;
                                selectItem.ToolTipTitle = item.Name;
                                selectItem.ToolTipText = item.Description;
                                this.select.Items.Add(selectItem);
                            }
                            break;

                        case EditorContext.Type.Comparator:
                            foreach (EditorContext.ComparatorStatement item in
                                this.context.Comparators.GetStatements(this.statement.DataType))
                            {
                                EditorSelectItem selectItem = new EditorSelectItem();
                                selectItem.Image = Graphic.GetLocalIcon(
                                    System.Reflection.Assembly.GetExecutingAssembly(),
                                    "Type.Comparator.ico").ToBitmap();
                                selectItem.Tag = item;
                                selectItem.Text = item.Name;
                                selectItem.ToolTipTitle = item.Name;
                                selectItem.ToolTipText = item.Description;
                                this.select.Items.Add(selectItem);
                            }
                            break;
                    }
                }
            }
        }

        private void Current()
        {
            if (this.statement != null)
            {
                for (int i = 0; i < this.select.Items.Count; i++)
                {
                    // Tag is typed object, so this is a reference comparison: the current
                    // statement is found only if GetStatements returned that same instance. With
                    // no match, the selected index is not touched.
                    if (this.select.Items[i].Tag == statement)
                    {
                        this.select.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                // No statement means an empty list, so the selection is cleared as well.
                this.select.SelectedIndex = -1;
            }
        }

        #endregion

        #region Events

        private void select_OnItemHighlight(
            object sender, EditorSelectItem item)
        {
            // Forwards the statement stored in the highlighted item's Tag to any subscribers.
            if (this.OnStatementHighlighted != null)
                this.OnStatementHighlighted(this,
                    (EditorContext.Statement)item.Tag);
        }

        private void select_OnItemSelect(
            object sender, EditorSelectItem item)
        {
            // Assigned to the field rather than the property, so the list is not rebuilt while the
            // user is choosing from it.
            this.statement = (EditorContext.Statement)item.Tag;

            if (this.OnStatementSelected != null)
                this.OnStatementSelected(this, this.statement);
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Disposes the owned list control on an explicit Dispose, before the base form's cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.select.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
