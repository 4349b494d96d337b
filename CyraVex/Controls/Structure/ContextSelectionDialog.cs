/*
 * Lets a user edit a copy of a data selection, with one tab each for times, objects and versions.
 * Init clones the source, makes sure its time, object and version parts exist, adds the data
 * space's missing dimensions and fills the lists. OnLoad then builds only the tabs asked for and
 * selects the first entries. The lists keep the order of the selection's own lists, so a list
 * index or item leads back to the entry being edited. Edits are written back into the copy
 * whenever the user moves to another entry, and once more when the dialog closes with OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Controls.Data;
using CyraVex.Document.Template.DataSpace;
using CyraVex.Objects;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;

namespace CyraVex.Controls.Structure
{
	/// <summary>
	/// Edits a copy of a data selection: its name and description (ShowNamePanel), the times of
	/// its time dimensions (TimeControl), the objects of its object groups (one IdStr a line) and
	/// its versions (name and IdStr). The data space's dimensions it lacks are offered too, and
	/// dropped again when left empty. OK gives the edited copy as Selection.
	/// </summary>
	public class ContextSelectionDialog : Form
	{
		/// <summary>
		/// A clone made in Init, so Cancel leaves the caller's selection untouched.
		/// </summary>
		DataSelection selection;
		readonly TextBox name = new TextBox { Dock = DockStyle.Top };
		readonly TextBox description = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 40 };
		readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
		readonly ListBox timeDimensions = new ListBox { Dock = DockStyle.Left, Width = 140 };
		readonly TimeControl time = new TimeControl { Dock = DockStyle.Fill };
		readonly ListBox objectGroups = new ListBox { Dock = DockStyle.Left, Width = 140 };
		readonly TextBox objects = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
		readonly DataGridView versions = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true };
		/// <summary>
		/// The time and group shown in the editors, null until the first one is picked. The Keep
		/// methods write the editors back into these before anything else is shown.
		/// </summary>
		CyraVexTime editedTime;
		ObjectSelection.GroupSelection editedGroup;
		/// <summary>
		/// The dimensions Offer added. OnFormClosing removes only these, never one the selection
		/// already had.
		/// </summary>
		readonly List<object> offered = new List<object>();

		public bool ShowNamePanel { get; set; }
		public bool ShowTimeSelection { get; set; } = true;
		public bool ShowObjectSelection { get; set; } = true;
		public bool ShowVersionSelection { get; set; } = true;

		/// <summary>The edited selection, after OK</summary>
		public DataSelection Selection { get { return selection; } }

		public ContextSelectionDialog()
		{
			Text = Resources.Text.GetLocal(typeof(ContextSelectionDialog).Assembly, "ContextSelectionDialog.Text");
			ClientSize = new Size(640, 480);
			StartPosition = FormStartPosition.CenterParent;
			versions.Columns.Add("Name", Resources.Text.GetLocal(typeof(ContextSelectionDialog).Assembly, "ContextSelectionDialog.Version.Name"));
			versions.Columns.Add("IdStr", Resources.Text.GetLocal(typeof(ContextSelectionDialog).Assembly, "ContextSelectionDialog.Version.IdStr"));
			timeDimensions.SelectedIndexChanged += (sender, e) => ShowTime();
			objectGroups.SelectedIndexChanged += (sender, e) => ShowGroup();
			// WinForms docks controls from the last added to the first. So the buttons, name and
			// description take their edges before the tabs fill the rest.
			Controls.Add(tabs);
			Controls.Add(description);
			Controls.Add(name);
			Controls.Add(Buttons(this));
		}

		/// <summary>Starts from the selection of a document of the repository</summary>
		public void Init(CyraVexClient client, string documentIdStr, DataSelection selection)
		{
			// Without a client, an IdStr or document content there is no data space, and the
			// selection is edited without offering dimensions.
			CyraVexDocument document = client == null || string.IsNullOrEmpty(documentIdStr) ? null : CyraVexDocument.GetDocument(client.Connection, documentIdStr, false, true, false);
			Init(client, document == null || document.Content == null ? null : new DataSpaceTemplate(document.Content), selection);
		}

		/// <summary>Starts from the selection of a data space</summary>
		public void Init(CyraVexClient client, DataSpaceTemplate template, DataSelection selection)
		{
			Init(selection, template);
		}

		void Init(DataSelection source, DataSpaceTemplate template)
		{
			// Edits go to a clone, and a null source starts a new empty selection.
			selection = source == null ? new DataSelection() : (DataSelection)source.Clone();
			if (selection.Time == null) selection.Time = new TimeSelection();
			if (selection.Object == null) selection.Object = new ObjectSelection();
			if (selection.Version == null) selection.Version = new VersionSelection();
			// Offer runs before the lists are filled, so offered dimensions appear in them. This
			// also keeps the time list's index equal to the index in selection.Time.Dimensions.
			if (template != null) Offer(template);
			name.Text = selection.Name;
			description.Text = selection.Description;
			foreach (TimeSelection.DimensionSelection dimension in selection.Time.Dimensions) timeDimensions.Items.Add(dimension.Name);
			foreach (ObjectSelection.DimensionSelection dimension in selection.Object.Dimensions)
				foreach (ObjectSelection.GroupSelection group in dimension.Groups) objectGroups.Items.Add(new KeyValuePair<string, ObjectSelection.GroupSelection>(dimension.Name + " / " + group.IdStr, group));
			objectGroups.DisplayMember = "Key";
			foreach (VersionSelection.DataSelection version in selection.Version.Versions) versions.Rows.Add(version.Name, version.IdStr);
		}

		/// <summary>Adds the time dimensions and the groups of the other dimensions of the data space that the selection lacks</summary>
		void Offer(DataSpaceTemplate template)
		{
			foreach (DimensionSpaceDef dimension in template.DimensionSpaces)
			{
				if (template.IsTimeDimension(dimension, TimeDimensionTypeEnum.AnyTimeDimension))
				{
					// A time dimension the selection already has is left as it is.
					if (selection.Time.Dimensions[dimension.Name] != null) continue;
					TimeSelection.DimensionSelection times = new TimeSelection.DimensionSelection(dimension.Name);
					offered.Add(times);
					selection.Time.Dimensions.Add(times);
				}
				else if (selection.Object.Dimensions[dimension.Name] == null)
				{
					ObjectSelection.DimensionSelection objects = new ObjectSelection.DimensionSelection(dimension.Name);
					// An offered object dimension starts with one group, the dimension's own
					// Group, and no objects. This is why OnFormClosing looks at Groups[0].
					objects.Groups.Add(new ObjectSelection.GroupSelection { IdStr = dimension.Group });
					offered.Add(objects);
					selection.Object.Dimensions.Add(objects);
				}
			}
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// Visibility is set here, not in Init, so the Show properties can be set any time
			// before the dialog is shown.
			name.Visible = description.Visible = ShowNamePanel;
			AddPage("ContextSelectionDialog.Time", ShowTimeSelection, time, timeDimensions);
			AddPage("ContextSelectionDialog.Object", ShowObjectSelection, objects, objectGroups);
			AddPage("ContextSelectionDialog.Version", ShowVersionSelection, versions);
			// Selecting the first entries raises SelectedIndexChanged, which loads the editors.
			if (timeDimensions.Items.Count > 0) timeDimensions.SelectedIndex = 0;
			if (objectGroups.Items.Count > 0) objectGroups.SelectedIndex = 0;
		}

		void AddPage(string key, bool show, params Control[] controls)
		{
			if (!show) return;
			TabPage page = new TabPage(Resources.Text.GetLocal(typeof(ContextSelectionDialog).Assembly, key));
			page.Controls.AddRange(controls);
			tabs.TabPages.Add(page);
		}

		/// <summary>Keeps the time being edited and shows the first time of the chosen dimension</summary>
		void ShowTime()
		{
			KeepTime();
			List<CyraVexTime> times = selection.Time.Dimensions[timeDimensions.SelectedIndex].Times;
			// An empty dimension gets a default time so the control has something to edit. Only
			// the first time of a dimension is ever edited.
			if (times.Count == 0) times.Add(new CyraVexTime());
			time.Selection = editedTime = times[0];
		}

		void KeepTime()
		{
			if (editedTime == null) return;
			time.Save();
			// The dimension is found as the one whose list holds editedTime, not through the list
			// box, whose selection has already moved on.
			List<CyraVexTime> times = selection.Time.Dimensions[selection.Time.Dimensions.FindIndex(d => d.Times.Contains(editedTime))].Times;
			// The control's Selection replaces the entry. editedTime then points to the new entry,
			// so the next lookup finds it.
			times[times.IndexOf(editedTime)] = editedTime = time.Selection;
		}

		/// <summary>Keeps the objects being edited and shows those of the chosen group</summary>
		void ShowGroup()
		{
			KeepGroup();
			editedGroup = ((KeyValuePair<string, ObjectSelection.GroupSelection>)objectGroups.SelectedItem).Value;
			objects.Lines = editedGroup.Objects.ToArray();
		}

		void KeepGroup()
		{
			if (editedGroup == null) return;
			editedGroup.Objects.Clear();
			// Lines are trimmed and blank ones dropped, so "  A1  " followed by an empty line
			// keeps just "A1".
			foreach (string line in objects.Lines)
				if (line.Trim().Length > 0) editedGroup.Objects.Add(line.Trim());
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Nothing is written back on Cancel.
			if (DialogResult != DialogResult.OK || selection == null) return;
			// The entries still open in the editors are saved first, so the emptiness checks below
			// see their last edits.
			KeepTime();
			KeepGroup();
			// Offered time dimensions without times are dropped again. One that was shown got the
			// default time from ShowTime, so it is kept.
			selection.Time.Dimensions.RemoveAll(d => offered.Contains(d) && d.Times.Count == 0);
			// The && tests offered first, so Groups[0] is read only on offered dimensions. These
			// always have the group Offer gave them.
			selection.Object.Dimensions.RemoveAll(d => offered.Contains(d) && d.Groups[0].Objects.Count == 0);
			selection.Name = name.Text;
			selection.Description = description.Text;
			// The versions are rebuilt from the grid rows, skipping the empty new row at the end,
			// with the cell values cast to string.
			selection.Version.Versions.Clear();
			foreach (DataGridViewRow row in versions.Rows)
				if (!row.IsNewRow) selection.Version.Versions.Add(new VersionSelection.DataSelection((string)row.Cells[0].Value, (string)row.Cells[1].Value));
		}

		/// <summary>The OK and Cancel buttons of a dialog, docked at its bottom</summary>
		internal static Control Buttons(Form dialog)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			Button cancel = new Button { Text = Resources.Text.GetLocal(typeof(ContextSelectionDialog).Assembly, "Cancel"), DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = Resources.Text.GetLocal(typeof(ContextSelectionDialog).Assembly, "Ok"), DialogResult = DialogResult.OK };
			panel.Controls.Add(cancel);
			panel.Controls.Add(ok);
			// Each button carries its DialogResult, so clicking it closes a dialog shown with
			// ShowDialog. Enter and Escape press the buttons through AcceptButton and
			// CancelButton.
			dialog.AcceptButton = ok;
			dialog.CancelButton = cancel;
			return panel;
		}
	}
}
