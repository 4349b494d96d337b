/*
 * Writes a Cube's grid to an .xlsx workbook through the Open XML SDK. Export snapshots the cube
 * layout and builds a stylesheet with one template cell per cube column. It then streams a single
 * worksheet: column widths, the header rows, one body row per vertical position (or one per
 * measure), and finally the merged-cell ranges. Template cells are shared: each write sets a value
 * and serializes the cell at once. mergeHeight and mergeWidth first track column spans in
 * ExportHeader, then row spans in the body, and both feed the one mergeList written after the
 * sheet data.
 */
using System;
using System.Collections.Generic;

using CyraVex.Controls.Cube;
using CyraVex.DataEngine;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using System.Threading;
using System.Globalization;
using System.Xml;
using C = System.Drawing.Color;



namespace CyraVex.CubeExporter
{
    /// <summary>
    /// One instance can run Export more than once, because InitComponents clears the merge list and
    /// the format cache first. DoNotMergeCells must be set before Export is called.
    /// </summary>
    public class ExcelExporterXLSX : ICubeExport
    {
        /// <summary>
        /// Written instead of a date when a date column aggregated with First covers more than one
        /// position.
        /// </summary>
        private const string FAKE_DATE = "-/-";
        /// <summary>
        /// Text written whenever an aggregate returns positive infinity.
        /// </summary>
        private const string SET_OF_VALUES = "[...]";
        /// <summary>
        /// First bit of the row-level flags in a plusTable entry. PrintoutHorizontalDimension tests
        /// bits upward from here, while ExportHeader tests column levels from bit 0.
        /// </summary>
        private const int SECOND_DIM = 0x00010000;
        /// <summary>
        /// Multiplies cube column widths to get Excel column widths; for example, a width of 140
        /// becomes about 20.
        /// </summary>
        private const double EXCEL_SCALE = 0.142857;

        /// <summary>
        /// Template elements reused for every write. OpenXmlWriter serializes an element when it is
        /// written, so one object can carry a new value for each cell.
        /// </summary>
        Row rowTemplate;
        /// <summary>
        /// Style 2 (solid grey fill) marks a body cell whose record range is empty, or a summary of
        /// a non-numeric column.
        /// </summary>
        Cell emptyCell;
        /// <summary>
        /// Style 1 (thin border, set in InitComponents) fills label slots that are padding or are
        /// covered by a merge. Cells carry no reference, so each slot must still be written to keep
        /// later cells in their columns.
        /// </summary>
        Cell emptyDimension;
        Cell stringCell;
        Cell numericCell;
        /// <summary>
        /// Template for measure-name cells, styled from the first measure column in PrepareStyles.
        /// </summary>
        Cell measureCell;

        private Cube cube;
        private CubeDocumentBase cubeDocument;

        /// <summary>
        /// Its Index is passed as the first argument of every aggregate and calculation call.
        /// </summary>
        private MeasureSpace currentMeasure;

        /// <summary>
        /// Measures per column group across (all measures when shown in columns, otherwise 1);
        /// measureCountVert is the per-row counterpart.
        /// </summary>
        private int measureCountHoriz;
        private int measureCountVert;

        private bool showMeasureInColumn;

        /// <summary>
        /// Highest zero-based row-label level; the left label block spans maximalHorizontal + 1
        /// columns.
        /// </summary>
        private int maximalHorizontal;
        /// <summary>
        /// Number of column groups. hColumnScroll maps each group to the entry looked up through
        /// currentMeasure.Index for its plusTable flags.
        /// </summary>
        private int hScrollCount;
        private int[] hColumnScroll;

        /// <summary>
        /// Number of column-header levels, one header row each. This is a count, whereas
        /// maximalHorizontal is a highest index.
        /// </summary>
        private int maximalVertical;
        /// <summary>
        /// Number of body positions. A non-negative vColumnScroll entry indexes plusTable; a
        /// negative one marks a subtotal row whose level is the entry divided by -1024.
        /// </summary>
        private int vScrollCount;
        private int[] vColumnScroll;

        /// <summary>
        /// Per-entry bit flags. A clear bit at a level makes the exporter write that level's label,
        /// pad the deeper levels with blanks and merge across them.
        /// </summary>
        private int[] plusTable;
        /// <summary>
        /// Record boundaries laid out group by group, vScrollCount entries per group. A row's
        /// records run from its entry up to the next non-negative entry. A negative entry is the
        /// bitwise complement of a subtotal row's start.
        /// </summary>
        private int[] matrixScroll;

        /// <summary>
        /// Dual-use per-level trackers with 16 slots. In the header, mergeWidth holds a span's
        /// start column and mergeHeight its row count. In the body, mergeHeight holds a span's
        /// start row and mergeWidth its extra columns.
        /// </summary>
        private int[] mergeHeight;
        private int[] mergeWidth;
        private List<MergedRegion> mergeList;

        /// <summary>
        /// Template cell per cube column index; the entry stays null for columns that are neither
        /// dimension nor measure.
        /// </summary>
        List<Cell> cellList;
        /// <summary>
        /// Maps a .NET format string to the numbering-format id already created for it.
        /// </summary>
        Dictionary<string, uint> formatList;
        /// <summary>
        /// Copy of the current culture with '.' forced as the decimal separator, used only to build
        /// Excel format codes.
        /// </summary>
        private CultureInfo invariantFormat;
        private bool doNotMerge;

        /// <summary>
        /// A null or empty value drops the CellValue, so the cell keeps the column's style but
        /// shows nothing.
        /// </summary>
        private void WriteCell(OpenXmlWriter writer, string value, int cellIndex)
        {
            Cell cell = cellList[cellIndex];
            cell.CellValue = (string.IsNullOrEmpty(value)) ? null : new CellValue(value);
            writer.WriteElement(cell);
        }

        /// <summary>
        /// Same as WriteCell, but with an explicit template, used for the fixed texts FAKE_DATE and
        /// SET_OF_VALUES.
        /// </summary>
        private void WriteStringCell(OpenXmlWriter writer, string value, Cell cell)
        {
            cell.CellValue = (string.IsNullOrEmpty(value)) ? null : new CellValue(value);
            writer.WriteElement(cell);
        }

        /// <summary>
        /// numericCell has no style index, so counts and ranges appear in the default format rather
        /// than the column's number format. XmlConvert gives culture-free text, e.g. 1234.5 stays
        /// "1234.5".
        /// </summary>
        private void WriteNumericCell(OpenXmlWriter writer, double value)
        {
            numericCell.CellValue = new CellValue(XmlConvert.ToString(value));
            writer.WriteElement(numericCell);
        }


        /// <summary>
        /// Writes one value cell for a Double or Decimal measure over the records from
        /// startPosition to stopPosition. A set Calculation delegate takes precedence over the
        /// column's own aggregation. NaN leaves converted null, which produces an empty styled
        /// cell.
        /// </summary>
        private void OutputDouble(OpenXmlWriter writer, int startPosition, int stopPosition, CubeColumn cubeColumn)
        {
            double value;
            string converted = null;

            ColumnBase column = cubeColumn.Column;

            if (column.ExternalType != ColumnBase.ExternalTypeEnum.typeDate)
            {
                if (cubeColumn.Calculation != null)
                {
                    value = cubeColumn.Calculation(currentMeasure.Index, startPosition, stopPosition);
                }
                else
                    if (column.DataType == ColumnBase.ColumnType.type_Int32)
                {
                    value = column.AggregateByReference(currentMeasure.Index, startPosition, stopPosition, cubeColumn.DataColumn, cubeColumn.Aggregation);
                }
                else
                {
                    value = column.Aggregate(currentMeasure.Index, startPosition, stopPosition, cubeColumn.Aggregation);
                }

                if (!double.IsNaN(value))
                {
                    if (double.IsPositiveInfinity(value))
                    {
                        WriteStringCell(writer, SET_OF_VALUES, stringCell);
                        return;
                    }
                    else
                    {
                        // With a dictionary the number is replaced by its description text;
                        // otherwise invariant text is stored and displayed through the column's
                        // number format.
                        converted = column.Dictionary == null ? XmlConvert.ToString(value) : column.Dictionary.GetDescription(value);
                    }
                }
            }
            else
            {
                // Date columns take the same Calculation-or-Aggregate choice as other columns, but
                // their result is rendered in one of three ways below.
                value = cubeColumn.Calculation == null ? 
                      column.Aggregate(currentMeasure.Index, startPosition, stopPosition, cubeColumn.Aggregation) :
                      cubeColumn.Calculation(currentMeasure.Index, startPosition, stopPosition);

                if (!double.IsNaN(value))
                {
                    AggregateFunction function = cubeColumn.Aggregation;
                    switch (function)
                    {
                        // These aggregates yield counts or spans rather than dates, so they bypass
                        // the date-formatted template.
                        case AggregateFunction.Count:
                        case AggregateFunction.UniqueCount:
                        case AggregateFunction.Range:
                            WriteNumericCell(writer, value);
                            return;

                        case AggregateFunction.First:
                            // First over more than one position gets the FAKE_DATE placeholder
                            // instead of one of the dates.
                            if (startPosition + 1 < stopPosition)
                            {
                                WriteStringCell(writer, FAKE_DATE, stringCell);
                                return;
                            }
                            else
                            {
                                // Adds 2 and drops the fraction, e.g. 45000.75 becomes "45002",
                                // which the column's yyyy/mm/dd format then displays.
                                converted = ((int)(value + 2.0)).ToString();
                            }
                            break;

                        default:
                            converted = ((int)(value + 2.0)).ToString();
                            break;
                    }
                }
            }

            WriteCell(writer, converted, cubeColumn.DataIndex);
        }

        /// <summary>
        /// Writes a String column's aggregate, or a dimension aggregate for other types, translated
        /// through the column's dictionary when one is set.
        /// </summary>
        private void OutpuString(OpenXmlWriter writer, int startPosition, int stopPosition, CubeColumn cubeColumn)
        {
            String value = null;

            ColumnBase column = cubeColumn.Column;

            if (column.DataType == ColumnBase.ColumnType.type_String)
            {
                value = column.AggregateForString(currentMeasure.Index, startPosition, stopPosition, cubeColumn.Aggregation);
            }
            else
            {
                value = column.AggregateForDimension(currentMeasure.Index, startPosition, stopPosition, cubeColumn.Aggregation);
            }

            if (column.Dictionary != null)
            {
                value = column.Dictionary.GetDescription(value);
            }

            WriteCell(writer, value, cubeColumn.DataIndex);
        }

        /// <summary>
        /// Writes the cell for an Int32 measure column. A column flagged reference_Measure
        /// aggregates the values of its DataColumn; any other Int32 column writes the first
        /// dimension value in the range. When DataColumn is null, or the numeric result is NaN, the
        /// cell is written empty.
        /// </summary>
        private void OutputDimension(OpenXmlWriter writer, int startPosition, int stopPosition, CubeColumn cubeColumn)
        {
            string converted = null;

            ColumnBase column = cubeColumn.Column;
            if ((column.Type & ColumnBase.ColumnType.reference_Measure) == ColumnBase.ColumnType.reference_Measure)
            {
                ColumnBase byColumn = cubeColumn.DataColumn;
                if (byColumn != null)
                {
                    if (byColumn.DataType == ColumnBase.ColumnType.type_String)
                    {
                        converted = column.AggregateByReferenceForString(currentMeasure.Index, startPosition, stopPosition, byColumn, cubeColumn.Aggregation);
                        if (byColumn.Dictionary != null)
                        {
                            converted = byColumn.Dictionary.GetDescription(converted);
                        }
                    }
                    else
                    {
                        double value = column.AggregateByReference(currentMeasure.Index, startPosition, stopPosition, byColumn, cubeColumn.Aggregation);
                        if (!double.IsNaN(value))
                        {
                            // value.ToString(Format) follows the current culture. The text lands
                            // in a String cell unless the column aggregates with Count or
                            // UniqueCount (see AddStyle).
                            converted = (byColumn.Dictionary != null) ? byColumn.Dictionary.GetDescription(value) : value.ToString(cubeColumn.Format);
                        }
                    }
                }
            }
            else
            {
                converted = column.AggregateForDimension(currentMeasure.Index, startPosition, stopPosition, AggregateFunction.First);
            }

            WriteCell(writer, converted, cubeColumn.DataIndex);
        }

        /// <summary>
        /// Writes one subtotal cell. matrixPosition is the negative vColumnScroll entry of the row:
        /// its low byte picks the aggregate function, and division by -1024 picks the horizontal
        /// level. Only Double and Decimal columns get a value; others get the grey empty cell.
        /// </summary>
        private void OutputSummary(OpenXmlWriter writer, int startPosition, int stopPosition, CubeColumn cubeColumn, int matrixPosition)
        {
            ColumnBase column = cubeColumn.Column;

            if ((column.DataType != ColumnBase.ColumnType.type_Double) && (column.DataType != ColumnBase.ColumnType.type_Decimal))
            {
                writer.WriteElement(emptyCell);
                return;
            }

            // Integer division truncates toward zero, e.g. -2048 / -1024 gives level 2.
            int subSumIndex = matrixPosition / -1024;
            AggregateFunction function = (AggregateFunction)(matrixPosition & 0x00ff);
            if (function == AggregateFunction.Inherit)
            {
                function = cubeColumn.Aggregation;
            }

            double value;
            // Functions below 16 aggregate the range directly, and -1 means the column's
            // Calculation delegate. Higher values go through SuperAggregate over the horizontal
            // dimension column at subSumIndex.
            if ((int)function < 16)
            {
                value = ((int)function == -1) ? cubeColumn.Calculation(currentMeasure.Index, startPosition, stopPosition) :
                                column.Aggregate(currentMeasure.Index, startPosition, stopPosition, function);
            }
            else
            {
                value = cubeColumn.Calculation == null ?
                              column.SuperAggregate(currentMeasure.Index, startPosition, stopPosition, cubeColumn.Aggregation, currentMeasure.Columns[cubeDocument.HorizontalColumn[subSumIndex]], function, subSumIndex) :
                              cubeColumn.SuperAggregate(currentMeasure.Index, startPosition, stopPosition, currentMeasure.Columns[cubeDocument.HorizontalColumn[subSumIndex]], function);
            }

            if (double.IsNaN(value))
            {
                WriteCell(writer, null, cubeColumn.DataIndex);
                return;
            }

            if (double.IsPositiveInfinity(value))
            {
                WriteStringCell(writer, SET_OF_VALUES, stringCell);
                return;
            }

            // Masking removes the high-order flags, so flagged forms of Count, UniqueCount and
            // Range still reach the numeric branch.
            function &= AggregateFunction.LowOrderMask;

            switch (function)
            {
                case AggregateFunction.Count:
                case AggregateFunction.UniqueCount:
                case AggregateFunction.Range:
                    WriteNumericCell(writer, value);
                    break;

                default:
                    if (column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
                    {
                        // The same +2 shift OutputDouble applies to dates, so subtotal dates match
                        // the detail rows.
                        value += 2.0;
                    }
                    WriteCell(writer, XmlConvert.ToString(value), cubeColumn.DataIndex);
                    break;
            }
        }

        /// <summary>
        /// Writes the value cells of one body row for every column group, with one cell per measure
        /// in measureList per group. Empty ranges give grey cells, non-negative starts give detail
        /// aggregates, and negative starts give subtotals.
        /// </summary>
        private void ExportVerticalDimension(OpenXmlWriter writer, int row, List<CubeColumn> measureList)
        {
            for (int sub = 0; sub < hScrollCount; sub++)
            {
                // Entries are grouped by column group, so group sub starts at sub * vScrollCount;
                // e.g. with 10 rows, group 2 row 3 is entry 23.
                int position = sub * vScrollCount + row;
                int startPosition = matrixScroll[position];
                int stopPosition = matrixScroll[++position];
                // Negative entries belong to subtotal rows, so the stop boundary is the next
                // non-negative entry.
                while (stopPosition < 0)
                {
                    stopPosition = matrixScroll[++position];
                }

                // An empty range still writes one cell per measure so that later groups stay in
                // their columns.
                if (startPosition == stopPosition)
                {
                    for (int index = 0; index < measureList.Count; index++)
                    {
                        writer.WriteElement(emptyCell);
                    }
                    continue;
                }

                if (startPosition >= 0)
                {
                    for (int index = 0; index < measureList.Count; index++)
                    {
                        CubeColumn cubeColumn = measureList[index];
                        switch (cubeColumn.Column.DataType)
                        {
                            case ColumnBase.ColumnType.type_Double:
                            case ColumnBase.ColumnType.type_Decimal:
                                OutputDouble(writer, startPosition, stopPosition, cubeColumn);
                                break;

                            case ColumnBase.ColumnType.type_String:
                                OutpuString(writer, startPosition, stopPosition, cubeColumn);
                                break;

                            case ColumnBase.ColumnType.type_Int32:
                                OutputDimension(writer, startPosition, stopPosition, cubeColumn);
                                break;
                        }
                    }
                }
                else
                {
                    // Restores the subtotal's real start, e.g. ~(-6) is 5.
                    startPosition = ~startPosition;
                    position = sub * vScrollCount + row;
                    // position % vScrollCount equals row here, so this is the row's own
                    // vColumnScroll entry.
                    int superAggregateIndex = vColumnScroll[position % vScrollCount];

                    for (int index = 0; index < measureList.Count; index++)
                    {
                        OutputSummary(writer, startPosition, stopPosition, measureList[index], superAggregateIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the measure part of a body row. With measures in columns, one row holds every
        /// measure side by side. Otherwise each measure gets its own row, led by a measure-name
        /// cell; the first reuses the row opened by the caller, and the caller closes the last.
        /// </summary>
        private void ExportMeasureDimension(OpenXmlWriter writer, int row, int outputRow)
        {
            if (cube.ShowMeasureInColumn)
            {
                List<CubeColumn> measureList;

                measureList = new List<CubeColumn>();
                for (int index = 0; index < cubeDocument.MeasureCount; index++)
                {
                    measureList.Add(cubeDocument.cubeColumn[cubeDocument.MeasureColumn[index]]);
                }
                ExportVerticalDimension(writer, row, measureList);
            }
            else
            {
                List<CubeColumn> measureList = new List<CubeColumn>();

                for (int i = 0; i < cubeDocument.MeasureCount; i++)
                {
                    if (i > 0)
                    {
                        // Closes the previous measure's row and opens the next;
                        // ExportHorizontalDimension still advances outputRow by MeasureCount for
                        // the whole block.
                        writer.WriteEndElement();
                        writer.WriteStartElement(rowTemplate);
                        if (doNotMerge)
                        {
                            // Without merging, every row repeats the labels, written as if at
                            // outputRow + i.
                            PrintoutHorizontalDimension(writer, row, outputRow + i);
                        }
                        else
                        {
                            // With merging, blanks are written; mergeHeight keeps its start rows,
                            // so CompleteRow later spans these rows under the first row's labels.
                            for (int j = 0; j <= maximalHorizontal; j++)
                            {
                                writer.WriteElement(emptyDimension);
                            }
                        }
                    }

                    measureList.Clear();
                    measureList.Add(cubeDocument.cubeColumn[cubeDocument.MeasureColumn[i]]);

                    WriteStringCell(writer, measureList[0].ToString(), measureCell);

                    ExportVerticalDimension(writer, row, measureList);
                }
            }
        }

        /// <summary>
        /// Records the pending body merges from level rightward and restarts them at outputRow. A
        /// span at level i covers column i through i + mergeWidth[i] and rows mergeHeight[i]
        /// through outputRow - 1. For example, start row 3, outputRow 6 and width 0 give A3:A5. A
        /// single-row, single-column span is not recorded.
        /// </summary>
        void CompleteRow(int outputRow, int level)
        {
            for (int i = level; i <= maximalHorizontal; i++)
            {
                if ((outputRow - mergeHeight[i] > 1) || (mergeWidth[i] > 0))
                {
                    mergeList.Add(new MergedRegion(i, mergeHeight[i], i + mergeWidth[i], outputRow - 1));
                }

                // A widened label already covers the columns to its right, so deeper levels hold
                // no separate span.
                if (mergeWidth[i] > 0)
                {
                    break;
                }
            }

            // All levels from level onward start fresh at outputRow with no width.
            for (int i = level; i <= maximalHorizontal; i++)
            {
                mergeHeight[i] = outputRow;
                mergeWidth[i] = 0;
            }
        }

        /// <summary>
        /// Writes the left label cells of body row row, always maximalHorizontal + 1 cells.
        /// NextHeader's bits mark the levels whose label starts on this row. Those levels close
        /// their pending merges and write the label; the others write blanks that extend the span
        /// from above. Without merging, every level is treated as starting, so in the body only
        /// spans wider than one column are recorded.
        /// </summary>
        private void PrintoutHorizontalDimension(OpenXmlWriter writer, int row, int outputRow)
        {
            int header = cube.NextHeader(row, 1);
            int specialDimensionIndex;
            specialDimensionIndex = vColumnScroll[row];

            if (specialDimensionIndex >= 0)
            {
                int specialColumns = plusTable[specialDimensionIndex];
                int mask = 0x00000001;

                int maxLevel = maximalHorizontal;
                int level;
                int levelMask;

                for (level = 0, levelMask = SECOND_DIM; level <= maxLevel; level++)
                {
                    if (doNotMerge || ((header & mask) > 0))
                    {
                        CompleteRow(outputRow, level);

                        WriteCell(writer, cube.Header[level], cubeDocument.HorizontalColumn[level]);
                        // A clear plusTable bit stretches this label across the remaining levels.
                        // The blanks pad the row, and mergeWidth makes the next CompleteRow merge
                        // them.
                        if (((specialColumns & levelMask) == 0) && (level < maxLevel))
                        {
                            for (int i = level; i < maxLevel; i++)
                            {
                                writer.WriteElement(emptyDimension);
                            }
                            mergeWidth[level] = maxLevel - level;
                            break;
                        }
                    }
                    else
                    {
                        writer.WriteElement(emptyDimension);
                    }

                    mask <<= 1;
                    levelMask <<= 1;
                }
            }
            else
            {
                // Subtotal row. The labels from firstCell through the subtotal level are written,
                // and the label at that level is widened to the last label column; e.g. level 1
                // with maximalHorizontal 3 gives 1 + 1 + 2 = 4 cells.
                int specialIndex = specialDimensionIndex / -1024;

                int firstCell;
                // When merging, levels left of the subtotal level are left blank so that the spans
                // above continue through this row.
                firstCell = doNotMerge ? 0 : specialIndex;
                CompleteRow(outputRow, firstCell);

                for (int i = 0; i < firstCell; i++)
                {
                    writer.WriteElement(emptyDimension);
                }

                for (int i = firstCell; i <= specialIndex; i++)
                {
                    WriteCell(writer, cube.Header[i], cubeDocument.HorizontalColumn[i]);
                }

                for (int i = specialIndex; i < maximalHorizontal; i++)
                {
                    writer.WriteElement(emptyDimension);
                }

                mergeWidth[specialIndex] = maximalHorizontal - specialIndex;
            }
        }

        /// <summary>
        /// Writes the header rows, then every body row, then closes all open body merges. outputRow
        /// is the 1-based sheet row of the body row being written.
        /// </summary>
        private void ExportHorizontalDimension(OpenXmlWriter writer)
        {
            int outputRow = ExportHeader(writer) + 1;

            // Resets the trackers after ExportHeader used them for column spans, so body spans
            // start at the first body row.
            for (int i = 0; i < mergeHeight.Length; i++)
            {
                mergeHeight[i] = outputRow;
                mergeWidth[i] = 0;
            }

            int multipleRows = showMeasureInColumn ? 1 : cubeDocument.MeasureCount;

            for (int i = 0; i < vScrollCount; i++)
            {
                writer.WriteStartElement(rowTemplate);

                PrintoutHorizontalDimension(writer, i, outputRow);
                ExportMeasureDimension(writer, i, outputRow);


                outputRow += multipleRows;

                writer.WriteEndElement();
            }

            // Flushes the merges still open after the last row.
            CompleteRow(outputRow, 0);
        }

        /// <summary>
        /// Writes the mergeCells element, which the worksheet needs after sheetData; the element is
        /// skipped when no region was recorded. One MergeCell object is reused because each write
        /// serializes it.
        /// </summary>
        private void ExportMergedRegions(OpenXmlWriter writer)
        {
            if (mergeList.Count > 0)
            {
                writer.WriteStartElement(new MergeCells());

                MergeCell cell = new MergeCell();

                foreach (MergedRegion mergeInfo in mergeList)
                {
                    cell.Reference = new StringValue(mergeInfo.ToString());
                    writer.WriteElement(cell);
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Column Min/Max are 1-based. The label columns come first; then come either one column
        /// per measure per group, or a measure-name column followed by one range covering all
        /// groups. For example, maximalHorizontal 1 with 3 groups gives name column 3 and value
        /// columns 4 to 6.
        /// </summary>
        private void ExportColumnWidth(OpenXmlWriter writer)
        {
            writer.WriteStartElement(new Columns());

            for (uint i = 0; i <= maximalHorizontal; i++)
            {
                writer.WriteElement(new Column { Min = i + 1, Max = i + 1, Width = cubeDocument.cubeColumn[cubeDocument.HorizontalColumn[(int)i]].Width * EXCEL_SCALE });
            }

            if (showMeasureInColumn)
            {
                for (int i = 0; i < measureCountHoriz * hScrollCount; i++)
                {
                    // i % measureCountHoriz cycles through the measures, so each group repeats the
                    // measure widths.
                    writer.WriteElement(new Column { Min = (uint)(i + maximalHorizontal + 2), Max = (uint)(i + maximalHorizontal + 2), Width = cubeDocument.cubeColumn[cubeDocument.MeasureColumn[i % measureCountHoriz]].Width * EXCEL_SCALE });
                }
            }
            else
            {
                writer.WriteElement(new Column { Min = (uint)(maximalHorizontal + 2), Max = (uint)(maximalHorizontal + 2), Width = cube.VerticalDefaultSize * EXCEL_SCALE });
                writer.WriteElement(new Column { Min = (uint)(maximalHorizontal + 3), Max = (uint)(maximalHorizontal + hScrollCount + 2), Width = cube.HorizontalDefaultSize * EXCEL_SCALE });
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Header rows are built in memory, so the Row keeps the element. A clone is appended so
        /// the template can be reused for the next value.
        /// </summary>
        private void AppendToRow(Row row, int cellIndex, String value)
        {
            Cell cell = cellList[cellIndex];
            cell.CellValue = new CellValue(value);

            row.Append(cell.Clone() as Cell);
        }

        /// <summary>
        /// Header counterpart of CompleteRow. A span at level i covers columns mergeWidth[i]
        /// through position - 1 and sheet rows i + 1 through i + mergeHeight[i]. For example, start
        /// 3, position 6, height 1 at level 0 gives D1:F1.
        /// </summary>
        private void CompleteHeaderMerge(int position, int index)
        {
            for (int i = index; i < maximalVertical; i++)
            {
                if ((position - mergeWidth[i] > 1) || (mergeHeight[i] > 1))
                {
                    mergeList.Add(new MergedRegion(mergeWidth[i], i + 1, position - 1, i + mergeHeight[i]));
                    if (mergeHeight[i] > 1)
                    {
                        // A span taller than one row covers the deeper header rows beneath it, so
                        // those levels are not recorded separately.
                        break;
                    }
                }
            }

            for (int i = index; i < maximalVertical; i++)
            {
                mergeWidth[i] = position;
                mergeHeight[i] = 1;
            }
        }

        /// <summary>
        /// Builds the header rows in memory, one per column level plus a measure-name row when
        /// measures are in columns. It then writes them and returns how many there are (0 when
        /// there are none). The left block holds label captions in its last row; each column group
        /// then adds its labels level by level.
        /// </summary>
        private int ExportHeader(OpenXmlWriter writer)
        {
            int maxLevel = maximalVertical - 1;

            Row[] rows = new Row[maximalVertical + (showMeasureInColumn ? 1 : 0)];
            if (rows.Length == 0)
            {
                return 0;
            }

            // The left block includes the measure-name column when measures are listed per row.
            int maximalCount = maximalHorizontal + (showMeasureInColumn ? 0 : 1);

            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = new Row();

                bool lastRow = (i + 1) == rows.Length;

                if (showMeasureInColumn && lastRow)
                {
                    rows[i].Height = 42.0;
                    rows[i].CustomHeight = true;
                }

                for (int j = 0; j <= maximalCount; j++)
                {
                    Cell cell = stringCell.Clone() as Cell;
                    // Only the last header row gets captions: the names of the row-label columns.
                    cell.CellValue = (lastRow && (j <= maximalHorizontal)) ? new CellValue(currentMeasure.Columns[cubeDocument.HorizontalColumn[j]].ToString()) : null;
                    rows[i].Append(cell);
                }
            }

            // mergeIndex is the zero-based sheet column where the current group starts; every
            // level's span initially starts there.
            int mergeIndex = maximalCount + 1;
            for (int i = 0; i < mergeWidth.Length; i++)
            {
                mergeWidth[i] = mergeIndex;
            }

            int stepPerSub = showMeasureInColumn ? cubeDocument.MeasureCount : 1;
            for (int i = 0; i < hScrollCount; i++)
            {
                // Column groups read the low bits of their plusTable entry, one bit per header
                // level.
                int specialColumns = plusTable[currentMeasure.Index[hColumnScroll[i]]];
                int header = cube.NextHeader(i, 0);

                int level = 0;
                int mask = 0x00000001;

                while (level <= maxLevel)
                {
                    // A set NextHeader bit, or the no-merge mode, closes the spans at this level
                    // and below before the new label.
                    if ((header & mask) > 0 || doNotMerge)
                    {
                        CompleteHeaderMerge(mergeIndex, level);
                    }

                    AppendToRow(rows[level], cubeDocument.VerticalColumn[level], cube.Header[level]);
                    // A clear flag bit stretches the label down to the last header row: blanks pad
                    // the lower rows, and mergeHeight records the height.
                    if (((specialColumns & mask) == 0) && (level < maxLevel))
                    {
                        for (int j = level + 1; j <= maxLevel; j++)
                        {
                            rows[j].Append(emptyDimension.Clone() as Cell);
                        }
                        mergeHeight[level] = maximalVertical - level;

                        // Jumping to maxLevel ends the loop after this level, because the deeper
                        // rows are already padded.
                        level = maxLevel;
                    }

                    mask <<= 1;
                    level++;
                }

                // Each extra measure adds one blank per level row, so every group spans
                // MeasureCount columns, matching stepPerSub.
                if (showMeasureInColumn)
                {
                    for (int j = 0; j < cubeDocument.MeasureCount; j++)
                    {
                        if (j > 0)
                        {
                            for (int k = 0; k <= maxLevel; k++)
                            {
                                rows[k].Append(emptyDimension.Clone() as Cell);
                            }
                        }

                        Cell cell = measureCell.Clone() as Cell;
                        cell.CellValue = new CellValue(cubeDocument.cubeColumn[cubeDocument.MeasureColumn[j]].ToString());
                        rows[rows.Length - 1].Append(cell);
                    }
                }

                mergeIndex += stepPerSub;
            }

            // Closes every span still open after the last group.
            CompleteHeaderMerge(mergeIndex, 0);

            for (int i = 0; i < rows.Length; i++)
            {
                writer.WriteElement(rows[i]);
            }

            return rows.Length;
        }

        /// <summary>
        /// Streams one worksheet part and returns its relationship id for the Sheet entry. Column
        /// widths precede sheetData and merge cells follow it, the order the worksheet schema
        /// requires.
        /// </summary>
        private String ExportWorksheet(Cube cube, WorkbookPart workbookPart)
        {
            WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            OpenXmlWriter writer = OpenXmlWriter.Create(worksheetPart);
            String relationId = workbookPart.GetIdOfPart(worksheetPart);

            writer.WriteStartElement(new Worksheet());
            ExportColumnWidth(writer);
            writer.WriteStartElement(new SheetData());
            ExportHorizontalDimension(writer);
            writer.WriteEndElement();
            ExportMergedRegions(writer);
            writer.WriteEndElement();

            writer.Close();

            return relationId;
        }

        /// <summary>
        /// Captures the cube layout into fields and resets per-export state. This must run before
        /// PrepareStyles, which reads cubeDocument and showMeasureInColumn.
        /// </summary>
        private void InitComponents(Cube cube)
        {
            this.cube = cube;
            cubeDocument = cube.Document;
            currentMeasure = cubeDocument.Measure;

            showMeasureInColumn = cube.ShowMeasureInColumn;

            measureCountHoriz = showMeasureInColumn ? cubeDocument.MeasureCount : 1;
            measureCountVert = showMeasureInColumn ? 1 : cubeDocument.MeasureCount;

            maximalHorizontal = cube.MaximalHorizontal;
            maximalVertical = cube.MaximalVertical;

            hScrollCount = cube.HorizontalScrollCount;
            hColumnScroll = cube.HorizontalScroll;

            vScrollCount = cube.VerticalScrollCount;
            vColumnScroll = cube.VerticalScroll;

            plusTable = cube.NavigationTable;
            matrixScroll = cube.MatrixTable;
            mergeList.Clear();
            formatList.Clear();
            // Excel format codes use '.' as the decimal point, so the culture copy forces it when
            // NumericFormat renders sample numbers.
            invariantFormat = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            invariantFormat.NumberFormat.NumberDecimalSeparator = ".";
            invariantFormat.NumberFormat.CurrencyDecimalSeparator = ".";
            invariantFormat.NumberFormat.PercentDecimalSeparator = ".";


            rowTemplate.CustomHeight = true;

            emptyDimension.StyleIndex = 1U;
            
            stringCell.DataType = CellValues.String;
            numericCell.DataType = CellValues.Number;
        }

        /// <summary>
        /// The fixed entries that others refer to by index: font 1 is bold black and font 2 is bold
        /// white. Fill 2 is solid light grey, used by cell format 2 and so by emptyCell. Border 1
        /// is thin on all sides, used by cell format 1 and so by emptyDimension. AddStyle appends
        /// further fills and cell formats after these.
        /// </summary>
        private Stylesheet GenerateStyleSheet()
        {
            return new Stylesheet(
                new NumberingFormats(),
                // <Fonts>
                new Fonts(
                    // Index 0 - The default font.
                    new Font(),

                    // Index 1 - The black font.
                    new Font(
                        new Bold(),
                        new FontSize() { Val = 11 },
                        new Color() { Rgb = "00000000" },
                        new FontName() { Val = "Calibri" }
                    ),
                
                    // Index 2 - The white font.
                    new Font(
                        new Bold(),
                        new FontSize() { Val = 11 },
                        new Color() { Rgb = "00FFFFFF" }, // White
                        new FontName() { Val = "Calibri" }
                    )
                ), // </Fonts>
                new Fills(
                    // <PatternFills>
                        new Fill(),
                        new Fill(
                            new PatternFill { PatternType = PatternValues.None }),
                        new Fill(                           
                            new PatternFill(
                                new ForegroundColor() { Rgb = "00F0F0F0" }
                            )           
                            { PatternType = PatternValues.Solid })
                ),
                // <Borders>
                new Borders(                                      
                    // Index 0
                    new Border(),
                    // Index 1
                    new Border(                                                     
                        new LeftBorder() { Style = BorderStyleValues.Thin },            
                        new RightBorder() { Style = BorderStyleValues.Thin },            
                        new TopBorder() { Style = BorderStyleValues.Thin },            
                        new BottomBorder() { Style = BorderStyleValues.Thin },            
                        new DiagonalBorder())
                ), // </Borders>
                // <CellFormats>       
                new CellFormats(
                    // Index 0
                    new CellFormat(),   
                    // Index 1
                    new CellFormat { BorderId = 1 },
                    // Index 2
                    new CellFormat { FillId = 2 }      
                )  // </CellFormats>      
            );
        }

        /// <summary>
        /// Returns the numbering-format id for a .NET format string, creating it on first use; null
        /// or empty gives 0. New ids are the current format count plus 200, so the first is 200 and
        /// the next 201. The cache is keyed by the original string, so columns sharing a format
        /// share an id.
        /// </summary>
        private uint NumericFormat(NumberingFormats formats, String format)
        {
            uint result = 0;

            if (!string.IsNullOrEmpty(format))
            {
                if (!formatList.TryGetValue(format, out result))
                {
                    result = (uint)formats.ChildElements.Count + 200;
                    formatList.Add(format, result);

                    // Percent, currency and exponent formats are turned into Excel codes by
                    // formatting a sample and replacing '1' with "#,##". For example, "P2" formats
                    // 0.01 as "1.00%" in en-US, which becomes "#,##.00%".
                    if ((format[0] == 'P') || (format[0] == 'C') || (format[0] == 'E'))
                    {
                        double scale = (format[0] == 'P') ? 0.01 : 1.0;
                        
                        String fallback = scale.ToString(format, invariantFormat);
                        format = fallback.Replace("1", "#,##");
                    }

                    formats.Append(new NumberingFormat { NumberFormatId = result, FormatCode = format });
                }           
            }

            return result;
        }      

        /// <summary>
        /// Appends a fill and a cell format for one cube column and returns a template cell
        /// pointing at that format. fontIndex is the position the new CellFormat takes, which
        /// becomes the cell's StyleIndex.
        /// </summary>
        private Cell AddStyle(Stylesheet styles, int cubeIndex, CellTypeEnum type)
        {
            CubeColumn column = cubeDocument.cubeColumn[cubeIndex];

            // Fill:
            uint fillIndex = (uint)styles.Fills.ChildElements.Count;
            // The fill is the per-channel average of the two column colours. For example,
            // (255,0,0) and (0,0,255) give 0x7F007F, written as "007F007F".
            int color = ((column.FirstColor.R + column.SecondColor.R) >> 1) << 16;
            color += (((column.FirstColor.G + column.SecondColor.G) >> 1) << 8);
            color += ((column.FirstColor.B + column.SecondColor.B) >> 1);

            styles.Fills.Append(new Fill(new PatternFill(new ForegroundColor() { Rgb = String.Format("{0:X8}", color) })
            { PatternType = PatternValues.Solid }));

            // Font color:
            uint fontIndex = (uint)styles.CellFormats.ChildElements.Count;
            // Bold white text is chosen when the column's brush is white; otherwise bold black.
            uint brushIndex = (uint)(column.ForeBrush.Color == C.White ? 2 : 1);

            // Value cells get a plain format; the appended fill is used only by dimension and
            // header formats.
            CellFormat format = (type == CellTypeEnum.Values) ? new CellFormat() :
                                new CellFormat { FontId = brushIndex, FillId = fillIndex, BorderId = 1 };

            styles.CellFormats.Append(format);

            Cell cell = new Cell { StyleIndex = fontIndex };


            // Plain numeric measures get a number format: yyyy/mm/dd for dates, or the column's
            // own format.
            if ((type != CellTypeEnum.Dimension) && (column.Column.Dictionary == null) &&
                ((column.Column.DataType == ColumnBase.ColumnType.type_Double) || (column.Column.DataType == ColumnBase.ColumnType.type_Decimal)))
            {
                format.NumberFormatId = NumericFormat(styles.NumberingFormats, column.Column.ExternalType == ColumnBase.ExternalTypeEnum.typeDate ? "yyyy/mm/dd" : column.Format);
                cell.DataType = CellValues.Number;
            }
            else
            {
                // Count and UniqueCount results are numbers even for non-numeric columns;
                // everything else is stored as text.
                cell.DataType = (column.Aggregation == AggregateFunction.Count) || (column.Aggregation == AggregateFunction.UniqueCount) ? CellValues.Number : CellValues.String;
            }


            if (type == CellTypeEnum.Dimension)
            {
                format.Alignment = new Alignment()
                {
                    Horizontal = HorizontalAlignmentValues.Left,
                    Vertical = VerticalAlignmentValues.Top,
                    WrapText = true
                };
            }

            if (type == CellTypeEnum.Header)
            {
                format.Alignment = new Alignment()
                {
                    Horizontal = HorizontalAlignmentValues.Center,
                    Vertical = VerticalAlignmentValues.Center,
                    WrapText = true
                };
            }



            return cell;
        }

        /// <summary>
        /// Creates the stylesheet part and fills cellList with one template per dimension and
        /// measure column. The measure-name template is created first. A column that appears in
        /// several lists keeps the template from the last one.
        /// </summary>
        private void PrepareStyles(Cube cube, WorkbookPart workBookPart)
        {
            // Setup styles' part:
            WorkbookStylesPart workbookStylesPart = workBookPart.AddNewPart<WorkbookStylesPart>();
            workbookStylesPart.Stylesheet = GenerateStyleSheet();

            // Reset style lists:
            cellList = new List<Cell>(cubeDocument.cubeColumn.Count);
            // Null placeholders let cellList be indexed by cube column index.
            for (int i = 0; i < cubeDocument.cubeColumn.Count; i++)
            {
                cellList.Add(null);
            }

            // First style is the measures':
            measureCell = AddStyle(workbookStylesPart.Stylesheet, cubeDocument.MeasureColumn[0], showMeasureInColumn ? CellTypeEnum.Header : CellTypeEnum.Dimension);
            // Measure names are always text, whatever AddStyle chose for the first measure column.
            measureCell.DataType = CellValues.String;

            // Create styles for horizontal dimension.
            for (int i = 0; i < cubeDocument.HorizontalCount; i++)
            {
                int cubeIndex = cubeDocument.HorizontalColumn[i];
                cellList[cubeIndex] = AddStyle(workbookStylesPart.Stylesheet, cubeIndex, CellTypeEnum.Dimension);
            }

            // Create styles for vertical dimension.
            for (int i = 0; i < cubeDocument.VerticalCount; i++)
            {
                int cubeIndex = cubeDocument.VerticalColumn[i];
                cellList[cubeIndex] = AddStyle(workbookStylesPart.Stylesheet, cubeIndex, CellTypeEnum.Dimension);
            }

            // Create styles for data colums.
            for (int i = 0; i < cubeDocument.MeasureCount; i++)
            {
                int cubeIndex = cubeDocument.MeasureColumn[i];
                cellList[cubeIndex] = AddStyle(workbookStylesPart.Stylesheet, cubeIndex, CellTypeEnum.Values);
            }

            // Save styles:
            workbookStylesPart.Stylesheet.Save();
        }

        /// <summary>
        /// Writes the whole workbook to fileName in four steps: state setup, styles, the worksheet,
        /// then the workbook entry linking it. It always returns 0.
        /// </summary>
        public Int32 Export(Cube cube, String fileName)
        {
            InitComponents(cube);

            // Setup the production part used by OpenXml.
            SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook);
            WorkbookPart workbookPart = document.AddWorkbookPart();

            // Generates the document styles and steps used to setup the worksheet.
            PrepareStyles(cube, workbookPart);
      
            // Setup the data sheet.
            String relationId = ExportWorksheet(cube, workbookPart);

            // Starts the actual contents of the workbook.
            workbookPart.Workbook = new Workbook();

            // Links the contents via a sheet, in the worksheet of the workbook.
            Sheets sheets = new Sheets();
            String sheetName = cubeDocument.ToString();
            // Excel limits sheet names to 31 characters.
            if (sheetName.Length > 31)
            {
                sheetName = sheetName.Substring(0, 31);
            }

            sheets.Append(new Sheet()
            {
                Id = relationId,
                SheetId = 1,
                Name = sheetName
            });


            // Append the pupulated sheet(s) to the document.
            workbookPart.Workbook.Append(sheets);

            // Saves and closes the data document.
            workbookPart.Workbook.Save();
            document.Close();

            return 0;
        }

        /// <summary>
        /// When true, every body row repeats its labels and no vertical label spans are merged.
        /// </summary>
        public bool DoNotMergeCells
        {
            get { return doNotMerge; }
            set { doNotMerge = value; }
        }

        /// <summary>
        /// Creates the reusable templates and trackers; InitComponents adjusts the templates on
        /// each export.
        /// </summary>
        public ExcelExporterXLSX()
        {
            rowTemplate = new Row();

            emptyCell = new Cell { StyleIndex = 2 };
            emptyDimension = new Cell();
            stringCell = new Cell();
            numericCell = new Cell();

            // One slot per level, so the trackers hold 16 levels.
            mergeHeight = new int[16];
            mergeWidth = new int[16];
            mergeList = new List<MergedRegion>();

            formatList = new Dictionary<string, uint>();
        }

        /// <summary>
        /// Rectangular merge range with zero-based columns X1..X2 and 1-based sheet rows Y1..Y2.
        /// </summary>
        private class MergedRegion
        {
            internal int X1;
            internal int Y1;
            internal int X2;
            internal int Y2;

            internal MergedRegion(int x1, int y1, int x2, int y2)
            {
                X1 = x1;
                Y1 = y1;
                X2 = x2;
                Y2 = y2;
            }

            /// <summary>
            /// Converts a zero-based column index to Excel letters: 0 is "A", 25 is "Z", 26 is
            /// "AA", 701 is "ZZ", and 702 is "AAA".
            /// </summary>
            String ConvertToXlRange(int value)
            {
                if (value < 26)
                {
                    return ((char)('A' + value)).ToString();
                }
                else if (value < 702)
                {
                    return (((char)('@' + (value / 26))).ToString() + ((char)('A' + (value % 26))).ToString());
                }
                else
                {
                    value -= 702;
                    return ((char)('A' + value / 676)).ToString() +((char)('A' + ((value / 26) % 26))).ToString() + ((char)('A' + (value % 26))).ToString();
                }
            }

            /// <summary>
            /// For example, (0, 3, 2, 5) gives "A3:C5".
            /// </summary>
            public override string ToString()
            {
                return String.Format("{0}{1}:{2}{3}", ConvertToXlRange(X1), Y1, ConvertToXlRange(X2), Y2);
            }
        }

        /// <summary>
        /// Selects the styling AddStyle applies: a plain format for values, left/top wrapped text
        /// for dimensions, or centred wrapped text for headers.
        /// </summary>
        enum CellTypeEnum
        {
            Values,
            Dimension,
            Header
        }
    }
}
