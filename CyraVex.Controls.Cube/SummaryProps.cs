/*
 * Builds a group box of aggregate-function check boxes, one for each non-empty entry of
 * Cube.aggregateFunctions plus a fixed box in slot 30, and maps their checked states to an int bit
 * mask. Any box click sends the current mask to OnApply. Localize needs the boxes to exist
 * already, so the constructor creates them first.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Controls.Cube {
	
	internal class SummaryProps : Control, ILocalizable {
	
		private GroupBox summaryPlaceholder;
		private CheckBox[] summaryBoxes = new CheckBox[32];
		internal ColumnProps.ApplyPropsDelegate OnApply;

		internal SummaryProps() {
			CreateSummaryBoxes();
			Localize();
		}

		public void Localize() {
			summaryPlaceholder.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Summary");
			for(int i = 0; i < Cube.aggregateFunctions.Length; i++) 
				if(Cube.aggregateFunctions[i].Length > 0) {
					summaryBoxes[i].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Agr" + i);
				}
			summaryBoxes[30].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Aggr30Info");
		}
		
		private void checkBox_Click(object sender, EventArgs e) {
			// With no handler assigned, clicks only toggle the box.
			if(OnApply != null) OnApply(Summary);
		}
		
		private void CreateSummaryBoxes() {
			summaryPlaceholder = new GroupBox();
			summaryPlaceholder.Parent = this;
			summaryPlaceholder.SetBounds(10, 15, 640, 260);
			for(int i = Cube.aggregateFunctions.Length - 2; i >= 0; i--)
				if(Cube.aggregateFunctions[i].Length > 0) {
					summaryBoxes[i] = new CheckBox{AutoSize = true, Parent = summaryPlaceholder};
					// Boxes fill columns of 16, so i=17 lands at x=22+310=332, y=22+25=47.
					summaryBoxes[i].SetBounds(22 + i / 16 * 310, 22 + i % 16 * 25, 276, 18);
					summaryBoxes[i].Click += new EventHandler(checkBox_Click);
				}
			summaryBoxes[30] = new CheckBox{AutoSize = true, Parent = summaryPlaceholder};
			summaryBoxes[30].SetBounds(22, 230, 276, 18);
			summaryBoxes[30].Click += new EventHandler(checkBox_Click);
		}

		internal int Summary {
			get {
				int result = 0;
				int i = 0;
				int r = 1;
				// Bit i stands for box i, so checking boxes 0 and 2 gives 1|4=5.
				while(i < Cube.aggregateFunctions.Length) {
					// Slots left null for empty function names contribute no bit.
					if(summaryBoxes[i] != null && summaryBoxes[i].Checked)
						result |= r;
					i++;
					r <<= 1;
				}
				return result;
			}
			set {
				int i = 0;
				int r = 1;
				while(i < Cube.aggregateFunctions.Length) {
					if (summaryBoxes[i] != null)
						summaryBoxes[i].Checked = (value & r) > 0;
					i++;
					r <<= 1;
				}
			}
		}

	}

}
