/*
 * Lets a property hold a CyraVexDataSpace picked from stored documents. The converter shows the
 * value by its ToString text and accepts no typed input. The editor opens a single-file open
 * dialog limited to data space, selection and preview documents, and positions it at the current
 * value's folder and file. On OK it builds a new data space from the chosen document that keeps
 * the old value's selection attributes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using CyraVex.Objects;
using CyraVex.Types.Objects;
using CyraVex.Types.Attribute;
using CyraVex.OpenSave;
using CyraVex.Types.Data;
using CyraVex.Designer.PlugIn;

namespace CyraVex.Types.Design.Objects
{
	public class CyraVexDataSpaceConverter : SimpleTypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(String));
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value != null)
				return value.ToString();
			return null;

		}
		/// <summary>
		/// This returns false for every source type, so typed text is never turned back into a data
		/// space; changes go only through the editor.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}
	}

	/// <summary>
	/// Picks a data space document and wraps it as a CyraVexDataSpace, keeping the selection
	/// attributes of the previous value.
	/// </summary>
	public class CyraVexDataSpaceEditor : UITypeEditor
	{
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
			using (OpenSaveDialog dialog = new OpenSaveDialog(Context.Client))
			{
				dialog.Mode = OpenSaveDialog.DialogMode.Open;
				dialog.MultiSelect = false;
				dialog.LoadContent = true;

				dialog.SetFileGroups(new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.DataSpace, CyraVexDocument.DocumentType.Selection, CyraVexDocument.DocumentType.Preview });
				

				CyraVexDataSpace ids = (CyraVexDataSpace)value;
				if (ids != null)
				{
					// The dialog opens in the current value's folder with its file preselected.
					dialog.SetCurrentFolder(ids.ParentId);
					dialog.SelectFile(ids.Id);
				}
				// The attributes are read before the dialog runs so they survive the value being
				// replaced. With no previous value, or no selections on it, they start as None.
				DataSelections.Attribute attributes = (ids != null && ids.Selections != null) ? ids.Selections.Attributes : DataSelections.Attribute.None;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					CyraVexDocument doc = dialog.SelectedItems[0];
					// The chosen document is copied into a new CyraVexDataSpace and is not
					// returned directly.
					CyraVexDataSpace selection = new CyraVexDataSpace(doc.Id, doc.ParentId, doc.IdStr, (int)doc.Type, doc.Name, (doc.Content != null) ? doc.Content : null);
					// The new data space may have no Selections, so one is created before the
					// saved attributes are set on it.
					if (selection.Selections == null)
						selection.Selections = new DataSelections();
					selection.Selections.Attributes = attributes;
					return selection;
				}
			}
			return value;
		}
	}
}
