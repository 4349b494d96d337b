using System;
using System.Windows.Forms;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
    /// <summary>
    /// Drop-down list of the members of a dimension column. SelectedItem is the chosen row of the
    /// dimension (the value the column's integerData holds), 0 when none is chosen.
    /// </summary>
    internal class ExtendedCombo : ComboBox
    {
        internal delegate void SelectedItemChangedDelegate(object sender);

        internal event SelectedItemChangedDelegate SelectedItemChanged;

        ColumnBase column;

        public ExtendedCombo()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public ColumnBase Column
        {
            get { return column; }
            set
            {
                column = value;
                Items.Clear();
                Items.Add(string.Empty);
                DimensionSpace dimension = column == null ? null : column.ReferenceSpace as DimensionSpace;
                if (dimension != null)
                    for (int i = 1; i < dimension.LoadedRows; i++)
                        Items.Add(dimension.Caption[i]);
            }
        }

        public new int SelectedItem
        {
            get { return SelectedIndex < 0 ? 0 : SelectedIndex; }
        }

        /// <summary>Closes the list when the dialog is clicked or moved elsewhere.</summary>
        public void ResetState()
        {
            DroppedDown = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedItemChanged != null)
                SelectedItemChanged(this);
        }
    }
}
