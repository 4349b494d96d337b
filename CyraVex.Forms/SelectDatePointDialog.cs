/*
 * Lets the user pick years, months and days in three multi-select lists and turns every
 * combination into a sorted, de-duplicated list of DatePoint values. The constructor loads the
 * points held under the empty-string dimension of a TimeSelection, and UpdateSelection writes the
 * list back into that dimension. The year list has an arrow item at each end: selecting one on its
 * own widens the year range by one. The year fields are static, so every dialog instance shares
 * them, and a widened range or a chosen year carries over to the next dialog opened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Resources;
using CyraVex.Types.Data;
using CyraVex.Types.Time;

namespace CyraVex.Forms
{
	public partial class SelectDatePointDialog : StandardDialog, ILocalizable
	{
		public SelectDatePointDialog(TimeSelection timeSelection)
		{
			InitializeComponent();
			// The arrow items must exist before PopulateListBoxes runs, because PopulateYears puts
			// them at both ends of the year list.
			firstYearListElement = new ListTimeElement("˄", DOWN);
			lastYearListElement = new ListTimeElement("˅", UP);
			PopulateListBoxes();
			TimeSelection.DimensionSelection timesSelection = timeSelection.Dimensions[String.Empty];
			if (timesSelection != null)
			{
				DatePoint[] timeNodes = timesSelection.ToArray();
				// A selection holding only a point equal to DatePoint.Now() is not shown, so the
				// list starts empty; UpdateSelection writes Now back when the list is empty.
				if (timeNodes.Length != 1 || !timeNodes[0].Equals(DatePoint.Now()))
				{
					lbxDatePoints.BeginUpdate();
					lbxDatePoints.Items.AddRange(timeNodes);
					lbxDatePoints.SelectedIndices.Clear();
					// Every loaded point starts selected.
					for (int i = 0; i < lbxDatePoints.Items.Count; i++)
					{
						lbxDatePoints.SelectedIndices.Add(i);
					}
					lbxDatePoints.EndUpdate();
				}
			}
 			Localize();
		}

		#region Overrides

		protected override void OnClosed(EventArgs e)
		{
			// The first selected year goes into the static CurrentYear, so the next dialog's
			// PopulateYears preselects it.
			if (lbxYear.SelectedItems.Count > 0)
				CurrentYear = (lbxYear.SelectedItems[0] as ListTimeElement).Value;
			base.OnClosed(e);
		}

		#endregion
		#region ILocalizable Members

		public override void Localize()
		{
			base.Localize();
			Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SelectDatePoint.Title");
			lblYear.Text = CyraVex.Resources.Text.Get("Year") + ":";
			lblMonth.Text = CyraVex.Resources.Text.Get("Month") + ":";
			lblDay.Text = CyraVex.Resources.Text.Get("Day") + ":";
			toolTip.SetToolTip(btnAdd, CyraVex.Resources.Text.Get("Add"));
			toolTip.SetToolTip(btnRemove, CyraVex.Resources.Text.Get("Remove"));
			toolTip.SetToolTip(btnRemoveAll, CyraVex.Resources.Text.Get("RemoveAll"));
			datePointsLabel = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SelectDatePoint.DatePoints");
			SetDatePointsLabel();
		}

		#endregion

		public void UpdateSelection(TimeSelection selectionToUpdate)
		{
			ListBox.ObjectCollection timeNodes = lbxDatePoints.Items;
			DatePoint[] timeNodesArray;
			// An empty list is written back as the single point DatePoint.Now().
			if (timeNodes.Count > 0)
			{
				timeNodesArray = new DatePoint[timeNodes.Count];
				timeNodes.CopyTo(timeNodesArray, 0);
			}
			else
				timeNodesArray = new DatePoint[] { DatePoint.Now() };

			TimeSelection.DimensionSelection timesSelection = selectionToUpdate.Dimensions[String.Empty];
			// Times is cleared first, so the result replaces the earlier selection.
			timesSelection.Times.Clear();
			timesSelection.FromArray(timeNodesArray);
		}

		#region Private

		#region Fields

		/// <summary>
		/// These are set once for the whole process: a current year Y gives a starting range from
		/// Y-5 to Y+1.
		/// </summary>
		public static int CurrentYear = DateTime.Now.Year;
		public static int FirstYear = CurrentYear - 5;
		public static int LastYear = CurrentYear + 1;
		/// <summary>
		/// Negative values mark the two arrow items, so they can never equal a real year.
		/// </summary>
		private const int DOWN = -1;
		private const int UP = -2;
		private string datePointsLabel;
		private ListTimeElement firstYearListElement;
		private ListTimeElement lastYearListElement;

		#endregion
		#region Implementation

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (AddEnabled)
			{
				lbxDatePoints.BeginUpdate();

				bool yearMissing = false;
				List<DatePoint> selectedTimeNodes = new List<DatePoint>();
				DatePoint timeNode, foundNode;
				// Builds the cross product of the selections, skipping the arrow items; for
				// example, 2 years × 3 months × 2 days gives 12 points.
				foreach (ListTimeElement year in lbxYear.SelectedItems)
				{
					if (year.Value != UP && year.Value != DOWN) // pseudo buttons
					{
						foreach (ListTimeElement month in lbxMonth.SelectedItems)
						{
							foreach (ListTimeElement day in lbxDay.SelectedItems)
							{
								// The flag becomes true once any point is produced. Add then stays
								// disabled until a time list selection changes or points are
								// removed.
								yearMissing = true;
								timeNode = new DatePoint(year.Value, month.Value, day.Value);
								// A point whose Date already exists is not added twice; the
								// existing item is reselected instead.
								foundNode = FindDatePoint(timeNode);
								if (foundNode == null)
								{
									lbxDatePoints.Items.Add(timeNode);
									selectedTimeNodes.Add(timeNode);
								}
								else
									selectedTimeNodes.Add(foundNode);
							}
						}
					}
				}

				// The list is rebuilt in sorted order (copy, clear, Array.Sort, re-add), which
				// relies on DatePoint being comparable. Both new and matched points are then
				// selected again.
				DatePoint[] timeNodes = new DatePoint[lbxDatePoints.Items.Count];
				ListBox.ObjectCollection times = lbxDatePoints.Items;
				times.CopyTo(timeNodes, 0);
				lbxDatePoints.Items.Clear();
				Array.Sort(timeNodes);
				ListBox.ObjectCollection newTimeNodes = lbxDatePoints.Items;
				newTimeNodes.AddRange(timeNodes);
				foreach (DatePoint timeListElement in selectedTimeNodes)
					lbxDatePoints.SelectedItems.Add(timeListElement);

				lbxDatePoints.EndUpdate();
				btnAdd.Enabled = !yearMissing;
				SetDatePointsLabel();
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (lbxDatePoints.SelectedItems.Count > 0)
			{
				// The selection is copied first, because removing items changes SelectedItems
				// while the loop would be walking it.
				DatePoint[] selItems = new DatePoint[lbxDatePoints.SelectedItems.Count];
				lbxDatePoints.SelectedItems.CopyTo(selItems, 0);
				lbxDatePoints.BeginUpdate();
				foreach (DatePoint timeNode in selItems)
					lbxDatePoints.Items.Remove(timeNode);
				lbxDatePoints.EndUpdate();

				btnAdd.Enabled = true;
				btnRemove.Enabled = false;
				btnRemoveAll.Enabled = lbxDatePoints.Items.Count > 0;
				SetDatePointsLabel();
			}
		}

		private void btnRemoveAll_Click(object sender, EventArgs e)
		{
			lbxDatePoints.BeginUpdate();
			lbxDatePoints.Items.Clear();
			lbxDatePoints.EndUpdate();
			btnAdd.Enabled = true;
			btnRemove.Enabled = btnRemoveAll.Enabled = false;
			SetDatePointsLabel();
		}

		private void lbxDatePoints_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnRemove.Enabled = lbxDatePoints.SelectedItems.Count > 0;
			btnRemoveAll.Enabled = lbxDatePoints.Items.Count > 0;
		}

		private void PopulateListBoxes()
		{
			DateTime now = DateTime.Now;
			lbxMonth.BeginUpdate();
			lbxDay.BeginUpdate();

			PopulateYears();

			// MonthNames is indexed 0 to 11 but each item keeps the month number 1 to 12. The
			// current month is preselected.
			for (int i = 0; i < 12; i++)
				lbxMonth.Items.Add(new ListTimeElement(MonthName(i), i + 1));
			lbxMonth.SelectedIndex = now.Month - 1;

			// Days 1 to 31 are shown as two digits ("01"). The first day is preselected.
			for (int i = 1; i <= 31; i++)
				lbxDay.Items.Add(new ListTimeElement(i.ToString("00"), i));
			lbxDay.SelectedIndex = 0;

			lbxMonth.EndUpdate();
			lbxDay.EndUpdate();
		}

		private void PopulateYears()
		{
			// If CurrentYear is outside FirstYear..LastYear, index 1 (the first real year) is
			// selected.
			int newIndex = 1;
			lbxYear.BeginUpdate();

			lbxYear.Items.Clear();
			lbxYear.Items.Add(firstYearListElement);
			for (int year = FirstYear; year <= LastYear; year++)
			{
				if (year == CurrentYear)
				{
					// Items.Add returns the new item's index, which is kept so the current year
					// can be selected.
					newIndex = lbxYear.Items.Add(new ListTimeElement(year));
				}
				else
				{
					lbxYear.Items.Add(new ListTimeElement(year));
				}
			}
			lbxYear.Items.Add(lastYearListElement);

			lbxYear.SelectedIndex = newIndex;

			lbxYear.EndUpdate();
		}

		private bool AddEnabled
		{
			get
			{
				return lbxYear.SelectedItems.Count > 0 &&
					lbxMonth.SelectedItems.Count > 0 &&
					lbxDay.SelectedItems.Count > 0;
			}
		}

		/// <summary>
		/// Linear search that compares only the Date part of each point. Returns null when nothing
		/// matches.
		/// </summary>
		private DatePoint FindDatePoint(DatePoint datePoint)
		{
			for (int i = 0; i < lbxDatePoints.Items.Count; i++)
			{
				DatePoint timeNode = (DatePoint)lbxDatePoints.Items[i];
				if (timeNode.Date == datePoint.Date)
					return timeNode;
			}
			return null;
		}

		private static string MonthName(int monthNumber)
		{
			return Capitalize(System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.MonthNames[monthNumber]);
		}

		private static string Capitalize(string value)
		{
			return System.Globalization.CultureInfo.CurrentUICulture.TextInfo.ToTitleCase(value);
		}

		private void SetDatePointsLabel()
		{
			// For example, three points give "Date points (3):" when the localized label is "Date
			// points".
			lblDatePoints.Text = string.Format("{0} ({1}):", datePointsLabel, lbxDatePoints.Items.Count);
		}

		private class ListTimeElement
		{
			public ListTimeElement(int value) : this(value.ToString(), value)
			{ }
			public ListTimeElement(string text, int value)
			{
				this.text = text;
				this._value = value;
			}
			private string text;
			private int _value;
			public int Value
			{
				get { return _value; }
			}
			public override string ToString()
			{
				return text;
			}
		}

		private void TimeListSelectedIndexChanged(object sender, EventArgs e)
		{
			// The arrow item alone widens the range: the top arrow lowers FirstYear and makes it
			// CurrentYear, so the repopulated list selects that new year. When an arrow item is
			// selected together with real years, it is only deselected. Removing it raises this
			// handler again, and that call finds no arrow item selected.
			if (lbxYear.SelectedItems.Contains(firstYearListElement))
			{
				if (lbxYear.SelectedItems.Count == 1)
				{
					CurrentYear = --FirstYear;
					PopulateYears();
				}
				lbxYear.SelectedItems.Remove(firstYearListElement);
			}
			else if (lbxYear.SelectedItems.Contains(lastYearListElement))
			{
				if (lbxYear.SelectedItems.Count == 1)
				{
					CurrentYear = ++LastYear;
					PopulateYears();
				}
				lbxYear.SelectedItems.Remove(lastYearListElement);
			}
			btnAdd.Enabled = AddEnabled;
		}

		private bool lbxYear_DrawText(DrawItemEventArgs e)
		{
			// Arrow items are drawn centred in the item bounds and the method returns true. Real
			// years return false.
			ListTimeElement year = lbxYear.Items[e.Index] as ListTimeElement;
			if (year != null)
			{
				if (year.Value == DOWN || year.Value == UP)
				{
					System.Drawing.StringFormat format = new System.Drawing.StringFormat();
					format.LineAlignment = System.Drawing.StringAlignment.Center;
					format.Alignment = System.Drawing.StringAlignment.Center;
					e.Graphics.DrawString(year.ToString(), e.Font, SystemBrushes.WindowText, e.Bounds, format);
					format.Dispose();
					return true;
				}
			}
			return false;
		}

		private bool lbxYear_DrawBackground(DrawItemEventArgs e)
		{
			// Returns true only for an arrow item in the selected state; every other case returns
			// false.
			ListTimeElement year = lbxYear.Items[e.Index] as ListTimeElement;
			if (year != null)
			{
				if (year.Value == DOWN || year.Value == UP)
				{
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					{
						return true;
					}
					return false;
				}
			}
			return false;
		}

		#endregion
		#endregion
	}
}
