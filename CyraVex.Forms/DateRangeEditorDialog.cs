/*
 * A dialog that edits a cloned date range in a 3-row, 7-column grid. Year, Month and Day labels
 * run across the top and Start and Stop labels down the side. Each point has three number boxes,
 * each with an Absolute check box, and the parts finer than the granularity are hidden. The copy
 * changes only when the form closes with OK.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Types.Time;

namespace CyraVex.Forms
{
	/// <summary>
	/// Edits a copy of a date range: for its start and its stop, the year, month and day values
	/// down to the granularity (a year alone for Yearly, year and month for Monthly), each either
	/// absolute or relative. OK gives the edited copy as EditedRange.
	/// </summary>
	public class DateRangeEditorDialog : StandardDialog
	{
		readonly DateRangeDescriptor editedRange;
		readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 7, RowCount = 3 };
		/// <summary>
		/// Indices 0 to 2 are the start's year, month and day, and 3 to 5 are the stop's.
		/// OnFormClosing relies on the same order.
		/// </summary>
		readonly NumericUpDown[] values = new NumericUpDown[6];
		readonly CheckBox[] absolutes = new CheckBox[6];
		readonly Label[] labels = new Label[5];

		public DateRangeEditorDialog(Granularity granularity, DateRangeDescriptor range)
		{
			editedRange = range == null ? new DateRangeDescriptor() : (DateRangeDescriptor)range.Clone();
			// Yearly shows one part, Monthly two, and any other granularity all three.
			int parts = granularity == Granularity.Yearly ? 1 : granularity == Granularity.Monthly ? 2 : 3;
			for (int i = 0; i < labels.Length; i++)
				table.Controls.Add(labels[i] = new Label { AutoSize = true }, i < 3 ? 1 + 2 * i : 0, i < 3 ? 0 : i - 2);
			for (int i = 0; i < 6; i++)
			{
				DatePointDescriptor point = i < 3 ? editedRange.Start : editedRange.Stop;
				int part = i % 3;
				// Value is assigned after Minimum and Maximum, so a descriptor outside -9999 to
				// 9999 makes NumericUpDown throw.
				values[i] = new NumericUpDown { Minimum = -9999, Maximum = 9999, Width = 60, Visible = part < parts,
					Value = part == 0 ? point.YearDescriptor : part == 1 ? point.MonthDescriptor : point.DayDescriptor };
				absolutes[i] = new CheckBox { AutoSize = true, Visible = part < parts,
					Checked = part == 0 ? point.YearIsAbsolute : part == 1 ? point.MonthIsAbsolute : point.DayIsAbsolute };
				// A box sits at column 1 + 2 * part with its check box one column to the right, in
				// row 1 for the start and row 2 for the stop. For example, i = 4 (the stop month)
				// uses columns 3 and 4 of row 2.
				table.Controls.Add(values[i], 1 + 2 * part, 1 + i / 3);
				table.Controls.Add(absolutes[i], 2 + 2 * part, 1 + i / 3);
			}
			labels[1].Visible = parts > 1;
			labels[2].Visible = parts > 2;
			ClientSize = new System.Drawing.Size(560, 140);
			Controls.Add(table);
			// Brought to the front, the Fill-docked table takes only the space left above the
			// bottom-docked button panel.
			table.BringToFront();
		}

		/// <summary>The edited range, after OK</summary>
		public DateRangeDescriptor EditedRange
		{
			get { return editedRange; }
		}

		public override void Localize()
		{
			base.Localize();
			Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DateRangeEditorDialog.Text");
			string[] keys = { "Year", "Month", "Day", "DateRangeEditorDialog.Start", "DateRangeEditorDialog.Stop" };
			for (int i = 0; i < labels.Length; i++)
				labels[i].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), keys[i]);
			foreach (CheckBox absolute in absolutes)
				absolute.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DateRangeEditorDialog.Absolute");
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Hidden parts are written back as well, with the values they were loaded with.
			if (DialogResult != DialogResult.OK)
				return;
			for (int i = 0; i < 6; i++)
			{
				DatePointDescriptor point = i < 3 ? editedRange.Start : editedRange.Stop;
				int value = (int)values[i].Value;
				bool absolute = absolutes[i].Checked;
				switch (i % 3)
				{
					case 0: point.YearDescriptor = value; point.YearIsAbsolute = absolute; break;
					case 1: point.MonthDescriptor = value; point.MonthIsAbsolute = absolute; break;
					default: point.DayDescriptor = value; point.DayIsAbsolute = absolute; break;
				}
			}
		}
	}
}
