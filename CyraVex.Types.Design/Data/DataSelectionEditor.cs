/*
 * Edits a whole DataSelection of a CyraVexDataSpace in a modal ContextSelectionDialog, with its
 * object, time and version parts together. No edit button is offered when there is no client, for
 * preview data spaces, or when the property is marked read-only.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using CyraVex.Controls.Structure;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.DataSpace;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;
using CyraVex.Types.Attribute;

namespace CyraVex.Types.Design.Data
{
	public class DataSelectionEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The dialog is initialized with this client, so without one the grid offers no edit
			// button.
			if (Context.Client == null)
			{
				return UITypeEditorEditStyle.None;
			}

			if (context != null)
			{
				CyraVexDataSpace s = context.Instance as CyraVexDataSpace;
				if (s != null && s.Type == (int)CyraVex.Objects.CyraVexDocument.DocumentType.Preview)
					return UITypeEditorEditStyle.None;
				if (context.PropertyDescriptor is SimpleDescriptor)
				{
					SimpleAttributes sa = ((SimpleDescriptor)context.PropertyDescriptor).SimpleAttributes;
					if (!sa.IsReadOnly)
					{
						sa.IsReadOnly = (Context.Client == null);
					}
					if (sa.IsReadOnly)
					{
						return UITypeEditorEditStyle.None;
					}
				}
			}
			return UITypeEditorEditStyle.Modal;
		}

		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			using (ContextSelectionDialog dialog = new ContextSelectionDialog())
			{
				// The cast below yields null when the owner is some other type.
				if (context.Instance != null)
				{
					CyraVexDataSpace space = context.Instance as CyraVexDataSpace;
					if (space != null && space.Data != null)
					{
						// The dialog starts from the current value and from a template built over
						// the data space's data.
						dialog.Init(Context.Client, new DataSpaceTemplate(space.Data), (DataSelection)value);
						if (dialog.ShowDialog() == DialogResult.OK)
						{
							return dialog.Selection;
						}
					}
				}
				// Cancel, an owner that is not a data space, or a data space without data all
				// return the value unchanged.
				return value;
			}
		}
	}
}
