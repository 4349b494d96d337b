/*
 * Lets the user choose which integer columns of a cube document form the vector, the method and a
 * class count of 1 to 8, then runs vector quantization on one target column. The Document setter
 * fills the available list, and the Column setter loads that column's stored settings and moves
 * matching entries to the selected list, so Document must be set before Column. Apply writes the
 * settings back and runs the computation synchronously with ProcessingHandler as progress
 * callback. The processStage field, shared by the click handler and the callback, lets a second
 * click during the run request a stop.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.DataEngine;
using CyraVex.Resources;

namespace CyraVex.Controls.Cube {
	//************************************************************************************
	/// <summary>Modification of the vector quantization parameters</summary>
	//************************************************************************************
	internal partial class VectorQuantization : UserControl, ILocalizable {
		/// <summary>
		/// Supplies the listed columns and runs the computation; cleared when Column is set to
		/// null.
		/// </summary>
		private CubeDocument currentDocument;
		/// <summary>
		/// Receives the settings on Apply, which dereferences it, so a non-null Column must be set
		/// first.
		/// </summary>
		private CubeColumn currentColumn;
		/// <summary>
		/// 0 means idle, 1 means a run is in progress, and any higher value means a stop was
		/// requested during the run.
		/// </summary>
		private int processStage;

		//********************************************************************************
		/// <summary>Generates the VectorQuantization parameter control</summary>
		//********************************************************************************
		internal VectorQuantization() {
			InitializeComponent();
			// Runs after InitializeComponent because it writes to the controls created there.
			Localize();
		}

		//********************************************************************************
		/// <summary>Localizes the display</summary>
		//********************************************************************************
		public void Localize() {
			lblAvailable.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "vecAvailable");
			lblSelected.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "vecSelected");
			grpType.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "vecMethod");
			radioMethod1.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "vecMethod1");
			radioMethod2.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "vecMethod2");
			lblClass.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "vecClass");
			btnCompute.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "vecApply");
		}

		//********************************************************************************
		/// <summary>Sets the CubeDocument which stores the data to be analyzed.</summary>
		//********************************************************************************
		internal CubeDocument Document {
			set {
				currentDocument = value;
				lstSelected.Items.Clear();
				lstAvailable.Items.Clear();
				// Sorting is off while items are added and switched on afterwards, which sorts the
				// finished list once.
				lstAvailable.Sorted = false;
				ListBox.ObjectCollection items = lstAvailable.Items;
				// Only columns whose data type is type_Int32 are offered.
				foreach( CubeColumn column in value.cubeColumn ) {
					ColumnBase.ColumnType columnType = column.Column.DataType;
					if( columnType == ColumnBase.ColumnType.type_Int32 | columnType == ColumnBase.ColumnType.type_Int32 ) {
						items.Add(column);
					}
				}
				lstAvailable.Sorted = true;
			}
		}

		//********************************************************************************
		/// <summary>Sets the CubeColumn which stores the VectorQuantization results to be attached</summary>
		//********************************************************************************
		internal CubeColumn Column {
			set {
				// A new target column starts with no run and no pending stop request.
				processStage = 0;
				CubeColumn column = currentColumn = value;
				if( column == null ) {
					currentDocument = null;
					while( lstAvailable.Items.Count > 0 ) {
						lstAvailable.Items.RemoveAt(0);
					}
					while( lstSelected.Items.Count > 0 ) {
						lstSelected.Items.RemoveAt(0);
					}
					return;
				}
				// ActiveData[0] holds the method: 0 checks the first button, any other value the
				// second.
				radioMethod1.Checked = (column.ActiveData[0] == 0);
				radioMethod2.Checked = (column.ActiveData[0] != 0);
				// ActiveData[1] holds the class count, shifted to a zero-based index; a stored 3
				// selects "3" at index 2.
				cmbClassCount.SelectedIndex = column.ActiveData[1] - 1;
				
				// Entries left from the previous column go back to the available list before this
				// column's choices are applied.
				while( lstSelected.Items.Count > 0 ) {
					object item = lstSelected.Items[0];
					lstAvailable.Items.Add(item);
					lstSelected.Items.Remove(item);
				}
				// Stored names are matched against available entries by column name; names with no
				// match are skipped.
				if( column.VectorColumn != null ) {
					for( int i = 0 ; i < column.VectorColumn.Length ; ++i ) {
						string str = column.VectorColumn[i];
						ListBox.ObjectCollection items = lstAvailable.Items;
						for( int j = 0 ; j < items.Count ; ++j ) {
							CubeColumn cc = items[j] as CubeColumn;
							if( cc != null && cc.Column.Name == str ) {
								lstAvailable.Items.Remove(cc);
								lstSelected.Items.Add(cc);
							}
						}
					}
				}
			}
		}

		//********************************************************************************
		/// <summary>Implements the execution of the analysis when the Apply button is pressed.</summary>
		//********************************************************************************
		private void btnCompute_Click(object sender, EventArgs e) {
			// Check if the engine is still busy with a previours processing run - in this case
			// it is considered as "Stop Processing"
			if( processStage > 0 ) {
				// Counts as a stop request; ProcessingHandler returns true once processStage
				// exceeds 1.
				++processStage;
				return;
			}
			// Stores the settings in the same encoding the Column setter reads.
			currentColumn.ActiveData[0] = radioMethod1.Checked? 0 : 1;
			currentColumn.ActiveData[1] = cmbClassCount.SelectedIndex + 1;
			if( lstSelected.Items.Count > 0 ) {
				string[] columns = currentColumn.VectorColumn;
				// Reuses the stored array when its length matches, otherwise allocates one; names
				// are written in list order.
				if( columns == null || columns.Length != lstSelected.Items.Count ) {
					columns = currentColumn.VectorColumn = new string[lstSelected.Items.Count];
				}
				for( int j = 0 ; j < columns.Length ; ++j ){
					CubeColumn cc = lstSelected.Items[j] as CubeColumn;
					if( cc != null ) {
						columns[j] = cc.Column.Name;
					}
				}
			} else {
				// An empty selection is stored as null.
				currentColumn.VectorColumn = null;
			}
			currentDocument.InitVectorQuantization(currentColumn);
			// Set before the computation starts, so clicks handled during it count as stop
			// requests.
			processStage = 1;
			// The callback is attached only for this run and detached once the blocking compute
			// call returns.
			currentDocument.ProcessingProgress = ProcessingHandler;
			currentDocument.ComputeVectorQuantization(currentColumn);
			currentDocument.ProcessingProgress = null;
			// Listeners learn which column changed only after the computation has finished.
			if( OnApply != null ) {
				OnApply(currentColumn.ColumnIndex);
			}
		}

		//********************************************************************************
		/// <summary>Event handler which informs about the processing progression inside the engine</summary>
		/// <param name="type">Type of call, 0 = Progression report, 1 = End report</param>
		/// <param name="iteration">Actual loop number</param>
		/// <param name="result">Current result</param>
		/// <param name="bestResult">Best result up to this point</param>
		/// <returns>true if a "Stop processing" request was registered</returns>
		//********************************************************************************
		private bool ProcessingHandler(int type, int iteration, double result, double bestResult) {
			// Type of call, 0 = Progression report, 1 = End report
			if( type == 0 ) {
				// Iteration 3 prints as "03", and e6 gives six decimals in exponent form, such as
				// 1.234560e+002.
				lblResult.Text = String.Format("Iter={0:00}, Value={1:e6} , Best={2:e6}", iteration, result, bestResult);
				// Repaints the label and handles pending clicks during the synchronous run, which
				// is how a stop click reaches btnCompute_Click.
				Application.DoEvents();
			} else {
				// The end report resets the stage so the next click starts a new run.
				processStage = 0;
				lblResult.Text = String.Empty;
			}
			// Return true if "Stop processing" request was registered
			return processStage > 1;
		}

		internal event ColumnProps.ApplyPropsDelegate OnApply;

		/// <summary>
		/// Also wired to the "&lt;" button; does nothing when no item is selected.
		/// </summary>
		private void lstSelected_DoubleClick(object sender, EventArgs e) {
			object item = lstSelected.SelectedItem;
			if( item != null ) {
				lstAvailable.Items.Add(item);
				lstSelected.Items.Remove(item);
			}
		}

		/// <summary>
		/// Also wired to the "&gt;" button; does nothing when no item is selected.
		/// </summary>
		private void lstAvailable_DoubleClick(object sender, EventArgs e) {
			object item = lstAvailable.SelectedItem;
			if( item != null ) {
				lstSelected.Items.Add(item);
				lstAvailable.Items.Remove(item);
			}
		}
	}
}
