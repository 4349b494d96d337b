/*
 * One row showing a measure space and one of its fields side by side, in two combo boxes that each
 * hold a single item, which starts out selected. Committing a selection in either combo raises
 * IsChanged with the row. Committing an empty selection clears both combos instead. The nested
 * item types turn a space or a field into combo text, a description and an image index, and for a
 * field also a description color.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoVo.Controls;
using CyraVex.Document.Template.ExternalDataSpace;
using CyraVex.Resources;
using System.Reflection;
using System.Drawing;

namespace CyraVex.Designer.ExternalDataSpace
{
    internal class ReferenceViewRow : Control
    {
        /// <summary>
        /// Left combo, holding the measure space.
        /// </summary>
        ExpandComboBox measure;
        /// <summary>
        /// Right combo, holding the field.
        /// </summary>
        ExpandComboBox field;

        internal delegate void IsChangedDelegate(ReferenceViewRow ctrl);
        /// <summary>
        /// Raised only when a combo commits a non-null selection.
        /// </summary>
        internal event IsChangedDelegate IsChanged;

        #region Refs Item

        internal class ComboReferenceSpaceItem : ExpandComboItem
        {
            ExternalMeasureSpace item;
            internal ExternalMeasureSpace Item { get { return this.item; } }

            internal ComboReferenceSpaceItem(ExternalMeasureSpace item)
            {
                this.item = item;
            }

            internal override int ImageIndex
            {
                // Every space item uses the same fixed image index.
                get { return 14; }
            }

            internal override string Description
            {
                get { return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "refSpace"); }
            }

            public override string ToString()
            {
                return this.item.Name;
            }

            public override bool Equals(object obj)
            {
                // Equality is delegated to the other object, compared with this space's Id, so a
                // value equal to that Id matches the item.
                return obj.Equals(this.item.Id);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        internal class ComboReferenceFieldItem : ExpandComboItem, IExpandComboColor
        {
            /// <summary>
            /// The brushes and the calculated-field caption are static, created once and shared by
            /// all field items.
            /// </summary>
            static Brush NORMAL = new SolidBrush(Color.Black);
            static Brush INCORRECT = new SolidBrush(Color.Red);
            static Brush CALCULATED = new SolidBrush(Color.ForestGreen);            
            static String CALCULATED_TEXT = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "FieldCalc");    
        
            ExternalField item;
            internal ExternalField Item { get { return this.item; } }

            internal ComboReferenceFieldItem(ExternalField item)
            {
                this.item = item;
            }

            internal override int ImageIndex
            {
                get
                {
                    // Worked cases: ConvertToDimension -1 gives the field's Type as the index, 0
                    // gives 3, and any positive value, such as 5, gives 4.
                    Int32 dim = this.item.ConvertToDimension;

                    if (dim < 0)
                        return (Int32)this.item.Type;
                    return dim == 0 ? 3 : 4;
                }
            }

            internal override string Description
            {
                // A field without a column name is described as calculated.
                get { return String.IsNullOrEmpty(this.item.ColumnName) ? CALCULATED_TEXT : this.item.ColumnName; }
            }

            public override string ToString()
            {
                // Falls back to the column name when the field has no name.
                return String.IsNullOrEmpty(this.item.Name) ? this.item.ColumnName : this.item.Name;
            }

            public override bool Equals(object obj)
            {
                return obj.Equals(this.item.Id);
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public Brush GetDescriptionColor()
            {
                // A valid field with a column gives black, and a valid field without a column
                // (calculated) gives forest green. An invalid field gives red whatever its column.
                if (this.item.IsValid)
                {
                    if (!String.IsNullOrEmpty(this.item.ColumnName))
                        return NORMAL;
                    return CALCULATED;
                }
                return INCORRECT;
            }
        }

        #endregion

        internal ReferenceViewRow(ExternalMeasureSpace refMeasure, ExternalField refField)
        {
            this.TabStop = false;

            this.field = new ExpandComboBox();
            // Both combos share one handler, which tells them apart only by sender.
            this.field.SelectionChangeCommitted += new EventHandler(combo_SelectionChangeCommitted);
            this.measure = new ExpandComboBox();
            this.measure.SelectionChangeCommitted += new EventHandler(combo_SelectionChangeCommitted);
            this.Controls.Add(measure);
            this.Controls.Add(field);

            measure.Items.Add(new ComboReferenceSpaceItem(refMeasure));
            field.Items.Add(new ComboReferenceFieldItem(refField));
            // Selects the single item just added, at index 0.
            measure.InitSingleSelection(0);
            field.InitSingleSelection(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.measure != null)
                {
                    this.measure.SelectionChangeCommitted -= new EventHandler(combo_SelectionChangeCommitted);
                    this.Controls.Remove(this.measure);
                    this.measure.Dispose();
                    this.measure = null;
                }
                if (this.field != null)
                {
                    this.field.SelectionChangeCommitted -= new EventHandler(combo_SelectionChangeCommitted);
                    this.Controls.Remove(this.field);
                    this.field.Dispose();
                    this.field = null;
                }
            }
            base.Dispose(disposing);
        }

        private void combo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ExpandComboBox cb = sender as ExpandComboBox;
            if (cb != null)
            {
                if (cb.SelectedItem != null)
                {
                    if (this.IsChanged != null)
                        this.IsChanged(this);
                }
                else
                {
                    // An empty commit in either combo clears both, and IsChanged is not raised.
                    this.field.SelectedItem = null;
                    this.measure.SelectedItem = null;
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Each combo gets half the width less 4. For a width of 200, sizeCombo is 96, the
            // measure combo spans x 1 to 97 and the field combo starts at x 101.
            Int32 sizeCombo = (Int32)(this.Width * 0.5) - 4;
            if (this.measure != null)
                this.measure.SetBounds(1, 0, sizeCombo, 10);
            if (this.field != null)
                this.field.SetBounds(sizeCombo + 5, 0, sizeCombo, 10);
        }
    }
}
