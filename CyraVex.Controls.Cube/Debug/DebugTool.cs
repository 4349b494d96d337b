/*
 * Runs a step debugger for a data space's formulas inside a form. A tree lists the columns in
 * calculation order, and a read-only editor shows the selected column's expression with its break
 * points cut out and their offsets kept. ShowDebug first runs one counting pass through
 * DebugPathHandler. It then routes the evaluator's debug events to DebugEventHandler, which runs
 * during the worker thread's CalculateAll and suspends that thread when the stop rule set by
 * DebugToIteration, DebugToCursor or DebugCondition matches. Before suspending, DebugHandler is
 * invoked on the form's thread to move the yellow marker, the tree selection, the status strip and
 * the value grid. Positions travel as line codes (column index × LINE_INFO + break point number),
 * and closing the form runs the calculation to its end and restores the evaluator and trace
 * setting saved by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Threading;
using System.Data;

using DalnoVo.Controls;
using DalnoVo.Controls.Grid;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

using CyraVex.DataEngine;
using CyraVex.Controls.ExpressionEditor;
using CyraVex.Controls.Grid;
using CyraVex.Rendering.FontMetric;

namespace CyraVex.Controls.Cube.Debug {
	using DataSpace = CyraVex.DataEngine.DataSpace;
	partial class DebugTool : Form {
		#region Nested Classes - DebugLineControl, ColunmTreeItem, RibbonControl, DataTableSpanModel

		/// <summary>
		/// Grid of (space text, column text, value) rows for the row being debugged, expanded
		/// through measure references; the first column merges runs of equal space text.
		/// </summary>
		class DataViewerControl : DalnoVo.Controls.Grid.Grid {
			internal DataTableSpanModel dataModel;
			/// <summary>
			/// Measures already written during one ShowValues call; it stops LoadData from looping
			/// on cyclic or shared references and is emptied at the end of that call.
			/// </summary>
			HashSet<MeasureSpace> usedSpaces = new HashSet<MeasureSpace>();

			internal DataViewerControl() {
				Assembly assembly = Assembly.GetExecutingAssembly();
				// The three string columns are space text, column text and value, in the same
				// order as the Rows.Add in LoadData and the index 2 written in update mode.
				this.dataModel = new DataTableSpanModel(new DataTable());
				DataTable dt = this.dataModel.DataTable;
				dt.Columns.Add(Resources.Text.GetLocal(assembly, "errLst4"), typeof(string));
				dt.Columns.Add(Resources.Text.GetLocal(assembly, "errLst2"), typeof(string));
				dt.Columns.Add(Resources.Text.GetLocal(assembly, "icd.ComboValue"), typeof(string));
				this.TabStop = false;

				this.DrawForceRefresh = false;
				this.SelectionMode = DalnoVo.Controls.Grid.Grid.SelectMode.CanSelectCell;
				this.DataModel = this.dataModel;
				this.Columns[0].Width = 128;
				// RowSpan on the first column makes the grid ask DataTableSpanModel.GetRowSpanAt
				// how many rows to merge.
				this.Columns[0].RowSpan = true;
				this.Columns[1].Width = 128;
				this.Columns[2].Width = 128;
				for (int i = 0; i < this.Columns.Count; i++) {
					this.Columns[i].Editable = false;
				}
			}

			/// <summary>
			/// Writes one table row per non-reference column of measure at the given row and
			/// recurses into referenced measures at the row index held in the reference column. It
			/// returns the next sequence number, so rows keep a fixed order. Example: columns A
			/// (double), R (reference to M2 whose only column is C) and B (string) give rows A, C,
			/// B, and sequence goes from 0 to 3.
			/// </summary>
			int LoadData(MeasureSpace measure, int row, DataTable table, int sequence, bool modifRows) {
				// A measure seen before in this pass adds nothing and returns the sequence
				// unchanged.
				if (this.usedSpaces.Contains(measure)) {
					return sequence;
				}
				this.usedSpaces.Add(measure);
				for (int i = 0; i < measure.LoadedColumns; i++) {
					ColumnBase column = measure.Columns[i];
					// Reference columns are told apart by a flag bit in Type, not by equality.
					if ((column.Type & ColumnBase.ColumnType.reference_Measure) > 0) {
						sequence = this.LoadData(column.ReferenceSpace as MeasureSpace, column.integerData[row], table, sequence, modifRows);
					}
					else {
						String val = String.Empty;
						if (column.doubleData != null) {
							double d = column.doubleData[row].Value;
							// -1E307 marks an empty double cell (ClearCalculations writes it), so
							// such cells show an empty string.
							if (d != -1E307) {
								if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate) {
									// The stored value is shifted by 2 before conversion, and
									// DebugCondition subtracts the same 2. A whole number prints
									// the date only, and a fraction also prints the time: 45000
									// gives a date, 45000.5 a date with hours, minutes and
									// seconds.
									DateTime dtm = DateTime.FromOADate(d + 2);
									val = dtm.ToString((int)d == d ? "yyyy-MM-dd" : "yyyy-MM-dd HH-mm-ss");
								}
								else {
									val = d.ToString();
								}
							}
						}
						else {
							if (column.decimalData != null) {
								val = column.decimalData[row].ToString();
							}
							else {
								if (column.stringData != null) {
									val = column.stringData[row];
								}
								else {
									// Integer data on a non-reference column is read as a key into
									// the DimensionSpace that ReferenceSpace returns, and its
									// caption is shown.
									if (column.integerData != null) {
										val = (column.ReferenceSpace as DimensionSpace).Caption[column.integerData[row]];
									}
								}
							}
						}

						// In update mode the table already holds the same rows in the same order,
						// so only the value cell at this sequence is overwritten.
						if (modifRows) {
							table.Rows[sequence][2] = val;
						}
						else {
							table.Rows.Add(measure.Text, column.Text, val);
						}

						sequence++;
					}
				}
				return sequence;
			}

			/// <summary>
			/// Uses "debugSpace|currentSpace" as a key in TableName. When the key is unchanged, the
			/// rows keep their layout and only values are rewritten, followed by a cheap
			/// Invalidate. Otherwise the rows are cleared, rebuilt and the model is reassigned
			/// before Refresh.
			/// </summary>
			internal void ShowValues(CyraVex.DataEngine.MeasureSpace debugSpace, CyraVex.DataEngine.ColumnBase debugColumn, int debugRow) {
				DataTable table = this.dataModel.DataTable;
				MeasureSpace currentSpace = debugColumn.Space as MeasureSpace;
				String tableName = debugSpace.Name + "|" + currentSpace.Name;
				bool modifRows = table.TableName == tableName;
				if (!modifRows) {
					table.TableName = tableName;
					table.Rows.Clear();
				}

				// Index maps the iteration number debugRow to the physical row of the debug space.
				if (debugSpace.Index != null) {
					int sequence = this.LoadData(debugSpace, debugSpace.Index[debugRow], table, 0, modifRows);
					// If the debugged column's own space was not reached through references, its
					// values at row 0 are appended after the others.
					if (!this.usedSpaces.Contains(currentSpace)) {
						this.LoadData(currentSpace, 0, table, sequence, modifRows);
					}
				}

				if (!modifRows) {
					this.dataModel.DataTable = table;
					Refresh();
				}
				else {
					this.Invalidate();
				}
				// Emptied so the next call walks references from scratch.
				this.usedSpaces.Clear();
			}

			/// <summary>
			/// Clearing TableName forces the next ShowValues into rebuild mode; the table is then
			/// reassigned to the model as in the rebuild path of ShowValues.
			/// </summary>
			internal void Reset() {
				this.dataModel.DataTable.TableName = String.Empty;
				this.dataModel.DataTable.Rows.Clear();
				this.dataModel.DataTable = this.dataModel.DataTable;
				Refresh();
			}

		}

		/// <summary>
		/// Data model that adds row spans to the table model, reading rows from the DataRow array
		/// when it is set and from the whole table otherwise.
		/// </summary>
		internal class DataTableSpanModel : CyraVex.Controls.Grid.DataTableDataModel, DalnoVo.Controls.Grid.IDataSpanModel {
			internal DataTableSpanModel(DataTable dt) : base(dt) { }
			#region IDataSpanModel Members
			/// <summary>
			/// Only column 0 spans. It counts consecutive rows from r whose first cell equals row
			/// r's first cell. With first cells S1, S1, S1, S2: r = 0 gives 3, r = 3 gives 1. An r
			/// at or past the end returns 1 without reading lastName.
			/// </summary>
			public int GetRowSpanAt(int r, int c) {
				if (c != 0) {
					return 1;
				}
				int pos = r;
				if (this.DataRow != null) {
					DataRow[] table = this.DataRow;
					string lastName = r < table.Length ? table[r][0] as string : null;
					while (++pos < table.Length && lastName.Equals(table[pos][0])) ;
				}
				else {
					DataRowCollection table = this.DataTable.Rows;
					string lastName = r < table.Count ? table[r][0] as string : null;
					while (++pos < table.Count && lastName.Equals(table[pos][0])) ;
				}
				return pos - r;
			}

			/// <summary>
			/// Same choice between the DataRow array and the table rows as GetRowSpanAt.
			/// </summary>
			internal object GetValue(int r, int c) {
				if (this.DataRow != null) {
					return this.DataRow[r][c];
				}
				return this.DataTable.Rows[r][c];
			}
			#endregion
		}

		/// <summary>
		/// Hand-painted status strip showing iteration, total rows, space and column. Its mode
		/// combo has no width and only drops down when the drawn button at the left edge is
		/// clicked.
		/// </summary>
		class DebugLineControl : Control {
			/// <summary>
			/// Last value shown, so SetIteration can skip repeated updates; -1 matches the stopped
			/// state.
			/// </summary>
			internal int Line = -1;
			internal int TotalLine;
			internal string SpaceName;
			internal string ColumnName;

			string txtRow;
			string txtTotal;
			string txtSpace;
			string txtColumn;
			string txtStop;

			Label lblIteration;

			internal ComboBox cmbMode;

			internal DebugLineControl() {
				TabStop = false;
				Font = new Font("Segoe UI", 8);
				SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
				Assembly assembly = Assembly.GetExecutingAssembly();
				this.txtRow = Resources.Text.GetLocal(assembly, "debugRow");
				this.txtTotal = Resources.Text.GetLocal(assembly, "debugTotal");
				this.txtSpace = Resources.Text.GetLocal(assembly, "debugSpace");
				this.txtColumn = Resources.Text.GetLocal(assembly, "debugColumn");
				this.txtStop = Resources.Text.GetLocal(assembly, "debugStop");
				this.lblIteration = new Label();
				this.lblIteration.AutoSize = true;
				this.lblIteration.SetBounds(20, 4, 100, 12);
				this.cmbMode = new ComboBox();
				// A zero-width combo leaves only its drop-down list visible; OnMouseUp opens it.
				this.cmbMode.Width = 0;
				this.cmbMode.DropDownWidth = 200;
				Controls.Add(this.lblIteration);
				Controls.Add(this.cmbMode);
			}

			/// <summary>
			/// A negative iteration shows the stop text; otherwise the row is shown 1-based, so 4
			/// displays txtRow followed by 5. Update repaints the label at once, while the worker
			/// may stay suspended.
			/// </summary>
			internal void SetIteration(int iteration) {
				if (this.Line == iteration) {
					return;
				}
				this.Line = iteration;
				this.lblIteration.Text = iteration < 0 ? this.txtStop : this.txtRow + (iteration + 1).ToString();
				this.lblIteration.Update();
			}

			/// <summary>
			/// Separator lines at 130, 260 and 598/601 sit just left of the texts drawn at 132, 262
			/// and 603. The texts appear only while ColumnName is set, and FinishProcess clears it.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e) {
				Graphics g = e.Graphics;
				g.FillRectangle(SystemBrushes.Control, 0, 0, Width, Height);
				g.DrawLine(Pens.Gray, 598, 0, 598, Height - 1);
				g.DrawLine(Pens.Gray, 601, 0, 601, Height - 1);
				g.DrawLine(Pens.Gray, 0, 0, Width, 0);
				g.DrawLine(Pens.Gray, 0, Height - 1, Width, Height - 1);
				// Uses a themed drop-down button when visual styles are available; otherwise a
				// triangle and a divider are drawn in the same 18-pixel area.
				if (ComboBoxRenderer.IsSupported) {
					ComboBoxRenderer.DrawDropDownButton(g, new Rectangle(-1, 0, 19, Height), System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
				}
				else {
					g.FillPolygon(Brushes.Black, new Point[] { new Point(3, 10), new Point(8, 16), new Point(14, 10) });
					g.DrawLine(Pens.Gray, 17, 0, 17, Height - 1);
				}

				if (this.ColumnName != null) {
					g.DrawString(this.txtTotal + this.TotalLine.ToString(), this.Font, Brushes.Black, 132, 4);
					g.DrawString(this.txtSpace + this.SpaceName, this.Font, Brushes.Black, 262, 4);
					g.DrawString(this.txtColumn + this.ColumnName, this.Font, Brushes.Black, 603, 4);
					g.DrawLine(Pens.Gray, 130, 0, 130, Height - 1);
					g.DrawLine(Pens.Gray, 260, 0, 260, Height - 1);
				}
			}

			protected override void OnMouseUp(MouseEventArgs e) {
				// Only a click in the top-left 20×20 area, where the button is painted, opens the
				// mode list.
				if (e.X < 20 && e.Y < 20) {
					this.cmbMode.DroppedDown = true;
				}
			}
		}

		/// <summary>
		/// Tree node for one column; Position is its zero-based place in the calculation order and
		/// is drawn as Position + 1.
		/// </summary>
		class ColumnTreeItem : TreeItem {
			internal ColumnBase Column;
			internal int Position;

			internal ColumnTreeItem(ColumnBase column, int position) {
				this.Position = position;
				this.Column = column;
			}
		}

		/// <summary>
		/// Toolbar of search box, step buttons, go-to-row box and condition editor. Every handler
		/// casts Parent to DebugTool and does nothing when the cast fails.
		/// </summary>
		class RibbonControl : Control {
			Label lblSearch;
			TextBox textIteration;
			TextBox txtCondition;
			TextBox txtFilter;
			Button btnGotoColumn;
			Button btnNextLine;
			Button btnGotoLine;
			Button btnCondition;
			ComboBox cmbColumns;
			ComboBox cmbCondition;
			Button btnContinue;
			Button btnClear;
			#region RibbonControl
			/// <summary>
			/// Width reserved for the search box, which follows the tree splitter through
			/// SearchPosition; the buttons are laid out to its right.
			/// </summary>
			int searchSize = 200;

			internal RibbonControl(DataSpace dataSpace) {
				SuspendLayout();
				this.TabStop = false;
				Assembly assembly = Assembly.GetExecutingAssembly();
				this.lblSearch = new Label();
				this.lblSearch.BackColor = SystemColors.Window;
				this.lblSearch.BorderStyle = BorderStyle.FixedSingle;
				this.lblSearch.ImageAlign = ContentAlignment.MiddleRight;
				this.lblSearch.Image = Resources.Graphic.GetLocalImage(assembly, "lupa.png");
				this.lblSearch.Click += new EventHandler(this.lblSearch_Click);
				this.txtFilter = new TextBox();
				this.txtFilter.BorderStyle = BorderStyle.None;
				this.txtFilter.Font = new Font("Tahoma", 10, FontStyle.Bold);
				this.txtFilter.TextChanged += new EventHandler(txtFilter_TextChanged);
				this.txtFilter.KeyDown += new KeyEventHandler(txtFilter_KeyDown);
				this.btnGotoColumn = new Button();
				this.btnGotoColumn.Text = Resources.Text.GetLocal(assembly, "debugA");
				this.btnGotoColumn.TabStop = false;
				this.btnGotoColumn.TextAlign = ContentAlignment.MiddleCenter;
				this.btnGotoColumn.Click += new EventHandler(btnGotoColumn_Click);
				this.btnNextLine = new Button();
				this.btnNextLine.Text = Resources.Text.GetLocal(assembly, "debugB");
				this.btnNextLine.TabStop = false;
				this.btnNextLine.TextAlign = ContentAlignment.MiddleCenter;
				this.btnNextLine.Click += new EventHandler(btnNextLine_Click);
				this.btnGotoLine = new Button();
				this.btnGotoLine.Text = Resources.Text.GetLocal(assembly, "debugC");
				this.btnGotoLine.TabStop = false;
				this.btnGotoLine.TextAlign = ContentAlignment.MiddleLeft;
				this.btnGotoLine.Click += new EventHandler(btnGotoLine_Click);
				this.btnCondition = new Button();
				this.btnCondition.Text = Resources.Text.GetLocal(assembly, "debugD");
				this.btnCondition.TabStop = false;
				this.btnCondition.TextAlign = ContentAlignment.MiddleLeft;
				this.btnCondition.Click += new EventHandler(btnCondition_Click);
				this.btnContinue = new Button();
				this.btnContinue.Text = Resources.Text.GetLocal(assembly, "debugContinue");
				this.btnContinue.TabStop = false;
				this.btnContinue.Click += new EventHandler(btnContinue_Click);
				this.btnClear = new Button();
				this.btnClear.Text = Resources.Text.GetLocal(assembly, "debugClear");
				this.btnClear.TabStop = false;
				this.btnClear.Click += new EventHandler(btnClear_Click);
				this.textIteration = new TextBox();
				this.textIteration.BorderStyle = BorderStyle.FixedSingle;
				this.textIteration.TextAlign = HorizontalAlignment.Right;
				this.textIteration.Text = "1";
				this.cmbColumns = new ComboBox();
				this.cmbColumns.DropDownStyle = ComboBoxStyle.DropDownList;
				this.cmbColumns.DropDownWidth = 295;
				// The empty first entry carries -1; DebugCondition returns early for any value of
				// 0 or less, so choosing it sets no condition.
				this.cmbColumns.Items.Add(new ColumnComboItem(String.Empty, -1));
				int i;
				for (i = 0; i < dataSpace.LoadedColumns; i++) {
					// Each item carries its own column index, so sorting the list by text keeps
					// the mapping to dataSpace.Columns.
					this.cmbColumns.Items.Add(new ColumnComboItem(dataSpace.Columns[i].Text + " (" + dataSpace.Columns[i].Space.Text + ")", i));
				}
				// The empty text sorts before every other name, so index 0 still selects the empty
				// entry after sorting.
				this.cmbColumns.Sorted = true;
				this.cmbColumns.SelectedIndex = 0;
				this.cmbCondition = new ComboBox();
				this.cmbCondition.DropDownStyle = ComboBoxStyle.DropDownList;
				// Item order gives the comparison codes used by CheckCondition: 0 '=', 1 '<', 2
				// '>', 3 '≤', 4 '≥', 5 '<>'. With nothing selected, SelectedIndex is -1 and
				// CheckCondition falls to its equality case.
				this.cmbCondition.Items.AddRange(new object[] { "=", "<", ">", "\u2264", "\u2265", "<>" });
				this.txtCondition = new TextBox();
				this.txtCondition.BorderStyle = BorderStyle.FixedSingle;
				this.txtCondition.TextAlign = HorizontalAlignment.Right;

				this.Controls.AddRange(new Control[] { this.textIteration, this.cmbColumns, this.cmbCondition, this.txtCondition, this.btnGotoColumn, this.btnNextLine, this.btnGotoLine, this.btnCondition, this.btnContinue, this.btnClear, this.txtFilter, this.lblSearch });
				this.cmbColumns.Font = this.cmbCondition.Font = new Font("Segoe UI", 8.5F);
			}

			/// <summary>
			/// Moves the tree to the next column whose text contains the filter.
			/// </summary>
			void lblSearch_Click(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool != null) {
					tool.GoToSearch(this.txtFilter.Text);
				}
			}

			void txtFilter_KeyDown(object sender, KeyEventArgs e) {
				// Enter and F3 both repeat the search from the current node.
				if (e.KeyCode == Keys.Return || e.KeyCode == Keys.F3) {
					this.lblSearch_Click(null, null);
				}
			}

			/// <summary>
			/// Each edit only changes the yellow highlight drawn in the tree; the selection does
			/// not move.
			/// </summary>
			void txtFilter_TextChanged(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool != null) {
					tool.SearchText(this.txtFilter.Text);
				}
			}

			/// <summary>
			/// Stores the new width and lays out and repaints at once.
			/// </summary>
			internal void SearchPosition(int value) {
				this.searchSize = value;
				this.OnLayout(null);
				this.Refresh();
			}

			/// <summary>
			/// Can be raised before the constructor has created the children; the lblSearch check
			/// skips that case.
			/// </summary>
			protected override void OnLayout(LayoutEventArgs levent) {
				const int h = 32;
				if (this.lblSearch == null) {
					return;
				}
				// Example with searchSize 200: the search label spans x 10–192 and the buttons
				// start at 205, with step buttons at 205 and 305, the row and condition buttons at
				// 405–805, Continue at 807 and Clear at 897.
				this.lblSearch.SetBounds(10, 18, this.searchSize - 18, h);
				this.txtFilter.SetBounds(16, 25, this.searchSize - 50, 23);
				// searchSize is raised by 5 here and lowered again at the end, so the stored width
				// stays unchanged.
				this.searchSize += 5;
				this.btnGotoColumn.SetBounds(this.searchSize + 0, 0, 100, h * 2);
				this.btnNextLine.SetBounds(this.searchSize + 100, 0, 100, h * 2);
				this.btnGotoLine.SetBounds(this.searchSize + 200, 0, 400, h);
				this.btnCondition.SetBounds(this.searchSize + 200, h, 400, h);
				this.btnContinue.SetBounds(this.searchSize + 602, 0, 90, h * 2);
				this.btnClear.SetBounds(this.searchSize + 692, 0, 90, h * 2);
				// Vertical offset that centres a text box in a 32-pixel half of the 64-pixel
				// ribbon.
				int t = (h - this.textIteration.Height) / 2;
				this.textIteration.SetBounds(this.searchSize + 500, t, 95, 0);
				this.txtCondition.SetBounds(this.searchSize + 500, h + t, 95, 0);
				this.cmbColumns.SetBounds(this.searchSize + 300, h + t, 150, 0);
				this.cmbCondition.SetBounds(this.searchSize + 455, h + t, 40, 0);

				this.searchSize -= 5;
			}

			void btnContinue_Click(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool != null) {
					tool.DebugContinue();
				}
			}

			void btnClear_Click(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool != null) {
					tool.ClearCalculations();
				}
			}

			/// <summary>
			/// Combo entry whose ToString gives the displayed text and whose Value gives the
			/// data-space column index.
			/// </summary>
			class ColumnComboItem {
				string name;
				int index;

				internal ColumnComboItem(string name, int index) {
					this.name = name;
					this.index = index;
				}

				public override string ToString() {
					return this.name;
				}

				internal int Value {
					get { return this.index; }
				}
			}

			/// <summary>
			/// Internal because the editor's context menu calls it too; it passes the column index,
			/// comparison code and raw text to DebugCondition.
			/// </summary>
			internal void btnCondition_Click(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool != null) {
					tool.DebugCondition((this.cmbColumns.SelectedItem as ColumnComboItem).Value, this.cmbCondition.SelectedIndex, txtCondition.Text);
				}
			}

			void btnGotoLine_Click(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool == null) {
					return;
				}
				int line;
				// Text that does not parse is reset to "1" and treated as 0. Example: "abc" sends
				// -1 (stop at the next event), and "5" sends row index 4.
				if (!Int32.TryParse(this.textIteration.Text, out line)) {
					line = 0;
					this.textIteration.Text = "1";
				}
				tool.DebugToIteration(line - 1);
				tool.SelectNextControl(this, false, true, false, false);
			}

			void btnNextLine_Click(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool != null) {
					tool.DebugToCursor();
				}
				tool.SelectNextControl(this, false, true, false, false);
			}

			/// <summary>
			/// -1 switches the row filter off, so the worker stops at the next debug event that
			/// passes the other checks.
			/// </summary>
			void btnGotoColumn_Click(object sender, EventArgs e) {
				DebugTool tool = this.Parent as DebugTool;
				if (tool != null) {
					tool.DebugToIteration(-1);
				}
				tool.SelectNextControl(this, false, true, false, false);
			}
			#endregion
		}

		#endregion
		/// <summary>
		/// The debugged data space; its Eval, Code and DebugTrace are changed while the form is
		/// open.
		/// </summary>
		DataSpace dataSpace;
		/// <summary>
		/// Evaluator and trace flag captured by the constructor and restored by OnClosing.
		/// </summary>
		MathEval oldEval;
		/// <summary>
		/// Local variable values reported by debug events, keyed by name; tooltips read them before
		/// falling back to evaluator fields.
		/// </summary>
		Dictionary<String, Object> debugVariable = new Dictionary<String, Object>();
		/// <summary>
		/// Hit count per line code from the counting pass in ShowDebug; AddCodeMarkers only tests
		/// which keys exist.
		/// </summary>
		Dictionary<int, int> pathCounter = new Dictionary<int, int>();
		bool oldEvalDebugSettings;
		/// <summary>
		/// Measure that owns the columns created for //debugEDS sections, and the debug space used
		/// for events that report no measure.
		/// </summary>
		MeasureSpace fakeSpace = new MeasureSpace(1) { Name = "S0", Text = "Code" };
		Font boldFont;
		Font numberFont;
		/// <summary>
		/// Measures text width for the search highlight in the tree, using the bold font's family
		/// and style.
		/// </summary>
		FontMetric metricFont;
		StringFormat typographicString;
		TreeControl treeCalcOrder;
		RibbonControl ribbonControl;
		DalnoVo.Controls.Splitter spliter;
		TextEditorControl codeViewer;
		DebugLineControl debugLineInfo;
		DalnoVo.Controls.Splitter spliterData;
		DataViewerControl dataPreview;
		String searchText;
		/// <summary>
		/// Tree node being debugged with the text range of its highlighted segment; DebugHandler
		/// sets them and the tree paints this node orange with a debug mark.
		/// </summary>
		ColumnTreeItem debugedItem;
		int debugedStartPosition;
		int debugedStopPosition;
		ContextMenuStrip contextMenu;
		/// <summary>
		/// The single yellow marker that shows the current segment; it is moved rather than
		/// recreated.
		/// </summary>
		TextMarker marker;
		String txtGoToElement;

		#region Member - Debug, Internal Vars, ThreadDebug
		/// <summary>
		/// Worker running CalculateAll. It is null when idle, and the worker clears it when it
		/// ends, which is what OnClosing and DebugContinue wait for.
		/// </summary>
		Thread thread;
		ColumnBase debugColumn;
		MeasureSpace debugSpace;
		/// <summary>
		/// Line code of the last debug event; debugLine / LINE_INFO is its column index.
		/// </summary>
		int debugLine = 0;
		/// <summary>
		/// Row of the last event; negative values come from events outside a row loop.
		/// </summary>
		int debugRow = -1;
		/// <summary>
		/// Stop rules; -1 switches a rule off. InternalDebugLine is a full line code, and
		/// InternalDebugIteration is a zero-based row.
		/// </summary>
		int InternalDebugLine = -1;
		int InternalDebugIteration = -1;
		/// <summary>
		/// Condition state: -1 off, 0 armed but the reference column not yet found, Int32.MaxValue
		/// once CheckCondition has looked it up.
		/// </summary>
		int InternalDebugCondition = 0;
		ColumnBase conditionColumn;
		ColumnBase conditionReference;
		int conditionComparison;
		double conditionDblValue;
		string conditionStrValue;
		/// <summary>
		/// Offsets in the shown text where each break point call stood; index k belongs to the line
		/// code whose low part is k + 1.
		/// </summary>
		int[] debugBreakPoints = new int[1024];
		int debugBreakPointsCount;
		/// <summary>
		/// Message of the last calculation error, shown and cleared by DebugHandler.
		/// </summary>
		string debugCalculationError;
		/// <summary>
		/// Set by DebugHandler on the form's thread when it approves a stop; RestartThread waits
		/// until the worker is really suspended before resuming it.
		/// </summary>
		volatile bool suspendPending;

		/// <summary>
		/// DebugRefreshEvent wraps DebugHandler and returns whether to suspend; FinishEvent wraps
		/// FinishProcess. Both target this form, which is used as ISynchronizeInvoke.
		/// </summary>
		DebugRefreshDelegate DebugRefreshEvent;
		DebugRefreshDelegate FinishEvent;
		delegate bool DebugRefreshDelegate();

		/// <summary>
		/// A line code packs column × 2048 plus a low part below 2048. Example: column 3, low part
		/// 5 gives 6149, and 6149 / 2048 = 3, 6149 % 2048 = 5.
		/// </summary>
		const int LINE_INFO = 0x0800;
		/// <summary>
		/// Line code whose column part is 32767; RestartThread gets it to run without stopping, and
		/// errorHandler ignores errors while DebugLine holds it.
		/// </summary>
		const int NO_DEBUG_LINE_INFO = 0x7FFF * LINE_INFO;
		/// <summary>
		/// Keeps the column part of a line code and clears its low 11 bits; DebugEventHandler uses
		/// it to move DebugLine to a column's start.
		/// </summary>
		const int MASK_DEBUG = 0x7FFFF800;
		#endregion
		#region Shared Vars and Constructor
		/// <summary>
		/// Selected index of the marker mode combo, shared by all instances: 0 adds no coverage
		/// markers, 1 marks reached break points in green, 2 marks unreached ones in red.
		/// </summary>
		static int codeMarker;
		/// <summary>
		/// Icons indexed by ExternalType &amp; 0xF; slots with no image stay null and are not
		/// drawn.
		/// </summary>
		static Image[] typeImage;
		/// <summary>The slot of typeImage (indexed by external type) no type uses: the debugged item's mark.</summary>
		const int DEBUG_ELEMENT_IMAGE = 2;
		/// <summary>
		/// Double and decimal share one icon; slot DEBUG_ELEMENT_IMAGE holds the debug mark drawn
		/// next to the debugged node.
		/// </summary>
		static DebugTool() {
			Assembly assembly = Assembly.GetExecutingAssembly();
			typeImage = new Image[9];
			typeImage[(int)ColumnBase.ExternalTypeEnum.typeString] = Resources.Graphic.GetLocalImage(assembly, "text.png");
			typeImage[DEBUG_ELEMENT_IMAGE] = Resources.Graphic.GetLocalImage(assembly, "DebugElement.png");
			typeImage[(int)ColumnBase.ExternalTypeEnum.typeDouble] = typeImage[(int)ColumnBase.ExternalTypeEnum.typeDecimal] = Resources.Graphic.GetLocalImage(assembly, "numerical.png");
			typeImage[(int)ColumnBase.ExternalTypeEnum.typeDate] = Resources.Graphic.GetLocalImage(assembly, "date.png");
		}
		#endregion
		/// <summary>
		/// Builds the layout and saves the data space's evaluator and trace setting; nothing runs
		/// until ShowDebug.
		/// </summary>
		internal DebugTool(DataSpace dataSpace) {
			this.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "debugTool");
			this.KeyPreview = true;
			// Delegates bound to this form, so their Target can marshal calls from the worker onto
			// the form's thread.
			this.DebugRefreshEvent = new DebugTool.DebugRefreshDelegate(DebugHandler);
			this.FinishEvent = new DebugTool.DebugRefreshDelegate(FinishProcess);

			this.WindowState = FormWindowState.Maximized;
			this.ClientSize = new Size(960, 600);
			this.boldFont = new Font("Tahoma", 10, FontStyle.Bold);
			this.numberFont = new Font("Tahoma", 7, FontStyle.Regular);
			this.metricFont = new FontMetric(this.boldFont.FontFamily.Name, boldFont.Style, 1);
			this.typographicString = new StringFormat(StringFormat.GenericTypographic);

			this.treeCalcOrder = new TreeControl();
			this.treeCalcOrder.Indent = 0;
			this.treeCalcOrder.DrawLines = false;
			this.treeCalcOrder.RowSize = 37;
			this.treeCalcOrder.Dock = DockStyle.Left;
			this.treeCalcOrder.SetBounds(0, 0, 380, 200);
			this.treeCalcOrder.DrawItem += new TreeControl.TreeItemDrawDelegate(this.treeCalcOrder_DrawItem);
			this.treeCalcOrder.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(this.treeCalcOrder_AfterSelectCurrent);

			this.spliter = new DalnoVo.Controls.Splitter();
			this.spliter.LocationChanged += new EventHandler(this.SpliterData_LocationChanged);
			this.spliter.Dock = DockStyle.Left;

			this.ribbonControl = new RibbonControl(dataSpace);
			this.ribbonControl.SetBounds(0, 0, 100, 64);
			this.ribbonControl.Dock = DockStyle.Top;

			this.debugLineInfo = new DebugLineControl();
			this.debugLineInfo.SetBounds(200, 0, 100, 23);
			this.debugLineInfo.Dock = DockStyle.Top;
			this.debugLineInfo.cmbMode.Items.AddRange(new String[] { Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "codeOpt1"), Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "codeOpt2"), Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "codeOpt3") });
			this.debugLineInfo.cmbMode.SelectedIndexChanged += new EventHandler(this.cmbMode_SelectedIndexChanged);

			this.codeViewer = new TextEditorControl();
			this.codeViewer.IsReadOnly = true;
			this.codeViewer.ShowLineNumbers = false;
			this.codeViewer.IsIconBarVisible = true;
			this.codeViewer.EnableFolding = true;
			this.codeViewer.Dock = DockStyle.Fill;
			this.codeViewer.ActiveTextAreaControl.TextArea.ToolTipRequest += new ToolTipRequestEventHandler(this.textArea_ToolTipRequest);
			// Zero-length yellow marker; the debug handlers later set its offset and length.
			this.codeViewer.Document.MarkerStrategy.AddMarker(marker = new TextMarker(0, 0, TextMarkerType.SolidBlock, Color.Yellow));
			this.spliterData = new DalnoVo.Controls.Splitter();
			this.spliterData.Dock = DockStyle.Right;

			this.dataPreview = new DataViewerControl();
			this.dataPreview.SetBounds(600, 80, 390, 300);
			this.dataPreview.Dock = DockStyle.Right;

			this.contextMenu = new ContextMenuStrip();
			this.contextMenu.Opening += new CancelEventHandler(this.contextMenu_Opening);
			ToolStripMenuItem afterCursor = new ToolStripMenuItem(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "menuCursor"));
			afterCursor.Click += new EventHandler(this.menuGoToCursor_Click);
			this.contextMenu.Items.Add(afterCursor);
			afterCursor = new ToolStripMenuItem(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "menuCondition"));
			afterCursor.Click += new EventHandler(this.menuCondition_Click);
			this.contextMenu.Items.Add(afterCursor);
			this.contextMenu.Items.Add(new ToolStripSeparator());
			this.txtGoToElement = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "menuElement");
			// The menu text is formatted with "???" until contextMenu_Opening finds a column under
			// the caret.
			ToolStripMenuItem goToElement = new ToolStripMenuItem(String.Format(this.txtGoToElement, "???"));
			goToElement.Click += new EventHandler(this.menuElement_Click);
			this.contextMenu.Items.Add(goToElement);
			this.codeViewer.ContextMenuStrip = this.contextMenu;

			// WinForms docks the last added control first: the ribbon takes the full top, then the
			// tree and its splitter the left. The status strip takes the top of what remains, the
			// value grid and its splitter the right, and the editor fills the rest.
			this.Controls.AddRange(new Control[] { this.codeViewer, this.spliterData, this.dataPreview, this.debugLineInfo, this.spliter, this.treeCalcOrder, this.ribbonControl });

			this.dataSpace = dataSpace;
			this.oldEvalDebugSettings = dataSpace.DebugTrace;
			this.oldEval = dataSpace.Eval;
		}

		/// <summary>
		/// If a worker is still alive, sets the mask and resumes it with NO_DEBUG_LINE_INFO so it
		/// runs to the end. It polls until CalculationThread clears thread, then detaches the
		/// handlers, restores the saved evaluator and trace flag, and recalculates.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			if (thread != null) {
				dataSpace.Eval.Mask = MASK_DEBUG;
				this.RestartThread(NO_DEBUG_LINE_INFO);
				while (thread != null) {
					Thread.Sleep(10);
				}
			}
			dataSpace.ExtendedCompilationError -= new DataSpace.ExtendedCompilationErrorDelegate(dataSpace_ExtendedCompilationError);
			dataSpace.CalculationError -= new DataSpace.CompilationErrorDelegate(this.errorHandler);
			dataSpace.DebugTrace = this.oldEvalDebugSettings;
			dataSpace.Eval = this.oldEval;
			dataSpace.Eval.CalculateAll();
			base.OnClosing(e);
		}

		/// <summary>
		/// F10 steps to the next stop and Ctrl+F10 runs to the caret. F11 first clears Mask, so
		/// RestartThread sets DebugLine to 0, and the first event then restores the mask and
		/// retargets DebugLine to whatever column reported it.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.F10) {
				if (e.Control) {
					DebugToCursor();
				}
				else {
					DebugToIteration(-1);
				}
				e.Handled = true;
				return;
			}
			if (e.KeyCode == Keys.F11) {
				dataSpace.Eval.Mask = 0;
				DebugToIteration(-1);
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Compilation errors name the column, its space and the line when a column is known, and
		/// the error number otherwise.
		/// </summary>
		void dataSpace_ExtendedCompilationError(object sender, ColumnBase column, int line, string errorNumber, string message) {
			if (column != null) {
				MessageBox.Show(column.Text + " (" + column.Space.Text + ")\nLine:" + line + "\n" + message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else {
				MessageBox.Show(errorNumber + "\n" + message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Finds each //debugEDS section in the data space code, wraps its body in a try block with
		/// Debug calls and compiles the result. The original code text is put back afterwards. Each
		/// section gets a column in fakeSpace, so its break points have a column part in line codes
		/// and the tree can show its body. A malformed section ends the scan, and sections already
		/// rewritten stay rewritten.
		/// </summary>
		void DebugDataSpace() {
			List<ColumnBase> columnList = new List<ColumnBase>();
			List<string> descriptionExpression = new List<string>();
			string code = this.dataSpace.Code;
			string sourceCode = code;
			int pos = 0;
			if (code != null) {
				// After a rewrite the search resumes at the start of the inserted text in the new
				// code.
				while ((pos = code.IndexOf("//debugEDS", pos)) >= 0) {
					// Search End of line
					int eol = code.IndexOf('\n', pos);
					if (eol < 0) {
						break;
					}
					// Search Parameter Start
					int parStart = code.IndexOf('(', eol);
					if (parStart < 0) {
						break;
					}
					// Search Parameter End
					int parEnd = code.IndexOf(')', parStart);
					if (parEnd < 0) {
						break;
					}
					// Search Debug Section Start
					int begin = code.IndexOf('{', parEnd);
					// With no '{' the scan stops; otherwise the loop below moves begin past the
					// whitespace after the brace, stopping on a line break or on the first other
					// character.
					if (begin < 0) {
						break;
					}
					while (code[begin] != '\n' && Char.IsWhiteSpace(code[++begin])) ;
					// Search Debug Section Name
					int nameStart = code.LastIndexOf(' ', parStart);
					if (nameStart < 0) {
						break;
					}
					// The section name is the word just before '(', taken from the last space
					// before it.
					String sectionName = code.Substring(nameStart + 1, parStart - nameStart - 1);
					// Parameters are split on commas and spaces and read as pairs; the second word
					// of each pair is used as the variable name, so an odd count ends the scan.
					String[] parArray = code.Substring(parStart + 1, parEnd - parStart - 1).Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
					if (parArray.Length % 2 == 1) {
						break;
					}

					// Search Debug Section End
					int end = begin;
					// Brace depth starts at 1 for the opening brace; the loop stops at the
					// matching '}' or at the end of the code.
					int nextBegin = 1;
					while (++end < code.Length) {
						char ch = code[end];
						if (ch == '{') {
							nextBegin++;
						}
						else if (ch == '}' && --nextBegin == 0) {
							break;
						}
					}

					// Process section insert debug lines
					string expression = code.Substring(++begin, (end = end - 1) - begin);
					// Column count before the section column is created; it becomes the section's
					// column part, and break points are numbered from that code plus 1.
					int sectionCounter = dataSpace.LoadedColumns;
					string debuggableExpression = dataSpace.InsertBreakLines(expression, sectionCounter * LINE_INFO + 1);

					// Begin CodeToEvaluate
					ColumnBase cx = dataSpace.CreateActiveColumn(this.fakeSpace, "S" + sectionCounter.ToString(), ColumnBase.ColumnType.type_Double);
					// "[Result] = [Result]" only lets the section column compile; after
					// compilation the section body replaces it so the viewer shows the original
					// text.
					cx.Text = "Code:" + sectionName;
					cx.Formula = new FormulaDescriptor();
					cx.Formula.Expression = "[Result] = [Result]";

					columnList.Add(cx);
					descriptionExpression.Add(expression);
					// END CodeToEvaluate

					StringBuilder headDebug = new StringBuilder();
					for (int i = 0; i < parArray.Length; i += 2) {
						// Each parameter is reported with low part 0, which DebugEventHandler
						// stores in debugVariable instead of stopping.
						headDebug.Append("Debug(").Append(sectionCounter * LINE_INFO).Append(",\"").Append(parArray[i + 1]).Append("\",").Append(parArray[i + 1]).AppendLine(", I3Row, I3Measure);");
					}
					// The entry call reports row 0 with no measure. The finally call reports row
					// -1, which DebugEventHandler treats by resetting Mask and DebugLine to 0.
					code = code.Substring(0, begin) + "\ntry {\nMeasureSpace I3Measure = null; int I3Row = 0; Debug(" + (sectionCounter * LINE_INFO) + ", I3Row, I3Measure);" + headDebug.ToString() + debuggableExpression +
						"\n} finally { Debug(" + (sectionCounter * LINE_INFO) + ", -1, null); } " + code.Substring(end + 1);
					pos = begin;
				}
			}

			// Prepare debug event
			this.dataSpace.Code = code;
			// Trace is switched on before compiling the rewritten code.
			this.dataSpace.DebugTrace = true;
			this.dataSpace.CompileFormula();
			for (int i = 0; i < columnList.Count; i++) {
				columnList[i].Formula.Expression = descriptionExpression[i];
			}
			// Restores the unmodified source; the compiled form and the section columns stay in
			// place.
			this.dataSpace.Code = sourceCode;
		}

		/// <summary>
		/// Loads the highlighter if needed, hooks error events and rewrites debug sections unless
		/// tracing was already on, then fills the tree. It runs one full counting pass (Mask 0,
		/// DebugPathHandler), switches to MASK_DEBUG and DebugEventHandler for stepping, and shows
		/// the form modally. It disposes the form before returning.
		/// </summary>
		internal DialogResult ShowDebug() {
			Type editorType = typeof(FormulaEditor);
			IHighlightingStrategy highligher = HighlightingManager.Manager.FindHighlighter("C#Measures");
			// A strategy with another name means "C#Measures" is not registered yet, so it is
			// parsed from the FormulaEditor assembly's EditorHighlight.xml and added.
			if (highligher.Name != "C#Measures") {
				XmlReader reader = new XmlTextReader(editorType.Assembly.GetManifestResourceStream(editorType, "EditorHighlight.xml"));
				highligher = HighlightingDefinitionParser.Parse(new SyntaxMode(String.Empty, String.Empty, String.Empty), reader);
				HighlightingManager.Manager.AddHighlightingStrategy(highligher);
				(highligher as DefaultHighlightingStrategy).ResolveReferences();
			}
			this.codeViewer.Document.HighlightingStrategy = highligher;

			dataSpace.CalculationError += new DataSpace.CompilationErrorDelegate(this.errorHandler);
			dataSpace.ExtendedCompilationError += new DataSpace.ExtendedCompilationErrorDelegate(dataSpace_ExtendedCompilationError);
			// When the data space was already tracing, its code is left as it is.
			if (!this.oldEvalDebugSettings) {
				DebugDataSpace();
			}
			for (int i = 0; i < dataSpace.Eval.CalculationOrder.Length; i++) {
				treeCalcOrder.Root.AddLast(new ColumnTreeItem(dataSpace.Columns[dataSpace.Eval.CalculationOrder[i]], i));
			}

			dataSpace.Eval.Mask = 0;
			dataSpace.Eval.DebugLine = 0;
			dataSpace.Eval.DebugEvent = new MathEval.DebugDataSpaceDelegate(this.DebugPathHandler);
			dataSpace.Eval.CalculateAll();
			dataSpace.Eval.Mask = MASK_DEBUG;
			dataSpace.Eval.DebugEvent = new MathEval.DebugDataSpaceDelegate(this.DebugEventHandler);

			treeCalcOrder.CurrentNode = treeCalcOrder.Root.Child;
			DialogResult result = this.ShowDialog();
			// Pure runs only when debug sections added columns to fakeSpace.
			if (this.fakeSpace.LoadedColumns > 0) {
				this.dataSpace.Pure();
			}
			this.Dispose();
			return result;
		}

		/// <summary>
		/// Resets every column that has a formula to its empty marker: -1E307 for doubles,
		/// Decimal.MinValue for decimals, "" for strings. Columns without a formula and integer
		/// data are left alone.
		/// </summary>
		internal void ClearCalculations() {
			for (int i = 0; i < dataSpace.LoadedColumns; i++) {
				ColumnBase column = this.dataSpace.Columns[i];
				if (column.Formula == null) {
					continue;
				}
				int rows = column.Space.LoadedRows;
				if (column.doubleData != null) {
					for (int row = 0; row < rows; row++) {
						column.doubleData[row].Value = -1E307;
					}
				}
				if (column.decimalData != null) {
					for (int row = 0; row < rows; row++) {
						column.decimalData[row].Value = Decimal.MinValue;
					}
				}
				if (column.stringData != null) {
					for (int row = 0; row < rows; row++) {
						column.stringData[row] = string.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Runs when the evaluator reports a calculation error; errors are ignored while DebugLine
		/// is NO_DEBUG_LINE_INFO or when no column is given. It always returns true, and when the
		/// form's thread must be invoked it shows the error there synchronously, then suspends the
		/// worker if one exists.
		/// </summary>
		bool errorHandler(ColumnBase column, int row, string message) {
			if (this.dataSpace.Eval.DebugLine != NO_DEBUG_LINE_INFO && column != null) {
				int mathColumn = this.dataSpace.ConvertNameToIndex(column.Name);
				if (mathColumn >= 0) {
					int spacePos = message.IndexOf(':');
					// When the error comes from a different column than the current line code and
					// the message has a space prefix, the position moves to that column's first
					// break point and the failing row.
					if ((debugLine / LINE_INFO) != mathColumn && spacePos > 0) {
						debugLine = mathColumn * LINE_INFO + 1;
						debugRow = row;
						// The text before ':' names the space that raised the error; & 0xff is
						// applied to a found index, and a name not found uses the column space.
						int debugIndex = dataSpace.ConvertNameToIndex(message.Substring(0, spacePos));
						debugSpace = debugIndex < 0 ? column.Space as MeasureSpace : dataSpace.Measures[debugIndex & 0xff];
					}
					// Keeps the text after ": ", so "Sales: Division by zero" becomes "Division by
					// zero"; a message without ':' is kept whole.
					debugCalculationError = spacePos < 0 ? message : message.Substring(spacePos + 2);

					ISynchronizeInvoke si = DebugRefreshEvent.Target != null ? DebugRefreshEvent.Target as ISynchronizeInvoke : null;
					if (si != null && si.InvokeRequired) {
						si.Invoke(DebugRefreshEvent, null);
					}

					// The worker is suspended even when DebugHandler declined the stop.
					if (thread != null)
						thread.Suspend();
				}
			}

			return true;
		}

		#region Thread - RestarThread, FinishDebug
		/// <summary>
		/// With Mask 0 DebugLine becomes 0, otherwise breakPoint. A new worker is started if none
		/// exists; otherwise a pending suspend is waited for and a suspended worker is resumed.
		/// </summary>
		void RestartThread(int breakPoint) {
			this.dataSpace.Eval.DebugLine = this.dataSpace.Eval.Mask == 0 ? 0 : breakPoint;
			if (thread == null) {
				this.suspendPending = false;
				thread = new Thread(new ThreadStart(this.CalculationThread));
				thread.Start();
			}
			else {
				// A stop just approved by the UI may not have suspended the worker yet.
				while (this.suspendPending && thread.ThreadState != ThreadState.Suspended) {
					Thread.Sleep(1);
				}
				// Cleared before Resume so the next stop starts with a fresh flag.
				this.suspendPending = false;
				if (thread.ThreadState == ThreadState.Suspended) {
					thread.Resume();
				}
			}
		}

		/// <summary>
		/// Worker body. It clears debugedItem and thread before posting FinishProcess with
		/// BeginInvoke, which returns without waiting, while DebugContinue and OnClosing may be
		/// polling thread on the form's thread.
		/// </summary>
		void CalculationThread() {
			dataSpace.Eval.CalculateAll();
			debugedItem = null;
			thread = null;
			ISynchronizeInvoke si = FinishEvent.Target != null ? FinishEvent.Target as ISynchronizeInvoke : null;
			if (si != null) {
				si.BeginInvoke(FinishEvent, null);
			}
		}

		/// <summary>
		/// Resets the form after a run ends: no debugged item, the stop text in the strip, the
		/// marker moved to a fixed far offset and an empty value grid. The false result is not used
		/// by BeginInvoke.
		/// </summary>
		bool FinishProcess() {
			debugedItem = null;
			debugLineInfo.SetIteration(-1);
			debugLineInfo.ColumnName = null;
			debugLineInfo.Invalidate();
			treeCalcOrder.Invalidate();
			marker.Offset = 65535;
			marker.Length = 1;
			this.codeViewer.Refresh();
			dataPreview.Reset();
			return false;
		}
		#endregion
		#region Marker - AddMarker, UpdateDebugLines, ConvertExpression
		/// <summary>
		/// Coverage range marker: light green for mode 1, light red otherwise.
		/// </summary>
		void AddMarker(int start, int stop, int codeMarker) {
			Color brush = codeMarker == 1 ? Color.FromArgb(220, 255, 220) : Color.FromArgb(255, 220, 220);
			TextMarker marker = new TextMarker(start, stop - start, TextMarkerType.SolidBlock, brush);
			this.codeViewer.Document.MarkerStrategy.AddMarker(marker);
		}

		/// <summary>
		/// Marks runs of break point ranges by whether their line code has a hit count. Example
		/// with break points at 0, 40 and 90 and hits for the first and third: mode 1 marks 0–40
		/// and 90 to the end, and mode 2 marks 40–90.
		/// </summary>
		void AddCodeMarkers(String columnName) {
			int column = dataSpace.ConvertNameToIndex(columnName);
			if (column < 0) {
				return;
			}
			// Line code of the column's first break point; break point index bp has code column +
			// bp.
			column = column * LINE_INFO + 1;
			// Remove Markers
			this.codeViewer.Document.MarkerStrategy.RemoveAll(delegate(TextMarker item) { return true; });
			// Removing every marker also removes the yellow one, so it is added back first.
			this.codeViewer.Document.MarkerStrategy.AddMarker(marker);

			int counter;
			bool multi = codeMarker == 1;
			int initToMark = -1;
			for (int bp = 0; bp < debugBreakPointsCount; bp++) {
				// A break point joins the current run when "has hits" equals the wanted state; the
				// first one that differs closes the run at its own offset.
				if (pathCounter.TryGetValue(column + bp, out counter) == multi) {
					if (initToMark < 0) {
						initToMark = debugBreakPoints[bp];
					}
				}
				else {
					if (initToMark >= 0) {
						AddMarker(initToMark, debugBreakPoints[bp], codeMarker);
					}
					initToMark = -1;
				}
			}
			if (initToMark >= 0) {
				AddMarker(initToMark, this.codeViewer.Document.TextLength, codeMarker);
			}
		}

		/// <summary>
		/// Records a length change at index against the first break point from index 1 on that lies
		/// after it. ConvertExpression sums these into shifts, and break point 0 is never shifted.
		/// </summary>
		void UpdateDebugLines(int index, int difference, int[] tab) {
			if (difference == 0) {
				return;
			}
			for (int i = 1; i < debugBreakPointsCount; i++) {
				if (debugBreakPoints[i] > index) {
					tab[i] += difference;
					break;
				}
			}
		}

		/// <summary>
		/// Rewrites bracketed names into readable forms: column → [Text(Space text)], measure →
		/// [Space(Text)], dimension → [Dimension(Text)], Result → this, anything else unchanged.
		/// Length changes shift later break point offsets. Example: offsets 0, 30, 60 with a name
		/// at 40 growing by 12 and one at 10 shrinking by 3 become 0, 27, 69.
		/// </summary>
		String ConvertExpression(String expression) {
			StringBuilder result = new StringBuilder();
			int[] displace = new int[debugBreakPointsCount];
			int pos, last = 0;
			for (pos = 0; pos < expression.Length; pos++) {
				char c = expression[pos];
				if (c == '[') {
					result.Append(expression.Substring(last, pos - last));
					last = pos;
				}
				else if (c == ']') {
					String conv = null;
					// Text between the brackets; "[]" gives an empty name.
					String name = pos > last ? expression.Substring(last + 1, pos - last - 1) : String.Empty;
					int columnIndex = dataSpace.ConvertNameToIndex(name);
					if (columnIndex >= 0) {
						var column = dataSpace.Columns[columnIndex];
						// The same index is tried as a column, then a measure, then a dimension,
						// and taken from whichever has exactly this name.
						if (column.Name == name) {
							conv = "[" + column.Text + "(" + column.Space.Text + ")]";
						}
						else {
							var measure = columnIndex < dataSpace.LoadedMeasures ? dataSpace.Measures[columnIndex] : null;
							if (measure != null && measure.Name == name) {
								conv = "[Space(" + measure.Text + ")]";
							}
							else {
								var dimention = columnIndex < dataSpace.LoadedDimensions ? dataSpace.Dimensions[columnIndex] : null;
								if (dimention != null && dimention.Name == name) {
									conv = "[Dimension(" + dataSpace.Dimensions[columnIndex].Text + ")]";
								}
								else {
									conv = "[" + name + "]";
								}
							}
						}
					}
					else if (name == "Result") {
						conv = "this";
					}
					else {
						conv = "[" + name + "]";
					}
					// The 2 accounts for the brackets: "[S12]" → "[Price(Sales)]" adds 14 − 3 − 2
					// = 9, and "[Result]" → "this" adds −4.
					UpdateDebugLines(last, conv.Length - name.Length - 2, displace);
					result.Append(conv);
					last = pos + 1;
				}
			}
			// Copies the text after the last bracket.
			result.Append(expression, last, expression.Length - last);
			last = 0;
			for (int i = 0; i < debugBreakPointsCount; i++) {
				// last carries the running sum, so each offset moves by every change before it.
				debugBreakPoints[i] += last += displace[i];
			}
			return result.ToString();
		}
		#endregion
		#region Handler - GetDataSpaceElement and TreeBox Events
		/// <summary>
		/// Resolves the bracketed element under X into a measure or column. "[Price(Sales)]" gives
		/// "Price(Sales", which splits at the last '(' into "Price" and "Sales". Space names return
		/// the measure; other names return the matching column of that measure. Dimensions are not
		/// resolved and give null.
		/// </summary>
		private object GetColumnByPosition(String currentLine, int X) {
			currentLine = this.GetDataSpaceElement(currentLine, X);
			if (currentLine != null) {
				int spacePos = currentLine.LastIndexOf('(', currentLine.Length - 1);
				if (spacePos < 0) {
					return null;
				}
				String type = currentLine.Substring(0, spacePos);
				String space = currentLine.Substring(spacePos + 1);
				for (int i = 0; i < dataSpace.LoadedMeasures; i++) {
					var measure = dataSpace.Measures[i];
					if (measure.Text == space) {
						if (type == "Space") {
							return measure;
						}
						for (int c = 0; c < measure.LoadedColumns; c++) {
							var column = measure.Columns[c];
							if (column.Text == type && column.Space.Text == space) {
								return column;
							}
						}
					}
				}
			}
			return null;
		}

		String GetDataSpaceElement(String currentLine, int X) {
			int start = X, end = X;
			// Both scans stop at whichever bracket they meet first, so X must lie between a '[' on
			// its left and a ']' on its right.
			while (--start >= 0 && currentLine[start] != '[' && currentLine[start] != ']') { }
			while (end < currentLine.Length && currentLine[end] != ']' && currentLine[end] != '[') {
				end++;
			}
			// More than two characters between the brackets are required; the result leaves out
			// the bracket pair and the character before ']'.
			if (start >= 0 && currentLine[start] == '[' && end < currentLine.Length && currentLine[end] == ']' && (end - start) > 2) {
				return currentLine.Substring(start + 1, end - start - 2);
			}
			return null;
		}

		/// <summary>
		/// Shows the selected column's expression. Break points are inserted, each call is cut out
		/// and its offset recorded, names are converted, the marker is restored if this is the
		/// debugged item, and coverage markers are added in modes 1 and 2.
		/// </summary>
		void treeCalcOrder_AfterSelectCurrent() {
			ColumnTreeItem item = this.treeCalcOrder.CurrentNode as ColumnTreeItem;
			if (item == null || item.Column.Formula == null) {
				this.codeViewer.Text = String.Empty;
				this.codeViewer.Refresh();
				return;
			}
			String expression = item.Column.Formula.Expression;
			if (expression == null) {
				return;
			}
			expression = dataSpace.InsertBreakLines(expression, 10000);
			int pos = 0;
			debugBreakPointsCount = 0;
			// Offsets are recorded after the earlier calls were removed, so they refer to the
			// cleaned text.
			while ((pos = expression.IndexOf("Debug(1", StringComparison.Ordinal)) >= 0) {
				// The array doubles when full; it starts with 1024 slots.
				if (debugBreakPointsCount >= debugBreakPoints.Length) {
					int[] extended = new int[debugBreakPointsCount * 2];
					Array.Copy(debugBreakPoints, extended, debugBreakPoints.Length);
					debugBreakPoints = extended;
				}
				debugBreakPoints[debugBreakPointsCount++] = pos;
				// end is just past ", I3Row, I3Measure);", whose 20 characters are added to the
				// found index.
				int end = expression.IndexOf(", I3Row, I3Measure);", pos + 11, StringComparison.Ordinal) + 20;
				expression = expression.Remove(pos, end - pos);
			}
			expression = ConvertExpression(expression);
			this.codeViewer.Text = expression + "\n\t\t\t";
			if (this.debugedItem == item) {
				marker.Offset = this.debugedStartPosition;
				marker.Length = this.debugedStopPosition - this.debugedStartPosition;
			}
			if (codeMarker > 0) {
				AddCodeMarkers(item.Column.Name);
			}
			this.codeViewer.Refresh();
		}

		bool treeCalcOrder_DrawItem(Graphics graphics, TreeItem item, int X, int Y) {
			ColumnTreeItem dataItem = item as ColumnTreeItem;
			if (dataItem == null) {
				return false;
			}
			if (item.Selected) {
				graphics.FillRectangle(this.debugedItem == null ? Brushes.LightSteelBlue : Brushes.Orange, X, Y, this.Width, this.treeCalcOrder.RowSize);
			}

			// Draw Icon and precalc
			Image type = typeImage[(int)dataItem.Column.ExternalType & 0xF];
			// The icon comes from the column's external type; a null slot draws nothing.
			if (type != null) {
				graphics.DrawImage(type, X + 4, Y, 28, 28);
			}
			graphics.DrawString((dataItem.Position + 1).ToString(), this.numberFont, Brushes.Black, new Point(X + 18, Y + 26), new StringFormat() { Alignment = StringAlignment.Center });
			if (dataItem == this.debugedItem) {
				X += 32;
				graphics.DrawImage(typeImage[DEBUG_ELEMENT_IMAGE], X, Y + 2, 32, 32);
			}
			X += 34;

			// Fill Search
			String text = dataItem.Column.ToString();
			// The highlight rectangle is placed by measuring the text before the match and the
			// match itself with metricFont.
			if (this.searchText != null) {
				int idx = text.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase);
				if (idx >= 0) {
					int pre = (int)metricFont.TextWidth(13, text.Substring(0, idx));
					int wid = (int)metricFont.TextWidth(13, text.Substring(idx, this.searchText.Length)) + 2;
					graphics.FillRectangle(Brushes.Yellow, new Rectangle(pre + X, Y + 2, wid, 20));
				}
			}

			// Print Column Text
			graphics.DrawString(text, this.boldFont, Brushes.Black, X, Y + 3, this.typographicString);
			// Space text is drawn under the column text in the form's font.
			graphics.DrawString(dataItem.Column.Space.Text, this.Font, Brushes.RoyalBlue, X, Y + 22);
			return true;
		}

		/// <summary>
		/// Re-renders the current column so markers follow the new mode.
		/// </summary>
		void cmbMode_SelectedIndexChanged(object sender, EventArgs e) {
			codeMarker = this.debugLineInfo.cmbMode.SelectedIndex;
			this.treeCalcOrder_AfterSelectCurrent();
		}

		/// <summary>
		/// Keeps the ribbon's search box as wide as the tree left of the splitter.
		/// </summary>
		void SpliterData_LocationChanged(object sender, EventArgs e) {
			this.ribbonControl.SearchPosition(this.spliter.Left);
		}

		/// <summary>
		/// Item 3 (after two commands and a separator) is enabled only when the caret is inside a
		/// column reference that has a formula, and it then shows that column's text.
		/// </summary>
		void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			LineSegment line = this.codeViewer.Document.GetLineSegment(this.codeViewer.ActiveTextAreaControl.Caret.Line);
			String currentLine = this.codeViewer.Document.TextContent.Substring(line.Offset, line.Length);
			ColumnBase column = this.GetColumnByPosition(currentLine, this.codeViewer.ActiveTextAreaControl.Caret.Column) as ColumnBase;
			this.contextMenu.Items[3].Enabled = column != null && column.Formula != null;
			if (column != null)
				this.contextMenu.Items[3].Text = String.Format(this.txtGoToElement, column.Text);
		}

		/// <summary>
		/// Selects and scrolls to the tree node of the column referenced at the caret, walking
		/// nodes from the first child.
		/// </summary>
		void menuElement_Click(object sender, EventArgs e) {
			LineSegment line = this.codeViewer.Document.GetLineSegment(this.codeViewer.ActiveTextAreaControl.Caret.Line);
			String currentLine = this.codeViewer.Document.TextContent.Substring(line.Offset, line.Length);
			ColumnBase column = this.GetColumnByPosition(currentLine, this.codeViewer.ActiveTextAreaControl.Caret.Column) as ColumnBase;

			if (column != null && column.Formula != null) {
				TreeItem item = treeCalcOrder.Root.Child;
				while (item != null) {
					if ((item as ColumnTreeItem).Column == column) {
						break;
					}
					item = item.NextNode;
				}
				if (item != null) {
					treeCalcOrder.EnforceVisible(treeCalcOrder.CurrentNode = item);
					treeCalcOrder.Refresh();
				}
			}
		}

		void menuCondition_Click(object sender, EventArgs e) {
			ribbonControl.btnCondition_Click(null, null);
		}

		void menuGoToCursor_Click(object sender, EventArgs e) {
			DebugToCursor();
		}

		/// <summary>
		/// Empty text becomes null, which turns off the tree highlight.
		/// </summary>
		internal void SearchText(String text) {
			this.searchText = String.IsNullOrEmpty(text) ? null : text;
			this.treeCalcOrder.Refresh();
		}

		/// <summary>
		/// Searches siblings after the current node, wrapping through Root to the first child, and
		/// stops after one full cycle. Root is not a ColumnTreeItem, so it never matches. Example:
		/// nodes A, B, C with B current and only A matching check C, then Root, then A.
		/// </summary>
		internal void GoToSearch(String text) {
			TreeItem initial = this.treeCalcOrder.CurrentNode;
			TreeItem node = initial == null ? this.treeCalcOrder.Root : initial;
			while (true) {
				node = node == this.treeCalcOrder.Root ? this.treeCalcOrder.Root.Child : node.NextSibling;
				if (node == null) {
					node = this.treeCalcOrder.Root;
				}
				ColumnTreeItem item = node as ColumnTreeItem;
				if ((item == null ? -1 : item.Column.ToString().IndexOf(text, StringComparison.CurrentCultureIgnoreCase)) >= 0) {
					this.treeCalcOrder.CurrentNode = node;
					if (this.treeCalcOrder.EnforceVisible(node)) {
						break;
					}
					this.treeCalcOrder.Refresh();
					break;
				}
				if (node == (initial == null ? this.treeCalcOrder.Root : initial)) {
					break;
				}
			}
		}
		#endregion
		#region DEBUG - Treat element text, Draw Tooltip, Compare and ShowTooltip for elements
		/// <summary>
		/// Text of a debugged value for its tooltip: array items in braces, null when there is no
		/// value.
		/// </summary>
		private static String ShowObjectValue(object value) {
			if (value == null)
				return null;
			// Arrays are printed recursively with null items as "null", so an int array of 1 and 2
			// gives "{1, 2}".
			Array array = value as Array;
			if (array != null) {
				List<String> items = new List<String>();
				foreach (object item in array)
					items.Add(ShowObjectValue(item) ?? "null");
				return "{" + String.Join(", ", items.ToArray()) + "}";
			}
			return value.ToString();
		}

		/// <summary>
		/// Widens the position to the surrounding run of letters, digits and underscores; in "a +
		/// total_1" with the position on 't' it returns "total_1".
		/// </summary>
		private String GetIdentifier(String currentLine, int leftBracket) {
			int end = leftBracket + 1;
			while (--leftBracket >= 0 && (Char.IsLetterOrDigit(currentLine[leftBracket]) || currentLine[leftBracket] == '_')) { }
			while (end < currentLine.Length && (Char.IsLetterOrDigit(currentLine[end]) || currentLine[end] == '_')) {
				end++;
			}
			return currentLine.Substring(leftBracket + 1, end - leftBracket - 1);
		}

		private void textArea_ToolTipRequest(object sender, ToolTipRequestEventArgs e) {
			ColumnTreeItem currentItem = this.treeCalcOrder.CurrentNode as ColumnTreeItem;
			// Tooltips appear only for the column at the stopped line code's column part and only
			// while the row is not negative.
			ColumnBase column = dataSpace.Columns[debugLine / LINE_INFO];
			if (column != currentItem.Column || debugRow < 0)
				return;

			if (!e.InDocument)
				return;
			TextLocation position = e.LogicalPosition;

			LineSegment line = this.codeViewer.Document.GetLineSegment(position.Line);
			String currentLine = this.codeViewer.Document.TextContent.Substring(line.Offset, line.Length);

			// Bracketed elements are tried first; otherwise the word under the mouse is read.
			object comp = this.GetColumnByPosition(currentLine, position.Column);
			if (comp == null && position.Column < currentLine.Length) {
				String identifier = GetIdentifier(currentLine, position.Column);
				// "this" stands for the debugged column, matching the Result → this conversion.
				if (identifier == "this") {
					comp = column;
				}
				else {
					object value;
					// Values captured from debug events take priority; otherwise a public or
					// private instance field of the evaluator with that name is read by
					// reflection.
					if (!debugVariable.TryGetValue(identifier, out value)) {
						FieldInfo fi = this.dataSpace.Eval.GetType().GetField(identifier, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
						if (fi != null)
							value = fi.GetValue(this.dataSpace.Eval);
					}
					String translation = ShowObjectValue(value);
					if (translation != null) {
						e.ShowToolTip(identifier + " = " + translation);
					}
				}
			}
			if (comp != null) {
				ShowToolTipForElement(comp, e);
			}
		}

		/// <summary>
		/// Culture-sensitive ordering of key/value pairs by key.
		/// </summary>
		private int CompareComponents(KeyValuePair<string, object> a, KeyValuePair<string, object> b) {
			return String.Compare(a.Key, b.Key);
		}

		private void ShowToolTipForElement(object element, ToolTipRequestEventArgs e) {
			ColumnBase column = element as ColumnBase;
			if (column != null) {
				ShowToolTipForColumn(column, e);
				return;
			}
			MeasureSpace measure = element as MeasureSpace;
			if (measure != null) {
				ShowToolTipForMeasure(measure, e);
				return;
			}
		}

		private void ShowToolTipForMeasure(MeasureSpace measure, ToolTipRequestEventArgs e) {
			StringBuilder result = new StringBuilder(measure.Text);
			result.AppendLine();
			result.Append("LoadedRows = ").AppendLine(measure.LoadedRows.ToString());
			result.Append("EnabledRows = ").AppendLine(measure.EnabledRows.ToString());
			result.Append("LoadedColumns = ").AppendLine(measure.LoadedColumns.ToString());
			e.ShowToolTip(result.ToString());
		}

		/// <summary>
		/// Reads the column at the stopped row and shows its value with the column text.
		/// </summary>
		private void ShowToolTipForColumn(ColumnBase column, ToolTipRequestEventArgs e) {
			if (debugSpace == null) {
				return;
			}
			// Index turns the iteration number into the debug space's physical row.
			int index = debugSpace.Index[debugRow];
			// For a column of another space, the first reference column in the debug space that
			// points to that space gives the row; without one, row 0 is used.
			if (debugSpace != column.Space) {
				bool found = false;
				for (int i = 0; i < debugSpace.LoadedColumns; i++) {
					ColumnBase c = (debugSpace.Columns[i]);
					if (c.ReferenceSpace == column.Space) {
						found = true;
						index = c.integerData[index];
						break;
					}
				}
				if (!found)
					index = 0;
			}
			String result = String.Empty;
			switch (column.DataType) {
				case ColumnBase.ColumnType.type_Double: {
						double dvalue = column.doubleData[index].Value;
						if (dvalue != -1E307) {
							// Dates use the same shift of 2 as the grid; other doubles use the "R"
							// round-trip format, and empty cells show nothing.
							result = column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate ? DateTime.FromOADate(dvalue + 2).ToString() : dvalue.ToString("R");
						}
						break;
					}
				case ColumnBase.ColumnType.type_Decimal:
					result = column.decimalData[index].ToString();
					break;
				case ColumnBase.ColumnType.type_String:
					result = column.stringData[index];
					break;
				case ColumnBase.ColumnType.type_Int32: {
						DimensionSpace dimension = column.ReferenceSpace as DimensionSpace;
						if (dimension != null) {
							index = column.integerData[index];
							result = dimension.Caption[index] + "\n   IdStr = " + dimension.IDStr[index];
						}
						break;
					}
			}
			e.ShowToolTip(column.Text + " = " + result);
		}
		#endregion

		/// <summary>
		/// Arms a conditional stop on the selected column and restarts at its first line code. The
		/// text is parsed according to the condition column's external type; a number or date that
		/// fails to parse becomes -1E307, so '=' then matches empty cells. Example: "12.5" with
		/// '&lt;' stops at the first row where the value is below 12.5.
		/// </summary>
		internal void DebugCondition(int columnIndex, int conditionIndex, String conditionValue) {
			if (columnIndex <= 0) {
				return;
			}
			this.conditionColumn = this.dataSpace.Columns[columnIndex];
			this.conditionComparison = conditionIndex;
			switch (this.conditionColumn.ExternalType) {
				case ColumnBase.ExternalTypeEnum.typeDecimal:
				case ColumnBase.ExternalTypeEnum.typeDouble: {
						double value;
						if (Double.TryParse(conditionValue, out value)) {
							conditionDblValue = value;
						}
						else {
							conditionDblValue = -1E307;
						}
						break;
					}
				case ColumnBase.ExternalTypeEnum.typeDate: {
						DateTime date;
						if (DateTime.TryParse(conditionValue, out date)) {
							// Subtracting 2 undoes the shift applied when dates are shown.
							conditionDblValue = date.ToOADate() - 2;
						}
						else {
							conditionDblValue = -1E307;
						}
						break;
					}
				default: {
						conditionStrValue = conditionValue;
						break;
					}
			}

			// The debugged column is the tree selection, not the condition column.
			ColumnTreeItem item = this.treeCalcOrder.CurrentNode as ColumnTreeItem;
			if (item == null) {
				return;
			}
			columnIndex = this.dataSpace.ConvertNameToIndex(item.Column.Name);
			if (columnIndex < 0) {
				return;
			}
			if (this.debugedItem != item) {
				this.debugedItem = item;
				this.treeCalcOrder.Refresh();
			}

			// 0 arms the condition, so CheckCondition looks up the reference column again.
			this.InternalDebugLine = -1;
			this.InternalDebugIteration = -1;
			this.InternalDebugCondition = 0;
			RestartThread(columnIndex * LINE_INFO);
		}

		/// <summary>
		/// Runs until the segment holding the caret is reached. With break points at 0, 50 and 100
		/// and the caret at 70, iteration is 2, and line code low part 2 highlights 50–100. A caret
		/// after the last break point gives the count, so the range runs to the end of the text.
		/// </summary>
		internal void DebugToCursor() {
			ColumnTreeItem item = this.treeCalcOrder.CurrentNode as ColumnTreeItem;
			if (item == null) {
				return;
			}
			int columnIndex = this.dataSpace.ConvertNameToIndex(item.Column.Name);
			if (columnIndex < 0) {
				return;
			}
			if (this.debugedItem != item) {
				this.debugedItem = item;
				this.treeCalcOrder.Refresh();
			}
			int iteration = this.debugBreakPointsCount;
			int caretPosition = this.codeViewer.ActiveTextAreaControl.Caret.Offset;
			for (int i = 0; i < this.debugBreakPointsCount; i++) {
				if (this.debugBreakPoints[i] >= caretPosition) {
					iteration = i;
					break;
				}
			}
			this.InternalDebugCondition = -1;
			this.InternalDebugIteration = -1;
			// Exact line code that DebugEventHandler waits for on row events.
			this.InternalDebugLine = columnIndex * LINE_INFO + iteration;
			this.RestartThread(columnIndex * LINE_INFO);
		}

		/// <summary>
		/// Stops at the given zero-based row of the selected column; -1 stops at the next event.
		/// </summary>
		internal void DebugToIteration(int iteration) {
			ColumnTreeItem item = this.treeCalcOrder.CurrentNode as ColumnTreeItem;
			if (item == null) {
				return;
			}
			int columnIndex = this.dataSpace.ConvertNameToIndex(item.Column.Name);
			if (columnIndex < 0) {
				return;
			}
			if (this.debugedItem != item) {
				this.debugedItem = item;
				this.treeCalcOrder.Refresh();
			}
			this.InternalDebugLine = -1;
			this.InternalDebugCondition = -1;
			this.InternalDebugIteration = iteration;
			this.RestartThread(columnIndex * LINE_INFO);
		}

		internal void DebugContinue() {
			// Holding Shift while no worker exists requests the timing export after the run.
			bool debugCSV = (Control.ModifierKeys == Keys.Shift) && thread == null;

			this.Cursor = Cursors.WaitCursor;
			this.InternalDebugLine = -1;
			this.InternalDebugIteration = -1;
			this.InternalDebugCondition = -1;
			// Runs to the end without stopping and blocks the form's thread until the worker
			// clears thread.
			dataSpace.Eval.Mask = MASK_DEBUG;
			this.RestartThread(NO_DEBUG_LINE_INFO);

			while (thread != null) {
				Thread.Sleep(10);
			}
			if (debugCSV) {
				List<DebugMath> results = this.dataSpace.DebugResults;
				StringBuilder clipboard = new StringBuilder();
				foreach (DebugMath dm in results) {
					// ColumnIndex -2 and -1 mark the final and initial blocks; other entries name
					// a column. Each becomes one tab-separated clipboard line with elapsed
					// milliseconds.
					switch (dm.ColumnIndex) {
						case -2: {
								clipboard.Append("\tFinalBlock\t").Append(dm.ElapsedMiliseconds).AppendLine();
								continue;
							}
						case -1: {
								clipboard.Append("\tInitBlock\t").Append(dm.ElapsedMiliseconds).AppendLine();
								continue;
							}
					}
					ColumnBase column = dataSpace.Columns[dm.ColumnIndex];
					clipboard.Append(column.Space.Text).Append("\t").Append(column.Text).Append("\t").Append(dm.ElapsedMiliseconds).AppendLine();
				}
				Clipboard.SetText(clipboard.ToString());

				MessageBox.Show("Results have been copied to clipboard.");
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Counts how often each line code is reported for rows of 0 or more during the counting
		/// pass.
		/// </summary>
		void DebugPathHandler(int line, int row, MeasureSpace measure, String localVariable, Object value) {
			if (row >= 0) {
				int count;
				if (pathCounter.TryGetValue(line, out count)) {
					pathCounter[line] = count + 1;
				}
				else {
					pathCounter.Add(line, 1);
				}
			}
		}

		/// <summary>
		/// Receives each debug event while the worker runs and decides whether to stop; with no
		/// worker it returns at once. Events with low part 0 only record variables. The row,
		/// condition and line rules are checked in turn, and a stop invokes DebugHandler on the
		/// form's thread and suspends the worker when it agrees.
		/// </summary>
		void DebugEventHandler(int line, int row, MeasureSpace measure, String localVariable, Object value) {
			if (thread == null) {
				return;
			}
			this.debugLine = line;
			this.debugRow = row;
			// After F11 the mask is 0; the first event restores it and targets the start of this
			// event's column.
			if (dataSpace.Eval.Mask == 0) {
				dataSpace.Eval.Mask = MASK_DEBUG;
				dataSpace.Eval.DebugLine = line & MASK_DEBUG;
			}
			if (measure != null) {
				debugSpace = measure;
			}
			else {
				// Events without a measure come from debug sections; their closing event (row -1)
				// returns the evaluator to Mask 0 and DebugLine 0 and does not stop.
				debugSpace = this.fakeSpace;
				// Fix no return from init
				if (row < 0) {
					dataSpace.Eval.Mask = 0;
					dataSpace.Eval.DebugLine = 0;
					return;
				}
			}
			// Low part of the line code, since '-' binds before '&': line & 2047.
			int lineInfo = (line & LINE_INFO - 1);
			switch (lineInfo) {
				// Low part 0 is a variable report: a null name clears the captured variables,
				// otherwise the value is stored.
				case 0:
					if (localVariable == null) {
						this.debugVariable.Clear();
					}
					else {
						this.debugVariable[localVariable] = value;
					}
					return;
				// Low part 1 from a measure starts a new pass through a column's first break
				// point, so earlier variables are dropped.
				case 1:
					if (measure != null) {
						this.debugVariable.Clear();
					}
					break;
			}
			if (localVariable != null) {
				this.debugVariable[localVariable] = value;
			}

			// Outside a row loop SwapToNextColumn moves on to the next column; inside one, only
			// the wanted row stops.
			if (InternalDebugIteration >= 0) {
				if (SwapToNextColumn()) {
					return;
				}
				if (row != InternalDebugIteration) {
					return;
				}
			}

			// A column change resets the condition to 0 so the reference column is looked up again
			// for the new space.
			if (InternalDebugCondition >= 0) {
				if (SwapToNextColumn()) {
					InternalDebugCondition = 0;
				}
				if (!CheckCondition()) {
					return;
				}
			}

			// Events outside a row loop skip the line check.
			if (this.InternalDebugLine > 0 && row >= 0) {
				if (line != InternalDebugLine) {
					return;
				}
			}

			// Without a synchronizing target the worker suspends without updating the form.
			ISynchronizeInvoke si = this.DebugRefreshEvent.Target != null ? this.DebugRefreshEvent.Target as ISynchronizeInvoke : null;
			if ((si == null ? true : (bool)si.Invoke(DebugRefreshEvent, null))) {
				thread.Suspend();
			}
		}

		/// <summary>
		/// Reads the condition column at the current row and compares it using cmbCondition's code.
		/// Empty or negative rows never match. A condition column in another space is reached
		/// through the debug space's reference column to that space; when none exists the condition
		/// fails.
		/// </summary>
		bool CheckCondition() {
			if (conditionColumn == null || debugRow < 0) {
				return false;
			}
			// The lookup runs once per arming; with several reference columns to the same space
			// the last one found is kept.
			if (InternalDebugCondition != Int32.MaxValue) {
				conditionReference = null;
				if (debugSpace != conditionColumn.Space) {
					for (int iRef = 0; iRef < debugSpace.LoadedColumns; iRef++) {
						if (debugSpace.Columns[iRef].ReferenceSpace == conditionColumn.Space) {
							conditionReference = debugSpace.Columns[iRef];
						}
					}
				}
				InternalDebugCondition = Int32.MaxValue;
			}
			int index = debugSpace.Index[debugRow];
			if (conditionReference != null) {
				index = conditionReference.integerData[index];
			}
			else {
				if (debugSpace != conditionColumn.Space) {
					return false;
				}
			}

			double val;
			// Doubles and decimals use all six comparisons against conditionDblValue.
			switch (conditionColumn.BasicDataType) {
				case ColumnBase.ColumnType.type_Double:
					val = conditionColumn.doubleData[index].Value;
					switch (conditionComparison) {
						case 1:
							return val < conditionDblValue;
						case 2:
							return val > conditionDblValue;
						case 3:
							return val <= conditionDblValue;
						case 4:
							return val >= conditionDblValue;
						case 5:
							return val != conditionDblValue;
						default:
							return val == conditionDblValue;
					}
				case ColumnBase.ColumnType.type_Decimal:
					// An empty decimal (Decimal.MinValue) becomes -1E307 so it compares like an
					// empty double.
					val = conditionColumn.decimalData[index].Value == Decimal.MinValue ? -1E307 : (double)conditionColumn.decimalData[index];
					switch (conditionComparison) {
						case 1:
							return val < conditionDblValue;
						case 2:
							return val > conditionDblValue;
						case 3:
							return val <= conditionDblValue;
						case 4:
							return val >= conditionDblValue;
						case 5:
							return val != conditionDblValue;
						default:
							return val == conditionDblValue;
					}
				case ColumnBase.ColumnType.type_String:
					// Strings and dimension captions support only '<>' (code 5); every other code
					// tests equality.
					return conditionComparison == 5 ? conditionColumn.stringData[index] != conditionStrValue : conditionColumn.stringData[index] == conditionStrValue;
				case ColumnBase.ColumnType.type_Int32: {
						DimensionSpace description = conditionColumn.ReferenceSpace as DimensionSpace;
						if (description != null) {
							return conditionComparison == 5 ? description.Caption[index] != conditionStrValue : description.Caption[index] == conditionStrValue;
						}
						break;
					}
			}
			return false;
		}

		/// <summary>
		/// Acts only when the last event was outside a row loop. It points DebugLine at the start
		/// of the next column in calculation order and returns true. Example: order 4, 7, 2 with
		/// the current column 7 sets DebugLine to 2 × 2048 = 4096. The last column or an unknown
		/// one gives -2048.
		/// </summary>
		bool SwapToNextColumn() {
			if (debugRow >= 0) {
				return false;
			}
			int[] order = dataSpace.Eval.CalculationOrder;
			int iterator = Array.IndexOf<int>(order, debugLine / LINE_INFO);
			int nextIndex = iterator < 0 ? -1 : ++iterator < order.Length ? order[iterator] : -1;
			dataSpace.Eval.DebugLine = nextIndex * LINE_INFO;
			return true;
		}

		/// <summary>
		/// Runs on the form's thread through Invoke and returns whether the worker should suspend.
		/// Events outside a row loop clear all stop rules and move to the next column without
		/// stopping. Otherwise it selects the column's node, updates the strip, highlights the
		/// segment, scrolls it into view, shows values and any stored error, and sets
		/// suspendPending.
		/// </summary>
		bool DebugHandler() {
			if (SwapToNextColumn()) {
				InternalDebugLine = -1;
				InternalDebugIteration = -1;
				InternalDebugCondition = -1;
				return false;
			}
			int column = debugLine / LINE_INFO;
			debugColumn = this.dataSpace.Columns[column];
			// The tree node is searched only when the debugged column changes.
			if (debugedItem == null || debugedItem.Column != debugColumn) {
				TreeItem item = treeCalcOrder.Root.Child;
				while (item != null) {
					if ((item as ColumnTreeItem).Column == debugColumn) {
						break;
					}
					item = item.NextNode;
				}
				debugedItem = item as ColumnTreeItem;
				treeCalcOrder.EnforceVisible(treeCalcOrder.CurrentNode = item);
				treeCalcOrder.Refresh();
			}
			// Total rows, space and column names are refreshed only when the column text changes.
			debugLineInfo.SetIteration(debugRow);
			if (debugLineInfo.ColumnName != debugColumn.Text) {
				debugLineInfo.TotalLine = debugSpace.LoadedRows;
				debugLineInfo.SpaceName = debugSpace.Text;
				debugLineInfo.ColumnName = debugColumn.Text;
				debugLineInfo.Refresh();
			}

			// Low part k maps to break point k − 1; the segment ends at the next break point or at
			// the end of the text.
			column = debugLine % LINE_INFO - 1;
			this.debugedStartPosition = column < debugBreakPointsCount ? debugBreakPoints[column] : codeViewer.Document.TextLength;
			this.debugedStopPosition = ++column < debugBreakPointsCount ? debugBreakPoints[column] : codeViewer.Document.TextLength;
			// The segment is cut after its first brace, so the marker does not run across block
			// boundaries; "x = 1;\n}\n" ends just after '}'.
			String chk = this.codeViewer.Document.GetText(this.debugedStartPosition, this.debugedStopPosition - this.debugedStartPosition);
			for (int i = 0; i < chk.Length; i++) {
				if (chk[i] == '}' || chk[i] == '{') {
					debugedStopPosition = this.debugedStartPosition + i + 1;
					break;
				}
			}
			marker.Offset = this.debugedStartPosition;
			marker.Length = this.debugedStopPosition - this.debugedStartPosition;
			var textArea = this.codeViewer.ActiveTextAreaControl.VScrollBar;
			int smallChange = textArea.SmallChange, actual = textArea.Value;
			// The scroll target is the segment's first line times SmallChange. Example:
			// SmallChange 15, LargeChange 300 and value 0 with the line at 25 gives target 375; 0
			// + 300 − 15 = 285 ≤ 375, so the view scrolls.
			int line = (column = this.codeViewer.Document.GetLineNumberForOffset(this.debugedStartPosition)) * smallChange;
			if ((actual > line) || (actual + textArea.LargeChange - smallChange) <= line) {
				textArea.Value = line;
			}
			this.codeViewer.Refresh();
			// Called after the editor refresh so the grid shows the row being stopped at.
			this.dataPreview.ShowValues(debugSpace, debugColumn, debugRow);

			if (debugCalculationError != null) {
				MessageBox.Show(debugCalculationError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				debugCalculationError = null;
			}

			// Tells RestartThread a suspend is coming, so a quick resume waits for it instead of
			// running ahead.
			this.suspendPending = true;
			return true;
		}
	}
}
