/*
 * One row of the link wizard, holding two ExpandComboBoxes that list the fields of the slave and
 * master measures. The constructor fills each combo from its measure's field tree, after a leading
 * empty entry. Committing a real field raises IsChanged, and committing the empty entry clears the
 * whole row. Each entry is a ComboLinkItem, which wraps an ExternalField, shows an optional path
 * prefix, and compares equal to the field's Id.
 */
using System.Windows.Forms;
using CyraVex.Document.Template.ExternalDataSpace;
using System;

namespace CyraVex.Designer.ExternalDataSpace {
	internal class ReferenceControl : Control {
		internal delegate void IsChangedDelegate(ReferenceControl ctrl);
		internal event IsChangedDelegate IsChanged;

		private ExpandComboBox slave, master;
		internal ExpandComboBox Master {
			get { return master; }
		}
		internal ExpandComboBox Slave {
			get { return slave; }
		}
		internal ReferenceControl(ExternalReference reference) {
			TabStop = false;
			slave = new ExpandComboBox();
			slave.EmptyIndex = 1;
			slave.SelectionChangeCommitted += combo_SelectionChangeCommitted;
			master = new ExpandComboBox();
			master.EmptyIndex = 1;
			master.SelectionChangeCommitted += combo_SelectionChangeCommitted;
			Controls.Add(slave);
			Controls.Add(master);
			LoadCombos(reference);
		}
		private void combo_SelectionChangeCommitted(object sender, EventArgs e) {
			ExpandComboBox ctrl = sender as ExpandComboBox;
			if (ctrl != null) {
				if (ctrl.SelectedItem != null) {
					if (IsChanged != null) {
						IsChanged(this);
					}
				} else {
					// Picking the empty entry on either side empties both sides and raises no
					// IsChanged.
					slave.SelectedItem = null;
					master.SelectedItem = null;
				}
			}
		}
		protected override void OnLayout(LayoutEventArgs levent) {
			// Splits the width into two halves with a 1-pixel gap. At width 594 each combo is 296
			// wide, slave at x 1 and master at x 298, matching the caption labels.
			int width = (int)(Width * 0.5) - 1;
			slave.SetBounds(1, 0, width, 10);
			master.SetBounds(width + 2, 0, width, 10);
		}
		private void LoadCombos(ExternalReference reference) {
			// The empty string sorts ahead of named entries once Sorted is switched on.
			slave.Items.Add(string.Empty);
			master.Items.Add(string.Empty);
			LoadCombo(slave, reference.SlaveMeasure.Fields, string.Empty);
			LoadCombo(master, reference.MasterMeasure.Fields, string.Empty);
			slave.Sorted = true;
			master.Sorted = true;
		}
		private void LoadCombo(ExpandComboBox combo, ExternalFieldCollection fields, string path) {
			if (fields != null) {
				foreach (ExternalField item in fields) {
					// A field flagged FIELD is left out of the list, but its children are still
					// loaded. If it is also flagged ARRAY, its children get the prefix "Name.",
					// while a visible parent adds no prefix.
					bool hiddenField = (item.Settings & (int)ExternalField.FieldSettings.FIELD) != 0;
					if (!hiddenField) {
						combo.Items.Add(new ComboLinkItem(item, path));
					}
					LoadCombo(combo, item.Fields, hiddenField && (item.Settings & (int)ExternalField.FieldSettings.ARRAY) != 0 ? path + item.Name + "." : path);
				}
			}
		}
		internal class ComboLinkItem : ExpandComboItem {
			private string path;
			private ExternalField item;
			internal ExternalField Item {
				get { return item; }
			}
			internal ComboLinkItem(ExternalField item, string path) {
				this.item = item;
				this.path = path;
			}
			internal override int ImageIndex {
				get {
					// The field Type picks the image, except that a ConvertToDimension of 0 gives
					// 3 and a positive one gives 4.
					int ret = (int)item.Type;
					if (item.ConvertToDimension >= 0) {
						ret = item.ConvertToDimension == 0 ? 3 : 4;
					}
					return ret;
				}
			}
			internal override string Description {
				get {
					return item.ColumnName;
				}
			}
			public override string ToString() {
				return path + item.ToString();
			}
			/// <summary>
			/// Compares the argument with the field Id, so an int id matches this entry.
			/// </summary>
			public override bool Equals(object obj) {
				return obj.Equals(item.Id);
			}
			public override int GetHashCode() {
				return base.GetHashCode();
			}
		}
	}
}
