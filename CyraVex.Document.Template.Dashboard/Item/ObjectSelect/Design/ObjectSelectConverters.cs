/*
 * Property grid support for an object selection item's dimensions and constraint. The dimension
 * converters resolve the item from the descriptor context and hand every call to a
 * DataSpaceDimensionConverter built over the item's data space. Lists and conversions therefore
 * follow whatever data the item has at the time. The constraint is shown by the name of its
 * selection item and chosen in a modal filter dialog over the space of the item's dimension.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Design;
using CyraVex.Document.Template.Dashboard.Data.Design.Forms;
using CyraVex.Document.Template.Dashboard.Util;

namespace CyraVex.Document.Template.Dashboard.Item.ObjectSelect.Design
{
    /// <summary>
    /// The dimension an object selection item selects in, picked from the dimensions of the
    /// item's data space.
    /// </summary>
    public class ObjectSelectDimensionConverter : TypeConverter
    {
        private static DataSpaceDimensionConverter For(ITypeDescriptorContext context)
        {
            ObjectSelectItem item = context != null ? context.Instance as ObjectSelectItem : null;
            // Built anew on each call; without an item, its context or its data, it is given null
            // data.
            return new DataSpaceDimensionConverter(item != null && item.Context != null ? item.Context.Data : null);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return For(context).GetStandardValues(context);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return For(context).ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return For(context).ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// The dimension whose selection limits the offered objects.
    /// </summary>
    public class ObjectSelectDimensionLimitConverter : ObjectSelectDimensionConverter
    {
    }

    /// <summary>
    /// The dimension new objects are inserted under.
    /// </summary>
    public class ObjectSelectObjectInsertConstraintConverter : ObjectSelectDimensionConverter
    {
    }

    /// <summary>
    /// A constraint selection shown by its name (empty when none); it is set through
    /// ObjectSelectDimensionConstraintEditor.
    /// </summary>
    public class ObjectSelectDimensionConstraintConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                DataSpaceValue.SelectionItem item = value as DataSpaceValue.SelectionItem;
                // A missing item, another type of value, or an item without a name all show as an
                // empty string.
                return item != null ? item.Name ?? string.Empty : string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Picks the constraint's objects in the filter dialog, over the dimension the item selects
    /// in.
    /// </summary>
    public class ObjectSelectDimensionConstraintEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal, so the grid shows a button that opens the dialog in EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ObjectSelectItem item = context != null ? context.Instance as ObjectSelectItem : null;
            // Without an item, its data or a chosen dimension there is nothing to filter, so the
            // value is returned unchanged.
            if (item == null || item.Context == null || item.Context.Data == null || item.Dimension == null)
            {
                return value;
            }
            using (DataSpaceFilterDialog dialog = new DataSpaceFilterDialog())
            {
                DataSpaceValue.SelectionItem current = value as DataSpaceValue.SelectionItem;
                // The current constraint is preselected as a one-item list; with none, the
                // selection is null.
                dialog.Selection = current != null ? new System.Collections.Generic.List<DataSpaceValue.SelectionItem> { current } : null;
                // The dialog is shown over the part of the data space for the item's dimension,
                // found by name.
                if (dialog.ShowDialog(DataSpaceOperation.GetDimensionSpace(item.Context.Data, item.Dimension.Name)) == DialogResult.OK)
                {
                    // Only the first selected item is kept; an empty selection clears the
                    // constraint to null, while Cancel keeps the old value.
                    return dialog.Selection != null && dialog.Selection.Count > 0 ? dialog.Selection[0] : null;
                }
            }
            return value;
        }
    }
}
