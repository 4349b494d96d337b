/*
 * Lets a property grid edit a chart value in a modal dialog built on the data space given at
 * construction. GetEditStyle offers no editor while Context.Client is null or the property's
 * SimpleDescriptor attributes are read-only, and Modal otherwise. EditValue then opens the dialog
 * with the current value loaded and returns the dialog's selection only when the user confirms.
 */
using System;
using System.Drawing.Design;
using System.Dynamic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using CyraVex;
using CyraVex.DataEngine;
using CyraVex.Types;
using CyraVex.Types.Attribute;
using CyraVex.Resources;
using CyraVex.Renderer;
using CyraVex.Renderer.Chart;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Data.Design.Forms;
using CyraVex.Designer.PlugIn;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
	// DataSpaceChartValueEditor 클래스
	public class DataSpaceChartValueEditor : UITypeEditor
	{
		/// <summary>
		/// Data space passed to each dialog this editor opens.
		/// </summary>
		private DataSpace dataSpace;

		public DataSpaceChartValueEditor(DataSpace dataSpace) : base()
		{
			this.dataSpace = dataSpace;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (Context.Client == null) {
				return UITypeEditorEditStyle.None;
			}
			// Descriptors of any other type skip the read-only check and always get the modal
			// editor.
			if ((context != null) && (context.PropertyDescriptor is CyraVex.Types.Attribute.SimpleDescriptor)) {
				CyraVex.Types.Attribute.SimpleAttributes attrs = (((CyraVex.Types.Attribute.SimpleDescriptor)context.PropertyDescriptor).SimpleAttributes);
				if (!attrs.IsReadOnly) {
					attrs.IsReadOnly = (Context.Client == null);
				}
				if (attrs.IsReadOnly) {
					return UITypeEditorEditStyle.None;
				}
			}
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Forms.DataSpaceChartValueDialog dialog = new Forms.DataSpaceChartValueDialog(this.dataSpace);

			// The dialog starts from the current value; a value that is not a DataSpaceChartValue
			// makes this cast throw.
			dialog.Selection = (DataSpaceChartValue)value;

			if (dialog.ShowDialog() == DialogResult.OK) {
				return dialog.Selection;
			}
			// Cancelling hands back the same object, so the property keeps its old value.
			return value;
		}
	}
}
