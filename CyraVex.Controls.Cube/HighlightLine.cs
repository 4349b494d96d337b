/*
 * Edits one slot of a HighlightColumn as a row of controls: icon picker, condition combo, value
 * box, unit combo and a label. SetHighlite binds the row to a column and slot and loads the
 * controls while isSetMode is raised. Each later user edit goes straight into the column, and
 * every edit except an icon change then raises OnLineChange. RefreshView sets the label text, the
 * visibility of the value controls and red error colors from the column's current state.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;

using CyraVex.Resources;

namespace CyraVex.Controls.Cube
	{
	internal class HighlightLine: Control, ILocalizable
		{
		internal OnLineChangeDelegate OnLineChange;
		private ComboBox cmbCondition;
		private TextBox txtValue;
		private ComboBox cmbValueIsReal;
		private ComboBox cmbIcon;
		private Label lblCondition;
		private HighlightColumn highliter;
		/// <summary>
		/// These are empty until SetHighlite binds a column; the change handlers dereference
		/// highliter, so binding must come before any edit.
		/// </summary>
		private int highliteIndex;
		private bool isSetMode;
		private int mode;

		public HighlightLine(int mode)
			{
			this.mode = mode;
			SuspendLayout();
			Size = new Size(440, 29);

			cmbCondition = new ComboBox();
			txtValue = new TextBox();
			cmbValueIsReal = new ComboBox();
			cmbIcon = new ComboBox();
			lblCondition = new Label();

			cmbCondition.SelectedIndexChanged += new EventHandler(cmbCondition_Click);
			cmbCondition.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
			cmbCondition.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			cmbCondition.DropDownStyle = ComboBoxStyle.DropDownList;
			// Index 0 maps to the strong-inequality flag set and index 1 to clear, as
			// cmbCondition_Click and SetHighlite read it.
			cmbCondition.Items.AddRange(new object[] { '≥', ">" });
			cmbCondition.SetBounds(153, 2, 36, 30);
			cmbCondition.MaxDropDownItems = 2;

			txtValue.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			txtValue.TextAlign = HorizontalAlignment.Right;
			txtValue.SetBounds(198, 3, 82, 20);
			txtValue.TextChanged += new EventHandler(txtValue_TextChanged);

			cmbValueIsReal.SelectedIndexChanged += new EventHandler(cmbValueIsReal_Click);
			cmbValueIsReal.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			cmbValueIsReal.DropDownStyle = ComboBoxStyle.DropDownList;
			// Localize replaces these placeholders. Index 0 means percentage and index 1 an
			// absolute value.
			cmbValueIsReal.Items.AddRange(new object[] { string.Empty, string.Empty });
			cmbValueIsReal.SetBounds(289, 2, 82, 21);

			cmbIcon.SelectedIndexChanged += new EventHandler(cmbIcon_SelectedIndexChanged);
			cmbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbIcon.DrawMode = DrawMode.OwnerDrawFixed;
			// Only mode 0 offers icons: one blank item per shared image, drawn by
			// cmbIcon_DrawItem. The item index therefore equals the image index stored in the
			// flag.
			if(mode == 0)
				{
				for(int k = 0; k < HighlightProps.HighliteImageList.Count; k++)
					{
					cmbIcon.Items.Add(string.Empty);
					}
				}
			cmbIcon.SetBounds(4, 0, 40, 20);
			cmbIcon.DrawItem += new DrawItemEventHandler(cmbIcon_DrawItem);

			lblCondition.Font = cmbCondition.Font;
			lblCondition.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			lblCondition.AutoSize = true;
			lblCondition.SetBounds(48, 6, 50, 13);

			Controls.Add(cmbIcon);
			Controls.Add(cmbCondition);
			Controls.Add(txtValue);
			Controls.Add(cmbValueIsReal);
			Controls.Add(lblCondition);

			cmbIcon.ItemHeight = 17;
			cmbIcon.MaxDropDownItems = 8;
			cmbIcon.Width = cmbIcon.Height + 20;
			Localize();
			ResumeLayout();
			}

		public void Localize()
			{
			cmbValueIsReal.Items[0] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.ComboPer");
			cmbValueIsReal.Items[1] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.ComboValue");
			}
		

		private void cmbIcon_SelectedIndexChanged(object sender, EventArgs e)
			{
			// Icon changes update the flag but raise no OnLineChange.
			if(!isSetMode)
				highliter.SetIcon(highliteIndex, cmbIcon.SelectedIndex);
			}

		private void cmbValueIsReal_Click(object sender, EventArgs e)
			{
			if(!isSetMode)
				{
				highliter.SetPercentage(highliteIndex, cmbValueIsReal.SelectedIndex == 0);
				if(OnLineChange != null)
					OnLineChange();
				}
			}

		private void cmbCondition_Click(object sender, EventArgs e)
			{
			if(!isSetMode)
				{
				highliter.SetStrongInequality(highliteIndex, cmbCondition.SelectedIndex == 0);
				if(OnLineChange != null)
					OnLineChange();
				}
			}

		private void txtValue_TextChanged(object sender, EventArgs e)
			{
			if(!isSetMode)
				{
				double value;
				// Unparsable or empty text is stored as NaN. RefreshView shows NaN in red, and
				// SetHighlite shows it as an empty box. Both directions use the current culture.
				if(! double.TryParse(txtValue.Text, out value))
					value = double.NaN;
				highliter.SetValue(highliteIndex, value);
				if(OnLineChange != null)
					OnLineChange();
				}
			}

		private void cmbIcon_DrawItem(object sender, DrawItemEventArgs e)
			{
			Graphics gr = e.Graphics;
			gr.FillRectangle(Brushes.White, e.Bounds);
			if(mode == 0 && e.Index >= 0)
				gr.DrawImage(HighlightProps.HighliteImageList[e.Index], e.Bounds.Location);
			e.DrawFocusRectangle();
			}

		internal void SetHighlite(HighlightColumn highliter, int highliteIndex)
			{
			this.highliter = highliter;
			// A null column only unbinds the row and leaves the controls as they were.
			if(highliter != null)
				{
				// Setting SelectedIndex and Text fires the change handlers; the flag makes them do
				// nothing here.
				isSetMode = true;
				this.highliteIndex = highliteIndex;
				cmbValueIsReal.SelectedIndex = highliter.GetPercentage(highliteIndex) ? 0 : 1;
				cmbCondition.SelectedIndex = highliter.GetStrongInequality(highliteIndex) ? 0 : 1;
				cmbIcon.SelectedIndex = highliter.GetIcon(highliteIndex);
				double value = highliter.GetValue(highliteIndex);
				txtValue.Text = double.IsNaN(value) ? string.Empty : value.ToString();
				isSetMode = false;
				}
			}

		internal void RefreshView()
			{
			// Nothing is drawn until a column is bound.
			if(highliter == null)
				return;
			double currentValue = highliter.GetValue(highliteIndex);
			if(double.IsNaN(currentValue))
				{
				txtValue.ForeColor = Color.Red;
				lblCondition.ForeColor = Color.Red;
				}
			else
				{
				if(txtValue.ForeColor != SystemColors.ControlText)
					txtValue.ForeColor = SystemColors.ControlText;
				if(lblCondition.ForeColor != SystemColors.ControlText)
					lblCondition.ForeColor = SystemColors.ControlText;
				}
			// maxIndex is the last row, which carries only the bottom icon. ClassNumber 2 gives
			// rows 0..3, with row 3 at the bottom.
			int maxIndex = highliter.ClassNumber + 1;
			// In scheme 1, each middle row's threshold must not exceed the previous row's, and
			// both rows must use the same unit. A 50 after 40 turns the label red, and a
			// percentage after an absolute value turns the unit combo red.
			if(highliter.ClassScheme == 1)
				{
				if(highliteIndex > 0 && highliteIndex < maxIndex)
					{
					if(highliter.GetPercentage(highliteIndex) == highliter.GetPercentage(highliteIndex - 1))
						{
						if(cmbValueIsReal.ForeColor != SystemColors.ControlText)
							cmbValueIsReal.ForeColor = SystemColors.ControlText;
						double prevValue = highliter.GetValue(highliteIndex - 1);
						if(currentValue > prevValue)
							lblCondition.ForeColor = Color.Red;
						else if(lblCondition.ForeColor != SystemColors.ControlText)
							lblCondition.ForeColor = SystemColors.ControlText;
						}
					else
						cmbValueIsReal.ForeColor = Color.Red;
					}
				// The last row keeps only its icon. Later rows' labels repeat the previous row's
				// value, its relation sign and a % suffix, or (???) when that value is NaN.
				ExtendView = highliteIndex < maxIndex;
				if(highliteIndex == 0)
					Comment = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Cond1");
				else
					{
					currentValue = highliter.GetValue(highliteIndex - 1);
					string txt = double.IsNaN(currentValue) ? "(???)" : currentValue.ToString();
					Comment = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), highliteIndex == maxIndex ? "icd.Cond2" : "icd.Cond3",
						txt, highliter.GetStrongInequality(highliteIndex - 1) ? '<' : '≤',
						highliter.GetPercentage(highliteIndex - 1) ? "%" : string.Empty );
					}
				}
			else
				{
				// Scheme 2 rows are not value-checked. The first and last rows show only an icon
				// and fixed text, and middle rows pick their text by the number of middle rows.
				if(lblCondition.ForeColor != SystemColors.ControlText)
					lblCondition.ForeColor = SystemColors.ControlText;
				if(cmbValueIsReal.ForeColor != SystemColors.ControlText)
					cmbValueIsReal.ForeColor = SystemColors.ControlText;
				if(highliteIndex == 0 || highliteIndex == maxIndex)
					{
					Comment = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), highliteIndex == 0 ? "icd.Cond4" : "icd.Cond5");
					ExtendView = false;
					}
				else
					{
					ExtendView = true;
					if(maxIndex == 2)
						Comment = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Cond6");
					else
						Comment = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), highliteIndex == 1 ? "Cond7" : "Cond8");
					}
				}
			// The row becomes visible on its first refresh.
			if(! Visible)
				Visible = true;
			}

		internal string Comment
			{
			set { lblCondition.Text = value; }
			}

		/// <summary>
		/// Shows or hides the three value controls together; the icon picker and label stay
		/// visible.
		/// </summary>
		internal bool ExtendView
			{
			set
				{
				cmbCondition.Visible = value;
				cmbValueIsReal.Visible = value;
				txtValue.Visible = value;
				}
			}

		internal delegate void OnLineChangeDelegate();
		}
	}
