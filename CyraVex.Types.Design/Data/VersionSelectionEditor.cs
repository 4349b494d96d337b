/*
 * Edits only the version part of a data space's selection in the shared ContextSelectionDialog,
 * with the object and time panels hidden. DataSelectionConverter creates this editor with the
 * owning data space, and the dialog's full result is reduced to its Version part.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using CyraVex.Controls.Structure;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.DataSpace;
using CyraVex.Types.Attribute;
using CyraVex.Types.Objects;

namespace CyraVex.Types.Design.Data
{
	public class VersionSelectionEditor : UITypeEditor
	{
		private CyraVexDataSpace space;

		internal VersionSelectionEditor(CyraVexDataSpace space)
		{
			this.space = space;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (Context.Client == null)
			{
				return UITypeEditorEditStyle.None;
			}

			if (context != null)
			{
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
				if (space != null && space.Data != null)
				{
					dialog.ShowObjectSelection = false;
					dialog.ShowTimeSelection = false;
					// The dialog is seeded from the data space's full current selection, not from
					// value.
					dialog.Init(Context.Client, new DataSpaceTemplate(space.Data), space.Selection);
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						// If OK yields a null selection, the property is cleared. Cancel, or a
						// missing space or missing data, returns value unchanged.
						return (dialog.Selection == null) ? null : dialog.Selection.Version;
					}
				}
				return value;
			}
		}
	}
}
