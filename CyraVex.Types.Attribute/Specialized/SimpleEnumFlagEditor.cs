namespace CyraVex.Types.Attribute.Specialized
{
    #region Header

    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Windows.Forms;
    using System.Reflection;

    #endregion Header

    /// <summary>
    /// Drop-down editor for Int32-backed flag enums that shows a check box per named member,
    /// localized by SimpleEnumLocalizeAttribute.
    /// </summary>
    public class SimpleEnumFlagEditor : UITypeEditor
    {
        /// <summary>Overriding UITypeEditor GetEditStyle. </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Indicates that this editor can display a drop-down style control. 
            return UITypeEditorEditStyle.DropDown;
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
                    //It contains all possible values from Enum with associated numeric values
                    CheckedListBox box = new CheckedListBox();

                    box.CheckOnClick = true;
                    box.BorderStyle = BorderStyle.None;
                    // The value goes through Int32, so enums with wider underlying types do not
                    // fit this editor.
                    Int32 enabled = (Int32)Convert.ChangeType(value, typeof(Int32));

                    String[] names = Enum.GetNames(((Enum)Convert.ChangeType(value, context.PropertyDescriptor.PropertyType)).GetType());

                    for (Int32 i = 0; i < names.Length; ++i)
                    {
                        // The field is fetched by its original name before names[i] is overwritten
                        // with the display text.
                        FieldInfo info = value.GetType().GetField(names[i]);
                        SimpleEnumLocalizeAttribute[] attributeArray = (SimpleEnumLocalizeAttribute[])info.GetCustomAttributes(typeof(SimpleEnumLocalizeAttribute), false);
                        if (attributeArray.Length > 0)
                        {
                            names[i] = SimpleTypeConverter.GetAssemblyEnumString(context.PropertyDescriptor, attributeArray[0].Key);
                        }
                        // Fills the box with all possible options.
                        FlagItem item = new FlagItem((Int32)info.GetValue(names[i]), names[i]);
                        // An item is checked only when all of its bits are set, so a combined member
                        // such as Both = A|B stays unchecked when only A is set.
                        box.Items.Add(item, (item.Flag != 0) && ((item.Flag & enabled) == item.Flag));
                    }

                    //Displays a custom user interface (UI) in the editor's drop-down area.
                    editorService.DropDownControl(box);
                    // The result is rebuilt only from checked items; bits with no named member are
                    // lost.
                    enabled = 0;

                    // Collects all checked items.
                    if (box.SelectedItems != null)
                    {
                        for (Int32 i = 0; i < box.CheckedItems.Count; i++)
                        {
                            enabled |= ((FlagItem)box.CheckedItems[i]).Flag;
                        }
                    }
                    // Converts back to the property's enum type, since the OR was done on Int32.
                    return Enum.ToObject(context.PropertyDescriptor.PropertyType, enabled);
                }
            }
            return value;
        }

        // Specifies the value that will be shown in the options list using ToString()
        private class FlagItem
        {
            /// <summary>Holds the flag.</summary>
            private Int32 flag;
            private String value;

            public Int32 Flag { get { return flag; } }

            /// <summary>Creates a new instance of FlagItem class.</summary>
            public FlagItem(Int32 flag, String value)
            {
                this.flag = flag;
                this.value = value;
            }

            public override String ToString()
            {
                return value;
            }
        }
    }
}
