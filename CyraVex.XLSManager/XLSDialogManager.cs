using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using CyraVex.DataEngine;

namespace CyraVex.XLSManager
{
    using DataSpace = CyraVex.DataEngine.DataSpace;

    /// <summary>
    /// The cube's Excel form: a data space's measure data as an .xls workbook a user fills in, one
    /// sheet a measure space, a header row of column texts, then one row a data row (dimension
    /// columns as their members' captions, numeric columns as numbers, a missing value blank).
    /// The import reads the numeric cells of such a workbook back into the same rows.
    /// </summary>
    public static class XLSDialogManager
    {
        /// <summary>Asks for a file and writes the form to it; the file's name, or null when cancelled.</summary>
        public static string ShowExportDialog(DataSpace dataSpace)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = Resources.Text.Get("Document.Type.Xls") + "|*.xls";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                HSSFWorkbook workbook = new HSSFWorkbook();
                foreach (MeasureSpace measure in dataSpace.Measures)
                {
                    ISheet sheet = workbook.CreateSheet();
                    List<ColumnBase> columns = FormColumns(measure);
                    IRow header = sheet.CreateRow(0);
                    for (int c = 0; c < columns.Count; c++)
                        header.CreateCell(c).SetCellValue(columns[c].Text ?? columns[c].Name);
                    for (int r = 0; r < measure.LoadedRows; r++)
                    {
                        IRow row = sheet.CreateRow(r + 1);
                        for (int c = 0; c < columns.Count; c++)
                        {
                            ColumnBase column = columns[c];
                            if (column.ReferenceSpace is DimensionSpace)
                                row.CreateCell(c).SetCellValue(((DimensionSpace)column.ReferenceSpace).Caption[column.integerData[r]]);
                            else if (column.doubleData[r].Value != doubleType.NULL_DOUBLE)
                                row.CreateCell(c).SetCellValue(column.doubleData[r].Value);
                        }
                    }
                }
                using (FileStream file = File.Create(dialog.FileName))
                    workbook.Write(file);
                return dialog.FileName;
            }
        }

        /// <summary>Asks for a form written by ShowExportDialog and writes its numbers back into the data space.</summary>
        public static void ShowImportDialog(DataSpace dataSpace)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Resources.Text.Get("Document.Type.Xls") + "|*.xls";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                HSSFWorkbook workbook;
                using (FileStream file = File.OpenRead(dialog.FileName))
                    workbook = new HSSFWorkbook(file);
                for (int m = 0; m < dataSpace.Measures.Length && m < workbook.NumberOfSheets; m++)
                {
                    MeasureSpace measure = dataSpace.Measures[m];
                    ISheet sheet = workbook.GetSheetAt(m);
                    List<ColumnBase> columns = FormColumns(measure);
                    for (int r = 0; r < measure.LoadedRows; r++)
                    {
                        IRow row = sheet.GetRow(r + 1);
                        for (int c = 0; c < columns.Count && row != null; c++)
                        {
                            if (columns[c].ReferenceSpace is DimensionSpace)
                                continue;
                            ICell cell = row.GetCell(c);
                            if (cell == null || cell.CellType == CellType.Blank)
                                columns[c].doubleData[r].Value = doubleType.NULL_DOUBLE;
                            else if (cell.CellType == CellType.Numeric)
                                columns[c].doubleData[r].Value = cell.NumericCellValue;
                        }
                    }
                }
            }
        }

        /// <summary>The columns of a measure space the form holds: its dimensions and its numbers.</summary>
        static List<ColumnBase> FormColumns(MeasureSpace measure)
        {
            List<ColumnBase> columns = new List<ColumnBase>();
            for (int i = 0; i < measure.LoadedColumns; i++)
            {
                ColumnBase column = measure.Columns[i];
                if (column.ReferenceSpace is DimensionSpace || (column.DataType == ColumnBase.ColumnType.type_Double && column.doubleData != null))
                    columns.Add(column);
            }
            return columns;
        }
    }
}
