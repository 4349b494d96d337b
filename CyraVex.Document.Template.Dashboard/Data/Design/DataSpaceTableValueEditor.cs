/*
 * Edits a table value through a modal dialog tied to the data space given at construction. The
 * edit style is None while there is no Context.Client or while the property's SimpleDescriptor is
 * read-only, and Modal otherwise. On OK the dialog's selection replaces the value.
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
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Designer.PlugIn;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
	// DataSpaceTableValueEditor 클래스
	public class DataSpaceTableValueEditor : UITypeEditor
	{
		/// <summary>
		/// Data space handed to every table dialog this editor creates.
		/// </summary>
		private DataSpace dataSpace;

		public DataSpaceTableValueEditor(DataSpace dataSpace) : base()
		{
			this.dataSpace = dataSpace;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (Context.Client == null) {
				return UITypeEditorEditStyle.None;
			}
			// Only SimpleDescriptor properties can be marked read-only here; other descriptors
			// always get Modal.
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
			Forms.DataSpaceTableValueDialog dialog = new Forms.DataSpaceTableValueDialog(this.dataSpace);

			// The current value seeds the dialog; any object that is not a DataSpaceTableValue
			// makes the cast throw.
			dialog.Selection = (DataSpaceTableValue)value;

			if (dialog.ShowDialog() == DialogResult.OK) {
				return dialog.Selection;
			}
			// When the dialog is cancelled, the original value is returned unchanged.
			return value;
		}
	}
}
