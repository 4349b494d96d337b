/*
 * Lets a property hold a CyraVexDocument chosen in the open dialog. The converter shows the
 * document's ToString text and accepts strings only to clear the value. The editor opens a
 * single-file open dialog that loads content and is positioned at the current document, then
 * returns the picked document itself.
 */
#pragma warning disable 1591
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using CyraVex.Objects;
using CyraVex.Types.Attribute;
using CyraVex.OpenSave;
using CyraVex.Designer.PlugIn;

namespace CyraVex.Types.Design.Objects
{
	public class CyraVexDocumentConverter : SimpleTypeConverter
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
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(String));
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Empty or null text returns null, which clears the property. Any other text returns
			// the property's current value, read back through the descriptor, so typing a name
			// does not change the document.
			if (context != null && (value == null || value.ToString().Length == 0))
				return null;
			else
				return context.PropertyDescriptor.GetValue(context.Instance);
		}
	}

	public class CyraVexDocumentEditor : UITypeEditor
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

				// No file groups are set here, unlike the data space editor.
				CyraVexDocument doc = (CyraVexDocument)value;
				if (doc != null)
				{
					dialog.SetCurrentFolder(doc.ParentId);
					dialog.SelectFile(doc.Id);
				}
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// MultiSelect is off, so the first selected item is the chosen one. It is
					// returned as it is, not copied.
					return dialog.SelectedItems[0];
				}
			}
			return value;
		}
	}
}
#pragma warning restore 1591
