/*
 * Wraps a DataSpaceFilterControl in a modal dialog with OK and Cancel buttons and a toggle for the
 * control's display mode. The caller sets the option properties and Selection, then calls one of
 * the ShowDialog overloads with a dimension or measure space; after the dialog closes, Selection
 * is read back from the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyraVex;
using CyraVex.DataEngine;
using CyraVex.Rendering;
using CyraVex.Resources;
using sys = global::System;
using dr = global::System.Drawing;

namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms {
	public partial class DataSpaceFilterDialog : Form, ILocalizable {
		public bool MultiSelect { get { return cSelection.MultiSelect; } set { cSelection.MultiSelect = value; } }
		public bool IndexSelect { get { return cSelection.IndexSelect; } set { cSelection.IndexSelect = value; } }
		public bool IdStrDisplay { get { return cSelection.IdStrDisplay; } set { cSelection.IdStrDisplay = value; } }
		/// <summary>
		/// The setter only stores the list; it reaches the control when ShowDialog runs. The getter
		/// reads the control, so it does not return a list set before showing.
		/// </summary>
		public List<DataSpaceValue.SelectionItem> Selection { get { return cSelection.Selection; } set { selection = value; } }
		List<DataSpaceValue.SelectionItem> selection;

		public DataSpaceFilterDialog() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			cbType.Image = Graphic.GetLocalIcon(System.Reflection.Assembly.GetExecutingAssembly(), "BlueBall.ico").ToBitmap();
			Localize();
		}
		public void Localize() {
			this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Form.DataSpaceFilterDialog");
			bOk.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Form.DataSpaceFilterDialog.Ok");
			bCancel.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Form.DataSpaceFilterDialog.Cancel");
		}
		/// <summary>
		/// Init runs before the stored selection is applied, so the selection is set on the control
		/// only after it has been given this space.
		/// </summary>
		public DialogResult ShowDialog(DimensionSpace dimensionSpace) {
			cSelection.Init(dimensionSpace);
			cSelection.Selection = selection;
			// Setting Checked raises CheckedChanged only when the value changes, which also swaps
			// the button icon.
			cbType.Checked = cSelection.IdStrDisplay;
			return base.ShowDialog();
		}
		public DialogResult ShowDialog(MeasureSpace measureSpace) {
			cSelection.Init(measureSpace);
			cSelection.Selection = selection;
			cbType.Checked = cSelection.IdStrDisplay;
			return base.ShowDialog();
		}
		
		#region Przesterowania i sterowania zdarzeniami
		/// <summary>
		/// Toggles IdStrDisplay on the control and shows the key icon while it is on.
		/// </summary>
		void cbType_CheckedChanged(object sender, EventArgs e) {
			cSelection.IdStrDisplay = cbType.Checked;
			cbType.Image = (cSelection.IdStrDisplay ? Graphic.GetLocalIcon(System.Reflection.Assembly.GetExecutingAssembly(), "BlueBallKey.ico").ToBitmap() : Graphic.GetLocalIcon(System.Reflection.Assembly.GetExecutingAssembly(), "BlueBall.ico").ToBitmap());
		}
		/// <summary>
		/// Setting DialogResult on a modal form closes it and returns that value from ShowDialog.
		/// </summary>
		void bOk_Click(object sender, EventArgs e) { DialogResult = DialogResult.OK; }
		void bCancel_Click(object sender, EventArgs e) { DialogResult = DialogResult.Cancel; }
		#endregion
	}
}
