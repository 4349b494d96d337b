/*
 * Edits a calculated cube column. Setting Column fills the caption box and the expression box, and
 * lists the other columns of the same space. A double-click on the list writes a bracketed name
 * into the expression. Apply_Click writes both texts back into the column, sets its aggregation to
 * External and then notifies the OnApply subscribers.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
    /// <summary>
    /// Editor of a calculated cube column: its caption and its expression, in which [Name] stands
    /// for a column of the measure space or the id of another calculated column, and [Result] for
    /// the result variable. Apply stores both and asks the designer to recompile the cube's
    /// functions (status -3).
    /// </summary>
    internal class CalcProps : UserControl
    {
        TextBox txtName = new TextBox();
        TextBox txtExpression = new TextBox();
        ListBox lstColumns = new ListBox();
        /// <summary>
        /// The edited cube column. Apply_Click writes straight into its Column.Formula, so it must
        /// be set through Column to one whose Column has a Formula.
        /// </summary>
        CubeColumn column;

        internal event ColumnProps.ApplyPropsDelegate OnApply;

        /// <summary>
        /// Lays the parts out at fixed pixel bounds: the label and name box on the top row, the
        /// expression box below them, and the column list along the right edge.
        /// </summary>
        internal CalcProps()
        {
            Label lblName = new Label();
            lblName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Name");
            lblName.SetBounds(0, 6, 80, 16);
            txtName.SetBounds(84, 3, 260, 20);
            txtExpression.Multiline = true;
            txtExpression.ScrollBars = ScrollBars.Vertical;
            txtExpression.SetBounds(0, 30, 344, 200);
            // The expression box grows in both directions with the control, while the list only
            // grows in height and stays on the right.
            txtExpression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstColumns.SetBounds(350, 3, 200, 227);
            lstColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            lstColumns.DoubleClick += new EventHandler(lstColumns_DoubleClick);
            Controls.AddRange(new Control[] { lblName, txtName, txtExpression, lstColumns });
        }

        internal CubeColumn Column
        {
            get { return column; }
            set
            {
                column = value;
                // The list is cleared before the null check, so a null column, or one without a
                // Column, leaves an empty list but keeps the old text in both boxes.
                lstColumns.Items.Clear();
                if (column == null || column.Column == null)
                    return;
                txtName.Text = column.Column.Text;
                // A column without a Formula shows an empty expression.
                txtExpression.Text = column.Column.Formula == null ? string.Empty : column.Column.Formula.Expression;
                ColumnSpace space = column.Column.Space;
                // Only the first LoadedColumns slots of the space are filled, and the edited
                // column itself is skipped, so its own name is never offered.
                if (space != null)
                    for (int i = 0; i < space.LoadedColumns; i++)
                        if (space.Columns[i] != column.Column)
                            lstColumns.Items.Add(space.Columns[i].Name);
            }
        }

        void lstColumns_DoubleClick(object sender, EventArgs e)
        {
            // SelectedText replaces the selection, or inserts at the caret when nothing is
            // selected, so picking Amount puts [Amount] at that point.
            if (lstColumns.SelectedItem != null)
                txtExpression.SelectedText = "[" + lstColumns.SelectedItem + "]";
        }

        internal void Apply_Click()
        {
            // The caption goes to ApplicationText, while Column showed Text, so the box may differ
            // from what it was loaded from.
            column.Column.Formula.Expression = txtExpression.Text;
            column.Column.ApplicationText = txtName.Text;
            column.Aggregation = AggregateFunction.External;
            if (OnApply != null)
                OnApply(-3);
        }
    }
}
