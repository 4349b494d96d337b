/*
 * A designer panel for one external dimension. It shows the dimension's name and a button that
 * opens the source editor, plus three combo boxes that pick the identity, description and sort
 * columns from the dimension's fields. Below those are a reference viewer and a checkbox for bit 0
 * of the dimension's Flag. Setting Dimension builds the viewer once, then calls UpdateReferences
 * and Update; Update refills the combos and calls Validate, which rebuilds this dimension's
 * entries in the shared ErrorList. Each user edit writes straight into the dimension, then asks a
 * parent ExternalDataSpaceLayout to refresh names and record the change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Types.Attribute;

using CyraVex.Resources;
using CyraVex.OpenSave;
using CyraVex.Forms;

using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	public class ExternalDimensionControl : ScrollableControl, ILocalizable
	{
		/// <summary>
		/// Shared with the rest of the designer; entries are filed under the dimension's Id, and
		/// Validate replaces them all on each call.
		/// </summary>
		ErrorList errorList;
		Label lblName;
		ExpandTextBox editName;
		Label lblIdentity;
		ExpandComboBox editIdentity;
		Label lblDescription;
		ExpandComboBox editDescription;
		Label lblSort;
		ExpandComboBox editSort;
		Button btnSource;
		TextSeparatorControl lblSeparator;
		Label lblMeasure;
		Label lblField;
		/// <summary>
		/// Only created here; it is added to Controls and wired up in the Dimension setter,
		/// together with the reference viewer.
		/// </summary>
		CheckBox chxAddRowsFromData = new CheckBox();
		
		ReferenceViewer referenceViewer;

		ExternalDimensionSpace dimension;

		public ExternalDimensionControl(ErrorList errorList)
		{
			TabStop = false;
			BackColor = SystemColors.Window;

			this.errorList = errorList;

			AutoScroll = true;

			editName = new ExpandTextBox();
			editName.ReadOnly = true;
			editName.SetBounds(20, 26, 300, 32);
			btnSource = new Button();
			btnSource.Text = "...";
			btnSource.SetBounds(324, 27, 30, 30);
			btnSource.Click += new EventHandler(btnSource_Click);
			editIdentity = new ExpandComboBox();
			editIdentity.SetBounds(20, 86, 300, 32);
			editIdentity.SelectionChangeCommitted +=new EventHandler(editIdentity_SelectionChangeCommitted);
			editDescription = new ExpandComboBox();
			editDescription.SetBounds(20, 146, 300, 32);
			editDescription.SelectionChangeCommitted +=new EventHandler(editDescription_SelectionChangeCommitted);
			lblSort = new Label();
			lblSort.SetBounds(20, 190, 200, 16);
			editSort = new ExpandComboBox();
			editSort.SetBounds(20, 206, 300, 32);
			editSort.SelectionChangeCommitted +=new EventHandler(editSort_SelectionChangeCommitted);

			lblName = new Label();
			lblName.AutoSize = true;
			lblName.SetBounds(18, 10, 0, 0);
			lblIdentity = new Label();
			lblIdentity.AutoSize = true;
			lblIdentity.SetBounds(18, 70, 0, 0);
			lblDescription = new Label();
			lblDescription.AutoSize = true;
			lblDescription.SetBounds(18, 130, 0, 0);
			
			lblSeparator = new TextSeparatorControl();
			lblSeparator.Font = new Font("Verdana", 10.0f, FontStyle.Bold);
			lblSeparator.SetBounds(0, 262, 624, 20);

			lblMeasure = new Label();
			lblField = new Label();
			lblMeasure.SetBounds(18, 284, 200, 16);
			lblField.SetBounds(318, 284, 200, 16);

			Controls.Add(lblName);
			Controls.Add(editName);
			Controls.Add(btnSource);
			Controls.Add(lblIdentity);
			Controls.Add(editIdentity);
			Controls.Add(lblDescription);
			Controls.Add(editDescription);
			Controls.Add(lblSort);
			Controls.Add(editSort);
			
			Controls.Add(lblSeparator);
			Controls.Add(lblMeasure);
			Controls.Add(lblField);

			// Runs after every label exists, since Localize writes text into each of them.
			Localize();
		}

		/// <summary>
		/// Rebuilds all three combo boxes from dimension.Fields and reselects the stored choices.
		/// It reads Sources[0], so it expects the dimension to have at least one source.
		/// </summary>
		internal void Update()
		{
			editName.Text = dimension.Name;
			editIdentity.Items.Clear();
			editDescription.Items.Clear();
			editSort.Items.Clear();

			Assembly assembly = Assembly.GetExecutingAssembly();

			// Sort index 0 is a fixed "no sort" entry, so field items in editSort sit one place
			// later than in the other two combos.
			editSort.Items.Add(new SourceEditorForm.ExpandDataSource(17, CyraVex.Resources.Text.GetLocal(assembly, "dimSort"), CyraVex.Resources.Text.GetLocal(assembly, "dimSortDesc")));

			int elem = 0;
			foreach (ExternalField exfld in dimension.Fields)
			{
				ExternalDimensionItem item = new ExternalDimensionItem(exfld);
				editIdentity.Items.Add(item);
				editDescription.Items.Add(item);
				if (item.ToString() == dimension.Sort)
				{
					// Items.Count is read before the Add, so it is the index this item will get;
					// if Sort names the second field, Count is 2 here and elem becomes 2.
					elem = editSort.Items.Count;
				}
				editSort.Items.Add(item);
			}

			// ExternalDimensionItem.Equals compares its column name to the given object, so the
			// stored column-name string can match an item.
			editIdentity.SelectedItem = this.dimension.Identity;
			editDescription.SelectedItem = this.dimension.Description;
			editSort.InitSingleSelection(elem);

			// Sort names a column that no longer exists among the fields: elem stays 0, and the
			// handler maps an index of 0 or below to a null Sort, clearing the stale value and
			// notifying the layout.
			if (dimension.Sort != null && elem == 0)
			{
				editSort_SelectionChangeCommitted(null, null);
			}

			// Column choices are enabled for any non-internal source, and for an internal source
			// only once it has a connection.
			bool state = (dimension.Sources[0].Type != ExternalSource.SourceType.Internal || !String.IsNullOrEmpty(dimension.Sources[0].SourceConnection));
			lblIdentity.Enabled = state;
			lblDescription.Enabled = state;
			lblSort.Enabled = state;
			editIdentity.Enabled = state;
			editDescription.Enabled = state;
			editSort.Enabled = state;
			Validate();
		}

		/// <summary>
		/// Reloads the reference viewer, then shows the add-rows checkbox directly under it only
		/// while the source has a connection and the viewer has a non-zero height.
		/// </summary>
		internal void UpdateReferences()
		{
			if (this.referenceViewer != null)
			{
				this.referenceViewer.Update();
            }
			bool state = !String.IsNullOrEmpty(dimension.Sources[0].SourceConnection) && this.referenceViewer.Height > 0;
			if (state)
			{
				chxAddRowsFromData.SetBounds(20, referenceViewer.Bottom, 300, 24);
				// Setting Checked to match the flag does not toggle it again, because the
				// CheckedChanged handler only acts when the box and bit 0 differ.
				chxAddRowsFromData.Checked = (dimension.Flag & 1) == 1;
			}
			chxAddRowsFromData.Visible = state;
		}

		internal ExternalDimensionSpace Dimension
		{
			get { return this.dimension; }
			set
			{
				this.dimension = value;
				// The viewer is built from the first dimension assigned and is reused after that.
				// Subscribing the handler inside this block stops a second assignment from adding
				// a duplicate.
				if (this.referenceViewer == null)
				{
					this.referenceViewer = new ReferenceViewer(this.dimension.Parent, this.dimension.Id);
					this.referenceViewer.SetBounds(18, 300, 600, 0);

					this.chxAddRowsFromData.CheckedChanged += new EventHandler(chxAddRowsFromData_CheckedChanged);

					this.Controls.Add(this.referenceViewer);
					this.Controls.Add(this.chxAddRowsFromData);
				}
				// UpdateReferences runs first so that Validate, reached through Update, reads the
				// current ReferenceCout.
				UpdateReferences();
				Update();
			}
		}

		private void editDescription_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ExternalDimensionItem item = this.editDescription.SelectedItem as ExternalDimensionItem;
			// Storing and notifying only on a real change keeps reselecting the same column from
			// reporting a modification; Validate still runs either way.
			if (item != null && this.dimension.Description != item.ToString())
			{
				this.dimension.Description = item.ToString();
				ExternalDataSpaceLayout layout = this.Parent as ExternalDataSpaceLayout;
				if (layout != null)
				{
					layout.RefreshGUINames(false);
					layout.NotifyChange(this.dimension.Id);
				}
			}
			this.Validate();
		}

		private void editIdentity_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ExternalDimensionItem item = this.editIdentity.SelectedItem as ExternalDimensionItem;
			if (item != null && this.dimension.Identity != item.ToString())
			{
				this.dimension.Identity = item.ToString();
				ExternalDataSpaceLayout layout = this.Parent as ExternalDataSpaceLayout;
				if (layout != null)
				{
					layout.RefreshGUINames(false);
					layout.NotifyChange(this.dimension.Id);
				}
			}
			this.Validate();
		}

		private void editSort_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// The "no sort" entry at index 0, or no selection at all (-1), stores null; any other
			// index stores that field's column name.
			string sort = (this.editSort.SelectedIndex <= 0) ? null : this.editSort.SelectedItem.ToString();
			if (dimension.Sort != sort)
			{
				dimension.Sort = sort;
				ExternalDataSpaceLayout layout = this.Parent as ExternalDataSpaceLayout;
				if (layout != null)
				{
					layout.RefreshGUINames(false);
					layout.NotifyChange(this.dimension.Id);
				}
			}
		}

		private void chxAddRowsFromData_CheckedChanged(object sender, EventArgs e)
		{
			if (((this.dimension.Flag & 1) != 0) != this.chxAddRowsFromData.Checked)
			{
				// XOR flips bit 0 alone, so every other bit in Flag is kept.
				this.dimension.Flag ^= 1;

				ExternalDataSpaceLayout layout = this.Parent as ExternalDataSpaceLayout;
				if (layout != null)
				{
					layout.RefreshGUINames(false);
					layout.NotifyChange(this.dimension.Id);
				}
				Validate();
			}
		}

		private void btnSource_Click(object sender, EventArgs e)
		{
			SourceProperty(this.dimension.Sources[0]);
		}

		/// <summary>
		/// Opens the source editor for the source. On OK, the dimension's fields are cleared and
		/// its CONNECTION errors for this source are removed before source.Update runs; after that
		/// the combos are rebuilt and the layout is notified. On cancel the panel is only
		/// repainted.
		/// </summary>
		internal void SourceProperty(ExternalSource source)
		{
			if (source != null)
			{
				ExternalDataSpaceLayout layout = this.Parent as ExternalDataSpaceLayout;

				SourceEditorForm editor = new SourceEditorForm(true, true, false);

				if (editor.Show(source) == DialogResult.OK)
				{
					// The old field list is cleared, and errors filed under CONNECTION for this source are
					// removed, before source.Update runs.
					source.Parent.Fields.Clear();
					errorList.Remove((int)ERROR_LIST_STATUS.CONNECTION, source.Id);
					source.Update();

					Update();
					if (layout != null)
					{
						layout.RefreshGUINames(false);
						layout.NotifyChange(this.dimension.Id);
					}
				}
				else
				{
					this.Refresh();
				}
				editor.Dispose();
				// A warning icon marks a non-internal source that has no connection; in every
				// other case any icon is removed.
				this.btnSource.Image = (String.IsNullOrEmpty(source.SourceConnection) && source.Type != ExternalSource.SourceType.Internal) ?
					Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "warning.png") : null;
			}
		}

		/// <summary>
		/// Checks the dimension settings and updates the error list.
		/// </summary>
		public void Validate()
		{
			// Removing every entry for this dimension first means the list shows only the problems
			// found in this pass.
			errorList.Remove(dimension.Id);

			if (dimension.Sources.Count <= 0)
			{
				errorList.Add(dimension.Id, dimension.Id, 0, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval6"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval7"));
			}
			else
			{
				ExternalSource source = dimension.Sources[0];
				if (source.Type == ExternalSource.SourceType.Internal)
				{	//no validation required
					errorList.ApplyChanges();
					this.Refresh();
					return;
				}
				if (source.SourceError != null)
				{
					errorList.Add(dimension.Id, dimension.Id, 0, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval6"), source.SourceError);
				}
				if (String.IsNullOrEmpty(source.SourceConnection))
				{
					errorList.Add(dimension.Id, dimension.Id, 0, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval6"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval7"));
				}
				if (dimension.Fields.Count == 0)
				{
					errorList.Add(dimension.Id, dimension.Id, 0, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval6"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval8"));
				}
				// More than three fields adds an entry at level 1, not level 0.
				if (dimension.Fields.Count > 3)
				{
					errorList.Add(dimension.Id, dimension.Id, 1, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval6"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval9"));
				}
			}
			if (dimension.Identity == null || editIdentity.SelectedItem == null)
			{
				errorList.Add(dimension.Id, dimension.Id, 0, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval1"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval2"));
			}
			else if (dimension.Description == dimension.Identity && referenceViewer.ReferenceCout <= 1)
			{
				errorList.Add(dimension.Id, dimension.Id, 1, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval3"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval4"));
			}
			if (dimension.Description == null || editDescription.SelectedItem == null)
			{
				errorList.Add(dimension.Id, dimension.Id, 0, dimension.Name, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval3"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "dimval5"));
			}
			// Changes to the list are committed once, after all checks have run.
			errorList.ApplyChanges();
			this.Refresh();
		}

		#region ILocalizable Members

		public void Localize()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();

			lblName.Text = CyraVex.Resources.Text.GetLocal(assembly, "DimName");
			lblIdentity.Text = CyraVex.Resources.Text.GetLocal(assembly, "DimId");
			lblDescription.Text = CyraVex.Resources.Text.GetLocal(assembly, "DimDesc");
			lblSort.Text = CyraVex.Resources.Text.GetLocal(assembly, "dimLabel");
			lblSeparator.Text = CyraVex.Resources.Text.GetLocal(assembly, "DimRef");
			lblMeasure.Text = CyraVex.Resources.Text.GetLocal(assembly, "DimMeasure");
			lblField.Text = CyraVex.Resources.Text.GetLocal(assembly, "DimField");
			chxAddRowsFromData.Text = CyraVex.Resources.Text.GetLocal(assembly, "addDimRows");
		}
		#endregion
	}

	/// <summary>
	/// Combo entry for one field. ToString gives the column name, which the handlers save as
	/// Identity, Description or Sort.
	/// </summary>
	class ExternalDimensionItem : ExpandComboItem
	{
		ExternalField field;

		internal ExternalDimensionItem(ExternalField field)
		{
			this.field = field;
		}

		internal override int ImageIndex
		{
			// The field's type value picks the image index.
			get { return (int)field.Type; }
		}

		internal override string Description
		{
			get { return Text.GetLocal(Assembly.GetExecutingAssembly(),"fld7"); }
		}

		public override string ToString()
		{
			return field.ColumnName;
		}

		public override bool Equals(object obj)
		{
			return obj.Equals(this.field.ColumnName);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
