/*
 * Shows at most 1000 rows from an external source in a read-only grid dialog. ShowData builds a
 * DataViewer and calls PrepareData, and only shows the dialog when that returns true; the using
 * block then disposes the form together with its DataTable. PrepareData copies the reader's
 * columns and rows into the DataTable, binds it to a grid and gives numeric columns a format and
 * right alignment. NumericFormat turns a format pattern into a composite string for string.Format.
 */
using System;
using System.Reflection;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.ComponentModel;

using DalnoVo.Controls.Grid;

using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	internal class DataViewer : System.Windows.Forms.Form
	{
		internal DataViewer()
		{
			this.MinimumSize = new System.Drawing.Size(300, 200);
			this.SetBounds(100, 100, 800, 600);
			td = new DataTable();
		}

		internal bool PrepareData(ExternalSource source)
		{
			Grid grid = null;
			DbDataReader reader = null;
			bool bResult = false;

			// With no connection or no definition it returns false without showing any message.
			if (string.IsNullOrEmpty(source.SourceConnection) || string.IsNullOrEmpty(source.SourceDefinition)) return bResult;

			try
			{
				// Macros are reset only when both parent levels exist.
				if ((source.Parent != null) && (source.Parent.Parent != null))
					source.Parent.Parent.Macros.ResetValues();

				reader = source.GetData(CommandBehavior.Default);

				// A null reader becomes an exception carrying SourceError, so the catch block
				// shows that text in the error box.
				if (reader == null)
					throw new ApplicationException(source.SourceError);

				int colNum = reader.FieldCount;
				for (int i = 0; i < colNum; i++)
					td.Columns.Add(reader.GetName(i), reader.GetFieldType(i));

				int readCount = 0;
				while (reader.Read())
				{
					DataRow newRow = td.NewRow();
					for (int i = 0; i < colNum; i++)
						newRow[i] = reader.GetValue(i);
					td.Rows.Add(newRow);

					// The pre-increment stops the loop after the 1000th row is added, so readCount
					// is 1000 there and the title reports it.
					if (++readCount >= 1000) break;
				}
				this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "resultLimit", readCount);
				grid = new Grid();
				grid.DataModel = new CyraVex.Controls.Grid.DataTableDataModel(td); //Binding of data
				for (int i = 0; i < colNum; i++)
				{
					GridColumn column = grid.Columns[i];
					DataColumn dc = td.Columns[i];
					column.Editable = false;
					// Only the listed type names get a NumericFormat; any other type keeps the
					// grid's default format.
					switch (dc.DataType.Name)
					{
						case "Double":
						case "Single":
						case "Decimal":
							column.Format = new NumericFormat();
							column.Format.Format = "#0.00";
							column.Align = GridColumn.Alignment.Right;
							break;
						case "Int32":
						case "Int64":
						case "Byte":
							column.Format = new NumericFormat();
							column.Align = GridColumn.Alignment.Right;
							break;
					}
				}

				grid.Dock = System.Windows.Forms.DockStyle.Fill;
				this.Controls.Add(grid);

				bResult = true;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "resultError"),
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}

			// This runs after the catch, so the source and the reader are closed on both the
			// success and the error paths.
			source.Close();
			if (reader != null)
				reader.Close();

			return bResult;
		}

		protected override void Dispose(bool disposing)
		{
			if (td != null)
				td.Dispose();

			base.Dispose(disposing);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape with no modifier keys closes the dialog, and the key is still passed on to
			// the base handler.
			if (ModifierKeys == Keys.None && keyData == Keys.Escape)
			{
				this.Close();
			}
			return base.ProcessDialogKey(keyData);
		}

		private DataTable td;
	}

	internal class NumericFormat : DalnoVo.Controls.Grid.IValueFormat
	{
		public string Format
		{
			get { return format; }
			set
			{
				format = value;
				// For example "#0.00" gives "{0:#0.00}", so 3.14159 shows as "3.14", while null
				// gives "{0:}".
				optFormat = "{0:" + (format != null ? format : string.Empty) + "}";
			}
		}

		public string ToString(object value)
		{
			return string.Format(optFormat, value);
		}

		string format = "#0";
		string optFormat = "{0:#0}";
	}

	public static class DataViewerRunner
	{
		[CLSCompliant(false)]
		public static void ShowData(ExternalSource source)
		{
			using (DataViewer data = new DataViewer())
			{
				if (data.PrepareData(source))
				{
					data.ShowDialog();
				}
			}
		}
	}
}
