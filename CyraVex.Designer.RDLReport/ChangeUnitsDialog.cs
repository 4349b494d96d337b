/*
 * Collects unit-change options into one ChangeUnitsSettings object that the caller reads through
 * Settings. The caller sets AllowSnapToGrid after construction and before showing, because Load
 * reads it only then. FormClosing copies the control states back on every close, Cancel included,
 * so callers should check DialogResult before trusting the values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;
using Unit = CyraVex.Designer.Controls.Unit.Unit;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Asks into which unit the sizes of the selected element are rewritten, and how.
	/// </summary>
	public class ChangeUnitsDialog : Form
	{
		public class ChangeUnitsSettings
		{
			public Unit.UnitType UnitType = Unit.DefaultType;
			public bool IncludeChildren = true;
			public bool SnapToGrid;
			/// <summary>
			/// Input only: Load reads it to enable or disable the snap box.
			/// </summary>
			public bool AllowSnapToGrid;
			public bool ChangeGrid;
		}

		readonly ChangeUnitsSettings settings = new ChangeUnitsSettings();
		readonly ComboBox cbUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		readonly CheckBox cbChildren = new CheckBox { Text = "Include children", Checked = true };
		readonly CheckBox cbSnap = new CheckBox { Text = "Snap to grid" };
		readonly CheckBox cbGrid = new CheckBox { Text = "Change the grid too" };

		public ChangeUnitsDialog(BaseElement element)
		{
			Text = "Change units: " + element.Name;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(280, 160);
			Controls.Add(new Label { Text = "Unit:", Location = new Point(10, 13), AutoSize = true });
			cbUnit.SetBounds(90, 10, 180, 20);
			foreach (Unit.UnitType type in Enum.GetValues(typeof(Unit.UnitType)))
				cbUnit.Items.Add(type);
			// The items are boxed enum values, so the default unit matches by value and starts
			// selected.
			cbUnit.SelectedItem = settings.UnitType;
			cbChildren.SetBounds(10, 40, 250, 20);
			cbSnap.SetBounds(10, 62, 250, 20);
			cbGrid.SetBounds(10, 84, 250, 20);
			Controls.AddRange(new Control[] { cbUnit, cbChildren, cbSnap, cbGrid });
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(114, 125) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(195, 125) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			// Runs when the form is first shown; changing AllowSnapToGrid later has no effect on
			// the box.
			Load += (s, e) => cbSnap.Enabled = settings.AllowSnapToGrid;
			FormClosing += (s, e) =>
			{
				settings.UnitType = (Unit.UnitType)cbUnit.SelectedItem;
				settings.IncludeChildren = cbChildren.Checked;
				// A disabled box never yields true: with AllowSnapToGrid false, a checked box
				// still gives SnapToGrid false.
				settings.SnapToGrid = cbSnap.Enabled && cbSnap.Checked;
				settings.ChangeGrid = cbGrid.Checked;
			};
		}

		public ChangeUnitsSettings Settings
		{
			// Returns the same instance the dialog fills, not a copy.
			get { return settings; }
		}
	}
}
