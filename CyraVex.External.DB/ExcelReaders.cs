/*
 * Loads one worksheet of an .xls or .xlsx file into a DataTable. The subclasses only choose the
 * NPOI workbook class. GetData opens the file named by the source's connection after macro
 * expansion, builds columns from the first row and reads every later row through CellValue. It
 * then narrows each column's type from the values it saw. SingleRow stops after the first data
 * row, and SchemaOnly returns typed columns but no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CyraVex.Document.Template.ExternalDataSpace;
using NPOI.SS.UserModel;

namespace CyraVex.External.DB
{
    /// <summary>
    /// Reads one sheet of a workbook into a table (NPOI). The source's definition holds the sheet
    /// name (empty: the first sheet) and the header option: 0 the first row names the columns,
    /// 1 there is no header row (columns F1, F2, ...).
    /// </summary>
    internal abstract class WorkbookReader
    {
        protected abstract IWorkbook Open(Stream stream);

        public DataTable GetData(ExternalSource source, CommandBehavior state)
        {
            string[] param = source.GetParams(2);
            // Any value other than "1", including an empty one, means the first row holds the
            // column names.
            bool headers = param[1] != "1";
            using (FileStream stream = new FileStream(source.ApplyMacro(source.SourceConnection).Trim(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                IWorkbook workbook = Open(stream);
                ISheet sheet = string.IsNullOrEmpty(param[0]) ? workbook.GetSheetAt(0) : workbook.GetSheet(param[0]);
                if (sheet == null)
                    throw new ArgumentException("Sheet not found: " + param[0]);
                DataTable table = new DataTable(sheet.SheetName);
                int first = sheet.FirstRowNum;
                IRow head = sheet.GetRow(first);
                // Only the first row sets the column count. LastCellNum is one past its last cell,
                // so a first row with cells A to C gives 3, and cells further right in later rows
                // are dropped.
                int columns = head == null ? 0 : head.LastCellNum;
                for (int i = 0; i < columns; i++)
                {
                    ICell cell = headers ? head.GetCell(i) : null;
                    string name = cell == null ? "F" + (i + 1) : cell.ToString();
                    // A repeated header gets its position appended, so a second "Total" in the
                    // fourth column becomes "Total_4". Columns start as object so that any cell
                    // value fits before the types are narrowed.
                    table.Columns.Add(table.Columns.Contains(name) ? name + "_" + (i + 1) : name, typeof(object));
                }
                DataFormatter formatter = new DataFormatter();
                List<object[]> rows = new List<object[]>();
                // Without headers the first row is data too. Null rows, which are blank lines in
                // the sheet, are skipped rather than added empty.
                for (int r = headers ? first + 1 : first; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                        continue;
                    object[] values = new object[columns];
                    for (int i = 0; i < columns; i++)
                        values[i] = CellValue(row.GetCell(i), formatter);
                    rows.Add(values);
                    if (state == CommandBehavior.SingleRow)
                        break;
                }
                // A column whose cells are all of one kind (numbers, dates, booleans, texts) takes
                // that type, as the CSV source types its columns; mixed cells stay objects.
                for (int i = 0; i < columns; i++)
                {
                    Type type = null;
                    foreach (object[] values in rows)
                        if (values[i] != DBNull.Value)
                            type = type == null || type == values[i].GetType() ? values[i].GetType() : typeof(object);
                    if (type != null)
                        table.Columns[i].DataType = type;
                }
                if (state != CommandBehavior.SchemaOnly)
                    foreach (object[] values in rows)
                        table.Rows.Add(values);
                return table;
            }
        }

        private static object CellValue(ICell cell, DataFormatter formatter)
        {
            if (cell == null)
                return DBNull.Value;
            // A formula cell is read by the result cached in the workbook, and no formula is
            // evaluated here.
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    // Numbers in a date format come out as DateTime, and other numbers as double.
                    return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                case CellType.Blank:
                    return DBNull.Value;
                case CellType.String:
                    return cell.StringCellValue;
                default:
                    // The remaining kinds, such as error cells, become the text that DataFormatter
                    // displays.
                    return formatter.FormatCellValue(cell);
            }
        }
    }

    /// <summary>Excel 97-2003 (.xls) sheets.</summary>
    internal class XLSReader : WorkbookReader
    {
        protected override IWorkbook Open(Stream stream) { return new NPOI.HSSF.UserModel.HSSFWorkbook(stream); }
    }

    /// <summary>Excel 2007 and later (.xlsx) sheets.</summary>
    internal class XLSXReader : WorkbookReader
    {
        protected override IWorkbook Open(Stream stream) { return new NPOI.XSSF.UserModel.XSSFWorkbook(stream); }
    }
}
