/*
 * Lets the user pick one entry of ChartSeriesTypeSubtype.Types from a modal list and hands it back
 * through SeriesType. The list is filled in the same order as Types, so a list index is also a
 * Types index. The constructor preselects the entry equal to the incoming value. Closing with OK
 * and a selection replaces that value; Cancel or no selection keeps it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Picks a chart series type and subtype from ChartSeriesTypeSubtype.Types.
	/// </summary>
	public class ChartSeriesTypeForm : Form
	{
		readonly ListBox list = new ListBox();
		ChartSeriesTypeSubtype seriesType;

		public ChartSeriesTypeForm(ChartSeriesTypeSubtype seriesType)
		{
			this.seriesType = seriesType;
			Text = "Series type";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(300, 320);
			list.SetBounds(10, 10, 280, 265);
			foreach (ChartSeriesTypeSubtype type in ChartSeriesTypeSubtype.Types)
			{
				// For type A, subtype B, D3 set and drawing style C, the item reads "A - B 3D C";
				// an empty style adds nothing.
				int index = list.Items.Add(type.Type + " - " + type.Subtype + (type.D3 ? " 3D" : "") + (string.IsNullOrEmpty(type.DrawingStyle) ? "" : " " + type.DrawingStyle));
				// All four fields must match, and if several entries match, the last one stays
				// selected.
				if (type.Type == seriesType.Type && type.Subtype == seriesType.Subtype && type.D3 == seriesType.D3 && type.DrawingStyle == seriesType.DrawingStyle)
					list.SelectedIndex = index;
			}
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 285) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 285) };
			Controls.AddRange(new Control[] { list, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			list.DoubleClick += (s, e) => DialogResult = DialogResult.OK;
			FormClosing += (s, e) =>
			{
				if (DialogResult == DialogResult.OK && list.SelectedIndex >= 0)
					this.seriesType = ChartSeriesTypeSubtype.Types[list.SelectedIndex];
			};
		}

		public ChartSeriesTypeSubtype SeriesType
		{
			get { return seriesType; }
		}
	}
}
