/*
 * Shows a log table in a modal window, with a summary of execution times and a button that copies
 * the table to the clipboard. ShowLog first writes the summary into the toolbar label. It then
 * wraps the table in a span model so that equal values running down a column can be reported as
 * one span, and shows it in a docked, read-only grid. The grid is built anew for each call and
 * taken off the form once the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;

using DalnoVo.Controls;
using DalnoVo.Controls.Grid;

using CyraVex.Controls.Grid;
using CyraVex.Resources;

namespace CyraVex.Designer.Cube {
	class LogAnalysis : Form {
		private Grid grid;
		private ToolStrip toolStrip;
		private ToolStripButton toolClipboard;
		ToolStripLabel toolInfo;

		internal LogAnalysis() {
			this.MinimizeBox = false;
			this.MinimumSize = new Size(400,200);
			this.SetBounds(100,100,800,800);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Log Analyzer";

			toolStrip = new ToolStrip();
			toolClipboard = new ToolStripButton();
			toolClipboard.Text = "Copy to clipboard";
			toolClipboard.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(),"Copy.png");
			toolClipboard.Click += new EventHandler(toolClipboard_Click);
			toolInfo = new ToolStripLabel();

			toolStrip.Items.AddRange(
				new ToolStripItem[]{
					toolClipboard,
					new ToolStripSeparator(),
					toolInfo
				});

			this.Controls.Add(toolStrip);
		}

		void toolClipboard_Click(object sender, EventArgs e) {
			if(grid!=null) {
				DataTableSpanModel dm = grid.DataModel as DataTableSpanModel;
				StringBuilder sb = new StringBuilder();
				for(int r=0;r<dm.GetRowCount();r++) {
					for(int c=0;c<dm.GetColumnCount();c++) {
						sb.Append(dm.GetValue(r,c)).Append("\t");
					}
					sb.AppendLine();
				}
				System.Windows.Forms.Clipboard.SetText(sb.ToString());
			}
		}

		void CalculateStatistics(DataTable dt) {
			int expCount = 1;
			double sum = 0.0;;
			double minTime = Double.MaxValue;
			double maxTime = 0.0;
			for(int r=0;r<dt.Rows.Count;r++) {
				DataRow dr = dt.Rows[r];
				// Only the first row with each successive number, starting from 1, is counted;
				// first-column values 1,1,2,3 count rows 0, 2 and 3, leaving expCount at 4, so the
				// average divides by 3.
				if(dr[0].Equals(expCount)) {
					double dcTime = (double) dr[1];
					sum+=dcTime;
					if(minTime>dcTime) {
						minTime = dcTime;
					}
					if(maxTime<dcTime) {
						maxTime = dcTime;
					}
					expCount++;
				}
			}
			toolInfo.Text = string.Format("Average execution time: {0:#0.###}sec. ({1:#0.###}-{2:#0.###})   Total time:{3:#0.###}sec.",sum/(expCount-1),minTime,maxTime,sum);
		}

		internal DialogResult ShowLog(DataTable logData) {
			CalculateStatistics(logData);
			grid = new Grid();
			grid.DataModel = new DataTableSpanModel(logData);
			grid.Dock = DockStyle.Fill;
			grid.Columns[0].Format.Format = "#0";
			if(logData.Columns.Count==4) {
				grid.Columns[1].Format.Format = "#0.000";
				grid.Columns[2].Width = grid.Columns[3].Width = 300;
			}
			for(int c=0;c<grid.Columns.Count;c++) {
				grid.Columns[c].Editable = false;
			}
			this.Controls.Add(grid);
			grid.BringToFront();
			DialogResult dr = ShowDialog();
			// Removing the grid keeps a later ShowLog call from stacking a second grid on the
			// form.
			this.Controls.Remove(grid);
			return dr;
		}
	}

	class DataTableSpanModel : DataTableDataModel, IDataSpanModel {
		internal DataTableSpanModel(DataTable dt):base(dt) {
		}

		/// <summary>
		/// Counts the consecutive rows from r that equal row r in column c; values 5,5,5,7 at r=0
		/// stop nrow at 3, a span of 3.
		/// </summary>
		public int GetRowSpanAt(int r,int c) {
			int nrow = r;
			if(DataRow!=null) {
				DataRow[] rows = DataRow;
				Object o = rows[r][c];
				while(++nrow<rows.Length && o.Equals(rows[nrow][c]));
			} else {
				DataRowCollection rows = DataTable.Rows;
				Object o = rows[r][c];
				while(++nrow<rows.Count && o.Equals(rows[nrow][c]));
			}
			return nrow-r;
		}
		
		internal Object GetValue(int r,int c) {
			if(DataRow!=null) {
				return DataRow[r][c];
			}
			return DataTable.Rows[r][c];
		}
	}
}
