/*
 * A dialog that shows one label and one combo for each dimension of a measure space. It reports
 * how many loaded rows match the current selections. Each change of selection rereads all the
 * combos, scans the integer data of the dimension columns and writes two counts into the title
 * bar. Resizing stretches the combos, and a mouse press or a window move resets their state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CyraVex.Resources;
using System.Drawing;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
	class RowContextEditor : Form
	{
		public RowContextEditor(MeasureSpace measure)
		{
			Text = "Wyszukiwanie/Dodawanie wiersza danych";
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;

			// Dodanie kontrolek combo
			for (int q = 0; q < measure.DimensionCount; q++)
			{
				Label l = new Label();
				l.SetBounds(15, 15 + q * 64, 300, 14);
				l.Text = measure.Columns[q].Text;
				l.MouseDown += new MouseEventHandler(label_MouseDown);
				Controls.Add(l);

				ExtendedCombo ec = new ExtendedCombo();
				ec.Column = measure.Columns[q];
				ec.SelectedItemChanged += new ExtendedCombo.SelectedItemChangedDelegate(combo_SelectedItemChanged);
				ec.SetBounds(15, 30 + q * 64, 0, 34);
				Controls.Add(ec);
			}

			// Wymiary okna
			int Height = measure.DimensionCount * 64 + 70;
			ClientSize = new Size(640, Height);
			MinimumSize = new Size(500, this.Height);
			MaximumSize = new Size(2500, this.Height);

			// Obramowanie z buttonami
			Panel b = new Panel();
			b.BorderStyle = BorderStyle.Fixed3D;
			b.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			b.SetBounds(-2, Height - 50, ClientSize.Width + 4, 50);
			Controls.Add(b);

			Button k;

			k = new Button();
			k.Anchor = AnchorStyles.Right;
			k.SetBounds(425, 10, 96, 27);
			k.Text = CyraVex.Resources.Text.Get("OK");
			k.DialogResult = DialogResult.OK;
			b.Controls.Add(k);

			k = new Button();
			k.Anchor = AnchorStyles.Right;
			k.SetBounds(525, 10, 96, 27);
			k.Text = CyraVex.Resources.Text.Get("Cancel");
			k.DialogResult = DialogResult.Cancel;
			b.Controls.Add(k);

			// The combos were created with zero width, and this call gives them their first real
			// width.
			OnResize(null);
		}

		void combo_SelectedItemChanged(object sender)
		{
			MeasureSpace m = null;
			List<int> filter = new List<int>(10);
			foreach (Control c in Controls)
			{
				ExtendedCombo ec = c as ExtendedCombo;
				if (ec != null)
				{
					if (m == null) m = ec.Column.Space as MeasureSpace;
					// Within Controls the combos keep the order in which they were added, which is
					// dimension order. So filter[w] lines up with the column data in set[w].
					filter.Add(ec.SelectedItem);
				}
			}
			if (m == null) return;

			var set = new List<int[]>(filter.Count);
			for (int q = 0; q < m.DimensionCount; q++)
			{
				set.Add(m.Columns[q].integerData);
			}

			int result = 0;
			int max = 0;
			for (int q = 0; q < m.LoadedRows; q++)
			{
				int lpData = 0;
				int lpAll = 0;
				for (int w = 0; w < filter.Count; w++)
				{
					// A selection of zero or less acts as a wildcard. max counts the rows where
					// each combo is either a wildcard or matches. result counts only the rows
					// where every combo matches a real selection. For example, with selections 0
					// and 5, a row holding 5 in the second dimension counts toward max but not
					// toward result.
					if (filter[w] <= 0)
					{
						lpAll++;
					}
					else if (set[w][q] == filter[w])
					{
						lpData++;
					}
				}
				if (lpData + lpAll == filter.Count)
				{
					max++;
				}
				if (lpData == filter.Count)
				{
					result++;
				}
			}

			Text = result.ToString() + " / " + max.ToString();
		}

		private void CorrectControls()
		{
			foreach (Control c in Controls)
			{
				ExtendedCombo ec = c as ExtendedCombo;
				if (ec != null)
				{
					ec.ResetState();
				}
			}
		}

		void label_MouseDown(object sender, MouseEventArgs e)
		{
			CorrectControls();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			CorrectControls();
			base.OnMouseDown(e);
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			CorrectControls();
			base.OnLocationChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			foreach (Control c in Controls)
			{
				ExtendedCombo ec = c as ExtendedCombo;
				if (ec != null)
				{
					// The width is the client width minus the 15 px left margin and a matching
					// right margin. Only the width changes.
					ec.SetBounds(0, 0, ClientSize.Width - 30, 0, BoundsSpecified.Width);
					ec.Refresh();
				}
			}
			base.OnResize(e);
		}
	}
}
