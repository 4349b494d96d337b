/*
 * Edits an Int64 bit mask in a drop-down checked list. Two header rows, select all and select
 * none, come first, then one row per bit up to SimpleLongFlagAttribute.Length, which defaults to
 * 64. Checking a header row sets or clears every bit row through the ItemCheck handler, and the
 * custom list draws the header rows in a fixed gray style. When the drop-down closes, the flags of
 * all checked rows are ORed into the returned Int64; header rows carry flag 0 and add nothing.
 */
namespace CyraVex.Types.Attribute.Specialized
{
    #region Header

    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using System.Reflection;
    using System.Drawing;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;

    #endregion Header

    public class SimpleLongFlagEditor : UITypeEditor
    {
        // Custom listbox to render items
        private class CustomCheckedListBox : CheckedListBox
        {
            /// <summary>
            /// Italic font and brushes for the header rows, created once and released in Dispose.
            /// </summary>
            Font styleFont;
            SolidBrush backBrush, grayTextBrush;

            public CustomCheckedListBox()
            {
                styleFont = new Font(base.Font, FontStyle.Italic);
                backBrush = new SolidBrush(base.BackColor);
                grayTextBrush = new SolidBrush(SystemColors.GrayText);
            }

            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                // Header rows always draw the same glyph, checked for row 0 and unchecked for row
                // 1, whatever their actual check state.
                if (e.Index == 0 || e.Index == 1)
                {
                    e.Graphics.FillRectangle(backBrush, e.Bounds);

                    CheckBoxState state = (e.Index == 0) ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                    Size size = CheckBoxRenderer.GetGlyphSize(e.Graphics, state);
                    Int32 x = e.Bounds.X + 1;
                    Int32 y = e.Bounds.Y + (e.Index == 0 ? 1 : 0);

                    CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(x, y), state);

                    x += size.Width + 1;
                    e.Graphics.DrawString(Items[e.Index].ToString(), styleFont, grayTextBrush, new Point(x, y));

                    if (e.Index == 1)
                    {
                        // A line along the bottom of row 1 separates the header rows from the bit
                        // rows.
                        y = e.Bounds.Bottom - 1;
                        e.Graphics.DrawLine(Pens.Black, e.Bounds.Left, y, e.Bounds.Right, y);
                    }
                }
                else
                {
                    base.OnDrawItem(e);
                }
            }

            protected override void Dispose(Boolean disposing)
            {
                if (disposing)
                {
                    styleFont.Dispose();
                    backBrush.Dispose();
                    grayTextBrush.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>Overriding UITypeEditor GetEditStyle. </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Indicates that this editor can display a drop-down style control. 
            return UITypeEditorEditStyle.DropDown;
        }

        // Specifies the value that will be shown in the options list using ToString()
        private class FlagItem
        {
            /// <summary>Holds the numeric value.</summary>
            private Int64 flag;
            private String value;

            public Int64 Flag { get { return flag; } }

            /// <summary>Creates a new instance of FlagItem class.</summary>
            public FlagItem(Int64 flag, String value)
            {
                this.flag = flag;
                this.value = value;
            }

            public override String ToString()
            {
                return value;
            }
        }

        /// <summary>Overriding UITypeEditor EditValue. </summary>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                //Retrieves an editor service from the specified service provider.
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    //Specifies a Windows control that appears in a drop-down box.
                    //It's a listbox with checkboxes and flat style;
                    //It contains all possible values from enum with associated numeric values.
                    CheckedListBox box = new CustomCheckedListBox();
                    box.CheckOnClick = true;
                    box.BorderStyle = BorderStyle.None;
                    // This handler makes the header rows act on all bit rows.
                    box.ItemCheck += new ItemCheckEventHandler(box_ItemCheck);

                    Int64 enabled = (Int64)Convert.ChangeType(value, typeof(Int64));
                    Int32 length = 64;
                    SimpleLongFlagAttribute attribute = (SimpleLongFlagAttribute)context.PropertyDescriptor.Attributes[typeof(SimpleLongFlagAttribute)];
                    if (attribute != null)
                    {
                        length = attribute.Length;
                    }

                    // Header rows carry flag 0, so their presence among CheckedItems never changes
                    // the result; row 0 is added checked and row 1 unchecked.
                    box.Items.Add(new FlagItem(0, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleLongFlagEditor.Select.All")), true);
                    box.Items.Add(new FlagItem(0, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleLongFlagEditor.Select.None")), false);

                    // Labels for the bit rows; an override must return at least length entries.
                    TypeConverter.StandardValuesCollection values = GetValueDescriptionCollection(length);
                    for (Int32 i = 0; i < length; ++i)
                    {
                        // Fills the box with all possible options.
                        String text = values[i].ToString();
                        // Bit i maps to flag 1 << i; for i = 3 the flag is 8, and the row starts
                        // checked when bit 3 of the current value is set.
                        FlagItem item = new FlagItem((1L << i), text);
                        box.Items.Add(item, ((item.Flag & enabled) != 0));
                    }

                    //Displays a custom user interface (UI) in the editor's drop-down area.
                    editorService.DropDownControl(box);
                    // The result is rebuilt only from checked rows, so bits at or above length are
                    // cleared; with length 4, a value with bit 10 set comes back without it.
                    enabled = 0;

                    // Collects all checked items.
                    if (box.SelectedItems != null)
                    {
                        for (Int32 i = 0; i < box.CheckedItems.Count; i++)
                        {
                            enabled |= ((FlagItem)box.CheckedItems[i]).Flag;
                        }
                    }
                    // Returned as a boxed Int64.
                    return enabled;
                }
            }
            return value;
        }

        // Generates the option values table.
        protected virtual TypeConverter.StandardValuesCollection GetValueDescriptionCollection(Int32 length)
        {
            // Default labels are 1-based numbers; length 3 gives "1", "2", "3".
            String[] array = new String[length];
            for (Int32 i = 0; i < length; ++i)
            {
                // Numbers the options starting from 1.
                array[i] = (i + 1).ToString();
            }
            return new TypeConverter.StandardValuesCollection(array);
        }
        private void box_ItemCheck(Object sender, ItemCheckEventArgs e)
        {
            if (e.Index == 0 || e.Index == 1)
            {
                CheckedListBox box = (CheckedListBox)sender;
                // Unhooked while the bit rows change, so the SetItemChecked calls below don't
                // re-enter this handler.
                box.ItemCheck -= new ItemCheckEventHandler(box_ItemCheck);
                // The header row keeps its current state; only the bit rows change.
                e.NewValue = e.CurrentValue;
                for (Int32 i = 2; i < box.Items.Count; ++i)
                {
                    // Row 0 checks every bit row, and row 1 unchecks them.
                    box.SetItemChecked(i, e.Index == 0);
                }
                box.ItemCheck += new ItemCheckEventHandler(box_ItemCheck);
            }
        }
    }
}
