/*
 * Lists each grouping found among the element item's child report items in a two-column view, with
 * its group expressions in display text. The two subclasses only supply the caption.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Lists the groups of a data region with their group expressions.
	/// </summary>
	public class ShowGroupsForm : Form
	{
		public ShowGroupsForm(BaseElement element, string caption)
		{
			Text = caption;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(400, 260);
			ListView view = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
			view.Columns.Add("Group", 150);
			view.Columns.Add("Expression", 230);
			MultiValuesDictionary dict = new MultiValuesDictionary();
			element.Item.AddChildReportItems(dict);
			foreach (string key in dict.GetKeys())
			{
				object value = dict[key];
				// A key may hold one object or a List<object>. A lone value is wrapped so both go
				// through the same loop, and entries that are not Grouping are skipped.
				foreach (object o in value is List<object> ? (List<object>)value : new List<object> { value })
				{
					Grouping grouping = o as Grouping;
					// Expressions are joined first and then converted as one text: A and B become
					// "A, B" before ConvertValues2Texts.
					if (grouping != null)
						view.Items.Add(new ListViewItem(new string[] { grouping.Name,
							element.ReportLayout.Document.ConvertValues2Texts(element.ReportLayout.Document.ConvertDataSetName2Text(element.DataSetName), string.Join(", ", grouping.GroupExpressions.ToArray())) }));
				}
			}
			Controls.Add(view);
		}
	}

	public class ShowTableGroups : ShowGroupsForm
	{
		public ShowTableGroups(TableElement element)
			: base(element, "Table groups")
		{
		}
	}

	public class ShowMatrixGroups : ShowGroupsForm
	{
		public ShowMatrixGroups(MatrixElement element)
			: base(element, "Matrix groups")
		{
		}
	}
}
