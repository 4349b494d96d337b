using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>
	/// The properties of one field (name, type, dimension, format ...) in a dialog: the layout's
	/// property grid over the field, on its own.
	/// </summary>
	internal class PropertyField : Form
	{
		/// <summary>
		/// A combo entry with an icon of the editors' image list; the sign of the index only marks
		/// the kind of entry (a negative index names the same icon).
		/// </summary>
		internal class ExpandDimensionItem : SourceEditorForm.ExpandDataSource
		{
			internal ExpandDimensionItem(int imageIndex, string text, string description)
				: base(Math.Abs(imageIndex), text, description)
			{
			}
		}

		readonly PropertyGrid grid;

		internal PropertyField()
		{
			Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "FieldProp");
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = MinimizeBox = MaximizeBox = false;
			ClientSize = new Size(420, 480);
			grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
			Button btnOK = new Button { Text = CyraVex.Resources.Text.Get("Ok"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(grid);
			Controls.Add(btnOK);
			AcceptButton = CancelButton = btnOK;
		}

		/// <summary>Shows the field's properties; the grid writes each change into the field.</summary>
		internal DialogResult Show(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document, ExternalField field)
		{
			PropertyGridField properties = new PropertyGridField();
			properties.SetObject(field, document);
			grid.SelectedObject = properties;
			return ShowDialog();
		}
	}
}
