/*
 * A read-only log list: a grid bound to a five-column DataTable whose first column holds an
 * integer type code and the other four hold text. Add appends a row and refreshes the grid, Remove
 * clears all rows, and ItemCount reads the row count from the data model. A cell-draw handler
 * shows an icon in place of the type code, and Localize fills the four text headers from
 * resources.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoVo.Controls.Grid;
using CyraVex.Controls.Grid;
using CyraVex.Resources;
using System.Drawing;
using System.Reflection;
using System.Data;

namespace CyraVex.Controls.Cube
{
	using Grid = DalnoVo.Controls.Grid.Grid;

	class LogViewer : Control, ILocalizable
	{
		DataTableDataModel dataModel;
		Grid grid;
		/// <summary>
		/// The two icons are in a fixed order: index 0 is used for negative type codes and index 1
		/// for every other code. grid_OnDrawCell depends on this order.
		/// </summary>
		List<Image> imageList;

		public LogViewer()
		{
			TabStop = false;

			dataModel = new DataTableDataModel(new DataTable());
			DataTable dt = dataModel.DataTable;
			dt.Columns.Add(" ", typeof(int));
			dt.Columns.Add("Context", typeof(string));
			dt.Columns.Add("Source", typeof(string));
			dt.Columns.Add("Space", typeof(string));
			dt.Columns.Add("Description", typeof(string));

			grid = new Grid();
			grid.DrawForceRefresh = false;
			grid.SelectionMode = Grid.SelectMode.ActivePresent | Grid.SelectMode.SelectionFollowActive | Grid.SelectMode.CanSelectCell;
			grid.DataModel = dataModel;

			grid.Columns[0].Width = 32;
			grid.Columns[0].Resizable = false;
			grid.Columns[1].Width = 128;
			grid.Columns[2].Width = 128;
			grid.Columns[3].Width = 128;
			grid.Columns[4].Width = 700;

			for (int q = 0; q < grid.Columns.Count; q++)
			{
				grid.Columns[q].Editable = false;
			}

			grid.Dock = DockStyle.Fill;

			grid.OnDrawCell += new Grid.DrawCell(grid_OnDrawCell);
			Controls.Add(grid);

			imageList = new List<Image>();
			imageList.Add(Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "error.png"));
			imageList.Add(Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "warning.png"));

			Localize();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ContextMenuStrip = null;
				// A new delegate for the same instance method compares equal to the one that was
				// added, so this removes the earlier subscription.
				grid.OnDrawCell -= new Grid.DrawCell(grid_OnDrawCell);
			}
			base.Dispose(disposing);
		}

		void grid_OnDrawCell(Grid.DrawEventArgs e)
		{
			if (e.Info.X == 0)
			{
				e.DrawBackground();
				e.DrawBorder();

				int type = (int)e.Info.Value;

				// The sign of the code chooses the icon. For example, -1 picks error.png and 0
				// picks warning.png.
				Image i = imageList[type < 0 ? 0 : 1];
				if (i != null)
				{
					// Column 0 is fixed at 32 px wide, so an x offset of 8 centres the 16 px icon.
					e.Graphics.DrawImage(i, e.Info.Clip.Left + 8, e.Info.Clip.Top + 2, 16, 16);
				}

				e.Handled = true;
			}
		}

		public void Remove()
		{
			dataModel.DataTable.Rows.Clear();
		}

		public void Add(int errorType, string context, string source, string space, string description)
		{
			dataModel.DataTable.Rows.Add(new object[] { errorType, context, source, space, description });
			grid.Refresh();
		}

		internal int ItemCount
		{
			get
			{
				return dataModel.GetRowCount();
			}
		}

		#region ILocalizable Members

		public void Localize()
		{
			Assembly ass = Assembly.GetExecutingAssembly();
			grid.Columns[1].Text = CyraVex.Resources.Text.GetLocal(ass, "errLst1");
			grid.Columns[2].Text = CyraVex.Resources.Text.GetLocal(ass, "errLst2");
			grid.Columns[3].Text = CyraVex.Resources.Text.GetLocal(ass, "errLst4");
			grid.Columns[4].Text = CyraVex.Resources.Text.GetLocal(ass, "errLst3");
		}

		#endregion
	}
}
