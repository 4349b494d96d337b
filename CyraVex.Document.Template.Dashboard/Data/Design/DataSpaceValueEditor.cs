/*
 * Two modal property-grid editors that open DataSpaceValueDialog over the DataSpace given at
 * construction. DataSpaceValueEditor edits a DataSpaceValue and takes the dialog options from
 * DataSpaceValueEditorAttribute on the property. DataSpaceValueExEditor edits the Variable inside
 * a DataSpaceValueEx with fixed options, and wraps the chosen result in a new DataSpaceValueEx.
 * Both turn editing off when Designer.PlugIn.Context.Client is null or when the descriptor's
 * SimpleAttributes is read-only. Both return the incoming value unchanged unless the dialog closes
 * with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using CyraVex.Resources;
using CyraVex.DataEngine;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Data.Design.Forms;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Document.Template.Dashboard.Enums.System;
using CyraVex.Document.Template.Dashboard.Enums.Data;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    //============================================================
    public class DataSpaceValueEditor : UITypeEditor
    {
        /// <summary>
        /// Handed to each dialog this editor opens, so the choices offered come from this data
        /// space.
        /// </summary>
        private DataSpace dataSpace;

        //============================================================
        public DataSpaceValueEditor(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
        }

        //============================================================
        //============================================================
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a designer client the property cannot be edited here.
            if (Designer.PlugIn.Context.Client == null)
                return UITypeEditorEditStyle.None;
            
            // Only SimpleDescriptor properties carry SimpleAttributes, so other descriptors skip
            // the read-only test and stay editable.
            if (context != null && context.PropertyDescriptor is Types.Attribute.SimpleDescriptor)
            {
                Types.Attribute.SimpleAttributes sa = ((Types.Attribute.SimpleDescriptor)context.PropertyDescriptor).SimpleAttributes;
                // Marks the descriptor read-only when there is no client. This sets shared
                // attribute state and does not only return a style.
                if (sa.IsReadOnly == false)
                    sa.IsReadOnly = Designer.PlugIn.Context.Client == null;
                // A property already flagged read-only gets no edit button.
                if (sa.IsReadOnly)
                    return UITypeEditorEditStyle.None;
            }
            // Modal makes the grid show a button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        //============================================================
        //============================================================
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A new dialog is built for each edit, so no dialog state carries over from one edit
            // to the next.
            DataSpaceValueDialog dialog = new DataSpaceValueDialog(this.dataSpace);
            if (context != null && context.PropertyDescriptor != null)
            {
                // The dialog options come from DataSpaceValueEditorAttribute on the property.
                // Without it, the dialog keeps its own defaults.
                DataSpaceValueEditorAttribute option = (DataSpaceValueEditorAttribute)context.PropertyDescriptor.Attributes[typeof(DataSpaceValueEditorAttribute)];
                if (option != null)
                {
                    dialog.FormatEnabled = option.FormatEnabled;
                    dialog.EditableOnly = option.EditableOnly;
                    dialog.DefaultAggregation = option.DefaultAggregation;
                }
            }
            // A null value passes the cast and reaches the dialog as a null selection.
            dialog.Selection = (DataSpaceValue)value;
            // Cancel returns the original value, so the property stays unchanged.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return dialog.Selection;
            else
                return value;
        }
    }

    //============================================================
    public class DataSpaceValueExEditor : UITypeEditor
    {
        /// <summary>
        /// Handed to each dialog this editor opens.
        /// </summary>
        private DataSpace dataSpace;

        //============================================================
        public DataSpaceValueExEditor(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
        }

        //============================================================
        //============================================================
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Uses the same client and read-only rules as DataSpaceValueEditor.
            if (Designer.PlugIn.Context.Client == null)
                return UITypeEditorEditStyle.None;
            
            if (context != null && context.PropertyDescriptor is Types.Attribute.SimpleDescriptor)
            {
                Types.Attribute.SimpleAttributes sa = ((Types.Attribute.SimpleDescriptor)context.PropertyDescriptor).SimpleAttributes;
                if (sa.IsReadOnly == false)
                    sa.IsReadOnly = Designer.PlugIn.Context.Client == null;
                // A read-only flag already set on the descriptor turns the editor off.
                if (sa.IsReadOnly)
                    return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        //============================================================
        //============================================================
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Options from any property attribute are ignored here, unlike in
            // DataSpaceValueEditor.
            DataSpaceValueDialog dialog = new DataSpaceValueDialog(this.dataSpace);
            // Fixed options: no format prefix, editable values only, Sum as the default
            // aggregation.
            dialog.FormatEnabled = false;
            dialog.EditableOnly = true;
            dialog.DefaultAggregation = AggregationType.Sum;
            // value must be a non-null DataSpaceValueEx. The cast fails otherwise.
            dialog.Selection = ((DataSpaceValueEx)value).Variable;
            // On OK a new DataSpaceValueEx is returned, so the original object is not changed. Any
            // other result hands the incoming value back as it is.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return new DataSpaceValueEx(dialog.Selection);
            else
                return value;
        }
    }
}
